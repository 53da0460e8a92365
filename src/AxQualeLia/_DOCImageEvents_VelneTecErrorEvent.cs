/*
 * Bundles module, method, a short level and message for handlers of the error delegate, and level
 * comes third, between method and message, in the constructor.
 */
namespace AxQualeLia
{
    using System.Security.Permissions;
    using System.Windows.Forms;
    
    
    /// <summary>
    ///  Event arguments for the event.
    /// </summary>
    public class _DOCImageEvents_VelneTecErrorEvent
    {
        
        public string module;
        
        public string method;
        
        public short level;
        
        public string message;
        
        public _DOCImageEvents_VelneTecErrorEvent(string module, string method, short level, string message)
        {
            // Each argument is assigned unchanged, nulls included, and no check is made on the
            // range of level.
            this.module = module;
            this.method = method;
            this.level = level;
            this.message = message;
        }
    }
}
