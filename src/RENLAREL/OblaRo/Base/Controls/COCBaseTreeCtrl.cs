/*
 * Extends UltraTree with helpers that treat every node as a COCBaseTreeNode: single or multiple
 * selection, collecting selected nodes into a COCBaseTreeNodes list that can be kept in position
 * order, and node lookup by point or by the cursor. SetSelection replaces the current selection
 * with one node and can start editing it. EnsureVisible scrolls only when a node lies inside a
 * margin near the client edges. OnMouseDown uses three flags to decide whether a right click
 * selects the node under the mouse and whether clicking empty space clears the selection.
 */
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using Infragistics.Shared;

using RENLAREL.Win32;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Base.Controls
{
    public class COCBaseTreeCtrl : UltraTree
    {
        /// <summary>
        /// Placeholder error codes; each value is the position of a matching string added by
        /// FillFormatter.
        /// </summary>
        protected const int EF_BASETREECTRL_RESERVED_0       = 0;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_1       = 1;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_2       = 2;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_3       = 3;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_4       = 4;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_5       = 5;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_6       = 6;    // reserved for future use
        protected const int EF_BASETREECTRL_RESERVED_7       = 7;    // reserved for future use
        protected const int EF_BASETREECTRL_MAX              = 7;

        /// <summary>
        /// The image and scrollbar sizes serve only as edge margins in EnsureVisible's test for
        /// whether a node needs scrolling into view.
        /// </summary>
        protected const int OC_BASETREE_IMAGE_WIDTH              = 16;
        protected const int OC_BASETREE_IMAGE_HEIGHT             = 16;

        protected const int OC_BASETREE_SCROLLBAR_WIDTH          = 12;
        protected const int OC_BASETREE_SCROLLBAR_HEIGHT         = 12;

        // Member data
        protected bool m_bMRSelect;
        /// <summary>
        /// All three mouse flags default to false, so the custom click handling in OnMouseDown
        /// stays off until a property sets them.
        /// </summary>
        protected bool m_bMRClearSelections;
        protected bool m_bMLClearSelections;

        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        protected COCMessageFormatter m_errFormatter   = new COCMessageFormatter();

        public COCBaseTreeCtrl()
        {
            m_sysEventTrigger.Name     = "Base Tree Control";

            FillFormatter();
        }

        /// <summary>
        /// Any exception from clearing the nodes is swallowed, so Clear never throws.
        /// </summary>
        public virtual void Clear()
        {
            try
            {
                if (this.Nodes != null)    this.Nodes.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a node only when exactly one is selected; with none or several it returns null.
        /// Every selected node is assumed to be a COCBaseTreeNode.
        /// </summary>
        public virtual COCBaseTreeNode GetSelection()
        {
            if (this.SelectedNodes != null)
            {
                if (this.SelectedNodes.Count == 1)
                {
                    return (COCBaseTreeNode) this.SelectedNodes[0];
                }
            }

            return null;
        }
        public virtual int GetSelectionCount()
        {
            int iSelections = 0;

            if (this.SelectedNodes != null)    iSelections = this.SelectedNodes.Count;

            return iSelections;
        }

        public virtual COCBaseTreeNodes GetSelections()
        {
            return GetOCNodes(this.SelectedNodes, true);
        }
        public virtual COCBaseTreeNodes GetSelections(bool bSortByPosition)
        {
            return GetOCNodes(this.SelectedNodes, bSortByPosition);
        }
        /// <summary>
        /// The sorter is attached before any node is added, so the list is set to keep position
        /// order while it fills. A list passed in is appended to, not emptied. With a null argument
        /// it comes back untouched, and if a cast fails the nodes added so far are returned.
        /// </summary>
        public virtual COCBaseTreeNodes GetOCNodes(COCBaseTreeNodes baseNodes, SelectedNodesCollection aSelected,
                                                                               bool bSortByPosition)
        {
            COCBaseTreeSorter  aSorter  = null;

            try
            {
                if (baseNodes != null && aSelected != null)
                {
                    if (bSortByPosition)
                    {
                        aSorter = new COCBaseTreeSorter();

                        aSorter.SortOn    = EOCTreeSortFields.TreePosition;
                        aSorter.Ascending = true;

                        baseNodes.Sorter     = aSorter;
                        baseNodes.KeepSorted = true;
                    }

                    COCBaseTreeNode baseNode;

                    foreach (UltraTreeNode node in aSelected)
                    {
                        baseNode = (COCBaseTreeNode) node;

                        baseNodes.Add(baseNode);
                    }
                }
            }
            catch
            {
            }

            return baseNodes;
        }
        public virtual COCBaseTreeNodes GetOCNodes(SelectedNodesCollection aSelected,
                                                   bool bSortByPosition)
        {
            return GetOCNodes(new COCBaseTreeNodes(), aSelected, bSortByPosition);
        }
        public virtual COCBaseTreeNodes GetOCNodes(SelectedNodesCollection aSelected)
        {
            return GetOCNodes(aSelected, true);
        }

        public virtual COCBaseTreeNode GetNode(Point objPoint)
        {
            return (COCBaseTreeNode) GetNodeFromPoint(objPoint);
        }
        public virtual COCBaseTreeNode GetNode(int iX,int iY)
        {
            return (COCBaseTreeNode) GetNodeFromPoint(iX, iY);
        }
        /// <summary>
        /// Converts the screen cursor position into client coordinates, so this overload works
        /// outside mouse event handlers.
        /// </summary>
        public virtual COCBaseTreeNode GetNode()
        {
            Point objPoint = this.PointToClient(Cursor.Position);

            return (COCBaseTreeNode) GetNodeFromPoint(objPoint);
        }

        /// <summary>
        /// Deactivates and deselects the active node and clears all selected nodes, then selects
        /// and activates baseNode. A null baseNode just clears the selection. Edit mode starts only
        /// when bEnterEditMode is true and a node is active. Any exception gives false.
        /// </summary>
        public virtual bool SetSelection(COCBaseTreeNode baseNode, bool bEnterEditMode)
        {
            try
            {
                if (this.SelectedNodes != null)
                {
                    if (this.SelectedNodes.Count > 0)
                    {
                        if (this.ActiveNode != null)
                        {
                            this.ActiveNode.Selected = false;
                            this.ActiveNode          = null;
                        }

                        this.SelectedNodes.Clear();
                    }
                }

                if (baseNode != null)    baseNode.Selected = true;

                this.ActiveNode = baseNode;

                if (baseNode != null)
                {
                    int  iH1 = baseNode.GetHashCode();
                    int  iH2 = this.SelectedNodes[0].GetHashCode();
                }

                if (this.ActiveNode != null)
                {
                    if (bEnterEditMode)    PerformAction(UltraTreeAction.EnterEditMode, false, false);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        public virtual bool SetSelection(COCBaseTreeNode baseNode)
        {
            return SetSelection(baseNode, false);
        }
        public virtual void EnsureVisible(COCBaseTreeNode baseNode)
        {
            UltraTreeNode aParent = null;
            Rectangle     rectVis;
            bool          bNeed = false;

            if (baseNode == null)     return;

            // The bounds are read before the parent walk, because a node under a collapsed parent
            // is handed to BringIntoView without the margin test.
            rectVis = baseNode.Bounds;
            try
            {
                aParent = baseNode.Parent;

                while (aParent != null)
                {
                    if (!aParent.Expanded)
                    {
                        baseNode.BringIntoView(false);
                        return;
                    }

                    aParent = aParent.Parent;
                }

                // Scrolls when the node falls within the edge margins. With a 200 by 150 client
                // area, it scrolls if Left > 200-16-12 = 172, Right < 16, Bottom < 16 or Top >
                // 150-16-12 = 122.
                if (rectVis.Left > (this.ClientRectangle.Right - OC_BASETREE_IMAGE_WIDTH - OC_BASETREE_SCROLLBAR_WIDTH))
                {
                    bNeed = true;
                }
                else if (rectVis.Right < (this.ClientRectangle.Left + OC_BASETREE_IMAGE_WIDTH))
                {
                    bNeed = true;
                }
                else if (rectVis.Bottom < (this.ClientRectangle.Top + OC_BASETREE_IMAGE_HEIGHT))
                {
                    bNeed = true;
                }
                else if (rectVis.Top > (this.ClientRectangle.Bottom - OC_BASETREE_IMAGE_HEIGHT -
                                        OC_BASETREE_SCROLLBAR_HEIGHT))
                {
                    bNeed = true;
                }

                if (bNeed)    baseNode.BringIntoView(false);
            }
            catch
            {
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            bool          bToSelectOrClear = false;
            COCBaseTreeNode baseNode          = null;

            baseNode = GetNode(e.X, e.Y);
            if (baseNode != null)    // click on node
            {
                if (e.Button == MouseButtons.Right && m_bMRSelect)
                {
                    // The high bit 0x8000 of GetKeyState means the key is down; with Ctrl or Shift
                    // held, the method returns at once and base.OnMouseDown is not called.
                    if ((User.GetKeyState((int) Keys.ControlKey) & 0x8000) != 0)    return;
                    if ((User.GetKeyState((int) Keys.ShiftKey) & 0x8000) != 0)    return;

                    // A right click on a node that is already selected leaves a multiple selection
                    // in place.
                    if (!baseNode.Selected)    SetSelection(baseNode);
                }
            }
            else
            {
                // Right clicks use MRClearSelections and every other button uses
                // MLClearSelections.
                if (e.Button == MouseButtons.Right)    bToSelectOrClear = m_bMRClearSelections;
                else                                   bToSelectOrClear = m_bMLClearSelections;

                if (bToSelectOrClear)
                {
                    // Edit mode is ended before the selection is cleared.
                    PerformAction(UltraTreeAction.ExitEditMode, false, false);
                    if (this.SelectedNodes != null)
                    {
                        if (this.SelectedNodes.Count > 0)    this.SelectedNodes.Clear();
                    }
                }
            }

            // Runs after the custom handling, so the tree's own mouse-down processing sees the
            // updated selection.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Eight placeholder texts, in the order of the EF_BASETREECTRL constants 0 to 7.
        /// </summary>
        protected virtual void FillFormatter()
        {
            if (m_errFormatter == null)    return;
            if (m_errFormatter.FormatStrings == null)    return;

            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #0");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #1");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #2");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #3");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #4");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #5");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #6");
            m_errFormatter.FormatStrings.Add("COCBaseTreeCtrl reserved base class error #7");
        }

        /* ----- readonly properties ----- */

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        /* ----- get/set properties ----- */

        public bool MRClearSelections
        {
            // When true, a right click on empty space clears the selection.
            get { return m_bMRClearSelections; }
            set { m_bMRClearSelections = value; }
        }
        public bool MLClearSelections
        {
            // When true, a click with any other button on empty space clears the selection.
            get { return m_bMLClearSelections; }
            set { m_bMLClearSelections = value; }
        }
        public bool MRSelect
        {
            // When true, a right click on an unselected node makes it the only selection, unless
            // Ctrl or Shift is held.
            get { return m_bMRSelect; }
            set { m_bMRSelect = value; }
        }
    }
}
