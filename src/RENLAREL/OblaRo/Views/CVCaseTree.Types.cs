/*
 * Declares the nested command, drop-command and drop-destination types of the case tree.
 * ECaseTreeCommands member names double as toolbar tool keys, because the code looks up tools and
 * opens popups by a member's ToString() and builds "AssignHighlighter{n}" keys. Renaming a member
 * therefore changes the key it matches.
 */
namespace RENLAREL.OblaRo.Views
{
	using System.Data.SqlTypes;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using RENLAREL.OblaRo.Base;
	using RENLAREL.OblaRo.Common;
	using RENLAREL.OblaRo.Controls;
	using RENLAREL.OblaRo.Database;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinTree;

	public partial class CVCaseTree : RENLAREL.OblaRo.Base.Views.COCBaseView
	{

		#region Types

		/// <summary>
		/// Commands of the tree's menus, toolbars, keyboard keys and accelerators. Invalid means
		/// "no command" in OnKeyDown, OnPressAccelerator and OnMediaBarExport.
		/// </summary>
		protected enum ECaseTreeCommands
		{
			Invalid,

			// root node(s)
			OblaRoLive,
			New,
			Copy,
			Paste,
			PasteBefore,
			PasteAfter,
			Print,

			// Groups
			NewMenu,
			NewNotebook,
			NewDocument,
			NewAudioVisual,
			NewPresentation,
			NewDepoRun,
			NewBarcodes,

			InsertBeforeMenu,
			InsertNotebookBefore,
			InsertDocumentBefore,
			InsertAudioVisualBefore,
			InsertPresentationBefore,
			InsertDepoRunBefore,
			InsertBarcodesBefore,

			InsertAfterMenu,
			InsertNotebookAfter,
			InsertDocumentAfter,
			InsertAudioVisualAfter,
			InsertPresentationAfter,
			InsertDepoRunAfter,
			InsertBarcodesAfter,

			DepoRunBeforeDesignations,
			DepoRunAfterDesignations,

			// presentations run
			PresentationNewMenu,
			PresentationNewPresentation,
			PresentationNewDesignations,
			PresentationNewClips,
			PresentationNewBarcodes,
			PresentationBeforeMenu,
			PresentationBeforeDesignations,
			PresentationBeforeClips,
			PresentationBeforeBarcodes,
			PresentationAfterMenu,
			PresentationAfterDesignations,
			PresentationAfterClips,
			PresentationAfterBarcodes,

			PreferencesMenu,
			ShowL1ID,
			ShowL1Name,
			ShowL2BatesNumber,
			SortL1ID,
			SortL1Name,
			SortL1Date,
			SortL1Ascending,

			ImportMenu,
			ImportAsciiPresentations,
			ImportAsciiDepoRuns,
			ImportAsciiNotebooks,
			ImportAsciiNames,
			ImportAsciiBates,
			ImportTextMapDepoRuns,
			ImportXMLPresentations,
			ImportXMLDepoRuns,
			ImportXMLNotebooks,

			ExportMenu,
			ExportAsciiPresentations,
			ExportAsciiNotebooks,
			ExportXMLPresentations,
			ExportXMLNotebooks,
			ExportEDLPresentations,
			ExportTextMapDepoRuns,
			ExportVideoPresentations,

			/// <summary>
			/// These tools are found by the key "AssignHighlighter" plus a 1-based highlighter
			/// index built in OnUltraBeforeHighlightersMenu.
			/// </summary>
			AssignHighlighterMenu,
			AssignHighlighter1,
			AssignHighlighter2,
			AssignHighlighter3,
			AssignHighlighter4,
			AssignHighlighter5,
			AssignHighlighter6,
			AssignHighlighter7,
			AssignHighlighter8,

			ShowScrollingText,
			HideScrollingText,

			AutoAdvanceMenu,
			SplitDepoRun,
			SetAutoAdvance,
			SetAutoWaitSeconds,
			RenumberBarcodes,
			SortDesignationsTime,
			SortDesignationsHighlighter,

			SortNotebookMenu,
			SortNotebookByDate,
			SortNotebookByID,
			SortNotebookByName,

			SortScenesBarcode,

			SetLiveNotebook,

			ReportsMenu,
			ReportPresentationRun,
			ReportTranscript,

			/// <summary>
			/// The rotate, deskew and hole-punch members each map to a single Actions bit in
			/// OnCmdScrubber; Rotation is the field filled from the scrubber page-rotation setting.
			/// </summary>
			ScrubberMenu,
			Rotate,
			RotateCW,
			RotateCCW,
			Rotation,
			Deskew,
			RemoveHolePunches,

			Delete,
			DeleteMenu,
			DeleteRecords,
			DeleteRecordsAndFiles,

			SetGoToActive,

			WinFileExplorer,

			AddToLiveNotebook,
			AddToActivePresentation,

			GroupHeaderAddMenu,
			GroupHeaderAddNew,
			GroupHeaderImportXml,
			GroupHeaderImportAscii,
			GroupHeaderImportTextMap,

			RotateSmallCW,
			RotateSmallCCW,
			RotateLargeCW,
			RotateLargeCCW,

			OptimizePageNow
		};


		/// <summary>
		/// What a drop does with the dragged items; None means no drop action is pending.
		/// </summary>
		protected enum ECaseTreeDropCommands
		{
			None,
			Reorder,
			Add,
			InsertBefore,
			InsertAfter,
			MoveInto,
			MoveBefore,
			MoveAfter
		};


		/// <summary>
		/// Pending drop state held in m_dropDestination. The drag-start handlers reset node and
		/// eCommand, and the constructor sets bDraggingMedia true and bAllNotebooks false.
		/// </summary>
		protected struct STreeDropDestination
		{
			public RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions ePosition;
			public CVCaseTree.ECaseTreeDropCommands eCommand;
			/// <summary>
			/// Target node of the drop; null while there is no target.
			/// </summary>
			public RENLAREL.OblaRo.Controls.COCCaseTreeNode node;
			public bool bDraggingMedia;
			public bool bAllNotebooks;
		};

		#endregion
	}
}
