/*
 * Exception type for document loading failures. It derives from PdfRasterizerException, so
 * handlers for that type also catch it, and its constructors are internal, so only this assembly
 * creates it.
 */
using System;

namespace ceTe.BelleTor.Rasterizer
{
        [Serializable()]        
        public class DocumentLoadException : PdfRasterizerException
        {
            internal DocumentLoadException(string message, Exception exception) : base(message, exception)
            {
            }
            internal DocumentLoadException(string message) : base(message)
            {
            }
        }
}
