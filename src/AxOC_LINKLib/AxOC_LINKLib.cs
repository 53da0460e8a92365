/*
 * Wraps a link component as a Windows Forms AxHost control, AxOCLink, so a form can host it, set
 * its settings and version values, call its request and response methods and handle its four
 * events. Every public property and method checks the ocx field and forwards the call to it,
 * returning its result unchanged. The constructor fills ocx itself, and the empty CreateHandle
 * override means AxHost builds no ActiveX instance. CreateSink and DetachSink connect and
 * disconnect an event multicaster. The internal Raise methods turn incoming callbacks into the
 * public events, whose argument classes and delegates close the file.
 */
namespace AxOC_LINKLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// DefaultEvent makes LinkedRequest the handler the designer generates on double-click. The
    /// class id here must match the string given to the base constructor.
    /// </summary>
    [DefaultEvent("LinkedRequest")]
    [DesignTimeVisibleAttribute(true)]
    [AxHost.ClsidAttribute("{6344a096-2ea9-45f1-8329-76e1f8b1c8ac}")]
    public class AxOCLink : AxHost
    {
        
        /// <summary>
        /// Every forwarded call goes to this field. The constructor sets it, and AttachInterfaces
        /// may replace it. While it is null, each public member throws InvalidActiveXStateException
        /// instead of forwarding.
        /// </summary>
        private OC_LINKLib._DOCLink ocx;
        
        /// <summary>
        /// Created in CreateSink with this wrapper as its argument, and kept in a field next to the
        /// cookie so the sink object stays referenced while it is connected.
        /// </summary>
        private AxOCLinkEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Set by CreateSink and disconnected by DetachSink. It stays null if building the
        /// connection point threw, because that exception is swallowed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Hands the class id to AxHost, then registers AboutBox as the about-box delegate before
        /// assigning ocx. With CreateHandle doing nothing, this constructor is the only place in
        /// the shown code that makes ocx usable.
        /// </summary>
        public AxOCLink() : 
                base("6344a096-2ea9-45f1-8329-76e1f8b1c8ac")
        {
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
            // No COM here: the stand-in is the control.
            ocx = new OC_LINKLib.OCLinkStandIn(this);
        }

        // AxHost would create the COM control here; the control has nothing to show.
        protected override void CreateHandle()
        {
        }

        // Mono's AxHost.ProcessMnemonic throws for every key a form offers its controls; the stand-in has no mnemonics.
        protected override bool ProcessMnemonic(char charCode)
        {
            return false;
        }
        
        /// <summary>
        /// Read and written straight through to ocx. Hidden keeps the designer from writing the
        /// value into generated code, so it has to be set at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(1)]
        public virtual short Owner
        {
            get
            {
                // This guard opens every member of the class. The exception names the member and
                // whether it was a property get, a property set or a method call, so a failure
                // report shows which kind of access found ocx empty.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Owner", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Owner;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Owner", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Owner = value;
            }
        }
        
        /// <summary>
        /// An int command value, passed both ways with no range check in this wrapper.
        /// </summary>
        [DispIdAttribute(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Command
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Command", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Command;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Command", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Command = value;
            }
        }
        
        /// <summary>
        /// Any string, null included, is handed to ocx unchecked, and the getter returns whatever
        /// ocx holds.
        /// </summary>
        [DispIdAttribute(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Params
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Params", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Params;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Params", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Params = value;
            }
        }
        
        /// <summary>
        /// Forwarded like Params. This wrapper does not test the path or touch the file system.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(4)]
        public virtual string LinkedAppPath
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LinkedAppPath", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LinkedAppPath;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LinkedAppPath", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LinkedAppPath = value;
            }
        }
        
        /// <summary>
        /// The version group uses DispIds 256 to 267, apart from the 1 to 4 of the link settings.
        /// None of these setters validate, so VerMajor accepts any short from -32768 to 32767.
        /// </summary>
        [DispIdAttribute(256)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerMajor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerMajor;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerMajor = value;
            }
        }
        
        [DispIdAttribute(257)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerMinor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerMinor;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerMinor = value;
            }
        }
        
        /// <summary>
        /// Same short pass-through as VerMajor and VerMinor.
        /// </summary>
        [DispIdAttribute(258)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerUpdate
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerUpdate;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerUpdate = value;
            }
        }
        
        /// <summary>
        /// Last of the four short version parts.
        /// </summary>
        [DispIdAttribute(259)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short VerBuild
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerBuild;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerBuild = value;
            }
        }
        
        /// <summary>
        /// The version text properties are plain strings with setters too, so callers can overwrite
        /// what ocx reports.
        /// </summary>
        [DispIdAttribute(260)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerTextFull
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerTextFull;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerTextFull = value;
            }
        }
        
        [DispIdAttribute(261)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerTextShort
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerTextShort;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerTextShort = value;
            }
        }
        
        /// <summary>
        /// Kept as a string, so no date parsing or formatting happens here.
        /// </summary>
        [DispIdAttribute(262)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerBuildDate
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerBuildDate;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerBuildDate = value;
            }
        }
        
        [DispIdAttribute(263)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerName;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerName = value;
            }
        }
        
        [DispIdAttribute(264)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerDescription
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerDescription;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerDescription = value;
            }
        }
        
        [DispIdAttribute(265)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string VerLocation
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerLocation;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerLocation = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(266)]
        public virtual string VerCLSID
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerCLSID;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerCLSID = value;
            }
        }
        
        /// <summary>
        /// An int, unlike the short version parts, and forwarded without combining or splitting
        /// anything in this wrapper.
        /// </summary>
        [DispIdAttribute(267)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int VerPacked
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VerPacked;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VerPacked = value;
            }
        }
        
        /// <summary>
        /// LinkedRequest and LinkedResponse carry plain EventArgs. The two VelneTec events use the
        /// argument classes and delegates declared after this class.
        /// </summary>
        public event System.EventHandler LinkedRequest;
        
        public event System.EventHandler LinkedResponse;
        
        public event _DOCLinkEvents_VelneTecErrorEventHandler VelneTecError;
        
        public event _DOCLinkEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
        
        /// <summary>
        /// Like every method below, it checks ocx and then returns the value ocx gives. This
        /// wrapper gives no meaning to the sbyte or short results.
        /// </summary>
        public virtual sbyte GetInitialized()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetInitialized", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            sbyte returnValue = this.ocx.GetInitialized();
            return returnValue;
        }
        
        public virtual sbyte GetLinkedActive()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetLinkedActive", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            sbyte returnValue = this.ocx.GetLinkedActive();
            return returnValue;
        }
        
        /// <summary>
        /// Returns the short from ocx unchanged. Any meaning of the number is defined by ocx, not
        /// here.
        /// </summary>
        public virtual short GetResponse()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetResponse", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.GetResponse();
            return returnValue;
        }
        
        public virtual short GetRequest()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetRequest", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.GetRequest();
            return returnValue;
        }
        
        public virtual short ShareResponse()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ShareResponse", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.ShareResponse();
            return returnValue;
        }
        
        /// <summary>
        /// lWaitResponse goes to ocx exactly as given; the wrapper applies no default and no bound.
        /// </summary>
        public virtual short ShareRequest(int lWaitResponse)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ShareRequest", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.ShareRequest(lWaitResponse);
            return returnValue;
        }
        
        /// <summary>
        /// Forwards with no arguments, so whatever Command, Params and LinkedAppPath hold on ocx at
        /// that moment is what ocx sees.
        /// </summary>
        public virtual short Execute()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.Execute();
            return returnValue;
        }
        
        /// <summary>
        /// Initialize and Terminate only forward. The wrapper keeps no flag of its own, and
        /// GetInitialized asks ocx.
        /// </summary>
        public virtual short Initialize()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.Initialize();
            return returnValue;
        }
        
        public virtual short Terminate()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Terminate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            short returnValue = this.ocx.Terminate();
            return returnValue;
        }
        
        /// <summary>
        /// Also reached through the about-box delegate set in the constructor. With ocx null it
        /// throws like the other methods.
        /// </summary>
        public virtual void AboutBox()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        /// <summary>
        /// Builds the multicaster first, because the cookie needs it as the sink for the
        /// _DOCLinkEvents interface on ocx. If either step throws, the catch leaves the event
        /// fields as far as they got, and no event will be raised through this route.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxOCLinkEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(OC_LINKLib._DOCLinkEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null. The NullReferenceException from Disconnect is then
        /// caught here too, so detaching never throws.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// If GetOcx or the cast throws, the catch keeps the earlier value of ocx. If GetOcx
        /// returns null, the cast succeeds and ocx becomes null, so every member throws from then
        /// on.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((OC_LINKLib._DOCLink)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can raise the event. With no handlers attached,
        /// the call does nothing. Sender and arguments are passed on as received.
        /// </summary>
        internal void RaiseOnLinkedRequest(object sender, System.EventArgs e)
        {
            if ((this.LinkedRequest != null))
            {
                this.LinkedRequest(sender, e);
            }
        }
        
        /// <summary>
        /// Same forwarding as RaiseOnLinkedRequest, with a plain EventArgs.
        /// </summary>
        internal void RaiseOnLinkedResponse(object sender, System.EventArgs e)
        {
            if ((this.LinkedResponse != null))
            {
                this.LinkedResponse(sender, e);
            }
        }
        
        /// <summary>
        /// Passes the error argument object through as is, so handlers see the same instance the
        /// caller built.
        /// </summary>
        internal void RaiseOnVelneTecError(object sender, _DOCLinkEvents_VelneTecErrorEvent e)
        {
            if ((this.VelneTecError != null))
            {
                this.VelneTecError(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for diagnostics, which carry no level field.
        /// </summary>
        internal void RaiseOnVelneTecDiagnostic(object sender, _DOCLinkEvents_VelneTecDiagnosticEvent e)
        {
            if ((this.VelneTecDiagnostic != null))
            {
                this.VelneTecDiagnostic(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Holds one error report as four public mutable fields. Handlers that share an instance see
    /// each other's changes.
    /// </summary>
    public class _DOCLinkEvents_VelneTecErrorEvent
    {
        
        public string module;
        
        public string method;
        
        public short level;
        
        public string message;
        
        /// <summary>
        /// Copies the arguments into the fields of the same name in order, with no null checks. A
        /// null module or message stays null.
        /// </summary>
        public _DOCLinkEvents_VelneTecErrorEvent(string module, string method, short level, string message)
        {
            this.module = module;
            this.method = method;
            this.level = level;
            this.message = message;
        }
    }
    
    /// <summary>
    /// The signature required of VelneTecError handlers. The argument is a plain class, not an
    /// EventArgs subclass.
    /// </summary>
    public delegate void _DOCLinkEvents_VelneTecErrorEventHandler(object sender, _DOCLinkEvents_VelneTecErrorEvent e);
    
    /// <summary>
    /// Like the error class, but without a level field.
    /// </summary>
    public class _DOCLinkEvents_VelneTecDiagnosticEvent
    {
        
        public string module;
        
        public string method;
        
        public string message;
        
        /// <summary>
        /// Stores module, method and message as given.
        /// </summary>
        public _DOCLinkEvents_VelneTecDiagnosticEvent(string module, string method, string message)
        {
            this.module = module;
            this.method = method;
            this.message = message;
        }
    }
    
    /// <summary>
    /// The handler signature for VelneTecDiagnostic, matching RaiseOnVelneTecDiagnostic.
    /// </summary>
    public delegate void _DOCLinkEvents_VelneTecDiagnosticEventHandler(object sender, _DOCLinkEvents_VelneTecDiagnosticEvent e);
}
