/*
 * The presentation scenes (L2 rows of type Scene) whose source is one record: its dotted id is
 * the scene's SourceId, or with IncludeDescendants the id of one of its descendants. The scenes
 * are the records their presentations hold, found by their dotted ids; the list is a query
 * result only and owns none of them.
 */
using System;
using System.Data.Common;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxScenes : CCxL2Records
    {
        private CCxCaseRecord m_cxSource;
        private bool m_bIncludeDescendants = true;

        public CCxScenes(COCCaseDatabase caseDatabase) : base(caseDatabase)
        {
        }

        public override bool Fill()
        {
            COCRecordFields dbParameters = new COCRecordFields();
            CCxL2Record cxScene = null;
            string strSQL = "";
            string strId = "";

            if (m_cxSource == null || Database == null || Database.IsConnected == false)
                return false;
            if ((strId = Database.GetUniqueId(m_cxSource)) == null || strId.Length == 0)
                return false;

            dbParameters.Add(new COCRecordField(eFields.MediaType.ToString(), (short)EOCMediaTypes.Scene));
            dbParameters.Add(new COCRecordField(eFields.SourceId.ToString(), strId));
            dbParameters.Add(new COCRecordField("Descendants", strId + ".%"));
            strSQL = "SELECT L1Id, AutoId FROM " + TableName + " WHERE MediaType = @MediaType AND (SourceId = @SourceId";
            if (m_bIncludeDescendants)
                strSQL += " OR SourceId LIKE @Descendants";
            strSQL += ") ORDER BY L1Id, DisplayOrder";
            try
            {
                using (DbCommand dbCommand = Database.CreateCommand(strSQL, dbParameters))
                {
                    using (DbDataReader dbReader = dbCommand.ExecuteReader())
                    {
                        while (dbReader.Read())
                        {
                            strId = Convert.ToInt64(dbReader[0]).ToString() + "." + Convert.ToInt64(dbReader[1]).ToString();
                            if ((cxScene = Database.GetCaseRecord(strId, true) as CCxL2Record) != null)
                                AddList(cxScene);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                FireError("Fill", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_FILL_EX, TableName, strSQL), e, null);
            }
            return false;
        }

        public CCxCaseRecord CxSource
        {
            get { return m_cxSource; }
            set { m_cxSource = value; }
        }

        public bool IncludeDescendants
        {
            get { return m_bIncludeDescendants; }
            set { m_bIncludeDescendants = value; }
        }
    }
}
