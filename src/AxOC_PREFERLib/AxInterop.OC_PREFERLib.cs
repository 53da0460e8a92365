/*
 * Implements the control's COM event interface and relays each callback to the owning AxOCPrefer:
 * the callback's arguments are packed into one event object, in their original order, and passed
 * on with the owner as sender.
 */
namespace AxOC_PREFERLib
{
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	

	[ClassInterface(ClassInterfaceType.None)]
	public class AxOCPreferEventMulticaster : OC_PREFERLib._DOCPreferEvents
	{
		
		/// <summary>
		/// Assigned only in the constructor and dereferenced by every callback, so a null owner
		/// makes each event throw NullReferenceException.
		/// </summary>
		private AxOCPrefer parent;
		
		public AxOCPreferEventMulticaster(AxOCPrefer parent)
		{
			this.parent = parent;
		}
		
		
		public virtual void AxVersion(string bszName, short verMajor, short verMinor, short verQEF, short verBuild, string bszShortVer, string bszLongVer, string bszDescription, string bszBuildDate, string bszClsId, string bszPath)
		{
			_DOCPreferEvents_AxVersionEvent e = new _DOCPreferEvents_AxVersionEvent(bszName, verMajor, verMinor, verQEF, verBuild, bszShortVer, bszLongVer, bszDescription, bszBuildDate, bszClsId, bszPath);
			// The owner, not this relay, is given as sender, so subscribers see the control that
			// raised the event.
			this.parent.RaiseOnAxVersion(this.parent, e);
		}
		
		
		public virtual void VelneTecError(string module, string method, short level, string message)
		{
			_DOCPreferEvents_VelneTecErrorEvent e = new _DOCPreferEvents_VelneTecErrorEvent(module, method, level, message);
			this.parent.RaiseOnVelneTecError(this.parent, e);
		}
		
		
		public virtual void VelneTecDiagnostic(string module, string method, string message)
		{
			_DOCPreferEvents_VelneTecDiagnosticEvent e = new _DOCPreferEvents_VelneTecDiagnosticEvent(module, method, message);
			this.parent.RaiseOnVelneTecDiagnostic(this.parent, e);
		}
	}
}
