/*
 * Lists the shapes available for drawing a waveform marker.
 */
namespace RENLAREL.OblaRo.Controls
{
    public enum EOCWaveformMarkerShapes
    {
        Line,
        Triangle,
        TriLine
    }
}
