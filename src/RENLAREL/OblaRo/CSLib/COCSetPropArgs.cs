/*
 * Bundles a COCProperty with a proposed string value, a message and an Accepted flag, all
 * settable, so one object can carry a value change and its outcome.
 */
namespace RENLAREL.OblaRo.CSLib
{
	public class COCSetPropArgs
	{
		private COCProperty m_ocProperty;
		private string m_strValue = "";
		private string m_strMessage = "";
		/// <summary>
		/// Accepted starts false, and Value and Message start as empty strings rather than null.
		/// </summary>
		private bool m_bAccepted;

		public COCSetPropArgs()
		{}


		public COCSetPropArgs(COCProperty ocProperty, string strValue)
		{
			this.m_ocProperty = ocProperty;
			this.m_strValue = strValue;
		}



		public COCSetPropArgs(COCProperty ocProperty)
		{ this.m_ocProperty = ocProperty;
		}



		public COCProperty Property
		{
			get { return m_ocProperty; }
			set { m_ocProperty = value; }
		}


		public string Value
		{
			get { return m_strValue; }
			set { m_strValue = value; }
		}


		public string Message
		{
			get { return m_strMessage; }
			set { m_strMessage = value; }
		}


		public bool Accepted
		{
			get { return m_bAccepted; }
			set { m_bAccepted = value; }
		}



	}
}
