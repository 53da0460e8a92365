/*
 * Holds one named column value, plus an index that starts at -1. It can write itself as an XML
 * element named after the field, with the value in a Value attribute.
 */
using System;
using System.Xml;

namespace RENLAREL.OblaRo.Database
{
    public class COCRecordField
    {
        #region members

        private object m_objValue;
        private string m_strName = "";
        /// <summary>
        /// Starts at -1; only the Index setter changes it.
        /// </summary>
        private int m_iIndex = -1;

        #endregion

        #region construction/destruction

        public COCRecordField() { }

        public COCRecordField(string strName)
        {
            m_strName = strName;
        }//COCRecordField

        public COCRecordField(string strName, object objValue)
        {
            m_strName = strName;
            m_objValue = objValue;
        }//COCRecordField

        #endregion

        #region public methods

        /// <summary>
        /// A null Value is written as an empty attribute; otherwise Value.ToString() is used, so an
        /// Int32 5 gives Value="5".
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = null;

            if ((xmlElement = xmlDocument.CreateElement(m_strName)) != null)
            {
                xmlElement.SetAttribute("Value", this.Value == null ? "" : this.Value.ToString());
            }
            return xmlElement;
        }//ToXmlNode

        #endregion

        #region properties

        public String Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public object Value
        {
            get { return m_objValue; }
            set { m_objValue = value; }
        }

        public int Index
        {
            get { return m_iIndex; }
            set { m_iIndex = value; }
        }

        #endregion
    }
}
