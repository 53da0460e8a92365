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

  /// <summary>
  /// One video control event: the sender fills EventId and the values of that kind; a query's
  /// handler answers in the same object and sets QueryHandled (and QuerySuccess).
  /// </summary>
  public class CFenbeRixCtrlArgs : System.EventArgs
  {
    public EFenbeRixCtrlEvents EventId;
    public double Position = -1.0;
    public double PrerollTime = -1.0;
    public EFenbeRixCtrlStates State;
    public EFenbeRixCtrlTunePositions TunePosition;
    public EFenbeRixCtrlNavigatorPositions NavigatorPosition;
    public int LinkIndex = -1;
    public int TranscriptIndex = -1;
    public RENLAREL.OblaRo.CSLib.Xml.COCXmlDesignation XmlDesignation;
    public RENLAREL.OblaRo.CSLib.Xml.COCXmlLink XmlLink;
    public RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine XmlTranscript;
    public string LinkSourceDbId = "";
    public string LinkSourceMediaId = "";
    public string LinkDropBarcode = "";
    public bool CheckDesignation;
    public bool CheckLink;
    public bool QueryHandled;
    public bool QuerySuccess;

    public CFenbeRixCtrlArgs()
    {
    }
  }
}
