/*
 * Carries a waveform event, an optional marker and a position from the waveform control to its
 * handlers, as a plain mutable holder.
 */
using System.Windows.Forms ;

using RENLAREL.OblaRo.CSLib ; 
using RENLAREL.OblaRo.Base ;
using RENLAREL.OblaRo.Base.Controls ;

namespace RENLAREL.OblaRo.Controls
{
	public class COCWaveformCtrlArgs
	{
		#region Members

		/// <summary>
		/// The defaults stand for fields the chosen constructor does not set: Unknown for marker
		/// and event, and -1 for position. So the event-only constructor leaves the marker Unknown
		/// and the position at -1.
		/// </summary>
		private	EOCWaveformMarkers m_eMarker  = EOCWaveformMarkers.Unknown ;
		private	EOCWaveformEvents m_eEvent    = EOCWaveformEvents.Unknown ;
		private	double m_dPosition            = -1 ;

		#endregion

		#region Constructor

		public COCWaveformCtrlArgs()
		{
		}

		public COCWaveformCtrlArgs( EOCWaveformEvents eEvent )
		{
			m_eEvent = eEvent ;
		}

		/// <summary>
		/// Position is stored as given, with no range check.
		/// </summary>
		public COCWaveformCtrlArgs( EOCWaveformEvents eEvent, EOCWaveformMarkers eMarker, double dPosition )
		{
			m_eEvent    = eEvent ;
			m_eMarker   = eMarker ;
			m_dPosition = dPosition ;
		}

		#endregion

		#region Property Access

		/// <summary> the event source </summary>
		public EOCWaveformEvents Event
		{
			get { return m_eEvent ; }
			set { m_eEvent = value ; }
		}

		/// <summary> the marker source </summary>
		public EOCWaveformMarkers Marker
		{
			get { return m_eMarker ; }
			set { m_eMarker = value ; }
		}

		/// <summary> the marker position </summary>
		public double Position
		{
			get { return m_dPosition ; }
			set { m_dPosition = value ; }
		}

		#endregion
	}
}
