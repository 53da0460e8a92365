/*
 * Stand-in for the printing ActiveX control (OCPrinter, oc_printerLib._DOCPrinter), which Mono
 * cannot host. AxOCPrinter holds it as its control. It is a text-file printer: its one printer and
 * one template write each job into a text file, $TMPDIR/OblaRo_Printer/<job>_<time>.txt, a header
 * line (job, printer, template, copies, flags) and then what it was sent, one record a line. It
 * keeps the job settings, the queue and the data and text field settings, and raises the printer,
 * template, field and job events through the wrapper's AxOCPrinterEventMulticaster.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Axoc_printerLib;

namespace oc_printerLib
{
	public class OCPrinterStandIn : _DOCPrinter
	{
		private const string PRINTER_NAME = "Text file";
		private const string TEMPLATE_NAME = "One record a line";

		private class CTextField
		{
			public string Name;
			public short Visible;
			public short FontSize;
		}

		private AxOCPrinterEventMulticaster m_events;
		private bool m_bReady;
		private List<string> m_queue = new List<string>();
		private Dictionary<string, short> m_dataFieldsVisible = new Dictionary<string, short>();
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

		public short EnumTemplates()
		{
			m_events.FirstTemplate(TEMPLATE_NAME);
			return 0;
		}

		// Lists the data fields set visible or hidden, or the text fields given to SetTextFieldProps.
		public short EnumFields(string bszTemplate, short bDataFields)
		{
			bool bFirst = true;
			if (bDataFields != 0)
			{
				foreach (KeyValuePair<string, short> field in m_dataFieldsVisible.Where(f => f.Key.StartsWith(bszTemplate + "\t")))
				{
					int iIndex = int.Parse(field.Key.Substring(bszTemplate.Length + 1));
					if (bFirst) m_events.FirstDataField(iIndex, "", "", field.Value); else m_events.NextDataField(iIndex, "", "", field.Value);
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

		public sbyte GetDataFieldEnabled(string bszTemplate, short sIndex) { return 1; }

		public sbyte GetDataFieldVisible(string bszTemplate, short sIndex)
		{
			short bVisible;
			return (sbyte)(m_dataFieldsVisible.TryGetValue(bszTemplate + "\t" + sIndex, out bVisible) ? bVisible : 1);
		}

		public short SetDataFieldVisible(string bszTemplate, short sIndex, short bVisible)
		{
			m_dataFieldsVisible[bszTemplate + "\t" + sIndex] = bVisible;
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
				string strJob = string.Concat((JobName.Length > 0 ? JobName : "job").Split(Path.GetInvalidFileNameChars()));
				Directory.CreateDirectory(strFolder);
				m_events.StartJob(Printer, m_queue.Count, m_queue.Count, 0);
				List<string> lines = new List<string>();
				lines.Add(string.Join("\t", "JOB", JobName, "PRINTER", Printer, "TEMPLATE", TemplateName, "COPIES", Copies, "FLAGS", PrintJobFlags));
				lines.AddRange(m_queue);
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

		public string Printer { get; set; }
		public string TemplateName { get; set; }
		public string JobName { get; set; }
		public string SettingsFile { get; set; }
		public string BarcodeFont { get; set; }
		public short Copies { get; set; }
		public int PrintJobFlags { get; set; }
		public uint CalloutFrameColor { get; set; }
	}
}
