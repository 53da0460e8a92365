// Stand-in for the Infragistics WinForms tree (Infragistics.Win.UltraWinTree), built on the standard
// WinForms TreeView/TreeNode: multi-selection, active node, node from point, label editing through an
// EditorWithText, several images a node, lazy expansion indicators and draw-filter hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Maps the UltraWinTree members onto a WinForms TreeView. Wrapper collections hide a
    /// placeholder child that forces an expansion indicator. The tree keeps its own selection list
    /// and refuses the TreeView's own focus moves unless the m_iSyncing counter is raised;
    /// arrow-key moves are replayed through its selection logic. A node's several images are merged
    /// into one composite image, one for each distinct combination. Label edits go through a
    /// TextBox placed over the node and an EditorWithText.
    /// </summary>
    public enum AllowAutoDragExpand { Default, Never, ExpandOnDragHover, ExpandOnDragHoverWhenExpansionIndicatorVisible }
    public enum NodePosition { Next, Previous }
    public enum NodeStyle { Default, Standard, CheckBox }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum ShowExpansionIndicator { Default, Always, CheckOnDisplay, CheckOnExpand, Never }
    public enum SortType { Default, None, Ascending, Descending }
    public enum UltraTreeAction { EnterEditMode, ExitEditMode }

    public class NodeEventArgs : EventArgs
    {
        private readonly UltraTreeNode m_node;
        public NodeEventArgs(UltraTreeNode node) { m_node = node; }
        public UltraTreeNode TreeNode { get { return m_node; } }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        private readonly UltraTreeNode m_node;
        public CancelableNodeEventArgs(UltraTreeNode node) { m_node = node; }
        public UltraTreeNode TreeNode { get { return m_node; } }
    }

    public class SelectEventArgs : EventArgs
    {
        private readonly SelectedNodesCollection m_nodes;
        public SelectEventArgs(SelectedNodesCollection nodes) { m_nodes = nodes; }
        public SelectedNodesCollection NewSelections { get { return m_nodes; } }
    }

    public class BeforeSelectEventArgs : CancelEventArgs
    {
        private readonly SelectedNodesCollection m_nodes;
        public BeforeSelectEventArgs(SelectedNodesCollection nodes) { m_nodes = nodes; }
        public SelectedNodesCollection NewSelections { get { return m_nodes; } }
    }

    public class ValidateLabelEditEventArgs : CancelEventArgs
    {
        private readonly UltraTreeNode m_node;
        private readonly string m_text;
        public ValidateLabelEditEventArgs(UltraTreeNode node, string text) { m_node = node; m_text = text; }
        public UltraTreeNode Node { get { return m_node; } }
        public string LabelEditText { get { return m_text; } }
    }

    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);
    public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);

    /// <summary>Settings for the whole tree (UltraTree.Override) or for one node (UltraTreeNode.Override).</summary>
    public class Override
    {
        internal UltraTree m_tree;
        internal UltraTreeNode m_node;
        private Appearance m_nodeAppearance;
        private ShowExpansionIndicator m_showIndicator;
        private NodeStyle m_nodeStyle;

        public AllowAutoDragExpand AllowAutoDragExpand { get; set; }
        public EditorWithText Editor { get; set; }
        public DefaultableBoolean LabelEdit { get; set; }
        public DefaultableBoolean UseEditor { get; set; }
        public SelectType SelectionType { get; set; }
        /// <summary>
        /// Sort is only stored and nothing here reads it, so nodes keep the order they were
        /// inserted in; UltraWinTree sorts a collection's nodes when an ascending or descending
        /// sort applies.
        /// </summary>
        public SortType Sort { get; set; }

        public NodeStyle NodeStyle
        {
            get { return m_nodeStyle; }
            // Only the tree-level Override reaches the TreeView, which turns check boxes on or off
            // for every node at once. A node's own NodeStyle is stored but has no effect in this
            // stub, unlike UltraWinTree, where a node's Override applies to that node.
            set { m_nodeStyle = value; if (m_tree != null) m_tree.CheckBoxes = value == NodeStyle.CheckBox; }
        }

        public ShowExpansionIndicator ShowExpansionIndicator
        {
            get { return m_showIndicator; }
            set { m_showIndicator = value; if (m_node != null) m_node.UpdatePlaceholder(); }
        }

        public Appearance NodeAppearance
        {
            get
            {
                if (m_nodeAppearance == null)
                {
                    m_nodeAppearance = new Appearance();
                    m_nodeAppearance.Changed += (s, e) => OnAppearanceChanged();
                }
                return m_nodeAppearance;
            }
            set { m_nodeAppearance = value; if (value != null) value.Changed += (s, e) => OnAppearanceChanged(); OnAppearanceChanged(); }
        }

        internal Appearance NodeAppearanceOrNull { get { return m_nodeAppearance; } }

        private void OnAppearanceChanged()
        {
            if (m_node != null) m_node.UpdateImage();
            else if (m_tree != null) m_tree.UpdateAllImages();
        }
    }

    public class UltraTreeColumnSet
    {
        public UIElementBorderStyle BorderStyleCell { get; set; }
    }

    public class UltraTreeColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; }
    }

    /// <summary>The element of the whole tree (context: the UltraTree); the draw filter sees it after the tree paints.</summary>
    public class UltraTreeUIElement : UIElement
    {
        internal UltraTreeUIElement(UltraTree tree, Rectangle rect) : base(null, tree, rect) { }
    }

    /// <summary>The element of one node (context: the node).</summary>
    public class NodeUIElement : UIElement
    {
        internal NodeUIElement(UIElement parent, UltraTreeNode node, Rectangle rect) : base(parent, node, rect) { }
    }

    /// <summary>The images and text of a node (context: the node).</summary>
    public class NodeSelectableAreaUIElement : UIElement
    {
        internal NodeSelectableAreaUIElement(UIElement parent, UltraTreeNode node, Rectangle rect) : base(parent, node, rect) { }
    }

    /// <summary>The text of a node; it paints the node's label with the appearance the draw filter leaves.</summary>
    public class NodeTextUIElement : UIElement
    {
        internal string m_text;
        internal Font m_font;
        internal NodeTextUIElement(UIElement parent, Rectangle rect, string text, Font font) : base(parent, null, rect) { m_text = text; m_font = font; }

        internal override void DrawSelf(ref UIElementDrawParams dp)
        {
            if (!dp.AppearanceData.BackColor.IsEmpty && dp.AppearanceData.BackColor.A > 0)
            {
                using (Brush b = new SolidBrush(dp.AppearanceData.BackColor)) dp.Graphics.FillRectangle(b, Rect);
            }
            TextRenderer.DrawText(dp.Graphics, m_text, m_font, Rect, dp.AppearanceData.ForeColor,
                                  TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>The nodes of the tree or of a node; a hidden placeholder child that keeps an expansion indicator is never listed.</summary>
    public class TreeNodesCollection : IEnumerable
    {
        private readonly UltraTree m_tree;
        private readonly UltraTreeNode m_owner;

        internal TreeNodesCollection(UltraTree tree, UltraTreeNode owner) { m_tree = tree; m_owner = owner; }

        private TreeNodeCollection Inner { get { return m_owner != null ? m_owner.BaseNodes : m_tree.BaseNodes; } }
        private UltraTree Tree { get { return m_tree ?? m_owner.Control; } }

        private int Offset { get { TreeNodeCollection n = Inner; return (n.Count > 0 && n[0] is PlaceholderNode) ? 1 : 0; } }

        public int Count { get { return Inner.Count - Offset; } }
        public UltraTreeNode this[int index] { get { return (UltraTreeNode)Inner[index + Offset]; } }

        public void Add(UltraTreeNode node) { Insert(Count, node); }

        public void Insert(int index, UltraTreeNode node)
        {
            if (node == null) return;
            TreeNodeCollection inner = Inner;
            if (inner.Count > 0 && inner[0] is PlaceholderNode) inner.RemoveAt(0);
            UltraTree tree = Tree;
            if (tree != null) tree.m_iSyncing++;
            try { inner.Insert(Math.Max(0, Math.Min(index, inner.Count)), node); }
            finally { if (tree != null) tree.m_iSyncing--; }
            node.OnAdded();
            if (m_owner != null) m_owner.UpdatePlaceholder();
        }

        public void Remove(UltraTreeNode node)
        {
            if (node == null || !Contains(node)) return;
            UltraTree tree = Tree;
            if (tree != null) { tree.OnNodeRemoving(node); tree.m_iSyncing++; }
            try { Inner.Remove(node); }
            finally { if (tree != null) tree.m_iSyncing--; }
            if (m_owner != null) m_owner.UpdatePlaceholder();
        }

        public bool Contains(UltraTreeNode node) { return node != null && Inner.Contains(node); }

        public void Clear()
        {
            UltraTree tree = Tree;
            if (tree != null) { foreach (UltraTreeNode n in this) tree.OnNodeRemoving(n); tree.m_iSyncing++; }
            try { Inner.Clear(); }
            finally { if (tree != null) tree.m_iSyncing--; }
            if (m_owner != null) m_owner.UpdatePlaceholder();
        }

        public IEnumerator GetEnumerator()
        {
            List<UltraTreeNode> list = new List<UltraTreeNode>();
            foreach (TreeNode n in Inner) { UltraTreeNode u = n as UltraTreeNode; if (u != null) list.Add(u); }
            return list.GetEnumerator();
        }
    }

    /// <summary>A child kept under a node whose children are not loaded yet, so the node shows an expansion indicator.</summary>
    internal class PlaceholderNode : TreeNode
    {
        public PlaceholderNode() : base(string.Empty) { }
    }

    /// <summary>The selected nodes, in the order they were selected (SortByPosition puts them in tree order).</summary>
    public class SelectedNodesCollection : IEnumerable
    {
        internal readonly List<UltraTreeNode> m_list = new List<UltraTreeNode>();
        private readonly UltraTree m_tree;

        internal SelectedNodesCollection(UltraTree tree) { m_tree = tree; }
        internal SelectedNodesCollection(UltraTree tree, IEnumerable<UltraTreeNode> nodes) : this(tree) { m_list.AddRange(nodes); }

        public int Count { get { return m_list.Count; } }
        public UltraTreeNode this[int index] { get { return m_list[index]; } }

        /// <summary>Deselects every node.</summary>
        public void Clear()
        {
            if (m_tree != null && ReferenceEquals(m_tree.SelectedNodes, this)) m_tree.ApplySelection(new List<UltraTreeNode>(), false);
            else m_list.Clear();
        }

        public void SortByPosition() { m_list.Sort(UltraTree.ComparePosition); }

        public IEnumerator GetEnumerator() { return new List<UltraTreeNode>(m_list).GetEnumerator(); }
    }

    /// <summary>The image list of a node: indexes (int), keys (string) or Images, shown left of the node's own image.</summary>
    public class NodeImagesCollection : IEnumerable
    {
        private readonly List<object> m_list = new List<object>();
        private readonly UltraTreeNode m_node;
        internal NodeImagesCollection(UltraTreeNode node) { m_node = node; }
        public int Count { get { return m_list.Count; } }
        public object this[int index] { get { return m_list[index]; } set { m_list[index] = value; m_node.UpdateImage(); } }
        public void Add(object image) { m_list.Add(image); m_node.UpdateImage(); }
        public void Clear() { m_list.Clear(); m_node.UpdateImage(); }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>A tree node: a WinForms TreeNode with the Infragistics node members.</summary>
    [Serializable]
    public class UltraTreeNode : TreeNode
    {
        private Override m_override;
        private NodeImagesCollection m_leftImages;
        private TreeNodesCollection m_nodes;
        private bool m_bCheckedOnExpand;
        internal bool m_bSelected;

        public UltraTreeNode() : base() { }
        public UltraTreeNode(string key, string text) : base(text) { Name = key ?? string.Empty; }

        public string Key { get { return Name; } set { Name = value; } }

        internal TreeNodeCollection BaseNodes { get { return base.Nodes; } }

        public new TreeNodesCollection Nodes { get { return m_nodes ?? (m_nodes = new TreeNodesCollection(null, this)); } }
        public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }
        public UltraTree Control { get { return TreeView as UltraTree; } }

        public Override Override
        {
            get { return m_override ?? (m_override = new Override { m_node = this }); }
        }

        public NodeImagesCollection LeftImages { get { return m_leftImages ?? (m_leftImages = new NodeImagesCollection(this)); } }

        public bool Expanded
        {
            get { return IsExpanded; }
            set { if (value) Expand(); else Collapse(true); }
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set
            {
                UltraTree tree = Control;
                if (tree != null) tree.SetNodeSelected(this, value);
                else m_bSelected = value;
            }
        }

        public CheckState CheckedState
        {
            // Indeterminate is stored as unchecked and reads back as Unchecked in this stub,
            // because it keeps only the TreeView's two-state Checked flag. UltraWinTree keeps all
            // three CheckState values for a node.
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value == CheckState.Checked; }
        }

        public bool HasExpansionIndicator { get { return base.Nodes.Count > 0; } }

        public void BringIntoView(bool includeChildren)
        {
            EnsureVisible();
            if (includeChildren && IsExpanded && Nodes.Count > 0) Nodes[Nodes.Count - 1].EnsureVisible();
            EnsureVisible();
        }

        public UltraTreeNode GetSibling(NodePosition position)
        {
            return (position == NodePosition.Next ? NextNode : PrevNode) as UltraTreeNode;
        }

        /// <summary>Moves this node next to (after or before) another node.</summary>
        public void Reposition(UltraTreeNode node, NodePosition position)
        {
            if (node == null || ReferenceEquals(node, this)) return;
            TreeNodesCollection target = node.Parent != null ? node.Parent.Nodes : node.Control != null ? node.Control.Nodes : null;
            if (target == null) return;
            MoveTo(target, () =>
            {
                int i = node.Index;
                if (position == NodePosition.Next) i++;
                return i;
            });
        }

        /// <summary>Moves this node to the end of the given collection.</summary>
        public void Reposition(TreeNodesCollection nodes) { if (nodes != null) MoveTo(nodes, () => nodes.Count); }

        /// <summary>Moves this node into the given collection at the given index.</summary>
        public void Reposition(TreeNodesCollection nodes, int index) { if (nodes != null) MoveTo(nodes, () => index); }

        private void MoveTo(TreeNodesCollection target, Func<int> index)
        {
            UltraTree tree = Control;
            bool selected = m_bSelected;
            UltraTreeNode active = tree != null ? tree.ActiveNode : null;
            if (tree != null) tree.m_iSyncing++;
            try
            {
                UltraTreeNode oldParent = Parent;
                if (TreeView != null || base.Parent != null) Remove();
                if (oldParent != null) oldParent.UpdatePlaceholder();
                target.Insert(index(), this);
                m_bSelected = selected;
                if (tree != null && ReferenceEquals(active, this)) tree.ActiveNode = this;
            }
            finally { if (tree != null) tree.m_iSyncing--; }
        }

        /// <summary>The node's element (context: the node), rebuilt from the node's current place.</summary>
        public UIElement UIElement
        {
            get
            {
                UltraTree tree = Control;
                if (tree == null || !IsVisibleInTree()) return null;
                return tree.CreateNodeElement(null, this);
            }
        }

        internal bool IsVisibleInTree()
        {
            for (TreeNode p = base.Parent; p != null; p = p.Parent) if (!p.IsExpanded) return false;
            return TreeView != null;
        }

        internal void OnAdded()
        {
            UpdateImage();
            UpdatePlaceholder();
            foreach (UltraTreeNode child in Nodes) child.OnAdded();
        }

        internal ShowExpansionIndicator EffectiveIndicator()
        {
            ShowExpansionIndicator s = m_override != null ? m_override.ShowExpansionIndicator : ShowExpansionIndicator.Default;
            if (s == ShowExpansionIndicator.Default && Control != null) s = Control.Override.ShowExpansionIndicator;
            return s;
        }

        /// <summary>Keeps a hidden child under a childless node that must show an expansion indicator.</summary>
        internal void UpdatePlaceholder()
        {
            ShowExpansionIndicator s = EffectiveIndicator();
            TreeNodeCollection inner = base.Nodes;
            bool has = inner.Count > 0 && inner[0] is PlaceholderNode;
            int real = inner.Count - (has ? 1 : 0);
            bool want = real == 0 && (s == ShowExpansionIndicator.Always || (s == ShowExpansionIndicator.CheckOnExpand && !m_bCheckedOnExpand));
            if (want == has) return;
            UltraTree tree = Control;
            if (tree != null) tree.m_iSyncing++;
            try
            {
                if (want) inner.Add(new PlaceholderNode());
                else inner.RemoveAt(0);
            }
            finally { if (tree != null) tree.m_iSyncing--; }
        }

        /// <summary>After the BeforeExpand handlers ran: whether the node has anything to show.</summary>
        internal bool AfterExpandCheck()
        {
            if (EffectiveIndicator() == ShowExpansionIndicator.CheckOnExpand) m_bCheckedOnExpand = true;
            if (Nodes.Count == 0)
            {
                UpdatePlaceholder();
                return false;
            }
            return true;
        }

        /// <summary>The images to show for the node: its left images, then its own (or the tree's default) image.</summary>
        internal List<object> GetImages()
        {
            List<object> images = new List<object>();
            if (m_leftImages != null) foreach (object o in m_leftImages) if (o != null && !(o is int && (int)o < 0)) images.Add(o);
            object main = m_override != null && m_override.NodeAppearanceOrNull != null ? m_override.NodeAppearanceOrNull.Image : null;
            UltraTree tree = Control;
            if (main == null && tree != null && tree.Override.NodeAppearanceOrNull != null) main = tree.Override.NodeAppearanceOrNull.Image;
            if (main != null && !(main is int && (int)main < 0)) images.Add(main);
            return images;
        }

        internal void UpdateImage()
        {
            UltraTree tree = Control;
            if (tree != null) tree.UpdateNodeImage(this);
        }

        internal Appearance NodeAppearanceOrNull { get { return m_override != null ? m_override.NodeAppearanceOrNull : null; } }
    }

    /// <summary>
    /// The tree control: a WinForms TreeView that draws node text itself (selection of several nodes,
    /// draw filter), keeps its own selection and fires the Infragistics events as the user acts.
    /// </summary>
    public class UltraTree : TreeView, ISupportInitialize
    {
        private TreeNodesCollection m_nodes;
        private Override m_override;
        private readonly UltraTreeColumnSettings m_columnSettings = new UltraTreeColumnSettings();
        private SelectedNodesCollection m_selected;
        private ImageList m_userImages;
        private ImageList m_composite;
        private readonly Dictionary<string, int> m_compositeIndex = new Dictionary<string, int>();
        private int m_compositeSlots;
        internal int m_iSyncing;
        private bool m_bMouseSelecting;
        private bool m_bKeySelecting;
        private UltraTreeNode m_pendingSingleSelect;
        private Point m_mouseDownPoint;
        private bool m_bDragStarted;
        private TextBox m_editBox;
        private UltraTreeNode m_editNode;
        private EditorWithText m_editEditor;
        private UltraTreeNode m_dragHoverNode;
        private DateTime m_dragHoverSince;

        public new event AfterNodeChangedEventHandler AfterCheck;
        public new event AfterNodeChangedEventHandler AfterCollapse;
        public new event AfterNodeChangedEventHandler AfterExpand;
        public new event AfterNodeSelectEventHandler AfterSelect;
        public new event BeforeNodeChangedEventHandler BeforeCollapse;
        public new event BeforeNodeChangedEventHandler BeforeExpand;
        public new event BeforeNodeChangedEventHandler BeforeLabelEdit;
        public new event BeforeNodeSelectEventHandler BeforeSelect;
        public event EventHandler SelectionDragStart;
        public event ValidateLabelEditEventHandler ValidateLabelEdit;

        public UltraTree()
        {
            m_selected = new SelectedNodesCollection(this);
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            HideSelection = false;
            m_override = new Override { m_tree = this };
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        internal TreeNodeCollection BaseNodes { get { return base.Nodes; } }

        public new TreeNodesCollection Nodes { get { return m_nodes ?? (m_nodes = new TreeNodesCollection(this, null)); } }

        public Override Override
        {
            get { return m_override; }
            set
            {
                m_override = value ?? new Override();
                m_override.m_tree = this;
                CheckBoxes = m_override.NodeStyle == NodeStyle.CheckBox;
                UpdateAllImages();
            }
        }

        public UltraTreeColumnSettings ColumnSettings { get { return m_columnSettings; } }
        public IUIElementDrawFilter DrawFilter { get; set; }
        /// <summary>
        /// Stored only: nothing in this stub makes any colour of the images transparent, unlike
        /// UltraWinTree, which treats this colour as transparent in the images it draws.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public SelectedNodesCollection SelectedNodes { get { return m_selected; } }

        public new ImageList ImageList
        {
            get { return m_userImages; }
            set { m_userImages = value; m_compositeSlots = 0; UpdateAllImages(); }
        }

        public new UltraTreeNode TopNode
        {
            get { return base.TopNode as UltraTreeNode; }
            set { base.TopNode = value; }
        }

        /// <summary>The focused node that the keyboard acts on.</summary>
        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set
            {
                m_iSyncing++;
                try { SelectedNode = value; }
                finally { m_iSyncing--; }
                Invalidate();
            }
        }

        public UltraTreeNode GetNodeFromPoint(Point point) { return GetNodeFromPoint(point.X, point.Y); }

        /// <summary>The node on the row under the point (anywhere across the row).</summary>
        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            for (TreeNode n = base.TopNode; n != null; n = n.NextVisibleNode)
            {
                Rectangle b = n.Bounds;
                if (b.Top > ClientSize.Height) break;
                if (y >= b.Top && y < b.Bottom) return n as UltraTreeNode;
            }
            return null;
        }

        public bool PerformAction(UltraTreeAction action, bool shift, bool control)
        {
            switch (action)
            {
                case UltraTreeAction.EnterEditMode: return BeginLabelEdit(ActiveNode);
                case UltraTreeAction.ExitEditMode: return EndLabelEdit(false);
            }
            return false;
        }

        #region Selection

        private SelectType EffectiveSelectType()
        {
            SelectType t = m_override.SelectionType;
            return t == SelectType.Default ? SelectType.Single : t;
        }

        private bool MultiSelect { get { SelectType t = EffectiveSelectType(); return t == SelectType.Extended || t == SelectType.ExtendedAutoDrag; } }

        internal void SetNodeSelected(UltraTreeNode node, bool selected)
        {
            if (node.m_bSelected == selected) return;
            List<UltraTreeNode> list = new List<UltraTreeNode>(m_selected.m_list);
            if (selected)
            {
                if (!MultiSelect) list.Clear();
                list.Add(node);
            }
            else list.Remove(node);
            ApplySelection(list, true);
        }

        /// <summary>Replaces the selection, firing BeforeSelect (which may cancel) and AfterSelect when asked.</summary>
        internal bool ApplySelection(List<UltraTreeNode> list, bool fireEvents)
        {
            if (fireEvents)
            {
                BeforeSelectEventArgs before = new BeforeSelectEventArgs(new SelectedNodesCollection(this, list));
                BeforeSelect?.Invoke(this, before);
                if (before.Cancel) return false;
            }
            foreach (UltraTreeNode n in m_selected.m_list) n.m_bSelected = false;
            m_selected.m_list.Clear();
            foreach (UltraTreeNode n in list) { if (!n.m_bSelected) { n.m_bSelected = true; m_selected.m_list.Add(n); } }
            Invalidate();
            if (fireEvents) AfterSelect?.Invoke(this, new SelectEventArgs(new SelectedNodesCollection(this, m_selected.m_list)));
            return true;
        }

        /// <summary>Selection by the user on a node: plain, with Ctrl (toggle) or with Shift (range from the active node).</summary>
        private void UserSelect(UltraTreeNode node, Keys modifiers)
        {
            if (node == null) return;
            List<UltraTreeNode> list;
            if (MultiSelect && (modifiers & Keys.Control) != 0)
            {
                list = new List<UltraTreeNode>(m_selected.m_list);
                if (node.m_bSelected) list.Remove(node); else list.Add(node);
            }
            else if (MultiSelect && (modifiers & Keys.Shift) != 0 && ActiveNode != null)
            {
                list = VisibleRange(ActiveNode, node);
            }
            else list = new List<UltraTreeNode> { node };

            if (ApplySelection(list, true)) ActiveNode = node;
        }

        private List<UltraTreeNode> VisibleRange(UltraTreeNode a, UltraTreeNode b)
        {
            List<UltraTreeNode> list = new List<UltraTreeNode>();
            bool inRange = false;
            for (TreeNode n = base.Nodes.Count > 0 ? base.Nodes[0] : null; n != null; n = n.NextVisibleNode)
            {
                UltraTreeNode u = n as UltraTreeNode;
                if (u == null) continue;
                bool edge = ReferenceEquals(u, a) || ReferenceEquals(u, b);
                if (edge && !inRange) { inRange = true; list.Add(u); if (ReferenceEquals(a, b)) break; continue; }
                if (inRange) list.Add(u);
                if (edge && inRange) break;
            }
            return list;
        }

        internal static int ComparePosition(UltraTreeNode x, UltraTreeNode y)
        {
            List<int> px = PathOf(x), py = PathOf(y);
            for (int i = 0; i < Math.Min(px.Count, py.Count); i++) if (px[i] != py[i]) return px[i].CompareTo(py[i]);
            return px.Count.CompareTo(py.Count);
        }

        private static List<int> PathOf(TreeNode n)
        {
            List<int> path = new List<int>();
            for (; n != null; n = n.Parent) path.Insert(0, n.Index);
            return path;
        }

        internal void OnNodeRemoving(UltraTreeNode node)
        {
            if (m_editNode != null && (ReferenceEquals(m_editNode, node) || IsDescendant(m_editNode, node))) EndLabelEdit(true);
            bool changed = false;
            foreach (UltraTreeNode n in new List<UltraTreeNode>(m_selected.m_list))
            {
                if (ReferenceEquals(n, node) || IsDescendant(n, node)) { n.m_bSelected = false; m_selected.m_list.Remove(n); changed = true; }
            }
            if (changed) Invalidate();
        }

        private static bool IsDescendant(TreeNode n, TreeNode ancestor)
        {
            for (TreeNode p = n.Parent; p != null; p = p.Parent) if (ReferenceEquals(p, ancestor)) return true;
            return false;
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (m_iSyncing > 0) return;
            // The TreeView moves its own focus only through this tree's selection logic: the mouse is
            // handled in OnMouseDown, the arrow keys here; the TreeView's own choices (as on focus) are refused.
            e.Cancel = true;
            if (m_bKeySelecting && !m_bMouseSelecting && e.Node is UltraTreeNode) BeginInvokeSafe(() => UserSelect((UltraTreeNode)e.Node, ModifierKeys));
        }

        private void BeginInvokeSafe(Action a)
        {
            if (IsHandleCreated) BeginInvoke(a); else a();
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_mouseDownPoint = e.Location;
            m_bDragStarted = false;
            m_pendingSingleSelect = null;
            UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);
            if (m_editNode != null && !ReferenceEquals(node, m_editNode)) EndLabelEdit(false);
            if (node != null && e.Button == MouseButtons.Left && e.X >= SelectableLeft(node))
            {
                Focus();
                if (node.m_bSelected && ModifierKeys == Keys.None && m_selected.Count > 1) m_pendingSingleSelect = node;
                else if (!(node.m_bSelected && ModifierKeys == Keys.None)) UserSelect(node, ModifierKeys);
                else ActiveNode = node;
            }
            m_bMouseSelecting = true;
            try { base.OnMouseDown(e); }
            finally { m_bMouseSelecting = false; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && !m_bDragStarted && m_selected.Count > 0)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - m_mouseDownPoint.X) > drag.Width || Math.Abs(e.Y - m_mouseDownPoint.Y) > drag.Height)
                {
                    UltraTreeNode node = GetNodeFromPoint(m_mouseDownPoint.X, m_mouseDownPoint.Y);
                    if (node != null && node.m_bSelected)
                    {
                        m_bDragStarted = true;
                        m_pendingSingleSelect = null;
                        SelectionDragStart?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_pendingSingleSelect != null && !m_bDragStarted) UserSelect(m_pendingSingleSelect, Keys.None);
            m_pendingSingleSelect = null;
            base.OnMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && m_editNode == null && ActiveNode != null) { BeginLabelEdit(ActiveNode); e.Handled = true; }
            m_bKeySelecting = true;
            try { base.OnKeyDown(e); }
            finally { m_bKeySelecting = false; }
        }

        private int SelectableLeft(UltraTreeNode node)
        {
            return node.Bounds.Left - (base.ImageList != null ? base.ImageList.ImageSize.Width + 3 : 0);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            Point pt = PointToClient(new Point(e.X, e.Y));
            UltraTreeNode node = GetNodeFromPoint(pt.X, pt.Y);
            if (!ReferenceEquals(node, m_dragHoverNode)) { m_dragHoverNode = node; m_dragHoverSince = DateTime.Now; return; }
            if (node == null || node.IsExpanded || !node.HasExpansionIndicator) return;
            AllowAutoDragExpand a = node.Override.AllowAutoDragExpand;
            if (a == AllowAutoDragExpand.Default) a = m_override.AllowAutoDragExpand;
            if (a == AllowAutoDragExpand.Never || a == AllowAutoDragExpand.Default) return;
            if ((DateTime.Now - m_dragHoverSince).TotalMilliseconds > 800) node.Expanded = true;
        }

        #endregion

        #region Expand, collapse, check

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node == null) return;
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            if (args.Cancel || !node.AfterExpandCheck()) e.Cancel = true;
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node is UltraTreeNode) AfterExpand?.Invoke(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node == null) return;
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
            BeforeCollapse?.Invoke(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (e.Node is UltraTreeNode) AfterCollapse?.Invoke(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node is UltraTreeNode) AfterCheck?.Invoke(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        #endregion

        #region Label editing

        private bool LabelEditAllowed(UltraTreeNode node)
        {
            DefaultableBoolean b = node.Override.LabelEdit;
            if (b == DefaultableBoolean.Default) b = m_override.LabelEdit;
            return b == DefaultableBoolean.True;
        }

        private EditorWithText EditorFor(UltraTreeNode node)
        {
            if (node.Override.Editor != null && node.Override.UseEditor != DefaultableBoolean.False) return node.Override.Editor;
            if (m_override.Editor != null && m_override.UseEditor != DefaultableBoolean.False) return m_override.Editor;
            return new EditorWithText(new DefaultEditorOwner(new DefaultEditorOwnerSettings()));
        }

        private bool BeginLabelEdit(UltraTreeNode node)
        {
            if (node == null || m_editNode != null || !LabelEditAllowed(node)) return false;
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
            BeforeLabelEdit?.Invoke(this, args);
            if (args.Cancel) return false;
            node.EnsureVisible();
            Rectangle b = node.Bounds;
            m_editNode = node;
            m_editEditor = EditorFor(node);
            m_editBox = new TextBox { Font = Font, BorderStyle = BorderStyle.FixedSingle, Text = node.Text };
            m_editBox.SetBounds(b.Left, b.Top - 1, Math.Max(b.Width + 40, ClientSize.Width - b.Left - 2), b.Height + 2);
            m_editBox.KeyDown += OnEditBoxKeyDown;
            m_editBox.LostFocus += OnEditBoxLostFocus;
            Controls.Add(m_editBox);
            m_editBox.Focus();
            m_editBox.SelectAll();
            m_editEditor.BeginEdit(m_editBox);
            return true;
        }

        private void OnEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled) return;
            if (e.KeyCode == Keys.Enter) { e.Handled = true; e.SuppressKeyPress = true; EndLabelEdit(false); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = true; e.SuppressKeyPress = true; EndLabelEdit(true); }
        }

        private void OnEditBoxLostFocus(object sender, EventArgs e) { BeginInvokeSafe(() => EndLabelEdit(false)); }

        /// <summary>
        /// Ends label editing; unless cancelled, the edited text goes to the node and then through
        /// ValidateLabelEdit, so that a caption its handler sets stays, and a cancel there puts the old text back.
        /// </summary>
        private bool EndLabelEdit(bool cancel)
        {
            if (m_editNode == null) return false;
            UltraTreeNode node = m_editNode;
            TextBox box = m_editBox;
            string text = m_editEditor.EndEdit();
            m_editNode = null;
            m_editEditor = null;
            m_editBox = null;
            box.KeyDown -= OnEditBoxKeyDown;
            box.LostFocus -= OnEditBoxLostFocus;
            Controls.Remove(box);
            box.Dispose();
            if (!cancel && text != null)
            {
                ValidateLabelEditEventArgs args = new ValidateLabelEditEventArgs(node, text);
                string previous = node.Text;
                node.Text = text;
                ValidateLabelEdit?.Invoke(this, args);
                if (args.Cancel) node.Text = previous;
            }
            Focus();
            return true;
        }

        #endregion

        #region Images

        internal void UpdateAllImages()
        {
            foreach (UltraTreeNode n in AllNodes()) UpdateNodeImage(n);
        }

        private IEnumerable<UltraTreeNode> AllNodes()
        {
            Stack<TreeNode> stack = new Stack<TreeNode>();
            foreach (TreeNode n in base.Nodes) stack.Push(n);
            while (stack.Count > 0)
            {
                TreeNode n = stack.Pop();
                if (n is UltraTreeNode) yield return (UltraTreeNode)n;
                foreach (TreeNode c in n.Nodes) stack.Push(c);
            }
        }

        /// <summary>
        /// A TreeView shows one image a node, so the node's images are combined side by side into one
        /// image of a private list (the caller's list stays as given).
        /// </summary>
        internal void UpdateNodeImage(UltraTreeNode node)
        {
            List<object> images = node.GetImages();
            if (m_userImages == null && !images.Exists(o => o is Image))
            {
                if (base.ImageList != null && m_compositeSlots == 0) base.ImageList = null;
                node.ImageIndex = node.SelectedImageIndex = -1;
                return;
            }
            if (images.Count > m_compositeSlots || m_composite == null || m_compositeSlots == 0)
            {
                RebuildComposite(Math.Max(1, Math.Max(images.Count, m_compositeSlots)));
                return;
            }
            int index = CompositeIndex(images);
            if (node.ImageIndex != index) node.ImageIndex = index;
            if (node.SelectedImageIndex != index) node.SelectedImageIndex = index;
        }

        private void RebuildComposite(int slots)
        {
            Size size = m_userImages != null ? m_userImages.ImageSize : new Size(16, 16);
            m_compositeSlots = slots;
            m_compositeIndex.Clear();
            ImageList old = m_composite;
            m_composite = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(Math.Min(256, size.Width * slots), size.Height) };
            m_composite.Images.Add(new Bitmap(m_composite.ImageSize.Width, m_composite.ImageSize.Height));
            m_compositeIndex[string.Empty] = 0;
            base.ImageList = m_composite;
            ImageIndex = 0;
            SelectedImageIndex = 0;
            if (old != null) old.Dispose();
            foreach (UltraTreeNode n in AllNodes())
            {
                int index = CompositeIndex(n.GetImages());
                n.ImageIndex = n.SelectedImageIndex = index;
            }
        }

        private int CompositeIndex(List<object> images)
        {
            List<Image> resolved = new List<Image>();
            System.Text.StringBuilder key = new System.Text.StringBuilder();
            foreach (object o in images)
            {
                Image img = Appearance.ResolveImage(o, m_userImages);
                if (img == null) continue;
                resolved.Add(img);
                key.Append(o is Image ? "#" + o.GetHashCode() : o.ToString()).Append('|');
            }
            int index;
            if (m_compositeIndex.TryGetValue(key.ToString(), out index)) return index;
            Size size = m_composite.ImageSize;
            int w = m_userImages != null ? m_userImages.ImageSize.Width : size.Height;
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                int x = size.Width - resolved.Count * w;
                foreach (Image img in resolved) { g.DrawImage(img, new Rectangle(x, 0, w, size.Height)); x += w; }
            }
            m_composite.Images.Add(bmp);
            index = m_composite.Images.Count - 1;
            m_compositeIndex[key.ToString()] = index;
            return index;
        }

        #endregion

        #region Drawing and elements

        internal UIElement CreateNodeElement(UIElement parent, UltraTreeNode node)
        {
            Rectangle text = node.Bounds;
            int imgW = base.ImageList != null ? base.ImageList.ImageSize.Width : 0;
            int slotW = m_userImages != null ? m_userImages.ImageSize.Width : 16;
            Rectangle area = new Rectangle(text.Left - imgW - (imgW > 0 ? 3 : 0), text.Top, text.Width + imgW + (imgW > 0 ? 3 : 0), text.Height);
            NodeUIElement nodeEl = new NodeUIElement(parent, node, new Rectangle(0, text.Top, ClientSize.Width, text.Height));
            NodeSelectableAreaUIElement sel = new NodeSelectableAreaUIElement(nodeEl, node, area);
            nodeEl.ChildElements.Add(sel);
            if (imgW > 0)
            {
                List<object> images = node.GetImages();
                int x = text.Left - 3 - images.Count * slotW;
                foreach (object o in images)
                {
                    ImageUIElement ie = new ImageUIElement(sel, Appearance.ResolveImage(o, m_userImages));
                    ie.Rect = new Rectangle(x, text.Top + (text.Height - slotW) / 2, slotW, slotW);
                    sel.ChildElements.Add(ie);
                    x += slotW;
                }
            }
            sel.ChildElements.Add(new NodeTextUIElement(sel, text, node.Text, NodeFont(node)));
            if (parent != null) parent.ChildElements.Add(nodeEl);
            return nodeEl;
        }

        private Font NodeFont(UltraTreeNode node)
        {
            Font f = node.NodeFont ?? Font;
            Appearance a = node.NodeAppearanceOrNull;
            if (a != null && a.HasFontData) f = a.FontData.Apply(f);
            return f;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node == null || e.Bounds.IsEmpty) { e.DrawDefault = !(e.Node is PlaceholderNode); return; }

            Appearance a = node.NodeAppearanceOrNull;
            AppearanceData data = new AppearanceData();
            if (node.m_bSelected && (Focused || !HideSelection))
            {
                data.BackColor = Focused ? SystemColors.Highlight : SystemColors.ControlDark;
                data.ForeColor = SystemColors.HighlightText;
            }
            else
            {
                data.BackColor = a != null && !a.BackColor.IsEmpty ? a.BackColor : BackColor;
                data.ForeColor = a != null && !a.ForeColor.IsEmpty ? a.ForeColor : (node.ForeColor.IsEmpty ? ForeColor : node.ForeColor);
            }

            Font font = NodeFont(node);
            Size textSize = TextRenderer.MeasureText(e.Graphics, node.Text, font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            Rectangle bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(e.Bounds.Width, textSize.Width + 2), e.Bounds.Height);
            NodeSelectableAreaUIElement sel = new NodeSelectableAreaUIElement(null, node, bounds);
            NodeTextUIElement text = new NodeTextUIElement(sel, bounds, node.Text, font);
            sel.ChildElements.Add(text);
            using (Brush clear = new SolidBrush(BackColor)) e.Graphics.FillRectangle(clear, bounds);
            text.Draw(e.Graphics, DrawFilter, data);
            if (ReferenceEquals(node, SelectedNode) && Focused) ControlPaint.DrawFocusRectangle(e.Graphics, bounds);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            IUIElementDrawFilter filter = DrawFilter;
            if (filter == null) return;
            UltraTreeUIElement treeEl = new UltraTreeUIElement(this, ClientRectangle);
            for (TreeNode n = base.TopNode; n != null; n = n.NextVisibleNode)
            {
                if (n.Bounds.Top > ClientSize.Height) break;
                if (n is UltraTreeNode) CreateNodeElement(treeEl, (UltraTreeNode)n);
            }
            // The filter gets only the whole-tree element, and only after the TreeView has already
            // painted. Both the before and after phases are called here, and the return value of
            // the before call is ignored. UltraWinTree calls the filter for each element as it
            // paints it, and a true return from a before phase replaces that element's default
            // drawing.
            UIElementDrawParams dp = new UIElementDrawParams { m_element = treeEl, m_graphics = e.Graphics };
            DrawPhase phases = filter.GetPhasesToFilter(ref dp);
            if ((phases & DrawPhase.BeforeDrawElement) != 0) filter.DrawElement(DrawPhase.BeforeDrawElement, ref dp);
            if ((phases & DrawPhase.AfterDrawElement) != 0) filter.DrawElement(DrawPhase.AfterDrawElement, ref dp);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        #endregion
    }
}
