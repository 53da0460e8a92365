/*
 * A message list: a details list view whose columns are the COCSysMessageCtrlColumn objects in
 * Columns. The caller stages each column's Text (and Image) and calls Add to append one row from
 * them, at the top or the bottom, keeping at most MaxRows rows when MaxRows is above zero. Rebuild
 * lays the columns out again after Columns changes. Save writes the rows as tab separated lines.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Controls
{
	public class COCSysMessageCtrl : UserControl
	{
		private ListView					m_ctrlList = new ListView();
		private COCSysMessageCtrlColumns	m_aColumns = new COCSysMessageCtrlColumns();
		private EOCSysMessageCtrlFormats	m_eFormat = EOCSysMessageCtrlFormats.PlainText;
		private bool						m_bAddTop = true;
		private bool						m_bClearOnDblClick = true;
		private bool						m_bShowImage = true;
		private int							m_iMaxRows;

		public COCSysMessageCtrl()
		{
			m_ctrlList.Dock = DockStyle.Fill;
			m_ctrlList.View = View.Details;
			m_ctrlList.FullRowSelect = true;
			m_ctrlList.HideSelection = false;
			m_ctrlList.MultiSelect = false;
			m_ctrlList.DoubleClick += new EventHandler(OnListDblClick);
			Controls.Add(m_ctrlList);
		}

		/// <summary>
		/// Lays out the list's columns from Columns; the rows are cleared.
		/// </summary>
		public void Rebuild()
		{
			m_ctrlList.BeginUpdate();
			m_ctrlList.Items.Clear();
			m_ctrlList.Columns.Clear();
			foreach (COCSysMessageCtrlColumn ctrlColumn in m_aColumns)
				m_ctrlList.Columns.Add(ctrlColumn.Header);
			m_ctrlList.EndUpdate();
		}

		/// <summary>
		/// Adds one row holding each column's current Text; false when there are no columns.
		/// </summary>
		public bool Add()
		{
			ListViewItem item = null;

			foreach (COCSysMessageCtrlColumn ctrlColumn in m_aColumns)
			{
				if (item == null)
					item = new ListViewItem(ctrlColumn.Text, m_bShowImage ? ctrlColumn.Image : -1);
				else
					item.SubItems.Add(ctrlColumn.Text);
			}
			if (item == null)	return false;

			if (m_bAddTop)	m_ctrlList.Items.Insert(0, item);
			else			m_ctrlList.Items.Add(item);

			// drop the oldest rows past the limit
			while (m_iMaxRows > 0 && m_ctrlList.Items.Count > m_iMaxRows)
				m_ctrlList.Items.RemoveAt(m_bAddTop ? m_ctrlList.Items.Count - 1 : 0);

			item.EnsureVisible();
			return true;
		}

		private void Clear()
		{
			m_ctrlList.Items.Clear();
		}

		/// <summary>
		/// Writes the rows, one tab separated line each, after a line of column names when
		/// bHeaders is set; the file is replaced when bOverwrite is set, else appended to.
		/// </summary>
		public bool Save(string strFileSpec, bool bHeaders, bool bOverwrite)
		{
			try
			{
				using (StreamWriter writer = new StreamWriter(strFileSpec, !bOverwrite))
				{
					if (bHeaders)
					{
						string[] aNames = new string[m_aColumns.Count];
						for (int i = 0; i < m_aColumns.Count; i++)	aNames[i] = m_aColumns[i].Name;
						writer.WriteLine(String.Join("\t", aNames));
					}
					foreach (ListViewItem item in m_ctrlList.Items)
					{
						string[] aTexts = new string[item.SubItems.Count];
						for (int i = 0; i < item.SubItems.Count; i++)	aTexts[i] = item.SubItems[i].Text;
						writer.WriteLine(String.Join("\t", aTexts));
					}
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		private void OnListDblClick(object sender, EventArgs e)
		{
			if (m_bClearOnDblClick)	Clear();
		}

		public COCSysMessageCtrlColumns Columns
		{
			get { return m_aColumns; }
		}
		public int Count
		{
			get { return m_ctrlList.Items.Count; }
		}
		public EOCSysMessageCtrlFormats Format
		{
			get { return m_eFormat; }
			set { m_eFormat = value; }
		}
		public bool AddTop
		{
			get { return m_bAddTop; }
			set { m_bAddTop = value; }
		}
		public bool ClearOnDblClick
		{
			get { return m_bClearOnDblClick; }
			set { m_bClearOnDblClick = value; }
		}
		public bool ShowImage
		{
			get { return m_bShowImage; }
			set { m_bShowImage = value; }
		}
		public bool ShowHeaders
		{
			get { return m_ctrlList.HeaderStyle != ColumnHeaderStyle.None; }
			set { m_ctrlList.HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None; }
		}
		/// <summary>
		/// Zero keeps every row.
		/// </summary>
		public int MaxRows
		{
			get { return m_iMaxRows; }
			set { m_iMaxRows = value; }
		}
		/// <summary>
		/// The selected row, or -1; setting -1 clears the selection.
		/// </summary>
		public int SelectedIndex
		{
			get { return (m_ctrlList.SelectedIndices.Count > 0) ? m_ctrlList.SelectedIndices[0] : -1; }
			set
			{
				m_ctrlList.SelectedIndices.Clear();
				if (value >= 0 && value < m_ctrlList.Items.Count)	m_ctrlList.SelectedIndices.Add(value);
			}
		}
	}
}
