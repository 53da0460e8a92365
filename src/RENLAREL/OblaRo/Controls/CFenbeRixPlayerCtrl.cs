/*
 * Hosts a media viewer, an audio waveform and a stack of transcript-line status bars under two
 * toolbars, and keeps them all in step with one playback position. Loading goes through
 * SetProperties, which stores the file and designation, cues playback between StartPosition and
 * StopPosition, loads the waveform and then refreshes everything through OnAttributesChanged.
 * Viewer events arrive in OnOcxEvent; each position change updates m_dPosition, moves the waveform
 * cursor, notifies listeners and calls RefreshAll, which redraws the transcript lines, the link,
 * the position text and the toolbar states. Toolbar clicks are mapped by key name to
 * EFenbeRixPlayerCommands and dispatched to the OnCmd methods, whose enabled state depends on the
 * shared m_dPosition, m_eTunePosition, m_bPreviewing and presentation flags. VisibleDepoLines and
 * EnableTuneOps are read in OnLoad, so they must be set before the control loads.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

using RENLAREL.OblaRo.OCX;

using RENLAREL.OblaRo;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.Controls
{
    /// <summary>
    /// ZalnoTix CFenbeRixPlayerCtrl class implementation.
    /// </summary>
    public class CFenbeRixPlayerCtrl : COCBaseVideoCtrl
    {
        #region ENUMERATIONS
        /// <summary>
        /// Defines the commands that are available for selection in the tool bar.
        /// </summary>
        protected enum EFenbeRixPlayerCommands
        {
            /// <summary>Not a command.</summary>
            Invalid = 0,
            /// <summary>Play/Pause option.</summary>
            PlayPause,
            /// <summary>Back 5 seconds option.</summary>
            Back5,
            /// <summary>Back 1 second option.</summary>
            Back1,
            /// <summary>Step back option.</summary>
            StepBack,
            /// <summary>Preview tune option.</summary>
            Preview,
            /// <summary>Step fwd option.</summary>
            StepFwd,
            /// <summary>Fwd 1 second option.</summary>
            Fwd1,
            /// <summary>Fwd 5 seconds option.</summary>
            Fwd5,
            /// <summary>Save changes to the designation XML.</summary>
            SaveChanges,
            /// <summary>Navigate to previous tunable.</summary>
            GoPrevious,
            /// <summary>Navigate to next tunable.</summary>
            GoNext,
            /// <summary>Edit designation properties.</summary>
            PropEditExtents,
            /// <summary>Edit designation text.</summary>
            PropEditText,
            /// <summary>Toggle scrolling text on and off.</summary>
            PropScrollText,
            /// <summary>Toggle waveform visibility on and off.</summary>
            ShowWaveform
        }
        #endregion ENUMERATIONS

        #region INTERNAL_CONSTANTS
        /// <summary>
        /// Slack used when comparing the player position with a designation's stop time or with
        /// StartPosition and StopPosition, so a position just short of a boundary still counts as
        /// being at it. For example, with a stop time of 30.0 any position at or beyond 29.966667
        /// counts as the end.
        /// </summary>
        protected const double VIDEO_CUE_TOLERANCE = 0.033333;
        #endregion INTERNAL_CONSTANTS

        #region INTERNAL_ATTRIBUTES
        private System.ComponentModel.IContainer components;
        #endregion INTERNAL_ATTRIBUTES

        #region CONSTANTS - MASK_OPERATION_FLAGS
        /// <summary>
        /// Message ids passed to m_errFormatter.Message when an exception is reported. They are
        /// listed in the same order as the three format strings that FillFormatter appends after
        /// the base class's strings: tune mode, video event, then position.
        /// </summary>
        private const int EF_SET_TUNE_MODE_EX = 16;
        private const int EF_FIRE_VIDEO_EVENT_EX = 17;
        private const int EF_SET_POSITION_EX = 18;
        #endregion CONSTANTS - MASK_OPERATION_FLAGS

        #region CONSTANTS - TOOLBAR_KEY_STRINGS
        /// <summary>
        /// Keys of the two toolbars built in InitializeComponent. OnLoad looks them up to decide
        /// which bar docks where and whether the props bar is shown.
        /// </summary>
        protected const string VIDEO_PROPS_TOOLBAR = "VideoPropsBar";
        protected const string VIDEO_PLAYER_TOOLBAR = "VideoPlayerBar";
        #endregion CONSTANTS - TOOLBAR_KEY_STRINGS

        #region CONSTANTS - DNEO_CONTROL_IMAGE_LIST
        /// <summary>
        /// Panel indexes inside every transcript-line bar, matching the order InitializeComponent
        /// adds the panels keyed Position, PGLN and DepoText. AddDepoLineCtrl copies the panels in
        /// this same order, so the indexes hold for the clones too.
        /// </summary>
        protected const int DEPOCTRL_PANEL_INDEX_POSITION = 0;
        protected const int DEPOCTRL_PANEL_INDEX_PGLN = 1;
        protected const int DEPOCTRL_PANEL_INDEX_TEXT = 2;
        #endregion CONSTANTS - DNEO_CONTROL_IMAGE_LIST

        #region ATTRIBUTES
        /// <summary>
        /// Which designation boundary the player is tuned to. It sets the limits the cue commands
        /// stop at, whether Preview is allowed, and which time the waveform's start marker shows.
        /// It is recorded even when nothing is loaded.
        /// </summary>
        private EFenbeRixCtrlTunePositions m_eTunePosition = EFenbeRixCtrlTunePositions.None;
        private System.Windows.Forms.ImageList m_ctrlImages;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ctrlToolbarManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlToolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlToolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlToolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlToolbars_Dock_Area_Bottom;
        private COCMultimediaCtrl m_ctrlViewer;
        private System.Windows.Forms.Panel m_ctrlPanel;
        private COCWaveformCtrl m_ctrlWaveform;
        /// <summary>
        /// Index of the transcript line last shown. UpdateDepoLineCtrls passes it to
        /// Transcript.Find together with the position, and redraws only when the result differs. It
        /// is reset to -1 whenever a new file or range is played.
        /// </summary>
        private int m_iDepoLineIndex = -100;
        /// <summary>
        /// Index of the link last reported. UpdatePlayerLink fires a link-changed event only when
        /// Links.Find returns a different value, so -1 here with no link found produces no event.
        /// </summary>
        private int m_iLinkIndex = -1;
        /// <summary>
        /// True while the span started by OnCmdPreview plays. Meanwhile every command is disabled.
        /// Any seek, tune or new play pauses the viewer and clears this flag, and OnOcxStateChange
        /// clears it as soon as the viewer leaves the Playing state.
        /// </summary>
        private bool m_bPreviewing = false;
        /// <summary>
        /// Raised while OnUltraBeforeDropDown writes the current values into the context-menu
        /// tools. The click and value-changed handlers then skip those writes instead of treating
        /// them as user input, for example toggling the waveform a second time.
        /// </summary>
        private bool m_bIgnoreToolEvents = false;
        private bool m_bShowPosition = true;
        private bool m_bShowWaveform = true;
        private bool m_bEnableTuneOps = true;
        private bool m_bEnableNavigationTools = true;
        private bool m_bEnableWaveformTool = true;
        /// <summary>
        /// Number of transcript-line bars that OnLoad builds, counting the designed one. Zero or
        /// less hides the designed bar. The value is read only in OnLoad.
        /// </summary>
        private int m_iVisibleDepoLines = 1;
        /// <summary>
        /// Seconds used for two things: the length of the Preview span and the half-width of the
        /// waveform window around the position. Zero or less disables and hides Preview.
        /// </summary>
        private double m_dPrerollTime = 0.0;
        /// <summary>
        /// Last known player position in seconds. A value of -1 means nothing is loaded or
        /// positioned yet, and GetCommandEnabled then disables every non-property command.
        /// </summary>
        private double m_dPosition = -1.0;
        /// <summary>
        /// Step sizes in seconds for Back5/Fwd5, Back1/Fwd1 and StepBack/StepFwd. The property
        /// setters replace non-positive values with these same defaults.
        /// </summary>
        private double m_dCueStepLarge = 5.0;
        private double m_dCueStepMedium = 1.0;
        private double m_dCueStepSmall = 0.05;
        /// <summary>
        /// Index in m_aDepoLineCtrls of the bar that shows the current transcript line and the
        /// position text. OnLoad sets it to Count/2; for example, three bars gives 1, the middle
        /// one.
        /// </summary>
        private int m_iDepoLineCtrlIndex = -1;
        private string[] m_aDepoLineText;
        /// <summary>
        /// Transcript-line bars, with the designed m_ctrlDepoLine1 first and the clones after it.
        /// RecalcLayout stacks them upward from the bottom of the panel in list order, so entry 0
        /// sits lowest.
        /// </summary>
        private System.Collections.ArrayList m_aDepoLineCtrls;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar m_ctrlDepoLine1;
        /// <summary>
        /// Local copy of the designation's ScrollText setting. IsModified compares it with the XML,
        /// SetAttributes writes it back, and the toolbar icon reflects it.
        /// </summary>
        private bool m_bScrollTextEnabled;
        /// <summary>
        /// Position to cue back to once a preview that started at the Start tune point ends. A
        /// value of -1 leaves the viewer where the preview stopped.
        /// </summary>
        private double m_dPreviewReturn = -1.0;
        /// <summary>
        /// Colors for the transcript bars. OnLoad overwrites them with the designed bar's
        /// appearance colors when those are set.
        /// </summary>
        private System.Drawing.Color m_depoCtrlBackColor = System.Drawing.SystemColors.Control;
        private System.Drawing.Color m_depoCtrlForeColor = System.Drawing.SystemColors.ControlText;
        // toolbar image indexes
        const int SCROLL_TEXT_ENABLED_IMAGE = 15;
        /// <summary>
        /// Indexes into m_ctrlImages for the two states of the scroll-text and waveform toggle
        /// buttons. They must stay aligned with the image list built in InitializeComponent.
        /// </summary>
        const int SCROLL_TEXT_DISABLED_IMAGE = 14;
        const int WAVEFORM_VISIBLE_IMAGE = 17;
        const int WAVEFORM_NOT_VISIBLE_IMAGE = 16;
        #endregion ATTRIBUTES

        #region INITIALIZATION
        /// <summary>
        /// The constructor for the CFenbeRixPlayerCtrl class.
        /// </summary>
        public CFenbeRixPlayerCtrl() : base()
        {
            //  This member method is defined in the class inserted below.
            InitializeComponent();

            // attach the ocx's trigger to my trigger
            m_sysEventTrigger.Name = "Video Player Control";
            
			// Chains the viewer's and the waveform's event triggers into this control's trigger,
			// so their errors and diagnostics reach the same listeners. InitializeComponent has to
			// run first because both child controls are created there.
			m_sysEventTrigger.Attach(m_ctrlViewer.SysEventTrigger);
			m_sysEventTrigger.Attach(m_ctrlWaveform.SysEventTrigger);

            // listen to player events
            m_ctrlViewer.OcxViewerEvent += new OcxViewerEventHandler(OnOcxEvent);
        }
        #endregion INITIALIZATION

        #region COCBaseCtrl OVERRIDES
        /// <summary>
        /// Reports a modification only for the scroll-text setting, and only when the designation
        /// has text. For example, HasText true, XML ScrollText false and local flag true returns
        /// true and adds one entry when a list is supplied. A null designation returns false.
        /// </summary>
        public override bool IsModified(COCXmlDesignation xmlDesignation, ArrayList aModifications)
        {
            bool bIsModified = false;

            // check to see if the xml has changed
            if (xmlDesignation != null)
            {
                if (xmlDesignation.HasText && xmlDesignation.ScrollText != m_bScrollTextEnabled)
                {
                    // add modification if we were sent a list to fill
                    if (aModifications != null)
                    {
                        aModifications.Add("Designation's scroll text setting changed");
                    }
                    
                    bIsModified = true;
                }
            }

            return bIsModified;
        }

        /// <summary>
        /// Counterpart of IsModified: copies the local scroll-text flag into the designation when
        /// it has text. It returns true in every case, including a null designation.
        /// </summary>
        public override bool SetAttributes(COCXmlDesignation xmlDesignation)
        {
            // set the attributes
            if (xmlDesignation != null)
            {
                if (xmlDesignation.HasText)
                {
                    xmlDesignation.ScrollText = m_bScrollTextEnabled;
                }
            }

            return true;
        }
        #endregion COCBaseCtrl OVERRIDES

        #region OC CONTROL METHODS
        /// <summary>
        /// Loads a new file and designation. It resets the position and line indexes, takes the
        /// scroll-text flag from the designation, plays between StartPosition and StopPosition,
        /// loads the waveform, and then refreshes through OnAttributesChanged. A null or empty path
        /// unloads everything instead.
        /// </summary>
        public override bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation)
        {
            bool bSuccess = false;

            if (strFileSpec != null && strFileSpec.Length > 0)
            {
                // save the path, in case we have to play a treatment
                m_strFileSpec = strFileSpec;

                // save the designation
                m_xmlDesignation = xmlDesignation;

                // reset the position counters
                m_dPosition = -1.0;
                // Negative indexes make the next transcript refresh treat the line found at the
                // new position as a change, so the bars are redrawn and the event fires.
                m_iDepoLineIndex = -1;
                m_iLinkIndex = -1;
                m_xmlLink = null;

                // get the attributes
                if (m_xmlDesignation != null)
                {
                    if (m_xmlDesignation.HasText)
                    {
                        m_bScrollTextEnabled = m_xmlDesignation.ScrollText;
                    }
                    else
                    {
                        m_bScrollTextEnabled = false;
                    }
                }
                else
                {
                    m_bScrollTextEnabled = false;
                }

                // The parameterless Play uses the path just stored. When it fails, the waveform is
                // not loaded and bSuccess stays false, but OnAttributesChanged still runs so the
                // displays reflect the reset state.
                if (Play())
                {
                    // load the waveform associated with this content
                    if (m_bShowWaveform)
                    {
                        // load the wave form
                        LoadWaveform(strFileSpec, xmlDesignation, false);
                    }

                    // Outside a presentation, a successful cue counts as success without starting
                    // playback. During a presentation the viewer is started explicitly.
                    if (m_bPlayingPresentation)
                    {
                        bSuccess = m_ctrlViewer.Play();
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }

                // let everyone know we have a new content
                OnAttributesChanged(m_xmlDesignation);

                // Play set m_dPosition from the viewer, so the waveform cursor lands on the cued
                // start. It stays at -1 when Play failed.
                if (m_bShowWaveform)
                {
                    m_ctrlWaveform.CurrentMarkerPosition = m_dPosition;
                }
            }
            else
            {
                // A null or empty path clears the viewer, the waveform and the designation, and
                // returns the result of the refresh that Unload performs.
                bSuccess = Unload();
            }

            return bSuccess;
        }

        /// <summary>
        /// Stores the link and refreshes. The viewer only moves when the tune mode is Link; see the
        /// link overload of OnAttributesChanged.
        /// </summary>
        public override bool SetProperties(COCXmlLink xmlLink)
        {
            // save the designation
            m_xmlLink = xmlLink;

            return OnAttributesChanged(xmlLink);
        }

        /// <summary>
        /// Passes the application settings down to the viewer, skipping it once it has been
        /// disposed.
        /// </summary>
        protected override void OnAppSettingsChanged()
        {
            if (m_ctrlViewer != null)
            {
                if (!m_ctrlViewer.IsDisposed)
                {
                    m_ctrlViewer.AppSettings = AppSettings;
                }
            }
        }

        public override bool OnAttributesChanged(COCXmlDesignation xmlDesignation)
        {
            // Ignores notifications about any designation other than the loaded one, compared by
            // reference, so edits to another designation don't overwrite this control's
            // scroll-text flag. Two null references also match, which is how Unload forces a
            // refresh.
            if (Object.ReferenceEquals(m_xmlDesignation, xmlDesignation))
            {
                // get the attributes
                if (m_xmlDesignation != null)
                {
                    if (m_xmlDesignation.HasText)
                    {
                        m_bScrollTextEnabled = m_xmlDesignation.ScrollText;
                    }
                    else
                    {
                        m_bScrollTextEnabled = false;
                    }
                }
                else
                {
                    m_bScrollTextEnabled = false;
                }

                // set the waveform's range
                if (m_bShowWaveform)
                {
                    // Recenters the waveform window on the current position, because the
                    // designation's times may have changed.
                    SetWaveformRange(m_dPosition);
                }

                RefreshAll();
            }

            return true;
        }

        public override bool OnAttributesChanged(COCXmlLink xmlLink)
        {
            RefreshAll();

            // When tuned to the link, SetTunePosition re-cues the viewer to the new link's time.
            // Otherwise only the toolbar states need refreshing, since RefreshAll has already
            // redrawn the rest.
            if (m_xmlLink != null && m_eTunePosition == EFenbeRixCtrlTunePositions.Link)
            {
                SetTunePosition(EFenbeRixCtrlTunePositions.Link);
            }
            else
            {
                SetCommandStates();
            }

            return true;
        }

        /// <summary>
        /// Answers requests that arrive through the shared control event channel. It sets the tune
        /// mode, and sets the preroll only when the value is positive. For position and state
        /// queries it fills in the answer and marks the args as handled, so the sender can read
        /// them.
        /// </summary>
        public override void OnFenbeRixCtrlEvent(object sender, CFenbeRixCtrlArgs e)
        {
            switch (e.EventId)
            {
                case EFenbeRixCtrlEvents.SetTunePosition:
                    SetTunePosition(e.TunePosition);
                    break;

                case EFenbeRixCtrlEvents.SetPrerollTime:
                    if (e.PrerollTime > 0.0)
                    {
                        PrerollTime = e.PrerollTime;
                    }
                    break;

                case EFenbeRixCtrlEvents.QueryPlayerPosition:
                    e.Position = PlayerPosition;
                    e.QueryHandled = true;
                    break;

                case EFenbeRixCtrlEvents.QueryPlayerState:
                    e.Position = PlayerPosition;
                    e.State = TranslateOcxState(m_ctrlViewer.OcxState);
                    e.QueryHandled = true;
                    break;
            }
        }

        /// <summary>
        /// Enters presentation mode. GetCommandEnabled and GetPropCommandEnabled then disable every
        /// toolbar command, and SetProperties starts the viewer after each cue.
        /// </summary>
        public override bool PlayPresentation()
        {
            m_bPlayingPresentation = true;

            RefreshAll();

            return true;
        }

        /// <summary>
        /// Pauses rather than stops so the position is kept, then leaves presentation mode and
        /// refreshes so the commands become available again.
        /// </summary>
        public override bool StopPresentation()
        {
            m_ctrlViewer.Pause();

            m_bPlayingPresentation = false;

            RefreshAll();

            return true;
        }
        #endregion OC CONTROL METHODS

        #region PUBLIC METHODS
        /// <summary>
        /// This method cues and plays the treatment.
        /// </summary>
        /// <param name="strFileSpec">Path to the treatment file.</param>
        /// <param name="dStart">The start time.</param>
        /// <param name="dStop">The stop time.</param>
        public bool Play(string strFileSpec, double dStart, double dStop)
        {
            // Returns false for a missing path or viewer. Otherwise success is judged by
            // m_dPosition, which stays at -1 when the viewer refuses the file.
            if (strFileSpec == null) return false;
            if (strFileSpec.Length == 0) return false;

            if (m_ctrlViewer == null) return false;
            if (m_ctrlViewer.IsDisposed) return false;

            // stop the preview when starting a new fie
            if (m_bPreviewing)
            {
                // Ends a running preview before loading, so the preview flag doesn't keep the
                // commands disabled afterwards.
                m_ctrlViewer.Pause();
                m_bPreviewing = false;
            }

            // reset the position counters
            m_dPosition = -1.0;
            m_iDepoLineIndex = -1;
            m_iLinkIndex = -1;

            // On success the path is kept and the position is read back from the viewer. That
            // value, not the requested start, becomes m_dPosition.
            if (m_ctrlViewer.Play(strFileSpec, dStart, dStop, false))
            {
                m_strFileSpec = strFileSpec;
                m_dPosition = m_ctrlViewer.OcxPosition;
            }

            // Refreshes the transcript, link, position text and toolbar states even when the play
            // failed, so the displays match the reset position.
            RefreshAll();

            return m_dPosition >= 0.0;
        }

        /// <summary>
        /// Reapplies the designation to the current file, then plays between the StartPosition and
        /// StopPosition that the designation now provides.
        /// </summary>
        public bool Play(COCXmlDesignation xmlDesignation)
        {
            SetProperties(m_strFileSpec, xmlDesignation);

            return Play(m_strFileSpec, StartPosition, StopPosition);
        }

        /// <summary>
        /// Replays the stored file between StartPosition and StopPosition.
        /// </summary>
        public bool Play()
        {
            return Play(StartPosition, StopPosition);
        }

        /// <summary>
        /// The FilePlay method tunes the audio control to strFileSpec.
        /// </summary>
        /// <param name="dStart">Start position in seconds.</param>
        /// <param name="dStop">Stop position in seconds.</param>
        public bool Play(double dStart, double dStop)
        {
            // Same checks as the three-argument overload, applied to the stored path. It returns
            // false without playing when no path has been set.
            if (m_ctrlViewer == null) return false;
            if (m_ctrlViewer.IsDisposed) return false;

            // stop the preview when starting a new fie
            if (m_bPreviewing)
            {
                m_ctrlViewer.Pause();
                m_bPreviewing = false;
            }

            // play the current treatment
            return m_strFileSpec != null && m_strFileSpec.Length > 0 && Play(m_strFileSpec, dStart, dStop);
        }

        /// <summary>
        /// Records the tune mode first, so it holds even with nothing loaded. It then cues to the
        /// Start, End or Link time, skipping negative times. Viewer exceptions are reported through
        /// the event trigger rather than thrown. The None mode leaves the viewer where it is.
        /// </summary>
        public void SetTunePosition(EFenbeRixCtrlTunePositions eMode)
        {
            double dPosition = -1.0;

            m_eTunePosition = eMode;

            if (!m_ctrlViewer.IsLoaded()) return;

            // stop the preview
            if (m_bPreviewing)
            {
                m_ctrlViewer.Pause();
                m_bPreviewing = false;
            }

            try
            {
                switch (eMode)
                {
                    case EFenbeRixCtrlTunePositions.Start:
                        if (StartPosition >= 0.0)
                        {
                            m_ctrlViewer.Cue(EOcxViewerCuePositions.Absolute, StartPosition, false);
                            dPosition = StartPosition;
                        }
                        break;

                    case EFenbeRixCtrlTunePositions.End:
                        if (StopPosition >= 0.0)
                        {
                            m_ctrlViewer.Cue(EOcxViewerCuePositions.Absolute, StopPosition, false);
                            dPosition = StopPosition;
                        }
                        break;
                    
                    case EFenbeRixCtrlTunePositions.Link:
                        if (LinkPosition >= 0.0)
                        {
                            m_ctrlViewer.Cue(EOcxViewerCuePositions.Absolute, LinkPosition, false);
                            dPosition = LinkPosition;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetTunePosition", m_errFormatter.Message(EF_SET_TUNE_MODE_EX, eMode), e);
            }

            // dPosition stays at -1 for None or for a negative boundary. That hides the waveform's
            // start marker and leaves the window unchanged.
            if (m_bShowWaveform)
            {
                // adjust the waveform range
                if (dPosition >= 0.0)
                {
                    SetWaveformRange(dPosition);
                }
                
                m_ctrlWaveform.StartMarkerPosition = dPosition;
				m_ctrlWaveform.StartMarkerVisible = dPosition >= 0.0;
            }

            SetCommandStates();
        }
        
        /// <summary>
        /// Cues to an absolute position, but only inside the viewer's min..max range. An
        /// out-of-range value returns false, and the only effect is ending a preview. bResume is
        /// handed to the viewer's Cue, and exceptions are reported and give false.
        /// </summary>
        public bool SetPosition(double dPosition, bool bResume)
        {
            bool bSuccess = false;
            
            if (!m_ctrlViewer.IsLoaded()) return false;
            
            // stop the preview
            if (m_bPreviewing)
            {
                m_ctrlViewer.Pause();
                m_bPreviewing = false;
            }

            try
            {
                if (dPosition >= m_ctrlViewer.OcxMinPosition && dPosition <= m_ctrlViewer.OcxMaxPosition)
                {
                    m_ctrlViewer.Cue(EOcxViewerCuePositions.Absolute, dPosition, bResume);

                    SetCommandStates();

                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetPosition", m_errFormatter.Message(EF_SET_POSITION_EX, dPosition), e);
            }

            return bSuccess;
        }
        
        /// <summary>
        /// Stop and Resume forward to the viewer and then refresh the toolbar, whose Play/Pause
        /// icon and enabled states depend on the viewer's state.
        /// </summary>
        public void Stop()
        {
            if (m_ctrlViewer != null)
            {
                m_ctrlViewer.Stop();
            }

            SetCommandStates();
        }

        public void Resume()
        {
            if (m_ctrlViewer != null)
            {
                m_ctrlViewer.Resume();
            }

            SetCommandStates();
        }

        /// <summary>
        /// Brings every display in line with m_dPosition and the designation: transcript bars,
        /// link, position text, toolbar states, then the waveform's start marker at the tuned time.
        /// It runs after nearly every change, and the transcript step returns early when its line
        /// index hasn't changed.
        /// </summary>
        protected void RefreshAll()
        {
            UpdateDepoLineCtrls();
            UpdatePlayerLink();
            UpdatePosition();
            SetCommandStates();

            if (m_bShowWaveform)
            {
                // GetTunedPosition gives -1 for the None mode or when the viewer has nothing
                // loaded, which hides the marker.
                m_ctrlWaveform.StartMarkerPosition = GetTunedPosition(m_eTunePosition);
                m_ctrlWaveform.StartMarkerVisible = (m_ctrlWaveform.StartMarkerPosition >= 0.0);
            }
            else
            {
                m_ctrlWaveform.StartMarkerPosition = -1.0;
                m_ctrlWaveform.StartMarkerVisible = false;
            }
        }
        #endregion PUBLIC METHODS

        #region PROTECTED METHODS
        /// <summary>
        /// Clears the waveform, by calling LoadWaveform with an empty path, and then the viewer.
        /// Exceptions are swallowed so the state reset below always happens. OnAttributesChanged
        /// with the now-null designation then performs a full refresh.
        /// </summary>
        protected bool Unload()
        {
            try
            {
                if (m_bShowWaveform && m_ctrlWaveform.IsLoaded)
                {
                    LoadWaveform("", null, false);
                }
                
                if (m_ctrlViewer != null && m_ctrlViewer.IsLoaded())
                {
                    m_ctrlViewer.Unload();
                }
            }
            catch
            {
            }

            m_strFileSpec = "";
            m_xmlDesignation = null;
            m_dPosition = -1.0;
            m_iDepoLineIndex = -1;
            m_iLinkIndex = -1;
            m_bScrollTextEnabled = false;

            return OnAttributesChanged(m_xmlDesignation);
        }

        /// <summary>
        /// Toggles playback. When paused at or within the tolerance of the designation's stop time,
        /// resuming would end at once, so it restarts instead. With no tune mode it cues to the
        /// viewer's start with resume, otherwise it calls the viewer's Play. Example: StopTime 30.0
        /// and position 29.98 is past 29.966667, so playback restarts.
        /// </summary>
        protected void OnCmdPlayPause()
        {
            // toggle state
            if (m_ctrlViewer.OcxState == EOcxViewerStates.Playing)
            {
                m_ctrlViewer.Pause();
            }
            else if (m_xmlDesignation != null && m_ctrlViewer.OcxPosition >= m_xmlDesignation.StopTime - VIDEO_CUE_TOLERANCE)
            {
                if (m_eTunePosition == EFenbeRixCtrlTunePositions.None)
                {
                    m_ctrlViewer.Cue(EOcxViewerCuePositions.Start, 0, true);
                }
                else
                {
                    m_ctrlViewer.Play();
                }
            }
            else
            {
                m_ctrlViewer.Resume();
            }

            SetCommandStates();
        }

        /// <summary>
        /// Maps the viewer's states one to one onto the control's states. Any other viewer state
        /// becomes Invalid, which the viewer-state overload of FireStateChanged does not report.
        /// </summary>
        protected EFenbeRixCtrlStates TranslateOcxState(EOcxViewerStates eOcxState)
        {
            switch (eOcxState)
            {
                case EOcxViewerStates.Paused: return EFenbeRixCtrlStates.Paused;
                case EOcxViewerStates.Playing: return EFenbeRixCtrlStates.Playing;
                case EOcxViewerStates.Stopped: return EFenbeRixCtrlStates.Stopped;
                case EOcxViewerStates.Loaded: return EFenbeRixCtrlStates.Loaded;
                default: return EFenbeRixCtrlStates.Invalid;
            }
        }

        /// <summary>
        /// Reads the live position first, because GetCommandEnabled and GetTime both depend on
        /// m_dPosition. It then takes a signed step from GetTime, already clamped to that method's
        /// limits, and clamps it again in Link mode.
        /// </summary>
        protected void OnCmdCue(EFenbeRixPlayerCommands eCommand)
        {
            double dBump = 0.0;

            // save the current position
            m_dPosition = m_ctrlViewer.OcxPosition;

            // verify that this is a valid command
            if (!GetCommandEnabled(eCommand)) return;

            // get the time in seconds to cue forward or back
            dBump = GetTime(eCommand);

            if (dBump != 0.0)
            {
                // don't let tuner cue outside the a/b range
                if (m_eTunePosition == EFenbeRixCtrlTunePositions.Link && StartPosition > 0.0 && StopPosition > 0.0 && StopPosition > StartPosition)
                {
                    if (dBump < 0.0)
                    {
                        if (m_dPosition + dBump < StartPosition)
                        {
                            dBump = StartPosition - m_dPosition;
                            if (dBump > 0) dBump = 0.0;
                        }
                    }
                    else
                    {
                        if (m_dPosition + dBump > StopPosition)
                        {
                            dBump = StopPosition - m_dPosition;
                            if (dBump < 0) dBump = 0.0;
                        }
                    }
                }

                // if we are not stepping through tunables, cue the command
                if (dBump != 0.0)
                {
                    // Only StepFwd uses the viewer's Step with the distance. StepBack and the
                    // second and five-second moves seek with a relative Cue.
                    if (eCommand == EFenbeRixPlayerCommands.StepFwd)
                    {
                        m_ctrlViewer.Step(dBump);
                    }
                    else
                    {
                        m_ctrlViewer.Cue(EOcxViewerCuePositions.Relative, dBump, false);
                    }
                }

                SetCommandStates();
            }
        }

        /// <summary>
        /// Navigation happens in the owner: this only raises a Navigate event with the direction,
        /// after checking that the owner reports that direction as available.
        /// </summary>
        protected void OnCmdNavigate(EFenbeRixPlayerCommands eCommand)
        {
            if (GetCommandEnabled(eCommand))
            {
                if (eCommand == EFenbeRixPlayerCommands.GoPrevious)
                {
                    FireNavigate(EFenbeRixCtrlNavigatorPositions.Previous);
                }
                else
                {
                    FireNavigate(EFenbeRixCtrlNavigatorPositions.Next);
                }
            }
        }

        /// <summary>
        /// This method preview's the last xml designation.
        /// </summary>
        protected void OnCmdPreview()
        {
            // Plays a preroll-length span next to the current position. At the Start tune point it
            // plays forward and afterwards returns to where it began. At End or Link it plays the
            // span leading up to the position and stays at its end. Example: preroll 3, End at 42
            // plays 39..42; Start at 10 plays 10..13, then cues back to 10.
            double dStart = 0.0, dStop = 0.0;

            if (m_eTunePosition == EFenbeRixCtrlTunePositions.Start)
            {
                dStart = m_ctrlViewer.OcxPosition;

                dStop = dStart + m_dPrerollTime;

                // Both ends are clamped to the viewer's range, so a preview near the end or start
                // of the media is shorter than the preroll.
                if (dStop > m_ctrlViewer.OcxMaxPosition)
                {
                    dStop = m_ctrlViewer.OcxMaxPosition;
                }

                m_dPreviewReturn = dStart;
            }
            else
            {
                dStop = m_ctrlViewer.OcxPosition;

                dStart = dStop - m_dPrerollTime;

                if (dStart < m_ctrlViewer.OcxMinPosition)
                {
                    dStart = m_ctrlViewer.OcxMinPosition;
                }

                m_dPreviewReturn = -1.0;
            }

            m_ctrlViewer.Step(dStart, dStop);

            m_bPreviewing = true;

            SetCommandStates();
        }

        /// <summary>
        /// Raises a save request with no designation or link attached, leaving the owner to decide
        /// what to save.
        /// </summary>
        protected void OnCmdSaveChanges()
        {
            FireSaveChanges(null, null);
        }

        /// <summary>
        /// Editing happens in the owner. This only raises an event carrying the loaded designation,
        /// and does nothing when none is loaded.
        /// </summary>
        protected void OnCmdPropEditExtents()
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            if (m_xmlDesignation != null)
            {
                Args.EventId = EFenbeRixCtrlEvents.EditDesignationExtents;
                Args.XmlDesignation = m_xmlDesignation;

                FireFenbeRixCtrlEvent(Args);
            }
        }

        protected void OnCmdPropEditText()
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            if (m_xmlDesignation != null)
            {
                Args.EventId = EFenbeRixCtrlEvents.EditDesignationText;
                Args.XmlDesignation = m_xmlDesignation;

                FireFenbeRixCtrlEvent(Args);
            }
        }

        /// <summary>
        /// The state button has already toggled when the click arrives, so its Checked value is
        /// taken as the new setting. The icon is swapped, and only a real change is written into
        /// the designation and sent out through FireSaveChanges.
        /// </summary>
        protected void OnCmdPropScrollText()
        {
            StateButtonTool stateTool = null;

            if (m_xmlDesignation != null)
            {
                stateTool = GetUltraTool("PropScrollText") as StateButtonTool;

                if (stateTool != null)
                {
                    m_bScrollTextEnabled = stateTool.Checked;

                    if (m_bScrollTextEnabled)
                    {
                        stateTool.SharedProps.AppearancesSmall.Appearance.Image = SCROLL_TEXT_ENABLED_IMAGE;
                    }
                    else
                    {
                        stateTool.SharedProps.AppearancesSmall.Appearance.Image = SCROLL_TEXT_DISABLED_IMAGE;
                    }

                    if (m_bScrollTextEnabled != m_xmlDesignation.ScrollText)
                    {
                        m_xmlDesignation.ScrollText = m_bScrollTextEnabled;

                        FireSaveChanges(m_xmlDesignation, null);
                    }
                }
            }
        }

        /// <summary>
        /// This method returns the time in seconds to be cued to.
        /// </summary>
        /// <param name="eCommand">The command being performed.</param>
        /// <returns>The seconds to cue.</returns>
        protected double GetTime(EFenbeRixPlayerCommands eCommand)
        {
            // Returns a signed step toward a limit and never past it: the step size, or the
            // remaining distance when that is smaller. With no tune mode the limits are
            // StartPosition and StopPosition; otherwise they are the viewer's min and max. At or
            // beyond the limit it returns 0. Example: Back1 at 10.3 with StartPosition 10 gives
            // about -0.3.
            double dBump = 0.0;
            double dEnd = 0.0;

            switch (eCommand)
            {
                case EFenbeRixPlayerCommands.Back5:
                    // Backward moves use the start limit; the Fwd and StepFwd cases below use the
                    // matching stop limit.
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StartPosition : m_ctrlViewer.OcxMinPosition);
                    if (m_dPosition > dEnd)
                    {
                        if ((m_dPosition - dEnd) >= m_dCueStepLarge)
                        {
                            dBump = m_dCueStepLarge * -1.0;
                        }
                        else
                        {
                            dBump = (m_dPosition - dEnd) * -1.0;
                        }
                    }
                    break;

                case EFenbeRixPlayerCommands.Fwd5:
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StopPosition : m_ctrlViewer.OcxMaxPosition);
                    if (m_dPosition < dEnd)
                    {
                        if ((dEnd - m_dPosition) >= m_dCueStepLarge)
                        {
                            dBump = m_dCueStepLarge;
                        }
                        else
                        {
                            dBump = dEnd - m_dPosition;
                        }
                    }
                    break;

                case EFenbeRixPlayerCommands.Back1:
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StartPosition : m_ctrlViewer.OcxMinPosition);
                    if (m_dPosition > dEnd)
                    {
                        if ((m_dPosition - dEnd) >= m_dCueStepMedium)
                        {
                            dBump = m_dCueStepMedium * -1.0;
                        }
                        else
                        {
                            dBump = (m_dPosition - dEnd) * -1.0;
                        }
                    }
                    break;

                case EFenbeRixPlayerCommands.Fwd1:
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StopPosition : m_ctrlViewer.OcxMaxPosition);
                    if (m_dPosition < dEnd)
                    {
                        if ((dEnd - m_dPosition) >= m_dCueStepMedium)
                        {
                            dBump = m_dCueStepMedium;
                        }
                        else
                        {
                            dBump = dEnd - m_dPosition;
                        }
                    }
                    break;

                case EFenbeRixPlayerCommands.StepBack:
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StartPosition : m_ctrlViewer.OcxMinPosition);
                    if (m_dPosition > dEnd)
                    {
                        if ((m_dPosition - dEnd) >= m_dCueStepSmall)
                        {
                            dBump = m_dCueStepSmall * -1.0;
                        }
                        else
                        {
                            dBump = (m_dPosition - dEnd) * -1.0;
                        }
                    }
                    break;

                case EFenbeRixPlayerCommands.StepFwd:
                    dEnd = (m_eTunePosition == EFenbeRixCtrlTunePositions.None ? StopPosition : m_ctrlViewer.OcxMaxPosition);
                    if (m_dPosition < dEnd)
                    {
                        if ((dEnd - m_dPosition) >= m_dCueStepSmall)
                        {
                            dBump = m_dCueStepSmall;
                        }
                        else
                        {
                            dBump = dEnd - m_dPosition;
                        }
                    }
                    break;
            }

            return dBump;
        }

        /// <summary>
        /// Only state and position changes from the viewer are handled; other viewer events are
        /// ignored.
        /// </summary>
        protected void OnOcxEvent(Object O, COcxViewerEventArgs Args)
        {
            switch(Args.Event)
            {
                case EOcxViewerEvents.StateChange:
                    OnOcxStateChange();
                    break;

                case EOcxViewerEvents.PositionChange:
                    OnOcxPositionChange();
                    break;
            }
        }

        /// <summary>
        /// Main handler for playback progress. It stores the viewer's position, keeps the waveform
        /// cursor in view, notifies listeners, and refreshes every dependent display.
        /// </summary>
        protected void OnOcxPositionChange()
        {
            if (m_ctrlViewer == null) return;
            if (m_ctrlViewer.IsDisposed) return;

            // save the current position
            m_dPosition = m_ctrlViewer.OcxPosition;

            // position the waveform within the window
            if (m_bShowWaveform)
            {
                m_ctrlWaveform.CurrentMarkerPosition = m_dPosition;

                // Recenters the waveform window when the position comes within 0.1 of either edge,
                // so the cursor never runs out of the visible range. Example: window 5..11 with
                // position 10.95 gives 0.05 to the right edge, so the window is recentered on
                // 10.95.
                if (m_dPosition - m_ctrlWaveform.MinTime <= 0.1)
                {
                    SetWaveformRange(m_dPosition);
                }
                else if (m_ctrlWaveform.MaxTime - m_dPosition <= 0.1)
                {
                    SetWaveformRange(m_dPosition);
                }
            }

            // send the fine position changed message
            FirePositionChanged(m_dPosition);

            // update the controls
            RefreshAll();
        }

        protected void OnOcxStateChange()
        {
            // Any state other than Playing ends a preview. A preview that started at the Start
            // tune point then cues back to its starting position.
            if (m_ctrlViewer.OcxState != EOcxViewerStates.Playing)
            {
                if (m_bPreviewing)
                {
                    m_bPreviewing = false;
                    if (m_dPreviewReturn > 0.0)
                    {
                        m_ctrlViewer.Cue(EOcxViewerCuePositions.Absolute, m_dPreviewReturn, false);
                    }
                }
            }

            // if the state has changed to STOP or DONE, then the designation has completed
            if (m_ctrlViewer.OcxState == EOcxViewerStates.Stopped)
            {
                // A stop counts as the designation's completion only when the position is within
                // the tolerance of its StopTime. A stop far from the end fires no completion
                // event.
                if (m_xmlDesignation != null && Math.Abs(PlayerPosition - m_xmlDesignation.StopTime) <= VIDEO_CUE_TOLERANCE)
                {
                    FireDesignationComplete();
                }
            }

            // send the message to any listeners
            FireStateChanged(m_ctrlViewer.OcxState);

            // update the control state
            SetCommandStates();
        }

        /// <summary>
        /// Appends this control's messages after the base class's own. Their order must match
        /// EF_SET_TUNE_MODE_EX, EF_FIRE_VIDEO_EVENT_EX and EF_SET_POSITION_EX, and %1 takes the
        /// argument given to Message.
        /// </summary>
        protected override void FillFormatter()
        {
            if (m_errFormatter == null) return;
            if (m_errFormatter.FormatStrings == null) return;

            base.FillFormatter();

            m_errFormatter.FormatStrings.Add("Exception raised while setting the tuner mode. mode = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while firing a video event. event = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while setting the video position: seconds = %1");
        }

        /// <summary>
        /// Walks every tool in the manager and maps its key to a command by name. Non-command keys
        /// are labels and separators; of these, only PropFilename and PropDuration get captions.
        /// Command tools get their visibility and enabled state, and PlayPause and PropScrollText
        /// also get their icons.
        /// </summary>
        protected void SetCommandStates()
        {
            if (m_ctrlToolbarManager == null) return;
            if (m_ctrlToolbarManager.Tools == null) return;

            EFenbeRixPlayerCommands eCommand;

            foreach (ToolBase tool in m_ctrlToolbarManager.Tools)
            {
                if (tool.Key == null) continue;
                
                eCommand = GetCommand(tool.Key);

                if (eCommand == EFenbeRixPlayerCommands.Invalid)
                {
                    if (String.Compare(tool.Key, "PropFilename", true) == 0)
                    {
                        if (FileSpec.Length > 0)
                        {
                            tool.SharedProps.Caption = Path.GetFileName(FileSpec);
                        }
                        else
                        {
                            tool.SharedProps.Caption = "";
                        }
                    }
                    else if (String.Compare(tool.Key, "PropDuration", true) == 0)
                    {
                        if (m_xmlDesignation != null)
                        {
							// The run time shown is StopTime minus StartTime of the loaded
							// designation.
							tool.SharedProps.Caption = "Run Time :  " + COCHelper.SecondsToString((m_xmlDesignation.StopTime - m_xmlDesignation.StartTime), 0);
                        }
                        else
                        {
                            tool.SharedProps.Caption = "";
                        }
                    }

                }
                else
                {
                    // Exceptions from a single tool are swallowed inside the loop, so one failing
                    // tool can't stop the others from updating.
                    try
                    {
                        if (GetCommandVisible(eCommand))
                        {
                            tool.SharedProps.Visible = true;
                            tool.SharedProps.Enabled = GetCommandEnabled(eCommand);
                        }
                        else
                        {
                            tool.SharedProps.Visible = false;
                        }

                        // special case: play/pause bitmaps
                        if (eCommand == EFenbeRixPlayerCommands.PlayPause)
                        {
                            // The icon and tooltip show what a click would do: pause while
                            // playing, play otherwise.
                            if (m_ctrlViewer.OcxState == EOcxViewerStates.Playing)
                            {
                                tool.SharedProps.AppearancesSmall.Appearance.Image = 8;
                                tool.SharedProps.ToolTipText = "Pause";
                            }
                            else
                            {
                                tool.SharedProps.AppearancesSmall.Appearance.Image = 9;
                                tool.SharedProps.ToolTipText = "Play";
                            }
                        }
                        else if (eCommand == EFenbeRixPlayerCommands.PropScrollText)
                        {
                            // The icon shows enabled only when a designation is loaded and its
                            // setting is on.
                            if (m_xmlDesignation != null && m_bScrollTextEnabled)
                            {
                                tool.SharedProps.AppearancesSmall.Appearance.Image = SCROLL_TEXT_ENABLED_IMAGE;
                            }
                            else
                            {
                                tool.SharedProps.AppearancesSmall.Appearance.Image = SCROLL_TEXT_DISABLED_IMAGE;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// This method fills ther depo line with the transcript.
        /// </summary>
        protected void UpdateDepoLineCtrls()
        {
            COCXmlDepoLine xmlDepoLine = null;
            int iDepoLineIndex = -1;
            int iCtrlIndex = 0;
            int iLineIndex = 0;

            if (m_ctrlViewer == null) return;
            if (m_ctrlViewer.IsDisposed) return;

            // test for a transcript
            if (m_xmlDesignation != null && m_xmlDesignation.Transcript != null)
            {
                iDepoLineIndex = m_xmlDesignation.Transcript.Find(m_iDepoLineIndex, m_dPosition, false);
                if (iDepoLineIndex >= 0 && iDepoLineIndex < m_xmlDesignation.Transcript.Count)
                {
                    xmlDepoLine = m_xmlDesignation.Transcript[iDepoLineIndex];
                }
            }

            // are we in the same place?
            if (m_iDepoLineIndex >= 0 && m_iDepoLineIndex == iDepoLineIndex)
            {
                return;
            }

            // save the new index
            m_iDepoLineIndex = iDepoLineIndex;

            if (m_iDepoLineIndex >= 0)
            {
                // fill the depoline controls forward from the index
                iCtrlIndex = m_iDepoLineCtrlIndex;
                iLineIndex = 0;
                while (m_aDepoLineCtrls != null && iCtrlIndex < m_aDepoLineCtrls.Count)
                {
                    UpdateDepoLineCtrl(iCtrlIndex, m_iDepoLineIndex - iLineIndex);
                    iCtrlIndex++;
                    iLineIndex++;
                }

                // fill the depoline ctrls from the index back to the beginning
                iCtrlIndex = m_iDepoLineCtrlIndex - 1;
                iLineIndex = 1;
                while (iCtrlIndex >= 0)
                {
                    UpdateDepoLineCtrl(iCtrlIndex, m_iDepoLineIndex + iLineIndex);
                    iCtrlIndex--;
                    iLineIndex++;
                }

                // send a message if we have content
                if (xmlDepoLine != null)
                {
                    // The transcript-changed event fires only when the line index has changed and
                    // the line exists.
                    FireTranscriptChanged(xmlDepoLine, m_iDepoLineIndex);
                }
            }
            else
            {
                // clear the depoline controls
                for (iCtrlIndex = 0; m_aDepoLineCtrls != null && iCtrlIndex < m_aDepoLineCtrls.Count; iCtrlIndex++)
                {
                    // No line at this position, or no transcript: every bar is blanked.
                    UpdateDepoLineCtrl(iCtrlIndex, -1);
                }
            }
        }

        /// <summary>
        /// Fills one bar with a transcript line's PGLN and full text, or blanks both panels when
        /// either index is out of range. Bars beyond the first or last transcript line therefore
        /// show empty.
        /// </summary>
        protected void UpdateDepoLineCtrl(int iDepoCtrlIndex, int iDepoLineIndex)
        {
            Infragistics.Win.UltraWinStatusBar.UltraStatusBar ctrl = null;
            COCXmlDepoLine xmlDepoLine = null;
            
            // get the depoline control
            if (m_aDepoLineCtrls != null && m_aDepoLineCtrls.Count > 0 && iDepoCtrlIndex >= 0 && iDepoCtrlIndex < m_aDepoLineCtrls.Count)
            {
                ctrl = (Infragistics.Win.UltraWinStatusBar.UltraStatusBar)(m_aDepoLineCtrls[iDepoCtrlIndex]);
            }
            
            // fill the depoline ctrls from the index forward
            if (ctrl != null)
            {
                // test for a transcript
                if (m_xmlDesignation != null && m_xmlDesignation.Transcript != null)
                {
                    // test for a depo line
                    if (iDepoLineIndex >= 0 && iDepoLineIndex < m_xmlDesignation.Transcript.Count)
                    {
                        xmlDepoLine = m_xmlDesignation.Transcript[iDepoLineIndex];
                    }
                }
                
                // test for depoline text
                if (xmlDepoLine != null)
                {
                    ctrl.Panels[DEPOCTRL_PANEL_INDEX_PGLN].Text = COCHelper.PGLNToString(xmlDepoLine.PGLN);
                    
                    ctrl.Panels[DEPOCTRL_PANEL_INDEX_TEXT].Text = xmlDepoLine.GetFullText();
                }
                else
                {
                    ctrl.Panels[DEPOCTRL_PANEL_INDEX_PGLN].Text = "";
                    ctrl.Panels[DEPOCTRL_PANEL_INDEX_TEXT].Text = "";
                }
            }
        }

        /// <summary>
        /// This method handles the plays link initialization.
        /// </summary>
        protected void UpdatePlayerLink()
        {
            // Fires a link-changed event whenever the link found at m_dPosition differs from the
            // last one. That includes a change to -1 with a null link when the position leaves all
            // links, or when a designation with links is unloaded.
            int iLinkIndex = -1;
            COCXmlLink xmlLink = null;

            // test for a link list
            if (m_xmlDesignation != null && m_xmlDesignation.Links != null)
            {
                iLinkIndex = m_xmlDesignation.Links.Find(m_iLinkIndex, m_dPosition, false);
            }

            // has the index changed?
            if (m_iLinkIndex != iLinkIndex)
            {
                m_iLinkIndex = iLinkIndex;

                if (m_iLinkIndex >= 0)
                {
                    xmlLink = m_xmlDesignation.Links[m_iLinkIndex];
                }

                FireLinkChanged(xmlLink, m_iLinkIndex);
            }
        }

        /// <summary>
        /// This method returns the toolbar command whose name matches the tool key.
        /// </summary>
        /// <param name="strKey">The tool key.</param>
        /// <returns>The matching command, or Invalid.</returns>
        protected EFenbeRixPlayerCommands GetCommand(string strKey)
        {
            // Matches the tool key against the enum member names, case-sensitively, so toolbar
            // keys must be spelled exactly like the members. Keys such as SpringLabels, Separator,
            // PropFilename or ContextMenu return Invalid.
            Array arr;
            EFenbeRixPlayerCommands eCommand = EFenbeRixPlayerCommands.Invalid;

            try
            {
                arr = Enum.GetValues(typeof(EFenbeRixPlayerCommands));

                foreach (EFenbeRixPlayerCommands o in arr)
                {
                    if (o.ToString() == strKey)
                    {
                        eCommand = o;
                        break;
                    }
                }
            }
            catch
            {
            }

            return eCommand;
        }

        /// <summary>
        /// Property commands follow their own rules. Every other command needs an undisposed,
        /// loaded viewer and a known position, with neither a presentation nor a preview running.
        /// The method is virtual, so derived controls can change these rules.
        /// </summary>
        protected virtual bool GetCommandEnabled(EFenbeRixPlayerCommands eCommand)
        {
            // test for props commands
            if (IsPropCommand(eCommand)) return GetPropCommandEnabled(eCommand);

            // test for initialization
            if (m_ctrlViewer == null) return false;
            if (m_ctrlViewer.IsDisposed) return false;
            if (!m_ctrlViewer.IsLoaded()) return false;
            if (m_bPlayingPresentation) return false;
            if (m_dPosition < 0.0) return false;
            if (m_bPreviewing) return false;

            switch (eCommand)
            {
                case EFenbeRixPlayerCommands.PlayPause:
                case EFenbeRixPlayerCommands.ShowWaveform:
                    return true;

                case EFenbeRixPlayerCommands.GoPrevious:
                    return FireQueryNavigatorEnabled(EFenbeRixCtrlNavigatorPositions.Previous);

                case EFenbeRixPlayerCommands.GoNext:
                    return FireQueryNavigatorEnabled(EFenbeRixCtrlNavigatorPositions.Next);

                case EFenbeRixPlayerCommands.Back5:
                case EFenbeRixPlayerCommands.Back1:
                case EFenbeRixPlayerCommands.StepBack:
                    // special handling for toolbar cuing between start and stop positions
                    if (m_eTunePosition == EFenbeRixCtrlTunePositions.None || m_eTunePosition == EFenbeRixCtrlTunePositions.Link)
                    {
                        if (m_dPosition <= StartPosition + VIDEO_CUE_TOLERANCE) return false;
                    }
                    else
                    {
                        if (m_dPosition <= 0.0) return false;
                    }
                    return true;

                case EFenbeRixPlayerCommands.StepFwd:
                case EFenbeRixPlayerCommands.Fwd1:
                case EFenbeRixPlayerCommands.Fwd5:
                    // special handling for toolbar cuing between start and stop positions
                    if (m_eTunePosition == EFenbeRixCtrlTunePositions.None || m_eTunePosition == EFenbeRixCtrlTunePositions.Link)
                    {
                        if (m_dPosition >= StopPosition - VIDEO_CUE_TOLERANCE) return false;
                    }
                    return true;

                // Preview needs a tune point, a positive preroll, and a non-negative value from
                // GetVideoPosition for that tune mode.
                case EFenbeRixPlayerCommands.Preview:
                    if (m_eTunePosition == EFenbeRixCtrlTunePositions.None) return false;
                    if (m_dPrerollTime <= 0.0) return false;
                    if (GetVideoPosition(m_eTunePosition) < 0.0) return false;
                    return true;

                // Saving is refused while the designation has text that GetSynchronized(false)
                // reports as not synchronized.
                case EFenbeRixPlayerCommands.SaveChanges:
                    if (m_xmlDesignation == null) return false;
                    if (m_xmlDesignation.HasText && !m_xmlDesignation.GetSynchronized(false)) return false;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Property commands need only a loaded designation outside presentation and preview. The
        /// text commands also require the designation to have text.
        /// </summary>
        protected virtual bool GetPropCommandEnabled(EFenbeRixPlayerCommands eCommand)
        {
            // test for initialization
            if (m_bPlayingPresentation) return false;
            if (m_bPreviewing) return false;
            if (m_xmlDesignation == null) return false;

            switch (eCommand)
            {
                case EFenbeRixPlayerCommands.PropEditExtents:
                    return true;

                case EFenbeRixPlayerCommands.PropEditText:
                case EFenbeRixPlayerCommands.PropScrollText:
                    return m_xmlDesignation.HasText;
                    
                default:
                    return false;
            }
        }

        protected bool IsPropCommand(EFenbeRixPlayerCommands eCommand)
        {
            switch (eCommand)
            {
                case EFenbeRixPlayerCommands.PropEditExtents:
                case EFenbeRixPlayerCommands.PropEditText:
                case EFenbeRixPlayerCommands.PropScrollText:
                    return true;
                    
                default:
                    return false;
            }
        }

        /// <summary>
        /// Visibility depends on the feature switches and on the designation, not on playback.
        /// Editing tools need EnableTuneOps, navigation needs EnableNavigationTools, and the
        /// waveform toggle needs EnableWaveformTool. Play and the cue tools are always visible.
        /// </summary>
        protected bool GetCommandVisible(EFenbeRixPlayerCommands eCommand)
        {
            switch (eCommand)
            {
                case EFenbeRixPlayerCommands.PropEditExtents:
                    // only show the props toolbar if editing operations are allowed
                    return (m_bEnableTuneOps && m_xmlDesignation != null);

                case EFenbeRixPlayerCommands.PropEditText:
                case EFenbeRixPlayerCommands.PropScrollText:
                    // only show the props toolbar if editing operations are allowed
                    return (m_bEnableTuneOps && m_xmlDesignation != null && m_xmlDesignation.HasText);

                case EFenbeRixPlayerCommands.Preview:
                    // only show the preview if editing operations are allowed
                    return (m_bEnableTuneOps && PrerollTime > 0);

                case EFenbeRixPlayerCommands.SaveChanges:
                    // only show the save disk if editing operations are allowed
                    return m_bEnableTuneOps;

                case EFenbeRixPlayerCommands.GoPrevious:
                case EFenbeRixPlayerCommands.GoNext:
                    // only show the navigation tools if navigation operations are allowed
                    return m_bEnableNavigationTools;

                case EFenbeRixPlayerCommands.ShowWaveform:
                    return m_bEnableWaveformTool;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Hands the base class this control's toolbar manager.
        /// </summary>
        protected override UltraToolbarsManager GetUltraToolbarManager()
        {
            return (m_ctrlToolbarManager);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the designer container also disposes the toolbar manager and the image
            // list, which were both created with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each Fire helper builds a CFenbeRixCtrlArgs with one event id and the fields that event
        /// needs, then sends it through FireFenbeRixCtrlEvent.
        /// </summary>
        protected void FirePositionChanged(double dPosition)
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            Args.EventId = EFenbeRixCtrlEvents.PlayerPositionChanged;
            Args.Position = dPosition;

            FireFenbeRixCtrlEvent(Args);
        }

        protected void FireStateChanged(EFenbeRixCtrlStates eState)
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            Args.EventId = EFenbeRixCtrlEvents.PlayerStateChanged;
            Args.State = eState;
            Args.Position = m_dPosition;

            FireFenbeRixCtrlEvent(Args);
        }

        /// <summary>
        /// Viewer states that translate to Invalid are not reported.
        /// </summary>
        protected void FireStateChanged(EOcxViewerStates eOcxState)
        {
            EFenbeRixCtrlStates eState = TranslateOcxState(eOcxState);

            if (eState != EFenbeRixCtrlStates.Invalid)
            {
                FireStateChanged(eState);
            }
        }

        protected void FireTranscriptChanged(COCXmlDepoLine depoLine, int iDepoIndex)
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            Args.EventId = EFenbeRixCtrlEvents.PlayerTranscriptChanged;
            Args.Position = m_dPosition;
            Args.XmlDesignation = m_xmlDesignation;
            Args.TranscriptIndex = iDepoIndex;
            Args.XmlTranscript = depoLine;

            FireFenbeRixCtrlEvent(Args);
        }

        protected void FireLinkChanged(COCXmlLink xmlLink, int iLink)
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            Args.EventId = EFenbeRixCtrlEvents.PlayerLinkChanged;
            Args.Position = m_dPosition;
            Args.XmlDesignation = m_xmlDesignation;
            Args.LinkIndex = iLink;
            Args.XmlLink = xmlLink;

            FireFenbeRixCtrlEvent(Args);
        }

        protected void FireDesignationComplete()
        {
            CFenbeRixCtrlArgs Args = new CFenbeRixCtrlArgs();

            Args.EventId = EFenbeRixCtrlEvents.PlayerDesignationComplete;
            Args.Position = m_dPosition;
            Args.XmlDesignation = m_xmlDesignation;

            FireFenbeRixCtrlEvent(Args);
        }

        /// <summary>
        /// Asks the owner whether a previous or next item exists. The answer counts only when the
        /// event was delivered and a listener set QueryHandled. Otherwise, or on any exception, the
        /// navigation tool is disabled.
        /// </summary>
        protected bool FireQueryNavigatorEnabled(EFenbeRixCtrlNavigatorPositions ePosition)
        {
            CFenbeRixCtrlArgs e = null;
            bool bSetPosition = false;

            try
            {
                e = new CFenbeRixCtrlArgs();
                e.NavigatorPosition = ePosition;
                e.EventId = EFenbeRixCtrlEvents.QueryNavigatorEnabled;

                if (FireFenbeRixCtrlEvent(e))
                {
                    if (e.QueryHandled)
                    {
                        bSetPosition = e.QuerySuccess;
                    }
                }
            }
            catch
            {
            }

            return bSetPosition;
        }

        /// <summary>
        /// Exceptions raised while notifying listeners are swallowed, so a failing navigation
        /// leaves this control unchanged.
        /// </summary>
        protected void FireNavigate(EFenbeRixCtrlNavigatorPositions ePosition)
        {
            CFenbeRixCtrlArgs e = null;

            try
            {
                e = new CFenbeRixCtrlArgs();
                e.NavigatorPosition = ePosition;
                e.EventId = EFenbeRixCtrlEvents.Navigate;

                FireFenbeRixCtrlEvent(e);
            }
            catch
            {
            }
        }
        #endregion PROTECTED METHODS

        #region WINDOWS FORM DESIGNER CODE
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar m_ctrlToolbar_0 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("VideoPlayerBar");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ShowWaveform1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowWaveform", "");
            Infragistics.Win.UltraWinToolbars.LabelTool SpringLabels1 = new Infragistics.Win.UltraWinToolbars.LabelTool("SpringLabels");
            Infragistics.Win.UltraWinToolbars.ButtonTool GoPrevious1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GoPrevious");
            Infragistics.Win.UltraWinToolbars.ButtonTool Back5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Back5");
            Infragistics.Win.UltraWinToolbars.ButtonTool Back1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Back1");
            Infragistics.Win.UltraWinToolbars.ButtonTool StepBack = new Infragistics.Win.UltraWinToolbars.ButtonTool("StepBack");
            Infragistics.Win.UltraWinToolbars.ButtonTool Separator = new Infragistics.Win.UltraWinToolbars.ButtonTool("Separator");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayPause = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayPause");
            Infragistics.Win.UltraWinToolbars.ButtonTool Preview = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preview");
            Infragistics.Win.UltraWinToolbars.ButtonTool SaveChanges = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveChanges");
            Infragistics.Win.UltraWinToolbars.ButtonTool Separator1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Separator");
            Infragistics.Win.UltraWinToolbars.ButtonTool StepFwd = new Infragistics.Win.UltraWinToolbars.ButtonTool("StepFwd");
            Infragistics.Win.UltraWinToolbars.ButtonTool Fwd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Fwd1");
            Infragistics.Win.UltraWinToolbars.ButtonTool Fwd5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Fwd5");
            Infragistics.Win.UltraWinToolbars.ButtonTool GoNext1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GoNext");
            Infragistics.Win.UltraWinToolbars.LabelTool SpringLabels = new Infragistics.Win.UltraWinToolbars.LabelTool("SpringLabels");
            Infragistics.Win.UltraWinToolbars.UltraToolbar m_ctrlToolbar_1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("VideoPropsBar");
            Infragistics.Win.UltraWinToolbars.ButtonTool PropEditExtents = new Infragistics.Win.UltraWinToolbars.ButtonTool("PropEditExtents");
            Infragistics.Win.UltraWinToolbars.ButtonTool PropEditText = new Infragistics.Win.UltraWinToolbars.ButtonTool("PropEditText");
            Infragistics.Win.UltraWinToolbars.StateButtonTool PropScrollText_0 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PropScrollText", "");
            Infragistics.Win.UltraWinToolbars.LabelTool PropFilename_1 = new Infragistics.Win.UltraWinToolbars.LabelTool("PropFilename");
            Infragistics.Win.UltraWinToolbars.LabelTool SpringLabels1_1 = new Infragistics.Win.UltraWinToolbars.LabelTool("SpringLabels");
            Infragistics.Win.UltraWinToolbars.LabelTool PropDuration = new Infragistics.Win.UltraWinToolbars.LabelTool("PropDuration");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayPause1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayPause");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Back51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Back5");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Back11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Back1");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool StepBack1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("StepBack");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Preview1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preview");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool StepFwd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("StepFwd");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Fwd11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Fwd1");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Fwd51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Fwd5");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool SpringLabels2 = new Infragistics.Win.UltraWinToolbars.LabelTool("SpringLabels");
            Infragistics.Win.UltraWinToolbars.ButtonTool Separator2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Separator");
            Infragistics.Win.UltraWinToolbars.ButtonTool SaveChanges2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveChanges");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ContextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool SaveChanges1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveChanges");
            Infragistics.Win.UltraWinToolbars.MaskedEditTool SetPreRollTime = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("SetPreRollTime");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ShowWaveform = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowWaveform", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool GoPrevious = new Infragistics.Win.UltraWinToolbars.ButtonTool("GoPrevious");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool GoNext = new Infragistics.Win.UltraWinToolbars.ButtonTool("GoNext");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool PropFilename = new Infragistics.Win.UltraWinToolbars.LabelTool("PropFilename");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool PropDuration_1 = new Infragistics.Win.UltraWinToolbars.LabelTool("PropDuration");
            Infragistics.Win.UltraWinToolbars.ButtonTool PropEditExtents1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PropEditExtents");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool PropEditText_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PropEditText");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool PropScrollText = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PropScrollText", "");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.MaskedEditTool SetPreRollTime1 = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("SetPreRollTime");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ShowWaveform2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowWaveform", "");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENLAREL.OblaRo.Controls.CFenbeRixPlayerCtrl));
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel m_ctrlDepoLine1_Panel_0 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel m_ctrlDepoLine1_Panel_1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel m_ctrlDepoLine1_Panel_2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            RENLAREL.OblaRo.OCX.COcxViewerSettings m_ctrlViewerOcxSettings = new RENLAREL.OblaRo.OCX.COcxViewerSettings();
            this.m_ctrlToolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlPanel = new System.Windows.Forms.Panel();
            this.m_ctrlWaveform = new RENLAREL.OblaRo.Controls.COCWaveformCtrl();
            this.m_ctrlDepoLine1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.m_ctrlViewer = new RENLAREL.OblaRo.Controls.COCMultimediaCtrl();
            this.m_ctrlToolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlToolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlToolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).BeginInit();
            this.m_ctrlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlDepoLine1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlToolbars_Dock_Area_Bottom
            // 
            this.m_ctrlToolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlToolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.m_ctrlToolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.m_ctrlToolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlToolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 198);
            this.m_ctrlToolbars_Dock_Area_Bottom.Name = "m_ctrlToolbars_Dock_Area_Bottom";
            this.m_ctrlToolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(321, 28);
            this.m_ctrlToolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ctrlToolbarManager;
            // 
            // m_ctrlToolbarManager
            // 
            this.m_ctrlToolbarManager.DesignerFlags = 1;
            this.m_ctrlToolbarManager.DockWithinContainer = this;
            this.m_ctrlToolbarManager.ImageListSmall = this.m_ctrlImages;
            this.m_ctrlToolbarManager.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlToolbarManager.ShowFullMenusDelay = 500;
            this.m_ctrlToolbarManager.ShowQuickCustomizeButton = false;
            this.m_ctrlToolbarManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            m_ctrlToolbar_0.DockedColumn = 0;
            m_ctrlToolbar_0.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            m_ctrlToolbar_0.DockedRow = 0;
            ShowWaveform1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            SpringLabels.InstanceProps.Width = 16;
            m_ctrlToolbar_0.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ShowWaveform1,
            SpringLabels1,
            GoPrevious1,
            Back5,
            Back1,
            StepBack,
            Separator,
            PlayPause,
            Preview,
            SaveChanges,
            Separator1,
            StepFwd,
            Fwd1,
            Fwd5,
            GoNext1,
            SpringLabels});
            m_ctrlToolbar_0.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_0.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            m_ctrlToolbar_0.ShowInToolbarList = false;
            m_ctrlToolbar_0.Text = "VideoPlayerBar";
            m_ctrlToolbar_1.DockedColumn = 0;
            m_ctrlToolbar_1.DockedRow = 0;
            PropFilename_1.InstanceProps.Width = 78;
            SpringLabels1_1.InstanceProps.Width = 13;
            PropDuration.InstanceProps.Width = 74;
            m_ctrlToolbar_1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            PropEditExtents,
            PropEditText,
            PropScrollText_0,
            PropFilename_1,
            SpringLabels1_1,
            PropDuration});
            m_ctrlToolbar_1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            m_ctrlToolbar_1.ShowInToolbarList = false;
            m_ctrlToolbar_1.Text = "VideoPropsBar";
            this.m_ctrlToolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            m_ctrlToolbar_0,
            m_ctrlToolbar_1});
            this.m_ctrlToolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbarManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            this.m_ctrlToolbarManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Standard;
            appearance1.Image = 9;
            PlayPause1.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
            PlayPause1.SharedPropsInternal.Caption = "Play";
            appearance2.Image = 1;
            Back51.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            Back51.SharedPropsInternal.Caption = "Back 5 sec";
            appearance3.Image = 2;
            Back11.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            Back11.SharedPropsInternal.Caption = "Back 1 sec";
            appearance4.Image = 3;
            StepBack1.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            StepBack1.SharedPropsInternal.Caption = "Step Back";
            appearance5.Image = 10;
            Preview1.SharedPropsInternal.AppearancesSmall.Appearance = appearance5;
            Preview1.SharedPropsInternal.Caption = "Preview";
            appearance6.Image = 4;
            StepFwd1.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            StepFwd1.SharedPropsInternal.Caption = "Step Fwd";
            appearance7.Image = 5;
            Fwd11.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            Fwd11.SharedPropsInternal.Caption = "Fwd 1 sec";
            appearance8.Image = 6;
            Fwd51.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            Fwd51.SharedPropsInternal.Caption = "Fwd 5 sec";
            SpringLabels2.SharedPropsInternal.MinWidth = 1;
            SpringLabels2.SharedPropsInternal.Spring = true;
            Separator2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            Separator2.SharedPropsInternal.Enabled = false;
            appearance9.Image = 11;
            SaveChanges2.SharedPropsInternal.AppearancesSmall.Appearance = appearance9;
            SaveChanges2.SharedPropsInternal.Caption = "Save Changes";
            SaveChanges2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            ContextMenu.SharedPropsInternal.Caption = "ContextMenu";
            ShowWaveform.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            ContextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            SaveChanges1,
            SetPreRollTime,
            ShowWaveform});
            appearance10.Image = 0;
            GoPrevious.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            GoPrevious.SharedPropsInternal.Caption = "Go Previous";
            appearance11.Image = 7;
            GoNext.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            GoNext.SharedPropsInternal.Caption = "Go Next";
            appearance12.TextHAlignAsString = "Left";
            PropFilename.SharedPropsInternal.AppearancesSmall.AppearanceOnToolbar = appearance12;
            PropFilename.SharedPropsInternal.Caption = "Filename";
            PropFilename.SharedPropsInternal.Category = "Props";
            PropDuration_1.SharedPropsInternal.Caption = "Duration";
            PropDuration_1.SharedPropsInternal.Category = "Props";
            PropDuration_1.SharedPropsInternal.Spring = true;
            appearance13.Image = 13;
            PropEditExtents1.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            PropEditExtents1.SharedPropsInternal.Caption = "Edit Properties ...";
            appearance14.Image = 12;
            PropEditText_1.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            PropEditText_1.SharedPropsInternal.Caption = "Edit Text ...";
            appearance15.Image = 14;
            PropScrollText.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            PropScrollText.SharedPropsInternal.Caption = "Scroll Text";
            SetPreRollTime1.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiteralsWithPadding;
            SetPreRollTime1.MaskInput = "nn.n";
            SetPreRollTime1.SharedPropsInternal.Caption = "Set PreRoll Time";
            SetPreRollTime1.SpinButtonDisplayStyle = Infragistics.Win.SpinButtonDisplayStyle.OnRight;
            ShowWaveform2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            appearance16.Image = 17;
            ShowWaveform2.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            ShowWaveform2.SharedPropsInternal.Caption = "Show Waveform";
            this.m_ctrlToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            PlayPause1,
            Back51,
            Back11,
            StepBack1,
            Preview1,
            StepFwd1,
            Fwd11,
            Fwd51,
            SpringLabels2,
            Separator2,
            SaveChanges2,
            ContextMenu,
            GoPrevious,
            GoNext,
            PropFilename,
            PropDuration_1,
            PropEditExtents1,
            PropEditText_1,
            PropScrollText,
            SetPreRollTime1,
            ShowWaveform2});
            this.m_ctrlToolbarManager.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.OnUltraBeforeToolbarListDropdown);
            this.m_ctrlToolbarManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.OnUltraBeforeDropDown);
            this.m_ctrlToolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnUltraToolClick);
            this.m_ctrlToolbarManager.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.OnUltraToolValueChanged);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "go_start (go_previous).png");
            this.m_ctrlImages.Images.SetKeyName(1, "back_5_sec.png");
            this.m_ctrlImages.Images.SetKeyName(2, "back_1_sec.png");
            this.m_ctrlImages.Images.SetKeyName(3, "back_step.png");
            this.m_ctrlImages.Images.SetKeyName(4, "fwd_step.png");
            this.m_ctrlImages.Images.SetKeyName(5, "fwd_1_sec.png");
            this.m_ctrlImages.Images.SetKeyName(6, "fwd_5_sec.png");
            this.m_ctrlImages.Images.SetKeyName(7, "go_end (go_next).png");
            this.m_ctrlImages.Images.SetKeyName(8, "pause.png");
            this.m_ctrlImages.Images.SetKeyName(9, "play.png");
            this.m_ctrlImages.Images.SetKeyName(10, "preview_designation.png");
            this.m_ctrlImages.Images.SetKeyName(11, "save_changes.png");
            this.m_ctrlImages.Images.SetKeyName(12, "designation_edit_text.png");
            this.m_ctrlImages.Images.SetKeyName(13, "edit_designation_extents.png");
            this.m_ctrlImages.Images.SetKeyName(14, "scroll_text_disable.png");
            this.m_ctrlImages.Images.SetKeyName(15, "scroll_text_enable.png");
            this.m_ctrlImages.Images.SetKeyName(16, "waveform_not_visible.png");
            this.m_ctrlImages.Images.SetKeyName(17, "waveform_visible.png");
            // 
            // m_ctrlPanel
            // 
            this.m_ctrlPanel.Controls.Add(this.m_ctrlWaveform);
            this.m_ctrlPanel.Controls.Add(this.m_ctrlDepoLine1);
            this.m_ctrlPanel.Controls.Add(this.m_ctrlViewer);
            this.m_ctrlPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_ctrlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlPanel.Location = new System.Drawing.Point(0, 28);
            this.m_ctrlPanel.Name = "m_ctrlPanel";
            this.m_ctrlPanel.Size = new System.Drawing.Size(321, 170);
            this.m_ctrlPanel.TabIndex = 0;
            // 
            // m_ctrlWaveform
            // 
            this.m_ctrlWaveform.AppSettings = null;
            this.m_ctrlWaveform.AppViewId = ((ushort)(0));
            this.m_ctrlWaveform.BackColor = System.Drawing.Color.Black;
            this.m_ctrlWaveform.ChildViewId = ((int)(-1));
            this.m_ctrlWaveform.CurrentMarkerAlignTop = false;
            this.m_ctrlWaveform.CurrentMarkerColor = System.Drawing.Color.Yellow;
            this.m_ctrlWaveform.CurrentMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.m_ctrlWaveform.CurrentMarkerLineThickness = 3;
            this.m_ctrlWaveform.CurrentMarkerPosition = -1;
            this.m_ctrlWaveform.CurrentMarkerReadOnly = false;
            this.m_ctrlWaveform.CurrentMarkerShape = EOCWaveformMarkerShapes.Line;
            this.m_ctrlWaveform.CurrentMarkerSize = 12F;
            this.m_ctrlWaveform.CurrentMarkerVisible = false;
            this.m_ctrlWaveform.Location = new System.Drawing.Point(4, 115);
            this.m_ctrlWaveform.Name = "m_ctrlWaveform";
            this.m_ctrlWaveform.NormalizeAudio = true;
            this.m_ctrlWaveform.Size = new System.Drawing.Size(289, 52);
            this.m_ctrlWaveform.StartMarkerAlignTop = false;
            this.m_ctrlWaveform.StartMarkerColor = System.Drawing.Color.Cyan;
            this.m_ctrlWaveform.StartMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_ctrlWaveform.StartMarkerLineThickness = 1;
            this.m_ctrlWaveform.StartMarkerPosition = -1;
            this.m_ctrlWaveform.StartMarkerReadOnly = true;
            this.m_ctrlWaveform.StartMarkerShape = EOCWaveformMarkerShapes.TriLine;
            this.m_ctrlWaveform.StartMarkerSize = 16F;
            this.m_ctrlWaveform.StartMarkerVisible = false;
            this.m_ctrlWaveform.StopMarkerAlignTop = false;
            this.m_ctrlWaveform.StopMarkerColor = System.Drawing.Color.Cyan;
            this.m_ctrlWaveform.StopMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_ctrlWaveform.StopMarkerLineThickness = 1;
            this.m_ctrlWaveform.StopMarkerPosition = -1;
            this.m_ctrlWaveform.StopMarkerReadOnly = true;
            this.m_ctrlWaveform.StopMarkerShape = EOCWaveformMarkerShapes.TriLine;
            this.m_ctrlWaveform.StopMarkerSize = 16F;
            this.m_ctrlWaveform.StopMarkerVisible = false;
            this.m_ctrlWaveform.TabIndex = 5;
            this.m_ctrlWaveform.TimeLineColor = System.Drawing.Color.Silver;
            this.m_ctrlWaveform.TimeLineTop = true;
            this.m_ctrlWaveform.TimeLineVisible = false;
            this.m_ctrlWaveform.WaveformColor = System.Drawing.Color.Blue;
            this.m_ctrlWaveform.WaveformVisible = true;
            this.m_ctrlWaveform.OCWaveformCtrlEvent += new OCWaveformCtrlHandler(this.OnWaveformCtrlEvent);
            // 
            // m_ctrlDepoLine1
            // 
            this.m_ctrlDepoLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance17.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.m_ctrlDepoLine1.Appearance = appearance17;
            this.m_ctrlDepoLine1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m_ctrlDepoLine1.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.None;
            this.m_ctrlDepoLine1.Dock = System.Windows.Forms.DockStyle.None;
            this.m_ctrlDepoLine1.InterPanelSpacing = 0;
            this.m_ctrlDepoLine1.Location = new System.Drawing.Point(0, 87);
            this.m_ctrlDepoLine1.Margin = new System.Windows.Forms.Padding(0);
            this.m_ctrlDepoLine1.Name = "m_ctrlDepoLine1";
            this.m_ctrlDepoLine1.Padding = new Infragistics.Win.UltraWinStatusBar.UIElementMargins(0, 0, 0, 0);
            appearance18.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.m_ctrlDepoLine1.PanelAppearance = appearance18;
            m_ctrlDepoLine1_Panel_0.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            m_ctrlDepoLine1_Panel_0.Key = "Position";
            m_ctrlDepoLine1_Panel_0.MinWidth = 70;
            m_ctrlDepoLine1_Panel_0.Padding = new System.Drawing.Size(5, 0);
            m_ctrlDepoLine1_Panel_0.Text = "00:00:00";
            m_ctrlDepoLine1_Panel_0.Width = 70;
            appearance19.TextHAlignAsString = "Center";
            appearance19.TextVAlignAsString = "Middle";
            appearance19.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            m_ctrlDepoLine1_Panel_1.Appearance = appearance19;
            m_ctrlDepoLine1_Panel_1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            m_ctrlDepoLine1_Panel_1.Key = "PGLN";
            m_ctrlDepoLine1_Panel_1.MinWidth = 25;
            m_ctrlDepoLine1_Panel_1.Text = "888:88";
            m_ctrlDepoLine1_Panel_1.Width = 65;
            appearance20.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            m_ctrlDepoLine1_Panel_2.Appearance = appearance20;
            m_ctrlDepoLine1_Panel_2.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            m_ctrlDepoLine1_Panel_2.Key = "DepoText";
            m_ctrlDepoLine1_Panel_2.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            m_ctrlDepoLine1_Panel_2.Text = "scrolling text goes here";
            m_ctrlDepoLine1_Panel_2.Width = 75;
            this.m_ctrlDepoLine1.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            m_ctrlDepoLine1_Panel_0,
            m_ctrlDepoLine1_Panel_1,
            m_ctrlDepoLine1_Panel_2});
            this.m_ctrlDepoLine1.Size = new System.Drawing.Size(321, 25);
            this.m_ctrlDepoLine1.SizeGripVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlDepoLine1.TabIndex = 4;
            this.m_ctrlDepoLine1.TabStop = true;
            this.m_ctrlDepoLine1.UseAppStyling = false;
            this.m_ctrlDepoLine1.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // m_ctrlViewer
            // 
            this.m_ctrlViewer.AppSettings = null;
            this.m_ctrlViewer.AppViewId = ((ushort)(0));
            this.m_ctrlViewer.BackColor = System.Drawing.Color.Black;
            this.m_ctrlViewer.ChildViewId = -1;
            this.m_ctrlViewer.EnableToolbar = true;
            this.m_ctrlViewer.ForeColor = System.Drawing.Color.White;
            this.m_ctrlViewer.Location = new System.Drawing.Point(4, 4);
            this.m_ctrlViewer.LockRange = false;
            this.m_ctrlViewer.Name = "m_ctrlViewer";
            m_ctrlViewerOcxSettings.CroppedZoom = false;
            m_ctrlViewerOcxSettings.ScreenMode = RENLAREL.OblaRo.OCX.EOcxViewerScreenModes.None;
            m_ctrlViewerOcxSettings.StandardScreenRatio = 1.3333333333333333D;
            m_ctrlViewerOcxSettings.WideScreenRatio = 1.7777777777777777D;
            this.m_ctrlViewer.OcxViewerSettings = m_ctrlViewerOcxSettings;
            this.m_ctrlViewer.PlayOnLoad = true;
            this.m_ctrlViewer.ShowToolbar = false;
            this.m_ctrlViewer.Size = new System.Drawing.Size(312, 69);
            this.m_ctrlViewer.TabIndex = 0;
            this.m_ctrlViewer.TreatmentSourceFile = "";
            // 
            // m_ctrlToolbars_Dock_Area_Left
            // 
            this.m_ctrlToolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlToolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.m_ctrlToolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.m_ctrlToolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlToolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this.m_ctrlToolbars_Dock_Area_Left.Name = "m_ctrlToolbars_Dock_Area_Left";
            this.m_ctrlToolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 170);
            this.m_ctrlToolbars_Dock_Area_Left.ToolbarsManager = this.m_ctrlToolbarManager;
            // 
            // m_ctrlToolbars_Dock_Area_Right
            // 
            this.m_ctrlToolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlToolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.m_ctrlToolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.m_ctrlToolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlToolbars_Dock_Area_Right.Location = new System.Drawing.Point(321, 28);
            this.m_ctrlToolbars_Dock_Area_Right.Name = "m_ctrlToolbars_Dock_Area_Right";
            this.m_ctrlToolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 170);
            this.m_ctrlToolbars_Dock_Area_Right.ToolbarsManager = this.m_ctrlToolbarManager;
            // 
            // m_ctrlToolbars_Dock_Area_Top
            // 
            this.m_ctrlToolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlToolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.m_ctrlToolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.m_ctrlToolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlToolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlToolbars_Dock_Area_Top.Name = "m_ctrlToolbars_Dock_Area_Top";
            this.m_ctrlToolbars_Dock_Area_Top.Size = new System.Drawing.Size(321, 28);
            this.m_ctrlToolbars_Dock_Area_Top.ToolbarsManager = this.m_ctrlToolbarManager;
            // 
            // CFenbeRixPlayerCtrl
            // 
            this.Controls.Add(this.m_ctrlPanel);
            this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Left);
            this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Right);
            this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Bottom);
            this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Top);
            this.Name = "CFenbeRixPlayerCtrl";
            this.Size = new System.Drawing.Size(321, 226);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).EndInit();
            this.m_ctrlPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlDepoLine1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion WINDOWS FORM DESIGNER CODE

        #region UTILITY FUNCTIONS
        #region INHERITED FUNCTIONS
        /// <summary>
        /// Lays out the panel from the bottom up. Each transcript bar sits just above the previous
        /// one, the waveform (if shown) goes above them, and the viewer fills the remaining height
        /// at the top. Example: panel height 170, two bars of 25 and a 52 waveform puts the bars at
        /// 145 and 120, the waveform at 68, and gives the viewer a height of 68.
        /// </summary>
        protected override void RecalcLayout()
        {
            Infragistics.Win.UltraWinStatusBar.UltraStatusBar ctrl = null;
            int iTop = 0;

            if (m_ctrlViewer == null) return;
            if (m_ctrlViewer.IsDisposed) return;
            if (m_ctrlPanel == null) return;
            if (m_ctrlPanel.IsDisposed) return;

            iTop = m_ctrlPanel.Height;

            // layout the depo line controls
            if (m_aDepoLineCtrls != null && m_aDepoLineCtrls.Count > 0)
            {
                for (int iCtrl = 0; iCtrl < m_aDepoLineCtrls.Count; iCtrl++)
                {
                    ctrl = (Infragistics.Win.UltraWinStatusBar.UltraStatusBar)(m_aDepoLineCtrls[iCtrl]);

                    ctrl.Location = new System.Drawing.Point(0, iTop - ctrl.Height);
                    iTop = ctrl.Top;
                }
            }

            // layout the waveform
            if (m_bShowWaveform)
            {
                // Height is left out of the BoundsSpecified flags, so the 0 passed here keeps the
                // waveform's current height.
                m_ctrlWaveform.SetBounds(0, iTop - m_ctrlWaveform.Height, m_ctrlPanel.Width , 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);                
                iTop = m_ctrlWaveform.Top;
            }

            // layout the image viewer
            m_ctrlViewer.Location = new System.Drawing.Point(0,0);
            m_ctrlViewer.Size = new System.Drawing.Size(m_ctrlPanel.Width, iTop);
        }

        /// <summary>
        /// Maps the clicked tool's key to a command and dispatches it. Exceptions from the handlers
        /// are swallowed so they don't escape into the toolbar manager.
        /// </summary>
        protected void OnUltraToolClick(object sender, ToolClickEventArgs e)
        {
            EFenbeRixPlayerCommands eCommand = EFenbeRixPlayerCommands.Invalid;

            // handle control updates outside of the toolbar manager's firing interface
            if (m_bIgnoreToolEvents) return;

            // A tool with no key stays Invalid and matches no case in the switch.
            if (e.Tool != null && e.Tool.Key != null)
            {
                eCommand = GetCommand(e.Tool.Key);
            }

            try
            {
                switch(eCommand)
                {
                    case EFenbeRixPlayerCommands.PlayPause:
                        OnCmdPlayPause();
                        break;
                        
                    case EFenbeRixPlayerCommands.Preview:
                        OnCmdPreview();
                        break;
                        
                    case EFenbeRixPlayerCommands.Back5:
                    case EFenbeRixPlayerCommands.Back1:
                    case EFenbeRixPlayerCommands.StepBack:
                    case EFenbeRixPlayerCommands.StepFwd:
                    case EFenbeRixPlayerCommands.Fwd1:
                    case EFenbeRixPlayerCommands.Fwd5:
                        OnCmdCue(eCommand);
                        break;
                        
                    case EFenbeRixPlayerCommands.GoPrevious:
                    case EFenbeRixPlayerCommands.GoNext:
                        OnCmdNavigate(eCommand);
                        break;
                        
                    case EFenbeRixPlayerCommands.SaveChanges:
                        OnCmdSaveChanges();
                        break;

                    case EFenbeRixPlayerCommands.PropEditExtents:
                        OnCmdPropEditExtents();
                        break;

                    case EFenbeRixPlayerCommands.PropEditText:
                        OnCmdPropEditText();
                        break;
                        
                    case EFenbeRixPlayerCommands.PropScrollText:
                        OnCmdPropScrollText();
                        break;
                        
                    case EFenbeRixPlayerCommands.ShowWaveform:
                        SetWaveformVisible(!m_bShowWaveform);
                        break;
                }
            }
            catch
            {
                // should never happen
            }
        }

        /// <summary>
        /// Before the context menu opens, loads the current preroll and waveform state into its
        /// tools while tool events are ignored. The finally block restores event handling even if a
        /// lookup throws.
        /// </summary>
        private void OnUltraBeforeDropDown(object sender, BeforeToolDropdownEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.MaskedEditTool prerolltool;
            Infragistics.Win.UltraWinToolbars.StateButtonTool showwaveformtool;

            try
            {
                switch(e.Tool.Key)
                {
                    case "ContextMenu":
                        m_bIgnoreToolEvents = true;

                        prerolltool = GetUltraTool("SetPreRollTime") as Infragistics.Win.UltraWinToolbars.MaskedEditTool;
                        if (prerolltool != null)
                        {
                            prerolltool.Value = m_dPrerollTime;
                        }

                        showwaveformtool = GetUltraTool("ShowWaveform") as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        if (showwaveformtool != null)
                        {
                            showwaveformtool.Checked = m_bShowWaveform;
                        }
                        break;
                }
            }
            catch
            {
                // should never happen
            }
            finally
            {
                m_bIgnoreToolEvents = false;
            }
        }

        /// <summary>
        /// Applies a preroll value typed into the context-menu field. Values that are non-positive,
        /// unchanged or can't be parsed are ignored; parse errors are swallowed.
        /// </summary>
        private void OnUltraToolValueChanged(object sender, ToolEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.MaskedEditTool preroll = null;
            double dPreRoll = 0.0;

            try
            {
                if (!m_bIgnoreToolEvents && e.Tool.Key == "SetPreRollTime")
                {
                    preroll = (Infragistics.Win.UltraWinToolbars.MaskedEditTool) e.Tool;

                    if (preroll.Value != null)
                    {
                        dPreRoll = Convert.ToDouble(preroll.Value.ToString());
                        
                        if (dPreRoll > 0.0 && m_dPrerollTime != dPreRoll)
                        {
                            OnPrerollTimeChanged(dPreRoll);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the viewer respond when the parent window moves, once it exists and is not
        /// disposed.
        /// </summary>
        public override void OnParentMoved()
        {
            if (m_ctrlViewer != null && !m_ctrlViewer.IsDisposed)
            {
                m_ctrlViewer.OnParentMoved();
            }
        }
        
        #endregion INHERITED FUNCTIONS
        
        #region PROTECTED HELPER FUNCTIONS
        /// <summary>
        /// Finishes setup that depends on properties set after construction. ShowPosition sets the
        /// position panel's visibility here, and VisibleDepoLines and EnableTuneOps are read only
        /// here, so later changes to them don't rebuild the layout.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // initialize the depoline controls
            if (m_ctrlDepoLine1 != null)
            {
                m_ctrlDepoLine1.Panels[DEPOCTRL_PANEL_INDEX_POSITION].Visible = m_bShowPosition;

                if (m_ctrlDepoLine1.Appearance != null)
                {
                    if (m_ctrlDepoLine1.Appearance.BackColor != System.Drawing.Color.Empty)
                    {
                        m_depoCtrlBackColor = m_ctrlDepoLine1.Appearance.BackColor;
                    }

                    if (m_ctrlDepoLine1.Appearance.ForeColor != System.Drawing.Color.Empty)
                    {
                        m_depoCtrlForeColor = m_ctrlDepoLine1.Appearance.ForeColor;
                    }
                }

                // Clears the designer's placeholder texts from the bar's panels.
                foreach (Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel in m_ctrlDepoLine1.Panels)
                {
                    panel.Text = "";
                }

                // test for multiple depo lines
                if (VisibleDepoLines > 0)
                {
                    // The designed bar becomes entry 0 and the clones follow it. The middle entry
                    // becomes the display bar; for example, four bars gives index 2.
                    m_aDepoLineCtrls = new ArrayList();
                    m_aDepoLineText = new string[VisibleDepoLines];

                    m_aDepoLineCtrls.Add(m_ctrlDepoLine1);

                    for (int iCtrl = 1; iCtrl < VisibleDepoLines; iCtrl++)
                    {
                        AddDepoLineCtrl();
                    }

                    // save the index of the display depoline
                    m_iDepoLineCtrlIndex = m_aDepoLineCtrls.Count/2;
                }
                else
                {
                    m_ctrlDepoLine1.Visible = false;
                }
            }

            // test for special display modes
            if (m_bEnableTuneOps)
            {
                // setup the context menu
                m_ctrlToolbarManager.SetContextMenuUltra(this, "ContextMenu");

                // make bottom toolbar the player toolbar
                m_ctrlToolbarManager.Toolbars[VIDEO_PLAYER_TOOLBAR].DockedPosition = DockedPosition.Bottom;

                // initialize the props toolbar
                m_ctrlToolbarManager.Toolbars[VIDEO_PROPS_TOOLBAR].DockedPosition = DockedPosition.Top;
                // With editing enabled, the player bar docks at the bottom, the props bar shows at
                // the top, and the context menu is attached.
                m_ctrlToolbarManager.Toolbars[VIDEO_PROPS_TOOLBAR].Visible = true;
            }
            else
            {
                // make top toolbar the player toolbar
                m_ctrlToolbarManager.Toolbars[VIDEO_PLAYER_TOOLBAR].DockedPosition = DockedPosition.Top;
                // Without editing, the player bar moves to the top and the props bar is hidden.
                m_ctrlToolbarManager.Toolbars[VIDEO_PROPS_TOOLBAR].Visible = false;
            }

            // recaluclate the control layout
            RecalcLayout();
        }
        
        
        /// <summary>
        /// Cancelling stops the toolbar-list popup that would otherwise open on a right-click over
        /// the docked toolbars.
        /// </summary>
        protected void OnUltraBeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            // disable the pop up for toolbars on right mouse for expand/collapse menu...
            e.Cancel = true;
        }

        /// <summary>
        /// Loads an existing file's audio into the waveform and makes the cursor visible at -1
        /// until a position is set. With bSetRange, the window is also centered on m_dPosition and
        /// the result comes from SetWaveformRange. A missing or empty path unloads the audio, hides
        /// both markers and returns false.
        /// </summary>
        protected bool LoadWaveform(string strFileSpec, COCXmlDesignation xmlDesignation, bool bSetRange)
        {
            bool bSuccess = false;
            
            if (strFileSpec != null && strFileSpec.Length > 0 && File.Exists(strFileSpec))
            {
                // load the new file
                if (m_ctrlWaveform.LoadAudio(strFileSpec))
                {
                    // update the waveform's markers
                    m_ctrlWaveform.CurrentMarkerPosition = -1;
                    m_ctrlWaveform.CurrentMarkerVisible = true;

                    // position the waveform within the window
                    if (bSetRange)
                    {
                        bSuccess = SetWaveformRange(m_dPosition);
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
            }
            else
            {
                m_ctrlWaveform.UnloadAudio();
                
                m_ctrlWaveform.CurrentMarkerPosition = -1;
                m_ctrlWaveform.CurrentMarkerVisible = false;
                
                m_ctrlWaveform.StartMarkerPosition = -1;
                m_ctrlWaveform.StartMarkerVisible = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Switches the waveform on or off, updates the toggle icon, and lays out again. Showing it
        /// loads the current file's audio when the viewer is loaded and a designation is set.
        /// Hiding it leaves RecalcLayout to skip the waveform and give its height to the viewer.
        /// </summary>
        private void SetWaveformVisible(bool bShowWaveform)
        {
            StateButtonTool stateTool = null;

            m_bShowWaveform = bShowWaveform;

            if (m_bShowWaveform)
            {
                m_ctrlWaveform.Enabled = true;
                m_ctrlWaveform.Visible = true;

                if (m_ctrlViewer.IsLoaded() && m_xmlDesignation != null)
                {
                    LoadWaveform(m_strFileSpec, m_xmlDesignation, true);
                }
            }
            else
            {
                m_ctrlWaveform.Enabled = false;
                m_ctrlWaveform.Visible = false;
                m_ctrlWaveform.SetBounds(0,0,1,0,BoundsSpecified.Width);
            }

            // update the waveform toggle button
            stateTool = GetUltraTool("ShowWaveform") as StateButtonTool;

            if (stateTool != null)
            {
                if (m_bShowWaveform)
                {
                    stateTool.SharedProps.AppearancesSmall.Appearance.Image = WAVEFORM_VISIBLE_IMAGE;
                }
                else
                {
                    stateTool.SharedProps.AppearancesSmall.Appearance.Image = WAVEFORM_NOT_VISIBLE_IMAGE;
                }
            }

            // stretch the player control to fit the change in the waveform's visibility
            RecalcLayout();
        }

        /// <summary>
        /// Centers a window of preroll seconds on each side of the position, clipped to
        /// 0..AudioDuration. SetRange is called only when either end moves by more than 0.1;
        /// otherwise a diagnostic is logged. Example: preroll 3 and center 1.5 gives 0..4.5. With
        /// no audio loaded it sets the full range.
        /// </summary>
        protected bool SetWaveformRange(double dCenterPosition)
        {
            double dStart = 0.0;
            double dStop = 0.0;
            bool bSuccess = false;

            try
            {
                if (m_ctrlWaveform.IsLoaded)
                {
                    dStart = dCenterPosition - m_dPrerollTime;
                    if (dStart < 0.0) dStart = 0.0;
                    
                    dStop = dCenterPosition + m_dPrerollTime;
                    if (dStop > m_ctrlWaveform.AudioDuration) dStop = m_ctrlWaveform.AudioDuration;
                    
                    if (Math.Abs(dStart - m_ctrlWaveform.MinTime) > 0.1 || Math.Abs(dStop - m_ctrlWaveform.MaxTime) > 0.1)
                    {
                        m_ctrlWaveform.SetRange(dStart,dStop);
                    }
                    else
                    {
                        m_sysEventTrigger.FireDiagnostic(this, "SetWaveformRange", String.Format("Range Already Good - Center: {0}  Start: {1}  Stop: {2}  Min: {3}  Max: {4}", dCenterPosition, dStart, dStop, m_ctrlWaveform.MinTime, m_ctrlWaveform.MaxTime));
                    }
                    
                    // The cursor follows m_dPosition rather than the center, because callers such
                    // as the marker-drag handler may center on a different time.
                    m_ctrlWaveform.CurrentMarkerPosition = m_dPosition;
                    
                    bSuccess = true;
                }
                else
                {
                    m_ctrlWaveform.SetRange(0.0, m_ctrlWaveform.AudioDuration);
                    bSuccess = true;
                }
            }
            catch
            {
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns the boundary time for the given mode, or -1 for the None mode or when the viewer
        /// has nothing loaded.
        /// </summary>
        public double GetTunedPosition(EFenbeRixCtrlTunePositions eMode)
        {
            double dTunePosition = -1.0;

            if (m_ctrlViewer.IsLoaded())
            {
                // update the time display position
                if (eMode == EFenbeRixCtrlTunePositions.Start)
                {
                    dTunePosition = StartPosition;
                }
                else if (eMode == EFenbeRixCtrlTunePositions.Link)
                {
                    dTunePosition = LinkPosition;
                }
                else if (eMode == EFenbeRixCtrlTunePositions.End)
                {
                    dTunePosition = StopPosition;
                }
            }

            return dTunePosition;
        }

		/// <summary>
		/// Creates another transcript bar, copying layout, appearance and the three panels from
		/// m_ctrlDepoLine1, names it after its future index, and adds it to the list and to the
		/// panel. RecalcLayout later moves it into place. Failures are swallowed, so fewer bars may
		/// exist than requested, and the display index is computed from the actual count.
		/// </summary>
		private void AddDepoLineCtrl()
		{
			Infragistics.Win.UltraWinStatusBar.UltraStatusBar depoCtrl = null;

			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel depoPanel0 = null;
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel depoPanel1 = null;
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel depoPanel2 = null;

            try
            {
                depoCtrl = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();

                //
                // m_ctrlDepoLine
                // 
                depoCtrl.Anchor = m_ctrlDepoLine1.Anchor;
                depoCtrl.BorderStyle = m_ctrlDepoLine1.BorderStyle;
                depoCtrl.BorderStylePanel = m_ctrlDepoLine1.BorderStylePanel;
                depoCtrl.Dock = m_ctrlDepoLine1.Dock;
                depoCtrl.InterPanelSpacing = m_ctrlDepoLine1.InterPanelSpacing;
                depoCtrl.Location = m_ctrlDepoLine1.Location;

                depoCtrl.Name = string.Format("m_ctrlDepoLine{0}", m_aDepoLineCtrls.Count);
                depoCtrl.Padding = m_ctrlDepoLine1.Padding;
                depoCtrl.Size = m_ctrlDepoLine1.Size;
                depoCtrl.UseAppStyling = m_ctrlDepoLine1.UseAppStyling;
                depoCtrl.UseFlatMode = m_ctrlDepoLine1.UseFlatMode;
                depoCtrl.ViewStyle = m_ctrlDepoLine1.ViewStyle;
                depoCtrl.Visible = true;

                // Appearance
                depoCtrl.Appearance = m_ctrlDepoLine1.Appearance;
                depoCtrl.PanelAppearance = m_ctrlDepoLine1.PanelAppearance;

                // Panels...
                depoPanel0 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
                depoPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
                depoPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();

                // Panel 0 - Position panel...
                depoPanel0.Key = m_ctrlDepoLine1.Panels[0].Key;
                depoPanel0.MinWidth = m_ctrlDepoLine1.Panels[0].MinWidth;
                depoPanel0.Text = m_ctrlDepoLine1.Panels[0].Text;
                depoPanel0.Width = m_ctrlDepoLine1.Panels[0].Width;
                depoPanel0.Control = m_ctrlDepoLine1.Panels[0].Control;
                depoPanel0.Appearance.TextHAlign = m_ctrlDepoLine1.Panels[0].Appearance.TextHAlign;
                depoPanel0.Appearance.ThemedElementAlpha = m_ctrlDepoLine1.Panels[0].Appearance.ThemedElementAlpha;
                depoPanel0.Visible = m_ctrlDepoLine1.Panels[0].Visible;
                depoPanel0.SizingMode = m_ctrlDepoLine1.Panels[0].SizingMode;

                // Panel 1 - PGLN panel...
                depoPanel1.Key = m_ctrlDepoLine1.Panels[1].Key;
                depoPanel1.MinWidth = m_ctrlDepoLine1.Panels[1].MinWidth;
                depoPanel1.Text = m_ctrlDepoLine1.Panels[1].Text;
                depoPanel1.Width = m_ctrlDepoLine1.Panels[1].Width;
                depoPanel1.Control = m_ctrlDepoLine1.Panels[1].Control;
                depoPanel1.Appearance.TextHAlign = m_ctrlDepoLine1.Panels[1].Appearance.TextHAlign;
                depoPanel1.Appearance.ThemedElementAlpha = m_ctrlDepoLine1.Panels[1].Appearance.ThemedElementAlpha;
                depoPanel1.Visible = m_ctrlDepoLine1.Panels[1].Visible;
                depoPanel1.SizingMode = m_ctrlDepoLine1.Panels[1].SizingMode;

                // Panel 2 - text panel...
                depoPanel2.Key = m_ctrlDepoLine1.Panels[2].Key;
                depoPanel2.MinWidth = m_ctrlDepoLine1.Panels[2].MinWidth;
                depoPanel2.Text = m_ctrlDepoLine1.Panels[2].Text;
                depoPanel2.Width = m_ctrlDepoLine1.Panels[2].Width;
                depoPanel2.Control = m_ctrlDepoLine1.Panels[2].Control;
                depoPanel2.Appearance.TextHAlign = m_ctrlDepoLine1.Panels[2].Appearance.TextHAlign;
                depoPanel2.Appearance.ThemedElementAlpha = m_ctrlDepoLine1.Panels[2].Appearance.ThemedElementAlpha;
                depoPanel2.Visible = m_ctrlDepoLine1.Panels[2].Visible;
                depoPanel2.SizingMode = m_ctrlDepoLine1.Panels[2].SizingMode;

                // add the panels
                depoCtrl.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {depoPanel0, depoPanel1, depoPanel2});


                // save the depo line
                m_aDepoLineCtrls.Add(depoCtrl);

                // add to the page
                m_ctrlPanel.Controls.Add(depoCtrl);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Position text is written only when ShowPosition is on.
        /// </summary>
        private void UpdatePosition()
        {
            if (m_bShowPosition)
            {
                UpdatePosition(PlayerPosition);
            }
        }

        /// <summary>
        /// Writes the position into panel 0 of the display bar, falling back to the designed bar
        /// when the index isn't valid. A negative position shows as empty text.
        /// </summary>
        private void UpdatePosition(double dPosition)
        {
            Infragistics.Win.UltraWinStatusBar.UltraStatusBar ctrl = null;
            string sPosition = "";

            try
            {
                // test for valid index
                if (m_iDepoLineCtrlIndex >= 0 && m_iDepoLineCtrlIndex < m_aDepoLineCtrls.Count)
                {
                    ctrl = (Infragistics.Win.UltraWinStatusBar.UltraStatusBar)(m_aDepoLineCtrls[m_iDepoLineCtrlIndex]);
                }
                else
                {
                    ctrl = m_ctrlDepoLine1;
                }

                // display the position on its own line
                if (ctrl != null && !ctrl.IsDisposed && m_bShowPosition && ctrl.Panels != null && ctrl.Panels.Count > 0)
                {
                    if (dPosition >= 0.0)
                    {
						sPosition = COCHelper.SecondsToString(dPosition, 0);
                    }
                    
                    ctrl.Panels[0].Text = sPosition;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores a positive preroll, resizes the waveform window around the current position when
        /// a designation's audio is showing, and broadcasts SetPrerollTime. When this control
        /// receives that event, OnFenbeRixCtrlEvent sets PrerollTime, whose setter does not
        /// broadcast again.
        /// </summary>
        private void OnPrerollTimeChanged(double dPreRollTime)
        {
            CFenbeRixCtrlArgs Args = null;

            if (dPreRollTime > 0.0)
            {
                m_dPrerollTime = dPreRollTime;

                if (m_bShowWaveform && m_ctrlWaveform.IsLoaded && m_xmlDesignation != null)
                {
                    SetWaveformRange(m_dPosition);
                }

                Args = new CFenbeRixCtrlArgs();
                
                Args.EventId = EFenbeRixCtrlEvents.SetPrerollTime;
                Args.PrerollTime = m_dPrerollTime;

                FireFenbeRixCtrlEvent(Args);
            }
        }

        /// <summary>
        /// Dragging the waveform's cursor seeks the viewer live. On release, playback stops, the
        /// window is recentered on the drop point, the viewer is cued there, and the cursor is set
        /// to m_dPosition.
        /// </summary>
        private void OnWaveformCtrlEvent(object sender, COCWaveformCtrlArgs e)
        {
            switch (e.Event)
            {
                case EOCWaveformEvents.EndMarkerDrag:
                    Stop();
                    SetWaveformRange(e.Position);
                    SetPosition(e.Position, false);
                    m_ctrlWaveform.CurrentMarkerPosition = m_dPosition;
                    m_sysEventTrigger.FireDiagnostic(this, "OnWaveformCtrlEvent", String.Format("EndMarkerDrag: WaveformPosition {0}  VideoPosition {1}", m_ctrlWaveform.CurrentMarkerPosition, m_dPosition));
                    break;

                case EOCWaveformEvents.DragMarker:
                    SetPosition(e.Position, false);
                    break;
            }
        }
        #endregion PROTECTED HELPER FUNCTIONS
        #endregion UTILITY FUNCTIONS

        #region PROPERTIES
        /// <summary>
        /// Read in OnLoad for the toolbar layout, and in GetCommandVisible on every refresh.
        /// </summary>
        public bool EnableTuneOps
        {
            get { return m_bEnableTuneOps; }
            set { m_bEnableTuneOps = value; }
        }

        public bool EnableNavigationTools
        {
            get { return m_bEnableNavigationTools; }
            set { m_bEnableNavigationTools = value; }
        }

        public bool EnableWaveformTool
        {
            get { return m_bEnableWaveformTool; }
            set { m_bEnableWaveformTool = value; }
        }

        /// <summary>
        /// Setting the tune mode also re-cues the viewer through SetTunePosition.
        /// </summary>
        public EFenbeRixCtrlTunePositions TunePosition
        {
            get { return m_eTunePosition; }
            set { SetTunePosition(value); }
        }

        /// <summary>
        /// Setting this only changes the stored position; the viewer is not moved, which
        /// SetPosition does.
        /// </summary>
        public double PlayerPosition
        {
            get { return m_dPosition; }
            set { m_dPosition = value; }
        }

        /// <summary>
        /// The setter refreshes the toolbar because Preview's visibility and enabled state depend
        /// on the preroll. Unlike OnPrerollTimeChanged, it doesn't resize the waveform window.
        /// </summary>
        public double PrerollTime
        {
            get { return m_dPrerollTime; }
            set
            {
                m_dPrerollTime = value;
                SetCommandStates();
            }
        }

        /// <summary>
        /// Non-positive values fall back to the defaults; for example, setting CueStepSmall to 0
        /// gives 0.05.
        /// </summary>
        public double CueStepLarge
        {
            get { return m_dCueStepLarge; }
            set { m_dCueStepLarge = (value > 0.0 ? value : 5.0); }
        }
        
        public double CueStepMedium
        {
            get { return m_dCueStepMedium; }
            set { m_dCueStepMedium = (value > 0.0 ? value : 1.0); }
        }
        
        public double CueStepSmall
        {
            get { return m_dCueStepSmall; }
            set { m_dCueStepSmall = (value > 0.0 ? value : 0.05); }
        }

        public bool ShowPosition
        {
            get { return m_bShowPosition; }
            set { m_bShowPosition = value; }
        }

        /// <summary>
        /// The setter goes through SetWaveformVisible, which may reload the audio and always redoes
        /// the layout.
        /// </summary>
        public bool ShowWaveform
        {
            get { return m_bShowWaveform; }
            set { SetWaveformVisible(value); }
        }

        /// <summary>
        /// Read only in OnLoad, so it has to be set before the control loads.
        /// </summary>
        public int VisibleDepoLines
        {
            get { return m_iVisibleDepoLines; }
            set { m_iVisibleDepoLines = value; }
        }

        /// <summary>
        /// Delegates to the viewer and reads false when there is no viewer.
        /// </summary>
        public bool PlayOnLoad
        {
            get { return m_ctrlViewer != null && m_ctrlViewer.PlayOnLoad; }
            set { if (m_ctrlViewer != null) { m_ctrlViewer.PlayOnLoad = value; } }
        }
        #endregion PROPERTIES
    }
}
