/*
 * Reads and writes a notebook tree as XML: a root element holding nested "notebook" elements, each
 * of which becomes a COCNotebookObject. Load parses each top-level element into Notebooks, and the
 * SetProperties pair recurses through child elements. Save rebuilds the document with ToXmlNode,
 * which writes the same attributes SetProperties reads. m_notebookObjects is shared state: it is
 * created on first access, filled by Load, written by Save and dropped by Clear.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// COCXmlNotebook is a derived class that is used to load and save
	/// notebooks.
	/// </summary>
	public class COCXmlNotebook : COCXmlFile
	{
		#region constants
		/// <summary>
		/// Written as "Notebooks (*.xml)|*.xml" by GetFilter, as description and pattern pairs
		/// separated by "|".
		/// </summary>
		public const string NOTEBOOK_DEFAULT_FILE_EXTENSION = "xml";
		public const string	XML_ROOT_NAME_NOTEBOOK			= "oblaRo";
		/// <summary>
		/// The same element name is used at every depth, so nested children are also "notebook"
		/// elements.
		/// </summary>
		public const string	XML_ELEMENT_NOTEBOOK			= "notebook";

		private const string XML_ATTRIBUTE_NOTEBOOK_NAME			= "name";
		private const string XML_ATTRIBUTE_NOTEBOOK_MEDIA_ID		= "mediaID";
		private const string XML_ATTRIBUTE_NOTEBOOK_DISPLAY_ORDER	= "displayOrder";
		private const string XML_ATTRIBUTE_NOTEBOOK_FLAGS			= "flags";

		/// <summary>
		/// Error codes passed to m_errFormatter.Message; they pair with the three texts
		/// FillFormatter adds.
		/// </summary>
		private const int EF_LOAD_NOTEBOOK_EX							= 8;
		private const int EF_NO_NOTEBOOK_NODES							= 9;
		private const int EF_SET_PROPERTIES_EX							= 10;
		#endregion constants

		#region constructors/destructors
		public COCXmlNotebook()
		{
			m_strRootName = XML_ROOT_NAME_NOTEBOOK;
			// Sets the base root name before any Open call, so documents opened or created by this
			// object use "oblaRo".
			Extension = GetExtension();
		}
		#endregion constructors/destructors

		#region public methods
		public static string GetFilter(bool bAllowAll)
		{
			if (bAllowAll)
				return "Notebooks (*." + NOTEBOOK_DEFAULT_FILE_EXTENSION + ")|*." +
					NOTEBOOK_DEFAULT_FILE_EXTENSION + "|All Files (*.*)|*.*";
			else
				return "Notebooks (*." + NOTEBOOK_DEFAULT_FILE_EXTENSION +
					")|*." + NOTEBOOK_DEFAULT_FILE_EXTENSION;
		}
		
		public static string GetExtension()
		{
			return NOTEBOOK_DEFAULT_FILE_EXTENSION;
		}

		public void Clear()
		{
			if (m_notebookObjects != null)
			{
				// Clear(true) is called on the collection first, then the reference is dropped;
				// the next Notebooks access creates a fresh, empty collection.
				m_notebookObjects.Clear(true);

				m_notebookObjects = null;
			}
		}

		public void Close(bool bClear)
		{
			// Save passes false so the loaded objects survive after the file is written; Load
			// passes true to discard partial results.
			base.Close();

			if (bClear)
				Clear();
		}

		public override bool Save()
		{
			XmlTextWriter		xmlFile = null;
			XmlNode				xmlNode = null;

			GetFileSpec();

			if (m_strFileSpec.Length == 0 || m_notebookObjects == null)
				return false;

			// Any existing file is removed before the document is rebuilt, and a failed delete is
			// ignored.
			if (File.Exists(m_strFileSpec))
				try {File.Delete(m_strFileSpec);}
				catch {}

			try
			{
				if (!Open(true))
					return false;

				if (m_notebookObjects != null)
				{
					foreach (COCNotebookObject notebookObject in m_notebookObjects)
					{
						// Only top-level objects are appended here; ToXmlNode nests their
						// children. Objects whose node cannot be built are skipped.
						if ((xmlNode = ToXmlNode(m_xmlDocument, notebookObject)) != null)
							m_xmlRoot.AppendChild(xmlNode);
					}
				}
				else
					return false;

				if ((xmlFile = new XmlTextWriter(m_strFileSpec, null)) != null)
				{
					// Writes nested elements indented by four spaces.
					xmlFile.Formatting = Formatting.Indented;
					xmlFile.Indentation = 4;

					m_xmlDocument.Save(xmlFile);
						
					xmlFile.Close();

					Close(false);

					return true;
				}
			}
			catch (Exception e) 
			{
				if (xmlFile != null)
					try {xmlFile.Close();}
					catch {}

				m_sysEventTrigger.FireError(this, "Save",
					m_errFormatter.Message(7, m_strFileSpec), e);
			}

			return false;
		}

		public bool SetProperties(COCNotebookObject notebookObject, XmlNode xmlNode)
		// Sets the notebook object's properties, and those of its children, based upon
		// the given XML node. Returns true if successful, false otherwise.
		{
			XPathNavigator		xpNavigator = null;
			bool				bReturn		= false;
			COCNotebookObject	notebookChild;

			try
			{
				if ((xpNavigator = xmlNode.CreateNavigator()) != null)
					if (SetProperties(notebookObject, xpNavigator))
					{
						bReturn = true;

						// Children are read only for non-media objects with a Children collection,
						// matching ToXmlNode, which writes no children for media objects.
						if (!notebookObject.IsMedia && notebookObject.Children != null &&
							xmlNode.ChildNodes != null)
						{
							foreach (XmlNode xmlChild in xmlNode.ChildNodes)
							{
								notebookChild = new COCNotebookObject();

								// Each child node is parsed recursively. A child that fails is
								// left out, but the parent still returns true.
								if (SetProperties(notebookChild, xmlChild))
									notebookObject.Children.Add(notebookChild);
							}
						}
					}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetProperties", 
					m_errFormatter.Message(EF_SET_PROPERTIES_EX), e); 
			}

			return bReturn;
		}

		public bool SetProperties(COCNotebookObject notebookObject, XPathNavigator xpNavigator)
		// Sets the notebook object's properties based upon the given XML path navigator.
		// Returns true if successful, false otherwise.
		{
			string				s = "";

			try
			{
				// Each attribute is applied only when present and non-empty, so missing ones leave
				// the object's existing values.
				if ((s = xpNavigator.GetAttribute(XML_ATTRIBUTE_NOTEBOOK_MEDIA_ID, "")) != null &&
					s.Length > 0)
					notebookObject.MediaID = s;

				if ((s = xpNavigator.GetAttribute(XML_ATTRIBUTE_NOTEBOOK_NAME, "")) != null && s.Length > 0)
					notebookObject.Name = s;

				// Convert.ToInt32 throws on text such as "abc"; the catch then returns false, but
				// values set earlier in this method remain on the object.
				if ((s = xpNavigator.GetAttribute(XML_ATTRIBUTE_NOTEBOOK_DISPLAY_ORDER, "")) != null && s.Length > 0)
					notebookObject.DisplayOrder = Convert.ToInt32(s);

				if ((s = xpNavigator.GetAttribute(XML_ATTRIBUTE_NOTEBOOK_FLAGS, "")) != null && s.Length > 0)
					notebookObject.Flags = Convert.ToInt32(s);

				return true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetProperties", 
					m_errFormatter.Message(EF_SET_PROPERTIES_EX), e);

				return false;
			}
		}

		public bool Load(string strFileSpec, bool bCreate)
		{
			XmlNodeList			xmlNodes		= null;
			COCNotebookObject	notebook		= null;
			bool				bReturn			= false;

			// Any earlier notebooks are discarded before opening, so a failed load leaves an empty
			// state.
			Clear();

			if (!Open(strFileSpec, bCreate))
				return false;

			try
			{
				// The loop runs once; break leaves early with bReturn still false unless the
				// blank, newly created file case sets it.
				while (!bReturn)
				{
					if ((xmlNodes = m_xmlRoot.SelectNodes(XML_ELEMENT_NOTEBOOK)) == null)
					{
						if (bCreate)
						{
							// This file doesn't have any notebook node elements in it.
							// We've created this file through the Open method. No notebook
							// nodes have yet to be created since the file is blank. Indicate
							// as such.

							bReturn = true;

							break;
						}
						else
						{
							m_sysEventTrigger.FireError(this, "Load",
								m_errFormatter.Message(EF_NO_NOTEBOOK_NODES, m_strFileSpec));

							break;
						}
					}

					// Each parsed top-level element is added through Notebooks, which creates the
					// collection on first use.
					foreach (XmlNode xmlNode in xmlNodes)
					{
						notebook = new COCNotebookObject();

						if (SetProperties(notebook, xmlNode))
							Notebooks.Add(notebook);
					}

					bReturn = true;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Load", 
					m_errFormatter.Message(EF_LOAD_NOTEBOOK_EX, FileSpec), e); 
			}

			if (!bReturn)
			{
				// Closes and clears on any failure, including an exception thrown midway, so no
				// partly loaded notebooks remain.
				Close(true);

				return false;
			}

			return true;
		}
		#endregion public methods

		#region private methods
		public COCNotebookObjects GetNotebooks()
		{
			if (m_notebookObjects == null)
			{
				m_notebookObjects = new COCNotebookObjects();

				// Attaches the new collection's event trigger to this object's trigger so the
				// collection's errors are reported through this object.
				SysEventTrigger.Attach(m_notebookObjects.SysEventTrigger);
			}

			return m_notebookObjects;
		}

		protected override void FillFormatter()
		// Fills the OCErrorFormatter with notebook strings
		{
			ArrayList	bsa = null;

			base.FillFormatter();

			if (m_errFormatter != null)
				bsa = m_errFormatter.FormatStrings;

			if (bsa != null)
			{
				// These texts are looked up through the EF_ constants 8, 9 and 10, so adding,
				// removing or reordering them shifts which text each code gets; %1 receives the
				// file spec.
				bsa.Add("An exception was raised while attempting to load the XML notebook: filename = %1");
				bsa.Add("%1 is not a valid XML notebook. It does not contain any valid notebook nodes.");
				bsa.Add("An exception was raised while attempting to set the XML notebook properties");
			}
		}
		
		public XmlNode ToXmlNode(XmlDocument xmlDocument, COCNotebookObject notebookObject)
		{
			XmlElement	xmlElement	= null;
			XmlNode		xmlNode		= null;
			bool		bSuccess	= false;
			string		tag			= "";

			tag = XML_ELEMENT_NOTEBOOK; 

			if ((xmlElement = xmlDocument.CreateElement(tag)) != null)
			{
				while (!bSuccess) 
				{
					// Media objects store mediaID and others store name; both store displayOrder
					// and flags. Any failed AddAttribute breaks out and the method returns null.
					if ((notebookObject.IsMedia && 
						!AddAttribute(xmlElement, XML_ATTRIBUTE_NOTEBOOK_MEDIA_ID, notebookObject.MediaID)) || 
						(!notebookObject.IsMedia && 
						!AddAttribute(xmlElement, XML_ATTRIBUTE_NOTEBOOK_NAME, notebookObject.Name)) ||
						!AddAttribute(xmlElement, XML_ATTRIBUTE_NOTEBOOK_DISPLAY_ORDER, notebookObject.DisplayOrder) ||
						!AddAttribute(xmlElement, XML_ATTRIBUTE_NOTEBOOK_FLAGS, notebookObject.Flags))
						break; 

					if (!notebookObject.IsMedia)
					{
						if (notebookObject.Children != null)
						{
							foreach (COCNotebookObject notebookObject2 in notebookObject.Children)					
							{
								// Children become nested "notebook" elements; a child that returns
								// null is skipped.
								if ((xmlNode = ToXmlNode(xmlDocument, notebookObject2)) != null)
									xmlElement.AppendChild(xmlNode);
							}
						}
					}

					bSuccess = true;
				}
			}

			if (!bSuccess)
				return null;

			return xmlElement;
		}

		#endregion private methods

		#region properties
		public COCNotebookObjects Notebooks
		{
			get {return GetNotebooks();}

			// The setter assigns directly, so a collection set here does not get the trigger
			// attachment made in GetNotebooks.
			set {m_notebookObjects = value;} 

		}
		#endregion properties

		#region data members
		/// <summary>
		/// Null until first access through Notebooks, and set back to null by Clear.
		/// </summary>
		private COCNotebookObjects			m_notebookObjects		= null;
		#endregion data members
	}
}
