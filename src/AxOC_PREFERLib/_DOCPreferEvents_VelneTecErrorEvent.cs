/*
 * Holds one error notice for VelneTecError handlers: module, method and message strings plus a
 * short level, each copied unchanged from the constructor argument of the same name.
 */
namespace AxOC_PREFERLib
{
    public class _DOCPreferEvents_VelneTecErrorEvent
    {
        public string module;
        public string method;
        public short level;
        public string message;
        public _DOCPreferEvents_VelneTecErrorEvent(string module, string method, short level, string message)
        {
            this.module = module;
            this.method = method;
            this.level = level;
            this.message = message;
        }
    }
}
