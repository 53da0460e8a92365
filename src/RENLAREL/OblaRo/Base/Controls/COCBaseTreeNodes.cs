/*
 * A typed wrapper over COCSortedCollection for tree nodes. It forwards removes, lookups and
 * navigation to the base and casts each result back to COCBaseTreeNode. A COCBaseTreeSorter acts
 * as the base comparer.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.Base.Controls
{
	/// <summary>
	/// Collection of tree nodes.
	/// </summary>
	public class COCBaseTreeNodes : RENLAREL.OblaRo.CSLib.COCSortedCollection
	{
		public COCBaseTreeNodes() : base()
		{
		}

		/// <summary>
		/// The given sorter becomes the comparer that the base collection uses.
		/// </summary>
		public COCBaseTreeNodes(COCBaseTreeSorter baseSorter) : base(baseSorter)
		{
		}


		/// <summary>
		/// convenience function that performs a remove and ignores errors if object not found
		/// </summary>
		/// <param name="baseNode"></param>
		public void Remove(COCBaseTreeNode baseNode)
		{
			try
			{
				// Any exception from the base remove is swallowed, so the caller is never told the
				// node was missing or the remove failed.
				Remove((object)baseNode);
			}
			catch
			{}
		}
		      		      

		/// <summary>
		/// Determines if the specified node is in the collection.
		/// </summary>
		/// <param name="baseNode"></param>
		/// <returns></returns>
		public bool Contains(COCBaseTreeNode baseNode)
		{
			return Contains((object)baseNode);
		}

		/// <summary>
		/// Gets the node at the index postion.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public COCBaseTreeNode GetAt(int index)
		{
			// The as-cast yields null, rather than throwing, when the stored item is not a
			// COCBaseTreeNode.
			return base.GetAt(index) as COCBaseTreeNode;
		}

		/// <summary>
		/// Gets the next node starting with the specified object.
		/// </summary>
		/// <param name="O"></param>
		/// <returns></returns>
		public COCBaseTreeNode GetNext(object O)
		{
			return base.GetNext(O) as COCBaseTreeNode;
		}

		/// <summary>
		/// Gets the previous node before the specified object.
		/// </summary>
		/// <param name="O"></param>
		/// <returns></returns>
		public COCBaseTreeNode GetPrevious(object O)
		{
			return base.GetPrevious(O) as COCBaseTreeNode;
		}

		/// <summary>
		/// Gets the first node in the list.
		/// </summary>
		/// <returns></returns>
		public COCBaseTreeNode GetFirst()
		{
			return base.GetFirst() as COCBaseTreeNode;
		}


		/// <summary>
		/// Gets the last node in the list.
		/// </summary>
		/// <returns></returns>
		public COCBaseTreeNode GetLast()
		{
			return base.GetLast() as COCBaseTreeNode;
		}

		/// <summary>
		/// This indexer is read-only and goes through GetAt, so it also returns null for items of
		/// other types.
		/// </summary>
		public COCBaseTreeNode this[int index] 
		{
			get {
				return GetAt(index);
			}
		}

		/// <summary>
		/// returns the index of the object as defined by the object's compare operation
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(COCBaseTreeNode value)
		{
			return base.IndexOf((object)value);
		}

		/// <summary>
		/// Gets the sorter.
		/// </summary>
		public COCBaseTreeSorter Sorter
		{
			// The getter returns null when the base comparer is not a COCBaseTreeSorter; the
			// setter assigns straight to the base comparer.
			get {return Comparer as COCBaseTreeSorter;}
			set {Comparer = value;} 
		}

    }
}
