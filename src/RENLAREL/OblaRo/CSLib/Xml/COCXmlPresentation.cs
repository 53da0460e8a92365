using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.IO;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// An XML presentation file holding designations, scenes, treatments and source depositions.
	/// </summary>
	public class COCXmlPresentation : COCXmlFile
	{
		#region CONSTANTS
		public const string PRESENTATION_DEFAULT_FILE_EXTENSION = "xml";

		// The "root" element of the xml presentation file
		public const string XML_ROOT_NAME_PRESENTATION = "oblaRo";
		// The "presentation" element of the xml presentation file
		public const string XML_ELEMENT_PRESENTATION = "presentation";
		// The presentation mediaID
		private const string XML_ATTRIBUTE_PRESENTATION_ID   = "mediaID";
		// The presentation name
		private const string XML_ATTRIBUTE_PRESENTATION_NAME = "name";
		#endregion
		#region PRIVATE_MEMBERS
		// The presentation's ID
		private string m_strMediaId = "";
		// The presentation's name
		private string m_strName = "";
		// The presentation has been saved.
		private bool m_bSaved = false;
		// The presentation's xmlScenes
		private COCXmlScenes m_xmlScenes = new COCXmlScenes();
		// The presentation's COCXmlDesignations
		private COCXmlDesignations m_xmlDesignations = new COCXmlDesignations(); 
		// The presentation's source depositions
		private COCXmlDepositions m_xmlDepositions = new COCXmlDepositions();
		// The presentation's Treatments
		private COCXmlTreatments m_xmlTreatments = new COCXmlTreatments();
		#region ERROR_FORMATTER_CODES
		// Exception raised while attempting to open presentation
		private const int EF_OPEN_PRESENTATION_EX            = 8;
		// No presentation node
		private const int EF_NO_PRESENTATION_NODE            = 9;
		// Exception raised while setting presentation properties
		private const int EF_SET_PROPERTIES_EX               = 10;
		// Exection raised while attempting to load the presentation xml file
		private const int EF_XPLOAD_EX                       = 11;
		// Presentation file not found
		private const int EF_PRESENTATION_NOT_FOUND          = 12;
		// Exception rasied while attempting to spin out the presentation's depositions
		private const int EF_GET_DEPOSITIONS_EX              = 13;
		// Exception raised while attempting to spin out the presentation's designations
		private const int EF_GET_DESIGNATIONS_EX             = 14;
		// Exception raised while attempting to spin out the presentation's scenes
		private const int EF_GET_SCENES_EX                   = 15;
		// Exception raised while attempting to create a scene for each source designation
		private const int EF_CREATE_XML_SCENES_EX            = 16;
		// Exception raised while attempting to add a scene to the presentation
		private const int EF_ADD_SCENE_EX                    = 17;
		// Exception raised while attempting to add a designation to the presentation
		private const int EF_ADD_DESIGNATION_EX              = 18;
		// Exception raised while attempting to insert a designation in the presentation
		private const int EF_INSERT_DESIGNATION_EX           = 19;
		// Exception raised while attempting to remove a designation from the presentation
		private const int EF_REMOVE_DESIGNATION_EX           = 20;
		// Exception raised while attempting to reorder the designations in the presentation
		private const int EF_REORDER_EX                      = 21;
		// Exception raised while attempting to sort values after adding presentation designations
		private const int EF_SET_SORT_VALUES_EX              = 22;
		// Exception raised while attempting to edit designations
		private const int EF_MERGE_DESIGNATIONS_EX           = 23;
		// Exception raised while attempting to edit the presentation
		private const int EF_EDIT_EX                         = 24;
		// Exception raised while attempting to adjust the extents of a designation
		private const int EF_EDIT_EXTENTS_EX                 = 25;
		// Exception raised while attempting to exclude text from a designation
		private const int EF_EXCLUDE_EX                      = 26;
		// Exception raised while attempting to split a designation
		private const int EF_SPLIT_EX                        = 27;
		// Invalid edit range
		private const int EF_INVALID_EDIT_RANGE              = 28;
		// Exception raised while checking range
		private const int EF_CHECK_RANGE_EX                  = 29;
		// Exception raised while adding a treatment
		private const int EF_ADD_TREATMENT_EX          = 30;
		// Exception raised while obtaining the treatments from the XmlTreatments object
		private const int EF_GET_TREATMENTS_EX         = 31;
		#endregion
		#endregion
		#region PUBLIC_INTERFACE
		public string MediaId {get{return(m_strMediaId);} set{m_strMediaId = value;}}
		public string Name {get{return(m_strName);} set{m_strName = value;}}
		public COCXmlScenes XmlScenes {get{return(m_xmlScenes);}}
		public COCXmlDesignations XmlDesignations {get{return(m_xmlDesignations);}}
		public COCXmlTreatments XmlTreatments {get{return(m_xmlTreatments);}}
		public COCXmlDepositions XmlDepositions {get{return(m_xmlDepositions);}}
		public  COCXmlDeposition XmlDeposition{get{return(GetXmlDeposition());} set{SetXmlDeposition(value);}}
		public bool Saved {get{return(m_bSaved);} set{m_bSaved = value;}}

		/// <summary>
		/// Constructor.
		/// </summary>
		public COCXmlPresentation()
		{
			m_strRootName = XML_ROOT_NAME_PRESENTATION;
			Extension = PRESENTATION_DEFAULT_FILE_EXTENSION;
			m_sysEventTrigger.Attach(m_xmlTreatments.SysEventTrigger);
			m_xmlTreatments.Comparer = new COCXmlComparer();
			m_xmlTreatments.KeepSorted = false;
			m_sysEventTrigger.Attach(m_xmlDesignations.SysEventTrigger);
			m_xmlDesignations.Comparer = new COCXmlComparer();
			m_xmlDesignations.KeepSorted = false;
			m_sysEventTrigger.Attach(m_xmlScenes.SysEventTrigger);
			m_xmlScenes.Comparer = new COCXmlComparer();
			m_xmlScenes.KeepSorted = false;
		}
		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public COCXmlPresentation(COCXmlPresentation O)
		{
			Copy(O);
		}
		/// <summary>
		/// Close the presentation file.
		/// </summary>
		public void Close(bool bClear)
		{
			base.Close();
			if(bClear)
			{
				Clear();
			}
		}
		public void Copy(COCXmlPresentation O, bool bDesignations, bool bScenes, bool bDepositions, bool bTreatments)
		{
			COCXmlDesignation xmlDesignation = null;
			COCXmlScene       xmlScene = null;
			COCXmlDeposition  xmlDeposition = null;
			COCXmlTreatment    xmlTreatment = null;

			base.Copy(O);
			m_strRootName = O.m_strRootName;
			m_strExtension = O.m_strExtension;
			m_strMediaId = O.m_strMediaId;
			m_strName = O.m_strName;
			m_bSaved = O.m_bSaved;
			m_xmlTreatments.Clear();
			m_xmlDesignations.Clear();
			m_xmlScenes.Clear();
			m_xmlDepositions.Clear();

			if(bTreatments)
			{
				foreach(object objTreatment in O.XmlTreatments)
				{
					xmlTreatment = objTreatment as COCXmlTreatment;
					if(xmlTreatment != null)
					{
						m_xmlTreatments.Add(new COCXmlTreatment(xmlTreatment));
					}
				}
			}
			if(bDesignations)
			{
				foreach(object objDesignation in O.XmlDesignations)
				{
					xmlDesignation = objDesignation as COCXmlDesignation;
					if(xmlDesignation != null)
					{
						m_xmlDesignations.Add(new COCXmlDesignation(xmlDesignation));
					}
				}
			}
			if(bScenes)
			{
				foreach(object objScene in O.XmlScenes)
				{
					xmlScene = objScene as COCXmlScene;
					if(xmlScene != null)
					{
						m_xmlScenes.Add(new COCXmlScene(xmlScene));
					}
				}
			}
			if(bDepositions)
			{
				foreach(object objDeposition in O.XmlDepositions)
				{
					xmlDeposition = objDeposition as COCXmlDeposition;
					if(xmlDeposition != null)
					{
						m_xmlDepositions.Add(new COCXmlDeposition(xmlDeposition));
					}
				}
			}
		}
		public void Clear()
		{
			m_strMediaId = "";
			m_strName = "";
			m_xmlDepositions.Clear();
			m_xmlDesignations.Clear();
			m_xmlScenes.Clear();
			m_xmlTreatments.Clear();
		}
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			try
			{
				COCXmlPresentation xmlPresentation = (COCXmlPresentation)xmlBase;
				return(COCHelper.StrCompare(MediaId, xmlPresentation.MediaId, true));
			}
			catch
			{
				return(-1);
			}
		}
		/// <summary>
		/// Get the duration in seconds of this presentation.
		/// </summary>
		public double GetDuration()
		{
			if(m_xmlDesignations != null)
			{
				return(m_xmlDesignations.GetDuration());
			}
			return(0);
		}
		/// <summary>
		/// Return the max sort order value of the designations.
		/// </summary>
		private int GetMaxSortValue()
		{
			int iValue = -1;

			try
			{
				if(m_xmlDesignations != null && m_xmlDesignations.Count > 0)
				{
					foreach(object objDesignation in m_xmlDesignations)
					{
						COCXmlDesignation xmlDesignation = (COCXmlDesignation)objDesignation;
						if(xmlDesignation.XmlSortOrder > iValue)
						{
							iValue = xmlDesignation.XmlSortOrder;
						}
					}
				}
				else
				{
					iValue = 0;
				}
			}
			catch
			{
				iValue = -1;
			}
			return(iValue);
		}
		/// <summary>
		/// Get filter that is used for file open dialog.
		/// </summary>
		/// <param name="bAllowAll">Boolean to control whether to allow all file formats to be selected.  
		/// If false, *.xml file format (without option for others) is only allowed.  If true,
		/// *.xml or All Files * (*.*) is allowed.</param>
		public static string GetFilter(bool bAllowAll)
		{
			// This is a static method because the filter string MUST match the default file extension.
			if (bAllowAll == true)
			{
				return("Presentations (*.xml)|*.xml|All Files (*.*)|*.*");
			}
			else
			{
				return("Presentations (*.xml)|*.xml");
			}

		}

		public override string GetDisplayString()
		{
			return(Name);
		}
		/// <summary>
		/// Save a presentation to the xml file
		/// </summary>
		public override bool Save()
		{
			XmlTextWriter xmlWriter   = null;
			XmlNode       xmlNode     = null;
			bool          bSuccess    = false;

			try
			{
				do
				{
					GetFileSpec();          // m_strFileSpec is set here.
					if(m_strFileSpec.Length == 0)
					{
						break;
					}
					if(File.Exists(m_strFileSpec))
					{
						try
						{
							File.Delete(m_strFileSpec);
						}
						catch{}
					}
					// The "true" indicates to create the document if it does not exist, i.e. we
					// are "re-creating" the document
					if(!Open(true))
					{
						break;
					}
					if((xmlNode = ToXmlNode(m_xmlDocument)) == null)
					{
						break;
					}
					m_xmlRoot.AppendChild(xmlNode);
					if(m_xmlDepositions != null && m_xmlDepositions.Count > 0)
					{
						foreach(object objDeposition in m_xmlDepositions)
						{
							COCXmlDeposition xmlDeposition = objDeposition as COCXmlDeposition;
							if(xmlDeposition != null && (xmlNode = xmlDeposition.ToXmlNode(m_xmlDocument)) != null)
							{
								m_xmlRoot.AppendChild(xmlNode);
							}
						}
					}
					// N.B. The XmlTextWriter will overwrite the existing file.
					if((xmlWriter = new XmlTextWriter(m_strFileSpec, null)) == null)
					{
						break;
					}
					xmlWriter.Formatting  = Formatting.Indented;
					xmlWriter.Indentation = 4;
					m_xmlDocument.Save(xmlWriter);
					xmlWriter.Close();
					Close(false);
					bSuccess = true;
				}
				while(false);
			}
			catch(Exception ex)
			{
				if(xmlWriter != null)
				{
					try { xmlWriter.Close(); } catch {}
				}
				// Fire error.
				m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(7, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		public bool SetProperties(XmlNode xmlNode)
		{
			XPathNavigator xpNavigator  = null;
			bool bSuccess = false;

			try
			{
				if((xpNavigator = xmlNode.CreateNavigator()) != null)
				{
					bSuccess = SetProperties(xpNavigator);
				}
			}
			catch(Exception ex)
			{
				// Fire error.
				m_sysEventTrigger.FireError(this, "SetProperties", 
				                            m_errFormatter.Message(EF_SET_PROPERTIES_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Set presentation parameters from xml node
		/// </summary>
		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string strProperty = "";

			try
			{
				strProperty = xpNavigator.GetAttribute(XML_ATTRIBUTE_PRESENTATION_ID, "");
				if(strProperty != null && strProperty.Length > 0)
				{
					m_strMediaId = strProperty;
				}
				strProperty = xpNavigator.GetAttribute(XML_ATTRIBUTE_PRESENTATION_NAME, "");
				if(strProperty != null && strProperty.Length > 0)
				{
					m_strName = strProperty;
				}
				return(true);
			}
			catch(Exception ex)
			{
				// Fire error.
				m_sysEventTrigger.FireError(this, "SetProperties", 
				                            m_errFormatter.Message(EF_SET_PROPERTIES_EX), ex);
				return(false);
			}
		}

		/// <summary>
		/// Override
		/// Create the presentation node.
		/// </summary>
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bSuccess = false;
			string strElementName = "";

			if (strName != null && strName.Length > 0)
			{
				strElementName = strName;
			}
			else
			{
				strElementName = XML_ELEMENT_PRESENTATION;
			}

			if((xmlElement = xmlDocument.CreateElement(strElementName)) != null)
			{
				do
				{
					if(!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_ID,   MediaId))
					{
						break;
					}
					if(!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_NAME, Name))
					{
						break;
					}
					if(XmlScenes != null && XmlScenes.Count > 0)
					{
						foreach(object objScene in XmlScenes)
						{
							COCXmlScene xmlScene = objScene as COCXmlScene;
							if((xmlNode = xmlScene.ToXmlNode(xmlDocument)) != null)
							{
								xmlElement.AppendChild(xmlNode);
							}
						}
					}
					if(XmlDesignations != null && XmlDesignations.Count > 0)
					{
						foreach(object objDesignation in XmlDesignations)
						{
							COCXmlDesignation xmlDesignation = objDesignation as COCXmlDesignation;
							if((xmlNode = xmlDesignation.ToXmlNode(xmlDocument)) != null)
							{
								xmlElement.AppendChild(xmlNode);
							}
						}
					}
					if(XmlTreatments != null && XmlTreatments.Count > 0)
					{
						foreach(object objTreatment in XmlTreatments)
						{
							COCXmlTreatment xmlTreatment = objTreatment as COCXmlTreatment;
							if((xmlNode = xmlTreatment.ToXmlNode(xmlDocument)) != null)
							{
								xmlElement.AppendChild(xmlNode);
							}
						}
					}
					bSuccess = true;
				}
				while(false);
			}
			return(bSuccess == true ? xmlElement : null);
		}

		/// <summary>
		/// Load the presentation with the xml file.
		/// </summary>
		/// <param name="strParentPath">strParentPath - The optional path from the document root for the presentation.</param>
		/// <param name="bDepositions">If true, loads the depositions</param>
		public bool XPLoad(XPathDocument xpDocument, string strParentPath, bool bDepositions)
		{
			XPathNavigator      xpNavigator = null;
			XPathNodeIterator   xnIterator = null;
			string              strPath = "";
			bool                bPresentationNode = false;
			bool                bDeposition = false;
			bool                bSuccess = false;

			try
			{
				do
				{
					if(xpDocument == null)
					{
						break;
					}
					Clear();
					if(strParentPath == null || strParentPath.Length == 0)
					{
						strParentPath = String.Format("{0}", XML_ROOT_NAME_PRESENTATION);
					}
					strPath = String.Format("{0}/{1}", strParentPath, XML_ELEMENT_PRESENTATION);
					if((xpNavigator = xpDocument.CreateNavigator()) == null)
					{
						break;
					}
					if((xnIterator = xpNavigator.Select(strPath)) == null)
					{
						break;
					}
					if(xnIterator.Count > 0)
					{
						xnIterator.MoveNext();
						bPresentationNode = true;
						SetProperties(xnIterator.Current);
						GetDesignations(xpDocument, strPath);
						GetScenes(xpDocument, strPath);
						GetTreatments(xpDocument,strPath);
					}
					if(bDepositions)
					{
						bDeposition = GetDepositions(xpDocument, strParentPath);
					}
					if(!bPresentationNode && !bDeposition)
					{
						m_sysEventTrigger.FireError(this, "XPLoad", 	                                        
						                            m_errFormatter.Message(EF_NO_PRESENTATION_NODE, GetFileSpec()));
						break;
					}
					bSuccess = true;
				}
				while(false);
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "XPLoad", 
				                            m_errFormatter.Message(EF_XPLOAD_EX, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		public bool XPLoad(string strXmlFileSpec, string strParentPath, bool bDepositions)
		{
			XPathDocument xpDocument = null;
			bool        bSuccess = false;

			try
			{
				if(File.Exists(strXmlFileSpec))
				{
					XmlReaderSettings xmlSettings = new XmlReaderSettings();
					xmlSettings.DtdProcessing = DtdProcessing.Ignore;
					xmlSettings.XmlResolver = null;
					using(XmlReader xmlReader = XmlReader.Create(strXmlFileSpec, xmlSettings))
					{
						xpDocument = new XPathDocument(xmlReader);
					}
					base.SetFileSpec(strXmlFileSpec);
					bSuccess = XPLoad(xpDocument, strParentPath, bDepositions);
				}
				else
				{
					m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(EF_PRESENTATION_NOT_FOUND, strXmlFileSpec));
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(EF_XPLOAD_EX, strXmlFileSpec), ex);
			}
			return(bSuccess);
		}

		public bool XPLoad(string strXmlFileSpec, bool bDepositions)
		{
			return(XPLoad(strXmlFileSpec, "", bDepositions));
		}

		public bool XPLoad(string strXmlFileSpec)
		{
			return(XPLoad(strXmlFileSpec, "", true));
		}

		/// <summary>
		/// Open the presentation xml file.
		/// </summary>
		/// <returns>True if successful.</returns>
        public override bool Open(bool bCreate)
		{
			XmlNode xmlNode = null;
			bool   bSuccess = false;

			try
			{
				do
				{
                    if (!base.Open(bCreate))
					{
						break;
					}
					// Get the presentation node.
					if((xmlNode = m_xmlRoot.SelectSingleNode(XML_ELEMENT_PRESENTATION)) == null)
					{
                        // If we are creating this means that the presentation
                        // node does not exist, which is fine, just move on.
                        if (bCreate == true)
                        {
                            bSuccess = true;
                            break;
                        }
						m_sysEventTrigger.FireError(this, "Open", 
						                            m_errFormatter.Message(EF_NO_PRESENTATION_NODE, GetFileSpec()));
						break;
					}
					if(!SetProperties(xmlNode))
					{
						break;
					}
					bSuccess = true;
				}
				while(false);
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Open", 
				                            m_errFormatter.Message(EF_OPEN_PRESENTATION_EX, GetFileSpec()), ex);
			}
			if(!bSuccess)
			{
				Close(true);
			}
			return(bSuccess);
		}
		#region EDITING
		/// <summary>
		/// Add a designation.
		/// </summary>
		/// <param name="O">The designation to add.</param>
		/// <returns>True if successful.</returns>
		public bool Add(COCXmlDesignation O)
		{
			bool bSuccess = false;
			
			try
			{
				O.XmlSortOrder = GetMaxSortValue() + 1;
				m_xmlDesignations.Add(O);
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_DESIGNATION_EX), ex);
			}
			return(bSuccess);
		}
		/// <summary>
		/// Add a group of designations
		/// </summary>
		public bool Add(COCXmlDesignations xmlDesignations)
		{
			bool bSuccess = false;
			int  iSortValue = 0;

			try
			{
				iSortValue = GetMaxSortValue() + 1;
				foreach(object objDesignation in xmlDesignations)
				{
					COCXmlDesignation xmlDesignation = (COCXmlDesignation)objDesignation;
					xmlDesignation.XmlSortOrder = iSortValue;
					iSortValue++;
					m_xmlDesignations.Add(xmlDesignation);
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_DESIGNATION_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Add a scene to the presentation.
		/// </summary>
		public bool Add(COCXmlScene O)
		{
			bool bSuccess = false;

			try
			{
				m_xmlScenes.Add(O);
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_SCENE_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Add a treatment to the presentation.
		/// </summary>
		public bool Add(COCXmlTreatment O)
		{
			bool bSuccess = false;

			try
			{
				m_xmlTreatments.Add(O);
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_TREATMENT_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Add a xmlScene and the designation to which it refers.
		/// </summary>
		public bool Add(COCXmlScene xmlScene, COCXmlDesignation xmlDesignation)
		{
			bool bSuccess = false;

			if(Add(xmlScene))
			{
				if(xmlDesignation != null)
				{
					if(Add(xmlDesignation))
					{
						xmlScene.SourceXmlIndex = m_xmlDesignations.IndexOf(xmlDesignation);
						bSuccess = true;
					}
				}
				else
				{
					bSuccess = true;
				}
			}
			return(bSuccess);
		}

		/// <summary>
		/// Insert a designation into the list.
		/// </summary>
		/// <returns>True if successful.</returns>
		public bool Insert(COCXmlDesignation xmlDesignation, COCXmlDesignation xmlInsertAt, bool bBefore)
		{
			COCXmlDesignations xmlDesignations = new COCXmlDesignations();
			xmlDesignations.Add(xmlDesignation);
			return(Insert(xmlDesignations, xmlInsertAt, bBefore));
		}
		/// <summary>
		/// Insert a group of designations into the list.
		/// </summary>
		/// <param name="xmlDesignations">The designations to insert.</param>
		/// <param name="xmlInsertAt">The designation to insert before or after.</param>
		/// <param name="bBefore">True to insert before (false to insert after).</param>
		/// <returns>True if successful.</returns>
		public bool Insert(COCXmlDesignations xmlDesignations, COCXmlDesignation xmlInsertAt, bool bBefore)
		{
			bool bSuccess = false;
			int            iIndex = -1;
			
			try
			{
				iIndex = m_xmlDesignations.IndexOf(xmlInsertAt);
				if(iIndex >= 0 && !bBefore)
				{
					iIndex++;
				}
				if(iIndex >= 0 && iIndex < m_xmlDesignations.Count)
				{
					m_xmlDesignations.InsertRange(iIndex, xmlDesignations);
					SetSortValues();
					bSuccess = true;
				}
				else
				{
					bSuccess = Add(xmlDesignations);
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Insert", m_errFormatter.Message(EF_INSERT_DESIGNATION_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Remove a designation from the presentation
		/// </summary>
		/// <param name="xmlDesignation">The designation to remove.</param>
		/// <returns>True if removed.</returns>
		public bool Remove(COCXmlDesignation xmlDesignation)
		{
			bool bSuccess = false;

			try
			{
				m_xmlDesignations.Remove(xmlDesignation);
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Remove", m_errFormatter.Message(EF_REMOVE_DESIGNATION_EX), ex);
			}
			return(bSuccess);
		}
		/// <summary>
		/// Remove a group of designations.
		/// </summary>
		public bool Remove(COCXmlDesignations xmlDesignations)
		{
			bool bSuccess = false;

			try
			{
				foreach(object objDesignation in xmlDesignations)
				{
					COCXmlDesignation xmlDesignation = (COCXmlDesignation)objDesignation;
					Remove(xmlDesignation);
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Remove", m_errFormatter.Message(EF_REMOVE_DESIGNATION_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Reorder the designations in the list.
		/// </summary>
		public bool Reorder(COCXmlDesignations xmlDesignations)
		{
			bool bSuccess = false;

			try
			{
				if(xmlDesignations.Count == m_xmlDesignations.Count)
				{
					m_xmlDesignations.Clear();
					foreach(object objDesignation in xmlDesignations)
					{
						COCXmlDesignation xmlDesignation = (COCXmlDesignation)objDesignation;
						m_xmlDesignations.Add(xmlDesignation);
					}
					SetSortValues();
					bSuccess = true;
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Reorder", m_errFormatter.Message(EF_REORDER_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Edit the previously selected designation
		/// </summary>
		public bool Edit(EOCEditDesignationModes eMode, COCXmlDesignation xmlDesignation, long lFirstPGLN,
			             long lLastPGLN, COCXmlDesignations xmlAdded)
		{
			bool   bSuccess = false;            // Set to true for a successful edit.

			try
			{
				if(IsRangeValid(lFirstPGLN, lLastPGLN))
				{
					switch(eMode)
					{
						case EOCEditDesignationModes.Extents:
							bSuccess = EditExtents(xmlDesignation, lFirstPGLN, lLastPGLN, xmlAdded);
							break;
						case EOCEditDesignationModes.Exclude:
							bSuccess = Exclude(xmlDesignation, lFirstPGLN, lLastPGLN, xmlAdded);
							break;
						case EOCEditDesignationModes.SplitBefore:
							bSuccess = Split(xmlDesignation, true, lFirstPGLN, lLastPGLN, xmlAdded);
							break;
						case EOCEditDesignationModes.SplitAfter:
							bSuccess = Split(xmlDesignation, false, lFirstPGLN, lLastPGLN, xmlAdded);
							break;
					}
				}
			}
			catch(Exception ex)
			{
				// Fire error.
				m_sysEventTrigger.FireError(this, "Edit", m_errFormatter.Message(EF_EDIT_EX, eMode, xmlDesignation.Name), ex);
			}
			return(bSuccess);
		}
		#endregion
		/// <summary>
		/// Get the source deposition.
		/// </summary>
		public COCXmlDeposition GetXmlDeposition()
		{
			if(m_xmlDepositions != null && m_xmlDepositions.Count > 0)
			{
				return(m_xmlDepositions[0] as COCXmlDeposition);
			}
			return(null);
		}
		/// <summary>
		/// Set the source deposition.
		/// </summary>
		public void SetXmlDeposition(COCXmlDeposition xmlDeposition)
		{
			if(m_xmlDepositions != null)
			{
				m_xmlDepositions.Clear();
				if(xmlDeposition != null)
				{
					m_xmlDepositions.Add(xmlDeposition);
				}
			}
		}

		public COCXmlDesignation GetSourceDesignation(COCXmlScene xmlScene)
		{
			COCXmlDesignation xmlDesignation = null;

			if(XmlDesignations != null && XmlDesignations.Count > 0)
			{
				if(xmlScene.SourceXmlIndex >= 0 && xmlScene.SourceXmlIndex < XmlDesignations.Count)
				{
					xmlDesignation = XmlDesignations[xmlScene.SourceXmlIndex];
				}
			}
			return(xmlDesignation);
		}

		public COCXmlTreatment GetSourceTreatment(COCXmlScene xmlScene)
		{
			COCXmlTreatment xmlTreatment = null;

			if(XmlTreatments != null && XmlTreatments.Count > 0)
			{
				if(xmlScene.SourceXmlIndex >= 0 && xmlScene.SourceXmlIndex < XmlTreatments.Count)
				{
					xmlTreatment = XmlTreatments[xmlScene.SourceXmlIndex];
				}
			}
			return(xmlTreatment);
		}

		public COCXmlDeposition GetSourceDeposition(COCXmlDesignation xmlDesignation)
		{
			COCXmlDeposition  xmlDeposition = null;

			if(xmlDesignation != null && XmlDepositions != null && XmlDepositions.Count > 0)
			{
				if(xmlDesignation.MediaID.Length > 0)
				{
					xmlDeposition = XmlDepositions.Find(xmlDesignation.MediaID);
				}
				else if(XmlDepositions.Count == 1)
				{
					xmlDeposition = XmlDepositions[0];
				}
			}
			return(xmlDeposition);
		}

		public COCXmlDeposition GetSourceDeposition(COCXmlScene xmlScene)
		{
			COCXmlDesignation   xmlDesignation = null;
			COCXmlDeposition    xmlDeposition = null;

			if((xmlDesignation = GetSourceDesignation(xmlScene)) != null)
			{
				xmlDeposition = GetSourceDeposition(xmlDesignation);
			}
			return(xmlDeposition);
		}

		public bool CreateXmlScenes()
		{
			COCXmlScene xmlScene = null;
			bool        bSuccess = true;

			try
			{
				if(m_xmlScenes.Count == 0)
				{
					bSuccess = true;
					for(int i=0; i<m_xmlDesignations.Count; i++)
					{
						xmlScene = new COCXmlScene();
						xmlScene.SourceType = EOCMediaTypes.Designation;
						xmlScene.SourceXmlIndex = i;
						xmlScene.BarcodeID = i+1;
						if(!(bSuccess = Add(xmlScene)))
						{
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "CreateXmlScenes", m_errFormatter.Message(EF_CREATE_XML_SCENES_EX), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Get a COCXmlDepoVideo from the source deposition.
		/// </summary>
		public COCXmlDepoVideo GetVideo(string strID)
		{
			if(XmlDeposition != null)
			{
				return(XmlDeposition.GetVideo(strID));
			}
			return(null);
		}

		/// <summary>
		/// Routine to attempt to merge the designations.
		/// </summary>
		public bool MergeDesignations(COCImportSettings userSettings)
		{
			bool            bSuccess         = false;
			COCXmlScene     xmlScene         = null;
			COCXmlScenes    xmlScenesToRemove = null;

			try
			{
				do
				{
					if(userSettings.MergeDesignationMode == EOCDesignationMergeModes.None ||
					    XmlDesignations == null || XmlDesignations.Count < 2 ||
						XmlScenes == null || XmlScenes.Count < 2)
					{
						break;
					}
					xmlScenesToRemove = new COCXmlScenes();
					bSuccess = true;
				}
				while(false);

				for(int i=0; i<XmlScenes.Count && bSuccess != false; i++)
				{
					if(XmlScenes[i].SourceType == EOCMediaTypes.Designation)
					{
						if(xmlScene != null)
						{
							if(Merge(xmlScene, XmlScenes[i], userSettings))
							{
								xmlScenesToRemove.Add(XmlScenes[i]);
							}
							else
							{
								xmlScene = XmlScenes[i];
							}
						}
						else
						{
							xmlScene = XmlScenes[i];
						}
					}
					else
					{
						xmlScene = null;
					}
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "MergeDesignations", m_errFormatter.Message(EF_MERGE_DESIGNATIONS_EX, userSettings.MergeDesignationMode), ex);
				bSuccess = false;
			}
			if(xmlScenesToRemove != null && xmlScenesToRemove.Count > 0)
			{
				foreach(COCXmlScene xmlSceneToRemove in xmlScenesToRemove)
				{
					XmlScenes.Remove(xmlSceneToRemove);
				}
			}
			return(bSuccess);
		}

		#endregion
		#region WORK_METHODS

		/// <summary>
		/// Fill the error formatter for this class.
		/// </summary>
		protected override void FillFormatter()
		{
			ArrayList  fsStrings = null;

			base.FillFormatter();
			if(m_errFormatter !=  null)
			{
				fsStrings = m_errFormatter.FormatStrings;
			}
			if(fsStrings != null)
			{
				// Use base class error codes up to EF_OPEN_PRESENTATION_EX and then start our own numbering
				// For all error code numbers over EF_OPEN_PRESENTATION_EX there should be a corresponding error message here.
				fsStrings.Add("Exception raised while attempting to open XML presentation: filename = %1");
				fsStrings.Add("%1 is not a valid XML presentation. Presentation node not found.");
				fsStrings.Add("Exception raised while attempting to set the XML presentation properties");
				fsStrings.Add("Exception raised while attempting to load the presentation: filename = %1");
				fsStrings.Add("Unable to locate presentation file: filename = %1");
				fsStrings.Add("Exception raised while attempting to load the presentation's source depositions: filename = %1");
				fsStrings.Add("Exception raised while attempting to load the presentation's designations: filename = %1");
				fsStrings.Add("Exception raised while attempting to load the presentation's scenes: filename = %1");
				fsStrings.Add("Exception raised while attempting to create the scenes.");
				fsStrings.Add("Exception raised while attempting to add a scene.");
				fsStrings.Add("Exception raised while attempting to add a designation.");
				fsStrings.Add("Exception raised while attempting to insert a designation.");
				fsStrings.Add("Exception raised while attempting to remove a designation.");
				fsStrings.Add("Exception raised while attempting to reorder the designations.");
				fsStrings.Add("Exception raised while attempting to set designations sort order.");
				fsStrings.Add("Exception raised while attempting to edit (%1) the specified designation: %2");
				fsStrings.Add("Exception raised while attempting to edit the extents of the specified designation: name = %1  start = %2  stop = %3");
				fsStrings.Add("Exception raised while attempting to exclude text in the specified designation: name = %1  start = %2  stop = %3");
				fsStrings.Add("Exception raised while attempting to split the designation: name = %1  first = %2  last = %3");
				fsStrings.Add("The range specified for the operation is not valid: first = %1  last = %2");
				fsStrings.Add("Exception raised while attempting to validate the range for the operation: first = %1  last = %2");
				fsStrings.Add("Exception raised while attempting to merge designations: method = %1");
				fsStrings.Add("Exception raised while attempting to add a treatment to the presentation");
				fsStrings.Add("Exception raised while attempting to load the treatments stored in the XML presentation: %1");
			}
		}
		/// <summary>
		/// Attempts to merge two designations.
		/// </summary>
		/// <param name="xmlScene1">The first scene to attempt to merge.</param>
		/// <param name="xmlScene2">The second and potentially added scene to the first.</param>
		/// <param name="userSettings">Import settings saved by the user.</param>
		public bool Merge(COCXmlScene xmlScene1, COCXmlScene xmlScene2, COCImportSettings userSettings)
		{
			COCXmlDesignation xmlDesignation1 = null;
			COCXmlDesignation xmlDesignation2 = null;

			if((xmlDesignation1 = GetSourceDesignation(xmlScene1)) == null)
			{
				return(false);
			}
			if((xmlDesignation2 = GetSourceDesignation(xmlScene2)) == null)
			{
				return(false);
			}
			return(Merge(xmlDesignation1, xmlDesignation2, userSettings));
		}

		/// <summary>
		/// Merges designation2 into designation1.
		/// </summary>
		public bool Merge(COCXmlDesignation xmlDesignation1, COCXmlDesignation xmlDesignation2, COCImportSettings userSettings)
		{
			bool              bSuccess = false;
			bool              bMerge = false;
			COCXmlDeposition  xmlDeposition = null;
			int               iPageIndex = EF_EDIT_EXTENTS_EX;
			long              lPage1 = 0;
			long              lPage2 = 0;
			int               iLine1 = 0;
			int               iLine2 = 0;

			do
			{
				if(userSettings.MergeDesignationMode == EOCDesignationMergeModes.None)
				{
					break;
				}
				// Are they compatible designations.
				if(xmlDesignation1.MediaID != xmlDesignation2.MediaID ||
				    xmlDesignation1.VideoID != xmlDesignation2.VideoID ||
					xmlDesignation1.Highlighter != xmlDesignation2.Highlighter)
				{
					break;
				}
				if(xmlDesignation1.StopTuned || xmlDesignation2.StartTuned)
				{
					break;
				}
				// Get the first source deposition
				if((xmlDeposition = GetSourceDeposition(xmlDesignation1)) != null)
				{
					iPageIndex = xmlDeposition.LinesPerPage;
				}
				lPage1 = COCHelper.PGLNToPage(xmlDesignation1.LastPGLN);
				lPage2 = COCHelper.PGLNToPage(xmlDesignation2.FirstPGLN);
				iLine1 = COCHelper.PGLNToLine(xmlDesignation1.LastPGLN);
				iLine2 = COCHelper.PGLNToLine(xmlDesignation2.FirstPGLN);
				bSuccess = true;
			}
			while(false);

			if(bSuccess)
			{
				if(userSettings.MergeDesignationMode == EOCDesignationMergeModes.AdjoiningPages)
				{
					if(iLine1 >= iPageIndex && lPage2 == (lPage1 + 1))
					{
						if(iLine2 == 1)
						{
							bMerge = true;
						}
						else if(iLine2 == 2 && userSettings.SkipFirstLine)
						{
							bMerge = true;
						}
					}
				}
				else if(userSettings.MergeDesignationMode == EOCDesignationMergeModes.AdjoiningLines)
				{
					if(lPage2 == lPage1)
					{
						bMerge = ((iLine1 + 1) == iLine2);
					}
					else if(lPage2 == lPage1 + 1)
					{
						bMerge = (iLine1 >= iPageIndex && iLine2 == 1);
					}
				}
			}

			if(bMerge)
			{
				xmlDesignation1.StopTime = xmlDesignation2.StopTime;
				xmlDesignation1.LastPGLN = xmlDesignation2.LastPGLN;
				foreach(COCXmlDepoLine xmlDepoLine in xmlDesignation2.Transcript)
				{
					xmlDesignation1.Transcript.Add(xmlDepoLine);
				}
				if(xmlDeposition != null)
				{
					xmlDesignation1.SetNameFromExtents(xmlDeposition);
				}
				else
				{
					xmlDesignation1.SetNameFromExtents("");
				}
			}
			return(bMerge);
		}

		/// <summary>
		/// Get the designations element from the XML file.
		/// </summary>
		private bool GetDesignations(XPathDocument xpDocument, string strPresentationPath)
		{
			bool             bSuccess = false;
			XPathNavigator   xpNavigator = null;
			XPathNodeIterator xnIterator = null;
			XPathNodeIterator xnIterator2 = null;
			XPathNodeIterator xnIterator3 = null;
			COCXmlDesignation xmlDesignation = null;
			string           strPath = "";

			try
			{
				m_xmlDesignations.Clear();
				if(strPresentationPath != null && strPresentationPath.Length > 0)
				{
					strPath = String.Format("{0}/{1}", strPresentationPath, "designation");
				}
				else
				{
					strPath = String.Format("{0}/{1}", XML_ROOT_NAME_PRESENTATION, "designation");
				}
				if((xpNavigator = xpDocument.CreateNavigator()) == null)
				{
					return(false);
				}
				if((xnIterator = xpNavigator.Select(strPath)) == null)
				{
					return(false);
				}
				while(xnIterator.MoveNext())
				{
					xmlDesignation = new COCXmlDesignation();
					m_sysEventTrigger.Attach(xmlDesignation.SysEventTrigger);
						xmlDesignation.SetFileSpec(m_strFileSpec);
					if(xmlDesignation.SetProperties(xnIterator.Current))
					{
						if((xnIterator2 = xnIterator.Current.Select("depoLine")) != null)
						{
							xmlDesignation.GetTranscript(xnIterator2);
						}
						if((xnIterator3 = xnIterator.Current.Select("link")) != null)
						{
							xmlDesignation.GetLinks(xnIterator3);
						}
						m_xmlDesignations.Add(xmlDesignation);
					}
				}
				if(m_xmlDesignations.Count > 1)
				{
					SetSortValues();
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "GetDesignations", 
				                            m_errFormatter.Message(EF_GET_DESIGNATIONS_EX, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Get the scenes element from the XML file.
		/// </summary>
		private bool GetScenes(XPathDocument xpDocument, string strPresentationPath)
		{
			bool             bSuccess = false;
			XPathNavigator   xpNavigator = null;
			XPathNodeIterator xnIterator = null;
			COCXmlScene      xmlScene = null;
			string           strPath = "";

			try
			{
				m_xmlScenes.Clear();
				if(strPresentationPath != null && strPresentationPath.Length > 0)
				{
					strPath = String.Format("{0}/{1}", strPresentationPath, "scene");
				}
				else
				{
					strPath = String.Format("{0}/{1}", XML_ROOT_NAME_PRESENTATION, "scene");
				}
				if((xpNavigator = xpDocument.CreateNavigator()) == null)
				{
					return(false);
				}
				if((xnIterator = xpNavigator.Select(strPath)) == null)
				{
					return(false);
				}
				while(xnIterator.MoveNext())
				{
					xmlScene = new COCXmlScene();
					if(xmlScene.SetProperties(xnIterator.Current))
					{
						m_xmlScenes.Add(xmlScene);
					}
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "GetScenes", 
				                            m_errFormatter.Message(EF_GET_SCENES_EX, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Get the treatments element from the XML file.
		/// </summary>
		private bool GetTreatments(XPathDocument xpDocument, string strPresentationPath)
		{
			bool             bSuccess = false;
			XPathNavigator   xpNavigator = null;
			XPathNodeIterator xnIterator = null;
			COCXmlTreatment   xmlTreatment = null;
			string           strPath = "";

			try
			{
				m_xmlTreatments.Clear();
				if(strPresentationPath != null && strPresentationPath.Length > 0)
				{
					strPath = String.Format("{0}/{1}", strPresentationPath, "treatment");
				}
				else
				{
					strPath = String.Format("{0}/{1}", XML_ROOT_NAME_PRESENTATION, "treatment");
				}
				if((xpNavigator = xpDocument.CreateNavigator()) == null)
				{
					return(false);
				}
				if((xnIterator = xpNavigator.Select(strPath)) == null)
				{
					return(false);
				}
				while(xnIterator.MoveNext())
				{
					xmlTreatment = new COCXmlTreatment();
					if(xmlTreatment.SetProperties(xnIterator.Current))
					{
						m_xmlTreatments.Add(xmlTreatment);
					}
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "GetTreatments", 
				                            m_errFormatter.Message(EF_GET_TREATMENTS_EX, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Get the depositions element from the XML file.
		/// </summary>
		private bool GetDepositions(XPathDocument xpDocument, string strParentPath)
		{
			bool             bSuccess = false;
			XPathNavigator   xpNavigator = null;
			XPathNodeIterator xnIterator = null;
			XPathNodeIterator xnIterator2 = null;
			COCXmlDeposition  xmlDeposition = null;
			string           strPath = "";

			try
			{
				m_xmlDepositions.Clear();
				if(strParentPath != null && strParentPath.Length > 0)
				{
					strPath = String.Format("{0}/{1}", strParentPath, "deposition");
				}
				else
				{
					strPath = String.Format("{0}/{1}", XML_ROOT_NAME_PRESENTATION, "deposition");
				}
				if((xpNavigator = xpDocument.CreateNavigator()) == null)
				{
					return(false);
				}
				if((xnIterator = xpNavigator.Select(strPath)) == null)
				{
					return(false);
				}
				while(xnIterator.MoveNext())
				{
					xmlDeposition = new COCXmlDeposition();
					m_sysEventTrigger.Attach(xmlDeposition.SysEventTrigger);
						xmlDeposition.SetFileSpec(m_strFileSpec);
					if(xmlDeposition.SetProperties(xnIterator.Current))
					{
						if((xnIterator2 = xnIterator.Current.Select("depoVideo")) != null)
						{
							xmlDeposition.GetVideos(xnIterator2, true);
						}
						m_xmlDepositions.Add(xmlDeposition);
					}
				}
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "GetDepositions", 
				                            m_errFormatter.Message(EF_GET_DEPOSITIONS_EX, GetFileSpec()), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Set the designation sort values.
		/// </summary>
		private void SetSortValues()
		{
			int              iValue = 1;

			try
			{
				if(m_xmlDesignations != null && m_xmlDesignations.Count > 0)
				{
					foreach(object objDesignation in m_xmlDesignations)
					{
						COCXmlDesignation xmlDesignation = (COCXmlDesignation)objDesignation;
						xmlDesignation.XmlSortOrder = iValue;
						iValue++;
					}
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "SetSortValues", 
				                            m_errFormatter.Message(EF_SET_SORT_VALUES_EX), ex);
			}
		}

		/// <summary>
		/// Attempt to adjust the extents of the specified designation
		/// </summary>
		private bool EditExtents(COCXmlDesignation xmlDesignation, long lFirstPGLN,
			                     long lLastPGLN, COCXmlDesignations xmlAdded)
		{
			COCXmlDesignations xmlDesignations1 = null;
			COCXmlDesignation  xmlDesignation1 = null;
			bool             bInsertBefore = true;
			bool             bSuccess = false;

			if(xmlDesignation == null)
			{
				return(false);
			}
			if(XmlDeposition == null)
			{
				return(false);
			}
			if(m_xmlDesignations == null)
			{
				return(false);
			}
			if(!m_xmlDesignations.Contains(xmlDesignation))
			{
				return(false);
			}
			try
			{
				do 
				{
					if(xmlDesignation.FirstPGLN   == lFirstPGLN &&
					   xmlDesignation.LastPGLN    == lLastPGLN)
					{
						break;
					}
					xmlDesignations1 = new COCXmlDesignations();
					if(!XmlDeposition.CreateDesignations(xmlDesignations1, lFirstPGLN,
						 lLastPGLN, xmlDesignation.Highlighter))
					{
						return(false);
					}
					// Does the user edit include the source designation.
					if((xmlDesignation1 = (COCXmlDesignation)xmlDesignations1.SearchForVideoID(xmlDesignation.VideoID)) != null)
					{
						xmlDesignation.EditExtents(xmlDesignation1);
						xmlDesignation.SetNameFromExtents(XmlDeposition);
						foreach(object objDesignation in xmlDesignations1)
						{
							COCXmlDesignation xmlDesignation2 = (COCXmlDesignation)objDesignation;
							if(ReferenceEquals(xmlDesignation2, xmlDesignation1))
							{
								bInsertBefore = false;
							}
							else
							{
								Insert(xmlDesignation2, xmlDesignation, bInsertBefore);
								if(xmlAdded != null)
								{
									xmlAdded.Add(xmlDesignation2);
								}
							}
						}
					}
						// If not, use the first created designation as the source.
						// Place all extraneous designations after the selected designation
					else
					{
						xmlDesignation.Copy((COCXmlDesignation)xmlDesignations1[0], true, true);
						xmlDesignations1.RemoveAt(0);
						if(xmlDesignations1.Count > 0)
						{
							Insert(xmlDesignations1, xmlDesignation, false);
							if(xmlAdded != null)
							{
								xmlAdded.AddRange(xmlDesignations1);
							}
						}
					}
				}
				while(false);
				bSuccess = true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "EditExtents", 
				            m_errFormatter.Message(EF_EDIT_EXTENTS_EX, xmlDesignation.Name, lFirstPGLN, lLastPGLN), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Exclude the specified content from the selected designation.
		/// </summary>
		private bool Exclude(COCXmlDesignation xmlDesignation, long lFirstPGLN,
			                 long lLastPGLN, COCXmlDesignations xmlAdded)
		{
			COCXmlDesignation xmlDesignation1 = null;
			bool             bSuccess = false;

			if(xmlDesignation == null)
			{
				return(false);
			}
			if(XmlDeposition == null)
			{
				return(false);
			}
			if(m_xmlDesignations == null)
			{
				return(false);
			}
			if(!m_xmlDesignations.Contains(xmlDesignation))
			{
				return(false);
			}
			try
			{
				do
				{
					// The range starts at or before the designation - keep the part after the last PGLN of the range
					if(lFirstPGLN <= xmlDesignation.FirstPGLN)
					{
						if(lLastPGLN < xmlDesignation.LastPGLN)
						{
							if((xmlDesignation1 = xmlDesignation.Split(lLastPGLN, true, XmlDeposition)) != null)
							{
								xmlDesignation.Copy(xmlDesignation1);
							}
						}
						bSuccess = true;
					}
					// Split it before the specified range -position at the first PGLN of the range
					else
					{
						xmlDesignation1 = xmlDesignation.Split(lFirstPGLN, false, XmlDeposition);
						// Split it after the specified range -position at the last PGLN of the range
						if(lLastPGLN < xmlDesignation1.LastPGLN)
						{
							if((xmlDesignation1 = xmlDesignation1.Split(lLastPGLN, true, XmlDeposition)) != null)
							{
								Insert(xmlDesignation1, xmlDesignation, false);
								if(xmlAdded != null)
								{
									xmlAdded.Add(xmlDesignation1);
								}
							}
						}
					}
					bSuccess = true;
				}
				while(false);
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Exclude", 
				                                m_errFormatter.Message(EF_EXCLUDE_EX, xmlDesignation.Name, lFirstPGLN, lLastPGLN), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Split the designation and add the new part to the collection.
		/// Note, if bBefore is true, we are splitting before the first PGLN whereas
		/// if it is false, we are splitting after the last PGLN. 
		/// </summary>
		private bool Split(COCXmlDesignation xmlDesignation, bool bBefore,
			               long lFirstPGLN, long lLastPGLN, COCXmlDesignations xmlAdded)
		{
			COCXmlDesignation  xmlDesignation1 = null;
			bool   bSuccess = false;

			if(xmlDesignation == null)
			{
				return(false);
			}
			if(XmlDeposition == null)
			{
				return(false);
			}
			if(m_xmlDesignations == null)
			{
				return(false);
			}
			if(!m_xmlDesignations.Contains(xmlDesignation))
			{
				return(false);
			}
			try
			{
				// To split before the first PGLN.
				if(bBefore)
				{
					if(lFirstPGLN > xmlDesignation.FirstPGLN)
					{
						xmlDesignation1 = xmlDesignation.Split(lFirstPGLN, false, XmlDeposition);
					}
					else
					{
						return(false); // nothing to do.
					}
				}
				// The user selected to split after the last PGLN.
				else
				{
					if(lLastPGLN < xmlDesignation.LastPGLN)
					{
						xmlDesignation1 = xmlDesignation.Split(lLastPGLN, true, XmlDeposition);
					}
					else
					{
						return(false);  // Nothing to do.
					}
				}
				if(xmlDesignation1 != null)
				{
					Insert(xmlDesignation1, xmlDesignation, false);
					if(xmlAdded != null)
					{
						xmlAdded.Add(xmlDesignation1);
					}
					bSuccess = true;
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Split", 
				        m_errFormatter.Message(EF_SPLIT_EX, xmlDesignation.Name, lFirstPGLN, lLastPGLN), ex);
			}
			return(bSuccess);
		}

		/// <summary>
		/// Check to see if the specified PGLN's are within the range designated by the first and last PGLN's of
		/// the OCXmlDeposition and if so, whether they are within the range established by each other. If not,
		///  adjust the range to that of the OCXmlDeposition.
		/// </summary>
		private bool IsRangeValid(long lFirstPGLN, long lLastPGLN)
		{
			bool   bSuccess = false;
			long   lFirstValue = 0;
			long   lLastValue = 0;

			try
			{
				if(XmlDeposition != null)
				{
					lFirstValue = XmlDeposition.GetFirstPGLN();
					lLastValue = XmlDeposition.GetLastPGLN();

					if(lFirstPGLN < lFirstValue)
					{
						lFirstPGLN = lFirstValue;
					}
					if(lLastPGLN > lLastValue)
					{
						lLastPGLN = lLastValue;
					}
					if(lLastPGLN < lFirstPGLN)
					{
						m_sysEventTrigger.FireError(this, "IsRangeValid", m_errFormatter.Message(EF_INVALID_EDIT_RANGE, lFirstPGLN, lLastPGLN));
					}
					else
					{
						bSuccess = true;
					}
				}
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "IsRangeValid", m_errFormatter.Message(EF_CHECK_RANGE_EX, lFirstPGLN, lLastPGLN), ex);
			}
			return(bSuccess);
		}
		#endregion
	}
}
