// Stand-in for Alvas.Audio's WaveformVisualizer control: Assign gives it a format handle and PCM
// data, and it draws the data's waveform across its width in ForeColor (per pixel column, the lowest
// and highest sample of all channels). PaintBackground lets the owner paint the background; the
// Paint event follows the waveform, so the owner draws markers on top of it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvas.Audio
{
    public class WaveformVisualizer : Control
    {
        private float[] m_aSamples = new float[0];
        private int m_iChannels = 1;

        public event PaintEventHandler PaintBackground;

        public WaveformVisualizer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public void Assign(IntPtr pFormat, byte[] data)
        {
            NAudio.Wave.WaveFormat format = AudioCompressionManager.Lookup(pFormat);
            m_iChannels = Math.Max(1, format.Channels);
            m_aSamples = (data != null && data.Length >= format.BlockAlign)
                ? AudioCompressionManager.ReadAll(AudioCompressionManager.ToSamples(format, data)) : new float[0];
            Invalidate();
        }

        /// <summary>Number of sample frames assigned.</summary>
        public int FrameCount
        {
            get { return m_aSamples.Length / m_iChannels; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (PaintBackground != null) PaintBackground(this, e);
            else base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int iFrames = FrameCount, iWidth = ClientSize.Width, iMid = ClientSize.Height / 2;

            if (iFrames > 0 && iWidth > 0)
            {
                using (Pen pen = new Pen(ForeColor))
                {
                    for (int x = 0; x < iWidth; x++)
                    {
                        int iFirst = (int)((long)iFrames * x / iWidth), iLast = (int)((long)iFrames * (x + 1) / iWidth);
                        float fMin = 0, fMax = 0;
                        for (int i = iFirst * m_iChannels; i < Math.Max(iLast, iFirst + 1) * m_iChannels && i < m_aSamples.Length; i++)
                        {
                            fMin = Math.Min(fMin, m_aSamples[i]);
                            fMax = Math.Max(fMax, m_aSamples[i]);
                        }
                        e.Graphics.DrawLine(pen, x, iMid - fMax * iMid, x, iMid - fMin * iMid);
                    }
                }
            }
            base.OnPaint(e);
        }

        public BorderStyle BorderStyle { get; set; }
        public Color PositionColor { get; set; }
        public bool ShowPosition { get; set; }
        public bool ShowTimeline { get; set; }
        public Color TimeLineColor { get; set; }
    }
}
