/*
 * Turns each callback of the video component's _DFenbeRixEvents interface into a call on the
 * hosting AxFenbeRix. Every method copies its arguments, in order, into the matching event-argument
 * object and passes it to one Raise method of the control, always naming the control as sender.
 * The only state is the parent reference set at construction. Nothing is filtered, buffered or
 * reordered: each callback makes exactly one Raise call.
 */
using System;
using System.Runtime.InteropServices;


using TordaLin;

namespace AxTordaLin
{
	/// <summary>
	/// With ClassInterfaceType.None, COM sees only the implemented _DFenbeRixEvents interface, not a
	/// generated class interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxFenbeRixEventMulticaster : _DFenbeRixEvents
	{
        /// <summary>
        /// Target of every forwarded callback; it must be non-null, because each method
        /// dereferences it without a check.
        /// </summary>
        private AxFenbeRix parent;
		
		public AxFenbeRixEventMulticaster(AxFenbeRix parent)
		{
			this.parent = parent;
		}

		#region _DFenbeRixEvents Members

		/// <summary>
		/// The file name is passed through unchanged, including null or empty values.
		/// </summary>
		public virtual void FileChange(string lpFilename)
		{
			_DFenbeRixEvents_FileChangeEvent e = new _DFenbeRixEvents_FileChangeEvent(lpFilename);
			parent.RaiseOnFileChange(parent,e);
		}

		public virtual void StateChange(short sState)
		{
			_DFenbeRixEvents_StateChangeEvent e = new _DFenbeRixEvents_StateChangeEvent(sState);
			parent.RaiseOnStateChange(parent,e);
		}

		public virtual void DepoRunState(short sState)
		{
			_DFenbeRixEvents_DepoRunStateEvent e = new _DFenbeRixEvents_DepoRunStateEvent(sState);
			parent.RaiseOnDepoRunState(parent,e);
		}

		/// <summary>
		/// This callback has no payload, so a plain EventArgs instance is sent.
		/// </summary>
		public virtual void PlaybackComplete()
		{
			EventArgs e = new EventArgs();
			parent.RaiseOnPlaybackComplete(parent,e);
		}

		public virtual void LineChange(int pLine)
		{
			_DFenbeRixEvents_LineChangeEvent e = new _DFenbeRixEvents_LineChangeEvent(pLine);
			parent.RaiseOnLineChange(parent,e);
		}

		public virtual void DepoRunTime(double dTime)
		{
			_DFenbeRixEvents_DepoRunTimeEvent e = new _DFenbeRixEvents_DepoRunTimeEvent(dTime);
			// This Raise method name ends in an Event suffix, unlike the ones used by FileChange
			// or StateChange.
			parent.RaiseOnDepoRunTimeEvent(parent,e);
		}

		public virtual void DesignationTime(double dTime)
		{
			_DFenbeRixEvents_DesignationTimeEvent e = new _DFenbeRixEvents_DesignationTimeEvent(dTime);
			parent.RaiseOnDesignationTimeEvent(parent,e);
		}

		/// <summary>
		/// Both elapsed values travel in one argument object, deposition run time first and
		/// designation second, so handlers receive them as a pair.
		/// </summary>
		public virtual void ElapsedTimes(double dDepoRun, double dDesignation)
		{
			_DFenbeRixEvents_ElapsedTimesEvent e = new _DFenbeRixEvents_ElapsedTimesEvent(dDepoRun,dDesignation);
			parent.RaiseOnElapsedTimes(parent,e);
		}

		public virtual void DesignationChange(int lId, int lOrder)
		{
			_DFenbeRixEvents_DesignationChangeEvent e = new _DFenbeRixEvents_DesignationChangeEvent(lId,lOrder);
			parent.RaiseOnDesignationChange(parent,e);
		}

		public virtual void LinkChange(string lpszBarcode, int lId, int lFlags)
		{
			_DFenbeRixEvents_LinkChangeEvent e = new _DFenbeRixEvents_LinkChangeEvent(lpszBarcode,lId,lFlags);
			parent.RaiseOnLinkChange(parent,e);
		}

		public virtual void MouseDblClick(short sButton, int x, int y)
		{
			_DFenbeRixEvents_MouseDblClickEvent e = new _DFenbeRixEvents_MouseDblClickEvent(sButton,x,y);
			parent.RaiseOnMouseDblClick(parent,e);
		}

		public virtual void PositionChange(double dPosition)
		{
			_DFenbeRixEvents_PositionChangeEvent e = new _DFenbeRixEvents_PositionChangeEvent(dPosition);
			parent.RaiseOnPositionChange(parent,e);
		}

		/// <summary>
		/// Errors are only forwarded; the level and message are not interpreted, and no exception
		/// is thrown here.
		/// </summary>
		public virtual void VelneTecError(string module, string method, short level, string message)
		{
			_DFenbeRixEvents_VelneTecErrorEvent e = new _DFenbeRixEvents_VelneTecErrorEvent(module,method,level,message);
			parent.RaiseOnVelneTecError(parent,e);
		}

		public virtual void VelneTecDiagnostic(string module, string method, string message)
		{
			_DFenbeRixEvents_VelneTecDiagnosticEvent e = new _DFenbeRixEvents_VelneTecDiagnosticEvent(module,method,message);
			parent.RaiseOnVelneTecDiagnostic(parent,e);
		}

		/// <summary>
		/// Button and shift arrive as short and the coordinates as int, and all are passed on
		/// without conversion.
		/// </summary>
		public virtual void MouseDown(short button, short shift, int x, int y)
		{
			_DFenbeRixEvents_MouseDownEvent e = new _DFenbeRixEvents_MouseDownEvent(button,shift,x,y);
			parent.RaiseOnMouseDownEvent(parent,e);
		}

		public virtual void MouseMove(short button, short shift, int x, int y)
		{
			_DFenbeRixEvents_MouseMoveEvent e = new _DFenbeRixEvents_MouseMoveEvent(button,shift,x,y);
			parent.RaiseOnMouseMoveEvent(parent,e);
		}

		public virtual void MouseUp(short button, short shift, int x, int y)
		{
			_DFenbeRixEvents_MouseUpEvent e = new _DFenbeRixEvents_MouseUpEvent(button,shift,x,y);
			parent.RaiseOnMouseUpEvent(parent,e);
		}

		/// <summary>
		/// Like PlaybackComplete, this callback carries no arguments and sends a plain EventArgs.
		/// </summary>
		public virtual void DblClick()
		{
			EventArgs e = new EventArgs();
			parent.RaiseOnDblClick(parent,e);
		}
		#endregion
	}
}
