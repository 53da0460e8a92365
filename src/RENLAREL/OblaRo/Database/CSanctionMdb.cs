/*
 * Builds an in-memory XML deposition from a Jet database in three table passes: Info gives the
 * deponent, date and page size, MPEGS gives the videos, and Main gives the transcript lines.
 * CreateXmlDeposition opens the connection, detects the legacy column layout and loads the tables
 * in a fixed order. Each line is attached to the video whose absolute time span holds its time
 * code; lines without one are parked on the deposition. SetExtents then makes video times
 * relative, and ResolveUnSynchronized moves the parked lines into videos by page/line position
 * with estimated times.
 */
using System;
using System.Data;
using System.IO;

using System.Data.Common;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;


namespace RENLAREL.OblaRo.Database
{
	public class CSanctionMdb
	{
		// Constructor

		public CSanctionMdb()
		{
			// The formatter's strings must be registered before any method fires an error, because
			// the EF_ constants index into them.
			FillFormatter();
		}

		#region Property Variables

		/// <summary>
		/// Receives every error raised during an import; callers reach it through SysEventTrigger.
		/// </summary>
		private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        private COCMessageFormatter m_errFormatter = new COCMessageFormatter();

		#endregion

		#region Private Variables

		private string m_strFileSpec = "";
		/// <summary>
		/// Length given to the last synchronized line of a video, whose stop time cannot be taken
		/// from a following line.
		/// </summary>
		private const double SANCTION_DEFAULT_SEC_PER_LINE = 5;

		private const string SANCTION_INFO_TABLE_NAME = "Info";

		private const string SANCTION_MAIN_TABLE_NAME = "Main";

		private const string SANCTION_MPEGS_TABLE_NAME = "MPEGS";

		private const int INFO_TABLE_INDEX = 0;

		private const int INFO_TABLE_MEDIA_GROUP = 1;

		private const int INFO_TABLE_SOURCE_CASE = 2;

		private const int INFO_TABLE_FIRST_NAME = 3;

		private const int INFO_TABLE_LAST_NAME = 4;

		private const int INFO_TABLE_DATE = 5;

		private const int INFO_TABLE_START_PAGE = 6;

		private const int INFO_TABLE_END_PAGE = 7;

		private const int INFO_TABLE_LINES_PER_PAGE = 8;

		private const int INFO_TABLE_COMPLETE = 9;

		private const int MPEGS_TABLE_INDEX = 0;

		private const int MPEGS_TABLE_MEDIA_GROUP = 1;

		private const int MPEGS_TABLE_ID = 2;

		private const int MPEGS_TABLE_FULL_PATH = 3;

		private const int MPEGS_TABLE_DURATION = 4;

		private const int MPEGS_TABLE_OFFSET = 5;

		/// <summary>
		/// Zero-based column ordinals of the Main table; LoadMainTable picks between these and the
		/// _LEGACY set according to m_bIsLegacy.
		/// </summary>
		private const int MAIN_TABLE_INDEX = 0;

		private const int MAIN_TABLE_TIME_CODE = 1;

		private const int MAIN_TABLE_TIME_STAMP = 2;

		private const int MAIN_TABLE_TEMP = 3;

		private const int MAIN_TABLE_PAGE_NUM = 4;

		private const int MAIN_TABLE_LINE_NUM = 5;

		private const int MAIN_TABLE_NO_DISPLAY = 6;

		private const int MAIN_TABLE_TEXT = 7;

		private const int MAIN_TABLE_NATIVE = 8;

		private const int MAIN_TABLE_REDACT = 9;

		/// <summary>
		/// In the legacy layout the text, native and redact columns sit one ordinal later than in
		/// the current layout.
		/// </summary>
		private const int MAIN_TABLE_TEXT_LEGACY = 8;

		private const int MAIN_TABLE_NATIVE_LEGACY = 9;

		private const int MAIN_TABLE_REDACT_LEGACY = 10;

		/// <summary>
		/// Indexes into m_errFormatter.FormatStrings, so they must match the order of the Add calls
		/// in FillFormatter.
		/// </summary>
		private const int EF_OPEN_EX = 0;
		private const int EF_CREATE_XML_DEPOSITION_EX = 1;
        private const int EF_EXECUTE_QUERY_EX = 2;
		private const int EF_LOAD_INFO_TABLE_EX = 3;
		private const int EF_LOAD_MPEGS_TABLE_EX = 4;
		private const int EF_LOAD_MAIN_TABLE_EX = 5;
		private const int EF_INVALID_VIDEO = 6;
		private const int EF_INVALID_LINE = 7;

