/*
 * A third-level case record: a treatment, a designation of a transcript video or a clip of a
 * recording, under an L2 record. Its L4 links are loaded into CxL4Records on Fill, and its
 * extents (start and stop times, page:line range, tuning, highlighter) live in its limit record,
 * CxLimit, which the time and page:line properties read and write. The flags hold the scroll
 * text, split-screen and no-scene switches (EOCL3Flags). A split-screen treatment names its
 * partner by dotted id in SplitScreenId. Designations and clips keep an XML designation file,
 * which SetAttributes fills from the record and SetProperties reads back.
 */
using System;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Database
{
	public class CCxL3Record : CCxCaseRecord
	{
		#region Protected member variables

		/// <summary>
		/// AutoId of the parent L2, copied by the L2 constructor; it is kept even when m_cxL2Record
		/// is null.
		/// </summary>
		protected long m_lL2Id;
		protected string m_strFilename = "";
		protected string m_strSourceId = "";
		protected string m_strSplitScreenId = "";
		protected EOCMediaTypes m_eSourceType;
		protected CCxL2Record m_cxL2Record;
		/// <summary>
		/// Cached partner, cleared whenever SplitScreenId changes and looked up again on the next
		/// CxSplitScreen read.
		/// </summary>
		protected CCxL3Record m_cxSplitScreen;
		private CCxL4Records m_cxL4Records = new CCxL4Records();
		/// <summary>
		/// Null until CreateCxLimits builds it on first need, and set back to null when that
		/// creation throws.
		/// </summary>
		private CCxLimits m_cxLimits;

		#endregion

		#region Constructor / destructor

		public CCxL3Record()
		{
			// The back-link is set at construction, so the L4 collection knows its owning L3
			// before any Fill or Add.
			m_cxL4Records.CxL3 = this;
		}

		public CCxL3Record(CCxL2Record cxL2Record) : this()
		{
			// Assigns and tests in one step; a null parent leaves L2Id at zero.
			if ((m_cxL2Record = cxL2Record) != null)
			{
				m_lL2Id = cxL2Record.AutoId;
			}
		}

		#endregion

		#region Public member methods

		public override bool Fill()
		{
			bool bResult = false;

			if (m_cxL4Records != null)
			{
				if (Collection != null)
				{
					// The children take their database from this record's collection, so they read
					// the same database as this record.
					m_cxL4Records.Database = Collection.Database;
				}

				// Cleared first so the list holds only what this Fill loads.
				m_cxL4Records.Clear();

				if ((bResult = m_cxL4Records.Fill()) == true)
				{
					// The stored child count is corrected only when it differs from the loaded
					// count. For example, a stored 3 with 2 links loaded writes 2 back through the
					// collection. With no collection the count is left as it was.
					if (ChildCount != m_cxL4Records.Count && Collection != null)
					{
						ChildCount = m_cxL4Records.Count;
						Collection.Update(this);
					}
				}
			}

			return bResult;
		}

		public bool Add(CCxLimit cxLimit)
		{
			if (m_cxLimits == null)
			{
				CreateCxLimits();
			}

			// Limits are created on demand. The result is false when creation failed or when the
			// limits collection returned null for the add.
			return (m_cxLimits != null ? (m_cxLimits.Add(cxLimit) != null ? true : false) : false);
		}

		public bool Add(CCxL4Record cxL4Record)
		{
			if (m_cxL4Records != null)
			{
				if (m_baseCollection != null)
				{
					m_cxL4Records.Database = (COCCaseDatabase)m_baseCollection.Database;
				}

				// The back-link and parent id are set before the add, so the link is stored under
				// this record's AutoId.
				cxL4Record.CxL3 = this;
				cxL4Record.L3Id = AutoId;
				return (m_cxL4Records.Add(cxL4Record) != null ? true : false);
			}

			return false;
		}

		public bool Update(CCxL4Record cxL4Record)
		{
			if (m_cxL4Records != null)
			{
				if (m_baseCollection != null)
				{
					m_cxL4Records.Database = (COCCaseDatabase)m_baseCollection.Database;
				}

				cxL4Record.L3Id = AutoId;
				return m_cxL4Records.Update(cxL4Record);
			}
			return false;
		}

		public bool Delete(CCxL4Record cxL4Record)
		{
			int iIndex = -1;

			if (m_cxL4Records == null)
			{
				return false;
			}

			// The index is taken before the delete so the renumbering below can start at the gap.
			if ((iIndex = m_cxL4Records.IndexOf(cxL4Record)) < 0)
			{
				return false;
			}

			if (Collection != null)
			{
				m_cxL4Records.Database = Collection.Database;
			}

			if (m_cxL4Records.Delete(cxL4Record) == true)
			{
				// Each later link's DisplayOrder is set to its 1-based position and saved. For
				// example, deleting the second of four links renumbers the old third and fourth to
				// 2 and 3.
				for (int i = iIndex; i < m_cxL4Records.Count; i++)
				{
					m_cxL4Records[i].DisplayOrder = i + 1;
					m_cxL4Records.Update(m_cxL4Records[i]);
				}

				if (Collection != null)
				{
					// The child count is saved only when this record belongs to a collection.
					ChildCount = m_cxL4Records.Count;
					Collection.Update(this);
				}

				return true;
			}

			return false;
		}

		public override bool Delete(CCxCaseRecord cxChild)
		{
			// The children of an L3 are its L4 links, so the child is cast to CCxL4Record; a child
			// of another type would throw InvalidCastException.
			return Delete((CCxL4Record)cxChild);
		}

		public override EOCDataTypes GetDataType()
		{
			return EOCDataTypes.Media;
		}

		public override EOCMediaLevels GetMediaLevel()
		{
			return EOCMediaLevels.L3;
		}

		public override CCxCaseRecords GetCxChildren()
		{
			return m_cxL4Records;
		}

		public override CCxCaseRecord GetParent()
		{
			return m_cxL2Record;
		}

		public override string GetMediaId()
		{
			if (CxL2 != null)
			{
				return CxL2.GetMediaId();
			}
			return "";
		}

		/// <summary>
		/// The transcript L1 that a designation was made from.
		/// </summary>
		public CCxL1Record GetCxDeposition()
		{
			if (MediaType == EOCMediaTypes.Designation && CxL2 != null)
			{
				return CxL2.CxL1;
			}
			return null;
		}

		public override double GetDuration()
		{
			// Stop minus Start, so a limit from 12.5 to 20 gives 7.5. The result is -1 when there
			// is no limit or Stop is below Start, as with an unbounded clip whose negative Stop
			// falls below a non-negative Start.
			if (GetCxLimit() != null && GetCxLimit().Stop >= GetCxLimit().Start)
			{
				return GetCxLimit().Stop - GetCxLimit().Start;
			}
			return -1;
		}

		public CCxLimit GetCxLimit()
		{
			// The first call creates, opens and fills the limits, and later calls reuse them. Only
			// the first limit serves as this record's extents.
			if (m_cxLimits == null)
			{
				if (CreateCxLimits() == false)
				{
					// With no limit, the properties below return -1 or false and their setters do
					// nothing.
					return null;
				}
				m_cxLimits.Fill();
			}
			if (m_cxLimits.Count > 0)
			{
				return m_cxLimits[0];
			}
			return null;
		}

		/// <summary>
		/// A designation whose transcript video has no length: its lines were never synchronized.
		/// </summary>
		public bool GetIsUnsynchedDesignation()
		{
			// An L2 duration of zero or less counts as unsynchronized.
			return (MediaType == EOCMediaTypes.Designation && CxL2 != null && CxL2.GetDuration() <= 0);
		}

		/// <summary>
		/// The XML designation file, created from the database when it is missing; with bUpdate
		/// the extents and links are taken from the database.
		/// </summary>
		public COCXmlDesignation GetXmlDesignation(bool bUpdate)
		{
			if (Database == null)
			{
				return null;
			}
			// bUpdate is forwarded, and the second argument is always true here.
			return Database.GetXmlDesignation(this, true, bUpdate);
		}

		public COCXmlDesignation GetXmlDesignation()
		{
			return GetXmlDesignation(false);
		}

		/// <summary>
		/// Copies the record and its limit into the XML designation.
		/// </summary>
		public bool SetAttributes(COCXmlDesignation xmlDesignation)
		{
			if (xmlDesignation == null)
			{
				return false;
			}
			xmlDesignation.Name = Name;
			xmlDesignation.NoScene = NoScene;
			xmlDesignation.ScrollText = ScrollText;
			if (CxL2 != null)
			{
				if (CxL2.CxL1 != null)
				{
					xmlDesignation.MediaID = CxL2.CxL1.MediaId;
				}
				// A designation takes its video id from the XMLId of the L2's limit; any other
				// kind, or a designation whose L2 has no limit, uses the L2 barcode id.
				if (MediaType == EOCMediaTypes.Designation && CxL2.GetCxLimit() != null)
				{
					xmlDesignation.VideoID = CxL2.GetCxLimit().XMLId.ToString();
				}
				else
				{
					xmlDesignation.VideoID = CxL2.BarcodeId.ToString();
				}
			}
			if (GetCxLimit() != null)
			{
				xmlDesignation.StartTime = GetCxLimit().Start;
				xmlDesignation.StopTime = GetCxLimit().Stop;
				xmlDesignation.StartTuned = GetCxLimit().StartTuned;
				xmlDesignation.StopTuned = GetCxLimit().StopTuned;
				xmlDesignation.FirstPGLN = GetCxLimit().FirstPGLN;
				xmlDesignation.LastPGLN = GetCxLimit().LastPGLN;
				xmlDesignation.Highlighter = (int)GetCxLimit().HighlighterId;
			}
			if (Database != null)
			{
				xmlDesignation.CreatedBy = Database.GetUserName(CreatedBy);
				xmlDesignation.ModifiedBy = Database.GetUserName(ModifiedBy);
				// A case that is already attached is kept; the database's case is filled in only
				// when none is set.
				if (xmlDesignation.Case == null)
				{
					xmlDesignation.Case = Database.GetXmlCase();
				}
			}
			xmlDesignation.CreatedOn = CreatedOn.ToString();
			xmlDesignation.ModifiedOn = ModifiedOn.ToString();
			return true;
		}

		/// <summary>
		/// Copies the XML designation into the record and its limit.
		/// </summary>
		public bool SetProperties(COCXmlDesignation xmlDesignation)
		{
			if (xmlDesignation == null)
			{
				return false;
			}
			Name = xmlDesignation.Name;
			NoScene = xmlDesignation.NoScene;
			ScrollText = xmlDesignation.ScrollText;
			if (GetCxLimit() != null)
			{
				GetCxLimit().Start = xmlDesignation.StartTime;
				GetCxLimit().Stop = xmlDesignation.StopTime;
				GetCxLimit().StartTuned = xmlDesignation.StartTuned;
				GetCxLimit().StopTuned = xmlDesignation.StopTuned;
				GetCxLimit().FirstPGLN = xmlDesignation.FirstPGLN;
				GetCxLimit().LastPGLN = xmlDesignation.LastPGLN;
				GetCxLimit().HighlighterId = xmlDesignation.Highlighter;
				// MaxLineTime is only written here, from the XML, because the record's MaxLineTime
				// property is read-only.
				GetCxLimit().MaxLineTime = xmlDesignation.GetMaxLineTime();
			}
			return true;
		}

		protected virtual bool CreateCxLimits()
		{
			// Limits that already exist are reused without being reopened, so Open runs at most
			// once per successful creation.
			if (m_cxLimits != null)
			{
				return true;
			}

			try
			{
				m_cxLimits = new CCxLimits();
				// Both the L2 parent and this record are set before Open, together with the
				// database when this record is in a collection.
				m_cxLimits.CxL2 = m_cxL2Record;
				m_cxLimits.CxL3 = this;
				if (m_baseCollection != null)
				{
					m_cxLimits.Database = (COCCaseDatabase)m_baseCollection.Database;
				}
				// Open's result becomes the method's result; only an exception clears m_cxLimits.
				return m_cxLimits.Open();
			}
			catch
			{
				// Cleared so a later GetCxLimit or Add tries to create the limits again.
				m_cxLimits = null;
				return false;
			}
		}

		#endregion

		#region Public member properties

		public long L2Id
		{
			get { return m_lL2Id; }
			set { m_lL2Id = value; }
		}

		public CCxL2Record CxL2
		{
			get { return m_cxL2Record; }
			set { m_cxL2Record = value; }
		}

		public CCxL4Records CxL4Records
		{
			get { return m_cxL4Records; }
		}

		public CCxLimits CxLimits
		{
			get { return m_cxLimits; }
		}

		public CCxLimit CxLimit
		{
			get { return GetCxLimit(); }
		}

		public string Filename
		{
			get { return m_strFilename; }
			set { m_strFilename = value; }
		}

		public string SourceId
		{
			get { return m_strSourceId; }
			set { m_strSourceId = value; }
		}

		public EOCMediaTypes SourceType
		{
			get { return m_eSourceType; }
			set { m_eSourceType = value; }
		}

		public string SplitScreenId
		{
			get { return m_strSplitScreenId; }
			set
			{
				m_strSplitScreenId = value;
				// Changing the id drops the cached partner, so the next CxSplitScreen read looks
				// up the new id.
				m_cxSplitScreen = null;
			}
		}

		/// <summary>
		/// The other half of a split-screen treatment, found by its dotted id.
		/// </summary>
		public CCxL3Record CxSplitScreen
		{
			get
			{
				if (m_cxSplitScreen == null && m_strSplitScreenId.Length > 0 && Database != null)
				{
					// The as cast gives null for a record that is not an L3, so the lookup is
					// repeated on the next read.
					m_cxSplitScreen = Database.GetCaseRecord(m_strSplitScreenId, true) as CCxL3Record;
				}
				return m_cxSplitScreen;
			}
		}

		public bool ScrollText
		{
			get { return GetFlag((long)EOCL3Flags.ScrollText); }
			set { SetFlag((long)EOCL3Flags.ScrollText, value); }
		}

		public bool SplitScreen
		{
			get { return GetFlag((long)EOCL3Flags.SplitScreen); }
			set { SetFlag((long)EOCL3Flags.SplitScreen, value); }
		}

		public bool SplitHorizontal
		{
			get { return GetFlag((long)EOCL3Flags.SplitHorizontal); }
			set { SetFlag((long)EOCL3Flags.SplitHorizontal, value); }
		}

		public bool SplitRight
		{
			get { return GetFlag((long)EOCL3Flags.SplitRight); }
			set { SetFlag((long)EOCL3Flags.SplitRight, value); }
		}

		public bool NoScene
		{
			get { return GetFlag((long)EOCL3Flags.NoScene); }
			set { SetFlag((long)EOCL3Flags.NoScene, value); }
		}

		/// <summary>
		/// A designation of a transcript video.
		/// </summary>
		public bool IsVideoDesignation
		{
			get { return (MediaType == EOCMediaTypes.Designation); }
		}

		/// <summary>
		/// A clip that marks a single point: its limit has no stop time.
		/// </summary>
		public bool IsUnboundedClip
		{
			// A Stop below zero marks a clip that has a start and no stop.
			get { return (MediaType == EOCMediaTypes.Clip && GetCxLimit() != null && GetCxLimit().Stop < 0); }
		}

		public double StartTime
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().Start : -1; }
			set { if (GetCxLimit() != null) GetCxLimit().Start = value; }
		}

		public double StopTime
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().Stop : -1; }
			set { if (GetCxLimit() != null) GetCxLimit().Stop = value; }
		}

		public bool StartTuned
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().StartTuned : false; }
			set { if (GetCxLimit() != null) GetCxLimit().StartTuned = value; }
		}

		public bool StopTuned
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().StopTuned : false; }
			set { if (GetCxLimit() != null) GetCxLimit().StopTuned = value; }
		}

		public long FirstPGLN
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().FirstPGLN : -1; }
			set { if (GetCxLimit() != null) GetCxLimit().FirstPGLN = value; }
		}

		public long LastPGLN
		{
			get { return (GetCxLimit() != null) ? GetCxLimit().LastPGLN : -1; }
			set { if (GetCxLimit() != null) GetCxLimit().LastPGLN = value; }
		}

		public double MaxLineTime
		{
			// Read-only here; its value comes from the limit, which SetProperties fills from the
			// XML.
			get { return (GetCxLimit() != null) ? GetCxLimit().MaxLineTime : -1; }
		}

		#endregion
	}
}
