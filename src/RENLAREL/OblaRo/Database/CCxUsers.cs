/*
 * The Users table: one row a user of the case, with the name and the last time the user opened
 * it. Rows are written with parameters through the base collection.
 */
using System;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxUsers : CCxCaseRecords
    {
        public const string TABLE_NAME = "Users";

        public enum eFields
        {
            AutoId,
            Name,
            LastTime
        }

        public CCxUsers()
        {
        }

        public CCxUsers(COCCaseDatabase caseDatabase) : base(caseDatabase)
        {
        }

        /// <summary>
        /// Casting to CCxBaseRecord sends the call to the override below, which inserts the row
        /// directly.
        /// </summary>
        public CCxUser Add(CCxUser cxUser)
        {
            return (CCxUser)Add((CCxBaseRecord)cxUser);
        }

        public override CCxBaseRecord Add(CCxBaseRecord baseRecord)
        {
            return Insert(baseRecord);
        }

        /// <summary>
        /// Hides the base Dispose so that the caller gets this collection type back.
        /// </summary>
        public new CCxUsers Dispose()
        {
            return (CCxUsers)base.Dispose();
        }

        /// <summary>
        /// The user with the name, compared without case.
        /// </summary>
        public CCxUser Find(string strName)
        {
            // Scans only the loaded users, and the first match wins; String.Compare with
            // ignoreCase true follows the current culture, and a null name matches only a user
            // whose Name is null. Returns null when nothing matches.
            foreach (CCxUser cxUser in this)
            {
                if (String.Compare(cxUser.Name, strName, true) == 0)
                    return cxUser;
            }
            return null;
        }

        protected override string[] GetFieldNames()
        {
            return Enum.GetNames(typeof(eFields));
        }

        protected override CCxBaseRecord GetNewRecord()
        {
            // The new user is made without a link to this collection.
            return new CCxUser();
        }

        protected override bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
        {
            CCxUser cxUser = (CCxUser)baseRecord;

            // With no bound fields, the user is left as it is.
            if (m_dbFields == null || m_dbFields.Count == 0)
                return false;
            try
            {
                if (bSetFields)
                {
                    m_dbFields[(int)eFields.AutoId].Value = cxUser.AutoId;
                    m_dbFields[(int)eFields.Name].Value = cxUser.Name;
                    m_dbFields[(int)eFields.LastTime].Value = cxUser.LastTime;
                }
                else
                {
                    // Values are unboxed to exact types, so a column stored as another type throws
                    // and is reported below.
                    cxUser.AutoId = (int)m_dbFields[(int)eFields.AutoId].Value;
                    cxUser.Name = (string)m_dbFields[(int)eFields.Name].Value;
                    cxUser.LastTime = (DateTime)m_dbFields[(int)eFields.LastTime].Value;
                }
                return true;
            }
            catch (Exception e)
            {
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
