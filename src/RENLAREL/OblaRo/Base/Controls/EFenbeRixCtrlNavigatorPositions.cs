/*
 * Navigator buttons; Invalid, the zero value, means no button was set.
 */
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Base.Controls
{
  public enum EFenbeRixCtrlNavigatorPositions
  {
    Invalid = 0,
    First,
    Previous,
    Next,
    Last,
  }
}
