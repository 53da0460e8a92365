/*
 * Exports a job's videos by cutting each source clip to its start and duration into temporary
 * files with a media transcoder, then joining those files into the video's output file. Execute
 * builds a modal status window for the first video and starts a worker thread. The worker waits
 * until the window reports AxAvailable, then runs Transcode for each video that has clips, while
 * progress text flows back to the window. m_bUserCancelled and the status window are shared by
 * both threads, and disposing the window ends the worker's loops. Errors pass through OnError,
 * which keeps the latest message for ErrorMessage.
 */
using System;
using System.IO;
using System.Threading;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using OblaRo.Core.Extensions;
using OblaRo.Media.Encoding;
using OblaRo.Media.Encoding.Model;
using OblaRo.Media.Encoding.Options;

namespace RENLAREL.OblaRo.Studio
{
    public class CRallaLiaTranscoder
    {
        #region Constants

        /// <summary>
        /// Default WMV profile, used when nothing is selected. Transcode reads the bitrate from the
        /// text inside its parentheses, so a new profile name must keep the "(&lt;number&gt; Kbps)"
        /// form.
        /// </summary>
        public const string STUDIO_DEFAULT_WMV_PROFILE = "Windows Media Video 8 for Local Area Network (256 Kbps)";

        private const float STUDIO_AVI_FRAME_RATE = 30.0f;
        private const short STUDIO_AVI_SAMPLE_SIZE = 24;
        private const short STUDIO_AVI_OUTPUT_WIDTH = 320;
        private const short STUDIO_AVI_OUTPUT_HEIGHT = 240;

        private const short AX_STRETCH_MODE_FILL = 0;
        private const short AX_STRETCH_MODE_FIXED = 1;
        private const short AX_STRETCH_MODE_KEEP_ASPECT = 2;
        private const short AX_STRETCH_MODE_KEEP_ASPECT_CROPPED = 3;

        //-----------------------------
        //
        // Error messages
        //
        //-----------------------------
        private const int EF_EXECUTE_EX = 0;
        /// <summary>
        /// Each EF_ value is an index into m_errFormatter.FormatStrings, which FillFormatter fills
        /// in this same order. A new code needs its string added at the matching position, or the
        /// messages shift.
        /// </summary>
        private const int EF_NO_VIDEO_TASKS = 1;
        private const int EF_TRANSCODE_EX = 2;
        private const int EF_NO_SOURCE_CLIPS = 3;
        private const int EF_START_TRANSCODE_THREAD_FAILED = 4;
        private const int EF_CREATE_STATUS_WND_EX = 5;
        private const int EF_INITIALIZE_AX_EDITOR_EX = 6;
        private const int EF_SET_AX_OUTPUT_TYPE_EX = 7;
        private const int EF_SET_AX_AVI_PROPS_EX = 8;
        private const int EF_SET_AX_MPEG1_PROPS_EX = 9;
        private const int EF_SET_AX_WMV_PROPS_EX = 10;
        private const int EF_SET_AX_WMV_PROFILE_EX = 11;
        private const int EF_ADD_AX_CLIP_EX = 12;
        private const int EF_VERIFY_STUDIO_CLIPS_NOT_FOUND = 13;
        private const int EF_VERIFY_STUDIO_CLIPS_EX = 14;
        private const int EF_SET_AX_DECODER_FILTER_PROPS_EX = 15;
        #endregion

        #region Members
        //-----------------------------
        //
        // Studio job objects
        //
        //-----------------------------
        protected RENLAREL.OblaRo.CSLib.COCAppSettings m_appSettings;
        protected RENLAREL.OblaRo.CSLib.COCExportSettings m_exportSettings;

        //-----------------------------
        //
        // Status window objects
        //
        //-----------------------------
        private System.Windows.Forms.Form m_exporterStatusWnd;
        /// <summary>
        /// Shared with the worker thread and its transcoder event handlers. Execute sets it only
        /// after the status dialog has closed, and CreateStatusWnd resets it for each run.
        /// </summary>
        private bool m_bUserCancelled = false;
        /// <summary>
        /// Created and disposed on the UI thread by CreateStatusWnd and Execute, and read by the
        /// worker thread. The worker treats a null or disposed window as the signal to stop.
        /// </summary>
        private CFStudioStatus m_wndStatus;
        private Thread m_transcodeThread = null;

