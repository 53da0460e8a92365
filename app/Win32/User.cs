/*
 * The program's own Win32 helpers (RENLAREL.Win32), written with managed WinForms equivalents so
 * that they work under Mono, where there is no user32: key state from Control.ModifierKeys and
 * Control.MouseButtons, focus from the active form's active control, beeps as the alert of Mono's
 * WinForms driver (the X server's bell), and posted messages through the WinForms message queue
 * (Mono's XplatUI), so that the application's message filters and the window's WndProc receive them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace RENLAREL.Win32
{
	public static class User
	{
		private static Dictionary<long, int> m_windowLongs = new Dictionary<long, int>();

		/// <summary>Bit 0x8000 set while the key (a Keys / virtual-key code) is down.</summary>
		public static short GetKeyState(int nVirtKey)
		{
			bool bDown = false;

			switch ((Keys)nVirtKey)
			{
				case Keys.ShiftKey: case Keys.LShiftKey: case Keys.RShiftKey:
					bDown = (Control.ModifierKeys & Keys.Shift) == Keys.Shift; break;
				case Keys.ControlKey: case Keys.LControlKey: case Keys.RControlKey:
					bDown = (Control.ModifierKeys & Keys.Control) == Keys.Control; break;
				case Keys.Menu: case Keys.LMenu: case Keys.RMenu:
					bDown = (Control.ModifierKeys & Keys.Alt) == Keys.Alt; break;
				case Keys.LButton:
					bDown = (Control.MouseButtons & MouseButtons.Left) != 0; break;
				case Keys.RButton:
					bDown = (Control.MouseButtons & MouseButtons.Right) != 0; break;
				case Keys.MButton:
					bDown = (Control.MouseButtons & MouseButtons.Middle) != 0; break;
			}
			return bDown ? unchecked((short)0x8000) : (short)0;
		}

		/// <summary>
		/// Sounds the alert that goes with the MessageBeep type through Mono's WinForms driver, as Mono's
		/// MessageBox does (the X server's bell under X11). SystemSounds is not used: under Mono without a
		/// sound device its player never ends and spins on a pool thread.
		/// </summary>
		public static bool MessageBeep(int uType)
		{
			string strAlert = "Default";

			try
			{
				switch (uType)
				{
					case 0x10: strAlert = "Error"; break;
					case 0x20: strAlert = "Question"; break;
					case 0x30: strAlert = "Warning"; break;
					case 0x40: strAlert = "Information"; break;
				}
				Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
				Type alertType = typeof(Form).Assembly.GetType("System.Windows.Forms.AlertType");
				if (xplat == null || alertType == null) return false;

				MethodInfo alert = xplat.GetMethod("AudibleAlert", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
				if (alert == null) return false;
				alert.Invoke(null, new object[] { Enum.Parse(alertType, strAlert) });
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>The handle of the control that has the keyboard focus, or zero.</summary>
		public static IntPtr GetFocus()
		{
			Control ctrl = Form.ActiveForm;

			// Without a window manager no form is active; take the one holding the focus
			if (ctrl == null)
				foreach (Form form in Application.OpenForms)
					if (form.ContainsFocus) { ctrl = form; break; }
			while (ctrl is ContainerControl && ((ContainerControl)ctrl).ActiveControl != null)
				ctrl = ((ContainerControl)ctrl).ActiveControl;
			return (ctrl != null && ctrl.IsHandleCreated) ? ctrl.Handle : IntPtr.Zero;
		}

		/// <summary>Posts the message to the window's queue.</summary>
		public static bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam)
		{
			return XplatPostMessage(hWnd, Msg, wParam, lParam);
		}

		/// <summary>
		/// Posts a message with no window to the thread's queue, where the application's message
		/// filters see it. It goes through a form of that thread (the one the id names when it is
		/// the calling thread), which ignores it if no filter takes it.
		/// </summary>
		public static bool PostThreadMessage(int idThread, int Msg, int wParam, int lParam)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.IsHandleCreated && (idThread != Kernel.GetCurrentThreadId() || !form.InvokeRequired))
					return XplatPostMessage(form.Handle, Msg, wParam, lParam);
			}
			return false;
		}

		/// <summary>Keeps the value for the window and answers the one it replaces.</summary>
		public static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
		{
			long lKey = (hWnd.ToInt64() << 8) ^ nIndex;
			int iPrevious = 0;

			lock (m_windowLongs)
			{
				m_windowLongs.TryGetValue(lKey, out iPrevious);
				m_windowLongs[lKey] = dwNewLong;
			}
			return iPrevious;
		}

		private static bool XplatPostMessage(IntPtr hWnd, int Msg, int wParam, int lParam)
		{
			try
			{
				Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
				Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
				if (xplat == null || msgType == null || hWnd == IntPtr.Zero) return false;

				MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
					null, new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
				if (post == null) return false;
				return (bool)post.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, Msg), new IntPtr(wParam), new IntPtr(lParam) });
			}
			catch
			{
				return false;
			}
		}
	}
}
