/*
 * Reads report settings from an XML file into the report's fields and turns colour text into PDF
 * colours. getReportType drives the settings path: it loads the file, resets the line settings to
 * "0", and walks the tree once with reclusiveFormat for the report element's attributes and once
 * more with reclusiveLength for the transcript element's. It then picks PdfType from type and
 * format, derives the row heights and calls setFontsizeAndLineLength last. getCeteColor maps a
 * colour name or hex string to an RgbColor, using HexToColor on hex values, while
 * reclusiveSeneDesignation and getTranscriptNames walk a report tree and leave their results in
 * fields.
 */
using System;
using System.Xml.XPath;
using System.Xml;
using System.Drawing;
using Infragistics.Win;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;


namespace RENLAREL.OblaRo.Reports
{
    public partial class OCPDFReport
    {
		// Try to recover Cetei rgb colors from any atrribute value written
		//  as a currently suuported color string name.  If this fails, return
		//  white.
		private ceTe.BelleTor.RgbColor getCeteColor(string colorName)
        {
            // White is the answer whenever no branch below matches, empty text included. colorName
            // must not be null, since StartsWith is called on it first.
            ceTe.BelleTor.RgbColor returnColor = ceTe.BelleTor.RgbColor.White ;
            // Text starting with "#" or "0x" goes through ColorTranslator.FromHtml. A "#" hex
            // colour read this way carries no known name, so Name holds its ARGB value as eight
            // lowercase hex digits, starting "ff" when opaque, and the last branch below takes
            // these apart.
            if (colorName.StartsWith("#") || colorName.StartsWith("0x"))
            {
                System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(colorName);
                colorName = col.Name.ToString();
            }

            // Each branch lower-cases the text again and compares it to one name, so matching
            // ignores case but not spaces: "Alice Blue" matches nothing and ends as white.
            if (colorName.ToLower() == "aliceblue")
            {
                returnColor = RgbColor.AliceBlue;
            }
            else if (colorName.ToLower() == "antiquewhite")
            {
                returnColor = RgbColor.AntiqueWhite;
            }
            else if (colorName.ToLower() == "aqua")
            {
                returnColor = RgbColor.Aqua;
            }
            else if (colorName.ToLower() == "aquamarine")
            {
                returnColor = RgbColor.Aquamarine;
            }
            else if (colorName.ToLower() == "azure")
            {
                returnColor = RgbColor.Azure;
            }
            else if (colorName.ToLower() == "beige")
            {
                returnColor = RgbColor.Beige;
            }
            else if (colorName.ToLower() == "bisque")
            {
                returnColor = RgbColor.Bisque;
            }
            else if (colorName.ToLower() == "black")
            {
                returnColor = RgbColor.Black;
            }
            else if (colorName.ToLower() == "blanchedalmond")
            {
                returnColor = RgbColor.BlanchedAlmond;
            }
            else if (colorName.ToLower() == "blue")
            {
                returnColor = RgbColor.Blue;
            }
            else if (colorName.ToLower() == "blueviolet")
            {
                returnColor = RgbColor.BlueViolet;
            }
            else if (colorName.ToLower() == "brown")
            {
                returnColor = RgbColor.Brown;
            }
            else if (colorName.ToLower() == "burlywood")
            {
                returnColor = RgbColor.BurlyWood;
            }
            else if (colorName.ToLower() == "cadetblue")
            {
                returnColor = RgbColor.CadetBlue;
            }
            else if (colorName.ToLower() == "chartreuse")
            {
                returnColor = RgbColor.Chartreuse;
            }
            else if (colorName.ToLower() == "chocolate")
            {
                returnColor = RgbColor.Chocolate;
            }
            else if (colorName.ToLower() == "coral")
            {
                returnColor = RgbColor.Coral;
            }
            else if (colorName.ToLower() == "cornflowerblue")
            {
                returnColor = RgbColor.CornflowerBlue;
            }
            else if (colorName.ToLower() == "cornsilk")
            {
                returnColor = RgbColor.Cornsilk;
            }
            else if (colorName.ToLower() == "crimson")
            {
                returnColor = RgbColor.Crimson;
            }
            else if (colorName.ToLower() == "cyan")
            {
                returnColor = RgbColor.Cyan;
            }
            else if (colorName.ToLower() == "darkblue")
            {
                returnColor = RgbColor.DarkBlue;
            }
            else if (colorName.ToLower() == "darkcyan")
            {
                returnColor = RgbColor.DarkCyan;
            }
            else if (colorName.ToLower() == "darkgoldenrod")
            {
                returnColor = RgbColor.DarkGoldenRod;
            }
            else if (colorName.ToLower() == "darkgray")
            {
                returnColor = RgbColor.DarkGray;
            }
            else if (colorName.ToLower() == "darkgreen")
            {
                returnColor = RgbColor.DarkGreen;
            }
            else if (colorName.ToLower() == "darkkhaki")
            {
                returnColor = RgbColor.DarkKhaki;
            }
            else if (colorName.ToLower() == "darkmagenta")
            {
                returnColor = RgbColor.DarkMagenta;
            }
            else if (colorName.ToLower() == "darkolivegreen")
            {
                returnColor = RgbColor.DarkOliveGreen;
            }
            else if (colorName.ToLower() == "darkorange")
            {
                returnColor = RgbColor.DarkOrange;
            }
            else if (colorName.ToLower() == "darkorchid")
            {
                returnColor = RgbColor.DarkOrchid;
            }
            else if (colorName.ToLower() == "darkred")
            {
                returnColor = RgbColor.DarkRed;
            }
            else if (colorName.ToLower() == "darksalmon")
            {
                returnColor = RgbColor.DarkSalmon;
            }
            else if (colorName.ToLower() == "darkseagreen")
            {
                returnColor = RgbColor.DarkSeaGreen;
            }
            else if (colorName.ToLower() == "darkslateblue")
            {
                returnColor = RgbColor.DarkSlateBlue;
            }
            else if (colorName.ToLower() == "darkslategray")
            {
                returnColor = RgbColor.DarkSlateGray;
            }
            else if (colorName.ToLower() == "darkturquoise")
            {
                returnColor = RgbColor.DarkTurquoise;
            }
            else if (colorName.ToLower() == "darkviolet")
            {
                returnColor = RgbColor.DarkViolet;
            }
            else if (colorName.ToLower() == "deeppink")
            {
                returnColor = RgbColor.DeepPink;
            }
            else if (colorName.ToLower() == "deepskyblue")
            {
                returnColor = RgbColor.DeepSkyBlue;
            }
            else if (colorName.ToLower() == "dimgray")
            {
                returnColor = RgbColor.DimGray;
            }
            else if (colorName.ToLower() == "dodgerblue")
            {
                returnColor = RgbColor.DodgerBlue;
            }
            else if (colorName.ToLower() == "feldspar")
            {
                returnColor = RgbColor.Feldspar;
            }
            else if (colorName.ToLower() == "firebrick")
            {
                returnColor = RgbColor.FireBrick;
            }
            else if (colorName.ToLower() == "floralwhite")
            {
                returnColor = RgbColor.FloralWhite;
            }
            else if (colorName.ToLower() == "forestgreen")
            {
                returnColor = RgbColor.ForestGreen;
            }
            else if (colorName.ToLower() == "fuchsia")
            {
                returnColor = RgbColor.Fuchsia;
            }
            else if (colorName.ToLower() == "gainsboro")
            {
                returnColor = RgbColor.Gainsboro;
            }
            else if (colorName.ToLower() == "ghostwhite")
            {
                returnColor = RgbColor.GhostWhite;
            }
            else if (colorName.ToLower() == "gold")
            {
                returnColor = RgbColor.Gold;
            }
            else if (colorName.ToLower() == "goldenrod")
            {
                returnColor = RgbColor.GoldenRod;
            }
            else if (colorName.ToLower() == "gray")
            {
                returnColor = RgbColor.Gray;
            }
            else if (colorName.ToLower() == "green")
            {
                returnColor = RgbColor.Green;
            }
            else if (colorName.ToLower() == "greenyellow")
            {
                returnColor = RgbColor.GreenYellow;
            }
            else if (colorName.ToLower() == "honeydew")
            {
                returnColor = RgbColor.HoneyDew;
            }
            else if (colorName.ToLower() == "hotpink")
            {
                returnColor = RgbColor.HotPink;
            }
            else if (colorName.ToLower() == "indianred")
            {
                returnColor = RgbColor.IndianRed;
            }
            else if (colorName.ToLower() == "indigo")
            {
                returnColor = RgbColor.Indigo;
            }
            else if (colorName.ToLower() == "ivory")
            {
                returnColor = RgbColor.Ivory;
            }
            else if (colorName.ToLower() == "khaki")
            {
                returnColor = RgbColor.Khaki;
            }
            else if (colorName.ToLower() == "lavender")
            {
                returnColor = RgbColor.Lavender;
            }
            else if (colorName.ToLower() == "lavenderblush")
            {
                returnColor = RgbColor.LavenderBlush;
            }
            else if (colorName.ToLower() == "lawngreen")
            {
                returnColor = RgbColor.LawnGreen;
            }
            else if (colorName.ToLower() == "lemonchiffon")
            {
                returnColor = RgbColor.LemonChiffon;
            }
            else if (colorName.ToLower() == "lightblue")
            {
                returnColor = RgbColor.LightBlue;
            }
            else if (colorName.ToLower() == "lightcoral")
            {
                returnColor = RgbColor.LightCoral;
            }
            else if (colorName.ToLower() == "lightcyan")
            {
                returnColor = RgbColor.LightCyan;
            }
            else if (colorName.ToLower() == "lightgoldenrodyellow")
            {
                returnColor = RgbColor.LightGoldenRodYellow;
            }
            else if (colorName.ToLower() == "lightgreen")
            {
                returnColor = RgbColor.LightGreen;
            }
            else if (colorName.ToLower() == "lightgrey")
            {
                returnColor = RgbColor.LightGrey;
            }
            else if (colorName.ToLower() == "lightpink")
            {
                returnColor = RgbColor.LightPink;
            }
            else if (colorName.ToLower() == "lightsalmon")
            {
                returnColor = RgbColor.LightSalmon;
            }
            else if (colorName.ToLower() == "lightseagreen")
            {
                returnColor = RgbColor.LightSeaGreen;
            }
            else if (colorName.ToLower() == "lightskyblue")
            {
                returnColor = RgbColor.LightSkyBlue;
            }
            else if (colorName.ToLower() == "lightslateblue")
            {
                returnColor = RgbColor.LightSlateBlue;
            }
            else if (colorName.ToLower() == "lightslategray")
            {
                returnColor = RgbColor.LightSlateGray;
            }
            else if (colorName.ToLower() == "lightsteelblue")
            {
                returnColor = RgbColor.LightSteelBlue;
            }
            else if (colorName.ToLower() == "lightyellow")
            {
                returnColor = RgbColor.LightYellow;
            }
            else if (colorName.ToLower() == "lime")
            {
                returnColor = RgbColor.Lime;
            }
            else if (colorName.ToLower() == "limegreen")
            {
                returnColor = RgbColor.LimeGreen;
            }
            else if (colorName.ToLower() == "linen")
            {
                returnColor = RgbColor.Linen;
            }
            else if (colorName.ToLower() == "magenta")
            {
                returnColor = RgbColor.Magenta;
            }
            else if (colorName.ToLower() == "maroon")
            {
                returnColor = RgbColor.Maroon;
            }
            else if (colorName.ToLower() == "mediumaquamarine")
            {
                returnColor = RgbColor.MediumAquaMarine;
            }
            else if (colorName.ToLower() == "mediumblue")
            {
                returnColor = RgbColor.MediumBlue;
            }
            else if (colorName.ToLower() == "mediumorchid")
            {
                returnColor = RgbColor.MediumOrchid;
            }
            else if (colorName.ToLower() == "mediumpurple")
            {
                returnColor = RgbColor.MediumPurple;
            }
            else if (colorName.ToLower() == "mediumseagreen")
            {
                returnColor = RgbColor.MediumSeaGreen;
            }
            else if (colorName.ToLower() == "mediumslateblue")
            {
                returnColor = RgbColor.MediumSlateBlue;
            }
            else if (colorName.ToLower() == "mediumspringgreen")
            {
                returnColor = RgbColor.MediumSpringGreen;
            }
            else if (colorName.ToLower() == "mediumturquoise")
            {
                returnColor = RgbColor.MediumTurquoise;
            }
            else if (colorName.ToLower() == "mediumvioletred")
            {
                returnColor = RgbColor.MediumVioletRed;
            }
            else if (colorName.ToLower() == "midnightblue")
            {
                returnColor = RgbColor.MidnightBlue;
            }
            else if (colorName.ToLower() == "mintcream")
            {
                returnColor = RgbColor.MintCream;
            }
            else if (colorName.ToLower() == "mistyrose")
            {
                returnColor = RgbColor.MistyRose;
            }
            else if (colorName.ToLower() == "moccasin")
            {
                returnColor = RgbColor.Moccasin;
            }
            else if (colorName.ToLower() == "navajowhite")
            {
                returnColor = RgbColor.NavajoWhite;
            }
            else if (colorName.ToLower() == "navy")
            {
                returnColor = RgbColor.Navy;
            }
            else if (colorName.ToLower() == "oldlace")
            {
                returnColor = RgbColor.OldLace;
            }
            else if (colorName.ToLower() == "olive")
            {
                returnColor = RgbColor.Olive;
            }
            else if (colorName.ToLower() == "olivedrab")
            {
                returnColor = RgbColor.OliveDrab;
            }
            else if (colorName.ToLower() == "orange")
            {
                returnColor = RgbColor.Orange;
            }
            else if (colorName.ToLower() == "orangered")
            {
                returnColor = RgbColor.OrangeRed;
            }
            else if (colorName.ToLower() == "orchid")
            {
                returnColor = RgbColor.Orchid;
            }
            else if (colorName.ToLower() == "palegoldenrod")
            {
                returnColor = RgbColor.PaleGoldenRod;
            }
            else if (colorName.ToLower() == "palegreen")
            {
                returnColor = RgbColor.PaleGreen;
            }
            else if (colorName.ToLower() == "paleturquoise")
            {
                returnColor = RgbColor.PaleTurquoise;
            }
            else if (colorName.ToLower() == "palevioletred")
            {
                returnColor = RgbColor.PaleVioletRed;
            }
            else if (colorName.ToLower() == "papayawhip")
            {
                returnColor = RgbColor.PapayaWhip;
            }
            else if (colorName.ToLower() == "peachpuff")
            {
                returnColor = RgbColor.PeachPuff;
            }
            else if (colorName.ToLower() == "peru")
            {
                returnColor = RgbColor.Peru;
            }
            else if (colorName.ToLower() == "pink")
            {
                returnColor = RgbColor.Pink;
            }
            else if (colorName.ToLower() == "plum")
            {
                returnColor = RgbColor.Plum;
            }
            else if (colorName.ToLower() == "powderblue")
            {
                returnColor = RgbColor.PowderBlue;
            }
            else if (colorName.ToLower() == "purple")
            {
                returnColor = RgbColor.Purple;
            }
            else if (colorName.ToLower() == "red")
            {
                returnColor = RgbColor.Red;
            }
            else if (colorName.ToLower() == "rosybrown")
            {
                returnColor = RgbColor.RosyBrown;
            }
            else if (colorName.ToLower() == "royalblue")
            {
                returnColor = RgbColor.RoyalBlue;
            }
            else if (colorName.ToLower() == "saddlebrown")
            {
                returnColor = RgbColor.SaddleBrown;
            }
            else if (colorName.ToLower() == "salmon")
            {
                returnColor = RgbColor.Salmon;
            }
            else if (colorName.ToLower() == "sandybrown")
            {
                returnColor = RgbColor.SandyBrown;
            }
            else if (colorName.ToLower() == "seagreen")
            {
                returnColor = RgbColor.SeaGreen;
            }
            else if (colorName.ToLower() == "seashell")
            {
                returnColor = RgbColor.SeaShell;
            }
            else if (colorName.ToLower() == "sienna")
            {
                returnColor = RgbColor.Sienna;
            }
            else if (colorName.ToLower() == "silver")
            {
                returnColor = RgbColor.Silver;
            }
            else if (colorName.ToLower() == "skyblue")
            {
                returnColor = RgbColor.SkyBlue;
            }
            else if (colorName.ToLower() == "slateblue")
            {
                returnColor = RgbColor.SlateBlue;
            }
            else if (colorName.ToLower() == "slategray")
            {
                returnColor = RgbColor.SlateGray;
            }
            else if (colorName.ToLower() == "snow")
            {
                returnColor = RgbColor.Snow;
            }
            else if (colorName.ToLower() == "springgreen")
            {
                returnColor = RgbColor.SpringGreen;
            }
            else if (colorName.ToLower() == "steelblue")
            {
                returnColor = RgbColor.SteelBlue;
            }
            else if (colorName.ToLower() == "tan")
            {
                returnColor = RgbColor.Tan;
            }
            else if (colorName.ToLower() == "teal")
            {
                returnColor = RgbColor.Teal;
            }
            else if (colorName.ToLower() == "thistle")
            {
                returnColor = RgbColor.Thistle;
            }
            else if (colorName.ToLower() == "tomato")
            {
                returnColor = RgbColor.Tomato;
            }
            else if (colorName.ToLower() == "turquoise")
            {
                returnColor = RgbColor.Turquoise;
            }
            else if (colorName.ToLower() == "violet")
            {
                returnColor = RgbColor.Violet;
            }
            else if (colorName.ToLower() == "violetred")
            {
                returnColor = RgbColor.VioletRed;
            }
            else if (colorName.ToLower() == "wheat")
            {
                returnColor = RgbColor.Wheat;
            }
            else if (colorName.ToLower() == "white")
            {
                returnColor = RgbColor.White;
            }
            else if (colorName.ToLower() == "whitesmoke")
            {
                returnColor = RgbColor.WhiteSmoke;
            }
            else if (colorName.ToLower() == "yellow")
            {
                returnColor = RgbColor.Yellow;
            }
            else if (colorName.ToLower() == "yellowgreen")
            {
                returnColor = RgbColor.YellowGreen;
            }
            else if(colorName.ToLower().StartsWith("ff"))
            {
                // Worked example: "#0033CC" becomes Name "ff0033cc". Substring(2) gives "0033cc",
                // HexToColor yields r=0, g=51, b=204, whose Name is again "ff0033cc", and the
                // three byte pairs after "ff" build RgbColor(0, 51, 204). A remainder of any
                // length other than 6 or 3, such as "ff12", gives black through HexToColor and so
                // RgbColor(0, 0, 0).
                string sCol = HexToColor(colorName.Substring(2)).Name;
                returnColor = new RgbColor(Byte.Parse(sCol.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier), Byte.Parse(sCol.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier), Byte.Parse(sCol.Substring(6, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            return returnColor;
        }
        /// <summary>
        /// Strips every "#", then reads six digits as RR GG BB, or three as R G B with each digit
        /// doubled, so "#03F" gives (0, 51, 255). A non-hex digit makes int.Parse throw
        /// FormatException, and alpha is always 255.
        /// </summary>
        public static System.Drawing.Color HexToColor(string hexColor)
        {

            //remove the # at the front
            if (hexColor.IndexOf('#') != -1)
                hexColor = hexColor.Replace("#", "");

            // Starting at 0 means a length other than 6 or 3 yields black.
            int r = 0, g = 0, b = 0;

            if (hexColor.Length == 6)
            {

                //fill in the code if full 6 digit hex
                r = int.Parse(hexColor.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                g = int.Parse(hexColor.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                b = int.Parse(hexColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);

            }
            else if (hexColor.Length == 3)
            {

                //shorthand #03F - must convert

                r = int.Parse(hexColor[0].ToString() + hexColor[0].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                g = int.Parse(hexColor[1].ToString() + hexColor[1].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                b = int.Parse(hexColor[2].ToString() + hexColor[2].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);

            }

            return System.Drawing.Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Checks only the length, with or without a leading "#": "#abc" and "zzz" both pass, while
        /// "#abcd" fails. The digits are not looked at, so HexToColor can still throw on text that
        /// passes here.
        /// </summary>
        public static bool IsValidHex(string hexColor)
        {

            if (hexColor.StartsWith("#"))
            {
                if (hexColor.Length == 7 || hexColor.Length == 4)
                {
                    return true;
                }
            }
            else
            {
                if (hexColor.Length == 6 || hexColor.Length == 3)
                {
                    return true;
                }
            }
            return false;
        }
        #region XML funtion
        /// <summary>
        /// Order matters here. reclusiveLength only takes a value while its field still reads "0",
        /// so both fields are reset before it runs. setFontsizeAndLineLength comes last so that it
        /// sees the PdfType chosen below.
        /// </summary>
        private void getReportType(string xmlFileName)
        {
            XmlTextReader textReader = new XmlTextReader(xmlFileName);
            textReader.WhitespaceHandling = WhitespaceHandling.None;
            // With no resolver set, the reader fetches no external resource, such as a DTD, named
            // in the file.
            textReader.XmlResolver = null;
            XmlDocument docs = new XmlDocument();
            // The finally closes the reader even when Load throws on malformed XML; the exception
            // still reaches the caller.
            try
            {
                docs.Load(textReader);
            }
            finally
            {
                textReader.Close();
            }
            // Both walks start at the root element, so nodes outside it, such as comments before
            // it, are never visited.
            XmlNode doc = docs.DocumentElement;

			// "0" is the marker reclusiveLength treats as not yet found. A file with no transcript
			// element keeps "0", which later parses to 0 and falls back to 25 lines per page.
			m_linePerPage ="0";
            m_maxLineLength="0";
            reclusiveFormat(doc);

			// A second reader and document are used for the transcript walk; the tree from the
			// first load is not reused.
			XmlTextReader textReader2 = new XmlTextReader(xmlFileName);
            textReader2.WhitespaceHandling = WhitespaceHandling.None;
            textReader2.XmlResolver = null;
            XmlDocument docs2 = new XmlDocument();
            docs2.Load(textReader2);
            textReader2.Close();
            XmlNode doc2 = docs2.DocumentElement;
            reclusiveLength(doc2);

            // create report type and format
            if (m_reportType.ToLower() == "transcript")
            {
                // Type and format are compared lower-cased. A type other than transcript or
                // presentation_run, or a format not listed for it, leaves PdfType as it was before
                // the call.
                if (m_reportFormat.ToLower() == "standard")
                {
                    PdfType = PDFType.TRANSCRIPT_STANDARD;
                }
                else if (m_reportFormat.ToLower() == "condensed")
                {
                    PdfType = PDFType.TRANSCRIPT_CONDENSED;
                }
                else if ((m_reportFormat.ToLower() == "condensedproperlayout") ||
                         (m_reportFormat.ToLower() == "condensed proper layout") ||
                         (m_reportFormat.ToLower() == "condensed_proper_layout"))
                {
                    // Three spellings of the proper-layout format are accepted: run together, with
                    // spaces, or with underscores.
                    PdfType = PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT;
                }
            }

			//PRESENTATION_RUN supports both standard and summary formats
			else if (m_reportType.ToLower() == "presentation_run")
			{
				if (m_reportFormat.ToLower() == "standard")
				{
					PdfType = OCPDFReport.PDFType.PRESENTATION_RUN_STANDARD;
				}
				else if (m_reportFormat.ToLower() == "summary")
				{
					PdfType = OCPDFReport.PDFType.PRESENTATION_RUN_SUMMARY;
				}
			}


			// Only an empty linesperpage attribute skips this block, which leaves both row heights
			// as they were.
			if (m_linePerPage != null && m_linePerPage != string.Empty)
            {
				float iLlinePerPage = 25;
				try
				{
					// Parsed with the current culture. Unreadable text, zero and negative values
					// all become 25.
					iLlinePerPage = float.Parse(m_linePerPage);
				}
				catch
				{
					iLlinePerPage = 25;
				}
                if (iLlinePerPage <= 0)
                {
                    iLlinePerPage = 25;
                }

				// Row height spreads 650 units over the lines, rounded to one decimal, minus 2: 25
				// lines give 26.0 - 2 = 24, and 30 lines give 21.7 - 2 = 19.7.
				m_rowHeight = (float)Math.Round((decimal)(650 / iLlinePerPage), 1) - 2;
				// The condensed row height drops by one for each line above 25: 25 lines give
				// 11.5, and 30 give 6.5.
				m_rowHeight_C = 11.5f - ((float)iLlinePerPage - 25);
			}
            // Also called when no type matched, with PdfType as it then stands.
            setFontsizeAndLineLength(PdfType);
        }
        /// <summary>
        /// Depth-first walk over element nodes only. Every element named report, in any case, sets
        /// fields from its attributes, so a later report element overwrites what an earlier one
        /// set, while attributes it lacks keep their earlier values.
        /// </summary>
        private void reclusiveFormat(XmlNode xnod)
        {
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlNamedNodeMap nnm = xnod.Attributes;
                if (xnod.Name.ToLower() == "report")
                {
					// Attribute names are compared lower-cased; attributes not listed here are
					// ignored.
					foreach (XmlNode attr in nnm)
					{
						if (attr.Name.ToLower() == "type")
						{
							// type and format are kept as written; getReportType compares them
							// lower-cased afterwards.
							m_reportType = attr.Value;
						}
						else if (attr.Name.ToLower() == "format")
						{
							m_reportFormat = attr.Value;
						}
						else if (attr.Name.ToLower() == "imageurl")
						{
							// imageurl, printcolorkey and firstpagefull are kept as the attribute
							// text, with no check of their content.
							m_ImageUrl = attr.Value;
						}
						else if (attr.Name.ToLower() == "printcolorkey")
						{
							m_printColorKey = attr.Value;
						}
						else if (attr.Name.ToLower() == "firstpagefull")
						{
							m_firstPageFull = attr.Value;
						}
						else if (attr.Name.ToLower() == "fontname")
						{
							// Courier, Helvetica and the Times names map to the library's own
							// fonts, and any other name loads a system font of that family. The
							// size 12 is used only to build the System.Drawing.Font.
							string fontname = attr.Value;
							if (fontname.ToLower() == "courier")
							{
								// Each branch sets the regular and bold fields together, so the
								// two always come from the same choice.
								m_UserFontName = ceTe.BelleTor.Font.Courier;
								m_UserBFontName = ceTe.BelleTor.Font.CourierBold;
							}
							else if (fontname.ToLower() == "helvetica")
							{
								m_UserFontName = ceTe.BelleTor.Font.Helvetica;
								m_UserBFontName = ceTe.BelleTor.Font.HelveticaBold;
							}
							else if (fontname.ToLower() == "timesroman" || fontname.ToLower() == "times new roman" || fontname.ToLower() == "times" || fontname.ToLower() == "roman")
							{
								m_UserFontName = ceTe.BelleTor.Font.TimesRoman;
								m_UserBFontName = ceTe.BelleTor.Font.TimesBold;
							}
							else if (fontname.ToLower() == "ms sans serif" || fontname.ToLower() == "microsoft sans serif" || fontname.ToLower() == "sans serif")
							{
								// The sans serif names go through FontFamily.GenericSansSerif, so
								// the font loaded is whatever family that resolves to on the
								// machine.
								m_UserFontName = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 12, FontStyle.Regular));
								m_UserBFontName = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 12, FontStyle.Bold));
							}
							else
							{
								// System.Drawing.Font substitutes a default family for a name that
								// is not installed, so an unknown fontname still loads a font.
								m_UserFontName = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(fontname, 12, FontStyle.Regular));
								m_UserBFontName = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(fontname, 12, FontStyle.Bold));
							}
						}
						else if (attr.Name.ToLower() == "fontsize")
						{
							m_UserFontSize = attr.Value;
							try
							{
								// An empty value gives 12, and text float.Parse rejects is caught
								// and also gives 12. m_UserFontSize keeps the raw text either way.
								m_UFontSize = float.Parse(m_UserFontSize == null || m_UserFontSize == string.Empty ? "12" : m_UserFontSize);
							}
							catch
							{
								m_UFontSize = 12;
							}
						}
						else if (attr.Name.ToLower() == "wordwrapenabled")
						{
							m_UserwordWrapEnabled = attr.Value;
						}
						else if (attr.Name.ToLower() == "condensedfontname")
						{
							// Same mapping as fontname, written into the condensed pair of fields.
							string condensedfontname = attr.Value;
							if (condensedfontname.ToLower() == "courier")
							{
								m_UserFontName_C = ceTe.BelleTor.Font.Courier;
								m_UserBFontName_C = ceTe.BelleTor.Font.CourierBold;
							}
							else if (condensedfontname.ToLower() == "helvetica")
							{
								m_UserFontName_C = ceTe.BelleTor.Font.Helvetica;
								m_UserBFontName_C = ceTe.BelleTor.Font.HelveticaBold;
							}
							else if (condensedfontname.ToLower() == "timesroman" || condensedfontname.ToLower() == "times new roman" || condensedfontname.ToLower() == "times" || condensedfontname.ToLower() == "roman")
							{
								m_UserFontName_C = ceTe.BelleTor.Font.TimesRoman;
								m_UserBFontName_C = ceTe.BelleTor.Font.TimesBold;
							}
							else if (condensedfontname.ToLower() == "ms sans serif" || condensedfontname.ToLower() == "microsoft sans serif" || condensedfontname.ToLower() == "sans serif")
							{
								m_UserFontName_C = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 12, FontStyle.Regular));
								m_UserBFontName_C = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 12, FontStyle.Bold));
							}
							else
							{
								m_UserFontName_C = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(condensedfontname, 12, FontStyle.Regular));
								m_UserBFontName_C = ceTe.BelleTor.Font.LoadSystemFont(new System.Drawing.Font(condensedfontname, 12, FontStyle.Bold));
							}
						}
						else if (attr.Name.ToLower() == "condensedfontsize")
						{
							string condensedfontsize = attr.Value;
							try
							{
								// The condensed size defaults to 6, both for an empty value and
								// for text float.Parse rejects.
								m_UFontSize_C = float.Parse(condensedfontsize == null || condensedfontsize == string.Empty ? "6" : condensedfontsize);
							}
							catch
							{
								m_UFontSize_C = 6;
							}
						}
						else if (attr.Name.ToLower() == "minhighlightlightness")
						{
							double minHighlightLightness = 0d;
							// Parsed with the current culture. Unreadable text leaves
							// m_dUserMinHighlightLightness as it was rather than resetting it.
							if (double.TryParse(attr.Value, out minHighlightLightness))
							{
								this.m_dUserMinHighlightLightness = minHighlightLightness;
							}
						}
						else if (attr.Name.ToLower() == "highlighttranscripttext")
						{
							// True only for "yes" in any case; "true", "1" or "" all give false.
							this.m_bUserHighlightTranscriptText = attr.Value != null && attr.Value.ToLower() == "yes";
						}
					}
                }

