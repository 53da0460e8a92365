/*
 * Lets the user edit a COCRegisterSettings object for adding files: a delimiter mode with an
 * optional custom character, a PDF colour mode, and two Bates filename flags. On load the controls
 * are filled from the settings. If RegisterSettings was not assigned, nothing is filled and OK is
 * disabled. OK checks the custom delimiter, writes every value back into the same object and
 * closes. Cancel closes through its DialogResult alone. Most methods swallow exceptions, so a
 * failure leaves a control at its designer default instead of stopping the dialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace    RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// CFRegisterSettings dialog provides the register settings.
	/// </summary>
	public class CFRegisterSettings : System.Windows.Forms.Form
	{
		#region data

		private System.Windows.Forms.Button m_ctrlOk;
        private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.ComboBox m_ctrlSplitters;
		private System.Windows.Forms.Label m_ctrlSplittersLabel;
		private System.Windows.Forms.TextBox m_ctrlCustomSplitter;
        private System.Windows.Forms.ComboBox m_ctrlPdfPageFormats;
        private System.Windows.Forms.Label m_ctrlPdfPageFormatsLabel;

        private Label m_ctrlDelimiterHint;

		private Label m_ctrlPDFTip1;
		private GroupBox m_ctrlPDFTipBox;

		// Settings
		private COCRegisterSettings m_registerSettings = null;

		private CheckBox filenamesAreBatesCheck;
		private CheckBox warnOnDupeBatesCheck;

		/// <summary>
		/// Item type for the colour combo. The combo shows ToString, so the colour name is the
		/// item's text, and OK reads the colour back from the selected item.
		/// </summary>
		private class COCPdfPageFormat
		{
			private EPdfSplitterColors m_ePdfSplitterColors = EPdfSplitterColors.RGB;
			private EPdfSplitterResolutions m_ePdfSplitterResolution = EPdfSplitterResolutions.Low;

			public COCPdfPageFormat()
			{
			}

			public COCPdfPageFormat (EPdfSplitterColors ePdfSplitterColors, EPdfSplitterResolutions ePdfSplitterResolution)
			{
				m_ePdfSplitterColors = ePdfSplitterColors;
				m_ePdfSplitterResolution = ePdfSplitterResolution;
			}

			public COCPdfPageFormat (EPdfSplitterColors ePdfSplitterColors)
			{
				m_ePdfSplitterColors = ePdfSplitterColors;
			}
			

			/// <summary>
			/// Known colour values get fixed labels; any other value falls back to the enum member
			/// name.
			/// </summary>
			public override string ToString ()
			{
				// Default
				string strColors = "";

				if (this.PdfSplitterColors == EPdfSplitterColors.Monochrome) strColors = "Black & White";
				else if (this.PdfSplitterColors == EPdfSplitterColors.RGB) strColors = "Color";
                else if (this.PdfSplitterColors == EPdfSplitterColors.Detect) strColors = "Auto-detect";
				else strColors =this.PdfSplitterColors.ToString();

				// Return
				return strColors;
			}

			public EPdfSplitterColors PdfSplitterColors
			{
				get{return m_ePdfSplitterColors;}
				set{m_ePdfSplitterColors = value;}
			}

			public EPdfSplitterResolutions PdfSplitterResolution
			{
				get{return m_ePdfSplitterResolution;}
				set{m_ePdfSplitterResolution = value;}
			}
		}

		#endregion


		#region constructor/destructor

		public CFRegisterSettings()
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#endregion


		#region windows form

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFRegisterSettings));
            this.m_ctrlOk = new System.Windows.Forms.Button();
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlSplitters = new System.Windows.Forms.ComboBox();
            this.m_ctrlCustomSplitter = new System.Windows.Forms.TextBox();
            this.m_ctrlSplittersLabel = new System.Windows.Forms.Label();
            this.m_ctrlPdfPageFormatsLabel = new System.Windows.Forms.Label();
            this.m_ctrlPdfPageFormats = new System.Windows.Forms.ComboBox();
            this.m_ctrlDelimiterHint = new System.Windows.Forms.Label();
            this.m_ctrlPDFTip1 = new System.Windows.Forms.Label();
            this.m_ctrlPDFTipBox = new System.Windows.Forms.GroupBox();
            this.filenamesAreBatesCheck = new System.Windows.Forms.CheckBox();
            this.warnOnDupeBatesCheck = new System.Windows.Forms.CheckBox();
            this.m_ctrlPDFTipBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlOk
            // 
            this.m_ctrlOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlOk.Location = new System.Drawing.Point(480, 254);
            this.m_ctrlOk.Name = "m_ctrlOk";
            this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOk.TabIndex = 7;
            this.m_ctrlOk.Text = "&OK";
            this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlCancel.Location = new System.Drawing.Point(561, 254);
            this.m_ctrlCancel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 8;
            this.m_ctrlCancel.Text = "&Cancel";
            // 
            // m_ctrlSplitters
            // 
            this.m_ctrlSplitters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrlSplitters.FormattingEnabled = true;
            this.m_ctrlSplitters.Location = new System.Drawing.Point(91, 17);
            this.m_ctrlSplitters.Name = "m_ctrlSplitters";
            this.m_ctrlSplitters.Size = new System.Drawing.Size(99, 21);
            this.m_ctrlSplitters.TabIndex = 0;
            this.m_ctrlSplitters.SelectedIndexChanged += new System.EventHandler(this.OnSplitterSelChanged);
            // 
            // m_ctrlCustomSplitter
            // 
            this.m_ctrlCustomSplitter.Location = new System.Drawing.Point(196, 17);
            this.m_ctrlCustomSplitter.Name = "m_ctrlCustomSplitter";
            this.m_ctrlCustomSplitter.Size = new System.Drawing.Size(68, 20);
            this.m_ctrlCustomSplitter.TabIndex = 1;
            // 
            // m_ctrlSplittersLabel
            // 
            this.m_ctrlSplittersLabel.AutoSize = true;
            this.m_ctrlSplittersLabel.Location = new System.Drawing.Point(35, 20);
            this.m_ctrlSplittersLabel.Name = "m_ctrlSplittersLabel";
            this.m_ctrlSplittersLabel.Size = new System.Drawing.Size(50, 13);
            this.m_ctrlSplittersLabel.TabIndex = 14;
            this.m_ctrlSplittersLabel.Text = "Delimiter:";
            this.m_ctrlSplittersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_ctrlPdfPageFormatsLabel
            // 
            this.m_ctrlPdfPageFormatsLabel.AutoSize = true;
            this.m_ctrlPdfPageFormatsLabel.Location = new System.Drawing.Point(22, 111);
            this.m_ctrlPdfPageFormatsLabel.Name = "m_ctrlPdfPageFormatsLabel";
            this.m_ctrlPdfPageFormatsLabel.Size = new System.Drawing.Size(63, 13);
            this.m_ctrlPdfPageFormatsLabel.TabIndex = 18;
            this.m_ctrlPdfPageFormatsLabel.Text = "Color/B&&W:";
            // 
            // m_ctrlPdfPageFormats
            // 
            this.m_ctrlPdfPageFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrlPdfPageFormats.FormattingEnabled = true;
            this.m_ctrlPdfPageFormats.Location = new System.Drawing.Point(91, 108);
            this.m_ctrlPdfPageFormats.Name = "m_ctrlPdfPageFormats";
            this.m_ctrlPdfPageFormats.Size = new System.Drawing.Size(173, 21);
            this.m_ctrlPdfPageFormats.TabIndex = 5;
            this.m_ctrlPdfPageFormats.SelectedIndexChanged += new System.EventHandler(this.OnPdfPageFormatsSelChanged);
            // 
            // m_ctrlDelimiterHint
            // 
            this.m_ctrlDelimiterHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctrlDelimiterHint.Location = new System.Drawing.Point(89, 41);
            this.m_ctrlDelimiterHint.Name = "m_ctrlDelimiterHint";
            this.m_ctrlDelimiterHint.Size = new System.Drawing.Size(200, 39);
            this.m_ctrlDelimiterHint.TabIndex = 23;
            this.m_ctrlDelimiterHint.Text = "The character that separates the \r\nID from the Name of your media \r\n(usually a sp" +
                "ace)";
            // 
            // m_ctrlPDFTip1
            // 
            this.m_ctrlPDFTip1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlPDFTip1.Location = new System.Drawing.Point(6, 17);
            this.m_ctrlPDFTip1.Name = "m_ctrlPDFTip1";
            this.m_ctrlPDFTip1.Size = new System.Drawing.Size(298, 201);
            this.m_ctrlPDFTip1.TabIndex = 25;
            this.m_ctrlPDFTip1.Text = resources.GetString("m_ctrlPDFTip1.Text");
            // 
            // m_ctrlPDFTipBox
            // 
            this.m_ctrlPDFTipBox.Controls.Add(this.m_ctrlPDFTip1);
            this.m_ctrlPDFTipBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctrlPDFTipBox.Location = new System.Drawing.Point(320, 14);
            this.m_ctrlPDFTipBox.Margin = new System.Windows.Forms.Padding(28, 9, 9, 9);
            this.m_ctrlPDFTipBox.Name = "m_ctrlPDFTipBox";
            this.m_ctrlPDFTipBox.Size = new System.Drawing.Size(310, 221);
            this.m_ctrlPDFTipBox.TabIndex = 27;
            this.m_ctrlPDFTipBox.TabStop = false;
            this.m_ctrlPDFTipBox.Text = "Tip";
            // 
            // filenamesAreBatesCheck
            // 
            this.filenamesAreBatesCheck.AutoSize = true;
            this.filenamesAreBatesCheck.Location = new System.Drawing.Point(91, 157);
            this.filenamesAreBatesCheck.Name = "filenamesAreBatesCheck";
            this.filenamesAreBatesCheck.Size = new System.Drawing.Size(191, 17);
            this.filenamesAreBatesCheck.TabIndex = 34;
            this.filenamesAreBatesCheck.Text = "Page filenames are Bates Numbers";
            this.filenamesAreBatesCheck.UseVisualStyleBackColor = true;
            this.filenamesAreBatesCheck.CheckedChanged += new System.EventHandler(this.filenamesAreBatesCheck_CheckedChanged);
            // 
            // warnOnDupeBatesCheck
            // 
            this.warnOnDupeBatesCheck.AutoSize = true;
            this.warnOnDupeBatesCheck.Location = new System.Drawing.Point(91, 180);
            this.warnOnDupeBatesCheck.Name = "warnOnDupeBatesCheck";
            this.warnOnDupeBatesCheck.Size = new System.Drawing.Size(184, 17);
            this.warnOnDupeBatesCheck.TabIndex = 35;
            this.warnOnDupeBatesCheck.Text = "Warn on Duplicate Bates (slower)";
            this.warnOnDupeBatesCheck.UseVisualStyleBackColor = true;
            // 
            // CFRegisterSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(648, 289);
            this.Controls.Add(this.warnOnDupeBatesCheck);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOk);
            this.Controls.Add(this.m_ctrlPDFTipBox);
            this.Controls.Add(this.filenamesAreBatesCheck);
            this.Controls.Add(this.m_ctrlSplittersLabel);
            this.Controls.Add(this.m_ctrlPdfPageFormats);
            this.Controls.Add(this.m_ctrlSplitters);
            this.Controls.Add(this.m_ctrlPdfPageFormatsLabel);
            this.Controls.Add(this.m_ctrlCustomSplitter);
            this.Controls.Add(this.m_ctrlDelimiterHint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFRegisterSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Files Options";
            this.Load += new System.EventHandler(this.OnLoad);
            this.m_ctrlPDFTipBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


		#region event handlers (handles)

		/// <summary>
		/// Filling the splitter list sets SelectedIndex, which raises OnSplitterSelChanged, so the
		/// custom text box is enabled or disabled correctly before the user sees it.
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
			try
			{
				// Fill the splitters
				if (m_registerSettings != null)
				{

					// Fill
					FillSplitters ();
					FillPdfPageFormats ();

					// Set
					m_ctrlCustomSplitter.Text = m_registerSettings.CustomSplitter;

					// Other
					this.filenamesAreBatesCheck.Checked =
					    this.m_registerSettings.FilenamesAreBates;
					this.warnOnDupeBatesCheck.Checked =
					    this.m_registerSettings.WarnOnDupeBates;

					SetPDFMode ();

				    // Called directly because setting Checked to the value it already has raises
				    // no CheckedChanged, which would leave the warn box in its designer state.
				    this.filenamesAreBatesCheck_CheckedChanged(null, null);
				    
				}
				else
				{
					m_ctrlOk.Enabled = false;
				}
			}
			catch
			{
			}
		}


		private void OnClickOk(object sender, System.EventArgs e)
		{
			EOCRegisterSplitModes eMode = EOCRegisterSplitModes.Space;
			int nResolution = 0;
			bool bDone = false;
			try
			{
				// Runs once, so the missing-character case can break out with bDone false and the
				// dialog stays open. No splitter selection maps to OC_REGISTER_SPLIT_NONE. Any
				// other selection casts its index to the enum, which matches because FillSplitters
				// lists the names in Enum.GetNames order.
				for (;;)
				{
					// Update the splitter
					if (m_ctrlSplitters.SelectedIndex >= 0) eMode = (EOCRegisterSplitModes)m_ctrlSplitters.SelectedIndex;
					else eMode = EOCRegisterSplitModes.None;

					// Check for custom without setting the character
					if (eMode == EOCRegisterSplitModes.Custom)
					{
						// An empty character is rejected only in custom mode. For example,
						// choosing custom with a blank box shows the error and keeps the dialog
						// open.
						if (m_ctrlCustomSplitter.Text.Length == 0)
						{
							// Show messages
							MessageBox.Show ("You must supply the custom splitter character or change the split mode selection", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						}
					}

					// Set the register settings
					m_registerSettings.SplitMode = eMode;
					// The custom text is stored whatever the mode, so a character typed earlier is
					// kept when another mode is chosen.
					m_registerSettings.CustomSplitter = m_ctrlCustomSplitter.Text;
					m_registerSettings.FilenamesAreBates =
					    this.filenamesAreBatesCheck.Checked;
					m_registerSettings.WarnOnDupeBates =
					    this.warnOnDupeBatesCheck.Checked;
					 
	                GetPDFMode ();

	                if (m_ctrlPdfPageFormats.SelectedItem != null)
	                {
	                    m_registerSettings.PdfSplitterColors = ((COCPdfPageFormat)m_ctrlPdfPageFormats.SelectedItem).PdfSplitterColors;
	                }

					if (nResolution > 0) m_registerSettings.PdfSplitterColorThreshold = nResolution;

					// All done
					bDone = true;
					break;
				}
			}
			catch
			{
			}

			if (bDone)
			{
				// Set up the close
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		#endregion


		#region class methods

		/// <summary>
		/// Lists the raw enum names, then selects the one that matches the saved SplitMode. If the
		/// name is not found, the first item is selected.
		/// </summary>
		private void FillSplitters ()
		{
			int nIndex = -1;
			for (;;)
			{
				try
				{
					// Get the static name
					string[] astrNames = Enum.GetNames(typeof(EOCRegisterSplitModes));

					// Build the splitter selections
					foreach (string strName in astrNames) m_ctrlSplitters.Items.Add (strName);
					
					// Get the index for the selected item
					nIndex = m_ctrlSplitters.FindStringExact (m_registerSettings.SplitMode.ToString());
					if (nIndex >= 0) m_ctrlSplitters.SelectedIndex = nIndex;
					else m_ctrlSplitters.SelectedIndex = 0;

				}
				catch
				{
				}
				break;
			}
		}

		/// <summary>
		/// Adds auto-detect, black and white, and colour in that order, each with the saved
		/// resolution. The saved colour is selected if it is one of these three; otherwise index 0,
		/// auto-detect, is selected.
		/// </summary>
		private void FillPdfPageFormats ()
		{
			try
			{
				m_ctrlPdfPageFormats.Items.Add(new COCPdfPageFormat(
				    EPdfSplitterColors.Detect, m_registerSettings.PdfSplitterResolution));
				m_ctrlPdfPageFormats.Items.Add (new COCPdfPageFormat (
				    EPdfSplitterColors.Monochrome, m_registerSettings.PdfSplitterResolution));
				m_ctrlPdfPageFormats.Items.Add (new COCPdfPageFormat (
				    EPdfSplitterColors.RGB, m_registerSettings.PdfSplitterResolution));
				
				// Set the initial selection
				foreach (COCPdfPageFormat item in m_ctrlPdfPageFormats.Items)
				{
					if (m_registerSettings.PdfSplitterColors == item.PdfSplitterColors)
					{
						m_ctrlPdfPageFormats.SelectedItem = item;
						break;
					}
				}

				// Check the selection
				if (m_ctrlPdfPageFormats.SelectedItem == null) m_ctrlPdfPageFormats.SelectedIndex = 0;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Compares the shown text with OC_REGISTER_SPLIT_CUSTOM's name. This works because
		/// FillSplitters adds the raw enum names as items.
		/// </summary>
		private void OnSplitterSelChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (m_ctrlSplitters.SelectedItem != null)
                {
					m_ctrlCustomSplitter.Enabled = (m_ctrlSplitters.SelectedItem.ToString() == EOCRegisterSplitModes.Custom.ToString());
                }
				else m_ctrlCustomSplitter.Enabled = false;
			}
			catch
			{
			}
		}

		private void OnPdfPageFormatsSelChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (m_ctrlPdfPageFormats.SelectedItem != null)
				{
					COCPdfPageFormat pageFormatSelection = (COCPdfPageFormat)m_ctrlPdfPageFormats.SelectedItem;
				}
			}
			catch
			{
			}
		}

		private void OnPDFModeChanged(object sender, EventArgs e)
		{
			SetPDFTip();
		}

		private void SetPDFMode()
		{
		}

		/// <summary>
		/// Sets multi-page splitting on and rasterizing off on every OK; no control feeds these two
		/// values.
		/// </summary>
		private void GetPDFMode()
		{
			try
			{
				m_registerSettings.SplitMultiPageFiles = true;
				m_registerSettings.PdfSplitterRasterize = false;
			}
			catch
			{
			}
		}


		private void SetPDFTip ()
		{
		}
		#endregion


		#region data (Extended)

		/// <summary>
		/// Must be set before the form loads: OnLoad reads it once, and OK writes into this same
		/// object.
		/// </summary>
		public COCRegisterSettings	RegisterSettings
		{
			get{return m_registerSettings;}
			set{m_registerSettings = value;}
		}
		#endregion

        /// <summary>
        /// Also called from OnLoad with null arguments, so it must not use sender or e. The warn
        /// box is enabled only while the Bates box is checked, but its value is still saved on OK.
        /// </summary>
        private void filenamesAreBatesCheck_CheckedChanged(object sender, EventArgs e)
        {
            bool filenamesAreBates = this.filenamesAreBatesCheck.Checked;
            this.warnOnDupeBatesCheck.Enabled = filenamesAreBates;
        }
	}
}
