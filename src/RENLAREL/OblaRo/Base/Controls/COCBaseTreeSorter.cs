/*
 * Orders tree nodes for a sorted collection by one field, with optional case sensitivity and a
 * choice of direction, and hands the field comparison to each node's Compare. Two sorters are
 * equal when SortOn, Ascending and CaseSensitive match. Copy and the copy constructor transfer
 * those same three settings. Each sorter also owns its own COCSysEventTrigger, exposed through
 * SysEventTrigger.
 */
using System;
using System.Collections;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Base.Controls
{
	/// <summary>
	/// Base tree sorter class.
	/// </summary>
	public class COCBaseTreeSorter : IComparer
	{
		#region Class Variables

		private bool m_bCaseSensitive = false;

		/// <summary>
		/// A new trigger is created for each instance; only the parameterless constructor sets its
		/// name.
		/// </summary>
		private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		private EOCTreeSortFields m_eSortOn = EOCTreeSortFields.Text;

		private bool m_bAscending = true;

		#endregion

		#region Class Constructor

		public COCBaseTreeSorter()
		{
			m_sysEventTrigger.Name = "Base Tree Sorter";
		}

		public COCBaseTreeSorter(COCBaseTreeSorter baseSorter)
		{
			// copy the contents of the sorter to this sorter
			Copy(baseSorter);
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// returns true if the two base sorters are the same, false otherwise
		/// </summary>
		/// <param name="O"></param>
		/// <returns></returns>
		public override bool Equals(object O)
		{
			COCBaseTreeSorter baseSorter = null;
			// The exact type must match, so a subclass instance never equals a base sorter, even
			// with identical settings.
			if (O == null || this.GetType() != O.GetType())
			{
				return false;
			}

			baseSorter = (COCBaseTreeSorter)O;

			// skip base
			if (this.m_eSortOn != baseSorter.SortOn)
				return false;
			if (this.m_bAscending != baseSorter.Ascending)
				return false;
			if (this.m_bCaseSensitive != baseSorter.CaseSensitive)
				return false;

			return true;
		}

		public static bool operator==(COCBaseTreeSorter baseSorter1,
			COCBaseTreeSorter baseSorter2)
		{	
			// The casts to object keep these null checks from calling this operator again.
			if (((object)baseSorter1 == null && (object)baseSorter2 != null) ||
				((object)baseSorter1 != null && (object)baseSorter2 == null))
			{
				return false;
			}
			else if ((object)baseSorter1 == null && (object)baseSorter2 == null)
			{
				return true;
			}
			else
			{
				// With both sorters present, the result comes from Equals, which compares the
				// three settings.
				return baseSorter1.Equals(baseSorter2);
			}
		}

		public static bool operator!=(COCBaseTreeSorter baseSorter1, 
			COCBaseTreeSorter baseSorter2)
		{
			if (((object)baseSorter1 == null && (object)baseSorter2 != null) ||
				((object)baseSorter1 != null && (object)baseSorter2 == null))
			{
				return true;
			}
			else if ((object)baseSorter1 == null && (object)baseSorter2 == null)
			{
				return false;
			}
			else
			{
				return !baseSorter1.Equals(baseSorter2);
			}
		}

		public override int GetHashCode()
		{
			return (m_eSortOn.GetHashCode() * 31 + m_bAscending.GetHashCode()) * 31
				+ m_bCaseSensitive.GetHashCode();
		}


		/// <summary>
		/// Only the sort settings are copied, and the trigger stays this instance's own; a null
		/// baseSorter throws here.
		/// </summary>
		public void Copy(COCBaseTreeSorter baseSorter)
		{
			m_bAscending = baseSorter.Ascending;
			m_bCaseSensitive = baseSorter.CaseSensitive;
			m_eSortOn = baseSorter.SortOn;
		}

		int IComparer.Compare(object O1, object O2)
		{
			// Both arguments are cast directly, so a non-node item throws InvalidCastException
			// here, outside the catch in Compare.
			return Compare((COCBaseTreeNode)O1, (COCBaseTreeNode)O2);
		}



		/// <summary>
		/// sorts in a normal order (BelowTop)
		/// </summary>
		/// <param name="baseNode1"></param>
		/// <param name="baseNode2"></param>
		/// <returns></returns>
		protected virtual int Compare(COCBaseTreeNode baseNode1, 
			COCBaseTreeNode baseNode2)
		{
			// start with default that swaps these two objects
			int ret = -1;

			// If the node comparison throws, for example when baseNode1 is null, ret keeps its
			// starting value of -1.
			try
			{
				// if the references are the same, don't need to go
				// through the sorting masochism
				if (ReferenceEquals(baseNode1, baseNode2))
				{
					ret = 0;
				}
				else
				{
					// Descending order flips the sign afterward: a node result of 1 becomes -1,
					// and the -1 left by an exception becomes 1.
					ret = baseNode1.Compare(baseNode2, m_eSortOn, 
						m_bCaseSensitive);
				}
			}
			catch
			{
			}

			// adjust ascending/descending
			if (!m_bAscending)
				ret *= -1;

			// return the value
			return ret;
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Gets the sys event trigger.
		/// </summary>
		public COCSysEventTrigger SysEventTrigger {
			get {return m_sysEventTrigger;}
		}

		/// <summary>
		/// gets or sets what field to sort on
		/// </summary>
		public EOCTreeSortFields SortOn
		{
			get { return m_eSortOn; }
			set { m_eSortOn = value; }
		}
		      
		/// <summary>
		/// determines if item is case sensitive
		/// </summary>
		public bool CaseSensitive
		{
			get { return m_bCaseSensitive; }
			set { m_bCaseSensitive = value; }
		}
	      
		/// <summary>
		/// gets or sets the sorted direction of each item when added
		/// </summary>
		public bool Ascending
		{
			get { return m_bAscending; }
			set { m_bAscending = value; }
		}

		#endregion		
	}
}
