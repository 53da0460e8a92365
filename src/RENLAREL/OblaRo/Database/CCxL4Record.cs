/*
 * Represents a fourth-level media record that sits under a CCxL3Record and links a playback
 * position or a page-and-line point to a source record. Its own state is a start time, a PGLN
 * value, a source id and type, and a cached source record that GetSource resolves lazily through
 * Database; five booleans are stored as bits of the inherited flags. FillPropertiesBag and
 * RefreshProperty publish these values to a property bag under fixed ids, while SetAttributes and
 * SetProperties copy them to and from a COCXmlLink. Whether the parent L3 is a Designation decides
 * if the record is named and shown by PGLN or by start time.
 */
using System;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Database
{
    #region CCxL4Record
    [Serializable]
    public class CCxL4Record : CCxCaseRecord
    {
        /// <summary>
        /// FillPropertiesBag adds each value under one of these ids and RefreshProperty switches on
        /// the same ids, so an id changed in one place must change in the other.
        /// </summary>
        protected const int L4_PROP_FIRST_ID = 4255;
        protected const int L4_PROP_MEDIA_TYPE = 4256;
        protected const int L4_PROP_MEDIA_PATH = 4257;
        protected const int L4_PROP_FILENAME = 4258;
        protected const int L4_PROP_DISPLAY_ORDER = 4259;
        protected const int L4_PROP_SPLIT_LINK = 4260;
        protected const int L4_PROP_UNLINK = 4261;
        protected const int L4_PROP_START = 4262;
        protected const int L4_PROP_START_TUNED = 4263;
        protected const int L4_PROP_PL = 4264;
        protected const int L4_PROP_SOURCE_ID = 4265;
        protected const int L4_PROP_SOURCE_TYPE = 4266;
        protected const int L4_PROP_SOURCE_BARCODE = 4267;
        protected const int L4_PROP_SOURCE_FILENAME = 4268;
        protected const int L4_PROP_SOURCE_PATH = 4269;
        protected const int L4_PROP_HIDE_TEXT = 4270;
        protected const int L4_PROP_HIDE_VIDEO = 4271;
        
        /// <summary>
        /// The parent L3. GetParent returns it, and its MediaType chooses between PGLN-based and
        /// time-based naming. m_lL3Id is a separate number that only the L3Id property reads or
        /// writes.
        /// </summary>
        protected CCxL3Record m_cxL3Record;
		protected long m_lL3Id;
        private double m_dStartTime;
		private long m_lPGLN;
		private string m_strSourceId = "";
        private EOCMediaTypes m_eSourceType;
		/// <summary>
		/// Cache for GetSource. Null means the source has not been resolved yet or could not be
		/// found.
		/// </summary>
		private CCxCaseRecord m_cxSource;

        public CCxL4Record()
        {

        }

        public CCxL4Record(CCxL3Record cxL3Record)
        {
            m_cxL3Record = cxL3Record;
        }
        /**
		 *  Copies record flags, but not AutoId
		 *
		 *  @param l3RecordOfClone New L3 records to link to.
		 */
		public CCxL4Record Clone(CCxL3Record l3RecordOfClone)
		{
            // AutoId is reset to 0. m_lL3Id and m_cxSource are not copied, so the clone resolves
            // its source again from the copied SourceId the first time GetSource is called.
            return new CCxL4Record(l3RecordOfClone)
            {
                m_lAutoId = 0,
                m_lBarcodeId = m_lBarcodeId,
                m_lFlags = m_lFlags,
                m_eMediaType = m_eMediaType,
                m_lCreatedBy = m_lCreatedBy,
                m_tsCreatedOn = m_tsCreatedOn,
                m_bModified = m_bModified,
                m_lModifiedBy = m_lModifiedBy,
                m_lChildCount = m_lChildCount,
                m_lDisplayOrder = m_lDisplayOrder,
                m_tsModifiedOn = m_tsModifiedOn,
                m_strName = m_strName,
                m_bHolding = m_bHolding,
                // specific to L4
                m_strSourceId = m_strSourceId,
                m_eSourceType = m_eSourceType,
                m_dStartTime = m_dStartTime,
                m_lPGLN = m_lPGLN,
            };
		}


		/**
		 *  Finds source link for this L4
		 *
		 *  @return L4 source, if found
		 */
		public CCxCaseRecord GetSource()
		{
			// Once a source is cached, it is returned even if SourceId changes later; only the
			// Source setter replaces it.
			if(m_cxSource != null)
				return m_cxSource;

			// A lookup runs only with a non-empty SourceId and a Database. A failed lookup leaves
			// the cache null, so the next call tries again.
			if(SourceId != null && SourceId.Length > 0 && Database != null)
				m_cxSource = Database.GetCaseRecord(SourceId, true);

			return m_cxSource;
		}

        public override EOCDataTypes GetDataType()
        {
            return EOCDataTypes.Media;
        }

        public override EOCMediaLevels GetMediaLevel()
        {
            return EOCMediaLevels.L4;
        }
        public override string GetMediaId()
        {
            // Walks up L3, then L2, then L1, and returns an empty string if any link in that chain
            // is missing.
            if (CxL3 != null && CxL3.CxL2 != null && CxL3.CxL2.CxL1 != null)
                return CxL3.CxL2.CxL1.GetMediaId();
            else
                return "";
        }

        public override CCxCaseRecord GetParent()
        {
            return m_cxL3Record;
        }

        public override void FillPropertiesBag(COCProperties propertyBag)
        {
            base.FillPropertiesBag(propertyBag);

            propertyBag.Add(L4_PROP_MEDIA_TYPE, "Type", m_eMediaType);
            propertyBag.Add(L4_PROP_MEDIA_PATH, "Path", GetFileSpec());
            propertyBag.Add(L4_PROP_FILENAME, "Filename", GetFileName());
            propertyBag.Add(L4_PROP_DISPLAY_ORDER, "Order", m_lDisplayOrder);
            propertyBag.Add(L4_PROP_START, "Start", (object)StartTime);
            propertyBag.Add(L4_PROP_START_TUNED, "Tuned", Tuned);
            propertyBag.Add(L4_PROP_SPLIT_LINK, "Split Screen", SplitScreen);
            propertyBag.Add(L4_PROP_UNLINK, "Unlink", Unlink);
            propertyBag.Add(L4_PROP_HIDE_TEXT, "Hide Text", HideText);
            propertyBag.Add(L4_PROP_HIDE_VIDEO, "Hide Video", HideVideo);

            // PG:LN is published only when the parent L3 is a Designation, the same test
            // GetDefaultName uses to choose PGLN naming.
            if (m_cxL3Record != null && m_cxL3Record.MediaType == EOCMediaTypes.Designation)
            {
                propertyBag.Add(L4_PROP_PL, "PG:LN", (object)COCHelper.PGLNToString(PGLN));
            }

            GetSourceProperties(propertyBag);

            return;
        }

        public void GetSourceProperties(COCProperties propertyBag)
        {
            CCxCaseRecord source = null;

            // Source Id and Source Type are always added, even when no source record resolves.
            propertyBag.Add(L4_PROP_SOURCE_ID, "Source Id", SourceId);
            propertyBag.Add(L4_PROP_SOURCE_TYPE, "Source Type", SourceType);

            if ((source = GetSource()) == null)
            {
                return;
            }

            // Only Page and Treatment sources add a barcode, filename and path. Other source types
            // add nothing more.
            switch (source.MediaType)
            {
                case EOCMediaTypes.Page:
                case EOCMediaTypes.Treatment:
                    propertyBag.Add(L4_PROP_SOURCE_BARCODE, "Source Barcode", source.GetBarcode());
                    propertyBag.Add(L4_PROP_SOURCE_FILENAME, "Source Filename", source.GetFileName());
                    propertyBag.Add(L4_PROP_SOURCE_PATH, "Source Path", source.GetFileSpec());
                    break;

                default:
                    break;

            }

            return;
        }

        /// <summary>
        /// Recomputes one property's value from current state. If the source does not resolve, the
        /// source barcode, filename and path cases leave the old value in place. The media type
        /// case leaves the value unchanged, and ids not handled here go to the base class.
        /// </summary>
        public override void RefreshProperty(COCProperty ocProperty)
        {
            switch (ocProperty.ID)
            {
                case L4_PROP_MEDIA_PATH:
                    ocProperty.Value = GetFileSpec();
                    break;

                case L4_PROP_FILENAME:
                    ocProperty.Value = GetFileName();
                    break;

                case L4_PROP_DISPLAY_ORDER:
                    ocProperty.Value = m_lDisplayOrder;
                    break;

                case L4_PROP_SPLIT_LINK:
                    ocProperty.Value = SplitScreen;
                    break;

                case L4_PROP_UNLINK:
                    ocProperty.Value = Unlink;
                    break;

                case L4_PROP_START:
                    ocProperty.Value = StartTime;
                    break;

                case L4_PROP_HIDE_TEXT:
                    ocProperty.Value = HideText;
                    break;

                case L4_PROP_HIDE_VIDEO:
                    ocProperty.Value = HideVideo;
                    break;

                case L4_PROP_START_TUNED:
                    ocProperty.Value = Tuned;
                    break;

                case L4_PROP_PL:
                    ocProperty.Value = COCHelper.PGLNToString(PGLN);
                    break;

                case L4_PROP_SOURCE_ID:
                    ocProperty.Value = SourceId;
                    break;

                case L4_PROP_SOURCE_TYPE:
                    ocProperty.Value = SourceType;
                    break;

                case L4_PROP_SOURCE_BARCODE:
                    if (GetSource() == null)
                    {
                        break;
                    }

                    // Here the barcode comes from Database.GetBarcode, whereas GetSourceProperties
                    // asks the source record itself.
                    ocProperty.Value = Database.GetBarcode(GetSource());
                    break;

                case L4_PROP_SOURCE_FILENAME:
                    if (GetSource() == null)
                    {
                        break;
                    }

                    ocProperty.Value = GetSource().GetFileName();
                    break;

                case L4_PROP_SOURCE_PATH:
                    if (GetSource() == null)
                    {
                        break;
                    }

                    ocProperty.Value = GetSource().GetFileSpec();
                    break;


                case L4_PROP_MEDIA_TYPE:
                    break;

                default:
                    base.RefreshProperty(ocProperty);
                    break;
            }

            return;
        }

        public override string GetText()
        {
            return GetDefaultName();
        }
		
		#region IOCItemOwner Members

        /// <summary>
        /// eMode is not consulted. Unlink takes precedence over the source, so a record named "Clip
        /// A" reads "Clip A - Clear Document" when unlinked, or "Clip A - " followed by the source
        /// barcode. If the default name is empty, the separator is omitted.
        /// </summary>
        public override string GetText(EOCTextModes eMode)
        {
            string strTitle = "";

            strTitle = GetDefaultName();
            if (Unlink == true)
            {
                strTitle += " - Clear Document";
            }
            else if (GetSource() != null)
            {
                if (strTitle.Length > 0) strTitle += " - ";
                strTitle += Database.GetBarcode(GetSource());
            }
            return strTitle;
        }
		
		#endregion

        /// <summary>
        /// Link records are named by their position: the PGLN when the parent is a Designation,
        /// otherwise the start time. Every other media type uses the stored Name.
        /// </summary>
        public override string GetDefaultName()
        {
            if (MediaType == EOCMediaTypes.Link)
            {
                if (m_cxL3Record != null && m_cxL3Record.MediaType == EOCMediaTypes.Designation)
                {
                    return COCHelper.PGLNToString(PGLN);
                }
                else
                {
                    return COCHelper.SecondsToString(StartTime);
                }
            }
            else
            {
                return Name;
            }
        }

        /// <summary>
        /// Copies this record's link state into the XML link, and always returns true.
        /// </summary>
        public bool SetAttributes(COCXmlLink xmlLink)
        {
            xmlLink.CaseDbID = Database.GetUniqueId(this);
            xmlLink.VideoPos = StartTime;
            xmlLink.IsTuned = Tuned;
            xmlLink.PGLN = PGLN;
            xmlLink.HideLink = Unlink;
            xmlLink.HideText = HideText;
            xmlLink.HideVideo = HideVideo;
            xmlLink.SplitScreen = SplitScreen;
            xmlLink.SourceDbID = SourceId;
            // If the source does not resolve, the raw SourceId stands in for its media id.
            if(GetSource() != null)
                xmlLink.SourceMediaID = Database.GetBarcode(GetSource());
            else
                xmlLink.SourceMediaID = xmlLink.SourceDbID ;
            if (PGLN > 0)
            {
                xmlLink.Page = COCHelper.PGLNToPage(PGLN);
                xmlLink.Line = COCHelper.PGLNToLine(PGLN);
            }
            else
            {
                xmlLink.Page = 0;
                xmlLink.Line = 0;
            }

            return true;
            
        }

        /// <summary>
        /// Reads the link state back from XML and rebuilds Name from PGLN or start time according
        /// to the parent's type. CxL3 must therefore be set before calling, since its MediaType is
        /// read without a null check.
        /// </summary>
        public bool SetProperties(COCXmlLink xmlLink)
        {
            CCxCaseRecord cxSource = null;

            StartTime = xmlLink.VideoPos;
            Tuned = xmlLink.IsTuned;
            PGLN = xmlLink.PGLN;
            Unlink = xmlLink.HideLink;
            HideText = xmlLink.HideText;
            HideVideo = xmlLink.HideVideo;
            SplitScreen = xmlLink.SplitScreen;
            
            SourceId = xmlLink.SourceDbID;
            if (CxL3.MediaType == EOCMediaTypes.Designation)
            {
                Name = COCHelper.PGLNToString(PGLN);
            }
            else
            {
                Name = COCHelper.SecondsToString(StartTime);
            }

            // Without a Database, SourceId keeps the XML value, the cached source and SourceType
            // are left as they were, and the method returns true.
            if (Database != null)
            {
                if (!Unlink && SourceId.Length > 0)
                {
                    cxSource = Database.GetCaseRecord(SourceId, false);
                    if (cxSource != null)
                    {
                        Source = cxSource;
                        SourceType = cxSource.MediaType;
                    }
                    else
                    {
                        // This is the only false result. SourceId keeps the unresolved id, but
                        // Source and SourceType are cleared.
                        Source = null;
                        SourceType = EOCMediaTypes.Unknown;
                        return false;
                    }
                }
                else
                {
                    // An unlinked record, or one with an empty id, drops every trace of a source,
                    // including SourceId.
                    Source = null;
                    SourceId = "";
                    SourceType = EOCMediaTypes.Unknown;
                }
            }

            return true;
        }

        public CCxL3Record CxL3
        {
            get { return m_cxL3Record; }
            set { m_cxL3Record = value; }
        }

        public long L3Id
        {
            set { m_lL3Id = value; }
            get { return m_lL3Id; }
        }

        public double StartTime
        {
            get { return m_dStartTime; }
            set { m_dStartTime = value; }
        }

        public long PGLN
        {
            get { return m_lPGLN; }
            set { m_lPGLN = value; }
        }

        /// <summary>
        /// The getter resolves lazily through GetSource. The setter replaces the cache without
        /// changing SourceId.
        /// </summary>
        public CCxCaseRecord Source
        {
            get { return GetSource(); }
            set { m_cxSource = value; }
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

        /// <summary>
        /// Each of these five properties uses its own bit, 1, 2, 4, 8 or 16, of the inherited
        /// flags, so they change independently, and Clone carries them over by copying m_lFlags.
        /// </summary>
        public bool Tuned
        {
            get { return GetFlag(2L); }
            set { SetFlag(2L, value); }
        }

        public bool Unlink
        {
            get { return GetFlag(1L); }
            set { SetFlag(1L, value); }
        }

        public bool SplitScreen
        {
            get { return GetFlag(4L); }
            set { SetFlag(4L, value); }
        }

        public bool HideVideo
        {
            get { return GetFlag(8L); }
            set { SetFlag(8L, value); }
        }

        public bool HideText
        {
            get { return GetFlag(16L); }
            set { SetFlag(16L, value); }
        }
    }

    #endregion
}
