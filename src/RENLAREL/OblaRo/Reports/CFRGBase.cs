/*
 * A Windows Forms base class for report boxes. It holds a case database and the user's selections,
 * and resolves an output folder. It builds an XML file path for each record and turns an XML file
 * into a PDF, optionally opening the PDF and deleting the XML. OnLoad calls Exchange(false) and
 * then SetControlStates(true). Subclasses override these, along with Prepare, GetOptions and
 * GetFileSuffix. GetOptions returns null here, so SetOutputFolder and GetFileSpec need a subclass
 * that returns a settings object. Errors go to the event trigger, worded by the format strings
 * that FillFormatter adds.
 */
using System;
using System.IO;
using System.Runtime;
using System.Drawing;
using System.Windows.Forms;

using OCDB = RENLAREL.OblaRo.Database;
using OCBox = RENLAREL.OblaRo.Boxes;
using OCCSLib = RENLAREL.OblaRo.CSLib;
using OCWin = RENLAREL.Win32;

namespace RENLAREL.OblaRo.Reports
{
	/// <summary>
	/// Summary description for CFRGBase.
	/// </summary>
	public class CFRGBase : OCBox.CFOCBase
	{
		/// <summary>
		/// Each code is an index into m_errFormatter.FormatStrings, so it must match the position
		/// of its string as added in FillFormatter after base.FillFormatter has added its own.
		/// </summary>
		protected const int EF_RGBASE_SET_OUTPUT_FOLDER_EX	= 8;
		protected const int EF_RGBASE_CREATE_PDF_REPORT_EX	= EF_RGBASE_SET_OUTPUT_FOLDER_EX + 1;
		protected const int EF_RGBASE_UNUSED_3						= EF_RGBASE_CREATE_PDF_REPORT_EX + 1;
		protected const int EF_RGBASE_UNUSED_4						= EF_RGBASE_UNUSED_3 + 1;
		protected const int EF_RGBASE_UNUSED_5						= EF_RGBASE_UNUSED_4 + 1;
		protected const int EF_RGBASE_UNUSED_6						= EF_RGBASE_UNUSED_5 + 1;
		protected const int EF_RGBASE_UNUSED_7						= EF_RGBASE_UNUSED_6 + 1;
		protected const int EF_RGBASE_UNUSED_8						= EF_RGBASE_UNUSED_7 + 1;
		/// <summary>
		/// MAX equals the last reserved code, 15, so derived boxes can number their codes from it.
		/// </summary>
		protected const int EF_RGBASE_MAX									= EF_RGBASE_UNUSED_8;

		protected OCDB.COCCaseDatabase	m_caseDatabase = null;
		protected OCCSLib.COCObjects		m_userSelections = null; // these selections to be output

		//--------------------------------------------
		// CFRGBase - constructor
		//--------------------------------------------
		public CFRGBase()
		{
			// Names the event trigger that SetOutputFolder and CreatePDFReport fire their errors
			// through.
			m_sysEventTrigger.Name = "RGBase";
		} // CFRGBase - constructor
		
		//--------------------------------------------
		// Prepare
		//--------------------------------------------
		public virtual bool Prepare()
		{
			// The base box has nothing to prepare and always reports success.
			return true;
		} // Prepare

		//--------------------------------------------
		// GetDefaultOutputFolder
		//--------------------------------------------
		public virtual string GetDefaultOutputFolder()
		{
			string strFolder = "";
			
			// A database Folder of "d:\cases" gives "d:\cases\_reports". No database, or an empty
			// Folder, gives "c:\_reports".
			if (m_caseDatabase != null)
				strFolder = m_caseDatabase.Folder;

			if (strFolder.Length == 0)
				strFolder = "c:\\";

			else if (!strFolder.EndsWith("\\"))
				strFolder += "\\";

			strFolder += "_reports";

			return strFolder;
		} // GetDefaultOutputFolder

		//--------------------------------------------
		// OnLoad
		//--------------------------------------------
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// transfer data into the prompt controls
			//	NOTE: this can only be done once the box window is
			//				loaded since it causes the controls to be
			//				instantiated and created...
			//
			Exchange(false);

