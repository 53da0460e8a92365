/*
 * Registers source files from a folder tree into the case database. It sorts the files by source
 * type and splits mixed folders into per-type subfolders, then creates one L1 record per folder
 * and one L2 record per copied file, with limit and transcript records for depositions and
 * segments. Register sets m_registerFolder, m_topSourceFolder and m_eSourceType, then starts a
 * worker thread that runs PrepareToRegister and then AddSource, while the calling thread blocks in
 * the modal status dialog. Cancelling that dialog sets m_bCancelRegistration, which most loops
 * check before going on. The Database property must be set before registering, since nearly every
 * step goes through m_caseDatabase.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Boxes;

namespace RENLAREL.OblaRo.Database
{
public class COCRegistrar
{
	/// <summary>
	/// Each EF_ value is the position of its message in m_errFormatter.FormatStrings, which
	/// FillFormatter fills in this same order, so adding a code means adding its string at the
	/// matching position.
	/// </summary>
	const int EF_ADD_SOURCE_EX					=  0;
	const int EF_REGISTER_NO_FILES				=  1;
	const int EF_REGISTER_THREAD_EX				=  2;
	const int EF_SEPARATE_SOURCE_EX				=  3;
	const int EF_ADD_LIMIT_EX					=  4;
	const int EF_PREPARE_TO_REGISTER_EX			=  5;
	const int EF_GROUP_SOURCE_EX				=  6;
	const int EF_ADD_L1_FROM_FOLDER_EX			=  7;
	const int EF_CREATE_L2_EX					=  8;
	const int EF_COPY_SOURCE_FILES_NOT_FOUND	=  9;
	const int EF_COPY_SOURCE_FILES_EX			= 10;
	const int EF_PREPARE_SOURCE_FOLDER_EX		= 11;
	const int EF_SHELL_TRANSFER_EX				= 12;
	const int EF_SET_RELATIVE_PATH_EX			= 13;
	const int EF_ADD_TRANSCRIPT_EX				= 14;
	const int EF_CONVERT_SANCTION_EX			= 15;
	const int EF_GET_DEPO_VIDEO_LOAD_FAILED	    = 16;
	const int EF_GET_DEPO_VIDEO_LOAD_EX			= 17;
	const int EF_REMOVE_DEPO_VIDEOS_EX		    = 18;
	const int EF_SPLIT_MULTIPAGE_SOURCE_EX		= 19;
	const int EF_APPEND_MULTIPAGE_FOLDER_EX     = 20;

	/// <summary>
	/// Signature used to subscribe OnStatusChange to the status events of the Sanction converter
	/// and the multipage splitter, so their progress text reaches the status dialog.
	/// </summary>
	public delegate void StatusChangeHandler(object sender, string strStatus);

	//===============================================================================
	// Member Data
	//===============================================================================
#region Member Data

	/// <summary>Handle to the case database.</summary>
	private COCCaseDatabase m_caseDatabase = null;

	/// <summary>Settings used during the registration.</summary>
	private COCRegisterSettings m_registerSettings = null;

	/// <summary>Associated with a multipage splitter, set when running.</summary>
	private COCSourceSplitter m_sourceSplitter = null;

	/// <summary>Holds the formatted error messages for this class.</summary>
	private COCMessageFormatter m_errFormatter = new COCMessageFormatter();

	/// <summary>Controls the display modal status dialog during the registration.</summary>
	private CFRegisterStatus m_wndRegisterStatus = null;

	/// <summary>The top source folder currently being registered.</summary>
	private COCSourceFolder m_registerFolder = null;

	/// <summary>The top source folder submitted to Register.</summary>
	private COCSourceFolder m_topSourceFolder = null;

	/// <summary>Source types found while preparing source 
	/// and registering files.</summary>
	private EOCSourceTypes m_eSourceType = EOCSourceTypes.Unknown;

	/// <summary>Set to true if the user cancels the registration, monitored by various functions.</summary>
	private bool m_bCancelRegistration = false;


#endregion

	//===============================================================================
	// Member Functions - Public
	//===============================================================================
#region Member Functions - Public

	/// <summary>Construction, do not call this function directly,
	/// use CreateRegistrar from the COCCaseDatabase class.</summary>
	public COCRegistrar()
	{
		// The format strings must exist before any error is reported, because Message looks them
		// up by the EF_ index.
		FillFormatter();
	}

	/// <summary>Resets the cancel flag of the registrar.</summary>
	public void Clear()
	{
		// Only the cancel flag is reset; the database, settings and folder fields keep whatever
		// the last registration left in them.
		m_bCancelRegistration = false;
	}

	/// <summary> Add a source folder to the database.</summary>
	/// <returns>Value of type bool.</returns> 
	/// <remarks>Call this routine to add a source folder before calling add source files.</remarks>
	public bool AddSource(COCSourceFolder sourceFolder)
	{
		// Recursive and depth-first: a folder's own files are registered before any of its
		// subfolders are visited, and the method returns true whatever happens below.
		CCxL1Record cxL1 = null;
		// A folder with no files gets no L1 record, but its subfolders are still walked.
		if (sourceFolder.Files.Count > 0)
		{
			if (m_bCancelRegistration)
				return true;
			// AddL1Record returns null when the record cannot be placed, split or given a unique
			// ID, and it deletes the record itself; the files are then skipped but the folder
			// still counts as one progress step.
			if ((cxL1 = AddL1Record(sourceFolder)) != null)
			{
				sourceFolder.IL1Record = cxL1;
				sourceFolder.IsRegistered = true;
				// A deposition with loaded XML gets its transcript record before its video files
				// are added.
				if (cxL1.MediaType == EOCMediaTypes.Deposition && sourceFolder.Owner1 != null)
					AddTranscript(cxL1, (COCXmlDeposition)sourceFolder.Owner1);
				// Barcode numbering restarts at 1 for the files of each folder.
				AddSource(sourceFolder, cxL1, 1L);
			}
			// One progress step per folder that had files, counted against the TotalRequested
			// value set in RegisterThreadProc.
			StepProgressCompleted();
		}
		foreach(COCSourceFolder subFolder in sourceFolder.SubFolders)
		{
			try
			{
				if (m_bCancelRegistration)
					break;
				// A parent is marked registered as soon as any subfolder is, even when the parent
				// held no files of its own.
				AddSource(subFolder);
				if (subFolder.IsRegistered)
					sourceFolder.IsRegistered = true;
				if (m_bCancelRegistration)
					break;
			}
			catch(Exception ex)
			{
				// An exception from one subfolder is reported and the loop goes on with the next
				// subfolder.
				Database.SysEventTrigger.FireError(this, 
					"AddSource", m_errFormatter.Message(EF_ADD_SOURCE_EX), ex);
			}
		}
		return true;
	}

	/// <summary> Add the source files from the specified folder </summary>
	/// <returns>Returns the value of type bool.</returns>
	/// <remarks>This is the function used by the UI and during recovery.</remarks> 
	public bool AddSource(COCSourceFolder sourceFolder, CCxL1Record cxL1Record,	long lBarcodeId)
	{
		CCxL2Record		cxL2Record = null;
		DateTime		dtLastStatus = DateTime.MinValue;

		// The second argument is false for depositions, and a failure to create the folder only
		// stops non-deposition records; deposition videos may be missing, which CopySourceFiles
		// also accepts.
		if (!Database.CreateFolder(cxL1Record, (cxL1Record.MediaType != EOCMediaTypes.Deposition)) &&
             cxL1Record.MediaType != EOCMediaTypes.Deposition)
			return false;

		// A zero or negative starting barcode becomes 1.
		if (lBarcodeId <= 0)
			lBarcodeId = 1;

		foreach(COCSourceFile sourceFile in sourceFolder.Files)
		{
			if (m_bCancelRegistration)
				return true;
			// CreateL2Record fills in a provisional BarcodeId from the display order; it is
			// replaced below once the copy succeeds.
			if ((cxL2Record = CreateL2Record(cxL1Record, sourceFile)) != null)
			{
				// Only a file that was copied, or was already in place, gets its L2 record added.
				if (CopySourceFiles(cxL1Record, sourceFile,true) && cxL2Record != null)
				{
					cxL2Record.BarcodeId = lBarcodeId;
                    // The barcode counter advances only when the L1 record accepts the L2 record,
                    // so rejected files leave no gap: for files A, B and C with B rejected, A gets
                    // 1 and C gets 2.
                    if (cxL1Record.Add(cxL2Record))
                    {
                        lBarcodeId++;
						sourceFile.IL1Record = cxL1Record;
						sourceFile.IL2Record = cxL2Record;
						sourceFile.IsRegistered = true;
                        // Segment records also get a limit record; a failed limit does not undo
                        // the registered file.
                        if (cxL2Record.MediaType == EOCMediaTypes.Segment)
							AddLimit(sourceFile, cxL2Record);
						// Status text is throttled to at most one update per 100 ms; because
						// dtLastStatus starts at DateTime.MinValue, the first added file is always
						// reported.
						if ((DateTime.Now.Subtract(dtLastStatus) > new TimeSpan(0, 0, 0,0,100)))
						{
							dtLastStatus = DateTime.Now;
							SetRegistrationStatus("Added: " + sourceFile.FullPath);
						}
					}
				}
			}
		}	
		return true;
	}

	/// <summary> Add a limit record for the specified source file </summary>
	/// <returns>Returns the value of type bool.</returns>
	public bool AddLimit(COCSourceFile sourceFile, CCxL2Record cxL2Record)
	{
		CCxLimit		  cxLimit = null;
		COCXmlDepoVideo   depoVideo = null;

		try
		{
			// For audio-visual media the limit spans from zero to the file duration; a negative
			// duration from GetDuration drops the limit, and the method returns false.
			if (cxL2Record.CxL1.MediaType == EOCMediaTypes.AudioVisual)
			{
				cxLimit = new CCxLimit(cxL2Record);
				cxLimit.CxL2Id = cxL2Record.AutoId;
				cxLimit.Start = 0;
				cxLimit.Stop  = m_caseDatabase.GetDuration(sourceFile.FullPath);
				if (cxLimit.Stop < 0)
					cxLimit = null;
			}
			else if (cxL2Record.CxL1.MediaType == EOCMediaTypes.Deposition)
			{
				// For depositions the limit is copied from the COCXmlDepoVideo that GetDepoVideos
				// attached to the file as Owner1; without it no limit is built.
				if (sourceFile.Owner1 != null)
				{
					depoVideo = (COCXmlDepoVideo)sourceFile.Owner1;
					cxLimit = new CCxLimit(cxL2Record);
					cxLimit.CxL2Id       = cxL2Record.AutoId;
					cxLimit.Start        = depoVideo.StartTime;
					cxLimit.Stop         = depoVideo.StopTime;
					cxLimit.FirstPGLN    = depoVideo.FirstPGLN;
					cxLimit.LastPGLN     = depoVideo.LastPGLN;
					cxLimit.StartTuned   = depoVideo.StartTuned;
					cxLimit.StopTuned    = depoVideo.StopTuned;
					// A value that Convert.ToInt32 cannot convert throws, which the catch below
					// reports, and the method returns false.
					cxLimit.XMLId        = Convert.ToInt32(depoVideo.ID);
				}
			}
			if (cxLimit != null)
				return cxL2Record.Add(cxLimit);
		}
		catch (Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"AddLimit", m_errFormatter.Message(EF_ADD_LIMIT_EX, cxL2Record.GetBarcode()), ex);			
		}
		// False for any other media type, when no limit was built, or after an exception.
		return false;
	}

	/// <summary> Create a transcript record for the specified L1 record.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool AddTranscript(CCxL1Record cxDeposition, COCXmlDeposition xmlDeposition)
	{
		CCxTranscript		cxTranscript = null;
		string				strTxtSpec = "";
		bool				bRetval = false;
		bool				bCopied = true;

		try
		{
			cxTranscript = new CCxTranscript(cxDeposition);
			cxTranscript.L1ID = cxDeposition.AutoId;
			cxTranscript.Deponent = xmlDeposition.DeponentName;
			cxTranscript.DepositionDate = xmlDeposition.Date;
			cxTranscript.Filename = Path.GetFileName(xmlDeposition.FileSpec);
			cxTranscript.LinesPerPage = xmlDeposition.LinesPerPage;
			cxTranscript.FirstPGLN = xmlDeposition.GetFirstPGLN();
			cxTranscript.LastPGLN = xmlDeposition.GetLastPGLN();	
			// The transcript's path in the case comes from the database; an existing file at that
			// path is kept and counts as copied.
			strTxtSpec = m_caseDatabase.GetFileSpec(cxTranscript);
			if (!File.Exists(strTxtSpec))
			{
				// The third argument requests a copy, so the deposition XML stays at its source
				// until the deletion below.
				if (ShellTransfer(xmlDeposition.FileSpec, strTxtSpec, true))
				{
					try
					{
						// Clears read-only and similar attributes on the copy; a failure here is
						// ignored.
						File.SetAttributes(strTxtSpec, FileAttributes.Normal);
					}
					catch
					{
					}
				}
				else
					bCopied = false;
			}
			// Imported marks XML converted from a Sanction .mdb into the temp folder (set in
			// GetDepoVideos), so that temporary file is deleted here whether or not the copy above
			// succeeded.
			if (xmlDeposition.Imported && File.Exists(xmlDeposition.FileSpec))
			{
				try
				{
					File.Delete(xmlDeposition.FileSpec);
				}
				catch
				{
				}
			}
			// The record is added only if the copy succeeded and the user has not cancelled, but
			// the return value follows the copy result alone.
			if (!m_bCancelRegistration && bCopied)
				cxDeposition.Add(cxTranscript);
			bRetval = bCopied;
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"AddTranscript", m_errFormatter.Message(EF_ADD_TRANSCRIPT_EX, cxDeposition.GetBarcode()), ex);
		}
		return bRetval;
	}

	/// <summary> Extract the case ID from the specified source folder.</summary>
	/// <returns>Returns the value of type string.</returns>
	public string SplitName(COCSourceFolder sourceFolder)
	{
		string strName = "";
		string strCaseId = "";

		// A multipage folder holding one file takes its name from that file without extension; any
		// other folder uses its own name.
		if ((sourceFolder.SourceType == EOCSourceTypes.MultiPage) &&
			(sourceFolder.Files.Count == 1))
		{
			strName = Path.GetFileNameWithoutExtension(sourceFolder.Files[0].FullPath);
		}
		else
			strName = sourceFolder.Name;
		// RegisterSettings.SplitName may shorten strName through ref; whatever remains becomes
		// ExtractedId, which SetL1ID later uses as the media ID. Without settings the case ID is
		// empty and ExtractedId is the whole name.
		if (RegisterSettings != null)
			strCaseId = RegisterSettings.SplitName(ref strName);
		sourceFolder.ExtractedId = strName;
		return strCaseId;
	}

	/// <summary> Register source files located in and under the specified folder.</summary>
	/// <returns>Value of type bool.</returns> 
	/// <remarks> The registration runs in a separate thread while the status dialog is shown.</remarks>
	public bool Register(COCSourceFolder sourceFolder, COCCommandParameters cmdParameters)
	{
		// With no files in the tree, nothing is started and an error is reported.
		long lTotalFiles = sourceFolder.GetTotalFiles(true);

		if (lTotalFiles == 0)
		{
			Database.SysEventTrigger.FireError(this, 
				"Register", m_errFormatter.Message(EF_REGISTER_NO_FILES, sourceFolder.FullPath));
			return false;
		}
		Database.SysEventTrigger.FireDiagnostic(this, "Register", "Registering " + lTotalFiles.ToString() + " files");
		COCCommandParameter commandParameter = null;
		// A SourceType command parameter forces one source type; without it Mixed is used, which
		// makes PrepareSourceFolder group files by their detected type.
		if (cmdParameters != null)
			commandParameter = cmdParameters.Find(EOCCommandParameters.SourceType);
		// Both fields are read by the worker thread and by SetRelativePath, so they must be set
		// before the thread starts.
		m_registerFolder = sourceFolder;
		m_topSourceFolder = sourceFolder;
		if (commandParameter != null)
			m_eSourceType = (EOCSourceTypes)commandParameter.AsInteger();
		else
			m_eSourceType = EOCSourceTypes.Mixed;
		// The dialog is built before the thread starts so the thread's status calls find it;
		// ShowRegisterStatus also resets the cancel flag.
		ShowRegisterStatus("OblaRo File Registration", 0);
		try
		{
			System.Threading.Thread thrRegister = new System.Threading.Thread(new System.Threading.ThreadStart(RegisterThreadProc));
			// The thread is not joined; this method waits only for the dialog to close.
			thrRegister.Start();
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"Register", m_errFormatter.Message(EF_REGISTER_THREAD_EX), ex);
			return false;
		}
		// If the dialog could not be created, Register returns at once while the worker thread
		// keeps running.
		if (m_wndRegisterStatus != null)
		{
			CFRegisterStatus wndStatus = m_wndRegisterStatus;
			// Only a Cancel result stops the run; the splitter has its own Cancelled flag, so it
			// is told separately when one is active.
			if (wndStatus.ShowDialog() == DialogResult.Cancel)
			{
				m_bCancelRegistration = true;
				if (m_sourceSplitter != null)
					m_sourceSplitter.Cancelled = true;
			}
			// The field is cleared before Dispose so the worker thread's null and IsDisposed
			// checks stop reaching the closed dialog.
			m_wndRegisterStatus = null;
			wndStatus.Dispose();
		}
		// True means the thread was started, not that every file was registered.
		return true;
	}

	/// <summary>For use by the case import object.</summary>
	/// <returns>Return the temporary path and filename for the deposition xml.</returns> 
	public string ConvertSanctionMdb(string strSanctionFileSpec,
		CCxTranscript cxTranscript)
	{
		CSanctionMdb sanctionMdb = null;
		string strConvertFileSpec = "";
		bool bConvertFileSpec = false;
		try
		{
			sanctionMdb = new CSanctionMdb();
			// Routes the converter's events through the database handlers and its status text to
			// the dialog.
			Database.SetHandlers(sanctionMdb.SysEventTrigger);
			sanctionMdb.StatusChangeEvent += new StatusChangeHandler(OnStatusChange);
			Cursor.Current = Cursors.WaitCursor;
			SetRegistrationStatus("Converting " + strSanctionFileSpec);

			if (sanctionMdb.CreateXmlDeposition(strSanctionFileSpec))
			{
	
				// The output goes to the temp folder under the source's base name with an .xml
				// extension; for example a source named Depo.mdb becomes <temp>\Depo.xml, and a
				// base name already ending in a dot only gets "xml" appended.
				strConvertFileSpec = Path.GetTempPath();
				if (!strConvertFileSpec.EndsWith("\\"))
					strConvertFileSpec += "\\";
				strConvertFileSpec += Path.GetFileNameWithoutExtension(strSanctionFileSpec);
				if (!strConvertFileSpec.EndsWith("."))
					strConvertFileSpec += ".";
				strConvertFileSpec += "xml";
				SetRegistrationStatus("Saving " + Path.GetFileName(strConvertFileSpec).ToLower());

				if (sanctionMdb.XmlDeposition.Save(strConvertFileSpec))
				{
					// Page/line bounds on the transcript are refreshed from the converted XML; a
					// failure here is ignored and the conversion still counts as done.
					if (cxTranscript != null)
					{
						try
						{
							cxTranscript.FirstPGLN = sanctionMdb.XmlDeposition.GetFirstPGLN();
							cxTranscript.LastPGLN  = sanctionMdb.XmlDeposition.GetLastPGLN();
						}
						catch
						{
						}
					}
					bConvertFileSpec = true;
				}
			}				
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"ConvertSanctionMdb", m_errFormatter.Message(EF_CONVERT_SANCTION_EX, strSanctionFileSpec), ex);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
			// The in-memory deposition is cleared and closed whether or not the save worked; only
			// the saved file is kept.
			if (sanctionMdb != null && sanctionMdb.XmlDeposition != null)
			{
				sanctionMdb.XmlDeposition.Clear();
				sanctionMdb.XmlDeposition.Close();
			}
		}
		// An empty string signals failure to both callers.
		return (bConvertFileSpec ? strConvertFileSpec : "");
	}
#endregion

	//===============================================================================
	// Member Functions - Private
	//===============================================================================
#region Member Functions - Private

	/// <summary>Set the relative path and check the target path of the L1 record.</summary>
	/// <returns>Value of type bool.</returns> 
	/// <remarks> Used in DataPrep when reviewing and editing the source folder.</remarks>
	private bool SetLocation(COCSourceFolder sourceFolder, CCxL1Record cxL1Record)
	{
		// Depositions skip both steps and keep whatever path the record already has; for other
		// media the relative path must be set before the target path is checked.
		if (cxL1Record.MediaType != EOCMediaTypes.Deposition)
		{
			if (!SetRelativePath(sourceFolder, cxL1Record))
				return false;
			if (!CheckTargetPath(sourceFolder, cxL1Record))
				return false;
		}
		return true;
	}

	/// <summary> Check to see that the relative title does not already exist.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool CheckTargetPath(COCSourceFolder sourceFolder, CCxL1Record cxL1Record)
	{
		COCSourceFolder caseFolder = new COCSourceFolder();
		string strBasePath = "";
		string strTestTarget = "";
		string strRetval = "";
		string strNewTarget = "";
		string strLast = "";
		bool bMismatch = false;
		bool bTargetOk = true;
		int iNumber = 1;
		int iPosition = 0;

		// Document and audio-visual folders already under the case path for their media type are
		// registered in place and need no check; those outside it fall through to the multipage
		// check, and other source types are not checked.
		switch(sourceFolder.SourceType)
		{
            case EOCSourceTypes.Document:
			case EOCSourceTypes.AudioVisual:
				strBasePath = Database.GetCasePath(cxL1Record.MediaType);
				if (strBasePath.EndsWith("\\"))
					strBasePath = strBasePath.Substring(0, strBasePath.Length - 1);
				if (!sourceFolder.FullPath.ToLower().StartsWith(strBasePath.ToLower()))
					goto case EOCSourceTypes.MultiPage;
				break;
			case EOCSourceTypes.MultiPage:
				// The candidate target is the record's folder as built from its current relative
				// path.
				strTestTarget = Database.GetFolderSpec(cxL1Record);
				caseFolder.Initialize(strTestTarget);
				// The loop stops at the first candidate that does not exist or exists but holds no
				// files, so an empty existing folder is reused.
				while (Directory.Exists(caseFolder.FullPath))
				{
					if (caseFolder.GetFiles(true) == 0)
						break;
					// On the first conflict the target is split once into its parent path, with
					// trailing backslash, and its last segment.
					if (strNewTarget.Length == 0)
					{
						strNewTarget = strTestTarget;
						while (strNewTarget.EndsWith("\\"))
							strNewTarget = strNewTarget.Substring(0, strNewTarget.Length - 1);
						if ((iPosition = strNewTarget.LastIndexOf("\\")) >= 0)
						{
							strLast = strNewTarget.Substring(iPosition + 1);
							strNewTarget = strNewTarget.Substring(0, iPosition + 1);
						}
					}
					// Candidates put a counter before the last segment: a taken target
					// C:\Case\Docs\Box1 is tried next as C:\Case\Docs\_1_Box1, then _2_Box1, and
					// so on.
					if (strNewTarget.EndsWith("\\"))
						strTestTarget = string.Format("{0}_{1}_{2}", strNewTarget, iNumber, strLast);
					else
						strTestTarget = string.Format("{0}\\_{1}_{2}", strNewTarget, iNumber, strLast);
					caseFolder.Initialize(strTestTarget);
					bMismatch = true;
                    // After 1000 candidates the check gives up and returns false, which makes
                    // AddL1Record delete the record.
                    if (++iNumber > 1000)
					{
						bTargetOk = false;
						break;
					}
				}
				if (bTargetOk)
				{
					// The relative path is recomputed only when a renamed candidate was chosen,
					// and is kept ending in a backslash.
					if (bMismatch)
					{
						strBasePath = Database.GetCasePath(cxL1Record.MediaType);
						caseFolder.Initialize(strTestTarget);
						caseFolder.GetRelativePath(strBasePath, ref strRetval);
						cxL1Record.RelativePath = strRetval;
						if (cxL1Record.RelativePath.Length > 0)
						{
							if (!cxL1Record.RelativePath.EndsWith("\\"))
								cxL1Record.RelativePath += "\\";
						}
					}
				}
				break;
		}
		return bTargetOk;
	}

	/// <summary> Separate a group of source files by media type.
	/// </summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool SeparateSource(COCSourceFolder sourceFolder, COCSourceFolders fileFolders,EOCSourceTypes eSourceType, bool bClear)
	{
		COCSourceFolders separateFolders = null;
		COCSourceFolder  newFolder = null;
		COCSourceFiles   filesToRemove = null;
		COCSourceFiles	 separatedFiles = null;
		COCSourceType	 sourceType = null;
		EOCMediaTypes	 eMediaType = EOCMediaTypes.Unknown;
		int				 iSourceOrder = 0;
		bool			 bAppendTo = false;

		// A null folder, file list or subfolder list is a failure; a folder with no files succeeds
		// with nothing to do.
		if (sourceFolder == null)
			return false;
		if (sourceFolder.Files == null)
			return false;
		if (sourceFolder.SubFolders == null)
			return false;
		if (sourceFolder.Files.Count == 0)
			return true;
		// A source type without a media type cannot be separated.
		if ((eMediaType = Database.SourceTypes.GetMediaType(eSourceType)) == EOCMediaTypes.Unknown)
			return false;	
		try
		{
			// A single file that is not multipage is not moved: the folder keeps it and takes the
			// type if it matches, otherwise the folder is emptied and marked unknown.
			if ((sourceFolder.Files.Count == 1) && (eSourceType != EOCSourceTypes.MultiPage))
			{
				if (Database.SourceTypes.CheckFile(sourceFolder.Files[0].Name, eSourceType) != null)
				{
					sourceFolder.SourceType = eSourceType;
					sourceFolder.MediaType = eMediaType;
				}
				else
				{
					sourceFolder.Files.Clear();
					sourceFolder.SourceType = EOCSourceTypes.Unknown;
					sourceFolder.MediaType = EOCMediaTypes.Unknown;
				}
				return true;
			}
			// Without a target list, new folders become subfolders of the source folder.
			if (fileFolders == null)
				fileFolders = sourceFolder.SubFolders;
			// When the target list already has folders, the new ones are inserted at the front in
			// file order (positions 0, 1, …); otherwise they are appended.
			bAppendTo = (fileFolders.Count > 0);
			filesToRemove = new COCSourceFiles();
			separatedFiles = new COCSourceFiles();
			separateFolders = new COCSourceFolders();
			foreach(COCSourceFile sourceFile in sourceFolder.Files)
			{
				// Files of no known type are marked for removal; files of another known type stay
				// in the source folder.
				if ((sourceType = Database.SourceTypes.FindFromFilename(sourceFile.Name, m_registerSettings)) == null)
				{
					filesToRemove.Add(sourceFile);
					continue;
				}
				else if (sourceType.SourceType == eSourceType)
				{
	                // Each matching file gets its own folder with the same path as the source
	                // folder.
	                newFolder = new COCSourceFolder(sourceFolder.FullPath);
					newFolder.SourceType = eSourceType;
					newFolder.MediaType = eMediaType;
					newFolder.Files.Add(sourceFile);
					if (bAppendTo)
						fileFolders.Insert(newFolder, iSourceOrder);
					else
						fileFolders.Add(newFolder);
					separatedFiles.Add(sourceFile);
					iSourceOrder++;
					// A deposition folder loads its XML now; if that fails it stays in the list
					// but gets no AppendName and is not used to remove video files.
					if (newFolder.SourceType == EOCSourceTypes.Deposition)
					{
						if (GetDepoVideos(newFolder) == false)
							continue;
						separateFolders.Add(newFolder);
					}
					// The counter was already incremented, so the first separated file gets a
					// suffix such as "_Deposition_1"; SetL1ID appends it to the media ID.
					newFolder.AppendName = "_" + sourceType.SourceType.ToString() + "_" + iSourceOrder.ToString();
				}
			}
			// With bClear every file leaves the source folder; otherwise only unknown files,
			// separated files and the videos named by each deposition are removed.
			if (bClear)
				sourceFolder.Files.Clear();
			else
			{
				if (filesToRemove.Count > 0 )
				{
					foreach(COCSourceFile sourceFile in filesToRemove)
					{
						sourceFolder.Files.Remove(sourceFile);
					}
					filesToRemove.Clear();
				}
				if (separatedFiles.Count > 0)
				{
					foreach(COCSourceFile sourceFile in separatedFiles)
					{
						sourceFolder.Files.Remove(sourceFile);
					}
					separatedFiles.Clear();
				}
				if (separateFolders.Count > 0)
				{
					foreach(COCSourceFolder srcFolder in separateFolders)
					{
						// Videos listed in a deposition's XML are taken out so they are not
						// registered a second time as plain files.
						RemoveDepoVideos(srcFolder, sourceFolder);
					}
					separateFolders.Clear();
				}
			}
			if (filesToRemove != null)
				filesToRemove.Clear();
			if (separatedFiles != null)
				separatedFiles.Clear();
			if (separateFolders != null)
				separateFolders.Clear();
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"SeparateSource", m_errFormatter.Message(EF_SEPARATE_SOURCE_EX, eSourceType, sourceFolder.FullPath), ex);
		}
		// True is returned even after an exception has been reported.
		return true;
	}

	/// <summary>Executes the registration in a seperate thread.</summary>
	/// <returns>void</returns>
	private void RegisterThreadProc()
	{
		// Runs on the worker thread and reads the fields that Register set before starting it.
		if (PrepareToRegister(m_registerFolder, m_eSourceType))
		{
			if ((m_registerFolder != null) && (!m_bCancelRegistration))
			{
				CFRegisterStatus wndStatus = m_wndRegisterStatus;
				if ((wndStatus != null) && (!wndStatus.IsDisposed))
					wndStatus.TotalRequested = m_registerFolder.GetTotalFolders(true);
				AddSource(m_registerFolder);
			}
			CFRegisterStatus wndFinished = m_wndRegisterStatus;
			// Finished is set only when the user has not cancelled; a cancelled dialog has already
			// closed.
			if ((wndFinished != null) && (!m_bCancelRegistration))
			{
				wndFinished.Finished = true;
				SetRegistrationStatus("Registration complete");
			}
		}
		else if ((m_wndRegisterStatus != null) && (!m_bCancelRegistration))
		{
			m_wndRegisterStatus.Finished = true;			
			SetRegistrationStatus("Registration canceled");
		}
	}

	/// <summary> Sets the name of the first image or video file
	/// in the media list.</summary>
	/// <returns>Return the value of type bool.</returns> 
	private bool SetFirstFilename(COCSourceFolder sourceFolder,
        CCxL1Record cxL1Record)
	{
        // Child count and first file name come straight from the folder's list; the method reports
        // success in every case.
        cxL1Record.ChildCount = sourceFolder.Files.Count;
        if ((sourceFolder.Files != null) && (sourceFolder.Files.Count > 0))
            cxL1Record.Filename = sourceFolder.Files[0].Name;

		return true;
	}

	/// <summary> Split the media file specified in the source folder to
	/// slide files in the target folder.</summary>
	/// <returns>Returns the value of bool.</returns> 
	private bool SplitMultiPageSource(COCSourceFolder sourceFolder,
		CCxL1Record cxL1Record)
	{
		string	strMediaSpec = "";
		string	strTargetFolder = "";
		bool	bRetval = false;

		try
		{
			// Only a multipage folder with exactly one file has something to split; otherwise the
			// method returns false.
			if ((sourceFolder.SourceType == EOCSourceTypes.MultiPage) &&
				(sourceFolder.Files.Count == 1))
			{
				strMediaSpec = sourceFolder.Files[0].FullPath;
			}
			// The target folder is built from the relative path set earlier by SetRelativePath and
			// AppendMultiPageFolder.
			strTargetFolder = m_caseDatabase.GetFolderSpec(cxL1Record);
			if ((strMediaSpec.Length > 0) && (strTargetFolder.Length > 0))
			{
				// Kept in a field so the UI thread in Register can set Cancelled on it while the
				// split runs.
				m_sourceSplitter = new COCSourceSplitter();
				Database.SetHandlers(m_sourceSplitter.SysEventTrigger);
				m_sourceSplitter.StatusChangeEvent += new StatusChangeHandler(OnStatusChange);
				m_sourceSplitter.RegisterSettings = RegisterSettings;
				m_sourceSplitter.StatusWnd = StatusWnd;
				SetRegistrationStatus("Splitting " + strMediaSpec);
				Cursor.Current = Cursors.WaitCursor;
				// Success needs a completed split, no cancel and at least one page file.
				if (m_sourceSplitter.Split(strMediaSpec, 
					strTargetFolder) && (!m_bCancelRegistration) &&
					(m_sourceSplitter.PageFileSpecs.Count > 0))
				{
					cxL1Record.ChildCount = m_sourceSplitter.PageFileSpecs.Count;
					cxL1Record.Filename = Path.GetFileName(m_sourceSplitter.PageFileSpecs[0].ToString());
					// The source folder is pointed at the target folder and refilled with the page
					// files; AddSource then finds each page already at its target, which
					// CopySourceFiles treats as copied.
					sourceFolder.Files.Clear();
					sourceFolder.Initialize(strTargetFolder);
					// Sorting is switched off while the pages are added, then done once if it was
					// on before.
					bool bKeepSorted = sourceFolder.Files.KeepSorted;
					sourceFolder.Files.KeepSorted = false;
					foreach(string outputFileSpec in m_sourceSplitter.PageFileSpecs)
					{
						sourceFolder.Files.Add(new COCSourceFile(outputFileSpec));
					}
					sourceFolder.Files.KeepSorted = bKeepSorted;
					if (bKeepSorted)
						sourceFolder.Files.Sort();
					bRetval = true;
				}
			}
		}
		catch (Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"SplitMultiPageSource", m_errFormatter.Message(EF_SPLIT_MULTIPAGE_SOURCE_EX, sourceFolder.Files[0].FullPath), ex);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
			if (m_sourceSplitter != null)
				m_sourceSplitter.Cancelled = m_bCancelRegistration;
			m_sourceSplitter = null;
		}
		return bRetval;
	}

	/// <summary> Prepare to register the files in the source files.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool PrepareToRegister(COCSourceFolder sourceFolder, EOCSourceTypes eSourceType)
	{
		COCSourceType			sourceType = null;
		COCSourceFiles			sourceFolderFiles = null;
		COCSourceFolder			newFolder = null;
		string					strNewFolder = "";
		bool					bPrepared = false;
		
		try
		{
			// For a folder not selected as a whole, each file whose type is not single-file moves
			// into its own subfolder named after the file (D:\In\Report.ext goes to D:\In\Report),
			// and files of no known type are dropped.
			if (!sourceFolder.SelectedForRegistration && (sourceFolder.Files.Count > 0))
			{
				sourceFolderFiles = new COCSourceFiles();
				foreach(COCSourceFile sourceFile in sourceFolder.Files)
				{
					if ((sourceType = m_caseDatabase.SourceTypes.FindFromFilename(sourceFile.FullPath, m_registerSettings)) != null)
					{
						if (sourceType.SingleFile == false)
						{
							strNewFolder = Path.Combine(sourceFolder.FullPath, Path.GetFileNameWithoutExtension(sourceFile.FullPath));
							newFolder = new COCSourceFolder(strNewFolder);
							newFolder.Files.Add(sourceFile);
							sourceFolder.SubFolders.Add(newFolder);
							sourceFolderFiles.Add(sourceFile);
						}
					}
					else
					{
						sourceFolderFiles.Add(sourceFile);
					}
				}
				// Removal waits until after the loop, since the list cannot change during the
				// foreach.
				foreach(COCSourceFile sourceFile in sourceFolderFiles)
				{
					sourceFolder.Files.Remove(sourceFile);
				}
			}
			// Prepares the whole tree; its result is the return value unless the Bates check below
			// turns it to false.
			bPrepared = PrepareSourceFolder(sourceFolder, eSourceType);

            // Check for duplicate bates
            if (m_registerSettings.FilenamesAreBates && m_registerSettings.WarnOnDupeBates)
            {
                var batchFilenames = sourceFolder.GetAllFilenames()
                    .Where(f => !f.ToLower().EndsWith(".pdf"))
                    .Select(f => Path.GetFileNameWithoutExtension(f));
                // Only the values of the returned map are used: the Bates numbers already in the
                // case database.
                var duplicateBates = m_caseDatabase.GetBatesNumbersByL2ID(batchFilenames).Values;

                if (duplicateBates.Any())
                {
                    var message = "The following {0} already assigned: {1}" +
                        "If you continue, the Bates Numbers may be duplicated in the case database. " +
                        "Would you like to continue registering?";

                    // At most five quoted numbers are listed, followed by a count of the rest:
                    // with seven duplicates, five are shown and then ", and 2 more."
                    message = string.Format(message,
                        (duplicateBates.Count() > 1 ? "Bates Numbers are" : "Bates Number is"),
                        Environment.NewLine + Environment.NewLine +
                            string.Join(", ",
                                duplicateBates.Take(Math.Min(duplicateBates.Count(), 5))
                                .Select(b => "\"" + b + "\"")
                                .ToArray()) +
                            (duplicateBates.Count() > 5 ? 
                                string.Format(", and {0:n0} more.", duplicateBates.Count() - 5) : 
                                "") +
                            Environment.NewLine + Environment.NewLine);

                    // The message box is shown from the worker thread while the status dialog
                    // stays open.
                    var selection = MessageBox.Show(message,
                        "Duplicate Bates Numbers",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning);

                    // Any answer but OK fails the preparation, and RegisterThreadProc then reports
                    // the registration as canceled.
                    if (selection != DialogResult.OK)
                        bPrepared = false;
                }
            }
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"PrepareToRegister", m_errFormatter.Message(EF_PREPARE_TO_REGISTER_EX), ex);
		}
		return bPrepared;
	}

	/// <summary> Called prepare source folder and determine the type of images,
	/// video,depositions, multipages.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool PrepareSourceFolder(COCSourceFolder sourceFolder, EOCSourceTypes eSourceType)
	{
		COCSourceType	sourceType = null;
		bool			bPrepared = false;

		try
		{
			// Subfolders are prepared before the folder's own files, so any subfolders that
			// GroupSource or SeparateSource add to this folder afterwards are not prepared again.
			foreach(COCSourceFolder subFolder in sourceFolder.SubFolders)
			{
				// On cancel the walk stops and still reports success.
				if (!m_bCancelRegistration)
					PrepareSourceFolder(subFolder, eSourceType);
				else
					return true;
			}
			SetRegistrationStatus("Preparing " + sourceFolder.FullPath.ToLower());
			// For mixed or unknown input, several files are grouped by detected type; a single
			// file is typed directly, except a multipage file, which moves into its own subfolder
			// and leaves the parent empty.
			if ((eSourceType == EOCSourceTypes.Mixed) || (eSourceType == EOCSourceTypes.Unknown))
			{
				if (sourceFolder.Files.Count > 1)
					GroupSource(sourceFolder);
				else if (sourceFolder.Files.Count == 1)
				{
					if ((sourceType = Database.SourceTypes.FindFromFilename(sourceFolder.Files[0].Name, m_registerSettings)) != null)
					{
						if (sourceType.SourceType == EOCSourceTypes.MultiPage)
							SeparateSource(sourceFolder, null, sourceType.SourceType, true);
						else
						{
							sourceFolder.SourceType = sourceType.SourceType;
							sourceFolder.MediaType = sourceType.MediaType;
						}
					}
					else
					{
						sourceFolder.SourceType = EOCSourceTypes.Unknown;
						sourceFolder.MediaType = EOCMediaTypes.Unknown;
						sourceFolder.Files.Clear();
					}
				}
			}
			else if ((eSourceType == EOCSourceTypes.Deposition) || (eSourceType == EOCSourceTypes.MultiPage))
			{
				SeparateSource(sourceFolder, null, eSourceType, true);
			}
			else
			{
				sourceFolder.SourceType = eSourceType;
				sourceFolder.MediaType = Database.SourceTypes.GetMediaType(eSourceType);
			}
			bPrepared = true;
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"PrepareSourceFolder", m_errFormatter.Message(EF_PREPARE_SOURCE_FOLDER_EX, sourceFolder.FullPath), ex);
		}
		return bPrepared;
	}

	/// <summary> Sort the file types if the source folder contains
	/// multiple types of source folders.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool GroupSource(COCSourceFolder sourceFolder)
	{
		COCSourceType	 sourceType = null;
		COCSourceFolders separatedFolders = null;
		COCSourceFolder	 separatedFolder = null;
		bool			 bRetval = false;
		int				 i;

		try
		{
			if (m_bCancelRegistration)
				return true;
			SetRegistrationStatus("Grouping source files ...");
			separatedFolders = new COCSourceFolders();
			// Depositions are separated first, into the group list, and their video files are
			// removed from this folder before grouping the rest.
			SeparateSource(sourceFolder, separatedFolders, EOCSourceTypes.Deposition, false);
			foreach(COCSourceFile sourceFile in sourceFolder.Files)
			{
				sourceType = Database.SourceTypes.FindFromFilename(sourceFile.Name, m_registerSettings);
				if (sourceType != null)
				{
					// Depositions were handled above; each multipage file starts a new group of
					// its own; other files join the current group if the type matches, or an
					// existing group of that type.
					switch(sourceType.SourceType)
					{
						case EOCSourceTypes.Deposition:
							continue;
						case EOCSourceTypes.MultiPage:
							separatedFolder = null;
							break;
						default:
							if (separatedFolder == null || separatedFolder.SourceType != sourceType.SourceType)
								separatedFolder = separatedFolders.Find(sourceType.SourceType);
							break;
					}
					if (separatedFolder == null)
					{
						separatedFolder = new COCSourceFolder(sourceFolder.FullPath);
						// Sorting is off while a group fills and is done once afterwards.
						separatedFolder.Files.KeepSorted = false;
						separatedFolder.SourceType = sourceType.SourceType;
						separatedFolder.MediaType = sourceType.MediaType;
						separatedFolders.Add(separatedFolder);
					}
					separatedFolder.Files.Add(sourceFile);
				}
			}
			foreach(COCSourceFolder srcFolder in separatedFolders)
			{
				srcFolder.Files.KeepSorted = true;
				srcFolder.Files.Sort();
			}
			sourceFolder.Files.Clear();
			sourceFolder.Files.KeepSorted = false;
			// A single group folds back into this folder, which takes the group's files, types and
			// Owner1, so a lone deposition keeps its XML here.
			if (separatedFolders.Count == 1)
			{
				foreach(COCSourceFile sourceFile in separatedFolders[0].Files)
				{
					sourceFolder.Files.Add(sourceFile);
				}
				sourceFolder.SourceType = separatedFolders[0].SourceType;
				sourceFolder.MediaType = separatedFolders[0].MediaType;
				sourceFolder.Owner1 = separatedFolders[0].Owner1;
				separatedFolders[0].Files.Clear();
			}
			else if (separatedFolders.Count > 1)
			{
				for(i = 0; i < separatedFolders.Count; i++)
				{
					sourceFolder.SubFolders.Insert(separatedFolders[i], i);
					if (separatedFolders[i].AppendName.Length == 0)
						separatedFolders[i].AppendName = "_" + separatedFolders[i].MediaType.ToString();
				}
				sourceFolder.SourceType = EOCSourceTypes.Unknown;
				sourceFolder.MediaType = EOCMediaTypes.Unknown;
			}
			sourceFolder.Files.KeepSorted = true;
			sourceFolder.Files.Sort();
			bRetval = true;
			// Only the temporary list is cleared; the groups stay referenced as subfolders.
			if (separatedFolders != null)
				separatedFolders.Clear();
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"GroupSource", m_errFormatter.Message(EF_GROUP_SOURCE_EX), ex);
		}
		return bRetval;
	}

	/// <summary> Create and initialize the L1 record for the specified folder</summary>
	/// <returns>Returns the created L1 record.</returns>
	private CCxL1Record AddL1Record(COCSourceFolder sourceFolder)
	{
		CCxL1Record				cxL1 = null;
		COCXmlDeposition		xmlDeposition = null;
		bool					bSuccess = false;

		try
		{
			EOCSourceTypes eSrcType = sourceFolder.SourceType;
			// A deposition whose XML is not yet loaded loads it now; failure returns null before
			// any record is created.
			if (eSrcType == EOCSourceTypes.Deposition &&
				sourceFolder.Owner1 == null && !GetDepoVideos(sourceFolder))
			    return null;

			if ((cxL1 = Database.CreateL1Record(sourceFolder.MediaType)) == null)
				return null;
			// A placeholder ID; SetL1ID replaces it with a name-based ID, or puts this value back
			// if that fails.
			cxL1.MediaId = Guid.NewGuid().ToString();
			cxL1.RegisteredFrom = sourceFolder.FullPath;
			if (sourceFolder.SourceType == EOCSourceTypes.Deposition &&
				sourceFolder.Owner1 != null)
			{
				xmlDeposition = (COCXmlDeposition)sourceFolder.Owner1;
				cxL1.Name = xmlDeposition.GetCaseName();
			}
			else
				cxL1.Name = SplitName(sourceFolder);
			// The record is stored before the steps below, so any failure or exception after this
			// point must delete it, which happens after the catch.
			Database.CxL1Records.Add(cxL1);
			// The body runs at most once: every path either breaks or sets bSuccess, so the loop
			// serves as a block to leave early.
			while (!bSuccess && cxL1 != null)
			{
				// The location is set before a multipage split, since the split writes into the
				// folder built from the record's relative path.
				if (!SetLocation(sourceFolder, cxL1))
					break;
				else if (sourceFolder.SourceType == EOCSourceTypes.MultiPage)
				{
					if (!SplitMultiPageSource(sourceFolder, cxL1))
						break;
				}
				else
				{
					if (!SetFirstFilename(sourceFolder, cxL1))
						break;
				}
				Database.CxL1Records.Update(cxL1);
				if (!SetL1ID(cxL1, sourceFolder))
					break;
				else
					bSuccess = true;
			}
		}
		catch (Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"AddL1Record", m_errFormatter.Message(EF_ADD_L1_FROM_FOLDER_EX, sourceFolder.FullPath), ex);
		}
		// Any failure or exception deletes the stored record; errors from the delete are ignored
		// and null is returned.
		if (cxL1 != null && !bSuccess)
		{
			try
			{
				Database.CxL1Records.Delete(cxL1);
			}
			catch
			{
			}
			cxL1 = null;
		}
		return cxL1;
	}

	/// <summary> Create a registration L2 record for the specified source file.</summary>
	/// <returns>Return the created L2 record.</returns> 
	private CCxL2Record CreateL2Record(CCxL1Record cxL1Record, COCSourceFile sourceFile)
	{
		CCxL2Record		cxL2Record = null;
		string		    strExtension = null;

		try
		{
			cxL2Record = new CCxL2Record(cxL1Record);
			cxL2Record.L1ID = cxL1Record.AutoId;	
			cxL2Record.Filename = sourceFile.Name;
			// Display order follows the L1 record's existing L2 records, and the barcode starts
			// equal to it until AddSource sets the real one.
			cxL2Record.DisplayOrder = cxL1Record.CxL2Records.GetNextDisplayOrder();
	        cxL2Record.BarcodeId = cxL2Record.DisplayOrder;
            // The L2 media type is the L2Type defined for the L1 media type.
            cxL2Record.MediaType = Database.GetMediaType(cxL1Record.MediaType).L2Type;
            if (cxL1Record.MediaType == EOCMediaTypes.Document)
			{
				strExtension = Path.GetExtension(cxL2Record.Filename);
				strExtension = strExtension.ToLower();
				// PDF and TIFF documents are flagged as scanned.
				if (strExtension.EndsWith(".pdf") || strExtension.EndsWith(".tif") || strExtension.EndsWith(".tiff"))
					cxL2Record.Flags |= (long)EOCL2Flags.Scanned;
                // With Bates filenames, a non-PDF document takes its file name without extension
                // as its Bates number.
                if (m_registerSettings.FilenamesAreBates && !strExtension.EndsWith(".pdf"))
                    cxL2Record.BatesNumber = sourceFile.NameWithoutExtension;
				// Settings that are neither RGB nor monochrome add no color flag.
				if (m_registerSettings.PdfSplitterColors == EPdfSplitterColors.RGB)
					cxL2Record.Flags |= (long)EOCL2Flags.ForceColor;
				else if (m_registerSettings.PdfSplitterColors == EPdfSplitterColors.Monochrome)
					cxL2Record.Flags |= (long)EOCL2Flags.ForceBW;
			}
			return cxL2Record;
		}
		catch (Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"CreateL2Record", m_errFormatter.Message(EF_CREATE_L2_EX, sourceFile.FullPath), ex);
			return null;
		}
	}

	/// <summary>Copy the source file to the path defined in the specified L1 record.
	/// When the bOverwrite flag is true,  The file is overwritten. Here for compatibility with
	/// existing imports.</summary>
	/// <returns>Value of type bool.</returns>
	private bool CopySourceFiles(CCxL1Record cxL1Record, 
		COCSourceFile sourceFile, bool bOverwrite, string strTargetName)
	{
		string strTargetSpec = "";
		string strTargetFolder = "";
		string strSourceFile = "";
		bool   bCopySuccess = false;
		bool   bBackup = true;

		try
		{
			// A missing deposition video counts as success, since the XML may list videos that are
			// not present.
			if (cxL1Record.MediaType == EOCMediaTypes.Deposition && !File.Exists(sourceFile.FullPath))
				return true;
			// An empty target name means the source file keeps its name in the case.
			if (strTargetName != null && strTargetName.Length > 0)
				strTargetSpec = Database.GetFileSpec(cxL1Record, strTargetName);
			else
				strTargetSpec = Database.GetFileSpec(cxL1Record, sourceFile.Name);
			strTargetFolder = Path.GetDirectoryName(strTargetSpec);
			if ((strTargetFolder != null) && (strTargetFolder.Length > 0))
			{
				if (!Directory.Exists(strTargetFolder))
					Directory.CreateDirectory(strTargetFolder);
			}
			if (File.Exists(strTargetSpec))
			{
				// A target that is the source file itself (compared without case) is already in
				// place and counts as copied; this is how files registered in place and split
				// pages pass.
				if (string.Compare(strTargetSpec, sourceFile.FullPath, true) == 0)
					return true;
				// With bOverwrite the existing target is deleted first; if that delete fails, the
				// copy in ShellTransfer fails because File.Copy is called without overwrite.
				if (bOverwrite)
					try
					{
						File.Delete(strTargetSpec);
					}
					catch
					{
					}
				else
					return true;
			}
			if (!File.Exists(sourceFile.FullPath))
			{
				if (cxL1Record.MediaType == EOCMediaTypes.Deposition)
					return true;
				Database.SysEventTrigger.FireError(this, 
					"CopySourceFiles", m_errFormatter.Message(EF_COPY_SOURCE_FILES_NOT_FOUND, sourceFile.FullPath));
				return false;
			}
			strTargetFolder = m_caseDatabase.GetCasePath(cxL1Record).ToLower();
			bBackup = true;
			// Passing true makes ShellTransfer copy, so the source file is kept.
			bCopySuccess = ShellTransfer(sourceFile.FullPath, strTargetSpec, bBackup);
			if (bCopySuccess)
				File.SetAttributes(strTargetSpec, FileAttributes.Normal);
			return bCopySuccess;
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"CopySourceFiles", m_errFormatter.Message(EF_COPY_SOURCE_FILES_EX, sourceFile.FullPath, strTargetSpec), ex);
			return false;
		}
	}

	/// <summary> Copy the source files from the source folder to the target folder.
	/// When the bOverwrite flag is true, any file in the target folder with the same name is overwritten.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool CopySourceFiles(CCxL1Record cxL1Record, COCSourceFile sourceFile, bool bOverwrite)
	{
		// An empty target name makes the copy keep the source file name.
		return CopySourceFiles(cxL1Record, sourceFile, bOverwrite, "");
	}

	/// <summary>Show the registration status dialog box while
	/// executing the registration.</summary>
	/// <returns>void</returns>
	private void ShowRegisterStatus(string strTitle, long lMaximum)
	{
		// Each registration starts uncancelled.
		m_bCancelRegistration = false;
		try
		{
			m_wndRegisterStatus = new CFRegisterStatus(strTitle);
			// A starting maximum only; RegisterThreadProc replaces it with the folder count.
			m_wndRegisterStatus.TotalRequested = lMaximum;
			// The thread's calls reach the dialog through Invoke, which waits for its window until ShowDialog runs
			IntPtr hWndStatus = m_wndRegisterStatus.Handle;
		}
		catch
		{
			// If the dialog cannot be built, registration runs without one and status calls do
			// nothing.
			m_wndRegisterStatus = null;
		}
	}

	/// <summary>Updates the status and date/time in the registration status dialog box.</summary>
	/// <returns>void</returns>
	private void SetRegistrationStatus(string strStatus)
	{
		try
		{
			// Called from both threads; any error is swallowed so status display cannot stop a
			// registration.
			if ((m_wndRegisterStatus != null) && (!m_wndRegisterStatus.IsDisposed))
			{
				m_wndRegisterStatus.Status = strStatus;
			}
		}
		catch
		{
		}
	}

	/// <summary>Increments the file/folder value in the registration status dialog box.</summary>
	/// <returns>void</returns>
	private void StepProgressCompleted()
	{
		try
		{
			if ((m_wndRegisterStatus != null) && (!m_wndRegisterStatus.IsDisposed))
			{
				// Read, add one, write back, so each call moves progress by exactly one.
				m_wndRegisterStatus.TotalComplete = m_wndRegisterStatus.TotalComplete + 1L;
			}
		}
		catch
		{
		}
	}

	/// <summary>Perform a copy/move of the specified file.</summary>
	/// <returns>value of type bool.</returns>
	private bool ShellTransfer(string strSource, string strTarget, bool bCopy)
	{
		string strFolder = "";
		bool bRetval = false;

		try
		{
			// A missing target folder is created; a failure there is ignored and surfaces as a
			// failed copy or move.
			strFolder = Path.GetDirectoryName(strTarget);
			if (strFolder.Length > 0)
			{
				if (!Directory.Exists(strFolder))
					try
					{
						Directory.CreateDirectory(strFolder);
					}
					catch
					{
					}
			}
			// File.Copy and File.Move are called without overwrite, so an existing target makes
			// them throw, and the catch returns false.
			if (bCopy)
				File.Copy(strSource, strTarget);
			else
				File.Move(strSource, strTarget);
			bRetval = true;
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"ShellTransfer", m_errFormatter.Message(EF_SHELL_TRANSFER_EX, strSource, strTarget), ex);
		}
		return bRetval;	
	}

	/// <summary> Adjust the L1 ID if it already exists in the database</summary>
	/// <returns>Return the value of type bool.</returns>
	private bool SetL1ID(CCxL1Record cxL1Record, COCSourceFolder sourceFolder)
	{
		COCXmlDeposition	xmlDeposition = null;
		int					iCode = 0;
		int					iNumber = 1;
		string				strFormattedId = cxL1Record.MediaId;
		string				strSuffix = "";
		string				strL1Id = "";
		bool				bGood = false;
		bool				bUpdated = false;

		// Depositions take their ID from the XML ID, else the case name, else the deponent name
		// plus the date with dashes removed, and without a deponent name from the XML file name.
		if (sourceFolder.SourceType == EOCSourceTypes.Deposition)
		{
			if ((xmlDeposition = (COCXmlDeposition)sourceFolder.Owner1) != null)
			{
				if (xmlDeposition.ID.Length > 0)
					cxL1Record.MediaId = xmlDeposition.ID;
				else if (xmlDeposition.DeponentName.Length > 0)
				{
					cxL1Record.MediaId = xmlDeposition.GetCaseName();
					if (cxL1Record.MediaId.Length == 0)
					{
						cxL1Record.MediaId = xmlDeposition.GetDeponentName(true);
						if (xmlDeposition.Date.Length > 0)
						{
							cxL1Record.MediaId += " ";
							cxL1Record.MediaId += xmlDeposition.Date.Replace("-", "");
						}
					}
				}
				else
					cxL1Record.MediaId = Path.GetFileNameWithoutExtension(xmlDeposition.FileSpec);
			}
		}
		else
		{
			// Other folders use ExtractedId from SplitName, else the folder name, plus AppendName
			// for non-multipage folders, so Box1 with "_Document" gives Box1_Document.
			if (sourceFolder.ExtractedId.Length > 0)
				cxL1Record.MediaId =  sourceFolder.ExtractedId;
			else
				cxL1Record.MediaId = sourceFolder.Name;
			if (sourceFolder.SourceType != EOCSourceTypes.MultiPage)
			{
				if (sourceFolder.AppendName.Length > 0)
					cxL1Record.MediaId += sourceFolder.AppendName;
			}
		}
		// Formatting for the media type comes before the uniqueness check, and the formatted ID
		// becomes the base for renamed candidates.
		cxL1Record.MediaId = Database.FormatL1ID(cxL1Record.MediaId, cxL1Record.MediaType);
		strL1Id = cxL1Record.MediaId;
		while(!bGood)
		{
			if (m_bCancelRegistration)
				break;
			// UpdateID returns 0 when the ID was stored, a negative value for an error that stops
			// the loop, and a positive value for a conflict that tries another ID.
			if ((iCode = Database.CxL1Records.UpdateID(cxL1Record)) == 0)
				bGood = true;
			else if (iCode < 0)
				break;
			else
			{
				// Conflicting IDs are retried as "_1_<id>", "_2_<id>" and so on, formatted with
				// the unknown media type; a cancel or the 1000th try ends the loop.
				strSuffix = string.Format("_{0}_{1}", iNumber, strL1Id);
				cxL1Record.MediaId = Database.FormatL1ID(strSuffix, EOCMediaTypes.Unknown);
				bUpdated = true;
				if (++iNumber > 1000)
					break;
			}
		}
		if (bGood)
		{
			if (bUpdated)
			{
				// The dialog is told about the rename so the user can see which ID replaced the
				// original.
				if (m_wndRegisterStatus != null && 
					(!m_wndRegisterStatus.IsDisposed))
					m_wndRegisterStatus.OnMediaIDConflict(strL1Id, cxL1Record.MediaId);
			}
		}
		else
			cxL1Record.MediaId = strFormattedId;
		return bGood;
	}

	/// <summary> Set the relative path of the L1 record from the location
	/// of the source folder.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool SetRelativePath(COCSourceFolder sourceFolder, CCxL1Record cxL1Record)
	{
		COCSourceFolder		caseFolder = null;
		string				strCasePath = "";
		string				strRelativePath = "";
		string				strSourcePath = "";
		bool				bRetval = false;

		if (sourceFolder == null)
			return false;
		try
		{
			// With no case folder for the media type, no path is set and the method returns false.
			if ((caseFolder = Database.GetCaseFolder(cxL1Record.MediaType)) != null)
			{
				// Paths are compared without drive letters and without case: with case \Case\Docs\
				// and source \Case\Docs\Box1\, the relative path is Box1\.
				strCasePath = caseFolder.GetPathNoDrive().ToLower();
				if (!strCasePath.EndsWith("\\"))
					strCasePath += "\\";
				strSourcePath = sourceFolder.GetPathNoDrive();
				if (!strSourcePath.EndsWith("\\"))
					strSourcePath += "\\";
				if (strSourcePath.ToLower().StartsWith(strCasePath))
					strRelativePath = strSourcePath.Substring(strCasePath.Length);
				else
				{
					// Outside the case path, the path is taken relative to the top registered
					// folder, with that folder's name put in front when it was selected as a
					// whole.
					sourceFolder.GetRelativePath(m_topSourceFolder.FullPath, ref strRelativePath);
					if (m_topSourceFolder.SelectedForRegistration && (m_registerFolder.GetPathNoDrive().Length > 0))
						strRelativePath = m_topSourceFolder.Name + "\\" + strRelativePath;
				}
				cxL1Record.RelativePath = strRelativePath;
				// A multipage folder also gets a folder named after its file appended, which can
				// fail.
				if (sourceFolder.SourceType == EOCSourceTypes.MultiPage)
					bRetval = AppendMultiPageFolder(sourceFolder, cxL1Record, caseFolder.FullPath);
				else
					bRetval = true;
			}
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"SetRelativePath", m_errFormatter.Message(EF_SET_RELATIVE_PATH_EX, sourceFolder.FullPath), ex);
		}
		return bRetval;
	}

	/// <summary> Append a folder named after the multipage source file to the
	/// relative path of the L1 record.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool AppendMultiPageFolder(COCSourceFolder sourceFolder, CCxL1Record cxL1Record, string strCaseFolder)
	{
		string	strTestFolder = "";
		string	strBasePath = "";
		string	strName = "";
		string	strFolderName = "";
		int		iNumber = 2;
		bool	bRetval = false;

		// Only a multipage folder with exactly one file and a known case folder qualifies.
		if (sourceFolder == null)
			return false;
		if (cxL1Record == null)
			return false;
		if (sourceFolder.SourceType != EOCSourceTypes.MultiPage)
			return false;
		if (sourceFolder.Files.Count != 1)
			return false;
		if (strCaseFolder.Length == 0)
			return false;
		try
		{
			// The base is the case folder plus the record's relative path, with a backslash
			// between parts.
			strBasePath = strCaseFolder;
			if (!strBasePath.EndsWith("\\") && !cxL1Record.RelativePath.StartsWith("\\"))
				strBasePath += "\\";
			if (cxL1Record.RelativePath.Length > 0)
			{
				strBasePath += cxL1Record.RelativePath;
				if (!strBasePath.EndsWith("\\"))
					strBasePath += "\\";
			}
			strName = Path.GetFileNameWithoutExtension(sourceFolder.Files[0].FullPath);
			strName = strName.Trim();
			// A file name that is empty after trimming cannot name a folder, and the method fails.
			if (strName.Length > 0)
			{
				strFolderName = strName;
				strTestFolder = strBasePath + strFolderName;
				// Existing folders are skipped by adding a counter: Exhibit, then Exhibit_2,
				// Exhibit_3 and so on; once the counter passes 1000 the name is dropped and the
				// method fails.
				while (Directory.Exists(strTestFolder))
				{
					strFolderName = string.Format("{0}_{1}", strName, iNumber);
					strTestFolder = strBasePath + strFolderName;
					iNumber++;
					if (iNumber > 1000)
					{
						strFolderName = "";
						break;
					}
				}
				if (strFolderName.Length > 0)
				{
					if (cxL1Record.RelativePath.Length > 0 && !cxL1Record.RelativePath.EndsWith("\\"))
						cxL1Record.RelativePath += "\\";
					cxL1Record.RelativePath += strFolderName;
					bRetval = true;
				}
			}
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"AppendMultiPageFolder", m_errFormatter.Message(EF_APPEND_MULTIPAGE_FOLDER_EX, sourceFolder.Files[0].FullPath), ex);
		}
		return bRetval;
	}

	/// <summary> Set up the message formatter containing the format strings for
	/// this class. Separated from the constructor to facilitate testing.</summary>
	/// <returns>Returns the value of type void.</returns>
	private void FillFormatter()
	{
		// %1 and %2 take the extra arguments given to Message, in order.
		m_errFormatter.FormatStrings.Add("Exception when attempting to register the source folder.");
		m_errFormatter.FormatStrings.Add("The folder does not contain valid source files: path = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to execute the registration thread.");
		m_errFormatter.FormatStrings.Add("Exception when attempting to separate the source files: type = %1 folder = %2");
		m_errFormatter.FormatStrings.Add("Exception when attempting to add the limits %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to prepare the source for registration.");
		m_errFormatter.FormatStrings.Add("Exception when attempting to group the source source files by media type.");
		m_errFormatter.FormatStrings.Add("Exception when attempting to create a record for the source folder: path = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to create a record for the source file: path = %1");
		m_errFormatter.FormatStrings.Add("Unable to locate source file for copy: file = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to copy %1 to %2");
		m_errFormatter.FormatStrings.Add("Exception when attempting to prepare the source folder: %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to use perform a shell transfer: %1 to %2");
		m_errFormatter.FormatStrings.Add("Exception when attempting to set the relative path for the source folder: %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to add transcript for deposition: %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to convert Sanction sync file: %1");
		m_errFormatter.FormatStrings.Add("Unable to load the XML deposition: file = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to load the XML deposition: file = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to remove video files for the XML deposition: file = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to split multipage source file: name = %1");
		m_errFormatter.FormatStrings.Add("Exception when attempting to append multipage folder: name = %1");
	}

	/// <summary>For use by the case import folder.</summary>
	/// <returns>Returns the value of type bool.</returns> 
	public bool ConvertSanctionMdb(COCSourceFolder sourceFolder)
	{
		string strConvertedFileSpec = "";
		bool bRetval = false;
		// Only the first file is converted; on success its entry is pointed at the temporary XML
		// and marked temporary, and an empty folder returns false.
		if (sourceFolder.Files.Count > 0)
		{
			strConvertedFileSpec = ConvertSanctionMdb(sourceFolder.Files[0].FullPath, null);
			if (strConvertedFileSpec.Length > 0)
			{
				sourceFolder.Files[0].Initialize(strConvertedFileSpec);
				sourceFolder.Files[0].IsTemporary = true;
				bRetval = true;
			}
		}
		return bRetval;
	}

	/// <summary> Load the xml video metadata for the specified file.</summary>
	/// <returns>Returns the value of type bool.</returns>
	private bool GetDepoVideos(COCSourceFolder depoFolder)
	{
		COCSourceFile			sourceFile = null;
		COCXmlDeposition        xmlDeposition = null;

		string					strPath = "";
		string					strTest = "";
		bool					bCancel = false;

		// XML already attached as Owner1 is not loaded again.
		if (depoFolder.Owner1 != null)
			return true;
		try
		{
			// The loop runs at most once and serves as a block to leave early; bCancel ends true
			// only when the XML loaded.
			while(!bCancel)
			{
				if (depoFolder == null || depoFolder.MediaType != EOCMediaTypes.Deposition)
					break;
				if (depoFolder.Files == null || depoFolder.Files.Count == 0)
					break;
				xmlDeposition = new COCXmlDeposition();
				strTest = Path.GetExtension(depoFolder.Files[0].Name);
				// A Sanction .mdb is converted to temporary XML first and marked Imported, so
				// AddTranscript deletes that file later.
				if (strTest != null && string.Compare(strTest, ".mdb", true) == 0)
				{
					if (!ConvertSanctionMdb(depoFolder))
						break;
					xmlDeposition.Imported = true;
				}
				if (!xmlDeposition.XPLoad(depoFolder.Files[0].FullPath, true, false))
				{
					Database.SysEventTrigger.FireError(this, 
						"GetDepoVideos", m_errFormatter.Message(EF_GET_DEPO_VIDEO_LOAD_FAILED, depoFolder.Files[0].FullPath));
					break;
				}
				// The folder's files are replaced by one entry per video in the XML, under the
				// folder's path, each carrying its COCXmlDepoVideo as Owner1 for AddLimit.
				depoFolder.Owner1 = xmlDeposition;
				depoFolder.Files.Clear();
				depoFolder.Files.KeepSorted = false;
				strPath = depoFolder.FullPath;
				if (!strPath.EndsWith("\\"))
					strPath += "\\";
				if (xmlDeposition.Videos != null)
				{
					foreach(COCXmlDepoVideo depoVideo in xmlDeposition.Videos)
					{
						sourceFile = new COCSourceFile(strPath + depoVideo.Filename);
						sourceFile.Owner1 = depoVideo;
						depoFolder.Files.Add(sourceFile);
					}
				}
				bCancel = true;
			}
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"GetDepoVideos", m_errFormatter.Message(EF_GET_DEPO_VIDEO_LOAD_EX, depoFolder.Files[0].FullPath), ex);
		}
		// On failure the partly loaded XML is cleared and Owner1 is reset, so a later call tries
		// again.
		if (!bCancel)
		{
			if (xmlDeposition != null)
			{
				xmlDeposition.Clear();
				xmlDeposition = null;
			}
			depoFolder.Owner1 = null;
		}
		return bCancel;

	}

	/// <summary> Remove the video files from the sourceFiles folder that are
	/// defined by the deposition folder.</summary>
	/// <returns>Returns the value of type void.</returns>
	/// <param name="depoFolder">The deposition support files.</param>
	/// <param name="sourceFolder">The folder containing the video files.</param>
	private void RemoveDepoVideos(COCSourceFolder depoFolder, COCSourceFolder sourceFolder)
	{
		COCXmlDeposition		xmlDeposition = null;
		int						iIndex = 0;

		try
		{	
			if (depoFolder == null || sourceFolder == null)
				return;
			// Loads the deposition XML first if it is not attached yet; if that fails nothing is
			// removed.
			if (depoFolder.Owner1 == null && !GetDepoVideos(depoFolder))
				    return;
			if (depoFolder.Owner1 == null || sourceFolder.Files == null || sourceFolder.Files.Count == 0)
				return;
			xmlDeposition = (COCXmlDeposition)depoFolder.Owner1;
			if (xmlDeposition.Videos == null || xmlDeposition.Videos.Count == 0)
				return;
			foreach(COCXmlDepoVideo depoVideo in xmlDeposition.Videos)
			{
				// Only the entry found by GetIndex for each video name is removed; names not in
				// the folder are skipped.
				if ((iIndex = sourceFolder.Files.GetIndex(depoVideo.Filename)) >= 0)
					sourceFolder.Files.RemoveAt(iIndex);
			}
		}
		catch(Exception ex)
		{
			Database.SysEventTrigger.FireError(this, 
				"RemoveDepoVideos", m_errFormatter.Message(EF_REMOVE_DEPO_VIDEOS_EX, depoFolder.Files[0].FullPath), ex);
		}
	}

	# endregion

	/// <summary>
	/// Forwards status text from the Sanction converter and the multipage splitter to the dialog.
	/// </summary>
	public void OnStatusChange(object O, string strStatus)
	{
		SetRegistrationStatus(strStatus);
	}

	//===============================================================================
	// Properties
	//===============================================================================
	#region Properties

	/// <summary>Get/Sets the database to be used by this registrar.</summary>
	/// <value>Any valid instance of class COCCaseDatabase.</value>
	public COCCaseDatabase Database
	{
		// Must be set before registering; nearly every step reads it.
		get{ return m_caseDatabase;}
		set{ m_caseDatabase = value;}	
	}

	/// <summary>Get/Sets the registration settings to be used by this registrar.</summary>
	/// <value>Value of type COCRegisterSettings.</value>
	public COCRegisterSettings RegisterSettings
	{
		get{ return m_registerSettings;}
		set{ m_registerSettings = value;}
	}

	/// <summary>Get's the status dialog during registration.</summary>
	public CFRegisterStatus StatusWnd
	{
		// Null outside a registration and after Register closes the dialog; the multipage splitter
		// receives it as StatusWnd.
		get{ return m_wndRegisterStatus;}
	}

	/// <summary>Can be set to true to cancel a registration in progress.</summary>
	public bool Cancelled
	{
		// Setting true stops the loops that check the flag; a running splitter gets it only
		// through Register or when its split ends.
		get{ return m_bCancelRegistration;}
		set{ m_bCancelRegistration = value;}
	}

	#endregion
}

}
