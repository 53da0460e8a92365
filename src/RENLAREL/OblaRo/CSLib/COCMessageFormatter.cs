/*
 * Holds an object's message formats in the order its FillFormatter adds them; an id is the index
 * of its format. Message(id, ...) puts the n-th argument in place of %n (%1 is the first).
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCMessageFormatter
	{
		protected ArrayList m_aFormatStrings = new ArrayList();

		public COCMessageFormatter()
		{
		}

		public string Message(int iId, params object[] aArgs)
		{
			string strMessage = "";

			if (iId < 0 || iId >= m_aFormatStrings.Count)
				return String.Format("Unknown message id: {0}", iId);

			strMessage = (m_aFormatStrings[iId] != null) ? m_aFormatStrings[iId].ToString() : "";

			// One pass, so %10 is not read as %1 and an argument holding "%2" stays as it is;
			// a %n with no argument stays in the text
			strMessage = Regex.Replace(strMessage, "%([0-9]+)", delegate(Match m)
			{
				int n = Int32.Parse(m.Groups[1].Value);
				if (aArgs == null || n < 1 || n > aArgs.Length) return m.Value;
				return (aArgs[n - 1] != null) ? aArgs[n - 1].ToString() : "";
			});
			return strMessage;
		}

		public ArrayList FormatStrings
		{
			get { return m_aFormatStrings; }
		}
	}
}
