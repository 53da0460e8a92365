/*
 * Stand-in for the preferences ActiveX control (OCPrefer, OC_PREFERLib._DOCPrefer), which Mono
 * cannot host. AxOCPrefer holds it as its control. It keeps the control's properties and lists the
 * ActiveX controls (.ocx files) of a folder with their file versions through AxVersion events.
 * Execute is the preferences editor in its plainest form: it lists every value of the settings
 * file (Filename, taken in CaseFolder when relative) by group and key; OK saves the changed
 * values and answers 0, Cancel leaves the file alone and answers 1, as does a file that cannot be
 * read (reported through VelneTecError).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AxOC_PREFERLib;

namespace OC_PREFERLib
{
	public class OCPreferStandIn : _DOCPrefer
	{
		private AxOCPreferEventMulticaster m_events;

		public OCPreferStandIn(AxOCPrefer wrapper)
		{
			m_events = new AxOCPreferEventMulticaster(wrapper);
		}

		public short Execute()
		{
			string strFile = Path.Combine(CaseFolder ?? "", Filename ?? "");
			XmlDocument xmlDocument = new XmlDocument();
			DataGridView ctrlValues = new DataGridView();

			try
			{
				xmlDocument.PreserveWhitespace = true;
				xmlDocument.Load(strFile);
			}
			catch (Exception e)
			{
				m_events.VelneTecError("OCPrefer", "Execute", 1, "Unable to read the settings file " + strFile + ": " + e.Message);
				return 1;
			}

			// One row a value: the key's group, the key (with the attribute when not Value) and the value
			ctrlValues.Dock = DockStyle.Fill;
			ctrlValues.AllowUserToAddRows = false;
			ctrlValues.AllowUserToDeleteRows = false;
			ctrlValues.RowHeadersVisible = false;
			ctrlValues.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			ctrlValues.Columns.Add("Group", "Group");
			ctrlValues.Columns.Add("Setting", "Setting");
			ctrlValues.Columns.Add("Value", "Value");
			ctrlValues.Columns[0].ReadOnly = ctrlValues.Columns[1].ReadOnly = true;
			foreach (XmlAttribute xmlValue in xmlDocument.SelectNodes("/*/Groups/Group/*/@*"))
			{
				XmlElement xmlKey = xmlValue.OwnerElement;
				int iRow = ctrlValues.Rows.Add(((XmlElement)xmlKey.ParentNode).GetAttribute("Name"),
					xmlKey.Name + (xmlValue.Name == "Value" ? "" : "." + xmlValue.Name), xmlValue.Value);
				ctrlValues.Rows[iRow].Tag = xmlValue;
			}

			using (Form form = new Form())
			{
				FlowLayoutPanel ctrlButtons = new FlowLayoutPanel();
				Button ctrlOk = new Button(), ctrlCancel = new Button();

				ctrlOk.Text = "OK";
				ctrlOk.DialogResult = DialogResult.OK;
				ctrlCancel.Text = "Cancel";
				ctrlCancel.DialogResult = DialogResult.Cancel;
				ctrlButtons.Dock = DockStyle.Bottom;
				ctrlButtons.FlowDirection = FlowDirection.RightToLeft;
				ctrlButtons.Height = 34;
				ctrlButtons.Controls.Add(ctrlCancel);
				ctrlButtons.Controls.Add(ctrlOk);
				form.Text = "Case Preferences - " + CaseName;
				form.ClientSize = new System.Drawing.Size(560, 360);
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowInTaskbar = false;
				form.AcceptButton = ctrlOk;
				form.CancelButton = ctrlCancel;
				form.Controls.Add(ctrlValues);
				form.Controls.Add(ctrlButtons);

				// Owned by the window holding the focus, which gets it back after
				if (form.ShowDialog(Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.ContainsFocus)) != DialogResult.OK)
					return 1;

				ctrlValues.EndEdit();
				foreach (DataGridViewRow row in ctrlValues.Rows)
					((XmlAttribute)row.Tag).Value = Convert.ToString(row.Cells[2].Value);
			}

			xmlDocument.Save(strFile);
			return 0;
		}

		public void EnumAxVersions(string bszAppFolder)
		{
			if (!Directory.Exists(bszAppFolder))
				return;
			foreach (string strFile in Directory.GetFiles(bszAppFolder, "*.ocx"))
			{
				FileVersionInfo info = FileVersionInfo.GetVersionInfo(strFile);
				m_events.AxVersion(Path.GetFileNameWithoutExtension(strFile), (short)info.FileMajorPart, (short)info.FileMinorPart, (short)info.FileBuildPart, (short)info.FilePrivatePart,
					info.FileVersion ?? "", info.ProductVersion ?? "", info.FileDescription ?? "", File.GetLastWriteTime(strFile).ToShortDateString(), "", strFile);
			}
		}

		public string Filename { get; set; }
		public short GroupMask { get; set; }
		public string CaseName { get; set; }
		public string CaseFolder { get; set; }
		public string ComputerName { get; set; }
		public short VerMajor { get; set; }
		public short VerMinor { get; set; }
		public short VerUpdate { get; set; }
		public short VerBuild { get; set; }
		public string VerTextFull { get; set; }
		public string VerTextShort { get; set; }
		public string VerBuildDate { get; set; }
		public string VerName { get; set; }
		public string VerDescription { get; set; }
		public string VerLocation { get; set; }
		public string VerCLSID { get; set; }
		public int VerPacked { get; set; }
	}
}
