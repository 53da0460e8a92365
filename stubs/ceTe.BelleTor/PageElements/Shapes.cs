// Stand-ins for ceTe.BelleTor.PageElements.Rectangle (a filled and/or outlined box, corners optionally
// rounded) and Path (a line path; the reports build paths of their start point only, which mark nothing).
namespace ceTe.BelleTor.PageElements
{
	public class Rectangle : PageElement
	{
		private float m_fX, m_fY, m_fWidth, m_fHeight;
		private RgbColor m_borderColor, m_fillColor;
		private float m_fBorderWidth;
		private LineStyle m_lineStyle;
		private float m_fCornerRadius;

		public Rectangle(float x, float y, float width, float height, RgbColor borderColor, RgbColor fillColor, float borderWidth, LineStyle lineStyle)
		{
			m_fX = x;
			m_fY = y;
			m_fWidth = width;
			m_fHeight = height;
			m_borderColor = borderColor;
			m_fillColor = fillColor;
			m_fBorderWidth = borderWidth;
			m_lineStyle = lineStyle;
		}

		public float CornerRadius
		{
			get { return m_fCornerRadius; }
			set { m_fCornerRadius = value; }
		}

		internal override void Draw(DrawContext ctx)
		{
			bool bStroke = m_borderColor != null && m_lineStyle != LineStyle.None && m_fBorderWidth > 0;
			bool bFill = m_fillColor != null;
			if (!bStroke && !bFill)
				return;

			iTextSharp.text.pdf.PdfContentByte cb = ctx.Cb;
			float fLeft = ctx.X(m_fX), fBottom = ctx.Y(m_fY + m_fHeight);
			if (m_fCornerRadius > 0)
				cb.RoundRectangle(fLeft, fBottom, m_fWidth, m_fHeight, m_fCornerRadius);
			else
				cb.Rectangle(fLeft, fBottom, m_fWidth, m_fHeight);

			if (bFill)
				cb.SetColorFill(m_fillColor.ToPdf());
			if (bStroke)
			{
				cb.SetColorStroke(m_borderColor.ToPdf());
				cb.SetLineWidth(m_fBorderWidth);
			}
			if (bFill && bStroke)
				cb.FillStroke();
			else if (bFill)
				cb.Fill();
			else
				cb.Stroke();
		}
	}

	public class Path : PageElement
	{
		// The reports give no sub-paths, so the start point, colours and line settings mark nothing.
		public Path(float x, float y, RgbColor lineColor, RgbColor fillColor, float lineWidth, LineStyle lineStyle, bool closePath)
		{
		}

		internal override void Draw(DrawContext ctx)
		{
		}
	}
}
