/*
 * Keeps one group of first-level case tree nodes in a sorted list and mirrors that list into a
 * tree, either under a group node or, when there is none, at the tree control's root. Nodes enter
 * the tree through the protected Add and Insert helpers, which set up a node's images the first
 * time it is placed and reposition it on later placements. Prepare and Load form a pair for bulk
 * loading: Prepare empties the group and switches off keep-sorted, and Load sorts once, switches
 * it back on and places every node in list order. Sort and Reorder rebuild the tree from the
 * list's current order and keep the scroll position. Public methods catch all exceptions, so
 * failures show only as a false result or as no change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinExplorerBar;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Base.Controls;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Views
{
    public class CVMediaTreeGroup
    {
        /// <summary>
        /// Supplies the tree control whose root collection is used when there is no group node, and
        /// the image indexes given to newly placed nodes.
        /// </summary>
        protected CVMediaTree m_mediaTree = null;
        /// <summary>
        /// Parent of this group's nodes in the tree; while it is null, the nodes are placed
        /// directly in the tree control's root collection.
        /// </summary>
        protected COCCaseTreeNode m_mediaTreeNode = null;
        protected EOCMediaTypes m_eMediaType;
        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        /// <summary>
        /// Holds the group's order: the index that Add gets back from this list is used as the
        /// node's position in the tree.
        /// </summary>
        protected COCCaseTreeNodes m_aL1Nodes = new COCCaseTreeNodes();

        /// <summary>
        /// This constructor leaves the tree unset, so placing nodes at the root fails inside the
        /// helpers' catch and returns false until MediaTree is assigned.
        /// </summary>
        public CVMediaTreeGroup()
            : base()
        {
            Initialize();
        }

        public CVMediaTreeGroup(CVMediaTree caseTree, EOCMediaTypes eMediaType)
        {
            m_mediaTree = caseTree;
            MediaType = eMediaType;

            Initialize();
        }

        public CVMediaTreeGroup(EOCMediaTypes eMediaType)
        {
            MediaType = eMediaType;

            Initialize();
        }

        public CVMediaTreeGroup(CVMediaTree caseTree)
        {
            m_mediaTree = caseTree;

            Initialize();
        }

        /// <summary>
        /// Empties the group node's children and the list, but keeps the group node itself, so
        /// later adds still go under it.
        /// </summary>
        public void Clear()
        {
            try
            {
                if (m_mediaTreeNode != null && m_mediaTreeNode.Nodes != null)
                {
                    m_mediaTreeNode.Clear();
                }

                if (m_aL1Nodes != null)
                {
                    m_aL1Nodes.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike Clear, also drops the group node, so nodes added afterwards go to the tree
        /// control's root.
        /// </summary>
        public void Reset()
        {
            Clear();
            m_mediaTreeNode = null;
        }

        /// <summary>
        /// Starts a bulk load: after this call, list adds are not kept sorted, and Load is expected
        /// to finish the load by sorting once.
        /// </summary>
        public bool Prepare()
        {
            bool bRet = false;

            try
            {
                Clear();
                m_aL1Nodes.KeepSorted = false;
                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Completes the load begun by Prepare: sorts the list a single time, turns keep-sorted
        /// back on and places each node in sorted order. Returns false if any step throws.
        /// </summary>
        public bool Load()
        {
            bool bRet = false;

            try
            {
                m_aL1Nodes.Sort();
                m_aL1Nodes.KeepSorted = true;

                foreach (COCCaseTreeNode caseNode in m_aL1Nodes)
                {
                    Add(m_mediaTreeNode, caseNode);
                }

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Adds the node to the list first and inserts it into the tree at the index the list
        /// returns. A negative index, for example when the list rejects the node, leaves the tree
        /// unchanged and returns false.
        /// </summary>
        public bool Add(COCCaseTreeNode caseNode)
        {
            int iIndex = -1;
            bool bRet = false;

            try
            {
                if (m_aL1Nodes != null)
                {
                    if ((iIndex = m_aL1Nodes.Add(caseNode)) >= 0)
                    {
                        bRet = Insert(m_mediaTreeNode, caseNode, iIndex);
                    }
                }
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Removes the node from the list and from the tree, using the group node's children when
        /// there is a group node and the root collection otherwise.
        /// </summary>
        public void Remove(COCCaseTreeNode caseNode)
        {
            try
            {
                if (m_aL1Nodes != null)
                {
                    m_aL1Nodes.Remove(caseNode);
                }

                if (m_mediaTreeNode != null)
                {
                    if (m_mediaTreeNode.Nodes != null)
                    {
                        m_mediaTreeNode.Nodes.Remove(caseNode);
                    }
                }
                else if (m_mediaTree != null && m_mediaTree.TreeCtrl != null && m_mediaTree.TreeCtrl.Nodes != null)
                {
                    m_mediaTree.TreeCtrl.Nodes.Remove(caseNode);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only nodes that belong to this group are renamed, so the collection can call this on
        /// every group and just the owning group reacts. The text comes from the node's media
        /// record in the tree's current first-level text mode.
        /// </summary>
        public void SetText(COCCaseTreeNode caseNode)
        {
            try
            {
                if (m_aL1Nodes != null && m_aL1Nodes.Contains(caseNode))
                {
                    caseNode.Text = caseNode.GetMediaRecord().GetText(MediaTree.L1TextMode);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames every node in the group using the given mode and reads the text through ICxL1,
        /// not through the media record that SetText uses.
        /// </summary>
        public void SetL1TextMode(EOCTextModes eMode)
        {
            try
            {
                if (m_aL1Nodes != null && m_aL1Nodes.Count > 0)
                {
                    foreach (COCCaseTreeNode caseNode in m_aL1Nodes)
                    {
                        caseNode.Text = caseNode.ICxL1.GetText(eMode);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also names the event trigger after the group node's text, for example "Video" gives
        /// "Video Media Node". A null node detaches the group and leaves the trigger name as it
        /// was.
        /// </summary>
        public void SetCaseTreeNode(COCCaseTreeNode caseTreeNode)
        {
            try
            {
                m_mediaTreeNode = caseTreeNode;
                if (m_mediaTreeNode != null)
                {
                    m_sysEventTrigger.Name = m_mediaTreeNode.Text + " Media Node";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-sorts the list and then rebuilds the tree so that the displayed order matches the
        /// list.
        /// </summary>
        public void Sort()
        {
            try
            {
                if (m_aL1Nodes != null && m_aL1Nodes.Count > 0)
                {
                    m_aL1Nodes.Sort(true);

                    Reorder();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends the node to the parent's children or, with a null parent, to the tree's root
        /// collection. Returns false if anything throws, for example when there is no tree at all.
        /// </summary>
        protected bool Add(COCCaseTreeNode parentNode, COCCaseTreeNode caseNode)
        {
            bool bRet = false;
            TreeNodesCollection nodes = null;

            try
            {
                if (parentNode != null)
                {
                    nodes = parentNode.Nodes;
                }
                else
                {
                    nodes = m_mediaTree.TreeCtrl.Nodes;
                }

                // A node that was placed before is moved with Reposition while it still belongs to
                // a control; otherwise it is appended again without resetting its images.
                if (caseNode.Added)
                {
                    if (caseNode.Control != null)
                    {
                        caseNode.Reposition(nodes);
                    }
                    else
                    {
                        nodes.Add(caseNode);
                    }
                }
                else
                {
                    // Images are set only when a node is placed for the first time, and Added is
                    // set afterwards, so later moves keep the images.
                    caseNode.SetProps(
                        m_mediaTree.GetImage1Index(caseNode),
                        m_mediaTree.GetImage2Index(caseNode)
                    );
                    nodes.Add(caseNode);
                    caseNode.Added = true;
                }

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Same three cases as Add, but places the node at a given index; the index must be valid
        /// for the target collection, or the catch returns false.
        /// </summary>
        protected bool Insert(COCCaseTreeNode parentNode, COCCaseTreeNode caseNode, int iIndex)
        {
            bool bRet = false;
            TreeNodesCollection nodes = null;

            try
            {
                if (parentNode != null)
                {
                    nodes = parentNode.Nodes;
                }
                else
                {
                    nodes = m_mediaTree.TreeCtrl.Nodes;
                }

                if (caseNode.Added)
                {
                    if (caseNode.Control != null)
                    {
                        caseNode.Reposition(nodes, iIndex);
                    }
                    else
                    {
                        nodes.Insert(iIndex, caseNode);
                    }
                }
                else
                {
                    caseNode.SetProps(
                        m_mediaTree.GetImage1Index(caseNode),
                        m_mediaTree.GetImage2Index(caseNode)
                    );
                    nodes.Insert(iIndex, caseNode);
                    caseNode.Added = true;
                }

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Makes every constructor start with a list that keeps itself sorted as nodes are added.
        /// </summary>
        protected void Initialize()
        {
            if (m_aL1Nodes != null)
            {
                m_aL1Nodes.KeepSorted = true;
            }
        }

        /// <summary>
        /// Rebuilds the tree from the list's current order and keeps the view scrolled to the same
        /// top node.
        /// </summary>
        protected void Reorder()
        {
            TreeNodesCollection nodes = null;

            try
            {
                if (m_aL1Nodes != null)
                {
                    // Clear empties the list, so its order is copied here first and restored
                    // afterwards.
                    List<COCCaseTreeNode> aTmpL1Nodes = new List<COCCaseTreeNode>();
                    foreach (COCCaseTreeNode caseNode in m_aL1Nodes)
                    {
                        aTmpL1Nodes.Add(caseNode);
                    }

                    // Saved before the nodes are removed so the scroll position can be restored
                    // once they are placed again.
                    UltraTreeNode activeNode = m_mediaTree.TreeCtrl.TopNode;

                    Clear();
                    // With no group node, the whole root collection is cleared, not just this
                    // group's nodes.
                    if (m_mediaTreeNode == null)
                    {
                        m_mediaTree.TreeCtrl.Nodes.Clear();
                    }

                    m_aL1Nodes.Clear();
                    m_aL1Nodes.AddRange(aTmpL1Nodes);

                    foreach (COCCaseTreeNode caseNode in aTmpL1Nodes)
                    {
                        Add(m_mediaTreeNode, caseNode);
                    }

                    if (m_mediaTree != null && m_mediaTree.TreeCtrl != null)
                    {
                        if (m_mediaTreeNode != null && m_mediaTreeNode.Nodes != null)
                        {
                            nodes = m_mediaTreeNode.Nodes;
                        }
                        else
                        {
                            nodes = m_mediaTree.TreeCtrl.Nodes;
                        }

                        try
                        {
                            // Failures while updating expansion indicators are ignored, so the top
                            // node is still restored.
                            m_mediaTree.TreeCtrl.ResetExpansionIndicator(nodes, false);
                        }
                        catch
                        {
                        }
                    }

                    m_mediaTree.TreeCtrl.TopNode = activeNode;
                }
            }
            catch
            {
            }
        }

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        public CVMediaTree MediaTree
        {
            get { return m_mediaTree; }
            set { m_mediaTree = value; }
        }

        public EOCMediaTypes MediaType
        {
            get { return m_eMediaType; }
            set { m_eMediaType = value; }
        }

        /// <summary>
        /// The setter goes through SetCaseTreeNode so that the trigger name follows the new node.
        /// </summary>
        public COCCaseTreeNode CaseTreeNode
        {
            get { return m_mediaTreeNode; }
            set { SetCaseTreeNode(value); }
        }

        public COCCaseTreeNodes L1Nodes
        {
            get { return m_aL1Nodes; }
        }
    }
}
