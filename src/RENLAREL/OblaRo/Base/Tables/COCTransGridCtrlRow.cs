/*
 * One row of the transcript grid, bound to one deposition line. Its public properties are the grid's
 * bound columns: GP (the page number, on the first line of a page only), GAD and GLI (image columns
 * for the active designation and the line's indicator), LN, QA (the prefix) and TEXT. Everything
 * else is reached through methods, so that it does not show as a column. The line image comes from
 * the segment break, pause and sync flags (image list: video break, selected designation, no sync,
 * extended pause, video break and pause).
 */
using System;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Base.Tables
{
	public class COCTransGridCtrlRow
	{
		private const int IMAGE_INDEX_VIDEO_BREAK = 0;
		private const int IMAGE_INDEX_NO_SYNC = 2;
		private const int IMAGE_INDEX_EXTENDED_PAUSE = 3;
		private const int IMAGE_INDEX_VIDEO_BREAK_AND_PAUSE = 4;

		private COCXmlDepoLine	m_xmlDepoLine;
		private string			m_strPage = "";
		private int				m_iGridIndex = -1;
		private bool			m_bSegmentBreak;
		private bool			m_bShowPause;

		public COCTransGridCtrlRow()
		{
		}

		public COCXmlDepoLine GetXmlDepoLine()					{ return m_xmlDepoLine; }
		public void SetXmlDepoLine(COCXmlDepoLine xmlDepoLine)	{ m_xmlDepoLine = xmlDepoLine; }
		public long GetPGLN()			{ return (m_xmlDepoLine != null) ? m_xmlDepoLine.PGLN : -1; }
		public long GetPage()			{ return (m_xmlDepoLine != null) ? m_xmlDepoLine.Page : -1; }
		public string GetXmlVideoID()	{ return (m_xmlDepoLine != null) ? m_xmlDepoLine.VideoID : ""; }
		public bool GetSynchronized()	{ return m_xmlDepoLine != null && m_xmlDepoLine.IsSynched; }
		/// <summary>
		/// Seconds the line plays, 0 when it is not synchronized.
		/// </summary>
		public double GetDuration()
		{
			return GetSynchronized() ? m_xmlDepoLine.VideoStop - m_xmlDepoLine.VideoStart : 0.0;
		}
		public int GetGridIndex()					{ return m_iGridIndex; }
		public void SetGridIndex(int iGridIndex)	{ m_iGridIndex = iGridIndex; }
		public bool GetSegmentBreak()				{ return m_bSegmentBreak; }
		public void SetSegmentBreak(bool bBreak)	{ m_bSegmentBreak = bBreak; }
		public void SetShowPause(bool bShowPause)	{ m_bShowPause = bShowPause; }
		/// <summary>
		/// The line indicator image, or -1 for none.
		/// </summary>
		public int GetImageIndex()
		{
			if (m_bSegmentBreak)	return m_bShowPause ? IMAGE_INDEX_VIDEO_BREAK_AND_PAUSE : IMAGE_INDEX_VIDEO_BREAK;
			if (m_bShowPause)		return IMAGE_INDEX_EXTENDED_PAUSE;
			if (!GetSynchronized())	return IMAGE_INDEX_NO_SYNC;
			return -1;
		}
		/// <summary>
		/// "page:line" and the line's full text, tab separated.
		/// </summary>
		public override string ToString()
		{
			return (m_xmlDepoLine != null) ? COCHelper.PGLNToString(m_xmlDepoLine.PGLN) + "\t" + m_xmlDepoLine.GetFullText() : "";
		}

		/* ----- bound columns ----- */

		public string GP
		{
			get { return m_strPage; }
			set { m_strPage = value; }
		}
		public string GAD
		{
			get { return ""; }
		}
		public string GLI
		{
			get { return ""; }
		}
		public string LN
		{
			get { return (m_xmlDepoLine != null) ? m_xmlDepoLine.Line.ToString() : ""; }
		}
		public string QA
		{
			get { return (m_xmlDepoLine != null) ? m_xmlDepoLine.Prefix : ""; }
		}
		public string TEXT
		{
			get { return (m_xmlDepoLine != null) ? m_xmlDepoLine.Text : ""; }
		}
	}
}