				// Children are walked beneath a report element too, so nested report elements are
				// also reached.
				if (xnod.HasChildNodes)
				{
					for (XmlNode child = xnod.FirstChild; child != null; child = child.NextSibling)
					{
						reclusiveFormat(child);
					}
				}
			}
        }



        /// <summary>
        /// Walks elements as reclusiveFormat does but reads only transcript elements. Each field is
        /// taken only while it still reads "0", so the first transcript element in document order
        /// supplies linesperpage and maxlinelength, unless it gave "0" itself, in which case a
        /// later one may.
        /// </summary>
        private void reclusiveLength(XmlNode xnod)
        {
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlNamedNodeMap nnm = xnod.Attributes;
                if (xnod.Name.ToLower() == "transcript")
                {

                    foreach (XmlNode attr in nnm)
                    {
                        if (attr.Name.ToLower() == "linesperpage")
                        {
							if (m_linePerPage == "0")
                            {
                                m_linePerPage = attr.Value;
                            }
                        }
                        else if (attr.Name.ToLower() == "maxlinelength")
                        {
							if (m_maxLineLength == "0")
							{
                                m_maxLineLength = attr.Value;
                            }
                        }
                    }
                }

                if (xnod.HasChildNodes)
                {
                    for (XmlNode child = xnod.FirstChild; child != null; child = child.NextSibling)
                    {
                        reclusiveLength(child);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the first and last page:number pairs of line elements into firstSeneDesignation
        /// and lastSeneDesignation, and joins them into seneDesignation as "first-last".
        /// firstSeneDesignation is only set while it is null or empty, so a value left from an
        /// earlier walk stays the start of the range.
        /// </summary>
        private void reclusiveSeneDesignation(XmlNode xnod)
        {
            if (xnod.NodeType == XmlNodeType.Element)
            {
                XmlNamedNodeMap nnm = xnod.Attributes;
                if (xnod.Name.ToLower() == "line")
                {
                    string page = null;
                    string number = null;
                    foreach (XmlNode attr in nnm)
                    {
                        if (attr.Name.ToLower() == "page")
                        {
                            // page and number are kept as text, so "3" and "03" form different
                            // pairs.
                            page = attr.Value;
                        }
                        else if (attr.Name.ToLower() == "number")
                        {
                            number = attr.Value;
                        }
                        // This check runs after every attribute, not once per line, so a pair is
                        // recorded as soon as both page and number have been seen. Example: for a
                        // line with page="3", number="5" and then text, the number attribute sets
                        // the first pair to "3:5" if none was set, and the text attribute after it
                        // sets the last pair to "3:5" as well.
                        if (firstSeneDesignation == null || firstSeneDesignation == string.Empty)
                        {

                            if (page != null && number != null)
                            {
                                firstSeneDesignation = page + ":" + number;
                            }
                        }
                        else
                        {
                            if (page != null && number != null)
                            {
                                lastSeneDesignation = page + ":" + number;
                            }

                        }
                    }
                    // Children of a line element are walked too, so nested line elements can
                    // extend the range.
                    if (xnod.HasChildNodes)
                    {
                        XmlNode child = xnod.FirstChild;
                        while (child != null)
                        {
                            reclusiveSeneDesignation(child);
                            child = child.NextSibling;
                        }
                    }
                }
                else
                {
                    if (xnod.HasChildNodes)
                    {
                        XmlNode child = xnod.FirstChild;
                        while (child != null)
                        {
                            reclusiveSeneDesignation(child);
                            child = child.NextSibling;
                        }
                    }
                    // Runs on the way back out of every element that is not a line, so each
                    // enclosing element rewrites seneDesignation, and the value left comes from
                    // the outermost one, covering the whole walk. When there is no first pair, or
                    // a first but no last, seneDesignation keeps its earlier value.
                    if (firstSeneDesignation != null && firstSeneDesignation != string.Empty && lastSeneDesignation != null && lastSeneDesignation != string.Empty)
                    {
                        seneDesignation = firstSeneDesignation + "-" + lastSeneDesignation;
                    }
                }
            }
        }


        /// <summary>
        /// Loads the file as getReportType does, closing the reader in a finally, and returns
        /// m_TranscriptName as reclusiveTranscriptNames leaves it. Nothing here clears the field
        /// first, so whatever the walk does not set is returned unchanged.
        /// </summary>
        private string getTranscriptNames(string xmlFileName)
        {
            XmlTextReader textReader = new XmlTextReader(xmlFileName);
            textReader.WhitespaceHandling = WhitespaceHandling.None;
            textReader.XmlResolver = null;
            XmlDocument docs = new XmlDocument();
            try
            {
                docs.Load(textReader);
            }
            finally
            {
                textReader.Close();
            }
            XmlNode doc = docs.DocumentElement;

            reclusiveTranscriptNames(doc);

			return m_TranscriptName;
        }

		#endregion
	}
}
