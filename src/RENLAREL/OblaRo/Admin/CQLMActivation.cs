/*
 * Stores one computer's activation key, computer ID, computer key and name as plain strings, and
 * can show all four in a message box owned by the given window.
 */
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Admin
{
	/// <summary>
	/// Holds the activation data of a computer.
	/// </summary>
	public class CQLMActivation
	{
		// Member data.
		private string m_strComputerID = "";
		/// <summary>
		/// All four start as empty strings rather than null, so Show prints blank values for an
		/// unused instance; the setters still accept null.
		/// </summary>
		private string m_strActivationKey = "";
		private string m_strComputerKey = "";
		private string m_strComputerName = "";

		/// <summary>
		/// Initializes a new instance of the CQLMActivation class.
		/// </summary>
		public CQLMActivation()
		{
		} // End of CQLMActivation Constructor

		/// <summary>
		/// Clear activation
		/// </summary>
		public void Clear()
		{
			// Clear the values
			m_strActivationKey = "";
			m_strComputerID	= "";			
			m_strComputerKey = "";		
			m_strComputerName = "";	

		} // End of Clear

		/// <summary>
		/// Show information
		/// </summary>
		public void Show(IWin32Window wndParent, string title)
		{
			// Create string
			string strWork = "";

			// Build message
			strWork += string.Format("ActivationKey: {0}\n", m_strActivationKey);
			// Each line ends with "\n", so the message always has four lines plus a trailing
			// break, and values are printed as stored.
			strWork += string.Format("ComputerID: {0}\n", m_strComputerID);
			strWork += string.Format("ComputerKey: {0}\n", m_strComputerKey);
			strWork += string.Format("ComputerName: {0}\n", m_strComputerName);

			// Show message
			MessageBox.Show(wndParent, strWork, title, MessageBoxButtons.OK);

		} // End of Show

		/// <summary>
		/// Computer ID
		/// </summary>
		public string ComputerID
		{
			get { return m_strComputerID; }
			set { m_strComputerID = value; }
		} // End of ComputerID

		/// <summary>
		/// Computer name
		/// </summary>
		public string ComputerName
		{
			get { return m_strComputerName; }
			set { m_strComputerName = value; }
		} // End of ComputerName

		/// <summary>
		/// Activation key (pushed from server)
		/// </summary>
		public string ActivationKey
		{
			get { return m_strActivationKey; }
			set { m_strActivationKey = value; }
		} // End of ActivationKey

		/// <summary>
		/// Computer key validation
		/// </summary>
		public string ComputerKey
		{
			get { return m_strComputerKey; }
			set { m_strComputerKey = value; }
		} // End of ComputerKey

	} // End of CQLMActivation
} // End of namespace RENLAREL.OblaRo.Admin
