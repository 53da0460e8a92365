/*
 * Builds a PDF transcript or presentation-run report from an XML file and writes it to
 * PDFFilename, using one of four layouts chosen by PdfType. CreateReport first resets shared
 * layout fields and checks both file names. It then loads the XML with external resolution turned
 * off and, for the chosen layout, adds a cover page framed by rounded rectangles. Next it passes
 * the root element to a recursive createCurved… builder that works through shared fields such as
 * page, tblInner, tblInner2, tblMain and curTable. When the builder returns, the last pending
 * table is placed on the page, a colour key is built from highlight rows marked Used, and footer
 * labels are added to every page before the document is drawn.
 */
using System;
using System.Xml;
using System.Data;
using System.Drawing;

using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using RENLAREL.OblaRo.Boxes;
using Font = ceTe.BelleTor.Font;
using Label = ceTe.BelleTor.PageElements.Label;
using Rectangle = ceTe.BelleTor.PageElements.Rectangle;
using Table = ceTe.BelleTor.PageElements.Table2;
using Row = ceTe.BelleTor.PageElements.Row2;
using Cell = ceTe.BelleTor.PageElements.Cell2;

namespace RENLAREL.OblaRo.Reports
{
	public partial class OCPDFReport
	{
		//###########################################################
		// Creates the PDF report and saves it in PDFFilename
		//###########################################################
		public void CreateReport()
		{
            // Both option strings are forced to "no" at the start of each call, so the checks
            // further down start from these values.
            this.m_printColorKey = "no";
            this.m_firstPageFull = "no";
            // Row height and font settings for the 12-point set; the fields ending in _C below
            // hold a second, smaller set (6-point fonts, 11.5 row height) kept alongside it.
            m_rowHeight = 30;

            m_rowHeight_C = 11.5f;

            m_UFontSize = 12;
            m_UserBFontName = Font.HelveticaBold;
            m_UserFontName = Font.Helvetica;

            // Word wrap is stored as a string flag rather than a bool and is switched on here.
            m_UserwordWrapEnabled = "yes";

            // Transcript highlighting is off for this call; the 0.85 lightness floor is stored
            // either way.
            m_bUserHighlightTranscriptText = false;
            m_dUserMinHighlightLightness = 0.85f;


            //*************************************************
            //to get the font heights for drawing text
            System.Drawing.Font UserDrawingFont = new System.Drawing.Font(m_UserFontName.Name, (float)m_UFontSize);
            System.Drawing.Font UserDrawingFontBold = new System.Drawing.Font(m_UserBFontName.Name, (float)m_UFontSize);
            UserDrawingFont.Dispose();
            UserDrawingFontBold.Dispose();
            //*************************************************

            m_UFontSize_C = 6;
            m_UserBFontName_C = Font.HelveticaBold;
            m_UserFontName_C = Font.Helvetica;
            // grp is a GDI+ Graphics bound to the image that Base64ToImage returns, and both are
            // kept in fields for the other members of the class.
            img = Base64ToImage();
            grp = System.Drawing.Graphics.FromImage(img);

            // Cover and page bookkeeping restarts at zero or false on each call, so one instance
            // can produce several reports in turn.
            coverPageCount = 0;
	    m_ImageUrl = string.Empty;
            isFirstSheetCovered = false;
            isFirstPage = false;
            coverSheetPageIndex = 0;
            coverSheetPageYPos = 0;
            transcriptPageIndex = 0;

            // Null and empty names are both rejected with a plain Exception before any file is
            // opened or any library call is made.
            if (XMLFilename == null || XMLFilename == string.Empty)
            {
                throw new System.Exception("XML Filename is required for PDF Report");
            }
            // The output name gets the same null-or-empty check, so both names are known before
            // the extension tests below.
            if (PDFFilename == null || PDFFilename == string.Empty)
            {
                throw new System.Exception("PDF Filename is required for creating the PDF Report");
            }
            // An enum's ToString gives "0" only when the value has no enum name, so an unnamed
            // zero PdfType falls back to TRANSCRIPT_STANDARD before getReportType reads the file.
            if (this.PdfType.ToString() == "0")
            {
                this.PdfType = PDFType.TRANSCRIPT_STANDARD;
            }
            // getReportType runs after the PdfType default is applied and before the border style
            // is settled, and the layout branch below reads PdfType only after this call.
            getReportType(XMLFilename);
            // An unnamed zero border style becomes CURVED_EDGES, by the same rule as for PdfType
            // above.
            if (this.PdfBorderStyle.ToString() == string.Empty || this.PdfBorderStyle.ToString() == "0")
            {
                this.PdfBorderStyle = PDFBorderStyle.CURVED_EDGES;
            }
            if (m_printColorKey == null || m_printColorKey == string.Empty)
            {
                m_printColorKey = "no";
            }
            if (m_firstPageFull == null || m_firstPageFull == string.Empty)
            {
                m_firstPageFull = "no";
            }
            // Only a case-insensitive "no" clears isFirstPageFull; any other text, such as "yes"
            // or "No thanks", sets it to true.
            if (m_firstPageFull.ToLower() == "no")
            {
                isFirstPageFull = false;
            }
            else
            {
                isFirstPageFull = true;
            }

		    // The extension test ignores case, so "Report.XML" and "data.csv" pass and "data.txt"
		    // throws.
		    if(!XMLFilename.ToLower().EndsWith( ".xml" ) && !XMLFilename.ToLower().EndsWith( ".csv" ))
		    {
			    throw new System.Exception( "Enter / Select the correct XML/CSV FileName." );
		    }

		    // The same case-insensitive test applies to the output: "OUT.PDF" passes and
		    // "out.pdf.bak" throws.
		    if(!PDFFilename.ToLower().EndsWith( ".pdf" ))
		    {
			    throw new System.Exception( "Enter the correct PDF FileName.e.g. D:/PDFFilename.pdf" );
		    }

		    // The highlight table's schema is rebuilt on each call. The footer loops cast its Used
		    // column straight to bool, so every row they meet must hold a non-null bool there.
		    tblHighLights.Columns.Clear();
		    tblHighLights.Columns.Add( "ID", typeof( string ));
		    tblHighLights.Columns.Add( "Name", typeof( string ));
		    tblHighLights.Columns.Add( "Color", typeof( string ));
		    tblHighLights.Columns.Add( "Used", typeof( bool ));

			//******************************************************
			// for belletor dll license
			//******************************************************
			ceTe.BelleTor.Document.AddLicense("YOUR_BELLETOR_LICENSE_KEY");
		    //******************************************************

            //############################################################
            // Creating document object and reading the xml document
            //############################################################
            // create a PDF document
            Document doc = new Document();

            // The reader is opened on the path directly, and the finally block closes it whether
            // Load succeeds or throws.
            XmlTextReader reader = new XmlTextReader(XMLFilename);
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // With no resolver, external DTDs and entities are not fetched.
                // WhitespaceHandling.None drops whitespace-only nodes, so the builders never meet
                // them between elements.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                xmlDoc.Load(reader);
            }
            finally
            {
                reader.Close();
            }
            // The root element is the starting node for every builder, and each branch passes it
            // in with intLevel 1.
            XmlNode xmlNode = xmlDoc.DocumentElement;

