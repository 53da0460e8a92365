/*
 * Raises an object's error and diagnostic events. Each Fire builds a COCSysEventArgs (Name is the
 * trigger's Name, Source is the sending class and method) and raises ErrorEvent or
 * DiagnosticEvent. Attach chains a child trigger to this one, so the child's events are raised
 * again here and reach whoever listens to the owner. InitElapsed/FireElapsed time a step and send
 * the elapsed time as a diagnostic. The mouse events pass a player control's mouse on to its view.
 */
using System;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCSysEventTrigger
	{
		protected string			m_strName			= "";
		protected COCSysEventArgs	m_lastErrorArgs		= null;
		protected DateTime			m_dtElapsedStart	= DateTime.Now;

		public event OCSysErrorHandler		ErrorEvent;
		public event OCSysDiagnosticHandler	DiagnosticEvent;
		public event MouseEventHandler		MouseDblClickEvent;
		public event MouseEventHandler		MouseDownEvent;
		public event MouseEventHandler		MouseUpEvent;
		public event MouseEventHandler		MouseMoveEvent;

		public COCSysEventTrigger()
		{
		}

		/// <summary>Raises the child's errors and diagnostics through this trigger.</summary>
		public void Attach(COCSysEventTrigger childTrigger)
		{
			if (childTrigger == null || Object.ReferenceEquals(childTrigger, this)) return;
			childTrigger.ErrorEvent += new OCSysErrorHandler(OnChildError);
			childTrigger.DiagnosticEvent += new OCSysDiagnosticHandler(OnChildDiagnostic);
		}

		private void OnChildError(object O, COCSysEventArgs Args)
		{
			FireError(O, Args);
		}

		private void OnChildDiagnostic(object O, COCSysEventArgs Args)
		{
			FireDiagnostic(O, Args);
		}

		protected string GetSource(object O, string strMethod)
		{
			string strClass = (O != null) ? O.GetType().Name : "";
			if (strMethod == null || strMethod.Length == 0) return strClass;
			return (strClass.Length > 0) ? (strClass + "." + strMethod) : strMethod;
		}

		public void FireError(object O, COCSysEventArgs Args)
		{
			if (Args == null) return;
			m_lastErrorArgs = Args;
			if (ErrorEvent != null) ErrorEvent(O, Args);
		}

		public void FireError(object O, string strMethod, string strMessage)
		{
			FireError(O, new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage));
		}

		public void FireError(object O, string strMethod, Exception Ex)
		{
			FireError(O, strMethod, (Ex != null) ? Ex.Message : "", Ex);
		}

		public void FireError(object O, string strMethod, string strMessage, Exception Ex)
		{
			if (Ex == null)
				FireError(O, strMethod, strMessage);
			else
				FireError(O, new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage, Ex));
		}

		/// <summary>As FireError; bVisible false marks the error for the log only.</summary>
		public void FireError(object O, string strMethod, string strMessage, Exception Ex, bool bVisible)
		{
			COCSysEventArgs Args = (Ex == null) ? new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage)
												: new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage, Ex);
			Args.Visible = bVisible;
			FireError(O, Args);
		}

		public void FireDiagnostic(object O, COCSysEventArgs Args)
		{
			if (Args == null) return;
			if (DiagnosticEvent != null) DiagnosticEvent(O, Args);
		}

		public void FireDiagnostic(object O, string strMethod, string strMessage)
		{
			FireDiagnostic(O, new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage));
		}

		public void FireDiagnostic(object O, string strMethod, Exception Ex)
		{
			FireDiagnostic(O, new COCSysEventArgs(m_strName, GetSource(O, strMethod), (Ex != null) ? Ex.Message : "", Ex));
		}

		public void FireDiagnostic(object O, string strMethod, string strMessage, Exception Ex)
		{
			if (Ex == null)
				FireDiagnostic(O, strMethod, strMessage);
			else
				FireDiagnostic(O, new COCSysEventArgs(m_strName, GetSource(O, strMethod), strMessage, Ex));
		}

		/// <summary>Starts the clock that FireElapsed reads.</summary>
		public void InitElapsed()
		{
			m_dtElapsedStart = DateTime.Now;
		}

		/// <summary>Sends the message with the seconds since InitElapsed as a diagnostic.</summary>
		public void FireElapsed(object O, string strMethod, string strMessage)
		{
			double dSeconds = DateTime.Now.Subtract(m_dtElapsedStart).TotalSeconds;
			FireDiagnostic(O, strMethod, String.Format("{0} ({1:0.000} seconds)", strMessage, dSeconds));
		}

		public void FireMouseDblClick(object O, MouseButtons eButton, int x, int y, short sClicks)
		{
			if (MouseDblClickEvent != null) MouseDblClickEvent(O, new MouseEventArgs(eButton, sClicks, x, y, 0));
		}

		public void FireMouseDown(object O, MouseButtons eButton, int x, int y)
		{
			if (MouseDownEvent != null) MouseDownEvent(O, new MouseEventArgs(eButton, 1, x, y, 0));
		}

		public void FireMouseUp(object O, MouseButtons eButton, int x, int y)
		{
			if (MouseUpEvent != null) MouseUpEvent(O, new MouseEventArgs(eButton, 1, x, y, 0));
		}

		public void FireMouseMove(object O, MouseButtons eButton, int x, int y)
		{
			if (MouseMoveEvent != null) MouseMoveEvent(O, new MouseEventArgs(eButton, 0, x, y, 0));
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = (value != null) ? value : ""; }
		}

		/// <summary>The arguments of the last error raised here.</summary>
		public COCSysEventArgs LastErrorArgs
		{
			get { return m_lastErrorArgs; }
		}
	}
}