        //-----------------------------
        //
        // Job definitions
        //
        //-----------------------------
        private CRallaLiaJob m_studioJob = null;

        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        protected COCMessageFormatter m_errFormatter = new COCMessageFormatter();
        /// <summary>
        /// Holds the most recent message passed to OnError while the run was not cancelled.
        /// Transcode rethrows it when verification fails.
        /// </summary>
        private string m_strErrorMessage = "";
        #endregion

        #region Interface
        public CRallaLiaTranscoder()
        {
            // Name carried by the events this trigger raises, such as the elapsed-time report
            // fired after each Execute.
            m_sysEventTrigger.Name = "OblaRo Video Studio";

            // Must run before any error can occur, because every EF_ lookup indexes the strings
            // added here.
            FillFormatter();
        }

        //-----------------------------
        //
        // Execution
        //
        //-----------------------------
        public bool Execute(CRallaLiaJob studioJob)
        {
            Boolean bSucceeded = false;
            try
            {
                // A null job, a null video list or an empty video list is reported as
                // EF_NO_VIDEO_TASKS, and Execute then returns false.
                if ((studioJob != null) && (studioJob.StudioVideos != null) && (studioJob.StudioVideos.Count > 0))
                {
                    m_studioJob = studioJob;

                    // The status window is bound only to the first video, even when the job holds
                    // several.
                    if (CreateStatusWnd(m_studioJob.StudioVideos[0]))
                    {
                        // Starts the elapsed-time measurement that FireElapsed reports once the
                        // dialog has closed.
                        m_sysEventTrigger.InitElapsed();

                        try
                        {
                            // The worker runs Transcode off the UI thread so that ShowDialog below
                            // can keep the status window responsive. If the thread cannot start,
                            // the error is recorded and the dialog is still shown.
                            m_transcodeThread = new Thread(TranscodeThreadProc);
                            m_transcodeThread.Start();
                        }
                        catch
                        {
                            OnError("Execute", m_errFormatter.Message(EF_START_TRANSCODE_THREAD_FAILED));
                        }

                        // Blocks until the status window closes. A Cancel result, whether from the
                        // user or from Transcode's error path, marks the run as cancelled and
                        // makes Execute return false.
                        m_bUserCancelled = m_wndStatus.ShowDialog(m_exporterStatusWnd) == System.Windows.Forms.DialogResult.Cancel;
                        bSucceeded = !m_bUserCancelled;

                        m_sysEventTrigger.FireElapsed(this, "Transcode", m_studioJob.StudioVideos[0].FileSpec.ToLower());

                        // Disposing the window makes the worker's IsDisposed checks end its loops.
                        // The worker is not joined, so it may still be finishing a step when
                        // Execute returns.
                        m_wndStatus.Dispose();
                        m_wndStatus = null;
                    }
                }
                else
                {
                    OnError("Execute", m_errFormatter.Message(EF_NO_VIDEO_TASKS));
                }
            }
            catch (Exception ex)
            {
                OnError("Execute", m_errFormatter.Message(EF_EXECUTE_EX), ex);
            }

            return (bSucceeded);
        }

        //-----------------------------
        //
        // Utilities
        //
        //-----------------------------
        public bool FillRegisteredWMVProfiles()
        {
            Boolean bSucceeded = false;
            try
            {
                // Requires AppSettings to be set beforehand. With no settings or no profile list,
                // nothing changes and the method returns false.
                if ((m_appSettings != null) && (m_appSettings.VideoStudioSettings.RegisteredWMVProfiles != null))
                {
                    // The list is rebuilt from scratch, so the four fixed profiles below replace
                    // whatever was registered before.
                    m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Clear();
                    if (m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Count == 0)
                    {
                        m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Add("Windows Media Video 8 for Local Area Network (100 Kbps)");
                        m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Add(CRallaLiaTranscoder.STUDIO_DEFAULT_WMV_PROFILE);
                        m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Add("Windows Media Video 8 for Local Area Network (384 Kbps)");
                        m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Add("Windows Media Video 8 for Local Area Network (768 Kbps)");
                    }

                    if (m_appSettings.VideoStudioSettings.RegisteredWMVProfiles.Count > 0)
                    {
                        // Fills in the default profile only when none is selected, so a profile
                        // the user already chose is kept.
                        if (m_exportSettings.SelectedWMVProfile.Length == 0)
                        {
                            m_exportSettings.SelectedWMVProfile = STUDIO_DEFAULT_WMV_PROFILE;
                        }

                        // Any exception in this block is swallowed, and the method then returns
                        // false.
                        bSucceeded = true;
                    }
                }
            }
            catch
            {
            }
            return (bSucceeded);
        }
        #endregion

