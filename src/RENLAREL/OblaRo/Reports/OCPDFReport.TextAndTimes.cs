/*
 * Supplies the text-fitting, time-listing and color helpers used while the transcript PDF is built
 * from the report XML. getFontSize and clipText measure text with System.Drawing on the shared grp
 * object, then shrink a font or cut a string until it fits a width. addTimes and addTime append
 * rows to the current Source table tblInner2 and share the prLines counter, so 38 counted lines
 * start a new framed page with fresh tables; both need tblInner2 to exist. addTime also mirrors
 * each entry onto the cover sheet at coverSheetPageYPos. GetLightColor raises a color's HSL
 * lightness to give a pale highlight background.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using Infragistics.Win.UltraWinEditors;
using System.IO;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {
        //Recursive function, collects the names of all transcripts
        private void reclusiveTranscriptNames(XmlNode xnod)
        {
            // Depth-first walk that looks only at element nodes. A transcript element contributes
            // its name attribute, and its children are not visited; any other element passes the
            // walk on to each child in document order. Names collect in m_TranscriptName separated
            // by semicolons, so transcripts named A and then B give "A;B" when the field starts
            // empty. The field is never cleared here, so a caller must reset it before a new walk
            // or the names are added to the old list.
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlAttributeCollection xac = xnod.Attributes;
                // Element and attribute names are compared in lower case, so Transcript and NAME
                // match as well.
                if (xnod.Name.ToLower() == "transcript")
                {
                    foreach (XmlAttribute xat in xac)
                    {
                        if (xat.Name.ToLower() == "name")
                        {
                            // The first name is added without a separator. Appending to a null
                            // field yields just the value, because string concatenation treats
                            // null as empty.
                            if (m_TranscriptName != null && m_TranscriptName != string.Empty)
                            {
                                m_TranscriptName = m_TranscriptName + ";" + xat.Value;
                            }
                            else
                            {
                                m_TranscriptName += xat.Value;
                            }
                        }
                    }
                }
                else if (xnod.HasChildNodes)
                {
                    // Children are followed through NextSibling, and the recursive call reaches
                    // nested elements at any depth.
                    for (XmlNode xnodCh = xnod.FirstChild; xnodCh != null; xnodCh = xnodCh.NextSibling)
                    {
                        reclusiveTranscriptNames(xnodCh);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first size, going down from fontSize in 0.5-point steps, at which grp
        /// measures the text as no wider than cellWidth. The measuring uses a System.Drawing font
        /// of the given name, not the PDF font. For example, starting at 9 with text too wide at 9
        /// and 8.5 but narrow enough at 8, the loop measures three times and returns 8. Null or
        /// empty text returns fontSize untouched, without measuring.
        /// </summary>
        private float getFontSize(string text, string fontName, float fontSize, float cellWidth)
        {
            if (text != null && text != string.Empty)
            {
                SizeF sizeF;
                // Each measuring font is disposed as soon as its width is taken. A new font is
                // built for every step because a System.Drawing font's size is fixed when it is
                // created.
                using (System.Drawing.Font startFont = new System.Drawing.Font(fontName, fontSize))
                {
                    sizeF = grp.MeasureString(text, startFont);
                }
                while (sizeF.Width > cellWidth)
                {
                    fontSize = fontSize - 0.5f;
                    using (System.Drawing.Font stepFont = new System.Drawing.Font(fontName, fontSize))
                    {
                        sizeF = grp.MeasureString(text, stepFont);
                    }
                }
            }
            return fontSize;
        }

        /// <summary>
        /// Cuts one character off the end per pass and remeasures until the text is no wider than
        /// maxWidth, so the cost grows with the number of characters removed. The font belongs to
        /// the caller and is not disposed here. Null or empty text comes back as given. For
        /// instance, if only the first eight characters of "Hello world" fit, the result is "Hello
        /// wo"; no ellipsis is added.
        /// </summary>
        private string clipText(string text, System.Drawing.Font font, float maxWidth)
        {
            SizeF sizeF = SizeF.Empty;
            if (text != null && text != string.Empty)
            {
                sizeF = grp.MeasureString(text, font);
                while (sizeF.Width > maxWidth)
                {
                    text = text.Substring(0, text.Length - 1);
                    sizeF = grp.MeasureString(text, font);
                }
            }
            return text;
        }

        /// <summary>
        /// Writes the heading of a times element into the current Source table. It adds a rule row,
        /// then, after a possible page break, a blank spacer row and a row holding the element's
        /// title attribute. One call counts as one printed line toward the 38-line page limit that
        /// it shares with addTime.
        /// </summary>
        private void addTimes(Document document, XmlNode timesNode)
        {
            XmlAttributeCollection xatC = timesNode.Attributes;
            // The scene cell is filled only while seneDesignation is still empty and the scene row
            // already has cells. Its text joins the first and last designations, so first "12" and
            // last "15" give "12-15"; a lone first or lone last value is used as it is. Storing
            // the result in seneDesignation stops this block, and the same block in addTime, from
            // rewriting the cell on later calls.
            if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
            {
                if (seneDesignation == null || seneDesignation == string.Empty)
                {
                    if (firstSeneDesignation != null && firstSeneDesignation != string.Empty &&
                        lastSeneDesignation != null && lastSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                    else if (firstSeneDesignation != null && firstSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = firstSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                    else if (lastSeneDesignation != null && lastSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = lastSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                }
            }
            Row2 rowSegment = tblInner2.Rows.Add(15);
            // The rule is a run of underscores in bold Times inside a white-bordered cell, so only
            // the underscores show.
            Cell2 cellSegment = rowSegment.Cells.Add("_____________________________________________________________________", ceTe.BelleTor.Font.TimesBold, 15f, RgbColor.Black, RgbColor.White, 4);
            cellSegment.Border.Color = RgbColor.White;
            cellSegment.Align = TextAlign.Left;
            prLines++;
            // When the shared counter reaches 38, the page being filled is closed and a new one is
            // started with the same frame and headers.
            if (prLines >= 38)                                                                // packing one page
            {
                if (tblInner != null && tblInner2 != null)
                {
                    // prPageNo counts the pages produced by this break. prLines goes back to 0 so
                    // that the next 38 counted lines fill the new page.
                    prPageNo++;
                    prLines = 0;			// reset text lines counter

                    // The finished tblInner2 becomes a cell inside a 600-high row of tblInner, and
                    // tblInner is then placed on the page that is closing. This must happen before
                    // page is reassigned, because after the reassignment page refers to the new
                    // page.
                    Row2 rowInner = tblInner.Rows.Add(600);
                    Cell2 cellInnerC = rowInner.Cells.Add(tblInner2, 2);
                    cellInnerC.Align = TextAlign.Center;

                    page.Elements.Add(tblInner);

                    page = new Page();
                    document.Pages.Add(page);
                    // The new page gets the same decoration as the other framed pages: a path
                    // element, then a dim gray rounded band with a white rounded panel drawn over
                    // it starting 20 units lower.
                    ceTe.BelleTor.PageElements.Path thick = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(thick);
                    ceTe.BelleTor.PageElements.Rectangle rectOuterRound = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rectOuterRound.CornerRadius = 20.0f;
                    ceTe.BelleTor.PageElements.Rectangle rectInnerRound = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectInnerRound.CornerRadius = 25.0f;
                    page.Elements.Add(rectOuterRound);
                    page.Elements.Add(rectInnerRound);
                    // A fresh tblInner, with a 530-wide column and a 1-wide column, carries the
                    // page header row in white text.
                    tblInner = new Table2(0f, -15f, 550f, 700f);
                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0f;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 innerColumn = tblInner.Columns.Add(530);
                    innerColumn.CellDefault.Align = TextAlign.Center;
                    Column2 innerColumn1 = tblInner.Columns.Add(1);
                    Row2 innerRow = tblInner.Rows.Add(30, m_UserBFontName, 9.0f);
                    // The header text joins the media ID and the presentation name, so "M7" and
                    // "Trial" give "M7-Trial". A name alone is used as it is. With neither, the
                    // text stays empty, and getFontSize then returns 9 unchanged.
                    string m_sd = string.Empty;
                    if (presentationMediaId != null && presentationMediaId != string.Empty)
                    {
                        m_sd = m_sd + presentationMediaId;
                        if (presentationName != null && presentationName != string.Empty)
                        {
                            m_sd = m_sd + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != string.Empty)
                    {
                        m_sd = m_sd + presentationName;
                    }
                    Cell2 innerCell = innerRow.Cells.Add(m_sd);
                    // The header font starts at 9 points and shrinks until the text fits the
                    // 530-wide column.
                    float xAxisCellFSize = getFontSize(m_sd, m_UserBFontName.Name, 9.0f, 530.0f);
                    innerCell.FontSize = xAxisCellFSize;
                    innerCell.Align = TextAlign.Center;
                    innerCell.Border.Right.LineStyle = LineStyle.None;
                    innerCell.Border.Left.LineStyle = LineStyle.None;
                    innerCell.Border.Top.LineStyle = LineStyle.None;
                    innerCell.Border.Bottom.LineStyle = LineStyle.None;
                    innerCell.VAlign = ceTe.BelleTor.VAlign.Center;
                    innerCell.TextColor = RgbColor.White;
                    Cell2 innerCell1 = innerRow.Cells.Add("");
                    innerCell1.Align = TextAlign.Right;
                    innerCell1.Border.Left.LineStyle = LineStyle.None;
                    innerCell1.Border.Right.LineStyle = LineStyle.None;
                    innerCell1.Border.Top.LineStyle = LineStyle.None;
                    innerCell1.Border.Bottom.LineStyle = LineStyle.None;
                    innerCell1.Font = ceTe.BelleTor.Font.Helvetica;
                    innerCell1.FontSize = 8.0f;
                    innerCell1.VAlign = ceTe.BelleTor.VAlign.Center;
                    innerCell1.TextColor = RgbColor.White;

                    // A fresh tblInner2 repeats the three-column layout of 90, 370 and 63 units
                    // under the Page/Line, Source and ID headings, with a 1-unit black rule under
                    // them. The two 8-high empty rows that follow leave space before the next
                    // entry. Later rows from addTimes and addTime go into this table.
                    tblInner2 = new Table2(15f, -5f, 573f, 650f);
                    tblInner2.CellDefault.Padding.Value = 0f;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0f;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 columnPgLn = tblInner2.Columns.Add(90f);
                    columnPgLn.CellDefault.Align = TextAlign.Center;
                    Column2 columnSource = tblInner2.Columns.Add(370f);
                    columnSource.CellDefault.Align = TextAlign.Left;
                    Column2 columnId = tblInner2.Columns.Add(63f);
                    columnId.CellDefault.Align = TextAlign.Center;
                    Row2 rowHead = tblInner2.Rows.Add(10f);
                    Cell2 cellPgLn = rowHead.Cells.Add("Page/Line", m_UserBFontName, 10f);
                    cellPgLn.Align = TextAlign.Center;
                    cellPgLn.TextColor = RgbColor.Black;
                    cellPgLn.Border.Bottom.Color = RgbColor.Black;
                    cellPgLn.Border.Bottom.Width = 1f;
                    cellPgLn.Border.Bottom.LineStyle = LineStyle.Solid;
                    cellPgLn.Border.Right.Color = RgbColor.Black;
                    cellPgLn.Border.Right.Width = 0f;
                    cellPgLn.Border.Right.LineStyle = LineStyle.Solid;
                    Cell2 cellSource = rowHead.Cells.Add("Source", m_UserBFontName, 10f);
                    cellSource.Align = TextAlign.Center;
                    cellSource.TextColor = RgbColor.Black;
                    cellSource.Border.Bottom.Color = RgbColor.Black;
                    cellSource.Border.Bottom.Width = 1f;
                    cellSource.Border.Bottom.LineStyle = LineStyle.Solid;
                    cellSource.Border.Right.Color = RgbColor.Black;
                    cellSource.Border.Right.Width = 0f;
                    cellSource.Border.Right.LineStyle = LineStyle.Solid;
                    Cell2 cellId = rowHead.Cells.Add("ID", m_UserBFontName, 10f);
                    cellId.Align = TextAlign.Center;
                    cellId.TextColor = RgbColor.Black;
                    cellId.Border.Bottom.Color = RgbColor.Black;
                    cellId.Border.Bottom.Width = 1f;
                    cellId.Border.Bottom.LineStyle = LineStyle.Solid;
                    tblInner2.Rows.Add(8);
                    tblInner2.Rows.Add(8);
                }
            }
            string label = null;
            // The attribute name is matched without regard to case. If attributes that differ only
            // in case are present, the last one read wins.
            foreach (XmlNode xatCnod in xatC)
            {
                if (xatCnod.Name.ToLower() == "title")
                {
                    label = xatCnod.Value.ToString();
                }
            }
            // Two 8-high rows are added and only the second receives the title, leaving the first
            // as an empty spacer.
            Row2 rowM = tblInner2.Rows.Add(8);
            rowM = tblInner2.Rows.Add(8);
            Cell2 cellSegTime = rowM.Cells.Add(label, m_UserFontName, 11.0f, RgbColor.Black, RgbColor.White, 4);
            cellSegTime.Border.Color = RgbColor.White;
            cellSegTime.Align = TextAlign.Left;
        }

        /// <summary>
        /// Writes one time entry as "label = duration" in the current Source table, in its
        /// highlighter's color, and mirrors it onto the cover sheet page. The scene cell fill and
        /// the 38-line page break work as in addTimes and use the same shared counter.
        /// </summary>
        private void addTime(Document document, XmlNode timeNode)
        {
            XmlAttributeCollection xatC = timeNode.Attributes;
            if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
            {
                if (seneDesignation == null || seneDesignation == string.Empty)
                {
                    if (firstSeneDesignation != null && firstSeneDesignation != string.Empty &&
                        lastSeneDesignation != null && lastSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                    else if (firstSeneDesignation != null && firstSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = firstSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                    else if (lastSeneDesignation != null && lastSeneDesignation != string.Empty)
                    {
                        rowScene.Cells[0].Text = lastSeneDesignation;
                        seneDesignation = rowScene.Cells[0].Text;
                    }
                }
            }
            prLines++;
            if (prLines >= 38)                                                                // packing one page
            {
                if (tblInner != null && tblInner2 != null)
                {
                    prPageNo++;
                    prLines = 0;			// reset text lines counter

                    Row2 rowInner = tblInner.Rows.Add(600);
                    Cell2 cellInnerC = rowInner.Cells.Add(tblInner2, 2);
                    cellInnerC.Align = TextAlign.Center;

                    page.Elements.Add(tblInner);

                    page = new Page();
                    document.Pages.Add(page);
                    ceTe.BelleTor.PageElements.Path thick = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(thick);
                    ceTe.BelleTor.PageElements.Rectangle rectOuterRound = new ceTe.BelleTor.PageElements.Rectangle(-5f, -10f, 525f, 711f, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rectOuterRound.CornerRadius = 20.0f;
                    ceTe.BelleTor.PageElements.Rectangle rectInnerRound = new ceTe.BelleTor.PageElements.Rectangle(-5f, 10f, 525f, 670f, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectInnerRound.CornerRadius = 25.0f;
                    page.Elements.Add(rectOuterRound);
                    page.Elements.Add(rectInnerRound);

                    tblInner = new Table2(0f, -15f, 550f, 700f);
                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0f;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 innerColumn = tblInner.Columns.Add(530);
                    innerColumn.CellDefault.Align = TextAlign.Center;
                    Column2 innerColumn1 = tblInner.Columns.Add(1);
                    // Both cells of this header row set their own font size afterwards, so the 6
                    // passed for the row is overridden for them.
                    Row2 innerRow = tblInner.Rows.Add(30, m_UserBFontName, 6.0f);
                    string m_sd = string.Empty;
                    if (presentationMediaId != null && presentationMediaId != string.Empty)
                    {
                        m_sd = m_sd + presentationMediaId;
                        if (presentationName != null && presentationName != string.Empty)
                        {
                            m_sd = m_sd + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != string.Empty)
                    {
                        m_sd = m_sd + presentationName;
                    }
                    Cell2 innerCell = innerRow.Cells.Add(m_sd);
                    float xAxisCellFSize = getFontSize(m_sd, m_UserBFontName.Name, 9.0f, 530.0f);
                    innerCell.FontSize = xAxisCellFSize;
                    innerCell.Align = TextAlign.Center;
                    innerCell.Border.Right.LineStyle = LineStyle.None;
                    innerCell.Border.Left.LineStyle = LineStyle.None;
                    innerCell.Border.Top.LineStyle = LineStyle.None;
                    innerCell.Border.Bottom.LineStyle = LineStyle.None;
                    innerCell.VAlign = ceTe.BelleTor.VAlign.Center;
                    innerCell.TextColor = RgbColor.White;
                    Cell2 innerCell1 = innerRow.Cells.Add("");
                    innerCell1.Align = TextAlign.Right;
                    innerCell1.Border.Left.LineStyle = LineStyle.None;
                    innerCell1.Border.Right.LineStyle = LineStyle.None;
                    innerCell1.Border.Top.LineStyle = LineStyle.None;
                    innerCell1.Border.Bottom.LineStyle = LineStyle.None;
                    innerCell1.Font = ceTe.BelleTor.Font.Helvetica;
                    innerCell1.FontSize = 8.0f;
                    innerCell1.VAlign = ceTe.BelleTor.VAlign.Center;
                    innerCell1.TextColor = RgbColor.White;

                    tblInner2 = new Table2(15f, -5f, 573f, 650f);
                    tblInner2.CellDefault.Padding.Value = 0f;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0f;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 columnPgLn = tblInner2.Columns.Add(90);
                    columnPgLn.CellDefault.Align = TextAlign.Center;
                    Column2 columnSource = tblInner2.Columns.Add(370);
                    columnSource.CellDefault.Align = TextAlign.Left;
                    Column2 columnId = tblInner2.Columns.Add(63);
                    columnId.CellDefault.Align = TextAlign.Center;
                    Row2 rowHead = tblInner2.Rows.Add(10);
                    Cell2 cellPgLn = rowHead.Cells.Add("Page/Line", m_UserBFontName, 10f);
                    cellPgLn.Align = TextAlign.Center;
                    cellPgLn.TextColor = RgbColor.Black;
                    cellPgLn.Border.Bottom.Color = RgbColor.Black;
                    cellPgLn.Border.Bottom.Width = 1f;
                    cellPgLn.Border.Bottom.LineStyle = LineStyle.Solid;
                    cellPgLn.Border.Right.Color = RgbColor.Black;
                    cellPgLn.Border.Right.Width = 0f;
                    cellPgLn.Border.Right.LineStyle = LineStyle.Solid;
                    Cell2 cellSource = rowHead.Cells.Add("Source", m_UserBFontName, 10f);
                    cellSource.Align = TextAlign.Center;
                    cellSource.TextColor = RgbColor.Black;
                    cellSource.Border.Bottom.Color = RgbColor.Black;
                    cellSource.Border.Bottom.Width = 1f;
                    cellSource.Border.Bottom.LineStyle = LineStyle.Solid;
                    cellSource.Border.Right.Color = RgbColor.Black;
                    cellSource.Border.Right.Width = 0f;
                    cellSource.Border.Right.LineStyle = LineStyle.Solid;
                    Cell2 cellId = rowHead.Cells.Add("ID", m_UserBFontName, 10f);
                    cellId.Align = TextAlign.Center;
                    cellId.TextColor = RgbColor.Black;
                    cellId.Border.Bottom.Color = RgbColor.Black;
                    cellId.Border.Bottom.Width = 1f;
                    cellId.Border.Bottom.LineStyle = LineStyle.Solid;
                    tblInner2.Rows.Add(8);
                    tblInner2.Rows.Add(8);
                }
            }
            // label and duration stay null unless matching attributes exist. ml, the highlighter
            // value, defaults to empty, which makes the lookup below search for ID 'h'.
            string label = null, duration = null;
            String ml = "";
            foreach (XmlNode xatCnod in xatC)
            {
                if (xatCnod.Name.ToLower() == "label")
                {
                    label = xatCnod.Value.ToString();
                }
                else if (xatCnod.Name.ToLower() == "duration")
                {
                    duration = xatCnod.Value.ToString();
                }
                else if (xatCnod.Name.ToLower() == "highlighter")
                {
                    ml = xatCnod.Value.ToString();
                }
            }
            Row2 rowSegTime = tblInner2.Rows.Add(15);
            // rgbColorPR is a shared field reset to black on every call, so an entry with no
            // matching highlighter row is written in black. The table is filtered by an ID built
            // from the highlighter value; highlighter "2", for example, searches for 'h2'. Each
            // matching row overrides the color, and white is turned into black because the cell
            // background is white.
            rgbColorPR = RgbColor.Black;
            DataRow[] rows = tblHighLights.Select("ID='h" + ml + "'");
            foreach (DataRow row in rows)
            {
                rgbColorPR = getCeteColor(row["Color"].ToString());
                if (rgbColorPR == RgbColor.White)
                {
                    rgbColorPR = RgbColor.Black;
                }
            }

            Cell2 cellSegTime = null;
            // Labels that start with "total" in any case, such as "Total Time", use the bold user
            // font; all others use the regular one.
            if (label.ToLower().StartsWith("total"))
            {
                cellSegTime = rowSegTime.Cells.Add(label + " = " + duration, m_UserBFontName, 11.0f, rgbColorPR, RgbColor.White, 4);
            }
            else
            {
                cellSegTime = rowSegTime.Cells.Add(label + " = " + duration, m_UserFontName, 11.0f, rgbColorPR, RgbColor.White, 4);
            }
            cellSegTime.Border.Color = RgbColor.White;
            cellSegTime.Align = TextAlign.Left;
            // The cover copy goes to the page at coverSheetPageIndex, whatever page the table is
            // on, and coverSheetPageYPos is the cursor it moves. From 100, a total draws its black
            // rule at 100 and its text at 115, leaving the cursor at 110. Any other entry draws
            // its text at 115 and a gray rule at 120, leaving the cursor at 120. Two tabs separate
            // label and duration.
            if (label.ToLower().StartsWith("total"))
            {
                document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label("_____________________________________________________________________", 0, coverSheetPageYPos, 500, 12, m_UserBFontName, 11.0f, TextAlign.Center, RgbColor.Black));
                coverSheetPageYPos += 10;
                document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(label + "\t\t" + duration, 0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11.0f, TextAlign.Center, rgbColorPR));
            }
            else
            {
                coverSheetPageYPos += 10;
                document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(label + "\t\t" + duration, 0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11.0f, TextAlign.Center, rgbColorPR));
                coverSheetPageYPos += 10;
                document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label("____________________________________________________________________", 0, coverSheetPageYPos, 500, 12, m_UserFontName, 11.0f, TextAlign.Center, RgbColor.Gray));
            }
        }

        /// <summary>
        /// Converts the color to hue, saturation and lightness, raises the lightness to at least
        /// minLuminance, and converts back. Hue and saturation are kept, and a color that is
        /// already light enough keeps its lightness. The channels are treated as fractions from 0
        /// to 1: lightness is compared with 0.5, and the result is scaled by 255.
        /// </summary>
        private static ceTe.BelleTor.RgbColor GetLightColor(ceTe.BelleTor.RgbColor input, double minLuminance)
        {
            double sTemp;
            double h;
            double s;
            double l;
            Double r;
            Double g;
            Double b;
            r = input.R;
            g = input.G;
            b = input.B;

            // sTemp holds the smallest channel and max the largest. Their spread delta is zero for
            // grays, which skips the hue and saturation step.
            sTemp = Math.Min(Math.Min(r, g), b);
            double max = Math.Max(Math.Max(r, g), b);
            double delta = max - sTemp;
            h = 0;
            s = 0;
            l = (max + sTemp) / 2.0;

            if (delta > 0)
            {
                // Saturation divides the spread by the sum of the extremes in the darker half, and
                // by 2 minus that sum in the lighter half.
                s = l <= 0.5 ? delta / (max + sTemp) : delta / (2.0 - max - sTemp);

                // Hue is kept as a fraction of a full turn: each branch divides by 6, and the
                // green and blue branches start at one third and two thirds. A negative result
                // from the red branch is wrapped by adding 1. For example, r 1, g 0, b 0.5 gives
                // -0.0833, which becomes 0.9167.
                if (r == max)
                {
                    h = (((g - b) / 6.0) / delta);
                }
                else if (g == max)
                {
                    h = 1.0 / 3.0 + ((b - r) / 6.0) / delta;
                }
                else
                {
                    h = 2.0 / 3.0 + ((r - g) / 6.0) / delta;
                }

                if (h < 0.0)
                {
                    h = (h + 1.0);
                }
                if (h > 1.0)
                {
                    h = (h - 1.0);
                }
                // Scaling by 6 here and dividing by 6 again before the conversion back leaves h1
                // equal to the 0-to-1 hue fraction.
                h = h * 6;
            }
            // This lightness floor is the only change the method makes to the color.
            l = Math.Max(l, minLuminance);
            byte rr, gg, bb;
            if (s == 0.0)
            {
                // Grays map straight to three equal channels. A gray of 0.2 with a floor of 0.8
                // becomes 204 in each channel.
                rr = (byte)(Math.Round(l * 255.0));
                gg = (byte)(Math.Round(l * 255.0));
                bb = (byte)(Math.Round(l * 255.0));
            }
            else
            {
                double tq, p;
                double h1 = h / 6;

                // tq and p are the upper and lower bounds used when converting back to RGB. For
                // pure red with a floor of 0.8, l is 0.8 and s is 1, so tq is 0.8 + 1 - 0.8 = 1.0
                // and p is 1.6 - 1.0 = 0.6.
                if (l < 0.5)
                {
                    tq = l * (1 + s);
                }
                else
                {
                    tq = (l + s) - (l * s);
                }
                p = (2.0 * l) - tq;
                // Three hue offsets (hue plus a third, hue, and hue minus a third) each go through
                // ColorCalc with p and tq. The results in third, quarter and twoNinths become the
                // red, green and blue channels, as the byte assignments show. For pure red the
                // offsets are 1/3, 0 and -1/3.
                double third = h1 + ((double)(1.0 / 3.0));
                double quarter = h1;
                double twoNinths = h1 - ((double)(1.0 / 3.0));
                third = ColorCalc(third, p, tq);
                quarter = ColorCalc(quarter, p, tq);
                twoNinths = ColorCalc(twoNinths, p, tq);
                rr = (byte)(Math.Round(third * 255.0));
                gg = (byte)(Math.Round(quarter * 255.0));
                bb = (byte)(Math.Round(twoNinths * 255.0));
            }
            return new RgbColor(rr, gg, bb);
        }
    }
}
