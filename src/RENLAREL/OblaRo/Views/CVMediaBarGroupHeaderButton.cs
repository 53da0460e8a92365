namespace RENLAREL.OblaRo.Views
{
    using Infragistics.Win;

    using System.Drawing;

    /// <summary>
    /// Small image button shown in an explorer bar group header.
    /// </summary>
    public class CVMediaBarGroupHeaderButton : ButtonUIElement
    {
        #region Constructors

        public CVMediaBarGroupHeaderButton(UIElement parent, CVMediaBarGroupHeader groupHeader, int buttonId) :
            base(parent)
        {
            Image img = null;

            m_groupHeader = groupHeader;
            m_iButtonId = buttonId;

            // need to add an inner elements parenting another image
            //
            if ((img = m_groupHeader.GetButtonImage(m_iButtonId)) != null)
            {
                m_imageElement = new ImageUIElement(parent, img);

                m_imageElement.Rect = Rect; // use our parents current size;
                m_imageElement.Image = img;

                // add us to our parent
                parent.ChildElements.Add(m_imageElement);
            }
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// The owner of this object should call this function to
        /// keep the bounding rectangle updated when its supposed to update.
        /// </summary>
        public void SetPosition(int x, int y, int width, int height)
        {
            try
            {
                Rect = new Rectangle(x, y, width, height);

                if (m_imageElement != null)
                {
                    m_imageElement.Rect = Rect;
                }
            }
            catch {}
        }

        protected override void InitAppearance(
            ref AppearanceData appearance,  ref AppearancePropFlags requestedProps)
        {
		    // Default the colors and the image from the element style
		    //
		    base.InitAppearance(ref appearance, ref requestedProps);

            appearance.ThemedElementAlpha = Alpha.Transparent;

            if (m_imageElement != null)
            {
                appearance.BackColor = Color.Transparent;
            }
        }

        protected override bool DrawTheme(ref UIElementDrawParams drawParams)
        {
            return (false);
        }

        protected override void OnClick()
        {
            base.OnClick();

            if  (m_groupHeader != null)
            {
                m_groupHeader.OnButtonClick(this);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #endregion // Methods

        #region Properties

        public CVMediaBarGroupHeader GroupHeader
        {
            get { return (m_groupHeader); }
        }

        public int ButtonId
        {
            get { return (m_iButtonId); }
            set { m_iButtonId = value; }
        }

        public override UIElementButtonStyle ButtonStyle
        {
            get { return (UIElementButtonStyle.WindowsXPToolbarButton); }
        }

        #endregion //Properties

        #region Implementation

        // context at explorer bar group creation
        private CVMediaBarGroupHeader m_groupHeader = null;

        // we also have an image child, so just forece the size
        private ImageUIElement m_imageElement = null;

        private int m_iButtonId = -1;

        #endregion //Implementation
    }
}