        #region Helpers
        private void TranscodeThreadProc()
        {
            bool bThreadDone = false;

            // Polls every 250 ms until the status window reports AxAvailable. It stops without
            // doing any work if the window is disposed first or the run is cancelled.
            while (!bThreadDone && (m_wndStatus != null && !m_wndStatus.IsDisposed))
            {
                if (m_wndStatus.AxAvailable && !m_bUserCancelled)
                {
                    // Videos are processed one after another on this thread. A video with no clips
                    // is logged as EF_NO_SOURCE_CLIPS and skipped.
                    foreach(CRallaLiaVideo studioVideo in m_studioJob.StudioVideos)
                    {
                        if ((studioVideo.StudioClips != null) && (studioVideo.StudioClips.Count > 0) && !m_bUserCancelled)
                        {
                            Transcode(studioVideo);
                        }
                        else OnError("TranscodeThreadProc", m_errFormatter.Message(EF_NO_SOURCE_CLIPS, Path.GetFileName(studioVideo.FileSpec)));

                        // Stops the remaining videos once Execute has disposed the window, for
                        // example after Transcode's error path closed the dialog.
                        if (m_wndStatus == null || m_wndStatus.IsDisposed)
                        {
                            break;
                        }
                    }

                    // The job is processed only once. After this pass the loop exits even if some
                    // videos failed.
                    bThreadDone = true;
                }
                else
                {
                    if (m_bUserCancelled)
                    {
                        break;
                    }

                    Thread.Sleep(250);
                }
            }
        }

