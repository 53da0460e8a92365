/*
 * One treatment (page annotation file) carried in a presentation file: its barcode and case ids,
 * the id of its split-screen partner, and the treatment file's bytes, written as base64 text of
 * the "treatment" element. On export the bytes are read from FileSpec; on import SaveData writes
 * them to FileSpec and CompareData tells whether a case file already holds the same bytes.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlTreatment : COCXmlBase
	{
		public const string XML_ELEMENT_TREATMENT						= "treatment";
		public const string XML_ATTRIBUTE_TREATMENT_BARCODE				= "barcode";
		public const string XML_ATTRIBUTE_TREATMENT_CASE_ID				= "caseID";
		public const string XML_ATTRIBUTE_TREATMENT_SPLIT_SCREEN_CASE_ID	= "splitScreenCaseID";
		public const string XML_ATTRIBUTE_TREATMENT_DISPLAY_ORDER		= "displayOrder";
		public const string XML_ATTRIBUTE_TREATMENT_FLAGS				= "flags";

		protected string	m_strBarcode			= "";
		protected string	m_strCaseID				= "";
		protected string	m_strSplitScreenCaseID	= "";
		protected string	m_strFileSpec			= "";
		protected long		m_lDisplayOrder			= 0;
		protected long		m_lFlags				= 0;
		/// <summary>
		/// Null means no bytes are held yet; ToXmlNode then tries to load them from m_strFileSpec,
		/// and CompareData and SaveData return false.
		/// </summary>
		protected byte[]	m_aDataBytes			= null;

		public COCXmlTreatment()
		{
			m_sysEventTrigger.Name = "XML Treatment";
		}

		public COCXmlTreatment(COCXmlTreatment O) : this()
		{
			if (O != null) Copy(O);
		}

		/// <summary>
		/// m_aDataBytes is assigned by reference, so both objects then share one byte array and a
		/// change to its contents shows in both.
		/// </summary>
		public void Copy(COCXmlTreatment O)
		{
			base.Copy(O);
			m_strBarcode			= O.m_strBarcode;
			m_strCaseID				= O.m_strCaseID;
			m_strSplitScreenCaseID	= O.m_strSplitScreenCaseID;
			m_strFileSpec			= O.m_strFileSpec;
			m_lDisplayOrder			= O.m_lDisplayOrder;
			m_lFlags				= O.m_lFlags;
			m_aDataBytes			= O.m_aDataBytes;
		}

		/// <summary>
		/// lSortOn is not used; treatments order only by barcode through COCHelper.StrCompare, and
		/// anything that is not a COCXmlTreatment sorts before this one (-1).
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			COCXmlTreatment xmlTreatment = xmlBase as COCXmlTreatment;
			return (xmlTreatment == null) ? -1 : COCHelper.StrCompare(m_strBarcode, xmlTreatment.m_strBarcode, true);
		}

		/// <summary>True when the file holds exactly the treatment's bytes.</summary>
		public bool CompareData(string strFileSpec)
		{
			byte[] aFileBytes = null;

			try
			{
				// A missing file, a null path or no bytes in memory all give false rather than an
				// error. The length test runs before the byte loop, so a 10-byte treatment against
				// a 12-byte file fails without comparing any byte.
				if (m_aDataBytes == null || strFileSpec == null || !File.Exists(strFileSpec)) return false;
				aFileBytes = File.ReadAllBytes(strFileSpec);
				if (aFileBytes.Length != m_aDataBytes.Length) return false;
				for (int i = 0; i < aFileBytes.Length; i++)
					if (aFileBytes[i] != m_aDataBytes[i]) return false;
				return true;
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "CompareData", "Exception raised while comparing the treatment with " + strFileSpec, ex);
				return false;
			}
		}

		/// <summary>Writes the treatment's bytes to FileSpec.</summary>
		public bool SaveData()
		{
			// Unlike the other methods this has no try block, so an I/O exception from
			// WriteAllBytes reaches the caller; an existing file at FileSpec is overwritten.
			if (m_aDataBytes == null || m_strFileSpec.Length == 0) return false;
			File.WriteAllBytes(m_strFileSpec, m_aDataBytes);
			return true;
		}

		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string strValue = "";

			try
			{
				m_strBarcode			= xpNavigator.GetAttribute(XML_ATTRIBUTE_TREATMENT_BARCODE, "");
				m_strCaseID				= xpNavigator.GetAttribute(XML_ATTRIBUTE_TREATMENT_CASE_ID, "");
				m_strSplitScreenCaseID	= xpNavigator.GetAttribute(XML_ATTRIBUTE_TREATMENT_SPLIT_SCREEN_CASE_ID, "");
				// Display order and flags keep their previous values when the attribute is absent;
				// non-integer text makes XmlConvert.ToInt64 throw, which returns false with the
				// fields read before it already changed.
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_TREATMENT_DISPLAY_ORDER, "")).Length > 0)
					m_lDisplayOrder = System.Xml.XmlConvert.ToInt64(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_TREATMENT_FLAGS, "")).Length > 0)
					m_lFlags = System.Xml.XmlConvert.ToInt64(strValue);
				// The element text is trimmed before base64 decoding; an empty element leaves the
				// bytes null, so a later ToXmlNode may read them from FileSpec instead.
				strValue = xpNavigator.Value.Trim();
				m_aDataBytes = (strValue.Length > 0) ? Convert.FromBase64String(strValue) : null;
				return true;
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting the treatment properties", ex);
				return false;
			}
		}

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = xmlDocument.CreateElement((strName != null && strName.Length > 0) ? strName : XML_ELEMENT_TREATMENT);

			try
			{
				// The file is read only when no bytes are held yet, and the bytes are then kept,
				// so a later export writes the same bytes even if the file changes.
				if (m_aDataBytes == null && m_strFileSpec.Length > 0 && File.Exists(m_strFileSpec))
					m_aDataBytes = File.ReadAllBytes(m_strFileSpec);
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "ToXmlNode", "Exception raised while reading the treatment file " + m_strFileSpec, ex);
				return null;
			}

			// If any attribute cannot be added the whole element is discarded and null is
			// returned.
			if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TREATMENT_BARCODE, m_strBarcode) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_TREATMENT_CASE_ID, m_strCaseID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_TREATMENT_SPLIT_SCREEN_CASE_ID, m_strSplitScreenCaseID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_TREATMENT_DISPLAY_ORDER, m_lDisplayOrder) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_TREATMENT_FLAGS, m_lFlags))
				return null;
			// Without bytes the element carries only attributes, and SetProperties reading it back
			// sets the bytes to null.
			if (m_aDataBytes != null)
				xmlElement.InnerText = Convert.ToBase64String(m_aDataBytes);
			return xmlElement;
		}

		/// <summary>
		/// String setters turn null into an empty string, so code such as SaveData can test Length
		/// without a null check.
		/// </summary>
		public string Barcode { get { return m_strBarcode; } set { m_strBarcode = (value != null) ? value : ""; } }
		public string CaseID { get { return m_strCaseID; } set { m_strCaseID = (value != null) ? value : ""; } }
		public string SplitScreenCaseID { get { return m_strSplitScreenCaseID; } set { m_strSplitScreenCaseID = (value != null) ? value : ""; } }
		public string FileSpec { get { return m_strFileSpec; } set { m_strFileSpec = (value != null) ? value : ""; } }
		public long DisplayOrder { get { return m_lDisplayOrder; } set { m_lDisplayOrder = value; } }
		public long Flags { get { return m_lFlags; } set { m_lFlags = value; } }
		public byte[] DataBytes { get { return m_aDataBytes; } }
		public int DataBytesLength { get { return (m_aDataBytes != null) ? m_aDataBytes.Length : 0; } }
	}
}