		/// <summary>
		/// Replaced on every CreateXmlDeposition call before the database is opened, so after a
		/// failed import it holds whatever was loaded before the failure.
		/// </summary>
		private RENLAREL.OblaRo.CSLib.Xml.COCXmlDeposition m_xmlDeposition = null;
        private System.Data.Common.DbConnection m_oleDbConnection = null;
        /// <summary>
        /// The video that the last synchronized line fell into; AddLine checks it first so
        /// consecutive lines skip the scan. Close clears it so a new import does not start from a
        /// video in the old deposition.
        /// </summary>
        private COCXmlDepoVideo m_depoVideo = null;
        /// <summary>
        /// Set by CheckLegacy and read by LoadInfoTable and LoadMainTable to pick column types and
        /// ordinals.
        /// </summary>
        private bool m_bIsLegacy = false;

		#endregion

		#region Miscellaneous Events

		public event COCRegistrar.StatusChangeHandler StatusChangeEvent = null;

		#endregion


		#region Public Methods

        /// <summary>
        /// Returns true only when every stage succeeds; stage failures are already reported through
        /// m_sysEventTrigger, and an unexpected exception is reported here.
        /// </summary>
        public bool CreateXmlDeposition(string strMdbFileSpec)
        {
			bool m_bSuccessful = false;
            try  
			{  
				// Drops the connection and cached video left by any earlier import before the new
				// one begins.
				Close();
				// The loop body runs at most once: break is an early exit at the first failed
				// stage, and success ends the loop.
				while (!m_bSuccessful)
				{
					m_strFileSpec = strMdbFileSpec;
					m_xmlDeposition = new COCXmlDeposition();
					if (!Open())
						break;
					// Must follow Open, because it reads the connection, and precede the table
					// loads, which depend on the layout it detects.
					CheckLegacy();
					if (!LoadInfoTable())
						break;
					if (!LoadMPEGSTable())
						break;
					if (!LoadMainTable())
						break;
					// Turns each video's absolute span into a relative one and fills stop times;
					// ResolveUnSynchronized needs the resulting FirstPGLN values and sorted
					// transcripts.
					SetExtents(true);
					ResolveUnSynchronized();
					// With no name in the Info table, the database file name without its extension
					// becomes the deponent name.
					if (m_xmlDeposition.DeponentName.Length == 0)
						m_xmlDeposition.DeponentName = System.IO.Path.GetFileNameWithoutExtension(m_strFileSpec);
					m_bSuccessful = true;
				}
			}
			catch (Exception except)  
			{  
				m_sysEventTrigger.FireError(this, "CreateXmlDeposition", m_errFormatter.Message(EF_CREATE_XML_DEPOSITION_EX, strMdbFileSpec), except);
			} 
  
			Close();
			return m_bSuccessful;
        
		}

		#endregion

		#region SyncMDB Methods

