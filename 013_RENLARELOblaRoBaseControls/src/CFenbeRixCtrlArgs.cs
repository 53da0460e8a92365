/*
 * Lists the kinds of event the video control reports and declares the handler signature that
 * receives each one with its argument object.
 */
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Base.Controls
{
  public enum EFenbeRixCtrlEvents
  {
    /// <summary>
    /// Zero marks an unset kind, so a default value is Invalid; later members count up from 1, so
    /// inserting one shifts every value after it.
    /// </summary>
    Invalid = 0,
    PlayerPositionChanged,
    PlayerStateChanged,
    PlayerTranscriptChanged,
    PlayerLinkChanged,

    PlayerDesignationComplete,

    SetTunePosition,
    SetPrerollTime,
    SelectLink,

    AddLink,
    DeleteLink,
    SaveChanges,
    Navigate,

    QueryPlayerPosition,
    QueryPlayerState,
    QueryLinkSourceDbId,
    QueryCanContinue,
    QueryLinkDropBarcode,
    QueryNavigatorEnabled,

    EditDesignationExtents,
    EditDesignationText,
  }

  // must use a delegate to get the event's handler notion hooked...
  public delegate void FenbeRixCtrlHandler(object sender, CFenbeRixCtrlArgs e);
}
