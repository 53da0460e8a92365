/*
 * CFSplitDepoRun: splits a depo run into new depo runs. With AutoAdvance, a new run starts after
 * each scene that stops (does not auto-advance); with All, every scene becomes its own run. The
 * new runs are named after the original with a running suffix and hold scenes with the same
 * sources and advance settings; the original run is left as it is. SplitDepoRuns lists the new
 * runs for the media bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFSplitDepoRun : CFOCBase
	{
		private Label		m_ctrlMessage;
		private RadioButton	m_ctrlAutoAdvance;
		private RadioButton	m_ctrlAll;
		private Button		m_ctrlOK;
		private Button		m_ctrlCancel;

		private COCCaseDatabase		m_caseDatabase = null;
		private CCxL1Record			m_cxDepoRun = null;
		private List<CCxL1Record>	m_aSplitDepoRuns = new List<CCxL1Record>();

		public CFSplitDepoRun(COCCaseDatabase caseDatabase, CCxL1Record cxDepoRun)
		{
			m_caseDatabase = caseDatabase;
			m_cxDepoRun = cxDepoRun;
			InitializeComponent();
			if (m_cxDepoRun != null)
				m_ctrlMessage.Text = string.Format("Split {0} into new depo runs:", m_cxDepoRun.MediaId);
		}

		private void InitializeComponent()
		{
			m_ctrlMessage = new Label();
			m_ctrlAutoAdvance = new RadioButton();
			m_ctrlAll = new RadioButton();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlMessage.Location = new Point(12, 9);
			m_ctrlMessage.Size = new Size(300, 20);
			m_ctrlMessage.Name = "m_ctrlMessage";

			m_ctrlAutoAdvance.Location = new Point(24, 34);
			m_ctrlAutoAdvance.Size = new Size(288, 20);
			m_ctrlAutoAdvance.Text = "After each scene that does not auto-advance";
			m_ctrlAutoAdvance.Checked = true;
			m_ctrlAutoAdvance.Name = "m_ctrlAutoAdvance";

			m_ctrlAll.Location = new Point(24, 58);
			m_ctrlAll.Size = new Size(288, 20);
			m_ctrlAll.Text = "After every scene";
			m_ctrlAll.Name = "m_ctrlAll";

			m_ctrlOK.Location = new Point(156, 90);
			m_ctrlOK.Size = new Size(76, 24);
			m_ctrlOK.Text = "OK";
			m_ctrlOK.Name = "m_ctrlOK";
			m_ctrlOK.Click += new EventHandler(OnOK);

			m_ctrlCancel.Location = new Point(236, 90);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;
			m_ctrlCancel.Name = "m_ctrlCancel";

			AcceptButton = m_ctrlOK;
			CancelButton = m_ctrlCancel;
			ClientSize = new Size(324, 126);
			Controls.Add(m_ctrlMessage);
			Controls.Add(m_ctrlAutoAdvance);
			Controls.Add(m_ctrlAll);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Split Depo Run";
			Name = "CFSplitDepoRun";
			ResumeLayout(false);
		}

		/// <summary>
		/// Splits the run. Returns the number of runs created.
		/// </summary>
		public int Split(EOCDepoRunSplitMode eMode)
		{
			List<CCxL2Record>	aGroup = new List<CCxL2Record>();
			int					iGroup = 0;

			m_aSplitDepoRuns.Clear();
			if (m_caseDatabase == null || m_cxDepoRun == null)
				return 0;

			if (m_cxDepoRun.CxL2Records.Count == 0)
				m_cxDepoRun.Fill();

			foreach (CCxL2Record cxScene in m_cxDepoRun.CxL2Records)
			{
				aGroup.Add(cxScene);

				// In a depo run a set AutoAdvance flag marks a scene that stops
				if (eMode == EOCDepoRunSplitMode.All || cxScene.AutoAdvance == true)
				{
					if (AddDepoRun(aGroup, ++iGroup) == false)
						return m_aSplitDepoRuns.Count;
					aGroup.Clear();
				}
			}
			if (aGroup.Count > 0)
				AddDepoRun(aGroup, ++iGroup);

			return m_aSplitDepoRuns.Count;
		}

		private bool AddDepoRun(List<CCxL2Record> aScenes, int iGroup)
		{
			CCxL1Record		cxNewRun = null;
			COCObjects		sourceObjects = new COCObjects();
			COCObjects		sceneObjects = new COCObjects();
			COCObject		sourceObject = null;
			string			strId = "";

			for (int i = iGroup; i < iGroup + 1000; i++)
			{
				strId = string.Format("{0}-{1}", m_cxDepoRun.MediaId, i);
				if (m_caseDatabase.CxL1Records.Find(strId) == null)
					break;
			}

			if ((cxNewRun = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, strId, m_cxDepoRun.Name, EOCPresentationTypes.DepoRun)) == null)
				return false;

			foreach (CCxL2Record cxScene in aScenes)
			{
				sourceObject = new COCObject(cxScene);
				sourceObject.XmlScene = new COCXmlScene();
				sourceObject.XmlScene.AutoAdvance = cxScene.AutoAdvance;
				sourceObject.XmlScene.WaitSeconds = cxScene.WaitSeconds;
				sourceObjects.Add(sourceObject);
			}
			m_caseDatabase.InsertScenes(cxNewRun, sourceObjects, sceneObjects, null, null);

			m_aSplitDepoRuns.Add(cxNewRun);
			return true;
		}

		private void OnOK(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			Split(m_ctrlAll.Checked ? EOCDepoRunSplitMode.All : EOCDepoRunSplitMode.AutoAdvance);
			Cursor.Current = Cursors.Default;

			DialogResult = (m_aSplitDepoRuns.Count > 0) ? DialogResult.OK : DialogResult.Cancel;
		}

		/// <summary>The depo runs created by the split.</summary>
		public List<CCxL1Record> SplitDepoRuns
		{
			get { return m_aSplitDepoRuns; }
		}
	}
}
