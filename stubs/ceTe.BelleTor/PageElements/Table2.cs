// Stand-in for ceTe.BelleTor.PageElements.Table2 and its Column2, Row2 and Cell2 (the PDF library's table):
// columns of given widths, rows of given least heights that grow to fit their cells' text (rows that then
// run past the table's height overflow it and are not drawn), cells that hold wrapped text or a nested
// table (placed at its X, Y inside the cell, taking up its own height) and may span columns, with borders,
// padding, backgrounds, fonts and alignment set on the cell, else on its row's, column's or table's cell
// defaults. Drawn with iTextSharp.
using System.Collections;
using System.Collections.Generic;

namespace ceTe.BelleTor.PageElements
{
	public class Table2 : PageElement
	{
		private float m_fX, m_fY, m_fWidth, m_fHeight;
		private readonly Column2List m_columns = new Column2List();
		private readonly Row2List m_rows;
		private readonly CellDefault m_cellDefault = new CellDefault();
		private readonly CellBorder m_border = new CellBorder();
		private float m_fCellSpacing;
		private RgbColor m_backgroundColor;

		public Table2(float x, float y, float width, float height)
		{
			m_fX = x;
			m_fY = y;
			m_fWidth = width;
			m_fHeight = height;
			m_rows = new Row2List();
		}

		public float X { get { return m_fX; } set { m_fX = value; } }
		public float Y { get { return m_fY; } set { m_fY = value; } }
		public float Width { get { return m_fWidth; } set { m_fWidth = value; } }
		public float Height { get { return m_fHeight; } set { m_fHeight = value; } }
		public Column2List Columns { get { return m_columns; } }
		public Row2List Rows { get { return m_rows; } }
		public CellDefault CellDefault { get { return m_cellDefault; } }
		public CellBorder Border { get { return m_border; } }
		public float CellSpacing { get { return m_fCellSpacing; } set { m_fCellSpacing = value; } }
		public RgbColor BackgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }

		internal override void Draw(DrawContext ctx)
		{
			DrawAt(ctx, m_fX, m_fY);
		}

		#region layout

		// One cell placed: its box, its text lines and its nested table.
		private class Placed
		{
			internal Cell2 Cell;
			internal Row2 Row;
			internal Column2 Column;
			internal float X, Y, W, H, Pad;
			internal List<TextBox.Line> Lines;
			internal Font Font;
			internal float FontSize;
		}

		private List<Placed> Layout(float fX, float fY, out float fTotalWidth, out float fTotalHeight)
		{
			List<Placed> placed = new List<Placed>();
			List<float> colX = new List<float>();
			float fSpacing = m_fCellSpacing > 0 ? m_fCellSpacing : 0;	// cells never overlap
			float x = fX + fSpacing;
			foreach (Column2 column in m_columns)
			{
				colX.Add(x);
				x += column.Width + fSpacing;
			}
			fTotalWidth = x - fX;

			float y = fY + fSpacing;
			foreach (Row2 row in m_rows)
			{
				List<Placed> rowCells = new List<Placed>();
				float fRowHeight = row.Height > 0 ? row.Height : 0;
				int iCol = 0;
				foreach (Cell2 cell in row.Cells)
				{
					if (iCol >= m_columns.Count)
						break;
					int iSpan = cell.ColumnSpan < 1 ? 1 : cell.ColumnSpan;
					if (iCol + iSpan > m_columns.Count)
						iSpan = m_columns.Count - iCol;

					Placed p = new Placed();
					p.Cell = cell;
					p.Row = row;
					p.Column = m_columns[iCol];
					p.X = colX[iCol];
					p.W = colX[iCol + iSpan - 1] + m_columns[iCol + iSpan - 1].Width - p.X;
					p.Y = y;
					p.Pad = Padding(p);
					p.Font = FontOf(p);
					p.FontSize = FontSizeOf(p);

					float fContent = 0;
					if (cell.Table != null)
						fContent = 2 * p.Pad + cell.Table.Height;	// a nested table takes up its own height
					else
					{
						p.Lines = TextBox.Wrap(cell.Text, p.Font, p.FontSize, p.W - 2 * p.Pad);
						if (p.Lines.Count > 0)
							fContent = 2 * p.Pad + TextBox.Height(p.Lines, p.FontSize);
					}
					if (fContent > fRowHeight)
						fRowHeight = fContent;

					rowCells.Add(p);
					iCol += iSpan;
				}
				// rows past the table's height overflow it and are not drawn
				if (y + fRowHeight - fY > m_fHeight + 0.01f)
					break;
				foreach (Placed p in rowCells)
					p.H = fRowHeight;
				placed.AddRange(rowCells);
				y += fRowHeight + fSpacing;
			}
			fTotalHeight = y - fY;
			return placed;
		}

