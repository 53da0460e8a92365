/*
 * Version helpers. A version reads major.minor.qef.build; packed, major.minor.qef compare as one
 * number (major * 1000000 + minor * 1000 + qef). A build number counts days from 1 January 2000,
 * so it also gives the build date. An instance reports the version of the file set by
 * SetOCLocation.
 */
using System;
using System.Reflection;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCBaseVersion
	{
		protected string m_strOCLocation = "";

		public COCBaseVersion()
		{
		}

		/// <summary>The file whose version this object reports.</summary>
		protected void SetOCLocation(string strLocation)
		{
			m_strOCLocation = (strLocation != null) ? strLocation : "";
		}

		public static long GetPackedVersion(int iMajor, int iMinor, int iQEF)
		{
			return ((long)iMajor * 1000000L) + ((long)iMinor * 1000L) + iQEF;
		}

		public static long GetPackedVersion(string strVersion)
		{
			int iMajor = 0, iMinor = 0, iQEF = 0, iBuild = 0;

			SplitVersion(strVersion, ref iMajor, ref iMinor, ref iQEF, ref iBuild);
			return GetPackedVersion(iMajor, iMinor, iQEF);
		}

		public static int GetBuild(string strVersion)
		{
			int iMajor = 0, iMinor = 0, iQEF = 0, iBuild = 0;

			SplitVersion(strVersion, ref iMajor, ref iMinor, ref iQEF, ref iBuild);
			return iBuild;
		}

		/// <summary>The date of the build (days from 1 January 2000).</summary>
		public static bool GetBuildAsDate(int iBuild, ref DateTime dtBuild)
		{
			if (iBuild <= 0) return false;
			dtBuild = new DateTime(2000, 1, 1).AddDays(iBuild);
			return true;
		}

		/// <summary>major.minor.qef.build; with bNoBuild the build is left out.</summary>
		public static string GetVersion(int iMajor, int iMinor, int iQEF, int iBuild, bool bNoBuild)
		{
			if (bNoBuild) return String.Format("{0}.{1}.{2}", iMajor, iMinor, iQEF);
			return String.Format("{0}.{1}.{2}.{3}", iMajor, iMinor, iQEF, iBuild);
		}

		/// <summary>Reads major.minor.qef.build; missing or non-numeric parts stay 0.</summary>
		public static bool SplitVersion(string strVersion, ref int iMajor, ref int iMinor, ref int iQEF, ref int iBuild)
		{
			string[] aParts = null;
			int[] aValues = new int[4];

			if (strVersion == null || strVersion.Trim().Length == 0) return false;
			aParts = strVersion.Trim().Split('.');
			for (int i = 0; i < aParts.Length && i < 4; i++)
				Int32.TryParse(aParts[i].Trim(), out aValues[i]);
			iMajor = aValues[0];
			iMinor = aValues[1];
			iQEF = aValues[2];
			iBuild = aValues[3];
			return true;
		}

		/// <summary>The file's version as major.minor.qef.build.</summary>
		public string Version
		{
			get
			{
				Version version = GetAssemblyVersion();
				return (version != null) ? GetVersion(version.Major, version.Minor, version.Build, version.Revision, false) : "";
			}
		}

		/// <summary>The file's version as major.minor.</summary>
		public string ShortVersion
		{
			get
			{
				Version version = GetAssemblyVersion();
				return (version != null) ? String.Format("{0}.{1}", version.Major, version.Minor) : "";
			}
		}

		private Version GetAssemblyVersion()
		{
			try
			{
				return AssemblyName.GetAssemblyName(m_strOCLocation).Version;
			}
			catch
			{
				return null;
			}
		}
	}
}
