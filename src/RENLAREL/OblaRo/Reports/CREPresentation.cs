/*
 * Builds the XML nodes of a report: presentations with their scenes, time rows and exhibits, and
 * deposition transcripts with their lines. Each element class derives from COCXmlBase, and its
 * ToXmlNode creates one element, writes its required attributes, then appends the optional node
 * built by each child collection. Each collection class wraps COCSortedCollection, and its
 * ToXmlNode puts every member's node under one parent element. CREPresentation and CRETranscript
 * wire their child collections to their own m_sysEventTrigger and comparer on construction.
 * CREPresentation takes its deponent and date from the transcript of its single deponent record,
 * and caches that transcript.
 */
using System;
using System.Collections;
using System.Xml;
using ceTe.BelleTor;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Reports
{
	#region CREPresentation class
	//=============================================================
	/// <summary>
	/// Summary description for CREPresentation.
	/// </summary>
	//=============================================================
	public class CREPresentation : COCXmlBase
	{
		/// <summary>
		/// These names set the element and attribute names of every presentation node, so renaming
		/// one changes the produced XML.
		/// </summary>
		const string XML_ELEMENT_PRESENTATION = "Presentation";
		const string XML_ATTRIBUTE_PRESENTATION_MEDIA_ID = "mediaId";
		const string XML_ATTRIBUTE_PRESENTATION_NAME = "name";
		const string XML_ATTRIBUTE_PRESENTATION_DEPONENT = "deponent";
		const string XML_ATTRIBUTE_PRESENTATION_DEPOSITION_DATE = "date";
		const string XML_ATTRIBUTE_PRESENTATION_MAX_LINE_LENGTH = "maxLineLength";

		/// <summary>
		/// Record behind MediaId and Name; while it is null both read as empty strings.
		/// </summary>
		private CCxL1Record m_cxPresentation = null;
		/// <summary>
		/// Deponent records; GetCxTranscript uses them only when exactly one is present.
		/// </summary>
		private CCxL1Records m_cxDeponents = new CCxL1Records();
		/// <summary>
		/// Stored and returned only through Duration; nothing in this class computes it or writes
		/// it to XML.
		/// </summary>
		private double m_dDuration = 0;

		/// <summary>
		/// The three child collections are created once and never replaced, so the event links made
		/// in Constructor hold for the object's lifetime; Clear empties them instead of discarding
		/// them.
		/// </summary>
		private CREScenes m_reScenes = new CREScenes();
		private CRETimes m_reTimes = new CRETimes();
		private CREExhibits m_reExhibits = new CREExhibits();

        /// <summary>
        /// Lazily filled by GetCxTranscript and reset by Clear, so the transcript is looked up
        /// again after a Clear.
        /// </summary>
        private CCxTranscript m_cxTranscript = null;

		/*CONSTRUCTOR*/ public CREPresentation()
		{
			// Both constructors must run this before any other use, so the child collections are
			// wired before anything is added to them.
			Constructor();
		} // END Constructor
		/*CONSTRUCTOR*/ public CREPresentation(CCxL1Record cxPresentation)
		{
			Constructor();
			SetCxPresentation(cxPresentation);
		} // END Constructor

		/// <summary>
		/// Returns -1 for any argument, so no two presentations compare equal and a sort gives them
		/// no defined order.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		} // END Compare

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			// Read once up front, because every read of Deponent goes through the transcript
			// lookup again.
			string strDeponent = Deponent;
			
			// A null or empty name falls back to the default "Presentation" tag.
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_PRESENTATION;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				// The loop body runs once; a break skips the "bComplete = true" step, so bComplete
				// stays false and the method returns null, dropping the partly built element.
				for (; !bComplete; bComplete = true)
				{
					// All five attributes are required: if AddAttribute fails on any of them, the
					// whole presentation node is discarded.
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_MEDIA_ID, MediaId))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_NAME, Name))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_DEPONENT, strDeponent))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_DEPOSITION_DATE, DepositionDate))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_PRESENTATION_MAX_LINE_LENGTH, GetMaxLineLength()))
						break;

					// Child collections are optional: an empty one is left out, and a null child
					// node is skipped without failing the presentation.
					if (m_reScenes != null && m_reScenes.Count > 0)
						if ((xmlNode = m_reScenes.ToXmlNode(xmlDocument, "")) != null)
							xmlElement.AppendChild(xmlNode);

					if (m_reTimes != null && m_reTimes.Count > 0)
						if ((xmlNode = m_reTimes.ToXmlNode(xmlDocument, "")) != null)
							xmlElement.AppendChild(xmlNode);

					if (m_reExhibits != null && m_reExhibits.Count > 0)
						if ((xmlNode = m_reExhibits.ToXmlNode(xmlDocument, "")) != null)
							xmlElement.AppendChild(xmlNode);
				}
			}

			// bComplete is also false when CreateElement returned null, because the loop never
			// ran.
			return bComplete ? xmlElement : null;
		} // END ToXmlNode
		/// <summary>
		/// Empties all child collections and the deponent list, and drops both records; Duration
		/// keeps its value.
		/// </summary>
		public void Clear()
		{
			if (m_reScenes != null)
				m_reScenes.Clear();
			if (m_reTimes != null)
				m_reTimes.Clear();
			if (m_reExhibits != null)
				m_reExhibits.Clear();

            if (m_cxDeponents != null)
                m_cxDeponents.Clear();

			m_cxPresentation = null;
            m_cxTranscript = null;
		} // END Clear
		#region Helper Methods
		public void SetCxPresentation(CCxL1Record cxPresentation)
		{
			m_cxPresentation = cxPresentation;
		} // END SetCxPresentation
		/// <summary>
		/// Returns "" unless a single deponent record yields a transcript.
		/// </summary>
		public string GetDeponent()
		{
			CCxTranscript cxTranscript = null;
			string strValue = "";

            if ((cxTranscript = GetCxTranscript()) != null)
				strValue = cxTranscript.Deponent;
			return strValue;
		} // END GetDeponent
		/// <summary>
		/// Uses the same transcript lookup as GetDeponent, and passes the date through
		/// FormatReportDate so it matches the other dates in the report.
		/// </summary>
		public string GetDepositionDate()
		{
			CCxTranscript cxTranscript = null;
			string strValue = "";

            if ((cxTranscript = GetCxTranscript()) != null)
				strValue = COCReportGenerator.FormatReportDate(cxTranscript.DepositionDate);
			return strValue;
		} // END GetDepositionDate
		/// <summary>
		/// Returns the length of the longest line text across all scenes, falling back to 80.
		/// Example: scenes whose lines are 42 and 67 characters long give 67; no scenes, or scenes
		/// with no lines, give 80.
		/// </summary>
		public int GetMaxLineLength()
		{
			int iLineLength = 0;

			// Any exception during the scan, such as a line whose Text is null, is swallowed; the
			// maximum found so far is kept, or 80 if it is still 0.
			try
			{
				if (m_reScenes != null && m_reScenes.Count > 0)
				{
					foreach (CREScene reScene in m_reScenes)
					{
						if (reScene.Lines != null && reScene.Lines.Count > 0)
							foreach (CRELine reLine in reScene.Lines)
								if (reLine.Text.Length > iLineLength)
									iLineLength = reLine.Text.Length;						
					}
				} // END if()
			} // END try
			catch 
			{}
			
			if (iLineLength <= 0)
				iLineLength = 80;

			return iLineLength;
		} // END GetMaxLineLength
		#endregion Helper Methods
		#region Private/Protected methods
		/// <summary>
		/// Attaches each child collection's SysEventTrigger to this object's trigger and gives each
		/// one its own COCXmlComparer.
		/// </summary>
		private void Constructor()
		{
			m_sysEventTrigger.Attach(m_reScenes.SysEventTrigger);
			m_reScenes.Comparer			= new COCXmlComparer();
			m_reScenes.KeepSorted   	= false;

			// Times, like scenes, keep the order in which they were added.
			m_sysEventTrigger.Attach(m_reTimes.SysEventTrigger);
			m_reTimes.Comparer			= new COCXmlComparer();
			m_reTimes.KeepSorted    	= false;

			m_sysEventTrigger.Attach(m_reExhibits.SysEventTrigger);
			m_reExhibits.Comparer		= new COCXmlComparer();
			// Exhibits are the only child collection kept sorted as items are added.
			m_reExhibits.KeepSorted		= true;

		} // END Constructor
		/// <summary>
		/// Resolves the transcript only when nothing is cached and there is exactly one deponent;
		/// with zero or several deponents it returns null. Once cached, the transcript is kept even
		/// if the deponent list changes, until Clear.
		/// </summary>
		private CCxTranscript GetCxTranscript()
		{
			if (m_cxTranscript == null && 
                m_cxDeponents != null && 
                m_cxDeponents.Count == 1)
			{
                // If this returns null, nothing is cached and the next call tries again.
                m_cxTranscript = m_cxDeponents[0].GetCxTranscript();
			}
			return m_cxTranscript;
		} // END GetCxTranscript
		#endregion Private/Protected methods
		#region Properties
		public CCxL1Record CxPresentation
		{
			get	{return m_cxPresentation;}
			set	{SetCxPresentation(value);}
		} // END CxPresentation
		/// <summary>
		/// There is no setter; callers fill the returned collection in place.
		/// </summary>
		public CCxL1Records CxDeponents
		{
			get	{return m_cxDeponents;}
		} // END CxDeponents
		public CREScenes Scenes
		{
			get {return m_reScenes;}
		} // END Scenes
		public CRETimes Times
		{
			get {return m_reTimes;}
		} // END Times
		public CREExhibits Exhibits
		{
			get {return m_reExhibits;}
		} // END Exhibits
		/// <summary>
		/// Reads through to the presentation record on every access; nothing is copied into this
		/// object.
		/// </summary>
		public string MediaId
		{
			get
			{
				return m_cxPresentation == null ? "" : m_cxPresentation.MediaId;
			}
		} // END MediaId
		public string Name
		{
			get
			{
				return m_cxPresentation == null ? "" : m_cxPresentation.Name;
			}
		} // END Name
		public double Duration
		{
			get	{return m_dDuration;}
			set
            {
                m_dDuration = value;
            }
		} // END Duration
		/// <summary>
		/// Recomputed on every read through GetDeponent and the transcript lookup.
		/// </summary>
		public string Deponent
		{
			get
			{
				return GetDeponent();
			}
		} // END Deponent
		/// <summary>
		/// Formatted by FormatReportDate on every read; "" when no single transcript is found.
		/// </summary>
		public string DepositionDate
		{
			get
			{
				return GetDepositionDate();
			}
		} // END DepositionDate
		#endregion Properties
	} // END CREPresentation class
	#endregion CREPresentation class
	#region CREPresentations class
	//=============================================================
	/// <summary>
	/// Summary description for CREPresentations.
	/// </summary>
	//=============================================================
	public class CREPresentations : COCSortedCollection
	{
		/// <summary>
		/// Default tag name used by ToXmlNode when the caller passes no name.
		/// </summary>
		public const string XML_ELEMENT_PRESENTATIONS = "Presentations";
		/*CONSTRUCTOR*/ public CREPresentations()
		{
			// Members' Compare returns -1, so keeping them sorted would give no defined order;
			// insertion order is used instead.
			KeepSorted = false;
		} // END CREPresentations
		/// <summary>
		/// Returns the item on success and null if base.Add throws, so callers check for null
		/// instead of catching an exception.
		/// </summary>
		public CREPresentation Add(CREPresentation O)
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
		} // END Add
		/// <summary>
		/// Any exception from base.Remove is swallowed, so a failed removal goes unreported.
		/// </summary>
		public void Remove(CREPresentation O)
		{
			try
			{	base.Remove(O);	}
			catch
			{}
		} // END Remove
		public bool Contains(CREPresentation O)
		{
			return base.Contains(O);
		} // END Contains
		public CREPresentation this[int index] {
			// The "as" cast yields null when the item at index is not a CREPresentation.
			get {	return GetAt(index) as CREPresentation;	}
		} // END this
		public int IndexOf(CREPresentation O)
		{	
			return base.IndexOf(O);
		} // END IndexOf
		/// <summary>
		/// bComplete is false only when CreateElement returns null, so an empty collection still
		/// gives an empty element. Members whose node is null are left out rather than failing the
		/// parent.
		/// </summary>
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_PRESENTATIONS;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
					foreach (CREPresentation rePresentation in this)
						if ((xmlNode = rePresentation.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);

			return bComplete ? xmlElement : null;
		} // END ToXmlNode	
	} // END CREPresentations class
	#endregion CREPresentations class

	#region CREScene class
	//=============================================================
	/// <summary>
	/// Summary description for CREScene.
	/// </summary>
	//=============================================================
	public class CREScene : COCXmlBase
	{
		/// <summary>
		/// Tag and attribute names written by CREScene.ToXmlNode.
		/// </summary>
		const string XML_ELEMENT_SCENE = "Scene";
		const string XML_ATTRIBUTE_SCENE_BARCODE = "barcode";
		const string XML_ATTRIBUTE_SCENE_DESIGNATION = "designation";
		const string XML_ATTRIBUTE_SCENE_SOURCE = "source";
		const string XML_ATTRIBUTE_SCENE_DURATION = "duration";
		const string XML_ATTRIBUTE_SCENE_HIGHLIGHTER = "highlighter";

		/// <summary>
		/// Scene record behind Barcode, CxSource and Duration.
		/// </summary>
		private CCxL2Record m_cxScene = null;
		/// <summary>
		/// Stays null until AddLines receives a designation with transcript lines, so callers of
		/// Lines must handle null.
		/// </summary>
		private CRELines m_reLines = null;
		/// <summary>
		/// A value of 0 means no highlighter and leaves the attribute out; SetCxScene resets it to
		/// 0.
		/// </summary>
		private int m_iHighlighter = 0;

		/*CONSTRUCTOR*/ public CREScene()
		{}
		/*CONSTRUCTOR*/ public CREScene(CCxL2Record cxScene)
		{
			SetCxScene(cxScene);
		} // END Constructor
		
		/// <summary>
		/// Returns -1 for any argument, like the other report elements except transcripts.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		} // END Compare

		/// <summary>
		/// Barcode and source are required and abort the node on failure; designation, duration,
		/// highlighter and lines are added only when present, and their AddAttribute results are
		/// not checked.
		/// </summary>
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			string strValue = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_SCENE;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_BARCODE, Barcode))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_SOURCE, GetSource()))
						break;
					// strValue holds the range only for this length test; the range is built a
					// second time as the attribute value.
					if ((strValue = GetDesignatedRange()).Length > 0)
						AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_DESIGNATION, GetDesignatedRange());
					
                    // Duration is -1 when there is no scene record, so the attribute is left out;
                    // SecondsToString gets 0 as its second argument.
                    if (Duration > 0)
						AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_DURATION, COCHelper.SecondsToString(Duration, 0));

					if (Highlighter > 0)
						AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_HIGHLIGHTER, Highlighter);

					if (m_reLines != null && m_reLines.Count > 0)
						if ((xmlNode = m_reLines.ToXmlNode(xmlDocument, "")) != null)
							xmlElement.AppendChild(xmlNode);
				}
			}

			return bComplete ? xmlElement : null;
		} // END ToXmlNode

		/// <summary>
		/// Assigning a scene record resets the highlighter, so set Highlighter after CxScene or it
		/// is lost.
		/// </summary>
		public void SetCxScene(CCxL2Record cxScene)
		{
			m_cxScene = cxScene;
			m_iHighlighter = 0;
		}
		/// <summary>
		/// Replaces the scene's lines with the designation's transcript lines. A null designation
		/// or an empty transcript leaves the existing lines untouched rather than clearing them.
		/// The first call creates the collection and wires its event trigger and comparer.
		/// </summary>
		public void AddLines(COCXmlDesignation xmlDesignation)
		{
			if (xmlDesignation != null && 
				xmlDesignation.Transcript != null && 
				xmlDesignation.Transcript.Count > 0)
			{
				if (m_reLines == null)
				{
					m_reLines = new CRELines();
					m_sysEventTrigger.Attach(m_reLines.SysEventTrigger);
					m_reLines.Comparer			= new COCXmlComparer();
					m_reLines.KeepSorted		= false;
				}
				else
					m_reLines.Clear();

				// One CRELine is built for each transcript line in the designation.
				foreach (COCXmlDepoLine xmlDepoLine in xmlDesignation.Transcript)					
					m_reLines.Add(new CRELine(xmlDepoLine));

				// KeepSorted is false, so the lines are put in order here, once, by the
				// COCXmlComparer set above.
				m_reLines.Sort();
			}
		} // END AddLines
		/// <summary>
		/// For a designation source, builds "first - last" from the limit's page/line values; for a
		/// clip source, builds "start - stop" from its seconds. Any other media type, or a source
		/// with no limit, gives "".
		/// </summary>
		private string GetDesignatedRange()
		{
			string strValue = "";
		
			// Note all scenes are required to have a source but not require a limit for pages or seconds.
			if (CxSource != null)
			{
				if (CxSource.MediaType == EOCMediaTypes.Designation)
				{
					// Both media types are handled as CCxL3Record here, so only level-3 records
					// are expected for them.
					if (((CCxL3Record)CxSource).CxLimit != null)
					{
						strValue = COCHelper.PGLNToString(((CCxL3Record)CxSource).CxLimit.FirstPGLN);
						strValue += " - ";
						strValue +=	COCHelper.PGLNToString (((CCxL3Record)CxSource).CxLimit.LastPGLN);
					}
				} // END if()
				else if (CxSource.MediaType == EOCMediaTypes.Clip)
				{
					if (((CCxL3Record)CxSource).CxLimit != null)
					{
						strValue = COCHelper.SecondsToString(((CCxL3Record)CxSource).CxLimit.Start);
						strValue += " - ";
						strValue +=	COCHelper.SecondsToString(((CCxL3Record)CxSource).CxLimit.Stop);
					}
				} // END else if()
			} // END if()

			return strValue;
		} // END GetDesignatedRange 
		/// <summary>
		/// Starts from the source's barcode, then for clips and designations looks up the parent
		/// level-1 record: a clip uses its MediaId, and a designation uses "deponent date" from the
		/// database deposition, or failing that from the record's transcript. If either lookup step
		/// returns null, the barcode is kept.
		/// </summary>
		private string GetSource()
		{
			COCXmlDeposition xmlDeposition   = null;
			string strValue			 = "";
			CCxL2Record	  cxL2R      = null;
			CCxL1Record		cxL1R      = null;

			if (CxSource != null)
			{
				strValue = CxSource.GetBarcode();

				if (CxSource.MediaType == EOCMediaTypes.Designation || 
					CxSource.MediaType == EOCMediaTypes.Clip)
				{
					if ((cxL2R = ((CCxL3Record)CxSource).CxL2) != null)
					{
						if ((cxL1R = cxL2R.CxL1) != null)
						{
							if (CxSource.MediaType == EOCMediaTypes.Clip)
								strValue = cxL1R.MediaId;
							else
							{
                                // The deposition from the database is tried before the record's
                                // own transcript.
                                if ((xmlDeposition = cxL1R.Database.GetXmlDeposition(cxL1R, false, false)) != null)
								{
									try	
									{	
										// Any exception while formatting is swallowed, and
										// strValue keeps the barcode.
										strValue = string.Format("{0} {1}", 
											xmlDeposition.DeponentName,
											COCReportGenerator.FormatReportDate(xmlDeposition.Date));
									}
									catch
									{}
									xmlDeposition = null;
								} // END if()
								else if (cxL1R.CxTranscript != null)
								{
									try	
									{	
										strValue = string.Format("{0} {1}", 
											cxL1R.CxTranscript.Deponent,
											COCReportGenerator.FormatReportDate(cxL1R.CxTranscript.DepositionDate));
									}
									catch
									{}
								} // END else
							} // END else if()
						} // END if()
					} // END if()
				} // END if()
			} // END if()
			return strValue;
		} // END GetSource
		public CCxL2Record CxScene
		{
			get {return m_cxScene;}
			set {SetCxScene(value);}
		} // END CxScene
		public string Barcode
		{
			get
			{
				// "" without a scene record, which makes the required barcode attribute empty.
				return CxScene == null ? "" : CxScene.GetBarcode();
			}
		} // END Barcode
		public CCxCaseRecord CxSource
		{
			get
			{
				// Sources come only from the scene record; a scene without one has no designation
				// range and its source falls back to "".
				return CxScene == null ? null : CxScene.CxSource;
			} 
		} // END CxSource
		public double Duration
		{
			get
			{
				// -1 marks "no scene record", which ToXmlNode treats as no duration.
				return CxScene == null ? -1 : CxScene.GetDuration();
			}
		} // END Duration
		/// <summary>
		/// Null until the first AddLines call that has transcript lines.
		/// </summary>
		public CRELines Lines
		{
			get {return m_reLines;}
		} // END Lines
		public int Highlighter
		{
			get {return m_iHighlighter;}
			set {m_iHighlighter = value;}
		} // END Highlighter
	} // END CREScene class
	#endregion CREScene class
	#region CREScenes class
	//=============================================================
	/// <summary>
	/// Summary description for CREScenes.
	/// </summary>
	//=============================================================
	public class CREScenes : COCSortedCollection
	{
		/// <summary>
		/// Default tag name used by ToXmlNode when the caller passes no name.
		/// </summary>
		public const string XML_ELEMENT_SCENES = "Scenes";
		/*CONSTRUCTOR*/ public CREScenes()
		{
			// Scenes keep the order in which they were added; CREScene.Compare could not order
			// them.
			KeepSorted = false;
		} // END CREScenes
		/// <summary>
		/// Returns null instead of throwing when base.Add fails.
		/// </summary>
		public CREScene Add(CREScene O)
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
		} // END Add
		/// <summary>
		/// Any exception from base.Remove is swallowed.
		/// </summary>
		public void Remove(CREScene O)
		{
			try
			{	base.Remove(O);	}
			catch
			{}
		} // END Remove
		public bool Contains(CREScene O)
		{
			return base.Contains(O);
		} // END Contains
		public CREScene this[int index] {
			// The "as" cast yields null when the item at index is not a CREScene.
			get {	return GetAt(index) as CREScene;	}
		} // END this
		public int IndexOf(CREScene O)
		{	
			return base.IndexOf(O);
		} // END IndexOf
		/// <summary>
		/// An empty collection still gives an empty Scenes element; a scene whose node is null, for
		/// example because its barcode or source attribute failed, is left out.
		/// </summary>
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_SCENES;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
					foreach (CREScene reScene in this)
						if ((xmlNode = reScene.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);

			return bComplete ? xmlElement : null;
		} // END ToXmlNode
	} // END CREScenes class
	#endregion CREScenes class

	#region CRETime class
	//=============================================================
	/// <summary>
	/// Summary description for CRETime.
	/// </summary>
	//=============================================================
	public class CRETime : COCXmlBase
	{
		/// <summary>
		/// This class also writes "highlighter", the same attribute name CREScene uses.
		/// </summary>
		const string XML_ELEMENT_TIME = "Time";
		const string XML_ATTRIBUTE_TIME_LABEL = "label";
		const string XML_ATTRIBUTE_TIME_DURATION = "duration";
		const string XML_ATTRIBUTE_SCENE_HIGHLIGHTER = "highlighter";

		int	  m_iHighlighter = 0;
		string m_strLabel    = "";
		/// <summary>
		/// Duration is kept as an already formatted string and written as given; nothing here
		/// converts it.
		/// </summary>
		string m_strDuration = "";

		/*CONSTRUCTOR*/ public CRETime()
		{
		} // END Constructor
		/*CONSTRUCTOR*/ public CRETime(string strLabel, string strDuration, int iHighlighter)
		{
			// Values are stored as given, with no checks; a highlighter of 0 or less is never
			// written.
			m_strLabel		= strLabel;
			m_strDuration	= strDuration;
			m_iHighlighter	= iHighlighter;
		} // END Constructor

		/// <summary>
		/// Returns -1 for any argument, so CRETimes keeps insertion order.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		} // END Compare

		/// <summary>
		/// Label and duration are required; if either AddAttribute fails the node is discarded. The
		/// highlighter is optional and its result is not checked.
		/// </summary>
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			bool bComplete = false;
			string strTagName = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_TIME;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TIME_LABEL, Label))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TIME_DURATION, Duration))
						break;

					if (Highlighter > 0)
						AddAttribute(xmlElement, XML_ATTRIBUTE_SCENE_HIGHLIGHTER, Highlighter);
				} // END for()
			} // END if()

			return bComplete ? xmlElement : null;
		} // END ToXmlNode

		public string Label
		{
			get {return m_strLabel;}
			set {m_strLabel = value;}
		} // END Label
		public string Duration
		{
			get {return m_strDuration;}
			set {m_strDuration = value;}
		} // END Duration
		public int Highlighter
		{
			get {return m_iHighlighter;}
			set {m_iHighlighter = value;}
		} // END Highlighter
	} // END CRETime class
	#endregion CRETime class
	#region CRETimes class
	//=============================================================
	/// <summary>
	/// Summary description for CRETimes.
	/// </summary>
	//=============================================================
	public class CRETimes : COCSortedCollection
	{
		/// <summary>
		/// Default tag name used by ToXmlNode when the caller passes no name.
		/// </summary>
		public const string XML_ELEMENT_TIMES = "Times";
		const string XML_ATTRIBUTE_TIMES_TITLE = "title";
		
		/// <summary>
		/// Written as the "title" attribute of the Times element; it starts as "".
		/// </summary>
		private string m_strTitle = "";
		/*CONSTRUCTOR*/ public CRETimes()
		{
			// Times keep the order in which they were added.
			KeepSorted = false;
		} // END CRETimes
		/// <summary>
		/// Returns null instead of throwing when base.Add fails.
		/// </summary>
		public CRETime Add(CRETime O)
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
		} // END Add
		/// <summary>
		/// Any exception from base.Remove is swallowed.
		/// </summary>
		public void Remove(CRETime O)
		{
			try
			{	base.Remove(O);	}
			catch
			{}
		} // END Remove
		public bool Contains(CRETime O)
		{
			return base.Contains(O);
		} // END Contains
		public CRETime this[int index] {
			// The "as" cast yields null when the item at index is not a CRETime.
			get {	return GetAt(index) as CRETime;	}
		} // END this
		public int IndexOf(CRETime O)
		{	
			return base.IndexOf(O);
		} // END IndexOf
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			// CRETimes derives from COCSortedCollection, not COCXmlBase, so a spare COCXmlBase is
			// created only to reach AddAttribute.
			COCXmlBase xmlBase = new COCXmlBase();
			
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_TIMES;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
				{
					// The title is required: if it fails, the method returns null without writing
					// any time rows.
					if (!xmlBase.AddAttribute(xmlElement, XML_ATTRIBUTE_TIMES_TITLE, Title))
						break;

					foreach (CRETime reTime in this)
						if ((xmlNode = reTime.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);
				}
			return bComplete ? xmlElement : null;
		} // END ToXmlNode
		public string Title
		{
			get {return m_strTitle;}
			set {m_strTitle = value;}
		} // END Title	
	} // END CRETimes class
	#endregion CRETimes class

	#region CRETranscript class
	//=============================================================
	/// <summary>
	/// Summary description for CRETranscript.
	/// </summary>
	//=============================================================
	public class CRETranscript : COCXmlBase
	{
		/// <summary>
		/// Tag and attribute names written by CRETranscript.ToXmlNode.
		/// </summary>
		const string XML_ELEMENT_TRANSCRIPT = "Transcript";
		const string XML_ATTRIBUTE_TRANSCRIPT_NAME			  = "name";
		const string XML_ATTRIBUTE_TRANSCRIPT_DATE			  = "date";
		const string XML_ATTRIBUTE_TRANSCRIPT_LINES_PER_PAGE    = "linesPerPage";
		const string XML_ATTRIBUTE_TRANSCRIPT_MAX_LINE_LENGTH   = "maxLineLength";
		/// <summary>
		/// Source of the deponent names, date, lines per page and line text; null makes those read
		/// as "" or 0.
		/// </summary>
		private COCXmlDeposition m_xmlDeposition = null;
		/// <summary>
		/// Longest line text length, recomputed only by SetXmlDeposition.
		/// </summary>
		private int m_iMaxLineLength = 0;
		private CRELines m_reLines = new CRELines();
		/*CONSTRUCTOR*/ public CRETranscript()
		{
			// The wiring is repeated in both constructors; in the second it has to come before
			// SetXmlDeposition, which fills m_reLines.
			m_sysEventTrigger.Attach(m_reLines.SysEventTrigger);
			m_reLines.Comparer			= new COCXmlComparer();
			m_reLines.KeepSorted		= false;
		} // END CRETranscript
		/*CONSTRUCTOR*/ public CRETranscript(COCXmlDeposition xmlDeposition)
		{
			m_sysEventTrigger.Attach(m_reLines.SysEventTrigger);
			m_reLines.Comparer			= new COCXmlComparer();
			m_reLines.KeepSorted		= false;
			SetXmlDeposition(xmlDeposition);
		} // END CRETranscript

		/// <summary>
		/// Orders transcripts by the date each one formats: both strings are parsed to DateTime and
		/// compared, giving 0, -1 or 1. If either fails to parse, the code falls through to the
		/// string comparison below.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			try
			{
				DateTime reFirst = Convert.ToDateTime(Date);
				DateTime reSecond = Convert.ToDateTime(((CRETranscript)xmlBase).Date);

				if (reFirst == reSecond)
					return 0;
				else
					return reFirst < reSecond ? -1 : 1;
			}
			catch
			{}
			// So Convert failed that means that Date was not properly formatted mm/dd/yyyy.  
			// Why not so then a string compare
			return Date.CompareTo(((CRETranscript)xmlBase).Date);
		} // END Compare

		/// <summary>
		/// All four attributes are required, and a failure on any of them discards the node; the
		/// lines child is optional.
		/// </summary>
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_TRANSCRIPT;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TRANSCRIPT_NAME, DeponentName))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TRANSCRIPT_DATE, Date))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TRANSCRIPT_LINES_PER_PAGE, LinesPerPage))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_TRANSCRIPT_MAX_LINE_LENGTH, MaxLineLength))
						break;

					if (m_reLines != null && m_reLines.Count > 0)
						if ((xmlNode = m_reLines.ToXmlNode(xmlDocument, "")) != null)
							xmlElement.AppendChild(xmlNode);
				}
			}

			return bComplete ? xmlElement : null;
		} // END ToXmlNode
		#region Helper Methods
		/// <summary>
		/// Resets the lines and maximum length, then rebuilds both from the deposition's
		/// transcript. Example: line texts of 10, 55 and 30 characters give MaxLineLength 55. A
		/// null deposition or transcript leaves no lines and a maximum of 0, with no 80 fallback as
		/// in CREPresentation.
		/// </summary>
		public void SetXmlDeposition(COCXmlDeposition xmlDeposition)
		{
			m_xmlDeposition = xmlDeposition;
			if (m_reLines != null)
			{
				m_reLines.Clear();
				m_iMaxLineLength = 0;

				if (m_xmlDeposition != null && m_xmlDeposition.Transcript != null)
				{
					foreach (COCXmlDepoLine xmlDepoLine in m_xmlDeposition.Transcript)
					{
						// Lines are added in transcript order and not sorted afterwards.
						m_reLines.Add(new CRELine(xmlDepoLine));
						if (xmlDepoLine.Text.Length > m_iMaxLineLength)
							m_iMaxLineLength = xmlDepoLine.Text.Length;
					}
				}
			} // END if()
		} // END SetXmlDeposition
		#endregion Helper Methods
		#region Properties
		public COCXmlDeposition XmlDeposition
		{
			get
			{
				return m_xmlDeposition;
			}
			set
			{
				SetXmlDeposition(value);
			}
		} // END XmlDeposition
		public CRELines Lines
		{
			get
			{
				return m_reLines;
			}
		} // END Lines
		/// <summary>
		/// Lines added directly through Lines do not update this value; only SetXmlDeposition does.
		/// </summary>
		public int MaxLineLength
		{
			get
			{
				return m_iMaxLineLength;
			}
		} // END MaxLineLength
		public string DeponentName
		{
			get
			{
				return m_xmlDeposition == null ? "" : m_xmlDeposition.DeponentName;
			}
		} // END DeponentName
		public string DeponentFirstName
		{
			get
			{
				return m_xmlDeposition == null ? "" : m_xmlDeposition.DeponentFirstName;
			}
		} // END DeponentFirstName
		public string DeponentLastName
		{
			get
			{
				return m_xmlDeposition == null ? "" : m_xmlDeposition.DeponentLastName;
			}
		} // END DeponentLastName
		public string Date
		{
			get
			{
				// Formatted through FormatReportDate; Compare parses this formatted string, not
				// the raw deposition date.
				return m_xmlDeposition == null ? "" : COCReportGenerator.FormatReportDate(m_xmlDeposition.Date);
			}
		} // END Date
		public int LinesPerPage
		{
			get
			{
				// 0 when there is no deposition.
				return m_xmlDeposition == null ? 0 : m_xmlDeposition.LinesPerPage;
			}
		} // END LinesPerPage
		#endregion Properties
	} // END CRETranscript class
	#endregion CRETranscript class
	#region CRETranscripts class
	//=============================================================
	/// <summary>
	/// Summary description for CRETranscripts.
	/// </summary>
	//=============================================================
	public class CRETranscripts : COCSortedCollection
	{
		/// <summary>
		/// Default tag name used by ToXmlNode when the caller passes no name.
		/// </summary>
		public const string XML_ELEMENT_TRANSCRIPTS = "Transcripts";
		/*CONSTRUCTOR*/ public CRETranscripts()
		{
			// CRETranscript.Compare orders by date, but the collection keeps insertion order
			// unless it is sorted explicitly.
			KeepSorted = false;
		} // END CRETranscripts
		/// <summary>
		/// Returns null instead of throwing when base.Add fails.
		/// </summary>
		public CRETranscript Add(CRETranscript O)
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
		} // END Add
		/// <summary>
		/// Any exception from base.Remove is swallowed.
		/// </summary>
		public void Remove(CRETranscript O)
		{
			try
			{	base.Remove(O);	}
			catch
			{}
		} // END Remove
		public bool Contains(CRETranscript O)
		{
			return base.Contains(O);
		} // END Contains
		public CRETranscript this[int index] {
			// The "as" cast yields null when the item at index is not a CRETranscript.
			get {	return GetAt(index) as CRETranscript;	}
		} // END this
		public int IndexOf(CRETranscript O)
		{	
			return base.IndexOf(O);
		} // END IndexOf
		/// <summary>
		/// Writes members in their current collection order; an empty collection still gives an
		/// empty Transcripts element, and a transcript whose node is null is left out.
		/// </summary>
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			
			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_TRANSCRIPTS;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
					foreach (CRETranscript reTranscript in this)
						if ((xmlNode = reTranscript.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);

			return bComplete ? xmlElement : null;
		} // END ToXmlNode
		
	} // END CRETranscripts class
	#endregion CRETranscripts class
} // END namespace RENLAREL.OblaRo.Reports
