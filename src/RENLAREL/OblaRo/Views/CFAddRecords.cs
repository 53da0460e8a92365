/*
 * CFAddRecords: adds media to a presentation or notebook (CxOwner) by barcode. The barcodes the
 * user types (separated by commas, semicolons or spaces) are looked up in the case, and the
 * records found are sent with the Add command on the owner, before or after CxInsert when one is
 * given. Barcodes that match nothing are reported and the dialog stays open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
	public class CFAddRecords : CFOCBase
	{
		private Label		m_ctrlMessage;
		private TextBox		m_ctrlBarcodes;
		private Button		m_ctrlOK;
		private Button		m_ctrlCancel;

		private COCCaseDatabase	m_caseDatabase = null;
		private CCxCaseRecord	m_cxOwner = null;
		private CCxCaseRecord	m_cxInsert = null;
		private bool			m_bInsertBefore = false;

		public CFAddRecords()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_ctrlMessage = new Label();
			m_ctrlBarcodes = new TextBox();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlMessage.Location = new Point(12, 9);
			m_ctrlMessage.Size = new Size(320, 20);
			m_ctrlMessage.Text = "Barcodes to add (separated by commas or spaces):";
			m_ctrlMessage.Name = "m_ctrlMessage";

			m_ctrlBarcodes.Location = new Point(12, 32);
			m_ctrlBarcodes.Size = new Size(320, 60);
			m_ctrlBarcodes.Multiline = true;
			m_ctrlBarcodes.Name = "m_ctrlBarcodes";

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

			CancelButton = m_ctrlCancel;
			ClientSize = new Size(344, 136);
			Controls.Add(m_ctrlMessage);
			Controls.Add(m_ctrlBarcodes);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Add Barcodes";
			Name = "CFAddRecords";
			ResumeLayout(false);
		}

		private void OnOK(object sender, EventArgs e)
		{
			CCxCaseRecords			cxRecords = new CCxCaseRecords();
			ArrayList				aInvalid = new ArrayList();
			COCObject				ownerObject = null;
			COCCommandParameters	cmdParameters = new COCCommandParameters();
			COCCommandArgs			Args = null;

			if (m_caseDatabase == null || m_cxOwner == null)
				return;

			m_caseDatabase.GetRecordsFromBarcodes(m_ctrlBarcodes.Text.Trim(), cxRecords, aInvalid, ",; \t\r\n", true);
			aInvalid.Remove("");
			if (aInvalid.Count > 0)
			{
				Warn("No media was found for: " + string.Join(", ", (string[])aInvalid.ToArray(typeof(string))), m_ctrlBarcodes);
				return;
			}
			if (cxRecords.Count == 0)
			{
				Warn("Enter the barcodes of the media to add", m_ctrlBarcodes);
				return;
			}

			ownerObject = new COCObject(m_cxOwner);
			foreach (CCxCaseRecord cxRecord in cxRecords)
				ownerObject.SourceObjects.Add(new COCObject(cxRecord));
			if (m_cxInsert != null)
			{
				ownerObject.SubObjects.Add(new COCObject(m_cxInsert));
				cmdParameters.Add(EOCCommandParameters.Before, m_bInsertBefore);
			}

			Args = SendCommand(EOCCommands.Add, ownerObject, cmdParameters);
			if (Args != null && Args.Successful)
				DialogResult = DialogResult.OK;
		}

		public COCCaseDatabase CaseDatabase
		{
			get { return m_caseDatabase; }
			set { m_caseDatabase = value; }
		}

		/// <summary>The presentation or notebook the media is added to.</summary>
		public CCxCaseRecord CxOwner
		{
			get { return m_cxOwner; }
			set { m_cxOwner = value; }
		}

		/// <summary>The child of CxOwner to insert next to, or null to append.</summary>
		public CCxCaseRecord CxInsert
		{
			get { return m_cxInsert; }
			set { m_cxInsert = value; }
		}

		public bool InsertBefore
		{
			get { return m_bInsertBefore; }
			set { m_bInsertBefore = value; }
		}
	}
}
