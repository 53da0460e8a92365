/*
 * Identifies the waveform markers, with Unknown set to -1 so the real markers start at 0.
 */
namespace RENLAREL.OblaRo.Controls
{
    public enum EOCWaveformMarkers
    {
        Unknown = -1,

        CurrentPosition,
        StartPosition,
        StopPosition,

        /// <summary>
        /// Because MaxMarkers follows the last real marker, its value is the marker count, 3.
        /// </summary>
        MaxMarkers
    }
}
