/*
 * Import options for a names file: the delimiter that separates the fields of a line and the
 * characters that start a comment line. The caller sets ImportFormat and ImportSettings before
 * showing the form. On load the delimiter list is filled from EOCImportDelimiters and
 * Exchange(false) copies the settings into the controls; OK copies them back with Exchange(true)
 * and closes. Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// Edits the delimiter and comment characters of a caller-owned COCImportSettings in place.
	/// OnLoad fills the delimiter list with the boxed EOCImportDelimiters values except Expression.
	/// It then copies the settings into the controls and enables OK only when both steps succeed.
	/// OK writes the controls back into the same object, and the caller reads the results from it.
	/// ImportFormat is only stored and returned here.
	/// </summary>
	public class CFImportNames : CFOCBase
	{
		/// <summary>
		/// Indices of the two messages FillFormatter appends after the base strings, in this order.
		/// </summary>
		protected const	int		EF_FILL_DELIMITERS_EX	=	8;
		protected const	int		EF_EXCHANGE_EX			=	9;

		private System.Windows.Forms.Button				m_ctrlCancel;
		private System.Windows.Forms.Button				m_ctrlOk;
		private System.Windows.Forms.GroupBox			m_ctrlOptionsGroup;
		private System.Windows.Forms.ComboBox			m_ctrlDelimiters;
		private System.Windows.Forms.Label				m_ctrlDelimiterLabel;
		private System.Windows.Forms.TextBox			m_ctrlCommentCharacters;
		private System.Windows.Forms.Label				m_ctrlCommentCharactersLabel;

		private EOCImportFormats	m_importFormat		=	EOCImportFormats.AsciiNames;
		private COCImportSettings	m_importSettings	=	null;

		public CFImportNames() : base()
		{
			InitializeComponent();
		}

		protected override void FillFormatter()
		{
			if ( (null == m_errFormatter) || (null == m_errFormatter.FormatStrings) )
				return;

			base.FillFormatter();

			m_errFormatter.FormatStrings.Add( "Exception raised while attempting to fill the delimiters." );
			m_errFormatter.FormatStrings.Add( "Exception raised while attempting to exchange the values: SetValues = %1" );
		}

		protected override void OnLoad( EventArgs e )
		{
			// Because && short-circuits, Exchange is skipped when FillDelimiters fails; either
			// failure disables OK and leaves Cancel.
			m_ctrlOk.Enabled = FillDelimiters() && Exchange( false );

			base.OnLoad( e );
		}

		/// <summary>
		/// The items are boxed enum values, so SelectedItem casts straight back to
		/// EOCImportDelimiters in Exchange.
		/// </summary>
		private bool FillDelimiters()
		{
			bool	bRet		=	false;

			try
			{
				// Expression needs a pattern this form does not ask for, so it is left out.
				foreach ( EOCImportDelimiters eDelimiter in System.Enum.GetValues( typeof( EOCImportDelimiters ) ) )
					if ( eDelimiter != EOCImportDelimiters.Expression )
						m_ctrlDelimiters.Items.Add( eDelimiter );

				bRet = true;
			}
			catch ( Exception err )
			{
				m_sysEventTrigger.FireError( this, "FillDelimiters", m_errFormatter.Message( EF_FILL_DELIMITERS_EX ), err );
			}

			return bRet;
		}

		private bool Exchange( bool bSetMembers )
		{
			bool	bRet		=	false;

			try
			{
				if ( bSetMembers )
				{
					m_importSettings.CommentChars	=	m_ctrlCommentCharacters.Text;
					// With nothing selected, the stored Delimiter is kept instead of being
					// overwritten.
					if ( null != m_ctrlDelimiters.SelectedItem )
						m_importSettings.Delimiter	=	(EOCImportDelimiters) m_ctrlDelimiters.SelectedItem;
				}
				else
				{
					m_ctrlCommentCharacters.Text	=	m_importSettings.CommentChars;
					// Boxed enum values compare equal by value, so the list item holding the
					// stored delimiter becomes selected.
					m_ctrlDelimiters.SelectedItem	=	m_importSettings.Delimiter;
				}

				bRet = true;
			}
			catch ( Exception err )
			{
				// bSetMembers fills the %1 slot, telling which direction failed.
				m_sysEventTrigger.FireError( this, "Exchange", m_errFormatter.Message( EF_EXCHANGE_EX, bSetMembers ), err );
			}

			return bRet;
		}

		private void InitializeComponent()
		{
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
			this.m_ctrlDelimiters = new System.Windows.Forms.ComboBox();
			this.m_ctrlDelimiterLabel = new System.Windows.Forms.Label();
			this.m_ctrlCommentCharacters = new System.Windows.Forms.TextBox();
			this.m_ctrlCommentCharactersLabel = new System.Windows.Forms.Label();
			this.m_ctrlOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.Location = new System.Drawing.Point(203, 110);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 2;
			this.m_ctrlCancel.Text = "&Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.Location = new System.Drawing.Point(122, 110);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 1;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlOptionsGroup
			// 
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDelimiterLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDelimiters);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlCommentCharactersLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlCommentCharacters);
			this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 8);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(270, 92);
			this.m_ctrlOptionsGroup.TabIndex = 0;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			// 
			// m_ctrlDelimiterLabel
			// 
			this.m_ctrlDelimiterLabel.Location = new System.Drawing.Point(15, 24);
			this.m_ctrlDelimiterLabel.Name = "m_ctrlDelimiterLabel";
			this.m_ctrlDelimiterLabel.Size = new System.Drawing.Size(130, 20);
			this.m_ctrlDelimiterLabel.Text = "Delimiter";
			// 
			// m_ctrlDelimiters
			// 
			this.m_ctrlDelimiters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ctrlDelimiters.Location = new System.Drawing.Point(150, 21);
			this.m_ctrlDelimiters.Name = "m_ctrlDelimiters";
			this.m_ctrlDelimiters.Size = new System.Drawing.Size(105, 21);
			this.m_ctrlDelimiters.TabIndex = 0;
			// 
			// m_ctrlCommentCharactersLabel
			// 
			this.m_ctrlCommentCharactersLabel.Location = new System.Drawing.Point(15, 56);
			this.m_ctrlCommentCharactersLabel.Name = "m_ctrlCommentCharactersLabel";
			this.m_ctrlCommentCharactersLabel.Size = new System.Drawing.Size(130, 20);
			this.m_ctrlCommentCharactersLabel.Text = "Comment lines start with:";
			// 
			// m_ctrlCommentCharacters
			// 
			this.m_ctrlCommentCharacters.Location = new System.Drawing.Point(150, 53);
			this.m_ctrlCommentCharacters.Name = "m_ctrlCommentCharacters";
			this.m_ctrlCommentCharacters.Size = new System.Drawing.Size(105, 20);
			this.m_ctrlCommentCharacters.TabIndex = 1;
			// 
			// CFImportNames
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(290, 145);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlOptionsGroup);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFImportNames";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " Import Names";
			this.m_ctrlOptionsGroup.ResumeLayout(false);
			this.m_ctrlOptionsGroup.PerformLayout();
			this.ResumeLayout(false);
		}

		private void OnClickOk( object sender, System.EventArgs e )
		{
			// Writes into the ImportSettings instance the caller passed in, and closes with OK
			// even if the copy fails.
			Exchange( true );
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnClickCancel( object sender, System.EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		public EOCImportFormats ImportFormat
		{
			get { return m_importFormat;	}
			set { m_importFormat	= value;	}
		}

		/// <summary>
		/// Must be set before showing; a null value makes Exchange fail in OnLoad, which disables
		/// OK.
		/// </summary>
		public COCImportSettings ImportSettings
		{
			get { return m_importSettings;	}
			set { m_importSettings	= value;	}
		}
	}
}
