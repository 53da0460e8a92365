/*
 * Reads and writes typed settings in an XML file whose root holds a Groups node, which holds Group
 * elements named by a Name attribute, each holding one element per key whose attributes carry the
 * values. Open loads the file, creating it first if missing, then finds or adds the Groups node
 * and can select a group. SetGroup chooses the group that every Read and Write then works on; keys
 * and group names match ignoring case. Changes stay in memory until Save writes the whole document
 * back to the opened path. Errors are reported through the event trigger with formatter messages.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RENLAREL.OblaRo.CSLib.Xml {
  public class COCXmlSettings {
    #region Constants
      /// <summary>
      /// Create writes this as the root of a new file; Open accepts an existing file with any root
      /// name.
      /// </summary>
      private const string XMLSETTINGS_ROOT_NODE = "oblaRo";
      /// <summary>
      /// Matched ignoring case, either as the root element itself or as a direct child of the root;
      /// CreateXmlGroups also uses this name.
      /// </summary>
      private const string XMLSETTINGS_GROUPS_NODE = "Groups";
      /// <summary>
      /// Used by every overload that takes no attribute name, so Write("Width", 10) sets Value on
      /// the Width key element.
      /// </summary>
      private const string XMLSETTINGS_DEFAULT_ATTRIBUTE = "Value";
      /// <summary>
      /// Read into GroupsVersion by GetXmlGroups and written back by Save when non-empty.
      /// </summary>
      private const string XMLSETTINGS_GROUPS_VERSION_ATTRIBUTE = "Version";

      // Formatter strings...
      private const int EF_ADD_ATTRIBUTE_EX                   = 0;
      private const int EF_ADD_ELEMENT_EX                     = 1;
      private const int EF_CREATE_FILE_EX                     = 2;
      private const int EF_OPEN_FILE_EX                       = 3;
      private const int EF_SAVE_FILE_EX                       = 4;
      private const int EF_WRITE_FILE_EX                      = 5;
      private const int EF_NO_GROUPS_NODE                     = 6;
      /// <summary>
      /// Each EF_ value is the position of its text in the order FillFormatter adds them; Open
      /// passes 6 and 7 directly, the values of EF_NO_GROUPS_NODE and EF_NO_ROOT_NODE.
      /// </summary>
      private const int EF_NO_ROOT_NODE                       = 7;
    #endregion Constants

    #region Members
      protected COCMessageFormatter     m_errFormatter      = new COCMessageFormatter();
      protected COCSysEventTrigger      m_sysEventTrigger   = new COCSysEventTrigger();

      //Xml Structure.
      protected XmlDocument   m_xmlDocument;
      protected XmlNode       m_xmlRoot;
      /// <summary>
      /// Searched and extended by SetGroup, DeleteGroup and AddGroup; it is null until GetXmlGroups
      /// finds or creates the node.
      /// </summary>
      protected XmlNode       m_xmlGroups;
      /// <summary>
      /// While this is null, Read returns the default, Write returns false and GetKeyElement
      /// returns null.
      /// </summary>
      protected XmlNode       m_xmlGroup;

      // General...
      protected string        m_strFileSpec       = "";
      /// <summary>
      /// Holds the name as passed to SetGroup, which need not match the stored Name attribute's
      /// case.
      /// </summary>
      protected string        m_strGroup          = "";
      /// <summary>
      /// Close does not clear this, so it keeps its last value until GetXmlGroups finds a Groups
      /// node or the setter changes it.
      /// </summary>
      protected string        m_strGroupsVersion  = "";
      /// <summary>
      /// Written out only when Create makes a new file, so entries must be added before the Open
      /// that creates it.
      /// </summary>
      protected ArrayList     m_xmlComments       = new ArrayList();
    #endregion Members

    #region Construction
      public COCXmlSettings() {
        // FillFormatter is virtual and called here, so an override runs before any derived
        // constructor body.
        this.FillFormatter();
      }
    #endregion Construction

    #region Operations
      //---------------------
      public void Close() {
        // Drops the document references so IsOpen becomes false; nothing is saved, and
        // GroupsVersion and XmlComments are kept.
        m_xmlGroup        = null;
        m_xmlGroups       = null;
        m_xmlRoot         = null;
        m_xmlDocument     = null;

        // General...
        m_strFileSpec     = "";
        m_strGroup        = "";
      }
      //---------------------
      public bool Open(string strFileSpec, string strGroup) {
        bool        bRetVal = true;

        try {
          // Closing first means that a failed Open leaves no earlier document or group selected.
          Close();
          // A missing file is written to disk by Create as an empty root before it is loaded.
          if (File.Exists(strFileSpec) == false) {
            if (Create(strFileSpec) == false) {
              bRetVal = false;
            }
          }

          if (bRetVal) {
            // The do/while(false) lets each failed check break straight to the shared clean-up
            // below.
            do {
              this.m_strFileSpec = strFileSpec;
              m_strFileSpec.ToLower();
              m_xmlDocument = new XmlDocument();
              // A file that cannot be read or parsed throws here and is reported as
              // EF_OPEN_FILE_EX by the catch.
              m_xmlDocument.Load(strFileSpec);
              // Get a reference to the root node...
              m_xmlRoot = m_xmlDocument.DocumentElement;
              if (m_xmlRoot == null) {
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(7, strFileSpec));
                bRetVal = false;
                break;
              }
              // A missing Groups node is added in memory only and reaches the file at the next
              // Save.
              if (GetXmlGroups(true) == false) {
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(6, strFileSpec));
                bRetVal = false;
                break;
              }
              // A null or empty group leaves no group selected; otherwise SetGroup(strGroup) also
              // creates the group when it is missing.
              if ((strGroup != null) && (strGroup.Length > 0)) {
                if (this.SetGroup(strGroup) == false) {
                  bRetVal = false;
                  break;
                }
              }

            } while (false);
          }
        }
        catch (Exception e) {
          m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_OPEN_FILE_EX, m_strFileSpec), e);
          bRetVal = false;
        }
        // Every failure, including a caught exception, closes again so that IsOpen reports false.
        if (bRetVal == false) {
          this.Close();
        }

        return bRetVal;
      }
      //---------------------
      public bool Open(string strFileSpec) {
        return (this.Open(strFileSpec, null));
      }
      //---------------------
      public virtual bool Write(string strKey, string strAttribute, object value) {
        // Changes only the in-memory document; Save must be called before they reach the file.
        XmlElement      xmlElement  = null;
        XmlAttribute    xmlAttr     = null;
        bool            bRetVal     = false;

        try {
          if ((this.m_xmlGroup != null) && (this.m_xmlGroup.ChildNodes != null)) {
            // There are three cases: a missing key element gets a new key carrying just this
            // attribute, a key without the attribute has it added, and an existing attribute has
            // its value replaced.
            if ((xmlElement = this.GetKeyElement(strKey)) == null) {
              bRetVal = (this.AddKey(strKey, strAttribute, value) != null);
            }
            else {
              if (xmlElement.Attributes != null) {
                xmlAttr = xmlElement.Attributes[strAttribute];
              }

              if (xmlAttr == null) {
                bRetVal   = this.AddAttribute(xmlElement, strAttribute, value);
              }
              else {
                // A null value throws here and the empty catch swallows it, so the call returns
                // false; other values become text through ToString.
                xmlAttr.Value = value.ToString();
                bRetVal       = true;
              }
            }
          }
        }
        catch {
        }
        return (bRetVal);
      }
      //---------------------
      public virtual bool Write(string strKey, object value) {
        return this.Write(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, value);
      }
      //---------------------
      public virtual bool WriteDateTime(string strKey, string strAttribute, DateTime value) {
        // Stored as the UTC time in the round-trip "o" format, which ReadDateTime later parses.
        string strValue = value.ToUniversalTime().ToString("o");
        return this.Write(strKey, strAttribute, strValue);
      }
      //---------------------
      public virtual bool WriteDateTime(string strKey, DateTime value) {
        return this.WriteDateTime(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, value);
      }
      //---------------------
      public virtual bool WriteBool(string strKey, string strAttribute, bool bValue) {
        string strValue = COCHelper.BoolToString(bValue);
        return this.Write(strKey, strAttribute, strValue);
      }
      //---------------------
      public virtual bool WriteBool(string strKey, bool bValue) {
        return this.WriteBool(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, bValue);
      }

      //---------------------
      public virtual bool WriteColor(string strKey, string strAttribute, int rgbColor) {
        string        strValue  = COCHelper.ColorToString(rgbColor);
        return this.Write(strKey, strAttribute, strValue);
      }
      //---------------------
      public virtual bool WriteColor(string strKey, int rgbColor) {
        return this.WriteColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, rgbColor);
      }

      public virtual bool WriteColorList(string strKey, string strAttribute, IEnumerable<int> rgbColors) {
        // Colors are joined with commas, the separator ReadColorList splits on; two colors become
        // their two strings with one comma between them.
        string strValue = string.Join(",", from c in rgbColors select COCHelper.ColorToString(c));
        return this.Write(strKey, strAttribute, strValue);
      }
      public virtual bool WriteColorList(string strKey, IEnumerable<int> rgbColors) {
        return this.WriteColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, rgbColors);
      }

      //---------------------
      public virtual bool WriteSysColor(string strKey, string strAttribute, Color sysColor) {
        string strValue = COCHelper.ColorToString(sysColor);
        return this.Write(strKey, strAttribute, strValue);
      }
      //---------------------
      public virtual bool WriteSysColor(string strKey, Color sysColor) {
        return this.WriteSysColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, sysColor);
      }

      public virtual bool WriteSysColorList(string strKey, string strAttribute, IEnumerable<Color> sysColors) {
        string strValue = string.Join(",", from c in sysColors select COCHelper.ColorToString(c));
        return this.Write(strKey, strAttribute, strValue);
      }
      public virtual bool WriteSysColorList(string strKey, IEnumerable<Color> sysColors) {
        return this.WriteSysColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, sysColors);
      }

      //---------------------
      public virtual string Read(string strKey, string strAttribute, object defaultValue) {
        XmlElement    xmlElement  = null;
        XmlAttribute  xmlAttr     = null;
        // A null default reads as "", and the default is returned as text whenever the group, key
        // or attribute is missing.
        string        strValue    = defaultValue != null ? defaultValue.ToString() : "";

        try {
          if ((this.m_xmlGroup != null) && (this.m_xmlGroup.ChildNodes != null)) {
            xmlElement      = this.GetKeyElement(strKey);
            if ((xmlElement != null) && (xmlElement.Attributes != null)) {
              // GetKeyElement matches the key ignoring case, but the attribute name is looked up
              // exactly as given.
              if ((xmlAttr = xmlElement.Attributes[strAttribute]) != null) {
                strValue = xmlAttr.Value;
              }
            }
          }
        }
        catch {
        }
        return (strValue);
      }
      //---------------------
      public virtual bool SetGroup(string strGroup, bool bCreate, bool bClear) {
        bool      bRetVal = false;

        // Returns false without touching the current selection when there is no Groups node.
        if ((this.m_xmlGroups != null) && (this.m_xmlGroups.ChildNodes != null)) {
          foreach (XmlNode node in this.m_xmlGroups.ChildNodes) {
            // Selects the first Group whose Name equals strGroup ignoring case; later duplicates
            // are never reached.
            if (string.Compare(this.GetGroupName(node), strGroup, true) == 0) {
              this.m_xmlGroup     = node;
              this.m_strGroup = strGroup;
              // bClear removes every child of the found group, so all its keys go, but the group
              // and its Name stay.
              if (bClear) {
                while (this.m_xmlGroup.ChildNodes.Count > 0) {
                  this.m_xmlGroup.RemoveChild(this.m_xmlGroup.ChildNodes[0]);
                }
              }
              bRetVal = true;
              break;
            }
          }

          // A new Group is added only when no name matched and bCreate is set.
          if (bRetVal == false) {
            if (bCreate) {
              if ((this.m_xmlGroup = this.AddGroup(strGroup)) != null) {
                this.m_strGroup = strGroup;
                bRetVal         = true;
              }
            }
          }
        }

        return (bRetVal);
      }
      //---------------------
      public virtual bool SetGroup(string strGroup, bool bCreate) {
        return this.SetGroup(strGroup, bCreate, false);
      }
      //---------------------
      public virtual bool SetGroup(string strGroup) {
        // The one-argument form creates a missing group, so it fails only when there is no Groups
        // node or the group cannot be added.
        return this.SetGroup(strGroup, true);
      }
      //---------------------
      public virtual bool DeleteGroup(string strGroup) {
        XmlNode xmlTarg   = null;

        if ((this.m_xmlGroups != null) && (this.m_xmlGroups.ChildNodes != null)) {
          foreach (XmlNode node in this.m_xmlGroups.ChildNodes) {
            if (string.Compare(this.GetGroupName(node), strGroup, true) == 0) {
              xmlTarg     = node;
              break;
            }
          }

          if (xmlTarg != null) {
            // Deleting the selected group also clears the selection, so later Reads return
            // defaults and Writes return false until SetGroup is called again.
            if ((this.m_xmlGroup != null) && (string.Compare(this.m_strGroup, strGroup, true) == 0)) {
              this.m_xmlGroup   = null;
              this.m_strGroup   = "";
            }
            // Only the first matching Group is removed.
            this.m_xmlGroups.RemoveChild(xmlTarg);
          }
        }

        return (xmlTarg != null);
      }
      //---------------------
      public virtual string GetGroupName(XmlNode xmlGroup) {
        XmlAttribute  xmlAttr   = null;
        string        strName   = "";

        if ((xmlGroup != null) && (xmlGroup.Attributes != null)) {
          // A group without a Name attribute reports "", so it matches only an empty strGroup.
          if ((xmlAttr = xmlGroup.Attributes["Name"]) != null) {
            strName   = xmlAttr.Value;
          }
        }

        return strName;
      }
      //---------------------
      public virtual string Read(string strKey, object defaultValue) {
        return this.Read(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, defaultValue);
      }
      //---------------------
      public virtual string Read(string strKey) {
        return this.Read(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, "");
      }
      //---------------------
      public short ReadShort(string strKey, string strAttribute, short sDefault) {
        // Empty text and text that fails to convert both give sDefault; Convert.ToInt16 throws on
        // values outside the short range, so "40000" also gives the default.
        string        strValue  = Read(strKey, strAttribute, "");
        short         sRetVal   = sDefault;

        if (strValue.Length > 0) {
          try {
            sRetVal   = Convert.ToInt16(strValue);
          }
          catch {
            sRetVal   = sDefault;
          }
        }
        return (sRetVal);
      }
      //---------------------
      public short ReadShort(string strKey, short sDefault) {
        return this.ReadShort(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, sDefault);
      }
      //---------------------
      public short ReadShort(string strKey) {
        return this.ReadShort(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0);
      }
      //---------------------
      public int ReadInteger(string strKey, string strAttribute, int iDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        int           iRetVal   = iDefault;

        if (strValue.Length > 0) {
          try {
            // As in ReadShort, empty, malformed or out-of-range text falls back to iDefault.
            iRetVal   = Convert.ToInt32(strValue);
          }
          catch {
            iRetVal   = iDefault;
          }
        }
         
        return (iRetVal);
      }
      //---------------------
      public int ReadInteger(string strKey, int iDefault) {
        return this.ReadInteger(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, iDefault);
      }
      //---------------------
      public int ReadInteger(string strKey) {
        return this.ReadInteger(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0);
      }
      //---------------------
      public long ReadLong(string strKey, string strAttribute, long lDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        long          lRetVal   = lDefault;

        if (strValue.Length > 0) {
          try {
            lRetVal   = Convert.ToInt64(strValue);
          }
          catch {
            lRetVal   = lDefault;
          }
        }
         
        return (lRetVal);
      }
      //---------------------
      public long ReadLong(string strKey, long lDefault) {
        return this.ReadLong(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, lDefault);
      }
      //---------------------
      public long ReadLong(string strKey) {
        return this.ReadLong(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0);
      }
      //---------------------
      public float ReadSingle(string strKey, string strAttribute, float fDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        float         fRetVal   = fDefault;

        if (strValue.Length > 0) {
          try {
            // Convert.ToSingle parses with the current culture, like the ToString that Write used
            // when it stored the value.
            fRetVal   = Convert.ToSingle(strValue);
          }
          catch {
            fRetVal   = fDefault;
          }
        }
         
        return (fRetVal);
      }
      //---------------------
      public float ReadSingle(string strKey, float fDefault) {
        return this.ReadSingle(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, fDefault);
      }
      //---------------------
      public float ReadSingle(string strKey) {
        return this.ReadSingle(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0.0f);
      }
      //---------------------
      public double ReadDouble(string strKey, string strAttribute, double dDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        double        dRetVal   = dDefault;

        if (strValue.Length > 0) {
          try {
            dRetVal   = Convert.ToDouble(strValue);
          }
          catch {
            dRetVal   = dDefault;
          }
        }

        return (dRetVal);
      }
      //---------------------
      public double ReadDouble(string strKey, double dDefault) {
        return this.ReadDouble(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, dDefault);
      }
      //---------------------
      public double ReadDouble(string strKey) {
        return this.ReadDouble(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0.0);
      }
      //---------------------
      public bool ReadBool(string strKey, string strAttribute, bool bDefault) {
        string        strValue  = this.Read(strKey, strAttribute, "");
        bool          bRetVal   = bDefault;

        // Empty text gives bDefault, and so does any exception from COCHelper.StringToBool.
        if (strValue.Length > 0) {
          try {
            bRetVal = COCHelper.StringToBool(strValue);
          }
          catch {
            bRetVal = bDefault;
          }
        }

        return (bRetVal);
      }
      //---------------------
      public bool ReadBool(string strKey, bool bDefault) {
        return this.ReadBool(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, bDefault);
      }
      //---------------------
      public bool ReadBool(string strKey) {
        return this.ReadBool(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, false);
      }
      //---------------------
      public DateTime ReadDateTime(string strKey, string strAttribute, DateTime dtDefault) {
        string        strValue  = this.Read(strKey, strAttribute, "");
        DateTime      dtRetVal  = dtDefault;

        if (strValue.Length > 0) {
          try {
            // Convert.ToDateTime parses the text with the current culture; WriteDateTime stores
            // UTC in the "o" format.
            dtRetVal = Convert.ToDateTime(strValue);
          }
          catch {
            dtRetVal = dtDefault;
          }
        }

        return (dtRetVal);
      }
      //---------------------
      public DateTime ReadDateTime(string strKey, DateTime dtDefault) {
        return this.ReadDateTime(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, dtDefault);
      }
      //---------------------
      public DateTime ReadDateTime(string strKey) {
        // The default is DateTime.Now, taken at the moment of the call.
        return this.ReadDateTime(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, DateTime.Now);
      }
      //---------------------
      public System.Enum ReadEnum(string strKey, string strAttribute, System.Enum eDefault) {
        string          strValue  = this.Read(strKey, strAttribute, "");
        System.Enum     eRetVal   = eDefault;

        if (strValue.Length > 0) {
          try {
            // Parses a member name or number into the default's enum type, ignoring case. Any
            // failure returns eDefault, and a null eDefault with text present makes the call
            // return null.
            eRetVal = (System.Enum)Enum.Parse(eDefault.GetType(), strValue, true);
          }
          catch {
            eRetVal = eDefault;
          }
        }

        return (eRetVal);
      }
      //---------------------
      public System.Enum ReadEnum(string strKey, System.Enum eDefault) {
        return this.ReadEnum(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, eDefault);
      }
      //---------------------
      public int ReadColor(string strKey, string strAttribute, int rgbDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        int           rgbRetVal = rgbDefault;

        if (strValue.Length > 0) {
          try {
            rgbRetVal   = COCHelper.StringToRGBColor(strValue);
          }
          catch {
            rgbRetVal   = rgbDefault;
          }
        }
         
        return (rgbRetVal);
      }
      //---------------------
      public int ReadColor(string strKey, int rgbDefault) {
        return this.ReadColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, rgbDefault);
      }
      //---------------------
      public int ReadColor(string strKey) {
        return this.ReadColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0);
      }
      //---------------------
      public Color ReadSysColor(string strKey, string strAttribute, Color colorDefault) {
        string        strValue  = Read(strKey, strAttribute, "");
        Color         colorRetVal = colorDefault;

        if (strValue.Length > 0) {
          try {
            colorRetVal   = COCHelper.StringToSysColor(strValue);
          }
          catch {
            colorRetVal   = colorDefault;
          }
        }
         
        return (colorRetVal);
      }
      //---------------------
      public Color ReadSysColor(string strKey, Color colorDefault) {
        return this.ReadSysColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, colorDefault);
      }
      //---------------------
      public Color ReadSysColor(string strKey) {
        return this.ReadSysColor(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, System.Drawing.Color.Black);
      }
      public IEnumerable<int> ReadColorList(string strKey, string strAttribute, int rgbDefault) {
        var result = new List<int>();

        string strValue = Read(strKey, strAttribute, "");
        if (strValue.Length > 0) {
          try {
            // Parsing stops at the first entry that throws and keeps the ones before it: for four
            // entries where the third fails, the result holds the first two.
            foreach (var strColor in strValue.Split(',')) {
              result.Add(COCHelper.StringToRGBColor(strColor));
            }
          } catch {
            // Eat it; the default is added below if nothing was read
          }
        }

        // If empty, add the default
        if (!result.Any()) result.Add(rgbDefault);

        // A list holding only rgbDefault means either no stored value or a first entry that failed
        // to parse.
        return result;
      }

      public IEnumerable<int> ReadColorList(string strKey, int rgbDefault) {
        return this.ReadColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, rgbDefault);
      }
      public IEnumerable<int> ReadColorList(string strKey) {
        return this.ReadColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, 0);
      }
      public IEnumerable<Color> ReadSysColorList(string strKey, string strAttribute, Color colorDefault) {
        var result = new List<Color>();

        string strValue = Read(strKey, strAttribute, "");
        if (strValue.Length > 0) {
          try {
            foreach (var strColor in strValue.Split(',')) {
              result.Add(COCHelper.StringToSysColor(strColor));
            }
          } catch {
            // Eat it; the default is added below if nothing was read
          }
        }

        // If empty, add the default
        if (!result.Any()) result.Add(colorDefault);

        // Follows the same rule as ReadColorList: parsing stops at the first failing entry, and
        // colorDefault alone is returned only when nothing parsed.
        return result;
      }
      public IEnumerable<Color> ReadSysColorList(string strKey, Color colorDefault) {
        return this.ReadSysColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, colorDefault);
      }
      public IEnumerable<Color> ReadSysColorList(string strKey) {
        return this.ReadSysColorList(strKey, COCXmlSettings.XMLSETTINGS_DEFAULT_ATTRIBUTE, Color.Black);
      }

      //-------------------
      public XmlElement AddGroup(string strName) {
        XmlElement      xmlGroup    = null;

        try {
          if ((this.m_xmlDocument != null) && (this.m_xmlGroups != null)) {
            // Without a document or Groups node nothing is created and null is returned.
            if ((xmlGroup = this.m_xmlDocument.CreateElement("", "Group", "")) != null) {
              if (this.AddAttribute(xmlGroup, "Name", strName)) {
                this.m_xmlGroups.AppendChild(xmlGroup);
              }
            }
          }
        }
        catch {
          xmlGroup      = null;
        }

        return (xmlGroup);
      }

      //-------------------
      public XmlElement AddKey(string strName, string strAttribute, object value) {
        XmlElement      xmlKey      = null;

        try {
          if ((this.m_xmlDocument != null) && (this.m_xmlGroups != null) && (this.m_xmlGroup != null)) {
            // CreateElement throws for a key name that is not a valid XML name, and the catch
            // turns that into null.
            if ((xmlKey = this.m_xmlDocument.CreateElement(strName)) != null) {
              // The new key is appended to the selected group only after its attribute has been
              // set.
              if (this.AddAttribute(xmlKey, strAttribute, value)) {
                this.m_xmlGroup.AppendChild(xmlKey);
              }
            }
          }
        }
        catch {
          xmlKey       = null;
        }

        return (xmlKey);
      }
      //-------------------
      public XmlElement AddElement(XmlNode xmlParent, string strPrefix, string strName, string strNameSpace, object value) {
        XmlElement      xmlElement  = null;

        if (m_xmlDocument == null) {
          return (null);
        }

        try {
          // A namespaced element needs both a prefix and a namespace; if either is missing the
          // plain name is used and the other is ignored.
          if ((strPrefix != null) && (strPrefix.Length > 0) && (strNameSpace != null) && (strNameSpace.Length > 0)) {
            xmlElement  = m_xmlDocument.CreateElement(strPrefix, strName, strNameSpace);
          }
          else {
            xmlElement  = m_xmlDocument.CreateElement(strName);
          }

          if (xmlElement != null) {
            if (value != null) {
              // A null value leaves the element empty instead of writing any text.
              xmlElement.InnerText  = value.ToString();
            }
            xmlParent.AppendChild(xmlElement);
          }
        }
        catch (Exception e) {
          // A null parent or an invalid name ends here: the error is reported and null is
          // returned.
          m_sysEventTrigger.FireError(this, "AddElement", m_errFormatter.Message(EF_ADD_ELEMENT_EX, strName, (value != null) ? value.ToString() : "null"), e);
          xmlElement  = null;
        }

        return (xmlElement);
      }
      //-------------------
      public XmlElement AddElement(XmlNode xmlParent, string strName, object value) {
        return AddElement(xmlParent, null, strName, null, value);
      }

      //-------------------
      public bool AddAttribute(XmlElement xmlElement, string strName, object value) {

        try {
          // A null value sets nothing and returns false without raising an error; SetAttribute
          // replaces an existing attribute of the same name.
          if (value != null) {
            xmlElement.SetAttribute(strName, value.ToString());
            return (true);
          }
        }
        catch (Exception e) {
          m_sysEventTrigger.FireError(this, "AddAttribute", m_errFormatter.Message(EF_ADD_ATTRIBUTE_EX, strName, (value != null) ? value.ToString() : "null"), e);
        }

        return (false);
      }

      //-------------------
      public virtual bool Save(string groupsVersion) {
        if (groupsVersion != null) {
          // A null version keeps the current GroupsVersion; any other value, "" included, replaces
          // it.
          this.GroupsVersion = groupsVersion;
        }
        return (Save());
      }
      //-------------------
      public virtual bool Save() {
        XmlTextWriter     xmlWriter = null;
        bool              bRetVal   = false;

        try {
          if (this.m_xmlDocument != null) {
            // Version is written only when GroupsVersion is non-empty, so an empty one leaves any
            // existing attribute unchanged.
            if ((this.m_xmlGroups != null) && (this.GroupsVersion.Length > 0)) {
              this.AddAttribute((XmlElement)this.m_xmlGroups, COCXmlSettings.XMLSETTINGS_GROUPS_VERSION_ATTRIBUTE, this.GroupsVersion);
            }

            // Writes the whole document, indented by four spaces, over the path given to Open;
            // with nothing open it returns false and raises no event.
            if ((xmlWriter = new XmlTextWriter(m_strFileSpec, null)) != null) {
              xmlWriter.Formatting    = System.Xml.Formatting.Indented;
              xmlWriter.Indentation   = 4;
              this.m_xmlDocument.Save(xmlWriter);
              xmlWriter.Close();
              bRetVal                 = true;
            }
          }
        }
        catch (Exception e) {
          m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(EF_SAVE_FILE_EX, m_strFileSpec), e);
        }
        finally {
          // Closes the writer when the document's Save threw before the Close above was reached.
          if (xmlWriter != null) {
            try { xmlWriter.Close(); } catch { }
          }
        }

        return (bRetVal);
      }

      //-------------------
      public virtual XmlElement GetKeyElement(string strKey) {
        XmlElement xmlRetVal   = null;

        if ((this.m_xmlGroup != null) && (this.m_xmlGroup.ChildNodes != null)) {
          foreach (XmlNode xmlNode in this.m_xmlGroup.ChildNodes) {
            XmlElement xmlElem = xmlNode as XmlElement;
            // Only element children are compared, by local name ignoring case, and the first match
            // wins.
            if ((xmlElem != null) && (xmlElem.LocalName != null) && (string.Compare(xmlElem.LocalName, strKey, true) == 0)) {
              xmlRetVal = xmlElem;
              break;
            }
          }
        }

        return (xmlRetVal);
      }

      #region Implementation
      //------------------------
      protected virtual bool Create(string strFileSpec) {
        XmlTextWriter     xmlWriter = null;
        bool              bRetVal   = false;

        try {
          // The new file holds a declaration, then each XmlComments entry as a comment, then an
          // empty root; Open adds the Groups node afterwards.
          if ((xmlWriter = new XmlTextWriter(strFileSpec, null)) != null) {
            xmlWriter.WriteStartDocument();
            if ((this.m_xmlComments != null) && (this.m_xmlComments.Count > 0)) {
              foreach (object obj in this.m_xmlComments) {
                xmlWriter.WriteComment(obj.ToString());
              }
            }
            xmlWriter.WriteStartElement(XMLSETTINGS_ROOT_NODE);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            bRetVal                   = true;
          }
        }
        catch (Exception e) {
          // A reported failure makes Open return false without loading anything.
          m_sysEventTrigger.FireError(this, "Create", m_errFormatter.Message(EF_CREATE_FILE_EX, strFileSpec), e);
        }
        finally {
          if (xmlWriter != null) {
            try { xmlWriter.Close(); } catch { }
          }
        }

        return (bRetVal);
      }

      //-------------------
      protected virtual void FillFormatter() {
        ArrayList       strFormats  = null;

        if (this.m_errFormatter != null) {
          // Nothing is added when the formatter or its list is missing.
          strFormats  = this.m_errFormatter.FormatStrings;
        }

        if (strFormats == null) {
          return;
        }

        // Added in the order of the EF_ constants, whose values are passed to Message to pick
        // these texts.
        strFormats.Add("Exception when attempting to add a new attribute: name = %1 value = %2");
        strFormats.Add("Exception when attempting to add a new element: name = %1 value = %2");
        strFormats.Add("Exception when attempting to create the XML file: filename = %1");
        strFormats.Add("Exception when attempting to open the XML file: filename = %1");
        strFormats.Add("Exception when attempting to save the XML file: filename = %1");
        strFormats.Add("Exception when attempting to write an object to the XML file: filename = %1");
        strFormats.Add("%1 is not a valid XML INI file. It does not contain a root groups node.");
        strFormats.Add("%1 is not a valid XML INI file. It does not contain a root node.");
      }
      //-------------------
      public bool GetXmlGroups(bool bCreate) {
        // Reset first, so a failed search leaves m_xmlGroups null instead of a node from an
        // earlier document.
        this.m_xmlGroups  = null;
        if (this.m_xmlRoot != null) {
          // A root named Groups, ignoring case, serves as the Groups node itself.
          if (string.Compare(this.m_xmlRoot.Name, COCXmlSettings.XMLSETTINGS_GROUPS_NODE, true) == 0) {
            this.m_xmlGroups = m_xmlRoot;
          }
          else {
            // Otherwise only direct children of the root are searched, and the first match wins.
            foreach (XmlNode node in this.m_xmlRoot.ChildNodes) {
              if (string.Compare(node.Name, COCXmlSettings.XMLSETTINGS_GROUPS_NODE, true) == 0) {
                this.m_xmlGroups = node;
                break;
              }
            }
          }

          if (this.m_xmlGroups == null) {
            if (bCreate) {
              this.CreateXmlGroups();
            }
          }
        }

        // GroupsVersion is refreshed only when a Groups node exists, and a missing Version
        // attribute sets it to "".
        if (this.m_xmlGroups != null) {
          this.GroupsVersion = this.ReadGroupsAttribute(COCXmlSettings.XMLSETTINGS_GROUPS_VERSION_ATTRIBUTE, "");
        }

        return (this.m_xmlGroups != null);
      }

      public bool CreateXmlGroups() {
        XmlElement      xmlGroups       = null;

        try {
          if (this.m_xmlRoot != null) {
            // Without a root, or when creation throws, m_xmlGroups ends up null and false is
            // returned.
            if ((xmlGroups = m_xmlDocument.CreateElement(COCXmlSettings.XMLSETTINGS_GROUPS_NODE)) != null) {
              this.m_xmlRoot.AppendChild(xmlGroups);
            }
          }
        }
        catch {
          xmlGroups       = null;
        }

        this.m_xmlGroups  = xmlGroups;

        return (this.m_xmlGroups != null);
      }

      //-------------------
      public string ReadGroupsAttribute(string strAttribute, object defaultValue) {
        XmlAttribute  xmlAttr   = null;
        string        strValue  = defaultValue != null ? defaultValue.ToString() : "";

        try {
          // Reads only from the Groups node and returns the default as text when the node or the
          // attribute is missing.
          if ((m_xmlGroups != null) && (m_xmlGroups.ChildNodes != null) && (m_xmlGroups.Attributes != null)) {
            if ((xmlAttr = m_xmlGroups.Attributes[strAttribute]) != null) {
              strValue = xmlAttr.Value;
            }
          }
        }
        catch {
        }
        return (strValue);
      }
      #endregion Implementation
    #endregion Operations

    #region Public Members
      public COCSysEventTrigger SysEventTrigger {
        get {
          return (m_sysEventTrigger);
        }
      }
      public XmlDocument XmlDocument {
        get {
          return (m_xmlDocument);
        }
      }
      public XmlNode XmlRoot {
        get {
          return (m_xmlRoot);
        }
      }
      public XmlNode XmlGroups {
        get {
          return (m_xmlGroups);
        }
        set {
          // Replaces the node that group lookups, AddGroup and Save work on, without changing the
          // selected group or GroupsVersion.
          m_xmlGroups   = value;
        }
      }
      public XmlNode XmlGroup {
        get {
          return (m_xmlGroup);
        }
      }
      public ArrayList XmlComments {
        get {
          // Returns the live list, so entries added through it are written by the next Create.
          return (this.m_xmlComments);
        }
      }

      // General...
      public bool IsOpen {
        get {
          // True from a successful Open until Close is called or a later Open fails.
          return (m_xmlDocument != null);
        }
      }
      public string FileSpec {
        get {
          // Holds the path as passed to Open, which is also where Save writes; it is "" after
          // Close.
          return (this.m_strFileSpec);
        }
      }
      public string Group {
        get {
          return (this.m_strGroup);
        }
      }
      public string GroupsVersion {
        get {
          return m_strGroupsVersion;
        }
        set {
          m_strGroupsVersion = value;
        }
      }
    #endregion Public Members
  }
}
