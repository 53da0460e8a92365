using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OC_LINKLib
{
    // Summary:
    //     Provides helper methods for binary compatible COM event sinking.
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DOCLinkEvents_SinkHelper : _DOCLinkEvents
    {
        public _DOCLinkEvents_LinkedRequestEventHandler m_LinkedRequestDelegate;
        public _DOCLinkEvents_LinkedResponseEventHandler m_LinkedResponseDelegate;
        public _DOCLinkEvents_VelneTecErrorEventHandler m_VelneTecErrorDelegate;
        public _DOCLinkEvents_VelneTecDiagnosticEventHandler m_VelneTecDiagnosticDelegate;
        public int m_dwCookie;

        public void LinkedRequest()
        {
            if (m_LinkedRequestDelegate != null)
            {
                m_LinkedRequestDelegate();
                return;
            }
        }

        public void LinkedResponse()
        {
            if (m_LinkedResponseDelegate != null)
            {
                m_LinkedResponseDelegate();
                return;
            }
        }

        public void VelneTecError(string module, string method, short level, string message)
        {
            if (m_VelneTecErrorDelegate != null)
            {
                m_VelneTecErrorDelegate(module, method, level, message);
                return;
            }
        }

        public void VelneTecDiagnostic(string module, string method, string message)
        {
            if (m_VelneTecDiagnosticDelegate != null)
            {
                m_VelneTecDiagnosticDelegate(module, method, message);
                return;
            }
        }

        internal _DOCLinkEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_LinkedRequestDelegate = null;
            m_LinkedResponseDelegate = null;
            m_VelneTecErrorDelegate = null;
            m_VelneTecDiagnosticDelegate = null;
        }
    }

    // Summary:
    //     Server Activation interface
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("6344A096-2EA9-45F1-8329-76E1F8B1C8AC")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("OC_LINKLib._DOCLinkEvents\0\0")]
    public class OCLinkClass : _DOCLink, OCLink, _DOCLinkEvents_Event
    {
        // Summary:
        //     Allow access to event Initiliazed attribute
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(33)]
        public virtual extern sbyte GetInitialized();

        //
        // Summary:
        //     Allow access to event LinkQuil events
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(34)]
        public virtual extern sbyte GetLinkedActive();

        //
        // Summary:
        //     Return a Long and Reset Request Flag
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(35)]
        public virtual extern short GetResponse();

        //
        // Summary:
        //     Return Request and Set Indent to 2 + Request
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(36)]
        public virtual extern short GetRequest();

        //
        // Summary:
        //     Post response message to Scilab (Long)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern short ShareResponse();

        //
        // Summary:
        //     Post Request Message To Scilab
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(38)]
        public virtual extern short ShareRequest(int lWaitResponse);

        //
        // Summary:
        //     Execute Message from Scilab (As a STLToken String)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(39)]
        public virtual extern short Execute();

        //
        // Summary:
        //     Init function to be called before adding link (At the begining)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(512)]
        public virtual extern short Initialize();

        //
        // Summary:
        //     Terminates LinkedClient (Execute at New)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(513)]
        public virtual extern short Terminate();

        //
        // Summary:
        //     The ccpAboutBox method prompts a dialog that display information about the control.
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
        [DispId(1)] public virtual extern short Owner { get; set; }
        [DispId(2)] public virtual extern int Command { get; set; }
        [DispId(3)] public virtual extern string Params { get; set; }
        [DispId(4)] public virtual extern string LinkedAppPath { get; set; }
        [DispId(256)] public virtual extern short VerMajor { get; set; }
        [DispId(257)] public virtual extern short VerMinor { get; set; }
        [DispId(258)] public virtual extern short VerUpdate { get; set; }
        [DispId(259)] public virtual extern short VerBuild { get; set; }
        [DispId(260)] public virtual extern string VerTextFull { get; set; }
        [DispId(261)] public virtual extern string VerTextShort { get; set; }
        [DispId(262)] public virtual extern string VerBuildDate { get; set; }
        [DispId(263)] public virtual extern string VerName { get; set; }
        [DispId(264)] public virtual extern string VerDescription { get; set; }
        [DispId(265)] public virtual extern string VerLocation { get; set; }
        [DispId(266)] public virtual extern string VerCLSID { get; set; }
        [DispId(267)] public virtual extern int VerPacked { get; set; }
        public virtual extern event _DOCLinkEvents_LinkedRequestEventHandler LinkedRequest;
        public virtual extern event _DOCLinkEvents_LinkedResponseEventHandler LinkedResponse;
        public virtual extern event _DOCLinkEvents_VelneTecErrorEventHandler VelneTecError;
        public virtual extern event _DOCLinkEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }

    // Summary:
    //     Primary dispatch interface for DOCLink
    [ComImport]
    [Guid("BF8C1449-5DEC-4996-94B2-BB0A74973425")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DOCLink
    {
        // Summary:
        //     Allow access to event Initiliazed attribute
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(33)]
        sbyte GetInitialized();

        //
        // Summary:
        //     Allow access to event LinkQuil events
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(34)]
        sbyte GetLinkedActive();

        //
        // Summary:
        //     Return a Long and Reset Request Flag
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(35)]
        short GetResponse();

        //
        // Summary:
        //     Return Request and Set Indent to 2 + Request
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(36)]
        short GetRequest();

        //
        // Summary:
        //     Post response message to Scilab (Long)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(37)]
        short ShareResponse();

        //
        // Summary:
        //     Post Request Message To Scilab
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(38)]
        short ShareRequest(int lWaitResponse);

        //
        // Summary:
        //     Execute Message from Scilab (As a STLToken String)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(39)]
        short Execute();

        //
        // Summary:
        //     Init function to be called before adding link (At the begining)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(512)]
        short Initialize();

        //
        // Summary:
        //     Terminates LinkedClient (Execute at New)
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(513)]
        short Terminate();

        //
        // Summary:
        //     The ccpAboutBox method prompts a dialog that display information about the control.
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
        [DispId(1)] short Owner { get; set; }
        [DispId(2)] int Command { get; set; }
        [DispId(3)] string Params { get; set; }
        [DispId(4)] string LinkedAppPath { get; set; }
        [DispId(256)] short VerMajor { get; set; }
        [DispId(257)] short VerMinor { get; set; }
        [DispId(258)] short VerUpdate { get; set; }
        [DispId(259)] short VerBuild { get; set; }
        [DispId(260)] string VerTextFull { get; set; }
        [DispId(261)] string VerTextShort { get; set; }
        [DispId(262)] string VerBuildDate { get; set; }
        [DispId(263)] string VerName { get; set; }
        [DispId(264)] string VerDescription { get; set; }
        [DispId(265)] string VerLocation { get; set; }
        [DispId(266)] string VerCLSID { get; set; }
        [DispId(267)] int VerPacked { get; set; }
    }

    // Summary:
    //     DOCLink event interface
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("9253F1AC-C539-4683-99A4-3046CB254E37")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DOCLinkEvents
    {
        // Summary:
        //     Scilab Post A Request
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void LinkedRequest();

        //
        // Summary:
        //     Scilab Post A Response
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void LinkedResponse();

        //
        // Summary:
        //     Error callback Module, Method, Level, Message
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(128)]
        void VelneTecError([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);

        //
        // Summary:
        //     Diagnostic callback Module, Method, Message
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(129)]
        void VelneTecDiagnostic([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);
    }

    //
    // Summary:
    //     Signature for special delegate used with helper class.
    [ComVisible(false)]
    public delegate void _DOCLinkEvents_LinkedRequestEventHandler();

    //
    // Summary:
    //     Signature for special delegate used with helper class.
    [ComVisible(false)]
    public delegate void _DOCLinkEvents_LinkedResponseEventHandler();

    //
    // Summary:
    //     Signature for special delegate used with helper class.
    [ComVisible(false)]
    public delegate void _DOCLinkEvents_VelneTecDiagnosticEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);

    //
    // Summary:
    //     Signature for special delegate used with helper class.
    [ComVisible(false)]
    public delegate void _DOCLinkEvents_VelneTecErrorEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);

    [ComEventInterface(typeof(_DOCLinkEvents), typeof(_DOCLinkEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DOCLinkEvents_Event
    {
        event _DOCLinkEvents_LinkedRequestEventHandler LinkedRequest;
        event _DOCLinkEvents_LinkedResponseEventHandler LinkedResponse;
        event _DOCLinkEvents_VelneTecErrorEventHandler VelneTecError;
        event _DOCLinkEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }

    [ComImport, Guid("BF8C1449-5DEC-4996-94B2-BB0A74973425"), CoClass(typeof(OCLinkClass))]
    public interface OCLink : _DOCLink, _DOCLinkEvents_Event
    {
    }
}
