/*
 * Walks an XML report tree and lays it out as a PDF "Designation Summary Report". The report
 * element supplies the cover title and ID, and highlighter elements fill a colour lookup table.
 * Each presentation element gets a cover sheet and a four-column table that scene, times, time,
 * exhibits and exhibit elements append rows to. One recursive method handles each element and then
 * descends into its children, so the order of elements in the XML is the order of the output.
 * Between calls it keeps shared state in instance fields: the current page, the frame table
 * tblInner, the content table tblInner2, the last scene row, the line and page counters, and the
 * cover sheet's page index and running Y position. Report and highlighter elements have to be
 * processed before the presentations and scenes that read them, and a presentation before any
 * element that adds rows to tblInner2.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace RENLAREL.OblaRo.Reports
{
 public partial class OCPDFReport
 {

 /// <summary>
 /// Handles one node, then calls itself for every child with intLevel + 1, so the tree is visited
 /// depth first and each element is handled before its children. Each branch is picked by comparing
 /// the lower-cased element name, so "Scene" and "SCENE" take the same path. Unknown element names
 /// only recurse. All output goes into document and into the shared fields, so a run has to visit
 /// one tree in document order without other calls in between. Nodes that are not elements, such as
 /// text or comments, are skipped together with anything beneath them, because the recursion sits
 /// inside the element check.
 /// </summary>
 private void createCurvedPresentationRunSummary(XmlNode xnod, int intLevel, Document document)
 {
  // Builds an indent of two spaces per nesting level; at intLevel 3 it holds six spaces.
  string prPrefix = new String(' ', 2 * intLevel);

  // Only element nodes carry the attributes and names that the branches below test.
  if (xnod.NodeType == XmlNodeType.Element)
  {
          // Every branch reads its values from this one attribute collection, comparing attribute
          // names lower-cased, so the order of attributes in the XML does not matter.
          XmlAttributeCollection attribs = xnod.Attributes;

          // The cover title and ID are cleared before they are read, so a report element without
          // them leaves both null instead of keeping values from an earlier pass; the cover code
          // further down treats null and empty alike.
          if (xnod.Name.ToLower() == "report")
          {
              coverID = null;
              coverTitle = null;

            // Only the covertitle and coverid attributes are taken; any other attribute on the
            // report element is ignored.
            foreach (XmlNode aObj in attribs)
            {
               if (aObj.Name.ToLower() == "covertitle")
               {
                 coverTitle = aObj.Value;
               }
               else if (aObj.Name.ToLower() == "coverid")
               {
                 coverID = aObj.Value;
               }
            }
          }

  // Each highlighter element adds one row to tblHighLights, keyed "H" plus its number attribute;
  // number 3 gives the ID "H3", the key that scene elements build for their lookup.
  if (xnod.Name.ToLower() == "highlighter")
  {
   // The row is created from the table's own schema, so the ID, Name, Color and Used columns have
   // to exist in tblHighLights already.
   DataRow rowHighlighter = tblHighLights.NewRow();

   foreach (XmlNode aObj in attribs)
   {
    if (aObj.Name.ToLower() == "number")
     { rowHighlighter["ID"] = "H" + aObj.Value; }       
    else if (aObj.Name.ToLower() == "name")
     { rowHighlighter["Name"] = aObj.Value; }       
    else if (aObj.Name.ToLower() == "color")
     { 
      // The colour is first read as an HTML colour string such as "#FF0000" or a known colour
      // name; if ColorTranslator.FromHtml throws, the value is retried through Color.FromName.
      string clrName = "White";
      try 
      { 
       // The row stores the Name of the parsed Color rather than the raw attribute text, and
       // getCeteColor later turns that name into the PDF colour of the scene text.
       clrName = ColorTranslator.FromHtml(aObj.Value.ToString()).Name;
       rowHighlighter["Color"] = clrName; 
      } 
      catch 
      { 
       // This fallback runs only when FromHtml threw; an exception raised here is not caught and
       // leaves the method.
       clrName = Color.FromName(aObj.Value.ToString()).Name;
       rowHighlighter["Color"] = clrName; 
      }       
     }       
    }
   // Used starts false and is set true when a scene references this highlighter, so after a run
   // the table shows which colours appeared in the report.
   rowHighlighter["Used"] = false;
   tblHighLights.Rows.Add(rowHighlighter); 
  }

  // A presentation element closes the previous presentation's tables, sets up a cover sheet and
  // opens fresh tables for its own rows.
  if (xnod.Name.ToLower() == "presentation")
  {
           // Before anything new is built, the last scene row of the previous presentation gets
           // its designation cell filled if it was left empty: first and last designations "A" and
           // "B" give "A-B", one of them alone gives that one, and two empty values leave the cell
           // as it was. The same block opens every branch that can follow a scene, because
           // rowScene still points at that older row here.
           if (tblInner != null && tblInner2 != null && rowScene != null)
           {
               if (rowScene.Cells.Count > 0)
               {
                   // The cell is only filled when the scene had no designation attribute of its
                   // own, so a designation read from the XML is never overwritten.
                   if (seneDesignation == null || seneDesignation == String.Empty)
                   {
                       if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                       {
                           rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                           seneDesignation = rowScene.Cells[0].Text;
                       }
                       else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                       {
                           rowScene.Cells[0].Text = firstSeneDesignation;
                           seneDesignation = rowScene.Cells[0].Text;
                       }
                       else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                       {
                           rowScene.Cells[0].Text = lastSeneDesignation;
                           seneDesignation = rowScene.Cells[0].Text;
                       }
                   }
               }
           }
           // The per-presentation line and page counters restart here, while prPageNo and
           // coverPageCount keep counting across presentations; the deponent is cleared so a
           // presentation without one does not show the previous name.
           lineNo = 0;
           pageNo = 0;
           prPageNo = prPageNo + 1;
           prLines = 0;
           presentationDeponent = String.Empty;
           coverPageCount = coverPageCount + 1;

           
      // Media ID, name and date are not cleared beforehand, so a presentation that omits one of
      // them keeps the value left by the previous presentation.
      foreach(XmlNode aObj in attribs)
      { 
        if (aObj.Name.ToLower() == "mediaid")
         { presentationMediaId = aObj.Value; }        
        else if (aObj.Name.ToLower() == "name")
         { presentationName = aObj.Value; }        
        else if (aObj.Name.ToLower() == "date")
         { 
             // The raw text is stored first so the value is set even if the parse below fails.
             presentationDate = aObj.Value; 
             // A date that DateTime.Parse accepts is rewritten as two-digit month, two-digit day
             // and four-digit year joined by hyphens; text it rejects is kept unchanged.
             try { presentationDate = DateTime.Parse(aObj.Value).ToString("MM-dd-yyyy"); } catch { presentationDate = aObj.Value; }
         }        
        else if (aObj.Name.ToLower() == "deponent")
         { presentationDeponent = aObj.Value; }        
      }

      // The subline joins media ID and name with a hyphen when both are set, so "M12" and
      // "Opening" give "M12-Opening"; either one alone is used as it is, and with neither the
      // subline stays empty.
      string coverSubline = string.Empty;

      if (presentationMediaId != null && presentationMediaId != string.Empty)
      { 
           coverSubline = coverSubline + presentationMediaId; 
           if (presentationName != null && presentationName != string.Empty) 
            { coverSubline = coverSubline + "-" + presentationName; } 
      }
      else if (presentationName != null && presentationName != string.Empty) 
       { coverSubline = coverSubline + presentationName; }
     
                // m_PresentationName prefers the name over the media ID; when both are empty it
                // keeps the value from the previous presentation.
                if (presentationName != null && presentationName != String.Empty)
                {
                    m_PresentationName = presentationName;
                }
                else if (presentationMediaId != null && presentationMediaId != String.Empty)
                {
                    m_PresentationName = presentationMediaId;
                }

                float fsize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);

                // The first presentation draws onto the cover page that already sits at
                // coverSheetPageIndex; later presentations build their own cover page in the block
                // further down. Setting isFirstSheetCovered at the end makes this block run only
                // once per report.
                if (!isFirstSheetCovered)
                {
                    // coverSheetPageYPos is the running Y at which the time branch writes its
                    // entries onto the cover sheet; it starts at 70 and moves to
                    // COVER_TRANSCRIPTS_LIST_Y_POSTION when a title and deponent fill the top of
                    // the page.
                    coverSheetPageYPos = 70;

                    if (coverTitle != null && coverTitle != String.Empty)
                    {
                        // On this first cover the title is drawn at a fixed size of 30 in a
                        // 500-wide, 150-high box at Y 50, whatever its length.
                        fsize = 30;

                        document.Pages[coverSheetPageIndex].Elements.Add(new Label(coverTitle,
                        0, 50, 500, 150, m_UserFontName, fsize,
                        TextAlign.Center, RgbColor.Black));

                       // The deponent sits below the title at Y 150, and its size comes from
                       // getFontSize with 25 as the starting size and 500 as the width.
                       fsize = getFontSize(presentationDeponent, m_UserFontName.Name, 25, 500);

                       document.Pages[coverSheetPageIndex].Elements.Add(new Label(presentationDeponent,
                          0, 150, 500, 50, m_UserFontName, fsize,
                          TextAlign.Center, RgbColor.Black));

                       coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                    }

                    // The size for the ID label is computed from m_PresentationName, not from the
                    // ID text it draws, and is limited to 9 over a width of 300.
                    fsize = getFontSize(m_PresentationName, m_UserFontName.Name, 9, 300); ;

                    // The ID label has empty text when coverID is null or empty, and otherwise
                    // "ID:" followed by the value, drawn in white at Y 685 so it sits in the dark
                    // band under the white panel.
                    document.Pages[coverSheetPageIndex].Elements.Add(new Label((coverID == null || coverID == String.Empty) ? "" : "ID:" + coverID,
                     20, 685, 300, 12, m_UserBFontName, fsize,
                        TextAlign.Left, RgbColor.White));

                    // The heading is placed at Y -7 in white, which puts it in the dark band above
                    // the white panel of the framed page.
                    document.Pages[coverSheetPageIndex].Elements.Add(new Label("Designation Summary Report",
                     10, -7, 500, 50, m_UserBFontName, 11,
                        TextAlign.Center, RgbColor.White));

                    // addRunList(document) runs once for each cover sheet, right after that
                    // sheet's labels have been added.
                    addRunList(document);

                    isFirstSheetCovered = true;
                }

                // From a later presentation on, tblInner and tblInner2 still hold the previous
                // presentation's rows. tblInner2 is wrapped into a new 600-high row of tblInner,
                // one cell spanning its two columns, and tblInner is placed on the current page.
                // The new page is started only after this, otherwise those rows would land on the
                // wrong page or on none.
                if (tblInner != null && tblInner2 != null)
                {
                    Row2 rowInner = tblInner.Rows.Add(600);
                    Cell2 cellInner = rowInner.Cells.Add(tblInner2, 2);
                    cellInner.Align = TextAlign.Center;
                    // tblInner is added to the page only now, when its content row is complete, so
                    // all rows gathered for that page appear together.
                    page.Elements.Add(tblInner);

                    // Each new page gets the same frame: a path built with position 50,150 in blue
                    // and yellow at width 3, a dim gray outer rectangle of 525 by 711 with rounded
                    // corners, and a white inner rectangle of 525 by 670 that starts 20 points
                    // lower. That leaves a dark band above and below the white panel, where the
                    // white header and ID text are readable.
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    // heading5 is an empty white label at the same spot as the ID label, Y 685.
                    Label heading5 = new Label("", 30, 685, 200, 12, m_UserBFontName, 9, RgbColor.White);
                    Image imgCo = null;

                    // The logo is only tried when m_ImageUrl has text; any exception while loading
                    // leaves imgCo null, so the cover is drawn without a logo and the report
                    // carries on.
                    if (m_ImageUrl != null && m_ImageUrl != String.Empty)
                    {
                        try
                        {
                            imgCo = new Image(m_ImageUrl, 200, 570);
                        }
                        catch
                        {
                            imgCo = null;
                        }
                    }

                    // The outer rectangle is added before the inner white one, and labels and the
                    // image after both, so that later elements are drawn over earlier ones and
                    // text is not hidden behind a filled shape.
                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);
                    page.Elements.Add(heading5);

                    // A logo that loaded is forced to 120 by 60 points at position 200,570,
                    // whatever its own proportions.
                    if (imgCo != null)
                    {
                        imgCo.Height = 60;
                        imgCo.Width = 120;
                        page.Elements.Add(imgCo);
                    }

                    // The page just built becomes the cover sheet: coverSheetPageIndex points at
                    // the last page, so the time branch writes this presentation's entries onto
                    // it.
                    coverSheetPageIndex = document.Pages.Count - 1;

                    coverSheetPageYPos = 240;

                    if (presentationName == null || presentationName == String.Empty)
                    {
                        presentationName = String.Empty;
                    }

                    if (presentationDate == null || presentationDate == String.Empty)
                    {
                        presentationDate = String.Empty;
                    }

                    if (coverSubline == null || coverSubline == String.Empty)
                    {
                        coverSubline = String.Empty;
                    }

                    // The cover list starts at Y 70 and is moved down below the title area only
                    // when a cover title exists.
                    coverSheetPageYPos = 70;

                    if (coverTitle != null && coverTitle != String.Empty)
                    {
                        // On later covers the title gets a size fitted to 500 points and a 50-high
                        // box, unlike the fixed size 30 used on the first cover.
                        fsize = getFontSize(coverTitle, m_UserFontName.Name, 30, 500);

                        page.Elements.Add(new Label(coverTitle, 0, 50, 500, 50, m_UserFontName, fsize,
                         TextAlign.Center, RgbColor.Black));


                       fsize = getFontSize(presentationDeponent, m_UserFontName.Name, 25, 500);

                       // document.Pages[coverSheetPageIndex] is the same page as page here,
                       // because the index was just set to the newest page.
                       document.Pages[coverSheetPageIndex].Elements.Add(new Label(presentationDeponent,
                          0, 150, 500, 50, m_UserFontName, fsize,
                          TextAlign.Center, RgbColor.Black));

                       coverSheetPageYPos = COVER_TRANSCRIPTS_LIST_Y_POSTION;
                    }

                    // This fit uses the bold font name, while the first cover fits with the
                    // regular font name; both draw with the bold font.
                    fsize = getFontSize(m_PresentationName, m_UserBFontName.Name, 9, 300); ;

                    page.Elements.Add(new Label((coverID == null || coverID == String.Empty) ? "" : "ID:" + coverID,
                     20, 685, 300, 12, m_UserBFontName, fsize,
                        TextAlign.Left, RgbColor.White));

                    page.Elements.Add(new Label("Designation Summary Report",
                     10, -7, 500, 50, m_UserBFontName, 11,
                        TextAlign.Center, RgbColor.White));

                    // After the cover labels a second new page is started for the table body, so
                    // for a later presentation the pages run cover first, then rows.
                    addRunList(document);

                    // The content page gets the frame only, without the logo, heading label or ID
                    // label.
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout1 = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout1);

                    Rectangle rect1 = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect1.CornerRadius = 20;
                    Rectangle rectangleinner1 = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner1.CornerRadius = 25;

                    page.Elements.Add(rect1);
                    page.Elements.Add(rectangleinner1);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }
                }

                // Every presentation gets a fresh frame table at 0,-10 sized 550 by 700 with all
                // borders off. The rows added by the previous presentation were placed above, so
                // nothing carries over.
                tblInner = new Table2(0, -10, 550, 700);

                tblInner.Border.Color = RgbColor.White;
                tblInner.CellDefault.Align = TextAlign.Center;
                tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                tblInner.CellDefault.Border.Width = 0;
                tblInner.Border.Right.LineStyle = LineStyle.None;
                tblInner.Border.Left.LineStyle = LineStyle.None;
                tblInner.Border.Top.LineStyle = LineStyle.None;
                tblInner.Border.Bottom.LineStyle = LineStyle.None;

      // A 530-wide column holds the content, with a 1-wide second column beside it, which is why
      // the content cell later spans 2 columns.
      Column2 tcolInner = tblInner.Columns.Add(530);
      tcolInner.CellDefault.Align = TextAlign.Center;
              
                tblInner.Columns.Add(1);

      // The first row of tblInner is 30 high and holds the subline; the 600-high content row is
      // appended below it only when the page is closed.
      Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);

      Cell2 RunTableCell1 = rowFooter.Cells.Add(coverSubline);

                // The subline is drawn in white with a size from getFontSize, starting at 9 and
                // fitted to the 530-point column.
                fsize = getFontSize(coverSubline, m_UserBFontName.Name, 9, 530);

                RunTableCell1.FontSize = fsize;
                RunTableCell1.Align = TextAlign.Center;
                RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                RunTableCell1.VAlign = VAlign.Center;
                RunTableCell1.TextColor = RgbColor.White;

      // The second cell of that row is empty, Helvetica 9, right aligned and white, and it fills
      // the 1-wide column.
      Cell2 trkCell2 = rowFooter.Cells.Add("");
                trkCell2.Align = TextAlign.Right;
                trkCell2.Border.Left.LineStyle = LineStyle.None;
                trkCell2.Border.Right.LineStyle = LineStyle.None;
                trkCell2.Border.Top.LineStyle = LineStyle.None;
                trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                trkCell2.Font = Font.Helvetica;
                trkCell2.FontSize = 9;
                trkCell2.VAlign = VAlign.Center;
                trkCell2.TextColor = RgbColor.White;

                // tblInner2 holds the data rows at offset 15,0 with width 573, padding and spacing
                // set to zero and no borders; nothing else draws it, since it is nested inside
                // tblInner.
                tblInner2 = new Table2(15, 0, 573, 650);

                tblInner2.CellDefault.Padding.Value = 0;
                tblInner2.CellSpacing = 0;
                tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                tblInner2.CellDefault.Border.Width = 0;
                tblInner2.Border.LineStyle = LineStyle.None;
                tblInner2.Border.Left.LineStyle = LineStyle.None;
                tblInner2.Border.Right.LineStyle = LineStyle.None;
                tblInner2.Border.Top.LineStyle = LineStyle.None;
                tblInner2.Border.Bottom.LineStyle = LineStyle.None;

      // The four columns total 65 + 335 + 60 + 63 = 523 points and hold designation, source,
      // duration and barcode, in the order scene cells are added.
      Column2 tcol0 = tblInner2.Columns.Add(65);
      tcol0.CellDefault.Align = TextAlign.Right;
 
      Column2 tcol1 = tblInner2.Columns.Add(335);
      tcol1.CellDefault.Align = TextAlign.Left;

      Column2 tcol2 = tblInner2.Columns.Add(60);
      tcol2.CellDefault.Align = TextAlign.Center;

      Column2 tcol3 = tblInner2.Columns.Add(63);
      tcol3.CellDefault.Align = TextAlign.Center;

      // The header row is 10 high with bold 10-point titles and a 1-point black bottom rule; the
      // right borders are solid but of width 0.
      Row2 row20 = tblInner2.Rows.Add(10);

                Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                cell20.Align = TextAlign.Center;
                cell20.TextColor = RgbColor.Black;
                cell20.Border.Bottom.Color = RgbColor.Black;
                cell20.Border.Bottom.Width = 1;
                cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                cell20.Border.Right.Color = RgbColor.Black;
                cell20.Border.Right.Width = 0;
                cell20.Border.Right.LineStyle = LineStyle.Solid;

                Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                cell21.Align = TextAlign.Center;
                cell21.TextColor = RgbColor.Black;
                cell21.Border.Bottom.Color = RgbColor.Black;
                cell21.Border.Bottom.Width = 1;
                cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                cell21.Border.Right.Color = RgbColor.Black;
                cell21.Border.Right.Width = 0;
                cell21.Border.Right.LineStyle = LineStyle.Solid;

                Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                cell22.Align = TextAlign.Center;
                cell22.TextColor = RgbColor.Black;
                cell22.Border.Bottom.Color = RgbColor.Black;
                cell22.Border.Bottom.Width = 1;
                cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                cell22.Border.Right.Color = RgbColor.Black;
                cell22.Border.Right.Width = 0;
                cell22.Border.Right.LineStyle = LineStyle.Solid;

                // The last header cell has no right border settings, since no column follows it.
                Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                cell23.Align = TextAlign.Center;
                cell23.TextColor = RgbColor.Black;
                cell23.Border.Bottom.Color = RgbColor.Black;
                cell23.Border.Bottom.Width = 1;
                cell23.Border.Bottom.LineStyle = LineStyle.Solid;

               // Two empty 8-high rows leave a gap under the header before the first data row;
               // prLines counts elements, not rows, so these gap rows do not move the next page
               // break.
               Row2 row = tblInner2.Rows.Add(8);
               Row2 row1 = tblInner2.Rows.Add(8);
   }

  // A scene element adds one colour-coded row with designation, source, duration and barcode.
  if (xnod.Name.ToLower() == "scene")
  {
      // rowScene still points at the previous scene here, so this fills that row's designation
      // before rowScene is replaced further down.
      if (tblInner != null && tblInner2 != null && rowScene != null)
       {
           if (rowScene.Cells.Count > 0)
           {
               if (seneDesignation == null || seneDesignation == String.Empty)
               {
                   if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                   {
                       rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                       seneDesignation = rowScene.Cells[0].Text;
                   }
                   else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                   {
                       rowScene.Cells[0].Text = firstSeneDesignation;
                       seneDesignation = rowScene.Cells[0].Text;
                   }
                   else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                   {
                       rowScene.Cells[0].Text = lastSeneDesignation;
                       seneDesignation = rowScene.Cells[0].Text;
                   }
               }
           }
       }

        // prLines counts elements on the current page. When it reaches WORD_WRAP_OVERRUN, the page
        // is closed before this scene's row is added, so the scene opens the new page and the
        // counter starts again at 0.
        prLines = prLines + 1;
        
        if (prLines >= WORD_WRAP_OVERRUN && tblInner != null && tblInner2 != null)
        {
                    prPageNo = prPageNo + 1;
                    prLines = 0;

    // The page is closed the same way as at the end of a presentation: tblInner2 goes into a
    // 600-high row of tblInner, and tblInner goes onto the page.
    Row2 rowInner = tblInner.Rows.Add(600);
    Cell2 cellInner = rowInner.Cells.Add(tblInner2,2);
    cellInner.Align = TextAlign.Center;
    page.Elements.Add(tblInner);

                     
                    // Pages started by a break get the frame only; the cover sheet index is not
                    // touched, so time entries keep going to the presentation's own cover.
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }
                            
    tblInner = new Table2(0, -10, 550, 700);
                    
    tblInner.Border.Color = RgbColor.White;
    tblInner.CellDefault.Align = TextAlign.Center;
    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
    tblInner.CellDefault.Border.Width = 0;
    tblInner.Border.Right.LineStyle = LineStyle.None;
    tblInner.Border.Left.LineStyle = LineStyle.None;
    tblInner.Border.Top.LineStyle = LineStyle.None;
    tblInner.Border.Bottom.LineStyle = LineStyle.None;
    Column2 tcol = tblInner.Columns.Add(530);
    tcol.CellDefault.Align = TextAlign.Center;
    tblInner.Columns.Add(1);

    // The first row repeats the presentation's media ID and name on every new page.
    Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);
    // strFooter is built by the same rule as coverSubline from the current presentation fields, so
    // "M12" and "Opening" again give "M12-Opening".
    string strFooter = String.Empty;

    if(presentationMediaId != null && presentationMediaId != String.Empty)
     { 
      strFooter = strFooter + presentationMediaId; 
      if(presentationName != null && presentationName != String.Empty)
       { strFooter = strFooter + "-" + presentationName; } 
     }
    else if (presentationName != null && presentationName != String.Empty) 
     { strFooter = strFooter + presentationName; }

    Cell2 RunTableCell1 = rowFooter.Cells.Add(strFooter);

                    float fsize = getFontSize(strFooter, m_UserBFontName.Name, 9, 530);

                    RunTableCell1.FontSize = fsize;
                    RunTableCell1.Align = TextAlign.Center;
                    RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                    RunTableCell1.VAlign = VAlign.Center;
                    RunTableCell1.TextColor = RgbColor.White;

    Cell2 trkCell2 = rowFooter.Cells.Add("");
                    trkCell2.Align = TextAlign.Right;
                    trkCell2.Border.Left.LineStyle = LineStyle.None;
                    trkCell2.Border.Right.LineStyle = LineStyle.None;
                    trkCell2.Border.Top.LineStyle = LineStyle.None;
                    trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                    trkCell2.Font = Font.Helvetica;
                    trkCell2.FontSize = 9;
                    trkCell2.VAlign = VAlign.Center;
                    trkCell2.TextColor = RgbColor.White;

                    // The new content table is set up like the one made for a presentation, with
                    // the same four columns, header and gap rows, so data rows keep their layout
                    // across page breaks.
                    tblInner2 = new Table2(15, 0, 573, 650);

                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;

     // The first column defaults to centre alignment here, against right alignment in the
     // presentation branch; designation cells set their own alignment, so the default only affects
     // cells that do not.
     Column2 tcol0 = tblInner2.Columns.Add(65);
     tcol0.CellDefault.Align = TextAlign.Center;
 
     Column2 tcol1 = tblInner2.Columns.Add(335);
     tcol1.CellDefault.Align = TextAlign.Left;

     Column2 tcol2 = tblInner2.Columns.Add(60);
     tcol2.CellDefault.Align = TextAlign.Center;

     Column2 tcol3 = tblInner2.Columns.Add(63);
     tcol3.CellDefault.Align = TextAlign.Center;

     Row2 row20 = tblInner2.Rows.Add(10);

                    Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell20.Align = TextAlign.Center;
                    cell20.TextColor = RgbColor.Black;
                    cell20.Border.Bottom.Color = RgbColor.Black;
                    cell20.Border.Bottom.Width = 1;
                    cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell20.Border.Right.Color = RgbColor.Black;
                    cell20.Border.Right.Width = 0;
                    cell20.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                    cell21.Align = TextAlign.Center;
                    cell21.TextColor = RgbColor.Black;  
                    cell21.Border.Bottom.Color = RgbColor.Black;
                    cell21.Border.Bottom.Width = 1;
                    cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell21.Border.Right.Color = RgbColor.Black;
                    cell21.Border.Right.Width = 0;
                    cell21.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                    cell22.Align = TextAlign.Center;
                    cell22.TextColor = RgbColor.Black;
                    cell22.Border.Bottom.Color = RgbColor.Black;
                    cell22.Border.Bottom.Width = 1;
                    cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell22.Border.Right.Color = RgbColor.Black;
                    cell22.Border.Right.Width = 0;
                    cell22.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                    cell23.Align = TextAlign.Center;
                    cell23.TextColor = RgbColor.Black;
                    cell23.Border.Bottom.Color = RgbColor.Black;
                    cell23.Border.Bottom.Width = 1;
                    cell23.Border.Bottom.LineStyle = LineStyle.Solid;

                    // These two gap rows are again outside prLines.
                    Row2 row = tblInner2.Rows.Add(8);
                    Row2 row1 = tblInner2.Rows.Add(8);
  }

      // All scene fields are reset before the attributes are read, so an attribute missing from
      // this scene reads as an empty string rather than the previous scene's value.
      seneBarcode = string.Empty;
      seneDesignation = string.Empty;
      seneDuration = string.Empty;
      seneHighlighter = string.Empty;
      seneSource = string.Empty;
      // The first and last designations are cleared for each new scene; the fill-in block at the
      // top of the next branch uses whatever they hold by then.
      firstSeneDesignation = string.Empty;
      lastSeneDesignation = string.Empty;

      // Scene text is black unless a matching highlighter is found below.
      rgbColorPR = RgbColor.Black;

      foreach (XmlNode aObj in attribs)
      {
        if (aObj.Name.ToLower() == "designation")
         { seneDesignation = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "barcode")
         { seneBarcode = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "source")
         { seneSource = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "duration")
         { seneDuration = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "highlighter") 
         { 
          seneHighlighter = aObj.Value.ToString();
          // The lookup trims the value and doubles any single quote so it is a valid string
          // literal in the DataTable.Select filter: highlighter "3" gives ID='H3', and "O'B" gives
          // ID='HO''B'.
          DataRow[] Rows1 = tblHighLights.Select("ID='H" + seneHighlighter.Trim().Replace("'", "''") + "'");
          // Only the first matching row is used. With no match the text stays black and no row is
          // marked.
          if (Rows1.Length > 0) 
           { 
            rgbColorPR = getCeteColor(Rows1[0]["Color"].ToString());
            // White text would vanish on the white cell background, so a white highlighter is
            // drawn as black.
            if (rgbColorPR == RgbColor.White) { rgbColorPR = RgbColor.Black; }
            // Marking the highlighter as used records in tblHighLights that this colour appeared
            // in the report.
            Rows1[0]["Used"] = true; 
           }
         }
      }

      // rowScene is kept in a field so the next branch can fill its designation cell. If tblInner2
      // is null because no presentation has created it yet, this line throws
      // NullReferenceException.
      rowScene = tblInner2.Rows.Add(15);

      string prSource = seneSource;

      // The designation gets a size from getFontSize starting at m_UFontSize and fitted to its
      // 65-point column.
      float cfSize2 = getFontSize(seneDesignation, m_UserFontName.Name, m_UFontSize, 65);

      Cell2 row20cell20 = rowScene.Cells.Add(seneDesignation, m_UserFontName, 
        cfSize2, (RgbColor)rgbColorPR, RgbColor.White, 0);
      row20cell20.Border.Color = RgbColor.White;
      row20cell20.Align = TextAlign.Center;

      // The source text uses the fixed m_lineFontSize rather than a fitted size, since the
      // 335-point column is the widest.
      cfSize2 = m_lineFontSize;
      // After trimming, each run of exactly five spaces becomes one space, taken left to right:
      // twelve spaces turn into two single spaces plus the two left over, four in all, and runs
      // shorter than five stay as they are.
      prSource = Regex.Replace(prSource.ToString().Trim(), @"     ", " ");

      Cell2 row20cell21 = rowScene.Cells.Add(prSource, m_UserFontName,
        cfSize2, (RgbColor)rgbColorPR, RgbColor.White, 0);

      row20cell21.Border.Color = RgbColor.White;
      row20cell21.Align = TextAlign.Left;

      // Duration gets a size from getFontSize starting at m_UFontSize and fitted to its 60-point
      // column.
      cfSize2 = getFontSize(seneDuration, m_UserFontName.Name, m_UFontSize, 60);

      Cell2 row20cell22 = rowScene.Cells.Add(seneDuration, m_UserFontName,
        cfSize2, (RgbColor)rgbColorPR, RgbColor.White, 0);
      row20cell22.Border.Color = RgbColor.White;
      row20cell22.Align = TextAlign.Center;

      // The barcode starts at size 9, which is kept when it is empty or at most 6 characters long.
      cfSize2 = 9;

      if (seneBarcode != null && seneBarcode != String.Empty)
      {
       // Longer barcodes shrink step by step as the length grows; 12 characters give 7.0 and 22
       // give 6.0. Two of the bounds are the named constants COVER_TITLE_FONT_SIZE and
       // WORD_WRAP_OVERRUN, compared here as character counts, and the first range that matches
       // wins.
       if (seneBarcode.Length > 6 && seneBarcode.Length <= 10) { cfSize2 = 7.5f; }
       else if (seneBarcode.Length > 10 && seneBarcode.Length <= 15) { cfSize2 = 7.0f; }
       else if (seneBarcode.Length > 15 && seneBarcode.Length <= 20) { cfSize2 = 6.5f; }
       else if (seneBarcode.Length > 20 && seneBarcode.Length <= 25) { cfSize2 = 6.0f; }
       else if (seneBarcode.Length > 25 && seneBarcode.Length <= COVER_TITLE_FONT_SIZE) { cfSize2 = 5.5f; }
       else if (seneBarcode.Length > COVER_TITLE_FONT_SIZE && seneBarcode.Length <= 35) { cfSize2 = 5.0f; }
       else if (seneBarcode.Length > 35 && seneBarcode.Length <= 40) { cfSize2 = 4.5f; }
       else if (seneBarcode.Length > 40 && seneBarcode.Length <= 45) { cfSize2 = 4.0f; } 
       else if (seneBarcode.Length > 45 && seneBarcode.Length <= WORD_WRAP_OVERRUN) { cfSize2 = 3.5f; }
       else if (seneBarcode.Length > WORD_WRAP_OVERRUN && seneBarcode.Length <= 55) { cfSize2 = 3.0f; }
       else if (seneBarcode.Length > 55 && seneBarcode.Length <= 60) { cfSize2 = 2.5f; } 
       else if (seneBarcode.Length > 60 && seneBarcode.Length <= 65) { cfSize2 = 2.0f; }
       else if (seneBarcode.Length > 65 && seneBarcode.Length <= 70) { cfSize2 = 1.5f; }  
       else if (seneBarcode.Length > 70 && seneBarcode.Length <= 75) { cfSize2 = 1.0f; }
       else if (seneBarcode.Length > 75) { cfSize2 = 0.5f; }
      }
      
      // Every scene cell takes the highlighter colour on a white background, with a span of 0
      // where title rows pass 4.
      Cell2 row20cell23 = rowScene.Cells.Add(seneBarcode, m_UserFontName,
        cfSize2, (RgbColor)rgbColorPR, RgbColor.White, 0);

      row20cell23.Border.Color = RgbColor.White;
      row20cell23.Align = TextAlign.Center;
  }

  // A times element starts a titled section: a rule row, then a gap row and the title row.
  if (xnod.Name.ToLower() == "times")
  {
      if (tblInner != null && tblInner2 != null && rowScene != null)
      {
          if (rowScene.Cells.Count > 0)
          {
              if (seneDesignation == null || seneDesignation == String.Empty)
              {
                  if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
              }
          }
      }

      // The rule row uses tblInner2 directly, so it needs a presentation to have created that
      // table first, like a scene.
      Row2 rowScene1 = tblInner2.Rows.Add(15);

      // A fixed run of underscores in TimesBold 15 forms a horizontal rule spanning the four
      // columns.
      string prSource = "_____________________________________________________________________";

      float cfSize2 = 15; 

      Cell2 row20cell22 = rowScene1.Cells.Add(prSource, Font.TimesBold,
       cfSize2, RgbColor.Black, RgbColor.White, 4);
      row20cell22.Border.Color = RgbColor.White;
      row20cell22.Align = TextAlign.Left;

      // The line count and break check come after the rule row, so at 40 lines the rule closes the
      // old page and the title opens the new one.
      prLines = prLines + 1;
      
      // This branch breaks at a fixed 40 lines, while scenes break at WORD_WRAP_OVERRUN.
      if (prLines >= 40 && tblInner != null && tblInner2 != null)
      {
                  prPageNo = prPageNo + 1;
                  prLines = 0;

    // This page break is the same as in the scene branch: flush into tblInner, start a framed
    // page, rebuild both tables.
    Row2 rowInner = tblInner.Rows.Add(600);
    Cell2 cellInner = rowInner.Cells.Add(tblInner2,2);
    cellInner.Align = TextAlign.Center;
    page.Elements.Add(tblInner);

                   
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }

                    tblInner = new Table2(0, -10, 550, 700);

                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 tcol = tblInner.Columns.Add(530);
                    tcol.CellDefault.Align = TextAlign.Center;
                    tblInner.Columns.Add(1);

                    // The first row again shows the presentation's media ID and name in white,
                    // fitted to 530 points.
                    Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);
                    string strFooter = String.Empty;

                    if (presentationMediaId != null && presentationMediaId != String.Empty)
                    {
                        strFooter = strFooter + presentationMediaId;
                        if (presentationName != null && presentationName != String.Empty)
                        {
                            strFooter = strFooter + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != String.Empty)
                    {
                        strFooter = strFooter + presentationName;
                    }

                    Cell2 RunTableCell1 = rowFooter.Cells.Add(strFooter);

                    float fsize = getFontSize(strFooter, m_UserBFontName.Name, 9, 530);

                    RunTableCell1.FontSize = fsize;
                    RunTableCell1.Align = TextAlign.Center;
                    RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                    RunTableCell1.VAlign = VAlign.Center;
                    RunTableCell1.TextColor = RgbColor.White;

                    Cell2 trkCell2 = rowFooter.Cells.Add("");
                    trkCell2.Align = TextAlign.Right;
                    trkCell2.Border.Left.LineStyle = LineStyle.None;
                    trkCell2.Border.Right.LineStyle = LineStyle.None;
                    trkCell2.Border.Top.LineStyle = LineStyle.None;
                    trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                    trkCell2.Font = Font.Helvetica;
                    trkCell2.FontSize = 9;
                    trkCell2.VAlign = VAlign.Center;
                    trkCell2.TextColor = RgbColor.White;

                    tblInner2 = new Table2(15, 0, 573, 650);

                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;

     // Column defaults after this break match the scene branch; header cells set their own
     // alignment either way.
     Column2 tcol0 = tblInner2.Columns.Add(65);
     tcol0.CellDefault.Align = TextAlign.Center;
 
     Column2 tcol1 = tblInner2.Columns.Add(335);
     tcol1.CellDefault.Align = TextAlign.Left;

     Column2 tcol2 = tblInner2.Columns.Add(60);
     tcol2.CellDefault.Align = TextAlign.Center;

     Column2 tcol3 = tblInner2.Columns.Add(63);
     tcol3.CellDefault.Align = TextAlign.Center;

     Row2 row20 = tblInner2.Rows.Add(10);

                    Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell20.Align = TextAlign.Center;
                    cell20.TextColor = RgbColor.Black;
                    cell20.Border.Bottom.Color = RgbColor.Black;
                    cell20.Border.Bottom.Width = 1;
                    cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell20.Border.Right.Color = RgbColor.Black;
                    cell20.Border.Right.Width = 0;
                    cell20.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                    cell21.Align = TextAlign.Center;
                    cell21.TextColor = RgbColor.Black;
                    cell21.Border.Bottom.Color = RgbColor.Black;
                    cell21.Border.Bottom.Width = 1;
                    cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell21.Border.Right.Color = RgbColor.Black;
                    cell21.Border.Right.Width = 0;
                    cell21.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                    cell22.Align = TextAlign.Center;
                    cell22.TextColor = RgbColor.Black;
                    cell22.Border.Bottom.Color = RgbColor.Black;
                    cell22.Border.Bottom.Width = 1;
                    cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell22.Border.Right.Color = RgbColor.Black;
                    cell22.Border.Right.Width = 0;
                    cell22.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                    cell23.Align = TextAlign.Center;
                    cell23.TextColor = RgbColor.Black;
                    cell23.Border.Bottom.Color = RgbColor.Black;
                    cell23.Border.Bottom.Width = 1;
                    cell23.Border.Bottom.LineStyle = LineStyle.Solid;

                    // Gap rows under the header, as on every new content page.
                    Row2 row = tblInner2.Rows.Add(8);
                    Row2 row1 = tblInner2.Rows.Add(8);
                }

      // strTitle stays null when the element has no title attribute, and that null is passed to
      // the cell as its text.
      string strTitle = null; 
       foreach (XmlNode aObj in attribs)
       {
        if (aObj.Name.ToLower() == "title")
         { strTitle = aObj.Value.ToString(); }
       }

      // An 8-high empty row sets the title apart from the rows above, then the title is drawn in
      // the regular font at 11 across all four columns.
      Row2 rowTitle0 = tblInner2.Rows.Add(8);
      Row2 rowTitle = tblInner2.Rows.Add(8);
      Cell2 rowTitlecell = rowTitle.Cells.Add(strTitle, m_UserFontName, 11, RgbColor.Black, RgbColor.White, 4);
      rowTitlecell.Border.Color = RgbColor.White;
      rowTitlecell.Align = TextAlign.Left;
  }

  // A time element writes one "label = duration" line into the table and one matching line onto
  // the presentation's cover sheet.
  if (xnod.Name.ToLower() == "time")
  {
      if (tblInner != null && tblInner2 != null && rowScene != null)
      {
          if (rowScene.Cells.Count > 0)
          {
              if (seneDesignation == null || seneDesignation == String.Empty)
              {
                  if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
              }
          }
      }

        // Breaks at 40 lines, before this time row is added, so the row opens the new page.
        prLines = prLines + 1;

        if (prLines >= 40 && tblInner != null && tblInner2 != null)
        {
                    prPageNo = prPageNo + 1;
                    prLines = 0;

    // Same flush and rebuild as the other branches; the cover sheet index stays on this
    // presentation's cover.
    Row2 rowInner = tblInner.Rows.Add(600);
    Cell2 cellInner = rowInner.Cells.Add(tblInner2, 2);
    cellInner.Align = TextAlign.Center;
    page.Elements.Add(tblInner);

                   
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }

                    tblInner = new Table2(0, -10, 550, 700);

                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 tcol = tblInner.Columns.Add(530);
                    tcol.CellDefault.Align = TextAlign.Center;
                    tblInner.Columns.Add(1);

                    Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);
                    string strFooter = String.Empty;

                    if (presentationMediaId != null && presentationMediaId != String.Empty)
                    {
                        strFooter = strFooter + presentationMediaId;
                        if (presentationName != null && presentationName != String.Empty)
                        {
                            strFooter = strFooter + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != String.Empty)
                    {
                        strFooter = strFooter + presentationName;
                    }

                    Cell2 RunTableCell1 = rowFooter.Cells.Add(strFooter);

                    // The repeated subline again gets a size from getFontSize starting at 9 and
                    // fitted to 530 points.
                    float fsize = getFontSize(strFooter, m_UserBFontName.Name, 9, 530);

                    RunTableCell1.FontSize = fsize;
                    RunTableCell1.Align = TextAlign.Center;
                    RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                    RunTableCell1.VAlign = VAlign.Center;
                    RunTableCell1.TextColor = RgbColor.White;

                    Cell2 trkCell2 = rowFooter.Cells.Add("");
                    trkCell2.Align = TextAlign.Right;
                    trkCell2.Border.Left.LineStyle = LineStyle.None;
                    trkCell2.Border.Right.LineStyle = LineStyle.None;
                    trkCell2.Border.Top.LineStyle = LineStyle.None;
                    trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                    trkCell2.Font = Font.Helvetica;
                    trkCell2.FontSize = 9;
                    trkCell2.VAlign = VAlign.Center;
                    trkCell2.TextColor = RgbColor.White;

                    tblInner2 = new Table2(15, 0, 573, 650);

                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;

     Column2 tcol0 = tblInner2.Columns.Add(65);
     tcol0.CellDefault.Align = TextAlign.Center;
 
     Column2 tcol1 = tblInner2.Columns.Add(335);
     tcol1.CellDefault.Align = TextAlign.Left;

     Column2 tcol2 = tblInner2.Columns.Add(60);
     // On pages started from this branch the duration column defaults to right alignment and the
     // barcode column to left; cells that set their own alignment are not affected.
     tcol2.CellDefault.Align = TextAlign.Right;

     Column2 tcol3 = tblInner2.Columns.Add(63);
     tcol3.CellDefault.Align = TextAlign.Left;

     Row2 row20 = tblInner2.Rows.Add(10);

                    Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell20.Align = TextAlign.Center;
                    cell20.TextColor = RgbColor.Black;
                    cell20.Border.Bottom.Color = RgbColor.Black;
                    cell20.Border.Bottom.Width = 1;
                    cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell20.Border.Right.Color = RgbColor.Black;
                    cell20.Border.Right.Width = 0;
                    cell20.Border.Right.LineStyle = LineStyle.Solid;
                    
                    Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                    cell21.Align = TextAlign.Center;
                    cell21.TextColor = RgbColor.Black;
                    cell21.Border.Bottom.Color = RgbColor.Black;
                    cell21.Border.Bottom.Width = 1;
                    cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell21.Border.Right.Color = RgbColor.Black;
                    cell21.Border.Right.Width = 0;
                    cell21.Border.Right.LineStyle = LineStyle.Solid;
                    
                    Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                    cell22.Align = TextAlign.Center;
                    cell22.TextColor = RgbColor.Black;
                    cell22.Border.Bottom.Color = RgbColor.Black;
                    cell22.Border.Bottom.Width = 1;
                    cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell22.Border.Right.Color = RgbColor.Black;
                    cell22.Border.Right.Width = 0;
                    cell22.Border.Right.LineStyle = LineStyle.Solid;
                    
                    Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                    cell23.Align = TextAlign.Center;
                    cell23.TextColor = RgbColor.Black;
                    cell23.Border.Bottom.Color = RgbColor.Black;
                    cell23.Border.Bottom.Width = 1;
                    cell23.Border.Bottom.LineStyle = LineStyle.Solid;

                    // Gap rows under the header.
                    Row2 row = tblInner2.Rows.Add(8);
                    Row2 row1 = tblInner2.Rows.Add(8);
                }
                
      // A missing label attribute leaves strTimeCode null, and the StartsWith check below then
      // throws NullReferenceException; a missing duration only shows as nothing after the "=".
      string strTimeCode = null;
      string strDurStr = null;
      // strHighlighter starts empty rather than null, so the quote-doubling Replace below always
      // has a string to work on.
      string strHighlighter = "";

       foreach (XmlNode aObj in attribs)
        {
        if (aObj.Name.ToLower() == "label")
         { strTimeCode = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "duration")
         { strDurStr = aObj.Value.ToString(); }
        else if (aObj.Name.ToLower() == "highlighter")
         { strHighlighter = aObj.Value.ToString(); }
        }

      // The row is added before the colour is known; its cell is filled below.
      Row2 rowTime = tblInner2.Rows.Add(8);

      // The colour is reset to black first, so a time without a matching highlighter does not take
      // the colour of the previous scene.
      rgbColorPR = RgbColor.Black; 
      // This filter uses a lower-case "h" prefix and no Trim, unlike the scene lookup; quotes are
      // doubled as there. The highlighter is not marked as used here.
      DataRow[] Rows3 = tblHighLights.Select("ID='h" + strHighlighter.Replace("'", "''") + "'");
      // Every matching row overwrites the colour, so the last match wins; white again becomes
      // black to stay readable.
      foreach (DataRow HLRow in Rows3) { rgbColorPR = getCeteColor(HLRow["Color"].ToString()); if (rgbColorPR == RgbColor.White) { rgbColorPR = RgbColor.Black; } }

      Cell2 row20cell20 = null;
      // Labels starting with "total", in any case, such as "Total Time", are drawn in the bold
      // font; all others in the regular font, both at 11 across four columns.
      if (strTimeCode.ToLower().StartsWith("total"))
       { row20cell20 = rowTime.Cells.Add(strTimeCode + " = " + strDurStr, 
        m_UserBFontName, 11, (RgbColor)rgbColorPR, RgbColor.White, 4); }
      else
       {
       row20cell20 = rowTime.Cells.Add(strTimeCode + " = " + strDurStr,
        m_UserFontName, 11, (RgbColor)rgbColorPR, RgbColor.White, 4);
       }
      row20cell20.Border.Color = RgbColor.White;
      row20cell20.Align = TextAlign.Left;

      // On the cover sheet a total is drawn as a black rule at the current Y, then Y moves down 10
      // and the text goes 5 below that. Any other entry moves down 10, puts its text 5 lower,
      // moves down 10 again and draws a gray rule. Starting at 70, two entries and a total put
      // rules at 90 and 110, then the total's text at 125, leaving Y at 120.
      if (strTimeCode.ToLower().StartsWith("total"))
      {
          // The black rule above a total sits on the same Y as the gray rule under the entry
          // before it.
          document.Pages[coverSheetPageIndex].Elements.Add(new Label("_____________________________________________________________________",
              0, coverSheetPageYPos, 500, 12, m_UserBFontName, 11, TextAlign.Center,
                  RgbColor.Black));

          coverSheetPageYPos = coverSheetPageYPos + 10;

          // On the cover, label and duration are separated by two tab characters instead of " = ",
          // in the bold font and the highlighter colour.
          document.Pages[coverSheetPageIndex].Elements.Add(new Label(
               strTimeCode + "\t\t" + strDurStr,
                  0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName,
                      11, TextAlign.Center, (RgbColor)rgbColorPR));

      }
      else
      {
          // Entries are centred across 500 points and 12 high; coverSheetPageYPos keeps growing
          // until the next presentation resets it.
          coverSheetPageYPos = coverSheetPageYPos + 10;

          document.Pages[coverSheetPageIndex].Elements.Add(new Label(
               strTimeCode + "\t\t" + strDurStr,
                  0, coverSheetPageYPos + 5, 500, 12, m_UserBFontName,
                      11, TextAlign.Center, (RgbColor)rgbColorPR));

          coverSheetPageYPos = coverSheetPageYPos + 10;

          // The gray rule under an ordinary entry uses the regular font, while the black rule
          // above a total uses the bold font.
          document.Pages[coverSheetPageIndex].Elements.Add(new Label("____________________________________________________________________",
              0, coverSheetPageYPos, 500, 12, m_UserFontName, 11, TextAlign.Center,
                  RgbColor.Gray));
      }
  }

  //Exhibits

  if (xnod.Name.ToLower() == "exhibits")
  {
      // An exhibits element starts the exhibit section with a bold title; this fill-in settles the
      // last scene row before it.
      if (tblInner != null && tblInner2 != null && rowScene != null)
      {
          if (rowScene.Cells.Count > 0)
          {
              if (seneDesignation == null || seneDesignation == String.Empty)
              {
                  if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
              }
          }
      }

        // Exhibit elements break at 43 lines, a larger limit than the 40 used by times and time.
        prLines = prLines + 1;

        if (prLines >= 43 && tblInner != null && tblInner2 != null)
        {
                    prPageNo = prPageNo + 1;
                    prLines = 0;

    // Same flush, new framed page and table rebuild as the other branches.
    Row2 rowInner = tblInner.Rows.Add(600);
    Cell2 cellInner = rowInner.Cells.Add(tblInner2,2);
    cellInner.Align = TextAlign.Center;
    page.Elements.Add(tblInner);
                          
                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }

                    // The new frame table has the same layout as before, so the page looks the
                    // same after a break from any branch.
                    tblInner = new Table2(0, -10, 550, 700);

                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 tcol = tblInner.Columns.Add(530);
                    tcol.CellDefault.Align = TextAlign.Center;
                    tblInner.Columns.Add(1);

                    Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);
                    string strFooter = String.Empty;

                    if (presentationMediaId != null && presentationMediaId != String.Empty)
                    {
                        strFooter = strFooter + presentationMediaId;
                        if (presentationName != null && presentationName != String.Empty)
                        {
                            strFooter = strFooter + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != String.Empty)
                    {
                        strFooter = strFooter + presentationName;
                    }

                    Cell2 RunTableCell1 = rowFooter.Cells.Add(strFooter);

                    float fsize = getFontSize(strFooter, m_UserBFontName.Name, 9, 530);

                    RunTableCell1.FontSize = fsize;
                    RunTableCell1.Align = TextAlign.Center;
                    RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                    RunTableCell1.VAlign = VAlign.Center;
                    RunTableCell1.TextColor = RgbColor.White;

                    Cell2 trkCell2 = rowFooter.Cells.Add("");
                    trkCell2.Align = TextAlign.Right;
                    trkCell2.Border.Left.LineStyle = LineStyle.None;
                    trkCell2.Border.Right.LineStyle = LineStyle.None;
                    trkCell2.Border.Top.LineStyle = LineStyle.None;
                    trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                    trkCell2.Font = Font.Helvetica;
                    trkCell2.FontSize = 9;
                    trkCell2.VAlign = VAlign.Center;
                    trkCell2.TextColor = RgbColor.White;

                    // The content table is rebuilt with the same four column widths so exhibit
                    // rows line up with the scene rows above.
                    tblInner2 = new Table2(15, 0, 573, 650);

                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;

                    Column2 tcol0 = tblInner2.Columns.Add(65);
                    tcol0.CellDefault.Align = TextAlign.Center;

                    Column2 tcol1 = tblInner2.Columns.Add(335);
                    tcol1.CellDefault.Align = TextAlign.Left;

                    Column2 tcol2 = tblInner2.Columns.Add(60);
                    // On pages started from this branch the duration column defaults to right and
                    // the barcode column to left, as with breaks from time elements.
                    tcol2.CellDefault.Align = TextAlign.Right;

                    Column2 tcol3 = tblInner2.Columns.Add(63);
                    tcol3.CellDefault.Align = TextAlign.Left;

                    Row2 row20 = tblInner2.Rows.Add(10);

                    Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell20.Align = TextAlign.Center;
                    cell20.TextColor = RgbColor.Black;
                    cell20.Border.Bottom.Color = RgbColor.Black;
                    cell20.Border.Bottom.Width = 1;
                    cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell20.Border.Right.Color = RgbColor.Black;
                    cell20.Border.Right.Width = 0;
                    cell20.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                    cell21.Align = TextAlign.Center;
                    cell21.TextColor = RgbColor.Black;
                    cell21.Border.Bottom.Color = RgbColor.Black;
                    cell21.Border.Bottom.Width = 1;
                    cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell21.Border.Right.Color = RgbColor.Black;
                    cell21.Border.Right.Width = 0;
                    cell21.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                    cell22.Align = TextAlign.Center;
                    cell22.TextColor = RgbColor.Black;
                    cell22.Border.Bottom.Color = RgbColor.Black;
                    cell22.Border.Bottom.Width = 1;
                    cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell22.Border.Right.Color = RgbColor.Black;
                    cell22.Border.Right.Width = 0;
                    cell22.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                    cell23.Align = TextAlign.Center;
                    cell23.TextColor = RgbColor.Black;
                    cell23.Border.Bottom.Color = RgbColor.Black;
                    cell23.Border.Bottom.Width = 1;
                    cell23.Border.Bottom.LineStyle = LineStyle.Solid;

                    // Gap rows under the header.
                    Row2 row = tblInner2.Rows.Add(8);
                    Row2 row1 = tblInner2.Rows.Add(8);
                }

      // A missing title attribute leaves strTitle null, which becomes the cell text below.
      string strTitle = null;
       foreach (XmlNode aObj in attribs)
        {
        if (aObj.Name.ToLower() == "title")
         { strTitle = aObj.Value.ToString(); }
        }

      // An 8-high gap row, then the section title in the bold font at 11 across four columns,
      // where times titles use the regular font.
      Row2 row200 = tblInner2.Rows.Add(8);
      Row2 rowExhibitsTitle = tblInner2.Rows.Add(8);

      Cell2 ExtitlerowcellE = rowExhibitsTitle.Cells.Add(strTitle, m_UserBFontName,
        11, RgbColor.Black, RgbColor.White, 4);

      ExtitlerowcellE.Border.Color = RgbColor.White;
      ExtitlerowcellE.Align = TextAlign.Left;

  }

  // Each exhibit element adds one row holding its barcode attribute.
  if (xnod.Name.ToLower() == "exhibit")
  {
      if (tblInner != null && tblInner2 != null && rowScene != null)
      {
          if (rowScene.Cells.Count > 0)
          {
              if (seneDesignation == null || seneDesignation == String.Empty)
              {
                  if (firstSeneDesignation != null && firstSeneDesignation != String.Empty && lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation + "-" + lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (firstSeneDesignation != null && firstSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = firstSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
                  else if (lastSeneDesignation != null && lastSeneDesignation != String.Empty)
                  {
                      rowScene.Cells[0].Text = lastSeneDesignation;
                      seneDesignation = rowScene.Cells[0].Text;
                  }
              }
          }
      }

        // Counted like exhibits, with the page break at 43 elements taken before the row is added.
        prLines = prLines + 1;
        
        if (prLines >= 43 && tblInner != null && tblInner2 != null)
        {
                    prPageNo = prPageNo + 1;
                    prLines = 0;

    // Flush and rebuild, as in the other branches.
    Row2 rowInner = tblInner.Rows.Add(600);
    Cell2 cellInner = rowInner.Cells.Add(tblInner2,2);
    cellInner.Align = TextAlign.Center;
    page.Elements.Add(tblInner);

                    page = new Page();
                    document.Pages.Add(page);

                    Path pathout = new Path(50, 150, RgbColor.Blue, RgbColor.Yellow, 3, LineStyle.Solid, true);
                    page.Elements.Add(pathout);

                    Rectangle rect = new Rectangle(-5, -10, 525, 711,
                                RgbColor.Black, RgbColor.DimGray, 1, LineStyle.Solid);
                    rect.CornerRadius = 20;
                    Rectangle rectangleinner = new Rectangle(-5, 10, 525, 670,
                                RgbColor.Black, RgbColor.White, 1, LineStyle.Solid);
                    rectangleinner.CornerRadius = 25;

                    page.Elements.Add(rect);
                    page.Elements.Add(rectangleinner);

                    if (m_printColorKey.ToLower() == "no")
                    {
                    }

                    tblInner = new Table2(0, -10, 550, 700);

                    tblInner.Border.Color = RgbColor.White;
                    tblInner.CellDefault.Align = TextAlign.Center;
                    tblInner.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner.CellDefault.Border.Width = 0;
                    tblInner.Border.Right.LineStyle = LineStyle.None;
                    tblInner.Border.Left.LineStyle = LineStyle.None;
                    tblInner.Border.Top.LineStyle = LineStyle.None;
                    tblInner.Border.Bottom.LineStyle = LineStyle.None;
                    Column2 tcol = tblInner.Columns.Add(530);
                    tcol.CellDefault.Align = TextAlign.Center;
                    tblInner.Columns.Add(1);

                    Row2 rowFooter = tblInner.Rows.Add(30, m_UserBFontName, 6);
                    string strFooter = String.Empty;

                    if (presentationMediaId != null && presentationMediaId != String.Empty)
                    {
                        strFooter = strFooter + presentationMediaId;
                        if (presentationName != null && presentationName != String.Empty)
                        {
                            strFooter = strFooter + "-" + presentationName;
                        }
                    }
                    else if (presentationName != null && presentationName != String.Empty)
                    {
                        strFooter = strFooter + presentationName;
                    }

                    Cell2 RunTableCell1 = rowFooter.Cells.Add(strFooter);

                    float fsize = getFontSize(strFooter, m_UserBFontName.Name, 9, 530);

                    RunTableCell1.FontSize = fsize;
                    RunTableCell1.Align = TextAlign.Center;
                    RunTableCell1.Border.Right.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Left.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Top.LineStyle = LineStyle.None;
                    RunTableCell1.Border.Bottom.LineStyle = LineStyle.None;
                    RunTableCell1.VAlign = VAlign.Center;
                    RunTableCell1.TextColor = RgbColor.White;

                    Cell2 trkCell2 = rowFooter.Cells.Add("");
                    trkCell2.Align = TextAlign.Right;
                    trkCell2.Border.Left.LineStyle = LineStyle.None;
                    trkCell2.Border.Right.LineStyle = LineStyle.None;
                    trkCell2.Border.Top.LineStyle = LineStyle.None;
                    trkCell2.Border.Bottom.LineStyle = LineStyle.None;
                    trkCell2.Font = Font.Helvetica;
                    trkCell2.FontSize = 9;
                    trkCell2.VAlign = VAlign.Center;
                    trkCell2.TextColor = RgbColor.White;

                    // Fresh content table for the next page, laid out like the others.
                    tblInner2 = new Table2(15, 0, 573, 650);

                    tblInner2.CellDefault.Padding.Value = 0;
                    tblInner2.CellSpacing = 0;
                    tblInner2.CellDefault.Border.LineStyle = LineStyle.None;
                    tblInner2.CellDefault.Border.Width = 0;
                    tblInner2.Border.LineStyle = LineStyle.None;
                    tblInner2.Border.Left.LineStyle = LineStyle.None;
                    tblInner2.Border.Right.LineStyle = LineStyle.None;
                    tblInner2.Border.Top.LineStyle = LineStyle.None;
                    tblInner2.Border.Bottom.LineStyle = LineStyle.None;

                    Column2 tcol0 = tblInner2.Columns.Add(65);
                    tcol0.CellDefault.Align = TextAlign.Center;

                    Column2 tcol1 = tblInner2.Columns.Add(335);
                    tcol1.CellDefault.Align = TextAlign.Left;

                    // After breaks from this branch the duration and barcode columns default to
                    // centre, as after scene breaks.
                    Column2 tcol2 = tblInner2.Columns.Add(60);
                    tcol2.CellDefault.Align = TextAlign.Center;

                    Column2 tcol3 = tblInner2.Columns.Add(63);
                    tcol3.CellDefault.Align = TextAlign.Center;

                    Row2 row20 = tblInner2.Rows.Add(10);

                    Cell2 cell20 = row20.Cells.Add("Page/Line", m_UserBFontName, 10);
                    cell20.Align = TextAlign.Center;
                    cell20.TextColor = RgbColor.Black;
                    cell20.Border.Bottom.Color = RgbColor.Black;
                    cell20.Border.Bottom.Width = 1;
                    cell20.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell20.Border.Right.Color = RgbColor.Black;
                    cell20.Border.Right.Width = 0;
                    cell20.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell21 = row20.Cells.Add("Source", m_UserBFontName, 10);
                    cell21.Align = TextAlign.Center;
                    cell21.TextColor = RgbColor.Black;
                    cell21.Border.Bottom.Color = RgbColor.Black;
                    cell21.Border.Bottom.Width = 1;
                    cell21.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell21.Border.Right.Color = RgbColor.Black;
                    cell21.Border.Right.Width = 0;
                    cell21.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell22 = row20.Cells.Add("Duration", m_UserBFontName, 10);
                    cell22.Align = TextAlign.Center;
                    cell22.TextColor = RgbColor.Black;
                    cell22.Border.Bottom.Color = RgbColor.Black;
                    cell22.Border.Bottom.Width = 1;
                    cell22.Border.Bottom.LineStyle = LineStyle.Solid;
                    cell22.Border.Right.Color = RgbColor.Black;
                    cell22.Border.Right.Width = 0;
                    cell22.Border.Right.LineStyle = LineStyle.Solid;

                    Cell2 cell23 = row20.Cells.Add("ID", m_UserBFontName, 10);
                    cell23.Align = TextAlign.Center;
                    cell23.TextColor = RgbColor.Black;
                    cell23.Border.Bottom.Color = RgbColor.Black;
                    cell23.Border.Bottom.Width = 1;
                    cell23.Border.Bottom.LineStyle = LineStyle.Solid;

                    // Gap rows under the header.
                    Row2 row = tblInner2.Rows.Add(8);
                    Row2 row1 = tblInner2.Rows.Add(8);
                }

      // strBarcode stays null when the exhibit has no barcode attribute.
      string strBarcode = null;
      
       foreach (XmlNode aObj in attribs)
        {
        if (aObj.Name.ToLower() == "barcode")
         { strBarcode = aObj.Value.ToString(); }        
        }

      // The exhibit row is 12 high with black regular text at 11 spanning all four columns, not
      // split over the columns the header names.
      Row2 row21 = tblInner2.Rows.Add(12);

      Cell2 row21cell1 = row21.Cells.Add(strBarcode, m_UserFontName,
        11, RgbColor.Black, RgbColor.White, 4);
      row21cell1.Border.Color = RgbColor.White;
      row21cell1.Align = TextAlign.Left;
  } 

  //Exhibits end
   if (xnod.HasChildNodes)
     { 
	     // Each child is handled in sibling order at one level deeper; the nesting depth only sets
	     // the intLevel passed along, not which branch runs.
	     for (XmlNode i = xnod.FirstChild; i != null; i = i.NextSibling)
         { createCurvedPresentationRunSummary(i, intLevel + 1, document); }
     }
  }

 }
}
}
