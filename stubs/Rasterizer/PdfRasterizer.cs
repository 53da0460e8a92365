/*
 * Stand-in for the PDF rasterizer's renderer: its native page engine (Module1) and the classes that
 * open a PDF and draw its pages (InputPdf, PdfRasterizer, PdfRasterizerPage), which the
 * registration's page splitter (COCSourceSplitter.RasterizePDF) calls. It hands on to poppler's
 * command-line tools (Debian's poppler-utils): pdfinfo reads the page count and page sizes, and
 * pdftoppm renders a page at the pixel size that the ImageSize gives. Each Draw writes one image
 * file a page: PNG, JPEG and TIFF straight from pdftoppm (monochrome and grayscale as asked; RGB
 * TIFF LZW-compressed; monochrome TIFF PackBits-compressed, as pdftoppm writes no CCITT), BMP and
 * GIF through System.Drawing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// The page engine: documents and pages are handed out as opaque pointers, as the native engine did.
	/// </summary>
	internal static unsafe class Module1
	{
		private class CDocument
		{
			public string Path;
			public List<SizeF> PageSizes = new List<SizeF>();
		}

		private class CPage
		{
			public CDocument Document;
			public int Index;
		}

		private static string Run(string strTool, string strArguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(strTool, strArguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.CreateNoWindow = true;
			using (Process process = Process.Start(info))
			{
				string strOutput = process.StandardOutput.ReadToEnd();
				string strError = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw new PdfRasterizerException(strTool + ": " + strError.Trim());
				return strOutput;
			}
		}

		private static object Target(void* pointer)
		{
			return GCHandle.FromIntPtr((IntPtr)pointer).Target;
		}

		internal static void* LoadDocument(string strPath)
		{
			CDocument document = new CDocument();
			string strInfo;
			try
			{
				// The program's paths may use backslashes (MONO_IOMAP); the tools get plain ones.
				document.Path = Path.GetFullPath(strPath.Replace('\\', Path.DirectorySeparatorChar));
				int iPages = int.Parse(Regex.Match(Run("pdfinfo", "\"" + document.Path + "\""), @"^Pages:\s+(\d+)", RegexOptions.Multiline).Groups[1].Value);
				strInfo = iPages > 0 ? Run("pdfinfo", "-f 1 -l " + iPages + " \"" + document.Path + "\"") : "";
			}
			catch (Exception ex)
			{
				throw new DocumentLoadException("Unable to open the PDF file", ex);
			}
			foreach (Match size in Regex.Matches(strInfo, @"^Page\s+(\d+) size:\s+([\d.]+) x ([\d.]+)", RegexOptions.Multiline))
			{
				int iRotation = int.Parse(Regex.Match(strInfo, @"^Page\s+" + size.Groups[1].Value + @" rot:\s+(\d+)", RegexOptions.Multiline).Groups[1].Value);
				float w = float.Parse(size.Groups[2].Value, CultureInfo.InvariantCulture), h = float.Parse(size.Groups[3].Value, CultureInfo.InvariantCulture);
				document.PageSizes.Add(iRotation % 180 == 0 ? new SizeF(w, h) : new SizeF(h, w));
			}
			return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(document));
		}

		internal static void CloseDocument(void* document)
		{
			GCHandle.FromIntPtr((IntPtr)document).Free();
		}

		internal static int GetPageCount(void* document)
		{
			return ((CDocument)Target(document)).PageSizes.Count;
		}

		internal static void* LoadPage(void* document, int pageNumber)
		{
			CDocument doc = (CDocument)Target(document);
			if (pageNumber < 0 || pageNumber >= doc.PageSizes.Count)
				return null;
			return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(new CPage { Document = doc, Index = pageNumber }));
		}

		internal static void ClosePage(void* page)
		{
			GCHandle.FromIntPtr((IntPtr)page).Free();
		}

		internal static double GetPageWidth(void* page)
		{
			CPage p = (CPage)Target(page);
			return p.Document.PageSizes[p.Index].Width;
		}

		internal static double GetPageHeight(void* page)
		{
			CPage p = (CPage)Target(page);
			return p.Document.PageSizes[p.Index].Height;
		}

		/// <summary>
		/// Renders the page with pdftoppm into strFile; strOptions picks the file type and colours,
		/// whose extension pdftoppm adds to the name it is given.
		/// </summary>
		internal static void RenderPage(void* page, PixelSize size, string strOptions, string strExtension, string strFile)
		{
			CPage p = (CPage)Target(page);
			string strPrefix = Path.Combine(Path.GetTempPath(), "pdfraster_" + Guid.NewGuid().ToString("N"));
			Run("pdftoppm", string.Format("-f {0} -l {0} -singlefile -scale-to-x {1} -scale-to-y {2} {3} \"{4}\" \"{5}\"",
				p.Index + 1, Math.Max(1, size.Width), Math.Max(1, size.Height), strOptions, p.Document.Path, strPrefix));
			if (File.Exists(strFile))
				File.Delete(strFile);
			File.Move(strPrefix + strExtension, strFile);
		}
	}

	public class InputPdf : IDisposable
	{
		private unsafe void* document;
		private List<InputPdfPage> pages = new List<InputPdfPage>();

		public unsafe InputPdf(string fileName)
		{
			this.document = Module1.LoadDocument(fileName);
			for (int i = 0; i < Module1.GetPageCount(this.document); i++)
				this.pages.Add(new InputPdfPage(this.document, i));
		}

		public IList<InputPdfPage> Pages
		{
			get { return this.pages.AsReadOnly(); }
		}

		public unsafe void Dispose()
		{
			foreach (InputPdfPage page in this.pages)
				page.Dispose();
			if (this.document != null)
				Module1.CloseDocument(this.document);
			this.document = null;
		}
	}

	public class PdfRasterizer : IDisposable
	{
		private List<PdfRasterizerPage> pages = new List<PdfRasterizerPage>();

		public PdfRasterizer(InputPdf inputPdf)
		{
			foreach (InputPdfPage page in inputPdf.Pages)
				this.pages.Add(new PdfRasterizerPage(page));
		}

		public IList<PdfRasterizerPage> Pages
		{
			get { return this.pages.AsReadOnly(); }
		}

		public void Dispose()
		{
			this.pages.Clear();
		}
	}

	public class PdfRasterizerPage
	{
		private InputPdfPage inputPage;

		internal PdfRasterizerPage(InputPdfPage inputPage)
		{
			this.inputPage = inputPage;
		}

		public unsafe void Draw(string fileName, ImageFormat imageFormat, ImageSize imageSize)
		{
			PixelSize size = imageSize.GetWidthAndHeight(this.inputPage);
			switch (imageFormat.ImageType)
			{
				case ImageKind.Jpeg:
					Module1.RenderPage(this.inputPage.FpdfPage, size, "-jpeg -jpegopt quality=" + ((JpegImageFormat)imageFormat).Quality, ".jpg", fileName);
					break;
				case ImageKind.Png:
					PngColorKind ePng = ((PngImageFormat)imageFormat).ColorFormat.ColorType;
					Module1.RenderPage(this.inputPage.FpdfPage, size, "-png" + (ePng == PngColorKind.Monochrome ? " -mono" : ePng == PngColorKind.Grayscale ? " -gray" : ""), ".png", fileName);
					break;
				case ImageKind.Tiff:
					TiffColorKind eTiff = ((TiffImageFormat)imageFormat).ColorFormat.ColorType;
					Module1.RenderPage(this.inputPage.FpdfPage, size, "-tiff" + (eTiff == TiffColorKind.Monochrome ? " -mono -tiffcompression packbits" : eTiff == TiffColorKind.Grayscale ? " -gray -tiffcompression lzw" : " -tiffcompression lzw"), ".tif", fileName);
					break;
				default:
					string strPng = Path.Combine(Path.GetTempPath(), "pdfraster_" + Guid.NewGuid().ToString("N") + ".png");
					Module1.RenderPage(this.inputPage.FpdfPage, size, "-png", ".png", strPng);
					using (Image image = Image.FromFile(strPng))
					using (FileStream stream = File.Create(fileName))
						image.Save(stream, imageFormat.GetEncoderInfo(imageFormat.MimeType), imageFormat.GetParameterDictionary());
					File.Delete(strPng);
					break;
			}
		}

		public unsafe Bitmap DrawToBitmap(BitmapColorFormat colorFormat, ImageSize imageSize)
		{
			string strPng = Path.Combine(Path.GetTempPath(), "pdfraster_" + Guid.NewGuid().ToString("N") + ".png");
			Module1.RenderPage(this.inputPage.FpdfPage, imageSize.GetWidthAndHeight(this.inputPage), "-png", ".png", strPng);
			try
			{
				using (Image image = Image.FromFile(strPng))
					return new Bitmap(image);
			}
			finally
			{
				File.Delete(strPng);
			}
		}
	}
}
