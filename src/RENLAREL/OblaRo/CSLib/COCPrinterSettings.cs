/*
 * Holds a print job's options (copies, duplex, collation, treatment and page filters, template,
 * printer, font sizes, barcode font) and an ordered list of text fields, and moves them to and
 * from a grouped XML settings store. Load and Save both first select the "OblaRoPrinter" group,
 * and they do nothing if that selection fails. Load reads each option using the current value as
 * its default, then rebuilds the field list by probing the keys TF1, TF2 and so on until one
 * cannot be read. Save writes every option and then writes each field under TF1, TF2 and so on, in
 * list order, so a save followed by a load keeps the order. The stored Fields number is read and
 * written as a plain value and does not control how many fields are loaded or saved.
 */
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib {
    public class COCPrinterSettings {
        private const string OCXML_GROUP_NAME = "OblaRoPrinter";
        private const string OCXML_KEY_PRINTER = "Printer";
        private const string OCXML_KEY_TEMPLATE = "Template";
        private const string OCXML_KEY_COPIES = "Copies";
        private const string OCXML_KEY_COLLATE = "Collate";
        private const string OCXML_KEY_DOUBLE_SIDED = "DoubleSided";
        private const string OCXML_KEY_ROTATE_LANDSCAPE = "RotateLandscape";
        private const string OCXML_KEY_SUB_NOTEBOOKS = "SubNotebooks";
        private const string OCXML_KEY_SLIP_SHEET = "SlipSheets";
        private const string OCXML_KEY_IGNORE_L3_ID = "IgnoreL3ID";
        private const string OCXML_KEY_ONLY_FIRST_PAGE = "OnlyFirstPage";
        private const string OCXML_KEY_ONLY_TREATMENTS = "OnlyTreatments";
        private const string OCXML_KEY_ALSO_TREATMENTS = "AlsoTreatments";
        private const string OCXML_KEY_FONT_SIZE_LARGE = "FontSizeLarge";
        private const string OCXML_KEY_FONT_SIZE_MEDIUM = "FontSizeMedium";
        private const string OCXML_KEY_FONT_SIZE_SMALL = "FontSizeSmall";
        private const string OCXML_KEY_FONT_SIZE_TINY = "FontSizeTiny";
        private const string OCXML_KEY_BARCODE_FONT_NAME = "BarcodeFontName";
        private const string OCXML_FIELDS_KEY = "Fields";
        private const string OCXML_FIELD_ATTRIBUTE_ID = "id";
        private const string OCXML_FIELD_ATTRIBUTE_NAME = "name";
        private const string OCXML_FIELD_ATTRIBUTE_TEXT = "text";
        private const string OCXML_FIELD_ATTRIBUTE_PRINT = "print";
        private const string OCXML_FIELD_ATTRIBUTE_FONT_SIZE = "fontSize";

        private bool m_bAlsoTreatments;
        private bool m_bOnlyFirstPage;
        private bool m_bOnlyTreatments;
        private bool m_bIgnoreL3Id;
        /// <summary>
        /// Stored under "Fields" and returned by the Fields property, but unrelated to the number
        /// of entries in m_aTextFields, which Load finds by probing keys.
        /// </summary>
        private int m_iFields;
        private bool m_bDoubleSided;
        private bool m_bSlipSheets;
        private COCPrinterFields m_aTextFields = new COCPrinterFields();
        /// <summary>
        /// These initial values stay in effect when the group or a key is missing, because Load
        /// passes each current value as the read's default.
        /// </summary>
        private int m_iCopies = 1;
        private bool m_bCollate = true;
        private bool m_bSubNotebooks = true;
        private string m_strTemplate = "";
        private string m_strPrinter = "";
        private bool m_bRotateLandscape = true;
        private string m_strBarcodeFontName = "Free 3 of 9";
        private int m_iFontSizeLarge = 22;
        private int m_iFontSizeMedium = 18;
        private int m_iFontSizeSmall = 14;
        private int m_iFontSizeTiny = 10;

        public COCPrinterSettings() {
        }

        /// <summary>
        /// On a fresh instance, missing keys keep the initial values above; on a reused instance
        /// they keep whatever an earlier Load or setter left.
        /// </summary>
        public void Load(COCXmlSettings xmlSettings) {
            int iField = 1;
            COCPrinterField printField = null;
            bool bMore = true;

            // When the group cannot be selected, every option and the text field list stay exactly
            // as they were.
            if (!xmlSettings.SetGroup(OCXML_GROUP_NAME)) {
                return;
            }

            m_iCopies = xmlSettings.ReadInteger(OCXML_KEY_COPIES, m_iCopies);
            m_bDoubleSided = xmlSettings.ReadBool(OCXML_KEY_DOUBLE_SIDED, m_bDoubleSided);
            m_bCollate = xmlSettings.ReadBool(OCXML_KEY_COLLATE, m_bCollate);
            m_bAlsoTreatments = xmlSettings.ReadBool(OCXML_KEY_ALSO_TREATMENTS, m_bAlsoTreatments);
            m_bOnlyTreatments = xmlSettings.ReadBool(OCXML_KEY_ONLY_TREATMENTS, m_bOnlyTreatments);
            m_bOnlyFirstPage = xmlSettings.ReadBool(OCXML_KEY_ONLY_FIRST_PAGE, m_bOnlyFirstPage);
            m_bIgnoreL3Id = xmlSettings.ReadBool(OCXML_KEY_IGNORE_L3_ID, m_bIgnoreL3Id);
            m_bSubNotebooks = xmlSettings.ReadBool(OCXML_KEY_SUB_NOTEBOOKS, m_bSubNotebooks);
            m_bSlipSheets = xmlSettings.ReadBool(OCXML_KEY_SLIP_SHEET, m_bSlipSheets);
            m_bRotateLandscape = xmlSettings.ReadBool(OCXML_KEY_ROTATE_LANDSCAPE, m_bRotateLandscape);
            m_strTemplate = xmlSettings.Read(OCXML_KEY_TEMPLATE, (object)m_strTemplate);
            m_strPrinter = xmlSettings.Read(OCXML_KEY_PRINTER, (object)m_strPrinter);
            m_strBarcodeFontName = xmlSettings.Read(OCXML_KEY_BARCODE_FONT_NAME, (object)m_strBarcodeFontName);
            m_iFields = xmlSettings.ReadInteger(OCXML_FIELDS_KEY, m_iFields);
            m_iFontSizeLarge = xmlSettings.ReadInteger(OCXML_KEY_FONT_SIZE_LARGE, m_iFontSizeLarge);
            m_iFontSizeMedium = xmlSettings.ReadInteger(OCXML_KEY_FONT_SIZE_MEDIUM, m_iFontSizeMedium);
            m_iFontSizeSmall = xmlSettings.ReadInteger(OCXML_KEY_FONT_SIZE_SMALL, m_iFontSizeSmall);
            m_iFontSizeTiny = xmlSettings.ReadInteger(OCXML_KEY_FONT_SIZE_TINY, m_iFontSizeTiny);

            // Clearing first makes a reload replace the list instead of appending to it; because
            // the same collection instance is reused, callers holding TextFields see the new
            // contents.
            m_aTextFields.Clear();
            // Probing stops at the first key that fails, so a gap ends the list: if TF1 and TF3
            // exist but TF2 does not, only TF1 is loaded. The assignment inside the if both stores
            // the result and ends the loop, and the field object created for the failing key is
            // discarded.
            while (bMore) {
                printField = new COCPrinterField();
                if (bMore = Load(xmlSettings, GetTextFieldKey(iField++), printField)) {
                    m_aTextFields.Add(printField);
                }
            }
        }

        /// <summary>
        /// Reads the attributes of strKey into printJobField and returns false when the id is 0
        /// (also the value used when the id is missing) or when any read throws; on false the
        /// object may be only partly filled.
        /// </summary>
        public bool Load(COCXmlSettings xmlSettings, string strKey, COCPrinterField printJobField) {
            bool bResult = true;
            try {
                printJobField.Id = xmlSettings.ReadInteger(strKey, OCXML_FIELD_ATTRIBUTE_ID, 0);
                // Id 0 therefore means "no field here", and the remaining attributes are left
                // untouched.
                if (printJobField.Id == 0) {
                    return false;
                }
                printJobField.Name = xmlSettings.Read(strKey, OCXML_FIELD_ATTRIBUTE_NAME, (object)"");
                printJobField.Text = xmlSettings.Read(strKey, OCXML_FIELD_ATTRIBUTE_TEXT, (object)"");
                // When these attributes are missing, a field prints by default and uses font size
                // 10.
                printJobField.Print = xmlSettings.ReadBool(strKey, OCXML_FIELD_ATTRIBUTE_PRINT, true);
                printJobField.FontSize = xmlSettings.ReadShort(strKey, OCXML_FIELD_ATTRIBUTE_FONT_SIZE, (short)10);
            } catch {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Uses the same group and key numbering as Load; this method writes no TF key beyond the
        /// current list count.
        /// </summary>
        public void Save(COCXmlSettings xmlSettings) {
            int iField = 1;

            if (!xmlSettings.SetGroup(OCXML_GROUP_NAME)) {
                return;
            }

            xmlSettings.Write(OCXML_KEY_COPIES, (object)m_iCopies);
            xmlSettings.Write(OCXML_KEY_DOUBLE_SIDED, (object)m_bDoubleSided);
            xmlSettings.Write(OCXML_KEY_COLLATE, (object)m_bCollate);
            xmlSettings.Write(OCXML_KEY_ALSO_TREATMENTS, (object)m_bAlsoTreatments);
            xmlSettings.Write(OCXML_KEY_ONLY_TREATMENTS, (object)m_bOnlyTreatments);
            xmlSettings.Write(OCXML_KEY_ONLY_FIRST_PAGE, (object)m_bOnlyFirstPage);
            xmlSettings.Write(OCXML_KEY_IGNORE_L3_ID, (object)m_bIgnoreL3Id);
            xmlSettings.Write(OCXML_KEY_SUB_NOTEBOOKS, (object)m_bSubNotebooks);
            xmlSettings.Write(OCXML_KEY_SLIP_SHEET, (object)m_bSlipSheets);
            xmlSettings.Write(OCXML_KEY_ROTATE_LANDSCAPE, (object)m_bRotateLandscape);
            xmlSettings.Write(OCXML_KEY_TEMPLATE, (object)m_strTemplate);
            xmlSettings.Write(OCXML_KEY_PRINTER, (object)m_strPrinter);
            xmlSettings.Write(OCXML_KEY_BARCODE_FONT_NAME, (object)m_strBarcodeFontName);
            xmlSettings.Write(OCXML_KEY_FONT_SIZE_LARGE, (object)m_iFontSizeLarge);
            xmlSettings.Write(OCXML_KEY_FONT_SIZE_MEDIUM, (object)m_iFontSizeMedium);
            xmlSettings.Write(OCXML_KEY_FONT_SIZE_SMALL, (object)m_iFontSizeSmall);
            xmlSettings.Write(OCXML_KEY_FONT_SIZE_TINY, (object)m_iFontSizeTiny);
            xmlSettings.Write(OCXML_FIELDS_KEY, (object)m_iFields);

            // Numbering starts at 1 to match the first key Load probes.
            foreach (COCPrinterField printField in m_aTextFields) {
                Save(xmlSettings, GetTextFieldKey(iField++), printField);
            }
        }

        /// <summary>
        /// Errors are swallowed, so a failing write can leave this key partly written while Save
        /// moves on to the next field without notice. A field saved with Id 0 makes a later Load
        /// stop at this key and drop every field after it.
        /// </summary>
        public void Save(COCXmlSettings xmlSettings, string strKey, COCPrinterField printJobField) {
            try {
                xmlSettings.Write(strKey, OCXML_FIELD_ATTRIBUTE_ID, (object)printJobField.Id);
                xmlSettings.Write(strKey, OCXML_FIELD_ATTRIBUTE_NAME, (object)printJobField.Name);
                xmlSettings.Write(strKey, OCXML_FIELD_ATTRIBUTE_TEXT, (object)printJobField.Text);
                xmlSettings.Write(strKey, OCXML_FIELD_ATTRIBUTE_PRINT, (object)printJobField.Print);
                xmlSettings.Write(strKey, OCXML_FIELD_ATTRIBUTE_FONT_SIZE, (object)printJobField.FontSize);
            } catch {
            }
        }

        /// <summary>
        /// For example, 3 gives "TF3".
        /// </summary>
        private string GetTextFieldKey(int iField) {
            return string.Format("TF{0}", iField);
        }

        /// <summary>
        /// There is no setter; callers change the fields by editing the returned collection.
        /// </summary>
        public COCPrinterFields TextFields {
            get { return m_aTextFields; }
        }

        public int Copies {
            get { return m_iCopies; }
            set { m_iCopies = value; }
        }

        public bool DoubleSided {
            get { return m_bDoubleSided; }
            set { m_bDoubleSided = value; }
        }

        public bool Collate {
            get { return m_bCollate; }
            set { m_bCollate = value; }
        }

        public bool AlsoTreatments {
            get { return m_bAlsoTreatments; }
            set { m_bAlsoTreatments = value; }
        }

        public bool OnlyTreatments {
            get { return m_bOnlyTreatments; }
            set { m_bOnlyTreatments = value; }
        }

        public bool OnlyFirstPage {
            get { return m_bOnlyFirstPage; }
            set { m_bOnlyFirstPage = value; }
        }

        public bool IgnoreL3Id {
            get { return m_bIgnoreL3Id; }
            set { m_bIgnoreL3Id = value; }
        }

        public bool SubNotebooks {
            get { return m_bSubNotebooks; }
            set { m_bSubNotebooks = value; }
        }

        public bool SlipSheets {
            get { return m_bSlipSheets; }
            set { m_bSlipSheets = value; }
        }

        public bool RotateLandscape {
            get { return m_bRotateLandscape; }
            set { m_bRotateLandscape = value; }
        }

        public string Printer {
            get { return m_strPrinter; }
            set { m_strPrinter = value; }
        }

        public string Template {
            get { return m_strTemplate; }
            set { m_strTemplate = value; }
        }

        public int FontSizeLarge {
            get { return m_iFontSizeLarge; }
            set { m_iFontSizeLarge = value; }
        }

        public int FontSizeMedium {
            get { return m_iFontSizeMedium; }
            set { m_iFontSizeMedium = value; }
        }

        public int FontSizeSmall {
            get { return m_iFontSizeSmall; }
            set { m_iFontSizeSmall = value; }
        }

        public int FontSizeTiny {
            get { return m_iFontSizeTiny; }
            set { m_iFontSizeTiny = value; }
        }

        public string BarcodeFontName {
            get { return m_strBarcodeFontName; }
            set { m_strBarcodeFontName = value; }
        }

        /// <summary>
        /// Setting this does not add fields to or remove them from TextFields.
        /// </summary>
        public int Fields {
            get { return m_iFields; }
            set { m_iFields = value; }
        }
    }
}
