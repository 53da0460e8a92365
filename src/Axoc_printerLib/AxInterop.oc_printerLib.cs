/*
 * Defines one argument class per printer event and a matching handler delegate for each, all in
 * the (object sender, args) shape. Each class only copies its constructor parameters into public
 * fields, with no checking, so null strings and any numeric value pass through unchanged. The
 * printer, template, data-field and text-field classes come in First and Next pairs with identical
 * fields, but each is a distinct type. Fields stay writable after construction, so when one
 * instance reaches several handlers, a change made by one handler is seen by those that run after
 * it.
 */
using System.Windows.Forms;

namespace Axoc_printerLib
{
	public class _DOCPrinterEvents_StartJobEvent
	{
		public string bszPrinter;
		public int lPages;
		public int lImages;
		public int lpTemplate;

		/// <summary>
		/// Parameters map to fields in the same order. Swapping the three int arguments still
		/// compiles and silently mixes up lPages, lImages and lpTemplate.
		/// </summary>
		public _DOCPrinterEvents_StartJobEvent(string bszPrinter, int lPages, int lImages, int lpTemplate)
		{
			this.bszPrinter = bszPrinter;
			this.lPages = lPages;
			this.lImages = lImages;
			this.lpTemplate = lpTemplate;
		}
	}

	public class _DOCPrinterEvents_EndJobEvent
	{
		/// <summary>
		/// This flag is a short, not a bool, and the class does not interpret it, so callers decide
		/// how nonzero values are read.
		/// </summary>
		public short bAborted;

		public _DOCPrinterEvents_EndJobEvent(short bAborted)
		{
			this.bAborted = bAborted;
		}
	}

	public class _DOCPrinterEvents_FirstPrinterEvent
	{
		public string bszPrinter;

		public _DOCPrinterEvents_FirstPrinterEvent(string bszPrinter)
		{
			this.bszPrinter = bszPrinter;
		}
	}

	public class _DOCPrinterEvents_NextPrinterEvent
	{
		public string bszPrinter;

		public _DOCPrinterEvents_NextPrinterEvent(string bszPrinter)
		{
			this.bszPrinter = bszPrinter;
		}
	}

	public class _DOCPrinterEvents_FirstTemplateEvent
	{
		public string bszTemplate;

		public _DOCPrinterEvents_FirstTemplateEvent(string bszTemplate)
		{
			this.bszTemplate = bszTemplate;
		}
	}

	public class _DOCPrinterEvents_NextTemplateEvent
	{
		public string bszTemplate;

		public _DOCPrinterEvents_NextTemplateEvent(string bszTemplate)
		{
			this.bszTemplate = bszTemplate;
		}
	}

	public class _DOCPrinterEvents_FirstDataFieldEvent
	{
		public int lId;
		public string bszName;
		public string bszData;
		public short bVisible;

		/// <summary>
		/// Both string fields may be null, since nothing here checks them.
		/// </summary>
		public _DOCPrinterEvents_FirstDataFieldEvent(int lId, string bszName, string bszData, short bVisible)
		{
			this.lId = lId;
			this.bszName = bszName;
			this.bszData = bszData;
			this.bVisible = bVisible;
		}
	}

	public class _DOCPrinterEvents_NextDataFieldEvent
	{
		public int lId;
		public string bszName;
		public string bszData;
		public short bVisible;

		/// <summary>
		/// This uses the same layout and parameter order as the first-data-field constructor, so
		/// keep the two in step when changing either.
		/// </summary>
		public _DOCPrinterEvents_NextDataFieldEvent(int lId, string bszName, string bszData, short bVisible)
		{
			this.lId = lId;
			this.bszName = bszName;
			this.bszData = bszData;
			this.bVisible = bVisible;
		}
	}

	public class _DOCPrinterEvents_FirstTextFieldEvent
	{
		public int    lId;
		public string bszName;
		public string bszText;
		public short  bVisible;
		/// <summary>
		/// sFontSize is a short, so an int size must be cast before it reaches the constructor. The
		/// cast wraps anything above 32767; for example, 40000 becomes -25536.
		/// </summary>
		public short  sFontSize;

