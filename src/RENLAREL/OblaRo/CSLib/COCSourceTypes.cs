/*
 * The kinds of files a case registers, found by source type or from a file name's extension. A
 * PDF is a multi-page source (split into pages) when multi-page files are split, else a document
 * page like an image. A deposition is an XML deposition or a sync .mdb, which the registrar converts.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCSourceTypes : IEnumerable
	{
		private ArrayList m_aSourceTypes = new ArrayList();

		public COCSourceTypes()
		{
			m_aSourceTypes.Add(new COCSourceType(EOCSourceTypes.Document, EOCMediaTypes.Document, "Document", true,
				"tif", "tiff", "jpg", "jpeg", "png", "bmp", "gif", "pdf"));
			m_aSourceTypes.Add(new COCSourceType(EOCSourceTypes.MultiPage, EOCMediaTypes.Document, "Multi-Page Document", false,
				"pdf"));
			m_aSourceTypes.Add(new COCSourceType(EOCSourceTypes.AudioVisual, EOCMediaTypes.AudioVisual, "Audio Visual", true,
				"mpg", "mpeg", "mp4", "m4v", "wmv", "avi", "mov", "mp3", "wav", "wma"));
			m_aSourceTypes.Add(new COCSourceType(EOCSourceTypes.Deposition, EOCMediaTypes.Deposition, "Deposition", true,
				"xml", "mdb"));
		}

		public COCSourceType Find(EOCSourceTypes eSourceType)
		{
			foreach (COCSourceType sourceType in m_aSourceTypes)
			{
				if (sourceType.SourceType == eSourceType) return sourceType;
			}
			return null;
		}

		/// <summary>The source type of the file, or null when the case can't register it.</summary>
		public COCSourceType FindFromFilename(string strFilename, bool bSplitMultiPageFiles)
		{
			foreach (COCSourceType sourceType in m_aSourceTypes)
			{
				if (sourceType.SourceType == EOCSourceTypes.MultiPage && !bSplitMultiPageFiles) continue;
				if (sourceType.SourceType == EOCSourceTypes.Document && bSplitMultiPageFiles && Find(EOCSourceTypes.MultiPage).Matches(strFilename)) continue;
				if (sourceType.Matches(strFilename)) return sourceType;
			}
			return null;
		}

		public COCSourceType FindFromFilename(string strFilename, COCRegisterSettings registerSettings)
		{
			return FindFromFilename(strFilename, (registerSettings == null) || registerSettings.SplitMultiPageFiles);
		}

		/// <summary>The file's source type when it is of eSourceType, else null.</summary>
		public COCSourceType CheckFile(string strFilename, EOCSourceTypes eSourceType)
		{
			COCSourceType sourceType = Find(eSourceType);
			return (sourceType != null && sourceType.Matches(strFilename)) ? sourceType : null;
		}

		/// <summary>The media the source type registers as; Unknown for none.</summary>
		public EOCMediaTypes GetMediaType(EOCSourceTypes eSourceType)
		{
			COCSourceType sourceType = Find(eSourceType);
			return (sourceType != null) ? sourceType.MediaType : EOCMediaTypes.Unknown;
		}

		public IEnumerator GetEnumerator()
		{
			return m_aSourceTypes.GetEnumerator();
		}
	}
}
