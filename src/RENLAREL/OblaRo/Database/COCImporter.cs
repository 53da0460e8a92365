/*
 * Imports case data into a COCCaseDatabase from tab-delimited ASCII files, comma-separated
 * annotation files, XML presentations or designations, and XML notebooks. A caller runs Prepare to
 * reset state and pick the format, optionally SetTarget, then GetSourceFiles, then Import. Import
 * shows the format's settings dialog and starts a worker thread on ImportThreadProc, while the
 * CFImportStatus form is shown modally on the calling thread. The worker opens each file, hands it
 * to a per-format routine and collects objects in m_pendingObjects, which ProcessPendingRecords
 * writes to the database. Problems are reported as messages on the status form instead of being
 * thrown, and the worker updates that form through Invoke.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Text;


using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.Win32;
using RENLAREL.OblaRo.Boxes;


namespace RENLAREL.OblaRo.Database
{
	public class COCImporter
	{
		/// <summary>
		/// The constants run from 0 to 46 in the same order in which FillFormatter appends its 47
		/// format strings, so each value lines up with the message at that position. Adding,
		/// removing or reordering either list breaks that pairing for every later entry. Names
		/// ending in _EX pair with the "Exception raised while ..." texts used in catch blocks.
		/// </summary>
		const int EF_PREPARE_EX				= 0;
		const int EF_GET_SOURCE_FILES_EX	= 1;
		const int EF_IMPORT_EX				= 2;
		const int EF_CREATE_STATUS_FORM_EX	= 3;

		const int EF_FILE_NOT_FOUND			= 4;
		const int EF_OPEN_FILE_FAILED		= 5;
		const int EF_IMPORT_FILE_FAILED		= 6;
		const int EF_BAD_DESIGNATION_DESCRIPTOR = 7;

		const int EF_INVALID_MEDIA_ID		= 8;			

		const int EF_BAD_DEPOSITION_ID		= 9;		
		const int EF_NO_DEPOSITION_SPECIFIED = 10;			

		const int EF_BAD_HIGHLIGHTER_ID		= 11;

		const int EF_START_LINE_OUT_OF_RANGE = 12;
		const int EF_STOP_LINE_OUT_OF_RANGE = 13;
		const int EF_DESIGNATION_EXTENTS_REVERSED = 14;

		const int EF_CREATE_XML_DESIGNATIONS = 15;
		const int EF_BAD_DEPOSITION_VIDEO_ID = 16;

		const int EF_SPLIT_IMPORT_ID_EX		= 17;
		const int EF_UPDATE_EX				= 18;
		const int EF_CREATE_BACKUP_EX		= 19;
		const int EF_CREATE_BACKUP_FAILED	= 20;
		const int EF_UPDATE_NOTEBOOK_ENTRIES_EX	= 21;
		const int EF_CREATE_XML_SCENES_FAILED	= 22;
		const int EF_NO_XML_SCENES			= 23;
		const int EF_IMPORT_XML_SCENE_EX	= 24;
		const int EF_XML_NO_SOURCE_ID		= 25;
		const int EF_XML_SOURCE_NOT_FOUND	= 26;
		const int EF_GET_XML_L1_EX			= 27;
		const int EF_GET_CX_SEGMENT_EX		= 28;
		const int EF_XML_DESIGNATION_NOT_FOUND = 29;
		const int EF_XML_L1_SOURCE_NOT_FOUND = 30;
		const int EF_XML_L2_VIDEO_NOT_FOUND	= 31;
		const int EF_ADD_SOURCE_DEPOSITION_EX = 32;
		const int EF_XML_SAVE_DEPOSITION_FAILED	= 33;
		const int EF_REPLACE_PRESENTATION_EX	= 34;

		const int EF_NO_XML_NOTEBOOKS	        = 35;
		const int EF_CLIP_START_INVALID	        = 36;
		const int EF_CLIP_STOP_INVALID	        = 37;
		const int EF_CLIP_EXTENTS_REVERSED	    = 38;
		const int EF_NO_MEDIA_ID	            = 39;

		const int EF_IMPORT_XML_DESIGNATION_EX = 40;
		const int EF_IMPORT_XML_TREATMENT_EX   = 41;
		const int EF_IMPORT_XML_TREATMENT_NO_PAGE   = 42;
		const int EF_IMPORT_XML_TREATMENT_INVALID_PAGE   = 43;
		const int EF_LINK_SOURCE_NOT_FOUND   = 44;

		const int EF_SAVE_TREATMENT_DATA_EX   = 45;
		const int EF_CREATE_TREATMENT_FOLDER_FAIL   = 46;


		/// <summary>
		/// The settings dialogs, the status form and each loaded COCXmlPresentation pass their own
		/// triggers to Attach on this one. Public and private methods call FireError on it only for
		/// exceptions caught at the top level of GetSourceFiles, Prepare, Import and
		/// CreateStatusForm.
		/// </summary>
		protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
		protected COCMessageFormatter m_errFormatter = new COCMessageFormatter();
		/// <summary>
		/// Supplied through ImportSettings by the caller and never created here. Parse,
		/// ImportAsciiScene, IsAsciiClip and ImportXmlPresentation read it without a null check, so
		/// it has to be set before Import runs for those formats.
		/// </summary>
		protected COCImportSettings m_importSettings				= null;

		private COCCaseDatabase m_caseDatabase						= null;
		private COCNotebookManager m_notebooksManager				= null;
		private EOCImportFormats m_eFormat							= EOCImportFormats.Unknown;
		/// <summary>
		/// Replaced on every Import by CreateStatusForm and disposed by Initialize(true). Calls
		/// from the worker thread reach it only through Invoke, whenever InvokeRequired is true.
		/// </summary>
		private CFImportStatus m_wndStatusForm						= null;
		
		/// <summary>
		/// Only one of m_streamReader, m_xmlPresentation and m_xmlNotebook is open for a given
		/// file, chosen by Format in OpenStream. CloseStream releases all three.
		/// </summary>
		private StreamReader m_streamReader							= null;
		private string[] m_aSourceFiles								= null;
		private string m_strSourceFolder							= "";
		private CGarteLixResults m_dbResults							= null;
		private COCXmlDeposition m_xmlDeposition 					= null;
		private COCXmlPresentation m_xmlPresentation				= null;
		private COCXmlNotebook m_xmlNotebook						= null;

		/// <summary>
		/// Set by AddParent when an XML import finds an existing presentation with the same media
		/// id while UpdatePresentations is on. SetPendingOwner then passes it to Replace, which
		/// moves the old media id onto the newly created record.
		/// </summary>
		private CCxL1Record m_cxXmlOriginal							= null;
		/// <summary>
		/// Owner and InsertAt come from SetTarget. ImportXmlNotebook uses them as the notebook
		/// parent and insertion point. In merge mode SetPendingOwner uses them as the record that
		/// receives all pending objects.
		/// </summary>
		private CCxBaseRecord m_cxOwner								= null;
		private CCxBaseRecord m_cxInsertAt							= null;
		/// <summary>
		/// The deposition last resolved by SetDeposition. It stays set from line to line, so
		/// designations that carry no deposition id use it. Initialize(false) clears it after each
		/// source file.
		/// </summary>
		private CCxL1Record m_cxDeposition							= null;
		/// <summary>
		/// The highlighter last resolved by SetHighlighter. Its AutoId fills in lines that give no
		/// highlighter id, and it remains the fallback when a later id cannot be found.
		/// </summary>
		private CCxHighlighter m_cxHighlighter						= null;
		/// <summary>
		/// A designation held back because CanMerge said the following line might still extend it.
		/// It is written out as soon as a new media id, a deposition pointer, a clip or a
		/// designation that cannot be merged arrives, and at the end of each file.
		/// </summary>
		private COCAsciiDesignation m_lastDesignation				= null;
		/// <summary>
		/// Carries the deposition and highlighter ids from lines without data fields forward to the
		/// next line that has data. It is reset to null once that data line has been imported.
		/// </summary>
		private COCAsciiLine m_lastAsciiLine						= null;

		private string m_strLine										= "";
		/// <summary>
		/// Objects collected from one file, or from all files when MergeSource is set, until
		/// ProcessPendingRecords writes them. Initialize(false) does not clear it, which is what
		/// lets a merged import gather objects across several files.
		/// </summary>
		private COCObjects m_pendingObjects							= new COCObjects();
		private string m_strFileSpec								= "";
		/// <summary>
		/// A media id read from an ASCII line, or the file name for the TextMapDepoRun format.
		/// SetPendingOwner uses it as the id of the parent presentation and then empties it. When
		/// it is empty, the file name is used instead.
		/// </summary>
		private string m_strPendingParentID							= "";
		private string m_strDisplayType								= "";

		private bool m_bAllowMultiple							= false;
		private bool m_bInsertBefore							= false;
		private bool m_bCancelled								= false;
		private bool m_bMergeSource								= false;

		/// <summary>
		/// Index of the file being imported, or -1 outside the worker loop. Import routines compare
		/// it with the array's upper bound to find the last file, which is when a merged import
		/// writes its pending objects.
		/// </summary>
		private int m_iSourceIndex								= -1;
		private int m_iLineNumber								= 0;


		/// <summary>
		/// Default parsing values. Prepare replaces them for each format, and the ASCII, TextMap,
		/// name and Bates settings dialogs can replace them again in Import.
		/// </summary>
		private string m_strDelimiters = "\t";
		private string m_strCommentCharacters = "";

		/// <summary>
		/// Copied from the settings by GetBatesSettings. They are read when numbers are assigned
		/// per line in ImportAscii and again when ProcessPendingRecords extends numbering to later
		/// pages.
		/// </summary>
		private bool   m_batesAssignToEnd							= false;
		private bool   m_batesSkipExisting							= false;

		public COCImporter()
		{
			// The message strings must exist before any error can be formatted, so they are filled
			// in here rather than when the first import starts.
			FillFormatter();

			m_sysEventTrigger.Name = "Importer";
		}//COCImporter()

		/// <summary>
		/// Returns true only when the user picks at least one file. A cancelled dialog or an
		/// exception returns false and leaves m_aSourceFiles null, because the list is cleared
		/// first. Prepare clears the list too, so Prepare must run before this method.
		/// </summary>
		public bool GetSourceFiles()
		{
			OpenFileDialog wndFile	= null;

			m_aSourceFiles = null;
			m_iSourceIndex = -1;

			try
			{
				wndFile = new OpenFileDialog();

				wndFile.CheckFileExists = true;
				wndFile.CheckPathExists = true;
				wndFile.Multiselect = m_bAllowMultiple;
				if (m_eFormat == EOCImportFormats.XMLPresentation)
				{
					wndFile.Filter = "XML Presentations (*.xml)|*.xml" +
						"|All Files (*.*)|*.*";
				}
				else if (m_eFormat == EOCImportFormats.XMLDepoRun)
				{
					wndFile.Filter = "XML Designations (*.xml)|*.xml" +
						"|All Files (*.*)|*.*";
				}
				else if (m_eFormat == EOCImportFormats.XMLNotebook)
				{
					wndFile.Filter = COCXmlNotebook.GetFilter(true);
				}
				else if (m_eFormat == EOCImportFormats.TextMapDepoRun)
				{
					wndFile.Filter = "TextMap Annotation Files (*.csv)|*.csv" +
						"|All Files (*.*)|*.*";
				}
				else
				{
					wndFile.Filter = "Ascii Files (*.txt)|*.txt" +
						"|All Files (*.*)|*.*";
				}
				if (m_bAllowMultiple)
					wndFile.Title = "Select " + m_strDisplayType + " File(s)";
				else
					wndFile.Title = "Select " + m_strDisplayType + " File";

				if (m_strSourceFolder.Length > 0)
					wndFile.InitialDirectory = m_strSourceFolder;

				if (wndFile.ShowDialog() == DialogResult.Cancel)
				{
					return false;
				}

				// GetUpperBound(0) is -1 for an empty array, so this test means at least one file
				// was chosen.
				if (wndFile.FileNames != null && wndFile.FileNames.GetUpperBound(0) >= 0)
				{
					m_aSourceFiles = wndFile.FileNames;

					try
					{
						// The folder of the first selected file becomes the starting folder for
						// the next dialog. A path that Path cannot parse keeps the previous
						// folder.
						m_strSourceFolder = Path.GetDirectoryName( m_aSourceFiles[0] );
					}
					catch
					{
					}
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "GetSourceFiles", m_errFormatter.Message(EF_GET_SOURCE_FILES_EX), ex);
			}

			return (m_aSourceFiles != null);
		}//GetSourceFiles()

		/// <summary>
		/// Always starts with a full reset, then reads ImportFormat, Before and Merge from the
		/// parameters. A null parameter set leaves Format as Unknown, which also disables
		/// multi-select. The format switch runs even after an exception, so the parsing values
		/// always match whatever Format ended up as. The return value reports only whether the
		/// parameters were read.
		/// </summary>
		public bool Prepare(COCCommandParameters cmdParameters, CGarteLixResults opResults)
		{
			COCCommandParameter param = null;
			bool bReturn = false;

			// Initialize(true) also resets Format, Owner, InsertAt and the source file list. Calls
			// to SetTarget and GetSourceFiles made before this method are therefore lost.
			Initialize(true);
			
			try
			{
				m_dbResults = opResults;

				if (cmdParameters != null)
				{
					if ((param = cmdParameters.Find(EOCCommandParameters.ImportFormat)) != null)
					{
						try
						{
							// An integer that fails the cast or conversion is ignored, so Format
							// stays Unknown and Import later does nothing for it.
							Format = (EOCImportFormats)param.AsInteger();
						}
						catch
						{
						}
					}
					if ((param = cmdParameters.Find(EOCCommandParameters.Before)) != null)
					{
						InsertBefore = param.AsBoolean();
					}
					if ((param = cmdParameters.Find(EOCCommandParameters.Merge)) != null)
					{
						MergeSource = param.AsBoolean();
					}
				}
				else
				{
					Format = EOCImportFormats.Unknown;
				}

				bReturn = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Prepare", m_errFormatter.Message(EF_PREPARE_EX), ex);
			}

			// The XML formats get "!" as their comment character and the text formats get "#".
			// Every format starts with a tab delimiter, and only Unknown turns off multiple
			// selection.
			switch (Format)
			{
				case EOCImportFormats.AsciiNotebook:
					m_strCommentCharacters = "#";
					m_strDelimiters = "\t";
					m_strDisplayType = "Notebook";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.AsciiPresentation:
				case EOCImportFormats.AsciiDepoRun:
				{
					m_strCommentCharacters = "#";
					m_strDelimiters = "\t";
					m_strDisplayType = "Presentation";
					m_bAllowMultiple = true;
				}break;
				case EOCImportFormats.TextMapDepoRun:
				{
					m_strCommentCharacters = "#";
					m_strDelimiters = "\t";
					m_strDisplayType = "TextMap Annotations";
					m_bAllowMultiple = true;
				}break;
				case EOCImportFormats.XMLPresentation:
					m_strCommentCharacters = "!";
					m_strDelimiters = "\t";
					m_strDisplayType = "XML Presentation";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.XMLDepoRun:
					m_strCommentCharacters = "!";
					m_strDelimiters = "\t";
					m_strDisplayType = "XML Designations";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.XMLNotebook:
					m_strCommentCharacters = "!";
					m_strDelimiters = "\t";
					m_strDisplayType = "XML Notebook";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.AsciiNames:
					m_strCommentCharacters = "#";
					m_strDelimiters = "\t";
					m_strDisplayType = "Names";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.AsciiBates:
					m_strCommentCharacters = "#";
					m_strDelimiters = "\t";
					m_strDisplayType = "Bates Numbers";
					m_bAllowMultiple = true;
					break;
				case EOCImportFormats.Unknown:
				default:
					m_strCommentCharacters = "";
					m_strDelimiters = "\t";
					m_strDisplayType = "";
					m_bAllowMultiple = false;
					break;
			}

			return bReturn;
		}//Prepare(COCCommandParameters)

		/// <summary>
		/// A null target clears Owner, InsertAt and InsertBefore. Notebook formats take the
		/// target's notebook as Owner, and every other format takes its L1 record, so one selected
		/// object can mean different parents depending on Format.
		/// </summary>
		public void SetTarget(COCObject oTarget)
		{
			if (oTarget == null)
			{	
				Owner		= null;
				InsertAt	= null;
				InsertBefore= false;
				return;
			}
			switch (Format)
			{
				case EOCImportFormats.XMLNotebook:
				case EOCImportFormats.AsciiNotebook:
				{
					Owner = (CCxBaseRecord)oTarget.INotebook;
				}break;
				default:
				{
					Owner = (CCxBaseRecord)oTarget.IL1Record;
				}break;
			}

			// The first sub-object of the target becomes the insertion point. Without sub-objects,
			// InsertAt keeps whatever value it had, which Prepare resets to null.
			if (Owner != null && oTarget.SubObjects != null && oTarget.SubObjects.Count > 0)
			{
				switch (Format)
				{
					case EOCImportFormats.XMLNotebook:
					case EOCImportFormats.AsciiNotebook:
					{
						InsertAt = (CCxBaseRecord)oTarget.SubObjects[0].INotebook;
					}break;
					default:
					{
						InsertAt = (CCxBaseRecord)oTarget.SubObjects[0].GetMediaRecord();
					}break;
				}
			}
		}//SetTarget(COCObject)

		/// <summary>
		/// Returns false when no files were chosen or the format's settings dialog is cancelled.
		/// The two notebook formats and Unknown have no dialog here. After the worker finishes, the
		/// result is true if the shared results list gained added or updated objects. With no
		/// results object it is always true.
		/// </summary>
		public bool Import()
		{
			Thread thThread			= null;
			int iSleeps				= 0;
			bool bReturn			= false;

			if (m_aSourceFiles == null || m_aSourceFiles.GetUpperBound(0) < 0)
				return false;

			//Get the format parsing parameters.
			switch (Format)
			{
				case EOCImportFormats.AsciiDepoRun:
				case EOCImportFormats.AsciiPresentation:
				{
					if (GetAsciiSettings() == false)
					{
						return false;
					}
				}break;
				case EOCImportFormats.AsciiNames:
				{
					if (GetNameSettings() == false)
					{
						return false;
					}
				}break;
				case EOCImportFormats.AsciiBates:
				{
					if (GetBatesSettings() == false)
					{
						return false;
					}
				}break;
				case EOCImportFormats.TextMapDepoRun:
				{
					if (GetTextMapSettings() == false)
					{
						return false;
					}
				}break;
				case EOCImportFormats.XMLPresentation:
				case EOCImportFormats.XMLDepoRun:
				{
					if (GetXmlSettings() == false)
					{
						return false;
					}	
				}break;
			}
			
			try
			{
				//Get the import status window.
				if (CreateStatusForm() == false)
				{
					return false;
				}
				
				// From here the worker thread reads and writes most of the fields, while this
				// thread only runs the modal status form and then waits.
				thThread = new Thread(new ThreadStart(ImportThreadProc));
				thThread.Start();
				
				// ShowDialog blocks this thread but keeps pumping messages, which the worker's
				// Invoke calls need. Cancelled is copied only when the form closes with Cancel.
				if (StatusForm.ShowDialog() == DialogResult.Cancel)
				{
					Cancelled = StatusForm.Cancelled;
				}
				
				// Waits for the worker after the form closes, pumping messages between half-second
				// sleeps. The counter allows 501 sleeps, about 250 seconds, after which Import
				// returns even if the thread is still running.
				while (thThread.IsAlive)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(500);
					if (iSleeps >= 500)
						break;
					
					iSleeps ++;
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Import", m_errFormatter.Message(EF_IMPORT_EX), ex);
			}
			// Added or Updated must be non-empty for success. An import that only deleted records,
			// or whose every line failed, reports false.
			if (m_dbResults != null)
			{
				bReturn = (m_dbResults.Added.Count > 0 || m_dbResults.Updated.Count > 0);
			}
			else
			{
				bReturn = true;
			}

			return bReturn;
		}//Import()
		
		public COCSysEventTrigger SysEventTrigger
		{
			get {return m_sysEventTrigger;}
		}
		public COCCaseDatabase CaseDatabase
		{
			get {return m_caseDatabase;}
			set {m_caseDatabase = value;}
		}
		public COCNotebookManager DbNotebookManager
		{
			get {return m_notebooksManager;}
			set {m_notebooksManager = value;}
		}
		public COCImportSettings ImportSettings
		{
			get {return m_importSettings;}
			set {m_importSettings = value;}
		}
		public EOCImportFormats Format
		{
			get {return m_eFormat;}
			set {m_eFormat = value;}
		}
		public CFImportStatus StatusForm
		{
			get {return m_wndStatusForm;}
		}
		public string[] SourceFiles
		{
			get {return m_aSourceFiles;}
			set {m_aSourceFiles = value;}
		}
		public string SourceFolder
		{
			get {return m_strSourceFolder;}
			set {m_strSourceFolder = value;}
		}
		/// <summary>
		/// Setting the file name also pushes it to the status form. When called from the worker,
		/// Invoke runs the update on the form's thread and waits for it to finish.
		/// </summary>
		public string FileSpec
		{
			get {return m_strFileSpec;}
			set 
			{
				m_strFileSpec = value;

				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					MethodInvoker del = null;
					
					del = delegate
						  {
							m_wndStatusForm.Filename = Path.GetFileName(m_strFileSpec);
							m_wndStatusForm.Refresh();
						  };

					if (m_wndStatusForm.InvokeRequired)
						m_wndStatusForm.Invoke(del);
					else
						del();
				}
			}
		}
		public CCxL1Record CxDeposition
		{
			get {return m_cxDeposition;}
			set {m_cxDeposition = value;}
		}
		public CCxHighlighter CxHighlighter
		{
			get {return m_cxHighlighter;}
			set {m_cxHighlighter = value;}
		}
		public COCXmlDeposition XmlDeposition
		{
			get {return m_xmlDeposition;}
			set {m_xmlDeposition = value;}
		}
		/// <summary>
		/// Called for every line that ReadLine reads, so each line costs one synchronous Invoke and
		/// Refresh on the status form while it is alive.
		/// </summary>
		public int LineNumber
		{
			get {return m_iLineNumber;}
			set 
			{
				m_iLineNumber = value;
				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					MethodInvoker del = null;

					del = delegate
						  {
							m_wndStatusForm.Line = m_iLineNumber;
							m_wndStatusForm.Refresh();
						  };

					if (m_wndStatusForm.InvokeRequired)
						m_wndStatusForm.Invoke(del);
					else
						del();
				}
			}
		}
		public CCxBaseRecord Owner
		{
			get {return m_cxOwner;}
			set {m_cxOwner = value;}
		}
		public CCxBaseRecord InsertAt
		{
			get {return m_cxInsertAt;}
			set {m_cxInsertAt = value;}
		}
		public bool MergeSource
		{
			get {return m_bMergeSource;}
			set {m_bMergeSource = value;}
		}
		/// <summary>
		/// While the status form exists and is not disposed, its own Cancelled flag is the one that
		/// counts. The setter changes only the stored flag, which is used once the form is gone.
		/// </summary>
		public bool Cancelled
		{
			get 
			{
				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					return m_wndStatusForm.Cancelled;
				}
				else
					return m_bCancelled;
			}
			set {m_bCancelled = value;}
		}
		public bool InsertBefore
		{
			get {return m_bInsertBefore;}
			set {m_bInsertBefore = value;}
		}
		
		public void AddMessage(string strMessage, EOCAlertLevels eLevel)
		{
			string strFilename = "";
		
			try
			{
				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					if (FileSpec.Length > 0)
					{
						strFilename = Path.GetFileName(FileSpec);
					}

					m_wndStatusForm.AddError(strFilename, LineNumber, strMessage, eLevel);
				}
			}
			catch
			{
			}
		}//AddMessage(string, EOCAlertLevels)

		//##################################################
		//Private Methods

		
		private bool CreateStatusForm()
		{
			// Clears the stored cancel flag, so a cancel from an earlier import does not stop this
			// one.
			m_bCancelled = false;

			try
			{
				// A form left over from an earlier Import is disposed before a new one is created,
				// so only one status form exists per importer.
				if (m_wndStatusForm != null)
				{
					if (m_wndStatusForm.IsDisposed == false)
					{
						m_wndStatusForm.Dispose();
					}

					m_wndStatusForm = null;
				}

				m_wndStatusForm = new CFImportStatus();
				m_sysEventTrigger.Attach(m_wndStatusForm.SysEventTrigger);

				m_wndStatusForm.ImportFormat = Format;

				if (Format == EOCImportFormats.XMLPresentation || Format == EOCImportFormats.XMLDepoRun)
				{
					m_wndStatusForm.ShowResults = false;
				}
				else
				{
					m_wndStatusForm.ShowResults = false;
				}

				m_wndStatusForm.Title = "OblaRo Importer";

				// Called before the form is shown, so InvokeRequired is false here and the status
				// text is set directly.
				SetStatus("initializing ...");
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "CreateStatusForm", m_errFormatter.Message(EF_CREATE_STATUS_FORM_EX), ex);
				m_wndStatusForm = null;
			}

			return (m_wndStatusForm != null);
		}//CreateStatusForm()
		
		/// <summary>
		/// Sets the status line through the same Invoke pattern as FileSpec. Any exception is
		/// swallowed, because a status update must never end an import.
		/// </summary>
		private void SetStatus(string strStatus)
		{
			try
			{
				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					MethodInvoker del = null;

					del = delegate
						  {
							m_wndStatusForm.Status = strStatus;
							m_wndStatusForm.Refresh();
						  };

					if (m_wndStatusForm.InvokeRequired == false)
						del();
					else
						m_wndStatusForm.Invoke(del);
				}
			}
			catch
			{
			}
		}//SetStatus(string)

		/// <summary>
		/// Besides releasing the reader, this resets FileSpec and LineNumber. Both setters update
		/// the status form.
		/// </summary>
		private void CloseStream()
		{
			if (m_streamReader != null)
			{
				try{m_streamReader.Close();}catch{}
				m_streamReader = null;
			}
			if (m_xmlPresentation != null)
			{
				m_xmlPresentation.Clear();
				m_xmlPresentation = null;
			}
			if (m_xmlNotebook != null)
			{
				m_xmlNotebook.Clear();
				m_xmlNotebook = null;
			}

			FileSpec = "";
			LineNumber = 0;
			m_strLine = "";
		}//CloseStream()

		/// <summary>
		/// Always closes the previous stream first. A missing file or a load failure is reported as
		/// a CriticalError, and false makes ImportThreadProc skip the file. FileSpec is set only on
		/// success, so the failure messages show the file name only inside their text.
		/// </summary>
		private bool OpenStream(string strFileSpec)
		{
			FileStream streamFile	= null;
			bool bOpen				= true;
			CloseStream();
		
			if (File.Exists(strFileSpec) == false)
			{
				AddMessage(EF_FILE_NOT_FOUND, strFileSpec, EOCAlertLevels.CriticalError);
				return false;
			}
		
			try
			{
				switch (Format)
				{
					case EOCImportFormats.XMLPresentation:
					case EOCImportFormats.XMLDepoRun:
					{
						m_xmlPresentation = new COCXmlPresentation();
						m_sysEventTrigger.Attach(m_xmlPresentation.SysEventTrigger);
						// Both XML presentation formats load through COCXmlPresentation, and its
						// trigger is attached before loading, so load errors can reach this
						// importer's handlers.
						bOpen = m_xmlPresentation.XPLoad(strFileSpec, true);
					}break;
					case EOCImportFormats.XMLNotebook:
					{
						m_xmlNotebook = new COCXmlNotebook();
						bOpen = m_xmlNotebook.Load(strFileSpec, false);
					}break;
					default:
					{
						streamFile = new FileStream(strFileSpec, FileMode.Open, FileAccess.Read);
						if (streamFile != null)
						{
							// StreamReader still honours a byte order mark at the start of the
							// file. Files without one are decoded with Encoding.Default.
							m_streamReader = new StreamReader(streamFile, System.Text.Encoding.Default);
						}
						else
						{
							bOpen = false;
						}
					}break;
				}
			}
			catch
			{
				bOpen = false;
			}

			if (bOpen == false)
			{
				AddMessage(EF_OPEN_FILE_FAILED, strFileSpec, EOCAlertLevels.CriticalError);
			}
			else
			{
				FileSpec = strFileSpec;
			}

			return bOpen;
		}//OpenStream(string)

		/// <summary>
		/// Initialize(false) runs after every source file. It resets the deposition, highlighter
		/// and merge state, closes the stream and drops the XML deposition, but keeps pending
		/// objects, results, Owner and Format. Initialize(true) also clears those and disposes the
		/// status form, and it is used by Prepare.
		/// </summary>
		private void Initialize(bool bTotal)
		{
			m_cxDeposition		= null;
			m_cxHighlighter		= null;
			m_lastDesignation	= null;
			m_lastAsciiLine		= null;
			
			m_cxXmlOriginal		= null;

			CloseStream();

			if (m_xmlDeposition != null)
			{
				m_xmlDeposition.Clear();
				m_xmlDeposition = null;
			}
			if (bTotal == true)
			{
				m_dbResults = null;
				m_aSourceFiles = null;
				m_cxOwner = null;
				m_cxInsertAt = null;
				m_bInsertBefore = false;
				m_bCancelled = false;
				m_bMergeSource = false;
				m_eFormat = EOCImportFormats.Unknown;
				m_iSourceIndex = -1;

				m_pendingObjects.Clear();

				if (m_wndStatusForm != null)
				{
					if (m_wndStatusForm.IsDisposed == false)
					{
						m_wndStatusForm.Dispose();
					}

					m_wndStatusForm = null;
				}
			}
		}//Initialize()

		/// <summary>
		/// Returns null at end of file, on a read error, or when no text reader is open, as happens
		/// for the XML formats. Each line read raises LineNumber and is kept in m_strLine for error
		/// messages about that line.
		/// </summary>
		private string ReadLine()
		{
			string	strLine = null;

			try
			{
				if (m_streamReader != null)
				{
					strLine = m_streamReader.ReadLine();
				}
			}
			catch
			{
				strLine = null;
			}

			if (strLine != null)
			{
				LineNumber ++;
				m_strLine = strLine;
			}

			return strLine;
		}//ReadLine()

		/// <summary>
		/// Runs on the worker thread. It waits for the status form to appear by polling Visible up
		/// to 26 times, 100 ms apart, about 2.6 seconds, and then goes on either way. It ends by
		/// calling OnThreadFinished so the form knows the work is done.
		/// </summary>
		private void ImportThreadProc()
		{
			int iSleeps = 0;
		
			while (StatusForm.Visible == false)
			{
				Thread.Sleep(100);
				System.Windows.Forms.Application.DoEvents();
				iSleeps ++;
				if (iSleeps > 25)
					break;
			}

			// Cancel is checked before opening each file and again after a successful open, so a
			// cancel during a long open stops the import before the file is read.
			for (m_iSourceIndex = 0; m_iSourceIndex <= SourceFiles.GetUpperBound(0); ++  m_iSourceIndex)
			{
				if (Cancelled == true)
					break;

				if (OpenStream(SourceFiles[m_iSourceIndex]) == true)
				{
					if (Cancelled == true)
						break;
				
					ImportFile();
				}

				// Runs whether or not the file opened, so per-file state never leaks into the next
				// file. Pending objects survive for merged imports.
				Initialize(false);
			}

			if (StatusForm != null)
			{
				StatusForm.OnThreadFinished("");
			}
		}//ImportThreadProc()

		/// <summary>
		/// Sends the file to the matching importer. Any exception from those routines is reported
		/// here as a critical failure of this file, and false is returned. Formats not listed, such
		/// as Unknown, also return false.
		/// </summary>
		private bool ImportFile()
		{
			try
			{
				SetStatus("importing " + Path.GetFileName(FileSpec));

				switch (Format)
				{
					case EOCImportFormats.AsciiPresentation:
					case EOCImportFormats.AsciiDepoRun:
					case EOCImportFormats.AsciiNotebook:
					case EOCImportFormats.AsciiNames:
					case EOCImportFormats.AsciiBates:
					{
						return ImportAscii();						
					}
					case EOCImportFormats.TextMapDepoRun:
					{
						return ImportTextMap();
					}
					case EOCImportFormats.XMLPresentation:
					case EOCImportFormats.XMLDepoRun:
					{
						return ImportXmlPresentation();
					}
					case EOCImportFormats.XMLNotebook:
					{
						return ImportXmlNotebook();
					}
				}
			}
			catch
			{
				AddMessage(EF_IMPORT_FILE_FAILED, FileSpec, EOCAlertLevels.CriticalError);
			}

			return false;
		}
		
		
		/************************************************************
		 *
		 * Methods for ascii import.
		 * 
		 ***********************************************************/
		private bool ImportTextMap()
		{
			// Reads the file with TextFieldParser as comma-separated values with quoted fields,
			// instead of Parse. The first row is treated as a header and skipped. Rows are then
			// mapped onto COCAsciiLine, so the same carrier, merge and designation logic as
			// ImportAscii applies.
			bool bReturn							= true;
			COCObjects importedObjects				= new COCObjects();
			COCAsciiLine asciiLine					= new COCAsciiLine();
			m_lastAsciiLine = null;
			
			// The file name without extension becomes the presentation id. For example,
			// "Smith.csv" yields a parent presentation named "Smith" for this file's designations.
			String strSource = System.IO.Path.GetFileNameWithoutExtension(m_strFileSpec);
			
			string[] strFields = null;
			using (Microsoft.VisualBasic.FileIO.TextFieldParser fp = new Microsoft.VisualBasic.FileIO.TextFieldParser(m_streamReader)) {
				fp.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
				fp.HasFieldsEnclosedInQuotes = true;
				fp.SetDelimiters(",");
				
				// Read out the headers.
				if (!fp.EndOfData) fp.ReadLine();
				
				while(!fp.EndOfData) {
					strFields = fp.ReadFields();
					
					asciiLine.Clear();
					
					// Rows need at least five columns. Column 0 is the deposition id, columns 1 to
					// 4 become the four data fields, and column 6, when present, is the
					// highlighter id. Shorter rows keep the cleared line and so import nothing.
					if (strFields.Length > 4) {
						asciiLine.DepositionID = strFields[0];
						asciiLine.HighlighterID = strFields.Length > 6 ? strFields[6] : "";
						
						asciiLine.DataFields.Add(strFields[1]);
						asciiLine.DataFields.Add(strFields[2]);
						asciiLine.DataFields.Add(strFields[3]);
						asciiLine.DataFields.Add(strFields[4]);
					}

					if (Cancelled) break;
						
					// Acts only on the first data row, because strSource is emptied afterwards. It
					// writes any earlier pending objects and records the file name as the next
					// parent id.
					if (strSource.Length > 0)
					{
						asciiLine.MediaID = strSource;
	
						if (m_lastDesignation != null)
						{
							ImportAsciiDesignation(m_lastDesignation, m_pendingObjects);
							m_lastDesignation = null;
						}
						if (ProcessPendingRecords() == false)
						{
							bReturn = false;
						}

						m_strPendingParentID = asciiLine.MediaID;
						asciiLine.MediaID = "";
						
						strSource = "";
					}
	
					// Follows the same carrier rules as ImportAscii below. The first line becomes
					// the carrier, and later lines only fill in deposition and highlighter ids.
					if (m_lastAsciiLine != null)
					{
						if (asciiLine.DepositionID.Length > 0)
						{
							m_lastAsciiLine.DepositionID = asciiLine.DepositionID;
						}
						if (asciiLine.HighlighterID.Length > 0)
						{
							m_lastAsciiLine.HighlighterID = asciiLine.HighlighterID;
						}
					}
					else
					{
						m_lastAsciiLine = asciiLine;
					}
	
					if (m_lastAsciiLine != null && m_lastAsciiLine.HighlighterID.Length == 0)
					{
						if (m_cxHighlighter != null)
							m_lastAsciiLine.HighlighterID = m_cxHighlighter.AutoId.ToString();
						else
							m_lastAsciiLine.HighlighterID = "1";
					}
	
					// Importing a line with data ends the carrier, so the next line starts without
					// inherited ids, apart from m_cxDeposition, which SetDeposition keeps.
					if (asciiLine.HasDataFields == true)
					{
						if (ImportAscii( asciiLine, m_pendingObjects ) == false)
						{
							bReturn = false;
						}
						m_lastAsciiLine = null;
					}
					
				}
			}
		
			// A designation held for merging would otherwise be lost at end of file, so it is
			// written now.
			if (m_lastDesignation != null)
			{
				ImportAsciiDesignation(m_lastDesignation, m_pendingObjects);
				m_lastDesignation = null;
			}
			
			if (m_pendingObjects.Count == 0)
			{
				return bReturn;
			}
	
			// With MergeSource on and three files, nothing is written for indexes 0 and 1. At
			// index 2, the upper bound, all three files' objects are written under one parent.
			if (m_bMergeSource == false || m_iSourceIndex == m_aSourceFiles.GetUpperBound(0))
			{
				bReturn = ProcessPendingRecords();
			}
	
			return bReturn;
		}

		/// <summary>
		/// Reads parsed lines until Parse returns null. A line with a media id starts a new parent
		/// presentation. Lines without data fields only change the carried ids, and data lines go
		/// to the format-specific ImportAscii. Names and Bates files ignore media ids, because
		/// their objects are updated in place.
		/// </summary>
		private bool ImportAscii()
		{
			COCAsciiLine asciiLine					= null;
			bool bReturn							= true;
			COCObjects importedObjects				= new COCObjects();
			m_lastAsciiLine = null;
			
			// Cancel is checked once per parsed line, so a cancel stops within one line but still
			// runs the final writes below.
			while((asciiLine = Parse()) != null)
			{
			    if (Cancelled == true)
					break;
			
				// Everything collected so far belongs to the previous parent. The held designation
				// and pending objects are written before the new id is stored.
				if (asciiLine.MediaID.Length > 0 && 
					Format != EOCImportFormats.AsciiNames && 
					Format != EOCImportFormats.AsciiBates)
				{
					if (m_lastDesignation != null)
					{
						ImportAsciiDesignation(m_lastDesignation, m_pendingObjects);
						m_lastDesignation = null;
					}
					if (ProcessPendingRecords() == false)
					{
						bReturn = false;
					}

					m_strPendingParentID = asciiLine.MediaID;
					asciiLine.MediaID = "";
				}

				//Only deposition ids and highlighter ids are preserved between lines.
				if (m_lastAsciiLine != null)
				{
					// Only the first line after a data line becomes the carrier. Later lines
					// without data fields can only replace its ids, and empty ids in them are
					// ignored.
					if (asciiLine.DepositionID.Length > 0)
					{
						m_lastAsciiLine.DepositionID = asciiLine.DepositionID;
					}
					if (asciiLine.HighlighterID.Length > 0)
					{
						m_lastAsciiLine.HighlighterID = asciiLine.HighlighterID;
					}
				}
				else
				{
					m_lastAsciiLine = asciiLine;
				}

				//The default highlighter is used in place of missing/zero identifiers.
				if (m_lastAsciiLine != null && m_lastAsciiLine.HighlighterID.Length == 0)
				{
					if (m_cxHighlighter != null)
						m_lastAsciiLine.HighlighterID = m_cxHighlighter.AutoId.ToString();
					else
						m_lastAsciiLine.HighlighterID = "1";
				}

				// COCAsciiLine.HasDataFields decides whether the line is imported or only updates
				// the carried ids.
				if (asciiLine.HasDataFields == true)
				{
					if (ImportAscii( asciiLine, m_pendingObjects ) == false)
					{
						bReturn = false;
					}
					m_lastAsciiLine = null;
				}
			}

			if (m_lastDesignation != null)
			{
				ImportAsciiDesignation(m_lastDesignation, m_pendingObjects);
				m_lastDesignation = null;
			}
			
			// Without pending objects there is nothing to write. The result then reflects only
			// per-line failures.
			if (m_pendingObjects.Count == 0)
			{
				return bReturn;
			}

			if (m_bMergeSource == false || m_iSourceIndex == m_aSourceFiles.GetUpperBound(0))
			{
				bReturn = ProcessPendingRecords();
			}

			return bReturn;
		}//ImportAscii()

		/// <summary>
		/// Returns true only when this line added at least one object to importedObjects, so a line
		/// that updates no record counts as a failure. Notebook, name and Bates lines look up field
		/// 0 as a barcode after AdjustBarcode. The scene formats go to ImportAsciiScene.
		/// </summary>
		private bool ImportAscii(COCAsciiLine asciiLine, COCObjects importedObjects)
		{
			CCxCaseRecord cxCase	= null;
			long lInitialCount		= 0;
			string strID			= "";

			if (m_caseDatabase == null)
				return false;
			
			if (asciiLine == null)
				return false;
			
			if (asciiLine.HasDataFields == false)
				return false;

			if (importedObjects == null)
				importedObjects = new COCObjects();

			lInitialCount = importedObjects.Count;

			// Notebook lines only add the referenced record. The notebook parent is created later
			// by AddParent through SetPendingOwner.
			if (Format == EOCImportFormats.AsciiNotebook)
			{
				if (asciiLine.DataFields[0].Length > 0)
				{
					//Adjust the user-typed barcode to fit the proper digit format.
					strID = AdjustBarcode(asciiLine.DataFields[0]);
					
					//Locate the record for this barcode.
					if ((cxCase = m_caseDatabase.GetRecordFromBarcode(strID, true)) != null)
					{
						importedObjects.Add(new COCObject(cxCase));
					}
					else
					{
						AddMessage(EF_INVALID_MEDIA_ID, strID);
					}
				}
				else
				{
					AddMessage(EF_NO_MEDIA_ID);
				}
			}
			else if (Format == EOCImportFormats.AsciiNames)
			{
				if (asciiLine.DataFields[0].Length > 0)
				{
					//Adjust the user-typed barcode to fit the proper digit format.
					strID = AdjustBarcode(asciiLine.DataFields[0]);

					//Locate the record for this barcode.
					if ((cxCase = m_caseDatabase.GetRecordFromBarcode(strID, true)) != null)
					{
						// A line with only a barcode sets the name to an empty string, so it
						// clears an existing name instead of keeping it.
						if (asciiLine.DataFields.Count > 1)
						{
							cxCase.Name = asciiLine.DataFields[1];
						}
						else
						{
							cxCase.Name = "";
						}

						importedObjects.Add(new COCObject(cxCase));
					}
					else
					{
						AddMessage(EF_INVALID_MEDIA_ID, strID);
					}
				}
				else
				{
					AddMessage(EF_NO_MEDIA_ID);
				}
			}
			else if (Format == EOCImportFormats.AsciiBates)
			{
				if (asciiLine.DataFields[0].Length > 0)
				{
					//Adjust the user-typed barcode to fit the proper digit format.
					strID = AdjustBarcode(asciiLine.DataFields[0]);

					//Locate the record for this barcode.
					cxCase = m_caseDatabase.GetRecordFromBarcode(strID, true);

					// A document barcode numbers every page in order. Page 1 gets the value in
					// field 1, and each page that is numbered passes the next value from
					// IncrementMediaId on to the next one. With SkipExistingBates, a page that
					// already holds a different non-blank number is passed over and uses up no
					// value. For example, pages blank, "X", blank with start S give S, unchanged
					// and IncrementMediaId(S).
					if (cxCase is CCxL1Record)
					{
						var l1 = cxCase as CCxL1Record;
						if (asciiLine.DataFields.Count > 1)
						{
							var bates = asciiLine.DataFields[1];

							// Page records may not be loaded yet, so they are filled before the
							// loop. Otherwise a document with pages would look empty.
							if (l1.CxL2Records.Count == 0) l1.Fill();

							foreach (CCxL2Record l2 in l1.CxL2Records)
							{
								// A page is numbered when skipping is off, when its number is
								// blank, or when it already holds this exact number, compared
								// without regard to case.
								if (!m_batesSkipExisting || string.IsNullOrWhiteSpace(l2.BatesNumber) || string.Equals(l2.BatesNumber, bates, StringComparison.OrdinalIgnoreCase))
								{
									l2.BatesNumber = bates;

									bates = COCHelper.IncrementMediaId(bates);

									importedObjects.Add(new COCObject(l2));
								}
							}
						}
					}
					else if (cxCase is CCxL2Record)
					{
						// A page barcode numbers only the page whose barcode matches exactly. The
						// counter is not advanced, because only one page can match.
						var l1 = ((CCxL2Record)cxCase).CxL1;
						if (asciiLine.DataFields.Count > 1)
						{
							var bates = asciiLine.DataFields[1];

							if (l1.CxL2Records.Count == 0) l1.Fill();

							foreach (CCxL2Record l2 in l1.CxL2Records)
							{
								if (l2.GetBarcode() == strID)
								{
									if (!m_batesSkipExisting || string.IsNullOrWhiteSpace(l2.BatesNumber) || string.Equals(l2.BatesNumber, bates, StringComparison.OrdinalIgnoreCase))
									{
										l2.BatesNumber = bates;

										importedObjects.Add(new COCObject(l2));
									}
								}
							}
						}
					}
					else
					{
						AddMessage(EF_INVALID_MEDIA_ID, strID);
					}
				}
				else
				{
					AddMessage(EF_NO_MEDIA_ID);
				}
			}
			else if (Format == EOCImportFormats.AsciiPresentation || Format == EOCImportFormats.AsciiDepoRun || Format == EOCImportFormats.TextMapDepoRun)
			{
				ImportAsciiScene(asciiLine, importedObjects);
			}
			
			// Compares counts instead of checking a flag, so every branch reports success in the
			// same way.
			return (importedObjects.Count - lInitialCount > 0);
		}//ImportAscii()

		/// <summary>
		/// Builds scenes from the designations when the file has none, and merges designations when
		/// a merge mode is set. It imports treatments before scenes, then writes pending objects.
		/// Returns false when the file has neither scenes nor designations, when scene creation
		/// fails, or when any treatment or scene fails to import.
		/// </summary>
		private bool ImportXmlPresentation()
		{
			bool bReturn				= true;
			
			if (m_xmlPresentation == null)
				return false;
			
			//Create scenes from the designations if necessary.
			if (m_xmlPresentation.XmlScenes == null || m_xmlPresentation.XmlScenes.Count == 0)
			{
				// Designations alone are enough: CreateXmlScenes derives the scene list that the
				// loop below walks.
				if (m_xmlPresentation.XmlDesignations != null && m_xmlPresentation.XmlDesignations.Count > 0)
				{
					if (m_xmlPresentation.CreateXmlScenes() == false)
					{
						AddMessage(EF_CREATE_XML_SCENES_FAILED);
						return false;
					}
					if (m_importSettings.MergeDesignationMode != EOCDesignationMergeModes.None) 
					{
						m_xmlPresentation.MergeDesignations(m_importSettings);
					}
				}
				else 
				{
					AddMessage(EF_NO_XML_SCENES);
					return false;
				}
			}
			else if (m_importSettings.MergeDesignationMode != EOCDesignationMergeModes.None) 
			{
				m_xmlPresentation.MergeDesignations(m_importSettings);
			}

			// Treatments go first because ImportXmlTreatment writes each new record's barcode back
			// into the XML treatment. Scenes and links that refer to a treatment by SourceXmlIndex
			// then read that new barcode.
			if (m_xmlPresentation.XmlTreatments != null && m_xmlPresentation.XmlTreatments.Count > 0)
			{
				foreach (COCXmlTreatment xmlTreatment in m_xmlPresentation.XmlTreatments)
				{
					if (Cancelled == true)
						break;
					// Owner1 is already set when a treatment was imported earlier as the
					// split-screen partner of another one, so it is not imported twice.
					if (xmlTreatment.Owner1 == null)
					{
						if (ImportXmlTreatment(xmlTreatment, m_dbResults.Added) == null)
						{
							bReturn = false;
						}
					}
				}
			}
			
			// Each scene that resolves to a source adds one pending object. A failed scene is
			// reported and skipped, and it does not stop the rest.
			foreach (COCXmlScene xmlScene in m_xmlPresentation.XmlScenes)
			{
				if (Cancelled == true)
					break;

				if (ImportXmlScene( xmlScene ) == false)
				{
					bReturn = false;
				}
			}

			if (m_pendingObjects.Count == 0)
			{
				return bReturn;
			}

			if (m_bMergeSource == false || m_iSourceIndex == m_aSourceFiles.GetUpperBound(0))
			{
				bReturn = ProcessPendingRecords();
			}

			return bReturn;
		}//ImportXmlPresentation()
		
		/// <summary>
		/// Builds one notebook command object whose notebook is Owner. Each notebook in the file is
		/// converted by GetCmdObject and added as a source, and entries that cannot be resolved are
		/// dropped. A single database Add writes the whole tree, so this path never uses
		/// m_pendingObjects.
		/// </summary>
		private bool ImportXmlNotebook()
		{
			COCObject parentObject			= null;
			COCObject importedObject		= null;
			COCObject targetObject			= null;
			COCCommandParameters cmdParameters = null;
			
			if (m_xmlNotebook == null)
				return false;
			
			if (m_xmlNotebook.Notebooks == null || m_xmlNotebook.Notebooks.Count == 0)
			{
				AddMessage(EF_NO_XML_NOTEBOOKS);
				return false;
			}

			parentObject = new COCObject();
			parentObject.DataType = EOCDataTypes.Notebook;

			// A null Owner leaves the notebook unset, and the database Add then decides the
			// parent.
			parentObject.INotebook = (CCxCaseRecord)Owner;
		
			foreach (COCNotebookObject notebookObject in m_xmlNotebook.Notebooks)
			{
				if ((importedObject = GetCmdObject(notebookObject)) != null)
				{
					parentObject.SourceObjects.Add(importedObject);
				}
			}

			// The insertion point and the Before flag are passed only when InsertAt is set.
			// Otherwise cmdParameters stays null.
			if (InsertAt != null)
			{
				targetObject = new COCObject();
				targetObject.INotebook = (CCxCaseRecord)InsertAt;
				parentObject.SubObjects.Add(targetObject);

				cmdParameters = new COCCommandParameters();
				cmdParameters.Add(EOCCommandParameters.Before, InsertBefore);
			}

			return m_caseDatabase.Add(parentObject, cmdParameters, m_dbResults);
		}//ImportXmlNotebook()
		
		/// <summary>
		/// Finds the case record that a scene points to and queues it in m_pendingObjects, with the
		/// XML scene attached for SetPendingOwner. Returns true only when a source record was
		/// found.
		/// </summary>
		private bool ImportXmlScene(COCXmlScene xmlScene)
		{
			CCxCaseRecord cxSource	= null;
			COCXmlDesignation xmlDesignation		= null;
			COCObject importedObject				= null;

			bool bReturn				= false;

			int iLineNumber				= 0;

			if (m_xmlPresentation == null)
				return false;
			if (xmlScene == null)
				return false;

			try
			{
				// The 1-based position of the scene in the file, used as "scene #" in messages.
				// Scene 0 in the list reports as #1.
				iLineNumber = m_xmlPresentation.XmlScenes.IndexOf(xmlScene) + 1;
				
				//Get the source.
				switch (xmlScene.SourceType)
				{
					// Designation and Unknown sources are imported from the designation embedded
					// in the file. Treatments are looked up by a barcode, which may be remapped
					// first, and every other type is looked up by its own barcode.
					case EOCMediaTypes.Unknown:
					case EOCMediaTypes.Designation:
					{
						if ((xmlDesignation = m_xmlPresentation.GetSourceDesignation( xmlScene )) != null)
						{
							cxSource = ImportXmlDesignation( xmlScene, xmlDesignation);
						}
						else
						{
							AddMessage(EF_XML_DESIGNATION_NOT_FOUND, iLineNumber, xmlScene.SourceBarcode);
						}
					}break;
					case EOCMediaTypes.Treatment:
					{
						//Adjust the reference to a document in this presentation for imports.
						if (m_xmlPresentation.XmlTreatments != null && m_xmlPresentation.XmlTreatments.Count > 0 && xmlScene.SourceXmlIndex >= 0)
						{
							// A non-negative SourceXmlIndex means the scene points at a treatment
							// stored in this file. Its barcode has already been replaced by the
							// imported record's barcode.
							xmlScene.SourceBarcode = m_xmlPresentation.XmlTreatments[xmlScene.SourceXmlIndex].Barcode;
						}
					
						if ((cxSource = m_caseDatabase.GetRecordFromBarcode(xmlScene.SourceBarcode, true)) == null)
						{
							AddMessage(EF_XML_SOURCE_NOT_FOUND, iLineNumber, xmlScene.SourceBarcode);
						}
					}break;
					default:
					{
						// An empty barcode is reported separately, because looking it up could not
						// succeed.
						if (xmlScene.SourceBarcode.Length == 0)
						{
							AddMessage(EF_XML_NO_SOURCE_ID, iLineNumber);
						}
						else if ((cxSource = m_caseDatabase.GetRecordFromBarcode(xmlScene.SourceBarcode, true)) == null)
						{
							AddMessage(EF_XML_SOURCE_NOT_FOUND, iLineNumber, xmlScene.SourceBarcode);
						}
					}break;
				}
			}
			catch
			{
				AddMessage(EF_IMPORT_XML_SCENE_EX, (m_xmlPresentation.XmlScenes.IndexOf(xmlScene) + 1), EOCAlertLevels.CriticalError);
			}
			
			// The XML scene travels with the record so the database Add can take scene attributes
			// from it.
			if (cxSource != null)
			{
				importedObject = new COCObject(cxSource);
				importedObject.XmlScene = xmlScene;
				
				m_pendingObjects.Add(importedObject);
				bReturn = true;
			}
			
			return bReturn;
		}//ImportXmlScene(COCXmlScene)

		/// <summary>
		/// Returns the treatment record for an XML treatment. It first reuses an existing treatment
		/// with the same barcode whose stored file has identical data. Otherwise it creates one on
		/// the page that the barcode names, importing any split-screen partner and cross-linking
		/// the two. Returns null for an empty barcode or on failure. A result is recorded in Owner1
		/// and, when a list is given, added as a page with the treatment as its sub-object.
		/// </summary>
		private CCxL3Record ImportXmlTreatment( COCXmlTreatment xmlTreatment, COCObjects addedObjects )
		{
			CCxL3Record cxTreatment					= null;
			CCxL3Record cxExisting					= null;
			CCxCaseRecord cxPage					= null;
			COCXmlTreatment splitXmlTreatment			= null;
			COCObject obj							= null;
			int iLineNumber							= 0;
			string strExistingFile                  = "";

			if (m_xmlPresentation == null)
				return null;
			if (xmlTreatment == null)
				return null;

			if (xmlTreatment.Barcode.Length == 0)
				return null;

			try
			{
				iLineNumber = m_xmlPresentation.XmlTreatments.IndexOf(xmlTreatment) + 1;

                // First, let's see if we have a duplicate treatment for this document. 

                cxPage = m_caseDatabase.GetRecordFromBarcode(xmlTreatment.Barcode, true);

                // The barcode may already name a treatment. CompareData checks that record's file
                // against the incoming data, so importing the same file twice reuses the treatment
                // instead of duplicating it.
                if (cxPage != null && cxPage.MediaType == EOCMediaTypes.Treatment)
                {
                    strExistingFile = m_caseDatabase.GetFileSpec(cxPage);

                    if (xmlTreatment.CompareData(strExistingFile))
                    {
                        cxTreatment = (CCxL3Record)cxPage;
                    }
                }

                if (cxTreatment == null)
                {
					//Locate the page to which the treatment applies.
					cxPage = m_caseDatabase.GetRecordFromBarcode(xmlTreatment.Barcode, true, 2);

                    // The barcode must resolve, at the level passed as 2, to a document page. A
                    // missing record and a record of another type get different messages.
                    if (cxPage != null && cxPage.MediaType == EOCMediaTypes.Page)
                    {
                        //Import this treatment.
                        if ((cxTreatment = ImportXmlTreatment((CCxL2Record)cxPage, xmlTreatment)) != null)
                        {
                            //Check for a split screen treatment that might've been imported.
                            if (xmlTreatment.SplitScreenCaseID.Length > 0)
                            {
                                // The split-screen partner is found in the same file by
                                // SplitScreenCaseID. When it already owns a record, that record is
                                // linked instead of importing it again.
                                if ((splitXmlTreatment = m_xmlPresentation.XmlTreatments.Find(xmlTreatment.SplitScreenCaseID)) != null)
                                {
                                    if (splitXmlTreatment.Owner1 != null)
                                    {
                                        try
                                        {
                                            cxExisting = (CCxL3Record)splitXmlTreatment.Owner1;
                                        }
                                        catch
                                        {
                                            cxExisting = null;
                                        }
                                    }

                                    // The partner's SplitScreenCaseID is cleared before the
                                    // recursive call. The recursion then does not follow the link
                                    // back to this treatment and start again.
                                    if (cxExisting == null)
                                    {
                                        splitXmlTreatment.SplitScreenCaseID = "";
                                        cxExisting = ImportXmlTreatment( splitXmlTreatment, addedObjects );
                                    }
                                }
                            }
                        }
                    }
                    else if (cxPage == null)
                        AddMessage(EF_IMPORT_XML_TREATMENT_NO_PAGE, iLineNumber, xmlTreatment.Barcode);
                    else
                        AddMessage(EF_IMPORT_XML_TREATMENT_INVALID_PAGE, iLineNumber, xmlTreatment.Barcode);
                }

            }
			catch
			{
				AddMessage(EF_IMPORT_XML_TREATMENT_EX, iLineNumber, m_xmlPresentation.Filename, EOCAlertLevels.CriticalError);
				cxTreatment = null;
			}

			// Setting Owner1 marks the XML treatment as imported, which the loop in
			// ImportXmlPresentation checks before importing any treatment.
			if (cxTreatment != null)
			{
				xmlTreatment.Owner1 = cxTreatment;
				if (addedObjects != null)
				{
					obj = new COCObject(cxTreatment.CxL2);
					obj.SubObjects.Add(new COCObject(cxTreatment));
					obj.SubObjects[0].ParentObject = obj;
					addedObjects.Add(obj);
				}
				
				// Both records and both XML treatments get each other's unique id. Each record is
				// saved through its own page with Update.
				if (cxExisting != null)
				{
					cxTreatment.SplitScreenId = cxExisting.GetUniqueId();
					cxTreatment.CxL2.Update(cxTreatment);
					cxExisting.SplitScreenId = cxTreatment.GetUniqueId();
					cxExisting.CxL2.Update(cxExisting);

					xmlTreatment.SplitScreenCaseID = cxExisting.GetUniqueId();
					splitXmlTreatment.SplitScreenCaseID = cxTreatment.GetUniqueId();
				}
			}

			return cxTreatment;
		}//ImportXmlTreatment(COCXmlTreatment, COCObjects)

		/// <summary>
		/// Creates a treatment record on the page, writes the XML data to that record's file and
		/// copies the flags, then writes the new barcode, case id and display order back into the
		/// XML treatment. Returns null on failure.
		/// </summary>
		private CCxL3Record ImportXmlTreatment( CCxL2Record cxL2Record, COCXmlTreatment xmlTreatment )
		{
			CCxL3Record cxTreatment					= null;
			bool bReturn							= false;

			// The loop body runs at most once. Each failing step leaves it with break, and success
			// ends it by setting bReturn.
			while(bReturn == false)
			{
				if (cxL2Record == null || (xmlTreatment == null) || (m_xmlPresentation == null))
				{
					break;
				}
				if (xmlTreatment.Owner1 != null)
				{
					try
					{
						cxTreatment = (CCxL3Record)xmlTreatment.Owner1;
					}
					catch
					{
						cxTreatment = null;
					}
					if (cxTreatment != null && cxTreatment.MediaType == EOCMediaTypes.Treatment)
					{
						break;
					}
				}
				// A treatment with no data bytes is not created at all, because its file could not
				// be written.
				if (xmlTreatment.DataBytes == null || xmlTreatment.DataBytesLength <= 0)
				{
					break;
				}
				// AddTreatment creates the record before its file exists. The file path is then
				// taken from the database, so it matches where the record expects its data.
				if ((cxTreatment = m_caseDatabase.AddTreatment(cxL2Record, "")) == null)
				{
					break;
				}
				
				// The folder may not exist yet for a new record, so it is created. A failure is
				// reported with the barcode and folder.
				xmlTreatment.FileSpec = m_caseDatabase.GetFileSpec(cxTreatment);
                if (!Directory.Exists(Path.GetDirectoryName(xmlTreatment.FileSpec)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(xmlTreatment.FileSpec));
                    }
                    catch
                    {
                        AddMessage(EF_CREATE_TREATMENT_FOLDER_FAIL, cxTreatment.GetBarcode(), Path.GetDirectoryName(xmlTreatment.FileSpec));
                        break;
                    }
                }
				try
				{
					if (xmlTreatment.SaveData() == false)
					{
						break;
					}
				}
				catch
				{
					AddMessage(EF_SAVE_TREATMENT_DATA_EX, cxTreatment.GetBarcode(), Path.GetDirectoryName(xmlTreatment.FileSpec));
					break;
				}
				// Flags are copied only after the data file is saved, and Update on the page then
				// stores the record.
				cxTreatment.Flags = xmlTreatment.Flags;
				cxL2Record.Update(cxTreatment);
				
				// Scenes and links that use SourceXmlIndex read this barcode later, so the
				// write-back must happen before ImportXmlPresentation reaches the scenes.
				xmlTreatment.Barcode = cxTreatment.GetBarcode();
				xmlTreatment.CaseID = cxTreatment.GetUniqueId();
				xmlTreatment.DisplayOrder = cxTreatment.DisplayOrder;

				bReturn = true;
			}
			// When the block ends without success, any record held in cxTreatment is deleted from
			// the page, so a failed import leaves no treatment behind.
			if (bReturn == false && cxTreatment != null)
			{
				cxL2Record.Delete( cxTreatment );
				cxTreatment = null;
			}

			return cxTreatment;
		}//ImportXmlTreatment(CCxL2Record, COCXmlTreatment)

		/// <summary>
		/// Adds one XML designation to the database under its deposition or clip segment, creating
		/// the deposition from XML embedded in the file when the case lacks it. It also adds the
		/// designation's links. Returns the new record, or null when no owner or segment is found
		/// or the add fails.
		/// </summary>
		private CCxL3Record ImportXmlDesignation( COCXmlScene xmlScene, COCXmlDesignation xmlDesignation )
		{
			CCxL1Record cxParent						= null;
			CCxL2Record cxSegment						= null;
			CCxL3Record cxDesignation					= null;

			int iLineNumber							= 0;
			bool bReturn							= false;
			bool bAdjusted							= false;

			if (m_xmlPresentation == null)
				return null;
			if (xmlScene == null)
				return null;
			if (xmlDesignation == null)
				return null;
			
			try
			{
				iLineNumber = m_xmlPresentation.XmlScenes.IndexOf(xmlScene) + 1;
				while (!bReturn)
				{
					//This call loads the L2 and L3 records for cxParent.
					if ((cxParent = GetCxL1Owner(xmlScene, xmlDesignation)) == null)
					{
						AddMessage(EF_XML_L1_SOURCE_NOT_FOUND, iLineNumber, xmlDesignation.MediaID);
						break;
					}
					
					// Page records filled here are cleared again in the finally block, so an L1
					// record that was not loaded before is not left loaded afterwards.
					if (cxParent.CxL2Records == null || cxParent.CxL2Records.Count == 0)
					{
						cxParent.Fill();
						bAdjusted = true;
					}

					if ((cxSegment = GetCxSegment(cxParent, xmlDesignation)) == null)
					{
						AddMessage(EF_XML_L2_VIDEO_NOT_FOUND, iLineNumber, cxParent.MediaId, xmlDesignation.VideoID);
						break;
					}
					// Deposition designations take their name from their extents and the
					// deposition's name. AudioVisual ones keep the name they already have.
					if (cxParent.MediaType == EOCMediaTypes.Deposition)
					{
						xmlDesignation.SetNameFromExtents( cxParent.Name );
					}
					// Highlighter numbers below the database minimum are shifted up by minimum
					// minus 1. For example, with a minimum id of 5, a value of 2 becomes 2 + 5 - 1
					// = 6, so numbering that starts at 1 in the file maps onto the database's
					// range.
					if (xmlDesignation.Highlighter < m_caseDatabase.GetMinHighlighterId())
					{
						xmlDesignation.Highlighter += (int)m_caseDatabase.GetMinHighlighterId() - 1;
					}
					if ((cxDesignation = m_caseDatabase.AddDesignation(cxSegment, xmlDesignation)) != null)
					{
						if (xmlDesignation.Links != null && xmlDesignation.Links.Count > 0)
						{
							foreach(COCXmlLink xmlLink in xmlDesignation.Links)
							{
								// SourceDbID is cleared before AddLink on every link.
								xmlLink.SourceDbID = "";
								//Adjust the reference to a document in this presentation for imports.
								if (m_xmlPresentation.XmlTreatments != null && m_xmlPresentation.XmlTreatments.Count > 0 && xmlLink.SourceXmlIndex >= 0)
								{
									xmlLink.SourceMediaID = m_xmlPresentation.XmlTreatments[xmlLink.SourceXmlIndex].Barcode;
								}
							
								// A visible link that names a source is added only when that
								// source exists in the case. Otherwise it is reported as a
								// warning. Hidden links and links without a source id are added
								// without a check.
								if (xmlLink.HideLink == false && xmlLink.SourceMediaID.Length > 0)
								{
									if (m_caseDatabase.GetRecordFromBarcode(xmlLink.SourceMediaID,true) != null)
									{
										m_caseDatabase.AddLink(cxDesignation, xmlDesignation, xmlLink, true);
									}
									else
									{
										AddMessage(EF_LINK_SOURCE_NOT_FOUND, xmlLink.SourceMediaID, iLineNumber);
									}
								}
								else
								{
									m_caseDatabase.AddLink(cxDesignation, xmlDesignation, xmlLink, true);
								}
							}
						}
					}
					bReturn = true;
				}
			}
			catch
			{
				AddMessage(EF_IMPORT_XML_DESIGNATION_EX, iLineNumber, m_xmlPresentation.XmlDesignations.IndexOf(xmlDesignation), EOCAlertLevels.CriticalError);
			}
			finally
			{
				// Runs on success, on failure and on exceptions, and clears only the records this
				// method filled.
				if (cxParent != null)
				{
					if (bAdjusted == true)
					{
						cxParent.CxL2Records.Clear();
					}
				}
			}

			return cxDesignation;
		}//ImportXmlDesignation(COCXmlScene, COCXmlDesignation)

		/// <summary>
		/// For Designation scenes it looks up the media id among the L1 records. When that fails,
		/// it adds the deposition embedded in the presentation through AddSourceDeposition. Unknown
		/// scenes only look up the media id. Any other source type, and any exception, return null.
		/// </summary>
		private CCxL1Record GetCxL1Owner(COCXmlScene xmlScene, COCXmlDesignation xmlDesignation)
		{
			CCxL1Record cxParent				= null;
			COCXmlDeposition xmlDeposition		= null;
			
			if (m_xmlPresentation == null)
				return null;
			if (xmlScene == null)
				return null;

			try
			{
				if (xmlScene.SourceType == EOCMediaTypes.Designation)
				{
					if (xmlDesignation.MediaID.Length > 0)
					{
						cxParent = m_caseDatabase.CxL1Records.Find(xmlDesignation.MediaID);
					}
					if (cxParent == null)
					{
						if ((xmlDeposition = m_xmlPresentation.GetSourceDeposition( xmlDesignation )) != null)
						{
							cxParent = AddSourceDeposition( xmlDeposition );
						}
					}
				}
				else if (xmlScene.SourceType == EOCMediaTypes.Unknown && xmlDesignation.MediaID.Length > 0)
				{
					// Unknown scenes are never given a new deposition. An id that does not resolve
					// simply has no owner.
					cxParent = m_caseDatabase.CxL1Records.Find(xmlDesignation.MediaID);
				}
			}
			catch
			{	
				AddMessage(EF_GET_XML_L1_EX, (m_xmlPresentation.XmlScenes.IndexOf(xmlScene) + 1));
			}
			
			return cxParent;
		}//GetCxL1Owner(COCXmlScene, COCXmlDesignation)

		/// <summary>
		/// Picks the page record that a designation belongs to. For AudioVisual owners the VideoID
		/// must be a positive number, used as a clip index. For Deposition owners the VideoID is
		/// searched as a string. Other media types return null.
		/// </summary>
		private CCxL2Record GetCxSegment( CCxL1Record cxL1, COCXmlDesignation xmlDesignation )
		{
			CCxL2Record cxSegment			= null;
			long lClipIndex					= 0;
			
			if (m_xmlPresentation == null)
				return null;
			if (cxL1 == null)
				return null;

			try
			{
				if (cxL1.CxL2Records.Count == 0)
				{
                    cxL1.Fill();
				}

                switch (cxL1.MediaType)
				{
					case EOCMediaTypes.AudioVisual:
                    {
                        try
                        {
                            // A non-numeric VideoID becomes 0, which is treated the same as a
                            // missing clip.
                            lClipIndex = Convert.ToInt64(xmlDesignation.VideoID);
                        }
                        catch
                        {
                            lClipIndex = 0;
                        }

                        if (lClipIndex > 0)
                        {
                            cxSegment = cxL1.CxL2Records.Find(lClipIndex, true);
                        }
                    }
                    break;

                    case EOCMediaTypes.Deposition:
                    {	
						cxSegment = cxL1.CxL2Records.Find(xmlDesignation.VideoID);
					}break;
				}
			}
			catch
			{
				AddMessage(EF_GET_CX_SEGMENT_EX, xmlDesignation.Name);
			}
			
			return cxSegment;
		}//GetCxSegment(CCxL1Record, COCXmlDesignation)

		/// <summary>
		/// Adds a deposition held inside an XML presentation as a new case source, unless an L1
		/// record with its media id already exists. The media id is the deposition's ID, or the
		/// presentation file name, or the deponent name. The deposition is written to a temporary
		/// file, registered with AddSource and then deleted. Returns the existing or new record, or
		/// null.
		/// </summary>
		private CCxL1Record AddSourceDeposition( COCXmlDeposition xmlDeposition )
		{
			CCxL1Record cxDeposition				= null;
			string strMediaID					= "";
			string strTempFile					= "";
			COCSourceFolder sourceObject		= null;
			COCObject importedObject			= null;

			try
			{
				// For example, an empty ID in "Trial.xml" gives the media id "Trial". The deponent
				// name is used only when the presentation has no file spec.
				if (xmlDeposition.ID.Length == 0)
				{
					if (m_xmlPresentation.FileSpec.Length > 0)
						strMediaID = Path.GetFileNameWithoutExtension(m_xmlPresentation.FileSpec);
					else
						strMediaID = xmlDeposition.DeponentName;
				}
				else
				{
					strMediaID = xmlDeposition.ID;
				}

				if ((cxDeposition = m_caseDatabase.CxL1Records.Find(strMediaID)) == null)
				{
					sourceObject = new COCSourceFolder(Path.GetTempPath());

					sourceObject.MediaType = EOCMediaTypes.Deposition;
					sourceObject.SourceType = EOCSourceTypes.Deposition;

					// The temporary file is named after the media id, with COCXmlFile's extension,
					// in the system temp folder. AddSource then registers it under that name.
					strTempFile = sourceObject.FullPath;
					if (strTempFile.EndsWith("\\") == false)
						strTempFile += "\\";
					strTempFile += strMediaID;
                    strTempFile += "." + COCXmlFile.GetExtension();

					sourceObject.Files.Add( new COCSourceFile(strTempFile) );

					// A stale file with the same name is removed so Save writes a fresh copy.
					if (File.Exists(strTempFile))
					{
						try{File.Delete(strTempFile);}catch{}
					}
					if (xmlDeposition.Save(strTempFile) == true)
					{
						// The new record is read back from the source folder object, so AddSource
						// must fill IL1Record for it to be found.
						if (m_caseDatabase.AddSource(sourceObject) == true)
						{
							if ((cxDeposition = (CCxL1Record)sourceObject.IL1Record) != null)
							{
								if (m_dbResults != null)
								{
									importedObject = new COCObject();

									importedObject.MediaType = EOCMediaTypes.Deposition;
									importedObject.DataType = EOCDataTypes.Media;
									importedObject.SubObjects.Add(new COCObject(cxDeposition));
									importedObject.SubObjects[0].ParentObject = importedObject;

									m_dbResults.Added.Add(importedObject);
								}

								//Show the user a result.
								AddStatusResult(cxDeposition, EOCImportResults.Added);
							}
						}
						// The temporary copy is deleted whether or not AddSource succeeded.
						try{File.Delete(strTempFile);}catch{}
					}
					else
					{
						AddMessage(EF_XML_SAVE_DEPOSITION_FAILED, strTempFile);
					}
				}
			}
			catch
			{
				AddMessage( EF_ADD_SOURCE_DEPOSITION_EX, strMediaID );
			}
			
			return cxDeposition;
		}//AddSourceDeposition()

		string Expand(string strValue)
		{
			string strCRLF		= "";

			try
			{
				if (strValue != null && strValue.Length > 0 && m_importSettings != null)
				{
					if (m_importSettings.CRLFChars != EOCImportCRLF.None)
					{
						strCRLF = m_importSettings.GetCRLFChars();
					}
					if (strCRLF.Length > 0)
					{
						strValue = strValue.Replace(strCRLF, "\r\n");
						strValue = strValue.Replace(strCRLF.ToLower(), "\r\n");
						strValue = strValue.Replace(strCRLF.ToUpper(), "\r\n");
					}
				}
			}
			catch
			{
			}

			return strValue;
		}//Expand()

		/// <summary>
		/// Reads lines until COCAsciiLine.Parse accepts one, clearing the line object after each
		/// rejected line. At end of file with nothing accepted, IsEmpty makes the result null,
		/// which ends the loop in ImportAscii. OnlyDesignations applies only to AsciiDepoRun, the
		/// one caller format not listed in the override below.
		/// </summary>
		private COCAsciiLine Parse(string strCommentChars, string strDelimiters, bool bStripEmpty)
		{
			COCAsciiLine asciiLine						= null;
			string strLine			= "";
			bool bOnlyDesignations	= m_importSettings.OnlyDesignations;
			
			asciiLine = new COCAsciiLine();

			if (Format == EOCImportFormats.AsciiNotebook || 
				Format == EOCImportFormats.AsciiNames || 
				Format == EOCImportFormats.AsciiBates || 
				Format == EOCImportFormats.AsciiPresentation)
			{
				bOnlyDesignations = false;
			}

			//readline loop
			while((strLine = ReadLine()) != null)
			{
				// COCAsciiLine.Parse decides which lines are accepted. Rejected lines, such as
				// comments, still raise LineNumber through ReadLine.
				if (asciiLine.Parse( strLine, strCommentChars, strDelimiters, bStripEmpty, bOnlyDesignations ) == true)
				{
					break;	
				}					
				asciiLine.Clear();
			}

			if(asciiLine.IsEmpty == true)
			{
				asciiLine = null;
			}

			return asciiLine;
		}//Parse(string, string, bool)

		private COCAsciiLine Parse(bool bStripEmpty)
		{
			return Parse(m_strCommentCharacters, m_strDelimiters, bStripEmpty);
		}//Parse(bool)

		private COCAsciiLine Parse()
		{
			return Parse(m_strCommentCharacters, m_strDelimiters, true);
		}//Parse()

		/// <summary>
		/// Writes the pending objects and always empties the list afterwards. Names and Bates
		/// objects are records that were already changed, so each is saved with Update. All other
		/// formats are placed under a parent by SetPendingOwner. Returns false when SetPendingOwner
		/// fails or the user turns down the duplicate Bates warning.
		/// </summary>
		private bool ProcessPendingRecords()
		{
			bool bReturn = true;

			if (m_pendingObjects != null && m_pendingObjects.Count > 0)
			{
				if (m_eFormat == EOCImportFormats.AsciiNames || m_eFormat == EOCImportFormats.AsciiBates)
				{
					if (m_eFormat == EOCImportFormats.AsciiBates)
					{
						string batesInProgress = null;
						
						// Figure out what our cases are, so we know how to order Bates numbers.
						
						Dictionary<long, string> assignedBates = new Dictionary<long,string>();

						// With AssignBatesToEnd the walk covers every document in the case, sorted
						// by barcode. Otherwise it covers only the documents of pending pages,
						// with duplicates removed and sorted the same way.
						var l1s = (m_batesAssignToEnd 
							? m_caseDatabase.CxL1Records.OfType<CCxL1Record>().OrderBy(r => r, new CCxCaseRecord.ComparerBarcodeAscending()).ToList()
							: m_pendingObjects.OfType<COCObject>().Select(o => (o.IL2Record as CCxL2Record).CxL1).Distinct().OrderBy(l1 => l1, new CCxCaseRecord.ComparerBarcodeAscending()).ToList()
						);
						
						for (int i = 0; i < l1s.Count; i ++ ) {
							var l1 = l1s[i];
							
							List<CCxL2Record> l2s;
							
							// In AssignBatesToEnd mode, every page of a document is walked once
							// numbering has started or the document holds an imported page.
							// Otherwise only its pending pages are walked. Documents before the
							// first imported page therefore keep their numbers.
							if (m_batesAssignToEnd && (batesInProgress != null || m_pendingObjects.OfType<COCObject>().Any(o => (o.IL2Record as CCxL2Record).CxL1.GetBarcode() == l1.GetBarcode()))) {
								if (l1.CxL2Records.Count == 0) l1.Fill();
								
								l2s = l1.CxL2Records.OfType<CCxL2Record>().OrderBy(r => r, new CCxCaseRecord.ComparerBarcodeAscending()).ToList();
							} else {
								l2s = m_pendingObjects.OfType<COCObject>().Where(o => (o.IL2Record as CCxL2Record).CxL1.GetBarcode() == l1.GetBarcode()).Select(o => o.IL2Record as CCxL2Record).Distinct().OrderBy(l2 => l2, new CCxCaseRecord.ComparerBarcodeAscending()).ToList();
							}
							
							for (int j = 0; j < l2s.Count; j ++ ) {
								var l2 = l2s[j];
								
								// If we have pending objects, we assume they came from an import, so they get whatever Bates Number they were assigned  during the import.
								// If batesInProgress is non null, then m_batesAssignToEnd must be set, and we need to continue incrementing from, whatever Bates Number we last assigned.. 
							
								var importedBates = !m_batesAssignToEnd || m_pendingObjects.OfType<COCObject>().Any(o => o.IL2Record as CCxL2Record == l2);
							
								// An imported page keeps the number it got while its line was read
								// and restarts the counter from there. For example, if document
								// 2's first page was set to S and document 3 follows, document 2's
								// second page gets IncrementMediaId(S) and document 3's first page
								// the value after that.
								if (importedBates) {
									batesInProgress = l2.BatesNumber;
									
									assignedBates.Add(l2.AutoId, batesInProgress);
									
									batesInProgress = COCHelper.IncrementMediaId(batesInProgress);
								} else if (m_batesAssignToEnd && batesInProgress != null) {
									// Pages numbered only because of AssignBatesToEnd respect
									// SkipExistingBates, and they are added to the pending objects
									// so the Update loop below saves them too.
									if (string.IsNullOrWhiteSpace(l2.BatesNumber) || !m_batesSkipExisting) {
										l2.BatesNumber = batesInProgress;

										assignedBates.Add(l2.AutoId, batesInProgress);
									
										batesInProgress = COCHelper.IncrementMediaId(batesInProgress);
										
										m_pendingObjects.Add(new COCObject(l2));
									}
								}
							}
						}
					
						// Complain if we're assigning Bates Numbers that are the same as some existing Bates number in the case.
					
						if (m_importSettings.WarnOnDupeBates) {
							// Any L2 id returned for the numbers just assigned that is not one of
							// the pages numbered here counts as a duplicate.
							var dupeBatesNumbers = new List<string>();
							
							var allBatesByL2ID = m_caseDatabase.GetBatesNumbersByL2ID(assignedBates.Values);
							
							foreach (var allBatesEntry in allBatesByL2ID) {
								if (!assignedBates.Keys.Contains(allBatesEntry.Key)) dupeBatesNumbers.Add(allBatesEntry.Value);
							}
							
							if (dupeBatesNumbers.Any()) {
								var errMsg = "The following {0} already assigned: {1}If you continue, Bates Numbers may be duplicated in the case database. Would you like to continue importing?";
								
								// At most five duplicates are quoted in the message. For example,
								// seven duplicates show five numbers followed by ", and 2 more.".
								var strBatesNums = string.Join(", ", dupeBatesNumbers.Take(Math.Min(dupeBatesNumbers.Count(), 5)).Select(b => "\"" + b + "\"").ToArray());
								
								errMsg = string.Format(errMsg, (dupeBatesNumbers.Count > 1 ? "Bates Numbers are" : "Bates Number is"), Environment.NewLine + Environment.NewLine + strBatesNums + (dupeBatesNumbers.Count() > 5 ? string.Format(", and {0:n0} more.", dupeBatesNumbers.Count() - 5) : "") + Environment.NewLine + Environment.NewLine);
								
								var result = System.Windows.Forms.MessageBox.Show(errMsg, "Duplicate Bates Numbers", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
								// Declining clears every pending object before any Update runs, so
								// none of the Bates numbers from this import are saved.
								if (result != DialogResult.OK) {
									m_pendingObjects.Clear();
									return false;
								}
							}
						}
					}

					// Each record is saved on its own, and the results collect in m_dbResults.
					foreach (COCObject importedObject in m_pendingObjects)
					{
						m_caseDatabase.Update(importedObject, null, m_dbResults);
					}
				}
				else
				{
					// Scene, designation and notebook objects need a parent record, which
					// SetPendingOwner creates or finds.
					if (SetPendingOwner() == false)
					{
						bReturn = false;
					}
				}

				// Cleared after every write, so objects are never written twice.
				m_pendingObjects.Clear();
			}

			return bReturn;
		}//ProcessPendingRecords()

		/// <summary>
		/// Shows the ASCII import dialog with the shared settings. On OK it turns on
		/// OnlyDesignations and uses "#" comments with tab and comma as delimiters. Returns false
		/// on Cancel or on any exception.
		/// </summary>
		private bool GetAsciiSettings()
		{
			CFImportAscii wndAscii		= null;
			bool bReturn				= false;

			try
			{
				wndAscii = new CFImportAscii();
				m_sysEventTrigger.Attach(wndAscii.SysEventTrigger);

				wndAscii.ImportFormat = m_eFormat;
				wndAscii.ImportSettings = m_importSettings;
				
				if (wndAscii.ShowDialog() == DialogResult.OK)
				{
					m_importSettings.OnlyDesignations = true;
					
					//Set the Ascii parsing parameters.
					m_strCommentCharacters = "#";
					
					if (m_importSettings.OnlyDesignations == true)
						m_strDelimiters = "\t,";
					else
						m_strDelimiters = "\t";

					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}//GetAsciiSettings()
		
		/// <summary>
		/// Shows the TextMapDepoRun settings dialog and sets the same values as GetAsciiSettings.
		/// ImportTextMap does its own comma parsing, so of these values it only uses
		/// OnlyDesignations, which ImportAsciiScene and IsAsciiClip read.
		/// </summary>
		private bool GetTextMapSettings()
		{
			CFImportTextMap	wndTextMap	= null;
			bool bReturn				= false;

			try
			{
				wndTextMap = new CFImportTextMap();
				m_sysEventTrigger.Attach(wndTextMap.SysEventTrigger);

				wndTextMap.ImportFormat = m_eFormat;
				wndTextMap.ImportSettings = m_importSettings;
				
				if (wndTextMap.ShowDialog() == DialogResult.OK)
				{
					m_importSettings.OnlyDesignations = true;
					
					//Set the Ascii parsing parameters.
					m_strCommentCharacters = "#";
					
					if (m_importSettings.OnlyDesignations == true)
						m_strDelimiters = "\t,";
					else
						m_strDelimiters = "\t";

					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}
		
		/// <summary>
		/// Shows the XML settings dialog with the shared settings object. Only the dialog's result
		/// is checked.
		/// </summary>
		private bool GetXmlSettings()
		{
			CFImportXml wndImportXml	= null;
			bool bReturn				= false;

			try
			{
				wndImportXml = new CFImportXml();
				m_sysEventTrigger.Attach(wndImportXml.SysEventTrigger);

				wndImportXml.ImportSettings = m_importSettings;

				if (wndImportXml.ShowDialog() == DialogResult.OK)
				{
					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}//GetXmlSettings()

		/// <summary>
		/// Comment characters and delimiter for name files come from the settings chosen in the
		/// dialog.
		/// </summary>
		private bool GetNameSettings()
		{
			CFImportNames wndNames		= null;
			bool bReturn				= false;

			try
			{
				wndNames = new CFImportNames();
				m_sysEventTrigger.Attach(wndNames.SysEventTrigger);

				wndNames.ImportFormat = m_eFormat;
				wndNames.ImportSettings = m_importSettings;
				
				if (wndNames.ShowDialog() == DialogResult.OK)
				{
					m_strCommentCharacters = m_importSettings.CommentChars;
					m_strDelimiters = m_importSettings.GetDelimiter();

					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}//GetNameSettings()
		
		/// <summary>
		/// Besides the parsing values, the two Bates flags are copied into fields, so later changes
		/// to the settings object do not affect this import.
		/// </summary>
		private bool GetBatesSettings()
		{
			CFImportBates wndBates		= null;
			bool bReturn				= false;

			try
			{
				wndBates = new CFImportBates();
				m_sysEventTrigger.Attach(wndBates.SysEventTrigger);

				wndBates.ImportFormat = m_eFormat;
				wndBates.ImportSettings = m_importSettings;
				
				if (wndBates.ShowDialog() == DialogResult.OK)
				{
					m_strCommentCharacters = m_importSettings.CommentChars;
					m_strDelimiters = m_importSettings.GetDelimiter();

					m_batesAssignToEnd = m_importSettings.AssignBatesToEnd;
					m_batesSkipExisting = m_importSettings.SkipExistingBates;

					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}//GetBatesSettings()
		
		/// <summary>
		/// Turns one notebook entry into a command object, recursively. Media entries must resolve
		/// by barcode, and one that does not is reported and returns null, so the caller drops it.
		/// Folder entries become a named source folder holding their converted children. An
		/// exception anywhere in an entry drops that entry and its whole subtree.
		/// </summary>
		private COCObject GetCmdObject( COCNotebookObject notebookObject )
		{
			COCObject importObject		= null;
			COCObject childObject		= null;
			CCxCaseRecord cxCase		= null;
			
			try
			{
				if (notebookObject.IsMedia == true)
				{
					if ((cxCase = m_caseDatabase.GetRecordFromBarcode(notebookObject.MediaID, true)) != null)
					{
						importObject = new COCObject(cxCase);
					}
					else
					{
						AddMessage(EF_INVALID_MEDIA_ID, notebookObject.MediaID);
					}
				}
				else
				{
					importObject = new COCObject();
					importObject.SourceFolder = new COCSourceFolder();
					
					importObject.SourceFolder.Name = notebookObject.Name;
					
					if (notebookObject.Children != null && notebookObject.Children.Count > 0)
					{
						foreach(COCNotebookObject childNotebookObject in notebookObject.Children)
						{
							if ((childObject = GetCmdObject(childNotebookObject)) != null)
							{
								importObject.SourceObjects.Add(childObject);
							}
						}
					}
				}
			}
			catch
			{
				importObject = null;
			}

			return importObject;
		}//GetCmdObject(COCNotebookObject)

		/// <summary>
		/// The order of these strings must match the EF_ constants, because a constant's value is
		/// the position of its string. The %1 to %3 markers are filled from the parameters passed
		/// to Message.
		/// </summary>
		private void FillFormatter()
		{
			if (m_errFormatter == null)
				return;
			if (m_errFormatter.FormatStrings == null)
				return;

			m_errFormatter.FormatStrings.Add("Exception raised while initializing the import operation");
			m_errFormatter.FormatStrings.Add("Exception raised while retrieving the import source files");
			m_errFormatter.FormatStrings.Add("Exception raised while executing the import operation");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to create the import status form");
			m_errFormatter.FormatStrings.Add("Import failed: unable to locate %1");
			m_errFormatter.FormatStrings.Add("Import failed: unable to open %1");

			m_errFormatter.FormatStrings.Add("Exception raised while importing %1");
			m_errFormatter.FormatStrings.Add("Bad designation descriptor on line: %1");
			m_errFormatter.FormatStrings.Add("Invalid media identifier: <%1>");
			
			m_errFormatter.FormatStrings.Add("Invalid deposition identifier: <%1>");
			m_errFormatter.FormatStrings.Add("No source deposition specified");
			m_errFormatter.FormatStrings.Add("Bad highlighter identifier: <%1>");
			
			m_errFormatter.FormatStrings.Add("Start line out of range");
			m_errFormatter.FormatStrings.Add("Stop line out of range");
			m_errFormatter.FormatStrings.Add("Stop line appears before start line");

			m_errFormatter.FormatStrings.Add("Attempt to create XML designations for the specified range failed: %1");
			m_errFormatter.FormatStrings.Add("Invalid video file identifier: <%1>");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to split the path: <%1>");
			m_errFormatter.FormatStrings.Add("Exception raised while performing an update of <%1>");
			m_errFormatter.FormatStrings.Add("Exception raised while creating the backup for <%1>");
			m_errFormatter.FormatStrings.Add("Unable to assign new media identifier to the backup: OriginalID = %1 NewID = %2");
			m_errFormatter.FormatStrings.Add("Exception raised while updating the notebook references to %1");
			m_errFormatter.FormatStrings.Add("Import failed: Unable to create XML scenes");
			m_errFormatter.FormatStrings.Add("The XML source file does not identify any presentation scenes");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to import scene #%1");
			m_errFormatter.FormatStrings.Add("Import scene #%1 failed: No source identifer");
			m_errFormatter.FormatStrings.Add("Import scene #%1 failed: Source not found <%2>");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to get the parent source record for scene #%1");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the video record for designation: %1");
			m_errFormatter.FormatStrings.Add("Import scene #%1 failed: Source designation not found <%2>");
			m_errFormatter.FormatStrings.Add("Unable to locate the source deposition record for scene #%1: MediaID = <%2>");
			m_errFormatter.FormatStrings.Add("Unable to locate video source for scene #%1: MediaID = <%2> SegmentID = <%3>");
			m_errFormatter.FormatStrings.Add("Exception raised while adding an XML deposition: MediaID = <%1>");
			m_errFormatter.FormatStrings.Add("Unable to save %1 for the new deposition");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to replace presentation: MediaID = <%1>");
			m_errFormatter.FormatStrings.Add("No notebook definitions found in the file.");
			m_errFormatter.FormatStrings.Add("Bad clip start position");
			m_errFormatter.FormatStrings.Add("Bad clip stop position");
			m_errFormatter.FormatStrings.Add("Clip stop position is before start position");
			m_errFormatter.FormatStrings.Add("No media identifier");

			m_errFormatter.FormatStrings.Add("Exception raised while importing the XML designation for scene #%1: designation = %2");
			m_errFormatter.FormatStrings.Add("Exception raised while importing the XML treatment #%1 stored in %2");
			m_errFormatter.FormatStrings.Add("Import XML treatment #%1 failed. The source page could not be found: barcode = %2");
			m_errFormatter.FormatStrings.Add("Import XML treatment #%1 failed. The source barcode does not identify a document page: barcode = %2");
			m_errFormatter.FormatStrings.Add("Unable to locate source record for designation link: barcode = %1  scene #%2");
			m_errFormatter.FormatStrings.Add("Exception raised while saving the treatment's data: barcode = %1  path = %2");
			m_errFormatter.FormatStrings.Add("Exception raised while creating treatment folder: barcode = %1  path = %2");
		}//FillFormatter()

		/// <summary>
		/// All overloads without an explicit level report as Warning. The integer overloads format
		/// the message from the EF_ constant and its parameters first.
		/// </summary>
		private void AddMessage( string strMessage )
		{
			AddMessage(strMessage, EOCAlertLevels.Warning);
		}//AddMessage(string)

		private void AddMessage ( int iErrorId, object param1, object param2, object param3, EOCAlertLevels eLevel)
		{
			AddMessage ( m_errFormatter.Message(iErrorId, param1, param2, param3), eLevel );
		}//AddMessage(int, object, object, object, EOCAlertLevels)

		private void AddMessage ( int iErrorId, object param1, object param2, EOCAlertLevels eType )
		{
			AddMessage ( m_errFormatter.Message(iErrorId, param1, param2) , eType );
		}//AddMessage(int, object, object, EOCAlertLevels)

		private void AddMessage ( int iErrorId, object param1, EOCAlertLevels eLevel )
		{
			AddMessage ( m_errFormatter.Message(iErrorId, param1) , eLevel );
		}//AddMessage(int, object, EOCAlertLevels)

		private void AddMessage ( int iErrorId, EOCAlertLevels eLevel )
		{
			AddMessage ( m_errFormatter.Message(iErrorId) , eLevel );
		}//AddMessage(int, EOCAlertLevels)

		private void AddMessage ( int iErrorId, object param1, object param2, object param3)
		{
			AddMessage(iErrorId, param1, param2, param3, EOCAlertLevels.Warning);
		}//AddMessage(int, object, object, object)

		private void AddMessage ( int iErrorId, object param1, object param2 )
		{
			AddMessage( iErrorId, param1, param2, EOCAlertLevels.Warning );
		}//AddMessage(int, object, object)

		private void AddMessage ( int iErrorId, object param1 )
		{
			AddMessage(iErrorId, param1, EOCAlertLevels.Warning);
		}//AddMessage(int, object)

		private void AddMessage ( int iErrorId )
		{
			AddMessage(iErrorId, EOCAlertLevels.Warning);
		}//AddMessage(int)

		/// <summary>
		/// Adds a row to the status form's result list, but only for the XML presentation formats
		/// and only while the form is alive. Returns whether a row was added.
		/// </summary>
		private bool AddStatusResult( CCxCaseRecord caseRecord, EOCImportResults eResult )
		{
			string strID					= "";
			string strFilename				= "";
			bool bReturn					= false;

			if (Format != EOCImportFormats.XMLPresentation && Format != EOCImportFormats.XMLDepoRun)
			{
				return false;
			}
		
			try
			{
				strID = string.Format("{0}", caseRecord.GetBarcode());

				if (m_wndStatusForm != null && m_wndStatusForm.IsDisposed == false)
				{
					if (FileSpec.Length > 0)
					{
						strFilename = Path.GetFileName(FileSpec);
					}

					m_wndStatusForm.AddResult(strFilename, LineNumber, eResult, strID, caseRecord);
					
					bReturn = true;
				}
			}
			catch
			{
			}

			return bReturn;
		}//AddStatusResult(CCxCaseRecord, EOCImportResults)

		/// <summary>
		/// Sorts a scene line into one of three kinds. A single field points at a media record to
		/// add. A line whose fifth field names an AudioVisual clip imports a clip. Anything else is
		/// a page and line designation. Returns true when at least one object was added.
		/// </summary>
		private bool ImportAsciiScene(COCAsciiLine asciiLine, COCObjects importedObjects)
		{
			CCxCaseRecord cxCase			= null;
			CCxL2Record cxSegment			= null;
			long lInitialCount				= 0;
			string strID					= "";

			// AsciiPresentation always allows deposition pointers and clips. The other formats
			// follow OnlyDesignations, which limits every line to the designation path.
			bool bSceneOnly					= m_importSettings.OnlyDesignations;

			if (Format == EOCImportFormats.AsciiPresentation)
			{
				bSceneOnly = false;
			}

			if (m_caseDatabase == null)
				return false;
			
			if (Format != EOCImportFormats.AsciiPresentation && Format != EOCImportFormats.AsciiDepoRun && Format != EOCImportFormats.TextMapDepoRun)
				return false;
			
			if (asciiLine == null)
				return false;
			
			if (asciiLine.HasDataFields == false)
				return false;
			
			if (importedObjects == null)
				return false;

			lInitialCount = importedObjects.Count;

			//A line with one field is used as a pointer to a deposition.  Designations follow
			//until a line with an empty deposition field is encountered.
			if (asciiLine.DataFields.Count == 1 && bSceneOnly == false)
			{
				// An empty single field is reported as a missing media id and adds nothing.
				if (asciiLine.DataFields[0].Length > 0)
				{
					// The held designation belongs to the previous source, so it is written before
					// the pointed-to record is added.
					if (m_lastDesignation != null)
					{
						ImportAsciiDesignation(m_lastDesignation, importedObjects);
						m_lastDesignation = null;
					}
					
					//Adjust the user-typed barcode to fit the proper digit format.
					strID = AdjustBarcode(asciiLine.DataFields[0]);
					
					//Locate the record for this barcode.
					if ((cxCase = m_caseDatabase.GetRecordFromBarcode(strID, true)) != null)
					{
						importedObjects.Add(new COCObject(cxCase));
					}
					else
					{
						AddMessage(EF_INVALID_MEDIA_ID, strID);
					}
				}
				else
				{
					AddMessage(EF_NO_MEDIA_ID);
				}
			}
			else if ((cxSegment = IsAsciiClip(asciiLine)) != null)
			{
				// A clip breaks any merge run, so the held designation is written first.
				if (m_lastDesignation != null)
				{
					ImportAsciiDesignation(m_lastDesignation, importedObjects);
					m_lastDesignation = null;
				}
				ImportClip(cxSegment, asciiLine, importedObjects);
			}
			else
			{
				ImportAsciiDesignation( asciiLine, importedObjects);
			}
			
			return (importedObjects.Count - lInitialCount > 0);
		}//ImportAsciiScene(COCAsciiLine, COCObjects)

		/// <summary>
		/// Builds a designation from a line's fields and applies the carried deposition and
		/// highlighter ids. It then checks deposition, highlighter and range in that order. It
		/// tries to extend the held designation, and otherwise writes the held one and either holds
		/// or writes the new one. Returns true when at least one object was added to
		/// importedObjects.
		/// </summary>
		private bool ImportAsciiDesignation(COCAsciiLine asciiLine, COCObjects importedObjects)
		{
			COCAsciiDesignation asciiDesignation	= null;
			long lInitialCount						= 0;
		
			if (m_caseDatabase == null)
				return false;
			
			if (asciiLine == null)
				return false;
			
			if (asciiLine.HasDataFields == false)
				return false;
			
			if (importedObjects == null)
				importedObjects = new COCObjects();

			lInitialCount = importedObjects.Count;
			
			asciiDesignation = new COCAsciiDesignation();
			
			// Assign fails on a bad descriptor. Its own error text is used when it has one, and
			// the raw line text is included in the message.
			if (asciiDesignation.Assign(asciiLine.DataFields.ToArray()) == false)
			{
				if (asciiDesignation.ErrorMessage.Length > 0)
				{
					AddMessage("Invalid designation on line " + m_strLine + " : " + asciiDesignation.ErrorMessage);
				}
				else
				{
					AddMessage(EF_BAD_DESIGNATION_DESCRIPTOR, m_strLine);
				}
			}
			else
			{
				if (m_lastAsciiLine != null)
				{
					if (m_lastAsciiLine.DepositionID.Length > 0)
					{
						asciiDesignation.DepositionID = m_lastAsciiLine.DepositionID;
					}
					if (m_lastAsciiLine.HighlighterID.Length > 0)
					{
						asciiDesignation.HighlighterID = GetHighlighterID(m_lastAsciiLine.HighlighterID);
					}
				}

				// The && chain stops at the first failure, so Merge runs only for a valid
				// designation. Merge returning false means the designation was not absorbed into
				// the held one.
				if (SetDeposition(asciiDesignation) == true && 
					SetHighlighter(asciiDesignation) == true &&
					CheckRange(asciiDesignation) == true &&
					Merge(asciiDesignation, importedObjects) == false)
				{
					if (m_lastDesignation != null)
					{
						ImportAsciiDesignation(m_lastDesignation, importedObjects);
						m_lastDesignation = null;
					}
				
					// A designation that could still be extended is held instead of written. The
					// next line may then merge into it.
					if (CanMerge(asciiDesignation) == true)
					{
						m_lastDesignation = asciiDesignation;
					}
					else
					{
						ImportAsciiDesignation(asciiDesignation, importedObjects);
					}
				}
			}

			return (importedObjects.Count - lInitialCount > 0);
		}//ImportAsciiDesignation(COCAsciiLine, COCObjects)
		
		/// <summary>
		/// Writes one held or validated ASCII designation. CreateDesignations turns the page and
		/// line range into one or more XML designations, each matched to a segment of the
		/// deposition by the segment limit's XMLId. Returns how many designation records were
		/// added.
		/// </summary>
		private int ImportAsciiDesignation(COCAsciiDesignation asciiDesignation, COCObjects addedObjects)
		{
			COCXmlDesignations xmlDesignations	= null;
			COCXmlDesignation xmlDesignation	= null;
			long lMediaID						= 0;
			int iAdded							= 0;
			CCxL2Record cxSegment				= null;
			CCxL3Record cxDesignation			= null;
			CCxL1Record cxDeposition			= null;

			if (asciiDesignation == null)
				return 0;

			if (asciiDesignation.XmlDeposition == null)
				return 0;
				
			try
			{
				//Create one or more XML designations from the ascii designation.
				xmlDesignations = new COCXmlDesignations();
				
				// On failure the range is reported as "first -> last", using PGLNToString, and
				// nothing is added.
				if (asciiDesignation.XmlDeposition.CreateDesignations(
							xmlDesignations, 
							asciiDesignation.FirstPGLN, 
							asciiDesignation.LastPGLN, 
							asciiDesignation.HighlighterID) == false)
				{
					xmlDesignations.Clear();
					AddMessage(EF_CREATE_XML_DESIGNATIONS, 
						COCHelper.PGLNToString(asciiDesignation.FirstPGLN) + " -> " +
						COCHelper.PGLNToString(asciiDesignation.LastPGLN));
					return 0;
				}

				// Skipped lines are the lines that Merge dropped with SkipLine. They are removed
				// from whichever XML designation contains them.
				if (asciiDesignation.SkippedLinesCount > 0)
				{
					foreach (COCXmlDepoLine xmlLine in asciiDesignation.SkippedLines)
					{
						if ((xmlDesignation = xmlDesignations.SearchForPGLN(xmlLine.PGLN)) != null)
						{
							xmlDesignation.RemoveLine(xmlLine.PGLN);
						}
					}
				}
				
				// A designation without its own deposition record uses the one SetDeposition last
				// resolved.
				if ((cxDeposition = (CCxL1Record)asciiDesignation.ICxDeposition) == null)
				{
					cxDeposition = m_cxDeposition;
				}
				
				if (cxDeposition == null)
					return 0;
					
				if (cxDeposition.CxL2Records.Count == 0)
				{
					cxDeposition.Fill();
				}

				//Adjust the designation's start and stop times.
				if (asciiDesignation.FirstTime >= 0)
				{
					// A time of -1 means no explicit time. Given times apply only to the start of
					// the first piece and the stop of the last one.
					xmlDesignations[0].StartTime = asciiDesignation.FirstTime;
					xmlDesignations[0].StartTuned = true;
				}
				if (asciiDesignation.LastTime >= 0)
				{
					xmlDesignations[xmlDesignations.Count - 1].StopTime = asciiDesignation.LastTime;
					xmlDesignations[xmlDesignations.Count - 1].StopTuned = true;
				}

				if (Cancelled == true)
					return 0;

				foreach (COCXmlDesignation iterXmlDesignation in xmlDesignations)
				{
					lMediaID = 0;
					
					try
					{
						cxSegment = null;
						// A VideoID that is not a number throws here and leaves cxSegment null, so
						// the piece is reported as a bad video id.
						lMediaID = (long)Convert.ToInt64(iterXmlDesignation.VideoID);
						foreach (CCxL2Record iterCxSegment in cxDeposition.CxL2Records)
						{
							if (iterCxSegment.GetCxLimit() != null)
							{
								if (iterCxSegment.GetCxLimit().XMLId == lMediaID)
								{
									cxSegment = iterCxSegment;
									break;
								}
							}
						}
					}
					catch
					{
					}
					
					if (cxSegment != null)
					{
						//Add the designation using the XML designation object.
						if ((cxDesignation = m_caseDatabase.AddDesignation(cxSegment, iterXmlDesignation)) != null)
						{
							iAdded ++;
							
							if (addedObjects != null)
								addedObjects.Add(new COCObject(cxDesignation));
						}
					}
					else
					{
						AddMessage(EF_BAD_DEPOSITION_VIDEO_ID, iterXmlDesignation.VideoID);
					}
				}
			}
			catch
			{
				AddMessage(EF_CREATE_XML_DESIGNATIONS, 
					COCHelper.PGLNToString(asciiDesignation.FirstPGLN) + " -> " +
					COCHelper.PGLNToString(asciiDesignation.LastPGLN));
			}

			// A count of 0 covers every failure path, including a cancel before any piece is
			// added.
			return iAdded;
		}//ImportAsciiDesignation(COCAsciiDesignation)
		
		/// <summary>
		/// Needs at least four fields. Fields 0 and 1 are the start and stop times, and fields 2
		/// and 3 are the tuned flags, where a value above 0 means tuned. A value that cannot be
		/// parsed leaves the time at -1, so the range checks reject it.
		/// </summary>
		private bool ImportClip(CCxL2Record cxSegment, COCAsciiLine asciiLine, COCObjects importedObjects)
		{
			COCXmlDesignation xmlDesignation		= null;
			CCxL3Record cxDesignation				= null;
			long lInitialCount						= 0;
			double dStart							= -1;
			double dStop							= -1;

			if (m_caseDatabase == null)
				return false;
			
			//Must have a clip!
			if (cxSegment == null)
				return false;
				
			if (cxSegment.MediaType != EOCMediaTypes.Segment)
				return false;

			if (asciiLine == null)
				return false;
			
			if (asciiLine.HasDataFields == false)
				return false;
			
			if (asciiLine.DataFields.Count < 4)
				return false;
			
			if (importedObjects == null)
				importedObjects = new COCObjects();

			lInitialCount = importedObjects.Count;

			try
			{
				dStart = Convert.ToDouble(asciiLine.DataFields[0]);
				dStop = Convert.ToDouble(asciiLine.DataFields[1]);
			}
			catch
			{
			}
			
			// The segment's limits apply only when they are above 0. For example, with limits 10
			// to 60, a start of 5 is rejected, while with a start limit of 0 any non-negative
			// start passes.
			if (dStart < 0 || (cxSegment.GetCxLimit().Start > 0 && dStart < cxSegment.GetCxLimit().Start))
			{
				AddMessage(EF_CLIP_START_INVALID);
				return false;
			}
			if (dStop < 0 || (cxSegment.GetCxLimit().Stop > 0 && dStop > cxSegment.GetCxLimit().Stop))
			{
				AddMessage(EF_CLIP_STOP_INVALID);
				return false;
			}
			
			if(dStop < dStart)
			{
				AddMessage(EF_CLIP_EXTENTS_REVERSED);
				return false;
			}
			
			xmlDesignation			= new COCXmlDesignation();
			xmlDesignation.StartTime= dStart;
			xmlDesignation.StopTime	= dStop;
			xmlDesignation.HasText	= false;
			xmlDesignation.ScrollText= false;

			if (cxSegment.Name.Length > 0)
			{
				xmlDesignation.SetNameFromExtents(cxSegment.Name);
			}
			else
			{
				xmlDesignation.SetNameFromExtents(cxSegment.Filename);
			}

			try
			{
				// A flag that cannot be parsed leaves the designation's default.
				xmlDesignation.StartTuned = Convert.ToDouble(asciiLine.DataFields[2]) > 0;
			}
			catch
			{
			}
			try
			{
				xmlDesignation.StopTuned = Convert.ToDouble(asciiLine.DataFields[3]) > 0;
			}
			catch
			{
			}
			
			if ((cxDesignation = m_caseDatabase.AddDesignation(cxSegment, xmlDesignation)) != null)
			{
				importedObjects.Add(new COCObject(cxDesignation));
			}

			return (importedObjects.Count - lInitialCount > 0);
		}//ImportClip(CCxL2Record, COCAsciiLine, COCObjects)

		/// <summary>
		/// Puts the pending objects under a parent and adds them with one database Add. Without
		/// merging, the parent is a new or updated presentation named by the pending id or the file
		/// name. When merging with an Owner, the objects go into that record at InsertAt. Cancel,
		/// an empty list or a missing parent return false.
		/// </summary>
		private bool SetPendingOwner()
		{
			COCObject importedObject		= null;
			CGarteLixResults dbResults		= null;
			COCCommandParameters cmdParameters			= null;
			CCxCaseRecord cxParent						= null;
			CCxCaseRecord cxInsert						= null;

			bool bImportOnly						= true;

			if (m_pendingObjects == null)
				return false;
			if (m_pendingObjects.Count == 0)
				return false;
			if (Cancelled == true)
				return false;
			
			// Without merging, each file, or each media id inside a file, gets its own parent, and
			// no insertion point is used.
			if (m_bMergeSource == false)
			{
				cxParent = AddParent( m_strPendingParentID.Length>0 ? m_strPendingParentID : Path.GetFileNameWithoutExtension(FileSpec) );
				cxInsert = null;
			}
			else
			{
				if (Owner != null)
				{
					cxParent = (CCxCaseRecord)Owner;
					cxInsert = (CCxCaseRecord)InsertAt;
					bImportOnly = false;
				}
				else
				{
					// A merged import without a target names its parent after the first file,
					// because the objects may come from several files.
					cxParent = AddParent( m_strPendingParentID.Length>0 ? m_strPendingParentID : Path.GetFileNameWithoutExtension(m_aSourceFiles[0]) );
					cxInsert = null;
				}
			}

			if (cxParent == null)
			{
				return false;
			}
			// Cleared only after a parent exists, so a failed AddParent leaves the id in place.
			m_strPendingParentID = "";

			importedObject = new COCObject(cxParent);
			dbResults = new CGarteLixResults();

			// Before defaults to InsertBefore, and the insertion point goes in as the first
			// sub-object.
			if (cxInsert != null)
			{
				importedObject.SubObjects.Add(new COCObject(cxInsert));

				cmdParameters = new COCCommandParameters();
				cmdParameters.Add(EOCCommandParameters.Before, InsertBefore);
			}

			//Add the designations to the database.
			foreach (COCObject o in m_pendingObjects)
			{
				importedObject.SourceObjects.Add(o);
			}

			if (m_caseDatabase.Add(importedObject, cmdParameters, dbResults) == true)
			{
				// AddParent has already put a new parent into m_dbResults, so only objects added
				// to an existing Owner are copied over.
				if (m_dbResults != null && bImportOnly == false)
				{
					foreach (COCObject resultObject in dbResults.Added)
					{
						m_dbResults.Added.Add(resultObject);
					}
				}

				if (bImportOnly == true)
				{
					// For XML imports, an original found by AddParent is replaced by the new
					// parent, which takes over its media id, and the status row says Updated.
					// Otherwise it says Added.
					if (Format == EOCImportFormats.XMLPresentation || Format == EOCImportFormats.XMLDepoRun)
					{
						if (m_importSettings.UpdatePresentations == true && m_cxXmlOriginal != null)
						{
							Replace(m_cxXmlOriginal, (CCxL1Record)cxParent);
							AddStatusResult(cxParent, EOCImportResults.Updated);
						}
						else
						{
							AddStatusResult(cxParent, EOCImportResults.Added);
						}
					}
				}
			}
			
			//Yes, return true even if the add failed...
			return true;
		}//SetPendingOwner()

		/// <summary>
		/// Creates or finds the parent record for pending objects. Notebook imports add a notebook
		/// through the notebook manager. Presentation formats split the id into media id and name,
		/// and may reuse or replace an existing presentation when UpdatePresentations is set. Any
		/// record produced is also added to m_dbResults. Other formats return null.
		/// </summary>
		private CCxCaseRecord AddParent(string strParentID)
		{
			COCObject parentObject							= null;
			CCxCaseRecord cxRecord						= null;
			CCxL1Record cxExisting						= null;
			COCObject resultObject							= null;
			string strParentMediaID						= "";
			string strStudyNumber						= "";

			// The notebook is added under Owner at InsertAt, honouring InsertBefore, with the id
			// used as its source file name.
			if (Format == EOCImportFormats.AsciiNotebook)
			{
				if (m_caseDatabase != null && m_notebooksManager != null)
				{
					parentObject = new COCObject();
					parentObject.DataType = EOCDataTypes.Notebook;
					parentObject.SourceFile = new COCSourceFile(strParentID);

					cxRecord = m_notebooksManager.Add((CCxNotebookRecord)Owner, parentObject, (CCxNotebookRecord)InsertAt, InsertBefore, null);
				}
			}
			else if (Format == EOCImportFormats.AsciiPresentation || 
				Format == EOCImportFormats.XMLPresentation ||
				Format == EOCImportFormats.AsciiDepoRun ||
				Format == EOCImportFormats.XMLDepoRun ||
				Format == EOCImportFormats.TextMapDepoRun)
			{
				// A failed split has already been reported, and null stops SetPendingOwner.
				if (SplitImportID(strParentID, ref strParentMediaID, ref strStudyNumber) == false)
				{
					return null;
				}
				if (m_importSettings != null && m_importSettings.UpdatePresentations == true)
				{
					// A record that is not an L1, or one of another media type, is ignored, so
					// only a presentation with the same id can be updated.
					try{cxExisting = (CCxL1Record)m_caseDatabase.GetRecordFromBarcode(strParentMediaID, true);}catch{}
					if (cxExisting != null && cxExisting.MediaType != EOCMediaTypes.Presentation)
					{
						cxExisting = null;
					}
				}
					
				// Depo-run formats create DepoRun presentations, and the presentation formats
				// create MixedMedia ones.
				if (cxExisting == null)
				{
					if (Format == EOCImportFormats.AsciiDepoRun || 
						Format == EOCImportFormats.XMLDepoRun ||
						Format == EOCImportFormats.TextMapDepoRun)
					{
						cxRecord = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, strParentMediaID, strStudyNumber, EOCPresentationTypes.DepoRun);
					}
					else
					{
						cxRecord = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, strParentMediaID, strStudyNumber, EOCPresentationTypes.MixedMedia);
					}
					m_cxXmlOriginal = null;
				}
				else
				{
					// XML imports create the new presentation under a temporary Guid media id and
					// keep the old one in m_cxXmlOriginal. SetPendingOwner swaps the ids after the
					// objects are added.
					if (Format == EOCImportFormats.XMLPresentation || Format == EOCImportFormats.XMLDepoRun)
					{
						if (Format == EOCImportFormats.XMLDepoRun)
						{
							cxRecord = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, System.Guid.NewGuid().ToString(), strStudyNumber, EOCPresentationTypes.DepoRun);
						}
						else
						{
							cxRecord = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, System.Guid.NewGuid().ToString(), strStudyNumber, EOCPresentationTypes.MixedMedia);
						}
						if (cxRecord != null)
						{
							m_cxXmlOriginal = cxExisting;
						}
						else
						{
							m_cxXmlOriginal = null;
						}
					}
					else
					{
						// ASCII imports rebuild the existing presentation through Update, which
						// copies times, edits and links from matching existing designations.
						cxRecord = Update(cxExisting, strStudyNumber);
					}
				}
			}

			// The result entry holds the record's parent, with Owner1 set to the record it
			// replaces, or null for a new presentation.
			if (m_dbResults != null)
			{
				if (cxRecord != null)
				{
					resultObject = new COCObject(cxRecord.GetParent());
					resultObject.DataType = cxRecord.GetDataType();
					resultObject.Owner1 = cxExisting;
					
					resultObject.SubObjects.Add(new COCObject(cxRecord));

					m_dbResults.Added.Add(resultObject);
				}
			}

			return cxRecord;
		}//AddParent(string)

		/// <summary>
		/// Sets the designation's deposition and its XML transcript. A given id reuses the current
		/// deposition when the media id matches without regard to case. Otherwise it looks the id
		/// up. A line without an id keeps the current deposition. Returns true only when an XML
		/// deposition is available. An unknown id also clears the current deposition.
		/// </summary>
		private bool SetDeposition(COCAsciiDesignation asciiDesignation)
		{
			if (asciiDesignation.DepositionID.Length > 0)
			{
				//Check to see if this deposition is already loaded and actively reading the file.
				if (m_cxDeposition != null && 
					string.Compare(m_cxDeposition.MediaId, asciiDesignation.DepositionID, true) == 0)
				{
					// The XML deposition is loaded once per deposition, and then reused for every
					// later line that names it.
					if (XmlDeposition == null)
					{
						XmlDeposition = m_caseDatabase.GetXmlDeposition(m_cxDeposition, true, true);
					}
				}
				else
				{
					//First look in the current database tables for this deposition.
					if ((m_cxDeposition = m_caseDatabase.CxL1Records.Find(asciiDesignation.DepositionID)) == null)
					{
						//Next look on the media server.
						m_cxDeposition = m_caseDatabase.CxL1Records.Find(asciiDesignation.DepositionID, true);
					}
					// An unknown id clears both values, so a following line without an id reports
					// a missing deposition instead of using an old one.
					if (m_cxDeposition == null)
					{
						AddMessage(EF_BAD_DEPOSITION_ID, asciiDesignation.DepositionID);
						XmlDeposition = null;
					}
					else
					{
						XmlDeposition = m_caseDatabase.GetXmlDeposition(m_cxDeposition, true, true);
					}
				}
			}
			else if (XmlDeposition == null)
			{
				// A line without an id is accepted only when an earlier line has already loaded a
				// deposition.
				AddMessage(EF_NO_DEPOSITION_SPECIFIED);
			}
			// The designation gets the record's own media id, so an id given with different case
			// is normalised.
			if (m_cxDeposition != null)
			{
				asciiDesignation.DepositionID = m_cxDeposition.MediaId;
				asciiDesignation.ICxDeposition = m_cxDeposition;
				asciiDesignation.XmlDeposition = XmlDeposition;
			}

			return (XmlDeposition != null);
		}//SetDeposition(COCAsciiDesignation)

		/// <summary>
		/// Resolves the highlighter id and writes the highlighter's AutoId into the designation. An
		/// id that is not found falls back to the last highlighter found. Returns false only when
		/// no highlighter has been found yet.
		/// </summary>
		private bool SetHighlighter(COCAsciiDesignation asciiDesignation)
		{
			CCxHighlighter cxHighlighter	= null;
			
			//Guard against unaware users including the highlighter count in XML files...
			if (asciiDesignation.HighlighterID < m_caseDatabase.GetMinHighlighterId())
			{
				// For example, with a minimum id of 3, an id of 1 becomes 1 + 3 - 1 = 3.
				asciiDesignation.HighlighterID += (int)m_caseDatabase.GetMinHighlighterId() - 1;
			}

			if ((cxHighlighter = m_caseDatabase.CxHighlighters.Find((long)asciiDesignation.HighlighterID)) != null)
			{
				m_cxHighlighter = cxHighlighter;
			}

			// An id that is not found produces a warning only while there is no earlier
			// highlighter to fall back on.
			if (m_cxHighlighter == null)
			{
				AddMessage(EF_BAD_HIGHLIGHTER_ID, asciiDesignation.HighlighterID);
			}

			if (m_cxHighlighter != null)
			{
				asciiDesignation.HighlighterID = (int)m_cxHighlighter.AutoId;
			}

			return (m_cxHighlighter != null);
		}//SetHighlighter(COCAsciiDesignation)

		/// <summary>
		/// Rejects a designation whose start or stop line number is larger than the transcript's
		/// lines per page, which is checked only when that count is set. It also rejects a range
		/// that starts before the transcript's first page and line or ends after its last one, or
		/// whose stop comes before its start. Without a current deposition or transcript it returns
		/// false.
		/// </summary>
		private bool CheckRange(COCAsciiDesignation asciiDesignation)
		{
			CCxTranscript cxTranscript		= null;

			if (asciiDesignation == null)
				return false;
			if (m_cxDeposition == null)
				return false;
			if ((cxTranscript = m_cxDeposition.GetCxTranscript()) == null)
				return false;
			
			if (cxTranscript.LinesPerPage > 0)
			{
				if (asciiDesignation.FirstLine > cxTranscript.LinesPerPage)
				{
					AddMessage(EF_START_LINE_OUT_OF_RANGE);
					return false;
				}
				if (asciiDesignation.LastLine > cxTranscript.LinesPerPage)
				{
					AddMessage(EF_STOP_LINE_OUT_OF_RANGE);
					return false;
				}
			}

			if (asciiDesignation.FirstPGLN < cxTranscript.FirstPGLN)
			{
				AddMessage(EF_START_LINE_OUT_OF_RANGE);
				return false;
			}
			// A LastPGLN of 0 means the transcript's end is unknown, so there is no upper limit.
			if (cxTranscript.LastPGLN > 0 && asciiDesignation.LastPGLN > cxTranscript.LastPGLN)
			{
				AddMessage(EF_STOP_LINE_OUT_OF_RANGE);
				return false;
			}
			
			if (asciiDesignation.LastPGLN < asciiDesignation.FirstPGLN)
			{
				AddMessage(EF_DESIGNATION_EXTENTS_REVERSED);
				return false;
			}

			return true;
		}//CheckRange(COCAsciiDesignation)
		
		/// <summary>
		/// Returns true when the new designation was absorbed into m_lastDesignation by extending
		/// its end. That needs a merge mode, a held designation with the same deposition id,
		/// compatible highlighters, no explicit start time, and a start exactly at the held
		/// designation's next line. The highlighter ids are adjusted before the later checks, so a
		/// merge that then fails can still have changed one of them.
		/// </summary>
		private bool Merge(COCAsciiDesignation asciiDesignation, COCObjects mergeObjects)
		{
			bool bMergeOneBack					= false;
			
			if (m_importSettings == null)
				return false;

			if (m_importSettings.MergeDesignationMode == EOCDesignationMergeModes.None)
				return false;
			if (m_lastDesignation == null)
				return false;
			// The comparison is an exact string match, unlike the case-insensitive test in
			// SetDeposition.
			if (m_lastDesignation.DepositionID != asciiDesignation.DepositionID)
				return false;
			// Two positive highlighter ids must match to merge. A missing id on either side is
			// copied from the other.
			if (m_lastDesignation.HighlighterID > 0)
			{
				if (asciiDesignation.HighlighterID > 0)
				{
					if (m_lastDesignation.HighlighterID != asciiDesignation.HighlighterID)
						return false;
				}
				else
				{
					asciiDesignation.HighlighterID = m_lastDesignation.HighlighterID;
				}
			}
			else
			{
				m_lastDesignation.HighlighterID = asciiDesignation.HighlighterID;
			}

			// An explicit start time would be lost inside a merged range, so such designations
			// never merge.
			if (asciiDesignation.FirstTime >= 0)
				return false;
			
			if (m_importSettings.MergeDesignationMode == EOCDesignationMergeModes.AdjoiningPages)
			{
				if (asciiDesignation.FirstLine != 1)
				{
					if (asciiDesignation.FirstLine == 2 && m_importSettings.SkipFirstLine == true)
					{
						bMergeOneBack = true;
					}
					else
					{
						return false;
					}
				}
			}

			if (bMergeOneBack == true)
			{
				if (asciiDesignation.FirstPGLN - 1 != m_lastDesignation.GetNextLine())
				{
					return false;
				}
				m_lastDesignation.SkipLine(asciiDesignation.FirstPage, 1);
			}
			else
			{
				if (asciiDesignation.FirstPGLN != m_lastDesignation.GetNextLine())
				{
					return false;
				}
			}

			// Only the end fields move. The held designation keeps its start, highlighter and
			// deposition.
			m_lastDesignation.LastPage = asciiDesignation.LastPage;
			m_lastDesignation.LastLine = asciiDesignation.LastLine;
			m_lastDesignation.LastPGLN = asciiDesignation.LastPGLN;
			m_lastDesignation.LastTime = asciiDesignation.LastTime;
			
			// When the extended range can grow no further, it is written now instead of waiting
			// for another line.
			if (CanMerge(m_lastDesignation) == false)
			{
				ImportAsciiDesignation(m_lastDesignation, mergeObjects);
				m_lastDesignation = null;
			}

			return true;
		}//Merge(COCAsciiDesignation)

		/// <summary>
		/// A designation may be held for merging only when a merge mode is set and it has no
		/// explicit stop time. It also must not end on the transcript's last line, and under
		/// AdjoiningPages it must end on the last line of its page. Without a current deposition
		/// transcript it cannot be held.
		/// </summary>
		private bool CanMerge(COCAsciiDesignation asciiDesignation)
		{
			CCxTranscript cxTranscript			= null;

			if (asciiDesignation == null)
				return false;
			
			if (m_importSettings == null)
				return false;

			if (m_importSettings.MergeDesignationMode == EOCDesignationMergeModes.None)
				return false;

			if (m_importSettings.MergeDesignationMode == EOCDesignationMergeModes.AdjoiningPages &&
				asciiDesignation.LastLine != asciiDesignation.GetLinesPerPage())
			{
				return false;
			}

			if (asciiDesignation.LastTime >= 0)
				return false;

			if (m_cxDeposition != null)
			{
				cxTranscript = m_cxDeposition.GetCxTranscript();
			}
			if (cxTranscript == null)
				return false;
			if (asciiDesignation.LastPGLN == cxTranscript.LastPGLN)
				return false;
			
			return true;
		}//CanMerge(COCAsciiDesignation)
		
		/// <summary>
		/// Splits an import id into a presentation media id and a name. For example, "1001 -
		/// Opening" gives media id "1001" and name "Opening", after the leading spaces and hyphens
		/// of the name are removed. Without an inner space, both values are the whole id. The media
		/// id is then formatted by FormatL1ID. Returns false when that throws.
		/// </summary>
		private bool SplitImportID(string strImportID, ref string rMediaId, ref string rName)
		{
			string strId						= "";
			int iSplit							= 0;
			bool bReturn						= false;

			try
			{
				strId = strImportID;

				strId = COCHelper.StripLeadZeros(strId,false);
				
				iSplit = strId.IndexOf(' ');
				
				// A space at position 0 or at the end does not count, so " 1001" and "1001 " are
				// used whole.
				if (iSplit > 0 && iSplit < strId.Length - 1)
				{
					rName = strId.Substring(iSplit + 1);
					// The length check comes after removing a character, so an id like "A -" ends
					// with an empty name instead of indexing past the end.
					while (rName[0] == ' ' || rName[0] == '-')
					{
						rName = rName.Substring(1);
						if (rName.Length == 0)
							break;
					}
					rMediaId = strId.Substring(0, iSplit);
				}
				else
				{
					rName = strId;
					rMediaId = strId;
				}
				
				rMediaId = m_caseDatabase.FormatL1ID(rMediaId, EOCMediaTypes.Presentation);

				bReturn = true;
			}
			catch
			{
				AddMessage( EF_SPLIT_IMPORT_ID_EX, strImportID );
			}

			return bReturn;
		}//SplitImportID()

		/// <summary>
		/// Replaces an existing presentation with a new one. Imported designations first take
		/// times, edited transcript text and links from the best-matching existing designation. The
		/// new record is created under a Guid id. The old one is backed up or deleted, and the new
		/// one then takes the old media id through UpdateID. Returns the new record, or null when
		/// creating it throws.
		/// </summary>
		private CCxL1Record Update(CCxL1Record cxExisting, string strName)
		{
			CCxL3Records cxImported							= null;
			CCxL3Records cxExistingL3					= null;
			COCObjects notebookReferences					= null;
			CCxL1Record cxImportedL1						= null;
			string strExistingID						= "";

			try
			{
				// The old id is saved first, because CreateBackup renames the existing record
				// before the new one takes this id.
				strExistingID = cxExisting.MediaId;

				//Get the existing designations attached to this deposition.
				if (cxExisting.CxL2Records.Count == 0)
				{
					cxExisting.Fill();
				}
				// Existing designations come from the presentation's pages, either directly or as
				// the source of a scene.
				cxExistingL3 = GetDesignations(cxExisting.CxL2Records);

				//Get the new designations attached to pending objects.
				if (m_pendingObjects != null && m_pendingObjects.Count > 0)
				{
					cxImported = GetDesignations( m_pendingObjects );
				}
				
				//Update the objects.
				if (cxExistingL3 != null && cxImported != null)
				{
					// Each imported designation is matched separately, so several can draw on the
					// same existing one.
					foreach (CCxL3Record cxL3 in cxImported)
					{
						Update(cxL3, cxExistingL3);
					}
				}

				//Get the existing notebook attachments to be updated.
				notebookReferences = GetNotebookReferences(cxExisting);

				//Create a new deposition with attached designations.
				cxImportedL1 = m_caseDatabase.AddL1Record(EOCMediaTypes.Presentation, System.Guid.NewGuid().ToString(), strName);
				
				//Attach the notebook references to the new deposition.
				if (notebookReferences != null && notebookReferences.Count > 0)
				{
					Update(notebookReferences, cxImportedL1);
				}
				
				// CreateBackup keeps the old presentation under a backup id. Otherwise the old
				// presentation is deleted.
				if (m_importSettings.CreateBackup == true)
				{
					CreateBackup(cxExisting);
				}
				else
				{
					Delete(cxExisting);
				}
			
				// UpdateID runs after the old record has been renamed or removed, so the id is
				// free.
				cxImportedL1.MediaId = strExistingID;
				m_caseDatabase.CxL1Records.UpdateID( cxImportedL1 );
			}
			catch
			{
				AddMessage(EF_UPDATE_EX, cxExisting.GetBarcode());
			}
			finally
			{
				// The temporary lists are cleared whatever happens. The records they held remain
				// in the database.
				if (cxImported != null)
				{
					cxImported.Clear();
					cxImported = null;
				}
				if (cxExistingL3 != null)
				{
					cxExistingL3.Clear();
					cxExistingL3 = null;
				}
				if (notebookReferences != null)
				{
					notebookReferences.Clear();
					notebookReferences = null;
				}
			}

			return cxImportedL1;
		}//Update(CCxL1Record, string)

		/// <summary>
		/// Copies what was edited on an existing designation onto a matching imported one. The
		/// matching existing designation keeps its start and stop times and tuning, its edited
		/// transcript lines and its links inside the imported range. Returns false when nothing
		/// matches or when anything throws.
		/// </summary>
		private bool Update(CCxL3Record cxImported, CCxL3Records cxExisting)
		{
			COCXmlDesignation xmlImported			= null;
			COCXmlDesignation xmlExisting			= null;
			COCXmlDepoLines xmlUpdatedLines			= null;
			COCXmlLink xmlLink						= null;
			CCxL3Record cxMatch						= null;
			COCObject objLinkSource					= null;
			bool bReturn							= false;
			bool bUpdated							= false;
			long lImportStart						= 0;
			long lImportStop						= 0;
			int iIndex								= 0;
			
			try
			{
				if (cxImported == null)
				{
					return false;
				}
				if (cxExisting == null)
				{
					return false;
				}
				if (cxExisting.Count == 0)
				{
					return false;
				}

				// Both values are page and line numbers, so matching below is by exact page and
				// line.
				lImportStart = cxImported.FirstPGLN;
				lImportStop = cxImported.LastPGLN;

				//Locate a matching designation from the existing set.
				foreach (CCxL3Record cxL3 in cxExisting)
				{
					// An exact match on both ends wins at once. Failing that, a match on the start
					// beats a match on the stop only. For example, importing 5:1 to 7:10 against A
					// (5:1 to 6:20) and B (3:1 to 7:10) picks A in either order.
					if (lImportStart == cxL3.FirstPGLN)
					{
						if (lImportStop == cxL3.LastPGLN)
						{
							cxMatch = cxL3;
							break;
						}
						else if (cxMatch == null || cxMatch.FirstPGLN != lImportStart)
						{
							cxMatch = cxL3;
						}
					}
					else if (lImportStop == cxL3.LastPGLN)
					{
						// A stop-only match is kept only while nothing else has matched.
						if (cxMatch == null)
						{
							cxMatch = cxL3;
						}
					}
				}
				if (cxMatch == null)
				{
					return false;
				}
				if ((xmlImported = cxImported.GetXmlDesignation( true )) == null)
				{
					return false;
				}

				//Preserve times from the existing designation.
				if (cxMatch.FirstPGLN == lImportStart)
				{
					// A matching start keeps the existing tuned time. A start that does not match
					// drops tuning and falls back to the first transcript line's video start.
					cxImported.StartTime = cxMatch.StartTime;
					cxImported.StartTuned = cxMatch.StartTuned;
				}
				else if (cxImported.StartTuned == true)
				{
					cxImported.StartTuned = false;
					if (xmlImported.Transcript.Count > 0)
					{
						cxImported.StartTime = xmlImported.Transcript[0].VideoStart;
					}
				}

				// The stop is handled the same way, using the last transcript line's video stop.
				if (cxMatch.LastPGLN == lImportStop)
				{
					cxImported.StopTime = cxMatch.StopTime;
					cxImported.StopTuned = cxMatch.StopTuned;
				}
				else if (cxImported.StopTuned == true)
				{
					cxImported.StopTuned = false;
					if (xmlImported.Transcript.Count > 0)
					{
						cxImported.StopTime = xmlImported.Transcript[xmlImported.Transcript.Count - 1].VideoStop;
					}
				}
				
				//Update the database.
				m_caseDatabase.Update(new COCObject(cxImported), null, null);
				
				//Update the xml designation.
				cxImported.SetAttributes( xmlImported );
				// The XML designation is saved after SetAttributes so the times just copied reach
				// its file.
				xmlImported.Save();
				
				//Update the corresponding transcript entries.
				if ((xmlExisting = cxMatch.GetXmlDesignation(false)) != null)
				{
					// A working list sorted by page and line, so each edited existing line can be
					// found with Find.
					xmlUpdatedLines = new COCXmlDepoLines();
					xmlUpdatedLines.KeepSorted = false;

					foreach (COCXmlDepoLine xmlLine in xmlImported.Transcript)
					{
						xmlUpdatedLines.Add(xmlLine);
					}
					xmlUpdatedLines.Sort(true);
					
					foreach(COCXmlDepoLine xmlLine in xmlExisting.Transcript)
					{
						//find and update the edited line
						if (xmlLine.IsEdited == true)
						{
							if (xmlLine.PGLN >= lImportStart && xmlLine.PGLN <= lImportStop)
							{
								if ((iIndex = xmlUpdatedLines.Find(xmlLine.PGLN)) >= 0)
								{
									xmlUpdatedLines[iIndex].IsEdited = true;
									xmlUpdatedLines[iIndex].Text = xmlLine.Text;
									// The matched entry is removed so a second edited line with
									// the same page and line cannot match it again.
									xmlUpdatedLines.RemoveAt(iIndex);
									bUpdated = true;
								}
							}
						}
					}
					if (bUpdated == true)
					{
						xmlImported.Save();
					}
				}
				
				//Update the links.
				if (cxMatch.ChildCount > 0)
				{
					// Links are read from the matched designation's L4 records, which are filled
					// here if not loaded yet.
					if (cxMatch.CxL4Records.Count == 0)
					{
						cxMatch.Fill();
					}
					foreach(CCxL4Record cxL4 in cxMatch.CxL4Records)
					{
						// Only links whose page and line fall inside the imported range are
						// recreated on the imported designation.
						if (cxL4.PGLN >= lImportStart && cxL4.PGLN <= lImportStop)
						{
							xmlLink = new COCXmlLink();
							cxL4.SetAttributes(xmlLink);
							xmlLink.SourceDbID = "";
						
							objLinkSource = new COCObject(cxImported);
							objLinkSource.XmlDesignation = xmlImported;
							objLinkSource.SourceObjects.Add(new COCObject());
							objLinkSource.SourceObjects[0].XmlLink = xmlLink;
					
							if (m_caseDatabase.Add(objLinkSource, null, null) == true)
							{
								xmlImported.Links.Add(xmlLink);
							}
						}
					}
					// The file is saved only when at least one link was added.
					if (xmlImported.Links.Count > 0)
					{
						xmlImported.Save();
					}
				}
				
				bReturn = true;
			}
			catch
			{
			}

			return bReturn;
		}//Update(CCxL3Record, CCxL3Records)

		/// <summary>
		/// Renames the original presentation to its barcode plus "_IMPORT_BACKUP". An older backup
		/// with that id is deleted first. An UpdateID result of 0 counts as success and adds the
		/// record to the Updated results, and any other result is reported as a failure.
		/// </summary>
		private bool CreateBackup(CCxL1Record dxOriginal)
		{
			CCxL1Record cxExisting			= null;
			string strBackupID				= "";
			string strOriginalID			= "";
			bool bReturn					= false;

			try
			{
				strOriginalID = dxOriginal.GetBarcode();
				
				strBackupID = strOriginalID + "_IMPORT_BACKUP";
				
				// Keeps exactly one backup per presentation, because a second import would
				// otherwise collide with the earlier backup id.
				if ((cxExisting = m_caseDatabase.CxL1Records.Find(strBackupID)) != null)
				{
					Delete(cxExisting);
				}

				dxOriginal.MediaId = strBackupID;
				
				if (m_caseDatabase.CxL1Records.UpdateID( dxOriginal ) == 0)
				{
					if (m_dbResults != null && m_dbResults.Updated != null)
					{
						m_dbResults.Updated.Add(new COCObject(dxOriginal));
					}
					bReturn = true;
				}
				else
				{
					AddMessage(EF_CREATE_BACKUP_FAILED, strOriginalID, strBackupID);
				}
			}
			catch
			{
				AddMessage(EF_CREATE_BACKUP_EX, strBackupID);
			}
			
			return bReturn;
		}//CreateBackup(CCxL1Record)
		
		private bool Update(COCObjects notebookReferences, CCxL1Record dxImported)
		{
			bool bReturn					= false;
			CGarteLixResults dbResults		= null;
			COCCommandParameters cmdParameters			= null;

			try
			{
				if (notebookReferences == null)
				{
					return true;
				}
				if (notebookReferences.Count == 0)
				{
					return true;
				}
				
				cmdParameters = new COCCommandParameters();
				cmdParameters.Add(EOCCommandParameters.Before, true);

				dbResults = new CGarteLixResults();

				foreach (COCObject objNotebookReference in notebookReferences)
				{
					dbResults.Clear();

					objNotebookReference.SourceObjects.Add(new COCObject(dxImported));
					
					if (m_caseDatabase.Add(objNotebookReference, cmdParameters, dbResults) == true)
					{
						if (m_dbResults != null && dbResults.Added.Count > 0)
						{
							foreach (COCObject objNotebookAdd in dbResults.Added)
							{
								m_dbResults.Added.Add(objNotebookAdd);
							}
						}
					}
				}
				
				bReturn = true;
			}
			catch
			{
				AddMessage(EF_UPDATE_NOTEBOOK_ENTRIES_EX, dxImported.MediaId);
			}

			return bReturn;
		}//Update()

		/// <summary>
		/// Collects designation records from pending objects, either directly or as the source of a
		/// scene. Returns null instead of an empty list, which is the case the Update callers test
		/// for.
		/// </summary>
		private CCxL3Records GetDesignations( COCObjects sourceObjects )
		{
			CCxL3Records cxDesignations					= null;
			CCxL2Record cxL2							= null;
			CCxCaseRecord cxRecord						= null;
		
			try
			{
				cxDesignations = new CCxL3Records(m_caseDatabase);

				foreach (COCObject objSource in sourceObjects)
				{
					if ((cxRecord = (CCxCaseRecord)objSource.GetMediaRecord()) != null)
					{
						switch (cxRecord.MediaType)
						{
							case EOCMediaTypes.Designation:
							{
								cxDesignations.AddList((CCxL3Record)cxRecord);
							}break;
							case EOCMediaTypes.Scene:
							{
								cxL2 = (CCxL2Record)cxRecord;
								if (cxL2.GetSource() != null && cxL2.GetSource().MediaType == EOCMediaTypes.Designation)
								{
									cxDesignations.AddList((CCxL3Record)cxL2.GetSource());
								}
							}break;
						}
					}
				}
			}
			catch
			{
			}

			if (cxDesignations != null && cxDesignations.Count > 0)
				return cxDesignations;
			else
				return null;
		}//GetDesignations(COCObjects)

		/// <summary>
		/// Same collection as the overload above, but over page records. Exceptions are swallowed
		/// and may leave a partial list.
		/// </summary>
		private CCxL3Records GetDesignations( CCxCaseRecords cxSource )
		{
			CCxL3Records cxDesignations					= null;
			CCxL2Record cxL2							= null;
		
			try
			{
				cxDesignations = new CCxL3Records(m_caseDatabase);

				foreach (CCxCaseRecord cxRecord in cxSource)
				{
					switch (cxRecord.MediaType)
					{
						case EOCMediaTypes.Designation:
						{
							cxDesignations.AddList((CCxL3Record)cxRecord);
						}break;
						case EOCMediaTypes.Scene:
						{
							cxL2 = (CCxL2Record)cxRecord;
							if (cxL2.GetSource() != null && cxL2.GetSource().MediaType == EOCMediaTypes.Designation)
							{
								cxDesignations.AddList((CCxL3Record)cxL2.GetSource());
							}
						}break;
					}
				}
			}
			catch
			{
			}

			if (cxDesignations != null && cxDesignations.Count > 0)
				return cxDesignations;
			else
				return null;
		}//GetDesignations(CCxCaseRecords)

		private COCObjects GetNotebookReferences(CCxL1Record cxPresentation)
		{
			return null;
		}//GetNotebookReferences()

		/// <summary>
		/// Deletes a record through its parent object and copies the deleted results into
		/// m_dbResults. Returns false without a database or record, or when the delete fails or
		/// throws.
		/// </summary>
		private bool Delete(CCxCaseRecord dxRecord)
		{
			CGarteLixResults dbResults		= null;
			COCObject importedObject		= null;
			bool bReturn					= false;
			
			try
			{
				if (m_caseDatabase == null)
				{
					return false;
				}
				if (dxRecord == null)
				{
					return false;
				}
				
				importedObject = new COCObject(dxRecord.GetParent());
				importedObject.SubObjects.Add(new COCObject(dxRecord));

				dbResults = new CGarteLixResults();

				if (m_caseDatabase.Delete(importedObject, null, dbResults) == true)
				{
					bReturn = true;
					if (m_dbResults != null)
					{
						foreach (COCObject resultObject in dbResults.Deleted)
						{
							m_dbResults.Deleted.Add(resultObject);
						}
					}

					dbResults.Clear();
					dbResults = null;
				}
			}
			catch
			{
			}

			return bReturn;
		}//Delete()
		
		/// <summary>
		/// Backs up or deletes the existing presentation, then gives the imported presentation the
		/// old media id through UpdateID. An exception is reported with the old barcode.
		/// </summary>
		private bool Replace(CCxL1Record dxExisting, CCxL1Record dxImported)
		{
			bool bReturn					= true;
			string strMediaID				= "";

			try
			{
				strMediaID = dxExisting.MediaId;
				
				if (m_importSettings.CreateBackup == true)
				{
					CreateBackup(dxExisting);
				}
				else
				{
					Delete(dxExisting);
				}

				dxImported.MediaId = strMediaID;
				m_caseDatabase.CxL1Records.UpdateID( dxImported );
			}
			catch
			{
				AddMessage(EF_REPLACE_PRESENTATION_EX, dxExisting.GetBarcode());
			}

			return bReturn;
		}//Replace()

		/// <summary>
		/// Normalises a typed barcode. Quotes are stripped, leading zeros are stripped when the
		/// register setting is Lead, and the part before the first dot is formatted by FormatL1ID.
		/// Everything from the dot on is put back unchanged. For example, "12.3" formats "12" and
		/// then appends ".3".
		/// </summary>
		private string AdjustBarcode(string strBarcode)
		{
			string strID = "";

			string strRootID		= "";
			string strExtension		= "";

			int iPathIndex			= -1;

			strID = COCHelper.StripQuotes( strBarcode, true);
			
			strID = COCHelper.StripLeadZeros( strID, 
				m_caseDatabase.RegisterSettings.StripZeros == EOCStripZeros.Lead );

			if ((iPathIndex = strID.IndexOf(".")) >= 0)
			{
				strRootID = strID.Substring(0,iPathIndex);
				strExtension = strID.Substring(iPathIndex);
			}
			else
			{
				strRootID = strID;
			}

			strID = m_caseDatabase.FormatL1ID(strRootID, EOCMediaTypes.Unknown);
			
			if (strExtension.Length > 0)
			{
				strID += strExtension;
			}

			return strID;
		}//AdjustBarcode(string)

		/// <summary>
		/// Returns the clip segment named by a line's fifth field, which is passed through
		/// AdjustBarcode. The field may name a segment whose parent is AudioVisual, or an
		/// AudioVisual record, in which case its first segment is used. Returns null for short
		/// lines, an empty field, scene-only mode or any other media type.
		/// </summary>
		private CCxL2Record IsAsciiClip(COCAsciiLine asciiLine)
		{
			string strBarcode				= "";
			CCxCaseRecord cxCase			= null;
			bool bSceneOnly					= m_importSettings.OnlyDesignations;

			if (Format == EOCImportFormats.AsciiPresentation)
			{
				bSceneOnly = false;
			}

			// OnlyDesignations turns off clip lines, except for AsciiPresentation files.
			if (bSceneOnly == true)
				return null;

			if (asciiLine.DataFields.Count < 5)
				return null;
			if (asciiLine.DataFields[4].Length == 0)
				return null;

			strBarcode = AdjustBarcode(asciiLine.DataFields[4]);

			if (strBarcode.Length == 0)
				return null;
				
			if ((cxCase = m_caseDatabase.GetRecordFromBarcode(strBarcode, true)) != null)
			{
				if (cxCase.MediaType == EOCMediaTypes.Segment)
				{
					if (cxCase.GetParent() != null && cxCase.GetParent().MediaType == EOCMediaTypes.AudioVisual)
						return (CCxL2Record)cxCase;
				}
				else if (cxCase.MediaType == EOCMediaTypes.AudioVisual)
				{
					if (((CCxL1Record)cxCase).CxL2Records.Count == 0)
						((CCxL1Record)cxCase).Fill();
					if (((CCxL1Record)cxCase).CxL2Records.Count > 0)
						return ((CCxL1Record)cxCase).CxL2Records[0];
				}
			}

			return null;
		}//IsAsciiClip(COCAsciiLine)
		
		/// <summary>
		/// Turns a highlighter id from a file into a database AutoId. Numeric ids are parsed and
		/// shifted by the database minimum, and other text is looked up by name. An id that does
		/// not resolve falls back to the first highlighter. An empty string returns -1.
		/// </summary>
		private int GetHighlighterID(string strID)
		{
			CCxHighlighter cxHighlighter			= null;
			int iValue								= -1;
			
			if (strID.Length > 0)
			{
				if (COCHelper.IsNumeric(strID) == true)
				{
					try
					{
						iValue = Convert.ToInt32(strID);
					}
					catch
					{
						// A numeric string too long for an int becomes 1.
						iValue = 1;
					}
					
					// For example, with a minimum of 4, "2" becomes 2 + 4 - 1 = 5.
					if (iValue < m_caseDatabase.GetMinHighlighterId())
					{
						iValue += (int)m_caseDatabase.GetMinHighlighterId() - 1;
					}

					cxHighlighter = m_caseDatabase.CxHighlighters.Find((long)iValue);
				}
				else
				{
					cxHighlighter = m_caseDatabase.CxHighlighters.Find(strID);
				}

				if (cxHighlighter == null)
				{
					// An unknown numeric or named id silently becomes the first highlighter in the
					// collection.
					cxHighlighter = m_caseDatabase.CxHighlighters[0];
				}
			}

			if (cxHighlighter == null)
				return -1;

			return (int)cxHighlighter.AutoId;
		}//GetHighlighterID(string)
	}
}
