using System;
using System.Drawing;
using System.Collections;
using ceTe.BelleTor.Merger;
using ceTe.BelleTor.Rasterizer;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;

namespace RENLAREL.OblaRo.Database
{
	public class COCSourceSplitter
	{
		private const int EF_SPLIT_EX = 0;
		private const int EF_SPLIT_PDF_EX = 1;
		private const int EF_SOURCE_NOT_FOUND = 2;
		private const int EF_CREATE_FOLDER_FAILED = 3;
		private const int EF_LOAD_DLL_FAILED = 4;
		private const int EF_GET_PDF_IMAGE_FORMAT_EX = 5;
		private const int EF_GET_PDF_IMAGE_SIZE_EX = 6;
		private const int EF_RASTERIZE_PDF_EX = 7;
		private const int EF_SPLIT_PDF_NO_PAGES = 8;

		#region COCSourceSplitter: Private storage...

        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        private COCMessageFormatter m_errFormatter = new COCMessageFormatter();

		private COCRegisterSettings m_registerSettings;
		private CFRegisterStatus m_wndRegisterStatus;

		private string m_strSourceFileSpec = "";
		private string m_strPageFolder = "";
		private ArrayList m_aPageFileSpecs = new ArrayList();

		private bool m_bCancelled;

        #endregion

        #region COCSourceSplitter: Public events...

        public event COCRegistrar.StatusChangeHandler StatusChangeEvent;

        #endregion

        #region COCSourceSplitter: Public constructors and destructors...

        public COCSourceSplitter()
		{
			FillFormatter();
        }

        #endregion

        #region COCSourceSplitter: Public members...

        public bool Split(string strSourceFileSpec, string strPageFolder)
		{
			bool bSplit = false;

			try
			{
				//We don't want to try to split again if the operation was cancelled...
				m_bCancelled = false;
				m_aPageFileSpecs.Clear();

				//Clear the splitter's progress bar...
				if(m_wndRegisterStatus != null)
				{
					m_wndRegisterStatus.SetSplitterBarVisible(0);
				}

				//Store the source and page folder...
				m_strSourceFileSpec = strSourceFileSpec;
				m_strPageFolder = strPageFolder;
				if(!m_strPageFolder.EndsWith("\\"))
				{
					m_strPageFolder += "\\";
				}

				//Make sure the source actually exists...
				if(File.Exists(m_strSourceFileSpec))
				{
					//Create the page folder if it doesn't already exist...
					if(!Directory.Exists(m_strPageFolder))
					{
						try
						{
							Directory.CreateDirectory(m_strPageFolder);
						}
							//Let the outer try/catch handle problems...
						catch{}
					}
				
					//If the page folder exists split the source...
					if(Directory.Exists(m_strPageFolder))
					{
						//If the register settings specify that the files should be created using
						//the rasterizer, split them that way...
						if(m_registerSettings != null && m_registerSettings.PdfSplitterRasterize)
						{
							//The RasterizePDF fires error events if it doesn't work...
							bSplit = RasterizePDF();
						}
						else  //Otherwise split them with the merger...
						{
							//The SplitPDF fires error events if it doesn't work...
							bSplit = SplitPDF();
						}
					}
					else //..if it does not exist then file an event...
					{
						m_sysEventTrigger.FireError(this, "Split", m_errFormatter.Message(EF_CREATE_FOLDER_FAILED, m_strPageFolder));
					}
				}
				else //..if no source then file an event...
				{
					m_sysEventTrigger.FireError(this, "Split", m_errFormatter.Message(EF_SOURCE_NOT_FOUND, m_strSourceFileSpec));
				}
			}
				//Fire an event if we canned somewhere in this cluster...
			catch(System.Exception error)
			{
				m_sysEventTrigger.FireError(this, "Split", m_errFormatter.Message(EF_SPLIT_EX, m_strSourceFileSpec, m_strPageFolder), error);
			}
			finally
			{
				//Clear the splitter's progress bar...
				if(m_wndRegisterStatus != null)
				{
					m_wndRegisterStatus.SetSplitterBarVisible(0);
				}
			}

			return bSplit;
		}