            // Three branches share one pattern: reset the builder fields, add a cover page and a
            // first content page, run the builder, flush the last table, build the colour key,
            // then number the pages. The condensed branch adds only the cover page before its
            // builder runs.
            if (this.PdfType == PDFType.TRANSCRIPT_STANDARD)
                //######################################################################
                // Standard Transcript
                //######################################################################
                {
                    
                    // Builder fields start fresh so that tables and counters from an earlier call
                    // are not reused; tblMain and the cover fields are nulled for the builder to
                    // fill.
                    intLevel = 1;	
				    pageNo = 0;
				    lineNo = 0;
				    tblMain = null;
                    coverID = null;
                    coverTitle = null;

                    //############################################################
                    // Adding lines of new page
                    //############################################################
                    if (this.PdfBorderStyle == PDFBorderStyle.UNCURVED_EDGES)
                    {
                        // Only the uncurved style attaches an empty Template to the document; the
                        // rectangles below keep their corner radius in both styles.
                        Template tmp = new Template();
                        doc.Template = tmp;
                    }

                    // The first page added becomes the cover, and the page field keeps pointing at
                    // it until the second page replaces it.
                    page = new Page();
                    doc.Pages.Add(page);

                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    Path clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    // The path is added before the border rectangles, so it is the first element
                    // on the page (index 0).
                    page.Elements.Add(clipPath);
                    //--------------------------------------

			    
				    Rectangle rec = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    // The DimGray outer rectangle runs from y -10 to 701 (-10 + 711), and the
				    // white inner one runs from y 10 to 680 (10 + 670). This leaves grey bands at
				    // the top and bottom; the white footer text at y 685 and the colour key at y
				    // 680 sit in the lower band.
				    rec.CornerRadius = 20;

				    Rectangle rec2 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec2.CornerRadius = 25;

					// Empty bold label at the lower left of the grey band, fourth in the cover's
					// element list.
					Label lblno = new Label("", 30, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);

                    //---------
					ceTe.BelleTor.PageElements.Image logoImg = null;
                    // A logo is attempted only for a non-empty m_ImageUrl. Any exception while
                    // loading it is caught, and the cover is drawn without a logo.
                    if( m_ImageUrl != null && m_ImageUrl != string.Empty )
					{
					    try
					    {
						    logoImg = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
					    }
					    catch
					    { logoImg = null; }
				    }
				    //---------

				    page.Elements.Add(rec);
				    page.Elements.Add(rec2);
				    page.Elements.Add(lblno);
                    if (logoImg != null)
                    {
                        // Whatever its source size, the logo is set to 120 wide by 60 high at x
                        // 200, y 570.
                        logoImg.Height = 60;
                        logoImg.Width = 120;
                        page.Elements.Add(logoImg);
                    }

                    // The cover's index (0 here, since it is the first page added) and a Y of 70
                    // are stored in shared fields before the builder runs.
                    transcriptPageIndex = doc.Pages.Count - 1;
                    coverSheetPageYPos = 70;

                    //################################################
                    // Creating new page
                    //################################################
                    page = new Page();
                    // The page field now refers to this second page when
                    // createCurvedTranscriptStandard is called.
                    doc.Pages.Add(page);
                    
                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    // Each page gets its own clip path, added first, just as on the cover.
                    page.Elements.Add(clipPath);
                    //--------------------------------------

				    Rectangle rec3 = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    rec3.CornerRadius = 20;

				    Rectangle rec4 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec4.CornerRadius = 25;

				    // The content page gets the same grey-and-white frame as the cover, but no
				    // label or logo.
				    page.Elements.Add(rec3);
				    page.Elements.Add(rec4);

                    // The media id is looked up from the XML file only when the caller has not set
                    // one; a preset value is kept.
                    if (presentationMediaId == null || presentationMediaId == string.Empty)
                    {
                        presentationMediaId = getTranscriptNames(XMLFilename);
                    }
                    //#########################################
				    // print the child recursively
                    //#########################################
                    createCurvedTranscriptStandard(xmlNode, intLevel, doc);

                    // The builder leaves its last inner tables in fields. If both exist, they are
                    // joined here and the outer one is placed on the current page, because nothing
                    // later in this method adds them.
                    if (tblInner != null && tblInner2 != null)
                    {
                        // tblInner2 goes into a new 600-high row of tblInner with 3 as the extra
                        // argument, and its cell is right-aligned.
                        Row r = tblInner.Rows.Add(600);
                        Cell ccc = r.Cells.Add(tblInner2, 3);
                        ccc.Align = TextAlign.Right;

                        page.Elements.Add(tblInner);
                        // This label shows the page count at this moment, which is the number of
                        // the last page, at the same position the footer loop uses below.
                        page.Elements.Add(new Label((doc.Pages.Count) + "  ", 450, 685, 160, 12, m_UserBFontName, 9, RgbColor.White));
                    }

                    //Add Highlights in the page footer
				    ceTe.BelleTor.PageElements.Table2 tblColorKey = new Table( 5, 680, 400, 15 );
				    // The key table blends into the grey footer band: zero padding, zero spacing,
				    // no borders and DimGray throughout, so only the white entry cells stand out.
				    tblColorKey.CellDefault.Border.Width = 0;
				    tblColorKey.Border.Color = RgbColor.DimGray;
				    tblColorKey.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.Border.Color = RgbColor.DimGray;
				    tblColorKey.CellDefault.Padding.Value = 0;
				    tblColorKey.CellSpacing = 0;
				    tblColorKey.Border.LineStyle = LineStyle.None;
				    tblColorKey.Border.Left.LineStyle = LineStyle.None;
				    tblColorKey.Border.Right.LineStyle = LineStyle.None;
				    tblColorKey.Border.Top.LineStyle = LineStyle.None;
				    tblColorKey.Border.Bottom.LineStyle = LineStyle.None;

				    // Four 100-wide columns fill the 400-wide table, giving four key entries per
				    // row.
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );

