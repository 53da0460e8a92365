using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Controls {
	/// <summary>
	/// Summary description for CFenbeRixTuneBarCtrl.
	/// </summary>
	public class CFenbeRixTuneBarCtrl : COCBaseVideoCtrl {
		private const int IMAGE_INDEX_TUNE_END_FALSE = 0;
		private const int IMAGE_INDEX_TUNE_END_TRUE = 1;
		private const int IMAGE_INDEX_TUNE_END_DISABLED = 1;
		private const int IMAGE_INDEX_TUNE_LINK_FALSE = 2;
		private const int IMAGE_INDEX_TUNE_LINK_TRUE = 3;
		private const int IMAGE_INDEX_TUNE_LINK_DISABLED = 3;
		private const int IMAGE_INDEX_TUNE_START_FALSE = 4;
		private const int IMAGE_INDEX_TUNE_START_TRUE = 5;
		private const int IMAGE_INDEX_TUNE_START_DISABLED = 5;
		private const int EF_FIRE_COMMAND_EX = 16;
		private const int EF_INVALID_START_POSITION = 17;
		private const int EF_INVALID_STOP_POSITION = 18;
		private const int EF_INVALID_LINK_POSITION = 19;
		private const int EF_LINK_OUT_OF_RANGE = 20;

		private const string TUNE_MODE_START_LABEL	= "Start";
		private const string TUNE_MODE_LINK_LABEL		= "Link";
		private const string TUNE_MODE_END_LABEL		= "End";

		private IContainer components;
		private UltraLabel			m_ctrlTuneEndLabel;
		private UltraLabel			m_ctrlTuneStartLabel;
		private UltraLabel			m_ctrlTuneLinkLabel;
		private UltraCheckEditor	m_ctrlTuneStartButton;
		private UltraCheckEditor	m_ctrlTuneLinkButton;
		private UltraCheckEditor	m_ctrlTuneEndButton;
		private ImageList		m_ctrlImages;
		private bool				m_bSetTuned;
		private EFenbeRixCtrlTunePositions m_eTunePosition;
		private double				m_dPosition = -1;
		private double				m_dPrerollTime = 2.0;
		private int				m_iTimeStampPrecision = 2;
		private int				m_iLeftEdge;
		private int				m_iButtonPad;
		private int				m_iMinButtonWidth;
		private int				m_iMinClientWidth;

		/// <summary>
		/// Create a new instance of CFenbeRixTuneBarCtrl.
		/// </summary>
		public CFenbeRixTuneBarCtrl() {
			InitializeComponent();
			m_sysEventTrigger.Name = "Video Tuner Bar Control";
			OnAttributesChanged(m_xmlDesignation);
			OnAttributesChanged(m_xmlLink);
		}

		/// <summary>
		/// IsModified queries this control to determine whether the state variables contain
		/// changes that should be written to the objects.
		/// </summary>
		/// <param name="xmlDesignation">Designation being queried.</param>
		/// <param name="aDescriptions">Output string array for a list
		/// of the specific modifications.  If no descriptions are appended
		/// to passed array, a simple true or false is returned.</param>
		/// <returns>true if one or more attributes are modified; otherwise, false.</returns>
		public override bool IsModified(COCXmlDesignation xmlDesignation, System.Collections.ArrayList aDescriptions) {
			bool	bModified = false;
			string	strMessage = "";

			// Is this designation supported by this control?
			if (m_xmlDesignation == null) {
				// No, short circuit the code
				return false;
			}
			if (!object.ReferenceEquals(xmlDesignation, m_xmlDesignation)) {
				// No, short circuit the code
				return false;
			}

			// Designation is supported.
			// Short circuit the code if there is no designation and no descriptions are allowed.
			if (aDescriptions == null && !GetTuned()) {
				return true;
			}
			// Check for Is Tuned state change
			if (m_bSetTuned && m_eTunePosition != EFenbeRixCtrlTunePositions.Link) {
				if (aDescriptions != null) {
					if (m_eTunePosition == EFenbeRixCtrlTunePositions.Start) {
						aDescriptions.Add("The start IsTuned state has changed");
					}
					else if (m_eTunePosition == EFenbeRixCtrlTunePositions.End) {
						aDescriptions.Add("The end IsTuned state has changed");
					}
				}
				bModified = true;
			}
			// Update variables
			UpdatePlayerPosition();

			// Query the player
			if (!IsPlayerLoaded()) {
				return false;
			}
			if (GetPlayerState() == EFenbeRixCtrlStates.Playing) {
				return false;
			}

			switch (m_eTunePosition) {
			case EFenbeRixCtrlTunePositions.Start:
				//  is start position modified?
				if (ComparePositions(m_dPosition, StartPosition) != 0) {
					// Yes, create string
					if (aDescriptions != null) {
						strMessage = String.Format("The start position changed from {0} to {1}",
							COCHelper.SecondsToString(StartPosition, m_iTimeStampPrecision),
							COCHelper.SecondsToString(m_dPosition, m_iTimeStampPrecision));
						aDescriptions.Add(strMessage);
					}
					bModified = true;
				}
				break;
			case EFenbeRixCtrlTunePositions.End:
				//  is stop position modified?
				if (ComparePositions(m_dPosition, StopPosition) != 0) {
					// Yes, create string
					if (aDescriptions != null) {
						strMessage = String.Format("The stop position changed from {0} to {1}",
							COCHelper.SecondsToString(StopPosition, m_iTimeStampPrecision),
							COCHelper.SecondsToString(m_dPosition, m_iTimeStampPrecision));
						aDescriptions.Add(strMessage);
					}
					bModified = true;
				}
				break;
			}

			return bModified;
		}

		/// <summary>
		/// IsModified queries this control to determine whether the state variables contain
		/// changes that should be written to the objects.
		/// </summary>
		/// <param name="xmlLink">Link being queried.</param>
		/// <param name="aDescriptions">Output string array for a list
		/// of the specific modifications.  If no descriptions are appended
		/// to passed array, a simple true or false is returned.</param>
		/// <returns>true if one or more attributes are modified; otherwise, false.</returns>
		public override bool IsModified(COCXmlLink xmlLink, System.Collections.ArrayList aDescriptions) {
			bool	bModified = false;
			string	strMessage = "";

			// Is this designation supported by this control?
			if (m_xmlLink == null) {
				// No, short circuit the code
				return false;
			}
			if (!object.ReferenceEquals(xmlLink, m_xmlLink)) {
				// No, short circuit the code
				return false;
			}

			// Designation is supported.
			// Check if player has been loaded
			if (!IsPlayerLoaded()) {
				return false;
			}

			// Short circuit the code if there is no designation and no descriptions are allowed.
			if (aDescriptions == null && !GetTuned()) {
				return true;
			}
			// Check for Is Tuned state change
			if (m_bSetTuned && m_eTunePosition == EFenbeRixCtrlTunePositions.Link) {
				if (aDescriptions != null) {
					aDescriptions.Add("The link IsTuned state has changed");
				}
				bModified = true;
			}
			// Update variables
			UpdatePlayerPosition();

			// Query the player
			if (GetPlayerState() == EFenbeRixCtrlStates.Playing) {
				// Player is playing. Error messages can be annoying and impractical.
				return false;
			}

			if (m_eTunePosition == EFenbeRixCtrlTunePositions.Link) {
				//  is link position modified?
				if (ComparePositions(m_dPosition, LinkPosition) != 0) {
					// Yes, create string
					if (aDescriptions != null) {
						strMessage = String.Format("The link tuned position changed from {0} to {1}",
							COCHelper.SecondsToString(LinkPosition, m_iTimeStampPrecision),
							COCHelper.SecondsToString(m_dPosition, m_iTimeStampPrecision));
						aDescriptions.Add(strMessage);
					}
					bModified = true;
				}
			}
			return bModified;
		}

		/// <summary>
		/// Set the corresponding attributes in the passed-in Xml Designation.
		/// </summary>
		/// <param name="xmlDesignation">Designation to receive the attributes.</param>
		/// <returns>true if successful; otherwise, false.</returns>
		public override bool SetAttributes(COCXmlDesignation xmlDesignation) {
			// Update variables
			UpdatePlayerPosition();

			if (!IsPlayerLoaded()) {
				// Nothing to set if no file is loaded.
				return true;
			}

			switch (m_eTunePosition) {
			case EFenbeRixCtrlTunePositions.Start:
				if (!CheckValues(true, false)) {
					return false;
				}
				xmlDesignation.StartTime = m_dPosition;
				xmlDesignation.StartTuned = true;
				break;
			case EFenbeRixCtrlTunePositions.End:
				if (!CheckValues(true, false)) {
					return false;
				}
				xmlDesignation.StopTime = m_dPosition;
				xmlDesignation.StopTuned = true;
				break;
			}
			return true;
		}

		/// <summary>
		/// Set the corresponding attributes in the passed-in Xml Link.
		/// </summary>
		/// <param name="xmlLink">Link to receive the attributes.</param>
		/// <returns>true if successful; otherwise, false.</returns>
		public override bool SetAttributes(COCXmlLink xmlLink) {
			// Update variables
			UpdatePlayerPosition();

			if (!IsPlayerLoaded()) {
				// Nothing to set if no file is loaded.
				return true;
			}

			if (m_eTunePosition == EFenbeRixCtrlTunePositions.Link &&
				object.ReferenceEquals(m_xmlLink, xmlLink)) {
				if (!CheckValues(false, true)) {
					return false;
				}
				m_xmlLink.VideoPos = m_dPosition;
				m_xmlLink.IsTuned = true;
			}
			return true;
		}

		/// <summary>
		/// OnAttributesChanged notifies the control that the corresponding designation
		/// has changed.
		/// </summary>
		public override bool OnAttributesChanged(COCXmlDesignation xmlDesignation) {
			return RefreshAll();
		}

		/// <summary>
		/// OnAttributesChanged notifies the control that the corresponding link
		/// has changed.
		/// </summary>
		public override bool OnAttributesChanged(COCXmlLink xmlLink) {
			return RefreshAll();
		}

		/// <summary>
		/// This method sets the mode of the tune bar.
		/// </summary>
		public EFenbeRixCtrlTunePositions SetTunePosition(EFenbeRixCtrlTunePositions ePosition, bool bSilent) {
			// Set the button states.
			SetCheckStates(ePosition);

			// Update the mode.
			m_eTunePosition = ePosition;
			RefreshAll();

			// Fire the event
			if (!bSilent) {
				FireSetTunePosition(m_eTunePosition);
			}

			// Return mode
			return m_eTunePosition;
		}

		/// <summary>
		/// This method sets the mode of the tune bar.
		/// </summary>
		public EFenbeRixCtrlTunePositions SetTunePosition(EFenbeRixCtrlTunePositions ePosition) {
			return SetTunePosition(ePosition, false);
		}

		/// <summary>
		/// SetProperties informs the control which files to process and
		/// passes references to the current designations and/or links.
		/// </summary>
		public override bool SetProperties(string strFileSpec,
										   COCXmlDesignation xmlDesignation, COCXmlLink xmlLink) {
			m_strFileSpec = strFileSpec;
			m_xmlDesignation = xmlDesignation;
			m_xmlLink = xmlLink;

			if (!m_bPlayingPresentation) {
				// Set Tune position to Start or End.
				if ((StartPosition >= 0) && (StopPosition >= 0) &&
					StartPosition < StopPosition && IsSynchronized()) {
					SetTunePosition(EFenbeRixCtrlTunePositions.Start);
				}
				else {
					SetTunePosition(EFenbeRixCtrlTunePositions.None);
				}
			}
			else {
				RefreshAll();
			}
			return true;
		}

		/// <summary>
		/// SetProperties informs the control which files to process and
		/// passes references to the current designations and/or links.
		/// </summary>
		public override bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation) {
			return SetProperties(strFileSpec, xmlDesignation, null);
		}

		/// <summary>
		/// SetProperties informs the control which files to process and
		/// passes references to the current link being processed.
		/// </summary>
		public override bool SetProperties(COCXmlLink xmlLink) {
			m_xmlLink = xmlLink;
			return RefreshAll();
		}

		/// <summary>
		/// OnFenbeRixCtrlEvent query other Video Controls for information in cases where an accurate
		/// and authoritative response is required.
		/// </summary>
		public override void OnFenbeRixCtrlEvent(object sender, CFenbeRixCtrlArgs e) {
			switch (e.EventId) {
			case EFenbeRixCtrlEvents.PlayerPositionChanged:
				PlayerPosition = e.Position;
				OnPlayerPositionChanged();
				break;

			case EFenbeRixCtrlEvents.PlayerStateChanged:
				RefreshAll();
				break;

			case EFenbeRixCtrlEvents.SetPrerollTime:
				if (e.PrerollTime > 0)
					PrerollTime = e.PrerollTime;
				break;
			}
		}

		/// <summary>
		/// Lock the controls as read-only and stay that way.
		/// </summary>
		public override bool PlayPresentation() {
			m_bPlayingPresentation = true;
			SetTunePosition(EFenbeRixCtrlTunePositions.None);
			RefreshAll();
			return true;
		}

		/// <summary>
		/// Allow the controls to return to full editable state.
		/// </summary>
		public override bool StopPresentation() {
			m_bPlayingPresentation = false;
			RefreshAll();
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Executed by the constructor so every use of the formatter
		/// is synchronized with the strings.
		/// </summary>
		protected override void FillFormatter() {
			if (m_errFormatter == null) {
				return;
			}
			if (m_errFormatter.FormatStrings == null) {
				return;
			}
			base.FillFormatter();
			m_errFormatter.FormatStrings.Add("Exception raised while firing a command event: command = %1");
			m_errFormatter.FormatStrings.Add("Invalid start position");
			m_errFormatter.FormatStrings.Add("Invalid stop position");
			m_errFormatter.FormatStrings.Add("Invalid link position");
			m_errFormatter.FormatStrings.Add("The new %1 position will leave one or more links out of range. Do you still want to change the position?");
		}

		protected bool CheckValues(bool bDesignation, bool bLink) {
			if (m_xmlDesignation == null) {
				return true;
			}

			switch (m_eTunePosition) {
			case EFenbeRixCtrlTunePositions.Start:
				if (bDesignation) {
					if (m_dPosition >= m_xmlDesignation.StopTime) {
						return Warn(m_errFormatter.Message(EF_INVALID_START_POSITION));
					}
					if (!m_xmlDesignation.CheckLinkPositions(m_dPosition, m_xmlDesignation.StopTime)) {
						if (MessageBox.Show(m_errFormatter.Message(EF_LINK_OUT_OF_RANGE, "start"),
							"Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
							return false;
						}
					}
				}
				break;
			case EFenbeRixCtrlTunePositions.End:
				if (bDesignation) {
					if (m_dPosition <= m_xmlDesignation.StartTime) {
						return Warn(m_errFormatter.Message(EF_INVALID_STOP_POSITION));
					}
					if (!m_xmlDesignation.CheckLinkPositions(m_xmlDesignation.StartTime, m_dPosition)) {
						if (MessageBox.Show(m_errFormatter.Message(EF_LINK_OUT_OF_RANGE, "stop"),
							"Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
							return false;
						}
					}
				}
				break;
			case EFenbeRixCtrlTunePositions.Link:
				if (bLink) {
					if ((m_dPosition < m_xmlDesignation.StartTime - .02) || (m_dPosition > m_xmlDesignation.StopTime + .02)) {
						// Allow a 20 millisecond window
						return Warn(m_errFormatter.Message(EF_INVALID_LINK_POSITION));
					}
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFenbeRixTuneBarCtrl));
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			this.m_ctrlTuneEndButton = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.m_ctrlTuneEndLabel = new Infragistics.Win.Misc.UltraLabel();
			this.m_ctrlTuneStartLabel = new Infragistics.Win.Misc.UltraLabel();
			this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
			this.m_ctrlTuneLinkLabel = new Infragistics.Win.Misc.UltraLabel();
			this.m_ctrlTuneStartButton = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.m_ctrlTuneLinkButton = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneEndButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneStartButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneLinkButton)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ctrlTuneEndButton
			// 
			appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance.TextHAlignAsString = "Center";
			appearance.TextVAlignAsString = "Middle";
			this.m_ctrlTuneEndButton.Appearance = appearance;
			this.m_ctrlTuneEndButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.m_ctrlTuneEndButton.Location = new System.Drawing.Point(179, 19);
			this.m_ctrlTuneEndButton.Name = "m_ctrlTuneEndButton";
			this.m_ctrlTuneEndButton.Size = new System.Drawing.Size(82, 23);
			this.m_ctrlTuneEndButton.Style = Infragistics.Win.EditCheckStyle.RadioButton;
			this.m_ctrlTuneEndButton.TabIndex = 2;
			this.m_ctrlTuneEndButton.Text = "00:00:00";
			this.m_ctrlTuneEndButton.ThreeState = true;
			this.m_ctrlTuneEndButton.Click += new System.EventHandler(this.OnModeClick);
			// 
			// m_ctrlTuneEndLabel
			// 
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance1.TextHAlignAsString = "Center";
			appearance1.TextVAlignAsString = "Middle";
			this.m_ctrlTuneEndLabel.Appearance = appearance1;
			this.m_ctrlTuneEndLabel.Location = new System.Drawing.Point(179, 2);
			this.m_ctrlTuneEndLabel.Name = "m_ctrlTuneEndLabel";
			this.m_ctrlTuneEndLabel.Size = new System.Drawing.Size(82, 14);
			this.m_ctrlTuneEndLabel.TabIndex = 12;
			this.m_ctrlTuneEndLabel.Text = "Tune End";
			// 
			// m_ctrlTuneStartLabel
			// 
			appearance2.Image = "go_start.bmp";
			appearance2.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance2.TextHAlignAsString = "Center";
			appearance2.TextVAlignAsString = "Middle";
			this.m_ctrlTuneStartLabel.Appearance = appearance2;
			this.m_ctrlTuneStartLabel.ImageList = this.m_ctrlImages;
			this.m_ctrlTuneStartLabel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ctrlTuneStartLabel.Location = new System.Drawing.Point(3, 2);
			this.m_ctrlTuneStartLabel.Name = "m_ctrlTuneStartLabel";
			this.m_ctrlTuneStartLabel.Size = new System.Drawing.Size(82, 16);
			this.m_ctrlTuneStartLabel.TabIndex = 13;
			this.m_ctrlTuneStartLabel.Text = "Tune Start";
			// 
			// m_ctrlImages
			// 
			this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
			this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlImages.Images.SetKeyName(0, "tune_end_false.png");
			this.m_ctrlImages.Images.SetKeyName(1, "tune_end_true.png");
			this.m_ctrlImages.Images.SetKeyName(2, "tune_link_false.png");
			this.m_ctrlImages.Images.SetKeyName(3, "tune_link_true.png");
			this.m_ctrlImages.Images.SetKeyName(4, "tune_start_false.png");
			this.m_ctrlImages.Images.SetKeyName(5, "tune_start_true.png");
			// 
			// m_ctrlTuneLinkLabel
			// 
			appearance3.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance3.TextHAlignAsString = "Center";
			appearance3.TextVAlignAsString = "Middle";
			this.m_ctrlTuneLinkLabel.Appearance = appearance3;
			this.m_ctrlTuneLinkLabel.Location = new System.Drawing.Point(91, 0);
			this.m_ctrlTuneLinkLabel.Name = "m_ctrlTuneLinkLabel";
			this.m_ctrlTuneLinkLabel.Size = new System.Drawing.Size(82, 18);
			this.m_ctrlTuneLinkLabel.TabIndex = 14;
			this.m_ctrlTuneLinkLabel.Text = "Tune Link";
			// 
			// m_ctrlTuneStartButton
			// 
			appearance4.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance4.TextHAlignAsString = "Center";
			appearance4.TextVAlignAsString = "Middle";
			this.m_ctrlTuneStartButton.Appearance = appearance4;
			this.m_ctrlTuneStartButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ctrlTuneStartButton.Location = new System.Drawing.Point(3, 19);
			this.m_ctrlTuneStartButton.Name = "m_ctrlTuneStartButton";
			this.m_ctrlTuneStartButton.Size = new System.Drawing.Size(82, 23);
			this.m_ctrlTuneStartButton.Style = Infragistics.Win.EditCheckStyle.RadioButton;
			this.m_ctrlTuneStartButton.TabIndex = 0;
			this.m_ctrlTuneStartButton.Text = "00:00:00";
			this.m_ctrlTuneStartButton.ThreeState = true;
			this.m_ctrlTuneStartButton.Click += new System.EventHandler(this.OnModeClick);
			// 
			// m_ctrlTuneLinkButton
			// 
			appearance5.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance5.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance5.TextHAlignAsString = "Center";
			appearance5.TextVAlignAsString = "Middle";
			this.m_ctrlTuneLinkButton.Appearance = appearance5;
			this.m_ctrlTuneLinkButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.m_ctrlTuneLinkButton.Location = new System.Drawing.Point(91, 19);
			this.m_ctrlTuneLinkButton.Name = "m_ctrlTuneLinkButton";
			this.m_ctrlTuneLinkButton.Size = new System.Drawing.Size(82, 23);
			this.m_ctrlTuneLinkButton.Style = Infragistics.Win.EditCheckStyle.RadioButton;
			this.m_ctrlTuneLinkButton.TabIndex = 1;
			this.m_ctrlTuneLinkButton.Text = "00:00:00";
			this.m_ctrlTuneLinkButton.ThreeState = true;
			this.m_ctrlTuneLinkButton.Click += new System.EventHandler(this.OnModeClick);
			// 
			// CFenbeRixTuneBarCtrl
			// 
			this.Controls.Add(this.m_ctrlTuneLinkButton);
			this.Controls.Add(this.m_ctrlTuneStartButton);
			this.Controls.Add(this.m_ctrlTuneLinkLabel);
			this.Controls.Add(this.m_ctrlTuneStartLabel);
			this.Controls.Add(this.m_ctrlTuneEndLabel);
			this.Controls.Add(this.m_ctrlTuneEndButton);
			this.Name = "CFenbeRixTuneBarCtrl";
			this.Size = new System.Drawing.Size(264, 48);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneEndButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneStartButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlTuneLinkButton)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Manage the mode buttons.
		/// </summary>
		protected void OnModeClick(object sender, EventArgs e) {
			EFenbeRixCtrlTunePositions ePosition = EFenbeRixCtrlTunePositions.None;
			bool bCanceled = false;

			if (object.ReferenceEquals(sender, m_ctrlTuneStartButton)) {
				ePosition = EFenbeRixCtrlTunePositions.Start;
			}
			else if (object.ReferenceEquals(sender, m_ctrlTuneEndButton)) {
				ePosition = EFenbeRixCtrlTunePositions.End;
			}
			else if (object.ReferenceEquals(sender, m_ctrlTuneLinkButton)) {
				ePosition = EFenbeRixCtrlTunePositions.Link;
			}

			// Check if the position is changing.
			if (ePosition != m_eTunePosition) {
				// Position is changing.  If the current position has changed,
				// ask to continue.
				if (IsModified((System.Collections.ArrayList)null) && !CanContinue()) {
					bCanceled = true;
				}
			}

			if (bCanceled) {
				// Position is unchanged, reset the buttons.
				SetCheckStates(m_eTunePosition);
				RefreshAll();
			}
			else {
				// Position is changing.
				SetTunePosition(ePosition);
			}
		}

		/// <summary>
		/// Return the Tuned value.
		/// </summary>
		/// <returns>true if the passed-in object's tuned attribute is true; otherwise, false.</returns>
		protected bool GetTuned() {
			if (m_xmlDesignation == null) {
				return true;
			}
			switch (m_eTunePosition) {
			case EFenbeRixCtrlTunePositions.Start:
				return m_xmlDesignation.StartTuned;
			case EFenbeRixCtrlTunePositions.End:
				return m_xmlDesignation.StopTuned;
			case EFenbeRixCtrlTunePositions.Link:
				return m_xmlLink == null || m_xmlLink.IsTuned;
			}
			return true;
		}


		/// <summary>
		/// Recalculate the layout when resizing.
		/// </summary>
		protected override void RecalcLayout() {
			int cx = 0;
			int x = 0;

			if (m_iMinClientWidth <= 0) {
				// Initialize spacing used in resizing.
				m_iMinButtonWidth = m_ctrlTuneStartButton.Width;
				m_iLeftEdge = m_ctrlTuneStartButton.Left;
				m_iButtonPad = m_ctrlTuneLinkButton.Left - m_ctrlTuneStartButton.Right;
				m_iMinClientWidth = (2 * m_iLeftEdge) + (m_iMinButtonWidth * 3) + (m_iButtonPad * 2);
			}

			// Calculate new button width
			if (Width <= m_iMinClientWidth) {
				cx = m_iMinButtonWidth;
			}
			else {
				cx = (Width - (2 * m_iLeftEdge) - (2 * m_iButtonPad)) / 3;
				if (cx < m_iMinButtonWidth) {
					cx = m_iMinButtonWidth;
				}
			}

			// Reposition buttons
			x = m_iLeftEdge;
			m_ctrlTuneStartButton.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
			m_ctrlTuneStartLabel.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
			x = m_ctrlTuneStartButton.Right + m_iButtonPad;
			m_ctrlTuneLinkButton.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
			m_ctrlTuneLinkLabel.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
			x = m_ctrlTuneLinkButton.Right + m_iButtonPad;
			m_ctrlTuneEndButton.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
			m_ctrlTuneEndLabel.SetBounds(x, 0, cx, 0, BoundsSpecified.X | BoundsSpecified.Width);
		}

		/// <summary>
		/// Only command events supported is:
		/// VideoCtrlCommandExSetTunePosition
		/// </summary>
		protected bool FireSetTunePosition(EFenbeRixCtrlTunePositions eMode) {
			CFenbeRixCtrlArgs e = new CFenbeRixCtrlArgs();

			e.EventId = EFenbeRixCtrlEvents.SetTunePosition;
			e.TunePosition = eMode;
			bool bHandled = FireFenbeRixCtrlEvent(e);
			return bHandled;
		}

		private bool IsPlayerLoaded() {
			return PlayerPosition >= 0;
		}

		/// <summary>
		/// This method updates the time code window to the current video position.
		/// </summary>
		private void OnPlayerPositionChanged() {
			UltraLabel ctrlStaticLabel = null;

			try {
				// Find the static control
				switch (m_eTunePosition) {
				case EFenbeRixCtrlTunePositions.Start:
					ctrlStaticLabel = m_ctrlTuneStartLabel;
					break;
				case EFenbeRixCtrlTunePositions.End:
					ctrlStaticLabel = m_ctrlTuneEndLabel;
					break;
				case EFenbeRixCtrlTunePositions.Link:
					ctrlStaticLabel = m_ctrlTuneLinkLabel;
					break;
				}

				// Done if no static control
				if (ctrlStaticLabel != null) {
					// Update the time stamp control
					if (PlayerPosition >= 0) {
						ctrlStaticLabel.Text = COCHelper.SecondsToString(PlayerPosition, TimeStampPrecision);
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// Refresh the labels, buttons and images from the current state.
		/// </summary>
		private bool RefreshAll() {
			// Update the player position if valid
			UpdatePlayerPosition();
			
			// Make sure label for non active controls say the generic tune lable.
			if ((m_eTunePosition != EFenbeRixCtrlTunePositions.Start) &&
				(m_ctrlTuneStartLabel.Text != TUNE_MODE_START_LABEL)) {
				m_ctrlTuneStartLabel.Text = TUNE_MODE_START_LABEL;
			}
			if (m_eTunePosition != EFenbeRixCtrlTunePositions.End &&
				(m_ctrlTuneEndLabel.Text != TUNE_MODE_END_LABEL)) {
				m_ctrlTuneEndLabel.Text = TUNE_MODE_END_LABEL;
			}
			if (m_eTunePosition != EFenbeRixCtrlTunePositions.Link &&
				(m_ctrlTuneLinkLabel.Text != TUNE_MODE_LINK_LABEL)) {
				m_ctrlTuneLinkLabel.Text = TUNE_MODE_LINK_LABEL;
			}

			if (IsPlayerLoaded() && (StartPosition >= 0.0) && IsSynchronized()) {
				m_ctrlTuneStartLabel.Enabled = (m_eTunePosition == EFenbeRixCtrlTunePositions.Start) && !m_bPlayingPresentation;
				m_ctrlTuneStartButton.Enabled = !m_bPlayingPresentation;
				m_ctrlTuneStartButton.Text = COCHelper.SecondsToString(StartPosition, TimeStampPrecision);
				if (GetStartTuned()) {
					m_ctrlTuneStartButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_START_TRUE];
				}
				else {
					m_ctrlTuneStartButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_START_FALSE];
				}
			}
			else {
				// Note: Alone, the valued returned by IsChecked is not reliable therefore if the button is not enabled we make sure to uncheck it..
				// Doing so simulate the inactive state that the button and image are supposed to represent.
				m_ctrlTuneStartButton.Checked = false;
				m_ctrlTuneStartButton.Enabled = false;
				m_ctrlTuneStartButton.Text = "00:00:00";
				m_ctrlTuneStartButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_START_TRUE];
				m_ctrlTuneStartLabel.Enabled = false;
			}

			if (IsPlayerLoaded() && (StopPosition >= 0.0) && IsSynchronized()) {
				m_ctrlTuneEndLabel.Enabled = (m_eTunePosition == EFenbeRixCtrlTunePositions.End) && !m_bPlayingPresentation;
				m_ctrlTuneEndButton.Enabled = !m_bPlayingPresentation;
				m_ctrlTuneEndButton.Text = COCHelper.SecondsToString(StopPosition, TimeStampPrecision);
				if (GetEndTuned()) {
					m_ctrlTuneEndButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_END_TRUE];
				}
				else {
					m_ctrlTuneEndButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_END_FALSE];
				}
			}
			else {
				// Note: Alone, the valued returned by IsChecked is not reliable therefore if the button is not enabled we make sure to uncheck it..
				// Doing so simulate the inactive state that the button and image are supposed to represent.
				m_ctrlTuneEndButton.Checked = false;
				m_ctrlTuneEndButton.Enabled = false;
				m_ctrlTuneEndButton.Text = "00:00:00";
				m_ctrlTuneEndButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_END_TRUE];
				m_ctrlTuneEndLabel.Enabled = false;
			}

			if (IsPlayerLoaded() && (LinkPosition >= 0.0) && IsSynchronized()) {
				m_ctrlTuneLinkLabel.Enabled = (m_eTunePosition == EFenbeRixCtrlTunePositions.Link) && !m_bPlayingPresentation;
				m_ctrlTuneLinkButton.Enabled = !m_bPlayingPresentation;
				m_ctrlTuneLinkButton.Text = COCHelper.SecondsToString(LinkPosition, TimeStampPrecision);
				if (GetLinkTuned()) {
					m_ctrlTuneLinkButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_LINK_TRUE];
				}
				else {
					m_ctrlTuneLinkButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_LINK_FALSE];
				}
			}
			else {
				// Note: Alone, the valued returned by IsChecked is not reliable therefore if the button is not enabled we make sure to uncheck it..
				// Doing so simulate the inactive state that the button and image are supposed to represent.
				m_ctrlTuneLinkButton.Checked = false;
				m_ctrlTuneLinkButton.Enabled = false;
				m_ctrlTuneLinkButton.Text = "00:00:00";
				m_ctrlTuneLinkButton.Appearance.Image = m_ctrlImages.Images[IMAGE_INDEX_TUNE_LINK_TRUE];
				m_ctrlTuneLinkLabel.Enabled = false;
			}

			// Update the main label;
			OnPlayerPositionChanged();

			return true;
		}

		/// <summary>
		/// When the control is embedded in the Designation window, this method
		/// receives the new PlayerPosition from the video control.
		/// </summary>
		protected bool UpdatePlayerPosition() {
			CFenbeRixCtrlArgs e = null;
			bool bHandled = false;

			try {
				// Create the argument block
				e = new CFenbeRixCtrlArgs();
				e.EventId = EFenbeRixCtrlEvents.QueryPlayerPosition;

				// Fire the event
				FireFenbeRixCtrlEvent(e);

				// If handled, record the change
				if (e.QueryHandled) {
					PlayerPosition = e.Position;
					OnPlayerPositionChanged();
					bHandled = true;
				}
			}
			catch {
			}

			return bHandled;
		}

		/// <summary>
		/// Query PlayerState.
		/// </summary>
		protected EFenbeRixCtrlStates GetPlayerState() {
			EFenbeRixCtrlStates playerState = EFenbeRixCtrlStates.Invalid;
			CFenbeRixCtrlArgs e = null;

			try {
				e = new CFenbeRixCtrlArgs();
				e.EventId = EFenbeRixCtrlEvents.QueryPlayerState;
				FireFenbeRixCtrlEvent(e);
				if (e.QueryHandled) {
					playerState = e.State;
				}
			}
			catch {
			}
			return playerState;
		}

		private bool GetStartTuned() {
			return (m_xmlDesignation != null) && (m_xmlDesignation.StartTuned);
		}

		private bool GetEndTuned() {
			return (m_xmlDesignation != null) && (m_xmlDesignation.StopTuned);
		}

		private bool GetLinkTuned() {
			return (m_xmlLink != null) && (m_xmlLink.IsTuned);
		}

		/// <summary>
		/// SetCheckStates sets the state of the radio buttons according to
		/// the supplied mode.
		/// </summary>
		/// <param name="ePosition">Tune position whose button is checked.</param>
		private void SetCheckStates(EFenbeRixCtrlTunePositions ePosition) {
			// The Infragistics check editor may send a click event when the value of the buttons changes.
			// In turn, this triggers RefreshAll() which unchecks all the buttons.
			if (ePosition == EFenbeRixCtrlTunePositions.Start) {
				m_ctrlTuneStartButton.Checked = true;
			}
			else {
				m_ctrlTuneStartButton.Checked = false;
			}
			m_ctrlTuneEndButton.Checked = (ePosition == EFenbeRixCtrlTunePositions.End);
			m_ctrlTuneLinkButton.Checked = (ePosition == EFenbeRixCtrlTunePositions.Link);
		}

		#region Public Properties

		public EFenbeRixCtrlTunePositions TunePosition {
			get {
				return m_eTunePosition;
			}
			set {
				SetTunePosition(value);
			}
		}

		/// <summary>
		/// When the control is embedded in a custom panel, this member
		/// serves as the current playback position in seconds,
		/// </summary>
		public double PlayerPosition {
			get {
				return m_dPosition;
			}
			set {
				m_dPosition = value;
			}
		}

		public double PrerollTime {
			get {
				return m_dPrerollTime;
			}
			set {
				m_dPrerollTime = value;
			}
		}

		/// <summary>
		/// This value controls the number of digits after the decimal place
		/// that are displayed in the formatted time string.  For thirtieths
		/// of a second, this value should be two; for milleseconds, it should
		/// be three.
		/// </summary>
		public int TimeStampPrecision {
			get {
				return m_iTimeStampPrecision;
			}
			set {
				m_iTimeStampPrecision = value;
			}
		}
		#endregion
	}
}
