/*
 * Declares the shared enumerations for this library: keyboard accelerators, alert severities,
 * application views, custom window message ids, case folder kinds, codec filter modes, command
 * parameters and commands. There are only value definitions and no behaviour.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
  public enum EOCAccelerators
  {
    /// <summary>
    /// Zero is the default value of the enum, so an unset accelerator field reads as None.
    /// </summary>
    None = 0,
    Help,
    SetCasePreferences,
    ShowProperties,
    SendToLive,
    ShowVideo,
    ShowViewer,
    ReloadDatabase,
    Copy,
    Paste,
    Delete,
    EnterMediaID,
    EnterPageNumber,
    OpenLast,
    FileNew,
    FileOpen,
    GoTo,
    ClearLive,
    OpenStylist,
    Print,
    AddToLiveNotebook,
    AddToActivePresentation,
  }

  public enum EOCAlertLevels
  {
    /// <summary>
    /// Values rise from 0 to 4 in listed order, so a higher number means a more severe alert.
    /// </summary>
    Text = 0,
    Information,
    Warning,
    CriticalError,
    FatalError,
  }

  public enum EOCAppViews
  {
    Errors = 0,
    Diagnostics,
    FileExplorer,
    MediaViewer,
    MediaBar,
    Properties,
    Transcripts,
    VideoEditor,
    Versions,
    Notebooks1,
    Notebooks2,
    AppForm,
    /// <summary>
    /// MaxViews is 11, the count of the views listed before it. Adding a view above it raises the
    /// count.
    /// </summary>
    MaxViews
  }

  public enum EOCAppWndMessages
  {
    /// <summary>
    /// 0x400 is the Win32 WM_USER base, so AsyncCommand becomes 0x401 and LoadCmdLine 0x402.
    /// </summary>
    Invalid = 0x400,
    AsyncCommand,
    LoadCmdLine,
    /// <summary>
    /// Max is 0x4FF, which reserves 256 ids. New messages must be added before it to stay inside
    /// that range.
    /// </summary>
    Max = (Invalid + 255) // Keep at the end
  }

  public enum EOCCaseFolders
  {
    Documents = 0,
    Treatments,
    AudioVisuals,
    Transcripts,
    SynchedVideos,
    Clips,
  }

  public enum EOCCodecFilterMode
  {
    None = 0,
    Standard,
    Custom,
    Exclude,
  }

  public enum EOCCommandParameters
  {
    /// <summary>
    /// Numbering starts at 1, so zero matches no parameter.
    /// </summary>
    OblaRoLive = 1,
    Viewer,
    Video,
    Properties,
    Transcripts,
    WinFileExplorer,
    SourceType,
    AboutBox,
    Activate,
    SetCurSel,
    EnsureVisible,
    Total,
    Before,
    DrillDown,
    Actions,
    UpdateFromFile,
    DeleteMode,
    XmlSynchronize,
    Mode,
    Merge,
    FirstPGLN,
    LastPGLN,
    Highlighter,
    ImportFormat,
    ExportFormat,
    ReportType,
    AllowDuplicates,
    MediaID,
    MediaName,
    FixedPresentationType,
    MediaDesktopVisible,
    MediaDesktopWidth,
    ChildViewId,
    RegisterSource,
    RotateSmall,
    RotateLarge,
    NotifyOnly
  }

  public enum EOCCommands
  {
    /// <summary>
    /// Numbering starts at 1, so zero matches no command.
    /// </summary>
    StartDrag   = 1,
    FinishDrag,
    AcceptDrop,
    RegisterFiles,
    Open,
    Add,
    Delete,
    Reorder,
    Update,
    Activate,
    Copy,
    Edit,
    EditDesignations,
    Duplicate,
    Print,
    Merge,
    Move, 
    Help,
    AddListener,
    RemoveListener,
    QueryDatabase,
    Import,
    Export,
    GenerateReport,
    RenumberBarcodes,
    OpenStylist,
    SetLiveNotebook,
    Scrubber,
    OpenFileExplorer,
    SetMediaDesktopVisible,
    AddToLiveNotebook,
    AddToActivePresentation, 
    OptimizePageNow, 
    AddMediaBarItems,
  }
}
