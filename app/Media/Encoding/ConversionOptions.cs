/*
 * OblaRo.Media.Encoding (the program's own video cut-and-join library, missing from the source):
 * what a conversion does - the part of the source to cut, and the video codec and bit rate to encode with.
 * Unset values leave the choice to the encoder (by the output file's extension).
 */
using System;

namespace OblaRo.Media.Encoding.Options
{
    public enum VideoCodec { mpeg1, wmv2 };

    public class ConversionOptions
    {
        private TimeSpan? m_seek = null;
        private TimeSpan? m_length = null;

        /// <summary>Cuts length seconds starting at seekToPosition out of the source.</summary>
        public void CutMedia(TimeSpan seekToPosition, TimeSpan length)
        {
            m_seek = seekToPosition;
            m_length = length;
        }

        /// <summary>Video bit rate in kbit/s.</summary>
        public int? VideoBitRate { get; set; }

        public VideoCodec? VideoCodec { get; set; }

        internal TimeSpan? Seek
        {
            get { return m_seek; }
        }

        internal TimeSpan? MaxDuration
        {
            get { return m_length; }
        }
    }
}
