/*
 * Holds one diagnostic notice as module, method and message strings, each stored unchanged by the
 * constructor for VelneTecDiagnostic handlers.
 */
namespace AxOC_PREFERLib
{
    public class _DOCPreferEvents_VelneTecDiagnosticEvent
    {
        public string module;
        public string method;
        public string message;
        public _DOCPreferEvents_VelneTecDiagnosticEvent(string module, string method, string message)
        {
            this.module = module;
            this.method = method;
            this.message = message;
        }
    }
}
