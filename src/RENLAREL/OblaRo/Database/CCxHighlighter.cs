/*
 * Holds one highlighter record: a colour, a description, a group and a duration. Its text and its
 * name each fall back to the other when empty. The colour lives in a single packed-ARGB field that
 * is exposed three ways: as a raw long (RGBColor), as a System.Drawing Color (SysColor) and as an
 * OLE colour (OleColor). FillPropertiesBag publishes the id, group, description and colour to a
 * property grid under fixed IDs. RefreshProperty later re-reads the current value for one of those
 * IDs.
 */
using System;
using System.Drawing;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxHighlighter : CCxCaseRecord
    {
        //================ Highlighter property definitions
        protected const int HIGHLIGHTER_PROP_FIRST_ID = 7000;
        protected const int HIGHLIGHTER_PROP_ID = HIGHLIGHTER_PROP_FIRST_ID + 1;
        protected const int HIGHLIGHTER_PROP_GROUP_ID = HIGHLIGHTER_PROP_FIRST_ID + 2;
        protected const int HIGHLIGHTER_PROP_DESCRIPTION = HIGHLIGHTER_PROP_FIRST_ID + 3;
        protected const int HIGHLIGHTER_PROP_SYS_COLOR = HIGHLIGHTER_PROP_FIRST_ID + 4;
        //================ Local storage
        private long m_lRGBColor = Color.Black.ToArgb();
        private String m_strDescription = "";
        private EOCHighlighterGroups m_eGroupID;
        private double m_dMediaDuration;

        public CCxHighlighter()
        {
        }

        public override EOCDataTypes GetDataType()
        {
            return EOCDataTypes.Highlighter;
        }

        public override EOCMediaLevels GetMediaLevel()
        {
            return EOCMediaLevels.None;
        }

        /// <summary>
        /// Rebuilds the Color from the stored value cast to int; any exception yields black instead
        /// of propagating.
        /// </summary>
        public Color GetSysColor()
        {
            try
            {
                return (Color.FromArgb((int)m_lRGBColor));
            }
            catch
            {
                return (Color.Black);
            }
        }

        /// <summary>
        /// True only once the new ARGB value is stored; on an exception the previous colour is kept
        /// and false is returned.
        /// </summary>
        public bool SetSysColor(Color sysColor)
        {
            bool bSuccess = false;
            try
            {
                m_lRGBColor = sysColor.ToArgb();
                bSuccess = true;
            }
            catch
            {
            }
            return (bSuccess);
        }

        //================ Get/set OLE color
        public int GetOleColor()
        {
            return (ColorTranslator.ToOle(SysColor));
        }

        public bool SetOleColor(int oleColor)
        {
            return (SetSysColor(ColorTranslator.FromOle(oleColor)));
        }

        //================ Item virtuals
        public override String GetText()
        {
            if (m_strDescription.Length > 0)
                return (m_strDescription);
            return (m_strName);
        }

        public override String GetName()
        {
            if (m_strName.Length > 0)
                return (m_strName);
            return (m_strDescription);
        }

        //================ Properties
        public String Name
        {
            get { return (GetName()); }
            set { SetName(value); }
        }

        /// <summary>
        /// Also overwrites the description, so after this call GetText and GetName return the same
        /// string until Description is set separately.
        /// </summary>
        public void SetName(String strName)
        {
            m_strName = strName;
            m_strDescription = m_strName;
        }

        public String Description
        {
            get { return (m_strDescription); }
            set { m_strDescription = value; }
        }

        public long RGBColor
        {
            get { return (m_lRGBColor); }
            set { m_lRGBColor = value; }
        }

        public Color SysColor
        {
            get { return (GetSysColor()); }
            set { SetSysColor(value); }
        }

        public int OleColor
        {
            get { return (GetOleColor()); }
            set { SetOleColor(value); }
        }

        public EOCHighlighterGroups GroupID
        {
            get { return (m_eGroupID); }
            set { m_eGroupID = value; }
        }

        public double MediaDuration
        {
            get { return (m_dMediaDuration); }
            set { m_dMediaDuration = value; }
        }

        //================ Property-bag support
        public override void FillPropertiesBag(COCProperties propertyBag)
        {
            propertyBag.Add(HIGHLIGHTER_PROP_ID, "Highlighter Id", AutoId, EOCPropertyCategories.Media, EOCPropGridEditors.None);
            propertyBag.Add(HIGHLIGHTER_PROP_GROUP_ID, "Highlighter Group", m_eGroupID, EOCPropertyCategories.Media, EOCPropGridEditors.None);
            propertyBag.Add(HIGHLIGHTER_PROP_DESCRIPTION, "Highlighter Description", Description, EOCPropertyCategories.Media, EOCPropGridEditors.None);
            propertyBag.Add(HIGHLIGHTER_PROP_SYS_COLOR, "Highlighter Color", SysColor, EOCPropertyCategories.Media, EOCPropGridEditors.None);
        }

        public override void RefreshProperty(COCProperty ocProperty)
        {
            // The id entry is left unchanged and unknown IDs are ignored.
            switch (ocProperty.ID)
            {
                case HIGHLIGHTER_PROP_ID:
                    break;
                case HIGHLIGHTER_PROP_GROUP_ID:
                    ocProperty.Value = m_eGroupID;
                    break;
                case HIGHLIGHTER_PROP_DESCRIPTION:
                    ocProperty.Value = Description;
                    break;
                case HIGHLIGHTER_PROP_SYS_COLOR:
                    ocProperty.Value = SysColor;
                    break;
            }
        }
    }
}
