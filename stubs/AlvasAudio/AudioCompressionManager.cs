// Stand-in for Alvas.Audio's AudioCompressionManager, WaveFormat and FormatTagDetails: formats are
// handles (IntPtr) to NAudio.Core wave formats; conversion decodes the PCM through NAudio's sample
// providers, resamples with its WDL resampler and encodes to the target sample size; Normalize
// scales the samples to full scale.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NWaveFormat = NAudio.Wave.WaveFormat;

namespace Alvas.Audio
{
    /// <summary>
    /// Format pointers stay valid from GetPcmFormat until FreeFormat releases their handle, and
    /// every call looks them up again, so a freed pointer must not be passed on. Convert and
    /// Normalize cut the input to whole blocks, read it all into one float array, and FromSamples
    /// clamps each sample to -1..1 before writing it: 8-bit as f*127+128, IEEE float as 4 bytes,
    /// other sizes low byte first from f*(2^(bits-1)-1), so 0.5 at 16 bits gives 16383.
    /// </summary>
    public class WaveFormat
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
    }

    public class FormatTagDetails
    {
        public int FormatTag;
        public string FormatTagName = "";
    }

    public static class AudioCompressionManager
    {
        internal static IntPtr Register(NWaveFormat format)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(format));
        }

        internal static NWaveFormat Lookup(IntPtr pFormat)
        {
            return (NWaveFormat)GCHandle.FromIntPtr(pFormat).Target;
        }

        public static void FreeFormat(IntPtr pFormat)
        {
            try
            {
                if (pFormat != IntPtr.Zero) GCHandle.FromIntPtr(pFormat).Free();
            }
            catch (InvalidOperationException)
            {
            }
        }

        public static IntPtr GetPcmFormat(short nChannels, short wBitsPerSample, int nSamplesPerSec)
        {
            return Register(new NWaveFormat(nSamplesPerSec, wBitsPerSample, nChannels));
        }

        public static WaveFormat GetWaveFormat(IntPtr pFormat)
        {
            NWaveFormat format = Lookup(pFormat);
            WaveFormat waveFormat = new WaveFormat();
            waveFormat.wFormatTag = (short)format.Encoding;
            waveFormat.nChannels = (short)format.Channels;
            waveFormat.nSamplesPerSec = format.SampleRate;
            waveFormat.nAvgBytesPerSec = format.AverageBytesPerSecond;
            waveFormat.nBlockAlign = (short)format.BlockAlign;
            waveFormat.wBitsPerSample = (short)format.BitsPerSample;
            return waveFormat;
        }

        public static FormatTagDetails GetFormatTagDetails(int iFormatTag)
        {
            FormatTagDetails details = new FormatTagDetails();
            details.FormatTag = iFormatTag;
            details.FormatTagName = ((WaveFormatEncoding)iFormatTag).ToString().ToUpperInvariant();
            return details;
        }

        /// <summary>The data in the source format converted to the target format's rate and sample size.</summary>
        public static byte[] Convert(IntPtr pSource, IntPtr pTarget, byte[] data, bool bUnused)
        {
            NWaveFormat source = Lookup(pSource), target = Lookup(pTarget);
            ISampleProvider samples = ToSamples(source, data);
            if (samples.WaveFormat.Channels != target.Channels)
                samples = (target.Channels == 1) ? (ISampleProvider)new StereoToMonoSampleProvider(samples) : new MonoToStereoSampleProvider(samples);
            if (source.SampleRate != target.SampleRate)
                samples = new WdlResamplingSampleProvider(samples, target.SampleRate);
            return FromSamples(ReadAll(samples), target);
        }

        public static byte[] Resample(IntPtr pSource, byte[] data, IntPtr pTarget)
        {
            return Convert(pSource, pTarget, data, true);
        }

        /// <summary>The samples scaled so that the loudest one is at full scale.</summary>
        public static byte[] Normalize(IntPtr pFormat, byte[] data)
        {
            NWaveFormat format = Lookup(pFormat);
            float[] samples = ReadAll(ToSamples(format, data));
            float fPeak = 0;
            foreach (float f in samples) fPeak = Math.Max(fPeak, Math.Abs(f));
            if (fPeak > 0)
                for (int i = 0; i < samples.Length; i++) samples[i] /= fPeak;
            return FromSamples(samples, format);
        }

        internal static ISampleProvider ToSamples(NWaveFormat format, byte[] data)
        {
            int iLength = data.Length - data.Length % format.BlockAlign;
            return new RawSourceWaveStream(data, 0, iLength, format).ToSampleProvider();
        }

        internal static float[] ReadAll(ISampleProvider samples)
        {
            List<float> aSamples = new List<float>();
            float[] buffer = new float[8192];
            int iRead;
            while ((iRead = samples.Read(buffer, 0, buffer.Length)) > 0)
                for (int i = 0; i < iRead; i++) aSamples.Add(buffer[i]);
            return aSamples.ToArray();
        }

        private static byte[] FromSamples(float[] samples, NWaveFormat format)
        {
            int iBytes = format.BitsPerSample / 8;
            byte[] data = new byte[samples.Length * iBytes];
            for (int i = 0; i < samples.Length; i++)
            {
                float f = Math.Max(-1f, Math.Min(1f, samples[i]));
                if (format.Encoding == WaveFormatEncoding.IeeeFloat)
                {
                    BitConverter.GetBytes(f).CopyTo(data, i * 4);
                    continue;
                }
                if (iBytes == 1)
                {
                    data[i] = (byte)(f * 127 + 128);
                    continue;
                }
                int iValue = (int)(f * ((1L << (format.BitsPerSample - 1)) - 1));
                for (int b = 0; b < iBytes; b++) data[i * iBytes + b] = (byte)(iValue >> (8 * b));
            }
            return data;
        }
    }
}
