/*
 * Wraps one page of an already opened native document handle. The native page is loaded only when
 * FpdfPage is first read and is closed again in Dispose. Width and Height are fetched through
 * FpdfPage once and then cached, so reading either one forces the page to load, and later reads
 * cost nothing. After Dispose the cached sizes remain, and reading FpdfPage again reloads the
 * page.
 */
using System;



namespace ceTe.BelleTor.Rasterizer
{
    public class InputPdfPage : IDisposable
    {
        private unsafe void* page;
        private double? width;

        private double? height;

        private unsafe void* document;

        private int pageNumber;

        public unsafe double Height
        {
            get
            {
                if (!height.HasValue)
                {
                    double? value = new double?(Module1.GetPageHeight(FpdfPage));
                    height = value;
                }
                return height.Value;
            }
        }

        public unsafe double Width
        {
            get
            {
                if (!width.HasValue)
                {
                    double? value = new double?(Module1.GetPageWidth(FpdfPage));
                    width = value;
                }
                return width.Value;
            }
        }

        private unsafe void ReleasePage()
        {
            void* pagePointer = this.page;
            if (pagePointer != null)
            {
                Module1.ClosePage(pagePointer);
                this.page = null;
            }
        }

        private unsafe void ReleasePageOnFinalize()
        {
            void* pagePointer = this.page;
            if (pagePointer != null)
            {
                Module1.ClosePage(pagePointer);
                this.page = null;
            }
        }

        /// <summary>
        /// Stores the document handle and page number without loading anything, so constructing a
        /// page cannot fail because of a bad page.
        /// </summary>
        internal unsafe InputPdfPage(void* document, int pageNumber)
        {
            this.page = null;
            this.document = document;
            this.pageNumber = pageNumber;
        }

        internal unsafe void* FpdfPage
        {
            get
            {
                if (this.page == null)
                {
                    // The pointer is stored before the null check, so a failed load leaves page
                    // null and the next read tries again.
                    void* pagePointer = Module1.LoadPage(this.document, this.pageNumber);
                    this.page = pagePointer;
                    if (pagePointer == null)
                    {
                        throw new PdfRasterizerException("Unable to open the PDF file");
                    }
                }
                return this.page;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {

            // Both branches close the page the same way, and setting page to null afterwards makes
            // repeated Dispose calls harmless.
            if (disposing)
            {
                this.ReleasePage();
                return;
            }
            this.ReleasePageOnFinalize();


        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
