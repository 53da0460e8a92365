/*
 * Receives each notification of the imaging control's event interface through a method of the same
 * name, packs its arguments into a matching event-argument object and hands it to the owning
 * AxOCImage's RaiseOn method, with that control as sender. The class keeps no state besides the
 * owner, so notifications are forwarded one for one, in the order they arrive.
 */
#pragma warning disable 1591

namespace AxQualeLia {
    
    
    /// <summary>
    ///EventMulticaster for .NET events that map to an unmanaged Interop object.
    ///</summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxOCImageEventMulticaster : QualeLia._DOCImageEvents {
        
        /// <summary>
        /// Set once by the constructor and dereferenced by every handler, so constructing with null
        /// makes each later notification throw a NullReferenceException.
        /// </summary>
        private AxOCImage parent;
        
        public AxOCImageEventMulticaster(AxOCImage parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// Handlers are virtual, so a subclass can override one to filter or alter a notification
        /// before forwarding it, or instead of forwarding it.
        /// </summary>
        public virtual void CreateCallout(int hCallout) {
            _DOCImageEvents_CreateCalloutEvent e = new _DOCImageEvents_CreateCalloutEvent(hCallout);
            parent.RaiseOnCreateCallout(parent, e);
        }
        
        public virtual void DestroyCallout(int hCallout) {
            _DOCImageEvents_DestroyCalloutEvent e = new _DOCImageEvents_DestroyCalloutEvent(hCallout);
            parent.RaiseOnDestroyCallout(parent, e);
        }
        
        public virtual void SelectPane(short sPane) {
            _DOCImageEvents_SelectPaneEvent e = new _DOCImageEvents_SelectPaneEvent(sPane);
            parent.RaiseOnSelectPane(parent, e);
        }
        
        public virtual void OpenTextBox(short sPane) {
            _DOCImageEvents_OpenTextBoxEvent e = new _DOCImageEvents_OpenTextBoxEvent(sPane);
            parent.RaiseOnOpenTextBox(parent, e);
        }
        
        public virtual void CloseTextBox(short sPane) {
            _DOCImageEvents_CloseTextBoxEvent e = new _DOCImageEvents_CloseTextBoxEvent(sPane);
            parent.RaiseOnCloseTextBox(parent, e);
        }
        
        public virtual void StartTextEdit(short sPane) {
            _DOCImageEvents_StartTextEditEvent e = new _DOCImageEvents_StartTextEditEvent(sPane);
            parent.RaiseOnStartTextEdit(parent, e);
        }
        
        public virtual void StopTextEdit(short sPane) {
            _DOCImageEvents_StopTextEditEvent e = new _DOCImageEvents_StopTextEditEvent(sPane);
            parent.RaiseOnStopTextEdit(parent, e);
        }
        
        /// <summary>
        /// Pane, state and value are copied into the argument object in the order received, with no
        /// range check on state or value.
        /// </summary>
        public virtual void RotatorStateChange(short sPane, short sState, double dValue) {
            _DOCImageEvents_RotatorStateChangeEvent e = new _DOCImageEvents_RotatorStateChangeEvent(sPane, sState, dValue);
            parent.RaiseOnRotatorStateChange(parent, e);
        }
        
        /// <summary>
        /// Module, method, level and message pass through unchanged; VelneTecDiagnostic below takes the
        /// same path but carries no level.
        /// </summary>
        public virtual void VelneTecError(string module, string method, short level, string message) {
            _DOCImageEvents_VelneTecErrorEvent e = new _DOCImageEvents_VelneTecErrorEvent(module, method, level, message);
            parent.RaiseOnVelneTecError(parent, e);
        }
        
        public virtual void VelneTecDiagnostic(string module, string method, string message) {
            _DOCImageEvents_VelneTecDiagnosticEvent e = new _DOCImageEvents_VelneTecDiagnosticEvent(module, method, message);
            parent.RaiseOnVelneTecDiagnostic(parent, e);
        }
    }
}
#pragma warning restore 1591
