/*
 * CFAddDesignations: picks a deposition, a page:line range and a highlighter. Adding (AddRecords)
 * builds the designations from the deposition's transcript, adds each one under the deposition
 * segment that holds its video (Add command on the segment) and then, for a presentation, adds
 * scenes for them (Add command on the presentation, before or after CxScene when one is given).
 * Editing (AddRecords off, from the video editor) sends EditDesignations for CxScene with the
 * new extents and highlighter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// A modal dialog that either creates designations from a deposition transcript over a
	/// page:line range with one highlighter, or changes the range and highlighter of the
	/// designation behind an existing scene. The caller sets AddRecords, the case database and the
	/// records through the properties. OnLoad fills the deposition and highlighter lists,
	/// prefilling them from CxScene's designation when editing. OnOK parses and checks the range,
	/// then dispatches to AddDesignations or EditDesignation, which both act only through
	/// SendCommand. The dialog closes with OK only when the chosen route reports success.
	/// </summary>
	public class CFAddDesignations : CFOCBase
	{
		private Label		m_ctrlDepositionLabel;
		private ComboBox	m_ctrlDeposition;
		private Label		m_ctrlFirstLabel;
		private TextBox		m_ctrlFirst;
		private Label		m_ctrlLastLabel;
		private TextBox		m_ctrlLast;
		private Label		m_ctrlHighlighterLabel;
		private ComboBox	m_ctrlHighlighter;
		private Button		m_ctrlOK;
		private Button		m_ctrlCancel;

		private COCCaseDatabase	m_caseDatabase = null;
		private CCxL1Record		m_cxDeposition = null;
		private CCxHighlighter	m_cxHighlighter = null;
		private CCxL1Record		m_cxPresentation = null;
		private CCxL2Record		m_cxScene = null;
		private bool			m_bInsertBefore = false;
		private bool			m_bAddRecords = true;

		public CFAddDesignations()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_ctrlDepositionLabel = new Label();
			m_ctrlDeposition = new ComboBox();
			m_ctrlFirstLabel = new Label();
			m_ctrlFirst = new TextBox();
			m_ctrlLastLabel = new Label();
			m_ctrlLast = new TextBox();
			m_ctrlHighlighterLabel = new Label();
			m_ctrlHighlighter = new ComboBox();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlDepositionLabel.Location = new Point(12, 15);
			m_ctrlDepositionLabel.Size = new Size(90, 20);
			m_ctrlDepositionLabel.Text = "Deposition:";
			m_ctrlDeposition.Location = new Point(106, 12);
			m_ctrlDeposition.Size = new Size(226, 21);
			m_ctrlDeposition.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ctrlDeposition.Name = "m_ctrlDeposition";

			m_ctrlFirstLabel.Location = new Point(12, 44);
			m_ctrlFirstLabel.Size = new Size(90, 20);
			m_ctrlFirstLabel.Text = "From (page:line):";
			m_ctrlFirst.Location = new Point(106, 41);
			m_ctrlFirst.Size = new Size(80, 20);
			m_ctrlFirst.Name = "m_ctrlFirst";

			m_ctrlLastLabel.Location = new Point(12, 70);
			m_ctrlLastLabel.Size = new Size(90, 20);
			m_ctrlLastLabel.Text = "To (page:line):";
			m_ctrlLast.Location = new Point(106, 67);
			m_ctrlLast.Size = new Size(80, 20);
			m_ctrlLast.Name = "m_ctrlLast";

			m_ctrlHighlighterLabel.Location = new Point(12, 97);
			m_ctrlHighlighterLabel.Size = new Size(90, 20);
			m_ctrlHighlighterLabel.Text = "Highlighter:";
			m_ctrlHighlighter.Location = new Point(106, 94);
			m_ctrlHighlighter.Size = new Size(226, 21);
			m_ctrlHighlighter.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ctrlHighlighter.Name = "m_ctrlHighlighter";

			m_ctrlOK.Location = new Point(176, 128);
			m_ctrlOK.Size = new Size(76, 24);
			m_ctrlOK.Text = "OK";
			m_ctrlOK.Name = "m_ctrlOK";
			m_ctrlOK.Click += new EventHandler(OnOK);

			m_ctrlCancel.Location = new Point(256, 128);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;
			m_ctrlCancel.Name = "m_ctrlCancel";

			AcceptButton = m_ctrlOK;
			CancelButton = m_ctrlCancel;
			ClientSize = new Size(344, 164);
			Controls.Add(m_ctrlDepositionLabel);
			Controls.Add(m_ctrlDeposition);
			Controls.Add(m_ctrlFirstLabel);
			Controls.Add(m_ctrlFirst);
			Controls.Add(m_ctrlLastLabel);
			Controls.Add(m_ctrlLast);
			Controls.Add(m_ctrlHighlighterLabel);
			Controls.Add(m_ctrlHighlighter);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Designations";
			Name = "CFAddDesignations";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			CCxL3Record		cxDesignation = null;

			base.OnLoad(e);

			Text = m_bAddRecords ? "Add Designations" : "Edit Designation";

			// In edit mode the deposition, extents and highlighter come from the scene's designation
			if (m_bAddRecords == false && m_cxScene != null && (cxDesignation = m_cxScene.GetSource() as CCxL3Record) != null)
			{
				// The deposition is the parent record of the designation's segment. If the
				// designation has no segment, any CxDeposition set by the caller is kept.
				if (cxDesignation.CxL2 != null)
					m_cxDeposition = cxDesignation.CxL2.CxL1;
				if (cxDesignation.GetCxLimit() != null)
				{
					m_ctrlFirst.Text = COCHelper.PGLNToString(cxDesignation.GetCxLimit().FirstPGLN);
					m_ctrlLast.Text = COCHelper.PGLNToString(cxDesignation.GetCxLimit().LastPGLN);
					// A highlighter set by the caller wins over the one stored on the designation.
					if (m_cxHighlighter == null)
						m_cxHighlighter = cxDesignation.GetCxLimit().CxHighlighter;
				}
			}

			m_ctrlDeposition.Items.Clear();
			if (m_caseDatabase != null && m_caseDatabase.CxL1Records != null)
			{
				foreach (CCxL1Record cxL1 in m_caseDatabase.CxL1Records)
				{
					if (cxL1.MediaType == EOCMediaTypes.Deposition)
					{
						m_ctrlDeposition.Items.Add(new CItem(cxL1, cxL1.GetText()));
						// Selection is by reference to m_cxDeposition, so the edited or
						// caller-chosen deposition comes up selected. When it is not in the list,
						// the first deposition is picked below.
						if (object.ReferenceEquals(cxL1, m_cxDeposition))
							m_ctrlDeposition.SelectedIndex = m_ctrlDeposition.Items.Count - 1;
					}
				}
			}
			if (m_ctrlDeposition.SelectedIndex < 0 && m_ctrlDeposition.Items.Count > 0)
				m_ctrlDeposition.SelectedIndex = 0;
			// In edit mode the deposition is shown but locked; only the range and the highlighter
			// can change.
			m_ctrlDeposition.Enabled = m_bAddRecords;

			m_ctrlHighlighter.Items.Clear();
			if (m_caseDatabase != null && m_caseDatabase.CxHighlighters != null)
			{
				foreach (CCxHighlighter cxHighlighter in m_caseDatabase.CxHighlighters)
				{
					m_ctrlHighlighter.Items.Add(new CItem(cxHighlighter, cxHighlighter.Name));
					if (object.ReferenceEquals(cxHighlighter, m_cxHighlighter))
						m_ctrlHighlighter.SelectedIndex = m_ctrlHighlighter.Items.Count - 1;
				}
			}
			// When no highlighter matches, the first one is preselected, so OnOK has a highlighter
			// whenever the case lists any.
			if (m_ctrlHighlighter.SelectedIndex < 0 && m_ctrlHighlighter.Items.Count > 0)
				m_ctrlHighlighter.SelectedIndex = 0;
		}

		/// <summary>
		/// Reads "page:line" (or a bare page) into a PGLN; -1 when it can't be read.
		/// </summary>
		public static long ParsePGLN(string strValue)
		{
			string[]	aParts = (strValue ?? "").Trim().Split(new char[] { ':', '.' });
			long		lPage = 0;
			int			iLine = 0;

			if (aParts.Length < 1 || aParts.Length > 2 || long.TryParse(aParts[0], out lPage) == false)
				return -1;
			if (aParts.Length == 2 && int.TryParse(aParts[1], out iLine) == false)
				return -1;
			return COCHelper.GetPGLN(lPage, iLine);
		}

		private void OnOK(object sender, EventArgs e)
		{
			long	lFirst = ParsePGLN(m_ctrlFirst.Text);
			long	lLast = ParsePGLN(m_ctrlLast.Text);

			// The combo selections replace any caller-set deposition and highlighter before the
			// checks run.
			if (m_ctrlDeposition.SelectedItem != null)
				m_cxDeposition = (CCxL1Record)((CItem)m_ctrlDeposition.SelectedItem).Value;
			if (m_ctrlHighlighter.SelectedItem != null)
				m_cxHighlighter = (CCxHighlighter)((CItem)m_ctrlHighlighter.SelectedItem).Value;

			if (m_cxDeposition == null)
			{
				Warn("Select a deposition", m_ctrlDeposition);
				return;
			}
			// lFirst < 0 covers a first value that failed to parse.
			if (lFirst < 0)
			{
				Warn("Enter the first page:line", m_ctrlFirst);
				return;
			}
			// A last value that failed to parse (-1) is below any accepted first, so it is caught
			// here too. An equal first and last passes as a one-line range.
			if (lLast < lFirst)
			{
				Warn("The last page:line must not come before the first", m_ctrlLast);
				return;
			}

			// The finally block restores the cursor even when a command handler throws.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (m_bAddRecords ? AddDesignations(lFirst, lLast) : EditDesignation(lFirst, lLast))
					DialogResult = DialogResult.OK;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private bool EditDesignation(long lFirst, long lLast)
		{
			COCCommandParameters	cmdParameters = new COCCommandParameters();
			COCCommandArgs			Args = null;

			if (m_cxScene == null)
				return false;

			// The designation is changed through the EditDesignations command in Extents mode,
			// carrying the new first and last PGLN. The highlighter's AutoId is added only when a
			// highlighter is chosen.
			cmdParameters.Add(EOCCommandParameters.Mode, (int)EOCEditDesignationModes.Extents);
			cmdParameters.Add(EOCCommandParameters.FirstPGLN, lFirst);
			cmdParameters.Add(EOCCommandParameters.LastPGLN, lLast);
			if (m_cxHighlighter != null)
				cmdParameters.Add(EOCCommandParameters.Highlighter, m_cxHighlighter.AutoId);

			Args = SendCommand(EOCCommands.EditDesignations, new COCObject(m_cxScene), cmdParameters);
			return (Args != null && Args.Successful);
		}

		private bool AddDesignations(long lFirst, long lLast)
		{
			COCXmlDeposition		xmlDeposition = null;
			COCXmlDesignations		xmlDesignations = new COCXmlDesignations();
			COCObjects				designationObjects = new COCObjects();
			COCObject				segmentObject = null;
			COCObject				sourceObject = null;
			COCObject				presentationObject = null;
			COCCommandParameters	cmdParameters = null;
			CCxL2Record				cxSegment = null;
			long					lVideoId = 0;

			if (m_caseDatabase == null)
				return false;

			// Without transcript data for the deposition nothing can be built, and the dialog
			// stays open with no warning.
			if ((xmlDeposition = m_caseDatabase.GetXmlDeposition(m_cxDeposition, true, true)) == null)
				return false;

			// When no highlighter is chosen, id 0 is passed.
			if (xmlDeposition.CreateDesignations(xmlDesignations, lFirst, lLast, m_cxHighlighter != null ? (int)m_cxHighlighter.AutoId : 0) == false)
			{
				Warn("No transcript lines were found in that range");
				return false;
			}

			// The deposition's segments are filled first so the video match below has segments to
			// search.
			if (m_cxDeposition.CxL2Records.Count == 0)
				m_cxDeposition.Fill();

			// Each designation goes under the segment that plays its video
			foreach (COCXmlDesignation xmlDesignation in xmlDesignations)
			{
				cxSegment = null;
				// VideoID must parse as a number equal to the XMLId of a segment's limit, and the
				// first such segment wins. Designations that match no segment are skipped without
				// a warning, so only the matched ones are added.
				if (long.TryParse(xmlDesignation.VideoID, out lVideoId))
				{
					foreach (CCxL2Record cxL2 in m_cxDeposition.CxL2Records)
					{
						if (cxL2.GetCxLimit() != null && cxL2.GetCxLimit().XMLId == lVideoId)
						{
							cxSegment = cxL2;
							break;
						}
					}
				}
				if (cxSegment == null)
					continue;

				segmentObject = new COCObject(cxSegment);
				sourceObject = new COCObject();
				sourceObject.XmlDesignation = xmlDesignation;
				segmentObject.SourceObjects.Add(sourceObject);

				// Each designation is added by its own command. Only those whose source object
				// comes back holding a media record are collected for the scenes.
				SendCommand(EOCCommands.Add, segmentObject, (COCCommandParameters)null);

				if (sourceObject.GetMediaRecord() != null)
					designationObjects.Add(new COCObject(sourceObject.GetMediaRecord()));
			}

			// A zero count means every designation was unmatched or not created, so no scenes are
			// attempted.
			if (designationObjects.Count == 0)
			{
				Warn("No designations could be added for that range");
				return false;
			}

			// Then the presentation scenes for them
			if (m_cxPresentation != null)
			{
				presentationObject = new COCObject(m_cxPresentation);
				// All created designations go to the presentation in one Add, placed before or
				// after CxScene when it is given.
				presentationObject.SourceObjects = designationObjects;
				cmdParameters = new COCCommandParameters();
				if (m_cxScene != null)
				{
					presentationObject.SubObjects.Add(new COCObject(m_cxScene));
					cmdParameters.Add(EOCCommandParameters.Before, m_bInsertBefore);
				}
				SendCommand(EOCCommands.Add, presentationObject, cmdParameters);
			}
			// Returns true once any designation exists, whatever the presentation Add reports.
			return true;
		}

		public COCCaseDatabase CaseDatabase
		{
			get { return m_caseDatabase; }
			set { m_caseDatabase = value; }
		}

		public CCxL1Record CxDeposition
		{
			get { return m_cxDeposition; }
			set { m_cxDeposition = value; }
		}

		public CCxHighlighter CxHighlighter
		{
			get { return m_cxHighlighter; }
			set { m_cxHighlighter = value; }
		}

		public CCxL1Record CxPresentation
		{
			get { return m_cxPresentation; }
			set { m_cxPresentation = value; }
		}

		/// <summary>The scene to insert next to (adding) or to edit (editing).</summary>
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

		/// <summary>True (the default) to add designations, false to edit CxScene's designation.</summary>
		public bool AddRecords
		{
			get { return m_bAddRecords; }
			set { m_bAddRecords = value; }
		}

		/// <summary>
		/// Pairs a list value, a deposition or a highlighter, with its display text. OnOK casts
		/// Value back according to the combo it came from.
		/// </summary>
		private class CItem
		{
			public readonly object Value;
			private readonly string m_strText;

			public CItem(object O, string strText)
			{
				Value = O;
				m_strText = strText;
			}

			public override string ToString()
			{
				return m_strText;
			}
		}
	}
}
