/*
 * Keeps one case folder path and moves it between a command-line argument array, an XML file and
 * memory. A launching process calls SetProperties with its arguments, sets Folder and calls Save.
 * Save deletes any old file, opens a fresh document, appends a commandLine element whose
 * caseFolder attribute holds the path, and writes the document indented. A reader calls Open,
 * which loads the file through the base class and copies the caseFolder attribute into CaseFolder.
 * Errors are reported through the inherited event trigger and message formatter rather than
 * thrown, and the methods return false instead.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.IO;


namespace RENLAREL.OblaRo.CSLib.Xml
{
    /// <summary>
    /// This class provides the ability to serialize the XML that is used for 
    /// OblaRo command line parameters.
    /// 
    /// This class maintains a single copy of the command line.
    /// 
    /// This class does NOT use XML serialization.
    /// </summary>
    public class COCAppCmdLine : COCXmlFile
    {

        #region Data Members

        /// <summary>
        /// The name of the root element of the XML file.
        /// </summary>
        private const String XML_ROOT_NAME_COMMAND_LINE = "oblaRo";

        /// <summary>
        /// The XML tag name of the command line.
        /// </summary>
        private const String XML_ELEMENT_COMMAND_LINE = "commandLine";

        /// <summary>
        /// The command line element attribute indicating the path to 
        /// the directory where the OblaRo case is stored.
        /// </summary>
        private const String XML_ATTRIBUTE_CASE_FOLDER = "caseFolder";

        /// <summary>
        /// Error formatter identifier for Open Exception.
        /// </summary>
        private const int EF_OPEN_EX = 8;

        /// <summary>
        /// Error formatter identifier for invalid file in the Open method.
        /// </summary>
        private const int EF_INVALID_FILE = 9;

        /// <summary>
        /// Error formatter identifier for a SetProperties exception.
        /// </summary>
        private const int EF_SET_PROPERTIES_EX = 10;

        /// <summary>
        /// Starts empty so that ToXmlNode and ToString have a value even when no argument or
        /// attribute was supplied.
        /// </summary>
        private String m_strCaseFolder = "";
        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public COCAppCmdLine()
        {
            // These three inherited fields give the root element name and the file name and
            // extension; the folder is set separately through Folder, as SendCommandLine does.
            m_strRootName = XML_ROOT_NAME_COMMAND_LINE;
            m_strFilename = "oblaro_cmdline";
            m_strExtension = ".xml";
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// This method sets the properties of this class using 
        /// the specified XmlNode that represents
        /// an OblaRo command line.
        /// </summary>
        /// <param name="xmlNode">
        /// The XmlNode that represents the OblaRo command line
        /// </param>
        /// <returns></returns>
        public bool SetProperties(XmlNode xmlNode)
        {
            XPathNavigator xpNavigator = null;
            Boolean bSuccessful = false;
            try
            {
                // A navigator on the given node lets the XPathNavigator overload read the node's
                // caseFolder attribute.
                if ((xpNavigator = xmlNode.CreateNavigator()) != null)
                {
                    bSuccessful = SetProperties(xpNavigator);
                }
            }
            catch (Exception e)
            {
                // Trigger system event
                m_sysEventTrigger.FireError(this, "SetProperties",
                    m_errFormatter.Message(EF_SET_PROPERTIES_EX), e);
            }

            // False when no navigator could be made or the other overload failed; failures inside
            // that overload are already reported there.
            return (bSuccessful);
        }
        
        /// <summary>
        /// This method sets the properties of this class using 
        /// the specified XML Node that represents
        /// the command line.
        /// </summary>
        /// <param name="xpNavigator">
        /// The XmlNode that represents the command line.
        /// </param>
        /// <returns>Whether operation was successful.</returns>
        public bool SetProperties(XPathNavigator xpNavigator)
        {

            bool bSuccessful = false;
            String strAttribute = "";

            try
            {
                // First, look for an attribute that indicates the path
                // to a case in the file system. This attribute identifies
                // the folder in which the current case data are stored.
                strAttribute = xpNavigator.GetAttribute(XML_ATTRIBUTE_CASE_FOLDER, "");

                // Move the attribute into the member data
                if(strAttribute != null && strAttribute.Length >0)
                {
                    // Reached only for a non-empty attribute. An absent caseFolder attribute
                    // yields an empty string, so a missing or empty attribute leaves the earlier
                    // CaseFolder in place instead of clearing it.
                    CaseFolder = strAttribute;
                }

                // Success does not require the attribute: a commandLine element without caseFolder
                // still returns true.
                bSuccessful = true;
            }
            catch (Exception e)
            {
                // Trigger system event
                m_sysEventTrigger.FireError(this, "SetProperties",
                    m_errFormatter.Message(EF_SET_PROPERTIES_EX), e);
            }
            return (bSuccessful);
        }

        /// <summary>
        /// Sets the properties based upon the value and order of the 
        /// array of strings passed the function.
        /// </summary>
        /// <param name="args">Array of strings, the first one holds the caseFolder value </param>
        public void SetProperties(String[] args)
        {
            // GetUpperBound(0) >= 0 means the array has at least one element; a null or empty
            // array leaves the folder unchanged. Only args[0] is used, so {"a", "b"} sets the
            // folder to "a" and ignores "b".
            if (args != null && args.GetUpperBound(0) >= 0) 
            {
                m_strCaseFolder = args[0];
            }
        }

        /// <summary>
        /// Serialize the COCAppCmdLine class into an XML representation in an XmlNode.
        /// </summary>
        /// <param name="xmlDocument">
        /// The XmlDocument that will contain the returned XmlNode.
        /// </param>
        /// <param name="strName">
        /// The name of the node. Can be null or empty. If null or empty,
        /// XML_ELEMENT_COMMAND_LINE is used.</param>
        /// <returns>
        /// The serialized XmlNode for this instance of the COCAppCmdLine object.
        /// </returns>
        public override XmlNode ToXmlNode(XmlDocument xmlDocument, String strName)
        {

            XmlElement xmlElement = null;
            Boolean bSuccessful = false;
            String strElement = "";

            // A null or empty name falls back to commandLine, which is the name Open searches for;
            // a node saved under a different name would not be found when the file is read back.
            if (strName != null && strName.Length > 0)
            {
                strElement = strName;
            }
            else
            {
                // Use the default element
                strElement = XML_ELEMENT_COMMAND_LINE;
            }

            if ((xmlElement = xmlDocument.CreateElement(strElement)) != null)
            {
                // Add the element attributes. Break out of the loop
                // as soon as an operation fails.
                for (; !bSuccessful; bSuccessful = true)
                {
                    // The for statement runs its body once. bSuccessful becomes true only through
                    // the loop's increment after the body finishes, so a failed AddAttribute
                    // breaks out with it still false. More attributes can be added as further
                    // checks inside this body.
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_CASE_FOLDER, m_strCaseFolder))
                    {
                        // Breaking skips the increment, so the method returns null instead of a
                        // partly built element.
                        break;
                    }

                }
            }

            // Return a null node if unsuccessful
            return ((bSuccessful) ? xmlElement : null);
        }

        /// <summary>
        /// Open the XML file specified by the caller.
        /// </summary>
        /// <param name="bCreate">True if the file should be a created if it does
        /// not exist.</param>
        /// <returns>True if the open succeeded; false if it failed.</returns>
        public override Boolean Open(Boolean bCreate)
        {
            XmlNode xmlNode = null;
            Boolean bSuccessful = false;

            // Open the file.
            if (!base.Open(bCreate))
            {
                // Unable to open. Return immediately
                return (false);
            }

            try
            {
                // Select the nodes we need.
                if ((xmlNode = m_xmlRoot.SelectSingleNode(
                    XML_ELEMENT_COMMAND_LINE)) != null)
                {
                    // The caseFolder attribute of the stored commandLine element overwrites
                    // CaseFolder here, so opening an existing file replaces whatever value was set
                    // in memory.
                    bSuccessful = SetProperties(xmlNode);
                }
                else if (bCreate)
                {
                    // With bCreate, a document that lacks commandLine counts as a new empty file
                    // and is accepted; Save relies on this after deleting the old file.
                    bSuccessful = true;
                }
                else
                {
                    // Trigger a system event
                    m_sysEventTrigger.FireError(this, "Open",
                        m_errFormatter.Message(EF_INVALID_FILE, m_strFileSpec));
                }
            }
            catch (Exception e)
            {
                // Trigger system event
                m_sysEventTrigger.FireError(this, "Open",
                    m_errFormatter.Message(EF_OPEN_EX, m_strFileSpec), e);
            }

            if (!bSuccessful)
            {
                // Any failure after base.Open succeeded, including one from SetProperties, calls
                // Close before false is returned.
                Close();
            }

            return (bSuccessful);
        }

        /// <summary>
        /// Save the XML data to the filespec opened in the Open() method.
        /// </summary>
        /// <returns>
        /// True if the save operation succeeded, otherwise false.
        /// </returns>
        public override Boolean Save()
        {
            XmlTextWriter xtWriter = null;
            XmlNode xmlNode = null;
            Boolean bSuccessful = false;
            Boolean bOpened = false;

            try
            {

                // Get the file spec and remove any existing file
                GetFileSpec();
                if (System.IO.File.Exists(m_strFileSpec))
                {
                    // The old file is deleted first because Open(true) on an existing file would
                    // read its caseFolder back into CaseFolder and replace the value about to be
                    // saved. With no file present, Open takes the bCreate branch and keeps the
                    // value.
                    System.IO.File.Delete(m_strFileSpec);
                }

                // Open(true) provides the document and the m_xmlRoot element that the new node is
                // appended to.
                if ((bOpened = Open(true)))
                {

                    // Serialize the command line to an XmlNode and add to root.
                    if ((xmlNode = ToXmlNode(m_xmlDocument)) != null)
                    {
                        // Append the element to the document.
                        m_xmlRoot.AppendChild(xmlNode);

                        // Save the entire XML document to the file.
                        if ((xtWriter = new XmlTextWriter(m_strFileSpec, null)) != null)
                        {
                            // Set formatting properties so the output is readable.
                            xtWriter.Formatting = System.Xml.Formatting.Indented;
                            // Indented output with four spaces per level only changes the layout,
                            // which keeps the saved file readable by hand.
                            xtWriter.Indentation = 4;

                            m_xmlDocument.Save(xtWriter);
                            // Closing the writer flushes and releases the file before Close is
                            // called on this object.
                            xtWriter.Close();

                            // Close the file
                            Close();

                            // Finished!
                            bSuccessful = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Trigger system event
                m_sysEventTrigger.FireError(this, "Save",
                    m_errFormatter.Message(7, m_strFileSpec), e);

                // Release the writer and the loaded document after a failed write.
                if (xtWriter != null)
                {
                    try { xtWriter.Close(); } catch (Exception) { }
                }
                if (bOpened)
                {
                    Close();
                }
            }

            // True only when every step through the write completed; an exception anywhere is
            // reported and gives false.
            return (bSuccessful);
        }

        /// <summary>
        /// Output the command line as a single string.
        /// </summary>
        /// <returns>The concatenated command line string.</returns>
        public override String ToString()
        {
            // Example: with CaseFolder set to "abc" this returns "CaseFolder = abc".
            String strCommandLine = "CaseFolder = " + m_strCaseFolder;
            return (strCommandLine);
        }

        /// <summary>
        /// Return the string value that appears after the equal sign in
        /// the strKeyValue string.
        /// </summary>
        /// <param name="strKeyValue">The string to examine.</param>
        /// <returns>The value from the name=value pair.</returns>
        protected String GetValue(String strKeyValue)
        {
            int nIndex = 0;
            String strValue = "";

            // Only the first '=' splits the string, so for "a=b=c" the value is "b=c".
            if ((nIndex = strKeyValue.IndexOf
                ('=')) >= 0)
            {
                // Example: in " key = value " the '=' is at index 5; the pre-increment makes
                // Substring start at 6, giving " value ", and Trim returns "value". Without an '='
                // the result is the empty string.
                strValue = strKeyValue.Substring(++nIndex);
                strValue = strValue.Trim();
            }

            return (strValue);
        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Set the strings that will be placed in each of the error message formats.
        /// </summary>
        protected override void FillFormatter()
        {
            // Get the standard format strings from the base class
            base.FillFormatter();

            // Make sure it exists, then define command line specific format strings
            if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
            {
                // These are appended after the base formats in the order EF_OPEN_EX,
                // EF_INVALID_FILE, EF_SET_PROPERTIES_EX, matching the message each identifier
                // stands for, so reordering them changes which text each error shows. %1 takes the
                // argument passed to Message, such as m_strFileSpec in Open.
                m_errFormatter.FormatStrings.Add("Exception when attempting to open the file: %1");
                m_errFormatter.FormatStrings.Add("%1 is not a valid OblaRo command line file.");
                m_errFormatter.FormatStrings.Add("Exception when attempting to set the property values");
            }
        }
        #endregion Protected Methods


        #region Properties
        /// <summary>
        /// Backs the caseFolder attribute; SetProperties(String[]) writes the same field directly,
        /// with the same effect as this setter.
        /// </summary>
        public String CaseFolder 
        { 
            get { 
                return m_strCaseFolder; 
            } 
            set { 
                m_strCaseFolder = value; 
            }
        }
        #endregion Properties
    }
}
