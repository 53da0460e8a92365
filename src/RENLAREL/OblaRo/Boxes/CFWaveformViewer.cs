/*
 * Drives a waveform display control from a test form: the user picks a media file, loads it, sets
 * a time range, then moves and styles three markers (current, start, stop) while the form shows
 * the audio format figures and the control's latest event. Loading, unloading and range setting
 * all end in SetCtrlsEnabled, which enables or blanks the dependent inputs and labels according to
 * the control's IsLoaded state. Marker positions flow both ways: track bar changes reach the
 * control through OnPositionBarValueChanged, and move events come back through
 * OnWaveformCtrlEvent, with m_bIgnoreBarValueChange stopping the return path from echoing into the
 * first. Each styling handler is shared by the three markers' editors and picks its target
 * property by comparing the sender's reference. OnLoad reads the control's current settings into
 * the editors before it subscribes their change handlers, so filling them never writes back into
 * the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Boxes
{
    /// <summary>
    /// Form whose state lives in its child controls and one echo-suppression flag; it reports
    /// errors through m_errFormatter and m_sysEventTrigger.
    /// </summary>
    public class CFWaveformViewer : CFOCBase
    {
        #region CONSTANTS

        /// <summary>
        /// Message indexes passed to m_errFormatter.Message when filling the shape or line-style
        /// list fails; they select the two strings FillFormatter appends, in that order, so the Add
        /// calls and these values must change together.
        /// </summary>
        protected const int EF_FILL_SHAPES_EX              = 8;
        /// <summary>
        /// Selects the line-style message, which is appended after the shape message.
        /// </summary>
        protected const int EF_FILL_LINE_STYLES_EX         = 9;

        #endregion

        #region CONTROLS
        /// <summary>
        /// Owns the image list, which is created with it in InitializeComponent; Dispose frees it
        /// here, while child controls are freed along with the form's own Controls collection.
        /// </summary>
        private System.ComponentModel.IContainer components;        
        /// <summary>
        /// Holds the single icon shown on the browse button, chosen by ImageIndex 0.
        /// </summary>
        private System.Windows.Forms.ImageList m_ctrlImages;
        /// <summary>
        /// Holds the path that OnClickLoad passes to LoadAudio. OnLoad seeds it with a default,
        /// OnClickBrowse replaces it with the chosen path, and empty text makes Load show a message
        /// instead of loading.
        /// </summary>
        private System.Windows.Forms.TextBox m_ctrlFileSpec;
        /// <summary>
        /// SetCtrlsEnabled never changes this button, so browsing stays available whether or not
        /// audio is loaded.
        /// </summary>
        private System.Windows.Forms.Button m_ctrlBrowse;
        /// <summary>
        /// SetCtrlsEnabled does not disable Load either, so it can be pressed while audio is
        /// loaded, and OnClickLoad then calls LoadAudio on the control again.
        /// </summary>
        private System.Windows.Forms.Button m_ctrlLoad;
        /// <summary>
        /// Enabled only while the control reports IsLoaded, as set by SetCtrlsEnabled.
        /// </summary>
        private System.Windows.Forms.Button m_ctrlUnload;
        /// <summary>
        /// Enabled only while audio is loaded. Its click parses the From and To boxes, applies the
        /// range, and resets the three position bars and their markers.
        /// </summary>
        private System.Windows.Forms.Button m_ctrlSetRange;
        private System.Windows.Forms.TextBox m_ctrlMinTime;
        /// <summary>
        /// Its Enabled state follows IsLoaded together with the From box.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlMinTimeLabel;
        /// <summary>
        /// To text. OnClickLoad seeds it with the duration capped at 300, but when it is empty at
        /// Set Range time it is filled with the full AudioDuration with no cap.
        /// </summary>
        private System.Windows.Forms.TextBox m_ctrlMaxTime;
        private System.Windows.Forms.Label m_ctrlMaxTimeLabel;
        /// <summary>
        /// Shows AudioDuration through plain ToString while loaded and is blanked otherwise, both
        /// by SetCtrlsEnabled.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlAudioDuration;
        private System.Windows.Forms.Label m_ctrlAudioDurationLabel;
        /// <summary>
        /// Shows the control's WaveformDuration, which can differ from the audio duration; it is
        /// filled and blanked by the same step.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlWaveformDuration;
        private System.Windows.Forms.Label m_ctrlWaveformDurationLabel;
        private System.Windows.Forms.Label m_ctrlControlEventLabel;
        /// <summary>
        /// Shows the text of the last event raised by the waveform control, as built in
        /// OnWaveformCtrlEvent.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlControlEvent;
        /// <summary>
        /// Its Click forwards Checked to the control's NormalizeAudio, and OnLoad copies that
        /// property in first so the box starts in step with the control.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlNormalizeAudio;
        /// <summary>
        /// Parent of the three position bars and their labels, so these controls sit inside the
        /// group rather than directly on the form.
        /// </summary>
        private System.Windows.Forms.GroupBox m_ctrlPositionsGroup;
        /// <summary>
        /// Value labels for the three bars. They show the bar's whole-number Value, and
        /// SetCtrlsEnabled in OnLoad replaces the designer's "0.00" text before the form is seen.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlStopPosition;
        private System.Windows.Forms.Label m_ctrlStartPosition;
        private System.Windows.Forms.Label m_ctrlCurrentPosition;
        /// <summary>
        /// OnClickSetRange sets its range and value, and its ValueChanged goes to the shared
        /// OnPositionBarValueChanged handler.
        /// </summary>
        private System.Windows.Forms.TrackBar m_ctrlStopPositionBar;
        private System.Windows.Forms.Label m_ctrlStopPositionLabel;
        /// <summary>
        /// Same handling as the stop bar. OnClickSetRange puts it at the low end of the range.
        /// </summary>
        private System.Windows.Forms.TrackBar m_ctrlStartPositionBar;
        private System.Windows.Forms.Label m_ctrlStartPositionLabel;
        private System.Windows.Forms.Label m_ctrlCurrentPositionLabel;
        /// <summary>
        /// Same handling as the other bars. OnWaveformCtrlEvent moves it when the current marker is
        /// dragged in the control.
        /// </summary>
        private System.Windows.Forms.TrackBar m_ctrlCurrentPositionBar;
        /// <summary>
        /// Holds the marker editors in three rows (current, start, stop) with one column per
        /// property. Their change handlers are attached in OnLoad, not in the designer code.
        /// </summary>
        private System.Windows.Forms.GroupBox m_ctrlMarkersGroup;
        /// <summary>
        /// The three read-only boxes all raise Click into OnMarkerReadOnlyChanged, which tells them
        /// apart by reference.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlStopMarkerReadOnly;
        private System.Windows.Forms.CheckBox m_ctrlStartMarkerReadOnly;
        private System.Windows.Forms.CheckBox m_ctrlCurrentMarkerReadOnly;
        private System.Windows.Forms.Label m_ctrlMarkersReadOnlyLabel;
        /// <summary>
        /// Line-style boxes are filled by FillLineStyles with every DashStyle except Custom, and
        /// hold the enum values themselves as items.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ctrlStopMarkerStyle;
        /// <summary>
        /// Color pickers come from the Infragistics editors library. OnLoad copies each marker's
        /// Color into them, and their ColorChanged goes to OnMarkerColorChanged.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraColorPicker m_ctrlStopMarkerColor;
        /// <summary>
        /// Size boxes are free text, parsed as a float on every TextChanged by OnMarkerSizeChanged.
        /// </summary>
        private System.Windows.Forms.TextBox m_ctrlStopMarkerSize;
        /// <summary>
        /// Shape boxes are filled by FillShapes with the EOCWaveformMarkerShapes values.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ctrlStopMarkerShape;
        /// <summary>
        /// Visibility boxes are copied from the control in OnLoad, and their Click goes to
        /// OnMarkerVisibleChanged.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlStopMarkerVisible;
        private System.Windows.Forms.ComboBox m_ctrlStartMarkerStyle;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker m_ctrlStartMarkerColor;
        private System.Windows.Forms.TextBox m_ctrlStartMarkerSize;
        private System.Windows.Forms.ComboBox m_ctrlStartMarkerShape;
        private System.Windows.Forms.CheckBox m_ctrlStartMarkerVisible;
        private System.Windows.Forms.Label m_ctrlStopPositionMarkerLabel;
        private System.Windows.Forms.ComboBox m_ctrlCurrentMarkerStyle;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker m_ctrlCurrentMarkerColor;
        private System.Windows.Forms.TextBox m_ctrlCurrentMarkerSize;
        private System.Windows.Forms.Label m_ctrlStartMarkerLabel;
        private System.Windows.Forms.ComboBox m_ctrlCurrentMarkerShape;
        private System.Windows.Forms.Label m_ctrlCurrentPositionMarkerLabel;
        private System.Windows.Forms.Label m_ctrlMarkersColorLabel;
        private System.Windows.Forms.Label m_ctrlMarkersLineStyleLabel;
        private System.Windows.Forms.Label m_ctrlMarkersShapeLabel;
        private System.Windows.Forms.CheckBox m_ctrlCurrentMarkerVisible;
        private System.Windows.Forms.Label m_ctrlMarkersVisibleLabel;
        private System.Windows.Forms.Label m_ctrlMarkersSizeLabel;
        /// <summary>
        /// The waveform display under test; nearly every handler here reads from or writes to it,
        /// and its starting marker and display settings are assigned in InitializeComponent.
        /// </summary>
        private COCWaveformCtrl m_ctrlWaveformViewer;
        /// <summary>
        /// The five audio format labels on the right are filled from the control only while audio
        /// is loaded and blanked otherwise, but SetCtrlsEnabled leaves their Enabled state alone.
        /// </summary>
        private System.Windows.Forms.Label m_ctrlAudioChannels;
        private System.Windows.Forms.Label m_ctrlAudioChannelsLabel;
        private System.Windows.Forms.Label m_ctrlAudioFormat;
        private System.Windows.Forms.Label m_ctrlAudioFormatLabel;
        private System.Windows.Forms.Label m_ctrlSamplesPerSecond;
        private System.Windows.Forms.Label m_ctrlSamplesPerSecondLabel;
        private System.Windows.Forms.Label m_ctrlBitsPerSample;
        private System.Windows.Forms.Label m_ctrlBitsPerSampleLabel;
        private System.Windows.Forms.Label m_ctrlAvgBytesPerSecond;
        private System.Windows.Forms.Label m_ctrlAvgBytesPerSecondLabel;
        /// <summary>
        /// Click forwards Checked to WaveformVisible; the handler is wired in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlShowWaveform;
        /// <summary>
        /// Click forwards Checked to the control's TimeLineTop.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlTopAlignTimeLine;
        /// <summary>
        /// Click forwards Checked to the control's TimeLineVisible.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlShowTimeLine;
        /// <summary>
        /// Align-top boxes for each marker, wired to OnMarkerAlignTopChanged through Click in
        /// OnLoad.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ctrlStopMarkerAlignTop;
        private System.Windows.Forms.CheckBox m_ctrlStartMarkerAlignTop;
        private System.Windows.Forms.CheckBox m_ctrlCurrentMarkerAlignTop;
        private System.Windows.Forms.Label m_ctrlMarkersAlignTopLabel;
        /// <summary>
        /// Thickness boxes are parsed with Convert.ToInt32, so they accept only whole numbers.
        /// </summary>
        private System.Windows.Forms.TextBox m_ctrlStopMarkerThickness;
        private System.Windows.Forms.TextBox m_ctrlStartMarkerThickness;
        private System.Windows.Forms.TextBox m_ctrlCurrentMarkerThickness;
        private System.Windows.Forms.Label m_ctrlMarkersLineThicknessLabel;

        #endregion

        /// <summary>
        /// True only while OnWaveformCtrlEvent copies a marker position into a track bar, so the
        /// bar's ValueChanged does not send that same position back to the control; the finally
        /// block there always clears it.
        /// </summary>
        private bool m_bIgnoreBarValueChange;

        /// <summary>
        /// Only builds the child controls; the editors are filled from the control's settings
        /// later, in OnLoad.
        /// </summary>
        public CFWaveformViewer()
        {
            // Every control field is null until this call returns, and the Click and ValueChanged
            // handlers wired here are live from then on.
            InitializeComponent();            
        }
        
        /// <summary>
        /// Appends this form's two error messages to the formatter's list after the base's own, and
        /// does nothing when the formatter or its list is absent.
        /// </summary>
        protected override void FillFormatter()
        {
            // Both checks return before base.FillFormatter runs, so a missing formatter or list
            // also skips the base's strings.
            if (null == m_errFormatter)
                return;
            if (null == m_errFormatter.FormatStrings)
                return;
            base.FillFormatter();
            // The order of these two Add calls fixes which message EF_FILL_SHAPES_EX and
            // EF_FILL_LINE_STYLES_EX select.
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to fill the shapes.");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to fill the line styles.");
        }

        /// <summary>
        /// Disposes the components container when called with disposing true, which frees the image
        /// list, and then lets the base dispose the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The check keeps disposal from dereferencing a null container when
            // InitializeComponent never ran.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths, so the base class still gets its disposal call when disposing is
            // false.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs before the form first shows: it links the event triggers, seeds the file path, and
        /// copies each marker's settings from the control into its editors before wiring those
        /// editors. It ends by setting the enabled state for a form with nothing loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base's load step runs before anything here reads or changes the waveform
            // control.
            base.OnLoad(e);

            // This is done before FillShapes and FillLineStyles run, because those methods report
            // their failures through m_sysEventTrigger.
            this.m_sysEventTrigger.Attach(this.m_ctrlWaveformViewer.SysEventTrigger);

            // Pre-fills the path box with a fixed default file, so Load can be pressed without
            // browsing; the user can overwrite it.
            this.m_ctrlFileSpec.Text                       = "e:\\oblaro media\\depo_video\\br092908_1.mpg";

            // The list is filled and its selection set before SelectedIndexChanged is subscribed
            // below, so this initial selection does not write back into the control; the start and
            // stop markers follow the same order.
            this.FillShapes(this.m_ctrlCurrentMarkerShape, this.m_ctrlWaveformViewer.CurrentMarkerShape);
            // With the designer's starting values the current-marker editors open as Line, Dash,
            // Yellow, size "1", thickness "0", and with Visible checked. The bool results of both
            // fill calls are not used, so loading carries on after a reported failure.
            this.FillLineStyles(this.m_ctrlCurrentMarkerStyle, this.m_ctrlWaveformViewer.CurrentMarkerLineStyle);
            this.m_ctrlCurrentMarkerColor.Color            = this.m_ctrlWaveformViewer.CurrentMarkerColor;
            // Size is a float and thickness an int; the handlers parse their text back with
            // Convert.ToSingle and Convert.ToInt32 respectively.
            this.m_ctrlCurrentMarkerSize.Text              = this.m_ctrlWaveformViewer.CurrentMarkerSize.ToString();
            this.m_ctrlCurrentMarkerThickness.Text         = this.m_ctrlWaveformViewer.CurrentMarkerLineThickness.ToString();
            this.m_ctrlCurrentMarkerVisible.Checked        = this.m_ctrlWaveformViewer.CurrentMarkerVisible;
            this.m_ctrlCurrentMarkerReadOnly.Checked       = this.m_ctrlWaveformViewer.CurrentMarkerReadOnly;
            this.m_ctrlCurrentMarkerAlignTop.Checked       = this.m_ctrlWaveformViewer.CurrentMarkerAlignTop;
            // The check boxes use Click rather than CheckedChanged: the Checked assignments above
            // raise no Click, and by the time Click fires Checked already holds the toggled state.
            this.m_ctrlCurrentMarkerReadOnly.Click        += new EventHandler(this.OnMarkerReadOnlyChanged);
            this.m_ctrlCurrentMarkerAlignTop.Click        += new EventHandler(this.OnMarkerAlignTopChanged);
            this.m_ctrlCurrentMarkerStyle.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerStyleChanged);
            this.m_ctrlCurrentMarkerColor.ColorChanged    += new EventHandler(this.OnMarkerColorChanged);
            // TextChanged fires on every keystroke; OnMarkerSizeChanged ignores text that does not
            // parse yet.
            this.m_ctrlCurrentMarkerSize.TextChanged      += new EventHandler(this.OnMarkerSizeChanged);
            this.m_ctrlCurrentMarkerShape.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerShapeChanged);
            this.m_ctrlCurrentMarkerVisible.Click         += new EventHandler(this.OnMarkerVisibleChanged);
            this.m_ctrlCurrentMarkerThickness.TextChanged += new EventHandler(this.OnMarkerThicknessChanged);

            // Start marker: the same fill, copy, then subscribe order as the current marker.
            this.FillShapes(this.m_ctrlStartMarkerShape, this.m_ctrlWaveformViewer.StartMarkerShape);
            // With the designer's values the start editors open as Line, Solid, Magenta, size "1",
            // thickness "0", and with Visible unchecked.
            this.FillLineStyles(this.m_ctrlStartMarkerStyle, this.m_ctrlWaveformViewer.StartMarkerLineStyle);
            this.m_ctrlStartMarkerColor.Color              = this.m_ctrlWaveformViewer.StartMarkerColor;
            this.m_ctrlStartMarkerSize.Text                = this.m_ctrlWaveformViewer.StartMarkerSize.ToString();
            this.m_ctrlStartMarkerThickness.Text           = this.m_ctrlWaveformViewer.StartMarkerLineThickness.ToString();
            this.m_ctrlStartMarkerVisible.Checked          = this.m_ctrlWaveformViewer.StartMarkerVisible;
            this.m_ctrlStartMarkerReadOnly.Checked         = this.m_ctrlWaveformViewer.StartMarkerReadOnly;
            this.m_ctrlStartMarkerAlignTop.Checked         = this.m_ctrlWaveformViewer.StartMarkerAlignTop;
            this.m_ctrlStartMarkerReadOnly.Click          += new EventHandler(this.OnMarkerReadOnlyChanged);
            this.m_ctrlStartMarkerAlignTop.Click          += new EventHandler(this.OnMarkerAlignTopChanged);
            this.m_ctrlStartMarkerStyle.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerStyleChanged);
            this.m_ctrlStartMarkerColor.ColorChanged      += new EventHandler(this.OnMarkerColorChanged);
            this.m_ctrlStartMarkerSize.TextChanged        += new EventHandler(this.OnMarkerSizeChanged);
            this.m_ctrlStartMarkerShape.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerShapeChanged);
            this.m_ctrlStartMarkerVisible.Click           += new EventHandler(this.OnMarkerVisibleChanged);
            this.m_ctrlStartMarkerThickness.TextChanged   += new EventHandler(this.OnMarkerThicknessChanged);

            // Stop marker: the same fill, copy, then subscribe order as the current marker.
            this.FillShapes(this.m_ctrlStopMarkerShape, this.m_ctrlWaveformViewer.StopMarkerShape);
            // With the designer's values the stop editors open as Line, Solid, Red, size "1",
            // thickness "0", and with Visible unchecked.
            this.FillLineStyles(this.m_ctrlStopMarkerStyle, this.m_ctrlWaveformViewer.StopMarkerLineStyle);
            this.m_ctrlStopMarkerColor.Color               = this.m_ctrlWaveformViewer.StopMarkerColor;
            this.m_ctrlStopMarkerSize.Text                 = this.m_ctrlWaveformViewer.StopMarkerSize.ToString();
            this.m_ctrlStopMarkerThickness.Text            = this.m_ctrlWaveformViewer.StopMarkerLineThickness.ToString();
            this.m_ctrlStopMarkerVisible.Checked           = this.m_ctrlWaveformViewer.StopMarkerVisible;
            this.m_ctrlStopMarkerReadOnly.Checked          = this.m_ctrlWaveformViewer.StopMarkerReadOnly;
            this.m_ctrlStopMarkerAlignTop.Checked          = this.m_ctrlWaveformViewer.StopMarkerAlignTop;
            this.m_ctrlStopMarkerReadOnly.Click           += new EventHandler(this.OnMarkerReadOnlyChanged);
            this.m_ctrlStopMarkerAlignTop.Click           += new EventHandler(this.OnMarkerAlignTopChanged);
            this.m_ctrlStopMarkerStyle.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerStyleChanged);
            this.m_ctrlStopMarkerColor.ColorChanged       += new EventHandler(this.OnMarkerColorChanged);
            this.m_ctrlStopMarkerSize.TextChanged         += new EventHandler(this.OnMarkerSizeChanged);
            this.m_ctrlStopMarkerShape.SelectedIndexChanged
                                                          += new EventHandler(this.OnMarkerShapeChanged);
            this.m_ctrlStopMarkerVisible.Click            += new EventHandler(this.OnMarkerVisibleChanged);
            this.m_ctrlStopMarkerThickness.TextChanged    += new EventHandler(this.OnMarkerThicknessChanged);

            // Replaces the designer's placeholder text, so the event label stays empty until the
            // control raises an event.
            this.m_ctrlControlEvent.Text                   = "";
            // These four check boxes already have Click handlers from InitializeComponent; setting
            // Checked here raises no Click, so the control is not touched.
            this.m_ctrlShowWaveform.Checked                = this.m_ctrlWaveformViewer.WaveformVisible;
            this.m_ctrlShowTimeLine.Checked                = this.m_ctrlWaveformViewer.TimeLineVisible;
            // The designer sets the waveform and time-line flags to true and NormalizeAudio to
            // false, so three boxes open checked and Normalize Audio unchecked unless the control
            // changed them in between.
            this.m_ctrlNormalizeAudio.Checked              = this.m_ctrlWaveformViewer.NormalizeAudio;
            this.m_ctrlTopAlignTimeLine.Checked            = this.m_ctrlWaveformViewer.TimeLineTop;
            // With nothing loaded yet, this disables the range, position and duration inputs and
            // blanks the format labels.
            this.SetCtrlsEnabled();
        }

        /// <summary>
        /// Designer layout. It creates and places every child control and gives the waveform
        /// control its starting settings, for example start and stop markers hidden, all marker
        /// positions at -1 and a dashed current marker. It subscribes the button, check box, track
        /// bar and waveform event handlers; the marker editors' handlers are added in OnLoad
        /// instead. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the property settings
        /// so each control applies them as a batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFWaveformViewer));
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlFileSpec = new System.Windows.Forms.TextBox();
            this.m_ctrlBrowse = new System.Windows.Forms.Button();
            this.m_ctrlLoad = new System.Windows.Forms.Button();
            this.m_ctrlMinTime = new System.Windows.Forms.TextBox();
            this.m_ctrlMaxTime = new System.Windows.Forms.TextBox();
            this.m_ctrlSetRange = new System.Windows.Forms.Button();
            this.m_ctrlMinTimeLabel = new System.Windows.Forms.Label();
            this.m_ctrlMaxTimeLabel = new System.Windows.Forms.Label();
            this.m_ctrlAudioDurationLabel = new System.Windows.Forms.Label();
            this.m_ctrlAudioDuration = new System.Windows.Forms.Label();
            this.m_ctrlShowTimeLine = new System.Windows.Forms.CheckBox();
            this.m_ctrlUnload = new System.Windows.Forms.Button();
            this.m_ctrlWaveformDuration = new System.Windows.Forms.Label();
            this.m_ctrlWaveformDurationLabel = new System.Windows.Forms.Label();
            this.m_ctrlControlEventLabel = new System.Windows.Forms.Label();
            this.m_ctrlControlEvent = new System.Windows.Forms.Label();
            this.m_ctrlNormalizeAudio = new System.Windows.Forms.CheckBox();
            this.m_ctrlPositionsGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlStopPosition = new System.Windows.Forms.Label();
            this.m_ctrlStartPosition = new System.Windows.Forms.Label();
            this.m_ctrlCurrentPosition = new System.Windows.Forms.Label();
            this.m_ctrlStopPositionBar = new System.Windows.Forms.TrackBar();
            this.m_ctrlStopPositionLabel = new System.Windows.Forms.Label();
            this.m_ctrlStartPositionBar = new System.Windows.Forms.TrackBar();
            this.m_ctrlStartPositionLabel = new System.Windows.Forms.Label();
            this.m_ctrlCurrentPositionLabel = new System.Windows.Forms.Label();
            this.m_ctrlCurrentPositionBar = new System.Windows.Forms.TrackBar();
            this.m_ctrlMarkersGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlStopMarkerAlignTop = new System.Windows.Forms.CheckBox();
            this.m_ctrlStartMarkerAlignTop = new System.Windows.Forms.CheckBox();
            this.m_ctrlCurrentMarkerAlignTop = new System.Windows.Forms.CheckBox();
            this.m_ctrlMarkersAlignTopLabel = new System.Windows.Forms.Label();
            this.m_ctrlStopMarkerReadOnly = new System.Windows.Forms.CheckBox();
            this.m_ctrlStartMarkerReadOnly = new System.Windows.Forms.CheckBox();
            this.m_ctrlCurrentMarkerReadOnly = new System.Windows.Forms.CheckBox();
            this.m_ctrlMarkersReadOnlyLabel = new System.Windows.Forms.Label();
            this.m_ctrlStopMarkerStyle = new System.Windows.Forms.ComboBox();
            this.m_ctrlStopMarkerColor = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.m_ctrlStopMarkerSize = new System.Windows.Forms.TextBox();
            this.m_ctrlStopMarkerShape = new System.Windows.Forms.ComboBox();
            this.m_ctrlStopMarkerVisible = new System.Windows.Forms.CheckBox();
            this.m_ctrlStartMarkerStyle = new System.Windows.Forms.ComboBox();
            this.m_ctrlStartMarkerColor = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.m_ctrlStartMarkerSize = new System.Windows.Forms.TextBox();
            this.m_ctrlStartMarkerShape = new System.Windows.Forms.ComboBox();
            this.m_ctrlStartMarkerVisible = new System.Windows.Forms.CheckBox();
            this.m_ctrlStopPositionMarkerLabel = new System.Windows.Forms.Label();
            this.m_ctrlCurrentMarkerStyle = new System.Windows.Forms.ComboBox();
            this.m_ctrlCurrentMarkerColor = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.m_ctrlCurrentMarkerSize = new System.Windows.Forms.TextBox();
            this.m_ctrlStartMarkerLabel = new System.Windows.Forms.Label();
            this.m_ctrlCurrentMarkerShape = new System.Windows.Forms.ComboBox();
            this.m_ctrlCurrentPositionMarkerLabel = new System.Windows.Forms.Label();
            this.m_ctrlMarkersColorLabel = new System.Windows.Forms.Label();
            this.m_ctrlMarkersLineStyleLabel = new System.Windows.Forms.Label();
            this.m_ctrlMarkersShapeLabel = new System.Windows.Forms.Label();
            this.m_ctrlCurrentMarkerVisible = new System.Windows.Forms.CheckBox();
            this.m_ctrlMarkersVisibleLabel = new System.Windows.Forms.Label();
            this.m_ctrlMarkersSizeLabel = new System.Windows.Forms.Label();
            this.m_ctrlAudioChannels = new System.Windows.Forms.Label();
            this.m_ctrlAudioChannelsLabel = new System.Windows.Forms.Label();
            this.m_ctrlAudioFormat = new System.Windows.Forms.Label();
            this.m_ctrlAudioFormatLabel = new System.Windows.Forms.Label();
            this.m_ctrlSamplesPerSecond = new System.Windows.Forms.Label();
            this.m_ctrlSamplesPerSecondLabel = new System.Windows.Forms.Label();
            this.m_ctrlBitsPerSample = new System.Windows.Forms.Label();
            this.m_ctrlBitsPerSampleLabel = new System.Windows.Forms.Label();
            this.m_ctrlAvgBytesPerSecond = new System.Windows.Forms.Label();
            this.m_ctrlAvgBytesPerSecondLabel = new System.Windows.Forms.Label();
            this.m_ctrlShowWaveform = new System.Windows.Forms.CheckBox();
            this.m_ctrlTopAlignTimeLine = new System.Windows.Forms.CheckBox();
            this.m_ctrlWaveformViewer = new RENLAREL.OblaRo.Controls.COCWaveformCtrl();
            this.m_ctrlStopMarkerThickness = new System.Windows.Forms.TextBox();
            this.m_ctrlStartMarkerThickness = new System.Windows.Forms.TextBox();
            this.m_ctrlCurrentMarkerThickness = new System.Windows.Forms.TextBox();
            this.m_ctrlMarkersLineThicknessLabel = new System.Windows.Forms.Label();
            this.m_ctrlPositionsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStopPositionBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStartPositionBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCurrentPositionBar)).BeginInit();
            this.m_ctrlMarkersGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStopMarkerColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStartMarkerColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCurrentMarkerColor)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "folder_closed_grey.png");
            // 
            // m_ctrlFileSpec
            // 
            this.m_ctrlFileSpec.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlFileSpec.Location = new System.Drawing.Point(175, 542);
            this.m_ctrlFileSpec.Name = "m_ctrlFileSpec";
            this.m_ctrlFileSpec.Size = new System.Drawing.Size(490, 20);
            this.m_ctrlFileSpec.TabIndex = 8;
            // 
            // m_ctrlBrowse
            // 
            this.m_ctrlBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlBrowse.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_ctrlBrowse.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_ctrlBrowse.ImageIndex = 0;
            this.m_ctrlBrowse.ImageList = this.m_ctrlImages;
            this.m_ctrlBrowse.Location = new System.Drawing.Point(671, 538);
            this.m_ctrlBrowse.Name = "m_ctrlBrowse";
            this.m_ctrlBrowse.Size = new System.Drawing.Size(24, 24);
            this.m_ctrlBrowse.TabIndex = 9;
            this.m_ctrlBrowse.Click += new System.EventHandler(this.OnClickBrowse);
            // 
            // m_ctrlLoad
            // 
            this.m_ctrlLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlLoad.Location = new System.Drawing.Point(94, 540);
            this.m_ctrlLoad.Name = "m_ctrlLoad";
            this.m_ctrlLoad.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlLoad.TabIndex = 7;
            this.m_ctrlLoad.Text = "Load";
            this.m_ctrlLoad.UseVisualStyleBackColor = true;
            this.m_ctrlLoad.Click += new System.EventHandler(this.OnClickLoad);
            // 
            // m_ctrlMinTime
            // 
            this.m_ctrlMinTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlMinTime.Location = new System.Drawing.Point(139, 509);
            this.m_ctrlMinTime.Name = "m_ctrlMinTime";
            this.m_ctrlMinTime.Size = new System.Drawing.Size(56, 20);
            this.m_ctrlMinTime.TabIndex = 4;
            // 
            // m_ctrlMaxTime
            // 
            this.m_ctrlMaxTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlMaxTime.Location = new System.Drawing.Point(234, 509);
            this.m_ctrlMaxTime.Name = "m_ctrlMaxTime";
            this.m_ctrlMaxTime.Size = new System.Drawing.Size(65, 20);
            this.m_ctrlMaxTime.TabIndex = 5;
            // 
            // m_ctrlSetRange
            // 
            this.m_ctrlSetRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlSetRange.Location = new System.Drawing.Point(13, 507);
            this.m_ctrlSetRange.Name = "m_ctrlSetRange";
            this.m_ctrlSetRange.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlSetRange.TabIndex = 3;
            this.m_ctrlSetRange.Text = "Set Range";
            this.m_ctrlSetRange.UseVisualStyleBackColor = true;
            this.m_ctrlSetRange.Click += new System.EventHandler(this.OnClickSetRange);
            // 
            // m_ctrlMinTimeLabel
            // 
            this.m_ctrlMinTimeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlMinTimeLabel.AutoSize = true;            
            this.m_ctrlMinTimeLabel.Location = new System.Drawing.Point(97, 512);
            this.m_ctrlMinTimeLabel.Name = "m_ctrlMinTimeLabel";
            this.m_ctrlMinTimeLabel.Size = new System.Drawing.Size(39, 13);
            this.m_ctrlMinTimeLabel.TabIndex = 9;
            this.m_ctrlMinTimeLabel.Text = "From : ";
            // 
            // m_ctrlMaxTimeLabel
            // 
            this.m_ctrlMaxTimeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlMaxTimeLabel.AutoSize = true;
            this.m_ctrlMaxTimeLabel.Location = new System.Drawing.Point(202, 512);
            this.m_ctrlMaxTimeLabel.Name = "m_ctrlMaxTimeLabel";
            this.m_ctrlMaxTimeLabel.Size = new System.Drawing.Size(26, 13);
            this.m_ctrlMaxTimeLabel.TabIndex = 10;
            this.m_ctrlMaxTimeLabel.Text = "To :";
            // 
            // m_ctrlAudioDurationLabel
            // 
            this.m_ctrlAudioDurationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlAudioDurationLabel.AutoSize = true;
            this.m_ctrlAudioDurationLabel.Location = new System.Drawing.Point(21, 376);
            this.m_ctrlAudioDurationLabel.Name = "m_ctrlAudioDurationLabel";
            this.m_ctrlAudioDurationLabel.Size = new System.Drawing.Size(83, 13);
            this.m_ctrlAudioDurationLabel.TabIndex = 11;
            this.m_ctrlAudioDurationLabel.Text = "Audio Duration :";
            // 
            // m_ctrlAudioDuration
            // 
            this.m_ctrlAudioDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlAudioDuration.Location = new System.Drawing.Point(128, 376);
            this.m_ctrlAudioDuration.Name = "m_ctrlAudioDuration";
            this.m_ctrlAudioDuration.Size = new System.Drawing.Size(117, 13);
            this.m_ctrlAudioDuration.TabIndex = 12;
            // 
            // m_ctrlShowTimeLine
            // 
            this.m_ctrlShowTimeLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlShowTimeLine.Location = new System.Drawing.Point(22, 452);
            this.m_ctrlShowTimeLine.Name = "m_ctrlShowTimeLine";
            this.m_ctrlShowTimeLine.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ctrlShowTimeLine.Size = new System.Drawing.Size(108, 17);
            this.m_ctrlShowTimeLine.TabIndex = 10;
            this.m_ctrlShowTimeLine.Text = "Show Time Line";
            this.m_ctrlShowTimeLine.UseVisualStyleBackColor = true;
            this.m_ctrlShowTimeLine.Click += new System.EventHandler(this.OnClickShowTimeLine);
            // 
            // m_ctrlUnload
            // 
            this.m_ctrlUnload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlUnload.Location = new System.Drawing.Point(13, 540);
            this.m_ctrlUnload.Name = "m_ctrlUnload";
            this.m_ctrlUnload.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlUnload.TabIndex = 6;
            this.m_ctrlUnload.Text = "Unload";
            this.m_ctrlUnload.UseVisualStyleBackColor = true;
            this.m_ctrlUnload.Click += new System.EventHandler(this.OnClickUnLoad);
            // 
            // m_ctrlWaveformDuration
            // 
            this.m_ctrlWaveformDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlWaveformDuration.Location = new System.Drawing.Point(128, 400);
            this.m_ctrlWaveformDuration.Name = "m_ctrlWaveformDuration";
            this.m_ctrlWaveformDuration.Size = new System.Drawing.Size(117, 13);
            this.m_ctrlWaveformDuration.TabIndex = 27;
            // 
            // m_ctrlWaveformDurationLabel
            // 
            this.m_ctrlWaveformDurationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlWaveformDurationLabel.AutoSize = true;
            this.m_ctrlWaveformDurationLabel.Location = new System.Drawing.Point(21, 400);
            this.m_ctrlWaveformDurationLabel.Name = "m_ctrlWaveformDurationLabel";
            this.m_ctrlWaveformDurationLabel.Size = new System.Drawing.Size(105, 13);
            this.m_ctrlWaveformDurationLabel.TabIndex = 26;
            this.m_ctrlWaveformDurationLabel.Text = "Waveform Duration :";
            // 
            // m_ctrlControlEventLabel
            // 
            this.m_ctrlControlEventLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlControlEventLabel.Location = new System.Drawing.Point(21, 345);
            this.m_ctrlControlEventLabel.Name = "m_ctrlControlEventLabel";
            this.m_ctrlControlEventLabel.Size = new System.Drawing.Size(78, 14);
            this.m_ctrlControlEventLabel.TabIndex = 28;
            this.m_ctrlControlEventLabel.Text = "Control Event:";
            this.m_ctrlControlEventLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlControlEvent
            // 
            this.m_ctrlControlEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlControlEvent.Location = new System.Drawing.Point(100, 345);
            this.m_ctrlControlEvent.Name = "m_ctrlControlEvent";
            this.m_ctrlControlEvent.Size = new System.Drawing.Size(595, 14);
            this.m_ctrlControlEvent.TabIndex = 29;
            this.m_ctrlControlEvent.Text = "none";
            this.m_ctrlControlEvent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlNormalizeAudio
            // 
            this.m_ctrlNormalizeAudio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlNormalizeAudio.Location = new System.Drawing.Point(22, 475);
            this.m_ctrlNormalizeAudio.Name = "m_ctrlNormalizeAudio";
            this.m_ctrlNormalizeAudio.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ctrlNormalizeAudio.Size = new System.Drawing.Size(124, 17);
            this.m_ctrlNormalizeAudio.TabIndex = 33;
            this.m_ctrlNormalizeAudio.Text = "Normalize Audio";
            this.m_ctrlNormalizeAudio.UseVisualStyleBackColor = true;
            this.m_ctrlNormalizeAudio.Click += new System.EventHandler(this.OnClickNormalizeAudio);
            // 
            // m_ctrlPositionsGroup
            // 
            this.m_ctrlPositionsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStopPosition);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStartPosition);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlCurrentPosition);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStopPositionBar);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStopPositionLabel);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStartPositionBar);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlStartPositionLabel);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlCurrentPositionLabel);
            this.m_ctrlPositionsGroup.Controls.Add(this.m_ctrlCurrentPositionBar);
            this.m_ctrlPositionsGroup.Location = new System.Drawing.Point(12, 88);
            this.m_ctrlPositionsGroup.Name = "m_ctrlPositionsGroup";
            this.m_ctrlPositionsGroup.Size = new System.Drawing.Size(683, 100);
            this.m_ctrlPositionsGroup.TabIndex = 35;
            this.m_ctrlPositionsGroup.TabStop = false;
            this.m_ctrlPositionsGroup.Text = "Positions";            
            // 
            // m_ctrlStopPosition
            // 
            this.m_ctrlStopPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStopPosition.Location = new System.Drawing.Point(606, 73);
            this.m_ctrlStopPosition.Name = "m_ctrlStopPosition";
            this.m_ctrlStopPosition.Size = new System.Drawing.Size(71, 14);
            this.m_ctrlStopPosition.TabIndex = 32;
            this.m_ctrlStopPosition.Text = "0.00";
            this.m_ctrlStopPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_ctrlStartPosition
            // 
            this.m_ctrlStartPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStartPosition.Location = new System.Drawing.Point(606, 48);
            this.m_ctrlStartPosition.Name = "m_ctrlStartPosition";
            this.m_ctrlStartPosition.Size = new System.Drawing.Size(71, 14);
            this.m_ctrlStartPosition.TabIndex = 31;
            this.m_ctrlStartPosition.Text = "0.00";
            this.m_ctrlStartPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_ctrlCurrentPosition
            // 
            this.m_ctrlCurrentPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlCurrentPosition.Location = new System.Drawing.Point(606, 22);
            this.m_ctrlCurrentPosition.Name = "m_ctrlCurrentPosition";
            this.m_ctrlCurrentPosition.Size = new System.Drawing.Size(71, 14);
            this.m_ctrlCurrentPosition.TabIndex = 30;
            this.m_ctrlCurrentPosition.Text = "0.00";
            this.m_ctrlCurrentPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_ctrlStopPositionBar
            // 
            this.m_ctrlStopPositionBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStopPositionBar.AutoSize = false;
            this.m_ctrlStopPositionBar.Location = new System.Drawing.Point(105, 73);
            this.m_ctrlStopPositionBar.Name = "m_ctrlStopPositionBar";
            this.m_ctrlStopPositionBar.Size = new System.Drawing.Size(506, 13);
            this.m_ctrlStopPositionBar.TabIndex = 2;
            this.m_ctrlStopPositionBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.m_ctrlStopPositionBar.ValueChanged += new System.EventHandler(this.OnPositionBarValueChanged);
            // 
            // m_ctrlStopPositionLabel
            // 
            this.m_ctrlStopPositionLabel.Location = new System.Drawing.Point(8, 73);
            this.m_ctrlStopPositionLabel.Name = "m_ctrlStopPositionLabel";
            this.m_ctrlStopPositionLabel.Size = new System.Drawing.Size(100, 13);
            this.m_ctrlStopPositionLabel.TabIndex = 29;
            this.m_ctrlStopPositionLabel.Text = "Stop Position";
            this.m_ctrlStopPositionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlStartPositionBar
            // 
            this.m_ctrlStartPositionBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStartPositionBar.AutoSize = false;
            this.m_ctrlStartPositionBar.Location = new System.Drawing.Point(105, 48);
            this.m_ctrlStartPositionBar.Name = "m_ctrlStartPositionBar";
            this.m_ctrlStartPositionBar.Size = new System.Drawing.Size(506, 13);
            this.m_ctrlStartPositionBar.TabIndex = 1;
            this.m_ctrlStartPositionBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.m_ctrlStartPositionBar.ValueChanged += new System.EventHandler(this.OnPositionBarValueChanged);
            // 
            // m_ctrlStartPositionLabel
            // 
            this.m_ctrlStartPositionLabel.Location = new System.Drawing.Point(8, 48);
            this.m_ctrlStartPositionLabel.Name = "m_ctrlStartPositionLabel";
            this.m_ctrlStartPositionLabel.Size = new System.Drawing.Size(100, 13);
            this.m_ctrlStartPositionLabel.TabIndex = 28;
            this.m_ctrlStartPositionLabel.Text = "Start Position";
            this.m_ctrlStartPositionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCurrentPositionLabel
            // 
            this.m_ctrlCurrentPositionLabel.Location = new System.Drawing.Point(9, 22);
            this.m_ctrlCurrentPositionLabel.Name = "m_ctrlCurrentPositionLabel";
            this.m_ctrlCurrentPositionLabel.Size = new System.Drawing.Size(100, 14);
            this.m_ctrlCurrentPositionLabel.TabIndex = 27;
            this.m_ctrlCurrentPositionLabel.Text = "Current Position";
            this.m_ctrlCurrentPositionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCurrentPositionBar
            // 
            this.m_ctrlCurrentPositionBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlCurrentPositionBar.AutoSize = false;
            this.m_ctrlCurrentPositionBar.Location = new System.Drawing.Point(105, 22);
            this.m_ctrlCurrentPositionBar.Name = "m_ctrlCurrentPositionBar";
            this.m_ctrlCurrentPositionBar.Size = new System.Drawing.Size(506, 14);            
            this.m_ctrlCurrentPositionBar.TabIndex = 0;
            this.m_ctrlCurrentPositionBar.TickStyle = System.Windows.Forms.TickStyle.None;            
            this.m_ctrlCurrentPositionBar.ValueChanged += new System.EventHandler(this.OnPositionBarValueChanged);
            // 
            // m_ctrlMarkersGroup
            // 
            this.m_ctrlMarkersGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerThickness);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerThickness);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerThickness);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersLineThicknessLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerAlignTop);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerAlignTop);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerAlignTop);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersAlignTopLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerReadOnly);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerReadOnly);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerReadOnly);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersReadOnlyLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerStyle);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerColor);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerSize);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerShape);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopMarkerVisible);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerStyle);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerColor);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerSize);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerShape);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerVisible);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStopPositionMarkerLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerStyle);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerColor);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerSize);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlStartMarkerLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerShape);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentPositionMarkerLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersColorLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersLineStyleLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersShapeLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlCurrentMarkerVisible);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersVisibleLabel);
            this.m_ctrlMarkersGroup.Controls.Add(this.m_ctrlMarkersSizeLabel);
            this.m_ctrlMarkersGroup.Location = new System.Drawing.Point(12, 191);
            this.m_ctrlMarkersGroup.Name = "m_ctrlMarkersGroup";
            this.m_ctrlMarkersGroup.Size = new System.Drawing.Size(683, 142);
            this.m_ctrlMarkersGroup.TabIndex = 36;
            this.m_ctrlMarkersGroup.TabStop = false;
            this.m_ctrlMarkersGroup.Text = "Markers";
            // 
            // m_ctrlStopMarkerAlignTop
            // 
            this.m_ctrlStopMarkerAlignTop.AutoSize = true;
            this.m_ctrlStopMarkerAlignTop.Location = new System.Drawing.Point(224, 113);
            this.m_ctrlStopMarkerAlignTop.Name = "m_ctrlStopMarkerAlignTop";
            this.m_ctrlStopMarkerAlignTop.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStopMarkerAlignTop.TabIndex = 33;
            this.m_ctrlStopMarkerAlignTop.UseVisualStyleBackColor = true;
            // 
            // m_ctrlStartMarkerAlignTop
            // 
            this.m_ctrlStartMarkerAlignTop.AutoSize = true;
            this.m_ctrlStartMarkerAlignTop.Location = new System.Drawing.Point(224, 81);
            this.m_ctrlStartMarkerAlignTop.Name = "m_ctrlStartMarkerAlignTop";
            this.m_ctrlStartMarkerAlignTop.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStartMarkerAlignTop.TabIndex = 32;
            this.m_ctrlStartMarkerAlignTop.UseVisualStyleBackColor = true;
            // 
            // m_ctrlCurrentMarkerAlignTop
            // 
            this.m_ctrlCurrentMarkerAlignTop.AutoSize = true;
            this.m_ctrlCurrentMarkerAlignTop.Location = new System.Drawing.Point(224, 50);
            this.m_ctrlCurrentMarkerAlignTop.Name = "m_ctrlCurrentMarkerAlignTop";
            this.m_ctrlCurrentMarkerAlignTop.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlCurrentMarkerAlignTop.TabIndex = 31;
            this.m_ctrlCurrentMarkerAlignTop.UseVisualStyleBackColor = true;
            // 
            // m_ctrlMarkersAlignTopLabel
            // 
            this.m_ctrlMarkersAlignTopLabel.Location = new System.Drawing.Point(208, 23);
            this.m_ctrlMarkersAlignTopLabel.Name = "m_ctrlMarkersAlignTopLabel";
            this.m_ctrlMarkersAlignTopLabel.Size = new System.Drawing.Size(58, 13);
            this.m_ctrlMarkersAlignTopLabel.TabIndex = 34;
            this.m_ctrlMarkersAlignTopLabel.Text = "Align Top";
            this.m_ctrlMarkersAlignTopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlStopMarkerReadOnly
            // 
            this.m_ctrlStopMarkerReadOnly.AutoSize = true;
            this.m_ctrlStopMarkerReadOnly.Location = new System.Drawing.Point(167, 112);
            this.m_ctrlStopMarkerReadOnly.Name = "m_ctrlStopMarkerReadOnly";
            this.m_ctrlStopMarkerReadOnly.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStopMarkerReadOnly.TabIndex = 29;
            this.m_ctrlStopMarkerReadOnly.UseVisualStyleBackColor = true;
            // 
            // m_ctrlStartMarkerReadOnly
            // 
            this.m_ctrlStartMarkerReadOnly.AutoSize = true;
            this.m_ctrlStartMarkerReadOnly.Location = new System.Drawing.Point(167, 80);
            this.m_ctrlStartMarkerReadOnly.Name = "m_ctrlStartMarkerReadOnly";
            this.m_ctrlStartMarkerReadOnly.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStartMarkerReadOnly.TabIndex = 28;
            this.m_ctrlStartMarkerReadOnly.UseVisualStyleBackColor = true;
            // 
            // m_ctrlCurrentMarkerReadOnly
            // 
            this.m_ctrlCurrentMarkerReadOnly.AutoSize = true;
            this.m_ctrlCurrentMarkerReadOnly.Location = new System.Drawing.Point(167, 49);
            this.m_ctrlCurrentMarkerReadOnly.Name = "m_ctrlCurrentMarkerReadOnly";
            this.m_ctrlCurrentMarkerReadOnly.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlCurrentMarkerReadOnly.TabIndex = 27;
            this.m_ctrlCurrentMarkerReadOnly.UseVisualStyleBackColor = true;
            // 
            // m_ctrlMarkersReadOnlyLabel
            // 
            this.m_ctrlMarkersReadOnlyLabel.Location = new System.Drawing.Point(151, 23);
            this.m_ctrlMarkersReadOnlyLabel.Name = "m_ctrlMarkersReadOnlyLabel";
            this.m_ctrlMarkersReadOnlyLabel.Size = new System.Drawing.Size(58, 13);
            this.m_ctrlMarkersReadOnlyLabel.TabIndex = 30;
            this.m_ctrlMarkersReadOnlyLabel.Text = "Read Only";
            this.m_ctrlMarkersReadOnlyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlStopMarkerStyle
            // 
            this.m_ctrlStopMarkerStyle.FormattingEnabled = true;
            this.m_ctrlStopMarkerStyle.Location = new System.Drawing.Point(402, 109);
            this.m_ctrlStopMarkerStyle.Name = "m_ctrlStopMarkerStyle";
            this.m_ctrlStopMarkerStyle.Size = new System.Drawing.Size(80, 21);
            this.m_ctrlStopMarkerStyle.TabIndex = 13;
            // 
            // m_ctrlStopMarkerColor
            // 
            this.m_ctrlStopMarkerColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStopMarkerColor.Location = new System.Drawing.Point(549, 108);
            this.m_ctrlStopMarkerColor.Name = "m_ctrlStopMarkerColor";
            this.m_ctrlStopMarkerColor.Size = new System.Drawing.Size(121, 21);
            this.m_ctrlStopMarkerColor.TabIndex = 14;
            this.m_ctrlStopMarkerColor.Text = "Control";
            // 
            // m_ctrlStopMarkerSize
            // 
            this.m_ctrlStopMarkerSize.Location = new System.Drawing.Point(357, 109);
            this.m_ctrlStopMarkerSize.Name = "m_ctrlStopMarkerSize";
            this.m_ctrlStopMarkerSize.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlStopMarkerSize.TabIndex = 12;
            // 
            // m_ctrlStopMarkerShape
            // 
            this.m_ctrlStopMarkerShape.FormattingEnabled = true;
            this.m_ctrlStopMarkerShape.Location = new System.Drawing.Point(269, 108);
            this.m_ctrlStopMarkerShape.Name = "m_ctrlStopMarkerShape";
            this.m_ctrlStopMarkerShape.Size = new System.Drawing.Size(76, 21);
            this.m_ctrlStopMarkerShape.TabIndex = 11;
            // 
            // m_ctrlStopMarkerVisible
            // 
            this.m_ctrlStopMarkerVisible.AutoSize = true;
            this.m_ctrlStopMarkerVisible.Location = new System.Drawing.Point(119, 112);
            this.m_ctrlStopMarkerVisible.Name = "m_ctrlStopMarkerVisible";
            this.m_ctrlStopMarkerVisible.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStopMarkerVisible.TabIndex = 10;
            this.m_ctrlStopMarkerVisible.UseVisualStyleBackColor = true;
            // 
            // m_ctrlStartMarkerStyle
            // 
            this.m_ctrlStartMarkerStyle.FormattingEnabled = true;
            this.m_ctrlStartMarkerStyle.Location = new System.Drawing.Point(402, 77);
            this.m_ctrlStartMarkerStyle.Name = "m_ctrlStartMarkerStyle";
            this.m_ctrlStartMarkerStyle.Size = new System.Drawing.Size(80, 21);
            this.m_ctrlStartMarkerStyle.TabIndex = 8;
            // 
            // m_ctrlStartMarkerColor
            // 
            this.m_ctrlStartMarkerColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStartMarkerColor.Location = new System.Drawing.Point(549, 76);
            this.m_ctrlStartMarkerColor.Name = "m_ctrlStartMarkerColor";
            this.m_ctrlStartMarkerColor.Size = new System.Drawing.Size(121, 21);
            this.m_ctrlStartMarkerColor.TabIndex = 9;
            this.m_ctrlStartMarkerColor.Text = "Control";
            // 
            // m_ctrlStartMarkerSize
            // 
            this.m_ctrlStartMarkerSize.Location = new System.Drawing.Point(357, 77);
            this.m_ctrlStartMarkerSize.Name = "m_ctrlStartMarkerSize";
            this.m_ctrlStartMarkerSize.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlStartMarkerSize.TabIndex = 7;
            // 
            // m_ctrlStartMarkerShape
            // 
            this.m_ctrlStartMarkerShape.FormattingEnabled = true;
            this.m_ctrlStartMarkerShape.Location = new System.Drawing.Point(269, 76);
            this.m_ctrlStartMarkerShape.Name = "m_ctrlStartMarkerShape";
            this.m_ctrlStartMarkerShape.Size = new System.Drawing.Size(76, 21);
            this.m_ctrlStartMarkerShape.TabIndex = 6;
            // 
            // m_ctrlStartMarkerVisible
            // 
            this.m_ctrlStartMarkerVisible.AutoSize = true;
            this.m_ctrlStartMarkerVisible.Location = new System.Drawing.Point(119, 80);
            this.m_ctrlStartMarkerVisible.Name = "m_ctrlStartMarkerVisible";
            this.m_ctrlStartMarkerVisible.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlStartMarkerVisible.TabIndex = 5;
            this.m_ctrlStartMarkerVisible.UseVisualStyleBackColor = true;
            // 
            // m_ctrlStopPositionMarkerLabel
            // 
            this.m_ctrlStopPositionMarkerLabel.Location = new System.Drawing.Point(9, 110);
            this.m_ctrlStopPositionMarkerLabel.Name = "m_ctrlStopPositionMarkerLabel";
            this.m_ctrlStopPositionMarkerLabel.Size = new System.Drawing.Size(100, 13);
            this.m_ctrlStopPositionMarkerLabel.TabIndex = 26;
            this.m_ctrlStopPositionMarkerLabel.Text = "Stop Position";
            this.m_ctrlStopPositionMarkerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCurrentMarkerStyle
            // 
            this.m_ctrlCurrentMarkerStyle.FormattingEnabled = true;
            this.m_ctrlCurrentMarkerStyle.Location = new System.Drawing.Point(402, 46);
            this.m_ctrlCurrentMarkerStyle.Name = "m_ctrlCurrentMarkerStyle";
            this.m_ctrlCurrentMarkerStyle.Size = new System.Drawing.Size(80, 21);
            this.m_ctrlCurrentMarkerStyle.TabIndex = 3;
            // 
            // m_ctrlCurrentMarkerColor
            // 
            this.m_ctrlCurrentMarkerColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlCurrentMarkerColor.Location = new System.Drawing.Point(549, 45);
            this.m_ctrlCurrentMarkerColor.Name = "m_ctrlCurrentMarkerColor";
            this.m_ctrlCurrentMarkerColor.Size = new System.Drawing.Size(121, 21);
            this.m_ctrlCurrentMarkerColor.TabIndex = 4;
            this.m_ctrlCurrentMarkerColor.Text = "Control";
            // 
            // m_ctrlCurrentMarkerSize
            // 
            this.m_ctrlCurrentMarkerSize.Location = new System.Drawing.Point(357, 46);
            this.m_ctrlCurrentMarkerSize.Name = "m_ctrlCurrentMarkerSize";
            this.m_ctrlCurrentMarkerSize.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlCurrentMarkerSize.TabIndex = 2;
            // 
            // m_ctrlStartMarkerLabel
            // 
            this.m_ctrlStartMarkerLabel.Location = new System.Drawing.Point(9, 79);
            this.m_ctrlStartMarkerLabel.Name = "m_ctrlStartMarkerLabel";
            this.m_ctrlStartMarkerLabel.Size = new System.Drawing.Size(100, 13);
            this.m_ctrlStartMarkerLabel.TabIndex = 25;
            this.m_ctrlStartMarkerLabel.Text = "Start Position";
            this.m_ctrlStartMarkerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCurrentMarkerShape
            // 
            this.m_ctrlCurrentMarkerShape.FormattingEnabled = true;
            this.m_ctrlCurrentMarkerShape.Location = new System.Drawing.Point(269, 45);
            this.m_ctrlCurrentMarkerShape.Name = "m_ctrlCurrentMarkerShape";
            this.m_ctrlCurrentMarkerShape.Size = new System.Drawing.Size(76, 21);
            this.m_ctrlCurrentMarkerShape.TabIndex = 1;
            // 
            // m_ctrlCurrentPositionMarkerLabel
            // 
            this.m_ctrlCurrentPositionMarkerLabel.Location = new System.Drawing.Point(9, 48);
            this.m_ctrlCurrentPositionMarkerLabel.Name = "m_ctrlCurrentPositionMarkerLabel";
            this.m_ctrlCurrentPositionMarkerLabel.Size = new System.Drawing.Size(100, 14);
            this.m_ctrlCurrentPositionMarkerLabel.TabIndex = 24;
            this.m_ctrlCurrentPositionMarkerLabel.Text = "Current Position";
            this.m_ctrlCurrentPositionMarkerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlMarkersColorLabel
            // 
            this.m_ctrlMarkersColorLabel.Location = new System.Drawing.Point(551, 23);
            this.m_ctrlMarkersColorLabel.Name = "m_ctrlMarkersColorLabel";
            this.m_ctrlMarkersColorLabel.Size = new System.Drawing.Size(115, 13);
            this.m_ctrlMarkersColorLabel.TabIndex = 23;
            this.m_ctrlMarkersColorLabel.Text = "Color";
            this.m_ctrlMarkersColorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlMarkersLineStyleLabel
            // 
            this.m_ctrlMarkersLineStyleLabel.Location = new System.Drawing.Point(401, 23);
            this.m_ctrlMarkersLineStyleLabel.Name = "m_ctrlMarkersLineStyleLabel";
            this.m_ctrlMarkersLineStyleLabel.Size = new System.Drawing.Size(80, 13);
            this.m_ctrlMarkersLineStyleLabel.TabIndex = 22;
            this.m_ctrlMarkersLineStyleLabel.Text = "Line Style";
            this.m_ctrlMarkersLineStyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlMarkersShapeLabel
            // 
            this.m_ctrlMarkersShapeLabel.Location = new System.Drawing.Point(269, 23);
            this.m_ctrlMarkersShapeLabel.Name = "m_ctrlMarkersShapeLabel";
            this.m_ctrlMarkersShapeLabel.Size = new System.Drawing.Size(76, 13);
            this.m_ctrlMarkersShapeLabel.TabIndex = 21;
            this.m_ctrlMarkersShapeLabel.Text = "Shape";
            this.m_ctrlMarkersShapeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlCurrentMarkerVisible
            // 
            this.m_ctrlCurrentMarkerVisible.AutoSize = true;
            this.m_ctrlCurrentMarkerVisible.Location = new System.Drawing.Point(119, 49);
            this.m_ctrlCurrentMarkerVisible.Name = "m_ctrlCurrentMarkerVisible";
            this.m_ctrlCurrentMarkerVisible.Size = new System.Drawing.Size(15, 14);
            this.m_ctrlCurrentMarkerVisible.TabIndex = 0;
            this.m_ctrlCurrentMarkerVisible.UseVisualStyleBackColor = true;
            // 
            // m_ctrlMarkersVisibleLabel
            // 
            this.m_ctrlMarkersVisibleLabel.Location = new System.Drawing.Point(103, 23);
            this.m_ctrlMarkersVisibleLabel.Name = "m_ctrlMarkersVisibleLabel";
            this.m_ctrlMarkersVisibleLabel.Size = new System.Drawing.Size(48, 13);
            this.m_ctrlMarkersVisibleLabel.TabIndex = 20;
            this.m_ctrlMarkersVisibleLabel.Text = "Visible";
            this.m_ctrlMarkersVisibleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlMarkersSizeLabel
            // 
            this.m_ctrlMarkersSizeLabel.Location = new System.Drawing.Point(357, 23);
            this.m_ctrlMarkersSizeLabel.Name = "m_ctrlMarkersSizeLabel";
            this.m_ctrlMarkersSizeLabel.Size = new System.Drawing.Size(33, 13);
            this.m_ctrlMarkersSizeLabel.TabIndex = 19;
            this.m_ctrlMarkersSizeLabel.Text = "Size";
            this.m_ctrlMarkersSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_ctrlAudioChannels
            // 
            this.m_ctrlAudioChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAudioChannels.Location = new System.Drawing.Point(572, 399);
            this.m_ctrlAudioChannels.Name = "m_ctrlAudioChannels";
            this.m_ctrlAudioChannels.Size = new System.Drawing.Size(123, 13);
            this.m_ctrlAudioChannels.TabIndex = 40;
            // 
            // m_ctrlAudioChannelsLabel
            // 
            this.m_ctrlAudioChannelsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAudioChannelsLabel.AutoSize = true;
            this.m_ctrlAudioChannelsLabel.Location = new System.Drawing.Point(445, 399);
            this.m_ctrlAudioChannelsLabel.Name = "m_ctrlAudioChannelsLabel";
            this.m_ctrlAudioChannelsLabel.Size = new System.Drawing.Size(87, 13);
            this.m_ctrlAudioChannelsLabel.TabIndex = 39;
            this.m_ctrlAudioChannelsLabel.Text = "Audio Channels :";
            // 
            // m_ctrlAudioFormat
            // 
            this.m_ctrlAudioFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAudioFormat.Location = new System.Drawing.Point(572, 376);
            this.m_ctrlAudioFormat.Name = "m_ctrlAudioFormat";
            this.m_ctrlAudioFormat.Size = new System.Drawing.Size(123, 13);
            this.m_ctrlAudioFormat.TabIndex = 38;
            // 
            // m_ctrlAudioFormatLabel
            // 
            this.m_ctrlAudioFormatLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAudioFormatLabel.AutoSize = true;
            this.m_ctrlAudioFormatLabel.Location = new System.Drawing.Point(445, 376);
            this.m_ctrlAudioFormatLabel.Name = "m_ctrlAudioFormatLabel";
            this.m_ctrlAudioFormatLabel.Size = new System.Drawing.Size(75, 13);
            this.m_ctrlAudioFormatLabel.TabIndex = 37;
            this.m_ctrlAudioFormatLabel.Text = "Audio Format :";
            // 
            // m_ctrlSamplesPerSecond
            // 
            this.m_ctrlSamplesPerSecond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlSamplesPerSecond.Location = new System.Drawing.Point(572, 445);
            this.m_ctrlSamplesPerSecond.Name = "m_ctrlSamplesPerSecond";
            this.m_ctrlSamplesPerSecond.Size = new System.Drawing.Size(123, 13);
            this.m_ctrlSamplesPerSecond.TabIndex = 44;
            // 
            // m_ctrlSamplesPerSecondLabel
            // 
            this.m_ctrlSamplesPerSecondLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlSamplesPerSecondLabel.AutoSize = true;
            this.m_ctrlSamplesPerSecondLabel.Location = new System.Drawing.Point(445, 445);
            this.m_ctrlSamplesPerSecondLabel.Name = "m_ctrlSamplesPerSecondLabel";
            this.m_ctrlSamplesPerSecondLabel.Size = new System.Drawing.Size(112, 13);
            this.m_ctrlSamplesPerSecondLabel.TabIndex = 43;
            this.m_ctrlSamplesPerSecondLabel.Text = "Samples Per Second :";
            // 
            // m_ctrlBitsPerSample
            // 
            this.m_ctrlBitsPerSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlBitsPerSample.Location = new System.Drawing.Point(572, 422);
            this.m_ctrlBitsPerSample.Name = "m_ctrlBitsPerSample";
            this.m_ctrlBitsPerSample.Size = new System.Drawing.Size(123, 13);
            this.m_ctrlBitsPerSample.TabIndex = 42;
            // 
            // m_ctrlBitsPerSampleLabel
            // 
            this.m_ctrlBitsPerSampleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlBitsPerSampleLabel.AutoSize = true;
            this.m_ctrlBitsPerSampleLabel.Location = new System.Drawing.Point(445, 422);
            this.m_ctrlBitsPerSampleLabel.Name = "m_ctrlBitsPerSampleLabel";
            this.m_ctrlBitsPerSampleLabel.Size = new System.Drawing.Size(87, 13);
            this.m_ctrlBitsPerSampleLabel.TabIndex = 41;
            this.m_ctrlBitsPerSampleLabel.Text = "Bits Per Sample :";
            // 
            // m_ctrlAvgBytesPerSecond
            // 
            this.m_ctrlAvgBytesPerSecond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAvgBytesPerSecond.Location = new System.Drawing.Point(572, 468);
            this.m_ctrlAvgBytesPerSecond.Name = "m_ctrlAvgBytesPerSecond";
            this.m_ctrlAvgBytesPerSecond.Size = new System.Drawing.Size(123, 13);
            this.m_ctrlAvgBytesPerSecond.TabIndex = 46;
            // 
            // m_ctrlAvgBytesPerSecondLabel
            // 
            this.m_ctrlAvgBytesPerSecondLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAvgBytesPerSecondLabel.AutoSize = true;
            this.m_ctrlAvgBytesPerSecondLabel.Location = new System.Drawing.Point(445, 468);
            this.m_ctrlAvgBytesPerSecondLabel.Name = "m_ctrlAvgBytesPerSecondLabel";
            this.m_ctrlAvgBytesPerSecondLabel.Size = new System.Drawing.Size(120, 13);
            this.m_ctrlAvgBytesPerSecondLabel.TabIndex = 45;
            this.m_ctrlAvgBytesPerSecondLabel.Text = "Avg Bytes Per Second :";
            // 
            // m_ctrlShowWaveform
            // 
            this.m_ctrlShowWaveform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlShowWaveform.Location = new System.Drawing.Point(22, 429);
            this.m_ctrlShowWaveform.Name = "m_ctrlShowWaveform";
            this.m_ctrlShowWaveform.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ctrlShowWaveform.Size = new System.Drawing.Size(108, 17);
            this.m_ctrlShowWaveform.TabIndex = 47;
            this.m_ctrlShowWaveform.Text = "Show Waveform";
            this.m_ctrlShowWaveform.UseVisualStyleBackColor = true;
            this.m_ctrlShowWaveform.Click += new System.EventHandler(this.OnClickShowWaveform);
            // 
            // m_ctrlTopAlignTimeLine
            // 
            this.m_ctrlTopAlignTimeLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ctrlTopAlignTimeLine.Location = new System.Drawing.Point(139, 429);
            this.m_ctrlTopAlignTimeLine.Name = "m_ctrlTopAlignTimeLine";
            this.m_ctrlTopAlignTimeLine.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ctrlTopAlignTimeLine.Size = new System.Drawing.Size(124, 17);
            this.m_ctrlTopAlignTimeLine.TabIndex = 48;
            this.m_ctrlTopAlignTimeLine.Text = "Top Align Time Line";
            this.m_ctrlTopAlignTimeLine.UseVisualStyleBackColor = true;
            this.m_ctrlTopAlignTimeLine.Click += new System.EventHandler(this.OnClickTopAlignTimeLine);
            // 
            // m_ctrlWaveformViewer
            // 
            this.m_ctrlWaveformViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlWaveformViewer.AppSettings = null;
            this.m_ctrlWaveformViewer.BackColor = System.Drawing.Color.Black;
            this.m_ctrlWaveformViewer.CurrentMarkerAlignTop = false;
            this.m_ctrlWaveformViewer.CurrentMarkerColor = System.Drawing.Color.Yellow;
            this.m_ctrlWaveformViewer.CurrentMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.m_ctrlWaveformViewer.CurrentMarkerLineThickness = 0;
            this.m_ctrlWaveformViewer.CurrentMarkerPosition = -1D;
            this.m_ctrlWaveformViewer.CurrentMarkerReadOnly = false;
            this.m_ctrlWaveformViewer.CurrentMarkerShape = RENLAREL.OblaRo.Controls.EOCWaveformMarkerShapes.Line;
            this.m_ctrlWaveformViewer.CurrentMarkerSize = 1F;
            this.m_ctrlWaveformViewer.CurrentMarkerVisible = true;
            this.m_ctrlWaveformViewer.Location = new System.Drawing.Point(11, 14);
            this.m_ctrlWaveformViewer.Name = "m_ctrlWaveformViewer";
            this.m_ctrlWaveformViewer.NormalizeAudio = false;
            this.m_ctrlWaveformViewer.AppViewId = 0;
            this.m_ctrlWaveformViewer.Size = new System.Drawing.Size(684, 68);
            this.m_ctrlWaveformViewer.StartMarkerAlignTop = false;
            this.m_ctrlWaveformViewer.StartMarkerColor = System.Drawing.Color.Magenta;
            this.m_ctrlWaveformViewer.StartMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_ctrlWaveformViewer.StartMarkerLineThickness = 0;
            this.m_ctrlWaveformViewer.StartMarkerPosition = -1D;
            this.m_ctrlWaveformViewer.StartMarkerReadOnly = false;
            this.m_ctrlWaveformViewer.StartMarkerShape = RENLAREL.OblaRo.Controls.EOCWaveformMarkerShapes.Line;
            this.m_ctrlWaveformViewer.StartMarkerSize = 1F;
            this.m_ctrlWaveformViewer.StartMarkerVisible = false;
            this.m_ctrlWaveformViewer.StopMarkerAlignTop = false;
            this.m_ctrlWaveformViewer.StopMarkerColor = System.Drawing.Color.Red;
            this.m_ctrlWaveformViewer.StopMarkerLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_ctrlWaveformViewer.StopMarkerLineThickness = 0;
            this.m_ctrlWaveformViewer.StopMarkerPosition = -1D;
            this.m_ctrlWaveformViewer.StopMarkerReadOnly = false;
            this.m_ctrlWaveformViewer.StopMarkerShape = RENLAREL.OblaRo.Controls.EOCWaveformMarkerShapes.Line;
            this.m_ctrlWaveformViewer.StopMarkerSize = 1F;
            this.m_ctrlWaveformViewer.StopMarkerVisible = false;
            this.m_ctrlWaveformViewer.TabIndex = 34;
            this.m_ctrlWaveformViewer.TimeLineColor = System.Drawing.Color.White;
            this.m_ctrlWaveformViewer.TimeLineTop = true;
            this.m_ctrlWaveformViewer.TimeLineVisible = true;
            this.m_ctrlWaveformViewer.WaveformColor = System.Drawing.Color.Blue;
            this.m_ctrlWaveformViewer.WaveformVisible = true;
            this.m_ctrlWaveformViewer.OCWaveformCtrlEvent += new RENLAREL.OblaRo.Controls.OCWaveformCtrlHandler(OnWaveformCtrlEvent);
            // 
            // m_ctrlStopMarkerThickness
            // 
            this.m_ctrlStopMarkerThickness.Location = new System.Drawing.Point(497, 109);
            this.m_ctrlStopMarkerThickness.Name = "m_ctrlStopMarkerThickness";
            this.m_ctrlStopMarkerThickness.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlStopMarkerThickness.TabIndex = 37;
            // 
            // m_ctrlStartMarkerThickness
            // 
            this.m_ctrlStartMarkerThickness.Location = new System.Drawing.Point(497, 77);
            this.m_ctrlStartMarkerThickness.Name = "m_ctrlStartMarkerThickness";
            this.m_ctrlStartMarkerThickness.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlStartMarkerThickness.TabIndex = 36;
            // 
            // m_ctrlCurrentMarkerThickness
            // 
            this.m_ctrlCurrentMarkerThickness.Location = new System.Drawing.Point(497, 46);
            this.m_ctrlCurrentMarkerThickness.Name = "m_ctrlCurrentMarkerThickness";
            this.m_ctrlCurrentMarkerThickness.Size = new System.Drawing.Size(33, 20);
            this.m_ctrlCurrentMarkerThickness.TabIndex = 35;
            // 
            // m_ctrlMarkersLineThicknessLabel
            // 
            this.m_ctrlMarkersLineThicknessLabel.Location = new System.Drawing.Point(483, 23);
            this.m_ctrlMarkersLineThicknessLabel.Name = "m_ctrlMarkersLineThicknessLabel";
            this.m_ctrlMarkersLineThicknessLabel.Size = new System.Drawing.Size(62, 13);
            this.m_ctrlMarkersLineThicknessLabel.TabIndex = 38;
            this.m_ctrlMarkersLineThicknessLabel.Text = "Thickness";
            this.m_ctrlMarkersLineThicknessLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CFWaveformViewer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(707, 578);
            this.Controls.Add(this.m_ctrlTopAlignTimeLine);
            this.Controls.Add(this.m_ctrlShowWaveform);
            this.Controls.Add(this.m_ctrlAvgBytesPerSecond);
            this.Controls.Add(this.m_ctrlAvgBytesPerSecondLabel);
            this.Controls.Add(this.m_ctrlSamplesPerSecond);
            this.Controls.Add(this.m_ctrlSamplesPerSecondLabel);
            this.Controls.Add(this.m_ctrlBitsPerSample);
            this.Controls.Add(this.m_ctrlBitsPerSampleLabel);
            this.Controls.Add(this.m_ctrlAudioChannels);
            this.Controls.Add(this.m_ctrlAudioChannelsLabel);
            this.Controls.Add(this.m_ctrlAudioFormat);
            this.Controls.Add(this.m_ctrlAudioFormatLabel);
            this.Controls.Add(this.m_ctrlPositionsGroup);
            this.Controls.Add(this.m_ctrlMarkersGroup);
            this.Controls.Add(this.m_ctrlWaveformViewer);
            this.Controls.Add(this.m_ctrlNormalizeAudio);
            this.Controls.Add(this.m_ctrlControlEvent);
            this.Controls.Add(this.m_ctrlControlEventLabel);
            this.Controls.Add(this.m_ctrlWaveformDuration);
            this.Controls.Add(this.m_ctrlWaveformDurationLabel);
            this.Controls.Add(this.m_ctrlUnload);
            this.Controls.Add(this.m_ctrlShowTimeLine);
            this.Controls.Add(this.m_ctrlAudioDuration);
            this.Controls.Add(this.m_ctrlAudioDurationLabel);
            this.Controls.Add(this.m_ctrlMaxTimeLabel);
            this.Controls.Add(this.m_ctrlMinTimeLabel);
            this.Controls.Add(this.m_ctrlSetRange);
            this.Controls.Add(this.m_ctrlMaxTime);
            this.Controls.Add(this.m_ctrlMinTime);
            this.Controls.Add(this.m_ctrlLoad);
            this.Controls.Add(this.m_ctrlFileSpec);
            this.Controls.Add(this.m_ctrlBrowse);
            this.Name = "CFWaveformViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Waveform Viewer";
            this.m_ctrlPositionsGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStopPositionBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStartPositionBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCurrentPositionBar)).EndInit();
            this.m_ctrlMarkersGroup.ResumeLayout(false);
            this.m_ctrlMarkersGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStopMarkerColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStartMarkerColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCurrentMarkerColor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens a file dialog seeded with the current path and, on OK, writes the chosen path back
        /// in lower case; any exception is shown as its full text.
        /// </summary>
        private void OnClickBrowse(object sender, EventArgs e)
        {
            // The dialog is created inside the try, so a failure while constructing it or showing
            // it lands in the same message box.
            OpenFileDialog        ctrlDlg = null;            

            try
            {
                ctrlDlg                 = new OpenFileDialog();
                // The dialog refuses a typed name whose folder does not exist, so the path written
                // back at least has an existing folder.
                ctrlDlg.CheckPathExists = true;
                // Seeding FileName with the box text opens the dialog on the current path; the
                // first time, that is the default from OnLoad.
                ctrlDlg.FileName        = this.m_ctrlFileSpec.Text;
                // DefaultExt is appended when the user types a name with no extension, while the
                // filter still lists every file.
                ctrlDlg.DefaultExt      = "mpg";
                // The filter has a single entry, so every file type can be picked, not only mpg.
                ctrlDlg.Filter          = "All Files (*.*)|*.*";
                // Only OK changes the box, and Cancel leaves the text as it was. The path is
                // lower-cased, so "C:\Media\Clip.MPG" is written as "c:\media\clip.mpg".
                if (DialogResult.OK == ctrlDlg.ShowDialog())
                    this.m_ctrlFileSpec.Text = ctrlDlg.FileName.ToLower();
            }
            catch (Exception e1)
            {
                // ToString on the exception includes its type, message and stack trace, not just
                // the message.
                MessageBox.Show(e1.ToString());
            }
        }

        /// <summary>
        /// Loads the file named in the path box, then seeds the range boxes. From becomes 0 and To
        /// becomes the audio duration capped at 300: a duration of 125.4 gives "125.4" and 900
        /// gives "300". A failed load, shown by IsLoaded being false after LoadAudio, clears both
        /// boxes, and an empty path only shows a message. SetCtrlsEnabled always runs last so the
        /// form matches the new state.
        /// </summary>
        private void OnClickLoad(object sender, EventArgs e)
        {
            // Only the length is tested, so text that is only spaces passes and is handed to
            // LoadAudio as it is.
            if (this.m_ctrlFileSpec.Text.Length > 0)
            {
                // Clears the previous event text before loading, so any event raised during the
                // load is the one left displayed.
                this.m_ctrlControlEvent.Text = "";
                // LoadAudio returns nothing that is checked here; success is read from IsLoaded on
                // the next step.
                this.m_ctrlWaveformViewer.LoadAudio(this.m_ctrlFileSpec.Text);
                if (this.m_ctrlWaveformViewer.IsLoaded)
                {
                    this.m_ctrlMinTime.Text = "0";
                    this.m_ctrlMaxTime.Text = this.m_ctrlWaveformViewer.AudioDuration <= 300.0 ? this.m_ctrlWaveformViewer.AudioDuration.ToString() : "300";
                }
                else
                {
                    // A failed load leaves both range boxes empty. SetCtrlsEnabled then disables
                    // them, because IsLoaded is false.
                    this.m_ctrlMinTime.Text = "";
                    this.m_ctrlMaxTime.Text = "";
                }
            }
            else
            {
                // No load is tried for an empty path, but the enabled state is still refreshed
                // below.
                MessageBox.Show("You need to supply the path to the audio file!");
            }
            this.SetCtrlsEnabled();
        }

        /// <summary>
        /// Unloads the audio and lets SetCtrlsEnabled disable and blank everything that depends on
        /// a loaded file; the range boxes and track bar values keep their contents.
        /// </summary>
        private void OnClickUnLoad(object sender, EventArgs e)
        {
            // Unload is only enabled while audio is loaded, so a click normally reaches this with
            // IsLoaded true.
            this.m_ctrlWaveformViewer.UnloadAudio();
            this.SetCtrlsEnabled();
        }

        /// <summary>
        /// Click fires after the check box has toggled, so Checked is already the new state to
        /// copy; the next three handlers rely on the same order.
        /// </summary>
        private void OnClickShowTimeLine(object sender, EventArgs e)
        {
            this.m_ctrlWaveformViewer.TimeLineVisible = this.m_ctrlShowTimeLine.Checked;
        }

        /// <summary>
        /// Sends the box's new Checked state to WaveformVisible, which shows or hides the waveform
        /// drawing.
        /// </summary>
        private void OnClickShowWaveform(object sender, EventArgs e)
        {
            this.m_ctrlWaveformViewer.WaveformVisible = this.m_ctrlShowWaveform.Checked;
        }

        /// <summary>
        /// Sends the box's new Checked state to TimeLineTop.
        /// </summary>
        private void OnClickTopAlignTimeLine(object sender, EventArgs e)
        {
            this.m_ctrlWaveformViewer.TimeLineTop = this.m_ctrlTopAlignTimeLine.Checked;
        }

        /// <summary>
        /// Only forwards the flag; what normalizing does to the drawing is decided by the control.
        /// </summary>
        private void OnClickNormalizeAudio(object sender, EventArgs e)
        {
            this.m_ctrlWaveformViewer.NormalizeAudio = this.m_ctrlNormalizeAudio.Checked;
        }


        /// <summary>
        /// Reads From and To, replaces empty boxes with 0 and the full duration, and, when both
        /// values are usable, applies the range and resets the bars and markers. For example, From
        /// "10" and To "20.6", if the control keeps them, give bars from 10 to 21 with current and
        /// start at 10 and stop at 21.
        /// </summary>
        private void OnClickSetRange(object sender, EventArgs e)
        {
            // -1 marks a value as not yet valid; the apply step below needs From >= 0 and To > 0.
            double dMinTime = -1.0;
            double dMaxTime = -1.0;

            // The loaded state is checked again at click time, even though the button is disabled
            // while nothing is loaded.
            if (this.m_ctrlWaveformViewer.IsLoaded)
            {
                // An empty From counts as valid and becomes 0, and that 0 is also written back
                // into the box.
                if (this.m_ctrlMinTime.Text.Length > 0)
                {
                    try
                    {
                        dMinTime = Convert.ToDouble(this.m_ctrlMinTime.Text);
                    }
                    catch
                    {
                        // Resetting to -1 keeps this value invalid, so after the message the apply
                        // step is skipped and nothing changes.
                        dMinTime = -1.0;
                        MessageBox.Show(this.m_ctrlMinTime.Text + " is not a valid minimum time");
                    }
                }
                else
                {
                    // Writing "0" back makes the box show the value that is about to be used.
                    this.m_ctrlMinTime.Text = "0";
                    dMinTime = 0.0;
                }
                if (this.m_ctrlMaxTime.Text.Length > 0)
                {
                    try
                    {
                        // Parsed the same way as From; a failure leaves -1 and stops the range
                        // from being applied.
                        dMaxTime = Convert.ToDouble(this.m_ctrlMaxTime.Text);
                    }
                    catch
                    {
                        dMaxTime = -1.0;
                        MessageBox.Show(this.m_ctrlMaxTime.Text + " is not a valid maximum time");
                    }
                }
                else
                {
                    // An empty To uses the whole AudioDuration, unlike the 300 cap that
                    // OnClickLoad applies. A 900 second file gives To "900" here.
                    dMaxTime = this.m_ctrlWaveformViewer.AudioDuration;
                    this.m_ctrlMaxTime.Text = dMaxTime.ToString();
                }
                // A To of 0 is refused here without any message, and a To below From is passed on
                // to SetRange as given.
                if (dMinTime >= 0.0 && dMaxTime > 0.0)
                {
                    // The bars are sized from the control's MinTime and MaxTime after SetRange,
                    // not from the typed values, so they follow whatever range the control kept.
                    this.m_ctrlWaveformViewer.SetRange(dMinTime, dMaxTime);
                    // The bar minimum truncates and the maximum rounds: MinTime 2.9 and MaxTime
                    // 12.7 give a bar range of 2 to 13.
                    this.m_ctrlCurrentPositionBar.SetRange((int)this.m_ctrlWaveformViewer.MinTime,
                                                           (int)(this.m_ctrlWaveformViewer.MaxTime + 0.5));
                    // Setting Value raises ValueChanged only when the value changes, so the marker
                    // position is also assigned directly to keep the control in step either way.
                    this.m_ctrlCurrentPositionBar.Value = (int)this.m_ctrlWaveformViewer.MinTime;
                    this.m_ctrlWaveformViewer.CurrentMarkerPosition = (double)this.m_ctrlCurrentPositionBar.Value;
                    // The start bar gets the same truncated-minimum and rounded-maximum range as
                    // the current bar.
                    this.m_ctrlStartPositionBar.SetRange((int)this.m_ctrlWaveformViewer.MinTime,
                                                           (int)(this.m_ctrlWaveformViewer.MaxTime + 0.5));
                    this.m_ctrlStartPositionBar.Value = (int)this.m_ctrlWaveformViewer.MinTime;
                    this.m_ctrlWaveformViewer.StartMarkerPosition = (double)this.m_ctrlStartPositionBar.Value;
                    this.m_ctrlStopPositionBar.SetRange((int)this.m_ctrlWaveformViewer.MinTime,
                                                           (int)(this.m_ctrlWaveformViewer.MaxTime + 0.5));
                    // The stop bar starts at its rounded maximum, so the start and current markers
                    // open at the low end of the range and the stop marker at the high end.
                    this.m_ctrlStopPositionBar.Value = (int)(this.m_ctrlWaveformViewer.MaxTime + 0.5);
                    this.m_ctrlWaveformViewer.StopMarkerPosition = (double)this.m_ctrlStopPositionBar.Value;
                    // Refreshes the position labels from the new bar values.
                    this.SetCtrlsEnabled();
                }
            }
            else
            {
                // Shown when the click arrives while IsLoaded is false; no box or bar is changed.
                MessageBox.Show("Waveform viewer is not loaded");
            }

        }

        /// <summary>
        /// Makes every input that needs loaded audio follow IsLoaded, then either fills the
        /// position, duration and format labels from the bars and the control or blanks them all.
        /// OnLoad, load, unload and range setting all call it.
        /// </summary>
        private void SetCtrlsEnabled()
        {
            // The range boxes, Set Range, Unload, the three bars and the duration labels follow
            // IsLoaded. Load, Browse, the path box, the marker editors and the display check boxes
            // are not changed here, so they stay enabled.
            this.m_ctrlSetRange.Enabled                    = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlMinTime.Enabled                     = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlMinTimeLabel.Enabled                = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlMaxTime.Enabled                     = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlMaxTimeLabel.Enabled                = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlUnload.Enabled                      = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlCurrentPositionBar.Enabled          = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlStartPositionBar.Enabled            = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlStopPositionBar.Enabled             = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlCurrentPositionLabel.Enabled        = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlStartPositionLabel.Enabled          = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlStopPositionLabel.Enabled           = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlAudioDuration.Enabled               = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlAudioDurationLabel.Enabled          = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlWaveformDuration.Enabled            = this.m_ctrlWaveformViewer.IsLoaded;
            this.m_ctrlWaveformDurationLabel.Enabled       = this.m_ctrlWaveformViewer.IsLoaded;
            if (this.m_ctrlWaveformViewer.IsLoaded)
            {
                // Positions are read from the bars, so they show whole units even when the control
                // holds a fractional position.
                this.m_ctrlCurrentPosition.Text                = this.m_ctrlCurrentPositionBar.Value.ToString();
                this.m_ctrlStartPosition.Text                  = this.m_ctrlStartPositionBar.Value.ToString();
                this.m_ctrlStopPosition.Text                   = this.m_ctrlStopPositionBar.Value.ToString();
                // Both durations use plain ToString, so they show the control's full double value
                // rather than a rounded figure.
                this.m_ctrlAudioDuration.Text                  = this.m_ctrlWaveformViewer.AudioDuration.ToString();
                this.m_ctrlWaveformDuration.Text               = this.m_ctrlWaveformViewer.WaveformDuration.ToString();
                // The format name is shown as the control returns it, with no formatting added.
                this.m_ctrlAudioFormat.Text                    = this.m_ctrlWaveformViewer.AudioFormatName;
                this.m_ctrlAudioChannels.Text                  = this.m_ctrlWaveformViewer.AudioChannelCount.ToString();
                this.m_ctrlBitsPerSample.Text                  = this.m_ctrlWaveformViewer.BitsPerSample.ToString();
                this.m_ctrlSamplesPerSecond.Text               = this.m_ctrlWaveformViewer.SamplesPerSecond.ToString();
                this.m_ctrlAvgBytesPerSecond.Text              = this.m_ctrlWaveformViewer.AvgBytesPerSecond.ToString();
            }
            else
            {
                // Every value label is blanked while nothing is loaded, so stale figures from an
                // unloaded file are not left on screen.
                this.m_ctrlCurrentPosition.Text                = "";
                this.m_ctrlStartPosition.Text                  = "";
                this.m_ctrlStopPosition.Text                   = "";
                this.m_ctrlAudioDuration.Text                  = "";
                this.m_ctrlWaveformDuration.Text               = "";
                this.m_ctrlAudioFormat.Text                    = "";
                this.m_ctrlAudioChannels.Text                  = "";
                this.m_ctrlBitsPerSample.Text                  = "";
                this.m_ctrlSamplesPerSecond.Text               = "";
                this.m_ctrlAvgBytesPerSecond.Text              = "";
            }
        }

        /// <summary>
        /// Fills a combo box with every marker shape and selects the one whose text matches
        /// eSelection, falling back to the first item when none matches. Returns true on success;
        /// on an exception it reports through m_sysEventTrigger with the EF_FILL_SHAPES_EX message
        /// and returns false. Items are not cleared first, so a second call on the same box adds
        /// each shape again.
        /// </summary>
        private bool FillShapes(ComboBox ctrlComboBox, EOCWaveformMarkerShapes eSelection)
        {
            // Index 0 is also the fallback when the requested shape is not found in the list.
            int iItemIndex = 0;
            // Stays false unless every step in the try completes, so a caller sees false after any
            // reported failure.
            bool bRetVal = false;
            try
            {
                // Enum.GetValues returns the members in the order of their underlying values,
                // which sets the order of the list.
                Array values = System.Enum.GetValues(typeof(RENLAREL.OblaRo.Controls.EOCWaveformMarkerShapes));
                // The enum values themselves are added, so each item shows its ToString text and
                // SelectedItem unboxes straight back to the enum in OnMarkerShapeChanged.
                foreach (RENLAREL.OblaRo.Controls.EOCWaveformMarkerShapes markerShape in values)
                    ctrlComboBox.Items.Add(markerShape);
                // FindStringExact compares the displayed text without regard to case and returns
                // -1 when nothing matches.
                iItemIndex = ctrlComboBox.FindStringExact(eSelection.ToString());
                if (iItemIndex < 0)
                    iItemIndex = 0;
                ctrlComboBox.SelectedIndex = iItemIndex;
                bRetVal = true;
            }
            catch (Exception e1)
            {
                // The method name and the EF_FILL_SHAPES_EX message go with the exception to the
                // trigger, and the box keeps whatever items were added before the failure.
                this.m_sysEventTrigger.FireError(this, "FillShapes", m_errFormatter.Message(CFWaveformViewer.EF_FILL_SHAPES_EX), e1);
            }
            return bRetVal;
        }

        /// <summary>
        /// Same steps as FillShapes, for the DashStyle values and with the EF_FILL_LINE_STYLES_EX
        /// message on failure.
        /// </summary>
        private bool FillLineStyles(ComboBox ctrlComboBox, System.Drawing.Drawing2D.DashStyle eSelection)
        {
            int iItemIndex = 0;
            bool bRetVal = false;
            try
            {
                // DashStyle has the members Solid, Dash, Dot, DashDot, DashDotDot and Custom, so
                // after Custom is skipped the box holds five entries with Solid first.
                Array values = System.Enum.GetValues(typeof(System.Drawing.Drawing2D.DashStyle));
                foreach (System.Drawing.Drawing2D.DashStyle dashStyle in values)
                {
                    // Custom is left out, so it cannot be chosen. If the control's style is
                    // Custom, no text matches and the fallback selects the first item, Solid,
                    // while the control keeps Custom because no handler is subscribed yet.
                    if (dashStyle != System.Drawing.Drawing2D.DashStyle.Custom)
                        ctrlComboBox.Items.Add(dashStyle);
                }
                // The designer's Dash style for the current marker matches "Dash", which is item 1
                // in this list.
                iItemIndex = ctrlComboBox.FindStringExact(eSelection.ToString());
                if (iItemIndex < 0)
                    iItemIndex = 0;
                ctrlComboBox.SelectedIndex = iItemIndex;
                bRetVal = true;
            }
            catch (Exception e1)
            {
                this.m_sysEventTrigger.FireError(this, "FillLineStyles", m_errFormatter.Message(CFWaveformViewer.EF_FILL_LINE_STYLES_EX), e1);
            }
            return bRetVal;
        }

        /// <summary>
        /// One handler for all three style boxes: the sender's reference picks the marker, and the
        /// selected item is unboxed back to DashStyle because FillLineStyles stored the enum values
        /// themselves.
        /// </summary>
        private void OnMarkerStyleChanged(object sender, EventArgs e)
        {
            // A sender that is none of the three style boxes falls through every branch and
            // changes nothing.
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerStyle))
                this.m_ctrlWaveformViewer.CurrentMarkerLineStyle = (System.Drawing.Drawing2D.DashStyle)this.m_ctrlCurrentMarkerStyle.SelectedItem;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerStyle))
                this.m_ctrlWaveformViewer.StartMarkerLineStyle = (System.Drawing.Drawing2D.DashStyle)this.m_ctrlStartMarkerStyle.SelectedItem;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerStyle))
                this.m_ctrlWaveformViewer.StopMarkerLineStyle = (System.Drawing.Drawing2D.DashStyle)this.m_ctrlStopMarkerStyle.SelectedItem;
        }

        /// <summary>
        /// Same dispatch as OnMarkerStyleChanged; the items from FillShapes unbox directly to the
        /// shape enum.
        /// </summary>
        private void OnMarkerShapeChanged(object sender, EventArgs e)
        {
            // Each branch writes only the marker that belongs to the box that raised the event, so
            // the three rows never affect each other.
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerShape))
                this.m_ctrlWaveformViewer.CurrentMarkerShape = (EOCWaveformMarkerShapes)this.m_ctrlCurrentMarkerShape.SelectedItem;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerShape))
                this.m_ctrlWaveformViewer.StartMarkerShape = (EOCWaveformMarkerShapes)this.m_ctrlStartMarkerShape.SelectedItem;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerShape))
                this.m_ctrlWaveformViewer.StopMarkerShape = (EOCWaveformMarkerShapes)this.m_ctrlStopMarkerShape.SelectedItem;
        }

        /// <summary>
        /// Copies a picker's Color to the matching marker; OnLoad sets each picker's starting Color
        /// before subscribing ColorChanged, so only later changes arrive here.
        /// </summary>
        private void OnMarkerColorChanged(object sender, EventArgs e)
        {
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerColor))
                this.m_ctrlWaveformViewer.CurrentMarkerColor = this.m_ctrlCurrentMarkerColor.Color;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerColor))
                this.m_ctrlWaveformViewer.StartMarkerColor = this.m_ctrlStartMarkerColor.Color;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerColor))
                this.m_ctrlWaveformViewer.StopMarkerColor = this.m_ctrlStopMarkerColor.Color;
        }

        /// <summary>
        /// Sends a size box's text to the matching marker as a float on every change. Text that
        /// does not parse, such as an empty box, "-" or "abc", is dropped by the empty catch and
        /// the marker keeps its last size. Typing "2.5" applies 2 on the first key and 2.5 on the
        /// last.
        /// </summary>
        private void OnMarkerSizeChanged(object sender, EventArgs e)
        {
            // A value that parses, such as "-3" or "0", is passed to the control unchanged; this
            // form does no range check on size.
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerSize)) try { this.m_ctrlWaveformViewer.CurrentMarkerSize = Convert.ToSingle(this.m_ctrlCurrentMarkerSize.Text); } catch { }
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerSize)) try { this.m_ctrlWaveformViewer.StartMarkerSize = Convert.ToSingle(this.m_ctrlStartMarkerSize.Text); } catch { }
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerSize)) try { this.m_ctrlWaveformViewer.StopMarkerSize = Convert.ToSingle(this.m_ctrlStopMarkerSize.Text); } catch { }
            
        }
        /// <summary>
        /// Thickness is parsed with Convert.ToInt32, so "3" is applied at once while "1.5" fails
        /// and is ignored in the same way.
        /// </summary>
        private void OnMarkerThicknessChanged(object sender, EventArgs e)
        {
            // "0" parses and is applied, matching the designer's starting thickness. A blank box
            // while typing is skipped silently.
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerThickness)) try { this.m_ctrlWaveformViewer.CurrentMarkerLineThickness = Convert.ToInt32(this.m_ctrlCurrentMarkerThickness.Text); } catch { }
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerThickness)) try { this.m_ctrlWaveformViewer.StartMarkerLineThickness = Convert.ToInt32(this.m_ctrlStartMarkerThickness.Text); } catch { }
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerThickness)) try { this.m_ctrlWaveformViewer.StopMarkerLineThickness = Convert.ToInt32(this.m_ctrlStopMarkerThickness.Text); } catch { }
        }

        /// <summary>
        /// Toggles the matching marker's visibility; reached through Click, as wired in OnLoad.
        /// </summary>
        private void OnMarkerVisibleChanged(object sender, EventArgs e)
        {
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerVisible))
                this.m_ctrlWaveformViewer.CurrentMarkerVisible = this.m_ctrlCurrentMarkerVisible.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerVisible))
                this.m_ctrlWaveformViewer.StartMarkerVisible = this.m_ctrlStartMarkerVisible.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerVisible))
                this.m_ctrlWaveformViewer.StopMarkerVisible = this.m_ctrlStopMarkerVisible.Checked;
        }

        /// <summary>
        /// Forwards the read-only flag to the matching marker; its effect is handled inside the
        /// control.
        /// </summary>
        private void OnMarkerReadOnlyChanged(object sender, EventArgs e)
        {
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerReadOnly))
                this.m_ctrlWaveformViewer.CurrentMarkerReadOnly = this.m_ctrlCurrentMarkerReadOnly.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerReadOnly))
                this.m_ctrlWaveformViewer.StartMarkerReadOnly = this.m_ctrlStartMarkerReadOnly.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerReadOnly))
                this.m_ctrlWaveformViewer.StopMarkerReadOnly = this.m_ctrlStopMarkerReadOnly.Checked;
        }

        /// <summary>
        /// Forwards the align-top flag to the matching marker.
        /// </summary>
        private void OnMarkerAlignTopChanged(object sender, EventArgs e)
        {
            if (object.ReferenceEquals(sender, this.m_ctrlCurrentMarkerAlignTop))
                this.m_ctrlWaveformViewer.CurrentMarkerAlignTop = this.m_ctrlCurrentMarkerAlignTop.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStartMarkerAlignTop))
                this.m_ctrlWaveformViewer.StartMarkerAlignTop = this.m_ctrlStartMarkerAlignTop.Checked;
            else if (object.ReferenceEquals(sender, this.m_ctrlStopMarkerAlignTop))
                this.m_ctrlWaveformViewer.StopMarkerAlignTop = this.m_ctrlStopMarkerAlignTop.Checked;
        }

        /// <summary>
        /// Handles every event the waveform control raises. For move events it copies the marker's
        /// position into that marker's track bar and label, and for any event it writes the event,
        /// marker and position to the event label.
        /// </summary>
        private void OnWaveformCtrlEvent(object sender, COCWaveformCtrlArgs e)
        {
            // Exceptions raised while updating a bar or the event label are caught below, and the
            // flag is reset in every case.
            try
            {
                // Other kinds of event skip the bar updates and only rewrite the event label.
                if (e.Event == EOCWaveformEvents.DragMarker)
                {
                    // Set before touching a bar, so OnPositionBarValueChanged skips sending this
                    // same position back to the control.
                    this.m_bIgnoreBarValueChange = true;
                    // A marker value that matches none of the three branches leaves every bar
                    // alone, though the flag is still set and then cleared.
                    if (e.Marker == EOCWaveformMarkers.CurrentPosition)
                    {
                        // The cast truncates, so a move to 12.9 shows 12. A position outside the
                        // bar's range makes the Value setter throw; the catch then shows the
                        // exception and the finally block still clears the flag.
                        this.m_ctrlCurrentPositionBar.Value = (int)e.Position;
                        // The label is read back from the bar, so it shows the truncated whole
                        // number and not e.Position itself.
                        this.m_ctrlCurrentPosition.Text = this.m_ctrlCurrentPositionBar.Value.ToString();
                    }
                    else if (e.Marker == EOCWaveformMarkers.StartPosition)
                    {
                        // Truncated the same way as the current marker: a start marker dragged to
                        // 4.7 puts the bar and label at 4.
                        this.m_ctrlStartPositionBar.Value = (int)e.Position;
                        this.m_ctrlStartPosition.Text = this.m_ctrlStartPositionBar.Value.ToString();
                    }
                    else if (e.Marker == EOCWaveformMarkers.StopPosition)
                    {
                        this.m_ctrlStopPositionBar.Value = (int)e.Position;
                        this.m_ctrlStopPosition.Text = this.m_ctrlStopPositionBar.Value.ToString();
                    }
                }
                // A current-marker move to 12.9 reads "eMove : eCurrentPosition - 12.9"; non-move
                // events are shown the same way.
                this.m_ctrlControlEvent.Text = String.Format("{0} : {1} - {2}", e.Event, e.Marker, e.Position);
            }
            catch  (Exception e1)
            {
                // When a bar's Value setter throws, the label update after it is skipped, so the
                // event label keeps the text of the previous event.
                MessageBox.Show(e1.ToString());
            }
            finally
            {
                // Clearing the flag in finally keeps it from staying set after an exception, which
                // would stop the bars from driving the control.
                this.m_bIgnoreBarValueChange = false;
            }
        }

        /// <summary>
        /// Shared ValueChanged handler of the three bars. When the change did not come from
        /// OnWaveformCtrlEvent, it sets the matching marker position to the bar's whole value and
        /// updates its label. Any exception from the control is swallowed.
        /// </summary>
        private void OnPositionBarValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Also reached when OnClickSetRange sets Value; the flag is clear then, so those
                // changes reach the control too.
                if (!this.m_bIgnoreBarValueChange)
                {
                    if (object.ReferenceEquals(sender, this.m_ctrlCurrentPositionBar))
                    {
                        // The bar's int Value becomes the position, so moving bar 7 sets the
                        // marker to exactly 7.0. Positions set from a bar are always whole
                        // numbers.
                        this.m_ctrlWaveformViewer.CurrentMarkerPosition = (double)this.m_ctrlCurrentPositionBar.Value;
                        this.m_ctrlCurrentPosition.Text = this.m_ctrlCurrentPositionBar.Value.ToString();
                    }
                    else if (object.ReferenceEquals(sender, this.m_ctrlStartPositionBar))
                    {
                        this.m_ctrlWaveformViewer.StartMarkerPosition = (double)this.m_ctrlStartPositionBar.Value;
                        this.m_ctrlStartPosition.Text = this.m_ctrlStartPositionBar.Value.ToString();
                    }
                    else if (object.ReferenceEquals(sender, this.m_ctrlStopPositionBar))
                    {
                        this.m_ctrlWaveformViewer.StopMarkerPosition = (double)this.m_ctrlStopPositionBar.Value;
                        this.m_ctrlStopPosition.Text = this.m_ctrlStopPositionBar.Value.ToString();
                    }
                }
            }
            catch
            {
            }
        }

    }
}
