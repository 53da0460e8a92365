/*
 * Carries a link command plus its parameters, and converts those parameters to and from a compact
 * string of tag:value pairs joined by '~'. GetParams builds the string from the properties,
 * emitting only non-empty strings and numbers above zero. SetProperties splits such a string and
 * hands each piece to SetProperty, which matches the two-letter tag and assigns the parsed value.
 * The parameterised constructor runs this parsing at once, and Clear resets every field, including
 * the command, so one instance can be reused. For example CaseFolder "C1" and L1Id 5 produce
 * "CF:C1~L1:5", which parses back to the same two values.
 */
using System;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.OCX
{
	public class COcxLinkEventArgs
	{
        /// <summary>
        /// Two-letter tags written before the colon in each pair; SetProperty requires a tag of at
        /// least two characters.
        /// </summary>
        const string PARAM_TAG_CASE_FOLDER      = "CF";
        const string PARAM_TAG_SOURCE_FILE      = "SF";
        const string PARAM_TAG_BARCODE          = "BC";
        const string PARAM_TAG_BARCODE_ID       = "BI";
        const string PARAM_TAG_L1_ID            = "L1";
        const string PARAM_TAG_L2_ID            = "L2";
        const string PARAM_TAG_L3_ID            = "L3";
        const string PARAM_TAG_L4_ID            = "L4";
        const string PARAM_TAG_DISPLAY_ORDER    = "DO";
        const string PARAM_TAG_FIRST_PGLN       = "FP";
        const string PARAM_TAG_LAST_PGLN        = "LP";
        const string PARAM_TAG_FLAGS            = "FG";
        const string PARAM_TAG_SPLITSCREEN_ID   = "SS";

        /// <summary>
        /// Zero and the empty string mean "not set", and GetParams omits them.
        /// </summary>
        private EOcxLinkCommands m_eCommand;
        private string m_strBarcode = "";
        private string m_strSplitScreenId = "";
        private string m_strCaseFolder = "";
        private string m_strSourceFile = "";
        private Int64 m_lL1Id = 0;
        private Int64 m_lL2Id = 0;
        private Int64 m_lL3Id = 0;
        private Int64 m_lL4Id = 0;
        private Int64 m_lBarcodeId = 0;
        private Int64 m_lDisplayOrder = 0;
        private Int64 m_lFirstPGLN = 0;
        private Int64 m_lLastPGLN = 0;
        private Int64 m_lFlags = 0;

		public COcxLinkEventArgs()
		{
		}

		
        public COcxLinkEventArgs(EOcxLinkCommands eCommand, string strParams)
        {
            m_eCommand = eCommand;

            // The result of SetProperties is ignored, so a malformed string still yields an
            // instance holding whatever pairs did parse.
            if ((strParams != null) && (strParams.Length > 0))
                SetProperties(strParams);
        }

		
        public COcxLinkEventArgs(EOcxLinkCommands eCommand)
        {
            m_eCommand = eCommand;
        }

        public void Clear()
        {
            // Resets Command to Unknown and every string and number to the unset values that
            // GetParams skips.
            Command         = EOcxLinkCommands.Unknown;
            CaseFolder      = "";
            SourceFile      = "";
            Barcode         = "";
            SplitScreenId   = "";
            BarcodeId       = 0;
            L1Id            = 0;
            L2Id            = 0;
            L3Id            = 0;
            L4Id            = 0;
            DisplayOrder    = 0;
            FirstPGLN       = 0;
            LastPGLN        = 0;
            Flags           = 0;
        }

        public string GetParams()
        {
            // The order of these checks fixes the order of pairs in the output, strings first and
            // then numeric IDs, while the parser accepts any order. String properties must not be
            // null here, since their Length is read. Negative numbers, such as the -1 that
            // SetProperty stores for an empty value, are dropped, so they do not survive a round
            // trip.
            string strParams = "";

            if (CaseFolder.Length > 0)
                strParams = AddParam(strParams, PARAM_TAG_CASE_FOLDER, CaseFolder);

            if (SourceFile.Length > 0)
                strParams = AddParam(strParams, PARAM_TAG_SOURCE_FILE, SourceFile);

            if (Barcode.Length > 0)
                strParams = AddParam(strParams, PARAM_TAG_BARCODE, Barcode);

            if (SplitScreenId.Length > 0)
                strParams = AddParam(strParams, PARAM_TAG_SPLITSCREEN_ID, SplitScreenId);

            if (BarcodeId > 0)
                strParams = AddParam(strParams, PARAM_TAG_BARCODE_ID, BarcodeId);

            if (L1Id > 0)
                strParams = AddParam(strParams, PARAM_TAG_L1_ID, L1Id);

            if (L2Id > 0)
                strParams = AddParam(strParams, PARAM_TAG_L2_ID, L2Id);

            if (L3Id > 0)
                strParams = AddParam(strParams, PARAM_TAG_L3_ID, L3Id);

            if (L4Id > 0)
                strParams = AddParam(strParams, PARAM_TAG_L4_ID, L4Id);

            if (DisplayOrder > 0)
                strParams = AddParam(strParams, PARAM_TAG_DISPLAY_ORDER, DisplayOrder);

            if (FirstPGLN > 0)
                strParams = AddParam(strParams, PARAM_TAG_FIRST_PGLN, FirstPGLN);

            if (LastPGLN > 0)
                strParams = AddParam(strParams, PARAM_TAG_LAST_PGLN, LastPGLN);

            if (Flags > 0)
                strParams = AddParam(strParams, PARAM_TAG_FLAGS, Flags);

            return strParams;
        }

        private string AddParam(string strParams, string strTag, object value)
        {
            // The '~' separator is added only between pairs, so the result never starts or ends
            // with one.
            if (strParams.Length > 0)
                strParams += "~";
            
            // Values are rendered through string.Format, so numbers appear as plain decimal text;
            // a null value is written as the text null.
            if (value != null)
                strParams += string.Format("{0}:{1}", strTag, value);
            else
                strParams += string.Format("{0}:null", strTag);

            return strParams;
        }

        /// <summary>
        /// Returns true only when the string is non-empty and every piece parses. A failing piece
        /// does not stop the remaining pieces from being applied.
        /// </summary>
        public bool SetProperties(string strParams)
        {
            char[] cSep = new char[] { '~' };
            bool bRslt  = false;

            try
            {
                if ((strParams != null) && (strParams.Length > 0))
                {
                    // A value containing '~' is cut at that point, because the split happens
                    // before any tag is read. An empty piece, as from "~~", has no colon and makes
                    // the result false.
                    string[] vParams = strParams.Split(cSep);

                    // Split on a non-empty string returns at least one element, so this check
                    // holds whenever it is reached.
                    if ((vParams != null) && (vParams.GetUpperBound(0) >= 0))
                    {
                        bRslt = true;

                        foreach (string strParam in vParams)
                            if (!SetProperty(strParam))
                                bRslt = false;
                    }
                }
            }
            catch { }

            return bRslt;
        }

        public bool SetProperty(string strParam)
        {
            int iPos    = -1;
            string strTag = "";
            string strVal = "";
            bool bRslt  = false;

            // The colon must sit at index 2 or later, so a tag needs at least two characters. Only
            // the first colon splits the pair, so values may themselves contain colons. A missing
            // colon or a one-letter tag returns false and changes nothing.
            if ((iPos = strParam.IndexOf(':')) > 1)
            {
                strTag = strParam.Substring(0, iPos);

                // A trailing colon, as in "CF:", leaves the value empty.
                if (iPos + 1 < strParam.Length)
                    strVal = strParam.Substring(iPos + 1);

                // An unknown tag matches no case and still counts as success.
                bRslt = true;
                try
                {
                    switch (strTag)
                    {
                        // Empty text clears the string properties, while an empty numeric value
                        // stores -1 (Flags stores 0). Non-numeric or out-of-range text makes
                        // Convert throw, which leaves that property unchanged and returns false;
                        // for example "L2:abc" fails while "L2:" sets L2Id to -1.
                        case PARAM_TAG_CASE_FOLDER:     CaseFolder      = strVal;                           break;
                        case PARAM_TAG_SOURCE_FILE:     SourceFile      = strVal;                           break;
                        case PARAM_TAG_BARCODE:         Barcode         = strVal;                           break;
                        case PARAM_TAG_SPLITSCREEN_ID:  SplitScreenId   = strVal;                           break;
                        case PARAM_TAG_BARCODE_ID:      BarcodeId       = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_L1_ID:           L1Id            = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_L2_ID:           L2Id            = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_L3_ID:           L3Id            = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_L4_ID:           L4Id            = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_DISPLAY_ORDER:   DisplayOrder    = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : -1;     break;
                        case PARAM_TAG_FIRST_PGLN:      FirstPGLN       = (strVal.Length > 0) ? Convert.ToInt64(strVal)           : -1;     break;
                        case PARAM_TAG_LAST_PGLN:       LastPGLN        = (strVal.Length > 0) ? Convert.ToInt64(strVal)           : -1;     break;
                        case PARAM_TAG_FLAGS:           Flags           = (strVal.Length > 0) ? Convert.ToInt32(strVal)           : 0;      break;
                    }
                }
                catch { bRslt = false; }
            }

            return bRslt;
        }

        public EOcxLinkCommands Command
        {
            get { return m_eCommand; }
            set { m_eCommand = value; }
        }

        public string CaseFolder
        {
            get { return m_strCaseFolder; }
            set { m_strCaseFolder = value; }
        }

        public string SourceFile
        {
            get { return m_strSourceFile; }
            set { m_strSourceFile = value; }
        }

        public string Barcode
        {
            get { return m_strBarcode; }
            set { m_strBarcode = value; }
        }

        public string SplitScreenId
        {
            get { return m_strSplitScreenId; }
            set { m_strSplitScreenId = value; }
        }

        public Int64 BarcodeId
        {
            get { return m_lBarcodeId; }
            set { m_lBarcodeId = value; }
        }

        public Int64 L1Id
        {
            get { return m_lL1Id; }
            set { m_lL1Id = value; }
        }

        public Int64 L2Id
        {
            get { return m_lL2Id; }
            set { m_lL2Id = value; }
        }

        public Int64 L3Id
        {
            get { return m_lL3Id; }
            set { m_lL3Id = value; }
        }

        public Int64 L4Id
        {
            get { return m_lL4Id; }
            set { m_lL4Id = value; }
        }

        public Int64 DisplayOrder
        {
            get { return m_lDisplayOrder; }
            set { m_lDisplayOrder = value; }
        }

        public Int64 FirstPGLN
        {
            get { return m_lFirstPGLN; }
            set { m_lFirstPGLN = value; }
        }

        public Int64 LastPGLN
        {
            get { return m_lLastPGLN; }
            set { m_lLastPGLN = value; }
        }

        public Int64 Flags
        {
            get { return m_lFlags; }
            set { m_lFlags = value; }
        }
	}
}
