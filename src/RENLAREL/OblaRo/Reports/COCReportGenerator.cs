using System;
using System.Globalization;

namespace RENLAREL.OblaRo.Reports
{
	/// <summary>
	/// Helpers shared by the report generators.
	/// </summary>
	public class COCReportGenerator
	{
		//--------------------------------------------
		// FormatReportDate: a date as the reports show it (mm/dd/yyyy); text that is no date is kept as it is
		//--------------------------------------------
		public static string FormatReportDate(string strDate)
		{
			DateTime dtDate;

			if (strDate == null)
				return "";

			if (DateTime.TryParse(strDate.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out dtDate)
				|| DateTime.TryParse(strDate.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
				return dtDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

			return strDate.Trim();
		} // FormatReportDate
	}
}
