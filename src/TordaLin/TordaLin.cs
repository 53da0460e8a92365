/*
 * Declares the managed view of a COM control so .NET code can create it, call its methods and
 * receive its events. FenbeRixClass is the creatable class. Its members have no C# bodies, so the
 * runtime forwards each call to the COM object. _DFenbeRix lists the same members as an IDispatch
 * interface keyed by dispatch ids, and _DFenbeRixEvents_Event lists the events raised through the
 * source interface named on the class. FenbeRix joins the method and event interfaces, and through
 * its CoClass link it lets callers write new FenbeRix() to get a FenbeRixClass instance.
 */
namespace TordaLin
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;


	/// <summary>
	/// ComImport, with the Guid below as the class id, means constructing this type asks COM to
	/// create the object instead of running managed code. ClassInterfaceType.None stops the runtime
	/// from generating a class interface, so the object is reached only through _DFenbeRix,
	/// FenbeRix and the event interface. The source-interface string is a list of interface names,
	/// each ended by a null character, with one extra null closing the list.
	/// </summary>
	[ComImport]
	[ComSourceInterfaces("TordaLin._DFenbeRixEvents\x0\x0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[Guid("2211516D-BD4C-4DBE-A9BA-53093491818C")]
	[ClassInterface(ClassInterfaceType.None)]
	public class FenbeRixClass : _DFenbeRix, FenbeRix, _DFenbeRixEvents_Event
	{
		/// <summary>
		/// Every method here is extern with InternalCall, so it has no C# body and the runtime
		/// supplies the call into the COM object. The sbyte results of the Can and Is queries come
		/// straight from the control and are not converted to bool here. Each DispId must match the
		/// one on the same member of _DFenbeRix, because late-bound calls are routed by that
		/// number.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(33)]
		public virtual extern sbyte CanSetVolume();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(34)]
		public virtual extern sbyte CanSetBalance();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(35)]
		public virtual extern sbyte CanSetRate();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(36)]
		public virtual extern sbyte IsReady();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(37)]
		public virtual extern sbyte IsLoaded();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(38)]
		public virtual extern sbyte IsVideoVisible();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(39)]
		public virtual extern short GetState();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(40)]
		public virtual extern short GetSrcWidth();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(41)]
		public virtual extern short GetSrcHeight();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(42)]
		public virtual extern short GetDepoRunState();
		/// <summary>
		/// The new modifier hides Object.GetType. On a FenbeRixClass reference, GetType() therefore
		/// calls the control and returns a short rather than a System.Type; cast to object first to
		/// get the runtime type.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(43)]
		public new virtual extern short GetType();
		/// <summary>
		/// pCount is passed by reference, so the control can read a value from the caller and write
		/// one back alongside the BStr result. That result is marshalled into a managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(44)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetFilters([In] sbyte bRegistered, [In] sbyte bVendorInfo, ref int pCount);
		/// <summary>
		/// The result is marshalled as IUnknown, so the caller gets a runtime-callable wrapper
		/// typed as object. To reach a specific interface, cast it, which makes the runtime query
		/// the COM object for that interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(45)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public virtual extern object GetInterface([In] short sInterface);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(46)]
		public virtual extern double GetMinTime();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(47)]
		public virtual extern double GetMaxTime();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(48)]
		public virtual extern double GetPosition();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(49)]
		public virtual extern double GetDuration([MarshalAs(UnmanagedType.BStr), In] string lpszFilename);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(50)]
		public virtual extern sbyte GetIsAudio();
		/// <summary>
		/// ShowVideo returns nothing, unlike most of the neighbouring calls, whose short result is
		/// handed back to the caller as the control produced it.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(51)]
		public virtual extern void ShowVideo([In] sbyte bShow);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(52)]
		public virtual extern short Unload();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(53)]
		public virtual extern short Update();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(54)]
		public virtual extern short UpdateScreenPosition();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(55)]
		public virtual extern short CheckType([MarshalAs(UnmanagedType.BStr), In] string lpFilename);
		/// <summary>
		/// Dispatch ids switch from decimal to hex here, but the run stays unbroken: 55 is followed
		/// by 0x38, which is 56, and the ids continue up to 0x49, which is 73.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x38)]
		public virtual extern short Load([MarshalAs(UnmanagedType.BStr), In] string lpszFilename, [In] double dStart, [In] double dStop, [In] sbyte bPlay);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x39)]
		public virtual extern short Play();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3a)]
		public virtual extern short Pause();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3b)]
		public virtual extern short Stop();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(60)]
		public virtual extern short Resume();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3d)]
		public virtual extern short Step([In] double dFrom, [In] double dTo);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3e)]
		public virtual extern short Cue([In] short sType, [In] double dSeconds, [In] sbyte bResume);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3f)]
		public virtual extern short SetMaxCuePosition([In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x40)]
		public virtual extern short SetMinCuePosition([In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x41)]
		public virtual extern short SetRange([In] double dStart, [In] double dStop);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x42)]
		public virtual extern short PlayDepoRun([In] int pDepoRun, [In] int lStart, [In] int lStop, [In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x43)]
		public virtual extern short SetDepoRunRange([In] int lStart, [In] int lStop);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x44)]
		public virtual extern short CueDepoRun([In] short sType, [In] double dSeconds, [In] sbyte bResume, [In] sbyte bPlayToEnd);
		/// <summary>
		/// bResume is a short here, while Cue and CueDepoRun take their bResume as sbyte. Values
		/// must be passed at the width each method declares.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x45)]
		public virtual extern short CueDesignation([In] int lDesignation, [In] double dPosition, [In] short bResume);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(70)]
		public virtual extern void ShowDiagnostics();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x47)]
		public virtual extern short AddFilter([MarshalAs(UnmanagedType.BStr), In] string lpName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x48)]
		public virtual extern short RemoveFilter([MarshalAs(UnmanagedType.BStr), In] string lpName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x49)]
		public virtual extern short LoadFilters([MarshalAs(UnmanagedType.BStr), In] string lpFilename, [MarshalAs(UnmanagedType.BStr), In] string lpSection);
		/// <summary>
		/// Initialize and Terminate use 0x200 and 0x201, that is 512 and 513, apart from the 33 to
		/// 73 run of the other methods. The interface must carry the same numbers for calls through
		/// it to reach these members.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x200)]
		public virtual extern short Initialize();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x201)]
		public virtual extern short Terminate();
		/// <summary>
		/// These properties carry no DispId attribute. Like the methods, they have no managed
		/// storage: each get and set is forwarded to the control.
		/// </summary>
		public virtual extern double StartPosition { get; set; }
		public virtual extern double StopPosition { get; set; }
		public virtual extern string Filename { get; set; }
		public virtual extern sbyte UseLegacyPlayer { get; set; }
		/// <summary>
		/// The events are extern too, so adding or removing a handler is done by the runtime rather
		/// than through a managed backing field. The eighteen events here match
		/// _DFenbeRixEvents_Event name for name.
		/// </summary>
		public virtual extern event _DFenbeRixEvents_FileChangeEventHandler FileChange;
		public virtual extern event _DFenbeRixEvents_StateChangeEventHandler StateChange;
		public virtual extern event _DFenbeRixEvents_DepoRunStateEventHandler DepoRunState;
		public virtual extern event _DFenbeRixEvents_PlaybackCompleteEventHandler PlaybackComplete;
		public virtual extern event _DFenbeRixEvents_LineChangeEventHandler LineChange;
		public virtual extern event _DFenbeRixEvents_DepoRunTimeEventHandler DepoRunTime;
		public virtual extern event _DFenbeRixEvents_DesignationTimeEventHandler DesignationTime;
		public virtual extern event _DFenbeRixEvents_ElapsedTimesEventHandler ElapsedTimes;
		public virtual extern event _DFenbeRixEvents_DesignationChangeEventHandler DesignationChange;
		public virtual extern event _DFenbeRixEvents_LinkChangeEventHandler LinkChange;
		public virtual extern event _DFenbeRixEvents_MouseDblClickEventHandler MouseDblClick;
		public virtual extern event _DFenbeRixEvents_PositionChangeEventHandler PositionChange;
		public virtual extern event _DFenbeRixEvents_VelneTecErrorEventHandler VelneTecError;
		public virtual extern event _DFenbeRixEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
		public virtual extern event _DFenbeRixEvents_MouseDownEventHandler MouseDown;
		public virtual extern event _DFenbeRixEvents_MouseMoveEventHandler MouseMove;
		public virtual extern event _DFenbeRixEvents_MouseUpEventHandler MouseUp;
		public virtual extern event _DFenbeRixEvents_DblClickEventHandler DblClick;
	}
	/// <summary>
	/// InterfaceIsIDispatch means calls through this interface go through IDispatch::Invoke and are
	/// selected by the DispId on each member rather than by vtable slot. The order of members here
	/// therefore does not decide which control method runs. FHidden hides the interface from
	/// type-library browsers, and FDispatchable marks it as reachable through IDispatch.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[Guid("2AB06E66-9130-4CBF-B5BB-8C3F67E178BB")]
	public interface _DFenbeRix
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(33)]
		sbyte CanSetVolume();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(34)]
		sbyte CanSetBalance();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(35)]
		sbyte CanSetRate();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(36)]
		sbyte IsReady();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(37)]
		sbyte IsLoaded();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(38)]
		sbyte IsVideoVisible();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(39)]
		short GetState();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(40)]
		short GetSrcWidth();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(41)]
		short GetSrcHeight();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(42)]
		short GetDepoRunState();
		/// <summary>
		/// No new modifier is needed here, because an interface does not inherit Object.GetType. A
		/// call through a _DFenbeRix reference reaches DispId 43 on the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(43)]
		short GetType();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(44)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFilters([In] sbyte bRegistered, [In] sbyte bVendorInfo, ref int pCount);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(45)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetInterface([In] short sInterface);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(46)]
		double GetMinTime();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(47)]
		double GetMaxTime();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(48)]
		double GetPosition();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(49)]
		double GetDuration([MarshalAs(UnmanagedType.BStr), In] string lpszFilename);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(50)]
		sbyte GetIsAudio();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(51)]
		void ShowVideo([In] sbyte bShow);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(52)]
		short Unload();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(53)]
		short Update();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(54)]
		short UpdateScreenPosition();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(55)]
		short CheckType([MarshalAs(UnmanagedType.BStr), In] string lpFilename);
		/// <summary>
		/// Load takes the file name, start and stop times and a play flag in one call. The flag is
		/// an sbyte rather than bool, so its value is sent to the control as a plain number.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x38)]
		short Load([MarshalAs(UnmanagedType.BStr), In] string lpszFilename, [In] double dStart, [In] double dStop, [In] sbyte bPlay);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x39)]
		short Play();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3a)]
		short Pause();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3b)]
		short Stop();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(60)]
		short Resume();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3d)]
		short Step([In] double dFrom, [In] double dTo);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3e)]
		short Cue([In] short sType, [In] double dSeconds, [In] sbyte bResume);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x3f)]
		short SetMaxCuePosition([In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x40)]
		short SetMinCuePosition([In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x41)]
		short SetRange([In] double dStart, [In] double dStop);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x42)]
		short PlayDepoRun([In] int pDepoRun, [In] int lStart, [In] int lStop, [In] double dPosition);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x43)]
		short SetDepoRunRange([In] int lStart, [In] int lStop);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x44)]
		short CueDepoRun([In] short sType, [In] double dSeconds, [In] sbyte bResume, [In] sbyte bPlayToEnd);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x45)]
		short CueDesignation([In] int lDesignation, [In] double dPosition, [In] short bResume);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(70)]
		void ShowDiagnostics();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x47)]
		short AddFilter([MarshalAs(UnmanagedType.BStr), In] string lpName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x48)]
		short RemoveFilter([MarshalAs(UnmanagedType.BStr), In] string lpName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x49)]
		short LoadFilters([MarshalAs(UnmanagedType.BStr), In] string lpFilename, [MarshalAs(UnmanagedType.BStr), In] string lpSection);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x200)]
		short Initialize();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(0x201)]
		short Terminate();
		double StartPosition { get; set; }
		double StopPosition { get; set; }
		string Filename { get; set; }
		sbyte UseLegacyPlayer { get; set; }
	}

	/// <summary>
	/// ComVisible(false) keeps this interface out of what .NET exports to COM. It lets managed code
	/// subscribe with += to the events the control raises through its source interface.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
	public interface _DFenbeRixEvents_Event
	{
		event _DFenbeRixEvents_FileChangeEventHandler FileChange;
		event _DFenbeRixEvents_StateChangeEventHandler StateChange;
		event _DFenbeRixEvents_DepoRunStateEventHandler DepoRunState;
		event _DFenbeRixEvents_PlaybackCompleteEventHandler PlaybackComplete;
		event _DFenbeRixEvents_LineChangeEventHandler LineChange;
		event _DFenbeRixEvents_DepoRunTimeEventHandler DepoRunTime;
		event _DFenbeRixEvents_DesignationTimeEventHandler DesignationTime;
		event _DFenbeRixEvents_ElapsedTimesEventHandler ElapsedTimes;
		event _DFenbeRixEvents_DesignationChangeEventHandler DesignationChange;
		event _DFenbeRixEvents_LinkChangeEventHandler LinkChange;
		event _DFenbeRixEvents_MouseDblClickEventHandler MouseDblClick;
		event _DFenbeRixEvents_PositionChangeEventHandler PositionChange;
		event _DFenbeRixEvents_VelneTecErrorEventHandler VelneTecError;
		event _DFenbeRixEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
		event _DFenbeRixEvents_MouseDownEventHandler MouseDown;
		event _DFenbeRixEvents_MouseMoveEventHandler MouseMove;
		event _DFenbeRixEvents_MouseUpEventHandler MouseUp;
		event _DFenbeRixEvents_DblClickEventHandler DblClick;
	}

	/// <summary>
	/// This interface shares the Guid of _DFenbeRix, so a cast to FenbeRix queries the COM object
	/// for the same interface id. The CoClass attribute lets the C# compiler turn new FenbeRix()
	/// into construction of FenbeRixClass. The body is empty because every member comes from the
	/// two base interfaces.
	/// </summary>
	[ComImport, Guid("2AB06E66-9130-4CBF-B5BB-8C3F67E178BB"), CoClass(typeof(FenbeRixClass))]
	public interface FenbeRix : _DFenbeRix, _DFenbeRixEvents_Event
	{
	}
}
