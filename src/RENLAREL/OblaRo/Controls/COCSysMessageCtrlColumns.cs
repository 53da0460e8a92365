/*
 * Describes list control columns. Each column keeps its title, width and alignment in a Windows
 * Forms ColumnHeader, while its text and image index are stored separately. Name, Width and
 * Alignment read and write straight through to that header. The collection keeps columns in a
 * CollectionBase list and looks them up by header text, ignoring case.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Media;


#pragma warning disable 1591

namespace RENLAREL.OblaRo.Controls
{
	public class COCSysMessageCtrlColumn
	{
		/// <summary>
		/// Created with the object and never reassigned, so the null checks in the properties never
		/// take their fallback branch.
		/// </summary>
		private ColumnHeader		m_ctrlHeader = new ColumnHeader();
		private string				m_strText = "";
		private int					m_iImage = -1;

		public COCSysMessageCtrlColumn()
		{
			// A width of -2 asks the Windows Forms header to size itself to its text.
			Initialize("", -2, HorizontalAlignment.Left);
		}

		public COCSysMessageCtrlColumn(string strName)
		{
			Initialize(strName, -2, HorizontalAlignment.Left);
		}

		public COCSysMessageCtrlColumn(string strName, int iWidth)
		{
			Initialize(strName, iWidth, HorizontalAlignment.Left);
		}

		public COCSysMessageCtrlColumn(string strName, int iWidth, HorizontalAlignment eHorizontal)
		{
			Initialize(strName, iWidth, eHorizontal);
		}

		public void Initialize(string strName, int iWidth, System.Windows.Forms.HorizontalAlignment eHorizontal)
		{	
			// A null name leaves the header's current text unchanged.
			if (strName != null)
				m_ctrlHeader.Text = strName;
			m_ctrlHeader.Width = iWidth;
			m_ctrlHeader.TextAlign = eHorizontal;
		}

		public ColumnHeader Header
		{
			get { return m_ctrlHeader; }
		}

		public string Text
		{
			get { return m_strText;	}
			set { m_strText = value; }
		}

		public int Image
		{
			get { return m_iImage; }
			set { m_iImage = value; }
		}

		public string Name
		{
			get { return ((m_ctrlHeader != null) ? m_ctrlHeader.Text : ""); }
			set { if (m_ctrlHeader != null) m_ctrlHeader.Text = value; }
		}

		public int Width
		{
			get { return ((m_ctrlHeader != null) ? m_ctrlHeader.Width : 0); }
			set { if (m_ctrlHeader != null) m_ctrlHeader.Width = value; }
		}

		public HorizontalAlignment Alignment
		{
			get { return ((m_ctrlHeader != null) ? m_ctrlHeader.TextAlign : HorizontalAlignment.Left); }
			set { if (m_ctrlHeader != null) m_ctrlHeader.TextAlign = value; }
		}		
	}

	public class COCSysMessageCtrlColumns : CollectionBase
	{
		public COCSysMessageCtrlColumns()
		{
		}
		/// <summary>
		/// Returns the same column, or null if the list throws.
		/// </summary>
		public COCSysMessageCtrlColumn Add(COCSysMessageCtrlColumn ctrlColumn)
		{
			try
			{
				List.Add(ctrlColumn);
				return(ctrlColumn);
			}
			catch 
			{ 
				return null; 
			}
		}
		public void Remove(COCSysMessageCtrlColumn ctrlColumn)
		{
			try
			{
				// CollectionBase throws when the item is absent, so removing an unknown column
				// silently does nothing.
				List.Remove(ctrlColumn);
			}
			catch {}
		}
		public bool Contains(COCSysMessageCtrlColumn ctrlColumn)
		{
			return (List.Contains(ctrlColumn));
		}
		public COCSysMessageCtrlColumn Find(string strName)
		{
			foreach (COCSysMessageCtrlColumn ctrlColumn in List)
			{
				// Case-insensitive: "time" finds a column named "Time". If names are duplicated,
				// the first match wins.
				if (String.Compare(ctrlColumn.Name, strName, true) == 0)
					return ctrlColumn;
			}
			return null;
		}
		public COCSysMessageCtrlColumn this[int index]
		{
			// An out-of-range index throws from the list.
			get { return (List[index] as COCSysMessageCtrlColumn); }
		}
		public COCSysMessageCtrlColumn this[string strName]
		{
			get
			{
				foreach (COCSysMessageCtrlColumn ctrlColumn in List)
				{
					if (String.Compare(ctrlColumn.Name, strName, true) == 0)
						return (ctrlColumn as COCSysMessageCtrlColumn);
				}
				return null;
			}
		}
		public int IndexOf(COCSysMessageCtrlColumn value)
		{ 
			return (List.IndexOf(value)); 
		}
	}
}

#pragma warning restore 1591
