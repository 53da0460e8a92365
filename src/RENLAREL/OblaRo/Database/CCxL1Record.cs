/*
 * Models a top-level media record that owns a collection of child L2 records and, for depositions,
 * a transcript collection that is created on first use. Several cached values follow the children:
 * the child count, the first child's file name and the playlist flag. Fill reloads the children
 * and writes corrections back through the owning collection, and Delete renumbers the remaining
 * children and refreshes the same cached values. The property-bag methods show fields in a
 * property grid, keyed by the L1_PROP constants, and RefreshProperty and SetProperty read and
 * write them by that ID. Many methods call Fill when no children are loaded yet, so reading
 * duration, scenes or transcripts can trigger database reads.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// A media record at the L1 level; its children are CCxL2Record scenes or files, reached
    /// through GetCxChildren and CxL2Records.
    /// </summary>
    public class CCxL1Record : CCxCaseRecord
    {
        #region Properties and fields
        /// <summary>
        /// Property IDs used as keys when building the property bag and when RefreshProperty and
        /// SetProperty select a case; the values run consecutively from 1255 to 1269.
        /// </summary>
        public const int L1_PROP_FIRST_ID = 1255;
        public const int L1_PROP_ID = 1256;
        public const int L1_PROP_ROOT_PATH = 1257;
        public const int L1_PROP_REGISTERED_FROM = 1258;
        public const int L1_PROP_BARCODE = 1259;
        public const int L1_PROP_MEDIA_TYPE = 1260;
        public const int L1_PROP_CHILDREN = 1261;
        public const int L1_PROP_FLAGS = 1262;
        public const int L1_PROP_MEDIA_PATH = 1263;
        public const int L1_PROP_RELATIVE_PATH = 1264;
        public const int L1_PROP_FIRST_FILE = 1265;
        public const int L1_PROP_PLAYLIST = 1266;
        public const int L1_PROP_VIDEO_PATH = 1267;
        public const int L1_PROP_DURATION = 1268;
        public const int L1_PROP_PDF_SOURCED = 1269;
        /// <summary>
        /// Relative path of the media folder; the setter normalises the value before it is stored.
        /// </summary>
        public string RelativePath
        {
            get
            {
                return m_strRelativePath;
            }

            set
            {
                // The setter calls EndsWith on the incoming value, so it expects a non-null
                // string.
                string strValue = value;

                // Removes every trailing dot, one per pass: "scans.." becomes "scans", and "..."
                // becomes an empty string.
                while (strValue.EndsWith("."))
                    strValue = strValue.Substring(0, strValue.Length - 1);

                m_strRelativePath = strValue;
            }
        }
        public string RegisteredFrom
        {
            get
            {
                return m_strRegisteredFrom;
            }
            set
            {
                m_strRegisteredFrom = value;
            }
        }
        public string MediaId
        {
            get
            {
                return m_strMediaId;
            }
            set
            {
                m_strMediaId = value;
            }
        }
        public string Filename
        {
            get
            {
                return m_strFilename;
            }
            set
            {
                m_strFilename = value;
            }
        }
        /// <summary>
        /// Read-only; in this class the backing field is assigned only by its initializer, and the
        /// constructor links it back to this record.
        /// </summary>
        public CCxL2Records CxL2Records
        {
            get
            {
                return m_cxL2Records;
            }
        }
        // Flags
        public bool Playlist
        {
            get
            {
                return GetFlag((long)EOCL1Flags.Playlist);
            }
        }
        /// <summary>
        /// PDFSourced is stored as a bit in the shared flag field; FillPropertiesBag shows it only
        /// for records that are neither AudioVisual nor Presentation nor Deposition.
        /// </summary>
        public bool PDFSourced
        {
            get
            {
                return GetFlag((long)EOCL1Flags.PDFSourced);
            }
            set
            {
                SetFlag((long)EOCL1Flags.PDFSourced, value);
            }
        }
        /// <summary>
        /// When this bit is set, SetPlaylistFlag() leaves the playlist bit unchanged, and
        /// CheckPlaylistFromChildren returns the current Playlist value instead of deriving one.
        /// </summary>
        public bool PresentationTypeFixed
        {
            get
            {
                return GetFlag((long)EOCL1Flags.PresentationTypeFixed);
            }
            set
            {
                SetFlag((long)EOCL1Flags.PresentationTypeFixed, value);
            }
        }
        // Transcript
        public CCxTranscripts CxTranscripts
        {
            get
            {
                return GetCxTranscripts();
            }
        }
        /// <summary>
        /// First transcript of the record, loaded on demand; null when none exists.
        /// </summary>
        public CCxTranscript CxTranscript
        {
            get
            {
                return GetCxTranscript();
            }
        }
        /// <summary>
        /// Global page-line number of the transcript start, or -1 when the record is not a
        /// deposition or has no transcript.
        /// </summary>
        public long FirstPGLN
        {
            get
            {
                return GetFirstPGLN();
            }
        }
        public long LastPGLN
        {
            get
            {
                return GetLastPGLN();
            }
        }

        /// <summary>
        /// Created on the first call to GetCxTranscripts and reused afterwards; null until then or
        /// if creation threw.
        /// </summary>
        private CCxTranscripts m_cxTranscripts;
        /// <summary>
        /// Children collection; created with the record and never replaced in this class.
        /// </summary>
        private CCxL2Records m_cxL2Records = new CCxL2Records();
        /// <summary>
        /// Cached file name of the first child; GetFileName prefers it, and Delete and OnReordered
        /// keep it in step with the child at position 0.
        /// </summary>
        protected string m_strRelativePath = "";
        protected string m_strRegisteredFrom = "";
        protected string m_strMediaId = "";
        protected string m_strFilename = "";
        #endregion
        #region Constructor
        /// <summary>
        /// Sets the back-reference so the children collection can reach its owning L1 record.
        /// </summary>
        public CCxL1Record()
        {
            m_cxL2Records.CxL1 = this;
        }
        #endregion
        #region Public methods
        public CCxL1Record Clone()
        {
            /***************************************************************************
             *  Clone L1 record cx object. Do not clone auto id. 
             ****************************************************************************/

            CCxL1Record cxL1Record = new CCxL1Record();

            // The clone's children collection gets this record's database but is not filled, and
            // no L2 children are copied.
            cxL1Record.CxL2Records.SetDatabase(Database);
            
            cxL1Record.m_lAutoId = 0;

            cxL1Record.m_lBarcodeId = m_lBarcodeId;
            cxL1Record.m_lFlags = m_lFlags;
            cxL1Record.m_eMediaType = m_eMediaType;
            cxL1Record.m_lCreatedBy = m_lCreatedBy;
            cxL1Record.m_tsCreatedOn = m_tsCreatedOn;
            // The modified state and the audit fields are copied, so the clone reports the same
            // creator and modification data as the source.
            cxL1Record.m_bModified = m_bModified;
            cxL1Record.m_lModifiedBy = m_lModifiedBy;
            cxL1Record.m_lDisplayOrder = m_lDisplayOrder;
            cxL1Record.m_tsModifiedOn = m_tsModifiedOn;
            cxL1Record.m_strName = m_strName;
            cxL1Record.m_bHolding = m_bHolding;

            // The media ID, the registered-from value and the transcripts are not copied, so the
            // clone starts with empty strings and no transcript collection.
            cxL1Record.m_strRelativePath = m_strRelativePath;
            cxL1Record.m_strFilename = m_strFilename;

            return cxL1Record;

        }
        /// <summary>
        /// Reloads the children from the database, then repairs the stored child count and playlist
        /// flag when they disagree with what was loaded. Returns the result of the children fill.
        /// </summary>
        public override bool Fill()
        {
            bool bResult = false;

            if (m_cxL2Records != null)
            {
                // Passes the owning collection's database to the children on each call, so they
                // load from the same store as this record.
                if (m_baseCollection != null)
                    m_cxL2Records.Database = (COCCaseDatabase)m_baseCollection.Database;

                // Cleared first so that a refill replaces the children instead of appending
                // duplicates.
                m_cxL2Records.Clear();
                bResult = m_cxL2Records.Fill();

                if (bResult == true)
                {
                    // Check bookkeeping
                    if (ChildCount != m_cxL2Records.Count)
                        if (Collection != null)
                        {
                            ChildCount = m_cxL2Records.Count;
                            Collection.Update(this);
                        }

                    // Because the value is boolean, flipping the bit makes it equal
                    // CheckPlaylistFromChildren. For a non-presentation the check returns false,
                    // so a set playlist bit is cleared. When the presentation type is fixed, the
                    // check returns the current bit, so nothing changes.
                    if (Playlist != CheckPlaylistFromChildren())
                    {
                        if (Collection != null)
                        {
                            SetPlaylistFlag(!Playlist);
                            Collection.Update(this);
                        }
                    }
                }
            }

            return bResult;
        }   
        /// <summary>
        /// Links the scene to this record by ID and by reference before it is added. Returns true
        /// when the collection's Add returns a non-null result. The child count and the cached
        /// filename are not touched here.
        /// </summary>
        public bool Add(CCxL2Record cxL2Record)
        {
            /***************************************************************************
             *  Add L2 to the L1 collection. 
             ****************************************************************************/
            if (m_cxL2Records != null)
            {
                if (m_baseCollection != null)
                    m_cxL2Records.Database = ((COCCaseDatabase)m_baseCollection.Database);
                
                cxL2Record.L1ID = AutoId;
                cxL2Record.CxL1 = this;
                return (m_cxL2Records.Add(cxL2Record) != null);
            }

            return false;
        }   
        /// <summary>
        /// Uses the CxTranscripts property, which creates the transcript collection if needed.
        /// Returns false only if that creation failed.
        /// </summary>
        public bool Add(CCxTranscript cxTranscript)
        {

            if (CxTranscripts != null)
                return (CxTranscripts.Add(cxTranscript) != null);
 
            return false;
        }    
        /// <summary>
        /// Reassigns L1ID before saving so the updated scene stays attached to this record even if
        /// it came from elsewhere.
        /// </summary>
        public bool Update(CCxL2Record cxL2Record)
        {
            bool bResult = false; 
            
            if (m_cxL2Records != null)
            {
                if (m_baseCollection != null)
                    m_cxL2Records.Database = ((COCCaseDatabase)m_baseCollection.Database);

                cxL2Record.L1ID = AutoId;
                bResult = m_cxL2Records.Update(cxL2Record);
            }

            return bResult;
        }   
        /// <summary>
        /// The scene must already be in the loaded collection; otherwise it returns false without
        /// touching the store.
        /// </summary>
        public bool Delete(CCxL2Record cxL2Record)
        {
            /***************************************************************************
             *  Delete L2 from the L1 collection.
             *  Returns true, if L2 is deleted from the collection (collection is
             *  updated immediately in backing store).
             ****************************************************************************/

            int iIndex = -1;
            
            if (m_cxL2Records == null) 
                return false;

            // The position is captured before deleting because renumbering starts from it.
            if ((iIndex = m_cxL2Records.IndexOf(cxL2Record)) < 0)
                return false;

            if (m_baseCollection != null) 
                m_cxL2Records.Database = ((COCCaseDatabase)m_baseCollection.Database);

            if (m_cxL2Records.Delete(cxL2Record) == true)
            {
                // Reorder and update the remaining L2s
                for(int iCount = iIndex; iCount < m_cxL2Records.Count; iCount++)
                {
                    m_cxL2Records[iCount].DisplayOrder = iCount + 1;
                    m_cxL2Records.Update(m_cxL2Records[iCount]);
                }

                // The count is set from the collection in memory and saved with this record below.
                ChildCount = m_cxL2Records.Count;

                // The cached filename follows the first scene, so it only needs refreshing when
                // the first scene was removed. It becomes empty when no scenes are left.
                if (iIndex == 0)
                {
                    if (m_cxL2Records.Count > 0)
                        m_strFilename = m_cxL2Records[0].Filename;
                    else
                        m_strFilename = "";
                }

                // Recomputes the playlist bit from the remaining scenes unless the presentation
                // type is fixed.
                SetPlaylistFlag();

                if (Collection != null)
                    Collection.Update(this);
                
                return true;
            }
            return false;


        }
        /// <summary>
        /// Uses the cached first-child filename when present, otherwise the base class's file name.
        /// </summary>
        public override string GetFileName()
        {
            if (m_strFilename.Length > 0)
                return m_strFilename;

            return base.GetFileName();
        }
        /// <summary>
        /// Base-type entry point; it casts the child to CCxL2Record, so a child of another type
        /// raises InvalidCastException.
        /// </summary>
        public override bool Delete(CCxCaseRecord cxChild)
        {
            return Delete((CCxL2Record)cxChild);
        }
        /// <summary>
        /// After the children are reordered, the cached filename is set to the new first child's
        /// filename, or to empty when there are no children.
        /// </summary>
        public override void OnReordered()
        {
            if (m_cxL2Records!= null)
                if (m_cxL2Records.Count > 0)
                {
                    m_strFilename = m_cxL2Records[0].Filename;
                    return;
                }            
        
            m_strFilename = "";
        }
        public override EOCMediaLevels GetMediaLevel()
        {
            return EOCMediaLevels.L1;
        }
        public override EOCDataTypes GetDataType()
        {
            return EOCDataTypes.Media; 
        }
        /// <summary>
        /// For a deposition with a transcript the name is formatted as deponent, a spaced dash,
        /// then deposition date. Since the format always contains the dash, the media-ID fallback
        /// applies only to other media types or to depositions without a transcript.
        /// </summary>
        public override string GetDefaultName()
        {
            string strName = "";

            if (MediaType == EOCMediaTypes.Deposition)
            {
                if (CxTranscript != null)
                {

                    strName = String.Format("{0} - {1}"
                        , CxTranscript.Deponent
                        , CxTranscript.DepositionDate);
                }
            }

            if (strName.Length == 0)
                strName = m_strMediaId;

            return strName;
        }
        /// <summary>
        /// A deposition with no stored name shows its derived default name; every other case uses
        /// the base name.
        /// </summary>
        public override string GetName()
        {
            string strName = "";

            if ((m_strName.Length == 0) && (MediaType == EOCMediaTypes.Deposition))
                strName = GetDefaultName();
            else
                strName = base.GetName();

            return strName;
        }
        public override CCxCaseRecords GetCxChildren()
        {
            return m_cxL2Records;
        }
        public override string GetMediaId()
        {
            return m_strMediaId;
        }
        /// <summary>
        /// Builds the grid rows per media type. AudioVisual and Document share a case: AudioVisual
        /// adds Duration, Document adds PDFSourced. Presentation shows a playlist row and a
        /// duration. Deposition also pulls in the transcript's properties. Other media types get
        /// only the base properties.
        /// </summary>
        public override void FillPropertiesBag(COCProperties propertyBag)
        {
            double fSeconds;

            base.FillPropertiesBag(propertyBag);
            switch (m_eMediaType)
            {
                case EOCMediaTypes.AudioVisual   :
                case EOCMediaTypes.Document:
                    // The barcode, media path and case path come from database lookups, so they
                    // are computed when the bag is built, not read from fields.
                    propertyBag.Add(L1_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_ID, "ID", m_strMediaId, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    propertyBag.Add(OCCASE_RECORD_PROP_NAME, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    propertyBag.Add(L1_PROP_RELATIVE_PATH, "Relative Path", RelativePath, EOCPropertyCategories.Media, EOCPropGridEditors.Custom);
                    propertyBag.Add(L1_PROP_MEDIA_TYPE, "Media Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_MEDIA_PATH, "Media Path", Database.GetFolderSpec(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    if (MediaType == EOCMediaTypes.AudioVisual)
                    {
                        propertyBag.Add(L1_PROP_DURATION, "Duration", COCHelper.SecondsToString(GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    }
                    else
                    {
                        propertyBag.Add(L1_PROP_PDF_SOURCED, "PDFSourced", PDFSourced, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    }
                    propertyBag.Add(L1_PROP_ROOT_PATH, "Case Media Path", Database.GetCasePath(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_FIRST_FILE, "First File", Filename, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_REGISTERED_FROM, "Registered From", m_strRegisteredFrom, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    break;
                case EOCMediaTypes.Presentation   :
                    propertyBag.Add(L1_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(OCCASE_RECORD_PROP_NAME, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    propertyBag.Add(L1_PROP_MEDIA_TYPE, "Media Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_ID, "ID", m_strMediaId, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    // GetDuration returns a negative value for a presentation when any scene has
                    // no source, and that case is shown as "Manual" instead of a time.
                    fSeconds = GetDuration();
                    if (fSeconds >= 0)
                        propertyBag.Add(L1_PROP_DURATION, "Duration", COCHelper.SecondsToString(fSeconds), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    else
                        propertyBag.Add(L1_PROP_DURATION, "Duration", "Manual", EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_PLAYLIST, "Playlist", Playlist, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    break;
                case EOCMediaTypes.Deposition   :
                    propertyBag.Add(L1_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(OCCASE_RECORD_PROP_NAME, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    propertyBag.Add(L1_PROP_RELATIVE_PATH, "Relative Path", RelativePath, EOCPropertyCategories.Media, EOCPropGridEditors.Custom);
                    propertyBag.Add(L1_PROP_MEDIA_TYPE, "Media Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_ID, "ID", m_strMediaId, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
                    propertyBag.Add(L1_PROP_DURATION, "Duration", COCHelper.SecondsToString(GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    // The deposition root path is looked up by media type, not by this record,
                    // unlike the other cases.
                    propertyBag.Add(L1_PROP_ROOT_PATH, "Case Video Path", Database.GetCasePath(EOCMediaTypes.Deposition), EOCPropertyCategories.Media, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_FIRST_FILE, "First File", Filename, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    propertyBag.Add(L1_PROP_REGISTERED_FROM, "Registered From", m_strRegisteredFrom, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                    if (GetCxTranscript() != null)
                        GetCxTranscript().FillPropertiesBag(propertyBag);
                    break;
            }
            
        }
        /// <summary>
        /// Reads the Filename column for this record's AutoId straight from the L1Media table. It
        /// updates the property only when the stored value is non-empty and differs from the cached
        /// one, and returns true in that case so the caller knows the object changed.
        /// </summary>
        public bool ReloadFilename()
        {
            string fileName = null;

            if (Database != null )
            {
                using(DbCommand selectCmd = Database.Connection.CreateCommand())
                {
                    selectCmd.CommandText = "SELECT Filename FROM L1Media WHERE AutoId=" + AutoId;
                    fileName = selectCmd.ExecuteScalar().ToString();
                }
            }
            if (!string.IsNullOrEmpty(fileName) && fileName != this.Filename )
            {
                Filename = fileName;
                return true;
            }

            return false; // Do not need to update object.
        }
        /// <summary>
        /// Recomputes one grid value from current state, selected by its property ID.
        /// </summary>
        public override void RefreshProperty(COCProperty ocProperty)
        {
            switch (ocProperty.ID)
            {
                // L1MEDIA

                case L1_PROP_BARCODE:
                    ocProperty.Value = Database.GetBarcode(this);
                    break;

                case L1_PROP_MEDIA_PATH:
                    ocProperty.Value = Database.GetFolderSpec(this);
                    break;

                case L1_PROP_ID:
                    ocProperty.Value = MediaId;
                    break;

                case L1_PROP_DURATION:
                    ocProperty.Value = COCHelper.SecondsToString(GetDuration());
                    break;

                case L1_PROP_ROOT_PATH:
                    ocProperty.Value = Database.GetCasePath(this);
                    break;

                case L1_PROP_REGISTERED_FROM:
                    ocProperty.Value = RegisteredFrom;
                    break;

                case L1_PROP_CHILDREN:
                    ocProperty.Value = m_lChildCount;
                    break;

                case L1_PROP_FIRST_FILE:
                    ocProperty.Value = GetFileName();  // This will be the L2 filename if it has children.
                    break;

                // Playlist and PDFSourced are read from the cached flag bits, not recomputed from
                // children.
                case L1_PROP_PLAYLIST: // Use cached
                    ocProperty.Value = Playlist;
                    break;

                case L1_PROP_PDF_SOURCED: // Use cached
                    ocProperty.Value = PDFSourced;
                    break;

                case L1_PROP_RELATIVE_PATH:
                    ocProperty.Value = RelativePath;
                    break;

                // Media type is left as it is; this switch never refreshes it.
                case L1_PROP_MEDIA_TYPE:
                    break;

                default:
                    // For depositions the transcript may refresh the value first. The base class
                    // is then always called as well, so it sees the value after the transcript has
                    // handled it.
                    if (m_eMediaType == EOCMediaTypes.Deposition)
                        if (GetCxTranscript() != null)
                            GetCxTranscript().RefreshProperty(ocProperty);
                    base.RefreshProperty(ocProperty);
                    break;
            }
        }
        /// <summary>
        /// Validates and applies a value edited in the grid. Returns true on success; on rejection
        /// strMessage holds the reason. L1_PROP_ID and L1_PROP_RELATIVE_PATH are handled here, and
        /// all other IDs go to the base class.
        /// </summary>
        public override bool SetProperty(int iId, string strValue
            , bool bConfirmed, out string strMessage)
        {
            bool bResult = false;

            strMessage = "";
            switch (iId)
            {
                case L1_PROP_ID:
                    if ((strValue != null) && (strValue.Length > 0))
                    {
                        // This record is passed along with the value; a non-null result is treated
                        // as a duplicate ID and rejected.
                        if (((CCxL1Records)Collection).Find(strValue, this) != null)
                        {
                            if (strMessage != null)
                                strMessage = "The media ID \"" + strValue + "\" is already in use. Duplicate IDs are not allowed.";
                        }
                        else
                        {
                            // The else binds to the inner if. Depositions skip both the
                            // invalid-character check and FormatL1ID and store the value as typed.
                            // Other media types are rejected on any invalid character, otherwise
                            // the value is reformatted.
                            if (MediaType != EOCMediaTypes.Deposition)
                                if (strValue.IndexOfAny(Database.AppSettings.InvalidIdChars.ToCharArray()) >= 0)
                                {
                                    if (strMessage != null)
                                        strMessage = strValue + " contains invalid ID character(s)";
                                    // Leaving the switch here returns false with the
                                    // invalid-character message.
                                    break;
                                }
                                else
                                    strValue = Database.FormatL1ID(strValue, MediaType);

                            // Only the field in memory changes here; saving is left to the caller.
                            m_strMediaId = strValue;
                            bResult = true;
                        }
                    }
                    else
                        if (strMessage != null)
                            strMessage = "You must provide a valid ID";
                    break;

                case L1_PROP_RELATIVE_PATH:
                    // CheckRelativePath receives the inverse of bConfirmed. The result comes from
                    // SetRelativePath only when the check passes; otherwise it stays false.
                    if ((Database != null) && (Database.CheckRelativePath(this, strValue, (!bConfirmed))))
                        bResult = Database.SetRelativePath(this, strValue);
                    break;

                default:
                    bResult = base.SetProperty(iId, strValue, bConfirmed, out strMessage);
                    break;
            }

            return bResult;
        }
        /// <summary>
        /// Sums durations from the children according to media type, loading the children first if
        /// none are present.
        /// </summary>
        public override double GetDuration()
        {
            /***************************************************************************
             * Get duration in seconds for this media type.
             * Returns -1.0 if duration is not determinable (file may no longer exist)
             *  or if the duration can not be determined by the contents of the media.
             ****************************************************************************/
            int iIndex;
            
            double fSeconds = -1.0;
            
            switch (MediaType)
            {
                case EOCMediaTypes.Document:
                    // Documents have no duration and keep -1.0.
                    break;
                case EOCMediaTypes.AudioVisual:
                case EOCMediaTypes.Deposition:
                    if ((CxL2Records == null) || (CxL2Records.Count == 0))
                        Fill();

                    // AudioVisual and Deposition add up each child's duration: children of 30.5
                    // and 12 seconds give 42.5.
                    fSeconds = 0;
                    foreach (CCxL2Record cxL2 in CxL2Records)
                         fSeconds += cxL2.GetDuration();
                    break;
                case EOCMediaTypes.Presentation:
                    if ((CxL2Records == null) || (CxL2Records.Count == 0))
                        Fill();

                    // Clips, segments and designations add their source's duration, and pages add
                    // nothing. Wait time is added only when the presentation is not a playlist and
                    // the scene auto-advances. Example: a 20-second designation plus a page that
                    // auto-advances after 5 seconds gives 25.
                    fSeconds = 0;
                    for(iIndex = 0; iIndex < CxL2Records.Count; iIndex++)
                        if (CxL2Records[iIndex].GetSource() != null)
                        {
                            switch (CxL2Records[iIndex].GetSource().MediaType)
                            {
                                case EOCMediaTypes.Clip:
                                case EOCMediaTypes.Segment:
                                case EOCMediaTypes.Designation:
                                    fSeconds += CxL2Records[iIndex].GetSource().GetDuration();
                                    break;

                                case EOCMediaTypes.Page:
                                    break;
                            }

                            // Add wait time.
                            if (!(Playlist) && CxL2Records[iIndex].AutoAdvance)
                                fSeconds += CxL2Records[iIndex].WaitSeconds;
                        }
                        else
                            return -1.0;
                    break;
            }

            return fSeconds;
        }
        /// <summary>
        /// Sets the playlist bit directly, ignoring PresentationTypeFixed.
        /// </summary>
        public void SetPlaylistFlag(bool bPlaylist)
        {
           SetFlag((long)EOCL1Flags.Playlist, bPlaylist);
        }
        /// <summary>
        /// Recomputes the playlist bit from the children, unless the presentation type is fixed.
        /// </summary>
        public void SetPlaylistFlag()
        {
            if (!PresentationTypeFixed)
                SetFlag((long)EOCL1Flags.Playlist, CheckPlaylistFromChildren());
        }
        /// <summary>
        /// Only Documents and Presentations with a non-zero stored child count can report true.
        /// When the children are not loaded and bFill is false, it returns true without inspecting
        /// them. Otherwise it loads them and returns true as soon as any child can be cleaned.
        /// </summary>
        public override bool CanBeCleaned(bool bFill)
        {
            switch (MediaType)
            {
                case EOCMediaTypes.Document:
                case EOCMediaTypes.Presentation:
                    if (ChildCount > 0)
                    {
                        if (CxL2Records.Count == 0)
                        {
                            if (bFill == false)
                                return true;

                            Fill();
                        }

                        foreach (CCxL2Record cxL2 in CxL2Records)
                            if (cxL2.CanBeCleaned(bFill))
                                return true;
                    }
                    break;

            }

            return false;
        }
        /// <summary>
        /// Only IDs from the base class are recognised; any base result of zero or below becomes
        /// -1.
        /// </summary>
        public override int GetPropertyId(string strName)
        {
            int iId = -1;

            if ((iId = base.GetPropertyId(strName)) > 0)
                return iId;

            return -1;
        }
        /// <summary>
        /// Depositions are labelled by name; every other media type by media ID.
        /// </summary>
        public override string GetText()
        {
            switch (MediaType)
            {
                case EOCMediaTypes.Deposition:
                    return GetText(EOCTextModes.Name);
            }

            return GetText(EOCTextModes.MediaId);
        }
        /// <summary>
        /// The mode is a bit set, so modes can be combined. With MediaId and Name, an ID of "X1"
        /// and a name of "Exhibit" give "X1 - Exhibit". If the result is still empty, it falls back
        /// to the media ID.
        /// </summary>
        public override string GetText(EOCTextModes eMode)
        {
            string strText = "";

            if ((((int)eMode) & (int)EOCTextModes.MediaId) == (int)EOCTextModes.MediaId)
                strText = m_strMediaId;

            if ((((int)eMode) & (int)EOCTextModes.Name) == (int)EOCTextModes.Name)
                if (Name.Length > 0)
                {
                    if (strText.Length > 0)
                        strText += " - ";

                    strText += Name;
                }

            if (strText.Length == 0)
                strText = m_strMediaId;

            return strText;
        }
        /// <summary>
        /// Only presentations look up scenes; any other media type, or a missing database, gives
        /// null.
        /// </summary>
        public CCxL2Record GetSceneFromSource(CCxCaseRecord cxSource)
        {
            CCxL2Record cxScene = null;

            if (Database != null)
                if (MediaType == EOCMediaTypes.Presentation)
                    cxScene = Database.GetSceneFromSource(this, cxSource);

            return cxScene;
        }
        public CCxL2Record GetSceneFromLink(CCxL4Record cxLink)
        {
            CCxL2Record cxScene = null;

            if (Database != null)
                if (MediaType == EOCMediaTypes.Presentation)
                    cxScene = Database.GetSceneFromLink(this, cxLink);

            return cxScene;
        }
        /// <summary>
        /// A presentation counts as a playlist only when it has at least one scene, every scene has
        /// a source, every source is a Designation, and no scene auto-advances with a positive
        /// wait. An empty presentation and every other media type give false.
        /// </summary>
        public bool CheckPlaylistFromChildren()
        {
            bool bResult = false;

            if (MediaType == EOCMediaTypes.Presentation)
            {
                if (PresentationTypeFixed)
                    bResult = Playlist;
                else
                {
                    if (m_cxL2Records != null)
                    {
                        if (m_cxL2Records.Count == 0)
                            return bResult;

                        bResult = true;
                        foreach (CCxL2Record cxL2 in m_cxL2Records)
                        {
                            if (cxL2.GetSource() == null)
                            {
                                bResult = false;
                                break;
                            }

                            if (cxL2.GetSource().MediaType != EOCMediaTypes.Designation)
                            {
                                bResult = false;
                                break;
                            }

                            if (cxL2.AutoAdvance && cxL2.WaitSeconds > 0)
                            {
                                bResult = false;
                                break;
                            }
                        }
                    }
                }
            }

            return bResult;
        }
        #endregion
        #region Transcript handling
        /// <summary>
        /// Loads the transcripts when the collection is empty, then returns the first one; null
        /// when none exist.
        /// </summary>
        public CCxTranscript GetCxTranscript()
        {
            CCxTranscript cxTranscript = null;

            if (CxTranscripts != null)
            {
                if (CxTranscripts.Count == 0)
                    CxTranscripts.Fill();

                if (CxTranscripts.Count > 0)
                    cxTranscript = CxTranscripts[0];
            }
            return cxTranscript;
        }
        /// <summary>
        /// Created once and cached. If creation throws, the field is reset to null, so the next
        /// call tries again. The database is set only when the record belongs to a collection.
        /// </summary>
        public CCxTranscripts GetCxTranscripts()
        {
            if (m_cxTranscripts == null)
                try
                {
                    m_cxTranscripts = new CCxTranscripts();
                    m_cxTranscripts.CxL1Deposition = this;
                    if (Collection != null)
                        m_cxTranscripts.Database = Collection.Database;
                }
                catch
                {
                    m_cxTranscripts = null;
                }

            return m_cxTranscripts;
        }
        /// <summary>
        /// -1 unless the record is a deposition with a transcript; the value comes from the
        /// transcript's FirstPGLN.
        /// </summary>
        public long GetFirstPGLN()
        {
            CCxTranscript cxTranscript = null;
            long lPageGlobal;

            lPageGlobal = -1;
            if (MediaType == EOCMediaTypes.Deposition)
                cxTranscript = GetCxTranscript();

            if (cxTranscript != null)
                lPageGlobal = cxTranscript.FirstPGLN;

            return lPageGlobal;

        }
        /// <summary>
        /// Same rules as GetFirstPGLN, returning the transcript's LastPGLN.
        /// </summary>
        public long GetLastPGLN()
        {
            CCxTranscript cxTranscript = null;
            long lPageGlobal;

            lPageGlobal = -1;

            if (MediaType == EOCMediaTypes.Deposition)
                cxTranscript = GetCxTranscript();

            if (cxTranscript != null)
                lPageGlobal = cxTranscript.LastPGLN;

            return lPageGlobal;

        }
        /// <summary>
        /// Loads the children if none are present, then looks up a video scene by its XML ID.
        /// </summary>
        public CCxL2Record GetDepoVideo(String strXmlId)
        {
            if (CxL2Records.Count == 0)
                Fill();

            return CxL2Records.Find(strXmlId);
        }
        /// <summary>
        /// Appends this record's designation scenes to the given collection and returns how much
        /// its count grew. Scenes without a source are skipped. A null collection gives 0, and
        /// children are loaded only when bFillIfNeeded is true.
        /// </summary>
        public int GetDesignationScenes(CCxL2Records cxScenes, bool bFillIfNeeded)
        {
            int iAddedCount = 0;
            int iCount = 0;

            if(cxScenes != null)
            {
                if(CxL2Records.Count == 0)
                    if (bFillIfNeeded)
                        Fill();

                iCount = cxScenes.Count;
                foreach(CCxL2Record cxL2 in CxL2Records)
                    if (cxL2.GetSource() != null)
                        if (cxL2.GetSource().MediaType == EOCMediaTypes.Designation)
                            cxScenes.AddList(cxL2);

                iAddedCount = cxScenes.Count - iCount;
            }

            return iAddedCount;
        }
        /// <summary>
        /// Returns a new collection of designation scenes, or null when none were added.
        /// </summary>
        public CCxL2Records GetDesignationScenes(bool bFillIfNeeded)
        {
            CCxL2Records cxScenes = new CCxL2Records();

            if (GetDesignationScenes(cxScenes, bFillIfNeeded) <= 0)
                cxScenes = null;

            return cxScenes;
        }
        #endregion
    }
}
