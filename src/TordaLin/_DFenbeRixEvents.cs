/*
 * Declares the dispatch-only event interface through which a COM object raises its notifications,
 * plus one delegate per event with the same parameters. The COM source calls these methods by
 * DispId through IDispatch::Invoke, and a handler of the matching delegate type takes exactly the
 * arguments that call delivers. The interface and the delegates must change together, or a
 * handler's signature stops fitting the incoming call.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TordaLin
{
    /// <summary>
    /// The GUID must equal the source interface id in the COM type library, because
    /// connection-point advise finds the sink by this id; changing it stops every event here from
    /// arriving. Since the interface is IDispatch-only, calls are matched by DispId, not by method
    /// order, so members may be reordered but their DispIds may not change.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("CEFB62A0-87CF-4104-A9B6-3C86330FE0DA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _DFenbeRixEvents
    {
        /// <summary>
        /// PreserveSig keeps the signature as written with no HRESULT conversion, and InternalCall
        /// leaves the body to the runtime's COM interop; every member below carries the same pair.
        /// BStr marshaling turns the incoming COM string into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void FileChange([MarshalAs(UnmanagedType.BStr)] string lpFilename);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void StateChange(short sState);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void DepoRunState(short sState);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void PlaybackComplete();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        void LineChange(int pLine);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        void DepoRunTime(double dTime);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        void DesignationTime(double dTime);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        void ElapsedTimes(double dDepoRun, double dDesignation);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        void DesignationChange(int lId, int lOrder);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        void LinkChange([MarshalAs(UnmanagedType.BStr)] string lpszBarcode, int lId, int lFlags);

        /// <summary>
        /// x and y are ints aliased to the stdole pixel coordinate types, which keeps the type
        /// library's meaning while marshaling as 32-bit integers. Short parameters such as sButton
        /// are 16-bit to match the source's two-byte arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        void MouseDblClick(short sButton, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        void PositionChange(double dPosition);

        /// <summary>
        /// DispIds jump from 12 to 128 here; only the number matters for dispatch, so these two
        /// must keep 128 and 129 even if events are added in between.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(128)]
        void VelneTecError([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(129)]
        void VelneTecDiagnostic([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);

        /// <summary>
        /// The negative DispIds are the standard OLE stock event ids: -605 MouseDown, -606
        /// MouseMove, -607 MouseUp and -601 DblClick. By that convention Button holds the mouse
        /// button mask and Shift the state of the Shift, Ctrl and Alt keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-605)]
        void MouseDown(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-606)]
        void MouseMove(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-607)]
        void MouseUp(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        /// <summary>
        /// DblClick carries no coordinates, unlike MouseDblClick with DispId 11; the two are
        /// separate events dispatched independently.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        void DblClick();
    }
}

namespace TordaLin
{
    /// <summary>
    /// ComVisible(false) keeps these delegates out of any type library exported to COM, so only
    /// managed code uses them. Each copies the parameter list and marshaling attributes of the
    /// interface method whose name it embeds.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_FileChangeEventHandler([MarshalAs(UnmanagedType.BStr)] string lpFilename);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_StateChangeEventHandler(short sState);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_DepoRunStateEventHandler(short sState);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_PlaybackCompleteEventHandler();

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_LineChangeEventHandler(int pLine);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_DepoRunTimeEventHandler(double dTime);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_DesignationTimeEventHandler(double dTime);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_ElapsedTimesEventHandler(double dDepoRun, double dDesignation);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_DesignationChangeEventHandler(int lId, int lOrder);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_LinkChangeEventHandler([MarshalAs(UnmanagedType.BStr)] string lpszBarcode, int lId, int lFlags);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_MouseDblClickEventHandler(short sButton, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_PositionChangeEventHandler(double dPosition);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_VelneTecErrorEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_VelneTecDiagnosticEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_MouseDownEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_MouseMoveEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_MouseUpEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    /// <summary>
    /// Last of the eighteen delegates, one per interface member; a new event needs both an
    /// interface method with its own DispId and a delegate here.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFenbeRixEvents_DblClickEventHandler();
}
