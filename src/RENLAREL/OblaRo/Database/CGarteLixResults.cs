/*
 * Keeps the working state of a database session and defines a clip limit record that can be shown
 * in a property grid. CGarteLixResults holds one selected and one edited object, plus lists of
 * added, deleted and updated objects, and Clear empties them all in one call. CCxLimit stores
 * start and stop times, first and last page:line values, tuning flags, a maximum line time and a
 * highlighter id, tied to an L2 record and optionally an L3 record. Grid rows are built by
 * FillPropertiesBag and later refreshed by RefreshProperty, and both use the same integer property
 * ids. The highlighter object is looked up by id on demand through the owning Database.
 */
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Holds the selection, the edited object and the change lists; all five are created with the
    /// instance and no shown code replaces them.
    /// </summary>
    public class CGarteLixResults 
    {
        COCObject m_Selection = new COCObject();
        COCObject m_Edited = new COCObject();
        COCObjects m_aAdded = new COCObjects();
        COCObjects m_aDeleted = new COCObjects();
        COCObjects m_aUpdated = new COCObjects();

        public CGarteLixResults()
        {
        }

        /// <summary>
        /// Empties the three change lists. For Selection and Edited it only detaches the record and
        /// sub-objects, so the objects themselves stay in place and references held by callers
        /// remain usable.
        /// </summary>
        public void Clear()
        {
            if (m_aAdded != null) m_aAdded.Clear();
            if (m_aDeleted != null) m_aDeleted.Clear();
            if (m_aUpdated != null) m_aUpdated.Clear();
            if (m_Selection != null)
            {
                m_Selection.SetRecord(null);
                m_Selection.SubObjects.Clear();
            }
            if (m_Edited != null)
            {
                m_Edited.SetRecord(null);
                m_Edited.SubObjects.Clear();
            }
        }
        public COCObject Selection
        { 
            get { return m_Selection; }
        }
        public COCObject Edited
        {
            get { return m_Edited; }
        }
        public COCObjects Added
        {
            get {return m_aAdded;}
        }
        public COCObjects Deleted
        {
            get { return m_aDeleted;}
        }
        public COCObjects Updated
        {
            get { return m_aUpdated; }
        }
    }

    /// <summary>
    /// A clip limit record whose properties are written to and refreshed from a property bag using
    /// the LIMIT_PROP ids below.
    /// </summary>
    public class CCxLimit : CCxCaseRecord
    {
        /// <summary>
        /// Property ids shared by FillPropertiesBag and RefreshProperty; a row added under one id
        /// is refreshed only if the switch has a matching case.
        /// </summary>
        protected const int LIMIT_PROP_FIRST_ID    = 8000;
        protected const int LIMIT_PROP_START       = 8001;
        protected const int LIMIT_PROP_FIRST_PL    = 8002;
        protected const int LIMIT_PROP_START_TUNED = 8003;
        protected const int LIMIT_PROP_STOP        = 8004;
        protected const int LIMIT_PROP_LAST_PL     = 8005;
        protected const int LIMIT_PROP_STOP_TUNED  = 8006;
        protected const int LIMIT_PROP_HIGHLIGHTER_ID = 8007;
        protected const int LIMIT_PROP_XML_ID      = 8008;
        protected const int LIMIT_PROP_MAX_LINE_TIME = 8009;

        private long m_lL2Id;
        private long m_lL3Id;
        private double m_dStart;
        private double m_dStop;
        private long m_lFirstPGLN;
        private long m_LastPGLN;
        private long m_lHighlighterId;
        private long m_lXMLId;
        private CCxL2Record m_cxL2Record;
        private CCxL3Record m_cxL3Record;
        private CCxHighlighter m_cxHighlighter;
        /// <summary>
        /// Starts at -1 rather than 0, and keeps that value until MaxLineTime is set.
        /// </summary>
        private double m_dMaxLineTime = -1;
        public CCxLimit()
        {
            
        }
        /// <summary>
        /// With a null record both ids stay 0, so GetMediaLevel reports L2.
        /// </summary>
        public CCxLimit(CCxL2Record cxL2Record)
        {
            if ((m_cxL2Record = cxL2Record) != null)
            {
                m_lL2Id = m_cxL2Record.AutoId;
            }
        }
        /// <summary>
        /// Takes the L3 id and also the parent L2 reference and id from the L3 record, so one
        /// argument sets both levels.
        /// </summary>
        public CCxLimit(CCxL3Record cxL3Record)
        {
            if ((m_cxL3Record = cxL3Record) != null)
            {
                m_lL3Id = cxL3Record.AutoId;
                if ((m_cxL2Record = cxL3Record.CxL2) != null)
                {
                    m_lL2Id = m_cxL2Record.AutoId;
                }
            }
        }
        /// <summary>
        /// Builds a copy attached to the given records: the L3 constructor when l3RecordOfClone is
        /// given, otherwise the L2 one.
        /// </summary>
        public CCxLimit Clone(CCxL2Record l2RecordOfClone, CCxL3Record l3RecordOfClone = null)
        {
            CCxLimit cxLimit;
            if (l3RecordOfClone != null) 
            {
                cxLimit = new CCxLimit(l3RecordOfClone);
            }
            else
            {
                cxLimit = new CCxLimit(l2RecordOfClone);
            }
            // AutoId 0 marks the copy as a new record instead of a second handle to this one.
            cxLimit.m_lAutoId       = 0;
            cxLimit.m_lBarcodeId    = this.m_lBarcodeId;
            cxLimit.m_lFlags        = this.m_lFlags;
            cxLimit.m_eMediaType    = this.m_eMediaType;
            cxLimit.m_lCreatedBy    = this.m_lCreatedBy;
            cxLimit.m_tsCreatedOn   = this.m_tsCreatedOn;
            cxLimit.m_bModified     = this.m_bModified;
            cxLimit.m_lModifiedBy   = this.m_lModifiedBy;
            cxLimit.m_lChildCount = this.m_lChildCount;
            cxLimit.m_lDisplayOrder = this.m_lDisplayOrder;
            cxLimit.m_tsModifiedOn  = this.m_tsModifiedOn;
            cxLimit.m_strName       = this.m_strName;
            cxLimit.m_bHolding      = this.m_bHolding;
            // These assignments overwrite the ids the constructor took from the passed records, so
            // the clone keeps this limit's L2 and L3 ids while its CxL2 and CxL3 references point
            // to the passed records.
            cxLimit.m_lL2Id         = this.m_lL2Id;
            cxLimit.m_lL3Id         = this.m_lL3Id;
            cxLimit.m_dStart        = this.m_dStart;
            cxLimit.m_dStop         = this.m_dStop;
            cxLimit.m_dMaxLineTime  = this.m_dMaxLineTime;
            cxLimit.m_lFirstPGLN    = this.m_lFirstPGLN;
            cxLimit.m_LastPGLN      = this.m_LastPGLN;
            // Only the id is copied. The clone resolves its own highlighter on first use through
            // GetCxHighlighter.
            cxLimit.m_lHighlighterId = this.m_lHighlighterId;
            cxLimit.m_lXMLId        = this.m_lXMLId;
            return cxLimit;

        }
        /// <summary>
        /// Decided by the stored id, not the CxL3 reference. For example, an id of 0 or less gives
        /// L2 even when CxL3 is set.
        /// </summary>
        public override EOCMediaLevels GetMediaLevel()
        {
            if (m_lL3Id > 0)
            {
                return EOCMediaLevels.L3;
            }
            else
            {
                return EOCMediaLevels.L2;
            }
        }
        public override EOCDataTypes GetDataType()
        {
            return EOCDataTypes.Unknown;
        }
        public override void FillPropertiesBag(COCProperties propertyBag)
        {
            FillPropertiesBag(propertyBag, true, true, true, true);
        }
        /// <summary>
        /// The flags choose which rows to add. A page:line row is added only when its time group is
        /// also on, and Max Line Time is tied to bStop and bLastPGLN together. For example, (true,
        /// false, true, true) adds start time and tuning, then stop time, tuning, last page:line
        /// and max line time.
        /// </summary>
        public void FillPropertiesBag(COCProperties propertyBag, bool bStart, bool bFirstPGLN, bool bStop, bool bLastPGLN)
        {
            if (bStart) 
            {
                propertyBag.Add(LIMIT_PROP_START, "Start Time", Start, EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                propertyBag.Add(LIMIT_PROP_START_TUNED, "Start Tuned", StartTuned, EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                if (bFirstPGLN)
                {
                    propertyBag.Add(LIMIT_PROP_FIRST_PL, "Start PG:LN", COCHelper.PGLNToString(FirstPGLN), EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                }
            }
            if (bStop)
            {
                propertyBag.Add(LIMIT_PROP_STOP, "Stop Time", Stop, EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                propertyBag.Add(LIMIT_PROP_STOP_TUNED, "Stop Tuned", StopTuned, EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                if (bLastPGLN)
                {
                    propertyBag.Add(LIMIT_PROP_LAST_PL, "Last PG:LN", COCHelper.PGLNToString(LastPGLN), EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                    propertyBag.Add(LIMIT_PROP_MAX_LINE_TIME, "Max Line Time", MaxLineTime, EOCPropertyCategories.Media,
                                                                            EOCPropGridEditors.None);
                }
            }
            // Highlighter rows are added whenever a highlighter resolves, whatever the flags are.
            if (GetCxHighlighter() != null)
            {
                GetCxHighlighter().FillPropertiesBag(propertyBag);
            }
        }
        /// <summary>
        /// Updates the value of an existing row from the current field values.
        /// </summary>
        public override void RefreshProperty(COCProperty ocProperty)
        {
            switch (ocProperty.ID)
            {
                case LIMIT_PROP_START:
                    ocProperty.Value = Start;
                    break;
                case LIMIT_PROP_FIRST_PL:
                    ocProperty.Value = COCHelper.PGLNToString(FirstPGLN);
                    break;
                case LIMIT_PROP_START_TUNED:
                    ocProperty.Value = StartTuned;  
                    break;
                case LIMIT_PROP_STOP:
                    ocProperty.Value = Stop;
                    break;
                case LIMIT_PROP_LAST_PL:
                    ocProperty.Value = COCHelper.PGLNToString(LastPGLN);
                    break;
                case LIMIT_PROP_STOP_TUNED:
                    ocProperty.Value = StopTuned;
                    break;
                case LIMIT_PROP_MAX_LINE_TIME:
                    ocProperty.Value = MaxLineTime;
                    break;
                // Ids not matched here go to the highlighter, so its rows refresh through this
                // limit. With no highlighter the value is left unchanged.
                default:
                    if (GetCxHighlighter() != null)
                    {
                        GetCxHighlighter().RefreshProperty(ocProperty);
                    }
                    break;
            }
        }
        /// <summary>
        /// Lazily resolves the highlighter and caches it. The cache is valid only while its AutoId
        /// equals HighlighterId. For example, a cached AutoId of 5 after HighlighterId changes to 7
        /// is dropped and Find(7) is called. After a change to 0, the method returns null.
        /// </summary>
        public CCxHighlighter GetCxHighlighter()
        {
            if (m_cxHighlighter != null)
            {
                if (m_cxHighlighter.AutoId == this.HighlighterId)
                {
                    return m_cxHighlighter; // already instantiated
                }
                else
                {
                    m_cxHighlighter = null;
                }
            }
            // The lookup needs a positive id and an attached Database with a highlighter
            // collection; otherwise the method returns null.
            if (this.HighlighterId > 0 && Database != null && Database.CxHighlighters != null)
            {
                m_cxHighlighter = Database.CxHighlighters.Find(m_lHighlighterId);
            }
            return m_cxHighlighter;
        }
        public long CxL2Id
        {
            get
            {
                return m_lL2Id;
            }
            set
            {
                m_lL2Id = value;
            }
        }
        public long CxL3Id
        {
            get
            {
                return m_lL3Id;
            }
            set
            {
                m_lL3Id = value;
            }
        }
        public double Start
        {
            get
            {
                return m_dStart;
            }
            set
            {
                m_dStart = value;
            }
        }
        public double Stop
        {
            get
            {
                return m_dStop;
            }
            set
            {
                m_dStop = value;
            }
        }
        public double MaxLineTime
        {
            get
            {
                return m_dMaxLineTime;
            }
            set
            {
                m_dMaxLineTime = value;
            }
        }

        public long FirstPGLN
        {
            get
            {
                return m_lFirstPGLN;
            }
            set
            {
                m_lFirstPGLN = value;
            }
        }
        public long LastPGLN
        {
            get
            {
                return m_LastPGLN;
            }
            set
            {
                m_LastPGLN = value;
            }
        }
        /// <summary>
        /// Stored in the inherited flags through GetFlag/SetFlag with value 1, so the setting is
        /// copied with m_lFlags in Clone.
        /// </summary>
        public bool StartTuned
        {
            get
            {
                return GetFlag(1);
            }
            set
            {
                SetFlag(1, (bool)value);
            }
        }
        /// <summary>
        /// Same mechanism as StartTuned, using value 2.
        /// </summary>
        public bool StopTuned
        {
            get
            {
                return GetFlag(2);
            }
            set
            {
                SetFlag(2, (bool)value);
            }
        }
        /// <summary>
        /// Replaces only the reference; CxL2Id is not updated, so set both to keep them consistent.
        /// </summary>
        public CCxL2Record CxL2
        {
            get
            {
                return m_cxL2Record;

            }
            set
            {
                m_cxL2Record = value;
            }
        }
        /// <summary>
        /// Replaces only the reference; CxL3Id, which GetMediaLevel reads, is not updated.
        /// </summary>
        public CCxL3Record CxL3
        {
            get
            {
                return m_cxL3Record;
            }
            set
            {
                m_cxL3Record = value;
            }
        }       
        /// <summary>
        /// Changing the id invalidates the cached highlighter on the next GetCxHighlighter call.
        /// </summary>
        public long HighlighterId
        {
            get
            {
                return m_lHighlighterId;
            }
            set
            {
                m_lHighlighterId = value;
            }
        }
        /// <summary>
        /// The setter fills the cache directly, but the getter keeps the object only if its AutoId
        /// equals HighlighterId. Set HighlighterId to match, or the assigned object is dropped on
        /// the next read.
        /// </summary>
        public CCxHighlighter CxHighlighter
        {
            get
            {
                return GetCxHighlighter();
            }
            set
            {
                m_cxHighlighter = value;
            }
        }
        public long XMLId
        {
            get
            {
                return m_lXMLId;
            }
            set
            {
                m_lXMLId = value;
            }
        }
    }
}
