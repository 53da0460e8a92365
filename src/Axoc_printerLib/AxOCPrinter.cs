/*
 * Windows Forms wrapper of the printing ActiveX control (OCPrinter). Each member forwards to the
 * control's _DOCPrinter interface; each RaiseOn method, called by AxOCPrinterEventMulticaster, raises
 * the matching event with the control as sender. Under Mono there is no COM, so the wrapper holds the
 * printer stand-in (oc_printerLib.OCPrinterStandIn) as its control and AxHost never creates a COM object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Axoc_printerLib
{
	/// <summary>
	/// The class ID in the Clsid attribute matches the string passed to the base constructor.
	/// DefaultEvent makes StartJob the event the designer wires up when the control is
	/// double-clicked.
	/// </summary>
	[AxHost.Clsid("{e153eea4-b024-459f-a4a7-23a29e4ea4c3}"), DesignTimeVisible(true), DefaultEvent("StartJob")]
	public class AxOCPrinter : AxHost
	{
		/// <summary>
		/// The constructor is the only code in this class that assigns this field. Each member
		/// below tests it for null and throws InvalidActiveXStateException, naming the member and
		/// the kind of access, instead of failing with a NullReferenceException.
		/// </summary>
		private oc_printerLib._DOCPrinter ocx;

		/// <summary>
		/// The base constructor gets the class ID without braces. The wrapper passes itself to the
		/// object it creates, so that object holds a reference back to this control from the moment
		/// it exists.
		/// </summary>
		public AxOCPrinter() : base("e153eea4-b024-459f-a4a7-23a29e4ea4c3")
		{
			// No COM here: the stand-in is the printer.
			ocx = new oc_printerLib.OCPrinterStandIn(this);
		}

		// AxHost would create the COM control here; the printer has nothing to show.
		protected override void CreateHandle()
		{
		}

		// Mono's AxHost.ProcessMnemonic throws for every key a form offers its controls; the stand-in has no mnemonics.
		protected override bool ProcessMnemonic(char charCode)
		{
			// Returning false tells the form that this control did not handle the key, so mnemonic
			// processing moves on to the other controls.
			return false;
		}

		// Mono's AxHost cannot change visibility; the control is never shown.
		protected override void SetVisibleCore(bool value)
		{
		}

		/// <summary>
		/// Hidden keeps the designer from writing this property into generated initialization code,
		/// so Printer is only ever set at run time. The same attribute on the other properties has
		/// the same effect.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Printer
		{
			get
			{
				// Each accessor checks the field before forwarding. The exception's invoke kind,
				// PropertyGet or PropertySet, tells the caller which direction of access failed.
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Printer", AxHost.ActiveXInvokeKind.PropertyGet);
				// The value is returned exactly as the control gives it. Null or empty strings
				// pass through unchanged in both directions.
				return ocx.Printer;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Printer", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Printer = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string TemplateName
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("TemplateName", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.TemplateName;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("TemplateName", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.TemplateName = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string JobName
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("JobName", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.JobName;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("JobName", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.JobName = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SettingsFile
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("SettingsFile", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.SettingsFile;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("SettingsFile", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.SettingsFile = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string BarcodeFont
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("BarcodeFont", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.BarcodeFont;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("BarcodeFont", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.BarcodeFont = value;
			}
		}

		/// <summary>
		/// Copies is a 16-bit short, matching the control's interface. The wrapper passes any value
		/// through and does no range check of its own.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short Copies
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Copies", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Copies;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("Copies", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Copies = value;
			}
		}

		/// <summary>
		/// The flag bits are passed through as a plain int. Their meaning is defined by the
		/// control, not by this wrapper.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PrintJobFlags
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("PrintJobFlags", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.PrintJobFlags;
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("PrintJobFlags", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.PrintJobFlags = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual System.Drawing.Color CalloutFrameColor
		{
			get
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("CalloutFrameColor", AxHost.ActiveXInvokeKind.PropertyGet);
				// The uint-to-int cast keeps every bit under C#'s default unchecked context. OLE
				// colors with the high byte set, which mark system colors, therefore reach FromOle
				// as negative ints. Example: 0x000000FF holds red in its low byte and comes back
				// as red.
				return System.Drawing.ColorTranslator.FromOle((int)ocx.CalloutFrameColor);
			}
			set
			{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException("CalloutFrameColor", AxHost.ActiveXInvokeKind.PropertySet);
				// ToOle reverses the mapping. Red becomes 0xFF, and a system color becomes a value
				// with its high bit set, which the cast to uint keeps unchanged.
				ocx.CalloutFrameColor = (uint)System.Drawing.ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// Every method from here on follows the same check-then-forward pattern. The short or
		/// sbyte status each returns comes straight from the control and is not interpreted or
		/// checked here.
		/// </summary>
		public virtual short ClearQueue()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("ClearQueue", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.ClearQueue();
		}

		/// <summary>
		/// The string is handed to the control unchanged. Nothing in this wrapper keeps its own
		/// copy of the queue.
		/// </summary>
		public virtual short AddQueue(string bszString)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("AddQueue", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.AddQueue(bszString);
		}

		public virtual short Print()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Print", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Print();
		}

		/// <summary>
		/// Visibility is passed as a short and read back as an sbyte, not as a bool. The wrapper
		/// converts neither, so callers must use whatever values the control expects.
		/// </summary>
		public virtual short SetDataFieldVisible(string bszTemplate, short sIndex, short bVisible)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetDataFieldVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetDataFieldVisible(bszTemplate, sIndex, bVisible);
		}

		/// <summary>
		/// All four arguments are forwarded unchanged, including the 32-bit field id and the 16-bit
		/// font size.
		/// </summary>
		public virtual short SetTextFieldProps(int lId, string bszName, short bVisible, short sFontSize)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetTextFieldProps", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetTextFieldProps(lId, bszName, bVisible, sFontSize);
		}

		public virtual sbyte GetDataFieldEnabled(string bszTemplate, short sIndex)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetDataFieldEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetDataFieldEnabled(bszTemplate, sIndex);
		}

		public virtual sbyte GetDataFieldVisible(string bszTemplate, short sIndex)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetDataFieldVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetDataFieldVisible(bszTemplate, sIndex);
		}

		public virtual short Initialize()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.Initialize();
		}

		public virtual short EnumFields(string bszTemplate, short bDataFields)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("EnumFields", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.EnumFields(bszTemplate, bDataFields);
		}

		/// <summary>
		/// The window handle is forwarded exactly as the int the caller supplies.
		/// </summary>
		public virtual sbyte SetPrinterProperties(int hWnd)
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetPrinterProperties", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetPrinterProperties(hWnd);
		}

		/// <summary>
		/// Only a status comes back from this call. Any per-printer data would have to arrive
		/// through the FirstPrinter and NextPrinter events declared below.
		/// </summary>
		public virtual short EnumPrinters()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("EnumPrinters", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.EnumPrinters();
		}

		public virtual string GetDefaultPrinter()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("GetDefaultPrinter", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetDefaultPrinter();
		}

		/// <summary>
		/// EnumTemplates returns only a status, just as EnumPrinters does.
		/// </summary>
		public virtual short EnumTemplates()
		{
			if (ocx == null) throw new AxHost.InvalidActiveXStateException("EnumTemplates", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.EnumTemplates();
		}

		/// <summary>
		/// These are field-like events, so subscribers are stored in delegates on this control.
		/// Within this class, only the matching RaiseOn method invokes each one.
		/// </summary>
		public event _DOCPrinterEvents_StartJobEventHandler StartJob;
		public event _DOCPrinterEvents_EndJobEventHandler EndJob;
		public event _DOCPrinterEvents_FirstPrinterEventHandler FirstPrinter;
		public event _DOCPrinterEvents_NextPrinterEventHandler NextPrinter;
		public event _DOCPrinterEvents_FirstTemplateEventHandler FirstTemplate;
		public event _DOCPrinterEvents_NextTemplateEventHandler NextTemplate;
		public event _DOCPrinterEvents_FirstDataFieldEventHandler FirstDataField;
		public event _DOCPrinterEvents_NextDataFieldEventHandler NextDataField;
		public event _DOCPrinterEvents_FirstTextFieldEventHandler FirstTextField;
		public event _DOCPrinterEvents_NextTextFieldEventHandler NextTextField;
		/// <summary>
		/// The event name is kept exactly as it appears in the control's event interface.
		/// </summary>
		public event _DOCPrinterEvents_VelneTecErrorEventHandler VelneTecError;
		public event _DOCPrinterEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic;

		/// <summary>
		/// Internal, so only code in this assembly can raise the event. With no subscribers the
		/// call does nothing. The sender is passed through as given, not replaced with this.
		/// </summary>
		internal void RaiseOnStartJob(object sender, _DOCPrinterEvents_StartJobEvent e)
		{
			// Handlers run in subscription order on the thread that called this method. An
			// exception thrown by one handler stops the handlers after it and propagates back to
			// the caller.
			if (StartJob != null) StartJob(sender, e);
		}

		internal void RaiseOnEndJob(object sender, _DOCPrinterEvents_EndJobEvent e)
		{
			if (EndJob != null) EndJob(sender, e);
		}

		internal void RaiseOnFirstPrinter(object sender, _DOCPrinterEvents_FirstPrinterEvent e)
		{
			if (FirstPrinter != null) FirstPrinter(sender, e);
		}

		internal void RaiseOnNextPrinter(object sender, _DOCPrinterEvents_NextPrinterEvent e)
		{
			if (NextPrinter != null) NextPrinter(sender, e);
		}

		internal void RaiseOnFirstTemplate(object sender, _DOCPrinterEvents_FirstTemplateEvent e)
		{
			if (FirstTemplate != null) FirstTemplate(sender, e);
		}

		internal void RaiseOnNextTemplate(object sender, _DOCPrinterEvents_NextTemplateEvent e)
		{
			if (NextTemplate != null) NextTemplate(sender, e);
		}

		internal void RaiseOnFirstDataField(object sender, _DOCPrinterEvents_FirstDataFieldEvent e)
		{
			if (FirstDataField != null) FirstDataField(sender, e);
		}

		internal void RaiseOnNextDataField(object sender, _DOCPrinterEvents_NextDataFieldEvent e)
		{
			if (NextDataField != null) NextDataField(sender, e);
		}

		internal void RaiseOnFirstTextField(object sender, _DOCPrinterEvents_FirstTextFieldEvent e)
		{
			if (FirstTextField != null) FirstTextField(sender, e);
		}

		internal void RaiseOnNextTextField(object sender, _DOCPrinterEvents_NextTextFieldEvent e)
		{
			if (NextTextField != null) NextTextField(sender, e);
		}

		internal void RaiseOnVelneTecError(object sender, _DOCPrinterEvents_VelneTecErrorEvent e)
		{
			if (VelneTecError != null) VelneTecError(sender, e);
		}

		internal void RaiseOnVelneTecDiagnostic(object sender, _DOCPrinterEvents_VelneTecDiagnosticEvent e)
		{
			// Diagnostic events follow the same rules as every other RaiseOn method. The event
			// argument object goes to each handler unchanged.
			if (VelneTecDiagnostic != null) VelneTecDiagnostic(sender, e);
		}
	}
}
