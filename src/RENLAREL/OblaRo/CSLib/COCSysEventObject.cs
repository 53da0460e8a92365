/*
 * A named value with its own delimiter, where ToString joins name, delimiter and value; with the
 * default delimiter, the name "Id" and the value "7" give "Id=7".
 */
namespace RENLAREL.OblaRo.CSLib {
    public class COCSysEventObject {
        protected string m_strName;
        protected string m_strValue;
        protected string m_strDelimiter = "=";

        public COCSysEventObject() {
        }

        public COCSysEventObject(string strName) {
            m_strName = strName;
        }

        public COCSysEventObject(string strName, string strValue) {
            m_strName = strName;
            m_strValue = strValue;
        }

        public COCSysEventObject(string strName, string strDelimiter, string strValue) {
            m_strName = strName;
            m_strDelimiter = strDelimiter;
            m_strValue = strValue;
        }

        /// <summary>
        /// C# concatenation turns a null part into an empty string, so an object with a name but no
        /// value gives "Id=".
        /// </summary>
        public override string ToString() {
            string strText = m_strName + m_strDelimiter + m_strValue;
            return strText;
        }

        public string Name {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public string Value {
            get { return m_strValue; }
            set { m_strValue = value; }
        }

        public string Delimiter {
            get { return m_strDelimiter; }
            set { m_strDelimiter = value; }
        }
    }
}
