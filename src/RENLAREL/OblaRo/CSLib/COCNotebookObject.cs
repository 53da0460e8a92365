/*
 * One entry of a notebook file: a notebook (Name, with child entries) or a media entry (MediaID,
 * the barcode of the media it points at). SetProperties takes an entry from a case notebook record;
 * the children are added by the caller.
 */
using System;

using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCNotebookObject : IOCComparable
	{
		private string m_strName = "";
		private string m_strMediaID = "";
		private int m_iDisplayOrder = 0;
		private int m_iFlags = 0;
		private COCNotebookObjects m_children = new COCNotebookObjects();
		private CCxNotebookRecord m_cxNotebook = null;

		public COCNotebookObject()
		{
		}

		public COCNotebookObject(COCNotebookObject O)
		{
			if (O != null)
			{
				m_strName = O.m_strName;
				m_strMediaID = O.m_strMediaID;
				m_iDisplayOrder = O.m_iDisplayOrder;
				m_iFlags = O.m_iFlags;
				m_cxNotebook = O.m_cxNotebook;
				m_children.Copy(O.m_children);
			}
		}

		int IOCComparable.Compare(IOCComparable O, long lSortOn)
		{
			COCNotebookObject notebookObject = O as COCNotebookObject;

			if (notebookObject == null) return -1;
			if (lSortOn == COCNotebookObjects.SORT_ON_ORDER)
				return m_iDisplayOrder.CompareTo(notebookObject.m_iDisplayOrder);
			return String.Compare(IsMedia ? m_strMediaID : m_strName, notebookObject.IsMedia ? notebookObject.m_strMediaID : notebookObject.m_strName, true);
		}

		public void Clear()
		{
			m_children.Clear(true);
		}

		/// <summary>Takes the entry from the case notebook record (a media entry keeps its source's barcode).</summary>
		public void SetProperties(CCxNotebookRecord cxNotebook)
		{
			m_cxNotebook = cxNotebook;
			m_strName = cxNotebook.GetName(true);
			m_strMediaID = cxNotebook.IsMedia() ? cxNotebook.GetBarcode() : "";
			m_iDisplayOrder = (int)cxNotebook.DisplayOrder;
			m_iFlags = (int)cxNotebook.Flags;
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = (value != null) ? value : ""; }
		}

		public string MediaID
		{
			get { return m_strMediaID; }
			set { m_strMediaID = (value != null) ? value : ""; }
		}

		public int DisplayOrder
		{
			get { return m_iDisplayOrder; }
			set { m_iDisplayOrder = value; }
		}

		public int Flags
		{
			get { return m_iFlags; }
			set { m_iFlags = value; }
		}

		/// <summary>A media entry (flag 1, as on the notebook record) points at media by MediaID; a notebook entry has a name and children.</summary>
		public bool IsMedia
		{
			get { return (m_iFlags & 1) != 0 || m_strMediaID.Length > 0; }
		}

		public COCNotebookObjects Children
		{
			get { return m_children; }
		}

		/// <summary>The case notebook record this entry was taken from, if any.</summary>
		public CCxNotebookRecord INotebook
		{
			get { return m_cxNotebook; }
		}
	}
}
