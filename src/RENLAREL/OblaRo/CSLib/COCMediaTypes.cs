/*
 * The top-level media kinds a case holds (documents, audio-visual recordings, depositions and
 * presentations), each a COCMediaType, found by its top-level type.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCMediaTypes : IEnumerable
	{
		private ArrayList m_aMediaTypes = new ArrayList();

		public COCMediaTypes()
		{
			m_aMediaTypes.Add(new COCMediaType(EOCMediaTypes.Document, "Documents"));
			m_aMediaTypes.Add(new COCMediaType(EOCMediaTypes.AudioVisual, "Audio Visual"));
			m_aMediaTypes.Add(new COCMediaType(EOCMediaTypes.Deposition, "Depositions"));
			m_aMediaTypes.Add(new COCMediaType(EOCMediaTypes.Presentation, "Presentations"));
		}

		/// <summary>True for media built from other media (a presentation's scenes play other records).</summary>
		public static bool IsCompositeMedia(EOCMediaTypes eMediaType)
		{
			return eMediaType == EOCMediaTypes.Presentation;
		}

		public COCMediaType Find(EOCMediaTypes eL1Type)
		{
			foreach (COCMediaType mediaType in m_aMediaTypes)
			{
				if (mediaType.L1Type == eL1Type) return mediaType;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_aMediaTypes.GetEnumerator();
		}

		public int Count
		{
			get { return m_aMediaTypes.Count; }
		}
	}
}
