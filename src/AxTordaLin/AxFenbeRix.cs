/*
 * Windows Forms wrapper of the video player ActiveX control (FenbeRix). Each member forwards to the
 * control's _DFenbeRix interface; each RaiseOn method, called by AxFenbeRixEventMulticaster, raises
 * the matching event with the control as sender. Under Mono there is no COM, so the wrapper holds the
 * player stand-in (TordaLin.FenbeRixStandIn) as its control and AxHost never creates a COM object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxTordaLin
{
	/// <summary>
	/// The class id on the attribute and the string handed to AxHost's constructor are the same
	/// value without the braces. DefaultEvent makes FileChange the event a designer opens on a
	/// double-click.
	/// </summary>
	[AxHost.Clsid("{2211516d-bd4c-4dbe-a9ba-53093491818c}"), DesignTimeVisible(true), DefaultEvent("FileChange")]
	public class AxFenbeRix : AxHost
	{
		/// <summary>
		/// Set once in the constructor and never reassigned in this class. Each member below checks
		/// it for null first, and the InvalidActiveXStateException it throws names that member and
		/// whether it was a get, a set or a call.
		/// </summary>
		private TordaLin._DFenbeRix ocx;

		/// <summary>
		/// The player object is made in the constructor itself, so every forwarding member works
		/// from construction on, even though CreateHandle below never creates a handle.
		/// </summary>
		public AxFenbeRix() : base("2211516d-bd4c-4dbe-a9ba-53093491818c")
		{
			// No COM here: the stand-in is the player.
			ocx = new TordaLin.FenbeRixStandIn(this);
		}

		// AxHost would create the COM control here; the stand-in shows itself beside the wrapper.
		protected override void CreateHandle()
		{
		}

		// Mono's AxHost.ProcessMnemonic throws for every key a form offers its controls; the stand-in has no mnemonics.
		protected override bool ProcessMnemonic(char charCode)
		{
			// Answering false tells the form that this control takes no mnemonic, so the form goes
			// on to offer the key to its other controls.
			return false;
		}

		/// <summary>
		/// Hidden keeps the designer from writing this value into generated code, so StartPosition,
		/// like StopPosition, Filename and UseLegacyPlayer, is set only at run time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual double StartPosition
		{
			get
			{
				// A null ocx becomes InvalidActiveXStateException naming the property and the
				// access kind. Every property and method below follows the same pattern.
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("StartPosition", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.StartPosition;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("StartPosition", AxHost.ActiveXInvokeKind.PropertySet);
				// The value goes to the player unchecked, and the wrapper keeps no copy. A later
				// get reads it back from the player, not from this class.
				ocx.StartPosition = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual double StopPosition
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("StopPosition", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.StopPosition;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("StopPosition", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.StopPosition = value;
			}
		}

		/// <summary>
		/// Filename and the file name that Load takes are separate inputs, and the wrapper does
		/// nothing to keep the two in step.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Filename
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Filename", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Filename;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Filename", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Filename = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte UseLegacyPlayer
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("UseLegacyPlayer", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.UseLegacyPlayer;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("UseLegacyPlayer", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.UseLegacyPlayer = value;
			}
		}

		/// <summary>
		/// Each method from here down to UpdateScreenPosition returns the player's result
		/// unchanged. The wrapper reads none of the short results and raises no event of its own.
		/// </summary>
		public virtual short Initialize()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Initialize();
		}

		public virtual sbyte IsReady()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("IsReady", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.IsReady();
		}

		public virtual sbyte IsLoaded()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("IsLoaded", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.IsLoaded();
		}

		/// <summary>
		/// The four arguments go on in this order and as given. Nothing here compares dStart with
		/// dStop or checks the file name for null or emptiness.
		/// </summary>
		public virtual short Load(string lpszFilename, double dStart, double dStop, sbyte bPlay)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Load", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Load(lpszFilename, dStart, dStop, bPlay);
		}

		public virtual short Play()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Play();
		}

		public virtual short Pause()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Pause();
		}

		public virtual short Resume()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Resume", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Resume();
		}

		public virtual short Stop()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Stop", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Stop();
		}

		public virtual short Step(double dFrom, double dTo)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Step", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Step(dFrom, dTo);
		}

		/// <summary>
		/// sType, dSeconds and bResume are forwarded untouched. Any range or meaning check happens
		/// past this wrapper, not in it.
		/// </summary>
		public virtual short Cue(short sType, double dSeconds, sbyte bResume)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Cue", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Cue(sType, dSeconds, bResume);
		}

		public virtual short Unload()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Unload", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Unload();
		}

		/// <summary>
		/// Each getter asks the player afresh; the wrapper caches no position or time, so two calls
		/// in a row can answer differently.
		/// </summary>
		public virtual double GetPosition()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetPosition();
		}

		public virtual double GetMinTime()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetMinTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetMinTime();
		}

		public virtual double GetMaxTime()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetMaxTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetMaxTime();
		}

		public virtual short GetState()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetState", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetState();
		}

		/// <summary>
		/// Takes a file name of its own instead of reading Filename, so a caller can ask about any
		/// file, not only the one set or loaded.
		/// </summary>
		public virtual double GetDuration(string lpszFilename)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetDuration", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetDuration(lpszFilename);
		}

		public virtual short SetMinCuePosition(double dPosition)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetMinCuePosition", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetMinCuePosition(dPosition);
		}

		public virtual short SetMaxCuePosition(double dPosition)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetMaxCuePosition", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetMaxCuePosition(dPosition);
		}

		public virtual short UpdateScreenPosition()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("UpdateScreenPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.UpdateScreenPosition();
		}

		/// <summary>
		/// The events are field-like, so only this class can invoke them. Code elsewhere
		/// subscribes, and the internal RaiseOn methods below are the only way to raise them.
		/// </summary>
		public event _DFenbeRixEvents_FileChangeEventHandler FileChange;
		public event _DFenbeRixEvents_StateChangeEventHandler StateChange;
		public event _DFenbeRixEvents_DepoRunStateEventHandler DepoRunState;
		/// <summary>
		/// PlaybackComplete and DblClick carry plain EventArgs. Every other event here has its own
		/// argument class further down.
		/// </summary>
		public event EventHandler PlaybackComplete;
		public event _DFenbeRixEvents_LineChangeEventHandler LineChange;
		public event _DFenbeRixEvents_DepoRunTimeEventHandler DepoRunTimeEvent;
		public event _DFenbeRixEvents_DesignationTimeEventHandler DesignationTimeEvent;
		public event _DFenbeRixEvents_ElapsedTimesEventHandler ElapsedTimes;
		public event _DFenbeRixEvents_DesignationChangeEventHandler DesignationChange;
		public event _DFenbeRixEvents_LinkChangeEventHandler LinkChange;
		public event _DFenbeRixEvents_MouseDblClickEventHandler MouseDblClick;
		public event _DFenbeRixEvents_PositionChangeEventHandler PositionChange;
		public event _DFenbeRixEvents_VelneTecErrorEventHandler VelneTecError;
		public event _DFenbeRixEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;
		/// <summary>
		/// These three differ by name from the MouseDown, MouseMove and MouseUp events the class
		/// also inherits from Control. A handler must subscribe to the right one.
		/// </summary>
		public event _DFenbeRixEvents_MouseDownEventHandler MouseDownEvent;
		public event _DFenbeRixEvents_MouseMoveEventHandler MouseMoveEvent;
		public event _DFenbeRixEvents_MouseUpEventHandler MouseUpEvent;
		public event EventHandler DblClick;

		/// <summary>
		/// Raises with the sender it is given rather than with this, so the caller chooses the
		/// sender. The null check makes raising an event that has no handler do nothing.
		/// </summary>
		internal void RaiseOnFileChange(object sender, _DFenbeRixEvents_FileChangeEvent e)
		{
			// Handlers run on the calling thread one after another. An exception from one handler
			// skips the rest and reaches the caller of RaiseOnFileChange.
			if (FileChange != null) FileChange(sender, e);
		}

		internal void RaiseOnStateChange(object sender, _DFenbeRixEvents_StateChangeEvent e)
		{
			if (StateChange != null) StateChange(sender, e);
		}

		internal void RaiseOnDepoRunState(object sender, _DFenbeRixEvents_DepoRunStateEvent e)
		{
			if (DepoRunState != null) DepoRunState(sender, e);
		}

		internal void RaiseOnPlaybackComplete(object sender, EventArgs e)
		{
			if (PlaybackComplete != null) PlaybackComplete(sender, e);
		}

		internal void RaiseOnLineChange(object sender, _DFenbeRixEvents_LineChangeEvent e)
		{
			if (LineChange != null) LineChange(sender, e);
		}

		internal void RaiseOnDepoRunTimeEvent(object sender, _DFenbeRixEvents_DepoRunTimeEvent e)
		{
			if (DepoRunTimeEvent != null) DepoRunTimeEvent(sender, e);
		}

		internal void RaiseOnDesignationTimeEvent(object sender, _DFenbeRixEvents_DesignationTimeEvent e)
		{
			if (DesignationTimeEvent != null) DesignationTimeEvent(sender, e);
		}

		internal void RaiseOnElapsedTimes(object sender, _DFenbeRixEvents_ElapsedTimesEvent e)
		{
			if (ElapsedTimes != null) ElapsedTimes(sender, e);
		}

		internal void RaiseOnDesignationChange(object sender, _DFenbeRixEvents_DesignationChangeEvent e)
		{
			if (DesignationChange != null) DesignationChange(sender, e);
		}

		internal void RaiseOnLinkChange(object sender, _DFenbeRixEvents_LinkChangeEvent e)
		{
			if (LinkChange != null) LinkChange(sender, e);
		}

		internal void RaiseOnMouseDblClick(object sender, _DFenbeRixEvents_MouseDblClickEvent e)
		{
			if (MouseDblClick != null) MouseDblClick(sender, e);
		}

		internal void RaiseOnPositionChange(object sender, _DFenbeRixEvents_PositionChangeEvent e)
		{
			if (PositionChange != null) PositionChange(sender, e);
		}

		internal void RaiseOnVelneTecError(object sender, _DFenbeRixEvents_VelneTecErrorEvent e)
		{
			if (VelneTecError != null) VelneTecError(sender, e);
		}

		internal void RaiseOnVelneTecDiagnostic(object sender, _DFenbeRixEvents_VelneTecDiagnosticEvent e)
		{
			if (VelneTecDiagnostic != null) VelneTecDiagnostic(sender, e);
		}

		internal void RaiseOnMouseDownEvent(object sender, _DFenbeRixEvents_MouseDownEvent e)
		{
			if (MouseDownEvent != null) MouseDownEvent(sender, e);
		}

		internal void RaiseOnMouseMoveEvent(object sender, _DFenbeRixEvents_MouseMoveEvent e)
		{
			if (MouseMoveEvent != null) MouseMoveEvent(sender, e);
		}

		internal void RaiseOnMouseUpEvent(object sender, _DFenbeRixEvents_MouseUpEvent e)
		{
			if (MouseUpEvent != null) MouseUpEvent(sender, e);
		}

		internal void RaiseOnDblClick(object sender, EventArgs e)
		{
			if (DblClick != null) DblClick(sender, e);
		}
	}

	/// <summary>
	/// Public fields set by the constructor stay writable afterwards. All handlers of one raise get
	/// the same object, so a change made by one handler is seen by the handlers after it.
	/// </summary>
	public class _DFenbeRixEvents_FileChangeEvent
	{
		public string lpFilename;
		public _DFenbeRixEvents_FileChangeEvent(string lpFilename)
		{
			this.lpFilename = lpFilename;
		}
	}

	/// <summary>
	/// Unlike EventHandler&lt;T&gt;, the argument class this delegate takes does not derive from
	/// EventArgs, and neither does any other argument class in this file.
	/// </summary>
	public delegate void _DFenbeRixEvents_FileChangeEventHandler(object sender, _DFenbeRixEvents_FileChangeEvent e);

	public class _DFenbeRixEvents_StateChangeEvent
	{
		/// <summary>
		/// Stored as given. StateChange and DepoRunState use two separate classes of the same
		/// shape, so a handler written for one cannot be attached to the other.
		/// </summary>
		public short sState;
		public _DFenbeRixEvents_StateChangeEvent(short sState)
		{
			this.sState = sState;
		}
	}

	public delegate void _DFenbeRixEvents_StateChangeEventHandler(object sender, _DFenbeRixEvents_StateChangeEvent e);

	public class _DFenbeRixEvents_DepoRunStateEvent
	{
		public short sState;
		public _DFenbeRixEvents_DepoRunStateEvent(short sState)
		{
			this.sState = sState;
		}
	}

	public delegate void _DFenbeRixEvents_DepoRunStateEventHandler(object sender, _DFenbeRixEvents_DepoRunStateEvent e);

	public class _DFenbeRixEvents_LineChangeEvent
	{
		/// <summary>
		/// The int is copied as given; no range is checked here.
		/// </summary>
		public int pLine;
		public _DFenbeRixEvents_LineChangeEvent(int pLine)
		{
			this.pLine = pLine;
		}
	}

	public delegate void _DFenbeRixEvents_LineChangeEventHandler(object sender, _DFenbeRixEvents_LineChangeEvent e);

	public class _DFenbeRixEvents_DepoRunTimeEvent
	{
		public double dTime;
		public _DFenbeRixEvents_DepoRunTimeEvent(double dTime)
		{
			this.dTime = dTime;
		}
	}

	public delegate void _DFenbeRixEvents_DepoRunTimeEventHandler(object sender, _DFenbeRixEvents_DepoRunTimeEvent e);

	public class _DFenbeRixEvents_DesignationTimeEvent
	{
		public double dTime;
		public _DFenbeRixEvents_DesignationTimeEvent(double dTime)
		{
			this.dTime = dTime;
		}
	}

	public delegate void _DFenbeRixEvents_DesignationTimeEventHandler(object sender, _DFenbeRixEvents_DesignationTimeEvent e);

	/// <summary>
	/// Both times are double, so swapping the constructor's arguments compiles and silently swaps
	/// dDepoRun with dDesignation. For example, (12.5, 3.0) stores dDepoRun 12.5 and dDesignation
	/// 3.0.
	/// </summary>
	public class _DFenbeRixEvents_ElapsedTimesEvent
	{
		public double dDepoRun;
		public double dDesignation;
		public _DFenbeRixEvents_ElapsedTimesEvent(double dDepoRun, double dDesignation)
		{
			this.dDepoRun = dDepoRun;
			this.dDesignation = dDesignation;
		}
	}

	public delegate void _DFenbeRixEvents_ElapsedTimesEventHandler(object sender, _DFenbeRixEvents_ElapsedTimesEvent e);

	public class _DFenbeRixEvents_DesignationChangeEvent
	{
		public int lId;
		public int lOrder;
		/// <summary>
		/// lId and lOrder are both int, so the compiler does not catch arguments passed in the
		/// wrong order.
		/// </summary>
		public _DFenbeRixEvents_DesignationChangeEvent(int lId, int lOrder)
		{
			this.lId = lId;
			this.lOrder = lOrder;
		}
	}

	public delegate void _DFenbeRixEvents_DesignationChangeEventHandler(object sender, _DFenbeRixEvents_DesignationChangeEvent e);

	public class _DFenbeRixEvents_LinkChangeEvent
	{
		public string lpszBarcode;
		public int lId;
		public int lFlags;
		/// <summary>
		/// The constructor copies lpszBarcode without a null check. lFlags stays one int whose bits
		/// are not split out here.
		/// </summary>
		public _DFenbeRixEvents_LinkChangeEvent(string lpszBarcode, int lId, int lFlags)
		{
			this.lpszBarcode = lpszBarcode;
			this.lId = lId;
			this.lFlags = lFlags;
		}
	}

	public delegate void _DFenbeRixEvents_LinkChangeEventHandler(object sender, _DFenbeRixEvents_LinkChangeEvent e);

	public class _DFenbeRixEvents_MouseDblClickEvent
	{
		public short sButton;
		public int x;
		public int y;
		/// <summary>
		/// sButton is a short, like button in the mouse down, move and up classes, but this class
		/// has no shift field.
		/// </summary>
		public _DFenbeRixEvents_MouseDblClickEvent(short sButton, int x, int y)
		{
			this.sButton = sButton;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _DFenbeRixEvents_MouseDblClickEventHandler(object sender, _DFenbeRixEvents_MouseDblClickEvent e);

	public class _DFenbeRixEvents_PositionChangeEvent
	{
		public double dPosition;
		public _DFenbeRixEvents_PositionChangeEvent(double dPosition)
		{
			this.dPosition = dPosition;
		}
	}

	public delegate void _DFenbeRixEvents_PositionChangeEventHandler(object sender, _DFenbeRixEvents_PositionChangeEvent e);

	/// <summary>
	/// level is the one field beyond the three strings it shares with the diagnostic class. All the
	/// strings are stored as given, null included.
	/// </summary>
	public class _DFenbeRixEvents_VelneTecErrorEvent
	{
		public string module;
		public string method;
		public short level;
		public string message;
		public _DFenbeRixEvents_VelneTecErrorEvent(string module, string method, short level, string message)
		{
			this.module = module;
			this.method = method;
			this.level = level;
			this.message = message;
		}
	}

	public delegate void _DFenbeRixEvents_VelneTecErrorEventHandler(object sender, _DFenbeRixEvents_VelneTecErrorEvent e);

	/// <summary>
	/// Same fields as the error class minus level. A handler of both tells them apart by the event
	/// raised, not by the argument's contents.
	/// </summary>
	public class _DFenbeRixEvents_VelneTecDiagnosticEvent
	{
		public string module;
		public string method;
		public string message;
		public _DFenbeRixEvents_VelneTecDiagnosticEvent(string module, string method, string message)
		{
			this.module = module;
			this.method = method;
			this.message = message;
		}
	}

	public delegate void _DFenbeRixEvents_VelneTecDiagnosticEventHandler(object sender, _DFenbeRixEvents_VelneTecDiagnosticEvent e);

	/// <summary>
	/// The mouse down, move and up classes share one field layout but are distinct types with
	/// distinct delegates, so one handler method cannot be attached to all three as it stands.
	/// </summary>
	public class _DFenbeRixEvents_MouseDownEvent
	{
		public short button;
		public short shift;
		public int x;
		public int y;
		public _DFenbeRixEvents_MouseDownEvent(short button, short shift, int x, int y)
		{
			this.button = button;
			this.shift = shift;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _DFenbeRixEvents_MouseDownEventHandler(object sender, _DFenbeRixEvents_MouseDownEvent e);

	public class _DFenbeRixEvents_MouseMoveEvent
	{
		public short button;
		public short shift;
		public int x;
		public int y;
		public _DFenbeRixEvents_MouseMoveEvent(short button, short shift, int x, int y)
		{
			this.button = button;
			this.shift = shift;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _DFenbeRixEvents_MouseMoveEventHandler(object sender, _DFenbeRixEvents_MouseMoveEvent e);

	public class _DFenbeRixEvents_MouseUpEvent
	{
		public short button;
		public short shift;
		public int x;
		public int y;
		public _DFenbeRixEvents_MouseUpEvent(short button, short shift, int x, int y)
		{
			this.button = button;
			this.shift = shift;
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// Each delegate pairs with the event of the same name above and with the RaiseOn method that
	/// invokes it. Changing one of the three means changing all of them.
	/// </summary>
	public delegate void _DFenbeRixEvents_MouseUpEventHandler(object sender, _DFenbeRixEvents_MouseUpEvent e);
}
