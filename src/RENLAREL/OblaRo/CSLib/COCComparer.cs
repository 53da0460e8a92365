/*
 * Lets non-generic sorting compare objects that implement IOCComparable by handing each pair, with
 * the stored SortOn mode, to the first object's own Compare.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCComparer : IComparer
	{
		protected long m_lSortOn;

		public COCComparer()
		{
		}

        public COCComparer(long lSortOn)
        {
            m_lSortOn = lSortOn;
        }


        /// <summary>
        /// The same reference gives 0, while a failed cast or any exception from the objects'
        /// comparison gives -1.
        /// </summary>
        int IComparer.Compare(Object O1, Object O2)
        {
            try
            {
                if (Object.ReferenceEquals(O1, O2)) return 0;
                IOCComparable O1Comparable = (IOCComparable)O1;
                IOCComparable O2Comparable = (IOCComparable)O2;
                return O1Comparable.Compare(O2Comparable, this.SortOn);
            }
            catch { return -1; }
        }


        public long SortOn
        {
            get { return m_lSortOn; }
            set { m_lSortOn = value; }
        }
	}
}
