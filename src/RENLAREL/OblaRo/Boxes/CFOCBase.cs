/*
 * Provides a Windows Forms base window that talks to its host only through the OCCommandEvent
 * event. Every SendCommand overload narrows to the one that builds a COCCommandArgs stamped with
 * m_iAppViewId, raises the event, and returns the same args with Successful set by the handler or
 * forced to false. SetAppListener uses that path to register or unregister the form as an
 * IOCListener, after which the OnAdded, OnDeleted, OnUpdated and OnReordered overrides receive
 * notices. Failures are reported through m_sysEventTrigger using message strings that
 * FillFormatter loads into m_errFormatter during construction, indexed by the EF_BASEFORM
 * constants.
 */
namespace RENLAREL.OblaRo.Boxes
{
    using System;
    using System.Windows.Forms;
    using RENLAREL.OblaRo.CSLib;
    using RENLAREL.Win32;

    /// <summary>
    /// CFOCBase provides the base form for OblaRo 3.0 boxes.
    /// 
    /// Form development notes:
    /// 1. Derive new forms from CFOCBase.
    /// 2. Implement listener interface methods as required. Be sure to call
    ///    the CFOCBase implementation, if any.
    /// 3. Register for application level notifications (as required) by
    ///    calling SetAppListener(true) from the Form_Load() or FormControl_Load() events.
    /// 4. Set application view id (as required) with SetAppViewId(iAppDataId) using the
    ///    one based index constant for the view.
    /// 5. Apply Text properties to all UI controls.
    /// 6. Return true from the box DefaultsEnabled() method if the box supports
    ///    customization of defaults.
    /// 7. Return true from the box ChildPatrol() method if the box requires strict
    ///    enforcement of its parent - child container relationships.
    /// 8. Implement OCData.CFOCCommandHandler() as necessary. When handling
    ///    each command, be sure to recognize and call any applicable
    ///    OCData.CFOCBase commands.
    /// 9. Implement the Form_Load event to discover the application view id and
    ///    to initialize the user interface. Don't forget to call SetAppListener(true).
    /// 10. Implement the Form_Closing event to call SetAppListener(false).
    /// 11. Return OCError.OC_NO_ERROR from ValidateData() if valid data is present,
    ///    return OCError.OC_DB_ERROR, OCError.OC_DB_EMPTY or OCError.OC_DB_DUPLICATE
    ///    as appropiate if not valid currently.
    /// Advanced topics:
    /// FillFormatter() :: Adding additional message format strings.
    /// </summary>
    public class CFOCBase : System.Windows.Forms.Form, IOCListener
    {
        /// <summary>
        /// Shared error and diagnostic channel; the catch blocks in BrowseFolder, SendCommand and
        /// SetAppListener report through it instead of rethrowing, and derived forms reach it
        /// through the SysEventTrigger property.
        /// </summary>
        protected COCSysEventTrigger m_sysEventTrigger  = new COCSysEventTrigger();
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor calls
        /// FillFormatter; Dispose sets it to null.
        /// </summary>
        protected COCMessageFormatter m_errFormatter    = new COCMessageFormatter();

        /// <summary>
        /// The only route to the host: SendCommand raises it synchronously and expects a handler to
        /// set Successful on the args it receives, and with no subscriber every command reports
        /// failure.
        /// </summary>
        public event OCCommandHandler OCCommandEvent;

        /// <summary>
        /// Each EF_BASEFORM value is an index into m_errFormatter.FormatStrings and matches the
        /// position at which FillFormatter adds the corresponding string, so 0 is the send-command
        /// message and 1 the folder-browse message.
        /// </summary>
        protected const int   EF_BASEFORM_SEND_COMMAND_EX          = 0;
        protected const int   EF_BASEFORM_BROWSE_FOLDER_EX         = 1;
        protected const int   EF_BASEFORM_RESERVED_3               = 2;
        protected const int   EF_BASEFORM_RESERVED_4               = 3;
        protected const int   EF_BASEFORM_RESERVED_5               = 4;
        protected const int   EF_BASEFORM_RESERVED_6               = 5;
        protected const int   EF_BASEFORM_RESERVED_7               = 6;
        protected const int   EF_BASEFORM_RESERVED_8               = 7;
        /// <summary>
        /// Equals the last base index rather than the count, because the eight base strings occupy
        /// indices 0 to 7; strings a derived form adds after calling the base FillFormatter follow
        /// them.
        /// </summary>
        protected const int   EF_BASEFORM_MAX                      = 7;

