/*
 * The viewer enums, event and request arguments and handler delegates that the OCX viewers
 * (COcxViewer, COcxImage, COcxVideo, COcxLink) and their hosts exchange. Command names double as
 * toolbar tool keys (GetCommand parses a tool key by name), so the names must match the keys.
 */
using System;

namespace RENLAREL.OblaRo.OCX
{
	/// <summary>
	/// Viewer commands from keys and toolbar tools
	/// </summary>
	public enum EOcxViewerCommands
	{
		Invalid = -1,
		SendToLive,
		ScreenModeStandard,
		ScreenModeWide,
		ScreenModeFull,
		SaveTreatment,
		UpdateTreatment,
		Zoom,
		ZoomCropped,
		ZoomWidth,
		Normal,
		Pan,
		Callout,
		Highlight,
		Redact,
		Select,
		Draw,
		Freehand,
		Arrow,
		Line,
		Rectangle,
		Ellipse,
		Polygon,
		Text,
		FilledRectangle,
		FilledEllipse,
		FilledPolygon,
		Erase,
		EraseLast,
		ShadedCallouts,
		RotateCW,
		RotateCCW,
		RotateSmallCW,
		RotateSmallCCW,
		RotateLargeCW,
		RotateLargeCCW,
		FreeRotate,
		Play,
		Pause,
		PlayStart,
		PlayEnd,
		PlayBack,
		PlayFwd,
		SaveClip,
		UpdateClip,
	}

	/// <summary>
	/// Viewer states reported through StateChange events
	/// </summary>
	public enum EOcxViewerStates
	{
		Invalid = -1,
		Unitialized,
		Unloaded,
		Loaded,
		Playing,
		Paused,
		Stopped,
	}

	/// <summary>
	/// Actions carried by Action and query events and by requests
	/// </summary>
	public enum EOcxViewerActions
	{
		Play,
		Pause,
		Resume,
		Stop,
		ShowCallouts,
		HideCallouts,
		ShowToolbarScrubber,
		HideToolbarScrubber,
		RotateImage,
		ScrubImage,
		SaveTreatment,
		UpdateTreatment,
		SaveClip,
		UpdateClip,
		NavPageFirst,
		NavPageLast,
		NavPageNext,
		NavPagePrevious,
		NavPageGoTo,
	}

	/// <summary>
	/// Kinds of viewer events
	/// </summary>
	public enum EOcxViewerEvents
	{
		StateChange,
		PositionChange,
		Action,
		QueryActionEnabled,
		QueryActionAvailable,
		ModifiedOcxSettings,
		SendToLive,
		StartEditAnnText,
		FinishEditAnnText,
		ControlMouseMove,
		EventClick,
		OnError,
	}

	/// <summary>
	/// Cue modes: Absolute and Relative use the position; the others move to a range or movie end
	/// </summary>
	public enum EOcxViewerCuePositions
	{
		Absolute,
		Relative,
		Start,
		Stop,
		First,
		Last,
	}

	/// <summary>
	/// Screen (aspect lock) modes; stored in the viewer settings
	/// </summary>
	public enum EOcxViewerScreenModes
	{
		None,
		Standard,
		Wide,
		Full,
	}

	/// <summary>
	/// Commands passed between linked applications
	/// </summary>
	public enum EOcxLinkCommands
	{
		Unknown,
		Load,
		AddToNotebook,
		AddTreatment,
		UpdateTreatment,
	}

	public delegate void OcxViewerEventHandler(object sender, COcxViewerEventArgs Args);

	public delegate void OcxLinkEventHandler(object sender, COcxLinkEventArgs Args);

	/// <summary>
	/// Arguments of a viewer event; handlers of query events answer through QueryResult
	/// </summary>
	public class COcxViewerEventArgs : EventArgs
	{
		private EOcxViewerEvents	m_eEvent;
		private EOcxViewerActions	m_eAction;
		private string				m_strFilename = "";
		private EOcxViewerStates	m_eState = EOcxViewerStates.Invalid;
		private double				m_dPosition = -1;
		private int					m_iCalloutCount;
		private bool				m_bQueryResult;
		private int					m_iGoTo;

		public COcxViewerEventArgs(EOcxViewerEvents eEvent, object source)
		{
			m_eEvent = eEvent;
		}

		public EOcxViewerEvents Event
		{
			get { return m_eEvent; }
		}

		public EOcxViewerActions Action
		{
			get { return m_eAction; }
			set { m_eAction = value; }
		}

		public string Filename
		{
			get { return m_strFilename; }
			set { m_strFilename = value; }
		}

		public EOcxViewerStates State
		{
			get { return m_eState; }
			set { m_eState = value; }
		}

		public double Position
		{
			get { return m_dPosition; }
			set { m_dPosition = value; }
		}

		public int CalloutCount
		{
			get { return m_iCalloutCount; }
			set { m_iCalloutCount = value; }
		}

		public bool QueryResult
		{
			get { return m_bQueryResult; }
			set { m_bQueryResult = value; }
		}

		public int GoTo
		{
			get { return m_iGoTo; }
			set { m_iGoTo = value; }
		}
	}

	/// <summary>
	/// A request for a viewer; Start and Stop are the play range, -1 keeps the loaded range
	/// </summary>
	public class COcxViewerReqArgs
	{
		private EOcxViewerActions	m_eAction;
		private double				m_dStart = -1;
		private double				m_dStop = -1;

		public COcxViewerReqArgs(EOcxViewerActions eAction)
		{
			m_eAction = eAction;
		}

		public EOcxViewerActions Action
		{
			get { return m_eAction; }
		}

		public double Start
		{
			get { return m_dStart; }
		}

		public double Stop
		{
			get { return m_dStop; }
		}
	}
}
