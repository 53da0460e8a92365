/*
 * Maps rows of the L2Media table to CCxL2Record objects, either for one parent L1 record or for
 * every row when no parent is set. The base collection drives loading and saving. This class
 * supplies the table name, the column names from eFields, the SELECT, INSERT, UPDATE and DELETE
 * text, and Exchange, which copies values between a record and the shared m_dbFields buffer in
 * either direction. CxL1 should be set before loading or flushing, because the SELECT filter, the
 * flush statement and each new record's L1ID all come from it. Delete and Update run the base
 * operation first and, only if it succeeds, pass the change on to the limit linked to an
 * authentication-type item.
 */
using System;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Typed collection over CCxCaseRecords. Most public members only narrow base results to
    /// CCxL2Record; the real work is in the SQL builders, Exchange and the limit handling in Delete
    /// and Update.
    /// </summary>
    public class CCxL2Records : CCxCaseRecords
    {
        #region Declarations ...

        /// <summary>
        /// Enum of structure fields. Use this to get indexed fields from the structure
        /// </summary>
        public enum eFields
        {
            /// <summary>
            /// Exchange indexes m_dbFields by these values and GetFieldNames returns their names in
            /// this order, so inserting or reordering a member changes which field every index
            /// refers to. BatesNumber is last here even though the SQL statements place it right
            /// after Name.
            /// </summary>
            AutoId = 0,
            L1Id,
            BarcodeId,
            Children,
            MediaType,
            DisplayOrder,
            Name,
            Filename,
            RelativePath,
            SourceId,
            SourceType,
            WaitSeconds,
            Flags,
            CreatedBy,
            CreatedOn,
            ModifiedBy,
            ModifiedOn,
            BatesNumber
        }


        /// <summary>
        /// SetNames copies this into m_strTableName, which GetSQLSelect reads directly.
        /// </summary>
        protected const string TABLE_NAME = "L2Media";
        /// <summary>
        /// Parent L1 record that scopes the collection. When it is null, GetSQLSelect reads every
        /// row. GetSQLFlush reads its AutoId, so a flush needs it set.
        /// </summary>
        protected CCxL1Record m_cxL1Record;

        #endregion


        #region Constructor(s)/Destructor ...

        public CCxL2Records()
            : base()
        {
        }


        public CCxL2Records(COCCaseDatabase caseDatabase) : base(caseDatabase)
        {
        }

        #endregion


        #region Public Methods ...

        /// <summary>
        /// Add will accept only "official" records as defined in the transform functions!
        /// </summary>
        /// <param name="cxL2Record"></param>
        /// <returns></returns>
        public CCxL2Record Add(CCxL2Record cxL2Record)
        {
            // Narrows the base result to CCxL2Record; a null result from base.Add stays null
            // through the cast.
            return (CCxL2Record)base.Add(cxL2Record);
        }
        /// <summary>
        /// Removes the row through the base class first, so a failed base delete leaves any linked
        /// limit untouched. Only an authentication item then has its limit looked up and deleted
        /// through that limit's own collection. A missing limit or one with no Collection is
        /// skipped, and the limit delete's result is ignored: true means only that the base delete
        /// succeeded.
        /// </summary>
        public override bool Delete(CCxBaseRecord baseRecord)
        {
            CCxLimit cxLimit = null;

            if (base.Delete(baseRecord) == false)
                return false;

            // delete associated authentication (if any)
            if (((CCxL2Record)baseRecord).MediaType == EOCMediaTypes.Segment)
            {
                cxLimit = ((CCxL2Record)baseRecord).GetCxLimit();

                if (cxLimit != null && cxLimit.Collection != null)
                    cxLimit.Collection.Delete(cxLimit);
            }

            return true;
        }
        /// <summary>
        /// Follows the same order as Delete: the base update runs first, then for an authentication
        /// item only the first entry of CxLimits is updated through that CxLimits collection.
        /// Further entries are left as they are, a null or empty CxLimits is skipped, and the
        /// return value reflects only the base update.
        /// </summary>
        public override bool Update(CCxBaseRecord baseRecord)
        {
            CCxLimits cxLimits = null;

            if (base.Update(baseRecord) == false)
                return false;

            // update associated authentication (if any)
            if (((CCxL2Record)baseRecord).MediaType == EOCMediaTypes.Segment)
            {
                cxLimits = ((CCxL2Record)baseRecord).CxLimits;
                if (cxLimits != null && cxLimits.Count > 0)
                    cxLimits.Update(cxLimits[0]);
            }

            return true;
        }

        /// <summary>
        /// Hides the base Dispose so callers get CCxL2Records back; a non-null result of any other
        /// type would throw InvalidCastException at the cast.
        /// </summary>
        public new CCxL2Records Dispose()
        {
            return (CCxL2Records)base.Dispose();
        }

        /// <summary>
        /// bBarcode is forwarded unchanged to the base search; the single-argument overload below
        /// passes false.
        /// </summary>
        public CCxL2Record Find(long lAutoId, bool bBarcode)
        {
            return (CCxL2Record)base.Find(lAutoId, bBarcode);
        }
        public CCxL2Record Find(long lAutoId)
        {
            return Find(lAutoId, false);
        }
        /// <summary>
        /// Despite sharing the name Find, this searches by the XMLId of each item's linked limit,
        /// not by AutoId. The text is parsed as a 64-bit integer, and empty, non-numeric or
        /// out-of-range text returns null. The first item whose CxLimit.XMLId equals the parsed
        /// number is returned; for example, "42" matches an item whose CxLimit.XMLId is 42.
        /// </summary>
        public CCxL2Record Find(string strXmlId)
        {
            long lId = 0;
            try
            {
                lId = Convert.ToInt64(strXmlId);
            }
            catch
            {
                return null;
            }

            foreach (CCxL2Record cxRecord in this)
            {
                // CxLimit is tested for null first, so items with no linked limit are passed over
                // instead of throwing.
                if (cxRecord.CxLimit != null && cxRecord.CxLimit.XMLId == lId)
                    return cxRecord;
            }

            return null;
        }

        /// <summary>
        /// Typed, read-only view of the base indexer; GetAt below does the same through the base
        /// GetAt.
        /// </summary>
        public new CCxL2Record this[Int32 iIndex]
        {
            get { return (CCxL2Record)base[iIndex]; }
        }

        public new CCxL2Record GetAt(Int32 iIndex)
        {
            return (CCxL2Record)base.GetAt(iIndex);
        }

        /// <summary>
        /// Removes every item of the current parent from the table, not just the loaded ones. For
        /// example, with TableName L2Media and parent AutoId 7 it yields DELETE FROM L2Media WHERE
        /// L1ID = 7;. It reads m_cxL1Record.AutoId directly, so CxL1 must be set before calling.
        /// </summary>
        public override string GetSQLFlush()
        {
            //Reads:	 DELETE FROM Table WHERE L1ID = requested_l1;
            string strSQL = "DELETE FROM ";
            strSQL += this.TableName;
            strSQL += " WHERE L1ID = ";
            strSQL += m_cxL1Record.AutoId.ToString();
            strSQL += ";";

            return strSQL;
        }
        /// <summary>
        /// AutoId is left out of both lists, so the database assigns it. Column names come from
        /// eFields, and values follow in the same order, with BatesNumber moved after Name in both
        /// lists. Any column added here therefore needs a value at the same position. Every value,
        /// numbers and dates included, is wrapped in single quotes, and only the text fields go
        /// through SQLEncode.
        /// </summary>
        public override string GetSQLInsert(CCxBaseRecord baseRecord)
        {
            CCxL2Record cxRecord = (CCxL2Record)baseRecord;

            // "INSERT INTO L2Media(L1ID, BarcodeId, Children, MediaType, DisplayOrder, Name, BatesNumber, Filename, RelativePath, SourceId, SourceType, WaitSeconds, Flags, CreatedBy,CreatedOn, ModifiedBy, ModifiedOn)"
            // " VALUES('x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x', 'x')"

            string strSQL = "INSERT INTO " + this.TableName + "(";
            strSQL += ((CCxL2Records.eFields.L1Id).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.BarcodeId).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.Children).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.MediaType).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.DisplayOrder).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.Name).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.BatesNumber).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.Filename).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.RelativePath).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.SourceId).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.SourceType).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.WaitSeconds).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.Flags).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.CreatedBy).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.CreatedOn).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.ModifiedBy).ToString() + ",");
            strSQL += ((CCxL2Records.eFields.ModifiedOn).ToString() + ")");
            strSQL += " VALUES(";
            // Values must keep the exact order of the column list above: L1ID first, BatesNumber
            // seventh, ModifiedOn last.
            strSQL += "'" + cxRecord.L1ID.ToString() + "',";
            strSQL += "'" + cxRecord.BarcodeId.ToString() + "',";
            strSQL += "'" + cxRecord.ChildCount.ToString() + "',";
            // Casting to Int32 writes the enum's number rather than the member name that
            // Enum.ToString would produce; SourceType is handled the same way below.
            strSQL += "'" + ((Int32)cxRecord.MediaType).ToString() + "',";
            strSQL += "'" + cxRecord.DisplayOrder.ToString() + "',";
            strSQL += "'" + SQLEncode(cxRecord.Name) + "',";
            strSQL += "'" + SQLEncode(cxRecord.BatesNumber) + "',";
            strSQL += "'" + SQLEncode(cxRecord.Filename) + "',";
            strSQL += "'" + SQLEncode(cxRecord.RelativePath) + "',";
            strSQL += "'" + SQLEncode(cxRecord.SourceId) + "',";
            strSQL += "'" + ((Int32)cxRecord.SourceType).ToString() + "',";
            strSQL += "'" + cxRecord.WaitSeconds.ToString() + "',";
            strSQL += "'" + cxRecord.Flags.ToString() + "',";
            strSQL += "'" + cxRecord.CreatedBy.ToString() + "',";
            // DateTime.ToString uses the current culture's format, so the date text sent to the
            // database follows the machine's regional settings.
            strSQL += "'" + cxRecord.CreatedOn.ToString() + "',";
            strSQL += "'" + cxRecord.ModifiedBy.ToString() + "',";
            strSQL += "'" + cxRecord.ModifiedOn.ToString() + "')";

            return strSQL;
        }

        /// <summary>
        /// Rewrites every column except AutoId, which only selects the row in the WHERE clause.
        /// CreatedBy and CreatedOn are written back as well, so they stay unchanged only if the
        /// record still holds the values it was loaded with. Quoting and SQLEncode use match
        /// GetSQLInsert, so a change to how one field is formatted belongs in both methods.
        /// </summary>
        public override string GetSQLUpdate(CCxBaseRecord baseRecord)
        {
            CCxL2Record cxRecord = (CCxL2Record)baseRecord;

            // "UPDATE L2Media SET L1ID = 'x', BarcodeId = 'x', ... , ModifiedOn = 'x'"
            // " WHERE AutoId = x;"

            string strSQL = "UPDATE " + this.TableName + " SET ";
            strSQL += ((CCxL2Records.eFields.L1Id).ToString() + " = '" + cxRecord.L1ID.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.BarcodeId).ToString() + " = '" + cxRecord.BarcodeId.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.Children).ToString() + " = '" + cxRecord.ChildCount.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.MediaType).ToString() + " = '" + ((Int32)cxRecord.MediaType).ToString() + "',");
            strSQL += ((CCxL2Records.eFields.DisplayOrder).ToString() + " = '" + cxRecord.DisplayOrder.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.Name).ToString() + " = '" + SQLEncode(cxRecord.Name) + "',");
            strSQL += ((CCxL2Records.eFields.BatesNumber).ToString() + " = '" + SQLEncode(cxRecord.BatesNumber) + "',");

            strSQL += ((CCxL2Records.eFields.Filename).ToString() + " = '" + SQLEncode(cxRecord.Filename) + "',");
            strSQL += ((CCxL2Records.eFields.RelativePath).ToString() + " = '" + SQLEncode(cxRecord.RelativePath) + "',");
            strSQL += ((CCxL2Records.eFields.SourceId).ToString() + " = '" + SQLEncode(cxRecord.SourceId) + "',");
            strSQL += ((CCxL2Records.eFields.SourceType).ToString() + " = '" + ((Int32)cxRecord.SourceType).ToString() + "',");
            strSQL += ((CCxL2Records.eFields.WaitSeconds).ToString() + " = '" + cxRecord.WaitSeconds.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.Flags).ToString() + " = '" + cxRecord.Flags.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.CreatedBy).ToString() + " = '" + cxRecord.CreatedBy.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.CreatedOn).ToString() + " = '" + cxRecord.CreatedOn.ToString() + "',");
            strSQL += ((CCxL2Records.eFields.ModifiedBy).ToString() + " = '" + cxRecord.ModifiedBy.ToString() + "',");
            // The final assignment has no trailing comma because the WHERE clause follows it
            // directly.
            strSQL += ((CCxL2Records.eFields.ModifiedOn).ToString() + " = '" + cxRecord.ModifiedOn.ToString() + "'");

            strSQL += " WHERE AutoId = ";
            strSQL += cxRecord.AutoId.ToString();
            strSQL += ";";

            return strSQL;
        }

        /// <summary>
        /// With a parent set, this loads only that parent's items; without one, it loads every item
        /// in the table. Both branches sort by DisplayOrder, which gives the collection its order.
        /// For example, parent 7 yields SELECT * FROM L2Media WHERE L1ID = 7 ORDER BY
        /// DisplayOrder;.
        /// </summary>
        public override string GetSQLSelect()
        {
            //SELECT statement by L1 (parent) AutoId = * FROM L2MEDIA WHERE L1ID = L1AUTOID
            string strSQL = "SELECT * FROM " + m_strTableName;

            if (m_cxL1Record != null)
            {
                strSQL += " WHERE L1ID = ";
                strSQL += m_cxL1Record.AutoId.ToString();
                strSQL += " ORDER BY ";
                strSQL += (CCxL2Records.eFields.DisplayOrder).ToString();
                strSQL += ";";
            }
            else
            {   //open all
                strSQL += " ORDER BY ";
                strSQL += (CCxL2Records.eFields.DisplayOrder).ToString();
                strSQL += ";";
            }

            return strSQL;
        }
        #endregion


        #region Protected Methods ...

        /// <summary>
        /// Enum.GetNames returns the names sorted by underlying value, which here is declaration
        /// order, so position i holds the name of (eFields)i.
        /// </summary>
        protected override string[] GetFieldNames()
        {
            return Enum.GetNames(typeof(eFields));
        }

        /// <summary>
        /// Each new record is tied to this collection and to the current parent, and takes its L1ID
        /// from the parent's AutoId. With no parent, L1ID keeps whatever value the CCxL2Record
        /// constructor gave it.
        /// </summary>
        protected override CCxBaseRecord GetNewRecord()
        {
            CCxL2Record newRecord = new CCxL2Record();

            if (newRecord != null)
            {
                newRecord.Collection = this;
                newRecord.CxL1 = m_cxL1Record;
                if (m_cxL1Record != null)
                    newRecord.L1ID = m_cxL1Record.AutoId;
            }

            return newRecord;
        }

        /*  
        FIELD 	TYPE 	SQL SCHEMA 	Datatype 	parameter size 	
        ==================================================================    
        0  AutoId 	    int     [AutoId] [int] IDENTITY (1, 1) NOT NULL 	    VT_I4(3)    0
        1  L1ID           long    [L1ID] [int] NOT NULL 	                    VT_I4(3)    0
        2  BarcodeId      long    [BarcodeId] [int] NOT NULL 	                VT_I4(3)    0
        3  Children        long    [Children] [int] NOT NULL 	                VT_I4(3)    0
        4  MediaType       short   [MediaType] [smallint] NOT NULL 	            VT_UI2(18)  0
        5  DisplayOrder    long    [DisplayOrder] [int] NOT NULL 	            VT_I4(3)    0
        6  Name            string  [Name] [char](128) NOT NULL 	                VT_BSTR(8)  128
        7  Filename        string  [Filename] [char](256) NOT NULL 	            VT_BSTR(8)  256
        8  RelativePath    string  [RelativePath] [char](256) NOT NULL 	    VT_BSTR(8)  256
        9  SourceId        string  [SourceId] [char](128) NOT NULL 	            VT_BSTR(8)  128
        10 SourceType      short   [SourceType] [smallint] NOT NULL 	        VT_UI2(18)  0
        11 WaitSeconds     short   [WaitSeconds] [smallint] NOT NULL 	        VT_UI2(18)  0
        12 Flags           long    [Flags] [int] NOT NULL 	                    VT_I4(3)    0
        13 CreatedBy       long    [CreatedBy] [int] NOT NULL 	                VT_I4(3)    0
        14 CreatedOn       CDate   [CreatedOn] [datetime] NOT NULL 	        VT_DATE(7)  0
        15 ModifiedBy      long    [ModifiedBy] [int] NOT NULL 	                VT_I4(3)    0
        16 ModifiedOn      CDate   [ModifiedOn] [datetime] NOT NULL 	    VT_DATE(7)    0
        */
        protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
        {
            // With bSetFields true, copies the record into m_dbFields; otherwise copies the fields
            // into the record. It returns false without copying when the field buffer is null or
            // empty. It also returns false after FireError when a cast or field access throws; a
            // failure partway through a read leaves only the earlier properties changed.
            CCxL2Record cxRecord = (CCxL2Record)baseRecord;

            // return false if not initialized...
            if (m_dbFields == null || m_dbFields.Count == 0)
                return false;

            try
            {
                if (bSetFields == true)
                {   // set value within collection's record fields
                    // Boxed values go in with their CLR types unchanged; enums are stored as
                    // enums, not as numbers.
                    m_dbFields[(int)eFields.AutoId].Value = cxRecord.AutoId;
                    m_dbFields[(int)eFields.L1Id].Value = cxRecord.L1ID;
                    m_dbFields[(int)eFields.BarcodeId].Value = cxRecord.BarcodeId;
                    m_dbFields[(int)eFields.Children].Value = cxRecord.ChildCount;
                    m_dbFields[(int)eFields.MediaType].Value = cxRecord.MediaType;
                    m_dbFields[(int)eFields.DisplayOrder].Value = cxRecord.DisplayOrder;
                    m_dbFields[(int)eFields.Name].Value = cxRecord.Name;
                    m_dbFields[(int)eFields.BatesNumber].Value = cxRecord.BatesNumber; 
                    m_dbFields[(int)eFields.Filename].Value = cxRecord.Filename;
                    m_dbFields[(int)eFields.RelativePath].Value = cxRecord.RelativePath;
                    m_dbFields[(int)eFields.SourceId].Value = cxRecord.SourceId;
                    m_dbFields[(int)eFields.SourceType].Value = cxRecord.SourceType;
                    m_dbFields[(int)eFields.WaitSeconds].Value = cxRecord.WaitSeconds;
                    m_dbFields[(int)eFields.Flags].Value = cxRecord.Flags;
                    m_dbFields[(int)eFields.CreatedBy].Value = cxRecord.CreatedBy;
                    m_dbFields[(int)eFields.CreatedOn].Value = cxRecord.CreatedOn;
                    m_dbFields[(int)eFields.ModifiedBy].Value = cxRecord.ModifiedBy;
                    m_dbFields[(int)eFields.ModifiedOn].Value = cxRecord.ModifiedOn;
                }
                else
                {   //set value within class! 
                    //NOTE: Can't exchange property outside of Collection (not Add/Delete/Update)
                    cxRecord.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
                    // Each read casts the boxed value to the exact type of its column: int columns
                    // to int, and smallint columns to short and then to the enum where one
                    // applies. A different type or a DBNull makes the cast throw, and control
                    // passes to the catch blocks below.
                    cxRecord.L1ID = (int)m_dbFields[(int)eFields.L1Id].Value;
                    cxRecord.BarcodeId = (int)m_dbFields[(int)eFields.BarcodeId].Value;
                    cxRecord.ChildCount = (int)m_dbFields[(int)eFields.Children].Value;
                    cxRecord.MediaType = (EOCMediaTypes)((short)m_dbFields[(int)eFields.MediaType].Value);
                    cxRecord.DisplayOrder = (int)m_dbFields[(int)eFields.DisplayOrder].Value;
                    cxRecord.Name = (string)m_dbFields[(int)eFields.Name].Value;
                    // BatesNumber is the only column read with a DBNull check, so a NULL in it
                    // becomes an empty string; every other column is cast directly.
                    cxRecord.BatesNumber = Convert.IsDBNull(m_dbFields[(int)eFields.BatesNumber].Value) ? 
                        string.Empty 
                        : (string)m_dbFields[(int)eFields.BatesNumber].Value;
                    cxRecord.Filename = (string)m_dbFields[(int)eFields.Filename].Value;
                    cxRecord.RelativePath = (string)m_dbFields[(int)eFields.RelativePath].Value;
                    cxRecord.SourceId = (string)m_dbFields[(int)eFields.SourceId].Value;
                    cxRecord.SourceType = (EOCMediaTypes)((short)m_dbFields[(int)eFields.SourceType].Value);
                    cxRecord.WaitSeconds = (short)m_dbFields[(int)eFields.WaitSeconds].Value;
                    cxRecord.Flags = (int)m_dbFields[(int)eFields.Flags].Value;
                    cxRecord.CreatedBy = (int)m_dbFields[(int)eFields.CreatedBy].Value;
                    cxRecord.CreatedOn = (DateTime)m_dbFields[(int)eFields.CreatedOn].Value;
                    cxRecord.ModifiedBy = (int)m_dbFields[(int)eFields.ModifiedBy].Value;
                    cxRecord.ModifiedOn = (DateTime)m_dbFields[(int)eFields.ModifiedOn].Value;
                }

                return true;
            }
            catch (System.Data.Common.DbException dbe)
            {
                // Both handlers report the same message together with the record's error items;
                // only the exception type passed on differs.
                FireError("Exchange", ErrFormatter.Message(69, this.TableName, bSetFields), dbe,
                     GetErrorItems(cxRecord));
            }
            catch (Exception e)
            {
                FireError("Exchange", ErrFormatter.Message(69, this.TableName, bSetFields), e,
                    GetErrorItems(cxRecord));
            }

            return false;
        }

        /// <summary>
        /// Supplies the table name that GetSQLSelect reads through m_strTableName.
        /// </summary>
        protected override void SetNames()
        {
            m_strTableName = TABLE_NAME;
        }

        /// <summary>
        /// Puts a default of the matching type into a field: zero for the integer columns, the zero
        /// enum value for MediaType and SourceType, an empty string for text, and the current local
        /// time for the two date columns.
        /// </summary>
        private void SetValue(eFields eField, COCRecordField ocField)
        {
            switch (eField)
            {
                case eFields.AutoId:
                case eFields.L1Id:
                case eFields.BarcodeId:
                case eFields.Children:
                case eFields.DisplayOrder:
                case eFields.WaitSeconds:
                case eFields.Flags:
                case eFields.CreatedBy:
                case eFields.ModifiedBy:
                    ocField.Value = 0;
                    break;
                case eFields.MediaType:
                case eFields.SourceType:
                    ocField.Value = (EOCMediaTypes)0;
                    break;
                case eFields.Name:
                case eFields.Filename:
                case eFields.RelativePath:
                case eFields.SourceId:
                case eFields.BatesNumber: 
                    ocField.Value = "";
                    break;
                case eFields.CreatedOn:
                case eFields.ModifiedOn:
                    ocField.Value = System.DateTime.Now;
                    break;

            }
        }
        #endregion


        #region Properties ...
        /// <summary>
        /// Setting this changes which rows GetSQLSelect and GetSQLFlush target and which parent
        /// GetNewRecord assigns. Records already in the collection keep their earlier CxL1 and
        /// L1ID.
        /// </summary>
        public CCxL1Record CxL1
        {
            get { return m_cxL1Record; }
            set { m_cxL1Record = value; }
        }
        #endregion
    }
}
