/*
 * Builds the standard transcript PDF by walking a transcript/highlighter XML tree depth-first and
 * turning each element into pages, tables and labels. The public CreateReport overloads store the
 * file names and PDF type, then hand off to the parameterless CreateReport.
 * createCurvedTranscriptStandard reacts to report, highlighter, transcript, line, times and time
 * elements, then recurses into children in document order. Highlighter rows collected in
 * tblHighLights fix how many colour-strip columns every later page table gets. The fields page,
 * tblInner, tblInner2, pageNo and lineNo carry the page under construction from one call to the
 * next.
 */
using System;
using System.Xml;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using Infragistics.Win.UltraWinEditors;
using System.Data;
using System.Text.RegularExpressions;
using System.Media;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {
        #region Create Report Methods
        /// <summary>
        /// Used to create the report
        /// </summary>
        /// <param name="xmlFilename">Filename of the file containing the transcript,highlighter XML data.</param>
        public void CreateReport(String xmlFilename)
        {
            // Only the XML file name is set here, so PDFFilename and PdfType keep whatever values
            // they already hold when the build runs.
            XMLFilename = xmlFilename;
            CreateReport();
        }

        /// <summary>
        /// Used to create the report
        /// </summary>
        /// <param name="xmlFilename">Filename of the file containing the advance/rollover transcript XML data.</param>
        /// <param name="pdfFilename">Filename of the file that the highlighted file will be placed in</param>
        public void CreateReport(String xmlFilename, String pdfFilename)
        {
            XMLFilename = xmlFilename;
            // PdfType is not touched by this overload and keeps its previous value.
            PDFFilename = pdfFilename;     
            CreateReport();
        }

        /// <summary>
        /// Used to create the report
        /// </summary>
        /// <param name="xmlFilename">Filename of the file containing the advance/rollover transcript XML data.</param>
        /// <param name="pdfFilename">Filename of the file that the highlighted file will be placed in</param>
        /// <param name="pdfType">Type of PDF to create</param>
        public void CreateReport(String xmlFilename, String pdfFilename, PDFType pdfType)
        {
            XMLFilename = xmlFilename;
            PDFFilename = pdfFilename;
            // All three settings are stored before the build starts, because the parameterless
            // CreateReport reads them from fields rather than from arguments.
            PdfType = pdfType;
            CreateReport();
        }
        #endregion

        /// <summary>
        /// Used to add strings to the Curved Transcript PDF file
        /// </summary>
        /// <param name="xnod">XML File Node</param>
        /// <param name="intLevel">Integer to show the intent level of the text</param>
        /// <param name="document">PDF Document to place the text into</param>
        private void createCurvedTranscriptStandard(XmlNode xnod, int intLevel,Document document)
        {
            // The recursion into children also sits inside this check, so text, comment and other
            // non-element nodes are skipped together with anything below them.
            if (xnod.NodeType == XmlNodeType.Element)
            {
                // Both cover fields are cleared first, so a report element that lacks one of these
                // attributes leaves that field null rather than keeping a value from an earlier
                // report.
                if (xnod.Name.ToLower() == "report")
                {
                    //"CoverTitle"  "CoverID"
                    coverID = null;
                    coverTitle = null;
                    XmlNamedNodeMap atts = xnod.Attributes;
                    foreach (XmlNode att in atts)
                    {
                        if (att.Name.ToLower() == "covertitle")
                            coverTitle = att.Value;
                        else if (att.Name.ToLower() == "coverid")
                            coverID = att.Value;
                    }
                }
                XmlNamedNodeMap nodeAttributes = xnod.Attributes;

                if (xnod.Name.ToLower() == "highlighter")
                {
                    // Each highlighter element adds exactly one row, and the row index becomes
                    // that highlighter's position in the hColor array and in the colour-strip
                    // columns built later.
                    DataRow nRow = tblHighLights.NewRow();
                    foreach (XmlNode atts in nodeAttributes)
                    {
                        if (atts.Name.ToLower() == "number")
                        {
                            // The stored ID is "H" followed by the number attribute, so number="2"
                            // gives "H2", which line elements refer to through an attribute named
                            // h2.
                            nRow["ID"] = "H" + atts.Value;
                        }
                        else if (atts.Name.ToLower() == "name")
                        {
                            nRow["Name"] = atts.Value;
                        }
                        else if (atts.Name.ToLower() == "color")
                        {
                            string col = "White";
                            try
                            {
                                // FromHtml is tried first; if it throws, the value is treated as a
                                // known colour name, and the resulting Name is what getCeteColor
                                // later receives for this highlighter.
                                col = System.Drawing.ColorTranslator.FromHtml(atts.Value.ToString()).Name;
                                nRow["Color"] = col;
                            }
                            catch
                            {
                                col = System.Drawing.Color.FromName(atts.Value.ToString()).Name;
                                nRow["Color"] = col;
                            }
                        }
                    }
                    // Used starts false and is set to true only when some line on a page actually
                    // shows this highlighter's colour.
                    nRow["Used"] = false;
                    tblHighLights.Rows.Add(nRow);
                }
                if (xnod.Name.ToLower() == "transcript")
                {
                    // Each transcript element counts one more cover entry and restarts line and
                    // page tracking, so the first line of the new transcript always looks like a
                    // page change.
                    coverPageCount++;
                    lineNo = 0;
                    pageNo = 0;
                    foreach (XmlNode atts in nodeAttributes)
                    {
                        if (atts.Name.ToLower() == "name")
                        {
                            transcriptName = atts.Value;
                        }
                        else if (atts.Name.ToLower() == "date")
                        {
                            transcriptDate = atts.Value;
                            try
                            {
                                // A value that DateTime.Parse accepts is rewritten as
                                // month-day-year with dashes; if parsing throws, the raw attribute
                                // text assigned just above is kept.
                                transcriptDate = DateTime.Parse(atts.Value).ToString("MM-dd-yyyy");
                            }
                            catch
                            {
                            }
                        }
                        else if (atts.Name.ToLower() == "linesperpage")
                        {
                            m_linePerPage = atts.Value;
                        }
                        else if (atts.Name.ToLower() == "maxlinelength")
                        {
                            m_maxLineLength = atts.Value;
                        }
                    }
                    //reset the line height here
                    //C is special and needs its own formula because of the way courier locks into fonts
                    if (m_linePerPage != null && m_linePerPage!=string.Empty)
                    {
                        // A lines-per-page value that will not parse falls back to 25, the same
                        // value used for the worked numbers below.
                        float lpp = 25;
                        try{
                            lpp = float.Parse(m_linePerPage);
                        }
                        catch{
                            lpp= 25;
                        }
                        // The 650-point text area is divided among the lines, rounded to one
                        // decimal and reduced by 2, e.g. 25 lines gives 26.0 - 2 = 24 and 30 lines
                        // gives 21.7 - 2 = 19.7; m_linePerPage is a field, so a transcript without
                        // the attribute reuses the previous transcript's value.
                        m_rowHeight = (float)(Math.Round((decimal)(650f / lpp), 1)) - 2;
                        //special rowheight for Courier
                        m_rowHeight_C = 11.5f - (lpp - 25);
                    }
                    // Font sizes and line lengths for the chosen PDF type are applied before any
                    // text of this transcript is measured or laid out.
                    setFontsizeAndLineLength(PdfType);
                    //Get the right font size for the coverTitle
                    float fontsize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);

                    // Cover labels are drawn on the transcriptPageIndex page only while the
                    // document still has at most two pages, i.e. while the cover is being built.
                    if (document.Pages.Count <= 2)
                    {
                        this.coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                        addTranscriptList(document);
                        float fontsize2 = getFontSize(this.presentationMediaId, m_UserBFontName.Name, 9f, 300);
                        if (coverTitle != null && coverTitle != string.Empty)
                        {
                            // The size fitted just above is replaced by a fixed 30 here, so a long
                            // cover title is not shrunk in this branch.
                            fontsize = 30; //hard set the font size to reduce error message from PDF (which occurred when two lables overlap each other in bold/normal)
                            document.Pages[transcriptPageIndex].Elements.Add(new Label(coverTitle, 0, 50, 500, 150, m_UserFontName, fontsize,
                                                                            TextAlign.Center, RgbColor.Black));
                        }

                        // When coverID is null or empty the label is still added, but with empty
                        // text.
                        document.Pages[transcriptPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20, 682, 300, 12, m_UserBFontName, fontsize2,
                                                                      TextAlign.Left, RgbColor.White));
                        document.Pages[transcriptPageIndex].Elements.Add(new Label("Standard Transcript Report", 10, -7, 500, 50, m_UserBFontName, 11,
                                                                      TextAlign.Center, RgbColor.White));
                    }
                    // Both tables are non-null only when an earlier transcript left a page
                    // unfinished, so that page is closed here before the new transcript starts.
                    if (tblInner != null && tblInner2 != null)
                    {
                        // The 600-point row holds the whole line table nested in one cell spanning
                        // the three header columns, so tblInner must go onto the page only after
                        // this row is added.
                        Row2 row1 = tblInner.Rows.Add(600);
                        Cell2 row1Cell1 = row1.Cells.Add(tblInner2,3);
                        row1Cell1.Align = TextAlign.Center;
                        page.Elements.Add(tblInner);

                        // The page number is the document's page count at this moment, which
                        // includes the page being closed.
                        page.Elements.Add(new Label("" + document.Pages.Count, 450, 680, 200, 12, m_UserBFontName, 9, RgbColor.White));

                        // Every new page gets the same decoration: a line path, a grey back
                        // rectangle and a white front rectangle drawn on top of it.
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        Path linePath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                        page.Elements.Add(linePath);
                        Rectangle backShape = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                        backShape.CornerRadius = 20;
                        Rectangle frontShape = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                        frontShape.CornerRadius = 25;
                        page.Elements.Add(backShape);
                        page.Elements.Add(frontShape);
                        // After the Add just above, the count equals 1 only when the document had
                        // no pages before, and in that case a cover page is built here and a
                        // second page is added for the transcript.
                        if (document.Pages.Count == 1)
                        {
                            //Advanced Feature: Program image in header
                            Image imgProgram = null;
                            if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                            {
                                try
                                {
                                    // If the image cannot be loaded the constructor's exception is
                                    // swallowed and the header simply has no image.
                                    imgProgram = new Image(m_ImageUrl, 200, 570);
                                }
                                catch
                                {
                                    imgProgram = null;
                                }
                            }
                            page.Elements.Add(backShape);
                            page.Elements.Add(frontShape);
                            if (imgProgram != null)
                            {
                                imgProgram.Height = 60;
                                imgProgram.Width = 120;

                                page.Elements.Add(imgProgram);
                            }

                            // The transcript list and cover labels are added here as well, because
                            // in this case the cover branch above did not run while the document
                            // had no pages.
                            addTranscriptList(document);
                            float fontsize2 = getFontSize(this.presentationMediaId, m_UserBFontName.Name, 9f, 300);
                            //Get the right font size for the coverTitle
                            fontsize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);

                            if (coverTitle != null && coverTitle != string.Empty)
                            {
                                document.Pages[transcriptPageIndex].Elements.Add(new Label(coverTitle, 0, 50, 500, 50, m_UserFontName, fontsize,
                                                                                TextAlign.Center, RgbColor.Black));
                            }

                            page.Elements.Add(new Label((coverID==null||coverID==string.Empty)? "":"ID:"+coverID, 20, 685, 300, 12, m_UserBFontName, fontsize2,
                                                                          TextAlign.Left, RgbColor.White));
                            page.Elements.Add(new Label("Standard Transcript Report", 10, -7, 500, 50, m_UserBFontName, 11,
                                                                          TextAlign.Center, RgbColor.White));


                            // A fresh decorated page is added after the cover, so the transcript
                            // lines do not land on the cover page.
                            page = new ceTe.BelleTor.Page();
                            document.Pages.Add(page);
                            Path linePath2 = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                            page.Elements.Add(linePath2);
                            Rectangle backShape2 = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                            backShape2.CornerRadius = 20;
                            Rectangle frontShape2 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                            frontShape2.CornerRadius = 25;
                            page.Elements.Add(backShape2);
                            page.Elements.Add(frontShape2);
                        }
                    }
                }
                if (xnod.Name.ToLower() == "line")
                {
                    // hColor is rebuilt for each line with one entry per highlighter, all "White",
                    // so only highlighters switched on for this line get a colour.
                    hColor = new String[tblHighLights.Rows.Count];
                    for (int i = 0; i < tblHighLights.Rows.Count; i++)
                    {
                        hColor[i] = "White";
                    }
                    //Get the attributes
                    foreach (XmlNode atts in nodeAttributes)
                    {
                        if (atts.Name.ToLower() == "page")
                        {
							linePage = atts.Value.ToString();
                        }
                        else if (atts.Name.ToLower() == "number")
                        {
                            lineNumber = atts.Value.ToString();
                        }
                        else if (atts.Name.ToLower() == "prefix")
                        {
                            linePrefix = atts.Value.ToString();
                        }
                        else if (atts.Name.ToLower() == "text")
                        {
                            lineText = atts.Value.ToString();
                        }
                        else if (atts.Name.StartsWith("h"))
                        {
                            // The lookup uses the attribute name as the row ID, escaped through
                            // COCHelper.SQLEncode before it is placed in the filter string.
                            DataRow[] rs = tblHighLights.Select("ID='" + COCHelper.SQLEncode(atts.Name) + "'");
                            if (rs.Length > 0)
                            {
                                if (atts.Value.ToLower() == "true")
                                {
                                    // The colour goes to the slot whose position matches the ID,
                                    // e.g. a row with ID "H2" fills hColor[1]; this assumes
                                    // highlighters are numbered 1 to N, and an ID above the row
                                    // count fills no slot.
                                    for (int i = 0; i < tblHighLights.Rows.Count; i++)
                                    {
                                        if (rs[0]["ID"].ToString().ToLower() == "h" + (i + 1))
                                        {
                                            hColor[i] = rs[0]["Color"].ToString();
                                        }
                                    }
                                }

                            }

                        }
                    }
                    // A page attribute that differs from the current pageNo starts a new
                    // transcript page.
                    if (linePage != pageNo.ToString())
                    {
                        // pageNo is 0 only right after a transcript element, whose own handling
                        // has already closed any pending page, so the close here runs only between
                        // pages of the same transcript.
                        if (tblInner != null && tblInner2 != null && pageNo != 0)
                        {
                            Row2 row1 = tblInner.Rows.Add(600);
                            Cell2 row1Cell1 = row1.Cells.Add(tblInner2,3);
                            row1Cell1.Align = TextAlign.Center;
                            page.Elements.Add(tblInner);

                            page = new ceTe.BelleTor.Page();
                            document.Pages.Add(page);

                            Path linePath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                            page.Elements.Add(linePath);
                            Rectangle backShape = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                            backShape.CornerRadius = 20;
                            Rectangle frontShape = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                            frontShape.CornerRadius = 25;
                            page.Elements.Add(backShape);
                            page.Elements.Add(frontShape);
                        }
                        // int.Parse throws if the page attribute is missing or not numeric.
                        pageNo = int.Parse(linePage);
                        //line
                        tblInner = new Table2(0f, -15, 480f, 700f);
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
                        Column2 col001 = tblInner.Columns.Add(130f);
                        col001.CellDefault.Align = TextAlign.Center;
                        tblInner.Columns.Add(230f);
                        tblInner.Columns.Add(110f);

                        Row2 tbl002r1 = tblInner.Rows.Add(30, m_UserBFontName, 14);
                        tbl002r1.CellDefault.TextColor = RgbColor.White;
                        tbl002r1.CellDefault.VAlign = VAlign.Bottom;

                        Cell2 cellDate = tbl002r1.Cells.Add(transcriptDate);
                        cellDate.Align = TextAlign.Center;
                        cellDate.Border.Right.LineStyle = LineStyle.None;
                        cellDate.Border.Left.LineStyle = LineStyle.None;
                        cellDate.Border.Top.LineStyle = LineStyle.None;
                        cellDate.Border.Bottom.LineStyle = LineStyle.None;
                        cellDate.Font = Font.HelveticaBold;
                        cellDate.FontSize = 8;

                        Cell2 cellTitle = tbl002r1.Cells.Add(transcriptName);
                        // The title's font size is fitted to the 230-point middle column, starting
                        // from size 9.
                        float intWidth = getFontSize(transcriptName, m_UserBFontName.Name, 9, 230);
                        cellTitle.FontSize = intWidth;
                        cellTitle.Align = TextAlign.Center;
                        cellTitle.Border.Right.LineStyle = LineStyle.None;
                        cellTitle.Border.Left.LineStyle = LineStyle.None;
                        cellTitle.Border.Top.LineStyle = LineStyle.None;
                        cellTitle.Border.Bottom.LineStyle = LineStyle.None;
                        
                        Cell2 cellPNo = tbl002r1.Cells.Add("Page " + pageNo + "  ");
                        cellPNo.Align = TextAlign.Right;
                        cellPNo.Border.Left.LineStyle = LineStyle.None;
                        cellPNo.Border.Right.LineStyle = LineStyle.None;
                        cellPNo.Border.Top.LineStyle = LineStyle.None;
                        cellPNo.Border.Bottom.LineStyle = LineStyle.None;
                        cellPNo.Font = Font.HelveticaBold;
                        cellPNo.TextColor = RgbColor.White;
                        cellPNo.FontSize = 8;

                        // tblInner2 holds the transcript lines; its columns are a 2-point lead, a
                        // 4-point colour strip plus a 2-point gap per highlighter, a 2-point gap,
                        // then the line-number and text columns, e.g. three highlighters give 2 +
                        // 3 × 6 + 2 = 22 points before the number column.
                        tblInner2 = new Table2(0f, 0, 460, 650);
                        tblInner2.CellDefault.Padding.Value = 0;
                        tblInner2.CellSpacing = 0;
                        tblInner2.Border.LineStyle = LineStyle.None;
                        tblInner2.Border.Left.LineStyle = LineStyle.None;
                        tblInner2.Border.Right.LineStyle = LineStyle.None;
                        tblInner2.Border.Top.LineStyle = LineStyle.None;
                        tblInner2.Border.Bottom.LineStyle = LineStyle.None;
                        Column2 tblLCol000 = tblInner2.Columns.Add(2);
                        tblLCol000.CellDefault.Border.LineStyle = LineStyle.None;

                        for (int h = 0; h < tblHighLights.Rows.Count; h++)
                        {
                            Column2 tblLCol003 = tblInner2.Columns.Add(4);
                            tblLCol003.CellDefault.Border.LineStyle = LineStyle.None;

                            Column2 tblLCol004 = tblInner2.Columns.Add(2);
                            tblLCol004.CellDefault.Border.LineStyle = LineStyle.None;
                        }
                        Column2 tblLCol002 = tblInner2.Columns.Add(2);
                        tblLCol002.CellDefault.Border.LineStyle = LineStyle.None;

                        //Advanced Feature: User Format Setting
                        Column2 tblLCol000001 = tblInner2.Columns.Add(m_pageLineCellWidth);
                        tblLCol000001.CellDefault.Border.Color = RgbColor.White;
                        tblLCol000001.CellDefault.Align = TextAlign.Right;

                        Column2 tblLCol0002 = tblInner2.Columns.Add(m_textCellWidth);
                        tblLCol0002.CellDefault.Align = TextAlign.Left;
                        tblLCol0002.CellDefault.Border.Color = RgbColor.White;

                        // An empty row of one line height is added first as top spacing above the
                        // first transcript line.
                        tblInner2.Rows.Add(m_rowHeight);
                    }
                    // A line whose number equals the previous line's number adds no row, so
                    // repeated line numbers are shown once.
                    if (lineNumber != lineNo.ToString())
                    {
                        lineNo = int.Parse(lineNumber);

                        Row2 trans002Tbl002Row = tblInner2.Rows.Add(m_rowHeight);
                        //Advanced Feature: Highlight transcript text
						bool bHighlighTranscriptText = false;
                        // Cells are added in the same order as the columns: lead, strip and gap
                        // per highlighter, gap, number, text; a change to one order must be
                        // matched in the other.
                        Cell2 trans002Tbl002Row2Cell2 = trans002Tbl002Row.Cells.Add(string.Empty);
                        trans002Tbl002Row2Cell2.BackgroundColor = RgbColor.White;

                        RgbColor backCeteCol = RgbColor.White;
                        for (int h = 0; h < tblHighLights.Rows.Count; h++)
                        {
                            // Each highlighter strip cell takes the colour of its hColor slot, so
                            // a line shows a coloured bar for every highlighter switched on for
                            // it.
                            RgbColor ceteCol = getCeteColor(hColor[h]);
							
                            Cell2 trans002Tbl002Row2Cell1 = trans002Tbl002Row.Cells.Add(string.Empty);
                            trans002Tbl002Row2Cell1.BackgroundColor = ceteCol;
                            if(ceteCol!=RgbColor.White){
                                // When several highlighters are on, the last non-white one in
                                // table order decides the colour passed to GetLightColor.
                                backCeteCol = ceteCol;
								bHighlighTranscriptText = true;

                                // Marking the row as used records that this highlighter's colour
                                // appeared on at least one line.
                                tblHighLights.Rows[h]["Used"]=true;
                            }

                            Cell2 trans002Tbl002Row2Cell3 = trans002Tbl002Row.Cells.Add(string.Empty);
                            trans002Tbl002Row2Cell3.BackgroundColor = RgbColor.White;
                        }
                        Cell2 trans002Tbl002Row2Cell4 = trans002Tbl002Row.Cells.Add(string.Empty);
                        trans002Tbl002Row2Cell4.BackgroundColor = RgbColor.White;

                        String fLine = string.Empty;
                        // With a prefix the text becomes three spaces, the prefix, a dot and a
                        // space before the line text, e.g. prefix "Q" gives "   Q. text"; the
                        // leading spaces are trimmed again below.
                        if (linePrefix != null && linePrefix != string.Empty)
                            fLine = "   " + linePrefix + ". " + lineText;
                        else
                            fLine = lineText;
                        float ftsz = m_lineFontSize;
                        float ftsz2 = m_lineFontSize;
						//Advanced Feature: Highlight transcript text
						if (bHighlighTranscriptText) {
							// Without the user option the highlighted row uses white in the same
							// colour argument that the plain branch fills with white.
							RgbColor transcriptTextColor = RgbColor.White;
							if (m_bUserHighlightTranscriptText) {
								// GetLightColor derives a light version of the highlighter colour,
								// using m_dUserMinHighlightLightness as its lightness setting.
								transcriptTextColor = GetLightColor(backCeteCol, m_dUserMinHighlightLightness);
							}
							Cell2 trans002Tbl002Row2Cell5 = trans002Tbl002Row.Cells.Add("" + lineNo, m_UserBFontName, ftsz, RgbColor.Black, transcriptTextColor, 0);
							trans002Tbl002Row2Cell5.Border.Color = RgbColor.White;
							trans002Tbl002Row2Cell5.Border.Bottom.Width = 4;
							trans002Tbl002Row2Cell5.Border.Right.Width = 0;
							trans002Tbl002Row2Cell5.Align = TextAlign.Center;
							trans002Tbl002Row2Cell5.VAlign = VAlign.Bottom;
							
							// After trimming, each run of five spaces becomes one space, and the
							// next line turns each run of three into one, e.g. "A.     B" becomes
							// "A. B".
							fLine = Regex.Replace(fLine.ToString().Trim(), "     ", " ");
							fLine = fLine.Replace("   ", " ");
							// With word wrap off the text is clipped to the text column width plus
							// WORD_WRAP_OVERRUN, measured with a System.Drawing font that the
							// using block disposes.
							if (m_UserwordWrapEnabled == "no")
								using (System.Drawing.Font clipFont = new System.Drawing.Font(m_UserBFontName.Name, ftsz2))
									fLine = clipText(fLine, clipFont, m_textCellWidth + WORD_WRAP_OVERRUN);
							Cell2 trans002Tbl002Row2Cell7 = trans002Tbl002Row.Cells.Add(fLine, m_UserBFontName, ftsz2, RgbColor.Black, transcriptTextColor, 0);
							trans002Tbl002Row2Cell7.Border.Bottom.Width = 4;
							trans002Tbl002Row2Cell7.Border.Left.Width = 0;
							trans002Tbl002Row2Cell7.VAlign = VAlign.Bottom;
							trans002Tbl002Row2Cell7.Border.Color = RgbColor.White;
							trans002Tbl002Row2Cell7.Align = TextAlign.Justify;
						}
						else {
							// Unhighlighted lines use the regular font instead of the bold one,
							// with black and white as the two colours.
							Cell2 trans002Tbl002Row2Cell5 = trans002Tbl002Row.Cells.Add("" + lineNo, m_UserFontName, ftsz, RgbColor.Black, RgbColor.White, 0);
							trans002Tbl002Row2Cell5.Border.Color = RgbColor.White;
							trans002Tbl002Row2Cell5.Border.Bottom.Width = 4;
							trans002Tbl002Row2Cell5.VAlign = VAlign.Bottom;
							trans002Tbl002Row2Cell5.Align = TextAlign.Center;
							
							// Only five-space runs are collapsed here; unlike the highlighted
							// branch, three-space runs are left as they are.
							fLine = Regex.Replace(fLine.ToString().Trim(), "     ", " ");
							if (m_UserwordWrapEnabled == "no")
								using (System.Drawing.Font clipFont = new System.Drawing.Font(m_UserBFontName.Name, ftsz2))
									fLine = clipText(fLine, clipFont, m_textCellWidth + WORD_WRAP_OVERRUN);
							Cell2 trans002Tbl002Row2Cell7 = trans002Tbl002Row.Cells.Add(fLine, m_UserFontName, ftsz2, RgbColor.Black, RgbColor.White, 0);
							trans002Tbl002Row2Cell7.Border.Color = RgbColor.White;
							trans002Tbl002Row2Cell7.Border.Bottom.Width = 4;
							trans002Tbl002Row2Cell7.VAlign = VAlign.Bottom;
							trans002Tbl002Row2Cell7.Align = TextAlign.Justify;
						}
                    }
                }
                else if (xnod.Name.ToLower() == "times")
                {
                    // Times and time elements are drawn by addTimes and addTime; their children
                    // are still visited by the loop below.
                    addTimes(document, xnod);
                }
                else if (xnod.Name.ToLower() == "time")
                {
                    addTime(document, xnod);
                }

                //Go through the other elements
                if (xnod.HasChildNodes)
                {
                    // Children are visited in document order after the node itself, so highlighter
                    // elements must come before the line elements that refer to them, and each
                    // level passes intLevel increased by one.
                    for (XmlNode node = xnod.FirstChild; node != null; node = node.NextSibling)
                    {
                        createCurvedTranscriptStandard(node, intLevel + 1, document);
                    }
                }
            }
        }
    }
}
