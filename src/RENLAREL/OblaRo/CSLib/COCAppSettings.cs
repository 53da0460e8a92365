/*
 * Holds the application's user settings in memory and moves them to and from a COCXmlSettings
 * store in two groups, general and live image. The printer, scrubber and video studio settings
 * objects it owns read and write their own parts in the same Load and Save calls. Load reads
 * everything. UpdateUserPreferences rereads only the preference subset of the general group plus
 * the live image group. Every read passes the field's current value as the fallback, so a missing
 * key leaves the in-memory value as it was. A most-recently-used list of case folders is kept
 * newest first, capped by MaxMRU, and stored as numbered keys.
 */
using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using Object = System.Object;
using Array = System.Array;
using Console = System.Console;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// One instance carries both persisted settings and runtime-only state, such as the main
    /// window, that none of the load or save methods touch.
    /// </summary>
    public class COCAppSettings
    {
        public const string OBLARO_APP_SETTINGS_VERSION = "1.0";
        public const string OBLARO_TREATMENT_EXTENSION = ".ocz";
        public const string OBLARO_DESIGNATION_EXTENSION = ".ocd";
        public const string OBLARO_CLIP_EXTENSION = ".ocd";
        /// <summary>
        /// Default for m_strContactUrl, kept until a ContactUrl key is loaded from the general
        /// group.
        /// </summary>
        public const string OBLARO_DEFAULT_CONTACT_URL = "mailto:support@vendor.example";

        /// <summary>
        /// Group names passed to SetGroup. Every key below is read and written inside exactly one
        /// of these two groups, and a group that cannot be selected is skipped entirely on both
        /// load and save.
        /// </summary>
        private const string OCXML_GROUP_OBLARO_GENERAL = "OblaRoGeneral";
        private const string OCXML_GROUP_LIVE_IMAGE = "LiveImage";
        /// <summary>
        /// Key names inside the groups. Changing any of these strings moves where the value lives
        /// in the stored XML, so existing files would no longer supply it and the field's current
        /// value would be kept instead.
        /// </summary>
        private const string OCXML_KEY_INVALID_ID_CHARS = "InvalidIdChars";
        private const string OCXML_KEY_SHOW_ERROR_MESSAGES = "ShowErrors";
        private const string OCXML_KEY_ENABLE_DIAGNOSTICS = "EnableDiagnostics";
        private const string OCXML_KEY_LOG_DIAGNOSTICS = "LogDiagnostics";
        private const string OCXML_KEY_LOAD_LAST_CASE = "LoadLastCase";
        private const string OCXML_KEY_LASTWORKSPACE = "LastWorkspace";
        private const string OCXML_KEY_PRIMARY_TEXT_MODE = "L1TextMode";
        private const string OCXML_KEY_SECONDARY_TEXT_MODE = "L2TextMode";
        private const string OCXML_KEY_TERTIARY_TEXT_MODE = "L3TextMode";
        private const string OCXML_KEY_QUATERNARY_TEXT_MODE = "L4TextMode";
        private const string OCXML_KEY_CONFIRM_DELETE_REFERENCES = "ConfirmDeleteReferences";
        private const string OCXML_KEY_CONFIRM_NOTEBOOK_DUPLICATES = "ConfirmNotebookDuplicates";
        private const string OCXML_KEY_APP_ACTIVATED            = "AppActivated";
        private const string OCXML_KEY_APP_STYLE_LIBRARY        = "AppStyleLibrary";
        private const string OCXML_KEY_CONTACT_URL              = "ContactUrl";
        private const string OCXML_KEY_SAVE_REPORTS_XML         = "SaveReportsXML";
        private const string OCXML_KEY_SAVE_VIDEOS_XML          = "SaveVideosXML";
        /// <summary>
        /// Stored as a plain integer, and only a full load reads it back; UpdateUserPreferences
        /// does not.
        /// </summary>
        private const string OCXML_KEY_INPLACE_EDIT_MS = "InPlaceEditMilliSeconds";
        private const string OCXML_KEY_INPLACE_EDIT_MASKED = "InPlaceEditMasked";
        /// <summary>
        /// Saved only when above zero, so an id of zero or none leaves this key out of what is
        /// written.
        /// </summary>
        private const string OCXML_KEY_STARTUP_MESSAGE_ID_LAST_DISMISSED = "StartupMessageIdLastDismissed";

        /// <summary>
        /// Color keys go through ReadSysColor and WriteSysColor, which take and return
        /// System.Drawing.Color values.
        /// </summary>
        private const string OCXML_KEY_DRAW_COLOR = "DrawColor";
        private const string OCXML_KEY_HIGHLIGHT_COLOR = "HighlightColor";
        private const string OCXML_KEY_REDACT_COLOR = "RedactColor";
        private const string OCXML_KEY_CALLOUT_INDICATOR_COLOR = "CalloutIndicatorColor";
        private const string OCXML_KEY_CALLOUT_HANDLE_COLOR = "CalloutHandleColor";
        private const string OCXML_KEY_CALLOUT_FRAME_COLOR = "CalloutFrameColor";
        private const string OCXML_KEY_MANUAL_SPLIT_FRAME_COLOR = "ManualSplitFrameColor";
        private const string OCXML_KEY_AUTO_SPLIT_FRAME_COLOR = "AutoSplitFrameColor";

        private const string OCXML_KEY_DRAW_TOOL_THICKNESS = "DrawToolThickness";
        private const string OCXML_KEY_CALLOUT_FRAME_THICKNESS = "CalloutFrameThickness";
        private const string OCXML_KEY_MAX_ZOOM_FACTOR = "MaxZoomFactor";
        private const string OCXML_KEY_CALLOUT_SHADE_GRAYSCALE = "CalloutShadeGrayscale";

        private const string OCXML_KEY_DRAW_FONT_SIZE           = "DrawFontSize"; 
        private const string OCXML_KEY_DRAW_FONT_NAME           = "DrawFontName"; 
        private const string OCXML_KEY_DRAW_FONT_STRIKETHROUGH  = "DrawFontStrikeThrough"; 
        private const string OCXML_KEY_DRAW_FONT_BOLD           = "DrawFontBold"; 
        private const string OCXML_KEY_DRAW_FONT_UNDERLINE      = "DrawFontUnderline";
        private const string OCXML_KEY_DRAW_FONT_ITALIC         = "DrawFontItalic";

        private const string OCXML_KEY_SHADED_CALLOUTS          = "ShadedCallouts";
        private const string OCXML_KEY_BITONAL_SCALING          = "BitonalScaling";

        private const string OCXML_KEY_PDF_X_RESOLUTION         = "PDFXResolution"; 
        private const string OCXML_KEY_PDF_Y_RESOLUTION         = "PDFYResolution"; 
        private const string OCXML_KEY_PDF_DISPLAY_DEPTH        = "PDFXDisplayDepth";
        private const string OCXML_KEY_PDF_GRAPHICS_ALPHA       = "PDFGraphicsAlpha";
        private const string OCXML_KEY_PDF_TEXT_ALPHA           = "PDFTextAlpha";
        private const string OCXML_KEY_PDF_USE_LIB_FONTS        = "PDFUseLibFonts";

        private const string OCXML_KEY_SMALL_ROTATION           = "SmallRotation"; 
        private const string OCXML_KEY_LARGE_ROTATION           = "LargeRotation";

        /// <summary>
        /// Custom colors are stored as one list under a single key, not as numbered entries like
        /// the MRU list.
        /// </summary>
        private const string OCXML_KEY_CUSTOM_COLORS            = "CustomColors";
        private const string OCXML_KEY_DEPO_RUN_SPLIT_MODE      = "DepoRunSplitMode";
        private const string OCXML_KEY_DEPO_RUN_SPLIT_NAME_FORMAT = "DepoRunSplitNameFormat";
        private const string OCXML_KEY_USE_LEGACY_PLAYER   = "AlwaysUseDirectShowPlayer";
        private const string OCXML_KEY_AUTOSTART_BG_WORKER = "AutoStartBackgroundWorker";

        /// <summary>
        /// Runtime-only state. The main form and window handle, along with SaveForLive,
        /// DisableKeyboardHook and ApplicationFolder, are never read or written by the load and
        /// save methods, so they must be set again in each session.
        /// </summary>
        private System.Windows.Forms.Form m_appMainForm;
        private IntPtr m_hAppMainWnd = IntPtr.Zero;
        private bool m_bAppActivated;
        /// <summary>
        /// Owned sub-settings objects, created with this instance. Load and Save hand the same
        /// COCXmlSettings to each of them after this class's own groups, while
        /// UpdateUserPreferences leaves them alone.
        /// </summary>
        protected COCPrinterSettings m_printerSettings = new COCPrinterSettings();
        protected COCScrubberSettings m_scrubberSettings = new COCScrubberSettings();
        protected CFenbeRixStudioSettings m_videoStudioSettings = new CFenbeRixStudioSettings();
        private bool m_bSaveForLive;
        /// <summary>
        /// These defaults apply until a load finds the matching key. Error messages and last-case
        /// loading start enabled, and the other flags here start false.
        /// </summary>
        private bool m_bShowErrorMessages = true;
        private bool m_bEnableDiagnostics;
        private bool m_bSaveReportsXML;
        private bool m_bSaveVideosXML;
        private bool m_bDisableKeyboardHook;
        private bool m_bLoadLastCase = true;
        private bool m_bLogDiagnostics;
        private bool m_bConfirmDeleteReferences;
        private bool m_bConfirmNotebookDuplicates;
        /// <summary>
        /// Recent case folders as strings, newest at index 0. AddMRU moves a re-added folder to the
        /// front, and the MRU property hands out this same list.
        /// </summary>
        private ArrayList m_aMRU = new ArrayList();
        /// <summary>
        /// Caps the list length and also sets how many MRU1..MRUn keys load reads and save writes,
        /// so changing it before Load limits how many stored entries come back.
        /// </summary>
        private int m_iMaxMRU = 5;

        /// <summary>
        /// Zero until set through the property or read by a full load.
        /// </summary>
        private int m_iInPlaceEditMilliSeconds;
        private bool m_bInPlaceEditMasked = true;

        /// <summary>
        /// Characters refused in ids. A full load appends carriage return, newline and tab after
        /// reading, and save strips those three before writing, so the stored string never holds
        /// them.
        /// </summary>
        private string m_strInvalidIdChars = "`~@!#^&()+=\\|[]{}\"':;?><,";
        private string m_strLastWorkspace = "";

        private string m_strAppStyleLibrary = "";

        /// <summary>
        /// Text modes for four levels. The first defaults to MediaId and the rest to Barcode, and
        /// only a full load reads them.
        /// </summary>
        protected EOCTextModes m_eL1TextMode = EOCTextModes.MediaId;
        protected EOCTextModes m_eL2TextMode = EOCTextModes.Barcode;
        protected EOCTextModes m_eL3TextMode = EOCTextModes.Barcode;
        protected EOCTextModes m_eL4TextMode = EOCTextModes.Barcode;

        protected Color m_drawColor = Color.Red;
        protected Color m_highlightColor = Color.Yellow;
        protected Color m_redactColor = Color.White;
        protected Color m_calloutIndicatorColor = Color.Cyan;
        protected Color m_calloutHandleColor = Color.Yellow;
        protected Color m_calloutFrameColor = Color.Blue;
        /// <summary>
        /// The constructor overwrites both split frame colors, so these DarkGray initial values are
        /// not what a new instance holds.
        /// </summary>
        protected Color m_manualSplitFrameColor = Color.DarkGray;
        protected Color m_autoSplitFrameColor = Color.DarkGray;
        /// <summary>
        /// Sixteen slots of Color.Empty until LoadLiveImage replaces the array with whatever list
        /// the store returns, whose length need not be sixteen.
        /// </summary>
        protected Color[] m_customColors = new Color[16];
        /// <summary>
        /// Null only before a full load. Loading stores the read integer, with 0 when the key is
        /// absent, so afterwards it always has a value.
        /// </summary>
        protected System.Nullable<int> m_startupMessageIdLastDismissed;
        protected EOCDepoRunSplitMode m_depoRunSplitMode;
        /// <summary>
        /// Default name template, kept until a stored DepoRunSplitNameFormat key is read. This
        /// class stores it only as text and never interprets the bracketed parts.
        /// </summary>
        protected string m_depoRunSplitNameFormat = "[LN], [FI] [BPG]:[BLN] - [EPG]:[ELN]";

        
        /// <summary>
        /// Live image integer defaults, used until the store supplies the matching key.
        /// </summary>
        private int m_iDrawToolThickness = 2;
        private int m_iCalloutFrameThickness = 5;
        private int m_iMaxZoomFactor = 5;
        private int m_iCalloutShadeGrayscale = 192;

        private int m_iBitonalScaling = 2;

        /// <summary>
        /// The drawing font is kept as a separate name, size and style flags rather than as a Font
        /// object, and each part is stored under its own key.
        /// </summary>
        private int m_iDrawFontSize = 12; 
        private string m_strDrawFontName = "Arial";
        private bool m_bDrawFontStrikeThrough;
        private bool m_bDrawFontBold;
        private bool m_bDrawFontUnderline;
        private bool m_bDrawFontItalic;

        private bool m_bShadedCallouts = false;

        private string m_strContactUrl = OBLARO_DEFAULT_CONTACT_URL;

        /// <summary>
        /// PDF rendering defaults: 300 by 300 resolution, depth 24, and the two alpha values. None
        /// of them is range-checked on load or on set.
        /// </summary>
        private int m_iPDFXResolution = 300;
        private int m_iPDFYResolution = 300;
        private bool m_bPDFUseLibFonts;
        private int m_iPDFDisplayDepth= 24;
        private int m_iPDFGraphicsAlpha = 1;
        private int m_iPDFTextAlpha = 4;

        /// <summary>
        /// Rotation steps as single-precision floats, read with ReadSingle and written with Write.
        /// </summary>
        private Single m_fSmallRotation = .5f;
        private Single m_fLargeRotation = 2.5f;

        private string m_strApplicationFolder = "";
        private bool m_bUseLegacyPlayer;

        private bool m_bAutoStartBackgroundWorker = true;

        public COCAppSettings()
        {
            // Field initializers run before the constructor body, so these RGB 64,64,64 values
            // replace the DarkGray initializers on every new instance.
            m_manualSplitFrameColor = Color.FromArgb(64, 64, 64);
            m_autoSplitFrameColor = Color.FromArgb(64, 64, 64);
        }

        /// <summary>
        /// Puts a folder at the front of the recent list and returns true, or returns false if any
        /// step throws, for example a null folder failing on EndsWith. A folder that is already
        /// first returns at once with no change, and a match further back is removed before the
        /// insert. With MaxMRU 5 and the list A,B,C,D,E, adding F drops E and gives F,A,B,C,D.
        /// Adding c instead removes C, leaving four, and gives c,A,B,D,E with the new casing.
        /// </summary>
        public bool AddMRU(string strFolder)
        {
            string strMRU = null;

            try
            {
                // Only one trailing backslash is dropped, so a path ending in one backslash
                // matches the same path without it, while two trailing backslashes leave one.
                if (strFolder.EndsWith("\\"))
                    strFolder = strFolder.Substring(0, strFolder.Length - 1);

                for (int i = 0; i < m_aMRU.Count; i++)
                {
                    // The comparison ignores case, so entries that differ only in letter case
                    // count as the same folder.
                    if (0 == string.Compare(m_aMRU[i].ToString(), strFolder, true))
                    {
                        if (0 == i)
                            return true;
                        else
                            m_aMRU.RemoveAt(i);
                    }
                }

                // Trims from the end until there is room for one more entry, so with MaxMRU 5 and
                // five entries one is removed. With MaxMRU zero or less every entry is removed and
                // the new folder still goes in, leaving one entry.
                while (m_aMRU.Count > 0 && m_aMRU.Count >= m_iMaxMRU)
                    m_aMRU.RemoveAt(m_aMRU.Count - 1);

                // A new string built from the characters is stored, not the caller's reference.
                strMRU = new string(strFolder.ToCharArray());

                if (m_aMRU.Count > 0)
                    m_aMRU.Insert(0, strMRU);
                else
                    m_aMRU.Add(strMRU);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the first entry equal to the folder, ignoring case and one trailing backslash,
        /// then stops. No match leaves the list unchanged, and exceptions, such as from a null
        /// folder, are swallowed so the caller sees nothing.
        /// </summary>
        public void RemoveMRU(string strFolder)
        { 
            try
            {
                if (strFolder.EndsWith("\\"))
                    strFolder = strFolder.Substring(0, strFolder.Length - 1);

                for (int i = 0; i < m_aMRU.Count; i++)
                {
                    if (0 == string.Compare(m_aMRU[i].ToString(), strFolder, true))
                    {
                        m_aMRU.RemoveAt(i);
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns whether COCHelper.CaseExists reports a case in the folder. If it does not, the
        /// entry is removed and rbRemoved is set true, unless bPrompt is set and the user answers
        /// No in the dialog owned by wndOwner; then the list is unchanged and rbRemoved stays
        /// false. With bPrompt false, a missing case is removed without asking.
        /// </summary>
        public bool CheckMRU(System.Windows.Forms.IWin32Window wndOwner, string strFolder, bool bPrompt, ref bool rbRemoved)
        {
            bool bRetVal = false;
            bool bTryRemove = true;

            // Reset first so the flag is false on every path that does not remove.
            rbRemoved = false;

            // The assignment inside the condition keeps the existence result as the return value,
            // and the block runs only when the case is missing.
            if (!(bRetVal = COCHelper.CaseExists(strFolder)))
            {
                if (bPrompt)
                {
                    string strMessage =
                        string.Format("Unable to locate the OblaRo case in:\n\n{0}\n\nDo you want to remove this entry from the list?", strFolder);

                    // Only an explicit No keeps the entry; the dialog offers Yes and No, so Yes
                    // leads to removal.
                    if(System.Windows.Forms.DialogResult.No ==
                        System.Windows.Forms.MessageBox.Show(wndOwner, strMessage, "Case Not Found", 
                            System.Windows.Forms.MessageBoxButtons.YesNo, 
                            System.Windows.Forms.MessageBoxIcon.Question))
                    {
                        bTryRemove = false;
                    }
                }

                if (bTryRemove)
                {
                     RemoveMRU(strFolder);
                     rbRemoved = true;
                }   
            }

            return bRetVal;
        }

        /// <summary>
        /// The removed flag is written into the same local that then receives the return value, so
        /// the caller gets only whether the case exists. A missing entry is still removed exactly
        /// as in the four-argument form.
        /// </summary>
        public bool CheckMRU(System.Windows.Forms.IWin32Window wndOwner, string strFolder, bool bPrompt)
        {
            bool bRetVal = false;
            
            bRetVal = CheckMRU(wndOwner, strFolder, bPrompt, ref bRetVal);

            return bRetVal;        
        }

        /// <summary>
        /// Reads the general group in full, then the live image group, then lets each owned
        /// settings object read its own part from the same store. A group that SetGroup cannot
        /// select is skipped, and its fields keep their current values.
        /// </summary>
        public void Load(COCXmlSettings xmlSettings)
        {
            this.LoadOblaRoGeneral(xmlSettings, false);
            this.LoadLiveImage(xmlSettings);
            m_printerSettings.Load(xmlSettings);
            m_scrubberSettings.Load(xmlSettings);
            m_videoStudioSettings.Load(xmlSettings);
        }

        /// <summary>
        /// Writes in the same order as Load: the general group, the live image group, then the
        /// three owned objects.
        /// </summary>
        public void Save(COCXmlSettings xmlSettings)
        {
            this.SaveOblaRoGeneral(xmlSettings);
            this.SaveLiveImage(xmlSettings);
            m_printerSettings.Save(xmlSettings);
            m_scrubberSettings.Save(xmlSettings);
            m_videoStudioSettings.Save(xmlSettings);
        }

        /// <summary>
        /// Rereads only the preference part of the general group and the whole live image group.
        /// The workspace, MRU list, text modes, invalid id characters and other full-load values
        /// keep their in-memory state, and the owned printer, scrubber and video studio objects are
        /// not touched.
        /// </summary>
        public void UpdateUserPreferences(COCXmlSettings xmlSettings)
        {
            this.LoadOblaRoGeneral(xmlSettings, true);
            this.LoadLiveImage(xmlSettings);
        }

        /// <summary>
        /// When bPreferencesOnly is true, only the first block of keys is read. When it is false,
        /// the remaining keys and the MRU list are read too. If SetGroup returns false, nothing is
        /// read at all.
        /// </summary>
        private void LoadOblaRoGeneral(COCXmlSettings xmlSettings, bool bPreferencesOnly)
        {
            if (xmlSettings.SetGroup(OCXML_GROUP_OBLARO_GENERAL))
            {
                m_bShowErrorMessages = xmlSettings.ReadBool(OCXML_KEY_SHOW_ERROR_MESSAGES, m_bShowErrorMessages);
                m_bEnableDiagnostics = xmlSettings.ReadBool(OCXML_KEY_ENABLE_DIAGNOSTICS, m_bEnableDiagnostics);
                m_bLogDiagnostics = xmlSettings.ReadBool(OCXML_KEY_LOG_DIAGNOSTICS, m_bLogDiagnostics);
                m_bLoadLastCase = xmlSettings.ReadBool(OCXML_KEY_LOAD_LAST_CASE, m_bLoadLastCase);
                m_bConfirmDeleteReferences = xmlSettings.ReadBool(OCXML_KEY_CONFIRM_DELETE_REFERENCES, m_bConfirmDeleteReferences);
                m_bConfirmNotebookDuplicates = xmlSettings.ReadBool(OCXML_KEY_CONFIRM_NOTEBOOK_DUPLICATES, m_bConfirmNotebookDuplicates);
                m_depoRunSplitMode = (EOCDepoRunSplitMode)xmlSettings.ReadEnum(OCXML_KEY_DEPO_RUN_SPLIT_MODE, m_depoRunSplitMode);
                m_depoRunSplitNameFormat = xmlSettings.Read(OCXML_KEY_DEPO_RUN_SPLIT_NAME_FORMAT, m_depoRunSplitNameFormat);
                m_bUseLegacyPlayer = xmlSettings.ReadBool(OCXML_KEY_USE_LEGACY_PLAYER, m_bUseLegacyPlayer);
                m_bAutoStartBackgroundWorker = xmlSettings.ReadBool(OCXML_KEY_AUTOSTART_BG_WORKER, m_bAutoStartBackgroundWorker);

                if (!bPreferencesOnly)
                {
                    // Unlike the other reads this one falls back to 0, not the current value, so a
                    // missing key resets the field to 0. Save writes it back only when it is above
                    // zero.
                    m_startupMessageIdLastDismissed = xmlSettings.ReadInteger(OCXML_KEY_STARTUP_MESSAGE_ID_LAST_DISMISSED, 0);
                    m_strInvalidIdChars = xmlSettings.Read(OCXML_KEY_INVALID_ID_CHARS, m_strInvalidIdChars);
                    m_strLastWorkspace = xmlSettings.Read(OCXML_KEY_LASTWORKSPACE, m_strLastWorkspace);
                    m_eL1TextMode = (EOCTextModes)xmlSettings.ReadEnum(OCXML_KEY_PRIMARY_TEXT_MODE, m_eL1TextMode);
                    m_eL2TextMode = (EOCTextModes)xmlSettings.ReadEnum(OCXML_KEY_SECONDARY_TEXT_MODE, m_eL2TextMode);
                    m_eL3TextMode = (EOCTextModes)xmlSettings.ReadEnum(OCXML_KEY_TERTIARY_TEXT_MODE, m_eL3TextMode);
                    m_eL4TextMode = (EOCTextModes)xmlSettings.ReadEnum(OCXML_KEY_QUATERNARY_TEXT_MODE, m_eL4TextMode);
                    m_strAppStyleLibrary = xmlSettings.Read(OCXML_KEY_APP_STYLE_LIBRARY, m_strAppStyleLibrary);
                    m_bAppActivated = xmlSettings.ReadBool(OCXML_KEY_APP_ACTIVATED, m_bAppActivated);
                    m_bSaveReportsXML = xmlSettings.ReadBool(OCXML_KEY_SAVE_REPORTS_XML, m_bSaveReportsXML);
                    m_bSaveVideosXML = xmlSettings.ReadBool(OCXML_KEY_SAVE_VIDEOS_XML, m_bSaveVideosXML);
                    m_strContactUrl = xmlSettings.Read(OCXML_KEY_CONTACT_URL, m_strContactUrl);
                    m_bInPlaceEditMasked = xmlSettings.ReadBool(OCXML_KEY_INPLACE_EDIT_MASKED, m_bInPlaceEditMasked);
                    m_iInPlaceEditMilliSeconds = xmlSettings.ReadInteger(OCXML_KEY_INPLACE_EDIT_MS, m_iInPlaceEditMilliSeconds);

                    // The list is cleared before reading, so a full load replaces the recent
                    // folders rather than merging them.
                    m_aMRU.Clear();
                    string strKey;
                    string strValue;

                    // Keys run from MRU1 up to MaxMRU. Blank or absent slots are skipped and later
                    // ones move up, so MRU1 A, MRU2 empty, MRU3 B loads as A, B.
                    for (int i = 1; i <= m_iMaxMRU; i++)
                    {
                        strKey = "MRU" + i.ToString();
                        // Read without a fallback; the null check below handles a key for which no
                        // value comes back.
                        strValue = xmlSettings.Read(strKey);

                        if (strValue != null && strValue.Length > 0)
                            m_aMRU.Add(new string(strValue.ToCharArray()));
                    }

                    //Always tag on the \r, \t, and \n because this prevents a regression of text paste problems.  To split settings
                    //transperently, they tripped issues when encoding the settings back and forth.
                    m_strInvalidIdChars += "\r\n\t";
                }
            }
        }

        /// <summary>
        /// Reads every live image key. There is no preferences-only split here, so preference
        /// updates and full loads refresh these values alike.
        /// </summary>
        private void LoadLiveImage(COCXmlSettings xmlSettings)
        {
            if (xmlSettings.SetGroup(OCXML_GROUP_LIVE_IMAGE))
            {
                m_drawColor = xmlSettings.ReadSysColor(OCXML_KEY_DRAW_COLOR, m_drawColor);
                m_highlightColor = xmlSettings.ReadSysColor(OCXML_KEY_HIGHLIGHT_COLOR, m_highlightColor);
                m_redactColor = xmlSettings.ReadSysColor(OCXML_KEY_REDACT_COLOR, m_redactColor);
                m_calloutIndicatorColor = xmlSettings.ReadSysColor(OCXML_KEY_CALLOUT_INDICATOR_COLOR, m_calloutIndicatorColor);
                m_calloutFrameColor = xmlSettings.ReadSysColor(OCXML_KEY_CALLOUT_FRAME_COLOR, m_calloutFrameColor);
                m_calloutHandleColor = xmlSettings.ReadSysColor(OCXML_KEY_CALLOUT_HANDLE_COLOR, m_calloutHandleColor);
                m_manualSplitFrameColor = xmlSettings.ReadSysColor(OCXML_KEY_MANUAL_SPLIT_FRAME_COLOR, m_manualSplitFrameColor);
                m_autoSplitFrameColor = xmlSettings.ReadSysColor(OCXML_KEY_AUTO_SPLIT_FRAME_COLOR, m_autoSplitFrameColor);

                m_iBitonalScaling = xmlSettings.ReadInteger(OCXML_KEY_BITONAL_SCALING, m_iBitonalScaling);
                m_iDrawToolThickness = xmlSettings.ReadInteger(OCXML_KEY_DRAW_TOOL_THICKNESS, m_iDrawToolThickness);
                m_iCalloutFrameThickness = xmlSettings.ReadInteger(OCXML_KEY_CALLOUT_FRAME_THICKNESS, m_iCalloutFrameThickness);
                m_iMaxZoomFactor = xmlSettings.ReadInteger(OCXML_KEY_MAX_ZOOM_FACTOR, m_iMaxZoomFactor);
                m_iCalloutShadeGrayscale = xmlSettings.ReadInteger(OCXML_KEY_CALLOUT_SHADE_GRAYSCALE, m_iCalloutShadeGrayscale);

                m_iDrawFontSize = xmlSettings.ReadInteger(OCXML_KEY_DRAW_FONT_SIZE, m_iDrawFontSize);
                m_strDrawFontName = xmlSettings.Read(OCXML_KEY_DRAW_FONT_NAME, m_strDrawFontName);
                m_bDrawFontStrikeThrough = xmlSettings.ReadBool(OCXML_KEY_DRAW_FONT_STRIKETHROUGH, m_bDrawFontStrikeThrough);
                m_bDrawFontBold = xmlSettings.ReadBool(OCXML_KEY_DRAW_FONT_BOLD, m_bDrawFontBold);
                m_bDrawFontUnderline = xmlSettings.ReadBool(OCXML_KEY_DRAW_FONT_UNDERLINE, m_bDrawFontUnderline);
                m_bDrawFontItalic = xmlSettings.ReadBool(OCXML_KEY_DRAW_FONT_ITALIC, m_bDrawFontItalic);

                m_bShadedCallouts= xmlSettings.ReadBool(OCXML_KEY_SHADED_CALLOUTS, m_bShadedCallouts);

                m_iPDFXResolution = xmlSettings.ReadInteger(OCXML_KEY_PDF_X_RESOLUTION, m_iPDFXResolution);
                m_iPDFYResolution = xmlSettings.ReadInteger(OCXML_KEY_PDF_Y_RESOLUTION, m_iPDFYResolution);
                m_iPDFDisplayDepth = xmlSettings.ReadInteger(OCXML_KEY_PDF_DISPLAY_DEPTH, m_iPDFDisplayDepth);
                m_iPDFGraphicsAlpha = xmlSettings.ReadInteger(OCXML_KEY_PDF_GRAPHICS_ALPHA, m_iPDFGraphicsAlpha);
                m_iPDFTextAlpha = xmlSettings.ReadInteger(OCXML_KEY_PDF_TEXT_ALPHA, m_iPDFTextAlpha);
                m_bPDFUseLibFonts = xmlSettings.ReadBool(OCXML_KEY_PDF_USE_LIB_FONTS, m_bPDFUseLibFonts);

                m_fSmallRotation = xmlSettings.ReadSingle(OCXML_KEY_SMALL_ROTATION, m_fSmallRotation);
                m_fLargeRotation = xmlSettings.ReadSingle(OCXML_KEY_LARGE_ROTATION, m_fLargeRotation);
                // The custom colors array is replaced outright by the list read from the store,
                // with no fallback to the current array. Its length therefore follows what was
                // stored, and ToArray copies the list into a new array.
                m_customColors = xmlSettings.ReadSysColorList(OCXML_KEY_CUSTOM_COLORS).ToArray();
            }
        }

        /// <summary>
        /// Writes the general group, including the MRU slots. It is public, so callers can write
        /// this group without the live image group. Keys that LoadOblaRoGeneral reads for
        /// diagnostics, delete and notebook confirmations, activation, and report and video XML
        /// saving have no write here.
        /// </summary>
        public void SaveOblaRoGeneral(COCXmlSettings xmlSettings)
        {
            string strKey = "";
            string strInvalidIdChars = "";

            if (xmlSettings.SetGroup(OCXML_GROUP_OBLARO_GENERAL))
            {
                // Strings are immutable, so removing the three control characters that load
                // appended changes only this local copy. The stored form matches what was read,
                // and the field keeps those characters.
                strInvalidIdChars = m_strInvalidIdChars;

                strInvalidIdChars = strInvalidIdChars.Replace("\r", "");
                strInvalidIdChars = strInvalidIdChars.Replace("\n", "");
                strInvalidIdChars = strInvalidIdChars.Replace("\t", "");

                xmlSettings.Write(OCXML_KEY_INVALID_ID_CHARS, strInvalidIdChars);
                xmlSettings.Write(OCXML_KEY_LASTWORKSPACE, m_strLastWorkspace);
                xmlSettings.Write(OCXML_KEY_SHOW_ERROR_MESSAGES, m_bShowErrorMessages);
                xmlSettings.Write(OCXML_KEY_LOAD_LAST_CASE, m_bLoadLastCase);
                xmlSettings.Write(OCXML_KEY_PRIMARY_TEXT_MODE, m_eL1TextMode);
                xmlSettings.Write(OCXML_KEY_SECONDARY_TEXT_MODE, m_eL2TextMode);
                xmlSettings.Write(OCXML_KEY_TERTIARY_TEXT_MODE, m_eL3TextMode);
                xmlSettings.Write(OCXML_KEY_QUATERNARY_TEXT_MODE, m_eL4TextMode);
                xmlSettings.Write(OCXML_KEY_APP_STYLE_LIBRARY, m_strAppStyleLibrary);
                xmlSettings.Write(OCXML_KEY_CONTACT_URL, m_strContactUrl);
                xmlSettings.Write(OCXML_KEY_INPLACE_EDIT_MASKED, m_bInPlaceEditMasked);
                xmlSettings.Write(OCXML_KEY_INPLACE_EDIT_MS, m_iInPlaceEditMilliSeconds);
                xmlSettings.Write(OCXML_KEY_DEPO_RUN_SPLIT_MODE, m_depoRunSplitMode);
                xmlSettings.Write(OCXML_KEY_DEPO_RUN_SPLIT_NAME_FORMAT, m_depoRunSplitNameFormat);
                // These two flags go through WriteBool, while the other booleans in this group use
                // Write.
                xmlSettings.WriteBool(OCXML_KEY_USE_LEGACY_PLAYER, m_bUseLegacyPlayer);
                xmlSettings.WriteBool(OCXML_KEY_AUTOSTART_BG_WORKER, m_bAutoStartBackgroundWorker);

                // A null or zero id writes nothing, so this method does not overwrite any id
                // already stored under the key.
                if (this.StartupMessageIdLastDismissed.HasValue && this.StartupMessageIdLastDismissed > 0)
                {
                    xmlSettings.Write(OCXML_KEY_STARTUP_MESSAGE_ID_LAST_DISMISSED, this.StartupMessageIdLastDismissed.Value);
                }

                // Every slot from MRU1 to MaxMRU is written, blank when past the end of the list.
                // With MaxMRU 5 and two entries, MRU3 to MRU5 become empty strings, overwriting
                // older stored entries; slots above MaxMRU are not written.
                for (int i = 0; i < m_iMaxMRU; i++)
                {
                    strKey = "MRU" + (i + 1).ToString();

                    if (i < m_aMRU.Count)
                        xmlSettings.Write(strKey, m_aMRU[i].ToString());
                    else
                        xmlSettings.Write(strKey, "");
                }
            }
        }

        /// <summary>
        /// Writes the same live image keys that LoadLiveImage reads: colors first, then integers,
        /// font, shading, PDF values, rotations and the custom color list.
        /// </summary>
        private void SaveLiveImage(COCXmlSettings xmlSettings)
        {
            if (xmlSettings.SetGroup(OCXML_GROUP_LIVE_IMAGE))
            {
                xmlSettings.WriteSysColor(OCXML_KEY_DRAW_COLOR, m_drawColor);
                xmlSettings.WriteSysColor(OCXML_KEY_HIGHLIGHT_COLOR, m_highlightColor);
                xmlSettings.WriteSysColor(OCXML_KEY_REDACT_COLOR, m_redactColor);
                xmlSettings.WriteSysColor(OCXML_KEY_CALLOUT_INDICATOR_COLOR, m_calloutIndicatorColor);
                xmlSettings.WriteSysColor(OCXML_KEY_CALLOUT_FRAME_COLOR, m_calloutFrameColor);
                xmlSettings.WriteSysColor(OCXML_KEY_CALLOUT_HANDLE_COLOR, m_calloutHandleColor);
                xmlSettings.WriteSysColor(OCXML_KEY_MANUAL_SPLIT_FRAME_COLOR, m_manualSplitFrameColor);
                xmlSettings.WriteSysColor(OCXML_KEY_AUTO_SPLIT_FRAME_COLOR, m_autoSplitFrameColor);


                xmlSettings.Write(OCXML_KEY_BITONAL_SCALING, m_iBitonalScaling);
                xmlSettings.Write(OCXML_KEY_DRAW_TOOL_THICKNESS, m_iDrawToolThickness);
                xmlSettings.Write(OCXML_KEY_CALLOUT_FRAME_THICKNESS, m_iCalloutFrameThickness);
                xmlSettings.Write(OCXML_KEY_MAX_ZOOM_FACTOR, m_iMaxZoomFactor);
                xmlSettings.Write(OCXML_KEY_CALLOUT_SHADE_GRAYSCALE, m_iCalloutShadeGrayscale);

                xmlSettings.Write(OCXML_KEY_DRAW_FONT_SIZE, m_iDrawFontSize);
                xmlSettings.Write(OCXML_KEY_DRAW_FONT_NAME, m_strDrawFontName);
                xmlSettings.WriteBool(OCXML_KEY_DRAW_FONT_STRIKETHROUGH, m_bDrawFontStrikeThrough);
                xmlSettings.WriteBool(OCXML_KEY_DRAW_FONT_BOLD, m_bDrawFontBold);
                xmlSettings.WriteBool(OCXML_KEY_DRAW_FONT_UNDERLINE, m_bDrawFontUnderline);
                xmlSettings.WriteBool(OCXML_KEY_DRAW_FONT_ITALIC, m_bDrawFontItalic);

                xmlSettings.WriteBool(OCXML_KEY_SHADED_CALLOUTS, m_bShadedCallouts);

                xmlSettings.Write(OCXML_KEY_PDF_X_RESOLUTION, m_iPDFXResolution);
                xmlSettings.Write(OCXML_KEY_PDF_Y_RESOLUTION, m_iPDFYResolution);
                xmlSettings.Write(OCXML_KEY_PDF_DISPLAY_DEPTH, m_iPDFDisplayDepth);
                xmlSettings.Write(OCXML_KEY_PDF_GRAPHICS_ALPHA, m_iPDFGraphicsAlpha);
                xmlSettings.Write(OCXML_KEY_PDF_TEXT_ALPHA, m_iPDFTextAlpha);
                xmlSettings.WriteBool(OCXML_KEY_PDF_USE_LIB_FONTS, m_bPDFUseLibFonts);

                xmlSettings.Write(OCXML_KEY_SMALL_ROTATION, m_fSmallRotation);
                xmlSettings.Write(OCXML_KEY_LARGE_ROTATION, m_fLargeRotation);

                xmlSettings.WriteSysColorList(OCXML_KEY_CUSTOM_COLORS, m_customColors);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so edits by callers change what
        /// SaveOblaRoGeneral writes and bypass the duplicate and cap handling of AddMRU.
        /// </summary>
        public ArrayList MRU
        { get { return m_aMRU; } }

        /// <summary>
        /// Lowering the cap drops entries from the end at once; going from 5 to 3 on a list of five
        /// removes the last two. Raising it adds nothing, and zero or a negative value empties the
        /// list. Because the cap also decides how many MRU keys are read and written, setting it
        /// before Load limits what comes back.
        /// </summary>
        public int MaxMRU
        {
            get { return m_iMaxMRU; }

            set
            {
                m_iMaxMRU = value;

                if (m_aMRU != null)
                {
                    while (m_aMRU.Count > m_iMaxMRU)
                        m_aMRU.RemoveAt(m_aMRU.Count - 1);
                }
            }
        }

        public string ApplicationFolder
        {
            get { return m_strApplicationFolder; }
            set { m_strApplicationFolder = value; }
        }

        public bool AppActivated
        {
            get { return m_bAppActivated; }
            set { m_bAppActivated = value; }
        }

        /// <summary>
        /// Gets or sets the pointer value that represents the main app window handle
        /// </summary>
        public System.IntPtr AppMainWnd
        {
            get { return m_hAppMainWnd; }
            set { m_hAppMainWnd = value; }
        }

        /// <summary>
        /// Gets or sets the pointer value that represents the main app Form reference
        /// </summary>
        public System.Windows.Forms.Form AppMainForm
        {
            get { return m_appMainForm; }
            set { m_appMainForm = value; }
        }

        public bool DisableKeyboardHook
        {
            get { return m_bDisableKeyboardHook; }
            set { m_bDisableKeyboardHook = value; }
        }

        public string LastWorkspace
        {
            get { return m_strLastWorkspace; }
            set { m_strLastWorkspace = value; }
        }


        public EOCTextModes L1TextMode
        {
            get { return m_eL1TextMode; }
            set { m_eL1TextMode = value; }
        }

        public EOCTextModes L2TextMode
        {
            get { return m_eL2TextMode; }
            set { m_eL2TextMode = value; }
        }

        public EOCTextModes L3TextMode
        {
            get { return m_eL3TextMode; }
            set { m_eL3TextMode = value; }
        }

        public EOCTextModes L4TextMode
        {
            get { return m_eL4TextMode; }
            set { m_eL4TextMode = value; }
        }

        /// <summary>
        /// After a full load the getter returns the stored characters followed by carriage return,
        /// newline and tab. A value set here is saved with those three removed.
        /// </summary>
        public string InvalidIdChars
        {
            get { return m_strInvalidIdChars; }
            set { m_strInvalidIdChars = value; }
        }

        public bool SaveForLive
        {
            get { return m_bSaveForLive; }
            set { m_bSaveForLive = value; }
        }

        public bool LoadLastCase
        {
            get { return m_bLoadLastCase; }
            set { m_bLoadLastCase = value; }
        }

        public bool ShowErrorMessages
        {
            get { return m_bShowErrorMessages; }
            set { m_bShowErrorMessages = value; }
        }

        public bool EnableDiagnostics
        {
            get { return m_bEnableDiagnostics; }
            set { m_bEnableDiagnostics = value; }
        }

        public bool LogDiagnostics
        {
            get { return m_bLogDiagnostics; }
            set { m_bLogDiagnostics = value; }
        }

        public bool SaveReportsXML
        {
            get { return m_bSaveReportsXML; }
            set { m_bSaveReportsXML = value; }
        }

        public bool SaveVideosXML
        {
            get { return m_bSaveVideosXML; }
            set { m_bSaveVideosXML = value; }
        }

        public bool ConfirmDeleteReferences
        {
            get { return m_bConfirmDeleteReferences; }
            set { m_bConfirmDeleteReferences = value; }
        }

        public bool ConfirmNotebookDuplicates
        {
            get { return m_bConfirmNotebookDuplicates; }
            set { m_bConfirmNotebookDuplicates = value; }
        }

        public bool InPlaceEditMasked
        {
            get { return m_bInPlaceEditMasked; }
            set { m_bInPlaceEditMasked = value; }
        }

        /// <summary>
        /// Holds whatever integer was loaded or set, zero by default, with no range enforced.
        /// </summary>
        public int InPlaceEditMilliseconds
        {
            get { return m_iInPlaceEditMilliSeconds; }
            set { m_iInPlaceEditMilliSeconds = value; }
        }

        public Color DrawColor
        {
            get { return m_drawColor; }
            set { m_drawColor = value; }
        }

        public Color HighlightColor
        {
            get { return m_highlightColor; }
            set { m_highlightColor = value; }
        }

        public Color RedactColor
        {
            get { return m_redactColor; }
            set { m_redactColor = value; }
        }

        public Color CalloutIndicatorColor
        {
            get { return m_calloutIndicatorColor; }
            set { m_calloutIndicatorColor = value; }
        }

        public Color CalloutHandleColor
        {
            get { return m_calloutHandleColor; }
            set { m_calloutHandleColor = value; }
        }

        public Color CalloutFrameColor
        {
            get { return m_calloutFrameColor; }
            set { m_calloutFrameColor = value; }
        }

        public Color ManualSplitFrameColor
        {
            get { return m_manualSplitFrameColor; }
            set { m_manualSplitFrameColor = value; }
        }

        public Color AutoSplitFrameColor
        {
            get { return m_autoSplitFrameColor; }
            set { m_autoSplitFrameColor = value; }
        }

        /// <summary>
        /// The setter stores the caller's array itself, and SaveLiveImage writes whatever that
        /// array holds at save time.
        /// </summary>
        public Color[] CustomColors
        {
            get { return m_customColors; }
            set { m_customColors = value; }
        }

        /// <summary>
        /// Null until a full load or a set. Save writes it only when it has a value above zero.
        /// </summary>
        public int? StartupMessageIdLastDismissed
        {
            get { return m_startupMessageIdLastDismissed; }
            set { m_startupMessageIdLastDismissed = value; }
        }

        public int DrawToolThickness
        {
            get { return m_iDrawToolThickness; }
            set { m_iDrawToolThickness = value; }
        }

        public int CalloutFrameThickness
        {
            get { return m_iCalloutFrameThickness; }
            set { m_iCalloutFrameThickness = value; }
        }

        public int MaxZoomFactor
        {
            get { return m_iMaxZoomFactor; }
            set { m_iMaxZoomFactor = value; }
        }

        public int BitonalScaling
        {
            get { return m_iBitonalScaling; }
            set { m_iBitonalScaling = value; }
        }

        public int CalloutShadeGrayscale
        {
            get { return m_iCalloutShadeGrayscale; }
            set { m_iCalloutShadeGrayscale = value; }
        }

        public int DrawFontSize
        {
            get { return m_iDrawFontSize; }
            set { m_iDrawFontSize = value; }
        }

        public string DrawFontName
        {
            get { return m_strDrawFontName; }
            set { m_strDrawFontName = value; }
        }

        public bool DrawFontStrikeThrough
        {
            get { return m_bDrawFontStrikeThrough; }
            set { m_bDrawFontStrikeThrough = value; }
        }

        public bool DrawFontBold
        {
            get { return m_bDrawFontBold; }
            set { m_bDrawFontBold = value; }
        }

        public bool DrawFontUnderline
        {
            get { return m_bDrawFontUnderline; }
            set { m_bDrawFontUnderline = value; }
        }

        public bool DrawFontItalic
        {
            get { return m_bDrawFontItalic; }
            set { m_bDrawFontItalic = value; }
        }

        public bool ShadedCallouts
        {
            get { return m_bShadedCallouts; }
            set { m_bShadedCallouts = value; }
        }

        public int PDFXResolution
        {
            get { return m_iPDFXResolution; }
            set { m_iPDFXResolution = value; }
        }

        public int PDFYResolution
        {
            get { return m_iPDFYResolution; }
            set { m_iPDFYResolution = value; }
        }

        /// <summary>
        /// Gets or sets the display depth used for PDF rendering
        /// </summary>
        public int PDFDisplayDepth
        {
            get { return m_iPDFDisplayDepth; }
            set { m_iPDFDisplayDepth = value; }
        }

        /// <summary>
        /// Gets or sets graphics anti-aliasing settings
        /// </summary>
        public int PDFGraphicsAlpha
        {
            get { return m_iPDFGraphicsAlpha; }
            set { m_iPDFGraphicsAlpha = value; }
        }

        /// <summary>
        /// Gets or sets text anti-aliasing settings
        /// </summary>
        public int PDFTextAlpha
        {
            get { return m_iPDFTextAlpha; }
            set { m_iPDFTextAlpha = value; }
        }

        public bool PDFUseLibFonts
        {
            get { return m_bPDFUseLibFonts; }
            set { m_bPDFUseLibFonts = value; }
        }

        public Single SmallRotation
        {
            get { return m_fSmallRotation; }
            set { m_fSmallRotation = value; }
        }

        public Single LargeRotation
        {
            get { return m_fLargeRotation; }
            set { m_fLargeRotation = value; }
        }

        /// <summary>
        /// Returns the owned instance created with this object; there is no setter here, so Load
        /// and Save work on the same printer settings object throughout.
        /// </summary>
        public COCPrinterSettings PrinterSettings
        { get { return m_printerSettings; } }

        public COCScrubberSettings ScrubberSettings
        { get { return m_scrubberSettings; } }

        public CFenbeRixStudioSettings VideoStudioSettings
        { get { return m_videoStudioSettings; } }

        /// <summary>
        /// Gets/Sets  app-wide style library (ocl file)
        /// </summary>
        public string AppStyleLibrary
        { 
            get { return m_strAppStyleLibrary; }
            set { m_strAppStyleLibrary = value; }
        }

        /// <summary>
        /// Get/Set Url to contact (i.e. email address tech support)
        /// </summary>
        public string ContactUrl
        { 
            get { return m_strContactUrl; }
            set { m_strContactUrl = value; }
        }

        /// <summary>
        /// Get/Set how to split depo runs
        /// </summary>
        public EOCDepoRunSplitMode DepoRunSplitMode
        { 
            get { return m_depoRunSplitMode; }
            set { m_depoRunSplitMode = value; }
        }

        /// <summary>
        /// Get/Set name format to use for depo run splits
        /// </summary>
        public string DepoRunSplitNameFormat
        {
            get { return m_depoRunSplitNameFormat; }
            set { m_depoRunSplitNameFormat = value; }
        }

        /// <summary>
        /// Get/Set if the DirectShow player is always used
        /// </summary>
        public bool UseLegacyPlayer
        {
            get { return m_bUseLegacyPlayer; }
            set { m_bUseLegacyPlayer = value; }
        }

        /// <summary>
        /// Starts true and is stored in the general group's preference block, so both full loads
        /// and preference updates can change it.
        /// </summary>
        public bool AutoStartBackgroundWorker
        {
            get { return m_bAutoStartBackgroundWorker; }
            set { m_bAutoStartBackgroundWorker = value; }
        }
    }
}
