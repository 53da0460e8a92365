/*
 * The player surface of the video controls and the multimedia view: one viewer that shows a video
 * or audio file through the OCX video viewer and any other file through the OCX image viewer. It is
 * itself a COcxViewer, so callers use the viewer verbs, events and Ocx* state; each call goes to the
 * child viewer that holds the current file, and the child's state, position and range are copied
 * back after every call and every child event before the event is passed on. A child is created and
 * initialized the first time a file of its kind is shown.
 */
using System;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.OCX;

namespace RENLAREL.OblaRo.Controls
{
	public class COCMultimediaCtrl : COcxViewer
	{
		private COcxImage	m_ocxImage;
		private COcxVideo	m_ocxVideo;
		// the child that holds the current file
		private COcxViewer	m_ocxViewer;

		private bool		m_bPlayOnLoad = true;
		private bool		m_bLockRange;
		private string		m_strTreatmentSourceFile = "";
		private int			m_iAppViewId;
		private int			m_iChildViewId = -1;

		public COCMultimediaCtrl()
		{
			m_strDescription = "Multimedia Control";
			m_sysEventTrigger.Name = m_strDescription;
		}

		/// <summary>
		/// The child viewer for the file's kind, created and initialized on first use; a change of
		/// kind unloads and hides the other child.
		/// </summary>
		protected COcxViewer GetViewer(string strFilename)
		{
			bool bVideo = COcxVideo.CheckExtension(System.IO.Path.GetExtension(strFilename ?? ""));
			COcxViewer ocxViewer = bVideo ? (COcxViewer)m_ocxVideo : m_ocxImage;

			if (ocxViewer == null)
			{
				if (bVideo)		ocxViewer = m_ocxVideo = new COcxVideo();
				else			ocxViewer = m_ocxImage = new COcxImage();

				ocxViewer.Dock = DockStyle.Fill;
				ocxViewer.AppSettings = m_appSettings;
				ocxViewer.OcxViewerSettings = m_ocxViewerSettings;
				ocxViewer.OcxViewerEvent += new OcxViewerEventHandler(OnChildViewerEvent);
				m_sysEventTrigger.Attach(ocxViewer.SysEventTrigger);
				if (m_ocxImage != null)		m_ocxImage.TreatmentSourceFile = m_strTreatmentSourceFile;
				if (m_ocxVideo != null)		m_ocxVideo.LockRange = m_bLockRange;
				Controls.Add(ocxViewer);
				ocxViewer.ShowToolbar = m_bShowToolbar;
				ocxViewer.EnableToolbar = m_bEnableToolbar;
				ocxViewer.AxInitialize();
			}

			if (!ReferenceEquals(ocxViewer, m_ocxViewer))
			{
				if (m_ocxViewer != null)
				{
					m_ocxViewer.Unload();
					m_ocxViewer.Visible = false;
				}
				m_ocxViewer = ocxViewer;
				m_ocxViewer.Visible = true;
			}

			return m_ocxViewer;
		}

		/// <summary>
		/// Copies the current child's state, position, range and file into this viewer and returns
		/// bResult.
		/// </summary>
		protected bool Sync(bool bResult)
		{
			if (m_ocxViewer != null)
			{
				m_eOcxState = m_ocxViewer.OcxState;
				m_dOcxPosition = m_ocxViewer.OcxPosition;
				m_dOcxMinPosition = m_ocxViewer.OcxMinPosition;
				m_dOcxMaxPosition = m_ocxViewer.OcxMaxPosition;
				m_dOcxStart = m_ocxViewer.OcxStart;
				m_dOcxStop = m_ocxViewer.OcxStop;
				m_dOcxDuration = m_ocxViewer.OcxDuration;
				m_strFilename = m_ocxViewer.Filename;
			}
			return bResult;
		}

		private void OnChildViewerEvent(object sender, COcxViewerEventArgs Args)
		{
			if (ReferenceEquals(sender, m_ocxViewer))	Sync(true);

			FireEvent(Args);
		}

		public bool IsLoaded()
		{
			return m_ocxViewer != null && m_ocxViewer.Filename.Length > 0;
		}

