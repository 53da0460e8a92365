/*
 * A list of event objects built on CollectionBase. Add returns the added object, or null if the
 * add throws, and SetValue updates the first object with a matching name. ToString joins the items
 * inside brackets, using the collection's delimiter, which is two spaces by default.
 */
using System.Collections;

namespace RENLAREL.OblaRo.CSLib {
    public class COCSysEventObjects : CollectionBase {
        protected string m_strDelimiter = "  ";

        public COCSysEventObjects() {
        }

        public virtual COCSysEventObject Add(COCSysEventObject O) {
            try {
                List.Add(O);
                return O;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Only the first object whose name matches is updated. The comparison is ordinal and
        /// case-sensitive, and the method returns false when nothing matches or when an error is
        /// caught.
        /// </summary>
        public virtual bool SetValue(string strName, string strValue) {
            try {
                foreach (COCSysEventObject eventObject in List) {
                    if (eventObject.Name == strName) {
                        eventObject.Value = strValue;
                        return true;
                    }
                }
            } catch {
            }
            return false;
        }

        public COCSysEventObject this[int index] {
            get { return List[index] as COCSysEventObject; }
        }

        /// <summary>
        /// For example, objects "A=1" and "B=2" give "[A=1  B=2]". An empty collection gives ""
        /// rather than "[]", and null entries are skipped.
        /// </summary>
        public override string ToString() {
            string strText = "";
            if (Count > 0) {
                strText = "[";
                for (int i = 0; i < Count; i++) {
                    if (this[i] != null) {
                        strText += this[i].ToString();
                        if (i < Count - 1) {
                            strText += m_strDelimiter;
                        }
                    }
                }
                strText += "]";
            }
            return strText;
        }

        public string Delimiter {
            get { return m_strDelimiter; }
            set { m_strDelimiter = value; }
        }
    }
}
