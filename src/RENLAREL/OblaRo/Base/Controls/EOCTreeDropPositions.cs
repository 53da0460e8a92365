/*
 * Bit flags for where a dragged tree item may be dropped relative to a node, combined with bitwise
 * OR.
 */
using System;
using System.Windows.Forms;
using Td = RENLAREL.OblaRo.Base;

using Infragistics.Win.UltraWinTree;

namespace RENLAREL.OblaRo.Base.Controls
{
  #region Flags...

  [Flags]
  public enum EOCTreeDropPositions
  {
    None        = 0x0000,
    OnNode      = 0x0001,
    AboveNode   = 0x0002,
    BelowNode   = 0x0004,
    /// <summary>
    /// All is 0x0001 | 0x0002 | 0x0004, so each position needs its own bit and All must cover every
    /// bit.
    /// </summary>
    All         = 0x0007
  }

  #endregion
}
