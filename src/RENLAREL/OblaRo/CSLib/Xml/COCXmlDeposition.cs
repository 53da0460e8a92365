/*
 * Holds one deposition: the witness's last and first name, the date, the lines per page, a list of
 * videos and a flat list of transcript lines gathered from those videos. XPLoad reads a file
 * through XPath in a fixed order. It fills the header attributes first, then each video with its
 * own lines, then the combined transcript built from those videos. Open and Save go through the
 * base file class and rebuild the deposition element with ToXmlNode. CreateDesignations and
 * GetTranscript(designation) copy lines from the combined transcript between two PGLN values.
 * COCXmlDepositions is a plain list of depositions with lookup by ID.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace RENLAREL.OblaRo.CSLib.Xml
{
  #region Class COCXmlDeposition

  //---------------------------  COCXmlDeposition  --------------------------------------

  public class COCXmlDeposition : COCXmlFile
  {
    public const string   DEPOSITION_DEFAULT_FILE_EXTENSION          = "xml";
    /// <summary>
    /// Used by LinesPerPage whenever the stored value is zero or negative, and also as the starting
    /// value of m_iLinesPerPage.
    /// </summary>
    public const int      DEPOSITION_DEFAULT_LINES_PER_PAGE          = 25;


    // ROOT and ELEMENTS
    public const string  XML_ROOT_NAME_DEPOSITION                    = "oblaRo";
    /// <summary>
    /// The deposition element sits directly under the root, so the default XPaths used when loading
    /// are "oblaRo/deposition", ".../depoVideo" and ".../depoVideo/depoLine".
    /// </summary>
    public const string  XML_ELEMENT_DEPOSITION                      = "deposition";

    // ATTRIBUTES
    public const string  XML_ATTRIBUTE_DEPOSITION_ID                 = "mediaId";
    public const string  XML_ATTRIBUTE_DEPOSITION_DEPONENT_LAST_NAME = "depoLastName";
    public const string  XML_ATTRIBUTE_DEPOSITION_DEPONENT_FIRST_NAME= "depoFirstName";
    public const string  XML_ATTRIBUTE_DEPOSITION_DATE               = "date";
    /// <summary>
    /// Read back with Convert.ToInt32 in SetProperties, so a non-numeric value makes that call
    /// fail.
    /// </summary>
    public const string  XML_ATTRIBUTE_DEPOSITION_LINES_PER_PAGE      = "linesPerPage";

    // Error Format Strings
    const int EF_OPEN_EX                                             = 8;
    /// <summary>
    /// Each EF_ value is an index into the formatter's string list. EF_OPEN_EX through
    /// EF_GET_DESG_TRANSCRIPT_EX line up in order with the nine strings FillFormatter appends, so
    /// adding or moving a string there shifts every later index.
    /// </summary>
    const int EF_XPLOAD_EX                                           = 9;
    const int EF_GET_VIDEOS_EX                                       = 10;
    const int EF_GET_TRANSCRIPT_EX                                   = 11;
    const int EF_SET_PROPERTIES_EX                                   = 12;
    const int EF_SEARCH_EX                                           = 13;
    const int EF_DEPOSITION_NODE_MISSING                             = 14;
    const int EF_CREATE_DESIGNATIONS_EX                              = 15;
    const int EF_GET_DESG_TRANSCRIPT_EX                              = 16;

    /// <summary>
    /// Only copied by Copy and exposed through Imported. The XML load and save here never read or
    /// write it.
    /// </summary>
    protected bool                     m_bImported                   = false;
    /// <summary>
    /// Both collections get a comparer but do not sort on insert. Order is set only by the explicit
    /// Sort calls after loading.
    /// </summary>
    protected  COCXmlDepoVideos        m_depoVideos                  = new COCXmlDepoVideos();
    /// <summary>
    /// The deposition-wide transcript, holding the lines of every video in one list. The range
    /// scans stop at the first PGLN larger than the start, so they depend on this list being in
    /// ascending PGLN order.
    /// </summary>
    protected  COCXmlDepoLines         m_depoLines                   = new COCXmlDepoLines();
    protected  string                  m_strID                       = "";
    protected  string                  m_strDeponentLastName         = "";
    protected  string                  m_strDeponentFirstName        = "";
    protected  string                  m_strDate                     = "";
    protected  int                     m_iLinesPerPage               = COCXmlDeposition.DEPOSITION_DEFAULT_LINES_PER_PAGE;

    /// <summary>
    /// Sets the root element name and file extension that the base file class uses, and registers
    /// this class's error strings.
    /// </summary>
    public COCXmlDeposition()
    {
      m_strRootName                      = XML_ROOT_NAME_DEPOSITION;
      m_strExtension                     = DEPOSITION_DEFAULT_FILE_EXTENSION;
      m_depoVideos.Comparer              = new COCXmlComparer();
      m_depoVideos.KeepSorted            = false;
      m_depoLines.Comparer               = new COCXmlComparer();
      m_depoLines.KeepSorted             = false;
      FillFormatter();
    }
    /// <summary>
    /// Sets up the same comparers and error strings as the default constructor, then copies from O
    /// when one is given. A null O leaves the new object empty.
    /// </summary>
    public COCXmlDeposition(COCXmlDeposition O)
    {
      m_depoVideos.Comparer              = new COCXmlComparer();
      m_depoVideos.KeepSorted            = false;
      m_depoLines.Comparer               = new COCXmlComparer();
      m_depoLines.KeepSorted             = false;
      FillFormatter();
      if (O != null)
      {
        Copy(O);
      }
    }
    /// <summary>
    /// Passing true also empties the videos and transcript lines. Open relies on this to drop
    /// anything partly loaded when it fails.
    /// </summary>
    public void Close(bool bClear)
    {
      base.Close();
      if (bClear)
      {
        Clear();
      }
    }
    /// <summary>
    /// Header values are copied through the public properties, so LinesPerPage copies the getter's
    /// result, which is 25 when the source holds zero or less. Both collections are cleared before
    /// refilling, so passing false for a part leaves that part empty rather than keeping older
    /// content.
    /// </summary>
    public void Copy(COCXmlDeposition O, bool bVideos, bool bTranscript)
    {
      base.Copy(O);
      ID                                 = O.ID;
      DeponentLastName                   = O.DeponentLastName;
      DeponentFirstName                  = O.DeponentFirstName;
      Date                               = O.Date;
      LinesPerPage                       = O.LinesPerPage;
      m_strRootName                      = O.RootName;
      m_strExtension                     = O.Extension;

      m_bImported                        = O.m_bImported;
      m_depoVideos.Clear();
      if (bVideos && O.Videos != null)
      {
        foreach(COCXmlDepoVideo O1 in O.Videos)
        {
          // Each video is duplicated with its copy constructor, so edits to the copy's videos do
          // not go through to O's video objects.
          m_depoVideos.Add(new COCXmlDepoVideo(O1));
        }
      }

      m_depoLines.Clear();
      if (bTranscript)
      {
        if (bVideos)
        {
          if (O.Transcript != null)
          {
            foreach(COCXmlDepoLine O3 in O.Transcript)
            {
              m_depoLines.Add(new COCXmlDepoLine(O3));
            }
          }
        }
        else if (O.Transcript != null)
        {
          // Each line is duplicated with its copy constructor, so the copy's transcript is
          // separate from O's.
          foreach (COCXmlDepoLine O1 in O.Transcript)
          {
            m_depoLines.Add(new COCXmlDepoLine(O1));
          }
        }
      }
    }

    public override int Compare(COCXmlBase xmlBase, long lSortOn)
    {
      return -1;
    }

    /// <summary>
    /// Returns a Windows Forms file-dialog filter made of description|pattern pairs. The second
    /// pair, for all files, is added only when bAllowAll is true.
    /// </summary>
    public static string GetFilter (bool bAllowAll )
    {
      if( bAllowAll )
        return "Depositions (*.xml)|*.xml|All Files (*.*)|*.*";
      else
        return "Depositions (*.xml)|*.xml";
    }

    /// <summary>
    /// Builds "Last, First", or "Last, F" when bFirstInitialOnly is true. The comma part is added
    /// only when a first name exists, so an empty last name gives ", First".
    /// </summary>
    public string GetDeponentName(bool bFirstInitialOnly)
    {
      string strName = DeponentLastName;
      if( DeponentFirstName.Length > 0 )
      {
        strName += ", ";
        if (bFirstInitialOnly)
        {
          strName += DeponentFirstName[0];                  // just use the first first name initial
        }
        else
        {
          strName += DeponentFirstName;                     // the entire first name
        }
      }
      return(strName);
    }

    public string GetDeponentName()
    {
      return GetDeponentName(false);
    }

    /// <summary>
    /// Splits on commas and spaces and drops empty pieces. Token one becomes the last name and
    /// token two the first name. Later tokens are scanned for a date. For example, "Last, First
    /// 1/2" gives last "Last", first "First" and date "1-2". Names are never cleared, so a null,
    /// empty or one-token input leaves the fields it does not reach unchanged.
    /// </summary>
    public void SetDeponentName(string strName)
    {
      char[] separators = new char[] { ',', ' '};
      ArrayList aResults    = new ArrayList();
      string    strToken    ="";

      if (strName != null && strName.Length > 0)
      {
        string[] tokens = strName.Split(separators);
        foreach (string s in tokens)
        {
          if( (strToken=s.Trim()).Length > 0)           // index token; aviod 'empty' entries
            aResults.Add(strToken);                     // add the cleaned token	
        }
        if (aResults != null && aResults.Count > 0)
        {
          m_strDeponentLastName = ((string)aResults[0]);
          if (aResults.Count > 1)
          {
            m_strDeponentFirstName = ((string)aResults[1]);
            for (int i=2; i < aResults.Count; i++)
            {
              // A token counts as a date when its first character is a digit. Only the first such
              // token is used, and its slashes become dashes. Date is looked for only when a first
              // name was also found.
              if (Char.IsDigit(((string)aResults[i])[0]))        // Is it a date?
              {
                m_strDate = ((string)aResults[i]);
                m_strDate = m_strDate.Replace('/', '-');
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// With both names present, returns the two initials in upper case, for example "AB". When
    /// either name is missing, the other name is returned whole and unchanged in case.
    /// </summary>
    public string GetDeponentInitials()
    {
      string strInitials= "";
      if (DeponentFirstName.Length > 0)
      {
        if (DeponentLastName.Length > 0)
          strInitials = String.Format("{0}{1}", DeponentFirstName[0], DeponentLastName[0]).ToUpper();
        else
          strInitials = strInitials = DeponentFirstName;
      }
      else
        strInitials = DeponentLastName;
      return strInitials;
    }

    /// <summary>
    /// Gives a label such as "Last, First 1-2", with the date appended only when both the name and
    /// the date are non-empty. Any exception falls back to the bare deponent name.
    /// </summary>
    public string GetCaseName()
    {
      string strCaseName;
      // Don't allow a failure here to screw the whole process up, as it is only used for 
      // labelling a tab with the depo name.
      try 
      {
        // This path changes the stored name and date. A file named "Last First 1-2.xml" sets last
        // "Last", first "First" and date "1-2" on the deposition itself.
        if (this.GetDeponentName().Length == 0 && this.FileSpec.Length > 0)   
        {
          // Try to get the info from the filename
          this.SetDeponentName(Path.GetFileNameWithoutExtension(this.FileSpec));
        }

        strCaseName = this.GetDeponentName();
        if (strCaseName.Length > 0 && this.Date.Length > 0)
        {
          strCaseName = strCaseName + " " + this.Date.Replace('/', '-');
        }
      }
      catch
      {
        strCaseName = this.GetDeponentName();
      }
      return strCaseName;
    }

    /// <summary>
    /// Scans the combined transcript and adds every line whose text contains strSearchFor to
    /// searchResults, returning how many were added by this call. A null or empty search string, or
    /// an empty transcript, returns 0 after the optional clear. Case-insensitive mode lowercases
    /// both sides, so "obj" matches "Objection".
    /// </summary>
    public int Search(COCXmlDepoLines searchResults, string strSearchFor, bool bCaseSensitive, bool bClear)
    {
      int   iCount     = 0;
      int   iSearchLen = 0;
      string strSrchFor= "";
      bool  bFound     = false;

      if (strSearchFor != null)
        iSearchLen = strSearchFor.Length;

      if (bClear)
        searchResults.Clear();

      if (m_depoLines != null && m_depoLines.Count > 0 && iSearchLen > 0)
      {
        try
        {
          if (!bCaseSensitive)
          {
            strSrchFor = strSearchFor.ToLower();
          }
          foreach (COCXmlDepoLine NextLine in m_depoLines)
          {
            // A line shorter than the search string cannot contain it, so it is skipped without
            // the Contains call.
            if (NextLine.Text.Length >= iSearchLen)
            {
              if (bCaseSensitive)
              {
                bFound = NextLine.Text.Contains(strSearchFor);
              }
              else
              {
                bFound = NextLine.Text.ToLower().Contains(strSrchFor);
              }
              if (bFound)
              {
                // The line object itself is added, not a copy, so changing a result changes the
                // deposition's transcript.
                searchResults.Add(NextLine);
                iCount++;
                bFound = false;
              }
            }
          }
        }
        catch (Exception ex)
        {
          // AppMessage
          m_sysEventTrigger.FireError(this, "Search", m_errFormatter.Message(EF_SEARCH_EX, strSearchFor != null ? strSearchFor : "null"), ex);
        }
      }
      // On an exception the count reached so far is returned, and searchResults keeps the lines
      // already added.
      return iCount;
    }

    public int Search(COCXmlDepoLines searchResults, string strSearchFor, bool bCaseSensitive)
    {
      return Search(searchResults, strSearchFor, bCaseSensitive, true);
    }

    public int Search(COCXmlDepoLines searchResults, string strSearchFor)
    {
      return Search(searchResults, strSearchFor, false, true);
    }

    /// <summary>
    /// bClear is false here, but the collection is new, so the result holds only this search's
    /// matches.
    /// </summary>
    public COCXmlDepoLines Search(string strSearchFor, bool bCaseSensitive)
    {
      COCXmlDepoLines  searchResults= new COCXmlDepoLines();
      Search(searchResults, strSearchFor, bCaseSensitive, false);
      return searchResults;
    }

    public COCXmlDepoLines Search(string strSearchFor)
    {
      return Search(strSearchFor, false);
    }

    /// <summary>
    /// Empties only the two collections. The name, date, ID and lines per page are kept.
    /// </summary>
    public void Clear()
    {
      if (m_depoLines != null)
        m_depoLines.Clear();
      if (m_depoVideos != null)
        m_depoVideos.Clear();
    }
    /// <summary>
    /// Opens the file through the base class and loads the header attributes from the deposition
    /// element under the root. Any failure after the base open closes the file and clears the
    /// collections, and returns false.
    /// </summary>
    public override bool Open(bool bCreate)
    {
      XmlNode      xmlDepoNode          = null;
      bool         bStatus              = false;

      if (!base.Open(bCreate))
        return false;
      try
      {
        // The loop acts as a block that can be left with break. Every path either breaks or sets
        // bStatus, so it runs once.
        while (!bStatus)
        {
          if ((xmlDepoNode = m_xmlRoot.SelectSingleNode(COCXmlDeposition.XML_ELEMENT_DEPOSITION)) == null)
          {
            // When creating, a missing deposition element still counts as success, and the current
            // in-memory values are left untouched for Save to write.
            if (bCreate)
            {
              bStatus = true;
              break;
            }
            else
            {
              // AppMessage
              m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_DEPOSITION_NODE_MISSING, FileSpec));
              break;
            }
          }

          if (!SetProperties(xmlDepoNode))
          {
            break;
          }
          bStatus = true;
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_OPEN_EX, FileSpec), e);
      }
      if (!bStatus)
      {
        Close(true);
      }
      return bStatus;
    }
    /// <summary>
    /// Writes the current header and videos as a new deposition element into a freshly opened
    /// document. An existing file is first moved to a ".xml_bak" copy. That copy is deleted on
    /// success and moved back over the target on any failure, so a failed save leaves the earlier
    /// file in place.
    /// </summary>
    public override bool Save()
    {
      XmlTextWriter xwWriter             = null;
      string       strTempFile           = "";        // TempFile name if required
      XmlNode      xmlNode               = null;
      bool         bStatus               = false;

      try
      {
        while (!bStatus)
        {
          // validate we've got all the info required to save
          if (GetFileSpec().Length == 0)
            break;

          // If the backup rename itself fails, strTempFile is reset to empty, so the save goes on
          // with no backup and the restore step below is skipped.
          if (File.Exists(m_strFileSpec))
          {
            // We're about to overwrite an existing file. Attempt to rename it in case we fail in this
            // operation, as some of the compenent pieces are likely to be still 'open' in OblaRo.
            strTempFile = Path.ChangeExtension(m_strFileSpec, "xml_bak");
            try
            {
              if (File.Exists(strTempFile))
                File.Delete(strTempFile);
              File.Move(m_strFileSpec, strTempFile);
            }
            catch
            {
              strTempFile = "";
            }
          }
          // Open(true) succeeds even when no deposition element exists. When it fails, it calls
          // Close(true), which also empties the in-memory videos and transcript.
          if(!Open(true))
            break;
          if (m_xmlDocument == null || m_xmlRoot == null)
            break;
          if((xmlNode = ToXmlNode(m_xmlDocument)) == null)
            break;
          // The deposition element is appended under the root that Open established.
          m_xmlRoot.AppendChild(xmlNode);
          if((xwWriter = new XmlTextWriter(m_strFileSpec, null)) == null)
            break;
          // Output is indented four spaces per level.
          xwWriter.Formatting               = Formatting.Indented;
          xwWriter.Indentation              = 4;
          m_xmlDocument.Save(xwWriter);
          xwWriter.Close();
          xwWriter = null;
          // Passes false so the loaded videos and transcript stay in memory after the file is
          // closed.
          Close(false);
          // Clearing strTempFile after deleting the backup stops the restore block below from
          // running on success.
          if (strTempFile.Length > 0)
          {
            try
            {
              File.Delete(strTempFile);
              strTempFile = "";
            }
            catch
            {
            }
          }
          bStatus = true;
        }
      }
      catch (Exception ex)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(7, GetFileSpec()), ex);
        if (xwWriter != null)
        {
          try
          {
            xwWriter.Close();
          }
          catch
          {
          }
        }
      }
      // Reached with a non-empty strTempFile only when the save did not complete. It replaces
      // whatever was written at m_strFileSpec with the backup.
      if (strTempFile.Length > 0)
      {
        try
        {
          if (File.Exists(m_strFileSpec))
            File.Delete(m_strFileSpec);
          File.Move(strTempFile, m_strFileSpec);
        }
        catch
        {
        }
      }   
      return bStatus;
    }
    /// <summary>
    /// Replaces the video list with every depoVideo under strDepoXPath, or under the default path
    /// when strDepoXPath is empty. Videos whose SetProperties fails are skipped. With bTranscript,
    /// each video loads its own lines, but m_depoLines is not filled here; XPLoad follows with
    /// GetTranscript for that.
    /// </summary>
    public bool GetVideos(XPathDocument xpDocument, string strDepoXPath, bool bTranscript)
    {
      XPathNavigator                   xpNav             = null;
      XPathNodeIterator                xpIter            = null;
      COCXmlDepoVideo                  depoVideo         = null;
      string                           strXPath          = "";
      bool                             bStatus           = false;
		
      try
      {
        m_depoVideos.Clear();
        if (strDepoXPath != null && strDepoXPath.Length > 0)
        {
          strXPath = String.Format("{0}/{1}", strDepoXPath, "depoVideo");
        }
        else
        {
          strXPath = String.Format("{0}/{1}/{2}", COCXmlDeposition.XML_ROOT_NAME_DEPOSITION, 
                                                          COCXmlDeposition.XML_ELEMENT_DEPOSITION,
                                                          "depoVideo");
        }
        if ((xpNav        = xpDocument.CreateNavigator()) == null)
          return false;
        if((xpIter        = xpNav.Select(strXPath)) == null)
          return false;
        while(xpIter.MoveNext())
        {
          depoVideo = new COCXmlDepoVideo();
          // Connects each new video's event trigger to this deposition's trigger before the video
          // parses its attributes, so errors raised during that parsing already have this trigger
          // attached.
          m_sysEventTrigger.Attach(depoVideo.SysEventTrigger);
          if (depoVideo.SetProperties(xpIter.Current))
          {
            m_depoVideos.Add(depoVideo);
            if (bTranscript)
            {
              depoVideo.GetTranscript(xpDocument, strDepoXPath);
            }
          }
        }
        // Sorting happens once after all videos are added, because the collection does not sort on
        // insert.
        m_depoVideos.Sort(true);
        bStatus = true;
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "GetVideos", m_errFormatter.Message(EF_GET_VIDEOS_EX), e);
      }
      return bStatus;
    }
    /// <summary>
    /// Reads videos from an iterator that is already positioned on depoVideo nodes. With
    /// bTranscript, each video's depoLine children are read relative to that video node and also
    /// appended to m_depoLines, which is cleared first and sorted at the end.
    /// </summary>
    public bool GetVideos(XPathNodeIterator xpIterator, bool bTranscript)
    {
      XPathNodeIterator                xpSubIterator     = null;
      COCXmlDepoVideo                  depoVideo         = null;
      bool                             bStatus           = false;
		
      try
      {
        m_depoVideos.Clear();
        if (bTranscript == true)
          m_depoLines.Clear();
        while(xpIterator.MoveNext())
        {
          depoVideo = new COCXmlDepoVideo();
          m_sysEventTrigger.Attach(depoVideo.SysEventTrigger);
          if(depoVideo.SetProperties(xpIterator.Current))
          {
            m_depoVideos.Add(depoVideo);
            if (bTranscript)
            {
              // The "depoLine" path is relative to the current video node, so only that video's
              // lines are read.
              if((xpSubIterator = xpIterator.Current.Select("depoLine")) != null)
              {
                depoVideo.GetTranscript(xpSubIterator);
              }
              foreach(COCXmlDepoLine O1 in depoVideo.Transcript)
              {
                m_depoLines.Add(O1);
              }
            }
          }
        }
        m_depoVideos.Sort(true);
        if (bTranscript == true)
          m_depoLines.Sort(true);
        bStatus = true;
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "GetVideos", m_errFormatter.Message(EF_GET_VIDEOS_EX), e);
      }
      return bStatus;
    }

    /// <summary>
    /// Rebuilds the combined transcript. When videos are loaded, it gathers their lines and loads
    /// any video whose transcript is still empty. With no videos, it reads every depoLine under
    /// every depoVideo straight from the document. Either way the list is sorted afterwards.
    /// </summary>
    public bool GetTranscript(XPathDocument xpDocument, string strDepoXPath)
    {
      XPathNavigator                   xpNav             = null;
      XPathNodeIterator                xpIter            = null;
      COCXmlDepoLine                   depoLine          = null;
      string                           strXPath          = "";
      bool                             bStatus           = false;

      try
      {
        m_depoLines.Clear();
        // If the depoVideo's already exist, take the transcript from them.
        if (m_depoVideos != null && m_depoVideos.Count > 0)
        {
          // The same line objects are shared between each video's Transcript and m_depoLines; they
          // are not copied.
          foreach (COCXmlDepoVideo depoVid in m_depoVideos)
          {
            if (depoVid.Transcript == null || depoVid.Transcript.Count == 0)
              depoVid.GetTranscript(xpDocument, strDepoXPath);
            if (depoVid.Transcript != null && depoVid.Transcript.Count > 0)
            {
              foreach (COCXmlDepoLine depoLn in depoVid.Transcript)
              {
                m_depoLines.Add(depoLn);
              }
            }
          }
        }
        else
        {
          // The path matches lines under every video of the deposition, so the resulting order
          // comes only from the Sort below.
          if (strDepoXPath != null && strDepoXPath.Length > 0)
          {
            strXPath = String.Format("{0}/{1}/{2}", strDepoXPath, "depoVideo",
                                     "depoLine");
          }
          else
          {
            strXPath = String.Format("{0}/{1}/{2}/{3}", COCXmlDeposition.XML_ROOT_NAME_DEPOSITION,
                                     COCXmlDeposition.XML_ELEMENT_DEPOSITION,
                                     "depoVideo",
                                     "depoLine");
          }
          if ((xpNav = xpDocument.CreateNavigator()) == null)
            return false;
          if ((xpIter = xpNav.Select(strXPath)) == null)
            return false;
          while (xpIter.MoveNext())
          {
            depoLine = new COCXmlDepoLine();
            m_sysEventTrigger.Attach(depoLine.SysEventTrigger);
            if (depoLine.SetProperties(xpIter.Current))
            {
              m_depoLines.Add(depoLine);
            }
          }
        }
        m_depoLines.Sort();
        bStatus = true;
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "GetTranscript", m_errFormatter.Message(EF_GET_TRANSCRIPT_EX), e);
      }
      return bStatus;
    }
    /// <summary>
    /// Replaces the combined transcript with the lines the iterator yields, skipping any whose
    /// SetProperties fails, then sorts them.
    /// </summary>
    public bool GetTranscript(XPathNodeIterator xpIterator)
    {
      COCXmlDepoLine               depoLine          = null;
      bool                         bStatus           = false;
		
      try
      {
        m_depoLines.Clear();
        while(xpIterator.MoveNext())
        {
          depoLine = new COCXmlDepoLine();
          m_sysEventTrigger.Attach(depoLine.SysEventTrigger);
          if(depoLine.SetProperties(xpIterator.Current))
          {
            m_depoLines.Add(depoLine);
          }
        }
        m_depoLines.Sort();
        bStatus = true;
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "GetTranscript", m_errFormatter.Message(EF_GET_TRANSCRIPT_EX), e);
      }
      return bStatus;
    }
    /// <summary>
    /// Returns the smallest FirstPGLN over all videos, or -1 when there are none. GetLastPGLN is
    /// the same with the largest LastPGLN.
    /// </summary>
    public long GetFirstPGLN()
    {
      long                            lRetVal            = -1;

      if (m_depoVideos != null && m_depoVideos.Count > 0)
      {
        lRetVal                     = m_depoVideos[0].FirstPGLN;
        for (int i=1; i < m_depoVideos.Count; i++)
        {
          if (m_depoVideos[i].FirstPGLN < lRetVal)
          {
            lRetVal                   = m_depoVideos[i].FirstPGLN;
          }
        }
      }
      return lRetVal;
    }
    public long GetLastPGLN()
    {
      long                            lRetVal           = -1;

      if (m_depoVideos != null && m_depoVideos.Count > 0)
      {
        lRetVal                     = m_depoVideos[0].LastPGLN;
        for (int i=1; i < m_depoVideos.Count; i++)
        {
          if (m_depoVideos[i].LastPGLN > lRetVal)
          {
            lRetVal                   = m_depoVideos[i].LastPGLN;
          }
        }
      }
      return lRetVal;
    }
    /// <summary>
    /// Fills both refs with the smallest first and the largest last PGLN over all videos and
    /// returns true. With no videos, it returns false and leaves the refs unchanged.
    /// </summary>
    public bool GetPGLNRange(ref long rlFirstPGLN, ref long rlLastPGLN)
    {
      bool                            bStatus           = false;

      try {
        if (m_depoVideos != null && m_depoVideos.Count > 0)
        {
          rlFirstPGLN                 = m_depoVideos[0].FirstPGLN;
          rlLastPGLN                  = m_depoVideos[0].LastPGLN;
          for (int i=1; i < m_depoVideos.Count; i++)
          {
            if (m_depoVideos[i].FirstPGLN < rlFirstPGLN)
            {
              rlFirstPGLN             = m_depoVideos[i].FirstPGLN;
            }
            if (m_depoVideos[i].LastPGLN > rlLastPGLN)
            {
              rlLastPGLN              = m_depoVideos[i].LastPGLN;
            }
          }
          bStatus                     = true;
        }
      } catch { }
      return bStatus;
    }

    /// <summary>
    /// Returns the first video whose ID equals strID exactly, using case-sensitive ==, or null when
    /// none matches.
    /// </summary>
    public COCXmlDepoVideo GetVideo(string strID)
    {
      if (m_depoVideos != null && m_depoVideos.Count > 0)
      {
        for (int i=0; i < m_depoVideos.Count; i++)
        {
          if (m_depoVideos[i].ID == strID)
          {
            return m_depoVideos[i];
          }
        }
      }
      return null;
    }
	
    /// <summary>
    /// Reads the first deposition element under strParentPath, or under the root when strParentPath
    /// is empty, and sets the header from it. It then optionally loads the videos and the
    /// transcript. Finding no deposition element reports an error and returns false.
    /// </summary>
    public bool XPLoad(XPathDocument xpDocument, string strParentPath, bool bVideos, bool bTranscript)
    {
      XPathNavigator                  xpNav              = null;
      XPathNodeIterator               xpIter             = null;
      string                          strXPath           = "";
      bool                            bStatus            = false;

      try
      {
        while (!bStatus)
        {
          if (xpDocument == null)
            break;
          if (strParentPath == null || strParentPath.Length == 0) 
          {
            strXPath = String.Format("{0}/{1}", COCXmlDeposition.XML_ROOT_NAME_DEPOSITION, COCXmlDeposition.XML_ELEMENT_DEPOSITION);
          }
          else
          {
            strXPath = String.Format("{0}/{1}", strParentPath, COCXmlDeposition.XML_ELEMENT_DEPOSITION);
          }
          if ((xpNav        = xpDocument.CreateNavigator()) == null)
            break;
          if((xpIter        = xpNav.Select(strXPath)) == null)
            break;
          // Count is checked before MoveNext so that Current is never read on an empty selection.
          if (xpIter.Count <= 0)
          {
            // AppMessage
            m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(EF_DEPOSITION_NODE_MISSING, FileSpec));
            break;
          }
          xpIter.MoveNext();
          // The result of SetProperties is not checked, so a header that fails to parse still lets
          // the load go on and return true.
          SetProperties(xpIter.Current);

          // Videos are loaded before the transcript on purpose. GetTranscript then collects lines
          // from the loaded videos instead of re-reading them. When bVideos is false it reads the
          // lines straight from the XML.
          if (bVideos)
          {
            GetVideos(xpDocument, strXPath, bTranscript);
          }

          if (bTranscript)
          {
            GetTranscript(xpDocument, strXPath);
          }
          bStatus = true;
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(EF_XPLOAD_EX, FileSpec), e);
      }
      return bStatus;
    }

    /// <summary>
    /// Loads the whole file into an XPathDocument and then delegates to the document overload. A
    /// missing file reports an error and returns false without touching the current data.
    /// </summary>
    public bool XPLoad(string strFileSpec, string strParentPath, bool bVideos, bool bTranscript)
    {
      XPathDocument                xpDocument       = null;
      bool                         bStatus          = false;
      try
      {
        if (File.Exists(strFileSpec))
        {
          // DTDs are skipped and the resolver is null, so no external resource is fetched while
          // parsing.
          XmlReaderSettings xrSettings = new XmlReaderSettings();
          xrSettings.DtdProcessing     = DtdProcessing.Ignore;
          xrSettings.XmlResolver       = null;
          using (XmlReader xrReader = XmlReader.Create(strFileSpec, xrSettings))
          {
            xpDocument                = new XPathDocument(xrReader);
          }
          // The file spec is set before the document overload runs, so its error messages name
          // this file.
          SetFileSpec(strFileSpec);
          bStatus                     = XPLoad(xpDocument, strParentPath, bVideos, bTranscript);
        }
        else
        {
          m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(2, strFileSpec));
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "XPLoad", m_errFormatter.Message(EF_XPLOAD_EX, strFileSpec), e);
      }
      return bStatus;
    }

    public bool XPLoad(string strFileSpec, bool bVideos, bool bTranscript)
    {
      return XPLoad(strFileSpec, "", bVideos, bTranscript);
    }

    public bool XPLoad(string strFileSpec, string strParentPath)
    {
      return XPLoad(strFileSpec, strParentPath, true, true);
    }

    public bool XPLoad(string strFileSpec)
    {
      return XPLoad(strFileSpec, "");
    }
    /// <summary>
    /// Builds the deposition element with ID, last name, first name, date and lines per page as
    /// attributes, in that order, and appends one child per video. A failure creating the element
    /// or adding any attribute returns null. m_depoLines is not written here; only the videos are
    /// serialized.
    /// </summary>
    public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
    {
      XmlElement                   xmlElement      = null;
      XmlNode                      xmlNode         = null;
      bool                         bStatus         = false;
      string                       strNodeName     = "";
      // An empty or null name falls back to "deposition", which is the element name Open and
      // XPLoad look for.
      if (strName != null && strName.Length > 0)
      {
        strNodeName               = strName;
      }
      else
      {
        strNodeName               = XML_ELEMENT_DEPOSITION;
      }
      while (!bStatus)
      {
        if ((xmlElement           = xmlDocument.CreateElement(strNodeName)) == null)
          break;
        if (!AddAttribute (xmlElement, XML_ATTRIBUTE_DEPOSITION_ID, ID))
          break;
        if (!AddAttribute (xmlElement, XML_ATTRIBUTE_DEPOSITION_DEPONENT_LAST_NAME, DeponentLastName))
          break;
        if (!AddAttribute (xmlElement, XML_ATTRIBUTE_DEPOSITION_DEPONENT_FIRST_NAME, DeponentFirstName))
          break;
        if (!AddAttribute (xmlElement, XML_ATTRIBUTE_DEPOSITION_DATE, Date))
          break;
        if (!AddAttribute (xmlElement, XML_ATTRIBUTE_DEPOSITION_LINES_PER_PAGE, LinesPerPage))
          break;
        // A video whose ToXmlNode returns null is left out, and the element is still returned.
        if (Videos != null && Videos.Count > 0)
        {
          foreach (COCXmlDepoVideo depoVideo in Videos)
          {
            if (( xmlNode         = depoVideo.ToXmlNode(xmlDocument)) != null)
            {
              xmlElement.AppendChild(xmlNode);
            }
          }
        }
        bStatus                   = true;
      }
      if (!bStatus)
      {
        return null;
      }
      return (xmlElement);
    }
		
    /// <summary>
    /// Copies transcript lines from the start PGLN up to the stop PGLN into designations grouped by
    /// video ID, reusing any designation in xmlCreated for that video or adding a new one. Every
    /// designation in xmlCreated is then finalized. Returns false when the transcript is empty or
    /// the start point lies past the last line.
    /// </summary>
    public bool CreateDesignations(COCXmlDesignations xmlCreated, long lStartPL, long lStopPL, int iHighlighter)
    {
      COCXmlDesignation            xmlDesignation         = null;
      COCXmlDepoLine               depoLine               = null;
      int                          iIndex                 = -1;
      bool                          bMore                 = true;
      bool                          bNewDesignation       = true;
      bool                          bStatus               = false;

      try
      {
        if (m_depoLines != null && m_depoLines.Count > 0)
        {
          // Finds the start index. An exact PGLN match is used as is. Otherwise the line just
          // before the first larger PGLN is used. For PGLNs 100, 101 and 105 with lStartPL 103, it
          // stops at 105 and steps back to 101. A start before the first line stays at index 0,
          // and a start past every line leaves iIndex at Count.
          for (iIndex=0; iIndex<m_depoLines.Count; iIndex++)
          {
            if (m_depoLines[iIndex].PGLN == lStartPL)
              break;
            if (m_depoLines[iIndex].PGLN > lStartPL)
            {
              if (iIndex <= 0)
                break;
              iIndex--;
              break;
            }
          }
        }
        if (iIndex >= 0 && iIndex < m_depoLines.Count)
        {
          while (iIndex < m_depoLines.Count && bMore != false)
          {
            if (m_depoLines[iIndex].PGLN >= lStopPL)
            {
              bMore = false;
            }
            // A new designation is looked up only when the video ID changes between lines. The ID
            // comparison ignores case.
            if (xmlDesignation == null)
            {
              bNewDesignation = true;
            } 
            else if (String.Compare(xmlDesignation.VideoID, m_depoLines[iIndex].VideoID, true)!=0)
            {
              bNewDesignation = true;
            }
            else
            {
              bNewDesignation= false;
            }
            if (bNewDesignation)
            {
              // SearchForVideoID lets lines from a video that reappears later, or that already had
              // a designation before this call, join that existing designation.
              if ((xmlDesignation = xmlCreated.SearchForVideoID(m_depoLines[iIndex].VideoID)) == null)
              {
                xmlDesignation = new COCXmlDesignation();
                xmlDesignation.VideoID= m_depoLines[iIndex].VideoID;
                xmlDesignation.Highlighter = iHighlighter;
                xmlDesignation.MediaID = this.ID;
                xmlCreated.Add(xmlDesignation);
              }
            }
            // Each designation gets its own copy of the line, so later edits do not reach the
            // deposition's transcript.
            depoLine = new COCXmlDepoLine(m_depoLines[iIndex]);
            xmlDesignation.Transcript.Add(depoLine);
            iIndex++;
          }

          // Complete each designation
          foreach (COCXmlDesignation desig in xmlCreated)
          {
            // Every designation in xmlCreated is finalized, including any it already held before
            // this call, so their extents and names are recomputed too.
            desig.HasText = true;
            desig.ScrollText = true;
            desig.NoScene = false;
            desig.SetExtents();
            desig.SetNameFromExtents(this);
          }
          bStatus = true;
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "CreateDesignations", m_errFormatter.Message(EF_CREATE_DESIGNATIONS_EX, lStartPL, lStopPL), e);
      }
      return bStatus;
    }

    /// <summary>
    /// Appends copies of the lines from the designation's FirstPGLN to its LastPGLN into its
    /// Transcript, using the same start and stop rules as CreateDesignations. The Transcript is not
    /// cleared first, so calling this twice duplicates lines.
    /// </summary>
    public bool GetTranscript(COCXmlDesignation xmlDesignation)
    {
      COCXmlDepoLine               depoLine               = null;
      bool                         bMore                  = true;
      bool                         bStatus                = false;
      int                          iIndex                 = -1;

      try
      {
        if (m_depoLines != null && m_depoLines.Count > 0)
        {
          for (iIndex=0; iIndex<m_depoLines.Count; iIndex++)
          {
            if (m_depoLines[iIndex].PGLN == xmlDesignation.FirstPGLN)
              break;
            if (m_depoLines[iIndex].PGLN > xmlDesignation.FirstPGLN)
            {
              if (iIndex <= 0)
                break;
              iIndex--;
              break;
            }
          }
        }
        if (iIndex >= 0 && iIndex < m_depoLines.Count)
        {
          while (iIndex < m_depoLines.Count && bMore != false)
          {
            if (m_depoLines[iIndex].PGLN >= xmlDesignation.LastPGLN)
            {
              bMore                            = false;
            }
            depoLine                           = new COCXmlDepoLine(m_depoLines[iIndex]);
            xmlDesignation.Transcript.Add(depoLine);
            iIndex++;
          }
          bStatus                              = true;
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "GetTranscript", m_errFormatter.Message(EF_GET_DESG_TRANSCRIPT_EX, xmlDesignation.Name), e);
      }
      return bStatus;
    }

    /// <summary>
    /// Copies each non-empty attribute onto its field, so missing attributes keep whatever was
    /// there before. A non-numeric linesPerPage throws, reports an error and returns false, with
    /// the attributes before it already applied.
    /// </summary>
    public bool SetProperties(XPathNavigator xpNavigator)
    {
      string                      strTemp          = "";

      if (xpNavigator == null)
        return false;
      try
      {
        strTemp                                    = xpNavigator.GetAttribute (XML_ATTRIBUTE_DEPOSITION_ID, "");
        if (strTemp != null && strTemp.Length > 0)
          this.m_strID                             = strTemp;

        strTemp                                    = xpNavigator.GetAttribute (XML_ATTRIBUTE_DEPOSITION_DEPONENT_LAST_NAME, "");
        if (strTemp != null && strTemp.Length > 0)
          this.m_strDeponentLastName               = strTemp;

        strTemp                                    = xpNavigator.GetAttribute (XML_ATTRIBUTE_DEPOSITION_DEPONENT_FIRST_NAME, "");
        if (strTemp != null && strTemp.Length > 0)
          this.m_strDeponentFirstName              = strTemp;

        strTemp                                    = xpNavigator.GetAttribute (XML_ATTRIBUTE_DEPOSITION_DATE, "");
        if (strTemp != null && strTemp.Length > 0)
          this.m_strDate                           = strTemp;

        strTemp                                    = xpNavigator.GetAttribute (XML_ATTRIBUTE_DEPOSITION_LINES_PER_PAGE, "");
        if (strTemp != null && strTemp.Length > 0)
          this.m_iLinesPerPage                     = Convert.ToInt32(strTemp);

        // The "name" attribute is consulted only when both name fields are still empty after the
        // attributes above. It is parsed by SetDeponentName, which can also set the date.
        if (m_strDeponentLastName.Length == 0 && m_strDeponentFirstName.Length == 0)
        {
          // Attempt to pull them from the 'Name' field
          strTemp                                  = xpNavigator.GetAttribute ("name", "");
          if (strTemp != null && strTemp.Length > 0)
            this.SetDeponentName(strTemp);

        }
        return true;
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "SetProperties", m_errFormatter.Message(EF_SET_PROPERTIES_EX), e);
        return false;
      }
    }
    /// <summary>
    /// Wraps the XmlNode in a navigator and delegates to the overload above. A null node raises
    /// NullReferenceException inside the try, so it reports an error and returns false.
    /// </summary>
    public bool  SetProperties(XmlNode xmlNode)
    {
      XPathNavigator               xPNav = null;
      bool                         bStatus         = false;

      try
      {
        if ((xPNav = xmlNode.CreateNavigator()) != null)
        {
          bStatus                                  = SetProperties(xPNav);
        }
      }
      catch(Exception e)
      {
        // AppMessage
        m_sysEventTrigger.FireError(this, "SetProperties", m_errFormatter.Message(EF_SET_PROPERTIES_EX), e);
      }
      return bStatus;
    }
    // Error Format Strings
    protected override void FillFormatter( )
    {
      // The nine strings below are appended after the base class's entries. Their order must match
      // the EF_ constants.
      ArrayList                    ffEntries      = null;

      base.FillFormatter();
      if ( m_errFormatter != null )
        ffEntries                = m_errFormatter.FormatStrings;
      if(ffEntries!=null)
      {
        ffEntries.Add("Exception raised while opening the deposition: filename = %1");
        ffEntries.Add("Exception raised while loading the deposition: filename = %1");
        ffEntries.Add("Exception raised while attempting to retrieve the deposition videos");
        ffEntries.Add("Exception raised while attempting to retrieve the transcript text");
        ffEntries.Add("Exception raised while attempting to set the deposition properties");
        ffEntries.Add("Exception raised while attempting to search for: %1");
        ffEntries.Add("Unable to locate the deposition node: filename = %1");
        ffEntries.Add("Exception raised while creating new designations: startPL = %1 stopPL = %2");
        ffEntries.Add("Exception raised while retrieving the designation's text: Name = %1");
      }
    }
    public string ID
    {
      get{return(this.m_strID);}
      set{this.m_strID = value;}
    }
    public string DeponentLastName
    {
      get{return(this.m_strDeponentLastName);}
      set{this.m_strDeponentLastName = value;}
    }
    public string DeponentFirstName
    {
      get{return(this.m_strDeponentFirstName);}
      set{this.m_strDeponentFirstName = value;}
    }
    /// <summary>
    /// Reading this gives "Last, First". Writing it goes through SetDeponentName's token rules,
    /// which can also set Date.
    /// </summary>
    public string DeponentName
    {
      get{return(this.GetDeponentName());}
      set{this.SetDeponentName(value);}
    }
    public string DeponentInitials
    {
      get{return(this.GetDeponentInitials());}
    }

    public string Date
    {
      get{return(this.m_strDate);}
      set{this.m_strDate = value;}
    }
    public COCXmlDepoVideos Videos
    {
      get{return(this.m_depoVideos);}
    }
    public COCXmlDepoLines Transcript
    {
      get{return (this.m_depoLines);}
    }
    /// <summary>
    /// A stored value of zero or less reads as 25, but the stored value itself is kept and is what
    /// the setter last wrote.
    /// </summary>
    public int LinesPerPage
    {
      get
      {
        if (this.m_iLinesPerPage <= 0)
        {
          return(COCXmlDeposition.DEPOSITION_DEFAULT_LINES_PER_PAGE);
        }
        return(this.m_iLinesPerPage);
      }
      set{this.m_iLinesPerPage = value;}
    }
    public bool Imported
    {
      get{return (this.m_bImported);}
      set{this.m_bImported = value;}
    }
  }
  #endregion Class COCXmlDeposition
  #region Class COCXmlDepositions 

  //-------------------------  COCXmlDepositions  ---------------------------------------

  public class COCXmlDepositions:COCSortedCollection
  {
    public COCXmlDepositions()
    {
      KeepSorted = false;                       // lack of the COCXmlComparer will do this
    }
    /// <summary>
    /// Returns O on success and null if the base Add throws, so callers can detect a failed add.
    /// </summary>
    public COCXmlDeposition Add(COCXmlDeposition O)
    {
      try
      {
        base.Add(O);
        return O;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Any exception from the base Remove is swallowed, so removing an object that is not present
    /// does nothing.
    /// </summary>
    public void Remove(COCXmlDeposition O)
    {
      try
      {
        base.Remove(O);
      }
      catch
      {
      }
    }
    
    /// <summary>
    /// Empties each deposition's videos and transcript before dropping them, which also affects any
    /// other holder of those same deposition objects.
    /// </summary>
    public override void Clear()
    {
      foreach(COCXmlDeposition O in this)
      {
        O.Clear();
      }
      base.Clear();

    }

    public bool Contains(COCXmlDeposition O)
    {
      return base.Contains(O);
    }

    /// <summary>
    /// The as cast returns null for an entry that is not a COCXmlDeposition.
    /// </summary>
    public COCXmlDeposition this[int index]
    {
      get
      { 
        return GetAt(index) as COCXmlDeposition; 
      }
    }

    public int IndexOf(COCXmlDeposition O)
    {
      return (base.IndexOf(O));
    }

    /// <summary>
    /// Returns the first deposition whose ID matches strID ignoring case, or null when none does.
    /// </summary>
    public COCXmlDeposition Find(string strID)
    {
      foreach (COCXmlDeposition O1 in this)
      {
        if (String.Compare(O1.ID, strID, true) == 0)
          return O1;
      }
      return null;
    }

  }
  #endregion Class COCXmlDepositions
}
