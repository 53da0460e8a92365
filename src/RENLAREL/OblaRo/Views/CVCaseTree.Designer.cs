using System;
using System.Collections.Generic;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinStatusBar;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Views
{
    public partial class CVCaseTree : COCBaseView
    {
		#region ------------------------ Windows Form Designer generated code ---------------------

		/// <summary>
		///	Required method for Designer support - do not modify 
		///	the contents of this method with the code editor.
		/// </summary>
		override protected void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVCaseTree));
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinToolbars.UltraToolbar mediaToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar(ULTRA_KEY_MEDIA_TOOLBAR);
            Infragistics.Win.UltraWinToolbars.PopupMenuTool mediaHelpMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PreferencesMenu");
            Infragistics.Win.UltraWinToolbars.LabelTool mediaGoLabel = new Infragistics.Win.UltraWinToolbars.LabelTool(ULTRA_KEY_GOTO_LABEL_TOOL);
            Infragistics.Win.UltraWinToolbars.TextBoxTool mediaGoTo = new Infragistics.Win.UltraWinToolbars.TextBoxTool(ULTRA_KEY_GOTO_TOOL);
            Infragistics.Win.UltraWinToolbars.UltraToolbar notebookToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar(ULTRA_KEY_NOTEBOOK_TOOLBAR);
            Infragistics.Win.UltraWinToolbars.PopupMenuTool notebookHelpMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PreferencesMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool notebookNewButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewNotebook");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool treeContextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool liveButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("OblaRoLive");
            Infragistics.Win.UltraWinToolbars.ButtonTool setLiveNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SetLiveNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool fileExplorerButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("WinFileExplorer");
            Infragistics.Win.UltraWinToolbars.ButtonTool printButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.UltraWinToolbars.ButtonTool copyButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteBeforeButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteAfterButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool deleteMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("DeleteMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool reportsMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ReportsMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool importMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ImportMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool exportMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ExportMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewDesignationsButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("New");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool insertNewMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationNewMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool insertBeforeMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationBeforeMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool insertAfterMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationAfterMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeDesignationsButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("DepoRunBeforeDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterDesignationsButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("DepoRunAfterDesignations");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool newMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("NewMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool insertBefore3Menu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("InsertBeforeMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool insertAfter3Menu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("InsertAfterMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool addToLiveNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddToLiveNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool addToPresentatationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddToActivePresentation");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool highlighterMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AssignHighlighterMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool showScrollingTextButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ShowScrollingText");
            Infragistics.Win.UltraWinToolbars.ButtonTool hideScrollingTextButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("HideScrollingText");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool autoAdvanceRateMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AutoAdvanceMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool splitDepoRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SplitDepoRun");
            Infragistics.Win.UltraWinToolbars.ButtonTool renumberBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RenumberBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortScenesBarcode");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortTimeDesgnButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortDesignationsTime");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortHighlighterDesgnButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortDesignationsHighlighter");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool sortNotebookMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("SortNotebookMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool optimizeButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("OptimizePageNow");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool scrubberMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ScrubberMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool prefsButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preferences");
            Infragistics.Win.Appearance prefsButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteRecordButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteRecords");
            Infragistics.Win.Appearance deleteButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNew = new Infragistics.Win.UltraWinToolbars.ButtonTool("New");
            Infragistics.Win.UltraWinToolbars.ButtonTool copyBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteBeforeBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool pasteAfterBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool renumberBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("RenumberBarcodes");
            Infragistics.Win.Appearance rearrangeBarcodesButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool newMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("NewMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool newNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool newDepoRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewDepoRun");
            Infragistics.Win.UltraWinToolbars.ButtonTool newPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewPresentation");
            Infragistics.Win.UltraWinToolbars.ButtonTool newBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewNotebook");
            Infragistics.Win.Appearance insertNotebookButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewDocumentButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewDocument");
            Infragistics.Win.Appearance insertDocumentButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewAudioVisualButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewAudioVisual");
            Infragistics.Win.Appearance insertAudioVisualButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewPresentation");
            Infragistics.Win.Appearance insertPresentationButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool presentationInsertBeforeMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("InsertBeforeMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool beforeNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertNotebookBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool beforeDepoRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDepoRunBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool beforePresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertPresentationBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool beforeBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertBarcodesBefore");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool presentationInsertAfterMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("InsertAfterMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool afterNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertNotebookAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool afterDepoRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDepoRunAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool afterPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertPresentationAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool afterBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertBarcodesAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool before4NotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertNotebookBefore");
            Infragistics.Win.Appearance before4NotebookButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool before4DocumentButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDocumentBefore");
            Infragistics.Win.Appearance before4DocumentButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool before4AudioVisualButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertAudioVisualBefore");
            Infragistics.Win.Appearance before4AudioVisualButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool before4PresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertPresentationBefore");
            Infragistics.Win.Appearance before4PresentationButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool after4NotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertNotebookAfter");
            Infragistics.Win.Appearance after4NotebookButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool after4DocumentButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDocumentAfter");
            Infragistics.Win.Appearance after4DocumentButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool after4AudioVisualButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertAudioVisualAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool after4PresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertPresentationAfter");
            Infragistics.Win.Appearance after4PresentationButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool presentationNewMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationNewMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool presentationNewPresentation = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewPresentation");
            Infragistics.Win.UltraWinToolbars.ButtonTool presentationNewDesignations = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool presentationNewClips = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewClips");
            Infragistics.Win.UltraWinToolbars.ButtonTool presentationNewBarcodes = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool liveButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OblaRoLive");
            Infragistics.Win.Appearance liveButton3_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rotateClockwisButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCW");
            Infragistics.Win.Appearance rotateClockwisButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rotateCounterClockwisButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCCW");
            Infragistics.Win.Appearance rotateCounterClockwisButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool prefsButton2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PreferencesMenu");
            Infragistics.Win.Appearance prefsButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool showIdButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL1ID", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showNameButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL1Name", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showBatesButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL2BatesNumber", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortIDButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1ID", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortNameButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Name", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortDateButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Date", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool asendingButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Ascending", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortIDButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1ID", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortDateButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Date", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showIdButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL1ID", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showNameButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL1Name", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showBatesButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowL2BatesNumber", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ascendingButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Ascending", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool printButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewDesignationsButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeDesignationsButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterDesignationsButton6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterDesignations");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool presentationBeforeMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationBeforeMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool newDesignations = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool newClip = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeClips");
            Infragistics.Win.UltraWinToolbars.ButtonTool newBarcodes2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeBarcodes");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool presentationAfterMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PresentationAfterMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool newDesignations2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool newClip2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterClips");
            Infragistics.Win.UltraWinToolbars.ButtonTool newBarcodes3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewBarcodesButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeBarcodesButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterBarcodesButton6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewClipsButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewClips");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeClipsButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationBeforeClips");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterClipsButton6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationAfterClips");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool importMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ImportMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiDesignationsButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool importXmlDesignationsButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool importTextMapDepoRunsButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportTextMapDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool importXmlPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiNotebooks");
            Infragistics.Win.UltraWinToolbars.ButtonTool importXmlNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLNotebooks");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiBatesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiBates");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiNamesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiNames");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool exportMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ExportMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportAsciiPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportAsciiPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportXmlPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportXMLPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportEdlPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportEDLPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportVideoPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportVideoPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportTextMapPresentationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportTextMapDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportAsciiNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportAsciiNotebooks");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportXmlNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportXMLNotebooks");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportAsciiPresentationsButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportAsciiPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportAsciiPresentations = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportEdlPresentationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportEDLPresentations");
            Infragistics.Win.Appearance exportEdlPresentationButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool exportTextMapDesignationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportTextMapDepoRuns");
            Infragistics.Win.UltraWinToolbars.TextBoxTool mediaGoTo2 = new Infragistics.Win.UltraWinToolbars.TextBoxTool(ULTRA_KEY_GOTO_TOOL);
            Infragistics.Win.UltraWinToolbars.LabelTool mediaGoLabel7 = new Infragistics.Win.UltraWinToolbars.LabelTool(ULTRA_KEY_GOTO_LABEL_TOOL);
            Infragistics.Win.Appearance mediaGoLabel7_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool highlighterMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AssignHighlighterMenu");
            Infragistics.Win.Appearance highlighterMenu2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter1", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter2", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter3", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter4", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter5", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter6", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter7", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter8", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter1", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton2_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter2", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton3_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter3", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton4_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter4", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton5_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter5", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton6_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter6", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton7_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter7", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool autoAdvanceMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AutoAdvanceMenu");
            Infragistics.Win.UltraWinToolbars.StateButtonTool enableButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SetAutoAdvance", "");
            Infragistics.Win.UltraWinToolbars.MaskedEditTool autoAdvanceRateEdit2 = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("SetAutoWaitSeconds");
            Infragistics.Win.UltraWinToolbars.MaskedEditTool autoAdvanceRateEdit = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("SetAutoWaitSeconds");
            Infragistics.Win.UltraWinToolbars.StateButtonTool enableButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SetAutoAdvance", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool showScrollingTextButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ShowScrollingText");
            Infragistics.Win.Appearance showScrollingTextButton4_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool hideScrollingTextButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HideScrollingText");
            Infragistics.Win.Appearance hideScrollingTextButton4_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool sortDesignationsHighlighter = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortDesignationsHighlighter");
            Infragistics.Win.Appearance sortDesignationsHighlighter_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool splitDesignationsButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SplitDepoRun");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortDesignationsTime = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortDesignationsTime");
            Infragistics.Win.Appearance sortDesignationsTime_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool setOblaRoLiveButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SetLiveNotebook");
            Infragistics.Win.Appearance setOblaRoLiveButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool exportAsciiNotebookButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportAsciiNotebooks");
            Infragistics.Win.Appearance exportAsciiNotebookButton3_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiNotebookButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiNotebooks");
            Infragistics.Win.Appearance importAsciiNotebookButton3_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool sortNameNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByName");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortIDNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByID");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortDateNotebookButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByDate");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool sortNotebookMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("SortNotebookMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortIDNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByID");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortNameNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByName");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortDateNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortNotebookByDate");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool reportsMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ReportsMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool reportRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ReportPresentationRun");
            Infragistics.Win.UltraWinToolbars.ButtonTool reportTranscriptButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ReportTranscript");
            Infragistics.Win.UltraWinToolbars.ButtonTool reportRunButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ReportPresentationRun");
            Infragistics.Win.UltraWinToolbars.ButtonTool reportTranscriptButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ReportTranscript");
            Infragistics.Win.UltraWinToolbars.StateButtonTool highlighterButton8_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AssignHighlighter8", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportXmlNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportXMLNotebooks");
            Infragistics.Win.Appearance exportXmlNotebookButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool importXmlNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLNotebooks");
            Infragistics.Win.Appearance importXmlNotebookButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool exportXmlPresentationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportXMLPresentations");
            Infragistics.Win.UltraWinToolbars.ButtonTool importXmlPresentationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLPresentations");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool scrubberMenu3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ScrubberMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool deskewPictureButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Deskew");
            Infragistics.Win.UltraWinToolbars.ButtonTool removeHolePunchButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RemoveHolePunches");
            Infragistics.Win.UltraWinToolbars.ButtonTool rotatePageClockwiseButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCW");
            Infragistics.Win.UltraWinToolbars.ButtonTool rotatePageCounterClockwiseButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateCCW");
            Infragistics.Win.UltraWinToolbars.ButtonTool rotatePageAngleButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rotate");
            Infragistics.Win.UltraWinToolbars.MaskedEditTool rotateAngleEdit = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("Rotation");
            Infragistics.Win.UltraWinToolbars.ButtonTool deskewPictureButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Deskew");
            Infragistics.Win.UltraWinToolbars.ButtonTool removeHolePunchButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RemoveHolePunches");
            Infragistics.Win.UltraWinToolbars.ButtonTool rotatePageAngleButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rotate");
            Infragistics.Win.UltraWinToolbars.MaskedEditTool rotateAngleEdit2 = new Infragistics.Win.UltraWinToolbars.MaskedEditTool("Rotation");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewBarcodes");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertBarcodesBefore");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterBarcodesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertBarcodesAfter");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportVideoPresentationButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportVideoPresentations");
            Infragistics.Win.Appearance exportVideoPresentationButton3_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteFromDiskButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteRecordsAndFiles");
            Infragistics.Win.Appearance deleteFromDiskButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool deleteMenu3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("DeleteMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteRecordButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteRecords");
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteFromDiskButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteRecordsAndFiles");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiBatesButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiBates");
            Infragistics.Win.Appearance importAsciiBatesButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiNamesButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiNames");
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteRecordButton4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool fileExplorerButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("WinFileExplorer");
            Infragistics.Win.UltraWinToolbars.StateButtonTool sortNameButton2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SortL1Name", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool importAsciiDepoRunButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportAsciiDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool importXMLDepoRuns = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportXMLDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool importTextMapDepoRuns = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportTextMapDepoRuns");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortBarcodesButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SortScenesBarcode");
            Infragistics.Win.Appearance sortBarcodesButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool optimizeButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OptimizePageNow");
            Infragistics.Win.UltraWinToolbars.ButtonTool insertAfterDesignationButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDepoRunAfter");
            Infragistics.Win.Appearance insertAfterDesignationButton_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewDesignationsButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewDepoRun");
            Infragistics.Win.Appearance insertNewDesignationsButton2_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertBeforeDesignationsButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("InsertDepoRunBefore");
            Infragistics.Win.Appearance insertBeforeDesignationsButton3_appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool insertNewPresentationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PresentationNewPresentation");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool groupHeaderAddMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GroupHeaderAddMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddNewButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddXmlButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportXml");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddAsciiButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportAscii");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddTextXmlButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportTextMap");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddNewButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddXmlButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportXml");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddAsciiButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportAscii");
            Infragistics.Win.UltraWinToolbars.ButtonTool groupHeaderAddTextXmlButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupHeaderImportTextMap");
            Infragistics.Win.UltraWinToolbars.ButtonTool addToLiveNotebookButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddToLiveNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool addToPresentatationButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddToActivePresentation");
            Infragistics.Win.UltraWinToolbars.ButtonTool beforeDepoRunButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DepoRunBeforeDesignations");
            Infragistics.Win.UltraWinToolbars.ButtonTool afterDepoRunButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DepoRunAfterDesignations");
            Infragistics.Win.Appearance statusBarAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance toolTipAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override treeOverride = new Infragistics.Win.UltraWinTree.Override();
            m_ctrlNodeImages = new ImageList( components );
            m_ctrlMenuImages = new ImageList( components );
            m_ctrlDockAreaLeft = new UltraToolbarsDockArea();
            m_ctrlToolbar = new UltraToolbarsManager( components );
            m_ctrlDockAreaRight = new UltraToolbarsDockArea();
            m_ctrlDockAreaTop = new UltraToolbarsDockArea();
            m_ctrlDockAreaBottom = new UltraToolbarsDockArea();
            m_ctrlStatusBar = new UltraStatusBar();
            m_ctrlToolTip = new UltraToolTipManager( components );
            m_caseTree = new COCCaseTreeCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlNodeImages
            // 
            this.m_ctrlNodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlNodeImages.ImageStream")));
            this.m_ctrlNodeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlNodeImages.Images.SetKeyName(0, "Auto.png");
            this.m_ctrlNodeImages.Images.SetKeyName(1, "av.png");
            this.m_ctrlNodeImages.Images.SetKeyName(2, "av_segment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(3, "Transcripts-Segment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(4, "Transcripts-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(5, "Documents.png");
            this.m_ctrlNodeImages.Images.SetKeyName(6, "folder.png");
            this.m_ctrlNodeImages.Images.SetKeyName(7, "graphic_page.png");
            this.m_ctrlNodeImages.Images.SetKeyName(8, "link_not_tuned.png");
            this.m_ctrlNodeImages.Images.SetKeyName(9, "link_tuned.png");
            this.m_ctrlNodeImages.Images.SetKeyName(10, "linked_document.png");
            this.m_ctrlNodeImages.Images.SetKeyName(11, "Manual.png");
            this.m_ctrlNodeImages.Images.SetKeyName(12, "notebook.png");
            this.m_ctrlNodeImages.Images.SetKeyName(13, "notebook_live.png");
            this.m_ctrlNodeImages.Images.SetKeyName(14, "Presentations-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(15, "scanned_page.png");
            this.m_ctrlNodeImages.Images.SetKeyName(16, "split-screen_treatment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(17, "Treatment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(18, "tuned_all_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(19, "tuned_all_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(20, "tuned_none_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(21, "tuned_none_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(22, "tuned_start_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(23, "tuned_start_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(24, "tuned_stop_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(25, "tuned_stop_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(26, "Designations-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(27, "pdf_page.png");
            // 
            // m_ctrlMenuImages
            // 
            this.m_ctrlMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlMenuImages.ImageStream")));
            this.m_ctrlMenuImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlMenuImages.Images.SetKeyName(0, "Preferences_Main.png");
            this.m_ctrlMenuImages.Images.SetKeyName(1, "send_to_live.png");
            this.m_ctrlMenuImages.Images.SetKeyName(2, "add-notebook.png");
            this.m_ctrlMenuImages.Images.SetKeyName(3, "double_checkmark.png");
            this.m_ctrlMenuImages.Images.SetKeyName(4, "checkmark.png");
            // 
            // m_ctrlDockAreaLeft
            // 
            this.m_ctrlDockAreaLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaLeft.BackColor =System.Drawing.Color.FromArgb( 191, 219, 255 );
            this.m_ctrlDockAreaLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.m_ctrlDockAreaLeft.ForeColor =System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaLeft.Location = new System.Drawing.Point(0, 56);
            this.m_ctrlDockAreaLeft.Name = "m_ctrlDockAreaLeft";
            this.m_ctrlDockAreaLeft.Size = new System.Drawing.Size(0, 209);
            this.m_ctrlDockAreaLeft.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlToolbar
            // 
            this.m_ctrlToolbar.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
            this.m_ctrlToolbar.DesignerFlags = 1;
            this.m_ctrlToolbar.DockWithinContainer = this;
            this.m_ctrlToolbar.ImageListSmall = this.m_ctrlMenuImages;
            this.m_ctrlToolbar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlToolbar.SettingsKey = "CVCaseTree.m_ctrlToolbar";
            this.m_ctrlToolbar.ShowFullMenusDelay = 500;
            this.m_ctrlToolbar.ShowToolTips = false;
            this.m_ctrlToolbar.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            // 
            // _MediaToolbar_Toolbar
            // 
            mediaToolbar.DockedColumn = 0;
            mediaToolbar.DockedRow = 1;
            mediaHelpMenu.InstanceProps.RecentlyUsed = false;
            mediaGoLabel.InstanceProps.Width = 52;
            mediaToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mediaHelpMenu,
            mediaGoLabel,
            mediaGoTo});
            mediaToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mediaToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            mediaToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            mediaToolbar.ShowInToolbarList = false;
            mediaToolbar.Text = "MediaBar";
            // 
            // _NotebookToolbar_Toolbar
            // 
            notebookToolbar.DockedColumn = 0;
            notebookToolbar.DockedRow = 0;
            notebookToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            notebookHelpMenu,
            notebookNewButton});
            notebookToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            notebookToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            notebookToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            notebookToolbar.ShowInToolbarList = false;
            notebookToolbar.Text = "NotebookBar";
            // 
            // m_ctrlToolbar
            // 
            this.m_ctrlToolbar.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mediaToolbar,
            notebookToolbar});
            treeContextMenu.InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
            treeContextMenu.SharedProps.Caption = "ContextMenu";
            fileExplorerButton.InstanceProps.IsFirstInGroup = true;
            printButton.InstanceProps.IsFirstInGroup = true;
            copyButton.InstanceProps.IsFirstInGroup = true;
            deleteButton.InstanceProps.IsFirstInGroup = true;
            deleteMenu.InstanceProps.IsFirstInGroup = true;
            reportsMenu.InstanceProps.IsFirstInGroup = true;
            importMenu.InstanceProps.IsFirstInGroup = true;
            insertNewDesignationsButton.InstanceProps.IsFirstInGroup = true;
            insertNewMenu.InstanceProps.IsFirstInGroup = true;
            insertBeforeDesignationsButton.InstanceProps.IsFirstInGroup = true;
            newMenu.InstanceProps.IsFirstInGroup = true;
            addToLiveNotebookButton.InstanceProps.IsFirstInGroup = true;
            highlighterMenu.InstanceProps.IsFirstInGroup = true;
            renumberBarcodesButton.InstanceProps.IsFirstInGroup = true;
            scrubberMenu.InstanceProps.IsFirstInGroup = true;
            treeContextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            liveButton,
            setLiveNotebookButton,
            fileExplorerButton,
            printButton,
            copyButton,
            pasteButton,
            pasteBeforeButton,
            pasteAfterButton,
            deleteButton,
            deleteMenu,
            reportsMenu,
            importMenu,
            exportMenu,
            insertNewDesignationsButton,
            insertNewMenu,
            insertBeforeMenu,
            insertAfterMenu,
            insertBeforeDesignationsButton,
            insertAfterDesignationsButton,
            newMenu,
            insertBefore3Menu,
            insertAfter3Menu,
            addToLiveNotebookButton,
            addToPresentatationButton,
            highlighterMenu,
            showScrollingTextButton,
            hideScrollingTextButton,
            autoAdvanceRateMenu,
            splitDepoRunButton,
            renumberBarcodesButton,
            sortBarcodesButton,
            sortTimeDesgnButton,
            sortHighlighterDesgnButton,
            sortNotebookMenu,
            optimizeButton,
            scrubberMenu});
            prefsButton_appearance.Image = 0;
            prefsButton.SharedProps.AppearancesSmall.Appearance = prefsButton_appearance;
            prefsButton.SharedProps.Caption = "Preferences ...";
            prefsButton.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            deleteButton_appearance.Image = 6;
            deleteRecordButton.SharedProps.AppearancesSmall.Appearance = deleteButton_appearance;
            deleteRecordButton.SharedProps.Caption = "Delete From Database";
            insertNew.SharedProps.Caption = "New";
            copyBarcodes.SharedProps.Caption = "Copy";
            pasteBarcodes.SharedProps.Caption = "Paste";
            pasteBeforeBarcodes.SharedProps.Caption = "Paste Before";
            pasteAfterBarcodes.SharedProps.Caption = "Paste After";
            rearrangeBarcodesButton_appearance.Image = 16;
            renumberBarcodes.SharedProps.AppearancesSmall.Appearance = rearrangeBarcodesButton_appearance;
            renumberBarcodes.SharedProps.Caption = "Renumber IDs";
            newMenu2.SharedProps.Caption = "New";
            newMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newNotebookButton,
            newDepoRunButton,
            newPresentationButton,
            newBarcodes});
            insertNotebookButton_appearance.Image = 2;
            insertNewNotebookButton.SharedProps.AppearancesSmall.Appearance = insertNotebookButton_appearance;
            insertNewNotebookButton.SharedProps.Caption = "Notebook";
            insertNewNotebookButton.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            insertDocumentButton_appearance.Image = 22;
            insertNewDocumentButton.SharedProps.AppearancesSmall.Appearance = insertDocumentButton_appearance;
            insertNewDocumentButton.SharedProps.Caption = "Document ...";
            insertAudioVisualButton_appearance.Image = 26;
            insertNewAudioVisualButton.SharedProps.AppearancesSmall.Appearance = insertAudioVisualButton_appearance;
            insertNewAudioVisualButton.SharedProps.Caption = "Audio Visual ...";
            insertPresentationButton_appearance.Image = 28;
            insertNewPresentationButton.SharedProps.AppearancesSmall.Appearance = insertPresentationButton_appearance;
            insertNewPresentationButton.SharedProps.Caption = "Presentation";
            presentationInsertBeforeMenu.SharedProps.Caption = "Insert Before";
            presentationInsertBeforeMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            beforeNotebookButton,
            beforeDepoRunButton,
            beforePresentationButton,
            beforeBarcodesButton});
            presentationInsertAfterMenu.SharedProps.Caption = "Insert After";
            presentationInsertAfterMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            afterNotebookButton,
            afterDepoRunButton,
            afterPresentationButton,
            afterBarcodesButton});
            before4NotebookButton_appearance.Image = 21;
            before4NotebookButton.SharedProps.AppearancesSmall.Appearance = before4NotebookButton_appearance;
            before4NotebookButton.SharedProps.Caption = "Notebook";
            before4DocumentButton_appearance.Image = 22;
            before4DocumentButton.SharedProps.AppearancesSmall.Appearance = before4DocumentButton_appearance;
            before4DocumentButton.SharedProps.Caption = "Document ...";
            before4AudioVisualButton_appearance.Image = 26;
            before4AudioVisualButton.SharedProps.AppearancesSmall.Appearance = before4AudioVisualButton_appearance;
            before4AudioVisualButton.SharedProps.Caption = "Audio Visual ...";
            before4PresentationButton_appearance.Image = 28;
            before4PresentationButton.SharedProps.AppearancesSmall.Appearance = before4PresentationButton_appearance;
            before4PresentationButton.SharedProps.Caption = "Presentation";
            after4NotebookButton_appearance.Image = 21;
            after4NotebookButton.SharedProps.AppearancesSmall.Appearance = after4NotebookButton_appearance;
            after4NotebookButton.SharedProps.Caption = "Notebook";
            after4DocumentButton_appearance.Image = 22;
            after4DocumentButton.SharedProps.AppearancesSmall.Appearance = after4DocumentButton_appearance;
            after4DocumentButton.SharedProps.Caption = "Document ...";
            after4AudioVisualButton.SharedProps.Caption = "Audio Visual ...";
            after4PresentationButton_appearance.Image = 28;
            after4PresentationButton.SharedProps.AppearancesSmall.Appearance = after4PresentationButton_appearance;
            after4PresentationButton.SharedProps.Caption = "Presentation";
            presentationNewMenu.SharedProps.Caption = "New";
            presentationNewDesignations.InstanceProps.IsFirstInGroup = true;
            presentationNewMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            presentationNewPresentation,
            presentationNewDesignations,
            presentationNewClips,
            presentationNewBarcodes});
            liveButton3_appearance.Image = 1;
            liveButton3.SharedProps.AppearancesSmall.Appearance = liveButton3_appearance;
            liveButton3.SharedProps.Caption = "Open in OblaRo Live";
            rotateClockwisButton_appearance.Image = 50;
            rotateClockwisButton.SharedProps.AppearancesSmall.Appearance = rotateClockwisButton_appearance;
            rotateClockwisButton.SharedProps.Caption = "Rotate Clockwise";
            rotateCounterClockwisButton_appearance.Image = 51;
            rotateCounterClockwisButton.SharedProps.AppearancesSmall.Appearance = rotateCounterClockwisButton_appearance;
            rotateCounterClockwisButton.SharedProps.Caption = "Rotate Counter-Clockwise";
            prefsButton2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.SeparateDropDownButton;
            prefsButton2_appearance.Image = 0;
            prefsButton2.SharedProps.AppearancesSmall.Appearance = prefsButton2_appearance;
            prefsButton2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnly;
            sortIDButton.InstanceProps.IsFirstInGroup = true;
            asendingButton.InstanceProps.IsFirstInGroup = true;
            prefsButton2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            showIdButton,
            showNameButton,
            showBatesButton,
            sortIDButton,
            sortNameButton,
            sortDateButton,
            asendingButton});
            sortIDButton2.SharedProps.Caption = "Sort On ID";
            sortDateButton2.SharedProps.Caption = "Sort On Last Modified";
            showIdButton2.SharedProps.Caption = "Show ID";
            showNameButton2.SharedProps.Caption = "Show Name";
            showBatesButton2.SharedProps.Caption = "Show Bates Numbers";
            ascendingButton2.SharedProps.Caption = "Sort Ascending";
            printButton2.SharedProps.Caption = "Print";
            insertNewDesignationsButton3.SharedProps.Caption = "Designations ...";
            insertBeforeDesignationsButton4.SharedProps.Caption = "Designations ...";
            insertAfterDesignationsButton6.SharedProps.Caption = "Designations ...";
            presentationBeforeMenu.SharedProps.Caption = "Insert Before";
            presentationBeforeMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newDesignations,
            newClip,
            newBarcodes2});
            presentationAfterMenu.SharedProps.Caption = "Insert After";
            presentationAfterMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newDesignations2,
            newClip2,
            newBarcodes3});
            insertNewBarcodesButton3.SharedProps.Caption = "Media IDs ...";
            insertBeforeBarcodesButton4.SharedProps.Caption = "Media IDs ...";
            insertAfterBarcodesButton6.SharedProps.Caption = "Media IDs ...";
            insertNewClipsButton3.SharedProps.Caption = "Clips ...";
            insertBeforeClipsButton4.SharedProps.Caption = "Clips ...";
            insertAfterClipsButton6.SharedProps.Caption = "Clips ...";
            importMenu2.SharedProps.Caption = "Import";
            importAsciiPresentationButton.InstanceProps.IsFirstInGroup = true;
            importAsciiNotebookButton.InstanceProps.IsFirstInGroup = true;
            importAsciiBatesButton.InstanceProps.IsFirstInGroup = true;
            importMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            importAsciiDesignationsButton2,
            importXmlDesignationsButton2,
            importTextMapDepoRunsButton,
            importAsciiPresentationButton,
            importXmlPresentationButton,
            importAsciiNotebookButton,
            importXmlNotebookButton,
            importAsciiBatesButton,
            importAsciiNamesButton});
            exportMenu2.SharedProps.Caption = "Export";
            exportAsciiNotebookButton.InstanceProps.IsFirstInGroup = true;
            exportMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            exportAsciiPresentationButton,
            exportXmlPresentationButton,
            exportEdlPresentationButton,
            exportVideoPresentationButton,
            exportTextMapPresentationButton,
            exportAsciiNotebookButton,
            exportXmlNotebookButton});
            exportAsciiPresentationsButton2.SharedProps.Caption = "Presentation/Designation List To Text File(s) ...";
            exportAsciiPresentations.SharedProps.Caption = "Presentations From Text File(s) ...";
            exportEdlPresentationButton2_appearance.Image = 5;
            exportEdlPresentationButton2.SharedProps.AppearancesSmall.Appearance = exportEdlPresentationButton2_appearance;
            exportEdlPresentationButton2.SharedProps.Caption = "Presentation/Designation List To EDL Files(s) ...";
            exportTextMapDesignationButton2.SharedProps.Caption = "Designation List To TextMap Annotations File ...";
            mediaGoTo2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            mediaGoTo2.SharedProps.Spring = true;
            mediaGoLabel7_appearance.TextHAlignAsString = "Left";
            mediaGoLabel7.SharedProps.AppearancesSmall.AppearanceOnToolbar = mediaGoLabel7_appearance;
            mediaGoLabel7.SharedProps.Caption = "Go To :";
            mediaGoLabel7.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            highlighterMenu2_appearance.Image = 13;
            highlighterMenu2.SharedProps.AppearancesSmall.Appearance = highlighterMenu2_appearance;
            highlighterMenu2.SharedProps.Caption = "Assign Highlighter";
            highlighterMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            highlighterButton11,
            highlighterButton2,
            highlighterButton4,
            highlighterButton3,
            highlighterButton5,
            highlighterButton6,
            highlighterButton7,
            highlighterButton8});
            highlighterButton.SharedProps.Caption = "Highlighter 1";
            highlighterButton2_2.SharedProps.Caption = "Highlighter 2";
            highlighterButton3_2.SharedProps.Caption = "Highlighter 3";
            highlighterButton4_2.SharedProps.Caption = "Highlighter 4";
            highlighterButton5_2.SharedProps.Caption = "Highlighter 5";
            highlighterButton6_2.SharedProps.Caption = "Highlighter 6";
            highlighterButton7_2.SharedProps.Caption = "Highlighter 7";
            autoAdvanceMenu2.SharedProps.Caption = "Automatic Advance";
            autoAdvanceMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            enableButton2,
            autoAdvanceRateEdit2});
            autoAdvanceRateEdit.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            autoAdvanceRateEdit.MaskInput = "-nnn";
            autoAdvanceRateEdit.SharedProps.Caption = "Wait Time (sec)";
            enableButton.SharedProps.Caption = "Enable Auto-Advance";
            showScrollingTextButton4_appearance.Image = 12;
            showScrollingTextButton4.SharedProps.AppearancesSmall.Appearance = showScrollingTextButton4_appearance;
            showScrollingTextButton4.SharedProps.Caption = "Show Scrolling Text";
            hideScrollingTextButton4_appearance.Image = 11;
            hideScrollingTextButton4.SharedProps.AppearancesSmall.Appearance = hideScrollingTextButton4_appearance;
            hideScrollingTextButton4.SharedProps.Caption = "Hide Scrolling Text";
            sortDesignationsHighlighter_appearance.Image = 14;
            sortDesignationsHighlighter.SharedProps.AppearancesSmall.Appearance = sortDesignationsHighlighter_appearance;
            sortDesignationsHighlighter.SharedProps.Caption = "Sort Designations By Highlighter";
            splitDesignationsButton2.SharedProps.Caption = "Split Designation List";
            sortDesignationsTime_appearance.Image = 15;
            sortDesignationsTime.SharedProps.AppearancesSmall.Appearance = sortDesignationsTime_appearance;
            sortDesignationsTime.SharedProps.Caption = "Sort Designations By PG/LN";
            setOblaRoLiveButton_appearance.Image = 17;
            setOblaRoLiveButton.SharedProps.AppearancesSmall.Appearance = setOblaRoLiveButton_appearance;
            setOblaRoLiveButton.SharedProps.Caption = "Set OblaRo Live Notebook";
            exportAsciiNotebookButton3_appearance.Image = 18;
            exportAsciiNotebookButton3.SharedProps.AppearancesSmall.Appearance = exportAsciiNotebookButton3_appearance;
            exportAsciiNotebookButton3.SharedProps.Caption = "Notebook(s) To Text File(s) ...";
            importAsciiNotebookButton3_appearance.Image = 18;
            importAsciiNotebookButton3.SharedProps.AppearancesSmall.Appearance = importAsciiNotebookButton3_appearance;
            importAsciiNotebookButton3.SharedProps.Caption = "Notebook(s) From Text File(s) ...";
            sortNameNotebookButton.SharedProps.Caption = "Sort Notebook by Name";
            sortIDNotebookButton.SharedProps.Caption = "Sort Notebook by ID";
            sortDateNotebookButton.SharedProps.Caption = "Sort Notebook by Date";
            sortNotebookMenu2.SharedProps.Caption = "Sort Notebook";
            sortNotebookMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            sortIDNotebookButton2,
            sortNameNotebookButton2,
            sortDateNotebookButton2});
            reportsMenu2.SharedProps.Caption = "Reports";
            reportsMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            reportRunButton,
            reportTranscriptButton});
            reportRunButton2.SharedProps.Caption = "Designation List ...";
            reportTranscriptButton2.SharedProps.Caption = "Transcript ...";
            highlighterButton8_2.SharedProps.Caption = "Highlighter 8";
            exportXmlNotebookButton2_appearance.Image = 18;
            exportXmlNotebookButton2.SharedProps.AppearancesSmall.Appearance = exportXmlNotebookButton2_appearance;
            exportXmlNotebookButton2.SharedProps.Caption = "Notebook(s) To XML File(s) ...";
            importXmlNotebookButton2_appearance.Image = 18;
            importXmlNotebookButton2.SharedProps.AppearancesSmall.Appearance = importXmlNotebookButton2_appearance;
            importXmlNotebookButton2.SharedProps.Caption = "Notebook(s) From XML File(s) ...";
            exportXmlPresentationButton2.SharedProps.Caption = "Presentation/Designation List To XML File(s) ...";
            importXmlPresentationButton2.SharedProps.Caption = "Presentations From XML File(s) ...";
            scrubberMenu3.SharedProps.Caption = "Document Cleanup";
            rotatePageClockwiseButton.InstanceProps.IsFirstInGroup = true;
            scrubberMenu3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            deskewPictureButton,
            removeHolePunchButton,
            rotatePageClockwiseButton,
            rotatePageCounterClockwiseButton,
            rotatePageAngleButton,
            rotateAngleEdit});
            deskewPictureButton2.SharedProps.Caption = "Deskew";
            removeHolePunchButton2.SharedProps.Caption = "Remove Hole Punches";
            rotatePageAngleButton2.SharedProps.Caption = "Rotate";
            rotateAngleEdit2.MaskInput = "{double:-3.1}";
            rotateAngleEdit2.SharedProps.Caption = "Set Rotation";
            rotateAngleEdit2.SpinButtonDisplayStyle = Infragistics.Win.SpinButtonDisplayStyle.OnRight;
            insertNewBarcodesButton.SharedProps.Caption = "Media IDs ...";
            insertBeforeBarcodesButton.SharedProps.Caption = "Media IDs ...";
            insertAfterBarcodesButton.SharedProps.Caption = "Media IDs ...";
            exportVideoPresentationButton3_appearance.Image = 5;
            exportVideoPresentationButton3.SharedProps.AppearancesSmall.Appearance = exportVideoPresentationButton3_appearance;
            exportVideoPresentationButton3.SharedProps.Caption = "Presentation/Designation List To Video Files(s) ...";
            deleteFromDiskButton_appearance.Image = 6;
            deleteFromDiskButton.SharedProps.AppearancesSmall.Appearance = deleteFromDiskButton_appearance;
            deleteFromDiskButton.SharedProps.Caption = "Delete From Database and Disk";
            deleteMenu3.SharedProps.Caption = "Delete";
            deleteMenu3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            deleteRecordButton2,
            deleteFromDiskButton2});
            importAsciiBatesButton2_appearance.Image = 18;
            importAsciiBatesButton2.SharedProps.AppearancesSmall.Appearance = importAsciiBatesButton2_appearance;
            importAsciiBatesButton2.SharedProps.Caption = "Bates Numbers From Text File(s) ...";
            importAsciiNamesButton3.SharedProps.AppearancesSmall.Appearance = importAsciiBatesButton2_appearance;
            importAsciiNamesButton3.SharedProps.Caption = "Names From Text File(s) ...";
            deleteRecordButton4.SharedProps.Caption = "Delete";
            fileExplorerButton2.SharedProps.Caption = "Open in Windows File Explorer";
            sortNameButton2.SharedProps.Caption = "Sort On Name";
            importAsciiDepoRunButton.SharedProps.Caption = "Designations From Text File(s) ...";
            importXMLDepoRuns.SharedProps.Caption = "Designations From XML File(s) ...";
            importTextMapDepoRuns.SharedProps.Caption = "TextMap Annotations File ...";
            sortBarcodesButton2_appearance.Image = 15;
            sortBarcodesButton2.SharedProps.AppearancesSmall.Appearance = sortBarcodesButton2_appearance;
            sortBarcodesButton2.SharedProps.Caption = "Sort All By ID";
            optimizeButton2.SharedProps.Caption = "Optimize Page(s) Now";
            insertAfterDesignationButton_appearance.Image = 28;
            insertAfterDesignationButton.SharedProps.AppearancesSmall.Appearance = insertAfterDesignationButton_appearance;
            insertAfterDesignationButton.SharedProps.Caption = "Designation List";
            insertNewDesignationsButton2_appearance.Image = 28;
            insertNewDesignationsButton2.SharedProps.AppearancesSmall.Appearance = insertNewDesignationsButton2_appearance;
            insertNewDesignationsButton2.SharedProps.Caption = "Designation List";
            insertBeforeDesignationsButton3_appearance.Image = 28;
            insertBeforeDesignationsButton3.SharedProps.AppearancesSmall.Appearance = insertBeforeDesignationsButton3_appearance;
            insertBeforeDesignationsButton3.SharedProps.Caption = "Designation List";
            insertNewPresentationButton2.SharedProps.Caption = "New Presentation";
            groupHeaderAddMenu.SharedProps.Caption = "GroupHeaderAddMenu";
            groupHeaderAddMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            groupHeaderAddNewButton,
            groupHeaderAddXmlButton,
            groupHeaderAddAsciiButton,
            groupHeaderAddTextXmlButton});
            groupHeaderAddXmlButton.InstanceProps.IsFirstInGroup = true;
            groupHeaderAddNewButton2.SharedProps.Caption = "GroupHeaderAddNew";
            groupHeaderAddXmlButton2.SharedProps.Caption = "GroupHeaderImportXml";
            groupHeaderAddAsciiButton2.SharedProps.Caption = "GroupHeaderImportAscii";
            groupHeaderAddTextXmlButton2.SharedProps.Caption = "GroupHeaderImportTextMap";
            addToLiveNotebookButton2.SharedProps.Caption = "Add To Live Notebook";
            addToPresentatationButton2.SharedProps.Caption = "Add To Active Presentation";
            beforeDepoRunButton2.SharedProps.Caption = "Insert Designations Before ...";
            afterDepoRunButton2.SharedProps.Caption = "Insert Designations After ...";
            // 
            // m_ctrlToolbar
            // 
            this.m_ctrlToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            treeContextMenu,
            prefsButton,
            deleteRecordButton,
            insertNew,
            copyBarcodes,
            pasteBarcodes,
            pasteBeforeBarcodes,
            pasteAfterBarcodes,
            renumberBarcodes,
            newMenu2,
            insertNewNotebookButton,
            insertNewDocumentButton,
            insertNewAudioVisualButton,
            insertNewPresentationButton,
            presentationInsertBeforeMenu,
            presentationInsertAfterMenu,
            before4NotebookButton,
            before4DocumentButton,
            before4AudioVisualButton,
            before4PresentationButton,
            after4NotebookButton,
            after4DocumentButton,
            after4AudioVisualButton,
            after4PresentationButton,
            presentationNewMenu,
            liveButton3,
            rotateClockwisButton,
            rotateCounterClockwisButton,
            prefsButton2,
            sortIDButton2,
            sortDateButton2,
            showIdButton2,
            showNameButton2,
            showBatesButton2,
            ascendingButton2,
            printButton2,
            insertNewDesignationsButton3,
            insertBeforeDesignationsButton4,
            insertAfterDesignationsButton6,
            presentationBeforeMenu,
            presentationAfterMenu,
            insertNewBarcodesButton3,
            insertBeforeBarcodesButton4,
            insertAfterBarcodesButton6,
            insertNewClipsButton3,
            insertBeforeClipsButton4,
            insertAfterClipsButton6,
            importMenu2,
            exportMenu2,
            exportAsciiPresentationsButton2,
            exportAsciiPresentations,
            exportEdlPresentationButton2,
            exportTextMapDesignationButton2,
            mediaGoTo2,
            mediaGoLabel7,
            highlighterMenu2,
            highlighterButton,
            highlighterButton2_2,
            highlighterButton3_2,
            highlighterButton4_2,
            highlighterButton5_2,
            highlighterButton6_2,
            highlighterButton7_2,
            autoAdvanceMenu2,
            autoAdvanceRateEdit,
            enableButton,
            showScrollingTextButton4,
            hideScrollingTextButton4,
            sortDesignationsHighlighter,
            splitDesignationsButton2,
            sortDesignationsTime,
            setOblaRoLiveButton,
            exportAsciiNotebookButton3,
            importAsciiNotebookButton3,
            sortNameNotebookButton,
            sortIDNotebookButton,
            sortDateNotebookButton,
            sortNotebookMenu2,
            reportsMenu2,
            reportRunButton2,
            reportTranscriptButton2,
            highlighterButton8_2,
            exportXmlNotebookButton2,
            importXmlNotebookButton2,
            exportXmlPresentationButton2,
            importXmlPresentationButton2,
            scrubberMenu3,
            deskewPictureButton2,
            removeHolePunchButton2,
            rotatePageAngleButton2,
            rotateAngleEdit2,
            insertNewBarcodesButton,
            insertBeforeBarcodesButton,
            insertAfterBarcodesButton,
            exportVideoPresentationButton3,
            deleteFromDiskButton,
            deleteMenu3,
            importAsciiBatesButton2,
            importAsciiNamesButton3,
            deleteRecordButton4,
            fileExplorerButton2,
            sortNameButton2,
            importAsciiDepoRunButton,
            importXMLDepoRuns,
            importTextMapDepoRuns,
            sortBarcodesButton2,
            optimizeButton2,
            insertAfterDesignationButton,
            insertNewDesignationsButton2,
            insertBeforeDesignationsButton3,
            insertNewPresentationButton2,
            groupHeaderAddMenu,
            groupHeaderAddNewButton2,
            groupHeaderAddXmlButton2,
            groupHeaderAddAsciiButton2,
            groupHeaderAddTextXmlButton2,
            addToLiveNotebookButton2,
            addToPresentatationButton2,
            beforeDepoRunButton2,
            afterDepoRunButton2});
            // 
            // m_ctrlToolbar
            // 
            this.m_ctrlToolbar.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.OnUltraAfterCloseup);
            this.m_ctrlToolbar.AfterToolEnterEditMode += new Infragistics.Win.UltraWinToolbars.AfterToolEnterEditModeEventHandler(this.OnUltraAfterToolEnterEditMode);
            this.m_ctrlToolbar.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.OnUltraBeforeDropDown);
            this.m_ctrlToolbar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnUltraToolClick);
            this.m_ctrlToolbar.ToolKeyDown += new Infragistics.Win.UltraWinToolbars.ToolKeyEventHandler(this.OnUltraToolKeyDown);
            // 
            // m_ctrlDockAreaRight
            // 
            this.m_ctrlDockAreaRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaRight.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.m_ctrlDockAreaRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.m_ctrlDockAreaRight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaRight.Location = new System.Drawing.Point(316, 56);
            this.m_ctrlDockAreaRight.Name = "m_ctrlDockAreaRight";
            this.m_ctrlDockAreaRight.Size = new System.Drawing.Size(0, 209);
            this.m_ctrlDockAreaRight.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlDockAreaTop
            // 
            this.m_ctrlDockAreaTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaTop.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.m_ctrlDockAreaTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.m_ctrlDockAreaTop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaTop.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlDockAreaTop.Name = "m_ctrlDockAreaTop";
            this.m_ctrlDockAreaTop.Size = new System.Drawing.Size(316, 56);
            this.m_ctrlDockAreaTop.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlDockAreaBottom
            // 
            this.m_ctrlDockAreaBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaBottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.m_ctrlDockAreaBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.m_ctrlDockAreaBottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaBottom.Location = new System.Drawing.Point(0, 265);
            this.m_ctrlDockAreaBottom.Name = "m_ctrlDockAreaBottom";
            this.m_ctrlDockAreaBottom.Size = new System.Drawing.Size(316, 0);
            this.m_ctrlDockAreaBottom.ToolbarsManager = this.m_ctrlToolbar;
            // 
            // m_ctrlStatusBar
            // 
            statusBarAppearance.TextHAlignAsString = "Left";
            this.m_ctrlStatusBar.Appearance = statusBarAppearance;
            this.m_ctrlStatusBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsXPStyleControl;
            this.m_ctrlStatusBar.Location = new System.Drawing.Point(0, 265);
            this.m_ctrlStatusBar.Name = "m_ctrlStatusBar";
            this.m_ctrlStatusBar.Size = new System.Drawing.Size(316, 23);
            this.m_ctrlStatusBar.TabIndex = 5;
            this.m_ctrlStatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.OutlookExpress2003;
            this.m_ctrlStatusBar.WrapText = false;
            this.m_ctrlStatusBar.MouseLeave += new System.EventHandler(this.OnStatusBarMouseLeave);
            this.m_ctrlStatusBar.MouseHover += new System.EventHandler(this.OnStatusBarMouseHover);
            // 
            // m_ctrlToolTip
            // 
            toolTipAppearance.TextHAlignAsString = "Right";
            this.m_ctrlToolTip.Appearance = toolTipAppearance;
            this.m_ctrlToolTip.AutoPopDelay = 10000;
            this.m_ctrlToolTip.ContainingControl = this;
            this.m_ctrlToolTip.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            this.m_ctrlToolTip.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Office2007;
            // 
            // m_caseTree
            // 
            this.m_caseTree.AllowDrop = true;
            ultraTreeColumnSet1.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.m_caseTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.m_ctrlToolbar.SetContextMenuUltra(this.m_caseTree, "ContextMenu");
            this.m_caseTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_caseTree.HideSelection = false;
            this.m_caseTree.ImageList = this.m_ctrlNodeImages;
            this.m_caseTree.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_caseTree.Location = new System.Drawing.Point(0, 56);
            this.m_caseTree.MLClearSelections = false;
            this.m_caseTree.MRClearSelections = false;
            this.m_caseTree.MRSelect = false;
            this.m_caseTree.Name = "m_caseTree";
            treeOverride.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
            treeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeOverride.UseEditor = Infragistics.Win.DefaultableBoolean.True;
            this.m_caseTree.Override = treeOverride;
            this.m_caseTree.Size = new System.Drawing.Size(316, 209);
            this.m_caseTree.TabIndex = 0;
            this.m_caseTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.OnTreeAfterCheck);
            this.m_caseTree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.OnTreeAfterCollapse);
            this.m_caseTree.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.OnTreeAfterExpand);
            this.m_caseTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.OnTreeAfterSelect);
            this.m_caseTree.BeforeCollapse += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.OnTreeBeforeCollapse);
            this.m_caseTree.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.OnTreeBeforeLabelEdit);
            this.m_caseTree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.OnTreeBeforeExpand);
            this.m_caseTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.OnTreeBeforeSelect);
            this.m_caseTree.SelectionDragStart += new System.EventHandler(this.OnTreeSelectionDragStart);
            this.m_caseTree.ValidateLabelEdit += new Infragistics.Win.UltraWinTree.ValidateLabelEditEventHandler(this.OnTreeValidateLabelEdit);
            this.m_caseTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.m_caseTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.m_caseTree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.m_caseTree.DragLeave += new System.EventHandler(this.OnDragLeave);
            this.m_caseTree.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.OnQueryContinueDrag);
            this.m_caseTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseClick);
            this.m_caseTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseDoubleClick);
            this.m_caseTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseDown);
            // 
            // CVCaseTree
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.m_caseTree);
            this.Controls.Add(this.m_ctrlDockAreaLeft);
            this.Controls.Add(this.m_ctrlDockAreaRight);
            this.Controls.Add(this.m_ctrlDockAreaBottom);
            this.Controls.Add(this.m_ctrlStatusBar);
            this.Controls.Add(this.m_ctrlDockAreaTop);
            this.Name = "CVCaseTree";
            this.Size = new System.Drawing.Size(316, 288);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion //------------------- Windows Form Designer generated code ---------------------

    }
}
