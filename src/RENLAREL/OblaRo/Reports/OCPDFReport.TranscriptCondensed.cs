/*
 * Walks the report XML depth-first and lays transcript pages out four to a sheet as quadrant
 * tables. It also handles an optional full-size first page, a cover sheet, a highlighter table,
 * and time entries passed to addTimes and addTime. Shared fields carry the layout: tblMain is the
 * sheet's two-column grid, tblInner and tblInner2 hold the pending page's header and lines,
 * curTable is the quadrant slot from 1 to 4, and pageNo and lineNo detect changes. A page is
 * placed only when the next page, transcript or lines element arrives. Highlighter elements must
 * come before lines, since color columns follow tblHighLights' row count.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;

using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {

        /// <summary>
        /// Handles one node according to its element name, then recurses into its children with
        /// intLevel raised by one. The eight rounded rectangles built at the start of every call
        /// frame the four quadrants: a dim gray band and a white panel each for top-left,
        /// top-right, bottom-left and bottom-right. The right pair sits at x 257, and the bottom
        /// pair starts near y 335. Only the pair for the slot being placed is added to a page.
        /// </summary>
        private void createCurvedTranscriptCondensed(XmlNode xnod, int intLevel, Document document)
        {

            // In each top pair the white panel starts 12 units below the gray band, at 2 against
            // -10, which leaves a gray strip across the top of the quadrant where the quadrant
            // table's white header row sits.
            ceTe.BelleTor.PageElements.Rectangle rectTopLeftOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
            rectTopLeftOutline1.CornerRadius = 15;

            ceTe.BelleTor.PageElements.Rectangle rectTopLeftOutline2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 2, 262, 333, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
            rectTopLeftOutline2.CornerRadius = 15;

            ceTe.BelleTor.PageElements.Rectangle rectTopRightOutline1 = new ceTe.BelleTor.PageElements.Rectangle(257, -10, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
            rectTopRightOutline1.CornerRadius = 15;
            ceTe.BelleTor.PageElements.Rectangle rectTopRightOutline2 = new ceTe.BelleTor.PageElements.Rectangle(257, 2, 262, 333, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
            rectTopRightOutline2.CornerRadius = 15;

            // The bottom pairs repeat the top ones lower down: band at 335 and panel at 346, an
            // 11-unit gap against 12 at the top, with a panel one unit taller.
            ceTe.BelleTor.PageElements.Rectangle rectBottomLeftOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, 335, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
            rectBottomLeftOutline1.CornerRadius = 15;
            ceTe.BelleTor.PageElements.Rectangle rectBottomLeftOutline2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 346, 262, 334, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
            rectBottomLeftOutline2.CornerRadius = 15;

            ceTe.BelleTor.PageElements.Rectangle rectBottomRightOutline1 = new ceTe.BelleTor.PageElements.Rectangle(257, 335, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
            rectBottomRightOutline1.CornerRadius = 15;
            ceTe.BelleTor.PageElements.Rectangle rectBottomRightOutline2 = new ceTe.BelleTor.PageElements.Rectangle(257, 346, 262, 334, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
            rectBottomRightOutline2.CornerRadius = 15;


            // Nodes that are not elements, such as text or comments, are ignored together with
            // anything under them.
            if (xnod.NodeType == XmlNodeType.Element)
            {

                if (xnod.Name.ToLower() == "report")
                {
                    // Cover values are cleared first. A report element without covertitle or
                    // coverid therefore leaves the cover without a title label and with an empty
                    // ID label.
                    coverID = null;
                    coverTitle = null;
                    XmlNamedNodeMap attribCol = xnod.Attributes;
                    foreach (XmlNode node in attribCol)
                    {
                        if (node.Name.ToLower() == "covertitle")
                        {
                            coverTitle = node.Value;
                        }
                        else if (node.Name.ToLower() == "coverid")
                        {
                            coverID = node.Value;
                        }
                    }
                }


                if (xnod.Name.ToLower() == "highlighter")
                {
                    System.Data.DataRow tblRow;
                    // Each highlighter element becomes a row in tblHighLights with ID "H" plus its
                    // number, so number 3 gives "H3". Line elements later flag it through
                    // lowercase attributes such as h3, and the row at index j is matched against
                    // h(j+1). A line's highlight therefore reaches the right color column only
                    // when the row at index j was added with number j+1.
                    tblRow = tblHighLights.NewRow();
                    XmlNamedNodeMap attribCol = xnod.Attributes;
                    foreach (XmlNode node in attribCol)
                    {
                        if (node.Name.ToLower() == "number")
                        {
                            tblRow["ID"] = "H" + node.Value;
                        }
                        else if (node.Name.ToLower() == "name")
                        {
                            tblRow["Name"] = node.Value;
                        }
                        else if (node.Name.ToLower() == "color")
                        {
                            // Color text is normalised through System.Drawing.
                            // ColorTranslator.FromHtml parses HTML forms such as #RRGGBB and known
                            // names; when it throws, Color.FromName is used instead. Either way
                            // the stored value is the resulting Color's Name, which line rendering
                            // later passes to getCeteColor. Without a color attribute the Color
                            // column stays unset.
                            string sColor = "White";
                            try
                            {
                                sColor = System.Drawing.ColorTranslator.FromHtml(node.Value.ToString()).Name;
                                tblRow["Color"] = sColor;
                            }
                            catch
                            {
                                sColor = System.Drawing.Color.FromName(node.Value.ToString()).Name;
                                tblRow["Color"] = sColor;
                            }
                        }
                    }
                    // Used starts false. The first line that shows this highlighter sets it to
                    // true, so after the walk it tells which highlighters appear anywhere.
                    tblRow["Used"] = false;
                    tblHighLights.Rows.Add(tblRow);
                }

                if (xnod.Name.ToLower() == "transcript")
                {
                    // A new transcript restarts page and line tracking at 0, so its first line
                    // counts as a change of page and line unless its page or number is itself 0.
                    // Time entries written by addTime go to the cover page at index 0 again.
                    lineNo = 0;
                    pageNo = 0;
                    coverSheetPageIndex = 0;


                    coverPageCount++;
                    // A page left pending from the previous transcript in slot 2, 3 or 4 is closed
                    // here. tblInner2 is nested in a 315-high row of the header table tblInner,
                    // across its three columns, then the frame for the slot is drawn and tblInner
                    // goes into the grid. Nothing is closed here when curTable is 1.
                    if (curTable > 1 && tblMain != null && tblInner != null && tblInner2 != null)
                    {
                        Row2 row;

                        row = tblInner.Rows.Add(315);
                        row.Cells.Add(tblInner2, 3);
                        if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                        {
                            // Frames follow each layout's fill order. TRANSCRIPT_CONDENSED fills
                            // across: slot 1 top-left, 2 top-right, 3 bottom-left, 4 bottom-right.
                            // TRANSCRIPT_CONDENSED_PROPER_LAYOUT fills down first: 1 top-left, 2
                            // bottom-left, 3 top-right, 4 bottom-right.
                            if (curTable == 1 || curTable == 3)
                            {
                                if (curTable == 1)
                                {
                                    page.Elements.Add(rectTopLeftOutline1);
                                    page.Elements.Add(rectTopLeftOutline2);
                                }
                                else if (curTable == 3)
                                {
                                    page.Elements.Add(rectBottomLeftOutline1);
                                    page.Elements.Add(rectBottomLeftOutline2);
                                }
                            }
                            else if (curTable == 2 || curTable == 4)
                            {
                                if (curTable == 2)
                                {
                                    page.Elements.Add(rectTopRightOutline1);
                                    page.Elements.Add(rectTopRightOutline2);
                                }
                                else if (curTable == 4)
                                {
                                    page.Elements.Add(rectBottomRightOutline1);
                                    page.Elements.Add(rectBottomRightOutline2);
                                }
                            }
                        }
                        else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                        {
                            if (curTable == 1 || curTable == 2)
                            {
                                if (curTable == 1)
                                {
                                    page.Elements.Add(rectTopLeftOutline1);
                                    page.Elements.Add(rectTopLeftOutline2);
                                }
                                else if (curTable == 2)
                                {
                                    page.Elements.Add(rectBottomLeftOutline1);
                                    page.Elements.Add(rectBottomLeftOutline2);
                                }
                            }
                            else if (curTable == 3)
                            {
                                page.Elements.Add(rectTopRightOutline1);
                                page.Elements.Add(rectTopRightOutline2);
                            }
                            else if (curTable == 4)
                            {
                                page.Elements.Add(rectBottomRightOutline1);
                                page.Elements.Add(rectBottomRightOutline2);
                            }
                        }

                        if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                        {
                            // In the across layout, slots 1 and 3 open a new 310-high row in
                            // tblMain and take its left cell, and slots 2 and 4 take the right
                            // cell of that row through rowM. rowM is a field, so it still refers
                            // to the opened row when the next slot arrives in a later call. Bottom
                            // quadrants are lifted 10 units by lowering tblInner.Y.
                            if (curTable == 1 || curTable == 3)
                            {
                                rowM = tblMain.Rows.Add(310);
                                if (curTable == 3)
                                {
                                    tblInner.Y = tblInner.Y - 10;
                                }
                                Cell2 cellM = rowM.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                curTable++;
                            }
                            else if (curTable == 2 || curTable == 4)
                            {
                                if (curTable == 4)
                                {
                                    tblInner.Y = tblInner.Y - 10;
                                }
                                Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                cellM2.Border.LineStyle = LineStyle.None;
                                if (curTable == 4)
                                {
                                    // After slot 4 the sheet is full. curTable returns to 1, and
                                    // isFirstPage is cleared so that the next lines element adds a
                                    // new page.
                                    isFirstPage = false;
                                    curTable = 1; //reset for next page
                                }
                                else
                                {
                                    curTable++;
                                }

                            }
                        }
                        else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                        {
                            // In the down layout, slots 1 and 2 each open a row and take its left
                            // cell. Slot 3 is appended to the first row, tblMain.Rows[0], to sit
                            // top-right, and slot 4 is appended to rowM, still the second row, to
                            // sit bottom-right and lifted 10 units.
                            if (curTable == 1 || curTable == 2)
                            {
                                rowM = tblMain.Rows.Add(310);
                                if (curTable == 2)
                                {
                                    tblInner.Y = tblInner.Y - 10;
                                }
                                Cell2 cellM = rowM.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                curTable++;
                            }
                            else if (curTable == 3)
                            {
                                Row2 rowtop = tblMain.Rows[0];
                                Cell2 cellM = rowtop.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                curTable++;
                            }
                            else if (curTable == 4)
                            {
                                tblInner.Y = tblInner.Y - 10;
                                Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                cellM2.Border.LineStyle = LineStyle.None;
                                cellM2.Border.Color = RgbColor.White;
                                isFirstPage = false;
                                curTable = 1; //reset for next page
                            }
                        }


                        // Clearing both tables marks that no page is pending, which the null
                        // checks in the other handlers rely on.
                        tblInner = null;
                        tblInner2 = null;
                    }


                    if (tblMain != null)
                    {
                        // The grid, with however many quadrants it holds, goes onto the current
                        // page before the new transcript's settings are read.
                        page.Elements.Add(tblMain);
                    }

                    XmlNamedNodeMap attribCol = xnod.Attributes;
                    // Name and date feed the page headers. linesperpage is parsed below and again
                    // whenever a page is built; maxlinelength is stored as text.
                    foreach (XmlNode node in attribCol)
                    {
                        if (node.Name.ToLower() == "name")
                        {
                            transcriptName = node.Value;
                        }
                        else if (node.Name.ToLower() == "date")
                        {
                            transcriptDate = node.Value;
                        }
                        else if (node.Name.ToLower() == "linesperpage")
                        {
                            m_linePerPage = node.Value;
                        }
                        else if (node.Name.ToLower() == "maxlinelength")
                        {
                            m_maxLineLength = node.Value;
                        }
                    }
                    // Full-size row height divides 650 units by the lines per page, rounds to one
                    // decimal, and takes 2 off. So 25 lines give 26.0 - 2 = 24.0, and 30 lines
                    // give 21.7 - 2 = 19.7. A value that does not parse counts as 25 lines. An
                    // absent or empty value leaves m_rowHeight as it was.
                    if (m_linePerPage != null && m_linePerPage != String.Empty)
                    {
                        float fLines = 25F;
                        try
                        {
                            fLines = Single.Parse(m_linePerPage);
                        }
                        catch
                        {
                            fLines = 25F;
                        }
                        m_rowHeight = (float)Math.Round((decimal)(650F / fLines), 1) - 2F;
                    }  // default Y for 25 lines

                    // The first-page-full setting chooses the font and line-length settings. "no"
                    // uses the settings of the current PDF type. "yes" on a document with exactly
                    // two pages uses the standard transcript settings for the full-size page.
                    if (m_firstPageFull.ToLower() == "no")
                    {
                        setFontsizeAndLineLength(PdfType);
                    }
                    else if (m_firstPageFull.ToLower() == "yes" && document.Pages.Count == 2)
                    {
                        setFontsizeAndLineLength(OCPDFReport.PDFType.TRANSCRIPT_STANDARD);
                    }

                    // add new cover sheet
                    if (document.Pages.Count <= 1)
                    {
                        // The cover is drawn only while the document has at most one page, so
                        // later transcripts in the same run add no cover. It gets the framed
                        // style, a path, and a white label near the bottom.
                        Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                        page.Elements.Add(path);
                        ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                        rectFullPageOutline.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                        rectFullPageOutline1.CornerRadius = 25;
                        ceTe.BelleTor.PageElements.Label lbl = null;

                        if (m_firstPageFull.ToLower() == "yes" && document.Pages.Count == 2)
                        {
                            lbl = new ceTe.BelleTor.PageElements.Label("", 30, 685, 200, 12, m_UserBFontName, 9F, RgbColor.White);
                        }
                        else
                        {
                            lbl = new ceTe.BelleTor.PageElements.Label("", 30, 682, 200, 12, m_UserBFontName, 9F, RgbColor.White);
                        }
                        ceTe.BelleTor.PageElements.Image img = null;

                        // turn on/off image loading
                        if ((m_ImageUrl != null) && (m_ImageUrl != String.Empty))
                        {
                            // The logo image is optional. When the image constructor throws, the
                            // failure is swallowed and the cover is drawn without it; otherwise
                            // the image is placed at 200, 570 and sized to 120 by 60.
                            try
                            {
                                img = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
                            }
                            catch
                            {
                                img = null;
                            }
                        }

                        page.Elements.Add(rectFullPageOutline);
                        page.Elements.Add(rectFullPageOutline1);
                        page.Elements.Add(lbl);
                        if (img != null)
                        {
                            img.Height = 60F;
                            img.Width = 120F;
                            page.Elements.Add(img);
                        }
                        // transcriptPageIndex records the cover page's index, through which the
                        // title label is added to it.
                        transcriptPageIndex = document.Pages.Count - 1;
                        coverSheetPageYPos = 70;
                        // write report title
                        float fTitleFontSize = getFontSize(coverTitle, m_UserFontName.Name, 30F, 500);

                        string sPdfName = String.Empty;
                        if (PdfType == PDFType.TRANSCRIPT_CONDENSED)
                        {
                            sPdfName = "Condensed Transcript Report";
                        }
                        else if (PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                        {
                            sPdfName = "Condensed Transcript Report";
                        }

                        // Add List of transcripts to one of the first pages
                        coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                        // coverSheetPageYPos is the vertical cursor on the cover sheet. It is set
                        // to the list position before addTranscriptList runs, and addTime
                        // continues from it when it writes time entries to the cover page.
                        addTranscriptList(document);
                        // The ID label's font starts at 9 points and is fitted to a 300-unit
                        // width.
                        float fIDFont = getFontSize(presentationMediaId, m_UserBFontName.Name, 9F, 300);
                        if ((coverTitle != null) && (coverTitle != String.Empty))
                        {
                            // The title is drawn at a fixed 30 points, centred in a 500 by 150 box
                            // near the top of the cover.
                            fTitleFontSize = 30F;
                            ceTe.BelleTor.PageElements.Label lblTitle = new Label(coverTitle, 0, 50, 500, 150, m_UserFontName, fTitleFontSize, TextAlign.Center, RgbColor.Black);
                            document.Pages[transcriptPageIndex].Elements.Add(lblTitle);
                        }

                        string sCoverId;
                        // With no cover ID the label is empty; otherwise it reads "ID:" followed
                        // by the value, for example "ID:A12".
                        if ((coverID == null) || (coverID == String.Empty))
                        {
                            sCoverId = "";
                        }
                        else
                        {
                            sCoverId = "ID:" + coverID;
                        }
                        page.Elements.Add(new Label(sCoverId, 20, 685, 300, 12, m_UserBFontName, fIDFont, TextAlign.Left, RgbColor.White));
                        // The report name is drawn in white near the top edge, at y -7, inside the
                        // dim gray band of the frame.
                        page.Elements.Add(new Label(sPdfName, 10, -7, 500, 50, m_UserBFontName, 11F, TextAlign.Center, RgbColor.White));
                    }

                    // Ending the transcript with curTable 1, no grid, and isFirstPage false makes
                    // the next lines element start a new page and a new grid.
                    curTable = 1;
                    isFirstPage = false;
                    tblMain = null;
                }
                else if (xnod.Name.ToLower() == "lines")
                {
                    // A lines element opens a new sheet only when the slot counter is back at 1.
                    // The previous grid is placed, and a page is added unless isFirstPage shows
                    // that the current page was just created and has not yet received a grid.
                    if (curTable == 1)
                    {
                        if (tblMain != null)
                        {
                            page.Elements.Add(tblMain);
                        }

                        if (!isFirstPage)
                        {
                            page = new Page();
                            document.Pages.Add(page);
                            // Full-size mode ends once the document has more than two pages. A
                            // quadrant sheet gets a borderless dim gray background with a panel,
                            // and isFirstPage is set so no second page is added before this one is
                            // used. In full-size mode the page gets the single-page framed style,
                            // and isFirstPage stays false.
                            if (document.Pages.Count > 2)
                            {
                                isFirstPageFull = false;
                            }
                            if (!isFirstPageFull)
                            {
                                Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                page.Elements.Add(path);
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 710, RgbColor.Black, RgbColor.DimGray, 0, LineStyle.None);
                                rectFullPageOutline.CornerRadius = 20;
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 688, RgbColor.Black, RgbColor.White, 0, LineStyle.None);
                                rectFullPageOutline1.CornerRadius = 20;
                                page.Elements.Add(rectFullPageOutline);
                                page.Elements.Add(rectFullPageOutline1);
                                isFirstPage = true;
                            }
                            else
                            {
                                Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                page.Elements.Add(path);
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                                rectFullPageOutline.CornerRadius = 20;
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                                rectFullPageOutline1.CornerRadius = 25;
                                page.Elements.Add(rectFullPageOutline);
                                page.Elements.Add(rectFullPageOutline1);
                                isFirstPage = false;
                            }
                        }


                        // Each sheet's grid is 650 by 715 with two 255-wide borderless columns,
                        // and quadrant tables are placed into its cells.
                        tblMain = new Table2(0, -10, 650, 715);
                        tblMain.Columns.Add(255);
                        tblMain.Columns.Add(255);
                        tblMain.Border.LineStyle = LineStyle.None;
                        tblMain.Border.Bottom.LineStyle = LineStyle.None;
                        tblMain.Border.Top.LineStyle = LineStyle.None;
                        tblMain.Border.Left.LineStyle = LineStyle.None;
                        tblMain.Border.Right.LineStyle = LineStyle.None;
                        tblMain.Border.Width = 0;
                    }
                    // A page still pending in slot 1 while quadrant mode is on is closed into the
                    // new grid here. Its table is nested in a 315-high row, its frame goes
                    // top-left, it opens the first grid row in either layout, and curTable moves
                    // to 2.
                    if (curTable == 1 && tblMain != null && tblInner != null && tblInner2 != null)
                    {
                        if (isFirstPageFull == false)
                        {
                            Row2 row;

                            row = tblInner.Rows.Add(315);
                            row.Cells.Add(tblInner2, 3);
                            if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                            {
                                if (curTable == 1 || curTable == 3)
                                {
                                    if (curTable == 1)
                                    {
                                        page.Elements.Add(rectTopLeftOutline1);
                                        page.Elements.Add(rectTopLeftOutline2);
                                    }
                                    else if (curTable == 3)
                                    {
                                        page.Elements.Add(rectBottomLeftOutline1);
                                        page.Elements.Add(rectBottomLeftOutline2);
                                    }
                                }
                                else if (curTable == 2 || curTable == 4)
                                {
                                    if (curTable == 2)
                                    {
                                        page.Elements.Add(rectTopRightOutline1);
                                        page.Elements.Add(rectTopRightOutline2);
                                    }
                                    else if (curTable == 4)
                                    {
                                        page.Elements.Add(rectBottomRightOutline1);
                                        page.Elements.Add(rectBottomRightOutline2);
                                    }
                                }
                            }
                            else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                            {
                                if (curTable == 1 || curTable == 2)
                                {
                                    if (curTable == 1)
                                    {
                                        page.Elements.Add(rectTopLeftOutline1);
                                        page.Elements.Add(rectTopLeftOutline2);
                                    }
                                    else if (curTable == 2)
                                    {
                                        page.Elements.Add(rectBottomLeftOutline1);
                                        page.Elements.Add(rectBottomLeftOutline2);
                                    }
                                }
                                else if (curTable == 3)
                                {
                                    page.Elements.Add(rectTopRightOutline1);
                                    page.Elements.Add(rectTopRightOutline2);
                                }
                                else if (curTable == 4)
                                {
                                    page.Elements.Add(rectBottomRightOutline1);
                                    page.Elements.Add(rectBottomRightOutline2);
                                }
                            }

                            if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                            {
                                if (curTable == 1 || curTable == 3)
                                {
                                    rowM = tblMain.Rows.Add(310);
                                    if (curTable == 3)
                                    {
                                        tblInner.Y = tblInner.Y - 10;
                                    }
                                    Cell2 cellM = rowM.Cells.Add(tblInner);
                                    cellM.Border.LineStyle = LineStyle.None;
                                    curTable++;
                                }
                                else if (curTable == 2 || curTable == 4)
                                {
                                    if (curTable == 4)
                                    {
                                        tblInner.Y = tblInner.Y - 10;
                                    }
                                    Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                    cellM2.Border.LineStyle = LineStyle.None;
                                    if (curTable == 4)
                                    {
                                        isFirstPage = false;
                                        curTable = 1; //reset for next page
                                    }
                                    else
                                    {
                                        curTable++;
                                    }

                                }
                            }
                            else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                            {
                                if (curTable == 1 || curTable == 2)
                                {
                                    rowM = tblMain.Rows.Add(310);
                                    if (curTable == 2)
                                    {
                                        tblInner.Y = tblInner.Y - 10;
                                    }
                                    Cell2 cellM = rowM.Cells.Add(tblInner);
                                    cellM.Border.LineStyle = LineStyle.None;
                                    curTable++;
                                }
                                else if (curTable == 3)
                                {
                                    Row2 rowtop = tblMain.Rows[0];
                                    Cell2 cellM = rowtop.Cells.Add(tblInner);
                                    cellM.Border.LineStyle = LineStyle.None;
                                    curTable++;
                                }
                                else if (curTable == 4)
                                {
                                    tblInner.Y = tblInner.Y - 10;
                                    Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                    cellM2.Border.LineStyle = LineStyle.None;
                                    cellM2.Border.Color = RgbColor.White;
                                    isFirstPage = false;
                                    curTable = 1; //reset for next page
                                }
                            }

                            tblInner = null;
                            tblInner2 = null;
                        }
                    }
                }
                else if (xnod.Name.ToLower() == "line")
                {
                    //check for highlghter

                    hColor = new string[tblHighLights.Rows.Count];
                    // hColor holds one color name per highlighter row for the current line. Each
                    // entry is reset to "White", which rendering treats as no highlight.
                    for (int j = 0; j < tblHighLights.Rows.Count; j++)
                    {
                        hColor[j] = "White";
                    }


                    XmlNamedNodeMap attribCol = xnod.Attributes;
                    foreach (XmlNode node in attribCol)
                    {

                        // The page, number, prefix and text are kept in shared fields, so an
                        // attribute missing from this element keeps the value from the previous
                        // line.
                        if (node.Name.ToLower() == "page")
                        {
                            linePage = node.Value.ToString();
                        }
                        else if (node.Name.ToLower() == "number")
                        {
                            lineNumber = node.Value.ToString();
                        }
                        else if (node.Name.ToLower() == "prefix")
                        {
                            linePrefix = node.Value.ToString();
                        }
                        else if (node.Name.ToLower() == "text")
                        {
                            lineText = node.Value.ToString();
                        }
                        else if (node.Name.StartsWith("h"))
                        {
                            // Any other attribute whose name starts with a lowercase h is a
                            // highlighter flag. When its value is "true" in any case and a row
                            // with that ID exists, the row's color goes to the slot whose index
                            // matches its number. For example, h2 on a row stored as H2 sets
                            // hColor[1].
                            DataRow[] rows = tblHighLights.Select("ID='" + COCHelper.SQLEncode(node.Name) + "'");
                            if (rows.Length > 0)
                            {
                                if (node.Value.ToLower() == "true")
                                {

                                    for (int j = 0; j < tblHighLights.Rows.Count; j++)
                                    {
                                        if (rows[0]["ID"].ToString().ToLower() == "h" + (j + 1))
                                        {
                                            hColor[j] = rows[0]["Color"].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Full-size first-page mode: each transcript page gets a whole sheet of its
                    // own until the document reaches three pages.
                    if (isFirstPageFull)
                    {
                        if (linePage != pageNo.ToString())
                        {
                            // On a page change the pending full-size page is closed: tblInner2
                            // goes into a 600-high row of tblInner, and tblInner goes straight
                            // onto the current page rather than into a grid. A pageNo of 0 means
                            // no page is pending yet.
                            if (tblInner != null && tblInner2 != null && pageNo != 0)
                            {
                                Row2 row;

                                row = tblInner.Rows.Add(600);
                                Cell2 cellM2 = row.Cells.Add(tblInner2, 3);
                                cellM2.Align = TextAlign.Center;
                                page.Elements.Add(tblInner);

                                // If the document has two pages, adding another would make three,
                                // so full-size mode ends and the quadrant layout starts at slot 1.
                                // While the mode continues, each closed page is followed by a new
                                // framed page.
                                if (document.Pages.Count + 1 == 3)
                                {
                                    isFirstPageFull = false;
                                    curTable = 1;
                                }
                                if (isFirstPageFull == true)
                                {
                                    page = new Page();
                                    document.Pages.Add(page);
                                    Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                    page.Elements.Add(path);
                                    ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                                    rectFullPageOutline.CornerRadius = 20;
                                    ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                                    rectFullPageOutline1.CornerRadius = 25;
                                    page.Elements.Add(rectFullPageOutline);
                                    page.Elements.Add(rectFullPageOutline1);
                                }
                                else if (curTable == 1 && tblMain != null)
                                {
                                    if (tblMain != null)
                                    {
                                        // The grid is placed when the setting is "no", or when it
                                        // is "yes" and the document has more than three pages.
                                        if ((m_firstPageFull.ToLower() == "yes" && document.Pages.Count > 3) || m_firstPageFull.ToLower() == "no")
                                        {
                                            page.Elements.Add(tblMain);
                                        }
                                    }

                                    if (!isFirstPage)
                                    {
                                        page = new Page();
                                        document.Pages.Add(page);
                                        Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                        page.Elements.Add(path);
                                        ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 710, RgbColor.Black, RgbColor.DimGray, 0, LineStyle.None);
                                        rectFullPageOutline.CornerRadius = 20;
                                        ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 688, RgbColor.Black, RgbColor.White, 0, LineStyle.None);
                                        rectFullPageOutline1.CornerRadius = 20;
                                        page.Elements.Add(rectFullPageOutline);
                                        page.Elements.Add(rectFullPageOutline1);
                                        isFirstPage = true;
                                    }
                                    tblMain = new Table2(0, -10, 650, 715);
                                    tblMain.Columns.Add(255);
                                    tblMain.Columns.Add(255);
                                    tblMain.Border.LineStyle = LineStyle.None;
                                    tblMain.Border.Bottom.LineStyle = LineStyle.None;
                                    tblMain.Border.Top.LineStyle = LineStyle.None;
                                    tblMain.Border.Left.LineStyle = LineStyle.None;
                                    tblMain.Border.Right.LineStyle = LineStyle.None;
                                    tblMain.Border.Width = 0;
                                }
                            }

                            if (isFirstPageFull == true)
                            {
                                // linePage has to be an integer string here, because int.Parse
                                // throws a FormatException otherwise.
                                pageNo = int.Parse(linePage);
                                tblInner = new Table2(0, -15, 480, 700);
                                tblInner.CellDefault.Border.Width = 0;
                                tblInner.Border.Color = RgbColor.White;
                                tblInner.CellDefault.Padding.Value = 0;
                                tblInner.CellSpacing = 0;
                                tblInner.Border.LineStyle = LineStyle.None;
                                tblInner.Border.Left.LineStyle = LineStyle.None;
                                tblInner.Border.Right.LineStyle = LineStyle.None;
                                tblInner.Border.Top.LineStyle = LineStyle.None;
                                tblInner.Border.Bottom.LineStyle = LineStyle.None;
                                tblInner.CellDefault.Align = TextAlign.Center;
                                // Full-size header table: columns of 130, 230 and 110 units for
                                // the date, transcript name and page number.
                                Column2 col = tblInner.Columns.Add(130);
                                col.CellDefault.Align = TextAlign.Center;
                                tblInner.Columns.Add(230);
                                tblInner.Columns.Add(110);
                                // The header row is 30 high with white text centred vertically.
                                // The date and page number use bold Helvetica at 8 points, and the
                                // name uses the user bold font fitted to 230 units from 9 points.
                                Row2 rowTemp = tblInner.Rows.Add(30, m_UserBFontName, 14);
                                rowTemp.CellDefault.TextColor = RgbColor.White;
                                rowTemp.CellDefault.VAlign = VAlign.Center;
                                Cell2 cellTemp = rowTemp.Cells.Add(transcriptDate);
                                cellTemp.Align = TextAlign.Center;
                                cellTemp.Border.Right.LineStyle = LineStyle.None;
                                cellTemp.Border.Left.LineStyle = LineStyle.None;
                                cellTemp.Border.Top.LineStyle = LineStyle.None;
                                cellTemp.Border.Bottom.LineStyle = LineStyle.None;
                                cellTemp.Font = Font.HelveticaBold;
                                cellTemp.FontSize = 8;

                                Cell2 cellTemp2 = rowTemp.Cells.Add(transcriptName);
                                float f = getFontSize(transcriptName, m_UserBFontName.Name, 9F, 230);
                                cellTemp2.FontSize = f;
                                cellTemp2.Align = TextAlign.Center;
                                cellTemp2.Border.Right.LineStyle = LineStyle.None;
                                cellTemp2.Border.Left.LineStyle = LineStyle.None;
                                cellTemp2.Border.Top.LineStyle = LineStyle.None;
                                cellTemp2.Border.Bottom.LineStyle = LineStyle.None;
                                Cell2 cellTemp3 = rowTemp.Cells.Add("Page " + pageNo + "  ");
                                cellTemp3.Align = TextAlign.Right;
                                cellTemp3.Border.Left.LineStyle = LineStyle.None;
                                cellTemp3.Border.Right.LineStyle = LineStyle.None;
                                cellTemp3.Border.Top.LineStyle = LineStyle.None;
                                cellTemp3.Border.Bottom.LineStyle = LineStyle.None;
                                cellTemp3.Font = Font.HelveticaBold;
                                cellTemp3.TextColor = RgbColor.White;
                                cellTemp3.FontSize = 8;

                                tblInner2 = new Table2(0, 0, 460, 650);
                                tblInner2.CellDefault.Padding.Value = 0;
                                tblInner2.CellSpacing = 0;
                                tblInner2.Border.LineStyle = LineStyle.None;
                                tblInner2.Border.Left.LineStyle = LineStyle.None;
                                tblInner2.Border.Right.LineStyle = LineStyle.None;
                                tblInner2.Border.Top.LineStyle = LineStyle.None;
                                tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                                // Full-size lines table: a 2-wide margin, then a 4-wide color bar
                                // and a 2-wide gap per highlighter, another 2-wide gap, the
                                // line-number column and the text column. With two highlighters
                                // the columns before the number take 2 + 12 + 2 = 16 units. The
                                // empty first row, m_rowHeight high, spaces the text from the
                                // header.
                                Column2 col2 = tblInner2.Columns.Add(2);
                                col2.CellDefault.Border.LineStyle = LineStyle.None;
                                for (int i = 0; i < tblHighLights.Rows.Count; i++)
                                {
                                    Column2 col3 = tblInner2.Columns.Add(4);
                                    col3.CellDefault.Border.LineStyle = LineStyle.None;
                                    Column2 col4 = tblInner2.Columns.Add(2);
                                    col4.CellDefault.Border.LineStyle = LineStyle.None;
                                }
                                Column2 col5 = tblInner2.Columns.Add(2);
                                col5.CellDefault.Border.LineStyle = LineStyle.None;
                                Column2 colL = tblInner2.Columns.Add((float)m_pageLineCellWidth);
                                colL.CellDefault.Border.Color = RgbColor.White;
                                colL.CellDefault.Align = TextAlign.Right;
                                Column2 colT = tblInner2.Columns.Add((float)m_textCellWidth);
                                colT.CellDefault.Align = TextAlign.Left;
                                colT.CellDefault.Border.Color = RgbColor.White;
                                Row2 dummyRow = tblInner2.Rows.Add(m_rowHeight);
                            }
                            else if (linePage != pageNo.ToString())
                            {
                                // Quadrant mode on a page change: the pending page is closed into
                                // its slot before the new one is built.
                                if (tblMain != null && tblInner != null && tblInner2 != null && pageNo != 0)
                                {
                                    // With "no", the lines table is nested and the page placed
                                    // into the grid. With "yes", that happens only for a page
                                    // change on line "1" while the document does not have exactly
                                    // three pages. The slot's frame is drawn and both tables are
                                    // cleared whatever the outcome of this test.
                                    if (m_firstPageFull.ToLower() == "no" || (m_firstPageFull.ToLower() == "yes" && document.Pages.Count != 3 && lineNumber == "1"))
                                    {
                                        Row2 row;

                                        row = tblInner.Rows.Add(320);
                                        row.Cells.Add(tblInner2, 3);
                                    }
                                    if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                                    {
                                        if (curTable == 1 || curTable == 3)
                                        {
                                            if (curTable == 1)
                                            {
                                                page.Elements.Add(rectTopLeftOutline1);
                                                page.Elements.Add(rectTopLeftOutline2);
                                            }
                                            else if (curTable == 3)
                                            {
                                                page.Elements.Add(rectBottomLeftOutline1);
                                                page.Elements.Add(rectBottomLeftOutline2);
                                            }
                                        }
                                        else if (curTable == 2 || curTable == 4)
                                        {
                                            if (curTable == 2)
                                            {
                                                page.Elements.Add(rectTopRightOutline1);
                                                page.Elements.Add(rectTopRightOutline2);
                                            }
                                            else if (curTable == 4)
                                            {
                                                page.Elements.Add(rectBottomRightOutline1);
                                                page.Elements.Add(rectBottomRightOutline2);
                                            }
                                        }
                                    }
                                    else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                                    {
                                        if (curTable == 1 || curTable == 2)
                                        {
                                            if (curTable == 1)
                                            {
                                                page.Elements.Add(rectTopLeftOutline1);
                                                page.Elements.Add(rectTopLeftOutline2);
                                            }
                                            else if (curTable == 2)
                                            {
                                                page.Elements.Add(rectBottomLeftOutline1);
                                                page.Elements.Add(rectBottomLeftOutline2);
                                            }
                                        }
                                        else if (curTable == 3)
                                        {
                                            page.Elements.Add(rectTopRightOutline1);
                                            page.Elements.Add(rectTopRightOutline2);
                                        }
                                        else if (curTable == 4)
                                        {
                                            page.Elements.Add(rectBottomRightOutline1);
                                            page.Elements.Add(rectBottomRightOutline2);
                                        }
                                    }

                                    if (m_firstPageFull.ToLower() == "no" || (m_firstPageFull.ToLower() == "yes" && document.Pages.Count != 3 && lineNumber == "1"))
                                    {
                                        // Placement follows the same slot rules as in the
                                        // transcript handler. Bottom quadrants are lifted 10
                                        // units, and slot 4 returns the counter to 1.
                                        if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                                        {
                                            if (curTable == 1 || curTable == 3)
                                            {
                                                rowM = tblMain.Rows.Add(310);
                                                if (curTable == 3)
                                                {
                                                    tblInner.Y = tblInner.Y - 10;
                                                }
                                                Cell2 cellM = rowM.Cells.Add(tblInner);
                                                cellM.Border.LineStyle = LineStyle.None;
                                                curTable++;
                                            }
                                            else if (curTable == 2 || curTable == 4)
                                            {
                                                if (curTable == 4)
                                                {
                                                    tblInner.Y = tblInner.Y - 10;
                                                }
                                                Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                                cellM2.Border.LineStyle = LineStyle.None;
                                                if (curTable == 4)
                                                {
                                                    isFirstPage = false;
                                                    curTable = 1; //reset for next page
                                                }
                                                else
                                                {
                                                    curTable++;
                                                }
                                            }
                                        }
                                        else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                                        {
                                            if (curTable == 1 || curTable == 2)
                                            {
                                                rowM = tblMain.Rows.Add(310);
                                                if (curTable == 2)
                                                {
                                                    tblInner.Y = tblInner.Y - 10;
                                                }
                                                Cell2 cellM = rowM.Cells.Add(tblInner);
                                                cellM.Border.LineStyle = LineStyle.None;
                                                curTable++;
                                            }
                                            else if (curTable == 3)
                                            {
                                                Row2 rowtop = tblMain.Rows[0];
                                                Cell2 cellM = rowtop.Cells.Add(tblInner);
                                                cellM.Border.LineStyle = LineStyle.None;
                                                curTable++;
                                            }
                                            else if (curTable == 4)
                                            {
                                                tblInner.Y = tblInner.Y - 10;
                                                Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                                cellM2.Border.LineStyle = LineStyle.None;
                                                isFirstPage = false;
                                                curTable = 1; //reset for next page
                                            }
                                        }
                                    }

                                    tblInner = null;
                                    tblInner2 = null;
                                }

                                pageNo = int.Parse(linePage);
                                // A new quadrant page starts. Its header table has columns of 50,
                                // 160 and 50 units for date, name and page number, and each font
                                // is fitted to its column from 8 points and drawn in white.
                                tblInner = new Table2(5, -5, 350, 350);
                                tblInner.CellDefault.Border.LineStyle = LineStyle.Solid;
                                tblInner.CellDefault.Padding.Value = 0;
                                tblInner.CellSpacing = 0;
                                tblInner.CellDefault.Border.Width = 0;
                                tblInner.Border.Width = 0;
                                tblInner.Columns.Add(50);
                                tblInner.Columns.Add(160);
                                tblInner.Columns.Add(50);
                                float fHeaderFont = getFontSize(transcriptDate, m_UserBFontName.Name, 8F, 50);
                                Row2 rowTemp = tblInner.Rows.Add(15, m_UserBFontName, 6);
                                rowTemp.CellDefault.VAlign = VAlign.Center;
                                Cell2 cellTemp = rowTemp.Cells.Add(transcriptDate);
                                cellTemp.Align = TextAlign.Right;
                                cellTemp.Border.Right.LineStyle = LineStyle.None;
                                cellTemp.Font = Font.Helvetica;
                                cellTemp.FontSize = fHeaderFont;
                                cellTemp.TextColor = RgbColor.White;

                                Cell2 cellTemp2 = rowTemp.Cells.Add(transcriptName);
                                fHeaderFont = getFontSize(transcriptName, m_UserBFontName.Name, 8F, 160);
                                cellTemp2.FontSize = fHeaderFont;
                                cellTemp2.Align = TextAlign.Center;
                                cellTemp2.Border.Right.LineStyle = LineStyle.None;
                                cellTemp2.Border.Left.LineStyle = LineStyle.None;
                                cellTemp2.TextColor = RgbColor.White;

                                fHeaderFont = getFontSize("Page " + pageNo + "  ", m_UserBFontName.Name, 8F, 50);
                                Cell2 cellTemp3 = rowTemp.Cells.Add("Page " + pageNo + "  ");
                                cellTemp3.Align = TextAlign.Left;
                                cellTemp3.Border.Left.LineStyle = LineStyle.None;
                                cellTemp3.Font = Font.Helvetica;
                                cellTemp3.FontSize = fHeaderFont;
                                cellTemp3.TextColor = RgbColor.White;

                                float fInnerHeight = 310F;
                                float recLines = 25F;
                                if (m_linePerPage != null && m_linePerPage != String.Empty)
                                {
                                    try
                                    {
                                        recLines = Single.Parse(m_linePerPage);
                                    }
                                    catch
                                    {
                                        recLines = 25F;
                                    }
                                }
                                if (recLines <= 25)
                                {
                                    fInnerHeight = 310F;
                                }
                                else if (recLines > 25 && recLines <= 27)
                                {
                                    fInnerHeight = 315F;
                                }
                                else if (recLines > 27 && recLines <= 28)
                                {
                                    fInnerHeight = 320F;
                                }
                                else if (recLines > 28 && recLines <= 29)
                                {
                                    fInnerHeight = 325F;
                                }
                                else if (recLines > 29)
                                {
                                    fInnerHeight = 335F;
                                }
                                if (recLines <= 28)
                                {
                                    tblInner2 = new Table2(2.5F, 0, 255, fInnerHeight);
                                }
                                else if (recLines <= 29)
                                {
                                    tblInner2 = new Table2(2.5F, -2, 255, fInnerHeight);
                                }
                                else
                                {
                                    tblInner2 = new Table2(2.5F, -5, 255, fInnerHeight);
                                }
                                tblInner2.CellDefault.Padding.Value = -1.5F;
                                tblInner2.CellSpacing = -1.5F;
                                tblInner2.CellDefault.Border.Width = 0;
                                tblInner2.Border.LineStyle = LineStyle.None;
                                tblInner2.Border.Left.LineStyle = LineStyle.None;
                                tblInner2.Border.Right.LineStyle = LineStyle.None;
                                tblInner2.Border.Top.LineStyle = LineStyle.None;
                                tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                                tblInner2.Border.Width = 0;
                                // Quadrant columns: a 1-wide margin, a 2-wide color bar and a
                                // 0.5-wide gap per highlighter, a 1-wide gap, 20 units for the
                                // line number and 195 for the text. With three highlighters these
                                // add up to 1 + 7.5 + 1 + 20 + 195 = 224.5 of the table's 255.
                                Column2 col2 = tblInner2.Columns.Add(1);
                                col2.CellDefault.Border.LineStyle = LineStyle.None;
                                for (int i = 0; i < tblHighLights.Rows.Count; i++)
                                {
                                    Column2 col3 = tblInner2.Columns.Add(2);
                                    col3.CellDefault.Border.LineStyle = LineStyle.None;
                                    Column2 col4 = tblInner2.Columns.Add(0.5F);
                                    col4.CellDefault.Border.LineStyle = LineStyle.None;
                                }
                                Column2 col5 = tblInner2.Columns.Add(1);
                                col5.CellDefault.Border.LineStyle = LineStyle.None;
                                Column2 colL = tblInner2.Columns.Add(20);
                                colL.CellDefault.Border.Color = RgbColor.White;
                                colL.CellDefault.Align = TextAlign.Right;
                                Column2 colT = tblInner2.Columns.Add(195);
                                colT.CellDefault.Align = TextAlign.Left;
                                colT.CellDefault.Border.Color = RgbColor.White;

                                Row2 dummyRow = null;
                                // The empty first row pads the top of the lines: 20 high up to 27
                                // lines, 15 at 28, and -2 beyond. It gets one empty cell for each
                                // column, 1 plus 2 per highlighter plus 3, which matches the 2 per
                                // highlighter plus 4 columns defined above.
                                if (recLines <= 27)
                                {
                                    dummyRow = tblInner2.Rows.Add(20);
                                }
                                else if (recLines > 27 && recLines <= 28)
                                {
                                    dummyRow = tblInner2.Rows.Add(15);
                                }
                                else
                                {
                                    dummyRow = tblInner2.Rows.Add(-2);
                                }
                                dummyRow.Cells.Add(String.Empty);
                                for (int i = 0; i < tblHighLights.Rows.Count; i++)
                                {
                                    dummyRow.Cells.Add(String.Empty);
                                    dummyRow.Cells.Add(String.Empty);
                                }
                                dummyRow.Cells.Add(String.Empty);
                                dummyRow.Cells.Add(String.Empty);
                                dummyRow.Cells.Add(String.Empty);
                            }
                        }
                        if (isFirstPageFull == true)
                        {
                            // Rendering on a full-size page. A line whose number equals the last
                            // one rendered is skipped, and the number has to parse as an integer.
                            if (lineNumber != lineNo.ToString())
                            {
                                lineNo = int.Parse(lineNumber);
                                Row2 row;
                                bool hRowUsed = false;

                                // Each row fills the columns in order: a white margin cell, a bar
                                // and a white gap per highlighter, a white gap, then the number
                                // and the text. The cell count therefore matches the column count.
                                row = tblInner2.Rows.Add(m_rowHeight);

                                Cell2 cellfA00 = row.Cells.Add("");
                                cellfA00.BackgroundColor = RgbColor.White;

                                RgbColor cUsedHighLightColor = RgbColor.White;
                                for (int i = 0; i < tblHighLights.Rows.Count; i++)
                                {
                                    RgbColor colorL = getCeteColor(hColor[i]);

                                    Cell2 cellA = row.Cells.Add("");
                                    cellA.BackgroundColor = colorL;
                                    if (colorL != RgbColor.White)
                                    {
                                        // When several highlighters mark the line, the last
                                        // non-white one in table order sets the tint. For example,
                                        // yellow on h1 and blue on h3 give blue.
                                        cUsedHighLightColor = colorL;
                                        hRowUsed = true;
                                        tblHighLights.Rows[i]["Used"] = true;
                                    }
                                    Cell2 cellfA = row.Cells.Add("");
                                    cellfA.BackgroundColor = RgbColor.White;
                                }

                                Cell2 cellfA0 = row.Cells.Add("");
                                cellfA0.BackgroundColor = RgbColor.White;

                                String prString = String.Empty;
                                if ((linePrefix != null) && (linePrefix != String.Empty))
                                {
                                    // A prefix is written as three spaces, the prefix, ". " and
                                    // the text. The Trim that follows removes those leading
                                    // spaces, so "Q" and "Why" give "Q. Why". The replacement
                                    // turns each run of exactly five spaces into one, so ten
                                    // spaces become two and four stay four.
                                    prString = "   " + linePrefix + ". " + lineText;
                                }
                                else
                                {
                                    prString = lineText;
                                }
                                float fFontI = m_lineFontSize;
                                float fFontII = m_lineFontSize;
                                if (hRowUsed == true)
                                {
                                    RgbColor c = RgbColor.White;
                                    // The number and text backgrounds get a lightened tint only
                                    // when the user option is on. Otherwise they stay white and
                                    // only the color bars show the highlight. Highlighted lines
                                    // use the bold font.
                                    if (m_bUserHighlightTranscriptText == true)
                                    {
                                        c = GetLightColor(cUsedHighLightColor, m_dUserMinHighlightLightness);
                                    }
                                    Cell2 cellA = row.Cells.Add(lineNo + "", m_UserBFontName, fFontI, RgbColor.Black, c, 0);
                                    cellA.Border.Color = RgbColor.White;
                                    cellA.Border.Right.Width = 0;
                                    cellA.Border.Bottom.Width = 4;
                                    cellA.VAlign = VAlign.Center;
                                    cellA.Align = TextAlign.Center;
                                    prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                    // With word wrap set to "no", the text is clipped to the text
                                    // column width plus WORD_WRAP_OVERRUN. It is measured with a
                                    // System.Drawing font built from the bold font's name at the
                                    // line size.
                                    if (m_UserwordWrapEnabled == "no")
                                    {
                                        using (System.Drawing.Font clipFont = new System.Drawing.Font(m_UserBFontName.Name, fFontII))
                                        {
                                            prString = clipText(prString, clipFont, m_textCellWidth + WORD_WRAP_OVERRUN);
                                        }
                                    }
                                    Cell2 cellB = row.Cells.Add(prString, m_UserBFontName, fFontII, RgbColor.Black, c, 0);
                                    cellB.Border.Color = RgbColor.White;
                                    cellB.Border.Left.Width = 0;
                                    cellB.Border.Bottom.Width = 4;
                                    cellB.VAlign = VAlign.Center;
                                    cellB.Align = TextAlign.Justify;
                                }
                                else
                                {
                                    // Unhighlighted lines use the regular user font on white, with
                                    // the same 4-unit bottom border as highlighted lines.
                                    Cell2 cellA = row.Cells.Add(lineNo + "", m_UserFontName, fFontI, RgbColor.Black, RgbColor.White, 0);
                                    cellA.Border.Color = RgbColor.White;
                                    cellA.Align = TextAlign.Center;
                                    cellA.Border.Bottom.Width = 4;
                                    cellA.VAlign = VAlign.Center;
                                    prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                    if (m_UserwordWrapEnabled == "no")
                                    {
                                        using (System.Drawing.Font clipFont = new System.Drawing.Font(m_UserBFontName.Name, fFontII))
                                        {
                                            prString = clipText(prString, clipFont, m_textCellWidth + WORD_WRAP_OVERRUN);
                                        }
                                    }
                                    Cell2 cellB = row.Cells.Add(prString, m_UserFontName, fFontII, RgbColor.Black, RgbColor.White, 0);
                                    cellB.Border.Bottom.Width = 4;
                                    cellB.VAlign = VAlign.Center;
                                    cellB.Border.Color = RgbColor.White;
                                    cellB.Align = TextAlign.Justify;
                                }
                            }
                        }
                        else if (lineNumber != lineNo.ToString())
                        {
                            // Reached when full-size mode ended during this line's page change.
                            // The line is then rendered in condensed form into the quadrant table
                            // just built.
                            lineNo = int.Parse(lineNumber);
                            Row2 row;
                            bool hRowUsed = false;
                            // Condensed row heights shrink as lines per page grow: 11.5 up to 25
                            // lines, 9.5 for 26, 7.5 for 27, 5.5 for 28, 1.5 for 29, and 0.5 above
                            // that. With 27 lines, for example, each row is added 7.5 high.
                            float fDummyRowHeight = 11.5F;
                            float recLines = 25;
                            if (m_linePerPage != null && m_linePerPage != String.Empty)
                            {
                                try
                                {
                                    recLines = Single.Parse(m_linePerPage);
                                }
                                catch
                                {
                                    recLines = 25F;
                                }
                            }
                            if (recLines <= 25)
                            {
                                fDummyRowHeight = 11.5F;
                            }
                            else if (recLines > 25 && recLines <= 26)
                            {
                                fDummyRowHeight = 9.5F;
                            }
                            else if (recLines > 26 && recLines <= 27)
                            {
                                fDummyRowHeight = 7.5F;
                            }
                            else if (recLines > 27 && recLines <= 28)
                            {
                                fDummyRowHeight = 5.5F;
                            }
                            else if (recLines > 28 && recLines <= 29)
                            {
                                fDummyRowHeight = 1.5F;
                            }
                            else
                            {
                                fDummyRowHeight = .5F;
                            }
                            row = tblInner2.Rows.Add(fDummyRowHeight);

                            Cell2 cellfA00 = row.Cells.Add("");
                            cellfA00.BackgroundColor = RgbColor.White;

                            RgbColor cUsedHighLightColor = RgbColor.White;
                            for (int i = 0; i < tblHighLights.Rows.Count; i++)
                            {
                                RgbColor colorL = getCeteColor(hColor[i]);

                                Cell2 cellA = row.Cells.Add("");
                                cellA.BackgroundColor = colorL;
                                if (colorL != RgbColor.White)
                                {
                                    cUsedHighLightColor = colorL;
                                    hRowUsed = true;
                                    tblHighLights.Rows[i]["Used"] = true;
                                }
                                Cell2 cellfA = row.Cells.Add("");
                                cellfA.BackgroundColor = RgbColor.White;
                            }

                            Cell2 cellfA0 = row.Cells.Add("");
                            cellfA0.BackgroundColor = RgbColor.White;

                            String prString = String.Empty;
                            if ((linePrefix != null) && (linePrefix != String.Empty))
                            {
                                prString = "   " + linePrefix + ". " + lineText;
                            }
                            else
                            {
                                prString = lineText;
                            }

                            // The font and line-length settings are refreshed before
                            // m_linrFontSize_C and the condensed fonts are read, and those values
                            // set the size and face of condensed lines.
                            setFontsizeAndLineLength(PdfType);

                            float fFontI = m_linrFontSize_C;
                            float fFontII = m_linrFontSize_C;
                            if (hRowUsed == true)
                            {
                                RgbColor c = RgbColor.White;
                                if (m_bUserHighlightTranscriptText == true)
                                {
                                    c = GetLightColor(cUsedHighLightColor, m_dUserMinHighlightLightness);
                                }
                                // Highlighted condensed lines use the bold condensed font, with
                                // the tint set as the background after each cell is added. The
                                // bottom border is 2 wide here, against 4 on full-size pages.
                                Cell2 cellA = row.Cells.Add(lineNo + "", m_UserBFontName_C, fFontI);
                                cellA.Border.Color = RgbColor.White;
                                cellA.Border.Bottom.Width = 2;
                                cellA.BackgroundColor = c;
                                cellA.VAlign = VAlign.Center;
                                cellA.Align = TextAlign.Center;
                                prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                Cell2 cellB = row.Cells.Add(prString, m_UserBFontName_C, fFontII);
                                cellB.BackgroundColor = c;
                                cellB.Border.Color = RgbColor.White;
                                cellB.Border.Bottom.Width = 2;
                                cellB.VAlign = VAlign.Center;
                                cellB.Align = TextAlign.Justify;
                            }
                            else
                            {
                                Cell2 cellA = row.Cells.Add(lineNo + "", m_UserFontName_C, fFontI);
                                cellA.Border.Color = RgbColor.White;
                                cellA.Border.Bottom.Width = 2;
                                cellA.VAlign = VAlign.Center;
                                cellA.Align = TextAlign.Center;
                                prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                Cell2 cellB = row.Cells.Add(prString, m_UserFontName_C, fFontII);
                                cellB.Border.Color = RgbColor.White;
                                cellB.Border.Bottom.Width = 2;
                                cellB.VAlign = VAlign.Center;
                                cellB.Align = TextAlign.Justify;
                            }
                        }
                    }
                    else
                    {
                        // Quadrant-only mode. When the slot counter is back at 1 and a grid
                        // exists, the grid is placed and a new sheet prepared, with a page added
                        // only when isFirstPage is false.
                        if (curTable == 1 && tblMain != null)
                        {
                            if (tblMain != null)
                            {
                                page.Elements.Add(tblMain);
                            }

                            if (!isFirstPage)
                            {
                                page = new Page();
                                document.Pages.Add(page);
                                Path path = new Path(50F, 150F, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                page.Elements.Add(path);
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 710, RgbColor.Black, RgbColor.DimGray, 0, LineStyle.None);
                                rectFullPageOutline.CornerRadius = 20;
                                ceTe.BelleTor.PageElements.Rectangle rectFullPageOutline1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 688, RgbColor.Black, RgbColor.White, 0, LineStyle.None);
                                rectFullPageOutline1.CornerRadius = 20;
                                page.Elements.Add(rectFullPageOutline);
                                page.Elements.Add(rectFullPageOutline1);
                                isFirstPage = true;
                            }
                            tblMain = new Table2(0, -10, 650, 715);
                            tblMain.Columns.Add(255);
                            tblMain.Columns.Add(255);
                            tblMain.Border.LineStyle = LineStyle.None;
                            tblMain.Border.Bottom.LineStyle = LineStyle.None;
                            tblMain.Border.Top.LineStyle = LineStyle.None;
                            tblMain.Border.Left.LineStyle = LineStyle.None;
                            tblMain.Border.Right.LineStyle = LineStyle.None;
                            tblMain.Border.Width = 0;
                        }

                        if (linePage != pageNo.ToString())
                        {
                            // On a page change the pending page is nested in a 320-high row,
                            // framed, and placed by the same slot rules as the other handlers, and
                            // then a new quadrant page is built for linePage.
                            if (tblMain != null && tblInner != null && tblInner2 != null && pageNo != 0)
                            {
                                Row2 row;

                                row = tblInner.Rows.Add(320);
                                row.Cells.Add(tblInner2, 3);
                                if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                                {
                                    if (curTable == 1 || curTable == 3)
                                    {
                                        if (curTable == 1)
                                        {
                                            page.Elements.Add(rectTopLeftOutline1);
                                            page.Elements.Add(rectTopLeftOutline2);
                                        }
                                        else if (curTable == 3)
                                        {
                                            page.Elements.Add(rectBottomLeftOutline1);
                                            page.Elements.Add(rectBottomLeftOutline2);
                                        }
                                    }
                                    else if (curTable == 2 || curTable == 4)
                                    {
                                        if (curTable == 2)
                                        {
                                            page.Elements.Add(rectTopRightOutline1);
                                            page.Elements.Add(rectTopRightOutline2);
                                        }
                                        else if (curTable == 4)
                                        {
                                            page.Elements.Add(rectBottomRightOutline1);
                                            page.Elements.Add(rectBottomRightOutline2);
                                        }
                                    }
                                }
                                else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                                {
                                    if (curTable == 1 || curTable == 2)
                                    {
                                        if (curTable == 1)
                                        {
                                            page.Elements.Add(rectTopLeftOutline1);
                                            page.Elements.Add(rectTopLeftOutline2);
                                        }
                                        else if (curTable == 2)
                                        {
                                            page.Elements.Add(rectBottomLeftOutline1);
                                            page.Elements.Add(rectBottomLeftOutline2);
                                        }
                                    }
                                    else if (curTable == 3)
                                    {
                                        page.Elements.Add(rectTopRightOutline1);
                                        page.Elements.Add(rectTopRightOutline2);
                                    }
                                    else if (curTable == 4)
                                    {
                                        page.Elements.Add(rectBottomRightOutline1);
                                        page.Elements.Add(rectBottomRightOutline2);
                                    }
                                }

                                if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED)
                                {
                                    if (curTable == 1 || curTable == 3)
                                    {
                                        rowM = tblMain.Rows.Add(310);
                                        if (curTable == 3)
                                        {
                                            tblInner.Y = tblInner.Y - 10;
                                        }
                                        Cell2 cellM = rowM.Cells.Add(tblInner);
                                        cellM.Border.LineStyle = LineStyle.None;
                                        curTable++;
                                    }
                                    else if (curTable == 2 || curTable == 4)
                                    {
                                        if (curTable == 4)
                                        {
                                            tblInner.Y = tblInner.Y - 10;
                                        }
                                        Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                        cellM2.Border.LineStyle = LineStyle.None;
                                        if (curTable == 4)
                                        {
                                            isFirstPage = false;
                                            curTable = 1; //reset for next page
                                        }
                                        else
                                        {
                                            curTable++;
                                        }
                                    }
                                }
                                else if (PdfType == OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                                {
                                    if (curTable == 1 || curTable == 2)
                                    {
                                        rowM = tblMain.Rows.Add(310);
                                        if (curTable == 2)
                                        {
                                            tblInner.Y = tblInner.Y - 10;
                                        }
                                        Cell2 cellM = rowM.Cells.Add(tblInner);
                                        cellM.Border.LineStyle = LineStyle.None;
                                        curTable++;
                                    }
                                    else if (curTable == 3)
                                    {
                                        Row2 rowtop = tblMain.Rows[0];
                                        Cell2 cellM = rowtop.Cells.Add(tblInner);
                                        cellM.Border.LineStyle = LineStyle.None;
                                        curTable++;
                                    }
                                    else if (curTable == 4)
                                    {
                                        tblInner.Y = tblInner.Y - 10;
                                        Cell2 cellM2 = rowM.Cells.Add(tblInner);
                                        cellM2.Border.LineStyle = LineStyle.None;
                                        isFirstPage = false;
                                        curTable = 1; //reset for next page
                                    }
                                }

                                tblInner = null;
                                tblInner2 = null;
                            }

                            pageNo = int.Parse(linePage);
                            // The new quadrant page gets the same 50/160/50 header table as in the
                            // full-first-page branch, with each header font fitted to its column.
                            tblInner = new Table2(5, -5, 350, 350);
                            tblInner.CellDefault.Border.LineStyle = LineStyle.Solid;
                            tblInner.CellDefault.Padding.Value = 0;
                            tblInner.CellSpacing = 0;
                            tblInner.CellDefault.Border.Width = 0;
                            tblInner.Border.Width = 0;
                            tblInner.Columns.Add(50);
                            tblInner.Columns.Add(160);
                            tblInner.Columns.Add(50);
                            float fHeaderFont = getFontSize(transcriptDate, m_UserBFontName.Name, 8F, 50);
                            Row2 rowTemp = tblInner.Rows.Add(15, m_UserBFontName, 6);
                            rowTemp.CellDefault.VAlign = VAlign.Center;
                            Cell2 cellTemp = rowTemp.Cells.Add(transcriptDate);
                            cellTemp.Align = TextAlign.Right;
                            cellTemp.Border.Right.LineStyle = LineStyle.None;
                            cellTemp.Font = Font.Helvetica;
                            cellTemp.FontSize = fHeaderFont;
                            cellTemp.TextColor = RgbColor.White;

                            Cell2 cellTemp2 = rowTemp.Cells.Add(transcriptName);
                            fHeaderFont = getFontSize(transcriptName, m_UserBFontName.Name, 8F, 160);
                            cellTemp2.FontSize = fHeaderFont;
                            cellTemp2.Align = TextAlign.Center;
                            cellTemp2.Border.Right.LineStyle = LineStyle.None;
                            cellTemp2.Border.Left.LineStyle = LineStyle.None;
                            cellTemp2.TextColor = RgbColor.White;

                            fHeaderFont = getFontSize("Page " + pageNo + "  ", m_UserBFontName.Name, 8F, 50);
                            Cell2 cellTemp3 = rowTemp.Cells.Add("Page " + pageNo + "  ");
                            cellTemp3.Align = TextAlign.Left;
                            cellTemp3.Border.Left.LineStyle = LineStyle.None;
                            cellTemp3.Font = Font.Helvetica;
                            cellTemp3.FontSize = fHeaderFont;
                            cellTemp3.TextColor = RgbColor.White;

                            // The height and Y offset of the lines table depend on lines per page,
                            // as in the full-first-page branch: 310 up to 25 lines, rising to 335
                            // above 29.
                            float fInnerHeight = 310F;
                            float recLines = 25F;
                            if (m_linePerPage != null && m_linePerPage != String.Empty)
                            {
                                try
                                {
                                    recLines = Single.Parse(m_linePerPage);
                                }
                                catch
                                {
                                    recLines = 25F;
                                }
                            }
                            if (recLines <= 25)
                            {
                                fInnerHeight = 310F;
                            }
                            else if (recLines > 25 && recLines <= 27)
                            {
                                fInnerHeight = 315F;
                            }
                            else if (recLines > 27 && recLines <= 28)
                            {
                                fInnerHeight = 320F;
                            }
                            else if (recLines > 28 && recLines <= 29)
                            {
                                fInnerHeight = 325F;
                            }
                            else if (recLines > 29)
                            {
                                fInnerHeight = 335F;
                            }
                            if (recLines <= 28)
                            {
                                tblInner2 = new Table2(2.5F, 0, 255, fInnerHeight);
                            }
                            else if (recLines <= 29)
                            {
                                tblInner2 = new Table2(2.5F, -2, 255, fInnerHeight);
                            }
                            else
                            {
                                tblInner2 = new Table2(2.5F, -5, 255, fInnerHeight);
                            }
                            tblInner2.CellDefault.Padding.Value = -1.5F;
                            tblInner2.CellSpacing = -1.5F;
                            tblInner2.CellDefault.Border.Width = 0;
                            tblInner2.Border.LineStyle = LineStyle.None;
                            tblInner2.Border.Left.LineStyle = LineStyle.None;
                            tblInner2.Border.Right.LineStyle = LineStyle.None;
                            tblInner2.Border.Top.LineStyle = LineStyle.None;
                            tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                            tblInner2.Border.Width = 0;
                            // The column set, 1 + 2.5 per highlighter + 1 + 20 + 195, must stay in
                            // step with the cells each rendered row adds.
                            Column2 col2 = tblInner2.Columns.Add(1);
                            col2.CellDefault.Border.LineStyle = LineStyle.None;
                            for (int i = 0; i < tblHighLights.Rows.Count; i++)
                            {
                                Column2 col3 = tblInner2.Columns.Add(2);
                                col3.CellDefault.Border.LineStyle = LineStyle.None;
                                Column2 col4 = tblInner2.Columns.Add(0.5F);
                                col4.CellDefault.Border.LineStyle = LineStyle.None;
                            }
                            Column2 col5 = tblInner2.Columns.Add(1);
                            col5.CellDefault.Border.LineStyle = LineStyle.None;
                            Column2 colL = tblInner2.Columns.Add(20);
                            colL.CellDefault.Border.Color = RgbColor.White;
                            colL.CellDefault.Align = TextAlign.Right;
                            Column2 colT = tblInner2.Columns.Add(195);
                            colT.CellDefault.Align = TextAlign.Left;
                            colT.CellDefault.Border.Color = RgbColor.White;

                            // The padding row's height follows lines per page, and it gets one
                            // empty cell for every column.
                            Row2 dummyRow = null;
                            if (recLines <= 27)
                            {
                                dummyRow = tblInner2.Rows.Add(20);
                            }
                            else if (recLines > 27 && recLines <= 28)
                            {
                                dummyRow = tblInner2.Rows.Add(15);
                            }
                            else
                            {
                                dummyRow = tblInner2.Rows.Add(-2);
                            }
                            dummyRow.Cells.Add(String.Empty);
                            for (int i = 0; i < tblHighLights.Rows.Count; i++)
                            {
                                dummyRow.Cells.Add(String.Empty);
                                dummyRow.Cells.Add(String.Empty);
                            }
                            dummyRow.Cells.Add(String.Empty);
                            dummyRow.Cells.Add(String.Empty);
                            dummyRow.Cells.Add(String.Empty);
                        }

                        // Font and line-length settings for the PDF type are refreshed before the
                        // line is rendered.
                        setFontsizeAndLineLength(PdfType);

                        // The line is rendered into the quadrant's lines table with condensed
                        // heights and fonts. A number equal to the last rendered one is skipped.
                        if (lineNumber != lineNo.ToString())
                        {
                            lineNo = int.Parse(lineNumber);
                            Row2 row;
                            bool hRowUsed = false;
                            // Row height falls from 11.5 at up to 25 lines to 0.5 above 29, so
                            // denser pages get shorter rows; 28 lines, for example, give 5.5.
                            float fDummyRowHeight = 11.5F;
                            float recLines = 25;
                            if (m_linePerPage != null && m_linePerPage != String.Empty)
                            {
                                try
                                {
                                    recLines = Single.Parse(m_linePerPage);
                                }
                                catch
                                {
                                    recLines = 25F;
                                }
                            }
                            if (recLines <= 25)
                            {
                                fDummyRowHeight = 11.5F;
                            }
                            else if (recLines > 25 && recLines <= 26)
                            {
                                fDummyRowHeight = 9.5F;
                            }
                            else if (recLines > 26 && recLines <= 27)
                            {
                                fDummyRowHeight = 7.5F;
                            }
                            else if (recLines > 27 && recLines <= 28)
                            {
                                fDummyRowHeight = 5.5F;
                            }
                            else if (recLines > 28 && recLines <= 29)
                            {
                                fDummyRowHeight = 1.5F;
                            }
                            else
                            {
                                fDummyRowHeight = .5F;
                            }
                            row = tblInner2.Rows.Add(fDummyRowHeight);

                            Cell2 cellfA00 = row.Cells.Add("");
                            cellfA00.BackgroundColor = RgbColor.White;

                            RgbColor cUsedHighLightColor = RgbColor.White;
                            // The scan over highlighters also marks each one it finds on this line
                            // as Used in tblHighLights.
                            for (int i = 0; i < tblHighLights.Rows.Count; i++)
                            {
                                RgbColor colorL = getCeteColor(hColor[i]);

                                Cell2 cellA = row.Cells.Add("");
                                cellA.BackgroundColor = colorL;
                                if (colorL != RgbColor.White)
                                {
                                    cUsedHighLightColor = colorL;
                                    hRowUsed = true;
                                    tblHighLights.Rows[i]["Used"] = true;
                                }
                                Cell2 cellfA = row.Cells.Add("");
                                cellfA.BackgroundColor = RgbColor.White;
                            }

                            Cell2 cellfA0 = row.Cells.Add("");
                            cellfA0.BackgroundColor = RgbColor.White;

                            String prString = String.Empty;
                            if ((linePrefix != null) && (linePrefix != String.Empty))
                            {
                                prString = "   " + linePrefix + ". " + lineText;
                            }
                            else
                            {
                                prString = lineText;
                            }

                            setFontsizeAndLineLength(PdfType);

                            float fFontI = m_linrFontSize_C;
                            float fFontII = m_linrFontSize_C;
                            if (hRowUsed == true)
                            {
                                // The tint is lightened to at least m_dUserMinHighlightLightness
                                // only when text highlighting is enabled for the user; otherwise
                                // the cells stay white.
                                RgbColor c = RgbColor.White;
                                if (m_bUserHighlightTranscriptText == true)
                                {
                                    c = GetLightColor(cUsedHighLightColor, m_dUserMinHighlightLightness);
                                }
                                Cell2 cellA = row.Cells.Add(lineNo + "", m_UserBFontName_C, fFontI);
                                cellA.Border.Color = RgbColor.White;
                                cellA.Border.Bottom.Width = 2;
                                cellA.BackgroundColor = c;
                                cellA.VAlign = VAlign.Center;
                                cellA.Align = TextAlign.Center;
                                prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                Cell2 cellB = row.Cells.Add(prString, m_UserBFontName_C, fFontII);
                                cellB.BackgroundColor = c;
                                cellB.Border.Color = RgbColor.White;
                                cellB.Border.Bottom.Width = 2;
                                cellB.VAlign = VAlign.Center;
                                cellB.Align = TextAlign.Justify;
                            }
                            else
                            {
                                // Plain condensed lines use the regular condensed font with a
                                // 2-wide bottom border and no background change.
                                Cell2 cellA = row.Cells.Add(lineNo + "", m_UserFontName_C, fFontI);
                                cellA.Border.Color = RgbColor.White;
                                cellA.Border.Bottom.Width = 2;
                                cellA.VAlign = VAlign.Center;
                                cellA.Align = TextAlign.Center;
                                prString = Regex.Replace(prString.ToString().Trim(), "     ", " ");
                                Cell2 cellB = row.Cells.Add(prString, m_UserFontName_C, fFontII);
                                cellB.Border.Color = RgbColor.White;
                                cellB.Border.Bottom.Width = 2;
                                cellB.VAlign = VAlign.Center;
                                cellB.Align = TextAlign.Justify;
                            }
                        }
                    }
                }
                else if (xnod.Name.ToLower() == "times")
                {
                    // A times element adds a heading through addTimes, and a time element adds an
                    // entry through addTime. Both write into the current tblInner2 and keep their
                    // own 38-line count, and addTime also writes to the cover page.
                    addTimes(document, xnod);
                }
                else if (xnod.Name.ToLower() == "time")
                {
                    addTime(document, xnod);
                }

                // Every element's children are handled after the element itself. So a transcript's
                // settings are read before its lines, and lines follow the lines element that
                // opened their sheet.
                if (xnod.HasChildNodes)
                {
                    for (XmlNode nod = xnod.FirstChild; nod != null; nod = nod.NextSibling)
                    {
                        createCurvedTranscriptCondensed(nod, intLevel + 1, document);
                    }
                }
            }
        }

    }
}
