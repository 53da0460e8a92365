/*
 * Wraps an ActiveX image control in a Windows Forms viewer with an Infragistics toolbar, turning
 * keys, toolbar clicks and host requests into control actions such as zoom, pan, rotation,
 * annotation tools and callouts. Application settings flow into the control through
 * SetAxProperties and partly back through GetAxProperties, so draw colors, shading and the custom
 * palette are kept in the settings and marked for the live display. Files load through View, and
 * edits from rotation, deskew and hole-punch removal are written back by Save, which keeps a .bak
 * copy until the new write succeeds. Whenever a screen mode is chosen, RecalcLayout keeps the
 * control at a fixed aspect ratio, centered inside the filler panel. Code that checks or enables
 * buttons clears m_bProcessToolClicks while it runs and sets it again afterwards.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RENLAREL.OblaRo.Common;
using RENLAREL.OblaRo.CSLib;
using AxQualeLia;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.OCX
{
    /// <summary>
    /// Provides a user control for viewing OblaRo image files
    /// </summary>
    public class COcxImage : RENLAREL.OblaRo.OCX.COcxViewer
    {
        //##ModelId=476C5EC101B7
        private System.ComponentModel.IContainer components;
        private UltraToolbarsDockArea m_ctrlDockAreaLeft;
        private UltraToolbarsDockArea m_ctrlDockAreaRight;
        private UltraToolbarsDockArea m_ctrlDockAreaTop;
        private UltraToolbarsDockArea m_ctrlDockAreaBottom;
        /// <summary>
        /// Toolbar manager whose tools are addressed by string key; GetTBManager returns it to the
        /// base class.
        /// </summary>
        private UltraToolbarsManager m_ctrlToolbar;
        //##ModelId=4775E2830243
        private AxOCImage m_ctrlOCImage;
        //##ModelId=4775E2850399
        private System.Windows.Forms.Panel m_ctrlFiller;
        /// <summary>
        /// Set by the control's text-box and text-edit events, and cleared by their closing events
        /// and by Unload; while true, OnKeyDown returns false for every key without acting on it.
        /// </summary>
        private bool m_bTextEditorActive;
        /// <summary>
        /// True only while the loaded file is an .ocz treatment; View sets it, and
        /// OnUpdateTreatment does nothing unless it is set.
        /// </summary>
        private bool m_bIsTreatment;

        // Constants
        private const string OCXVIEWER_SET_COLOR_TOOL_KEY = "SetColor";
        /// <summary>
        /// Key of the line-thickness popup; OnTBBeforeToolDropdown and OnAnnToolThicknessKeyDown
        /// find the tool by this string, so it must match the key used when the tool is created.
        /// </summary>
        private const string OCXVIEWER_SET_THICKNESS_TOOL_KEY = "SetThickness";
        /// <summary>
        /// Passed to LoadTreatment when View opens a treatment; it is set through
        /// TreatmentSourceFile before View is called and is empty by default.
        /// </summary>
        private string m_strTreatmentSourceFile="";
        /// <summary>
        /// Number box hosted by the thickness popup, which names it as its control; it is seeded
        /// from the control's current thickness when the popup opens and applied when Enter is
        /// pressed.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_ctrlAnnToolThickness;
        private System.Windows.Forms.ImageList m_ctrlImages;
        /// <summary>
        /// Custom palette shared by the color pickers and the application settings; it starts
        /// empty, SetAxProperties replaces it from the settings, and it is resized to the picker's
        /// slot count after the More Colors dialog.
        /// </summary>
        private System.Drawing.Color[] m_customColors = new Color[0];
        /// <summary>
        /// Each tool is built twice: the instances placed on MainToolbar, and the shared tools in
        /// the manager that carry captions, tooltips and image indexes, matched by key. Image
        /// indexes point into m_ctrlImages, whose SetKeyName calls show which picture each index
        /// holds, e.g. index 15 is rotate_cw.png for Rotate CW. The ActiveX control and the
        /// thickness box sit in the filler panel, and the panel's Resize event drives RecalcLayout.
        /// </summary>
        protected override void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar i_ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SendToLive");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ScreenModeMenu");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveTreatment");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UpdateTreatment");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ZoomCropped", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ZoomWidth");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Normal");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Callout", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Highlight", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Freehand", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Arrow", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Line", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Rectangle", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Ellipse", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Polygon", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledRectangle", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledEllipse", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledPolygon", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Erase");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCcw");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCw");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateSmallCCW");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateSmallCW");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool1 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool(OCXVIEWER_SET_THICKNESS_TOOL_KEY);
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool popupColorPickerTool1 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool(OCXVIEWER_SET_COLOR_TOOL_KEY);
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Erase");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool15 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Callout", "");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool16 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Highlight", "");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool17 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Redact", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool18 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Freehand", "");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool19 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Arrow", "");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Line", "");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Rectangle", "");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool22 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Ellipse", "");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool23 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Polygon", "");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledEllipse", "");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool25 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledPolygon", "");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Text", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool27 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCw");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCcw");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool28 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ZoomWidth");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Normal");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveTreatment");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UpdateTreatment");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool29 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShadedCallouts", "");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool30 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pan", "");
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool popupColorPickerTool2 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool(OCXVIEWER_SET_COLOR_TOOL_KEY);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool31 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilledRectangle", "");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ScreenModeMenu");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool32 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeFull", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool33 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeStandard", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool34 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeWide", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool35 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeFull", "");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool36 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeStandard", "");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool37 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScreenModeWide", "");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SendToLive");
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool3 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool38 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FreeRotate", "");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool39 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ZoomCropped", "");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool(OCXVIEWER_SET_THICKNESS_TOOL_KEY);
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateSmallCCW");
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateSmallCW");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(COcxImage));
            this.m_ctrlToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlFiller = new System.Windows.Forms.Panel();
            this.m_ctrlAnnToolThickness = new System.Windows.Forms.NumericUpDown();
            this.m_ctrlOCImage = new AxQualeLia.AxOCImage();
            this.m_ctrlDockAreaLeft = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaRight = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaTop = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaBottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).BeginInit();
            this.m_ctrlFiller.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlAnnToolThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlOCImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlToolbar
            // 
            this.m_ctrlToolbar.DesignerFlags = 1;
            this.m_ctrlToolbar.DockWithinContainer = this;
            this.m_ctrlToolbar.ImageListSmall = this.m_ctrlImages;
            this.m_ctrlToolbar.ImageSizeSmall = new System.Drawing.Size(24, 18);
            this.m_ctrlToolbar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlToolbar.LockToolbars = true;
            this.m_ctrlToolbar.SettingsKey = "COcxImage.m_ctrlToolbar";
            this.m_ctrlToolbar.ShowFullMenusDelay = 500;
            this.m_ctrlToolbar.ShowQuickCustomizeButton = false;
            this.m_ctrlToolbar.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            i_ultraToolbar1.DockedColumn = 0;
            i_ultraToolbar1.DockedRow = 0;
            i_ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            popupMenuTool1,
            labelTool1,
            buttonTool2,
            buttonTool3,
            stateButtonTool1,
            stateButtonTool2,
            buttonTool4,
            buttonTool5,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool5,
            stateButtonTool6,
            stateButtonTool7,
            stateButtonTool8,
            stateButtonTool9,
            stateButtonTool10,
            stateButtonTool11,
            stateButtonTool12,
            stateButtonTool13,
            stateButtonTool14,
            buttonTool6,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            popupControlContainerTool1,
            popupColorPickerTool1,
            labelTool2});
            i_ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            i_ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            i_ultraToolbar1.Settings.ToolSpacing = -4;
            i_ultraToolbar1.ShowInToolbarList = false;
            i_ultraToolbar1.Text = "MainToolbar";
            this.m_ctrlToolbar.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            i_ultraToolbar1});
            this.m_ctrlToolbar.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlToolbar.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance1.Image = 12;
            buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
            buttonTool11.SharedPropsInternal.Caption = "Erase";
            buttonTool11.SharedPropsInternal.ToolTipText = "Erase All     E";
            appearance2.Image = 11;
            stateButtonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            stateButtonTool15.SharedPropsInternal.Caption = "Callout";
            stateButtonTool15.SharedPropsInternal.ToolTipText = "Callout     C";
            appearance3.Image = 6;
            stateButtonTool16.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            stateButtonTool16.SharedPropsInternal.Caption = "Highlight";
            stateButtonTool16.SharedPropsInternal.ToolTipText = "Highlight     H";
            stateButtonTool17.SharedPropsInternal.Caption = "Redact";
            stateButtonTool17.SharedPropsInternal.ToolTipText = "Redact     R";
            appearance4.Image = 5;
            stateButtonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            stateButtonTool18.SharedPropsInternal.Caption = "Freehand";
            stateButtonTool18.SharedPropsInternal.ToolTipText = "Freehand     Shift+F";
            appearance5.Image = 0;
            stateButtonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance5;
            stateButtonTool19.SharedPropsInternal.Caption = "Arrow";
            stateButtonTool19.SharedPropsInternal.ToolTipText = "Arrow     Shift+A";
            appearance6.Image = 7;
            stateButtonTool20.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            stateButtonTool20.SharedPropsInternal.Caption = "Line";
            stateButtonTool20.SharedPropsInternal.ToolTipText = "Line     Shift+L";
            appearance7.Image = 9;
            stateButtonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            stateButtonTool21.SharedPropsInternal.Caption = "Rectangle";
            stateButtonTool21.SharedPropsInternal.ToolTipText = "Rectangle     Shift+S";
            appearance8.Image = 1;
            stateButtonTool22.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            stateButtonTool22.SharedPropsInternal.Caption = "Ellipse";
            stateButtonTool22.SharedPropsInternal.ToolTipText = "Ellipse     Shift+C";
            appearance9.Image = 8;
            stateButtonTool23.SharedPropsInternal.AppearancesSmall.Appearance = appearance9;
            stateButtonTool23.SharedPropsInternal.Caption = "Polygon";
            stateButtonTool23.SharedPropsInternal.ToolTipText = "Polygon     Shift+H";
            appearance10.Image = 2;
            stateButtonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            stateButtonTool24.SharedPropsInternal.Caption = "FilledEllipse";
            stateButtonTool24.SharedPropsInternal.ToolTipText = "Filled Ellipse     Ctrl+Shift+C";
            appearance11.Image = 3;
            stateButtonTool25.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            stateButtonTool25.SharedPropsInternal.Caption = "FilledPolygon";
            stateButtonTool25.SharedPropsInternal.ToolTipText = "Filled Polygon     Ctrl+Shift+H";
            stateButtonTool26.SharedPropsInternal.Caption = "Text";
            stateButtonTool26.SharedPropsInternal.ToolTipText = "Text     Shift+T";
            appearance12.Image = 10;
            stateButtonTool27.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            stateButtonTool27.SharedPropsInternal.Caption = "Select";
            stateButtonTool27.SharedPropsInternal.ToolTipText = "Select     A";
            appearance13.Image = 15;
            buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            buttonTool12.SharedPropsInternal.Caption = "Rotate CW";
            buttonTool12.SharedPropsInternal.ToolTipText = "Rotate CW     ]";
            appearance14.Image = 14;
            buttonTool13.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            buttonTool13.SharedPropsInternal.Caption = "Rotate Counter CW";
            buttonTool13.SharedPropsInternal.ToolTipText = "Rotate CCW     [";
            appearance15.Image = 18;
            stateButtonTool28.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            stateButtonTool28.SharedPropsInternal.Caption = "Zoom In";
            stateButtonTool28.SharedPropsInternal.ToolTipText = "Zoom     Z";
            appearance16.Image = 20;
            buttonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            buttonTool14.SharedPropsInternal.Caption = "Full Width";
            buttonTool14.SharedPropsInternal.ToolTipText = "Full Width     W";
            appearance17.Image = 19;
            buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance17;
            buttonTool15.SharedPropsInternal.Caption = "Full Height";
            buttonTool15.SharedPropsInternal.ToolTipText = "Full Height     F";
            appearance18.Image = 16;
            buttonTool16.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
            buttonTool16.SharedPropsInternal.Caption = "Save Annotations";
            buttonTool16.SharedPropsInternal.ToolTipText = "Save Annotations     Ctrl+S";
            appearance19.Image = 17;
            buttonTool17.SharedPropsInternal.AppearancesSmall.Appearance = appearance19;
            buttonTool17.SharedPropsInternal.Caption = "Update Annotations";
            buttonTool17.SharedPropsInternal.ToolTipText = "Update Annotations     Ctrl+U";
            appearance20.Image = 24;
            stateButtonTool29.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
            stateButtonTool29.SharedPropsInternal.Caption = "Shaded Callouts";
            stateButtonTool30.SharedPropsInternal.Caption = "Pan";
            stateButtonTool30.SharedPropsInternal.ToolTipText = "Pan     S";
            popupColorPickerTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            popupColorPickerTool2.SelectedColor = System.Drawing.Color.Red;
            popupColorPickerTool2.SharedPropsInternal.Caption = "Set Color";
            appearance21.Image = 4;
            stateButtonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance21;
            stateButtonTool31.SharedPropsInternal.Caption = "Filled Rectangle";
            stateButtonTool31.SharedPropsInternal.ToolTipText = "Filled Rectangle     Ctrl+Shift+S";
            appearance22.Image = 21;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
            popupMenuTool2.SharedPropsInternal.Caption = "Choose Screen Mode";
            popupMenuTool2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool32,
            stateButtonTool33,
            stateButtonTool34});
            appearance23.Image = 22;
            stateButtonTool35.SharedPropsInternal.AppearancesSmall.Appearance = appearance23;
            stateButtonTool35.SharedPropsInternal.Caption = "Maximize Document";
            appearance24.Image = 23;
            stateButtonTool36.SharedPropsInternal.AppearancesSmall.Appearance = appearance24;
            stateButtonTool36.SharedPropsInternal.Caption = "4 x 3";
            appearance25.Image = 24;
            stateButtonTool37.SharedPropsInternal.AppearancesSmall.Appearance = appearance25;
            stateButtonTool37.SharedPropsInternal.Caption = "16 x 9";
            appearance26.Image = 25;
            buttonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance26;
            buttonTool18.SharedPropsInternal.Caption = "Send To Live";
            labelTool3.SharedPropsInternal.Spring = true;
            appearance27.Image = 26;
            stateButtonTool38.SharedPropsInternal.AppearancesSmall.Appearance = appearance27;
            stateButtonTool38.SharedPropsInternal.Caption = "Rotate";
            stateButtonTool38.SharedPropsInternal.ToolTipText = "Rotate";
            appearance28.Image = 27;
            stateButtonTool39.SharedPropsInternal.AppearancesSmall.Appearance = appearance28;
            stateButtonTool39.SharedPropsInternal.Caption = "Crop Zoom";
            stateButtonTool39.SharedPropsInternal.ToolTipText = "Crop Zoom     Shift+Z";
            popupControlContainerTool2.ControlName = "m_ctrlAnnToolThickness";
            popupControlContainerTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            appearance29.Image = 28;
            popupControlContainerTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance29;
            popupControlContainerTool2.SharedPropsInternal.Caption = "SetThickness";
            popupControlContainerTool2.SharedPropsInternal.ToolTipText = "Set Line Thickness";
            appearance30.Image = 29;
            buttonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
            buttonTool19.SharedPropsInternal.Caption = "NudgeCCW";
            buttonTool19.SharedPropsInternal.ToolTipText = "Nudge CCW    Shift + [";
            appearance31.Image = 30;
            buttonTool20.SharedPropsInternal.AppearancesSmall.Appearance = appearance31;
            buttonTool20.SharedPropsInternal.Caption = "NudgeCW";
            buttonTool20.SharedPropsInternal.ToolTipText = "Nudge CW    Shift + ]";
            this.m_ctrlToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool11,
            stateButtonTool15,
            stateButtonTool16,
            stateButtonTool17,
            stateButtonTool18,
            stateButtonTool19,
            stateButtonTool20,
            stateButtonTool21,
            stateButtonTool22,
            stateButtonTool23,
            stateButtonTool24,
            stateButtonTool25,
            stateButtonTool26,
            stateButtonTool27,
            buttonTool12,
            buttonTool13,
            stateButtonTool28,
            buttonTool14,
            buttonTool15,
            buttonTool16,
            buttonTool17,
            stateButtonTool29,
            stateButtonTool30,
            popupColorPickerTool2,
            stateButtonTool31,
            popupMenuTool2,
            stateButtonTool35,
            stateButtonTool36,
            stateButtonTool37,
            buttonTool18,
            labelTool3,
            stateButtonTool38,
            stateButtonTool39,
            popupControlContainerTool2,
            buttonTool19,
            buttonTool20});
            this.m_ctrlToolbar.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.OnTBBeforeToolbarListDropdown);
            this.m_ctrlToolbar.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.OnTBBeforeToolDropdown);
            this.m_ctrlToolbar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnTBToolClick);
            this.m_ctrlToolbar.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.OnTBToolValueChanged);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "ann_tool_arrow.png");
            this.m_ctrlImages.Images.SetKeyName(1, "ann_tool_ellipse.png");
            this.m_ctrlImages.Images.SetKeyName(2, "ann_tool_filled_ellipse.png");
            this.m_ctrlImages.Images.SetKeyName(3, "ann_tool_filled_polygon.png");
            this.m_ctrlImages.Images.SetKeyName(4, "ann_tool_filled_rectangle.png");
            this.m_ctrlImages.Images.SetKeyName(5, "ann_tool_freehand.png");
            this.m_ctrlImages.Images.SetKeyName(6, "ann_tool_highlight.png");
            this.m_ctrlImages.Images.SetKeyName(7, "ann_tool_line.png");
            this.m_ctrlImages.Images.SetKeyName(8, "ann_tool_polygon.png");
            this.m_ctrlImages.Images.SetKeyName(9, "ann_tool_rectangle.png");
            this.m_ctrlImages.Images.SetKeyName(10, "ann_tool_select.png");
            this.m_ctrlImages.Images.SetKeyName(11, "callout.png");
            this.m_ctrlImages.Images.SetKeyName(12, "erase.png");
            this.m_ctrlImages.Images.SetKeyName(13, "pan.png");
            this.m_ctrlImages.Images.SetKeyName(14, "rotate_ccw.png");
            this.m_ctrlImages.Images.SetKeyName(15, "rotate_cw.png");
            this.m_ctrlImages.Images.SetKeyName(16, "save_treatment.png");
            this.m_ctrlImages.Images.SetKeyName(17, "update_treatment.png");
            this.m_ctrlImages.Images.SetKeyName(18, "zoom.png");
            this.m_ctrlImages.Images.SetKeyName(19, "zoom_full_height.png");
            this.m_ctrlImages.Images.SetKeyName(20, "zoom_full_width.png");
            this.m_ctrlImages.Images.SetKeyName(21, "preferences.png");
            this.m_ctrlImages.Images.SetKeyName(22, "aspect_full_doc.png");
            this.m_ctrlImages.Images.SetKeyName(23, "aspect_4x3.png");
            this.m_ctrlImages.Images.SetKeyName(24, "aspect_16x9.png");
            this.m_ctrlImages.Images.SetKeyName(25, "send_to_live.png");
            this.m_ctrlImages.Images.SetKeyName(26, "free_rotate.png");
            this.m_ctrlImages.Images.SetKeyName(27, "crop_zoom.png");
            this.m_ctrlImages.Images.SetKeyName(28, "line_thickness.png");
            this.m_ctrlImages.Images.SetKeyName(29, "nudge_ccw.png");
            this.m_ctrlImages.Images.SetKeyName(30, "nudge_cw.png");
            // 
            // m_ctrlFiller
            // 
            this.m_ctrlFiller.Controls.Add(this.m_ctrlAnnToolThickness);
            this.m_ctrlFiller.Controls.Add(this.m_ctrlOCImage);
            this.m_ctrlFiller.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_ctrlFiller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlFiller.Location = new System.Drawing.Point(0, 30);
            this.m_ctrlFiller.Name = "m_ctrlFiller";
            this.m_ctrlFiller.Size = new System.Drawing.Size(939, 120);
            this.m_ctrlFiller.TabIndex = 0;
            this.m_ctrlFiller.Resize += new System.EventHandler(this.OnPanelResize);
            // 
            // m_ctrlAnnToolThickness
            // 
            this.m_ctrlAnnToolThickness.Location = new System.Drawing.Point(481, 81);
            this.m_ctrlAnnToolThickness.Name = "m_ctrlAnnToolThickness";
            this.m_ctrlAnnToolThickness.Size = new System.Drawing.Size(96, 20);
            this.m_ctrlAnnToolThickness.TabIndex = 1;
            this.m_ctrlAnnToolThickness.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnAnnToolThicknessKeyDown);
            // 
            // m_ctrlOCImage
            // 
            this.m_ctrlOCImage.Enabled = true;
            this.m_ctrlOCImage.Location = new System.Drawing.Point(160, 8);
            this.m_ctrlOCImage.Name = "m_ctrlOCImage";
            this.m_ctrlOCImage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_ctrlOCImage.OcxState")));
            this.m_ctrlOCImage.Size = new System.Drawing.Size(200, 72);
            this.m_ctrlOCImage.TabIndex = 0;
            this.m_ctrlOCImage.OpenTextBox += new AxQualeLia._DOCImageEvents_OpenTextBoxEventHandler(this.OnAxOpenTextBox);
            this.m_ctrlOCImage.CloseTextBox += new AxQualeLia._DOCImageEvents_CloseTextBoxEventHandler(this.OnAxCloseTextBox);
            this.m_ctrlOCImage.StartTextEdit += new AxQualeLia._DOCImageEvents_StartTextEditEventHandler(this.OnAxStartTextEdit);
            this.m_ctrlOCImage.StopTextEdit += new AxQualeLia._DOCImageEvents_StopTextEditEventHandler(this.OnAxStopTextEdit);
            this.m_ctrlOCImage.RotatorStateChange += new AxQualeLia._DOCImageEvents_RotatorStateChangeEventHandler(this.OnAxRotatorStateChange);
            this.m_ctrlOCImage.VelneTecError += new AxQualeLia._DOCImageEvents_VelneTecErrorEventHandler(this.OnVelneTecError);
            this.m_ctrlOCImage.VelneTecDiagnostic += new AxQualeLia._DOCImageEvents_VelneTecDiagnosticEventHandler(this.OnVelneTecDiagnostic);
            // 
            // m_ctrlDockAreaLeft
            // 
            this.m_ctrlDockAreaLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.m_ctrlDockAreaLeft.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaLeft.Location = new System.Drawing.Point(0, 30);
            this.m_ctrlDockAreaLeft.Name = "m_ctrlDockAreaLeft";
            this.m_ctrlDockAreaLeft.Size = new System.Drawing.Size(0, 120);
            this.m_ctrlDockAreaLeft.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlDockAreaRight
            // 
            this.m_ctrlDockAreaRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.m_ctrlDockAreaRight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaRight.Location = new System.Drawing.Point(939, 30);
            this.m_ctrlDockAreaRight.Name = "m_ctrlDockAreaRight";
            this.m_ctrlDockAreaRight.Size = new System.Drawing.Size(0, 120);
            this.m_ctrlDockAreaRight.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlDockAreaTop
            // 
            this.m_ctrlDockAreaTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.m_ctrlDockAreaTop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaTop.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlDockAreaTop.Name = "m_ctrlDockAreaTop";
            this.m_ctrlDockAreaTop.Size = new System.Drawing.Size(939, 30);
            this.m_ctrlDockAreaTop.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlDockAreaBottom
            // 
            this.m_ctrlDockAreaBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.m_ctrlDockAreaBottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaBottom.Location = new System.Drawing.Point(0, 150);
            this.m_ctrlDockAreaBottom.Name = "m_ctrlDockAreaBottom";
            this.m_ctrlDockAreaBottom.Size = new System.Drawing.Size(939, 0);
            this.m_ctrlDockAreaBottom.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // COcxImage
            // 
            this.Controls.Add(this.m_ctrlFiller);
            this.Controls.Add(this.m_ctrlDockAreaLeft);
            this.Controls.Add(this.m_ctrlDockAreaRight);
            this.Controls.Add(this.m_ctrlDockAreaBottom);
            this.Controls.Add(this.m_ctrlDockAreaTop);
            this.Name = "COcxImage";
            this.Size = new System.Drawing.Size(939, 150);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).EndInit();
            this.m_ctrlFiller.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlAnnToolThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlOCImage)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container, which holds the toolbar manager and the image list, is
            // disposed only on an explicit Dispose call and not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Public API
        /// <summary>
        /// Constructor
        /// </summary>
        //##ModelId=476C5FB40360
        public COcxImage()
        {
            // Viewer properties
            m_strDescription = "OcxImage Control";

            // The trigger is named from m_strDescription, so the description has to be assigned
            // before this line.
            m_sysEventTrigger.Name = m_strDescription;

            // Init components
            InitializeComponent();

            // Init standard APIs
            InitializeUltraToolbar();

            // Set up custom color tools
            foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in m_ctrlToolbar.Tools)
            {
                // Color pickers in the manager's shared tool collection get the dropdown handler
                // that loads the custom palette.
                if (tool is Infragistics.Win.UltraWinToolbars.PopupColorPickerTool)
                {
                    InitializeColorTool((Infragistics.Win.UltraWinToolbars.PopupColorPickerTool)tool);
                }
            }

            // The same check runs over the tools placed on each toolbar, so pickers reached
            // through a toolbar instance are also wired.
            foreach (Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar in m_ctrlToolbar.Toolbars)
            {
                foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in toolbar.Tools)
                {
                    if (tool is Infragistics.Win.UltraWinToolbars.PopupColorPickerTool)
                    {
                        InitializeColorTool((Infragistics.Win.UltraWinToolbars.PopupColorPickerTool)tool);
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the given custom color tool
        /// </summary>
        /// <param name="tool">UltraToolBarManager tool</param>
        protected void InitializeColorTool(Infragistics.Win.UltraWinToolbars.PopupColorPickerTool tool)
        {
            // Each time the picker drops down, its custom slots are refilled from m_customColors
            // by tool_AfterToolDropdown.
            tool.AfterToolDropdown += new ToolDropdownEventHandler(tool_AfterToolDropdown);
        }

        /// <summary>
        /// Handle AfterToolDropdown event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void tool_AfterToolDropdown(object sender, ToolDropdownEventArgs e)
        {
            // Any error while filling the palette is swallowed, so a failure leaves the picker's
            // slots as they were.
            try
            {
                // If the picker's control is not a CustomColorBox, the cast gives null and the
                // palette is left untouched.
                Infragistics.Win.CustomColorBox box = ((sender as Infragistics.Win.UltraWinToolbars.PopupColorPickerTool).Control as Infragistics.Win.CustomColorBox);

                if (box != null)
                {
                    // Shared custom colors are turned off before the slots are filled from
                    // m_customColors.
                    box.UseSharedCustomColors = false;
                    for (int custIndex = 0; custIndex < box.CustomColors.Length; custIndex++)
                    {
                        // Slots beyond the stored palette get black; with an empty palette, as
                        // after construction, every slot is black.
                        Color color = custIndex < m_customColors.Length ? m_customColors[custIndex] : Color.Black;
                        // Red and blue are swapped and alpha is set to 0 when a slot is written.
                        // box_AfterShowMoreColorsDialog swaps them again, so a stored color with
                        // R=200, B=30 is written as R=30, B=200 and reads back as R=200, B=30.
                        box.CustomColors[custIndex].Color = Color.FromArgb(0, color.B, color.G, color.R);
                    }

                    // Handle select more colors event
                    box.AfterShowMoreColorsDialog += new EventHandler(box_AfterShowMoreColorsDialog);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle after show more colors dialog event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void box_AfterShowMoreColorsDialog(object sender, EventArgs e)
        {
            try
            {
                // Sender is the color box whose dialog just closed; if it is not a CustomColorBox,
                // the null access below throws and is caught, leaving the palette unchanged.
                Infragistics.Win.CustomColorBox colorBox = sender as Infragistics.Win.CustomColorBox;

                if (m_customColors.Length != colorBox.CustomColors.Length)
                {
                    // Array.Resize keeps the existing entries and pads with empty colors, so after
                    // a dialog the stored palette always has as many entries as the box has slots.
                    Array.Resize(ref m_customColors, colorBox.CustomColors.Length);
                }

                for (int i = 0; i < colorBox.CustomColors.Length; i++)
                {
                    Color color = colorBox.CustomColors[i].Color;
                    // Red and blue are swapped back and alpha is forced to 255, undoing the swap
                    // made when the slots were filled.
                    m_customColors[i] = Color.FromArgb(255, color.B, color.G, color.R);
                }

                // The handler detaches itself, so each subscription made during a dropdown runs
                // only once.
                colorBox.AfterShowMoreColorsDialog -= new EventHandler(box_AfterShowMoreColorsDialog);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Check if we can view the given file
        /// </summary>
        /// <param name="strFilename">Filename</param>
        /// <returns>True - ok to view file, otherwise false</returns>
        //##ModelId=476C5FBE03A5
        public override bool CanView(string strFilename)
        {

            // Path.GetExtension keeps the dot, e.g. ".tif"; CheckExtension strips it before
            // matching.
            string ext = System.IO.Path.GetExtension(strFilename);
            return CheckExtension(ext);
        }
        // Return true if AX control is loaded with an image
        //##ModelId=4775E2E003BA
        public bool IsLoaded()
        {
            // False when the control is missing or disposed, so callers can test this before
            // touching the ActiveX object; any nonzero result from the control counts as loaded.
            bool bIsLoaded = false;

            if (m_ctrlOCImage != null)
            {
                if (!m_ctrlOCImage.IsDisposed)
                {
                    if (Convert.ToBoolean(m_ctrlOCImage.IsLoaded(-1)))
                    {
                        bIsLoaded = true;
                    }
                }
            }

            return (bIsLoaded);
        }
        /// <summary>
        /// Return true if given file is a treatment
        /// </summary>
        /// <param name="strFilename">Filename</param>
        /// <returns>True - file is a treatment, otherwise false</returns>
        //##ModelId=4775E2DE0203
        public bool IsTreatment(string strFilename)
        {
            bool bIsTreatment = false;
            // Only an extension equal to ".ocz", ignoring case, counts; "Brief.OCZ" is a
            // treatment, but "notes.xocz" is not, even though CheckExtension accepts it.
            string ext = System.IO.Path.GetExtension(strFilename);
            if (ext != null)
            {
                if (ext.Length > 0)
                {
                    if (string.Compare(ext, ".ocz", true) == 0)
                    {
                        bIsTreatment = true;
                    }
                }
            }
            return (bIsTreatment);
        }

        /// <summary>
        /// Process keyboard events
        /// </summary>
        /// <param name="eKey">Key being pressed</param>
        /// <param name="eModifiers">Modifier keys to current state</param>
        /// <returns>True - ok, otherwise false</returns>
        //##ModelId=476C60F50196
        public override bool OnKeyDown(System.Windows.Forms.Keys eKey, System.Windows.Forms.Keys eModifiers)
        {
            // The order matters: a hidden toolbar or active text editing returns false before any
            // shortcut lookup, so typing in an annotation text box never triggers a command.
            EOcxViewerCommands eCommand = EOcxViewerCommands.Invalid;

            if (m_bShowToolbar == false)
            {
                return (false);
            }

            if (m_bTextEditorActive == true)
            {
                return (false);
            }

            // When GetCommand maps the key and modifiers to a command, that command runs and the
            // key is consumed; only unmapped keys reach the switch below.
            if ((eCommand = GetCommand(eKey, eModifiers)) != EOcxViewerCommands.Invalid)
            {
                ProcessCommand(eCommand);
                return (true);
            }

            switch (eKey)
            {
                /* Page Down key */
                case System.Windows.Forms.Keys.Next:
                    try
                    {
                        // Pan errors are swallowed and the key is still reported as handled, so
                        // Page Down is consumed even if panning fails.
                        m_ctrlOCImage.Pan((int)EOCImagePanTypes.eoOCImagePanTypePageDown, -1);
                    }

                    catch
                    {
                    }
                    return (true);

                /* Page Up key */
                case System.Windows.Forms.Keys.Prior:
                    try
                    {
                        m_ctrlOCImage.Pan((int)EOCImagePanTypes.eoOCImagePanTypePageUp, -1);
                    }
                    catch
                    {
                    }
                    return (true);

                case System.Windows.Forms.Keys.Return:
                    // Finish free rotation by switching to zoom
                    try
                    {
                        // Enter matters only during free rotation, which is the drag-roll action.
                        // Switching to Zoom ends it; in any other state, or on error, false is
                        // returned and the key is left to the host.
                        if (m_ctrlOCImage.Action == (int)EOCImagePropActions.eoOCImageActionDragroll)
                        {
                            ProcessCommand(EOcxViewerCommands.Zoom);
                            return (true);
                        }
                    }
                    catch
                    {
                    }
                    return (false);

                default:
                    return (false);
            }
        }

        //##ModelId=477BC9A900B8
        public override void OnBeforeSetPreferences()
        {
            // Before the preferences are edited, the control's current colors, shading and palette
            // are copied into the settings, so editing starts from what is on screen.
            GetAxProperties();
        }

        //##ModelId=477BC9A900B9
        public override void OnAfterSetPreferences(bool bCancelled)
        {
            try
            {
                if (!(bCancelled))
                {
                    // Edited settings are pushed to the control only when the dialog was not
                    // cancelled; the redraw is skipped when no image is loaded.
                    SetAxProperties();

                    if (Convert.ToBoolean(m_ctrlOCImage.IsLoaded(-1))== true)
                    {
                        m_ctrlOCImage.Redraw();
                    }
                }
            }
            catch
            {
            }
        }

        //##ModelId=477BC9A900B7
        public override void OnAfterSetViewerSettings(bool bCancelled)
        {
            // The cancel flag is ignored here: screen mode and cropped zoom are reapplied either
            // way.
            OnOcxViewerSettingsChanged();
        }

        //##ModelId=477BC9A900A6
        protected override void OnOcxViewerSettingsChanged()
        {
            if (m_ctrlOCImage != null)
            {
                if (m_ocxViewerSettings != null)
                {
                    // Any screen mode gives a black backdrop around the aspect-fitted control;
                    // only mode None uses the owner's color.
                    if (m_ocxViewerSettings.ScreenMode != EOcxViewerScreenModes.None)
                    {
                        m_ctrlOCImage.BackColor = Color.Black;
                    }
                    else
                    {
                        m_ctrlOCImage.BackColor = OwnerBackColor;
                    }
                    // The cropped-zoom preference becomes the control's zoom-to-rectangle flag;
                    // with no viewer settings, the flag is switched off.
                    m_ctrlOCImage.ZoomToRect = Convert.ToSByte(m_ocxViewerSettings.CroppedZoom);
                }
                else
                {
                    m_ctrlOCImage.BackColor = OwnerBackColor;
                    m_ctrlOCImage.ZoomToRect = Convert.ToSByte(false);
                }
            }
            // Layout is recalculated even when the control is missing, because RecalcLayout checks
            // for that itself and returns early.
            RecalcLayout();
        }

        //##ModelId=477BC9A900B5
        public override void AxTerminate()
        {
            base.AxTerminate();

            // After the base shutdown, the control's colors, shading and palette are copied into
            // the settings so they are kept.
            GetAxProperties();
        }

        /// <summary>
        /// Accepts an extension with or without its dot and in any case: ".TIFF" becomes "tiff" and
        /// matches. A null or empty extension gives false.
        /// </summary>
        public static bool CheckExtension(string strExtension)
        {
            bool bExtensionOk = false;

            if (strExtension != null)
            {
                if (strExtension.Length > 0)
                {
                    strExtension = strExtension.ToLower();

                    if (strExtension.StartsWith("."))
                    {
                        strExtension = strExtension.Remove(0, 1);
                    }

                    switch (strExtension)
                    {
                        case "tif":
                        case "tiff":
                        case "bmp":
                        case "png":
                        case "pcx":
                        case "jpg":
                        case "jpeg":
                        case "gif":
                        case "pdf":
                            bExtensionOk = true;
                            break;
                        default:
                            break;
                    }

                    if (!(bExtensionOk))
                    {
                        // The comparison string is "ocz" once its dot is dropped, and any
                        // remaining extension that ends with it is accepted, e.g. "ocz".
                        if (strExtension.EndsWith(".ocz".Substring(1)) == true)
                        {
                            bExtensionOk = true;
                        }
                    }
                }
            }

            return (bExtensionOk);
        }

        public override bool View(string strFilename, long lStart)
        {
            // A null or empty name unloads the current image and counts as success, even before
            // initialization.
            if (strFilename == null || strFilename.Length <= 0)
            {
                Unload();
                return (true);
            }

            // Loading is refused, returning false, until m_bInitialized is set.
            if (m_ctrlOCImage == null || m_bInitialized == false)
            {
                return (false);
            }

            if (IsTreatment(strFilename))
            {
                // Image is a treatment file
                m_bIsTreatment = true;
                // A treatment loads with the source file from TreatmentSourceFile; the return code
                // is kept in m_sAxError.
                m_sAxError = m_ctrlOCImage.LoadTreatment(strFilename, Convert.ToSByte(false), -1, m_strTreatmentSourceFile);
            }
            else
            {
                m_bIsTreatment = false;
                m_sAxError = m_ctrlOCImage.LoadFile(strFilename, -1);
            }
            // Zero from either loader means success. Update is enabled only for treatments, and
            // m_strFilename changes only on success, so a failed load keeps the previous name.
            if (m_sAxError == 0)
            {
                // Image was loaded ok
                SetTBToolEnabled(EOcxViewerCommands.UpdateTreatment, m_bIsTreatment);
                SetTBToolEnabled(EOcxViewerCommands.SendToLive, true);

                m_strFilename = strFilename;
                return (true);
            }
            else
            {
                m_bIsTreatment = false;
                SetTBToolEnabled(EOcxViewerCommands.UpdateTreatment, false);
                SetTBToolEnabled(EOcxViewerCommands.SendToLive, false);

                return (false);
            }
        }

        public override bool AxInitialize()
        {
            bool bWasInit = false;

            // Properties are applied only after a successful base initialization; because
            // SetAxProperties always returns true, the result then equals the base result.
            if (base.AxInitialize())
            {
                // Get ax properties
                bWasInit = SetAxProperties();
            }
            return (bWasInit);
        }

        /// <summary>
        /// Flags are the sum of bit values chosen from the scrubber settings: 1 for fill exposed, 2
        /// for as text and 4 for reduce colors. For example, fill exposed plus reduce colors gives
        /// 5.
        /// </summary>
        public bool Deskew()
        {
            bool bDeskewed = false;
            int nFlags = 0;
            uint nFillColor = 0;

            if (IsLoaded() == true)
            {
                if (m_appSettings != null)
                {
                    if (m_appSettings.ScrubberSettings != null)
                    {
                        // ColorTranslator.ToOle packs the fill color with red in the low byte
                        // before it is passed to the control.
                        nFillColor = (uint)System.Drawing.ColorTranslator.ToOle(m_appSettings.ScrubberSettings.DeskewFillColor);

                        if (m_appSettings.ScrubberSettings.DeskewFillExposed == true)
                        {
                            nFlags += 1;
                        }

                        if (m_appSettings.ScrubberSettings.DeskewAsText == true)
                        {
                            nFlags += 2;
                        }

                        if (m_appSettings.ScrubberSettings.DeskewReduceColors == true)
                        {
                            nFlags += 4; 
                        }

                        // True only when the control returns 0; with no image, no settings or no
                        // scrubber settings, the control is never called and the result is false.
                        bDeskewed = m_ctrlOCImage.Deskew(nFlags, nFillColor, -1) == 0;
                    }
                }
            }

            return (bDeskewed);
        }

        public bool RemoveHolePunches()
        {
            bool bDone = false;
            // The search radius is fixed at 0.01 to 1.0 inch; only the sides and color reduction
            // come from the settings.
            double dMinRadiusInInches = 0.01d;
            double dMaxRadiusInInches = 1.0d;
            int nFlags = 0;

            if (IsLoaded() == true)
            {
                if (m_appSettings != null)
                {
                    if (m_appSettings.ScrubberSettings != null)
                    {
                        if (m_appSettings.ScrubberSettings.HolePunchLeft == true)
                        {
                            // Each enabled side adds its EHolePunchActions value to the flag sum,
                            // in the same way as the deskew flags.
                            nFlags += (int)EHolePunchActions.HolePunchLeft;
                        }

                        if (m_appSettings.ScrubberSettings.HolePunchRight == true)
                        {
                            nFlags += (int)EHolePunchActions.HolePunchRight;
                        }

                        if (m_appSettings.ScrubberSettings.HolePunchTop == true)
                        {
                            nFlags += (int)EHolePunchActions.HolePunchTop;
                        }

                        if (m_appSettings.ScrubberSettings.HolePunchBottom == true)
                        {
                            nFlags += (int)EHolePunchActions.HolePunchBottom;
                        }

                        if (m_appSettings.ScrubberSettings.HolePunchReduceColors == true)
                        {
                            nFlags += (int)EHolePunchActions.HolePunchReduceColors;
                        }

                        // Success is a zero return; when the settings exist but no side is
                        // enabled, the call is still made, with flags 0.
                        bDone = m_ctrlOCImage.RemoveHolePunches(-1, dMinRadiusInInches, dMaxRadiusInInches, nFlags) == 0;
                    }
                }
            }

            return (bDone);
        }

        /// <summary>
        /// Runs rotation, then deskew, then hole-punch removal on the loaded image, as selected by
        /// the bits of lActions, and saves once at the end if anything changed.
        /// </summary>
        public override bool Scrub(long lActions)
        {
            double dAngle = 0.0d;
            bool bScrubbed = false;
            bool bChanged = false;

            // The rotation bits are tested in order and only the first match sets the angle. If
            // both the scrubber page-rotation bit and the rotate-CW bit are set, the scrubber's
            // PageRotation is used and the 90 degrees is ignored.
            try
            {
                // Find rotation
                if (((EOCScrubberActions.Rotate) & ((EOCScrubberActions)lActions)) != 0)
                {
                    // Rotation set on Scrubber
                    if (m_appSettings != null)
                    {
                        if (m_appSettings.ScrubberSettings != null)
                        {
                            dAngle = m_appSettings.ScrubberSettings.PageRotation;
                        }
                    }
                }
                else if (((EOCScrubberActions.RotateCw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    dAngle = 90.0d;
                }
                else if (((EOCScrubberActions.RotateCcw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    dAngle = -90.0d;
                }
                else if (((EOCScrubberActions.RotateSmallCw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    // Get small rotation angle
                    dAngle = m_ctrlOCImage.SmallRotation;
                }
                else if (((EOCScrubberActions.RotateSmallCcw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    // Get small rotation angle, counter-clockwise
                    dAngle = m_ctrlOCImage.SmallRotation * -1;
                }
                else if (((EOCScrubberActions.RotateLargeCw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    // Get large rotation angle
                    dAngle = m_ctrlOCImage.LargeRotation;
                }
                else if (((EOCScrubberActions.RotateLargeCcw) & ((EOCScrubberActions)lActions)) != 0)
                {
                    // Get large rotation angle, counter-clockwise
                    dAngle = m_ctrlOCImage.LargeRotation * -1;
                }

                // A zero angle, from no rotation bit or a PageRotation of 0, skips rotation.
                // Rotate runs here without a permission query and without saving, so the single
                // save below covers every step.
                if (dAngle != 0.0d)
                {
                    if (Rotate(dAngle, false, false) == true)
                    {
                        bChanged = true;
                    }
                }

                // Deskew
                if (((EOCScrubberActions.Deskew) & ((EOCScrubberActions)lActions)) != 0)
                {
                    if (Deskew() == true)
                    {
                        bChanged = true;
                    }
                }

                // Remove Hole Punches
                if (((EOCScrubberActions.RemoveHolePunches) & ((EOCScrubberActions)lActions)) != 0)
                {
                    if (RemoveHolePunches() == true)
                    {
                        bChanged = true;
                    }
                }

                // Save changes
                if (bChanged == true)
                {
                    // Changes are written over the current file. RotateImage is fired whenever an
                    // angle was chosen, even if only deskew or hole removal changed the image;
                    // otherwise ScrubImage is fired.
                    if (Save(m_strFilename) == true)
                    {
                        if (dAngle != 0.0d)
                        {
                            FireAction(EOcxViewerActions.RotateImage, m_strFilename);
                        }
                        else
                        {
                            FireAction(EOcxViewerActions.ScrubImage, m_strFilename);
                        }

                        bScrubbed = true;
                    }
                }
                else
                {
                    // An unchanged image counts as success, so a Scrub with no matching bits
                    // returns true; any exception leaves the result false.
                    bScrubbed = true;
                }
            }
            catch
            {
            }

            return (bScrubbed);
        }

        public bool Save(string strFilename)
        {
            bool bSaved = false;
            string strSaveFile = "";
            string strBackupFile = "";

            if (m_ctrlOCImage != null)
            {
                if (!(m_ctrlOCImage.IsDisposed))
                {
                    if (IsLoaded() == true)
                    {
                        // Find filename to save to
                        if (strFilename == null || strFilename.Length <= 0)
                        {
                            // An empty or null name falls back to the Filename property.
                            strSaveFile = Filename;
                        }
                        else
                        {
                            strSaveFile = strFilename;
                        }

                        // Rename original file if it already exists
                        if (System.IO.File.Exists(strSaveFile) == true)
                        {
                            try
                            {
                                // An existing file is renamed to a .bak beside it, e.g. page.tif
                                // becomes page.bak. If the move throws, for instance because that
                                // .bak already exists, the backup name is cleared, and no restore
                                // or delete happens later.
                                strBackupFile = System.IO.Path.ChangeExtension(strSaveFile, ".bak");
                                System.IO.File.Move(strSaveFile, strBackupFile);
                            }
                            catch
                            {
                                strBackupFile = "";
                            }
                        }

                        // Only oceNoError counts as saved; the control's code is kept in
                        // m_sAxError either way.
                        if ((m_sAxError = m_ctrlOCImage.Save(strSaveFile, -1)) == (int)EOCImageErrors.oceNoError)
                        {
                            bSaved = true;

                            // Delete backup
                            if (strBackupFile.Length > 0 && System.IO.File.Exists(strBackupFile) == true)
                            {
                                try
                                {
                                    // The backup is removed after a good write; if the delete
                                    // fails, the error is ignored and the .bak file stays.
                                    System.IO.File.Delete(strBackupFile);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            if (strBackupFile.Length > 0 && System.IO.File.Exists(strBackupFile) == true)
                            {
                                try
                                {
                                    // After a failed write, the backup is moved back to the
                                    // original name. If a file already exists at that name, the
                                    // move throws and the error is ignored, leaving the .bak.
                                    System.IO.File.Move(strBackupFile, strSaveFile);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }

            return (bSaved);
        }

        public override bool ProcessRequest(COcxViewerReqArgs viewerArgs)
        {
            if (m_bInitialized == false)
            {
                return (false);
            }
            // Only show and hide callouts act; any other request does nothing and still returns
            // true.
            switch (viewerArgs.Action)
            {
                case EOcxViewerActions.ShowCallouts:
                    m_ctrlOCImage.ShowCallouts(Convert.ToSByte(true), -1);
                    break;
                case EOcxViewerActions.HideCallouts:
                    m_ctrlOCImage.ShowCallouts(Convert.ToSByte(false), -1);
                    break;
            }

            return (true);
        }

        /// <summary>
        /// Process viewer command - toolbar, zoom, etc.
        /// </summary>
        /// <param name="eCommand">Command to process</param>
        /// <returns>True - ok, otherwise false</returns>
        //##ModelId=476C60F501BB
        public override bool ProcessCommand(EOcxViewerCommands eCommand)
        {
            bool bPermitted = false;

            switch (eCommand)
            {
                case EOcxViewerCommands.RotateCW:
                    // Toolbar and keyboard rotations ask the host for permission and save at once;
                    // the command returns true whatever Rotate reports.
                    Rotate(90d, true, true);
                    break;
                case EOcxViewerCommands.RotateCCW:
                    Rotate(-90d, true, true);
                    break;
                case EOcxViewerCommands.RotateSmallCW:
                    // The small and large steps are read from the control, which SetAxProperties
                    // loaded from the settings' SmallRotation and LargeRotation.
                    Rotate(m_ctrlOCImage.SmallRotation, true, true);
                    break;
                case EOcxViewerCommands.RotateSmallCCW:
                    Rotate(m_ctrlOCImage.SmallRotation * -1, true, true);
                    break;
                case EOcxViewerCommands.RotateLargeCW:
                    Rotate(m_ctrlOCImage.LargeRotation, true, true);
                    break;
                case EOcxViewerCommands.RotateLargeCCW:
                    Rotate(m_ctrlOCImage.LargeRotation * -1, true, true);
                    break;
                case EOcxViewerCommands.Zoom:
                    // Plain zoom clears zoom-to-rectangle and Crop Zoom sets it; both use the same
                    // zoom action and differ only in that flag.
                    m_ctrlOCImage.ZoomToRect = Convert.ToSByte(false);
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionZoom;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.ZoomCropped:
                    m_ctrlOCImage.ZoomToRect = Convert.ToSByte(true);
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionZoom;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Callout:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionCallout;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Highlight:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionHighlight;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Redact:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionRedact;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Pan:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionDrag;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.FreeRotate:
                    // Free rotation needs host approval, given the file and callout count. If
                    // approval is refused, the control drops to the pointer action and Invalid
                    // unchecks every tool button.
                    if ((bPermitted = FireQueryActionEnabled(EOcxViewerActions.RotateImage, m_strFilename, CalloutCount)) == true)
                    {
                        m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionDragroll;
                        SetToolButton(eCommand);
                    }
                    else
                    {
                        m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionPointer;
                        SetToolButton(EOcxViewerCommands.Invalid);
                    }
                    break;
                case EOcxViewerCommands.Select:
                    // Select maps to the control's Tool4 action, which OnDeleteAnnotations also
                    // tests for when deciding what to erase.
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionTool4;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Draw:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;

                    // Draw keeps the control's current annotation tool and only checks the
                    // matching button, through the short overload.
                    SetToolButton(m_ctrlOCImage.AnnTool);
                    break;
                case EOcxViewerCommands.Freehand:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Freehand;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Ellipse:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Ellipse;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Line:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Line;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Arrow:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Arrow;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Polygon:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    // The toolbar's Polygon is the control's Polyline, and FilledPolygon is the
                    // control's Polygon; SetToolButton(short) maps them back the same way.
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Polyline;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Rectangle:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Rectangle;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Text:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Text;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.FilledRectangle:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.FilledRectangle;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.FilledEllipse:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.FilledEllipse;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.FilledPolygon:
                    m_ctrlOCImage.Action = (short)EOCImagePropActions.eoOCImageActionAnn;
                    m_ctrlOCImage.AnnTool = (short)EOCImagePropAnnTools.Polygon;
                    SetToolButton(eCommand);
                    break;
                case EOcxViewerCommands.Normal:
                    // Normal and ZoomWidth act at once without changing the current action or any
                    // button.
                    m_ctrlOCImage.ZoomNormal(-1);
                    break;
                case EOcxViewerCommands.ZoomWidth:
                    m_ctrlOCImage.ZoomFullWidth(-1);
                    break;
                case EOcxViewerCommands.Erase:
                    m_ctrlOCImage.Erase(-1);
                    break;
                case EOcxViewerCommands.EraseLast:
                    // EraseLast removes the selection or the last annotation, while Erase above
                    // hands the whole erase to the control.
                    OnDeleteAnnotations();
                    break;
                case EOcxViewerCommands.SaveTreatment:
                    OnSaveTreatment();
                    break;
                case EOcxViewerCommands.UpdateTreatment:
                    OnUpdateTreatment();
                    break;
                case EOcxViewerCommands.ShadedCallouts:
                    // The control's current flag is read and flipped, and the button is synced.
                    // The new value is then copied into the settings, and SaveForLive is set.
                    if (Convert.ToBoolean(m_ctrlOCImage.ShadedCallouts) == true)
                    {
                        m_ctrlOCImage.ShadedCallouts = Convert.ToSByte(false);
                    }
                    else
                    {
                        m_ctrlOCImage.ShadedCallouts = Convert.ToSByte(true);
                    }
                    SetShadedCallouts();

                    // Save ax property changes to app settings for use on LIVE
                    if (m_appSettings != null)
                    {
                        GetAxProperties();
                        m_appSettings.SaveForLive = true;
                    }
                    break;
                default:
                    // Commands not listed here, such as the screen modes and Send To Live, go to
                    // the base class, and its result is returned.
                    return (base.ProcessCommand(eCommand));
            }
            return (true);
        }

        /// <summary>
        /// Unload image control
        /// </summary>
        //##ModelId=476C60F501AF
        public override void Unload()
        {
            if (m_ctrlOCImage != null)
            {
                if (m_bInitialized == true)
                {
                    // The control is called only after initialization; the fields below are reset
                    // either way.
                    m_ctrlOCImage.LoadFile("", -1);
                }
            }

            m_strFilename = "";
            m_bIsTreatment = false;
            m_bTextEditorActive = false;

            if (m_bInitialized == true)
            {
                // Listeners hear Unloaded only after initialization, so a View call with an empty
                // name before then stays silent.
                FireStateChange(EOcxViewerStates.Unloaded);
            }

            // Send To Live stays disabled until View loads a file successfully.
            SetTBToolEnabled(EOcxViewerCommands.SendToLive, false);
        }

        public bool RescaleCallouts()
        {
            if (m_ctrlOCImage != null)
            {
                if (!(m_ctrlOCImage.IsDisposed))
                {
                    // The control's code is kept in m_sAxError; a missing or disposed control
                    // returns false without a call.
                    m_sAxError = m_ctrlOCImage.RescaleCallouts();

                    if (m_sAxError == (int)EOCImageErrors.oceNoError)
                    {
                        return (true);
                    }
                }
            }

            return (false);
        }
        #endregion

        #region Ultra Toolbar Handling
        protected override Infragistics.Win.UltraWinToolbars.UltraToolbarsManager GetTBManager()
        {
            return (m_ctrlToolbar);
        }

        protected override System.ComponentModel.IContainer GetComponentContainer()
        {
            return (components);
        }

        //##ModelId=477BC9A900D1
        protected virtual void OnTBBeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            // Cancelling suppresses the toolbar list menu, in line with the locked single toolbar
            // set up in InitializeComponent.
            e.Cancel = true;
        }

        protected override void OnTBToolClick(object sender, ToolClickEventArgs e)
        {
            base.OnTBToolClick(sender, e);
        }

        //##ModelId=477BC9A9005F
        protected void SetScreenModeButtonStates()
        {
            // Screen-mode buttons are enabled only when viewer settings exist, and they are
            // checked to match the current mode, with click processing paused until the last line.
            m_bProcessToolClicks = false;

            SetTBToolEnabled(EOcxViewerCommands.ScreenModeFull, (m_ocxViewerSettings != null));
            SetTBToolEnabled(EOcxViewerCommands.ScreenModeStandard, (m_ocxViewerSettings != null));
            SetTBToolEnabled(EOcxViewerCommands.ScreenModeWide, (m_ocxViewerSettings != null));

            if (m_ocxViewerSettings != null)
            {
                SetTBToolChecked(EOcxViewerCommands.ScreenModeFull, (m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.Full));
                SetTBToolChecked(EOcxViewerCommands.ScreenModeStandard, (m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.Standard));
                SetTBToolChecked(EOcxViewerCommands.ScreenModeWide, (m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.Wide));
            }

            m_bProcessToolClicks = true;
        }
        #endregion

        #region Misc Methods
        //##ModelId=477BC9A90040
        protected override void OnLoad(EventArgs e)
        {
            // Settings are applied before the base load, so the backdrop and the aspect layout are
            // in place when the control first appears.
            OnOcxViewerSettingsChanged();
            base.OnLoad(e);
        }

        //##ModelId=477BC9A90026
        protected override void OnAppSettingsChanged()
        {
            // Changed application settings are pushed straight into the control, with no check for
            // a loaded image.
            SetAxProperties();
        }

        /// <summary>
        /// Set OCX owner's backColor
        /// </summary>
        /// <param name="ownerBackColor">Color</param>
        //##ModelId=477BC9A90023
        public override void SetOwnerBackColor(System.Drawing.Color ownerBackColor)
        {
            base.SetOwnerBackColor(ownerBackColor);

            // Set ax control to use owner's backcolor if not displaying full screen
            if (m_ocxViewerSettings == null || (m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.None))
            {
                // In a screen mode, the black backdrop set by OnOcxViewerSettingsChanged is kept;
                // the owner color is used only in mode None or when there are no viewer settings.
                m_ctrlOCImage.BackColor = base.OwnerBackColor;
            }
        }

        /// <summary>
        /// Set Ax control properties
        /// </summary>
        /// <returns>True</returns>
        //##ModelId=477BC9A9002E
        public bool SetAxProperties()
        {
            // Always returns true; with no settings, only the color picker and the buttons are
            // refreshed from the control's current state.
            bool bSet = true;

            if (m_appSettings != null)
            {
                m_ctrlOCImage.AnnToolColor = m_appSettings.DrawColor;
                m_ctrlOCImage.HighlightColor = m_appSettings.HighlightColor;
                m_ctrlOCImage.RedactColor = m_appSettings.RedactColor;
                m_ctrlOCImage.CalloutColor = m_appSettings.CalloutIndicatorColor;
                m_ctrlOCImage.CalloutFrameColor = m_appSettings.CalloutFrameColor;
                m_ctrlOCImage.CalloutHandleColor = m_appSettings.CalloutHandleColor;
                m_ctrlOCImage.SplitFrameColor = m_appSettings.ManualSplitFrameColor;
                // Numeric settings are narrowed to short with C#'s default unchecked casts, so
                // values outside the short range wrap rather than throw.
                m_ctrlOCImage.AnnToolThickness = (short)(m_appSettings.DrawToolThickness);
                m_ctrlOCImage.CalloutFrameThickness = (short)(m_appSettings.CalloutFrameThickness);
                m_ctrlOCImage.MaxZoomFactor = (short)(m_appSettings.MaxZoomFactor);
                m_ctrlOCImage.ShadedGrayscale = (short)(m_appSettings.CalloutShadeGrayscale);
                m_ctrlOCImage.BitonalScaling = (short)(m_appSettings.BitonalScaling);
                m_ctrlOCImage.AnnFontName = m_appSettings.DrawFontName;
                m_ctrlOCImage.AnnFontSize = (short)(m_appSettings.DrawFontSize);
                m_ctrlOCImage.AnnFontStrikeThrough = Convert.ToSByte(m_appSettings.DrawFontStrikeThrough);
                m_ctrlOCImage.AnnFontBold = Convert.ToSByte(m_appSettings.DrawFontBold);
                m_ctrlOCImage.AnnFontUnderline = Convert.ToSByte(m_appSettings.DrawFontUnderline);
                m_ctrlOCImage.AnnFontItalic = Convert.ToSByte(m_appSettings.DrawFontItalic);
                m_ctrlOCImage.ShadedCallouts = Convert.ToSByte(m_appSettings.ShadedCallouts);
                m_ctrlOCImage.PDFXResolution = m_appSettings.PDFXResolution;
                m_ctrlOCImage.PDFYResolution = m_appSettings.PDFYResolution;
                m_ctrlOCImage.PDFDisplayDepth = m_appSettings.PDFDisplayDepth;
                m_ctrlOCImage.PDFGraphicsAlpha = m_appSettings.PDFGraphicsAlpha;
                m_ctrlOCImage.PDFTextAlpha = m_appSettings.PDFTextAlpha;
                m_ctrlOCImage.PDFUseLibFonts = Convert.ToSByte(m_appSettings.PDFUseLibFonts);
                // Double clicks are always ignored by the control, whatever the settings hold.
                m_ctrlOCImage.IgnoreDblClicks = Convert.ToSByte(true);
                m_ctrlOCImage.SmallRotation = m_appSettings.SmallRotation;
                m_ctrlOCImage.LargeRotation = m_appSettings.LargeRotation;
                // The palette is replaced with a copy of the settings list, so later changes to
                // m_customColors reach the settings only when GetAxProperties copies them back.
                m_customColors = m_appSettings.CustomColors.ToArray();
            }

            // Set color image
            SetColorImage();

            // Set tool bar state
            if (m_bShowToolbar == true)
            {
                // Only in annotation mode is the checked button re-derived from the control's
                // tool; other modes keep their current buttons.
                if (m_ctrlOCImage.Action == (short)EOCImagePropActions.eoOCImageActionAnn)
                {
                    // Ann tools
                    SetToolButton(m_ctrlOCImage.AnnTool);
                }

                // Handle shaded callouts
                SetShadedCallouts();
            }

            return (bSet);
        }
        #endregion

       
        #region Private Methods
        /// <summary>
        /// Handle before tool dropdown event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnTBBeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            // The screen-mode menu refreshes its enabled and checked states each time it opens, so
            // they match the current settings.
            if (e.Tool.Key == "ScreenModeMenu")
            {
                try
                {
                    SetScreenModeButtonStates();
                }
                catch
                {
                }
            }
            else if (e.Tool.Key == OCXVIEWER_SET_THICKNESS_TOOL_KEY)
            {
                // The popup shows the control's current thickness, including a value that
                // SetAxProperties loaded from the settings.
                m_ctrlAnnToolThickness.Value = m_ctrlOCImage.AnnToolThickness;
            }
        }

        /// <summary>
        /// Get Ax properties
        /// </summary>
        //##ModelId=477BC9A90032
        private void GetAxProperties()
        {
            // Only the draw, highlight and redact colors, the shaded-callouts flag and the palette
            // are copied back; every other property flows one way, from the settings to the
            // control. Errors are swallowed.
            try
            {
                if (m_appSettings != null)
                {
                    if (m_ctrlOCImage != null)
                    {
                        if (!(m_ctrlOCImage.IsDisposed))
                        {
                            m_appSettings.DrawColor = m_ctrlOCImage.AnnToolColor;
                            m_appSettings.HighlightColor = m_ctrlOCImage.HighlightColor;
                            m_appSettings.RedactColor = m_ctrlOCImage.RedactColor;
                            m_appSettings.ShadedCallouts = (m_ctrlOCImage.ShadedCallouts != 0);
                            m_appSettings.CustomColors = m_customColors.ToArray();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle OC AxOC Image diagnostic event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A90028
        private void OnVelneTecDiagnostic(object sender, _DOCImageEvents_VelneTecDiagnosticEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                m_sysEventTrigger.FireDiagnostic(this, e.method, e.message);
            }
        }

        /// <summary>
        /// Handle VelneTecError event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A9002A
        private void OnVelneTecError(object sender, _DOCImageEvents_VelneTecErrorEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                m_sysEventTrigger.FireError(this, "OcxImage", e.message);
            }
        }

        /// <summary>
        /// Handle RotatorStateChange event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A9002D
        private void OnAxRotatorStateChange(object sender, _DOCImageEvents_RotatorStateChangeEvent e)
        {
            try
            {
                switch ((EOCImageRotatorStates)(e.sState))
                {
                    case EOCImageRotatorStates.Closed:
                        // When the rotator closes, the result is saved over the current file,
                        // treatments included. Success fires RotateImage, and failure shows a
                        // message naming the file.
                        if (Save(m_strFilename) == true)
                        {
                            FireAction(EOcxViewerActions.RotateImage, m_strFilename);
                        }
                        else
                        {
                            MessageBox.Show("Unable to save changes to " + m_strFilename);
                        }
                        break;
                    case EOCImageRotatorStates.Opened:
                        break;
                    case EOCImageRotatorStates.Idle:
                        break;
                    case EOCImageRotatorStates.Active:
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle StartTextEdit event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A90032
        private void OnAxStartTextEdit(object sender, _DOCImageEvents_StartTextEditEvent e)
        {
            // Text-edit and text-box events set the same flag and raise the same viewer events, so
            // hosts get one start/finish pair whichever the control raised.
            m_bTextEditorActive = true;
            FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.StartEditAnnText, this));
        }

        /// <summary>
        /// Handle StopTextEdit event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A9003D
        private void OnAxStopTextEdit(object sender, _DOCImageEvents_StopTextEditEvent e)
        {
            // Clearing the flag lets OnKeyDown handle shortcuts again.
            m_bTextEditorActive = false;
            FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.FinishEditAnnText, this));
        }

        /// <summary>
        /// Handle OpenTextBox event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A90099
        private void OnAxOpenTextBox(object sender, _DOCImageEvents_OpenTextBoxEvent e)
        {
            m_bTextEditorActive = true;
            FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.StartEditAnnText, this));
        }

        /// <summary>
        /// Handle CloseTextBox event from ax control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A900A3
        private void OnAxCloseTextBox(object sender, _DOCImageEvents_CloseTextBoxEvent e)
        {
            m_bTextEditorActive = false;
            FireEvent(new COcxViewerEventArgs(EOcxViewerEvents.FinishEditAnnText, this));
        }

        /// <summary>
        /// Recalc control layout
        /// </summary>
        //##ModelId=477BC9A900AA
        private void RecalcLayout()
        {
            // Fits the control into the filler panel. With no ratio it fills the panel; otherwise
            // it takes the largest rectangle of that ratio that fits and centers it.
            double dScreenRatio = 0.0d;
            double dWidth = 0.0d;
            double dHeight = 0.0d;
            double dOffsetX = 0.0d;
            double dOffsetY = 0.0d;

            if (m_ctrlFiller == null)
            {
                return;
            }

            if (m_ctrlFiller.IsDisposed == true)
            {
                return;
            }

            if (m_ctrlOCImage == null)
            {
                return;
            }

            if (m_ctrlOCImage.IsDisposed == true)
            {
                return;
            }

            // A panel of 1 pixel or less in either direction, as while collapsed, is left alone
            // rather than sized to nothing.
            if (m_ctrlFiller.Width <= 1 || m_ctrlFiller.Height <= 1)
            {
                return;
            }

            // Check for valid screen ratio
            if ((dScreenRatio = GetScreenRatio()) <= 0.0d)
            {
                // Nothing to do - fill space
                m_ctrlOCImage.SetBounds(0, 0, m_ctrlFiller.Width, m_ctrlFiller.Height, BoundsSpecified.All);
            }
            else
            {
                // OCX control occupies a fixed XY but not necessarily an actual XY. Therefore, we need to get the bounding
                // rectangle and center it within the view area.
                dWidth = (double)(m_ctrlFiller.Width);
                dHeight = (double)(m_ctrlFiller.Height);
                dOffsetX = dWidth / 2.0d;
                dOffsetY = dHeight / 2.0d;

                // See if scaling by height gives a width that is within the filler's area.
                if (dHeight * dScreenRatio <= dWidth)
                {
                    // Example of a height-limited fit: a 939x120 filler in 4:3 mode gives 120 ×
                    // 4/3 = 160, which fits, so the control is 160x120 with left 469.5 − 80 = 389
                    // after truncation and top 0.
                    dWidth = dHeight * dScreenRatio;
                }
                else
                {
                    // Otherwise, scale by the width
                    dHeight = dWidth / dScreenRatio;
                }

                // Example of a width-limited fit: a 300x400 filler in 16:9 mode gives a height of
                // 300 / 1.778 = 168.75. The top is 200 − 84.375 = 115 after truncation, and the
                // size is 300x169 after the +0.5 rounding.
                m_ctrlOCImage.SetBounds((int)(dOffsetX - (dWidth / 2.0d)), (int)(dOffsetY - (dHeight / 2.0d)),
                                          (int)(dWidth + 0.5), (int)(dHeight + 0.5), BoundsSpecified.All);
            }
        }

        /// <summary>
        /// Get screen ratio to use for aspect calculations
        /// </summary>
        /// <returns>Ratio, or -1 if invalid (i.e. NONE screen mode)</returns>
        //##ModelId=477BC9A900B3
        private double GetScreenRatio()
        {
            // A result of -1 means no fixed ratio, so RecalcLayout fills the panel; a ratio of 0
            // or less in the settings falls back to the defaults below.
            double dWidthRatio = -1.0d;

            if (m_ocxViewerSettings != null)
            {
                if (m_ocxViewerSettings.ScreenMode != EOcxViewerScreenModes.None)
                {
                    if (m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.Wide)
                    {
                        if (m_ocxViewerSettings.WideScreenRatio > 0.0d)
                        {
                            dWidthRatio = m_ocxViewerSettings.WideScreenRatio;
                        }
                        else
                        {
                            dWidthRatio = 16.0d / 9.0d;
                        }
                    }
                    else
                    {
                        // Standard
                        if (m_ocxViewerSettings.StandardScreenRatio > 0.0d)
                        {
                            // Every mode other than None and Wide, Full included, takes the
                            // standard ratio.
                            dWidthRatio = m_ocxViewerSettings.StandardScreenRatio;
                        }
                        else
                        {
                            dWidthRatio = 4.0d / 3.0d;
                        }
                    }
                }
            }

            return (dWidthRatio);
        }

        /// <summary>
        /// Handle resize event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A900A9
        private void OnPanelResize(object sender, EventArgs e)
        {
            // Every panel resize re-fits the control to the new panel size.
            RecalcLayout();
        }

        /// <summary>
        /// Set tool button
        /// </summary>
        /// <param name="eCommand">Command for button</param>
        //##ModelId=477BC9A90046
        private void SetToolButton(EOcxViewerCommands eCommand)
        {
            try
            {
                // Disable click handler while we're changing state
                m_bProcessToolClicks = false;

                // Each button is compared with the given command, so at most one is checked, and
                // Invalid unchecks them all. The color picker is then reloaded from the control's
                // current color.
                SetTBToolChecked(EOcxViewerCommands.Zoom, eCommand == EOcxViewerCommands.Zoom);
                SetTBToolChecked(EOcxViewerCommands.ZoomCropped, eCommand == EOcxViewerCommands.ZoomCropped);
                SetTBToolChecked(EOcxViewerCommands.Highlight, eCommand == EOcxViewerCommands.Highlight);
                SetTBToolChecked(EOcxViewerCommands.Redact, eCommand == EOcxViewerCommands.Redact);
                SetTBToolChecked(EOcxViewerCommands.Select, eCommand == EOcxViewerCommands.Select);
                SetTBToolChecked(EOcxViewerCommands.Callout, eCommand == EOcxViewerCommands.Callout);
                SetTBToolChecked(EOcxViewerCommands.Pan, eCommand == EOcxViewerCommands.Pan);
                SetTBToolChecked(EOcxViewerCommands.FreeRotate, eCommand == EOcxViewerCommands.FreeRotate);

                // Button down for draw-and-create-annotations
                SetTBToolChecked(EOcxViewerCommands.Freehand, eCommand == EOcxViewerCommands.Freehand);
                SetTBToolChecked(EOcxViewerCommands.Ellipse, eCommand == EOcxViewerCommands.Ellipse);
                SetTBToolChecked(EOcxViewerCommands.Line, eCommand == EOcxViewerCommands.Line);
                SetTBToolChecked(EOcxViewerCommands.Arrow, eCommand == EOcxViewerCommands.Arrow);
                SetTBToolChecked(EOcxViewerCommands.Polygon, eCommand == EOcxViewerCommands.Polygon);
                SetTBToolChecked(EOcxViewerCommands.Rectangle, eCommand == EOcxViewerCommands.Rectangle);
                SetTBToolChecked(EOcxViewerCommands.Text, eCommand == EOcxViewerCommands.Text);
                SetTBToolChecked(EOcxViewerCommands.FilledRectangle, eCommand == EOcxViewerCommands.FilledRectangle);
                SetTBToolChecked(EOcxViewerCommands.FilledEllipse, eCommand == EOcxViewerCommands.FilledEllipse);
                SetTBToolChecked(EOcxViewerCommands.FilledPolygon, eCommand == EOcxViewerCommands.FilledPolygon);

                // Update color picker
                SetColorImage();
            }
            catch
            {
            }
            finally
            {
                // Re-enable click handler after changing state
                m_bProcessToolClicks = true;
            }
        }

        /// <summary>
        /// Set tool button given an AnnTool code
        /// </summary>
        /// <param name="sAnnTool">Draw tool code</param>
        //##ModelId=477BC9A90050
        private void SetToolButton(short sAnnTool)
        {
            // Set state directly based on annotation tool.
            // This method is needed to resolve inconsistencies with ax control
            EOCImagePropAnnTools eAnnTool = EOCImagePropAnnTools.Freehand;

            try
            {
                eAnnTool = (EOCImagePropAnnTools)sAnnTool;
            }
            catch
            {
                eAnnTool = EOCImagePropAnnTools.Freehand;
            }

            // Codes with no listed case fall through default to Freehand, so an unknown tool value
            // checks the Freehand button.
            switch (eAnnTool)
            {
                case EOCImagePropAnnTools.Arrow:
                    SetToolButton(EOcxViewerCommands.Arrow);
                    break;
                case EOCImagePropAnnTools.Ellipse:
                    SetToolButton(EOcxViewerCommands.Ellipse);
                    break;
                case EOCImagePropAnnTools.Line:
                    SetToolButton(EOcxViewerCommands.Line);
                    break;
                case EOCImagePropAnnTools.Rectangle:
                    SetToolButton(EOcxViewerCommands.Rectangle);
                    break;
                case EOCImagePropAnnTools.FilledRectangle:
                    SetToolButton(EOcxViewerCommands.FilledRectangle);
                    break;
                case EOCImagePropAnnTools.FilledEllipse:
                    SetToolButton(EOcxViewerCommands.FilledEllipse);
                    break;
                // The control's Polyline checks the Polygon button, and its Polygon checks
                // FilledPolygon, mirroring ProcessCommand.
                case EOCImagePropAnnTools.Polyline:
                    SetToolButton(EOcxViewerCommands.Polygon);
                    break;
                case EOCImagePropAnnTools.Polygon:
                    SetToolButton(EOcxViewerCommands.FilledPolygon);
                    break;
                case EOCImagePropAnnTools.Text:
                    SetToolButton(EOcxViewerCommands.Text);
                    break;
                case EOCImagePropAnnTools.Freehand:
                default:
                    SetToolButton(EOcxViewerCommands.Freehand);
                    break;
            }
        }

        /// <summary>
        /// Set shaded callouts button state
        /// </summary>
        //##ModelId=477BC9A9005F
        private void SetShadedCallouts()
        {
            Infragistics.Win.UltraWinToolbars.StateButtonTool shadedButton = null;

            try
            {
                // Disable click handler while we're changing state
                m_bProcessToolClicks = false;

                // The button is looked up by key and updated only if found; m_bProcessToolClicks
                // is set again in finally, even after an error.
                if ((shadedButton = (StateButtonTool)GetTBTool("ShadedCallouts")) != null)
                {
                    shadedButton.Checked = Convert.ToBoolean(m_ctrlOCImage.ShadedCallouts);
                }
            }
            catch
            {
            }
            finally
            {
                m_bProcessToolClicks = true;
            }
        }

        /// <summary>
        /// Save current image info to a treatment file
        /// </summary>
        //##ModelId=477BC9A9002B
        private void OnSaveTreatment()
        {
            bool bAllowed = false;
            // Path.GetTempFileName creates an empty, uniquely named file and returns its path; the
            // treatment is written there, and the host receives that path with the SaveTreatment
            // action.
            string strFilename = System.IO.Path.GetTempFileName();

            // Check if action is permitted
            bAllowed = FireQueryActionEnabled(EOcxViewerActions.SaveTreatment, strFilename, CalloutCount);

            if (bAllowed == true)
            {
                // Save (i.e. create) treatment file
                if ((m_sAxError = m_ctrlOCImage.SaveTreatment(strFilename, -1)) == (int)EOCImageErrors.oceNoError)
                {
                    FireAction(EOcxViewerActions.SaveTreatment, strFilename);
                    return;
                }
            }

            try
            {
                System.IO.File.Delete(strFilename);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Update current treatment file
        /// </summary>
        //##ModelId=477BC9A9002D
        private void OnUpdateTreatment()
        {
            bool bAllowed = false;
            // Update overwrites the open treatment, and only when View loaded one; host permission
            // is asked with the file name and callout count.
            if (m_bIsTreatment == true)
            {
                // Check if action is permitted
                bAllowed = FireQueryActionEnabled(EOcxViewerActions.UpdateTreatment, m_strFilename, CalloutCount);

                if (bAllowed == true)
                {
                    // Update treatment
                    if ((m_sAxError = m_ctrlOCImage.SaveTreatment(m_strFilename, -1)) == (int)EOCImageErrors.oceNoError)
                    {
                        // Notify user
                        FireAction(EOcxViewerActions.UpdateTreatment, m_strFilename);
                    }
                }
            }
        }

        /// <summary>
        /// Rotate image
        /// </summary>
        /// <param name="dAngle">Angle to rotate. -CCW, +CW</param>
        /// <param name="bConfirm">Confirm rotation flag</param>
        /// <param name="bSave">Save flag</param>
        /// <returns>True - ok, otherwise false</returns>
        //##ModelId=477BC9A90030
        private bool Rotate(double dAngle, bool bConfirm, bool bSave)
        {
            bool bRotated = false;
            bool bPermitted = true;
            int nType = (int)EOCImagePropRotate.eoOCImageRotateArbitrary;

            if (bConfirm == true)
            {
                bPermitted = FireQueryActionEnabled(EOcxViewerActions.RotateImage, m_strFilename, CalloutCount);
            }

            if (bPermitted == true)
            {
                // Beyond 45 degrees either way, e.g. 90 or -90, the arbitrary type is used; up to
                // 45, e.g. a 1 degree nudge or exactly 45, periodic free rotation is used.
                if (dAngle > 45.0d || dAngle < -45.0d)
                {
                    nType = (int)EOCImagePropRotate.eoOCImageRotateArbitrary;
                }
                else
                {
                    nType = (int)EOCImagePropRotate.eoOCImageRotateFreeRotatePeriodic;
                }

                m_ctrlOCImage.Rotate(-1, dAngle, nType, 0x00FFFFFF);

                // Treatments are rotated on screen but not saved, and still count as rotated. A
                // failed save rotates back by the negated angle, e.g. +90 is undone with -90, and
                // returns false.
                if (bSave == true && IsTreatment(m_strFilename) == false)
                {
                    if (Save(m_strFilename) == true)
                    {
                        FireAction(EOcxViewerActions.RotateImage, m_strFilename);
                        bRotated = true;
                    }
                    else
                    {
                        // Undo rotation
                        m_ctrlOCImage.Rotate(-1, dAngle * -1.0d, nType, 0x00FFFFFF);
                    }
                }
                else
                {
                    bRotated = true;
                }
            }

            return (bRotated);
        }

        /// <summary>
        /// Set color
        /// </summary>
        /// <param name="sysColor">Color</param>
        //##ModelId=477BC9A90039
        private void OnSetColor(System.Drawing.Color sysColor)
        {
            try
            {
                // ToOle gives the OLE color form, e.g. pure red becomes 0x000000FF, which is
                // passed as unsigned. The new color is then copied into the settings, and
                // SaveForLive is set.
                m_ctrlOCImage.SetColor((uint)System.Drawing.ColorTranslator.ToOle(sysColor));
                // Save ax property changes to app settings for use on LIVE
                if (m_appSettings != null)
                {
                    GetAxProperties();
                    m_appSettings.SaveForLive = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Delete last annotation
        /// </summary>
        //##ModelId=477BC9A9003E
        private void OnDeleteAnnotations()
        {
            // Empty cells may be selected, but we want to delete our callout if there's an entire callout selected
            if (m_ctrlOCImage.Action == (short)EOCImagePropActions.eoOCImageActionTool4 && (m_ctrlOCImage.GetSelectCount(-1) > 0))
            {
                // Selections are deleted only in Select mode with at least one selection; in any
                // other mode, even with items selected, the last annotation is removed instead.
                m_ctrlOCImage.DeleteSelections(-1);
            }
            else
            {
                m_ctrlOCImage.DeleteLastAnn(-1);
            }
        }

        /// <summary>
        /// Set color image for color picker
        /// </summary>
        //##ModelId=477BC9A90045
        private void SetColorImage()
        {
            try
            {
                // If the picker is missing or the control throws, the picker keeps its previous
                // color.
                Infragistics.Win.UltraWinToolbars.PopupColorPickerTool colorPicker = (GetTBTool(OCXVIEWER_SET_COLOR_TOOL_KEY) as Infragistics.Win.UltraWinToolbars.PopupColorPickerTool);

                if (colorPicker != null)
                {
                    colorPicker.SelectedColor = m_ctrlOCImage.GetColor();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle tool value changed event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A9003C
        private void OnTBToolValueChanged(object sender, ToolEventArgs e)
        {
            try
            {
                // The key is compared ignoring case; value changes from other tools are ignored.
                if (String.Compare(e.Tool.Key, OCXVIEWER_SET_COLOR_TOOL_KEY, true) == 0)
                {
                    OnSetColor(((Infragistics.Win.UltraWinToolbars.PopupColorPickerTool)(e.Tool)).SelectedColor);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle key-down event for the ann tool thickness control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        //##ModelId=477BC9A9004B
        private void OnAnnToolThicknessKeyDown(object sender, KeyEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool toolTick = null;

            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    try
                    {
                        // The decimal value is truncated to short; if the assignment fails, the
                        // error is ignored so the popup still closes.
                        m_ctrlOCImage.AnnToolThickness = (short)m_ctrlAnnToolThickness.Value;
                    }
                    catch
                    {
                    }

                    if ((toolTick = (Infragistics.Win.UltraWinToolbars.PopupControlContainerTool)GetTBTool(OCXVIEWER_SET_THICKNESS_TOOL_KEY)) != null)
                    {
                        toolTick.ClosePopup();
                    }

                    // Suppress notification flow
                    e.SuppressKeyPress = true;
                    // The key is marked handled and its key press suppressed, so Enter goes no
                    // further once the thickness has been applied.
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Get callout count for image
        /// </summary>
        //##ModelId=476C6025017B
        public short CalloutCount
        {
            get
            {
                if (m_ctrlOCImage != null)
                {
                    if (!m_ctrlOCImage.IsDisposed)
                    {
                        // Returns 0 when the control is missing or disposed; the permission
                        // queries for rotation and treatments pass this count to the host.
                        return (m_ctrlOCImage.GetCalloutCount(-1));
                    }
                }
                return (0);
            }
        }

        /// <summary>
        /// Read by View only when it loads a treatment, so it has to be set before View is called
        /// to take effect.
        /// </summary>
        public string TreatmentSourceFile
        {
            get { return m_strTreatmentSourceFile; }
            set { m_strTreatmentSourceFile = value; }
        }

        /// <summary>
        /// Setting this to true makes OnKeyDown return false for every key until a stop or close
        /// event, Unload or this setter clears it.
        /// </summary>
        public bool TextEditorActive
        {
            get { return (m_bTextEditorActive); }
            set { m_bTextEditorActive = value; }
        }
        #endregion
    }
}
