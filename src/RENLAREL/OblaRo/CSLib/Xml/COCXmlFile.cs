/*
 * Base of the XML files (depositions, designations, presentations, notebooks, the command line,
 * report and studio job files). The file spec is either set whole (SetFileSpec) or built from
 * Folder, the subclass's file name and Extension. Open loads the document and checks that its root
 * element is the subclass's root name; with bCreate a missing file gives a new document holding
 * only that root. Subclasses append their nodes to m_xmlRoot and write m_xmlDocument themselves;
 * Save here writes the document as it stands. Errors go through the event trigger, using the
 * formats that FillFormatter puts first in every subclass's formatter (ids 0..7).
 */
using System;
using System.IO;
using System.Xml;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlFile : COCXmlBase
	{
		public const string XML_DEFAULT_FILE_EXTENSION	= "xml";
		public const string XML_DEFAULT_ROOT_NAME		= "oblaRo";

		protected const int EF_XML_OPEN					= 0;
		protected const int EF_XML_NO_FILESPEC			= 1;
		protected const int EF_XML_FILE_NOT_FOUND		= 2;
		protected const int EF_XML_LOAD					= 3;
		protected const int EF_XML_NO_ROOT				= 4;
		protected const int EF_XML_CREATE				= 5;
		protected const int EF_XML_WRITE				= 6;
		protected const int EF_XML_SAVE					= 7;

		protected XmlDocument			m_xmlDocument	= null;
		protected XmlElement			m_xmlRoot		= null;
		protected string				m_strFileSpec	= "";
		protected string				m_strFolder		= "";
		protected string				m_strFilename	= "";
		protected string				m_strExtension	= XML_DEFAULT_FILE_EXTENSION;
		protected string				m_strRootName	= XML_DEFAULT_ROOT_NAME;
		protected bool					m_bAppendDate	= true;
		protected COCMessageFormatter	m_errFormatter	= new COCMessageFormatter();

		public COCXmlFile()
		{
			FillFormatter();
		}

		public static string GetExtension()
		{
			return XML_DEFAULT_FILE_EXTENSION;
		}

		public void Copy(COCXmlFile O)
		{
			if (O == null) return;
			base.Copy(O);
			m_strFileSpec	= O.m_strFileSpec;
			m_strFolder		= O.m_strFolder;
			m_strFilename	= O.m_strFilename;
			m_strExtension	= O.m_strExtension;
			m_strRootName	= O.m_strRootName;
			m_bAppendDate	= O.m_bAppendDate;
		}

		/// <summary>The file spec: as set, or Folder + file name + Extension when a file name is set.</summary>
		public string GetFileSpec()
		{
			string strExtension = (m_strExtension != null) ? m_strExtension : "";

			if (m_strFilename != null && m_strFilename.Length > 0)
			{
				if (strExtension.Length > 0 && !strExtension.StartsWith("."))
					strExtension = "." + strExtension;
				m_strFileSpec = Path.Combine((m_strFolder != null) ? m_strFolder : "", m_strFilename + strExtension);
			}
			return (m_strFileSpec != null) ? m_strFileSpec : "";
		}

		public void SetFileSpec(string strFileSpec)
		{
			m_strFileSpec = (strFileSpec != null) ? strFileSpec : "";
			m_strFilename = "";
		}

		public bool Open(string strFileSpec)
		{
			return Open(strFileSpec, true);
		}

		public bool Open(string strFileSpec, bool bCreate)
		{
			SetFileSpec(strFileSpec);
			return Open(bCreate);
		}

		/// <summary>Loads the file; with bCreate a missing file gives a new document with the root element.</summary>
		public virtual bool Open(bool bCreate)
		{
			string strFileSpec = GetFileSpec();

			Close();
			try
			{
				if (strFileSpec.Length == 0)
				{
					m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_NO_FILESPEC));
					return false;
				}

				if (File.Exists(strFileSpec))
				{
					m_xmlDocument = new XmlDocument();
					try
					{
						m_xmlDocument.Load(strFileSpec);
					}
					catch (Exception e)
					{
						m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_LOAD, strFileSpec), e);
						Close();
						return false;
					}
					m_xmlRoot = m_xmlDocument.DocumentElement;
					if (m_xmlRoot == null || (m_strRootName != null && m_strRootName.Length > 0 && m_xmlRoot.Name != m_strRootName))
					{
						m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_NO_ROOT, m_strRootName, strFileSpec));
						Close();
						return false;
					}
					return true;
				}
				else if (bCreate)
				{
					m_xmlDocument = new XmlDocument();
					m_xmlDocument.AppendChild(m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null));
					m_xmlRoot = m_xmlDocument.CreateElement((m_strRootName != null && m_strRootName.Length > 0) ? m_strRootName : XML_DEFAULT_ROOT_NAME);
					m_xmlDocument.AppendChild(m_xmlRoot);
					return true;
				}
				else
				{
					m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_FILE_NOT_FOUND, strFileSpec));
					return false;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_OPEN, strFileSpec), e);
				Close();
			}
			return false;
		}

		/// <summary>Writes the open document to the file spec.</summary>
		public virtual bool Save()
		{
			XmlTextWriter xmlWriter = null;

			try
			{
				if (m_xmlDocument == null || GetFileSpec().Length == 0) return false;

				xmlWriter = new XmlTextWriter(m_strFileSpec, null);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.Indentation = 4;
				m_xmlDocument.Save(xmlWriter);
				xmlWriter.Close();
				return true;
			}
			catch (Exception e)
			{
				if (xmlWriter != null) try { xmlWriter.Close(); } catch {}
				m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(EF_XML_SAVE, m_strFileSpec), e);
			}
			return false;
		}

		public bool Save(string strFileSpec)
		{
			SetFileSpec(strFileSpec);
			return Save();
		}

		/// <summary>Releases the document; the file spec is kept.</summary>
		public void Close()
		{
			m_xmlRoot = null;
			m_xmlDocument = null;
		}

		/// <summary>Appends the object's node (stamped with the date when AppendDate is on) to the root, and saves when bSave is set.</summary>
		public bool Write(IOCXmlObject xmlObject, string strName, bool bSave)
		{
			XmlNode xmlNode = null;

			try
			{
				if (m_xmlDocument == null || m_xmlRoot == null || xmlObject == null) return false;

				if ((xmlNode = xmlObject.ToXmlNode(m_xmlDocument, strName)) == null) return false;
				if (m_bAppendDate && xmlNode is XmlElement)
					((XmlElement)xmlNode).SetAttribute("date", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"));
				m_xmlRoot.AppendChild(xmlNode);

				return bSave ? Save() : true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Write", m_errFormatter.Message(EF_XML_WRITE, m_strFileSpec), e);
			}
			return false;
		}

		/// <summary>Appends a child element holding the value as text; null when it can't be made.</summary>
		public XmlElement AddElement(XmlDocument xmlDocument, XmlElement xmlParent, string strName, object value)
		{
			XmlElement xmlElement = null;

			try
			{
				if ((xmlElement = xmlDocument.CreateElement(strName)) != null)
				{
					if (value != null) xmlElement.InnerText = value.ToString();
					xmlParent.AppendChild(xmlElement);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "AddElement", "Exception raised while adding the element " + strName, e);
				xmlElement = null;
			}
			return xmlElement;
		}

		/// <summary>Sets the format strings; subclasses call this first, then add theirs from id 8 on.</summary>
		protected virtual void FillFormatter()
		{
			m_errFormatter.FormatStrings.Clear();
			m_errFormatter.FormatStrings.Add("Exception raised while opening the XML file: %1");
			m_errFormatter.FormatStrings.Add("No XML file was specified");
			m_errFormatter.FormatStrings.Add("Unable to find the XML file: %1");
			m_errFormatter.FormatStrings.Add("Unable to load the XML file: %1");
			m_errFormatter.FormatStrings.Add("The root element <%1> is missing in %2");
			m_errFormatter.FormatStrings.Add("Unable to create the XML file: %1");
			m_errFormatter.FormatStrings.Add("Exception raised while writing to the XML file: %1");
			m_errFormatter.FormatStrings.Add("Exception raised while saving the XML file: %1");
		}

		public string FileSpec
		{
			get { return GetFileSpec(); }
		}

		public string Filename
		{
			get { return Path.GetFileName(GetFileSpec()); }
		}

		public string Folder
		{
			get { return m_strFolder; }
			set { m_strFolder = (value != null) ? value : ""; }
		}

		public string Extension
		{
			get { return m_strExtension; }
			set { m_strExtension = (value != null) ? value : ""; }
		}

		public string RootName
		{
			get { return m_strRootName; }
		}

		public bool AppendDate
		{
			get { return m_bAppendDate; }
			set { m_bAppendDate = value; }
		}
	}
}