        /// <summary>
        /// Only stored and returned through AppSettings; nothing in this class reads it.
        /// </summary>
        protected COCAppSettings  m_appSettings = null;
        /// <summary>
        /// Copied into every COCCommandArgs that SendCommand builds, so it must be set through
        /// AppViewId before commands that depend on the view are sent; it starts at zero.
        /// </summary>
        protected int             m_iAppViewId = 0;

        /// <summary>
        /// CFOCBase constructor.
        /// </summary>
        public CFOCBase()
        {
            // This is a virtual call from the constructor, so a derived override runs before the
            // derived constructor body has executed and can rely only on field initializers.
            FillFormatter();
        }

        /// <summary>
        /// Called by the middleware when an OCObject is added.
        /// The object passed to the box is a copy not the actual object.
        /// </summary>
        /// <param name="parentObject">The parent of the object added</param>
        /// <param name="childObjects">The child object(s) to add</param>
        public virtual void OnAdded(COCObject parentObject, COCObjects childObjects)
        {
        }

        /// <summary>
        /// Called by the middleware. Upon shortcut this method
        /// is called by the container with a null parameter and
        /// upon object deletion it is called by the child object
        /// that was deleted.
        /// </summary>
        /// <param name="parentObjects">The parent of the object to be deleted</param>
        public virtual void OnDeleted(COCObjects parentObjects)
        {
        }

        /// <summary>
        /// Called by the middleware when an OCObject is changed.
        /// Modification to this object will not cause an updated call.
        /// </summary>
        /// <param name="aObjects"></param>
        public virtual void OnUpdated(COCObjects aObjects)
        {
        }

        /// <summary>
        /// Called by the middleware when an object has been reordered.
        /// </summary>
        /// <param name="ocObject"></param>
        public virtual void OnReordered(COCObject ocObject)
        {
        }

