/*
 * Shows the audio of a media file as a waveform inside a WinForms control, with a time ruler and
 * three movable markers drawn over it. LoadAudio opens a reader chosen by file extension. SetRange
 * reads a whole-second span, converts it to low-rate PCM, optionally normalizes it, and hands the
 * bytes to the Alvas WaveformVisualizer. The visualizer's Paint handler then draws the nested
 * timeline labels and the markers on top. Mouse-down, a 50 ms timer and mouse-up drive marker
 * dragging and raise OCWaveformCtrlEvent. The methods share m_audioReader, m_audioBuffer,
 * m_waveformFormat and the m_dMinTime/m_dMaxTime range, where -1 means no range is set.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using Alvas.Audio;
using System.Collections.Generic;

namespace RENLAREL.OblaRo.Controls {
    //*************************************************************************************************
    //
    // This class is used to visualize the audio stream contained within a media file
    // The actual visualization is done via the Alvas.Audio WaveformVisualizer component
    //
    public class COCWaveformCtrl : RENLAREL.OblaRo.Base.Controls.COCBaseCtrl{
		//Member variables

		COCWaveformMarker[]					m_aMarkers		  = null;
		/// <summary>
		/// The Alvas component that draws the waveform itself. Each reset in this class blanks it
		/// by calling Assign with a two-byte buffer in the reader's format rather than removing it.
		/// </summary>
		WaveformVisualizer					m_ctrlWaveformVisualizer = null;
		/// <summary>
		/// Reader for the open file. It is null when nothing is open or when the file type got no
		/// reader, as happens for .mp4. Many branches test it to choose between reading real audio
		/// and keeping a time-only range.
		/// </summary>
		IAudioReader						m_audioReader	= null;
		/// <summary>
		/// Holds the converted, possibly normalized samples now shown, or null when no range has
		/// been read. SetRange drops it before reading a new range, so the old and new buffers are
		/// not held together.
		/// </summary>
		byte[]								m_audioBuffer	= null;
		/// <summary>
		/// Draws the time labels. Its RebuildRequired flag is set whenever the range, font, layout
		/// or alignment changes, and the labels are rebuilt lazily on the next paint.
		/// </summary>
		COCWaveformTimeLine					m_timeLine = new COCWaveformTimeLine();
		/// <summary>
		/// Native format handle for the reduced-rate PCM the samples are converted to.
		/// SetWaveformFormat creates it and replaces it for each new reader, and Dispose frees it.
		/// IntPtr.Zero means the reader's own format is used instead.
		/// </summary>
		IntPtr								m_waveformFormat = IntPtr.Zero;
		/// <summary>
		/// Created on the first drag and reused afterwards. Its ticks poll the cursor while a
		/// marker is being dragged.
		/// </summary>
		Timer								m_dragTimer = null;
		/// <summary>
		/// Marker being dragged, or Unknown when no drag is in progress. The timer tick stops the
		/// timer once this is Unknown.
		/// </summary>
		EOCWaveformMarkers					m_dragMarker = EOCWaveformMarkers.Unknown;
		bool								m_normalizeAudio = false;
		/// <summary>
		/// Last file spec asked for. It is kept even when the file is missing, so that showing the
		/// waveform later can retry LoadAudio with it.
		/// </summary>
		string								m_strFileSpec = "";
		
		/// <summary>
		/// Format values cached by GetAudioProps. Zero means not yet read, so the getters try again
		/// on each call until a reader supplies a value.
		/// </summary>
		int									m_audioChannelCount = 0;
		int									m_bitsPerSample = 0;
		int									m_samplesPerSecond = 0;
		int									m_avgBytesPerSecond = 0;
		/// <summary>
		/// Start of the shown range in whole seconds. Together with m_dMaxTime, -1 marks that no
		/// range is set. Code that needs SetRange to re-read audio resets these first, because
		/// SetRange skips the read when the integer range is unchanged.
		/// </summary>
		double								m_dMinTime = -1;
		double								m_dMaxTime = -1;

		/// <summary>
		/// When false the control still keeps ranges and markers, but it neither reads nor shows
		/// audio data.
		/// </summary>
		bool								m_waveformVisible = true;
		Color								m_waveformColor = Color.Blue;
		string								m_audioFormatName = "";



		//Events
		public event OCWaveformCtrlHandler	OCWaveformCtrlEvent;

		//Constants
		const int							MIN_TIME_STAMP_SPACING = 5;

		/// <summary>
		/// Ranges longer than this many seconds are read in pieces of this size by ReadAudioBlocks
		/// and then joined.
		/// </summary>
		const int							MAX_AUDIO_BLOCK_SIZE =  300;  //(in seconds)
		/// <summary>
		/// Sample rate of the PCM format used for display. A low rate keeps buffers small for long
		/// ranges.
		/// </summary>
		const int							CONVERT_SAMPLES_PER_SECOND = 2000;


		/// <summary>
		/// Message identifiers passed to m_errFormatter. Their values run from 8 to 19 in the same
		/// order as the strings FillFormatter adds, so keep the two lists in step.
		/// </summary>
		const int							EF_LOADAUDIO_EX			= 8;
		const int							EF_LOADAUDIO_FILE_NOT_FOUND = 9; 
		const int							EF_GET_AUDIO_READER_EX	= 10;
		const int							EF_SET_RANGE_MEM_EX		= 11;
		const int							EF_SET_RANGE_EX		= 12;
		const int							EF_SET_NORMALIZE_AUDIO_MEM_EX = 13;
		const int							EF_SET_NORMALIZE_AUDIO_EX = 14;
		const int							EF_READ_AUDIO_MEM_EX = 15;
		const int							EF_READ_AUDIO_EX = 16;
		const int							EF_READ_AUDIO_BLOCKS_MEM_EX = 17;
		const int							EF_READ_AUDIO_BLOCKS_EX = 18;
		const int							EF_SET_WAVEFORM_FORMAT_EX = 19;

	#region PUBLIC INTERFACE
		//************************************************************
		/// <summary>
		/// class constructor
		/// </summary>
		//<--------------------- COCWaveformCtrl --------------------------->
		public COCWaveformCtrl(){
			// Markers are created before InitializeComponent wires up the paint and mouse
			// handlers, because those handlers index m_aMarkers.
			InitializeMarkers();
			FillFormatter();
			InitializeComponent();
			m_sysEventTrigger.Name = "COCWaveformCtrl";

		}//COCWaveformCtrl

		//*****************************************************
		//LoadAudio
		//
		// Destription:
		//		This method opens the specified audio/video file and 
		//		visualizes a specified audio segment
		//		
		// Inputs:
		//		strFileSpec		= Name Of File To Display
		//		dMinTime			= Start Time For Display
		//		dMaxTime			= End Time For Display
		//
		// Return: bool to indicate success or failure
		//
		//<--------------------- COCWaveformCtrl --------------------------->
		public bool LoadAudio( string strFileSpec, double dMinTime, double dMaxTime){
			// Returns false for an empty spec, a missing file or an exception. Otherwise it
			// returns SetRange's result, or true when no range was asked for.
			bool eReturn = false;

			try{
				// A null spec throws here; the catch below unloads and reports it.
				if(strFileSpec.Length > 0){
					if(File.Exists(strFileSpec)){
						//Clear any cached data
						m_samplesPerSecond = 0;
						m_audioChannelCount = 0;
						m_bitsPerSample = 0;
						m_avgBytesPerSecond = 0;
						m_audioFormatName = "";

						// Because the reader is closed here, GetAudioReader never finds one to
						// reuse on this path, so a fresh reader is opened even for the same file.
						CloseAudioReader();

						//Create the audio reader
						if((m_audioReader = GetAudioReader(strFileSpec)) != null){
							// Passing a negative value for both times means no range. The
							// visualizer is blanked and the range stays -1, so WaveformDuration is
							// 0 and nothing is painted until SetRange is called.
							if(dMinTime >= 0 || dMaxTime >= 0){
								eReturn = SetRange(dMinTime, dMaxTime);
							}
							else{
								m_dMinTime = -1;
								m_dMaxTime = -1;
								m_timeLine.Clear();
								m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), new Byte[2]);
								eReturn = true;
							}

						}
						else if(dMinTime >= 0 || dMaxTime >= 0){
							eReturn = SetRange(dMinTime, dMaxTime);
						}
						else{
							eReturn = true;
						}
					}
					else{
						//if the waveform is visible then warn the user
						UnloadAudio();
						// UnloadAudio cleared the spec, so it is stored again to let
						// SetWaveformVisible retry the load later.
						m_strFileSpec = strFileSpec;
						if(m_waveformVisible){
							m_sysEventTrigger.FireError( this, "LoadAudio", m_errFormatter.Message(
								COCWaveformCtrl.EF_LOADAUDIO_FILE_NOT_FOUND, strFileSpec));
						}
					}
				}
				else{
					UnloadAudio();
				}
			}
			catch(Exception ex){
				// On any exception everything is unloaded; the error is reported only while the
				// waveform is visible.
				UnloadAudio();
				if(m_waveformVisible) {
					m_sysEventTrigger.FireError( this, "LoadAudio", m_errFormatter.Message(
							COCWaveformCtrl.EF_LOADAUDIO_EX, strFileSpec), ex);
				}
			}
			return eReturn;
		}

		public bool LoadAudio( string strFileSpec, double dMinTime){
			// Missing times are passed as -1, which LoadAudio treats as no range.
			return LoadAudio(strFileSpec, dMinTime, -1);
		}

		public bool LoadAudio( string strFileSpec){
			return LoadAudio(strFileSpec, -1, -1);
		}

		//<--------------------- UnloadAudio --------------------------->
		public void UnloadAudio(){
			// The inner catch swallows failures so the finally block can reset every field: -1
			// range, null reader and buffer, zero cached values. Marker positions become -1, which
			// DrawMarker skips, but their visibility and style are kept.
			try{
				int iIndex;

				try{

					//Kill any markers
					for(iIndex=0; iIndex < m_aMarkers.Length; iIndex++){
						m_aMarkers[iIndex].Position = -1;
					}

					CloseAudioReader();

					m_timeLine.Clear();
				}
				catch{}
			}
			finally{
				m_audioReader = null;
				m_audioBuffer = null;
				m_strFileSpec = "";
				m_dMinTime = -1;
				m_dMaxTime = -1;
				m_samplesPerSecond = 0;
				m_audioChannelCount = 0;
				m_bitsPerSample = 0;
				m_avgBytesPerSecond = 0;
				m_audioFormatName = "";
			}

			//require a garbage collection to recover leaked memory
			GC.Collect();
		}


		//*****************************************************
		//SetRange
		//
		// Destription:
		//		This method visualizes an audio/video segment	
		//		
		// Inputs:
		//		dMinTime			= Start Time For Display
		//		dMaxTime			= End Time For Display
		//
		// Return: bool to indicate success or failure
		//
		//<--------------------- COCWaveformCtrl --------------------------->
		public bool SetRange( double dMinTime, double dMaxTime){
			// The times become a whole-second start (iSkip) and a whole-second length (iDuration),
			// which is what ReadAudio takes.
			int iSkip = 0;
			int iDuration = 0;
			bool bRet = false;

			try{

				//normalize the time range
				if(dMinTime > 0){
					// The start is floored, and a zero or negative start becomes 0.
					iSkip = (int)Math.Floor(dMinTime);
				}
				else{
					dMinTime = 0;
					iSkip = 0;
				}

				if(m_audioReader != null){
					// Trace for a 100-second file with times 12.7 and 40.2: iSkip is 12, dMaxTime
					// is raised to 41, and iDuration is (int)(41 - 12.7) = 28. The stored range is
					// therefore 12 to 40.
					if(dMaxTime > 0 && dMaxTime > dMinTime && dMaxTime <= this.AudioDuration){
						dMaxTime = Math.Ceiling(dMaxTime);
						iDuration = (int)(dMaxTime - dMinTime);
					}
					else{
						// When the end is missing or out of range, the span runs to the end of the
						// audio. A start of 0 on a 90.4-second file gives Math.Ceiling(90.4) = 91.
						iDuration = (int)(Math.Ceiling(this.AudioDuration - dMinTime));
					}

				}
				else if(dMaxTime > dMinTime){
					// With no reader the end cannot be checked against the audio length. An end
					// that is not after the start falls through to a one-second range.
					iDuration = (int)Math.Ceiling(dMaxTime - dMinTime);
				}
				else{
					iDuration = 1;
				}


				if(iDuration > 0){
					// Nothing is read here; only the range is stored and the timeline is flagged
					// for rebuild. Markers and labels can still be shown.
					if(!this.WaveformVisible || m_audioReader == null){
						//we don't need to process the audio
						m_dMinTime = iSkip;
						m_dMaxTime = m_dMinTime + iDuration;
						m_timeLine.RebuildRequired = true;
						if(m_audioReader != null){
							m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), new Byte[2]);
						}
						this.Refresh();
						bRet = true;
					}
					else if(iSkip != (int)m_dMinTime || (iSkip + iDuration) != (int)m_dMaxTime){
						// The old buffer is released and the visualizer blanked before the new
						// read, so two large buffers are not held at once.
						if(m_audioBuffer != null){
							m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), new Byte[2]);
							m_audioBuffer = null;
							GC.Collect();
						}

						// If ReadAudio returns null, the stored range is left unchanged and false
						// is returned.
						if((m_audioBuffer = ReadAudio(iSkip, iDuration)) != null){
							m_dMinTime = iSkip;
							m_dMaxTime = m_dMinTime + iDuration;
							m_timeLine.RebuildRequired = true;

							// ReadAudio converted the samples to m_waveformFormat when that format
							// exists, so the visualizer must be given that format and not the
							// reader's.
							if(m_waveformFormat != IntPtr.Zero){
								m_ctrlWaveformVisualizer.Assign(m_waveformFormat, m_audioBuffer);
							}
							else{
								m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), m_audioBuffer);
							}

							m_sysEventTrigger.FireElapsed( this, "SetRange", String.Format("Range Assigned: Skip {0} Duration {1} MinTime {2} MaxTime {3}", 
													iSkip, iDuration, m_dMinTime, m_dMaxTime));
							bRet = true;
						}
					}
					else{
						// The same integer range is already shown, so no read is needed.
						bRet = true;
					}
				}


			}
			catch(OutOfMemoryException){
				m_sysEventTrigger.FireError( this, "SetRange", m_errFormatter.Message(
					COCWaveformCtrl.EF_SET_RANGE_MEM_EX, iSkip, (iSkip + iDuration)));
			}
			catch(Exception ex){
				m_sysEventTrigger.FireError( this, "SetRange", m_errFormatter.Message(
					COCWaveformCtrl.EF_SET_RANGE_EX, dMinTime, dMaxTime), ex);
			}
			return bRet;
		}


		//*****************************************************
		//SetNormalizeAudio
		//
		// Destription:
		//		This method specifies whether audio streams should 
		//		be adjusted to achieve full-scale amplitude.  Adjusts 
		//		amplitudes for loudness
		//
		// Inputs:
		//		bool			= TRUE to normalize, FALSE to return to nromal volume
		//		
		//
		// Return: bool to indicate success or failure
		//
		//<--------------------- COCWaveformCtrl --------------------------->
		public bool SetNormalizeAudio(bool normalizeAudio)
		{
			double dMinTime = 0;
			double dMaxTime = 0;
			bool eReturn = false;

			try{

				// Work is done only when the flag changes. With no buffer loaded, only the flag is
				// stored, and the next ReadAudio applies it.
				if(normalizeAudio != m_normalizeAudio){
					m_normalizeAudio = normalizeAudio;

					if(m_audioBuffer != null){
						// Turning normalization on rescales the shown buffer in place, using the
						// same format the buffer was converted to.
						if(m_normalizeAudio){
							IntPtr format = (m_waveformFormat != IntPtr.Zero) ? m_waveformFormat : m_audioReader.ReadFormat();
							m_audioBuffer = AudioCompressionManager.Normalize(format, m_audioBuffer);
							m_ctrlWaveformVisualizer.Assign(format, m_audioBuffer);
						}
						else{
							// Normalizing cannot be undone on the buffer, so turning it off
							// re-reads the range. Setting the cached range to 0..0 makes SetRange
							// see a different range and read again instead of returning early.
							dMinTime = this.MinTime;
							dMaxTime = this.MaxTime;
							m_dMinTime = 0;
							m_dMaxTime = 0;

							this.SetRange(dMinTime, dMaxTime);
						}
					}
				}
				// True is also returned when the flag did not change or nothing is loaded.
				eReturn = true;
			}
			catch(OutOfMemoryException){
				m_sysEventTrigger.FireError( this, "SetNormalizeAudio", m_errFormatter.Message(
					COCWaveformCtrl.EF_SET_NORMALIZE_AUDIO_MEM_EX, this.MinTime, this.MaxTime));
			}
			catch(Exception ex){
				m_sysEventTrigger.FireError( this, "SetNormalizeAudio", m_errFormatter.Message(
					COCWaveformCtrl.EF_SET_NORMALIZE_AUDIO_EX, this.MinTime, this.MaxTime), ex);
			}
			return eReturn;
		}


		//<--------------------- GetAudioFormatName --------------------------->
		public string GetAudioFormatName(){
			// The name is filled lazily from the reader's format tag and retried while it is still
			// empty.
			if(m_audioFormatName.Length == 0){
				GetAudioProps();
			}
			return m_audioFormatName;
		}

		//<--------------------- GetAudioChannelCount --------------------------->
		public int GetAudioChannelCount(){
			if(m_audioChannelCount <= 0){
				GetAudioProps();
			}
			return m_audioChannelCount;
		}

		//<--------------------- GetBitsPerSample --------------------------->
		public int GetBitsPerSample(){
			if(m_bitsPerSample <= 0){
				GetAudioProps();
			}
			return m_bitsPerSample;
		}

		//<--------------------- GetSamplesPerSecond --------------------------->
		public int GetSamplesPerSecond(){
			if(m_samplesPerSecond <= 0){
				GetAudioProps();
			}
			return m_samplesPerSecond;
		}

		//<--------------------- GetAvgBytesPerSecond --------------------------->
		public int GetAvgBytesPerSecond(){
			if(m_avgBytesPerSecond <= 0){
				GetAudioProps();
			}
			return m_avgBytesPerSecond;
		}

		//<--------------------- GetAudioDuration --------------------------->
		public double GetAudioDuration(){
			// -1 means unknown. With a reader the value comes from milliseconds: 95500 ms gives
			// 95.5. Without one, a time-only range of 10 to 25 gives 15.
			double dDuration = -1;

			if(m_audioReader != null){
				dDuration = m_audioReader.GetDurationInMS() / 1000.0;
			}
			else if(m_dMinTime >= 0){
				dDuration = m_dMaxTime - m_dMinTime;
			}
			return dDuration;
		}



		//Public Properties
		public string FileSpec{
			get{return m_strFileSpec;}
		}



		//<---------------  Public Properties -------->
		public bool IsLoaded{
			// A time-only range with no reader also counts as loaded, because GetAudioDuration
			// returns the range length in that case.
			get{return (this.AudioDuration > 0);}
		}

		//<---------------  Public Properties -------->
		public double AudioDuration{
			get{return GetAudioDuration();}
		}

		//<---------------  Public Properties -------->
		public double WaveformDuration{
			// The drawing code divides by this value, which is why it guards on it being above 0.
			get{ 
				if(!this.IsLoaded){
					return -1;
				}
                else{
					return (this.MaxTime - this.MinTime);
				}
			}
		}


		//<---------------  Public Properties -------->
		public double MinTime{
			get{return m_dMinTime;}
		}

		//<--------Public Properties ---------->
		public double MaxTime{
			get{return m_dMaxTime;}
		}


		public bool NormalizeAudio{
			get{return m_normalizeAudio;}
			set{SetNormalizeAudio(value);}
		}

		//<--------Public Properties ---------->
		public string AudioFormatName{
			get{return GetAudioFormatName();}
		}

		//<--------Public Properties ---------->
		public int AudioChannelCount{
			get{return GetAudioChannelCount();}
		}

		//<--------Public Properties ---------->
		public int BitsPerSample{
			get{return GetBitsPerSample();}
		}

		//<--------Public Properties ---------->
		public int SamplesPerSecond{
			get{return GetSamplesPerSecond();}
		}

		//<--------Public Properties ---------->
		public int AvgBytesPerSecond{
			get{return GetAvgBytesPerSecond();}
		}


		//<-------- COC Waveform CurrentMarker Properties ---------->
		public double CurrentMarkerPosition{
			// Marker properties index m_aMarkers, which holds three markers whose IDs are the
			// EOCWaveformMarkers values 0 to 2. Setters go through the SetMarker helpers, which
			// repaint when needed.
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].Position;}
			set{SetMarkerPosition((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public bool CurrentMarkerVisible{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].Visible;}
			set{SetMarkerVisible((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public bool CurrentMarkerReadOnly{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].ReadOnly;}
			set{SetMarkerReadOnly((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public bool CurrentMarkerAlignTop{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].AlignTop;}
			set{SetMarkerAlignTop((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public EOCWaveformMarkerShapes CurrentMarkerShape{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].Shape;}
			set{SetMarkerShape((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public Color CurrentMarkerColor{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].DrawColor;}
			set{SetMarkerColor((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public float CurrentMarkerSize{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].Size;}
			set{SetMarkerSize((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public DashStyle CurrentMarkerLineStyle{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].LineStyle;}
			set{SetMarkerLineStyle((int)EOCWaveformMarkers.CurrentPosition, value);}
		}

		public int CurrentMarkerLineThickness{
			get{return m_aMarkers[(int)EOCWaveformMarkers.CurrentPosition].LineThickness;}
			set{SetMarkerLineThickness((int)EOCWaveformMarkers.CurrentPosition, value);}
		}


		//<-------- COC Waveform StartMarker Properties ---------->
		public double StartMarkerPosition{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].Position;}
			set{SetMarkerPosition((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public bool StartMarkerVisible{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].Visible;}
			set{SetMarkerVisible((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public bool StartMarkerReadOnly{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].ReadOnly;}
			set{SetMarkerReadOnly((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public bool StartMarkerAlignTop{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].AlignTop;}
			set{SetMarkerAlignTop((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public EOCWaveformMarkerShapes StartMarkerShape{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].Shape;}
			set{SetMarkerShape((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public Color StartMarkerColor{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].DrawColor;}
			set{SetMarkerColor((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public float StartMarkerSize{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].Size;}
			set{SetMarkerSize((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public DashStyle StartMarkerLineStyle{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].LineStyle;}
			set{SetMarkerLineStyle((int)EOCWaveformMarkers.StartPosition, value);}
		}

		public int StartMarkerLineThickness{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StartPosition].LineThickness;}
			set{SetMarkerLineThickness((int)EOCWaveformMarkers.StartPosition, value);}
		}

		//<-------- COC Waveform StopMarker Properties ---------->
		public double StopMarkerPosition{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].Position;}
			set{SetMarkerPosition((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public bool StopMarkerVisible{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].Visible;}
			set{SetMarkerVisible((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public bool StopMarkerReadOnly{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].ReadOnly;}
			set{SetMarkerReadOnly((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public bool StopMarkerAlignTop{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].AlignTop;}
			set{SetMarkerAlignTop((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public EOCWaveformMarkerShapes StopMarkerShape{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].Shape;}
			set{SetMarkerShape((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public Color StopMarkerColor{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].DrawColor;}
			set{SetMarkerColor((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public float StopMarkerSize{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].Size;}
			set{SetMarkerSize((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public DashStyle StopMarkerLineStyle{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].LineStyle;}
			set{SetMarkerLineStyle((int)EOCWaveformMarkers.StopPosition, value);}
		}

		public int StopMarkerLineThickness{
			get{return m_aMarkers[(int)EOCWaveformMarkers.StopPosition].LineThickness;}
			set{SetMarkerLineThickness((int)EOCWaveformMarkers.StopPosition, value);}
		}


		//<--------Public Properties ---------->
		public Color WaveformColor{
			get{return m_waveformColor;}
			set{SetWaveformColor(value);}
		}

		//<--------Public Properties ---------->
		public bool WaveformVisible{
			get{return m_waveformVisible;}
			set{SetWaveformVisible(value);}
		}


		//<-------- Timeline Property ---------->
		public bool TimeLineVisible{
			get{return m_timeLine.Visible;}
			set{SetTimeLineVisible(value);}
		}


		//<-------- Timeline Property ---------->
		public bool TimeLineTop{
			get{return m_timeLine.AlignedTop;}
			set{SetTimeLineTop(value);}
		}



		//<-------- Timeline Property ---------->
		public Color TimeLineColor{
			get{return m_timeLine.DrawColor;}
			set{SetTimeLineColor(value);}
		}
	#endregion
	

	#region VISUALIZER CONTROL
		//*************************************************************
		//InitializeComponent
		//
		// Description:
		//		Performs just about any higher-level initialization, including preparing
		//		the dialog windows to display.
		//	
		// Inputs:  None
		//
		// Return: None
		//
		//<------ InitializeComponent ------>
		protected override void InitializeComponent(){
			// 
			// m_ctrlWaveformVisualizer
			// 
			this.m_ctrlWaveformVisualizer = new Alvas.Audio.WaveformVisualizer();
			this.SuspendLayout();
			// 
			// m_ctrlWaveformVisualizer
			// 
			this.m_ctrlWaveformVisualizer.BackColor = Color.Black;
			this.m_ctrlWaveformVisualizer.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_ctrlWaveformVisualizer.ForeColor = Color.Orange;
			this.m_ctrlWaveformVisualizer.Location = new System.Drawing.Point(0, 25);
			this.m_ctrlWaveformVisualizer.Margin = new System.Windows.Forms.Padding(0);
			this.m_ctrlWaveformVisualizer.Name = "m_ctrlWaveformVisualizer";
			this.m_ctrlWaveformVisualizer.PositionColor = System.Drawing.Color.Yellow;
			this.m_ctrlWaveformVisualizer.ShowPosition = false;
			this.m_ctrlWaveformVisualizer.ShowTimeline = false;
			this.m_ctrlWaveformVisualizer.Size = new System.Drawing.Size(203, 44);
			this.m_ctrlWaveformVisualizer.TabIndex = 0;
			this.m_ctrlWaveformVisualizer.TimeLineColor = System.Drawing.Color.Silver;
			this.m_ctrlWaveformVisualizer.PaintBackground += new System.Windows.Forms.PaintEventHandler(this.OnWaveformPaintBackground);
			this.m_ctrlWaveformVisualizer.Paint += new System.Windows.Forms.PaintEventHandler(this.OnWaveformPaint);
			this.m_ctrlWaveformVisualizer.DoubleClick += new System.EventHandler(this.OnWaveformDoubleClick);
			this.m_ctrlWaveformVisualizer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnWaveformMouseDown);
			this.m_ctrlWaveformVisualizer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnWaveformMouseUp);
			// 
			// WaveformCtrl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.m_ctrlWaveformVisualizer);
			this.Name = "COCWaveformCtrl";
			this.Size = new System.Drawing.Size(203, 69);
			this.ResumeLayout(false);

		}//InitializeComponent

		//*************************************************************
		//FillFormatter
		//
		// Description:
		//		Load The Error String Table
		//	
		//<------ DescriptionFunction ------>
		protected override void FillFormatter(){
			// The base strings are added first, and the twelve strings below follow them.
			base.FillFormatter();

			if(m_errFormatter != null && m_errFormatter.FormatStrings != null){
				m_errFormatter.FormatStrings.Add("Exception while attempting to load the specified file: %1");
				m_errFormatter.FormatStrings.Add("Unable to load the audio stream. %1 could not be found");
				m_errFormatter.FormatStrings.Add("Exception while attempting to create the audio stream reader for: %1");
				m_errFormatter.FormatStrings.Add("Insufficient memory to display the waveform for the requested range: %1 - %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set the waveform's range:  %1 - %2");
				m_errFormatter.FormatStrings.Add("Insufficient memory to normalize the audio stream: %1 - %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to normalize the audio stream:  %1 - %2");
				m_errFormatter.FormatStrings.Add("Insufficient memory to read the audio stream from %1 to %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to read the audio stream from %1 to %2");
				m_errFormatter.FormatStrings.Add("Insufficient memory to read the audio stream from %1 to %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to read the audio stream from %1 to %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to create the format descriptor for the waveform visualizer");

			}
		}//FillFormatter
		
		//*************************************************************
		//OnLoad
		//
		// Description:
		//		Handle initial load actions
		//
		// Inputs:
		//		EventArgs			= Standard OnLoad Event Args
		//		
		// Return: 
		//		none
		//
		//<------ DescriptionFunction ------>
		protected override void OnLoad(EventArgs e){
			base.OnLoad (e);

			// Docking fills the control, so the visualizer's Left becomes 0.
			// GetCursorWaveformPosition compares client X coordinates against that Left.
			m_ctrlWaveformVisualizer.BackColor = this.BackColor;
			m_ctrlWaveformVisualizer.Dock = DockStyle.Fill;
		}
		
		//*************************************************************
		//OnBackColorChange
		//<---Public void FunctionName --->
		protected override void OnBackColorChanged(EventArgs e){
			base.OnBackColorChanged (e);

			if(m_ctrlWaveformVisualizer != null){
				try{ m_ctrlWaveformVisualizer.BackColor = this.BackColor;}
				catch{}
			}
		}

		//<---------------  Protected OnFontChanged -------->
		protected override void OnFontChanged(EventArgs e){
			// Label heights and widths are measured with the font, so the labels must be rebuilt.
			m_timeLine.RebuildRequired = true;
			base.OnFontChanged(e);
		}


		//************************************************************
		protected override void Dispose(bool disposing)
		{
			// The reader and timer are released only when disposing. The native format handle is
			// freed on both paths.
			if(disposing){
				CloseAudioReader();
				if(m_dragTimer != null){
					m_dragTimer.Dispose();
					m_dragTimer = null;
				}
			}
			if(m_waveformFormat != IntPtr.Zero){
				try{
					AudioCompressionManager.FreeFormat(m_waveformFormat);
				}
				catch{}
				m_waveformFormat = IntPtr.Zero;
			}
			base.Dispose(disposing);
		}//Dispose


		//*****************************************************************
		//RecalcLayout
		//<--- protected override RecalcLayout --->
		protected override void RecalcLayout(){
			// A size change moves label positions, so the labels are rebuilt on the next paint.
			m_timeLine.RebuildRequired = true;

		}//RecalcLayout

	#endregion //Visualizer Control	
	

	#region AUDIO DATA HANDLING



		//*************************************************************
		//GetAudioReader
		//Description:
		//	This method creates and audio reader based on the file extension
		//
		// <--- GetAudioReader --->
		IAudioReader GetAudioReader(string strFileSpec){
			// Picks a reader by file extension and passes ownership to the caller. Returns null
			// when no reader with audio could be made.
			IAudioReader audioReader = null;

			try{

				if(m_audioReader != null){
					// For the same spec, the existing reader is reused. It is taken out of
					// m_audioReader so that the caller owns it.
					if(String.Compare(m_strFileSpec, strFileSpec) != 0){
						CloseAudioReader();
					}
					else{
						audioReader = m_audioReader;
						m_audioReader = null;
					}
				}

				// The spec is recorded before the file checks, so it is kept even when no reader
				// results.
				m_strFileSpec = strFileSpec;

				//Create the audio reader
				if(audioReader == null && m_strFileSpec.Length > 0 && File.Exists(m_strFileSpec)){
					switch(Path.GetExtension(m_strFileSpec).ToLower()){
						// .mp4 files get no reader, and LoadAudio then keeps a time-only range.
						case ".mp4":
							break;

						case ".avi":
							FileStream aviStream = File.OpenRead(m_strFileSpec);
							// If the AVI reader cannot be built, the stream is closed and the
							// exception rethrown to the outer catch, which reports it.
							try{
								audioReader = new Alvas.Audio.AviReader(aviStream);
							}
							catch{
								aviStream.Close();
								throw;
							}
							// An AVI without an audio track has its reader closed, and null is
							// returned.
							if(((AviReader)audioReader).HasAudio){
								break;
							}
							else{

								audioReader.Close();
								audioReader = null;
							}
							break;

						case ".wav":
							audioReader = new Alvas.Audio.WaveReader(File.OpenRead(m_strFileSpec));
							break;

						case ".au":
						case ".snd":
							audioReader = new Alvas.Audio.AuReader(File.OpenRead(m_strFileSpec));
							break;

						default:
							//try the direct-show reader
							try{
								audioReader = new Alvas.Audio.DsReader(m_strFileSpec);
								if(!((Alvas.Audio.DsReader)audioReader).HasAudio){
									audioReader.Close();
									audioReader = null;
								}
							}
							catch{
								if(audioReader != null){
									audioReader.Close();
									audioReader = null;
								}
							}
							break;

					}//switch File Extension
					if(audioReader != null){
						// Each new reader rebuilds the display format from its channel count and
						// bit depth.
						SetWaveformFormat(audioReader);
					}
				}//AudioReader is Null
			}
			catch(System.Exception ex){
				// A failure is reported, and only a reader already built before it is returned.
				m_sysEventTrigger.FireError( this, "GetAudioReader", m_errFormatter.Message(
						COCWaveformCtrl.EF_GET_AUDIO_READER_EX), ex);
			}
			return audioReader;
		}//GetAudioReader



		//*************************************************************
		//CloseAudioReader
		//Description:
		//	This method closes the audio reader
		//		 
		// <--- Public CloseAudioReader --->
		public void CloseAudioReader(){
			try{
				try{
					if(m_audioReader != null){
						// The visualizer is blanked before the reader closes, so it does not keep
						// showing the old data.
						m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), new Byte[2]); 
						m_audioReader.Close();
					}
				}
				catch{}
			}
			finally{
				// The field is cleared in the finally block, even if Close throws.
				m_audioReader = null;

				//require a garbage collection to recover leaked memory
				GC.Collect();
			}
		}//CloseAudioReader

		//*************************************************************
		//Resample
		//Description:
		//	This method resamples the raw audio data from m_audioBuffer
		//	to the specified samples per second.
		//
		//
		//returns an array of bytes containing the converted audio
		//
		//<--- Resample --->
		byte[] Resample(byte[] audioBuffer, int samplesPerSec){
			// Converts the buffer to PCM at samplesPerSec, keeping this file's channel count and
			// bit depth. Returns null with no reader. The input comes back unchanged when no
			// format can be made or the conversion throws.
			IntPtr pFormatTest = IntPtr.Zero;
			byte[] resampledArray = null;

			try{
				if(m_audioReader != null){
					pFormatTest = AudioCompressionManager.GetPcmFormat(
						(short)AudioChannelCount, (short)BitsPerSample, 
						(int)samplesPerSec);

					if(pFormatTest != IntPtr.Zero){
						resampledArray = AudioCompressionManager.Resample(
							m_audioReader.ReadFormat(), audioBuffer, pFormatTest);
					}
					else{
						resampledArray = audioBuffer;
					}
				}
			}
			catch(Exception ex){
                MessageBox.Show(ex.ToString(), "resample exception");
				resampledArray = audioBuffer;
			}			
	
			return resampledArray;
		}

		byte[] Resample(byte[] audioBuffer){
			// With no rate given, 8000 samples per second is used.
			return Resample(audioBuffer, 8000);
		}

		byte[] Resample(){
			return Resample(m_audioBuffer);
		}

	#endregion //AUDIO DATA HANDLING


	#region WAVEFORM CONTROL

		//*************************************************************
		//InitializeMarkers
		//Description:
		//	This method Creates the markers and puts them in an array
		//
		// <--- InitializeMarkers --->
		void InitializeMarkers(){
			try{
				// Each marker starts with the COCWaveformMarker defaults: hidden, triangle shape,
				// position -1.
				m_aMarkers = new COCWaveformMarker[3];
				for(int i = 0; i < 3; i++){
					m_aMarkers[i] = new COCWaveformMarker((EOCWaveformMarkers)i);
				}
			}
			catch{}
		}//InitializeMarkers



		//*************************************************************
		//OnWaveformPaint
		//
		// <--- OnWaveformPaint --->
		void OnWaveformPaint(object sender, PaintEventArgs e){
			// Nothing is drawn without a loaded, non-empty range. The timeline is rebuilt only
			// when flagged and then drawn.
			if(IsLoaded && WaveformDuration > 0){

				if(m_timeLine.Visible){
					if(m_timeLine.RebuildRequired){
						m_timeLine.Rebuild(e.Graphics, m_ctrlWaveformVisualizer.ClientRectangle, this.Font,
											this.MinTime, this.MaxTime);
					}
					m_timeLine.Draw(e.Graphics);
				}

				// Markers are drawn in index order, so a later marker covers an earlier one.
				// Drawing also refreshes the click bounds used for hit-testing.
				for(int i = 0; i < 3; i++){
					DrawMarker(m_ctrlWaveformVisualizer.ClientRectangle, e.Graphics, i);
				}
			}
		}//OnWaveformPaint



		//*************************************************************
		//OnWaveformPaintBackground
		//
		// <--- OnWaveformPaintBackground --->
		void OnWaveformPaintBackground(object sender, PaintEventArgs e){
			//null the background
			using(SolidBrush brush = new SolidBrush(this.BackColor)){
				// Fills the clip area with this control's BackColor.
				e.Graphics.FillRectangle(brush, e.ClipRectangle);
			}
		}//OnWaveformPaintBackground



		//*************************************************************
		//OnWaveformMouseDown
		//
		// <--- OnWaveformMouseDown --->
		void OnWaveformMouseDown(object sender, MouseEventArgs e){
			// Starts a drag if the cursor is over an editable marker.
			BeginMarkerDrag();
		}//OnWaveformMouseDown



		//*************************************************************
		//OnWaveformMouseUp
		//
		// <--- OnWaveformMouseUp --->
		void OnWaveformMouseUp(object sender, MouseEventArgs e){
			// Ends any drag and reports the final position.
			EndMarkerDrag();
		}//OnWaveformMouseUp



		//*************************************************************
		//OnWaveformDoubleClick
		//
		// <--- OnWaveformDoubleClick --->
		void OnWaveformDoubleClick(object sender, EventArgs e){
			// Moves the current marker to the clicked time and reports the move as an
			// EndMarkerDrag event.
			double dPosition = 0;

			try{
				if(IsLoaded && !CurrentMarkerReadOnly){
					dPosition = GetCursorWaveformPosition();

					//Make sure the start and stop markers are not reversed
					if(m_dragMarker == EOCWaveformMarkers.StartPosition){
						if(dPosition > this.StopMarkerPosition){
							dPosition = this.StopMarkerPosition;
						}
					}
					else if(m_dragMarker == EOCWaveformMarkers.StopPosition){
						if(dPosition < this.StartMarkerPosition){
							dPosition = this.StartMarkerPosition;
						}
					}


					// -1 is GetCursorWaveformPosition's failure value, so the move is skipped.
					if(dPosition >= 0){
						SetMarkerPosition((int)EOCWaveformMarkers.CurrentPosition, dPosition);
						FireEvent(EOCWaveformEvents.EndMarkerDrag, EOCWaveformMarkers.CurrentPosition, dPosition);
					}
				}
			}
			catch{}
		}//OnWaveformDoubleClick



		//*************************************************************
		//OnTimerTick
		//
		// <--- OnTimerTick --->
		void OnTimerTick(object sender, EventArgs e){
			// Each tick moves the dragged marker. Once no drag is active, the timer stops itself.
			if(m_dragMarker != EOCWaveformMarkers.Unknown){
				DragMarker();
			}
			else{
				KillTimer();
			}
		}//OnTimerTick



		//*************************************************************
		//DrawMarker
		//
		// <--- DrawMarker --->
		void DrawMarker(Rectangle bounds, Graphics graphics, int iMarker){
			try{
				// An out-of-range index throws and is swallowed.
				DrawMarker(bounds, graphics, m_aMarkers[iMarker]);
			}
			catch{}
		}//DrawMarker



		//*************************************************************
		//DrawMarker
		//
		// <--- DrawMarker --->
		void DrawMarker(Rectangle bounds, Graphics graphics, COCWaveformMarker marker){
			try{
				// Markers with position -1 or outside the shown range are skipped, and their click
				// bounds keep the values from the last time they were drawn.
				if(marker.Visible && WaveformDuration > 0 && marker.Position >= 0 &&
										marker.Position >= MinTime && marker.Position <= MaxTime){

					// Triangle draws only a triangle. TriLine draws a line (stored in
					// ClickBounds2) and a triangle (stored in ClickBounds). Any other shape draws
					// only a line.
					if(marker.Shape == EOCWaveformMarkerShapes.Triangle){
						marker.ClickBounds = DrawTriangle(bounds, graphics, marker.Position, 
							marker.DrawColor, marker.Size, marker.AlignTop);
						marker.ClickBounds2 = RectangleF.Empty;
					}
					else if(marker.Shape == EOCWaveformMarkerShapes.TriLine){
						marker.ClickBounds2 = DrawLine(bounds, graphics, marker.Position, 
							marker.DrawColor, marker.LineThickness, marker.LineStyle);
						marker.ClickBounds = DrawTriangle(bounds, graphics, marker.Position, 
							marker.DrawColor, marker.Size, marker.AlignTop);
					}
					else{
						marker.ClickBounds = DrawLine(bounds, graphics, marker.Position, 
							marker.DrawColor, marker.LineThickness, marker.LineStyle);
						marker.ClickBounds2 = RectangleF.Empty;
					}
				}
			}
			catch{}
		}//DrawMarker



		//*************************************************************
		//DrawLine
		//
		// <--- DrawLine --->
		RectangleF DrawLine(Rectangle bounds, Graphics graphics, double dPosition, 
														Color color, float fWidth, DashStyle eLineStyle){
			RectangleF clickBounds = RectangleF.Empty;
			Pen pen = null;
			double dPercent = 0;
			double dOffset = 0;

			try{
				pen = new Pen(color, fWidth);
				pen.DashStyle = eLineStyle;

				// The position maps linearly across the width. Position 15 in a 10 to 30 range on
				// a 200-pixel visualizer gives 0.25, so x is 50.
				dPercent = (dPosition - MinTime) / this.WaveformDuration;
				dOffset = m_ctrlWaveformVisualizer.Width * dPercent;

				graphics.DrawLine(pen, (float)dOffset, 0f, 
					(float)dOffset, (float)(m_ctrlWaveformVisualizer.Height));

				// The hit area is at least 4 pixels wide. A line at x 50 with width 2 gets bounds
				// from 48 to 52.
				if(fWidth <= 4){
					clickBounds.X = (float)(dOffset - 2);
					clickBounds.Width = 4;
				}
				else{
					clickBounds.X = (float)(dOffset - (fWidth / 2));
					clickBounds.Width = fWidth;
				}

				clickBounds.Y = 0;
				clickBounds.Height = m_ctrlWaveformVisualizer.Height;
			}
			catch{
			}
			finally{
				if(pen != null){
					pen.Dispose();
				}
			}

			return clickBounds;
		}//DrawLine



		//*************************************************************
		//DrawTriangle
		//
		// <--- DrawTriangle --->
		RectangleF DrawTriangle(Rectangle bounds, Graphics graphics, double dPosition, 
														Color color, float fSize, bool bAlignTop){
			RectangleF clickBounds = RectangleF.Empty;
			PointF[] aPoints = null;
			double dPercent = 0;
			float fOffset = 0;

			try{
				SolidBrush brush = new SolidBrush(color);

				dPercent = (dPosition - MinTime) / this.WaveformDuration;
				fOffset = (float)(m_ctrlWaveformVisualizer.Width * dPercent);

				aPoints = new PointF[3];

				// The triangle points at the position from the top or bottom edge. Size 10 at x
				// 50, aligned top, gives points (45,0), (50,10) and (55,0).
				aPoints[0].X = fOffset - (fSize / 2);
				aPoints[0].Y = bAlignTop ? 0 : m_ctrlWaveformVisualizer.Height;

				aPoints[1].X = fOffset;
				aPoints[1].Y = bAlignTop ? fSize : m_ctrlWaveformVisualizer.Height - fSize;

				aPoints[2].X = fOffset + (fSize / 2);
				aPoints[2].Y = bAlignTop ? 0 : m_ctrlWaveformVisualizer.Height;

				try{
					graphics.FillPolygon(brush, aPoints);
				}
				finally{
					brush.Dispose();
				}

				// Small triangles get a 4 by 4 hit box at the edge. Larger ones get a square of
				// side fSize covering the triangle.
				if(fSize <= 4){
					clickBounds.X = fOffset - 2;
					clickBounds.Width = 4;

					clickBounds.Y = bAlignTop ? 0 : m_ctrlWaveformVisualizer.Height - 4;
					clickBounds.Height = 4;
				}
				else{
					clickBounds.X = aPoints[0].X;
					clickBounds.Width = fSize;

					clickBounds.Y = bAlignTop ? 0 : m_ctrlWaveformVisualizer.Height - fSize;
					clickBounds.Height = fSize;
				}
			}
			catch{}

			return clickBounds;
		}//DrawTriangle



		//*************************************************************
		//GetMarkerFromCursor
		//
		// <--- GetMarkerFromCursor --->
		EOCWaveformMarkers GetMarkerFromCursor(bool bIgnoreReadOnly){
			Point point;
			EOCWaveformMarkers eReturn = EOCWaveformMarkers.Unknown;

			RectangleF bounds;

			try{

				// The cursor is converted to the visualizer's client coordinates to match the
				// click bounds stored while painting.
				point = m_ctrlWaveformVisualizer.PointToClient(Cursor.Position);

				// The first hit wins, so on overlap the lower index is chosen.
				for(int i = 0; i <= m_aMarkers.GetUpperBound(0); i++){
					if(m_aMarkers[i].Visible){
						// With bIgnoreReadOnly true, read-only markers are skipped. With false,
						// they can be hit too.
						if(!bIgnoreReadOnly || !m_aMarkers[i].ReadOnly){
							bounds = m_aMarkers[i].ClickBounds;

							if(bounds.Contains(point.X, point.Y)){
								eReturn = m_aMarkers[i].ID;
								break;
							}
							else{
								bounds = m_aMarkers[i].ClickBounds2;
								if(!bounds.IsEmpty){
									if(m_aMarkers[i].ClickBounds2.Contains(point.X, point.Y)){
										eReturn = m_aMarkers[i].ID;
										break;
									}
								}
							}
						}
					}
				}
			}
			catch{}

			return eReturn;
		}//GetMarkerFromCursor



		//*************************************************************
		//GetCursorWaveformPosition
		//
		// <--- GetCursorWaveformPosition --->
		double GetCursorWaveformPosition(){

				Point pointOffset;
				double dPosition = -1;
				double dDurationWaveform = 0;
				double dPercent = 0;



				try{
					//get the x coordinate of the cursor and convert to waveform coordinates
					pointOffset = m_ctrlWaveformVisualizer.PointToClient(Cursor.Position);

					//clamp the cursor to the waveform bounds
					if(pointOffset.X <= m_ctrlWaveformVisualizer.Left){
						// Outside the left or right edge, the result snaps to the range ends.
						// Inside, x 50 on a 200-pixel width with range 10 to 30 gives 10 + 20 ×
						// 0.25 = 15.
						dPosition = MinTime;
					}
					else if(pointOffset.X >= m_ctrlWaveformVisualizer.Right){
						dPosition = MaxTime;
					}
					else{
						//Calculate the cursor position in audio coordinates
						dDurationWaveform = MaxTime - MinTime;

						dPercent = (double)(pointOffset.X - m_ctrlWaveformVisualizer.Left) / 
										(double)m_ctrlWaveformVisualizer.Width;

						//Convert to audio coordinates
						dPosition = MinTime + (dDurationWaveform * dPercent);

						if(dPosition > MaxTime){
							dPosition = MaxTime;
						}
						else if(dPosition < MinTime){
							dPosition = MinTime;
						}
					}
				}
				catch{
					// Any failure yields -1, which callers treat as no position.
					dPosition = -1;
				}

			return dPosition;
		}//GetCursorWaveformPosition


		//*************************************************************
		//StartTimer
		//
		// <--- StartTimer --->
		void StartTimer(){
			try{
				if(m_dragTimer == null){
					// The timer is created once and ticks every 50 ms, which is about twenty
					// marker updates a second.
					m_dragTimer = new Timer();
					m_dragTimer.Tick += new EventHandler(OnTimerTick);
					m_dragTimer.Interval = 50;
				}
				m_dragTimer.Enabled = true;
				m_dragTimer.Start();
			}
			catch{}
		}//StartTimer



		//*************************************************************
		//KillTimer
		//
		// <--- KillTimer --->
		void KillTimer(){
			try{
				if(m_dragTimer != null){
					// The timer is stopped but not disposed, so the next drag reuses it. Dispose
					// releases it.
					m_dragTimer.Stop();
					m_dragTimer.Enabled = false;
				}
			}
			catch{}
		}//KillTimer



		//*************************************************************
		//SetMarkerVisible
		//
		//<--- SetMarkerVisible --->
		void SetMarkerVisible(int iMarker, bool bVisible){
			try{
				if(m_aMarkers[iMarker].Visible != bVisible){
					m_aMarkers[iMarker].Visible = bVisible;

					if(bVisible == false){
						// A hidden marker's ClickBounds is cleared. GetMarkerFromCursor also
						// checks Visible before testing either bounds.
						m_aMarkers[iMarker].ClickBounds = RectangleF.Empty;
					}

					if(IsLoaded){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerVisible



		//*************************************************************
		//SetMarkerReadOnly
		//
		//<--- SetMarkerReadOnly --->
		void SetMarkerReadOnly(int iMarker, bool bReadOnly){
			try{
				if(m_aMarkers[iMarker].ReadOnly != bReadOnly){
					m_aMarkers[iMarker].ReadOnly = bReadOnly;
					if(bReadOnly == true){
						// Making the marker being dragged read-only ends the drag at once and
						// fires EndMarkerDrag.
						if(iMarker == (int)m_dragMarker){
							this.EndMarkerDrag();
						}
					}
				}
			}
			catch{}
		}//SetMarkerReadOnly



		//*************************************************************
		//SetMarkerAlignTop
		//
		//<--- SetMarkerAlignTop --->
		void SetMarkerAlignTop(int iMarker, bool bAlignTop){
			try{
				if(m_aMarkers[iMarker].AlignTop != bAlignTop){
					m_aMarkers[iMarker].AlignTop = bAlignTop;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}

				}
			}
			catch{}
		}//SetMarkerAlignTop



		//*************************************************************
		//SetMarkerPosition
		//
		//<--- SetMarkerPosition --->
		void SetMarkerPosition(int iMarker, double dPosition){
			try{
				// Any value is stored, with no range check and no change test. Each call repaints
				// while the control is loaded, including every drag tick.
				m_aMarkers[iMarker].Position = dPosition;

				//if the control is loaded and the marker is currently visible then update the display
				if(IsLoaded && (m_aMarkers[iMarker].Visible)){
					//this triggers the paint method
					m_ctrlWaveformVisualizer.Refresh();
				}
			}
			catch{}
		}//SetMarkerPosition



		//*************************************************************
		//SetMarkerColor
		//
		// <--- SetMarkerColor --->
		void SetMarkerColor(int iMarker, Color drawColor){
			try{
				// Like the shape, size and line setters below, this repaints only when the value
				// changes and the marker is visible on a loaded control.
				if(drawColor != m_aMarkers[iMarker].DrawColor){
					m_aMarkers[iMarker].DrawColor = drawColor;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerColor



		//*************************************************************
		//SetMarkerSize
		//
		// <--- SetMarkerSize --->
		void SetMarkerSize(int iMarker, float markerSize){
			try{
				if(markerSize != m_aMarkers[iMarker].Size){
					m_aMarkers[iMarker].Size = markerSize;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerSize



		//*************************************************************
		//SetMarkerShape
		//
		// <--- SetMarkerShape --->
		void SetMarkerShape(int iMarker, EOCWaveformMarkerShapes markerShape){
			try{
				if(markerShape != m_aMarkers[iMarker].Shape){
					m_aMarkers[iMarker].Shape = markerShape;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerShape



		//*************************************************************
		//SetMarkerLineStyle
		//
		// <--- SetMarkerLineStyle --->
		void SetMarkerLineStyle(int iMarker, DashStyle eLineStyle){
			try{
				if(eLineStyle != m_aMarkers[iMarker].LineStyle){
					m_aMarkers[iMarker].LineStyle = eLineStyle;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerLineStyle



		//*************************************************************
		//SetMarkerLineThickness
		//
		// <--- SetMarkerLineThickness --->
		void SetMarkerLineThickness(int iMarker, int iThickness){
			try{
				if(iThickness != m_aMarkers[iMarker].LineThickness){
					m_aMarkers[iMarker].LineThickness = iThickness;

					if(IsLoaded && m_aMarkers[iMarker].Visible){
						m_ctrlWaveformVisualizer.Refresh();
					}
				}
			}
			catch{}
		}//SetMarkerLineThickness





		//****************************************** TimeLine Implementation

		//*************************************************************
		//SetTimeLineVisible
		//<--- Protected SetTimeLineVisible --->
		void SetTimeLineVisible(bool bVisible){
			try{
				m_timeLine.Visible = bVisible;
				// Showing the timeline flags a rebuild, so the labels match the current range and
				// size.
				m_timeLine.RebuildRequired = bVisible;
				this.Refresh();
			}
			catch{}
		}//SetTimeLineVisible



		//*************************************************************
		//SetTimeLineTop
		//<--- Protected SetTimeLineTop --->
		void SetTimeLineTop(bool bAlignTop){
			try{
				if(bAlignTop != m_timeLine.AlignedTop){
					m_timeLine.AlignedTop = bAlignTop;
					// Alignment changes the vertical placement of every label, so the labels are
					// rebuilt.
					m_timeLine.RebuildRequired = true;
					this.Refresh();
				}
			}
			catch{}
		}//SetTimeLineTop

			
		//****************************************************************


		//*************************************************************
		//SetWaveformVisible
		//
		// <--- SetWaveformVisible --->
		void SetWaveformVisible(bool bVisible){
			// The current range is saved before it is reset below.
			double dMinTime = m_dMinTime;
			double dMaxTime = m_dMaxTime;
			try{
				if(m_waveformVisible != bVisible){
					// Assigns the new state and branches on it.
					if(m_waveformVisible = bVisible){
						//Show the waveform data
						m_ctrlWaveformVisualizer.ForeColor = (bVisible) ? this.WaveformColor : this.BackColor;
						if(m_strFileSpec.Length > 0){
							// Resetting to -1 makes SetRange see a new range and read the audio
							// again.
							m_dMinTime = -1;
							m_dMaxTime = -1;
							if(m_audioReader != null){
								this.SetRange(dMinTime, dMaxTime);
							}
							else{
								// With no reader (for example a file that was missing earlier),
								// the load is retried with the saved range.
								this.LoadAudio(m_strFileSpec, dMinTime, dMaxTime);
							}
						}
					}
					else{
						//Don't show the waveform data
						m_ctrlWaveformVisualizer.ForeColor = this.BackColor;
						if(m_audioReader != null){
							m_ctrlWaveformVisualizer.Assign(m_audioReader.ReadFormat(), new Byte[2]);
						}
					}

					this.Refresh();
				}
			}
			catch{}
		}//SetWaveformVisible
		


		//*************************************************************
		//SetWaveformColor
		//
		// <--- SetWaveformColor --->
		void SetWaveformColor(Color waveformColor){
			try{
				// The colour is stored even while hidden; SetWaveformVisible applies it when the
				// waveform is shown.
				m_waveformColor = waveformColor;
				if(m_waveformVisible){
	                m_ctrlWaveformVisualizer.ForeColor = m_waveformColor;
					this.Refresh();
				}
			}
			catch{}
		}//SetWaveformColor



		//*************************************************************
		//SetTimeLineColor
		//<--- Protected SetTimeLineColor --->
		void SetTimeLineColor(Color timeLineColor){
			try{
				m_timeLine.DrawColor = timeLineColor;
				if(this.IsLoaded && this.TimeLineVisible){
					// Invalidating is enough because the colour is read in Draw at paint time and
					// needs no rebuild.
					m_ctrlWaveformVisualizer.Invalidate();
				}
			}
			catch{}
		}//SetTimeLineColor


		//*************************************************************
		//BeginMarkerDrag
		//
		// <--- BeginMarkerDrag --->
		void BeginMarkerDrag(){
			try{
				// Dragging starts only when a handler is attached to OCWaveformCtrlEvent.
				// Read-only markers cannot be picked up.
				if(OCWaveformCtrlEvent != null){
					m_dragMarker = GetMarkerFromCursor(true);

					if(m_dragMarker != EOCWaveformMarkers.Unknown){
						FireEvent(EOCWaveformEvents.BeginMarkerDrag, m_dragMarker, m_aMarkers[(int)m_dragMarker].Position);
						StartTimer();
					}
				}
			}
			catch{}
		}//BeginMarkerDrag



		//*************************************************************
		//EndMarkerDrag
		//
		// <--- EndMarkerDrag --->
		void EndMarkerDrag(){
			try{
				if(m_dragMarker != EOCWaveformMarkers.Unknown){
					// Stops the timer and reports the final position before clearing the drag
					// state.
					KillTimer();
					FireEvent(EOCWaveformEvents.EndMarkerDrag, m_dragMarker, m_aMarkers[(int)m_dragMarker].Position);
					m_dragMarker = EOCWaveformMarkers.Unknown;
				}
			}
			catch{}
		}//EndMarkerDrag



		//*************************************************************
		//DragMarker
		//
		// <--- DragMarker --->
		void DragMarker(){
			double dPosition = 0;

			try{
				if(m_dragMarker != EOCWaveformMarkers.Unknown){
					// The position is clamped so Start stays at or before Stop. With Stop at 20,
					// dragging Start to 24 leaves it at 20.
					dPosition = GetCursorWaveformPosition();

					//Make sure the start and stop markers are not reversed
					if(m_dragMarker == EOCWaveformMarkers.StartPosition){
						if(dPosition > this.StopMarkerPosition){
							dPosition = this.StopMarkerPosition;
						}
					}
					else if(m_dragMarker == EOCWaveformMarkers.StopPosition){
						if(dPosition < this.StartMarkerPosition){
							dPosition = this.StartMarkerPosition;
						}
					}

					SetMarkerPosition((int)m_dragMarker, dPosition);
					FireEvent(EOCWaveformEvents.DragMarker, m_dragMarker, m_aMarkers[(int)m_dragMarker].Position);
				}
			}
			catch{}
		}//DragMarker



		//*************************************************************
		//FireEvent
		//
		// <--- FireEvent --->
		void FireEvent(EOCWaveformEvents eEvent, EOCWaveformMarkers eMarker, double dPosition){
			try{
				if(OCWaveformCtrlEvent != null){
					// Exceptions thrown by subscribers are swallowed.
					OCWaveformCtrlEvent(this, new COCWaveformCtrlArgs(eEvent, eMarker, dPosition));
				}
			}
			catch{}
		}//FireEvent



		//*************************************************************
		//GetAudioProps
		//
		// <--- GetAudioProps --->
		void GetAudioProps(){
			WaveFormat pWaveFormat = null;

			try{
				if(m_audioReader != null){
					// Fills all five cached values from the reader's format. The name comes from
					// the format tag's details. On failure the values stay zero.
					if((pWaveFormat = AudioCompressionManager.GetWaveFormat(
													m_audioReader.ReadFormat())) != null){

						m_samplesPerSecond = pWaveFormat.nSamplesPerSec;
						m_audioChannelCount = pWaveFormat.nChannels;
						m_bitsPerSample = pWaveFormat.wBitsPerSample;
						m_avgBytesPerSecond = pWaveFormat.nAvgBytesPerSec;

						FormatTagDetails pDetails;
						pDetails = AudioCompressionManager.GetFormatTagDetails((int)pWaveFormat.wFormatTag);
						m_audioFormatName = pDetails.FormatTagName;
					}
				}
			}
			catch{
			}
		}//GetAudioProps

		//*************************************************************
		//ReadAudio
		//
		// <--- ReadAudio --->
		byte[] ReadAudio(int iSkipSeconds, int iDuration){

			byte[] audioBuffer = null;
			byte[] audioBuffer2 = null;

			try{
				try{
					// Spans over MAX_AUDIO_BLOCK_SIZE seconds go through ReadAudioBlocks, which
					// calls back here for each piece.
					if(iDuration > MAX_AUDIO_BLOCK_SIZE){
						audioBuffer2 = ReadAudioBlocks(iSkipSeconds, iDuration);
					}
					else{
						// Reads raw data in the reader's format and converts it to the display
						// format when one exists.
						audioBuffer = m_audioReader.ReadData(iSkipSeconds, iDuration);

						if(m_waveformFormat != IntPtr.Zero){
							audioBuffer2 = AudioCompressionManager.Convert(
								m_audioReader.ReadFormat(), m_waveformFormat, audioBuffer, true);
						}
						else{
							audioBuffer2 = audioBuffer;
						}
					}

					// With normalization on, each block read through ReadAudioBlocks is normalized
					// here, and the joined buffer is normalized once more.
					if(audioBuffer2 != null && m_normalizeAudio){
						if(m_waveformFormat != IntPtr.Zero){
							audioBuffer2 = AudioCompressionManager.Normalize(
								m_waveformFormat, audioBuffer2);
						}
						else{
							audioBuffer2 = AudioCompressionManager.Normalize(
								m_audioReader.ReadFormat(), audioBuffer2);
						}
					}
				}
				catch(OutOfMemoryException){
					m_sysEventTrigger.FireError( this, "ReadAudio", m_errFormatter.Message(
							COCWaveformCtrl.EF_READ_AUDIO_MEM_EX, iSkipSeconds, (iSkipSeconds + iDuration)));
				}
				catch(Exception ex){
					m_sysEventTrigger.FireError( this, "ReadAudio", m_errFormatter.Message(
							COCWaveformCtrl.EF_READ_AUDIO_EX, iSkipSeconds, (iSkipSeconds + iDuration)), ex);
				}
			}
			finally{
				// Dropping the raw buffer leaves only the converted copy reachable before the
				// forced collection. Without conversion the two are the same array, which is still
				// returned.
				audioBuffer = null;
				GC.Collect();
			}

			return audioBuffer2;
		}//ReadAudio

		
		//*************************************************************
		//ReadAudioBlocks
		//
		// <--- ReadAudioBlocks --->
		byte[] ReadAudioBlocks(int iSkipSeconds, int iDuration){

			byte[] audioBuffer = null;
			List<byte[]> blockList = null;
			int iLength = 0;
			int iDestOffset = 0;

			try{
				try{
					blockList = new List<byte[]>();
					// A 700-second span is read as pieces of 300, 300 and 100 seconds, starting at
					// iSkipSeconds, iSkipSeconds + 300 and iSkipSeconds + 600.
					while(iDuration > 0){
						if(iDuration > MAX_AUDIO_BLOCK_SIZE){
							audioBuffer = ReadAudio(iSkipSeconds, MAX_AUDIO_BLOCK_SIZE);
							iDuration -= MAX_AUDIO_BLOCK_SIZE;
							iSkipSeconds += MAX_AUDIO_BLOCK_SIZE;
						}
						else{
							audioBuffer = ReadAudio(iSkipSeconds, iDuration);
							iDuration = 0;
						}
						blockList.Add(audioBuffer);
						// A null block throws here. The general catch reports it and the method
						// returns null.
						iLength += audioBuffer.Length;
					}

					//now create a master buffer and copy the blocks into it
					audioBuffer = new byte[iLength];

					foreach(byte[] block in blockList){
						Buffer.BlockCopy(block, 0, audioBuffer, iDestOffset, block.Length);
						iDestOffset += block.Length;
					}
				}
				catch(OutOfMemoryException){
					// The message uses the start and remaining length reached when the failure
					// happened.
					m_sysEventTrigger.FireError( this, "ReadAudioBlocks", m_errFormatter.Message(
							COCWaveformCtrl.EF_READ_AUDIO_BLOCKS_MEM_EX, iSkipSeconds, (iSkipSeconds + iDuration)));
				}
				catch(Exception ex){
					m_sysEventTrigger.FireError( this, "ReadAudioBlocks", m_errFormatter.Message(
							COCWaveformCtrl.EF_READ_AUDIO_BLOCKS_EX, iSkipSeconds, (iSkipSeconds + iDuration)), ex);
				}
			}
			finally{
				blockList.Clear();
				blockList = null;
				GC.Collect();
			}

			return audioBuffer;
		}//ReadAudioBlocks



		//*************************************************************
		//SetWaveformFormat
		//
		// <--- SetWaveformFormat --->
		bool SetWaveformFormat(IAudioReader audioReader){
			IntPtr pFormatTest = IntPtr.Zero;
			WaveFormat waveFormat = null;
			// Two channels at 16 bits are assumed when the reader's format cannot be read.
			short nChannels = 2;
			short wBitsPerSample = 16;

			try{
				if(audioReader != null){
					if((waveFormat = AudioCompressionManager.GetWaveFormat(
										audioReader.ReadFormat())) != null){
						nChannels = waveFormat.nChannels;
						wBitsPerSample = waveFormat.wBitsPerSample;
					}
				}
				
				//Create 2K samples per second pcm format for quick waveform rendering
				pFormatTest = AudioCompressionManager.GetPcmFormat(
					nChannels, wBitsPerSample, CONVERT_SAMPLES_PER_SECOND);


				// The previous handle is freed before it is replaced.
				if(m_waveformFormat != IntPtr.Zero){
					try{
						AudioCompressionManager.FreeFormat(m_waveformFormat);
					}
					catch{}
					m_waveformFormat = IntPtr.Zero;
				}

				if(pFormatTest != IntPtr.Zero){
					m_waveformFormat = pFormatTest;
				}
				else if(audioReader != null){
					// When no PCM format could be made, the reader's own format is used, so
					// ReadAudio skips the conversion.
					m_waveformFormat = audioReader.ReadFormat();
				}
			}
			catch(System.Exception ex){
				m_sysEventTrigger.FireError( this, "SetWaveformFormat", m_errFormatter.Message(
						COCWaveformCtrl.EF_SET_WAVEFORM_FORMAT_EX), ex);
			}
			return (m_waveformFormat != IntPtr.Zero);
		}//SetWaveformFormat
	#endregion //WAVEFORM CONTROL
	




	#region NEWCODE
		//*************************************************************
		//COCWaveformMarker
		//Description:
		//	This class is used to maintain markers along the waveform timeline.
		//
		//<--------- COCWaveformMarker --------->
		public class COCWaveformMarker {

			//Member variables
			EOCWaveformMarkerShapes				m_eShape = EOCWaveformMarkerShapes.Triangle;

			/// <summary>
			/// Markers start hidden and editable, drawn at the bottom edge.
			/// </summary>
			bool								m_bVisible = false;
			bool								m_bReadOnly = false;
			bool								m_bAlignTop =  false;
			EOCWaveformMarkers					m_eID = EOCWaveformMarkers.Unknown;
			DashStyle							m_eLineStyle = DashStyle.Solid;
			/// <summary>
			/// Set by DrawMarker and read by GetMarkerFromCursor. ClickBounds2 holds the line part
			/// of a TriLine marker.
			/// </summary>
			RectangleF							m_clickBounds = RectangleF.Empty;
			RectangleF							m_clickBounds2 = RectangleF.Empty;

			Color								m_drawColor = Color.Blue;
			/// <summary>
			/// Passed to the Pen as its width when a line is drawn.
			/// </summary>
			int									m_iLineThickness = 0;
			float								m_fSize = 10;
			/// <summary>
			/// -1 means unset. DrawMarker skips negative positions.
			/// </summary>
			double								m_dPosition = -1;

			
			//Constructors
			//*************************************************************
			//COCWaveformMarker
			//
			// Description:
			//		Constructor.
			//	
			// Inputs:
			//		None
			//
			//<------ COCWaveformMarker ------>
			public COCWaveformMarker(){

			}//COCWaveformMarker

			public COCWaveformMarker(EOCWaveformMarkers eID){
				m_eID = eID;
			}

			public EOCWaveformMarkers ID{
				get{return m_eID;}
				set{m_eID = value;}
			}

			public EOCWaveformMarkerShapes Shape{
				get{return m_eShape;}
				set{m_eShape = value;}
			}

			public RectangleF ClickBounds{
				get{return m_clickBounds;}
				set{m_clickBounds = value;}
			}

			public RectangleF ClickBounds2{
				get{return m_clickBounds2;}
				set{m_clickBounds2 = value;}
			}

			public double Position{
				get{return m_dPosition;}
				set{m_dPosition = value;}
			}

			public bool Visible{
				get{return m_bVisible;}
				set{m_bVisible = value;}
			}

			public bool ReadOnly{
				get{return m_bReadOnly;}
				set{m_bReadOnly = value;}
			}

			public bool AlignTop{
				get{return m_bAlignTop;}
				set{m_bAlignTop = value;}
			}

			public Color DrawColor{
				get{return m_drawColor;}
				set{m_drawColor = value;}
			}

			public DashStyle LineStyle{
				get{return m_eLineStyle;}
				set{m_eLineStyle = value;}
			}

			public int LineThickness{
				get{return m_iLineThickness;}
				set{m_iLineThickness = value;}
			}

			public float Size{
				get{return m_fSize;}
				set{m_fSize = value;}
			}

		}//COCWaveformMarker		

//*************************************************************************************************
//*************************************************************************************************
//*************************************************************************************************
//*************************************************************************************************
//*************************************************************************************************

		//*************************************************************
		//COCWaveformTimeLine
		//Description:
		//	This class is used to maintain the timeline along the waveform display.
		//
		//<--------- COCWaveformTimeLine --------->
		public class COCWaveformTimeLine {

			/// <summary>
			/// One ruler label: its text, its time in seconds, the rectangle it is drawn in, and
			/// its horizontal alignment.
			/// </summary>
			public struct STimeLabel {
				public string text;
				public double audioPosition;
				public Rectangle bounds;
				public StringAlignment horzAlign;
			}

			//Object References
			Font								m_labelFont = null;


			bool								m_bVisible = false;
			/// <summary>
			/// Starts true so the first paint builds the labels.
			/// </summary>
			bool								m_bRebuildRequired = true;
			bool								m_bAlignedTop = true;
			/// <summary>
			/// The visualizer's client area inset by 2 pixels on each side.
			/// </summary>
			Rectangle							m_drawBounds = Rectangle.Empty;
			Color								m_drawColor = Color.White; 
			/// <summary>
			/// Recomputed from the font height on each rebuild.
			/// </summary>
			int									m_tickLabelHeight = 10; 
			double								m_dMinTime = -1;
			double								m_dMaxTime = -1;

			List<STimeLabel>					m_timeLabels = new List<STimeLabel>();

			//Constructors
			//*************************************************************
			//COCWaveformTimeLine
			//
			// Description:
			//		Constructor.
			//	
			// Inputs:
			//		None
			//
			//<------ COCWaveformTimeLine ------>
			public COCWaveformTimeLine(){

			}//COCWaveformTimeLine



			//*************************************************************
			//Clear
			//
			// <---Public void Clear --->
			public void Clear(){

				try{
					m_timeLabels.Clear();
				}
				catch{}
			}//Clear



			//*************************************************************
			//Rebuild
			//
			// <---Public Rebuild --->
			public void Rebuild(Graphics graphics, Rectangle bounds, Font labelFont, double dMinSeconds, double dMaxSeconds){
				int iInterval = 0;
				int iAudioSpan = 0;
				int iLabelCount = 0;
				Clear();

				try{
					m_dMinTime = dMinSeconds;
					m_dMaxTime = dMaxSeconds;
					m_drawBounds = bounds;
					// Insetting keeps the label text 2 pixels clear of the edges.
					m_drawBounds.Inflate(-2, -2);
					m_labelFont = labelFont;

					// The font height is rounded to the nearest pixel.
					this.TickLabelHeight = (int)(m_labelFont.GetHeight(graphics) + 0.5f);

					if(dMinSeconds >= 0 && dMaxSeconds > dMinSeconds){
						// The span is truncated to whole seconds. It stays 0, and no labels are
						// added, when the range is invalid.
						iAudioSpan = (int)(dMaxSeconds - dMinSeconds);
					}

					if(iAudioSpan > 0){
						// Label layout by span: a span of 1 gives only the two end labels. A span
						// of 4 gives labels at +0, 1, 2, 3 and the end. A span of 20 uses 5 steps
						// of 4. A span of 12 uses 4 steps of 3. A span of 7 uses 3 steps of 2,
						// giving +0, 2, 4 and the end at 7.
						if(iAudioSpan == 1){
							iInterval = 0;
							iLabelCount = 0;
						}
						else if(iAudioSpan <= MIN_TIME_STAMP_SPACING){
							iInterval = 1;
							iLabelCount = iAudioSpan;
						}
						else{
							if((iAudioSpan % 5) == 0){
								iLabelCount = 5;
							}
							else if((iAudioSpan % 4) == 0){
								iLabelCount = 4;
							}
							else{
								iLabelCount = 3;
							}
							iInterval = iAudioSpan / iLabelCount;
						}

						// The first and last labels sit at the range ends, and the loop adds the
						// inner ones.
						AddLabel(this.MinTime);

						for(int i = 1; i < iLabelCount; i++){
							AddLabel(this.MinTime + (iInterval * i));
						}

						AddLabel(this.MaxTime);
					}

					// The flag is cleared only on success. An exception leaves it set, so the next
					// paint tries again.
					RebuildRequired = false;
				}
				catch{
				}
			}//Rebuild



			//*************************************************************
			//Draw
			//
			// <---Public Draw --->
			public void Draw(Graphics graphics){
				// Draws every label built by Rebuild. Nothing is drawn while the timeline is
				// hidden or empty.
				if(Visible && m_timeLabels != null && m_timeLabels.Count > 0){
					for(int i = 0; i < m_timeLabels.Count; i++){
						Draw(graphics, i);
					}
				}
			}//Draw


			//*************************************************************
			//AddLabel
			//
			// <--- AddLabel --->
			bool AddLabel(double dAudioPosition){
				STimeLabel label = new STimeLabel();
				Size szLabel = Size.Empty;
				double dPercent = 0;
				int iXLabel = 0;
				bool bRet = false;

				try{

					label.audioPosition = dAudioPosition;
					label.text = GetLabel(dAudioPosition);

					label.bounds = m_drawBounds;

					// End labels keep the full bounds and are aligned near and far. Inner labels
					// are centred on their x: with Left 2, width 196, range 0 to 20 and position
					// 8, x is 2 + 78 = 80.
					if(dAudioPosition <= this.MinTime){
						label.horzAlign = StringAlignment.Near;
					}
					else if(dAudioPosition >= this.MaxTime){
						label.horzAlign = StringAlignment.Far;
					}
					else{
						label.horzAlign = StringAlignment.Center;
						dPercent = (dAudioPosition - this.MinTime) / (this.MaxTime - this.MinTime);
						iXLabel = m_drawBounds.Left + (int)(m_drawBounds.Width * dPercent);
						szLabel = TextRenderer.MeasureText(label.text, m_labelFont);
						// A measured text width of 30 at x 80 gives X = 64 and width 32.
						label.bounds.X = iXLabel - (szLabel.Width / 2) - 1;
						label.bounds.Width = szLabel.Width + 2;
					}

					m_timeLabels.Add(label);

					bRet = true;
				}
				catch{
				}
				return bRet;
			}//AddLabel



			//*************************************************************
			//GetLabel
			//
			// <--- GetLabel --->
			string GetLabel(double dAudioPosition){
				string strReturn = "";

				try{
					TimeSpan timeSpan = TimeSpan.FromSeconds(dAudioPosition);

					// Past an hour the label shows hours: 3725 s gives "01:02:05". Otherwise
					// minutes and seconds are shown: 125 s gives "02:05".
					if(this.MaxTime > 60 * 60){
						strReturn = String.Format("{0:00}:{1:00}:{2:00}", 
							                       timeSpan.Hours, 
                                                   timeSpan.Minutes, 
                                                   timeSpan.Seconds);
					}
					else{
						strReturn = String.Format("{0:00}:{1:00}", 
							                        timeSpan.Minutes, 
                                                    timeSpan.Seconds);

					}
				}
				catch{
				}

				return strReturn;
			}//GetLabel



			//*************************************************************
			//Draw
			//
			// <--- Draw --->
			void Draw(Graphics graphics, int iIndex){
				SolidBrush brush = null;
				StringFormat format = null;

				try{
					if(m_timeLabels != null && 
						iIndex >= 0 && iIndex < m_timeLabels.Count &&
						m_labelFont != null){

						brush = new SolidBrush(DrawColor);
						format = new StringFormat();
						format.FormatFlags = StringFormatFlags.NoWrap;

						// Each label keeps its own horizontal alignment. The vertical alignment
						// follows AlignedTop across the inset bounds.
						format.Alignment = m_timeLabels[iIndex].horzAlign;

						if(this.AlignedTop){
							format.LineAlignment = StringAlignment.Near;
						}
						else{
							format.LineAlignment = StringAlignment.Far;
						}
						
						graphics.DrawString(m_timeLabels[iIndex].text,
							m_labelFont,
							brush, 
							m_timeLabels[iIndex].bounds,
							format);
					}
				}
				catch{}
			}//Draw


			//Properties
			public bool Visible{
				get{return m_bVisible;}
				set{m_bVisible = value;}
			}

			public double MinTime{
				get{return m_dMinTime;}
			}

			public double MaxTime{
				get{return m_dMaxTime;}
			}

			public bool RebuildRequired{
				get{return m_bRebuildRequired;}
				set{m_bRebuildRequired = value;}
			}

			public bool AlignedTop{
				get{return m_bAlignedTop;}
				set{m_bAlignedTop = value;}
			}

			public Color DrawColor{
				get{return m_drawColor;}
				set{m_drawColor = value;}
			}

			public List<STimeLabel> TimeLabels{
				get{return m_timeLabels;}
			}

			public int TickLabelHeight{
				get{return m_tickLabelHeight;}
				set{m_tickLabelHeight = value;}
			}

			public int FullHeight{
				get{return m_tickLabelHeight + EF_GET_AUDIO_READER_EX;}
			}
		}//COCWaveformTimeLine		

#endregion


	}//COCWaveformCtrl


}//RENLAREL.OblaRo.Controls