		internal void DrawAt(DrawContext ctx, float fX, float fY)
		{
			float fTotalWidth, fTotalHeight;
			List<Placed> placed = Layout(fX, fY, out fTotalWidth, out fTotalHeight);
			iTextSharp.text.pdf.PdfContentByte cb = ctx.Cb;

			if (m_backgroundColor != null)
				FillBox(ctx, m_backgroundColor, fX, fY, fTotalWidth, fTotalHeight);

			foreach (Placed p in placed)
			{
				RgbColor back = p.Cell.m_backgroundColor ?? p.Row.CellDefault.m_backgroundColor
					?? p.Column.CellDefault.m_backgroundColor ?? m_cellDefault.m_backgroundColor;
				if (back != null)
					FillBox(ctx, back, p.X, p.Y, p.W, p.H);
			}

			foreach (Placed p in placed)
			{
				CellBorder[] levels = new CellBorder[] { p.Cell.Border, p.Row.CellDefault.Border, p.Column.CellDefault.Border, m_cellDefault.Border };
				DrawSide(ctx, levels, 0, p.X, p.Y, p.X + p.W, p.Y);
				DrawSide(ctx, levels, 1, p.X, p.Y + p.H, p.X + p.W, p.Y + p.H);
				DrawSide(ctx, levels, 2, p.X, p.Y, p.X, p.Y + p.H);
				DrawSide(ctx, levels, 3, p.X + p.W, p.Y, p.X + p.W, p.Y + p.H);
			}

			foreach (Placed p in placed)
			{
				if (p.Cell.Table != null)
				{
					cb.SaveState();
					p.Cell.Table.DrawAt(ctx, p.X + p.Pad + p.Cell.Table.X, p.Y + p.Pad + p.Cell.Table.Y);
					cb.RestoreState();
				}
				else if (p.Lines.Count > 0)
				{
					TextAlign align = p.Cell.m_align ?? p.Row.CellDefault.m_align ?? p.Column.CellDefault.m_align
						?? m_cellDefault.m_align ?? TextAlign.Left;
					VAlign valign = p.Cell.m_valign ?? p.Row.CellDefault.m_valign ?? p.Column.CellDefault.m_valign
						?? m_cellDefault.m_valign ?? VAlign.Top;
					RgbColor color = p.Cell.m_textColor ?? p.Row.CellDefault.m_textColor ?? p.Column.CellDefault.m_textColor
						?? m_cellDefault.m_textColor ?? RgbColor.Black;
					float fTextHeight = TextBox.Height(p.Lines, p.FontSize);
					float fTop = p.Y + p.Pad;
					if (valign == VAlign.Center)
						fTop = p.Y + (p.H - fTextHeight) / 2f;
					else if (valign == VAlign.Bottom)
						fTop = p.Y + p.H - p.Pad - fTextHeight;
					TextBox.Draw(ctx, p.Lines, p.Font, p.FontSize, color, align, p.X + p.Pad, fTop, p.W - 2 * p.Pad);
				}
			}

			CellBorder[] tableLevel = new CellBorder[] { m_border };
			DrawSide(ctx, tableLevel, 0, fX, fY, fX + fTotalWidth, fY);
			DrawSide(ctx, tableLevel, 1, fX, fY + fTotalHeight, fX + fTotalWidth, fY + fTotalHeight);
			DrawSide(ctx, tableLevel, 2, fX, fY, fX, fY + fTotalHeight);
			DrawSide(ctx, tableLevel, 3, fX + fTotalWidth, fY, fX + fTotalWidth, fY + fTotalHeight);
		}

		// A negative padding lets the content run past the cell's edges (rows packed tighter than their text)
		private float Padding(Placed p)
		{
			return p.Row.CellDefault.Padding.m_fValue ?? p.Column.CellDefault.Padding.m_fValue
				?? m_cellDefault.Padding.m_fValue ?? 2f;
		}

		private Font FontOf(Placed p)
		{
			return p.Cell.m_font ?? p.Row.m_font ?? Font.Helvetica;
		}

		private float FontSizeOf(Placed p)
		{
			return p.Cell.m_fFontSize ?? p.Row.m_fFontSize ?? 12f;
		}