				    // rowHCnt counts used highlights only. A new 5-high row starts at counts 1, 5,
				    // 9 and so on, so nine used entries give rows of 4, 4 and 1.
				    int rowHCnt = 0;
				    Row rowH = null;
				    foreach( DataRow drH in tblHighLights.Rows )
				    {
					    // Rows not marked Used are skipped and take no slot in the key.
					    if( (bool)drH["Used"] )
					    {
                            rowHCnt++;

						    if( rowHCnt % 4 == 1 )
						    {
							    rowH = tblColorKey.Rows.Add( 5 );
						    }

						    // Concatenating with "" turns a DBNull or null Name into an empty
						    // string instead of throwing.
						    string sTxt = ""+drH["Name"];
						    // The stored colour string is turned into an RgbColor by getCeteColor
						    // and used as the entry's text colour.
						    RgbColor rgbColr = getCeteColor( ""+drH["Color"] );
						    float fTxtHgt = 6;

						    // Each entry is a 6-point bold cell on DimGray. Only a non-empty name
						    // gets a white background, so an entry with no name leaves a grey gap
						    // in its row.
						    Cell catCelllH = rowH.Cells.Add(sTxt, m_UserBFontName, fTxtHgt, rgbColr, RgbColor.DimGray, 0);
						    if( sTxt != string.Empty && sTxt != null )
							    catCelllH.BackgroundColor = RgbColor.White;
					    }
				    }

				    // add page number - footer to the pages
				    int ttlPages = doc.Pages.Count;
				    // ttlPages is read after all content exists, so every footer shows the final
				    // count. For example, a cover plus four content pages gives "Page 2/5" through
				    // "Page 5/5".
				    int cntPage = 0;

