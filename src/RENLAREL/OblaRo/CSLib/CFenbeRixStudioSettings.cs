/*
 * Holds the studio's conversion settings in memory and moves them to and from one group of a
 * grouped XML settings store. Every field starts at the public default constants, and Clear puts
 * the scalar values and the codec filter list back to those defaults. Load selects the group and
 * reads each key with the current field value as its fallback, then settles the codec filter mode
 * against the filter list. Save writes the same scalar keys and codec names back and seeds numbered profile
 * entries from the registered list. Each instance builds and names its own event trigger, which
 * Copy leaves alone.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class CFenbeRixStudioSettings
    {

        //--------------------------------------------
        // Public Constants
        //--------------------------------------------
        private const string SETTINGS_GROUP_NAME                    = "OblaRoVideoStudio";

        /// <summary>
        /// Defaults for the WMV output, used both as field initializers and by Clear; Load falls
        /// back to the current field value, so these apply only until a stored value replaces them.
        /// </summary>
        public const float  STUDIO_WMV_FRAME_RATE                   = 30.0F;
        public const Int16  STUDIO_WMV_WIDTH                        = 320;
        public const Int16  STUDIO_WMV_HEIGHT                       = 240;

        /// <summary>
        /// Defaults for the MPEG output, shared by the field initializers and Clear.
        /// </summary>
        public const float  STUDIO_MPEG_FRAME_RATE                  = 29.97F;
        public const Int16  STUDIO_MPEG_WIDTH                       = 352;
        public const Int16  STUDIO_MPEG_HEIGHT                      = 240;
        public const int    STUDIO_MPEG_VIDEO_BIT_RATE              = 1150000;
        public const int    STUDIO_MPEG_AUDIO_BIT_RATE              = 224000;
        public const int    STUDIO_MPEG_AUDIO_SAMPLE_RATE           = 48000;

        /// <summary>
        /// Key names in the store; renaming any of them leaves values saved under the old name
        /// unread, so Load keeps the current value instead.
        /// </summary>
        private const string SETTING_KEY_WMV_FRAME_RATE             = "WMVFrameRate";
        private const string SETTING_KEY_WMV_WIDTH                  = "WMVWidth";
        private const string SETTING_KEY_WMV_HEIGHT                 = "WMVHeight";

        private const string SETTING_KEY_MPEG_FRAME_RATE            = "MPGFrameRate";
        private const string SETTING_KEY_MPEG_WIDTH                 = "MPGWidth";
        private const string SETTING_KEY_MPEG_HEIGHT                = "MPGHeight";
        private const string SETTING_KEY_MPEG_VIDEO_BIT_RATE        = "MPGVideoBitRate";
        private const string SETTING_KEY_MPEG_AUDIO_BIT_RATE        = "MPGAudioBitRate";
        private const string SETTING_KEY_MPEG_AUDIO_SAMPLE_RATE     = "MPGAudioSampleRate";

        private const string SETTING_KEY_SOURCE_STRETCH_MODE        = "SourceStretchMode";
        private const string SETTING_KEY_CODEC_FILTER_MODE          = "CodecFilterMode";
        /// <summary>
        /// Prefix for numbered codec keys, which Save writes and Load reads as Codec1, Codec2 and so on.
        /// </summary>
        private const string SETTING_KEY_CODEC_BASE                 = "Codec";

        /// <summary>
        /// Prefix for numbered profile entries, each carrying the ID and Label attributes below,
        /// read by Load and written by Save as WMVProfile1, WMVProfile2 and so on.
        /// </summary>
        private const string SETTING_KEY_PROFILE_BASE               = "WMVProfile";
        private const string SETTING_ATTRIBUTE_PROFILE_ID           = "ID";
        private const string SETTING_ATTRIBUTE_PROFILE_LABEL        = "Label";

        //--------------------------------------------
        // Private Variables
        //--------------------------------------------
        private EOCCodecFilterMode              m_eCodecFilterMode          = EOCCodecFilterMode.None;
        private EFenbeRixSourceStretchMode       m_eSourceStretchMode        = EFenbeRixSourceStretchMode.Stretch;

        /// <summary>
        /// Each instance builds its own trigger; Copy does not touch it, so a copy keeps a separate
        /// trigger from its source.
        /// </summary>
        private COCSysEventTrigger              m_sysEventTrigger           = new COCSysEventTrigger();

        /// <summary>
        /// Fields start at the public defaults, so a new object holds usable values before Load
        /// runs.
        /// </summary>
        private float                           m_fWMVFrameRate             = STUDIO_WMV_FRAME_RATE;
        private Int16                           m_sWMVWidth                 = STUDIO_WMV_WIDTH;
        private Int16                           m_sWMVHeight                = STUDIO_WMV_HEIGHT;

        private float                           m_fMPEGFrameRate            = STUDIO_MPEG_FRAME_RATE;
        private Int16                           m_sMPEGWidth                = STUDIO_MPEG_WIDTH;
        private Int16                           m_sMPEGHeight               = STUDIO_MPEG_HEIGHT;
        private int                             m_iMPEGVideoBitRate         = STUDIO_MPEG_VIDEO_BIT_RATE;
        private int                             m_iMPEGAudioBitRate         = STUDIO_MPEG_AUDIO_BIT_RATE;
        private int                             m_iMPEGAudioSampleRate      = STUDIO_MPEG_AUDIO_SAMPLE_RATE;

        /// <summary>
        /// Codec filter names; Load appends stored names and may replace them with the Standard
        /// set, and Copy rebuilds the list element by element.
        /// </summary>
        private List<string>                    m_filterCodecs              = new List<string>();

        /// <summary>
        /// Profile IDs filled by callers through the getter; Save writes them only while no
        /// filtered profiles exist.
        /// </summary>
        private List<string>                    m_registeredWMVProfiles     = new List<string>();
        /// <summary>
        /// Maps label to profile ID, filled by Load; a profile stored without a label is keyed by
        /// its ID.
        /// </summary>
        private Dictionary<string, string>      m_filteredWMVProfiles       = new Dictionary<string, string>();

        // PROPERTY: SysEventTrigger
        //------------------------------------------------------------------------
        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                return m_sysEventTrigger;
            }
        }

        // PROPERTY: SourceStretchMode
        //------------------------------------------------------------------------
        public EFenbeRixSourceStretchMode SourceStretchMode
        {
            get
            {
                return m_eSourceStretchMode;
            }
            set
            {
                m_eSourceStretchMode = value;
            }
        }

        // PROPERTY: CodecFilterMode
        //------------------------------------------------------------------------
        public EOCCodecFilterMode CodecFilterMode
        {
            get
            {
                return m_eCodecFilterMode;
            }
            set
            {
                m_eCodecFilterMode = value;
            }
        }

        // PROPERTY: FilterCodecs
        //------------------------------------------------------------------------
        public List<string> FilterCodecs
        {
            get
            {
                // The live list is returned, so callers adding or removing names change this
                // object's state directly.
                return m_filterCodecs;
            }
        }

        // PROPERTY: WMVFrameRate
        //------------------------------------------------------------------------
        public float WMVFrameRate
        {
            get
            {
                return m_fWMVFrameRate;
            }
            set
            {
                m_fWMVFrameRate = value;
            }
        }

        // PROPERTY: WMVWidth
        //------------------------------------------------------------------------
        public Int16 WMVWidth 
        { 
            get 
            { 
                return m_sWMVWidth; 
            } 
            set 
            { 
                m_sWMVWidth = value; 
            } 
        }

        // PROPERTY: WMVHeight
        //------------------------------------------------------------------------
        public Int16 WMVHeight 
        { 
            get 
            { 
                return m_sWMVHeight; 
            } 
            set 
            { 
                m_sWMVHeight = value; 
            } 
        }

        // PROPERTY: MPEGFrameRate
        //------------------------------------------------------------------------
        public float MPEGFrameRate
        {
            get
            {
                return m_fMPEGFrameRate;
            }
            set
            {
                m_fMPEGFrameRate = value;
            }
        }

        // PROPERTY: MPEGWidth
        //------------------------------------------------------------------------
        public Int16 MPEGWidth 
        { 
            get 
            { 
                return m_sMPEGWidth; 
            } 
            set 
            { 
                m_sMPEGWidth = value; 
            } 
        }

        // PROPERTY: MPEGHeight
        //------------------------------------------------------------------------
        public Int16 MPEGHeight 
        { 
            get 
            { 
                return m_sMPEGHeight; 
            } 
            set 
            { 
                m_sMPEGHeight = value; 
            } 
        }

        // PROPERTY: MPEGVideoBitRate
        //------------------------------------------------------------------------
        public int MPEGVideoBitRate
        {
            get
            {
                return m_iMPEGVideoBitRate;
            }
            set
            {
                m_iMPEGVideoBitRate = value;
            }
        }

        // PROPERTY: MPEGAudioBitRate
        //------------------------------------------------------------------------
        public int MPEGAudioBitRate
        {
            get
            {
                return m_iMPEGAudioBitRate;
            }
            set
            {
                m_iMPEGAudioBitRate = value;
            }
        }

        // PROPERTY: MPEGAudioSampleRate
        //------------------------------------------------------------------------
        public int MPEGAudioSampleRate
        {
            get
            {
                return m_iMPEGAudioSampleRate;
            }
            set
            {
                m_iMPEGAudioSampleRate = value;
            }
        }

        // PROPERTY: RegisteredWMVProfiles
        //------------------------------------------------------------------------
        public List<string> RegisteredWMVProfiles
        {
            get
            {
                // Returned live; callers fill this list for Save to write.
                return m_registeredWMVProfiles;
            }
        }

        // PROPERTY: FilteredWMVProfiles
        //------------------------------------------------------------------------
        public Dictionary<string, string> FilteredWMVProfiles
        {
            get
            {
                // Returned live; Load adds to it and Save checks its count, so any entry here
                // stops Save from writing the registered profiles.
                return m_filteredWMVProfiles;
            }
        }

        //------------------------------------------------------------------------
        // Constructors and Destructors.
        //------------------------------------------------------------------------

        // FUNCTION: CFenbeRixStudioSettings
        //------------------------------------------------------------------------
        public CFenbeRixStudioSettings()
        {
            Initialize();
        }

    
        // FUNCTION: CFenbeRixStudioSettings
        //------------------------------------------------------------------------
        public CFenbeRixStudioSettings( CFenbeRixStudioSettings O )
        {
            // Initialize runs first so the trigger is named even when O is null, in which case the
            // new object keeps every default.
            Initialize();
            if ( O != null )
            {
                Copy( O );
            }
        }

        //------------------------------------------------------------------------
        // Public Member Functions
        //------------------------------------------------------------------------

        // FUNCTION: Copy()
        //------------------------------------------------------------------------
        public void Copy( CFenbeRixStudioSettings O )
        {
            // Assigns through the properties so all of O's scalar values overwrite this object's;
            // O must not be null because its members are read directly.
            SourceStretchMode = O.SourceStretchMode;
            CodecFilterMode = O.CodecFilterMode;
            WMVFrameRate = O.WMVFrameRate;
            WMVWidth = O.WMVWidth;
            WMVHeight = O.WMVHeight;
            MPEGFrameRate = O.MPEGFrameRate;
            MPEGWidth = O.MPEGWidth;
            MPEGHeight = O.MPEGHeight;
            MPEGVideoBitRate = O.MPEGVideoBitRate;
            MPEGAudioBitRate = O.MPEGAudioBitRate;
            MPEGAudioSampleRate = O.MPEGAudioSampleRate;

            // Clearing first makes this list equal to O's list instead of appending O's names to
            // the existing ones.
            FilterCodecs.Clear();
            foreach ( string s in O.FilterCodecs )
            {
                FilterCodecs.Add( s );
            }
        }


        /// <summary>
        /// Restores both modes, every scalar value and the codec filter list to the values the
        /// fields start with; the profile collections and the event trigger are left as they are.
        /// </summary>
        public void Clear() {
			m_eSourceStretchMode = EFenbeRixSourceStretchMode.Stretch;
			m_eCodecFilterMode = EOCCodecFilterMode.None;
			m_filterCodecs.Clear();

			m_fWMVFrameRate = STUDIO_WMV_FRAME_RATE;
			m_sWMVWidth = STUDIO_WMV_WIDTH;
			m_sWMVHeight = STUDIO_WMV_HEIGHT;

			m_fMPEGFrameRate = STUDIO_MPEG_FRAME_RATE;
			m_sMPEGWidth = STUDIO_MPEG_WIDTH;
			m_sMPEGHeight = STUDIO_MPEG_HEIGHT;
			m_iMPEGVideoBitRate = STUDIO_MPEG_VIDEO_BIT_RATE;
			m_iMPEGAudioBitRate = STUDIO_MPEG_AUDIO_BIT_RATE;
			m_iMPEGAudioSampleRate = STUDIO_MPEG_AUDIO_SAMPLE_RATE;
		}

        // SETTINGS: Load()
        //----------------------------------------------------------------------------
        //
        // NOTES: Will load Video Studio settings from Xml
        //
        public void Load( COCXmlSettings xmlSettings )
        {
            int i = 0;

            string      strCKey = "";
            string      strValue = "";

            string      strProfileID = "";
            string      strProfileLabel = "";

            // Load and Save both select the same OblaRoVideoStudio group; if SetGroup returns
            // false every field keeps its value and only the filter-mode checks at the end run.
            if ( xmlSettings.SetGroup( SETTINGS_GROUP_NAME ) )
            {
                // Each read passes the current field value as fallback, so a missing key keeps
                // what was there; for example, a store lacking WMVWidth leaves a fresh object's
                // width at 320.
                m_fWMVFrameRate             = xmlSettings.ReadSingle(SETTING_KEY_WMV_FRAME_RATE, m_fWMVFrameRate);
                m_sWMVWidth                 = xmlSettings.ReadShort(SETTING_KEY_WMV_WIDTH, m_sWMVWidth);
                m_sWMVHeight                = xmlSettings.ReadShort(SETTING_KEY_WMV_HEIGHT, m_sWMVHeight);

                m_fMPEGFrameRate            = xmlSettings.ReadSingle(SETTING_KEY_MPEG_FRAME_RATE, m_fMPEGFrameRate);
                m_sMPEGWidth                = xmlSettings.ReadShort(SETTING_KEY_MPEG_WIDTH, m_sMPEGWidth);
                m_sMPEGHeight               = xmlSettings.ReadShort(SETTING_KEY_MPEG_HEIGHT, m_sMPEGHeight);
                m_iMPEGVideoBitRate         = xmlSettings.ReadInteger(SETTING_KEY_MPEG_VIDEO_BIT_RATE, m_iMPEGVideoBitRate);
                m_iMPEGAudioBitRate         = xmlSettings.ReadInteger(SETTING_KEY_MPEG_AUDIO_BIT_RATE, m_iMPEGAudioBitRate);
                m_iMPEGAudioSampleRate      = xmlSettings.ReadInteger(SETTING_KEY_MPEG_AUDIO_SAMPLE_RATE, m_iMPEGAudioSampleRate);

                // Enum.Parse throws when the stored text is null, empty or not a name or number of
                // the enum; the catch then resets the mode to Stretch rather than keeping the
                // current value.
                try
                {
                    m_eSourceStretchMode    = (EFenbeRixSourceStretchMode)Enum.Parse( typeof( EFenbeRixSourceStretchMode ), xmlSettings.Read( SETTING_KEY_SOURCE_STRETCH_MODE ) );
                }
                catch
                {
                    m_eSourceStretchMode    = EFenbeRixSourceStretchMode.Stretch;
                }

                // Same pattern as above: any text Enum.Parse rejects sets the mode to None.
                try
                {
                    m_eCodecFilterMode      = (EOCCodecFilterMode)Enum.Parse( typeof( EOCCodecFilterMode ), xmlSettings.Read( SETTING_KEY_CODEC_FILTER_MODE ) );
                }
                catch
                {
                    m_eCodecFilterMode      = EOCCodecFilterMode.None;
                }

                
                // FilterCodecs...
                i = 1;
                // Reads Codec1 up to Codec24 and stops at the first empty or missing entry; with
                // Codec1 and Codec2 set and Codec3 missing, two names are appended and Codec4 is
                // never read even if present.
                while ( i < 25 )
                {
                    strCKey = SETTING_KEY_CODEC_BASE + i.ToString();
                    strValue = xmlSettings.Read( strCKey, "" );

                    if ( strValue.Length <= 0 )
                    {
                        break;
                    }

                    m_filterCodecs.Add( strValue );

                    ++i;
                }


                // Allow for 24 Video Codec Profiles...
                i = 1;
                // Reads WMVProfile1 to WMVProfile24 the same way, stopping at the first entry
                // whose ID attribute is empty or missing.
                while ( i < 25 )
                {
                    strCKey = SETTING_KEY_PROFILE_BASE + i.ToString();

                    strProfileID = xmlSettings.Read( strCKey, SETTING_ATTRIBUTE_PROFILE_ID, "" );
                    if ( strProfileID.Length <= 0 )
                    {
                        break;
                    }

                    strProfileLabel = xmlSettings.Read( strCKey, SETTING_ATTRIBUTE_PROFILE_LABEL, "" );
                    // A missing label falls back to the ID, so an entry Save wrote with ID A and
                    // an empty label is loaded as the pair A to A.
                    if ( strProfileLabel.Length == 0 )
                    {
                        strProfileLabel = strProfileID;
                    }

                    m_filteredWMVProfiles[strProfileLabel] = strProfileID;

                    ++i;
                }
            }


            // Default CodecFilters...
            if ( CodecFilterMode == EOCCodecFilterMode.Standard )
            {
                // Runs whether or not the group was found: Standard mode always discards any
                // loaded names and uses this fixed set of six filters.
                FilterCodecs.Clear();

                FilterCodecs.Add("MPEG-I Stream Splitter");
                FilterCodecs.Add("MPEG Video Decoder");
                FilterCodecs.Add("MPEG Audio Decoder");
                FilterCodecs.Add("AVI Decompressor");
                FilterCodecs.Add("Color Space Converter");
                FilterCodecs.Add("ACM Wrapper");
            }
            else if ( CodecFilterMode != EOCCodecFilterMode.None && FilterCodecs.Count == 0 )
            {
                // Any other non-None mode with no names to filter falls back to None, so after
                // Load a filtering mode is never left active with an empty list.
                CodecFilterMode = EOCCodecFilterMode.None;
            }
        }


        // SETTINGS: Save()
        //----------------------------------------------------------------------------
        //
        // NOTES: Saves Video Studio settings to Xml Settings class...
        //
        public void Save( COCXmlSettings xmlSettings )
        {
            int         iProfile = 1;
            string      strProfileKey = "";

            // When SetGroup fails nothing is written.
            if ( xmlSettings.SetGroup( SETTINGS_GROUP_NAME ) )
            {
                // Writes the same keys Load reads, so a Save followed by a Load restores these
                // values.
                xmlSettings.Write(SETTING_KEY_WMV_FRAME_RATE,           m_fWMVFrameRate);
                xmlSettings.Write(SETTING_KEY_WMV_WIDTH,                m_sWMVWidth);
                xmlSettings.Write(SETTING_KEY_WMV_HEIGHT,               m_sWMVHeight);

                xmlSettings.Write(SETTING_KEY_MPEG_FRAME_RATE,          m_fMPEGFrameRate);
                xmlSettings.Write(SETTING_KEY_MPEG_WIDTH,               m_sMPEGWidth);
                xmlSettings.Write(SETTING_KEY_MPEG_HEIGHT,              m_sMPEGHeight);
                xmlSettings.Write(SETTING_KEY_MPEG_VIDEO_BIT_RATE,      m_iMPEGVideoBitRate);
                xmlSettings.Write(SETTING_KEY_MPEG_AUDIO_BIT_RATE,      m_iMPEGAudioBitRate);
                xmlSettings.Write(SETTING_KEY_MPEG_AUDIO_SAMPLE_RATE,   m_iMPEGAudioSampleRate);

                xmlSettings.Write( SETTING_KEY_SOURCE_STRETCH_MODE,     m_eSourceStretchMode );
                xmlSettings.Write( SETTING_KEY_CODEC_FILTER_MODE,       m_eCodecFilterMode );

                // FilterCodecs as Codec1, Codec2 and so on, ended by an empty entry for Load to stop at
                for ( int iCodec = 0; iCodec < m_filterCodecs.Count && iCodec < 24; ++iCodec )
                    xmlSettings.Write( SETTING_KEY_CODEC_BASE + ( iCodec + 1 ).ToString(), m_filterCodecs[iCodec] );
                xmlSettings.Write( SETTING_KEY_CODEC_BASE + ( Math.Min( m_filterCodecs.Count, 24 ) + 1 ).ToString(), "" );

                // Profiles are seeded from the registered list only while no filtered profiles
                // exist; registered A and B produce WMVProfile1 with ID A and WMVProfile2 with ID
                // B, both with empty labels, which the next Load turns into labels A and B.
                if ( m_filteredWMVProfiles.Count == 0 && m_registeredWMVProfiles.Count > 0 )
                {
                    foreach ( string s in m_registeredWMVProfiles )
                    {
                        strProfileKey = SETTING_KEY_PROFILE_BASE + iProfile.ToString();
                        xmlSettings.Write( strProfileKey, SETTING_ATTRIBUTE_PROFILE_ID, s );
                        xmlSettings.Write( strProfileKey, SETTING_ATTRIBUTE_PROFILE_LABEL, "" );
                        ++iProfile;
                    }
                }
            }
        }



        //------------------------------------------------------------------------
        // Private/Protected Member Functions
        //------------------------------------------------------------------------

        // FUNCTION: Initialize()
        //------------------------------------------------------------------------
        private void Initialize()
        {
            // Both constructors call this, so every instance's trigger carries the same fixed
            // name.
            m_sysEventTrigger.Name = "Video Studio Settings";
        }
    }
}
