/*
 * Static helpers shared by every part: time and page:line (PGLN = page * 1000 + line) formatting,
 * string cleaning and comparison, colour and boolean text forms used by the settings files, the
 * application, data and case file locations, video export extensions and filters, and the keyboard
 * and beep helpers.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
	public static class COCHelper
	{
		public const long PGLN_LINES = 1000;

		// Win32 MessageBeep tones
		public enum EW32BeepTones
		{
			OC_INFO = 0x40,
		}

		#region Time and PGLN
		public static string SecondsToString(double dSeconds)
		{
			return SecondsToString(dSeconds, 2);
		}

		/// <summary>hh:mm:ss, with iPrecision decimals on the seconds (0 for none).</summary>
		public static string SecondsToString(double dSeconds, int iPrecision)
		{
			string strSign = (dSeconds < 0) ? "-" : "";
			long lWhole = 0;
			double dFraction = 0;
			string strResult = "";

			if (iPrecision < 0) iPrecision = 0;
			dSeconds = Math.Round(Math.Abs(dSeconds), iPrecision);
			lWhole = (long)Math.Floor(dSeconds);
			dFraction = dSeconds - lWhole;

			strResult = String.Format("{0}{1:00}:{2:00}:{3:00}", strSign, lWhole / 3600, (lWhole / 60) % 60, lWhole % 60);
			if (iPrecision > 0)
				strResult += dFraction.ToString("F" + iPrecision.ToString(), CultureInfo.InvariantCulture).Substring(1);
			return strResult;
		}

		public static long GetPGLN(long lPage, int iLine)
		{
			return (lPage * PGLN_LINES) + iLine;
		}

		public static long PGLNToPage(long lPGLN)
		{
			return lPGLN / PGLN_LINES;
		}

		public static int PGLNToLine(long lPGLN)
		{
			return (int)(lPGLN % PGLN_LINES);
		}

		/// <summary>PG:LN, the line with two digits (12:05).</summary>
		public static string PGLNToString(long lPGLN)
		{
			return String.Format("{0}:{1:00}", PGLNToPage(lPGLN), PGLNToLine(lPGLN));
		}
		#endregion

		#region Strings
		public static int StrCompare(string str1, string str2, bool bIgnoreCase)
		{
			return String.Compare((str1 != null) ? str1 : "", (str2 != null) ? str2 : "", bIgnoreCase);
		}

		public static string SQLEncode(string strValue)
		{
			return (strValue != null) ? strValue.Replace("'", "''") : "";
		}

		public static bool IsNumeric(string strValue)
		{
			if (strValue == null || (strValue = strValue.Trim()).Length == 0) return false;
			foreach (char c in strValue)
				if (!Char.IsDigit(c)) return false;
			return true;
		}

		public static string ExtractNumeric(ref string strValue)
		{
			return ExtractNumeric(ref strValue, true);
		}

		/// <summary>
		/// Takes the next field off the front of strValue and returns it: the next run of digits, or
		/// with bNumeric false the next run of non-blank characters. "" when nothing is left.
		/// </summary>
		public static string ExtractNumeric(ref string strValue, bool bNumeric)
		{
			int iStart = 0;
			int iEnd = 0;
			string strResult = "";

			if (strValue == null) { strValue = ""; return ""; }

			while (iStart < strValue.Length && (bNumeric ? !Char.IsDigit(strValue[iStart]) : Char.IsWhiteSpace(strValue[iStart])))
				iStart++;
			iEnd = iStart;
			while (iEnd < strValue.Length && (bNumeric ? Char.IsDigit(strValue[iEnd]) : !Char.IsWhiteSpace(strValue[iEnd])))
				iEnd++;

			strResult = strValue.Substring(iStart, iEnd - iStart);
			strValue = strValue.Substring(iEnd);
			return strResult;
		}

		/// <summary>The first date found in the text (m/d/y, y-m-d or similar), or "".</summary>
		public static string ExtractDate(string strValue)
		{
			Match match = null;

			if (strValue == null) return "";
			match = Regex.Match(strValue, @"\b(\d{1,2}[-/.]\d{1,2}[-/.](\d{4}|\d{2})|\d{4}[-/.]\d{1,2}[-/.]\d{1,2})\b");
			return match.Success ? match.Value : "";
		}

		/// <summary>Strips leading zeros: of the whole id, or with bAll of every dotted part ("0012.003" to "12.3").</summary>
		public static string StripLeadZeros(string strValue, bool bAll)
		{
			string[] aParts = null;

			if (strValue == null) return "";
			aParts = bAll ? strValue.Split('.') : new string[] { strValue };
			for (int i = 0; i < aParts.Length; i++)
			{
				string strPart = aParts[i].TrimStart('0');
				// "000" keeps one zero
				if (strPart.Length == 0 && aParts[i].Length > 0) strPart = "0";
				aParts[i] = strPart;
			}
			return String.Join(".", aParts);
		}

		/// <summary>Removes the quotes around the text, trimming the blanks first when bTrim is set.</summary>
		public static string StripQuotes(string strValue, bool bTrim)
		{
			if (strValue == null) return "";
			if (bTrim) strValue = strValue.Trim();
			if (strValue.Length >= 2 && ((strValue[0] == '"' && strValue[strValue.Length - 1] == '"') ||
										  (strValue[0] == '\'' && strValue[strValue.Length - 1] == '\'')))
				strValue = strValue.Substring(1, strValue.Length - 2);
			return bTrim ? strValue.Trim() : strValue;
		}

		/// <summary>The id with its trailing number counted up, keeping its width (ABC0009 to ABC0010).</summary>
		public static string IncrementMediaId(string strMediaId)
		{
			int iDigits = 0;
			string strNumber = "";
			string strNext = "";

			if (strMediaId == null || strMediaId.Length == 0) return "1";
			while (iDigits < strMediaId.Length && Char.IsDigit(strMediaId[strMediaId.Length - 1 - iDigits]))
				iDigits++;
			if (iDigits == 0) return strMediaId + "1";

			strNumber = strMediaId.Substring(strMediaId.Length - iDigits);
			strNext = (Decimal.Parse(strNumber, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);
			return strMediaId.Substring(0, strMediaId.Length - iDigits) + strNext.PadLeft(iDigits, '0');
		}

		/// <summary>Replaces characters a file name can't hold with '_'; with bAllowPath folder separators stay.</summary>
		public static string CleanFilename(string strFilename, bool bAllowPath)
		{
			StringBuilder sb = new StringBuilder();
			char[] aInvalid = Path.GetInvalidFileNameChars();
			string strWindowsInvalid = "<>:\"|?*/\\";

			if (strFilename == null) return "";
			foreach (char c in strFilename)
			{
				if (bAllowPath && (c == '\\' || c == '/'))
					sb.Append(c);
				else if (Array.IndexOf(aInvalid, c) >= 0 || strWindowsInvalid.IndexOf(c) >= 0 || c < ' ')
					sb.Append('_');
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public static string BoolToString(bool bValue)
		{
			return bValue ? "true" : "false";
		}

		/// <summary>True for "true", "yes", "on" or a non-zero number, in any case.</summary>
		public static bool StringToBool(string strValue)
		{
			double dValue = 0;

			if (strValue == null) return false;
			strValue = strValue.Trim().ToLower();
			if (strValue == "true" || strValue == "yes" || strValue == "on") return true;
			if (Double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)) return dValue != 0;
			return false;
		}
		#endregion

		#region Colors
		/// <summary>RRGGBB in hex (AARRGGBB when not opaque).</summary>
		public static string ColorToString(Color sysColor)
		{
			if (sysColor.A != 255)
				return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", sysColor.A, sysColor.R, sysColor.G, sysColor.B);
			return String.Format("{0:X2}{1:X2}{2:X2}", sysColor.R, sysColor.G, sysColor.B);
		}

		/// <summary>The Win32 (0x00BBGGRR) colour as RRGGBB.</summary>
		public static string ColorToString(int rgbColor)
		{
			return ColorToString(ColorTranslator.FromWin32(rgbColor));
		}

		/// <summary>The prefix then RRGGBB, as "#" gives an HTML colour.</summary>
		public static string ColorToString(string strPrefix, Color sysColor)
		{
			return String.Format("{0}{1:X2}{2:X2}{3:X2}", strPrefix, sysColor.R, sysColor.G, sysColor.B);
		}

		/// <summary>RRGGBB or AARRGGBB hex (an optional '#' in front), else a colour name.</summary>
		public static Color StringToSysColor(string strValue)
		{
			string strHex = strValue.Trim().TrimStart('#');

			if ((strHex.Length == 6 || strHex.Length == 8) && Regex.IsMatch(strHex, "^[0-9A-Fa-f]+$"))
			{
				int iArgb = Int32.Parse(strHex, NumberStyles.HexNumber);
				return (strHex.Length == 6) ? Color.FromArgb(255, Color.FromArgb(iArgb)) : Color.FromArgb(iArgb);
			}
			Color color = Color.FromName(strValue.Trim());
			if (!color.IsKnownColor) throw new FormatException("Not a colour: " + strValue);
			return color;
		}

		/// <summary>The colour text as a Win32 (0x00BBGGRR) colour.</summary>
		public static int StringToRGBColor(string strValue)
		{
			return ColorTranslator.ToWin32(StringToSysColor(strValue));
		}
		#endregion

		#region Files and folders
		/// <summary>The folder that holds the program.</summary>
		public static string GetApplicationFolder()
		{
			return Path.GetDirectoryName(typeof(COCHelper).Assembly.Location);
		}

		/// <summary>The user's OblaRo data folder, made when missing.</summary>
		public static string GetOblaRoDataFolder()
		{
			string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OblaRo");

			try
			{
				if (!Directory.Exists(strFolder)) Directory.CreateDirectory(strFolder);
			}
			catch {}
			return strFolder;
		}

		/// <summary>The case database file in the case folder.</summary>
		public static string GetCaseFileSpec(string strFolder)
		{
			return Path.Combine((strFolder != null) ? strFolder : "", EOCDBFilenames.OBLARO_DB_CASE_FILENAME);
		}

		public static bool CaseExists(string strFolder)
		{
			if (strFolder == null || strFolder.Length == 0) return false;
			return File.Exists(GetCaseFileSpec(strFolder));
		}

		public static string GetParentFolder(string strFolder)
		{
			if (strFolder == null) return "";
			strFolder = strFolder.TrimEnd('\\', '/');
			string strParent = Path.GetDirectoryName(strFolder);
			return (strParent != null) ? strParent : "";
		}

		/// <summary>The drive or share at the start of the path (C:, \\server\share), "" for none.</summary>
		public static string GetDrive(string strPath)
		{
			Match match = null;

			if (strPath == null) return "";
			match = Regex.Match(strPath, @"^([A-Za-z]:|\\\\[^\\]+\\[^\\]+)");
			return match.Success ? match.Value : "";
		}

		/// <summary>
		/// Where strPath lies inside strParentFolder, sets strRelativePath to the part below it
		/// (ending in a backslash when not empty) and answers true.
		/// </summary>
		public static bool GetRelativePath(string strParentFolder, string strPath, ref string strRelativePath)
		{
			if (strParentFolder == null || strPath == null || strParentFolder.Length == 0) return false;

			string strParent = strParentFolder.Replace('/', '\\').TrimEnd('\\') + "\\";
			string strFull = strPath.Replace('/', '\\');
			if (!strFull.EndsWith("\\")) strFull += "\\";
			if (!strFull.StartsWith(strParent, StringComparison.OrdinalIgnoreCase)) return false;

			strRelativePath = strFull.Substring(strParent.Length);
			return true;
		}

		public static string GetExtension(EFenbeRixFormats eFormat)
		{
			switch (eFormat)
			{
				case EFenbeRixFormats.MPEG1:	return "mpg";
				case EFenbeRixFormats.WMV:		return "wmv";
				case EFenbeRixFormats.AVI:		return "avi";
				case EFenbeRixFormats.MP4:		return "mp4";
			}
			return "";
		}

		public static string GetFilter(EFenbeRixFormats eFormat)
		{
			string strExtension = GetExtension(eFormat);
			return String.Format("{0} Files (*.{1})|*.{1}|All Files (*.*)|*.*", eFormat.ToString(), strExtension);
		}
		#endregion

		#region System
		public static bool IsNetworkConnected()
		{
			try
			{
				return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
			}
			catch
			{
				return false;
			}
		}

		public static bool IsShiftKeyPressed()
		{
			return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
		}

		public static bool IsControlKeyPressed()
		{
			return (Control.ModifierKeys & Keys.Control) == Keys.Control;
		}

		public static void Beep()
		{
			RENLAREL.Win32.User.MessageBeep(0);
		}

		public static void Beep(EW32BeepTones eTone)
		{
			RENLAREL.Win32.User.MessageBeep((int)eTone);
		}
		#endregion
	}
}