		public override bool AxInitialize()
		{
			m_bInitialized = true;
			FireStateChange(EOcxViewerStates.Unloaded);
			return true;
		}
		public override void AxTerminate()
		{
			if (m_ocxImage != null)		m_ocxImage.AxTerminate();
			if (m_ocxVideo != null)		m_ocxVideo.AxTerminate();
			m_bInitialized = false;
		}
		public override bool View(string strFilename, long lStart)
		{
			return Sync(GetViewer(strFilename).View(strFilename, lStart));
		}
		public override bool Play(string strFilename, double dStart, double dStop, bool bRun)
		{
			return Sync(GetViewer(strFilename).Play(strFilename, dStart, dStop, bRun));
		}
		/// <summary>
		/// Loads the file and plays it when PlayOnLoad is set, else leaves it cued.
		/// </summary>
		public override bool Play(string strFilename, double dStart, double dStop)
		{
			return Play(strFilename, dStart, dStop, m_bPlayOnLoad);
		}
		public override bool Play(double dStart, double dStop)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Play(dStart, dStop));
		}
		public override bool Step(double dStart, double dStop)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Step(dStart, dStop));
		}
		public override bool Step(double dTime)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Step(dTime));
		}
		public override bool Resume()
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Resume());
		}
		public override bool Scrub(long lActions)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Scrub(lActions));
		}
		public override bool Stop()
		{
			return m_ocxViewer == null || Sync(m_ocxViewer.Stop());
		}
		public override bool Pause()
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Pause());
		}
		public override void Unload()
		{
			if (m_ocxViewer != null)	m_ocxViewer.Unload();
			Sync(true);
			m_strFilename = "";
		}
		public override bool ProcessRequest(COcxViewerReqArgs viewerArgs)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.ProcessRequest(viewerArgs));
		}
		public override bool Cue(EOcxViewerCuePositions eMode, double dPosition, bool bResume)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.Cue(eMode, dPosition, bResume));
		}
		public override bool OnKeyDown(Keys eKey, Keys eModifiers)
		{
			return m_ocxViewer != null && Sync(m_ocxViewer.OnKeyDown(eKey, eModifiers));
		}
		public override void OnParentMoved()
		{
			if (m_ocxViewer != null)	m_ocxViewer.OnParentMoved();
		}
		public override void OnBeforeSetPreferences()
		{
			if (m_ocxViewer != null)	m_ocxViewer.OnBeforeSetPreferences();
		}
		public override void OnAfterSetPreferences(bool bCancelled)
		{
			if (m_ocxViewer != null)	m_ocxViewer.OnAfterSetPreferences(bCancelled);
		}
		public override void OnAfterSetViewerSettings(bool bCancelled)
		{
			if (m_ocxViewer != null)	m_ocxViewer.OnAfterSetViewerSettings(bCancelled);
		}

		protected override void OnShowToolbarChanged()
		{
			if (m_ocxImage != null)		m_ocxImage.ShowToolbar = m_bShowToolbar;
			if (m_ocxVideo != null)		m_ocxVideo.ShowToolbar = m_bShowToolbar;
		}
		protected override void OnEnableToolbarChanged()
		{
			if (m_ocxImage != null)		m_ocxImage.EnableToolbar = m_bEnableToolbar;
			if (m_ocxVideo != null)		m_ocxVideo.EnableToolbar = m_bEnableToolbar;
		}
		protected override void OnAppSettingsChanged()
		{
			if (m_ocxImage != null)		m_ocxImage.AppSettings = m_appSettings;
			if (m_ocxVideo != null)		m_ocxVideo.AppSettings = m_appSettings;
		}
		protected override void OnOcxViewerSettingsChanged()
		{
			if (m_ocxImage != null)		m_ocxImage.OcxViewerSettings = m_ocxViewerSettings;
			if (m_ocxVideo != null)		m_ocxVideo.OcxViewerSettings = m_ocxViewerSettings;
		}

		/// <summary>
		/// Whether Play(file, start, stop) starts playback once the file is loaded.
		/// </summary>
		public bool PlayOnLoad
		{
			get { return m_bPlayOnLoad; }
			set { m_bPlayOnLoad = value; }
		}
		public bool LockRange
		{
			get { return m_bLockRange; }
			set { m_bLockRange = value; if (m_ocxVideo != null) m_ocxVideo.LockRange = value; }
		}
		public string TreatmentSourceFile
		{
			get { return m_strTreatmentSourceFile; }
			set { m_strTreatmentSourceFile = value; if (m_ocxImage != null) m_ocxImage.TreatmentSourceFile = value; }
		}
		/// <summary>
		/// The folder of the file shown, or "" with no file.
		/// </summary>
		public string Path
		{
			get { return (m_strFilename.Length > 0) ? System.IO.Path.GetDirectoryName(m_strFilename) : ""; }
		}
		public int AppViewId
		{
			get { return m_iAppViewId; }
			set { m_iAppViewId = value; }
		}
		public int ChildViewId
		{
			get { return m_iChildViewId; }
			set { m_iChildViewId = value; }
		}
	}
}
