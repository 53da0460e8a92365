/*
 * Holds the viewer's screen mode, standard and wide aspect ratios and cropped-zoom flag, loading
 * them from an XML settings store in Initialize and saving them back in Terminate. Fields start at
 * Wide mode, 4:3 (about 1.333) and 16:9 (about 1.778). Each read uses the current field value as
 * its fallback, so a missing key keeps the starting value. Callers load once, change values
 * through the properties, then call Terminate to persist them.
 */
using System.Windows.Forms;
using System.Xml;

namespace RENLAREL.OblaRo.OCX
{
	public class COcxViewerSettings
	{
        /// <summary>
        /// Public defaults equal to the values the fields start with.
        /// </summary>
        public const double OCXVIEWER_DEFAULT_STANDARD_SCREEN_RATIO = 4.0d / 3.0;
        public const double OCXVIEWER_DEFAULT_WIDE_SCREEN_RATIO = 16.0d / 9.0;
        public const bool OCXVIEWER_DEFAULT_CROPPED_ZOOM = false;

        private const string SETTING_KEY_SCREEN_MODE          = "ScreenLockMode";
        private const string SETTING_KEY_STANDARD_SCREEN_RATIO= "StandardRatio";
        private const string SETTING_KEY_WIDE_SCREEN_RATIO    = "WideRatio";
        private const string SETTING_KEY_CROPPED_ZOOM         = "CroppedZoom";

        private bool                m_bCroppedZoom;
        private EOcxViewerScreenModes m_eScreenMode = EOcxViewerScreenModes.Wide;
        private double              m_dStandardScreenRatio = 4.0d / 3.0;
        private double              m_dWideScreenRatio = 16.0d / 9.0;

        public COcxViewerSettings()
        {

        }

        public virtual bool Initialize(CSLib.Xml.COCXmlSettings xmlSettings)
        {
            bool b = false;

            try
            {
                // Each read falls back to the current value. If one read throws, the fields
                // already read keep their new values, the rest keep their old ones, and the method
                // returns false.
                m_eScreenMode = (EOcxViewerScreenModes)xmlSettings.ReadEnum(SETTING_KEY_SCREEN_MODE, m_eScreenMode);
                m_dStandardScreenRatio = xmlSettings.ReadDouble(SETTING_KEY_STANDARD_SCREEN_RATIO, m_dStandardScreenRatio);
                m_dWideScreenRatio = xmlSettings.ReadDouble(SETTING_KEY_WIDE_SCREEN_RATIO, m_dWideScreenRatio);
                m_bCroppedZoom = xmlSettings.ReadBool(SETTING_KEY_CROPPED_ZOOM, m_bCroppedZoom);

                b = true;
            }
            catch
            {
            }

            return b;
        }

        public virtual void Terminate(CSLib.Xml.COCXmlSettings xmlSettings)
        {
            // Writes the same four keys that Initialize reads, so a later Initialize restores
            // these values.
            xmlSettings.Write(SETTING_KEY_SCREEN_MODE, m_eScreenMode);
            xmlSettings.Write(SETTING_KEY_STANDARD_SCREEN_RATIO, m_dStandardScreenRatio);
            xmlSettings.Write(SETTING_KEY_WIDE_SCREEN_RATIO, m_dWideScreenRatio);
            xmlSettings.Write(SETTING_KEY_CROPPED_ZOOM, m_bCroppedZoom);
        }

        public EOcxViewerScreenModes ScreenMode
        {
            get { return (m_eScreenMode); }
            set { m_eScreenMode = value; }
        }

        public double StandardScreenRatio
        {
            get { return (m_dStandardScreenRatio); }
            set { m_dStandardScreenRatio = value; }
        }

        public double WideScreenRatio
        {
            get { return (m_dWideScreenRatio); }
            set { m_dWideScreenRatio = value; }
        }

		public bool CroppedZoom
		{
		    get { return (m_bCroppedZoom); }
		    set { m_bCroppedZoom = value; }
		}
	}
}