        private bool Transcode(CRallaLiaVideo studioVideo)
        {
            bool bSucceeded = false;

            // Paths of the per-clip temporary files. They are deleted in the finally block whether
            // the export succeeds or fails.
            var temps = new System.Collections.Generic.List<string>();

            try
            {
                // A false result means a clip file is missing, the run was cancelled or the window
                // is unavailable. The else branch then rethrows the message that OnError recorded.
                if (InitializeAxEditor(studioVideo))
                {
                    double totalDuration = 0;
                    double currentDuration = 0;

                    // An existing output file is removed first so that the move or concatenate
                    // step below can write to that path. A delete that fails is ignored.
                    if (!m_bUserCancelled && m_wndStatus != null && m_wndStatus.AxAvailable && System.IO.File.Exists(studioVideo.FileSpec))
                    {
                        try
                        {
                            System.IO.File.Delete(studioVideo.FileSpec);
                        }
                        catch {}
                    }

                    // The total duration is the denominator of the progress percentage. For
                    // example, clips of 10 s and 20 s give 30.
                    foreach (CRallaLiaClip studioClip in studioVideo.StudioClips)
                        totalDuration += studioClip.Duration;

                    foreach (CRallaLiaClip studioClip in studioVideo.StudioClips)
                    {
                        EventHandler<ConvertProgressEventArgs> converterHandler = null;

                        // Each clip gets its own transcoder instance, which is disposed before the
                        // next clip starts.
                        using (var converter = new Transcoder())
                        {
                            bool running = false;

                            // conversion event
                            converter.ConversionCompleteEvent += delegate (object sender, ConversionCompleteEventArgs args)
                            {
                                try
                                {
                                    // Clearing running releases the wait loop below once this
                                    // conversion reports completion.
                                    running = false;
                                }
                                catch (System.Exception ex)
                                {
                                    OnError("Transcoder.ConversionCompleteEvent", m_errFormatter.Message(EF_TRANSCODE_EX, studioVideo.FileSpec), ex);
                                }
                            };

                            // whatever, just try and read, write and in the same pass if possible
                            var source = new MediaFile(studioClip.FileSpec);
                            var options = new ConversionOptions();
                            // Each temp name is a GUID in "N" format, which is 32 hex digits, plus
                            // the output file's extension. That extension presumably selects the
                            // container format for each piece.
                            string temp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(studioVideo.FileSpec));
                            temps.Add(temp);
                            var destination = new MediaFile(temp);
                            
                            // Each clip is cut from its own source, starting at Start seconds and
                            // lasting Duration seconds.
                            options.CutMedia(TimeSpan.FromSeconds(studioClip.Start), TimeSpan.FromSeconds(studioClip.Duration));

                            if (m_exportSettings.VideoFormat == EFenbeRixFormats.WMV && !String.IsNullOrEmpty(m_exportSettings.SelectedWMVProfile))
                            {
                                // http://msdn.microsoft.com/en-us/library/dd564586.aspx
                                if (m_exportSettings.SelectedWMVProfile.StartsWith("Windows Media") == true)
                                {
                                    // Takes the bitrate from the profile name. "…Network (256
                                    // Kbps)" splits on '(' to "256 Kbps)", then on ' ' to "256",
                                    // so VideoBitRate becomes 256. A name that does not yield a
                                    // number throws, and the export of this video fails.
                                    string profile = m_exportSettings.SelectedWMVProfile.Split('(').LastOrDefault();
                                    if (!String.IsNullOrEmpty(profile))
                                    {
                                        double rate = 0; profile = profile.Split(' ').FirstOrDefault();
                                        if (!String.IsNullOrEmpty(profile) && double.TryParse(profile, out rate))
                                            options.VideoBitRate = (int)rate;
                                        else
                                            throw new Exception(("Unable to determine WMV bitrate from profile: '{0}'").F(m_exportSettings.SelectedWMVProfile));
                                    }

                                    // A profile that does not start with "Windows Media" leaves
                                    // the codec and bitrate at the options' defaults.
                                    options.VideoCodec = VideoCodec.wmv2;
                                }
                            }
                            else if (m_exportSettings.VideoFormat == EFenbeRixFormats.MPEG1)
                            {
                                // MPEG1 uses the bitrate from the export settings directly. Any
                                // other format gets only the cut.
                                options.VideoBitRate = (int)m_exportSettings.MpegBitrateKbps;
                                options.VideoCodec = VideoCodec.mpeg1;
                            }

                            // convert progress
                            converter.ConvertProgressEvent += converterHandler = delegate(object sender, ConvertProgressEventArgs args)
                            {
                                try
                                {
                                    // Setting args.Cancel asks the running conversion to stop once
                                    // the user has cancelled. Otherwise the window shows progress
                                    // over the whole video.
                                    if (m_bUserCancelled)
                                    {
                                        // cancel dat shiz
                                        args.Cancel = true;
                                        m_wndStatus.SetStatusMessage("Cancelling...");
                                    }
                                    else m_wndStatus.SetStatusMessage("Processing {0}...".F(studioClip.ToString()), (int)((currentDuration + args.ProcessedDuration.TotalSeconds) / totalDuration * 100));
                                }
                                catch (System.Exception ex)
                                {
                                    OnError("Transcoder.ConvertProgressEvent", m_errFormatter.Message(EF_TRANSCODE_EX, studioVideo.FileSpec), ex);
                                }
                            };

                            // Set before Convert, so a completion event raised during the call is
                            // not overwritten afterward.
                            running = true;
                            converter.Convert(source, destination, options);
                            
                            // Adds this clip's length to the base that progress for the following
                            // clips builds on.
                            currentDuration += studioClip.Duration;

                            // wait for completion
                            while (running && !m_bUserCancelled)
                            {
                                Thread.Sleep(100);
                            }
                        }
                    }

                    m_wndStatus.SetStatusMessage("Rendering final output...", 99);

                    // A single clip needs no joining, so its temp file is moved onto the output
                    // path. The finally block's delete of that temp path then finds nothing.
                    if (temps.Count == 1)
                    {
                        System.IO.File.Move(temps.First(), studioVideo.FileSpec);
                    }
                    else
                    {
                        using (var concat = new Transcoder())
                        {
                            bool running = false;

                            // conversion event
                            concat.ConversionCompleteEvent += delegate (object sender, ConversionCompleteEventArgs args)
                            {
                                try
                                {
                                    running = false;
                                }
                                catch (System.Exception ex)
                                {
                                    OnError("Transcoder.ConversionCompleteEvent", m_errFormatter.Message(EF_TRANSCODE_EX, studioVideo.FileSpec), ex);
                                }
                            };

                            running = true;
                            // Joins the temp files in clip order into the output file. Like each
                            // clip conversion, this waits for the completion event or a cancel.
                            concat.Concatenate(temps, studioVideo.FileSpec, true);
                        
                            // wait for completion
                            while (running && !m_bUserCancelled)
                            {
                                Thread.Sleep(100);
                            }
                        }
                     }

                    m_wndStatus.SetStatusMessage("Complete", 100);
                }
                else
                    throw new Exception(m_strErrorMessage);
            }
            catch (System.Exception ex)
            {
                // The failure is recorded, and the window reference is copied locally because
                // Execute may null the field once the dialog closes.
                OnError("Transcode", m_errFormatter.Message(EF_TRANSCODE_EX, studioVideo.FileSpec), ex);
                CFStudioStatus wndStatus = m_wndStatus;
                if (!m_bUserCancelled)
                try
                {
                    // Runs the delegate through the window. It shows the error box, then closes
                    // the dialog with Cancel, which makes Execute return false.
                    ControlExtensions.Invoke(wndStatus, new MethodInvoker(delegate
                    {
                        MessageBox.Show(wndStatus.Owner, "An error occurred while exporting the video.", "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        wndStatus.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        wndStatus.Close();
                    } ));
                }
                catch
                {
                    // the status window was already closed and released by Execute
                }
            }
            finally
            {
                foreach (string temp in temps)
                    try { System.IO.File.Delete(temp); } catch {}
            }
            return (bSucceeded);
        }

