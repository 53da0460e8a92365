/*
 * Receives callbacks from the COM printing component through the _DOCPrinterEvents interface and
 * forwards each one to an AxOCPrinter. Every callback packs its arguments unchanged into a
 * matching event object and passes it to the parent's RaiseOn method, with the parent itself as
 * sender. The only shared state is the parent reference fixed at construction, so every callback
 * lands on that one control.
 */
namespace Axoc_printerLib
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None exposes no class interface to COM, so COM reaches this object only
    /// through the implemented event interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxOCPrinterEventMulticaster : oc_printerLib._DOCPrinterEvents
    {
        /// <summary>
        /// Target of every forwarded event; it is set only in the constructor, and a null value
        /// would make each callback throw NullReferenceException.
        /// </summary>
        private AxOCPrinter parent;
        
        public AxOCPrinterEventMulticaster(AxOCPrinter parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Arguments reach the event object exactly as received, with no validation, so a negative
        /// page count passes straight through to handlers.
        /// </summary>
        public virtual void StartJob(string bszPrinter, int lPages, int lImages, int lpTemplate)
        {
            _DOCPrinterEvents_StartJobEvent _StartJobEvent = new _DOCPrinterEvents_StartJobEvent(bszPrinter, lPages, lImages, lpTemplate);
            this.parent.RaiseOnStartJob(this.parent, _StartJobEvent);
        }
        
        /// <summary>
        /// bAborted stays a short rather than a bool, so handlers must interpret its value
        /// themselves.
        /// </summary>
        public virtual void EndJob(short bAborted)
        {
            _DOCPrinterEvents_EndJobEvent _EndJobEvent = new _DOCPrinterEvents_EndJobEvent(bAborted);
            this.parent.RaiseOnEndJob(this.parent, _EndJobEvent);
        }
        
        /// <summary>
        /// First and Next variants raise separate events, so a handler attached to only one of the
        /// pair misses whatever arrives through the other.
        /// </summary>
        public virtual void FirstPrinter(string bszPrinter)
        {
            _DOCPrinterEvents_FirstPrinterEvent _FirstPrinterEvent = new _DOCPrinterEvents_FirstPrinterEvent(bszPrinter);
            this.parent.RaiseOnFirstPrinter(this.parent, _FirstPrinterEvent);
        }
        
        public virtual void NextPrinter(string bszPrinter)
        {
            _DOCPrinterEvents_NextPrinterEvent _NextPrinterEvent = new _DOCPrinterEvents_NextPrinterEvent(bszPrinter);
            this.parent.RaiseOnNextPrinter(this.parent, _NextPrinterEvent);
        }
        
        public virtual void FirstTemplate(string bszTemplate)
        {
            _DOCPrinterEvents_FirstTemplateEvent _FirstTemplateEvent = new _DOCPrinterEvents_FirstTemplateEvent(bszTemplate);
            this.parent.RaiseOnFirstTemplate(this.parent, _FirstTemplateEvent);
        }
        
        public virtual void NextTemplate(string bszTemplate)
        {
            _DOCPrinterEvents_NextTemplateEvent _NextTemplateEvent = new _DOCPrinterEvents_NextTemplateEvent(bszTemplate);
            this.parent.RaiseOnNextTemplate(this.parent, _NextTemplateEvent);
        }
        
        public virtual void FirstDataField(int lId, string bszName, string bszData, short bVisible)
        {
            _DOCPrinterEvents_FirstDataFieldEvent _FirstDataFieldEvent = new _DOCPrinterEvents_FirstDataFieldEvent(lId, bszName, bszData, bVisible);
            this.parent.RaiseOnFirstDataField(this.parent, _FirstDataFieldEvent);
        }
        
        public virtual void NextDataField(int lId, string bszName, string bszData, short bVisible)
        {
            _DOCPrinterEvents_NextDataFieldEvent _NextDataFieldEvent = new _DOCPrinterEvents_NextDataFieldEvent(lId, bszName, bszData, bVisible);
            this.parent.RaiseOnNextDataField(this.parent, _NextDataFieldEvent);
        }
        
        public virtual void FirstTextField(int lId, string bszName, string bszText, short bVisible, short sFontSize)
        {
            _DOCPrinterEvents_FirstTextFieldEvent _FirstTextFieldEvent = new _DOCPrinterEvents_FirstTextFieldEvent(lId, bszName, bszText, bVisible, sFontSize);
            this.parent.RaiseOnFirstTextField(this.parent, _FirstTextFieldEvent);
        }
        
        public virtual void NextTextField(int lId, string bszName, string bszText, short bVisible, short sFontSize)
        {
            _DOCPrinterEvents_NextTextFieldEvent _NextTextFieldEvent = new _DOCPrinterEvents_NextTextFieldEvent(lId, bszName, bszText, bVisible, sFontSize);
            this.parent.RaiseOnNextTextField(this.parent, _NextTextFieldEvent);
        }
        
        /// <summary>
        /// The error level is forwarded unmapped and nothing here filters by it, so any ranking of
        /// severity is left to the handler.
        /// </summary>
        public virtual void VelneTecError(string module, string method, short level, string message)
        {
            _DOCPrinterEvents_VelneTecErrorEvent _VelneTecErrorEvent = new _DOCPrinterEvents_VelneTecErrorEvent(module, method, level, message);
            this.parent.RaiseOnVelneTecError(this.parent, _VelneTecErrorEvent);
        }
        
        /// <summary>
        /// Unlike VelneTecError, diagnostics carry no level, so nothing here can tell them apart by
        /// severity.
        /// </summary>
        public virtual void VelneTecDiagnostic(string module, string method, string message)
        {
            _DOCPrinterEvents_VelneTecDiagnosticEvent _VelneTecDiagnosticEvent = new _DOCPrinterEvents_VelneTecDiagnosticEvent(module, method, message);
            this.parent.RaiseOnVelneTecDiagnostic(this.parent, _VelneTecDiagnosticEvent);
        }
    }
}
