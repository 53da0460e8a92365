/*
 * Declares the managed COM interop surface for a printer component, so .NET code can create it,
 * call its methods and properties, and receive its callbacks as ordinary events. Calls go
 * late-bound through the dispatch interface _DOCPrinter, keyed by DispIds. OCPrinterClass
 * implements that interface, and OCPrinter stands in as the type that `new` creates through
 * CoClass. Notifications flow the other way through the source interface _DOCPrinterEvents, which
 * the runtime maps onto the .NET events of _DOCPrinterEvents_Event. Adding or removing a handler
 * is handled by _DOCPrinterEvents_EventProvider, with the delegates below as handler types. No
 * member has a managed body, so the GUIDs, DispIds and marshaling attributes are the whole
 * contract with the COM object.
 */
namespace oc_printerLib {
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// ComImport makes this class a managed view of a COM class registered under the GUID below, so
  /// constructing it asks COM to create that object instead of running managed code.
  /// ClassInterfaceType.None stops the runtime from generating a class interface, which leaves the
  /// listed interfaces as the only way in. ComSourceInterfaces names _DOCPrinterEvents as the
  /// outgoing interface. Its string argument is a null-separated list ended by a double null, so an
  /// added source interface goes before the terminator.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.GuidAttribute("E153EEA4-B024-459F-A4A7-23A29E4EA4C3")]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(34)))]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComSourceInterfacesAttribute("oc_printerLib._DOCPrinterEvents\0\0")]
  public class OCPrinterClass : _DOCPrinter, OCPrinter, _DOCPrinterEvents_Event {
    
    /// <summary>
    /// DispId 33 must equal the DispId of IsReady on _DOCPrinter. Class and interface declare the
    /// same numbers, so a call through either reaches the same dispatch member. The sbyte comes
    /// back exactly as the component returns it, and nothing here turns it into a bool.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(33)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern sbyte IsReady();
    
    /// <summary>
    /// The managed string is marshaled as a BSTR for the length of the call, and a null string goes
    /// across as a null BSTR. The short result is the component's status, which the caller has to
    /// inspect.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(34)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short AddQueue([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszString);
    
    /// <summary>
    /// Takes no arguments. The returned short is passed through unchanged, so callers decide which
    /// values count as success.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(35)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short ClearQueue();
    
    /// <summary>
    /// Parameterless like ClearQueue; any job settings it relies on must already be set on the
    /// properties below before the call.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(36)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short Print();
    
    /// <summary>
    /// The short result is the only value returned directly. Any names the component reports come
    /// back through the event interface, not through this return value.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(37)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short EnumTemplates();
    
    /// <summary>
    /// Same parameterless, short-returning shape as EnumTemplates, with DispId 38 next in the run
    /// from 33.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(38)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short EnumPrinters();
    
    /// <summary>
    /// Arguments go positionally through IDispatch: the template name as a BSTR first, then a
    /// short. Swapping their order here would send the values to the wrong parameters.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(39)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short EnumFields([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short bDataFields);
    
    /// <summary>
    /// The BSTR returned by the component is copied into a managed string, and the interop
    /// marshaler then frees the native BSTR, so the caller owns only the managed copy.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(40)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string GetDefaultPrinter();
    
    /// <summary>
    /// The window handle is declared as a 32-bit int carrying the stdole OLE_HANDLE alias, so an
    /// IntPtr handle must be converted to int before the call. The sbyte result is returned
    /// unchanged.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(41)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern sbyte SetPrinterProperties([System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hWnd);
    
    /// <summary>
    /// The only method here that returns an int rather than a short or sbyte, so the count is not
    /// limited to the short range of 32767.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(42)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern int GetQueueCount();
    
    /// <summary>
    /// Takes an int id, a BSTR name and two shorts for visibility and font size. This is the same
    /// shape the FirstTextField and NextTextField events deliver, minus the text.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(43)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short SetTextFieldProps(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, short bVisible, short sFontSize);
    
