/*
 * Maps rows of the L4Media table to CCxL4Record objects that belong to one L3 parent record.
 * GetFieldNames and the positional m_dbFields indexes in Exchange both follow the order of
 * eFields, so the enum, the column list and the indexes must change together. Insert, update,
 * delete and select statements are built as text, with the text columns passed through SQLEncode.
 * Select and delete filter on the AutoId of the CxL3 parent. New records get their collection,
 * parent and L3Id from this collection. Exchange copies values between a record and the field list
 * in either direction.
 */
using System;
using System.Data.Common;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxL4Records : CCxCaseRecords
    {
        #region members

        public const String TABLE_NAME = "L4Media";

        /// <summary>
        /// Column names of L4Media; each value is the position of that column in m_dbFields as
        /// Exchange reads and writes it.
        /// </summary>
        public enum eFields
        {
            AutoId			= 0,
            L3Id			= 1,
            BarcodeId		= 2,
            MediaType		= 3,
            DisplayOrder	= 4,
            Name			= 5,
            SourceId		= 6,
            SourceType		= 7,
            Start			= 8,
            PGLN			= 9,
            Flags			= 10,
            CreatedBy		= 11,
            CreatedOn		= 12,
            ModifiedBy		= 13,
            ModifiedOn		= 14
        };
        /// <summary>
        /// Parent L3 record; its AutoId filters GetSQLSelect and GetSQLFlush and is copied into new
        /// records.
        /// </summary>
        private CCxL3Record m_cxL3Record;


        #endregion

        #region construction/destruction

        public CCxL4Records() 
        {
            m_strTableName = CCxL4Records.TABLE_NAME;
        }

        public CCxL4Records(COCCaseDatabase caseDatabase) : base(caseDatabase) { }

        #endregion
        
        #region public methods
        
        public CCxL4Record Add(CCxL4Record cxL4Record)
        {
            return (CCxL4Record)base.Add(cxL4Record);
        }
        public new CCxL4Records Dispose()
        {
            return (CCxL4Records)base.Dispose();
        }
        public CCxL4Record Find(Int64 lAutoId, Boolean bBarcode)
        {
            return (CCxL4Record)base.Find(lAutoId, bBarcode);
        }
        /// <summary>
        /// Looks up by AutoId only, passing false for bBarcode.
        /// </summary>
        public CCxL4Record Find(Int64 lAutoId)
        {
            return this.Find(lAutoId, false);
        }
        public CCxL4Record this[int iIndex]
        {
            get { return (CCxL4Record)base[iIndex]; }
        }
        public CCxL4Record GetAt(Int32 iIndex)
        {
            return (CCxL4Record)base.GetAt(iIndex);
        }
        /// <summary>
        /// Lists every column except AutoId. Every value, numbers included, is quoted. Enum values
        /// are written as their Int32 numbers, and only Name and SourceId go through SQLEncode.
        /// </summary>
        public override String GetSQLInsert(CCxBaseRecord baseRecord)
        {
            CCxL4Record cxL4Record = (CCxL4Record)baseRecord;
            String strCommand = "INSERT INTO " + this.TableName + "(";

            strCommand += CCxL4Records.eFields.L3Id.ToString() + ",";
            strCommand += CCxL4Records.eFields.BarcodeId.ToString() + ",";
            strCommand += CCxL4Records.eFields.MediaType.ToString() + ",";
            strCommand += CCxL4Records.eFields.DisplayOrder.ToString() + ",";
            strCommand += CCxL4Records.eFields.Name.ToString() + ",";
            strCommand += CCxL4Records.eFields.SourceId.ToString() + ",";
            strCommand += CCxL4Records.eFields.SourceType.ToString() + ",";
            strCommand += CCxL4Records.eFields.Start.ToString() + ",";
            strCommand += CCxL4Records.eFields.PGLN.ToString() + ",";
            strCommand += CCxL4Records.eFields.Flags.ToString() + ",";
            strCommand += CCxL4Records.eFields.CreatedBy.ToString() + ",";
            strCommand += CCxL4Records.eFields.CreatedOn.ToString() + ",";
            strCommand += CCxL4Records.eFields.ModifiedBy.ToString() + ",";
            strCommand += CCxL4Records.eFields.ModifiedOn.ToString() + ")";

            strCommand += " VALUES(";
            strCommand += "'" + cxL4Record.L3Id.ToString() + "',";
            strCommand += "'" + cxL4Record.BarcodeId.ToString() + "',";
            strCommand += "'" + ((Int32)cxL4Record.MediaType).ToString() + "',";
            strCommand += "'" + cxL4Record.DisplayOrder.ToString() + "',";
            strCommand += "'" + SQLEncode(cxL4Record.Name) + "',";
            strCommand += "'" + SQLEncode(cxL4Record.SourceId) + "',";
            strCommand += "'" + ((Int32)cxL4Record.SourceType).ToString () + "',";
            strCommand += "'" + cxL4Record.StartTime.ToString() + "',";
            strCommand += "'" + cxL4Record.PGLN.ToString() + "',";
            strCommand += "'" + cxL4Record.Flags.ToString() + "',";
            strCommand += "'" + cxL4Record.CreatedBy.ToString() + "',";
            strCommand += "'" + cxL4Record.CreatedOn.ToString() + "',";
            strCommand += "'" + cxL4Record.ModifiedBy.ToString() + "',";
            strCommand += "'" + cxL4Record.ModifiedOn.ToString() + "')";

            return strCommand;
        }
        /// <summary>
        /// Sets the same columns as GetSQLInsert and targets the row by its unquoted AutoId, e.g.
        /// "... WHERE AutoId = 305;".
        /// </summary>
        public override String GetSQLUpdate(CCxBaseRecord baseRecord)
        {
            CCxL4Record cxL4Record = (CCxL4Record)baseRecord;
            String strCommand = "UPDATE " + this.TableName + " SET ";

            strCommand += CCxL4Records.eFields.L3Id.ToString() + " = '" + cxL4Record.L3Id.ToString() + "',";
            strCommand += CCxL4Records.eFields.BarcodeId.ToString() + " = '" + cxL4Record.BarcodeId.ToString() + "',";
            strCommand += CCxL4Records.eFields.MediaType.ToString() + " = '" + ((Int32)cxL4Record.MediaType).ToString () + "',";
            strCommand += CCxL4Records.eFields.DisplayOrder.ToString() + " = '" + cxL4Record.DisplayOrder.ToString() + "',";
            strCommand += CCxL4Records.eFields.Name.ToString() + " = '" + SQLEncode(cxL4Record.Name) + "',";
            strCommand += CCxL4Records.eFields.SourceId.ToString() + " = '" + SQLEncode(cxL4Record.SourceId) + "',";
            strCommand += CCxL4Records.eFields.SourceType.ToString() + " = '" + ((Int32)cxL4Record.SourceType).ToString () + "',";
            strCommand += CCxL4Records.eFields.Start.ToString() + " = '" + cxL4Record.StartTime.ToString() + "',";
            strCommand += CCxL4Records.eFields.PGLN.ToString() + " = '" + cxL4Record.PGLN.ToString() + "',";
            strCommand += CCxL4Records.eFields.Flags.ToString() + " = '" + cxL4Record.Flags.ToString() + "',";
            strCommand += CCxL4Records.eFields.CreatedBy.ToString() + " = '" + cxL4Record.CreatedBy.ToString() + "',";
            strCommand += CCxL4Records.eFields.CreatedOn.ToString() + " = '" + cxL4Record.CreatedOn.ToString() + "',";
            strCommand += CCxL4Records.eFields.ModifiedBy.ToString() + " = '" + cxL4Record.ModifiedBy.ToString() + "',";
            strCommand += CCxL4Records.eFields.ModifiedOn.ToString() + " = '" + cxL4Record.ModifiedOn.ToString() + "'";

            strCommand += " WHERE AutoId = ";

            strCommand += cxL4Record.AutoId.ToString();
            strCommand += ";";

            return strCommand;
        }
        /// <summary>
        /// Deletes every row under the CxL3 parent; CxL3 must be set before this is called, because
        /// its AutoId is read directly.
        /// </summary>
        public override String GetSQLFlush()
        {
            String strCommand = "DELETE FROM ";

            strCommand += this.TableName;
            strCommand += " WHERE L3Id = ";
            strCommand += m_cxL3Record.AutoId.ToString();
            strCommand += ";";
            return strCommand;
        }
        /// <summary>
        /// With no CxL3 parent the statement has no filter, no ordering and no trailing semicolon,
        /// so it reads the whole table.
        /// </summary>
        public override String GetSQLSelect()
        {
            String strCommand = "SELECT * FROM " + m_strTableName;

            if (m_cxL3Record != null)
            {
                strCommand += " WHERE L3Id = ";
                strCommand += m_cxL3Record.AutoId.ToString();
                strCommand += " ORDER BY ";
                strCommand += CCxL4Records.eFields.DisplayOrder.ToString();
                strCommand += ";";
            }
            return strCommand;
        }
        #endregion
        
        #region private overrides
        
        /// <summary>
        /// Column names come straight from eFields, in declared order, which is the order Exchange
        /// indexes by.
        /// </summary>
        protected override String[] GetFieldNames()
        {
            return Enum.GetNames(typeof(CCxL4Records.eFields));
        }//GetFieldNames
        
        /// <summary>
        /// A new record is attached to this collection and to the CxL3 parent. L3Id is copied only
        /// when a parent is set; otherwise the record keeps its own default.
        /// </summary>
        protected override CCxBaseRecord GetNewRecord()
        {
            CCxL4Record cxL4Record = new CCxL4Record();

            if (cxL4Record != null)
            {
                cxL4Record.Collection = this;
                cxL4Record.CxL3 = m_cxL3Record;
                if (m_cxL3Record != null)
                {
                    cxL4Record.L3Id = m_cxL3Record.AutoId;
                }
            }
            return cxL4Record;
        }//GetNewRecord

        /// <summary>
        /// When bSetFields is true, copies the record into m_dbFields; otherwise copies m_dbFields
        /// into the record, using indexes 0 to 14 in eFields order. Returns false when the field
        /// list is null or empty. It also returns false when any cast or assignment throws, after
        /// reporting the error through FireError.
        /// </summary>
        protected override Boolean Exchange(CCxBaseRecord baseRecord, Boolean bSetFields)
        {
            CCxL4Record cxL4Record = (CCxL4Record)baseRecord;
            
            if (m_dbFields == null || m_dbFields.Count == 0)
            {
                return false;
            }
            try
            {
                if (bSetFields)
                {
                    // A Link record always carries its default name: it replaces Name before the
                    // value is stored, and the read branch does the same after loading.
                    if (cxL4Record.MediaType == EOCMediaTypes.Link)
                        cxL4Record.Name = cxL4Record.GetDefaultName();

                    m_dbFields[0].Value = cxL4Record.AutoId;
                    m_dbFields[1].Value = cxL4Record.L3Id;
                    m_dbFields[2].Value = cxL4Record.BarcodeId;
                    m_dbFields[3].Value = cxL4Record.MediaType;
                    m_dbFields[4].Value = cxL4Record.DisplayOrder;
                    m_dbFields[5].Value = cxL4Record.Name;
                    m_dbFields[6].Value = cxL4Record.SourceId;
                    m_dbFields[7].Value = cxL4Record.SourceType;
                    m_dbFields[8].Value = cxL4Record.StartTime;
                    m_dbFields[9].Value = cxL4Record.PGLN;
                    m_dbFields[10].Value = cxL4Record.Flags;
                    m_dbFields[11].Value = cxL4Record.CreatedBy;
                    m_dbFields[12].Value = cxL4Record.CreatedOn;
                    m_dbFields[13].Value = cxL4Record.ModifiedBy;
                    m_dbFields[14].Value = cxL4Record.ModifiedOn;
                }
                else
                {
                    // These unboxing casts need the exact stored type: Int16 for MediaType and
                    // SourceType, Double for StartTime, Int32 for the ids and counters. Any other
                    // type, or a null for a value type, throws and ends in the general catch.
                    cxL4Record.AutoId       = (Int32)m_dbFields[0].Value;
                    cxL4Record.L3Id         = (Int32)m_dbFields[1].Value;
                    cxL4Record.BarcodeId    = (Int32)m_dbFields[2].Value;
                    cxL4Record.MediaType    = (EOCMediaTypes)((Int16)m_dbFields[3].Value);
                    cxL4Record.DisplayOrder = (Int32)m_dbFields[4].Value;
                    cxL4Record.Name         = (String)m_dbFields[5].Value;
                    cxL4Record.SourceId     = (String)m_dbFields[6].Value;
                    cxL4Record.SourceType   = (EOCMediaTypes)((Int16)m_dbFields[7].Value);
                    cxL4Record.StartTime    = (Double)m_dbFields[8].Value;
                    cxL4Record.PGLN         = (Int32)m_dbFields[9].Value;
                    cxL4Record.Flags        = (Int32)m_dbFields[10].Value;
                    cxL4Record.CreatedBy    = (Int32)m_dbFields[11].Value;
                    cxL4Record.CreatedOn    = (DateTime)m_dbFields[12].Value;
                    cxL4Record.ModifiedBy   = (Int32)m_dbFields[13].Value;
                    cxL4Record.ModifiedOn   = (DateTime)m_dbFields[14].Value;

                    if (cxL4Record.MediaType == EOCMediaTypes.Link)
                        cxL4Record.Name = cxL4Record.GetDefaultName();
                }
                return true;
            }
            catch (DbException dbException)
            {
                this.FireError("Exchange", ErrFormatter.Message(69, this.TableName, bSetFields), dbException, GetErrorItems(baseRecord));
            }
            catch (Exception exception)
            {
                this.FireError("Exchange", ErrFormatter.Message(69, this.TableName, bSetFields), exception, GetErrorItems(baseRecord));
            }
            return false;
        }//Exchange
        
        protected override void SetNames()
        {
            m_strTableName = CCxL4Records.TABLE_NAME;
        }
        
        #endregion
        
        #region private methods

        /// <summary>
        /// Gives a field the empty value for its type: 0 for the numeric columns, Unknown for
        /// MediaType and SourceType, "" for Name and SourceId, and the current local time for the
        /// two timestamps.
        /// </summary>
        private void SetValue(eFields eField, COCRecordField ocField)
        {
            switch (eField)
            {
                case eFields.AutoId:
                case eFields.L3Id:
                case eFields.BarcodeId:
                case eFields.DisplayOrder:
                case eFields.Start:
                case eFields.PGLN:
                case eFields.Flags:
                case eFields.CreatedBy:
                case eFields.ModifiedBy:
                    ocField.Value = 0;
                    break;

                case eFields.MediaType:
                case eFields.SourceType:
                    ocField.Value = EOCMediaTypes.Unknown;
                    break;

                case eFields.Name:
                case eFields.SourceId:
                    ocField.Value = "";
                    break;

                case eFields.CreatedOn:
                case eFields.ModifiedOn:
                    ocField.Value = System.DateTime.Now;
                    break;
            }
        }//SetValue
        
        #endregion
        

        #region public properties

        /// <summary>
        /// Must be set before new records are created or the flush statement is built, since both
        /// read it.
        /// </summary>
        public CCxL3Record CxL3
        {
            get { return m_cxL3Record; }
            set { m_cxL3Record = value; }
        }
        
        #endregion
    }
}
