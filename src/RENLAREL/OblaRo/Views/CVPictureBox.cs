/*
 * Shows one image file in a picture box that fills the view, and hides the picture box when there
 * is nothing to show. Setting FileSpec releases any current image, loads the file as a bitmap if
 * it exists, and shows or hides the control to match.
 */
using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Views
{
    public class CVPictureBox : RENLAREL.OblaRo.Base.Views.COCBaseView
    {
        private PictureBox m_ctrlPictureBox;
        private string m_strFileSpec = "";

        public CVPictureBox()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The path is stored even when the control is gone or loading fails. A null path throws at
        /// the length check after the old image has been released, and the catch then returns false
        /// without changing visibility.
        /// </summary>
        private bool SetFileSpec(string strFileSpec)
        {
            bool bRet = false;

            try
            {
                m_strFileSpec = strFileSpec;

                if (m_ctrlPictureBox != null && !m_ctrlPictureBox.IsDisposed)
                {
                    // The image is detached before it is disposed, so the control never holds a
                    // disposed image.
                    if (m_ctrlPictureBox.Image != null)
                    {
                        System.Drawing.Image imgOld = m_ctrlPictureBox.Image;
                        m_ctrlPictureBox.Image = null;
                        imgOld.Dispose();
                    }

                    // An empty path or a missing file leaves no image, which hides the control
                    // below.
                    if (m_strFileSpec.Length > 0 && System.IO.File.Exists(m_strFileSpec))
                    {
                        m_ctrlPictureBox.Image = new System.Drawing.Bitmap(m_strFileSpec);
                    }

                    // Visibility follows the image, so an unreadable or absent file leaves the
                    // view blank instead of showing a stale picture.
                    if (m_ctrlPictureBox.Image == null)
                    {
                        m_ctrlPictureBox.Hide();
                    }
                    else
                    {
                        m_ctrlPictureBox.Show();
                    }

                    bRet = true;
                }
            }
            catch
            {
            }

            return bRet;
        }

        protected override void InitializeComponent()
        {
            this.m_ctrlPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlPictureBox
            // 
            this.m_ctrlPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlPictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlPictureBox.Name = "m_ctrlPictureBox";
            this.m_ctrlPictureBox.Size = new System.Drawing.Size(150, 150);
            this.m_ctrlPictureBox.TabIndex = 1;
            this.m_ctrlPictureBox.TabStop = false;
            // 
            // CVPictureBox
            // 
            this.Controls.Add(this.m_ctrlPictureBox);
            this.Name = "CVPictureBox";
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The setter discards SetFileSpec's result, so a failed load shows up only as a hidden or
        /// unchanged picture box.
        /// </summary>
        public string FileSpec
        {
            get { return m_strFileSpec; }
            set { SetFileSpec(value); }
        }
    }
}
