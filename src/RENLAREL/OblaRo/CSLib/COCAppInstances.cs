/*
 * Detects an already running instance by looking for a top-level window whose GWL_USERDATA value
 * equals a fixed key, and hands that instance a new command line. A starting instance calls
 * ActivatePrevInstance. GetPrevInstance walks all top-level windows through EnumWindows with
 * OnEnumWindow, which stores the first match in the shared static m_hwndPrevInstance. That window
 * is restored if minimized and brought forward. Any arguments are then saved to the command-line
 * XML file before a message is sent to the window; the message carries no data, so the file is the
 * only carrier of the arguments. A running instance marks its own main window with SetInstanceKey.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// Managed methods for dealing with multiple OblaRo instances.
    /// </summary>
    public class COCAppInstances
    {
        #region Win32 API definitions

        /// <summary>
        /// Constant used in GetWindowLong().
        /// </summary>
        public const Int32 GWL_USERDATA = (-21);

        /// <summary>
        /// Constant used in ShowWindow().
        /// </summary>
        public const Int32 SW_RESTORE = 9;

        /// <summary>
        /// Win32 function prototype for enumerating windows.
        /// </summary>
        [DllImport("user32")]
        public static extern int EnumWindows(EnumWindowsCallback x, Int32 y);

        /// <summary>
        /// Callback prototype for use in EnumWindows().
        /// </summary>
        public delegate bool EnumWindowsCallback(Int32 hwnd, Int32 lParam);

        /// <summary>
        /// Win32 function prototype for setting an attribute for a window.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 SetWindowLong(Int32 hwnd, Int32 iIndex, Int32 iValue);

        /// <summary>
        /// Win32 function prototype for getting an attribute for a window.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 GetWindowLong(Int32 hwnd, Int32 iIndex);

        /// <summary>
        /// Win32 function prototype for setting a window to the foreground.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 SetForegroundWindow(Int32 hwnd);

        /// <summary>
        /// Win32 function prototype for bringing a window to the top.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 BringWindowToTop(Int32 hwnd);

        /// <summary>
        /// Win32 function prototype for determining if a window is minimized.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 IsIconic(Int32 hwnd);

        /// <summary>
        /// Win32 function prototype for showing a window.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 ShowWindowAsync(Int32 hwnd, Int32 iCmdShow);

        /// <summary>
        /// Win32 function prototype to send a message to a window.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessage")]
        public static extern Int32 SendMessage(Int32 hwnd, Int32 wMsg, Int32 wParam,
            IntPtr lParam);

        #endregion Win32 API declarations

        /// <summary>
        /// Identifier of previous OblaRo instance.
        /// </summary>
        public static Int32 m_hwndPrevInstance;

        #region Methods

        /// <summary>
        /// Determine if a previous instance of this application is currently running.
        /// </summary>
        /// <returns>True if a previous instance is running; false if not.</returns>
        public static Boolean GetPrevInstance()
        {
            // The enumeration sets the m_hwndPrevInstance member if it finds a previous instance.
            m_hwndPrevInstance = 0;
            // EnumWindows calls OnEnumWindow synchronously for each top-level window until it
            // returns false, so m_hwndPrevInstance is final when this line returns.
            EnumWindows(OnEnumWindow, 0);
            // A handle of 0 means no match; the reset above keeps a result from an earlier call
            // from being reused.
            return (m_hwndPrevInstance > 0);
        }

        /// <summary>
        /// Set the application instance key for the window identifier passed in.
        /// </summary>
        /// <param name="hMainWnd">Identifier of the OblaRo window receiving the key.</param>
        public static void SetInstanceKey(Int32 hMainWnd)
        {
            // Set a user data member. Other OblaRo processes will use this identifier
            // to know that another one is running.
            SetWindowLong(hMainWnd, GWL_USERDATA, GetInstanceKey());
            return;
        }

        /// <summary>
        /// Activate the existing instance of OblaRo if one is running.
        /// </summary>
        /// <param name="args">The commmand line passed to this instance.</param>
        public static void ActivatePrevInstance(String[] args)
        {
            // If this process has already marked its own window, the search can find that window
            // instead; calling this before SetInstanceKey avoids that.
            if (GetPrevInstance())
            {
                // Activate the window and send any commands to it
                Activate(m_hwndPrevInstance);

                // Proceed only if there are command line parameters
                if (args != null && args.Length > 0)
                {
                    // Arguments are sent only after activation, and an empty array sends nothing.
                    SendCommandLine(args);
                }
            }
        }

        /// <summary>
        /// Win32 window message callback registered in GetPrevInstance method.
        /// </summary>
        /// <param name="hwnd">Window handle identifier for the window being called.</param>
        /// <param name="lParam">Callback parameter.</param>
        /// <returns>True to continue the enumeration. False to stop it.</returns>
        public static bool OnEnumWindow(Int32 hwnd, Int32 lParam)
        {
            Boolean bContinue = true;

            // GetWindowLong reads the user-data slot that SetInstanceKey writes; any value other
            // than the key skips the window.
            if (GetWindowLong(hwnd, GWL_USERDATA) == GetInstanceKey())
            {
                // We found it. Save the handle and stop the enumeration.
                m_hwndPrevInstance = hwnd;
                // Returning false ends EnumWindows, so the first matching window found is the one
                // kept.
                bContinue = false;
            }

            return (bContinue);
        }

        /// <summary>
        /// Activate the passed-in window and bring it to the top of the window Z-order.
        /// </summary>
        /// <param name="hwnd"></param>
        public static void Activate(Int32 hwnd)
        {
            // If the window is minimized unminimize it
            if (IsIconic(hwnd) != 0)
            {
                // Restoring first keeps a minimized window from being brought forward while it is
                // still minimized; ShowWindowAsync returns without waiting for the restore.
                ShowWindowAsync(hwnd, SW_RESTORE);
            }
            // Activate the window
            SetForegroundWindow(hwnd);
            // Both calls are made: SetForegroundWindow activates the window and BringWindowToTop
            // raises it in the Z-order.
            BringWindowToTop(hwnd);
        }

        private static Int32 GetInstanceKey()
        {
            // The marking and the search both read this one method, so the value written and the
            // value compared always agree; any instance that must be found has to use the same
            // value.
            return (425726483);
        }

        /// <summary>
        /// Use windows messages to send a command line to the currently existing OblaRo process.
        /// </summary>
        /// <param name="args">The command line passed to this instance.</param>
        private static void SendCommandLine(String[] args)
        {
            RENLAREL.OblaRo.CSLib.Xml.COCAppCmdLine cCmdLine = null;

            // Return if there is no previous OblaRo instance.
            if (m_hwndPrevInstance <= 0)
            {
                // Each guard returns quietly, so no instance, null args or an empty array means
                // nothing is sent.
                return;
            }

            // Return if there is no command line data
            if (args == null)
            {
                return;
            }

            // Return if there no command line parameters were passed.
            if (args.Length == 0)
            {
                return;
            }

            // Any exception, whether from saving or from sending, is swallowed, so a failed
            // hand-off leaves the running instance without the new arguments.
            try
            {
                // Set up the structure used to send the command.
                cCmdLine = new RENLAREL.OblaRo.CSLib.Xml.COCAppCmdLine();

                // Save the command line to its configuration file.
                cCmdLine.Folder = COCHelper.GetOblaRoDataFolder();
                // Only args[0] is kept, as the case folder, and the file is written to the data
                // folder obtained from COCHelper.
                cCmdLine.SetProperties(args);
                // The message is sent only after the file is saved, because the message itself
                // carries nothing but the number 1026 with zero wParam and lParam.
                if(cCmdLine.Save())
                {
                    // Notify the other instance of a new command.
                    COCAppInstances.SendMessage(m_hwndPrevInstance,
                        1026, 0, System.IntPtr.Zero);
                }
            }
            catch
            {
                // Ignore any errors in attempting to send the command
            }
        }

        #endregion Methods
    }
}
