// Stand-in for the Infragistics WinForms toolbars (Infragistics.Win.UltraWinToolbars), built on the
// standard WinForms ToolStrip, ToolStripDropDown and ContextMenuStrip. Root tools (manager.Tools) hold
// the shared properties; tools placed on toolbars and menus are instances with the same key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum DropDownArrowStyle { Default, None, Standard, Segmented, SeparateDropDownButton }
    public enum GrabHandleStyle { Default, NotPresent, None, Standard, Hidden }
    public enum PopupStyle { Default, Menu, Toolbar }
    public enum StateButtonMenuDisplayStyle { Default, DisplayCheckmark, DisplayToolImage }
    public enum ToolDisplayStyle { DefaultForToolType, ImageAndText, ImageOnly, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, Inherit }
    public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }

    #region Event args and delegates

    public class ToolEventArgs : EventArgs
    {
        private readonly ToolBase m_tool;
        public ToolEventArgs(ToolBase tool) { m_tool = tool; }
        public ToolBase Tool { get { return m_tool; } }
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool) : base(tool) { }
    }

    public class ToolDropdownEventArgs : ToolEventArgs
    {
        public ToolDropdownEventArgs(ToolBase tool) : base(tool) { }
    }

    public class AfterToolEnterEditModeEventArgs : ToolEventArgs
    {
        public AfterToolEnterEditModeEventArgs(ToolBase tool) : base(tool) { }
    }

    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
        private readonly ToolBase m_tool;
        public BeforeToolDropdownEventArgs(ToolBase tool) { m_tool = tool; }
        public ToolBase Tool { get { return m_tool; } }
    }

    public class BeforeToolbarListDropdownEventArgs : CancelEventArgs
    {
    }

    public class ToolKeyEventArgs : KeyEventArgs
    {
        private readonly ToolBase m_tool;
        public ToolKeyEventArgs(ToolBase tool, Keys keyData) : base(keyData) { m_tool = tool; }
        public ToolBase Tool { get { return m_tool; } }
    }

    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);
    public delegate void AfterToolEnterEditModeEventHandler(object sender, AfterToolEnterEditModeEventArgs e);
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);
    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);
    public delegate void ToolKeyEventHandler(object sender, ToolKeyEventArgs e);

    #endregion

    #region Props and settings

    public class AppearancesSmall
    {
        internal event EventHandler Changed;
        private Appearance m_appearance, m_onMenu, m_onToolbar;
        private Appearance Hook(Appearance a) { if (a != null) a.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty); Changed?.Invoke(this, EventArgs.Empty); return a; }
        public Appearance Appearance { get { return m_appearance ?? (m_appearance = Hook(new Appearance())); } set { m_appearance = Hook(value); } }
        public Appearance AppearanceOnMenu { get { return m_onMenu ?? (m_onMenu = Hook(new Appearance())); } set { m_onMenu = Hook(value); } }
        public Appearance AppearanceOnToolbar { get { return m_onToolbar ?? (m_onToolbar = Hook(new Appearance())); } set { m_onToolbar = Hook(value); } }
        internal object ImageFor(bool onMenu)
        {
            Appearance specific = onMenu ? m_onMenu : m_onToolbar;
            if (specific != null && specific.Image != null) return specific.Image;
            return m_appearance != null ? m_appearance.Image : null;
        }
    }

    public class AppearancesLarge
    {
        /// <summary>
        /// This stub stores AppearancesLarge but never reads it, so large images never show. Only
        /// AppearancesSmall gives an item its image.
        /// </summary>
        public Appearance Appearance { get; set; }
    }

    /// <summary>Properties a tool's instances share; the values set on an instance before it joins its manager pass to the root tool.</summary>
    public class SharedProps
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        private AppearancesSmall m_small;
        private AppearancesLarge m_large;
        internal event EventHandler Changed;

        private T Get<T>(string name, T def) { object v; return m_values.TryGetValue(name, out v) ? (T)v : def; }
        private void Set(string name, object value) { m_values[name] = value; Changed?.Invoke(this, EventArgs.Empty); }

        internal void MergeInto(SharedProps root)
        {
            foreach (KeyValuePair<string, object> kv in m_values) if (!root.m_values.ContainsKey(kv.Key)) root.m_values[kv.Key] = kv.Value;
            if (m_small != null && root.m_small == null) { root.m_small = m_small; m_small.Changed += root.OnSubChanged; }
            m_values.Clear();
        }

        private void OnSubChanged(object sender, EventArgs e) { Changed?.Invoke(this, EventArgs.Empty); }

        public AppearancesSmall AppearancesSmall
        {
            get
            {
                if (m_small == null) { m_small = new AppearancesSmall(); m_small.Changed += OnSubChanged; }
                return m_small;
            }
        }
        public AppearancesLarge AppearancesLarge { get { return m_large ?? (m_large = new AppearancesLarge()); } }
        internal bool HasAppearancesSmall { get { return m_small != null; } }

        public string Caption { get { return Get("Caption", string.Empty); } set { Set("Caption", value ?? string.Empty); } }
        public string Category { get { return Get("Category", string.Empty); } set { Set("Category", value); } }
        public ToolDisplayStyle DisplayStyle { get { return Get("DisplayStyle", ToolDisplayStyle.DefaultForToolType); } set { Set("DisplayStyle", value); } }
        public bool Enabled { get { return Get("Enabled", true); } set { Set("Enabled", value); } }
        public int MinWidth { get { return Get("MinWidth", 0); } set { Set("MinWidth", value); } }
        public Shortcut Shortcut { get { return Get("Shortcut", Shortcut.None); } set { Set("Shortcut", value); } }
        public bool Spring { get { return Get("Spring", false); } set { Set("Spring", value); } }
        public string ToolTipText { get { return Get("ToolTipText", string.Empty); } set { Set("ToolTipText", value); } }
        public bool Visible { get { return Get("Visible", true); } set { Set("Visible", value); } }

        internal bool Checked { get { return Get("Checked", false); } set { Set("Checked", value); } }
        internal object Value { get { return Get<object>("Value", null); } set { Set("Value", value); } }
        internal string Text { get { return Get("Text", string.Empty); } set { Set("Text", value ?? string.Empty); } }
        internal Color SelectedColor { get { return Get("SelectedColor", Color.Empty); } set { Set("SelectedColor", value); } }
    }

    public class ToolPropsBase
    {
        internal event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        private int m_width;
        public int Width { get { return m_width; } set { m_width = value; OnChanged(); } }
    }

    /// <summary>Properties of one placed tool.</summary>
    public class InstanceProps : ToolPropsBase
    {
        private bool m_firstInGroup;
        private DefaultableBoolean m_visible;
        public bool IsFirstInGroup { get { return m_firstInGroup; } set { m_firstInGroup = value; OnChanged(); } }
        public bool RecentlyUsed { get; set; }
        public DefaultableBoolean Visible { get { return m_visible; } set { m_visible = value; OnChanged(); } }
    }

    public class ToolbarSettings
    {
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public UIElementBorderStyle BorderStyleDocked { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
        public GrabHandleStyle GrabHandleStyle { get; set; }
        public int ToolSpacing { get; set; }
    }

    public class MenuSettings
    {
        public Appearance ToolAppearance { get; set; }
    }

    /// <summary>
    /// This stub stores these popup settings but never reads them. Every popup shows as a plain
    /// WinForms drop-down menu, so a PopupStyle of Toolbar or a hidden side strip has no effect, as
    /// it does in Infragistics.
    /// </summary>
    public class PopupMenuSettings
    {
        public DefaultableBoolean IsSideStripVisible { get; set; }
        public PopupStyle PopupStyle { get; set; }
        public Appearance ToolAppearance { get; set; }
        public ToolDisplayStyle ToolDisplayStyle { get; set; }
    }

    #endregion

    #region Collections

    /// <summary>Tools of a toolbar or popup menu, or the manager's root tools.</summary>
    public class ToolsCollection : IEnumerable
    {
        internal readonly List<ToolBase> m_list = new List<ToolBase>();
        internal readonly object m_owner;

        internal ToolsCollection(object owner) { m_owner = owner; }

        internal UltraToolbarsManager Manager
        {
            get
            {
                if (m_owner is UltraToolbarsManager) return (UltraToolbarsManager)m_owner;
                if (m_owner is UltraToolbar) return ((UltraToolbar)m_owner).m_manager;
                if (m_owner is ToolBase) return ((ToolBase)m_owner).Manager;
                return null;
            }
        }

        public int Count { get { return m_list.Count; } }
        public ToolBase this[int index] { get { return m_list[index]; } }

        /// <summary>The tool with the key (case-insensitive); a missing key throws, as the callers expect.</summary>
        public ToolBase this[string key]
        {
            get
            {
                ToolBase t = Find(key);
                if (t == null) throw new KeyNotFoundException("No tool with key '" + key + "'");
                return t;
            }
        }

        internal ToolBase Find(string key)
        {
            if (key == null) return null;
            foreach (ToolBase t in m_list) if (string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        public void AddRange(ToolBase[] tools) { foreach (ToolBase t in tools) { t.m_container = this; m_list.Add(t); } Manager?.OnToolsChanged(this); }

        public IEnumerator GetEnumerator() { return new List<ToolBase>(m_list).GetEnumerator(); }
    }

    public class RootToolsCollection : ToolsCollection
    {
        internal RootToolsCollection(UltraToolbarsManager manager) : base(manager) { }
    }

    public class UltraToolbarsCollection : IEnumerable
    {
        private readonly List<UltraToolbar> m_list = new List<UltraToolbar>();
        private readonly UltraToolbarsManager m_manager;
        internal UltraToolbarsCollection(UltraToolbarsManager manager) { m_manager = manager; }
        public int Count { get { return m_list.Count; } }
        public UltraToolbar this[int index] { get { return m_list[index]; } }
        public UltraToolbar this[string key]
        {
            get
            {
                foreach (UltraToolbar t in m_list) if (string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase)) return t;
                throw new KeyNotFoundException("No toolbar with key '" + key + "'");
            }
        }
        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (UltraToolbar t in toolbars) { t.m_manager = m_manager; m_list.Add(t); }
            m_manager.Rebuild();
        }
        public IEnumerator GetEnumerator() { return new List<UltraToolbar>(m_list).GetEnumerator(); }
    }

    #endregion

    #region Tools

    /// <summary>A tool: a root tool in manager.Tools, or an instance of one on a toolbar or popup menu.</summary>
    public abstract class ToolBase
    {
        private readonly string m_key;
        private SharedProps m_ownShared = new SharedProps();
        private readonly InstanceProps m_instanceProps = new InstanceProps();
        internal ToolsCollection m_container;
        internal readonly List<ToolStripItem> m_items = new List<ToolStripItem>();

        protected ToolBase(string key)
        {
            m_key = key ?? string.Empty;
            m_instanceProps.Changed += (s, e) => RefreshItems();
        }

        public string Key { get { return m_key; } }
        public object Tag { get; set; }
        public InstanceProps InstanceProps { get { return m_instanceProps; } }
        public SharedProps SharedPropsInternal { get { return SharedProps; } }

        /// <summary>The shared properties of the tool's root (the tool of this key in the manager's Tools).</summary>
        public SharedProps SharedProps
        {
            get
            {
                ToolBase root = Root;
                if (!ReferenceEquals(root, this) && m_ownShared != null)
                {
                    m_ownShared.MergeInto(root.OwnShared);
                    m_ownShared = null;
                }
                return root.OwnShared;
            }
        }

        internal SharedProps OwnShared
        {
            get
            {
                if (m_ownShared == null) m_ownShared = new SharedProps();
                return m_ownShared;
            }
        }

        internal UltraToolbarsManager Manager { get { return m_container != null ? m_container.Manager : null; } }

        /// <summary>The tool's text: its caption (a text box tool gives the text typed in it).</summary>
        public virtual string Text { get { return SharedProps.Caption; } }

        internal ToolBase Root
        {
            get
            {
                UltraToolbarsManager m = Manager;
                ToolBase root = m != null ? m.Tools.Find(m_key) : null;
                return root ?? this;
            }
        }

        /// <summary>Creates the WinForms item that shows this tool on a toolbar or a menu.</summary>
        internal virtual ToolStripItem CreateItem(bool onMenu)
        {
            ToolStripItem item = onMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += (s, e) => Manager?.OnToolClick(this);
            return item;
        }

        internal ToolStripItem MakeItem(bool onMenu)
        {
            ToolStripItem item = CreateItem(onMenu);
            item.Tag = onMenu;
            ToolBase root = Root;
            SharedProps shared = SharedProps;
            root.Bind(this, item);
            Apply(item, onMenu);
            return item;
        }

        private readonly List<KeyValuePair<ToolBase, ToolStripItem>> m_bound = new List<KeyValuePair<ToolBase, ToolStripItem>>();
        private bool m_hooked;

        /// <summary>On the root: remembers an item of one of its instances so shared changes reach it.</summary>
        private void Bind(ToolBase instance, ToolStripItem item)
        {
            if (!m_hooked) { m_hooked = true; OwnShared.Changed += (s, e) => RefreshItems(); }
            m_bound.RemoveAll(kv => kv.Value.IsDisposed);
            m_bound.Add(new KeyValuePair<ToolBase, ToolStripItem>(instance, item));
            instance.m_items.Add(item);
            item.Disposed += (s, e) => instance.m_items.Remove(item);
        }

        internal void RefreshItems()
        {
            ToolBase root = Root;
            if (!ReferenceEquals(root, this)) { root.RefreshItems(); return; }
            foreach (KeyValuePair<ToolBase, ToolStripItem> kv in m_bound.ToArray())
            {
                if (kv.Value.IsDisposed) continue;
                kv.Key.Apply(kv.Value, kv.Value.Tag is bool && (bool)kv.Value.Tag);
            }
        }

        internal IEnumerable<ToolStripItem> LiveItems()
        {
            ToolBase root = Root;
            foreach (KeyValuePair<ToolBase, ToolStripItem> kv in root.m_bound.ToArray()) if (!kv.Value.IsDisposed) yield return kv.Value;
        }

        /// <summary>Puts the shared and instance properties on the item.</summary>
        internal virtual void Apply(ToolStripItem item, bool onMenu)
        {
            SharedProps sp = SharedProps;
            UltraToolbarsManager m = Manager;
            item.Text = sp.Caption;
            item.Enabled = sp.Enabled;
            item.Visible = sp.Visible && InstanceProps.Visible != DefaultableBoolean.False;
            item.ToolTipText = sp.ToolTipText;
            Image img = null;
            if (sp.HasAppearancesSmall)
            {
                ImageList list = m != null ? m.ImageListSmall : null;
                img = Appearance.ResolveImage(sp.AppearancesSmall.ImageFor(onMenu), list);
            }
            item.Image = img;
            ToolDisplayStyle ds = sp.DisplayStyle;
            if (ds == ToolDisplayStyle.Inherit || ds == ToolDisplayStyle.DefaultForToolType) ds = onMenu ? ToolDisplayStyle.ImageAndText : (img != null ? ToolDisplayStyle.ImageOnly : ToolDisplayStyle.TextOnlyAlways);
            switch (ds)
            {
                case ToolDisplayStyle.ImageOnly: item.DisplayStyle = img != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text; break;
                case ToolDisplayStyle.ImageOnlyOnToolbars: item.DisplayStyle = onMenu ? ToolStripItemDisplayStyle.ImageAndText : (img != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text); break;
                case ToolDisplayStyle.TextOnlyAlways: item.DisplayStyle = ToolStripItemDisplayStyle.Text; break;
                case ToolDisplayStyle.TextOnlyInMenus: item.DisplayStyle = onMenu ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText; break;
                default: item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText; break;
            }
            if (InstanceProps.Width > 0 && !onMenu) { item.AutoSize = false; item.Width = InstanceProps.Width; }
            ToolStripMenuItem mi = item as ToolStripMenuItem;
            if (mi != null)
            {
                // Shortcut keys are set only on menu items, and those are created only when a menu
                // is filled as it opens. So in this stub a shortcut does nothing for a tool that
                // is only on a toolbar, or whose menu has not been opened yet. The Infragistics
                // manager handles tool shortcuts from the form whether or not a menu has been
                // shown.
                try { mi.ShortcutKeys = sp.Shortcut == Shortcut.None ? Keys.None : (Keys)(int)sp.Shortcut; }
                catch (ArgumentException) { }
            }
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    /// <summary>A button with a checked state; tools with the same option set key check one at a time.</summary>
    public class StateButtonTool : ButtonTool
    {
        private readonly string m_optionSet;
        public StateButtonTool(string key, string optionSetKey) : base(key) { m_optionSet = optionSetKey ?? string.Empty; }
        public StateButtonTool(string key) : this(key, string.Empty) { }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        public bool Checked
        {
            get { return SharedProps.Checked; }
            set
            {
                if (SharedProps.Checked == value) return;
                SharedProps.Checked = value;
                UltraToolbarsManager m = Manager;
                if (value && m_optionSet.Length > 0 && m != null)
                {
                    foreach (ToolBase t in m.Tools)
                    {
                        StateButtonTool s = t as StateButtonTool;
                        if (s != null && !ReferenceEquals(s.Root, Root) && s.m_optionSet == m_optionSet) s.Checked = false;
                    }
                }
            }
        }

        internal override void Apply(ToolStripItem item, bool onMenu)
        {
            base.Apply(item, onMenu);
            ToolStripButton b = item as ToolStripButton;
            if (b != null) b.Checked = Checked;
            ToolStripMenuItem mi = item as ToolStripMenuItem;
            if (mi != null)
            {
                mi.Checked = Checked;
                if (MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayToolImage && mi.Image != null) mi.CheckState = CheckState.Unchecked;
                if (MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayToolImage && mi.Image != null && Checked) mi.BackColor = SystemColors.GradientInactiveCaption;
                else mi.BackColor = Color.Empty;
            }
        }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key) : base(key) { }
        internal override ToolStripItem CreateItem(bool onMenu) { return new ToolStripLabel(); }
    }

    /// <summary>A text box on a toolbar; its text is shared by its instances.</summary>
    public class TextBoxTool : ToolBase
    {
        /// <summary>The box the user is typing in: its text is the source of the new value, not rewritten from it.</summary>
        [ThreadStatic] private static ToolStripTextBox s_typingBox;

        public TextBoxTool(string key) : base(key) { }

        public override string Text { get { return SharedProps.Text; } }

        private ToolStripTextBox Box { get { foreach (ToolStripItem i in LiveItems()) if (i is ToolStripTextBox && i.Visible && i.Owner != null) return (ToolStripTextBox)i; return null; } }

        public bool IsActiveTool
        {
            get { ToolStripTextBox b = Box; return b != null && b.Focused; }
            set { ToolStripTextBox b = Box; if (value && b != null) b.Focus(); }
        }

        public bool IsInEditMode
        {
            get { ToolStripTextBox b = Box; return b != null && b.Focused; }
            set { ToolStripTextBox b = Box; if (value && b != null) { b.Focus(); b.SelectAll(); } }
        }

        public int SelectionStart
        {
            get { ToolStripTextBox b = Box; return b != null ? b.SelectionStart : 0; }
            set { ToolStripTextBox b = Box; if (b != null) b.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { ToolStripTextBox b = Box; return b != null ? b.SelectionLength : 0; }
            set { ToolStripTextBox b = Box; if (b != null) b.SelectionLength = value; }
        }

        internal virtual string DisplayText { get { return Text; } }
        internal virtual void OnTyped(string text) { SharedProps.Text = text; }

        internal override ToolStripItem CreateItem(bool onMenu)
        {
            ToolStripTextBox box = new SizedTextBox();
            bool updating = false;
            box.TextChanged += (s, e) =>
            {
                if (updating || box.Tag == null) return;
                updating = true;
                s_typingBox = box;
                try { OnTyped(box.Text); }
                finally { s_typingBox = null; }
                try { Manager?.OnToolValueChanged(this); }
                finally { updating = false; }
            };
            box.KeyDown += (s, e) =>
            {
                UltraToolbarsManager m = Manager;
                if (m == null) return;
                ToolKeyEventArgs args = new ToolKeyEventArgs(this, e.KeyData);
                m.OnToolKeyDown(args);
                if (args.Handled) { e.Handled = true; e.SuppressKeyPress = true; }
            };
            box.GotFocus += (s, e) => Manager?.OnAfterToolEnterEditMode(this);
            return box;
        }

        internal override void Apply(ToolStripItem item, bool onMenu)
        {
            ToolStripTextBox box = (ToolStripTextBox)item;
            SharedProps sp = SharedProps;
            box.Enabled = sp.Enabled;
            box.Visible = sp.Visible && InstanceProps.Visible != DefaultableBoolean.False;
            box.ToolTipText = sp.ToolTipText;
            SizedTextBox sized = box as SizedTextBox;
            if (sized != null && !sp.Spring) sized.SetWidth(InstanceProps.Width > 0 ? InstanceProps.Width : Math.Max(sp.MinWidth, 80));
            string text = DisplayText;
            if (box.Text != text && !ReferenceEquals(box, s_typingBox))
            {
                object tag = box.Tag;
                box.Tag = null;
                box.Text = text;
                box.Tag = tag;
            }
        }
    }

    /// <summary>A ToolStripTextBox that keeps the width it is given (Mono's ToolStrip lays text boxes out with no width).</summary>
    internal class SizedTextBox : ToolStripTextBox
    {
        private int m_width = 80;
        internal void SetWidth(int width)
        {
            if (m_width == width) return;
            m_width = width;
            TextBox.Width = width;
            if (Owner != null) Owner.PerformLayout();
        }
        public override Size GetPreferredSize(Size constrainingSize) { return new Size(m_width, Math.Max(22, TextBox.PreferredHeight)); }
    }

    /// <summary>A masked numeric entry on a toolbar; Value is the number typed (or null).</summary>
    public class MaskedEditTool : TextBoxTool
    {
        public MaskedEditTool(string key) : base(key) { }

        /// <summary>
        /// MaskInput, MaskDisplayMode and SpinButtonDisplayStyle are only stored in this stub. No
        /// mask limits what is typed and no spin buttons appear, unlike the Infragistics masked
        /// editor, which restricts input to the mask. Here, text that parses as a double sets
        /// Value, blank text sets null, and any other text leaves Value as it was.
        /// </summary>
        public MaskMode MaskDisplayMode { get; set; }
        public string MaskInput { get; set; }
        public SpinButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public object Value
        {
            get { return SharedProps.Value; }
            set { SharedProps.Value = value; }
        }

        internal override string DisplayText { get { object v = Value; return v != null ? Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture) : string.Empty; } }

        internal override void OnTyped(string text)
        {
            double d;
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out d)) SharedProps.Value = d;
            else if (text.Trim().Length == 0) SharedProps.Value = null;
        }
    }

    /// <summary>A menu or drop-down: its items are its tools (the root's, for an instance).</summary>
    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection m_tools;
        private readonly PopupMenuSettings m_settings = new PopupMenuSettings();

        public PopupMenuTool(string key) : base(key) { m_tools = new ToolsCollection(this); }

        public ToolsCollection Tools
        {
            get
            {
                PopupMenuTool root = Root as PopupMenuTool;
                return root != null && !ReferenceEquals(root, this) ? root.m_tools : m_tools;
            }
        }

        public PopupMenuSettings Settings { get { return m_settings; } }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        internal override ToolStripItem CreateItem(bool onMenu)
        {
            ToolStripDropDownItem item = onMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            item.DropDownItems.Add(new ToolStripMenuItem(" "));
            bool cancel = false;
            // The items are made before the drop-down sizes itself; the drop-down opens only if BeforeToolDropdown allows it.
            item.DropDownOpening += (s, e) =>
            {
                UltraToolbarsManager m = Manager;
                cancel = m == null || !m.OnBeforeToolDropdown(this);
                if (!cancel) m.FillMenu(item.DropDownItems, Tools);
                if (item.DropDownItems.Count == 0) cancel = true;
            };
            item.DropDown.Opening += (s, e) => { if (cancel) e.Cancel = true; };
            item.DropDown.Opened += (s, e) => Manager?.OnAfterToolDropdown(this);
            item.DropDown.Closed += (s, e) => Manager?.OnAfterToolCloseup(this);
            item.Disposed += (s, e) => item.DropDown.Dispose();
            return item;
        }
    }

    /// <summary>A drop-down colour palette (a CustomColorBox); picking a colour sets SelectedColor and fires ToolValueChanged.</summary>
    public class PopupColorPickerTool : ToolBase
    {
        private CustomColorBox m_box;
        public event ToolDropdownEventHandler AfterToolDropdown;

        public PopupColorPickerTool(string key) : base(key) { }

        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public Color SelectedColor { get { return SharedProps.SelectedColor; } set { SharedProps.SelectedColor = value; } }

        /// <summary>The palette control shown in the drop-down.</summary>
        public Control Control
        {
            get
            {
                PopupColorPickerTool root = Root as PopupColorPickerTool;
                if (root != null && !ReferenceEquals(root, this)) return root.Control;
                if (m_box == null)
                {
                    m_box = new CustomColorBox();
                    m_box.ColorPicked += OnColorPicked;
                }
                return m_box;
            }
        }

        private ToolBase m_openedBy;

        private void OnColorPicked(object sender, ColorEventArgs e)
        {
            SelectedColor = e.Color;
            foreach (ToolStripItem i in LiveItems()) { ToolStripDropDownItem d = i as ToolStripDropDownItem; if (d != null) d.HideDropDown(); }
            Manager?.OnToolValueChanged(m_openedBy ?? this);
        }

        internal override ToolStripItem CreateItem(bool onMenu)
        {
            ToolStripDropDownItem item = onMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            ToolStripDropDown dd = new ToolStripDropDown();
            item.DropDown = dd;
            bool cancel = false;
            // Mono shows a drop-down only if it has items once DropDownOpening has run, so the palette goes in there.
            item.DropDownOpening += (s, e) =>
            {
                UltraToolbarsManager m = Manager;
                cancel = m == null || !m.OnBeforeToolDropdown(this);
                if (cancel) return;
                PopupColorPickerTool root = (PopupColorPickerTool)Root;
                root.m_openedBy = this;
                // One host per drop-down, kept: Mono's host disposes its control whenever the host is disposed or finalized.
                if (dd.Items.Count > 0) return;
                Control box = Control;
                if (box.Parent != null) box.Parent.Controls.Remove(box);
                dd.Items.Add(new ToolStripControlHost(box) { AutoSize = false, Size = box.Size });
            };
            dd.Opening += (s, e) => { if (cancel) e.Cancel = true; };
            dd.Opened += (s, e) =>
            {
                PopupColorPickerTool root = (PopupColorPickerTool)Root;
                root.AfterToolDropdown?.Invoke(root, new ToolDropdownEventArgs(this));
                if (!ReferenceEquals(root, this)) AfterToolDropdown?.Invoke(this, new ToolDropdownEventArgs(this));
                Manager?.OnAfterToolDropdown(this);
            };
            dd.Closed += (s, e) => Manager?.OnAfterToolCloseup(this);
            item.Disposed += (s, e) => dd.Dispose();
            return item;
        }

        internal override void Apply(ToolStripItem item, bool onMenu)
        {
            base.Apply(item, onMenu);
            Color c = SelectedColor;
            if (!c.IsEmpty)
            {
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(swatch))
                {
                    if (item.Image != null) g.DrawImage(item.Image, 0, 0, 16, 12);
                    using (Brush b = new SolidBrush(c)) g.FillRectangle(b, 0, item.Image != null ? 12 : 0, 16, item.Image != null ? 4 : 16);
                }
                item.Image = swatch;
                if (item.DisplayStyle == ToolStripItemDisplayStyle.Text) item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
        }
    }

    /// <summary>A drop-down that shows a control of the form (found by ControlName).</summary>
    public class PopupControlContainerTool : ToolBase
    {
        private Control m_control;

        public PopupControlContainerTool(string key) : base(key) { }

        public string ControlName { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        public void ClosePopup()
        {
            foreach (ToolStripItem i in LiveItems()) { ToolStripDropDownItem d = i as ToolStripDropDownItem; if (d != null) d.HideDropDown(); }
        }

        /// <summary>The control named by ControlName; once moved into a drop-down it is no longer on the form, so the root keeps it.</summary>
        private Control FindNamedControl()
        {
            PopupControlContainerTool root = (PopupControlContainerTool)Root;
            Control c = Manager != null ? Manager.FindControl(root.ControlName ?? ControlName) : null;
            if (c != null) root.m_control = c;
            return root.m_control != null && !root.m_control.IsDisposed ? root.m_control : null;
        }

        internal override ToolStripItem CreateItem(bool onMenu)
        {
            ToolStripDropDownItem item = onMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            ToolStripDropDown dd = new ToolStripDropDown();
            item.DropDown = dd;
            // The control shows only in the drop-down.
            Control named = FindNamedControl();
            if (named != null && !(named.Parent is ToolStrip)) named.Visible = false;
            bool cancel = false;
            // Filled in DropDownOpening: Mono shows a drop-down only if it has items after that event.
            item.DropDownOpening += (s, e) =>
            {
                Control c = FindNamedControl();
                cancel = c == null || Manager == null || !Manager.OnBeforeToolDropdown(this);
                // One host per drop-down, kept, as for the colour picker.
                if (cancel || dd.Items.Count > 0) return;
                if (c.Parent != null) c.Parent.Controls.Remove(c);
                c.Visible = true;
                dd.Items.Add(new ToolStripControlHost(c) { AutoSize = false, Size = c.Size });
            };
            dd.Opening += (s, e) => { if (cancel) e.Cancel = true; };
            dd.Opened += (s, e) =>
            {
                foreach (ToolStripItem i in dd.Items) { ToolStripControlHost h = i as ToolStripControlHost; if (h != null) h.Control.Focus(); }
                Manager?.OnAfterToolDropdown(this);
            };
            dd.Closed += (s, e) => Manager?.OnAfterToolCloseup(this);
            item.Disposed += (s, e) => dd.Dispose();
            return item;
        }
    }

    #endregion

    #region Toolbars, dock areas, manager

    public class UltraToolbar
    {
        private readonly string m_key;
        private readonly ToolsCollection m_tools;
        private readonly ToolbarSettings m_settings = new ToolbarSettings();
        private bool m_visible = true;
        private DockedPosition m_position = DockedPosition.Top;
        internal UltraToolbarsManager m_manager;
        internal ToolStrip m_strip;

        public UltraToolbar(string key) { m_key = key ?? string.Empty; m_tools = new ToolsCollection(this); }

        public string Key { get { return m_key; } }
        public string Text { get; set; }
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public DockedPosition DockedPosition { get { return m_position; } set { m_position = value; m_manager?.Rebuild(); } }
        public ToolsCollection Tools { get { return m_tools; } }
        public ToolsCollection NonInheritedTools { get { return m_tools; } }
        public ToolbarSettings Settings { get { return m_settings; } }
        public bool ShowInToolbarList { get; set; }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value) return;
                m_visible = value;
                if (m_strip != null) { m_strip.Visible = value; m_manager?.LayoutAreas(); }
                else m_manager?.Rebuild();
            }
        }
    }

    /// <summary>The strip along one edge of the container that holds the manager's toolbars docked there.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition m_position = DockedPosition.Top;
        private UltraToolbarsManager m_manager;

        public UltraToolbarsDockArea()
        {
            SetStyle(ControlStyles.ContainerControl, true);
        }

        public DockedPosition DockedPosition
        {
            get { return m_position; }
            set
            {
                m_position = value;
                switch (value)
                {
                    case DockedPosition.Top: Dock = DockStyle.Top; break;
                    case DockedPosition.Bottom: Dock = DockStyle.Bottom; break;
                    case DockedPosition.Left: Dock = DockStyle.Left; break;
                    case DockedPosition.Right: Dock = DockStyle.Right; break;
                }
                m_manager?.Rebuild();
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return m_manager; }
            set
            {
                if (m_manager != null) m_manager.m_areas.Remove(this);
                m_manager = value;
                if (value != null && !value.m_areas.Contains(this)) value.m_areas.Add(this);
                value?.Rebuild();
            }
        }

        internal void Fit()
        {
            bool horizontal = m_position == DockedPosition.Top || m_position == DockedPosition.Bottom;
            int extent = 0;
            foreach (Control c in Controls)
            {
                UltraToolbar bar = c.Tag as UltraToolbar;
                if (bar != null ? bar.Visible : c.Visible) extent += horizontal ? c.Height : c.Width;
            }
            if (horizontal) Height = extent; else Width = extent;
        }
    }

    /// <summary>
    /// Holds the root tools and the toolbars; shows the toolbars as ToolStrips in its dock areas and the
    /// popup menus as drop-downs and context menus, and raises the tool events as the user acts.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly RootToolsCollection m_tools;
        private readonly UltraToolbarsCollection m_toolbars;
        private readonly ToolbarSettings m_toolbarSettings = new ToolbarSettings();
        private readonly MenuSettings m_menuSettings = new MenuSettings();
        internal readonly List<UltraToolbarsDockArea> m_areas = new List<UltraToolbarsDockArea>();
        private int m_initDepth;
        private ImageList m_imageListSmall;

        public event ToolDropdownEventHandler AfterToolCloseup;
        public event AfterToolEnterEditModeEventHandler AfterToolEnterEditMode;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;
        /// <summary>
        /// This stub never raises BeforeToolbarListDropdown, because it offers no toolbar list to
        /// drop down. The Infragistics manager raises it before showing the list of toolbars the
        /// user can hide or show.
        /// </summary>
        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;
        public event ToolClickEventHandler ToolClick;
        public event ToolKeyEventHandler ToolKeyDown;
        public event ToolEventHandler ToolValueChanged;

        public UltraToolbarsManager() { m_tools = new RootToolsCollection(this); m_toolbars = new UltraToolbarsCollection(this); }
        public UltraToolbarsManager(IContainer container) : this() { container?.Add(this); }

        void ISupportInitialize.BeginInit() { m_initDepth++; }
        void ISupportInitialize.EndInit() { if (m_initDepth > 0) m_initDepth--; Rebuild(); }

        public RootToolsCollection Tools { get { return m_tools; } }
        public UltraToolbarsCollection Toolbars { get { return m_toolbars; } }
        public ToolbarSettings ToolbarSettings { get { return m_toolbarSettings; } }
        public MenuSettings MenuSettings { get { return m_menuSettings; } }

        /// <summary>
        /// AlwaysShowMenusExpanded, ImageSizeSmall, ImageTransparentColor, LockToolbars,
        /// MdiMergeable, ShowQuickCustomizeButton and Style are only stored in this stub and change
        /// nothing on screen. The Infragistics manager acts on them; for example, Style sets the
        /// look of its toolbars and menus.
        /// </summary>
        public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }
        public int DesignerFlags { get; set; }
        public Control DockWithinContainer { get; set; }
        public ImageList ImageListSmall { get { return m_imageListSmall; } set { m_imageListSmall = value; Rebuild(); } }
        public Size ImageSizeSmall { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool LockToolbars { get; set; }
        public bool MdiMergeable { get; set; }
        public bool Office2007UICompatibility { get; set; }
        public string SettingsKey { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public bool ShowToolTips { get; set; } = true;
        public ToolbarStyle Style { get; set; }

        /// <summary>Shows the popup menu tool with the key as a context menu at the screen point.</summary>
        public void ShowPopup(string key, Point screenPoint)
        {
            PopupMenuTool popup = m_tools.Find(key) as PopupMenuTool;
            if (popup == null || !OnBeforeToolDropdown(popup)) return;
            ContextMenuStrip menu = new ContextMenuStrip();
            FillMenu(menu.Items, popup.Tools);
            if (menu.Items.Count == 0) { menu.Dispose(); return; }
            menu.Closed += (s, e) =>
            {
                OnAfterToolCloseup(popup);
                menu.BeginInvoke(new Action(() => menu.Dispose()));
            };
            menu.Show(screenPoint);
            OnAfterToolDropdown(popup);
        }

        /// <summary>Shows the popup menu tool with the key when the user right-clicks the control.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            if (control == null) return;
            control.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right) ShowPopup(key, control.PointToScreen(e.Location));
            };
        }

        #region Events raised by the items

        internal void OnToolClick(ToolBase tool)
        {
            StateButtonTool state = tool as StateButtonTool;
            if (state != null) state.Checked = !state.Checked;
            ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
        }

        internal void OnToolValueChanged(ToolBase tool) { ToolValueChanged?.Invoke(this, new ToolEventArgs(tool)); }
        internal void OnToolKeyDown(ToolKeyEventArgs e) { ToolKeyDown?.Invoke(this, e); }
        internal void OnAfterToolEnterEditMode(ToolBase tool) { AfterToolEnterEditMode?.Invoke(this, new AfterToolEnterEditModeEventArgs(tool)); }

        internal bool OnBeforeToolDropdown(ToolBase tool)
        {
            BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs(tool);
            BeforeToolDropdown?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>
        /// This stub raises nothing here and the manager has no AfterToolDropdown event, unlike the
        /// Infragistics manager, which does. Only PopupColorPickerTool raises its own
        /// AfterToolDropdown.
        /// </summary>
        internal void OnAfterToolDropdown(ToolBase tool) { }
        internal void OnAfterToolCloseup(ToolBase tool) { AfterToolCloseup?.Invoke(this, new ToolDropdownEventArgs(tool)); }

        #endregion

        #region Building the WinForms items

        internal void OnToolsChanged(ToolsCollection tools)
        {
            if (m_initDepth > 0) return;
            if (tools.m_owner is UltraToolbar || ReferenceEquals(tools, m_tools)) Rebuild();
        }

        internal Control FindControl(string name)
        {
            if (string.IsNullOrEmpty(name) || DockWithinContainer == null) return null;
            Control[] found = DockWithinContainer.Controls.Find(name, true);
            if (found.Length > 0) return found[0];
            Form f = DockWithinContainer.FindForm();
            if (f != null) { found = f.Controls.Find(name, true); if (found.Length > 0) return found[0]; }
            return null;
        }

        /// <summary>Fills a menu with items for the tools (separators before tools that start a group).</summary>
        internal void FillMenu(ToolStripItemCollection items, ToolsCollection tools)
        {
            List<ToolStripItem> old = new List<ToolStripItem>();
            foreach (ToolStripItem i in items) old.Add(i);
            items.Clear();
            foreach (ToolStripItem i in old) i.Dispose();
            foreach (ToolBase t in tools)
            {
                if (t.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                items.Add(t.MakeItem(true));
            }
            HideExtraSeparators(items);
        }

        private static void HideExtraSeparators(ToolStripItemCollection items)
        {
            bool anyBefore = false;
            foreach (ToolStripItem i in items)
            {
                if (i is ToolStripSeparator) { i.Visible = anyBefore; anyBefore = false; }
                else if (i.Available || i.Visible) anyBefore = true;
            }
        }

        /// <summary>Recreates the ToolStrips of every toolbar in the dock areas.</summary>
        internal void Rebuild()
        {
            if (m_initDepth > 0) return;
            foreach (UltraToolbarsDockArea area in m_areas)
            {
                area.SuspendLayout();
                foreach (Control c in new List<Control>(ControlsOf(area))) { area.Controls.Remove(c); c.Dispose(); }
                List<UltraToolbar> bars = new List<UltraToolbar>();
                // This stub has no dock area for DockedPosition.Floating, so a floating toolbar is
                // never shown. Infragistics shows it in its own floating window.
                foreach (UltraToolbar bar in m_toolbars) if (bar.DockedPosition == area.DockedPosition) bars.Add(bar);
                bars.Sort((a, b) => a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
                // Docked controls stack in reverse order of addition.
                for (int i = bars.Count - 1; i >= 0; i--) area.Controls.Add(BuildStrip(bars[i], area.DockedPosition));
                area.ResumeLayout(true);
                area.Fit();
            }
        }

        private static IEnumerable<Control> ControlsOf(Control c) { foreach (Control x in c.Controls) yield return x; }

        internal void LayoutAreas() { foreach (UltraToolbarsDockArea a in m_areas) { a.PerformLayout(); a.Fit(); } }

        private ToolStrip BuildStrip(UltraToolbar bar, DockedPosition position)
        {
            ToolStrip strip = new ToolStrip();
            // The grip is always hidden, and the toolbar's and manager's ToolbarSettings are never
            // read in this stub. This means grab-handle style, docking, floating, hiding and
            // customizing options have no effect here, whereas Infragistics applies them.
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Visible = bar.Visible;
            strip.ShowItemToolTips = ShowToolTips;
            strip.CanOverflow = true;
            strip.Stretch = true;
            if (position == DockedPosition.Left || position == DockedPosition.Right)
            {
                strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                strip.Dock = position == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
            }
            else strip.Dock = position == DockedPosition.Bottom ? DockStyle.Bottom : DockStyle.Top;
            if (m_imageListSmall != null) strip.ImageScalingSize = m_imageListSmall.ImageSize;
            foreach (ToolBase t in bar.Tools)
            {
                if (t.InstanceProps.IsFirstInGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(t.MakeItem(false));
            }
            HideExtraSeparators(strip.Items);
            strip.SizeChanged += (s, e) => SpringItems(strip);
            bar.m_strip = strip;
            strip.Tag = bar;
            return strip;
        }

        /// <summary>Tools with Spring set take the width the other items leave.</summary>
        private void SpringItems(ToolStrip strip)
        {
            if (strip.LayoutStyle != ToolStripLayoutStyle.HorizontalStackWithOverflow && strip.LayoutStyle != ToolStripLayoutStyle.StackWithOverflow) return;
            List<ToolStripItem> springs = new List<ToolStripItem>();
            int used = strip.Padding.Horizontal + 4;
            foreach (ToolStripItem i in strip.Items)
            {
                ToolBase t = FindToolOfItem(i);
                bool shown = t != null ? t.SharedProps.Visible && t.InstanceProps.Visible != DefaultableBoolean.False : i.Visible || i.Available;
                if (!shown && !(i is ToolStripSeparator && i.Available)) continue;
                if (t != null && t.SharedProps.Spring) springs.Add(i);
                else used += (i.AutoSize ? i.GetPreferredSize(Size.Empty).Width : i.Width) + i.Margin.Horizontal;
            }
            if (springs.Count == 0) return;
            int each = Math.Max(0, (strip.ClientSize.Width - used) / springs.Count);
            foreach (ToolStripItem i in springs)
            {
                ToolBase t = FindToolOfItem(i);
                int w = Math.Max(each - i.Margin.Horizontal, Math.Max(t != null ? t.SharedProps.MinWidth : 0, 8));
                SizedTextBox box = i as SizedTextBox;
                if (box != null) box.SetWidth(w);
                else if (i.Width != w) { i.AutoSize = false; i.Width = w; }
            }
        }

        private ToolBase FindToolOfItem(ToolStripItem item)
        {
            foreach (UltraToolbar bar in m_toolbars) foreach (ToolBase t in bar.Tools) if (t.m_items.Contains(item)) return t;
            return null;
        }

        #endregion
    }

    #endregion
}
