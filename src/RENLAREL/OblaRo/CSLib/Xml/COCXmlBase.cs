/*
 * Base of the objects that read themselves from and write themselves to XML. Holds the event
 * trigger the subclasses report through, an owner reference for the caller's use, and the helpers
 * the subclasses share: AddAttribute (false when the value is null or the set fails), AsBool and
 * XmlConvert to read and write attribute values the same way everywhere.
 */
using System;
using System.Xml;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlBase : IOCXmlObject
	{
		protected COCSysEventTrigger	m_sysEventTrigger	= new COCSysEventTrigger();
		protected object				m_owner1			= null;

		public COCXmlBase()
		{
		}

		public void Copy(COCXmlBase O)
		{
			if (O != null)
			{
				m_owner1 = O.m_owner1;
			}
		}

		/// <summary>Sort order against another object on the given key; overridden by the subclasses.</summary>
		public virtual int Compare(COCXmlBase O, long lSortOn)
		{
			return 0;
		}

		public virtual XmlNode ToXmlNode(XmlDocument xmlDocument)
		{
			return ToXmlNode(xmlDocument, null);
		}

		public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			return null;
		}

		public virtual string GetDisplayString()
		{
			return ToString();
		}

		public bool AddAttribute(XmlElement xmlElement, string strName, object value)
		{
			try
			{
				if (value != null)
				{
					xmlElement.SetAttribute(strName, value.ToString());
					return true;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "AddAttribute", "Exception raised while adding the attribute " + strName, e);
			}
			return false;
		}

		/// <summary>True for "true", "yes", "on" or a non-zero number, in any case.</summary>
		public static bool AsBool(string strValue)
		{
			double dValue = 0;

			if (strValue == null) return false;
			strValue = strValue.Trim().ToLower();
			if (strValue == "true" || strValue == "yes" || strValue == "on") return true;
			if (Double.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue))
				return dValue != 0;
			return false;
		}

		public static string XmlConvert(bool bValue)
		{
			return System.Xml.XmlConvert.ToString(bValue);
		}

		public static string XmlConvert(double dValue)
		{
			return System.Xml.XmlConvert.ToString(dValue);
		}

		public object Owner1
		{
			get { return m_owner1; }
			set { m_owner1 = value; }
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger; }
		}
	}
}
