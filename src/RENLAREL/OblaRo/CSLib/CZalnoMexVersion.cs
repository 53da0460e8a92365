/*
 * The version of the program's own library (this assembly).
 */
using System.Reflection;

namespace RENLAREL.OblaRo.CSLib
{
	public class CZalnoMexVersion : COCBaseVersion
	{
		public CZalnoMexVersion() : base()
		{
			SetOCLocation(Assembly.GetExecutingAssembly().Location);
		}
	}
}