    /// <summary>
    /// The template name and a short index together address one data field. Because the index is a
    /// short, it cannot exceed 32767.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(44)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern sbyte GetDataFieldEnabled([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex);
    
    /// <summary>
    /// Same addressing as GetDataFieldEnabled: a template BSTR plus a short index, with the answer
    /// returned as a raw sbyte.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(45)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern sbyte GetDataFieldVisible([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex);
    
    /// <summary>
    /// Writes the visibility that GetDataFieldVisible reads for the same template and index. The
    /// flag is passed as a short, not a bool.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(46)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short SetDataFieldVisible([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex, short bVisible);
    
    /// <summary>
    /// DispIds 512 and 513 sit apart from the 33–46 run. IDispatch only matches the exact number,
    /// so the gap itself has no effect on dispatch.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(512)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short Initialize();
    
    /// <summary>
    /// Paired with Initialize at the next DispId; like it, it takes no arguments and returns a
    /// short.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(513)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    public virtual extern short Terminate();
    /// <summary>
    /// Without a MarshalAs attribute, string properties use the default COM string marshaling,
    /// which is BSTR.
    /// </summary>
    public virtual extern string Printer { get; set; }
    /// <summary>
    /// Read and written through the dispatch interface like Printer; the getter returns a fresh
    /// managed copy of the component's string.
    /// </summary>
    public virtual extern string TemplateName { get; set; }
    /// <summary>
    /// Same string property shape as TemplateName.
    /// </summary>
    public virtual extern string JobName { get; set; }
    /// <summary>
    /// Holds a path-like string name for settings; its content is not validated by this
    /// declaration.
    /// </summary>
    public virtual extern string SettingsFile { get; set; }
    /// <summary>
    /// A string property marshaled like the others; the value is passed through to the component as
    /// given.
    /// </summary>
    public virtual extern string BarcodeFont { get; set; }
    /// <summary>
    /// Declared as a short, so values above 32767 cannot be expressed from managed code.
    /// </summary>
    public virtual extern short Copies { get; set; }
    /// <summary>
    /// A 32-bit int, so individual flags can be combined with bitwise operators before assignment.
    /// </summary>
    public virtual extern int PrintJobFlags { get; set; }
    /// <summary>
    /// The only unsigned member, a 32-bit uint, so values above int.MaxValue can be stored without
    /// going negative.
    /// </summary>
    public virtual extern uint CalloutFrameColor { get; set; }
    /// <summary>
    /// Extern events have no managed storage. Subscribing goes through the runtime to the provider
    /// named on _DOCPrinterEvents_Event, which maps each .NET event to the source method with the
    /// same name.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_StartJobEventHandler StartJob;
    /// <summary>
    /// Raised through the EndJob source method, which reports whether the job was aborted as a
    /// short flag.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_EndJobEventHandler EndJob;
    /// <summary>
    /// FirstPrinter and NextPrinter share a single-string signature but are separate events, so a
    /// handler on one does not receive the other.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_FirstPrinterEventHandler FirstPrinter;
    public virtual extern event _DOCPrinterEvents_NextPrinterEventHandler NextPrinter;
    /// <summary>
    /// Template events follow the same First/Next split as the printer events, each passing one
    /// BSTR name.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_FirstTemplateEventHandler FirstTemplate;
    public virtual extern event _DOCPrinterEvents_NextTemplateEventHandler NextTemplate;
    /// <summary>
    /// Data field events pass an id, name, data and a short visibility flag; the First and Next
    /// variants carry identical arguments.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_FirstDataFieldEventHandler FirstDataField;
    public virtual extern event _DOCPrinterEvents_NextDataFieldEventHandler NextDataField;
    /// <summary>
    /// Text field events add a short font size to the data-field shape, and carry text in place of
    /// data.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_FirstTextFieldEventHandler FirstTextField;
    public virtual extern event _DOCPrinterEvents_NextTextFieldEventHandler NextTextField;
    /// <summary>
    /// Carries module, method, a short level and a message, all strings except the level.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_VelneTecErrorEventHandler VelneTecError;
    /// <summary>
    /// Same as VelneTecError but without the level argument.
    /// </summary>
    public virtual extern event _DOCPrinterEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
  }
  
