using System;

namespace RENLAREL.OblaRo.CSLib
{
    //
    // lWordScrub action types
    //      NOTE: matches action buttons in ScreenScrubberCtrl
    //             and history row in ScreenScrubberDoc
    //             and action types in ScreenScrubber
    //      NOTE: bitwise values to allow or'ing together
    //
    /// <summary>
    /// Enums for ScrubberActions
    /// </summary>
    [Flags]
    public enum EOCScrubberActions
    {
        Rotate = 1,
        RotateCw = 2,
        RotateCcw = 4,
        Deskew = 8,
        RemoveHolePunches = 16,
        RotateSmallCw = 32,
        RotateSmallCcw = 64,
        RotateLargeCw = 128,
        RotateLargeCcw = 256

    }
}

namespace RENLAREL.OblaRo.CSLib
{
    public enum EPdfSplitterFormats
    {
        TIF = 0,
        PNG = 1,
        BMP = 2,
        JPG = 3
    }

    public enum EPdfSplitterResolutions
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Maximum = 3
    }

    public enum EPdfSplitterColors
    {
        Monochrome = 0,
        RGB = 1,
        Detect = 2
    }

	// OblaRo Data (Tree) Types General Constants
	// (NOTE: Do NOT renumber these, they are used in the COCDataTypeCollection class which is
	//   persisted in serialization and re-numbering them will cause errors when de-serializing the collection!)
	public enum EOCDataTypes {Unknown = 0, Media, Notebook, Highlighter};


	// OblaRo Media Types Constraints
	// (NOTE: Do NOT renumber these, they are used in the Pop Menus and renumbering them will break the
	//   conditional reads on what data is in a media item)
	public enum EOCMediaTypes {Unknown = 0, Document, AudioVisual, Presentation, Page, Segment, Scene, Treatment, Clip,
							   Deposition, Designation, Link};

	// Media Levels
	public enum EOCMediaLevels {None = 0, L1, L2, L3, L4};

	// EOCCase Media Flags Constraints
	// (NOTE: IMPORTANT, these correspond to the mdb SOURCE_FLAGS field,
	//          The sourcing references this field directly, DO NOT CHANGE!!!!.)
	[Flags]
	public enum EOCL1Flags {Playlist = 1, PDFSourced = 2, PresentationTypeFixed = 4};

	// EOCL2 Media Flags
	// (NOTE: IMPORTANT, these correspond to the mdb L2 MEDIA_FLAGS field, DO NOT CHANGE!!!!)
	public enum EOCL2Flags {Hidden = 1, AutoAdvance = 2, Scanned = 4, ForceColor = 8, ForceBW = 16};

	// EOCL3 Media Flags
	[Flags]
	public enum EOCL3Flags {ScrollText = 1, SplitScreen = 2, SplitHorizontal = 4, SplitRight = 8,
							NoScene = 16};

	// EOCL4 Media Flags
	// (NOTE: IMPORTANT, these correspond to the mdb ASSETS FLAGS field, DO NOT CHANGE!!!!)
	[Flags]
	public enum EOCL4Flags {Unlink = 1, Tuned = 2, SplitScreen = 4, HideVideo = 8, HideText = 16};

	// EOCLimitFlags
	// (NOTE: IMPORTANT, these correspond to the mdb L3/4 LIMITS FLAGS field, DO NOT CHANGE!!!!)
	[Flags]
	public enum EOCLimitFlags {StartTuned = 1, StopTuned = 2};


	// EOCDB Files
	public static class EOCDBFilenames
	{
		public const string OBLARO_DB_SCHEMA_FILENAME	= @"_oc_schema.mdb";
		public const string OBLARO_DB_CASE_FILENAME		= @"gartelix.mdb";
		public const string OBLARO_DB_LOCAL_SETTINGS_FILENAME = @"oblaro_local.xml";
	}

	// EOCDeleteModes
	// NOTE: these values are saved in the mdb so renumbering any of them will break things!!
	public enum EOCDeleteModes {DeleteFromDatabase = 0, DeleteDiskAndDatabase, DeleteFromNotebook};

	// EOCImportFormats
	// NOTE: renumbering these constants would break the mdb IMPORTED_FROM field!!
	public enum EOCImportFormats {Unknown = 0, AsciiPresentation, AsciiDepoRun, AsciiNotebook, AsciiNames, AsciiBates,
								  TextMapDepoRun, XMLPresentation, XMLDepoRun, XMLNotebook};
	public enum EOCImportResults {Invalid = 0, Added, Updated, AddFailed, UpdateFailed, Ignored, Conflict};

	// EOCCF Import Post Process ASCII Options
	public enum EOCImportDelimiters {Tab = 0, Pipe, Comma, Expression};
	public enum EOCImportCRLF {None = 0, Space, Pipe, HTML, Summation, User};

	// EOCRegisterSplitModes
	public enum EOCRegisterSplitModes {Space = 0, Hyphen, Custom, None};

	// EOCExportFormats
	public enum EOCExportFormats {Unknown = 0, AsciiPresentation, AsciiNotebook, XMLPresentation, XMLNotebook,
								  EDL, Video, TextMap, ExhibitList};

	// EOCExportConcatenators
	public enum EOCExportConcatenators {Comma = 0, Semicolon, Pipe, Tilde, HardReturn, User};

	// EOCExportDelimiters
	public enum EOCExportDelimiters {Tab = 0, Comma, Pipe};

	// EOCExportCRLF
	public enum EOCExportCRLF {None = 0, Space, Pipe, HTML, Summation, User};

    // EOCEditDesignationModes
    public enum EOCEditDesignationModes { None = 0, SplitBefore = 1, SplitAfter = 2, Extents = 3, Exclude = 4 }
    // EOCDesignationMergeModes
    public enum EOCDesignationMergeModes { None = 0, AdjoiningLines, AdjoiningPages };


	// ICxObject::GetText modes parameter values
	// NOTE: These are used as bitmasked values so they are powers of 2.
	[Flags]
	public enum EOCTextModes {MediaId = 1, Barcode = 2, Name = 4, DisplayOrder = 8, Exhibit = 16, Filename = 32,
							  BatesNumber = 64};

	// NOTE: these values are saved in the mdb so renumbering any of them will break things!!
	public enum EOCHighlighterGroups {Defendant = 0, Plaintiff, Other};

	// EOCPropGridEditors
	public enum EOCPropGridEditors {None = 0, Text, Integer, Double, Date, Boolean, Memo, Custom, DropList, Combobox};

	// EOCPropertyCategories
	public enum EOCPropertyCategories {Media = 0, Database};

	// Tree re-sort field enum used by COCObject to identify the tree item it uses to (re)sort children
	public enum EOCTreeSortFields {DatabaseId = 0, Text, Created, Modified, DisplayOrder, TreePosition, MediaID, Name};

	// EOCReportTypes
	public enum EOCReportTypes {Unknown, PresentationRun, Transcript};

	// EOCStripZeros
	// NOTE: do not re-number these unless you want an mdb update,
	//   Media.cs uses these as db defaults!
	public enum EOCStripZeros {None = 0, All, Lead};

	// EOCTranscriptReportStyles
	// NOTE: Do NOT re-number these, if you want something added you must
	//   add it to the end of the list.
	public enum EOCTranscriptReportStyles {Standard = 0, Condensed, CondensedVertical};

	// EOCPresentationRunReportStyles
	public enum EOCPresentationRunReportStyles {Standard = 0, Summary};

	// EOCPresentationTypes
	public enum EOCPresentationTypes {Unknown = 0, DepoRun, MixedMedia};

	// EOCSourceFolderFlags
	[Flags]
	public enum EOCSourceFolderFlags {Registered = 1, SelectedForRegistration = 2, UserDefined = 4};

	// EOCSourceTypes
	public enum EOCSourceTypes {Unknown = 0, Document, AudioVisual, Deposition, MultiPage, Mixed};

	// EOCNotebookFlags
	[Flags]
	public enum EOCNotebookFlags {IsMedia = 1};


	// EOCDepoRunSplitMode
	public enum EOCDepoRunSplitMode {All = 0, AutoAdvance};
    
	// COCClip Relationships
	public enum EOCRelationships {None = 0, Same, Parent, Child, SplitScreen, Grandchild, Grandparent};

	// EOCObjectStates
	public enum EOCObjectStates {Pending = 0, Processed, Deleted};

	// EFenbeRixFormats
	public enum EFenbeRixFormats {MPEG1 = 0, WMV, AVI, MP4};

	// EFenbeRixSourceStretchMode
	public enum EFenbeRixSourceStretchMode {Stretch = 0, None, KeepAspectFill, KeepAspectCrop};

	// TextMapDesignationFields
	public enum TextMapDesignationFields {Transcript = 0, PgFrom, LnFrom, PgTo, LnTo, Notes, Issues};

	#region Secure ocMedia Enums
	// EOCProductFeature
	public enum EOCProductFeature {Unknown = 0, OblaRoApp};
	#endregion
}
