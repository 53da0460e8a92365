/*
 * Defines the marker drag stages a waveform control reports, and the handler signature that
 * receives COCWaveformCtrlArgs.
 */
namespace RENLAREL.OblaRo.Controls
{
    public enum EOCWaveformEvents
    {
        Unknown = -1,

        BeginMarkerDrag,
        DragMarker,
        EndMarkerDrag
    }

    public delegate void OCWaveformCtrlHandler(object sender, COCWaveformCtrlArgs e);
}