        private bool CreateStatusWnd(CRallaLiaVideo studioVideo)
        {
            bool bSucceeded = false;
            // Clears any cancel state left from an earlier Execute, so the worker starts the new
            // run as not cancelled.
            m_bUserCancelled = false;
            try
            {
                // Disposes any window left over from an earlier run before a new one replaces it.
                if (m_wndStatus != null)
                {
                    m_wndStatus.Dispose();
                    m_wndStatus = null;
                }

                m_wndStatus = new CFStudioStatus();
                // Forwards the window's error and diagnostic events into this object's own error
                // handling and event trigger.
                m_wndStatus.SysEventTrigger.ErrorEvent += new OCSysErrorHandler(OnStatusWndError);
                m_wndStatus.SysEventTrigger.DiagnosticEvent += new OCSysDiagnosticHandler(OnStatusWndDiagnostic);

                m_wndStatus.AppSettings = m_appSettings;
                m_wndStatus.StudioVideo = studioVideo;

                bSucceeded = true;
            }
            catch (Exception ex)
            {
                m_wndStatus = null;
                OnError("CreateStatusWnd", m_errFormatter.Message(EF_CREATE_STATUS_WND_EX), ex);
            }
            return (bSucceeded);
        }

        private void OnStatusWndDiagnostic(Object O, COCSysEventArgs Args)
        {
            // Re-raises the window's diagnostics through this object's trigger, so listeners only
            // need to subscribe to SysEventTrigger.
            m_sysEventTrigger.FireDiagnostic(O, Args);
        }

        private void OnStatusWndError(Object O, COCSysEventArgs Args)
        {
            // Only the message is kept. No exception is passed, so this records ErrorMessage but
            // fires no error event.
            OnError("OnStatusWndError", Args.Message);
        }

