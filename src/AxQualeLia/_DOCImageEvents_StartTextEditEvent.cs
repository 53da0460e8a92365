/*
 * Wraps one short pane value and is passed as the e argument to handlers of the start-text-edit
 * delegate.
 */
namespace AxQualeLia
{
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    ///  Event arguments for the event.
    /// </summary>
    public class _DOCImageEvents_StartTextEditEvent
    {
        
        public short sPane;
        
        public _DOCImageEvents_StartTextEditEvent(short sPane)
        {
            // The value is stored unchecked, so any short is accepted.
            this.sPane = sPane;
        }
    }
}
