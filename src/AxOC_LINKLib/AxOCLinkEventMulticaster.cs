/*
 * Implements the component's event sink interface for an AxOCLink host: each callback wraps its
 * arguments in an event object and calls the parent's matching Raise method, with the parent as
 * sender.
 */
using System;
using System.Windows.Forms;
using OC_LINKLib;
using System.Runtime.InteropServices;

namespace AxOC_LINKLib
{
	/// <summary>
	/// No class interface is generated, so COM reaches this object only through the _DOCLinkEvents
	/// interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxOCLinkEventMulticaster : _DOCLinkEvents
	{
		private AxOCLink parent;

		public AxOCLinkEventMulticaster(AxOCLink parent)
		{
			this.parent = parent;
		}

		#region _DOCLinkEvents Members

		public virtual void LinkedRequest()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnLinkedRequest(parent, e);
		}

		public virtual void LinkedResponse()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnLinkedResponse(parent, e);
		}

		/// <summary>
		/// Module, method, level and message pass through unchanged.
		/// </summary>
		public virtual void VelneTecError(string module, string method, short level, string message)
		{
			_DOCLinkEvents_VelneTecErrorEvent e = 
					new _DOCLinkEvents_VelneTecErrorEvent(module, method, level, message);
			parent.RaiseOnVelneTecError(parent, e);
		}

		public virtual void VelneTecDiagnostic(string module, string method, string message)
		{
			_DOCLinkEvents_VelneTecDiagnosticEvent e = 
					new _DOCLinkEvents_VelneTecDiagnosticEvent(module, method, message);
			parent.RaiseOnVelneTecDiagnostic(parent, e);
		}

		#endregion
	}
}
