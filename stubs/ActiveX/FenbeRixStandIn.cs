/*
 * Stand-in for the video player ActiveX control (FenbeRix, TordaLin._DFenbeRix), which Mono cannot
 * host. AxFenbeRix holds it as its control. It renders no video: it is a plain WinForms control
 * over the wrapper that shows the loaded file, the position and the state. It loads a file and
 * reads its duration with ffprobe (Debian's ffmpeg package; where ffprobe is not installed the
 * duration is a plain 60 seconds), keeps the play range, cue limits, position and state, moves the
 * position with a timer while playing, stops at the end of the range and raises the state,
 * position and mouse events that play, pause, resume, stop, step and cue cause, through the
 * wrapper's AxFenbeRixEventMulticaster.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using AxTordaLin;
using RENLAREL.OblaRo.Shared;

namespace TordaLin
{
	public class FenbeRixStandIn : Control, _DFenbeRix
	{
		private const short ERROR_FAILED = 1;
		// Used where ffprobe is not installed.
		private const double DURATION_WITHOUT_FFPROBE = 60.0;

		private AxFenbeRix m_wrapper;
		private AxFenbeRixEventMulticaster m_events;
		private Timer m_timer = new Timer();
		private bool m_bReady;
		private string m_strFilename = "";
		private double m_dDuration;
		private double m_dStart;
		private double m_dStop;
		private double m_dMinCue;
		private double m_dMaxCue;
		private double m_dPosition;
		private double m_dPlayUntil;
		private bool m_bStepping;
		private DateTime m_tPlayed;
		private double m_dPlayedFrom;
		private EFenbeRixStates m_eState = EFenbeRixStates.NotReady;

		public FenbeRixStandIn(AxFenbeRix wrapper)
		{
			m_wrapper = wrapper;
			m_events = new AxFenbeRixEventMulticaster(wrapper);
			BackColor = Color.Black;
			ForeColor = Color.White;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			m_timer.Interval = 200;
			m_timer.Tick += delegate { OnTick(); };
			m_wrapper.ParentChanged += delegate { FollowWrapper(); };
			m_wrapper.LocationChanged += delegate { FollowWrapper(); };
			m_wrapper.SizeChanged += delegate { FollowWrapper(); };
		}

		// Sits in the wrapper's parent, just above the wrapper, over the wrapper's bounds.
		private void FollowWrapper()
		{
			if (Parent != m_wrapper.Parent)
			{
				if (Parent != null)
					Parent.Controls.Remove(this);
				if (m_wrapper.Parent != null)
				{
					m_wrapper.Parent.Controls.Add(this);
					m_wrapper.Parent.Controls.SetChildIndex(this, m_wrapper.Parent.Controls.GetChildIndex(m_wrapper));
				}
			}
			Bounds = m_wrapper.Bounds;
		}

		public short Initialize()
		{
			m_bReady = true;
			SetState(EFenbeRixStates.Ready);
			return 0;
		}

		public short Terminate()
		{
			Unload();
			m_bReady = false;
			SetState(EFenbeRixStates.NotReady);
			return 0;
		}

		public sbyte IsReady() { return (sbyte)(m_bReady ? 1 : 0); }

		public sbyte IsLoaded() { return (sbyte)(m_strFilename.Length > 0 ? 1 : 0); }

		public short GetState() { return (short)m_eState; }

		public double GetMinTime() { return 0; }

		public double GetMaxTime() { return m_dDuration; }

		public double GetPosition()
		{
			UpdatePosition();
			return m_dPosition;
		}

		// Seconds read by ffprobe; -1 when the file is not a media file ffprobe can read.
		public double GetDuration(string lpszFilename)
		{
			try
			{
				ProcessStartInfo info = new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 \"" + lpszFilename.Replace('\\', Path.DirectorySeparatorChar) + "\"");
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				info.RedirectStandardError = true;
				info.CreateNoWindow = true;
				using (Process process = Process.Start(info))
				{
					string strOutput = process.StandardOutput.ReadToEnd();
					process.WaitForExit();
					double d;
					if (process.ExitCode == 0 && double.TryParse(strOutput.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
						return d;
				}
			}
			catch (Win32Exception)
			{
				return File.Exists(lpszFilename) ? DURATION_WITHOUT_FFPROBE : -1;
			}
			return -1;
		}

		// A negative start is the start of the movie; a stop that is negative or not after the
		// start is its end.
		public short Load(string lpszFilename, double dStart, double dStop, sbyte bPlay)
		{
			Unload();
			double dDuration = GetDuration(lpszFilename);
			if (dDuration < 0)
			{
				m_events.VelneTecError("FenbeRix", "Load", 1, "Unable to load " + lpszFilename);
				return ERROR_FAILED;
			}
			m_strFilename = lpszFilename;
			m_dDuration = dDuration;
			m_dMinCue = 0;
			m_dMaxCue = dDuration;
			SetRange(dStart, dStop);
			m_dPosition = m_dStart;
			m_events.FileChange(m_strFilename);
			m_eState = EFenbeRixStates.Stopped;
			if (bPlay != 0)
				return Play();
			return 0;
		}

		public short Unload()
		{
			m_timer.Stop();
			m_strFilename = "";
			m_dDuration = m_dStart = m_dStop = m_dPosition = 0;
			if (m_bReady)
				SetState(EFenbeRixStates.Ready);
			Invalidate();
			return 0;
		}

		public short SetRange(double dStart, double dStop)
		{
			m_dStart = Clamp(dStart < 0 ? 0 : dStart, 0, m_dDuration);
			m_dStop = dStop < 0 || dStop <= m_dStart ? m_dDuration : Clamp(dStop, m_dStart, m_dDuration);
			return 0;
		}

		public short SetMinCuePosition(double dPosition)
		{
			m_dMinCue = Clamp(dPosition, 0, m_dDuration);
			return 0;
		}

		public short SetMaxCuePosition(double dPosition)
		{
			m_dMaxCue = Clamp(dPosition, 0, m_dDuration);
			return 0;
		}

		// Plays from the position to the end of the range; at the end it starts again from the
		// range start.
		public short Play()
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			UpdatePosition();
			if (m_dPosition >= m_dStop || m_dPosition < m_dStart)
				m_dPosition = m_dStart;
			return PlayUntil(m_dStop, false);
		}

		private short PlayUntil(double dUntil, bool bStep)
		{
			m_dPlayUntil = dUntil;
			m_bStepping = bStep;
			m_tPlayed = DateTime.Now;
			m_dPlayedFrom = m_dPosition;
			m_timer.Start();
			SetState(EFenbeRixStates.Playing);
			return 0;
		}

		public short Pause()
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			UpdatePosition();
			m_timer.Stop();
			SetState(EFenbeRixStates.Paused);
			return 0;
		}

		public short Resume()
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			if (m_eState == EFenbeRixStates.Playing)
				return 0;
			return Play();
		}

		public short Stop()
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			UpdatePosition();
			m_timer.Stop();
			SetState(EFenbeRixStates.Stopped);
			return 0;
		}

		// Plays from dFrom to dTo and pauses there; a negative dTo is the movie's end. A negative
		// dFrom is the position, and dTo is then the length of the step (COcxVideo.Step(dTime)).
		public short Step(double dFrom, double dTo)
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			m_dPosition = dFrom < 0 ? GetPosition() : Clamp(dFrom, 0, m_dDuration);
			return PlayUntil(dTo < 0 ? m_dDuration : Clamp(dFrom < 0 ? m_dPosition + dTo : dTo, m_dPosition, m_dDuration), true);
		}

		// sType: 0 range start, 1 range stop, 2 first cue position, 3 last cue position, 4 absolute,
		// 5 relative. Playback goes on only when asked to resume.
		public short Cue(short sType, double dSeconds, sbyte bResume)
		{
			if (IsLoaded() == 0)
				return ERROR_FAILED;
			bool bWasPlaying = m_eState == EFenbeRixStates.Playing;
			UpdatePosition();
			m_timer.Stop();
			switch (sType)
			{
				case 0: m_dPosition = m_dStart; break;
				case 1: m_dPosition = m_dStop; break;
				case 2: m_dPosition = m_dMinCue; break;
				case 3: m_dPosition = m_dMaxCue; break;
				case 4: m_dPosition = dSeconds; break;
				case 5: m_dPosition += dSeconds; break;
				default: return ERROR_FAILED;
			}
			m_dPosition = Clamp(m_dPosition, m_dMinCue, m_dMaxCue);
			m_events.PositionChange(m_dPosition);
			if (bWasPlaying && bResume != 0 && m_dPosition < m_dStop)
				return PlayUntil(m_dStop, false);
			if (bWasPlaying)
				SetState(EFenbeRixStates.Paused);
			Invalidate();
			return 0;
		}

		public short UpdateScreenPosition()
		{
			FollowWrapper();
			Invalidate();
			return 0;
		}

		private void UpdatePosition()
		{
			if (m_eState == EFenbeRixStates.Playing)
				m_dPosition = Math.Min(m_dPlayUntil, m_dPlayedFrom + (DateTime.Now - m_tPlayed).TotalSeconds);
		}

		private void OnTick()
		{
			UpdatePosition();
			m_events.PositionChange(m_dPosition);
			if (m_eState == EFenbeRixStates.Playing && m_dPosition >= m_dPlayUntil)
			{
				m_timer.Stop();
				if (m_bStepping)
				{
					SetState(EFenbeRixStates.Paused);
				}
				else
				{
					SetState(EFenbeRixStates.Stopped);
					m_events.PlaybackComplete();
				}
			}
			Invalidate();
		}

		private void SetState(EFenbeRixStates eState)
		{
			m_eState = eState;
			m_events.StateChange((short)eState);
			Invalidate();
		}

		private static double Clamp(double d, double dMin, double dMax)
		{
			return Math.Max(dMin, Math.Min(dMax, d));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (m_strFilename.Length > 0)
			{
				string strText = string.Format("{0}\n{1:0.00} / {2:0.00} s  ({3:0.00} - {4:0.00})\n{5}", Path.GetFileName(m_strFilename), GetPosition(), m_dDuration, m_dStart, m_dStop, m_eState);
				using (Brush brush = new SolidBrush(ForeColor))
					e.Graphics.DrawString(strText, Font, brush, 4, 4);
			}
		}

		private static short OleButton(MouseButtons button)
		{
			return (short)(((button & MouseButtons.Left) != 0 ? 1 : 0) | ((button & MouseButtons.Right) != 0 ? 2 : 0) | ((button & MouseButtons.Middle) != 0 ? 4 : 0));
		}

		private static short OleShift()
		{
			return (short)(((ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((ModifierKeys & Keys.Alt) != 0 ? 4 : 0));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			m_events.MouseDown(OleButton(e.Button), OleShift(), e.X, e.Y);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			m_events.MouseMove(OleButton(e.Button), OleShift(), e.X, e.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_events.MouseUp(OleButton(e.Button), OleShift(), e.X, e.Y);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			m_events.MouseDblClick(OleButton(e.Button), e.X, e.Y);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_timer.Dispose();
			base.Dispose(disposing);
		}

		public double StartPosition
		{
			get { return m_dStart; }
			set { SetRange(value, m_dStop); }
		}

		public double StopPosition
		{
			get { return m_dStop; }
			set { SetRange(m_dStart, value); }
		}

		public string Filename
		{
			get { return m_strFilename; }
			set { Load(value, -1, -1, 0); }
		}

		public sbyte UseLegacyPlayer { get; set; }

		#region Not used by the program
		public sbyte CanSetVolume() { throw new NotSupportedException(); }
		public sbyte CanSetBalance() { throw new NotSupportedException(); }
		public sbyte CanSetRate() { throw new NotSupportedException(); }
		public sbyte IsVideoVisible() { throw new NotSupportedException(); }
		public short GetSrcWidth() { throw new NotSupportedException(); }
		public short GetSrcHeight() { throw new NotSupportedException(); }
		public short GetDepoRunState() { throw new NotSupportedException(); }
		short _DFenbeRix.GetType() { throw new NotSupportedException(); }
		public string GetFilters(sbyte bRegistered, sbyte bVendorInfo, ref int pCount) { throw new NotSupportedException(); }
		public object GetInterface(short sInterface) { throw new NotSupportedException(); }
		public sbyte GetIsAudio() { throw new NotSupportedException(); }
		public void ShowVideo(sbyte bShow) { throw new NotSupportedException(); }
		short _DFenbeRix.Update() { throw new NotSupportedException(); }
		public short CheckType(string lpFilename) { throw new NotSupportedException(); }
		public short PlayDepoRun(int pDepoRun, int lStart, int lStop, double dPosition) { throw new NotSupportedException(); }
		public short SetDepoRunRange(int lStart, int lStop) { throw new NotSupportedException(); }
		public short CueDepoRun(short sType, double dSeconds, sbyte bResume, sbyte bPlayToEnd) { throw new NotSupportedException(); }
		public short CueDesignation(int lDesignation, double dPosition, short bResume) { throw new NotSupportedException(); }
		public void ShowDiagnostics() { throw new NotSupportedException(); }
		public short AddFilter(string lpName) { throw new NotSupportedException(); }
		public short RemoveFilter(string lpName) { throw new NotSupportedException(); }
		public short LoadFilters(string lpFilename, string lpSection) { throw new NotSupportedException(); }
		#endregion
	}
}
