/*
 * Keeps the state for the custom buttons in one explorer bar group's header: a map of buttons
 * keyed by id, a list of required ids, and a link to the creation filter. The filter supplies the
 * owning bar, the header image list and desktop visibility. Buttons are registered with AddButton
 * and found with GetButton. GetButtonImage turns a button id into an index in the filter's image
 * list, and OnButtonClick passes clicks on to the bar. AddButton, Clear, GetButton, GetButtonImage
 * and OnButtonClick swallow any exception and return null or do nothing.
 */
namespace RENLAREL.OblaRo.Views
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinExplorerBar;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using RENLAREL.OblaRo.CSLib;

    /// <summary>
    /// Describes the custom buttons shown in the header of one explorer bar group.
    /// </summary>
    public class CVMediaBarGroupHeader
    {
        #region Constructors
        public CVMediaBarGroupHeader(
            CVMediaBarGroupCreationFilter groupCreationFilter, 
            string key, bool isWorkProduct)
        {
            m_groupCreationFilter = groupCreationFilter;
            m_groupKey = key;
            m_bIsWorkProductGroup = isWorkProduct;
        }
        #endregion //Constructors

        #region Methods
        public void AddButton(CVMediaBarGroupHeaderButton headerButton)
        {
            try
            {
                // Duplicate ids are ignored, so the first button registered under an id stays and
                // later ones are dropped silently; a null headerButton throws here and the
                // exception is swallowed.
                if (GetButton(headerButton.ButtonId) == null)
                {
                    m_headerButtonsMap.Add(headerButton.ButtonId, headerButton);
                }
            }
            catch { }
        }

        public void Clear()
        {
            try
            {
                m_headerButtonsMap.Clear();
            }
            catch { }
        }

        public CVMediaBarGroupHeaderButton GetButton(int buttonId)
        {
            CVMediaBarGroupHeaderButton headerButton = null;

            try
            {
                // is this a registered button?
                if (!m_headerButtonsMap.TryGetValue(buttonId, out headerButton))
                {
                    // TryGetValue already sets the out value to null on a miss, so this only makes
                    // that result explicit.
                    headerButton = null;
                }
            }
            catch { }

            return (headerButton);
        }

        public Image GetButtonImage(int buttonId)
        {
            Image img = null;
            int imgIndex = -1;

            try
            {
                // Ids other than 0 to 3 leave imgIndex at -1, and no image is returned; for
                // example, id 2 selects index 9, which is used only if the list holds at least 10
                // images.
                switch (buttonId)
                {
                    case 0:
                        imgIndex = 6;
                        break;
                    case 2:
                        imgIndex = 9;
                        break;
                    case 1:
                        // Button 1 is read at call time and gets image 7 when the desktop is
                        // visible and 8 otherwise, so its image matches the state at the moment it
                        // is requested.
                        if (IsDesktopVisible)
                        {
                            imgIndex = 7;
                        }
                        else
                        {
                            imgIndex = 8;
                        }
                        break;
                    case 3:
                        imgIndex = 10;
                        break;
                }

                // Stops an index that is past the end of the image list, or a missing list, from
                // throwing; either case returns null.
                if ((HeaderButtonImages != null) 
                    && (imgIndex >= 0) 
                    && (imgIndex < HeaderButtonImages.Images.Count))
                {
                    img = HeaderButtonImages.Images[imgIndex];
                }
            }
            catch { }

            return (img);
        }

        public void OnButtonClick(CVMediaBarGroupHeaderButton headerButton)
        {
            try
            {
                // MediaBar is null when the header has no creation filter, and the click is then
                // dropped.
                if (MediaBar != null)
                {
                    MediaBar.OnGroupHeaderButtonClick(this, headerButton);
                }
            }
            catch { }
        }
        #endregion //Methods
        #region Properties

        public CVMediaBarGroupCreationFilter GroupCreationFilter
        {
            get { return (m_groupCreationFilter); }
        }

        public CVMediaBar MediaBar
        {
            get 
            {
                return ((m_groupCreationFilter != null) ? m_groupCreationFilter.MediaBar : null);
            }
        }

        public string GroupKey
        {
            get { return (m_groupKey); }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers change this header's
        /// state.
        /// </summary>
        public List<int> RequiredButtons
        {
            get { return (m_requiredButtons); }
        }

        public Dictionary<int, CVMediaBarGroupHeaderButton> HeaderButtonsMap
        {
            get { return(m_headerButtonsMap); }
        }

        public ImageList HeaderButtonImages
        {
            get 
            {
                return ((m_groupCreationFilter != null) 
                    ? m_groupCreationFilter.GroupHeaderImages : null);
            }
        }

        public bool IsWorkProductGroup
        {
            get { return (m_bIsWorkProductGroup); }
            set { m_bIsWorkProductGroup = value; }
        }

        public bool IsDesktopVisible
        {
            get 
            { 
                // Reports false when there is no creation filter, which makes button 1 use image
                // 8.
                return ((m_groupCreationFilter != null) 
                    && (m_groupCreationFilter.IsDesktopVisible)); 
            }
        }

        #endregion //Properties

        #region Implementation

        private CVMediaBarGroupCreationFilter m_groupCreationFilter = null;

        /// <summary>
        /// Set from the constructor, and can be changed later through IsWorkProductGroup.
        /// </summary>
        private bool m_bIsWorkProductGroup = false;

        // custom group header buttons
        private List<int> m_requiredButtons = new List<int>();

        // each custom group header button is mapped by its buttonId
        private Dictionary<int, CVMediaBarGroupHeaderButton> m_headerButtonsMap =
            new Dictionary<int, CVMediaBarGroupHeaderButton>();

        private string m_groupKey = "";

        #endregion //Implementation
    }
}
