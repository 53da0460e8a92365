/*
 * Receives calls made through the _DFenbeRixEvents interface and relays each one to a .NET
 * delegate held in a public field of the same object. Each interface method checks its own
 * delegate field. When the field is non-null, the method invokes it with the same arguments in the
 * same order; when it is null, the call simply returns and that event is dropped. All fields start
 * empty, so the code holding the helper chooses which events are handled by assigning delegates.
 * The only other state is the integer cookie, which these methods never touch.
 */
namespace TordaLin {
    using System.Runtime.InteropServices;
    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so the class is
    /// exposed only through the interfaces it implements, here _DFenbeRixEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DFenbeRixEvents_SinkHelper : _DFenbeRixEvents {
        
        /// <summary>
        /// Starts at 0 in the constructor, and no member of this class reads or changes it
        /// afterwards, so its meaning is set entirely by the code that holds the helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// There is one delegate field per interface method. Each is public so the owning code can
        /// assign, combine or remove handlers with ordinary delegate operations, and a null field
        /// means that event is ignored.
        /// </summary>
        public _DFenbeRixEvents_FileChangeEventHandler m_FileChangeDelegate;
        
        public _DFenbeRixEvents_StateChangeEventHandler m_StateChangeDelegate;
        
        public _DFenbeRixEvents_DepoRunStateEventHandler m_DepoRunStateDelegate;
        
        public _DFenbeRixEvents_PlaybackCompleteEventHandler m_PlaybackCompleteDelegate;
        
        public _DFenbeRixEvents_LineChangeEventHandler m_LineChangeDelegate;
        
        public _DFenbeRixEvents_DepoRunTimeEventHandler m_DepoRunTimeDelegate;

        public _DFenbeRixEvents_DesignationTimeEventHandler m_DesignationTimeDelegate;

        public _DFenbeRixEvents_ElapsedTimesEventHandler m_ElapsedTimesDelegate;
        
        public _DFenbeRixEvents_DesignationChangeEventHandler m_DesignationChangeDelegate;
        
        public _DFenbeRixEvents_LinkChangeEventHandler m_LinkChangeDelegate;
        
        public _DFenbeRixEvents_MouseDblClickEventHandler m_MouseDblClickDelegate;
        
        public _DFenbeRixEvents_PositionChangeEventHandler m_PositionChangeDelegate;
        
        public _DFenbeRixEvents_VelneTecErrorEventHandler m_VelneTecErrorDelegate;
        
        public _DFenbeRixEvents_VelneTecDiagnosticEventHandler m_VelneTecDiagnosticDelegate;
        
        public _DFenbeRixEvents_MouseDownEventHandler m_MouseDownDelegate;
        
        public _DFenbeRixEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        
        public _DFenbeRixEvents_MouseUpEventHandler m_MouseUpDelegate;
        
        public _DFenbeRixEvents_DblClickEventHandler m_DblClickDelegate;
        
