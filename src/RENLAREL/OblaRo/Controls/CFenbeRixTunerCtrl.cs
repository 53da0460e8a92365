/*
 * Combines a video player and a tune bar into one control and sends each attribute, presentation
 * and tuning call on to one or both of them. Where both children receive a call, both are always
 * called: boolean results are ANDed for operations and ORed for IsModified, and a null or disposed
 * child counts as success or as unchanged. Properties read from a single child and return a fixed
 * fallback (-1, 0, NONE or false) when that child is null or disposed. When a file is loaded, the
 * player must get it before the tune bar. InitializeComponent, run by the constructor, creates
 * both children, and every forwarding member depends on them.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Controls
{
    /// <summary>
    /// Summary description for FenbeRixTunerCtrl.
    /// </summary>
    public class CFenbeRixTunerCtrl : COCBaseVideoCtrl
    {
        /// <summary>
        /// Docked to the bottom at 42 pixels high. Tune position and time-stamp precision are read
        /// only from this child.
        /// </summary>
        private CFenbeRixTuneBarCtrl m_videoTuneBarCtrl;
        /// <summary>
        /// Fills the space above the tune bar. It is the only source for playback position,
        /// preroll, cue steps and the waveform, and its FileSpec becomes m_strFileSpec.
        /// </summary>
        private CFenbeRixPlayerCtrl m_videoPlayerCtrl;

        public CFenbeRixTunerCtrl()
        {
            // This call is required for Windows.Forms designer support
            InitializeComponent();
        }

        /// <summary>
        /// Gives direct access to the child. Setting a value through it reaches only the player, so
        /// members that this control writes to both children, such as PrerollTime, can end up
        /// different from the tune bar's copy.
        /// </summary>
        public CFenbeRixPlayerCtrl VideoPlayerCtrl
        {
            get { return this.m_videoPlayerCtrl; }
        }

        public CFenbeRixTuneBarCtrl VideoTuneBar
        {
            get { return this.m_videoTuneBarCtrl; }
        }

        /// <summary>
        /// Hands the event and its original sender to RelayFenbeRixCtrlEvent without looking at or
        /// changing it.
        /// </summary>
        public override void OnFenbeRixCtrlEvent(object sender, CFenbeRixCtrlArgs e)
        {
            RelayFenbeRixCtrlEvent(sender, e);
        }

        #region Attribute Methods

        /// <summary>
        /// The tune bar's failure only clears bStatus and does not return early, so the player is
        /// still updated. For example, tune bar false and player true gives false. The result is
        /// true only when every live child returns true.
        /// </summary>
        public override bool OnAttributesChanged(COCXmlDesignation xmlDesignation)
        {
            bool bStatus = true;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(!m_videoTuneBarCtrl.OnAttributesChanged(xmlDesignation))
                    bStatus = false;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(!m_videoPlayerCtrl.OnAttributesChanged(xmlDesignation))
                    bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// Uses the same combining rule as the designation overload, applied to a link.
        /// </summary>
        public override bool OnAttributesChanged(COCXmlLink xmlLink)
        {
            bool bStatus = true;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(!m_videoTuneBarCtrl.OnAttributesChanged(xmlLink))
                    bStatus = false;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(!m_videoPlayerCtrl.OnAttributesChanged(xmlLink))
                    bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// Only the player receives the new settings. This method does not update the tune bar.
        /// </summary>
        protected override void OnAppSettingsChanged()
        {
            m_videoPlayerCtrl.AppSettings = m_appSettings;
        }

        // is modified/attribute changed
        public override bool IsModified(COCXmlDesignation   xmlDesignation, ArrayList aDescriptions)
        {
            // Both children are queried with the same aDescriptions list, even after the tune bar
            // reports a change, so the player is never skipped. The result is true if either live
            // child reports a change, and false when neither does or both are gone.
            bool bModified = false;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(m_videoTuneBarCtrl.IsModified(xmlDesignation, aDescriptions))
                    bModified = true;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(m_videoPlayerCtrl.IsModified(xmlDesignation, aDescriptions))
                    bModified = true;
            }
            return bModified;
        }
        public override bool IsModified(COCXmlLink xmlLink, ArrayList aDescriptions)
        {
            // Uses the same OR rule and shared description list as the designation overload.
            bool bModified = false;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(m_videoTuneBarCtrl.IsModified(xmlLink, aDescriptions))
                    bModified = true;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(m_videoPlayerCtrl.IsModified(xmlLink, aDescriptions))
                    bModified = true;
            }
            return bModified;
        }

        /// <summary>
        /// sets the information that depends on the file
        /// </summary>
        /// <param name="xmlDesignation">designation</param>
        /// <returns></returns>
        public override bool SetAttributes(COCXmlDesignation xmlDesignation)
        {
            // Both live children are always called, tune bar first. Any single false makes the
            // whole result false.
            bool bStatus = true;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(!m_videoTuneBarCtrl.SetAttributes(xmlDesignation))
                    bStatus = false;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(!m_videoPlayerCtrl.SetAttributes(xmlDesignation))
                    bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// sets the information that depends on the link
        /// </summary>
        /// <param name="xmlLink">link</param>
        public override bool SetAttributes(COCXmlLink xmlLink)
        {
            // Uses the same rule as the designation overload: tune bar first, then player, with
            // the results ANDed.
            bool bStatus = true;

            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
            {
                if(!m_videoTuneBarCtrl.SetAttributes(xmlLink))
                    bStatus = false;
            }
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
            {
                if(!m_videoPlayerCtrl.SetAttributes(xmlLink))
                    bStatus = false;
            }
            return bStatus;
        }

        #endregion

        #region Presentation Methods

        /// <summary>
        /// sets the file to be displayed
        /// </summary>
        /// <param name="strFileSpec">the fles spec of the file to be set</param>
        /// <param name="xmlDesignation">filled in with attributes if not null</param>
        /// <returns></returns>
        public override bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation)
        {
            // m_strFileSpec is copied from the player's FileSpec rather than from strFileSpec, so
            // it holds whatever the player stored. If the player fails, m_strFileSpec keeps its
            // previous value, but the tune bar is still called. m_xmlDesignation likewise comes
            // from the tune bar after it succeeds.
            bool bStatus = true;

            // order important - player file spec used by video tune bar control
            if(m_videoPlayerCtrl.SetProperties(strFileSpec, xmlDesignation))
                m_strFileSpec = m_videoPlayerCtrl.FileSpec;
            else
                bStatus = false;
            if(m_videoTuneBarCtrl.SetProperties(strFileSpec, xmlDesignation))
                m_xmlDesignation = m_videoTuneBarCtrl.XmlDesignation;
            else
                bStatus = false;
            return bStatus;
        }

        // sets playback properties from the link
        public override bool SetProperties(COCXmlLink xmlLink)
        {
            bool bStatus = true;

            // The link is stored before either child is called and stays stored even if a child
            // rejects it.
            m_xmlLink = xmlLink;
            if (!m_videoPlayerCtrl.SetProperties(xmlLink))
                bStatus = false;
            if (!m_videoTuneBarCtrl.SetProperties(xmlLink))
                bStatus = false;
            return bStatus;
        }

        /// <summary>
        /// sets the control to play a list of cues
        /// </summary>
        /// <param name="xmlDesignations">designations to be played</param>
        /// <param name="iFirst">first designation to be played</param>
        /// <param name="bPlayToEnd">if true, play remaining cues</param>
        public override bool SetPresentation(COCXmlDesignations xmlDesignations, int iFirst, bool bPlayToEnd)
        {
            // Player first, then tune bar. Both are always called, and either failure makes the
            // result false.
            bool bStatus = true;

            if (!m_videoPlayerCtrl.SetPresentation(xmlDesignations, iFirst, bPlayToEnd))
                bStatus = false;
            if (!m_videoTuneBarCtrl.SetPresentation(xmlDesignations, iFirst, bPlayToEnd))
                bStatus = false;
            return bStatus;
        }

        /// <summary>
        ///  plays the cue assigned by the presentation manager
        /// </summary>
        /// <returns></returns>
        public override bool PlayPresentation()
        {
            // Starting calls the tune bar before the player, while StopPresentation uses the
            // opposite order. Both children are called whatever the first result is.
            bool bStatus = true;

            if (!m_videoTuneBarCtrl.PlayPresentation())
                bStatus = false;
            if (!m_videoPlayerCtrl.PlayPresentation())
                bStatus = false;
            return bStatus;
        }

        /// <summary>
        /// stops the current presentation
        /// </summary>
        /// <returns></returns>
        public override bool StopPresentation()
        {
            // The player is stopped before the tune bar, which reverses the order PlayPresentation
            // uses.
            bool bStatus = true;

            if (!m_videoPlayerCtrl.StopPresentation())
                bStatus = false;
            if (!m_videoTuneBarCtrl.StopPresentation())
                bStatus = false;
            return bStatus;
        }

        /// <summary>
        ///  moves the player to the specified position
        /// </summary>
        public bool SetPosition(double dPosition)
        {
            // Sends the position straight to the player with its second argument fixed to false.
            // The tune bar is not called here. Returns false when the player is null or disposed.
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                return m_videoPlayerCtrl.SetPosition(dPosition, false);
            return false;
        }

        /// <summary>
        ///  applies the specified tune position through the tune bar
        /// </summary>
        /// <param name="ePosition">tune position</param>
        /// <param name="bSilent">if true, don't fire a tune event</param>
        /// <returns></returns>
        public EFenbeRixCtrlTunePositions SetTunePosition(EFenbeRixCtrlTunePositions ePosition, bool bSilent)
        {
            // Returns whatever position the tune bar reports after applying the request, or NONE
            // when the tune bar is null or disposed, so callers cannot tell a missing tune bar
            // from a NONE result.
            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                return m_videoTuneBarCtrl.SetTunePosition(ePosition, bSilent);
            return EFenbeRixCtrlTunePositions.None;
        }
        public EFenbeRixCtrlTunePositions SetTunePosition(EFenbeRixCtrlTunePositions ePosition)
        {
            // Passes false for bSilent, so this overload never asks for a silent change.
            return SetTunePosition(ePosition, false);
        }
        /// <summary>
        ///  positions the player per the taskbar tune position command
        /// </summary>
        public EFenbeRixCtrlTunePositions SetTunePosition()
        {
            // Reapplies the tune bar's own current TunePosition without the silent flag. If
            // TunePosition is NONE, for example because the tune bar is gone, NONE is passed back
            // to SetTunePosition, which returns NONE when the tune bar is missing.
            return SetTunePosition(TunePosition, false);
        }

        // media ctrl parent just moved
        public override void OnParentMoved()
        {
            // Tune bar first, then player. Each child is skipped separately when it is null or
            // disposed.
            if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                m_videoTuneBarCtrl.OnParentMoved();
            if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                m_videoPlayerCtrl.OnParentMoved();
        }
        #endregion

        #region Clean Up Methods

        /// <summary>
        /// Only the base class is called. Windows Forms disposes the two children with this control
        /// because they are in its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            this.m_videoTuneBarCtrl = new CFenbeRixTuneBarCtrl();
            this.m_videoPlayerCtrl = new RENLAREL.OblaRo.Controls.CFenbeRixPlayerCtrl();
            this.SuspendLayout();
            // 
            // m_videoTuneBarCtrl
            // 
            this.m_videoTuneBarCtrl.AppSettings = null;
            this.m_videoTuneBarCtrl.AppViewId = 0;
            this.m_videoTuneBarCtrl.ChildViewId = -1;
            this.m_videoTuneBarCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_videoTuneBarCtrl.LinkPosition = -1;
            this.m_videoTuneBarCtrl.Location = new System.Drawing.Point(0, 278);
            this.m_videoTuneBarCtrl.Name = "m_videoTuneBarCtrl";
            this.m_videoTuneBarCtrl.PlayerPosition = -1;
            this.m_videoTuneBarCtrl.PrerollTime = 1.5;
            this.m_videoTuneBarCtrl.Size = new System.Drawing.Size(300, 42);
            this.m_videoTuneBarCtrl.StartPosition = -1;
            this.m_videoTuneBarCtrl.StopPosition = -1;
            this.m_videoTuneBarCtrl.TabIndex = 0;
            this.m_videoTuneBarCtrl.TimeStampPrecision = 2;
            this.m_videoTuneBarCtrl.TunePosition = RENLAREL.OblaRo.Base.Controls.EFenbeRixCtrlTunePositions.None;
            // 
            // m_videoPlayerCtrl
            // 
            this.m_videoPlayerCtrl.AppSettings = null;
            this.m_videoPlayerCtrl.AppViewId = 0;
            this.m_videoPlayerCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.m_videoPlayerCtrl.ChildViewId = -1;
            this.m_videoPlayerCtrl.CueStepLarge = 5;
            this.m_videoPlayerCtrl.CueStepMedium = 1;
            this.m_videoPlayerCtrl.CueStepSmall = 0.05;
            this.m_videoPlayerCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_videoPlayerCtrl.EnableNavigationTools = true;
            this.m_videoPlayerCtrl.EnableTuneOps = true;
            this.m_videoPlayerCtrl.EnableWaveformTool = true;
            this.m_videoPlayerCtrl.LinkPosition = -1;
            this.m_videoPlayerCtrl.Location = new System.Drawing.Point(0, 0);
            this.m_videoPlayerCtrl.Name = "m_videoPlayerCtrl";
            this.m_videoPlayerCtrl.PlayerPosition = -1;
            this.m_videoPlayerCtrl.PlayOnLoad = false;
            this.m_videoPlayerCtrl.PrerollTime = 2;
            this.m_videoPlayerCtrl.ShowPosition = false;
            this.m_videoPlayerCtrl.ShowWaveform = false;
            this.m_videoPlayerCtrl.Size = new System.Drawing.Size(300, 278);
            this.m_videoPlayerCtrl.StartPosition = -1;
            this.m_videoPlayerCtrl.StopPosition = -1;
            this.m_videoPlayerCtrl.TabIndex = 1;
            this.m_videoPlayerCtrl.TunePosition = RENLAREL.OblaRo.Base.Controls.EFenbeRixCtrlTunePositions.None;
            this.m_videoPlayerCtrl.VisibleDepoLines = 3;
            // 
            // CFenbeRixTunerCtrl
            // 
            this.Controls.Add(this.m_videoPlayerCtrl);
            this.Controls.Add(this.m_videoTuneBarCtrl);
            this.Name = "CFenbeRixTunerCtrl";
            this.Size = new System.Drawing.Size(300, 320);
            this.ResumeLayout(false);

        }
        #endregion

        // player position
        public double PlayerPosition
        {
            get	
            {
                // Returns -1 when the player is null or disposed, the same value the designer
                // assigns to the children's unset positions.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    return m_videoPlayerCtrl.PlayerPosition;
                return -1;
            }
        }
        // preroll time
        public double PrerollTime
        {
            get	
            {
                // Reads only the player. The designer starts the tune bar at 1.5 and the player at
                // 2, so until the setter runs, this getter returns 2 while the tune bar holds 1.5.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    return m_videoPlayerCtrl.PrerollTime;
                return -1;
            }
            set 
            {
                // Writes the same value to both children so they agree. For example, setting 3
                // makes both hold 3, and the getter then returns 3.
                if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                    m_videoTuneBarCtrl.PrerollTime = value;
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    m_videoPlayerCtrl.PrerollTime = value;
            }
        }
        // tune properties
        public EFenbeRixCtrlTunePositions TunePosition
        {
            get	
            {
                // Read-only here. Change it through SetTunePosition, which goes through the tune
                // bar.
                if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                    return m_videoTuneBarCtrl.TunePosition;
                return EFenbeRixCtrlTunePositions.None;
            }
        }
        public int TimeStampPrecision
        {
            get	
            {
                // Comes only from the tune bar, which the designer sets to 2. Returns 0 when the
                // tune bar is missing, and the setter then does nothing.
                if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                    return m_videoTuneBarCtrl.TimeStampPrecision;
                return 0;
            }
            set 
            {
                if((m_videoTuneBarCtrl != null) && (!m_videoTuneBarCtrl.IsDisposed))
                    m_videoTuneBarCtrl.TimeStampPrecision = value;
            }
        }
        public double CueStepLarge
        {
            get {
                // Comes only from the player, with a designer default of 5. Returns -1 when the
                // player is missing.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    return m_videoPlayerCtrl.CueStepLarge;
                return -1;
            }
            set {
                // If the player is null or disposed, the value is dropped.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    m_videoPlayerCtrl.CueStepLarge = value;
            }
        }
        public double CueStepMedium
        {
            get {
                // Designer default 1. Returns -1 when the player is missing, and the setter then
                // does nothing.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    return m_videoPlayerCtrl.CueStepMedium;
                return -1;
            }
            set {
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    m_videoPlayerCtrl.CueStepMedium = value;
            }
        }
        public double CueStepSmall
        {
            get {
                // Designer default 0.05, the finest of the three steps. Returns -1 when the player
                // is missing.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    return m_videoPlayerCtrl.CueStepSmall;
                return -1;
            }
            set {
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed))
                    m_videoPlayerCtrl.CueStepSmall = value;
            }
        }
        public bool ShowWaveform
        {
            get {
                // Returns false both when the waveform is hidden and when the player is null or
                // disposed, so false alone does not show whether the player exists.
                return ((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed) && (m_videoPlayerCtrl.ShowWaveform));
            }
            set {
                // Setting the value does nothing when the player is missing, and the getter then
                // keeps returning false.
                if((m_videoPlayerCtrl != null) && (!m_videoPlayerCtrl.IsDisposed)) {
                    m_videoPlayerCtrl.ShowWaveform = value;
                }
            }
        }
    }
}
