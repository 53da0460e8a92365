/*
 * Keeps two record collections for the case database, notebooks and transcripts, plus the
 * transcript record they load. Each collection builds its own SQL text for select, insert, update
 * and, for notebooks, flush. In Exchange, each collection moves values between its m_dbFields list
 * and a record, indexing that list by its eFields enum. These methods override members of
 * CCxCaseRecords, and GetNewRecord supplies the blank record that Exchange fills when reading. The
 * notebook collection picks its query from CxParent, FillFromSource and SourceId. The transcript
 * collection picks its query from the L1 deposition it is bound to, and also copies that
 * deposition into each new transcript.
 */
using System;
using System.Data.Common;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Summary description for CCxNotebookRecords.
    /// </summary>
    public class CCxNotebookRecords : CCxCaseRecords
    {
        /// <summary>
        /// Table name that SetNames copies into m_strTableName, which the SQL builders use.
        /// </summary>
        public const string TABLE_NAME = "Notebooks";

    	// Private members

		private CCxNotebookRecord m_cxParent;
		/// <summary>
		/// When true and SourceId is non-empty, GetSQLSelect loads a source tree by name instead of
		/// reading one level by parent.
		/// </summary>
		private bool m_bFillFromSource;
        /// <summary>
        /// Name prefix for the source-tree query; it starts empty, so setting FillFromSource alone
        /// leaves the select on the parent branch.
        /// </summary>
        private string m_strSourceId = "";

        /// <summary>
        /// Uses the base class's parameterless constructor, so no case database is passed in.
        /// </summary>
        public CCxNotebookRecords()
        {
        }

		public CCxNotebookRecords(COCCaseDatabase caseDatabase) : base(caseDatabase)
		{
		}

        /// <summary>
        /// The direct cast throws InvalidCastException if the base returns a record of any other
        /// type.
        /// </summary>
        public CCxNotebookRecord Add(CCxNotebookRecord O)
        {
            return (CCxNotebookRecord)base.Add(O);
        }

        /// <summary>
        /// Hides the base Dispose with a typed return; the cast throws if the base returns a
        /// different collection type.
        /// </summary>
        new public CCxNotebookRecords Dispose()
        {
            return (CCxNotebookRecords)base.Dispose();
        }

		public CCxNotebookRecord Find(long lAutoId, bool bBarcode)
		{
			return (CCxNotebookRecord)base.Find(lAutoId, bBarcode);
		}

		public CCxNotebookRecord Find(long lAutoId)
		{
			// Convenience method
			return Find(lAutoId, false);
		}

        /// <summary>
        /// Hides the base indexer; the direct cast throws if the stored item is not a notebook
        /// record.
        /// </summary>
        new public CCxNotebookRecord this[int iIndex]
        {
            get
            {
                return (CCxNotebookRecord)base[iIndex];
            }
        }

        new public CCxNotebookRecord GetAt(int iIndex)
        {
            return (CCxNotebookRecord)base.GetAt(iIndex);
        }

		/// <summary>
		/// Column order of the notebook table: Exchange uses each value as an index into m_dbFields
		/// and GetFieldNames returns these names in this order, so adding or moving a member shifts
		/// both together.
		/// </summary>
		public enum eFields
		{
			AutoId,
			ParentId,
			Children,
			DisplayOrder,
			Name,
			Flags,
			CreatedBy,
			CreatedOn,
			ModifiedBy,
			ModifiedOn
		}
		
		/// <summary>
		/// AutoId is left out of the column list, and every value, numbers and dates included, is
		/// wrapped in single quotes; only the name goes through SQLEncode. Dates are written with
		/// DateTime.ToString, so their text follows the current culture. For ParentId 4, ChildCount
		/// 0 and DisplayOrder 2 the values begin VALUES('4','0','2',.
		/// </summary>
		public override string GetSQLInsert(CCxBaseRecord baseRecord)
		{
			CCxNotebookRecord cxRecord = (CCxNotebookRecord)baseRecord;

			string strView;

			strView = "INSERT INTO " + this.TableName + "(";
			strView += CCxNotebookRecords.eFields.ParentId.ToString() + ",";
			strView += CCxNotebookRecords.eFields.Children.ToString() + ",";
			strView += CCxNotebookRecords.eFields.DisplayOrder.ToString() + ",";
			strView += CCxNotebookRecords.eFields.Name.ToString() + ",";
			strView += CCxNotebookRecords.eFields.Flags.ToString() + ",";
			strView += CCxNotebookRecords.eFields.CreatedBy.ToString() + ",";
			strView += CCxNotebookRecords.eFields.CreatedOn.ToString() + ",";
			strView += CCxNotebookRecords.eFields.ModifiedBy.ToString() + ",";
			strView += CCxNotebookRecords.eFields.ModifiedOn.ToString() + ")";
			strView += " VALUES(";
			strView += "'" + cxRecord.ParentId.ToString() + "',";
			strView += "'" + cxRecord.ChildCount.ToString() + "',";
			strView += "'" + cxRecord.DisplayOrder.ToString() + "',";
			strView += "'" + this.SQLEncode(cxRecord.GetName(true)) + "',";
			strView += "'" + cxRecord.Flags.ToString() + "',";
			strView += "'" + cxRecord.CreatedBy.ToString() + "',";
			strView += "'" + cxRecord.CreatedOn.ToString() + "',";
			strView += "'" + cxRecord.ModifiedBy.ToString() + "',";
			strView += "'" + cxRecord.ModifiedOn.ToString() + "')";

			return strView;
		}

		/// <summary>
		/// For a parent with AutoId 12 this gives DELETE FROM Notebooks WHERE ParentId = 12; with
		/// no parent it builds no statement and returns an empty string.
		/// </summary>
		public override string GetSQLFlush()
		{
			string strFlush = "DELETE FROM ";

			if (m_cxParent != null)
			{			
				strFlush += TableName;
				strFlush += " WHERE ParentId = ";
				strFlush += m_cxParent.AutoId.ToString();
				strFlush += ";";
				return strFlush;
			}
			else return "";
		}
		/// <summary>
		/// Rewrites every column except AutoId, the Created fields included, on the row whose
		/// AutoId matches the record, so the record must already carry its stored row's AutoId;
		/// values are quoted as in GetSQLInsert.
		/// </summary>
		public override string GetSQLUpdate(CCxBaseRecord baseRecord)
		{
			CCxNotebookRecord cxRecord = (CCxNotebookRecord)baseRecord;

			string strUpdate = "UPDATE " + this.TableName + " SET ";
			strUpdate += CCxNotebookRecords.eFields.ParentId.ToString() + " = '" + cxRecord.ParentId.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.Children.ToString() + " = '" + cxRecord.ChildCount.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.DisplayOrder.ToString() + " = '" + cxRecord.DisplayOrder.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.Name.ToString() + " = '" + this.SQLEncode(cxRecord.GetName(true)) + "',";
			strUpdate += CCxNotebookRecords.eFields.Flags.ToString() + " = '" + cxRecord.Flags.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.CreatedBy.ToString() + " = '" + cxRecord.CreatedBy.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.CreatedOn.ToString() + " = '" + cxRecord.CreatedOn.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.ModifiedBy.ToString() + " = '" + cxRecord.ModifiedBy.ToString() + "',";
			strUpdate += CCxNotebookRecords.eFields.ModifiedOn.ToString() + " = '" + cxRecord.ModifiedOn.ToString() + "'";
			strUpdate += " WHERE AutoId = ";
			strUpdate += cxRecord.AutoId.ToString();
			strUpdate += ";";

			return strUpdate;
		}
		/// <summary>
		/// Chooses one of three queries. Source sync needs FillFromSource true and a non-empty
		/// SourceId; otherwise the parent's AutoId, or 0 when there is no parent, selects a single
		/// level ordered by DisplayOrder.
		/// </summary>
		public override string GetSQLSelect()
		{
			string strSelect = "SELECT * FROM " + m_strTableName;

			if(m_bFillFromSource == true && m_strSourceId.Length > 0)
			{
                // Do source tree sync.
                strSelect += " WHERE ((" + eFields.Name.ToString() + " = '" + this.SQLEncode(m_strSourceId) + "'";
                strSelect += " OR ";
                // With SourceId A1 the filter matches the name A1 itself and names starting with
                // A1. such as A1.2 or A1.2.3, but not A12; rows must also have Flags above zero.
                strSelect += eFields.Name.ToString() + " LIKE '" + this.SQLEncode(m_strSourceId) + ".%')";
                strSelect += " AND (";
                strSelect += eFields.Flags.ToString() + " > 0 ))";
                // Ordering by ParentId, then DisplayOrder, keeps siblings together in their
                // display order.
                strSelect += " ORDER BY " + eFields.ParentId.ToString() + "," + eFields.DisplayOrder.ToString();
                strSelect += ";";
			}
			else
			{
				// Do local notebook
				if (m_cxParent != null)
				{
					// Only direct children of the parent come back, for example WHERE ParentId =
					// 12 ORDER BY DisplayOrder;.
					strSelect += " WHERE ParentId = ";
					strSelect += m_cxParent.AutoId.ToString();
					strSelect += " ORDER BY ";
				    strSelect += eFields.DisplayOrder.ToString();
				    strSelect += ";";
				}
				else
				{
					// We don't have a parent yet (we don't know it's AutoId),
					// but we can use our knowledge of the notbook structure.
					strSelect += " WHERE ParentId = 0";
					strSelect += " ORDER BY ";
					strSelect += eFields.DisplayOrder.ToString();
					strSelect += ";";
				}
			}

			return strSelect;
		} 

		protected override string[] GetFieldNames()
		{
			// Enum.GetNames returns the names in value order, which here is declaration order,
			// matching the indexes Exchange uses.
			return System.Enum.GetNames(typeof(CCxNotebookRecords.eFields));
		}

		/// <summary>
		/// Supplies a blank notebook record for the base class to fill through Exchange.
		/// </summary>
		protected override CCxBaseRecord GetNewRecord()
		{
			return new CCxNotebookRecord();
		}

		/// <summary>
		/// Copies in one direction only: bSetFields true copies the record into m_dbFields, false
		/// copies m_dbFields into the record. Returns false without touching either side when no
		/// fields are loaded. Also returns false when any copy throws, after reporting the failure
		/// through FireError with the table name and direction.
		/// </summary>
		protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
		{ 
			CCxNotebookRecord cxRecord = (CCxNotebookRecord)baseRecord;

			if(m_dbFields == null || m_dbFields.Count == 0)
				return false;

			try
			{
				if( bSetFields == true )
				{
					m_dbFields[(int)eFields.AutoId].Value = cxRecord.AutoId;
					m_dbFields[(int)eFields.ParentId].Value = cxRecord.ParentId;
					m_dbFields[(int)eFields.Children].Value = cxRecord.ChildCount;
					m_dbFields[(int)eFields.DisplayOrder].Value = cxRecord.DisplayOrder;
					m_dbFields[(int)eFields.Name].Value = cxRecord.GetName(true);
					m_dbFields[(int)eFields.Flags].Value = cxRecord.Flags;
					m_dbFields[(int)eFields.CreatedBy].Value = cxRecord.CreatedBy;
					m_dbFields[(int)eFields.CreatedOn].Value = cxRecord.CreatedOn;
					m_dbFields[(int)eFields.ModifiedBy].Value = cxRecord.ModifiedBy;
					m_dbFields[(int)eFields.ModifiedOn].Value = cxRecord.ModifiedOn;
				}
				else
				{
					// Each unbox needs the stored value boxed as exactly int, string or DateTime;
					// a long, a short or DBNull throws InvalidCastException, which the general
					// catch reports, and fields copied before the failing one stay changed in the
					// record.
					cxRecord.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
					cxRecord.ParentId = (int)m_dbFields[(int)eFields.ParentId].Value;
					cxRecord.ChildCount = (int)m_dbFields[(int)eFields.Children].Value;
					cxRecord.DisplayOrder = (int)m_dbFields[(int)eFields.DisplayOrder].Value;
					cxRecord.Name = (string)m_dbFields[(int)eFields.Name].Value;
					cxRecord.Flags = (int)m_dbFields[(int)eFields.Flags].Value;
					cxRecord.CreatedBy = (int)m_dbFields[(int)eFields.CreatedBy].Value;
					cxRecord.CreatedOn = (DateTime)m_dbFields[(int)eFields.CreatedOn].Value;
					cxRecord.ModifiedBy = (int)m_dbFields[(int)eFields.ModifiedBy].Value;
					cxRecord.ModifiedOn = (DateTime)m_dbFields[(int)eFields.ModifiedOn].Value;
				}
				return true;
			}
			catch(DbException theException)
			{
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), theException, GetErrorItems(baseRecord));					
			}
			catch(Exception theException)
			{
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), theException, GetErrorItems(baseRecord));					
			}
			return false;
		}

		/// <summary>
		/// GetSQLSelect reads m_strTableName directly, so this must have run before a select is
		/// built.
		/// </summary>
		protected override void SetNames()
		{
			m_strTableName = TABLE_NAME;
		}

		/// <summary>
		/// Gives a field its default by column: numeric fields 0, Name an empty string, and
		/// CreatedOn and ModifiedOn the current local time from DateTime.Now.
		/// </summary>
		private void SetValue(eFields eField, COCRecordField ocField)
		{
			switch(eField)
			{
				case CCxNotebookRecords.eFields.AutoId:
				case CCxNotebookRecords.eFields.ParentId:
				case CCxNotebookRecords.eFields.Children:
				case CCxNotebookRecords.eFields.DisplayOrder:
				case CCxNotebookRecords.eFields.Flags:
				case CCxNotebookRecords.eFields.CreatedBy:
				case CCxNotebookRecords.eFields.ModifiedBy:
					ocField.Value = 0;
					break;

				case CCxNotebookRecords.eFields.Name:
					ocField.Value = "";
					break;

				case CCxNotebookRecords.eFields.CreatedOn:
				case CCxNotebookRecords.eFields.ModifiedOn:
					ocField.Value = DateTime.Now;
					break;
			}
		}

        /// <summary>
        /// Read when the SQL is built rather than when set, so changing it redirects the next
        /// GetSQLSelect and GetSQLFlush.
        /// </summary>
        public CCxNotebookRecord CxParent
        {
            get { return m_cxParent; }
            set { m_cxParent = value; }
        }

        public bool FillFromSource
        {
            get { return m_bFillFromSource; }
            set { m_bFillFromSource = value; }
        }

        public string SourceId
        {
            get { return m_strSourceId; }
            set { m_strSourceId = value; }
        }

        
    }

	/// <summary>
	/// Summary description for CCxTranscript
	/// </summary>
	public class CCxTranscript : CCxCaseRecord
	{
		/// <summary>
		/// Property IDs used both when filling the property bag and when refreshing a property;
		/// each is an offset from the first ID, and a duplicate would not compile as a case in
		/// RefreshProperty's switch.
		/// </summary>
		protected const int TRANSCRIPT_PROP_FIRST_ID = 9000;
		protected const int TRANSCRIPT_PROP_L1_ID = TRANSCRIPT_PROP_FIRST_ID + 1;
		protected const int TRANSCRIPT_PROP_FILENAME = TRANSCRIPT_PROP_FIRST_ID + 2;
		protected const int TRANSCRIPT_PROP_DEPONENT = TRANSCRIPT_PROP_FIRST_ID + 3;
		protected const int TRANSCRIPT_PROP_DEPOSITION_DATE = TRANSCRIPT_PROP_FIRST_ID + 4;
		protected const int TRANSCRIPT_PROP_FIRST_PGLN = TRANSCRIPT_PROP_FIRST_ID + 5;
		protected const int TRANSCRIPT_PROP_LAST_PGLN = TRANSCRIPT_PROP_FIRST_ID + 6;
		protected const int TRANSCRIPT_PROP_LINES_PER_PAGE = TRANSCRIPT_PROP_FIRST_ID + 7;
		protected const int TRANSCRIPT_PROP_PATH = TRANSCRIPT_PROP_FIRST_ID + 8;

		// Private members

		private long m_lL1ID = 0;
		private string m_strFilename = "";
		/// <summary>
		/// Set only through XmlDeposition; Clone does not copy it.
		/// </summary>
		protected CSLib.Xml.COCXmlDeposition m_xmlDeposition = null;
		private long m_lFirstPGLN = 0;
		private long m_lLastPGLN = 0;
		private string m_strDeponent = "";
		private string m_strDepositionDate = "";
		/// <summary>
		/// Holds 25 until a caller or Exchange sets another value.
		/// </summary>
		private int m_iLinesPerPage = 25;
        /// <summary>
        /// The L1 record this transcript belongs to; when set, DepositionDate can be derived from
        /// it and FillPropertiesBag adds the path entry.
        /// </summary>
        protected CCxL1Record m_cxL1Deposition = null;

		public CCxTranscript(): base()
		{
		}
		/// <summary>
		/// Binds to the given L1 record and copies its AutoId into L1ID; with null, L1ID stays 0.
		/// </summary>
		public CCxTranscript(CCxL1Record cxL1Deposition): base()
		{
			m_cxL1Deposition = cxL1Deposition;
			if (m_cxL1Deposition != null)
				m_lL1ID = m_cxL1Deposition.AutoId;
		}
		/// <summary>
		/// Copies the stored fields into a new transcript bound to cxL1Deposition. L1ID is
		/// overwritten with this transcript's value after the constructor set it: cloning a
		/// transcript with L1ID 5 onto an L1 record with AutoId 8 leaves L1ID 5. XmlDeposition is
		/// not carried over.
		/// </summary>
		public CCxTranscript Clone(CCxL1Record cxL1Deposition)
		{
			CCxTranscript cxClone = new CCxTranscript(cxL1Deposition);
			cxClone.m_bHolding = m_bHolding;
			cxClone.m_bModified = m_bModified;
			cxClone.m_eMediaType = m_eMediaType;
			cxClone.m_iLinesPerPage = m_iLinesPerPage;
			cxClone.m_lAutoId = m_lAutoId;
			cxClone.m_lBarcodeId = m_lBarcodeId;
			cxClone.m_lChildCount = m_lChildCount;
			cxClone.m_lCreatedBy = m_lCreatedBy;
			cxClone.m_lDisplayOrder = m_lDisplayOrder;
			cxClone.m_lFirstPGLN = m_lFirstPGLN;
			cxClone.m_lFlags = m_lFlags;
			cxClone.m_lL1ID = m_lL1ID;
			cxClone.m_lLastPGLN = m_lLastPGLN;
			cxClone.m_lModifiedBy = m_lModifiedBy;
			cxClone.m_strDeponent = m_strDeponent;
			cxClone.m_strDepositionDate = m_strDepositionDate;
			cxClone.m_strFilename = m_strFilename;
			cxClone.m_strName = m_strName;
            cxClone.m_tsCreatedOn = m_tsCreatedOn;
            cxClone.m_tsModifiedOn = m_tsModifiedOn;            

			return cxClone;
		}

		public override EOCDataTypes GetDataType()
		{
			return EOCDataTypes.Media;
		}
		public override EOCMediaLevels GetMediaLevel()
		{
			return EOCMediaLevels.None;
		}
		/// <summary>
		/// Adds entries with no editor for the PGLN range as text from COCHelper.PGLNToString,
		/// lines per page, filename and date. Reading DepositionDate here may fill it from the L1
		/// record. The path entry is added only when both the L1 record and Database are set.
		/// </summary>
		public override void FillPropertiesBag(COCProperties propertyBag)
		{
			propertyBag.Add(TRANSCRIPT_PROP_FIRST_PGLN, "First PGLN", COCHelper.PGLNToString(FirstPGLN), EOCPropertyCategories.Media, EOCPropGridEditors.None);
			propertyBag.Add(TRANSCRIPT_PROP_LAST_PGLN, "Last PGLN", COCHelper.PGLNToString(LastPGLN), EOCPropertyCategories.Media, EOCPropGridEditors.None);
			propertyBag.Add(TRANSCRIPT_PROP_LINES_PER_PAGE, "Lines Per Page", LinesPerPage, EOCPropertyCategories.Media, EOCPropGridEditors.None);
			propertyBag.Add(TRANSCRIPT_PROP_FILENAME, "Filename", Filename, EOCPropertyCategories.Media, EOCPropGridEditors.None);
			propertyBag.Add(TRANSCRIPT_PROP_DEPOSITION_DATE, "Date", DepositionDate, EOCPropertyCategories.Media, EOCPropGridEditors.None);
			if (m_cxL1Deposition != null && this.Database != null)
				propertyBag.Add(TRANSCRIPT_PROP_PATH, "Transcript Path", this.Database.GetFileSpec(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
		}
		/// <summary>
		/// Updates a property's value by its ID. Unknown IDs are left alone, and the path keeps its
		/// old value when Database is null. The PGLN values here are the raw longs, not the
		/// PGLNToString text used in FillPropertiesBag.
		/// </summary>
		public override void RefreshProperty(COCProperty ocProperty)
		{
			switch(ocProperty.ID)
			{
				case TRANSCRIPT_PROP_DEPONENT:
					ocProperty.Value = Deponent;
					break;
				case TRANSCRIPT_PROP_DEPOSITION_DATE:
					ocProperty.Value = DepositionDate;
					break;
				case TRANSCRIPT_PROP_FILENAME:
					ocProperty.Value = Filename;
					break;
				case TRANSCRIPT_PROP_FIRST_PGLN:
					ocProperty.Value = FirstPGLN;
					break;
				case TRANSCRIPT_PROP_LAST_PGLN:
					ocProperty.Value = LastPGLN;
					break;
				case TRANSCRIPT_PROP_LINES_PER_PAGE:
					ocProperty.Value = LinesPerPage;
					break;
				case TRANSCRIPT_PROP_PATH:
				{
					if (this.Database != null)
						ocProperty.Value = this.Database.GetFileSpec(this);
					break;
				}
				default:
					break;
			}
		}

        public CSLib.Xml.COCXmlDeposition XmlDeposition
        {
            get { return m_xmlDeposition; }
            set { m_xmlDeposition = value; }
        }
        public CCxL1Record CxL1Deposition
        {
            get { return m_cxL1Deposition; }
            set { m_cxL1Deposition = value; }
        }
        public long L1ID
        {
            get { return m_lL1ID; }
            set { m_lL1ID = value; }
        }
        public string Filename
        {
            get { return m_strFilename; }
            set { m_strFilename = value; }
        }
        public long FirstPGLN
        {
            get { return m_lFirstPGLN; }
            set { m_lFirstPGLN = value; }
        }
        public long LastPGLN
        {
            get { return m_lLastPGLN; }
            set { m_lLastPGLN = value; }
        }
        public string Deponent
        {
            get { return m_strDeponent; }
            set { m_strDeponent = value; }
        }
        public string DepositionDate
        {
            get { return GetDepositionDate(); }
            set { m_strDepositionDate = value; }
        }
        /// <summary>
        /// Fills the date lazily: when it is empty and an L1 record is set, it tries
        /// COCHelper.ExtractDate on MediaId, then on Name, and caches the result. A non-empty date
        /// is never recomputed, so setting DepositionDate to an empty string lets it be derived
        /// again, and an empty result is retried on the next call. GetSQLInsert, GetSQLUpdate and
        /// Exchange all read DepositionDate, so saving can store a derived date.
        /// </summary>
        public string GetDepositionDate()
        {
            if (m_strDepositionDate.Length == 0 && this.CxL1Deposition != null)
            {
                m_strDepositionDate = COCHelper.ExtractDate(this.CxL1Deposition.MediaId);
                if (m_strDepositionDate.Length == 0)
                    m_strDepositionDate = COCHelper.ExtractDate(this.CxL1Deposition.Name);
            }
            return m_strDepositionDate;
        }
        public int LinesPerPage
        {
            get { return m_iLinesPerPage; }
            set { m_iLinesPerPage = value; }
        }
	}

	/// <summary>
	/// Summary description for CCxTranscripts.
	/// </summary>
	public class CCxTranscripts : CCxCaseRecords
	{
		/// <summary>
		/// Table name copied into m_strTableName by SetNames.
		/// </summary>
		public const string TABLE_NAME = "Transcripts";

		// Private members

		private CCxL1Record m_cxL1Deposition = null;

		public CCxTranscripts()
		{
		}
		public CCxTranscripts(COCCaseDatabase caseDatabase) : base(caseDatabase)
		{
		}

        new public CCxTranscripts Dispose()
        {
            return (CCxTranscripts)base.Dispose();
        }

		/// <summary>
		/// The direct cast throws if the base returns another type, while Find and GetAt use as and
		/// give null instead.
		/// </summary>
		public CCxTranscript Add(CCxTranscript cxTranscript)
		{
			return (CCxTranscript)base.Add(cxTranscript);
		}

		public CCxTranscript Find(long lAutoId)
		{
			return base.Find(lAutoId) as CCxTranscript;
		}

        /// <summary>
        /// Delegates to the typed GetAt, so a non-transcript item yields null rather than an
        /// exception.
        /// </summary>
        new public CCxTranscript this[int iIndex]
        {
            get
            {
                return GetAt(iIndex);
            }
        }

        new public CCxTranscript GetAt(int iIndex)
        {
            return base.GetAt(iIndex) as CCxTranscript;
        }

		/// <summary>
		/// With an L1 record bound, for example AutoId 7, this builds SELECT * FROM Transcripts
		/// WHERE L1Id = 7; without one it selects every row, with no ORDER BY and no trailing
		/// semicolon.
		/// </summary>
		public override string GetSQLSelect()
		{
			string strSelect = "SELECT * FROM " + m_strTableName;

			if (m_cxL1Deposition != null)
			{
				strSelect += " WHERE ";
				strSelect += CCxTranscripts.eFields.L1Id.ToString();
				strSelect += " = ";
				strSelect += m_cxL1Deposition.AutoId.ToString();
				strSelect += ";";
			}

			return strSelect;
		} 
		/// <summary>
		/// AutoId is left out and every value is quoted, with the three text fields passed through
		/// SQLEncode. DepositionDate is read through its getter, so a blank date may first be
		/// derived from the L1 record.
		/// </summary>
		public override string GetSQLInsert(CCxBaseRecord baseRecord)
		{
			CCxTranscript cxRecord = (CCxTranscript)baseRecord;

			string strView;

			strView = "INSERT INTO " + this.TableName + "(";
			strView += CCxTranscripts.eFields.L1Id.ToString() + ",";
			strView += CCxTranscripts.eFields.Filename.ToString() + ",";
			strView += CCxTranscripts.eFields.Deponent.ToString() + ",";
			strView += CCxTranscripts.eFields.DepositionDate.ToString() + ",";
			strView += CCxTranscripts.eFields.FirstPGLN.ToString() + ",";
			strView += CCxTranscripts.eFields.LastPGLN.ToString() + ",";
			strView += CCxTranscripts.eFields.LinesPerPage.ToString() + ")";
			strView += " VALUES(";
			strView += "'" + cxRecord.L1ID.ToString() + "',";
			strView += "'" + this.SQLEncode(cxRecord.Filename) + "',";
			strView += "'" + this.SQLEncode(cxRecord.Deponent) + "',";
			strView += "'" + this.SQLEncode(cxRecord.DepositionDate) + "',";
			strView += "'" + cxRecord.FirstPGLN.ToString() + "',";
			strView += "'" + cxRecord.LastPGLN.ToString() + "',";
			strView += "'" + cxRecord.LinesPerPage.ToString() + "')";

			return strView;
		}
		/// <summary>
		/// Rewrites every column except AutoId on the row matching the record's AutoId, quoting
		/// values as GetSQLInsert does.
		/// </summary>
		public override string GetSQLUpdate(CCxBaseRecord baseRecord)
		{
			CCxTranscript cxRecord = (CCxTranscript)baseRecord;

			string strUpdate = "UPDATE " + this.TableName + " SET ";
			strUpdate += CCxTranscripts.eFields.L1Id.ToString() + " = '" + cxRecord.L1ID.ToString() + "',";
			strUpdate += CCxTranscripts.eFields.Filename.ToString() + " = '" + this.SQLEncode(cxRecord.Filename) + "',";
			strUpdate += CCxTranscripts.eFields.Deponent.ToString() + " = '" + this.SQLEncode(cxRecord.Deponent) + "',";
			strUpdate += CCxTranscripts.eFields.DepositionDate.ToString() + " = '" + this.SQLEncode(cxRecord.DepositionDate) + "',";
			strUpdate += CCxTranscripts.eFields.FirstPGLN.ToString() + " = '" + cxRecord.FirstPGLN.ToString() + "',";
			strUpdate += CCxTranscripts.eFields.LastPGLN.ToString() + " = '" + cxRecord.LastPGLN.ToString() + "',";
			strUpdate += CCxTranscripts.eFields.LinesPerPage.ToString() + " = '" + cxRecord.LinesPerPage.ToString() + "'";
			strUpdate += " WHERE AutoId = ";
			strUpdate += cxRecord.AutoId.ToString();
			strUpdate += ";";

			return strUpdate;
		}

		/// <summary>
		/// Column order of the transcript table; Exchange indexes m_dbFields by these values and
		/// GetFieldNames returns the names in the same order.
		/// </summary>
		public enum eFields
		{
			AutoId,
			L1Id,
			Filename,
			Deponent,
			DepositionDate,
			FirstPGLN,
			LastPGLN,
			LinesPerPage
		}
		protected override string[] GetFieldNames()
		{
			return System.Enum.GetNames(typeof(CCxTranscripts.eFields));
		}

		/// <summary>
		/// Ties the new transcript to this collection and, when an L1 record is bound, to that
		/// record too, so rows read for L1Id n come back with CxL1Deposition set.
		/// </summary>
		protected override CCxBaseRecord GetNewRecord()
		{
			CCxTranscript cxTranscript = new CCxTranscript();
			cxTranscript.Collection = (CCxCaseRecords)this;
			if (m_cxL1Deposition != null)
			{
				cxTranscript.CxL1Deposition = m_cxL1Deposition;
				cxTranscript.L1ID = m_cxL1Deposition.AutoId;
			}
			return cxTranscript;
		}
		/// <summary>
		/// Same two-way copy as the notebook collection: true writes the transcript into m_dbFields
		/// and false reads it back. Returns false when no fields are loaded, or on any exception
		/// after FireError.
		/// </summary>
		protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
		{ 
			CCxTranscript cxTranscript = (CCxTranscript)baseRecord;

			if(m_dbFields == null || m_dbFields.Count == 0)
				return false;

			try
			{
				if( bSetFields == true )
				{
					m_dbFields[(int)eFields.AutoId].Value = cxTranscript.AutoId;
					m_dbFields[(int)eFields.L1Id].Value = cxTranscript.L1ID;
					m_dbFields[(int)eFields.Filename].Value = cxTranscript.Filename;
					m_dbFields[(int)eFields.Deponent].Value = cxTranscript.Deponent;
					m_dbFields[(int)eFields.DepositionDate].Value = cxTranscript.DepositionDate;
					m_dbFields[(int)eFields.FirstPGLN].Value = cxTranscript.FirstPGLN;
					m_dbFields[(int)eFields.LastPGLN].Value = cxTranscript.LastPGLN;
					m_dbFields[(int)eFields.LinesPerPage].Value = cxTranscript.LinesPerPage;
				}
				else
				{
					// Unboxing needs exact types: int for the ids and PGLNs, string for the text
					// fields and short for LinesPerPage; any other type, or DBNull in a text
					// column, throws InvalidCastException, which the general catch reports with
					// the earlier fields already copied.
					cxTranscript.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
					cxTranscript.L1ID = (int)m_dbFields[(int)eFields.L1Id].Value;
					cxTranscript.Filename = (string)m_dbFields[(int)eFields.Filename].Value;
					cxTranscript.Deponent = (string)m_dbFields[(int)eFields.Deponent].Value;
					cxTranscript.DepositionDate = (string)m_dbFields[(int)eFields.DepositionDate].Value;
					cxTranscript.FirstPGLN = (int)m_dbFields[(int)eFields.FirstPGLN].Value;
					cxTranscript.LastPGLN = (int)m_dbFields[(int)eFields.LastPGLN].Value;
					cxTranscript.LinesPerPage = (short)m_dbFields[(int)eFields.LinesPerPage].Value;
				}
				return true;
			}
			catch(DbException theException)
			{
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), theException, GetErrorItems(baseRecord));					
			}
			catch(Exception theException)
			{
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), theException, GetErrorItems(baseRecord));					
			}
			return false;
		}

		protected override void SetNames()
		{
			m_strTableName = TABLE_NAME;
		}

		/// <summary>
		/// Defaults each transcript column: numeric fields 0 and text fields an empty string.
		/// </summary>
		private void SetValue(eFields eField, COCRecordField ocField)
		{
			switch(eField)
			{
				case CCxTranscripts.eFields.AutoId:
				case CCxTranscripts.eFields.L1Id:
				case CCxTranscripts.eFields.FirstPGLN:
				case CCxTranscripts.eFields.LastPGLN:
				case CCxTranscripts.eFields.LinesPerPage:
					ocField.Value = 0;
					break;

				case CCxTranscripts.eFields.Filename:
				case CCxTranscripts.eFields.Deponent:
				case CCxTranscripts.eFields.DepositionDate:
					ocField.Value = "";
					break;
			}
		}

        /// <summary>
        /// Changes the next select and what GetNewRecord attaches to new transcripts; transcripts
        /// already loaded keep their own L1 record.
        /// </summary>
        public CCxL1Record CxL1Deposition
        {
            get { return m_cxL1Deposition; }
            set { m_cxL1Deposition = value; }
        }
    }
}
