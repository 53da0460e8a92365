// Part of the ceTe.BelleTor stand-in: lays text out in a box (word wrap to the box width, line spacing,
// left/centre/right/justified lines) and draws it with iTextSharp. Used by Label and table cells.
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace ceTe.BelleTor.PageElements
{
	internal static class TextBox
	{
		internal const float LEADING = 1.2f;

		internal class Line
		{
			internal string Text;
			internal bool Last;		// last line of its paragraph (not justified)
		}

		internal static List<Line> Wrap(string strText, Font font, float fSize, float fWidth)
		{
			List<Line> lines = new List<Line>();
			if (string.IsNullOrEmpty(strText))
				return lines;

			foreach (string strPara in strText.Replace("\r\n", "\n").Split('\n'))
			{
				string strLine = "";
				foreach (string strWord in strPara.Split(' '))
				{
					string strTry = strLine.Length == 0 ? strWord : strLine + " " + strWord;
					if (strLine.Length > 0 && font.Width(strTry, fSize) > fWidth)
					{
						lines.Add(new Line { Text = strLine });
						strLine = strWord;
					}
					else
						strLine = strTry;

					// a word wider than the box is broken where it runs over
					while (strLine.Length > 1 && font.Width(strLine, fSize) > fWidth)
					{
						int iFit = strLine.Length - 1;
						while (iFit > 1 && font.Width(strLine.Substring(0, iFit), fSize) > fWidth)
							iFit--;
						lines.Add(new Line { Text = strLine.Substring(0, iFit) });
						strLine = strLine.Substring(iFit);
					}
				}
				lines.Add(new Line { Text = strLine, Last = true });
			}
			return lines;
		}

		internal static float Height(List<Line> lines, float fSize)
		{
			return lines.Count == 0 ? 0 : lines.Count * fSize * LEADING;
		}

		// Draws the lines with the first line's top at fTop (element coordinates).
		internal static void Draw(DrawContext ctx, List<Line> lines, Font font, float fSize, RgbColor color,
			TextAlign align, float fX, float fTop, float fWidth)
		{
			if (lines.Count == 0)
				return;

			PdfContentByte cb = ctx.Cb;
			float fBaseline = fTop + font.Ascent(fSize) + (fSize * (LEADING - 1f)) / 2f;

			cb.BeginText();
			cb.SetFontAndSize(font.PdfFont, fSize);
			cb.SetColorFill((color ?? RgbColor.Black).ToPdf());
			foreach (Line line in lines)
			{
				string strText = line.Text.TrimEnd();
				float fLineWidth = font.Width(strText, fSize);
				float fLeft = fX;
				float fWordSpacing = 0;

				if (align == TextAlign.Center)
					fLeft = fX + (fWidth - fLineWidth) / 2f;
				else if (align == TextAlign.Right)
					fLeft = fX + fWidth - fLineWidth;
				else if (align == TextAlign.Justify && !line.Last)
				{
					int iSpaces = strText.Split(' ').Length - 1;
					if (iSpaces > 0 && fWidth > fLineWidth)
						fWordSpacing = (fWidth - fLineWidth) / iSpaces;
				}

				cb.SetWordSpacing(fWordSpacing);
				cb.SetTextMatrix(ctx.X(fLeft), ctx.Y(fBaseline));
				cb.ShowText(strText);
				fBaseline += fSize * LEADING;
			}
			cb.SetWordSpacing(0);
			cb.EndText();
		}
	}
}
