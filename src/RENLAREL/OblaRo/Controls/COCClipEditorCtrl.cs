/*
 * Wraps a waveform control with a zoom track bar, a scroll bar for the zoom offset and a button
 * that shows or hides the waveform. A caller sets the source range in seconds with SetSourceRange,
 * which stores the range and runs SetZoomRange. SetZoomRange derives the number of zoom levels and
 * calls SetZoomOffsetRange, which sizes the scroll bar and calls LoadWaveformCtrl to show a window
 * of the audio. Moving either bar re-enters that chain at its own step, and m_bIgnoreZoomEvents
 * stops resets made from code from starting it again. Marker positions pass straight through to
 * the waveform control, and its events are forwarded to this control's listeners.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinScrollBar;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Base.Controls;

namespace RENLAREL.OblaRo.Controls
{
	public class COCClipEditorCtrl : COCBaseCtrl
	{
		/// <summary>
		/// Passed to m_errFormatter.Message with the values for %1 and %2; in order they match the
		/// five messages FillFormatter appends.
		/// </summary>
		private const int EF_LOAD_EX = 8;
		private const int EF_SET_SOURCE_RANGE_EX = 9;
		private const int EF_SET_CLIP_EXTENTS_EX = 10;
		private const int EF_ON_CLICK_SHOW_WAVEFORM_EX = 11;
		private const int EF_SET_ZOOM_RANGE_EX = 12;

		/// <summary>
		/// Caps, in seconds, the widest window shown at zoom level 0; any longer part of the source
		/// is reached through the offset bar.
		/// </summary>
		private const double MAX_ZOOM_DURATION = 3600;

		/// <summary>
		/// Indexes into m_ctrlImages, whose keys are set in this order in InitializeComponent.
		/// </summary>
		private const int WAVEFORM_INVISIBLE_IMAGE_INDEX = 0;
		private const int WAVEFORM_VISIBLE_IMAGE_INDEX = 1;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList m_ctrlImages;
		private COCWaveformCtrl m_waveformCtrl;
		private Infragistics.Win.Misc.UltraButton m_ctrlShowWaveform;
		private System.Windows.Forms.TableLayoutPanel m_ctrlWaveformRangePanel;
		private Infragistics.Win.UltraWinEditors.UltraTrackBar m_ctrlZoomRangeBar;
		private Infragistics.Win.UltraWinScrollBar.UltraScrollBar m_ctrlZoomOffsetBar;

		/// <summary>
		/// End minus start of the source range when that range is valid, else 0.
		/// </summary>
		private double m_dSourceDuration;
		/// <summary>
		/// The source duration capped at MAX_ZOOM_DURATION, which is the window width at zoom level
		/// 0.
		/// </summary>
		private double m_dMaxWaveformDuration;
		/// <summary>
		/// Window width at the current zoom level: m_dMaxWaveformDuration halved once per level.
		/// </summary>
		private double m_dWaveformDuration;
		/// <summary>
		/// Set while bar values are changed from code, so that their ValueChanged handlers do not
		/// rerun the chain.
		/// </summary>
		private bool m_bIgnoreZoomEvents;
		private double m_dSourceStartTime;
		private double m_dSourceEndTime;

		public COCClipEditorCtrl()
		{
			// The Attach call has to come after InitializeComponent, because m_waveformCtrl is
			// created there.
			FillFormatter();
			InitializeComponent();
			m_sysEventTrigger.Name = "COCClipEditorCtrl";
			m_sysEventTrigger.Attach( m_waveformCtrl.SysEventTrigger );
		}

		// Public Properties

		public string FileSpec
		{
			get
			{
				return m_waveformCtrl.FileSpec;
			}
			set
			{
				SetFileSpec(value);
			}
		}

		public double SourceStartTime
		{
			get
			{
				return m_dSourceStartTime;
			}
		}

		public double SourceEndTime
		{
			get
			{
				return m_dSourceEndTime;
			}
		}

		public double CurrentPosition
		{
			get
			{
				return m_waveformCtrl.CurrentMarkerPosition;
			}
			set
			{
				m_waveformCtrl.CurrentMarkerPosition = value;
			}
		}

		public double StartPosition
		{
			get { return m_waveformCtrl.StartMarkerPosition; }
		}

		public double StopPosition
		{
			get { return m_waveformCtrl.StopMarkerPosition; }
		}
			
		// Public Methods

		public bool SetFileSpec( string strFileSpec )
		{
			bool bRetValue = false;

            try
            {
                // A load failure is reported with the file name and returns false instead of
                // throwing.
                bRetValue = m_waveformCtrl.LoadAudio(strFileSpec);
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "Load", m_errFormatter.Message(EF_LOAD_EX, strFileSpec), e);
            }
			return bRetValue;
		}

		public void Unload()
		{
			try
			{
				m_waveformCtrl.UnloadAudio();
			}
			catch {}
		}

		public bool SetSourceRange( double dStartTime, double dEndTime )
		{
			bool bRetValue = false;

			try
			{
				m_dSourceStartTime = dStartTime;
				m_dSourceEndTime = dEndTime;
				// SetZoomRange has to run first because it computes m_dSourceDuration, which
				// decides below whether the markers sit at the range ends or are hidden with -1.
				SetZoomRange();
				if( m_dSourceDuration > 0 )
				{
					SetClipExtents( m_dSourceStartTime, m_dSourceEndTime );
				}
				else
				{
					SetClipExtents( -1, -1 );
				}
				bRetValue = true;
			}
			catch( Exception e)
			{
				m_sysEventTrigger.FireError( this, "SetSourceRange", m_errFormatter.Message( EF_SET_SOURCE_RANGE_EX, dStartTime, dEndTime ), e );
			}
			return bRetValue;
		}

		public bool SetClipExtents( double dStartTime, double dStopTime )
		{
			bool bRetValue = false;

			try
			{
				m_waveformCtrl.StartMarkerPosition = dStartTime;
				m_waveformCtrl.StopMarkerPosition = dStopTime;
				// A negative start hides the start marker and a stop at 0 or below hides the stop
				// marker, so (-1, -1) hides both.
				m_waveformCtrl.StartMarkerVisible = (dStartTime >= 0)? true : false;
				m_waveformCtrl.StopMarkerVisible = (dStopTime > 0)? true : false;
				bRetValue = true;
			}
			catch( Exception e)
			{
				m_sysEventTrigger.FireError( this, "SetClipExtents", m_errFormatter.Message( EF_SET_CLIP_EXTENTS_EX, dStartTime, dStopTime ), e );
			}
			return bRetValue;
		}

		//===================== Protected Overridden Methods ====================
		#region [pm]Protected Methods[pmp]

		protected override void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENLAREL.OblaRo.Controls.COCClipEditorCtrl));
            this.m_ctrlWaveformRangePanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ctrlZoomRangeBar = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            this.m_ctrlZoomOffsetBar = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.m_ctrlShowWaveform = new Infragistics.Win.Misc.UltraButton();
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_waveformCtrl = new RENLAREL.OblaRo.Controls.COCWaveformCtrl();
            this.m_ctrlWaveformRangePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlZoomRangeBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlZoomOffsetBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlWaveformRangePanel
            // 
            this.m_ctrlWaveformRangePanel.ColumnCount = 3;
            this.m_ctrlWaveformRangePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.m_ctrlWaveformRangePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.81203F));
            this.m_ctrlWaveformRangePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75.18797F));
            this.m_ctrlWaveformRangePanel.Controls.Add(this.m_ctrlZoomRangeBar, 1, 0);
            this.m_ctrlWaveformRangePanel.Controls.Add(this.m_ctrlZoomOffsetBar, 2, 0);
            this.m_ctrlWaveformRangePanel.Controls.Add(this.m_ctrlShowWaveform, 0, 0);
            this.m_ctrlWaveformRangePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_ctrlWaveformRangePanel.Location = new System.Drawing.Point(0, 57);
            this.m_ctrlWaveformRangePanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_ctrlWaveformRangePanel.Name = "m_ctrlWaveformRangePanel";
            this.m_ctrlWaveformRangePanel.RowCount = 1;
            this.m_ctrlWaveformRangePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_ctrlWaveformRangePanel.Size = new System.Drawing.Size(419, 24);
            this.m_ctrlWaveformRangePanel.TabIndex = 0;
            // 
            // m_ctrlZoomRangeBar
            // 
            this.m_ctrlZoomRangeBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlZoomRangeBar.LargeChange = 2;
            this.m_ctrlZoomRangeBar.Location = new System.Drawing.Point(27, 0);
            this.m_ctrlZoomRangeBar.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_ctrlZoomRangeBar.Name = "m_ctrlZoomRangeBar";
            this.m_ctrlZoomRangeBar.Size = new System.Drawing.Size(95, 24);
            this.m_ctrlZoomRangeBar.TabIndex = 0;
            this.m_ctrlZoomRangeBar.Value = 1;
            this.m_ctrlZoomRangeBar.ValueObject = 1;
            this.m_ctrlZoomRangeBar.ViewStyle = Infragistics.Win.UltraWinEditors.TrackBarViewStyle.Office2007;
            this.m_ctrlZoomRangeBar.ValueChanged += new System.EventHandler(this.OnZoomValueChanged);
            // 
            // m_ctrlZoomOffsetBar
            // 
            this.m_ctrlZoomOffsetBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlZoomOffsetBar.Location = new System.Drawing.Point(124, 0);
            this.m_ctrlZoomOffsetBar.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_ctrlZoomOffsetBar.Name = "m_ctrlZoomOffsetBar";
            this.m_ctrlZoomOffsetBar.NonAutoSize = new System.Drawing.Size(80, 17);
            this.m_ctrlZoomOffsetBar.ScrollBarInfo.Enabled = true;
            this.m_ctrlZoomOffsetBar.ScrollBarInfo.LargeChange = 5;
            scrollBarLook1.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.True;
            this.m_ctrlZoomOffsetBar.ScrollBarInfo.ScrollBarLook = scrollBarLook1;
            this.m_ctrlZoomOffsetBar.ScrollBarInfo.SetFocusOnClick = true;
            this.m_ctrlZoomOffsetBar.ScrollBarInfo.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.m_ctrlZoomOffsetBar.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.True;
            this.m_ctrlZoomOffsetBar.Size = new System.Drawing.Size(294, 24);
            this.m_ctrlZoomOffsetBar.TabIndex = 1;
            this.m_ctrlZoomOffsetBar.ValueChanged += new System.EventHandler(this.OnZoomOffsetChanged);
            // 
            // m_ctrlShowWaveform
            // 
            appearance1.Image = "waveform_visible.png";
            this.m_ctrlShowWaveform.Appearance = appearance1;
            this.m_ctrlShowWaveform.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlShowWaveform.ImageList = this.m_ctrlImages;
            this.m_ctrlShowWaveform.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlShowWaveform.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_ctrlShowWaveform.Name = "m_ctrlShowWaveform";
            this.m_ctrlShowWaveform.Size = new System.Drawing.Size(26, 24);
            this.m_ctrlShowWaveform.TabIndex = 2;
            this.m_ctrlShowWaveform.Click += new System.EventHandler(this.OnClickShowWaveform);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "waveform_not_visible.png");
            this.m_ctrlImages.Images.SetKeyName(1, "waveform_visible.png");
            // 
            // m_waveformCtrl
            // 
            this.m_waveformCtrl.AppSettings = null;
            this.m_waveformCtrl.BackColor = System.Drawing.Color.Black;
            this.m_waveformCtrl.CurrentMarkerAlignTop = false;
            this.m_waveformCtrl.CurrentMarkerColor = System.Drawing.Color.Yellow;
            this.m_waveformCtrl.CurrentMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.m_waveformCtrl.CurrentMarkerLineThickness = 3;
            this.m_waveformCtrl.CurrentMarkerPosition = -1;
            this.m_waveformCtrl.CurrentMarkerReadOnly = false;
            this.m_waveformCtrl.CurrentMarkerShape = EOCWaveformMarkerShapes.Line;
            this.m_waveformCtrl.CurrentMarkerSize = 2F;
            this.m_waveformCtrl.CurrentMarkerVisible = true;
            this.m_waveformCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_waveformCtrl.Location = new System.Drawing.Point(0, 0);
            this.m_waveformCtrl.Name = "m_waveformCtrl";
            this.m_waveformCtrl.NormalizeAudio = true;
            this.m_waveformCtrl.AppViewId = 0;
            this.m_waveformCtrl.Size = new System.Drawing.Size(419, 57);
            this.m_waveformCtrl.StartMarkerAlignTop = false;
            this.m_waveformCtrl.StartMarkerColor = System.Drawing.Color.Cyan;
            this.m_waveformCtrl.StartMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_waveformCtrl.StartMarkerLineThickness = 1;
            this.m_waveformCtrl.StartMarkerPosition = -1;
            this.m_waveformCtrl.StartMarkerReadOnly = false;
            this.m_waveformCtrl.StartMarkerShape = EOCWaveformMarkerShapes.TriLine;
            this.m_waveformCtrl.StartMarkerSize = 12F;
            this.m_waveformCtrl.StartMarkerVisible = false;
            this.m_waveformCtrl.StopMarkerAlignTop = false;
            this.m_waveformCtrl.StopMarkerColor = System.Drawing.Color.Cyan;
            this.m_waveformCtrl.StopMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_waveformCtrl.StopMarkerLineThickness = 1;
            this.m_waveformCtrl.StopMarkerPosition = -1;
            this.m_waveformCtrl.StopMarkerReadOnly = false;
            this.m_waveformCtrl.StopMarkerShape = EOCWaveformMarkerShapes.TriLine;
            this.m_waveformCtrl.StopMarkerSize = 12F;
            this.m_waveformCtrl.StopMarkerVisible = false;
            this.m_waveformCtrl.TabIndex = 1;
            this.m_waveformCtrl.TimeLineColor = System.Drawing.Color.White;
            this.m_waveformCtrl.TimeLineTop = false;
            this.m_waveformCtrl.TimeLineVisible = true;
            this.m_waveformCtrl.WaveformColor = System.Drawing.Color.Blue;
            this.m_waveformCtrl.WaveformVisible = true;
            this.m_waveformCtrl.OCWaveformCtrlEvent += new OCWaveformCtrlHandler(this.OnWaveformCtrlEvent);
            // 
            // COCClipEditorCtrl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_waveformCtrl);
            this.Controls.Add(this.m_ctrlWaveformRangePanel);
            this.Name = "COCClipEditorCtrl";
            this.Size = new System.Drawing.Size(419, 81);
            this.m_ctrlWaveformRangePanel.ResumeLayout(false);
            this.m_ctrlWaveformRangePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlZoomRangeBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlZoomOffsetBar)).EndInit();
            this.ResumeLayout(false);
		}

		protected override void FillFormatter()
		{
			base.FillFormatter();
			// The messages are added only when the base class has created the formatter and its
			// list.
			if( m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				m_errFormatter.FormatStrings.Add("Exception while attempting to load the specified file: %1");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set source range: %1 - %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set clip range: %1 - %2");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set the waveform visibility");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set the zoom range: %1 - %2");
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// m_waveformCtrl is null until InitializeComponent has run, so a colour change before
			// then is not passed on.
			if( m_waveformCtrl != null )
			{
				try
				{
					m_waveformCtrl.BackColor = this.BackColor;
				}
				catch {}
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if( m_waveformCtrl != null )
			{
				try
				{
					m_waveformCtrl.Font = this.Font;
				}
				catch {}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		//==================== Event Handlers ====================
		#region [pp]Event Handlers[pp]
		private void OnClickShowWaveform( object sender, EventArgs e )
		{
			try
			{
				m_waveformCtrl.WaveformVisible = !m_waveformCtrl.WaveformVisible;
				// The button image then follows the new state: index 1 when the waveform is shown,
				// 0 when it is hidden.
				if( m_waveformCtrl.WaveformVisible )
				{
					this.m_ctrlShowWaveform.Appearance.Image = WAVEFORM_VISIBLE_IMAGE_INDEX;
				}
				else
				{
					this.m_ctrlShowWaveform.Appearance.Image = WAVEFORM_INVISIBLE_IMAGE_INDEX;
				}
			}
			catch( Exception ex )
			{
				m_sysEventTrigger.FireError( this, "OnClickShowWaveform", m_errFormatter.Message( EF_ON_CLICK_SHOW_WAVEFORM_EX ), ex );
			}
		}
		#endregion

		// Private routines, events, and event handlers.

		private void SetZoomRange()
		{
			try
			{
				m_bIgnoreZoomEvents = true;
				m_ctrlZoomRangeBar.Value = 0;
				m_ctrlZoomOffsetBar.Value = 0;
				// A negative start, or an end that is not after the start, counts as no source;
				// both bars are then disabled and the audio is unloaded further down the chain.
				if( m_dSourceStartTime >= 0 && m_dSourceEndTime > m_dSourceStartTime )
				{
					m_dSourceDuration = m_dSourceEndTime - m_dSourceStartTime;
				}
				else
				{
					m_dSourceDuration = 0;
				}

				if( m_dSourceDuration > 0 )
				{
					if( m_dSourceDuration <= MAX_ZOOM_DURATION )
					{
						m_dMaxWaveformDuration = m_dSourceDuration;
					}
					else
					{
						m_dMaxWaveformDuration = MAX_ZOOM_DURATION;
					}

					// The first ii for which m_dMaxWaveformDuration / 2^ii is 1 or less becomes
					// the deepest zoom level: 100 s gives 7 (100/128 ≈ 0.78) and 3600 s gives 12,
					// well within the 25 tries. A source of 1 s or less gives 0, which disables
					// the bar.
					for( int ii = 0; ii < 25; ii++ )
					{
						if( m_dMaxWaveformDuration / Math.Pow( 2, ii ) <= 1 )
						{
							m_ctrlZoomRangeBar.MaxValue = ii;
							break;
						}
					}
				}
				else
				{
					m_dMaxWaveformDuration = 0;
					m_ctrlZoomRangeBar.MaxValue = 0;
				}

				m_ctrlZoomRangeBar.Enabled = ( m_ctrlZoomRangeBar.MaxValue > 0 );
				
				// The zoom value was just reset to 0, so the offset range is worked out for the
				// widest window.
				SetZoomOffsetRange();
			}
			catch( Exception ex )
			{
				m_sysEventTrigger.FireError( this, "SetZoomRange", m_errFormatter.Message( EF_SET_ZOOM_RANGE_EX, m_dSourceStartTime, m_dSourceEndTime ), ex );
			}
			finally
			{
				m_bIgnoreZoomEvents = false;
			}
		}

		private void SetZoomOffsetRange()
		{
			int iOffsetRange = 0;

			try
			{
				m_bIgnoreZoomEvents = true;
				if( m_dMaxWaveformDuration > 0 )
				{
					// For a 100 s source at zoom 2 the window is 25 s and iOffsetRange is ceil(100
					// − 25) = 75, so the offset bar counts whole seconds of start offset.
					m_dWaveformDuration = m_dMaxWaveformDuration / Math.Pow( 2, m_ctrlZoomRangeBar.Value );
					iOffsetRange = (int)Math.Ceiling( m_dSourceDuration - m_dWaveformDuration );
					if( iOffsetRange >= 100 )
					{
						m_ctrlZoomOffsetBar.LargeChange = 10;
					}
					else if( iOffsetRange >= 50 )
					{
						m_ctrlZoomOffsetBar.LargeChange = 5;
					}
					else
					{
						m_ctrlZoomOffsetBar.LargeChange = 2;
					}
					// Adding LargeChange − 1 lets the thumb's farthest value, Maximum −
					// LargeChange + 1, reach iOffsetRange: 75 + 4 = 79 with LargeChange 5.
					m_ctrlZoomOffsetBar.Maximum = iOffsetRange + ( m_ctrlZoomOffsetBar.LargeChange - 1 );
				}
				else
				{
					m_dWaveformDuration = 0;
					m_ctrlZoomOffsetBar.Maximum = 0;
					m_ctrlZoomOffsetBar.LargeChange = 1;
				}
				
				m_ctrlZoomOffsetBar.Enabled = ( m_ctrlZoomOffsetBar.Maximum > 0 );

				LoadWaveformCtrl();
			}
			catch( Exception ex )
			{
				m_sysEventTrigger.FireError( this, "SetZoomRange", m_errFormatter.Message( EF_SET_ZOOM_RANGE_EX, m_dSourceStartTime, m_dSourceEndTime ), ex );
			}
			finally
			{
				m_bIgnoreZoomEvents = false;
			}
		}

		private void LoadWaveformCtrl()
		{
			double dStartTime = 0;

			try
			{
				if( m_dWaveformDuration > 0 )
				{
					// The offset bar value is a number of whole seconds past the source start: a
					// start of 10, an offset of 30 and a 25 s window load 40 to 65.
					dStartTime = m_dSourceStartTime + m_ctrlZoomOffsetBar.Value;
					m_waveformCtrl.SetRange( dStartTime, dStartTime + m_dWaveformDuration );
				}
				else
				{
					// A window width of 0 means there is no valid source range, so the audio is
					// unloaded instead.
					m_waveformCtrl.UnloadAudio();
				}
			}
			catch( Exception ex )
			{
				m_sysEventTrigger.FireError( this, "SetZoomRange", m_errFormatter.Message( EF_SET_ZOOM_RANGE_EX, m_dSourceStartTime, m_dSourceEndTime ), ex );
			}
		}

		private delegate void AsyncLoadWaveformCtrl();

		private void OnZoomValueChanged( object sender, EventArgs e )
		{
			// A zoom change made by the user recomputes the window and the offset bar, then
			// reloads the waveform.
			if( m_bIgnoreZoomEvents == false )
			{
				SetZoomOffsetRange();
			}
		}

		private void OnZoomOffsetChanged( object sender, EventArgs e )
		{
			// Scrolling keeps the window width and only moves the start of the window.
			if( m_bIgnoreZoomEvents == false )
			{
				LoadWaveformCtrl();
			}
		}

		/// <summary>
		/// Raised with the waveform control's own sender and arguments each time it raises
		/// OCWaveformCtrlEvent.
		/// </summary>
		public event OCWaveformCtrlHandler OCWaveformCtrlEvent = null;

		// When we receive events from the waveform control, we pass them on to clip editor listeners.
		private void OnWaveformCtrlEvent( object sender, COCWaveformCtrlArgs e )
		{
			// Exceptions thrown by listeners are discarded here and do not reach the waveform
			// control.
			try
			{
				if( OCWaveformCtrlEvent != null )
				{
					OCWaveformCtrlEvent( sender, e );
				}
			}
			catch {}
		}
	}
}
