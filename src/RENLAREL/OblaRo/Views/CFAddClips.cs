/*
 * CFAddClips: picks an audio-visual segment and a start and stop time. Adding makes a clip on the
 * segment (Add command on the segment with an XML designation) and, for a presentation, adds a
 * scene for it (Add command on the presentation, before or after CxScene when one is given); a
 * clip made without a presentation stays off the scenes (NoScene). Editing (Edit) writes the new
 * extents into CxClip and its XML designation and sends Update for the clip.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// A modal dialog that either adds a clip over a chosen audio-visual segment or rewrites the
	/// start and stop of an existing clip. The caller sets the mode and records through the
	/// properties before showing it. OnLoad fills the segment list and the time boxes from those
	/// properties. OnOK checks the typed times against the chosen segment and hands off to AddClip
	/// or EditClip, which both work only through SendCommand. The dialog closes with OK only when
	/// that route reports success; after a failed check it warns and stays open.
	/// </summary>
	public class CFAddClips : CFOCBase
	{
		private Label		m_ctrlSegmentLabel;
		private ComboBox	m_ctrlSegment;
		private Label		m_ctrlStartLabel;
		private TextBox		m_ctrlStart;
		private Label		m_ctrlStopLabel;
		private TextBox		m_ctrlStop;
		private Button		m_ctrlOK;
		private Button		m_ctrlCancel;

		private COCCaseDatabase		m_caseDatabase = null;
		private COCXmlDesignation	m_xmlDesignation = null;
		private CCxL3Record			m_cxClip = null;
		private CCxL2Record			m_cxSegment = null;
		private CCxL1Record			m_cxAudioVisual = null;
		private CCxL1Record			m_cxPresentation = null;
		private CCxL2Record			m_cxScene = null;
		private bool				m_bInsertBefore = false;
		private bool				m_bEdit = false;

		public CFAddClips()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_ctrlSegmentLabel = new Label();
			m_ctrlSegment = new ComboBox();
			m_ctrlStartLabel = new Label();
			m_ctrlStart = new TextBox();
			m_ctrlStopLabel = new Label();
			m_ctrlStop = new TextBox();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlSegmentLabel.Location = new Point(12, 15);
			m_ctrlSegmentLabel.Size = new Size(90, 20);
			m_ctrlSegmentLabel.Text = "Segment:";
			m_ctrlSegment.Location = new Point(106, 12);
			m_ctrlSegment.Size = new Size(226, 21);
			m_ctrlSegment.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ctrlSegment.Name = "m_ctrlSegment";

			m_ctrlStartLabel.Location = new Point(12, 44);
			m_ctrlStartLabel.Size = new Size(90, 20);
			m_ctrlStartLabel.Text = "Start:";
			m_ctrlStart.Location = new Point(106, 41);
			m_ctrlStart.Size = new Size(100, 20);
			m_ctrlStart.Name = "m_ctrlStart";

			m_ctrlStopLabel.Location = new Point(12, 70);
			m_ctrlStopLabel.Size = new Size(90, 20);
			m_ctrlStopLabel.Text = "Stop:";
			m_ctrlStop.Location = new Point(106, 67);
			m_ctrlStop.Size = new Size(100, 20);
			m_ctrlStop.Name = "m_ctrlStop";

			m_ctrlOK.Location = new Point(176, 100);
			m_ctrlOK.Size = new Size(76, 24);
			m_ctrlOK.Text = "OK";
			m_ctrlOK.Name = "m_ctrlOK";
			m_ctrlOK.Click += new EventHandler(OnOK);

			m_ctrlCancel.Location = new Point(256, 100);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;
			m_ctrlCancel.Name = "m_ctrlCancel";

			AcceptButton = m_ctrlOK;
			CancelButton = m_ctrlCancel;
			ClientSize = new Size(344, 136);
			Controls.Add(m_ctrlSegmentLabel);
			Controls.Add(m_ctrlSegment);
			Controls.Add(m_ctrlStartLabel);
			Controls.Add(m_ctrlStart);
			Controls.Add(m_ctrlStopLabel);
			Controls.Add(m_ctrlStop);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Clips";
			Name = "CFAddClips";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Text = m_bEdit ? "Edit Clip" : "Add Clip";

			// An edited clip may be passed without its segment, so the segment is taken from the
			// clip, which also locks the combo below to that one segment.
			if (m_cxSegment == null && m_cxClip != null)
				m_cxSegment = m_cxClip.CxL2;

			m_ctrlSegment.Items.Clear();
			if (m_cxSegment != null)
			{
				m_ctrlSegment.Items.Add(new CItem(m_cxSegment));
			}
			else if (m_caseDatabase != null && m_caseDatabase.CxL1Records != null)
			{
				// With no fixed segment, the list offers every segment of each audio-visual
				// record, or only the segments of CxAudioVisual when it is set. That match is by
				// reference, so an equal but separate record object is skipped.
				foreach (CCxL1Record cxL1 in m_caseDatabase.CxL1Records)
				{
					if (cxL1.MediaType != EOCMediaTypes.AudioVisual)
						continue;
					if (m_cxAudioVisual != null && object.ReferenceEquals(cxL1, m_cxAudioVisual) == false)
						continue;
					// A record holding no segments in memory is filled before its segments are
					// listed.
					if (cxL1.CxL2Records.Count == 0)
						cxL1.Fill();
					foreach (CCxL2Record cxL2 in cxL1.CxL2Records)
						m_ctrlSegment.Items.Add(new CItem(cxL2));
				}
			}
			if (m_ctrlSegment.Items.Count > 0)
				m_ctrlSegment.SelectedIndex = 0;
			// The combo is locked only when a segment was supplied or taken from the clip; OnOK
			// reads the selection either way.
			m_ctrlSegment.Enabled = (m_cxSegment == null);

			// Editing shows the clip's own times, and adding on a fixed segment starts from the
			// whole segment. A segment picked from the list leaves both boxes as they were.
			if (m_bEdit && m_cxClip != null)
			{
				m_ctrlStart.Text = COCHelper.SecondsToString(m_cxClip.StartTime, 2);
				m_ctrlStop.Text = COCHelper.SecondsToString(m_cxClip.StopTime, 2);
			}
			else if (m_cxSegment != null)
			{
				m_ctrlStart.Text = COCHelper.SecondsToString(m_cxSegment.Start, 2);
				m_ctrlStop.Text = COCHelper.SecondsToString(m_cxSegment.Stop, 2);
			}
		}

		/// <summary>
		/// Reads seconds given as "ss.ff", "mm:ss.ff" or "hh:mm:ss.ff"; -1 when it can't be read.
		/// </summary>
		public static double ParseSeconds(string strValue)
		{
			// Colon-separated parts are folded in base 60: "1:02.5" gives 1, then 1*60+2.5 = 62.5,
			// and "1:00:03" gives 3603. An empty string fails TryParse and yields -1.
			string[]	aParts = (strValue ?? "").Trim().Split(':');
			double		dSeconds = 0;
			double		dPart = 0;

			if (aParts.Length < 1 || aParts.Length > 3)
				return -1;
			foreach (string strPart in aParts)
			{
				// The invariant culture makes the decimal mark always a dot. A negative part such
				// as "-5" parses under Float but is refused by the sign test.
				if (double.TryParse(strPart, NumberStyles.Float, CultureInfo.InvariantCulture, out dPart) == false || dPart < 0)
					return -1;
				dSeconds = dSeconds * 60 + dPart;
			}
			return dSeconds;
		}

		private void OnOK(object sender, EventArgs e)
		{
			double	dStart = ParseSeconds(m_ctrlStart.Text);
			double	dStop = ParseSeconds(m_ctrlStop.Text);

			// The combo selection overrides any CxSegment the caller set, so validation and the
			// new clip use the segment shown.
			if (m_ctrlSegment.SelectedItem != null)
				m_cxSegment = ((CItem)m_ctrlSegment.SelectedItem).Segment;

			if (m_cxSegment == null)
			{
				Warn("Select the audio-visual segment for the clip", m_ctrlSegment);
				return;
			}
			// dStart < 0 also catches a parse failure (-1). With a segment from 10 to 70 s, a
			// start of 5 is rejected, while 10 and 70 both pass here.
			if (dStart < 0 || dStart < m_cxSegment.Start || dStart > m_cxSegment.Stop)
			{
				Warn("The start time is not within the segment", m_ctrlStart);
				return;
			}
			// A stop that failed to parse (-1) is caught by dStop <= dStart. An equal start and
			// stop is refused, so an accepted clip always has positive length.
			if (dStop <= dStart || dStop > m_cxSegment.Stop)
			{
				Warn("The stop time must come after the start time and within the segment", m_ctrlStop);
				return;
			}

			if (m_bEdit ? EditClip(dStart, dStop) : AddClip(dStart, dStop))
				DialogResult = DialogResult.OK;
		}

		private bool EditClip(double dStart, double dStop)
		{
			COCCommandArgs	Args = null;

			if (m_cxClip == null)
				return false;

			// The clip record and any supplied designation are changed in memory before Update is
			// sent.
			m_cxClip.StartTime = dStart;
			m_cxClip.StopTime = dStop;
			if (m_xmlDesignation != null)
			{
				m_xmlDesignation.StartTime = dStart;
				m_xmlDesignation.StopTime = dStop;
			}

			Args = SendCommand(EOCCommands.Update, new COCObject(m_cxClip));
			// A null Args counts as failure, so the dialog stays open.
			return (Args != null && Args.Successful);
		}

		private bool AddClip(double dStart, double dStop)
		{
			COCXmlDesignation		xmlDesignation = new COCXmlDesignation();
			COCObject				segmentObject = new COCObject(m_cxSegment);
			COCObject				sourceObject = new COCObject();
			COCObject				presentationObject = null;
			COCCommandParameters	cmdParameters = null;

			xmlDesignation.StartTime = dStart;
			xmlDesignation.StopTime = dStop;
			xmlDesignation.StartTuned = false;
			xmlDesignation.StopTuned = false;
			xmlDesignation.HasText = false;
			xmlDesignation.ScrollText = false;
			// NoScene depends only on whether a presentation was given, so a clip added with a
			// presentation but no CxScene is not flagged.
			xmlDesignation.NoScene = (m_cxPresentation == null);

			sourceObject.XmlDesignation = xmlDesignation;
			segmentObject.SourceObjects.Add(sourceObject);
			// The Add command's return value is ignored. The new record is read back from the
			// source object afterwards, and a null record there is the failure signal.
			SendCommand(EOCCommands.Add, segmentObject, (COCCommandParameters)null);

			if (sourceObject.GetMediaRecord() == null)
			{
				Warn("The clip could not be added");
				return false;
			}
			// m_cxClip now holds the created clip, so the caller can read it through CxClip after
			// the dialog closes.
			m_cxClip = (CCxL3Record)sourceObject.GetMediaRecord();

			if (m_cxPresentation != null)
			{
				presentationObject = new COCObject(m_cxPresentation);
				presentationObject.SourceObjects.Add(new COCObject(m_cxClip));
				cmdParameters = new COCCommandParameters();
				// Without CxScene no Before parameter is sent; with it, InsertBefore picks the
				// side of that scene.
				if (m_cxScene != null)
				{
					presentationObject.SubObjects.Add(new COCObject(m_cxScene));
					cmdParameters.Add(EOCCommandParameters.Before, m_bInsertBefore);
				}
				SendCommand(EOCCommands.Add, presentationObject, cmdParameters);
			}
			// Returns true once the clip exists, whatever the presentation Add reports.
			return true;
		}

		public COCCaseDatabase CaseDatabase
		{
			get { return m_caseDatabase; }
			set { m_caseDatabase = value; }
		}

		/// <summary>True to edit CxClip's extents, false (the default) to add a clip.</summary>
		public bool Edit
		{
			get { return m_bEdit; }
			set { m_bEdit = value; }
		}

		public COCXmlDesignation XmlDesignation
		{
			get { return m_xmlDesignation; }
			set { m_xmlDesignation = value; }
		}

		public CCxL3Record CxClip
		{
			get { return m_cxClip; }
			set { m_cxClip = value; }
		}

		public CCxL2Record CxSegment
		{
			get { return m_cxSegment; }
			set { m_cxSegment = value; }
		}

		public CCxL1Record CxAudioVisual
		{
			get { return m_cxAudioVisual; }
			set { m_cxAudioVisual = value; }
		}

		public CCxL1Record CxPresentation
		{
			get { return m_cxPresentation; }
			set { m_cxPresentation = value; }
		}

		public CCxL2Record CxScene
		{
			get { return m_cxScene; }
			set { m_cxScene = value; }
		}

		public bool InsertBefore
		{
			get { return m_bInsertBefore; }
			set { m_bInsertBefore = value; }
		}

		/// <summary>
		/// Wraps a segment for the combo. Its label reads "record - segment" when the segment has a
		/// parent record, otherwise just the segment text.
		/// </summary>
		private class CItem
		{
			public readonly CCxL2Record Segment;

			public CItem(CCxL2Record cxSegment)
			{
				Segment = cxSegment;
			}

			public override string ToString()
			{
				if (Segment.CxL1 != null)
					return Segment.CxL1.GetText() + " - " + Segment.GetText();
				return Segment.GetText();
			}
		}
	}
}