		/// <summary>
		/// Little static utility that returns the page extension for a given image format...
		/// </summary>
		/// <param name="eSplitterFormat"></param>
		/// <returns></returns>
		public static string GetPageExtension(EPdfSplitterFormats eSplitterFormat)
		{
			string strRetValue = "";

			switch(eSplitterFormat)
			{
				case EPdfSplitterFormats.TIF:
				{
					strRetValue = ".tif";
					break;
				}

				case EPdfSplitterFormats.PNG:
				{
					strRetValue = ".png";
					break;
				}
				
				case EPdfSplitterFormats.BMP:
				{
					strRetValue = ".bmp";
					break;
				}

				case EPdfSplitterFormats.JPG:
				{
					strRetValue = ".jpg";
					break;
				}
				
				default:
				{
					strRetValue = GetPageExtension(EPdfSplitterFormats.TIF);
					break;
				}
			}

			return strRetValue;
		}

		/// <summary>
		/// Little static utility that returns the page filename for a given page number and extension...
		/// </summary>
		/// <param name="iPageNumber"></param>
		/// <param name="iPageCount"></param>
		/// <param name="strExtension"></param>
		/// <returns></returns>
		public static string GetPageFilename(int iPageNumber, int iPageCount, string strExtension)
		{
			string strRetValue = "";

			if(iPageCount < 100)
			{
				strRetValue = string.Format("{0:00}{1}", iPageNumber, strExtension);
			}
			else if(iPageCount < 1000)
			{
				strRetValue = string.Format("{0:000}{1}", iPageNumber, strExtension);
			}
			else if(iPageCount < 10000)
			{
				strRetValue = string.Format("{0:0000}{1}", iPageNumber, strExtension);
			}
			else if(iPageCount < 100000)
			{
				strRetValue = string.Format("{0:00000}{1}", iPageNumber, strExtension);
			}
			else if(iPageCount < 1000000)
			{
				strRetValue = string.Format("{0:000000}{1}", iPageNumber, strExtension);
			}
			else
			{
				strRetValue = string.Format("{0}{1}", iPageNumber, strExtension);
			}

			return strRetValue;
		}

		public static string GetPageFilename(int iPageNumber, int iPageCount, EPdfSplitterFormats eSplitterFormat)
		{
			return GetPageFilename(iPageNumber, iPageCount, GetPageExtension(eSplitterFormat));
		}

