// Stand-in for the Infragistics WinForms controls (Infragistics.Win: appearances, UI elements,
// draw and creation filters, the text editor), built on standard WinForms. Only what OblaRo calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    [Flags] public enum AppearancePropFlags { BackColor = 1, ForeColor = 2, Image = 4, FontData = 8, AllRender = 0xFFFF }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseEnterOrFocus, Never }
    /// <summary>
    /// Only the two whole-element phases exist in this stub. Infragistics also has phases around
    /// the back colour, image, borders, foreground and child elements, and a filter here never
    /// receives those.
    /// </summary>
    [Flags] public enum DrawPhase { None = 0, BeforeDrawElement = 1, AfterDrawElement = 2 }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum EditCheckStyle { Default, CheckBox, RadioButton }
    public enum EmbeddableElementDisplayStyle { Default, Standard, VisualStudio2005 }
    public enum GradientAlignment { Default, Element, Form, Client, Container }
    public enum GradientStyle { Default, None, Horizontal, Vertical }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum HeaderStyle { Default, Standard }
    public enum SpinButtonDisplayStyle { None, OnLeft, OnRight }
    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007 }
    public enum ToolTipTextStyle { Default, Raw, Formatted, Office2007 }
    public enum UIElementBorderStyle { Default, None, Solid, Inset, Raised, Etched, InsetSoft, RaisedSoft, WindowsVista, WindowsXPStyleControl }
    public enum UIElementButtonStyle { Default, Flat, FlatBorderless, Button3D, WindowsXPToolbarButton }

    /// <summary>Bold/italic switches of an appearance's font.</summary>
    public class FontData
    {
        private DefaultableBoolean m_bold, m_italic;
        internal event EventHandler Changed;
        public DefaultableBoolean Bold { get { return m_bold; } set { m_bold = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public DefaultableBoolean Italic { get { return m_italic; } set { m_italic = value; Changed?.Invoke(this, EventArgs.Empty); } }

        internal Font Apply(Font baseFont)
        {
            if (baseFont == null || (m_bold == DefaultableBoolean.Default && m_italic == DefaultableBoolean.Default)) return baseFont;
            FontStyle style = baseFont.Style;
            if (m_bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (m_bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            if (m_italic == DefaultableBoolean.True) style |= FontStyle.Italic;
            if (m_italic == DefaultableBoolean.False) style &= ~FontStyle.Italic;
            return style == baseFont.Style ? baseFont : new Font(baseFont, style);
        }
    }

    /// <summary>
    /// Colors, font and image for an element. Image is an image-list index (int), an image-list key
    /// (string) or an Image. Owners listen to Changed to repaint.
    /// </summary>
    public class Appearance
    {
        private Color m_backColor = Color.Empty, m_backColor2 = Color.Empty, m_foreColor = Color.Empty, m_borderColor = Color.Empty;
        private object m_image;
        private HAlign m_textHAlign;
        private FontData m_fontData;

        internal event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public Color BackColor { get { return m_backColor; } set { m_backColor = value; OnChanged(); } }
        public Color BackColor2 { get { return m_backColor2; } set { m_backColor2 = value; OnChanged(); } }
        /// <summary>
        /// This and the other auto-properties of Appearance (gradient, image alignment, vertical
        /// text alignment, trimming, alpha) are only stored in this stub: setting them raises no
        /// Changed, and nothing in this file paints with them. Infragistics uses these settings
        /// when drawing and reports when they change.
        /// </summary>
        public GradientAlignment BackGradientAlignment { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get { return m_borderColor; } set { m_borderColor = value; OnChanged(); } }
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; OnChanged(); } }
        public object Image { get { return m_image; } set { m_image = value; OnChanged(); } }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public HAlign TextHAlign { get { return m_textHAlign; } set { m_textHAlign = value; OnChanged(); } }
        public string TextHAlignAsString { get { return m_textHAlign.ToString(); } set { m_textHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); OnChanged(); } }
        public string TextVAlignAsString { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public FontData FontData
        {
            get
            {
                if (m_fontData == null) { m_fontData = new FontData(); m_fontData.Changed += (s, e) => OnChanged(); }
                return m_fontData;
            }
        }

        internal bool HasFontData { get { return m_fontData != null; } }

        /// <summary>The image this appearance names, looked up in the given list where it is an index or key.</summary>
        internal Image GetImage(ImageList list)
        {
            return ResolveImage(m_image, list);
        }

        internal static Image ResolveImage(object image, ImageList list)
        {
            if (image == null) return null;
            if (image is Image) return (Image)image;
            if (list == null) return null;
            if (image is int)
            {
                int i = (int)image;
                return (i >= 0 && i < list.Images.Count) ? list.Images[i] : null;
            }
            if (image is string)
            {
                string key = (string)image;
                return list.Images.ContainsKey(key) ? list.Images[key] : null;
            }
            return null;
        }

        internal static ContentAlignment ToContentAlignment(HAlign h)
        {
            switch (h)
            {
                case HAlign.Center: return ContentAlignment.MiddleCenter;
                case HAlign.Right: return ContentAlignment.MiddleRight;
                default: return ContentAlignment.MiddleLeft;
            }
        }
    }

    /// <summary>Resolved appearance values handed to draw filters and InitAppearance.</summary>
    public struct AppearanceData
    {
        public Color BackColor;
        public Color ForeColor;
        public Alpha ThemedElementAlpha;
    }

    public struct UIElementDrawParams
    {
        internal UIElement m_element;
        internal Graphics m_graphics;
        public AppearanceData AppearanceData;
        public UIElement Element { get { return m_element; } }
        public Graphics Graphics { get { return m_graphics; } }
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    public class UIElementsCollection : IEnumerable
    {
        private readonly List<UIElement> m_list = new List<UIElement>();
        private readonly UIElement m_owner;
        internal UIElementsCollection(UIElement owner) { m_owner = owner; }
        public int Count { get { return m_list.Count; } }
        public UIElement this[int index] { get { return m_list[index]; } }
        public void Add(UIElement element)
        {
            if (element == null) return;
            if (element.m_parent == null) element.m_parent = m_owner;
            m_list.Add(element);
        }
        internal void Clear() { m_list.Clear(); }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>
    /// A rectangle of a control's surface with an optional context object (node, group, row, the
    /// control itself). Controls of this stand-in build element trees for painting and hit-testing
    /// so that draw and creation filters see what they expect.
    /// </summary>
    public abstract class UIElement
    {
        internal UIElement m_parent;
        internal object m_context;
        private UIElementsCollection m_children;
        private Rectangle m_rect;

        protected UIElement(UIElement parent) { m_parent = parent; }
        internal UIElement(UIElement parent, object context, Rectangle rect) { m_parent = parent; m_context = context; m_rect = rect; }

        public UIElement Parent { get { return m_parent; } }
        public Rectangle Rect { get { return m_rect; } set { m_rect = value; } }
        public UIElementsCollection ChildElements { get { return m_children ?? (m_children = new UIElementsCollection(this)); } }
        public bool HasChildElements { get { return m_children != null && m_children.Count > 0; } }

        public virtual bool PointInElement(Point point) { return m_rect.Contains(point); }

        /// <summary>The nearest context object of the given type on this element or its ancestors.</summary>
        public object GetContext(Type type)
        {
            for (UIElement e = this; e != null; e = e.m_parent)
            {
                if (e.m_context != null && (type == null || type.IsInstanceOfType(e.m_context))) return e.m_context;
            }
            return null;
        }

        public UIElement GetDescendant(Type type) { return GetDescendant(type, null); }

        /// <summary>The first descendant of the given type (and with the given context, if one is passed).</summary>
        public UIElement GetDescendant(Type type, object context)
        {
            if (m_children == null) return null;
            foreach (UIElement child in m_children)
            {
                if (type.IsInstanceOfType(child) && (context == null || ReferenceEquals(child.GetContext(context.GetType()), context))) return child;
                UIElement found = child.GetDescendant(type, context);
                if (found != null) return found;
            }
            return null;
        }

        internal UIElement ElementAt(Point pt)
        {
            if (m_children != null)
            {
                for (int i = m_children.Count - 1; i >= 0; i--)
                {
                    UIElement hit = m_children[i].ElementAt(pt);
                    if (hit != null) return hit;
                }
            }
            return PointInElement(pt) ? this : null;
        }

        protected virtual void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps) { }
        internal void DoInitAppearance(ref AppearanceData appearance)
        {
            AppearancePropFlags flags = AppearancePropFlags.AllRender;
            InitAppearance(ref appearance, ref flags);
        }

        protected virtual void OnDispose() { }
        internal void Dispose()
        {
            if (m_children != null) foreach (UIElement c in m_children) c.Dispose();
            OnDispose();
        }

        /// <summary>Paints the element and its children, offering each phase to the draw filter.</summary>
        internal void Draw(Graphics g, IUIElementDrawFilter filter, AppearanceData appearance)
        {
            UIElementDrawParams dp = new UIElementDrawParams { m_element = this, m_graphics = g, AppearanceData = appearance };
            DoInitAppearance(ref dp.AppearanceData);
            DrawPhase phases = filter != null ? filter.GetPhasesToFilter(ref dp) : DrawPhase.None;
            bool skip = false;
            if ((phases & DrawPhase.BeforeDrawElement) != 0) skip = filter.DrawElement(DrawPhase.BeforeDrawElement, ref dp);
            if (!skip)
            {
                DrawSelf(ref dp);
                if (m_children != null)
                {
                    foreach (UIElement c in new List<UIElement>(EnumerateChildren())) c.Draw(g, filter, dp.AppearanceData);
                }
            }
            if ((phases & DrawPhase.AfterDrawElement) != 0) filter.DrawElement(DrawPhase.AfterDrawElement, ref dp);
        }

        private IEnumerable<UIElement> EnumerateChildren() { foreach (UIElement c in m_children) yield return c; }

        internal virtual void DrawSelf(ref UIElementDrawParams dp) { }
        internal virtual void DoClick() { }
    }

    /// <summary>A plain element that paints nothing itself (used for the controls' own element kinds).</summary>
    public class ContainerUIElement : UIElement
    {
        internal ContainerUIElement(UIElement parent, object context, Rectangle rect) : base(parent, context, rect) { }
    }

    public class ImageUIElement : UIElement
    {
        private Image m_image;
        public ImageUIElement(UIElement parent, Image image) : base(parent) { m_image = image; }
        public Image Image { get { return m_image; } set { m_image = value; } }
        internal override void DrawSelf(ref UIElementDrawParams dp)
        {
            if (m_image != null && Rect.Width > 0 && Rect.Height > 0) dp.Graphics.DrawImage(m_image, Rect);
        }
    }

    public class ButtonUIElement : UIElement
    {
        public ButtonUIElement(UIElement parent) : base(parent) { }
        public virtual UIElementButtonStyle ButtonStyle { get { return UIElementButtonStyle.Default; } }
        protected virtual bool DrawTheme(ref UIElementDrawParams drawParams) { return false; }
        protected virtual void OnClick() { }
        internal override void DoClick() { OnClick(); }
        /// <summary>
        /// A button looks the same here whether pressed, hot-tracked or idle: a fill with the
        /// resolved back colour and, except for the borderless and toolbar styles, a raised border.
        /// Infragistics buttons also draw their pressed and hot-tracked states.
        /// </summary>
        internal override void DrawSelf(ref UIElementDrawParams dp)
        {
            if (DrawTheme(ref dp)) return;
            Color back = dp.AppearanceData.BackColor;
            if (!back.IsEmpty && back.A > 0)
            {
                using (Brush b = new SolidBrush(back)) dp.Graphics.FillRectangle(b, Rect);
            }
            if (ButtonStyle != UIElementButtonStyle.FlatBorderless && ButtonStyle != UIElementButtonStyle.WindowsXPToolbarButton)
            {
                ControlPaint.DrawBorder3D(dp.Graphics, Rect, Border3DStyle.RaisedInner);
            }
        }
    }

    /// <summary>Owner of an embeddable editor.</summary>
    public abstract class EmbeddableEditorOwnerBase
    {
    }

    public class DefaultEditorOwnerSettings
    {
        public Type DataType { get; set; }
    }

    public class DefaultEditorOwner : EmbeddableEditorOwnerBase
    {
        private readonly DefaultEditorOwnerSettings m_settings;
        public DefaultEditorOwner(DefaultEditorOwnerSettings settings) { m_settings = settings; }
        internal DefaultEditorOwnerSettings Settings { get { return m_settings; } }
    }

    /// <summary>Receives the key and text events of an editor's text box while it edits.</summary>
    public interface IEmbeddableTextBoxListener
    {
        void OnKeyPress(KeyPressEventArgs e);
        void OnKeyDown(KeyEventArgs e);
        void OnKeyUp(KeyEventArgs e);
        void OnTextChanged();
    }

    /// <summary>
    /// A text editor embedded in another control (the tree's label editor). While editing, it owns a
    /// WinForms TextBox placed by its host; the box's key and text events go to the editor's
    /// IEmbeddableTextBoxListener implementation (which subclasses may re-implement).
    /// </summary>
    public class EditorWithText : IEmbeddableTextBoxListener
    {
        private readonly EmbeddableEditorOwnerBase m_owner;
        private TextBox m_textBox;

        public EditorWithText(EmbeddableEditorOwnerBase owner) { m_owner = owner; }

        public bool AcceptsTab { get; set; }
        public bool IsInEditMode { get { return m_textBox != null; } }
        public TextBox TextBox { get { return m_textBox; } }
        public int TextLength { get { return m_textBox != null ? m_textBox.TextLength : 0; } }
        public int SelectionStart
        {
            get { return m_textBox != null ? m_textBox.SelectionStart : 0; }
            set { if (m_textBox != null) m_textBox.SelectionStart = value; }
        }
        public int SelectionLength
        {
            get { return m_textBox != null ? m_textBox.SelectionLength : 0; }
            set { if (m_textBox != null) m_textBox.SelectionLength = value; }
        }

        protected virtual void OnAfterEnterEditMode() { }
        protected virtual object GetEditorValue() { return m_textBox != null ? m_textBox.Text : null; }

        void IEmbeddableTextBoxListener.OnKeyPress(KeyPressEventArgs e) { }
        void IEmbeddableTextBoxListener.OnKeyDown(KeyEventArgs e) { }
        void IEmbeddableTextBoxListener.OnKeyUp(KeyEventArgs e) { }
        void IEmbeddableTextBoxListener.OnTextChanged() { }

        /// <summary>Starts editing in the given box (placed and filled by the host).</summary>
        internal void BeginEdit(TextBox box)
        {
            m_textBox = box;
            box.AcceptsTab = AcceptsTab;
            box.KeyPress += OnBoxKeyPress;
            box.KeyDown += OnBoxKeyDown;
            box.KeyUp += OnBoxKeyUp;
            box.TextChanged += OnBoxTextChanged;
            OnAfterEnterEditMode();
        }

        /// <summary>Ends editing and gives the edited value as text.</summary>
        internal string EndEdit()
        {
            object value = GetEditorValue();
            if (m_textBox != null)
            {
                m_textBox.KeyPress -= OnBoxKeyPress;
                m_textBox.KeyDown -= OnBoxKeyDown;
                m_textBox.KeyUp -= OnBoxKeyUp;
                m_textBox.TextChanged -= OnBoxTextChanged;
            }
            m_textBox = null;
            return value != null ? value.ToString() : null;
        }

        private void OnBoxKeyPress(object sender, KeyPressEventArgs e) { ((IEmbeddableTextBoxListener)this).OnKeyPress(e); }
        private void OnBoxKeyDown(object sender, KeyEventArgs e) { ((IEmbeddableTextBoxListener)this).OnKeyDown(e); }
        private void OnBoxKeyUp(object sender, KeyEventArgs e) { ((IEmbeddableTextBoxListener)this).OnKeyUp(e); }
        private void OnBoxTextChanged(object sender, EventArgs e) { ((IEmbeddableTextBoxListener)this).OnTextChanged(); }
    }

    /// <summary>
    /// The colour palette shown by a popup colour picker: standard colours, custom colour slots and a
    /// "More Colors..." button that opens the WinForms ColorDialog with the custom slots.
    /// </summary>
    public class CustomColorBox : UserControl
    {
        /// <summary>One custom colour slot; Color holds the dialog's raw 0x00BBGGRR value as a Color.</summary>
        public class CustomColor
        {
            public Color Color { get; set; }
        }

        private static readonly Color[] s_standard = {
            Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan,
            Color.Maroon, Color.Green, Color.Navy, Color.Olive, Color.Purple, Color.Teal, Color.Gray, Color.Silver,
            Color.Orange, Color.Brown, Color.Pink, Color.Gold, Color.SkyBlue, Color.DarkGreen, Color.DarkRed, Color.DarkBlue };
        private const int CELL = 18, COLS = 8;
        private readonly CustomColor[] m_custom = new CustomColor[16];
        private readonly Button m_more = new Button();

        public event EventHandler AfterShowMoreColorsDialog;
        internal event EventHandler<ColorEventArgs> ColorPicked;

        public CustomColorBox()
        {
            for (int i = 0; i < m_custom.Length; i++) m_custom[i] = new CustomColor { Color = Color.FromArgb(0x00FFFFFF) };
            UseSharedCustomColors = true;
            int rows = s_standard.Length / COLS + 2;
            Size = new Size(COLS * CELL + 4, rows * CELL + 30);
            m_more.Text = "More Colors...";
            m_more.SetBounds(2, rows * CELL + 4, COLS * CELL, 24);
            m_more.Click += OnMoreClick;
            Controls.Add(m_more);
            DoubleBuffered = true;
        }

        public CustomColor[] CustomColors { get { return m_custom; } }
        public bool UseSharedCustomColors { get; set; }

        private Color ColorAt(int index)
        {
            if (index < s_standard.Length) return s_standard[index];
            int c = index - s_standard.Length;
            return c < m_custom.Length ? FromDialog(m_custom[c].Color.ToArgb()) : Color.Empty;
        }

        private static Color FromDialog(int bgr) { return Color.FromArgb(255, bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int count = s_standard.Length + m_custom.Length;
            for (int i = 0; i < count; i++)
            {
                Rectangle r = new Rectangle(2 + (i % COLS) * CELL, 2 + (i / COLS) * CELL, CELL - 3, CELL - 3);
                using (Brush b = new SolidBrush(ColorAt(i))) e.Graphics.FillRectangle(b, r);
                e.Graphics.DrawRectangle(Pens.Gray, r);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int col = (e.X - 2) / CELL, row = (e.Y - 2) / CELL;
            int index = row * COLS + col;
            if (col >= 0 && col < COLS && index >= 0 && index < s_standard.Length + m_custom.Length)
                ColorPicked?.Invoke(this, new ColorEventArgs(ColorAt(index)));
        }

        private void OnMoreClick(object sender, EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                int[] custom = new int[m_custom.Length];
                for (int i = 0; i < custom.Length; i++) custom[i] = m_custom[i].Color.ToArgb() & 0x00FFFFFF;
                dlg.CustomColors = custom;
                dlg.FullOpen = true;
                DialogResult result = dlg.ShowDialog(this);
                int[] back = dlg.CustomColors;
                for (int i = 0; i < m_custom.Length && i < back.Length; i++) m_custom[i].Color = Color.FromArgb(back[i] & 0x00FFFFFF);
                AfterShowMoreColorsDialog?.Invoke(this, EventArgs.Empty);
                if (result == DialogResult.OK) ColorPicked?.Invoke(this, new ColorEventArgs(dlg.Color));
            }
            Invalidate();
        }
    }

    internal class ColorEventArgs : EventArgs
    {
        public readonly Color Color;
        public ColorEventArgs(Color color) { Color = color; }
    }
}

namespace Infragistics.Shared
{
    /// <summary>Placeholder: the callers import this namespace but use no type from it.</summary>
    public static class NamespacePlaceholder { }
}

namespace Infragistics.Win.Printing
{
    /// <summary>Placeholder: the callers import this namespace but use no type from it.</summary>
    public static class NamespacePlaceholder { }
}

namespace Infragistics.Win.UltraWinTabs
{
    /// <summary>Placeholder: the callers import this namespace but use no type from it.</summary>
    public static class NamespacePlaceholder { }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    /// <summary>Placeholder: the callers import this namespace but use no type from it.</summary>
    public static class NamespacePlaceholder { }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth, IncludeLiteralsWithPadding }
}
