/*
 * Represents one named setting that is read from or written to an XML element. The element name
 * becomes the label, a value attribute holds the value, and an optional isSelected attribute holds
 * a selection flag. SetProperties reads an element through an XPath navigator and ToXmlNode writes
 * one back. CanSelect links the two: it is set only when isSelected was present on reading, and it
 * decides whether isSelected is written again. Failures are reported through the inherited event
 * trigger and answered with false or null rather than thrown.
 */
using System;
using System.Xml;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCSetting : COCXmlBase
    {
        public const string OC_SETTING_XML_ATTRIBUTE_VALUE = "value";
        public const string OC_SETTING_XML_ATTRIBUTE_IS_SELECTED = "isSelected";

        private string m_strLabel = "";
        /// <summary>
        /// Holds whatever object the caller supplies, but after a read from XML it is always a
        /// string.
        /// </summary>
        private object m_oValue = null;

        private bool m_bIsSelected = false;
        /// <summary>
        /// Defaults to true, so settings built in code write isSelected unless told otherwise.
        /// </summary>
        private bool m_bCanSelect = true;

        public COCSetting()
        { }

        /// <summary>
        /// A null source leaves every field at its default.
        /// </summary>
        public COCSetting(COCSetting ocSetting)
        {
            if (ocSetting != null)
            {
                Copy(ocSetting);
            }
        }

        public COCSetting(object O, string strLabel)
        {
            m_oValue = O;
            m_strLabel = strLabel;
        }

        public COCSetting(object O, string strLabel, bool bIsSelected)
        {
            Label = strLabel;
            Value = O;
            IsSelected = bIsSelected;
        }

        public void Copy(COCSetting ocSetting)
        {
            // Base state is copied first, then the four setting fields; Value is assigned by
            // reference and is not cloned.
            base.Copy(ocSetting);

            Label = ocSetting.Label;
            CanSelect = ocSetting.CanSelect;
            IsSelected = ocSetting.IsSelected;
            Value = ocSetting.Value;
        }

        public override string ToString()
        {
            // Example: with an empty label and a Value of 5 the result is "5"; with neither, the
            // fixed fallback text is returned.
            if (Label.Length > 0) return Label;
            if (Value != null) return Value.ToString();
            return "OblaRo Setting";
        }

        public bool SetProperties(XmlNode xmlNode)
        {
            System.Xml.XPath.XPathNavigator xpNavigator = null;

            try
            {
                // The navigator starts on this node, so the node's own name and attributes are
                // read.
                if ((xpNavigator = xmlNode.CreateNavigator()) != null)
                {
                    return SetProperties(xpNavigator);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                m_sysEventTrigger.FireError(this, "SetProperties", "Exception :", Ex);
                return false;
            }
        }

        public bool SetProperties(System.Xml.XPath.XPathNavigator xpNavigator)
        {
            string strVal = "";

            try
            {
                Label = xpNavigator.Name;
                strVal = xpNavigator.GetAttribute(OC_SETTING_XML_ATTRIBUTE_VALUE, "");
                // A missing or empty value attribute gives an empty string, never null.
                if (strVal != null && strVal.Length > 0)
                {
                    Value = strVal;
                }
                else
                {
                    Value = "";
                }

                strVal = xpNavigator.GetAttribute(OC_SETTING_XML_ATTRIBUTE_IS_SELECTED, "");
                // Example: isSelected="true" sets IsSelected from AsBool and CanSelect to true.
                // With no attribute both are false, so ToXmlNode will leave it out.
                if (strVal != null && strVal.Length > 0)
                {
                    IsSelected = COCXmlBase.AsBool(strVal);
                    CanSelect = true;
                }
                else
                {
                    IsSelected = false;
                    CanSelect = false;
                }
                return true;
            }
            catch (Exception Ex)
            {
                m_sysEventTrigger.FireError(this, "SetProperties", "Exception :", Ex);
                return false;
            }
        }

        public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            XmlElement xmlNode = null;
            bool bOk = false;
            string strXmlName = "";

            // A non-empty strName overrides the label as the element name.
            if (strName != null && strName.Length > 0) strXmlName = strName;
            else strXmlName = Label;

            if ((xmlNode = xmlDocument.CreateElement(strXmlName)) != null)
            {
                // The loop runs at most once; each break abandons the element, and the method then
                // returns null.
                while (!bOk)
                {
                    if (Value != null)
                    {
                        if (!AddAttribute(xmlNode, OC_SETTING_XML_ATTRIBUTE_VALUE, Value.ToString()))
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (!AddAttribute(xmlNode, OC_SETTING_XML_ATTRIBUTE_VALUE, ""))
                        {
                            break;
                        }
                    }

                    // Written only when CanSelect is true, mirroring how SetProperties sets that
                    // flag.
                    if (CanSelect && !AddAttribute(xmlNode, OC_SETTING_XML_ATTRIBUTE_IS_SELECTED, COCXmlBase.XmlConvert(IsSelected)))
                    {
                        break;
                    }

                    bOk = true;
                }
            }

            if (!bOk) { return null; }
            else { return xmlNode; }
        }

        public String Label
        {
            set
            {
                m_strLabel = value;
            }
            get
            {
                return m_strLabel;
            }
        }
        public object Value
        {
            set
            {
                m_oValue = value;
            }
            get
            {
                return m_oValue;
            }
        }
        public bool IsSelected
        {
            set
            {
                m_bIsSelected = value;
            }
            get
            {
                return m_bIsSelected;
            }
        }
        public bool CanSelect
        {
            set
            {
                m_bCanSelect = value;
            }
            get
            {
                return m_bCanSelect;
            }
        }
    }

}
