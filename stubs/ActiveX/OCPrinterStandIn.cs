/*
 * Stand-in for the printing ActiveX control (OCPrinter, oc_printerLib._DOCPrinter), which Mono
 * cannot host. AxOCPrinter holds it as its control. It is a text-file printer: its one printer
 * writes each job into a text file, $TMPDIR/OblaRo_Printer/<job>_<time>.txt, a header line (job,
 * printer, template, copies, flags, barcode font) and then one line a record it was sent, with the
 * visible data fields of the template (from the SettingsFile: name, page ID, barcode graphic as
 * *ID* in the barcode font, page number, "n of total" with the page-total flag, source ID), the
 * file (its full path with the include-path flag) and the visible text fields; cells are tab
 * separated, or boxed with the cell-border flag; a slip sheet line ends each group of records with
 * one barcode when slip sheets are on; copies repeat the set (collated) or each record. A job
 * without a name is named after the media IDs it prints. It raises the printer, template, field
 * and job events through the wrapper's AxOCPrinterEventMulticaster.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Axoc_printerLib;

namespace oc_printerLib
{
	public class OCPrinterStandIn : _DOCPrinter
	{
		private const string PRINTER_NAME = "Text file";
		private const string TEMPLATE_NAME = "One record a line";

		// Job flags, as the print dialog (CFPrinter) sets them
		private const int FLAG_COLLATE = 0x0001;
		private const int FLAG_INCLUDE_PATH = 0x0002;
		private const int FLAG_INCLUDE_PAGE_TOTAL = 0x0004;
		private const int FLAG_PRINT_CELL_BORDER = 0x0008;
		private const int FLAG_PRINT_SLIP_SHEETS = 0x0020;

		private class CTextField
		{
			public string Name;
			public short Visible;
			public short FontSize;
		}

		private class CDataField
		{
			public string Name;
			public short Enabled;
			public short Visible;
		}

		private AxOCPrinterEventMulticaster m_events;
		private bool m_bReady;
		private List<string> m_queue = new List<string>();
		private Dictionary<string, SortedDictionary<int, CDataField>> m_templates = null;
		private string m_strSettingsFile;
		private SortedDictionary<int, CTextField> m_textFields = new SortedDictionary<int, CTextField>();

		public OCPrinterStandIn(AxOCPrinter wrapper)
		{
			m_events = new AxOCPrinterEventMulticaster(wrapper);
			Printer = PRINTER_NAME;
			TemplateName = TEMPLATE_NAME;
			JobName = "";
			Copies = 1;
		}

		public short Initialize()
		{
			m_bReady = true;
			return 0;
		}

		public short Terminate()
		{
			m_bReady = false;
			return 0;
		}

		public sbyte IsReady() { return (sbyte)(m_bReady ? 1 : 0); }

		public short EnumPrinters()
		{
			m_events.FirstPrinter(PRINTER_NAME);
			return 0;
		}

		public string GetDefaultPrinter() { return PRINTER_NAME; }

		// Lists the templates of the SettingsFile; with none there, fails.
		public short EnumTemplates()
		{
			bool bFirst = true;
			foreach (string strTemplate in Templates().Keys)
			{
				if (bFirst) m_events.FirstTemplate(strTemplate); else m_events.NextTemplate(strTemplate);
				bFirst = false;
			}
			return (short)(bFirst ? 1 : 0);
		}

		// Lists the template's data fields, or the text fields given to SetTextFieldProps.
		public short EnumFields(string bszTemplate, short bDataFields)
		{
			bool bFirst = true;
			if (bDataFields != 0)
			{
				foreach (KeyValuePair<int, CDataField> field in DataFields(bszTemplate))
				{
					if (bFirst) m_events.FirstDataField(field.Key, field.Value.Name, "", field.Value.Visible);
					else m_events.NextDataField(field.Key, field.Value.Name, "", field.Value.Visible);
					bFirst = false;
				}
			}
			else
			{
				foreach (KeyValuePair<int, CTextField> field in m_textFields)
				{
					if (bFirst) m_events.FirstTextField(field.Key, field.Value.Name, "", field.Value.Visible, field.Value.FontSize);
					else m_events.NextTextField(field.Key, field.Value.Name, "", field.Value.Visible, field.Value.FontSize);
					bFirst = false;
				}
			}
			return 0;
		}

		public sbyte GetDataFieldEnabled(string bszTemplate, short sIndex)
		{
			CDataField field;
			return (sbyte)(DataFields(bszTemplate).TryGetValue(sIndex, out field) ? field.Enabled : 0);
		}

		public sbyte GetDataFieldVisible(string bszTemplate, short sIndex)
		{
			CDataField field;
			return (sbyte)(DataFields(bszTemplate).TryGetValue(sIndex, out field) ? field.Visible : 0);
		}

		public short SetDataFieldVisible(string bszTemplate, short sIndex, short bVisible)
		{
			CDataField field;
			if (!DataFields(bszTemplate).TryGetValue(sIndex, out field)) return 1;
			field.Visible = bVisible;
			return 0;
		}

		public short SetTextFieldProps(int lId, string bszName, short bVisible, short sFontSize)
		{
			m_textFields[lId] = new CTextField { Name = bszName, Visible = bVisible, FontSize = sFontSize };
			return 0;
		}

		// The text-file printer has no properties to set, so the dialog is never accepted.
		public sbyte SetPrinterProperties(int hWnd) { return 0; }

		public short AddQueue(string bszString)
		{
			m_queue.Add(bszString);
			return 0;
		}

		public short ClearQueue()
		{
			m_queue.Clear();
			return 0;
		}

		public int GetQueueCount() { return m_queue.Count; }

		public short Print()
		{
			try
			{
				string strFolder = Path.Combine(Path.GetTempPath(), "OblaRo_Printer");
				List<Dictionary<string, string>> records = m_queue.Select(ParseRecord).ToList();
				string strJobName = JobName.Length > 0 ? JobName : string.Join(", ", records.Select(r => Value(r, "MI")).Distinct());
				string strJob = string.Concat((strJobName.Length > 0 ? strJobName : "job").Split(Path.GetInvalidFileNameChars()));
				List<string> lines = new List<string>();
				List<string> set = new List<string>();
				Directory.CreateDirectory(strFolder);
				m_events.StartJob(Printer, m_queue.Count, m_queue.Count, 0);
				lines.Add(string.Join("\t", "JOB", strJobName, "PRINTER", Printer, "TEMPLATE", TemplateName, "COPIES", Copies, "FLAGS", PrintJobFlags, "BARCODEFONT", BarcodeFont));
				for (int i = 0; i < records.Count; i++)
				{
					string strLine = FormatRecord(records[i]);
					for (int iCopy = 1; iCopy <= ((PrintJobFlags & FLAG_COLLATE) != 0 ? 1 : Math.Max(1, (int)Copies)); iCopy++)
						set.Add(strLine);
					if ((PrintJobFlags & FLAG_PRINT_SLIP_SHEETS) != 0 && (i == records.Count - 1 || Value(records[i + 1], "BC") != Value(records[i], "BC")))
						set.Add("SLIP SHEET\t" + Value(records[i], "BC"));
				}
				for (int iCopy = 1; iCopy <= ((PrintJobFlags & FLAG_COLLATE) != 0 ? Math.Max(1, (int)Copies) : 1); iCopy++)
					lines.AddRange(set);
				File.WriteAllLines(Path.Combine(strFolder, strJob + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".txt"), lines.ToArray());
				m_events.EndJob(0);
				return 0;
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCPrinter", "Print", 1, ex.Message);
				m_events.EndJob(1);
				return 1;
			}
		}

		// A queued record is KEY=value pairs joined by '~' (BC group barcode, BG barcode, MI media id, PN page
		// number, PC page count, SB source barcode, FN file name, FP folder, NM name, TF<id> text field, ...).
		private static Dictionary<string, string> ParseRecord(string strRecord)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string strPair in strRecord.Split('~'))
			{
				int iEquals = strPair.IndexOf('=');
				if (iEquals > 0) values[strPair.Substring(0, iEquals)] = strPair.Substring(iEquals + 1);
			}
			return values;
		}

		private static string Value(Dictionary<string, string> record, string strKey)
		{
			string strValue;
			return record.TryGetValue(strKey, out strValue) ? strValue : "";
		}

		// One printed line: the template's visible data fields (0 name, 1 page ID, 2 barcode graphic, 3 page
		// number, 4 source ID), the file, then the visible text fields.
		private string FormatRecord(Dictionary<string, string> record)
		{
			List<string> cells = new List<string>();
			string strPage = Value(record, "PN");
			if ((PrintJobFlags & FLAG_INCLUDE_PAGE_TOTAL) != 0 && Value(record, "PC").Length > 0)
				strPage += " of " + Value(record, "PC");
			string[] aValues = { Value(record, "NM"), Value(record, "BG"), "*" + Value(record, "BG") + "*", strPage, Value(record, "SB") };
			foreach (KeyValuePair<int, CDataField> field in DataFields(TemplateName))
				if (field.Value.Visible != 0 && field.Key < aValues.Length)
					cells.Add(field.Value.Name + ": " + aValues[field.Key]);
			cells.Add("File: " + ((PrintJobFlags & FLAG_INCLUDE_PATH) != 0 ? Path.Combine(Value(record, "FP"), Value(record, "FN")) : Value(record, "FN")));
			foreach (KeyValuePair<string, string> text in record.Where(v => v.Key.StartsWith("TF")))
			{
				CTextField field;
				int iId;
				if (int.TryParse(text.Key.Substring(2), out iId) && m_textFields.TryGetValue(iId, out field) && field.Visible != 0)
					cells.Add(field.Name + ": " + text.Value);
			}
			return (PrintJobFlags & FLAG_PRINT_CELL_BORDER) != 0 ? "| " + string.Join(" | ", cells) + " |" : string.Join("\t", cells);
		}

		// The templates of the SettingsFile, each with its data fields by index, read once.
		private Dictionary<string, SortedDictionary<int, CDataField>> Templates()
		{
			if (m_templates != null) return m_templates;
			m_templates = new Dictionary<string, SortedDictionary<int, CDataField>>();
			if (string.IsNullOrEmpty(SettingsFile) || !File.Exists(SettingsFile)) return m_templates;
			XmlDocument xmlSettings = new XmlDocument();
			using (FileStream stream = File.OpenRead(SettingsFile))
				xmlSettings.Load(stream);
			foreach (XmlElement xmlTemplate in xmlSettings.SelectNodes("/oblaroPrinter/templates/template"))
			{
				SortedDictionary<int, CDataField> fields = new SortedDictionary<int, CDataField>();
				foreach (XmlElement xmlField in xmlTemplate.SelectNodes("dataFields/dataField"))
					fields[int.Parse(xmlField.GetAttribute("index"))] = new CDataField { Name = xmlField.GetAttribute("name"),
						Enabled = (short)(xmlField.GetAttribute("enabled") == "true" ? 1 : 0), Visible = (short)(xmlField.GetAttribute("visible") == "true" ? 1 : 0) };
				m_templates[xmlTemplate.GetAttribute("name")] = fields;
			}
			return m_templates;
		}

		private SortedDictionary<int, CDataField> DataFields(string strTemplate)
		{
			SortedDictionary<int, CDataField> fields;
			return Templates().TryGetValue(strTemplate ?? "", out fields) ? fields : new SortedDictionary<int, CDataField>();
		}

		public string Printer { get; set; }
		public string TemplateName { get; set; }
		public string JobName { get; set; }
		public string SettingsFile
		{
			get { return m_strSettingsFile; }
			set { m_strSettingsFile = value; m_templates = null; }
		}
		public string BarcodeFont { get; set; }
		public short Copies { get; set; }
		public int PrintJobFlags { get; set; }
		public uint CalloutFrameColor { get; set; }
	}
}
