/*
 * Exposes an OCPrefer control object as a Windows Forms AxHost control by forwarding each property
 * and method to the object held in ocx. The constructor sets ocx to an OCPreferStandIn built
 * around this control, and AttachInterfaces may later replace it with whatever GetOcx returns,
 * ignoring any failure. Each member checks ocx for null first and throws
 * InvalidActiveXStateException, naming the member and the kind of access. Events flow the other
 * way: CreateSink connects an AxOCPreferEventMulticaster to ocx for _DOCPreferEvents, and the
 * internal Raise methods pass each event to the handlers stored in the three delegate fields.
 */
namespace AxOC_PREFERLib
{
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// The class id in ClsidAttribute is the same string passed to the base constructor, so both
    /// describe one control; DefaultEvent makes AxVersion the event a designer offers first for
    /// this control.
    /// </summary>
    [DesignTimeVisible(true), DefaultEvent("AxVersion"), AxHost.ClsidAttribute("{362E3029-C5DA-4A76-A5F7-4ACE6EE799F8}")]
    public class AxOCPrefer : AxHost
    {
        /// <summary>
        /// Target of every forwarded call. It is set in the constructor and can be overwritten by
        /// AttachInterfaces; while it is null, each property and method throws instead of
        /// forwarding.
        /// </summary>
        private OC_PREFERLib._DOCPrefer ocx;
        /// <summary>
        /// Created in CreateSink with this control as its argument and handed to ocx as the sink
        /// for _DOCPreferEvents.
        /// </summary>
        private AxOCPreferEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection that DetachSink disconnects through. If the connection
        /// in CreateSink fails it stays unassigned, so Disconnect throws into DetachSink's empty
        /// catch.
        /// </summary>
        private ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegates for the three events, one per field. Each starts null and holds the
        /// invocation list built by the event accessors, which the matching Raise method checks and
        /// calls.
        /// </summary>
        private _DOCPreferEvents_AxVersionEventHandler AxVersionEvent;
        private _DOCPreferEvents_VelneTecErrorEventHandler VelneTecErrorEvent;
        private _DOCPreferEvents_VelneTecDiagnosticEventHandler VelneTecDiagnosticEvent;

        /// <summary>
        /// Setting ocx here, before any handle exists, is what lets every member below pass its
        /// null check straight after construction.
        /// </summary>
        public AxOCPrefer() : base("362E3029-C5DA-4A76-A5F7-4ACE6EE799F8")
        {
            // No COM here: the stand-in is the control.
            ocx = new OC_PREFERLib.OCPreferStandIn(this);
        }

        // AxHost would create the COM control here; the control has nothing to show.
        protected override void CreateHandle()
        {
        }

        // Mono's AxHost.ProcessMnemonic throws for every key a form offers its controls; the stand-in has no mnemonics.
        protected override bool ProcessMnemonic(char charCode)
        {
            // Returning false reports the character as unhandled, so the form's mnemonic search
            // moves on to its other controls.
            return false;
        }

        /// <summary>
        /// The custom accessors keep handlers in AxVersionEvent. Delegate.Combine appends, so
        /// adding one handler twice makes it run twice per event; Delegate.Remove takes off its
        /// last occurrence and leaves the field null once the list is empty.
        /// </summary>
        public event _DOCPreferEvents_AxVersionEventHandler AxVersion
        {
            add { AxVersionEvent = (_DOCPreferEvents_AxVersionEventHandler)System.Delegate.Combine(AxVersionEvent, value); }
            remove { AxVersionEvent = (_DOCPreferEvents_AxVersionEventHandler)System.Delegate.Remove(AxVersionEvent, value); }
        }

        /// <summary>
        /// Same accessor pattern as AxVersion, stored in VelneTecErrorEvent.
        /// </summary>
        public event _DOCPreferEvents_VelneTecErrorEventHandler VelneTecError
        {
            add { VelneTecErrorEvent = (_DOCPreferEvents_VelneTecErrorEventHandler)System.Delegate.Combine(VelneTecErrorEvent, value); }
            remove { VelneTecErrorEvent = (_DOCPreferEvents_VelneTecErrorEventHandler)System.Delegate.Remove(VelneTecErrorEvent, value); }
        }

        /// <summary>
        /// Same accessor pattern, stored in VelneTecDiagnosticEvent.
        /// </summary>
        public event _DOCPreferEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic
        {
            add { VelneTecDiagnosticEvent = (_DOCPreferEvents_VelneTecDiagnosticEventHandler)System.Delegate.Combine(VelneTecDiagnosticEvent, value); }
            remove { VelneTecDiagnosticEvent = (_DOCPreferEvents_VelneTecDiagnosticEventHandler)System.Delegate.Remove(VelneTecDiagnosticEvent, value); }
        }

        /// <summary>
        /// Hidden keeps a designer from writing this value into generated code; DispId 1 gives the
        /// member its dispatch id, and the ids run 1 to 5 across Filename, GroupMask, CaseName,
        /// CaseFolder and ComputerName.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
        public virtual string Filename
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                // A null ocx produces InvalidActiveXStateException rather than a
                // NullReferenceException; the same check opens every accessor and method in this
                // class.
                if (this.ocx == null)
                {
                    // The exception records the member name and PropertyGet, so a caller can tell
                    // which access failed.
                    throw new AxHost.InvalidActiveXStateException("Filename", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // No value is cached here, so each read returns whatever ocx holds at that moment.
                return this.ocx.Filename;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    // The setter reports PropertySet, which separates a failed write from a failed
                    // read of the same property.
                    throw new AxHost.InvalidActiveXStateException("Filename", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value goes to ocx unchanged, with no validation, so null or empty strings
                // pass through as given.
                this.ocx.Filename = value;
            }
        }

        [DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short GroupMask
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GroupMask", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // GroupMask is a 16-bit short passed through both ways without masking or range
                // checks.
                return this.ocx.GroupMask;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GroupMask", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GroupMask = value;
            }
        }

