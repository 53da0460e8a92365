/*
 * Shows a fixed-size modal dialog with a status label, a progress bar and a Cancel button while a
 * video export runs. Callers on any thread report progress through SetStatusMessage, which
 * marshals onto the label's UI thread, updates the text and bar, and closes the form with OK once
 * progress equals 100. Cancel closes it with Cancel, so the caller reads DialogResult to tell the
 * two outcomes apart. A one-shot timer can also close the form with OK after a delay, and a clip
 * tracker walks the video's clips forward by position to name the clip being processed.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;


#endregion

namespace RENLAREL.OblaRo.Studio
{
    public class CFStudioStatus : System.Windows.Forms.Form
    {
        // Operational constants
        private const string AX_LICENSE_KEY = "YOUR_LICENSE_KEY";

        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button m_ctrlCancel;
        private System.Windows.Forms.Label m_ctrlStatus;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar m_ctrlProgressBar;

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		private System.Windows.Forms.Timer m_completeTimer;
        private CRallaLiaVideo m_studioVideo;
        private bool m_bAxAvailable;
        private bool m_bAxComplete;
        /// <summary>
        /// A value of -1 means no clip has been picked yet; SetAxClipIndex moves it to 0 on its
        /// first call and only forward afterwards.
        /// </summary>
        private int m_iAxClipIndex = -1;

        protected RENLAREL.OblaRo.CSLib.COCAppSettings m_appSettings;
        /// <summary>
        /// Gets and sets the value for the m_appSettings property for the current instance.
        /// </summary>
        /// <value>The current value of the m_appSettings property.</value>
        public RENLAREL.OblaRo.CSLib.COCAppSettings AppSettings
        {
            get { return m_appSettings; }
            set { m_appSettings = value; }
        }

        /// <summary>
        /// End time of the clip last picked by SetAxClipIndex.
        /// </summary>
        private double m_dAxClipEndTime;

        public CFStudioStatus()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Gets the state of the encoder availability.
        /// </summary>
        /// <value>
        /// <c>true</c> if the encoder is available; otherwise, <c>false</c>.
        /// </value>
        public bool AxAvailable
        {
            get { return m_bAxAvailable; }
        }

        /// <summary>
        /// Gets the state of the enocder completion.
        /// </summary>
        /// <value>
        /// <c>true</c> if the encode process isone; otherwise, <c>false</c>.
        /// </value>
        public bool AxComplete
        {
            get { return m_bAxComplete; }
        }

        public CRallaLiaVideo StudioVideo
        {
            set { m_studioVideo = value; }
            get { return m_studioVideo; }
        }

        /// <summary>
        /// The progress value is a percentage, and null updates only the text. A value of exactly
        /// 100 closes the dialog instead of filling the bar, so the bar never shows 100.
        /// </summary>
        public void SetStatusMessage(string strMessage, int? progress = null)
        {
            try
            {
                InvokeMethod setControlText = delegate
                {
                    if (m_ctrlStatus != null && !m_ctrlStatus.IsDisposed)
                    {
                        m_ctrlStatus.Text = strMessage;
                        // DoEvents pumps pending messages so the new text paints even while the
                        // caller runs long work on the UI thread.
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if(progress != null)
                    {
                        if (progress.Value == 100)
                        {
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                        else
                        {
                            m_ctrlProgressBar.Value = progress.Value;
                        }
                    }
                };

                // The label's handle belongs to the form's UI thread, and Invoke blocks the
                // calling thread until the delegate has run. Any exception, such as one from an
                // already closed form, is swallowed by the catch below.
                if (m_ctrlStatus.InvokeRequired)
                {
                    // marshal to the UI thread
                    m_ctrlStatus.Invoke(setControlText);
                }
                else
                {
                    // already on UI thread – run directly
                    setControlText();
                }
            }
            catch { }
        }

        private delegate void InvokeMethod();

        /// <summary>
        /// Marks the encoder available and shows the first status before the dialog appears.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Always use Software Licensing
            m_bAxAvailable = true;

            SetStatusMessage("Initializing");

        }
        
        /// <summary>
        /// Frees the designer components; the child controls are disposed by the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFStudioStatus));
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlStatus = new System.Windows.Forms.Label();
            this.m_ctrlProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.SuspendLayout();
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.Location = new System.Drawing.Point(414, 77);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 0;
            this.m_ctrlCancel.Text = "Cancel";
            this.m_ctrlCancel.UseVisualStyleBackColor = true;
            this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // m_ctrlStatus
            // 
            this.m_ctrlStatus.Location = new System.Drawing.Point(16, 13);
            this.m_ctrlStatus.Name = "m_ctrlStatus";
            this.m_ctrlStatus.Size = new System.Drawing.Size(473, 35);
            this.m_ctrlStatus.TabIndex = 2;
            this.m_ctrlStatus.Text = "label1";
            // 
            // m_ctrlProgressBar
            // 
            this.m_ctrlProgressBar.Location = new System.Drawing.Point(16, 49);
            this.m_ctrlProgressBar.Name = "m_ctrlProgressBar";
            this.m_ctrlProgressBar.Size = new System.Drawing.Size(473, 20);
            this.m_ctrlProgressBar.TabIndex = 4;
            this.m_ctrlProgressBar.Text = "[Formatted]";
            // 
            // CFStudioStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 112);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlProgressBar);
            this.Controls.Add(this.m_ctrlStatus);
            this.Controls.Add(this.m_ctrlCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CFStudioStatus";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Exporting Video";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Setting DialogResult to Cancel tells the code that called ShowDialog that the user
        /// stopped the export.
        /// </summary>
        private void OnClickCancel(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// Picks the clip that contains the given position and shows its name in the status label.
        /// With no video or no clips it does nothing.
        /// </summary>
        private void SetAxClipIndex(double dCurrentPosition)
        {
            try
            {
                if (m_studioVideo == null || m_studioVideo.StudioClips == null || m_studioVideo.StudioClips.Count == 0)
                    return;

                // On the first call the index starts at the first clip without checking the
                // position.
                if (m_iAxClipIndex < 0)
                    m_iAxClipIndex = 0;
                else
                {
                    // Scans forward only, starting at the current clip, for the first clip that
                    // ends after the position. With clips ending at 10, 20 and 30 and the index at
                    // 1, position 25 picks index 2. If no clip ends later, the index stays where
                    // it is.
                    for (int i = m_iAxClipIndex; i < m_studioVideo.StudioClips.Count; i++)
                    {
                        if (m_studioVideo.StudioClips[i].AxEndTime > dCurrentPosition)
                        {
                            m_iAxClipIndex = i;
                            break;
                        }
                    }
                }

                if (m_iAxClipIndex >= 0 && m_iAxClipIndex < m_studioVideo.StudioClips.Count)
                {
                    // Writes the label directly rather than through Invoke, so this expects to run
                    // on the UI thread.
                    m_ctrlStatus.Text = "processing " + m_studioVideo.StudioClips[m_iAxClipIndex].ToString();
                    m_dAxClipEndTime = m_studioVideo.StudioClips[m_iAxClipIndex].AxEndTime;
                }
                else
                {
                    m_ctrlStatus.Text = "";
                }
            }
            catch { }
        }

        private void StartTimer(int iSeconds)
        {
            try
            {
				// The timer is built only once, and its interval is set only then, so later calls
				// reuse the first delay. For example, 3 seconds gives 3000 ms.
				if(m_completeTimer == null)
				{
	                m_completeTimer = new System.Windows.Forms.Timer();
	                m_completeTimer.Tick += new System.EventHandler(OnTimer);
	                m_completeTimer.Interval = (iSeconds * 1000);
				}
                m_completeTimer.Enabled = true;
                m_completeTimer.Start();
            }
            catch { }
        }
        
        private void KillTimer()
        {
            try
            {
                try
				{
					if (m_completeTimer != null)
                	{
	                    m_completeTimer.Stop();
                        m_completeTimer.Enabled = false;
	                    m_completeTimer.Dispose();
					}
				}
				catch {}
            }
			finally
			{
				// Cleared even if disposing failed, so the next StartTimer builds a new timer.
				m_completeTimer = null;
			}
        }
        
        private void OnTimer(object sender, System.EventArgs e)
        {
            try
            {
                // Stopping the timer first makes it fire only once.
                KillTimer();

                // Closes with OK only while the form is still shown, so a dialog already closed by
                // Cancel or at 100 percent is left alone.
                if(!IsDisposed && Visible)
                {
                    DialogResult = DialogResult.OK;
                    Close();			
                }
            }
            catch { }
        }
        
    }
}
