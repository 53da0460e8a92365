/*
 * Holds the layout settings and per-report state for building a PDF report with the BelleTor page
 * elements. Courier fonts, point sizes and cell widths start with defaults here, and
 * setFontsizeAndLineLength recalculates them for the chosen PDFType. For transcript layouts it
 * measures sample digits through the grp Graphics, so grp must be assigned before that call. The
 * counters, transcript and presentation strings, and Table2/Row2 fields hold drawing state that is
 * shared across the report. The logo file is read and Base64-encoded while the instance is being
 * constructed, so construction throws if that file can't be read.
 */
using System;
using System.Data;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;

using System.Drawing;


using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using System.IO;

namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {

        /// <summary>
        /// Standard-layout regular and bold fonts; only their Name is used, to build System.Drawing
        /// fonts for measuring.
        /// </summary>
        private ceTe.BelleTor.Font m_UserFontName = ceTe.BelleTor.Font.Courier;
        private ceTe.BelleTor.Font m_UserBFontName = ceTe.BelleTor.Font.CourierBold;

        // Page constants  
        private const int COVER_TITLE_FONT_SIZE = 30;
        private const int COVER_TRANSCRIPTS_LIST_Y_POSTION = 170;
        private const int WORD_WRAP_OVERRUN = 50;
        /// <summary>
        /// Default for m_dUserMinHighlightLightness.
        /// </summary>
        private const float MIN_HIGHLIGHT_LUMINANCE = 0.85f;

        /// <summary>
        /// Point size of the standard-layout font, used both when measuring the page/line cell and
        /// when sizing presentation runs.
        /// </summary>
        private float m_UFontSize = 8.0F;

        /// <summary>
        /// Defaults that setFontsizeAndLineLength replaces for transcript layouts, where the two
        /// widths always sum to 404.
        /// </summary>
        private int m_pageLineCellWidth = 24;
        private int m_textCellWidth = 380;


        /// <summary>
        /// Condensed-layout counterparts; setFontsizeAndLineLength makes these two widths sum to
        /// 200.
        /// </summary>
        private int m_pageLineCellWidth_C = 18;
        private int m_textCellWidth_C = 182;
        private float m_UFontSize_C = 7.4F;
        private ceTe.BelleTor.Font m_UserFontName_C = ceTe.BelleTor.Font.Courier;
        private ceTe.BelleTor.Font m_UserBFontName_C = ceTe.BelleTor.Font.CourierBold;



        /// <summary>
        /// Starts at the MIN_HIGHLIGHT_LUMINANCE constant.
        /// </summary>
        private double m_dUserMinHighlightLightness = OCPDFReport.MIN_HIGHLIGHT_LUMINANCE;
        private bool m_bUserHighlightTranscriptText = false;

        string m_TranscriptName = "";

        private System.Drawing.Image img;
        private Graphics grp;

        // Transcript fields
        private string transcriptName = "";
        private string transcriptDate = "";
        /// <summary>
        /// Both totals feed the summary report.
        /// </summary>
        private int prLines = 0; // count for total no lines in a transcript - used for summary report
        private int prPageNo = 0; // count for total no pages in a transcript - used for summary report
        private int curTable = 0; // count for the transcript no.
        private int pageNo = 0;
        private int lineNo = 0;
        private int intLevel = 0;
        private string presentationName = "";
        private string presentationMediaId = "";
        private string presentationDate = "";
        private string presentationDeponent = "";
        private string seneDuration = "";
        private string seneBarcode = "";
        private string seneSource = "";
        private string seneHighlighter = "";
        private string seneDesignation = "";
        private string firstSeneDesignation = "";
        private string lastSeneDesignation = "";
        /// <summary>
        /// One string per slot for up to five highlight colors.
        /// </summary>
        private string[] hColor = new string[5];


        private string m_ImageUrl;

        private string linePage = "";
        private string lineNumber = "";
        private string lineText = "";
        private string linePrefix = "";
        private string lineLinks = "";

        /// <summary>
        /// The logo is loaded from the application folder when the instance is created and kept as
        /// Base64 text for Base64ToImage.
        /// </summary>
        private string base64String = Convert.ToBase64String(File.ReadAllBytes(System.IO.Path.Combine(COCHelper.GetApplicationFolder(), "oblaro_reports_logo.png")));

        private string m_reportType = "";
        private string m_reportFormat = "";
        private Table2 tblMain;
        private Table2 tblInner;
        private Table2 tblInner2;
        private Row2 rowM;

        private DataTable tblTranscriptList;
        private DataTable tblTranscriptLists;

        private bool isFirstPage = true;

        /// <summary>
        /// Get image from Base64 string
        /// </summary>
        private System.Drawing.Image Base64ToImage()
        {
            // Decodes the Base64 logo text back to bytes. Image.FromStream is called with
            // validateImageData set to true, so bytes that aren't a valid image make it throw.
            byte[] imageBytes = Convert.FromBase64String(base64String);
            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
            ms.Write(imageBytes, 0, imageBytes.Length);
            System.Drawing.Image image = System.Drawing.Image.FromStream(ms, true);
            return image;
        }

        //
        // Funtions to get/set XML file name
        //
        public string XMLFilename
        {
            set { m_xmlFileName = value; }
            get { return m_xmlFileName; }
        }

        //
        // Functions to get/set PDF file name
        //
        public string PDFFilename
        {
            set { m_pdfFileName = value; }
            get { return m_pdfFileName; }
        }

        //
        // Functions to get/set PDF type
        //
        public PDFType PdfType
        {
            set { m_pdfType = value; }
            get { return m_pdfType; }
        }

        //
        // Functions to get/set PDF border type
        //
        public PDFBorderStyle PdfBorderStyle
        {
            set { m_pdfBorderType = value; }
            get { return m_pdfBorderType; }
        }

        private string m_xmlFileName;
        private string m_pdfFileName;
        /// <summary>
        /// A new report defaults to the standard transcript layout with a portrait border.
        /// </summary>
        private PDFType m_pdfType = PDFType.TRANSCRIPT_STANDARD;
        private PDFBorderStyle m_pdfBorderType = PDFBorderStyle.PDF_PORTRAIT;
        private Page page;
        private string m_PresentationName;
        private string m_printColorKey;

        private string m_firstPageFull;
        private string m_linePerPage;
        private string m_maxLineLength;

        /// <summary>
        /// Placeholder sizes until setFontsizeAndLineLength assigns them for the chosen layout.
        /// </summary>
        float m_lineFontSize = .1F;
        float m_linrFontSize_C = .1F;

        /// <summary>
        /// Row heights for the standard and the condensed layout.
        /// </summary>
        float m_rowHeight = 10.8F;
        float m_rowHeight_C = 8.6F;

        /// <summary>
        /// Maximum line length, reset and recalculated on each call to setFontsizeAndLineLength.
        /// </summary>
        int maxLen = 40;

        private string m_UserFontSize;
        private string m_UserwordWrapEnabled;
        RgbColor rgbColorPR;
        Row2 rowScene;

        private int coverSheetPageIndex = 0;
        private int coverSheetPageYPos = 0;
        private int transcriptPageIndex = 0;

        private string coverTitle = "";
        private string coverID = "";

        private bool isFirstSheetCovered = false;
        private bool isFirstPageFull = false;

        private int coverPageCount = 0;

        private int noCoverSheet = 0;
        private int noPresentation = 0;




       

        /// <summary>
        /// Calculate the best font size and line length.
        /// The default line length is 40
        /// </summary>
        private void setFontsizeAndLineLength(PDFType pdfTyp)
        {
            // Reset on every call so that a value parsed for an earlier report doesn't carry over
            // when m_maxLineLength is empty.
            maxLen = 40;
            // A 60-character sample line: 36 letters and digits plus the first 24 letters again.
            string msg = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890" +
                         "ABCDEFGHIJKLMNOPQRSTUVWX";

            SizeF sizeM = SizeF.Empty;
            if (pdfTyp == PDFType.TRANSCRIPT_STANDARD || pdfTyp == PDFType.TRANSCRIPT_CONDENSED || pdfTyp== PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
            {
                if (m_maxLineLength != null && m_maxLineLength != string.Empty)
                {
                    try
                    {
                        // A non-numeric or out-of-range setting leaves maxLen at 40 through the
                        // catch below.
                        maxLen = Int32.Parse(m_maxLineLength.ToString());
                    }
                    catch
                    {
                        maxLen = 40;
                    }
                }

                if( maxLen < 40)
                    msg = msg.Substring(0, maxLen);
                else if (maxLen > 40 )
                {
                    do
                    {
                        msg = msg + "W"; // LL > 40 - blown transcript
                    } while (msg.Length <= maxLen);

                    msg = msg.Substring(0, maxLen);
                }


                // determine standard transcript font size
                if (pdfTyp == PDFType.TRANSCRIPT_STANDARD)
                {
                    m_lineFontSize = m_UFontSize;

                    // The page/line cell is sized to fit two digits. If "88" measures 9.3 points
                    // wide, the cell becomes 10 and the text cell 394.
                    using (System.Drawing.Font mFont = new System.Drawing.Font(m_UserFontName.Name , m_UFontSize)) sizeM = grp.MeasureString("88", mFont);   // Page No
                    m_pageLineCellWidth  = (int )Math.Ceiling( sizeM.Width);

                    // Keeps the page/line cell and the text cell together at a fixed total width
                    // of 404.
                    m_textCellWidth      = 404 - m_pageLineCellWidth;

                    return;
                }
                // determine condensed transcript font size
                else if (pdfTyp == PDFType.TRANSCRIPT_CONDENSED || pdfTyp == PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT)
                {
                    m_lineFontSize = m_UFontSize;

                    // The condensed layout also sets the standard-layout widths, so both sets of
                    // cells are valid after this call.
                    using (System.Drawing.Font mFont = new System.Drawing.Font(m_UserFontName.Name, m_UFontSize)) sizeM = grp.MeasureString("88", mFont);   // Page No
                    m_pageLineCellWidth = (int)Math.Ceiling(sizeM.Width);

                    m_textCellWidth = 404 - m_pageLineCellWidth;

                    if (m_linePerPage != null && m_linePerPage != string.Empty)
                    {
                        try
                        {
                            float test = float.Parse(m_linePerPage);
                            
                        }
                        catch
                        {
                        }
                    }
                    // The condensed font size is copied as it is, not measured.
                    m_linrFontSize_C = m_UFontSize_C;

                    // Condensed cells fit three digits. If "888" measures 12.1 points wide, the
                    // cell becomes 13 and the text cell 187.
                    using (System.Drawing.Font mFont = new System.Drawing.Font(m_UserFontName_C.Name, m_UFontSize_C)) sizeM = grp.MeasureString("888", mFont);   // Page No
                    m_pageLineCellWidth_C = (int)Math.Ceiling(sizeM.Width);

                    m_textCellWidth_C = 200 - m_pageLineCellWidth_C;

                    return;
                }
            }
            else if (pdfTyp == PDFType.PRESENTATION_RUN_STANDARD)
            {
                // For presentation runs, the transcript trimming above doesn't run, so getFontSize
                // receives the full 60-character sample. The line size uses the bold font with
                // 1000, and the comment size uses the regular font with 1250.
                m_lineFontSize = getFontSize(msg, m_UserBFontName.Name,  m_UFontSize, 1000); // Page

                m_linrFontSize_C = getFontSize(msg, m_UserFontName.Name,  m_UFontSize, 1250); // Comment
                return;
            }
            else if (pdfTyp == PDFType.PRESENTATION_RUN_SUMMARY)
            {
                // The summary sets only the line size and leaves m_linrFontSize_C at its earlier
                // value.
                m_lineFontSize = getFontSize(msg, m_UserFontName.Name, m_UFontSize, 1000);

                return;
            }
        }

    }
}
