/*
 * Handles the case tree's toolbar and context-menu events, routes each command to its handler, and
 * keeps the barcode "go to" box and highlighter duration totals up to date. A tool click or menu
 * item key is turned into an ECaseTreeCommands value by GetCommand, and OnCommand's switch then
 * calls the matching OnCmd handler with the current single selection or all selections. Pressing
 * Enter in the go-to box looks up the typed barcode and fires an Activate command. If the lookup
 * fails, the box is put back into edit mode with its text selected. These paths share
 * m_caseDatabase, m_eL1Type, m_bIgnoreTBEvents and m_bContextMenuEnabled.
 */
using System;
using System.Windows.Forms;

using RENLAREL.OblaRo.Base;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;


namespace RENLAREL.OblaRo.Views
{
	public partial class CVCaseTree : COCBaseView
	{
		#region Get... methods
		/// <summary>
		/// Walks a notebook tree and returns how many objects were added to cmdObjects during this
		/// call, nested calls included. Media entries are followed through their CxSource, and
		/// folders are followed through their children. The recursive calls are virtual, so any
		/// override that adds objects is counted too. eCommand, bExpandDocuments and bBreakOnFirst
		/// are passed down unchanged. For example, a list holding 3 objects on entry and 7 on
		/// return gives 4.
		/// </summary>
		protected virtual int GetCmdScrubberObjects(CCxNotebookRecord cxNotebook, COCObjects cmdObjects, ECaseTreeCommands eCommand,
													bool bExpandDocuments, bool bBreakOnFirst)
		{
			// This is the count on entry, not a running total. The result at the end is measured
			// against it, so the recursive calls' own return values can be ignored.
			int					nObjectsAdded	= cmdObjects.Count;
			bool				bPopulated		= false;

			if (cxNotebook.IsMedia())
			{
				if (cxNotebook.CxSource != null)
				{
					GetCmdScrubberObjects(cxNotebook.CxSource, cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst);
				}
			}
			else
			{
				// ChildCount reports children that exist even when CxChildren has not been loaded
				// yet, so an empty CxChildren here means "not loaded", not "no children".
				if (cxNotebook.ChildCount > 0)
				{
					if (cxNotebook.CxChildren.Count == 0)
					{
						cxNotebook.Fill();
						bPopulated = true;
					}

					foreach (CCxNotebookRecord cxChild in cxNotebook.CxChildren)
					{
						GetCmdScrubberObjects(cxChild, cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst);
					}

					// Only children that this call loaded are cleared. A notebook whose children
					// were already loaded by someone else keeps them.
					if (bPopulated)
					{
						cxNotebook.CxChildren.Clear();
					}
				}
			}

			return cmdObjects.Count - nObjectsAdded;
		}
		#endregion
	
		#region methods
		/// <summary>
		/// With no argument, this only refreshes the enabled state of the go-to box and its label.
		/// SetGoToActive below also moves focus into the box.
		/// </summary>
		protected virtual void SetGoToEnabled()
		{
			SetGoToEnabled(false);
		}

		protected virtual void SetGoToActive()
		{
			SetGoToEnabled(true);
		}

