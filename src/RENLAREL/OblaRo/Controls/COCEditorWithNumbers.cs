/// <summary>Defines the COCEditorWithNumbers objects.</summary>
namespace RENLAREL.OblaRo.Controls
{
	using System.Windows.Forms;

	using Infragistics.Win ;
	using RENLAREL.OblaRo.CSLib ; 
	using RENLAREL.OblaRo.Base ;
	using RENLAREL.OblaRo.Base.Controls ;

	/// <summary>
	/// Text editor that filters key presses to numeric input. Digits and backspace always pass. The
	/// minus sign is blocked when PositiveOnly is set, and the decimal point when IntegerOnly is
	/// set. Enter is swallowed silently, and any other character beeps and is blocked.
	/// </summary>
	public class COCEditorWithNumbers : EditorWithText, IEmbeddableTextBoxListener
	{
		private	bool m_bPositiveOnly ;
		private	bool m_bIntegerOnly ;

		public COCEditorWithNumbers( Infragistics.Win.EmbeddableEditorOwnerBase defaultOwner ) : base( defaultOwner )
		{
		}

		void IEmbeddableTextBoxListener.OnKeyPress( KeyPressEventArgs e )
		{
			switch ( e.KeyChar )
			{
				// always valid ...
				case '\b' :
				case '1' :
				case '0' :
				case '2' :
				case '3' :
				case '4' :
				case '5' :
				case '6' :
				case '7' :
				case '8' :
				case '9' :
					e.Handled = false ;
					break ;
				case '-' : // negative sign ...
					e.Handled = m_bPositiveOnly ;
					break ;
				case '.' : // decimal point ...
					e.Handled = m_bIntegerOnly ;
					break ;
				// Setting Handled to true keeps Enter out of the text without the beep that the
				// default case gives.
				case '\r' : // carriage return ...
					e.Handled = true ;
					break ;
					// ignore everything else ...
				default :
					COCHelper.Beep() ;
					e.Handled = true ;
					break ;
			}
		}

		public bool PositiveOnly
		{
			get { return m_bPositiveOnly ; }
			set { m_bPositiveOnly = value ; }
		}
		public bool IntegerOnly
		{
			get { return m_bIntegerOnly ; }
			set { m_bIntegerOnly = value ; }
		}
	}
}
