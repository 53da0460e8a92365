/*
 * Shows a COCNotification as a web page and reports whether the user scrolled through it and
 * whether it should be hidden from now on. The caller sets Message before showing the form and
 * reads DidRead and DoNotShowAgain afterwards. OnLoad navigates to the content, and
 * DocumentCompleted starts a 250 ms timer and restores any saved scroll position. Each timer tick
 * polls the page's scroll state. For required notices, the confirm checkbox unlocks once the
 * visible bottom edge passes the reading end, and checking it enables OK.
 */
using Infragistics.Win.UltraWinEditors;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFStartupMessage : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button m_ctrlOK;
		private System.Windows.Forms.WebBrowser m_ctrlContent;
		private System.Windows.Forms.CheckBox m_cbDoNotShowAgain;
		private System.Windows.Forms.CheckBox m_cbIHaveReadIt;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Timer contentScrollTimer;
		private System.Drawing.Rectangle _contentScroll;
		private System.Drawing.Size _contentSize;
        private Label m_lblScrollToRead;

        public CFStartupMessage()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public RENLAREL.OblaRo.CSLib.COCNotification Message { get; set; }

		/// <summary>
		/// Only OnScrollChanged sets this. When ReadingEndPositionY is 0 or less, the checkbox
		/// starts enabled and this can stay false.
		/// </summary>
		public bool DidRead { get; private set; }
		public bool DoNotShowAgain { get; private set; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			try
			{
				string url = string.Empty;
				// Closes during load when the content cannot be turned into an absolute URI, so
				// nothing is shown.
				if (!Message.TryGetContentAsAbsoluteUri(out url))
				{
					Close();
					return;
				}

				// Required notices swap the hide checkbox for the confirm checkbox and keep OK
				// disabled until the confirm checkbox is checked.
				var isRequired = Message.IsRequiredReading;
				if (isRequired)
				{
					m_cbIHaveReadIt.Visible = true;
					m_cbDoNotShowAgain.Visible = false;
					m_ctrlOK.Enabled = false;

					if (Message.ReadingEndPositionY > 0)
					{
						m_cbIHaveReadIt.Enabled = false;
						m_lblScrollToRead.Visible = true;
					}
				}

				var title = Message.Title;
				if (!string.IsNullOrWhiteSpace(title))
				{
					this.Text = title;
				}

				m_ctrlContent.Navigate(url);
			}
			catch
			{}
		}

		protected void OnScrollChanged()
		{
			// For example, with content 2000 high, ReadingEndPositionY 1200 and a view 400 high,
			// the limit is 1200, which is reached once scrollTop is at least 800. Short pages
			// unlock at their own height.
			int maxHeight = Math.Min(_contentSize.Height, Message.ReadingEndPositionY);
			if (_contentScroll.Bottom >= maxHeight)
			{
				// Set that the user has read the content
				DidRead = true;
				m_cbIHaveReadIt.Enabled = true;
			}
		}

		protected void UpdateContentScroll()
		{
			try
			{
				var htmlElement = m_ctrlContent.Document.GetElementsByTagName("HTML")[0];
				var scrollLeft = htmlElement.ScrollLeft;
				var scrollTop = htmlElement.ScrollTop;
				var w = m_ctrlContent.Width;
				var h = m_ctrlContent.Height;

				var boundingWidth = htmlElement.ScrollRectangle.Width;
				var boundingHeight = htmlElement.ScrollRectangle.Height;
				// Right and Bottom include the browser size, so resizing the window also counts as
				// a change. The first tick always differs from the empty starting rectangle.
				var didScrollChange = scrollLeft != _contentScroll.Left || scrollTop != _contentScroll.Top || scrollLeft + w != _contentScroll.Right || scrollTop + h != _contentScroll.Bottom;
				var didSizeChange = boundingWidth != _contentSize.Width || boundingHeight != _contentSize.Height;
				if (didScrollChange || didSizeChange)
				{
					_contentScroll = new Rectangle(scrollLeft, scrollTop, w, h);
					_contentSize = new Size(boundingWidth, boundingHeight);
					OnScrollChanged();
				}

			}
			catch
			{}
		}

		protected void SetContentScroll(float x, float y)
		{
			try
			{
				var htmlElement = m_ctrlContent.Document.GetElementsByTagName("HTML")[0];
				htmlElement.ScrollTop = (int)y;
				htmlElement.ScrollLeft = (int)x;
			}
			catch
			{}
		}

		#region Control Event Handlers

		private void OnClickOK(object sender, EventArgs e)
		{
			Close();
		}
		private void m_cbIHaveReadIt_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_cbIHaveReadIt.Visible)
				{
					// In required mode, confirming the notice also marks it as not to be shown
					// again.
					this.DoNotShowAgain = m_cbIHaveReadIt.Checked;
					m_ctrlOK.Enabled = m_cbIHaveReadIt.Checked;
				}
			}
			catch
			{}
		}

		private void m_cbDoNotShowAgain_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_cbDoNotShowAgain.Visible)
				{
					this.DoNotShowAgain = m_cbDoNotShowAgain.Checked;
				}
			}
			catch
			{}
		}

		private void m_ctrlContent_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				contentScrollTimer.Enabled = true;

				// Values below 1 skip the restore. The float is truncated to an int by
				// SetContentScroll.
				if (Message.ScrollPositionY >= 1.0f)
				{
					// Return the scroll to its original (saved) position
					SetContentScroll(0, Message.ScrollPositionY);
				}
			}
			catch
			{}
		}


		/// <summary>
		/// Polls the scroll state on each tick. Errors such as a document that is not ready yet are
		/// swallowed until a later tick succeeds.
		/// </summary>
		private void contentScrollTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				UpdateContentScroll();
			}
			catch    
			{}
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFStartupMessage));
			this.m_ctrlOK = new System.Windows.Forms.Button();
			this.m_ctrlContent = new System.Windows.Forms.WebBrowser();
			this.m_cbDoNotShowAgain = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_cbIHaveReadIt = new System.Windows.Forms.CheckBox();
			this.contentScrollTimer = new System.Windows.Forms.Timer(this.components);
			this.m_lblScrollToRead = new Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlOK
			// 
			this.m_ctrlOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.m_ctrlOK.Location = new System.Drawing.Point(582, 6);
			this.m_ctrlOK.Name = "m_ctrlOK";
			this.m_ctrlOK.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOK.TabIndex = 3;
			this.m_ctrlOK.Text = "OK";
			this.m_ctrlOK.UseVisualStyleBackColor = true;
			this.m_ctrlOK.Click += new System.EventHandler(this.OnClickOK);
			// 
			// m_ctrlContent
			// 
			this.m_ctrlContent.AllowNavigation = false;
			this.m_ctrlContent.AllowWebBrowserDrop = false;
			this.m_ctrlContent.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			this.m_ctrlContent.IsWebBrowserContextMenuEnabled = false;
			this.m_ctrlContent.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlContent.MinimumSize = new System.Drawing.Size(20, 20);
			this.m_ctrlContent.Name = "m_ctrlContent";
			this.m_ctrlContent.ScriptErrorsSuppressed = true;
			this.m_ctrlContent.Size = new System.Drawing.Size(684, 411);
			this.m_ctrlContent.TabIndex = 0;
			this.m_ctrlContent.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.m_ctrlContent_DocumentCompleted);
			// 
			// m_cbDoNotShowAgain
			// 
			this.m_cbDoNotShowAgain.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.m_cbDoNotShowAgain.AutoSize = true;
			this.m_cbDoNotShowAgain.Location = new System.Drawing.Point(194, 12);
			this.m_cbDoNotShowAgain.Name = "m_cbDoNotShowAgain";
			this.m_cbDoNotShowAgain.Size = new System.Drawing.Size(179, 17);
			this.m_cbDoNotShowAgain.TabIndex = 4;
			this.m_cbDoNotShowAgain.Text = "Do not show this message again";
			this.m_cbDoNotShowAgain.UseVisualStyleBackColor = true;
			this.m_cbDoNotShowAgain.CheckedChanged += new System.EventHandler(this.m_cbDoNotShowAgain_CheckedChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.m_cbIHaveReadIt, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_cbDoNotShowAgain, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_ctrlOK, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_lblScrollToRead, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 417);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(660, 32);
			this.tableLayoutPanel1.TabIndex = 5;
			// 
			// m_cbIHaveReadIt
			// 
			this.m_cbIHaveReadIt.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.m_cbIHaveReadIt.AutoSize = true;
			this.m_cbIHaveReadIt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cbIHaveReadIt.Location = new System.Drawing.Point(379, 12);
			this.m_cbIHaveReadIt.Name = "m_cbIHaveReadIt";
			this.m_cbIHaveReadIt.Size = new System.Drawing.Size(197, 17);
			this.m_cbIHaveReadIt.TabIndex = 5;
			this.m_cbIHaveReadIt.Text = "I have read and understand this message";
			this.m_cbIHaveReadIt.UseVisualStyleBackColor = true;
			this.m_cbIHaveReadIt.Visible = false;
			this.m_cbIHaveReadIt.CheckedChanged += new System.EventHandler(this.m_cbIHaveReadIt_CheckedChanged);
			// 
			// contentScrollTimer
			// 
			this.contentScrollTimer.Interval = 250;
			this.contentScrollTimer.Tick += new System.EventHandler(this.contentScrollTimer_Tick);
			// 
			// m_lblScrollToRead
			// 
            this.m_lblScrollToRead.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.m_lblScrollToRead.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_lblScrollToRead.Location = new System.Drawing.Point(3, 13);
            this.m_lblScrollToRead.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_lblScrollToRead.Name = "m_lblScrollToRead";
            this.m_lblScrollToRead.Size = new System.Drawing.Size(185, 19);
            this.m_lblScrollToRead.TabIndex = 6;
            this.m_lblScrollToRead.Text = "Scroll down to read entire message.";
            this.m_lblScrollToRead.Visible = false;
			// 
			// CFStartupMessage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 461);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.m_ctrlContent);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFStartupMessage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
        #endregion
    }
}
