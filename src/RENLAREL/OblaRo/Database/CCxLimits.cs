/*
 * The Limits table: the extents of an L2 video or of an L3 designation or clip (start and stop
 * times, first and last page:line, tuning flags, highlighter, XML id and longest line time). An
 * L2's limits are the rows with its L2Id and no L3Id; an L3's are the rows with its L3Id. Rows
 * are read and written with parameters through the base collection.
 */
using System;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// When both owners are set, CxL3 takes precedence in Fill and GetNewRecord, so a collection
    /// serves one owner at a time.
    /// </summary>
    public class CCxLimits : CCxCaseRecords
    {
        public const string TABLE_NAME = "Limits";

        /// <summary>
        /// Exchange indexes m_dbFields by casting these members to int, so their positions must
        /// match the order GetFieldNames gives.
        /// </summary>
        public enum eFields
        {
            AutoId,
            L2Id,
            L3Id,
            Start,
            Stop,
            FirstPGLN,
            LastPGLN,
            MaxLineTime,
            HighlighterId,
            XMLId,
            Flags
        }

        private CCxL2Record m_cxL2Record;
        private CCxL3Record m_cxL3Record;

        public CCxLimits()
        {
        }

        public CCxLimits(COCCaseDatabase caseDatabase) : base(caseDatabase)
        {
        }

        /// <summary>
        /// Casting to CCxBaseRecord sends the call to the override below, which inserts the row
        /// directly.
        /// </summary>
        public CCxLimit Add(CCxLimit cxLimit)
        {
            return (CCxLimit)Add((CCxBaseRecord)cxLimit);
        }

        public override CCxBaseRecord Add(CCxBaseRecord baseRecord)
        {
            return Insert(baseRecord);
        }

        public new CCxLimit this[int iIndex]
        {
            get { return (CCxLimit)base[iIndex]; }
        }

        /// <summary>
        /// Reads the limits of the L3 record, or of the L2 record when there is no L3.
        /// </summary>
        public override bool Fill()
        {
            COCRecordFields dbParameters = new COCRecordFields();

            // Parameter names come from eFields, so the field named L3Id becomes @L3Id in the
            // statement.
            if (m_cxL3Record != null)
            {
                dbParameters.Add(new COCRecordField(eFields.L3Id.ToString(), m_cxL3Record.AutoId));
                return Fill("SELECT * FROM " + TableName + " WHERE L3Id = @L3Id", dbParameters, false, null);
            }
            if (m_cxL2Record != null)
            {
                dbParameters.Add(new COCRecordField(eFields.L2Id.ToString(), m_cxL2Record.AutoId));
                // An L2 with AutoId 5 reads the rows with L2Id 5 and L3Id 0, which leaves out the
                // limits of its L3 rows.
                return Fill("SELECT * FROM " + TableName + " WHERE L2Id = @L2Id AND L3Id = 0", dbParameters, false, null);
            }
            // With neither owner set, no query runs.
            return false;
        }

        protected override string[] GetFieldNames()
        {
            return Enum.GetNames(typeof(eFields));
        }

        protected override CCxBaseRecord GetNewRecord()
        {
            // A new limit is built around its owner, the L3 first and otherwise the L2, which may
            // be null.
            if (m_cxL3Record != null)
                return new CCxLimit(m_cxL3Record);
            return new CCxLimit(m_cxL2Record);
        }

        protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
        {
            CCxLimit cxLimit = (CCxLimit)baseRecord;

            // With no bound fields, the limit is left as it is.
            if (m_dbFields == null || m_dbFields.Count == 0)
                return false;
            try
            {
                if (bSetFields)
                {
                    m_dbFields[(int)eFields.AutoId].Value = cxLimit.AutoId;
                    m_dbFields[(int)eFields.L2Id].Value = cxLimit.CxL2Id;
                    m_dbFields[(int)eFields.L3Id].Value = cxLimit.CxL3Id;
                    m_dbFields[(int)eFields.Start].Value = cxLimit.Start;
                    m_dbFields[(int)eFields.Stop].Value = cxLimit.Stop;
                    m_dbFields[(int)eFields.FirstPGLN].Value = cxLimit.FirstPGLN;
                    m_dbFields[(int)eFields.LastPGLN].Value = cxLimit.LastPGLN;
                    m_dbFields[(int)eFields.MaxLineTime].Value = cxLimit.MaxLineTime;
                    m_dbFields[(int)eFields.HighlighterId].Value = cxLimit.HighlighterId;
                    m_dbFields[(int)eFields.XMLId].Value = cxLimit.XMLId;
                    m_dbFields[(int)eFields.Flags].Value = cxLimit.Flags;
                }
                else
                {
                    // Values are unboxed to exact types, int for ids, positions and flags and
                    // double for Start, Stop and MaxLineTime; a column stored as another type
                    // throws and is reported below.
                    cxLimit.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
                    cxLimit.CxL2Id = (int)m_dbFields[(int)eFields.L2Id].Value;
                    cxLimit.CxL3Id = (int)m_dbFields[(int)eFields.L3Id].Value;
                    cxLimit.Start = (double)m_dbFields[(int)eFields.Start].Value;
                    cxLimit.Stop = (double)m_dbFields[(int)eFields.Stop].Value;
                    cxLimit.FirstPGLN = (int)m_dbFields[(int)eFields.FirstPGLN].Value;
                    cxLimit.LastPGLN = (int)m_dbFields[(int)eFields.LastPGLN].Value;
                    cxLimit.MaxLineTime = (double)m_dbFields[(int)eFields.MaxLineTime].Value;
                    cxLimit.HighlighterId = (int)m_dbFields[(int)eFields.HighlighterId].Value;
                    cxLimit.XMLId = (int)m_dbFields[(int)eFields.XMLId].Value;
                    cxLimit.Flags = (int)m_dbFields[(int)eFields.Flags].Value;
                }
                return true;
            }
            catch (Exception e)
            {
                // Failures are reported with the record's error items and end in false.
                FireError("Exchange", ErrFormatter.Message(COCCaseDatabase.EF_CX_RECORD_EXCHANGE_FIELDS_EX, TableName, bSetFields), e, GetErrorItems(baseRecord));
            }
            return false;
        }

        protected override void SetNames()
        {
            m_strTableName = TABLE_NAME;
        }

        /// <summary>
        /// Setting an owner affects only later fills and new records.
        /// </summary>
        public CCxL2Record CxL2
        {
            get { return m_cxL2Record; }
            set { m_cxL2Record = value; }
        }

        public CCxL3Record CxL3
        {
            get { return m_cxL3Record; }
            set { m_cxL3Record = value; }
        }
    }
}
