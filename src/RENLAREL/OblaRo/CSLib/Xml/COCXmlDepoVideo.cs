/*
 * Holds one video of a deposition: its ID, file name, start and stop times with their tuned flags,
 * a first and last PGLN range, and the video's own transcript lines. SetProperties fills the
 * header from a node's attributes. GetTranscript then loads the lines whose videoID attribute
 * equals this ID and sorts them once. ToXmlNode writes the same attributes back and appends each
 * line as a child element. COCXmlDepoVideos is an unsorted list of videos with a case-insensitive
 * lookup by ID.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlDepoVideo : COCXmlBase
	{
		public const string XML_ELEMENT_DEPO_VIDEO = "depoVideo";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_ID = "ID";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_FILENAME = "filename";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_START_TIME = "startTime";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME = "stopTime";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_FIRST_PGLN = "firstPGLN";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_LAST_PGLN = "lastPGLN";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_START_TIME_TUNED = "startTuned";
		public const string XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME_TUNED = "stopTuned";

		protected double m_dStopTime = 0;
		protected bool m_bStartTuned = false;
		protected bool m_bStopTuned = false;
		protected double m_dStartTime = 0;
		protected COCXmlDepoLines m_depoLines = new COCXmlDepoLines();
		/// <summary>
		/// GetTranscript inserts this value into its XPath filter, so it must match the videoID
		/// attribute of this video's depoLine elements.
		/// </summary>
		protected string m_strID = "0";
		protected string m_strFilename = "";
		/// <summary>
		/// A value of -1 means the video has no PGLN range; Compare and ToString test for a
		/// negative FirstPGLN to detect that.
		/// </summary>
		protected long m_lFirstPGLN = -1;
		protected long m_lLastPGLN = -1;

		public COCXmlDepoVideo()
		{
			// The comparer passes each pair of lines to their own Compare, and KeepSorted false
			// leaves the order to the explicit Sort in GetTranscript.
			m_depoLines.Comparer = new COCXmlComparer();
			m_depoLines.KeepSorted = false;
		}

		public COCXmlDepoVideo(COCXmlDepoVideo O)
		{
			m_depoLines.Comparer = new COCXmlComparer();
			m_depoLines.KeepSorted = false;
			// The check matters because Copy reads O.ID straight away and would throw on null.
			if( O != null ) Copy(O);
		}

		public void Copy(COCXmlDepoVideo O)
		{
			Copy(O, true);
		}

		/// <summary>
		/// Passing false for bTranscript leaves the transcript empty, because it is cleared before
		/// any refill; copied lines are new objects made by the line copy constructor.
		/// </summary>
		public void Copy(COCXmlDepoVideo O, bool bTranscript)
		{
			base.Copy(O);

			ID = O.ID;
			m_strFilename = O.m_strFilename;
			m_lFirstPGLN = O.m_lFirstPGLN;
			m_lLastPGLN = O.m_lLastPGLN;

			m_dStartTime = O.m_dStartTime;
			m_bStartTuned = O.m_bStartTuned;
			m_dStopTime = O.m_dStopTime;
			m_bStopTuned = O.m_bStopTuned;

			m_depoLines.Clear();
			if( bTranscript && O.Transcript != null )
			{
				foreach( COCXmlDepoLine oLine in O.Transcript )
				{
					m_depoLines.Add(new COCXmlDepoLine(oLine));
				}
			}
		}

		public void Clear()
		{
			m_depoLines.Clear();
		}

		/// <summary>
		/// Compare with another file and tell which one
		/// comes first.
		/// </summary>
		/// <param name="O">File to compare.</param>
		/// <returns>-1 if this file comes first. 0 if files equal. 1 otherwise.</returns>
		public override int Compare(COCXmlBase O, long lSortOn)
		{
			// lSortOn is ignored, and the result starts at -1. Videos with first PGLNs 10 and 20
			// give -1, 20 and 10 give 1, and 10 and -1 give 1. A negative first PGLN against a
			// non-negative one gives -1, and two negatives give 0. A failed cast is swallowed and
			// also gives -1.
			int iRetVal = -1;

			try
			{
				// Sort by PGLN
				if( FirstPGLN >= 0 )
				{
					if( FirstPGLN == ((COCXmlDepoVideo)O).FirstPGLN ) iRetVal = 0;
					else if( FirstPGLN > ((COCXmlDepoVideo)O).FirstPGLN ) iRetVal = 1;
				}
				else if( ((COCXmlDepoVideo)O).FirstPGLN < 0 ) iRetVal = 0;
			}
			catch
			{
			}
			return iRetVal;
		}

		public bool SetProperties(System.Xml.XmlNode xmlNode)
		{
			XPathNavigator xpCurrent;

			try
			{
				// A null node throws inside the try, so it is reported and false is returned.
				if( (xpCurrent = xmlNode.CreateNavigator()) != null )
				{
					return SetProperties(xpCurrent);
				}
				return false;
			}
			catch( Exception oEx )
			{
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting properties from XML node", oEx);
				return false;
			}
		}

		/// <summary>
		/// Only non-empty attributes are applied, so missing ones keep the earlier values. Times
		/// parse with the invariant culture, so "12.5" means twelve and a half seconds. A bad
		/// number throws after the earlier attributes are already set, and the method returns
		/// false.
		/// </summary>
		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string czAttr;

			try
			{
				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_ID, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_strID = czAttr;
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_FILENAME, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_strFilename = czAttr;
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_START_TIME, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_dStartTime = Convert.ToDouble(czAttr, System.Globalization.CultureInfo.InvariantCulture);
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_dStopTime = Convert.ToDouble(czAttr, System.Globalization.CultureInfo.InvariantCulture);
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_FIRST_PGLN, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_lFirstPGLN = Convert.ToInt64(czAttr);
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_LAST_PGLN, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_lLastPGLN = Convert.ToInt64(czAttr);
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_START_TIME_TUNED, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_bStartTuned = AsBool(czAttr);
				}

				czAttr = xpNavigator.GetAttribute(XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME_TUNED, "");
				if( czAttr != null && czAttr.Length > 0 )
				{
					m_bStopTuned = AsBool(czAttr);
				}
				return true;
			}
			catch( Exception oEx )
			{
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting properties from navigator", oEx);
				return false;
			}
		}

		public bool GetTranscript(XPathDocument xpDocument, string strParentPath)
		{
			XPathNodeIterator xpIterator;
			XPathNavigator xpNavigator;
			string strExpression = "";

			try
			{
				m_depoLines.Clear();

				// Path is top of program path
				if( strParentPath != null && strParentPath.Length > 0 )
				{
					// With parent "oblaRo/deposition" and ID "7" this gives
					// oblaRo/deposition/depoVideo/depoLine[@videoID="7"]. It matches lines under
					// any depoVideo element that carry this ID, not only the lines under this
					// video's own element.
					strExpression = string.Format("{0}/{1}/{2}[@{3}=\"{4}\"]",
						strParentPath, XML_ELEMENT_DEPO_VIDEO,
						"depoLine",
						"videoID",
						m_strID);
				}

				// Assume we are the root element
				else
				{
					// Builds the same path from the default root and deposition element names.
					strExpression = string.Format("{0}/{1}/{2}/{3}[@{4}=\"{5}\"]",
						"oblaRo", "deposition",
						XML_ELEMENT_DEPO_VIDEO,
						"depoLine",
						"videoID",
						m_strID);
				}

				// Create the navigator and query it for the specific nodes
				if( (xpNavigator = xpDocument.CreateNavigator()) == null )
				{
					return false;
				}
				if( (xpIterator = xpNavigator.Select(strExpression)) == null )
				{
					return false;
				}
				return GetTranscript(xpIterator);
			}
			catch( Exception oEx )
			{
				m_sysEventTrigger.FireError(this, "GetTranscript", "Exception raised while retrieving XML transcript", oEx);
				return false;
			}
		}

		public bool GetTranscript(XPathNodeIterator xpIterator)
		{
			COCXmlDepoLine depoLine = null;

			try
			{
				// Each line's trigger is attached before it parses, so parse errors are reported;
				// lines whose SetProperties fails are skipped.
				m_depoLines.Clear();
				while( xpIterator.MoveNext() )
				{
					depoLine = new COCXmlDepoLine();
					m_sysEventTrigger.Attach(depoLine.SysEventTrigger);
					if( depoLine.SetProperties(xpIterator.Current) )
					{
						m_depoLines.Add(depoLine);
					}
				}
				// The collection does not sort on insert, so the lines are ordered once here after
				// all of them are added.
				m_depoLines.Sort();
				return true;
			}
			catch( Exception oEx )
			{
				m_sysEventTrigger.FireError(this, "GetTranscript", "Exception raised while retrieving XML transcript", oEx);
				return false;
			}
		}

		public override string ToString()
		{
			string strDesc = "";

			// Gives, for example, "a.mpg 100 - 125", or the start and stop times formatted by
			// SecondsToString when FirstPGLN is negative.
			if( Filename.Length > 0 ) strDesc = Filename + " ";
			if( FirstPGLN >= 0 ) strDesc += FirstPGLN.ToString() + " - " + LastPGLN.ToString();
			else strDesc += COCHelper.SecondsToString(StartTime) + " - " + COCHelper.SecondsToString(StopTime);

			return strDesc;
		}

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlDepoVideo = null;
			XmlNode xmlNode;
			bool bRetVal = false;
			string strElementName = "";

			if( strName != null && strName.Length > 0 ) strElementName = strName;
			else strElementName = XML_ELEMENT_DEPO_VIDEO;

			if( (xmlDepoVideo = xmlDocument.CreateElement(strElementName)) != null )
			{
				// The loop runs once and acts as a block that break can leave. AddAttribute
				// returns false for a null value, so a null ID or Filename makes the method return
				// null.
				for( ;; )
				{
					// ID
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_ID, ID) ) break;

					// Filename
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_FILENAME, Filename) ) break;

					// Start time
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_START_TIME, XmlConvert(StartTime)) ) break;

					// Stop time
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME, XmlConvert(StopTime)) ) break;

					// First PGLN
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_FIRST_PGLN, (object)FirstPGLN) ) break;

					// Last PGLN
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_LAST_PGLN, (object)LastPGLN) ) break;

					// Start time tuned
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_START_TIME_TUNED, XmlConvert(StartTuned)) ) break;

					// Stop time tuned
					if( !AddAttribute(xmlDepoVideo, XML_ATTRIBUTE_DEPO_VIDEO_STOP_TIME_TUNED, XmlConvert(StopTuned)) ) break;

					// Transcript
					if( m_depoLines != null && m_depoLines.Count > 0 )
					{
						// A line whose ToXmlNode returns null is left out, and the video element
						// is still returned.
						foreach( COCXmlDepoLine O in m_depoLines )
						{
							if( (xmlNode = O.ToXmlNode(xmlDocument)) != null )
							{
								xmlDepoVideo.AppendChild(xmlNode);
							}
						}
					}
					bRetVal = true; break;
				}
			}
			if( !bRetVal ) return null;
			return xmlDepoVideo;
		}

		public string ID
		{
			get{ return m_strID; }
			set{ m_strID = value; }
		}

		public string Filename
		{
			get{ return m_strFilename; }
			set{ m_strFilename = value; }
		}

		public COCXmlDepoLines Transcript
		{
			get{ return m_depoLines; }
		}

		public long FirstPGLN
		{
			get{ return m_lFirstPGLN; }
			set{ m_lFirstPGLN = value; }
		}

		public long LastPGLN
		{
			get{ return m_lLastPGLN; }
			set{ m_lLastPGLN = value; }
		}

		public double StartTime
		{
			get{ return m_dStartTime; }
			set{ m_dStartTime = value; }
		}

		public double StopTime
		{
			get{ return m_dStopTime; }
			set{ m_dStopTime = value; }
		}

		public bool StartTuned
		{
			get{ return m_bStartTuned; }
			set{ m_bStartTuned = value; }
		}

		public bool StopTuned
		{
			get{ return m_bStopTuned; }
			set{ m_bStopTuned = value; }
		}
	}

	public class COCXmlDepoVideos : COCSortedCollection
	{
		/// <summary>
		/// No comparer is set here, so this list keeps the order in which videos were added.
		/// </summary>
		public COCXmlDepoVideos()
		{
			// No sorted list
			KeepSorted = false;
		}

		/// <summary>
		/// Returns null when the base Add throws, so callers can detect a failed add.
		/// </summary>
		public COCXmlDepoVideo Add(COCXmlDepoVideo O)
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

		public void Remove(COCXmlDepoVideo O)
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
		/// Emptying each video's transcript first also affects any other holder of those same video
		/// objects.
		/// </summary>
		public override void Clear()
		{
			foreach( COCXmlDepoVideo O in this ) O.Clear();
			base.Clear();
		}

		public bool Contains(COCXmlDepoVideo O)
		{
			return base.Contains(O);
		}

		/// <summary>
		/// The as cast returns null for an entry that is not a COCXmlDepoVideo.
		/// </summary>
		public new COCXmlDepoVideo this [int index]
		{
			get{ return GetAt(index) as COCXmlDepoVideo; }
		}

		public COCXmlDepoVideo this [string strID]
		{
			get{ return Find(strID); }
		}

		public int IndexOf(COCXmlDepoVideo O)
		{
			return base.IndexOf(O);
		}

		/// <summary>
		/// The string indexer uses this lookup, so its ID match ignores case and it returns the
		/// first match, or null when none matches.
		/// </summary>
		public COCXmlDepoVideo Find(string strID)
		{
			foreach( COCXmlDepoVideo O in this )
			{
				if( String.Compare(O.ID, strID, true) == 0 ) return O;
			}
			return null;
		}
	}
}
