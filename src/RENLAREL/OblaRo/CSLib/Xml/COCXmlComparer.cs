/*
 * Sorts COCXmlBase objects by passing each pair to the first object's own Compare, together with
 * the sort key held in m_lSortOn. This lets collection sorts order them by a key chosen at
 * construction or through SortOn. Identical references compare equal without that call. Any
 * exception from the comparison is reported through the event trigger and turned into -1 rather
 * than thrown.
 */
using System;
using System.Collections;
namespace RENLAREL.OblaRo.CSLib.Xml
{
    /// <summary>
    /// Comparer class for XML objects
    /// </summary>
    public class COCXmlComparer : IComparer
    {
        /// <summary>
        /// Sort key passed unchanged to COCXmlBase.Compare; it stays zero unless set by the
        /// overloaded constructor or SortOn.
        /// </summary>
        protected long m_lSortOn;
        COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        //=[ Public Interface ]=========================================================
        /// <summary>
        /// Default constructor
        /// </summary>
        public COCXmlComparer()
        {
            m_sysEventTrigger.Name = "XML Comparer";
        }
        /// <summary>
        /// Overloaded constructor
        /// </summary>
        public COCXmlComparer(long lSortOn)
        {
            m_lSortOn = lSortOn;
            m_sysEventTrigger.Name = "XML Comparer";
        }
        /// <summary>
        /// Custom compare method
        /// compare the two provided xml objects
        /// </summary>
        /// <param name="x">IXmlBase object being compared</param>
        /// <param name="y">IXmlBase object being compared</param>
        /// <returns>
        /// if x is less than y
        ///   An integer less than zero
        /// if x equals y
        ///   0
        /// if x is greater than y
        ///   An integer greater than zero
        /// </returns>
        int IComparer.Compare(Object x, Object y)
        {
            // The casts run outside the try in the protected Compare, so an argument that is not a
            // COCXmlBase throws here instead of being reported.
            return(Compare((COCXmlBase)x, (COCXmlBase)y));
        }


        /// <summary>
        /// Compare two XmlBase objects
        /// </summary>
        /// <param name="xml1">COCXmlBase object being compared</param>
        /// <param name="xml2">O COCXmlBase object being compared</param>
        /// <returns>
        /// -1 if xml1 is less than xml2
        ///  0 if xml1 is equal to xml2
        ///  1 if xml1 is greater than xml2
        /// </returns>
        protected int Compare(COCXmlBase xml1, COCXmlBase xml2)
        {
            int nCompare = -1;
            try
            {
                // Also true when both are null, giving 0; a null xml1 with a non-null xml2 throws
                // inside the try and yields -1.
                if(Object.ReferenceEquals(xml1, xml2))
                {
                    nCompare = (int)0;
                }
                else
                {
                    return(xml1.Compare(xml2, m_lSortOn));
                }
            }
            catch(Exception e)
            {
                m_sysEventTrigger.FireError(this, "Compare", "Exception raised comparing XML:", e);
                nCompare = -1;
            }
            return(nCompare);
        }
        public COCSysEventTrigger SysEventTrigger
        {
            get { return(m_sysEventTrigger); }
        }

        /// <summary>
        /// Can be changed between sorts so one comparer is reused with a different key.
        /// </summary>
        public long SortOn
        {
            get { return(m_lSortOn); }
            set { m_lSortOn = value; }
        }
    }     // end public class COCXmlComparer
}
