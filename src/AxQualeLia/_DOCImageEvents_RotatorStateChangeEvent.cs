/*
 * Bundles three values for handlers of the rotator-state-change delegate: the short sPane and
 * sState, and the double dValue, which the constructor copies in parameter order.
 */
namespace AxQualeLia
{
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    ///  Event arguments for the event.
    /// </summary>
    public class _DOCImageEvents_RotatorStateChangeEvent
    {
        
        public short sPane;
        
        public short sState;
        
        public double dValue;
        
        public _DOCImageEvents_RotatorStateChangeEvent(short sPane, short sState, double dValue)
        {
            // No field is validated, and all three stay public and writable after construction.
            this.sPane = sPane;
            this.sState = sState;
            this.dValue = dValue;
        }
    }
}
