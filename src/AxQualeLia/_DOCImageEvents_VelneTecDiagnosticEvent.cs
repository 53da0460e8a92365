/*
 * Bundles three strings, module, method and message, for handlers of the diagnostic delegate, and
 * the constructor assigns each one in parameter order.
 */
namespace AxQualeLia
{
    using System.Security.Permissions;
    using System.Windows.Forms;
    
    
    /// <summary>
    ///  Event arguments for the event.
    /// </summary>
    public class _DOCImageEvents_VelneTecDiagnosticEvent
    {
        
        public string module;
        
        public string method;
        
        public string message;
        
        public _DOCImageEvents_VelneTecDiagnosticEvent(string module, string method, string message)
        {
            // Null or empty strings are kept as they are, because nothing checks them.
            this.module = module;
            this.method = method;
            this.message = message;
        }
    }
}
