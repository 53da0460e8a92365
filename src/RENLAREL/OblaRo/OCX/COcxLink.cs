/*
 * Wraps an AxOCLink ActiveX control in a UserControl so that callers exchange COcxLinkEventArgs
 * instead of raw integer command IDs. Initialize must succeed before SendRequest or SendResponse
 * do anything. Both send methods write Command and Params on the control and then share them.
 * Incoming LinkedRequest and LinkedResponse events are read back from those same properties,
 * translated by GetCommandId, and raised again as OcxLinkRequest and OcxLinkResponse. Control
 * errors and diagnostics go to the SysEventTrigger.
 */
using System;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using AxOC_LINKLib;

namespace RENLAREL.OblaRo.OCX
{
    #region COcxLink Class Declaration

    public class COcxLink : UserControl
    {
        /// <summary>
        /// Raised only for a recognised command after GetRequest returns zero; an exception thrown
        /// by a handler is caught and discarded by OnAxLinkedRequest.
        /// </summary>
        public event OcxLinkEventHandler OcxLinkRequest;
        public event OcxLinkEventHandler OcxLinkResponse;

        #region Constructor/Destructor

        public COcxLink()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// Returns true only when the control's Initialize returns zero; a null or empty folder
        /// falls back to the application folder. Unlike the other public methods, this one has no
        /// try/catch, so exceptions from the control reach the caller.
        /// </summary>
        public bool Initialize(string strLiveFolderSpec)
        {
            bool bSuccess = false;

            // parameter check...
            if (strLiveFolderSpec == null || strLiveFolderSpec.Length == 0)
            {
                // if no live folder specified, use the application folder...
                strLiveFolderSpec = COCHelper.GetApplicationFolder();
            }

            // set the linked app path...
            m_ctrlOCLink.LinkedAppPath = strLiveFolderSpec;

            // initialize the link...
            bSuccess = (m_ctrlOCLink.Initialize() == 0);

            return bSuccess;
        }

        /// <summary>
        /// Any exception from the control is discarded, so calling this when the link was never
        /// initialized does not throw.
        /// </summary>
        public void Terminate()
        {
            try
            {
                // terminate the link...
                m_ctrlOCLink.Terminate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any exception yields false, so the caller cannot tell a failed query from a link that is
        /// not initialized.
        /// </summary>
        public bool GetInitialized()
        {
            bool bInit = false;

            try
            {
                // get the initialized state...
                bInit = Convert.ToBoolean(m_ctrlOCLink.GetInitialized());
            }
            catch
            {
            }

            return bInit;
        }

        /// <summary>
        /// Returns false without touching the control when the link is not initialized. A command
        /// with no mapping is still sent, with Command set to -1 by GetAxId.
        /// </summary>
        public bool SendRequest(COcxLinkEventArgs args)
        {
            bool bSuccess = false;

            try
            {
                if (Convert.ToBoolean(m_ctrlOCLink.GetInitialized()))
                {
                    // set the command data...
                    m_ctrlOCLink.Command = GetAxId(args.Command);
                    m_ctrlOCLink.Params = args.GetParams();

                    // share it...
                    bSuccess = (m_ctrlOCLink.ShareRequest(0) == 0);
                }
            }
            catch
            {
            }

            return bSuccess;
        }

        /// <summary>
        /// Follows the same steps as SendRequest but calls ShareResponse, which takes no argument;
        /// zero still means success.
        /// </summary>
        public bool SendResponse(COcxLinkEventArgs args)
        {
            bool bSuccess = false;

            try
            {
                if (Convert.ToBoolean(m_ctrlOCLink.GetInitialized()))
                {
                    // set the command data...
                    m_ctrlOCLink.Command = GetAxId(args.Command);
                    m_ctrlOCLink.Params = args.GetParams();

                    // share the response...
                    bSuccess = (m_ctrlOCLink.ShareResponse() == 0);
                }
            }
            catch
            {
            }

            return bSuccess;
        }

        #endregion Public Methods

        #region Dispose/Initialize Component

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // base.Dispose also disposes child controls, including m_ctrlOCLink.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The control's saved state is loaded from the resource entry "m_ctrlOCLink.OcxState". The
        /// four event subscriptions are what route incoming link traffic to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(COcxLink));

            this.m_ctrlOCLink = new AxOC_LINKLib.AxOCLink();

            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlOCLink)).BeginInit();
            this.SuspendLayout();