        [DispId(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string CaseName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CaseName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CaseName;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CaseName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // As with Filename, the string is handed over unchanged; any rules on it belong to
                // ocx.
                this.ocx.CaseName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(4)]
        public virtual string CaseFolder
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CaseFolder", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CaseFolder;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CaseFolder", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CaseFolder = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(5)]
        public virtual string ComputerName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ComputerName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ComputerName;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ComputerName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ComputerName = value;
            }
        }

        /// <summary>
        /// Returns ocx.Execute's short result unchanged. This wrapper neither checks the code nor
        /// raises any event itself.
        /// </summary>
        public virtual short Execute()
        {
            if (this.ocx == null)
            {
                // Methods report MethodInvoke rather than a property access kind.
                throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Execute();
        }

        /// <summary>
        /// Passes the folder path straight to ocx and returns nothing. In this class, version
        /// details reach callers only through the AxVersion event arguments or the Ver* properties.
        /// </summary>
        public virtual void EnumAxVersions([In, MarshalAs(UnmanagedType.BStr)] string bszAppFolder)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("EnumAxVersions", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnumAxVersions(bszAppFolder);
        }

        /// <summary>
        /// The Ver* properties take dispatch ids from 0x100 upward in steps of one, VerMajor
        /// through VerLocation and on to VerPacked at 0x10b.
        /// </summary>
        [DispId(0x100), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerMajor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerMajor;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Writes go straight to ocx, so any short, including negative values, is accepted
                // here.
                this.ocx.VerMajor = value;
            }
        }

        [DispId(0x101), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerMinor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerMinor;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerMinor = value;
            }
        }

        [DispId(0x102), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerUpdate
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerUpdate;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerUpdate = value;
            }
        }

        [DispId(0x103), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerBuild
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerBuild;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerBuild = value;
            }
        }

        /// <summary>
        /// 260 is the decimal form of 0x104, so the run of ids from 0x100 to 0x10b has no gap.
        /// </summary>
        [DispId(260), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerTextFull
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerTextFull;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerTextFull = value;
            }
        }

        [DispId(0x105), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerTextShort
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerTextShort;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerTextShort = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x106)]
        public virtual string VerBuildDate
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerBuildDate;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerBuildDate = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x107)]
        public virtual string VerName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerName;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x108)]
        public virtual string VerDescription
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerDescription;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerDescription = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x109)]
        public virtual string VerLocation
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerLocation;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerLocation = value;
            }
        }

        [DispId(0x10a), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerCLSID
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerCLSID;
            }
            [param: MarshalAs(UnmanagedType.BStr)]
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerCLSID = value;
            }
        }

        /// <summary>
        /// VerPacked is the only int among the version members. Its 32-bit value passes through
        /// unchanged, and nothing here derives it from the short parts.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x10b)]
        public virtual int VerPacked
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerPacked;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerPacked = value;
            }
        }

        /// <summary>
        /// Builds the multicaster around this control and registers it with ocx through a
        /// ConnectionPointCookie for _DOCPreferEvents. If ocx offers no such connection point, the
        /// constructor throws and the empty catch swallows it, so events never reach the Raise
        /// methods.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxOCPreferEventMulticaster(this);
                // The field is assigned only after the cookie constructor returns, so on failure
                // eventMulticaster is set but cookie keeps its earlier value.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(OC_PREFERLib._DOCPreferEvents));
            }
            catch (Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // If cookie is null or the disconnect fails, the exception lands in the empty
                // catch, so DetachSink never throws to its caller.
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If GetOcx returns an object that does not implement _DOCPrefer, the cast throws
                // and ocx keeps its earlier value. A null return casts successfully and sets ocx
                // to null, after which every member throws InvalidActiveXStateException.
                this.ocx = (OC_PREFERLib._DOCPrefer)GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Passes the given sender and argument to every handler in AxVersionEvent in the order
        /// they were added; with no handler attached, the null check skips the call.
        /// </summary>
        internal void RaiseOnAxVersion(object sender, _DOCPreferEvents_AxVersionEvent e)
        {
            if (this.AxVersionEvent != null)
            {
                this.AxVersionEvent(sender, e);
            }
        }

        /// <summary>
        /// Same pattern for VelneTecErrorEvent.
        /// </summary>
        internal void RaiseOnVelneTecError(object sender, _DOCPreferEvents_VelneTecErrorEvent e)
        {
            if (this.VelneTecErrorEvent != null)
            {
                this.VelneTecErrorEvent(sender, e);
            }
        }

        /// <summary>
        /// Same pattern for VelneTecDiagnosticEvent.
        /// </summary>
        internal void RaiseOnVelneTecDiagnostic(object sender, _DOCPreferEvents_VelneTecDiagnosticEvent e)
        {
            if (this.VelneTecDiagnosticEvent != null)
            {
                this.VelneTecDiagnosticEvent(sender, e);
            }
        }
    }
}
