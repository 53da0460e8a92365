/*
 * Declares the managed view of a COM component: an IDispatch interface with two methods and many
 * properties, a creatable class implementing it, an outgoing event interface with three events,
 * and one delegate type per event. Managed calls go through OCPrefer or OCPreferClass and reach
 * the component by DISPID. Calls from the component arrive on a _DOCPreferEvents implementation
 * such as _DOCPreferEvents_SinkHelper, which hands each one to a stored delegate. Handlers are
 * added through _DOCPreferEvents_Event, whose ComEventInterface attribute names
 * _DOCPreferEvents_EventProvider as the subscribing type. Warning CS1591 (public member without
 * XML documentation) stays off until the restore at the end.
 */
#pragma warning disable 1591

namespace OC_PREFERLib
{
    /// <summary>
    /// Receives the component's outgoing calls and forwards each one to the matching public
    /// delegate field. FHidden keeps it out of type library browsers, and ClassInterfaceType.None
    /// means COM sees only _DOCPreferEvents, not a generated class interface. The three fields are
    /// independent: a sink with only m_VelneTecErrorDelegate set silently ignores AxVersion and
    /// VelneTecDiagnostic calls.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DOCPreferEvents_SinkHelper : _DOCPreferEvents
    {
        
        /// <summary>
        /// Target for AxVersion calls; while it is null those calls do nothing. The field is
        /// public, so code outside the class assigns it directly rather than through an event.
        /// </summary>
        public _DOCPreferEvents_AxVersionEventHandler m_AxVersionDelegate;
        
        /// <summary>
        /// Target for VelneTecError calls; while null, an error reported by the component reaches
        /// no managed code and raises no exception.
        /// </summary>
        public _DOCPreferEvents_VelneTecErrorEventHandler m_VelneTecErrorDelegate;
        
        /// <summary>
        /// Target for VelneTecDiagnostic calls, with the same null rule as the other two fields.
        /// </summary>
        public _DOCPreferEvents_VelneTecDiagnosticEventHandler m_VelneTecDiagnosticDelegate;
        
        /// <summary>
        /// An int that the class sets to 0 and otherwise leaves to the code that connects the sink.
        /// In COM connection points, such a value is the cookie returned by Advise and passed back
        /// to Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Passes all eleven arguments (seven BSTR strings and four shorts) to m_AxVersionDelegate
        /// unchanged and in declared order. The strings arrive already marshaled to .NET strings.
        /// Swapping two shorts, such as VerMajor and VerMinor, would still compile but would report
        /// 3.1 for a component at 1.3.
        /// </summary>
        public void AxVersion([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.InAttribute()] short VerMajor, [System.Runtime.InteropServices.InAttribute()] short VerMinor, [System.Runtime.InteropServices.InAttribute()] short verQEF, [System.Runtime.InteropServices.InAttribute()] short VerBuild, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszShortVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszLongVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszDescription, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszBuildDate, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszClsId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPath)
        {
            // With no delegate set, the method returns at once without an exception, so the
            // component's call completes normally.
            if ((this.m_AxVersionDelegate != null))
            {
                // If several handlers were combined into this delegate, they run in turn. An
                // exception in one skips the rest and propagates out of this method.
                this.m_AxVersionDelegate(bszName, VerMajor, VerMinor, verQEF, VerBuild, bszShortVer, bszLongVer, bszDescription, bszBuildDate, bszClsId, bszPath);
            }
        }
        
        /// <summary>
        /// Forwards module, method, level and message as received. Level is a short with no range
        /// check here, so any value from -32768 to 32767 reaches the handler.
        /// </summary>
        public void VelneTecError([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] short Level, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message)
        {
            if ((this.m_VelneTecErrorDelegate != null))
            {
                this.m_VelneTecErrorDelegate(Module, Method, Level, Message);
            }
        }
        
        /// <summary>
        /// Same forwarding pattern as VelneTecError but without a level: three strings, passed on
        /// in order.
        /// </summary>
        public void VelneTecDiagnostic([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message)
        {
            if ((this.m_VelneTecDiagnosticDelegate != null))
            {
                this.m_VelneTecDiagnosticDelegate(Module, Method, Message);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks. A new sink has cookie 0 and every
        /// delegate null, so it ignores every call until a delegate field is assigned.
        /// </summary>
        internal _DOCPreferEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_AxVersionDelegate = null;
            this.m_VelneTecErrorDelegate = null;
            this.m_VelneTecDiagnosticDelegate = null;
        }
    }
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("362E3029-C5DA-4A76-A5F7-4ACE6EE799F8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute(typeof(_DOCPreferEvents))]
    public partial class OCPreferClass : _DOCPrefer, OCPrefer, _DOCPreferEvents_Event
    {
        
        /// <summary>
        /// The runtime supplies the body and sends the call to the COM object. DISPID 32 matches
        /// _DOCPrefer.Execute, and both must keep that value. The short result is handed back as
        /// the component returns it; this code gives it no meaning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        public virtual extern short Execute();
        
        /// <summary>
        /// DISPID 33, matching the interface. The folder string is marshaled as a BSTR, and a null
        /// reference is passed as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual extern void EnumAxVersions([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszAppFolder);
        /// <summary>
        /// Properties with DISPIDs 1 to 5. Each get or set is a separate call into the component,
        /// so reading Filename twice asks the component twice; nothing is cached on the managed
        /// side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)] public virtual extern string Filename { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(2)] public virtual extern short GroupMask { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(3)] public virtual extern string CaseName { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(4)] public virtual extern string CaseFolder { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(5)] public virtual extern string ComputerName { get; set; }
        /// <summary>
        /// Version properties occupy 0x100 to 0x10b (256 to 267), apart from the properties at 1–5
        /// and the methods at 32 and 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x100)] public virtual extern short VerMajor { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x101)] public virtual extern short VerMinor { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x102)] public virtual extern short VerUpdate { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x103)] public virtual extern short VerBuild { get; set; }
        /// <summary>
        /// 260 is written in decimal but equals 0x104 (256 + 4). It therefore sits between VerBuild
        /// at 0x103 and VerTextShort at 0x105, leaving no gap in the sequence.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(260)] public virtual extern string VerTextFull { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x105)] public virtual extern string VerTextShort { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x106)] public virtual extern string VerBuildDate { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x107)] public virtual extern string VerName { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x108)] public virtual extern string VerDescription { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x109)] public virtual extern string VerLocation { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x10a)] public virtual extern string VerCLSID { get; set; }
        /// <summary>
        /// The only version property typed int; the other numeric version properties are short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x10b)] public virtual extern int VerPacked { get; set; }
        /// <summary>
        /// Extern events: the runtime implements subscribing and unsubscribing through the event
        /// interface's provider, so this class holds no handler fields.
        /// </summary>
        public virtual extern event _DOCPreferEvents_AxVersionEventHandler AxVersion;
        public virtual extern event _DOCPreferEvents_VelneTecErrorEventHandler VelneTecError;
        public virtual extern event _DOCPreferEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }
    
    /// <summary>
    /// Dispatch-only interface. Each member is invoked through IDispatch by its DispId, so the
    /// numbers have to match the component's type library; member order and names do not. FHidden
    /// hides it in browsers, and OCPrefer, which carries the same GUID, is the name code normally
    /// uses.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("A198DE7C-82FA-4601-83A2-834E62D6AC9F")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface _DOCPrefer
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        short Execute();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        void EnumAxVersions([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszAppFolder);
        [System.Runtime.InteropServices.DispIdAttribute(1)] string Filename { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(2)] short GroupMask { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(3)] string CaseName { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(4)] string CaseFolder { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(5)] string ComputerName { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x100)] short VerMajor { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x101)] short VerMinor { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x102)] short VerUpdate { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x103)] short VerBuild { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(260)] string VerTextFull { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x105)] string VerTextShort { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x106)] string VerBuildDate { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x107)] string VerName { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x108)] string VerDescription { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x109)] string VerLocation { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x10a)] string VerCLSID { get; set; }
        [System.Runtime.InteropServices.DispIdAttribute(0x10b)] int VerPacked { get; set; }
    }
    
    /// <summary>
    /// Outgoing interface that the component calls on a sink, implemented here by
    /// _DOCPreferEvents_SinkHelper. Calls are identified by DispIds 1, 128 and 129, so any sink has
    /// to keep those numbers.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("4537BFEC-A8CE-499E-B1A6-64690637AD3C")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface _DOCPreferEvents
    {
        /// <summary>
        /// Carries one component's identity and version as four short version parts plus seven
        /// strings. _DOCPreferEvents_SinkHelper.AxVersion and the AxVersion delegate must list them
        /// in this same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void AxVersion([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.InAttribute()] short VerMajor, [System.Runtime.InteropServices.InAttribute()] short VerMinor, [System.Runtime.InteropServices.InAttribute()] short verQEF, [System.Runtime.InteropServices.InAttribute()] short VerBuild, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszShortVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszLongVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszDescription, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszBuildDate, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszClsId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPath);
        
        /// <summary>
        /// DispIds 128 and 129, with the same parameter lists, are also used for the error and
        /// diagnostic events on QualeLia's _DOCImageEvents. A handler method with one signature
        /// therefore fits both libraries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(128)]
        void VelneTecError([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] short Level, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(129)]
        void VelneTecDiagnostic([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
    }
    
    /// <summary>
    /// Hidden from COM, these delegates exist only for managed subscribers. Each parameter list
    /// must match its _DOCPreferEvents method exactly, because the sink passes arguments straight
    /// through.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DOCPreferEvents_AxVersionEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.InAttribute()] short VerMajor, [System.Runtime.InteropServices.InAttribute()] short VerMinor, [System.Runtime.InteropServices.InAttribute()] short verQEF, [System.Runtime.InteropServices.InAttribute()] short VerBuild, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszShortVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszLongVer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszDescription, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszBuildDate, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszClsId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPath);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DOCPreferEvents_VelneTecDiagnosticEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DOCPreferEvents_VelneTecErrorEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.InAttribute()] short Level, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
}
namespace OC_PREFERLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComEventInterface ties this managed event interface to the source interface _DOCPreferEvents
    /// and to the provider type. When a handler is added on a COM object through this interface,
    /// the runtime creates the provider and calls its add accessor.
    /// </summary>
    [ComEventInterface(typeof(_DOCPreferEvents), typeof(_DOCPreferEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DOCPreferEvents_Event
    {
        event _DOCPreferEvents_AxVersionEventHandler AxVersion;
        event _DOCPreferEvents_VelneTecErrorEventHandler VelneTecError;
        event _DOCPreferEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }

    /// <summary>
    /// Has the same GUID as _DOCPrefer, so casting a COM object to OCPrefer asks for that
    /// interface. CoClass lets new OCPrefer() create an OCPreferClass, using the CLSID on that
    /// class. The interface adds no members; it only joins the methods and properties with the
    /// events.
    /// </summary>
    [ComImport, Guid("A198DE7C-82FA-4601-83A2-834E62D6AC9F"), CoClass(typeof(OCPreferClass))]
    public interface OCPrefer : _DOCPrefer, _DOCPreferEvents_Event
    {
    }

    // The provider's add_/remove_ methods serve the event interface.
    internal sealed partial class _DOCPreferEvents_EventProvider
    {
        /// <summary>
        /// Explicit accessor, reachable only through a _DOCPreferEvents_Event reference. += passes
        /// the handler to add_AxVersion and -= passes it to remove_AxVersion.
        /// </summary>
        event _DOCPreferEvents_AxVersionEventHandler _DOCPreferEvents_Event.AxVersion { add { add_AxVersion(value); } remove { remove_AxVersion(value); } }
        /// <summary>
        /// Same forwarding for VelneTecError, to add_VelneTecError and remove_VelneTecError.
        /// </summary>
        event _DOCPreferEvents_VelneTecErrorEventHandler _DOCPreferEvents_Event.VelneTecError { add { add_VelneTecError(value); } remove { remove_VelneTecError(value); } }
        /// <summary>
        /// Same forwarding for VelneTecDiagnostic, to add_VelneTecDiagnostic and
        /// remove_VelneTecDiagnostic.
        /// </summary>
        event _DOCPreferEvents_VelneTecDiagnosticEventHandler _DOCPreferEvents_Event.VelneTecDiagnostic { add { add_VelneTecDiagnostic(value); } remove { remove_VelneTecDiagnostic(value); } }
    }
}
#pragma warning restore 1591
