/*
 * Base collection of the CSLib, Xml, Database and Studio collections. Holds its items in an
 * ArrayList and orders them through the IComparer in Comparer: with KeepSorted on, Add puts each
 * item after the last item that does not compare greater; with it off, items are appended and the
 * owner calls Sort once they are all in. Errors are reported through the SysEventTrigger.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCSortedCollection : IEnumerable
	{
		protected ArrayList				m_aList				= new ArrayList();
		protected IComparer				m_comparer			= null;
		protected bool					m_bKeepSorted		= true;
		protected bool					m_bIsSorted			= true;
		protected COCSysEventTrigger	m_sysEventTrigger	= new COCSysEventTrigger();

		public COCSortedCollection()
		{
		}

		public COCSortedCollection(IComparer comparer)
		{
			m_comparer = comparer;
		}

		/// <summary>Adds the object, in sorted position when KeepSorted is on; returns its index.</summary>
		public int Add(object O)
		{
			int iIndex = m_aList.Count;

			if (m_bKeepSorted && m_comparer != null)
			{
				if (!m_bIsSorted) Sort(true);
				// After the last item that does not compare greater, so equal items keep their order
				while (iIndex > 0 && m_comparer.Compare(m_aList[iIndex - 1], O) > 0)
					iIndex--;
				m_aList.Insert(iIndex, O);
			}
			else
			{
				m_aList.Add(O);
				m_bIsSorted = (m_aList.Count <= 1);
			}
			return iIndex;
		}

		public void AddRange(ICollection aObjects)
		{
			foreach (object O in aObjects) Add(O);
		}

		public void AddRange(COCSortedCollection aObjects)
		{
			foreach (object O in aObjects) Add(O);
		}

		public void Insert(int iIndex, object O)
		{
			m_aList.Insert(iIndex, O);
			m_bIsSorted = false;
		}

		public void InsertRange(int iIndex, ICollection aObjects)
		{
			m_aList.InsertRange(iIndex, aObjects);
			m_bIsSorted = false;
		}

		public void InsertRange(int iIndex, COCSortedCollection aObjects)
		{
			m_aList.InsertRange(iIndex, aObjects.m_aList);
			m_bIsSorted = false;
		}

		public void Remove(object O)
		{
			m_aList.Remove(O);
		}

		public void RemoveAt(int iIndex)
		{
			m_aList.RemoveAt(iIndex);
		}

		public bool Contains(object O)
		{
			return m_aList.Contains(O);
		}

		public int IndexOf(object O)
		{
			return m_aList.IndexOf(O);
		}

		public virtual void Clear()
		{
			m_aList.Clear();
			m_bIsSorted = true;
		}

		/// <summary>Sorts with the comparer (no comparer: the items' own IComparable).</summary>
		public void Sort()
		{
			Sort(true);
		}

		/// <summary>Sorts when bForce is set or the list is not known to be in order.</summary>
		public void Sort(bool bForce)
		{
			try
			{
				if (bForce || !m_bIsSorted)
				{
					if (m_comparer != null)
						m_aList.Sort(m_comparer);
					else
						m_aList.Sort();
					m_bIsSorted = true;
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "Sort", "Exception raised while sorting the collection", ex);
			}
		}

		public object GetAt(int iIndex)
		{
			if (iIndex < 0 || iIndex >= m_aList.Count) return null;
			return m_aList[iIndex];
		}

		public object GetFirst()
		{
			return GetAt(0);
		}

		public object GetLast()
		{
			return GetAt(m_aList.Count - 1);
		}

		/// <summary>The item after O, or null when O is last or not held.</summary>
		public object GetNext(object O)
		{
			int iIndex = m_aList.IndexOf(O);
			return (iIndex < 0) ? null : GetAt(iIndex + 1);
		}

		/// <summary>The item before O, or null when O is first or not held.</summary>
		public object GetPrevious(object O)
		{
			int iIndex = m_aList.IndexOf(O);
			return (iIndex < 0) ? null : GetAt(iIndex - 1);
		}

		public IEnumerator GetEnumerator()
		{
			return m_aList.GetEnumerator();
		}

		public object this[int iIndex]
		{
			get { return GetAt(iIndex); }
		}

		public int Count
		{
			get { return m_aList.Count; }
		}

		public IComparer Comparer
		{
			get { return m_comparer; }
			set { m_comparer = value; m_bIsSorted = (m_aList.Count <= 1); }
		}

		public bool KeepSorted
		{
			get { return m_bKeepSorted; }
			set { m_bKeepSorted = value; }
		}

		public bool IsSorted
		{
			get { return m_bIsSorted; }
			set { m_bIsSorted = value; }
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger; }
		}
	}
}
