/*
 * Stores a style choice for presentation-run reports on top of the base report settings, and reads
 * and writes it under one XML key alongside the base values.
 */
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCPresentationRunReportSettings : COCBaseReportSettings
	{
		/// <summary>
		/// Load and Save both use this key, so a saved style is only read back while the two keep
		/// the same key.
		/// </summary>
		private const string SETTING_KEY_REPORT_STYLE		= "Style";
		// --------------->  DON'T EDIT ABOVE THIS LINE  <-------------------
		protected EOCPresentationRunReportStyles	m_eStyle				= EOCPresentationRunReportStyles.Standard;
		// --------------->  MAKE ALL DATA CHANGES BELOW THIS LINE  <-------------------

		//*********************************************************
		public COCPresentationRunReportSettings() : base()
		{}	

		//*********************************************************
		public override 
		bool Load(COCXmlSettings xmlSettings)
		{
			bool	bSuccess = false;
		
			// The style is read only when the base settings load. If the base load fails, m_eStyle
			// keeps its current value and false is returned.
			if (base.Load(xmlSettings))
			{
				m_eStyle = (EOCPresentationRunReportStyles)xmlSettings.ReadEnum(SETTING_KEY_REPORT_STYLE, m_eStyle);

				bSuccess = true;
			}

			return bSuccess;
		}

		//********************************************************
		public override 
		void Save(COCXmlSettings xmlSettings)
		{
			base.Save(xmlSettings);

			xmlSettings.Write(SETTING_KEY_REPORT_STYLE, m_eStyle);
		}

		//********************************************************
		public override
		EOCReportTypes GetReportType()								{return EOCReportTypes.PresentationRun;}

		//********************************************************
		public override
		void Clear()
		{
			// clear any new C# data below this line

			Style						= EOCPresentationRunReportStyles.Standard;

			// Sets the style back to Standard, its starting field value, before the base settings
			// are cleared.
			base.Clear();
		}

		//********************************************************
		public EOCPresentationRunReportStyles	Style
		{
			get{return m_eStyle;}
			set{m_eStyle = value;}
		}
	}
}