        /// <summary>
        /// Browse for a folder.
        /// </summary>
        /// <param name="rstrFolder">Pre-selected and receives new selection</param>
        /// <param name="strMessage">Message if any to suggest an action to the user</param>
        public virtual bool BrowseFolder(ref string rstrFolder, string strMessage)
        {
            // Returns true only when the user confirms with OK; on cancel or on an exception
            // rstrFolder keeps the value passed in.
            ShellFolderBrowser dlgFolder = null;
            bool               bResult   = false;
            try
            {
                dlgFolder = new ShellFolderBrowser();
                dlgFolder.Folder = rstrFolder;
                dlgFolder.Prompt = strMessage;
                dlgFolder.NoNewFolder = false;

                // Reading this.Handle makes the form the dialog owner and creates the form's
                // window handle if it does not yet exist.
                if (dlgFolder.ShowDialog(this.Handle) == DialogResult.OK)
                {
                    rstrFolder = dlgFolder.Folder;
                    bResult    = true;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are reported with message index 1 and not rethrown, so the caller
                // sees only a false result.
                m_sysEventTrigger.FireError(this, "BrowseFolder", m_errFormatter.Message(EF_BASEFORM_BROWSE_FOLDER_EX), e);
            }
            return bResult;
        }

        /// <summary>
        /// Form dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The formatter's strings are released only on an explicit dispose, not during
            // finalization, before the base form disposes its own resources.
            if (disposing)
            {
                if (m_errFormatter != null)
                {
                    if (m_errFormatter.FormatStrings != null)
                    {
                        m_errFormatter.FormatStrings.Clear();
                    }

                    m_errFormatter = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Send the specified command.
        /// </summary>
        /// <param name="Args">Command to send</param>
        /// <returns>COCCommandArgs containing results. command-specific</returns>
        protected virtual COCCommandArgs SendCommand(COCCommandArgs Args)
        {
            // Returns the same Args instance it was given, so callers read the handler's results
            // and the Successful flag from that object.
            try
            {
                if (OCCommandEvent != null)
                {
                    // Handlers run synchronously on the calling thread, and Successful keeps
                    // whatever value it had unless a handler changes it.
                    OCCommandEvent(this, Args);
                }
                else
                {
                    // With no subscriber the command is not delivered, and it is marked as failed
                    // so callers can tell the difference.
                    Args.Successful = false;
                }
            }
            catch (System.Exception e)
            {
                // The format string at index 0 contains %1, and Args.Command is passed as the
                // value that goes with it.
                m_sysEventTrigger.FireError(this, "SendCommand", m_errFormatter.Message(EF_BASEFORM_SEND_COMMAND_EX, Args.Command), e);
                Args.Successful = false;
            }

            return Args;
        }

        /// <summary>
        /// Send the specified command with parameters.
        /// </summary>
        /// <param name="eCommand">The command to send</param>
        /// <param name="aObjects">The objects to affect</param>
        /// <param name="cmdParameters">Command specific parameters</param>
        /// <returns>COCCommandArgs containing results. command-specific</returns>
        protected virtual COCCommandArgs SendCommand(EOCCommands          eCommand,
                                                                      COCObjects           aObjects,
                                                             COCCommandParameters cmdParameters)
        {
            // All other SendCommand overloads end here.
            COCCommandArgs Args = null;

            try
            {
                // The args carry m_iAppViewId from this form, so the host always learns which view
                // sent the command.
                if ((Args = new COCCommandArgs(eCommand, m_iAppViewId, aObjects, cmdParameters)) != null)
                {
                    // Preset to false so a command counts as successful only if a handler
                    // explicitly sets it to true.
                    Args.Successful = false;

                    return SendCommand(Args);
                }
            }
            catch {}

            // Reached only when building the args threw, in which case Args is still null; callers
            // such as SetAppListener therefore check the returned value for null.
            return Args;
        }

        /// <summary>
        /// Send the specified command withing the specified objects.
        /// </summary>
        /// <param name="eCommand">The command to send</param>
        /// <param name="aObjects">The objects to affect</param>
        /// <returns>COCCommandArgs containing results. command-specific</returns>
        protected virtual COCCommandArgs SendCommand(EOCCommands eCommand, COCObjects aObjects)
        {
            return SendCommand(eCommand, aObjects, null);
        }

        /// <summary>
        /// Send the specified command with an object and command parameters.
        /// </summary>
        /// <param name="ocObject">The object to send with the command</param>
        /// <param name="cmdParameters">Command specific parameters</param>
        /// <param name="eCommand">The command to send</param>
        /// <returns>COCCommandArgs containing results. command-specific</returns>
        protected virtual COCCommandArgs SendCommand(EOCCommands             eCommand,
                                                                     COCObject          ocObject,
                                                            COCCommandParameters cmdParameters)
        {
            // Wraps the single object in a fresh COCObjects so that both single-object overloads
            // go through the collection-based overload.
            COCObjects ocObjects = new COCObjects();
            ocObjects.Add(ocObject);
            return SendCommand(eCommand, ocObjects, cmdParameters);
        }

        /// <summary>
        /// Send the specified command with the specified object.
        /// </summary>
        /// <param name="ocObject">Object for command (if any)</param>
        /// <param name="eCommand">Command to send</param>
        /// <returns>COCCommandArgs containing results. command-specific</returns>
        protected virtual COCCommandArgs SendCommand(EOCCommands eCommand, COCObject ocObject)
        {
            return SendCommand(eCommand, ocObject, null);
        }

        /// <summary>
        /// Send Command
        /// </summary>
        /// <param name="eCommand">The Command</param>
        /// <returns>Command Args</returns>
        protected virtual COCCommandArgs SendCommand(EOCCommands eCommand)
        {
            // The casts are needed because a bare null would match both the COCObjects and the
            // COCObject overloads, and the call would be ambiguous.
            return SendCommand(eCommand, (COCObjects)null, (COCCommandParameters)null);
        }

        /// <summary>
        /// Display a warning message to the user.
        /// </summary>
        /// <param name="strMsg">Message to display</param>
        /// <param name="ctrlSelect">Control to select</param>
        /// <returns>Result of the message box</returns>
        protected virtual bool Warn(string strMsg, Control ctrlSelect)
        {
            // MessageBox.Show is modal, so focus moves to ctrlSelect only after the user closes
            // the box.
            MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            if (ctrlSelect != null)
            {
                ctrlSelect.Focus();
            }

            // Always returns false so that validation code can report a failure and return it in
            // one statement, as in return Warn(msg, textBox).
            return false;
        }

        /// <summary>
        /// Display a warning message to the user.
        /// </summary>
        /// <param name="strWarning">Message to display</param>
        /// <returns>Result of the message box</returns>
        protected virtual bool Warn(string strWarning)
        {
            // Shows the message without moving focus to any control.
            return Warn(strWarning, null);
        }

        /// <summary>
        /// Threadsafe method to enable or remove the app listener.
        /// </summary>
        /// <param name="bEnabled">True to enable, false to disable</param>
        /// <returns>True if the listener was enabled by the method. UI events and event notificiations
        /// will not be sent to the receiver if this method does not return true</returns>
        protected virtual bool SetAppListener(bool bEnabled)
        {
            // Returns false when no OCCommandEvent handler is attached, because SendCommand then
            // marks the args as unsuccessful.
            COCCommandArgs Args     = null;
            COCObject      ocObject = null;
            bool           bResult  = false;

            try
            {
                if ((ocObject = new COCObject()) != null)
                {
                    // The form registers itself by placing its own IOCListener reference on a
                    // fresh COCObject, which the AddListener or RemoveListener command then
                    // carries to the host.
                    ocObject.IAppListener = this;

                    if ((Args = SendCommand(bEnabled ? EOCCommands.AddListener :
                                                       EOCCommands.RemoveListener, ocObject)) != null)
                    {
                        bResult = Args.Successful;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Failures here go to FireDiagnostic rather than FireError, and the method returns
                // false.
                m_sysEventTrigger.FireDiagnostic(this, "SetAppListener", e);
            }

            return bResult;
        }

        /// <summary>
        /// Fill the message formatter.
        /// </summary>
        protected virtual void FillFormatter()
        {
            // Returns without adding anything if the formatter or its list is missing, so no base
            // strings are loaded.
            if (m_errFormatter == null)
            {
                return;
            }

            if (m_errFormatter.FormatStrings == null)
            {
                return;
            }

            // The order of these additions is fixed by the EF_BASEFORM constants: index 0 here,
            // index 1 next, then six reserved slots for indices 2 to 7.
            m_errFormatter.FormatStrings.Add("Exception when attempting to send a command: command = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to browse for folder.");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 3");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 4");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 5");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 6");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 7");
            m_errFormatter.FormatStrings.Add("Reserved CFOCBase error string 8");
        }

        /// <summary>
        /// Extract and return the window handle of the tooltip object.
        /// </summary>
        /// <param name="ctrlToolTip"></param>
        /// <returns></returns>
        protected virtual IntPtr GetHandle(ToolTip ctrlToolTip)
        {
            // Reads the non-public field named window from the ToolTip's runtime type by
            // reflection and casts it to NativeWindow to get the native handle.
            try
            {
                System.Reflection.FieldInfo fieldInfo  = ctrlToolTip.GetType().GetField("window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                NativeWindow                 myNWindow = (NativeWindow) fieldInfo.GetValue(ctrlToolTip); 
                
                return myNWindow.Handle;
            }
            catch
            {
                // Any failure, including a missing field that makes fieldInfo null, returns
                // IntPtr.Zero, which SetBalloonStyle treats as a signal to do nothing.
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Set tool tip balloon to the specified style (not very good practice to use constants from windows.h but there is no
        /// Win32 definition for these obscure extended window styles)
        /// </summary>
        /// <param name="ctrlToolTip"></param>
        protected virtual void SetBalloonStyle(ToolTip ctrlToolTip)
        {
            IntPtr hHandle                 = IntPtr.Zero;
            long   WS_EX_CONTROLPARENT_INT = 0x80000000;
            long   WS_EX_STATICEDGE_INT    = 0x00000040;
            long   WS_EX_WINDOWEDGE_INT    = 0x00000020;
            int    GWL_EXSTYLE             = -16;

            try
            {
                // Changes the style only when a handle was found, and the catch below ignores any
                // exception, so this method never reports an error.
                if ((hHandle = GetHandle(ctrlToolTip)) != IntPtr.Zero)
                {
                    // The three named flags are ORed into one long and then cast to int, and the
                    // result is passed as the extended-style value through GWL_EXSTYLE.
                    User.SetWindowLong(hHandle, GWL_EXSTYLE, (int) (WS_EX_CONTROLPARENT_INT | WS_EX_STATICEDGE_INT | WS_EX_WINDOWEDGE_INT));
                }
            }
            catch {}
        }

        /// <summary>
        /// Exposes access to the system event trigger.
        /// </summary>
        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                // Lets code outside the form use the same trigger the form reports its own errors
                // through.
                return m_sysEventTrigger;
            }
        }

        /// <summary>
        /// Gets or sets the current application settings instance.
        /// </summary>
        public COCAppSettings AppSettings
        {
            get
            {
                return m_appSettings;
            }
            set
            {
                // Stores the reference only; it is not copied and nothing in this class uses it.
                m_appSettings = value;
            }
        }

        /// <summary>
        /// Exposes the application view id.
        /// </summary>
        public int AppViewId
        {
            get
            {
                return m_iAppViewId;
            }
            set
            {
                // Affects only commands sent after the change, because the id is read each time
                // SendCommand builds its args.
                m_iAppViewId = value;
            }
        }
    }
}
