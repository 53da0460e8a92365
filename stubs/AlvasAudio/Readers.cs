// Stand-in for the Alvas.Audio readers (IAudioReader, WaveReader, AuReader, AviReader, DsReader):
// each gives the audio of a file as a PCM format handle and raw data read by whole seconds. WAV is
// read by NAudio.Core's WaveFileReader; AU is parsed here (NAudio has no AU reader); AVI and the
// other media that DirectShow decoded are decoded to WAV by Debian's ffmpeg.
using System;
using System.Diagnostics;
using System.IO;
using NAudio.Wave;
using NWaveFormat = NAudio.Wave.WaveFormat;

namespace Alvas.Audio
{
    public interface IAudioReader
    {
        IntPtr ReadFormat();
        byte[] ReadData(int iSkipSeconds, int iDurationSeconds);
        int GetDurationInMS();
        void Close();
    }

    /// <summary>Reads from an NAudio wave stream; the format handle lives until Close.</summary>
    public abstract class AudioReaderBase : IAudioReader
    {
        protected WaveStream m_stream;
        private IntPtr m_format = IntPtr.Zero;

        public IntPtr ReadFormat()
        {
            if (m_format == IntPtr.Zero && m_stream != null)
                m_format = AudioCompressionManager.Register(m_stream.WaveFormat);
            return m_format;
        }

        /// <summary>The data from iSkipSeconds for iDurationSeconds, cut at the end of the audio.</summary>
        public byte[] ReadData(int iSkipSeconds, int iDurationSeconds)
        {
            NWaveFormat format = m_stream.WaveFormat;
            long lStart = (long)iSkipSeconds * format.AverageBytesPerSecond;
            long lCount = (long)iDurationSeconds * format.AverageBytesPerSecond;

            lStart -= lStart % format.BlockAlign;
            if (lStart > m_stream.Length) lStart = m_stream.Length;
            if (lStart + lCount > m_stream.Length) lCount = m_stream.Length - lStart;

            byte[] data = new byte[lCount];
            m_stream.Position = lStart;
            int iRead = 0, i;
            while (iRead < data.Length && (i = m_stream.Read(data, iRead, data.Length - iRead)) > 0) iRead += i;
            if (iRead < data.Length) Array.Resize(ref data, iRead);
            return data;
        }

        public int GetDurationInMS()
        {
            return (m_stream != null) ? (int)m_stream.TotalTime.TotalMilliseconds : 0;
        }

        public void Close()
        {
            if (m_stream != null) m_stream.Dispose();
            m_stream = null;
            AudioCompressionManager.FreeFormat(m_format);
            m_format = IntPtr.Zero;
        }
    }

    public class WaveReader : AudioReaderBase
    {
        public WaveReader(Stream stream)
        {
            m_stream = new WaveFileReader(stream);
        }
    }

    /// <summary>Sun/NeXT .au: big-endian header, mu-law, 8 or 16 bit linear samples.</summary>
    public class AuReader : AudioReaderBase
    {
        public AuReader(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            if (ReadBE(reader) != 0x2e736e64) throw new InvalidDataException("not an AU file");
            int iOffset = ReadBE(reader), iSize = ReadBE(reader), iEncoding = ReadBE(reader);
            int iRate = ReadBE(reader), iChannels = ReadBE(reader);
            stream.Position = iOffset;
            byte[] data = reader.ReadBytes((iSize > 0 && iSize != -1) ? iSize : (int)(stream.Length - iOffset));
            stream.Dispose();

            byte[] pcm = new byte[(iEncoding == 3) ? data.Length : data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (iEncoding == 3)
                {
                    if (i % 2 == 0 && i + 1 < data.Length) { pcm[i] = data[i + 1]; pcm[i + 1] = data[i]; }
                }
                else
                {
                    short s = (iEncoding == 1) ? NAudio.Codecs.MuLawDecoder.MuLawToLinearSample(data[i]) : (short)((sbyte)data[i] << 8);
                    pcm[2 * i] = (byte)s; pcm[2 * i + 1] = (byte)(s >> 8);
                }
            }
            m_stream = new RawSourceWaveStream(pcm, 0, pcm.Length, new NWaveFormat(iRate, 16, iChannels));
        }

        private static int ReadBE(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }
    }

    /// <summary>Any media file whose audio ffmpeg can decode; HasAudio is false when it has none.</summary>
    public class DsReader : AudioReaderBase
    {
        public DsReader(string strFileSpec)
        {
            string strWave = Path.GetTempFileName();
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("ffmpeg",
                    "-nostdin -v error -y -i \"" + strFileSpec.Replace('\\', Path.DirectorySeparatorChar) + "\" -vn -acodec pcm_s16le -f wav \"" + strWave + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                using (Process process = Process.Start(info))
                {
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                }
                byte[] data = File.ReadAllBytes(strWave);
                if (data.Length > 44) m_stream = new WaveFileReader(new MemoryStream(data));
            }
            finally
            {
                File.Delete(strWave);
            }
        }

        public bool HasAudio
        {
            get { return m_stream != null && m_stream.Length > 0; }
        }
    }

    public class AviReader : DsReader
    {
        public AviReader(Stream stream) : base(((FileStream)stream).Name)
        {
            stream.Dispose();
        }
    }
}
