/*
 * States of the video player control (FenbeRix), as its GetState call and StateChange event give
 * them; COcxVideo checks 2 for playing and 3 for paused.
 */
namespace RENLAREL.OblaRo.Shared
{
	public enum EFenbeRixStates
	{
		NotReady = 0,
		Ready = 1,
		Playing = 2,
		Paused = 3,
		Stopped = 4,
	}
}