        /// <summary>
        /// Being internal, only code in the same assembly can create the helper. The explicit
        /// assignments repeat the default values, so a new helper forwards nothing until a delegate
        /// is assigned.
        /// </summary>
        internal _DFenbeRixEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_FileChangeDelegate = null;
            this.m_StateChangeDelegate = null;
            this.m_DepoRunStateDelegate = null;
            this.m_PlaybackCompleteDelegate = null;
            this.m_LineChangeDelegate = null;
            this.m_DepoRunTimeDelegate = null;
            this.m_DesignationTimeDelegate = null;
            this.m_ElapsedTimesDelegate = null;
            this.m_DesignationChangeDelegate = null;
            this.m_LinkChangeDelegate = null;
            this.m_MouseDblClickDelegate = null;
            this.m_PositionChangeDelegate = null;
            this.m_VelneTecErrorDelegate = null;
            this.m_VelneTecDiagnosticDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_DblClickDelegate = null;
        }
        
        /// <summary>
        /// The string is handed on as received, so a null argument reaches the handler as null.
        /// </summary>
        public void FileChange(string a) {
            if ((this.m_FileChangeDelegate != null)) {
                this.m_FileChangeDelegate(a);
            }
        }
        
        public void StateChange(short a) {
            if ((this.m_StateChangeDelegate != null)) {
                this.m_StateChangeDelegate(a);
            }
        }
        
        public void DepoRunState(short a) {
            if ((this.m_DepoRunStateDelegate != null)) {
                this.m_DepoRunStateDelegate(a);
            }
        }
        
        /// <summary>
        /// Carries no data, so the handler learns only that the event occurred.
        /// </summary>
        public void PlaybackComplete() {
            if ((this.m_PlaybackCompleteDelegate != null)) {
                this.m_PlaybackCompleteDelegate();
            }
        }
        
        public void LineChange(int a) {
            if ((this.m_LineChangeDelegate != null)) {
                this.m_LineChangeDelegate(a);
            }
        }
        
        public void DepoRunTime(double a) {
            if ((this.m_DepoRunTimeDelegate != null)) {
                this.m_DepoRunTimeDelegate(a);
            }
        }
        
        public void DesignationTime(double a) {
            if ((this.m_DesignationTimeDelegate != null)) {
                this.m_DesignationTimeDelegate(a);
            }
        }
        
        /// <summary>
        /// Both doubles are forwarded in their original order, a then b, and the handler must
        /// expect the same order.
        /// </summary>
        public void ElapsedTimes(double a, double b) {
            if ((this.m_ElapsedTimesDelegate != null)) {
                this.m_ElapsedTimesDelegate(a, b);
            }
        }
        
        public void DesignationChange(int a, int b) {
            if ((this.m_DesignationChangeDelegate != null)) {
                this.m_DesignationChangeDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Forwarding keeps the mixed string and integer arguments in their original positions
        /// without conversion.
        /// </summary>
        public void LinkChange(string a, int b, int c) {
            if ((this.m_LinkChangeDelegate != null)) {
                this.m_LinkChangeDelegate(a, b, c);
            }
        }
        
        public void MouseDblClick(short a, int b, int c) {
            if ((this.m_MouseDblClickDelegate != null)) {
                this.m_MouseDblClickDelegate(a, b, c);
            }
        }
        
        public void PositionChange(double a) {
            if ((this.m_PositionChangeDelegate != null)) {
                this.m_PositionChangeDelegate(a);
            }
        }
        
        /// <summary>
        /// Four arguments of mixed types pass straight through, and the short stays a short.
        /// </summary>
        public void VelneTecError(string a, string b, short c, string d) {
            if ((this.m_VelneTecErrorDelegate != null)) {
                this.m_VelneTecErrorDelegate(a, b, c, d);
            }
        }
        
        public void VelneTecDiagnostic(string a, string b, string c) {
            if ((this.m_VelneTecDiagnosticDelegate != null)) {
                this.m_VelneTecDiagnosticDelegate(a, b, c);
            }
        }
        
        /// <summary>
        /// MouseDown, MouseMove and MouseUp share one signature of two shorts and two ints, and
        /// each forwards to its own separate field.
        /// </summary>
        public void MouseDown(short a, short b, int c, int d) {
            if ((this.m_MouseDownDelegate != null)) {
                this.m_MouseDownDelegate(a, b, c, d);
            }
        }
        
        public void MouseMove(short a, short b, int c, int d) {
            if ((this.m_MouseMoveDelegate != null)) {
                this.m_MouseMoveDelegate(a, b, c, d);
            }
        }
        
        public void MouseUp(short a, short b, int c, int d) {
            if ((this.m_MouseUpDelegate != null)) {
                this.m_MouseUpDelegate(a, b, c, d);
            }
        }
        
        /// <summary>
        /// Takes no arguments, unlike MouseDblClick, which forwards a short and two ints through a
        /// different delegate.
        /// </summary>
        public void DblClick() {
            if ((this.m_DblClickDelegate != null)) {
                this.m_DblClickDelegate();
            }
        }
    }
}
