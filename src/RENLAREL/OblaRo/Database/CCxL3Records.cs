/*
 * Keeps the L3 rows of the L3Media table that belong to one parent L2 record, builds their SQL
 * text and copies each row between a CCxL3Record and the bound field list m_dbFields. The parent
 * set through CxL2 limits GetSQLSelect and GetSQLFlush by L2Id and is stamped on each record that
 * GetNewRecord makes. Delete and Update run the base operation first and, only when it succeeds,
 * carry the change to the limit of a Clip or Designation row. Clips with NoScene false are read
 * with their display order and barcode id raised to L3_CLIP_SCENE_OFFSET or above, and the
 * next-number methods for NoScene clips count only values below it.
 */
using System;
using System.Data.Common;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
	/// <summary>
	/// OblaRo class CCxL3Records.
	/// </summary>
	public class CCxL3Records : CCxCaseRecords
	{
		/// <summary>
		/// Exchange reads and writes m_dbFields by the literal positions 0 to 15, which follow this
		/// order, and GetFieldNames returns these names in the same order, so a member added or
		/// moved here needs the same change in Exchange and in both SQL builders.
		/// </summary>
		public enum eFields 
		{
			AutoId,
			L2Id,
			BarcodeId,
			Children,
			MediaType,
			DisplayOrder,
			Name,
			Filename,
			SourceId,
			SourceType,
			SplitScreenId,
			Flags,
			CreatedBy,
			CreatedOn,
			ModifiedBy,
			ModifiedOn
		} ;

		public const string TABLE_NAME = "L3Media";
        /// <summary>
        /// Splits clip numbering into two ranges: values at or above it belong to clips read with
        /// NoScene false, and values below it belong to the rest.
        /// </summary>
        public const long L3_CLIP_SCENE_OFFSET = 1000;
        
        /// <summary>
        /// Parent L2 record; when it is null, GetSQLSelect has no filter, and because GetSQLFlush
        /// reads its AutoId, it must be set before a flush statement is built.
        /// </summary>
        private CCxL2Record m_cxL2Record;


		/// <summary>
		/// OblaRo CCxL3Records constructor.
		/// </summary>
		public CCxL3Records() : base()
		{
		}

		/// <summary>
		/// OblaRo CCxL3Records constructor.
		/// </summary>
		public CCxL3Records(COCCaseDatabase caseDatabase) : base(caseDatabase)
		{
		}		

		/// <summary>
		/// OblaRo SetDatabase.
		/// </summary>
		public override void SetDatabase(COCCaseDatabase caseDatabase)
		{
			base.SetDatabase(caseDatabase);
		}

		/// <summary>
		/// OblaRo Add the L3 Record.
		/// </summary>
        public CCxL3Record Add(CCxL3Record cxL3Record)
		{
            // The base result is cast to CCxL3Record, so a record of any other type coming back
            // from the base throws InvalidCastException.
            return (CCxL3Record)base.Add(cxL3Record);
		}

		/// <summary>
		/// OblaRo Delete Record the L3 records. 
		/// </summary>
		public override bool Delete(CCxBaseRecord baseRecord)
		{
			CCxLimit cxLimit = null;
			
			// The row is removed first; when the base delete fails, the method returns false and
			// the limit is left in place.
			if(!base.Delete(baseRecord)) 
			{
				return (false);
			}
			// Delete any limits:
			switch ((baseRecord as CCxL3Record).MediaType) 
			{
				// Only Clip and Designation rows own a limit; any other media type returns true
				// after the row delete alone.
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
					cxLimit = (baseRecord as CCxL3Record).GetCxLimit();
					
					// A row with no limit, or with a limit that sits in no collection, is skipped;
					// otherwise the limit is deleted through its own collection, and that call's
					// result does not change the true returned here.
					if(cxLimit != null && cxLimit.Collection != null) 
					{
						cxLimit.Collection.Delete(cxLimit);
					}
					break;
				default:
					break;
			}
			return (true);
		}

		/// <summary>
		/// OblaRo Update Record the L3Record. 
		/// </summary>
		public override bool Update(CCxBaseRecord baseRecord)
		{
            CCxLimits cxLimits = null;

			// As in Delete, the limit is written only after the row update succeeds.
			if(!base.Update(baseRecord)) 
			{
				return (false);
			}
			// Update any limits:
			switch ((baseRecord as CCxL3Record).MediaType) 
			{
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
					cxLimits = (baseRecord as CCxL3Record).CxLimits;
					
					// Only the record's first limit is written; a null or empty list skips this
					// step.
					if(cxLimits != null && cxLimits.Count > 0) 
					{
						cxLimits.Update(cxLimits[0]);
					}
					break;
				default:
					break;
			}
			return (true);
		}

        /// <summary>
        /// Hides the base Dispose so that callers get the collection typed as CCxL3Records.
        /// </summary>
        public new CCxL3Records Dispose()
		{
            return (CCxL3Records)base.Dispose();
		}

		/// <summary>
		/// OblaRo Find.
		/// </summary>
		public CCxL3Record Find(long lAutoId, bool bBarcode)
		{
			return (CCxL3Record) base.Find(lAutoId, bBarcode);
		}

		// Default to non-barcode
		public CCxL3Record Find(long lAutoId)
		{
			return (Find(lAutoId, false));
		}

		/// <summary>
		/// OblaRo indexer.
		/// </summary>
		public new CCxL3Record this [int iIndex] 
		{ 
			get { return ((CCxL3Record) base[iIndex]); }
		}

		/// <summary>
		/// OblaRo GetAt.
		/// </summary>
		public new CCxL3Record GetAt(int iIndex)
		{
			return ((CCxL3Record) base.GetAt(iIndex));
		}

		/// <summary>
		/// OblaRo Set the insert string for this record.
		/// </summary>
		public override string GetSQLInsert(CCxBaseRecord baseRecord)
		{
			// Builds the statement as literal text: AutoId is left out of the column list, each
			// value is quoted, text goes through SQLEncode and both media enums are written as
			// their int values; the columns and the values must stay in the same order, pair by
			// pair.
			CCxL3Record cxL3Record = baseRecord as CCxL3Record;

			string sql = "INSERT INTO " + TableName + "(";

			sql += CCxL3Records.eFields.L2Id.ToString() + ",";
			sql += CCxL3Records.eFields.BarcodeId.ToString() + ",";
			sql += CCxL3Records.eFields.Children.ToString() + ",";
			sql += CCxL3Records.eFields.MediaType.ToString() + ",";
			sql += CCxL3Records.eFields.DisplayOrder.ToString() + ",";
			sql += CCxL3Records.eFields.Name.ToString() + ",";
			sql += CCxL3Records.eFields.Filename.ToString() + ",";
			sql += CCxL3Records.eFields.SourceId.ToString() + ",";
			sql += CCxL3Records.eFields.SourceType.ToString() + ",";
            sql += CCxL3Records.eFields.SplitScreenId.ToString() + ",";
            sql += CCxL3Records.eFields.Flags.ToString() + ",";
			sql += CCxL3Records.eFields.CreatedBy.ToString() + ",";
			sql += CCxL3Records.eFields.CreatedOn.ToString() + ",";
			sql += CCxL3Records.eFields.ModifiedBy.ToString() + ",";
			sql += CCxL3Records.eFields.ModifiedOn.ToString() + ")";

			sql += " VALUES(";
			sql += "'" + cxL3Record.L2Id.ToString() + "',";
			sql += "'" + cxL3Record.BarcodeId.ToString() + "',";
			sql += "'" + cxL3Record.ChildCount.ToString() + "',";
			sql += "'" + ((int)cxL3Record.MediaType).ToString() + "',";
			sql += "'" + cxL3Record.DisplayOrder.ToString() + "',";
			sql += "'" + SQLEncode(cxL3Record.Name) + "',";
			sql += "'" + SQLEncode(cxL3Record.Filename) + "',";
			sql += "'" + SQLEncode(cxL3Record.SourceId) + "',";
			sql += "'" + ((int)(cxL3Record.SourceType)).ToString() + "',";
            sql += "'" + SQLEncode(cxL3Record.SplitScreenId) + "',";
            sql += "'" + cxL3Record.Flags.ToString() + "',";
            sql += "'" + cxL3Record.CreatedBy.ToString() + "',";
			// Dates are written with DateTime.ToString, so their text follows the current
			// culture's format.
			sql += "'" + cxL3Record.CreatedOn.ToString() + "',";
			sql += "'" + cxL3Record.ModifiedBy.ToString() + "',";
			sql += "'" + cxL3Record.ModifiedOn.ToString() + "')";

			return (sql);
		}

		/// <summary>
		/// OblaRo Set the update string.
		/// </summary>
		public override string GetSQLUpdate(CCxBaseRecord baseRecord)
		{
			CCxL3Record cxL3Record = baseRecord as CCxL3Record;

			// Rewrites every column except AutoId, CreatedBy and CreatedOn included, from the
			// record's current values; the row is chosen by the unquoted AutoId, so AutoId 42 ends
			// the statement with WHERE AutoId = 42;.
			string sql = "UPDATE " + TableName + " SET ";

			sql += CCxL3Records.eFields.L2Id.ToString() + " = '" + cxL3Record.L2Id.ToString() + "',";
			sql += CCxL3Records.eFields.BarcodeId.ToString() + " = '" + cxL3Record.BarcodeId.ToString() + "',";
			sql += CCxL3Records.eFields.Children.ToString() + " = '" + cxL3Record.ChildCount.ToString() + "',";
			sql += CCxL3Records.eFields.MediaType.ToString() + " = '" + ((int)cxL3Record.MediaType).ToString() + "',";
			sql += CCxL3Records.eFields.DisplayOrder.ToString() + " = '" + cxL3Record.DisplayOrder.ToString() + "',";
			sql += CCxL3Records.eFields.Name.ToString() + " = '" + SQLEncode(cxL3Record.Name) + "',";
			sql += CCxL3Records.eFields.Filename.ToString() + " = '" + SQLEncode(cxL3Record.Filename) + "',";
			sql += CCxL3Records.eFields.SourceId.ToString() + " = '" + SQLEncode(cxL3Record.SourceId) + "',";
			sql += CCxL3Records.eFields.SourceType.ToString() + " = '" + ((int)(cxL3Record.SourceType)).ToString() + "',";
            sql += CCxL3Records.eFields.SplitScreenId.ToString() + " = '" + SQLEncode(cxL3Record.SplitScreenId) + "',";
            sql += CCxL3Records.eFields.Flags.ToString() + " = '" + cxL3Record.Flags.ToString() + "',";
			sql += CCxL3Records.eFields.CreatedBy.ToString() + " = '" + cxL3Record.CreatedBy.ToString() + "',";
			sql += CCxL3Records.eFields.CreatedOn.ToString() + " = '" + cxL3Record.CreatedOn.ToString() + "',";
			sql += CCxL3Records.eFields.ModifiedBy.ToString() + " = '" + cxL3Record.ModifiedBy.ToString() + "',";
			sql += CCxL3Records.eFields.ModifiedOn.ToString() + " = '" + cxL3Record.ModifiedOn.ToString() + "'";

			sql += " WHERE AutoId = ";
			sql += cxL3Record.AutoId.ToString() + ";";

			return (sql);
		}

		/// <summary>
		/// OblaRo Get the query to flush this table.
		/// </summary>
		public override string GetSQLFlush()
		{
			// Removes every row of the parent L2 at once, not only the rows loaded in this
			// collection.
			string sql = "DELETE FROM ";

			sql += TableName;
			sql += " WHERE L2Id = ";
            sql += m_cxL2Record.AutoId.ToString();
			sql += ";";

			return (sql);
		}

		/// <summary>
		/// OblaRo Set the select string for of all records.
		/// </summary>
		public override string GetSQLSelect()
		{
			// With no parent, the whole table is selected, unordered and without the closing
			// semicolon; with a parent, only its rows come back, ordered by DisplayOrder.
			string sql = "SELECT * FROM " + m_strTableName;
		
			if(m_cxL2Record != null) 
			{
				sql += " WHERE L2Id = ";
                sql += m_cxL2Record.AutoId.ToString();
				sql += " ORDER BY ";
				sql += CCxL3Records.eFields.DisplayOrder.ToString();
				sql += ";";
			}
			return (sql);
		}

		/// <summary>
		/// Get the next L3 display order.
		/// </summary>
		public void GetNextDisplayOrder(CCxL3Record cxL3Record)
		{
			// The number is written into the record, not returned. For a NoScene clip, existing
			// orders 1, 2 and 1003 give 3, because 1003 is at or above the offset; an empty
			// collection gives 1.
			long lDisplayOrder = 1;

			// Clip scene special case:
			if(cxL3Record.MediaType == EOCMediaTypes.Clip && 
				cxL3Record.NoScene == true) 
			{
				foreach (CCxL3Record cxL3 in this) 
				{
					// Only look at the first child for the display order:
					if(cxL3.DisplayOrder < L3_CLIP_SCENE_OFFSET) 
					{
						// Keeps one past the largest value seen, so gaps are not reused: orders 1
						// and 5 give 6.
						if(lDisplayOrder <= cxL3.DisplayOrder) 
						{
							lDisplayOrder = cxL3.DisplayOrder + 1;
						}
					}
				}
			} 
			else 
			{
				// Every other record takes the base collection's next number.
				lDisplayOrder = GetNextDisplayOrder();
			}			
			cxL3Record.DisplayOrder = lDisplayOrder;
		}

		/// <summary>
		/// Get the next L3 barcode Id.
		/// </summary>
		public void GetNextBarcodeId(CCxL3Record cxL3Record)
		{
			// Applies the same rule as GetNextDisplayOrder to BarcodeId: existing ids 2 and 1001
			// give 3 for a NoScene clip, and the result goes into the record.
			long lBarcodeId = 1;

			// Clip scene special case:
			if(cxL3Record.MediaType == EOCMediaTypes.Clip && 
				cxL3Record.NoScene == true) 
			{
				foreach (CCxL3Record cxL3 in this) 
				{
					// Only look at the first child for the barcode Id:
					if(cxL3.BarcodeId < L3_CLIP_SCENE_OFFSET) 
					{
						if(lBarcodeId <= cxL3.BarcodeId) 
						{
							lBarcodeId = cxL3.BarcodeId + 1;
						}
					}
				}
			} 
			else 
			{
				lBarcodeId = GetNextBarcodeId();
			}			
			cxL3Record.BarcodeId = lBarcodeId;
		}

		/// <summary>
		/// OblaRo Get the field names.
		/// </summary>
		protected override string[] GetFieldNames()
		{
			// Names come out in declaration order, the same order that Exchange's fixed positions
			// use.
			return (Enum.GetNames(typeof(eFields)));
		}

		/// <summary>
		/// OblaRo Get new records.
		/// </summary>
		protected override CCxBaseRecord GetNewRecord()
		{
			CCxL3Record cxL3Record;

			cxL3Record = new CCxL3Record();

			if(cxL3Record != null) 
			{
				// Each new record is linked to this collection and to the current parent; L2Id is
				// set only when a parent exists, and otherwise keeps the record's own default.
				cxL3Record.Collection = this;
				cxL3Record.CxL2 = m_cxL2Record;
				
				if(m_cxL2Record != null) 
				{
					cxL3Record.L2Id = m_cxL2Record.AutoId;
				}
			}
			return ((CCxBaseRecord) cxL3Record);
		}

        /// <summary>
		/// OblaRo Exchange between the Database and the local storage.
		/// </summary>
		protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
		{
			CCxL3Record cxL3Record = (CCxL3Record) baseRecord;

			// With no bound fields, nothing is copied and false is returned.
			if(m_dbFields == null || m_dbFields.Count == 0) 
			{
				return (false);
			}
			try 
			{
				if(bSetFields) 
				{
					// Writing direction: record values go into the bound fields, with the two
					// media types stored as enum values rather than ints.
					m_dbFields[0].Value = cxL3Record.AutoId;
					m_dbFields[1].Value = cxL3Record.L2Id;
					m_dbFields[2].Value = cxL3Record.BarcodeId;
					m_dbFields[3].Value = cxL3Record.ChildCount;
					m_dbFields[4].Value = cxL3Record.MediaType;
					m_dbFields[5].Value = cxL3Record.DisplayOrder;
					m_dbFields[6].Value = cxL3Record.Name;
					m_dbFields[7].Value = cxL3Record.Filename;
					m_dbFields[8].Value = cxL3Record.SourceId;
					m_dbFields[9].Value = cxL3Record.SourceType;
					m_dbFields[10].Value = cxL3Record.SplitScreenId;
					m_dbFields[11].Value = cxL3Record.Flags;
					m_dbFields[12].Value = cxL3Record.CreatedBy;
					m_dbFields[13].Value = cxL3Record.CreatedOn;
					m_dbFields[14].Value = cxL3Record.ModifiedBy;
					m_dbFields[15].Value = cxL3Record.ModifiedOn;
				}
				else 
				{
					// Reading direction: each value is unboxed to its exact type, int for numbers
					// and Int16 for both media types, so a column stored as another type, or a
					// null column, throws InvalidCastException and ends in the error report below
					// with the record only partly filled.
					cxL3Record.AutoId = (int) m_dbFields[0].Value;
					cxL3Record.L2Id = (int) m_dbFields[1].Value;
					cxL3Record.BarcodeId = (int) m_dbFields[2].Value;
					cxL3Record.ChildCount = (int) m_dbFields[3].Value;
					cxL3Record.MediaType = (EOCMediaTypes) (Int16) m_dbFields[4].Value;
					cxL3Record.DisplayOrder = (int) m_dbFields[5].Value;
					cxL3Record.Name = (string) m_dbFields[6].Value;
					cxL3Record.Filename = (string) m_dbFields[7].Value;
					cxL3Record.SourceId = (string) m_dbFields[8].Value;
					cxL3Record.SourceType = (EOCMediaTypes) (Int16) m_dbFields[9].Value;
					cxL3Record.SplitScreenId = (string) m_dbFields[10].Value;
					cxL3Record.Flags = (int) m_dbFields[11].Value;
					cxL3Record.CreatedBy = (int) m_dbFields[12].Value;
					cxL3Record.CreatedOn = (DateTime) m_dbFields[13].Value;
					cxL3Record.ModifiedBy = (int) m_dbFields[14].Value;
					cxL3Record.ModifiedOn = (DateTime) m_dbFields[15].Value;
				    // Promote:
				    if(cxL3Record.MediaType == EOCMediaTypes.Clip && 
				        cxL3Record.NoScene == false) 
				    {
						// Demoted:
						if(cxL3Record.DisplayOrder < L3_CLIP_SCENE_OFFSET) 
						{
							// A scene clip read with DisplayOrder 4 and BarcodeId 1004 ends with
							// 1004 for both; values already at or above the offset are left as
							// they are.
							cxL3Record.DisplayOrder += L3_CLIP_SCENE_OFFSET;
						}
						if(cxL3Record.BarcodeId < L3_CLIP_SCENE_OFFSET) 
						{
							cxL3Record.BarcodeId += L3_CLIP_SCENE_OFFSET;
						}
				    } 				    
				}
				return (true);
			}
			catch (DbException err) 
			{
				// Database exceptions and all other exceptions are reported the same way, and the
				// method then returns false.
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), err, GetErrorItems(baseRecord));
			}
			catch (Exception err) 
			{
				FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), err, GetErrorItems(baseRecord));
			}
			return (false);
		}

		/// <summary>
		/// OblaRo Set the display fields.
		/// </summary>
		protected override void SetFields() 
		{
			base.SetFields();
		}

		/// <summary>
		/// OblaRo Set the names.
		/// </summary>
		protected override void SetNames() 
		{
			// GetSQLSelect reads m_strTableName directly, so the name must be set here.
			m_strTableName = TABLE_NAME;
		}

		/// <summary>
		/// OblaRo Set the value in the structures.	
		/// </summary>
		private void SetValue(CCxL3Records.eFields eField, COCRecordField ocField) 
		{
			// Gives one field its default value: 0 for numbers, empty text for strings, Unknown
			// for both media types and the current local time for both dates.
			switch(eField) 
			{
				case CCxL3Records.eFields.AutoId:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.L2Id:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.BarcodeId:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.Children:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.MediaType:
					ocField.Value = EOCMediaTypes.Unknown;
					break;
				case CCxL3Records.eFields.DisplayOrder:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.Name:
					ocField.Value = "";
					break;
				case CCxL3Records.eFields.Filename:
					ocField.Value = "";
					break;
				case CCxL3Records.eFields.SourceId:
					ocField.Value = "";
					break;
				case CCxL3Records.eFields.SourceType:
					ocField.Value = EOCMediaTypes.Unknown;
					break;
                case CCxL3Records.eFields.SplitScreenId:
                    ocField.Value = "";
                    break;
                case CCxL3Records.eFields.Flags:
                    ocField.Value = 0;
					break;
                case CCxL3Records.eFields.CreatedBy:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.CreatedOn:
					ocField.Value = DateTime.Now;
					break;
				case CCxL3Records.eFields.ModifiedBy:
					ocField.Value = 0;
					break;
				case CCxL3Records.eFields.ModifiedOn:
					ocField.Value = DateTime.Now;
					break;
                default:
					break;
			}
		}

        /// <summary>
        /// Changing the parent does not touch records that are already loaded; it affects later
        /// selects, flushes and new records.
        /// </summary>
        public CCxL2Record CxL2
        {
            get
            {
                return m_cxL2Record;
            }
            set
            {
                m_cxL2Record = value;
            }
        }
	}
}