		/// <summary>
		/// Opens a Jet 4.0 connection to FileSpec, which CreateXmlDeposition has set before this
		/// call; failures are reported and give false.
		/// </summary>
		private bool Open()  
		{
			string strConnectionString = "";
			bool   bSuccessful        = false;

			FireStatusChange("Opening sync database " + FileSpec + " ...");

			try  
			{
                strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;";
                strConnectionString = strConnectionString + "Data Source=" + FileSpec;
                m_oleDbConnection = new COCJetConnection(strConnectionString);
                if (m_oleDbConnection.State != ConnectionState.Open)
					m_oleDbConnection.Open();
                bSuccessful = true;
			}
			catch (System.Data.Common.DbException except)
			{
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_OPEN_EX, strConnectionString), except);
			}
			catch (Exception except)  
			{
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_OPEN_EX, strConnectionString), except);
			} 
  
			return bSuccessful;
        
		}
		/// <summary>
		/// Closing failures are ignored so that starting a new import never fails on cleanup.
		/// </summary>
		private void Close()  
		{
			try  
			{  
                m_depoVideo = null;
				if (m_oleDbConnection != null)
                {
                    m_oleDbConnection.Close();
                    m_oleDbConnection.Dispose();
                    m_oleDbConnection = null;
                }
			}
  
			catch {}
		}
        /// <summary>
        /// Exceptions thrown by status handlers are swallowed so status reporting can never abort
        /// an import.
        /// </summary>
        private void FireStatusChange(string strStatus)  
		{
			try  
			{  
				if (StatusChangeEvent != null)
					StatusChangeEvent(this, strStatus);
			}
  
			catch {}  
		}

		#region Load Tables

		/// <summary>
		/// Reads only the first Info row; a missing table or an empty one gives false and stops the
		/// import.
		/// </summary>
		private bool LoadInfoTable()
		{
			System.Data.Common.DbDataReader oleDbDataReader = null;
			COCSafeDbReader   safeDataReader  = null;
			System.DateTime                   dateTimeInfo    = System.DateTime.Now;
			string                            strSQL          = "";
			bool                              bSuccessful     = false;

			FireStatusChange("Loading Info table " + m_strFileSpec + " ...");

			try
			{
				strSQL = string.Format("SELECT * FROM {0};", SANCTION_INFO_TABLE_NAME);
                oleDbDataReader = ExecuteQuery(strSQL, SANCTION_INFO_TABLE_NAME);
				if (oleDbDataReader == null)
					return false;
				if (!oleDbDataReader.Read())
				{
					return false;
				}
				safeDataReader = new COCSafeDbReader(oleDbDataReader);
                m_xmlDeposition.DeponentFirstName = safeDataReader.GetString(INFO_TABLE_FIRST_NAME);
                m_xmlDeposition.DeponentLastName  = safeDataReader.GetString(INFO_TABLE_LAST_NAME);
                // The legacy layout stores lines per page as an integer column and the current
                // layout as a long one.
                if (m_bIsLegacy)
                    m_xmlDeposition.LinesPerPage = safeDataReader.GetInteger(INFO_TABLE_LINES_PER_PAGE);
                else
                    m_xmlDeposition.LinesPerPage = (int)safeDataReader.GetLong(INFO_TABLE_LINES_PER_PAGE);
                // A missing or non-positive value falls back to 25 lines per page.
                if (m_xmlDeposition.LinesPerPage <= 0)
					m_xmlDeposition.LinesPerPage = 25;
                m_xmlDeposition.Date = safeDataReader.GetString(INFO_TABLE_DATE);
				if (m_xmlDeposition.Date.Length > 0)
				{
					try 
					{
						// Slashes become dashes before parsing, so an unparseable date is still
						// kept with dashes.
						m_xmlDeposition.Date = m_xmlDeposition.Date.Replace('/', '-');
					}
					catch {}
					try 
					{
						// Convert.ToDateTime uses the current culture; under a month-first culture
						// "3-7-2004" is stored as "2004-03-07". If parsing fails, the dashed text
						// stays as it is.
						dateTimeInfo = System.Convert.ToDateTime(m_xmlDeposition.Date);
						m_xmlDeposition.Date = string.Format("{0}-{1:00}-{2:00}", dateTimeInfo.Year, dateTimeInfo.Month, dateTimeInfo.Day);
					}
					catch {}
				}
				bSuccessful = true;
			}
			catch (System.Data.Common.DbException except)
			{
				m_sysEventTrigger.FireError(this, "LoadInfoTable", m_errFormatter.Message(EF_LOAD_INFO_TABLE_EX, strSQL), except);
			}
			catch (Exception except)
			{
				m_sysEventTrigger.FireError(this, "LoadInfoTable", m_errFormatter.Message(EF_LOAD_INFO_TABLE_EX, strSQL), except);
			}
			finally
			{
				if (oleDbDataReader != null)
					oleDbDataReader.Close();
			}

			return bSuccessful;
		}

        /// <summary>
        /// Ordering by Offset keeps Videos in time order, which the first-match scan in AddLine and
        /// the position scan in GetOwnerVideo both rely on.
        /// </summary>
        private bool LoadMPEGSTable()
		{
			RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo      = null;
			System.Data.Common.DbDataReader   oleDbDataReader = null;
			COCSafeDbReader     safeDataReader  = null;
			string                              strSQL          = "";
			string                              strVideoPath    = "";
			string                              strVideoError   = "";
			long                                lIndex          = 0;
			int                                 nRecordNumber   = 1;
            int                                 nPos            = -1;
			double                              dblDuration     = 0;
			double                              dblOffset       = 0;
			bool                                bSuccessful     = false;

			FireStatusChange("Loading MPEGS table " + m_strFileSpec + " ...");

			try
			{
				strSQL = string.Format("SELECT * FROM {0} ORDER BY Offset;", SANCTION_MPEGS_TABLE_NAME);
                oleDbDataReader = ExecuteQuery(strSQL, SANCTION_MPEGS_TABLE_NAME);
				if (oleDbDataReader == null)
					return false;
				safeDataReader = new COCSafeDbReader(oleDbDataReader);
				while (oleDbDataReader != null && oleDbDataReader.Read())
				{
                    strVideoPath = safeDataReader.GetString(MPEGS_TABLE_FULL_PATH);
                    // Keeps only the file name after the last backslash of the stored full path.
                    if ((nPos = strVideoPath.LastIndexOf((char)'\\')) >= 0)
						strVideoPath = strVideoPath.Substring(nPos + 1);
					// A missing index reads as -1, so such a row is rejected below.
					lIndex = safeDataReader.GetLong(MPEGS_TABLE_INDEX, -1);
					dblDuration = safeDataReader.GetDouble(MPEGS_TABLE_DURATION);
					dblOffset = safeDataReader.GetDouble(MPEGS_TABLE_OFFSET);

					// A row is kept only with a file name, an index of 0 or more and a positive
					// duration; any other row is reported and skipped, and loading continues.
					if (strVideoPath.Length > 0 && lIndex >= 0 && dblDuration > 0)
					{
						depoVideo = new COCXmlDepoVideo();
						depoVideo.Filename	    = strVideoPath;
						depoVideo.ID = lIndex.ToString();
						// Times are absolute at this point. Offset 120 and duration 300 give
						// StartTime 120 and StopTime 420, and Owner1 keeps 300 so SetExtents can
						// later rebuild the relative span 0 to 300.
						depoVideo.StartTime   = dblOffset;
						depoVideo.StopTime	= dblOffset + dblDuration;
						depoVideo.Owner1 = dblDuration;
						m_xmlDeposition.Videos.Add(depoVideo);
					}
					else
					{
						// Identifies the bad row by its index when it has a positive one, and
						// otherwise by its one-based position in the result.
						if (lIndex > 0)
							strVideoError = string.Format("where Index = {0} File <{1}> Duration {2}  Offset {3}  Legacy {4}", 
								lIndex, strVideoPath, dblDuration, dblOffset, m_bIsLegacy);
						else
							strVideoError = string.Format("in or near row (not index) {0} File {1} Duration {2}  Offset {3}  Legacy {4}", 
								nRecordNumber, strVideoPath, dblDuration, dblOffset, m_bIsLegacy);
                        m_sysEventTrigger.FireError(this, "LoadMPEGSTable", 
                            m_errFormatter.Message(EF_INVALID_VIDEO, SANCTION_MPEGS_TABLE_NAME, strVideoError));
					}
					nRecordNumber++;
				}
				bSuccessful = true;
			}
			catch (System.Data.Common.DbException except)
			{
				m_sysEventTrigger.FireError(this, "LoadMPEGSTable", m_errFormatter.Message(EF_LOAD_MPEGS_TABLE_EX, strSQL), except);
			}
			catch (Exception except)
			{
				m_sysEventTrigger.FireError(this, "LoadMPEGSTable", m_errFormatter.Message(EF_LOAD_MPEGS_TABLE_EX, strSQL), except);
			}
			finally
			{
				if (oleDbDataReader != null)
					oleDbDataReader.Close();
			}

			return bSuccessful;
		}
        /// <summary>
        /// Reads only rows whose Temp is 'LN', in Index order. Each row is merged into the previous
        /// line or becomes a new line passed to AddLine; rows without a positive page number are
        /// reported and skipped.
        /// </summary>
        private bool LoadMainTable()
		{
			RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine oldDepoLine      = null;
			RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine depoLine      = null;
			System.Data.Common.DbDataReader  oleDbDataReader = null;
			COCSafeDbReader    safeDataReader  = null;
			string                             strSQL          = "";
			string                             strTempOfLine     = "";
			string                             strLineError        = "";
			long                               lPageNum        = 0;
			long                               lLineNum        = 0;
			long                               lIndex          = 0;
			int                                nRecordNumber   = 1;
			float                              fTimeCode       = 0f;
			bool                               bSuccessful     = false;

			FireStatusChange("Loading Main table " + m_strFileSpec + " ...");

			try
			{
				strSQL = string.Format("SELECT * FROM {0} WHERE Temp = 'LN' ORDER BY Index", SANCTION_MAIN_TABLE_NAME);
                oleDbDataReader = ExecuteQuery(strSQL, SANCTION_MAIN_TABLE_NAME);
				if (oleDbDataReader == null)
					return false;
				safeDataReader = new COCSafeDbReader(oleDbDataReader);
				while (oleDbDataReader != null && oleDbDataReader.Read())
				{
					depoLine = new RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine();
					if (!m_bIsLegacy)
					{
						lIndex = safeDataReader.GetLong(MAIN_TABLE_INDEX);
						lPageNum = safeDataReader.GetLong(MAIN_TABLE_PAGE_NUM);
						lLineNum = safeDataReader.GetLong(MAIN_TABLE_LINE_NUM);
						fTimeCode = safeDataReader.GetSingle(MAIN_TABLE_TIME_CODE);
						strTempOfLine = safeDataReader.GetString(MAIN_TABLE_TEXT);
						safeDataReader.GetBoolean(MAIN_TABLE_REDACT);
					}
					else
					{
						lIndex = safeDataReader.GetLong(MAIN_TABLE_INDEX);
						lPageNum = safeDataReader.GetInteger(MAIN_TABLE_PAGE_NUM);
						// The legacy layout stores line numbers and time codes as doubles.
						lLineNum = (long)(safeDataReader.GetDouble(MAIN_TABLE_LINE_NUM));
						fTimeCode = (float)safeDataReader.GetDouble(MAIN_TABLE_TIME_CODE);
						// In the legacy layout any time code below one second counts as zero,
						// which AddLine treats as unsynchronized.
						if (fTimeCode < 1)
							fTimeCode = 0;
						strTempOfLine = safeDataReader.GetString(MAIN_TABLE_TEXT_LEGACY);
						safeDataReader.GetBoolean(MAIN_TABLE_REDACT_LEGACY);
					}
					if (lPageNum > 0)
					{
						// A row with the same page and line as the previous one is a continuation.
						// Its text is appended to the existing line and its time code is written
						// to that line's VideoStart only when that line is unsynchronized, so no
						// new line is created.
						if (oldDepoLine != null && oldDepoLine.Line == lLineNum && oldDepoLine.Page == lPageNum)
						{
							oldDepoLine.Text += strTempOfLine;
							if (!oldDepoLine.IsSynched)
								oldDepoLine.VideoStart = (double)fTimeCode;
						}
						else
						{
							// Removes the printed line number and the spaces around it, then any Q
							// or A marker. "  12  Q. Where were you?" becomes Prefix "Q" and text
							// "Where were you?".
							strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
							strTempOfLine = strTempOfLine.TrimStart("0123456789".ToCharArray());
                            strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            if (strTempOfLine.StartsWith("Q. "))
                            {
                                depoLine.Prefix = "Q";
                                strTempOfLine = strTempOfLine.Remove(0, 3);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
                            else if (strTempOfLine.StartsWith("Q "))
                            {
                                depoLine.Prefix = "Q";
                                strTempOfLine = strTempOfLine.Remove(0, 2);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
                            else if (strTempOfLine.StartsWith("Q: "))
                            {
                                depoLine.Prefix = "Q";
                                strTempOfLine = strTempOfLine.Remove(0, 3);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
                            else if (strTempOfLine.StartsWith("A. "))
                            {
                                depoLine.Prefix = "A";
                                strTempOfLine = strTempOfLine.Remove(0, 3);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
                            else if (strTempOfLine.StartsWith("A "))
                            {
                                depoLine.Prefix = "A";
                                strTempOfLine = strTempOfLine.Remove(0, 2);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
                            else if (strTempOfLine.StartsWith("A: "))
                            {
                                depoLine.Prefix = "A";
                                strTempOfLine = strTempOfLine.Remove(0, 3);
                                strTempOfLine = strTempOfLine.TrimStart(" ".ToCharArray());
                            }
							depoLine.PGLN = COCHelper.GetPGLN(lPageNum, (int)lLineNum);
							depoLine.Text = strTempOfLine;
							depoLine.VideoStart = (double)fTimeCode;
							AddLine(depoLine);
							oldDepoLine = depoLine;
						}
					}
					else
					{
						if (lIndex > 0)
							strLineError = string.Format("where Index = {0} PG:LN = {1}:{2}", lIndex, lPageNum, lLineNum);
						else
						{
							// Without an index, the reported position is the row count, plus the
							// previous line's page number when there is one.
							if (oldDepoLine != null && oldDepoLine.Page > 0)
								lIndex = nRecordNumber + oldDepoLine.Page;
							else
								lIndex = nRecordNumber;
							strLineError = string.Format("in or near row (not index) {0} PG:LN = {1}:{2}",
								lIndex, lPageNum, lLineNum);
						}
						strLineError += " (" + m_strFileSpec + ")";
                        m_sysEventTrigger.FireError(this, "LoadMainTable", 
                            m_errFormatter.Message(EF_INVALID_LINE, SANCTION_MAIN_TABLE_NAME, strLineError));
                    }
					nRecordNumber++;
				}
				bSuccessful = true;
			}
			catch (System.Data.Common.DbException except)
			{
				m_sysEventTrigger.FireError(this, "LoadMainTable", m_errFormatter.Message(EF_LOAD_MAIN_TABLE_EX, strSQL), except);
			}
			catch (Exception except)
			{
				m_sysEventTrigger.FireError(this, "LoadMainTable", m_errFormatter.Message(EF_LOAD_MAIN_TABLE_EX, strSQL), except);
			}
			finally
			{
				if (oleDbDataReader != null)
					oleDbDataReader.Close();
			}

			return bSuccessful;
		}
		/// <summary>
		/// Returns true and files the line under a video when its time code lies within a video's
		/// absolute span. A time code of zero, an empty video list or a time past the last video's
		/// StopTime parks the line on the deposition transcript with IsSynched false.
		/// </summary>
		private bool AddLine(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine depoLine)
		{
			bool bFound = false;
			if (depoLine.VideoStart > 0 && m_xmlDeposition.Videos.Count > 0)
			{
				if (m_depoVideo != null && depoLine.VideoStart >= m_depoVideo.StartTime && depoLine.VideoStart <= m_depoVideo.StopTime)
				{
					// Converts the line to video-relative time: with video StartTime 120, time
					// code 150 becomes VideoStart 30.
					depoLine.VideoStart = depoLine.VideoStart - m_depoVideo.StartTime;
					depoLine.VideoID = m_depoVideo.ID;
					m_depoVideo.Transcript.Add(depoLine);
					bFound = true;
				}
				else
				{
					// Picks the first video, in offset order, whose StopTime is not before the
					// time code, and caches it for the next line.
					foreach(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo currentVideo in m_xmlDeposition.Videos)
					{
						if (depoLine.VideoStart <= currentVideo.StopTime)
						{
							m_depoVideo = currentVideo;
							depoLine.VideoStart = depoLine.VideoStart - m_depoVideo.StartTime;
							depoLine.VideoID = m_depoVideo.ID;
							m_depoVideo.Transcript.Add(depoLine);
							bFound = true;
							break;
						}
					}
				}
			}
			if (!bFound)
			{
				m_xmlDeposition.Transcript.Add(depoLine);
				depoLine.IsSynched = false;
			}
			else
				depoLine.IsSynched = true;
			return bFound;
		}
		/// <summary>
		/// The bool parameter selects whether stop times are filled in. The first pass, after
		/// loading, does this; the second pass, after ResolveUnSynchronized, skips it because the
		/// lines added there already carry equal start and stop times.
		/// </summary>
		private void SetExtents(bool bTranscript)
		{
			foreach(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo in m_xmlDeposition.Videos)
				SetExtents(depoVideo, bTranscript);
		}
		private void SetExtents(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo, bool bTranscript)
		{
			long lFirstPGLN = 0, lLastPGLN = 0;
			if (depoVideo == null)
				return;
			if (depoVideo.Transcript != null && depoVideo.Transcript.Count > 0)
			{
				// The transcript is sorted by its own ordering, and KeepSorted is set before
				// ResolveUnSynchronized adds more lines.
				depoVideo.Transcript.Sort();
				depoVideo.Transcript.KeepSorted = true;
				if (bTranscript)
				{
					// Each line without a stop time stops where the next one starts. Starts of 10,
					// 14 and 20 give stops of 14, 20 and 25, the last one using the 5-second
					// default.
					for (int i = 1; i < depoVideo.Transcript.Count; i++)
					{
						if (depoVideo.Transcript[i - 1].VideoStop <= 0)
							depoVideo.Transcript[i - 1].VideoStop = depoVideo.Transcript[i].VideoStart;
					}
					if (depoVideo.Transcript[depoVideo.Transcript.Count - 1].VideoStop <= 0)
						depoVideo.Transcript[depoVideo.Transcript.Count - 1].VideoStop = depoVideo.Transcript[depoVideo.Transcript.Count - 1].VideoStart + SANCTION_DEFAULT_SEC_PER_LINE;
				}
				// FirstPGLN and LastPGLN come from the first and last line after sorting;
				// GetOwnerVideo compares against them.
				lFirstPGLN = COCHelper.GetPGLN(depoVideo.Transcript[0].Page, depoVideo.Transcript[0].Line);
				lLastPGLN = COCHelper.GetPGLN(depoVideo.Transcript[depoVideo.Transcript.Count - 1].Page,
					depoVideo.Transcript[depoVideo.Transcript.Count - 1].Line);
				depoVideo.FirstPGLN = lFirstPGLN;
				depoVideo.LastPGLN = lLastPGLN;
				// Resets the span to 0 through the duration saved in Owner1, replacing the
				// absolute offsets that AddLine needed.
				depoVideo.StartTime = 0;
				depoVideo.StopTime = (double)depoVideo.Owner1;
				return;
			}
			// A video with no lines gets zero page/line bounds and keeps its offset-based times,
			// with negatives clamped to zero.
			depoVideo.FirstPGLN = 0;
			depoVideo.LastPGLN = 0;
			if (depoVideo.StartTime < 0)
				depoVideo.StartTime = 0;
			if (depoVideo.StopTime < 0)
				depoVideo.StopTime = 0;
			return;
		}
		/// <summary>
		/// Runs after SetExtents(true). It moves every parked line into an owner video with
		/// estimated times, recomputes the extents without touching stop times, and empties the
		/// deposition transcript. Any exception ends the method with false.
		/// </summary>
		private bool ResolveUnSynchronized()
		{
			bool bSuccessful = false;
			RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo = null;
			RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo ownerVideo = null;
			try 
			{
				if (m_xmlDeposition.Transcript.Count > 0)
				{
					// With no valid videos, a placeholder video with ID "1" and a zero span is
					// created so the parked lines still have an owner.
					if (m_xmlDeposition.Videos.Count == 0)
					{
						depoVideo = new COCXmlDepoVideo();
						depoVideo.Filename	    = "_oblaro_no_sync.mpg";
						depoVideo.ID = "1";
						depoVideo.StartTime   = 0;
						depoVideo.StopTime	= 0;
						m_xmlDeposition.Videos.Add(depoVideo);
					}

					foreach(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine depoLine in m_xmlDeposition.Transcript)
					{
                        ownerVideo = GetOwnerVideo(depoLine);
						depoVideo = ownerVideo;
                        if (depoVideo != null && SetUnsynchedTimes(depoLine, depoVideo))
						{
							depoLine.VideoID = depoVideo.ID;
							depoVideo.Transcript.Add(depoLine);
							depoLine.IsSynched = false;
						}
					}

					SetExtents(false);
					m_xmlDeposition.Transcript.Clear();
				}
				bSuccessful = true;
			}
			catch {}
			return bSuccessful;
		}
        /// <summary>
        /// Walks the videos in order and stops at the first one whose FirstPGLN is above the line's
        /// PGLN. The line goes to the video before that one, or to that video when it is the first.
        /// When no video starts above the line, the last video owns it. With videos starting at
        /// positions A &lt; B &lt; C, a line between A and B goes to the first video.
        /// </summary>
        private RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo GetOwnerVideo(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine depoLine)
        {
            RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo ownerVideo = null;
            RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo oldVideo = null;
            if (m_xmlDeposition != null && m_xmlDeposition.Videos != null && m_xmlDeposition.Videos.Count > 0)
            {
                foreach (RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo in m_xmlDeposition.Videos)
                {
                    if (depoLine.PGLN < depoVideo.FirstPGLN)
                    {
                        if (oldVideo != null)
                            ownerVideo = oldVideo;
                        else
                            ownerVideo = depoVideo;
                        break;
                    }
                    oldVideo = depoVideo;
                }
                if (ownerVideo == null)
                    ownerVideo = m_xmlDeposition.Videos[m_xmlDeposition.Videos.Count - 1];
            }
            return ownerVideo;
        }
		/// <summary>
		/// Gives a parked line a zero-length time on its owner video. A line at or before the
		/// video's first line gets that line's start; one at or after the last line gets the last
		/// line's stop; one in between gets the start of the first line at or after its position. A
		/// video with no lines supplies its own StartTime and StopTime instead.
		/// </summary>
		private bool SetUnsynchedTimes(RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine depoLine, RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoVideo depoVideo)
		{
			bool bSuccessful = false;
			if (depoLine == null)
				return false;
			if (depoVideo.Transcript == null)
				return false;
			try
			{
				if (depoVideo.Transcript.Count > 0)
				{
					if (depoLine.PGLN <= depoVideo.Transcript[0].PGLN)
						depoLine.VideoStart = depoVideo.Transcript[0].VideoStart;
					else if (depoLine.PGLN >= depoVideo.Transcript[depoVideo.Transcript.Count - 1].PGLN)
						depoLine.VideoStart = depoVideo.Transcript[depoVideo.Transcript.Count - 1].VideoStop;
					else
					{
						foreach (RENLAREL.OblaRo.CSLib.Xml.COCXmlDepoLine currentLine in depoVideo.Transcript)
						{
							if (depoLine.PGLN <= currentLine.PGLN)
							{
								depoLine.VideoStart = currentLine.VideoStart;
								break;
							}
						}
					}
					depoLine.VideoStop = depoLine.VideoStart;
				}
				else
				{
					depoLine.VideoStart = (double)depoVideo.StartTime;
					depoLine.VideoStop = (double)depoVideo.StopTime;
				}
				bSuccessful = true;
			}
			catch {}
			return bSuccessful;
		}
		#endregion

		#region Auxilliary

		/// <summary>
		/// Returns an open reader, or null after reporting the failure; callers test for null and
		/// must close the reader themselves.
		/// </summary>
		private DbDataReader ExecuteQuery(string strSQL, string strTable)  
		{
			System.Data.Common.DbDataReader oleDbDataReader = null;
			try  
			{  
				DbCommand oleDbCommand = m_oleDbConnection.CreateCommand();
				oleDbCommand.CommandText = strSQL;
				oleDbDataReader = oleDbCommand.ExecuteReader();
			}
			catch (DbException except)  
			{  
				m_sysEventTrigger.FireError(this, "ExecuteQuery", m_errFormatter.Message(EF_EXECUTE_QUERY_EX, 
                    strTable, strSQL), except);
			}
			catch (Exception except)  
			{  
                m_sysEventTrigger.FireError(this, "ExecuteQuery", m_errFormatter.Message(EF_EXECUTE_QUERY_EX,
                    strTable, strSQL), except);
			} 
  			return oleDbDataReader;
		}
		#endregion

		#region New Legacy
		/// <summary>
		/// Fills the whole Main table into a DataSet only to inspect its columns; a "Speaker"
		/// column, matched without regard to case, marks the legacy layout. Any failure leaves the
		/// flag false.
		/// </summary>
		public bool CheckLegacy()
		{
			DataSet myDataSet = null;
			string select = "";
			DbDataAdapter myAdapter = null;
			try
			{
				m_bIsLegacy = false;
				myDataSet = new DataSet("_oblaRo_Sanction_Conversion_");

				select = string.Format("SELECT * FROM {0}", SANCTION_MAIN_TABLE_NAME);
				myAdapter = new COCJetDataAdapter(select, m_oleDbConnection);
				myAdapter.Fill(myDataSet, SANCTION_MAIN_TABLE_NAME);

				if (myDataSet.Tables != null && myDataSet.Tables.Count == 1 && myDataSet.Tables[0].Columns != null && myDataSet.Tables[0].Columns.Count > 0)
				{
					foreach(System.Data.DataColumn dataColumn in myDataSet.Tables[0].Columns)
					{
						if (string.Compare(dataColumn.ColumnName, "Speaker", true) == 0)
						{
							m_bIsLegacy = true;
							break;
						}
					}
				}
			} 
			catch 
			{  
			}
			return m_bIsLegacy;
		}
		#endregion
		#region Message Collections

		/// <summary>
		/// Each string's position must equal its EF_ constant, and %1 and %2 are replaced by the
		/// arguments passed to Message.
		/// </summary>
		private void FillFormatter()  
		{
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised opening the video sync database: connect=%1 ");
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised creating XML deposition: filename = %1");
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised executing query: table = %1 SQL = %2");
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised loading Info table: SQL = %1");
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised loading MPEGS table: SQL = %1");
			m_errFormatter.FormatStrings.Add("Sync DB error: Exception raised loading Main table: SQL = %1");
			m_errFormatter.FormatStrings.Add("Sync DB error: Invalid video in [%1] %2");
			m_errFormatter.FormatStrings.Add("Sync DB error: Invalid transcript line in [%1] %2");
		}

		#endregion

		#region Public Properties

		public COCSysEventTrigger SysEventTrigger 
		{
			get {return m_sysEventTrigger;}
		}

		public COCMessageFormatter ErrFormatter 
		{
			get {return m_errFormatter;}
		}

		public string FileSpec 
		{
			get {return m_strFileSpec;}
		}
        /// <summary>
        /// Null until CreateXmlDeposition is first called; afterwards it holds the result of the
        /// latest call.
        /// </summary>
        public COCXmlDeposition XmlDeposition 
		{
			get {return m_xmlDeposition;}
		}
		#endregion
		#endregion
	}
}
