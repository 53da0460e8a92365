/*
 * Decides, for the case tree view, which commands are enabled and visible for the current
 * selection, which shortcut each has, and how drags out of and onto the tree behave.
 * GetCommandEnabled works in tiers. A fixed group of preference and sort commands is always on,
 * and every other command needs the tree. Import and group-header commands then need only a loaded
 * case, while the rest need a non-empty selection and a non-empty tree before per-command rules
 * test the selected nodes. Menu entries are enabled when any of their items is, by calling
 * GetCommandEnabled again for each item. The drag and drop methods read the drag source type and
 * drop destination held on the view.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Views;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Views
{
	public partial class CVCaseTree : RENLAREL.OblaRo.Base.Views.COCBaseView
	{
		#region Methods (Commands)


		/// <summary>
		/// Nodes are judged by their media level, their media type and the L1 and L2 records they
		/// expose. Several cases delegate to the GetCmd...Objects helpers and enable the command
		/// when a helper returns at least one object.
		/// </summary>
		protected virtual bool GetCommandEnabled(CVCaseTree.ECaseTreeCommands eCommand, RENLAREL.OblaRo.Controls.COCCaseTreeNodes selectedNodes)
		{
			COCObjects cmdObjects = null;

			// These eight are enabled unconditionally, before the tree or the case is checked.
			if (eCommand == CVCaseTree.ECaseTreeCommands.PreferencesMenu ||
				eCommand == CVCaseTree.ECaseTreeCommands.ShowL1ID ||
				eCommand == CVCaseTree.ECaseTreeCommands.ShowL1Name ||
				eCommand == CVCaseTree.ECaseTreeCommands.ShowL2BatesNumber ||
				eCommand == CVCaseTree.ECaseTreeCommands.SortL1ID ||
				eCommand == CVCaseTree.ECaseTreeCommands.SortL1Name ||
				eCommand == CVCaseTree.ECaseTreeCommands.SortL1Date ||
				eCommand == CVCaseTree.ECaseTreeCommands.SortL1Ascending)
			{
				return true;
			}
			else if (m_caseTree == null)
			{
				return false;
			}

			// these commands can be enabled even if tree does not have focus
			if (m_caseDatabase != null && m_caseDatabase.CxL1Records != null)
			{
				// Import and group-header commands need a loaded L1 list but no selection.
				// ImportAsciiNames, ImportAsciiBates and SetGoToActive also need that list to be
				// non-empty.
				switch (eCommand)
				{
					case CVCaseTree.ECaseTreeCommands.ImportMenu:
					case CVCaseTree.ECaseTreeCommands.ImportAsciiPresentations:
					case CVCaseTree.ECaseTreeCommands.ImportAsciiDepoRuns:
					case CVCaseTree.ECaseTreeCommands.ImportAsciiNotebooks:
					case CVCaseTree.ECaseTreeCommands.ImportTextMapDepoRuns:
					case CVCaseTree.ECaseTreeCommands.ImportXMLPresentations:
					case CVCaseTree.ECaseTreeCommands.ImportXMLDepoRuns:
					case CVCaseTree.ECaseTreeCommands.ImportXMLNotebooks:
						return true;

					case CVCaseTree.ECaseTreeCommands.GroupHeaderAddMenu:
					case CVCaseTree.ECaseTreeCommands.GroupHeaderAddNew:
					case CVCaseTree.ECaseTreeCommands.GroupHeaderImportXml:
					case CVCaseTree.ECaseTreeCommands.GroupHeaderImportAscii:
						return true;

					case CVCaseTree.ECaseTreeCommands.GroupHeaderImportTextMap:
						return true;

					case CVCaseTree.ECaseTreeCommands.ImportAsciiNames:
					case CVCaseTree.ECaseTreeCommands.ImportAsciiBates:
					case CVCaseTree.ECaseTreeCommands.SetGoToActive:
						return m_caseDatabase.CxL1Records.Count > 0;

					default:
						break;
				}
			}
			else
			{
				// With no case or no L1 list, every remaining command is disabled.
				return false;
			}

			//
			// for the following, tree has to have focus
			//
			if (selectedNodes == null ||
				selectedNodes.Count == 0 ||
				m_caseTree.Nodes == null ||
				m_caseTree.Nodes.Count == 0)
			{
				// can't create new L1 if derived selected it's derived from the object TYPE of incoming avs source
				if (eCommand == CVCaseTree.ECaseTreeCommands.New && this.L1Type != RENLAREL.OblaRo.CSLib.EOCMediaTypes.Unknown && this.L1Type != RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document && this.L1Type != RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual)
				{
					return true;
				}
				// Without a selection or without tree nodes, every command but New is off. New is
				// allowed here only for an L1Type other than Unknown, Document and AudioVisual, so
				// a Presentation view allows it.
				return false;
			}

			// From here selectedNodes is non-null and non-empty, and the tree has nodes.
			switch (eCommand)
			{
				case CVCaseTree.ECaseTreeCommands.OblaRoLive:
				{
					// Needs exactly one node whose L1 record is not a deposition.
					if (selectedNodes.Count != 1)
					{
						return false;
					}
					else if (selectedNodes[0].ICxL1 == null)
					{
						return false;
					}
					else if (selectedNodes[0].ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition)
					{
						return false;
					}

					return true;
				}

				case CVCaseTree.ECaseTreeCommands.WinFileExplorer:
				{
					// Needs exactly one node whose L1 record is not a presentation.
					if (selectedNodes.Count != 1)
					{
						return false;
					}
					else if (selectedNodes[0].ICxL1 == null)
					{
						return false;
					}
					else if (selectedNodes[0].ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
					{
						return false;
					}

					return true;
				}

				case CVCaseTree.ECaseTreeCommands.New:
				{
					if (selectedNodes == null || selectedNodes.Count == 0)
					{
						// can't create new L1 if derived selected it's derived from the object TYPE of incoming avs source
						return (this.L1Type == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Unknown) ? false : true;
					}
					else if (selectedNodes.Count != 1)
					{
						return false;
					}
					else if (selectedNodes[0].MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.None)
					{
						// For a node with no media level, New is allowed on Document, AudioVisual
						// and Presentation nodes; any other type falls through to false.
						if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document)
						{
							return true;	// always allow adding Audio
						}
						else if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual)
						{
							return true;	// always allow adding Screen
						}
						else if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
						{
							return true;	// always allow adding Video
						}
					}
					else if (selectedNodes[0].MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L1)
					{
						// At L1 level, only Document and AudioVisual records allow New.
						if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document)
						{
							return true;	// always allow adding Audio
						}
						else if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual)
						{
							return true;	// always allow adding Screen
						}
					}
					else if (selectedNodes[0].MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L2)
					{
						// At L2 level, only a segment whose parent tree node is AudioVisual allows
						// New; the parent is cast to a case tree node to read its type.
						if (selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Segment && 
							((RENLAREL.OblaRo.Controls.COCCaseTreeNode)selectedNodes[0].Parent).MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual)
						{
							return true;	// always allow adding Annotation
						}
					}
					return false;
				}

				case CVCaseTree.ECaseTreeCommands.Copy:
				{
					// One node without an L1 record, or one belonging to a deposition, disables
					// Copy for the whole selection.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if (node.ICxL1 == null)
						{
							return false;
						}
						else if (node.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition)
						{
							return false;
						}
					}
					return true;
				}

				case CVCaseTree.ECaseTreeCommands.Paste:
				case CVCaseTree.ECaseTreeCommands.PasteBefore:
				case CVCaseTree.ECaseTreeCommands.PasteAfter:
				{
					// Every paste variant needs one node with an L1 record and media on the
					// application clipboard.
					if (selectedNodes.Count != 1)
					{
						return false;
					}
					else if (selectedNodes[0].ICxL1 == null)
					{
						return false;
					}
					else if (m_appClipboard == null)
					{
						return false;
					}
					else if (!m_appClipboard.ContainsMedia(true))
					{
						return false;
					}
					else if (eCommand == CVCaseTree.ECaseTreeCommands.Paste)
					{
						// Plain Paste targets a presentation node, while PasteBefore and
						// PasteAfter target a scene node.
						return selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation;
					}

					return selectedNodes[0].MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Scene;
				}

				case CVCaseTree.ECaseTreeCommands.Delete:
				case CVCaseTree.ECaseTreeCommands.DeleteMenu:
				case CVCaseTree.ECaseTreeCommands.DeleteRecords:
				case CVCaseTree.ECaseTreeCommands.DeleteRecordsAndFiles:
				{
					// Any node without a media level blocks deletion, and so does a segment whose
					// L1 is a deposition. The L1 type is read only for segment nodes, because &&
					// stops at the MediaType test.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if (node.MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.None)
						{
							return false;	// clicked on derived (i.e. notebook, tables, etc)
						}
						else if (node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Segment && node.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition)
						{
							return false;
						}
					}
					return true;
				}

				// scrubber and extensions...
				case CVCaseTree.ECaseTreeCommands.ScrubberMenu:
				{
					cmdObjects = new COCObjects();
					// The menu is enabled when GetCmdScrubberObjects, called for Rotate, collects
					// at least one object into cmdObjects.
					return GetCmdScrubberObjects(selectedNodes, cmdObjects, CVCaseTree.ECaseTreeCommands.Rotate, false, true) > 0;
				}

				case CVCaseTree.ECaseTreeCommands.Rotate:
				case CVCaseTree.ECaseTreeCommands.RotateCW:
				case CVCaseTree.ECaseTreeCommands.RotateCCW:
				case CVCaseTree.ECaseTreeCommands.Rotation:
				case CVCaseTree.ECaseTreeCommands.Deskew:
				case CVCaseTree.ECaseTreeCommands.RemoveHolePunches:
				case CVCaseTree.ECaseTreeCommands.RotateSmallCW:
				case CVCaseTree.ECaseTreeCommands.RotateSmallCCW:
				case CVCaseTree.ECaseTreeCommands.RotateLargeCW:
				case CVCaseTree.ECaseTreeCommands.RotateLargeCCW:
				{
					// These need only the non-empty selection checked above.
					return true;
				}

				case CVCaseTree.ECaseTreeCommands.RenumberBarcodes:
				{
					// Enabled as soon as one node qualifies: an L1-level Document, AudioVisual or
					// Presentation node, a page with children, or an audio-visual segment with
					// children. Nodes without an L1 record are ignored, and ICxL2 is cast to
					// CCxL2Record to count its children.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if (node.ICxL1 != null)
						{
							if (node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document ||
								node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual ||
								node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
							{
								return true;
							}
							else if (node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Page)
							{
								if (((CCxL2Record)node.ICxL2).GetChildCount() > 0)
								{
									return true;
								}
							}
							else if (node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Segment)
							{
								if (node.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual &&
									((CCxL2Record)node.ICxL2).GetChildCount() > 0)
								{
									return true;
								}
							}
						}
					}
					return false;
				}

				case CVCaseTree.ECaseTreeCommands.Print:
				{
					cmdObjects = GetCmdPrintObjects(selectedNodes);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.ExportMenu:
				{
					// Enabled when any export item is; the || chain stops at the first enabled
					// item.
					return (GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportXMLPresentations, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportXMLNotebooks, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportEDLPresentations, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportVideoPresentations, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportTextMapDepoRuns, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportAsciiPresentations, selectedNodes) ||
						GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ExportAsciiNotebooks, selectedNodes));
				}

				case CVCaseTree.ECaseTreeCommands.ExportAsciiPresentations:
				case CVCaseTree.ECaseTreeCommands.ExportAsciiNotebooks:
				case CVCaseTree.ECaseTreeCommands.ExportXMLPresentations:
				case CVCaseTree.ECaseTreeCommands.ExportXMLNotebooks:
				case CVCaseTree.ECaseTreeCommands.ExportEDLPresentations:
				case CVCaseTree.ECaseTreeCommands.ExportTextMapDepoRuns:
				case CVCaseTree.ECaseTreeCommands.ExportVideoPresentations:
				{
					// Each export is enabled when the selection yields at least one object for the
					// format that GetExportFormat picks for the command.
					cmdObjects = GetCmdExportObjects(selectedNodes, GetExportFormat(eCommand), true);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.AssignHighlighterMenu:
				case CVCaseTree.ECaseTreeCommands.ShowScrollingText:
				case CVCaseTree.ECaseTreeCommands.HideScrollingText:
				{
					// Enabled when the selection yields at least one designation object.
					cmdObjects = GetCmdDesignationObjects(selectedNodes, true);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.SplitDepoRun:
				{
					RENLAREL.OblaRo.Controls.COCCaseTreeNode firstNode = null;
					// Needs a single L1-level node with no L2 record that is a presentation. The
					// view's PresentationType must also be DepoRun or MixedMedia.
					if (selectedNodes.Count != 1)
					{
						return false;	// more than one selected
					}
					firstNode = selectedNodes.GetFirst();
					if (firstNode.ICxL2 != null)
					{
						return false;	// either on page or L2 was selected
					}
					else if (firstNode.ICxL1 == null || firstNode.ICxL1.GetMediaType() != RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
					{
						return false;	// min requirement - not an L1... or not video...
					}
					else if (this.PresentationType != RENLAREL.OblaRo.CSLib.EOCPresentationTypes.DepoRun &&
						 this.PresentationType != RENLAREL.OblaRo.CSLib.EOCPresentationTypes.MixedMedia)
					{
						return false;	// doesn't make sense unless its a video depo or live note
					}
					return true;
				}

				case CVCaseTree.ECaseTreeCommands.AssignHighlighter1:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter2:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter3:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter4:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter5:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter6:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter7:
				case CVCaseTree.ECaseTreeCommands.AssignHighlighter8:
				{
					// m_caseDatabase is known non-null here; all eight slots are enabled whenever
					// the case has a highlighter list.
					return (m_caseDatabase.CxHighlighters != null);
				}

				case CVCaseTree.ECaseTreeCommands.AutoAdvanceMenu:
				{
					cmdObjects = GetCmdSceneObjects(selectedNodes, false, true);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.SetAutoAdvance:
				case CVCaseTree.ECaseTreeCommands.SetAutoWaitSeconds:
				{
					// The L1 list was checked non-null above, so these are enabled for any
					// selection.
					return (m_caseDatabase.CxL1Records != null);
				}

				case CVCaseTree.ECaseTreeCommands.SortDesignationsTime:
				case CVCaseTree.ECaseTreeCommands.SortDesignationsHighlighter:
				case CVCaseTree.ECaseTreeCommands.SortScenesBarcode:
				{
					// Enabled when the selection yields at least one presentation object.
					cmdObjects = GetCmdPresentationObjects(selectedNodes, false, true);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.ReportsMenu:
				{
					// Enabled when either report item is.
					return (GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ReportTranscript, selectedNodes) || GetCommandEnabled(CVCaseTree.ECaseTreeCommands.ReportPresentationRun, selectedNodes));
				}

				case CVCaseTree.ECaseTreeCommands.ReportPresentationRun:
				case CVCaseTree.ECaseTreeCommands.ReportTranscript:
				{
					cmdObjects = GetCmdReportObjects(selectedNodes, GetReportType(eCommand), true);
					return (cmdObjects != null && cmdObjects.Count > 0);
				}

				case CVCaseTree.ECaseTreeCommands.AddToLiveNotebook:
				case CVCaseTree.ECaseTreeCommands.AddToActivePresentation:
				{
					// Every node must have an L1 record that is not a deposition, and
					// AddToActivePresentation also refuses presentations. GetCommandVisible hides
					// both commands regardless.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if (node.ICxL1 == null)
						{
							return false;
						}
						else if (node.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition)
						{
							return false;
						}
						else if (node.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation && eCommand == CVCaseTree.ECaseTreeCommands.AddToActivePresentation)
						{
							return false;
						}
					}
					return true;
				}

				// start page conversion menu
				case CVCaseTree.ECaseTreeCommands.OptimizePageNow:
				{
					// Runs two passes. The first rejects the selection unless every node is a page
					// with an L2 record or a document with an L1 record. The second enables the
					// command when a selected page is a PDF or a selected document has a PDF page.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if ((node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Page && node.ICxL2 != null) ||
							(node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document && node.ICxL1 != null))
						{
							// do nothing
						}
						else
						{
							return false;
						}
					}
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						CCxL1Record cxL1 = node.ICxL1 as CCxL1Record;
						CCxL2Record cxPage = node.ICxL2 as CCxL2Record;

						if (cxPage != null && cxPage.IsPDF)
						{
							return true; // get out of here... found one...
						}
						else if (cxL1 != null)	// maybe we selected the L1???
						{
							foreach (CCxL2Record child in cxL1.CxL2Records)
							{
								if (child.IsPDF)
								{
									return true; // get out of here... found one...
								}
							}
						}
					}
					return false;
				}

				// sort menu
				case CVCaseTree.ECaseTreeCommands.SortNotebookMenu:
				case CVCaseTree.ECaseTreeCommands.SortNotebookByDate:
				case CVCaseTree.ECaseTreeCommands.SortNotebookByID:
				case CVCaseTree.ECaseTreeCommands.SortNotebookByName:
				{
					// Every node must be a notebook node that carries no L1 record.
					foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in selectedNodes)
					{
						if (node.ICxNotebook == null || node.ICxL1 != null)
						{
							return false;
						}
					}
					return true;
				}

				default:
				{
					return false;
				}
			}
		}

		protected virtual bool GetCommandVisible(CVCaseTree.ECaseTreeCommands eCommand, RENLAREL.OblaRo.Controls.COCCaseTreeNodes selectedNodes)
		{
			// Visibility does not depend on the selection. The text-map import header shows only
			// in a DepoRun presentation view, the two add-to commands are always hidden, and all
			// other commands are shown.
			if (eCommand == CVCaseTree.ECaseTreeCommands.GroupHeaderImportTextMap)
			{
				return this.L1Type == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation &&
					this.PresentationType == RENLAREL.OblaRo.CSLib.EOCPresentationTypes.DepoRun;
			}
			else if (eCommand == CVCaseTree.ECaseTreeCommands.AddToActivePresentation ||
					eCommand == CVCaseTree.ECaseTreeCommands.AddToLiveNotebook)
			{
				return false;
			}
			return true;
		}

		#endregion
		#region Methods (Command Toolbar)

		protected virtual System.Windows.Forms.Shortcut GetUltraShortcut(CVCaseTree.ECaseTreeCommands eCommand)
		{
			// Only Copy, Paste, OblaRoLive and the two delete commands get a shortcut.
			// PasteBefore, PasteAfter and every other command get Shortcut.None.
			switch (eCommand)
			{
				case CVCaseTree.ECaseTreeCommands.Copy:
				{
					return System.Windows.Forms.Shortcut.CtrlC;
				}

				case CVCaseTree.ECaseTreeCommands.Paste:
				{
					return System.Windows.Forms.Shortcut.CtrlV;
				}

				case CVCaseTree.ECaseTreeCommands.OblaRoLive:
				{
					return System.Windows.Forms.Shortcut.F5;
				}
				
				case CVCaseTree.ECaseTreeCommands.Delete:
				case CVCaseTree.ECaseTreeCommands.DeleteRecords:
				{
					return System.Windows.Forms.Shortcut.ShiftDel;
				}

				case CVCaseTree.ECaseTreeCommands.New:
				case CVCaseTree.ECaseTreeCommands.DeleteMenu:
				default:
				{
					return System.Windows.Forms.Shortcut.None;
				}
			}
		}

		#endregion
		#region Methods (Mouse Drag)

		protected virtual RENLAREL.OblaRo.CSLib.COCObject GetCmdStartDragObject(RENLAREL.OblaRo.Controls.COCCaseTreeNodes dragNodes)
		{
			RENLAREL.OblaRo.CSLib.COCObject dragObject = null;

			// The dragged nodes are wrapped as sources under the command object of the first
			// node's parent. A top-level node gets a bare media object of its own type instead.
			// dragNodes must hold at least one node, and only the first node's parent is used.
			if (dragNodes[0].Parent != null)
			{
				dragObject = GetCommandObject((RENLAREL.OblaRo.Controls.COCCaseTreeNode)dragNodes[0].Parent, false);
			}
			else
			{
				dragObject = new RENLAREL.OblaRo.CSLib.COCObject();
				dragObject.DataType = RENLAREL.OblaRo.CSLib.EOCDataTypes.Media;
				dragObject.MediaType = dragNodes[0].MediaType;
			}

			dragObject.SourceObjects = GetCommandObjects(dragNodes, false);

			return dragObject;
		}
		#endregion
		#region Methods (Mouse Drop)

		protected virtual void OnDrawFilterQueryStateAllowed(object sender, RENLAREL.OblaRo.Base.Controls.COCBaseTreeDrawFilter.CQueryStateAllowedArgs e)
		{
			// Each node query resets the allowed drop positions from the current drag source type.
			// The edge band is a third of the node's height, so an 18-pixel node gives 6.
			e.m_eStatesAllowed = this.GetDropPositionsAllowed();

			// Adjust the edge sensitivity based on the node's height.
			m_caseTreeDrawFilter.EdgeSensitivity = e.m_objNode.Bounds.Height / 3;
		}

		protected virtual RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions GetDropPositionsAllowed()
		{
			// Source drags and record drags have their own rules; any other drag type allows no
			// drop position.
			switch (m_eDragSourceType)
			{
				case EDragSourceTypes.Source:
				{
					return GetDropSourcePositionsAllowed();
				}

				case EDragSourceTypes.Records:
				{
					return GetDropRecordsPositionsAllowed();
				}
			}
			return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.None;
		}

		protected virtual System.Windows.Forms.DragDropEffects GetDragDropEffect()
		{
			DragDropEffects effect = DragDropEffects.None;

			// A source drag copies whenever the drop maps to a command. A record drag, for Add and
			// Insert drops, copies in a notebook view and links elsewhere. Reorder and Move drops
			// move the records, and anything else shows no effect.
			if (m_eDragSourceType == EDragSourceTypes.Source)
			{
				if (m_dropDestination.eCommand == CVCaseTree.ECaseTreeDropCommands.None)
				{
					return effect; // do nothing
				}
				else
				{
					return DragDropEffects.Copy;
				}
			}
			else if (m_eDragSourceType == EDragSourceTypes.Records)
			{
				switch (m_dropDestination.eCommand)
				{
					case CVCaseTree.ECaseTreeDropCommands.Add:
					case CVCaseTree.ECaseTreeDropCommands.InsertBefore:
					case CVCaseTree.ECaseTreeDropCommands.InsertAfter:
					{
						if (m_bIsNotebookView)
						{
							return DragDropEffects.Copy;
						}
						return DragDropEffects.Link;
					}

					case CVCaseTree.ECaseTreeDropCommands.Reorder:
					case CVCaseTree.ECaseTreeDropCommands.MoveInto:
					case CVCaseTree.ECaseTreeDropCommands.MoveBefore:
					case CVCaseTree.ECaseTreeDropCommands.MoveAfter:
					{
						return DragDropEffects.Move;
					}
				}
			}
			return effect;
		}

		#endregion
		#region Methods (Disposal)

		protected override void Dispose(bool disposing)
		{
			// Owned components are disposed only when disposing is true; base disposal runs in
			// every case.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Methods (CX)

		protected virtual void SetCxCaseRecord(CCxCaseRecord cxCaseRecord)
		{
			// Only stores the record; as a virtual method, a derived view can override it to
			// react.
			m_cxCaseRecord = cxCaseRecord;
		}

		protected virtual void SetUseCaseRecord(bool bUseCaseRecord)
		{
			m_bUseCaseRecord = bUseCaseRecord;
		}

		#endregion
	}
}
