/*
 * Holds the options for registering files: how a file name is split into a media ID and a file
 * part, whether leading zeros are stripped, and several PDF splitting choices. Load and Save move
 * every option through one named group of a COCXmlSettings store, and Clone copies them all.
 * SplitName takes its splitter from GetSplitter, which SplitMode and CustomSplitter drive. It then
 * trims the media ID and strips its zeros as StripZeros says.
 */
using System;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCRegisterSettings
    {
        /// <summary>
        /// These strings are the group and key names in the settings file and are shared by Load
        /// and Save. Renaming one makes earlier saved values unreadable, and Load then keeps the
        /// defaults for them.
        /// </summary>
        private string  SETTINGS_SECTION_NAME                   = "OblaRoRegistration";
        private string  SETTING_KEY_SPLIT_MODE                  = "SplitMode";
        private string  SETTING_KEY_CUSTOM_SPLITTER             = "CustomSplitter";
        private string  SETTING_KEY_SHOW_ON_DROP                = "ShowOnDrop";
        private string  SETTING_KEY_STRIP_ZEROS                 = "StripZeros";
        private string  SETTING_KEY_SPLIT_MULTIPAGE_FILES       = "SplitMultiPageFiles";
        private string  SETTING_KEY_PDF_SPLITTER_FORMAT         = "PDFSplitterFormat";
        private string  SETTING_KEY_PDF_SPLITTER_COLORS         = "PDFSplitterColors";
        private string  SETTING_KEY_PDF_SPLITTER_RESOLUTION     = "PDFSplitterResolution";
        private string  SETTING_KEY_PDF_SPLITTER_COLOR_THRESHOLD = "PDFSplitterColorThreshold";
        private string  SETTING_KEY_PDF_SPLITTER_RASTERIZE      = "PDFSplitterRasterize";
        private string  SETTING_KEY_PDF_SPLITTER_FLATTEN        = "PDFSplitterFlatten";
        private string  SETTING_KEY_FILENAMES_ARE_ID_NAME       = "FilenamesAreIdName";
        private string  SETTING_KEY_FILENAMES_ARE_BATES         = "FilenamesAreBates";
        private string  SETTING_KEY_WARN_ON_DUPE_BATES          = "WarnOnDupeBates";

        /// <summary>
        /// There is no initializer, so a new instance starts at the zero value of
        /// EOCRegisterSplitModes.
        /// </summary>
        private EOCRegisterSplitModes   m_eSplitMode;
        /// <summary>
        /// Starts empty, so Custom mode splits nothing until a splitter is set.
        /// </summary>
        private string                  m_strCustomSplitter     = "";
        private EOCStripZeros           m_eStripZeros           = EOCStripZeros.All;
        private bool                    m_bShowOnDrop           = true;
        /// <summary>
        /// Using new on an enum gives its zero value.
        /// </summary>
        private EPdfSplitterFormats     m_ePdfSplitterFormat    = new EPdfSplitterFormats();
        private EPdfSplitterColors      m_ePdfSplitterColors    = EPdfSplitterColors.Detect;
        private EPdfSplitterResolutions m_ePdfSplitterResolution = EPdfSplitterResolutions.Medium;
        private bool                    m_bSplitMultiPageFiles  = true;
        private bool                    m_bPdfSplitterRasterize = true;
        private int                     m_iPdfSplitterColorThreshold = 10000;
        private bool                    m_bPdfSplitterFlatten   = true;
        private bool                    filenamesAreIdName      = true;
        private bool                    filenamesAreBates       = false;
        private bool                    warnOnDupeBates         = false;


        public COCRegisterSettings()
        { }


        /// <summary>
        /// Every field is an enum, bool, int or string, so the copy shares no changeable state with
        /// the original and can be edited separately.
        /// </summary>
        public COCRegisterSettings Clone()
        {
            return new COCRegisterSettings
            {
                m_eSplitMode            = this.m_eSplitMode,
                m_strCustomSplitter     = this.m_strCustomSplitter,
                m_eStripZeros           = this.m_eStripZeros,
                m_bShowOnDrop           = this.m_bShowOnDrop,
                m_ePdfSplitterFormat    = this.m_ePdfSplitterFormat,
                m_ePdfSplitterColors    = this.m_ePdfSplitterColors,
                m_ePdfSplitterResolution = this.m_ePdfSplitterResolution,
                m_bSplitMultiPageFiles  = this.m_bSplitMultiPageFiles,
                m_bPdfSplitterRasterize = this.m_bPdfSplitterRasterize,
                m_iPdfSplitterColorThreshold = this.m_iPdfSplitterColorThreshold,
                m_bPdfSplitterFlatten   = this.m_bPdfSplitterFlatten,
                filenamesAreBates       = this.filenamesAreBates,
                filenamesAreIdName      = this.filenamesAreIdName,
                warnOnDupeBates         = this.warnOnDupeBates
            };
        }


        /// <summary>
        /// load from XML settings file
        /// </summary>
        /// <param name="xmlSettings"></param>
        public void Load(COCXmlSettings xmlSettings)
        {
            // If SetGroup fails, nothing is read and all fields keep their values. Each read
            // passes the field's current value as the default, so a missing key leaves that option
            // unchanged rather than resetting it.
            if (xmlSettings.SetGroup(SETTINGS_SECTION_NAME))
            {
                this.m_bShowOnDrop          = xmlSettings.ReadBool      (this.SETTING_KEY_SHOW_ON_DROP, this.m_bShowOnDrop);
                // The result of ReadEnum is cast back to the field's own enum type.
                this.m_eSplitMode           = (EOCRegisterSplitModes)        xmlSettings.ReadEnum      (this.SETTING_KEY_SPLIT_MODE, this.m_eSplitMode);
                this.m_strCustomSplitter    = (String)                xmlSettings.Read          (this.SETTING_KEY_CUSTOM_SPLITTER, this.m_strCustomSplitter);

                this.m_eStripZeros          = (EOCStripZeros)        xmlSettings.ReadEnum      (this.SETTING_KEY_STRIP_ZEROS, this.m_eStripZeros);
                this.m_bSplitMultiPageFiles = xmlSettings.ReadBool      (this.SETTING_KEY_SPLIT_MULTIPAGE_FILES, this.m_bSplitMultiPageFiles);
                this.m_ePdfSplitterFormat   = (EPdfSplitterFormats)      xmlSettings.ReadEnum      (this.SETTING_KEY_PDF_SPLITTER_FORMAT, this.m_ePdfSplitterFormat);
                this.m_ePdfSplitterColors   = (EPdfSplitterColors)       xmlSettings.ReadEnum      (this.SETTING_KEY_PDF_SPLITTER_COLORS, this.m_ePdfSplitterColors);
                this.m_ePdfSplitterResolution = (EPdfSplitterResolutions) xmlSettings.ReadEnum     (this.SETTING_KEY_PDF_SPLITTER_RESOLUTION, this.m_ePdfSplitterResolution);
                this.m_iPdfSplitterColorThreshold = xmlSettings.ReadInteger (this.SETTING_KEY_PDF_SPLITTER_COLOR_THRESHOLD, this.m_iPdfSplitterColorThreshold);
                this.m_bPdfSplitterRasterize = xmlSettings.ReadBool     (this.SETTING_KEY_PDF_SPLITTER_RASTERIZE, this.m_bPdfSplitterRasterize);
                this.m_bPdfSplitterFlatten  = xmlSettings.ReadBool      (this.SETTING_KEY_PDF_SPLITTER_FLATTEN, this.m_bPdfSplitterFlatten);
                this.filenamesAreBates      = xmlSettings.ReadBool      (this.SETTING_KEY_FILENAMES_ARE_BATES, this.filenamesAreBates);
                this.filenamesAreIdName     = xmlSettings.ReadBool      (this.SETTING_KEY_FILENAMES_ARE_ID_NAME, this.filenamesAreIdName);
                this.warnOnDupeBates	    = xmlSettings.ReadBool      (this.SETTING_KEY_WARN_ON_DUPE_BATES, this.warnOnDupeBates);
            }
        }



        /// <summary>
        /// save to XML settings file
        /// </summary>
        /// <param name="xmlSettings"></param>
        public void Save(COCXmlSettings xmlSettings)
        {
            // If SetGroup fails, nothing is written. The keys match Load one for one, so a Save
            // followed by a Load round-trips every field.
            if (xmlSettings.SetGroup(SETTINGS_SECTION_NAME))
            {
                xmlSettings.Write           (this.SETTING_KEY_SHOW_ON_DROP, this.m_bShowOnDrop);
                xmlSettings.Write           (this.SETTING_KEY_SPLIT_MODE, this.m_eSplitMode);
                xmlSettings.Write           (this.SETTING_KEY_CUSTOM_SPLITTER, this.m_strCustomSplitter);

                xmlSettings.Write           (this.SETTING_KEY_STRIP_ZEROS, this.m_eStripZeros);
                xmlSettings.Write           (this.SETTING_KEY_SPLIT_MULTIPAGE_FILES, this.m_bSplitMultiPageFiles);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_FORMAT, this.m_ePdfSplitterFormat);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_COLORS, this.m_ePdfSplitterColors);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_RESOLUTION, this.m_ePdfSplitterResolution);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_COLOR_THRESHOLD, this.m_iPdfSplitterColorThreshold);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_RASTERIZE, this.m_bPdfSplitterRasterize);
                xmlSettings.Write           (this.SETTING_KEY_PDF_SPLITTER_FLATTEN, this.m_bPdfSplitterFlatten);
                xmlSettings.Write           (this.SETTING_KEY_FILENAMES_ARE_BATES, this.filenamesAreBates);
                xmlSettings.Write           (this.SETTING_KEY_FILENAMES_ARE_ID_NAME, this.filenamesAreIdName);
                xmlSettings.Write           (this.SETTING_KEY_WARN_ON_DUPE_BATES, this.warnOnDupeBates);
            }
        }



        /// <summary>
        /// determine split character to be used
        /// </summary>
        /// <returns> split character as string</returns>
        public string GetSplitter()
        {
            string strSplitter = "";

            // Space mode and any unlisted value both give a single space. None gives an empty
            // string, and Custom gives CustomSplitter as stored, which may also be empty.
            switch (this.SplitMode)
            {
                case EOCRegisterSplitModes.None     : strSplitter = ""; break;
                case EOCRegisterSplitModes.Hyphen   : strSplitter = "-"; break;
                case EOCRegisterSplitModes.Custom   : strSplitter = this.CustomSplitter; break;
                case EOCRegisterSplitModes.Space    :
                default : strSplitter = " "; break;
            }

            // The result can be empty, which SplitName treats as no split.
            return strSplitter;
        }




        /// <summary>
        /// split file name into media ref and filename
        /// media ref is piece before split character
        ///</summary>
        /// <param name="rMediaID">full filename in/</param>
        /// <returns>filename</returns>
        public string SplitName(ref string rMediaID)
        {
            // rMediaID comes in as the whole name and leaves as the media ID, while the file part
            // is returned. For example, in Hyphen mode "0012-Letter.pdf" finds "-" at 4, returns
            // "Letter.pdf" and leaves "0012" before zero stripping. The name passed in must not be
            // null.
            string strSplitter = "";
            string strFile = "";
            int iPos = 0;

            // Splitter recomputes the string from SplitMode and CustomSplitter on each read.
            strSplitter = this.Splitter;

            if (strSplitter.Length > 0)
            {
                // A position of at least 1 is required. A splitter that is missing or sits at the
                // very start splits nothing, so the whole name stays the media ID and the file
                // part is empty.
                if ((iPos = rMediaID.IndexOf(strSplitter)) >= 1)
                {
                    // Only the first occurrence splits and the whole splitter is skipped, so
                    // "A-B-C" gives media ID "A" and file part "B-C". A multi-character custom
                    // splitter works the same way.
                    strFile = rMediaID.Substring(iPos + strSplitter.Length);
                    rMediaID = rMediaID.Substring(0, iPos);
                }
            }
            else if (this.SplitMode == EOCRegisterSplitModes.None)
            {
                // This is reached only when the splitter is empty. In None mode all spaces are
                // removed, so "00 12" becomes "0012", but Custom mode with an empty CustomSplitter
                // leaves the name as it is.
                rMediaID = rMediaID.Replace(" ", "");
            }


            // Trimming removes spaces next to the splitter: in Space mode "0012  Letter" splits at
            // 4, and the file part " Letter" becomes "Letter".
            rMediaID = rMediaID.Trim();
            if (strFile.Length > 0) strFile = strFile.Trim();

            // StripZeros None leaves the media ID alone, and any other mode calls StripLeadZeros
            // with the flag true only for All. The file part is never stripped.
            if (this.StripZeros != EOCStripZeros.None)
                rMediaID = RENLAREL.OblaRo.CSLib.COCHelper.StripLeadZeros(rMediaID, (this.StripZeros == EOCStripZeros.All));

            return strFile;
        }


        /// <summary>
        /// This property is read-only and derived, so it always follows the current SplitMode and
        /// CustomSplitter.
        /// </summary>
        public string Splitter
        {
            get { return GetSplitter(); }
        }


        /// <summary>
        /// Changing this changes Splitter at once and decides whether SplitName removes spaces.
        /// </summary>
        public EOCRegisterSplitModes SplitMode
        {
            get { return m_eSplitMode; }
            set { m_eSplitMode = value; }
        }


        /// <summary>
        /// Used only when SplitMode is Custom. A splitter of any length works, since SplitName
        /// skips its full length.
        /// </summary>
        public string CustomSplitter
        {
            get { return m_strCustomSplitter; }
            set { m_strCustomSplitter = value; }
        }


        public EOCStripZeros StripZeros
        {
            get { return m_eStripZeros; }
            set { m_eStripZeros = value; }
        }


        public bool ShowOnDrop
        {
            get { return m_bShowOnDrop; }
            set { m_bShowOnDrop = value; }
        }


        /// <summary>
        /// This option and the PdfSplitter options below are only stored, loaded, saved and cloned
        /// here, and nothing in this class acts on them.
        /// </summary>
        public bool SplitMultiPageFiles
        {
            get { return m_bSplitMultiPageFiles; }
            set { m_bSplitMultiPageFiles = value; }
        }


        public EPdfSplitterFormats PdfSplitterFormat
        {
            get { return m_ePdfSplitterFormat; }
            set { m_ePdfSplitterFormat = value; }
        }


        public EPdfSplitterColors PdfSplitterColors
        {
            get { return m_ePdfSplitterColors; }
            set { m_ePdfSplitterColors = value; }
        }


        public EPdfSplitterResolutions PdfSplitterResolution
        {
            get { return m_ePdfSplitterResolution; }
            set { m_ePdfSplitterResolution = value; }
        }


        /// <summary>
        /// Stored as a plain int with no range check, and the default is 10000.
        /// </summary>
        public int PdfSplitterColorThreshold
        {
            get { return m_iPdfSplitterColorThreshold; }
            set { m_iPdfSplitterColorThreshold = value; }
        }


        public bool PdfSplitterRasterize
        {
            get { return m_bPdfSplitterRasterize; }
            set { m_bPdfSplitterRasterize = value; }
        }


        public bool PdfSplitterFlatten
        {
            get { return m_bPdfSplitterFlatten; }
            set { m_bPdfSplitterFlatten = value; }
        }


        /// <summary>
        /// These three flags are likewise only carried through Load, Save and Clone.
        /// </summary>
        public bool FilenamesAreBates
        {
            get { return this.filenamesAreBates; }
            set { this.filenamesAreBates = value; }
        }


        public bool FilenamesAreIdName
        {
            get { return this.filenamesAreIdName; }
            set { this.filenamesAreIdName = value; }
        }


        public bool WarnOnDupeBates
        {
            get { return this.warnOnDupeBates; }
            set { this.warnOnDupeBates = value; }
        }


    }
}
