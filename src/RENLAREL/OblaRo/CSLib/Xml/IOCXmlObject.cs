/*
 * Declares a contract for objects that return an XmlNode for a given XmlDocument, with an optional
 * name.
 */
using System.Xml;
using System.Xml.Serialization;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public interface IOCXmlObject
	{
		XmlNode ToXmlNode(XmlDocument xmlDocument);
		XmlNode ToXmlNode(XmlDocument xmlDocument, string strName);
	}
}
