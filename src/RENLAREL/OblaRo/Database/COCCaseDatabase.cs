/*
 * Manages one open case: it creates a case by copying a schema .mdb into a case folder, opens the
 * tables, and keeps the media tree of L1 to L4 records in memory, loading child lists lazily with
 * Fill when one is empty. Records have two addresses: the dotted AutoId path that GetUniqueId
 * builds and GetCaseRecord reads, and the barcode of L1 MediaId plus child BarcodeIds that
 * GetBarcode builds and GetRecordFromBarcode reads. GetCasePath, GetFolderSpec and GetFileSpec
 * turn a record into a disk path from the case folders that FillCaseFolders builds out of the case
 * settings. Add, Delete, Update, Import and Export take COCObject trees from the command layer,
 * pass notebook work to the notebook manager, and report changes in a results object. Open must
 * come before any other call, and Close releases everything and clears the folder state.
 */
namespace RENLAREL.OblaRo.Database
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Data;
	using System.Windows.Forms;
	using RENLAREL.OblaRo.Boxes;
	using RENLAREL.OblaRo.CSLib;
	using RENLAREL.OblaRo.CSLib.Xml;
	using RENLAREL.OblaRo.OCX;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Data.Common;
	using System.Linq;

	///////////////////////////////////////////////////////////////////////////////
	// Main OblaRo CaseDB Class
	public class COCCaseDatabase: COCBaseDatabase, IDisposable
	{
		///////////////////////////////////////////////////////////////////////////
		// Version Information
		//
		public const int CASEDB_MAJOR_VER = 1;
		public const int CASEDB_MINOR_VER = 0;
		public const int CASEDB_QEF_VER = 0;
		public const int CASEDB_BUILD_VER = 0;
		/// <summary>
		/// Written into the Version column of the case property row that InitCaseProperties
		/// creates. SetCaseVersion clears that column when it writes the numeric parts instead. The
		/// major, minor and QEF constants above are packed by GetPackedVer(true) and compared with
		/// the case's stored version in CheckVersions.
		/// </summary>
		public const string CASEDB_VERSION = "1.0.0.0";

		///////////////////////////////////////////////////////////////////////////
		// Error Formatter Ids
		//
		public const int EF_CASEDB_OPEN_TABLES_EX = 20;
		/// <summary>
		/// The ids run one after another from 20 to 72, in the same order as the format strings
		/// that FillFormatter appends after the base class strings. Add a new id and its string
		/// together at the end of both lists, or every later message shifts to the wrong id.
		/// </summary>
		public const int EF_CASEDB_CREATE_NO_SCHEMA = 21;
		public const int EF_CASEDB_COPY_SCHEMA_FAILED = 22;
		public const int EF_CASEDB_GET_RECORD_FROM_BARCODE_EX = 23;
		public const int EF_CASEDB_GET_RECORD_FROM_BARCODE_FAILED = 24;
		public const int EF_CASEDB_GET_RECORD_FROM_ID_EX = 25;
		public const int EF_CASEDB_GET_RECORD_FROM_ID_FAILED = 26;
        public const int EF_CASEDB_GET_RECORDS_FROM_BARCODES_EX = 27;
		public const int EF_CASEDB_REGISTER_CLOSED = 28;
		public const int EF_CASEDB_CREATE_FOLDER_FAILED = 29;
		public const int EF_CASEDB_ADD_L1_RECORD_INVALID_TYPE = 30;
		public const int EF_CASEDB_ADD_DESIGNATION_EX = 31;
		public const int EF_CASEDB_ADD_LINK_EX = 32;
		public const int EF_CASEDB_ADD_LIMIT_EX = 33;
        public const int EF_CASEDB_ADD_TREATMENT_EX = 34;
        public const int EF_CASEDB_ADD_COPY_SOURCE_NOT_FOUND = 35;
		public const int EF_CASEDB_ADD_COPY_LOAD_FAILED = 36;
        public const int EF_CASEDB_ADD_COPY_LINKS_EX = 37;
        public const int EF_CASEDB_ADD_LIVE_TREATMENT_EX = 38;
        public const int EF_CASEDB_SET_BRIEF_NAME_EX = 39;
        public const int EF_CASEDB_SET_CASE_NAME_EX = 40;
        public const int EF_CASEDB_FIRE_UPDATE_EVENT_EX = 41;
        public const int EF_CASEDB_FIRE_COMMAND_EX = 42;
        public const int EF_CASEDB_EXPORT_EX = 43;
        public const int EF_CASEDB_IMPORT_EX = 44;
        public const int EF_CASEDB_MOVE_EX = 45;
        public const int EF_CASEDB_GET_XML_CASE_SETTINGS_EX = 46;
        public const int EF_CASEDB_GET_XML_DEPOSITION_NO_RECORD = 47;
        public const int EF_CASEDB_GET_XML_DEPOSITION_NO_TRANSCRIPT = 48;
        public const int EF_CASEDB_GET_XML_DEPOSITION_NO_FILE = 49;
        public const int EF_CASEDB_GET_XML_DEPOSITION_EX = 50;
        public const int EF_CASEDB_GET_SOURCE_FOLDER_NOT_FOUND = 51;
        public const int EF_CASEDB_GET_SOURCE_LINK_FOLDER = 52;
        public const int EF_CASEDB_GET_SCENES_EX = 53;
        public const int EF_CASEDB_GET_LINKS_EX = 54;
        public const int EF_CASEDB_GET_OCLIVE_TREATMENTS_EX = 55;
        public const int EF_CASEDB_GET_CASE_FOLDER_EX = 56;
        public const int EF_CASEDB_ON_AFTER_SET_PREFERENCES_EX = 57;
        public const int EF_CASEDB_SET_RELATIVE_PATH_EX = 58;
        public const int EF_CASEDB_CREATE_XML_DESIGNATION_EX = 59;
        public const int EF_CASEDB_CREATE_L1_FROM_TYPE_EX = 60;
        public const int EF_CASEDB_DELETE_SOURCE_EX = 61;
        public const int EF_CASEDB_LINK_SOURCE_NOT_FOUND = 62;
        public const int EF_CASEDB_EDIT_DESIGNATIONS_EX = 63;
        public const int EF_CASEDB_REORDER_NO_CHILDREN = 64;
        public const int EF_CASEDB_GET_DURATION_EX = 65;
        public const int EF_CX_HIGHLIGHTER_ADD_EX = 66;
        public const int EF_CX_L1_UPDATE_MEDIA_ID_EX = 67;
        public const int EF_CX_RECORD_ADD_EX = 68;
        public const int EF_CX_RECORD_EXCHANGE_FIELDS_EX = 69;
        public const int EF_CX_RECORD_ADD_SQL_EX = 70;
        public const int EF_CX_RECORD_INVALID_AUTO_ID = 71;
        public const int EF_CASEDB_GET_RECORD_NAME_OR_BATES_EX = 72;
		///////////////////////////////////////////////////////////////////////////
		// Database Registrar
		//
		private COCRegistrar m_dbRegistrar = new COCRegistrar();

		///////////////////////////////////////////////////////////////////////////
		// Notebook Manager
		//
		private COCNotebookManager m_notebooksManager = new COCNotebookManager();


		///////////////////////////////////////////////////////////////////////////
		// Database Importer
		//
		private COCImporter m_dbImporter = new COCImporter();

		///////////////////////////////////////////////////////////////////////////
		// Database Exporter
		//
		private COCExporter m_dbExporter = new COCExporter();

		///////////////////////////////////////////////////////////////////////////
		// Database Designation Editor
		//
		private COCDesignationEditor m_dbDesignationEditor = new COCDesignationEditor();

		///////////////////////////////////////////////////////////////////////////
		// Media Types & Settings
		//
		private COCMediaTypes m_mediaTypes = null;
		/// <summary>
		/// Media and source type tables are set from outside through MediaTypes and SourceTypes.
		/// Until they are set, the GetMediaType overloads return null. GetSource calls Find on the
		/// source types without a null check, so they must be set before pages or videos are added
		/// through AddMedia.
		/// </summary>
		private COCSourceTypes m_sourceTypes = null;
		/// <summary>
		/// Created once and reused for every case. Open points it at the case folder and loads the
		/// case's .xml settings into it, OnAfterSetPreferences reloads it, and Close clears it
		/// instead of replacing it.
		/// </summary>
		private COCCaseSettings m_caseSettings = new COCCaseSettings();
		/// <summary>
		/// Holds one COCSourceFolder per EOCCaseFolders value, added by FillCaseFolders in enum
		/// order. GetCaseFolder and GetFolderSpec(CCxTranscript) read fixed slots 0 to 5, so they
		/// depend on that order.
		/// </summary>
		private COCSourceFolders m_caseFolders = new COCSourceFolders();
		/// <summary>
		/// Set by the host. DisableKeyboardHook writes to it, and FormatL1ID and Export read it.
		/// FormatL1ID uses it without a null check.
		/// </summary>
		private COCAppSettings m_appSettings = null;
		/// <summary>
		/// Created by SetLocalSettings when a case is opened or created. Close stamps LastClosed,
		/// saves, clears and drops it, so the next Open starts a fresh instance.
		/// </summary>
		private COCLocalSettings m_localSettings = null; 
		/// <summary>
		/// Folder that Create searches for _oc_schema.mdb. When it is empty, Create uses the
		/// process's current directory instead.
		/// </summary>
		private string m_strAppFolder = Environment.CurrentDirectory;
		/// <summary>
		/// Case folder set by the private Open. It is the base for default case folder
		/// paths and for the _exchange\treatments import folder, and Close empties it.
		/// </summary>
		private string m_strFolder = Environment.CurrentDirectory;

		
		///////////////////////////////////////////////////////////////////////////
		// OCX Video handle
		//
		private COcxVideo m_ocxVideo = null;

		///////////////////////////////////////////////////////////////////////////
		// Properties / Extended
		//
		private CCxCaseProperty m_cxCaseProp = null;
		/// <summary>
		/// Current user row, found by name or newly added in Open, and added in Create. GetUserId
		/// and GetUserName read it, and SetLocalSettings passes its name on.
		/// </summary>
		private CCxUser m_cxUser = null;
		/// <summary>
		/// Case property table. Only its first row, kept in m_cxCaseProp, is ever read or written
		/// here.
		/// </summary>
		private CCxCaseProperties m_cxCaseProperties = null;
		private CCxUsers m_cxUsers = null;
		/// <summary>
		/// Root of the media tree. It is null while no case is open, which is how Register,
		/// IsValidRecord and OnAfterSetPreferences tell that a case is closed.
		/// </summary>
		private CCxL1Records m_cxL1Records = null;
		/// <summary>
		/// Open sets this to null when its Fill fails, so CxHighlighters can be null on an open
		/// case; FillHighlighters then adds nothing.
		/// </summary>
		private CCxHighlighters m_cxHighlighters = null;
		private CCxTranscripts m_cxTranscripts = null;
		/// <summary>
		/// Trash list shared by Delete and the DeleteMedia overloads. Every group of records
		/// removed during one Delete call, including dependents removed by nested calls, is
		/// gathered here, copied into the results and then cleared. A nested Delete would clear it
		/// midway.
		/// </summary>
		private COCObjects m_trashCan = new COCObjects();
		/// <summary>
		/// Passed into every COCCommandArgs that FireCommand builds. It stays -1 until the host
		/// sets AppViewId.
		/// </summary>
		private int m_iAppViewId = -1;
		
		///////////////////////////////////////////////////////////////////////////
		// Events
		//
		public event OCCommandHandler OCCommandEvent = null;

		public delegate void DatabaseEventHandler(object O, COCObjects aObjects);

		///////////////////////////////////////////////////////////////////////////
		// Delete Media Helpers
		//
		private const int CONFIRM_DELETE_RESPONSE_NONE = 0;
		/// <summary>
		/// DeleteMedia reports the user's answer through these values: NONE when no question was
		/// asked, OK when the user agreed, CANCEL when the user refused. Delete stops asking after
		/// the first OK and stops its loop on CANCEL.
		/// </summary>
		private const int CONFIRM_DELETE_RESPONSE_OK = 1;
		private const int CONFIRM_DELETE_RESPONSE_CANCEL = 2;

		///////////////////////////////////////////////////////////////////////////
		// Constructor
		//
		public COCCaseDatabase()
		{
			// Each helper gets a back reference to this database. Their error and diagnostic
			// events are then routed to OnError and OnDiagnostic, so helper failures pass through
			// this class's FireError and its status-window routing.
			m_dbDesignationEditor.CaseDatabase = this;
			m_dbImporter.CaseDatabase = this;
			m_dbExporter.CaseDatabase = this;
			m_notebooksManager.CaseDatabase = this;
			SetHandlers(m_dbDesignationEditor.SysEventTrigger);
			SetHandlers(m_dbImporter.SysEventTrigger);
			SetHandlers(m_dbExporter.SysEventTrigger);
			SetHandlers(m_notebooksManager.SysEventTrigger);
		}

		///////////////////////////////////////////////////////////////////////////
		// Disposable Methods
		//
		public void Dispose()
		{
			// Disposing closes the case. A using block around an opened database therefore saves
			// local settings and releases the tables on exit.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				Close();
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// Event Handlers
		//
		private void OnOCCommand(object O, COCCommandArgs Args)
		{
			if(OCCommandEvent != null) OCCommandEvent(O, Args);
		}

		///////////////////////////////////////////////////////////////////////////
		// Public Database Methods
		//
		
		///////////////////////////////////////////////////////////////////////////
		// CaseExists()
		//
		public bool CaseExists(string strFolder)
		{
			// True when the database file that COCHelper.GetCaseFileSpec names for the folder
			// exists. Only the file is checked; the case folders and settings file are not.
			return FindFile(GetFileSpec(strFolder));
		}

		///////////////////////////////////////////////////////////////////////////
		// WarningMsg()
		//
		public void WarningMsg(string strMessage, string strTitle)
		{
			// Shows a modal exclamation box. An empty message shows nothing, and a null message
			// throws on Length.
			if(strMessage.Length > 0)
			{
				MessageBox.Show(strMessage,strTitle,MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
			}
		}

		public void WarningMsg(string strMessage)
		{
			WarningMsg(strMessage,"Warning");
		}

		///////////////////////////////////////////////////////////////////////////
		// GetCaseRecord()
		//
		// Overloads:
		//
		public CCxCaseRecord GetCaseRecord(string strCaseId, bool bSuppress)
		{
			//
			// strCaseId can be a merge of IDs in the format xxx.xxx.xxx
			//
			char [] aDelims = {'.'};
			// Walks the dotted AutoId path that GetUniqueId builds. The first part is looked up
			// among the L1 records, and each later part among the children of the record found so
			// far, after Fill when that child list is empty. For "12.40.7" it finds L1 12, then
			// its L2 40, then L3 7 under that L2, and returns the L3. Parts after a fourth are
			// ignored, because the L4 step always leaves the loop.
			CCxL1Record cxL1Record = null;
			CCxL2Record cxL2Record = null;
			CCxL3Record cxL3Record = null;
			CCxL4Record cxL4Record = null;
			long lId = 0;
			bool bError = false;

			try
			{
				// A null or empty id returns null without raising an error, even when bSuppress is
				// false.
				if(strCaseId == null || strCaseId.Length == 0)
				{
					return null;
				}
				string [] aIDS = strCaseId.Split(aDelims);
				if(aIDS == null || aIDS.Length == 0)
				{
					return null;
				}
				foreach(string i in aIDS)
				{
					// A part that is not a number makes Convert throw. The catch then returns null
					// and, unless bSuppress is set, reports the id with the exception.
					lId = Convert.ToInt64(i);
					if(cxL1Record == null)
					{
						if((cxL1Record = m_cxL1Records.Find(lId,false)) == null)
						{
							bError = true;
							break;
						}
						continue;
					}
					if(cxL2Record == null)
					{
						if(cxL1Record.CxL2Records.Count == 0)
						{
							cxL1Record.Fill();
						}
						if((cxL2Record = cxL1Record.CxL2Records.Find(lId,false)) == null)
						{
							bError = true;
							break;
						}
						continue;
					}
					if(cxL3Record == null)
					{
						if(cxL2Record.CxL3Records.Count == 0)
						{
							cxL2Record.Fill();
						}
						if((cxL3Record = cxL2Record.CxL3Records.Find(lId,false)) == null)
						{
							bError = true;
							break;
						}
						continue;
					}

					//
					// Must be a L4
					//
					if(cxL3Record.CxL4Records.Count == 0)
					{
						cxL3Record.Fill();
					}
					if((cxL4Record = cxL3Record.CxL4Records.Find(lId,false)) == null)
					{
						bError = true;
					}
					break;
				}
				// A part that matches nothing fails the whole lookup. The deepest record found
				// before that part is not returned.
				if(bError)
				{
					if(bSuppress == false)
					{
						FireError(this,"GetCaseRecord", ErrFormatter.Message(EF_CASEDB_GET_RECORD_FROM_ID_FAILED,strCaseId));
					}
					return null;
				}
				// The deepest record that was set is returned, so the tier of the result equals
				// the number of parts walked.
				if(cxL4Record != null) return cxL4Record;
				if(cxL3Record != null) return cxL3Record;
				if(cxL2Record != null) return cxL2Record;
				return cxL1Record;
			}
			catch(Exception e)
			{
				if(bSuppress == false)
				{
					FireError(this,"GetCaseRecord", ErrFormatter.Message(
						EF_CASEDB_GET_RECORD_FROM_ID_EX,strCaseId),e);
				}
				return null;
			}
		}

		public CCxCaseRecord GetCaseRecord(COCObject cxObject)
		{
			// Returns the record behind the command object, or null for a null object. The cast
			// throws if GetRecord returns something that is not a case record.
			CCxCaseRecord cxCaseRecord = null;

			if(cxObject != null)
			{
				cxCaseRecord = (CCxCaseRecord) cxObject.GetRecord();
			}
			return cxCaseRecord;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddL1Record()
		//
		public void Add(int iAdd, EOCMediaTypes eType)
		{
			// Creates iAdd default records of the given type and stores each one. The first
			// failure to create or to store stops the loop, and the records already stored stay in
			// the case.
			CCxL1Record cxL1 = null;

			for(int i = 0; i < iAdd; i++)
			{
				if((cxL1 = CreateL1Record(eType)) == null)
				{
					return;
				}
				//
				// Add to database
				//
				if(cxL1 != null)
				{
					if(m_cxL1Records.Add(cxL1) == null)
					{
						return;
					}
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// Add()
		// 
		// Overloads:
		//
		public bool Add(
			COCObject addObject, 
			COCCommandParameters cmdParameters,
			CGarteLixResults dbResults
		)
		{
			// Media objects go through AddMedia and notebook objects through the notebook manager.
			// Both fill addedObjects. Any other data type adds nothing, so the call returns false.
			COCObjects addedObjects = null;
			COCObject updatedObject = null;
			
			bool bAdded = false;

			addedObjects = new COCObjects();
			//
			// This seems redundant but I might want to do custom stuff per type
			//
			if(EOCDataTypes.Media == addObject.DataType)
			{
				AddMedia(addObject,addedObjects,cmdParameters);
			}
			else if(EOCDataTypes.Notebook == addObject.DataType)
			{
				m_notebooksManager.Add(addObject,cmdParameters, addedObjects);
			}
			
			// A return object is created only when the caller has none; it carries the added
			// objects as its SourceObjects. A return object the caller already set is kept as it
			// is.
			if(addedObjects.Count > 0 && addObject.ReturnObject == null)
			{
				addObject.ReturnObject = new COCObject();
				addObject.ReturnObject.SourceObjects = addedObjects;
			}

			bAdded = addedObjects.Count > 0;

			// The results entry is a copy of the request whose SubObjects are the added objects.
			// Each added object without a parent is given that copy as parent, so a receiver can
			// walk up from any added record.
			if(dbResults != null)
			{
				if(bAdded == true)
				{
					updatedObject = new COCObject();
					updatedObject.Copy(addObject,false,false);
					foreach(COCObject cxCopy in addedObjects)
					{
						if(cxCopy.ParentObject == null)
						{
							cxCopy.ParentObject = updatedObject;
						}
						updatedObject.SubObjects.Add(cxCopy);
					}
					dbResults.Added.Add(updatedObject);
				}
			}
			return bAdded;

		}

		///////////////////////////////////////////////////////////////////////////
		// AddSource
		//
		public bool AddSource(COCSourceFolder sourceFolder)
		{
			// Registration uses the shared registrar, cleared first so that state from an earlier
			// registration is not reused. Returns false when no registrar exists.
			bool bAdded = false;

			if(m_dbRegistrar != null)
			{
				m_dbRegistrar.Clear();
				m_dbRegistrar.Database = this;
				bAdded = m_dbRegistrar.AddSource(sourceFolder);
			}
			return bAdded;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddL1Record()
		//
		// Overloads:
		//
		public CCxL1Record AddL1Record(EOCMediaTypes eType, 
			string strID, string strName)
		{
			// Plain form that does not force a presentation type.
			return AddL1Record(eType,strID,strName,EOCPresentationTypes.Unknown);
		}
		//
		// Overload for playlists
		//
		public CCxL1Record AddL1Record
		(
			EOCMediaTypes eType, 
			string strID, 
			string strName,
			EOCPresentationTypes ePresentationType
		)
		{
			// Creates the L1 record, stores it, then loops on the add dialog until the record has
			// an ID that UpdateID accepts by returning zero, or the user cancels. A
			// caller-supplied strID is tried first, before any dialog is shown. On a clash the
			// user is warned and the dialog opens filled with the current values. A cancel deletes
			// the row and returns null.
			CCxL1Record cxL1Record = null;
			CFAddL1Record fAddL1 = null;
			string strMessage = "";
			bool bIsIdSupplied = false;

			//
			// Create new record
			//
			if(eType == EOCMediaTypes.Unknown)
			{
				FireError(this,"AddL1Record",ErrFormatter.Message(
					EF_CASEDB_ADD_L1_RECORD_INVALID_TYPE));
				return null;
			}
			if((cxL1Record = CreateL1Record(eType)) == null)
			{
				return null;
			}
			// Only presentations use the presentation type. A playlist sets the playlist flag and
			// a presentation clears it, and both fix the type. EOPresentationNone leaves the type
			// free to change later.
			if(eType == EOCMediaTypes.Presentation)
			{
				switch(ePresentationType)
				{
					case EOCPresentationTypes.DepoRun:
						cxL1Record.SetPlaylistFlag(true);
						cxL1Record.PresentationTypeFixed = true;
						break;

					case EOCPresentationTypes.MixedMedia:
						cxL1Record.SetPlaylistFlag(false);
						cxL1Record.PresentationTypeFixed = true;
						break;
				}
			}
			//
			// Add to database
			//
			if(m_cxL1Records.Add(cxL1Record) == null)
			{
				return null;
			}
			// A supplied name is set before the dialog so that it is shown there; an empty or null
			// name leaves the record's empty name.
			if( strName != null && strName.Length > 0)
			{
				cxL1Record.Name = strName;
			}
			if( strID != null && strID.Length > 0)
			{
				cxL1Record.MediaId = strID;
				bIsIdSupplied = true;
			}
			else
			{
				// Without a supplied ID the dialog shows a placeholder of the type name between
				// underscores, for example _EOMediaExhibit_. bIsIdSupplied stays false, so the
				// dialog always opens at least once.
				cxL1Record.MediaId = string.Format("_{0}_",eType);
			}

			//
			// Show the add media dialog
			//
			while (cxL1Record != null)
			{
				// On the first pass only a caller-supplied ID is checked here. After each accepted
				// dialog the entered ID is checked the same way, so the loop ends only on a unique
				// ID or a cancel.
				if (bIsIdSupplied)
				{
					if (m_cxL1Records.UpdateID(cxL1Record) == 0)
					{
						m_cxL1Records.Update(cxL1Record);
						break;
					}

					// The duplicate warning names the rejected ID. The earlier dialog is then
					// disposed and a new one is created just below, filled with that ID.
					strMessage = string.Format(
						"{0} is already assigned. You must supply a unique ID",
						cxL1Record.MediaId);
					MessageBox.Show(strMessage, "Duplicate Id", MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation);
					if (fAddL1 != null)
					{
						try
						{
							fAddL1.Dispose();
							fAddL1 = null;
						}
						catch
						{
						}
					}
				}

				fAddL1 = new CFAddL1Record();
				fAddL1.MediaType = cxL1Record.MediaType;
				fAddL1.AutoId = cxL1Record.AutoId;
				fAddL1.MediaId = cxL1Record.MediaId;
				fAddL1.MediaName = cxL1Record.Name;
				// The keyboard hook is disabled while the modal dialog is open and turned back on
				// in both the OK and the cancel branch.
				DisableKeyboardHook(true);
				if (fAddL1.ShowDialog() == DialogResult.OK)
				{
					DisableKeyboardHook(false);
					cxL1Record.MediaId = fAddL1.MediaId;
					cxL1Record.Name = fAddL1.MediaName;
					bIsIdSupplied = true;
				}
				else
				{
					DisableKeyboardHook(false);
					// A cancel removes the placeholder row written above, so a cancelled add
					// leaves no record behind.
					m_cxL1Records.Delete(cxL1Record);
					cxL1Record = null;
				}
			}
			// The last dialog is disposed here; dialogs replaced after a duplicate were already
			// disposed inside the loop.
			if(fAddL1 != null) fAddL1.Dispose();
			return cxL1Record;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddDesignation()
		//
		public CCxL3Record AddDesignation(
			CCxL2Record cxL2Record, COCXmlDesignation xmlDesignation)
		{
			// Builds an L3 designation or deposition under a video L2, writes its XML file and its
			// limit row, and removes the L3 again if the file cannot be saved or an exception
			// occurs. bHasDbEntry records whether a row exists that the catch must remove.
			CCxL3Record cxL3Record = null;
			string strFilename = "";
			bool bHasDbEntry = false;

			try
			{
				// Children are loaded before numbering, so the next display order and barcode id
				// are computed against the full list and not an empty one.
				if(cxL2Record.ChildCount > 0 && cxL2Record.CxL3Records.Count == 0)
				{
					if(cxL2Record.Fill() == false) return null;
				}

				//
				// Create the L3 record
				//
				cxL3Record = new CCxL3Record(cxL2Record);
				cxL3Record.Name = xmlDesignation.Name;
				cxL3Record.Filename = "";
				// The parent L1's type decides the child type. Videos of a recording get
				// designations without text, and videos of a transcript get depositions with text.
				// Any other parent returns null before anything is written. The matching case
				// folder is created, with a warning if that fails.
				switch(cxL2Record.CxL1.MediaType)
				{
					case EOCMediaTypes.AudioVisual:
						xmlDesignation.HasText = false;
						xmlDesignation.ScrollText = false;
						cxL3Record.NoScene = xmlDesignation.NoScene;
						cxL3Record.MediaType = EOCMediaTypes.Clip;
						CreateCaseFolder(EOCMediaTypes.Clip,true);
						break;

					case EOCMediaTypes.Deposition:
						xmlDesignation.HasText = true;
						cxL3Record.NoScene = false;
						cxL3Record.MediaType = EOCMediaTypes.Designation;
						CreateCaseFolder(EOCMediaTypes.Designation,true);
						break;

					default:
						return null;

				}
					
				//
				// Set the DisplayOrder and BarcodeId properties
				//
				cxL2Record.CxL3Records.GetNextDisplayOrder(cxL3Record);
				cxL2Record.CxL3Records.GetNextBarcodeId(cxL3Record);

				if(cxL2Record.Add(cxL3Record) == true)
				{
					bHasDbEntry = true;
				}
				else
				{
					cxL3Record = null;	
				}
				if(cxL3Record != null)
				{
					// The path is built after Add because, while Filename is still empty, it is
					// generated from the new row's AutoId: C_ or D_ followed by the L1, L2 and L3
					// ids. For L1 5, L2 2 and new L3 9 a deposition is named D_5_2_9.ocd.
					strFilename = GetFileSpec(cxL3Record);
					// Create directory, if necessary
					if( !Directory.Exists(Path.GetDirectoryName(strFilename)) )
						Directory.CreateDirectory( Path.GetDirectoryName(strFilename) );

					// The parent's stored child count is set to the length of its loaded list and
					// saved, so it stays equal to the list after every add.
					cxL2Record.ChildCount = cxL2Record.CxL3Records.Count;
					cxL2Record.Collection.Update(cxL2Record);

					//
					// Now create the XML File
					//
					xmlDesignation.MediaID = cxL2Record.CxL1.MediaId;
					xmlDesignation.CreatedBy = GetUserName(cxL3Record.CreatedBy);
					xmlDesignation.CreatedOn = cxL3Record.CreatedOn.ToString();
					xmlDesignation.ModifiedBy = xmlDesignation.CreatedBy;
					xmlDesignation.ModifiedOn = xmlDesignation.CreatedOn;
					// Depositions take their VideoID from the L2's limit XMLId, and designations
					// take it from the L2's barcode id. The created and modified fields are both
					// set to the new row's creator and creation time.
					if(cxL3Record.MediaType == EOCMediaTypes.Designation)
					{
						xmlDesignation.VideoID = cxL2Record.GetCxLimit().XMLId.ToString();
					}
					else
					{
						xmlDesignation.VideoID = cxL2Record.BarcodeId.ToString();
					}
					
					if(xmlDesignation.Case == null)
					{
						xmlDesignation.Case = GetXmlCase();
					}
					// Only a saved file gets a limit row and a stored Filename. The stored
					// Filename is the bare name, so the folder part is rebuilt from the case
					// folders every time the path is needed.
					if(xmlDesignation.Save(strFilename))
					{
						AddLimit(cxL3Record,xmlDesignation);
						cxL3Record.Filename = Path.GetFileName(strFilename);
						cxL2Record.CxL3Records.Update(cxL3Record);
					}
					else
					{
						cxL2Record.Delete(cxL3Record);
						cxL3Record = null;
						bHasDbEntry = false;
					}
				}
			}
			catch(Exception e)
			{
				// On any exception, a row that was already added is deleted again. An exception
				// during that cleanup is swallowed, so the error reported is the original one.
				FireError(this,"AddDesignation", m_errFormatter.Message(
					EF_CASEDB_ADD_DESIGNATION_EX),e);
				if(cxL3Record != null)
				{
					if(bHasDbEntry == true)
					{
						try
						{
							cxL2Record.Delete(cxL3Record);
						}
						catch
						{
						}
					}
				}
				cxL3Record = null;
			}
			return cxL3Record;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetDuration()
		//
		public double GetDuration(string strFileSpec)
		{
			// Asks the video control for the clip length. No control, a reported exception and a
			// non-positive result all return 0, so a caller cannot tell a failure from an empty
			// clip.
			double dblDuration = -1;
			
			try
			{
				if(OcxVideo != null)
				{
					dblDuration = OcxVideo.GetDuration(strFileSpec);
				}
			}
			catch (Exception e)
			{
				FireError(this,"GetDuration",m_errFormatter.Message(
					EF_CASEDB_GET_DURATION_EX,strFileSpec),e);
			}
			return dblDuration > 0 ? dblDuration : 0;
		}

		///////////////////////////////////////////////////////////////////////////
		// EditDesignation()
		//
		public bool EditDesignations(
			COCObjects designationObjects,
			COCCommandParameters cmdParameters,
			CGarteLixResults dbResults
		)
		{
			// The editor first receives the objects, parameters and results, and Edit runs only
			// when Initialize accepts them. An exception from either step is reported and the call
			// returns false.
			bool bEdited = false;
			
			try
			{
				if(	m_dbDesignationEditor.Initialize(designationObjects,cmdParameters,dbResults)
					)
				{
					bEdited = m_dbDesignationEditor.Edit();
				}
			}
			catch(Exception e)
			{
				FireError(this,"EditDesignations", m_errFormatter.Message(
					EF_CASEDB_EDIT_DESIGNATIONS_EX),e);
			}
			return bEdited;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddLink()
		//
		public CCxL4Record AddLink(CCxL3Record cxL3Owner, 
			COCXmlDesignation xmlDesignation, COCXmlLink xmlLink, bool bSilent)
		{
			// Adds an L4 link under a designation. The steps are: resolve the source record,
			// create and number the link, store it, renumber the links after it when the list
			// sorts, then put the XML link into the designation file and save it. Hidden links
			// skip the source lookup and are stored with no source and EOMediaNone as source type.
			CCxL4Record cxL4Link = null;
			CCxCaseRecord cxSource = null;
			int iLinkIndex = -1;

			if(xmlLink.HideLink == false)
			{
				// The source is looked up by its dotted database id first, then by its barcode. A
				// barcode hit writes the found record's dotted id back into the XML link, so the
				// link then carries both.
				if(xmlLink.SourceDbID.Length > 0)
				{
					cxSource = GetCaseRecord(xmlLink.SourceDbID,bSilent);
				}
				if(cxSource == null && xmlLink.SourceMediaID.Length > 0)
				{
					if((cxSource = GetRecordFromBarcode(xmlLink.SourceMediaID,false)) != null)
					{
						xmlLink.SourceDbID = cxSource.GetUniqueId();
					}
				}
				// With no source found, the error names both the database id and the media id that
				// were tried, unless bSilent is set.
				if(cxSource == null)
				{
					if(bSilent == false)
					{
						FireError(this,"AddLink",m_errFormatter.Message(
							EF_CASEDB_LINK_SOURCE_NOT_FOUND,
							xmlLink.SourceDbID, xmlLink.SourceMediaID));
					}
					return null;
				}
			}
			// Existing links are loaded before numbering. A failed Fill returns null before any
			// row is written.
			if(cxL3Owner.CxL4Records.Count == 0)
			{
				if(cxL3Owner.Fill() == false) return null;
			}
			cxL4Link = new CCxL4Record(cxL3Owner);
			cxL4Link.MediaType = EOCMediaTypes.Link;
			cxL4Link.CxL3 = cxL3Owner;
			cxL4Link.L3Id = cxL3Owner.AutoId;
			cxL4Link.Source = cxSource;
			cxL4Link.SourceType = cxSource != null ? cxSource.MediaType : EOCMediaTypes.Unknown;
			
			//
			// Copy the properties of the XML link
			//
			cxL4Link.SetProperties(xmlLink);
			
			//
			// Set the DisplayOrder and BarcodeId properties
			//
			if(cxL3Owner.CxL4Records.Count > 0)
			{
				// A new link goes after the last loaded link. With an empty list its order starts
				// at ChildCount + 1, which is 1 for a designation with no links.
				cxL4Link.DisplayOrder = 
					cxL3Owner.CxL4Records[cxL3Owner.CxL4Records.Count - 1].DisplayOrder + 1;
			}
			else
			{
				cxL4Link.DisplayOrder = cxL3Owner.ChildCount + 1;
			}
			// The barcode id comes from the link list, independent of the display order set above.
			cxL4Link.BarcodeId = cxL3Owner.CxL4Records.GetNextBarcodeId();

			if(cxL3Owner.Add(cxL4Link) == false) return null;

			try
			{
				// When the list has a comparer, sorting can move the new link into the middle.
				// Every link from its new position to the end is then renumbered from its 1-based
				// position and saved. Links before it keep their order values.
				if(cxL3Owner.CxL4Records.Comparer != null)
				{
					cxL3Owner.CxL4Records.Sort();
					if((iLinkIndex = cxL3Owner.CxL4Records.IndexOf(cxL4Link)) >= 0)
					{
						for(int i = iLinkIndex; i < cxL3Owner.CxL4Records.Count; i++)
						{
							cxL3Owner.CxL4Records[i].DisplayOrder = i + 1;
							cxL3Owner.Update(cxL3Owner.CxL4Records[i]);
						}
					}
				}

				// The designation's stored child count is set to the loaded link count and saved.
				cxL3Owner.ChildCount = cxL3Owner.CxL4Records.Count;
				cxL3Owner.Collection.Update(cxL3Owner);

				// The XML link records the new L4's dotted id, so the file entry and the database
				// row carry the same id.
				xmlLink.CaseDbID = GetUniqueId(cxL4Link);
				// When no designation is passed in, its file is loaded with links from the
				// database, and it is created from the database first if it does not exist yet.
				if(xmlDesignation == null) 
				{
					xmlDesignation = GetXmlDesignation(cxL3Owner,true,true);
				}
				if(xmlDesignation != null)
				{
					// The link is added only once, even when the designation already holds it. The
					// list is re-sorted before saving, and the modified fields take the owner's
					// modifier and time.
					if(!xmlDesignation.Links.Contains(xmlLink))
					{
						xmlDesignation.Links.Add(xmlLink);
						xmlDesignation.Links.Sort();
					}
					xmlDesignation.ModifiedBy = GetUserName(cxL3Owner.ModifiedBy);
					xmlDesignation.ModifiedOn = cxL3Owner.ModifiedOn.ToString();
					xmlDesignation.Save();
				}	
			}
			catch(Exception e)
			{
				// On an exception the row is deleted again and the XML link removed from the
				// designation; the error is reported unless bSilent is set.
				if(bSilent == false)
				{
					FireError(this,"AddLink",m_errFormatter.Message(EF_CASEDB_ADD_LINK_EX),e);
				}
				cxL3Owner.Delete(cxL4Link);
				xmlDesignation.Links.Remove(xmlLink);
				return null;
			}
			return cxL4Link;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddLiveTreatments()
		//
		/// <summary>
		/// Checks the input folder, adds any live treatment to the home notebook
		/// </summary>
		public void AddLiveTreatments(CGarteLixResults dbResults)
		{
			// Imports every .oclive file waiting in the case's _exchange\treatments folder.
			// Nothing is imported when no results object is passed, and the file list is emptied
			// afterward.
			ArrayList aTreatments = GetOCLiveTreatments();
			if(dbResults != null)
			{
				if(aTreatments.Count > 0)
				{
					foreach(string strOCLiveFileSpec in aTreatments)
					{
						AddLiveTreatment(strOCLiveFileSpec, dbResults);
					}
					aTreatments.Clear();
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// AddLiveTreatment()
		//
		/// <summary>
		/// Adds a new treatment from an ocLive file.  The host or remote plays the
		/// host and remote video
		/// </summary>
		public CCxL3Record AddLiveTreatment(string strOCLiveFileSpec, CGarteLixResults dbResults)
		{
			// Reads the .oclive file and adds its treatment under the owner record it names. For a
			// split-screen file it also adds the second treatment and links the pair: each half
			// stores the other's dotted id, the remote half is marked as the right side and the
			// local half as the left side, and both take the file's orientation.
			COCLiveTreatment ocLive = null;
			CCxL3Record liveTreatment = null;
			CCxL3Record remoteTreatment = null;
			string strMessage = "";

			try
			{
				ocLive = new COCLiveTreatment();
				if(ocLive.SetProps(strOCLiveFileSpec))
				{
					liveTreatment = AddLiveTreatment(
						ocLive.OwnerId, ocLive.OCLiveFileSpec,dbResults);
					// The second half is tried only when the first one was added. If the second
					// fails, the first remains a plain single treatment without split-screen
					// flags.
					if(liveTreatment != null && ocLive.IsSplitScreen)
					{
						remoteTreatment = AddLiveTreatment(
							ocLive.BROwnerId,ocLive.BRFileSpec,dbResults);
						if(remoteTreatment != null)
						{
							remoteTreatment.SplitScreenId = GetUniqueId(liveTreatment);
							remoteTreatment.SplitScreen = true;
							remoteTreatment.SplitRight = true;
							remoteTreatment.SplitHorizontal = ocLive.IsHorizontal;
							remoteTreatment.CxL2.Update(remoteTreatment);
							liveTreatment.SplitScreenId = GetUniqueId(remoteTreatment);
							liveTreatment.SplitScreen = true;
							liveTreatment.SplitRight = false;
							liveTreatment.SplitHorizontal = ocLive.IsHorizontal;
							liveTreatment.CxL2.Update(liveTreatment);
						}
					}
				}
				else
				{
					// A file that does not parse is reported with the parser's last error, and the
					// user is offered the chance to delete it.
					strMessage = string.Format("{0} is not a valid import treatment filename\n",
						Path.GetFileName(strOCLiveFileSpec));
					if(ocLive.SysEventTrigger.LastErrorArgs != null)
					{
						strMessage += "\n";
						strMessage += ocLive.SysEventTrigger.LastErrorArgs.Message;
						strMessage += "\n";
					}
					OnAddLiveTreatmentFailed(strMessage, strOCLiveFileSpec);
				}
			}
			catch(Exception e)
			{
				FireError(this,"AddLiveTreatment",ErrFormatter.Message(EF_CASEDB_ADD_LIVE_TREATMENT_EX,
					strOCLiveFileSpec),e);
			}
			return liveTreatment;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddTreatment()
		//
		public CCxL3Record AddTreatment(CCxL2Record cxL2Record, string strSource)
		{
			// Creates an L3 treatment under an L2 and, when a source path is given, copies that
			// file into place. The row is deleted again if the copy fails. The treatment is
			// created with no scene.
			CCxL3Record cxTreatment = null;
			string strFilename = "";

			if(cxL2Record == null) return null;
			
			// Children are loaded only when the stored count says some exist but none are in
			// memory, so the next display order and barcode id are computed on the full list.
			if(cxL2Record.ChildCount > 0 && cxL2Record.CxL3Records.Count == 0)
			{
				if(cxL2Record.Fill() == false) return null;
			}
			
			//
			// Ensure the case folder exists
			//
			if(CreateCaseFolder(EOCMediaTypes.Treatment,true) == false)
			{
				return null;
			}

			//
			// Create the L3 record
			//
			cxTreatment = new CCxL3Record(cxL2Record);
			cxTreatment.MediaType = EOCMediaTypes.Treatment;
			cxTreatment.Filename = "";
			cxTreatment.NoScene = true;
				
			//
			// Set the DisplayOrder and BarcodeId properties
			//
			cxL2Record.CxL3Records.GetNextDisplayOrder(cxTreatment);
			cxL2Record.CxL3Records.GetNextBarcodeId(cxTreatment);

			if(cxL2Record.Add(cxTreatment) == true)
			{
				// The path is taken right after Add, while Filename is still empty, so it is the
				// generated Z_ name built from the AutoIds, in the treatment folder under the L1
				// AutoId and the L2 file's base name. For L1 3, L2 8, new L3 21 and page file
				// p001.tif the result is <treatment folder>3\p001\Z_3_8_21.ocz.
				strFilename = GetFileSpec(cxTreatment);
				cxL2Record.ChildCount = cxL2Record.CxL3Records.Count;
				cxL2Record.Collection.Update(cxL2Record);

				//
				// Copy the treatment
				//
				if(strSource != null && strSource.Length > 0)
				{
					try
					{

						// Create directory, if necessary
						if( !Directory.Exists(Path.GetDirectoryName(strFilename)) )
							Directory.CreateDirectory( Path.GetDirectoryName(strFilename) );

						// An existing file at the target is overwritten. Setting the attributes to
						// Normal clears read-only and other flags carried over from the source
						// file.
						File.Copy(strSource,strFilename,true);
						File.SetAttributes(strFilename,FileAttributes.Normal);
					}
					catch(Exception e)
					{
						FireError(this,"AddTreatment", m_errFormatter.Message(
							EF_CASEDB_ADD_TREATMENT_EX),e);
						cxL2Record.Delete(cxTreatment);
						return null;
					}
				}
				// The generated name is stored even when no file was copied, so later lookups
				// build the same path from Filename.
				cxTreatment.Filename = Path.GetFileName(strFilename);
				cxL2Record.CxL3Records.Update(cxTreatment);
				return cxTreatment;
			}
			return null;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetMediaType()
		//
		// Overloads:
		//
		public COCMediaType GetMediaType(EOCSourceTypes eSourceType)
		{
			// Maps a source type to its media type. An unknown media type falls back to the
			// exhibit entry, but an unknown source type, or tables that are not set, returns null.
			COCMediaType cxMedia = null;
			COCSourceType cxSource = null;

			if(m_sourceTypes != null && m_mediaTypes != null)
			{
				cxSource = m_sourceTypes.Find(eSourceType);
				if(cxSource != null)
				{
					cxMedia = m_mediaTypes.Find(cxSource.MediaType);
					if(cxMedia == null)
					{
						cxMedia = m_mediaTypes.Find(EOCMediaTypes.Document);
					}
				}
			}
			return cxMedia;
		}

		/// <summary>
		/// An unknown media type falls back to the exhibit entry; null only when the media type
		/// table is not set.
		/// </summary>
		public COCMediaType GetMediaType(EOCMediaTypes eMediaType)
		{
			COCMediaType cxMedia = null;

			if(m_mediaTypes != null)
			{
				cxMedia = m_mediaTypes.Find(eMediaType);
				if(cxMedia == null)
				{
					cxMedia = m_mediaTypes.Find(EOCMediaTypes.Document);
				}
			}
			return cxMedia;
		}

		public COCMediaType GetMediaType(string strFilename)
		{
			// Finds the source type from the file name and then uses the source-type overload, so
			// an unrecognised file returns null rather than the exhibit fallback.
			COCMediaType cxType = null;
			COCSourceType cxSource = null;

			if(m_sourceTypes != null)
			{
				cxSource = m_sourceTypes.FindFromFilename(strFilename, false);
			}
			if(cxSource != null)
			{
				cxType = GetMediaType(cxSource.SourceType);
			}
			return cxType;
		}

		///////////////////////////////////////////////////////////////////////////
		// DisableKeyboardHook()
		//
		public void DisableKeyboardHook(bool bDisable)
		{
			// Forwarded to the app settings. Does nothing before AppSettings is set.
			if (m_appSettings != null)
			{
				m_appSettings.DisableKeyboardHook = bDisable;
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// GetMinHighlighterId
		//
		public long GetMinHighlighterId()
		{
			// The default return, provides "out of range" messages if necessary
			long lMinHiId = 1;  
			// Takes the first loaded highlighter's AutoId as the lowest one, which holds only
			// while the collection is in AutoId order. A missing or empty collection gives 1.
			if(CxHighlighters != null && CxHighlighters.Count > 0)
				lMinHiId = CxHighlighters[0].AutoId;
			return lMinHiId;
		}

		///////////////////////////////////////////////////////////////////////////
		// Close()
		//
		public override void Close()
		{
			// Each disposed collection's field takes the value its Dispose returns. The notebook
			// manager is closed, case settings are cleared, and local settings are stamped and
			// saved before the base class closes the connection. The folder and case-folder list
			// are cleared after that.
			m_cxUser = null;
			m_cxCaseProp = null;
			if(m_cxCaseProperties != null)
			{
				m_cxCaseProperties = m_cxCaseProperties.Dispose();
			}
			if(m_cxUsers != null)
			{
				m_cxUsers = m_cxUsers.Dispose();
			}
			if(m_cxTranscripts != null)
			{
				m_cxTranscripts = m_cxTranscripts.Dispose();
			}
			if(m_cxHighlighters != null)
			{
				m_cxHighlighters = m_cxHighlighters.Dispose();
			}
			if(m_cxL1Records != null)
			{
				m_cxL1Records = m_cxL1Records.Dispose();
			}
			if(m_notebooksManager != null)
			{
				m_notebooksManager.Close();
			}
			m_caseSettings.Clear(true);
			if(m_localSettings != null)
			{
				// LastClosed is stamped and saved before the local settings are dropped; Open and
				// Create build a fresh instance through SetLocalSettings.
				m_localSettings.LastClosed = System.DateTime.Now.ToString();
				m_localSettings.Save();
				m_localSettings.Clear();
				m_localSettings = null;
			}
			// The base class closes the database connection. The folder fields below are cleared
			// after it.
			base.Close();

			m_strFolder = "";
			m_caseFolders.Clear();
		}

        ///////////////////////////////////////////////////////////////////////////
        // Create()
        //
        public bool Create(string strFolder, string strBriefName, string strUser)
        {
            // Creates a case in this order: copy _oc_schema.mdb from the application folder to the
            // case file spec, open it without version checks, add the user and the single case
            // property row, set the brief name, add default highlighters and load local settings.
            // Any failure after the copy closes the case again. The copied database file stays on
            // disk.
            string strSchema = "";
            string strFile = "";
            bool bSuccess = false;

            ///////////////////////////////////////////////////////////////////////
            // Add the application path to Environment.CurrentDirectory
            if (m_strAppFolder == null || m_strAppFolder.Length == 0)
            {
                strSchema = Environment.CurrentDirectory;
            }
            else
            {
                strSchema = m_strAppFolder;
            }
            if (strSchema.EndsWith("\\") == false)
            {
                strSchema += "\\";
            }

            strSchema += "_oc_schema.mdb";
            strFile = GetFileSpec(strFolder);

            // A missing schema is made from the SQL text that ships with the program; one that
            // still cannot be found fails before the case folder or file is touched.
            if (FindFile(strSchema) == false) CreateSchema(strSchema);
            if (FindFile(strSchema) == false)
            {
                FireError(this, "Create", ErrFormatter.Message(EF_CASEDB_CREATE_NO_SCHEMA, strSchema));
                return false;
            }

            try
            {
                if (Directory.Exists(strFolder) == false)
                {
                    Directory.CreateDirectory(strFolder);
                }

                // A database file already at the target is overwritten by the schema copy, and its
                // attributes are reset to Normal.
                File.Copy(strSchema, strFile, true);
                File.SetAttributes(strFile, FileAttributes.Normal);
            }
            catch (Exception e)
            {
                FireError(this, "Create", ErrFormatter.Message(EF_CASEDB_COPY_SCHEMA_FAILED, strSchema, strFile), e);
                return false;
            }
            // Opening with false skips CheckVersions, which would otherwise add a property row
            // itself; InitCaseProperties adds it here instead. Success depends only on that row
            // being stored, not on the brief name, highlighters or local settings.
            if (Open(strFolder, false) && SetUser(strUser))
            {
                bSuccess = InitCaseProperties();
                if (strBriefName.Length > 0)
                {
                    SetBriefName(strBriefName);
                }
                FillHighlighters();
                SetLocalSettings();
            }
            if (!bSuccess)
            {
                Close();
            }
            return bSuccess;
        }

		///////////////////////////////////////////////////////////////////////////
		// CreateFolder
		//
		public bool CreateFolder(CCxCaseRecord baseRecord, bool bPrompt)
		{
			// Makes sure the record's own folder exists. The case folder for its type is checked
			// or created first, then the record folder under it. Tier 4 and unknown levels have no
			// folder and return false.
			COCSourceFolder sourceFolder = null;
			string strFolder = "";

			switch(baseRecord.GetMediaLevel())
			{
				case EOCMediaLevels.L1:
					strFolder = GetFolderSpec((CCxL1Record) baseRecord);
					break;

				case EOCMediaLevels.L2:
					strFolder = GetFolderSpec((CCxL2Record) baseRecord);
					break;

				case EOCMediaLevels.L3:
					strFolder = GetFolderSpec((CCxL3Record) baseRecord);
					break;
			}
			if(strFolder.Length == 0)
			{
				return false;
			}
			
			//
			// Retrieve a copy of the folder record
			//
			if((sourceFolder = GetCaseFolder(baseRecord)) == null)
			{
				return false;
			}
			if(CreateCaseFolder(sourceFolder,bPrompt) == false)
			{
				return false;
			}
			if(Directory.Exists(strFolder) == false)
			{
				try
				{
					Directory.CreateDirectory(strFolder);
				}
				catch
				{
					
					// The error names the record by barcode and gives the path that could not be
					// created.
					FireError(this,"CreateFolder",ErrFormatter.Message(
						EF_CASEDB_CREATE_FOLDER_FAILED,
						baseRecord.GetBarcode(), strFolder));
					return false;
				}
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// CreateCaseFolder()
		//
		public bool CreateCaseFolder(COCSourceFolder caseFolder, bool bPrompt)
		{
			// Returns true when the folder exists afterward. A folder that came from the case
			// settings (UserDefined true) is never created here, only reported as missing. A
			// default folder under the case folder is created when missing. With bPrompt false,
			// failures return false without a message box. A null folder counts as present.
			bool bExists = true;

			if(caseFolder != null)
			{
				if(Directory.Exists(caseFolder.FullPath) == false)
				{
					if(caseFolder.UserDefined == false)
					{
						try
						{
							Directory.CreateDirectory(caseFolder.FullPath);
						}
						catch
						{
							if(bPrompt)
							{
								ShowCasePathWarning(
									(EOCCaseFolders) caseFolder.Owner1,
									caseFolder.FullPath,
									true);
							}
							bExists = false;
						}
					}
					else
					{
						if(bPrompt)
						{
							ShowCasePathWarning(
								(EOCCaseFolders) caseFolder.Owner1,
								caseFolder.FullPath, false);
						}
						bExists = false;
					}
				}
			}
			return bExists;
		}

		/// <summary>
		/// Prevent duplicate registrations before a call to CreateL1Record.
		/// </summary>
		public bool AreAnyL1MediaIdsInUse(IEnumerable<string> mediaIds)
		{
			// Builds one IN list of the upper-cased IDs, each with quotes doubled and wrapped in
			// quotes by GetSearchEscapedText, and compares it with UCASE(ID), so the check ignores
			// case. For the ids a and b'c the list is ('A','B''C'). Returns true when at least one
			// L1 row matches.
			if (!mediaIds.Any()) return false;
			using (var cmd = Connection.CreateCommand())
			{
				cmd.CommandText = " SELECT count(AutoId) FROM L1Media WHERE UCASE(ID)   IN (" +
				string.Join(",", mediaIds.Select(m => GetSearchEscapedText(m.ToUpper(), true))) + ")";

				return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// CreateL1Record()
		//
		public CCxL1Record CreateL1Record(EOCMediaTypes eType)
		{
			CCxL1Record cxL1Record = null;

			try
			{
				// Builds an unsaved record with empty paths, name and flags, and a new GUID as its
				// MediaId until the caller assigns one. Nothing is written to the database here.
				cxL1Record = new CCxL1Record();
				cxL1Record.RelativePath = "";
				cxL1Record.MediaType = eType;
				cxL1Record.Flags = 0;
				cxL1Record.ChildCount = 0;
				cxL1Record.Filename = "";
				cxL1Record.MediaId = Guid.NewGuid().ToString();
				cxL1Record.Name = "";
			}
			catch(Exception e)
			{
				FireError(this,"CreateL1Record",ErrFormatter.Message(
					EF_CASEDB_CREATE_L1_FROM_TYPE_EX, eType.ToString() + " default"),e);
				cxL1Record = null;
			}
			return cxL1Record;
		}

		///////////////////////////////////////////////////////////////////////////
		// Delete()
		//		
		public bool Delete(COCObject deleteObject, 
			COCCommandParameters cmdParameters, CGarteLixResults dbResults)
		{
			// Deletes the records under deleteObject and reports each removed group in
			// dbResults.Deleted. Notebook deletes go to the notebook manager. Unless the mode is
			// EODeleteEverywhere, the manager also hands back the media entries it removed, and
			// their media is deleted here one parent group at a time. Media deletes go straight to
			// DeleteMedia. Returns whether anything reached the trash list.
			COCCommandParameter cmdParameter = null;
			COCObjects recordedObjects = null;
			long lDeleted = 0;
			EOCDeleteModes eDeleteMode = EOCDeleteModes.DeleteFromDatabase;
			bool bConfirm = true;
			int iResponse = CONFIRM_DELETE_RESPONSE_NONE;

			if(cmdParameters != null)
			{
				// The default mode is EODeleteMedia. EODeleteOCMedia also removes the source files
				// from disk; it is passed down as bDeleteSourceFiles.
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.DeleteMode)) != null)
				{
					eDeleteMode = (EOCDeleteModes) cmdParameter.AsInteger();
				}
			}

			if(deleteObject != null && deleteObject.SubObjects != null && 
				deleteObject.SubObjects.Count > 0
				)
			{
				// The trash list gathers the results of all nested deletes during this call, so it
				// is emptied at the start.
				m_trashCan.Clear();
				if(EOCDataTypes.Notebook == deleteObject.DataType)
				{
					if(m_notebooksManager != null && m_notebooksManager.CxNotebooks != null)
					{
						if(eDeleteMode != EOCDeleteModes.DeleteFromNotebook)
						{
							recordedObjects = new COCObjects();
						}
						m_notebooksManager.Delete(deleteObject,eDeleteMode,recordedObjects,m_trashCan);
						if(recordedObjects != null && recordedObjects.Count > 0)
						{
							foreach(COCObject cxParent in recordedObjects)
							{
								// A group whose first record is no longer reachable from the case
								// is skipped, for example when an earlier group already removed
								// it.
								if(IsValidRecord(
									(CCxCaseRecord) cxParent.SubObjects[0].GetMediaRecord() ))
								{
									DeleteMedia(
											cxParent,
											eDeleteMode == EOCDeleteModes.DeleteDiskAndDatabase,
											bConfirm,
											ref iResponse
									);
									// After the user agrees once, later groups are deleted without
									// asking again. A refusal stops the remaining groups.
									if(iResponse == CONFIRM_DELETE_RESPONSE_OK)
									{
										bConfirm = false;
									}
									else if(iResponse == CONFIRM_DELETE_RESPONSE_CANCEL)
									{
										break;
									}
								}
							}
						}
					}
				}
				else
				{
					DeleteMedia(deleteObject,
						eDeleteMode == EOCDeleteModes.DeleteDiskAndDatabase,bConfirm,ref iResponse);
				}

				// The return value counts trash groups, not records. Every group is copied into
				// the results before the list is cleared for the next call.
				lDeleted = m_trashCan.Count;
				// Add the items to the dbResults, if there's a dbResults
				if(dbResults != null && dbResults.Deleted != null)
					foreach(COCObject o in m_trashCan) dbResults.Deleted.Add(o);

				m_trashCan.Clear();
			}
			return lDeleted > 0;
		}

		///////////////////////////////////////////////////////////////////////////
		// FireError()
		//
		public override void FireError(COCSysEventArgs Args)
		{
			//
			// Look for a visible status window
			//
			if(Args != null)
			{
				// Sends errors to whichever progress window applies: the registrar's status window
				// while its Cancelled flag is false, otherwise the importer's status form if that
				// form is open and the import is not cancelled. In both cases the error is marked
				// not visible before the base class handles it.
				if(m_dbRegistrar.Cancelled == false && m_dbRegistrar.StatusWnd != null)
				{
					Args.Visible = false;
					m_dbRegistrar.StatusWnd.OnError(this,Args);
				}
				else if(m_dbImporter.StatusForm != null &&
					m_dbImporter.StatusForm.IsDisposed == false && m_dbImporter.Cancelled == false)
				{
					Args.Visible = false;
					m_dbImporter.AddMessage(Args.Message,EOCAlertLevels.CriticalError);
				}
				base.FireError(Args);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// FireCommand
		//
		public COCCommandArgs FireCommand(COCCommandArgs Args)
		{
			// With no subscriber, the command is marked unsuccessful. A handler exception is
			// reported and also marks it unsuccessful. The same args object is returned, so
			// callers read the handler's results from it.
			try
			{
				if(OCCommandEvent != null)
				{
					OCCommandEvent(this,Args);
				}
				else
				{
					Args.Successful = false;
				}
			}
			catch(Exception e)
			{
				FireError(this,"FireCommand", ErrFormatter.Message(
					EF_CASEDB_FIRE_COMMAND_EX, Args.Command.ToString()),e);
				Args.Successful = false;
			}
			return Args;
		}

		public COCCommandArgs FireCommand(EOCCommands eCommand, 
			COCObjects aObjects, COCCommandParameters cmdParameters
			)
		{
			COCCommandArgs CommandArgs = null;

			try
			{
				// Successful starts false, so a handler must set it. If building the args throws,
				// the exception is swallowed and null is returned.
				if ((CommandArgs = new COCCommandArgs(eCommand, AppViewId, aObjects, cmdParameters)) != null)
				{
					CommandArgs.Successful = false;
					return FireCommand(CommandArgs);
				}
			}
			catch
			{
			}
			return CommandArgs;
		}
		public COCCommandArgs FireCommand(EOCCommands eCommand, COCObjects aObjects)
		{
			return FireCommand(eCommand, aObjects, null);
		}

		public COCCommandArgs FireCommand(EOCCommands eCommand,
			COCObject ocObject, COCCommandParameters cmdParameters
			)
		{
			COCObjects aParents = new COCObjects();
			aParents.Add(ocObject);
			return FireCommand(eCommand, aParents, cmdParameters);
		}

		public COCCommandArgs FireCommand(EOCCommands eCommand, COCObject ocObject)
		{
			return FireCommand(eCommand, ocObject, null);
		}

		public COCCommandArgs FireCommand(EOCCommands eCommand)
		{
			return FireCommand(eCommand, (COCObjects) null, null);
		}
		///////////////////////////////////////////////////////////////////////////
		// FormatL1ID()
		//
		public string FormatL1ID(string strString, EOCMediaTypes eMediaType)
		{
			string strID = "";

			// Removes every character listed in AppSettings.InvalidIdChars, except that commas are
			// kept for transcripts and untyped IDs. Periods then become underscores, and all types
			// except transcripts and presentations are upper-cased. With ',' and '*' invalid,
			// "a.b,c*" becomes "A_BC" for an exhibit and "a_b,c" for a transcript.
			if(strString.IndexOfAny(AppSettings.InvalidIdChars.ToCharArray()) >= 0)
			{
				foreach(char c in strString)
				{
					if(c == ',')
					{
						if(	eMediaType == EOCMediaTypes.Deposition ||
							eMediaType == EOCMediaTypes.Unknown)
							{
								strID += c;
								continue;
							}
					}
					if(AppSettings.InvalidIdChars.IndexOf(c) < 0) strID += c;
				}
			}
			else
			{
				strID = strString;
			}
			//
			// Replace periods with underscores to make collating easier.
			//
			strID = strID.Replace(".","_");
			//
			// Transcripts and presentations keep their case
			//
			if(eMediaType == EOCMediaTypes.Deposition ||
				eMediaType == EOCMediaTypes.Presentation)
				return strID;
			// Exhibits, recordings and other types are upper-cased, which matches the UCASE
			// comparisons used in the SQL lookups.
			return strID.ToUpper();
		}

		///////////////////////////////////////////////////////////////////////////
		// GetCaseFolder()
		//
		// Overloads:
		//
		public COCSourceFolder GetCaseFolder(EOCMediaTypes eMediaType)
		{
			// Maps media types to fixed slots of the list that FillCaseFolders builds: exhibits
			// and pages 0, treatments 1, recordings 2, depositions 3, transcripts 4, designations
			// 5. Other types, such as videos or presentations, return null. A list too short for a
			// slot throws, and the exception is reported.
			if(m_caseFolders == null) return null;
			if(m_caseFolders.Count == 0) return null;
			
			try
			{
				switch(eMediaType)
				{
					case EOCMediaTypes.Document:
					case EOCMediaTypes.Page:
						return m_caseFolders[0];
					case EOCMediaTypes.Treatment:
						return m_caseFolders[1];
					case EOCMediaTypes.AudioVisual:
						return m_caseFolders[2];
					case EOCMediaTypes.Deposition:
						return m_caseFolders[4];
					case EOCMediaTypes.Designation:
						return m_caseFolders[3];
					case EOCMediaTypes.Clip:
						return m_caseFolders[5];
				}
			}
			catch(Exception e)
			{
				FireError(this,"GetCaseFolder",ErrFormatter.Message(
					EF_CASEDB_GET_CASE_FOLDER_EX,eMediaType.ToString()),e);
			}
			return null;
		}

		public COCSourceFolder GetCaseFolder(CCxCaseRecord baseRecord)
		{
			// L2 videos have no slot of their own and use their parent L1's folder, so a
			// recording's video resolves to the recordings folder. The cast expects every video
			// record to be an L2.
			switch(baseRecord.MediaType)
			{
				case EOCMediaTypes.Segment:
					return GetCaseFolder((CCxCaseRecord) ((CCxL2Record) baseRecord).CxL1);
				default:
					return GetCaseFolder(baseRecord.MediaType);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// GetBarcode
		//
		public string GetBarcode(ICxCaseRecord caseRecord)
		{
			// Builds the readable barcode: the L1 MediaId followed by the BarcodeId of each lower
			// tier. A treatment with barcode 1 on page 3 of exhibit EX12 gives EX12.3.1. "0.0.0"
			// is returned only when the level is none of the four tiers.
			string strBarcode = "0.0.0";

			CCxL1Record L1 = null;
			CCxL2Record L2 = null;
			CCxL3Record L3 = null;
			CCxL4Record L4 = null;

			switch(caseRecord.GetMediaLevel())
			{
				case EOCMediaLevels.L1:
					L1 = (CCxL1Record) caseRecord;
					break;
				case EOCMediaLevels.L2:
					L2 = (CCxL2Record) caseRecord; 
					L1 = L2.CxL1;
					break;
				case EOCMediaLevels.L3:
					L3 = (CCxL3Record) caseRecord;
					L2 = L3.CxL2;
					L1 = L2.CxL1;
					break;
				case EOCMediaLevels.L4:
					L4 = (CCxL4Record) caseRecord;
					L3 = L4.CxL3;
					L2 = L3.CxL2;
                    L1 = L2.CxL1;
					break;
			}
			if(L1 != null)
			{
				strBarcode = L1.MediaId;
				if(L2 != null)
				{
					strBarcode += "." + L2.BarcodeId.ToString();
					if(L3 != null)
					{
						strBarcode += "." + L3.BarcodeId.ToString();
						if(L4 != null)
						{
							strBarcode += "." + L4.BarcodeId.ToString();
						}
					}
				}
			}
			return strBarcode;
		}
	
		///////////////////////////////////////////////////////////////////////////
		// GetCaseName()
		//
		public string GetCaseName()
		{
			// Uses the stored name, or the last part of the case folder path when that name is
			// empty. Returns empty when no case property is loaded.
			string strName = "";

			if(m_cxCaseProp != null)
			{
				strName = m_cxCaseProp.Name;
				if(strName.Length == 0 && Folder.Length > 0)
				{
					strName = Path.GetFileName(Folder);
				}

			}
			return strName;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetBriefName()
		//
		public string GetBriefName()
		{
			// Returns empty when no case property is loaded; any exception while reading is
			// swallowed.
			string strName = "";

			try
			{
				if(m_cxCaseProp != null)
				{
					strName = m_cxCaseProp.BriefName;
				}
			}
			catch
			{
			}
			return strName;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetCasePath()
		//
		// Overloads:
		//
		public string GetCasePath(EOCMediaTypes eMediaType)
		{
			// Returns the case folder for the type with a trailing backslash, in the case folder's
			// own letter case (file names are case-sensitive here). Types without a folder give an
			// empty string. Callers that compare paths with it lower-case both sides, as
			// SetRelativePath does.
			COCSourceFolder caseFolder = null;
			string strPath = "";
			
			if((caseFolder = GetCaseFolder(eMediaType)) != null)
			{
				strPath = caseFolder.FullPath;
				if(strPath.Length > 0 && !strPath.EndsWith("\\"))
				{
					strPath += "\\";
				}
			}
			return strPath;
		}

		/// <summary>
		/// Videos take the case path of their parent L1's type.
		/// </summary>
		public string GetCasePath(CCxCaseRecord baseRecord)
		{
			switch(baseRecord.MediaType)
			{
				case EOCMediaTypes.Segment:
					return GetCasePath(((CCxL2Record) baseRecord).CxL1.MediaType);
				default:
					return GetCasePath(baseRecord.MediaType);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// GetFileSpec()
		//
		// Overloads
		//
		public string GetFileSpec(string strFolder)
		{
			return COCHelper.GetCaseFileSpec(strFolder);
		}

		public string GetFileSpec(CCxL1Record cxL1Record, string strFilename)
		{
			// Joins the record's folder, which ends in a backslash when it is not empty, with the
			// given file name.
			string strFileSpec = "";

			strFileSpec = GetFolderSpec(cxL1Record);
			strFileSpec += strFilename;
			return strFileSpec;
		}

		public string GetFileSpec(CCxL1Record cxL1Record)
		{
			// Transcript L1s have no file of their own. Their path is that of their first video
			// L2, loading the children if needed, and empty when they have none.
			if(cxL1Record.MediaType == EOCMediaTypes.Deposition)			
			{
				//
				// Filename for transcripts is derived from their L2 records
				//
				if(cxL1Record.CxL2Records == null || cxL1Record.CxL2Records.Count == 0)
				{
					cxL1Record.Fill();
				}
				if(cxL1Record.CxL2Records.Count > 0)
				{
					return GetFileSpec(cxL1Record.CxL2Records[0]);
				}
				else
				{
					return "";
				}
			}
			// Other L1s resolve their Filename in their own folder. An empty Filename gives an
			// empty path.
			if(cxL1Record.Filename != null && cxL1Record.Filename.Length > 0)
			{
				return GetFileSpec(cxL1Record,cxL1Record.Filename);
			}
			return "";
		}

		public string GetFileSpec(CCxL2Record cxL2Record)
		{
			string strFileSpec = "";

			if(cxL2Record.CxL1 == null) return "";
			// Pages sit in the L1 folder. Recording videos also sit there. Transcript videos with
			// a RelativePath sit under the transcript case folder plus that path, and other
			// transcript videos in the L1 folder. Playlist scenes take the path of the record they
			// point at. Any other type gives an empty string.
			switch(cxL2Record.MediaType)
			{
				case EOCMediaTypes.Page:
					strFileSpec = GetFolderSpec(cxL2Record.CxL1);
					strFileSpec += cxL2Record.Filename;
					break;
				case EOCMediaTypes.Segment:
					if(cxL2Record.CxL1.MediaType == EOCMediaTypes.AudioVisual)
					{
						strFileSpec = GetFolderSpec(cxL2Record.CxL1);
						strFileSpec += cxL2Record.Filename;
					}
					else if(cxL2Record.RelativePath.Length > 0)
					{
						// For RelativePath day1 and file a.mpg this gives <transcript
						// folder>day1\a.mpg. The relative path is appended even if rooted, unlike
						// GetFolderPaths, which handles rooted paths separately.
						strFileSpec = GetCasePath(EOCMediaTypes.Deposition);
						strFileSpec += cxL2Record.RelativePath;
						if(!strFileSpec.EndsWith("\\")) strFileSpec += "\\";
						strFileSpec += cxL2Record.Filename;
					}
					else
					{
						strFileSpec = GetFolderSpec(cxL2Record.CxL1);
						strFileSpec += cxL2Record.Filename;
					}
					break;
				case EOCMediaTypes.Scene:
					if(cxL2Record.GetSource() != null)
					{
						strFileSpec = GetFileSpec(cxL2Record.GetSource());
					}
					break;
			}
			return strFileSpec;
		}

		public string GetFileSpec(CCxL4Record cxL4Record)
		{
			// Only a link that is not unlinked and has a source resolves, to its source's path.
			// Everything else gives an empty string.
			string strFileSpec = "";

			if(cxL4Record == null) return "";
			switch(cxL4Record.MediaType)
			{
				case EOCMediaTypes.Link:
					if(cxL4Record.Unlink == false && cxL4Record.GetSource() != null)
					{
						strFileSpec = GetFileSpec(cxL4Record.GetSource());
					}
					break;
			}
			return strFileSpec;
		}

		public string GetFileSpec(COCObject ocObject)
		{
			if(ocObject.GetMediaRecord() != null)
			{
				return GetFileSpec((CCxCaseRecord) ocObject.GetMediaRecord());
			}
			return "";
		}


		public string GetFileSpec(CCxCaseRecord baseRecord)
		{
			// Dispatches on tier to the typed overloads. Unknown tiers give an empty string.
			string strFileSpec = "";

			switch(baseRecord.GetMediaLevel())
			{
				case EOCMediaLevels.L1:
					strFileSpec = GetFileSpec((CCxL1Record) baseRecord);
					break;
				
				case EOCMediaLevels.L2:
					strFileSpec = GetFileSpec((CCxL2Record) baseRecord);
					break;

				case EOCMediaLevels.L3:
					strFileSpec = GetFileSpec((CCxL3Record) baseRecord);
					break;

				case EOCMediaLevels.L4:
					strFileSpec = GetFileSpec((CCxL4Record) baseRecord);
					break;
			}
			return strFileSpec;
		}

		public string GetFileSpec(CCxL3Record cxL3Record)
		{
			// Uses the stored Filename when there is one. Otherwise it generates a name from the
			// prefix Z_, D_ or C_ and the L1, L2 and L3 AutoIds, so a deposition L3 9 under L2 2
			// under L1 5 gives D_5_2_9.ocd. Other types, or a broken parent chain, give an empty
			// string.
			string strFileSpec = "";

			if(cxL3Record.CxL2 == null) return "";
			if(cxL3Record.CxL2.CxL1 == null) return "";

			strFileSpec = GetFolderSpec(cxL3Record);
			if(cxL3Record.Filename != null && cxL3Record.Filename.Length > 0)
			{
				strFileSpec += cxL3Record.Filename;
			}
			else
			{
				// Treatments use .ocz and both designations and depositions use .ocd; only the
				// prefix tells the two .ocd kinds apart.
				switch(cxL3Record.MediaType)
				{
					case EOCMediaTypes.Treatment:
						strFileSpec += "Z_";
						strFileSpec += cxL3Record.CxL2.CxL1.AutoId + "_";
						strFileSpec += cxL3Record.CxL2.AutoId + "_";
						strFileSpec += cxL3Record.AutoId + ".ocz";
						break;
					case EOCMediaTypes.Designation:
						strFileSpec += "D_";
						strFileSpec += cxL3Record.CxL2.CxL1.AutoId + "_";
						strFileSpec += cxL3Record.CxL2.AutoId + "_";
						strFileSpec += cxL3Record.AutoId + ".ocd";
						break;
					case EOCMediaTypes.Clip:
						strFileSpec += "C_";
						strFileSpec += cxL3Record.CxL2.CxL1.AutoId + "_";
						strFileSpec += cxL3Record.CxL2.AutoId + "_";
						strFileSpec += cxL3Record.AutoId + ".ocd";
						break;
					default:
						return "";
				}
			}
			return strFileSpec;
		}	

		public string GetFileSpec(CCxTranscript cxTranscript)
		{
			string strFileSpec = "";

			// Needs a Filename and a linked deposition L1. The folder comes from the transcript
			// overload of GetFolderSpec.
			if(cxTranscript.Filename == null) return "";
			if(cxTranscript.Filename.Length == 0) return "";
			if(cxTranscript.CxL1Deposition == null) return "";

			strFileSpec = GetFolderSpec(cxTranscript);
			strFileSpec += cxTranscript.Filename;
			return strFileSpec;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetFolderPaths()
		// 
		// Returns the default and current folder locations for the req. record
		//
		public bool GetFolderPaths(CCxCaseRecord caseRecord, 
			ref string rCurrent, ref string rDefault)
		{
			// Fills rCurrent with where the record's files are now and rDefault with where they
			// would be without a relative path. Only L1 records and transcript videos are handled.
			// Other records return false and leave both refs unchanged.
			string strCurrent = "";
			string strDefault = "";
			CCxL2Record cxL2Record = null;

			if(caseRecord.GetMediaLevel() == EOCMediaLevels.L1)
			{
				strCurrent = GetFolderSpec((CCxL1Record) caseRecord);
				strDefault = GetCasePath(caseRecord.MediaType);
			}
			else if(caseRecord.GetMediaLevel() == EOCMediaLevels.L2)
			{
				cxL2Record = (CCxL2Record) caseRecord;
				if(cxL2Record.CxL1.MediaType != EOCMediaTypes.Deposition) return false;
				strDefault = GetCasePath(EOCMediaTypes.Deposition);
				if(cxL2Record.RelativePath.Length > 0)
				{
					// A rooted RelativePath replaces the folder. A relative one is appended to the
					// transcript case folder. With no relative path the video uses its L1's
					// folder.
					if(Path.IsPathRooted(cxL2Record.RelativePath))
					{
						strCurrent = cxL2Record.RelativePath;
					}
					else
					{
						strCurrent = GetCasePath(EOCMediaTypes.Deposition);
						strCurrent += cxL2Record.RelativePath;
					}
				}
				else
				{
					strCurrent = GetFolderSpec(cxL2Record.CxL1);
				}
			}
			else
			{
				return false;
			}
			
			//
			// Check for 'X:'
			//
			if(strDefault.Length > 0)
			{
				// A one-character path is treated as a drive letter, so "D" becomes "D:\". Longer
				// paths only gain a trailing backslash.
				if(strDefault.Length == 1)
				{
					strDefault += ":\\";
				}
				else if(!strDefault.EndsWith("\\"))
				{
					strDefault += "\\";
				}
			}
			if(strCurrent.Length > 0)
			{
				if(strCurrent.Length == 1)
				{
					strCurrent += ":\\";
				}
				else if(!strCurrent.EndsWith("\\"))
				{
					strCurrent += "\\";
				}
			}
			// A ref that comes in null stays null, so a caller can skip an output by passing null.
			if(rCurrent != null) rCurrent = strCurrent;
			if(rDefault != null) rDefault = strDefault;

			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetFolderSpec()
		//
		// Overloads:
		//
		public string GetFolderSpec(CCxL1Record cxL1Record)
		{
			// Starts from the type's case folder and applies RelativePath: a rooted path replaces
			// it, and a relative one is appended. Trailing spaces, dots and backslashes are
			// trimmed and one backslash added, so relative path ex1. under the exhibit folder
			// gives <exhibit folder>ex1\.
			string strFolder = "";

			strFolder = GetCasePath(cxL1Record.MediaType);
			if(cxL1Record.RelativePath.Length > 0)
			{
				if(Path.IsPathRooted(cxL1Record.RelativePath))
				{
					strFolder = cxL1Record.RelativePath;
				}
				else
				{
					strFolder += cxL1Record.RelativePath;
				}
			}
			if(strFolder.Length > 0)
			{
				// Windows ignores trailing dots and spaces in folder names, so trimming them makes
				// the path match the folder actually used and compare equal in GetL1Owner.
				strFolder = strFolder.TrimEnd(new char[]{' ', '.', '\\'});
				strFolder += "\\";
			}
			return strFolder;
		}

		public string GetFolderSpec(CCxL2Record cxL2Record)
		{
			string strFolder = "";

			if(cxL2Record != null && cxL2Record.CxL1 != null)
			{
				strFolder = GetFolderSpec(cxL2Record.CxL1);
			}
			return strFolder;
		}

		public string GetFolderSpec(CCxL3Record cxL3Record)
		{
			// Treatments and designations live in <type folder><L1 AutoId>\<L2 file base name>\.
			// Depositions live in <deposition folder><L1 AutoId>\, one folder for the whole
			// transcript. A treatment on page p001.tif of L1 3 is in <treatment folder>3\p001\.
			// Other types, or a broken parent chain, give an empty string.
			string strFolder = "";

			if(cxL3Record.CxL2 == null) return "";
			if(cxL3Record.CxL2.CxL1 == null) return "";

			strFolder = GetCasePath(cxL3Record.MediaType);
			if(strFolder.Length > 0 && !strFolder.EndsWith("\\"))
			{
				strFolder += "\\";
			}
			switch(cxL3Record.MediaType)
			{
				case EOCMediaTypes.Treatment:
					strFolder += cxL3Record.CxL2.CxL1.AutoId + "\\";
					strFolder += Path.GetFileNameWithoutExtension(cxL3Record.CxL2.Filename);
					strFolder +="\\";
					break;
				case EOCMediaTypes.Designation:
					strFolder += cxL3Record.CxL2.CxL1.AutoId + "\\";
					break;
				case EOCMediaTypes.Clip:
					strFolder += cxL3Record.CxL2.CxL1.AutoId + "\\";
					strFolder += Path.GetFileNameWithoutExtension(cxL3Record.CxL2.Filename);
					strFolder +="\\";
					break;
				default:
					return "";
			}
			return strFolder;
		}

		public string GetFolderSpec(CCxTranscript cxTranscript)
		{
			string strFolder = "";

			// Transcript files are kept in the folder at slot 3, the slot GetCaseFolder uses for
			// depositions, under a subfolder named by the transcript's L1ID. Fewer than four case
			// folders gives an empty string.
			if(m_caseFolders != null && 3 < m_caseFolders.Count)
			{
				strFolder = m_caseFolders[3].FullPath;
				if(!strFolder.EndsWith("\\"))
				{
					strFolder += "\\";
				}
				strFolder += cxTranscript.L1ID + "\\";
			}
			return strFolder;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetPackedVer()
		//
		// Overloads:
		//
		public long GetPackedVer(int iMajor, int iMinor, int iQEF)
		{
			return COCBaseVersion.GetPackedVersion(iMajor, iMinor, iQEF);
		}

		/// <summary>
		/// true packs this assembly's version constants. false packs the version stored in the case
		/// property, or 0.0.0 when none is loaded.
		/// </summary>
		public long GetPackedVer(bool bAssembly)
		{
			int iMajor = 0;
			int iMinor = 0;
			int iQEF = 0;

			if(bAssembly == true)
			{
				iMajor = CASEDB_MAJOR_VER;
				iMinor = CASEDB_MINOR_VER;
				iQEF = CASEDB_QEF_VER;
			}
			else
			{
				if(CxCaseProps != null)
				{
					iMajor = CxCaseProps.OCCase.MajorVersion;
					iMinor = CxCaseProps.OCCase.MinorVersion;
					iQEF = CxCaseProps.OCCase.QEFVersion;
				}
			}
			return COCBaseVersion.GetPackedVersion(iMajor, iMinor, iQEF);
		}

		///////////////////////////////////////////////////////////////////////////
		// GetXmlCase()
		//
		public COCXmlCase GetXmlCase()
		{
			COCXmlCase xmlCase = null;
			
			try
			{
				// Wraps the case settings held in the case property row. With no row loaded the
				// exception is reported and null returned.
				xmlCase = new COCXmlCase(CxCaseProps.OCCase);
			}
			catch(Exception e)
			{
				FireError(this,"GetXmlCase",ErrFormatter.Message(
					EF_CASEDB_GET_XML_CASE_SETTINGS_EX),e);
				xmlCase = null;
			}
			return xmlCase;
		}

		public COCXmlDeposition GetXmlDeposition(
			CCxCaseRecord caseRecord, bool bVideos, bool bTranscript)
		{
			// Finds the transcript L1 from a transcript, from one of its videos, or from a
			// deposition two levels below it, then loads that transcript's XML file. The do-while
			// runs once: each failed check reports the error and breaks out. A partly built object
			// is cleared and null is returned.
			CCxL1Record cxL1 = null;
			CCxTranscript cxTranscript = null;
			COCXmlDeposition xmlDepo = null;
			string strFileSpec = "";
			bool bDone = false;

			try
			{
				switch(caseRecord.MediaType)
				{
					case EOCMediaTypes.Deposition:
						cxL1 = (CCxL1Record) caseRecord;
						break;

					case EOCMediaTypes.Segment:
						if(caseRecord.GetParent() != null && 
							caseRecord.GetParent().MediaType == EOCMediaTypes.Deposition)
						{
							cxL1 = (CCxL1Record) caseRecord.GetParent();
						}
						break;

					case EOCMediaTypes.Designation:
						if(caseRecord.GetParent() != null &&
							caseRecord.GetParent().GetParent() != null)
						{
							cxL1 = (CCxL1Record) caseRecord.GetParent().GetParent();
						}
						break;
				}
				// The loop never repeats; it only lets each failed check break straight to the
				// cleanup below.
				do
				{
					if(cxL1 == null)
					{
						FireError(this,"GetXmlDeposition",ErrFormatter.Message(
							EF_CASEDB_GET_XML_DEPOSITION_NO_RECORD,
							caseRecord.GetBarcode()));
						break;
					}
					if((cxTranscript = cxL1.GetCxTranscript()) == null)
					{
						FireError(this,"GetXmlDeposition",ErrFormatter.Message(
							EF_CASEDB_GET_XML_DEPOSITION_NO_TRANSCRIPT,
							caseRecord.GetBarcode()));
						break;
					}

					strFileSpec = GetFileSpec(cxTranscript);
					if(File.Exists(strFileSpec) == false)
					{
						FireError(this,"GetXmlDeposition", ErrFormatter.Message(
							EF_CASEDB_GET_XML_DEPOSITION_NO_FILE,
							strFileSpec));
						break;
					}
					
					xmlDepo = new COCXmlDeposition();
					SysEventTrigger.Attach(xmlDepo.SysEventTrigger);
					xmlDepo.XPLoad(strFileSpec,bVideos,bTranscript);
					// The loaded deposition takes the L1's MediaId as its ID, and a non-empty L1
					// name replaces the deponent name read from the file.
					xmlDepo.ID = cxL1.MediaId;
					if(cxL1.Name.Length > 0)
					{
						xmlDepo.SetDeponentName(cxL1.Name);
					}
					bDone = true;

				} while(bDone == false);
			}
			catch(Exception e)
			{
				FireError(this,"GetXmlDeposition",ErrFormatter.Message(
					EF_CASEDB_GET_XML_DEPOSITION_EX, caseRecord.GetBarcode()),e);
			}
			// Covers both a check that broke out and an exception after the object was created.
			if(bDone == false && xmlDepo != null)
			{
				xmlDepo.Clear();
				xmlDepo = null;
			}
			return xmlDepo;
		}

		public COCXmlDesignation GetXmlDesignation(
			CCxL3Record cxL3Record,bool bCreate, bool bUpdate)
		{
			// Loads the designation file of a deposition or designation L3. With bCreate, a
			// missing file is first built from the database. With bUpdate, the limit attributes
			// and every L4 link are copied from the database into the loaded object. Other L3
			// types, and missing or unloadable files, give null.
			COCXmlDesignation xmlDesig = null;
			COCXmlLink xmlLink = null;
			string strFileSpec = "";
			bool bDone = false;

			do
			{
				if(cxL3Record.MediaType != EOCMediaTypes.Designation &&
					cxL3Record.MediaType != EOCMediaTypes.Clip) break;
				strFileSpec = GetFileSpec(cxL3Record);
				if(strFileSpec == null) break;
				if(strFileSpec.Length == 0) break;
				if(File.Exists(strFileSpec) == false)
				{
					if(bCreate == false) break;
					if(CreateXmlDesignation(cxL3Record,strFileSpec) == false) break;
				}
				xmlDesig = new COCXmlDesignation();			
				if(xmlDesig.XPLoad(strFileSpec,!bUpdate, true) == false) break; 
				if(bUpdate)
				{
					if(cxL3Record.GetCxLimit() != null)
					{
						cxL3Record.SetAttributes(xmlDesig);
					}
					// Links are loaded only when the record says it has some, so a designation
					// with no links adds none.
					if(cxL3Record.CxL4Records == null || cxL3Record.CxL4Records.Count == 0)
					{
						if(cxL3Record.ChildCount > 0)
						{
							cxL3Record.Fill();
						}
					}
					foreach(CCxL4Record cxLink in cxL3Record.CxL4Records)
					{
						xmlLink = new COCXmlLink();
						cxLink.SetAttributes(xmlLink);
						xmlDesig.Links.Add(xmlLink);
					}
				}
				bDone = true;
			} while(bDone == false);

			if(bDone == false && xmlDesig != null)
			{
				xmlDesig.Clear();
				xmlDesig = null;
			}
			return xmlDesig;
		}

		public bool CreateXmlDesignation(
			CCxL3Record cxL3Record, string strXmlFileSpec)
		{
			// Builds a designation file from the database. Attributes and links come from the L3,
			// and depositions also get the transcript text read from the transcript XML. Text
			// display is turned on only when transcript lines were copied. The file is saved only
			// after the record's folder exists or has been created.
			COCXmlDeposition xmlDepo = null;
			COCXmlDesignation xmlDesig = null;
			COCXmlLink xmlLink = null;
			
			CCxTranscript cxTranscript = null;
			string strFileSpec = "";
			bool bCreated = false;

			try
			{
				//
				// Create and initialize the Xml files
				//
				xmlDesig = new COCXmlDesignation();
				cxL3Record.SetAttributes(xmlDesig);
				
				// 
				// Set the links to the XML file
				//
				if(cxL3Record.CxL4Records.Count == 0) cxL3Record.Fill();
				foreach(CCxL4Record cxL4Link in cxL3Record.CxL4Records)
				{
					xmlLink = new COCXmlLink();
					cxL4Link.SetAttributes(xmlLink);
					xmlDesig.Links.Add(xmlLink);
				}

				//
				// Depositions get the transcript text
				//
				if(cxL3Record.MediaType == EOCMediaTypes.Designation)
				{
					if(cxL3Record.CxL2 != null && cxL3Record.CxL2.CxL1 != null)
					{
						cxTranscript = cxL3Record.CxL2.CxL1.GetCxTranscript();
					}
					if(cxTranscript != null)
					{
						xmlDepo = new COCXmlDeposition();
						strFileSpec = GetFileSpec(cxTranscript);
						if(xmlDepo.XPLoad(strFileSpec,true,true))
						{
							xmlDepo.GetTranscript(xmlDesig);
						}
						else
						{
							// A transcript that cannot be loaded or found only raises a warning
							// box; the file is still written, without text.
							WarningMsg("Unable to load the transcript text for " +
								cxL3Record.GetBarcode() + " from " + strFileSpec);
						}
						xmlDepo.Close(true);
						xmlDepo = null;
					}
					else
					{
						WarningMsg("Unable to retrieve transcript record for " +
							cxL3Record.GetBarcode());
					}
				}

				// 
				// Now show/hide text field
				//
				if(xmlDesig.Transcript != null && xmlDesig.Transcript.Count > 0)
				{
					// Designations from recordings, or depositions whose transcript failed to
					// load, end up with text off.
					xmlDesig.HasText = true;
					xmlDesig.ScrollText = true;
				}
				else
				{
					xmlDesig.HasText = false;
					xmlDesig.ScrollText = false;
				}
				// CreateFolder makes the type folder and the L3 folder, prompting on failure. When
				// it fails, nothing is saved and false is returned.
				if(CreateFolder(cxL3Record,true))
				{
					bCreated = xmlDesig.Save(strXmlFileSpec);
				}
			}
			catch(Exception e)
			{
				FireError(this,"CreateXmlDesignation",ErrFormatter.Message(
					EF_CASEDB_CREATE_XML_DESIGNATION_EX,
					cxL3Record.GetBarcode(), strXmlFileSpec),e);
			}
			return bCreated;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetOCLiveTreatments()
		//
		public ArrayList GetOCLiveTreatments()
		{
			// Lists the *.oclive files in <case folder>\_exchange\treatments\. A missing folder
			// gives an empty list, and an exception is reported and gives null.
			string strFolder = "";
			string [] aFiles = null;
			ArrayList aTreatments = new ArrayList();

			//
			// Get the import folder (native case file, _exchange\treatments)
			//
			strFolder = m_strFolder;
			if(strFolder.EndsWith("\\") == false) strFolder += "\\";
			strFolder += "_exchange\\treatments\\";			
			try
			{
				if(Directory.Exists(strFolder))
				{
					aFiles = Directory.GetFiles(strFolder,"*.oclive");
					foreach(string strFilename in aFiles)
					{
						aTreatments.Add(strFilename);
					}
				}
			}
			catch(Exception e)
			{
				FireError(this,"GetOCLiveTreatments", ErrFormatter.Message(
					EF_CASEDB_GET_OCLIVE_TREATMENTS_EX, strFolder),e);
				aTreatments = null;
			}
			return aTreatments;
		}

        /// <summary>
        /// Retrieve collection of associated L2 media for PDF media.
        /// </summary>
        public IEnumerable<CCxL2Record> GetPdfPages()
        {
            // Scans only the L2 lists already in memory for files ending in .pdf, ignoring case.
            // Open preloads the L2s of every L1 that has a PDF page, so those are present without
            // a Fill here.
            var l2Recs = new List<CCxL2Record>();

            foreach (CCxL1Record l1 in CxL1Records)
            {
                foreach (CCxL2Record l2 in l1.CxL2Records)
                {
                    if (l2.GetFileSpec().ToLower().EndsWith(".pdf"))
                    {
                        l2Recs.Add(l2);
                    }
                }
            }

            return l2Recs;
        }


		///////////////////////////////////////////////////////////////////////////
		// GetPropertyId()
		//
		public int GetPropertyId(string strName)
		{
			// Asks each tier's record type in turn, L1 to L4, for the field id of a property name.
			// The first positive id wins. The L4 answer is returned whatever it is, so a name no
			// tier knows gives L4's result.
			CCxL1Record cxL1Record = new CCxL1Record();
			CCxL2Record cxL2Record = null;
			CCxL3Record cxL3Record = null;
			CCxL4Record cxL4Record = null;
			int iField = -1;

			if((iField = cxL1Record.GetPropertyId(strName)) > 0)
			{
			}
			else if((cxL2Record = new CCxL2Record()) != null &&
				(iField = cxL2Record.GetPropertyId(strName)) > 0)
			{
			}
			else if((cxL3Record = new CCxL3Record()) != null &&
				(iField = cxL3Record.GetPropertyId(strName)) > 0)
			{
			}
			else if((cxL4Record = new CCxL4Record()) != null)
			{
				iField = cxL4Record.GetPropertyId(strName);
			}
			return iField;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetRecordFromBarcode()
		//
		// Overloads:
		//
		public CCxCaseRecord GetRecordFromBarcode(string strBarcode, bool bSilent, int iMaxLevel)
		{
			// Walks a barcode built by GetBarcode. The first part is matched as text against L1
			// MediaIds, and later parts as numeric barcode ids among the children, filling each
			// child list on demand. An iMaxLevel above 0 stops the walk at that tier, so
			// "EX12.3.1" with iMaxLevel 2 returns page 3 of EX12. Any unmatched part returns null,
			// reported unless bSilent is set.
			char [] aDelims = {'.'};
			CCxL1Record cxL1Record = null;
			CCxL2Record cxL2Record = null;
			CCxL3Record cxL3Record = null;
			CCxL4Record cxL4Record = null;
			long lId = 0;
			int iLevel = 0;
			bool bError = false;

			if(strBarcode == null || strBarcode.Length == 0)
			{
				return null;
			}
			string [] aIDS = strBarcode.Split(aDelims);
			if(aIDS == null || aIDS.Length == 0)
			{
				return null;
			}
			try
			{
				foreach(string i in aIDS)
				{
					if(cxL1Record == null)
					{
						if((cxL1Record = m_cxL1Records.Find(i)) == null)
						{
							bError = true;
							break;
						}
						iLevel = 1;
					}
					else if(cxL2Record == null)
					{
						// A non-numeric lower part makes Convert throw, so the catch returns null
						// and reports it unless bSilent is set.
						lId = Convert.ToInt64(i);
						if(cxL1Record.CxL2Records.Count == 0)
						{
							cxL1Record.Fill();
						}
						if((cxL2Record = cxL1Record.CxL2Records.Find(lId,true)) == null)
						{
							bError = true;
							break;
						}
						iLevel = 2;
					}
					else if(cxL3Record == null)
					{
						lId = Convert.ToInt64(i);
						if(cxL2Record.CxL3Records.Count == 0)
						{
							cxL2Record.Fill();
						}
						if((cxL3Record = cxL2Record.CxL3Records.Find(lId,true)) == null)
						{
							bError = true;
							break;
						}
						iLevel = 3;
					}
					else
					{
						//
						// Must be a L4
						//
						lId = Convert.ToInt64(i);
						if(cxL3Record.CxL4Records.Count == 0)
						{
							cxL3Record.Fill();
						}
						if((cxL4Record = cxL3Record.CxL4Records.Find(lId,true)) == null)
						{
							bError = true;
						}
						iLevel = 4;
						break;
					}
					// With iMaxLevel 0 the loop runs until the parts run out or the L4 step ends
					// it.
					if(iMaxLevel > 0 && iLevel >= iMaxLevel)
						break;
				}
				if(bError)
				{
					if(bSilent == false)
					{
						FireError(this,"GetRecordFromBarcode", ErrFormatter.Message(
							EF_CASEDB_GET_RECORD_FROM_BARCODE_FAILED,strBarcode));
					}
					return null;
				}
				if(cxL4Record != null) return cxL4Record;
				if(cxL3Record != null) return cxL3Record;
				if(cxL2Record != null) return cxL2Record;
				return cxL1Record;
			}
			catch(Exception e)
			{
				if(bSilent == false)
				{
					FireError(this,"GetRecordFromBarcode", ErrFormatter.Message(
						EF_CASEDB_GET_RECORD_FROM_BARCODE_EX,strBarcode),e);
				}
				return null;
			}
		}
        
        /// <summary>
        /// Gets the case record(s) based on a search text and match type.
        /// </summary>
        /// <param name="searchText">Text to search within Name, ID, and BatesNumber fields</param>
        /// <param name="exactMatch">Specify an exact match or a partial match</param>
        public IEnumerable<CCxCaseRecord> SearchForRecords(string searchText, bool exactMatch, EOCMediaTypes l1Type)
        {
            // Collects matches by name, ID and Bates number. For a media type it gathers matching
            // L1s and then matching L2s of that type. For EOMediaNone it gathers matching
            // notebooks. If the text is also a valid barcode, the record it names is added when
            // not already present and its top L1 has the requested type.
            List<CCxCaseRecord> matchedRecords = new List<CCxCaseRecord>();

            CCxCaseRecord recordFromBarcode = GetRecordFromBarcode(searchText, true);

            if (l1Type != EOCMediaTypes.Unknown)
            {
                matchedRecords.AddRange(SearchForL1Records(searchText, exactMatch, l1Type));
                matchedRecords.AddRange(SearchForL2Records(searchText, exactMatch, l1Type));
            }
            else
            {
                matchedRecords.AddRange(SearchForNotebookRecords(searchText, exactMatch));
            }

            if (recordFromBarcode != null && !matchedRecords.Contains(recordFromBarcode))
            {
                // The L1 type is found by walking up from whichever tier the barcode resolved to.
                EOCMediaTypes? mediaType = null;
                if (recordFromBarcode is CCxL1Record)
                {
                    mediaType = recordFromBarcode.MediaType;
                }
                else if (recordFromBarcode is CCxL2Record)
                {
                    mediaType = ((CCxL2Record)recordFromBarcode).CxL1.MediaType;
                }
                else if (recordFromBarcode is CCxL3Record)
                {
                    mediaType = ((CCxL3Record)recordFromBarcode).CxL2.CxL1.MediaType;
                }
                else if (recordFromBarcode is CCxL4Record)
                {
                    mediaType = ((CCxL4Record)recordFromBarcode).CxL3.CxL2.CxL1.MediaType;
                }
                
                if (mediaType != null && mediaType == l1Type)
                {
                    matchedRecords.Add(recordFromBarcode);
                }
            }

            return matchedRecords;
        }

        protected IEnumerable<CCxL1Record> SearchForL1Records(string searchText, bool exactMatch, EOCMediaTypes l1Type)
        {
            // Only exhibits, recordings, transcripts and presentations are searched; other types
            // return nothing. The SQL filters on MediaType and on lower-cased ID or Name, equal to
            // the text for an exact match and containing it otherwise. Matching rows are loaded
            // into the local list through CxL1Records.Fill.
            List<CCxBaseRecord> l1Records = new List<CCxBaseRecord>();

            if(new List<EOCMediaTypes> {EOCMediaTypes.Document, EOCMediaTypes.AudioVisual, 
                                        EOCMediaTypes.Deposition, EOCMediaTypes.Presentation}.Contains(l1Type))
            {
                List<string> whereClauses = new List<string>();

                whereClauses.Add(string.Format(" [MediaType] = {0} ", (int)l1Type));

                if (exactMatch)
                {
                    // The search text is lower-cased and escaped to match the LCASE applied to the
                    // columns, so the search ignores case. For an exact search on O'Neil the
                    // clause compares against 'o''neil'.
                    whereClauses.Add(string.Format("(  LCASE([ID]) = '{0}'  OR LCASE([Name]) = '{0}')", GetSearchEscapedText(searchText.ToLower())));
                }
                else
                {
                    whereClauses.Add(string.Format("(  LCASE([ID]) LIKE '%{0}%'  OR LCASE([Name]) LIKE '%{0}%')", GetSearchEscapedText(searchText.ToLower())));
                }

                // The clauses are joined with ") AND (" inside one outer pair of brackets, so each
                // clause stays grouped on its own.
                CxL1Records.Fill("  SELECT * FROM [L1Media]  WHERE (  " + 
                    string.Join(") AND (", whereClauses) + 
                    "  )", true, l1Records);
            }

            return l1Records.Select(r => (CCxL1Record)r);
        }

        protected IEnumerable<CCxL2Record> SearchForL2Records(string searchText, bool exactMatch, EOCMediaTypes l1Type)
        {
            // First finds the matching L2 ids by Name or BatesNumber, in one join with L1Media
            // restricted to the L1 type, grouped by L1 id. Then it returns the in-memory L2
            // objects: each parent L1 is found among the loaded L1 records, filled when its
            // children are not loaded yet, and its matching children are picked by AutoId.
            List<CCxBaseRecord> l2Records = new List<CCxBaseRecord>();
            List<string> whereClauses;
            Dictionary<long, List<long>> l1IdToL2IdsMap;

            if (new List<EOCMediaTypes> {EOCMediaTypes.Document, EOCMediaTypes.AudioVisual, 
                                        EOCMediaTypes.Deposition, EOCMediaTypes.Presentation}.Contains(l1Type))
            {
                whereClauses = new List<string>();
                l1IdToL2IdsMap = new Dictionary<long, List<long>>();

                whereClauses.Add(string.Format(" [L1].[MediaType] = {0} ", (int)l1Type));

                if (exactMatch)
                {
                    whereClauses.Add(string.Format("(  LCASE([L2].[Name]) = '{0}'  OR LCASE([L2].[BatesNumber]) = '{0}')", GetSearchEscapedText(searchText.ToLower())));
                }
                else
                {
                    whereClauses.Add(string.Format("(  LCASE([L2].[Name]) LIKE '%{0}%'  OR LCASE([L2].[BatesNumber]) LIKE '%{0}%')", GetSearchEscapedText(searchText.ToLower())));
                }

                using (DbCommand cmd = Connection.CreateCommand())
                {
                    cmd.CommandText = "  SELECT [L2].[AutoId], [L2].[L1Id] FROM [L2Media] L2, [L1Media] L1" + 
                        "  WHERE" + 
                        "    [L2].[L1Id] = [L1].[AutoId]" +                         
                        "    AND (" +
                        "    " + string.Join(") AND (", whereClauses) +
                        "    )" +
                        "  ORDER BY" +
                        "    [L2].[L1Id], [L2].[AutoId]";
                    using (IDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Rows arrive ordered by L1 and then L2 id, so each L1's id list is in
                            // AutoId order.
                            long l1Id = Convert.ToInt64(dr["L1Id"]);
                            long l2Id = Convert.ToInt64(dr["AutoId"]);
                            if (!l1IdToL2IdsMap.ContainsKey(l1Id))
                            {
                                l1IdToL2IdsMap.Add(l1Id, new List<long>());
                            }
                            l1IdToL2IdsMap[l1Id].Add(l2Id);
                        }
                    }
                }

			    // Using the l1 id, find the already filled l1's, as that's the most efficient at this point.
			    // Then get the l2's matching the l2 ids.
			    foreach (long l1Id in l1IdToL2IdsMap.Keys)
			    {
				    // Find the L1.
				    CCxL1Record currentL1 = (from CCxL1Record l1 in CxL1Records where l1.AutoId == l1Id select l1).FirstOrDefault();

				    // An L1 id that is not among the loaded L1 records is skipped together with
				    // all its matching L2 ids.
				    if (currentL1 != null)
				    {
					    // Fill the L1 if it isn't filled yet.
					    if (currentL1.CxL2Records.Count == 0)
					    {
						    currentL1.Fill();
					    }

					    foreach (long l2id in l1IdToL2IdsMap[l1Id])
					    {
						    // Grab the matching l2 from the filled L1.
						    CCxL2Record l2 = (from CCxL2Record l in currentL1.CxL2Records where l.AutoId == l2id select l).FirstOrDefault();
						    l2Records.Add(l2);
					    }
				    }
				    
			    }
            }
            return l2Records.Select(r => (CCxL2Record)r);
        }

        protected IEnumerable<CCxNotebookRecord> SearchForNotebookRecords(string searchText, bool exactMatch)
        {
            // Matches notebook names the same way as the media searches and keeps only rows whose
            // Flags is 0.
            List<CCxBaseRecord> notebookRecords = new List<CCxBaseRecord>();
            List<string> whereClauses = new List<string>();

            if (exactMatch)
            {
                whereClauses.Add(string.Format("(  LCASE([Name]) = '{0}')", GetSearchEscapedText(searchText.ToLower())));
            }
            else
            {
                whereClauses.Add(string.Format("(  LCASE([Name]) LIKE '%{0}%')", GetSearchEscapedText(searchText.ToLower())));
            }

            CxNotebooks.Fill("  SELECT * FROM [Notebooks]  WHERE (  " +
                    string.Join(") AND (", whereClauses) +
                    "  )  AND Flags=0", true, notebookRecords);

            // Each notebook found is connected to its parent chain before it is returned.
            notebookRecords.ForEach(n => ((CCxNotebookRecord) n).ConnectParentChain());

            return notebookRecords.Select(r => (CCxNotebookRecord)r);
        }

        protected string GetSearchEscapedText(string text, bool wrapWithQuotes = false)
        {
            // Doubles single quotes so the text can sit inside a quoted SQL literal. With
            // wrapWithQuotes the result is also put in quotes, so O'Neil becomes 'O''Neil'.
            text = text.Replace("'", "''");

            if (!wrapWithQuotes)
            {
                return text;
            }
            return "'" + text + "'";
        }

        public Dictionary<long, string> GetBatesNumbersByL2ID(IEnumerable<string> batesNumbers)
        {
            // Looks up L2 rows whose Bates number, compared upper-case, is in the given list. The
            // list is split into batches of at most 1000 values per query. With 2500 numbers,
            // (2500 + 999) / 1000 gives 3 batches of 1000, 1000 and 500; no numbers, no query.
            // Keys are L2 AutoIds and values the Bates numbers as stored.
            Dictionary<long, string> batesNumbersByL2ID = new Dictionary<long, string>();
            using (DbCommand cmd = Connection.CreateCommand())
            {
                const int step = 1000;
                int total = batesNumbers.Count();
                // The command object is reused for every batch; only its text changes.
                int steps = (total + step - 1) / step;
                for (int i = 0; i < steps; i++)
                {
                    var range = batesNumbers.Skip(i * step).Take(step);

                    cmd.CommandText = string.Format("SELECT AutoId, BatesNumber FROM L2Media WHERE UCASE(BatesNumber) IN ({0})",
                        string.Join(",", range.Select(b => "'" + b.ToUpper().Replace("'", "''") + "'")));
                    using (IDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            batesNumbersByL2ID.Add(Convert.ToInt64(dr["AutoId"]), dr["BatesNumber"].ToString());
                        }
                    }
                }
            }
            return batesNumbersByL2ID;
        }

		public CCxCaseRecord GetRecordFromBarcode(string strBarcode, bool bSilent)
		{
			// Walks the whole barcode with no level limit.
			return GetRecordFromBarcode(strBarcode, bSilent, 0);
		}

		///////////////////////////////////////////////////////////////////////////
		// GetRecordsFromBarcodes()
		//
		// Overloads:
		//
		public int GetRecordsFromBarcodes(string strBarcodes, CCxCaseRecords baseRecords,
			ArrayList aInvalid, string strDelimiters, bool bSilent)
		{
			// Splits the text on any of the delimiter characters, resolves each part as a barcode
			// and appends found records to baseRecords. Parts that do not resolve go to aInvalid
			// when given, including empty parts from doubled delimiters. Returns how much the
			// collection grew, measured against its count on entry. For "EX1,EX2,BAD" with EX1 and
			// EX2 present it returns 2 and puts BAD in aInvalid.
			int iAdded = 0;
			CCxCaseRecord cxCaseRecord = null;

			if(baseRecords == null) return 0;
			if(strBarcodes == null || strBarcodes.Length == 0) return 0;
			if(strDelimiters == null || strDelimiters.Length == 0) return 0;
			
			iAdded = baseRecords.Count;
			try
			{
				// Any one of the delimiter characters splits the text, so ",;" splits on both.
				string [] aBarcodes = strBarcodes.Split(strDelimiters.ToCharArray());
				if(aBarcodes == null || aBarcodes.Length == 0) return 0;
				foreach(string i in aBarcodes)
				{
					//
					// Not going to fill the record
					//
					if((cxCaseRecord = GetRecordFromBarcode(i, bSilent)) != null)
					{
						baseRecords.AddList(cxCaseRecord);
					}
					else if(aInvalid != null)
					{
						aInvalid.Add(i);
					}
				}
			}
			catch(Exception e)
			{
				if(bSilent == false)
				{
					FireError(this,"GetRecordsFromBarcodes",
						ErrFormatter.Message(EF_CASEDB_GET_RECORDS_FROM_BARCODES_EX,
						strBarcodes),e);
				}
			}
			return baseRecords.Count - iAdded;
		}

		public int GetRecordsFromBarcodes(string strBarcodes, CCxCaseRecords baseRecords,
			string strDelimiters, bool bSilent)
		{
			return GetRecordsFromBarcodes(strBarcodes,baseRecords,null,strDelimiters,bSilent);
		}

		public int GetRecordsFromBarcodes(string strBarcodes, CCxCaseRecords baseRecords, 
			ArrayList aInvalid, bool bSilent)
		{
			return GetRecordsFromBarcodes(strBarcodes,baseRecords,aInvalid,",",bSilent);
		}

		public int GetRecordsFromBarcodes(
			string strBarcodes, CCxCaseRecords baseRecords, bool bSilent, bool bIgnoreMapped)
		{
			return GetRecordsFromBarcodes(strBarcodes,baseRecords,null,",",bSilent);
		}

		public int GetRecordsFromBarcodes(string strBarcodes, CCxCaseRecords baseRecords,
			ArrayList aInvalid,	string strDelimiters)
		{
			return GetRecordsFromBarcodes(strBarcodes, baseRecords, aInvalid, strDelimiters, false);
		}

		public int GetRecordsFromBarcodes(string strBarcodes, 
			CCxCaseRecords baseRecords, ArrayList aInvalid)
		{
			return GetRecordsFromBarcodes(strBarcodes, baseRecords, aInvalid, ",", false);
		}

		public int GetRecordsFromBarcodes(string strBarcodes, CCxCaseRecords baseRecords)
		{
			return GetRecordsFromBarcodes(strBarcodes, baseRecords, null, ",", false);
		}
		///////////////////////////////////////////////////////////////////////////
		// GetRelativePath()
		//
		public string GetRelativePath(CCxCaseRecord baseRecord)
		{
			// Returns the folder of the record's file with the type's case path removed from the
			// front. <exhibit folder>ex1\p1.tif gives ex1. A folder outside the case path is
			// returned whole, and a record with no file gives an empty string.
			string strRelativePath = "";
			string strPath = "";
			string strResult = "";
			
			strPath = GetFileSpec(baseRecord);
			if(strPath != null && strPath.Length > 0)
			{
				strResult = GetCasePath(baseRecord);
				strRelativePath = Path.GetDirectoryName(strPath);
				if(strRelativePath.StartsWith(strResult))
				{
					strRelativePath = strRelativePath.Substring(strResult.Length);
				}
			}
			return strRelativePath;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetUniqueId()
		//
		public string GetUniqueId(ICxCaseRecord caseRecord)
		{
			// Builds the dotted AutoId path that GetCaseRecord reads back: L3 7 under L2 40 under
			// L1 12 gives 12.40.7. Returns empty when the level is none of the four tiers.
			string strId = "";

			CCxL1Record L1 = null;
			CCxL2Record L2 = null;
			CCxL3Record L3 = null;
			CCxL4Record L4 = null;

			switch(caseRecord.GetMediaLevel())
			{
				case EOCMediaLevels.L1:
					L1 = (CCxL1Record) caseRecord;
					break;
				case EOCMediaLevels.L2:
					L2 = (CCxL2Record) caseRecord;
					L1 = L2.CxL1;
					break;
				case EOCMediaLevels.L3:
					L3 = (CCxL3Record) caseRecord;
					L2 = L3.CxL2;
					L1 = L2.CxL1;
					break;
				case EOCMediaLevels.L4:
					L4 = (CCxL4Record) caseRecord;
					L3 = L4.CxL3;
					L2 = L3.CxL2;
					L1 = L2.CxL1;
					break;
			}
			if(L1 != null)
			{
				strId = (L1.AutoId).ToString();
				if(L2 != null)
				{
					strId += "." + L2.AutoId.ToString();
					if(L3 != null)
					{
						strId += "." + L3.AutoId.ToString();
						if(L4 != null)
						{
							strId += "." + L4.AutoId.ToString();
						}
					}
				}
			}
			return strId;
		}

		
		public CCxL2Record GetSceneFromSource(CCxL1Record cxPresentation, CCxCaseRecord cxSource)
		{
			// Returns the first scene of the presentation whose CxSource is the very same object
			// as cxSource. An equal record loaded separately does not match.
			CCxL2Record cxScene = null;
			if(cxPresentation != null)
			{
				foreach(CCxL2Record cxL2 in cxPresentation.CxL2Records)
				{
					if(object.ReferenceEquals(cxL2.CxSource, cxSource))
					{
						cxScene = cxL2;
						break;
					}
				}
			}
			return cxScene;
		}

		public CCxL2Record GetSceneFromSource(CCxCaseRecord cxSource)
		{
			// Searches across all presentations: the scene collection is filled with scenes
			// sourced by the record, not counting scenes of its descendants, and the first one is
			// returned.
			CCxScenes cxScenes = null;
			
			if(cxSource != null)
			{
				cxScenes = new CCxScenes(this);
				cxScenes.IncludeDescendants = false;
				cxScenes.CxSource = cxSource;
				cxScenes.Fill();
			}
			if(cxScenes == null || cxScenes.Count <= 0) return null;
			return cxScenes[0];
		}

		public CCxL2Record GetSceneFromLink(CCxL1Record cxPresentation, CCxL4Record cxLink)
		{
			CCxL2Record cxScene = null;
			// For a link, the scene is the one sourced by the link's parent designation. Only
			// presentation L1s are searched.
			if(cxPresentation != null && cxPresentation.MediaType == EOCMediaTypes.Presentation
				&& cxLink != null && cxLink.CxL3 != null)
			{
				cxScene = GetSceneFromSource(cxPresentation,cxLink.CxL3);
			}
			return cxScene;
		}

		public CCxL2Record GetSceneFromLink(CCxL4Record cxLink)
		{
			CCxL2Record cxScene = null;
			if(cxLink != null && cxLink.CxL3 != null)
			{
				cxScene = GetSceneFromSource(cxLink.CxL3);
			}
			return cxScene;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetUserId()
		//
		public long GetUserId()
		{
			// Returns -1 when no user is set.
			long lId = -1;

			if(m_cxUser != null)
			{
				lId = m_cxUser.AutoId;
			}
			return lId;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetUserName()
		//
		// Overloads:
		//
		public string GetUserName()
		{
			string strName = "";

			if(m_cxUser != null)
			{
				strName = m_cxUser.Name;
			}
			return strName;
		}

		public string GetUserName(long lId)
		{
			// Linear scan of the loaded users. An unknown id gives an empty name.
			if(m_cxUsers != null)
			{
				foreach(CCxUser cxUser in m_cxUsers)
				{
					if(cxUser.AutoId == lId)
					{
						return cxUser.Name;
					}
				}
			}
			return "";
		}

		///////////////////////////////////////////////////////////////////////////
		// InsertSource()
		//
		public bool InsertSource(
			CCxL1Record cxL1Record, COCSourceFolder sourceFolder,
			CCxL2Record cxL2Record, bool bBefore)
		{
			// Registers new files as L2 records at the end of the L1, then moves the new block
			// next to cxL2Record. lChildCount holds the old count, so the new records sit at index
			// lChildCount onward. They are lifted out in order and reinserted before cxL2Record,
			// or after it when bBefore is false. Display orders are then rewritten 1-based
			// wherever they changed.
			long lChildCount = cxL1Record.ChildCount;
			long lImported = 0;
			int nStart = -1;
			CCxL2Records cxMoved= null;
			bool bMove = true;
			long lId = 0;

			if(cxL1Record.ChildCount > 0 && cxL1Record.CxL2Records.Count == 0)
			{
				cxL1Record.Fill();
			}
			// The next free barcode id goes to the registrar for the new records. Moving them
			// below changes only display order, not barcodes.
			lId = cxL1Record.CxL2Records.GetNextBarcodeId();
			
			m_dbRegistrar.Clear();
			m_dbRegistrar.Database = this;
			if(m_dbRegistrar.AddSource(sourceFolder,cxL1Record,lId) == false)
			{
				return false;
			}

			lImported = cxL1Record.CxL2Records.Count - lChildCount;
			if(lImported <= 0) return false;
			cxL1Record.ChildCount = cxL1Record.CxL2Records.Count;
			m_cxL1Records.Update(cxL1Record);

			// 
			// Now move the new scenes where we want them
			//
			if(cxL2Record != null)
			{
				nStart = cxL1Record.CxL2Records.IndexOf(cxL2Record);
			}

			// No move when the anchor is missing, or when inserting after the last old record,
			// where the new ones already are. With 5 old pages and 2 new, anchoring after page 2
			// lifts indexes 5 and 6 and reinserts them at 2 and 3, giving old 1, old 2, new, new,
			// old 3, 4, 5.
			if(nStart < 0)
			{
				bMove = false;
			}
			else if(!bBefore &&  object.ReferenceEquals(cxL2Record,
					cxL1Record.CxL2Records[(int) lChildCount - 1]))
			{
				bMove = false;
			}
			if(bMove == true)
			{
				cxMoved = new CCxL2Records();
				for(int i = 0; i < lImported; i++)
				{
					cxMoved.AddList(cxL1Record.CxL2Records[(int) lChildCount]);
					cxL1Record.CxL2Records.RemoveList(cxL1Record.CxL2Records[(int) lChildCount]);
				}
				if(bBefore == false) nStart++;
				for(int i = 0; i < cxMoved.Count; i++)
				{
					cxL1Record.CxL2Records.InsertList(nStart, cxMoved[i]);
					nStart++;
				}
				cxMoved.Clear();
				for(int i = 0; i < cxL1Record.CxL2Records.Count; i++)
				{
					if(cxL1Record.CxL2Records[i].DisplayOrder != i + 1)
					{
						cxL1Record.CxL2Records[i].DisplayOrder = i + 1;
						cxL1Record.Update(cxL1Record.CxL2Records[i]);
					}
				}
			}
			// An L1's Filename follows its first child, which changes when the new records went to
			// the front.
			if(cxL1Record.CxL2Records[0].Filename != cxL1Record.Filename)
			{
				cxL1Record.Filename = cxL1Record.CxL2Records[0].Filename;
				m_cxL1Records.Update(cxL1Record);
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// InsertScenes()
		//
		public bool InsertScenes(CCxL1Record cxPresentation, 
			COCObjects	sourceObjects,  COCObjects sceneObjects,
			CCxL2Record cxInsertHere, COCCommandParameters cmdParameters)
		{
			// Adds presentation scenes for each source object. An L1 source adds a scene for every
			// child. Any other record adds one scene with the object's XML scene settings. Each
			// new scene is handed back through the source object's ReturnObject and collected in
			// sceneObjects. The new block is then moved relative to cxInsertHere the same way
			// InsertSource does it.
			COCCommandParameter cmdParameter = null;
			CCxCaseRecord cxSource = null;
			CCxL1Record cxScratch = null;
			CCxL2Record cxScene = null;
			CCxL2Records cxMoved = null;
			long lChildCount = cxPresentation.ChildCount;
			long lImported = 0;
			int nStart = -1;
			bool bMove = true;
			bool bForcePut = false;

			if(cmdParameters != null)
			{
				// With EOInsertAfter true, the block is inserted at cxInsertHere's index, which
				// places it before that scene, and the last-position shortcut is skipped.
				// Otherwise it goes after cxInsertHere.
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.Before)) != null)
				{
					bForcePut = cmdParameter.AsBoolean();
				}
			}

			foreach(COCObject cxSourceObject in sourceObjects)
			{
				if((cxSource = (CCxCaseRecord) 
					cxSourceObject.GetMediaRecord()) != null)
				{
					if(cxSource.GetMediaLevel() == EOCMediaLevels.L1)
					{
						cxScratch = (CCxL1Record) cxSource;
						if(cxScratch.CxL2Records.Count == 0)
						{
							cxScratch.Fill();
						}
						foreach(CCxL2Record cxL2 in cxScratch.CxL2Records)
						{
							if((cxScene = AddScene(cxPresentation, cxL2, null))!= null)
							{
								// For an L1 source the object's ReturnObject ends up with its last
								// scene only, while sceneObjects receives every scene.
								cxSourceObject.ReturnObject = new COCObject(cxScene);
								if(sceneObjects != null)
								{
									sceneObjects.Add(cxSourceObject.ReturnObject);
								}
							}
						}
					}
					else if((cxScene = AddScene(cxPresentation,cxSource, cxSourceObject.XmlScene)) != null)
					{
						cxSourceObject.ReturnObject = new COCObject(cxScene);
						sceneObjects.Add(cxSourceObject.ReturnObject);
					}
				}
			}

			lImported = cxPresentation.CxL2Records.Count - lChildCount;
			if(lImported <= 0) return false;
			cxPresentation.ChildCount = cxPresentation.CxL2Records.Count;
			// The playlist flag is recomputed from the new child list before the L1 is saved.
			cxPresentation.SetPlaylistFlag();
			CxL1Records.Update(cxPresentation);

			// 
			// Now move the new scenes where we want them
			//
			if(cxInsertHere != null)
			{
				nStart = cxPresentation.CxL2Records.IndexOf(cxInsertHere);
			}

			if(nStart < 0)
			{
				bMove = false;
			}
			else if(bForcePut == false &&  object.ReferenceEquals(cxInsertHere,
				cxPresentation.CxL2Records[(int) lChildCount - 1]))
			{
				bMove = false;
			}
			if(bMove == true)
			{
				cxMoved = new CCxL2Records();
				for(int i = 0; i < lImported; i++)
				{
					cxMoved.AddList(cxPresentation.CxL2Records[(int) lChildCount]);
					cxPresentation.CxL2Records.RemoveList(cxPresentation.CxL2Records[(int) lChildCount]);
				}
				if(bForcePut == false) nStart++;
				for(int i = 0; i < cxMoved.Count; i++)
				{
					cxPresentation.CxL2Records.InsertList(nStart, cxMoved[i]);
					nStart++;
				}
				cxMoved.Clear();
				for(int i = 0; i < cxPresentation.CxL2Records.Count; i++)
				{
					if(cxPresentation.CxL2Records[i].DisplayOrder != i + 1)
					{
						cxPresentation.CxL2Records[i].DisplayOrder = i + 1;
						cxPresentation.Update(cxPresentation.CxL2Records[i]);
					}
				}
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// IsValidRecord()
		//
		public bool IsValidRecord(CCxCaseRecord baseRecord)
		{
			// A record is valid when it can still be reached from the open case. Each parent is
			// checked recursively and must still list the record among its children. A top-level
			// media record must be in the L1 list, and a top-level notebook must be the root
			// notebook itself. Other data types count as valid. With no open case nothing is
			// valid.
			CCxCaseRecord cxParent;
			bool bFound = false;
			
			if(baseRecord == null || m_cxL1Records == null || m_cxL1Records.Count == 0) 
				return false;
			if(EOCDataTypes.Media == baseRecord.GetDataType())
			{
				if((cxParent = baseRecord.GetParent()) != null)
				{
					if(IsValidRecord(cxParent) && cxParent.GetCxChildren() != null)
					{
						bFound = cxParent.GetCxChildren().Contains(baseRecord);
					}
				}
				else
				{
					bFound = m_cxL1Records.Contains(baseRecord);
				}
			}
			else if(EOCDataTypes.Notebook == baseRecord.GetDataType())
			{
				if((cxParent = baseRecord.GetParent()) != null)
				{
					if(IsValidRecord(cxParent) && cxParent.GetCxChildren() != null)
					{
						bFound = cxParent.GetCxChildren().Contains(baseRecord);
					}
				}
				else if(m_notebooksManager != null && m_notebooksManager.CxRootNotebook != null)
				{
					bFound = object.ReferenceEquals(baseRecord, m_notebooksManager.CxRootNotebook);
				}
			}
			else
			{
				bFound = true;
			}
			return bFound;
		}

		public bool IsValidRecord(COCObject ocObject)
		{
			// The media record is checked first, then the notebook. An object with neither is
			// invalid.
			if(ocObject.GetMediaRecord() != null)
			{
				return IsValidRecord((CCxCaseRecord) ocObject.GetMediaRecord());
			}
			if(ocObject.INotebook != null)
			{
				return IsValidRecord((CCxCaseRecord) ocObject.INotebook);
			}
			return false;
		}


		///////////////////////////////////////////////////////////////////////////
		// Move()
		//
		public bool Move(COCObject parentObject, COCCommandParameters cmdParameters)
		{
			// Only notebook moves are handled, and only when the object has source objects.
			// Everything else returns false without an error.
			bool bMoved = false;
			
			try
			{
				if(parentObject != null && parentObject.SourceObjects.Count > 0 && 
				(EOCDataTypes.Notebook == parentObject.DataType) &&
						m_notebooksManager != null && m_notebooksManager.CxNotebooks != null
						)
				{
					bMoved = m_notebooksManager.Move(parentObject,cmdParameters);
				}
			}
			catch (Exception e)
			{
				FireError(this,"Move", ErrFormatter.Message(
					EF_CASEDB_MOVE_EX),e);
			}
			return bMoved;
		}

		/// <summary>
		/// Creates a new presentation for the merge objects
		/// </summary>
		/// <param name="mergeObject">Presentations to merge</param>
		/// <param name="dbResults">(Optional) database results</param>
		/// <returns>true if success; otherwise false</returns>
		public bool Merge(COCObject mergeObject, CGarteLixResults dbResults )
		{
			// Needs at least two sub-objects and the presentation media type. It creates a new
			// presentation through the L1 add dialog and returns it through ReturnObject and as a
			// presentation entry in dbResults.Added, which is emptied at the start.
			CCxL1Record cxMergeFile = null;
			CCxL1Record cxChild = null;
			COCObjects originalObjects = new COCObjects();
			COCObjects addedObjects = new COCObjects();
			COCObject addedObject = null;

			if(mergeObject == null) return false;
			if(mergeObject.SubObjects == null) return false;
			if(mergeObject.SubObjects.Count < 2) return false;
			if(dbResults != null)
			{
				if(dbResults.Added != null)
				{
					dbResults.Added.Clear();
				}
			}

			if (mergeObject.MediaType == EOCMediaTypes.Presentation)
			{
				// Add a new presentation for the merged objects
				if ((cxMergeFile = AddL1Record(EOCMediaTypes.Presentation)) != null)
				{
					// Are all the objects in the merge object a presentation?
					foreach (COCObject o in mergeObject.SubObjects)
					{
						if (o.GetMediaRecord() != null && o.GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
						{
							cxChild = (CCxL1Record)o.GetMediaRecord();
							// Does this L1 have any children?
							if (cxChild.CxL2Records == null || cxChild.CxL2Records.Count == 0)
								cxChild.Fill();
							foreach (CCxL2Record cxScene in cxChild.CxL2Records)
							{
								// if the child has a source, add it to the list of objects to merge
								// from the original source.
								if (cxScene.GetSource() != null)
									originalObjects.Add(new COCObject(cxScene.GetSource()));
							}

						}
					} // end foreach mergeObject subobject

					InsertScenes(cxMergeFile, originalObjects, addedObjects, null, null);
					addedObjects.Clear();
					originalObjects.Clear();


					mergeObject.ReturnObject = new COCObject(cxMergeFile);
					if (dbResults != null && dbResults.Added != null)
					{
						addedObject = new COCObject();
						addedObject.DataType = EOCDataTypes.Media;
						addedObject.MediaType = EOCMediaTypes.Presentation;
						addedObject.SubObjects.Add(new COCObject(cxMergeFile));
						dbResults.Added.Add(addedObject);
					}
				} // end if created new media
			} // end is it a presentation.
			return mergeObject.ReturnObject != null;
		}

		///////////////////////////////////////////////////////////////////////////
		// OnDiagnostic()
		//
		public void OnDiagnostic(object O, COCSysEventArgs Args)
		{
			FireDiagnostic(Args);
		}

		///////////////////////////////////////////////////////////////////////////
		// OnError()
		//
		public void OnError(object O, COCSysEventArgs Args)
		{
			//
			// Simple pass through
			//
			FireError(Args);
		}

		///////////////////////////////////////////////////////////////////////////
		// OnBeforeSetPreferences()
		//
		public virtual void OnBeforeSetPreferences()
		{
		}

		///////////////////////////////////////////////////////////////////////////
		// OnAfterSetPreferences()
		//
		public virtual void OnAfterSetPreferences(bool bCancelled)
		{
			// Reloads the case settings file and rebuilds the case folder list after preferences
			// change. This happens only while a case is open and its settings file exists.
			try
			{
				if(m_caseSettings != null && m_cxL1Records != null && m_caseSettings.XmlFileSpec.Length > 0)
				{
					if(File.Exists(m_caseSettings.XmlFileSpec))
					{
						m_caseSettings.Load(null, m_caseSettings.XmlFileSpec);
						FillCaseFolders();
					}
				}
			}
			catch(Exception e)
			{
				FireError(this,
					"OnAfterSetPreferences", ErrFormatter.Message(EF_CASEDB_ON_AFTER_SET_PREFERENCES_EX),e);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// Open()
		//
		public bool Open(string strFolder, string strUser)
		{
			// Opens with version checks, loads users, L1 records and notebooks, and adds the
			// BatesNumber column to L2Media when the case lacks it. It then preloads the L2 lists
			// of every L1 with a PDF page, loads highlighters, finds or adds the user, and adds
			// default highlighters and local settings. If adding a new user fails, the case is
			// closed.
			if(Open(strFolder, true) == false)
			{
				return false;
			}
			m_cxUsers.Fill();
			m_cxL1Records.Fill();
			m_notebooksManager.Fill();
				
			// Update the database schema, if necessary
			try
			{
				// This is the new field, checking here if it's valid. We use it in the
				// new search functionality, and want to be sure the database has been 
				// updated.
				using (DbCommand dbCommand = m_oleDbConnection.CreateCommand())
				{
					dbCommand.CommandText = "SELECT batesnumber from l2media where AutoId = -1";
					// Selecting the row with AutoId -1 reads no data but still fails when the
					// column is missing, and that failure is what leads to the catch below.
					using (DbDataReader dr = dbCommand.ExecuteReader())
					{
						dr.Read();
					}
				}
			}
			catch (DbException)
			{
				// The first time we ever run this we have to add a new column for the 
				// Bates numbers.
				try
				{
					// JET DDL doesn't "do" parameterized statements
					using (DbCommand cmd = m_oleDbConnection.CreateCommand())
					{
						cmd.CommandText = "alter table L2Media add column BatesNumber Text(255)";
						cmd.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					// A failure to add the column is reported and the open continues.
					this.SysEventTrigger.FireError(this, "Open", 
						"Error upgrading database schema.", ex);
				}
			}

			// Fill the L2 records of the media that hold pdf files.
			List<long> l1IdsToFill = new List<long>();

			// Gives one L1 id for each media with at least one .pdf file; the extension is matched
			// without case.
			string strSql = "SELECT l1id from l2media where lcase(filename) like '%.pdf' group by l1id order by l1id";
			
			using (DbCommand cmd = m_oleDbConnection.CreateCommand())
			{
				cmd.CommandText = strSql;
				using (DbDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						l1IdsToFill.Add(Convert.ToInt64(dr[0]));
					}
				}
			}
			foreach (CCxL1Record l1 in CxL1Records)
			{
				// Only L1s whose child list is still empty are filled, after the list is pointed
				// at this database.
				if (l1IdsToFill.Contains(l1.AutoId) && (l1.CxL2Records.Count == 0))
				{
					l1.CxL2Records.SetDatabase(this);
					l1.CxL2Records.Fill();
				}
			}

			// A failed highlighter fill leaves CxHighlighters null instead of failing the open.
			if(m_cxHighlighters.Fill() == false)
			{
				m_cxHighlighters = null;
			}
			// An existing user gets the current time as LastTime and becomes the station's user.
			// An unknown name becomes a new user row.
			if((m_cxUser = m_cxUsers.Find(strUser)) != null)
			{
				m_cxUser.LastTime = DateTime.Now;
				m_cxUsers.Update(m_cxUser);
				if(m_caseSettings != null && m_caseSettings.Station != null)
				{
					m_caseSettings.Station.User = m_cxUser.Name;
				}
			}
			else if(SetUser(strUser) == false)
			{
				Close();
				return false;
			}
			FillHighlighters();
			SetLocalSettings();
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// Register()
		//
		public bool Register(COCSourceFolder sourceFolder, COCCommandParameters cmdParameters)
		{
			// Needs an open case, otherwise the closed-database error is reported. Unlike
			// AddSource, the registrar is not cleared first.
			bool bRegistered = false;

			if(m_dbRegistrar != null && m_cxL1Records != null)
			{
				m_dbRegistrar.Database = this;
				bRegistered = m_dbRegistrar.Register(sourceFolder,cmdParameters);
			}
			else
			{
				FireError(this,"Register",ErrFormatter.Message(
					EF_CASEDB_REGISTER_CLOSED));
			}
			return bRegistered;
		}

		///////////////////////////////////////////////////////////////////////////
		// Reorder()
		//
		public bool Reorder(COCObject ocObject)
		{
			// Rejects objects with no children before handing them to ReorderMedia.
			if(ocObject == null) return false;
			if(ocObject.SubObjects == null) return false;
			if(ocObject.SubObjects.Count <= 0) return false;
			
			return ReorderMedia(ocObject);
		}

		///////////////////////////////////////////////////////////////////////////
		// SendToNotebook()
		//
		public bool SendToNotebook(COCObject ocObject, 
			COCCommandParameters cmdParameters, CGarteLixResults dbResults)
		{
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetHandlers()
		//
		public void SetHandlers(COCSysEventTrigger sysEventTrigger)
		{
			// Subscribes this database's OnError and OnDiagnostic to a helper's trigger.
			sysEventTrigger.ErrorEvent += new OCSysErrorHandler(OnError);
			sysEventTrigger.DiagnosticEvent += new OCSysDiagnosticHandler(OnDiagnostic);
		}

		///////////////////////////////////////////////////////////////////////////
		// UnsetHandlers()
		//
		public void UnsetHandlers(COCSysEventTrigger sysEventTrigger)
		{
			// Removes the handlers with new delegate instances. This works because delegates to
			// the same method on the same instance compare equal.
			sysEventTrigger.ErrorEvent -= new OCSysErrorHandler(OnError);
			sysEventTrigger.DiagnosticEvent -= new OCSysDiagnosticHandler(OnDiagnostic);
		}

		///////////////////////////////////////////////////////////////////////////
		// SetRelativePath()
		//
		public bool SetRelativePath(CCxCaseRecord baseRecord, string strRelativePath)
		{
			// Normalises and stores the RelativePath of an L1 or a transcript video without saving
			// the record. A path inside the default case folder is stored relative to it. Other
			// paths are kept with a trailing backslash. An empty argument on an L1 defaults to its
			// MediaId cleaned as a file name; on an L2 it clears the path.
			string strDefault = "";
			string strFolder = "";
			bool bSuccess = false;

			//
			// Supports Tier I and Tier II (Transcript videos)
			//
			if( 
				(baseRecord.GetMediaLevel() != EOCMediaLevels.L1 &&
				baseRecord.GetMediaLevel() != EOCMediaLevels.L2)
				)
			{
				return false;
			}
			if((baseRecord.GetMediaLevel() == EOCMediaLevels.L2) &&
				baseRecord.GetParent().MediaType != EOCMediaTypes.Deposition)
			{
				return false;
			}
			try
			{
				GetFolderPaths(baseRecord, ref strFolder, ref strDefault);
				if(strDefault.Length > 0)
				{
					strDefault = strDefault.ToLower();
					if(!strDefault.EndsWith("\\"))
					{
						strDefault += "\\";
					}
				}
				if(strRelativePath != null && strRelativePath.Length > 0)
				{
					// A lone letter is a drive, so "E" becomes "E:\".
					if(strRelativePath.Length == 1)
					{
						strRelativePath += ":\\";
					}
					else if(!strRelativePath.EndsWith("\\"))
					{
						strRelativePath += "\\";
					}
					//
					// This works across both variants
					//
					strRelativePath = strRelativePath.Substring(0, strRelativePath.Length - 1);
					while(strRelativePath.EndsWith("."))
					{
						strRelativePath = strRelativePath.Substring(0, strRelativePath.Length - 1);
					}
					strRelativePath += "\\";

					//
					// Now carry on
					//
					if(strRelativePath.ToLower().IndexOf(strDefault) == 0)
					{
						strRelativePath = strRelativePath.Substring(strDefault.Length);
					}
					if(String.Compare(strDefault,strRelativePath,true) == 0)
					{
						strRelativePath = "";
					}
				}
				else if(baseRecord.GetMediaLevel() == EOCMediaLevels.L1)
				{
					//
					// Default to the media id
					//
					strRelativePath = ((CCxL1Record) baseRecord).MediaId;
					// The cleaned MediaId becomes the folder name; the cleaning goes through
					// COCHelper.CleanFilename.
					strRelativePath = COCHelper.CleanFilename(strRelativePath, false);
				}
				if(baseRecord.GetMediaLevel() == EOCMediaLevels.L1)
				{
					((CCxL1Record) baseRecord).RelativePath = strRelativePath;
				}
				else if(baseRecord.GetMediaLevel() == EOCMediaLevels.L2)
				{
					((CCxL2Record) baseRecord).RelativePath = strRelativePath;
				}
				bSuccess = true;
			}
			catch(Exception e)
			{
				FireError(this,"SetRelativePath",ErrFormatter.Message(
					EF_CASEDB_SET_RELATIVE_PATH_EX, strRelativePath),e);
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		/// SetCxLiveNotebook
		///
		/// Marks the record as the live call notebook for this case
		public bool SetCxLiveNotebook(CCxNotebookRecord cxLiveNotebook)
		{
			// Returns true whenever a notebook manager exists. The manager's own result is not
			// checked.
			bool bOk = false;

			if (m_notebooksManager != null)
			{
				m_notebooksManager.SetLiveNotebook(cxLiveNotebook);
				bOk = true;
			}
			return bOk;
		}
		
		///////////////////////////////////////////////////////////////////////////
		/// GetCxLiveNotebook
		///
		/// Retrieves the live call notebook, if it exists in the case
		public CCxNotebookRecord GetCxLiveNotebook()
		{
			CCxNotebookRecord cxLiveNotebook = null;

			if (m_notebooksManager != null)
			{
				cxLiveNotebook = m_notebooksManager.CxLiveNotebook;
			}
			return cxLiveNotebook;
		}

		///////////////////////////////////////////////////////////////////////////
		/// SetLiveNotebookID
		///
		/// Marks the notebook with id lID as the live call notebook, if exists
		public CCxNotebookRecord SetLiveNotebookID(long lID)
		{
			CCxNotebookRecord cxLiveNotebook = null;

			if (m_notebooksManager != null)
			{
				cxLiveNotebook = m_notebooksManager.SetLiveNotebook(lID);
			}
			return cxLiveNotebook;
		}

		public long GetLiveNotebookID()
		{
			// Returns 0 when there is no live notebook.
			CCxNotebookRecord cxLiveNotebook = null;
			long lLiveNotebookID = 0;

			if ((cxLiveNotebook = GetCxLiveNotebook()) != null )
			{
				lLiveNotebookID = cxLiveNotebook.AutoId;
			}
			return(lLiveNotebookID);
		}

		///////////////////////////////////////////////////////////////////////////
		// RenumberBarcodes()
		//
		public bool RenumberBarcodes(COCObjects parentObjects, COCObjects renumberedObjects)
		{
			// True when any parent's children were renumbered; every parent is processed even
			// after one changes.
			bool bChanged = false;
			foreach(COCObject parentObj in parentObjects)
			{
				if(RenumberBarcodes(parentObj, renumberedObjects))
					bChanged = true;
			}

			return bChanged;
		}
		///////////////////////////////////////////////////////////////////////////
		// Update()
		//
		public bool Update(COCObject updateObject, 
			COCCommandParameters cmdParameters, CGarteLixResults dbResults)
		{
			// Saves the record behind updateObject through its own collection. With
			// EOReloadTranscript on a transcript, the user first picks a sync file that replaces
			// the transcript. With EOChangeDesignations on a deposition, its XML file is rewritten
			// from the saved record. Successful updates are listed in dbResults.Updated.
			CCxCaseRecord cxCaseRecord = null;
			COCCommandParameter cmdParameter = null;
			bool bUpdated = false;
			bool bRefresh = false;
			bool bChangeDependents = false;

			if((cxCaseRecord = GetCaseRecord(updateObject)) == null) return false;
			if(cxCaseRecord.Collection == null) return false;
			if(cmdParameters != null)
			{
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.UpdateFromFile))
					!= null)
				{
					bRefresh = cmdParameter.AsBoolean();
				}
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.XmlSynchronize)) 
					!= null)
				{
					bChangeDependents = cmdParameter.AsBoolean();
				}
			}
			if(bRefresh)
			{
				if(cxCaseRecord.MediaType == EOCMediaTypes.Deposition &&
					RefreshDeposition((CCxL1Record) cxCaseRecord) == true)
				{
					updateObject.ReturnObject = new COCObject(cxCaseRecord);
				}
			}
			// The XML sync runs only after the database update succeeds, so the file never holds
			// values the row lacks.
			if((bUpdated = cxCaseRecord.Collection.Update(cxCaseRecord)) == true)
			{
				if(bChangeDependents && cxCaseRecord.MediaType == EOCMediaTypes.Designation)
				{
					SyncXmlDesignation((CCxL3Record)cxCaseRecord);
				}
			}
			if(bUpdated == true && dbResults != null)
			{
				dbResults.Updated.Add(updateObject);
			}
			return bUpdated; 
		}

		public bool SyncXmlDesignation(CCxL3Record cxDesignation)
		{
			// Copies the record's attributes into its XML designation and saves it. Any exception
			// is swallowed and reported as false.
			COCXmlDesignation xmlDesignation = null;
			bool bUpdated = false;

			try
			{
				if((xmlDesignation = cxDesignation.GetXmlDesignation()) != null)
				{
					cxDesignation.SetAttributes(xmlDesignation);
					bUpdated = xmlDesignation.Save();
				}
			}
			catch
			{
			}
			return bUpdated;
		}

		public bool CheckRelativePath(CCxCaseRecord caseRecord, string strRelativePath, bool bPrompt)
		{
			// Asks the user to confirm moving a record to a new folder. The proposed folder is the
			// rooted path itself, or the default case folder plus the relative path; an empty path
			// means the default. Nothing is asked when it equals the current folder, ignoring
			// case.
			string strCurrent = "";
			string strProposed = "";
			string strDefault = "";
			string strMessage = "";
			bool bExists = false;
			bool bResult = true;

			if(m_caseSettings == null) return false;
			if(caseRecord == null) return false;
			if(GetFolderPaths(caseRecord, ref strCurrent, ref strDefault) == false) return false;

			//
			// Build the target folder
			//
			if(strRelativePath.Length > 0)
			{
				if(Path.IsPathRooted(strRelativePath))
				{
					strProposed = strRelativePath;
				}
				else
				{
					strProposed = strDefault;
					if(strProposed.Length > 0 && !strProposed.EndsWith("\\"))
					{
						strProposed += "\\";
					}
					strProposed += strRelativePath;
				}
			}
			else
			{
				strProposed = strDefault;
			}
			
			//
			// Only check if different
			//
			if(String.Compare(strCurrent,strProposed,true) != 0)
			{
				if(strProposed.Length > 0)
				{
					bExists = Directory.Exists(strProposed);
				}
				// The question is asked when bPrompt is set or the target folder does not exist,
				// adding a warning line for a missing folder. Answering No returns false.
				if(bPrompt || !bExists)
				{
					strMessage = string.Format(
						"Are you sure you want to change the path for {0} to {1} ?\n\n",
						caseRecord.GetBarcode(), strProposed.Length > 0 ? strProposed : strDefault);
					if(!bExists)
					{
						strMessage += "WARNING: The folder you've requested does not exist\n";
					}
					if(MessageBox.Show(strMessage, "Confirm", MessageBoxButtons.YesNo, 
						MessageBoxIcon.Question) == DialogResult.No)
					{
						bResult = false;
					}
				}
			}
			return bResult;
		}

		///////////////////////////////////////////////////////////////////////////
		// Import()
		//
		// Overloads
		//
		public bool Import(COCCommandParameters cmdParameters, 
			COCObject cmdObject, CGarteLixResults dbResults)
		{
			// Prepares the importer with the notebook manager, when notebooks are loaded, and the
			// saved import settings. It then runs Prepare, SetTarget, the format check,
			// GetSourceFiles and Import in that order, stopping at the first failure. Exceptions
			// are reported and return false.
			bool bSuccess = false;

			try
			{
				m_dbImporter.DbNotebookManager = CxNotebooks == null ? null : m_notebooksManager;
				m_dbImporter.ImportSettings = m_localSettings == null ? null : m_localSettings.ImportSettings;
				if(m_dbImporter.Prepare(cmdParameters,dbResults) == false) return false;
				m_dbImporter.SetTarget(cmdObject);
				if(m_dbImporter.Format == EOCImportFormats.Unknown) return false;
				if(m_dbImporter.GetSourceFiles() == false) return false;
				if(m_dbImporter.Import() == true)
				{
					// Under a presentation return object, results without Owner1 become its
					// SubObjects and results with Owner1 become its SourceObjects. AddMedia sets
					// Owner1 to the XML link on added links.
					if(cmdObject != null &&	dbResults != null && dbResults.Added != null)
					{
						cmdObject.ReturnObject = new COCObject();
						cmdObject.ReturnObject.DataType = EOCDataTypes.Media;
						cmdObject.ReturnObject.MediaType = EOCMediaTypes.Presentation;
						foreach(COCObject o in dbResults.Added)
						{
							if(o.Owner1 == null)
							{
								try
								{
									cmdObject.ReturnObject.SubObjects.Add(o);
								}
								catch
								{
								}
							}
							else
							{
								if (cmdObject.ReturnObject.SourceObjects == null)
									cmdObject.ReturnObject.SourceObjects = new COCObjects();
								cmdObject.ReturnObject.SourceObjects.Add(o);
							}
						}
					}
					bSuccess = true;
				}
			}
			catch(Exception e)
			{
				FireError(this,"Import",ErrFormatter.Message(EF_CASEDB_IMPORT_EX),e);
			}
			return bSuccess;
		}

		public bool Import(EOCImportFormats eFormat, COCObject cmdObject, CGarteLixResults dbResults)
		{
			COCCommandParameters cmdParameters = null;

			cmdParameters = new COCCommandParameters();
			// The format is passed as an EOImportAs parameter, the same way a command would pass
			// it.
			cmdParameters.Add(new COCCommandParameter(
							EOCCommandParameters.ImportFormat,(int) eFormat));
			return Import(cmdParameters, cmdObject, dbResults);
		}

		public bool Import(EOCImportFormats eFormat, CGarteLixResults dbResults)
		{
			return Import(eFormat,null,dbResults);
		}
		
		public bool Import(EOCImportFormats eFormat)
		{
			return Import(eFormat,null,null);
		}
		///////////////////////////////////////////////////////////////////////////
		// Export()
		//
		// Overloads:
		//
		public bool Export(COCCommandParameters cmdParameters, COCObjects cmdSource)
		{
			// Shows the wait cursor for the whole export and restores the default cursor in
			// finally, even after an exception. The exporter receives the saved export settings
			// and the app settings.
			bool bSuccess = false;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
                m_dbImporter.DbNotebookManager = CxNotebooks == null ? null : m_notebooksManager;
				m_dbExporter.ExportSettings = m_localSettings == null ? null : m_localSettings.ExportSettings;
				m_dbExporter.AppSettings = AppSettings;
				// Export runs only when Prepare succeeds and has chosen a format other than none.
				if(m_dbExporter.Prepare(cmdParameters,cmdSource) && 
					m_dbExporter.Format != EOCExportFormats.Unknown)
				{
					bSuccess = m_dbExporter.Export();
				}
			}
			catch(Exception e)
			{
				FireError(this,"Export",ErrFormatter.Message(EF_CASEDB_EXPORT_EX),e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return bSuccess;
		}

		public bool Export(EOCExportFormats eFormat, COCObjects cmdSource)
		{
			COCCommandParameters cmdParameters = new COCCommandParameters();
			cmdParameters.Add(new COCCommandParameter(
				EOCCommandParameters.ExportFormat,(int) eFormat));
			return Export(cmdParameters,cmdSource);
		}

		public bool Export(EOCExportFormats eFormat)
		{
			return Export(eFormat,null);
		}
	
		///////////////////////////////////////////////////////////////////////////
		// FillFormatter()
		//
		protected override void FillFormatter()
		{
			// Appends this class's messages after the base class messages, in the order of the EF_
			// ids declared above; %1 and %2 take the arguments passed to ErrFormatter.Message.
			// Inserting a string anywhere but the end shifts the message of every later id.
			if(m_errFormatter == null) return;
			if(m_errFormatter.FormatStrings ==  null) return;
			
			//
			// Get messages from base class first
			//
			base.FillFormatter();
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to open the database tables.");		
			m_errFormatter.FormatStrings.Add(
				"Unable to locate the schema to create the new database: path = %1");
			m_errFormatter.FormatStrings.Add(
				"Unable to copy the database schema from %1 to %2");
            m_errFormatter.FormatStrings.Add(
                "Exception when attempting to search for the record with the specified barcode: %1");
			m_errFormatter.FormatStrings.Add(
                "Unable to locate the record with the specified barcode: %1");
			m_errFormatter.FormatStrings.Add(
                "Exception when attempting to search for the record with the specified id: %1");			
			m_errFormatter.FormatStrings.Add(
				"Unable to locate the record with the specified id: %1");
			m_errFormatter.FormatStrings.Add(
                "Exception when searching for records with the specified barcodes: %1");
			m_errFormatter.FormatStrings.Add(
                "Unable to register the source media. The database is closed.");
			m_errFormatter.FormatStrings.Add(
				"Unable to create the target folder for %1: path = %2");
            m_errFormatter.FormatStrings.Add(
                "Unable to add the L1 record. Invalid media type specified.");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a designation to the database.");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a link to the database.");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add the limits record for %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a new treatment.");
			m_errFormatter.FormatStrings.Add(
				"Unable to duplicate specified %1 (barcode = %2). The XML source file could not be found (filename = %3)");
			m_errFormatter.FormatStrings.Add(
				"Unable to duplicate specified %1 (barcode = %2). The attempt to open the XML source file failed (filename = %3)");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to copy the links for a %1 (barcode = %2).");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add an OblaRo Live treatment using : %1");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to set the short case name: Name = %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to set the case name: Name = %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to fire the database's update event: %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to fire the command event: command = %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to perform the export operation.");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to perform the import operation.");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to move the requested records");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to get the XML case settings.");
            m_errFormatter.FormatStrings.Add(
				"Unable to locate the record for the specified deposition: %1");
            m_errFormatter.FormatStrings.Add(
				"Unable to locate the transcript record for the specified deposition: %1");
            m_errFormatter.FormatStrings.Add(
				"Unable to locate the XML transcript file for the deposition: path = %1");
            m_errFormatter.FormatStrings.Add(
				"Exception when retrieving the XML transcript for the deposition: %1");
            m_errFormatter.FormatStrings.Add(
				"Unable to locate the folder where the source media is stored: path = %1");
            m_errFormatter.FormatStrings.Add(
				"%1 was registered as linked media. All of its files must be stored in: %2");
            m_errFormatter.FormatStrings.Add(
				"Exception when locating the scenes sourced by %1 record: DBId = %2");
            m_errFormatter.FormatStrings.Add(
				"Exception when locating the links sourced by %1 record: DBId = %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when searching for OblaRo Live treatments: path = %1");
            m_errFormatter.FormatStrings.Add(
                "Exception when retrieving the case folder for %1");
            m_errFormatter.FormatStrings.Add(
                "Exception when attempting to update the user preferences.");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to assign the user supplied relative path: path = %1");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to create the XML designation for %1: path = %2");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to create a L1 record for the specified media type: type = %1");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to delete the source records.");
            m_errFormatter.FormatStrings.Add(
				"Unable to locate the link's source record: DBId: %1  MediaID: %2");
            m_errFormatter.FormatStrings.Add(
				"Exception when attempting to edit the requested designations.");
            m_errFormatter.FormatStrings.Add(
				"Unable to reorder the records. Unable to retrieve child collection for: Type = %1 Id = %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to get the duration for %1");
			m_errFormatter.FormatStrings.Add(			
				"Exception when attempting to add a highlighter record");
			m_errFormatter.FormatStrings.Add(
				"Exception when updating the Media Id for L1 record: %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a record to the %1 table.");
			m_errFormatter.FormatStrings.Add(
				"Exception when exchanging fields in the %1 table. bSetFields = %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a record to the %1 table using SQL statement: %2");
			m_errFormatter.FormatStrings.Add(
				"Unable to retrieve valid auto-identifier after adding a record to the %1 table using SQL statement: %2");
            m_errFormatter.FormatStrings.Add(
                "Exception when attempting to search for the record with the specified name and/or bates: '%1', '%2'");
		}

		///////////////////////////////////////////////////////////////////////////
		// PRIVATE METHODS
		//
	
		///////////////////////////////////////////////////////////////////////////
		// Open()
		//
		// Overloads:
		//
		private bool Open(string strFolder, bool bVerify)
		{
			// Closes any open case first, opens the database file, then loads the settings file
			// next to it with the extension changed to xml, builds the case folders and opens the
			// tables.
			string strFile = "";
			bool bSuccess = false;

			Close();
			strFile = GetFileSpec(strFolder);
			if(Open(strFile))
			{
				// m_strFolder must be set before FillCaseFolders, which uses it as the base of
				// default folder paths.
				m_strFolder = strFolder;
				strFile = Path.ChangeExtension(strFile,"xml");
				m_caseSettings.CaseFolder = m_strFolder;
				m_caseSettings.Load(null, strFile);
				FillCaseFolders();
				bSuccess = OpenTables(bVerify);
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// OpenTables()
		//
		private bool OpenTables(bool bVerify)
		{
			// Creates every table collection, then opens them in order, with the property table
			// first so that CheckVersions can read it. The first failure leaves the single-pass
			// loop. Any failure, including an exception, closes the case again.
			bool bSuccess = false;

			try
			{
				m_cxCaseProperties = new CCxCaseProperties(this);
				m_cxUsers = new CCxUsers(this);
				m_cxL1Records = new CCxL1Records(this);
				m_cxTranscripts = new CCxTranscripts(this);
				m_cxHighlighters = new CCxHighlighters(this);
                // The notebook manager is created only when missing, so the one wired up in the
                // constructor is kept.
                if (m_notebooksManager == null)
                {
                    m_notebooksManager = new COCNotebookManager();
                }

				do
				{
					if(!m_cxCaseProperties.Open()) break;
					if(bVerify == true)
					{
						if(!CheckVersions()) break;
					}
					if(!m_cxUsers.Open()) break;
					if(!m_cxL1Records.Open()) break;
					if(!m_cxTranscripts.Open()) break;
					if(!m_cxHighlighters.Open()) break;
					m_notebooksManager.Open(this);
					bSuccess = true;

				} while(bSuccess == false);
			}
			catch(System.Data.Common.DbException e)
			{
				FireError(this,"OpenTables", ErrFormatter.Message(
					EF_CASEDB_OPEN_TABLES_EX),e);
			}
			catch(Exception e)
			{
				FireError(this,"OpenTables", ErrFormatter.Message(
					EF_CASEDB_OPEN_TABLES_EX),e);
			}
			if(bSuccess == false)
			{
				Close();
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// Helpers
		//
       
		///////////////////////////////////////////////////////////////////////////
		// InitCaseProperties()
		//
		private bool InitCaseProperties()
		{
			// Creates the single case property row with a new GUID id, the case folder's name, the
			// current version text and creation time. True only when the row was stored.
			if(m_cxCaseProperties != null)
			{
				if((m_cxCaseProp = new CCxCaseProperty()) != null)
				{
					m_cxCaseProp.ID = Guid.NewGuid().ToString();
					m_cxCaseProp.Name = Path.GetFileName(Folder);
					m_cxCaseProp.Version = CASEDB_VERSION;							
					m_cxCaseProp.CreatedOn = DateTime.Now;
					return m_cxCaseProperties.Add(m_cxCaseProp) == null ? false : true;
				}
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////////
		// CheckVersions()
		//
		private bool CheckVersions()
		{
			// Reads the property row; a case without one gets one created. If the case's packed
			// version is newer than this assembly's, the stored version is rewritten with the
			// assembly's own constants. Older cases are left as they are. The check never fails an
			// open once the table is loaded.
			long lCaseVer = 0;
			long lAssemblyVer = 0;
	
			if(m_cxCaseProperties == null) return false;
			m_cxCaseProperties.Fill();
			if(m_cxCaseProperties.Count > 0)
			{
				m_cxCaseProp = m_cxCaseProperties[0];
			}
			else
			{
				return InitCaseProperties();
			}
				
			lAssemblyVer = GetPackedVer(true);
			lCaseVer = GetPackedVer(false);
			// Only a strictly newer case is rewritten; an equal version leaves the row untouched.
			if(lCaseVer > lAssemblyVer)		// Newer case
			{
				SyncCaseVersion();
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetL1Owner()
		//
		private CCxL1Record GetL1Owner(string strPath, bool bIsFolder)
		{
			// Finds the exhibit or recording L1 whose folder is strPath, comparing without case
			// after adding a trailing backslash. A missing or empty folder gives null. For a file
			// path only its existence is checked and no record is matched.
			string strFolder = "";
			string [] aFiles = null;

			if(bIsFolder == true)
			{
				if(Directory.Exists(strPath) == false)
				{
					return null;
				}
				aFiles = Directory.GetFiles(strPath);
				if(aFiles == null || aFiles.GetUpperBound(0) < 0)
				{
					return null;
				}
				aFiles = null;
				if(!strPath.EndsWith("\\")) strPath += "\\";
			}
			else if(File.Exists(strPath) == false)
			{
				return null;
			}

			if(m_cxL1Records != null)
			{
				foreach(CCxL1Record cxL1Record in m_cxL1Records)
				{
					if(bIsFolder == true)
					{
						if(cxL1Record.MediaType == EOCMediaTypes.Document ||
							cxL1Record.MediaType == EOCMediaTypes.AudioVisual)
						{
							strFolder = GetFolderSpec(cxL1Record);
							if(String.Compare(strFolder, strPath, true) == 0)
							{
								return cxL1Record;
							}
						}
					}
				}
			}
			return null;
		}

		///////////////////////////////////////////////////////////////////////////
		// SyncCaseVersion()
		//
		private bool SyncCaseVersion()
		{
			return SetCaseVersion(CASEDB_MAJOR_VER, CASEDB_MINOR_VER, 
				CASEDB_QEF_VER, CASEDB_BUILD_VER);
		}

		///////////////////////////////////////////////////////////////////////////
		// SetCaseVersion()
		//
		private bool SetCaseVersion(int iMajor, int iMinor, int iQEF, int iBuild)
		{
			// Writes the four version parts into the case settings and clears the Version text
			// before saving the row. False when no case property is loaded.
			bool bUpdated = false;

			if(m_cxCaseProperties != null && m_cxCaseProp != null)
			{
				m_cxCaseProp.OCCase.MajorVersion = iMajor;
				m_cxCaseProp.OCCase.MinorVersion = iMinor;
				m_cxCaseProp.OCCase.QEFVersion = iQEF;
				m_cxCaseProp.OCCase.BuildVersion = iBuild;
				m_cxCaseProp.Version = "";
				bUpdated = m_cxCaseProperties.Update(m_cxCaseProp);
			}
			return bUpdated;
		}

		///////////////////////////////////////////////////////////////////////////
		// FillHighlighters()
		//
		private bool FillHighlighters()
		{
			// Fills the highlighter list up to eight defaults, based on the count: a list with
			// three entries gets only the fourth to eighth, so existing entries are never
			// replaced. The defaults alternate between ours in the prime group and theirs in the
			// counter group. Exceptions are swallowed and give false.
			bool bSuccess = false;

			try
			{
				if(m_cxHighlighters != null)
				{
					if(m_cxHighlighters.Count < 1)
						m_cxHighlighters.Add(Color.Blue,EOCHighlighterGroups.Defendant,"Our Designations");
					if(m_cxHighlighters.Count < 2)
						m_cxHighlighters.Add(Color.Red,EOCHighlighterGroups.Plaintiff,"Their Designations");
					if(m_cxHighlighters.Count < 3)
						m_cxHighlighters.Add(Color.DarkGreen,EOCHighlighterGroups.Defendant,"Our Counters");
					if(m_cxHighlighters.Count < 4)
						m_cxHighlighters.Add(Color.DarkMagenta,EOCHighlighterGroups.Plaintiff,"Their Counters");
					if(m_cxHighlighters.Count < 5)
						m_cxHighlighters.Add(Color.LightGreen,EOCHighlighterGroups.Defendant,"Our Counter Counters");
					if(m_cxHighlighters.Count < 6)
						m_cxHighlighters.Add(Color.Violet,EOCHighlighterGroups.Plaintiff,"Their Counter Counters");
					if(m_cxHighlighters.Count < 7)
						m_cxHighlighters.Add(Color.Orange,EOCHighlighterGroups.Defendant,"Our Conditionals");
					if(m_cxHighlighters.Count < 8)
						m_cxHighlighters.Add(Color.Yellow,EOCHighlighterGroups.Plaintiff,"Their Conditionals");
					bSuccess = true;
				}
			}
			catch
			{
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetCaseName()
		//
		public bool SetCaseName(string strName)
		{
			// An empty name resets to the case folder's name. The row is written only when the
			// name changes, so an unchanged name returns true without a database call.
			bool bSuccess = true;

			if(m_cxCaseProperties == null) return false;
			if(m_cxCaseProp == null) return false;
			
			try
			{
				if(strName.Length == 0 && Folder.Length > 0)
				{
					strName = Path.GetFileName(Folder);
				}
				if(m_cxCaseProp.Name != strName)
				{
					m_cxCaseProp.Name = strName;
					bSuccess = m_cxCaseProperties.Update(m_cxCaseProp);
				}
			}
			catch(Exception e)
			{
				FireError(this,"SetCaseName", ErrFormatter.Message(
					EF_CASEDB_SET_CASE_NAME_EX, strName),e);
				bSuccess = false;
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetBriefName()
		//
		public bool SetBriefName(string strName)
		{
			// Written only when the name changes. Unlike SetCaseName, an empty name is stored as
			// it is.
			bool bSuccess = true;

			if(m_cxCaseProperties == null) return false;
			if(m_cxCaseProp == null) return false;
			
			try
			{
				if(m_cxCaseProp.BriefName != strName)
				{
					m_cxCaseProp.BriefName = strName;
					bSuccess = m_cxCaseProperties.Update(m_cxCaseProp);
				}
			}
			catch(Exception e)
			{
				FireError(this,"SetBriefName", ErrFormatter.Message(
					EF_CASEDB_SET_BRIEF_NAME_EX, strName),e);
				bSuccess = false;
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetUser()
		//
		private bool SetUser(string strName)
		{
			// Adds a new user row with the given name and the current time and makes it the
			// station's user. Returns false when the row was not stored.
			if((m_cxUser = new CCxUser()) != null)
			{
				m_cxUser.Name = strName;
				m_cxUser.LastTime = DateTime.Now;
				if(m_caseSettings != null && m_caseSettings.Station != null)
				{
					m_caseSettings.Station.User = m_cxUser.Name;
				}
				return m_cxUsers.Add(m_cxUser) == null ? false : true;
			} 
			return false;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetLocalSettings()
		//
		private bool SetLocalSettings()
		{
			// The local settings file sits in the data folder that COCHelper returns. Initialize
			// receives the case id and user name, each empty when no case property or user is
			// loaded.
			string strXmlFileSpec = "";
			string strCaseId = "";
			string strUser = "";
			bool bSuccess = false;

			if(m_localSettings == null)
			{
				m_localSettings = new COCLocalSettings();
			}
			strXmlFileSpec = COCHelper.GetOblaRoDataFolder();
			if(strXmlFileSpec.EndsWith("\\") == false) strXmlFileSpec += "\\";
			strXmlFileSpec += "oblaro_local.xml";
			if(CxCaseProps != null)
			{
				strCaseId = CxCaseProps.ID;
			}
			if(CxUser != null)
			{
				strUser = CxUser.Name;
			}
			bSuccess = m_localSettings.Initialize(strXmlFileSpec,strCaseId,strUser);
			return bSuccess;
		}

		private bool RenumberBarcodes(COCObject parentObject, COCObjects aRenumbered)
		{
			// Sets the display order and barcode id of each child to its 1-based position,
			// skipping designations that have a scene. Children with barcodes 1, 4, 5 become 1, 2,
			// 3, and the second and third are saved and reported. The parent is saved and reported
			// once if anything changed. Only objects with an L1 record are handled.
			CCxCaseRecord cxParent = null;
			CCxCaseRecords cxChildren = null;
			bool bChanged = false;
			long lBarcode = 1;

			if(parentObject != null && parentObject.IL1Record != null)
			{
				if((cxParent = GetCaseRecord(parentObject)) != null)
				{
					if((cxChildren = cxParent.GetCxChildren()) != null)
					{
						if(cxChildren.Count == 0)
						{
							cxParent.Fill();
						}
						foreach(CCxCaseRecord cxChild in cxChildren)
						{
							// Skipped designations take no number, so the next child gets the
							// value they would have had.
							if(cxChild.MediaType == EOCMediaTypes.Clip && 
								((CCxL3Record) cxChild).NoScene == false)
								continue;
							if(cxChild.DisplayOrder != lBarcode ||
								cxChild.BarcodeId != lBarcode)
							{
								cxChild.DisplayOrder = lBarcode;
								cxChild.BarcodeId = lBarcode;
								cxChild.Collection.Update(cxChild);
								aRenumbered.Add(new COCObject(cxChild));
								bChanged = true;
							}
							lBarcode++;
						}
						if(bChanged)
						{
							cxParent.Collection.Update(cxParent);
							aRenumbered.Add(new COCObject(cxParent));
						}
					}
				}
			}
			return bChanged;
		}

		///////////////////////////////////////////////////////////////////////////
		// DeleteMedia()
		//
		/// <summary>
		/// This overload prepares the object for deletion and supports actual
		/// user confirmation
		/// </summary>
		private bool DeleteMedia(COCObject mediaObject, bool bDeleteSourceFiles, 
			bool bConfirm, ref int rResponse)
		{
			// Asks the user when required, copies the object's tier references into a trash group,
			// and deletes each child record through the record overload. The parent's child count
			// is then refreshed and saved. A group with at least one deleted child is added to the
			// trash list and the call returns true.
			CCxCaseRecord cxRecord = null;
			CCxL1Record cxL1 = null;
			CCxL2Record cxL2 = null;
			CCxL3Record cxL3 = null;
			COCObject trashObject = null;

			bool bDeleted = false;
			bool foundPages = false;
			bool foundVideo = false;
			
			long totalDesignations = 0;
			long totalDepositions = 0;
			string msg = String.Empty;

			if(mediaObject.SubObjects.Count == 0)
				return false;

			// The question depends on the selection. Transcripts come first and mention
			// designations when any of their videos have children. Otherwise the question names
			// pages, video segments or both. Any other selection is deleted without asking and
			// reports NONE.
			if (bConfirm)
			{
				// Determine if there are pages, video segments or transcripts with
				// designations among the objects.
				ICxCaseRecord rec;
				foreach (COCObject subObject in mediaObject.SubObjects)
				{
					rec = subObject.GetMediaRecord();
					if (rec != null)
					{
						if (subObject.MediaType == EOCMediaTypes.Page)
						{
							foundPages = true;
						}
						else if(subObject.MediaType == EOCMediaTypes.Segment)
						{
							foundVideo = true;
						}
						else if(subObject.MediaType == EOCMediaTypes.Deposition)
						{
							CCxL1Record l1 = rec as CCxL1Record;
							if (l1 != null)
							{
								// Designations are counted as the sum of the stored ChildCount of
								// the transcript's loaded videos. Videos not yet loaded count as
								// none.
								totalDesignations += l1.CxL2Records.Cast<CCxL2Record>().Sum(r => r.ChildCount);
								totalDepositions++;
							}
						}

						if (foundPages && foundVideo)
							break;
					}
				}

				if (totalDepositions > 0)
				{
					if (totalDesignations > 0)
						msg = "Designations are assocated with " + (totalDepositions > 1 ? "these transcripts" : "this transcript") + " and will be deleted if you continue." + Environment.NewLine + Environment.NewLine + 
							"Are you sure you want to delete the " + (totalDepositions > 1 ? "transcripts" : "transcript") + "?";
					else
						msg = "Are you sure you want to delete the " + (totalDepositions > 1 ? "transcripts" : "transcript") + "?";
				}
				else if (foundPages)
				{
					if (foundVideo)
						msg = "Are you sure you want to delete the pages and video segments?";
					else
						msg = "Are you sure you want to delete the pages?";
				}
				else if (foundVideo)
				{
					msg = "Are you sure you want to delete the video segments?";
				}
				
				if (msg.Length > 0)
				{
					if (MessageBox.Show(msg, "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						// A refusal returns before anything is deleted.
						rResponse = CONFIRM_DELETE_RESPONSE_CANCEL;
						return false;
					}
					else
					{
						rResponse = CONFIRM_DELETE_RESPONSE_OK;
					}
				}
				else
				{
					rResponse = CONFIRM_DELETE_RESPONSE_NONE;
				}
			}
			else
			{
				rResponse = CONFIRM_DELETE_RESPONSE_NONE;
			}

			//
			// Make a local copy of the delete object
			//
			trashObject = new COCObject();
			// The trash group keeps the same tier references as the request, so a receiver can
			// tell which parent the deleted children belonged to.
			trashObject.IL1Record = mediaObject.IL1Record;
			trashObject.IL2Record = mediaObject.IL2Record;
			trashObject.IL3Record = mediaObject.IL3Record;
			trashObject.IL4Record = mediaObject.IL4Record;
			trashObject.MediaType = mediaObject.MediaType;

			//
			// Depth first recursion
			//
			foreach(COCObject cxChild in mediaObject.SubObjects)
			{
				if((cxRecord = (CCxCaseRecord) cxChild.GetMediaRecord()) != null)
				{
					DeleteMedia(cxRecord,trashObject.SubObjects, 
						bDeleteSourceFiles,out bDeleted);
				}
				if(bDeleted) break;
			}

			//
			// Clean house
			//
			switch(mediaObject.MediaLevel)
			{
				// After the children are deleted, an L1 reloads its list if it is empty, takes its
				// first remaining child's Filename or none, and a presentation recomputes its
				// playlist flag, before the L1 is saved.
				case EOCMediaLevels.L1:
					if((cxL1 = (CCxL1Record) mediaObject.GetMediaRecord()) != null)
					{
						if(cxL1.CxL2Records.Count == 0)
						{
							cxL1.CxL2Records.Fill();
						}
						cxL1.ChildCount = cxL1.CxL2Records.Count;
						if(cxL1.ChildCount > 0)
						{
							cxL1.Filename = cxL1.CxL2Records[0].Filename;
						}
						else
						{
							cxL1.Filename = "";
						}
						if(cxL1.MediaType == EOCMediaTypes.Presentation)
						{
							cxL1.SetPlaylistFlag();
						}
						m_cxL1Records.Update(cxL1);
					}
					break;

				case EOCMediaLevels.L2:
					if((cxL2 = (CCxL2Record) mediaObject.GetMediaRecord()) != null)
					{
						if(cxL2.CxL3Records.Count == 0)
						{
							cxL2.CxL3Records.Fill();
						}
						cxL2.ChildCount = cxL2.CxL3Records.Count;
						if(cxL2.Collection != null)
						{
							cxL2.Collection.Update(cxL2);
						}
					}
					break;

				case EOCMediaLevels.L3:
					if((cxL3 = (CCxL3Record) mediaObject.GetMediaRecord()) != null)
					{
						if(cxL3.CxL4Records.Count == 0)
						{
							cxL3.CxL4Records.Fill();
						}
						cxL3.ChildCount = cxL3.CxL4Records.Count;
						if(cxL3.Collection != null)
						{
							cxL3.Collection.Update(cxL3);
						}
					}
					break;

				case EOCMediaLevels.None:
					break;
				case EOCMediaLevels.L4:		// No children on level 4
					break;
			}
			if(trashObject.SubObjects.Count > 0)
			{
				m_trashCan.Add(trashObject);
				return true;
			}
			return false;
		}
            

        private bool DeleteMedia(COCObject mediaObject, bool bDeleteSourceFiles)
        {
            // Deletes without asking the user; used for records removed because something they
            // depend on was deleted.
            bool bConfirm = false;
            int iResponse = CONFIRM_DELETE_RESPONSE_NONE;
            return DeleteMedia(mediaObject, bDeleteSourceFiles, bConfirm, ref iResponse);
        }
		private bool DeleteMedia(CCxCaseRecord cxDelete, 
			COCObjects delObjects, bool bDeleteSourceFiles, out bool rbCancel)
		{
			// Deletes one record together with what depends on it: scenes that use it as a source,
			// links pointing at it, notebook entries for it, and, for a split-screen treatment,
			// the paired treatment with its scenes and notebook entries. Dependents are gathered
			// before the row is deleted and removed after it.
			CCxNotebookRecords cxNotebooks = null;
			CCxNotebookRecords cxLInks = null;
			CCxScenes cxScenes = null;
			CCxScenes cxRefScenes = null;
			CCxL4Links cxLinks = null;
			CCxCaseRecords cxSources = null;
			CCxL3Record cxSplit = null;
			int iItems = 0;
			COCSourceFolder markedFiles = new COCSourceFolder();

			rbCancel = false;
			// true excludes scenes sourced by designations or depositions. GetScenes also returns
			// null for types that cannot be a scene source.
			if((cxScenes = (CCxScenes) GetScenes(cxDelete,true)) != null)
			{
				iItems += cxScenes.Count;
			}
			if((cxLinks = (CCxL4Links) GetLinks(cxDelete)) != null)
			{
				iItems += cxLinks.Count;
			}
			if(m_notebooksManager != null && m_notebooksManager.CxNotebooks != null)
			{
				if((cxNotebooks = m_notebooksManager.GetCxNotebooks(cxDelete)) != null)
				{
					iItems += cxNotebooks.Count;
				}
			}

			//
			// Is it a treatment that might be split screen?
			//
			try
			{
				// An exception while reading the split-screen partner returns false before
				// anything is deleted.
				if( cxDelete.MediaType == EOCMediaTypes.Treatment &&
					((CCxL3Record) cxDelete).SplitScreen == true)
				{
					cxSplit = ((CCxL3Record) cxDelete).CxSplitScreen;
					if(cxSplit != null)
					{
						iItems++;
						if((cxRefScenes = (CCxScenes) GetScenes(cxSplit,true)) != null)
						{
							iItems += cxRefScenes.Count;
						}
						if(m_notebooksManager != null && m_notebooksManager.CxNotebooks != null)
						{
							if((cxLInks = m_notebooksManager.GetCxNotebooks(cxSplit)) != null)
							{
								iItems += cxLInks.Count;
							}
						}
					}
				}
			}
			catch
			{
				return false;
			}

			//
			// Make a list of the files to be deleted...
			//
			GetMarkedFiles(cxDelete,markedFiles,bDeleteSourceFiles);
			// File paths were listed just before this switch because GetFileSpec and GetFolderSpec
			// walk the record and its parents, which are flushed and deleted below.
			switch(cxDelete.GetMediaLevel())
			{
				case EOCMediaLevels.L1:
					if(((CCxL1Record) cxDelete).CxL2Records.Count == 0)
					{
						((CCxL1Record) cxDelete).CxL2Records.Fill();
					}
					// Deleting an L1 flushes all loaded L2, L3 and L4 lists first. Playlist scenes
					// are not descended into; their sources are kept so DeleteSource can remove
					// the deposition and designation copies made for them.
					foreach(CCxL2Record cxL2 in ((CCxL1Record) cxDelete).CxL2Records)
					{
						if(cxL2.MediaType == EOCMediaTypes.Scene)
						{
							try
							{
								if(cxSources == null)
								{
									cxSources = new CCxCaseRecords();
								}
								if(cxL2.GetSource() != null)
								{
									cxSources.AddList(cxL2.GetSource());
								}
							}
							catch
							{
							}
						}
						else
						{
							if(cxL2.CxL3Records.Count == 0)
							{
								cxL2.CxL3Records.Fill();
							}
							foreach(CCxL3Record cxL3 in cxL2.CxL3Records)
							{
								cxL3.CxL4Records.Flush();
							}
							cxL2.CxL3Records.Flush();
						}
					}
					((CCxL1Record) cxDelete).CxL2Records.Flush();
					if(m_cxL1Records.Delete(cxDelete))
					{
						delObjects.Add(new COCObject(cxDelete));
					}
					else
					{
						return false;
					}
					break;

				case EOCMediaLevels.L2:
					if(cxDelete.MediaType == EOCMediaTypes.Scene)
					{
						try
						{
							if(cxSources == null)
							{
								cxSources = new CCxCaseRecords();
							}
							if(((CCxL2Record) cxDelete).GetSource() != null)
							{
								cxSources.AddList(((CCxL2Record) cxDelete).GetSource());
							}
						}
						catch
						{
						}
					}
					else
					{
						if(((CCxL2Record) cxDelete).CxL3Records.Count == 0)
						{
							((CCxL2Record) cxDelete).CxL3Records.Fill();
						}
						foreach(CCxL3Record cxL3 in ((CCxL2Record) cxDelete).CxL3Records)
						{
							cxL3.CxL4Records.Flush();
						}
						((CCxL2Record) cxDelete).CxL3Records.Flush();
					}
					if(((CCxL2Record) cxDelete).Collection.Delete(cxDelete))
					{
						delObjects.Add(new COCObject(cxDelete));
					}
					else
					{
						return false;
					}
					break;

				case EOCMediaLevels.L3:
					// A split-screen treatment takes its partner with it. The partner row is
					// deleted first and its file added to the list, and both are reported.
					if(((CCxL3Record) cxDelete).SplitScreen == true)
					{
						cxSplit = ((CCxL3Record) cxDelete).CxSplitScreen;
					}
					((CCxL3Record) cxDelete).CxL4Records.Flush();
					if(cxSplit != null)
					{
						cxSplit.CxL4Records.Flush();
					}
					if(cxSplit != null)
					{
						if(cxSplit.Collection.Delete(cxSplit))
						{
							GetMarkedFiles(cxSplit,markedFiles,false);
						}
						else
						{
							return false;
						}
					}
					if(((CCxL3Record) cxDelete).Collection.Delete(cxDelete))
					{
						delObjects.Add(new COCObject(cxDelete));
						if(cxSplit != null)
						{
							delObjects.Add(new COCObject(cxSplit));
						}
					}
					else
					{
						return false;
					}
					break;

				case EOCMediaLevels.L4:
					// A failed tier 4 delete is not treated as an error; dependent cleanup still
					// runs and true is returned.
					if(((CCxL4Record) cxDelete).Collection.Delete(cxDelete))
					{
						delObjects.Add(new COCObject(cxDelete));
					}
					break;

				default:
					return false;
			}
			try
			{
				// Dependent cleanup and file removal run after the rows are gone. Any exception
				// here is swallowed, so the record counts as deleted even if some files remain.
				if(cxScenes != null && cxScenes.Count > 0)
				{
					Delete(cxScenes);
				}
				if(cxLinks != null && cxLinks.Count > 0)
				{
					Delete(cxLinks);
				}
				if(cxRefScenes != null && cxRefScenes.Count > 0)
				{
					Delete(cxRefScenes);
				}
				if(cxSources != null && cxSources.Count > 0)
				{
					DeleteSource(cxSources);
				}
				if(cxNotebooks != null && cxNotebooks.Count > 0)
				{
					// Notebook entries for the record are removed everywhere, and their trash
					// entries also go into the shared list.
					m_notebooksManager.DeleteCxRecords(cxNotebooks,
						EOCDeleteModes.DeleteFromNotebook,null,m_trashCan);
				}
				if(cxLInks != null && cxLInks.Count > 0)
				{
					m_notebooksManager.DeleteCxRecords(cxLInks,
						EOCDeleteModes.DeleteFromNotebook,null,m_trashCan);
				}
				if(markedFiles != null)
				{
					DeleteMarkedFiles(markedFiles);
					markedFiles = null;
				}
			}
			catch
			{
			}
			return true;
		}

		private bool Delete(CCxScenes cxScenes)
		{
			// Groups scenes by their presentation L1, so each presentation gets one DeleteMedia
			// call that fixes its child count once. A scene whose L1 matches the previous one
			// reuses that group without a search.
			COCObjects cxParents = new COCObjects();
			COCObject cxParent = null;

			if(cxScenes != null && cxScenes.Count > 0)
			{
				foreach(CCxL2Record cxL2 in cxScenes)
				{
					if(cxL2.CxL1.CxL2Records.Count == 0) 
					{
						cxL2.CxL1.CxL2Records.Fill();
					}
					if(cxParent == null || object.ReferenceEquals(cxParent.GetMediaRecord(), cxL2.CxL1) == false)
					{
						if((cxParent = cxParents.Find(cxL2.CxL1)) == null)
						{
							cxParent = new COCObject(cxL2.CxL1);
							cxParents.Add(cxParent);
						}
					}
					if(cxParent != null)
					{
						cxParent.SubObjects.Add(new COCObject(cxL2));
					}
				}
				foreach(COCObject ocTemp in cxParents)
				{
					DeleteMedia(ocTemp,false);
				}
				cxScenes.Clear();
			}
			return true;
		}

		private bool Delete(CCxL4Links cxLinks)
		{
			// Groups links by their designation L3, so each designation gets one DeleteMedia call.
			// Links without a parent are skipped.
			COCObjects cxParents = null;
			COCObject cxParent = null;
			CCxL3Record cxL3 = null;

			if(cxLinks == null || cxLinks.Count == 0) return true;
			cxParents = new COCObjects();
			foreach(CCxL4Record cxL4 in cxLinks)
			{
				if(cxL4.CxL3 != null)
				{
					cxL3 = cxL4.CxL3;
					if(cxL3.CxL4Records.Count == 0) 
					{
						cxL3.CxL4Records.Fill();
					}
					if(cxParent == null || object.ReferenceEquals(cxParent.GetMediaRecord(), cxL3) == false)
					{
						if((cxParent = cxParents.Find(cxL3)) == null)
						{
							cxParent = new COCObject(cxL3);
							cxParents.Add(cxParent);
						}
					}
					if(cxParent != null)
					{
						cxParent.SubObjects.Add(new COCObject(cxL4));
					}
				}
			}
			foreach(COCObject ocTemp in cxParents)
			{
				DeleteMedia(ocTemp,false);
			}
			cxLinks.Clear();
			return true;
		}

		private bool DeleteFile(CCxCaseRecord baseRecord)
		{
			// Deletes the single file behind a page, video, treatment, designation or deposition.
			// Container types with no file of their own succeed with nothing to do, and unknown
			// types return false.
			string strFilename = "";

			switch(baseRecord.MediaType)
			{
				case EOCMediaTypes.Page:
				case EOCMediaTypes.Segment:
					if(((CCxL2Record) baseRecord).CxL1 != null )
					{
						strFilename = GetFileSpec(baseRecord);
					}
					break;
				case EOCMediaTypes.Treatment:
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
					strFilename = GetFileSpec(baseRecord);
					break;
				case EOCMediaTypes.Unknown:
				case EOCMediaTypes.Document:
				case EOCMediaTypes.Presentation:
				case EOCMediaTypes.Scene:
				case EOCMediaTypes.Link:
					return true;
				default:
					return false;
			}
			if(strFilename.Length > 0)
			{
				try
				{
					File.Delete(strFilename);
				}
				catch
				{
					return false;
				}
			}
			return true;
		}

		private bool GetMarkedFiles(
			CCxCaseRecord cxRecord, COCSourceFolder markedFiles, bool bDeleteSourceFiles)
		{
			// Lists the files and folders that belong to a record without deleting anything;
			// DeleteMarkedFiles removes them later.
			CCxL1Record cxL1 = null;
			string strPath = "";
	
			switch(cxRecord.MediaType)
			{
				//
				// Remove the supporting folders
				//
				case EOCMediaTypes.Document:
				case EOCMediaTypes.AudioVisual:

					//
					// Remove the link folder
					//
					if(cxRecord.MediaType == EOCMediaTypes.Document)
					{
						// Exhibits own a folder named by their AutoId under the treatment folder,
						// and recordings one under the designation folder, so exhibit 12's
						// treatments live in <treatment folder>12.
						strPath = GetCasePath(EOCMediaTypes.Treatment);
					}
					else
					{
						strPath = GetCasePath(EOCMediaTypes.Clip);
					}
					if(strPath.Length > 0)
					{
						strPath += cxRecord.AutoId;
						markedFiles.SubFolders.Add(new COCSourceFolder(strPath));
					}

					//
					// Remove the source files?
					//
					if(bDeleteSourceFiles == true)
					{
						// Source media folders are marked only for L1s with a RelativePath. With
						// an empty one the folder would be the shared type folder, which is never
						// marked.
						cxL1 = (CCxL1Record) cxRecord;
						if(cxL1.RelativePath.Length > 0)
						{
							strPath = GetFolderSpec(cxL1);
							markedFiles.SubFolders.Add(new COCSourceFolder(strPath));
						}
					}
					break;

				case EOCMediaTypes.Deposition:
					if(((CCxL1Record) cxRecord).GetCxTranscript() != null)
					{
						strPath = GetFolderSpec(((CCxL1Record) cxRecord).GetCxTranscript());
					}
					if(strPath.Length > 0)
					{
						markedFiles.SubFolders.Add(new COCSourceFolder(strPath));
					}
					break;


				case EOCMediaTypes.Page:
					if(bDeleteSourceFiles == true)
					{
						strPath = GetFileSpec(cxRecord);
						if(strPath.Length > 0)
						{
							markedFiles.Files.Add(new COCSourceFile(strPath));
						}
					}
					// A page's treatment folder is taken from its first treatment, because every
					// treatment of that page lives in the same <L1 AutoId>\<page name> folder.
					if(((CCxL2Record) cxRecord).CxL3Records.Count == 0)
					{
						((CCxL2Record) cxRecord).CxL3Records.Fill();
					}
					if(((CCxL2Record) cxRecord).CxL3Records.Count != 0)
					{
						strPath = GetFolderSpec(((CCxL2Record) cxRecord).CxL3Records[0]);
						if(strPath.Length > 0)
						{
							markedFiles.SubFolders.Add(new COCSourceFolder(strPath));
						}
					}
					break;

				case EOCMediaTypes.Segment:
					if(bDeleteSourceFiles == true && 
						((CCxL2Record) cxRecord).CxL1.MediaType == EOCMediaTypes.AudioVisual)
					{
						strPath = GetFileSpec(cxRecord);
						if(strPath.Length > 0)
						{
							markedFiles.Files.Add(new COCSourceFile(strPath));
						}
					}
					if(((CCxL2Record) cxRecord).CxL3Records.Count == 0)
					{
						((CCxL2Record) cxRecord).CxL3Records.Fill();
					}
					if(((CCxL2Record) cxRecord).CxL3Records.Count != 0)
					{
						// Recording videos drop their whole designation folder. Transcript videos
						// list each deposition file instead, because depositions share the <L1
						// AutoId> folder of the whole transcript.
						if(((CCxL2Record) cxRecord).CxL1.MediaType == EOCMediaTypes.AudioVisual)
						{
							strPath = GetFolderSpec(((CCxL2Record) cxRecord).CxL3Records[0]);
							if(strPath.Length > 0)
							{
								markedFiles.SubFolders.Add(new COCSourceFolder(strPath));
							}
						}
						else
						{
							foreach(CCxL3Record cxL3 in ((CCxL2Record) cxRecord).CxL3Records)
							{
								strPath = GetFileSpec(cxL3);
								if(strPath.Length > 0)
								{
									markedFiles.Files.Add(new COCSourceFile(strPath));
								}
							}
						}
					}
					break;

				case EOCMediaTypes.Treatment:
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
					strPath = GetFileSpec((CCxL3Record) cxRecord);
					if(strPath.Length > 0)
					{
						markedFiles.Files.Add(new COCSourceFile(strPath));
					}
					break;
						
				case EOCMediaTypes.Link:
					break;
			}
			return markedFiles.SubFolders.Count > 0 || markedFiles.Files.Count > 0;
		}

		private bool DeleteMarkedFiles(COCSourceFolder markedFiles)
		{
			// Folders are removed recursively first, then single files. Missing entries are
			// skipped, and a failure only makes the result false, so the remaining entries are
			// still tried.
			bool bRetVal = true;
			
			if(markedFiles != null)
			{
				foreach(COCSourceFolder rmFolder in markedFiles.SubFolders)
				{
					if(Directory.Exists(rmFolder.FullPath))
					{
						try
						{
							Directory.Delete(rmFolder.FullPath,true);
						}
						catch
						{
							bRetVal = false;
						}
					}
				}
				foreach(COCSourceFile rmFile in markedFiles.Files)
				{
					if(File.Exists(rmFile.FullPath))
					{
						try
						{
							File.Delete(rmFile.FullPath);
						}
						catch
						{
							bRetVal = false;
						}
					}
				}
			}
			return bRetVal;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddMedia()
		//
		private bool AddMedia(COCObject addObject, 
			COCObjects addedObjects, COCCommandParameters cmdParameters)
		{
			// Chooses what to add from the deepest record already set on addObject. No L1 means a
			// new L1. An L1 alone means new pages, videos or scenes under it. An L2 means a
			// treatment or designations. An L3 means links. Each added record is collected in
			// addedObjects with a parent object.
			COCCommandParameter cmdParameter = null;
			ICxCaseRecord cxAddMedia = null;
			COCObject cxCopy = null;
			string strRegisteredForm = "";
			string strCreateFolder = "";
			bool bInsertAfter = false;
			EOCPresentationTypes ePresentationUponCreation = EOCPresentationTypes.Unknown;

			if(cmdParameters != null)
			{
				// EORegisteredFrom is passed as the new L1's ID and EOCreateFolder as its name;
				// EOInsertAfter and the presentation type control placement and type.
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.Before))
					!= null)
				{
					bInsertAfter = cmdParameter.AsBoolean();
				}
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.MediaID))
					!= null)
				{
					strRegisteredForm = cmdParameter.AsString();
				}
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.MediaName))
					!= null)
				{
					strCreateFolder = cmdParameter.AsString();
				}
				if((cmdParameter = cmdParameters.Find(EOCCommandParameters.FixedPresentationType))
					!= null)
				{
					ePresentationUponCreation = (EOCPresentationTypes)cmdParameter.AsInteger();
				}
			}

			// Create an L1 record
			if(addObject.IL1Record == null)
			{
				switch(addObject.MediaType)
				{
					default:
						cxAddMedia = AddL1Record(addObject.MediaType, strRegisteredForm,
							strCreateFolder, ePresentationUponCreation);
						if(cxAddMedia != null)
						{
							addedObjects.Add(new COCObject(cxAddMedia));
						}
						break;
				}
			}
			else
			{
				// Create an L2 record
				if(addObject.IL2Record == null)
				{
					if(((CCxL1Record) addObject.IL1Record).CxL2Records.Count == 0)
					{
						((CCxL1Record) addObject.IL1Record).Fill();
					}
					switch(addObject.IL1Record.GetMediaType())
					{
						case EOCMediaTypes.Document:
						case EOCMediaTypes.AudioVisual:
							// The user picks files in a dialog, and a cancel adds nothing. The
							// files go next to the first sub-object's L2 when one is given,
							// otherwise at the end.
							if((addObject.SourceFolder = 
								GetSource((CCxL1Record) addObject.IL1Record)) == null)
							{								
								break;
							}
							if(addObject.SubObjects.Count > 0 && 
								addObject.SubObjects[0].IL2Record != null)
							{
								InsertSource((CCxL1Record) addObject.IL1Record,
									addObject.SourceFolder,
									(CCxL2Record) addObject.SubObjects[0].IL2Record,
									bInsertAfter);
							}
							else
							{
								InsertSource((CCxL1Record) addObject.IL1Record,
									addObject.SourceFolder, null, false);
							}
							foreach(COCSourceFile cxFile in addObject.SourceFolder.Files)
							{
								if(cxFile.IL2Record != null)
								{
									cxCopy = new COCObject(cxFile.IL2Record);
									cxCopy.ParentObject = new COCObject(((CCxL2Record) cxFile.IL2Record).CxL1);
									addedObjects.Add(new COCObject(cxCopy));
								}
							}
							break;

						case EOCMediaTypes.Presentation:
							if(addObject.SourceObjects == null || 
								addObject.SourceObjects.Count <= 0)
							{
								break;
							}
							// Scenes are inserted at the first sub-object's L2 when one is given,
							// otherwise appended.
							CCxL1Record mergeRecord = (CCxL1Record)addObject.IL1Record;
							CCxL2Record mergePoint = null;
							if( addObject.SubObjects.Count > 0 && 
								addObject.SubObjects[0].IL2Record != null )
							{
								mergePoint = (CCxL2Record)addObject.SubObjects[0].IL2Record;
							}
							InsertScenes(mergeRecord, addObject.SourceObjects, addedObjects, mergePoint, cmdParameters);
							break;

					}
				}
				else
				{
					// Create an L3 record
					if(addObject.IL3Record == null)
					{
						switch(addObject.IL2Record.GetMediaType())
						{
							case EOCMediaTypes.Scene:
								break;
							case EOCMediaTypes.Page:
								CCxL3Record cxL3Treatment;
								// A page takes one treatment, copied from the first file of the
								// object's source folder.
								if((cxL3Treatment = AddTreatment((CCxL2Record)
									addObject.IL2Record, 
									addObject.SourceFolder.Files[0].FullPath)) != null)
								{
									cxCopy = new COCObject(cxL3Treatment);
									cxCopy.ParentObject = new COCObject(
										addObject.IL2Record);
									addedObjects.Add(cxCopy);
								}
								break;
							case EOCMediaTypes.Segment:
								CCxL3Record cxL3Media;
								foreach(COCObject cxSourceObj in
									addObject.SourceObjects)
								{
									// Each source object carrying an XML designation adds one
									// designation, and the source object is pointed at the new
									// record.
									if( cxSourceObj.XmlDesignation != null)
									{
										cxL3Media = AddDesignation(
											(CCxL2Record) 
											addObject.GetMediaRecord(), 
											cxSourceObj.XmlDesignation );
										if(cxL3Media != null)
										{
											cxSourceObj.SetRecord(cxL3Media);
											cxCopy = new COCObject(cxL3Media);
											cxCopy.ParentObject = 
												new COCObject(
												cxL3Media.GetParent());
											addedObjects.Add(
											new COCObject(cxCopy));
										}
									}
								}
								break;
						}
					}
					else
					{
						// Create an L4 record
						if(addObject.IL4Record == null)
						{
							// Each XML link is added to the target designation with errors
							// reported. The added copy keeps the XML link as Owner1, which Import
							// uses to split its results.
							foreach(COCObject cxSourceObj in addObject.SourceObjects)
							{
								if(cxSourceObj.XmlLink != null)
								{
									cxAddMedia = AddLink(
										(CCxL3Record) addObject.GetMediaRecord(),
										addObject.XmlDesignation,
										cxSourceObj.XmlLink, false);
									if(cxAddMedia != null)
									{
										cxSourceObj.SetRecord(cxAddMedia);
										cxCopy = new COCObject(cxAddMedia);
										cxCopy.XmlLink = cxSourceObj.XmlLink;
										cxCopy.Owner1 = cxSourceObj.XmlLink;
										cxCopy.ParentObject = 
											new COCObject(cxAddMedia.GetParent());
										addedObjects.Add(cxCopy);
									}
								}
							}
						}
					}
				}
			}
			return addedObjects.Count > 0;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddL1Record()
		//
		private CCxL1Record AddL1Record(EOCMediaTypes eType)
		{
			// Plain form with no ID, no name and no presentation type.
			return AddL1Record(eType, null, null);
		}

		///////////////////////////////////////////////////////////////////////////
		// AddLimit()
		//
		private bool AddLimit(CCxL3Record cxL3Record, COCXmlDesignation xmlDesignation)
		{
			// Stores the designation's start and stop times, page-line range, tuning flags,
			// highlighter and maximum line time as the L3's limit.
			CCxLimit cxLimit = null;
			bool bSuccess = false;

			try
			{
				cxLimit = new CCxLimit(cxL3Record);
				cxLimit.Start = xmlDesignation.StartTime;
				cxLimit.Stop = xmlDesignation.StopTime;
				cxLimit.FirstPGLN = xmlDesignation.FirstPGLN;
				cxLimit.LastPGLN = xmlDesignation.LastPGLN;
				cxLimit.StartTuned = xmlDesignation.StartTuned;
				cxLimit.StopTuned = xmlDesignation.StopTuned;
				cxLimit.HighlighterId = xmlDesignation.Highlighter;
				cxLimit.MaxLineTime = xmlDesignation.GetMaxLineTime();

				//
				// Copy the Barcode from the previous Limit
				//
				if(cxL3Record.CxL2 != null && 
				   cxL3Record.CxL2.GetCxLimit() != null)
				{
					// XMLId is copied from the parent L2's limit when it has one, so every limit
					// under a video carries the same XMLId.
					cxLimit.XMLId = cxL3Record.CxL2.GetCxLimit().XMLId;
				}
				bSuccess = cxL3Record.Add(cxLimit);
			} 
			catch (Exception e)
			{
				FireError(this,"AddLimit",ErrFormatter.Message(
					EF_CASEDB_ADD_LIMIT_EX, GetBarcode(cxL3Record)),e);
			}
			return bSuccess;
		}

		private bool AddLimit(CCxL3Record cxL3Record, COCXmlLink xmlLink)
		{
			// A link limit marks a single point: the stop time and last page-line are -1 and
			// StopTuned is false.
			CCxLimit cxLimit = null;
			bool bSuccess = false;

			try
			{
				cxLimit = new CCxLimit(cxL3Record);
				cxLimit.Start = xmlLink.VideoPos;
				cxLimit.FirstPGLN = xmlLink.PGLN;
				cxLimit.StartTuned = xmlLink.IsTuned;
				cxLimit.LastPGLN = -1;
				cxLimit.Stop = -1;
				cxLimit.StopTuned = false;
				if(cxL3Record.CxL2 != null && 
				   cxL3Record.CxL2.GetCxLimit() != null)
				{
					cxLimit.XMLId = cxL3Record.CxL2.GetCxLimit().XMLId;
				}
				bSuccess = cxL3Record.Add(cxLimit);
			} 
			catch (Exception e)
			{
				FireError(this,"AddLimit",ErrFormatter.Message(
					EF_CASEDB_ADD_LIMIT_EX, GetBarcode(cxL3Record)),e);
				return false;
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddLiveTreatment()
		//
		private CCxL3Record AddLiveTreatment(string strOwnerId, string strOCLiveFileSpec, 
			CGarteLixResults dbResults)
		{
			// The owner id is a dotted AutoId and must name an L2; otherwise the user is offered
			// deletion of the file. On success the treatment is listed under its L2 in
			// dbResults.Added, reusing an entry already there for that L2.
			CCxL3Record cxLiveTreatment = null;
			CCxCaseRecord cxOwner = null;
			string strMessage = "";
			COCObject newObject = null;			

			try
			{
				if(((cxOwner = GetCaseRecord(strOwnerId,true)) == null) ||
					cxOwner.GetMediaLevel() != EOCMediaLevels.L2)
				{
					strMessage = string.Format("{0} is not a valid record identifier.",
						strOwnerId);
					OnAddLiveTreatmentFailed(strMessage, strOCLiveFileSpec);
				}
				else
				{
					if((cxLiveTreatment = AddTreatment((CCxL2Record) cxOwner, strOCLiveFileSpec))
						!= null)
					{
						if(dbResults != null && dbResults.Added != null)
						{
							if((newObject = dbResults.Added.Find(cxLiveTreatment.CxL2)) == null)
							{
								newObject = new COCObject(cxLiveTreatment.CxL2);
								dbResults.Added.Add(newObject);
							}
							newObject.SubObjects.Add(new COCObject(cxLiveTreatment));
						}
						try
						{
							// The .oclive file is deleted once its treatment has been copied into
							// the case; a failed delete is ignored.
							File.Delete(strOCLiveFileSpec);
						}
						catch
						{
						}
					}
				}
			}
			catch(Exception e)
			{
				FireError(this,"AddLiveTreatment",ErrFormatter.Message(
					EF_CASEDB_ADD_LIVE_TREATMENT_EX, strOCLiveFileSpec),e);
			}
			return cxLiveTreatment;
		}

		private void OnAddLiveTreatmentFailed(string strMessage, string strOCLiveFileSpec)
		{
			// Asks whether to delete the bad file. A failed delete is ignored, and the file stays
			// in the import folder, where the next AddLiveTreatments scan finds it again.
			strMessage += "\n\nDo you want to delete the treatment: " + strOCLiveFileSpec.ToLower();
			if(MessageBox.Show(strMessage, "Error", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				try
				{
					File.Delete(strOCLiveFileSpec);
				}
				catch
				{
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// AddScene()
		//
		private CCxL2Record AddScene(CCxL1Record cxPresentation,
			CCxCaseRecord cxSource, COCXmlScene xmlScene)
		{
			// Playlist sources are unwrapped to the record the scene points at, resolving SourceId
			// when the link is not set yet. A deposition or designation already used by another
			// scene is first copied with its links, so each scene owns its own copy.
			CCxL2Record cxScene = null;
			CCxScenes cxRefScenes = null;

			if(cxSource.MediaType == EOCMediaTypes.Scene)	// Playlist
			{
				cxScene = (CCxL2Record) cxSource;
				if(cxScene.CxSource == null)
				{
					cxScene.CxSource = GetCaseRecord(cxScene.SourceId,false);
				}
				if(cxScene.CxSource == null) return null;
				return AddScene(cxPresentation,cxScene.CxSource,xmlScene);
			}
			else if(cxSource.MediaType == EOCMediaTypes.Designation ||
				cxSource.MediaType == EOCMediaTypes.Clip)	//  Deposition/Designation
			{
				cxRefScenes = GetScenes(cxSource, false);
				if(cxRefScenes != null && cxRefScenes.Count > 0)
				{
					// Duplicate the source, which will include its links
					CCxL3Record cxCopy = null;
					cxCopy = AddCopy((CCxL3Record) cxSource);
					cxSource = cxCopy;
					if(cxCopy == null) return null;
				}
			}

			//
			// Now do the work
			//
			cxScene = new CCxL2Record(cxPresentation);
			// The scene stores the source's dotted id and type, and takes the next display order
			// and barcode id in the presentation.
			cxScene.SourceId = GetUniqueId(cxSource);
			cxScene.CxSource = cxSource;
			cxScene.SourceType = cxSource.MediaType;
			cxScene.L1ID = cxPresentation.AutoId;
			cxScene.DisplayOrder = cxPresentation.CxL2Records.GetNextDisplayOrder();
			cxScene.BarcodeId = cxPresentation.CxL2Records.GetNextBarcodeId();
			cxScene.MediaType = EOCMediaTypes.Scene;
			if(xmlScene != null)
			{
				cxScene.SetProperties(xmlScene);
			}
			if(cxPresentation.Add(cxScene) == false) return null;
			return cxScene;
		}

		///////////////////////////////////////////////////////////////////////////
		// AddCopy()
		//
		private CCxL3Record AddCopy(CCxL3Record cxL3Source)
		{
			// Copies a deposition or designation: its XML file is loaded and added again as a new
			// designation under the same L2, which writes a new file and limit row. Each link is
			// then copied into the new record and its file. A missing or unreadable file is
			// reported and gives null.
			CCxL3Record cxL3Copy = null;
			COCXmlDesignation cxDesignation = null;
			COCXmlLink cxLink = null;
			string strSourceFile = "";
			bool bAdded = false;
			
			try
			{
				do {
					if(cxL3Source.MediaType != EOCMediaTypes.Designation && 
						cxL3Source.MediaType != EOCMediaTypes.Clip) break;
					strSourceFile = GetFileSpec(cxL3Source);
					if(File.Exists(strSourceFile) == false)
					{
						FireError(this,"AddCopy",ErrFormatter.Message(
							EF_CASEDB_ADD_COPY_SOURCE_NOT_FOUND, cxL3Source.MediaType, 
							GetBarcode(cxL3Source), strSourceFile));
						break;
					}
					cxDesignation = new COCXmlDesignation();
					SetHandlers(cxDesignation.SysEventTrigger);
					if(cxDesignation.XPLoad(strSourceFile,false, true) == false)
					{
						FireError(this,"AddCopy",ErrFormatter.Message(
							EF_CASEDB_ADD_COPY_LOAD_FAILED, cxL3Source.MediaType, 
							GetBarcode(cxL3Source), strSourceFile));
						break;
					}
					// The copy goes under the same L2 as the source, so it gets the next barcode
					// id there.
					if((cxL3Copy = AddDesignation(cxL3Source.CxL2, cxDesignation)) == null)
						break;
					bAdded = true;
				} while(bAdded == false);
			}
			catch
			{
				cxL3Copy = null;
			}

			//
			// Copy any links
			//
			if(cxL3Copy != null && cxL3Source.ChildCount > 0 && cxL3Source.CxL4Records != null)
			{
				try
				{
					if(cxL3Source.CxL4Records.Count == 0)
					{
						cxL3Source.Fill();
					}
					// Links are added with errors reported, so a link whose source no longer
					// exists is reported and left out of the copy.
					foreach(CCxL4Record cxLinkSource in cxL3Source.CxL4Records)
					{
						cxLink = new COCXmlLink();
						cxLinkSource.SetAttributes(cxLink);
						AddLink(cxL3Copy, cxDesignation, cxLink, false);
					}
				}
				catch(Exception e)
				{
					FireError(this,"AddCopy", ErrFormatter.Message(
						EF_CASEDB_ADD_COPY_LINKS_EX, cxL3Source.MediaType, 
						GetBarcode(cxL3Source)),e);
				}
			}
			return cxL3Copy;
		}

		///////////////////////////////////////////////////////////////////////////
		// DeleteSource()
		//
		// Removes the depositions and designations that scenes were sourced
		// from.
		//
		private bool DeleteSource(CCxCaseRecords cxSources)
		{
			// Each deposition or designation source that no scene still plays is deleted as a
			// one-child group under its parent, passing true so its files go too. Other source
			// types are left alone.
			// Exceptions are reported, and the call always returns true.
			CCxScenes cxScenes = null;
			COCObject cxChild = null;

			try
			{
				cxScenes = new CCxScenes(this);
				foreach(CCxCaseRecord cxSource in cxSources)
				{
					if(cxSource.MediaType == EOCMediaTypes.Designation ||
						cxSource.MediaType == EOCMediaTypes.Clip)
					{
						cxScenes.CxSource = cxSource;
						cxScenes.Fill();
						if(cxScenes.Count == 0)
						{
							cxChild = new COCObject(cxSource.GetParent());
							cxChild.SubObjects.Add(new COCObject(cxSource));
							DeleteMedia(cxChild,true);
							cxChild.SubObjects.Clear();
							cxChild = null;
						}
						else
						{
							cxScenes.Clear();
						}
					}
				}
			}
			catch(Exception e)
			{
				FireError(this,"DeleteSource", ErrFormatter.Message(
					EF_CASEDB_DELETE_SOURCE_EX),e);
			}
			if(cxScenes != null)
			{
				cxScenes.Clear();
				cxScenes = null;
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetSource()
		//
		private COCSourceFolder GetSource(CCxL1Record cxL1Record)
		{
			// Shows a multi-select open dialog that starts in the L1's RegisteredFrom folder,
			// filtered by the media's source type and ending with an all-files entry. Returns null
			// on cancel or when no files were picked.
			System.Windows.Forms.OpenFileDialog cxOpenFile = new System.Windows.Forms.OpenFileDialog();
			COCSourceType cxSourceType = null;
			COCSourceFolder cxSourceFolder = null;
			string strRegisteredFrom = "";

			strRegisteredFrom = cxL1Record.RegisteredFrom;
			switch(cxL1Record.MediaType)
			{
				case EOCMediaTypes.Document:
					cxSourceType = m_sourceTypes.Find(EOCSourceTypes.Document);
					break;

				case EOCMediaTypes.AudioVisual:
					cxSourceType = m_sourceTypes.Find(EOCSourceTypes.AudioVisual);
					break;

				case EOCMediaTypes.Deposition:
					cxSourceType = m_sourceTypes.Find(EOCSourceTypes.Deposition);
					break;
			}
			cxOpenFile.CheckFileExists = true;
			cxOpenFile.CheckPathExists = true;
			cxOpenFile.Multiselect = true;
			cxOpenFile.InitialDirectory = strRegisteredFrom;
			cxOpenFile.Title = "Select Files";
			if(cxSourceType != null)
			{
				// The filter has three entries joined by |: the source type's select-files entry,
				// its own filter, then All Files.
				cxOpenFile.Filter = cxSourceType.GetSelectFilesString() + "|";
				cxOpenFile.Filter += cxSourceType.GetWndFilterString() + "|";
				cxOpenFile.Filter += "All Files (*.*)|*.*";
			}
			else
			{
				cxOpenFile.Filter = "All Files (*.*)|*.*";
			}
			if(cxOpenFile.ShowDialog() == DialogResult.OK)
			{
				cxSourceFolder = new COCSourceFolder(cxOpenFile.FileNames);
				if(cxSourceFolder.Files == null || cxSourceFolder.Files.Count == 0)
				{
					cxSourceFolder = null;
				}
				// An L1 with neither RegisteredFrom nor RelativePath gets a relative path
				// defaulted from its MediaId, which is saved at once.
				if(cxL1Record.RegisteredFrom.Length == 0 && 
					cxL1Record.RelativePath.Length == 0)
				{
					SetRelativePath(cxL1Record,"");
					CxL1Records.Update(cxL1Record);
				}
			}
			return cxSourceFolder;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetScenes()
		//
		private CCxScenes GetScenes(CCxCaseRecord cxSource, bool bIgnoreDesignations)
		{
			// Presentations, playlists, links and transcript videos cannot be scene sources and
			// return null, as do designations and depositions when bIgnoreDesignations is set. An
			// empty result is also null, so callers need only a null check.
			CCxScenes cxScenes = null;

			switch(cxSource.MediaType)
			{
				case EOCMediaTypes.Presentation:
				case EOCMediaTypes.Scene:
				case EOCMediaTypes.Link:
					return null;
				case EOCMediaTypes.Segment:
					if(((CCxL2Record) cxSource).CxL1.MediaType == EOCMediaTypes.Deposition)
					{
						return null;
					}
					break;
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
					if(bIgnoreDesignations == true)
					{
						return null;
					}
					break;
			}
			try
			{
				cxScenes = new CCxScenes(this);
				cxScenes.CxSource = cxSource;
				cxScenes.Fill();
			}
			catch(Exception e)
			{
				FireError(this,"GetScenes", ErrFormatter.Message(
					EF_CASEDB_GET_SCENES_EX,cxSource.MediaType,GetUniqueId(cxSource)),e);
			}
			if(cxScenes != null && cxScenes.Count > 0) return cxScenes;
			return null;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetLinks()
		//
		private CCxL4Links GetLinks(CCxCaseRecord cxSource)
		{
			// Only exhibits, pages and treatments can be link targets. Other types return null,
			// and so does an empty result.
			CCxL4Links cxLinks = null;

			switch(cxSource.MediaType)
			{
				case EOCMediaTypes.Document:
				case EOCMediaTypes.Page:
				case EOCMediaTypes.Treatment:
					break;

				default:
					return null;
			}
			try
			{
				cxLinks = new CCxL4Links(this);
				cxLinks.CxSource = cxSource;
				cxLinks.Fill();
			}
			catch(Exception e)
			{
				FireError(this,"GetLinks", ErrFormatter.Message(
					EF_CASEDB_GET_LINKS_EX,cxSource.MediaType,GetUniqueId(cxSource)),e);
			}
			if(cxLinks != null && cxLinks.Count > 0) return cxLinks;
			return null;
		}

		///////////////////////////////////////////////////////////////////////////
		// SetCasePath()
		//
		private bool SetCasePath(
			EOCCaseFolders eFolder, COCSourceFolder sourceFolder, 
			string strDefault, bool bPrompt
			)
		{
			// The path comes from the case settings when set there. Otherwise it defaults to <case
			// folder>\strDefault\, or <case folder>\_<enum name>\ when no default is given.
			// bUserDefined is true for a computed default and the folder's UserDefined is its
			// negation, so only folders from the settings are marked UserDefined, which
			// CreateCaseFolder never creates.
			string strPath = "";
			bool bUserDefined = false;

			//
			// Get the location and if not there, compute a default
			//
			if(m_caseSettings != null)
			{
				strPath = m_caseSettings.GetCaseFolderPath(eFolder);
			}
			if(strPath.Length > 0)
			{
				if(!strPath.EndsWith("\\"))
				{
					strPath += "\\";
				}
			}
			else
			{
				strPath = m_strFolder;
				if(!strPath.EndsWith("\\"))
				{
					strPath += "\\";
				}
				if(strDefault != null && strDefault.Length > 0)
				{
					strPath += strDefault;
					if(!strPath.EndsWith("\\"))
					{
						strPath += "\\";
					}
				}
				else
				{
					strPath += "_" + eFolder.ToString() + "\\";
				}
				bUserDefined = true;
			}
			sourceFolder.Initialize(strPath);
			sourceFolder.UserDefined = !bUserDefined;
			return CreateCaseFolder(sourceFolder,bPrompt);
		}


		///////////////////////////////////////////////////////////////////////////
		// CreateFolder()
		//
		// Overloads:
		//
		private bool CreateFolder(
			EOCMediaTypes eMediaType, string strFolderSpec, bool bPrompt)
		{
			// Like the public CreateFolder, but for an explicit path; failures return false
			// without a message.
			COCSourceFolder caseFolder = null;

			if((caseFolder = GetCaseFolder(eMediaType)) == null)
			{
				return false;
			}
			if(CreateCaseFolder(caseFolder, bPrompt) == false)
			{
				return false;
			}
			if(Directory.Exists(strFolderSpec) == false)
			{
				try
				{
					Directory.CreateDirectory(strFolderSpec);
				}
				catch
				{
					return false;
				}
			}
			return true;
		}

		private bool CreateCaseFolder(EOCMediaTypes eMediaType, bool bPrompt)
		{
			// Null type folder means the media type has no slot, which counts as failure.
			COCSourceFolder caseFolder = null;

			if((caseFolder = GetCaseFolder(eMediaType)) == null)
			{
				return false;
			}
			return CreateCaseFolder(caseFolder, bPrompt);
		}

		///////////////////////////////////////////////////////////////////////////
		// ShowCasePathWarning()
		//
		private void ShowCasePathWarning(EOCCaseFolders eFolder, string strPath, bool bCreate)
		{
			// bCreate tells a default folder that could not be created apart from a settings
			// folder that does not exist. Both messages name the connected folder profile when
			// there is one.
			string strMessage = "";

			if(bCreate == true)
			{
				strMessage = "Unable to create the case folder for ";
				strMessage += eFolder.ToString() + ":\n\n";
				strMessage += strPath + "\n\n";
				if(m_caseSettings.FolderProfile != null)
				{
					strMessage += "You are currently connected to the profile named "
						+ m_caseSettings.FolderProfile.Name;
				}
			}
			else
			{
				strMessage = "Case folder for ";
				strMessage += eFolder.ToString() + " does not exist!\n\n";
				strMessage += strPath + "\n\n";
				if(m_caseSettings.FolderProfile != null)
				{
					strMessage += "You are currently connected to the profile named "
						+ m_caseSettings.FolderProfile.Name;
				}
			}
			MessageBox.Show(strMessage,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
		}

		///////////////////////////////////////////////////////////////////////////
		// ReorderMedia()
		//
		private bool ReorderMedia(COCObject reorderObject)
		{
			// Collects the records behind the sub-objects in the given order and hands them to the
			// parent's Reorder. The parent is the record behind reorderObject, or the root
			// notebook when there is none and the items are notebooks. Success marks the object as
			// updated.
			CCxCaseRecord cxParent = null;
			CCxCaseRecord cxChild = null;
			CCxCaseRecords cxChildren = new CCxCaseRecords();

			if(reorderObject == null) return false;
			if(reorderObject.SubObjects == null) return false;
			if(reorderObject.SubObjects.Count <= 0) return false;
			if((cxParent = GetCaseRecord(reorderObject)) == null)
			{
				if(reorderObject.SubObjects[0].DataType == EOCDataTypes.Notebook 
					&& m_notebooksManager != null)
				{
					cxParent = m_notebooksManager.CxRootNotebook;
				}
				if(cxParent == null)
				{
					return false;
				}
			}
			if(cxParent.GetCxChildren() == null)
			{
				FireError(this,"Reorder", ErrFormatter.Message(EF_CASEDB_REORDER_NO_CHILDREN,
					cxParent.MediaType, cxParent.AutoId));
				return false;
			}
			// Media parents read each child's media record and other parents its notebook record;
			// sub-objects with neither are skipped.
			foreach(COCObject cxChildObject in reorderObject.SubObjects)
			{
				if(cxParent.GetDataType() == EOCDataTypes.Media)
				{
					cxChild = (CCxCaseRecord) cxChildObject.GetMediaRecord();
				}
				else
				{
					cxChild = (CCxCaseRecord) cxChildObject.INotebook;
				}
				if(cxChild != null)
				{
					cxChildren.AddList(cxChild);
				}
			}
			if(cxParent.Reorder(cxChildren))
			{
				reorderObject.State = EOCObjectStates.Processed; 
				return true;
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////////
		// FillCaseFolders()
		//
		private void FillCaseFolders()
		{
			// Rebuilds the folder list with one entry per EOCCaseFolders value, in enum order,
			// which is the order GetCaseFolder indexes. After the first folder that cannot be
			// found or created, later failures show no warning, so a bad profile raises one
			// message box and not one per folder.
			COCSourceFolder caseFolder = null;
			bool bPrompt = true;

			m_caseFolders.Clear();
			Array aFolders = Enum.GetValues(typeof(EOCCaseFolders));
			foreach(EOCCaseFolders eFolder in aFolders)
			{
				caseFolder = new COCSourceFolder();
				caseFolder.Owner1 = eFolder;
				m_caseFolders.Add(caseFolder);
				if(SetCasePath(eFolder, caseFolder, null, bPrompt) == false) 
					bPrompt = false;
			}
		}

		/// <summary>
		/// Reloads the transcript of a deposition from a sync file chosen by the user.
		/// </summary>
		/// <param name="cxDeposition">Deposition to refresh</param>
		/// <returns>true if refreshed; otherwise false</returns>
		private bool RefreshDeposition(CCxL1Record cxDeposition)
		{
			// Lets the user pick a sync .mdb, converts it through the registrar and moves the
			// result in as the transcript file. The old file is renamed to .bak first, replacing
			// any older .bak. If moving the new file in fails, the .bak is copied back. A
			// cancelled dialog or missing transcript changes nothing.
			OpenFileDialog cxOpenSync = null;
			CCxTranscript cxTranscript = null;
			string strTranscriptFile = "";
			string strFileConverted = "";
			string strBackupName = "";
			bool bSuccess = false;
			bool bCancelled = true;

			if(cxDeposition != null)
			{
				cxTranscript = cxDeposition.GetCxTranscript();
			}
			if(cxTranscript != null)
			{
				strTranscriptFile = GetFileSpec(cxTranscript);
				cxOpenSync = new OpenFileDialog();
				cxOpenSync.CheckFileExists = true;
				cxOpenSync.CheckPathExists = true;
				cxOpenSync.Multiselect = false;
				cxOpenSync.Title = "Choose Sync File";
				cxOpenSync.Filter = "Sanction files (*.mdb)|*.mdb|All Files (*.*)|*.*";
				// The dialog suggests the transcript's base name with .mdb and starts in
				// RegisteredFrom when that folder exists.
				cxOpenSync.FileName = Path.GetFileNameWithoutExtension(strTranscriptFile);
				cxOpenSync.FileName += ".mdb";
				if(cxDeposition.RegisteredFrom != null && cxDeposition.RegisteredFrom.Length > 0 && Directory.Exists(cxDeposition.RegisteredFrom))
				{
					cxOpenSync.InitialDirectory = cxDeposition.RegisteredFrom;
				}
				if(cxOpenSync.ShowDialog() == DialogResult.Cancel)
				{
					bCancelled = true;
				}
				else
				{
					bCancelled = false;
				}
			}
			if(m_dbRegistrar != null && bCancelled == false)
			{
				strFileConverted = m_dbRegistrar.ConvertSanctionMdb(
					cxOpenSync.FileName, cxTranscript);
				if(strFileConverted != null && strFileConverted.Length > 0)
				{
					try 
					{
						// The backup sits beside the transcript with the same name and a .bak
						// extension.
						strBackupName = Path.ChangeExtension(strTranscriptFile,"bak");
						if(File.Exists(strTranscriptFile))
						{
							if(File.Exists(strBackupName))
							{
								try
								{
									File.Delete(strBackupName);
								}
								catch
								{
								}
							}
							try
							{
								File.Move(strTranscriptFile,strBackupName);
							}
							catch
							{
							}
						}
						File.Move(strFileConverted, strTranscriptFile);
						if(cxTranscript.Collection != null)
						{
							cxTranscript.Collection.Update(cxTranscript);
						}
						bSuccess = true;
					}
					catch
					{
						// Restoring from the backup overwrites whatever partial file is at the
						// transcript path.
						if(File.Exists(strBackupName))
						{
							try
							{
								File.Copy(strBackupName,strTranscriptFile,true);
							}
							catch
							{
							}
						}
					}
				}
			}
			return bSuccess;
		}

		///////////////////////////////////////////////////////////////////////////
		// PROPERTIES
		//
		///////////////////////////////////////////////////////////////////////////
		// CxUser
		//
		public CCxUser CxUser
		{
			get { return m_cxUser; }
		}

        ///////////////////////////////////////////////////////////////////////////
        // CxUsers
        //
        public CCxUsers CxUsers
        {
            get { return m_cxUsers; }
        }

		///////////////////////////////////////////////////////////////////////////
		// OcxVideo
		//
		public COcxVideo OcxVideo
		{
			get { return m_ocxVideo; }
			set { m_ocxVideo = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// MediaTypes
		//
		public COCMediaTypes MediaTypes
		{
			get { return m_mediaTypes; }
			set { m_mediaTypes = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// SourceTypes
		//
		public COCSourceTypes SourceTypes
		{
			get { return m_sourceTypes; }
			set { m_sourceTypes = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CxL1Records
		//
		public CCxL1Records CxL1Records
		{
			// Null while no case is open.
			get { return m_cxL1Records; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CxHighlighters
		// 
		public CCxHighlighters CxHighlighters
		{
			// Can be null after Open when highlighters failed to load.
			get { return m_cxHighlighters; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CxTranscripts
		//
		public CCxTranscripts CxTranscripts
		{
			get { return m_cxTranscripts; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CxCaseProps
		//
		public CCxCaseProperty CxCaseProps
		{
			// The single case property row; null until a case is opened or created.
			get { return m_cxCaseProp; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CxNotebooks
		//
		public CCxNotebookRecords CxNotebooks
		{
			get 
			{
				// Null when the notebook manager has no notebooks loaded.
				if(m_notebooksManager == null) return null;
				return m_notebooksManager.CxNotebooks; 
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// CxLiveNotebook
		//
		public CCxNotebookRecord CxLiveNotebook
		{
			get 
			{
				return GetCxLiveNotebook(); 
			}
			set
			{
				SetCxLiveNotebook(value);
			}
		}

		/// <summary>
		/// Reads 0 when there is no live notebook; setting goes through the notebook manager.
		/// </summary>
		public long LiveNotebookID
		{
			get
			{
				return GetLiveNotebookID();
			}
			set
			{
				SetLiveNotebookID(value);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// BriefName
		//
		public string BriefName
		{
			get { return GetBriefName(); }
			set { SetBriefName(value); }
		}

		///////////////////////////////////////////////////////////////////////////
		// CaseName
		//
		public string CaseName
		{
			// Reading falls back to the folder name, and writing an empty name stores the folder
			// name.
			get { return GetCaseName(); }
			set { SetCaseName(value); }
		}

		///////////////////////////////////////////////////////////////////////////
		// AppViewId
		//
		public int AppViewId
		{
			get { return m_iAppViewId; }
			set { m_iAppViewId = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// Folder
		//
		public string Folder
		{
			// Case folder; empty after Close.
			get { return m_strFolder; }
		}

		///////////////////////////////////////////////////////////////////////////
		// AppFolder
		//
		public string AppFolder
		{
			get { return m_strAppFolder; }
			set { m_strAppFolder = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// RegisterSettings
		//
		public COCRegisterSettings RegisterSettings
		{
			// Passes straight through to the registrar's settings.
			get { return m_dbRegistrar.RegisterSettings; }
			set { m_dbRegistrar.RegisterSettings = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// AppSettings
		//
		public COCAppSettings AppSettings
		{
			get { return m_appSettings; }
			set { m_appSettings = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		// CaseSettings
		//
		public COCCaseSettings CaseSettings
		{
			get { return m_caseSettings; }
		}

		///////////////////////////////////////////////////////////////////////////
		// LocalSettings
		//
		public COCLocalSettings LocalSettings
		{
			get { return m_localSettings; }
		}

		/// <summary>
		/// The base class's OLE DB connection, used directly by the SQL searches here and by the
		/// schema probe in Open.
		/// </summary>
		public DbConnection Connection 
		{
			get {return m_oleDbConnection; }
		}

	} // end of class definition
}