				    foreach( ceTe.BelleTor.Page onePage in doc.Pages )
				    {
					    cntPage++;

					    // The cover (cntPage 1) gets a blank label and never the key. Content
					    // pages get the key only when m_printColorKey is "yes" in any letter case.
					    if( cntPage > 1 )
					    {
						    onePage.Elements.Add(new Label("Page "+cntPage+"/"+ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
						    // The same tblColorKey instance is added to each page that qualifies.
						    if( m_printColorKey.ToLower() == "yes" )
							    onePage.Elements.Add( tblColorKey );
					    }
					    else
					    {
						    onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
					    }
				    }
                }
            else if (this.PdfType == PDFType.TRANSCRIPT_CONDENSED || this.PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                //######################################################################
                // Condensed Transcript
                //######################################################################
                {
				    // The fields are reset here and again before the builder. The values in force
				    // when createCurvedTranscriptCondensed runs are the second set, including
				    // isFirstPage true.
				    intLevel = 1;
				    curTable = 1;
				    pageNo = 0;
				    lineNo = 0;
				    tblMain = null;
				    tblInner = null;
                    isFirstPage = false;
				    coverSheetPageIndex = 0;
                    coverID = null;
                    coverTitle = null;

                    //############################################################
                    // Adding lines of new page
                    //############################################################
                    if (this.PdfBorderStyle == PDFBorderStyle.UNCURVED_EDGES)
                    {
                        Template tmp = new Template();
                        doc.Template = tmp;
                    }

                    // Only the cover page is added before the builder runs; unlike the other
                    // branches, no second page is created here.
                    page = new Page();
                    doc.Pages.Add(page);

                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    Path clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(clipPath);
                    //--------------------------------------

                    Rectangle rec = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rec.CornerRadius = 20;

                    Rectangle rec2 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rec2.CornerRadius = 25;

                    // The cover matches the standard branch, except that the empty label sits at y
                    // 682 instead of 685.
                    Label lblno = new Label("", 30, 682, 200, 12, m_UserBFontName, 9, RgbColor.White);

                    //---------
                    ceTe.BelleTor.PageElements.Image logoImg = null;
                    if (m_ImageUrl != null && m_ImageUrl != string.Empty)
                    {
                        try
                        {
                            logoImg = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
                        }
                        catch
                        { logoImg = null; }
                    }
                    //---------

                    page.Elements.Add(rec);
                    page.Elements.Add(rec2);
                    page.Elements.Add(lblno);

                    if (logoImg != null)
                    {
                        logoImg.Height = 60;
                        logoImg.Width = 120;
                        page.Elements.Add(logoImg);
                    }

                    // As in the standard branch, the cover index 0 and a Y of 70 are stored before
                    // the builder runs.
                    transcriptPageIndex = doc.Pages.Count - 1;
                    coverSheetPageYPos = 70;

                    // to build a wall of transcript - for naming the tables -> t1_c1, t2_c2
                    Rectangle rec3 = new Rectangle(-5, -10, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    // These rectangles split a page into four quadrants, each a grey 262×340 frame
                    // around a white inner box: rec3/rec4 at x -5, y -10 (top left), rec5/rec6 at
                    // x 257 (top right), rec7/rec8 at y 335 (bottom left) and rec9/rec10 at x 257,
                    // y 335 (bottom right). This method adds only the pair for the last table.
                    rec3.CornerRadius = 15;
                    Rectangle rec4 = new Rectangle(-5, 2, 262, 333, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rec4.CornerRadius = 15;
                    Rectangle rec5 = new Rectangle(257, -10, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rec5.CornerRadius = 15;
                    Rectangle rec6 = new Rectangle(257, 2, 262, 333, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rec6.CornerRadius = 15;
                    Rectangle rec7 = new Rectangle(-5, 335, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rec7.CornerRadius = 15;
                    Rectangle rec8 = new Rectangle(-5, 346, 262, 334, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rec8.CornerRadius = 15;
                    Rectangle rec9 = new Rectangle(257, 335, 262, 340, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rec9.CornerRadius = 15;
                    Rectangle rec10 = new Rectangle(257, 346, 262, 334, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rec10.CornerRadius = 15;

                    // set the flags
				    intLevel = 1;
				    // This is the second reset. Besides the earlier values, it sets isFirstPage to
				    // true and coverSheetPageYPos to 70.
				    curTable = 1;
				    pageNo = 0;
				    lineNo = 0;
				    tblMain = null;
				    tblInner = null;
				    isFirstPage = true;
				    coverID = null;
				    coverTitle = null;
				    coverSheetPageIndex = 0;
				    coverSheetPageYPos = 70;

                    // The media id follows the same rule as in the standard branch: a preset value
                    // wins.
                    if (presentationMediaId == null || presentationMediaId == string.Empty)
                    {
                        presentationMediaId = getTranscriptNames(XMLFilename);
                    }

                    //#########################################
				    // print the transcript and create the main table
                    //#########################################
                    createCurvedTranscriptCondensed(xmlNode, intLevel, doc);

                    // tblMain is non-null only if the builder created it. With no content, nothing
                    // below runs and only the footers are added.
                    if (tblMain != null)
                    {
                        // The pending tblInner receives tblInner2 in a 330-high row, about one
                        // quadrant tall, before tblInner itself is placed.
                        if (tblInner != null)
                        {
                            Row r = tblInner.Rows.Add(330);
                            r.Cells.Add(tblInner2, 3);
                        }

                        // curTable names the quadrant the pending table goes into, from 1 to 4.
                        // CONDENSED fills across then down: 1 top left, 2 top right, 3 bottom
                        // left, 4 bottom right.
                        if (this.PdfType == PDFType.TRANSCRIPT_CONDENSED)
                        {
                            if (curTable == 1 || curTable == 3)
                            {
                                if (curTable == 1)
                                {
                                    page.Elements.Add(rec3);
                                    page.Elements.Add(rec4);
                                }
                                else if (curTable == 3)
                                {
                                    page.Elements.Add(rec7);
                                    page.Elements.Add(rec8);
                                }
                            }
                            else if (curTable == 2 || curTable == 4)
                            {
                                if (curTable == 2)
                                {
                                    page.Elements.Add(rec5);
                                    page.Elements.Add(rec6);
                                }
                                else if (curTable == 4)
                                {
                                    page.Elements.Add(rec9);
                                    page.Elements.Add(rec10);
                                }
                            }
                        }
                        else if (this.PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                        {
                            // PROPER_LAYOUT fills down then across: 1 top left, 2 bottom left, 3
                            // top right, 4 bottom right. The frame drawn therefore matches the
                            // cell the table lands in below.
                            if (curTable == 1 || curTable == 2)
                            {
                                if (curTable == 1)
                                {
                                    page.Elements.Add(rec3);
                                    page.Elements.Add(rec4);
                                }
                                else if (curTable == 2)
                                {
                                    page.Elements.Add(rec7);
                                    page.Elements.Add(rec8);
                                }
                            }
                            else if (curTable == 3)
                            {
                                page.Elements.Add(rec5);
                                page.Elements.Add(rec6);
                            }
                            else if (curTable == 4)
                            {
                                page.Elements.Add(rec9);
                                page.Elements.Add(rec10);
                            }
                        }

                        // Placement mirrors the frames. In CONDENSED, tables 1 and 3 open a new
                        // 300-high row of tblMain, and tables 2 and 4 are added as the second cell
                        // of that row.
                        if (this.PdfType == PDFType.TRANSCRIPT_CONDENSED)
                        {
                            if (curTable == 1 || curTable == 3)
                            {
                                rowM = tblMain.Rows.Add(300);
                                if (curTable == 3)
                                {
                                    // Tables in the lower row are moved up 10 points from the Y
                                    // the builder gave them.
                                    tblInner.Y = tblInner.Y - 10;
                                }


                                Cell cellM = rowM.Cells.Add(tblInner);
                                // The cell holding an inner table has no border, so only the
                                // quadrant rectangles frame it.
                                cellM.Border.LineStyle = LineStyle.None;
                                // curTable steps 1, 2, 3, 4 and wraps from 4 back to 1 after the
                                // bottom-right table.
                                curTable++;
                            }
                            else if (curTable == 2 || curTable == 4)
                            {
                                if (curTable == 4)
                                {
                                    // Table 4 is in the lower row, so it gets the same 10-point
                                    // lift as table 3.
                                    tblInner.Y = tblInner.Y - 10;
                                }

                                // rowM is the row opened by the previous odd-numbered table, so
                                // this table sits beside it.
                                Cell cellM = rowM.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;

                                if (curTable == 4)
                                    curTable = 1;
                                else
                                    curTable++;

                            }
                        }
                        else if (this.PdfType == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                        {
                            // In PROPER_LAYOUT, tables 1 and 2 each open a new row, so table 1
                            // heads the top row and table 2 the bottom row. Only table 2 is moved
                            // up 10 here.
                            if (curTable == 1 || curTable == 2)
                            {
                                rowM = tblMain.Rows.Add(300);
                                if (curTable == 2)
                                {
                                    tblInner.Y = tblInner.Y - 10;
                                }

                                Cell cellM = rowM.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                curTable++;
                            }
                            else if (curTable == 3)
                            {
                                // Table 3 goes back to the first row of tblMain as its second
                                // cell, which puts it top right beside table 1.
                                Row r = tblMain.Rows[0];
                                Cell cellM = r.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                curTable++;
                            }
                            else if (curTable == 4)
                            {
                                // Table 4 joins rowM, which still holds the bottom row opened for
                                // table 2, and is lifted 10 points like table 2.
                                tblInner.Y = tblInner.Y - 10;

                                Cell cellM = rowM.Cells.Add(tblInner);
                                cellM.Border.LineStyle = LineStyle.None;
                                // After the bottom-right table, the counter wraps to 1 as in
                                // CONDENSED.
                                curTable = 1;
                            }
                        }

                        //******************************************************
                        // Adding main table to the page
                        //******************************************************
                        page.Elements.Add(tblMain);
                        //*******************************************************
                    }

                    //Add Highlights in the page footer
				    Table tblColorKey = new Table(5, 680, 400, 15);
				    // The colour key is built exactly as in the standard branch: grey, borderless,
				    // four 100-wide columns.
				    tblColorKey.CellDefault.Border.Width = 0;
				    tblColorKey.Border.Color = RgbColor.DimGray;
				    tblColorKey.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.Border.Color = RgbColor.DimGray;
				    tblColorKey.CellDefault.Padding.Value = 0;
				    tblColorKey.CellSpacing = 0;
				    tblColorKey.Border.LineStyle = LineStyle.None;
				    tblColorKey.Border.Left.LineStyle = LineStyle.None;
				    tblColorKey.Border.Right.LineStyle = LineStyle.None;
				    tblColorKey.Border.Top.LineStyle = LineStyle.None;
				    tblColorKey.Border.Bottom.LineStyle = LineStyle.None;

				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );

				    // Used highlights are again packed four per 5-high row.
				    int rowHCnt = 0;
				    Row rowH = null;
				    foreach( DataRow drH in tblHighLights.Rows )
				    {
					    if( (bool)drH["Used"] )
					    {
                            rowHCnt++;

						    if( rowHCnt % 4 == 1 )
						    {
							    rowH = tblColorKey.Rows.Add( 5 );
						    }

						    string sTxt = ""+drH["Name"];
						    RgbColor rgbColr = getCeteColor( ""+drH["Color"] );
						    float fTxtHgt = 6;

						    Cell catCelllH = rowH.Cells.Add(sTxt, m_UserBFontName, fTxtHgt, rgbColr, RgbColor.DimGray, 0);
						    if( sTxt != string.Empty && sTxt != null )
							    catCelllH.BackgroundColor = RgbColor.White;
					    }
				    }

				    // add page number - footer to the pages
				    int ttlPages = doc.Pages.Count;
				    // ttlPages includes the cover, so the count matches the document's real page
				    // total.
				    int cntPage = 0;

				    foreach( ceTe.BelleTor.Page onePage in doc.Pages )
				    {
					    cntPage++;

					    if( cntPage > 1 )
					    {
                            // Page 2 uses y 685 when m_firstPageFull is "yes" in any case; every
                            // other numbered page uses 682, matching the cover label's height in
                            // this layout.
                            if (this.m_firstPageFull.ToLower() == "yes" && cntPage == 2)
                                onePage.Elements.Add(new Label("Page " + cntPage + "/" + ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White));
                            else
                                onePage.Elements.Add(new Label("Page " + cntPage + "/" + ttlPages, 450, 682, 200, 10, m_UserBFontName, 9, RgbColor.White));

						    // With the key enabled, it appears on every page except the cover.
						    if( m_printColorKey.ToLower() == "yes" )
							    onePage.Elements.Add( tblColorKey );
					    }
					    else
					    {
                            if (this.m_firstPageFull.ToLower() == "yes" && cntPage == 2)
                                onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White));
                            else
                                onePage.Elements.Add(new Label("    ", 450, 682, 200, 10, m_UserBFontName, 9, RgbColor.White));
					    }
				    }
                }
            else if (this.PdfType == PDFType.PRESENTATION_RUN_STANDARD)
                //######################################################################
                // Presentation run Standard
                //######################################################################
                {
                    // Besides the builder fields, the presentation counters, deponent, name and
                    // media id are cleared. Unlike the transcript branches, presentationMediaId is
                    // emptied rather than looked up from the file.
                    intLevel = 1;	
				    pageNo = 0;
				    lineNo = 0;
				    tblMain = null;
				    prPageNo = 0;
				    prLines = 0;
				    presentationDeponent = string.Empty;
				    coverID = null;
					coverTitle = null;
				    presentationName = string.Empty;
				    presentationMediaId = string.Empty;

                    //############################################################
                    // Adding lines of new page
                    //############################################################
                    if (this.PdfBorderStyle == PDFBorderStyle.UNCURVED_EDGES)
                    {
                        Template tmp = new Template();
                        doc.Template = tmp;
                    }

                    page = new Page();
                    doc.Pages.Add(page);

                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    Path clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(clipPath);
                    //--------------------------------------
			    
				    Rectangle rec = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    rec.CornerRadius = 20;

				    Rectangle rec2 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec2.CornerRadius = 25;

					// On the cover the elements are the clip path, rec, rec2 and then this label,
					// so the cover's Elements[3] is a Label; the footer loop below depends on that
					// index.
					Label lblno = new Label("", 30, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);

                    //---------
					ceTe.BelleTor.PageElements.Image logoImg = null;
                    if( m_ImageUrl != null && m_ImageUrl != string.Empty )
					{
					    try
					    {
						    logoImg = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
					    }
					    catch
					    { logoImg = null; }
				    }
				    //---------

				    page.Elements.Add(rec);
				    page.Elements.Add(rec2);
				    page.Elements.Add(lblno);

                    if (logoImg != null)
                    {
                        logoImg.Height = 60;
                        logoImg.Width = 120;
                        page.Elements.Add(logoImg);
                    }

                    // Presentation branches store the cover's index in coverSheetPageIndex rather
                    // than transcriptPageIndex.
                    coverSheetPageIndex = doc.Pages.Count - 1;
                    coverSheetPageYPos = 70;

                    //################################################
                    // Creating new page
                    //################################################
                    page = new Page();
                    doc.Pages.Add(page);
                    
                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(clipPath);
                    //--------------------------------------

				    Rectangle rec3 = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    rec3.CornerRadius = 20;

				    Rectangle rec4 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec4.CornerRadius = 25;

				    // The content page ends up with three elements (clip path, rec3, rec4), so the
				    // next element added to it becomes its Elements[3].
				    page.Elements.Add(rec3);
				    page.Elements.Add(rec4);

				    //#########################################
				    // print the child recursively
				    //#########################################
				    createCurvedPresentationRunStandard(xmlNode, intLevel, doc);

                    // The final flush matches the standard transcript, but without the extra
                    // page-count label.
                    if (tblInner != null && tblInner2 != null)
                    {
                        Row r = tblInner.Rows.Add(600);
                        Cell ccc = r.Cells.Add(tblInner2, 3);
                        ccc.Align = TextAlign.Right;

                        page.Elements.Add(tblInner);
                    }

                    //Add Highlights in the page footer
				    ceTe.BelleTor.PageElements.Table2 tblColorKey = new Table( 5, 680, 400, 15 );
				    tblColorKey.CellDefault.Border.Width = 0;
				    tblColorKey.Border.Color = RgbColor.DimGray;
				    tblColorKey.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.Border.Color = RgbColor.DimGray;
				    tblColorKey.CellDefault.Padding.Value = 0;
				    tblColorKey.CellSpacing = 0;
				    tblColorKey.Border.LineStyle = LineStyle.None;
				    tblColorKey.Border.Left.LineStyle = LineStyle.None;
				    tblColorKey.Border.Right.LineStyle = LineStyle.None;
				    tblColorKey.Border.Top.LineStyle = LineStyle.None;
				    tblColorKey.Border.Bottom.LineStyle = LineStyle.None;

				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );

				    // The key is packed four used highlights per row, as in the other branches.
				    int rowHCnt = 0;
				    Row rowH = null;
				    foreach( DataRow drH in tblHighLights.Rows )
				    {
					    if( (bool)drH["Used"] )
					    {
                            rowHCnt++;

						    if( rowHCnt % 4 == 1 )
						    {
							    rowH = tblColorKey.Rows.Add( 5 );
						    }

						    string sTxt = ""+drH["Name"];
						    RgbColor rgbColr = getCeteColor( ""+drH["Color"] );
						    float fTxtHgt = 6;

						    Cell catCelllH = rowH.Cells.Add(sTxt, m_UserBFontName, fTxtHgt, rgbColr, RgbColor.DimGray, 0);
						    if( sTxt != string.Empty && sTxt != null )
							    catCelllH.BackgroundColor = RgbColor.White;
					    }
				    }

				    // add page number - footer to the pages
				    int ttlPages = doc.Pages.Count;
				    int cntPage = 0;

				    // Here a page is numbered only if its fourth element (index 3) is a Table2,
				    // checked by its full type name. The cover fails because that slot holds
				    // lblno; a content page passes when the first thing added after its frame is a
				    // table.
				    foreach( ceTe.BelleTor.Page onePage in doc.Pages )
				    {
					    // cntPage counts every page, including the cover and any page that fails
					    // the test, so numbers follow document position.
					    cntPage++;

					    if (m_printColorKey.ToLower() == "yes")
                        {
                            if (onePage.Elements[3].GetType().ToString() == "ceTe.BelleTor.PageElements.Table2")
                            {
					            onePage.Elements.Add(new Label("Page "+cntPage+"/"+ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
					            // With the key enabled, it is added only to pages that also get a
					            // page number.
					            onePage.Elements.Add(tblColorKey);
                            }
                            else
                            {
						        // Pages that fail the type test get a blank label instead of a
						        // number.
						        onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                        }
                        else
                        {
                            // Without the key, the same type test alone decides between a page
                            // number and a blank label.
                            if (onePage.Elements[3].GetType().ToString() == "ceTe.BelleTor.PageElements.Table2")
                            {
					            onePage.Elements.Add(new Label("Page "+cntPage+"/"+ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                            else
                            {
						        onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                        }
				    }
                }
            else if (this.PdfType == PDFType.PRESENTATION_RUN_SUMMARY)
                //######################################################################
                // Presentation run Summary
                //######################################################################
                {
                    // These are the same resets as in the standard presentation branch;
                    // presentationMediaId is again emptied rather than looked up.
                    intLevel = 1;	
				    pageNo = 0;
				    lineNo = 0;
				    tblMain = null;
				    prPageNo = 0;
				    prLines = 0;
				    presentationDeponent = string.Empty;
					coverTitle = null;
					coverID = null;
				    presentationName = string.Empty;
				    presentationMediaId = string.Empty;

                    //############################################################
                    // Adding lines of new page
                    //############################################################
                    if (this.PdfBorderStyle == PDFBorderStyle.UNCURVED_EDGES)
                    {
                        Template tmp = new Template();
                        doc.Template = tmp;
                    }

                    page = new Page();
                    doc.Pages.Add(page);

                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    Path clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(clipPath);
                    //--------------------------------------
			    
				    Rectangle rec = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    rec.CornerRadius = 20;

				    Rectangle rec2 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec2.CornerRadius = 25;

					Label lblno = new Label("", 30, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);

                    //---------
					ceTe.BelleTor.PageElements.Image logoImg = null;
                    if( m_ImageUrl != null && m_ImageUrl != string.Empty )
					{
					    try
					    {
						    logoImg = new ceTe.BelleTor.PageElements.Image(m_ImageUrl, 200, 570);
					    }
					    catch
					    { logoImg = null; }
				    }
				    //---------

				    page.Elements.Add(rec);
				    page.Elements.Add(rec2);
				    page.Elements.Add(lblno);
                    if (logoImg != null)
                    {
                        logoImg.Height = 60;
                        logoImg.Width = 120;
                        page.Elements.Add(logoImg);
                    }

                    // As in the standard presentation branch, the cover's index goes to
                    // coverSheetPageIndex with a Y of 70.
                    coverSheetPageIndex = doc.Pages.Count - 1;
                    coverSheetPageYPos = 70;

                    //################################################
                    // Creating new page
                    //################################################
                    page = new Page();
                    doc.Pages.Add(page);
                    
                    //--------------------------------------
                    // the below three lines are very imp for exhibits as they bound the exhibit
                    // in the page and don't let it go beyond the borders of the page
                    clipPath = new ceTe.BelleTor.PageElements.Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(clipPath);
                    //--------------------------------------

				    Rectangle rec3 = new Rectangle(-5, -10, 525, 711, RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
				    rec3.CornerRadius = 20;

				    Rectangle rec4 = new Rectangle(-5, 10, 525, 670, RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
				    rec4.CornerRadius = 25;

				    page.Elements.Add(rec3);
				    page.Elements.Add(rec4);

				    //#########################################
				    // print the child recursively
				    //#########################################
				    this.noCoverSheet = 0;
				    // noCoverSheet and noPresentation are zeroed just before the summary builder;
				    // no other branch in this method resets them.
				    this.noPresentation = 0;
				    // The summary builder starts on the second page, which again has only its clip
				    // path and frame so far.
				    createCurvedPresentationRunSummary(xmlNode, intLevel, doc);

                    // The final flush is identical to the standard presentation branch: join
                    // tblInner2 into a 600-high row and place tblInner.
                    if (tblInner != null && tblInner2 != null)
                    {
                        Row r = tblInner.Rows.Add(600);
                        Cell ccc = r.Cells.Add(tblInner2, 3);
                        ccc.Align = TextAlign.Right;

                        page.Elements.Add(tblInner);
                    }

                    //Add Highlights in the page footer
				    ceTe.BelleTor.PageElements.Table2 tblColorKey = new Table( 5, 680, 400, 15 );
				    tblColorKey.CellDefault.Border.Width = 0;
				    tblColorKey.Border.Color = RgbColor.DimGray;
				    tblColorKey.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.BackgroundColor = RgbColor.DimGray;
				    tblColorKey.CellDefault.Border.Color = RgbColor.DimGray;
				    tblColorKey.CellDefault.Padding.Value = 0;
				    tblColorKey.CellSpacing = 0;
				    tblColorKey.Border.LineStyle = LineStyle.None;
				    tblColorKey.Border.Left.LineStyle = LineStyle.None;
				    tblColorKey.Border.Right.LineStyle = LineStyle.None;
				    tblColorKey.Border.Top.LineStyle = LineStyle.None;
				    tblColorKey.Border.Bottom.LineStyle = LineStyle.None;

				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );
				    tblColorKey.Columns.Add( 100 );

				    int rowHCnt = 0;
				    Row rowH = null;
				    // Used highlights fill the key four to a row, starting new rows at counts 1,
				    // 5, 9 and so on.
				    foreach( DataRow drH in tblHighLights.Rows )
				    {
					    if( (bool)drH["Used"] )
					    {
                            rowHCnt++;

						    if( rowHCnt % 4 == 1 )
						    {
							    rowH = tblColorKey.Rows.Add( 5 );
						    }

						    string sTxt = ""+drH["Name"];
						    RgbColor rgbColr = getCeteColor( ""+drH["Color"] );
						    float fTxtHgt = 6;

						    Cell catCelllH = rowH.Cells.Add(sTxt, m_UserBFontName, fTxtHgt, rgbColr, RgbColor.DimGray, 0);
						    if( sTxt != string.Empty && sTxt != null )
							    catCelllH.BackgroundColor = RgbColor.White;
					    }
				    }

				    // add page number - footer to the pages
				    int ttlPages = doc.Pages.Count;
				    int cntPage = 0;

				    foreach( ceTe.BelleTor.Page onePage in doc.Pages )
				    {
					    cntPage++;

					    if (m_printColorKey.ToLower() == "yes")
                        {
                            // The Elements[3] type test decides numbering here exactly as in the
                            // standard presentation branch.
                            if (onePage.Elements[3].GetType().ToString() == "ceTe.BelleTor.PageElements.Table2")
                            {
					            onePage.Elements.Add(new Label("Page "+cntPage+"/"+ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
					            // The key is added only alongside a page number, and only when
					            // m_printColorKey is "yes".
					            onePage.Elements.Add(tblColorKey);
                            }
                            else
                            {
						        onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                        }
                        else
                        {
                            if (onePage.Elements[3].GetType().ToString() == "ceTe.BelleTor.PageElements.Table2")
                            {
					            onePage.Elements.Add(new Label("Page "+cntPage+"/"+ttlPages, 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                            else
                            {
						        // Covers and pages without a table in slot 3 get a blank label in
						        // the grey band.
						        onePage.Elements.Add(new Label("    ", 450, 685, 200, 10, m_UserBFontName, 9, RgbColor.White) );
                            }
                        }
				    }
                }

            // Saving the PDF file
            doc.Draw( PDFFilename );
        }
	}
}
