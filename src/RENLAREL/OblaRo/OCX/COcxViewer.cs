/*
 * A base Windows Forms control that holds what every viewer shares: the current file name, the
 * playback position and its bounds, the state, the settings objects and the toolbar flags. Most
 * load, play, cue and step methods here only record the file name or return true, and derived
 * viewers override them to do the real work. Keyboard chords and toolbar tool keys both become
 * EOcxViewerCommands values through GetCommand, and ProcessCommand handles the few commands known
 * at this level. Every outgoing notification passes through FireEvent, wrapped by helpers that
 * build state, position, action and query arguments. The toolbar helpers act on the manager
 * returned by GetTBManager, which is null here, so they do nothing until an override returns one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.OCX
{
	/// <summary>
	/// Summary description for COcxViewer.
	/// </summary>
	public class COcxViewer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised by FireEvent for every notification, with this viewer as the sender.
		/// </summary>
		public event OcxViewerEventHandler OcxViewerEvent;

		protected COCAppSettings				m_appSettings = null;
		protected COcxViewerSettings			m_ocxViewerSettings = null;
		/// <summary>
		/// Created with the control and never replaced in this class. The Fire helpers report their
		/// failures through it, and it is exposed through SysEventTrigger.
		/// </summary>
		protected COCSysEventTrigger			m_sysEventTrigger = new COCSysEventTrigger();

		protected string						m_strDescription = "";
		/// <summary>
		/// Never null: View and Play turn a null name into "", and Unload resets it to "".
		/// </summary>
		protected string						m_strFilename = "";
		protected bool							m_bShowToolbar;
		protected bool							m_bEnableToolbar = true;
		/// <summary>
		/// When false, OnTBToolClick ignores every tool click.
		/// </summary>
		protected bool							m_bProcessToolClicks = true;
		protected System.Drawing.Color			m_ownerBackColor = SystemColors.Control;
		/// <summary>
		/// Stored and read only through the AxError property in this class.
		/// </summary>
		protected short							m_sAxError;
		/// <summary>
		/// Written only by FireStateChange, before the event is raised, so handlers that read
		/// OcxState already see the new state.
		/// </summary>
		protected EOcxViewerStates				m_eOcxState = EOcxViewerStates.Unitialized;
		/// <summary>
		/// -1 marks a value that has not been set. In this class only the position is written, by
		/// FirePositionChange; the other five bounds are never assigned here.
		/// </summary>
		protected double						m_dOcxPosition = -1;
		protected double						m_dOcxMaxPosition = -1;
		protected double						m_dOcxMinPosition = -1;
		protected double						m_dOcxStart = -1;
		protected double						m_dOcxStop = -1;
		protected double						m_dOcxDuration = -1;

		/// <summary>
		/// Set by AxInitialize and cleared by AxTerminate.
		/// </summary>
		protected bool							m_bInitialized = false;

		public COcxViewer()
		{
		}

		public virtual void OnParentMoved()
		{
		}

		/// <summary>
		/// Returns false for every key, so the caller treats the key as unhandled.
		/// </summary>
		public virtual bool OnKeyDown(Keys eKey, Keys eModifiers)
		{
			return false;
		}

		/// <summary>
		/// Returns false for every file, so this viewer claims no file type.
		/// </summary>
		public virtual bool CanView(string strFilename)
		{
			return false;
		}

		public virtual void Activate()
		{
		}

		/// <summary>
		/// Goes through Unload, which stops playback before clearing the file name.
		/// </summary>
		public virtual void Deactivate()
		{
			Unload();
		}

		/// <summary>
		/// Sets the flag before raising the Unloaded state, so handlers that read Initialized
		/// during that event see true. Always returns true here.
		/// </summary>
		public virtual bool AxInitialize()
		{
			m_bInitialized = true;
			FireStateChange(EOcxViewerStates.Unloaded);

			return m_bInitialized;
		}

		public virtual void AxTerminate()
		{
			// Unloads while the flag is still true, so overridden Stop and Unload code runs
			// against an initialized viewer.
			Unload();
			m_bInitialized = false;
		}

		/// <summary>
		/// Returns true only for SendToLive and the three screen modes. Every other command,
		/// including Invalid, returns false, so an override can handle it after calling the base.
		/// </summary>
		public virtual bool ProcessCommand(EOcxViewerCommands eCommand)
		{
			bool bProcessed = false;

			switch (eCommand)
			{
				case EOcxViewerCommands.SendToLive:
					OnCmdSendToLive();
					bProcessed = true;
					break;

				case EOcxViewerCommands.ScreenModeStandard:
				case EOcxViewerCommands.ScreenModeFull:
				case EOcxViewerCommands.ScreenModeWide:
					OnCmdScreenMode(eCommand);
					bProcessed = true;
					break;

				default:
					break;
			}

			return bProcessed;
		}

		/// <summary>
		/// lStart is unused here. The only effect is storing the file name, with null stored as "".
		/// </summary>
		public virtual bool View(string strFilename, long lStart)
		{
			if (strFilename == null)
				m_strFilename = "";
			else
				m_strFilename = strFilename;

			return true;
		}

		/// <summary>
		/// dStart, dStop and bRun are unused here. The call stores the file name and always reports
		/// success.
		/// </summary>
		public virtual bool Play(string strFilename, double dStart, double dStop, bool bRun)
		{

			if (strFilename == null)
				m_strFilename = "";
			else
				m_strFilename = strFilename;

			return true;
		}

		public virtual bool Play(string strFilename, double dStart, double dStop)
		{
			return Play(strFilename, dStart, dStop, true);
		}

		/// <summary>
		/// Passes 0 for both start and stop.
		/// </summary>
		public virtual bool Play(string strFilename, bool bRun)
		{
			return Play(strFilename, 0, 0, bRun);
		}

		/// <summary>
		/// Defaults to start 0, stop 0 and running playback.
		/// </summary>
		public virtual bool Play(string strFilename)
		{
			return Play(strFilename, 0, 0, true);
		}

		public virtual bool Play()
		{
			// Forwards -1 and -1 to the range overload rather than a file overload, so the current
			// file name is kept.
			return Play(-1, -1);
		}

		/// <summary>
		/// Always returns true without acting on the range.
		/// </summary>
		public virtual bool Play(double dStart, double dStop)
		{
			return true;
		}

		public virtual bool Step(double dStart, double dStop)
		{
			return true;
		}

		public virtual bool Step(double dTime)
		{
			return true;
		}

		public virtual bool Resume()
		{
			return true;
		}

		/// <summary>
		/// Always returns true; lActions is unused here.
		/// </summary>
		public virtual bool Scrub(long lActions)
		{
			return true;
		}

		public virtual bool Stop()
		{
			return true;
		}

		public virtual bool Pause()
		{
			return true;
		}

		public virtual void Unload()
		{
			// Stop runs before the name is cleared, so an overridden Stop can still read Filename.
			Stop();
			m_strFilename = "";
		}

		public virtual bool ProcessRequest(COcxViewerReqArgs viewerArgs)
		{
			return true;
		}

		public virtual bool Cue(EOcxViewerCuePositions eMode, double dPosition, bool bResume)
		{
			return true;
		}

		public virtual bool Cue(EOcxViewerCuePositions eMode, double dPosition)
		{
			// Defaults bResume to false.
			return Cue(eMode, dPosition, false);
		}

		public virtual bool Cue(double dPosition)
		{
			// An absolute cue to dPosition that does not resume.
			return Cue(EOcxViewerCuePositions.Absolute, dPosition, false);
		}

		public virtual bool Cue(EOcxViewerCuePositions eMode)
		{
			// Cues with a position of 0 and no resume.
			return Cue(eMode, (double)0.0, false);
		}

		/// <summary>
		/// Empty hooks for overrides; bCancelled is unused at this level.
		/// </summary>
		public virtual void OnBeforeSetPreferences()
		{
		}

		public virtual void OnAfterSetPreferences(bool bCancelled)
		{
		}

		public virtual void OnBeforeSetViewerSettings()
		{
		}

		public virtual void OnAfterSetViewerSettings(bool bCancelled)
		{
		}

		/// <summary>
		/// Only stores the color. This control's own BackColor is left as it is.
		/// </summary>
		public virtual void SetOwnerBackColor(System.Drawing.Color ownerBackColor)
		{
			m_ownerBackColor = ownerBackColor;
		}

		/// <summary>
		/// Walks every enum value and matches its name to strCommand without regard to case, so
		/// "sendtolive" yields SendToLive. When no name matches, including for a null argument, the
		/// result is Invalid. Any exception is swallowed and the value found so far is returned.
		/// </summary>
		public static EOcxViewerCommands GetCommand(string strCommand)
		{
			EOcxViewerCommands	eCommand = EOcxViewerCommands.Invalid;

			try
			{
				foreach (EOcxViewerCommands eCmd in Enum.GetValues(typeof(EOcxViewerCommands)))
				{
					if (string.Compare(eCmd.ToString(), strCommand, true) == 0)
					{
						eCommand = eCmd;
						break;
					}
				}
			}
			catch {}

			return eCommand;
		}

		/// <summary>
		/// Modifiers must match exactly: Shift+Alt+S matches no branch and yields Invalid. One
		/// letter can give different commands by chord, for example S gives Pan, Shift+S gives
		/// Rectangle, Ctrl+S gives SaveTreatment and Ctrl+Shift+S gives FilledRectangle.
		/// </summary>
		public static EOcxViewerCommands GetCommand(System.Windows.Forms.Keys eKey, System.Windows.Forms.Keys eModifiers)
		{
			EOcxViewerCommands eCommand = EOcxViewerCommands.Invalid;

			if (eModifiers == System.Windows.Forms.Keys.None)
			{
				switch (eKey)
				{
					case System.Windows.Forms.Keys.Z:
						eCommand = EOcxViewerCommands.Zoom;
						break;

					case System.Windows.Forms.Keys.W:
						eCommand = EOcxViewerCommands.ZoomWidth;
						break;

					case System.Windows.Forms.Keys.F:
						eCommand = EOcxViewerCommands.Normal;
						break;

					// Ctrl+S in the Control branch also yields SaveTreatment, so two chords lead
					// to the same command.
					case System.Windows.Forms.Keys.M:
						eCommand = EOcxViewerCommands.SaveTreatment;
						break;

					// Ctrl+U also yields UpdateTreatment.
					case System.Windows.Forms.Keys.U:
						eCommand = EOcxViewerCommands.UpdateTreatment;
						break;

					case System.Windows.Forms.Keys.C:
						eCommand = EOcxViewerCommands.Callout;
						break;

					case System.Windows.Forms.Keys.H:
						eCommand = EOcxViewerCommands.Highlight;
						break;

					case System.Windows.Forms.Keys.R:
						eCommand = EOcxViewerCommands.Redact;
						break;

					case System.Windows.Forms.Keys.S:
						eCommand = EOcxViewerCommands.Pan;
						break;

					case System.Windows.Forms.Keys.D:
						eCommand = EOcxViewerCommands.Draw;
						break;

					case System.Windows.Forms.Keys.A:
						eCommand = EOcxViewerCommands.Select;
						break;

					case System.Windows.Forms.Keys.E:
						eCommand = EOcxViewerCommands.Erase;
						break;

					case System.Windows.Forms.Keys.Delete:
						eCommand = EOcxViewerCommands.EraseLast;
						break;
					case System.Windows.Forms.Keys.OemOpenBrackets:
						eCommand = EOcxViewerCommands.RotateCCW;
						break;

					case System.Windows.Forms.Keys.OemCloseBrackets:
						eCommand = EOcxViewerCommands.RotateCW;
						break;

					default:
						break;
				}
			}
			else if (eModifiers == System.Windows.Forms.Keys.Shift)
			{
				switch (eKey)
				{
					case System.Windows.Forms.Keys.F:
						eCommand = EOcxViewerCommands.Freehand;
						break;

					case System.Windows.Forms.Keys.A:
						eCommand = EOcxViewerCommands.Arrow;
						break;

					case System.Windows.Forms.Keys.L:
						eCommand = EOcxViewerCommands.Line;
						break;

					case System.Windows.Forms.Keys.S:
						eCommand = EOcxViewerCommands.Rectangle;
						break;

					case System.Windows.Forms.Keys.C:
						eCommand = EOcxViewerCommands.Ellipse;
						break;

					case System.Windows.Forms.Keys.H:
						eCommand = EOcxViewerCommands.Polygon;
						break;

					case System.Windows.Forms.Keys.T:
						eCommand = EOcxViewerCommands.Text;
						break;

					case System.Windows.Forms.Keys.Z:
						eCommand = EOcxViewerCommands.ZoomCropped;
						break;

					case System.Windows.Forms.Keys.OemOpenBrackets:
						eCommand = EOcxViewerCommands.RotateSmallCCW;
						break;

					case System.Windows.Forms.Keys.OemCloseBrackets:
						eCommand = EOcxViewerCommands.RotateSmallCW;
						break;
					default:
						break;
				}
			}
			else if (eModifiers == Keys.Control)
			{
				switch (eKey)
				{
					case System.Windows.Forms.Keys.S:
						eCommand = EOcxViewerCommands.SaveTreatment;
						break;

					case System.Windows.Forms.Keys.U:
						eCommand = EOcxViewerCommands.UpdateTreatment;
						break;

					case System.Windows.Forms.Keys.OemOpenBrackets:
						eCommand = EOcxViewerCommands.RotateLargeCCW;
						break;

					case System.Windows.Forms.Keys.OemCloseBrackets:
						eCommand = EOcxViewerCommands.RotateLargeCW;
						break;

					default:
						break;
				}
			}
			else if (eModifiers == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control))
			{
				switch (eKey)
				{
					case System.Windows.Forms.Keys.S:
						eCommand = EOcxViewerCommands.FilledRectangle;
						break;

					case System.Windows.Forms.Keys.C:
						eCommand = EOcxViewerCommands.FilledEllipse;
						break;

					case System.Windows.Forms.Keys.H:
						eCommand = EOcxViewerCommands.FilledPolygon;
						break;

					default:
						break;
				}
			}

			return eCommand;
		}

		/// <summary>
		/// Reverses the chord table. Both outputs are reset to None first, so a command with no
		/// chord returns None and None. For SaveTreatment and UpdateTreatment it gives the plain M
		/// and U keys, not the Ctrl chords.
		/// </summary>
		public static void GetKeys(EOcxViewerCommands eCommand, ref System.Windows.Forms.Keys eKey, ref System.Windows.Forms.Keys eModifiers)
		{
			eKey = System.Windows.Forms.Keys.None;
			eModifiers = System.Windows.Forms.Keys.None;

			switch (eCommand)
			{
				case EOcxViewerCommands.Zoom:
					eKey = Keys.Z;
					break;

				case EOcxViewerCommands.ZoomWidth:
					eKey = Keys.W;
					break;

				case EOcxViewerCommands.Normal:
					eKey = Keys.F;
					break;

				// Mapping back to M, not Ctrl+S, means GetCommand(M, None) still round-trips to
				// SaveTreatment.
				case EOcxViewerCommands.SaveTreatment:
					eKey = Keys.M;
					break;

				case EOcxViewerCommands.UpdateTreatment:
					eKey = Keys.U;
					break;

				case EOcxViewerCommands.Callout:
					eKey = Keys.C;
					break;

				case EOcxViewerCommands.Highlight:
					eKey = Keys.H;
					break;

				case EOcxViewerCommands.Redact:
					eKey = Keys.R;
					break;

				case EOcxViewerCommands.Pan:
					eKey = Keys.S;
					break;

				case EOcxViewerCommands.Draw:
					eKey = Keys.D;
					break;

				case EOcxViewerCommands.Select:
					eKey = Keys.A;
					break;

				case EOcxViewerCommands.Erase:
					eKey = Keys.E;
					break;

				case EOcxViewerCommands.EraseLast:
					eKey = Keys.Delete;
					break;

				case EOcxViewerCommands.RotateCCW:
					eKey = Keys.OemOpenBrackets;
					break;

				case EOcxViewerCommands.RotateCW:
					eKey = Keys.OemCloseBrackets;
					break;

				case EOcxViewerCommands.Freehand:
					eKey = Keys.F;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Arrow:
					eKey = Keys.A;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Line:
					eKey = Keys.L;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Rectangle:
					eKey = Keys.S;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Ellipse:
					eKey = Keys.C;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Polygon:
					eKey = Keys.H;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.Text:
					eKey = Keys.T;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.RotateSmallCCW:
					eKey = Keys.OemOpenBrackets;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.RotateSmallCW:
					eKey = Keys.OemCloseBrackets;
					eModifiers = Keys.Shift;
					break;

				case EOcxViewerCommands.RotateLargeCCW:
					eKey = Keys.OemOpenBrackets;
					eModifiers = Keys.Control;
					break;

				case EOcxViewerCommands.RotateLargeCW:
					eKey = Keys.OemCloseBrackets;
					eModifiers = Keys.Control;
					break;

				case EOcxViewerCommands.FilledRectangle:
					eKey = Keys.S;
					eModifiers = Keys.Shift | Keys.Control;
					break;

				case EOcxViewerCommands.FilledEllipse:
					eKey = Keys.C;
					eModifiers = Keys.Shift | Keys.Control;
					break;

				case EOcxViewerCommands.FilledPolygon:
					eKey = Keys.H;
					eModifiers = Keys.Shift | Keys.Control;
					break;

				case EOcxViewerCommands.ZoomCropped:
					eKey = Keys.Z;
					eModifiers = Keys.Shift;
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// Returns true even when nothing is subscribed. It returns false only when a handler
		/// throws; that exception is swallowed here, so callers see only the false result.
		/// </summary>
		protected virtual bool FireEvent(COcxViewerEventArgs Args)
		{
			bool bFired = false;

			try
			{
				if (OcxViewerEvent != null)
					OcxViewerEvent(this, Args);

				bFired = true;
			}
			catch {}

			return bFired;
		}

		/// <summary>
		/// Returns the arguments so the caller can read values that handlers wrote into them, or
		/// null on failure. Because FireEvent swallows handler exceptions, a handler that throws
		/// yields null without FireError; FireError runs only when building the arguments fails.
		/// </summary>
		protected COcxViewerEventArgs FireAction(EOcxViewerActions eAction, string strFilename)
		{
			COcxViewerEventArgs Args;

			try
			{
				Args = new COcxViewerEventArgs(EOcxViewerEvents.Action, this);
				Args.Action = eAction;
				Args.Filename = strFilename;

				if ( FireEvent(Args) )
					return Args;
			}
			catch
			{
				m_sysEventTrigger.FireError(this, "FireAction", "Unable to fire action event: " + eAction.ToString());
			}

			return null;
		}

		protected COcxViewerEventArgs FireStateChange(EOcxViewerStates eState)
		{
			COcxViewerEventArgs	Args;

			// The state is stored before the attempt, so it stays even if raising the event fails.
			m_eOcxState = eState;

			try
			{
				Args = new COcxViewerEventArgs(EOcxViewerEvents.StateChange, this);
				Args.State = eState;

				if ( FireEvent(Args) )
					return Args;
			}
			catch
			{
				m_sysEventTrigger.FireError(this, "FireStateChange", "Unable to fire state change event: " + eState.ToString());
			}

			return null;
		}

		protected COcxViewerEventArgs FirePositionChange(double dPosition)
		{
			COcxViewerEventArgs	Args;

			// As with the state, the position is recorded whether or not the event is delivered.
			m_dOcxPosition = dPosition;

			try
			{
				Args = new COcxViewerEventArgs(EOcxViewerEvents.PositionChange, this);
				Args.Position = dPosition;

				if ( FireEvent(Args) )
					return Args;
			}
			catch
			{
				m_sysEventTrigger.FireError(this, "FirePositionChange", "Unable to fire position change event: " + dPosition.ToString());
			}

			return null;
		}

		/// <summary>
		/// The host answers through QueryResult. The result is false when a handler throws. With no
		/// handler attached, it is whatever QueryResult holds when the arguments are built.
		/// </summary>
		protected bool FireQueryActionEnabled(EOcxViewerActions eAction, string strFilename, int iCallouts)
		{
			COcxViewerEventArgs	Args;

			try
			{
				Args = new COcxViewerEventArgs(EOcxViewerEvents.QueryActionEnabled, this);
				Args.Action = eAction;
				Args.Filename = strFilename;
				Args.CalloutCount = iCallouts;

				if ( FireEvent(Args) )
					return Args.QueryResult;
			}
			catch
			{
				m_sysEventTrigger.FireError(this, "FireQueryActionEnabled", "Unable to fire query contiue event: " + eAction.ToString());
			}

			return false;
		}

		protected bool FireQueryActionEnabled(EOcxViewerActions eAction, string strFilename)
		{
			// Passes 0 callouts.
			return FireQueryActionEnabled(eAction, strFilename, 0);
		}

		protected bool FireQueryActionEnabled(EOcxViewerActions eAction)
		{
			// Sends an empty file name and 0 callouts.
			return FireQueryActionEnabled(eAction, "", 0);
		}

		/// <summary>
		/// Works like FireQueryActionEnabled but raises QueryActionAvailable and carries no callout
		/// count.
		/// </summary>
		protected bool FireQueryActionAvailable(EOcxViewerActions eAction, string strFilename)
		{
			COcxViewerEventArgs	Args;

			try
			{
				Args = new COcxViewerEventArgs(EOcxViewerEvents.QueryActionAvailable, this);
				Args.Action = eAction;
				Args.Filename = strFilename;

				if ( FireEvent(Args) )
					return Args.QueryResult;
			}
			catch
			{
				m_sysEventTrigger.FireError(this, "FireQueryActionAvailable", "Unable to fire query action available event: " + eAction.ToString());
			}

			return false;
		}

		protected bool FireQueryActionAvailable(EOcxViewerActions eAction)
		{
			return FireQueryActionAvailable(eAction, "");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only sets a black background and the control name. It is virtual, so derived designer
		/// code can replace it.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// COcxViewer
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "COcxViewer";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows or hides only the toolbar keyed "MainToolbar". Tool enabled states are refreshed
		/// only when it becomes visible.
		/// </summary>
		protected virtual void OnShowToolbarChanged()
		{
			UltraToolbar	tbMain;

			if (GetTBManager() != null && GetTBManager().Toolbars != null)
			{
				tbMain = (UltraToolbar)GetTBManager().Toolbars["MainToolbar"];

				if (tbMain != null)
				{
					tbMain.Visible = m_bShowToolbar;
					
					if (m_bShowToolbar)
						SetTBToolStates();
				}
			}
		}

		/// <summary>
		/// The enable flag is applied to every tool at once through SetTBToolStates.
		/// </summary>
		protected virtual void OnEnableToolbarChanged()
		{
			SetTBToolStates();
		}

		/// <summary>
		/// Any command other than Standard or Wide selects Full. With null settings nothing changes
		/// and no event is raised, but ProcessCommand still reports the command as processed.
		/// </summary>
		protected virtual void OnCmdScreenMode(EOcxViewerCommands eCommand)
		{
			if (m_ocxViewerSettings != null)
			{
				if (eCommand == EOcxViewerCommands.ScreenModeStandard)
					m_ocxViewerSettings.ScreenMode = EOcxViewerScreenModes.Standard;
				else if (eCommand == EOcxViewerCommands.ScreenModeWide)
					m_ocxViewerSettings.ScreenMode = EOcxViewerScreenModes.Wide;
				else
					m_ocxViewerSettings.ScreenMode = EOcxViewerScreenModes.Full;

				FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.ModifiedOcxSettings, this));
			}
		}

		protected virtual void OnCmdSendToLive()
		{
			FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.SendToLive, this));
		}

		/// <summary>
		/// The tool's key text is parsed with GetCommand, so a key that names no command becomes
		/// Invalid, which ProcessCommand rejects.
		/// </summary>
		protected virtual void OnTBToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (e.Tool != null && e.Tool.Key != null && m_bProcessToolClicks)
				ProcessCommand(GetCommand(e.Tool.Key));
		}

		/// <summary>
		/// Null here, and every toolbar helper checks for null before using it.
		/// </summary>
		protected virtual UltraToolbarsManager GetTBManager()
		{
			return null;
		}

		protected virtual System.ComponentModel.IContainer GetComponentContainer()
		{
			return null;
		}

		/// <summary>
		/// Tags each tool with the command parsed from its key, or Invalid when the key names no
		/// command, then applies the current ShowToolbar value. Returns false when there is no
		/// manager.
		/// </summary>
		protected bool InitializeUltraToolbar()
		{
			if (GetTBManager() == null)
				return false;

			foreach (ToolBase Tool in GetTBManager().Tools)
			{
				Tool.Tag = GetCommand(Tool.Key);
			}
			
			OnShowToolbarChanged();
			return true;
		}

		/// <summary>
		/// A failed lookup returns null instead of throwing.
		/// </summary>
		protected ToolBase GetTBTool(string strKey)
		{
			ToolBase Result = null;

			try
			{
				if (GetTBManager() != null)
					Result = GetTBManager().Tools[strKey];
			}
			catch {}

			return Result;
		}

		/// <summary>
		/// Works only when tool keys are the enum value names.
		/// </summary>
		protected ToolBase GetTBTool(EOcxViewerCommands eCommand)
		{
			return GetTBTool(eCommand.ToString());
		}

		/// <summary>
		/// A tool that is not a ButtonTool fails the cast, and the caught exception makes the
		/// result null.
		/// </summary>
		protected ButtonTool GetTBButton(string strKey)
		{
			ButtonTool Result = null;

			try
			{
				Result = (ButtonTool)GetTBTool(strKey);
			}
			catch {}

			return Result;
		}

		/// <summary>
		/// Sets every tool to the one toolbar-wide flag, which overrides any per-tool state set
		/// earlier through SetTBToolEnabled.
		/// </summary>
		protected virtual void SetTBToolStates()
		{
			if (GetTBManager() == null)
				return;

			foreach (ToolBase Tool in GetTBManager().Tools)
			{
				Tool.SharedProps.Enabled = m_bEnableToolbar;
			}
		}

		protected ButtonTool GetTBButton(EOcxViewerCommands eCommand)
		{
			return GetTBButton(eCommand.ToString());
		}

		/// <summary>
		/// A tool that is missing or not a StateButtonTool is left unchanged.
		/// </summary>
		protected void SetTBToolChecked(string strKey, bool bChecked)
		{
			StateButtonTool Tool = null;

			try
			{
				Tool = (StateButtonTool)GetTBButton(strKey);

				if (Tool != null)
					Tool.Checked = bChecked;
			}
			catch {}
		}

		protected void SetTBToolChecked(EOcxViewerCommands eCommand, bool bChecked)
		{
			SetTBToolChecked(eCommand.ToString(), bChecked);
		}

		/// <summary>
		/// A missing key leaves every tool unchanged.
		/// </summary>
		protected void SetTBToolEnabled(string strKey, bool bEnabled)
		{
			ToolBase Tool = null;

			try
			{
				Tool = GetTBTool(strKey);

				if (Tool != null)
					Tool.SharedProps.Enabled = bEnabled;
			}
			catch {}
		}

		protected void SetTBToolEnabled(EOcxViewerCommands eCommand, bool bEnabled)
		{
			SetTBToolEnabled(eCommand.ToString(), bEnabled);
		}

		protected void SetTBToolVisible(string strKey, bool bVisible)
		{
			ToolBase Tool = null;

			try
			{
				Tool = GetTBTool(strKey);

				if (Tool != null)
				{
					// Visibility changes only when the tool has SharedProps.
					if (Tool.SharedProps != null)
						Tool.SharedProps.Visible = bVisible;
				}
			}
			catch {}
		}

		protected void SetTBToolVisible(EOcxViewerCommands eCommand, bool bVisible)
		{
			SetTBToolVisible(eCommand.ToString(), bVisible);
		}

		/// <summary>
		/// Ignores iButton and returns the mouse buttons held down right now, read from the static
		/// Control.MouseButtons.
		/// </summary>
		protected virtual System.Windows.Forms.MouseButtons TranslateMouseButton(int iButton)
		{
			return System.Windows.Forms.Control.MouseButtons;
		}

		/// <summary>
		/// Stores the settings first, so the OnAppSettingsChanged override sees the new value.
		/// </summary>
		protected virtual void SetAppSettings(COCAppSettings appSettings)
		{
			m_appSettings = appSettings;
			OnAppSettingsChanged();
		}

		protected virtual void OnAppSettingsChanged()
		{
		}

		/// <summary>
		/// Stores the settings before notifying, as SetAppSettings does.
		/// </summary>
		protected virtual void SetOcxViewerSettings(COcxViewerSettings viewerSettings)
		{
			m_ocxViewerSettings = viewerSettings;
			OnOcxViewerSettingsChanged();
		}

		protected virtual void OnOcxViewerSettingsChanged()
		{
		}

		public string Description
		{
			get { return m_strDescription; }
		}

		public string Filename
		{
			get { return m_strFilename; }
		}

		public COCAppSettings AppSettings
		{
			get { return m_appSettings; }
			set { SetAppSettings(value); }
		}

		public COcxViewerSettings OcxViewerSettings
		{
			get { return m_ocxViewerSettings; }
			set { SetOcxViewerSettings(value); }
		}

		public bool ShowToolbar
		{
			get { return m_bShowToolbar; }
			// The change handler runs on every set, even when the value does not change.
			set { m_bShowToolbar = value; OnShowToolbarChanged(); }
		}

		public bool EnableToolbar
		{
			get { return m_bEnableToolbar; }
			// Every set reapplies the enabled state to all tools.
			set { m_bEnableToolbar = value; OnEnableToolbarChanged(); }
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger; }
		}

		public bool Initialized
		{
			get { return m_bInitialized; }
		}
		
		public System.Drawing.Color OwnerBackColor
		{
			get { return m_ownerBackColor; }
			// Routed through the virtual SetOwnerBackColor so overrides can react.
			set { SetOwnerBackColor(value); }
		}

		public short AxError
		{
			get { return m_sAxError; }
			set { m_sAxError = value; }
		}

		public EOcxViewerStates OcxState
		{
			// Only FireStateChange changes this; it starts as Unitialized.
			get { return m_eOcxState; }
		}

		public double OcxPosition
		{
			// Stays at -1 until FirePositionChange first runs.
			get { return m_dOcxPosition; }
		}

		public double OcxMaxPosition
		{
			get { return m_dOcxMaxPosition; }
		}

		public double OcxMinPosition
		{
			get { return m_dOcxMinPosition; }
		}

		public double OcxStart
		{
			get { return m_dOcxStart; }
		}

		public double OcxStop
		{
			get { return m_dOcxStop; }
		}

		public double OcxDuration
		{
			get { return m_dOcxDuration; }
		}
	}
}
