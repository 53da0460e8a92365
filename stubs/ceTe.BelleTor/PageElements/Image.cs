// Stand-in for ceTe.BelleTor.PageElements.Image (the PDF library's picture element): the image file is read
// when the element is made (so a missing file throws there), placed with its top-left corner at (x, y) and
// drawn at its own size unless Width/Height are set.
namespace ceTe.BelleTor.PageElements
{
	public class Image : PageElement
	{
		private readonly iTextSharp.text.Image m_image;
		private float m_fX, m_fY, m_fWidth, m_fHeight;

		public Image(string imageFile, float x, float y)
		{
			m_image = iTextSharp.text.Image.GetInstance(System.IO.File.ReadAllBytes(imageFile));
			m_fX = x;
			m_fY = y;
			m_fWidth = m_image.Width;
			m_fHeight = m_image.Height;
		}

		public float Width
		{
			get { return m_fWidth; }
			set { m_fWidth = value; }
		}

		public float Height
		{
			get { return m_fHeight; }
			set { m_fHeight = value; }
		}

		internal override void Draw(DrawContext ctx)
		{
			ctx.Cb.AddImage(m_image, m_fWidth, 0, 0, m_fHeight, ctx.X(m_fX), ctx.Y(m_fY + m_fHeight));
		}
	}
}
