/*
 * Wraps one int callout value and is passed as the e argument to handlers of the destroy-callout
 * delegate.
 */
namespace AxQualeLia
{
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    ///  Event arguments for the event.
    /// </summary>
    public class _DOCImageEvents_DestroyCalloutEvent
    {
        
        public int hCallout;
        
        public _DOCImageEvents_DestroyCalloutEvent(int hCallout)
        {
            // The value is stored as given, with no range or validity check.
            this.hCallout = hCallout;
        }
    }
}
