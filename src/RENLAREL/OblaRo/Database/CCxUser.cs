/*
 * A case record for a user that adds only a settable LastTime DateTime.
 */
using System;
using RENLAREL.OblaRo.CSLib;


namespace RENLAREL.OblaRo.Database
{
    public class CCxUser : CCxCaseRecord
    {
        protected DateTime m_dtLastTime;
        public DateTime LastTime
        {
            get { return m_dtLastTime; }
            set { m_dtLastTime = value; }
        }
    }
}
