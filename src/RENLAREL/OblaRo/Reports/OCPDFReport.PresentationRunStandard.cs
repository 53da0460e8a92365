/*
 * Walks an XML report tree depth-first and builds a designation run report as ceTe.BelleTor pages.
 * A single recursive method reads each element's attributes and acts on the element name: it
 * records cover values, opens cover pages and table sets, stores highlighter colours, adds scene,
 * line, time and exhibit rows, and breaks to a new page when a row count is reached. All state
 * lives in class fields shared across calls: the open outer and inner tables, the current page,
 * the cover page index and Y position, the counters prLines and prPageNo, the current scene's
 * fields and the row colour rgbColorPR. Order matters. A scene's designation cell is finished only
 * when a later element arrives, and highlighters must come before the scenes that use them.
 */
using System;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using System.IO;
using System.Xml;
using System.Data;
using RENLAREL.OblaRo.CSLib;
using System.Drawing;
using RENLAREL.OblaRo.Boxes;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {
        /// <summary>
        /// Handles one node, then visits its children in document order, passing intLevel + 1 and
        /// the same document, which receives every page created here. Only element nodes do
        /// anything: for text, comment and other node types, nothing is drawn and their children
        /// are not visited. Names are lower-cased before they are compared, so 'Scene' and 'scene'
        /// are treated alike. The name checks are separate if blocks rather than else-if, but each
        /// tests a different name, so at most one block runs for a given element.
        /// </summary>
        private void createCurvedPresentationRunStandard(XmlNode xnod, int intLevel, Document document)
        {
            // Visit each child node recursively.
            if (xnod.NodeType == XmlNodeType.Element)
            {
                // The attribute collection is read inside each branch below. Attributes are
                // matched by lower-cased name and unknown names are skipped. An absent attribute
                // leaves its target holding whatever was assigned before the loop.
                XmlNamedNodeMap AttColl = xnod.Attributes;
                // A report element only records the cover title and cover ID for the presentations
                // under it. Both are set to null first, so a report missing either attribute
                // leaves that value null, and the cover drawing code treats null as absent.
                if (xnod.Name.ToLower() == "report")
                {
                    coverID = null;
                    coverTitle = null;
                    foreach (XmlNode nd in AttColl)
                    {
                        // Each attribute is tested against both names, and the last matching
                        // attribute wins.
                        if (nd.Name.ToLower() == "covertitle")
                        {
                            // Stored as given. It is drawn at the top of every cover page created
                            // after this point.
                            coverTitle = nd.Value;
                        }
                        else if (nd.Name.ToLower() == "coverid")
                        {
                            // Shown later as 'ID:' followed by this value in the bottom band of
                            // cover pages.
                            coverID = nd.Value;
                        }
                    }
                }
                // Create the cover sheet
                if (xnod.Name.ToLower() == "presentation")
                {
                    // Reset Columns
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            // Both ends present: the two references are joined with a hyphen.
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
                            {
                                // rowScene still belongs to the inner table it was added to, even
                                // if that table has already been wrapped by a page break. Changing
                                // its text here therefore changes what that earlier row shows.
                                rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                                // seneDesignation is filled in as well. Any later element that
                                // runs this same finishing step then finds it non-empty and leaves
                                // the cell alone.
                                seneDesignation = rowScene.Cells[0].Text;
                            }
                            else if (firstSeneDesignation != null && firstSeneDesignation != string.Empty)
                            {
                                // Only the first reference exists when the scene had just one
                                // line, so no range is formed.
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
                    // Starts a new presentation: prPageNo moves on and prLines restarts at zero.
                    // The page-break tests below therefore count rows afresh for each
                    // presentation. lineNo and pageNo are reset to zero as well.
                    coverPageCount++;
                    lineNo = 0;
                    pageNo = 0;
                    prPageNo++;
                    prLines = 0;
                    // The deponent is cleared for each presentation. presentationMediaId,
                    // presentationName and presentationDate are not cleared, so when the new
                    // element lacks one of those attributes the previous presentation's value
                    // stays in place.
                    presentationDeponent = string.Empty;
                    // Attribute loop for the presentation. Each branch ends with continue, so an
                    // attribute stops being tested once it has matched a name.
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "mediaid")
                        {
                            // The media ID comes first in the header string built below.
                            presentationMediaId = nd.Value;
                            continue;
                        }
                        if (nd.Name.ToLower() == "name")
                        {
                            // The presentation name is used in the header string and in
                            // m_PresentationName.
                            presentationName = nd.Value;
                            continue;
                        }
                        if (nd.Name.ToLower() == "date")
                        {
                            // The raw value is stored first, so it is still there if parsing
                            // throws.
                            presentationDate = nd.Value;
                            try
                            {
                                // DateTime.Parse uses the current culture. A value it accepts is
                                // rewritten as a two-digit month, two-digit day and four-digit
                                // year, separated by hyphens.
                                presentationDate = DateTime.Parse(nd.Value).ToString("MM-dd-yyyy");
                                continue;
                            }
                            catch
                            {
                                // On any parse failure the text is kept exactly as it appeared in
                                // the attribute.
                                presentationDate = nd.Value;
                                continue;
                            }
                        }
                        if (nd.Name.ToLower() == "deponent")
                        {
                            // The deponent is drawn under the cover title, but only on cover pages
                            // that have a title.
                            presentationDeponent = nd.Value;
                            continue;
                        }
                    }
                    // Build The Sheet Label
                    string presentationString = string.Empty;
                    // Builds the header shown at the top of each table page. Media ID and name are
                    // joined by a hyphen when both exist; otherwise whichever exists is used;
                    // otherwise the header is empty. Example: mediaid 'M7' with name 'Direct'
                    // gives 'M7-Direct', and name 'Direct' alone gives 'Direct'. The same rule is
                    // written out again in each page-break block that rebuilds the header, so a
                    // change here must be repeated in every copy.
                    if (presentationMediaId != null && presentationMediaId != string.Empty)
                    {
                        presentationString += presentationMediaId;
                        if (presentationName != null && presentationName != string.Empty)
                        {
                            // The hyphen is only added when a media ID already starts the string.
                            presentationString += "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != string.Empty)
                    {
                        // With no media ID, the name stands alone.
                        presentationString += presentationName;
                    }
                    // m_PresentationName prefers the name and falls back to the media ID, which is
                    // the reverse of the header's ordering. When both are empty it keeps the value
                    // from an earlier presentation.
                    if (presentationName != null && presentationName != string.Empty)
                    {
                        // Its text is what the ID label's font size is fitted to on the cover
                        // pages.
                        m_PresentationName = presentationName;
                    }
                    else if (presentationMediaId != null && presentationMediaId != string.Empty)
                    {
                        m_PresentationName = presentationMediaId;
                    }
                    // Cover Title
                    float fontSize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);
                    // The first presentation draws onto the cover page that already exists at
                    // coverSheetPageIndex. After that, isFirstSheetCovered stays true, and each
                    // later presentation gets a new cover page from the branch further down.
                    if (isFirstSheetCovered == false)
                    {
                        // 70 is where the cover list written by time elements starts when there is
                        // no cover title. With a title, the list starts at
                        // COVER_TRANSCRIPTS_LIST_Y_POSTION instead, below the title and deponent
                        // labels.
                        int yPos = 70;
                        coverSheetPageYPos = yPos;
                        if (coverTitle != null && coverTitle != string.Empty)
                        {
                            // On this first cover the title is always 30 point. Later covers fit
                            // it with getFontSize instead.
                            fontSize = 30;
                            // The title label spans x 0 to 500 and is 150 tall from y 50, centred
                            // in black.
                            document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(coverTitle, 0, 50, 500, 150, m_UserFontName, fontSize, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Black));
                            // Deponent
                            fontSize = getFontSize(presentationDeponent, m_UserFontName.Name, 25, 500);
                            document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(presentationDeponent, 0, 150, 500, 50, m_UserFontName, fontSize, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Black));
                            // Moves the start of the cover list below the title block.
                            coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                        }
                        // The ID label's size is fitted to m_PresentationName in the bold font,
                        // from 9 point into 300 points, even though the label shows the cover ID
                        // text.
                        fontSize = getFontSize(m_PresentationName, m_UserBFontName.Name, 9, 300);
                        // Drawn in white. The frame this method draws on new pages is a dim gray
                        // rectangle from y -10 to 701 with a white one on top from y 10 to 680,
                        // leaving gray bands at the top and bottom. y 685 falls in the bottom
                        // band. With no coverID the label text is empty.
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID), 20, 685, 300, 12, m_UserBFontName, fontSize, ceTe.BelleTor.TextAlign.Left, ceTe.BelleTor.RgbColor.White));
                        // The report caption is drawn at y -7, inside the top gray band, in white
                        // 11-point bold.
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label("Designation Run Report", 10, -7, 500, 50, m_UserBFontName, 11, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.White));
                        // Called once for each cover page drawn: here for the first presentation,
                        // and again below for each later one.
                        addRunList(document);
                        // Set once. From here on, every presentation element takes the new-cover
                        // branch below.
                        isFirstSheetCovered = true;
                    }
                    // At this point we just append it with the new table
                    if (tblInner != null && tblInner2 != null)
                    {
                        // Flushes the previous presentation's tables. The inner table becomes the
                        // only cell of a 600-tall row spanning both outer columns, and the outer
                        // table is added to the current page. Rows collected since the last break
                        // are not on any page until this happens.
                        ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                        // Borders are switched off on the wrapper row so it adds no lines around
                        // the inner table.
                        row.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                        tcell.Align = ceTe.BelleTor.TextAlign.Center;
                        // The page receiving the outer table is the one that was current when
                        // these tables were built.
                        page.Elements.Add(tblInner);
                        // Create New Column
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        // The path is added first, before the frame rectangles.
                        ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path1);
                        // The frame is an outer dim gray rounded rectangle, 525 by 711 from
                        // (-5,-10), with an inner white one, 525 by 670 from (-5,10), on top. The
                        // difference leaves a 20-point gray band at the top (y -10 to 10) and a
                        // 21-point band at the bottom (y 680 to 701). The white header, caption
                        // and ID text sit in those bands.
                        ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect1.CornerRadius = 20;
                        // The inner rectangle uses a larger corner radius (25) than the outer one
                        // (20).
                        ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect2.CornerRadius = 25;
                        // An empty white label at y 685, the same place as the ID label added
                        // later on this page.
                        ceTe.BelleTor.PageElements.Label ncolHeaderLabel = new ceTe.BelleTor.PageElements.Label("", 30, 685, 200, 12, m_UserBFontName, 9, ceTe.BelleTor.RgbColor.White);
                        ceTe.BelleTor.PageElements.Image image2 = null;
                        // The logo is optional. An empty or null m_ImageUrl skips it. Any
                        // exception while creating the image leaves image2 null, so the page is
                        // built without the logo instead of stopping the report.
                        if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                        {
                            try
                            {
                                // Placed at x 200, y 570, inside the white area. It is given width
                                // 120 and height 60 before it is added.
                                image2 = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
                            }
                            catch
                            {
                                image2 = null;
                            }
                        }
                        // The rectangles are added before the label and image, so those come later
                        // in the page's element order.
                        page.Elements.Add(rect1);
                        page.Elements.Add(rect2);
                        page.Elements.Add(ncolHeaderLabel);
                        if (image2 != null)
                        {
                            image2.Height = 60;
                            image2.Width = 120;
                            page.Elements.Add(image2);
                        }
                        // coverSheetPageIndex now points at this new page, so the time elements of
                        // this presentation write their cover list lines here.
                        coverSheetPageIndex = document.Pages.Count - 1;
                        // Set to 240 here and then to 70 a few lines below. 70 is the value in
                        // effect unless a cover title moves the list to
                        // COVER_TRANSCRIPTS_LIST_Y_POSTION.
                        coverSheetPageYPos = 240;
                        // create the title
                        if (presentationName == null || presentationName == string.Empty)
                        {
                            // A null name or date becomes an empty string, so later concatenation
                            // sees an empty string rather than null.
                            presentationName = string.Empty;
                        }
                        if (presentationDate == null || presentationDate == string.Empty)
                        {
                            presentationDate = string.Empty;
                        }
                        if (presentationString == null || presentationString == string.Empty)
                        {
                            presentationString = string.Empty;
                        }
                        int yPos2 = 70;
                        coverSheetPageYPos = yPos2;
                        // Cover title block for later presentations. The title is fitted from 30
                        // point into 500 points and drawn in a 50-tall box, unlike the fixed 30
                        // point on the first cover.
                        if (coverTitle != null && coverTitle != string.Empty)
                        {
                            fontSize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);
                            page.Elements.Add(new ceTe.BelleTor.PageElements.Label(coverTitle, 0, 50, 500, 50, m_UserFontName, fontSize, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Black));
                            // Deponent
                            fontSize = getFontSize(presentationDeponent, m_UserFontName.Name, 25, 500);
                            // document.Pages[coverSheetPageIndex] is the same object as page here,
                            // because the index was just set to the last page added.
                            document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(presentationDeponent, 0, 150, 500, 50, m_UserFontName, fontSize, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Black));
                            // As on the first cover, a title pushes the cover list start down.
                            coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                        }
                        fontSize = getFontSize(m_PresentationName, m_UserBFontName.Name, 9, 300);
                        // The ID and caption labels repeat those on the first cover, placed in
                        // this page's bottom and top gray bands.
                        page.Elements.Add(new ceTe.BelleTor.PageElements.Label(((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID), 20, 685, 300, 12, m_UserBFontName, fontSize, ceTe.BelleTor.TextAlign.Left, ceTe.BelleTor.RgbColor.White));
                        page.Elements.Add(new ceTe.BelleTor.PageElements.Label("Designation Run Report", 10, -7, 500, 50, m_UserBFontName, 11, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.White));
                        // Run list for this presentation's cover page.
                        addRunList(document);
                        // Another page is started for the presentation's tables. It gets only the
                        // frame; the tables built next are added to it when the next break or
                        // presentation flushes them.
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        ceTe.BelleTor.PageElements.Path path2 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path2);
                        // Same frame geometry as above: gray bands at y -10 to 10 and y 680 to 701
                        // around a white area.
                        ceTe.BelleTor.PageElements.Rectangle rect3 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect3.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rect4 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect4.CornerRadius = 25;
                        page.Elements.Add(rect3);
                        page.Elements.Add(rect4);
                    }
                    // Create the presentation tables
                    tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                    // The outer table is 550 by 700 from y -15 and has two columns, 530 and 1
                    // point wide. Its first row holds the white header text in the top gray band;
                    // each later flush adds a row holding the inner table. Every border is
                    // switched off so only the frame shows.
                    tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                    tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0;
                    tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                    // Column widths here must add up to what the wrapper row spans; the inner
                    // table goes into a two-column span.
                    ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                    column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                    ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                    // The header row is 30 tall and created with font size 6. The first cell's
                    // size is then replaced by the fitted size below.
                    ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 6);
                    ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(presentationString);
                    // The header text is fitted into the 530-point column from 9 point in the bold
                    // font.
                    float szeResult = getFontSize(presentationString, m_UserBFontName.Name, 9, 530);
                    rowColumn1.FontSize = szeResult;
                    rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                    rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                    // Top-aligned white text keeps the header inside the top gray band of the
                    // frame.
                    rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                    rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                    // The second cell is empty and just fills the 1-point second column.
                    ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                    rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                    rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                    rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                    rowColumn2.FontSize = 9;
                    rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                    rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                    // The inner table holds the report rows. It has three columns of 90, 370 and
                    // 63 points (523 in all): designation, source or line text, and barcode or
                    // links. Padding, spacing and borders are zeroed so rows stack tightly; the
                    // header cells' bottom borders are the only rules drawn.
                    tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                    // The first column holds scene designations such as '12:3-14:7', and it is
                    // left empty on line rows.
                    ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                    column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                    ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                    columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                    ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                    columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                    // The header row is 10 tall with three bold 10-point black titles over the
                    // three columns.
                    ceTe.BelleTor.PageElements.Row2 rowHeader = tblInner2.Rows.Add(10);
                    ceTe.BelleTor.PageElements.Cell2 cell1 = rowHeader.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell1.Align = ceTe.BelleTor.TextAlign.Center;
                    cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                    // A 1-point black bottom border under each header cell forms the rule below
                    // the headings. The right borders are given width 0.
                    cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                    cell1.Border.Bottom.Width = 1;
                    cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                    cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                    cell1.Border.Right.Width = 0;
                    cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                    ceTe.BelleTor.PageElements.Cell2 cell2 = rowHeader.Cells.Add("Source", m_UserBFontName, 10);
                    cell2.Align = ceTe.BelleTor.TextAlign.Center;
                    cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                    cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                    cell2.Border.Bottom.Width = 1;
                    cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                    cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                    cell2.Border.Right.Width = 0;
                    cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                    ceTe.BelleTor.PageElements.Cell2 cell3 = rowHeader.Cells.Add("ID", m_UserBFontName, 10);
                    cell3.Align = ceTe.BelleTor.TextAlign.Center;
                    cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                    cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                    cell3.Border.Bottom.Width = 1;
                    cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                    // Two empty 8-tall rows separate the header from the first scene row. Every
                    // rebuilt inner table adds the same pair.
                    tblInner2.Rows.Add(8);
                    tblInner2.Rows.Add(8);
                }
                // Create the highlight table
                if (xnod.Name.ToLower() == "highlighter")
                {
                    // Each highlighter element adds one row to tblHighLights. Scenes and time
                    // elements later look these rows up by ID. Duplicate numbers add duplicate
                    // rows: the scene lookup takes the first match and the time lookup the last.
                    DataRow row = tblHighLights.NewRow();
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "number")
                        {
                            // The ID is 'H' followed by the number, e.g. number 3 gives 'H3'. This
                            // is the form the scene lookup builds.
                            row["ID"] = "H" + nd.Value;
                        }
                        else if (nd.Name.ToLower() == "name")
                        {
                            // Name is stored for the table's other users; it is not read in this
                            // method.
                            row["Name"] = nd.Value;
                        }
                        else if (nd.Name.ToLower() == "color")
                        {
                            // colorString's initial value is overwritten in both branches. If the
                            // element has no color attribute, the Color column is not set at all.
                            string colorString = "White";
                            try
                            {
                                // ColorTranslator.FromHtml accepts '#RRGGBB' hex and colour names.
                                // The Name of the resulting Color is what gets stored.
                                colorString = System.Drawing.ColorTranslator.FromHtml(nd.Value.ToString()).Name;
                                row["Color"] = colorString;
                            }
                            catch
                            {
                                // If FromHtml throws, Color.FromName is used on the same text and
                                // its Name is stored instead.
                                colorString = System.Drawing.Color.FromName(nd.Value.ToString()).Name;
                                row["Color"] = colorString;
                            }
                        }
                    }
                    // Used starts false and is set to true when a scene references this
                    // highlighter.
                    row["Used"] = false;
                    tblHighLights.Rows.Add(row);
                }
                // Create the transcript inital header
                if (xnod.Name.ToLower() == "scene")
                {
                    // Finish the previous scene designation
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        // The same finishing step for the previous scene's designation cell. It
                        // must run before the scene fields are cleared below, because the new
                        // scene reuses rowScene and the designation fields.
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
                            {
                                // Example: a scene whose lines ran from 5:1 to 5:20 gets
                                // '5:1-5:20'.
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
                    // Page break test. Each scene adds one to prLines. A break comes at 41 rows
                    // while prPageNo is 1 or less, and at 40 after that. Example: with prPageNo 2
                    // and prLines at 39, this scene makes it 40, so the tables are flushed, a new
                    // page is built, prLines returns to 0, and the scene row goes into the new
                    // inner table.
                    prLines++;
                    if ((prLines >= 40 && prPageNo > 1) || (prLines >= 41 && prPageNo <= 1))
                    {
                        // Without a table pair nothing is flushed and prLines is not reset, so the
                        // test passes again on the next element.
                        if (tblInner != null && tblInner2 != null)
                        {
                            // Counts the new table page within the presentation; prPageNo above 1
                            // selects the 40-row limit.
                            prPageNo++;
                            prLines = 0;
                            // Wraps the full inner table in a 600-tall row spanning the outer
                            // table's two columns. The outer table is then placed on the page
                            // being left.
                            ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                            ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                            tcell.Align = ceTe.BelleTor.TextAlign.Center;
                            page.Elements.Add(tblInner);
                            // Make A New Column
                            page = new ceTe.BelleTor.Page();
                            document.Pages.Add(page);
                            ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                            page.Elements.Add(path1);
                            ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                            rect1.CornerRadius = 20;
                            ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                            rect2.CornerRadius = 25;
                            page.Elements.Add(rect1);
                            page.Elements.Add(rect2);
                            // The outer table is rebuilt to the same layout as at the start of a
                            // presentation, including the 530 and 1 point columns.
                            tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                            tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                            tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.CellDefault.Border.Width = 0;
                            tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                            column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                            ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 6);
                            string tblInnerStr = string.Empty;
                            // The header text is rebuilt from the current presentation fields by
                            // the same media ID, hyphen and name rule.
                            if (presentationMediaId != null && presentationMediaId != string.Empty)
                            {
                                tblInnerStr += presentationMediaId;
                                if (presentationName != null && presentationName != string.Empty)
                                {
                                    tblInnerStr += "-" + presentationName;
                                }
                            }
                            else if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += presentationName;
                            }
                            ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                            float szeResult = getFontSize(tblInnerStr, m_UserBFontName.Name, 9, 530);
                            rowColumn1.FontSize = szeResult;
                            rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                            rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                            rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                            ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                            rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                            rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                            // On this break the empty right header cell uses 8 point, where the
                            // presentation setup uses 9.
                            rowColumn2.FontSize = 8;
                            rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                            rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                            // A fresh inner table with the same three columns and header as the
                            // one built per presentation, so the columns line up from page to
                            // page.
                            tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                            tblInner2.CellDefault.Padding.Value = 0;
                            tblInner2.CellSpacing = 0;
                            tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.CellDefault.Border.Width = 0;
                            tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                            column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                            columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                            ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                            columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            // The header row reuses the variable row, which held the flushed
                            // wrapper row until now.
                            row = tblInner2.Rows.Add(10);
                            ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                            cell1.Align = ceTe.BelleTor.TextAlign.Center;
                            cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Bottom.Width = 1;
                            cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Right.Width = 0;
                            cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                            cell2.Align = ceTe.BelleTor.TextAlign.Center;
                            cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Bottom.Width = 1;
                            cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Right.Width = 0;
                            cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                            cell3.Align = ceTe.BelleTor.TextAlign.Center;
                            cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell3.Border.Bottom.Width = 1;
                            cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            // The same pair of 8-tall spacer rows under the header.
                            tblInner2.Rows.Add(8);
                            tblInner2.Rows.Add(8);
                        }
                    }
                    // All scene fields are cleared before the attributes are read, so a missing
                    // attribute gives an empty cell rather than the previous scene's value.
                    // rgbColorPR is not reset here: a scene without a highlighter attribute keeps
                    // the colour set by whatever came before it.
                    seneBarcode = string.Empty;
                    seneDesignation = string.Empty;
                    seneDuration = string.Empty;
                    seneHighlighter = string.Empty;
                    seneSource = string.Empty;
                    // Clearing both ends means the lines under this scene start a new page:line
                    // range.
                    firstSeneDesignation = string.Empty;
                    lastSeneDesignation = string.Empty;
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "designation")
                        {
                            // An explicit designation makes the later finishing step leave the
                            // cell alone.
                            seneDesignation = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "barcode")
                        {
                            seneBarcode = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "source")
                        {
                            seneSource = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "duration")
                        {
                            seneDuration = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "highlighter")
                        {
                            // Black is the colour when the highlighter value matches no stored
                            // row.
                            rgbColorPR = ceTe.BelleTor.RgbColor.Black;
                            seneHighlighter = nd.Value.ToString();
                            // The value is trimmed and prefixed with 'H', so it matches the IDs
                            // stored from highlighter elements, e.g. ' 3 ' looks up 'H3'.
                            DataRow[] hrows = tblHighLights.Select("ID='H" + seneHighlighter.Trim() + "'");
                            if (hrows.Length > 0)
                            {
                                // The first matching row's stored colour name is turned into a
                                // library colour by getCeteColor.
                                rgbColorPR = getCeteColor(hrows[0]["Color"].ToString());
                                // White is mapped to black, the same colour used when no
                                // highlighter matches.
                                if (rgbColorPR == ceTe.BelleTor.RgbColor.White)
                                {
                                    rgbColorPR = ceTe.BelleTor.RgbColor.Black;
                                }
                                // Only the first matching row is marked as used.
                                hrows[0]["Used"] = true;
                            }
                        }
                    }
                    // The scene row is 15 tall. rowScene keeps a reference to it so the
                    // designation cell can be filled in later from the lines, even after a page
                    // break has moved on to a new table.
                    rowScene = tblInner2.Rows.Add(15);
                    string sceneSource = seneSource;
                    float fntSize = getFontSize(seneDesignation, m_UserFontName.Name, 9, 50);
                    // The designation cell uses a fixed 9 point. If the attribute was missing it
                    // starts empty and is filled in when the scene is finished.
                    ceTe.BelleTor.PageElements.Cell2 sceneCellLeft = rowScene.Cells.Add(seneDesignation, m_UserFontName, 9);
                    sceneCellLeft.Border.Color = ceTe.BelleTor.RgbColor.White;
                    sceneCellLeft.Align = ceTe.BelleTor.TextAlign.Center;
                    string durationStr = seneDuration;
                    // Duration is wrapped in parentheses only when present. Example: source 'Clip
                    // 4' and duration '02:15' give 'Clip 4 (02:15)'; without a duration the text
                    // is just 'Clip 4'.
                    if (durationStr != null && durationStr != string.Empty)
                    {
                        durationStr = " (" + seneDuration + ")";
                    }
                    string sceneStr = sceneSource + durationStr;
                    // m_lineFontSize is the default size. Only text longer than maxLen characters
                    // is fitted into 400 points, starting from 12.5 point.
                    fntSize = m_lineFontSize;
                    if (sceneStr.Length > maxLen)
                    {
                        fntSize = getFontSize(sceneStr, m_UserBFontName.Name, 12.5f, 400);
                    }
                    // The source and duration text is drawn in the bold font in the 370-point
                    // column, left-aligned.
                    ceTe.BelleTor.PageElements.Cell2 sceneCellCenter = rowScene.Cells.Add(sceneStr, m_UserBFontName, fntSize);
                    sceneCellCenter.Align = TextAlign.Left;
                    // The barcode is fitted into the 63-point column from 9 point and centred.
                    fntSize = getFontSize(seneBarcode, m_UserBFontName.Name, 9, 63);
                    ceTe.BelleTor.PageElements.Cell2 sceneRight = rowScene.Cells.Add(seneBarcode, m_UserBFontName, fntSize);
                    sceneRight.Align = TextAlign.Center;
                }
                // Create the transcript line item
                if (xnod.Name.ToLower() == "line")
                {
                    // Lines use the same limits as scenes: a break at 41 rows while prPageNo is 1
                    // or less, otherwise at 40. The break runs before the line's attributes are
                    // read, so the line itself lands on the new page.
                    prLines++;
                    if ((prLines >= 40 && prPageNo > 1) || (prLines >= 41 && prPageNo <= 1))
                    {
                        if (tblInner != null && tblInner2 != null)
                        {
                            prPageNo++;
                            prLines = 0;
                            // After this break rowScene still points at the scene row in the
                            // flushed table. Finishing the designation later still changes that
                            // earlier row, not anything on the new page.
                            ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                            ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                            tcell.Align = ceTe.BelleTor.TextAlign.Center;
                            page.Elements.Add(tblInner);
                            // MakEe A New Column
                            page = new ceTe.BelleTor.Page();
                            document.Pages.Add(page);
                            ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                            page.Elements.Add(path1);
                            ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                            rect1.CornerRadius = 20;
                            ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                            rect2.CornerRadius = 25;
                            page.Elements.Add(rect1);
                            page.Elements.Add(rect2);
                            // The outer table is rebuilt for the new page, with the same layout as
                            // the other breaks.
                            tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                            tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                            tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.CellDefault.Border.Width = 0;
                            tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                            column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                            // The header row is created at size 6; the fitted size then replaces
                            // it on the first cell.
                            ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 6);
                            string tblInnerStr = string.Empty;
                            if (presentationMediaId != null && presentationMediaId != string.Empty)
                            {
                                tblInnerStr += presentationMediaId;
                                if (presentationName != null && presentationName != string.Empty)
                                {
                                    tblInnerStr += "-" + presentationName;
                                }
                            }
                            else if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += presentationName;
                            }
                            // Header cell with the media ID and name text, fitted into 530 points.
                            ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                            float szeResult = getFontSize(tblInnerStr, m_UserBFontName.Name, 9, 530);
                            rowColumn1.FontSize = szeResult;
                            rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                            rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                            rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                            ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                            rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                            rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                            rowColumn2.FontSize = 8;
                            rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                            rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                            // The new inner table takes all following rows until the next break.
                            tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                            tblInner2.CellDefault.Padding.Value = 0;
                            tblInner2.CellSpacing = 0;
                            tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.CellDefault.Border.Width = 0;
                            tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                            tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                            ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                            column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                            ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                            columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;

                            ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                            columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;

                            // The header row goes first, so every page's table starts with the
                            // 'Page/Line', 'Source' and 'ID' titles.
                            row = tblInner2.Rows.Add(10);
                            ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                            cell1.Align = ceTe.BelleTor.TextAlign.Center;
                            cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Bottom.Width = 1;
                            cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                            cell1.Border.Right.Width = 0;
                            cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;

                            ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                            cell2.Align = ceTe.BelleTor.TextAlign.Center;
                            cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Bottom.Width = 1;
                            cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                            cell2.Border.Right.Width = 0;
                            cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;

                            ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                            cell3.Align = ceTe.BelleTor.TextAlign.Center;
                            cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                            cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                            cell3.Border.Bottom.Width = 1;
                            cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                            // Spacer rows, as in every rebuilt inner table.
                            tblInner2.Rows.Add(8);
                            tblInner2.Rows.Add(8);
                        }
                    }
                    // Collect Data
                    linePage = null; lineNumber = null;
                    // All line fields start null, so an absent attribute contributes nothing. A
                    // null string adds no text in concatenation, so a line without page or number
                    // begins with ':'.
                    linePrefix = null; lineText = null; lineLinks = null;
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "page")
                        {
                            // The page part of the page:line reference.
                            linePage = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "number")
                        {
                            lineNumber = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "prefix")
                        {
                            // When present, the prefix is placed between the reference and the
                            // text.
                            linePrefix = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "text")
                        {
                            lineText = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "links")
                        {
                            // Links are shown in the third column.
                            lineLinks = nd.Value.ToString();
                        }
                    }
                    // Reset First Designation
                    if (firstSeneDesignation == null || firstSeneDesignation == string.Empty)
                    {
                        // The first line of a scene sets firstSeneDesignation. Each later line
                        // overwrites lastSeneDesignation, so after the scene they hold its first
                        // and last references, e.g. '12:3' and '14:7'.
                        firstSeneDesignation = linePage + ":" + lineNumber;
                    }
                    else
                    {
                        lastSeneDesignation = linePage + ":" + lineNumber;
                    }
                    // process line data
                    ceTe.BelleTor.PageElements.Row2 rowLine = tblInner2.Rows.Add(15);
                    // Line text is 'page:number', three spaces, the prefix and a period, one
                    // space, then the text. Without a prefix, one space separates the reference
                    // from the text. Example: page 12, number 3, prefix 'Q', text 'Where?' gives
                    // '12:3   Q. Where?'.
                    string lineStr = string.Empty;
                    if (linePrefix != null && linePrefix != string.Empty)
                    {
                        lineStr = linePage + ":" + lineNumber + "   " + linePrefix + ". " + lineText;
                    }
                    else
                    {
                        lineStr = linePage + ":" + lineNumber + " " + lineText;
                    }
                    float fontSizeX = 9;
                    // The first column is left empty on line rows; the reference is part of the
                    // text in the second column.
                    ceTe.BelleTor.PageElements.Cell2 cell1x = rowLine.Cells.Add("", m_UserFontName, 9, rgbColorPR, ceTe.BelleTor.RgbColor.White);
                    cell1x.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1x.Align = TextAlign.Center;
                    // Truncate the text when it is too long and word wrap is off
                    fontSizeX = m_linrFontSize_C;
                    // Truncation happens only when m_UserwordWrapEnabled is exactly 'no' and the
                    // text is longer than maxLen, or maxLen is 0 or less. With a positive maxLen
                    // the text is cut to maxLen - 1 characters: maxLen 80 and a 95-character line
                    // keep 79. With maxLen 0 or less the text is left whole.
                    if (((lineStr.Length > maxLen) || (maxLen <= 0)) && (m_UserwordWrapEnabled == "no"))
                    {
                        lineStr = (maxLen > 0) ? lineStr.Substring(0, maxLen - 1) : lineStr;
                    }
                    // After trimming, each run of exactly five spaces becomes one space, scanning
                    // left to right without overlap: ten spaces become two, and seven become
                    // three.
                    lineStr = System.Text.RegularExpressions.Regex.Replace(lineStr.ToString().Trim(), "     ", " ");
                    float fontSizeY = fontSizeX;
                    // The size is the smaller of the starting size and the size fitted into 500
                    // points. It can shrink but never rise above m_linrFontSize_C.
                    fontSizeY = Math.Min(fontSizeX, getFontSize(lineStr, m_UserFontName.Name, fontSizeX, 500));
                    // rgbColorPR colours the cell. It was set by the current scene's highlighter
                    // or by a time element processed earlier.
                    ceTe.BelleTor.PageElements.Cell2 cell1xx = rowLine.Cells.Add(lineStr, m_UserFontName, fontSizeY, rgbColorPR, ceTe.BelleTor.RgbColor.White);
                    cell1xx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1xx.Align = TextAlign.Left;
                    // Top alignment keeps the text at the top of the row if the line text wraps
                    // onto several lines.
                    cell1xx.VAlign = VAlign.Top;
                    // Links go in the 63-point column in dim gray, fitted from 9 point. A missing
                    // links attribute draws an empty cell.
                    fontSizeX = getFontSize(((lineLinks != null) ? lineLinks.ToString() : ""), m_UserBFontName.Name, 9, 63);
                    ceTe.BelleTor.PageElements.Cell2 cell1xxx = rowLine.Cells.Add(((lineLinks != null) ? lineLinks.ToString() : ""), m_UserBFontName, fontSizeX, RgbColor.DimGray, RgbColor.White);
                    cell1xxx.Border.Color = RgbColor.White;
                    cell1xxx.Align = TextAlign.Center;
                }
                // Create the transcript time designation
                if (xnod.Name.ToLower() == "times")
                {
                    // Reset Columns
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        // The finishing step runs before the separator row, so the scene ended by
                        // this element gets its designation range.
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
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
                    // put the times on a new row
                    ceTe.BelleTor.PageElements.Row2 rw = tblInner2.Rows.Add(15);
                    // A long run of underscores in 15-point Times bold draws a horizontal rule
                    // across the row. The last argument makes the cell span columns.
                    ceTe.BelleTor.PageElements.Cell2 cx = rw.Cells.Add("_____________________________________________________________________", ceTe.BelleTor.Font.TimesBold, 15, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 4);
                    cx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cx.Align = ceTe.BelleTor.TextAlign.Left;
                    // if the page is full then continue on a new page
                    prLines++;
                    // Times, time, exhibits and exhibit elements break at 38 rows, whatever
                    // prPageNo is. The count is taken after the rule row has been added, so on a
                    // break the rule stays on the old page and the title goes onto the new one.
                    if (prLines >= 38 && tblInner != null && tblInner2 != null)
                    {
                        // The page counter moves on just as in the scene and line breaks, so a
                        // later line break then uses the 40-row limit.
                        prPageNo++;
                        prLines = 0;
                        ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                        ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                        tcell.Align = ceTe.BelleTor.TextAlign.Center;
                        // The outer table with its wrapped inner table goes onto the page being
                        // left.
                        page.Elements.Add(tblInner);
                        // Make A New Column
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path1);
                        ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect1.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect2.CornerRadius = 25;
                        page.Elements.Add(rect1);
                        page.Elements.Add(rect2);
                        tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                        tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                        tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.CellDefault.Border.Width = 0;
                        tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                        column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                        // This header row is created at size 9 rather than 6; the first cell's
                        // size is set from getFontSize anyway.
                        ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 9);
                        string tblInnerStr = string.Empty;
                        if (presentationMediaId != null && presentationMediaId != string.Empty)
                        {
                            tblInnerStr += presentationMediaId;
                            if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += "-" + presentationName;
                            }
                        }
                        else if (presentationName != null && presentationName != string.Empty)
                        {
                            tblInnerStr += presentationName;
                        }
                        ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                        float szeResult = getFontSize(tblInnerStr, m_UserBFontName.Name, 9, 530);
                        rowColumn1.FontSize = szeResult;
                        rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                        rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                        ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                        rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                        rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                        rowColumn2.FontSize = 8;
                        rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                        // The fresh inner table takes the title row added below.
                        tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                        tblInner2.CellDefault.Padding.Value = 0;
                        tblInner2.CellSpacing = 0;
                        tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.CellDefault.Border.Width = 0;
                        tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                        column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                        columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                        ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                        columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        row = tblInner2.Rows.Add(10);
                        ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                        cell1.Align = ceTe.BelleTor.TextAlign.Center;
                        cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Width = 1;
                        cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Right.Width = 0;
                        cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                        cell2.Align = ceTe.BelleTor.TextAlign.Center;
                        cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Width = 1;
                        cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Right.Width = 0;
                        cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                        cell3.Align = ceTe.BelleTor.TextAlign.Center;
                        cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Width = 1;
                        cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        tblInner2.Rows.Add(8);
                        tblInner2.Rows.Add(8);
                    }
                    // Get Title Row
                    string titleString = null;
                    // Reads the title. titleString stays null when there is no title attribute.
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "title")
                        {
                            titleString = nd.Value.ToString();
                        }
                    }
                    // Two 8-tall rows: the first stays empty as spacing, and the second holds the
                    // title in 11-point regular black text spanning the row.
                    ceTe.BelleTor.PageElements.Row2 rowLine = tblInner2.Rows.Add(8);
                    rowLine = tblInner2.Rows.Add(8);
                    ceTe.BelleTor.PageElements.Cell2 cell1xx = rowLine.Cells.Add(titleString, m_UserFontName, 11, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 4);
                    cell1xx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1xx.Align = TextAlign.Left;
                }
                // Create the timecode designation
                if (xnod.Name.ToLower() == "time")
                {
                    // Reset Columns
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        // The same finishing step for the previous scene's designation, run before
                        // this element's row is added.
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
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
                    // if the page is full then continue on a new page
                    prLines++;
                    // The break test counts this element, with the same 38-row limit as times.
                    if (prLines >= 38 && tblInner != null && tblInner2 != null)
                    {
                        prPageNo++;
                        prLines = 0;
                        // Same flush sequence as the other blocks, with the wrapper cell named
                        // cellx here.
                        ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                        ceTe.BelleTor.PageElements.Cell2 cellx = row.Cells.Add(tblInner2, 2);
                        cellx.Align = ceTe.BelleTor.TextAlign.Center;
                        page.Elements.Add(tblInner);
                        // Make A New Column
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path1);
                        ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect1.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect2.CornerRadius = 25;
                        page.Elements.Add(rect1);
                        page.Elements.Add(rect2);
                        tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                        tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                        tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.CellDefault.Border.Width = 0;
                        tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                        column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                        ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 6);
                        string tblInnerStr = string.Empty;
                        if (presentationMediaId != null && presentationMediaId != string.Empty)
                        {
                            tblInnerStr += presentationMediaId;
                            if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += "-" + presentationName;
                            }
                        }
                        else if (presentationName != null && presentationName != string.Empty)
                        {
                            tblInnerStr += presentationName;
                        }
                        ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                        float szeResult = getFontSize(tblInnerStr, m_UserBFontName.Name, 9, 530);
                        rowColumn1.FontSize = szeResult;
                        rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                        rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                        ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                        rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                        rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                        rowColumn2.FontSize = 8;
                        rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                        tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                        tblInner2.CellDefault.Padding.Value = 0;
                        tblInner2.CellSpacing = 0;
                        tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.CellDefault.Border.Width = 0;
                        tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                        column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                        columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                        ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                        columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        row = tblInner2.Rows.Add(10);
                        ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                        cell1.Align = ceTe.BelleTor.TextAlign.Center;
                        cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Width = 1;
                        cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Right.Width = 0;
                        cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                        cell2.Align = ceTe.BelleTor.TextAlign.Center;
                        cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Width = 1;
                        cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Right.Width = 0;
                        cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                        cell3.Align = ceTe.BelleTor.TextAlign.Center;
                        cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Width = 1;
                        cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        tblInner2.Rows.Add(8);
                        tblInner2.Rows.Add(8);
                    }
                    // Get Label & Duration
                    string labelString = null;
                    // Label and duration are read from attributes. The highlighter value defaults
                    // to empty.
                    string durationString = null;
                    string highString = "";
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "label")
                        {
                            labelString = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "duration")
                        {
                            durationString = nd.Value.ToString();
                        }
                        else if (nd.Name.ToLower() == "highlighter")
                        {
                            highString = nd.Value.ToString();
                        }
                    }
                    // The time row is 15 tall and holds a single spanning cell.
                    ceTe.BelleTor.PageElements.Row2 rowLine = tblInner2.Rows.Add(15);
                    // rgbColorPR is reset to black and then set from every highlighter row
                    // matching 'h' plus the untrimmed value, so with duplicates the last match
                    // wins and Used is not changed. Whether 'h3' matches a stored 'H3' depends on
                    // the DataTable's CaseSensitive setting, which is false by default. The colour
                    // stays in rgbColorPR for the lines that follow.
                    rgbColorPR = ceTe.BelleTor.RgbColor.Black;
                    foreach (DataRow row in tblHighLights.Select("ID='h" + highString + "'"))
                    {
                        rgbColorPR = getCeteColor(row["Color"].ToString());
                        // White is mapped to black, as in the scene lookup.
                        if (rgbColorPR == ceTe.BelleTor.RgbColor.White)
                        {
                            rgbColorPR = ceTe.BelleTor.RgbColor.Black;
                        }
                    }
                    ceTe.BelleTor.PageElements.Cell2 cell1xx = null;
                    // Labels starting with 'total' in any case are drawn bold; others use the
                    // regular font. The cell text is the label, ' = ' and the duration, e.g.
                    // 'Total = 01:20:00'.
                    if (labelString.ToLower().StartsWith("total"))
                    {
                        // Total Cell
                        cell1xx = rowLine.Cells.Add(labelString + " = " + durationString, m_UserBFontName, 11, rgbColorPR, ceTe.BelleTor.RgbColor.White, 4);
                    }
                    else
                    {
                        cell1xx = rowLine.Cells.Add(labelString + " = " + durationString, m_UserFontName, 11, rgbColorPR, ceTe.BelleTor.RgbColor.White, 4);
                    }
                    // White borders keep the cell free of visible lines against the white page
                    // area.
                    cell1xx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1xx.Align = TextAlign.Left;
                    // Each time element also adds a line to the presentation's cover page at
                    // coverSheetPageYPos. A total gets a black rule first and then its label 15
                    // points below the rule. Other labels come first and are followed by a gray
                    // rule. Example from Y 240: a normal label is drawn at 255 with its rule at
                    // 260, leaving Y at 260; a total after that puts its rule at 260 and its label
                    // at 275, leaving Y at 270.
                    if (labelString.ToLower().StartsWith("total"))
                    {
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label("_____________________________________________________________________", 0, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Black));
                        coverSheetPageYPos += 10;
                        // Label and duration are separated by two tab characters, centred across
                        // 500 points in the highlighter colour.
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(labelString + "\t\t" + durationString, 0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, ceTe.BelleTor.TextAlign.Center, rgbColorPR));
                    }
                    else
                    {
                        coverSheetPageYPos += 10;
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label(labelString + "\t\t" + durationString, 0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, ceTe.BelleTor.TextAlign.Center, rgbColorPR));
                        coverSheetPageYPos += 10;
                        // This rule is gray, in the regular font, and one underscore shorter than
                        // the total's rule.
                        document.Pages[coverSheetPageIndex].Elements.Add(new ceTe.BelleTor.PageElements.Label("____________________________________________________________________", 0, coverSheetPageYPos, 500, 12, m_UserFontName, 11, ceTe.BelleTor.TextAlign.Center, ceTe.BelleTor.RgbColor.Gray));
                    }
                }
                // Create the Exhibit Tags
                if (xnod.Name.ToLower() == "exhibits")
                {
                    // The finishing step for the previous scene's designation runs before the
                    // exhibits heading is added.
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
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
                    // if the page is full then continue on a new page
                    prLines++;
                    // Break test at 38 rows, counted once for the heading element.
                    if (prLines >= 38 && tblInner != null && tblInner2 != null)
                    {
                        prPageNo++;
                        prLines = 0;
                        // Flush sequence as in the other blocks: wrap, place on the current page,
                        // then start a framed new page.
                        ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                        ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                        tcell.Align = ceTe.BelleTor.TextAlign.Center;
                        page.Elements.Add(tblInner);
                        // Make A New Column
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path1);
                        ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect1.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect2.CornerRadius = 25;
                        page.Elements.Add(rect1);
                        page.Elements.Add(rect2);
                        tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                        tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                        tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.CellDefault.Border.Width = 0;
                        tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                        column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                        ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 6);
                        string tblInnerStr = string.Empty;
                        if (presentationMediaId != null && presentationMediaId != string.Empty)
                        {
                            tblInnerStr += presentationMediaId;
                            if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += "-" + presentationName;
                            }
                        }
                        else if (presentationName != null && presentationName != string.Empty)
                        {
                            tblInnerStr += presentationName;
                        }
                        ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                        // In this break the header size is measured with m_UserFontName, while the
                        // header row itself was created with the bold font.
                        float szeResult = getFontSize(tblInnerStr, m_UserFontName.Name, 9, 530);
                        rowColumn1.FontSize = szeResult;
                        rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                        rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                        ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                        rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                        rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                        rowColumn2.FontSize = 8;
                        rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                        // The inner table is rebuilt with the same three columns.
                        tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                        tblInner2.CellDefault.Padding.Value = 0;
                        tblInner2.CellSpacing = 0;
                        tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.CellDefault.Border.Width = 0;
                        tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                        column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                        columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                        ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                        columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        row = tblInner2.Rows.Add(10);
                        ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                        cell1.Align = ceTe.BelleTor.TextAlign.Center;
                        cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Width = 1;
                        cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Right.Width = 0;
                        cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                        cell2.Align = ceTe.BelleTor.TextAlign.Center;
                        cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Width = 1;
                        cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Right.Width = 0;
                        cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                        cell3.Align = ceTe.BelleTor.TextAlign.Center;
                        cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Width = 1;
                        cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        tblInner2.Rows.Add(8);
                        tblInner2.Rows.Add(8);
                    }
                    // Get Title Row
                    string titleString = null;
                    // Reads the exhibits title, which stays null if absent.
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "title")
                        {
                            titleString = nd.Value.ToString();
                        }
                    }
                    // Same two-row layout as times: an empty 8-tall spacer row, then the title
                    // row. Here the title is drawn in the bold font.
                    ceTe.BelleTor.PageElements.Row2 rowLine = tblInner2.Rows.Add(8);
                    rowLine = tblInner2.Rows.Add(8);
                    ceTe.BelleTor.PageElements.Cell2 cell1xx = rowLine.Cells.Add(titleString, m_UserBFontName, 11, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 4);
                    cell1xx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1xx.Align = TextAlign.Left;
                }
                // Create the exhibit item
                if (xnod.Name.ToLower() == "exhibit")
                {
                    // Reset Columns
                    if (tblInner != null && tblInner2 != null && rowScene != null && rowScene.Cells.Count > 0)
                    {
                        // The same finishing step for the previous scene's designation, for each
                        // exhibit item.
                        if (seneDesignation == null || seneDesignation == string.Empty)
                        {
                            if ((firstSeneDesignation != null && firstSeneDesignation != string.Empty) && (lastSeneDesignation != null && lastSeneDesignation != string.Empty))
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
                    // if the page is full then continue on a new page
                    prLines++;
                    // Each exhibit item counts as one row toward the 38-row limit.
                    if (prLines >= 38 && tblInner != null && tblInner2 != null)
                    {
                        prPageNo++;
                        prLines = 0;
                        // Flush and new framed page, as in the other break blocks.
                        ceTe.BelleTor.PageElements.Row2 row = tblInner.Rows.Add(600);
                        ceTe.BelleTor.PageElements.Cell2 tcell = row.Cells.Add(tblInner2, 2);
                        tcell.Align = ceTe.BelleTor.TextAlign.Center;
                        page.Elements.Add(tblInner);
                        // Make A New Column
                        page = new ceTe.BelleTor.Page();
                        document.Pages.Add(page);
                        ceTe.BelleTor.PageElements.Path path1 = new ceTe.BelleTor.PageElements.Path(50, 150, ceTe.BelleTor.RgbColor.Blue, ceTe.BelleTor.RgbColor.Yellow, 3, ceTe.BelleTor.LineStyle.Solid, true);
                        page.Elements.Add(path1);
                        ceTe.BelleTor.PageElements.Rectangle rect1 = new ceTe.BelleTor.PageElements.Rectangle(-5, -10, 525, 711, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.DimGray, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect1.CornerRadius = 20;
                        ceTe.BelleTor.PageElements.Rectangle rect2 = new ceTe.BelleTor.PageElements.Rectangle(-5, 10, 525, 670, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 1, ceTe.BelleTor.LineStyle.Solid);
                        rect2.CornerRadius = 25;
                        page.Elements.Add(rect1);
                        page.Elements.Add(rect2);
                        tblInner = new ceTe.BelleTor.PageElements.Table2(0, -15, 550, 700);
                        tblInner.Border.Color = ceTe.BelleTor.RgbColor.White;
                        tblInner.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        tblInner.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.CellDefault.Border.Width = 0;
                        tblInner.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1 = tblInner.Columns.Add(530);
                        column1.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnXX = tblInner.Columns.Add(1);
                        // As in the times break, this header row is created at size 9.
                        ceTe.BelleTor.PageElements.Row2 rowT = tblInner.Rows.Add(30, m_UserBFontName, 9);
                        string tblInnerStr = string.Empty;
                        if (presentationMediaId != null && presentationMediaId != string.Empty)
                        {
                            tblInnerStr += presentationMediaId;
                            if (presentationName != null && presentationName != string.Empty)
                            {
                                tblInnerStr += "-" + presentationName;
                            }
                        }
                        else if (presentationName != null && presentationName != string.Empty)
                        {
                            tblInnerStr += presentationName;
                        }
                        ceTe.BelleTor.PageElements.Cell2 rowColumn1 = rowT.Cells.Add(tblInnerStr);
                        // The header size is measured with m_UserFontName here as well.
                        float szeResult = getFontSize(tblInnerStr, m_UserFontName.Name, 9, 530);
                        rowColumn1.FontSize = szeResult;
                        rowColumn1.Align = ceTe.BelleTor.TextAlign.Center;
                        rowColumn1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn1.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn1.TextColor = ceTe.BelleTor.RgbColor.White;
                        ceTe.BelleTor.PageElements.Cell2 rowColumn2 = rowT.Cells.Add("");
                        rowColumn2.Align = ceTe.BelleTor.TextAlign.Right;
                        rowColumn2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        rowColumn2.Font = ceTe.BelleTor.Font.Helvetica;
                        rowColumn2.FontSize = 8;
                        rowColumn2.VAlign = ceTe.BelleTor.VAlign.Top;
                        rowColumn2.TextColor = ceTe.BelleTor.RgbColor.White;
                        tblInner2 = new ceTe.BelleTor.PageElements.Table2(15, -5, 573, 650);
                        tblInner2.CellDefault.Padding.Value = 0;
                        tblInner2.CellSpacing = 0;
                        tblInner2.CellDefault.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.CellDefault.Border.Width = 0;
                        tblInner2.Border.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Left.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Top.LineStyle = ceTe.BelleTor.LineStyle.None;
                        tblInner2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.None;
                        ceTe.BelleTor.PageElements.Column2 column1x = tblInner2.Columns.Add(90);
                        column1x.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        ceTe.BelleTor.PageElements.Column2 columnxx2 = tblInner2.Columns.Add(370);
                        columnxx2.CellDefault.Align = ceTe.BelleTor.TextAlign.Left;
                        ceTe.BelleTor.PageElements.Column2 columnx3 = tblInner2.Columns.Add(63);
                        columnx3.CellDefault.Align = ceTe.BelleTor.TextAlign.Center;
                        // Header row with the three column titles, followed by the two spacer
                        // rows.
                        row = tblInner2.Rows.Add(10);
                        ceTe.BelleTor.PageElements.Cell2 cell1 = row.Cells.Add("Page/Line", m_UserBFontName, 10);
                        cell1.Align = ceTe.BelleTor.TextAlign.Center;
                        cell1.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Bottom.Width = 1;
                        cell1.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell1.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell1.Border.Right.Width = 0;
                        cell1.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell2 = row.Cells.Add("Source", m_UserBFontName, 10);
                        cell2.Align = ceTe.BelleTor.TextAlign.Center;
                        cell2.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Bottom.Width = 1;
                        cell2.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        cell2.Border.Right.Color = ceTe.BelleTor.RgbColor.Black;
                        cell2.Border.Right.Width = 0;
                        cell2.Border.Right.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        ceTe.BelleTor.PageElements.Cell2 cell3 = row.Cells.Add("ID", m_UserBFontName, 10);
                        cell3.Align = ceTe.BelleTor.TextAlign.Center;
                        cell3.TextColor = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Color = ceTe.BelleTor.RgbColor.Black;
                        cell3.Border.Bottom.Width = 1;
                        cell3.Border.Bottom.LineStyle = ceTe.BelleTor.LineStyle.Solid;
                        tblInner2.Rows.Add(8);
                        tblInner2.Rows.Add(8);
                    }
                    // Get Barcode
                    string labelString = null;
                    // Only the barcode attribute is read. labelString stays null if it is missing.
                    foreach (XmlNode nd in AttColl)
                    {
                        if (nd.Name.ToLower() == "barcode")
                        {
                            labelString = nd.Value.ToString();
                        }
                    }
                    // Each exhibit gets one 8-tall row with no spacer, with the barcode in
                    // 11-point regular black text spanning the row.
                    ceTe.BelleTor.PageElements.Row2 rowLine = tblInner2.Rows.Add(8);
                    ceTe.BelleTor.PageElements.Cell2 cell1xx = rowLine.Cells.Add(labelString, m_UserFontName, 11, ceTe.BelleTor.RgbColor.Black, ceTe.BelleTor.RgbColor.White, 4);
                    cell1xx.Border.Color = ceTe.BelleTor.RgbColor.White;
                    cell1xx.Align = TextAlign.Left;
                }
                // Children are visited after this element's own rows have been added, so output
                // follows document order: an element's rows come before those of its descendants.
                if (xnod.HasChildNodes)
                {
                    for (XmlNode node = xnod.FirstChild; node != null; node = node.NextSibling)
                    {
                        // Each recursive call handles one child and in turn its whole subtree
                        // before the next sibling is visited.
                        createCurvedPresentationRunStandard(node, intLevel + 1, document);
                    }
                }
            }
        }
    }
}