        private bool InitializeAxEditor(CRallaLiaVideo studioVideo)
        {
            bool bSucceeded = false;

            try
            {
                // The body runs at most once. A break skips the increment and leaves bSucceeded
                // false; completing the body lets the increment set it to true and end the loop.
                for (; !bSucceeded; bSucceeded = true)
                {
                    if (!VerifyStudioClips(studioVideo))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                OnError("InitializeAxEditor", m_errFormatter.Message(EF_INITIALIZE_AX_EDITOR_EX), ex);
            }
            return (bSucceeded);
        }

        /// <summary>
        /// Checks that every clip file exists and assigns each clip a running end time on the
        /// combined timeline.
        /// </summary>
        private bool VerifyStudioClips(CRallaLiaVideo studioVideo)
        {
            bool bSucceeded = true;

            double dblOffset = 0.0;
            try
            {
                foreach (CRallaLiaClip studioClip in studioVideo.StudioClips)
                {
                    // The run stops as a failure if it is cancelled or if the status window is
                    // gone or unavailable part-way through.
                    if (!m_bUserCancelled && m_wndStatus != null && m_wndStatus.AxAvailable)
                    {
                        m_wndStatus.SetStatusMessage("Verifying video clips ...");

                        if (!File.Exists(studioClip.FileSpec))
                        {
                            OnError("SetAxClipProps", m_errFormatter.Message(EF_VERIFY_STUDIO_CLIPS_NOT_FOUND, studioClip.FileSpec));
                            bSucceeded = false;
                            break;
                        }
                        else
                        {
                            // End times accumulate across clips. Durations of 10, 20 and 5 give
                            // AxEndTime values of 10, 30 and 35.
                            studioClip.AxEndTime = dblOffset + studioClip.Duration;
                            dblOffset = studioClip.AxEndTime;
                        }
                    }
                    else
                    {
                        bSucceeded = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                bSucceeded = false;
                OnError("VerifyStudioClips", m_errFormatter.Message(EF_VERIFY_STUDIO_CLIPS_EX), ex);
            }
            return (bSucceeded);
        }

        private void FillFormatter()
        {
            // The order of these strings must match the EF_ constants, and %1 marks where the
            // argument passed to Message is placed.
            if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
            {
                m_errFormatter.FormatStrings.Add("Exception raised while executing the video studio job.");
                m_errFormatter.FormatStrings.Add("Unable to execute the video studio job. No video tasks are defined.");
                m_errFormatter.FormatStrings.Add("Exception raised while transcoding the video: %1");
                m_errFormatter.FormatStrings.Add("Unable to create %1. No source clips defined in the job.");
                m_errFormatter.FormatStrings.Add("Operation failed: unable to start the transcoder thread");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to create the transcoder status window.");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to initialize the ActiveX editor control.");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX output type.");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX AVI properties: file = %1");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX MPEG1 properties: file = %1");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX WMV properties: file = %1");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX WMV profile.");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to add the clip to the ActiveX job: %1");
                m_errFormatter.FormatStrings.Add("Unable to locate the clip's video file: %1");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to verify the job's source clips");
                m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the ActiveX decoder filter.");
            }
        }

        private void OnError(string strMethod, string strMessage, Exception Ex)
        {
            try
            {
                // After a cancel, errors are neither recorded nor raised, so errors caused by
                // stopping the run do not overwrite ErrorMessage.
                if (!m_bUserCancelled)
                {
                    if (Ex != null)
                    {
                        // Only calls that pass an exception fire the error event. Calls without
                        // one just update ErrorMessage.
                        m_sysEventTrigger.FireError(this, strMethod, strMessage, Ex);
                    }
                    m_strErrorMessage = strMessage;
                }
            }
            catch
            {
            }
        }

        private void OnError(string strMethod, string strMessage)
        {
            // Records the message without firing the error event.
            OnError(strMethod, strMessage, null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Subscribe here to receive error and diagnostic events and the elapsed-time report that
        /// Execute fires after each run.
        /// </summary>
        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                return (m_sysEventTrigger);
            }
        }

        /// <summary>
        /// Becomes true after Execute's dialog closes with Cancel, including the case where
        /// Transcode's error path closed it.
        /// </summary>
        public bool UserCancelled
        {
            get
            {
                return (m_bUserCancelled);
            }
        }

        /// <summary>
        /// Read it after Execute returns false to get the latest recorded failure. It stays empty
        /// when only a cancel happened.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return (m_strErrorMessage);
            }
        }

        /// <summary>
        /// Must be set before Execute and before FillRegisteredWMVProfiles. The status window
        /// receives these settings when it is created.
        /// </summary>
        public COCAppSettings AppSettings
        {
            get
            {
                return (m_appSettings);
            }
            set
            {
                m_appSettings = value;
            }
        }

        /// <summary>
        /// Read by Transcode for the output format, the WMV profile and the MPEG bitrate, and by
        /// FillRegisteredWMVProfiles for the selected profile.
        /// </summary>
        public COCExportSettings ExportSettings
        {
            get
            {
                return (m_exportSettings);
            }
            set
            {
                m_exportSettings = value;
            }
        }

        /// <summary>
        /// Owner form passed to ShowDialog, so the status dialog is modal to this window.
        /// </summary>
        public System.Windows.Forms.Form ExporterStatusWnd
        {
            get
            {
                return (m_exporterStatusWnd);
            }
            set
            {
                m_exporterStatusWnd = value;
            }
        }
        #endregion
    }
}
