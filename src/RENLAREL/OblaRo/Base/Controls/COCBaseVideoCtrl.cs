/*
 * Base of the video controls (player, tune bar, tuner, links). Each holds the file, the designation
 * and the link it works on, and talks to its host and its sibling controls only through
 * FenbeRixCtrlEvent with a CFenbeRixCtrlArgs. A video control placed inside another one (the tuner's
 * player and tune bar) has its events handed to the parent's OnFenbeRixCtrlEvent, and
 * RelayFenbeRixCtrlEvent passes them to the other children and then out to the parent's host. The
 * attribute, property and presentation methods are virtual hooks that the derived controls
 * override.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Base.Controls
{
    public class COCBaseVideoCtrl : COCBaseCtrl
    {
        /// <summary>
        /// Error codes 8 to 15 follow COCBaseCtrl's 0 to 7; derived controls start at 16.
        /// </summary>
        protected const int EF_BASEVIDEOCTRL_FIRE_EVENT_EX        = 8;
        protected const int EF_BASEVIDEOCTRL_MAX                  = 15;

        // two positions closer than this are the same position
        protected const double OC_VIDEO_POSITION_TOLERANCE        = 0.001;

        protected string            m_strFileSpec = "";
        protected COCXmlDesignation m_xmlDesignation;
        protected COCXmlLink        m_xmlLink;
        protected bool              m_bPlayingPresentation;

        // positions used while no designation or link is set
        protected double            m_dStartPosition = -1.0;
        protected double            m_dStopPosition = -1.0;
        protected double            m_dLinkPosition = -1.0;

        public event FenbeRixCtrlHandler FenbeRixCtrlEvent;

        public COCBaseVideoCtrl()
        {
        }

        /* ----- attribute hooks ----- */

        public virtual bool IsModified(COCXmlDesignation xmlDesignation, ArrayList aDescriptions)
        {
            return false;
        }
        public virtual bool IsModified(COCXmlLink xmlLink, ArrayList aDescriptions)
        {
            return false;
        }
        /// <summary>
        /// True when the designation or the link holds changes; both are always asked.
        /// </summary>
        public virtual bool IsModified(ArrayList aDescriptions)
        {
            bool bModified = IsModified(m_xmlDesignation, aDescriptions);

            if (IsModified(m_xmlLink, aDescriptions))    bModified = true;

            return bModified;
        }
        public virtual bool SetAttributes(COCXmlDesignation xmlDesignation)
        {
            return true;
        }
        public virtual bool SetAttributes(COCXmlLink xmlLink)
        {
            return true;
        }
        public virtual bool OnAttributesChanged(COCXmlDesignation xmlDesignation)
        {
            return true;
        }
        public virtual bool OnAttributesChanged(COCXmlLink xmlLink)
        {
            return true;
        }

        /* ----- property hooks ----- */

        public virtual bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation)
        {
            m_strFileSpec    = (strFileSpec != null) ? strFileSpec : "";
            m_xmlDesignation = xmlDesignation;

            return OnAttributesChanged(xmlDesignation);
        }
        public virtual bool SetProperties(COCXmlLink xmlLink)
        {
            m_xmlLink = xmlLink;

            return OnAttributesChanged(xmlLink);
        }
        /// <summary>
        /// The file and designation go first, then the link; both are always set.
        /// </summary>
        public virtual bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation, COCXmlLink xmlLink)
        {
            bool bStatus = SetProperties(strFileSpec, xmlDesignation);

            if (!SetProperties(xmlLink))    bStatus = false;

            return bStatus;
        }

        /* ----- presentation hooks ----- */

        public virtual bool SetPresentation(COCXmlDesignations xmlDesignations, int iFirst, bool bPlayToEnd)
        {
            return true;
        }
        public virtual bool PlayPresentation()
        {
            m_bPlayingPresentation = true;
            return true;
        }
        public virtual bool StopPresentation()
        {
            m_bPlayingPresentation = false;
            return true;
        }
        public virtual void OnParentMoved()
        {
        }

        /* ----- events ----- */

        /// <summary>
        /// Receives the events of the video controls placed inside this one.
        /// </summary>
        public virtual void OnFenbeRixCtrlEvent(object sender, CFenbeRixCtrlArgs e)
        {
        }

        /// <summary>
        /// Gives the event to every other video control inside this one, then to this control's
        /// host, keeping the original sender.
        /// </summary>
        protected virtual void RelayFenbeRixCtrlEvent(object sender, CFenbeRixCtrlArgs e)
        {
            foreach (Control ctrl in Controls)
            {
                if (ctrl is COCBaseVideoCtrl && !ReferenceEquals(ctrl, sender) && !ctrl.IsDisposed)
                    ((COCBaseVideoCtrl) ctrl).OnFenbeRixCtrlEvent(sender, e);
            }

            try
            {
                if (FenbeRixCtrlEvent != null)    FenbeRixCtrlEvent(sender, e);
            }
            catch (Exception ex)
            {
                m_sysEventTrigger.FireError(this, "RelayFenbeRixCtrlEvent",
                    m_errFormatter.Message(EF_BASEVIDEOCTRL_FIRE_EVENT_EX, e.EventId), ex);
            }
        }

        /// <summary>
        /// True when a handler received the event; a handler's answer is in the args.
        /// </summary>
        protected virtual bool FireFenbeRixCtrlEvent(CFenbeRixCtrlArgs e)
        {
            try
            {
                if (FenbeRixCtrlEvent != null)
                {
                    FenbeRixCtrlEvent(this, e);
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_sysEventTrigger.FireError(this, "FireFenbeRixCtrlEvent",
                    m_errFormatter.Message(EF_BASEVIDEOCTRL_FIRE_EVENT_EX, e.EventId), ex);
            }

            return false;
        }

        /// <summary>
        /// Asks the host to save the designation and/or link; both null means save everything.
        /// </summary>
        protected virtual bool FireSaveChanges(COCXmlDesignation xmlDesignation, COCXmlLink xmlLink)
        {
            CFenbeRixCtrlArgs e = new CFenbeRixCtrlArgs();

            e.EventId        = EFenbeRixCtrlEvents.SaveChanges;
            e.XmlDesignation = xmlDesignation;
            e.XmlLink        = xmlLink;

            return FireFenbeRixCtrlEvent(e);
        }

        /// <summary>
        /// Asks the host whether pending changes allow going on; true when nobody answers.
        /// </summary>
        public virtual bool CanContinue(bool bDesignation, bool bLink)
        {
            CFenbeRixCtrlArgs e = new CFenbeRixCtrlArgs();

            e.EventId          = EFenbeRixCtrlEvents.QueryCanContinue;
            e.XmlDesignation   = m_xmlDesignation;
            e.XmlLink          = m_xmlLink;
            e.CheckDesignation = bDesignation;
            e.CheckLink        = bLink;

            FireFenbeRixCtrlEvent(e);

            return e.QueryHandled ? e.QuerySuccess : true;
        }
        public virtual bool CanContinue()
        {
            return CanContinue(true, true);
        }

        /* ----- helpers ----- */

        /// <summary>
        /// A designation without transcript text is a clip, positioned by time only.
        /// </summary>
        protected virtual bool IsClip()
        {
            return m_xmlDesignation != null && !m_xmlDesignation.HasText;
        }
        protected virtual bool IsSynchronized()
        {
            return m_xmlDesignation == null || IsClip() || m_xmlDesignation.GetSynchronized(false);
        }
        protected virtual int ComparePositions(double dPosition1, double dPosition2)
        {
            if (Math.Abs(dPosition1 - dPosition2) < OC_VIDEO_POSITION_TOLERANCE)    return 0;

            return (dPosition1 > dPosition2) ? 1 : -1;
        }
        public virtual double GetVideoPosition(EFenbeRixCtrlTunePositions ePosition)
        {
            switch (ePosition)
            {
                case EFenbeRixCtrlTunePositions.Start:    return StartPosition;
                case EFenbeRixCtrlTunePositions.End:      return StopPosition;
                case EFenbeRixCtrlTunePositions.Link:     return LinkPosition;
                default:                                  return -1.0;
            }
        }

        protected override void FillFormatter()
        {
            if (m_errFormatter == null)    return;
            if (m_errFormatter.FormatStrings == null)    return;

            base.FillFormatter();

            m_errFormatter.FormatStrings.Add("Exception raised while firing a video control event: event = %1");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #9");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #10");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #11");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #12");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #13");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #14");
            m_errFormatter.FormatStrings.Add("COCBaseVideoCtrl reserved base class error #15");
        }

        /// <summary>
        /// A video control added inside this one reports its events to this one.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (e.Control is COCBaseVideoCtrl)
                ((COCBaseVideoCtrl) e.Control).FenbeRixCtrlEvent += new FenbeRixCtrlHandler(OnFenbeRixCtrlEvent);
        }

        /* ----- properties ----- */

        public string FileSpec
        {
            get { return m_strFileSpec; }
        }
        public COCXmlDesignation XmlDesignation
        {
            get { return m_xmlDesignation; }
        }
        public COCXmlLink XmlLink
        {
            get { return m_xmlLink; }
        }
        public double StartPosition
        {
            get { return (m_xmlDesignation != null) ? m_xmlDesignation.StartTime : m_dStartPosition; }
            set { m_dStartPosition = value; }
        }
        public double StopPosition
        {
            get { return (m_xmlDesignation != null) ? m_xmlDesignation.StopTime : m_dStopPosition; }
            set { m_dStopPosition = value; }
        }
        public double LinkPosition
        {
            get { return (m_xmlLink != null) ? m_xmlLink.VideoPos : m_dLinkPosition; }
            set { m_dLinkPosition = value; }
        }
    }
}
