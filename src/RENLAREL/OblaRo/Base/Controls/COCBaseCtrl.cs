/*
 * Provides a base user control that talks to the hosting application only through its
 * OCCommandEvent. FireCommand packs a command with the control's AppViewId, ChildViewId, objects
 * and parameters, raises the event and reports back through the args' Successful flag.
 * SetAppListener uses that same path to add or remove this control as a listener, and the hosting
 * code then calls the virtual OnAdded, OnDeleted, OnUpdated and related hooks. Toolbar helpers
 * find tools through the overridable GetUltraToolbarManager. Failures go to a shared event
 * trigger, with text from an error formatter filled in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.Win32;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.Base.Controls
{
    /// <summary>
    /// Implements IOCListener with empty virtual hooks, so a derived control overrides only the
    /// notifications it handles.
    /// </summary>
    public class COCBaseCtrl : UserControl, IOCListener
    {
        /// <summary>
        /// Error codes index the formatter strings that FillFormatter adds, in the same order;
        /// codes 4 to 7 have placeholder texts only.
        /// </summary>
        protected const int EF_BASECTRL_FIRE_COMMAND_EX       = 0;
        protected const int EF_BASECTRL_GET_ULTRA_TOOL_EX     = 1;
        protected const int EF_BASECTRL_SET_ULTRA_TOOL_ENABLED_EX = 2;
        protected const int EF_BASECTRL_SET_ULTRA_TOOL_CHECKED_EX = 3;
        protected const int EF_BASECTRL_RESERVED_4            = 4;    // reserved for future use
        protected const int EF_BASECTRL_RESERVED_5            = 5;    // reserved for future use
        protected const int EF_BASECTRL_RESERVED_6            = 6;    // reserved for future use
        protected const int EF_BASECTRL_RESERVED_7            = 7;    // reserved for future use
        protected const int EF_BASECTRL_MAX                   = 7;


        // The application's settings object
        protected COCAppSettings m_appSettings;

        // The appview id for this control
        protected int m_iAppViewId;

        /// <summary>
        /// Receives every error and diagnostic raised by this control; its Name is set in the
        /// constructor.
        /// </summary>
        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        protected COCMessageFormatter m_errFormatter   = new COCMessageFormatter();

        /// <summary>
        /// Defaults to -1 and is copied into every COCCommandArgs built by FireCommand.
        /// </summary>
        protected int m_iChildViewId = -1;

        public event OCCommandHandler OCCommandEvent;

        public COCBaseCtrl()
        {
            m_sysEventTrigger.Name     = "OblaRo Control";

            // Loads the format strings so that error messages can be formatted from construction
            // onward.
            FillFormatter();
        }

        public virtual void OnAdded(COCObject parentObject, COCObjects childObjects)
        {
        }
        public virtual void OnDeleted(COCObjects parentObjects)
        {
        }
        public virtual void OnUpdated(COCObjects aObjects)
        {
        }
        public virtual void OnReordered(COCObject O)
        {
        }
        public virtual void OnBeforeSetPreferences()
        {
        }
        public virtual void OnAfterSetPreferences(bool bCancelled)
        {
        }
        /// <summary>
        /// Empties and drops the formatter only on an explicit dispose; the event trigger is left
        /// as it is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        protected virtual void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // COCBaseCtrl
            // 
            this.Name   = "COCBaseCtrl";
            this.Size   = new System.Drawing.Size(196, 188);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Both resize and first load go through RecalcLayout, so a derived control puts its layout
        /// code in one override.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            RecalcLayout();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            RecalcLayout();
        }
        protected virtual void RecalcLayout()
        {
        }
        protected virtual bool IsCommandConnected()
        {
            // True when at least one handler is subscribed; FireCommand reports failure whenever
            // this is false.
            return(OCCommandEvent == null) ? false:true;
        }
        protected virtual void SetAppSettings(COCAppSettings appSettings)
        {
            // The field is stored before the hook runs, so OnAppSettingsChanged already reads the
            // new settings.
            m_appSettings = appSettings;
            
            OnAppSettingsChanged();
        }
        protected virtual void OnAppSettingsChanged()
        {
        }

        protected virtual void FillFormatter()
        {
            if (m_errFormatter == null)    return;
            if (m_errFormatter.FormatStrings == null)    return;

            // Each string's position must match its EF_BASECTRL constant (0 to 7); %1 and %2 are
            // filled from the arguments given to Message.
            m_errFormatter.FormatStrings.Add("Exception when attempting to fire the command event: command = %1");
            m_errFormatter.FormatStrings.Add("Exception when attempting to locate the toolbar tool: Key = %1");
            m_errFormatter.FormatStrings.Add("Exception in the attempt to enable/disable the tool: Key = %1 Enabled = %2");
            m_errFormatter.FormatStrings.Add("Exception in the attempt to set the tool's check state: Key = %1 Checked = %2");
            m_errFormatter.FormatStrings.Add("COCBaseCtrl reserved base class error #4");
            m_errFormatter.FormatStrings.Add("COCBaseCtrl reserved base class error #5");
            m_errFormatter.FormatStrings.Add("COCBaseCtrl reserved base class error #6");
            m_errFormatter.FormatStrings.Add("COCBaseCtrl reserved base class error #7");
        }

        /// <summary>
        /// Shows a modal warning, moves focus to ctrlSelect when one is given, and always returns
        /// false, so a validating caller can write return Warn(...).
        /// </summary>
        protected virtual bool Warn(string strMsg, Control ctrlSelect)
        {
            MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            if (ctrlSelect != null)   ctrlSelect.Focus();

            return false;
        }
        protected virtual bool Warn(string strMsg)
        {
            return Warn(strMsg, null);
        }
        /// <summary>
        /// Successful is set to false when no handler is subscribed or a handler throws; otherwise
        /// it keeps whatever the handlers set. The same args object is returned.
        /// </summary>
        protected virtual COCCommandArgs FireCommand(COCCommandArgs Args)
        {
            try
            {
                if (OCCommandEvent != null)
                {
                    OCCommandEvent(this, Args);
                }
                else    
                {
                    Args.Successful = false;
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "FireCommand",
                  m_errFormatter.Message(EF_BASECTRL_FIRE_COMMAND_EX, Args.Command), e);
                Args.Successful = false;
            }

            return Args;
        }
        /// <summary>
        /// Successful starts as false, so the command succeeds only if a handler sets it to true.
        /// If building the args throws, the exception is swallowed and null is returned, so callers
        /// must check for null.
        /// </summary>
        protected virtual COCCommandArgs FireCommand(EOCCommands eCommand, COCObjects aObjects, 
                                                                         COCCommandParameters cmdParameters)
        {
            COCCommandArgs caFire = null;

            try
            {
                if ((caFire = new COCCommandArgs(eCommand, m_iAppViewId, m_iChildViewId, 
                                                 aObjects, cmdParameters)) != null)
                {
                    caFire.Successful = false;
                    return FireCommand(caFire);
                }
            }
            catch
            {
            }

            return caFire;
        }
        protected virtual COCCommandArgs FireCommand(EOCCommands eCommand, COCObjects aObjects)
        {
            return FireCommand(eCommand, aObjects, null);
        }
        /// <summary>
        /// Wraps a single object in a new COCObjects so that it travels the same path as a list.
        /// </summary>
        protected virtual COCCommandArgs FireCommand(EOCCommands eCommand,
                                                     COCObject O, COCCommandParameters cmdParameters)
        {
            COCObjects aObjects = new COCObjects();

            aObjects.Add(O);

            return FireCommand(eCommand, aObjects, cmdParameters);
        }
        protected virtual COCCommandArgs FireCommand(EOCCommands eCommand, COCObject O)
        {
            return FireCommand(eCommand, O, null);
        }
        protected virtual COCCommandArgs FireCommand(EOCCommands eCommand)
        {
            // The cast picks the COCObjects overload; a bare null literal would be ambiguous
            // between the COCObjects and COCObject overloads.
            return FireCommand(eCommand, (COCObjects) null, null);
        }
        /// <summary>
        /// Re-raises the args through this control's own event with this control as sender, so the
        /// parameter O is ignored. Unlike FireCommand, it neither catches handler exceptions nor
        /// changes Successful.
        /// </summary>
        protected virtual void OnOCCommand(object O, COCCommandArgs Args)
        {
            if (OCCommandEvent != null)
            {
                OCCommandEvent(this, Args);
            }
        }
        /// <summary>
        /// Passes this control, as IOCListener, inside a COCObject, using ADD_APPLISTENER when
        /// bNotify is true and REMOVE_APPLISTENER when it is false. Returns the handler's
        /// Successful flag, and false when no handler is attached or an exception occurs.
        /// </summary>
        protected virtual bool SetAppListener(bool bNotify)
        {
            COCCommandArgs caFire = null;
            COCObject aObj        = null;
            bool bReturn = false;

            try
            {
                aObj = new COCObject();

                aObj.IAppListener = (IOCListener) this;    // this

                if ((caFire = FireCommand((bNotify) ? EOCCommands.AddListener :
                                                      EOCCommands.RemoveListener, aObj)) != null)
                {
                    bReturn = caFire.Successful;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireDiagnostic(this, "SetAppNotification", e);
            }

            return bReturn;
        }
        /// <summary>
        /// The base returns null, so every tool lookup yields null and the enable and check setters
        /// do nothing until a derived control supplies its manager.
        /// </summary>
        protected virtual UltraToolbarsManager GetUltraToolbarManager()
        {
            return null;
        }
        protected virtual ToolBase GetUltraTool(string strKey, bool bSuppress)
        {
            ToolBase aTool = null;
            UltraToolbarsManager aManager = null;

            try
            {
                if ((aManager = GetUltraToolbarManager()) != null)
                {
                    // If the indexer throws for strKey, the exception is caught below and aTool
                    // stays null.
                    aTool = aManager.Tools[strKey];
                }
            }
            catch (Exception e)
            {
                // bSuppress lets a caller probe for a tool that may not exist without raising an
                // error event.
                if (!bSuppress)
                {
                    m_sysEventTrigger.FireError(this, "GetUltraTool",
                      m_errFormatter.Message(EF_BASECTRL_GET_ULTRA_TOOL_EX, strKey), e);
                }
            }

            return aTool;
        }
        protected virtual ToolBase GetUltraTool(string strKey)
        {
            return GetUltraTool(strKey, false);
        }

        protected virtual void SetUltraToolEnabled(string strKey, bool bEnabled)
        {
            ToolBase aTool = null;

            try
            {
                if ((aTool = GetUltraTool(strKey)) != null)
                {
                    aTool.SharedProps.Enabled = bEnabled;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetEnabled",
                   m_errFormatter.Message(EF_BASECTRL_SET_ULTRA_TOOL_ENABLED_EX, strKey, bEnabled), e);
            }

            return;
        }

        protected virtual void SetUltraToolChecked(string strKey, bool bChecked)
        {
            StateButtonTool aTool = null;

            try
            {
                // If the tool is not a StateButtonTool, the cast throws; the error is reported
                // with the checked-state message and nothing is changed.
                if ((aTool = (StateButtonTool) GetUltraTool(strKey)) != null)
                {
                    aTool.Checked = bChecked;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetCheckState",
                   m_errFormatter.Message(EF_BASECTRL_SET_ULTRA_TOOL_CHECKED_EX, strKey, bChecked), e);
            }

            return;
        }

        /// <summary>
        /// Returns "null link" when xmlLink is null; a non-empty prefix is put in front, so prefix
        /// "Node: " gives "Node: null link".
        /// </summary>
        protected virtual string GetDiagString(COCXmlLink xmlLink, bool bPartial, string strPrefix)
        {
            string strDiag = "null link";

            if (xmlLink != null)    strDiag = xmlLink.ToDiagString(bPartial);

            if (strPrefix.Length > 0)    strDiag = strPrefix + strDiag;

            return strDiag;
        }
        protected virtual string GetDiagString(COCXmlLink xmlLink, bool bPartial)
        {
            return GetDiagString(xmlLink, bPartial, "");
        }
        protected virtual string GetDiagString(COCXmlLink xmlLink, string strPrefix)
        {
            return GetDiagString(xmlLink, false, strPrefix);
        }
        protected virtual string GetDiagString(COCXmlLink xmlLink)
        {
            return GetDiagString(xmlLink, false, "");
        }

        /* ----- readonly properties ----- */

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        /* ----- get/set properties ----- */

        public COCAppSettings AppSettings
        {
            get { return m_appSettings; }
            // Goes through SetAppSettings so that assigning the property also runs
            // OnAppSettingsChanged.
            set { SetAppSettings(value); }
        }
        public int AppViewId
        {
            get { return m_iAppViewId; }
            set { m_iAppViewId = value; }
        }
        public int ChildViewId
        {
            get { return m_iChildViewId; }
            set { m_iChildViewId = value; }
        }
    }
}
