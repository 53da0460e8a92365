/*
 * The Highlighters table: the colours, groups and descriptions that designations are marked
 * with. Rows are written with parameters through the base collection.
 */
using System;
using System.Drawing;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxHighlighters : CCxCaseRecords
    {
        public const string TABLE_NAME = "Highlighters";

        /// <summary>
        /// The member order is the column order. GetFieldNames returns these names in declaration
        /// order, and Exchange indexes m_dbFields by casting each member to int, so reordering or
        /// inserting a member moves every column after it.
        /// </summary>
        public enum eFields
        {
            AutoId,
            Description,
            RGBColor,
            GroupID
        }

        public CCxHighlighters()
        {
        }

        public CCxHighlighters(COCCaseDatabase caseDatabase) : base(caseDatabase)
        {
        }

        /// <summary>
        /// Adds a highlighter with the colour, group and description to the table.
        /// </summary>
        public CCxHighlighter Add(Color sysColor, EOCHighlighterGroups eGroup, string strDescription)
        {
            // SysColor keeps the colour's ToArgb value in the record's packed RGBColor, and
            // Exchange writes that value to the RGBColor column.
            CCxHighlighter cxHighlighter = new CCxHighlighter();

            cxHighlighter.SysColor = sysColor;
            cxHighlighter.GroupID = eGroup;
            cxHighlighter.Description = strDescription;
            // Goes through the Add override below, so the record is inserted into the table, not
            // just built in memory.
            return (CCxHighlighter)Add(cxHighlighter);
        }

        public override CCxBaseRecord Add(CCxBaseRecord baseRecord)
        {
            return Insert(baseRecord);
        }

        public new CCxHighlighters Dispose()
        {
            return (CCxHighlighters)base.Dispose();
        }

        public new CCxHighlighter Find(long lAutoId)
        {
            return (CCxHighlighter)base.Find(lAutoId, false);
        }

        /// <summary>
        /// The highlighter with the name, compared without case.
        /// </summary>
        public CCxHighlighter Find(string strName)
        {
            foreach (CCxHighlighter cxHighlighter in this)
            {
                // Name returns the record's name, or its description when the name is empty, so a
                // highlighter that has only a description is still found by it. The true argument
                // makes the comparison ignore case.
                if (String.Compare(cxHighlighter.Name, strName, true) == 0)
                    return cxHighlighter;
            }
            return null;
        }

        public new CCxHighlighter this[int iIndex]
        {
            get { return (CCxHighlighter)base[iIndex]; }
        }

        protected override string[] GetFieldNames()
        {
            return Enum.GetNames(typeof(eFields));
        }

        protected override CCxBaseRecord GetNewRecord()
        {
            return new CCxHighlighter();
        }

        protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
        {
            CCxHighlighter cxHighlighter = (CCxHighlighter)baseRecord;

            // With no field list there is nothing to copy to or from, so the exchange fails
            // without raising an error.
            if (m_dbFields == null || m_dbFields.Count == 0)
                return false;
            try
            {
                // True copies the record into the fields before a write; false copies a row's
                // fields back into the record.
                if (bSetFields)
                {
                    m_dbFields[(int)eFields.AutoId].Value = cxHighlighter.AutoId;
                    m_dbFields[(int)eFields.Description].Value = cxHighlighter.Description;
                    m_dbFields[(int)eFields.RGBColor].Value = cxHighlighter.RGBColor;
                    // GroupID is stored as a short, and the read branch unboxes it as a short
                    // before the enum conversion, because unboxing a boxed value to another type
                    // throws.
                    m_dbFields[(int)eFields.GroupID].Value = (short)cxHighlighter.GroupID;
                }
                else
                {
                    cxHighlighter.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
                    cxHighlighter.Description = (string)m_dbFields[(int)eFields.Description].Value;
                    // The column is unboxed as an int and widened into the long property, so a
                    // stored ARGB such as black, -16777216, comes back negative just as it went
                    // in.
                    cxHighlighter.RGBColor = (int)m_dbFields[(int)eFields.RGBColor].Value;
                    cxHighlighter.GroupID = (EOCHighlighterGroups)(short)m_dbFields[(int)eFields.GroupID].Value;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failed cast or field access lands here: the error is reported with the table
                // name and direction, and the method returns false.
                FireError("Exchange", ErrFormatter.Message(COCCaseDatabase.EF_CX_RECORD_EXCHANGE_FIELDS_EX, TableName, bSetFields), e, GetErrorItems(baseRecord));
            }
            return false;
        }

        protected override void SetNames()
        {
            m_strTableName = TABLE_NAME;
        }
    }
}