        public int SplitAndSave(string inputPath, string outputPath)
        {
            FileInfo fileInfo = new FileInfo(inputPath);
            string baseName = Path.GetFileNameWithoutExtension(fileInfo.Name);
            using (PdfReader reader = new PdfReader(inputPath))
            {
                for (int page = 1; page <= reader.NumberOfPages; page++)
                {
                    string pageName = page.ToString() + ".pdf";
                    iTextSharp.text.Document document = new iTextSharp.text.Document();
                    using (FileStream outputStream = new FileStream(Path.Combine(outputPath, pageName), FileMode.Create))
                    {
                        PdfSmartCopy copy = new PdfSmartCopy(document, outputStream);
                        document.Open();
                        copy.AddPage(copy.GetImportedPage(reader, page));
                        document.Close();
                    }
                }
                return reader.NumberOfPages;
            }
        }

        
        public bool SplitPDF()
        {
           
            string splitOutputPath = "";
            string strFilename = "";
            int iPageCount = 0;
            bool bSplit = false;

            System.DateTime dtLastElapsedLog = System.DateTime.MinValue;
            try
            {
                m_sysEventTrigger.InitElapsed();

                FireStatusChange("Splitting " + m_strSourceFileSpec);

                FileInfo fileInfo = new FileInfo(m_strSourceFileSpec);
                string baseName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                strFilename = System.IO.Path.GetFileName(m_strSourceFileSpec);
                PdfReader reader = new PdfReader(new RandomAccessFileOrArray(m_strSourceFileSpec), null);
                reader.Tampered = true;
                try
                {
                    iPageCount = reader.NumberOfPages;

                    m_sysEventTrigger.FireElapsed(this, "SplitPDF", m_strSourceFileSpec + " contains " + iPageCount.ToString() + " pages");

                    m_sysEventTrigger.InitElapsed();
                    if (m_wndRegisterStatus != null && iPageCount > 1)
                    {
                        m_wndRegisterStatus.SetSplitterBarVisible(iPageCount);
                        m_wndRegisterStatus.SetSplitterCompleted(0);
                    }

                    for (int page = 1; page <= reader.NumberOfPages && !m_bCancelled; page++)
                    {
                        iTextSharp.text.Document document = new Document();

                        bool bFiredEvent = page == 1 || System.DateTime.Now.Subtract(dtLastElapsedLog) > System.TimeSpan.FromSeconds(0.1);
                        if (bFiredEvent)
                        {
                            dtLastElapsedLog = System.DateTime.Now;
                            FireStatusChange(string.Format("Splitting {0} : page {1} of {2}", strFilename, page, iPageCount));
                        }

                        splitOutputPath = System.IO.Path.Combine(m_strPageFolder, GetPageFilename(page, iPageCount, ".pdf"));

                        using (FileStream outputStream = new FileStream(splitOutputPath, FileMode.Create))
                        {
                            PdfSmartCopy copy = new PdfSmartCopy(document, outputStream);
                            document.Open();
                            copy.AddPage(copy.GetImportedPage(reader, page));
                            document.Close();
                        }

                        m_aPageFileSpecs.Add(splitOutputPath);

                        if (bFiredEvent && m_wndRegisterStatus != null && m_wndRegisterStatus.Visible && !m_wndRegisterStatus.IsDisposed)
                        {
                            m_wndRegisterStatus.SetSplitterCompleted(page);
                        }
                    }
                }
                finally
                {
                    reader.Close();
                }
                m_sysEventTrigger.FireElapsed(this, "SplitPDF", " Finished splitting " + iPageCount.ToString() + " pages");

                bSplit = true;
            }
            catch (Exception)
            {
                try
                {
                    //iTextSharp PdfSmartCopy does not throw an exception if the same 
                    //page is added m-times, which can lead to an infinite loop or out of memory error
                    //in the call to PdfSmartCopy.SetUpOutlines... New pages are not created after the
                    //first call to SetUpOutlines fails, but it hangs on the page it failed on right before
                    //it runs out of memory because it never reaches the end of the document and stops.
                    //Remove the partially written page and fall back to the alternate splitter...
                    if (!string.IsNullOrEmpty(splitOutputPath) && File.Exists(splitOutputPath))
                    {
                        for (int i = 0; i < 10; i++ )
                        {
                            try
                            {
                                File.Delete(splitOutputPath);
                                break;
                            }
                            catch (IOException)
                            {
                                //Wait 250ms, 500ms, 750ms....2500ms
                                System.Threading.Thread.Sleep(250 + 250 * i);
                            }
                        }
                    }
                    m_aPageFileSpecs.Clear();
                    if (SplitPDF2())
                    {
                        bSplit = true;
                    }
                }
                catch (System.Exception error)
                {
                    m_sysEventTrigger.FireError(this, "SplitPDF", m_errFormatter.Message(EF_SPLIT_PDF_EX, m_strSourceFileSpec, m_strPageFolder), error);
                }
            }
            return bSplit;
        }
        /// <summary>
        /// Alternate implementation of SplitPDF using ceTe.BelleTor; Does not allow attachments or outlining
        /// but should handle more corrupted PDF files than the primary SplitPDF implementation, which uses iTextSharp
        /// </summary>
        public bool SplitPDF2()
        {
            ceTe.BelleTor.Merger.PdfDocument sourceDoc = null;
            MergeDocument mergeDoc = null;
            ceTe.BelleTor.Document destDoc = null;
            string strFilepath = "";
            string strFilename = "";
            int iPageCount = 0;
            bool bSplit = false;
            System.DateTime dtLastElapsedLog = System.DateTime.MinValue;

            try
            {
                m_sysEventTrigger.InitElapsed();

                FireStatusChange("Splitting " + m_strSourceFileSpec);

                ceTe.BelleTor.Document.AddLicense("YOUR-BELLETOR-LICENSE-KEY");

                //create a PdfDocument and fill it from the input stream
                sourceDoc = new ceTe.BelleTor.Merger.PdfDocument(m_strSourceFileSpec);

                if (sourceDoc.Pages != null && sourceDoc.Pages.Count > 0)
                {
                    iPageCount = sourceDoc.Pages.Count;
                }

                if (iPageCount > 0)
                {
                    m_sysEventTrigger.FireElapsed(this, "SplitPDF", m_strSourceFileSpec + " contains " + iPageCount.ToString() + " pages");

                    m_sysEventTrigger.InitElapsed();
                    if (m_wndRegisterStatus != null && iPageCount > 1)
                    {
                        m_wndRegisterStatus.SetSplitterBarVisible(iPageCount);
                        m_wndRegisterStatus.SetSplitterCompleted(0);
                    }

                    strFilename = System.IO.Path.GetFileName(m_strSourceFileSpec);

                    FormFlatteningOptions flattenOption = null;
                    if (m_registerSettings != null && m_registerSettings.PdfSplitterFlatten)
                    {
                        flattenOption = new FormFlatteningOptions();
                    }

                    //Loop through all of the pages in the source document in batches...
                    int iBatchSize = 100;
                    for (int page = 1; page <= iPageCount && !m_bCancelled; page += iBatchSize)
                    {
                        //Make sure the page number range is valid (ceTe document them as [pageNumber, count] )...
                        int actualBatchSize = Math.Min(iBatchSize, iPageCount - (page - 1));

                        //Create a merge document from the PdfDocument getting some number of elements into a single document...
                        mergeDoc = new MergeDocument(sourceDoc, page, actualBatchSize);

                        //Loop through all of the pages of the destination document...
                        for (int i = 0; i < actualBatchSize; i++)
                        {
                            bool bFiredEvent = i == 0 || System.DateTime.Now.Subtract(dtLastElapsedLog) > System.TimeSpan.FromSeconds(0.1);
                            if (bFiredEvent)
                            {
                                dtLastElapsedLog = System.DateTime.Now;
                                FireStatusChange(string.Format("Splitting {0} : page {1} of {2}", strFilename, page + i, iPageCount));
                            }

                            strFilepath = m_strPageFolder + COCSourceSplitter.GetPageFilename(page + i, iPageCount, ".pdf");

                            //Create the destination document and add the page from the merge document...
                            destDoc = new ceTe.BelleTor.Document();

                            //Set the document info on the destination document...
                            sourceDoc.SetDocumentInfo(destDoc);

                            //Fix Rev: FB#25062 - PDF attachments sometimes don't appear in all pages after splitting
                            //Did not use AddPages because it does not support PdfPageItems
                            destDoc.Pages.Add(mergeDoc.Pages[i]);

                            using (System.IO.FileStream outputStream = new System.IO.FileStream(strFilepath, System.IO.FileMode.Create))
                            {
                                destDoc.Draw(outputStream);
                            }

                            //Add this to the list of output pagefiles...
                            m_aPageFileSpecs.Add(strFilepath);

                            if (bFiredEvent && m_wndRegisterStatus != null && m_wndRegisterStatus.Visible)
                            {
                                m_wndRegisterStatus.SetSplitterCompleted(page + i);
                            }

                            strFilepath = null;
                        }
                    }
                    m_sysEventTrigger.FireElapsed(this, "SplitPDF", " Finished splitting " + iPageCount.ToString() + " pages");

                    bSplit = true;

                }
                else
                {
                    m_sysEventTrigger.FireError(this, "SplitPDF", m_errFormatter.Message(EF_SPLIT_PDF_NO_PAGES, m_strSourceFileSpec));
                }
            }
            //Fire an event if we bailed somewhere in this cluster...
            catch (System.Exception error)
            {
                m_sysEventTrigger.FireError(this, "SplitPDF", m_errFormatter.Message(EF_SPLIT_PDF_EX, m_strSourceFileSpec, m_strPageFolder), error);
            }
            return bSplit;
        }

