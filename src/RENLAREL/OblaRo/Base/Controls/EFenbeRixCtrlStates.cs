/*
 * Player states; Invalid, the zero value, is what an unset field holds.
 */
namespace RENLAREL.OblaRo.Base.Controls
{
  public enum EFenbeRixCtrlStates
  {
    Invalid = 0,
    NotReady,
    Loaded,
    Playing,
    Paused,
    Stopped,
  }
}
