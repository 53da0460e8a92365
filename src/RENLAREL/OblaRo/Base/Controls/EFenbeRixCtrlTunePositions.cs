/*
 * Cue positions for tuning the player; None, the zero value, means none was chosen.
 */
namespace RENLAREL.OblaRo.Base.Controls
{
  public enum EFenbeRixCtrlTunePositions
  {
    None = 0,
    Start,
    Link,
    End,
  }
}
