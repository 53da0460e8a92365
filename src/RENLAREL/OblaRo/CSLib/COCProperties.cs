/*
 * Keeps an ordered list of COCProperty items and finds them by case-insensitive name, by ID or by
 * position. The Add overloads build each property from an ID, a name and an optional value,
 * category and editor. ToXmlNode writes the whole list as the attributes of one new element.
 */
using System;
using System.Collections;
using System.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCProperties : CollectionBase
    {
        public COCProperties()
            : base()
        { }


        /// <summary>
        /// Returns the added property, or null if the underlying list throws. Duplicates are not
        /// checked, so the same name or ID can be added twice.
        /// </summary>
        public COCProperty Add(COCProperty ocProperty)
        {
            try
            {
                this.List.Add(ocProperty);
                return ocProperty;
            }
            catch { return null; }
        }


        public COCProperty Add(int iID, string strName, object val, EOCPropertyCategories eCategory, EOCPropGridEditors eEditor)
        {
            return this.Add(new COCProperty(iID, strName, val, eCategory, eEditor));
        }


        public COCProperty Add(int iID, string strName, object val, EOCPropertyCategories eCategory)
        {
            return this.Add(new COCProperty(iID, strName, val, eCategory));
        }


        public COCProperty Add(int iID, string strName, object val)
        {
            return this.Add(new COCProperty(iID, strName, val));
        }


        public COCProperty Add(int iID, string strName)
        {
            return this.Add(new COCProperty(iID, strName));
        }


        public void Remove(COCProperty ocProp)
        {
            try
            {
                this.List.Remove(ocProp);
            }

            catch { }
        }


        public bool Contains(COCProperty ocProp)
        {
            return this.List.Contains(ocProp);
        }


        public COCProperty this[string strName]
        {
            get { return Find(strName); }
        }


        public COCProperty Find(string strName)
        {
            foreach (COCProperty ocProp in this.List)
            {
                // Names match ignoring case and the first hit wins, so with "Date" and "DATE" both
                // present the later one is never found by name.
                if (String.Compare(ocProp.Name, strName, true) == 0) return ocProp;
            }

            return null;
        }


        public COCProperty Find(int iID)
        {
            foreach (COCProperty ocProp in List)
            {
                if (ocProp.ID == iID) return ocProp;
            }

            return null;
        }


        public COCProperty this[int index]
        {
            get { return List[index] as COCProperty; }
        }


        public int IndexOf(COCProperty ocProp)
        {
            return this.List.IndexOf(ocProp);
        }


        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            XmlElement xmlE = null;
            string strAlias = "";

            // A null or empty name falls back to the default element name.
            if (strName != null && strName.Length > 0) strAlias = strName;
            else strAlias = "oblaroProperties";

            if ((xmlE = xmlDocument.CreateElement(strAlias)) == null) return null;

            foreach (COCProperty ocProperty in this)
            {
                // Spaces become underscores, so "Case Name" is written as Case_Name. SetAttribute
                // overwrites, so of two names that convert alike only the later value is kept. The
                // element is not appended to xmlDocument, so the caller must insert it.
                xmlE.SetAttribute(ocProperty.Name.Replace(' ', '_'), ocProperty.AsString());
            }

            return xmlE;
        }



    }
}