		/// <summary>
		/// The go-to box is enabled only when a database is open, it has at least one L1 record,
		/// and m_eL1Type is Unknown. Every other state disables both the box and its label. The
		/// catch swallows any failure, so a missing tool or a tool of an unexpected type just
		/// leaves the toolbar as far as it got.
		/// </summary>
		protected virtual void SetGoToEnabled(bool bActivate)
		{
			UltraToolbar			ctrlToolbar			= null;
			ToolBase				ctrlGoTo			= null;
			ToolBase				ctrlGoToLabel		= null;
			bool					bEnabled			= true;

			try
			{
				if (m_caseDatabase == null)
				{
					bEnabled = false;
				}
				else if (m_caseDatabase.CxL1Records == null)
				{
					bEnabled = false;
				}
				else if (m_caseDatabase.CxL1Records.Count == 0)
				{
					bEnabled = false;
				}
				else if (m_eL1Type != EOCMediaTypes.Unknown)
				{
					bEnabled = false;
				}

				if ((ctrlGoTo = GetToolbarTool(ULTRA_KEY_GOTO_TOOL)) != null)
				{
					ctrlGoTo.SharedProps.Enabled = bEnabled;
				}

				if ((ctrlGoToLabel = GetToolbarTool(ULTRA_KEY_GOTO_LABEL_TOOL)) != null)
				{
					ctrlGoToLabel.SharedProps.Enabled = bEnabled;
				}

				// The tool is fetched again from the media toolbar's own Tools collection before
				// it is cast to TextBoxTool. It is then put into edit mode with all its text
				// selected, so the next keystrokes replace the previous barcode.
				if (bActivate && ctrlGoTo != null)
				{
					if (bEnabled)
					{
						if ((ctrlToolbar = GetToolbar(ULTRA_KEY_MEDIA_TOOLBAR)) != null)
						{
							if ((ctrlGoTo = ctrlToolbar.Tools[ULTRA_KEY_GOTO_TOOL]) != null)
							{
								((TextBoxTool)ctrlGoTo).IsActiveTool		= true;
								((TextBoxTool)ctrlGoTo).IsInEditMode		= true;
								((TextBoxTool)ctrlGoTo).SelectionStart		= 0;
								((TextBoxTool)ctrlGoTo).SelectionLength		= ((TextBoxTool) ctrlGoTo).Text.Length;
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// This method has three modes. A null record resets every highlighter's MediaDuration to
		/// -1. A Scene adds its designation's duration to the highlighter of that designation's
		/// limit. A Presentation loads its L2 records if needed and handles each one as a scene.
		/// The casts rely on Scene records being CCxL2Record, Designation records being CCxL3Record
		/// and Presentation records being CCxL1Record. Nothing happens when the database has no
		/// highlighters.
		/// </summary>
		protected virtual void SetHighlighterDurations(CCxCaseRecord cxRecord)
		{
			CCxCaseRecord			cxDocument		= null;
			CCxHighlighter			cxHighlighter	= null;
			double						fDuration		= -1.0;

			if (m_caseDatabase != null && m_caseDatabase.CxHighlighters != null && m_caseDatabase.CxHighlighters.Count > 0)
			{
				if (cxRecord != null)
				{
					if (cxRecord.MediaType == EOCMediaTypes.Scene)
					{
						cxDocument = ((CCxL2Record) cxRecord).CxSource;
					
						if (cxDocument != null && cxDocument.MediaType == EOCMediaTypes.Designation)
						{
							if (((CCxL3Record) cxDocument).CxLimit != null)
							{
								cxHighlighter			= ((CCxL3Record) cxDocument).CxLimit.CxHighlighter;
								fDuration				= ((CCxL3Record) cxDocument).GetDuration();
					
								// -1 marks a total that has not been started. The first
								// designation that reaches a highlighter turns it into 0 before
								// adding. Example: -1, then durations 12.5 and 7, gives 12.5 and
								// then 19.5. A duration of 0 or less still ends the -1 state but
								// adds nothing.
								if (cxHighlighter != null && cxHighlighter.MediaDuration < 0.0)
								{
									cxHighlighter.MediaDuration = 0.0;
								}

								if (cxHighlighter != null && fDuration > 0.0)
								{
									cxHighlighter.MediaDuration += fDuration;
								}
							}
						}
					}
					else if (cxRecord.MediaType == EOCMediaTypes.Presentation)
					{
						if (((CCxL1Record) cxRecord).CxL2Records.Count == 0)
						{
							((CCxL1Record) cxRecord).Fill();
						}

						foreach(CCxL2Record cxL2 in ((CCxL1Record) cxRecord).CxL2Records)
						{
							SetHighlighterDurations(cxL2);
						}
					}
				}
				else
				{
					foreach (CCxHighlighter cxH in m_caseDatabase.CxHighlighters)
					{
						cxH.MediaDuration = -1.0;
					}
				}
			}
		}

		/// <summary>
		/// Adds the durations of every media entry in a notebook by passing each entry's source to
		/// the record overload. Sub-notebooks are included only when bChildNotebooks is true. This
		/// method does not reset the totals, so call the record overload with null first, or the
		/// new durations are added onto the old ones.
		/// </summary>
		protected virtual void SetHighlighterDurations(
			CCxNotebookRecord	cxNotebook, 
			bool				bChildNotebooks)
		{
			if (cxNotebook != null)
			{
				if (cxNotebook.CxChildren.Count == 0)
				{
					cxNotebook.Fill();
				}

				foreach (CCxNotebookRecord cxChild in cxNotebook.CxChildren)
				{
					if (cxChild.IsMedia())
					{
						if (cxChild.GetCxSource(true) != null)
						{
							SetHighlighterDurations(cxChild.GetCxSource(true));
						}
					}
					else if (bChildNotebooks)
					{
						SetHighlighterDurations(cxChild, true);
					}
				}
			}
		}

		/// <summary>
		/// Activates the record whose barcode matches strBarcode and returns FireCommand's result.
		/// It returns false when no record matches. bSilent only suppresses the "not found" message
		/// here. The Activate command itself is always sent with SILENT set to true.
		/// </summary>
		protected virtual bool FireCmdActivate(string strBarcode, bool bSilent)
		{
			COCCommandParameters		cmdParameters	= null;
			CCxCaseRecord				cxChild			= null;
			bool						bResult			= false;

			// Without loaded L1 records no lookup is tried, so cxChild stays null and the call
			// behaves as if the barcode were not found.
			if (m_caseDatabase != null && m_caseDatabase.CxL1Records != null)
			{
				cxChild = m_caseDatabase.GetRecordFromBarcode(strBarcode, true);
			}

			if (cxChild != null)
			{
				cmdParameters = new COCCommandParameters();
				cmdParameters.Add("SILENT", true);
				bResult = FireCommand(EOCCommands.Activate, new COCObject(cxChild), cmdParameters);
			}
			else
			{
				if (!bSilent)
				{
					MessageBox.Show(strBarcode + " is not a valid media identifier",
								"Media Not Found", MessageBoxButtons.OK,
								MessageBoxIcon.Information);
				}
			}

			return bResult;
		}
		#endregion
		
		#region infragistics event handlers
		/// <summary>
		/// Single-target commands receive GetSelection() and commands that can act on several
		/// records receive GetSelections(true). Any exception thrown by a handler is reported
		/// through FireError together with the command, and it is not rethrown.
		/// </summary>
		private void OnCommand(ECaseTreeCommands eCommand)
		{
			try
			{
				switch(eCommand)
				{
					case ECaseTreeCommands.OblaRoLive:
						OnCmdOblaRoLive(GetSelection());
						break;

					case ECaseTreeCommands.WinFileExplorer:
						OnCmdWinFileExplorer(GetSelection());
						break; 

					case ECaseTreeCommands.Delete:
					case ECaseTreeCommands.DeleteRecords:
					case ECaseTreeCommands.DeleteRecordsAndFiles:
						OnCmdDelete(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.RenumberBarcodes:
						OnCmdRenumberBarcodes(GetSelections(true));
						break;

					case ECaseTreeCommands.Copy:
						OnCmdCopy(GetSelections(true));
						break;

					case ECaseTreeCommands.Paste:
						// The paste and new-item cases share one flag pattern: plain variants pass
						// false,false, "Before" variants pass true,true, and "After" variants pass
						// true,false.
						OnCmdPaste(GetSelection(), false, false);
						break;

					case ECaseTreeCommands.PasteBefore:
						OnCmdPaste(GetSelection(), true, true);
						break;

					case ECaseTreeCommands.PasteAfter:
						OnCmdPaste(GetSelection(), true, false);
						break;

					case ECaseTreeCommands.New:
						OnCmdNew(GetSelection(), false, false, PresentationType);
						break;

					case ECaseTreeCommands.NewNotebook:
						OnCmdNew(EOCMediaTypes.Unknown, GetSelection(), false, false);
						break;

					case ECaseTreeCommands.NewDocument:
						OnCmdNew(EOCMediaTypes.Document, GetSelection(), false, false);
						break;

					case ECaseTreeCommands.NewAudioVisual:
						OnCmdNew(EOCMediaTypes.AudioVisual, GetSelection(), false, false);
						break;

					case ECaseTreeCommands.NewPresentation:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), false, false,
								EOCPresentationTypes.MixedMedia);
						break;
					case ECaseTreeCommands.NewDepoRun:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), false, false,
								EOCPresentationTypes.DepoRun);
						break;

					case ECaseTreeCommands.NewBarcodes:
						OnCmdNewBarcodes(GetSelection(), false, false);
						break;

					case ECaseTreeCommands.PresentationNewPresentation:
						// A null target is passed here, unlike the selection-based New cases
						// above.
						OnCmdNew(null, false, false, PresentationType);
						break;

					case ECaseTreeCommands.PresentationNewDesignations:
						OnCmdNewDesignations(GetSelection(), false, false);
						break;

					case ECaseTreeCommands.DepoRunBeforeDesignations:
						OnCmdNewDesignations(GetSelection(), true, true);
						break;

					case ECaseTreeCommands.DepoRunAfterDesignations:
						OnCmdNewDesignations(GetSelection(), true, false);
						break;

					case ECaseTreeCommands.PresentationBeforeDesignations:
						OnCmdNewDesignations(GetSelection(), true, true);
						break;

					case ECaseTreeCommands.PresentationAfterDesignations:
						OnCmdNewDesignations(GetSelection(), true, false);
						break;

					case ECaseTreeCommands.PresentationNewClips:
						OnCmdNewClips(GetSelection(), false, false, false);
						break;

					case ECaseTreeCommands.PresentationNewBarcodes:
						OnCmdNewBarcodes(GetSelection(), false, false);
						break;

					case ECaseTreeCommands.PresentationBeforeClips:
						OnCmdNewClips(GetSelection(), true, true, false);
						break;

					case ECaseTreeCommands.PresentationBeforeBarcodes:
						OnCmdNewBarcodes(GetSelection(), true, true);
						break;

					case ECaseTreeCommands.PresentationAfterClips:
						OnCmdNewClips(GetSelection(), true, false, false);
						break;

					case ECaseTreeCommands.PresentationAfterBarcodes:
						OnCmdNewBarcodes(GetSelection(), true, false);
						break;
                        
                    case ECaseTreeCommands.Rotate:
                    case ECaseTreeCommands.RotateCW:
					case ECaseTreeCommands.RotateCCW:
					case ECaseTreeCommands.Deskew:
					case ECaseTreeCommands.RemoveHolePunches:
					case ECaseTreeCommands.RotateSmallCW:
					case ECaseTreeCommands.RotateSmallCCW:
					case ECaseTreeCommands.RotateLargeCW:
					case ECaseTreeCommands.RotateLargeCCW:
						OnCmdScrubber(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.InsertNotebookBefore:
						OnCmdNew(EOCMediaTypes.Unknown, GetSelection(), true, true);
						break;

					case ECaseTreeCommands.InsertDocumentBefore:
						OnCmdNew(EOCMediaTypes.Document, GetSelection(), true, true);
						break;

					case ECaseTreeCommands.InsertAudioVisualBefore:
						OnCmdNew(EOCMediaTypes.AudioVisual, GetSelection(), true, true);
						break;

					case ECaseTreeCommands.InsertPresentationBefore:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), true, true,
								EOCPresentationTypes.MixedMedia);
						break;

					case ECaseTreeCommands.InsertDepoRunBefore:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), true, true,
								EOCPresentationTypes.DepoRun);
						break;

					case ECaseTreeCommands.InsertBarcodesBefore:
						OnCmdNewBarcodes(GetSelection(), true, true);
						break;

					case ECaseTreeCommands.InsertNotebookAfter:
						OnCmdNew(EOCMediaTypes.Unknown, GetSelection(), true, false);
						break;

					case ECaseTreeCommands.InsertDocumentAfter:
						OnCmdNew(EOCMediaTypes.Document, GetSelection(), true, false);
						break;

					case ECaseTreeCommands.InsertAudioVisualAfter:
						OnCmdNew(EOCMediaTypes.AudioVisual, GetSelection(), true, false);
						break;

					case ECaseTreeCommands.InsertPresentationAfter:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), true, false,
								EOCPresentationTypes.MixedMedia);
						break;

					case ECaseTreeCommands.InsertDepoRunAfter:
						OnCmdNew(EOCMediaTypes.Presentation, GetSelection(), true, false,
								EOCPresentationTypes.DepoRun);
						break;

					case ECaseTreeCommands.InsertBarcodesAfter:
						OnCmdNewBarcodes(GetSelection(), true, false);
						break;

					case ECaseTreeCommands.ShowL1ID:
						OnCmdShowL1ID();
						break;
					
					case ECaseTreeCommands.ShowL1Name:
						OnCmdShowL1Name();
						break;

					case ECaseTreeCommands.ShowL2BatesNumber:
						OnCmdShowL2BatesNumber();
						break;
					
					case ECaseTreeCommands.SortL1ID:
						OnCmdSortL1ID();
						break;

					case ECaseTreeCommands.SortL1Name:
						OnCmdSortL1Name();
						break;
					
					case ECaseTreeCommands.SortL1Date:
						OnCmdSortL1Date();
						break;
					
					case ECaseTreeCommands.SortL1Ascending:
						OnCmdSortL1Ascending();
						break;

					case ECaseTreeCommands.SetGoToActive:
						OnCmdSetGoToActive();
						break;

					case ECaseTreeCommands.Print:
						OnCmdPrint(GetSelections(true));
						break;

					case ECaseTreeCommands.ExportAsciiPresentations:
					case ECaseTreeCommands.ExportAsciiNotebooks:
					case ECaseTreeCommands.ExportXMLPresentations:
					case ECaseTreeCommands.ExportXMLNotebooks:
					case ECaseTreeCommands.ExportEDLPresentations:
					case ECaseTreeCommands.ExportTextMapDepoRuns:
					case ECaseTreeCommands.ExportVideoPresentations:
						OnCmdExport(GetSelections(true), GetExportFormat(eCommand));
						break;

					case ECaseTreeCommands.ImportAsciiPresentations:
					case ECaseTreeCommands.ImportAsciiDepoRuns:
					case ECaseTreeCommands.ImportAsciiNotebooks:
					case ECaseTreeCommands.ImportAsciiNames:
					case ECaseTreeCommands.ImportAsciiBates:
					case ECaseTreeCommands.ImportTextMapDepoRuns:
					case ECaseTreeCommands.ImportXMLPresentations:
					case ECaseTreeCommands.ImportXMLDepoRuns:
					case ECaseTreeCommands.ImportXMLNotebooks:
						OnCmdImport(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.AssignHighlighter1:
					case ECaseTreeCommands.AssignHighlighter2:
					case ECaseTreeCommands.AssignHighlighter3:
					case ECaseTreeCommands.AssignHighlighter4:
					case ECaseTreeCommands.AssignHighlighter5:
					case ECaseTreeCommands.AssignHighlighter6:
					case ECaseTreeCommands.AssignHighlighter7:
					case ECaseTreeCommands.AssignHighlighter8:
						// The handler receives the raw numeric value of the enum member, so
						// renumbering or reordering AssignHighlighter1 to AssignHighlighter8
						// changes what it gets.
						OnCmdAssignHighlighter(GetSelections(true), (int) eCommand);
						break;

					case ECaseTreeCommands.SetAutoAdvance:
					case ECaseTreeCommands.SetAutoWaitSeconds:
						OnCmdAutoAdvance( GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.ShowScrollingText:
					case ECaseTreeCommands.HideScrollingText:
						OnCmdScrollingText(GetSelections(true), eCommand);
						break;
					
					case ECaseTreeCommands.SplitDepoRun:
						OnCmdSplitDepoRun(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.SortDesignationsTime:
					case ECaseTreeCommands.SortDesignationsHighlighter:
						OnCmdSortDesignations(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.SortScenesBarcode:
						OnCmdSortScenes(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.SetLiveNotebook:
						OnCmdSetLiveNotebook(GetSelection());
						break;

					case ECaseTreeCommands.ReportPresentationRun:
					case ECaseTreeCommands.ReportTranscript:
						OnCmdReport(GetSelections(true), eCommand);
						break;

					case ECaseTreeCommands.AddToLiveNotebook:
						OnCmdAddToLiveNotebook(GetSelections(true));
						break;

					case ECaseTreeCommands.AddToActivePresentation:
						OnCmdAddToActivePresentation(GetSelections(true));
						break;

					// The group-header commands pick their action from L1Type and
					// PresentationType. Combinations not listed here do nothing, and each action
					// is given a null target.
					case ECaseTreeCommands.GroupHeaderAddNew:
						if (L1Type == EOCMediaTypes.Presentation)
						{
							if (PresentationType == EOCPresentationTypes.DepoRun)
							{
								OnCmdNew(null, false, false, EOCPresentationTypes.DepoRun);
							}
							else if (PresentationType == EOCPresentationTypes.MixedMedia)
							{
								OnCmdNew(null, false, false, EOCPresentationTypes.MixedMedia);
							}
						}
						else if (L1Type == EOCMediaTypes.Unknown)
						{
							OnCmdNew(EOCMediaTypes.Unknown, null, false, false);
						}
						break;

					case ECaseTreeCommands.GroupHeaderImportAscii:
						if (L1Type == EOCMediaTypes.Presentation)
						{
							if (PresentationType == EOCPresentationTypes.DepoRun)
							{
								OnCmdImport(null, ECaseTreeCommands.ImportAsciiDepoRuns);
							}
							else if (PresentationType == EOCPresentationTypes.MixedMedia)
							{
								OnCmdImport(null, ECaseTreeCommands.ImportAsciiPresentations);
							}
						}
						else if (L1Type == EOCMediaTypes.Unknown)
						{
							OnCmdImport(null, ECaseTreeCommands.ImportAsciiNotebooks);
						}
						break;

					case ECaseTreeCommands.GroupHeaderImportXml:
						if (L1Type == EOCMediaTypes.Presentation)
						{
							if (PresentationType == EOCPresentationTypes.DepoRun)
							{
								OnCmdImport(null, ECaseTreeCommands.ImportXMLDepoRuns);
							}
							else if (PresentationType == EOCPresentationTypes.MixedMedia)
							{
								OnCmdImport(null, ECaseTreeCommands.ImportXMLPresentations);
							}
						}
						else if (L1Type == EOCMediaTypes.Unknown)
						{
							OnCmdImport(null, ECaseTreeCommands.ImportXMLNotebooks);
						}
						break;

					case ECaseTreeCommands.GroupHeaderImportTextMap:
						OnCmdImport(null, ECaseTreeCommands.ImportTextMapDepoRuns);
						break;

					case ECaseTreeCommands.OptimizePageNow:
						OnCmdOptimizePageNow(GetSelections(true), ECaseTreeCommands.OptimizePageNow);
						break;
					
					case ECaseTreeCommands.SortNotebookByDate:
					case ECaseTreeCommands.SortNotebookByID:
					case ECaseTreeCommands.SortNotebookByName:
						OnCmdSortNotebook(GetSelections(true), eCommand);
                   		break;
				}
			}
			catch (Exception ex)
			{
				// The failing command is included in the formatted message so the report shows
				// which action failed.
				m_sysEventTrigger.FireError(this, "OnCommand", m_errFormatter.Message(EF_CT_ON_COMMAND_EX, eCommand), ex);
			}
		}

		/// <summary>
		/// While m_bIgnoreTBEvents is set, clicks are dropped. Keys that GetCommand maps to Invalid
		/// are also ignored.
		/// </summary>
		private void OnUltraToolClick(object sender, ToolClickEventArgs e)
		{
			ECaseTreeCommands					eCommand;

			if (!m_bIgnoreTBEvents)
			{
				if ((eCommand = GetCommand(e.Tool.Key)) != ECaseTreeCommands.Invalid)
				{
					OnCommand(eCommand);
				}
			}
		}
		
		private void OnUltraToolKeyDown(object sender, ToolKeyEventArgs e)
		{
			string					strBarcode	= "";

			// Only Enter in the go-to box is handled. An empty box does nothing, but the key is
			// still marked handled.
			if (e.Tool.Key == ULTRA_KEY_GOTO_TOOL)
			{
				if (e.KeyCode == Keys.Return)
				{
					strBarcode = ((TextBoxTool) e.Tool).Text;

					if (strBarcode.Length > 0)
					{
						// If the barcode is not found, the box is made active again with its text
						// selected so the user can correct it. If it is found, focus moves to the
						// tree.
						if (!FireCmdActivate(strBarcode, false))
						{
							SetGoToActive();
						}
						else
						{
							m_caseTree.Focus();
						}
					}

					e.Handled = true;
				}
			}

			// The auto-wait seconds box is looked up by the enum member's name. Enter applies the
			// typed value to every selected record.
			if (e.Tool.Key == ECaseTreeCommands.SetAutoWaitSeconds.ToString())
			{
				if (e.KeyCode == Keys.Return)
				{
					OnCmdAutoAdvance(GetSelections(true), ECaseTreeCommands.SetAutoWaitSeconds);
					e.Handled = true;
				}
			}
		}
		
		/// <summary>
		/// Selects all text whenever the go-to box enters edit mode, for example by a click, so
		/// typing replaces the old barcode. An empty box is skipped. The catch hides a tool that is
		/// not a TextBoxTool.
		/// </summary>
		private void OnUltraAfterToolEnterEditMode(object sender, AfterToolEnterEditModeEventArgs e)
		{
			TextBoxTool			ctrlGoToTool	= null;

			try
			{
				if (e.Tool.Key == ULTRA_KEY_GOTO_TOOL)
				{
					ctrlGoToTool = ((TextBoxTool) e.Tool);

					if (ctrlGoToTool.Text.Length > 0)
					{
						ctrlGoToTool.SelectionStart		= 0;
						ctrlGoToTool.SelectionLength		= ctrlGoToTool.Text.Length;
					}
				}
			}
			catch
			{
			}
		}

		private void OnUltraBeforeDropDown(object sender, BeforeToolDropdownEventArgs e)
		{                  
			// No menu is prepared until the toolbar and its tools exist.
			if ((m_ctrlToolbar == null) || (m_ctrlToolbar.Tools == null))
			{
				return;
			}

			try
			{
				// When context menus are disabled, the drop-down is cancelled instead of shown.
				if (m_bContextMenuEnabled)
				{
					switch (e.Tool.Key)
					{
						case "AssignHighlighterMenu":
							{
								// Each named menu has its own empty catch, so a failure while
								// filling that menu still lets it open. In the default branch, a
								// failed cast or setup is caught by the outer handler and only
								// logged as a diagnostic.
								try
								{
									OnUltraBeforeHighlightersMenu((PopupMenuTool) e.Tool);
								}
								catch
								{
								}
							}
							break;

						case "AutoAdvanceMenu":
							{
								try
								{
									OnUltraBeforeAutoAdvanceMenu((PopupMenuTool) e.Tool);
								}
								catch
								{
								}
							}
							break;

						case "ScrubberMenu":
							{
								try
								{
									OnUltraBeforeScrubberMenu((PopupMenuTool) e.Tool);
								}
								catch
								{
								}
							}
							break;

						default:
							{
								OnUltraBeforePopupMenu(
									(PopupMenuTool) e.Tool, 
									GetSelections(true));
							}
							break;
					}
				}
				else
				{
					e.Cancel= true;
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireDiagnostic(this, "OnUltraBeforeDropDown", "exception raised", ex);
			}
		}

		/// <summary>
		/// Tools that are not popup menus make the method return right away.
		/// </summary>
		private void OnUltraAfterCloseup(object sender, ToolDropdownEventArgs e)
		{
			ECaseTreeCommands					eCommand;
			PopupMenuTool						ctrlPopup		= null;

			//	Retrieve context menu control
			try
			{
				ctrlPopup = (PopupMenuTool) e.Tool;
			}
			catch
			{
				return;
			}

			//	Iterate through the popup menu control's items
			foreach (ToolBase ctrlTool in ctrlPopup.Tools)
			{
				if ((eCommand = GetCommand(ctrlTool.Key)) != ECaseTreeCommands.Invalid)
				{
					// The Rotation item triggers ExchangeScrubberRotation(true). Any other item
					// whose command has a shortcut has the item's own shortcut reset to None when
					// the menu closes.
					if (eCommand == ECaseTreeCommands.Rotation)
					{
						ExchangeScrubberRotation(true);
					}
					else if (GetUltraShortcut(eCommand) != Shortcut.None)
					{
						ctrlTool.SharedProps.Shortcut = Shortcut.None;
					}
				}
			}
		}
		#endregion
	}
}
