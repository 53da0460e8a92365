/*
 * Exports case records chosen by a caller to plain-text, TextMap CSV, XML presentation, XML
 * notebook, EDL, video and exhibit-list files, and shows progress on a status form. A caller first
 * assigns CaseDatabase, AppSettings and ExportSettings. It then calls Prepare with the command
 * parameters and the source objects, and then calls Export, which shows the settings dialog for
 * the chosen format, creates the status form and runs Execute. Execute picks one family of export
 * methods by format: they gather records from the source (descending into notebooks), ask for
 * output file names, write through the shared stream writer or XML objects, and add to the
 * exported-record and file counters. Errors are reported on the status form and in message boxes
 * through OnError, and its terminate flag and the form's Cancel button are checked between records
 * so that a long export can stop early.
 */
using System;
using Microsoft.VisualBasic;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using RENLAREL.Win32;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.Studio;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Exporter
    /// </summary>
    public class COCExporter
    {
        #region [Constants]

        /// <summary>
        /// Keys passed to m_errFormatter.Message. Each value equals the position of its text in the
        /// list FillFormatter builds: 0 is the initializing message and 34 the closed-captions
        /// message. A new message therefore needs a constant with the next value and its text
        /// appended at the end of FillFormatter, in the same order.
        /// </summary>
        private const int EF_INITIALIZE_EX = 0;
        private const int EF_OPEN_ASCII_STREAM_EX = 1;
        private const int EF_CREATE_STATUS_FORM_EX = 2;
        private const int EF_OPEN_STREAM_WRITER_FAILED = 3;
        private const int EF_GET_SETTINGS_EX = 4;
        private const int EF_VIDEO_PRESENTATION_EMPTY = 5;
        private const int EF_GET_VIDEO_SCENES_EX = 6;
        private const int EF_GET_EXPORT_FILESPEC_EX = 7;
        private const int EF_EXECUTE_EX = 8;
        
        /// <summary>
        /// Keys for the XML presentation and notebook exports. Their call sites pass one or two
        /// extra arguments for the %1 and %2 placeholders in the matching text, such as a
        /// presentation's media id and a scene barcode.
        /// </summary>
        private const int EF_GET_XML_SOURCE_PRESENTATIONS_EX = 9;
        private const int EF_EXPORT_XML_PRESENTATION_NO_SCENES = 10;
        private const int EF_XML_NO_SOURCE_DESIGNATION = 11;
        private const int EF_EXPORT_XML_PRESENTATION_EX = 12;
        private const int EF_XML_SAVE_FAILED = 13;
        private const int EF_XML_ADD_DEPOSITION_EX = 14;
        private const int EF_XML_NO_DEPOSITION = 15;
        private const int EF_GET_XML_SOURCE_PRESENTATIONS_NOTEBOOK_EX = 16;
        
        /// <summary>
        /// Keys for gathering source records and for building XML scenes, designations, notebooks
        /// and treatments.
        /// </summary>
        private const int EF_GET_CXL1_RECORDS_EX = 17;
        private const int EF_GET_SOURCE_EX = 18;
        private const int EF_GET_XML_DESIGNATION_EX = 19;
        private const int EF_CREATE_XML_SCENE_EX = 20;
        private const int EF_EXPORT_XML_PRESENTATIONS_EX = 21;
        private const int EF_GET_XML_SOURCE_NOTEBOOK_EX = 22;
        private const int EF_GET_XML_SOURCE_NOTEBOOKS_EX = 23;
        private const int EF_EXPORT_XML_NOTEBOOKS_EX = 24;
        private const int EF_EXPORT_XML_NOTEBOOKS_NO_SOURCE = 25;
        private const int EF_CREATE_XML_TREATMENT_EX = 26;
        
        private const int EF_ADD_XML_TREATMENT_EX = 27;
        private const int EF_ADD_XML_SCENE_EX = 28;
        
        /// <summary>
        /// Keys for the video, EDL, ID-tag and closed-caption steps, which come last in
        /// FillFormatter's list.
        /// </summary>
        private const int EF_EXPORT_VIDEO_EX = 29;
        private const int EF_EXPORT_EDL_EX = 30;
        private const int EF_EXPORT_VIDEO_NO_SCENES = 31;
        private const int EF_SAVE_STUDIO_JOB_FAILED = 32;
        private const int EF_WRITE_ID_TAG_EX = 33;
        private const int EF_EXPORT_CAPTIONS_FAILED = 34;

        #endregion

        #region [Members]

        /// <summary>
        /// Assigned by the caller through AppSettings. GetVideoSettings and the video transcoder
        /// read it for studio settings and the registered WMV profiles.
        /// </summary>
        RENLAREL.OblaRo.CSLib.COCAppSettings m_appSettings = null;
        /// <summary>
        /// Assigned by the caller through ExportSettings. Prepare reads VideoFormat from it, each
        /// Get...Settings method passes it to its dialog and copies choices back, and
        /// SetOutputFolder writes OutputFolder into it.
        /// </summary>
        RENLAREL.OblaRo.CSLib.COCExportSettings m_exportSettings = null;
        /// <summary>
        /// The case database. It supplies the exhibit-list records, media file specs, the
        /// highlighter list and minimum highlighter id, XML designations and depositions, and the
        /// folder used for the default output folder.
        /// </summary>
        COCCaseDatabase m_caseDatabase = null;
        COCNotebookManager m_notebooksManager = null;
        /// <summary>
        /// Renamed "Exporter" by the constructor. The triggers of the settings dialogs, the XML
        /// notebook and the transcoder are attached to it, and exported errors are fired through
        /// it.
        /// </summary>
        COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        /// <summary>
        /// Holds the message texts that FillFormatter adds in the constructor; the EF_ constants
        /// select among them.
        /// </summary>
        RENLAREL.OblaRo.CSLib.COCMessageFormatter m_errFormatter = new COCMessageFormatter();

        /// <summary>
        /// Set by Prepare through SetSource, or directly through the Source property, which skips
        /// the SetSource bookkeeping.
        /// </summary>
        RENLAREL.OblaRo.CSLib.COCObjects m_sourceObjects = null;      // Source objects to be exported
        /// <summary>
        /// The media record of the first source object, or its notebook when it has no media
        /// record. SetSource requires it to be non-null for every format except ExhibitList.
        /// </summary>
        CCxBaseRecord m_cxInitial = null;                       // First record in the source

        /// <summary>
        /// Written through the FileSpec property, which also shows the file name on the status
        /// form. GetExportFileSpec takes its folder as the dialog's starting folder when no output
        /// folder is set.
        /// </summary>
        string m_strFileSpec = "";                      // Specification of the latest file saved
        RENLAREL.OblaRo.CSLib.EOCExportFormats m_eFormat = RENLAREL.OblaRo.CSLib.EOCExportFormats.Unknown;
        /// <summary>
        /// Recreated for each Export by CreateStatusForm and disposed by Initialize. Every status
        /// helper checks it for null and disposal, so the exporters can call them before the form
        /// exists.
        /// </summary>
        RENLAREL.OblaRo.Boxes.CFExportStatus m_wndStatus = null;

        /// <summary>
        /// The SaveFileDialog filter and the extension appended to automatic file names. Prepare
        /// sets both per format, and GetVideoSettings sets them again from the chosen video format.
        /// </summary>
        string m_strFileFilter = "";
        string m_strExtension = "";
        /// <summary>
        /// One writer shared by the text, TextMap, exhibit-list and EDL exports. OpenStreamWriter
        /// closes any writer already open before creating a new one, and CloseStreamWriter sets the
        /// field back to null.
        /// </summary>
        StreamWriter m_streamWriter = null;
        /// <summary>
        /// Taken from the settings after the ASCII or TextMap dialog. It decides whether
        /// ExportAscii writes a title and transcript text, and gives the line template that
        /// GetAsciiLine fills.
        /// </summary>
        RENLAREL.OblaRo.CSLib.COCExportDesignationFormat m_designationFormat = null;
        /// <summary>
        /// Counts scenes, designations or exhibits written (m_lExported) and output files
        /// (m_lFiles). Initialize sets both to zero, and Export returns true only when m_lExported
        /// ends above zero.
        /// </summary>
        long m_lExported = 0;               // Number of records exported
        long m_lFiles = 0;                  // Number of files exported
        /// <summary>
        /// Set by OnError when an error is fatal or the user answers No to continuing. Only
        /// Initialize clears it; the video loop and ExportVideo(CCxL1Record) stop when it is set.
        /// </summary>
        bool m_bTerminate = false;
        /// <summary>
        /// Latched to true by CheckCancelled once the status form reports Cancel. Prepare and
        /// CreateStatusForm clear it for a new operation.
        /// </summary>
        bool m_bCancelled = false;
        /// <summary>
        /// Initialize sets ConfirmOverwrite to true, AutoFilenames to false and SingleOutputFile to
        /// false. Only the settings methods that copy them from ExportSettings change them, so the
        /// exhibit-list export keeps these reset values and always shows the save dialog.
        /// </summary>
        bool m_bConfirmOverwrite = true;
        bool m_bAutoFilenames = true;
        bool m_bSingleOutputFile = false;
        /// <summary>
        /// True when any source object is a notebook without a media record. It is handed to the
        /// settings dialogs.
        /// </summary>
        bool m_bSourceNotebooks = false;    // True if source contains notebooks
        string m_strOutputFolder = "";      // Output folder
        /// <summary>
        /// The deposition id and renumbered highlighter last tagged by GetAsciiLine, so a tag is
        /// written only when the value changes. When each record gets its own file they reset to ""
        /// and -1 as the file closes, so every new file starts with no remembered tags.
        /// </summary>
        string m_strLastAsciiDeposition = "";
        long m_lLastAsciiHighlighter = -1;

        #endregion

        #region [Constructors]

        public COCExporter()
        {
            // The message texts must be loaded before any EF_ key is formatted, and Prepare can
            // already raise EF_INITIALIZE_EX.
            FillFormatter();
            m_sysEventTrigger.Name = "Exporter";
        }

        #endregion

        #region [Methods]
        
        /// <summary>
        /// Prepares this exporter for a new operation.
        /// </summary>
        public bool Prepare(RENLAREL.OblaRo.CSLib.COCCommandParameters cmdParameters, 
                            RENLAREL.OblaRo.CSLib.COCObjects sourceObjects)
        {
        RENLAREL.OblaRo.CSLib.COCCommandParameter param = null;
        
            // Initialize resets the format to Unknown and drops the previous form and counters.
            // The format therefore has to come from the ExportFormat parameter; if that parameter
            // is missing, or if converting it throws (the empty catch swallows the error), the
            // format stays Unknown.
            Initialize();
            this.m_bCancelled = false;
            try {
                // A null parameter collection is refused at once: the format is set to Unknown and
                // false is returned without looking at the source.
                if (cmdParameters != null) {
                    if ((param = cmdParameters.Find( 
                            RENLAREL.OblaRo.CSLib.EOCCommandParameters.ExportFormat)) != null) {
                        try {
                            // The cast accepts any integer, even one that names no member of
                            // EOCExportFormats. Such a value, like Unknown, falls to the default
                            // case below and gets the txt extension.
                            this.Format = (RENLAREL.OblaRo.CSLib.EOCExportFormats) param.AsInteger();
                        }
                        catch {} 
                    }
                } else {
                    this.Format = RENLAREL.OblaRo.CSLib.EOCExportFormats.Unknown;
                    return false;
                }
            
                // Chooses the file extension and SaveFileDialog filter for the format. For
                // example, EDL gives "edl" with an EDL-or-all-files filter. AsciiPresentation,
                // AsciiNotebook, ExhibitList and Unknown have no case of their own and take the
                // text-file default.
                switch (this.Format) {
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLNotebook:
                        this.m_strExtension = RENLAREL.OblaRo.CSLib.Xml.COCXmlNotebook.GetExtension();
                        this.m_strFileFilter = RENLAREL.OblaRo.CSLib.Xml.COCXmlNotebook.GetFilter(true);
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLPresentation:
                        this.m_strExtension = "xml";
                        this.m_strFileFilter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.EDL:
                        this.m_strExtension = "edl";
                        this.m_strFileFilter = "EDL Files (*.edl)|*.edl|All Files (*.*)|*.*";
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.TextMap:
                        this.m_strExtension = "csv"; 
                        this.m_strFileFilter = "TextMap Annotation Files (*.csv)|*.csv|All Files (*.*)|*.*";
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.Video:
                        // Reads VideoFormat from ExportSettings, so ExportSettings must be
                        // assigned before Prepare runs for a video export. If it is not, the
                        // access throws and the outer catch reports EF_INITIALIZE_EX as a fatal
                        // error.
                        this.m_strExtension = RENLAREL.OblaRo.CSLib.COCHelper.GetExtension(
                                                            this.m_exportSettings.VideoFormat);
                        this.m_strFileFilter = RENLAREL.OblaRo.CSLib.COCHelper.GetFilter(
                                                            this.m_exportSettings.VideoFormat);
                        break;
                    default:
                        this.m_strExtension = "txt";
                        this.m_strFileFilter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                        break;
                }
            
                // Set the objects to be exported
                return this.SetSource(sourceObjects);
            } catch {
                // Any exception while choosing the format or setting the source is fatal: OnError
                // shows a stop box and sets m_bTerminate, and Prepare returns false.
                this.OnError(this.m_errFormatter.Message(EF_INITIALIZE_EX));
                return false;
            }
        }
        
        /// <summary>
        /// Starts the export operation - assumes Prepare() has been called.
        /// Returns True if any records were exported.
        /// </summary>
        public bool Export()
        {
            // Shows the format's settings dialog first. Cancelling it or failing inside it returns
            // false before any status form or file exists. A format without a case here (Unknown)
            // goes straight on to the status form, and Execute then finds nothing to run.
            switch (this.Format) {
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiPresentation:
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook:
                    if (!this.GetAsciiSettings()) 
                        return false;
                    break;
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLPresentation:
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLNotebook:
                    if (!this.GetXmlSettings()) 
                        return false;
                    break;
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.EDL:
                    if (!this.GetEDLSettings()) 
                        return false;
                    break;
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.TextMap:
                    if (!this.GetTextMapSettings())
                        return false;
                    break;
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.Video:
                    if (!this.GetVideoSettings())
                        return false;
                    break;
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.ExhibitList:
                    if (!this.GetExhibitListSettings())
                        return false;
                    break;
            }
            
            // Create the status form
            if (this.CreateStatusForm()) 
                this.Execute();
                
            // Let our client know if anything has been exported
            return this.m_lExported > 0;
        }
               
        /// <summary>
        /// Sends a message to the status form.
        /// </summary>
        public void AddMessage(string strMessage, RENLAREL.OblaRo.CSLib.EOCAlertLevels eLevel)
        {
            // Does nothing when the status form is missing or disposed. Each message is tagged
            // with the form's current Filename, so it is associated with the file being written at
            // the time.
            try {
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed) 
                    this.m_wndStatus.AddMessage(strMessage, this.m_wndStatus.Filename, eLevel);
            }
            catch {}
        }

        /// <summary>
        /// Executes the export operations.
        /// </summary>
        public void Execute()
        {
            try {
                // Chooses the export routine by format; EDL and Video share ExportVideo, which
                // later chooses between them. Exceptions that escape a routine are fired through
                // the event trigger and listed as critical, and the finishing steps still run.
                switch (this.m_eFormat) {
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiPresentation:
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook:
                        this.ExportAscii();
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.TextMap:
                        this.ExportTextMap();
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLPresentation:
                        this.ExportXmlPresentations();
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.XMLNotebook:
                        this.ExportXmlNotebooks();
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.EDL:
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.Video:
                        this.ExportVideo();
                        break;
                    case RENLAREL.OblaRo.CSLib.EOCExportFormats.ExhibitList:
                        this.ExportExhibitList();
                        break;
                }
            }
            catch (Exception ex) {
                this.m_sysEventTrigger.FireError(this, "Execute", this.m_errFormatter.Message(EF_EXECUTE_EX), ex);
                this.AddMessage(this.m_errFormatter.Message(EF_EXECUTE_EX), RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError);
            }

            // Let our client know we're done
            if (this.StatusForm != null) {
                // Beeps whether or not the run was cancelled. Only an uncancelled run marks the
                // form finished and passes it the final output folder, which may have changed
                // while the user picked files.
                RENLAREL.Win32.User.MessageBeep(0);
                if (!this.StatusForm.Cancelled) {
                    this.StatusForm.Finished = true;
                    this.StatusForm.SetOutputFolder(this.m_strOutputFolder);
                    this.SetStatus("Export Finished");
                }
            }
        }
        
        /// <summary>
        /// Performs an ascii export of the objects set by the client.
        /// Returns True if any exports were successful.
        /// </summary>
        private bool ExportAscii()
        {
        // Writes the selected presentations, or notebooks, to text files. GetAsciiSource builds
        // the record list, and OpenAsciiStream opens a file per record or reuses one shared file.
        // The overloads below then write the lines. Returns false when there is no source or when
        // any record fails.
        bool bOk = true;
        CCxCaseRecords sourceRecords = null;

            if (this.m_sourceObjects == null)  return false;
            if (this.m_sourceObjects.Count == 0) return false;

            this.SetStatusVisible(true, "Exporting records ...");
            Cursor.Current = Cursors.WaitCursor;
            sourceRecords = new CCxCaseRecords();
            
            //  Get a list of records to be exported
            if (this.GetAsciiSource(sourceRecords))
            {
            // In single-file mode the stream stays open across records and only the first record
            // prompts for a file. Otherwise each record opens, fills and closes its own file.
            foreach (CCxCaseRecord cxRecord in sourceRecords) {
                    // A cancel, a cancelled save dialog or a file that will not open stops the
                    // whole export. For example, cancelling the dialog for the second of three
                    // presentations leaves only the first file written.
                    if (this.CheckCancelled() || !this.OpenAsciiStream(cxRecord)) 
                    {
                        bOk = false;
                        break;
                    }

                    // Counts a file for each record started, even when in single-file mode the
                    // record is appended to the same file. A count above zero later enables the
                    // summary.
                    ++m_lFiles;
                    // Notebook records take the notebook overload, which only writes in
                    // AsciiNotebook format. All other records take the presentation overload,
                    // which writes only presentations.
                    if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                        if (!this.ExportAscii((CCxNotebookRecord) cxRecord))
                            bOk = false;
                    } else if (!this.ExportAscii(cxRecord))
                        bOk = false;
                    
                    // Closing a per-record file also clears the remembered deposition and
                    // highlighter, so the next file repeats its first tags.
                    if (!this.m_bSingleOutputFile) {
                        this.CloseStreamWriter();
                        this.m_strLastAsciiDeposition = "";
                        this.m_lLastAsciiHighlighter = -1;
                    }

                    // Checked after the per-record close, so a failed record still leaves its file
                    // closed before the loop ends.
                    if (!bOk) break;
                }
            }

            // Close the stream
            this.CloseStreamWriter();
            // The cursor is reset and the shared writer is closed after the loop, whether it ended
            // normally or broke early, which also ends the single-file case.
            Cursor.Current = Cursors.Default;

            // Let 'em know what we did
            if (this.m_lFiles > 0)
                this.SetSummary( string.Format("Exported {0} records", this.m_lExported));

            return bOk;
        }
        /// <summary>
        /// Performs a TextMap export of the objects set by the client.
        /// Returns True if any exports were successful.
        /// </summary>
        private bool ExportTextMap()
        {
        // Same flow as the text export, but the records come from GetTextMapSource and each file
        // gets a CSV header instead of an ID tag. Designations are written as TextMap lines by the
        // overload below.
        bool bOk = true;
        CCxCaseRecords sourceRecords = null;

            if (this.m_sourceObjects == null)  return false;
            if (this.m_sourceObjects.Count == 0) return false;

            this.SetStatusVisible(true, "Exporting records ...");
            Cursor.Current = Cursors.WaitCursor;
            sourceRecords = new CCxCaseRecords();
            
            //  Get a list of records to be exported
            if (this.GetTextMapSource(sourceRecords))
            {
            foreach (CCxCaseRecord cxRecord in sourceRecords) {
                    if (this.CheckCancelled() || !this.OpenAsciiStream(cxRecord))
                    {
                        bOk = false;
                        break;
                    }

                    ++m_lFiles;
                    if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                        if (!this.ExportTextMap((CCxNotebookRecord) cxRecord))
                            bOk = false;
                    }
                    else if (!this.ExportTextMap(cxRecord))
                        bOk = false;
                    
                    if (!this.m_bSingleOutputFile) {
                        this.CloseStreamWriter();
                        this.m_strLastAsciiDeposition = "";
                        this.m_lLastAsciiHighlighter = -1;
                    }

                    if (!bOk) break;
                }
            }

            // Close the stream
            this.CloseStreamWriter();
            Cursor.Current = Cursors.Default;

            // Let 'em know what we did
            if (this.m_lFiles > 0)
                this.SetSummary(string.Format("Exported {0} records", this.m_lExported));

            return bOk;
        }
        /// <summary>
        /// Writes one CSV line per scene whose source is a designation with its deposition (CxL2),
        /// that deposition's parent (CxL1) and a limit record. Other scenes are skipped without a
        /// message. Non-presentations return false, and an exception also ends with false because
        /// bOk stays unset.
        /// </summary>
        private bool ExportTextMap(CCxCaseRecord caseRecord)
        {
            bool bOk = false;
            bool bUnload = false;
            string strLine = "";
            CCxL3Record designation = null;
            CCxL1Record Presentation = null;
            if (caseRecord.MediaType != EOCMediaTypes.Presentation)
                return false;

            Presentation = (CCxL1Record)caseRecord;
            this.SetStatus("Exporting " + caseRecord.GetBarcode());

            try
            {
                // Scenes are loaded only when none are present, and bUnload then clears them in
                // the finally block, so a presentation keeps its scenes afterwards only if they
                // were loaded before the call.
                if (Presentation.CxL2Records == null || Presentation.CxL2Records.Count == 0)
                {
                    Presentation.Fill();
                    bUnload = true;
                }
                foreach (CCxL2Record scene in Presentation.CxL2Records)
                {
                    if (scene.GetSource() != null)
                    {
                        if (scene.GetSource().MediaType == EOCMediaTypes.Designation)
                        {
                            designation = (CCxL3Record)scene.GetSource();
                            if (designation.CxL2 != null && designation.CxL2.CxL1 != null && designation.GetCxLimit() != null)
                            {
                                strLine = this.GetTextMapLine(designation);
                                // Goes to the stream OpenAsciiStream opened for this record,
                                // directly after its header line or after an earlier record's
                                // lines in single-file mode.
                                this.m_streamWriter.WriteLine(strLine);
                                ++m_lExported;
                            }

                        }
                    }
                }
                // Made it this far so exporting the record is considered a success
                bOk = true;
            }
            catch {}
            finally
            {
                if (bUnload)
                    Presentation.CxL2Records.Clear();
            }
            return bOk;
        }
        /// <summary>
        /// Writes a single tab-separated list of exhibits, grouped by media type, to one file
        /// chosen by the user. The source objects play no part: the records come from the whole
        /// case database.
        /// </summary>
        private bool ExportExhibitList()
        {
            bool success = true;

            SetStatusVisible(true, "Exporting exhibit list ...");
            Cursor.Current = Cursors.WaitCursor;

            int count = 0;

            // Get output file
            try
            {
                // Get output file
                string outputFileSpec = GetExportFileSpec("Exhibit List");
                // An empty result means the save dialog was cancelled or naming failed. In both
                // that case and a failed open, the method returns false through the finally block,
                // which shows no summary because m_lFiles is still zero.
                if (outputFileSpec == null || outputFileSpec.Length == 0)
                    success = false;
                else if (!this.OpenStreamWriter(outputFileSpec))
                    success = false;
                // Assigned before the success check, so the status form shows the chosen name, or
                // nothing after a cancel.
                FileSpec = outputFileSpec;
                if (!success)
                    return false;

                // Collect the exhibits
                var documentExhibits = new List<CCxL1Record>();
                var videoExhibits = new List<CCxL1Record>();
                var transcriptExhibits = new List<CCxL1Record>();

                // Each of the three settings flags adds one section, filled from the database's
                // top-level records of the matching media type: documents, audio-visual media and
                // depositions.
                if (m_exportSettings.IncludeDocumentsInExhibitList)
                    documentExhibits.AddRange(m_caseDatabase.CxL1Records.OfType<CCxL1Record>().Where(r => r.MediaType == EOCMediaTypes.Document));
                if (m_exportSettings.IncludeVideosInExhibitList)
                    videoExhibits.AddRange(m_caseDatabase.CxL1Records.OfType<CCxL1Record>().Where(r => r.MediaType == EOCMediaTypes.AudioVisual));
                if (m_exportSettings.IncludeTranscriptsInExhibitList)
                    transcriptExhibits.AddRange(m_caseDatabase.CxL1Records.OfType<CCxL1Record>().Where(r => r.MediaType == EOCMediaTypes.Deposition));

                // Set only after the file is open, so the finally block adds to the counters and
                // shows a summary only when a file was actually produced.
                m_lFiles = 1;

                if (documentExhibits.Count > 0)
                {
                    // A section with records writes its bracketed heading, one "MediaId<TAB>Name"
                    // line per record and a blank line. An empty section writes nothing at all.
                    m_streamWriter.WriteLine("[Documents]");
                    foreach (var documentExhibit in documentExhibits)
                    {
                        m_streamWriter.WriteLine("{0}\t{1}", documentExhibit.MediaId, documentExhibit.Name);
                        count++;
                    }
                    m_streamWriter.WriteLine();
                }
                if (videoExhibits.Count > 0)
                {
                    m_streamWriter.WriteLine("[Video]");
                    foreach (var videoExhibit in videoExhibits)
                    {
                        m_streamWriter.WriteLine("{0}\t{1}", videoExhibit.MediaId, videoExhibit.Name);
                        count++;
                    }
                    m_streamWriter.WriteLine();
                }
                if (transcriptExhibits.Count > 0)
                {
                    m_streamWriter.WriteLine("[Transcripts]");
                    foreach (var transcriptExhibit in transcriptExhibits)
                    {
                        // Transcript entries carry only the record name, unlike the documents and
                        // video sections, which also give the media id.
                        m_streamWriter.WriteLine(transcriptExhibit.Name);
                        count++;
                    }
                    m_streamWriter.WriteLine();
                }
            }
            finally
            {
                // Closes the file even when writing throws. The count shown is the number of lines
                // written before any failure, and it is also added to m_lExported.
                CloseStreamWriter();
                Cursor.Current = Cursors.Default;

                if (this.m_lFiles > 0)
                {
                    this.m_lExported += count;
                    this.SetSummary(string.Format("Exported {0:N0} exhibits to 1 file.", count));
                }
            }

            return success;
        }

        /// <summary>
        /// Saves the this.m_cxInitial presentation and every presentation contained
        ///  in other data objects in the source to XML.
        /// Returns True if the export was successful.
        /// </summary>
        private bool ExportXmlPresentations()
        {
        // Exports each presentation in the source, including presentations found inside source
        // notebooks, to its own XML file. The summary reports the number of files saved, and an
        // exception is fired as an error event rather than shown in a dialog.
        bool bOk = true;
        CCxL1Records cxSourcePresentations = new CCxL1Records();

            try {
                if (this.m_sourceObjects != null && this.m_sourceObjects.Count > 0) {
                    this.SetStatusVisible(true, "Exporting presentations ...");
                    Cursor.Current = Cursors.WaitCursor;
                    // GetXmlSourcePresentations clears the list and refills it, recursing into
                    // notebooks. It returns false when no presentation is found, and then nothing
                    // is exported.
                    if (this.GetXmlSourcePresentations(cxSourcePresentations)) {
                        foreach (CCxL1Record cxPresentation in cxSourcePresentations) {
                            // The loop stops on a cancel or when ExportXmlPresentation returns
                            // false, which happens when a scene cannot be added or the user chose
                            // not to continue after an error.
                            if (this.CheckCancelled() || !this.ExportXmlPresentation(cxPresentation)) break;
                        }
                    }
                    // The summary appears only when at least one file was saved.
                    if (this.m_lFiles > 0) {
                        this.SetSummary( string.Format("Export {0} files complete", this.m_lFiles));
                        bOk = true;
                    }
                }
            }
            catch (Exception ex) {
                this.m_sysEventTrigger.FireError(this, "ExportXmlPresentations", 
                        this.m_errFormatter.Message(EF_EXPORT_XML_PRESENTATIONS_EX), ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
            return bOk;
        }

        /// <summary>
        /// Saves the presentation to an XML file.
        /// </summary>
        /// <param name="cxPresentation">The presentation to be exported.</param>
        /// <returns>Returns True if the export was successful.</returns>
        private bool ExportXmlPresentation(CCxL1Record cxPresentation)
        {
        // Builds a COCXmlPresentation from the presentation's scenes and saves it to a file the
        // user confirms. Returning true lets the caller continue, even when this presentation was
        // skipped; false stops the whole XML export.
        string strFilespec = "";
        RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation = null;
        bool bUnload = false;
        bool bOk = true;

            try {
                if (cxPresentation.CxL2Records == null || cxPresentation.CxL2Records.Count == 0) {
                    cxPresentation.Fill();
                    bUnload = true;
                }
                // An empty presentation is reported as a warning and skipped. Returning true,
                // rather than false, keeps the remaining presentations exporting.
                if (cxPresentation.CxL2Records.Count == 0) {
                    this.AddMessage(this.m_errFormatter.Message(EF_EXPORT_XML_PRESENTATION_NO_SCENES, 
                                cxPresentation.GetBarcode()), RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                    return true;
                }
                this.SetStatus("Exporting " + cxPresentation.GetBarcode());
            
                // Get the output file name
                strFilespec = this.GetExportFileSpec(cxPresentation);
                // A cancelled save dialog skips this presentation only; the loop goes on with the
                // next one.
                if (strFilespec == null || strFilespec.Length == 0) 
                    return true;
            
                // Initialize
                xmlPresentation = new RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation();
                // The presentation's name is used when it has one; otherwise the barcode serves as
                // both id and name.
                xmlPresentation.MediaId = cxPresentation.GetBarcode();
                xmlPresentation.Name = (cxPresentation.Name.Length > 0 ? 
                                            cxPresentation.Name : cxPresentation.GetBarcode());

                // Stops at the first scene AddXmlScene refuses, for example a scene with no source
                // or a designation whose deposition cannot be added. Nothing is saved for the
                // presentation in that case.
                foreach (CCxL2Record scene in cxPresentation.CxL2Records) {
                    if (!this.AddXmlScene(xmlPresentation, scene)) {
                        bOk = false;
                        break;
                    }
                }
                            
                // Save the presentation file                    
                if (bOk && !this.CheckCancelled() && xmlPresentation != null) {
                    // A successful save counts one file and adds every scene in the presentation
                    // to m_lExported; a failed save is only a warning.
                    if (xmlPresentation.Save(strFilespec)) {
                        this.m_lFiles += 1;
                        this.m_lExported += xmlPresentation.XmlScenes.Count;
                    } else {    
                        this.AddMessage(this.m_errFormatter.Message(EF_XML_SAVE_FAILED, cxPresentation.GetBarcode(), 
                                        strFilespec),
                                        RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                    }
                }
            } catch {
                // OnError asks whether to continue and returns true only when the user answers No.
                // Only then does bOk become false, which makes the caller stop.
                if (this.OnError(this.m_errFormatter.Message(EF_EXPORT_XML_PRESENTATION_EX, cxPresentation.MediaId), false))
                    bOk = false;
            }
                        
            // Cleanup
            if (xmlPresentation != null) {
                xmlPresentation.Clear();
                xmlPresentation = null;
            }

            if (bUnload) 
                cxPresentation.CxL2Records.Clear();
                
            return bOk;
        }

        /// <summary>
        /// Returns a new COCXmlScene and sets its properties based on the arguements.
        /// </summary>
        /// <param name="xmlPresentation"></param>
        /// <param name="cxScene"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private RENLAREL.OblaRo.CSLib.Xml.COCXmlScene  CreateXmlScene(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, CCxL2Record cxScene)
        {
        // Copies the scene's flags, timing and source identity into a new XML scene. It returns
        // null when the scene or its source is missing, which makes AddXmlScene add nothing and
        // report failure.
        RENLAREL.OblaRo.CSLib.Xml.COCXmlScene xmlScene = null;
            try {
                if (cxScene != null && cxScene.GetSource() != null) {
                    xmlScene = new RENLAREL.OblaRo.CSLib.Xml.COCXmlScene();
                    xmlScene.SourceBarcode = cxScene.GetSource().GetBarcode();
                    xmlScene.SourceType = cxScene.GetSource().MediaType;
                    xmlScene.IsHidden = cxScene.Hidden;
                    xmlScene.AutoAdvance = cxScene.AutoAdvance;
                    xmlScene.WaitSeconds = (int) cxScene.WaitSeconds;
                    xmlScene.BarcodeID = cxScene.BarcodeId;
                }

            } catch {
                this.OnError(this.m_errFormatter.Message(EF_CREATE_XML_SCENE_EX, cxScene.GetBarcode()), false);
            }
            return xmlScene;
        }

        /// <summary>
        /// Returns a new COCXmlTreatment and sets its properties based on the arguements.
        /// </summary>
        /// <param name="xmlPresentation"></param>
        /// <param name="cxTreatment"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment CreateXmlTreatment(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, 
                                                    CCxL3Record cxTreatment)
        {
        // Copies a treatment's ids, order, flags and media file spec. When the treatment has a
        // split-screen partner, that partner's unique id is recorded so AddXmlTreatment can add
        // the partner as well.
        RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment xmlTreatment = null;
        
            try {
                if (cxTreatment != null) {
                    xmlTreatment = new RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment();
                    xmlTreatment.CaseID = cxTreatment.GetUniqueId();
                    xmlTreatment.Barcode = cxTreatment.GetBarcode();
                    xmlTreatment.DisplayOrder = cxTreatment.DisplayOrder;
                    xmlTreatment.Flags = cxTreatment.Flags;
                    xmlTreatment.FileSpec = this.m_caseDatabase.GetFileSpec(cxTreatment);
                    if (cxTreatment.CxSplitScreen != null)
                        xmlTreatment.SplitScreenCaseID = cxTreatment.CxSplitScreen.GetUniqueId();
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_CREATE_XML_TREATMENT_EX, cxTreatment.GetBarcode()), false);
            }
            return xmlTreatment;
        }

        /// <summary>
        /// Returns a COCXmlDesignation that describes the source of the argument
        /// or Nothing if the scene's source is not a designation.
        /// </summary>
        /// <param name="cxScene"></param>
        /// <remarks></remarks>
        private RENLAREL.OblaRo.CSLib.Xml.COCXmlDesignation GetXmlDesignation(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, 
                                                    CCxL2Record cxScene)
        {
        // Returns the database's XML designation for a scene whose source is a designation or a
        // clip. It fills in the deposition media id, a video id and a renumbered highlighter, and
        // warns and returns null for any other source.
        RENLAREL.OblaRo.CSLib.Xml.COCXmlDesignation xmlDesignation = null;
        CCxL3Record cxDesignation = null;
            
            try {
                if (cxScene != null && cxScene.CxSource != null) {
                    // Any other media type leaves cxDesignation null, so the lookup is skipped and
                    // the warning below is issued.
                    if (cxScene.CxSource.MediaType == EOCMediaTypes.Designation || 
                        cxScene.CxSource.MediaType == EOCMediaTypes.Clip) 
                        cxDesignation = (CCxL3Record) cxScene.CxSource;
                    if (cxDesignation != null)
                        xmlDesignation = this.m_caseDatabase.GetXmlDesignation(cxDesignation, true, true);
                }     
                if (xmlDesignation != null) {
                    if (cxDesignation.CxL2 != null && cxDesignation.CxL2.CxL1 != null)
                        xmlDesignation.MediaID = cxDesignation.CxL2.CxL1.MediaId;
                    // A designation takes its video id from its limit record's XMLId. A clip takes
                    // it from the BarcodeId of the scene it belongs to.
                    if (cxDesignation.MediaType == EOCMediaTypes.Designation) 
                        xmlDesignation.VideoID = cxDesignation.GetCxLimit().XMLId.ToString();
                    else
                        xmlDesignation.VideoID = cxDesignation.CxL2.BarcodeId.ToString();
                    
                    // Highlighters are renumbered so that the case's lowest id becomes 1. For
                    // example, with a lowest id of 5, id 7 becomes 7 - (5 - 1) = 3. GetAsciiLine
                    // and GetTextMapLine use the same shift.
                    xmlDesignation.Highlighter = 
                            xmlDesignation.Highlighter - (int)(m_caseDatabase.GetMinHighlighterId() - 1);
                }
                else  
                    AddMessage(this.m_errFormatter.Message(EF_XML_NO_SOURCE_DESIGNATION, cxScene.GetBarcode()), 
                            RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                        
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_XML_DESIGNATION_EX, cxScene.GetBarcode()), false);
            }
            return xmlDesignation;
        }

        /// <summary>
        /// Adds an XML Deposition if the the scene's source is a designation and
        /// one wasn't already added for this presentation.
        /// Returns false if the deposition could not be added.
        /// </summary>
        /// <param name="xmlPresentation"></param>
        /// <param name="cxDesignation"></param>
        /// <remarks></remarks>
        private bool AddXmlDeposition(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, CCxL3Record cxDesignation)
        {
        // Adds the deposition behind a designation to the presentation, once per deposition media
        // id. It does this only for designations (not clips) and only when depositions are
        // included. A missing deposition or an exception returns false, and the scene is then not
        // added.
        bool bOk = true;
        RENLAREL.OblaRo.CSLib.Xml.COCXmlDeposition xmlDeposition = null;

            try {
                if (cxDesignation.MediaType == EOCMediaTypes.Designation 
                            && m_exportSettings.IncludeDepositions) {
                    // Existing depositions are found by media id, so several designations from one
                    // transcript share a single deposition entry.
                    if ((xmlDeposition = xmlPresentation.XmlDepositions.Find(cxDesignation.CxL2.CxL1.MediaId)) == null) {
                        xmlDeposition = this.m_caseDatabase.GetXmlDeposition(cxDesignation, true, true);
                        if (xmlDeposition == null) {
                            this.OnError(
                                this.m_errFormatter.Message(EF_XML_NO_DEPOSITION, 
                                    xmlPresentation.MediaId, cxDesignation.GetBarcode()), false);
                            bOk = false;
                        } else {
                            // The entry's ID is set to the parent media id, the key the Find above
                            // searches by.
                            xmlDeposition.ID = cxDesignation.CxL2.CxL1.MediaId;
                            xmlPresentation.XmlDepositions.Add(xmlDeposition);
                        }
                    }
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_XML_ADD_DEPOSITION_EX, xmlPresentation.MediaId), false);
                bOk = false;
            }
            return bOk;
        }

        /// <summary>
        /// Adds a COCXmlTreatment to the passed presentation and returns
        /// the COCXmlTreatment that is added.
        /// If the cx item is already in the collection, this method 
        /// returns the the existing treatment in the collection.
        /// </summary>
        /// <param name="xmlPresentation"></param>
        /// <param name="cxTreatment"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment AddXmlTreatment(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, 
                                                    CCxL3Record cxTreatment)
        {
        // Returns the presentation's treatment with the given unique id, creating it when absent.
        // It returns null when treatments are excluded by the settings or when creation fails;
        // callers turn null into a source index of -1.
        RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment xmlTreatment = null;
        RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment xmlSplitTreatment = null;
        
            try {
                if (m_exportSettings.IncludeTreatments) {
                    xmlTreatment = xmlPresentation.XmlTreatments.Find( cxTreatment.GetUniqueId());
                    if (xmlTreatment == null) {
                        if ((xmlTreatment = CreateXmlTreatment(xmlPresentation, cxTreatment)) != null) {
                            xmlPresentation.XmlTreatments.Add(xmlTreatment);
                            // A newly added treatment with a split-screen partner also brings the
                            // partner into the list, once, directly after it. The returned value
                            // is still the first treatment.
                            if (xmlTreatment.SplitScreenCaseID.Length > 0) {
                                if ((xmlSplitTreatment = 
                                        xmlPresentation.XmlTreatments.Find(xmlTreatment.SplitScreenCaseID)) == null) 
                                {
                                    if ((xmlSplitTreatment = 
                                            CreateXmlTreatment(xmlPresentation,
                                                               cxTreatment.CxSplitScreen)) != null)
                                        {
                                        xmlPresentation.XmlTreatments.Add(xmlSplitTreatment);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_ADD_XML_TREATMENT_EX, 
                        xmlPresentation.MediaId, cxTreatment.GetBarcode()), false);
            }
            return xmlTreatment;
        }

        /// <summary>
        /// Adds the cxScene to the passed COCXmlPresentation.
        /// </summary>
        /// <param name="xmlPresentation"></param>
        /// <param name="cxScene"></param>
        /// <remarks></remarks>
        private bool AddXmlScene(RENLAREL.OblaRo.CSLib.Xml.COCXmlPresentation xmlPresentation, CCxL2Record cxScene)
        {
        // Converts one scene and adds it to the XML presentation, together with any deposition,
        // linked treatments or treatment it needs. It returns true only when the scene was added;
        // an exception is reported through a non-fatal OnError and leaves the result false.
        RENLAREL.OblaRo.CSLib.Xml.COCXmlScene xmlScene = null;
        RENLAREL.OblaRo.CSLib.Xml.COCXmlDesignation xmlDesignation = null;
        RENLAREL.OblaRo.CSLib.Xml.COCXmlTreatment xmlTreatment = null;
        CCxCaseRecord cxLinkedCxRecord = null;
        bool bAdded = false;
        bool bOk = true;
        
            try {
                // Create XML scene
                if ((xmlScene = this.CreateXmlScene(xmlPresentation, cxScene)) != null) 
                {
                    // Only designations, clips and treatments get companion entries. A scene with
                    // any other source media type is added as it is.
                    switch (cxScene.CxSource.MediaType) {
                        
                        case EOCMediaTypes.Designation:
                        case EOCMediaTypes.Clip:
                            // Source is a designation of a deposition
                            // an Xml Designation contains an XmlScene
                            if ((xmlDesignation = this.GetXmlDesignation(xmlPresentation, cxScene)) != null) {
                                // When the deposition cannot be added, bOk turns false and the
                                // scene is dropped, which also ends the presentation's export in
                                // the caller.
                                bOk = this.AddXmlDeposition( xmlPresentation, (CCxL3Record) cxScene.CxSource);
                                // Link the designation with the associated media or treatment
                                if (bOk && xmlDesignation.Links != null && xmlDesignation.Links.Count > 0) {
                                    foreach (RENLAREL.OblaRo.CSLib.Xml.COCXmlLink xmlLink in xmlDesignation.Links) {
                                        // A visible link with a source media id is resolved
                                        // through the database. If the target is a treatment, it
                                        // is added and its position in the treatment list is
                                        // stored on the link. Hidden links and links without an id
                                        // are marked Unknown.
                                        if (!xmlLink.HideLink && xmlLink.SourceMediaID.Length > 0) {
                                            cxLinkedCxRecord = 
                                                this.m_caseDatabase.GetRecordFromBarcode(xmlLink.SourceMediaID, true);
                                            if (cxLinkedCxRecord != null) {
                                                xmlLink.SourceType = cxLinkedCxRecord.MediaType;
                                                if (cxLinkedCxRecord.MediaType == EOCMediaTypes.Treatment) 
                                                {
                                                    xmlTreatment = AddXmlTreatment(xmlPresentation, 
                                                                (CCxL3Record) cxLinkedCxRecord);  //get the mediafiletreatment
                                                    // The index is the treatment's position in
                                                    // XmlTreatments, or -1 when treatments are excluded,
                                                    // so the saved file can refer to the treatment by
                                                    // position.
                                                    xmlLink.SourceXmlIndex = (xmlTreatment != null ? 
                                                        xmlPresentation.XmlTreatments.IndexOf(xmlTreatment) : -1);
                                                }
                                            }
                                        } else 
                                            xmlLink.SourceType = RENLAREL.OblaRo.CSLib.EOCMediaTypes.Unknown;
                                    } // end for each
                                }
                            } 
                            else 
                            {
                                // Reached when GetXmlDesignation returns null (it has already
                                // warned); this adds a second warning and refuses the scene.
                                AddMessage(this.m_errFormatter.Message(EF_XML_NO_SOURCE_DESIGNATION, 
                                    xmlPresentation.MediaId, cxScene.CxSource.GetBarcode()), 
                                    RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                                bOk = false;
                            }
                            break;
        
                        case EOCMediaTypes.Treatment:
                            // A treatment scene points at its treatment by its position in the
                            // list, with -1 when no treatment was added.
                            xmlTreatment = AddXmlTreatment(xmlPresentation, (CCxL3Record) cxScene.CxSource);
                            xmlScene.SourceXmlIndex = (xmlTreatment != null ? 
                                                            xmlPresentation.XmlTreatments.IndexOf(xmlTreatment) : -1);
                            break;
                    }
                }

                if (bOk && xmlScene != null) {
                    // The designation passed here is null for treatments and other sources.
                    xmlPresentation.Add(xmlScene, xmlDesignation);
                    bAdded = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_ADD_XML_SCENE_EX,
                    xmlPresentation.MediaId, cxScene.GetBarcode()), false);
            }

            return bAdded;
        }
        
        /// <summary>
        /// Creates an XML Notebook from the records specified for export.
        /// </summary>
        private bool ExportXmlNotebooks()
        {
        // Saves all notebooks in the source, with their sub-notebooks, as one XML notebook file
        // named after the first notebook. m_lExported becomes the number of top-level notebooks
        // when the save succeeds.
        RENLAREL.OblaRo.CSLib.COCNotebookObjects xmlNotebooks = null;
        string  strFilespec = "";
        bool bOk = false;
        RENLAREL.OblaRo.CSLib.Xml.COCXmlNotebook xmlNotebook = null;

            SetStatusVisible( true, "Exporting notebooks to XML ...");
            Cursor.Current = Cursors.WaitCursor;

            try {
                if ((xmlNotebooks = GetXmlSourceNotebooks()) != null) {
                    // Only the first notebook's name is offered as the default file name, because
                    // a single file holds every notebook.
                    strFilespec = this.GetExportFileSpec(xmlNotebooks[0].INotebook);
                    if (strFilespec != null &&  strFilespec.Length > 0) {
                        StatusForm.Filename = Path.GetFileName(strFilespec); 
                        SetStatus("Exporting notebooks to " + strFilespec.ToLower() + " ...");
                        xmlNotebook = new RENLAREL.OblaRo.CSLib.Xml.COCXmlNotebook();
                        // Attaching the trigger lets errors raised while saving reach this
                        // exporter's listeners.
                        m_sysEventTrigger.Attach(xmlNotebook.SysEventTrigger);  
                        xmlNotebook.Notebooks = xmlNotebooks;
                        SetStatus("Saving " + strFilespec.ToLower() + " ...");
                        bOk = xmlNotebook.Save(strFilespec);

                    }
                } else AddMessage(this.m_errFormatter.Message(EF_EXPORT_XML_NOTEBOOKS_NO_SOURCE), RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
            } 
            catch {
                this.OnError(this.m_errFormatter.Message(EF_EXPORT_XML_NOTEBOOKS_EX), false);
            } 
            finally {
                // The collection is detached from the XML notebook before Clear(true) empties it,
                // so the two objects no longer share it after the export.
                if (xmlNotebook != null)
                    xmlNotebook.Notebooks = null;
                if (xmlNotebooks != null) {
                    if (bOk)
                        m_lExported = xmlNotebooks.Count;
                    xmlNotebooks.Clear(true);
                    xmlNotebooks = null;
                }
                Cursor.Current = Cursors.Default;
            }

            if (bOk)  
                this.SetSummary(m_lExported.ToString() + " notebooks exported to " + strFilespec);

            return bOk;
        }

        /// <summary>
        /// Writes one presentation as text: an optional title, then for each scene a designation
        /// line (with optional transcript text), a clip line, or the source's barcode.
        /// Non-presentations return false. An exception also gives false, with whatever was already
        /// written left in the file.
        /// </summary>
        private bool ExportAscii(CCxCaseRecord caseRecord)
        {
        bool bOk = false;
        bool bUnload = false;
        string strLine = "";
        CCxL1Record cxPresentation = null;
        CCxL3Record cxDesignation = null;
            string deponentName = "";
            RENLAREL.OblaRo.CSLib.Xml.COCXmlDesignation deposition = null; 
            string strLineDepo = "";
            string strLineHighlighter = "";
            string strLastDepo = "";

            if (caseRecord.MediaType != EOCMediaTypes.Presentation)
                return false;

            cxPresentation = (CCxL1Record) caseRecord;
            SetStatus("Exporting " + caseRecord.GetBarcode());

            try {
                //export title
                if (this.m_designationFormat != null)
                    {
                        // The title is the media id, followed by " - " and the name when the
                        // presentation has one, plus a blank line. For example, id P1 named
                        // Opening gives "P1 - Opening".
                        if (this.m_designationFormat.IncludeTitle) {

                            strLine = cxPresentation.MediaId;
                            if (cxPresentation.Name.Length > 0) {
                                strLine = strLine + " - " + cxPresentation.Name;
                            }
                            //Title
                            this.m_streamWriter.WriteLine(strLine);
                            this.m_streamWriter.WriteLine("");

                        }
                    }

                // Scenes are loaded only when none are present, and are cleared again in the
                // finally block.
                if (cxPresentation.CxL2Records == null || cxPresentation.CxL2Records.Count == 0) {
                    cxPresentation.Fill();
                    bUnload = true;
                }

                foreach (CCxL2Record scene in cxPresentation.CxL2Records) {
                    if (scene.GetSource() != null) {
                        if (scene.GetSource().MediaType == EOCMediaTypes.Designation) {
                            cxDesignation = (CCxL3Record)scene.GetSource();
                            // A designation line needs the designation's deposition, that
                            // deposition's parent and a limit record; a designation missing any of
                            // them is skipped without being counted.
                            if (cxDesignation.CxL2 != null && 
                                cxDesignation.CxL2.CxL1 != null && cxDesignation.GetCxLimit() != null)
                                {
                                deponentName = this.GetDepoName(cxDesignation);
                                // A "Transcript" tag line is written each time the deponent name
                                // changes, compared without regard to case. strLastDepo is local,
                                // so every presentation begins with a fresh tag.
                                if (!string.Equals(deponentName, strLastDepo, StringComparison.OrdinalIgnoreCase))
                                {
                                    strLastDepo = deponentName;
                                    this.m_streamWriter.WriteLine(RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("Transcript", deponentName));
                                }

                                // GetAsciiLine builds the line from the designation format and may
                                // also return separate deponent and highlighter tag lines; these
                                // are written first so that they precede the line they describe.
                                strLine = GetAsciiLine(cxDesignation, ref strLineDepo, ref strLineHighlighter);
                                    
                                if (strLineDepo.Length > 0)
                                    m_streamWriter.WriteLine(strLineDepo);

                                if (strLineHighlighter.Length > 0)
                                    m_streamWriter.WriteLine(strLineHighlighter);

                                this.m_streamWriter.WriteLine(strLine);

                                // With transcripts enabled, each transcript line is written as its
                                // page-line text, the optional prefix (followed by two spaces) and
                                // the text, and the block ends with a blank line.
                                if (this.m_designationFormat != null && this.m_designationFormat.IncludeTranscript) 
                                {
                                    deposition = this.m_caseDatabase.GetXmlDesignation(cxDesignation, true, true);
                                    if (deposition != null)
                                    {
                                        foreach (COCXmlDepoLine cxLine in deposition.Transcript)
                                        {
                                            if (cxLine.Prefix.Length > 0)
                                                strLine = string.Format("{0} {1}  {2}", COCHelper.PGLNToString(cxLine.PGLN), cxLine.Prefix, cxLine.Text);
                                            else
                                                strLine = string.Format("{0} {1}", COCHelper.PGLNToString(cxLine.PGLN), cxLine.Text);
                                            this.m_streamWriter.WriteLine(strLine);
                                        }
                                        this.m_streamWriter.WriteLine("");
                                    }
                                }
                                // Counted once per designation, however many transcript lines were
                                // written for it.
                                ++m_lExported;
                            }
                        } else if (scene.GetSource().MediaType == EOCMediaTypes.Clip) 
                        {
                            // A clip line is tab-separated: start time, stop time, 1.0 or -1.0 for
                            // whether each end is tuned, and the barcode of the media the clip
                            // belongs to.
                            cxDesignation = (CCxL3Record)scene.GetSource();
                            if (cxDesignation.CxL2 != null && cxDesignation.GetCxLimit() != null)
                            {
                                strLine = string.Format("{0}\t{1}\t{2}\t{3}\t{4}", 
                                    cxDesignation.StartTime.ToString(),
                                    cxDesignation.StopTime.ToString(),
                                    cxDesignation.StartTuned ? "1.0" : "-1.0",
                                    cxDesignation.StopTuned ? "1.0" : "-1.0",
                                    cxDesignation.CxL2.GetBarcode());
                                this.m_streamWriter.WriteLine(strLine);
                                ++m_lExported;
                            }
                        } else {
                            // Any other source, such as a document or treatment, is written as its
                            // barcode alone.
                            this.m_streamWriter.WriteLine(scene.GetSource().GetBarcode());
                            ++m_lExported;
                        }
                    }
                }
                // Made it this far so exporting the record is considered a success
                bOk = true;
            }
            catch {}
            finally {
                if (bUnload)
                    cxPresentation.CxL2Records.Clear();
            }
            return bOk;
        }

        /// <summary>
        /// Fills this.m_streamWriter with the specified notebook and all of it's
        /// data children.
        /// </summary>
        private bool ExportAscii(CCxNotebookRecord cxNotebook)
        {
        // Writes a notebook as a list of barcodes, one for each media entry, descending into
        // sub-notebooks when the settings allow. Returns false in any format other than
        // AsciiNotebook.
        bool bOk = true;
        bool bUnload = false;

            if (this.m_eFormat != RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook) return false;
            this.SetStatus("Exporting " + cxNotebook.Name);

            try {
                if (cxNotebook.CxChildren == null || cxNotebook.CxChildren.Count == 0) {
                    cxNotebook.Fill();
                    bUnload = true;
                }
                // Media children write the barcode of their source record. Sub-notebooks are
                // entered only when SubNotebooks is on, and a failed sub-notebook stops the rest
                // of this notebook.
                foreach (CCxNotebookRecord childRecord in cxNotebook.CxChildren) {
                    if (childRecord.IsMedia()) {
                        if (childRecord.GetCxSource(true) != null) {
                            this.m_streamWriter.WriteLine(childRecord.GetCxSource(true).GetBarcode());
                            ++m_lExported;
                        }
                    } else if (this.m_exportSettings.SubNotebooks) {
                        // Export a subnotebook
                        if (!(bOk = ExportAscii(childRecord))) break;
                    }
                }
            } catch { bOk = false; }
            finally {
                if (bUnload) 
                    cxNotebook.CxChildren.Clear();
            }
            return bOk;
        }

        /// <summary>
        /// Sets the source objects to be exported and determines if 
        /// the source contains notebooks not sent to a depository.
        /// Returns True if the source is set.
        /// </summary>
        private bool SetSource(RENLAREL.OblaRo.CSLib.COCObjects sourceObjects )
        {
            // Stores the source objects and clears the values derived from them, so a null or
            // empty source leaves no first record and no notebook flag.
            this.m_sourceObjects = sourceObjects;
            this.m_cxInitial = null;
            this.m_bSourceNotebooks = false;
            if (sourceObjects != null)
            {
                if (sourceObjects.Count > 0) {
                    // The first record is the first object's media record, or its notebook when it
                    // has none.
                    if ((this.m_cxInitial = (CCxBaseRecord)sourceObjects[0].GetMediaRecord()) == null) 
                        this.m_cxInitial = (CCxBaseRecord)sourceObjects[0].INotebook;
                    // Stops at the first object that is a notebook and not a media record; one
                    // such object is enough for the flag.
                    foreach (COCObject O in sourceObjects) {
                        if (O.IL1Record == null && O.INotebook != null) {
                            this.m_bSourceNotebooks = true;
                            break;
                        }
                    }
                }
            }
            
            // Exhibit lists read the whole database, so they proceed even with an empty source.
            // Every other format needs a first record.
            switch (this.m_eFormat) {
                case RENLAREL.OblaRo.CSLib.EOCExportFormats.ExhibitList:
                    return true;
                default:
                    return (this.m_cxInitial != null);
                }
        }
        
        /// <summary>
        /// This method creates the Exports Status form which can be used to 
        /// return status of the export operation to the client.
        /// </summary>
        private bool CreateStatusForm()
        {   
            // Disposes any form left from an earlier run, then creates a fresh one. Export runs
            // nothing when creation fails: the error is fatal and the method returns false.
            try {
                this.m_bCancelled = false;
                if (this.m_wndStatus != null) {
                    if (!this.m_wndStatus.IsDisposed) this.m_wndStatus.Dispose();
                    this.m_wndStatus = null;
                }
                this.m_wndStatus = new RENLAREL.OblaRo.Boxes.CFExportStatus();
                this.m_wndStatus.Title = "OblaRo Exporter";
                this.SetStatus("initializing ...");
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_CREATE_STATUS_FORM_EX));
                this.m_wndStatus = null;
            }
            return (this.m_wndStatus != null);
        }
        
        /// <summary>
        /// Sets the status field of the export operation's status form if visible.
        /// This method also refreshes the status form.
        /// </summary>
        private void SetStatus(string strStatus)
        {
            // Refresh is needed because the export runs on the UI thread; without it the new
            // status text would not be painted until the export finished.
            try {
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed) {
                    this.m_wndStatus.Status = strStatus;
                    this.m_wndStatus.Refresh();
                }
            }
            catch {}
        }
        
        /// <summary>
        /// Sets the status field of the export operation's status form if visible
        /// and sets it's visiblility to the argument, bVisible.
        /// If the argument, strStatus is Nothing,
        /// this method assumes that the caller just wants to change the visiblity
        /// of the status form without changing the status field.
        /// </summary>
        private void SetStatusVisible(bool bVisible, string strStatus)
        {
            // Passing null as the status changes only the visibility. Show followed by Refresh
            // makes the form appear at once, while the export keeps the UI thread busy.
            try {
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed) {
                    if (strStatus != null)
                        this.m_wndStatus.Status = strStatus;
                    if (bVisible) {
                        this.m_wndStatus.Show();
                        this.m_wndStatus.Refresh();
                    }
                    else
                        this.m_wndStatus.Hide();
                }
            }
            catch {}
        }
        
        
        /// <summary>
        /// Sets the visiblility of the export operation's status form
        /// to the argument, bVisible, without changing the status field.
        /// </summary>
        private void SetStatusVisible(bool bVisible)
        {
                // Leaves the status text unchanged because null is passed.
                SetStatusVisible(bVisible, null);
        }

        /// <summary>
        /// Sets the export form's summary field.
        /// </summary>
        private void SetSummary(string strSummary)
        {
            // Silently does nothing when the form is gone, like the other status helpers.
            try {
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed)
                    this.m_wndStatus.Summary = strSummary;
            }
            catch {}
        }

        /// <summary>
        /// Sets the export form's filename field.
        /// </summary>
        private void SetStatusFilename(string strFilename)
        {
            // Called through the FileSpec setter and by the video, caption and EDL exports, so the
            // form names the file currently being written.
            try {
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed)
                    this.m_wndStatus.Filename = strFilename;
            }
            catch {}
        }
        
        /// <summary>
        /// Returns True if the user has selected the Cancel button on the
        /// export operation's status form.
        /// </summary>
        private bool CheckCancelled()
        {
            // DoEvents lets the form process a pending Cancel click while the export holds the UI
            // thread. Once cancelled, the flag stays true and no further messages are pumped.
            try {
                if (!this.m_bCancelled && this.m_wndStatus != null) {
                    Application.DoEvents();
                    this.m_bCancelled = this.m_wndStatus.Cancelled;
                }
            } catch {}
            return m_bCancelled;
        }


        /// <summary>
        /// If the stream writer is open, this method closes it.
        /// </summary>
        private void CloseStreamWriter()
        {
            // Errors while closing are ignored, and the field is cleared either way so the next
            // open starts from nothing.
            if (this.m_streamWriter != null) {
                try {
                    this.m_streamWriter.Close();
                } catch {}
                this.m_streamWriter = null;
            }
        }
        
        /// <summary>
        /// Closes a previously opened ASCII stream that was opened,
        /// and opens a new one for the new filespec.
        /// </summary> 
        private bool OpenStreamWriter(string strFileSpec)
        {
        // FileMode.Create replaces an existing file of that name. Encoding.Default writes in the
        // system's default encoding. A failure is fatal: OnError sets m_bTerminate and false is
        // returned.
        System.IO.FileStream file = null;
        bool bRetVal = false;

            this.CloseStreamWriter();
            try {
                file = new System.IO.FileStream(strFileSpec, System.IO.FileMode.Create);
                if (file != null) {
                    this.m_streamWriter = new System.IO.StreamWriter(file, System.Text.Encoding.Default);
                    bRetVal = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_OPEN_STREAM_WRITER_FAILED, strFileSpec));
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns the name of the designation's grandparent record, or an empty string when the
        /// chain is incomplete or throws. ExportAscii compares these names to decide when to start
        /// a new Transcript tag.
        /// </summary>
        private string GetDepoName(CCxL3Record cxDesignation)
        {
            try
            {
                if (cxDesignation != null)
                {
                    var cxL2 = cxDesignation.CxL2;
                    if (cxL2 != null)
                    {
                        var cxL1 = cxL2.CxL1;
                        if (cxL1 != null)
                        {
                            return cxL1.Name;
                        }
                    }
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Prefers the object's media record and falls back to its notebook, the same rule
        /// SetSource uses for the first record.
        /// </summary>
        private CCxCaseRecord GetRecord( RENLAREL.OblaRo.CSLib.COCObject O)
        {
        CCxCaseRecord cxRecord = null;
        
            if ((cxRecord = (CCxCaseRecord)O.GetMediaRecord()) == null)
                cxRecord = (CCxCaseRecord)O.INotebook;
            return cxRecord;
        }

        /// <summary>
        /// Adds every top-level database record of the given media type that the list does not
        /// already hold, so repeated calls add no duplicates. It returns false when there is no
        /// database or no record collection.
        /// </summary>
        private bool GetCxL1Records(RENLAREL.OblaRo.CSLib.EOCMediaTypes eType, CCxL1Records cxL1Records)
        {
        bool bRetVal = true;

            if (this.m_caseDatabase == null) return false;
            if (m_caseDatabase.CxL1Records == null) return false;
            try {
                foreach (CCxL1Record cxL1Record in this.m_caseDatabase.CxL1Records) {
                    if (cxL1Record.MediaType == eType) {
                        if (!cxL1Records.Contains(cxL1Record)) 
                            cxL1Records.AddList(cxL1Record);
                    }
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_CXL1_RECORDS_EX, eType));
                bRetVal = false;
            }
            
            return bRetVal;
        }

        /// <summary>
        /// Completely initializes this exporter so it can be reused.
        /// </summary>
        private void Initialize()
        {               
            // Resets the counters, flags, output folder and any status form so the exporter can be
            // reused. Prepare calls it first, so anything set earlier, including the format, has
            // to be set again.
            this.CloseStreamWriter();
            this.m_sourceObjects = null;
            this.m_cxInitial = null;
            this.m_lExported = 0;
            this.m_lFiles = 0;
            this.m_eFormat = RENLAREL.OblaRo.CSLib.EOCExportFormats.Unknown;
            this.m_bTerminate = false;
            this.m_bConfirmOverwrite = true;
            this.m_bSingleOutputFile = false;
            this.m_bAutoFilenames = false;
            this.m_bSourceNotebooks = false;
            this.m_strOutputFolder = "";
            
            if (this.m_wndStatus != null) {
                if (!this.m_wndStatus.IsDisposed) this.m_wndStatus.Dispose();
                this.m_wndStatus = null;
            }
        }

        /// <summary>
        /// Returns a string that is the full filespec to the destination
        /// for the export.
        /// </summary>
        /// <param name="cxRecord">Case Record that will be exported.</param>
        /// <remarks>The caller can use this method to determine what the
        /// export file will be named for a given record.</remarks>
        /// <returns>Export Filespec</returns>
        private string GetExportFileSpec(CCxBaseRecord cxRecord)
        {
            // The default name comes from GetDefaultFilename: barcode and name for media, the name
            // alone for notebooks.
            try {
                return (GetExportFileSpec(GetDefaultFilename(cxRecord)));
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_EXPORT_FILESPEC_EX));
                return "";
            }
        }

        /// <summary>
        /// Returns a string that is the filespec to a new export file or an empty string if
        /// the user cancelled the dialog box.
        /// This function will confirm overwrites if the m_exportSetting.ConfirmOverwrite
        /// property is set to True.
        /// </summary> 
        private string GetExportFileSpec(string strFilename)
        {
        // Resolves the final path for an export file, returning an empty string when the user
        // cancels. With automatic file names and an output folder, it returns a generated path if
        // overwriting it is allowed; otherwise it shows a save dialog until the user picks an
        // allowed file or cancels.
        SaveFileDialog dlg = null;

            try {
                // Clean the passed filename
                strFilename = COCHelper.CleanFilename(strFilename, false);

                // If we're going to the default folder then concatenate the
                // filename onto the folder and return it.
                // We still have to check if the file exists and prompt the user for
                // an overwrite if specified
                if (m_strOutputFolder.Length > 0 && m_bAutoFilenames) {
                    // For example, folder D:\out, name "P1 Opening" and extension txt give
                    // D:\out\P1 Opening.txt. A missing trailing backslash is added.
                    if (m_strExtension.Length > 0)
                        strFilename += "." + m_strExtension;
                        if (m_strOutputFolder.EndsWith(@"\"))
                            strFilename = m_strOutputFolder + strFilename;
                        else strFilename = m_strOutputFolder + @"\" + strFilename;
                    // When the user refuses to overwrite the generated file, the code falls
                    // through to the dialog so that another name can be chosen.
                    if (this.ConfirmOverwrite(strFilename)) return strFilename;
                }

                // Otherwise, get output folder from current filespec
                if (m_strOutputFolder.Length == 0 && m_strFileSpec.Length > 0)
                {
                    // Parse filespec    
                    if (Path.IsPathRooted(m_strFileSpec))
                    {
                        // Without an output folder, the folder of the last file written becomes
                        // the output folder, provided that path is rooted.
                        SetOutputFolder(Path.GetDirectoryName(m_strFileSpec));
                    }
                }
                
                // Repeats until ConfirmOverwrite accepts the chosen file; a cancel leaves the loop
                // with an empty string.
                do {
                    // Show the dialog box
                    dlg = new SaveFileDialog();
                    dlg.AddExtension = true;
                    dlg.CheckPathExists = true;
                    // The dialog's own prompt is off because ConfirmOverwrite asks, and also
                    // deletes the existing file before it returns true.
                    dlg.OverwritePrompt = false;
                    dlg.FileName = Path.GetFileName(strFilename);
                    dlg.DefaultExt = m_strExtension;
                    dlg.Filter = m_strFileFilter;
                    dlg.InitialDirectory = m_strOutputFolder;
                    if (dlg.ShowDialog() == DialogResult.Cancel) 
                        strFilename = "";
                    else {
                        strFilename = dlg.FileName;
                        SetOutputFolder(Path.GetDirectoryName(strFilename));
                    }

                    // Done with the dialog box
                    try {
                        dlg.Dispose();
                    } catch {}
                    dlg = null;
                             
                    // Get out if the user cancelled the dialog box
                    Application.DoEvents();     // Give the dialog box a chance to go away
                    // A cancelled dialog returns an empty string, which callers treat as skipping
                    // the record or stopping.
                    if (strFilename.Length == 0) return "";
                }
                while (!this.ConfirmOverwrite(strFilename));
                return strFilename;
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_EXPORT_FILESPEC_EX));
                return "";
            }
        }

        /// <summary>
        /// Creates a new file for the cxRecord and attaches it to this.m_streamWriter.
        /// This method uses the cxRecord name and barcode as the filename, appended with
        /// the customary extension for the export format.
        /// This method also writes an ID tag or a header as the first line of the file.
        /// </summary>
        private bool OpenAsciiStream(CCxCaseRecord cxRecord)
        {
        // Makes sure the shared writer is ready for this record and writes its first line: an ID
        // tag, or the CSV header for TextMap. Returns false when no file was chosen or opened.
        string strFilename = "";
        bool bRetVal = false;

            try {
                // In single-file mode an open writer is reused. TextMap records add nothing, while
                // other formats write a new ID tag; if that tag cannot be written, the loop below
                // asks for a new file.
                if (this.m_streamWriter != null && this.m_bSingleOutputFile) {
                    if (this.Format != EOCExportFormats.TextMap)
                        bRetVal = this.WriteIDTag(cxRecord);
                    else
                        bRetVal = true;
                }
                // The loop body runs at most once, because bRetVal is set at its end. It breaks on
                // an empty name or a failed open, leaving false.
                while (!bRetVal) {
                    strFilename = this.GetExportFileSpec(cxRecord);
                    // Attempt to open it
                    if (strFilename == null || strFilename.Length == 0 || !this.OpenStreamWriter(strFilename))
                        break;
                    this.FileSpec = strFilename;
                    // TextMap files start with a header whose seven columns match GetTextMapLine;
                    // other files start with the record's ID tag.
                    if (this.Format != EOCExportFormats.TextMap)
                        this.WriteIDTag(cxRecord);
                    else
                        this.m_streamWriter.WriteLine("Transcript,PgFrom,LnFrom,PgTo,LnTo,Notes,Issues");
                    bRetVal = true;
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_OPEN_ASCII_STREAM_EX));
            }
            return bRetVal;
        }

        /// <summary>
        /// Writes an ID tag to the ascii file.
        /// </summary>
        /// <param name="cxRecord">Record on which to base the tag.</param>
        /// <remarks>This subroutine assumes the file is opened and 
        /// gets called by the OpenAsciiStream method above.</remarks>
        private bool WriteIDTag( CCxCaseRecord cxRecord)
        {
        // Builds the tag from the notebook name, or from the media id followed by the name.
        // Nothing is written when the tag is empty or no writer is open, and the method then
        // returns false.
        string strTag = "";
        bool bRetVal = false;
        
            try {
                if (m_streamWriter != null) {
                    if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                        strTag = cxRecord.Name;
                    } else {
                        strTag = cxRecord.GetMediaId();
                        if (cxRecord.Name.Length > 0) {
                            strTag = strTag + " " + cxRecord.Name;
                        }
                    }
                    if (strTag.Length > 0) {
                        try {
                            m_streamWriter.WriteLine(RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("ID", strTag));
                            bRetVal = true;
                        }
                        catch {}
                    }
                }
            
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_WRITE_ID_TAG_EX, m_strFileSpec));
            }
    
        return bRetVal;
        }

        /// <summary>
        /// Returns True if the the specified file does not exist.
        /// If the specified file exists, this method prompts the
        /// user depending on the setting of the m_bConfirmOverwrite.
        /// If the user clickes 'Yes; to the prompt or the m_bConfirmOverwrite
        /// member is False, the Confirm Overwrite function deletes the file
        /// before returning.  In this case, the function may return
        /// False if the delete operation fails.
        /// </summary>
        private bool ConfirmOverwrite(string strFilespec)
        {
        // Returns true when the file does not exist or was deleted. It returns false when the user
        // answers No, or when the delete fails after the user is told the file cannot be
        // overwritten.
        bool bOk = false;
        string strMessage = "";
        
            try {
                if (!File.Exists(strFilespec)) return true;
                // When confirmation is off, the message stays empty and an existing file is
                // deleted without asking.
                if (this.m_bConfirmOverwrite) 
                    strMessage = strFilespec + " already exists. Are you sure you want to overwrite this file?";
                if (strMessage.Length > 0) {
                    if (MessageBox.Show(strMessage, "Overwrite?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return false;
                }
                // Now try to delete it
                try {
                     // The file is deleted before returning, so the caller's later create starts
                     // from nothing.
                     File.Delete(strFilespec);
                }
                catch {
                    strMessage = "Unable to overwrite " + strFilespec;
                    MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                bOk = true;
            }
            catch {}
            return bOk;
        }
        /// <summary>
        /// For media, the barcode, followed by a space and the name when there is one, for example
        /// "P1 Opening". For notebooks, the name alone; for anything else, or after an exception,
        /// an empty string.
        /// </summary>
        private string  GetDefaultFilename(CCxBaseRecord baseRecord)
        {
        string strName = "";
            try {
                if (baseRecord != null) {
                    if (baseRecord.GetDataType() == EOCDataTypes.Media) {
                        strName = ((CCxCaseRecord)baseRecord).GetBarcode();
                        if (((CCxCaseRecord)baseRecord).GetName().Length > 0) 
                            strName = strName + " " + ((CCxCaseRecord)baseRecord).GetName();
                    } else if (baseRecord.GetDataType() == EOCDataTypes.Notebook)
                        strName = ((CCxCaseRecord)baseRecord).GetName();
                }
            }
            catch {}
            return strName;
        }

        /// <summary>
        /// Gets export settings that are specific to ASCII exports.
        /// </summary>
        private bool GetAsciiSettings()
        {
        // Shows the ASCII settings dialog, with the output folder defaulted first. On OK it copies
        // back the overwrite, automatic file name and single-file choices, the designation format
        // and the output folder, which is cleared when it cannot be created.
        CFExportAscii frmAscii = null;
        bool bRetVal = false;

            try {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();
                
                // Show the settings
                frmAscii = new CFExportAscii();
                m_sysEventTrigger.Attach(frmAscii.SysEventTrigger);
                frmAscii.ExportSettings = this.m_exportSettings;
                frmAscii.ExportFormat = this.m_eFormat;
                frmAscii.SourceNotebooks = this.m_bSourceNotebooks;
                // Values are copied from ExportSettings only on OK; a cancelled dialog keeps the
                // values Initialize set.
                if (frmAscii.ShowDialog() == DialogResult.OK) {
                    // Get the settings back
                    this.m_bConfirmOverwrite = this.m_exportSettings.ConfirmOverwrite;
                    this.m_bAutoFilenames = this.m_exportSettings.AutoFilenames;
                    this.m_bSingleOutputFile = this.m_exportSettings.SingleOutputFile;
                    this.m_designationFormat = this.m_exportSettings.GetDesignationFormat();
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    bRetVal = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "ASCII"));
            }
            return bRetVal;
        }

        /// <summary>
        /// Builds the list of records to be exported to an ascii file(s).
        /// </summary>
        /// <param name="cxAsciiSource">The list of records.</param>
        /// <remarks>This method is called the pone time at the beginning 
        /// of each ascii export operation.</remarks>
        private bool GetAsciiSource(CCxCaseRecords cxAsciiSource)
        {
        // Lists the records to write in a text export. Presentations are taken directly in
        // AsciiPresentation format, and notebooks are handed to the overload below. When the list
        // is empty the user is told and false is returned.
        CCxCaseRecord cxRecord = null;
        string strMessage = "";
        bool bRetVal = true;
        
            try {
                if (this.m_sourceObjects != null && this.m_sourceObjects.Count > 0) {
                    foreach (COCObject O in this.m_sourceObjects) {
                        if ((cxRecord = this.GetRecord(O)) != null) {
                            if (cxRecord.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation) {
                                // In AsciiNotebook format, presentations chosen directly are
                                // ignored; only notebooks are exported.
                                if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiPresentation)
                                    cxAsciiSource.AddList(cxRecord);
                            } else if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                                this.GetAsciiSource(cxAsciiSource, (CCxNotebookRecord) cxRecord);
                            }
                        }
                    }
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, "ascii"));
            }

            // Reached also after an exception, which leaves whatever was collected so far. The
            // message names notebooks or presentations to match the format.
            if (cxAsciiSource.Count == 0) {
                strMessage = string.Format("No {0} found for export operation",
                                (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook ? 
                                        "notebooks" : "presentations"));
                MessageBox.Show( strMessage, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bRetVal = false;
            }

        return bRetVal;
        }
        
        /// <summary>
        /// Builds the list of records to be exported to an ascii file(s).
        /// </summary>
        /// <param name="cxAsciiSource">The list of records.</param>
        /// <remarks>This method is called the pone time at the beginning 
        /// of each ascii export operation.</remarks>
        private bool GetAsciiSource(CCxCaseRecords cxAsciiSource, CCxNotebookRecord cxSourceNotebook)
        {
        // In AsciiNotebook format the notebook itself is listed. In AsciiPresentation format, and
        // only with SubNotebooks on, the presentations inside it are listed, recursing into
        // sub-notebooks. In any other format it returns false.
        bool bUnload = false;
        bool bRetVal = true;

            try {
                if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook) {
                    cxAsciiSource.AddList( cxSourceNotebook);
                } else if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiPresentation) {
                        // Export all child presentations of the source notebook
                        if (m_exportSettings.SubNotebooks) {
                            // Children are loaded only when absent, and unloaded in the finally
                            // block.
                            if (cxSourceNotebook.CxChildren == null || 
                                    cxSourceNotebook.CxChildren.Count == 0) {
                                cxSourceNotebook.Fill();
                                bUnload = true;
                            }
                            if (cxSourceNotebook.CxChildren != null && cxSourceNotebook.CxChildren.Count > 0)
                            {
                                foreach (CCxNotebookRecord childRecord in cxSourceNotebook.CxChildren) {
                                    if (childRecord.IsMedia()) {
                                        if (childRecord.CxSource != null &&
                                            childRecord.CxSource.MediaType == EOCMediaTypes.Presentation )
                                        {
                                            cxAsciiSource.AddList( childRecord.CxSource);
                                        }
                                    }
                                    // Recurse for subnotebook
                                    else GetAsciiSource(cxAsciiSource, childRecord);
                                    
                                }
                            }
                        }
                    } else bRetVal = false;
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, ("ascii : notebook = " + cxSourceNotebook.Name)));
                bRetVal = false;
            } finally {
                // Runs after an exception too, so children loaded here are not left attached to
                // the notebook.
                if (bUnload) cxSourceNotebook.CxChildren.Clear();
            }
            return bRetVal;
        }


        /// <summary>
        /// Gets export settings that are specific to TextMap exports.
        /// </summary>
        private bool GetTextMapSettings()
        {
            // Same as GetAsciiSettings, but shows the TextMap dialog.
            CFExportTextMap frmTextMap = null;
            bool bRetVal = false;

            try
            {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();

                // Show the settings
                frmTextMap = new CFExportTextMap();
                m_sysEventTrigger.Attach(frmTextMap.SysEventTrigger);
                frmTextMap.ExportSettings = this.m_exportSettings;
                frmTextMap.ExportFormat = this.m_eFormat;
                frmTextMap.SourceNotebooks = this.m_bSourceNotebooks;
                if (frmTextMap.ShowDialog() == DialogResult.OK)
                {
                    // Get the settings back
                    this.m_bConfirmOverwrite = this.m_exportSettings.ConfirmOverwrite;
                    this.m_bAutoFilenames = this.m_exportSettings.AutoFilenames;
                    this.m_bSingleOutputFile = this.m_exportSettings.SingleOutputFile;
                    this.m_designationFormat = this.m_exportSettings.GetDesignationFormat();
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    bRetVal = true;
                }
            }
            catch
            {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "TextMap"));
            }
            return bRetVal;
        }

        /// <summary>
        /// Gets export settings that are specific to ExhibitList exports.
        /// </summary>
        private bool GetExhibitListSettings()
        {
            // Shows the exhibit-list dialog and keeps only the output folder. The overwrite and
            // automatic file name flags keep their Initialize values, so the save dialog always
            // appears with overwrite confirmation on.
            CFExportExhibitList exhibitList = null;
            bool success = false;

            try
            {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();

                // Show the settings
                exhibitList = new CFExportExhibitList();
                m_sysEventTrigger.Attach(exhibitList.SysEventTrigger);
                exhibitList.ExportSettings = this.m_exportSettings;
                exhibitList.ExportFormat = this.m_eFormat;

                // The section choices the dialog makes stay in ExportSettings, where
                // ExportExhibitList reads its Include flags.
                if (exhibitList.ShowDialog() == DialogResult.OK)
                {
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    success = true;
                }
            }
            catch
            {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "ExhibitList"));
            }

            return success;
        }

        /// <summary>
        /// Builds the list of records to be exported to TextMap file(s).
        /// </summary>
        /// <param name="cxTextMapSource">The list of records.</param>
        /// <remarks>This method is called the pone time at the beginning 
        /// of each TextMap export operation.</remarks>
        private bool GetTextMapSource(CCxCaseRecords cxTextMapSource)
        {
            // Lists presentations for TextMap in the same way GetAsciiSource does, adding them
            // only in TextMap format and handing notebooks to the overload below.
            CCxCaseRecord cxRecord = null;
            string strMessage = "";
            bool bRetVal = true;

            try
            {
                if (this.m_sourceObjects != null && this.m_sourceObjects.Count > 0)
                {
                    foreach (COCObject O in this.m_sourceObjects)
                    {
                        if ((cxRecord = this.GetRecord(O)) != null)
                        {
                            if (cxRecord.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
                            {
                                if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.TextMap)
                                    cxTextMapSource.AddList(cxRecord);
                            }
                            else if (cxRecord.GetDataType() == EOCDataTypes.Notebook)
                            {
                                this.GetTextMapSource(cxTextMapSource, (CCxNotebookRecord)cxRecord);
                            }
                        }
                    }
                }
            }
            catch
            {
                this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, "ascii"));
            }

            if (cxTextMapSource.Count == 0)
            {
                strMessage = string.Format("No {0} found for export operation",
                                (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook ?
                                        "notebooks" : "presentations"));
                MessageBox.Show(strMessage, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Builds the list of records to be exported to TextMap file(s).
        /// </summary>
        /// <param name="cxTextMapSource">The list of records.</param>
        /// <remarks>This method is called the pone time at the beginning 
        /// of each TextMap export operation.</remarks>
        private bool GetTextMapSource(CCxCaseRecords cxTextMapSource, CCxNotebookRecord cxSourceNotebook)
        {
            // In TextMap format, and only with SubNotebooks on, the presentations inside the
            // notebook are listed, recursing into sub-notebooks. An AsciiNotebook format lists the
            // notebook itself, and any other format returns false.
            bool bUnload = false;
            bool bRetVal = true;

            try
            {
                if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiNotebook)
                {
                    cxTextMapSource.AddList(cxSourceNotebook);
                }
                else if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.TextMap)
                {
                    // Export all child presentations of the source notebook
                    if (m_exportSettings.SubNotebooks)
                    {
                        if (cxSourceNotebook.CxChildren == null ||
                                cxSourceNotebook.CxChildren.Count == 0)
                        {
                            cxSourceNotebook.Fill();
                            bUnload = true;
                        }
                        if (cxSourceNotebook.CxChildren != null && cxSourceNotebook.CxChildren.Count > 0)
                        {
                            foreach (CCxNotebookRecord childRecord in cxSourceNotebook.CxChildren)
                            {
                                if (childRecord.IsMedia())
                                {
                                    if (childRecord.CxSource != null &&
                                        childRecord.CxSource.MediaType == EOCMediaTypes.Presentation)
                                    {
                                        cxTextMapSource.AddList(childRecord.CxSource);
                                    }
                                }
                                // Recurse for subnotebook
                                else GetTextMapSource(cxTextMapSource, childRecord);

                            }
                        }
                    }
                }
                else bRetVal = false;
            }
            catch
            {
                this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, ("ascii : notebook = " + cxSourceNotebook.Name)));
                bRetVal = false;
            }
            finally
            {
                if (bUnload) cxSourceNotebook.CxChildren.Clear();
            }
            return bRetVal;
        }

        /// <summary>
        /// Lists presentations for EDL or video export in any format: presentations directly, and
        /// notebook contents through the overload below. When the list is empty the user is told
        /// and false is returned.
        /// </summary>
        private bool GetVideoSource(CCxCaseRecords cxVideoSource ) 
        {
        CCxCaseRecord cxRecord = null;
        string strMessage = "";
        bool bRetVal = true;
        
            try {
                if (this.m_sourceObjects != null && this.m_sourceObjects.Count > 0) {
                    foreach (COCObject O in this.m_sourceObjects) {
                        if ((cxRecord = this.GetRecord(O)) != null) {
                            if (cxRecord.MediaType == EOCMediaTypes.Presentation)
                                cxVideoSource.AddList(cxRecord);
                            else if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                                this.GetVideoSource( cxVideoSource, (CCxNotebookRecord) cxRecord);
                            }
                        }
                    }
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, this.m_eFormat));
            }
        
            if (cxVideoSource.Count == 0) {
                strMessage = string.Format("No records found for export to {0}", this.m_eFormat); 
                MessageBox.Show( strMessage, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bRetVal = false;
            }
        
        return bRetVal;
        }


        /// <summary>
        /// Descends into a notebook only when SubNotebooks is on. It adds presentation sources and
        /// recurses into non-media children, loading and unloading children as the other source
        /// methods do.
        /// </summary>
        private bool GetVideoSource(CCxCaseRecords cxVideoSource, CCxNotebookRecord cxSourceNotebook )
        {
        bool bUnload = false;
        bool bRetVal = true;
        
            try {
                // Export all child presentations of the source notebook
                if (m_exportSettings.SubNotebooks) {
                    if (cxSourceNotebook.CxChildren == null || cxSourceNotebook.CxChildren.Count == 0) {
                        cxSourceNotebook.Fill();
                        bUnload = true;
                    }
                    if (cxSourceNotebook.CxChildren != null && cxSourceNotebook.CxChildren.Count > 0) {
                        foreach (CCxNotebookRecord childRecord in cxSourceNotebook.CxChildren) {
                            if (childRecord.IsMedia()) {
                                if (childRecord.CxSource != null &&
                                    childRecord.CxSource.MediaType == EOCMediaTypes.Presentation ) 
                                {
                                    cxVideoSource.AddList( childRecord.CxSource);
                                }
                            }
                            // Recurse for subnotebook
                            else GetVideoSource(cxVideoSource, childRecord);
                        }
                    }
                }
            } catch {
                    this.OnError(this.m_errFormatter.Message(EF_GET_SOURCE_EX, m_eFormat + " : notebook = " +
                                cxSourceNotebook.Name) );
                bRetVal = false;
            } finally {
                if (bUnload) cxSourceNotebook.CxChildren.Clear();
            }
        
            return bRetVal;
        }

        /// <summary>
        /// Gets export settings that are specific to XML exports.
        /// </summary>
        private bool GetXmlSettings()
        {
        // Shows the XML dialog and keeps the overwrite, automatic file name and output folder
        // choices. Single-file mode and the designation format are not read for XML.
        CFExportXml frmXml = null;
        bool bRetVal = false;

            try {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();
                
                // Show the settings
                frmXml = new CFExportXml();
                this.m_sysEventTrigger.Attach(frmXml.SysEventTrigger);
                frmXml.ExportSettings = this.m_exportSettings;
                frmXml.SourceNotebooks = this.m_bSourceNotebooks;
                if (frmXml.ShowDialog() == DialogResult.OK) {
                    // Get the settings back
                    this.m_bConfirmOverwrite = this.m_exportSettings.ConfirmOverwrite;
                    this.m_bAutoFilenames = this.m_exportSettings.AutoFilenames;
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    bRetVal = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "XML"));
                return false;
            }
            return bRetVal;
        }
        
        /// <summary>
        /// Gets export settings that are specific to EDL exports.
        /// </summary>
        private bool GetEDLSettings()
        {
        // Same as GetXmlSettings, but for the EDL dialog.
        CFExportEDL frmEDL = null;
        bool bRetVal = false;

            try {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();
                
                // Show the settings
                frmEDL = new CFExportEDL();
                this.m_sysEventTrigger.Attach(frmEDL.SysEventTrigger);
                frmEDL.ExportSettings = this.m_exportSettings;
                frmEDL.SourceNotebooks = this.m_bSourceNotebooks;
                if (frmEDL.ShowDialog() == DialogResult.OK) {
                    // Get the settings back
                    this.m_bConfirmOverwrite = this.m_exportSettings.ConfirmOverwrite;
                    this.m_bAutoFilenames = this.m_exportSettings.AutoFilenames;
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    bRetVal = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "EDL"));
                return false;
            }
            return bRetVal;
        }

        private bool GetVideoSettings()
        {
        // Shows the video dialog after making sure the WMV profile list is filled. On OK it keeps
        // the overwrite, automatic file name and folder choices and recomputes the extension and
        // filter.
        CFExportVideo frmVideo = null;
    RENLAREL.OblaRo.Studio.CRallaLiaTranscoder studio = null;
        bool bRetVal = false;
            
            try {
                //Ensure output folder from current settings
                if (this.m_exportSettings.OutputFolder.Length == 0)
                    this.m_exportSettings.OutputFolder = this.GetDefaultOutputFolder();
                
                // Ensure the registered WMV profiles are loaded
                if (this.m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Count == 0) {
                    // A failure while listing the profiles is ignored, so the dialog still opens
                    // with whatever profiles it has.
                    try {
                        studio = new RENLAREL.OblaRo.Studio.CRallaLiaTranscoder();
                        studio.AppSettings = this.m_appSettings;
                        studio.ExportSettings = this.m_exportSettings;
                        studio.FillRegisteredWMVProfiles();
                    }
                    catch {}
                    studio = null;
                }
                
                // Show the settings
                frmVideo = new CFExportVideo();
                this.m_sysEventTrigger.Attach(frmVideo.SysEventTrigger);
                frmVideo.AppSettings = this.m_appSettings;
                frmVideo.ExportSettings = this.m_exportSettings;
                frmVideo.SourceNotebooks = this.m_bSourceNotebooks;
                if (frmVideo.ShowDialog() == DialogResult.OK) {
                    // Get the settings back
                    this.m_bConfirmOverwrite = this.m_exportSettings.ConfirmOverwrite;
                    this.m_bAutoFilenames = this.m_exportSettings.AutoFilenames;
                        // Prepare set the extension from the format in place before the dialog, so
                        // it is read again in case the user chose another video format.
                        this.m_strExtension = RENLAREL.OblaRo.CSLib.COCHelper.GetExtension(
                                                        this.m_exportSettings.VideoFormat);
                        this.m_strFileFilter = RENLAREL.OblaRo.CSLib.COCHelper.GetFilter(
                                                        this.m_exportSettings.VideoFormat);

                    // Set the output folder
                    if (!this.SetOutputFolder(this.m_exportSettings.OutputFolder))
                        this.m_strOutputFolder = "";
                    bRetVal = true;
                }
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_SETTINGS_EX, "Video"));
                return false;
            }
            return bRetVal;
        }

        private bool SetOutputFolder(string strFolderSpec)
        {
        bool bRetVal = false;

            // An empty folder returns false. A missing folder is created, and when creation fails
            // the folder is treated as empty and false is returned. On success both the exporter
            // and ExportSettings take the folder.
            if (strFolderSpec.Length > 0) {
                if (!System.IO.Directory.Exists(strFolderSpec)) {
                    try {
                            System.IO.Directory.CreateDirectory(strFolderSpec);
                        } catch {
                            strFolderSpec = "";
                        }
                    }
                if (strFolderSpec.Length > 0) {
                        this.m_strOutputFolder = strFolderSpec;
                        this.m_exportSettings.OutputFolder = strFolderSpec;
                        bRetVal = true;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns the path to the default output folder.
        /// </summary>
        public virtual string GetDefaultOutputFolder()
        {
        // The database folder with an _exports subfolder, adding a backslash when needed; for
        // example D:\Case becomes D:\Case\_exports. Without a database folder, the subfolder sits
        // at the root of drive C.
        string strRetVal = "";

            if (this.m_caseDatabase != null) {
                strRetVal = this.m_caseDatabase.Folder;
            }
            if (strRetVal.Length == 0) 
                strRetVal = @"c:\";
            else if (!strRetVal.EndsWith(@"\")) 
                strRetVal += @"\";
            strRetVal += @"_exports";
            return strRetVal;
        }

        /// <summary>
        /// Fills in the format strings used by the error formatter object.
        /// </summary>
        private void FillFormatter()
        {
            // Texts are appended in EF_ order; inserting or removing one here shifts every later
            // constant onto the wrong message.
            if (this.m_errFormatter == null) return;
            if (this.m_errFormatter.FormatStrings == null) return;

            this.m_errFormatter.FormatStrings.Add("Exception raised while initializing the export operation");
            this.m_errFormatter.FormatStrings.Add("Exception raised while opening the export file");
            this.m_errFormatter.FormatStrings.Add("Exception raised while creating the export operation's status form");
            this.m_errFormatter.FormatStrings.Add("Unable to open %1 for the export operation");
            this.m_errFormatter.FormatStrings.Add("Exception raised while retrieving the settings to export to %1");
            this.m_errFormatter.FormatStrings.Add("Export failed: The presentation is empty: ID = %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while extracting scenes from the presentation: ID = %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while getting the path to the export file.");
            this.m_errFormatter.FormatStrings.Add("Exception raised during the execution of the export operation.");
            this.m_errFormatter.FormatStrings.Add("Exception raised while searching for presentations to be exported");
            this.m_errFormatter.FormatStrings.Add("Export XML presentation failed. No scenes found: ID = %1");
            this.m_errFormatter.FormatStrings.Add("Export XML presentation failed. No source designation: scene = %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while exporting the presentation to XML: ID=%1");
            this.m_errFormatter.FormatStrings.Add("Unable to export %1. Attempt to save %2 failed");
            this.m_errFormatter.FormatStrings.Add("Exception raised while adding a source deposition for %1");
            this.m_errFormatter.FormatStrings.Add("Unable to export %1. Attempt to add the source deposition for %2 failed");
            this.m_errFormatter.FormatStrings.Add("Exception raised while retrieving presentations contained in notebook named %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while retrieving records for all registered %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while loading source records for export to %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while creating an XML designation for the scene: barcode = %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while creating an XML descriptor for the scene: barcode = %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while exporting the presentations to XML.");
            this.m_errFormatter.FormatStrings.Add("Exception raised while loading the notebook named %1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while loading the source notebooks.");
            this.m_errFormatter.FormatStrings.Add("Exception raised while exporting notebooks to XML.");
            this.m_errFormatter.FormatStrings.Add("Unable to export notebooks to XML. No notebooks found.");            
            this.m_errFormatter.FormatStrings.Add("Exception raised while creating an XML treatment: barcode=%1");
            this.m_errFormatter.FormatStrings.Add("Exception raised while adding an XML treatment to %1: barcode=%2");
            this.m_errFormatter.FormatStrings.Add("Exception raised while adding an XML scene to %1: barcode = %2");
            this.m_errFormatter.FormatStrings.Add("Exception raised while exporting %1 to video: filename = %2");
            this.m_errFormatter.FormatStrings.Add("Exception raised while exporting %1 to EDL: filename = %2");
            this.m_errFormatter.FormatStrings.Add("No scenes found in %1 for export to video");
            this.m_errFormatter.FormatStrings.Add("Attempt to save %1 for video studio initialization failed");
            this.m_errFormatter.FormatStrings.Add("Exception raised while writing the ID tag: filename = %1");
            this.m_errFormatter.FormatStrings.Add("Error exporting closed captions: filename = %1");
        }
        
        /// <summary>
        /// Fires an error event.
        /// Informs the user about the error and prompts the user to continue if bFatal is False.
        /// Always returns True if called with bFatal True.
        /// Returns True if the user chooses to terminate the operation.
        /// </summary>
        private bool OnError(string strMessage, bool bFatal)
        {
            // Every error goes to the status form first, as critical when fatal and as a warning
            // otherwise. The dialog is owned by the status form. The result is the cumulative
            // m_bTerminate, so an earlier fatal error or earlier No still reads as true.
            this.AddMessage(strMessage, (bFatal ? RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError : RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning));
            if (bFatal)
            {
                strMessage += "\n\nThe operation will terminate";
                MessageBox.Show(m_wndStatus, strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                m_bTerminate = true;
            }
            else
            {
                strMessage += "\n\nDo you want to continue?";
                if (MessageBox.Show(m_wndStatus, strMessage, "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    m_bTerminate = true;
            }
            return m_bTerminate;
        }
        /// <summary>
        /// The single-argument form is fatal and always ends with m_bTerminate set.
        /// </summary>
        private bool OnError(string strMessage)
        {
            return OnError(strMessage, true);
        }

        /// <summary>
        /// Fills the argument with all of the CCxL1Records that represent
        /// case Presentations based on the source object of this exporter.
        /// Returns True if at least one presentation is found.
        /// </summary>
        private bool GetXmlSourcePresentations(CCxL1Records cxPresentations)
        {
            // Clears the list, then adds presentations chosen directly and presentations found in
            // notebooks. Returns true when the list ends non-empty; an exception is fired and
            // listed as critical.
            CCxCaseRecord cxRecord = null;

            if (this.m_sourceObjects == null) return false;
            if (this.m_sourceObjects.Count == 0) return false;

            this.SetStatus("Loading presentations ...");
            try {
                cxPresentations.Clear();
                foreach (COCObject O in this.m_sourceObjects) {
                    if ((cxRecord = this.GetRecord(O)) != null) {
                        if (cxRecord.GetDataType() == EOCDataTypes.Media) {
                            if (cxRecord.MediaType == EOCMediaTypes.Presentation)
                                cxPresentations.AddList((CCxL1Record)cxRecord);
                        }
                        else if (cxRecord.GetDataType() == EOCDataTypes.Notebook) {
                            this.GetXmlSourcePresentations(cxPresentations, (CCxNotebookRecord) cxRecord);
                        }
                    }
                }
            } catch (Exception ex) {
                this.m_sysEventTrigger.FireError(this,  "GetXmlSourcePresentations", 
                            this.m_errFormatter.Message(EF_GET_XML_SOURCE_PRESENTATIONS_EX), ex);
                this.AddMessage(this.m_errFormatter.Message(EF_GET_XML_SOURCE_PRESENTATIONS_EX), RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError);
            }
            return cxPresentations.Count > 0;
        }

        /// <summary>
        /// Returns a tab-delimited string describing the argument.
        /// </summary> 
        private string GetAsciiLine(CCxL3Record cxDesignation, 
                                    ref string deponentTag, 
                                    ref string highlighterTag)
        {
        // Builds the text line for one designation. With a designation format, placeholders in its
        // template are replaced and the tags may be returned through the ref parameters. Without
        // one, the line is tab-separated: pages and lines, deposition id, highlighter and the two
        // times, with -1.0 for an untuned end.
        string strLine = "";
        long lHighlighter = 0;
        long lFirstPage = 0;
        long lLastPage = 0;
        int iFirstLine = 0;
        int iLastLine = 0;
        string strDepo = "";

            try {
                deponentTag = "";
                highlighterTag = "";

                // Highlighters are shifted so the lowest id in the case prints as 1, the same
                // shift GetXmlDesignation applies.
                lHighlighter = cxDesignation.GetCxLimit().HighlighterId - (m_caseDatabase.GetMinHighlighterId() - 1);
                lFirstPage = COCHelper.PGLNToPage(cxDesignation.FirstPGLN);
                lLastPage = COCHelper.PGLNToPage(cxDesignation.LastPGLN);
                iFirstLine = COCHelper.PGLNToLine(cxDesignation.FirstPGLN);
                iLastLine = COCHelper.PGLNToLine(cxDesignation.LastPGLN);
                strDepo = cxDesignation.CxL2.CxL1.MediaId;

                if (this.m_designationFormat != null && m_designationFormat.Format.Length > 0)
                {
                    strLine = m_designationFormat.Format;
                    strLine = strLine.Replace("#FP", lFirstPage.ToString());
                    strLine = strLine.Replace("#FL", iFirstLine.ToString());
                    strLine = strLine.Replace("#LP", lLastPage.ToString());
                    strLine = strLine.Replace("#LL", iLastLine.ToString());
                    strLine = strLine.Replace("#DP", strDepo);
                    strLine = strLine.Replace("#HL", lHighlighter.ToString());

                    // When the line still contains #BDP and the deposition differs from the last
                    // one tagged, single-line mode puts the tag in place and multi-line mode
                    // returns it through deponentTag. In every other case the placeholder is
                    // removed.
                    if (strDepo != this.m_strLastAsciiDeposition && strLine.Contains("#BDP"))
                    {
                        if (m_designationFormat.SingleLine)
                            strLine = strLine.Replace("#BDP", RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("transcript", strDepo));
                        else
                        {
                            deponentTag = RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("transcript", strDepo);
                            strLine = strLine.Replace("#BDP", "");
                        }

                        m_strLastAsciiDeposition = strDepo;
                    }
                    else 
                    {
                        strLine = strLine.Replace("#BDP", "");
                    }

                    // Handles #BHL with the highlighter tag and m_lLastAsciiHighlighter in the
                    // same way as #BDP above.
                    if (lHighlighter != this.m_lLastAsciiHighlighter && strLine.Contains("#BHL"))
                    {
                        if (m_designationFormat.SingleLine)
                            strLine = strLine.Replace("#BHL", RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("hl", lHighlighter.ToString()));
                        else
                        {
                            highlighterTag = RENLAREL.OblaRo.CSLib.COCAsciiLine.GetTagText("hl", lHighlighter.ToString());
                            strLine = strLine.Replace("#BHL", "");
                        }

                        m_lLastAsciiHighlighter = lHighlighter;
                    }
                    else
                    {
                        strLine = strLine.Replace("#BHL", "");
                    }

                    // #ST and #ET are removed without a value.
                    strLine = strLine.Replace("#ST", "");
                    strLine = strLine.Replace("#ET", "");

                } else { 
                    // For example: 12, 3, 14, 8, deposition D1, highlighter 2, both ends untuned
                    // gives "12\t3\t14\t8\tD1\t2\t-1.0\t-1.0".
                    strLine = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", lFirstPage, iFirstLine, lLastPage, iLastLine, strDepo, lHighlighter);
                    if (cxDesignation.StartTuned)
                        strLine = strLine + "\t" + cxDesignation.StartTime.ToString();
                    else
                        strLine += "\t-1.0";
                    if (cxDesignation.StopTuned)
                        strLine = strLine + "\t" + cxDesignation.StopTime.ToString();
                    else
                        strLine += "\t" + "-1.0";
                }
            }
            catch {}
            
            return strLine;
        }

        /// <summary>
        /// Returns a comma-delimited TextMap line describing the argument.
        /// </summary> 
        private string GetTextMapLine(CCxL3Record cxDesignation)
        {
            // Builds one CSV row in the column order of the TextMap header. An exception returns
            // an empty string, which is still written as a blank row.
            string strLine = "";
            long lHighlighter = 0;
            long lFirstPage = 0;
            long lLastPage = 0;
            int iFirstLine = 0;
            int iLastLine = 0;
            string strDepo = "";

            try
            {
                lHighlighter = cxDesignation.GetCxLimit().HighlighterId - (m_caseDatabase.GetMinHighlighterId() - 1);
                // Looks up the highlighter by its unshifted id so that its name can go in the
                // Issues column; when none matches, the shifted number is used instead.
                var strHighlighter = m_caseDatabase.CxHighlighters.OfType<CCxHighlighter>().Where(h => h.AutoId == cxDesignation.GetCxLimit().HighlighterId).FirstOrDefault();
                var strHL = (strHighlighter != null) ? strHighlighter.Name : lHighlighter.ToString();
                lFirstPage = COCHelper.PGLNToPage(cxDesignation.FirstPGLN);
                lLastPage = COCHelper.PGLNToPage(cxDesignation.LastPGLN);
                iFirstLine = COCHelper.PGLNToLine(cxDesignation.FirstPGLN);
                iLastLine = COCHelper.PGLNToLine(cxDesignation.LastPGLN);
                strDepo = cxDesignation.CxL2.CxL1.MediaId;

                // Quotes inside the quoted fields are doubled, as CSV requires, so a value A"B is
                // written as "A""B".
                strDepo = strDepo.Replace("\"", "\"\"");
                strHL = strHL.Replace("\"", "\"\"");
                // For example: "D1",12,3,14,8,,"Red". The empty sixth field fills the Notes
                // column.
                strLine = string.Format("\"{0}\",{1},{2},{3},{4},,\"{5}\"", strDepo, lFirstPage, iFirstLine, lLastPage, iLastLine, strHL);
            }
            catch { }

            return strLine;
        }

        /// <summary>
        /// If the cxNotebook contains XML media records, this method 
        /// adds the source presentations to cxPresentations and returns True.
        /// If the cxNotebook contains notebook records, this method 
        /// recurses to check for XML media objects in the subnotebook.
        /// </summary>
        private bool GetXmlSourcePresentations(CCxL1Records cxPresentations, CCxNotebookRecord cxNotebook)
        {
            // Adds every presentation reached from the notebook, recursing into sub-notebooks. It
            // returns true only when the notebook had children, and children loaded here are
            // cleared again.
            CCxCaseRecord cxRecord = null;
            bool bUnload = false;
            bool bOk = false;

            try {
                if (cxNotebook.CxChildren == null || cxNotebook.CxChildren.Count == 0) {
                    cxNotebook.Fill();
                    bUnload = true;
                }
                if (cxNotebook.CxChildren != null && cxNotebook.CxChildren.Count > 0) {
                    foreach (CCxNotebookRecord childNotebook in cxNotebook.CxChildren) {
                        if (childNotebook.IsMedia()) {
                            if ((cxRecord = childNotebook.GetCxSource(true)) != null) {
                                if (cxRecord.MediaType == EOCMediaTypes.Presentation) 
                                    cxPresentations.AddList(cxRecord); 
                            }
                        } else
                            this.GetXmlSourcePresentations(cxPresentations, childNotebook);
                    }
                    if (bUnload) cxNotebook.CxChildren.Clear();
                    bOk = true;
                }
            } catch (Exception ex) {
                this.m_sysEventTrigger.FireError(this, "GetXmlSourcePresentations", 
                        this.m_errFormatter.Message(EF_GET_XML_SOURCE_PRESENTATIONS_NOTEBOOK_EX, cxNotebook.Name), 
                        ex);
                this.AddMessage(this.m_errFormatter.Message(EF_GET_XML_SOURCE_PRESENTATIONS_EX, cxNotebook.Name), RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError);
            }

            return bOk;
        }

        /// <summary>
        /// Returns a COCNotebookObjects that contains one COCNotebookObject
        /// for each notebook in the m_sourceObjects property.
        /// </summary>
        /// <returns></returns>
        /// <remarks>This method throws no exceptions.  It returns null if no notebooks are found.</remarks>
        private RENLAREL.OblaRo.CSLib.COCNotebookObjects GetXmlSourceNotebooks()
        {
        // Wraps each source notebook that is not a media record, with its whole sub-tree, in a
        // COCNotebookObject. Returns null when none could be built, so the caller warns that no
        // notebooks were found.
        RENLAREL.OblaRo.CSLib.COCNotebookObjects xmlSourceNotebooks = null;
        RENLAREL.OblaRo.CSLib.COCNotebookObject xmlSourceNotebook = null;

            try {
                xmlSourceNotebooks = new RENLAREL.OblaRo.CSLib.COCNotebookObjects();
                foreach (RENLAREL.OblaRo.CSLib.COCObject O in m_sourceObjects) {

                    // Objects that have a media record are left out even when they also belong to
                    // a notebook.
                    if (O.IL1Record == null && O.INotebook != null) 
                    {
                        if ((xmlSourceNotebook = 
                                this.GetXmlSourceNotebook((CCxNotebookRecord)O.INotebook)) != null)
                        {
                            xmlSourceNotebooks.Add(xmlSourceNotebook);
                        }
                    }
                }
            } 
            catch (Exception ex) {
                this.AddMessage(this.m_errFormatter.Message(EF_GET_XML_SOURCE_NOTEBOOKS_EX), RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError);
                this.m_sysEventTrigger.FireError(this, "GetXmlSourceNotebooks", 
                        this.m_errFormatter.Message(EF_GET_XML_SOURCE_NOTEBOOKS_EX), ex);
            }
            
            if (xmlSourceNotebooks != null && xmlSourceNotebooks.Count > 0)
                return xmlSourceNotebooks;
            else return null;
        }

        /// <summary>
        /// Returns the COCNotebookObject that represents the cxNotebook and all of it's
        /// subnotebooks as COCNotebookObjects.
        /// Fires an Error event and returns Nothing if there is an exception encountered.
        /// </summary>
        private RENLAREL.OblaRo.CSLib.COCNotebookObject GetXmlSourceNotebook(CCxNotebookRecord cxNotebook)
        {
        // Builds the notebook object and recurses through all child records. A failure anywhere
        // below returns null for this whole branch, so the parent omits it.
        RENLAREL.OblaRo.CSLib.COCNotebookObject xmlNotebook = null;
        RENLAREL.OblaRo.CSLib.COCNotebookObject xmlSubNotebook = null;
        bool bUnload = false;

            try {
                xmlNotebook = new RENLAREL.OblaRo.CSLib.COCNotebookObject();
                xmlNotebook.SetProperties(cxNotebook);

                // Recurse for children of the source notebook
                if (!cxNotebook.IsMedia() && (xmlNotebook.Children != null)) {
                    // bUnload is set only when Fill actually loaded children, so children that
                    // were already loaded stay in place.
                    if (cxNotebook.CxChildren.Count == 0) {
                        cxNotebook.Fill();
                        bUnload = cxNotebook.CxChildren.Count > 0;
                    }
                    foreach (CCxNotebookRecord childNotebook in cxNotebook.CxChildren) {
                        if ((xmlSubNotebook = this.GetXmlSourceNotebook(childNotebook)) != null)
                            xmlNotebook.Children.Add(xmlSubNotebook);
                    }
                    if (bUnload) cxNotebook.CxChildren.Clear();
                }
            } catch (Exception ex) {
                xmlNotebook = null;
                this.AddMessage(this.m_errFormatter.Message(EF_GET_XML_SOURCE_NOTEBOOK_EX, cxNotebook.Name), RENLAREL.OblaRo.CSLib.EOCAlertLevels.CriticalError);
                m_sysEventTrigger.FireError(this, "GetXmlSourceNotebook", 
                        this.m_errFormatter.Message(EF_GET_XML_SOURCE_NOTEBOOK_EX, cxNotebook.Name), ex);
            }

            return xmlNotebook;
        }

        /// <summary>
        /// Returns a CCxL2Record collection that represents all of the
        /// scenes in the argument that have Designation sources.
        /// If the argument has no scenes which have designation sources, this method
        /// returns Nothing.
        /// </summary>
        private CCxL2Records GetVideoScenes(CCxL1Record cxPresentation)
        {
        // Keeps only the scenes whose source is a clip or a designation. Returns null when there
        // are none, which the caller reports as an empty presentation; an exception is a fatal
        // error.
        CCxL2Records cxScenes = null;

            try {
                cxScenes = new CCxL2Records();
                foreach (CCxL2Record scene in cxPresentation.CxL2Records) {
                    if (scene.GetSource() != null) {
                        if (scene.GetSource().MediaType == EOCMediaTypes.Clip || 
                            scene.GetSource().MediaType == EOCMediaTypes.Designation)
                            cxScenes.AddList(scene);
                    }
                }
            } catch {
                this.OnError(this.m_errFormatter.Message(EF_GET_VIDEO_SCENES_EX, cxPresentation.MediaId));
                return null;
            }
            if (cxScenes != null && cxScenes.Count > 0)
                return cxScenes;
            return null;
        }

        /// <summary>
        /// Creates a new video file in the specified filespec
        /// bsaed on the contents of cxScenes.
        /// </summary>
        private bool ExportVideo(CCxL1Record cxPresentation, CCxL2Records cxScenes, string strFileSpec)
        {
        // Renders the scenes into one video file through the studio transcoder. When captions are
        // enabled, it first writes a caption file next to the video. Returns the transcoder's
        // result, or false when cancelled before transcoding.
        RENLAREL.OblaRo.Studio.CRallaLiaTranscoder studio = null;
        RENLAREL.OblaRo.Studio.CRallaLiaJob job = null;
        RENLAREL.OblaRo.Studio.CRallaLiaVideo studioVideo = null;
        RENLAREL.OblaRo.Studio.CRallaLiaClip studioScene = null;
        CCxL3Record cxDesignation = null;
        
        bool bRetVal = false;
            
            try {
                // Delete the file if it exists already

                if (System.IO.File.Exists(strFileSpec)) {
                    // A file that cannot be deleted is left in place, and the transcoder then
                    // deals with it.
                    try {
                        System.IO.File.Delete(strFileSpec);
                    } catch {}
                }
                //Export CC first then video
                bool Cc = m_exportSettings.IncludeClosedCaptions;
                var format = EClosedCaptionFormats.WEBVTT;

                // Captions are written only when enabled and the stored format name parses as a
                // closed-caption format. A failed caption file is only a warning and does not stop
                // the video.
                if (Cc && Enum.TryParse<EClosedCaptionFormats>(m_exportSettings.ClosedCaptionFormat, out format))
                {
                    // The caption file keeps the video's folder and base name, with the extension
                    // ClosedCaptionFormatsExtensions gives for the format.
                    var closedCaptionFileSpec = System.IO.Path.ChangeExtension(strFileSpec, ClosedCaptionFormatsExtensions.ToExtension(format));
                    SetStatusFilename(Path.GetFileName(closedCaptionFileSpec));
                    if (!ExportClosedCaptions(cxScenes, format, closedCaptionFileSpec))
                        AddMessage(m_errFormatter.Message(EF_EXPORT_CAPTIONS_FAILED, cxPresentation.MediaId), EOCAlertLevels.Warning);
                  
                }

                // Send the video to the studio transcoder with one videofile and the
                //  designated scenes in one sourcefile
                SetStatusFilename(Path.GetFileName(strFileSpec));
                // One job holds one output video, with one clip per usable scene. Each clip takes
                // its media file and start and stop times from the scene's source designation.
                job = new RENLAREL.OblaRo.Studio.CRallaLiaJob();
                studioVideo = new RENLAREL.OblaRo.Studio.CRallaLiaVideo();
                studioVideo.FileSpec = strFileSpec;
                studioVideo.Format = m_exportSettings.VideoFormat;
                job.StudioVideos.Add(studioVideo);

                foreach (CCxL2Record scene in cxScenes) {
                    cxDesignation = (CCxL3Record) scene.GetSource();
                    if (cxDesignation != null && cxDesignation.CxLimit != null && cxDesignation.CxL2 != null) {
                        studioScene = new RENLAREL.OblaRo.Studio.CRallaLiaClip();
                        studioScene.FileSpec = this.m_caseDatabase.GetFileSpec(cxDesignation.CxL2);
                        studioScene.Start = cxDesignation.StartTime;
                        studioScene.End = cxDesignation.StopTime;
                        studioVideo.StudioClips.Add(studioScene);
                    }
                }
                                    
                // Checked after the job is built and before any transcoding starts, the last point
                // at which a cancel is taken up.
                if (this.CheckCancelled()) return false;
                                        
                if (studioVideo.StudioClips.Count > 0) {
                    studio = new RENLAREL.OblaRo.Studio.CRallaLiaTranscoder();
                    m_sysEventTrigger.Attach(studio.SysEventTrigger);
                    studio.AppSettings = m_appSettings;
                    studio.ExportSettings = m_exportSettings;
                    studio.ExporterStatusWnd = m_wndStatus;
                    // Cancel is disabled while the transcoder runs. If the transcoder reports that
                    // the user cancelled, ClickCancel passes that on to the form so that
                    // CheckCancelled stops the remaining presentations.
                    this.m_wndStatus.EnableCancel(false);
                    bRetVal = studio.Execute(job);
                    if (studio.ErrorMessage.Length > 0)
                        AddMessage(studio.ErrorMessage, RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                    if (studio.UserCancelled)
                        m_wndStatus.ClickCancel();
                }
                else
                    AddMessage(m_errFormatter.Message(EF_EXPORT_VIDEO_NO_SCENES,
                        cxPresentation.MediaId), RENLAREL.OblaRo.CSLib.EOCAlertLevels.Warning);
                
            }
            catch {
                OnError(m_errFormatter.Message(EF_EXPORT_VIDEO_EX, cxPresentation.MediaId, strFileSpec));
            }
            finally {
                // Cancel is enabled again in every outcome, including exceptions, as long as the
                // form still exists.
                if (this.m_wndStatus != null && !this.m_wndStatus.IsDisposed)
                    this.m_wndStatus.EnableCancel(true);
            }
            return bRetVal;
        }

        /// <summary>
        /// Creates a new EDL in the specified filespec
        /// based on the contents of cxScenes.
        /// </summary>
        /// <param name="cxPresentation">The presentation which owns cxScenes.</param>
        /// <param name="cxScenes">Scenes to be exported to an EDL.</param>
        /// <param name="strFileSpec">Export filespec.</param>
        private bool ExportEDL(CCxL1Record cxPresentation, CCxL2Records cxScenes, string strFileSpec)
        {
        // Writes an EDL text file. A header is followed by one tag line for each distinct media
        // file the scenes come from, mapping its name to the file path, and then one entry per
        // scene with start and stop times.
        CCxL2Records cxSources = null;
        CCxL3Record cxDesignation = null;
        string strEDL = "";
        string strBarcode = "";
        bool bOk = false;

            try {
                // Replace any existing file
                strFileSpec  = Path.ChangeExtension(strFileSpec, ".edl");
                if (File.Exists(strFileSpec)) {
                    try {
                        File.Delete(strFileSpec);
                    } catch {}
                }
                SetStatusFilename(Path.GetFileName(strFileSpec));

                // Make two collections,
                // One that contains the sources of the presentation - for tagging
                // One that contains the scenes of the presentation - for EDL
                cxSources = new CCxL2Records();
                // Each media file is listed once, even when several scenes cut from it.
                foreach (CCxL2Record L2scene in cxScenes) {
                    if ((cxDesignation = (CCxL3Record) L2scene.GetSource()) != null) { 
                        if (cxDesignation.CxL2 != null && cxDesignation.GetCxLimit() != null 
                                && !cxSources.Contains(cxDesignation.CxL2))
                            cxSources.AddList(cxDesignation.CxL2);
                    }
                }

                if (this.CheckCancelled()) return false;

                if (!this.OpenStreamWriter(strFileSpec)) return false;
                // The fixed header lines start every EDL file, even one that lists no
                // designations.
                m_streamWriter.WriteLine("# TYPE=EDL");
                m_streamWriter.WriteLine("# VERSION=3.0.0");
                m_streamWriter.WriteLine("");
                
                if (cxScenes.Count == 0) 
                    m_streamWriter.WriteLine("# NO DESIGNATIONS");
                else {
                    m_streamWriter.WriteLine("# VIDEO FILE TAG LINES");
                    m_streamWriter.WriteLine("");
                    
                    foreach (CCxL2Record cxSource in cxSources) {
                        // Tag names are the uppercased barcode with spaces turned into
                        // underscores, for example "dep 1" becomes DEP_1. Each entry refers to its
                        // source by that same name.
                        strBarcode = cxSource.GetBarcode().ToUpper();
                        strBarcode = strBarcode.Replace(' ', '_');
                        m_streamWriter.WriteLine("# " + strBarcode + " = " + m_caseDatabase.GetFileSpec(cxSource));
                    }
                    m_streamWriter.WriteLine("");
                    m_streamWriter.WriteLine("");
                    foreach (CCxL2Record L2scene in cxScenes) {
                        cxDesignation = (CCxL3Record)L2scene.GetSource();
                        strBarcode = cxDesignation.CxL2.GetBarcode().ToUpper();
                        strBarcode = strBarcode.Replace(' ', '_');
                        // Each entry is preceded by a comment naming the scene's barcode and the
                        // designation's name. The limit record's start and stop are written with
                        // the ".#" pattern and an "s" suffix.
                        strEDL = string.Format("{0} VA C {1:.#}s {2:.#}s", strBarcode, cxDesignation.GetCxLimit().Start, cxDesignation.GetCxLimit().Stop);
                        m_streamWriter.WriteLine("# " + L2scene.GetBarcode() + "  (" + cxDesignation.Name + ")");
                        m_streamWriter.WriteLine(strEDL);
                        m_streamWriter.WriteLine("");
                    }
                }

                bOk = true;
            }
            catch {
                this.OnError(this.m_errFormatter.Message(EF_EXPORT_EDL_EX, cxPresentation.MediaId, strFileSpec));
            }
            finally {
                this.CloseStreamWriter();
            }

            return bOk;
        }

        /// <summary>
        /// Exports cxPresentations to EDL or Video depending on
        /// the value of m_eFormat.
        /// </summary>
        private bool ExportVideo()
        {
        // Runs the EDL or video export for each presentation in the source, stopping on a cancel
        // or when an error set m_bTerminate. Returns true when at least one file was produced.
        CCxCaseRecords sourceRecords = null;
        bool bRetVal = false;

            if (this.m_sourceObjects == null) return false;
            if (this.m_sourceObjects.Count == 0) return false;

            try {
                this.SetStatusVisible(true, "Exporting ...");
                Cursor.Current = Cursors.WaitCursor;
                sourceRecords = new CCxCaseRecords();

                //  Get a list of records to be exported
                if (this.GetVideoSource(sourceRecords)) {
                    // Non-presentations in the list are skipped. GetVideoSource already admits
                    // only presentations, so this check is only a guard.
                    foreach (CCxCaseRecord cxRecord in sourceRecords)
                        if (cxRecord.MediaType == EOCMediaTypes.Presentation) {
                            if (this.CheckCancelled()) break;
                            this.ExportVideo((CCxL1Record) cxRecord);
                            if (this.m_bTerminate) break;
                        }
                    sourceRecords.Clear();
                }
            }
            catch {}
            finally {
                Cursor.Current = Cursors.Default;
                if (m_lFiles > 0) {
                    this.SetSummary(string.Format("{0} records exported", this.m_lExported));
                    bRetVal = true;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Exports the cxPresentation to EDL or Video depending on
        /// the value of m_eFormat.
        /// </summary>
        private bool ExportVideo(CCxL1Record cxPresentation)
        {
        // Exports one presentation to EDL or video. The file counter grows only on success, and
        // m_lExported grows by the number of clip and designation scenes written.
        string strFileSpec = "";
        CCxL2Records cxScenes = null;
        bool bOk = false;
        bool bUnload = false;
                        
            this.SetStatus("Exporting " + cxPresentation.GetBarcode());
            
            try {
                if (cxPresentation.CxL2Records == null || cxPresentation.CxL2Records.Count == 0) {
                    cxPresentation.Fill();
                    bUnload = true;
                }
                // A presentation without clip or designation scenes gets a non-fatal error, whose
                // answer can set m_bTerminate and end the loop in the caller.
                if ((cxScenes = this.GetVideoScenes(cxPresentation)) == null) {
                    this.OnError(this.m_errFormatter.Message(EF_VIDEO_PRESENTATION_EMPTY, cxPresentation.MediaId), false);
                    return false;
                }

                // Get the export filespec
                if ((strFileSpec = this.GetExportFileSpec(cxPresentation)) == null ||
                    strFileSpec.Length == 0) return false;
                
                // The format decides the writer: EDL produces a text list and anything else goes
                // to the video transcoder.
                if (!this.CheckCancelled() && !this.m_bTerminate) {
                    if (this.m_eFormat == RENLAREL.OblaRo.CSLib.EOCExportFormats.EDL) 
                        bOk = this.ExportEDL(cxPresentation, cxScenes, strFileSpec);
                    else bOk = this.ExportVideo(cxPresentation, cxScenes, strFileSpec);
                    if (bOk) ++m_lFiles;
                }

                if (bOk) m_lExported += cxScenes.Count;
            }
            catch {}
            finally {
                if (bUnload) cxPresentation.CxL2Records.Clear();
                if (cxScenes != null) {
                    cxScenes.Clear();
                    cxScenes = null;
                }
             }
            return bOk;
        }

        private bool ExportClosedCaptions(CCxL2Records cxScenes, EClosedCaptionFormats format, string strFileSpec)
        {
            // Writes a WebVTT, SRT or SAMI caption file for the scenes. Cue times are shifted so
            // that the designations play back to back from zero, matching the order in which the
            // video clips are joined.
            CCxL3Record Designation = null;
            bool bRetVal = false;


            try
            {
                // Delete the file if it exists already
                if (System.IO.File.Exists(strFileSpec))
                {
                    try
                    {
                        System.IO.File.Delete(strFileSpec);
                    }
                    catch { }
                }

                // The using block closes the caption file even when a scene's designation file
                // fails to load. The exception then leaves bRetVal false and adds a warning.
                using (StreamWriter CCOut = new StreamWriter(strFileSpec))
                {
                    bool ccHighlighter = this.m_exportSettings.UseHighlightersInClosedCaptions;
                    // Highlighter colours are used only when the setting is on. Otherwise the
                    // array is empty, so no cue finds a highlighter and no style header is
                    // written.
                    var m_eHighlighters = ccHighlighter ? m_caseDatabase.CxHighlighters.Cast<CCxHighlighter>().ToArray() : new CCxHighlighter[0];
                    TimeSpan desTime = TimeSpan.Zero;
                    // Cue numbers run on across all designations instead of restarting for each
                    // one.
                    int lineCount = 1;

                    WriteClosedCaptionHeader(m_eHighlighters, format, CCOut);

                    foreach (CCxL2Record cxScene in cxScenes)
                    {
                        Designation = (CCxL3Record)cxScene.GetSource();
                        COCXmlDesignation DesObj = new COCXmlDesignation();
                        // The caption text and times come from the designation's own XML file, not
                        // from the database record.
                        DesObj.XPLoad(Designation.GetFileSpec(), false, true);
                        TimeSpan desStart = TimeSpan.FromSeconds(DesObj.StartTime);
                        TimeSpan desEnd = TimeSpan.FromSeconds(DesObj.StopTime);
                        TimeSpan desDif = desEnd - desStart;
                        // For example, a first designation from 100 s to 130 s gets offset -100,
                        // so a line at 105 s is cued at 5 s. The second, from 500 s to 520 s, gets
                        // offset 30 - 500 = -470, so a line at 502 s is cued at 32 s.
                        TimeSpan offset = desTime - desStart;

                        // Matched against the unshifted highlighter id stored in the designation
                        // file; no match means the line is written without colour.
                        var hl = m_eHighlighters.Where(h => h.AutoId == DesObj.Highlighter).FirstOrDefault();

                        foreach (COCXmlDepoLine dl in DesObj.Transcript)
                        {
                            WriteClosedCaptionLine(dl, hl, lineCount, offset, format, CCOut);
                            lineCount++;
                        }
                        desTime += desDif;
                    }

                    WriteClosedCaptionFooter(format, CCOut);
                }

                // Made it this far so exporting the record is considered a success
                bRetVal = true;
            }
            catch
            {
                this.AddMessage(this.m_errFormatter.Message(EF_EXPORT_CAPTIONS_FAILED, strFileSpec), EOCAlertLevels.Warning);
            }

            return bRetVal;
        }

        private bool WriteClosedCaptionHeader(CCxHighlighter[] highlighters, EClosedCaptionFormats format, StreamWriter writer)
        {
            // SAMI opens the document and a single caption class. SRT needs no header. WebVTT
            // writes its signature, then one STYLE block per highlighter, with the colour in hex
            // (R 255, G 0, B 0 gives #FF0000). Unknown formats return false.
            switch (format)
            {
                case EClosedCaptionFormats.SAMI:

                    writer.WriteLine("<SAMI>");
                    writer.WriteLine("  <HEAD>");
                    writer.WriteLine("    <TITLE></TITLE>");
                    writer.WriteLine("    <STYLE TYPE=\"text/css\">");
                    writer.WriteLine("      <!--");
                    writer.WriteLine("      P {");
                    writer.WriteLine("        font-family: sans-serif;");
                    writer.WriteLine("        color: white;");
                    writer.WriteLine("      }");
                    writer.WriteLine("      .ENCC { Name:English; lang: en-US; SAMIType: CC; }");
                    writer.WriteLine("      -->");
                    writer.WriteLine("    </STYLE>");
                    writer.WriteLine("  </HEAD>");
                    writer.WriteLine("  <BODY>");

                    return true;

                case EClosedCaptionFormats.SRT:

                    return true;

                case EClosedCaptionFormats.WEBVTT:

                    writer.WriteLine("WEBVTT");
                    writer.WriteLine();

                    // Class names come from GetSafeCssClassName, the same function the cue lines
                    // use, so each cue's class matches its STYLE block.
                    if (highlighters.Length > 0)
                    {
                        foreach (var h in highlighters)
                        {
                            writer.WriteLine("STYLE");
                            writer.WriteLine("::cue(.{0}) {{", GetSafeCssClassName(h));
                            writer.WriteLine("  color: #{0:X2}{1:X2}{2:X2};", h.SysColor.R, h.SysColor.G, h.SysColor.B);
                            writer.WriteLine("}");
                            writer.WriteLine();
                        }
                    }

                    return true;

                default:

                    return false;
            }
        }

        private bool WriteClosedCaptionLine(COCXmlDepoLine line, CCxHighlighter highlighter, int lineNumber, TimeSpan offset, EClosedCaptionFormats format, StreamWriter writer)
        {
            switch (format)
            {
                case EClosedCaptionFormats.SAMI:

                    // SAMI cues give only a start time, in milliseconds; a line at 5.5 s after the
                    // offset gives start="5500". The highlighter colour is inlined on the
                    // paragraph.
                    TimeSpan samiStart = TimeSpan.FromSeconds(line.VideoStart) + offset;

                    if (highlighter != null)
                        writer.WriteLine("\t  <SYNC start=\"{0}\"><P Class=\"ENCC\" STYLE=\"color: #{1:X2}{2:X2}{3:X2};\">{4}",
                            samiStart.TotalMilliseconds, highlighter.SysColor.R, highlighter.SysColor.G, highlighter.SysColor.B, line.Text);
                    else
                        writer.WriteLine("\t  <SYNC start=\"{0}\"><P Class=\"ENCC\">{1}",
                            samiStart.TotalMilliseconds, line.Text);

                    return true;

                case EClosedCaptionFormats.SRT:

                    TimeSpan srtStart = TimeSpan.FromSeconds(line.VideoStart) + offset;
                    TimeSpan srtEnd = TimeSpan.FromSeconds(line.VideoStop) + offset;

                    writer.WriteLine(lineNumber);
                    // SRT uses a comma before the milliseconds; for example 65.25 s prints as
                    // 00:01:05,250. A coloured line is wrapped in a font tag, and every cue ends
                    // with a blank line.
                    writer.WriteLine(@"{0:hh\:mm\:ss\,fff} --> {1:hh\:mm\:ss\,fff}", srtStart, srtEnd);

                    if (highlighter != null)
                        writer.WriteLine("<font color=\"#{0:X2}{1:X2}{2:X2}\">{3}</font>", highlighter.SysColor.R, highlighter.SysColor.G, highlighter.SysColor.B, line.Text);
                    else
                        writer.WriteLine(line.Text);

                    writer.WriteLine();

                    return true;

                case EClosedCaptionFormats.WEBVTT:

                    TimeSpan vttStart = TimeSpan.FromSeconds(line.VideoStart) + offset;
                    TimeSpan vttEnd = TimeSpan.FromSeconds(line.VideoStop) + offset;

                    writer.WriteLine(lineNumber);
                    // WebVTT uses a dot before the milliseconds, and a coloured line is wrapped in
                    // a class span whose style is defined in the header.
                    writer.WriteLine(@"{0:hh\:mm\:ss\.fff} --> {1:hh\:mm\:ss\.fff}", vttStart, vttEnd);

                    if (highlighter != null)
                        writer.WriteLine("<c.{0}>{1}</c>", GetSafeCssClassName(highlighter), line.Text);
                    else
                        writer.WriteLine(line.Text);

                    writer.WriteLine();

                    return true;

                default:

                    return false;
            }
        }

        private bool WriteClosedCaptionFooter(EClosedCaptionFormats format, StreamWriter writer)
        {
            // Only SAMI needs closing tags; SRT and WebVTT end after their last cue.
            switch (format)
            {
                case EClosedCaptionFormats.SAMI:

                    writer.WriteLine("  </BODY>");
                    writer.WriteLine("</SAMI>");

                    return true;

                case EClosedCaptionFormats.SRT:
                case EClosedCaptionFormats.WEBVTT:

                    return true;

                default:

                    return false;
            }
        }

        private string GetSafeCssClassName(CCxHighlighter highlighter)
        {
            // Lowercases letters and digits and turns every other character into a hyphen, with an
            // "hl-" prefix; for example "Key Issue #1" becomes "hl-key-issue--1".
            return "hl-" + new string(highlighter.Name.Select(c => char.IsLetterOrDigit(c) ? char.ToLower(c) : '-').ToArray());
        }

        #endregion

        #region [Properties]

        /// <summary>
        /// Lets a caller attach to the errors this exporter fires, including errors from the
        /// dialogs and transcoder attached to it.
        /// </summary>
        public COCSysEventTrigger SysEventTrigger { get { return m_sysEventTrigger; } }
        public COCCaseDatabase CaseDatabase 
        { 
            get { return m_caseDatabase;  }
            set { m_caseDatabase = value; }
        }
        public COCNotebookManager DbNotebookManager 
        {
            get { return this.m_notebooksManager;  }
            set { m_notebooksManager = value; }
        }
        public RENLAREL.OblaRo.CSLib.COCAppSettings AppSettings 
        { 
            get { return m_appSettings;  }
            set { m_appSettings = value; }
        }
        public RENLAREL.OblaRo.CSLib.COCExportSettings ExportSettings 
        { 
            get { return m_exportSettings;  }
            set { m_exportSettings = value; }
        }
        /// <summary>
        /// Prepare overwrites this from the command parameters, so setting it beforehand has no
        /// effect.
        /// </summary>
        public RENLAREL.OblaRo.CSLib.EOCExportFormats Format 
        {
            get { return m_eFormat;  }
            set { m_eFormat = value; }
        }
        public RENLAREL.OblaRo.Boxes.CFExportStatus StatusForm 
        {
            get { return m_wndStatus;  }
        }
        /// <summary>
        /// The setter also shows the file name on the status form, if one is open.
        /// </summary>
        public string FileSpec
        {
            get { return m_strFileSpec;  }
            set 
            { 
                m_strFileSpec = value;
                SetStatusFilename(Path.GetFileName(m_strFileSpec));
            }
        }
        /// <summary>
        /// Setting this directly skips SetSource, so the first record and notebook flag keep their
        /// earlier values until Prepare runs again.
        /// </summary>
        public RENLAREL.OblaRo.CSLib.COCObjects Source
        {
            get { return m_sourceObjects; }
            set { m_sourceObjects = value; }
        }
        /// <summary>
        /// True once CheckCancelled has seen the form's Cancel; it is cleared by Prepare and
        /// CreateStatusForm.
        /// </summary>
        public bool Cancelled
        {
            get { return m_bCancelled; }
        }

        #endregion

    }
}
