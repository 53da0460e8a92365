/*
 * Edits a tree cell whose text has the form "ID - Name", keeping the " - " separator intact and
 * letting the caret move between the two parts as whole units. SetDelimiterBounds finds the first
 * separator and caches its start and end offsets in two fields. Every key handler, the selection
 * helpers and the IsEditing properties read those offsets. SetDelimiterBounds runs on entering
 * edit mode and again on each text change, so the offsets follow the text. Key presses and key
 * downs arrive through the IEmbeddableTextBoxListener members, and OnAppKeyDown handles Tab for an
 * outer caller. GetEditorValue hands back the text without a trailing separator.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Controls
{
	public class COCCaseTreeEditor : EditorWithText, IEmbeddableTextBoxListener
	{
		#region Namespace variables

		/// <summary>
		/// Its length of 3 sets the gap between the two cached offsets: in "A12 - Smith" the start
		/// is 3 and the end is 6, which is the first index of the Name.
		/// </summary>
		private const string ID_NAME_DELIMITER = " - ";

		/// <summary>
		/// Both offsets are -1 when the text is empty or holds no separator; otherwise the end is
		/// the start plus 3.
		/// </summary>
		int m_iDelimiterStartIndex;
		int m_iDelimiterEndIndex;

		/// <summary>
		/// Errors caught in the helpers below are reported through this trigger as diagnostics
		/// instead of being thrown.
		/// </summary>
		protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		/// <summary>
		/// When false, OnKeyPress and OnKeyDown return at once, so Backspace, Delete and the arrow
		/// keys act as in a plain text box.
		/// </summary>
		private bool m_bMaskEnabled = true;

		#endregion

		#region [pp]Public Properties [pp]

		public COCSysEventTrigger SysEventTrigger
		{
			get
			{
				return m_sysEventTrigger;
			}
		}

		public bool MaskEnabled
		{
			get
			{
				return m_bMaskEnabled;
			}
			set
			{
				m_bMaskEnabled = value;
			} 
		}

		public bool IsEditingID
		{
			get
			{
				return GetIsEditingID();
			}
		}

		public bool IsEditingName
		{
			get
			{
				return GetIsEditingName();
			}
		}

		#endregion  


		#region [cm]Class Constructors and Destructors[cm]

		public COCCaseTreeEditor( EmbeddableEditorOwnerBase defaultOwner ) : base( defaultOwner )
		{
		}

		#endregion
		

		#region [pm]External Event Handlers[pm]

		/// <summary>
		/// Tab switches the selection between the ID and the Name and returns true even when the
		/// caret is in neither part, where the selection is left as it was; every other key returns
		/// false.
		/// </summary>
		public bool OnAppKeyDown( Keys eKey, Keys eModifiers )
		{
			bool bHandled = false;

			if( eKey == Keys.Tab )
			{
				if( IsEditingID )
				{
					SelectName();
				}
				else if( IsEditingName )
				{
					SelectMediaID();
				}
				bHandled = true;
			}

			return bHandled;
		}

		#endregion

		//==================== Protected Overridden Methods ====================
		#region [pm]Protected Methods[pm]

		protected override void OnAfterEnterEditMode()
		{
			base.OnAfterEnterEditMode();

			// if the delimiter bounds are not set when we enter edit mode, then add the delimiter at the end of the text.
			if( false == SetDelimiterBounds() ) // sets m_iDelimiterStartIndex & m_iDelimiterEndIndex
			{
				// append delimiter to the text and reset delimiter bounds.
				this.TextBox.Text += ID_NAME_DELIMITER;
				SetDelimiterBounds();
			}

			// Selecting from 0 up to the separator start leaves the ID selected on entry, e.g.
			// "A12" in "A12 - Smith"; when the ID is empty the separator sits at 0 and nothing is
			// selected.
			if ( m_iDelimiterStartIndex > 0 )
			{
				this.SelectionStart = 0;
				this.SelectionLength = m_iDelimiterStartIndex;
			}
		}

		/// <summary>
		/// Only one trailing separator is trimmed, so "A12 - " with an empty Name gives "A12",
		/// while a separator in the middle stays.
		/// </summary>
		protected override object GetEditorValue()
		{
			string strRetvalue = "";

			if (this.TextBox.Text != null)
			{
				strRetvalue = this.TextBox.Text;
			}

			if (strRetvalue.EndsWith(ID_NAME_DELIMITER))
			{
				strRetvalue = strRetvalue.Substring(0, (strRetvalue.Length - ID_NAME_DELIMITER.Length));
			}

			return strRetvalue;
		}

		#endregion

		#region IEmbeddableTextBoxListener Members

		void IEmbeddableTextBoxListener.OnKeyPress( KeyPressEventArgs e )
		{
			int		iPosition = 0;

			if ( MaskEnabled == false )
			{
				return;			// bypass this routine if not masked
			}

			char	ch = e.KeyChar;

			// can only edit either the ID or Name, can't edit the delimiter.
			switch( ch )
			{
				// Backspace removes the character before the caret, so caret offsets from start+1
				// through end (4 to 6 in "A12 - Smith") would cut into the separator and are
				// refused with a beep; offset 3 removes the ID's last character and is allowed.
				case '\b':

					iPosition = GetCurrentPos();
			
					if (( iPosition <= m_iDelimiterEndIndex )&&( iPosition > m_iDelimiterStartIndex ))
					{
						COCHelper.Beep( COCHelper.EW32BeepTones.OC_INFO );
						e.Handled = true;
					}
					break;
			}
		}

		void IEmbeddableTextBoxListener.OnKeyDown( KeyEventArgs e )
		{
			// The caret is taken as the end of the selection, so when text is selected the checks
			// below test its far edge.
			int iPosition = GetCurrentPos();

			if ( MaskEnabled == false )
			{
				return;			// bypass this routine if not masked
			}

			switch ( e.KeyCode )
			{
				case Keys.Up:				// up and down only change the edit cell, m_iDelimiterStartIndex is reset by Infragistics on new cell edit entrance
				case Keys.Return:			// an invalid delimiter would occur here.
					break;

				case Keys.Delete:
					// Delete is refused when the selection begins at or before the separator and
					// ends inside it, e.g. a caret anywhere from 3 to 6 in "A12 - Smith".
					if (( this.SelectionStart <= m_iDelimiterStartIndex )	&&	( iPosition >= m_iDelimiterStartIndex )	&&  ( iPosition <= m_iDelimiterEndIndex ))
					{
						COCHelper.Beep( COCHelper.EW32BeepTones.OC_INFO );
						e.Handled = true;
					}
					break;

				case Keys.Right:
					// Right, from the end of the ID or from inside the separator, selects the
					// whole Name instead of stepping into the separator.
					if (( this.SelectionStart <= m_iDelimiterStartIndex			&&
						  this.SelectionStart <= m_iDelimiterEndIndex )			&&
						( iPosition >= m_iDelimiterStartIndex         			&&
						  iPosition <= m_iDelimiterEndIndex ))
					{
						SelectName();
						e.Handled = true;
					}
					break;

				case Keys.Left:
					// Left, when the selection starts anywhere from the separator start to the
					// Name's first character, selects the whole ID.
					if (( this.SelectionStart >= m_iDelimiterStartIndex )	&&	( this.SelectionStart <= m_iDelimiterEndIndex ))
					{
						SelectMediaID();
						e.Handled = true;
					}
					break;
			}
		}

		void IEmbeddableTextBoxListener.OnKeyUp( KeyEventArgs e )
		{
		}

		void IEmbeddableTextBoxListener.OnTextChanged()
		{
			try
			{
				// Recomputing on every change keeps the cached offsets in step with typing and
				// pasting; a failure is reported, not thrown.
				SetDelimiterBounds();
			}
			catch( Exception e)
			{
				m_sysEventTrigger.FireDiagnostic( this, "OnTextChanged", e );
			}
		}

		#endregion

		#region [pz]Private Methods and Event Handlers[pz]

		private bool SetDelimiterBounds()
		{
			if (this.TextLength > 0)
			{
				// Only the first " - " counts, so a Name that contains " - " itself keeps that
				// copy editable.
				m_iDelimiterStartIndex = this.TextBox.Text.IndexOf( ID_NAME_DELIMITER );
			}
			else
			{
				m_iDelimiterStartIndex = -1;
			}

			if( m_iDelimiterStartIndex >= 0 )
			{
				m_iDelimiterEndIndex = m_iDelimiterStartIndex + ID_NAME_DELIMITER.Length;
			}
			else
			{
				m_iDelimiterEndIndex = -1;
			}

			return (( m_iDelimiterStartIndex >= 0 )&&( m_iDelimiterEndIndex > m_iDelimiterStartIndex ));
		}

		/// <summary>
		/// Returns -1 for empty text, which makes each range check in the key handlers fail.
		/// </summary>
		private int GetCurrentPos()
		{
			int iPos = -1;

			try
			{
				if (this.TextBox.Text.Length > 0)
				{
					iPos = this.SelectionStart + this.SelectionLength;
				}
				return iPos;
			}
			catch {}

			return iPos;
		}

		private void SelectMediaID()
		{
			try
			{
				// select just the media ID portion.
				if( this.TextLength > 0 )
				{
					this.SelectionStart = 0;
                    if (m_iDelimiterStartIndex > 0)
                    {
                        this.SelectionLength = m_iDelimiterStartIndex;
                    }
				}
			}
			catch( Exception e)
			{
				m_sysEventTrigger.FireDiagnostic( this, "SelectMediaID", e );
			}
		}

		private void SelectName()
		{
			try
			{
				// select just the Name portion.
				if( this.TextLength > 0 && m_iDelimiterEndIndex > 0 )
				{
					this.SelectionStart = m_iDelimiterEndIndex;
					this.SelectionLength = this.TextLength - m_iDelimiterEndIndex ;
				}
			}
			catch( Exception e )
			{
				m_sysEventTrigger.FireDiagnostic( this, "SelectName", e );
			}
		}
		
		private bool GetIsEditingID()
		{
			bool bRetValue = false;

			try
			{
				// True when the selection ends at or before the separator start; with no separator
				// the start is -1, so this gives false.
				if( this.TextLength > 0 && this.SelectionStart + this.SelectionLength <= m_iDelimiterStartIndex )
				{
					bRetValue = true;
				}
			}
			catch( Exception e )
			{
				m_sysEventTrigger.FireDiagnostic( this, "SelectMediaID", e );
			}
			return bRetValue;
		}
		
		private bool GetIsEditingName()
		{
			bool bRetValue = false;

			try
			{
				// True when the selection starts at or after the separator end, the Name's first
				// index.
				if( this.TextLength > 0 && this.SelectionStart >= m_iDelimiterEndIndex )
				{
					bRetValue = true;
				}
			}
			catch( Exception e )
			{
				m_sysEventTrigger.FireDiagnostic( this, "SelectMediaID", e );
			}
			return bRetValue;
		}

		private string ToString( string strEvent, KeyEventArgs e )
		{
			return ToString( strEvent, e.KeyCode.ToString() );
		}
		
		/// <summary>
		/// Builds a trace line such as "KeyDown: Key Left Start 3 End 6 Cur 3" from the cached
		/// offsets and the current caret.
		/// </summary>
		private string ToString( string strEvent, string strKey )
		{
			string strMsg = "";

			if( !String.IsNullOrEmpty( strEvent ) )
			{
				strMsg = strEvent + ": ";
			}

			strMsg += String.Format( "Key {0} Start {1} End {2} Cur {3}",
									strKey,
									m_iDelimiterStartIndex,
									m_iDelimiterEndIndex,
									GetCurrentPos()
									);
			return strMsg;
		}

		#endregion
	}
}
