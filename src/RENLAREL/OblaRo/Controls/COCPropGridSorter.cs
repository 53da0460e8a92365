/*
 * Orders Infragistics grid cells by the IOCPropGridCtrl objects held in their values. The sorter
 * stores a sort key, set at construction or through SortOn, and passes it unchanged to each
 * control's own Compare method, which decides the order. Nulls and failures make a pair compare as
 * equal.
 */
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Controls
{
    public class COCPropGridSorter : System.Collections.IComparer
    {
        /// <summary>
        /// Sort key handed to IOCPropGridCtrl.Compare; the parameterless constructor sets it to 0.
        /// </summary>
        private long m_lSortOn;

        // --- Constructors ---

        public COCPropGridSorter()
        {
            m_lSortOn = 0;
        }

        public COCPropGridSorter(long lSortOn)
        {
            m_lSortOn = lSortOn;
        }

        // --- IComparer Interface Implementation

        int System.Collections.IComparer.Compare(object O1, object O2)
        {
            int iRetVal = 0;
            Infragistics.Win.UltraWinGrid.UltraGridCell oCell1;
            Infragistics.Win.UltraWinGrid.UltraGridCell oCell2;
            IOCPropGridCtrl oPropCtrl1 = null;
            IOCPropGridCtrl oPropCtrl2 = null;

            try
            {
                oCell1 = (UltraGridCell)O1;
                oCell2 = (UltraGridCell)O2;

                if (oCell1 != null)
                {
                    // The cast throws if the value is not an IOCPropGridCtrl, and the catch then
                    // leaves the result at 0.
                    oPropCtrl1 = (IOCPropGridCtrl)oCell1.Value;
                }

                if (oCell2 != null)
                {
                    oPropCtrl2 = (IOCPropGridCtrl)oCell2.Value;
                }

                // If either cell or its value is null, the pair counts as equal, so nulls are not
                // sorted first or last.
                if (oPropCtrl1 != null && oPropCtrl2 != null)
                {
                    // The same instance gives 0 without calling Compare.
                    if (object.ReferenceEquals(oPropCtrl1, oPropCtrl2))
                    {
                        iRetVal = 0;  /* They are equal */
                    }
                    else
                    {
                        iRetVal = oPropCtrl1.Compare(oPropCtrl2,m_lSortOn);
                    }
                }
            }
            catch
            {
                // Ignore problems
            }

            // Also 0 whenever any step above threw.
            return(iRetVal);			
        }

        // --- Public Properties ---

        public long SortOn
        {
            get
            {
                return (m_lSortOn);
            }

            set
            {
                m_lSortOn = value;
            }
        }
    }
}