		public bool RasterizePDF()
		{
			InputPdf oInputPdf = null;
			PdfRasterizer oPdfRasterizer = null;

			ImageFormat oImageFormat = null;
			ImageFormat oImageFormatRgb = null;
			ImageFormat oImageFormatMon = null;
			ImageSize oImageSize = null;

			string strPageFile = "";
			string strExtension = "";
			string strExtensionRgb = "";
			string strExtensionMon = "";
			string strFilename = "";

			int iPageCount = 0;

			bool bRasterized = false;

			try
			{
				//
				// Because this code executes in the loop it cannot fire events (performance, noise and deadlock)...
				//

				//Set this part once...
				strFilename = System.IO.Path.GetFileName(m_strSourceFileSpec);
				oImageSize = GetPdfImageSize();

				if(m_registerSettings.PdfSplitterColors == EPdfSplitterColors.Detect)
				{
					//Get both the Rgb and Monochrome formats...
					oImageFormatRgb = GetPDFImageFormat(false);
					oImageFormatMon = GetPDFImageFormat(EPdfSplitterFormats.TIF, true);

					//Start with color as a default...
					oImageFormat = oImageFormatRgb;

					//Set the file extensions...
					strExtensionRgb = GetPageExtension(m_registerSettings.PdfSplitterFormat);
					strExtensionMon = GetPageExtension(EPdfSplitterFormats.TIF);
					strExtension = strExtensionRgb;
				}
				else if(m_registerSettings.PdfSplitterColors == EPdfSplitterColors.Monochrome)
				{
					oImageFormat = GetPDFImageFormat(EPdfSplitterFormats.TIF, true);
					strExtension = GetPageExtension(EPdfSplitterFormats.TIF);
				}
				else
				{
					oImageFormat = GetPDFImageFormat(false);
					strExtension = GetPageExtension(m_registerSettings.PdfSplitterFormat);
				}


				if(oImageFormat != null && oImageSize != null && !m_bCancelled)
				{
					//
					// From this point forward events (noise) and images (performance) are fine...
					//

					//Open the PDF...
					m_sysEventTrigger.InitElapsed();
					FireStatusChange("Loading " + m_strSourceFileSpec);

					oInputPdf = new InputPdf(m_strSourceFileSpec);

					//iTextSharp will fail to open this file but maybe the rasterizer will be more tolerant...
					oPdfRasterizer = new PdfRasterizer(oInputPdf);

					//Get the page count...
					iPageCount = oPdfRasterizer.Pages.Count;
					if(m_wndRegisterStatus != null && iPageCount > 1)
					{
						m_wndRegisterStatus.SetSplitterBarVisible(iPageCount);
						m_wndRegisterStatus.SetSplitterCompleted(0);
					}
	
					//Log this so we can figure out how long this process is taking...
					m_sysEventTrigger.FireElapsed(this, "RasterizePDF", m_strSourceFileSpec + " contains " + iPageCount.ToString() + " pages");

					//Loop through all of the pages in the source document...
					m_sysEventTrigger.InitElapsed();
					for(int page = 1; page <= iPageCount && !m_bCancelled; page++)
					{
						FireStatusChange(string.Format("Rasterizing {0} : page {1} of {2}", strFilename, page, iPageCount));

						if(m_registerSettings.PdfSplitterColors == EPdfSplitterColors.Detect)
						{
							if(oImageFormatMon != null && !CheckPDFColors(oInputPdf.Pages[page - 1], oPdfRasterizer.Pages[page - 1]))
							{
								oImageFormat = oImageFormatMon;
								strExtension = strExtensionMon;
							}
							else
							{
								oImageFormat = oImageFormatRgb;
								strExtension = strExtensionRgb;
							}
						}

						strPageFile = m_strPageFolder + GetPageFilename(page, iPageCount, strExtension);

                        oPdfRasterizer.Pages[page - 1].Draw(strPageFile, oImageFormat, oImageSize);

						m_aPageFileSpecs.Add(strPageFile);

						if(m_wndRegisterStatus != null && m_wndRegisterStatus.Visible)
						{
							m_wndRegisterStatus.SetSplitterCompleted(page);
						}
					}
					m_sysEventTrigger.FireElapsed(this, "RasterizePDF", "Finished rasterizing " + iPageCount.ToString() + " pages");

					bRasterized = true;
				}
			}
				//Fire an event if we canned somewhere in this cluster...
			catch(System.Exception error)
			{
				m_sysEventTrigger.FireError(this, "RasterizePDF", m_errFormatter.Message(EF_RASTERIZE_PDF_EX, m_strSourceFileSpec, m_strPageFolder), error);
			}
			finally
			{
				if(oPdfRasterizer != null)
				{
					try{oPdfRasterizer.Dispose();}catch{}
				}
				if(oInputPdf != null)
				{
					try{oInputPdf.Dispose();}catch{}
				}
			}

			return bRasterized;
		}

