using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
	/// <summary>
	/// COCAsciiLine class represents a Designation/Check from an ASCII file.
	/// The ASCII formats are based on OblaRo 2.02 formats, with additional
	/// formats to support TextBank filenames for top-side loading.
	/// </summary>
	public class COCAsciiLine
	{
		private const char OC_ASCII_START_TAG_CHAR	= '[';
		private const char OC_ASCII_END_TAG_CHAR	= ']';

		// Data fields:
		private List<string> m_dataFields = new List<string>();
		// Tag fields that are not used/understood:
		private List<string> m_unusedTagFields = new List<string>();
		// Tag fields for current record:
		private string m_strMediaID			= "";
		private string m_strDepositionID	= "";
		private string m_strHighlighterID	= "";

		/// <summary>
		/// Default constructor.
		/// </summary>
		public COCAsciiLine():base()
		{
		}

		/// <summary>
		/// Parse a line of ASCII text.
		/// </summary>
		/// <param name="strAscii">The ASCII text to be parsed.</param>
		/// <param name="strCommentChars">The list of line comment characters.</param>
		/// <param name="strDelimiters">The list of ASCII delimiter characters.</param>
		/// <param name="bStripEmpty">If true, strip empty values from end of line.</param>
		/// <param name="bIsDesignation">If true, parse the line differenty than other lines.</param>
		/// <returns>Returns true if parsed OK.</returns>
		public bool Parse(string strAscii, string strCommentChars, string strDelimiters, bool bStripEmpty, bool bIsDesignation)
		{
			List<string> tagFields = null;
			List<string> asciiSubStrings = null;

			try
			{
				Clear();

				strAscii = strAscii.Trim();
				strAscii = strAscii.Replace("\"", "");
				if (CanParse(strAscii, strCommentChars))
				{
					tagFields = new List<string>();
					asciiSubStrings = new List<string>();

					// Parse all of the actual data...
					ParseTagFields(strAscii, tagFields, asciiSubStrings);

					if (bIsDesignation)
					{
						for (int i=0; i<asciiSubStrings.Count; i++)
						{
							ParseDesignation(asciiSubStrings[i]);
						}
					}
					else
					{
						// Other ASCII...
						for (int i=0; i<asciiSubStrings.Count; i++)
						{
							ParseDataFields(asciiSubStrings[i], strDelimiters, bStripEmpty && i == (asciiSubStrings.Count-1));
						}
					}

					for (int i=0; i<tagFields.Count; i++)
					{
						if(!ProcessTagField(tagFields[i]))
						{
							m_unusedTagFields.Add(tagFields[i]);
						}
					}
				}
			}
			catch { }

			return (!(IsEmpty));
		}

		/// <summary>
		/// Clear all data-members.
		/// </summary>
		public void Clear()
		{
			try
			{
				m_dataFields.Clear();
				m_unusedTagFields.Clear();
				m_strMediaID		= "";
				m_strDepositionID	= "";
				m_strHighlighterID	= "";
			}
			catch { }
		}

		/// <summary>
		/// Returns true is any ASCII fields have been parsed for this line.
		/// Returns false if no valid ASCII fields have been parsed for this line.
		/// </summary>
		public bool GetHasDataFields()
		{
			bool bRetVal = false;

			try
			{
				if ((m_dataFields != null) && (m_dataFields.Count > 0))
				{
					bRetVal = true;
				}
			}
			catch { }

			return bRetVal;
		}

		/// <summary>
		/// Returns true if any recognized ASIC tag fields have been parsed for this line.
		/// Returns false if no tagged ASCII fields have been parsed for this line.
		/// </summary>
		public bool GetHasTaggedData()
		{
			bool bRetVal = false;

			if (m_strMediaID.Length > 0)		bRetVal = true;
			else if (m_strDepositionID.Length > 0)	bRetVal = true;
			else if (m_strHighlighterID.Length > 0)	bRetVal = true;

			return bRetVal;
		}

		/// <summary>
		/// Returns true if any unrecognized/unused ASCII tag fields have been parsed for this line.
		/// Returns false if no unused ASCII tag fields have been parsed for this line.
		/// </summary>
		public bool GetHasUnusedTagFields()
		{
			bool bRetVal = false;

			try
			{
				if ((m_unusedTagFields != null) && (m_unusedTagFields.Count > 0))
				{
					bRetVal = true;
				}
			}
			catch { }

			return bRetVal;
		}

		/// <summary>
		/// Returns true if no data fields, tags or unused tags have been parsed for this line.
		/// Returns false if anything has been parsed for this line.
		/// </summary>
		public bool GetIsEmpty()
		{
			bool bRetVal = true;

			if (GetHasDataFields())
			{
				bRetVal = false;
			}
			else if (GetHasTaggedData())
			{
				bRetVal = false;
			}
			else if (GetHasUnusedTagFields())
			{
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Shows the parsed fields and tags of this line in a message box.
		/// </summary>
		/// <param name="strTitle">The caption of the message box.</param>
		/// <returns>The button the user pressed.</returns>
		public DialogResult MessageBox(IWin32Window wndParent, string strTitle)
		{
			DialogResult result = DialogResult.Cancel;
			string strOutput = "";

			try
			{
				// First add data fields
				if ((m_dataFields != null) && (m_dataFields.Count > 0))
				{
					strOutput += "DATA FIELDS:";

					for (int i=0; i<m_dataFields.Count; i++)
					{
						strOutput += string.Format("\n    [{0}] = {1}", (i+1), m_dataFields[i]);
					}
				}
				else
				{
					strOutput += "DATA FIELDS: NONE";
				}

				strOutput += "\n\n";

				strOutput += string.Format("MediaID = {0}\n", MediaID);
				strOutput += string.Format("DepositionID = {0}\n", DepositionID);
				strOutput += string.Format("HighlighterID = {0}\n", m_strHighlighterID);

				strOutput += "\n\n";

				// Then add unused tag fields
				if ((m_unusedTagFields != null) && (m_unusedTagFields.Count > 0))
				{
					strOutput += "UNUSED TAGS:";

					for (int i=0; i<m_unusedTagFields.Count; i++)
					{
						strOutput += string.Format("\n    [{0}] = {1}", (i+1), m_unusedTagFields[i]);
					}
				}
				else
				{
					strOutput += "UNUSED TAGS: NONE";
				}

				result = System.Windows.Forms.MessageBox.Show(wndParent, strOutput, strTitle,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.ToString());
			}

			return result;
		}

		/// <summary>
		/// Static method to generate OblaRo ASCII TAG text.
		/// </summary>
		public static string GetTagText(string strKey, string strValue)
		{
			string strRetVal = "";

			try
			{
				strRetVal += string.Format("[{0}={1}]",
					strKey,
					strValue);
			}
			catch { }

			return strRetVal;
		}

		//***************************************************************************
		// Implementation
		//***************************************************************************

		/// <summary>
		/// Determine whether to parse the given ASCII text line.
		/// </summary>
		/// <param name="strAscii">The line of text to be parsed.</param>
		/// <param name="strCommentChars">The current list of "comment" characters. Lines that begin with a comment are skipped.</param>
		private bool CanParse(string strAscii, string strCommentChars)
		{
			bool bRetVal = false;

			try
			{
				if (strAscii.Length > 0)
				{
					if ((strCommentChars != null) && (strCommentChars.Length > 0))
					{
						if (strCommentChars.IndexOf(strAscii[0]) < 0)
						{
							bRetVal = true;
						}
					}
					else
					{
						bRetVal = true;
					}
				}
			}
			catch { }

			return bRetVal;
		}

		private int ParseDataFields(string strAscii, string strDelimiters, bool bStripEmpty)
		{
			string[] parsedFields = null;
			int iParsedCount = 0;
			int iRetVal = 0;
			int iFirstEmpty = -1;

			try
			{
				try
				{
					parsedFields = strAscii.Split(strDelimiters.ToCharArray());
				}
				catch { }

				if ((parsedFields != null)&&(parsedFields.GetUpperBound(0) >= 0))
				{
					for (int i=0; i<=parsedFields.GetUpperBound(0); i++)
					{
						try
						{
							parsedFields[i] = parsedFields[i].Trim();
						}
						catch { }

						if (parsedFields[i].Length == 0)
						{
							if (iFirstEmpty < 0)
							{
								iFirstEmpty = i;
							}
							continue;
						}

						iFirstEmpty = -1;
					}

					// We ignore completely empty data fields ...
					if (iFirstEmpty != 0)
					{
						if ((iFirstEmpty > 0)&&(bStripEmpty != false))
						{
							iParsedCount = iFirstEmpty;
						}
						else
						{
							iParsedCount = parsedFields.GetUpperBound(0)+1;
						}

						for (int i=0; i<iParsedCount; i++)
						{
							m_dataFields.Add(parsedFields[i]);

							iRetVal++;
						}
					}
				}
			}
			catch { }

			return iRetVal;
		}

		private int ParseTagFields(string strAscii, List<string> tagFields, List<string> asciiSubStrings)
		{
			int iTagCount = 0;

			try
			{
				iTagCount = tagFields.Count;
				while (strAscii.Length > 0)
				{
					strAscii = ParseNextTag(strAscii, tagFields, asciiSubStrings);
				}
			}
			catch { }

			return (tagFields.Count-iTagCount);
		}

		private string ParseNextTag(string strAscii, List<string> tagFields, List<string> asciiSubStrings)
		{
			string strRetVal = "";
			string strNegated = "";
			int iStart = 0;
			int iEnd = -1;

			try
			{
				while ((iStart < strAscii.Length)&&(strAscii[iStart] != OC_ASCII_START_TAG_CHAR))
				{
					iStart ++;
				}

				if (iStart < strAscii.Length)
				{
					iEnd = iStart+1;
					while (iEnd < strAscii.Length)
					{
						if (strAscii[iEnd] == OC_ASCII_END_TAG_CHAR)
						{
							break;
						}

						iEnd++;
					}
				}

				if ((iEnd > 0)&&(iEnd < strAscii.Length))
				{
					if (iStart > 0)
					{
						asciiSubStrings.Add(strAscii.Substring(0, iStart).TrimEnd());
					}

					if ((iEnd-iStart) > 1)
					{
						strNegated = strAscii.Substring(iStart+1, iEnd-(iStart+1));
						strNegated = strNegated.Trim();
					}

					if (strNegated.Length > 0)
					{
						tagFields.Add(strNegated);
					}

					if ((iEnd+1) < strAscii.Length)
					{
						strRetVal = strAscii.Substring(iEnd+1).TrimStart();
					}
				}
				else
				{
					asciiSubStrings.Add(strAscii);
				}
			}
			catch { }

			return strRetVal;
		}

		private bool ProcessTagField(string strTagField)
		{
			int iDelimiter = 0;
			string strKey = "";
			string strValue = "";
			bool isRecognized = false;

			try
			{
				if ((iDelimiter = strTagField.IndexOf('=')) > 0)
				{
					strKey = strTagField.Substring(0, iDelimiter);
					strKey = strKey.Trim();
					if ((iDelimiter+1) < strTagField.Length)
					{
						strValue = strTagField.Substring(iDelimiter+1);
						strValue = strValue.Trim();
					}
				}

				if ((strKey.Length > 0)&&(strValue.Length > 0))
				{
					switch(strKey.ToUpper())
					{
						case "ID":
						case "MEDIAID":
							m_strMediaID = strValue;
							isRecognized = true;
							break;
						case "DEPO":
						case "DEPOID":
						case "DEPOSITION":
						case "DEPOSITIONID":
						case "TRANSCRIPT":
						case "TRANSCRIPTID":
							m_strDepositionID = strValue;
							isRecognized = true;
							break;
						case "HL":
						case "HIGHLIGHTER":
						case "HILITER":
						case "HIGHLIGHTERID":
						case "HILITERID":
							try
							{
								m_strHighlighterID = strValue;
								isRecognized = true;
							}
							catch { }
							break;
					}
				}
			}
			catch{ }

			return isRecognized;
		}

		private int ParseDesignation(string strAscii)
		{
			string strParsed = "";
			int iParsedCount = 0;

			try
			{
				while(true)
				{
					strParsed = COCHelper.ExtractNumeric(ref strAscii, (m_dataFields.Count < 4));
					if (strParsed == null || strParsed.Length <= 0)
						break;

					m_dataFields.Add(strParsed);
					++iParsedCount;
				}
			}
			catch { }

			return iParsedCount;
		}

		/// <summary>
		/// Gets/Sets the collection of data fields.
		/// </summary>
		public List<string> DataFields
		{
			get
			{
				return m_dataFields;
			}
			set
			{
				m_dataFields = value;
			}
		}

		/// <summary>
		/// Gets/Sets the collection of additional tag fields.
		/// </summary>
		public List<string> UnusedTagFields
		{
			get
			{
				return m_unusedTagFields;
			}
			set
			{
				m_unusedTagFields = value;
			}
		}

		/// <summary>
		/// Read only property.
		/// Returns true is any ASCII fields have been parsed for this line.
		/// Returns false if no valid ASCII fields have been parsed for this line.
		/// </summary>
		public bool HasDataFields
		{
			get
			{
				return GetHasDataFields();
			}
		}

		/// <summary>
		/// Read only property.
		/// Returns true if any recognized ASIC tag fields have been parsed for this line.
		/// Returns false if no tagged ASCII fields have been parsed for this line.
		/// </summary>
		public bool HasTaggedData
		{
			get
			{
				return GetHasTaggedData();
			}
		}

		/// <summary>
		/// Read only property.
		/// Returns true has any unrecognized/unused ASCII tag fields have been parsed for this line.
		/// Returns false if no unused ASCII tag fields have been parsed for this line.
		/// </summary>
		public bool HasUnusedTagFields
		{
			get
			{
				return GetHasUnusedTagFields();
			}
		}

		/// <summary>
		/// Read only property.
		/// Returns true if nothing has been parsed for this line.
		/// Returns false if anything has been parsed for this line.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return GetIsEmpty();
			}
		}

		/// <summary>
		/// Gets/Sets the  MediaID value for this line.
		/// </summary>
		public string MediaID
		{
			get
			{
				return m_strMediaID;
			}
			set
			{
				m_strMediaID = value;
			}
		}

		/// <summary>
		/// Gets/Sets the DepositionID value for this line.
		/// </summary>
		public string DepositionID
		{
			get
			{
				return m_strDepositionID;
			}
			set
			{
				m_strDepositionID = value;
			}
		}

		/// <summary>
		/// Gets/Sets the HighlighterID value for this line.
		/// </summary>
		public string HighlighterID
		{
			get
			{
				return m_strHighlighterID;
			}
			set
			{
				m_strHighlighterID = value;
			}
		}
	}
}
