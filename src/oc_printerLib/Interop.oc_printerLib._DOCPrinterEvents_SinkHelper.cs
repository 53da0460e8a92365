/*
 * Relays printer events to .NET code: the class implements _DOCPrinterEvents, and each of its
 * twelve interface methods forwards its arguments unchanged to the matching public delegate field,
 * or does nothing when that field is null. The delegate fields are the only shared state, together
 * with an int cookie that the class sets to 0 and never reads. Because the constructor is
 * internal, only code in this assembly creates instances. Handlers must be assigned before events
 * arrive, since any event raised while its field is still null is dropped without notice.
 */
namespace oc_printerLib {
    /// <summary>
    ///ClassInterfaceAttribute(ClassInterfaceType.None)
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DOCPrinterEvents_SinkHelper : _DOCPrinterEvents {
        
        /// <summary>
        ///_DOCPrinterEvents_StartJobEventHandler
        ///</summary>
        public _DOCPrinterEvents_StartJobEventHandler m_StartJobDelegate;
        
        /// <summary>
        /// Each delegate field serves exactly one interface method with the same stem. Because the
        /// fields are public, any caller can replace a handler with = or chain several with +=.
        /// Chained handlers all run, in the order they were added.
        /// </summary>
        public _DOCPrinterEvents_EndJobEventHandler m_EndJobDelegate;
        
        public _DOCPrinterEvents_FirstPrinterEventHandler m_FirstPrinterDelegate;
        
        public _DOCPrinterEvents_NextPrinterEventHandler m_NextPrinterDelegate;
        
        public _DOCPrinterEvents_FirstTemplateEventHandler m_FirstTemplateDelegate;
        
        public _DOCPrinterEvents_NextTemplateEventHandler m_NextTemplateDelegate;
        
        public _DOCPrinterEvents_FirstDataFieldEventHandler m_FirstDataFieldDelegate;
        
        public _DOCPrinterEvents_NextDataFieldEventHandler m_NextDataFieldDelegate;
        
        public _DOCPrinterEvents_FirstTextFieldEventHandler m_FirstTextFieldDelegate;
        
        public _DOCPrinterEvents_NextTextFieldEventHandler m_NextTextFieldDelegate;
        
        /// <summary>
        /// Error events carry a source, a text, a short error number and extra data; only this
        /// method and the diagnostic method receive them.
        /// </summary>
        public _DOCPrinterEvents_VelneTecErrorEventHandler m_VelneTecErrorDelegate;
        
        public _DOCPrinterEvents_VelneTecDiagnosticEventHandler m_VelneTecDiagnosticDelegate;

        /// <summary>
        ///Cookie
        ///</summary>
        public int m_dwCookie;

        /// <summary>
        ///StartJob
        ///</summary>
        public void StartJob(string jobName, int lastPage, int mode, int options) {
            // Calling a null delegate would throw a NullReferenceException back into the event
            // source, so an unhandled event is skipped instead.
            if ((this.m_StartJobDelegate != null)) {
                // No exception handling wraps the call, so anything a handler throws propagates to
                // whoever called StartJob.
                this.m_StartJobDelegate(jobName, lastPage, mode, options);
            }
        }

        /// <summary>
        ///EndJob
        ///</summary>
        public void EndJob(short Status) {
            if ((this.m_EndJobDelegate != null)) {
                // The short Status is handed over as is; its values are given no meaning here.
                this.m_EndJobDelegate(Status);
            }
        }

        /// <summary>
        ///FirstPrinter
        ///</summary>
        public void FirstPrinter(string printerName) {
            // FirstPrinter and NextPrinter share a signature but go to separate fields, so a
            // handler on one never sees calls to the other.
            if ((this.m_FirstPrinterDelegate != null)) {
                this.m_FirstPrinterDelegate(printerName);
            }
        }

        /// <summary>
        ///NextPrinter
        ///</summary>
        public void NextPrinter(string printerName) {
            if ((this.m_NextPrinterDelegate != null)) {
                this.m_NextPrinterDelegate(printerName);
            }
        }

        /// <summary>
        ///FirstTemplate
        ///</summary>
        public void FirstTemplate(string getDocTemplateName) {
            if ((this.m_FirstTemplateDelegate != null)) {
                this.m_FirstTemplateDelegate(getDocTemplateName);
            }
        }

        /// <summary>
        ///NextTemplate
        ///</summary>
        public void NextTemplate(string getDocTemplateName) {
            if ((this.m_NextTemplateDelegate != null)) {
                this.m_NextTemplateDelegate(getDocTemplateName);
            }
        }

        /// <summary>
        ///FirstDataField
        ///</summary>
        public void FirstDataField(int pageNum, string fieldName, string fieldContent, short marked) {
            // Data-field events carry a short marked flag, while text-field events carry short X
            // and Y coordinates in its place.
            if ((this.m_FirstDataFieldDelegate != null)) {
                this.m_FirstDataFieldDelegate(pageNum, fieldName, fieldContent, marked);
            }
        }

        /// <summary>
        ///NextDataField
        ///</summary>
        public void NextDataField(int pageNum, string fieldName, string fieldContent, short marked) {
            if ((this.m_NextDataFieldDelegate != null)) {
                this.m_NextDataFieldDelegate(pageNum, fieldName, fieldContent, marked);
            }
        }

        /// <summary>
        ///FirstTextField
        ///</summary>
        public void FirstTextField(int pageNum, string fieldName, string fieldContent, short X, short Y) {
            // X and Y are passed on as shorts, so handlers receive them unscaled and unconverted.
            if ((this.m_FirstTextFieldDelegate != null)) {
                this.m_FirstTextFieldDelegate(pageNum, fieldName, fieldContent, X, Y);
            }
        }

        /// <summary>
        ///NextTextField
        ///</summary>
        public void NextTextField(int pageNum, string fieldName, string fieldContent, short X, short Y) {
            if ((this.m_NextTextFieldDelegate != null)) {
                this.m_NextTextFieldDelegate(pageNum, fieldName, fieldContent, X, Y);
            }
        }

        /// <summary>
        ///VelneTecError
        ///</summary>
        public void VelneTecError(string errSource, string errText, short errNumber, string errData) {
            // The same null-guard pattern applies, so errors raised with no handler attached are
            // lost silently.
            if ((this.m_VelneTecErrorDelegate != null)) {
                this.m_VelneTecErrorDelegate(errSource, errText, errNumber, errData);
            }
        }

        /// <summary>
        ///VelneTecDiagnostic
        ///</summary>
        public void VelneTecDiagnostic(string diagDescription, string errData, string hOocDoc) {
            // All three string arguments, including hOocDoc, pass through untouched.
            if ((this.m_VelneTecDiagnosticDelegate != null)) {
                this.m_VelneTecDiagnosticDelegate(diagDescription, errData, hOocDoc);
            }
        }

        /// <summary>
        ///Construct a _DOCPrinterEvents_SinkHelper.
        ///</summary>
        internal _DOCPrinterEvents_SinkHelper() {
            // These assignments only restate the default values the fields would have anyway. An
            // instance therefore starts with every event unhandled until callers assign the
            // delegates.
            this.m_dwCookie = 0;
            this.m_StartJobDelegate = null;
            this.m_EndJobDelegate = null;
            this.m_FirstPrinterDelegate = null;
            this.m_NextPrinterDelegate = null;
            this.m_FirstTemplateDelegate = null;
            this.m_NextTemplateDelegate = null;
            this.m_FirstDataFieldDelegate = null;
            this.m_NextDataFieldDelegate = null;
            this.m_FirstTextFieldDelegate = null;
            this.m_NextTextFieldDelegate = null;
            this.m_VelneTecErrorDelegate = null;
            this.m_VelneTecDiagnosticDelegate = null;
        }
    }
}
