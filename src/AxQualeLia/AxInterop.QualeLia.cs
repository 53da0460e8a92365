using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace AxQualeLia
{
	/// <summary>
	/// Windows Forms wrapper class for the OCImage ActiveX control
	/// </summary>
	[AxHost.ClsidAttribute("{3f77089b-7f95-4c31-bca0-f2fb77820453}"), DefaultEvent("CreateCallout"), DesignTimeVisible(true)]
	public class AxOCImage : AxHost
	{
		#region Private variables
		private QualeLia._DOCImage ocx;

		private AxOCImageEventMulticaster eventMulticaster;

		private AxHost.ConnectionPointCookie cookie;

		private _DOCImageEvents_CreateCalloutEventHandler _createCalloutEvent;

		private _DOCImageEvents_DestroyCalloutEventHandler _destroyCalloutEvent;

		private _DOCImageEvents_SelectPaneEventHandler _selectPaneEvent;

		private _DOCImageEvents_OpenTextBoxEventHandler _openTextBoxEvent;

		private _DOCImageEvents_CloseTextBoxEventHandler _closeTextBoxEvent;

		private _DOCImageEvents_StartTextEditEventHandler _startTextEditEvent;

		private _DOCImageEvents_StopTextEditEventHandler _stopTextEditEvent;

		private _DOCImageEvents_RotatorStateChangeEventHandler _rotatorStateChangeEvent;

		private _DOCImageEvents_VelneTecErrorEventHandler _velneTecErrorEvent;

		private _DOCImageEvents_VelneTecDiagnosticEventHandler _velneTecDiagnosticEvent;

		#endregion
		/// <summary>
		/// Constructor for the AxOCImage wrapper class
		/// </summary>
		public AxOCImage() : base("3f77089b-7f95-4c31-bca0-f2fb77820453")
		{
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
			// No COM here: the stand-in is the control.
			ocx = new QualeLia.OCImageStandIn(this);
		}

		// AxHost would create the COM control here; the stand-in shows itself beside the wrapper.
		protected override void CreateHandle()
		{
		}

		// Mono's AxHost.ProcessMnemonic throws for every key a form offers its controls; the stand-in has no mnemonics.
		protected override bool ProcessMnemonic(char charCode)
		{
			return false;
		}

		/// <summary>
		/// OLE filename to use for LEFT image
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
		public virtual string LeftFilename
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LeftFilename", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LeftFilename;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LeftFilename", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.LeftFilename = value;
			}
		}

		/// <summary>
		/// OLE filename to use for RIGHT image
		/// </summary>
		[DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string RightFilename
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RightFilename", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.RightFilename;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RightFilename", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.RightFilename = value;
			}
		}

		/// <summary>
		/// TRUE to fit image to window after loading
		/// </summary>
		[DispId(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte FitToWindow
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("FitToWindow", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.FitToWindow;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("FitToWindow", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.FitToWindow = value;
			}
		}

		/// <summary>
		/// TRUE to keep aspect ratio when zooming
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(4)]
		public virtual sbyte KeepAspect
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("KeepAspect", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.KeepAspect;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("KeepAspect", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.KeepAspect = value;
			}
		}

		/// <summary>
		/// TRUE to inhibit scrollbars after zoom or load
		/// </summary>
		[DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte HideScrollBars
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HideScrollBars", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.HideScrollBars;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HideScrollBars", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.HideScrollBars = value;
			}
		}

		/// <summary>
		/// Maximum zoom allowed in FitToWin mode
		/// </summary>
		[DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short MaxZoomFactor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MaxZoomFactor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.MaxZoomFactor;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MaxZoomFactor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.MaxZoomFactor = value;
			}
		}

		/// <summary>
		/// Amount to pan image during arrow key press, as a percentage
		/// </summary>
		[DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short PanPercent
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PanPercent", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PanPercent;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PanPercent", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PanPercent = value;
			}
		}

		/// <summary>
		/// Control's reaction to file load with regard to zoom state
		/// </summary>
		[DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short ZoomOnLoad
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomOnLoad", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ZoomOnLoad;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomOnLoad", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ZoomOnLoad = value;
			}
		}

		/// <summary>
		/// Set to 1 to zoom image to rectangle in ShowImageData
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(9)]
		public virtual sbyte ZoomToRect
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomToRect", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ZoomToRect;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomToRect", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ZoomToRect = value;
			}
		}

		/// <summary>
		/// Current active pane (UI_PANE_LEFT or UI_PANE_RIGHT)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(10)]
		public virtual short ActivePane
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ActivePane", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ActivePane;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ActivePane", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ActivePane = value;
			}
		}

		/// <summary>
		/// TRUE to split control into two independent panes
		/// </summary>
		[DispId(11), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte SplitScreen
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitScreen", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SplitScreen;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitScreen", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SplitScreen = value;
			}
		}

		/// <summary>
		/// TRUE to use horizontal split
		/// </summary>
		[DispId(12), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte SplitHorizontal
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitHorizontal", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SplitHorizontal;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitHorizontal", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SplitHorizontal = value;
			}
		}

		/// <summary>
		/// UI_BITONAL_STANDARD := 1:1, UI_BITONAL_ENHANCED := scaled to current resolution
		/// </summary>
		[DispId(13), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short BitonalScaling
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BitonalScaling", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.BitonalScaling;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BitonalScaling", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.BitonalScaling = value;
			}
		}

		/// <summary>
		/// TRUE to use shaded callouts versus transparent
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(14)]
		public virtual sbyte ShadedCallouts
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ShadedCallouts", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ShadedCallouts;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ShadedCallouts", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ShadedCallouts = value;
			}
		}

		/// <summary>
		/// Level of percent white to use as shaded callout threshold
		/// </summary>
		[DispId(15), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short ShadedGrayscale
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ShadedGrayscale", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ShadedGrayscale;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ShadedGrayscale", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ShadedGrayscale = value;
			}
		}

		/// <summary>
		/// The color to fill in when rotating
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(16), ComAliasName("System.UInt32")]
		public virtual Color RotatorFillColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RotatorFillColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.RotatorFillColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RotatorFillColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.RotatorFillColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// Action taken when user "drags" mouse over image
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(17)]
		public virtual short Action
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Action", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Action;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Action", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Action = value;
			}
		}

		/// <summary>
		/// Sets default annotation tool for callouts
		/// </summary>
		[DispId(18), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short AnnTool
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnTool", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnTool;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnTool", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnTool = value;
			}
		}

		/// <summary>
		/// The thickness to use for drawing annotation tools
		/// </summary>
		[DispId(19), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short AnnToolThickness
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnToolThickness", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnToolThickness;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnToolThickness", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnToolThickness = value;
			}
		}

		/// <summary>
		/// The color to use for highlight/line/arrow annotations
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(20), ComAliasName("System.UInt32")]
		public virtual Color AnnToolColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnToolColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.AnnToolColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnToolColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnToolColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The color to use for redaction callouts
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(21), ComAliasName("System.UInt32")]
		public virtual Color RedactColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RedactColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.RedactColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("RedactColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.RedactColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The color to use when highlighting existing callouts
		/// </summary>
		[DispId(22), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ComAliasName("System.UInt32")]
		public virtual Color HighlightColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HighlightColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.HighlightColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HighlightColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.HighlightColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The overall color of all callouts
		/// </summary>
		[ComAliasName("System.UInt32"), DispId(23), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color CalloutColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.CalloutColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.CalloutColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The thickness of the callout frame
		/// </summary>
		[DispId(24), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short CalloutFrameThickness
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutFrameThickness", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.CalloutFrameThickness;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutFrameThickness", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.CalloutFrameThickness = value;
			}
		}

		/// <summary>
		/// The color of the callout frame
		/// </summary>
		[DispId(25), ComAliasName("System.UInt32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color CalloutFrameColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutFrameColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.CalloutFrameColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutFrameColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.CalloutFrameColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The color of the callout handles
		/// </summary>
		[DispId(26), ComAliasName("System.UInt32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color CalloutHandleColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutHandleColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.CalloutHandleColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CalloutHandleColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.CalloutHandleColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The thickness of the dividing line for a split screen
		/// </summary>
		[DispId(27), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short SplitFrameThickness
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitFrameThickness", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SplitFrameThickness;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitFrameThickness", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SplitFrameThickness = value;
			}
		}

		/// <summary>
		/// The color of the dividing line for a split screen
		/// </summary>
		[DispId(28), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ComAliasName("System.UInt32")]
		public virtual Color SplitFrameColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitFrameColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.SplitFrameColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SplitFrameColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SplitFrameColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// The name of the font to use for annotations
		/// </summary>
		[DispId(29), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string AnnFontName
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontName;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontName = value;
			}
		}

		/// <summary>
		/// The font size to use for annotations
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(30)]
		public virtual short AnnFontSize
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontSize", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontSize;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontSize", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontSize = value;
			}
		}

		/// <summary>
		/// TRUE to use bold annotation font
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(31)]
		public virtual sbyte AnnFontBold
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontBold", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontBold;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontBold", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontBold = value;
			}
		}

		/// <summary>
		/// TRUE to use strike-through annotation font
		/// </summary>
		[DispId(32), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte AnnFontStrikeThrough
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontStrikeThrough", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontStrikeThrough;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontStrikeThrough", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontStrikeThrough = value;
			}
		}

		/// <summary>
		/// TRUE to use underline annotation font
		/// </summary>
		[DispId(33), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte AnnFontUnderline
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontUnderline", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontUnderline;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontUnderline", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontUnderline = value;
			}
		}

		/// <summary>
		/// TRUE to print callouts (used on next call to PrintDC())
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(34)]
		public virtual sbyte PrintCallouts
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintCallouts", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PrintCallouts;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintCallouts", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PrintCallouts = value;
			}
		}

		/// <summary>
		/// TRUE to print callout borders (frames)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(35)]
		public virtual sbyte PrintCalloutBorders
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintCalloutBorders", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PrintCalloutBorders;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintCalloutBorders", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PrintCalloutBorders = value;
			}
		}

		/// <summary>
		/// TRUE to print border around page
		/// </summary>
		[DispId(36), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte PrintBorder
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorder", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PrintBorder;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorder", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PrintBorder = value;
			}
		}

		/// <summary>
		/// Color to use when printing border around page
		/// </summary>
		[ComAliasName("System.UInt32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(37)]
		public virtual Color PrintBorderColor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ColorTranslator.FromOle((int)ocx.PrintBorderColor);
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorderColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PrintBorderColor = (uint)ColorTranslator.ToOle(value);
			}
		}

		/// <summary>
		/// Weight of page border in points 
		/// </summary>
		[DispId(38), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual float PrintBorderThickness
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorderThickness", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PrintBorderThickness;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintBorderThickness", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PrintBorderThickness = value;
			}
		}

		/// <summary>
		/// TRUE to use italic annotation font
		/// </summary>
		[DispId(39), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte AnnFontItalic
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontItalic", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AnnFontItalic;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AnnFontItalic", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.AnnFontItalic = value;
			}
		}

		/// <summary>
		/// Rotation threshold in degrees before automatically landscaping the image (paper landscape -- not screen landscape)
		/// </summary>
		[DispId(40), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual float MaxRotator
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MaxRotator", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.MaxRotator;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MaxRotator", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.MaxRotator = value;
			}
		}

		/// <summary>
		/// Rotation threshold in degrees needed to allow landscaping the image (paper landscape -- not screen landscape)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(41)]
		public virtual float MinRotator
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MinRotator", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.MinRotator;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("MinRotator", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.MinRotator = value;
			}
		}

		/// <summary>
		/// Space to use between panes when split screen is TRUE
		/// </summary>
		[DispId(42), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short PaneSeparation
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PaneSeparation", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PaneSeparation;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PaneSeparation", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PaneSeparation = value;
			}
		}

		/// <summary>
		/// PDF resolution to use when loading PDF file (0 = use default from registry)
		/// </summary>
		[DispId(43), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PDFXResolution
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFXResolution", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFXResolution;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFXResolution", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFXResolution = value;
			}
		}

		/// <summary>
		/// PDF resolution in Y-dir (VDPI) (0 = same as X resolution)
		/// </summary>
		[DispId(44), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PDFYResolution
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFYResolution", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFYResolution;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFYResolution", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFYResolution = value;
			}
		}

		/// <summary>
		/// Bit depth to use when rendering PDF
		/// </summary>
		[DispId(45), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PDFDisplayDepth
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFDisplayDepth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFDisplayDepth;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFDisplayDepth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFDisplayDepth = value;
			}
		}

		/// <summary>
		/// Threshold of white for rendering PDF graphics (0-255)
		/// </summary>
		[DispId(46), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PDFGraphicsAlpha
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFGraphicsAlpha", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFGraphicsAlpha;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFGraphicsAlpha", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFGraphicsAlpha = value;
			}
		}

		/// <summary>
		/// Threshold of white for rendering PDF text (0-255)
		/// </summary>
		[DispId(47), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PDFTextAlpha
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFTextAlpha", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFTextAlpha;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFTextAlpha", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFTextAlpha = value;
			}
		}

		/// <summary>
		/// If TRUE, use font filenames in PDF resources, else screen fonts
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(48)]
		public virtual sbyte PDFUseLibFonts
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFUseLibFonts", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PDFUseLibFonts;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PDFUseLibFonts", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PDFUseLibFonts = value;
			}
		}

		/// <summary>
		/// If TRUE, ignore MouseDblClick events, else treat them like MouseDown events
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(49)]
		public virtual sbyte IgnoreDblClicks
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("IgnoreDblClicks", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.IgnoreDblClicks;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("IgnoreDblClicks", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.IgnoreDblClicks = value;
			}
		}

		/// <summary>
		/// Small rotation increment when using RotateSmall()
		/// </summary>
		[DispId(50), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual float SmallRotation
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SmallRotation", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SmallRotation;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SmallRotation", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SmallRotation = value;
			}
		}

		/// <summary>
		/// Large rotation increment when using RotateLarge()
		/// </summary>
		[DispId(51), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual float LargeRotation
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LargeRotation", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LargeRotation;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LargeRotation", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.LargeRotation = value;
			}
		}

		/// <summary>
		/// Major version no. (x.n.n.n)
		/// </summary>
		[DispId(256), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short VerMajor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerMajor;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerMajor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerMajor = value;
			}
		}

		/// <summary>
		/// Minor version no. (n.x.n.n)
		/// </summary>
		[DispId(257), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short VerMinor
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerMinor;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerMinor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerMinor = value;
			}
		}

		/// <summary>
		/// Update no. (n.n.x.n)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(258)]
		public virtual short VerUpdate
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerUpdate;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerUpdate", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerUpdate = value;
			}
		}

		/// <summary>
		/// Build no. (n.n.n.x)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(259)]
		public virtual short VerBuild
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerBuild;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerBuild", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerBuild = value;
			}
		}

		/// <summary>
		/// x.x.x.x version string
		/// </summary>
		[DispId(260), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VerTextFull
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerTextFull;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerTextFull", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerTextFull = value;
			}
		}

		/// <summary>
		/// x.x short version string
		/// </summary>
		[DispId(261), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VerTextShort
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerTextShort;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerTextShort", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerTextShort = value;
			}
		}

		/// <summary>
		/// Build date as mm/dd/yyyy
		/// </summary>
		[DispId(262), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VerBuildDate
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerBuildDate;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerBuildDate", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerBuildDate = value;
			}
		}

		/// <summary>
		/// Plugin name
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(263)]
		public virtual string VerName
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerName;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerName = value;
			}
		}

		/// <summary>
		/// Plugin description
		/// </summary>
		[DispId(264), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VerDescription
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerDescription;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerDescription", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerDescription = value;
			}
		}

		/// <summary>
		/// Plugin path 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(265)]
		public virtual string VerLocation
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerLocation;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerLocation", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerLocation = value;
			}
		}

		/// <summary>
		/// Plugin GUID
		/// </summary>
		[DispId(266), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VerCLSID
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerCLSID;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerCLSID", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerCLSID = value;
			}
		}

		/// <summary>
		/// Packed version as x:xx:xx:xxxx
		/// </summary>
		[DispId(267), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int VerPacked
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.VerPacked;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VerPacked", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.VerPacked = value;
			}
		}

		/// <summary>
		/// The background color of the control
		/// </summary>
		[DispId(-501), Browsable(true), ComAliasName("System.UInt32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				// Mono's AxHost.PropsValid throws; the stand-in's properties are always valid.
				if ((object)ocx != null)
				{
					return ColorTranslator.FromOle((int)ocx.BackColor);
				}
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if ((object)ocx != null)
				{
					ocx.BackColor = (uint)ColorTranslator.ToOle(value);
				}
			}
		}

		/// <summary>
		/// Type of border to use
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(-504)]
		public virtual short BorderStyle
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.BorderStyle;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.BorderStyle = value;
			}
		}

		/// <summary>
		/// TRUE to use control; FALSE to disable user input
		/// </summary>
		[DispId(-514), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual sbyte CtlEnabled
		{
			get
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Enabled;
			}
			set
			{
				if ((object)ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Enabled = value;
			}
		}

		/// <summary>
		/// User moused down on a pane, during any 'drag' action, this event will be raised.
		/// </summary>
		public event _DOCImageEvents_CreateCalloutEventHandler CreateCallout
		{
			add
			{
				_DOCImageEvents_CreateCalloutEventHandler createCalloutEventHandler = _createCalloutEvent;
				_DOCImageEvents_CreateCalloutEventHandler createCalloutEventHandler2;
				do
				{
					createCalloutEventHandler2 = createCalloutEventHandler;
					_DOCImageEvents_CreateCalloutEventHandler value2 = (_DOCImageEvents_CreateCalloutEventHandler)Delegate.Combine(createCalloutEventHandler2, value);
					createCalloutEventHandler = System.Threading.Interlocked.CompareExchange(ref _createCalloutEvent, value2, createCalloutEventHandler2);
				}
				while ((object)createCalloutEventHandler != createCalloutEventHandler2);
			}
			remove
			{
				_DOCImageEvents_CreateCalloutEventHandler createCalloutEventHandler = _createCalloutEvent;
				_DOCImageEvents_CreateCalloutEventHandler createCalloutEventHandler2;
				do
				{
					createCalloutEventHandler2 = createCalloutEventHandler;
					_DOCImageEvents_CreateCalloutEventHandler value2 = (_DOCImageEvents_CreateCalloutEventHandler)Delegate.Remove(createCalloutEventHandler2, value);
					createCalloutEventHandler = System.Threading.Interlocked.CompareExchange(ref _createCalloutEvent, value2, createCalloutEventHandler2);
				}
				while ((object)createCalloutEventHandler != createCalloutEventHandler2);
			}
		}

		/// <summary>
		/// User right-clicked a callout and clicked the remove callout from menu. Host app that has indicated the callout
		/// should not be destroyed must remove the callout itself. 
		/// </summary>
		public event _DOCImageEvents_DestroyCalloutEventHandler DestroyCallout
		{
			add
			{
				_DOCImageEvents_DestroyCalloutEventHandler destroyCalloutEventHandler = _destroyCalloutEvent;
				_DOCImageEvents_DestroyCalloutEventHandler destroyCalloutEventHandler2;
				do
				{
					destroyCalloutEventHandler2 = destroyCalloutEventHandler;
					_DOCImageEvents_DestroyCalloutEventHandler value2 = (_DOCImageEvents_DestroyCalloutEventHandler)Delegate.Combine(destroyCalloutEventHandler2, value);
					destroyCalloutEventHandler = System.Threading.Interlocked.CompareExchange(ref _destroyCalloutEvent, value2, destroyCalloutEventHandler2);
				}
				while ((object)destroyCalloutEventHandler != destroyCalloutEventHandler2);
			}
			remove
			{
				_DOCImageEvents_DestroyCalloutEventHandler destroyCalloutEventHandler = _destroyCalloutEvent;
				_DOCImageEvents_DestroyCalloutEventHandler destroyCalloutEventHandler2;
				do
				{
					destroyCalloutEventHandler2 = destroyCalloutEventHandler;
					_DOCImageEvents_DestroyCalloutEventHandler value2 = (_DOCImageEvents_DestroyCalloutEventHandler)Delegate.Remove(destroyCalloutEventHandler2, value);
					destroyCalloutEventHandler = System.Threading.Interlocked.CompareExchange(ref _destroyCalloutEvent, value2, destroyCalloutEventHandler2);
				}
				while ((object)destroyCalloutEventHandler != destroyCalloutEventHandler2);
			}
		}

		/// <summary>
		/// User clicked inside blank area of a pane to make it active.
		/// </summary>
		public event _DOCImageEvents_SelectPaneEventHandler SelectPane
		{
			add
			{
				_DOCImageEvents_SelectPaneEventHandler selectPaneEventHandler = _selectPaneEvent;
				_DOCImageEvents_SelectPaneEventHandler selectPaneEventHandler2;
				do
				{
					selectPaneEventHandler2 = selectPaneEventHandler;
					_DOCImageEvents_SelectPaneEventHandler value2 = (_DOCImageEvents_SelectPaneEventHandler)Delegate.Combine(selectPaneEventHandler2, value);
					selectPaneEventHandler = System.Threading.Interlocked.CompareExchange(ref _selectPaneEvent, value2, selectPaneEventHandler2);
				}
				while ((object)selectPaneEventHandler != selectPaneEventHandler2);
			}
			remove
			{
				_DOCImageEvents_SelectPaneEventHandler selectPaneEventHandler = _selectPaneEvent;
				_DOCImageEvents_SelectPaneEventHandler selectPaneEventHandler2;
				do
				{
					selectPaneEventHandler2 = selectPaneEventHandler;
					_DOCImageEvents_SelectPaneEventHandler value2 = (_DOCImageEvents_SelectPaneEventHandler)Delegate.Remove(selectPaneEventHandler2, value);
					selectPaneEventHandler = System.Threading.Interlocked.CompareExchange(ref _selectPaneEvent, value2, selectPaneEventHandler2);
				}
				while ((object)selectPaneEventHandler != selectPaneEventHandler2);
			}
		}

		/// <summary>
		/// User clicked on a note callout; returns a handle to the note's textbox HWND.
		/// If host app uses CreateWindow() to create the hwnd, it should use the WS_POPUP style
		/// and it will automatically be made a child of the OCImage'd window.
		/// </summary>
		public event _DOCImageEvents_OpenTextBoxEventHandler OpenTextBox
		{
			add
			{
				_DOCImageEvents_OpenTextBoxEventHandler openTextBoxEventHandler = _openTextBoxEvent;
				_DOCImageEvents_OpenTextBoxEventHandler openTextBoxEventHandler2;
				do
				{
					openTextBoxEventHandler2 = openTextBoxEventHandler;
					_DOCImageEvents_OpenTextBoxEventHandler value2 = (_DOCImageEvents_OpenTextBoxEventHandler)Delegate.Combine(openTextBoxEventHandler2, value);
					openTextBoxEventHandler = System.Threading.Interlocked.CompareExchange(ref _openTextBoxEvent, value2, openTextBoxEventHandler2);
				}
				while ((object)openTextBoxEventHandler != openTextBoxEventHandler2);
			}
			remove
			{
				_DOCImageEvents_OpenTextBoxEventHandler openTextBoxEventHandler = _openTextBoxEvent;
				_DOCImageEvents_OpenTextBoxEventHandler openTextBoxEventHandler2;
				do
				{
					openTextBoxEventHandler2 = openTextBoxEventHandler;
					_DOCImageEvents_OpenTextBoxEventHandler value2 = (_DOCImageEvents_OpenTextBoxEventHandler)Delegate.Remove(openTextBoxEventHandler2, value);
					openTextBoxEventHandler = System.Threading.Interlocked.CompareExchange(ref _openTextBoxEvent, value2, openTextBoxEventHandler2);
				}
				while ((object)openTextBoxEventHandler != openTextBoxEventHandler2);
			}
		}

		/// <summary>
		/// The control is finished editing a textbox callout.
		/// </summary>
		public event _DOCImageEvents_CloseTextBoxEventHandler CloseTextBox
		{
			add
			{
				_DOCImageEvents_CloseTextBoxEventHandler closeTextBoxEventHandler = _closeTextBoxEvent;
				_DOCImageEvents_CloseTextBoxEventHandler closeTextBoxEventHandler2;
				do
				{
					closeTextBoxEventHandler2 = closeTextBoxEventHandler;
					_DOCImageEvents_CloseTextBoxEventHandler value2 = (_DOCImageEvents_CloseTextBoxEventHandler)Delegate.Combine(closeTextBoxEventHandler2, value);
					closeTextBoxEventHandler = System.Threading.Interlocked.CompareExchange(ref _closeTextBoxEvent, value2, closeTextBoxEventHandler2);
				}
				while ((object)closeTextBoxEventHandler != closeTextBoxEventHandler2);
			}
			remove
			{
				_DOCImageEvents_CloseTextBoxEventHandler closeTextBoxEventHandler = _closeTextBoxEvent;
				_DOCImageEvents_CloseTextBoxEventHandler closeTextBoxEventHandler2;
				do
				{
					closeTextBoxEventHandler2 = closeTextBoxEventHandler;
					_DOCImageEvents_CloseTextBoxEventHandler value2 = (_DOCImageEvents_CloseTextBoxEventHandler)Delegate.Remove(closeTextBoxEventHandler2, value);
					closeTextBoxEventHandler = System.Threading.Interlocked.CompareExchange(ref _closeTextBoxEvent, value2, closeTextBoxEventHandler2);
				}
				while ((object)closeTextBoxEventHandler != closeTextBoxEventHandler2);
			}
		}

		/// <summary>
		/// Called when in "UI_INTERACT" UIModel if user double-clicks over an existing callout that 'StartTextEditing' is TRUE
		/// The host app should position the "OpenedTextBox" over the callout measured by MeasureCallout(), it
		/// also should set the font the host wants used. The host app should render the current text callout in its OpenedTextBox
		/// HWND.
		/// </summary>
		public event _DOCImageEvents_StartTextEditEventHandler StartTextEdit
		{
			add
			{
				_DOCImageEvents_StartTextEditEventHandler startTextEditEventHandler = _startTextEditEvent;
				_DOCImageEvents_StartTextEditEventHandler startTextEditEventHandler2;
				do
				{
					startTextEditEventHandler2 = startTextEditEventHandler;
					_DOCImageEvents_StartTextEditEventHandler value2 = (_DOCImageEvents_StartTextEditEventHandler)Delegate.Combine(startTextEditEventHandler2, value);
					startTextEditEventHandler = System.Threading.Interlocked.CompareExchange(ref _startTextEditEvent, value2, startTextEditEventHandler2);
				}
				while ((object)startTextEditEventHandler != startTextEditEventHandler2);
			}
			remove
			{
				_DOCImageEvents_StartTextEditEventHandler startTextEditEventHandler = _startTextEditEvent;
				_DOCImageEvents_StartTextEditEventHandler startTextEditEventHandler2;
				do
				{
					startTextEditEventHandler2 = startTextEditEventHandler;
					_DOCImageEvents_StartTextEditEventHandler value2 = (_DOCImageEvents_StartTextEditEventHandler)Delegate.Remove(startTextEditEventHandler2, value);
					startTextEditEventHandler = System.Threading.Interlocked.CompareExchange(ref _startTextEditEvent, value2, startTextEditEventHandler2);
				}
				while ((object)startTextEditEventHandler != startTextEditEventHandler2);
			}
		}

		/// <summary>
		/// If there is a callout being edited in the control, the control will raise this event before it removes the edit box.
		/// If the host app wishes to save the new callout value, it should call StopTextEditSave(), if it wishes to abort, it
		/// should call StopTextEdit. Otherwise the callout will stay in edit mode.
		/// </summary>
		public event _DOCImageEvents_StopTextEditEventHandler StopTextEdit
		{
			add
			{
				_DOCImageEvents_StopTextEditEventHandler stopTextEditEventHandler = _stopTextEditEvent;
				_DOCImageEvents_StopTextEditEventHandler stopTextEditEventHandler2;
				do
				{
					stopTextEditEventHandler2 = stopTextEditEventHandler;
					_DOCImageEvents_StopTextEditEventHandler value2 = (_DOCImageEvents_StopTextEditEventHandler)Delegate.Combine(stopTextEditEventHandler2, value);
					stopTextEditEventHandler = System.Threading.Interlocked.CompareExchange(ref _stopTextEditEvent, value2, stopTextEditEventHandler2);
				}
				while ((object)stopTextEditEventHandler != stopTextEditEventHandler2);
			}
			remove
			{
				_DOCImageEvents_StopTextEditEventHandler stopTextEditEventHandler = _stopTextEditEvent;
				_DOCImageEvents_StopTextEditEventHandler stopTextEditEventHandler2;
				do
				{
					stopTextEditEventHandler2 = stopTextEditEventHandler;
					_DOCImageEvents_StopTextEditEventHandler value2 = (_DOCImageEvents_StopTextEditEventHandler)Delegate.Remove(stopTextEditEventHandler2, value);
					stopTextEditEventHandler = System.Threading.Interlocked.CompareExchange(ref _stopTextEditEvent, value2, stopTextEditEventHandler2);
				}
				while ((object)stopTextEditEventHandler != stopTextEditEventHandler2);
			}
		}

		/// <summary>
		/// Notification that an manual rotation occurred
		/// </summary>
		public event _DOCImageEvents_RotatorStateChangeEventHandler RotatorStateChange
		{
			add
			{
				_DOCImageEvents_RotatorStateChangeEventHandler rotatorStateChangeEventHandler = _rotatorStateChangeEvent;
				_DOCImageEvents_RotatorStateChangeEventHandler rotatorStateChangeEventHandler2;
				do
				{
					rotatorStateChangeEventHandler2 = rotatorStateChangeEventHandler;
					_DOCImageEvents_RotatorStateChangeEventHandler value2 = (_DOCImageEvents_RotatorStateChangeEventHandler)Delegate.Combine(rotatorStateChangeEventHandler2, value);
					rotatorStateChangeEventHandler = System.Threading.Interlocked.CompareExchange(ref _rotatorStateChangeEvent, value2, rotatorStateChangeEventHandler2);
				}
				while ((object)rotatorStateChangeEventHandler != rotatorStateChangeEventHandler2);
			}
			remove
			{
				_DOCImageEvents_RotatorStateChangeEventHandler rotatorStateChangeEventHandler = _rotatorStateChangeEvent;
				_DOCImageEvents_RotatorStateChangeEventHandler rotatorStateChangeEventHandler2;
				do
				{
					rotatorStateChangeEventHandler2 = rotatorStateChangeEventHandler;
					_DOCImageEvents_RotatorStateChangeEventHandler value2 = (_DOCImageEvents_RotatorStateChangeEventHandler)Delegate.Remove(rotatorStateChangeEventHandler2, value);
					rotatorStateChangeEventHandler = System.Threading.Interlocked.CompareExchange(ref _rotatorStateChangeEvent, value2, rotatorStateChangeEventHandler2);
				}
				while ((object)rotatorStateChangeEventHandler != rotatorStateChangeEventHandler2);
			}
		}

		/// <summary>
		/// Runtime error
		/// </summary>
		public event _DOCImageEvents_VelneTecErrorEventHandler VelneTecError
		{
			add
			{
				_DOCImageEvents_VelneTecErrorEventHandler velneTecErrorEventHandler = _velneTecErrorEvent;
				_DOCImageEvents_VelneTecErrorEventHandler velneTecErrorEventHandler2;
				do
				{
					velneTecErrorEventHandler2 = velneTecErrorEventHandler;
					_DOCImageEvents_VelneTecErrorEventHandler value2 = (_DOCImageEvents_VelneTecErrorEventHandler)Delegate.Combine(velneTecErrorEventHandler2, value);
					velneTecErrorEventHandler = System.Threading.Interlocked.CompareExchange(ref _velneTecErrorEvent, value2, velneTecErrorEventHandler2);
				}
				while ((object)velneTecErrorEventHandler != velneTecErrorEventHandler2);
			}
			remove
			{
				_DOCImageEvents_VelneTecErrorEventHandler velneTecErrorEventHandler = _velneTecErrorEvent;
				_DOCImageEvents_VelneTecErrorEventHandler velneTecErrorEventHandler2;
				do
				{
					velneTecErrorEventHandler2 = velneTecErrorEventHandler;
					_DOCImageEvents_VelneTecErrorEventHandler value2 = (_DOCImageEvents_VelneTecErrorEventHandler)Delegate.Remove(velneTecErrorEventHandler2, value);
					velneTecErrorEventHandler = System.Threading.Interlocked.CompareExchange(ref _velneTecErrorEvent, value2, velneTecErrorEventHandler2);
				}
				while ((object)velneTecErrorEventHandler != velneTecErrorEventHandler2);
			}
		}

		/// <summary>
		/// Error/debug information; dependent on preprocessor macros
		/// </summary>
		public event _DOCImageEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic
		{
			add
			{
				_DOCImageEvents_VelneTecDiagnosticEventHandler velneTecDiagnosticEventHandler = _velneTecDiagnosticEvent;
				_DOCImageEvents_VelneTecDiagnosticEventHandler velneTecDiagnosticEventHandler2;
				do
				{
					velneTecDiagnosticEventHandler2 = velneTecDiagnosticEventHandler;
					_DOCImageEvents_VelneTecDiagnosticEventHandler value2 = (_DOCImageEvents_VelneTecDiagnosticEventHandler)Delegate.Combine(velneTecDiagnosticEventHandler2, value);
					velneTecDiagnosticEventHandler = System.Threading.Interlocked.CompareExchange(ref _velneTecDiagnosticEvent, value2, velneTecDiagnosticEventHandler2);
				}
				while ((object)velneTecDiagnosticEventHandler != velneTecDiagnosticEventHandler2);
			}
			remove
			{
				_DOCImageEvents_VelneTecDiagnosticEventHandler velneTecDiagnosticEventHandler = _velneTecDiagnosticEvent;
				_DOCImageEvents_VelneTecDiagnosticEventHandler velneTecDiagnosticEventHandler2;
				do
				{
					velneTecDiagnosticEventHandler2 = velneTecDiagnosticEventHandler;
					_DOCImageEvents_VelneTecDiagnosticEventHandler value2 = (_DOCImageEvents_VelneTecDiagnosticEventHandler)Delegate.Remove(velneTecDiagnosticEventHandler2, value);
					velneTecDiagnosticEventHandler = System.Threading.Interlocked.CompareExchange(ref _velneTecDiagnosticEvent, value2, velneTecDiagnosticEventHandler2);
				}
				while ((object)velneTecDiagnosticEventHandler != velneTecDiagnosticEventHandler2);
			}
		}

		/// <summary>
		/// Print an image directly to a device context, like a printer DC for example.
		/// </summary>
		public virtual short PrintDC(int hDC, short bFullImage, short bAutoRotate, short sLeft, short sTop, short sWidth, short sHeight, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("PrintDC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.PrintDC(hDC, bFullImage, bAutoRotate, sLeft, sTop, sWidth, sHeight, sPane);
			return result;
		}

		/// <summary>
		/// Get the W/H aspect ratio of the pane's output window
		/// </summary>
		public virtual float GetAspectRatio(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetAspectRatio", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			float result = (float)ocx.GetAspectRatio(sPane);
			return result;
		}

		/// <summary>
		/// Get the W/H aspect ratio of the pane's source
		/// </summary>
		public virtual float GetSourceRatio(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSourceRatio", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			float result = (float)ocx.GetSourceRatio(sPane);
			return result;
		}

		/// <summary>
		/// Call this (optionally) before any of the PDF conversion properties (like GraphicsAlpha) are used
		/// </summary>
		public virtual void SetPDFOptions(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetPDFOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetPDFOptions(sPane);
		}

		/// <summary>
		/// Rotate either left or right by the SmallRotation parameter
		/// </summary>
		public virtual void RotateSmall(short sPane, sbyte bCCW, sbyte bRedraw)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RotateSmall", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.RotateSmall(sPane, bCCW, bRedraw);
		}

		/// <summary>
		/// Rotate either left or right by the LargeRotation parameter
		/// </summary>
		public virtual void RotateLarge(short sPane, sbyte bCCW, sbyte bRedraw)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RotateLarge", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.RotateLarge(sPane, bCCW, bRedraw);
		}

		/// <summary>
		/// Windows about box
		/// </summary>
		public virtual void AboutBox()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AboutBox();
		}

		/// <summary>
		/// Store a 32-bit long value with the pane
		/// </summary>
		public virtual void SetUserData(short sPane, int lData)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetUserData", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetUserData(sPane, lData);
		}

		/// <summary>
		/// Fetch the previously stored 32-bit value
		/// </summary>
		public virtual int GetUserData(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetUserData", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			int result = ocx.GetUserData(sPane);
			return result;
		}

		/// <summary>
		/// Zoom back to 100%
		/// </summary>
		public virtual void ZoomNormal(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ZoomNormal", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ZoomNormal(sPane);
		}

		/// <summary>
		/// Zoom until the entire image is displayed vertically
		/// </summary>
		public virtual void ZoomFullHeight(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ZoomFullHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ZoomFullHeight(sPane);
		}
		/// <summary>
		/// Zoom until the entire image is displayed horizontally
		/// </summary>
		public virtual void ZoomFullWidth(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ZoomFullWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ZoomFullWidth(sPane);
		}

		/// <summary>
		/// Get the current zoom factor (1.0 = 100%, 1.5 = 150%, and so on). 
		/// </summary>
		public virtual float GetZoomFactor(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetZoomFactor", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			float result = (float)ocx.GetZoomFactor(sPane);
			return result;
		}

		/// <summary>
		/// Get the current zoom state as defined by UI_ZOOM_* consts
		/// </summary>
		public virtual short GetZoomState(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetZoomState", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.GetZoomState(sPane);
			return result;
		}

		/// <summary>
		/// Manual panning with an enum direction code
		/// </summary>
		public virtual sbyte Pan(short sDirection, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Pan", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			sbyte result = ocx.Pan(sDirection, sPane);
			return result;
		}

		/// <summary>
		/// Get the panning limits (see UI_PAN_STATE)
		/// </summary>
		public virtual short GetPanStates(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetPanStates", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.GetPanStates(sPane);
			return result;
		}

		/// <summary>
		/// Swap contents of left and right panes
		/// </summary>
		public virtual short SwapPanes()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SwapPanes", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.SwapPanes();
			return result;
		}

		/// <summary>
		/// Rotate an image using arbitrary-angle rotation 
		/// </summary>
		public virtual void Rotate(short sPane, double dAngle, int lFlags, uint fillColor)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Rotate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Rotate(sPane, dAngle, lFlags, fillColor);
		}

		/// <summary>
		/// Rotate the last landscape counter-clockwise 
		/// </summary>
		public virtual void RotateCcw(short sPane, sbyte bRedraw)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RotateCcw", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.RotateCcw(sPane, bRedraw);
		}

		/// <summary>
		/// Rotate the last landscape clockwise
		/// </summary>
		public virtual void RotateCw(short sPane, sbyte bRedraw)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RotateCw", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.RotateCw(sPane, bRedraw);
		}

		/// <summary>
		/// Show or hide callouts
		/// </summary>
		public virtual short ShowCallouts(sbyte bShow, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ShowCallouts", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.ShowCallouts(bShow, sPane);
			return result;
		}

		/// <summary>
		/// Rescale callouts to 0-degrees landscape for easier viewing
		/// </summary>
		public virtual short RescaleCallouts()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RescaleCallouts", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.RescaleCallouts();
			return result;
		}

		/// <summary>
		/// Return number of callouts in the current pane
		/// </summary>
		public virtual short GetCalloutCount(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetCalloutCount", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.GetCalloutCount(sPane);
			return result;
		}

		/// <summary>
		/// Return a count of selected callouts
		/// </summary>
		public virtual short GetSelectCount(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSelectCount", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.GetSelectCount(sPane);
			return result;
		}

		/// <summary>
		/// Delete any selected callouts in the control
		/// </summary>
		public virtual short DeleteSelections(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("DeleteSelections", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.DeleteSelections(sPane);
			return result;
		}

		/// <summary>
		/// Delete last annotation drawn
		/// </summary>
		public virtual short DeleteLastAnn(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("DeleteLastAnn", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.DeleteLastAnn(sPane);
			return result;
		}
		/// <summary>
		/// Remove skew from an image
		/// </summary>
		public virtual short Deskew(int lFlags, uint fillColor, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Deskew", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.Deskew(lFlags, fillColor, sPane);
			return result;
		}

		/// <summary>
		/// Remove dust and stray marks from an image
		/// </summary>
		public virtual short Despeckle(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Despeckle", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.Despeckle(sPane);
			return result;
		}

		/// <summary>
		/// Remove floating dots from an image
		/// </summary>
		public virtual short RemoveDots(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RemoveDots", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.RemoveDots(sPane, dMinDiameterInches, dMaxDiameterInches, lFlags);
			return result;
		}

		/// <summary>
		/// Remove edge two holepunch images from an image
		/// </summary>
		public virtual short RemoveHolePunches(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RemoveHolePunches", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.RemoveHolePunches(sPane, dMinDiameterInches, dMaxDiameterInches, lFlags);
			return result;
		}

		/// <summary>
		/// Remove all noise from an image
		/// </summary>
		public virtual short CleanUp(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("CleanUp", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.CleanUp(sPane);
			return result;
		}

		/// <summary>
		/// Remove scanner border from an image
		/// </summary>
		public virtual short RemoveBorders(short sPane, int lBorderPercent, int lWhiteNoise, int lVariance, int lFlags)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RemoveBorders", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.RemoveBorders(sPane, lBorderPercent, lWhiteNoise, lVariance, lFlags);
			return result;
		}

		/// <summary>
		/// Set annotation properties
		/// </summary>
		public virtual void SetAnnProperties()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetAnnProperties", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetAnnProperties();
		}

		/// <summary>
		/// Get the current back color, generally used when manipulating callouts
		/// </summary>
		public virtual Color GetColor()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetColor", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			uint lOleColor = ocx.GetColor();
			return ColorTranslator.FromOle((int)lOleColor);
		}

		/// <summary>
		/// Set the background color of the callout when it is selected
		/// </summary>
		public virtual void SetColor(uint lColor)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetColor", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetColor(lColor);
		}

		/// <summary>
		/// Load a single image file as defined by its filename
		/// </summary>
		public virtual short LoadFile(string lpszFilename, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("LoadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.LoadFile(lpszFilename, sPane);
			return result;
		}

		/// <summary>
		/// Load a .TGA OCImage Treatment file, callouts optional
		/// </summary>
		public virtual short LoadTreatment(string lpszFilename, sbyte bCallouts, short sPane, string lpszSourceFile)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("LoadTreatment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.LoadTreatment(lpszFilename, bCallouts, sPane, lpszSourceFile);
			return result;
		}

		/// <summary>
		/// Return whether an image has been loaded
		/// </summary>
		public virtual sbyte IsLoaded(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("IsLoaded", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			sbyte result = ocx.IsLoaded(sPane);
			return result;
		}

		/// <summary>
		/// Save a single image file defined by filename
		/// </summary>
		public virtual short Save(string lpszFilename, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.Save(lpszFilename, sPane);
			return result;
		}

		/// <summary>
		/// Save a .TGA OCImage Treatment file with callouts
		/// </summary>
		public virtual short SaveTreatment(string lpszFilename, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SaveTreatment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.SaveTreatment(lpszFilename, sPane);
			return result;
		}

		/// <summary>
		/// Repaint the control 
		/// </summary>
		public virtual void Redraw()
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Redraw", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Redraw();
		}

		/// <summary>
		/// Print a loaded image; this will present a Windows print dialog, which will allow the user to print the image. 
		/// There are many properties prefixed with 'Print' which determine what is printed. 
		/// </summary>
		public virtual short Print(sbyte bFullImage, short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Print", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.Print(bFullImage, sPane);
			return result;
		}

		/// <summary>
		/// Erase any currently loaded image
		/// </summary>
		public virtual short Erase(short sPane)
		{
			if ((object)ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Erase", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			short result = ocx.Erase(sPane);
			return result;
		}
		/// <summary>
		/// Called by base class when the wrapped OLE object has been created.
		/// </summary>
		/// <remarks>
		/// This method hooks the incoming events from the OLE control.
		/// </remarks>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxOCImageEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(QualeLia._DOCImageEvents));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Called when the wrapped OLE object is being detached from us, presumably because the object is being deleted or we are changing the object.
		/// </summary>
		/// <remarks>
		/// Disconnects the incoming events.
		/// </remarks>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Called by base class when it is time to attach to the wrapped OLE object.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (QualeLia._DOCImage)GetOcx();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Receives "CreateCallout" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnCreateCallout(object sender, _DOCImageEvents_CreateCalloutEvent e)
		{
			if (_createCalloutEvent != null)
			{
				_createCalloutEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "DestroyCallout" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnDestroyCallout(object sender, _DOCImageEvents_DestroyCalloutEvent e)
		{
			if (_destroyCalloutEvent != null)
			{
				_destroyCalloutEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "SelectPane" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnSelectPane(object sender, _DOCImageEvents_SelectPaneEvent e)
		{
			if (_selectPaneEvent != null)
			{
				_selectPaneEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "OpenTextBox" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnOpenTextBox(object sender, _DOCImageEvents_OpenTextBoxEvent e)
		{
			if (_openTextBoxEvent != null)
			{
				_openTextBoxEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "CloseTextBox" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnCloseTextBox(object sender, _DOCImageEvents_CloseTextBoxEvent e)
		{
			if (_closeTextBoxEvent != null)
			{
				_closeTextBoxEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "StartTextEdit" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnStartTextEdit(object sender, _DOCImageEvents_StartTextEditEvent e)
		{
			if (_startTextEditEvent != null)
			{
				_startTextEditEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "StopTextEdit" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnStopTextEdit(object sender, _DOCImageEvents_StopTextEditEvent e)
		{
			if (_stopTextEditEvent != null)
			{
				_stopTextEditEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "RotatorStateChange" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnRotatorStateChange(object sender, _DOCImageEvents_RotatorStateChangeEvent e)
		{
			if (_rotatorStateChangeEvent != null)
			{
				_rotatorStateChangeEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "VelneTecError" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnVelneTecError(object sender, _DOCImageEvents_VelneTecErrorEvent e)
		{
			if (_velneTecErrorEvent != null)
			{
				_velneTecErrorEvent(sender, e);
			}
		}

		/// <summary>
		/// Receives "VelneTecDiagnostic" event from the wrapped OLE control, forwards to the outside world
		/// </summary>
		internal void RaiseOnVelneTecDiagnostic(object sender, _DOCImageEvents_VelneTecDiagnosticEvent e)
		{
			if (_velneTecDiagnosticEvent != null)
			{
				_velneTecDiagnosticEvent(sender, e);
			}
		}
	}
}