		private static void FillBox(DrawContext ctx, RgbColor color, float x, float y, float w, float h)
		{
			ctx.Cb.SetColorFill(color.ToPdf());
			ctx.Cb.Rectangle(ctx.X(x), ctx.Y(y + h), w, h);
			ctx.Cb.Fill();
		}

		// Side 0 top, 1 bottom, 2 left, 3 right: the nearest level that sets a property (side first, then the
		// whole border) decides it.
		private static void DrawSide(DrawContext ctx, CellBorder[] levels, int iSide, float x1, float y1, float x2, float y2)
		{
			LineStyle? style = null;
			float? width = null;
			RgbColor color = null;
			foreach (CellBorder level in levels)
			{
				CellBorderSide side = level.Side(iSide);
				if (style == null) style = side.m_lineStyle ?? level.m_lineStyle;
				if (width == null) width = side.m_fWidth ?? level.m_fWidth;
				if (color == null) color = side.m_color ?? level.m_color;
			}
			if ((style ?? LineStyle.Solid) == LineStyle.None || (width ?? 1f) <= 0)
				return;

			iTextSharp.text.pdf.PdfContentByte cb = ctx.Cb;
			cb.SetColorStroke((color ?? RgbColor.Black).ToPdf());
			cb.SetLineWidth(width ?? 1f);
			cb.MoveTo(ctx.X(x1), ctx.Y(y1));
			cb.LineTo(ctx.X(x2), ctx.Y(y2));
			cb.Stroke();
		}

