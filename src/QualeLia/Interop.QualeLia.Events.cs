/*
 * Declares a COM component's outgoing events and the managed types for handling them. These are
 * the IDispatch event interface _DOCImageEvents with ten methods, one delegate type per event, the
 * event interface _DOCImageEvents_Event, and OCImage, which joins _DOCImage with those events.
 * Handlers added through _DOCImageEvents_Event reach _DOCImageEvents_EventProvider by way of the
 * ComEventInterface attribute. Its explicit event accessors pass each handler on to its add_ or
 * remove_ method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QualeLia
{
    /// <summary>
    /// Ten calls keyed by DispId. Values 1 to 8 cover the callout, pane, text box and rotator
    /// calls, and 128 and 129 cover the error and diagnostic reports.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("90EC4A97-7145-49D7-813D-69AF1D8A6328")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DOCImageEvents
    {
        /// <summary>
        /// ComAliasName records that the type library declares the handle as stdole.OLE_HANDLE. On
        /// the managed side it arrives as a plain 32-bit int, not an IntPtr.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void CreateCallout([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void DestroyCallout([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
        
        /// <summary>
        /// Six calls from here through RotatorStateChange identify a pane by a short named sPane.
        /// This code passes the value on without a range.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void SelectPane(short sPane);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        void OpenTextBox(short sPane);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void CloseTextBox(short sPane);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        void StartTextEdit(short sPane);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        void StopTextEdit(short sPane);
        
        /// <summary>
        /// The only call with a double. sState and dValue arrive as the component sends them, and
        /// this code sets no range for either.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void RotatorStateChange(short sPane, short sState, double dValue);
        
        /// <summary>
        /// Unlike the OC_PREFERLib declaration, these parameters carry no InAttribute. By-value
        /// parameters are in-only by default, so marshaling is the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(128)]
        void VelneTecError([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(129)]
        void VelneTecDiagnostic([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);
    }
    
    /// <summary>
    /// Hidden from COM, for managed subscribers only. Each delegate's parameters must equal those
    /// of its _DOCImageEvents method.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOCImageEvents_CloseTextBoxEventHandler(short sPane);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_CreateCalloutEventHandler([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_DestroyCalloutEventHandler([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_VelneTecDiagnosticEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_VelneTecErrorEventHandler([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_OpenTextBoxEventHandler(short sPane);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_RotatorStateChangeEventHandler(short sPane, short sState, double dValue);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_SelectPaneEventHandler(short sPane);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_StartTextEditEventHandler(short sPane);
    
    [ComVisible(false)]
    public delegate void _DOCImageEvents_StopTextEditEventHandler(short sPane);

    /// <summary>
    /// Links this event interface to the source interface _DOCImageEvents and to the provider type.
    /// The runtime uses the provider when a handler is added on a COM object through this
    /// interface.
    /// </summary>
    [ComEventInterface(typeof(_DOCImageEvents), typeof(_DOCImageEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DOCImageEvents_Event
    {
        event _DOCImageEvents_CreateCalloutEventHandler CreateCallout;
        event _DOCImageEvents_DestroyCalloutEventHandler DestroyCallout;
        event _DOCImageEvents_SelectPaneEventHandler SelectPane;
        event _DOCImageEvents_OpenTextBoxEventHandler OpenTextBox;
        event _DOCImageEvents_CloseTextBoxEventHandler CloseTextBox;
        event _DOCImageEvents_StartTextEditEventHandler StartTextEdit;
        event _DOCImageEvents_StopTextEditEventHandler StopTextEdit;
        event _DOCImageEvents_RotatorStateChangeEventHandler RotatorStateChange;
        event _DOCImageEvents_VelneTecErrorEventHandler VelneTecError;
        event _DOCImageEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }

    /// <summary>
    /// CoClass lets new OCImage() create an OCImageClass. The interface adds no members of its own,
    /// only combining _DOCImage with the events.
    /// </summary>
    [ComImport, Guid("2FC74C43-9906-46AC-B36E-02DC56034F97"), CoClass(typeof(OCImageClass))]
    public interface OCImage : _DOCImage, _DOCImageEvents_Event
    {
    }

    // The provider's add_/remove_ methods serve the event interface.
    internal sealed partial class _DOCImageEvents_EventProvider
    {
        /// <summary>
        /// Explicit accessor: += hands the handler to add_CreateCallout and -= to
        /// remove_CreateCallout. The nine lines below follow the same pattern for their events.
        /// </summary>
        event _DOCImageEvents_CreateCalloutEventHandler _DOCImageEvents_Event.CreateCallout { add { add_CreateCallout(value); } remove { remove_CreateCallout(value); } }
        event _DOCImageEvents_DestroyCalloutEventHandler _DOCImageEvents_Event.DestroyCallout { add { add_DestroyCallout(value); } remove { remove_DestroyCallout(value); } }
        event _DOCImageEvents_SelectPaneEventHandler _DOCImageEvents_Event.SelectPane { add { add_SelectPane(value); } remove { remove_SelectPane(value); } }
        event _DOCImageEvents_OpenTextBoxEventHandler _DOCImageEvents_Event.OpenTextBox { add { add_OpenTextBox(value); } remove { remove_OpenTextBox(value); } }
        event _DOCImageEvents_CloseTextBoxEventHandler _DOCImageEvents_Event.CloseTextBox { add { add_CloseTextBox(value); } remove { remove_CloseTextBox(value); } }
        event _DOCImageEvents_StartTextEditEventHandler _DOCImageEvents_Event.StartTextEdit { add { add_StartTextEdit(value); } remove { remove_StartTextEdit(value); } }
        event _DOCImageEvents_StopTextEditEventHandler _DOCImageEvents_Event.StopTextEdit { add { add_StopTextEdit(value); } remove { remove_StopTextEdit(value); } }
        event _DOCImageEvents_RotatorStateChangeEventHandler _DOCImageEvents_Event.RotatorStateChange { add { add_RotatorStateChange(value); } remove { remove_RotatorStateChange(value); } }
        event _DOCImageEvents_VelneTecErrorEventHandler _DOCImageEvents_Event.VelneTecError { add { add_VelneTecError(value); } remove { remove_VelneTecError(value); } }
        event _DOCImageEvents_VelneTecDiagnosticEventHandler _DOCImageEvents_Event.VelneTecDiagnostic { add { add_VelneTecDiagnostic(value); } remove { remove_VelneTecDiagnostic(value); } }
    }
}
