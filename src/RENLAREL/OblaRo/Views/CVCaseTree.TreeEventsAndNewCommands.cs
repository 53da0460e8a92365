/*
 * Handles the case tree's label-edit, expand, select and popup-menu events, and turns New, Delete,
 * scrubber and open requests into command objects or modal add dialogs. The menu preparers read
 * the current selection through GetSelections and the GetCmd*Objects helpers. They then set tool
 * captions, check marks and values while m_bIgnoreTBEvents is held true, and clear it in finally
 * even when an exception is swallowed. The New and Delete handlers build a parent COCObject whose
 * SubObjects hold the affected nodes, and pass it to FireCommand with COCCommandParameters such as
 * Before or DeleteMode. FillFormatter appends error strings in the same order as the view's EF_
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENLAREL.OblaRo.Views
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using Infragistics.Shared;
	using Infragistics.Win.UltraWinToolbars;
	using Infragistics.Win.UltraWinTree;

	using RENLAREL.OblaRo.Base.Views;
	using RENLAREL.OblaRo.Controls;
	using RENLAREL.OblaRo.CSLib;
	using RENLAREL.OblaRo.Database;

	public partial class CVCaseTree : COCBaseView
	{
		#region Methods of Overridden Event Handlers

		/// <summary>
		/// Splits an edited L1 caption into a media ID and a name according to the bits of
		/// m_eL1TextMode, then writes them to the L1 record. It returns false once a property has
		/// been written, after firing Update for the node. It returns true when nothing was
		/// written, including non-L1 nodes, an empty ID, a failed ID write or a failed name write.
		/// </summary>
		protected virtual bool OnValidateLabelEdit(COCCaseTreeNode caseNode, string strLabel)
		{
			bool bValidEdit = true;
			bool bSetMediaLabel = false;
			bool bSetMediaId = false;
			string strMediaId = "";
			string strMediaLabel = "";
			CCxL1Record cxL1 = null;
			int iHyphenIndex = -1;

			// Only L1 nodes have their label handled here; for any other node cxL1 stays null and
			// the method returns true without writing anything.
			if (caseNode != null && caseNode.MediaLevel == EOCMediaLevels.L1)
				cxL1 = (CCxL1Record)caseNode.ICxL1;

			if (cxL1 != null)
			{
				// Media-ID mode applies to non-deposition L1 records. With Name mode also on, the
				// text is split at the first hyphen, so "A12-Contract" gives ID "A12" and name
				// "Contract". A hyphen at index 0, as in "-X", is not a split point, so the whole
				// text becomes the ID. Without any hyphen the whole text is the ID and the name is
				// written as an empty string.
				if (cxL1.MediaType != EOCMediaTypes.Deposition && (m_eL1TextMode & EOCTextModes.MediaId) != 0)
				{
					if ((m_eL1TextMode & EOCTextModes.Name) != 0)
					{
						if ((iHyphenIndex = strLabel.IndexOf('-')) > 0)
						{
							strMediaId = strLabel.Substring(0, iHyphenIndex);
							strMediaLabel = strLabel.Substring(iHyphenIndex + 1);
						}
						else
							strMediaId = strLabel;

						bSetMediaLabel = true;
					}
					else
						strMediaId = strLabel;

					strMediaId = strMediaId.Trim();
					strMediaLabel = strMediaLabel.Trim();

					// An ID that is empty after trimming cancels both writes. For example, "
					// -Contract" splits at index 2, its ID trims to "", and nothing is stored.
					bSetMediaId = (strMediaId.Length > 0);

					if (!bSetMediaId)
						bSetMediaLabel = false;
				}
				else if (cxL1.MediaType != EOCMediaTypes.Deposition || (m_eL1TextMode & EOCTextModes.Name) != 0)
				{
					strMediaLabel = strLabel;
					strMediaLabel = strMediaLabel.Trim();
					bSetMediaLabel = true;
				}
			}

			if (bSetMediaId || bSetMediaLabel)
			{
				if (bSetMediaId)
				{
					string strErrMsg;

					// A true result counts as a written ID. On failure the returned message, if
					// not blank, is shown in a warning box, and the name write is skipped as well.
					if (cxL1.SetProperty(CCxL1Record.L1_PROP_ID, strMediaId, out strErrMsg))
						bValidEdit = false;
					else
					{
						if (!string.IsNullOrWhiteSpace(strErrMsg))
							MessageBox.Show(strErrMsg, "Error Updating Media ID", MessageBoxButtons.OK, MessageBoxIcon.Warning);

						bSetMediaLabel = false;
					}
				}

				// The name is written through the case-record name property even though the target
				// is an L1 record.
				if (bSetMediaLabel && cxL1.SetProperty(CCxCaseRecord.OCCASE_RECORD_PROP_NAME, strMediaLabel))
					bValidEdit = false;

				if (!bValidEdit)
					// Reset the caption to its previous value.
					FireCommand(EOCCommands.Update, caseNode, false);
			}

			return bValidEdit;
		}

		/// <summary>
		/// Scrolls the expanded node into view only when it has children, so expanding a node
		/// without children leaves the scroll position alone.
		/// </summary>
		protected virtual void OnAfterExpand(COCCaseTreeNode caseNode)
		{
			if (caseNode != null && caseNode.Nodes != null && caseNode.Nodes.Count > 0)
				caseNode.BringIntoView(true); 
		}

		protected virtual void OnAfterCollapse(COCCaseTreeNode caseNode)
		{
		}

		/// <summary>
		/// While m_bIgnoreSelection is set, the asynchronous Activate command and the media bar
		/// notice are skipped. The tree repaint and the status-bar text still run, and the status
		/// bar is refreshed even for a null node.
		/// </summary>
		protected virtual void OnAfterSelect(COCCaseTreeNode caseNode)
		{
			if (caseNode != null)
			{
				if (!m_bIgnoreSelection)
				{
					FireAsyncCommand(EOCCommands.Activate, caseNode);

					if (m_mediaBar != null)
						m_mediaBar.OnTreeSelectionChanged(this);
				}

				m_caseTree.Update();
			}

			SetStatusBarText();
		}

		/// <summary>
		/// For a multi-node selection the media bar, when present, is notified; the status-bar text
		/// is set directly only when there is no media bar.
		/// </summary>
		protected virtual void OnAfterSelect(COCCaseTreeNodes caseNodes)
		{
			if (m_mediaBar != null)
				m_mediaBar.OnTreeSelectionChanged(this);
			else
				SetStatusBarText();
		}

		/// <summary>
		/// Prepares the Assign Highlighter submenu. The database highlighter at index i maps to the
		/// tool keyed "AssignHighlighter{i+1}", which is shown with a numbered caption and checked
		/// when a selected designation uses that highlighter. Indexes without a matching tool are
		/// skipped, and null or unnamed highlighters hide their tool.
		/// </summary>
		protected virtual void OnUltraBeforeHighlightersMenu(PopupMenuTool popupMenu)
		{
			string strKey = "";
			StateButtonTool stateTool = null;
			COCObjects objects = null;
			CCxHighlighter cxJKHighlighter = null;
			CCxHighlighters cxMediaHighlighters = new CCxHighlighters();
			CCxHighlighter cxAppHighlighter = null;
			long iHighlighterNum = 0;

			if (m_caseDatabase == null)
				return;

			if (m_caseDatabase.CxHighlighters == null)
				return;

			try
			{
				// Owner1 of each designation command object is taken as its highlighter. Objects
				// whose owner is not a CCxHighlighter are dropped by the empty catch, and each
				// distinct highlighter is kept once.
				if ((objects = GetCmdDesignationObjects(GetSelections(true), false)) != null)
				{
					foreach (COCObject cmdObject in objects)
					{
						if (cmdObject.Owner1 != null)
						{
							try
							{
								cxJKHighlighter = (CCxHighlighter)cmdObject.Owner1;

								if (!cxMediaHighlighters.Contains(cxJKHighlighter))
									cxMediaHighlighters.AddList(cxJKHighlighter);
							}
							catch
							{
							}
						}
					}
				}

				m_bIgnoreTBEvents = true;

				for (int iIndex = 0; iIndex < m_caseDatabase.CxHighlighters.Count; iIndex++)
				{
					strKey = $"AssignHighlighter{iIndex + 1}";

					if ((stateTool = (StateButtonTool)GetToolbarTool(strKey)) == null)
						continue;

					cxAppHighlighter = m_caseDatabase.CxHighlighters[iIndex];

					if (cxAppHighlighter != null && cxAppHighlighter.Name.Length > 0)
					{
						// The caption number is counted from the smallest highlighter id: with a
						// minimum AutoId of 5, a highlighter with AutoId 7 is shown as "3. Name".
						iHighlighterNum = cxAppHighlighter.AutoId - m_caseDatabase.GetMinHighlighterId() + 1;

						stateTool.SharedProps.Caption = $"{iHighlighterNum}. {cxAppHighlighter.Name}";

						if (cxMediaHighlighters.Contains(cxAppHighlighter))
						{
							// A double checkmark means the selected designations use this
							// highlighter and at least one other; a single checkmark means this is
							// the only highlighter found in the selection.
							if (cxMediaHighlighters.Count > 1)
								stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = MENU_IMAGE_DOUBLE_CHECKMARK;
							else
								stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = MENU_IMAGE_SINGLE_CHECKMARK;

							stateTool.Checked = true;
						}
						else
						{
							// -1 removes the menu image from tools whose highlighter is not in the
							// selection.
							stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = -1;
							stateTool.Checked = false;
						}

						stateTool.SharedProps.Visible = true;
					}
					else
						stateTool.SharedProps.Visible = false;
				}
			}
			catch
			{
			}
			finally
			{
				m_bIgnoreTBEvents = false;
			}
		}

		/// <summary>
		/// Prepares the auto-advance submenu from the scenes in the selection. The first L2 record
		/// fixes the reference flag and wait time, and later records mark the flag or the wait as
		/// mixed when they differ. The loop stops once both are mixed, since further records cannot
		/// change the result.
		/// </summary>
		protected virtual void OnUltraBeforeAutoAdvanceMenu(PopupMenuTool popupMenu)
		{
			StateButtonTool stateTool = null;
			MaskedEditTool wait_seconds = null;
			COCObjects objects = null;
			CCxL2Record cxL2Record = null;

			bool bUndefined = true;
			bool bEnabled = false;

			bool bEnabledFlag = false;
			bool bIgnoreFlag = false;
			bool bIgnoreWait = false;
			bool bPlaylist = false;
			short iWaitSeconds = 0;

			try
			{
				m_bIgnoreTBEvents = true;

				stateTool = (StateButtonTool)GetToolbarTool(ECaseTreeCommands.SetAutoAdvance.ToString());
				wait_seconds = (MaskedEditTool)GetToolbarTool(ECaseTreeCommands.SetAutoWaitSeconds.ToString());

				objects = GetCmdSceneObjects(GetSelections(true), false, false);

				if (objects != null && objects.Count > 0)
				{
					bEnabled = true;

					foreach (COCObject cmdObject in objects)
					{
						if ((cxL2Record = (CCxL2Record)cmdObject.IL2Record) != null)
						{
							if (bUndefined)
							{
								// Playlist status is read from the first scene's L1 only and is
								// used for every later comparison. Inside a playlist the stored
								// AutoAdvance value is inverted, so the menu shows !AutoAdvance;
								// GetImage2Index applies the same inversion to the node icon.
								if (cxL2Record.CxL1 != null)
									bPlaylist = cxL2Record.CxL1.Playlist;

								if (bPlaylist)
									bEnabledFlag = !cxL2Record.AutoAdvance;
								else
									bEnabledFlag = cxL2Record.AutoAdvance;

								iWaitSeconds = cxL2Record.WaitSeconds;
								bUndefined = false;
							}
							else
							{
								if (bPlaylist)
								{
									if ((!cxL2Record.AutoAdvance) != bEnabledFlag)
										bIgnoreFlag = true;
								}
								else if (cxL2Record.AutoAdvance != bEnabledFlag)
									bIgnoreFlag = true;

								if (cxL2Record.WaitSeconds != iWaitSeconds)
									bIgnoreWait = true;
							}
						}

						if (bIgnoreFlag)
						{
							if (bIgnoreWait)
								break;
						}
					}
				}

				if (stateTool != null)
				{
					stateTool.SharedProps.Enabled = bEnabled;

					if (bEnabled)
					{
						// A mixed flag shows a double checkmark with the tool unchecked. Otherwise
						// the check state and the single checkmark both follow the shared flag,
						// and a false flag shows no image.
						if (bIgnoreFlag)
							stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = MENU_IMAGE_DOUBLE_CHECKMARK;
						else
							stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = bEnabledFlag ? MENU_IMAGE_SINGLE_CHECKMARK : -1;

						stateTool.Checked = bIgnoreFlag ? false : bEnabledFlag;
					}
					else
					{
						stateTool.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = -1;
						stateTool.Checked = false;
					}
				}

				if (wait_seconds != null)
				{
					wait_seconds.SharedProps.Enabled = bEnabled;

					if (bEnabled)
						wait_seconds.Value = bIgnoreWait ? "" : iWaitSeconds.ToString();
					else
						wait_seconds.Value = "";
				}
			}
			catch { }
			finally { m_bIgnoreTBEvents = false; }
		}

		/// <summary>
		/// Copies the saved page rotation from the scrubber settings into the Rotation field before
		/// the menu opens, with toolbar events suppressed during the write.
		/// </summary>
		protected virtual void OnUltraBeforeScrubberMenu(PopupMenuTool popupMenu)
		{
			try
			{
				m_bIgnoreTBEvents = true;

				MaskedEditTool page_rotation = (MaskedEditTool)GetToolbarTool(ECaseTreeCommands.Rotation.ToString());

				if (page_rotation != null)
					page_rotation.Value = m_appSettings.ScrubberSettings.PageRotation;
			}
			catch { }
			finally { m_bIgnoreTBEvents = false; }
		}

		/// <summary>
		/// Strings are appended after the base formatter's own entries, in the same order as the
		/// EF_MT, EF_NT and EF_CT constants 8 through 40 are declared. Those constants are what
		/// m_errFormatter.Message is called with, so this list and the constant block must be
		/// changed together.
		/// </summary>
		protected override void FillFormatter()
		{
			base.FillFormatter();

			if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				m_errFormatter.FormatStrings.Add("Exception when trying to add the source folder to the media tree: Path = %1");
				m_errFormatter.FormatStrings.Add("Exception when trying to add the node to the media tree: ID = %1");
				m_errFormatter.FormatStrings.Add("Exception when attempting to set the active case record: barcode = %1");
				m_errFormatter.FormatStrings.Add("MT placeholder #4");
				m_errFormatter.FormatStrings.Add("MT placeholder #5");
				m_errFormatter.FormatStrings.Add("MT placeholder #6");
				m_errFormatter.FormatStrings.Add("MT placeholder #7");
				m_errFormatter.FormatStrings.Add("MT placeholder #8");
				m_errFormatter.FormatStrings.Add("Exception while creating a parent object for the newly registered media.");
				m_errFormatter.FormatStrings.Add("Exception while adding a source folder to the notebook tree: Path = %1");
				m_errFormatter.FormatStrings.Add("Exception when attempting to set the active case record: name = %1");
				m_errFormatter.FormatStrings.Add("NT placeholder #4");
				m_errFormatter.FormatStrings.Add("NT placeholder #5");
				m_errFormatter.FormatStrings.Add("NT placeholder #6");
				m_errFormatter.FormatStrings.Add("NT placeholder #7");
				m_errFormatter.FormatStrings.Add("NT placeholder #8");
				m_errFormatter.FormatStrings.Add("Exception while adding a node for the source file: %1");
				m_errFormatter.FormatStrings.Add("Exception while creating a node for the source folder: %1");
				m_errFormatter.FormatStrings.Add("Exception while creating a node for the case record: DBId = %1 MediaType = %2");
				m_errFormatter.FormatStrings.Add("Exception while adding a node for the case record: MediaType = %1 DBId = %2");
				m_errFormatter.FormatStrings.Add("Exception while processing the command: CommandId = %1");
				m_errFormatter.FormatStrings.Add("Exception while creating a command object for the node: %1");
				m_errFormatter.FormatStrings.Add("Exception when trying to execute the asynchronous command: Command = %1");
				m_errFormatter.FormatStrings.Add("Exception when trying to execute the export command: format = %1");
				m_errFormatter.FormatStrings.Add("Exception when trying to execute the import command: Command = %1");
				m_errFormatter.FormatStrings.Add("Exception when trying to execute the report command: Command = %1");
				m_errFormatter.FormatStrings.Add("Exception when attempting to display the tool tip");
				m_errFormatter.FormatStrings.Add("Exception when setting the status bar text");
				m_errFormatter.FormatStrings.Add("Exception when processing media bar group command: %1");
				m_errFormatter.FormatStrings.Add("Exception when attempting to process the media bar Add command");
				m_errFormatter.FormatStrings.Add("Exception when attempting to process the media bar Set Preferences command");
				m_errFormatter.FormatStrings.Add("Exception when attempting to process the media bar Print command");
				m_errFormatter.FormatStrings.Add("Exception when attempting to process the media bar Export command");
			}
		}

		#endregion Methods of Overridden Event Handlers

		#region Methods of Custom Event Handlers

		/// <summary>
		/// Fires Open for the node with the OblaRoLive parameter set to true.
		/// </summary>
		protected virtual void OnCmdOblaRoLive(COCCaseTreeNode caseNode)
		{
			COCCommandParameters cmdParms = null;

			cmdParms = new COCCommandParameters();
			cmdParms.Add(EOCCommandParameters.OblaRoLive, true);

			FireCommand(EOCCommands.Open, caseNode, false, cmdParms);
		}

		protected virtual void OnCmdWinFileExplorer(COCCaseTreeNode caseNode)
		{
			COCCommandParameters cmdParms = null;

			cmdParms = new COCCommandParameters();
			cmdParms.Add(EOCCommandParameters.WinFileExplorer, true);

			FireCommand((EOCCommands)EF_CT_GET_COMMAND_OBJECT_EX, caseNode, false, cmdParms);
		}

		/// <summary>
		/// Turns one scrubber command into a bit value in the Actions parameter and fires it for
		/// the objects that GetCmdScrubberObjects collects. Nothing is fired when that helper
		/// collects no objects, and any exception is swallowed.
		/// </summary>
		protected virtual void OnCmdScrubber(COCCaseTreeNodes selectedNodes, ECaseTreeCommands eCommand)
		{
			COCObjects objects = null;
			COCCommandParameters cmdParms = null;
			long iCommandId = 0;
			bool bOKToProceed = true;

			try
			{
				objects = new COCObjects();

				if (GetCmdScrubberObjects(selectedNodes, objects, eCommand, bOKToProceed, false) > 0)
				{
					// Each command sets exactly one bit: Rotate 1, RotateCW 2, RotateCCW 4, Deskew
					// 8, RemoveHolePunches 16, RotateSmallCW 32, RotateSmallCCW 64, RotateLargeCW
					// 128 and RotateLargeCCW 256. Any other command leaves the value at 0.
					if (eCommand == ECaseTreeCommands.Rotate)
						iCommandId |= 1;
					else if (eCommand == ECaseTreeCommands.RotateCCW)
						iCommandId |= 4;
					else if (eCommand == ECaseTreeCommands.RotateCW)
						iCommandId |= 2;
					else if (eCommand == ECaseTreeCommands.Deskew)
						iCommandId |= 8;
					else if (eCommand == ECaseTreeCommands.RemoveHolePunches)
						iCommandId |= 16;
					else if (eCommand == ECaseTreeCommands.RotateSmallCCW)
						iCommandId |= 64;
					else if (eCommand == ECaseTreeCommands.RotateSmallCW)
						iCommandId |= 32;
					else if (eCommand == ECaseTreeCommands.RotateLargeCCW)
						iCommandId |= 256;
					else if (eCommand == ECaseTreeCommands.RotateLargeCW)
						iCommandId |= 128;

					cmdParms = new COCCommandParameters();
					cmdParms.Add(EOCCommandParameters.Actions, iCommandId);

					FireCommand((EOCCommands)EF_CT_ON_COMMAND_EX, objects, cmdParms);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates a new child of the given node, or inserts a sibling beside it. A null node falls
		/// back to the media-type overload when the view has an L1 type, and does nothing
		/// otherwise.
		/// </summary>
		protected virtual void OnCmdNew(COCCaseTreeNode caseNode, bool bInsert, bool bBefore, EOCPresentationTypes ePresentationType)
		{
			COCCommandParameters cmdParms = null;
			COCObject command = null;

			if (caseNode == null)
			{
				if (L1Type != EOCMediaTypes.Unknown)
					OnCmdNew(L1Type, caseNode, bInsert, bBefore, ePresentationType);

				return;
			}
			
			cmdParms = new COCCommandParameters();
			cmdParms.Add("New", true);

			// For a known presentation type, the new media ID and the type are added as
			// parameters, and m_bSelectOnAdd is raised while the Add command is fired. It is
			// cleared again after the command.
			if (ePresentationType != EOCPresentationTypes.Unknown)
			{
				cmdParms.Add((EOCCommandParameters)EF_CT_ON_COMMAND_EX, GetNewMediaID(ePresentationType));
				cmdParms.Add((EOCCommandParameters)EF_CT_FIRE_ASYNC_COMMAND_EX, (int)ePresentationType);
				m_bSelectOnAdd = true;
			}
			
			if (bInsert)
			{
				// Insert works only beside an L2 node that has a parent. The parent's command
				// object carries this node as its single sub-object, and Before tells which side
				// of it the new item goes.
				if (caseNode.Parent == null || caseNode.MediaLevel != EOCMediaLevels.L2)
					return;

				cmdParms.Add(EOCCommandParameters.Before, bBefore);

				command = GetCommandObject((COCCaseTreeNode)caseNode.Parent, false);
				command.SubObjects.Add(GetCommandObject(caseNode, false));
				FireCommand(EOCCommands.Add, command, cmdParms);
			}
			else if (caseNode.MediaType == EOCMediaTypes.Segment)
			{
				OnCmdNewClips(caseNode, false, false, true);
			}
			else
				FireCommand(EOCCommands.Add, caseNode, false, cmdParms);

			m_bSelectOnAdd = false;
		}

		/// <summary>
		/// With a node, Add is fired relative to it as in the node overload, apart from that
		/// overload's segment case. With no node and a known L1 type, Add is fired on a bare Media
		/// object of that type.
		/// </summary>
		protected virtual void OnCmdNew(EOCMediaTypes eMediaType, COCCaseTreeNode caseNode, bool bInsert, bool bBefore, EOCPresentationTypes ePresentationType)
		{
			COCCommandParameters cmdParms = null;
			COCObject srcCommand = null;

			cmdParms = new COCCommandParameters();

			if (ePresentationType != EOCPresentationTypes.Unknown)
			{
				cmdParms.Add((EOCCommandParameters)EF_CT_ON_COMMAND_EX, GetNewMediaID(ePresentationType));
				cmdParms.Add((EOCCommandParameters)EF_CT_FIRE_ASYNC_COMMAND_EX, (int)ePresentationType);
				m_bSelectOnAdd = true;
			}

			if (caseNode != null)
			{
				if (bInsert)
				{
					if (caseNode.Parent == null || caseNode.MediaLevel != EOCMediaLevels.L2)
						return;

					cmdParms.Add(EOCCommandParameters.Before, bBefore);

					srcCommand = GetCommandObject((COCCaseTreeNode)caseNode.Parent, false);
					srcCommand.SubObjects.Add(GetCommandObject(caseNode, false));

					FireCommand(EOCCommands.Add, srcCommand, cmdParms);
				}
				else
					FireCommand(EOCCommands.Add, caseNode, false, cmdParms);
			}
			else if (L1Type != EOCMediaTypes.Unknown)
			{
				srcCommand = new COCObject();
				srcCommand.DataType = EOCDataTypes.Media;
				srcCommand.MediaType = L1Type;

				FireCommand(EOCCommands.Add, srcCommand, cmdParms);
			}

			m_bSelectOnAdd = false;
		}

		/// <summary>
		/// Only presentations carry a presentation type, so the view's PresentationType is passed
		/// for them and Unknown for every other media type.
		/// </summary>
		protected virtual void OnCmdNew(EOCMediaTypes eMediaType, COCCaseTreeNode caseNode, bool bInsert, bool bBefore)
		{
			if (eMediaType == EOCMediaTypes.Presentation)
				OnCmdNew(eMediaType, caseNode, bInsert, bBefore, PresentationType);
			else
				OnCmdNew(eMediaType, caseNode, bInsert, bBefore, EOCPresentationTypes.Unknown);
		}

		/// <summary>
		/// Deletes the selected nodes as sub-objects of one parent object. Both that parent and the
		/// delete mode are decided from the first node only.
		/// </summary>
		protected virtual void OnCmdDelete(COCCaseTreeNodes caseNodes, ECaseTreeCommands eCommand)
		{
			COCObject srcCommand = null;
			COCObject subCommand = null;
			COCCommandParameters cmdParms = null;

			if (caseNodes == null || caseNodes.Count == 0)
				return;

			// The first node decides the parent. A notebook entry uses its parent node's command
			// object, and an L2 node under composite media returns without deleting. An L1 node
			// uses a bare object of its media type, and other levels use the parent media record;
			// if no parent object results, nothing is fired.
			if (caseNodes[0].GetCaseRecord(false) == null)
				return;

			if (caseNodes[0].ICxNotebook != null)
				srcCommand = GetCommandObject((COCCaseTreeNode)caseNodes[0].Parent, false);
			else
			{
				if (caseNodes[0].MediaLevel == EOCMediaLevels.L2 && COCMediaTypes.IsCompositeMedia(caseNodes[0].ICxL1.GetMediaType()))
					return;

				if (caseNodes[0].MediaLevel == EOCMediaLevels.L1)
				{
					srcCommand = new COCObject();
					srcCommand.MediaType = caseNodes[0].MediaType;
				}
				else if (caseNodes[0].GetMediaRecord().GetParent() != null)
					srcCommand = new COCObject((ICxBaseRecord)caseNodes[0].GetMediaRecord().GetParent());
			}

			if (srcCommand != null)
			{
				foreach (COCCaseTreeNode caseNode in caseNodes)
				{
					// Nodes whose command object is null are left out, and if none remain no
					// Delete is fired.
					if ((subCommand = GetCommandObject(caseNode, false)) != null)
						srcCommand.SubObjects.Add(subCommand);
				}

				if (srcCommand.SubObjects.Count > 0)
				{
					cmdParms = new COCCommandParameters();

					// Priority of modes: notebook entries are only removed from the notebook;
					// DeleteRecordsAndFiles removes records and disk files; any other command
					// removes only the database records.
					if (caseNodes[0].ICxNotebook != null)
						cmdParms.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromNotebook);
					else if (eCommand == ECaseTreeCommands.DeleteRecordsAndFiles)
						cmdParms.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteDiskAndDatabase);
					else
						cmdParms.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromDatabase);

					FireCommand(EOCCommands.Delete, srcCommand, cmdParms);
				}
			}
		}

		/// <summary>
		/// Opens the modal Add Designations dialog, wired to this view's event trigger and command
		/// handler. It targets either a scene to insert beside or a presentation to append to.
		/// </summary>
		protected virtual void OnCmdNewDesignations(COCCaseTreeNode caseNode, bool bInsert, bool bBefore)
		{
			CFAddDesignations cfTarget = new CFAddDesignations();

			cfTarget.AppViewId = AppViewId;
			m_sysEventTrigger.Attach(cfTarget.SysEventTrigger);
			cfTarget.OCCommandEvent += new RENLAREL.OblaRo.CSLib.OCCommandHandler(this.OnOCCommand);
			cfTarget.CaseDatabase = Database;

			// The last used deposition and highlighter are preselected only when a last deposition
			// was stored, and each id is looked up only when it is greater than zero.
			if (m_localSettings != null && m_localSettings.LastDeposition > 0)
			{
				if (m_caseDatabase.CxL1Records != null && m_localSettings.LastDeposition > 0)
					cfTarget.CxDeposition = m_caseDatabase.CxL1Records.Find(m_localSettings.LastDeposition);

				if (m_caseDatabase.CxHighlighters != null && m_localSettings.LastHighlighter > 0)
					cfTarget.CxHighlighter = m_caseDatabase.CxHighlighters.Find(m_localSettings.LastHighlighter);
			}

			// For insert the node is taken as a scene (L2) and its L1 becomes the presentation.
			// Otherwise the node itself is taken as the presentation record.
			if (bInsert)
			{
				cfTarget.CxScene = (CCxL2Record)caseNode.GetCaseRecord(true);
				cfTarget.CxPresentation = cfTarget.CxScene.CxL1;
				cfTarget.InsertBefore = bBefore;
			}
			else
			{
				cfTarget.CxPresentation = (CCxL1Record)caseNode.GetCaseRecord(true);
				cfTarget.CxScene = null;
				cfTarget.InsertBefore = false;
			}

			cfTarget.ShowDialog();
		}

		/// <summary>
		/// Opens the modal Add Clips dialog. Stand-alone mode works with an audio-visual record's
		/// segments (L2) and clips (L3); otherwise the dialog works with a presentation and its
		/// scenes.
		/// </summary>
		protected virtual void OnCmdNewClips(COCCaseTreeNode caseNode, bool bInsert, bool bBefore, bool bStandAlone)
		{
			CFAddClips cfTarget = new CFAddClips();

			cfTarget.AppViewId = AppViewId;
			m_sysEventTrigger.Attach(cfTarget.SysEventTrigger);
			cfTarget.OCCommandEvent += new RENLAREL.OblaRo.CSLib.OCCommandHandler(this.OnOCCommand);
			cfTarget.CaseDatabase = Database;

			// A stand-alone insert treats the node as a clip and derives its segment and
			// audio-visual record upward. A non-stand-alone insert treats the node as a scene of a
			// presentation. Without insert the node is the segment or presentation, and
			// InsertBefore is false.
			if (bInsert)
			{
				if (bStandAlone)
				{
					cfTarget.CxClip = (CCxL3Record)caseNode.GetCaseRecord(true);
					cfTarget.CxSegment = cfTarget.CxClip.CxL2;
					cfTarget.CxAudioVisual = cfTarget.CxSegment.CxL1;
				}
				else
				{
					cfTarget.CxScene = (CCxL2Record)caseNode.GetCaseRecord(true);
					cfTarget.CxPresentation = cfTarget.CxScene.CxL1;
				}

				cfTarget.InsertBefore = bBefore;
			}
			else
			{
				if (bStandAlone)
				{
					cfTarget.CxSegment = (CCxL2Record)caseNode.GetCaseRecord(true);
					cfTarget.CxAudioVisual = cfTarget.CxSegment.CxL1;
				}
				else
				{
					cfTarget.CxPresentation = (CCxL1Record)caseNode.GetCaseRecord(true);
					cfTarget.CxScene = null;
				}

				cfTarget.InsertBefore = false;
			}

			cfTarget.ShowDialog();
		}

		/// <summary>
		/// Opens the Add Records dialog with an owner that is either a presentation media record or
		/// a notebook. The dialog is shown only when an owner is found.
		/// </summary>
		protected virtual void OnCmdNewBarcodes(COCCaseTreeNode caseNode, bool bInsert, bool bBefore)
		{
			CFAddRecords cfTarget = null;
			CCxCaseRecord cxRecord = null;
			COCCaseTreeNode parentNode = null;

			cfTarget = new CFAddRecords();

			this.SysEventTrigger.Attach(cfTarget.SysEventTrigger);
			cfTarget.AppViewId = AppViewId;
			cfTarget.OCCommandEvent += new RENLAREL.OblaRo.CSLib.OCCommandHandler(this.OnOCCommand);
			cfTarget.CaseDatabase = Database;

			if (bInsert)
			{
				// For insert, the owner comes from the parent node: its media record if that is a
				// presentation, or its notebook when the parent has no media record. A parent
				// whose media record is not a presentation leaves no owner, so no dialog opens.
				if ((parentNode = (COCCaseTreeNode)caseNode.Parent) != null)
				{
					if (parentNode.GetMediaRecord() != null)
					{
						if (parentNode.GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
							cxRecord = (CCxCaseRecord)parentNode.GetMediaRecord();
					}
					else
						cxRecord = (CCxCaseRecord)parentNode.ICxNotebook;
				}

				if (cxRecord != null)
				{
					cfTarget.CxOwner = cxRecord;
					cfTarget.InsertBefore = bBefore;

					// The insert point is the same kind of record as the owner: the node's
					// notebook entry for a notebook owner, and its media record otherwise.
					if (cxRecord.GetDataType() == EOCDataTypes.Notebook)
						cfTarget.CxInsert = (CCxCaseRecord)caseNode.ICxNotebook;
					else
						cfTarget.CxInsert = (CCxCaseRecord)caseNode.GetMediaRecord();
				}
			}
			else
			{
				// Without insert, the node itself becomes the owner when it is a presentation or a
				// notebook, and records are appended with no insert point.
				if (caseNode.GetMediaRecord() != null)
				{
					if (caseNode.MediaType == EOCMediaTypes.Presentation)
						cfTarget.CxOwner = (CCxCaseRecord)caseNode.GetMediaRecord();
				}
				else if (caseNode.ICxNotebook != null)
					cfTarget.CxOwner = (CCxCaseRecord)caseNode.ICxNotebook;

				cfTarget.CxInsert = null;
				cfTarget.InsertBefore = false;
			}

			if (cfTarget.CxOwner != null)
				cfTarget.ShowDialog();
		}

		#endregion Methods of Custom Event Handlers
	}
}
