/*
 * Loads the link-type media rows that belong to one source record and replaces each with the full
 * record it points to. The SQL builders filter L4Media on the Link media type and on a SourceId
 * equal to the source's unique id or a dotted id below it. Fill then walks each loaded row up
 * through its L3 and L2 parents to build a dotted path, and fetches the resolved record from the
 * case database. CxSource must be set first, or both builders return an empty string.
 */
using System;
using System.Drawing.Design;
using System.Data.Common;
using System.Xml.Schema;

namespace RENLAREL.OblaRo.Database
{
    public class CCxL4Links : CCxL4Records
    {
        #region members

        /// <summary>
        /// Record whose unique id is matched against SourceId; while null, GetSQLFlush and
        /// GetSQLSelect return "".
        /// </summary>
        private CCxCaseRecord m_cxSource;

        #endregion

        #region construction/destruction

        public CCxL4Links() { }
        public CCxL4Links(COCCaseDatabase caseDatabase) : base(caseDatabase) { }
        #endregion

        #region public methods

        /// <summary>
        /// Deletes the same rows GetSQLSelect reads. The LIKE pattern puts a dot after the id, so
        /// id 3.8 matches SourceId 3.8 and 3.8.21 but not 3.80.
        /// </summary>
        public override String GetSQLFlush()
        {
            String strCommand = "DELETE FROM " + this.TableName;
            String strId = "";

            if (m_cxSource == null || this.Database == null)
            {
                return "";
            }
            if ((strId = this.Database.GetUniqueId(m_cxSource)) == null ||
                    strId.Length == 0)
            {
                return "";
            }
            strCommand += " WHERE ";
            strCommand += CCxL4Records.eFields.MediaType.ToString();
            strCommand += " = ";
            strCommand += ((Int32)CSLib.EOCMediaTypes.Link).ToString();
            strCommand += " AND (";
            strCommand += CCxL4Records.eFields.SourceId.ToString();
            strCommand += " = '" + SQLEncode(strId) + "'";
            strCommand += " OR ";
            strCommand += CCxL4Records.eFields.SourceId.ToString();
            strCommand += " LIKE '" + SQLEncode(strId) + ".%')";
            strCommand += ";";

            return strCommand;
        }
        public override String GetSQLSelect()
        {
            String strCommand = "SELECT * FROM " + m_strTableName;
            String strId = "";

            if (m_cxSource == null || this.Database == null)
            {
                return "";
            }
            if ((strId = this.Database.GetUniqueId(m_cxSource)) == null ||
                    strId.Length == 0)
            {
                return "";
            }
            strCommand += " WHERE ";	
            strCommand += CCxL4Records.eFields.MediaType.ToString();
            strCommand += " = ";
            strCommand += ((Int32)CSLib.EOCMediaTypes.Link).ToString();
            strCommand += " AND (";
            strCommand += CCxL4Records.eFields.SourceId.ToString();
            strCommand += " = '" + SQLEncode(strId) + "'";
            strCommand += " OR ";
            strCommand += CCxL4Records.eFields.SourceId.ToString();
            strCommand += " LIKE '" + SQLEncode(strId) + ".%')";
            // Sorting by L3Id then DisplayOrder keeps links grouped by parent, in display order.
            strCommand += " ORDER BY ";
            strCommand += CCxL4Records.eFields.L3Id.ToString(); 
            strCommand += ",";
            strCommand += CCxL4Records.eFields.DisplayOrder.ToString();
            strCommand += ";";

            return strCommand;
        }
        /// <summary>
        /// Keeps only links that resolve: each loaded row is swapped for the record GetAppExchange
        /// returns, and rows it cannot resolve are dropped. Returns false if the database or its
        /// CxL1Records is missing or the inherited Fill fails; an empty result still returns true.
        /// </summary>
        public override Boolean Fill()
        {
            CCxL4Records cxL4Records = null;
            CCxL4Record cxL4Record = null;

            if (this.Database == null)
            {
                return false;
            }
            if (this.Database.CxL1Records == null)
            {
                return false;
            }            
            if (!base.Fill())
            {
                return false;
            }
            if (this.Count == 0)
            {
                return true;
            }
            // Resolved records go into a separate collection because this one is being enumerated;
            // this collection is cleared and refilled only after the loop.
            cxL4Records = new CCxL4Records(this.Database);

            foreach (CCxL4Record cxLink in this)
            {
                if ((cxL4Record = GetAppExchange(cxLink, true)) != null)
                {
                    cxL4Records.AddList(cxL4Record);
                }
            }
            this.Clear();

            foreach (CCxL4Record cxItem in cxL4Records)
            {
                this.AddList(cxItem);
            }
            cxL4Records.Clear();

            return true;
        }

        #endregion

        #region protected methods

        protected CCxL4Record GetAppExchange(CCxL4Record cxL4Record, Boolean bSilent)
        {
            String strWhat = "";       
            Int64 lListId = 0;
            Int64 lMacroId = 0;
            Boolean bAbort = false;

            CCxL3Records cxL3Records = new CCxL3Records(this.Database);
            CCxL2Records cxL2Records = new CCxL2Records(this.Database);

            // The loop runs at most once: a break goes to the null return, and reaching the end
            // sets bAbort to mark success.
            while(!bAbort)
            {
                cxL3Records.Fill(cxL4Record.L3Id);
                if (cxL3Records.Count > 0)
                {
                    lMacroId = cxL3Records[0].L2Id;
                    cxL3Records.Clear();
                }
                // An empty L3 lookup leaves lMacroId at 0, so that case also stops here.
                if (lMacroId <= 0)
                    break;                
                
                cxL2Records.Fill(lMacroId);
                if (cxL2Records.Count > 0)
                {
                    lListId = cxL2Records[0].L1ID;
                    cxL2Records.Clear();
                }
                if (lListId <= 0)
                    break;
                
                strWhat = lListId.ToString() + ".";
                strWhat += lMacroId.ToString() + ".";
                strWhat += cxL4Record.L3Id.ToString() + ".";
                strWhat += cxL4Record.AutoId.ToString ();

                bAbort = true;
            }
            if (bAbort)
            {
                return (CCxL4Record)this.Database.GetCaseRecord(strWhat, bSilent);
            }
            return null;
        }


        #endregion


        #region getters/setters
        
        public CCxCaseRecord CxSource
        {
            get { return m_cxSource; }
            set { m_cxSource = value; }			
        }
        #endregion
    }
}