		public _DOCPrinterEvents_FirstTextFieldEvent(int lId, string bszName, string bszText, short bVisible, short sFontSize)
		{
			this.lId = lId;
			this.bszName = bszName;
			this.bszText = bszText;
			this.bVisible = bVisible;
			this.sFontSize = sFontSize;
		}
	}

	public class _DOCPrinterEvents_NextTextFieldEvent
	{
		public int lId;
		public string bszName;
		public string bszText;
		public short bVisible;
		public short sFontSize;

		/// <summary>
		/// This has the same parameter order as the first-text-field constructor. Both short
		/// arguments sit last, so swapping bVisible and sFontSize compiles without complaint.
		/// </summary>
		public _DOCPrinterEvents_NextTextFieldEvent(int lId, string bszName, string bszText, short bVisible, short sFontSize)
		{
			this.lId = lId;
			this.bszName = bszName;
			this.bszText = bszText;
			this.bVisible = bVisible;
			this.sFontSize = sFontSize;
		}
	}


	public class _DOCPrinterEvents_VelneTecErrorEvent
	{
		public string module;
		public string method;
		/// <summary>
		/// level is stored exactly as given, and the class sets no range for it.
		/// </summary>
		public short level;
		public string message;

		public _DOCPrinterEvents_VelneTecErrorEvent(string module, string method, short level, string message)
		{
			this.module = module;
			this.method = method;
			this.level = level;
			this.message = message;
		}
	}

	public class _DOCPrinterEvents_VelneTecDiagnosticEvent
	{
		public string module;
		public string method;
		public string message;

		/// <summary>
		/// This carries the same strings as the error arguments but has no level.
		/// </summary>
		public _DOCPrinterEvents_VelneTecDiagnosticEvent(string module, string method, string message)
		{
			this.module = module;
			this.method = method;
			this.message = message;
		}
	}

	/// <summary>
	/// Each delegate takes only its own argument class. A handler written for a First event
	/// therefore cannot be attached to the matching Next event, even though the fields are the
	/// same.
	/// </summary>
	public delegate void _DOCPrinterEvents_EndJobEventHandler(object sender, _DOCPrinterEvents_EndJobEvent e);
	public delegate void _DOCPrinterEvents_FirstDataFieldEventHandler(object sender, _DOCPrinterEvents_FirstDataFieldEvent e);
	public delegate void _DOCPrinterEvents_FirstPrinterEventHandler(object sender, _DOCPrinterEvents_FirstPrinterEvent e);
	public delegate void _DOCPrinterEvents_FirstTemplateEventHandler(object sender, _DOCPrinterEvents_FirstTemplateEvent e);
	public delegate void _DOCPrinterEvents_FirstTextFieldEventHandler(object sender, _DOCPrinterEvents_FirstTextFieldEvent e);
	public delegate void _DOCPrinterEvents_NextDataFieldEventHandler(object sender, _DOCPrinterEvents_NextDataFieldEvent e);
	public delegate void _DOCPrinterEvents_NextPrinterEventHandler(object sender, _DOCPrinterEvents_NextPrinterEvent e);
	public delegate void _DOCPrinterEvents_NextTemplateEventHandler(object sender, _DOCPrinterEvents_NextTemplateEvent e);
	public delegate void _DOCPrinterEvents_NextTextFieldEventHandler(object sender, _DOCPrinterEvents_NextTextFieldEvent e);
	public delegate void _DOCPrinterEvents_VelneTecDiagnosticEventHandler(object sender, _DOCPrinterEvents_VelneTecDiagnosticEvent e);
	public delegate void _DOCPrinterEvents_VelneTecErrorEventHandler(object sender, _DOCPrinterEvents_VelneTecErrorEvent e);
	public delegate void _DOCPrinterEvents_StartJobEventHandler(object sender, _DOCPrinterEvents_StartJobEvent e);
}