		#endregion layout
	}

	public class Column2
	{
		private float m_fWidth;
		private readonly CellDefault m_cellDefault = new CellDefault();

		internal Column2(float width)
		{
			m_fWidth = width;
		}

		public float Width { get { return m_fWidth; } set { m_fWidth = value; } }
		public CellDefault CellDefault { get { return m_cellDefault; } }
	}

	public class Column2List : IEnumerable<Column2>
	{
		private readonly List<Column2> m_list = new List<Column2>();

		public Column2 Add(float width)
		{
			Column2 column = new Column2(width);
			m_list.Add(column);
			return column;
		}

		public int Count { get { return m_list.Count; } }
		public Column2 this[int index] { get { return m_list[index]; } }
		public IEnumerator<Column2> GetEnumerator() { return m_list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
	}

	public class Row2
	{
		private float m_fHeight;
		private readonly Cell2List m_cells = new Cell2List();
		private readonly CellDefault m_cellDefault = new CellDefault();
		internal Font m_font;
		internal float? m_fFontSize;

		internal Row2(float height)
		{
			m_fHeight = height;
		}

		public float Height { get { return m_fHeight; } set { m_fHeight = value; } }
		public Cell2List Cells { get { return m_cells; } }
		public CellDefault CellDefault { get { return m_cellDefault; } }
	}

	public class Row2List : IEnumerable<Row2>
	{
		private readonly List<Row2> m_list = new List<Row2>();

		internal Row2List()
		{
		}

		public Row2 Add(float height)
		{
			Row2 row = new Row2(height);
			m_list.Add(row);
			return row;
		}

		public Row2 Add(float height, Font font, float fontSize)
		{
			Row2 row = Add(height);
			row.m_font = font;
			row.m_fFontSize = fontSize;
			return row;
		}

		public int Count { get { return m_list.Count; } }
		public Row2 this[int index] { get { return m_list[index]; } }
		public IEnumerator<Row2> GetEnumerator() { return m_list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
	}

	public class Cell2
	{
		private string m_strText;
		private readonly Table2 m_table;
		private int m_iColumnSpan = 1;
		private readonly CellBorder m_border = new CellBorder();
		internal TextAlign? m_align;
		internal VAlign? m_valign;
		internal RgbColor m_textColor, m_backgroundColor;
		internal Font m_font;
		internal float? m_fFontSize;

		internal Cell2(string text, Table2 table, int columnSpan)
		{
			m_strText = text ?? "";
			m_table = table;
			m_iColumnSpan = columnSpan;
		}

		public string Text { get { return m_strText; } set { m_strText = value ?? ""; } }
		public int ColumnSpan { get { return m_iColumnSpan; } set { m_iColumnSpan = value; } }
		public CellBorder Border { get { return m_border; } }
		public TextAlign Align { get { return m_align ?? TextAlign.Left; } set { m_align = value; } }
		public VAlign VAlign { get { return m_valign ?? VAlign.Top; } set { m_valign = value; } }
		public RgbColor TextColor { get { return m_textColor; } set { m_textColor = value; } }
		public RgbColor BackgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
		public Font Font { get { return m_font; } set { m_font = value; } }
		public float FontSize { get { return m_fFontSize ?? 0; } set { m_fFontSize = value; } }

		internal Table2 Table { get { return m_table; } }
	}

	public class Cell2List : IEnumerable<Cell2>
	{
		private readonly List<Cell2> m_list = new List<Cell2>();

		private Cell2 Add(Cell2 cell)
		{
			m_list.Add(cell);
			return cell;
		}

		public Cell2 Add(string text)
		{
			return Add(new Cell2(text, null, 1));
		}

		public Cell2 Add(string text, Font font, float fontSize)
		{
			Cell2 cell = Add(text);
			cell.m_font = font;
			cell.m_fFontSize = fontSize;
			return cell;
		}

		public Cell2 Add(string text, Font font, float fontSize, RgbColor textColor, RgbColor backgroundColor)
		{
			return Add(text, font, fontSize, textColor, backgroundColor, 1);
		}

		public Cell2 Add(string text, Font font, float fontSize, RgbColor textColor, RgbColor backgroundColor, int columnSpan)
		{
			Cell2 cell = Add(new Cell2(text, null, columnSpan));
			cell.m_font = font;
			cell.m_fFontSize = fontSize;
			cell.m_textColor = textColor;
			cell.m_backgroundColor = backgroundColor;
			return cell;
		}

		public Cell2 Add(Table2 table)
		{
			return Add(new Cell2("", table, 1));
		}

		public Cell2 Add(Table2 table, int columnSpan)
		{
			return Add(new Cell2("", table, columnSpan));
		}

		public int Count { get { return m_list.Count; } }
		public Cell2 this[int index] { get { return m_list[index]; } }
		public IEnumerator<Cell2> GetEnumerator() { return m_list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
	}

	// The cell settings a table, column or row hands down to its cells.
	public class CellDefault
	{
		private readonly CellBorder m_border = new CellBorder();
		private readonly CellPadding m_padding = new CellPadding();
		internal TextAlign? m_align;
		internal VAlign? m_valign;
		internal RgbColor m_textColor, m_backgroundColor;

		public CellBorder Border { get { return m_border; } }
		public CellPadding Padding { get { return m_padding; } }
		public TextAlign Align { get { return m_align ?? TextAlign.Left; } set { m_align = value; } }
		public VAlign VAlign { get { return m_valign ?? VAlign.Top; } set { m_valign = value; } }
		public RgbColor TextColor { get { return m_textColor; } set { m_textColor = value; } }
		public RgbColor BackgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
	}

	public class CellPadding
	{
		internal float? m_fValue;

		public float Value { get { return m_fValue ?? 2f; } set { m_fValue = value; } }
	}

	// A border (of a table or a cell): colour, width and line style for all four sides, each side able to set its own.
	public class CellBorder
	{
		private readonly CellBorderSide m_top = new CellBorderSide(), m_bottom = new CellBorderSide(),
			m_left = new CellBorderSide(), m_right = new CellBorderSide();
		internal RgbColor m_color;
		internal float? m_fWidth;
		internal LineStyle? m_lineStyle;

		public RgbColor Color { get { return m_color ?? RgbColor.Black; } set { m_color = value; } }
		public float Width { get { return m_fWidth ?? 1f; } set { m_fWidth = value; } }
		public LineStyle LineStyle { get { return m_lineStyle ?? LineStyle.Solid; } set { m_lineStyle = value; } }
		public CellBorderSide Top { get { return m_top; } }
		public CellBorderSide Bottom { get { return m_bottom; } }
		public CellBorderSide Left { get { return m_left; } }
		public CellBorderSide Right { get { return m_right; } }

		internal CellBorderSide Side(int iSide)
		{
			return iSide == 0 ? m_top : iSide == 1 ? m_bottom : iSide == 2 ? m_left : m_right;
		}
	}

	public class CellBorderSide
	{
		internal RgbColor m_color;
		internal float? m_fWidth;
		internal LineStyle? m_lineStyle;

		public RgbColor Color { get { return m_color ?? RgbColor.Black; } set { m_color = value; } }
		public float Width { get { return m_fWidth ?? 1f; } set { m_fWidth = value; } }
		public LineStyle LineStyle { get { return m_lineStyle ?? LineStyle.Solid; } set { m_lineStyle = value; } }
	}
}
