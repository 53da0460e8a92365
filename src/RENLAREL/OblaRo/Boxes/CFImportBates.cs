/*
 * Presents the import options held in a caller-supplied COCImportSettings object and writes the
 * user's choices back into that same object. On load the delimiter list is filled from the
 * EOCImportDelimiters enum, then Exchange(false) copies the settings into the controls. If either
 * step fails, OK and the delimiter controls are disabled, so Cancel is the only way out. OK calls
 * Exchange(true) to copy the controls back before closing. Cancel never writes anything, so the
 * settings object keeps its earlier values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFImportBates : CFOCBase
	{
		#region Constants

		/// <summary>
		/// These index the three messages FillFormatter appends after the base messages, in this
		/// same order, so any change to those strings must keep these values in step.
		/// </summary>
		protected const	int		EF_FILL_DELIMITERS_EX	=	8;
		protected const	int		EF_SET_DELIMITER_EX		=	9;
		protected const	int		EF_EXCHANGE_EX			=	10;

		#endregion

		#region Data Members

		private System.ComponentModel.IContainer		components;

		#endregion

		#region Controls

		private System.Windows.Forms.Button				m_ctrlCancel;
		private System.Windows.Forms.Button				m_ctrlOk;
		private System.Windows.Forms.ComboBox			m_ctrlDelimiters;
		private System.Windows.Forms.Label				m_ctrlDelimiterLabel;
		private System.Windows.Forms.TextBox			m_ctrlCommentCharacters;
		private System.Windows.Forms.Label				m_ctrlCommentCharactersLabel;
		private System.Windows.Forms.GroupBox m_ctrlOptionsGroup;
		private CheckBox skipExistingBatesCheck;
		private CheckBox assignSubsequentBatesCheck;
		private CheckBox warnOnDupesCheck;

		#endregion

		#region Constructors

		public CFImportBates() : base()
		{
			InitializeComponent();
		}

		#endregion

		#region Protected Members

		protected override void FillFormatter()
		{
			for ( ; ; )
			{
				if ( (null == m_errFormatter) )
					break;

				if ( (null == m_errFormatter.FormatStrings) )
					break;

				base.FillFormatter();

				m_errFormatter.FormatStrings.Add( "Exception raised while attempting to fill the delimiters." );
				m_errFormatter.FormatStrings.Add( "Exception raised while attempting to set the delimiter." );
				m_errFormatter.FormatStrings.Add( "Exception raised while attempting to exchange the values: SetValues = %1" );

				break;
			}

			return;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// The loop body runs at most once: bRes becomes true only when the body finishes without a
		/// break, so a failure in either step leaves it false.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			bool	bRes	=	false;

			for ( ; bRes == false ; bRes = true )
			{
				if ( ( ! FillDelimiters() ) )
					 break;

				// Exchange throws, reports and returns false when ImportSettings is still null, so
				// the caller must set that property before showing the form.
				if ( ( ! Exchange( false ) ) )
					break;
			}

			if ( ! bRes )
			{
				m_ctrlOk.Enabled					=	false;
				m_ctrlDelimiters.Enabled			=	false;
				m_ctrlDelimiterLabel.Enabled		=	false;
				m_ctrlCommentCharacters.Enabled		=	false;
				m_ctrlCommentCharactersLabel.Enabled=	false;
			}

			base.OnLoad( e );
		}

		/// <summary>
		/// Items are the boxed enum values, so the combo shows and matches each value's name.
		/// EODL_NONE_EX is left out of the list, which means it can never be selected.
		/// </summary>
		private bool FillDelimiters()
		{
			bool	bRet		=	false;

			try
			{
				Array	theDelimiters	=	System.Enum.GetValues( ( typeof( EOCImportDelimiters ) ) );

				foreach ( EOCImportDelimiters eDelimiter in theDelimiters )
				{
					if ( eDelimiter != EOCImportDelimiters.Expression )
						m_ctrlDelimiters.Items.Add( eDelimiter );
				}

				bRet = true;
			}
			catch ( Exception err )
			{
				m_sysEventTrigger.FireError( (object) this, "FillDelimiters", m_errFormatter.Message( EF_FILL_DELIMITERS_EX ), err );
			}

			return bRet;
		}

		private bool SetDelimiter( EOCImportDelimiters eDelimiter )
		{
			bool	bRet		=	false;
			int		nIndex		=	0;

			for ( ; ; )
			{
				if ( m_ctrlDelimiters.Items == null )
					break;

				if ( m_ctrlDelimiters.Items.Count == 0 )
					break;

				try
				{
					// The match is on display text, which is the enum name. A value missing from
					// the list, such as EODL_NONE_EX, falls back to index 0, the first listed
					// delimiter.
					if ( ( nIndex = m_ctrlDelimiters.FindStringExact( eDelimiter.ToString() ) ) < 0 )
						nIndex = 0;

					m_ctrlDelimiters.SelectedIndex	=	nIndex;
					
					bRet							=	true;
				}
				catch ( Exception err )
				{
					m_sysEventTrigger.FireError( (object) this, "SetDelimiter", m_errFormatter.Message( EF_SET_DELIMITER_EX ), err );
				}
				
				break;
			}

			return bRet;
		}

		private EOCImportDelimiters GetDelimiter()
		{
			// Returns the enum value 0 when the list is empty, nothing is selected, or the cast
			// fails.
			EOCImportDelimiters eDelimiter = ( 0 );

			for ( ; ; )
			{
				if ( m_ctrlDelimiters.Items == null )
					break;

				if ( m_ctrlDelimiters.Items.Count == 0 )
					break;

				try
				{
					if ( null != m_ctrlDelimiters.SelectedItem )
					{
						eDelimiter = (EOCImportDelimiters) m_ctrlDelimiters.SelectedItem;
					}
				}
				catch
				{
				}

				break;
			}

			return eDelimiter;
		}

		/// <summary>
		/// true copies the controls into ImportSettings; false copies ImportSettings into the
		/// controls. Any exception is reported with bSetMembers as the %1 argument, and the method
		/// returns false.
		/// </summary>
		private bool Exchange( bool bSetMembers )
		{
			bool	bRet		=	false;

			try
			{
				if ( bSetMembers )
				{
					ImportSettings.CommentChars		=	this.m_ctrlCommentCharacters.Text;
					
					ImportSettings.Delimiter		=	GetDelimiter();

					ImportSettings.AssignBatesToEnd = assignSubsequentBatesCheck.Checked;

					ImportSettings.SkipExistingBates = skipExistingBatesCheck.Checked;

					ImportSettings.WarnOnDupeBates = warnOnDupesCheck.Checked;

				}
				else
				{
					m_ctrlCommentCharacters.Text	=	ImportSettings.CommentChars;
					SetDelimiter( ImportSettings.Delimiter );
					assignSubsequentBatesCheck.Checked = ImportSettings.AssignBatesToEnd;
					skipExistingBatesCheck.Checked = ImportSettings.SkipExistingBates;
					warnOnDupesCheck.Checked = ImportSettings.WarnOnDupeBates;
				}

				bRet								=	true;
			}
			catch ( Exception err )
			{
				m_sysEventTrigger.FireError( (object) this, "Exchange", m_errFormatter.Message( EF_EXCHANGE_EX, (object) bSetMembers ), err );
			}

			return bRet;
		}

		#endregion
		#region Windows Forms Methods

		private void InitializeComponent()
		{
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlDelimiters = new System.Windows.Forms.ComboBox();
			this.m_ctrlDelimiterLabel = new System.Windows.Forms.Label();
			this.m_ctrlCommentCharacters = new System.Windows.Forms.TextBox();
			this.m_ctrlCommentCharactersLabel = new System.Windows.Forms.Label();
			this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
			this.skipExistingBatesCheck = new System.Windows.Forms.CheckBox();
			this.assignSubsequentBatesCheck = new System.Windows.Forms.CheckBox();
			this.warnOnDupesCheck = new System.Windows.Forms.CheckBox();
			this.m_ctrlOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlCancel.Location = new System.Drawing.Point(194, 165);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 1;
			this.m_ctrlCancel.Text = "  &Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlOk.Location = new System.Drawing.Point(109, 165);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 0;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlDelimiters
			// 
			this.m_ctrlDelimiters.Location = new System.Drawing.Point(81, 23);
			this.m_ctrlDelimiters.Name = "m_ctrlDelimiters";
			this.m_ctrlDelimiters.Size = new System.Drawing.Size(105, 21);
			this.m_ctrlDelimiters.TabIndex = 0;
			// 
			// m_ctrlDelimiterLabel
			// 
			this.m_ctrlDelimiterLabel.Location = new System.Drawing.Point(16, 26);
			this.m_ctrlDelimiterLabel.Name = "m_ctrlDelimiterLabel";
			this.m_ctrlDelimiterLabel.Size = new System.Drawing.Size(59, 16);
			this.m_ctrlDelimiterLabel.TabIndex = 12;
			this.m_ctrlDelimiterLabel.Text = "Delimiter";
			// 
			// m_ctrlCommentCharacters
			//
			this.m_ctrlCommentCharacters.Location = new System.Drawing.Point(66, 171);
			this.m_ctrlCommentCharacters.Name = "m_ctrlCommentCharacters";
			this.m_ctrlCommentCharacters.Size = new System.Drawing.Size(37, 20);
			this.m_ctrlCommentCharacters.TabIndex = 0;
			this.m_ctrlCommentCharacters.Visible = false;
			// 
			// m_ctrlCommentCharactersLabel
			// 
			this.m_ctrlCommentCharactersLabel.Location = new System.Drawing.Point(0, 171);
			this.m_ctrlCommentCharactersLabel.Name = "m_ctrlCommentCharactersLabel";
			this.m_ctrlCommentCharactersLabel.Size = new System.Drawing.Size(50, 20);
			this.m_ctrlCommentCharactersLabel.TabIndex = 14;
			this.m_ctrlCommentCharactersLabel.Text = "Comment lines start with:";
			this.m_ctrlCommentCharactersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlCommentCharactersLabel.Visible = false;
			// 
			// m_ctrlOptionsGroup
			// 
			this.m_ctrlOptionsGroup.Controls.Add(this.warnOnDupesCheck);
			this.m_ctrlOptionsGroup.Controls.Add(this.skipExistingBatesCheck);
			this.m_ctrlOptionsGroup.Controls.Add(this.assignSubsequentBatesCheck);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDelimiterLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDelimiters);
			this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(15, 12);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(261, 137);
			this.m_ctrlOptionsGroup.TabIndex = 1;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			// 
			// skipExistingBatesCheck
			// 
			this.skipExistingBatesCheck.AutoSize = true;
			this.skipExistingBatesCheck.Location = new System.Drawing.Point(19, 87);
			this.skipExistingBatesCheck.Name = "skipExistingBatesCheck";
			this.skipExistingBatesCheck.Size = new System.Drawing.Size(161, 17);
			this.skipExistingBatesCheck.TabIndex = 14;
			this.skipExistingBatesCheck.Text = "Skip Existing Bates Numbers";
			this.skipExistingBatesCheck.UseVisualStyleBackColor = true;
			// 
			// assignSubsequentBatesCheck
			// 
			this.assignSubsequentBatesCheck.AutoSize = true;
			this.assignSubsequentBatesCheck.Location = new System.Drawing.Point(19, 64);
			this.assignSubsequentBatesCheck.Name = "assignSubsequentBatesCheck";
			this.assignSubsequentBatesCheck.Size = new System.Drawing.Size(215, 17);
			this.assignSubsequentBatesCheck.TabIndex = 13;
			this.assignSubsequentBatesCheck.Text = "Assign Bates on All Subsequent Exhibits";
			this.assignSubsequentBatesCheck.UseVisualStyleBackColor = true;
			this.assignSubsequentBatesCheck.CheckedChanged += new System.EventHandler(this.assignSubsequentBatesCheck_CheckedChanged);
			// 
			// warnOnDupesCheck
			// 
			this.warnOnDupesCheck.AutoSize = true;
			this.warnOnDupesCheck.Location = new System.Drawing.Point(19, 110);
			this.warnOnDupesCheck.Name = "warnOnDupesCheck";
			this.warnOnDupesCheck.Size = new System.Drawing.Size(184, 17);
			this.warnOnDupesCheck.TabIndex = 15;
			this.warnOnDupesCheck.Text = "Warn on Duplicate Bates (slower)";
			this.warnOnDupesCheck.UseVisualStyleBackColor = true;
			// 
			// CFImportBates
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 202);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlOptionsGroup);
			this.Controls.Add(this.m_ctrlCommentCharacters);
			this.Controls.Add(this.m_ctrlCommentCharactersLabel);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFImportBates";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " Import Bates Numbers";
			this.m_ctrlOptionsGroup.ResumeLayout(false);
			this.m_ctrlOptionsGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Events

		private void OnClickOk( object sender, System.EventArgs e)
		{			
			// Writes into the shared ImportSettings object, so the caller reads the results from
			// the instance it passed in.
			Exchange( true );
			DialogResult = DialogResult.OK;
			Close();
		}
		
		private void OnClickCancel( object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}


		#endregion
		#region Properties

		public EOCImportFormats ImportFormat
		{
			get { return m_importFormat;	}
			set { m_importFormat	= value;	}
		}

		public COCImportSettings ImportSettings
		{
			get { return m_importSettings;	}
			set { m_importSettings	= value;	}
		}

		#endregion
		#region Members

		EOCImportFormats	m_importFormat	=	EOCImportFormats.AsciiBates;
		COCImportSettings	m_importSettings = null;
		private void assignSubsequentBatesCheck_CheckedChanged( object sender, EventArgs e )
		{

		}

		#endregion





	}

}
