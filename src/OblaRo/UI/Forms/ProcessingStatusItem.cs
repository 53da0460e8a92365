using System;

using OblaRo.Media.Imaging.Pdf;

namespace OblaRo.UI.Forms
{
	/// <summary>
	/// Represents a status item for a file that failed to process.
	/// </summary>
	public class ProcessingStatusItem
	{
		/// <summary>
		/// The Exception that was thrown when attempting to process the file.
		/// </summary>
		protected Exception Exception { get; set; }

		/// <summary>
		/// The error message.
		/// </summary>
		public string Message { get; protected set; }

		/// <summary>
		/// The barcode of resource (if applicable).
		/// </summary>
		public string Barcode { get; protected set; }

		/// <summary>
		/// The path of the resource (if applicable).
		/// </summary>
		public string Path { get; protected set; }

		/// <summary>
		/// Constructs a new ProcessingStatusItem using an Exception.
		/// </summary>
		/// <param name="ex">Thrown Exception</param>
		public ProcessingStatusItem(Exception ex)
		{
			SetException(ex);
		}

		protected void SetException(Exception ex)
		{
			Exception = ex;

			if (ex is PdfRasterizerFileNotFoundException)
			{
				Barcode = ((PdfRasterizerFileNotFoundException)ex).GetBarcode();
				Path = ((PdfRasterizerFileNotFoundException)ex).GetSourceFilePath();
			}
			else if (ex is PdfRasterizerRasterizationException)
			{
				Barcode = ((PdfRasterizerRasterizationException)ex).GetBarcode();
				Path = ((PdfRasterizerRasterizationException)ex).GetSourceFilePath();
			}
			else
			{
				Barcode = "";
				Path = "";
			}

			Message = ex.Message;
		}
	}
}
