/*
 * An UltraTree node that can empty and collapse itself, and that orders itself against another
 * node by Index or by Text, as the tree sorter requests.
 */
using System;

using Infragistics.Win.UltraWinTree;

using RENLAREL.OblaRo.CSLib;

using Keys = Interop.Win32.OCVKeys;

namespace RENLAREL.OblaRo.Base.Controls
{
	/// <summary>
	/// This class defines the base tree node used by OblaRo.
	/// </summary>
	[Serializable()]
	public class COCBaseTreeNode : UltraTreeNode
	{
		#region Class Constructor

		public COCBaseTreeNode() : base()
		{
		}

		/// <summary>
		/// The key given to the base is empty; only the display text is set.
		/// </summary>
		public COCBaseTreeNode(string strText) : base(String.Empty,strText)
		{
		}

		#endregion

		#region Class Methods
		public virtual void Clear()
		{
			if (Nodes != null)
				Nodes.Clear();

			if (Expanded)
				Expanded = false;
		}

		public virtual int Compare(COCBaseTreeNode baseNode, EOCTreeSortFields eField,
			bool bCaseSensitive)
		{
			if (ReferenceEquals(this, baseNode))
				return 0;

			switch (eField)
			{
				// TreePosition compares the two nodes' positions and gives -1, 0 or 1.
				case EOCTreeSortFields.TreePosition:
					if (Index == baseNode.Index)
						return 0;
					else if (Index > baseNode.Index)
						return 1;
					else // this.Index < baseNode.Index
						return -1;
				case EOCTreeSortFields.Text:
				default:
					// Text, and any other field value, goes to COCHelper.StrCompare, with the case
					// flag inverted into an ignore-case argument.
					return COCHelper.StrCompare(Text, baseNode.Text, !bCaseSensitive);
			}
		}

		#endregion
	}
}
