// Stand-in for ceTe.BelleTor.PageElements.Label (the PDF library's text box): text wrapped to the box width,
// drawn from the box's top in the given font, size, alignment and colour.
namespace ceTe.BelleTor.PageElements
{
	public class Label : PageElement
	{
		private string m_strText;
		private float m_fX, m_fY, m_fWidth, m_fHeight;
		private Font m_font;
		private float m_fFontSize;
		private TextAlign m_align;
		private RgbColor m_textColor;

		public Label(string text, float x, float y, float width, float height, Font font, float fontSize, RgbColor textColor)
			: this(text, x, y, width, height, font, fontSize, TextAlign.Left, textColor)
		{
		}

		public Label(string text, float x, float y, float width, float height, Font font, float fontSize, TextAlign align, RgbColor textColor)
		{
			m_strText = text;
			m_fX = x;
			m_fY = y;
			m_fWidth = width;
			m_fHeight = height;
			m_font = font ?? Font.Helvetica;
			m_fFontSize = fontSize;
			m_align = align;
			m_textColor = textColor;
		}

		internal override void Draw(DrawContext ctx)
		{
			TextBox.Draw(ctx, TextBox.Wrap(m_strText, m_font, m_fFontSize, m_fWidth), m_font, m_fFontSize,
				m_textColor, m_align, m_fX, m_fY, m_fWidth);
		}
	}
}
