using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
  /// <summary>
  /// Summary description for COCXmlDesignation.
  /// </summary>
  public class COCXmlDesignation : COCXmlFile
  {
    // constants
    // sort orders
    public const int   XML_DESIGNATION_SORT_ON_ORDER      = 0;
    public const int   XML_DESIGNATION_SORT_ON_POSITION   = XML_DESIGNATION_SORT_ON_ORDER + 1;
    // minimum line video time
    public const double  XML_DESIGNATION_DEFAULT_LINE_TIME_SEC  = 1.0;
    // When creating a new file, OCXmlFile will create a file and set an extension determined by m_strRootName + m_strExtension
    // The project extension is m_strRootName + PROJECT_EXTENSION
    public const string XML_DESIGNATION_DEFAULT_FILE_EXTENSION = "xml";
    // xml elements and attributes
    public const string XML_ROOT_NAME_DESIGNATION                   ="oblaRo";
    public const string XML_ELEMENT_DESIGNATION                     = "designation";
    public const string XML_ATTRIBUTE_DESIGNATION_NAME              = "name";
    public const string XML_ATTRIBUTE_DESIGNATION_MEDIA_ID          = "mediaID";
    public const string XML_ATTRIBUTE_DESIGNATION_VIDEO_ID          = "videoID";
    public const string XML_ATTRIBUTE_DESIGNATION_START_TIME        = "startTime";
    public const string XML_ATTRIBUTE_DESIGNATION_STOP_TIME         = "stopTime";
    public const string XML_ATTRIBUTE_DESIGNATION_START_TUNED       = "startTuned";
    public const string XML_ATTRIBUTE_DESIGNATION_STOP_TUNED        = "stopTuned";
    public const string XML_ATTRIBUTE_DESIGNATION_FIRST_PGLN        = "firstPGLN";
    public const string XML_ATTRIBUTE_DESIGNATION_LAST_PGLN         = "lastPGLN";
    public const string XML_ATTRIBUTE_DESIGNATION_HAS_TEXT          = "hasText";
    public const string XML_ATTRIBUTE_DESIGNATION_NO_SCENE          = "noScene";
    public const string XML_ATTRIBUTE_DESIGNATION_SCROLL_TEXT       = "scrollText";
    public const string XML_ATTRIBUTE_DESIGNATION_HIGHLIGHTER       = "highlighter";
    public const string XML_ATTRIBUTE_DESIGNATION_CREATED_BY        = "createdBy";
    public const string XML_ATTRIBUTE_DESIGNATION_CREATED_ON        = "createdOn";
    public const string XML_ATTRIBUTE_DESIGNATION_MODIFIED_BY       = "modifiedBy";
    public const string XML_ATTRIBUTE_DESIGNATION_MODIFIED_ON       = "modifiedOn";
    // Additional error values for COCErrorFormatter
    protected const int EF_OPEN_EX				    =8;
    protected const int EF_XPLOAD_EX				  =EF_OPEN_EX             +1;
		protected const int EF_DESG_NODE_MISSING	=EF_XPLOAD_EX           +1;
    protected const int EF_GET_TRANSCRIPT_EX  =EF_DESG_NODE_MISSING   +1;
    protected const int EF_GET_LINKS_EX       =EF_GET_TRANSCRIPT_EX   +1;
    protected const int EF_SET_PROPERTIES_EX  =EF_GET_LINKS_EX        +1;
    // member variables
    // extents of designation in PGLN numbers
    protected long m_lFirstPGLN = 0;
    protected long m_lLastPGLN  = 0;
    // name of media that can be played
    protected string m_strMediaID = "";
    protected string m_strName = "";
    protected string m_strVideoID = "";
    // extents of designation in seconds, Additional lines such as Objections need to extend these extents
    protected double m_dStartTime = 0.0;
    protected double m_dStopTime = 0.0;
    // flag to tell if media start time is accurate
    protected bool m_bStartTuned = false;
    // flag to tell if media stop time is accurate
    protected bool m_bStopTuned = false;
    // flag to tell designation has transcript
    protected bool m_bHasText = true;
    // flag to tell text should be scroll (show wrapped lines on separate rows)
    protected bool m_bScrollText = true;
    // flag to tell designation does not have the normal scene text above the transcript.
    protected bool m_bNoScene = false;
    // numbered highlighter
    protected int m_iHighlighter = 0;
    // weight used for sorting
    protected int m_iXmlSortOrder = 0;
    // transcript lines of the designation
    protected COCXmlDepoLines 	  m_depoLines = new COCXmlDepoLines();
    // information about the case
    protected COCXmlCase          m_xmlCase = null;
    // name of the user (actor) who created the line
    protected string m_strCreatedBy = "";
    // date the line was created
    protected string m_strCreatedOn = "";
    // video filespec in case application needs to override the folder
    protected string m_strVideoFileSpec = "";
    // name of the user (actor) who modified the line
    protected string m_strModifiedBy = "";
    // date the line was modified
    protected string m_strModifiedOn = "";
    // list of links assigned to the designation.
    protected COCXmlLinks m_xmlLinks = new COCXmlLinks();

    // constructor
    public COCXmlDesignation()
    {
      m_strRootName   = XML_ROOT_NAME_DESIGNATION;
      m_strExtension  = XML_DESIGNATION_DEFAULT_FILE_EXTENSION;
      // don't delete lines in these lists
      m_depoLines.Comparer    = new COCXmlComparer();
      m_depoLines.KeepSorted  = false;
      m_xmlLinks.Comparer     = m_depoLines.Comparer;
      m_xmlLinks.KeepSorted   = false;
      FillFormatter();
    }	//constructor

    // Constructor taking a designation
    public COCXmlDesignation( COCXmlDesignation O ) : this()
    {
      if ( O != null ){
        Copy( O );
      }
    }	//constructor

    // method to copy one class into this one
    public void Copy( COCXmlDesignation O, bool bTranscript, bool bLinks )
    {
      base.Copy( O );
      m_lFirstPGLN      = O.m_lFirstPGLN;
      m_lLastPGLN       = O.m_lLastPGLN;
      m_strMediaID      = O.m_strMediaID;
      m_strName         = O.m_strName;
      m_strVideoID      = O.m_strVideoID;
      m_strVideoFileSpec= O.m_strVideoFileSpec;
      m_dStartTime      = O.m_dStartTime;
      m_dStopTime       = O.m_dStopTime;
      m_bStartTuned     = O.m_bStartTuned;
      m_bStopTuned      = O.m_bStopTuned;
      m_bHasText        = O.m_bHasText;
      m_bScrollText     = O.m_bScrollText;
      m_bNoScene        = O.m_bNoScene;
      m_iHighlighter    = O.m_iHighlighter;
      m_iXmlSortOrder   = O.m_iXmlSortOrder;
      m_strCreatedBy    = O.m_strCreatedBy;
      m_strCreatedOn    = O.m_strCreatedOn;
      m_strModifiedBy   = O.m_strModifiedBy;
      m_strModifiedOn   = O.m_strModifiedOn;
      if ( bTranscript ) {
        m_depoLines.Clear();
        if ( O.Transcript != null ) {
          foreach ( COCXmlDepoLine depoLine in O.Transcript ) {
            m_depoLines.Add( new COCXmlDepoLine( depoLine ) );
          }
        }
      }
      if ( bLinks ) {
        m_xmlLinks.Clear();
        if ( O.Links != null ) {
          foreach ( COCXmlLink link in O.Links ) {
            m_xmlLinks.Add( new COCXmlLink( link ) );
          }
        }
      }
      if ( O.Case != null ){
        if ( m_xmlCase != null ){
          m_xmlCase.Copy( O.Case );
        }
        else {
          m_xmlCase = new COCXmlCase( O.Case );
        }
      }
      else {
        m_xmlCase = null;
      }
    }	//method

    public void Copy( COCXmlDesignation O ) {
      Copy( O, true, true );
    }

    public void Clear()
    {
      m_xmlCase = null;
      if(m_depoLines != null)
      {
        m_depoLines.Clear();
      }
      if(m_xmlLinks != null)
      {
        m_xmlLinks.Clear();
      }
    }

    // method to clear variables.
    public void Close( bool bClear )
    {
      base.Close();
      if ( bClear ) {
        Clear();
      }
    }  //method

    // Returns the file filter string for a open/save dialog box.
    static public string GetFilter( bool bAllowAll )
    {
      string  strFilter;
      if ( bAllowAll ) {
        strFilter = "Designations (*.xml)|*.xml|All Files (*.*)|*.*";
      }
      else {
        strFilter = "Designations (*.xml)|*.xml";
      }
      return strFilter;
    }

    // Returns a string to display in a combo box as the title.
    public override string GetDisplayString()
    {
      return( Name );
    }

    // method extending designation, but keeping transcript lines from original.
    public bool EditExtents( COCXmlDesignation O ){
      COCXmlDepoLines tempLines = new COCXmlDepoLines();
      int	iIndex = -1;
      // transfer the designation major values
      if ( m_lFirstPGLN != O.m_lFirstPGLN ) {
        m_lFirstPGLN  = O.m_lFirstPGLN;
        m_dStartTime  = O.m_dStartTime;
        m_bStartTuned = false;
      }
      if ( m_lLastPGLN != O.m_lLastPGLN ) {
        m_lLastPGLN  = O.m_lLastPGLN;
        m_dStopTime  = O.m_dStopTime;
        m_bStopTuned = false;
      }
      // first, move the existing lines into the temporary list
      foreach (COCXmlDepoLine depoLine in m_depoLines)
      {
        tempLines.Add( depoLine );
      }
      m_depoLines.Clear();
      // next, take the O lines, look for a match in the existing, replace if found with existing
      foreach (COCXmlDepoLine depoLine in O.Transcript)
      {
        if ( ( iIndex = tempLines.Find( iIndex, depoLine.PGLN ) ) >= 0 ) {
          m_depoLines.Add( tempLines[ iIndex ] );
          tempLines.RemoveAt( iIndex );
        }
        else {
          m_depoLines.Add( new COCXmlDepoLine( depoLine ) );
        }
      }
      m_depoLines.Sort( true );
      // remove remaining temporary lines -- don't want these on disk
      tempLines.Clear();
      return( true );
    }	//method

    /// <summary>
    /// Splits the designation into two at the specified line
    /// </summary>
    /// <param name="lPGLN"></param>
    /// <param name="bSplitAfter"></param>
    /// <param name="xmlDeposition"></param>
    /// <returns></returns>
    public COCXmlDesignation Split( long lPGLN, bool bSplitAfter, COCXmlDeposition xmlDeposition )
    {
      COCXmlDesignation xmlDesg = null;

      if ( m_depoLines == null ||
        m_depoLines.Count == 0 )
      { // no way
        return null;
      }
      if ( bSplitAfter &&
        lPGLN >= m_lLastPGLN )
      { // stay on this designation -- this is it.
        return null;
      }
      if ( !bSplitAfter &&
           lPGLN > m_lLastPGLN )
      { // stay on this designation -- this is it.
        return null;
      }
      if ( !bSplitAfter &&
           lPGLN <= m_lFirstPGLN )
      { // stay on this designation -- this is it.
        return null;
      }
      xmlDesg = new COCXmlDesignation();
      // copy our data memberes
      xmlDesg.Copy( this, false, false );
      // copy the appropriate depo lines into the new designation
      foreach ( COCXmlDepoLine depoLine in m_depoLines )
      {
        if ( bSplitAfter )
        {
          if ( depoLine.PGLN > lPGLN ) {
            xmlDesg.Transcript.Add( depoLine );
          }
        }
        else {
          if ( depoLine.PGLN >= lPGLN ) {
            xmlDesg.Transcript.Add( depoLine );
          }
        }
      }
      // remove the depolines from our copy
      foreach ( COCXmlDepoLine depoLine in xmlDesg.Transcript ) {
        m_depoLines.Remove( depoLine );
      }

      // copy the appropriate links into the new designation
      foreach ( COCXmlLink link in m_xmlLinks )
      {
        if ( bSplitAfter )
        {
          if ( link.PGLN > lPGLN ) {
            xmlDesg.Links.Add( link );
          }
        }
        else {
          if ( link.PGLN >= lPGLN ) {
            xmlDesg.Links.Add( link );
          }
        }
      }
      // remove the links from our copy
      foreach ( COCXmlLink link in xmlDesg.Links ) {
        m_xmlLinks.Remove( link );
      }

      m_depoLines.Sort( true );
      xmlDesg.Transcript.Sort( true );
      // fix up extents and names
      if ( xmlDesg.Transcript.Count > 0 )
      { // don't know the times
        xmlDesg.SetExtents();
        { // don't know the times
          xmlDesg.StartTuned    = false;
        }
        if ( StopTuned )
        { // we know the stop times
          xmlDesg.StopTime    = StopTime;
          xmlDesg.StopTuned   = true;
        }
        if ( m_depoLines.Count > 0 )
        {
          m_dStopTime = m_depoLines[ m_depoLines.Count - 1 ].VideoStop;
          m_lLastPGLN = m_depoLines[ m_depoLines.Count - 1 ].PGLN;
          if ( m_dStopTime <= 0.0 &&
               m_depoLines[ m_depoLines.Count - 1 ].VideoStart > 0.0 )
          {
            m_dStopTime = m_depoLines[ m_depoLines.Count - 1 ].VideoStart + XML_DESIGNATION_DEFAULT_LINE_TIME_SEC;
          }
          m_bStopTuned  = false;
        }
        else {
          SetExtents();
        }
        // Title designations.
        if ( xmlDeposition != null )
        {
          SetNameFromExtents( xmlDeposition );
          xmlDesg.SetNameFromExtents( xmlDeposition );
        }
      }
      return( xmlDesg );
    }

    // returns true if all designation have start times
    public bool GetSynchronized( bool bAll ){
      bool bSync = false;
      if ( m_depoLines != null ) {
        bSync = m_depoLines.IsSynched( bAll );
      }
      return( bSync );
    }	//method

    // get the media duration from lines if starts and stops are not provided.
    public double GetDuration( )
    { // return through 0.0 for zero
      double dTime = 0.0;
      if ( ( dTime = StopTime - StartTime ) < 0.0 ){
        dTime = 0.0;
      }
      return( dTime );
    }	//method
    public double GetDuration( long lPGLN )
    { // return -1.0 for not found
      int     iIndex = -1;
      double  dTime = -1.0;
      if ( m_depoLines != null ) {
        if ( ( iIndex = m_depoLines.Find( lPGLN, true ) ) >= 0 ) {
          dTime = m_depoLines[iIndex].VideoStop - m_depoLines[iIndex].VideoStart;
        }
      }
      return( dTime );
    }	//method

    // returns start point for the first line greater than or equal to lPGLN.
    // return -1.0 when not found
    public double GetPosition( long lPGLN )
    {
      double    dPosition = -1.0;
      int       iIndex = 0;
      if ( m_depoLines != null ) {
        for(	iIndex = 0;
          iIndex < m_depoLines.Count;
          iIndex ++ )
        {
          if ( lPGLN <= m_depoLines[iIndex].PGLN ) {
            dPosition = m_depoLines[iIndex].VideoStart;
            break;
          }
        }
        // catch special case when last line is highlighted
        if ( iIndex > 0 &&
             iIndex == m_depoLines.Count ) {
          dPosition = m_depoLines[iIndex - 1].VideoStart;
        }
      }
      return( dPosition );
    }	//method

    // method to return the line with the longest duration
    public double GetMaxLineTime()
    {
      int     iStartIndex = -1;
      int     iStopIndex = -1;
      double  dTime = -1.0;
      double  dMaxTime = -1.0;

      if ( m_depoLines == null || m_depoLines.Count == 0 ){
        return( dMaxTime );
      }
      else {
        if ( m_depoLines.Count == 1 ){
          dMaxTime = StopTime - StartTime;
        }
        else {
          // find start index by lines or times. Test for one based.
          iStartIndex = ( StartTuned ? 1 : 0 );
          // find stop index by lines or times. Test for zero based
          iStopIndex = ( StopTuned ? ( m_depoLines.Count - 2 ) : ( m_depoLines.Count - 1 ) );
          // now find largest video time for a line in our list
          for( int iIndex = iStartIndex; iIndex <= iStopIndex; iIndex ++ ) {
            dTime = m_depoLines[iIndex].VideoStop - m_depoLines[iIndex].VideoStart;
            if ( dTime  > dMaxTime ) {
              dMaxTime = dTime;
            }
          }
        }
      }
      return( dMaxTime );
    }	//method

    // base class virtual implementation
    public override bool Open(bool bCreate)
    {
      XmlNode		xmlNode = null;
      bool			retVal = false;

      try
      {
        while ( !retVal )
        {
          if ( !base.Open(bCreate) ) {
            break;
          }
          // get our information
          if (( xmlNode = m_xmlRoot.SelectSingleNode( XML_ELEMENT_DESIGNATION )) == null ){
            if (bCreate)
            { // no designation node.  Just create the object.
              retVal = true;
              break;
            }
            else {
              m_sysEventTrigger.FireError( this, "Open", m_errFormatter.Message( EF_DESG_NODE_MISSING, GetFileSpec() ) );
              break;
            }
          }
          if ( !SetProperties( xmlNode ) ) {
            break;
          }
          retVal = true;
        }
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "Open", m_errFormatter.Message( EF_OPEN_EX, GetFileSpec() ), exc );
      }

      // delete on a failed load; Save's create keeps the unsaved data
      if ( !retVal ) {
        Close(!bCreate);
      }
      return retVal;
    } //method

    // implementation of save interface
    public override bool Save(){
      XmlTextWriter xmlWriter = null;
      string        strBackSpec = "";
      XmlNode				xmlNode = null;
      bool					bRetVal = false;


      try
      {
        while ( !bRetVal ) {
          if ( GetFileSpec().Length == 0 ){
            break;
          }
          // backup current file if it exists.
          if ( File.Exists( m_strFileSpec ) ){
            strBackSpec = Path.ChangeExtension( m_strFileSpec, "xml_bak" );
            try
            {
              if ( File.Exists( strBackSpec ) ){
                File.Delete( strBackSpec );
              }
              File.Move( m_strFileSpec, strBackSpec );
            }
            catch
            {
              strBackSpec = "";
            }
          }
          if ( !Open( true ) ||
               m_xmlDocument == null ||
               m_xmlRoot == null ){
            break;
          }
          // export relevant members
          if ( m_xmlCase != null ){
            if ( ( xmlNode = m_xmlCase.ToXmlNode( m_xmlDocument ) ) != null ) {
              m_xmlRoot.AppendChild( xmlNode );
            }
          }

          if ( ( xmlNode = ToXmlNode( m_xmlDocument ) ) == null ) {
            break;
          }
          m_xmlRoot.AppendChild( xmlNode );

          // save designation to disk
          if ( ( xmlWriter = new XmlTextWriter(m_strFileSpec, null )) == null ) {
            break;
          }
          xmlWriter.Formatting = Formatting.Indented;
          xmlWriter.Indentation = 4;
          m_xmlDocument.Save( xmlWriter );
          xmlWriter.Close();
          Close(false);
          if ( strBackSpec.Length > 0 ){
            try
            {
              File.Delete( strBackSpec );
              strBackSpec = "";
            }
            catch
            {
            }
          }
          bRetVal = true;
        }
      }
      catch (System.Exception exc)
      {
        if ( xmlWriter != null ) {
          try
          {
            xmlWriter.Close();
          }
          catch
          {
          }
        }
        m_sysEventTrigger.FireError( this, "Save", m_errFormatter.Message( 7, GetFileSpec() ), exc );
      }
      if ( strBackSpec.Length > 0 ){
        try
        {
          if ( File.Exists( m_strFileSpec ) ){
            File.Delete( m_strFileSpec );
          }
          File.Move( strBackSpec, m_strFileSpec );
        }
        catch
        {
        }
      }
      return( bRetVal );
    }	//method

    // xpath document load method based on os id
    public bool XPLoad( XPathDocument xpDocument, string strParentPath, bool bLinks, bool bTranscript )
    {
      XPathNavigator        xpNavigator = null;
      XPathNodeIterator     xpIterator = null;
      string                xpFinder = "";
      bool		  retVal = false;

      try
      {
        while ( !retVal ){
          // find the path to the osids
          if ( ( strParentPath == null ) || ( strParentPath.Length == 0 ) ) {
            xpFinder = string.Format( "{0}/{1}",
              XML_ROOT_NAME_DESIGNATION,
              XML_ELEMENT_DESIGNATION
              );
          }
          else {
            xpFinder = string.Format( "{0}/{1}",
              strParentPath,
              XML_ELEMENT_DESIGNATION
              );
          }
          // create navigator for filename
          if ( ( xpNavigator = xpDocument.CreateNavigator() ) == null ) {
            break;
          }
          // find the node
          if ( ( xpIterator = xpNavigator.Select( xpFinder ) ) == null ) {
            break;
          }
          if ( xpIterator.Count <= 0 ){
            m_sysEventTrigger.FireError( this, "XPLoad", m_errFormatter.Message( EF_DESG_NODE_MISSING, m_strFileSpec, xpFinder ) );
            break;
          }
          xpIterator.MoveNext();
          SetProperties( xpIterator.Current );
          if ( ( xpIterator = xpNavigator.Select("oblaRo/case") ) == null ){
            break;
          }
          if ( xpIterator.Count > 0 ){
            xpIterator.MoveNext();
            if ( m_xmlCase == null ){
              m_xmlCase = new COCXmlCase();
            }
            m_xmlCase.SetProperties( xpIterator.Current );
          }
          if ( bLinks ){
            GetLinks( xpDocument, xpFinder );
          }
          if ( bTranscript ){
            GetTranscript( xpDocument, xpFinder );
          }
          retVal = true;
        }
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "XPLoad", m_errFormatter.Message( EF_XPLOAD_EX, GetFileSpec() ), exc );
      }

      return retVal;
    } //method

    // interface for opening designation from disk
    public bool XPLoad( string strFileSpec, string strParentPath, bool bLinks, bool bTranscript )
    {
      XPathDocument xpDocument = null;
      bool retVal = false;

      try
      {
        if ( File.Exists(strFileSpec) ) {
          XmlReaderSettings readerSettings = new XmlReaderSettings();
          readerSettings.DtdProcessing = DtdProcessing.Parse;
          readerSettings.XmlResolver = null;
          using ( FileStream fileStream = File.OpenRead( strFileSpec ) )
          using ( XmlReader xmlReader = XmlReader.Create( fileStream, readerSettings ) ) {
            xpDocument = new XPathDocument( xmlReader );
          }
          SetFileSpec( strFileSpec );
          retVal = XPLoad( xpDocument, strParentPath, bLinks, bTranscript );
        }
        else {
          m_sysEventTrigger.FireError( this, "XPLoad", m_errFormatter.Message( 2, GetFileSpec() ) );
        }
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "XPLoad", m_errFormatter.Message( EF_XPLOAD_EX, GetFileSpec() ), exc );
      }
      return retVal;
    } //method

    // interface for opening designation from disk
    public bool XPLoad( string strFileSpec, bool bLinks, bool bTranscript )
    {
      return( XPLoad( strFileSpec, "", bLinks, bTranscript ) );
    } //method

    // parse the designation node for required values
    public bool SetProperties( XmlNode xmlNode )
    {
      XPathNavigator	xpNavigator = null;
      bool retVal = false;

      try {
        if ( ( xpNavigator = xmlNode.CreateNavigator() ) != null ) {
          retVal = SetProperties( xpNavigator );
        }
      }
      catch (System.Exception exc) {
        m_sysEventTrigger.FireError( this, "SetProperties", m_errFormatter.Message( EF_SET_PROPERTIES_EX ), exc );
      }
      return( retVal );
    } //method

    // parse the designation node for required values
    public bool SetProperties( XPathNavigator xpNavigator )
    {
      string strBuffer = "";

      try
      {
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_NAME, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strName = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_MEDIA_ID, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strMediaID = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_VIDEO_ID, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strVideoID = strBuffer;
        }
        // and line extents
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_START_TIME, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_dStartTime = Convert.ToDouble(strBuffer, System.Globalization.CultureInfo.InvariantCulture);
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_STOP_TIME, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_dStopTime = Convert.ToDouble(strBuffer, System.Globalization.CultureInfo.InvariantCulture);
        }
        // and line flags;
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_START_TUNED, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_bStartTuned = AsBool( strBuffer );
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_STOP_TUNED, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_bStopTuned = AsBool( strBuffer );
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_FIRST_PGLN, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_lFirstPGLN = Convert.ToInt64(strBuffer);
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_LAST_PGLN, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_lLastPGLN = Convert.ToInt64(strBuffer);
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_HAS_TEXT, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_bHasText = AsBool( strBuffer );
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_SCROLL_TEXT, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_bScrollText = AsBool( strBuffer );
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_NO_SCENE, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_bNoScene = AsBool( strBuffer );
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_CREATED_BY, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strCreatedBy = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_CREATED_ON, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strCreatedOn = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_MODIFIED_BY, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strModifiedBy = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_MODIFIED_ON, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_strModifiedOn = strBuffer;
        }
        strBuffer = xpNavigator.GetAttribute( XML_ATTRIBUTE_DESIGNATION_HIGHLIGHTER, "" );
        if ( ( strBuffer != null ) && ( strBuffer.Length > 0 ) ) {
          m_iHighlighter = Convert.ToInt32(strBuffer);
        }
        return( true );
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "SetProperties", m_errFormatter.Message( EF_SET_PROPERTIES_EX ), exc );
        return( false );
      }
    }	//method

    // Method to reset designation extents to the lines extents
    public bool SetExtents()
    { // initialize in case we get no lines
      m_dStartTime  = -1.0;
      m_dStopTime   = -1.0;
      m_lFirstPGLN  = -1;
      m_lLastPGLN   = -1;
      if ( m_depoLines != null && m_depoLines.Count > 0 )
      {
        m_depoLines.Sort();
        // Start time is the first depoLine.DeclaredStart
        m_dStartTime = m_depoLines[0].VideoStart;
        m_lFirstPGLN  = m_depoLines[0].PGLN;
        // Stop time is the last DeclaredStop
        m_dStopTime = m_depoLines[ m_depoLines.Count - 1 ].VideoStop;
        m_lLastPGLN  = m_depoLines[ m_depoLines.Count - 1 ].PGLN;
        if ( m_dStopTime <= 0.0 &&
             m_depoLines[ m_depoLines.Count - 1 ].VideoStart > 0.0 )
        {
          m_dStopTime = m_depoLines[ m_depoLines.Count - 1 ].VideoStart + XML_DESIGNATION_DEFAULT_LINE_TIME_SEC;
        }
      }
      return( true );
    }	//method

    // load a list of depolines from an xpathdocument
    public bool GetTranscript( XPathDocument xpDocument, string strDesignationPath )
    {
      XPathNavigator	xpNavigator = null;
      XPathNodeIterator	xpIterator = null;
      string xpFinder = "";

      try
      {
        m_depoLines.Clear();
        // find the designation node
        if ( strDesignationPath != null && strDesignationPath.Length > 0 ){
          xpFinder = string.Format( "{0}/{1}",
            strDesignationPath,
            "depoLine"
            );
        }
        else {
          xpFinder = string.Format( "{0}/{1}/{2}",
            XML_ROOT_NAME_DESIGNATION,
            XML_ELEMENT_DESIGNATION,
            "depoLine"
            );
        }
        if ( ( xpNavigator = xpDocument.CreateNavigator() ) == null )
        {
          return( false );
        }
        if ( ( xpIterator = xpNavigator.Select( xpFinder ) ) == null )
        {
          return( false );
        }
        return( GetTranscript( xpIterator ) );
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "GetTranscript", m_errFormatter.Message( EF_GET_TRANSCRIPT_EX, GetFileSpec() ), exc );
        return( false );
      }
    }	//method

    // Method to get transcript from an xPathIterator
    public bool GetTranscript( XPathNodeIterator xpIterator )
    {
      COCXmlDepoLine xmlLine = null;
      bool  retVal = false;

      try {
        m_depoLines.Clear();
        while ( xpIterator.MoveNext() ){
          xmlLine = new COCXmlDepoLine();
          m_sysEventTrigger.Attach( xmlLine.SysEventTrigger );
          if ( xmlLine.SetProperties( xpIterator.Current ) ) {
            m_depoLines.Add( xmlLine );
          }
        }
        m_depoLines.Sort( true );
        retVal = true;
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "GetTranscript", m_errFormatter.Message( EF_GET_TRANSCRIPT_EX, GetFileSpec() ), exc );
      }
      return( retVal );
    }	//method

    // Method to load links from xpDocument
    public bool GetLinks( XPathDocument xpDocument, string strDesignationPath )
    {
      XPathNavigator	xpNavigator = null;
      XPathNodeIterator	xpIterator = null;
      string xpFinder = "";
      bool	retVal = false;

      try
      {
        while ( !retVal )
        {
          m_xmlLinks.Clear();
          // find the designation node
          if ( strDesignationPath != null && strDesignationPath.Length > 0 ){
            xpFinder = string.Format( "{0}/{1}",
              strDesignationPath,
              "link"
              );
          }
          else {
            xpFinder = string.Format( "{0}/{1}/{2}",
              XML_ROOT_NAME_DESIGNATION,
              XML_ELEMENT_DESIGNATION,
              "link"
              );
          }
          if ( ( xpNavigator = xpDocument.CreateNavigator() ) == null )
          {
            break;
          }
          if ( ( xpIterator = xpNavigator.Select( xpFinder ) ) == null )
          {
            break;
          }
          retVal = GetLinks( xpIterator );
          break;
        }
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "GetLinks", m_errFormatter.Message( EF_GET_LINKS_EX, GetFileSpec() ), exc );
      }
      return( retVal );
    }	//method

    // Method to get links from an xPathIterator
    public bool GetLinks( XPathNodeIterator xpIterator )
    {
      COCXmlLink xmlLink = null;
      bool  retVal = false;

      try {
        m_xmlLinks.Clear();
        while ( xpIterator.MoveNext() ){
          xmlLink = new COCXmlLink();
          m_sysEventTrigger.Attach( xmlLink.SysEventTrigger );
          if ( xmlLink.SetProperties( xpIterator.Current ) ) {
            m_xmlLinks.Add( xmlLink );
          }
        }
        if ( m_xmlLinks.Count > 0 ) {
          m_xmlLinks.Sort();
        }
        retVal = true;
      }
      catch (System.Exception exc)
      {
        m_sysEventTrigger.FireError( this, "GetLinks", m_errFormatter.Message( EF_GET_LINKS_EX, GetFileSpec() ), exc );
      }
      return( retVal );
    }	//method

    // Method to determine if any link positions are outside of the range and, optionally, organize
    // those outside in another link list.
    public bool CheckLinkPositions( double dStartTime, double dStopTime, COCXmlLinks linksOutside )
    {
      bool retVal = true;

      if ( m_xmlLinks != null && m_xmlLinks.Count > 0 ){
        retVal = m_xmlLinks.CheckRange( dStartTime, dStopTime, linksOutside );
      }
      return( retVal );
    }	//method
    public bool CheckLinkPositions( double dStartTime, double dStopTime )
    {
      return( CheckLinkPositions( dStartTime, dStopTime, null ) );
    }	//method

    // Method to determine if any link positions are outside of the range and, optionally, organize
    // those outside in another link list.
    public bool CheckLinkPositions( COCXmlLinks xmlOutOfRange )
    {
      return( CheckLinkPositions( m_dStartTime, m_dStopTime, xmlOutOfRange ) );
    }	//method
    public bool CheckLinkPositions( )
    {
      return( CheckLinkPositions( null ) );
    }	//method

    // Overloaded method to convert the designation to xml for writing to disk.
    public override XmlNode ToXmlNode( XmlDocument xmlDocument, string strName )
    {
      XmlElement	xmlElement = null;
      XmlNode			xmlNode = null;
      bool retVal = false;
      string	strElementName = "";

      if ( strName != null && strName.Length > 0 ) {
        strElementName = strName;
      }
      else {
        strElementName = XML_ELEMENT_DESIGNATION ;
      }
      while ( !retVal )
      {
        if ( ( xmlElement = xmlDocument.CreateElement( strElementName ) ) == null ) break;
        // starts and stops
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_NAME, m_strName ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_MEDIA_ID, m_strMediaID ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_VIDEO_ID, m_strVideoID ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_START_TIME, XmlConvert(m_dStartTime) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_STOP_TIME, XmlConvert(m_dStopTime) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_START_TUNED, XmlConvert(m_bStartTuned) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_STOP_TUNED, XmlConvert(m_bStopTuned) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_FIRST_PGLN, m_lFirstPGLN ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_LAST_PGLN, m_lLastPGLN ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_HAS_TEXT, XmlConvert(m_bHasText) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_SCROLL_TEXT, XmlConvert(m_bScrollText) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_NO_SCENE, XmlConvert(m_bNoScene) ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_HIGHLIGHTER, m_iHighlighter ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_CREATED_BY, m_strCreatedBy ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_CREATED_ON, m_strCreatedOn ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_MODIFIED_BY, m_strModifiedBy ) ) break;
        if ( !AddAttribute( xmlElement, XML_ATTRIBUTE_DESIGNATION_MODIFIED_ON, m_strModifiedOn ) ) break;
        if ( m_depoLines != null && m_depoLines.Count > 0 ){
          foreach (COCXmlDepoLine depoLine in m_depoLines)
          {
            if ( ( xmlNode = depoLine.ToXmlNode( xmlDocument ) ) != null ) {
              xmlElement.AppendChild( xmlNode );
            }
          }
        }
        if ( m_xmlLinks != null && m_xmlLinks.Count > 0 ){
          foreach (COCXmlLink link in m_xmlLinks)
          {
            if ( ( xmlNode = link.ToXmlNode( xmlDocument ) ) != null ) {
              xmlElement.AppendChild( xmlNode );
            }
          }
        }
        retVal = true;
      }
      if ( !retVal ) return null;
      return( xmlElement );
    } //method

    // Method to name designation
    public void SetNameFromExtents( string strSuffix )
    {
      m_strName = "";
      if ( m_depoLines != null && m_depoLines.Count > 0 )
      {
        Name += m_depoLines[0].Page.ToString();
        Name += ":";
        Name += m_depoLines[0].Line.ToString();
        Name += " - ";
        Name += m_depoLines[ m_depoLines.Count - 1 ].Page.ToString();
        Name += ":";
        Name += m_depoLines[ m_depoLines.Count - 1 ].Line.ToString();
      }
      else {
        Name += COCHelper.SecondsToString( m_dStartTime, 0 );
        Name += " - ";
        Name += COCHelper.SecondsToString( m_dStopTime, 0 );
      }
      if ( strSuffix != null && strSuffix.Length > 0 ){
        m_strName = m_strName + " " + strSuffix;
      }
    }

    // Overload to make it convenient to set the deponent and date for designations sent
    // to the video player
    public void SetNameFromExtents( string strDeponent, string strDate )
    {
      string strSuffix = "";
      if ( strDeponent != null && strDeponent.Length > 0 ) {
        strSuffix = strDeponent;
      }
      if ( strDate != null && strDate.Length > 0 ) {
        if ( strSuffix.Length > 0 ) {
          strSuffix += " ";
        }
        strSuffix += strDate;
      }
      SetNameFromExtents( strSuffix );
    }	//method

    // Overload to make it convenient to set the deponent and date for designations sent
    // to the video player
    public void SetNameFromExtents( COCXmlDeposition sourceDeposition )
    {
      string strSuffix = "";
      if ( sourceDeposition != null ) {
        strSuffix = sourceDeposition.GetCaseName();
        if ( strSuffix != null && strSuffix.Length > 0 ) {
          SetNameFromExtents( strSuffix );
        }
        else {
          SetNameFromExtents( "" );
        }
      }
      else {
        SetNameFromExtents( "" );
      }
    }	//method

    // Methods to remove a line from a designation
    public void RemoveLine( long lPGLN )
    {
      int   iIndex = -1;
      if ( m_depoLines != null ) {
        if ( ( iIndex = m_depoLines.Find( lPGLN, true ) ) >= 0 ) {
          m_depoLines.RemoveAt( iIndex );
        }
      }
    }	//method

    // Compare used in insert and replica
    public override int Compare(COCXmlBase O, long lSortOn)
    {
      int		iRetVal = -1;
      COCXmlDesignation xmlDesg = null;

      try {
        xmlDesg = (COCXmlDesignation) O;
        if ( lSortOn == (long) XML_DESIGNATION_SORT_ON_POSITION ) {
          if ( xmlDesg.FirstPGLN == FirstPGLN ) {
            if ( xmlDesg.StartTime == StartTime ) {
              iRetVal = 0;
            }
            else {
              iRetVal = ( xmlDesg.StartTime > StartTime ? -1 : 1 );
            }
          }
          else {
            iRetVal = ( xmlDesg.FirstPGLN > FirstPGLN ? -1 : 1 );
          }
        }
        else {
          if ( xmlDesg.XmlSortOrder == m_iXmlSortOrder ) {
            iRetVal = 0;
          }
          else {
            iRetVal = ( xmlDesg.XmlSortOrder > m_iXmlSortOrder ? -1 : 1 );
          }
        }
      }
      catch
      {
      }
      return( iRetVal );
    } //method

    // Method to fill formatter
    protected override void FillFormatter()
    {
      ArrayList	xmlStrings = null;

      base.FillFormatter();
      if ( m_errFormatter != null ) {
        xmlStrings = m_errFormatter.FormatStrings;
      }
      if ( xmlStrings != null ) {
        xmlStrings.Add( "Exception raised while attempting to open the designation: filename = %1" );
        xmlStrings.Add( "Exception raised while attempting to load the designation: filename = %1" );
        xmlStrings.Add( "%1 does not contain a designation node: path = %2" );
        xmlStrings.Add( "Exception raised while attempting to retrieve the designation transcript text: filename = %1" );
        xmlStrings.Add( "Exception raised while attempting to retrieve the designation links: filename = %1" );
        xmlStrings.Add( "Exception raised while attempting to set the designation properties" );
      }
    } //method

    // publics
    public string Name
    {
      get { return( m_strName ); }
      set { m_strName = value; }
    }
    public string MediaID
    {
      get { return( m_strMediaID ); }
      set { m_strMediaID = value; }
    }
    public string VideoID
    {
      get { return( m_strVideoID ); }
      set { m_strVideoID = value; }
    }
    public COCXmlCase Case
    {
      get { return( m_xmlCase ); }
      set { m_xmlCase = value; }
    }
    public COCXmlDepoLines Transcript
    {
      get { return( m_depoLines ); }
    }
    public COCXmlLinks Links
    {
      get { return( m_xmlLinks ); }
    }
    public long FirstPGLN
    {
      get { return( m_lFirstPGLN ); }
      set { m_lFirstPGLN = value; }
    }
    public long LastPGLN
    {
      get { return( m_lLastPGLN ); }
      set { m_lLastPGLN = value; }
    }
    public double StartTime
    {
      get { return( m_dStartTime ); }
      set { m_dStartTime = value; }
    }
    public double StopTime
    {
      get { return( m_dStopTime ); }
      set { m_dStopTime = value; }
    }
    public bool StartTuned
    {
      get { return( m_bStartTuned ); }
      set { m_bStartTuned = value; }
    }
    public bool StopTuned
    {
      get { return( m_bStopTuned ); }
      set { m_bStopTuned = value; }
    }
    public bool HasText
    {
      get { return( m_bHasText ); }
      set { m_bHasText = value; }
    }
    public bool ScrollText
    {
      get { return( m_bScrollText ); }
      set { m_bScrollText = value; }
    }
    public bool NoScene
    {
      get { return( m_bNoScene ); }
      set { m_bNoScene = value; }
    }
    public string CreatedBy
    {
      get { return( m_strCreatedBy ); }
      set { m_strCreatedBy = value; }
    }
    public string CreatedOn
    {
      get { return( m_strCreatedOn ); }
      set { m_strCreatedOn = value; }
    }
    public string ModifiedBy
    {
      get { return( m_strModifiedBy ); }
      set { m_strModifiedBy = value; }
    }
    public string ModifiedOn
    {
      get { return( m_strModifiedOn ); }
      set { m_strModifiedOn = value; }
    }
    public int Highlighter
    {
      get { return( m_iHighlighter ); }
      set { m_iHighlighter = value; }
    }
    public int XmlSortOrder
    {
      get { return( m_iXmlSortOrder ); }
      set { m_iXmlSortOrder = value; }
    }
    public string VideoFileSpec
    {
      get { return( m_strVideoFileSpec ); }
      set { m_strVideoFileSpec = value; }
    }
  };	// end of class
} // namespace
