using System;
using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	/// <summary>
	/// COCAsciiDesignation class represents a designation read from an ASCII file.
	/// </summary>
	public class COCAsciiDesignation
	{
		private const int MINIMUM_LEADING_NUMERIC_FIELDS = 2;

		private int m_iLeadingNumerics = 0;
		private bool m_bNonNumericFound = false;
		private long m_lFirstPage = 0;
		private int m_iFirstLine = 0;
		private long m_lLastPage = 0;
		private int m_iLastLine = 0;
		private long m_lFirstPGLN = 0;
		private long m_lLastPGLN = 0;
		private double m_dFirstTime = -1;
		private double m_dLastTime = -1;
		private int m_iHighlighterID = -1;
		private string m_strDepositionID = "";
		private string m_strErrorMessage = "";
		private COCXmlDeposition m_xmlDeposition = null;
		private ICxCaseRecord m_cxDeposition = null;
		private COCXmlDepoLines m_skippedLines = null;

		/// <summary>
		/// Initializes an instance of the COCAsciiDesignation class and sets its properties to an initial, default state.
		/// </summary>
		public COCAsciiDesignation() : base()
		{
			Clear();
		}

		/// <summary>
		/// Assigns the values for a designation generated from an ASCII text line.
		/// </summary>
		/// <returns> true if the designation was successfully assigned; otherwise false.</returns>
		/// <param name="asciiFields"> Array of strings that represent the values in the ASCII text line.</param>
		/// <example>
		/// <code>
		/// COCAsciiDesignation asciiDesignation = new COCAsciiDesignation();
		///
		/// // Get the fields from an ASCI text file.
		/// string asciiRow = "1,2,3,7,0,0,Desig";
		/// string[] asciiFields = asciiRow.Split(COCConstants.OC_ASCII_LINE_SEP_CHAR);
		///
		/// // Assign the designation values.
		/// asciiDesignation.Assign(asciiFields);
		/// </code>
		/// </example>
		public bool Assign(string[] asciiFields)
		{
			string strPage = "";
			string strLine = "";
			string strPage1 = "";
			string strLine1 = "";

			string[] designationFields = null;

			if (asciiFields == null)
			{
				return false;
			}

			// Assign the designation values ...
			Clear();

			// Prepare these fields ...
			designationFields = Prepare(asciiFields);

			if (designationFields == null)
			{
				return false;
			}

			// Required:  Page ...
			if ((designationFields.GetUpperBound(0) >= 0) &&
				(designationFields[0] != null))
			{
				strPage = designationFields[0];
			}

			// Required:  Line or Line:character ...
			if ((designationFields.GetUpperBound(0) >= 1) &&
				(designationFields[1] != null))
			{
				strLine = designationFields[1];
			}

			// Optional:  Page1 ...
			if ((designationFields.GetUpperBound(0) >= 2) &&
				(designationFields[2] != null))
			{
				strPage1 = designationFields[2];
			}

			// Optional:  Line1 or Line1:character1 ...
			if ((designationFields.GetUpperBound(0) >= 3) &&
				(designationFields[3] != null))
			{
				strLine1 = designationFields[3];
			}

			if ((strPage.Length == 0) || (strLine.Length == 0))
			{
				return SetErrorMessage("FAIL: No first line");
			}

				try
				{
					m_lFirstPage = Convert.ToInt64(strPage);
				}
				catch { }
				if (m_lFirstPage <= 0)
				{
					return SetErrorMessage("FAIL: Invalid first page");
				}

				try
				{
					m_iFirstLine = Convert.ToInt32(strLine);
				}
				catch { }
				if (m_iFirstLine <= 0)
				{
					return SetErrorMessage("FAIL: Invalid first line");
				}

			// If the second character position and the second line were not specified,
			// then swap them...
			if ((strPage1.Length > 0) && (strLine1.Length == 0))
			{
				// Swap ...
				strLine1 = strPage1;
				strPage1 = "";
			}

			if (strPage1.Length > 0)
			{
				try
				{
					m_lLastPage = Convert.ToInt64(strPage1);
				}
				catch { }

				if (m_lLastPage <= 0)
				{
					return SetErrorMessage("FAIL: Invalid last page");
				}
			}
			else
			{
				m_lLastPage = m_lFirstPage;
			}

			if (strLine1.Length > 0)
			{
				try
				{
					m_iLastLine = Convert.ToInt32(strLine1);
				}
				catch { }

				if (m_iLastLine <= 0)
				{
					return SetErrorMessage("FAIL: Invalid last line");
				}
			}
			else
			{
				m_iLastLine = m_iFirstLine;
			}

			m_lFirstPGLN = COCHelper.GetPGLN(m_lFirstPage, m_iFirstLine);
			m_lLastPGLN = COCHelper.GetPGLN(m_lLastPage, m_iLastLine);

			// Timecode:
			if (((designationFields.GetUpperBound(0) >= 4) &&
				(designationFields[4] != null)) && (designationFields[4].Length > 0))
			{
				try
				{
					m_dFirstTime = Convert.ToDouble(designationFields[4], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					m_dFirstTime = -1;
				}
			}

			// Timecode 1:
			if (((designationFields.GetUpperBound(0) >= 5) &&
				(designationFields[5] != null)) && (designationFields[5].Length > 0))
			{
				try
				{
					m_dLastTime = Convert.ToDouble(designationFields[5], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					m_dLastTime = -1;

				}
			}

			if ((!(m_dFirstTime >= 0)) || (!(m_dLastTime > m_dFirstTime)))
			{
				m_dFirstTime = -1;
				m_dLastTime = -1;
			}

			return true;
		}

		/// <summary>
		/// Gets the first page/line of the line after this designations "last" PGLN...
		/// </summary>
		public Int64 GetNextLine()
		{
			Int64 lPage = 0;
			int iLine = 0;

			if (LastLine == GetLinesPerPage())
			{
				lPage = LastPage + 1;
				iLine = 1;
			}
			else
			{
				lPage = LastPage;
				iLine = LastLine + 1;
			}

			return COCHelper.GetPGLN(lPage, iLine);
		}

		/// <summary>
		/// Gets the lines per page configured for the current deposition.
		/// If there is no Xml deposition, then this method returns 24.
		/// </summary>
		public int GetLinesPerPage()
		{
			if ((m_xmlDeposition != null)&&(m_xmlDeposition.LinesPerPage > 0))
			{
				return m_xmlDeposition.LinesPerPage;
			}

			return 24;
		}

		/// <summary>
		/// Appends a skipped line to the collection of skipped lines...
		/// </summary>
		public COCXmlDepoLine SkipLine(Int64 lPGLN)
		{
			COCXmlDepoLine xLine = null;
			int iLine = -1;

			try
			{
				if (SkippedLines != null)
				{
					if ((iLine = SkippedLines.Find(lPGLN, true)) >= 0)
					{
						xLine = SkippedLines[iLine];
					}
					else
					{
						xLine = new COCXmlDepoLine();
						xLine.PGLN = lPGLN;
						xLine.Page = COCHelper.PGLNToPage(lPGLN);
						xLine.Line = COCHelper.PGLNToLine(lPGLN);

						SkippedLines.Add(xLine);
					}
				}
			}
			catch
			{
				xLine = null;
			}

			return xLine;
		}

		/// <summary>
		/// Appends a skipped line to the collection of skipped lines...
		/// </summary>
		public COCXmlDepoLine SkipLine(Int64 lPage, int iLine)
		{
			Int64 lPGLN = 0;

			if ((lPGLN = COCHelper.GetPGLN(lPage, iLine)) > 0)
			{
				return SkipLine(lPGLN);
			}

			return null;
		}

		public COCXmlDepoLines GetSkippedLines()
		{
			try
			{
				if (m_skippedLines == null)
				{
					m_skippedLines = new COCXmlDepoLines();
				}
			}
			catch
			{
			}

			return m_skippedLines;
		}

		//***************************************************************************
		// Implementation
		//***************************************************************************

		private void Clear()
		{
			m_iLeadingNumerics = 0;
			m_bNonNumericFound = false;
			m_lFirstPage = 0;
			m_lLastPage = 0;
			m_iFirstLine = 0;
			m_iLastLine = 0;
			m_lFirstPGLN = 0;
			m_lLastPGLN = 0;
			m_dFirstTime = -1;
			m_dLastTime = -1;
			m_iHighlighterID = -1;
			m_strDepositionID = "";
			m_strErrorMessage = "";
			m_xmlDeposition = null;
			m_skippedLines = null;
			m_cxDeposition = null;
		}

		private bool SetErrorMessage(string strMessage)
		{
			m_strErrorMessage = strMessage;

			return false;
		}

		/// <summary>
		/// Prepare an array of ASCII fields to be assigned to this
		/// designation...
		/// </summary>
		/// <returns>An array of prepared fields, or null.</returns>
		public string[] Prepare(string[] asciiFields)
		{
			System.Collections.ArrayList workingFields = null;
			string [] designationFields = null;

			try
			{
				workingFields = new System.Collections.ArrayList();
				foreach(String strField in asciiFields)
				{
					if (m_iLeadingNumerics < MINIMUM_LEADING_NUMERIC_FIELDS)
					{
						PrepareNumeric(strField, workingFields);
						continue;
					}

					workingFields.Add(strField);
					if (COCHelper.IsNumeric(strField))
					{
						if (!m_bNonNumericFound)
						{
							m_iLeadingNumerics++;
						}
					}
					else
					{
						m_bNonNumericFound = true;
					}
				}

				if ((workingFields != null)&&
					(workingFields.Count > 0)&&
					(m_iLeadingNumerics >= MINIMUM_LEADING_NUMERIC_FIELDS))
				{
					// Fix cases of "G:# #" and "G:# # # #" ...
					if (m_iLeadingNumerics == MINIMUM_LEADING_NUMERIC_FIELDS)
					{
						workingFields.Insert(2, workingFields[0].ToString());
						workingFields.Insert(3, workingFields[1].ToString());
					}
					else if (m_iLeadingNumerics == (MINIMUM_LEADING_NUMERIC_FIELDS+1))
					{
						workingFields.Insert(2, workingFields[0].ToString());
					}

					designationFields = new string[workingFields.Count];
					for (int i=0; i<workingFields.Count; i++)
						designationFields[i] = workingFields[i].ToString();
				}
			}
			catch { }

			return designationFields;
		}

		public bool PrepareNumeric(string asciiField, System.Collections.ArrayList workingFields)
		{
			string strNumeric = "";
			bool bRetVal = true;

			try
			{
				if (COCHelper.IsNumeric(asciiField))
				{
					workingFields.Add(asciiField);
					m_iLeadingNumerics++;
				}
				else
				{
					while (asciiField.Length > 0)
					{
						strNumeric = COCHelper.ExtractNumeric(ref asciiField);
						if (strNumeric.Length > 0)
						{
							workingFields.Add(strNumeric);
							m_iLeadingNumerics++;
						}
					}
				}

				bRetVal = true;
			}
			catch { }

			return bRetVal;
		}

		/// <summary>
		/// Gets or sets the first PGLN value for this designation...
		/// </summary>
		/// <value>The first PGLN value for this designation.</value>
		public Int64 FirstPGLN
		{
			set
			{
				m_lFirstPGLN = value;
			}
			get
			{
				return m_lFirstPGLN;
			}
		}

		/// <summary>
		/// Gets or sets the first page value for this designation...
		/// </summary>
		/// <value>The first page value for this designation.</value>
		public Int64 FirstPage
		{
			set
			{
				m_lFirstPage = value;
			}
			get
			{
				return m_lFirstPage;
			}
		}

		///<summary>
		/// Gets or sets the first line value for this designation...
		/// </summary>
		/// <value>The first line value for this designation.</value>
		public int FirstLine
		{
			set
			{
				m_iFirstLine = value;
			}
			get
			{
				return m_iFirstLine;
			}
		}

		/// <summary>
		/// Gets or sets the last PGLN value for this designation...
		/// </summary>
		/// <value>The last PGLN value for this designation.</value>
		public Int64 LastPGLN
		{
			set
			{
				m_lLastPGLN = value;
			}
			get
			{
				return m_lLastPGLN;
			}
		}

		public Int64 LastPage
		{
			set
			{
				m_lLastPage = value;
			}
			get
			{
				return m_lLastPage;
			}
		}

		/// <summary>
		/// Gets or sets the last line value for this designation...
		/// </summary>
		/// <value>The last line value for this designation.</value>
		public int LastLine
		{
			set
			{
				m_iLastLine = value;
			}
			get
			{
				return m_iLastLine;
			}
		}

		/// <summary>
		/// Gets or sets the highlighter ID for this designation...
		/// </summary>
		/// <value>The highlighter ID for this designation.</value>
		public int HighlighterID
		{
			set
			{
				m_iHighlighterID = value;
			}
			get
			{
				return m_iHighlighterID;
			}
		}

		public double FirstTime
		{
			set
			{
				m_dFirstTime = value;
			}
			get
			{
				return m_dFirstTime;
			}
		}

		public double LastTime
		{
			set
			{
				m_dLastTime = value;
			}
			get
			{
				return m_dLastTime;
			}
		}

		/// <summary>
		/// Gets or sets the deposition ID for this designation...
		/// </summary>
		/// <value>The deposition ID for this designation.</value>
		public string DepositionID
		{
			set
			{
				m_strDepositionID = value;
			}
			get
			{
				return m_strDepositionID;
			}
		}

		/// <summary>
		/// Gets or sets the deposition for this designation...
		/// </summary>
		/// <value>The deposition for this designation.</value>
		public ICxCaseRecord ICxDeposition
		{
			set
			{
				m_cxDeposition = value;
			}
			get
			{
				return m_cxDeposition;
			}
		}

		/// <summary>
		/// Gets or sets the deposition for this designation...
		/// </summary>
		/// <value>The deposition for this designation.</value>
		public COCXmlDeposition XmlDeposition
		{
			set
			{
				m_xmlDeposition = value;
			}
			get
			{
				return m_xmlDeposition;
			}
		}

		/// <summary>
		/// Gets the collection of skipped lines for this designation...
		/// </summary>
		/// <value>The skipped lines for this designation.</value>
		public COCXmlDepoLines SkippedLines
		{
			get
			{
				return GetSkippedLines();
			}
		}

		/// <summary>
		/// Gets the number of skipped lines for this designation...
		/// </summary>
		/// <value>The number of skipped lines for this designation.</value>
		public int SkippedLinesCount
		{
			get
			{
				if (m_skippedLines == null)
					return 0;
				return m_skippedLines.Count;
			}
		}

		/// <summary>
		/// Gets the error message from the last assignment of this designation...
		/// </summary>
		/// <value>The error message for this designation.</value>
		public string ErrorMessage
		{
			get
			{
				return m_strErrorMessage;
			}
		}
	}
}