            this.m_ctrlOCLink.Enabled = true;
            this.m_ctrlOCLink.Location = new System.Drawing.Point(22, 14);
            this.m_ctrlOCLink.Name = "m_ctrlOCLink";
            this.m_ctrlOCLink.OcxState =
                (System.Windows.Forms.AxHost.State)(resources.GetObject("m_ctrlOCLink.OcxState"));
            this.m_ctrlOCLink.Size = new System.Drawing.Size(100, 50);
            this.m_ctrlOCLink.TabIndex = 0;
            this.m_ctrlOCLink.LinkedRequest += new System.EventHandler(this.OnAxLinkedRequest);
            this.m_ctrlOCLink.LinkedResponse += new System.EventHandler(this.OnAxLinkedResponse);
            this.m_ctrlOCLink.VelneTecError += new AxOC_LINKLib._DOCLinkEvents_VelneTecErrorEventHandler(OnVelneTecError);
            this.m_ctrlOCLink.VelneTecDiagnostic += new AxOC_LINKLib._DOCLinkEvents_VelneTecDiagnosticEventHandler(OnVelneTecDiagnostic);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ctrlOCLink);
            this.Name = "COcxLink";
            this.Size = new System.Drawing.Size(140, 81);

            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlOCLink)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Dispose/Initialize Component

        #region COCSysEventTrigger events

        /// <summary>
        /// Passes the control's method and message through unchanged; the null check guards against
        /// a subclass clearing the protected field.
        /// </summary>
        void OnVelneTecDiagnostic(object sender, _DOCLinkEvents_VelneTecDiagnosticEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                m_sysEventTrigger.FireDiagnostic(this, e.method, e.message);
            }
        }

        /// <summary>
        /// Every control error is reported under the fixed source name "OcxLink", so the control's
        /// own method name is lost here.
        /// </summary>
        void OnVelneTecError(object sender, _DOCLinkEvents_VelneTecErrorEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                m_sysEventTrigger.FireError(this, "OcxLink", e.message);
            }
        }

        #endregion COCSysEventTrigger events

        #region OCDataLinc events

        /// <summary>
        /// GetRequest must return zero before Command and Params are read. For example, Command 3
        /// maps to AddTreatment and is raised with the current Params. An unknown ID or no
        /// subscribers means no event is raised.
        /// </summary>
        private void OnAxLinkedRequest(object sender, EventArgs e)
        {
            COcxLinkEventArgs args = null;
            EOcxLinkCommands eCommand = EOcxLinkCommands.Unknown;

            try
            {
                if (m_ctrlOCLink.GetRequest() == 0)
                {
                    eCommand = GetCommandId(m_ctrlOCLink.Command);

                    if (this.OcxLinkRequest != null && eCommand != EOcxLinkCommands.Unknown)
                    {
                        args = new COcxLinkEventArgs(eCommand, m_ctrlOCLink.Params);
                        this.OcxLinkRequest(this, args);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same steps as OnAxLinkedRequest, but it calls GetResponse and raises OcxLinkResponse.
        /// </summary>
        private void OnAxLinkedResponse(object sender, EventArgs e)
        {
            COcxLinkEventArgs args = null;
            EOcxLinkCommands eCommand = EOcxLinkCommands.Unknown;

            try
            {
                if (m_ctrlOCLink.GetResponse() == 0)
                {
                    eCommand = GetCommandId(m_ctrlOCLink.Command);

                    if (this.OcxLinkResponse != null && eCommand != EOcxLinkCommands.Unknown)
                    {
                        args = new COcxLinkEventArgs(eCommand, m_ctrlOCLink.Params);
                        this.OcxLinkResponse(this, args);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion OCDataLinc events

        #region Supporting Methods

        /// <summary>
        /// Mapping is 1 Load, 2 AddToNotebook, 3 AddTreatment, 4 UpdateTreatment. Any other value,
        /// such as 0 or 5, gives Unknown, which both event handlers drop.
        /// </summary>
        private EOcxLinkCommands GetCommandId(int iAxId)
        {
            EOcxLinkCommands eCommand = EOcxLinkCommands.Unknown;

            switch (iAxId)
            {
                case COcxLink.AX_COMMAND_ID_LOAD:
                    eCommand = EOcxLinkCommands.Load;
                    break;
                case COcxLink.AX_COMMAND_ID_ADD_TREATMENT:
                    eCommand = EOcxLinkCommands.AddTreatment;
                    break;
                case COcxLink.AX_COMMAND_ID_UPDATE_TREATMENT:
                    eCommand = EOcxLinkCommands.UpdateTreatment;
                    break;
                case COcxLink.AX_COMMAND_ID_ADD_TO_NOTEBOOK:
                    eCommand = EOcxLinkCommands.AddToNotebook;
                    break;
            }

            return eCommand;
        }

        /// <summary>
        /// Inverse of GetCommandId; Unknown gives -1, which GetCommandId maps back to Unknown.
        /// </summary>
        private int GetAxId(EOcxLinkCommands eCommand)
        {
            int iAxId = -1;

            switch (eCommand)
            {
                case EOcxLinkCommands.Load:
                    iAxId = AX_COMMAND_ID_LOAD;
                    break;
                case EOcxLinkCommands.AddTreatment:
                    iAxId = AX_COMMAND_ID_ADD_TREATMENT;
                    break;
                case EOcxLinkCommands.UpdateTreatment:
                    iAxId = AX_COMMAND_ID_UPDATE_TREATMENT;
                    break;
                case EOcxLinkCommands.AddToNotebook:
                    iAxId = AX_COMMAND_ID_ADD_TO_NOTEBOOK;
                    break;
            }

            return iAxId;
        }

        #endregion Supporting Methods

        #region Instance Data

        /// <summary>
        /// Created at construction, so the error and diagnostic handlers can use it without any
        /// setup. The property exposes it read-only so callers subscribe to it rather than replace
        /// it.
        /// </summary>
        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        #endregion Instance Data

        private System.ComponentModel.IContainer components;
        private AxOC_LINKLib.AxOCLink m_ctrlOCLink;

        #region Constants

        /// <summary>
        /// These values are what is written to and read from the control's Command property, and
        /// both switch methods must be updated together if one changes.
        /// </summary>
        private const int AX_COMMAND_ID_LOAD = 1;
        private const int AX_COMMAND_ID_ADD_TO_NOTEBOOK = 2;
        private const int AX_COMMAND_ID_ADD_TREATMENT = 3;
        private const int AX_COMMAND_ID_UPDATE_TREATMENT = 4;

        #endregion Constants
    }

    #endregion COcxLink Class Declaration
}
