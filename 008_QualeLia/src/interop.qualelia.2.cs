using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QualeLia
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("90EC4A97-7145-49D7-813D-69AF1D8A6328")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DOCImageEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void CreateCallout([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void DestroyCallout([ComAliasName("stdole.OLE_HANDLE")] int hCallout);
        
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
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void RotatorStateChange(short sPane, short sState, double dValue);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(128)]
        void VelneTecError([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, short Level, [MarshalAs(UnmanagedType.BStr)] string Message);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(129)]
        void VelneTecDiagnostic([MarshalAs(UnmanagedType.BStr)] string Module, [MarshalAs(UnmanagedType.BStr)] string Method, [MarshalAs(UnmanagedType.BStr)] string Message);
    }
    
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
}
