/*
 * One kind of file a case registers: its source type, the media it becomes, its file extensions,
 * and whether each file is one item of a source folder (SingleFile: images, videos, and depositions,
 * which take their videos from the same folder) or a whole source by itself (multi-page documents).
 */
using System;
using System.IO;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCSourceType
	{
		private EOCSourceTypes m_eSourceType;
		private EOCMediaTypes m_eMediaType;
		private string m_strName;
		private string[] m_aExtensions;
		private bool m_bSingleFile;

		public COCSourceType(EOCSourceTypes eSourceType, EOCMediaTypes eMediaType, string strName, bool bSingleFile, params string[] aExtensions)
		{
			m_eSourceType = eSourceType;
			m_eMediaType = eMediaType;
			m_strName = strName;
			m_bSingleFile = bSingleFile;
			m_aExtensions = aExtensions;
		}

		/// <summary>True when the file's extension is one of this type's.</summary>
		public bool Matches(string strFilename)
		{
			string strExtension = Path.GetExtension((strFilename != null) ? strFilename : "").TrimStart('.');

			foreach (string strExt in m_aExtensions)
			{
				if (String.Compare(strExt, strExtension, true) == 0) return true;
			}
			return false;
		}

		/// <summary>The open-file filter's description, e.g. "Deposition Files (*.xml)".</summary>
		public string GetSelectFilesString()
		{
			return String.Format("{0} Files ({1})", m_strName, GetWndFilterString());
		}

		/// <summary>The open-file filter's patterns, e.g. "*.tif;*.jpg".</summary>
		public string GetWndFilterString()
		{
			return "*." + String.Join(";*.", m_aExtensions);
		}

		public EOCSourceTypes SourceType
		{
			get { return m_eSourceType; }
		}

		public EOCMediaTypes MediaType
		{
			get { return m_eMediaType; }
		}

		public bool SingleFile
		{
			get { return m_bSingleFile; }
		}
	}
}