  /// <summary>
  /// InterfaceIsIDispatch means every call is made late-bound through IDispatch::Invoke with the
  /// member's DispId. The order of members here therefore does not affect dispatch, but each number
  /// does. OCPrinter reuses this GUID, so changing it here alone would separate the two.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4112)))]
  [System.Runtime.InteropServices.GuidAttribute("92B6C7C1-A528-4601-B667-7EC905A3A2B7")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  public interface _DOCPrinter {
    
    /// <summary>
    /// Each method mirrors the class member that has the same DispId and signature. Editing one
    /// side without the other leaves calls through the interface and through the class out of step.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(33)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    sbyte IsReady();
    
    [System.Runtime.InteropServices.DispIdAttribute(34)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short AddQueue([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszString);
    
    [System.Runtime.InteropServices.DispIdAttribute(35)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short ClearQueue();
    
    [System.Runtime.InteropServices.DispIdAttribute(36)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short Print();
    
    [System.Runtime.InteropServices.DispIdAttribute(37)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short EnumTemplates();
    
    [System.Runtime.InteropServices.DispIdAttribute(38)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short EnumPrinters();
    
    /// <summary>
    /// The second parameter is a short, not a bool, so callers pass numeric values.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(39)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short EnumFields([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short bDataFields);
    
    [System.Runtime.InteropServices.DispIdAttribute(40)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetDefaultPrinter();
    
    /// <summary>
    /// The handle alias and int width here must match the class declaration, since both describe
    /// one dispatch member.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(41)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    sbyte SetPrinterProperties([System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hWnd);
    
    [System.Runtime.InteropServices.DispIdAttribute(42)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    int GetQueueCount();
    
    [System.Runtime.InteropServices.DispIdAttribute(43)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short SetTextFieldProps(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, short bVisible, short sFontSize);
    
    [System.Runtime.InteropServices.DispIdAttribute(44)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    sbyte GetDataFieldEnabled([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex);
    
    [System.Runtime.InteropServices.DispIdAttribute(45)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    sbyte GetDataFieldVisible([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex);
    
    [System.Runtime.InteropServices.DispIdAttribute(46)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short SetDataFieldVisible([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate, short sIndex, short bVisible);
    
    /// <summary>
    /// Initialize and Terminate keep DispIds 512 and 513 here, just as on the class.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(512)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short Initialize();
    
    [System.Runtime.InteropServices.DispIdAttribute(513)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    short Terminate();
    /// <summary>
    /// The interface declares the same eight properties as the class, in the same order and with
    /// the same types.
    /// </summary>
    string Printer { get; set; }
    string TemplateName { get; set; }
    string JobName { get; set; }
    string SettingsFile { get; set; }
    string BarcodeFont { get; set; }
    short Copies { get; set; }
    int PrintJobFlags { get; set; }
    uint CalloutFrameColor { get; set; }
  }
  
  /// <summary>
  /// The outgoing interface the component calls on a sink. Managed code does not implement it
  /// directly but subscribes to the matching events in _DOCPrinterEvents_Event, and the runtime
  /// bridges the two. Its DispIds run 1–10 and then jump to 128 and 129.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.GuidAttribute("57CF1B89-B7ED-40BF-87B2-5F23C9A72491")]
  public interface _DOCPrinterEvents {
    
    /// <summary>
    /// Passes the printer name as a BSTR followed by three ints; the StartJob delegate repeats this
    /// parameter list exactly.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void StartJob([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter, int lPages, int lImages, int lpTemplate);
    
    /// <summary>
    /// The abort indicator arrives as a short rather than a bool.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void EndJob(short bAborted);
    
    /// <summary>
    /// FirstPrinter and NextPrinter each pass a single printer name, as DispIds 3 and 4.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(3)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void FirstPrinter([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter);
    
    [System.Runtime.InteropServices.DispIdAttribute(4)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void NextPrinter([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter);
    
    /// <summary>
    /// The template pair uses DispIds 5 and 6 and passes one template name each.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(5)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void FirstTemplate([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate);
    
    [System.Runtime.InteropServices.DispIdAttribute(6)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void NextTemplate([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate);
    
    /// <summary>
    /// The id is an int and the visibility a short, with name and data as separate BSTRs.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(7)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void FirstDataField(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszData, short bVisible);
    
    [System.Runtime.InteropServices.DispIdAttribute(8)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void NextDataField(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszData, short bVisible);
    
    /// <summary>
    /// Adds a font size after visibility; the field order here must match the text-field delegates.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(9)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void FirstTextField(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszText, short bVisible, short sFontSize);
    
    [System.Runtime.InteropServices.DispIdAttribute(10)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void NextTextField(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszText, short bVisible, short sFontSize);
    
    /// <summary>
    /// DispId 128 begins a second group after the field events; the short Level is the only
    /// non-string argument.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(128)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void VelneTecError([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, short Level, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
    
    /// <summary>
    /// DispId 129 carries three strings and no level.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(129)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
    [System.Runtime.InteropServices.PreserveSigAttribute()]
    void VelneTecDiagnostic([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
  }
  
  /// <summary>
  /// ComVisible(false) keeps these delegates out of COM exports, since they exist only as managed
  /// handler types. Each parameter list mirrors its source method one for one, including the BSTR
  /// marshaling.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_StartJobEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter, int lPages, int lImages, int lpTemplate);
  
  /// <summary>
  /// Matches EndJob on the source interface with its single short argument.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_EndJobEventHandler(short bAborted);
  
  /// <summary>
  /// FirstPrinter and NextPrinter get separate delegate types even though their signatures are
  /// identical.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_FirstPrinterEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter);
  
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_NextPrinterEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszPrinter);
  
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_FirstTemplateEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate);
  
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_NextTemplateEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszTemplate);
  
  /// <summary>
  /// Data field delegates carry the id, name, data and visibility of the source methods in the same
  /// order.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_FirstDataFieldEventHandler(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszData, short bVisible);
  
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_NextDataFieldEventHandler(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszData, short bVisible);
  
  /// <summary>
  /// Text field delegates add the short font size at the end, as in the source methods.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_FirstTextFieldEventHandler(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszText, short bVisible, short sFontSize);
  
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_NextTextFieldEventHandler(int lId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszText, short bVisible, short sFontSize);
  
  /// <summary>
  /// Mirrors VelneTecError, including the short level placed between the method name and the
  /// message.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_VelneTecErrorEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, short Level, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);
  
  /// <summary>
  /// Mirrors VelneTecDiagnostic, which has three strings and no level.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DOCPrinterEvents_VelneTecDiagnosticEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Module, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Method, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);

  /// <summary>
  /// ComEventInterface ties these .NET events to the source interface _DOCPrinterEvents and names
  /// the provider type the runtime uses to service subscriptions. FHidden and ComVisible(false)
  /// keep this interface out of type library browsing and COM exports.
  /// </summary>
  [ComEventInterface(typeof(_DOCPrinterEvents), typeof(_DOCPrinterEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
  public interface _DOCPrinterEvents_Event {
    /// <summary>
    /// Each event name matches a source method, and its delegate matches that method's parameters.
    /// </summary>
    event _DOCPrinterEvents_StartJobEventHandler StartJob;
    event _DOCPrinterEvents_EndJobEventHandler EndJob;
    event _DOCPrinterEvents_FirstPrinterEventHandler FirstPrinter;
    event _DOCPrinterEvents_NextPrinterEventHandler NextPrinter;
    event _DOCPrinterEvents_FirstTemplateEventHandler FirstTemplate;
    event _DOCPrinterEvents_NextTemplateEventHandler NextTemplate;
    event _DOCPrinterEvents_FirstDataFieldEventHandler FirstDataField;
    event _DOCPrinterEvents_NextDataFieldEventHandler NextDataField;
    event _DOCPrinterEvents_FirstTextFieldEventHandler FirstTextField;
    event _DOCPrinterEvents_NextTextFieldEventHandler NextTextField;
    event _DOCPrinterEvents_VelneTecErrorEventHandler VelneTecError;
    event _DOCPrinterEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
  }

  /// <summary>
  /// This interface shares its GUID with _DOCPrinter. Its CoClass attribute lets `new OCPrinter()`
  /// create an OCPrinterClass. Because it combines _DOCPrinter with _DOCPrinterEvents_Event, one
  /// variable can both call methods and subscribe to events.
  /// </summary>
  [ComImport, Guid("92B6C7C1-A528-4601-B667-7EC905A3A2B7"), CoClass(typeof(OCPrinterClass))]
  public interface OCPrinter : _DOCPrinter, _DOCPrinterEvents_Event {
  }

  // The provider's add_/remove_ methods serve the event interface.
  internal sealed partial class _DOCPrinterEvents_EventProvider {
    /// <summary>
    /// Each explicit event implementation forwards the handler to the provider's add_ or remove_
    /// method with the same suffix. The event name and the method suffix must therefore match.
    /// </summary>
    event _DOCPrinterEvents_StartJobEventHandler _DOCPrinterEvents_Event.StartJob { add { add_StartJob(value); } remove { remove_StartJob(value); } }
    event _DOCPrinterEvents_EndJobEventHandler _DOCPrinterEvents_Event.EndJob { add { add_EndJob(value); } remove { remove_EndJob(value); } }
    event _DOCPrinterEvents_FirstPrinterEventHandler _DOCPrinterEvents_Event.FirstPrinter { add { add_FirstPrinter(value); } remove { remove_FirstPrinter(value); } }
    event _DOCPrinterEvents_NextPrinterEventHandler _DOCPrinterEvents_Event.NextPrinter { add { add_NextPrinter(value); } remove { remove_NextPrinter(value); } }
    event _DOCPrinterEvents_FirstTemplateEventHandler _DOCPrinterEvents_Event.FirstTemplate { add { add_FirstTemplate(value); } remove { remove_FirstTemplate(value); } }
    event _DOCPrinterEvents_NextTemplateEventHandler _DOCPrinterEvents_Event.NextTemplate { add { add_NextTemplate(value); } remove { remove_NextTemplate(value); } }
    /// <summary>
    /// Data field subscriptions forward to add_FirstDataField and add_NextDataField and the
    /// matching remove_ methods, just as the printer and template events do.
    /// </summary>
    event _DOCPrinterEvents_FirstDataFieldEventHandler _DOCPrinterEvents_Event.FirstDataField { add { add_FirstDataField(value); } remove { remove_FirstDataField(value); } }
    event _DOCPrinterEvents_NextDataFieldEventHandler _DOCPrinterEvents_Event.NextDataField { add { add_NextDataField(value); } remove { remove_NextDataField(value); } }
    event _DOCPrinterEvents_FirstTextFieldEventHandler _DOCPrinterEvents_Event.FirstTextField { add { add_FirstTextField(value); } remove { remove_FirstTextField(value); } }
    event _DOCPrinterEvents_NextTextFieldEventHandler _DOCPrinterEvents_Event.NextTextField { add { add_NextTextField(value); } remove { remove_NextTextField(value); } }
    /// <summary>
    /// The error and diagnostic events forward the same way, so removing a handler goes through
    /// remove_VelneTecError or remove_VelneTecDiagnostic.
    /// </summary>
    event _DOCPrinterEvents_VelneTecErrorEventHandler _DOCPrinterEvents_Event.VelneTecError { add { add_VelneTecError(value); } remove { remove_VelneTecError(value); } }
    event _DOCPrinterEvents_VelneTecDiagnosticEventHandler _DOCPrinterEvents_Event.VelneTecDiagnostic { add { add_VelneTecDiagnostic(value); } remove { remove_VelneTecDiagnostic(value); } }
  }
}
