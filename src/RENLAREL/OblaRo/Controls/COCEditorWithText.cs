/// <summary>Defines the COCEditorWithText objects.</summary>
namespace RENLAREL.OblaRo.Controls
{
	using System.Windows.Forms;

	using Infragistics.Win ;
	using RENLAREL.OblaRo.CSLib ; 
	using RENLAREL.OblaRo.Base ;
	using RENLAREL.OblaRo.Base.Controls ;

	/// <summary>
	/// Text editor whose key hooks enforce two flags. With ReadOnly set, typed characters beep and
	/// are blocked, and so are Backspace, Enter and Delete. With MultiLine set to false, Enter is
	/// blocked. Multi-line is on by default.
	/// </summary>
	public class COCEditorWithText : EditorWithText, IEmbeddableTextBoxListener
	{
		private	bool m_bReadOnly ;
		private	bool m_bMultiLine = true ;
		/// <summary>
		/// Exposed through the read-only SysEventTrigger property; subclasses can reach it
		/// directly.
		/// </summary>
		protected	COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger() ;

		public COCEditorWithText( Infragistics.Win.EmbeddableEditorOwnerBase defaultOwner ) : base( defaultOwner )
		{
		}

		void IEmbeddableTextBoxListener.OnKeyPress( KeyPressEventArgs e )
		{
			if ( ReadOnly )
			{
				COCHelper.Beep() ;
				e.Handled = true ;
			}
			else 
				if ( MultiLine == false && e.KeyChar == '\r' )
				{
					COCHelper.Beep() ;
					e.Handled = true ;
				}
		}
		/// <summary>
		/// Delete raises no character key press, so read-only blocking for it has to happen here;
		/// Backspace and Enter are blocked on key down as well.
		/// </summary>
		void IEmbeddableTextBoxListener.OnKeyDown( KeyEventArgs e )
		{
			if ( ReadOnly )
			{
				switch ( e.KeyCode )
				{
					case Keys.Back :
					case Keys.Enter :
					case Keys.Delete :
						COCHelper.Beep() ;
						e.Handled = true ;
						break ;
				}
			}
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger ; }
		}
		public bool ReadOnly
		{
			get { return m_bReadOnly ; }
			set { m_bReadOnly = value ; }
		}
		public bool MultiLine
		{
			get { return m_bMultiLine ; }
			set { m_bMultiLine = value ; }
		}
	}
}