			// Runs after Exchange has filled the controls, so subclasses can enable or disable
			// controls for the loaded values.
			SetControlStates(true);
		} // OnLoad

		//--------------------------------------------
		// Exchange
		//--------------------------------------------
		protected virtual bool Exchange(bool bSetMembers)
		{
			// The base box has no controls to exchange and returns false.
			return false;
		} // Exchange

		//--------------------------------------------
		// SetControlStates
		//--------------------------------------------
		protected virtual void SetControlStates(bool bLoading)
		{
		} // SetControlStates

		//--------------------------------------------
		// GetOptions
		//--------------------------------------------
		protected virtual OCCSLib.COCBaseReportSettings GetOptions()
		{
			// The base box has no settings object, so callers that dereference the result need an
			// override.
			return null;
		} // GetOptions

		//--------------------------------------------
		// SetOutputFolder
		//--------------------------------------------
		protected virtual bool SetOutputFolder(string strFolder, bool bValidate)
		{
			bool bOK = false;

			try
			{
				// if empty use the default
				//
				if (strFolder.Length == 0)
					strFolder = GetDefaultOutputFolder();

				// Creation is tried only when bValidate is set, and a failed CreateDirectory is
				// swallowed. Success is judged by whether the folder exists afterwards. Without
				// validation, the path is accepted as given.
				if (bValidate && !Directory.Exists(strFolder))
				{
					try
					{
						Directory.CreateDirectory(strFolder);
					}
					catch
					{
					}
					bOK = Directory.Exists(strFolder);
				}
				else
					bOK = true;
				
				// Only an accepted folder is stored; otherwise the user is warned and the previous
				// OutputFolder stays. A null strFolder throws on Length and is reported through
				// code 8, returning false.
				if (bOK)
					GetOptions().OutputFolder = strFolder;

				else
					Warn("Unable to create the output folder:\n\n" + strFolder);
			}
			catch (Exception exc)
			{
				m_sysEventTrigger.FireError(this, "SetOutputFolder", m_errFormatter.Message(EF_RGBASE_SET_OUTPUT_FOLDER_EX, strFolder), exc);
			}
			finally
			{
			}
			return bOK;
		} // SetOutputFolder

		//--------------------------------------------
		// CreatePDFReport
		//--------------------------------------------
		protected virtual bool CreatePDFReport(string strXMLFileSpec, OCPDFReport.PDFType eType)
		{
			OCPDFReport oReport = null;

			bool bOK = false;

			try
			{
				oReport = new OCPDFReport();
			
				oReport.XMLFilename = strXMLFileSpec;
				// The PDF sits beside the XML with the same name, so "d:\out\a.xml" becomes
				// "d:\out\a.pdf".
				oReport.PDFFilename = Path.ChangeExtension(strXMLFileSpec, "pdf");
				oReport.PdfType = eType;
				oReport.CreateReport();

				// The viewer opens only when a settings object exists and asks for it; the shell
				// "open" verb uses the default PDF handler.
				if (GetOptions() != null && GetOptions().OpenViewer)
				{
					try
					{
						OCWin.Shell.ShellExecute(this.Handle, "open", oReport.PDFFilename, "", "", (int)OCWin.Shell.ShowCommands.SW_NORMAL);
					}
					catch
					{
						// don't bother
						//
						Warn("Unable to open the viewer for " + oReport.PDFFilename);
					}
				}

				// get rid of the XML file if not wanted
				//
				if (AppSettings != null && !AppSettings.SaveReportsXML)
				{
					// The XML is kept only when the application settings ask for it. A failed
					// delete is ignored.
					try
					{
						File.Delete(strXMLFileSpec);
					}
					catch
					{
						// don't bother
					}
				}
				// The result depends only on CreateReport finishing without an exception; viewer
				// and delete failures do not change it.
				bOK = true;
			}
			catch (Exception exc)
			{
				m_sysEventTrigger.FireError(this, "CreatePDFReport", m_errFormatter.Message(EF_RGBASE_CREATE_PDF_REPORT_EX, eType, strXMLFileSpec), exc);
			}
			finally
			{
			}
			return bOK;
		} // CreatePDFReport

