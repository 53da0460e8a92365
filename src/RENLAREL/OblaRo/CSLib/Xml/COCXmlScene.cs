/*
 * One scene of a presentation: its barcode id and where its media comes from (SourceType, the
 * index of its designation or treatment in the presentation file, or the source's barcode), with
 * its playback options. Read from and written to a "scene" element; scenes sort by BarcodeID.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// Holds one scene's barcode id, media source fields and playback options. SetProperties reads
	/// them from the attributes of the node an XPathNavigator is on, and ToXmlNode writes them as
	/// attributes of a new element under the same seven attribute names. Compare orders scenes by
	/// BarcodeID alone and ignores lSortOn. Copy, which the copy constructor uses, copies the base
	/// state and then every field of this class.
	/// </summary>
	public class COCXmlScene : COCXmlBase
	{
		public const string XML_ELEMENT_SCENE					= "scene";
		public const string XML_ATTRIBUTE_SCENE_BARCODE_ID		= "barcodeID";
		public const string XML_ATTRIBUTE_SCENE_SOURCE_BARCODE	= "sourceBarcode";
		public const string XML_ATTRIBUTE_SCENE_SOURCE_TYPE		= "sourceType";
		public const string XML_ATTRIBUTE_SCENE_SOURCE_INDEX	= "sourceIndex";
		public const string XML_ATTRIBUTE_SCENE_AUTO_ADVANCE	= "autoAdvance";
		public const string XML_ATTRIBUTE_SCENE_HIDDEN			= "hidden";
		public const string XML_ATTRIBUTE_SCENE_WAIT_SECONDS	= "waitSeconds";

		protected long			m_lBarcodeID		= 0;
		protected string		m_strSourceBarcode	= "";
		protected EOCMediaTypes	m_eSourceType		= EOCMediaTypes.Unknown;
		protected int			m_iSourceXmlIndex	= -1;
		protected bool			m_bAutoAdvance		= false;
		protected bool			m_bIsHidden			= false;
		protected int			m_iWaitSeconds		= 0;

		public COCXmlScene()
		{
			m_sysEventTrigger.Name = "XML Scene";
		}

		public COCXmlScene(COCXmlScene O) : this()
		{
			// A null source keeps the defaults set by this(), since Copy reads O's fields without
			// checking it for null.
			if (O != null) Copy(O);
		}

		public void Copy(COCXmlScene O)
		{
			base.Copy(O);
			m_lBarcodeID		= O.m_lBarcodeID;
			m_strSourceBarcode	= O.m_strSourceBarcode;
			m_eSourceType		= O.m_eSourceType;
			m_iSourceXmlIndex	= O.m_iSourceXmlIndex;
			m_bAutoAdvance		= O.m_bAutoAdvance;
			m_bIsHidden			= O.m_bIsHidden;
			m_iWaitSeconds		= O.m_iWaitSeconds;
		}

		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			COCXmlScene xmlScene = xmlBase as COCXmlScene;
			// Any object that is not a scene sorts before this one (-1); otherwise a larger
			// barcode id sorts later, so 5 against 9 gives a negative result.
			return (xmlScene == null) ? -1 : m_lBarcodeID.CompareTo(xmlScene.m_lBarcodeID);
		}

		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string strValue = "";

			try
			{
				// Barcode id, source type, source index and wait seconds keep their current values
				// when their attribute is missing or empty. The source barcode and both flags are
				// overwritten on every call, and the source barcode becomes "" when its attribute
				// is absent.
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_BARCODE_ID, "")).Length > 0)
					m_lBarcodeID = System.Xml.XmlConvert.ToInt64(strValue);
				m_strSourceBarcode = xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_SOURCE_BARCODE, "");
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_SOURCE_TYPE, "")).Length > 0)
					m_eSourceType = (EOCMediaTypes)System.Xml.XmlConvert.ToInt32(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_SOURCE_INDEX, "")).Length > 0)
					m_iSourceXmlIndex = System.Xml.XmlConvert.ToInt32(strValue);
				m_bAutoAdvance	= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_AUTO_ADVANCE, ""));
				m_bIsHidden		= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_HIDDEN, ""));
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_SCENE_WAIT_SECONDS, "")).Length > 0)
					m_iWaitSeconds = System.Xml.XmlConvert.ToInt32(strValue);
				return true;
			}
			catch (Exception ex)
			{
				// Fields set before the failing attribute stay changed: with barcodeID="12" and a
				// non-numeric sourceType, the barcode id becomes 12, the source type keeps its old
				// value and false is returned.
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting the scene properties", ex);
				return false;
			}
		}

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = xmlDocument.CreateElement((strName != null && strName.Length > 0) ? strName : XML_ELEMENT_SCENE);

			// All seven attributes are written even when they hold their defaults, and the first
			// AddAttribute that fails makes the whole result null instead of a partial element.
			if (!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_BARCODE_ID, m_lBarcodeID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_SOURCE_BARCODE, m_strSourceBarcode) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_SOURCE_TYPE, (int)m_eSourceType) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_SOURCE_INDEX, m_iSourceXmlIndex) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_AUTO_ADVANCE, XmlConvert(m_bAutoAdvance)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_HIDDEN, XmlConvert(m_bIsHidden)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_WAIT_SECONDS, m_iWaitSeconds))
				return null;
			return xmlElement;
		}

		public long BarcodeID { get { return m_lBarcodeID; } set { m_lBarcodeID = value; } }
		public string SourceBarcode { get { return m_strSourceBarcode; } set { m_strSourceBarcode = (value != null) ? value : ""; } }
		public EOCMediaTypes SourceType { get { return m_eSourceType; } set { m_eSourceType = value; } }
		public int SourceXmlIndex { get { return m_iSourceXmlIndex; } set { m_iSourceXmlIndex = value; } }
		public bool AutoAdvance { get { return m_bAutoAdvance; } set { m_bAutoAdvance = value; } }
		public bool IsHidden { get { return m_bIsHidden; } set { m_bIsHidden = value; } }
		public int WaitSeconds { get { return m_iWaitSeconds; } set { m_iWaitSeconds = value; } }
	}
}
