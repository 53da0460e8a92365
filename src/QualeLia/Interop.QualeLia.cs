/*
 * Declares the .NET binding for a COM control: a creatable class and the dispatch interface it
 * exposes. With it, managed code can create the control, call its methods, read and write its
 * properties and subscribe to its events. No member has a managed body. The runtime forwards each
 * call to the component registered under the class GUID. Calls are routed by dispatch ID through
 * IDispatch, so the IDs on OCImageClass and on _DOCImage must match each other and the component's
 * type library. Most methods take an sPane argument that selects the pane the call acts on, and
 * ActivePane sits alongside them.
 */
namespace QualeLia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// These attributes make this a COM import. Calling new OCImageClass() makes the runtime create
    /// the component registered under this GUID, and the class holds no managed state of its own.
    /// ComSourceInterfaces names the outgoing event interface as a list of names, each separated
    /// and terminated by a null character, which is why the string ends in two nulls. The runtime
    /// reads it to connect the events declared at the bottom of the class. ClassInterfaceType.None
    /// stops a class interface from being generated, and TypeLibType carries the creatable and
    /// control flags.
    /// </summary>
    [
        Guid("3F77089B-7F95-4C31-BCA0-F2FB77820453"), 
        TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), 
        ComSourceInterfaces("QualeLia._DOCImageEvents\0\0"), 
        ClassInterface(ClassInterfaceType.None), 
        ComImport
    ]
    public class OCImageClass : _DOCImage, OCImage, _DOCImageEvents_Event
    {
        /// <summary>
        /// The runtime forwards each extern method to the control. For example, LoadFile(path, 0)
        /// becomes an IDispatch call on dispatch ID 63, carrying the path as a BSTR and the pane as
        /// a 16-bit integer. A null path is marshalled as a null BSTR, and nothing on the managed
        /// side checks for it. The short that comes back is whatever the control returns, and the
        /// control decides its meaning.
        /// </summary>
        [DispId(63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short LoadFile([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        /// <summary>
        /// LoadTreatment places an sbyte flag between two BSTR strings. Dispatch arguments are
        /// matched by position, not by name, so this order must stay exactly as declared.
        /// </summary>
        [DispId(64), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short LoadTreatment([MarshalAs(UnmanagedType.BStr)] string lpszFilename, sbyte bCallouts, short sPane, [MarshalAs(UnmanagedType.BStr)] string lpszSourceFile);
        /// <summary>
        /// IsLoaded and Pan return an sbyte rather than a bool, so there is no automatic true/false
        /// conversion and callers test the byte value themselves.
        /// </summary>
        [DispId(65), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern sbyte IsLoaded(short sPane);
        [DispId(66), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short Save([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        [DispId(67), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short SaveTreatment([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        [DispId(68), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Redraw();
        [DispId(69), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short Print(sbyte bFullImage, short sPane);
        [DispId(70), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short Erase(short sPane);
        [DispId(71), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserData(short sPane, int lData);
        [DispId(72), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetUserData(short sPane);
        [DispId(73), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ZoomNormal(short sPane);
        [DispId(74), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ZoomFullHeight(short sPane);
        [DispId(75), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ZoomFullWidth(short sPane);
        /// <summary>
        /// GetZoomFactor, GetAspectRatio and GetSourceRatio return single-precision floats with
        /// about seven significant digits. Comparing them with == after arithmetic can fail on
        /// rounding, so a tolerance is the safer test.
        /// </summary>
        [DispId(76), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern float GetZoomFactor(short sPane);
        [DispId(77), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short GetZoomState(short sPane);
        [DispId(78), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern sbyte Pan(short sDirection, short sPane);
        [DispId(79), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short GetPanStates(short sPane);
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short SwapPanes();
        /// <summary>
        /// Rotate takes its angle as a double, while SmallRotation, LargeRotation, MinRotator and
        /// MaxRotator are floats. A float widens to a double exactly, so passing one of those
        /// values straight in loses nothing. For example, 0.1f arrives as 0.100000001490116, which
        /// is the float's own value. fillColor carries the OLE_COLOR alias like the colour
        /// arguments further down.
        /// </summary>
        [DispId(81), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Rotate(short sPane, double dAngle, int lFlags, [ComAliasName("stdole.OLE_COLOR")] uint fillColor);
        [DispId(82), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateCcw(short sPane, sbyte bRedraw);
        [DispId(83), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateCw(short sPane, sbyte bRedraw);
        [DispId(84), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short ShowCallouts(sbyte bShow, short sPane);
        [DispId(85), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short RescaleCallouts();
        [DispId(86), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short GetCalloutCount(short sPane);
        [DispId(87), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short GetSelectCount(short sPane);
        [DispId(88), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short DeleteSelections(short sPane);
        [DispId(89), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short DeleteLastAnn(short sPane);
        /// <summary>
        /// Deskew puts sPane last, while most methods put it first. A short converts implicitly to
        /// int, so passing the pane in the first position still compiles and silently becomes
        /// lFlags.
        /// </summary>
        [DispId(90), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short Deskew(int lFlags, [ComAliasName("stdole.OLE_COLOR")] uint fillColor, short sPane);
        [DispId(91), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short Despeckle(short sPane);
        [DispId(92), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short RemoveDots(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags);
        [DispId(93), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short RemoveHolePunches(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags);
        [DispId(94), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short CleanUp(short sPane);
        [DispId(95), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short RemoveBorders(short sPane, int lBorderPercent, int lWhiteNoise, int lVariance, int lFlags);
        [DispId(96), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetAnnProperties();
        /// <summary>
        /// GetColor and SetColor carry an OLE_COLOR in a uint, and System.Drawing.ColorTranslator
        /// converts between that and Color. The encoding keeps red in the low byte, so
        /// ColorTranslator.ToOle(Color.Red) gives 255 (0x000000FF), and FromOle(0x00FF0000) gives
        /// blue. ToOle returns int, so its result needs a cast to uint before it is passed here.
        /// </summary>
        [DispId(97), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GetColor();
        [DispId(98), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetColor([ComAliasName("stdole.OLE_COLOR")] uint lColor);
        /// <summary>
        /// The device context handle travels as a 32-bit int tagged OLE_HANDLE. If the handle comes
        /// from Graphics.GetHdc, nothing may be drawn through that Graphics until ReleaseHdc is
        /// called after PrintDC returns. The position and size arguments are shorts, so each must
        /// lie between -32768 and 32767.
        /// </summary>
        [DispId(99), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern short PrintDC([ComAliasName("stdole.OLE_HANDLE")] int hDC, short bFullImage, short bAutoRotate, short sLeft, short sTop, short sWidth, short sHeight, short sPane);
        [DispId(100), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern float GetAspectRatio(short sPane);
        [DispId(101), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern float GetSourceRatio(short sPane);
        [DispId(102), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPDFOptions(short sPane);
        [DispId(103), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateSmall(short sPane, sbyte bCCW, sbyte bRedraw);
        [DispId(104), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateLarge(short sPane, sbyte bCCW, sbyte bRedraw);
        /// <summary>
        /// AboutBox uses dispatch ID -552. Negative IDs come from the range OLE Automation reserves
        /// for standard members, as do -501, -504 and -514 on BackColor, BorderStyle and Enabled
        /// below. They therefore stay apart from the control's own positive numbering.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AboutBox();
        /// <summary>
        /// Each property maps its getter and setter onto one dispatch ID. Reading FitToWindow is a
        /// property-get call on ID 3, and assigning it is a property-put call on ID 3. Every
        /// property here declares both accessors, so the compiler accepts any write, and whether
        /// the control accepts it is only known at run time.
        /// </summary>
        [DispId(1)] public virtual extern string LeftFilename { get; set; }
        [DispId(2)] public virtual extern string RightFilename { get; set; }
        /// <summary>
        /// The sbyte properties accept a constant such as 1 without a cast. An int variable needs
        /// an explicit one, for example (sbyte)flag, and any value outside -128..127 wraps when
        /// cast in an unchecked context.
        /// </summary>
        [DispId(3)] public virtual extern sbyte FitToWindow { get; set; }
        [DispId(4)] public virtual extern sbyte KeepAspect { get; set; }
        [DispId(5)] public virtual extern sbyte HideScrollBars { get; set; }
        [DispId(6)] public virtual extern short MaxZoomFactor { get; set; }
        [DispId(7)] public virtual extern short PanPercent { get; set; }
        [DispId(8)] public virtual extern short ZoomOnLoad { get; set; }
        [DispId(9)] public virtual extern sbyte ZoomToRect { get; set; }
        [DispId(10)] public virtual extern short ActivePane { get; set; }
        [DispId(11)] public virtual extern sbyte SplitScreen { get; set; }
        [DispId(12)] public virtual extern sbyte SplitHorizontal { get; set; }
        [DispId(13)] public virtual extern short BitonalScaling { get; set; }
        [DispId(14)] public virtual extern sbyte ShadedCallouts { get; set; }
        [DispId(15)] public virtual extern short ShadedGrayscale { get; set; }
        /// <summary>
        /// RotatorFillColor and the other uint colour properties lack the OLE_COLOR alias that
        /// Rotate and Deskew place on fillColor. The declaration does nothing to convert them, so
        /// the caller supplies the uint value directly.
        /// </summary>
        [DispId(16)] public virtual extern uint RotatorFillColor { get; set; }
        [DispId(17)] public virtual extern short Action { get; set; }
        [DispId(18)] public virtual extern short AnnTool { get; set; }
        [DispId(19)] public virtual extern short AnnToolThickness { get; set; }
        [DispId(20)] public virtual extern uint AnnToolColor { get; set; }
        [DispId(21)] public virtual extern uint RedactColor { get; set; }
        [DispId(22)] public virtual extern uint HighlightColor { get; set; }
        [DispId(23)] public virtual extern uint CalloutColor { get; set; }
        [DispId(24)] public virtual extern short CalloutFrameThickness { get; set; }
        [DispId(25)] public virtual extern uint CalloutFrameColor { get; set; }
        [DispId(26)] public virtual extern uint CalloutHandleColor { get; set; }
        [DispId(27)] public virtual extern short SplitFrameThickness { get; set; }
        [DispId(28)] public virtual extern uint SplitFrameColor { get; set; }
        [DispId(29)] public virtual extern string AnnFontName { get; set; }
        [DispId(30)] public virtual extern short AnnFontSize { get; set; }
        [DispId(31)] public virtual extern sbyte AnnFontBold { get; set; }
        [DispId(32)] public virtual extern sbyte AnnFontStrikeThrough { get; set; }
        [DispId(33)] public virtual extern sbyte AnnFontUnderline { get; set; }
        [DispId(34)] public virtual extern sbyte PrintCallouts { get; set; }
        [DispId(35)] public virtual extern sbyte PrintCalloutBorders { get; set; }
        [DispId(36)] public virtual extern sbyte PrintBorder { get; set; }
        [DispId(37)] public virtual extern uint PrintBorderColor { get; set; }
        /// <summary>
        /// PrintBorderThickness is a float, while CalloutFrameThickness, SplitFrameThickness and
        /// AnnToolThickness are shorts. A fractional thickness only fits this property; for the
        /// others it must be cast and is truncated.
        /// </summary>
        [DispId(38)] public virtual extern float PrintBorderThickness { get; set; }
        [DispId(39)] public virtual extern sbyte AnnFontItalic { get; set; }
        [DispId(40)] public virtual extern float MaxRotator { get; set; }
        [DispId(41)] public virtual extern float MinRotator { get; set; }
        [DispId(42)] public virtual extern short PaneSeparation { get; set; }
        [DispId(43)] public virtual extern int PDFXResolution { get; set; }
        [DispId(44)] public virtual extern int PDFYResolution { get; set; }
        [DispId(45)] public virtual extern int PDFDisplayDepth { get; set; }
        [DispId(46)] public virtual extern int PDFGraphicsAlpha { get; set; }
        [DispId(47)] public virtual extern int PDFTextAlpha { get; set; }
        [DispId(48)] public virtual extern sbyte PDFUseLibFonts { get; set; }
        [DispId(49)] public virtual extern sbyte IgnoreDblClicks { get; set; }
        [DispId(50)] public virtual extern float SmallRotation { get; set; }
        [DispId(51)] public virtual extern float LargeRotation { get; set; }
        /// <summary>
        /// The version properties occupy dispatch IDs 256 to 267, the ordinary properties 1 to 51
        /// and the methods 63 to 104. Any new member needs an ID outside all three ranges so it
        /// does not collide on the control's dispatch table.
        /// </summary>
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
        [DispId(-501)] public virtual extern uint BackColor { get; set; }
        [DispId(-504)] public virtual extern short BorderStyle { get; set; }
        [DispId(-514)] public virtual extern sbyte Enabled { get; set; }
        /// <summary>
        /// The runtime implements these events through COM connection points. Adding the first
        /// handler advises a sink on the control for the _DOCImageEvents source interface named in
        /// ComSourceInterfaces, and removing handlers unadvises it. The delegate types fix each
        /// handler's parameter list.
        /// </summary>
        public virtual extern event _DOCImageEvents_CreateCalloutEventHandler CreateCallout;
        public virtual extern event _DOCImageEvents_DestroyCalloutEventHandler DestroyCallout;
        public virtual extern event _DOCImageEvents_SelectPaneEventHandler SelectPane;
        public virtual extern event _DOCImageEvents_OpenTextBoxEventHandler OpenTextBox;
        public virtual extern event _DOCImageEvents_CloseTextBoxEventHandler CloseTextBox;
        public virtual extern event _DOCImageEvents_StartTextEditEventHandler StartTextEdit;
        public virtual extern event _DOCImageEvents_StopTextEditEventHandler StopTextEdit;
        public virtual extern event _DOCImageEvents_RotatorStateChangeEventHandler RotatorStateChange;
        public virtual extern event _DOCImageEvents_VelneTecErrorEventHandler VelneTecError;
        public virtual extern event _DOCImageEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
    }

    /// <summary>
    /// _DOCImage is a pure dispinterface. InterfaceIsIDispatch sends every call through
    /// IDispatch::Invoke with the member's dispatch ID instead of a vtable slot, so member order
    /// here does not matter but each DispId does. FHidden marks the interface as one that browsers
    /// should not show, and FDispatchable marks it as callable by dispatch. Its members mirror
    /// OCImageClass member for member, so the two lists must be kept identical in name, signature
    /// and ID.
    /// </summary>
    [
        ComImport, 
        Guid("2FC74C43-9906-46AC-B36E-02DC56034F97"), 
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
        TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)
    ]
    public interface _DOCImage
    {
        /// <summary>
        /// The arguments are packed into variants by their managed type: string becomes VT_BSTR,
        /// short VT_I2, sbyte VT_I1, int VT_I4, uint VT_UI4, float VT_R4 and double VT_R8.
        /// LoadFile(path, 0) therefore sends a VT_BSTR followed by a VT_I2 on ID 63.
        /// </summary>
        [DispId(63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short LoadFile([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        [DispId(64), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short LoadTreatment([MarshalAs(UnmanagedType.BStr)] string lpszFilename, sbyte bCallouts, short sPane, [MarshalAs(UnmanagedType.BStr)] string lpszSourceFile);
        [DispId(65), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        sbyte IsLoaded(short sPane);
        [DispId(66), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short Save([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        [DispId(67), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short SaveTreatment([MarshalAs(UnmanagedType.BStr)] string lpszFilename, short sPane);
        [DispId(68), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Redraw();
        [DispId(69), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short Print(sbyte bFullImage, short sPane);
        [DispId(70), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short Erase(short sPane);
        [DispId(71), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserData(short sPane, int lData);
        [DispId(72), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetUserData(short sPane);
        [DispId(73), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ZoomNormal(short sPane);
        [DispId(74), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ZoomFullHeight(short sPane);
        [DispId(75), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ZoomFullWidth(short sPane);
        [DispId(76), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        float GetZoomFactor(short sPane);
        [DispId(77), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short GetZoomState(short sPane);
        [DispId(78), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        sbyte Pan(short sDirection, short sPane);
        [DispId(79), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short GetPanStates(short sPane);
        [DispId(80), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short SwapPanes();
        [DispId(81), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Rotate(short sPane, double dAngle, int lFlags, [ComAliasName("stdole.OLE_COLOR")] uint fillColor);
        [DispId(82), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RotateCcw(short sPane, sbyte bRedraw);
        [DispId(83), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RotateCw(short sPane, sbyte bRedraw);
        [DispId(84), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short ShowCallouts(sbyte bShow, short sPane);
        [DispId(85), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short RescaleCallouts();
        [DispId(86), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short GetCalloutCount(short sPane);
        [DispId(87), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short GetSelectCount(short sPane);
        [DispId(88), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short DeleteSelections(short sPane);
        [DispId(89), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short DeleteLastAnn(short sPane);
        [DispId(90), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short Deskew(int lFlags, [ComAliasName("stdole.OLE_COLOR")] uint fillColor, short sPane);
        [DispId(91), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short Despeckle(short sPane);
        [DispId(92), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short RemoveDots(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags);
        [DispId(93), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short RemoveHolePunches(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags);
        [DispId(94), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short CleanUp(short sPane);
        [DispId(95), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short RemoveBorders(short sPane, int lBorderPercent, int lWhiteNoise, int lVariance, int lFlags);
        [DispId(96), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetAnnProperties();
        /// <summary>
        /// The return ComAliasName only records the OLE_COLOR alias in metadata. The value still
        /// arrives as a plain uint, so any conversion to Color happens in the caller.
        /// </summary>
        [DispId(97), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint GetColor();
        [DispId(98), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetColor([ComAliasName("stdole.OLE_COLOR")] uint lColor);
        /// <summary>
        /// PrintDC takes bFullImage and bAutoRotate as shorts, while Print takes bFullImage as an
        /// sbyte. The same flag therefore goes over as VT_I2 here and as VT_I1 there.
        /// </summary>
        [DispId(99), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short PrintDC([ComAliasName("stdole.OLE_HANDLE")] int hDC, short bFullImage, short bAutoRotate, short sLeft, short sTop, short sWidth, short sHeight, short sPane);
        [DispId(100), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        float GetAspectRatio(short sPane);
        [DispId(101), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        float GetSourceRatio(short sPane);
        [DispId(102), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPDFOptions(short sPane);
        [DispId(103), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RotateSmall(short sPane, sbyte bCCW, sbyte bRedraw);
        [DispId(104), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RotateLarge(short sPane, sbyte bCCW, sbyte bRedraw);
        /// <summary>
        /// AboutBox is one of the seven methods without an sPane argument, along with Redraw,
        /// SwapPanes, RescaleCallouts, SetAnnProperties, GetColor and SetColor.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AboutBox();
        /// <summary>
        /// Reading a string property such as LeftFilename builds a new managed string from the
        /// returned BSTR. A value read earlier does not change when the control's property changes
        /// later, so it has to be read again.
        /// </summary>
        [DispId(1)] string LeftFilename { get; set; }
        [DispId(2)] string RightFilename { get; set; }
        [DispId(3)] sbyte FitToWindow { get; set; }
        [DispId(4)] sbyte KeepAspect { get; set; }
        [DispId(5)] sbyte HideScrollBars { get; set; }
        [DispId(6)] short MaxZoomFactor { get; set; }
        [DispId(7)] short PanPercent { get; set; }
        [DispId(8)] short ZoomOnLoad { get; set; }
        [DispId(9)] sbyte ZoomToRect { get; set; }
        [DispId(10)] short ActivePane { get; set; }
        [DispId(11)] sbyte SplitScreen { get; set; }
        [DispId(12)] sbyte SplitHorizontal { get; set; }
        [DispId(13)] short BitonalScaling { get; set; }
        [DispId(14)] sbyte ShadedCallouts { get; set; }
        [DispId(15)] short ShadedGrayscale { get; set; }
        [DispId(16)] uint RotatorFillColor { get; set; }
        [DispId(17)] short Action { get; set; }
        [DispId(18)] short AnnTool { get; set; }
        [DispId(19)] short AnnToolThickness { get; set; }
        [DispId(20)] uint AnnToolColor { get; set; }
        [DispId(21)] uint RedactColor { get; set; }
        [DispId(22)] uint HighlightColor { get; set; }
        [DispId(23)] uint CalloutColor { get; set; }
        [DispId(24)] short CalloutFrameThickness { get; set; }
        [DispId(25)] uint CalloutFrameColor { get; set; }
        [DispId(26)] uint CalloutHandleColor { get; set; }
        [DispId(27)] short SplitFrameThickness { get; set; }
        [DispId(28)] uint SplitFrameColor { get; set; }
        [DispId(29)] string AnnFontName { get; set; }
        [DispId(30)] short AnnFontSize { get; set; }
        [DispId(31)] sbyte AnnFontBold { get; set; }
        [DispId(32)] sbyte AnnFontStrikeThrough { get; set; }
        [DispId(33)] sbyte AnnFontUnderline { get; set; }
        [DispId(34)] sbyte PrintCallouts { get; set; }
        [DispId(35)] sbyte PrintCalloutBorders { get; set; }
        [DispId(36)] sbyte PrintBorder { get; set; }
        [DispId(37)] uint PrintBorderColor { get; set; }
        [DispId(38)] float PrintBorderThickness { get; set; }
        [DispId(39)] sbyte AnnFontItalic { get; set; }
        [DispId(40)] float MaxRotator { get; set; }
        [DispId(41)] float MinRotator { get; set; }
        [DispId(42)] short PaneSeparation { get; set; }
        [DispId(43)] int PDFXResolution { get; set; }
        [DispId(44)] int PDFYResolution { get; set; }
        [DispId(45)] int PDFDisplayDepth { get; set; }
        [DispId(46)] int PDFGraphicsAlpha { get; set; }
        [DispId(47)] int PDFTextAlpha { get; set; }
        [DispId(48)] sbyte PDFUseLibFonts { get; set; }
        [DispId(49)] sbyte IgnoreDblClicks { get; set; }
        [DispId(50)] float SmallRotation { get; set; }
        [DispId(51)] float LargeRotation { get; set; }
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
        [DispId(-501)] uint BackColor { get; set; }
        [DispId(-504)] short BorderStyle { get; set; }
        [DispId(-514)] sbyte Enabled { get; set; }
    }
}
