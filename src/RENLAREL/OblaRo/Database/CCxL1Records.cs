/*
 * Holds the in-memory collection of top-level media records for the L1Media table and turns them
 * into SQL text and field values for the base collection class. The typed Add, Find, indexer and
 * GetAt wrappers cast base results to CCxL1Record, while the string Find overloads scan the
 * collection directly. GetSQLInsert and GetSQLUpdate build statements column by column from
 * eFields, and Exchange copies values between a record and m_dbFields, whose slots it addresses by
 * eFields values. Update and Delete let the base class act first and, only if it succeeds, carry
 * the change on to a deposition's transcript.
 */
using System;
using System.Data.Common;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Database
{
    #region CCxL1Records
    
    [Serializable]
    public class CCxL1Records : CCxCaseRecords
    {
        /// <summary>
        /// Member order matters. Exchange indexes m_dbFields by the integer value of these members,
        /// and GetFieldNames returns their names in that same order, so inserting or reordering a
        /// member shifts every slot. The ID column holds the record's MediaId and Children holds
        /// its ChildCount.
        /// </summary>
        public enum eFields
	    {
		    AutoId,
		    ID,
		    Children,
		    MediaType,
		    Name,
		    Filename,
            RelativePath,
            RegisteredFrom,
		    Flags,
            CreatedBy,
		    CreatedOn,
            ModifiedBy,
		    ModifiedOn
	    }

        /// <summary>
        /// SetNames copies this into m_strTableName, and the SQL builders below read it back
        /// through TableName.
        /// </summary>
        public const string TABLE_NAME = "L1Media";

        /// <summary>
        /// Backing field for FastFiltered; this file only stores and returns it.
        /// </summary>
        bool m_bFastFiltered;

        public CCxL1Records()
        {
        }

        public CCxL1Records
            (
                COCCaseDatabase caseDatabase
            )
            : base(caseDatabase)
        {
        }

        /// <summary>
        /// The wrappers marked new only hide the base members and cast their results to the L1
        /// types, so a caller holding a base-typed reference still reaches the base versions and
        /// gets base types back.
        /// </summary>
        public new CCxL1Record Add
            (
                CCxL1Record cxL1Record
            )
        {
            return (CCxL1Record)base.Add(cxL1Record);
        }

        public new CCxL1Records Dispose()
        {
            return (CCxL1Records)base.Dispose();
        }

        public new CCxL1Record Find
            (
                long lAutoId,
                bool bBarcode
            )
        {
            return (CCxL1Record)base.Find(lAutoId, bBarcode);
        }

        public new CCxL1Record Find(long lAutoId)
        {
            // A plain AutoId lookup, passing false for bBarcode.
            return Find(lAutoId, false);
        }

        /// <summary>
        /// Linear scan that compares strSearchFor without regard to case against Name when bUseName
        /// is true, otherwise against MediaId. It returns the first match that is not the very
        /// object cxIgnore, or null if there is none. For example, "ab-1" matches MediaId "AB-1".
        /// Passing that record as cxIgnore skips it, so a record can be checked against all the
        /// others without matching itself.
        /// </summary>
        public CCxL1Record Find
            (
                string strSearchFor,
                CCxL1Record cxIgnore,
                bool bUseName
            )
        {
            string strValue = "";

            foreach (CCxL1Record cxSearchFor in this)
            {
                strValue = (bUseName) ? cxSearchFor.Name : cxSearchFor.MediaId;

                if (String.Compare(strSearchFor, strValue, true) == 0)
                {
                    // The ignore test runs only after a match and compares references, so an equal
                    // but distinct object is still returned.
                    if (cxIgnore != null)
                    {
                        if (Object.ReferenceEquals(cxSearchFor, cxIgnore))
                        {
                            continue;
                        }
                    }

                    return cxSearchFor;
                }
            }

            return null;
        }

        /// <summary>
        /// Both of these overloads search by MediaId, not by Name.
        /// </summary>
        public CCxL1Record Find(string strMediaID, CCxL1Record cxIgnore)
        {
            return Find(strMediaID, cxIgnore, false);
        }

        public CCxL1Record Find(string strMediaID)
        {
            return Find(strMediaID, null, false);
        }

        public CCxL1Record Find(string strSearchFor, bool bUseName)
        {
            return Find(strSearchFor, null, bUseName);
        }

        public new CCxL1Record this[int iIndex]
        {
            get { return (CCxL1Record)base[iIndex]; }
        }

        public new CCxL1Record GetAt(int iIndex)
        {
            return (CCxL1Record)base.GetAt(iIndex);
        }

        /// <summary>
        /// Lists every column except AutoId, then the values in the same order. Every value is
        /// wrapped in single quotes. Text fields pass through SQLEncode, numbers and dates use
        /// ToString, and MediaType is written as its integer value.
        /// </summary>
        public override string GetSQLInsert(CCxBaseRecord baseRecord)
        {
            CCxL1Record cxL1Record = (CCxL1Record)baseRecord;
            string dstrSQL = "INSERT INTO " + TableName + "(";

            dstrSQL += eFields.ID.ToString() + ",";
            dstrSQL += eFields.Children.ToString() + ",";
            dstrSQL += eFields.MediaType.ToString() + ",";
            dstrSQL += eFields.Name.ToString() + ",";
            dstrSQL += eFields.Filename.ToString() + ",";
            dstrSQL += eFields.RelativePath.ToString() + ",";
            dstrSQL += eFields.RegisteredFrom.ToString() + ",";            
            dstrSQL += eFields.Flags.ToString() + ",";
            dstrSQL += eFields.CreatedBy.ToString() + ",";
            dstrSQL += eFields.CreatedOn.ToString() + ",";
            dstrSQL += eFields.ModifiedBy.ToString() + ",";
            dstrSQL += eFields.ModifiedOn.ToString() + ")";

            dstrSQL += " VALUES(";
            dstrSQL += "'" + SQLEncode(cxL1Record.MediaId) + "',";
            dstrSQL += "'" + cxL1Record.ChildCount.ToString() + "',";
            dstrSQL += "'" + ((int)cxL1Record.MediaType).ToString() + "',";
            dstrSQL += "'" + SQLEncode(cxL1Record.Name) + "',";
            dstrSQL += "'" + SQLEncode(cxL1Record.Filename) + "',";
            dstrSQL += "'" + SQLEncode(cxL1Record.RelativePath) + "',";
            dstrSQL += "'" + SQLEncode(cxL1Record.RegisteredFrom) + "',";            
            dstrSQL += "'" + cxL1Record.Flags.ToString() + "',";
            dstrSQL += "'" + cxL1Record.CreatedBy.ToString() + "',";
            dstrSQL += "'" + cxL1Record.CreatedOn.ToString() + "',";
            dstrSQL += "'" + cxL1Record.ModifiedBy.ToString() + "',";
            dstrSQL += "'" + cxL1Record.ModifiedOn.ToString() + "')";
            
            return dstrSQL;
        }

        /// <summary>
        /// Rewrites every column except AutoId and targets only the row whose AutoId matches, so
        /// the record must already carry its stored AutoId or no row is changed.
        /// </summary>
        public override string GetSQLUpdate(CCxBaseRecord baseRecord)
        {
            CCxL1Record cxL1Record = (CCxL1Record)baseRecord;
            string dstrSQL = "UPDATE " + TableName + " SET ";

            dstrSQL += eFields.ID.ToString() + " = '" + SQLEncode(cxL1Record.MediaId) + "',";
            dstrSQL += eFields.Children.ToString() + " = '" + cxL1Record.ChildCount.ToString() + "',";
            dstrSQL += eFields.MediaType.ToString() + " = '" + ((int)cxL1Record.MediaType).ToString() + "',";
            dstrSQL += eFields.Name.ToString() + " = '" + SQLEncode(cxL1Record.Name) + "',";
            dstrSQL += eFields.Filename.ToString() + " = '" + SQLEncode(cxL1Record.Filename) + "',";
            dstrSQL += eFields.RelativePath.ToString() + " = '" + SQLEncode(cxL1Record.RelativePath) + "',";
            dstrSQL += eFields.RegisteredFrom.ToString() + " = '" + SQLEncode(cxL1Record.RegisteredFrom) + "',";
            dstrSQL += eFields.Flags.ToString() + " = '" + cxL1Record.Flags.ToString() + "',";
            dstrSQL += eFields.CreatedBy.ToString() + " = '" + cxL1Record.CreatedBy.ToString() + "',";
            dstrSQL += eFields.CreatedOn.ToString() + " = '" + cxL1Record.CreatedOn.ToString() + "',";
            dstrSQL += eFields.ModifiedBy.ToString() + " = '" + cxL1Record.ModifiedBy.ToString() + "',";
            dstrSQL += eFields.ModifiedOn.ToString() + " = '" + cxL1Record.ModifiedOn.ToString() + "'";

            dstrSQL += " WHERE AutoId = ";
            dstrSQL += cxL1Record.AutoId.ToString();
            dstrSQL += ";";

            return dstrSQL;
        }

        /// <summary>
        /// The result reflects base.Update alone. After a successful base update of a deposition,
        /// the first entry of CxTranscripts is also updated, but that outcome is not checked. If
        /// the base update fails, nothing else runs and the method returns false.
        /// </summary>
        public override bool Update(CCxBaseRecord baseRecord)
        {
            CCxTranscripts cxTranscripts = null;
            bool bResult = false;

            if (base.Update(baseRecord) == true)
            {
                if (((CCxL1Record)baseRecord).MediaType == EOCMediaTypes.Deposition)
                {
                    cxTranscripts = ((CCxL1Record)baseRecord).CxTranscripts;
                    if (cxTranscripts != null && cxTranscripts.Count > 0)
                    {
                        cxTranscripts.Update(cxTranscripts[0]);
                    }
                }
                bResult = true;
            }

            return bResult;
        }
  
        /// <summary>
        /// As with Update, the transcript is touched only after the base delete succeeds and only
        /// for a deposition. The transcript is removed through its own Collection, and it is
        /// skipped if that collection is null.
        /// </summary>
        public override bool Delete(CCxBaseRecord baseRecord)
        {
            CCxTranscript cxTranscript = null;
            bool bResult = false;

            if (base.Delete(baseRecord) == true)
            {
                if (((CCxL1Record)baseRecord).MediaType == EOCMediaTypes.Deposition)
                {
                    cxTranscript = ((CCxL1Record)baseRecord).CxTranscript;
                    if (cxTranscript != null && cxTranscript.Collection != null)
                    {
                        cxTranscript.Collection.Delete(cxTranscript);
                    }
                }
                bResult = true;
            }

            return bResult;
        }

                /// <summary>
		///	Just sets the MediaID for a single L1 in its db record.  Useful for getting around
		/// the cross-referencing constraint
		/// </summary>
		/// <param name="cxL1Record">The L1 to set.</param>
		/// <returns>Returns -1 on error; returns zero on success; returns 1 on a concurrency error.</returns>
		public int UpdateID(CCxL1Record cxL1Record)
		{
			string strSQL = "";

			if (!Database.IsConnected) return -1;

			try
			{
				strSQL = "UPDATE " + TableName + " SET ";
                strSQL += eFields.ID.ToString() + " = '" + SQLEncode(cxL1Record.MediaId) + "'";
				strSQL += " WHERE AutoId = ";
				strSQL += cxL1Record.AutoId.ToString();
				strSQL += ";";

				Database.Execute(strSQL);

				return 0;
			}
			catch(DbException)
			{
				return 1;
			}
			catch(Exception ex)
			{
				FireError("UpdateMediaId", ErrFormatter.Message(67, cxL1Record.AutoId), ex, GetErrorItems(cxL1Record));
				return -1;
			}
		}

        /// <summary>
        /// Enum.GetNames orders the names by value, which here is declaration order, AutoId first.
        /// This keeps the field list aligned with the indexes Exchange uses.
        /// </summary>
        protected override string[] GetFieldNames()
        {
            return Enum.GetNames(typeof(eFields));
        }

        /// <summary>
        /// Returns an empty CCxL1Record carrying that class's default values, for the base class to
        /// use.
        /// </summary>
        protected override CCxBaseRecord GetNewRecord()
        {
            return new CCxL1Record();
        }

        /// <summary>
        /// With bSetFields true it copies the record into m_dbFields; with false it fills the
        /// record from them. Without any fields it returns false and changes nothing.
        /// </summary>
        protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
        {
            CCxL1Record cxL1Record = (CCxL1Record)baseRecord;

            if (m_dbFields == null || m_dbFields.Count == 0)
            {
                return false;
            }

            try
            {
                if (bSetFields)
                {
                    m_dbFields[(int)eFields.AutoId].Value = cxL1Record.AutoId;
                    m_dbFields[(int)eFields.ID].Value = cxL1Record.MediaId;
                    m_dbFields[(int)eFields.Children].Value = cxL1Record.ChildCount;
                    m_dbFields[(int)eFields.MediaType].Value = cxL1Record.MediaType;
                    m_dbFields[(int)eFields.Name].Value = cxL1Record.Name;
                    m_dbFields[(int)eFields.Filename].Value = cxL1Record.Filename;
                    m_dbFields[(int)eFields.RelativePath].Value = cxL1Record.RelativePath;
                    m_dbFields[(int)eFields.RegisteredFrom].Value = cxL1Record.RegisteredFrom;
                    m_dbFields[(int)eFields.Flags].Value = cxL1Record.Flags;
                    m_dbFields[(int)eFields.CreatedBy].Value = cxL1Record.CreatedBy;
                    m_dbFields[(int)eFields.CreatedOn].Value = cxL1Record.CreatedOn;
                    m_dbFields[(int)eFields.ModifiedBy].Value = cxL1Record.ModifiedBy;
                    m_dbFields[(int)eFields.ModifiedOn].Value = cxL1Record.ModifiedOn;
                }
                else
                {
                    // Each cast must match the stored type. AutoId, Children, Flags, CreatedBy and
                    // ModifiedBy are read as int, MediaType as short and then the enum, text as
                    // string, and the two dates as DateTime. A DBNull or another type throws,
                    // which fires an error and returns false, and by then the earlier properties
                    // have already been assigned.
                    cxL1Record.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
                    cxL1Record.MediaId = (string)m_dbFields[(int)eFields.ID].Value;
                    cxL1Record.ChildCount = (int)m_dbFields[(int)eFields.Children].Value;
                    cxL1Record.MediaType = (EOCMediaTypes)(short)m_dbFields[(int)eFields.MediaType].Value;
                    cxL1Record.Name = (string)m_dbFields[(int)eFields.Name].Value;
                    cxL1Record.Filename = (string)m_dbFields[(int)eFields.Filename].Value;
                    cxL1Record.RelativePath = (string)m_dbFields[(int)eFields.RelativePath].Value;
                    cxL1Record.RegisteredFrom = (string)m_dbFields[(int)eFields.RegisteredFrom].Value;
                    cxL1Record.Flags = (int)m_dbFields[(int)eFields.Flags].Value;
                    cxL1Record.CreatedBy = (int)m_dbFields[(int)eFields.CreatedBy].Value;
                    cxL1Record.CreatedOn = (DateTime)m_dbFields[(int)eFields.CreatedOn].Value;
                    cxL1Record.ModifiedBy = (int)m_dbFields[(int)eFields.ModifiedBy].Value;
                    cxL1Record.ModifiedOn = (DateTime)m_dbFields[(int)eFields.ModifiedOn].Value;   
                }

                return true;
            }
            catch (DbException oleEx)
            {
                FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), oleEx, GetErrorItems(baseRecord));
            }
            catch (Exception ex)
            {
                FireError("Exchange", ErrFormatter.Message(69, TableName, bSetFields), ex, GetErrorItems(baseRecord));
            }

            return false;
        }

        protected override void SetNames()
        {
            m_strTableName = TABLE_NAME;
        }

        /// <summary>
        /// Gives each column a default by kind: zero for the numeric columns, Unknown for
        /// MediaType, an empty string for the text columns and the current local time for both
        /// dates.
        /// </summary>
        private void SetValue(eFields eField, COCRecordField ocField)
        {
            switch (eField)
            {
                case eFields.AutoId:
                case eFields.Children:
                case eFields.Flags:
                case eFields.CreatedBy:
                case eFields.ModifiedBy:
                    ocField.Value = 0;
                    break;

                case eFields.MediaType:
                    ocField.Value = EOCMediaTypes.Unknown;
                    break;

                case eFields.ID:
                case eFields.Name:
                case eFields.Filename:
                case eFields.RelativePath:
                case eFields.RegisteredFrom:
                    ocField.Value = "";
                    break;

                case eFields.CreatedOn:
                case eFields.ModifiedOn:
                    ocField.Value = DateTime.Now;
                    break;

                default:
                    break;
            }
        }

        public bool FastFiltered
        {
            get { return m_bFastFiltered; }
            set { m_bFastFiltered = value; }
        }

    }
    #endregion

}