		//--------------------------------------------
		// GetFileSpec
		//--------------------------------------------
		protected virtual string GetFileSpec(OCDB.CCxL1Record cxOwner)
		{
			string strFile = "";
			string strFolder = "";
			string strSuffix = "";

			// For unknown media, the name is Name, or MediaId if Name is empty. Otherwise it is
			// MediaId, plus " - Name" when Name is given: MediaId "M1" and Name "Disk" give "M1 -
			// Disk", and a suffix "S" then gives "M1 - Disk - S".
			if (cxOwner.MediaType == OCCSLib.EOCMediaTypes.Unknown)
				strFile = cxOwner.Name.Length > 0 ? cxOwner.Name : cxOwner.MediaId;

			else
			{
				strFile = cxOwner.MediaId;
				if (cxOwner.Name.Length > 0)
					strFile += " - " + cxOwner.Name;
			}

			// add a suffix, if provided
			//
			strSuffix = GetFileSuffix(cxOwner);
			if (strSuffix.Length > 0)
				strFile += " - " + strSuffix;

			strFolder = GetOptions().OutputFolder;

			// An empty OutputFolder leaves a bare file name, which resolves against the current
			// directory.
			if (strFolder.Length > 0 && !strFolder.EndsWith("\\"))
				strFolder += "\\";

			// Only the file name is passed to CleanFilename; the folder part is added unchanged.
			strFolder += OCCSLib.COCHelper.CleanFilename(strFile, false);
			strFolder += ".xml";

			return strFolder;
		}

		/// <summary>
		/// The default adds no suffix; overrides can return one to tell apart several reports for
		/// the same record.
		/// </summary>
		protected virtual string GetFileSuffix(OCDB.CCxL1Record cxOwner)
		{
			return "";
		}
		//--------------------------------------------
		// GetLogoFileSpec
		//--------------------------------------------
		public virtual string GetLogoFileSpec()
		{
			string strFile = "";

			// The logo is looked for in the application folder under a fixed file name.
			strFile = string.Format("{0}\\{1}", OCCSLib.COCHelper.GetApplicationFolder(), "oblaro_reports_logo.png");
			
			return strFile;
		} // GetLogoFileSpec

		//--------------------------------------------
		// InitializeComponent
		//--------------------------------------------
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CFRGBase
			// 
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Name = "CFRGBase";
			this.ResumeLayout(false);
		} // InitializeComponent

		//--------------------------------------------
		// FillFormatter
		//--------------------------------------------
		protected override void FillFormatter()
		{
			base.FillFormatter();

			if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				// %1 receives the folder path. In the next string, %1 is the PDF type and %2 is
				// the XML path, in the order CreatePDFReport passes them.
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the output folder: path = %1");									// 8	EF_RGBASE_SET_OUTPUT_FOLDER_EX
				m_errFormatter.FormatStrings.Add("Exception creating PDF report: %1 - %2");																					// 9	EF_RGBASE_CREATE_PDF_REPORT_EX
				// Placeholder strings keep the reserved codes 10 to 15 lined up with their
				// indexes.
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF3");																																						// 10 EF_RGBASE_UNUSED_3
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF4");																																						// 11 EF_RGBASE_UNUSED_4
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF5");																																						// 12 EF_RGBASE_UNUSED_5
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF6");																																						// 13 EF_RGBASE_UNUSED_6
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF7");																																						// 14 EF_RGBASE_UNUSED_7
				m_errFormatter.FormatStrings.Add("CFRGBase Unused EF8");																																						// 15 EF_RGBASE_UNUSED_8
			} // if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
		} // FillFormatter

		//--------------------------------------------
		// properties
		//--------------------------------------------
		public OCDB.COCCaseDatabase CaseDatabase
		{
			get {	return m_caseDatabase;	}
			set {	m_caseDatabase = value; }
		}

		/// <summary>
		/// Assigned by the caller for subclasses to output; this class does not read it itself.
		/// </summary>
		public OCCSLib.COCObjects UserSelections
		{
			get {	return m_userSelections;	}
			set {	m_userSelections = value; }
		}
	}
} // namespace RENLAREL.OblaRo.Reports