		#endregion

		#region COCSourceSplitter: Private methods...
		
		private void FireStatusChange(string strStatus)
		{
			try{if(StatusChangeEvent != null)StatusChangeEvent(this, strStatus);}catch{}
		}

		private ImageFormat GetPDFImageFormat(bool bMonochrome)
		{
			return GetPDFImageFormat(m_registerSettings.PdfSplitterFormat, bMonochrome);
		}

		private ImageFormat GetPDFImageFormat(EPdfSplitterFormats eFormat, bool bMonochrome)
		{
			ImageFormat oRetValue = null;

			try
			{
				//The forum example for extracting a specific resolution (150dpi) from a
				//PDF page works, as does extracting any other resolution. It extracts the
				//embedded image or a rasterized image produced from text or vectors...
				if(eFormat == EPdfSplitterFormats.BMP)
				{
					if(bMonochrome)
					{
						oRetValue = new BmpImageFormat(BmpColorFormat.Monochrome);
					}
					else
					{
						oRetValue = new BmpImageFormat(BmpColorFormat.Rgb);
					}
				}
				else if(eFormat == EPdfSplitterFormats.PNG)
				{
					if(bMonochrome)
					{
						oRetValue = new PngImageFormat(PngColorFormat.Monochrome);
					}
					else
					{
						oRetValue = new PngImageFormat(PngColorFormat.Rgb);
					}
				}
				else if(eFormat == EPdfSplitterFormats.JPG)
				{
					if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.Low)
					{
						oRetValue = new JpegImageFormat(60);
					}
					else if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.Medium)
					{
						oRetValue = new JpegImageFormat(75);
					}
					else if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.High)
					{
						oRetValue = new JpegImageFormat(100);
					}
					else
					{
						oRetValue = new JpegImageFormat(90);
					}
				}
				else
				{
					if(bMonochrome)
					{
						TiffMonochromeColorFormat oMonochromeFormat = new TiffMonochromeColorFormat(TiffMonochromeCompressionType.CcitGroup4);
						oRetValue = new TiffImageFormat(oMonochromeFormat);
					}
					else if(m_registerSettings.PdfSplitterColors == EPdfSplitterColors.Detect)
					{
						oRetValue = new TiffImageFormat(TiffColorFormat.Indexed);
					}
					else
					{
						//Tiff with LZW compression as the default keeps things invariant (no palette
						//file is generated for indexed, gray or rgb tiffs)...
						oRetValue = ImageFormat.TiffWithLzw;
					}
				}
			}
			catch(System.Exception error)
			{
				m_sysEventTrigger.FireError(this, "GetPDFImageFormat", m_errFormatter.Message(EF_GET_PDF_IMAGE_FORMAT_EX), error);
			}


			return oRetValue;
		}

		private ImageSize GetPdfImageSize()
		{
			ImageSize oRetValue = ImageSize.Dpi300;

			try
			{
				//The forum example for extracting a specific resolution (150dpi) from a
				//PDF page works, as does extracting any other resolution. It extracts the
				//embedded image or a rasterized image produced from text or vectors...
				if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.Low)
				{
					oRetValue = ImageSize.Dpi96;
				}
				else if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.Medium)
				{
					oRetValue = ImageSize.Dpi150;
				}
				else if(m_registerSettings.PdfSplitterResolution == EPdfSplitterResolutions.High)
				{
					oRetValue = ImageSize.Dpi600;
				}
				else
				{
					oRetValue = ImageSize.Dpi300;
				}
			}
			catch(System.Exception error)
			{
				m_sysEventTrigger.FireError(this, "GetPDFImageFormat", m_errFormatter.Message(EF_GET_PDF_IMAGE_SIZE_EX), error);
			}

			return oRetValue;
		}

		private bool CheckPDFColors(InputPdfPage inputPage, PdfRasterizerPage rasterizerPage)
		{
			Hashtable htColors = null;
			Bitmap objBitmap = null;

			Color objColor = Color.White;

			int iHeight = 0;
			int iWidth = 0;

			bool bColors = false;

			try
			{
				if(inputPage != null && rasterizerPage != null)
				{
					objBitmap = rasterizerPage.DrawToBitmap(BitmapColorFormat.Rgba, ImageSize.Dpi72);

					htColors = new Hashtable();

					iWidth = objBitmap.Width;
					iHeight = objBitmap.Height;

					for(int x = 0; x < iWidth && !bColors; x++)
					{
						for(int y = 0; y < iHeight; y++)
						{
							objColor = objBitmap.GetPixel(x, y);

							if(objColor.R != objColor.G || objColor.G != objColor.B || objColor.R != objColor.B)
							{
								//Make sure it isn't transparent...
								if(objColor.A != 0)
								{
									bColors = true;
									break;
								}
							}

							if(!htColors.Contains(objColor.GetHashCode()))
							{
								htColors.Add(objColor.GetHashCode(), 0);
							}

							//Get out if there are too many colors...
							if(htColors.Count > m_registerSettings.PdfSplitterColorThreshold)
							{
								bColors = true;
								break;
							}
						}
					}
				}
			}
			catch(System.Exception error)
			{
				m_sysEventTrigger.FireDiagnostic(this, "CheckPDFColors", error);
				//Default to colors on error...
				bColors = true;
			}
			finally
			{
				if(objBitmap != null)
				{
					objBitmap.Dispose();
				}
			}

			return bColors;
		}
		#endregion

		#region COCSourceSplitter: Private message helpers...
		private void FillFormatter()
		{
			m_errFormatter.FormatStrings.Add("Splitter error: Exception raised while splitting pages: source=%1 folder=%2");
			m_errFormatter.FormatStrings.Add("Splitter error: Exception raised while splitting PDF: source=%1 folder=%2");
			m_errFormatter.FormatStrings.Add("Splitter error: Unable to locate source file: path=%1");
			m_errFormatter.FormatStrings.Add("Splitter error: Unable to create page folder: path=%1");
			m_errFormatter.FormatStrings.Add("Splitter error: Unable to load the toolkit required to split %1");
			m_errFormatter.FormatStrings.Add("Splitter error: Exception raised while setting PDF image format");
 			m_errFormatter.FormatStrings.Add("Splitter error: Exception raised while setting PDF image size");
			m_errFormatter.FormatStrings.Add("Splitter error: Exception raised while rasterizing PDF: source=%1 folder=%2");
			m_errFormatter.FormatStrings.Add("Splitter error: No PDF pages found in source file: %1");
		}
		#endregion

		#region COCSourceSplitter: Public members...

        public RENLAREL.OblaRo.CSLib.COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

		public COCRegisterSettings RegisterSettings
		{
			get
			{
				return m_registerSettings;
			}
			set
			{
				m_registerSettings = value;
			}
		}

		public string SourceFileSpec
		{
			get{return m_strSourceFileSpec;}
		}

		public string PageFolder
		{
			get{return m_strPageFolder;}
		}

		public ArrayList PageFileSpecs
		{
			get{return m_aPageFileSpecs;}
		}

		public bool Cancelled
		{
			get
			{
				return m_bCancelled;
			}
			set
			{
				m_bCancelled = value;
			}
		}

		public CFRegisterStatus StatusWnd
		{
			get
			{
				return m_wndRegisterStatus;
			}
			set
			{
				m_wndRegisterStatus = value;
			}
		}

        #endregion
    }
}
