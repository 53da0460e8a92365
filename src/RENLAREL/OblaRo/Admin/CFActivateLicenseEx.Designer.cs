namespace RENLAREL.OblaRo.Admin
{
    partial class CFActivateLicenseEx
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFActivateLicenseEx));
            this.m_ctrlOnLineActivation = new System.Windows.Forms.RadioButton();
            this.m_ctrlPhoneActivation = new System.Windows.Forms.RadioButton();
            this.m_ctrlPhoneNumber = new System.Windows.Forms.Label();
            this.m_ctrlActivate = new System.Windows.Forms.Button();
            this.m_ctrlProxySettings = new System.Windows.Forms.Button();
            this.m_ctrlClose = new System.Windows.Forms.Button();
            this.m_ctrlLicenseId = new System.Windows.Forms.TextBox();
            this.m_ctrlActivationCodeLabel = new System.Windows.Forms.Label();
            this.m_ctrlActivationCode1Label = new System.Windows.Forms.Label();
            this.m_ctrlUserCode1Label = new System.Windows.Forms.Label();
            this.m_ctrlActivationCode1 = new System.Windows.Forms.TextBox();
            this.m_ctrlHeaderImage = new System.Windows.Forms.PictureBox();
            this.m_ctrlResultMessage = new System.Windows.Forms.Label();
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlResultImage = new System.Windows.Forms.Label();
            this.m_ctrlResultBox = new System.Windows.Forms.PictureBox();
            this.m_ctrlResultBoxLabel = new System.Windows.Forms.Label();
            this.m_ctrlReleaseAll = new System.Windows.Forms.Button();
            this.resultMoreInfoLink = new System.Windows.Forms.LinkLabel();
            this.m_ctrlActivationPassword = new System.Windows.Forms.TextBox();
            this.m_ctrlActivationPasswordLabel = new System.Windows.Forms.Label();
            this.m_ctrlUserCode1 = new System.Windows.Forms.TextBox();
            this.m_ctrlUserCode2 = new System.Windows.Forms.TextBox();
            this.m_ctrlUserCode2Label = new System.Windows.Forms.Label();
            this.m_ctrlActivationCode2 = new System.Windows.Forms.TextBox();
            this.m_ctrlActivationCode2Label = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_ctrlManageLicenses = new System.Windows.Forms.Button();
            this.m_ctrlManageLicenseMessage = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_ctrlActivationPasswordNotice = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.m_ctrlOfflineOptions = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ctrlLicenseIdLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlHeaderImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlResultBox)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.m_ctrlOfflineOptions.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlOnLineActivation
            // 
            this.m_ctrlOnLineActivation.AutoSize = true;
            this.m_ctrlOnLineActivation.Location = new System.Drawing.Point(44, 79);
            this.m_ctrlOnLineActivation.Name = "m_ctrlOnLineActivation";
            this.m_ctrlOnLineActivation.Size = new System.Drawing.Size(97, 17);
            this.m_ctrlOnLineActivation.TabIndex = 0;
            this.m_ctrlOnLineActivation.TabStop = true;
            this.m_ctrlOnLineActivation.Text = "Activate Online";
            this.m_ctrlOnLineActivation.UseVisualStyleBackColor = true;
            this.m_ctrlOnLineActivation.CheckedChanged += new System.EventHandler(this.OnActivationMethodChanged);
            // 
            // m_ctrlPhoneActivation
            // 
            this.m_ctrlPhoneActivation.AutoSize = true;
            this.m_ctrlPhoneActivation.Location = new System.Drawing.Point(181, 79);
            this.m_ctrlPhoneActivation.Name = "m_ctrlPhoneActivation";
            this.m_ctrlPhoneActivation.Size = new System.Drawing.Size(118, 17);
            this.m_ctrlPhoneActivation.TabIndex = 1;
            this.m_ctrlPhoneActivation.TabStop = true;
            this.m_ctrlPhoneActivation.Text = "Activate by Phone: ";
            this.m_ctrlPhoneActivation.UseVisualStyleBackColor = true;
            // 
            // m_ctrlPhoneNumber
            // 
            this.m_ctrlPhoneNumber.AutoSize = true;
            this.m_ctrlPhoneNumber.Location = new System.Drawing.Point(305, 81);
            this.m_ctrlPhoneNumber.Name = "m_ctrlPhoneNumber";
            this.m_ctrlPhoneNumber.Size = new System.Drawing.Size(79, 13);
            this.m_ctrlPhoneNumber.TabIndex = 6;
            this.m_ctrlPhoneNumber.Text = "(000) 000-0000";
            this.m_ctrlPhoneNumber.Click += new System.EventHandler(this.m_ctrlPhoneNumber_Click);
            // 
            // m_ctrlActivate
            // 
            this.m_ctrlActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlActivate.Location = new System.Drawing.Point(262, 6);
            this.m_ctrlActivate.Name = "m_ctrlActivate";
            this.m_ctrlActivate.Size = new System.Drawing.Size(89, 23);
            this.m_ctrlActivate.TabIndex = 5;
            this.m_ctrlActivate.Text = "Activate";
            this.m_ctrlActivate.UseVisualStyleBackColor = true;
            this.m_ctrlActivate.Click += new System.EventHandler(this.OnClickActivate);
            // 
            // m_ctrlProxySettings
            // 
            this.m_ctrlProxySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlProxySettings.Location = new System.Drawing.Point(167, 6);
            this.m_ctrlProxySettings.Name = "m_ctrlProxySettings";
            this.m_ctrlProxySettings.Size = new System.Drawing.Size(89, 23);
            this.m_ctrlProxySettings.TabIndex = 6;
            this.m_ctrlProxySettings.Text = "Proxy Settings";
            this.m_ctrlProxySettings.UseVisualStyleBackColor = true;
            this.m_ctrlProxySettings.Click += new System.EventHandler(this.OnClickProxySettings);
            // 
            // m_ctrlClose
            // 
            this.m_ctrlClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlClose.Location = new System.Drawing.Point(357, 6);
            this.m_ctrlClose.Name = "m_ctrlClose";
            this.m_ctrlClose.Size = new System.Drawing.Size(82, 23);
            this.m_ctrlClose.TabIndex = 7;
            this.m_ctrlClose.Text = "Close";
            this.m_ctrlClose.UseVisualStyleBackColor = true;
            this.m_ctrlClose.Click += new System.EventHandler(this.OnClickClose);
            // 
            // m_ctrlLicenseId
            // 
            this.m_ctrlLicenseId.Location = new System.Drawing.Point(168, 119);
            this.m_ctrlLicenseId.Name = "m_ctrlLicenseId";
            this.m_ctrlLicenseId.Size = new System.Drawing.Size(271, 20);
            this.m_ctrlLicenseId.TabIndex = 3;
            this.m_ctrlLicenseId.TextChanged += new System.EventHandler(this.m_ctrlActivationCode_TextChanged);
            // 
            // m_ctrlActivationCodeLabel
            // 
            this.m_ctrlActivationCodeLabel.Location = new System.Drawing.Point(-4, 122);
            this.m_ctrlActivationCodeLabel.Name = "m_ctrlActivationCodeLabel";
            this.m_ctrlActivationCodeLabel.Size = new System.Drawing.Size(167, 22);
            this.m_ctrlActivationCodeLabel.TabIndex = 11;
            this.m_ctrlActivationCodeLabel.Text = "License ID / Activation Code:";
            this.m_ctrlActivationCodeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_ctrlActivationCode1Label
            // 
            this.m_ctrlActivationCode1Label.Location = new System.Drawing.Point(253, 5);
            this.m_ctrlActivationCode1Label.Name = "m_ctrlActivationCode1Label";
            this.m_ctrlActivationCode1Label.Size = new System.Drawing.Size(100, 23);
            this.m_ctrlActivationCode1Label.TabIndex = 13;
            this.m_ctrlActivationCode1Label.Text = "Activation Code 1:";
            this.m_ctrlActivationCode1Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_ctrlUserCode1Label
            // 
            this.m_ctrlUserCode1Label.Location = new System.Drawing.Point(85, 5);
            this.m_ctrlUserCode1Label.Name = "m_ctrlUserCode1Label";
            this.m_ctrlUserCode1Label.Size = new System.Drawing.Size(76, 23);
            this.m_ctrlUserCode1Label.TabIndex = 15;
            this.m_ctrlUserCode1Label.Text = "User Code 1:";
            this.m_ctrlUserCode1Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_ctrlActivationCode1
            // 
            this.m_ctrlActivationCode1.Location = new System.Drawing.Point(359, 3);
            this.m_ctrlActivationCode1.Name = "m_ctrlActivationCode1";
            this.m_ctrlActivationCode1.Size = new System.Drawing.Size(81, 20);
            this.m_ctrlActivationCode1.TabIndex = 4;
            // 
            // m_ctrlHeaderImage
            // 
            this.m_ctrlHeaderImage.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_ctrlHeaderImage.BackgroundImage = global::RENLAREL.OblaRo.Admin.Properties.Resources.Registration_Screen_Logo;
            this.m_ctrlHeaderImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_ctrlHeaderImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ctrlHeaderImage.Location = new System.Drawing.Point(-2, -2);
            this.m_ctrlHeaderImage.Margin = new System.Windows.Forms.Padding(0);
            this.m_ctrlHeaderImage.Name = "m_ctrlHeaderImage";
            this.m_ctrlHeaderImage.Size = new System.Drawing.Size(471, 64);
            this.m_ctrlHeaderImage.TabIndex = 16;
            this.m_ctrlHeaderImage.TabStop = false;
            // 
            // m_ctrlResultMessage
            // 
            this.m_ctrlResultMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlResultMessage.Location = new System.Drawing.Point(93, 54);
            this.m_ctrlResultMessage.Name = "m_ctrlResultMessage";
            this.m_ctrlResultMessage.Size = new System.Drawing.Size(326, 64);
            this.m_ctrlResultMessage.TabIndex = 17;
            this.m_ctrlResultMessage.Text = "Result Message Here";
            this.m_ctrlResultMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "green_check_48.png");
            this.m_ctrlImages.Images.SetKeyName(1, "red_x_48.png");
            // 
            // m_ctrlResultImage
            // 
            this.m_ctrlResultImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlResultImage.ImageIndex = 1;
            this.m_ctrlResultImage.ImageList = this.m_ctrlImages;
            this.m_ctrlResultImage.Location = new System.Drawing.Point(25, 68);
            this.m_ctrlResultImage.Name = "m_ctrlResultImage";
            this.m_ctrlResultImage.Size = new System.Drawing.Size(48, 48);
            this.m_ctrlResultImage.TabIndex = 18;
            // 
            // m_ctrlResultBox
            // 
            this.m_ctrlResultBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlResultBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ctrlResultBox.Location = new System.Drawing.Point(17, 45);
            this.m_ctrlResultBox.Name = "m_ctrlResultBox";
            this.m_ctrlResultBox.Size = new System.Drawing.Size(434, 93);
            this.m_ctrlResultBox.TabIndex = 21;
            this.m_ctrlResultBox.TabStop = false;
            // 
            // m_ctrlResultBoxLabel
            // 
            this.m_ctrlResultBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlResultBoxLabel.AutoSize = true;
            this.m_ctrlResultBoxLabel.Location = new System.Drawing.Point(27, 38);
            this.m_ctrlResultBoxLabel.Name = "m_ctrlResultBoxLabel";
            this.m_ctrlResultBoxLabel.Size = new System.Drawing.Size(37, 13);
            this.m_ctrlResultBoxLabel.TabIndex = 22;
            this.m_ctrlResultBoxLabel.Text = "Result";
            // 
            // m_ctrlReleaseAll
            // 
            this.m_ctrlReleaseAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlReleaseAll.Location = new System.Drawing.Point(17, 179);
            this.m_ctrlReleaseAll.Name = "m_ctrlReleaseAll";
            this.m_ctrlReleaseAll.Size = new System.Drawing.Size(107, 23);
            this.m_ctrlReleaseAll.TabIndex = 23;
            this.m_ctrlReleaseAll.Text = "Release Licenses";
            this.m_ctrlReleaseAll.UseVisualStyleBackColor = true;
            this.m_ctrlReleaseAll.Click += new System.EventHandler(this.OnClickReleaseAll);
            // 
            // resultMoreInfoLink
            // 
            this.resultMoreInfoLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.resultMoreInfoLink.Location = new System.Drawing.Point(393, 118);
            this.resultMoreInfoLink.Name = "resultMoreInfoLink";
            this.resultMoreInfoLink.Size = new System.Drawing.Size(46, 17);
            this.resultMoreInfoLink.TabIndex = 25;
            this.resultMoreInfoLink.TabStop = true;
            this.resultMoreInfoLink.Text = "More...";
            this.resultMoreInfoLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.resultMoreInfoLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.resultMoreInfoLink_LinkClicked);
            // 
            // m_ctrlActivationPassword
            // 
            this.m_ctrlActivationPassword.Location = new System.Drawing.Point(168, 146);
            this.m_ctrlActivationPassword.Name = "m_ctrlActivationPassword";
            this.m_ctrlActivationPassword.PasswordChar = '\u2022';
            this.m_ctrlActivationPassword.Size = new System.Drawing.Size(271, 20);
            this.m_ctrlActivationPassword.TabIndex = 26;
            this.m_ctrlActivationPassword.TextChanged += new System.EventHandler(this.m_ctrlActivationPassword_TextChanged);
            this.m_ctrlActivationPassword.Enter += new System.EventHandler(this.m_ctrlActivationPassword_Enter);
            this.m_ctrlActivationPassword.Leave += new System.EventHandler(this.m_ctrlActivationPassword_Leave);
            // 
            // m_ctrlActivationPasswordLabel
            // 
            this.m_ctrlActivationPasswordLabel.Location = new System.Drawing.Point(-2, 148);
            this.m_ctrlActivationPasswordLabel.Name = "m_ctrlActivationPasswordLabel";
            this.m_ctrlActivationPasswordLabel.Size = new System.Drawing.Size(165, 22);
            this.m_ctrlActivationPasswordLabel.TabIndex = 27;
            this.m_ctrlActivationPasswordLabel.Text = "Activation Password:";
            this.m_ctrlActivationPasswordLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_ctrlUserCode1
            // 
            this.m_ctrlUserCode1.Location = new System.Drawing.Point(168, 3);
            this.m_ctrlUserCode1.Name = "m_ctrlUserCode1";
            this.m_ctrlUserCode1.ReadOnly = true;
            this.m_ctrlUserCode1.Size = new System.Drawing.Size(81, 20);
            this.m_ctrlUserCode1.TabIndex = 29;
            // 
            // m_ctrlUserCode2
            // 
            this.m_ctrlUserCode2.Location = new System.Drawing.Point(168, 30);
            this.m_ctrlUserCode2.Name = "m_ctrlUserCode2";
            this.m_ctrlUserCode2.ReadOnly = true;
            this.m_ctrlUserCode2.Size = new System.Drawing.Size(81, 20);
            this.m_ctrlUserCode2.TabIndex = 33;
            // 
            // m_ctrlUserCode2Label
            // 
            this.m_ctrlUserCode2Label.Location = new System.Drawing.Point(85, 32);
            this.m_ctrlUserCode2Label.Name = "m_ctrlUserCode2Label";
            this.m_ctrlUserCode2Label.Size = new System.Drawing.Size(76, 23);
            this.m_ctrlUserCode2Label.TabIndex = 32;
            this.m_ctrlUserCode2Label.Text = "User Code 2:";
            this.m_ctrlUserCode2Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_ctrlActivationCode2
            // 
            this.m_ctrlActivationCode2.Location = new System.Drawing.Point(359, 30);
            this.m_ctrlActivationCode2.Name = "m_ctrlActivationCode2";
            this.m_ctrlActivationCode2.Size = new System.Drawing.Size(81, 20);
            this.m_ctrlActivationCode2.TabIndex = 30;
            // 
            // m_ctrlActivationCode2Label
            // 
            this.m_ctrlActivationCode2Label.Location = new System.Drawing.Point(253, 31);
            this.m_ctrlActivationCode2Label.Name = "m_ctrlActivationCode2Label";
            this.m_ctrlActivationCode2Label.Size = new System.Drawing.Size(100, 23);
            this.m_ctrlActivationCode2Label.TabIndex = 31;
            this.m_ctrlActivationCode2Label.Text = "Activation Code 2:";
            this.m_ctrlActivationCode2Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // m_ctrlManageLicenses
            // 
            this.m_ctrlManageLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlManageLicenses.Location = new System.Drawing.Point(17, 149);
            this.m_ctrlManageLicenses.Name = "m_ctrlManageLicenses";
            this.m_ctrlManageLicenses.Size = new System.Drawing.Size(107, 23);
            this.m_ctrlManageLicenses.TabIndex = 36;
            this.m_ctrlManageLicenses.Text = "Manage License";
            this.m_ctrlManageLicenses.UseVisualStyleBackColor = true;
            this.m_ctrlManageLicenses.Click += new System.EventHandler(this.m_ctrlManageLicenses_Click);
            // 
            // m_ctrlManageLicenseMessage
            // 
            this.m_ctrlManageLicenseMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlManageLicenseMessage.Location = new System.Drawing.Point(129, 149);
            this.m_ctrlManageLicenseMessage.Name = "m_ctrlManageLicenseMessage";
            this.m_ctrlManageLicenseMessage.Size = new System.Drawing.Size(328, 59);
            this.m_ctrlManageLicenseMessage.TabIndex = 37;
            this.m_ctrlManageLicenseMessage.Text = "If you are unable to activate your license, click Manage License to open the license portal in a web browser. There you can view and deactivate licenses on other computers if necessary.";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(444, 102);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanel1.TabIndex = 38;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_ctrlLicenseIdLabel);
            this.panel1.Controls.Add(this.m_ctrlActivationPasswordNotice);
            this.panel1.Controls.Add(this.m_ctrlHeaderImage);
            this.panel1.Controls.Add(this.m_ctrlActivationPassword);
            this.panel1.Controls.Add(this.m_ctrlLicenseId);
            this.panel1.Controls.Add(this.m_ctrlActivationCodeLabel);
            this.panel1.Controls.Add(this.m_ctrlPhoneActivation);
            this.panel1.Controls.Add(this.m_ctrlOnLineActivation);
            this.panel1.Controls.Add(this.m_ctrlActivationPasswordLabel);
            this.panel1.Controls.Add(this.m_ctrlPhoneNumber);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Location = new System.Drawing.Point(2, 2);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(467, 174);
            this.panel1.TabIndex = 39;
            // 
            // m_ctrlActivationPasswordNotice
            // 
            this.m_ctrlActivationPasswordNotice.AutoSize = true;
            this.m_ctrlActivationPasswordNotice.BackColor = System.Drawing.SystemColors.Window;
            this.m_ctrlActivationPasswordNotice.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_ctrlActivationPasswordNotice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctrlActivationPasswordNotice.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.m_ctrlActivationPasswordNotice.Location = new System.Drawing.Point(172, 148);
            this.m_ctrlActivationPasswordNotice.Name = "m_ctrlActivationPasswordNotice";
            this.m_ctrlActivationPasswordNotice.Size = new System.Drawing.Size(103, 13);
            this.m_ctrlActivationPasswordNotice.TabIndex = 28;
            this.m_ctrlActivationPasswordNotice.Text = "(leave blank if none)";
            this.m_ctrlActivationPasswordNotice.Click += new System.EventHandler(this.m_ctrlActivationPasswordNotice_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(31, 72);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(126, 32);
            this.pictureBox1.TabIndex = 29;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Location = new System.Drawing.Point(168, 72);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(271, 32);
            this.pictureBox2.TabIndex = 30;
            this.pictureBox2.TabStop = false;
            // 
            // m_ctrlOfflineOptions
            // 
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlActivationCode1);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlActivationCode1Label);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlUserCode1Label);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlUserCode1);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlUserCode2);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlActivationCode2Label);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlUserCode2Label);
            this.m_ctrlOfflineOptions.Controls.Add(this.m_ctrlActivationCode2);
            this.m_ctrlOfflineOptions.Location = new System.Drawing.Point(2, 180);
            this.m_ctrlOfflineOptions.Margin = new System.Windows.Forms.Padding(2);
            this.m_ctrlOfflineOptions.Name = "m_ctrlOfflineOptions";
            this.m_ctrlOfflineOptions.Size = new System.Drawing.Size(467, 58);
            this.m_ctrlOfflineOptions.TabIndex = 39;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_ctrlClose);
            this.panel3.Controls.Add(this.m_ctrlActivate);
            this.panel3.Controls.Add(this.m_ctrlManageLicenseMessage);
            this.panel3.Controls.Add(this.m_ctrlProxySettings);
            this.panel3.Controls.Add(this.m_ctrlManageLicenses);
            this.panel3.Controls.Add(this.resultMoreInfoLink);
            this.panel3.Controls.Add(this.m_ctrlResultBoxLabel);
            this.panel3.Controls.Add(this.m_ctrlResultImage);
            this.panel3.Controls.Add(this.m_ctrlReleaseAll);
            this.panel3.Controls.Add(this.m_ctrlResultMessage);
            this.panel3.Controls.Add(this.m_ctrlResultBox);
            this.panel3.Location = new System.Drawing.Point(2, 242);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(467, 217);
            this.panel3.TabIndex = 39;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Controls.Add(this.m_ctrlOfflineOptions);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(471, 461);
            this.flowLayoutPanel1.TabIndex = 40;
            // 
            // m_ctrlLicenseIdLabel
            // 
            this.m_ctrlLicenseIdLabel.Location = new System.Drawing.Point(-6, 122);
            this.m_ctrlLicenseIdLabel.Name = "m_ctrlLicenseIdLabel";
            this.m_ctrlLicenseIdLabel.Size = new System.Drawing.Size(167, 22);
            this.m_ctrlLicenseIdLabel.TabIndex = 31;
            this.m_ctrlLicenseIdLabel.Text = "License ID:";
            this.m_ctrlLicenseIdLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CFActivateLicenseEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(521, 458);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CFActivateLicenseEx";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  ";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CFActivateLicenseEx_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlHeaderImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlResultBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.m_ctrlOfflineOptions.ResumeLayout(false);
            this.m_ctrlOfflineOptions.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton m_ctrlOnLineActivation;
        private System.Windows.Forms.RadioButton m_ctrlPhoneActivation;
        private System.Windows.Forms.Label m_ctrlPhoneNumber;
        private System.Windows.Forms.Button m_ctrlActivate;
        private System.Windows.Forms.Button m_ctrlProxySettings;
        private System.Windows.Forms.Button m_ctrlClose;
        private System.Windows.Forms.TextBox m_ctrlLicenseId;
        private System.Windows.Forms.Label m_ctrlActivationCodeLabel;
        private System.Windows.Forms.Label m_ctrlActivationCode1Label;
        private System.Windows.Forms.Label m_ctrlUserCode1Label;
        private System.Windows.Forms.TextBox m_ctrlActivationCode1;
        private System.Windows.Forms.PictureBox m_ctrlHeaderImage;
        private System.Windows.Forms.Label m_ctrlResultMessage;
        private System.Windows.Forms.ImageList m_ctrlImages;
        private System.Windows.Forms.Label m_ctrlResultImage;
        private System.Windows.Forms.PictureBox m_ctrlResultBox;
        private System.Windows.Forms.Label m_ctrlResultBoxLabel;
        private System.Windows.Forms.Button m_ctrlReleaseAll;
        private System.Windows.Forms.LinkLabel resultMoreInfoLink;
        private System.Windows.Forms.TextBox m_ctrlActivationPassword;
        private System.Windows.Forms.Label m_ctrlActivationPasswordLabel;
        private System.Windows.Forms.TextBox m_ctrlUserCode1;
        private System.Windows.Forms.TextBox m_ctrlUserCode2;
        private System.Windows.Forms.Label m_ctrlUserCode2Label;
        private System.Windows.Forms.TextBox m_ctrlActivationCode2;
        private System.Windows.Forms.Label m_ctrlActivationCode2Label;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Button m_ctrlManageLicenses;
        private System.Windows.Forms.Label m_ctrlManageLicenseMessage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel m_ctrlOfflineOptions;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label m_ctrlActivationPasswordNotice;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label m_ctrlLicenseIdLabel;
    }
}
