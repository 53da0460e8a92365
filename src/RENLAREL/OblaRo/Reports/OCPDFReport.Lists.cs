/*
 * Lists on the PDF cover sheet the transcripts named in the report's XML file, either from
 * transcript elements or from the source attributes of scene elements. addTranscriptList and
 * addRunList each reload the XML from XMLFilename, reset the shared tblTranscriptList and
 * tblTranscriptLists tables, and fill them through a recursive walk (reclusiveTranscriptList or
 * reclusiveRunList). They then draw the collected names as centred labels between two separator
 * lines on the page at coverSheetPageIndex, advancing coverSheetPageYPos. Whenever the vertical
 * position passes 500, a new framed page with logo, ID and title is appended, and
 * coverSheetPageIndex moves to it. In summary mode, the noPresentation and noCoverSheet counters
 * choose which presentation's scenes a given addRunList call lists.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Boxes;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {
        #region internal-methods
        /// <summary>
        /// Expects coverSheetPageIndex and coverSheetPageYPos to point at an existing page and a
        /// free vertical position, and leaves both pointing just past the list, possibly on a newly
        /// appended page.
        /// </summary>
        private void addTranscriptList(Document document)
        {
            // Both tables are rebuilt on every call, so names from an earlier call never carry
            // over. The first holds one row per distinct name-and-date text; the second holds one
            // row for every transcript element met.
            tblTranscriptList = new DataTable();
            tblTranscriptList.Columns.Add("Name", typeof(System.String));
            tblTranscriptLists = new DataTable();
            tblTranscriptLists.Columns.Add("Name", typeof(System.String));
            XmlTextReader xmlReader = new XmlTextReader(this.XMLFilename);
            xmlReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            // With the resolver cleared, the reader does not fetch external resources such as DTDs
            // while loading the file.
            xmlReader.XmlResolver = null;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlReader);
            xmlReader.Close();
            XmlNode node = xmlDoc.DocumentElement;
            // Opening separator drawn at the current position; the list starts 15 units below it.
            document.Pages[coverSheetPageIndex].Elements.Add(new Label("__________________________________________________________________",
                                           0.0f, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
            coverSheetPageYPos += 15;
            // Fills both tables before any name is drawn, so rows are drawn in document order.
            reclusiveTranscriptList(node, 0, page, document);
            // Rows come only from tblTranscriptList, so repeated name-and-date pairs print once.
            foreach (DataRow dr in tblTranscriptList.Rows)
            {
	        	// Example: with the position at 485, a row is drawn at 490 and the position
	        	// becomes 500. The next row then takes the else branch and starts a new page, so
	        	// the row that overflowed is still printed there rather than skipped.
	        	if(coverSheetPageYPos < 500)
	        	{
                    // Empty names are skipped without moving the position, so they leave no blank
                    // line.
                    if (dr["Name"] != null && dr["Name"].ToString() != string.Empty)
                    {
                        document.Pages[coverSheetPageIndex].Elements.Add(new Label(dr["Name"] + "", 0.0f, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
                        coverSheetPageYPos += 15;
                    }
                }
                else
                {
                    // List rows on continuation pages begin near the top, at 70.
                    coverSheetPageYPos = 70;
                    // Create a new page.    
                    // Add the page to the PDF document.    
                    document.Pages.Add(new Page());

                    // The new page becomes the cover-sheet page that later labels and later
                    // callers write to.
                    coverSheetPageIndex = document.Pages.Count - 1;
                    Path logoStaticPath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    document.Pages[coverSheetPageIndex].Elements.Add(logoStaticPath);

                    //Outer rectangle
                    Rectangle outerRectangle101 = new Rectangle(0.0f, 5.0f, 510.0f, 670.0f, RgbColor.Black,
                                                              RgbColor.DimGray, 1.0f, LineStyle.Solid);
                    outerRectangle101.CornerRadius = 20.0f;

                    //Inner Rectanngle
                    Rectangle innerRectangle105 = new Rectangle(0.0f, 25.0f, 510.0f, 630.0f, RgbColor.Black,
                                                              RgbColor.White, 1.0f, LineStyle.Solid);
                    innerRectangle105.CornerRadius = 25.0f;

                    //ID Label
                    Label IDLbl105 = new Label("", 30.0f, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                    //Company Logo
                    Image logoStatic = null;
                    // The logo is optional: with no image location, or when the image cannot be
                    // loaded, the page is built without it.
                    if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                    {
                        try
                        {
                            // Any exception from loading the image is swallowed here, so a bad
                            // logo location never stops the report.
                            logoStatic = new Image(m_ImageUrl, 200.0f, 570.0f);
                        }
                        catch
                        {
                            logoStatic = null;
                            //No logo found.
                        }
                    }

                    //Add the text to the page.    
                    document.Pages[coverSheetPageIndex].Elements.Add(outerRectangle101);
                    document.Pages[coverSheetPageIndex].Elements.Add(innerRectangle105);
                    document.Pages[coverSheetPageIndex].Elements.Add(IDLbl105);
                    // Sized only after the load succeeded, because the null case has no element to
                    // size.
                    if (logoStatic != null)
                    {
                        //Logo Height and Width
                        logoStatic.Height = 60.0f;
                        logoStatic.Width = 120;
                        //Add the text to the page. 
                        document.Pages[coverSheetPageIndex].Elements.Add(logoStatic);
                    }

                    //Report title
                    string strReportTitle = string.Empty;
                    // Only the three transcript report types get a title; for any other PdfType
                    // the title label is drawn with empty text.
                    if (PdfType == PDFType.TRANSCRIPT_STANDARD)
                    {
                        strReportTitle = "Standard Transcript Report";
                    }
                    else if (PdfType == PDFType.TRANSCRIPT_CONDENSED)
                    {
                        strReportTitle = "Condensed Transcript Report";
                    }
                    else if (PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                    {
                        strReportTitle = "Condensed Proper Layout Transcript Report";
                    }

                    // The ID text is shown only when coverID has a value; otherwise an empty label
                    // is added.
                    document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20.0f, 682, 300, 12, m_UserBFontName, 9, TextAlign.Left, RgbColor.White));
                    document.Pages[coverSheetPageIndex].Elements.Add(new Label(strReportTitle, 10.0f, -7, 500, 50,
                                                                                  m_UserBFontName, 11, TextAlign.Center, RgbColor.White));
                    // The row that triggered the page break is drawn as the first line of the new
                    // page, at 75.
                    if (dr["Name"] != null && dr["Name"].ToString() != string.Empty)
                    {
                        document.Pages[coverSheetPageIndex].Elements.Add(new Label(dr["Name"] + "", 0.0f, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
                        coverSheetPageYPos += 15;
                    }
	        	}
        	}

            // Closing separator goes at the position reached after the last row, on whichever page
            // is current.
            document.Pages[coverSheetPageIndex].Elements.Add(new Label("__________________________________________________________________",
                                           0.0f, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
            // Extra space is reserved after the list for whatever the caller draws next.
            coverSheetPageYPos += WORD_WRAP_OVERRUN;
            // If that reservation pushes past 500, the following content is moved to a fresh
            // framed page instead.
            if (coverSheetPageYPos > 500)
            {
                // On this overflow page the caller's content starts at 250, lower than the 70 used
                // for continued list rows.
                coverSheetPageYPos = 250;
                // Create a new page.    
                // Add the page to the PDF document.    
                document.Pages.Add(new Page());

                coverSheetPageIndex = document.Pages.Count - 1;
                Path logoStaticPath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                document.Pages[coverSheetPageIndex].Elements.Add(logoStaticPath);

                //Outer rectangle
                Rectangle outerRectangle101 = new Rectangle(0.0f, 5.0f, 510.0f, 670.0f, RgbColor.Black,
                                                          RgbColor.DimGray, 1.0f, LineStyle.Solid);
                outerRectangle101.CornerRadius = 20.0f;

                //Inner Rectanngle
                Rectangle innerRectangle105 = new Rectangle(0.0f, 25.0f, 510.0f, 630.0f, RgbColor.Black,
                                                          RgbColor.White, 1.0f, LineStyle.Solid);
                innerRectangle105.CornerRadius = 25.0f;

                //ID Label
                Label IDLbl105 = new Label("", 30.0f, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                //Company Logo
                Image logoStatic = null;
                if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                {
                    try
                    {
                        logoStatic = new Image(m_ImageUrl, 200.0f, 570.0f);
                    }
                    catch
                    {
                        logoStatic = null;
                        //No logo found.
                    }
                }

                //Add the text to the page.    
                document.Pages[coverSheetPageIndex].Elements.Add(outerRectangle101);
                document.Pages[coverSheetPageIndex].Elements.Add(innerRectangle105);
                document.Pages[coverSheetPageIndex].Elements.Add(IDLbl105);
                if (logoStatic != null)
                {
                    //Logo Height and Width
                    logoStatic.Height = 60.0f;
                    logoStatic.Width = 120;
                    //Add the text to the page. 
                    document.Pages[coverSheetPageIndex].Elements.Add(logoStatic);
                }

                //Report title
                string strReportTitle = string.Empty;
                // This title choice repeats the one made for continuation pages, so both kinds of
                // page carry the same heading.
                if (PdfType == PDFType.TRANSCRIPT_STANDARD)
                {
                    strReportTitle = "Standard Transcript Report";
                }
                else if (PdfType == PDFType.TRANSCRIPT_CONDENSED)
                {
                    strReportTitle = "Condensed Transcript Report";
                }
                else if (PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                {
                    strReportTitle = "Condensed Proper Layout Transcript Report";
                }

                document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20.0f, 682, 300, 12, m_UserBFontName, 9, TextAlign.Left, RgbColor.White));
                document.Pages[coverSheetPageIndex].Elements.Add(new Label(strReportTitle, 10.0f, -7, 500, 50,
                                                                              m_UserBFontName, 11, TextAlign.Center, RgbColor.White));
            }
        }
        /// <summary>
        /// Walks the XML tree and collects the names and dates of the transcripts.
        /// </summary>
        /// <param name="xnod">XML node to process.</param>
        /// <param name="intLevel">depth of the node in the tree.</param>
        private void reclusiveTranscriptList(XmlNode xnod, int intLevel, Page page, Document document)
        {
            DataRow dtRow;
            // Only element nodes are inspected and descended into. Text, comments and other node
            // kinds end the walk on that branch, and attributes are read from the attribute map
            // rather than visited as children.
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlNamedNodeMap xnodAttrib = xnod.Attributes;
                //Only for Transcript process it, not for the Run List
                if (xnod.Name.ToLower() == "transcript")
                {
                    // Each transcript element starts from empty name and date, so a missing
                    // attribute adds nothing from a previous element.
                    string strTranscriptName = string.Empty;
                    string strTranscriptDate = string.Empty;
                    // Attribute names are matched ignoring case; if two attributes differ only in
                    // case, the later one wins.
                    foreach (XmlNode node in xnodAttrib)
                    {
                        if (node.Name.ToLower() == "name")
                        {
                            strTranscriptName = node.Value;
                        }
                        else if (node.Name.ToLower() == "date")
                        {
                            // The raw text is stored first so that it survives if parsing fails.
                            strTranscriptDate = node.Value;
                            try
                            {
                                // Parsing uses the current culture. A date it accepts is rewritten
                                // as two-digit month, two-digit day and four-digit year separated
                                // by dashes, and unparseable text is kept as written.
                                strTranscriptDate = DateTime.Parse(node.Value).ToString("MM-dd-yyyy");
                            }
                            catch
                            {
                                strTranscriptDate = node.Value;
                            }

                        }
                    }
                    // Name and date are joined with two spaces; the same joining is used for the
                    // stored value and for the duplicate lookup below.
                    string strTranscript = strTranscriptName + "  " + strTranscriptDate;
                    // Because the joined text always holds the two-space separator, this test
                    // passes for every transcript element, even one with neither attribute.
                    if (strTranscript != null && strTranscript != string.Empty)
                    {
                        // The filter text is built from the SQLEncode output of name and date
                        // around the same two-space separator. A row is added only when no row
                        // with that exact text already exists, which keeps this table free of
                        // duplicates.
                        if (tblTranscriptList.Select("Name='" + COCHelper.SQLEncode(strTranscriptName) + "  " + COCHelper.SQLEncode(strTranscriptDate) + "'").Length <= 0)
                        {
                            dtRow = tblTranscriptList.NewRow();
                            dtRow["Name"] = strTranscriptName + "  " + strTranscriptDate;
                            tblTranscriptList.Rows.Add(dtRow);
                        }
                        // The second table is appended unconditionally, so it keeps every
                        // occurrence, duplicates included.
                        dtRow = tblTranscriptLists.NewRow();
                        dtRow["Name"] = strTranscriptName + "  " + strTranscriptDate;
                        tblTranscriptLists.Rows.Add(dtRow);
                    }
                }
                // Children are visited depth first in document order, so transcripts nested
                // anywhere below, even inside another transcript, are collected.
                if (xnod.HasChildNodes)
                {
                    XmlNode cnod;
                    for (cnod = xnod.FirstChild; cnod != null; cnod = cnod.NextSibling)
                    {
                        reclusiveTranscriptList(cnod, intLevel + 1, page, document);
                    }
                }
            }
        }
        /// <summary>
        /// Each call lists the transcripts for one cover sheet. Which rows are listed depends on
        /// PdfType and, in summary mode, on how many times this method has already run.
        /// </summary>
        private void addRunList(Document document)
        {
            // Re-bases noPresentation on the cover sheets handled so far, before noCoverSheet is
            // advanced for this call. If both counters start at zero, the first call leaves
            // noPresentation at 0 and noCoverSheet at 1. A second call sets noPresentation to 0
            // again and noCoverSheet to 2.
            if (noPresentation > 0)
            {
                noPresentation = noCoverSheet - 1;
            }
            // The walk below compares the presentation count against this new value to find the
            // presentation belonging to this cover sheet.
            noCoverSheet++;
            tblTranscriptList = new DataTable();
            tblTranscriptList.Columns.Add("Name", typeof(System.String));
            tblTranscriptLists = new DataTable();
            tblTranscriptLists.Columns.Add("Name", typeof(System.String));
            XmlTextReader xmlReader = new XmlTextReader(this.XMLFilename);
            xmlReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            xmlReader.XmlResolver = null;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlReader);
            xmlReader.Close();
            XmlNode node = xmlDoc.DocumentElement;
            document.Pages[coverSheetPageIndex].Elements.Add(new Label("__________________________________________________________________",
                                           0.0f, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
            coverSheetPageYPos += 15;
            // The walk fills the tables according to PdfType; only the two run report types
            // collect any rows.
            reclusiveRunList(node, 0, document);
            // Standard run mode prints every distinct scene source found anywhere in the file.
            if (PdfType == PDFType.PRESENTATION_RUN_STANDARD)
            {
                // Paging follows the same rules as in addTranscriptList: a position below 500
                // prints in place, and otherwise a new framed page is started and the row is
                // printed at 75.
                foreach (DataRow dr in tblTranscriptList.Rows)
                {
                    if (coverSheetPageYPos < 500)
                    {
                        if (dr["Name"] != null && dr["Name"].ToString() != string.Empty)
                        {
                            document.Pages[coverSheetPageIndex].Elements.Add(new Label(dr["Name"] + "", 0.0f, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
                            coverSheetPageYPos += 15;
                        }
                    }
                    else
                    {
                        coverSheetPageYPos = 70;
                        // Create a new page.    
                        // Add the page to the PDF document.    
                        document.Pages.Add(new Page());

                        coverSheetPageIndex = document.Pages.Count - 1;
                        Path logoStaticPath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                        document.Pages[coverSheetPageIndex].Elements.Add(logoStaticPath);

                        //Outer rectangle
                        Rectangle outerRectangle101 = new Rectangle(0.0f, 5.0f, 510.0f, 670.0f, RgbColor.Black,
                                                                  RgbColor.DimGray, 1.0f, LineStyle.Solid);
                        outerRectangle101.CornerRadius = 20.0f;

                        //Inner Rectanngle
                        Rectangle innerRectangle105 = new Rectangle(0.0f, 25.0f, 510.0f, 630.0f, RgbColor.Black,
                                                                  RgbColor.White, 1.0f, LineStyle.Solid);
                        innerRectangle105.CornerRadius = 25.0f;

                        //ID Label
                        Label IDLbl105 = new Label("", 30.0f, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                        //Company Logo
                        Image logoStatic = null;
                        if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                        {
                            try
                            {
                                logoStatic = new Image(m_ImageUrl, 200.0f, 570.0f);
                            }
                            catch
                            {
                                logoStatic = null;
                                //No logo found.
                            }
                        }

                        //Add the text to the page.    
                        document.Pages[coverSheetPageIndex].Elements.Add(outerRectangle101);
                        document.Pages[coverSheetPageIndex].Elements.Add(innerRectangle105);
                        document.Pages[coverSheetPageIndex].Elements.Add(IDLbl105);
                        if (logoStatic != null)
                        {
                            //Logo Height and Width
                            logoStatic.Height = 60.0f;
                            logoStatic.Width = 120;
                            //Add the text to the page. 
                            document.Pages[coverSheetPageIndex].Elements.Add(logoStatic);
                        }

                        document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20.0f, 682, 300, 12, m_UserBFontName, 9, TextAlign.Left, RgbColor.White));
                        // The title here is fixed for run reports rather than chosen from PdfType.
                        document.Pages[coverSheetPageIndex].Elements.Add(new Label("Designation Run Report", 10.0f, -7, 500, 50,
                                                                                      m_UserBFontName, 11, TextAlign.Center, RgbColor.White));
                        if (dr["Name"] != null && dr["Name"].ToString() != string.Empty)
                        {
                            document.Pages[coverSheetPageIndex].Elements.Add(new Label(dr["Name"] + "", 0.0f, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
                            coverSheetPageYPos += 15;
                        }
                    }
                }
            }
            else if (PdfType == PDFType.PRESENTATION_RUN_SUMMARY)
            {
                // Summary mode prints only when the selected presentation contributed at least one
                // scene source and coverPageCount is positive. Otherwise only the two separators
                // are drawn.
                if (tblTranscriptLists.Rows.Count > 0)
                {
                    if (coverPageCount > 0)
                    {
                        foreach (DataRow dr in tblTranscriptLists.Rows)
                        {
                            // Unlike the standard branch, the page check comes before drawing, so
                            // every row falls through to the drawing step below whether or not a
                            // page was added.
                            if (coverSheetPageYPos >= 500)
                            {
                                // After a break the row is drawn at 75, the same spot as in the
                                // other branches.
                                coverSheetPageYPos = 70;
                                // Create a new page.    
                                document.Pages.Add(new Page());

                                coverSheetPageIndex = document.Pages.Count - 1;
                                Path logoStaticPath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                                document.Pages[coverSheetPageIndex].Elements.Add(logoStaticPath);

                                //Outer rectangle
                                Rectangle outerRectangle101 = new Rectangle(0.0f, 5.0f, 510.0f, 670.0f, RgbColor.Black,
                                                                          RgbColor.DimGray, 1.0f, LineStyle.Solid);
                                outerRectangle101.CornerRadius = 20.0f;

                                //Inner Rectanngle
                                Rectangle innerRectangle105 = new Rectangle(0.0f, 25.0f, 510.0f, 630.0f, RgbColor.Black,
                                                                          RgbColor.White, 1.0f, LineStyle.Solid);
                                innerRectangle105.CornerRadius = 25.0f;

                                //ID Label
                                Label IDLbl105 = new Label("", 30.0f, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                                //Company Logo
                                Image logoStatic = null;
                                if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                                {
                                    try
                                    {
                                        logoStatic = new Image(m_ImageUrl, 200.0f, 570.0f);
                                    }
                                    catch
                                    {
                                        logoStatic = null;
                                        //No logo found.
                                    }
                                }

                                //Add the text to the page.    
                                document.Pages[coverSheetPageIndex].Elements.Add(outerRectangle101);
                                document.Pages[coverSheetPageIndex].Elements.Add(innerRectangle105);
                                document.Pages[coverSheetPageIndex].Elements.Add(IDLbl105);
                                if (logoStatic != null)
                                {
                                    //Logo Height and Width
                                    logoStatic.Height = 60.0f;
                                    logoStatic.Width = 120;
                                    //Add the text to the page. 
                                    document.Pages[coverSheetPageIndex].Elements.Add(logoStatic);
                                }

                                document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20.0f, 682, 300, 12, m_UserBFontName, 9, TextAlign.Left, RgbColor.White));
                                document.Pages[coverSheetPageIndex].Elements.Add(new Label("Designation Summary Report", 10.0f, -7, 500, 50,
                                                                                              m_UserBFontName, 11, TextAlign.Center, RgbColor.White));
                            }
                            // Empty names are skipped without advancing, as in the other list
                            // loops.
                            if (dr["Name"] != null && dr["Name"].ToString() != string.Empty)
                            {
                                document.Pages[coverSheetPageIndex].Elements.Add(new Label(dr["Name"] + "", 0.0f, coverSheetPageYPos + 5, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
                                coverSheetPageYPos += 15;
                            }
                        }
                    }
                }
            }
            // Closing separator and the reservation after it work as in addTranscriptList, so
            // callers see the same position contract from both methods.
            document.Pages[coverSheetPageIndex].Elements.Add(new Label("__________________________________________________________________",
                                          0.0f, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, TextAlign.Center, RgbColor.Black));
            coverSheetPageYPos += WORD_WRAP_OVERRUN;
            // If the reserved space overflows, a fresh framed page is added with the caller's
            // content starting at 250.
            if (coverSheetPageYPos > 500)
            {
                coverSheetPageYPos = 250;
                // Create a new page.    
                // Add the page to the PDF document.    
                document.Pages.Add(new Page());

                coverSheetPageIndex = document.Pages.Count - 1;
                Path logoStaticPath = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                document.Pages[coverSheetPageIndex].Elements.Add(logoStaticPath);

                //Outer rectangle
                Rectangle outerRectangle101 = new Rectangle(0.0f, 5.0f, 510.0f, 670.0f, RgbColor.Black,
                                                          RgbColor.DimGray, 1.0f, LineStyle.Solid);
                outerRectangle101.CornerRadius = 20.0f;

                //Inner Rectanngle
                Rectangle innerRectangle105 = new Rectangle(0.0f, 25.0f, 510.0f, 630.0f, RgbColor.Black,
                                                          RgbColor.White, 1.0f, LineStyle.Solid);
                innerRectangle105.CornerRadius = 25.0f;

                //ID Label
                Label IDLbl105 = new Label("", 30.0f, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                //Company Logo
                Image logoStatic = null;
                if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                {
                    try
                    {
                        logoStatic = new Image(m_ImageUrl, 200.0f, 570.0f);
                    }
                    catch
                    {
                        logoStatic = null;
                        //No logo found.
                    }
                }

                //Add the text to the page.    
                document.Pages[coverSheetPageIndex].Elements.Add(outerRectangle101);
                document.Pages[coverSheetPageIndex].Elements.Add(innerRectangle105);
                document.Pages[coverSheetPageIndex].Elements.Add(IDLbl105);
                if (logoStatic != null)
                {
                    //Logo Height and Width
                    logoStatic.Height = 60.0f;
                    logoStatic.Width = 120;
                    //Add the text to the page. 
                    document.Pages[coverSheetPageIndex].Elements.Add(logoStatic);
                }

                //Report title
                string strReportTitle = string.Empty;
                // The run report types match none of these branches, so on this overflow page the
                // title label is drawn with empty text.
                if (PdfType == PDFType.TRANSCRIPT_STANDARD)
                {
                    strReportTitle = "Standard Transcript Report";
                }
                else if (PdfType == PDFType.TRANSCRIPT_CONDENSED)
                {
                    strReportTitle = "Condensed Transcript Report";
                }
                else if (PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                {
                    strReportTitle = "Condensed Proper Layout Transcript Report";
                }

                document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == string.Empty) ? "" : "ID:" + coverID, 20.0f, 682, 300, 12, m_UserBFontName, 9, TextAlign.Left, RgbColor.White));
                document.Pages[coverSheetPageIndex].Elements.Add(new Label(strReportTitle, 10.0f, -7, 500, 50,
                                                                              m_UserBFontName, 11, TextAlign.Center, RgbColor.White));
            }
        }
        /// <summary>
        /// Walks the XML tree and collects the transcripts used by the scenes.
        /// </summary>
        /// <param name="xnod">XML node to process.</param>
        /// <param name="intLevel">depth of the node in the tree.</param>
        private void reclusiveRunList(XmlNode xnod, int intLevel, Document document)
        {
            // Only element nodes are examined and recursed into; the walk covers the whole subtree
            // in document order.
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlNamedNodeMap xnodAttrib = xnod.Attributes;
                // Reset for every element, so a scene without a source attribute never reuses the
                // previous scene's value.
                string strTranscript = string.Empty;
                // Any other PdfType collects nothing here but still walks the full tree.
                if (PdfType == PDFType.PRESENTATION_RUN_STANDARD)
                {
                    if (xnod.Name.ToLower() == "scene")
                    {
                        foreach (XmlNode node in xnodAttrib)
                        {
                            // Attribute names are compared ignoring case, and the last matching
                            // attribute on the element wins.
                            if (node.Name.ToLower() == "source")
                            {
                                strTranscript = node.Value;
                            }
                        }
                        if (strTranscript != null && strTranscript != string.Empty)
                        {
                            // Duplicate sources are skipped, so each transcript appears once
                            // however many scenes use it.
                            if (tblTranscriptList.Select("Name='" + COCHelper.SQLEncode(strTranscript) + "'").Length <= 0)
                            {
                                tblTranscriptList.Rows.Add(new object[] { strTranscript });
                            }
                        }
                    }
                }
                else if (PdfType == PDFType.PRESENTATION_RUN_SUMMARY)
                {
                    // Counts presentation elements in document order. The count includes earlier
                    // presentations, so it identifies the current one by its position in the file.
                    if (xnod.Name.ToLower() == "presentation")
                    {
                        noPresentation++;
                    }
                    //Only transcripts are listed in scenes
                    if (xnod.Name.ToLower() == "scene")
                    {
                        foreach (XmlNode node in xnodAttrib)
                        {
                            if (node.Name.ToLower() == "source")
                            {
                                strTranscript = node.Value;
                            }
                        }
                        if (strTranscript != null && strTranscript != string.Empty)
                        {
                            // Scenes are kept only while the running presentation count equals the
                            // cover-sheet number set in addRunList. With both counters starting at
                            // zero, the first call keeps scenes after the first presentation
                            // element and stops keeping them when the second one raises the count
                            // to 2. The second call keeps only those after the second.
                            if (noPresentation == noCoverSheet)
                            {
                                // In summary mode both tables receive the same de-duplicated
                                // sources; the printing loop in addRunList reads
                                // tblTranscriptLists.
                                if (tblTranscriptList.Select("Name='" + COCHelper.SQLEncode(strTranscript) + "'").Length <= 0)
                                {
                                    tblTranscriptList.Rows.Add(new object[] { strTranscript });
                                }
                                if (tblTranscriptLists.Select("Name='" + COCHelper.SQLEncode(strTranscript) + "'").Length <= 0)
                                {
                                    tblTranscriptLists.Rows.Add(new object[] { strTranscript });
                                }
                            }
                        }
                    }
                }
                // Recursing after the counter update means scenes nested inside a presentation are
                // tested against that presentation's count.
                if (xnod.HasChildNodes)
                {
                    XmlNode cnod;
                    // The depth argument grows with each level but plays no part in what is
                    // collected.
                    for (cnod = xnod.FirstChild; cnod != null; cnod = cnod.NextSibling)
                    {
                        reclusiveRunList(cnod, intLevel + 1, document);
                    }
                }
            }
        }
        #endregion

    }
}
