/*
 * Keeps an ordered list of COCRecordField objects on top of CollectionBase, with lookup by
 * position or by name and export to XML. Name lookups ignore case and return the first match, so
 * when two fields share a name the later one is reachable only by index. ToXmlNode nests each
 * field's own element under one parent element that carries the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace RENLAREL.OblaRo.Database
{
    public class COCRecordFields : CollectionBase
    {
        #region constructors/destructors

        public COCRecordFields()
		{}
		#endregion

        #region public methods

        /// <summary>
        /// Returns the added field, or null if the underlying list throws; the exception is
        /// swallowed.
        /// </summary>
        public COCRecordField Add(COCRecordField ocField)
        {
            try
            {
                this.List.Add(ocField);
                return ocField;
            }
            catch { }
            return null;
        }
        public void Remove(COCRecordField ocField)
        {
            try
            {
                this.List.Remove(ocField);
            }
            catch { }
        }
        /// <summary>
        /// Removes only the first field whose name matches, ignoring case; an unknown name does
        /// nothing.
        /// </summary>
        public void Remove(String strName)
        {
            COCRecordField ocField = null;
            if ((ocField = Find(strName)) != null)
            {
                this.Remove(ocField);
            }
        }
        public Boolean Contains(COCRecordField ocField)
        {
            return this.List.Contains(ocField);
        }
        /// <summary>
        /// The comparison ignores case, so "name" finds a field called "Name".
        /// </summary>
        public COCRecordField Find(String strName)
        {
            foreach (COCRecordField ocField in this.List)
            {
                if (String.Compare(ocField.Name, strName, true) == 0)
                    return ocField;
            }
            return null;
        }//Find
        /// <summary>
        /// A null or empty strName falls back to "ocFields". Three fields give Count="3" and three
        /// child elements, in list order.
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, String strName)
        {
            XmlElement xmlElement = null;
            XmlNode xmlFieldNode = null;
            String strElementName = "";

            if (strName != null && strName.Length > 0)
            {
                strElementName = strName;
            }
            else
            {
                strElementName = "ocFields";
            }
            if ((xmlElement = xmlDocument.CreateElement(strElementName)) != null)
            {
                xmlElement.SetAttribute("Count", this.Count.ToString());

                foreach (COCRecordField ocField in this)
                {
                    if ((xmlFieldNode = ocField.ToXmlNode(xmlDocument)) != null)
                    {
                        xmlElement.AppendChild(xmlFieldNode);
                    }
                }
            }
            return xmlElement;
        }//ToXmlNode

        #endregion

        #region public properties

        public COCRecordField this[int index]
        {
            // The as cast yields null instead of throwing for an entry that is not a
            // COCRecordField; an out-of-range index still throws.
            get { return this.List[index] as COCRecordField; }
        }
        /// <summary>
        /// Same lookup as Find: case-insensitive, first match, null when nothing matches.
        /// </summary>
        public COCRecordField this[String strName]
        {
            get
            {
                foreach (COCRecordField ocField in this.List)
                {
                    if (String.Compare(ocField.Name, strName, true) == 0)
                        return ocField;
                }
                return null;
            }
        }
        public Int32 IndexOf(COCRecordField value)
        {
            return this.List.IndexOf(value);
        }

        #endregion

    }
}
