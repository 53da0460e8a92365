/*
 * Wraps a COCCase so its name, database id, version and brief name can be written to, and read
 * back from, attributes of one XML element. ToXmlNode builds that element, and SetProperties
 * copies the non-empty attributes back into the case from an XmlNode or XPathNavigator. The public
 * properties all go through Case, which creates an empty COCCase on first use. Failures are
 * reported through m_sysEventTrigger and signalled by a false or null return.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
    public class COCXmlCase : COCXmlBase
    {
        #region [ Private Members ]
        //=[ private constants ]=======================================================
        private const string XML_ELEMENT_CASE                = "case";
        /// <summary>
        /// Attribute names shared by ToXmlNode when writing and SetProperties when reading;
        /// renaming one changes the XML format in both directions.
        /// </summary>
        private const string XML_ATTRIBUTE_CASE_DATABASE_ID  = "dbID";
        private const string XML_ATTRIBUTE_CASE_VERSION      = "ver";
        private const string XML_ATTRIBUTE_CASE_PATH         = "path";
        private const string XML_ATTRIBUTE_CASE_NAME         = "name";
        private const string XML_ATTRIBUTE_CASE_BRIEF_NAME   = "briefName";
        //=[ private member variables]=================================================
        private COCCase m_Case;
        #endregion }

        #region [ Public Interface ]
        //=[ Public Interface ]=========================================================
        /// <summary>
        /// Default constructor
        /// </summary>
        public COCXmlCase()
        {
        }

        /// <summary>
        /// Constructor, overloaded
        /// Initialize the object with the paramater set.
        /// </summary>
        /// <param n="ocCase">COCCase to initialize the XML class with</param>
        public COCXmlCase(COCCase ocCase)
        {
            // Stores the given case itself, so later property changes through this wrapper act on
            // the caller's COCCase.
            Case = ocCase;
        }

        /// <summary>
        /// Copy constructor, using a passed in object
        /// </summary>
        /// <param n="O">object to copy from</param>
        public COCXmlCase(COCXmlCase O)
        {
            if (O != null)
            {
                Copy(O);
            }
        }

        /// <summary>
        /// Copy properties from another object to this object
        /// </summary>
        /// <param n="O">the other object</param>
        public void Copy(COCXmlCase O)
        {
            // Base fields are copied first; O.Case is read through its getter, so a source without
            // a case contributes a fresh empty COCCase rather than null.
            base.Copy(O);
            Case.Copy(O.Case);
        }

        /// <summary>
        /// return the case in this wrapper
        /// </summary>
        public COCCase GetCase()
        {
            // Lazy creation lets Name, ID and the other properties be set on a default-constructed
            // wrapper without a null reference.
            if (m_Case == null)
                m_Case = new COCCase();
            return(m_Case);
        }

        //=[ Interface IXmlBase ]=======================================================
        public bool SetProperties(XmlNode xmlNode)
        {
            XPathNavigator xpNavigator = null;
            try
            {
                // Both overloads share the navigator-based parsing; a null xmlNode throws and is
                // caught below, returning false.
                if ((xpNavigator = xmlNode.CreateNavigator()) != null)
                    return(SetProperties(xpNavigator));
                return(false);
            }
            catch(Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting the XML case properties", e);
                return(false);
            }
        }


        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so absent and empty
        /// attributes both leave the current value untouched; for example, case name="Smith" ver=""
        /// changes only Name.
        /// </summary>
        public bool SetProperties(XPathNavigator xpNavigator)
        {

            string strAttributeValue = "";
            try
            {
                ///////////////////////////////////////////////////////////////////
                // Deal with setting the case's Database ID - should be left blank
                //   for a new case, as the api will set this for us
                strAttributeValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_CASE_DATABASE_ID, "");
                if (strAttributeValue != null && strAttributeValue.Length > 0)
                    ID = strAttributeValue;
               
                ///////////////////////////////////////////////////////////////////
                // Deal with setting the case's Version - should be left blank
                //   for a new case, as the api will set this for us
                strAttributeValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_CASE_VERSION, "");
                if (strAttributeValue != null && strAttributeValue.Length > 0)
                    Version = strAttributeValue;
                               
                ///////////////////////////////////////////////////////////////////
                // Deal with setting the case's brief name
                strAttributeValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_CASE_BRIEF_NAME, "");
                if (strAttributeValue != null && strAttributeValue.Length > 0)
                    BriefName = strAttributeValue;
               
                /////////////////////////////////////////////////////////////////
                // Deal with setting the case's Name
                strAttributeValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_CASE_NAME, "");
                if (strAttributeValue != null && strAttributeValue.Length > 0)
                    Name = strAttributeValue;
              
                // True even when no attribute was found, since missing attributes are not treated
                // as an error.
                return(true);
            }
            catch(Exception e)
            {
               m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting the XML case properties", e);
                return(false);
            }
        }

        /// <summary>
        /// The new element is returned without being appended to xmlDocument; the caller decides
        /// where it goes.
        /// </summary>
        public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            XmlElement xmlElement = null;
            bool bSuccess = false;
            string strElementName = "";
            // A null or empty strName falls back to the case element name.
            if (strName != null && strName.Length > 0)
                strElementName = strName;
            else
                strElementName = XML_ELEMENT_CASE;
            if ((xmlElement = xmlDocument.CreateElement(strElementName)) != null)
            {
                // The loop body runs at most once: it either breaks on the first failed attribute
                // or sets bSuccess, so break works as an early exit.
                while(bSuccess == false)
                {
                    // Attributes are added in the order name, dbID, ver, briefName, and evaluation
                    // stops at the first AddAttribute that returns false.
                    if  (!AddAttribute(xmlElement, XML_ATTRIBUTE_CASE_NAME, Name)           ||
                         !AddAttribute(xmlElement, XML_ATTRIBUTE_CASE_DATABASE_ID, ID)      ||
                         !AddAttribute(xmlElement, XML_ATTRIBUTE_CASE_VERSION, Version)     ||
                         !AddAttribute(xmlElement, XML_ATTRIBUTE_CASE_BRIEF_NAME, BriefName))
                        break;
                    bSuccess = true;
                }
            }
            // On any failure the partly built element is dropped and null is returned, so callers
            // must check for null.
            if (!bSuccess)
                return(null);
            return(xmlElement);
        }
        #endregion }

        #region [ IXmlCaseBase Interface Implementation ]
        //=[ IXmlCaseBase Interface Implementation ]=======================================
        public COCCase Case
        {
            get { return(GetCase()); }
            set { m_Case = value; }
        }

        public string Name
        {
            get { return(Case.Name); }
            set { Case.Name = value; }
        }

        public string BriefName
        {
            get { return(Case.BriefName);  }
            set { Case.BriefName = value; }
        }

        public string ID
        {
            get { return(Case.ID);  }
            set { Case.ID = value;  }
        }

        public string Version
        {
            // Version maps to the case's FullVersion, so the ver attribute carries that value.
            get { return(Case.FullVersion);  }
            set { Case.FullVersion = value;  }
        }
        #endregion }
    }   // end public class COCXmlCase
}
