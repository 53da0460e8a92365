/*
 * OblaRo.Media.Encoding (the program's own video cut-and-join library, missing from the source):
 * a media file handed to the Transcoder, known by its path.
 */
namespace OblaRo.Media.Encoding.Model
{
    public class MediaFile
    {
        private string m_strFilename = "";

        public MediaFile(string strFilename)
        {
            m_strFilename = strFilename ?? "";
        }

        internal string Filename
        {
            get { return m_strFilename; }
        }
    }
}
