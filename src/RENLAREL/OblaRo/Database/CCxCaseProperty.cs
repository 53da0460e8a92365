/*
 * A case record whose name, brief name, id and version are kept in a case object created on first
 * use.
 */
namespace RENLAREL.OblaRo.Database
{
	
	public class CCxCaseProperty : CCxCaseRecord
	{
		
		private RENLAREL.OblaRo.CSLib.COCCase m_ocCase = null;
		
		public CCxCaseProperty()
		{
		}
		
		public RENLAREL.OblaRo.CSLib.COCCase GetOCCase()
		{
			// Assigning null through OCCase makes the next read create a fresh case object.
			if ((m_ocCase == null)) {
				m_ocCase = new RENLAREL.OblaRo.CSLib.COCCase();
			}
			return m_ocCase;
		}
		
		public RENLAREL.OblaRo.CSLib.COCCase OCCase {
			get {
				return GetOCCase();
			}
			set {
				m_ocCase = value;
			}
		}
		
		/// <summary>
		/// Hides the base Name: through a CCxCaseRecord reference, m_strName is used instead.
		/// </summary>
		public string Name {
			get {
				return OCCase.Name;
			}
			set {
				OCCase.Name = value;
			}
		}
		
		public string BriefName {
			get {
				return OCCase.BriefName;
			}
			set {
				OCCase.BriefName = value;
			}
		}
		
		public string ID {
			get {
				return OCCase.ID;
			}
			set {
				OCCase.ID = value;
			}
		}
		
		public string Version {
			get {
				return OCCase.FullVersion;
			}
			set {
				OCCase.FullVersion = value;
			}
		}
	}
}
