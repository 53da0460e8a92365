/*
 * Lets the user tune the extents and links of one designation or clip at a time, inside either a
 * presentation (reached through its scenes) or a segment (through its scene-less clips). Activate
 * works out the owner, scene, source and link for the requested object. SetOwner then fills the
 * navigator list, and SetScene or SetSource load the source's XML designation and hand it to the
 * tuner and links controls. Events from those controls come back through OnVidCtrlEvent, which
 * routes saves to the Update overloads; these fire commands and save the XML. The OnAdded,
 * OnDeleted, OnUpdated and OnReordered notifications keep the navigator list and the controls in
 * step with the database.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Controls;
using RENLAREL.Win32;

namespace RENLAREL.OblaRo.Views
{
	public class CVVideoEditor : COCBaseView
	{
		/// <summary>
		/// Keys within the pane's settings group. Initialize reads them and Terminate writes them
		/// back, so the tuner's cue steps, preroll and display options persist between sessions.
		/// </summary>
		private const string			SETTING_KEY_PREROLL_TIME			= "PrerollTime";
		private const string			SETTING_KEY_CUE_STEP_LARGE			= "CueStepLarge";
		private const string			SETTING_KEY_CUE_STEP_MEDIUM			= "CueStepMedium";
		private const string			SETTING_KEY_CUE_STEP_SMALL			= "CueStepSmall";
		private const string			SETTING_KEY_TIME_STAMP_PRECISION	= "TimeStampPrecision";
		private const string			SETTING_KEY_SHOW_WAVEFORM			= "ShowWaveform";
		/// <summary>
		/// Ids passed to m_errFormatter.Message. The seven strings that FillFormatter appends are
		/// in the same order as these ids, 8 through 14.
		/// </summary>
		private const int				EF_GET_SCENE_XML_NO_SOURCE			= 8;
		private const int				EF_GET_SOURCE_XML_NO_LIMITS			= 9;
		private const int				EF_GET_SOURCE_XML_NO_DESIGNATION	= 10;
		private const int				EF_GET_SOURCE_XML_NO_VIDEO			= 11;
		private const int				EF_VIDEO_NOT_FOUND					= 12;
		private const int				EF_ON_VIDCTRL_EDIT_TEXT_EX			= 13;
		private const int				EF_ON_DELETED_EX					= 14;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The presentation or segment whose sources make up the navigator list. SetOwner keeps a
		/// segment only when its parent is an AudioVisual record, and leaves this null for any
		/// other type.
		/// </summary>
		private CCxCaseRecord			m_cxOwner;
		/// <summary>
		/// The presentation scene being shown. It stays null when a segment's scene-less clip is
		/// shown directly.
		/// </summary>
		private CCxL2Record				m_cxScene;
		/// <summary>
		/// The database record for the selected link. OnVidCtrlSelectLink resolves it from
		/// m_xmlLink.CaseDbID.
		/// </summary>
		private CCxL4Record				m_cxLink;
		/// <summary>
		/// The designation or clip whose XML designation is loaded. It is set only after
		/// GetSourceXmlDesignation succeeds.
		/// </summary>
		private CCxL3Record				m_cxSource;
		/// <summary>
		/// The object stored by the three-argument Activate while the pane is hidden.
		/// OnPaneVisibleChanged applies it, and the one-argument Activate clears it once it has
		/// run.
		/// </summary>
		private COCObject				m_activateObject;
		/// <summary>
		/// The open XML designation for m_cxSource. ResetSource closes it before replacing or
		/// clearing it.
		/// </summary>
		private COCXmlDesignation		m_xmlDesignation;
		private COCXmlLink				m_xmlLink;
		/// <summary>
		/// The ordered sources that First, Previous, Next and Last step through. KeepSorted is
		/// false, so callers add a batch of records and then call Sort once.
		/// </summary>
		private CCxCaseRecords			m_navigatorRecords = new CCxCaseRecords();
		private CVVideoEditorSorter		m_navigatorSorter = new CVVideoEditorSorter();
		private System.Windows.Forms.Panel m_ctrlFillScripts;
		private CFenbeRixLinksCtrl		m_ctrlLinks;
		private System.Windows.Forms.Splitter m_ctrlLinksSplitter;
		private CFenbeRixTunerCtrl		m_ctrlTuner;
		/// <summary>
		/// Set from the save-changes dialog. From then on, CanContinue applies pending edits
		/// without asking. Nothing in this class sets it back to false.
		/// </summary>
		private bool					m_bApplyAutomatic;

		public CVVideoEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Attach any objects that fire events to this object's sys event trigger. This
			// event trigger will then be chained to the sys event trigger of the shell.
			m_sysEventTrigger.Attach(m_navigatorSorter.SysEventTrigger);
			// The sorter orders records relative to the presentation that SetOwner assigns to its
			// CxPresentation.
			m_navigatorRecords.Comparer = m_navigatorSorter;
			m_navigatorRecords.KeepSorted = false;
			// Both child controls raise their requests through the one handler, OnVidCtrlEvent,
			// which dispatches them by event id.
			if (m_ctrlLinks != null)
			{
				m_sysEventTrigger.Attach(m_ctrlLinks.SysEventTrigger);
				m_ctrlLinks.FenbeRixCtrlEvent += new FenbeRixCtrlHandler(OnVidCtrlEvent);
			}
			if (m_ctrlTuner != null)
			{
				m_sysEventTrigger.Attach(m_ctrlTuner.SysEventTrigger);
				m_ctrlTuner.FenbeRixCtrlEvent += new FenbeRixCtrlHandler(OnVidCtrlEvent);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void InitializeComponent()
		{
			this.m_ctrlFillScripts = new System.Windows.Forms.Panel();
			this.m_ctrlTuner = new RENLAREL.OblaRo.Controls.CFenbeRixTunerCtrl();
			this.m_ctrlLinksSplitter = new System.Windows.Forms.Splitter();
			this.m_ctrlLinks = new RENLAREL.OblaRo.Controls.CFenbeRixLinksCtrl();
			this.m_ctrlFillScripts.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlFillScripts
			// 
			this.m_ctrlFillScripts.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlFillScripts.Controls.Add(this.m_ctrlTuner);
			this.m_ctrlFillScripts.Controls.Add(this.m_ctrlLinksSplitter);
			this.m_ctrlFillScripts.Controls.Add(this.m_ctrlLinks);
			this.m_ctrlFillScripts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlFillScripts.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlFillScripts.Name = "m_ctrlFillScripts";
			this.m_ctrlFillScripts.Size = new System.Drawing.Size(312, 568);
			this.m_ctrlFillScripts.TabIndex = 14;
			// 
			// m_ctrlTuner
			// 
			this.m_ctrlTuner.AppSettings = null;
			this.m_ctrlTuner.AppViewId = 0;
			this.m_ctrlTuner.ChildViewId = -1;
			this.m_ctrlTuner.CueStepLarge = 5;
			this.m_ctrlTuner.CueStepMedium = 1;
			this.m_ctrlTuner.CueStepSmall = 0.050000000000000003;
			this.m_ctrlTuner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlTuner.LinkPosition = -1;
			this.m_ctrlTuner.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlTuner.Name = "m_ctrlTuner";
			this.m_ctrlTuner.PrerollTime = 2;
			this.m_ctrlTuner.ShowWaveform = false;
			this.m_ctrlTuner.Size = new System.Drawing.Size(312, 420);
			this.m_ctrlTuner.StartPosition = -1;
			this.m_ctrlTuner.StopPosition = -1;
			this.m_ctrlTuner.TabIndex = 31;
			this.m_ctrlTuner.TimeStampPrecision = 2;
			// 
			// m_ctrlLinksSplitter
			// 
			this.m_ctrlLinksSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_ctrlLinksSplitter.Location = new System.Drawing.Point(0, 420);
			this.m_ctrlLinksSplitter.Name = "m_ctrlLinksSplitter";
			this.m_ctrlLinksSplitter.Size = new System.Drawing.Size(312, 6);
			this.m_ctrlLinksSplitter.TabIndex = 30;
			this.m_ctrlLinksSplitter.TabStop = false;
			// 
			// m_ctrlLinks
			// 
			this.m_ctrlLinks.AllowDrop = true;
			this.m_ctrlLinks.AppSettings = null;
			this.m_ctrlLinks.AppViewId = 0;
			this.m_ctrlLinks.ChildViewId = -1;
			this.m_ctrlLinks.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_ctrlLinks.LinkPosition = -1;
			this.m_ctrlLinks.Location = new System.Drawing.Point(0, 426);
			this.m_ctrlLinks.Name = "m_ctrlLinks";
			this.m_ctrlLinks.Size = new System.Drawing.Size(312, 142);
			this.m_ctrlLinks.StartPosition = -1;
			this.m_ctrlLinks.StopPosition = -1;
			this.m_ctrlLinks.TabIndex = 29;
			// 
			// CVVideoEditor
			// 
			this.AllowDrop = true;
			this.Controls.Add(this.m_ctrlFillScripts);
			this.Name = "CVVideoEditor";
			this.Size = new System.Drawing.Size(312, 568);
			this.m_ctrlFillScripts.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Every cached record belongs to the previous database, so all state and both controls are
		/// cleared.
		/// </summary>
		protected override void OnDatabaseChanged()
		{
			Unload();
		}

		/// <summary>
		/// The child controls keep their own references to the settings, so each change has to be
		/// passed down to them.
		/// </summary>
		protected override void OnAppSettingsChanged()
		{
			m_ctrlTuner.AppSettings = m_appSettings;
			m_ctrlLinks.AppSettings = m_appSettings;
		}

		/// <summary>
		/// Handles three cases. Scenes added to the loaded presentation extend the navigator,
		/// scene-less clips added to the loaded segment extend it too, and links added under the
		/// current source are added to the links control.
		/// </summary>
		public override void OnAdded(COCObject parentObject, COCObjects addObjects)
		{
			bool					bChanged = false;
			CCxL2Record				cxScene;
			CCxL3Record				cxSource;

			// Check the number of objects added
			if (addObjects.Count == 0)
				return;

			// Check if scenes have been added
			if (parentObject.MediaType == EOCMediaTypes.Presentation && m_cxOwner != null && object.ReferenceEquals(m_cxOwner, parentObject.GetMediaRecord()))
			{
				// Only scenes whose source is a designation or clip are taken, the same filter
				// SetOwner uses when it builds the list.
				foreach (COCObject objectB in addObjects)
				{
					if ((cxScene = (CCxL2Record)objectB.GetMediaRecord()) != null)
					{
						if (cxScene.SourceType == EOCMediaTypes.Designation || cxScene.SourceType == EOCMediaTypes.Clip)
						{
							if (cxScene.CxSource != null)
							{
								m_navigatorRecords.AddList(cxScene.CxSource);
								bChanged = true;
							}
						}
					}
				}
				// Sorting once after the loop is enough, because KeepSorted is off while records
				// are added.
				if (bChanged)
					m_navigatorRecords.Sort();
			}

			// Check if sources have been added
			if (parentObject.MediaType == EOCMediaTypes.Segment)
			{
				// Only clips flagged NoScene belong in a segment's navigator. Clips that belong to
				// a scene are reached through their presentation.
				if (object.ReferenceEquals(m_cxOwner, parentObject.GetMediaRecord()))
				{
					foreach (COCObject objectC in addObjects)
					{
						cxSource = (CCxL3Record)objectC.GetMediaRecord();
						if (cxSource != null && cxSource.NoScene == true)
						{
							m_navigatorRecords.AddList(cxSource);
							bChanged = true;
						}
					}
					if (bChanged)
					{
						m_navigatorRecords.Sort();
						return;
					}
				}
			}
			else if (object.ReferenceEquals(parentObject.GetMediaRecord(), m_cxSource))
			{
				// Each added object that has both a record and an XML link is appended to the
				// links control.
				foreach (COCObject objectD in addObjects)
				{
					if (objectD.GetMediaRecord() != null && objectD.XmlLink != null)
					{
						m_ctrlLinks.Add(objectD.XmlLink, false);
					}
				}
				// The first added object's link becomes the selected link, even when several were
				// added.
				if (addObjects.Count > 0 && addObjects[0].XmlLink != null)
				{
					m_ctrlLinks.SetLink(addObjects[0].XmlLink);
				}
			}
		}

		/// <summary>
		/// Event ids without a case here are ignored.
		/// </summary>
		protected void OnVidCtrlEvent(object sender, CFenbeRixCtrlArgs e)
		{
			// Switch to the correct event handler
			switch (e.EventId)
			{
				case EFenbeRixCtrlEvents.SaveChanges:					OnVidCtrlSaveChanges(e);			break;
				case EFenbeRixCtrlEvents.Navigate:						OnVidCtrlNavigate(e);				break;
				case EFenbeRixCtrlEvents.EditDesignationExtents:		OnVidCtrlEditDesignationExtents(e);	break;
				case EFenbeRixCtrlEvents.EditDesignationText:			OnVidCtrlEditDesignationText(e);	break;
				case EFenbeRixCtrlEvents.QueryCanContinue:				OnVidCtrlQueryCanContinue(e);		break;
				case EFenbeRixCtrlEvents.AddLink:						OnVidCtrlAddLink(e);				break;
				case EFenbeRixCtrlEvents.DeleteLink:						OnVidCtrlDeleteLink(e);				break;
				case EFenbeRixCtrlEvents.QueryLinkSourceDbId:			OnVidCtrlQueryLinkSourceDbId(e);	break;
				case EFenbeRixCtrlEvents.SelectLink:						OnVidCtrlSelectLink(e);				break;
				case EFenbeRixCtrlEvents.QueryLinkDropBarcode:			OnVidCtrlQueryLinkDropBarcode(e);	break;
				case EFenbeRixCtrlEvents.QueryNavigatorEnabled:			OnVidCtrlQueryNavigatorEnabled(e);	break;
				default: break;
			}
		}

		protected void OnVidCtrlDeleteLink(CFenbeRixCtrlArgs e)
		{
			OnDeleteLink(e.XmlDesignation, e.XmlLink);
		}

		protected void OnVidCtrlAddLink(CFenbeRixCtrlArgs e)
		{
			OnAddLink(e.XmlDesignation, e.XmlLink);
		}

		/// <summary>
		/// Opens the designation dialog or the clip dialog, chosen by the source's media type, so
		/// the user can edit the extents. Nothing happens without both a source and a loaded
		/// designation, and a source of any other type gets no dialog.
		/// </summary>
		protected void OnVidCtrlEditDesignationExtents(CFenbeRixCtrlArgs e)
		{
			bool				bResult = false;

			if (m_cxSource == null)
				return;

			// Designation
			if (m_xmlDesignation == null)
				return;

			// Handle as ST or TD
			if (m_cxSource.MediaType == EOCMediaTypes.Designation)
			{
				// The dialog is opened in edit mode (AddRecords false) and given the presentation,
				// the scene and the deposition, which is the source's L1 record.
				CFAddDesignations box = new CFAddDesignations();
				box.AppViewId = base.AppViewId;
				m_sysEventTrigger.Attach(box.SysEventTrigger);
				box.OCCommandEvent += new OCCommandHandler(this.OnOCCommand);
				box.CaseDatabase = m_caseDatabase;
				box.AddRecords = false;
				box.CxPresentation = (CCxL1Record)m_cxOwner;
				box.CxScene = m_cxScene;
				box.CxDeposition = m_cxSource.CxL2.CxL1;
				bResult = (box.ShowDialog() == DialogResult.OK);
				box.Dispose();
			}
			else if (m_cxSource.MediaType == EOCMediaTypes.Clip)
			{
				CFAddClips box = new CFAddClips();
				box.AppViewId = base.AppViewId;
				m_sysEventTrigger.Attach(box.SysEventTrigger);
				box.OCCommandEvent += new OCCommandHandler(this.OnOCCommand);
				box.Edit = true;
				box.XmlDesignation = m_xmlDesignation;
				box.CaseDatabase = m_caseDatabase;
				box.CxClip = m_cxSource;
				box.CxSegment = m_cxSource.CxL2;
				box.CxAudioVisual = m_cxSource.CxL2.CxL1;
				// A scene context exists only under a presentation. For a segment owner the clip
				// dialog gets only the clip, segment and audio-visual records.
				if (m_cxOwner.MediaType == EOCMediaTypes.Presentation)
				{
					box.CxPresentation = (CCxL1Record)m_cxOwner;
					box.CxScene = m_cxScene;
				}
				bResult = (box.ShowDialog() == DialogResult.OK);
				box.Dispose();
			}

			// Update the modified extents
			if (bResult)
			{
				m_ctrlTuner.SetTunePosition();
			}
		}

		/// <summary>
		/// Shows the transcript lines of the loaded designation for editing. If they were changed,
		/// Update commands are fired for the source, and for the scene when one is loaded.
		/// ModifiedBy and ModifiedOn are then copied from the source record after those commands,
		/// and the XML is saved.
		/// </summary>
		protected void OnVidCtrlEditDesignationText(CFenbeRixCtrlArgs e)
		{
			CFEditDepoLines		box = null;

			// Designation
			if (m_xmlDesignation == null)
				return;

			// Show the dialog
			try
			{
				box = new CFEditDepoLines();
				box.DepoLines = m_xmlDesignation.Transcript;
				box.ShowDialog();
				if (box.IsModified == true)
				{
					FireCommand(EOCCommands.Update, new COCObject(m_cxSource));
					if (m_cxScene != null)
						FireCommand(EOCCommands.Update, new COCObject(m_cxScene));
					m_xmlDesignation.ModifiedBy	= m_caseDatabase.GetUserName(m_cxSource.ModifiedBy);
					m_xmlDesignation.ModifiedOn	= m_cxSource.ModifiedOn.ToString();
					m_xmlDesignation.Save();
				}
				box.Dispose();
			}
			catch (Exception exception)
			{
				// The message is formatted with the designation as its argument. The exception is
				// passed along with it.
				m_sysEventTrigger.FireError(this, "OnVidCtrlEditDesignationText", m_errFormatter.Message(EF_ON_VIDCTRL_EDIT_TEXT_EX, m_xmlDesignation), exception);
			}
		}

		/// <summary>
		/// Answers for the control. The result is false only when the user cancels the save-changes
		/// dialog inside CanContinue.
		/// </summary>
		protected void OnVidCtrlQueryCanContinue(CFenbeRixCtrlArgs e)
		{
			e.QueryHandled = true;
			e.QuerySuccess = CanContinue(e.CheckDesignation, e.CheckLink);
		}

		/// <summary>
		/// The tuner gets the new link, which may be null, before the record is looked up. If no
		/// record is found for a link, the user hears a beep.
		/// </summary>
		protected void OnVidCtrlSelectLink(CFenbeRixCtrlArgs e)
		{
			m_ctrlTuner.SetProperties(e.XmlLink);
			m_xmlLink = e.XmlLink;
			if (m_xmlLink != null)
			{
				if ((m_cxLink = (CCxL4Record)m_caseDatabase.GetCaseRecord(m_xmlLink.CaseDbID, false)) == null)
				{
					User.MessageBeep(0);
					return;
				}
			}
			else
			{
				m_cxLink = null;
			}
		}

		/// <summary>
		/// Turns the barcode in e.LinkSourceMediaId into a database id that a link can point at.
		/// For a scene or a link, the barcode is first replaced with the barcode of its source.
		/// Only a page, or a treatment that is not split screen, yields an id. Every other outcome
		/// shows a message and sets the id to an empty string. For example, a scene whose source is
		/// a page ends with the page's barcode in LinkSourceMediaId and the page's unique id in
		/// LinkSourceDbId.
		/// </summary>
		protected void OnVidCtrlQueryLinkSourceDbId(CFenbeRixCtrlArgs e)
		{
			CCxCaseRecord		cxFoundCaseRecord = null;

			if ((cxFoundCaseRecord = m_caseDatabase.GetRecordFromBarcode(e.LinkSourceMediaId, true)) != null)
			{
				if (cxFoundCaseRecord.MediaType == EOCMediaTypes.Scene)
				{
					cxFoundCaseRecord = ((CCxL2Record)cxFoundCaseRecord).GetSource();
					if (cxFoundCaseRecord != null)
						e.LinkSourceMediaId = cxFoundCaseRecord.GetBarcode();
				}
				else if (cxFoundCaseRecord.MediaType == EOCMediaTypes.Link)
				{
					cxFoundCaseRecord = ((CCxL4Record)cxFoundCaseRecord).GetSource();
					if (cxFoundCaseRecord != null)
						e.LinkSourceMediaId = cxFoundCaseRecord.GetBarcode();
				}
			}
			// This is also null when a scene or link had no source, which leads to the message
			// that the record could not be located.
			if (cxFoundCaseRecord != null)
			{
				switch (cxFoundCaseRecord.MediaType)
				{
					case EOCMediaTypes.Page:
					{
						e.LinkSourceDbId = cxFoundCaseRecord.GetUniqueId();
						break;
					}
					case EOCMediaTypes.Treatment:
					{
						if (((CCxL3Record)cxFoundCaseRecord).SplitScreen == false)
						{
							e.LinkSourceDbId = cxFoundCaseRecord.GetUniqueId();
						}
						else
						{
							MessageBox.Show("Unable to link to split screen treatments", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							e.LinkSourceDbId = "";
						}
						break;
					}
					default:
					{
						MessageBox.Show("Unable to link media of type: " + cxFoundCaseRecord.MediaType.ToString() + "\n\nThe link must reference a page, treatment, or slide.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						e.LinkSourceDbId = "";
						break;
					}
				}
			}
			else
			{
				MessageBox.Show("Unable to locate record for the specified link barcode: " + e.LinkSourceMediaId, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.LinkSourceDbId = "";
			}
			e.QueryHandled = true;
		}

		/// <summary>
		/// Enables a navigator button only when the list holds more than one record and the current
		/// source is among them. For example, with three records and the current source at index 2,
		/// First and Previous are enabled but Next and Last are not.
		/// </summary>
		protected void OnVidCtrlQueryNavigatorEnabled(CFenbeRixCtrlArgs e)
		{
			int	iIndex;

			e.QueryHandled = true;
			e.QuerySuccess = false;

			// Check the navigator list
			if (m_cxSource != null && m_navigatorRecords != null && m_navigatorRecords.Count > 1)
			{
				if ((iIndex = m_navigatorRecords.IndexOf(m_cxSource)) >= 0)
				{
					switch (e.NavigatorPosition)
					{
						case EFenbeRixCtrlNavigatorPositions.First:
						case EFenbeRixCtrlNavigatorPositions.Previous:
						{
							e.QuerySuccess = (iIndex > 0);
							break;
						}
						case EFenbeRixCtrlNavigatorPositions.Next:
						case EFenbeRixCtrlNavigatorPositions.Last:
						{
							e.QuerySuccess = (iIndex < m_navigatorRecords.Count - 1);
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works out the target index and loads it. Previous and Next stop at the ends of the list.
		/// When there is no current source, or it is not in the list, the start index is -1, so
		/// both Previous and Next land on index 0. For example, with three records and the current
		/// source at 1, Previous gives 0 and Next gives 2; at 2, Next stays at 2.
		/// </summary>
		protected void OnVidCtrlNavigate(CFenbeRixCtrlArgs e)
		{
			int		iIndex = -1;

			// Check the navigator list
			if (m_navigatorRecords != null && m_navigatorRecords.Count > 0)
			{
				switch (e.NavigatorPosition)
				{
					case EFenbeRixCtrlNavigatorPositions.First:
					{
						iIndex = 0;
						break;
					}
					case EFenbeRixCtrlNavigatorPositions.Last:
					{
						iIndex = m_navigatorRecords.Count - 1;
						break;
					}
					case EFenbeRixCtrlNavigatorPositions.Previous:
					{
						if (m_cxSource != null)
							iIndex = m_navigatorRecords.IndexOf(m_cxSource);
						if (iIndex > 0)
						{
							iIndex--;
						}
						else
						{
							iIndex = 0;
						}
						break;
					}
					case EFenbeRixCtrlNavigatorPositions.Next:
					{
						if (m_cxSource != null)
							iIndex = m_navigatorRecords.IndexOf(m_cxSource);
						if (iIndex < m_navigatorRecords.Count - 1)
						{
							iIndex++;
						}
						else
						{
							iIndex = m_navigatorRecords.Count - 1;
						}
						break;
					}
				}
				// An unhandled position leaves the index at -1, so nothing is loaded.
				if (iIndex >= 0 && iIndex < m_navigatorRecords.Count)
				{
					// Under a presentation, the scene that owns the source is loaded, so that
					// m_cxScene is set as well.
					if (m_cxOwner != null && m_cxOwner.MediaType == EOCMediaTypes.Presentation)
					{
						SetScene(GetSceneFromSource(m_navigatorRecords[iIndex]));
					}
					else
					{
						SetSource((CCxL3Record)m_navigatorRecords[iIndex]);
					}
				}
			}
		}

		/// <summary>
		/// Supplies the barcode for a record being dragged onto the links control. Only a drag of
		/// exactly one record counts, and a scene or link is replaced by its source. The barcode is
		/// set only for a page or a treatment that is not split screen. In every other case it
		/// stays an empty string.
		/// </summary>
		protected void OnVidCtrlQueryLinkDropBarcode(CFenbeRixCtrlArgs e)
		{
			CCxCaseRecord		cxFoundCaseRecord = null;

			e.QueryHandled = true;
			e.LinkDropBarcode = "";
			if (m_eDragSourceType == COCBaseView.EDragSourceTypes.Records &&
				m_dragSource.SourceObjects != null &&
				m_dragSource.SourceObjects.Count == 1 &&
				m_dragSource.SourceObjects[0].GetMediaRecord() != null)
			{
				cxFoundCaseRecord = (CCxCaseRecord)m_dragSource.SourceObjects[0].GetMediaRecord();
				if (cxFoundCaseRecord.MediaType == EOCMediaTypes.Scene)
				{
					cxFoundCaseRecord = ((CCxL2Record)cxFoundCaseRecord).GetSource();
				}
				else if (cxFoundCaseRecord.MediaType == EOCMediaTypes.Link)
				{
					cxFoundCaseRecord = ((CCxL4Record)cxFoundCaseRecord).GetSource();
				}
				if (cxFoundCaseRecord != null)
				{
					switch (cxFoundCaseRecord.MediaType)
					{
						case EOCMediaTypes.Page:
						{
							e.LinkDropBarcode = cxFoundCaseRecord.GetBarcode();
							break;
						}
						case EOCMediaTypes.Treatment:
						{
							if (((CCxL3Record)cxFoundCaseRecord).SplitScreen == false)
							{
								e.LinkDropBarcode = cxFoundCaseRecord.GetBarcode();
							}
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves what the event names. With a link, it saves the link against the event's
		/// designation, or the loaded one if none is given. With only a designation, it saves that
		/// designation, but only if it is the loaded one. With neither, it saves everything pending
		/// through OnApply.
		/// </summary>
		protected void OnVidCtrlSaveChanges(CFenbeRixCtrlArgs e)
		{
			bool		bModified = false;

			// Link
			if (e.XmlLink != null)
			{
				// Designation
				if (e.XmlDesignation == null)
					e.XmlDesignation = m_xmlDesignation;

				// Save changes
				if (e.XmlDesignation != null && e.XmlLink != null)
				{
					// bModified is set when an Update call returns false. If a scene is loaded,
					// the controls are then refreshed from the XML objects already loaded.
					if (Update(e.XmlDesignation, e.XmlLink) == false)
						bModified = true;
				}
			}

			// Designation
			else if (e.XmlDesignation != null)
			{
				// Save changes
				if (object.ReferenceEquals(e.XmlDesignation, m_xmlDesignation) == true)
				{
					if (m_cxSource != null)
					{
						if (Update(m_xmlDesignation, m_cxSource) == false)
							bModified = true;
					}
				}
			}

			// Save all
			else
			{
				OnApply();
			}

			// Check for scene update
			if (bModified == true && m_cxScene != null)
			{
				RefreshSource();
			}
		}

		/// <summary>
		/// Reloads the current source from the database when the preferences dialog was accepted,
		/// but only while the pane is visible.
		/// </summary>
		public override void OnAfterSetPreferences(bool bCancelled)
		{
			if (base.PaneVisible == true)
			{
				if (m_cxSource != null && bCancelled == false)
				{
					SetSource(m_cxSource);
				}
			}
		}

		/// <summary>
		/// Saves pending changes to the selected link first, then to the designation. Each part is
		/// saved only when IsModified reports a change.
		/// </summary>
		protected void OnApply()
		{
			bool	bModified = false;

			if (m_xmlDesignation != null)
			{
				// Link
				if (m_xmlLink != null && IsModified(m_xmlLink, null) == true)
				{
					if (Update(m_xmlDesignation, m_xmlLink) == false)
						bModified = true;
				}

				// Designation
				if (IsModified(m_xmlDesignation, null) == true)
				{
					if (Update(m_xmlDesignation, m_cxSource) == false)
						bModified = true;
				}

				if (bModified == true && m_cxScene != null)
				{
					RefreshSource();
				}
			}
		}

		/// <summary>
		/// Builds an Add command: the current source with the loaded designation, plus one empty
		/// source object that carries the new XML link.
		/// </summary>
		protected void OnAddLink(COCXmlDesignation xmlDesignation, COCXmlLink xmlLink)
		{
			COCObject	Object = null;

			if (xmlLink == null)
				return;

			Object				= new COCObject(m_cxSource);
			Object.XmlDesignation = m_xmlDesignation;
			Object.SourceObjects.Add(new COCObject());
			Object.SourceObjects[0].XmlLink = xmlLink;
			FireCommand(EOCCommands.Add, Object);
		}

		/// <summary>
		/// Fires a Delete command only when the link's record exists. The record and its XML link
		/// travel as the single sub-object under the current source. The controls are cleared
		/// later, when OnDeleted receives the L3 notification for this source.
		/// </summary>
		protected void OnDeleteLink(COCXmlDesignation xmlDesignation, COCXmlLink xmlLink)
		{
			COCObject		Object = null;
			CCxL4Record		cxRecord = null;

			if (xmlLink == null)
				return;

			if ((cxRecord = (CCxL4Record)m_caseDatabase.GetCaseRecord(xmlLink.CaseDbID, false)) != null)
			{
				Object = new COCObject(m_cxSource);
				Object.XmlDesignation = m_xmlDesignation;
				Object.SubObjects.Add(new COCObject(cxRecord));
				Object.SubObjects[0].XmlLink = xmlLink;
				FireCommand(EOCCommands.Delete, Object);
			}
		}

		/// <summary>
		/// Reacts according to the level of the parent of the deleted objects. At no level,
		/// deleting the loaded presentation unloads everything. At L1, deleted scenes remove their
		/// sources from the navigator. At L2, deleted sources are removed from the navigator. At
		/// L3, deleted links under the current source are removed from the links control and from
		/// the designation.
		/// </summary>
		public override void OnDeleted(COCObject parentObject)
		{
			COCXmlLink	xmlLink			= null;
			CCxL2Record	cxScene			= null;
			bool		bNavigatorList	= false;

			try
			{
				if (parentObject.MediaLevel == EOCMediaLevels.None)
				{
					if (m_cxOwner != null && m_cxOwner.MediaType == EOCMediaTypes.Presentation)
					{
						foreach (COCObject Object in parentObject.SubObjects)
						{
							if (Object.MediaType == EOCMediaTypes.Presentation && object.ReferenceEquals(m_cxOwner, Object.GetMediaRecord()))
							{
								Unload();
								break;
							}
						}
					}
				}
				else if (parentObject.MediaLevel == EOCMediaLevels.L1)
				{
					if (m_cxOwner != null && object.ReferenceEquals(m_cxOwner, parentObject.GetMediaRecord()))
					{
						if (m_navigatorRecords != null && m_navigatorRecords.Count > 0)
						{
							foreach (COCObject Object in parentObject.SubObjects)
							{
								if (Object.MediaType == EOCMediaTypes.Scene && ((CCxL2Record)Object.GetMediaRecord()).CxSource != null)
								{
									cxScene = (CCxL2Record)Object.GetMediaRecord();
									if (m_navigatorRecords.Contains(cxScene.CxSource))
									{
										m_navigatorRecords.Remove(cxScene.CxSource);
										bNavigatorList = true;
									}
								}
							}
						}
						if (bNavigatorList == true)
						{
							m_navigatorRecords.Sort();
							// The deleted records may include the scene being shown. If it is no
							// longer valid, it is cleared, which also clears the source and the
							// controls.
							if (m_cxScene != null && m_caseDatabase.IsValidRecord(m_cxScene) == false)
								SetScene(null);
						}
					}
				}
				else if (parentObject.MediaLevel == EOCMediaLevels.L2)
				{
					if (m_cxOwner != null && object.ReferenceEquals(m_cxOwner, parentObject.GetMediaRecord()))
					{
						foreach (COCObject Object in parentObject.SubObjects)
						{
							if (m_navigatorRecords.Contains(Object.GetMediaRecord()))
							{
								m_navigatorRecords.Remove(Object.GetMediaRecord());
								bNavigatorList = true;
							}
						}
					}
					if (bNavigatorList == true)
					{
						m_navigatorRecords.Sort();
						if (m_cxScene != null && m_caseDatabase.IsValidRecord(m_cxScene) == false)
							SetScene(null);
					}
				}
				else if (parentObject.MediaLevel == EOCMediaLevels.L3)
				{
					if (object.ReferenceEquals(parentObject.IL3Record, m_cxSource) && m_xmlDesignation != null)
					{
						foreach (COCObject Object in parentObject.SubObjects)
						{
							if ((xmlLink = m_xmlDesignation.Links.Find(Object.GetUniqueId())) != null)
							{
								// The deleted link is the selected one, so the selection is
								// cleared. The tuner cannot stay on a link position that no longer
								// exists, so it moves back to the start.
								if (object.ReferenceEquals(m_xmlLink, xmlLink))
								{
									m_xmlLink = null;
									if (m_ctrlTuner.TunePosition == EFenbeRixCtrlTunePositions.Link)
										m_ctrlTuner.SetTunePosition(EFenbeRixCtrlTunePositions.Start);
								}
								m_ctrlLinks.Delete(xmlLink);
								m_xmlDesignation.Links.Remove(xmlLink);
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				m_sysEventTrigger.FireError(this, "OnDeleted", m_errFormatter.Message(EF_ON_DELETED_EX), exception);
			}
		}

		/// <summary>
		/// Refreshes the controls when the updated record is the scene, source or link being shown.
		/// Records of other types are ignored.
		/// </summary>
		public override void OnUpdated(COCObject updatedObject)
		{
			if (updatedObject == null)
				return;
			if (updatedObject.GetMediaRecord() == null)
				return;

			switch (updatedObject.GetMediaRecord().GetMediaType())
			{
				case EOCMediaTypes.Scene:
				{
					if (m_cxScene != null && object.ReferenceEquals(m_cxScene, updatedObject.GetMediaRecord()))
					{
						RefreshSource();
						return;
					}
					break;
				}
				case EOCMediaTypes.Designation:
				{
					if (m_cxSource != null && object.ReferenceEquals(m_cxSource, updatedObject.GetMediaRecord()))
					{
						// Check if this is a 3ST
						if (m_xmlDesignation != null && m_cxScene != null && m_cxSource != null)
						{
							// Check if the Xml extents have changed
							if (m_xmlDesignation.FirstPGLN != m_cxSource.GetCxLimit().FirstPGLN || m_xmlDesignation.LastPGLN != m_cxSource.GetCxLimit().LastPGLN)
							{
								SetScene(m_cxScene);
							}
							else
							{
								// If the scroll text is not up to date, just update from the db
								if (m_cxSource.ScrollText != m_xmlDesignation.ScrollText)
									m_xmlDesignation.ScrollText = m_cxSource.ScrollText;
								RefreshSource();
							}
						}
						else
						{
							RefreshSource();
						}
						return;
					}
					break;
				}
				case EOCMediaTypes.Clip:
				{
					if (m_cxSource != null && object.ReferenceEquals(m_cxSource, updatedObject.GetMediaRecord()))
					{
						RefreshSource();
						return;
					}
					break;
				}
				case EOCMediaTypes.Link:
				{
					if (m_cxLink != null && object.ReferenceEquals(m_cxLink, updatedObject.GetMediaRecord()))
					{
						RefreshSource();
						return;
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// A reorder of the owner re-sorts the navigator. A reorder of the current source refreshes
		/// the controls.
		/// </summary>
		public override void OnReordered(COCObject O)
		{
			if (O == null)
				return;
			if (O.GetMediaRecord() == null)
				return;

			switch (O.GetMediaRecord().GetMediaType())
			{
				case EOCMediaTypes.Segment:
				case EOCMediaTypes.Presentation:
				{
					if (m_cxOwner != null && m_navigatorRecords != null && object.ReferenceEquals(m_cxOwner, O.GetMediaRecord()))
					{
						m_navigatorRecords.Sort();
						return;
					}
					break;
				}
				case EOCMediaTypes.Clip:
				case EOCMediaTypes.Designation:
				{
					if (m_cxSource != null && object.ReferenceEquals(m_cxSource, O.GetMediaRecord()))
					{
						RefreshSource();
						return;
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Passes the XML objects that are already loaded back to both controls so they redraw
		/// their attributes. It reads nothing from the database and skips any control that has been
		/// disposed.
		/// </summary>
		public void RefreshSource()
		{
			if (m_ctrlTuner != null && !m_ctrlTuner.IsDisposed)
			{
				if (m_xmlDesignation != null)
					m_ctrlTuner.OnAttributesChanged(m_xmlDesignation);
				if (m_xmlLink != null)
					m_ctrlTuner.OnAttributesChanged(m_xmlLink);
			}
			if (m_ctrlLinks != null && !m_ctrlLinks.IsDisposed)
			{
				if (m_xmlDesignation != null)
					m_ctrlLinks.OnAttributesChanged(m_xmlDesignation);
				if (m_xmlLink != null)
					m_ctrlLinks.OnAttributesChanged(m_xmlLink);
			}
		}

		#region Protected Methods

		/// <summary>
		/// Appends this view's messages after the base class's messages. The placeholders %1 and %2
		/// are filled from the arguments given to Message.
		/// </summary>
		protected override void FillFormatter()
		{
			base.FillFormatter();
			if (m_errFormatter == null)
				return;
			if (m_errFormatter.FormatStrings == null)
				return;

			m_errFormatter.FormatStrings.Add("Unable to set the active scene. No source record could be found. scene = %1");
			m_errFormatter.FormatStrings.Add("Unable to set the active scene. No extents record could be found. source = %1");
			m_errFormatter.FormatStrings.Add("Unable to set the active scene. Unable to retrieve XML designation filename. source = %1");
			m_errFormatter.FormatStrings.Add("Unable to set the active scene. Unable to retrieve the path to the video file. source = %1");
			m_errFormatter.FormatStrings.Add("Unable to locate the video file for the designation. \nfilename = %1\ndesignation = %2");
			m_errFormatter.FormatStrings.Add("An exception was raised while attempting to edit the text associated with the active designation: designation = %1");
			m_errFormatter.FormatStrings.Add("An exception was raised while attempting to process the delete notification");
		}

		/// <summary>
		/// Becoming visible runs any deferred activation. Becoming hidden stops the video player.
		/// </summary>
		protected override void OnPaneVisibleChanged()
		{
			if (m_bPaneVisible == true)
			{
				if (m_activateObject != null)
				{
					Activate(m_activateObject);
				}
			}
			else
			{
				m_ctrlTuner.VideoPlayerCtrl.Stop();
			}
		}

		/// <summary>
		/// Accepts a presentation, a scene, a link, or a clip flagged NoScene, and stores it to be
		/// activated. It runs at once if the pane is visible and otherwise waits for
		/// OnPaneVisibleChanged. The test is on m_activateObject, not on the new object, so a
		/// pending object stored by an earlier call still counts and is activated.
		/// </summary>
		public override bool Activate(COCObject activateObject, EOCAppViews eAppView, int iChildViewId)
		{
			bool					bReturn = false;

			if (activateObject.GetMediaRecord() != null)
			{
				switch (activateObject.MediaType)
				{
					case EOCMediaTypes.Presentation:
					case EOCMediaTypes.Scene:
					case EOCMediaTypes.Link:
					{
						m_activateObject = activateObject;
						break;
					}
					case EOCMediaTypes.Clip:
					{
						if (((CCxL3Record)activateObject.GetMediaRecord()).NoScene)
						{
							m_activateObject = activateObject;
						}
						break;
					}
				}
				if (m_activateObject != null)
				{
					if (base.PaneVisible)
					{
						Activate(m_activateObject);
					}
					bReturn = true;
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Loads the requested object into the view. It returns false without changing anything
		/// when the user cancels the save-changes prompt or the media type is not handled.
		/// </summary>
		public bool Activate(COCObject activateObject)
		{
			CCxCaseRecord				cxNewOwner = null;
			CCxL2Record					cxNewScene = null;
			CCxL3Record					cxNewSource = null;
			CCxL4Record					cxNewLink = null;
			bool						bChangedOwner = false;

			// Check if we can continue
			if (CanContinue(true, true) == false)
				return false;

			if (activateObject.MediaType == EOCMediaTypes.Presentation)
			{
				cxNewOwner = (CCxL1Record)activateObject.GetMediaRecord();
			}
			else if (activateObject.MediaType == EOCMediaTypes.Scene)
			{
				// Set the owner
				cxNewScene = (CCxL2Record)activateObject.GetMediaRecord();
				// The owner comes from the scene even when the scene is rejected next. In that
				// case the presentation is loaded and its first navigator entry is used instead.
				cxNewOwner = cxNewScene.CxL1;

				// Make sure we got a valid scene
				if (cxNewScene.SourceType != EOCMediaTypes.Designation && cxNewScene.SourceType != EOCMediaTypes.Clip)
					cxNewScene = null;
			}
			else if (activateObject.MediaType == EOCMediaTypes.Clip)
			{
				if ((cxNewSource = (CCxL3Record)activateObject.GetMediaRecord()) != null)
				{
					if (cxNewSource.NoScene == true)
					{
						// Only a clip flagged NoScene is shown on its own, with its segment as
						// owner. Any other clip is dropped.
						cxNewOwner = cxNewSource.CxL2;
					}
					else
					{
						cxNewSource = null;
					}
				}
			}
			else if (activateObject.MediaType == EOCMediaTypes.Link)
			{
				cxNewLink = (CCxL4Record)activateObject.GetMediaRecord();
				// A link takes its scene or source, and its owner, from its parent object. Without
				// a parent the new owner stays null.
				if (activateObject.ParentObject != null)
				{
					if (activateObject.ParentObject.MediaType == EOCMediaTypes.Scene)
					{
						cxNewScene = (CCxL2Record)activateObject.ParentObject.GetMediaRecord();
						cxNewOwner = cxNewScene.CxL1;
					}
					else if (activateObject.ParentObject.MediaType == EOCMediaTypes.Clip)
					{
						cxNewSource = (CCxL3Record)activateObject.ParentObject.GetMediaRecord();
						cxNewOwner = cxNewSource.CxL2;
					}
				}
			}
			else
			{
				return false;
			}

			// Set the owner
			if (m_cxOwner == null || object.ReferenceEquals(m_cxOwner, cxNewOwner) == false)
			{
				SetOwner(cxNewOwner);
				bChangedOwner = true;
			}

			// Check if we need to find the scene or source
			if (cxNewScene == null && bChangedOwner == true && m_cxOwner != null && m_cxOwner.MediaType == EOCMediaTypes.Presentation)
			{
				if (m_navigatorRecords.Count > 0)
					cxNewScene = GetSceneFromSource(m_navigatorRecords[0]);
			}
			else if (cxNewSource == null)
			{
				if (bChangedOwner && m_cxOwner != null && m_cxOwner.MediaType == EOCMediaTypes.Segment && m_navigatorRecords.Count > 0)
					cxNewSource = (CCxL3Record)m_navigatorRecords[0];
			}

			// Set the scene
			if (cxNewScene != null && !object.ReferenceEquals(cxNewScene, m_cxScene))
			{
				SetScene(cxNewScene);
			}

			// Set the source
			else if (cxNewSource != null && !object.ReferenceEquals(cxNewSource, m_cxSource))
			{
				SetScene(null);
				SetSource(cxNewSource);
			}

			// Set the link
			if (cxNewLink != null)
			{
				if (!object.ReferenceEquals(cxNewLink, m_cxLink))
				{
					SetLink(cxNewLink);
					m_ctrlTuner.SetTunePosition(EFenbeRixCtrlTunePositions.Link);
				}
				else
				{
					m_ctrlTuner.SetTunePosition(EFenbeRixCtrlTunePositions.Link);
				}
			}

			// Reset the activate object
			m_activateObject = null;
			return true;
		}

		/// <summary>
		/// Each setting falls back to the tuner's current value. Missing keys therefore keep the
		/// defaults set in InitializeComponent, such as a preroll of 2 and a large cue step of 5.
		/// </summary>
		public override bool Initialize(COCXmlSettings xmlSettings)
		{
			if (!base.Initialize(xmlSettings))
				return false;

			// Read pane settings
			if (xmlSettings.SetGroup(m_strPaneName) == true && m_ctrlTuner != null)
			{
				m_ctrlTuner.PrerollTime				= xmlSettings.ReadDouble(SETTING_KEY_PREROLL_TIME, m_ctrlTuner.PrerollTime);
				m_ctrlTuner.CueStepLarge			= xmlSettings.ReadDouble(SETTING_KEY_CUE_STEP_LARGE, m_ctrlTuner.CueStepLarge);
				m_ctrlTuner.CueStepMedium			= xmlSettings.ReadDouble(SETTING_KEY_CUE_STEP_MEDIUM, m_ctrlTuner.CueStepMedium);
				m_ctrlTuner.CueStepSmall			= xmlSettings.ReadDouble(SETTING_KEY_CUE_STEP_SMALL, m_ctrlTuner.CueStepSmall);
				m_ctrlTuner.TimeStampPrecision		= xmlSettings.ReadInteger(SETTING_KEY_TIME_STAMP_PRECISION, m_ctrlTuner.TimeStampPrecision);
				m_ctrlTuner.ShowWaveform			= xmlSettings.ReadBool(SETTING_KEY_SHOW_WAVEFORM, m_ctrlTuner.ShowWaveform);
			}
			return true;
		}

		public override void Terminate(COCXmlSettings xmlSettings)
		{
			// Write pane settings
			if (xmlSettings.SetGroup(m_strPaneName) == true && m_ctrlTuner != null)
			{
				xmlSettings.Write(SETTING_KEY_PREROLL_TIME, m_ctrlTuner.PrerollTime);
				xmlSettings.Write(SETTING_KEY_CUE_STEP_LARGE, m_ctrlTuner.CueStepLarge);
				xmlSettings.Write(SETTING_KEY_CUE_STEP_MEDIUM, m_ctrlTuner.CueStepMedium);
				xmlSettings.Write(SETTING_KEY_CUE_STEP_SMALL, m_ctrlTuner.CueStepSmall);
				xmlSettings.Write(SETTING_KEY_TIME_STAMP_PRECISION, m_ctrlTuner.TimeStampPrecision);
				xmlSettings.Write(SETTING_KEY_SHOW_WAVEFORM, m_ctrlTuner.ShowWaveform);
			}
		}

		/// <summary>
		/// Collects descriptions of unsaved edits to the designation and/or the link, and settles
		/// them before the view moves on. Edits are applied automatically when that option is set,
		/// and otherwise the user is asked. Only Cancel returns false. Yes applies the edits, and
		/// any other answer continues without saving. A modification that produced no descriptions
		/// is not prompted.
		/// </summary>
		protected bool CanContinue(bool bDesignation, bool bLink)
		{
			bool	bReturn = true;
			bool	bModified = false;
			ArrayList changes = new ArrayList();

			// Check for change to designation
			if (bDesignation == true)
			{
				if (m_xmlDesignation != null)
				{
					if (IsModified(m_xmlDesignation, changes) == true)
						bModified = true;
				}
			}

			// Check for change to link
			if (bLink == true)
			{
				if (m_xmlLink != null)
				{
					if (IsModified(m_xmlLink, changes) == true)
						bModified = true;
				}
			}

			// Check for modifications
			if (bModified == true && changes != null && changes.Count > 0)
			{
				// Apply automatically
				if (m_bApplyAutomatic == true)
				{
					OnApply();
				}
				
				// Display dialog
				else
				{
					CFSaveChanges box = new CFSaveChanges();
					DialogResult result;
					box.Changes = changes;
					result = box.ShowDialog(this);
					if (result == DialogResult.Cancel)
					{
						bReturn = false;
					}
					else if (result == DialogResult.Yes)
					{
						OnApply();
					}
					if (box.ApplyAutomatic == true)
						m_bApplyAutomatic = true;
					box.Dispose();
				}
			}
			if (changes != null)
				changes.Clear();
			return bReturn;
		}

		/// <summary>
		/// The designation argument is only checked for null. The tuner decides whether anything
		/// changed and adds its descriptions.
		/// </summary>
		protected bool IsModified(COCXmlDesignation xmlDesignation, ArrayList aDescriptions)
		{
			bool bModified = false;

			if (xmlDesignation == null)
				return false;

			if (m_ctrlTuner.IsModified(aDescriptions) == true)
				bModified = true;
			return bModified;
		}

		/// <summary>
		/// Both controls are always asked, so each adds its own descriptions, even when the first
		/// already reported a change.
		/// </summary>
		protected bool IsModified(COCXmlLink xmlLink, ArrayList aDescriptions)
		{
			bool bModified = false;

			if (xmlLink == null)
				return false;

			if (m_ctrlTuner.IsModified(xmlLink, aDescriptions) == true)
				bModified = true;
			if (m_ctrlLinks.IsModified(xmlLink, aDescriptions) == true)
				bModified = true;
			return bModified;
		}

		/// <summary>
		/// Copies the tuner's values into the XML designation and then into the record. It returns
		/// true only when the Update command succeeds and the XML saves. Because &amp;&amp;
		/// short-circuits, nothing is saved if the command fails.
		/// </summary>
		protected bool Update(COCXmlDesignation xmlDesignation, CCxL3Record cxDesignation)
		{
			if (cxDesignation == null)
				return false;

			// Write changes from the control
			m_ctrlTuner.SetAttributes(xmlDesignation);
			cxDesignation.SetProperties(xmlDesignation);

			// Clips require a generated name
			if (cxDesignation.MediaType == EOCMediaTypes.Clip)
			{
				// Build the name from the parent's name or filename
				if (cxDesignation.CxL2.Name.Length > 0)
				{
					// A clip's name is rebuilt from its extents, with the parent segment's name as
					// prefix, or its filename when the name is empty.
					xmlDesignation.SetNameFromExtents(cxDesignation.CxL2.Name);
				}
				else
				{
					xmlDesignation.SetNameFromExtents(cxDesignation.CxL2.Filename);
				}
				cxDesignation.Name = xmlDesignation.Name;
			}

			// Update database
			return (FireCommand(EOCCommands.Update, new COCObject(cxDesignation)) && xmlDesignation.Save());
		}

		/// <summary>
		/// Writes the controls' edits into the XML link and its record, then fires either a Reorder
		/// or an Update command. It returns false at once if the link's record is missing, or if a
		/// link that is not hidden points at a source record that no longer exists.
		/// </summary>
		private bool Update(COCXmlDesignation xmlDesignation, COCXmlLink xmlLink)
		{
			CCxL4Record		cxLink = null;
			CCxL4Records	refResortedLinks = null;
			COCObject		Object = null;
			bool			updateDesignation = false;
			bool			resortDesignation = false;

			// Make sure we have a link
			if ((cxLink = (CCxL4Record)m_caseDatabase.GetCaseRecord(xmlLink.CaseDbID, false)) == null)
				return false;

			// Check if there is a linked object
			if (!xmlLink.HideLink && m_caseDatabase.GetCaseRecord(xmlLink.SourceDbID, false) == null)
				return false;

			// Write changes to the xml link
			while (true)
			{
				if (!m_ctrlTuner.SetAttributes(xmlLink) || !m_ctrlLinks.SetAttributes(xmlLink))
					break;

				// Write changes to the record
				cxLink.SetProperties(xmlLink);

				// The sort order may be altered
				for (var i = 1; i < cxLink.CxL3.CxL4Records.Count; i++)
				{
					if (cxLink.CxL3.CxL4Records[i - 1].StartTime > cxLink.CxL3.CxL4Records[i].StartTime)
					{
						resortDesignation = true;
						break;
					}
				}

				// The sort order has been altered
				if (resortDesignation)
				{
					// The links are copied into a temporary list, sorted there, and sent in sorted
					// order as sub-objects of a Reorder command on the parent source.
					Object = new COCObject(cxLink.CxL3);
					refResortedLinks = new CCxL4Records();
					if (refResortedLinks.Comparer == null)
					{
						refResortedLinks.Comparer = new COCRecordSorter();
						refResortedLinks.KeepSorted = false;
					}
					foreach (CCxL4Record l in cxLink.CxL3.CxL4Records)
					{
						refResortedLinks.AddList(l);
					}
					refResortedLinks.Sort();
					foreach (CCxL4Record l in refResortedLinks)
					{
						Object.SubObjects.Add(new COCObject(l));
					}
					refResortedLinks.Clear();
					refResortedLinks = null;
					if (!FireCommand(EOCCommands.Reorder, Object))
						break;
				}

				// The sort order has not been altered
				else
				{
					Object = new COCObject(cxLink);
					if (!FireCommand(EOCCommands.Update, Object))
						break;
				}

				// The designation has been updated
				updateDesignation = true;
				break;
			}

			// Save changes
			if (updateDesignation)
				xmlDesignation.Save();
			else
				cxLink.SetAttributes(xmlLink);
			return updateDesignation;
		}

		/// <summary>
		/// Clears the owner, the navigator, the pending activation and every loaded record, then
		/// clears both controls through ResetScene(true). Exceptions are swallowed.
		/// </summary>
		private void Unload()
		{
			try
			{
				m_cxOwner			= null;
				m_navigatorRecords.Clear();
				m_navigatorSorter.CxPresentation = null;
				m_cxScene			= null;
				m_cxLink			= null;
				m_cxSource			= null;
				m_activateObject	= null;
				m_xmlDesignation	= null;
				m_xmlLink			= null;
				ResetScene(true);
			}
			catch
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Clearing a scene always clears its source as well.
		/// </summary>
		private void ResetScene(bool bChildCtrls)
		{
			m_cxScene = null;
			ResetSource(bChildCtrls);
		}

		/// <summary>
		/// Closes the loaded XML designation and forgets the source and link. With bChildCtrls
		/// false the controls are left alone, which SetSource relies on because it fills them again
		/// straight away. Exceptions are swallowed.
		/// </summary>
		private void ResetSource(bool bChildCtrls)
		{
			try
			{
				m_cxSource = null;
				m_xmlLink = null;
				m_cxLink = null;
				if (m_xmlDesignation != null)
				{
					m_xmlDesignation.Close();
					m_xmlDesignation = null;
				}
				if (bChildCtrls)
				{
					if (m_ctrlTuner != null && !m_ctrlTuner.IsDisposed)
						m_ctrlTuner.SetProperties("", (COCXmlDesignation)null);
					if (m_ctrlLinks != null && !m_ctrlLinks.IsDisposed)
						m_ctrlLinks.SetProperties("", (COCXmlDesignation)null);
				}
			}
			catch
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Loads the XML designation for a designation or clip and sets its video file path from
		/// the parent L2 record. The source must have a limit record. Each failure fires an error
		/// with the source and returns null. Other media types return null without an error.
		/// </summary>
		private COCXmlDesignation GetSourceXmlDesignation(CCxL3Record cxSource)
		{
			COCXmlDesignation	xmlDesignation = null;
			string				strJVideoName = "";

			// Must have extents
			if (cxSource.MediaType == EOCMediaTypes.Designation || cxSource.MediaType == EOCMediaTypes.Clip)
			{
				if (cxSource.GetCxLimit() == null)
				{
					m_sysEventTrigger.FireError(this, "GetSourceXmlDesignation", m_errFormatter.Message(EF_GET_SOURCE_XML_NO_LIMITS, cxSource));
					return null;
				}
				if ((xmlDesignation = m_caseDatabase.GetXmlDesignation(cxSource, true, true)) == null)
				{
					m_sysEventTrigger.FireError(this, "GetSourceXmlDesignation", m_errFormatter.Message(EF_GET_SOURCE_XML_NO_DESIGNATION, cxSource));
					return null;
				}
				m_sysEventTrigger.Attach(xmlDesignation.SysEventTrigger);
				strJVideoName = m_caseDatabase.GetFileSpec(cxSource.CxL2);
				if (strJVideoName == null || strJVideoName.Length == 0)
				{
					m_sysEventTrigger.FireError(this, "GetSourceXmlDesignation", m_errFormatter.Message(EF_GET_SOURCE_XML_NO_VIDEO, cxSource));
					// A designation without a video cannot be played, so it is closed rather than
					// returned half set up.
					xmlDesignation.Close();
					xmlDesignation = null;
				}
				else
				{
					xmlDesignation.VideoFileSpec = strJVideoName;
				}
			}
			return xmlDesignation;
		}

		/// <summary>
		/// Loads the XML designation for a scene whose source is a designation or clip, and records
		/// the scene as its Owner1. A missing source fires an error and returns null.
		/// </summary>
		private COCXmlDesignation GetSceneXmlDesignation(CCxL2Record cxScene)
		{
			COCXmlDesignation	xmlDesignation = null;
			
			// Must be a source
			if (cxScene.SourceType == EOCMediaTypes.Designation || cxScene.SourceType == EOCMediaTypes.Clip)
			{
				// Check for a valid source (should exist if the scene type is a source)
				if (cxScene.CxSource != null)
				{
					xmlDesignation = GetSourceXmlDesignation((CCxL3Record)cxScene.CxSource);
					if (xmlDesignation != null)
						xmlDesignation.Owner1 = cxScene;
				}
				else
				{
					m_sysEventTrigger.FireError(this, "GetDesignation", m_errFormatter.Message(EF_GET_SCENE_XML_NO_SOURCE, cxScene));
				}
			}
			return xmlDesignation;
		}

		/// <summary>
		/// Loads the scene's source, and then records the scene even if that load failed. The scene
		/// must be assigned after SetSource, because SetSource calls ResetScene(false), which
		/// clears m_cxScene. A null scene clears the scene, the source and the controls, and
		/// returns true.
		/// </summary>
		private bool SetScene(CCxL2Record cxScene)
		{
			bool			bSetSource = false;

			// Set the scene
			if (cxScene != null)
			{
				if (cxScene.CxSource != null)
				{
					if (cxScene.CxSource.MediaType == EOCMediaTypes.Designation || cxScene.CxSource.MediaType == EOCMediaTypes.Clip)
					{
						bSetSource = SetSource((CCxL3Record)cxScene.CxSource);
					}
				}
				m_cxScene = cxScene;
			}
			else
			{
				m_cxScene = null;
				ResetSource(true);
				bSetSource = true;
			}
			return bSetSource;
		}

		/// <summary>
		/// Loads the new designation before anything is reset, so a failed load leaves the previous
		/// source shown and returns false. A null source clears everything and returns true.
		/// </summary>
		private bool SetSource(CCxL3Record cxSource)
		{
			COCXmlDesignation	xmlDesignation = null;
			bool				bUnloadDesignation = false;

			// Set the source
			if (cxSource != null)
			{
				if ((xmlDesignation = GetSourceXmlDesignation(cxSource)) != null)
				{
					ResetScene(false);
					m_cxSource = cxSource;
					m_xmlDesignation = xmlDesignation;
					// The links control is set first, because the tuner is given the link that the
					// links control now has selected.
					if (m_ctrlLinks != null && !m_ctrlLinks.IsDisposed)
						m_ctrlLinks.SetProperties(xmlDesignation.VideoFileSpec, xmlDesignation);
					if (m_ctrlTuner != null && !m_ctrlTuner.IsDisposed)
						m_ctrlTuner.SetProperties(xmlDesignation.VideoFileSpec, xmlDesignation, m_ctrlLinks.XmlLink);
					bUnloadDesignation = true;
				}
			}
			else
			{
				ResetSource(true);
				bUnloadDesignation = true;
			}
			return bUnloadDesignation;
		}

		/// <summary>
		/// Finds the XML link whose unique id matches the record and selects it in the links
		/// control. A null record or no match passes null. It returns false only when no
		/// designation is loaded.
		/// </summary>
		private bool SetLink(CCxL4Record cxLink)
		{
			COCXmlLink				xmlLink = null;
			
			if (m_xmlDesignation == null)
				return false;

			// Set the link
			if (cxLink != null)
				xmlLink = m_xmlDesignation.Links.Find(m_caseDatabase.GetUniqueId(cxLink));
			m_ctrlLinks.SetLink(xmlLink);
			return true;
		}

		/// <summary>
		/// Searches the presentation's scenes in order for the one whose source is this same
		/// object. It returns null for a segment owner or when there is no match.
		/// </summary>
		CCxL2Record GetSceneFromSource(CCxCaseRecord cxSource)
		{
			CCxL2Record	cxReturn = null;
			CCxL1Record cxCaseL1 = null;

			// Search for the scene that contains this source
			if (m_cxOwner != null && m_cxOwner.MediaType == EOCMediaTypes.Presentation)
			{
				cxCaseL1 = (CCxL1Record)m_cxOwner;
				foreach (CCxL2Record cxScene in cxCaseL1.CxL2Records)
				{
					if (object.ReferenceEquals(cxScene.CxSource, cxSource))
					{
						cxReturn = cxScene;
						break;
					}
				}
			}
			return cxReturn;
		}

		/// <summary>
		/// Clears the navigator, the owner and the scene first, so an owner that is rejected leaves
		/// nothing loaded. For a presentation it adds the sources of scenes that are sourced from a
		/// designation or clip. For a segment under an AudioVisual record it adds the clips flagged
		/// NoScene. Child records are loaded with Fill when none are cached.
		/// </summary>
		private void SetOwner(CCxCaseRecord cxOwner)
		{
			CCxL1Record				cxCaseL1 = null;
			CCxL2Record				cxCaseL2 = null;

			// Clear the navigator
			m_navigatorRecords.Clear();
			m_navigatorSorter.CxPresentation = null;
			m_cxOwner = null;
			ResetScene(true);

			// Must be a presentation
			if (cxOwner != null && cxOwner.MediaType == EOCMediaTypes.Presentation)
			{
				m_cxOwner = cxOwner;
				cxCaseL1 = (CCxL1Record)cxOwner;
				m_navigatorSorter.CxPresentation = cxCaseL1;
				if (cxCaseL1.CxL2Records == null || cxCaseL1.CxL2Records.Count == 0)
					cxCaseL1.Fill();
				if (cxCaseL1.CxL2Records != null && cxCaseL1.CxL2Records.Count > 0)
				{
					foreach (CCxL2Record cxScene in cxCaseL1.CxL2Records)
					{
						if (cxScene.SourceType == EOCMediaTypes.Designation || cxScene.SourceType == EOCMediaTypes.Clip)
						{
							m_navigatorRecords.AddList(cxScene.CxSource);
						}
					}
				}
			}

			// Must be a segment
			else if (cxOwner != null && cxOwner.MediaType == EOCMediaTypes.Segment)
			{
				cxCaseL2 = (CCxL2Record)cxOwner;
				if (cxCaseL2.CxL1 != null && cxCaseL2.CxL1.MediaType == EOCMediaTypes.AudioVisual)
				{
					m_cxOwner = cxOwner;
					if (cxCaseL2.CxL3Records == null || cxCaseL2.CxL3Records.Count == 0)
						cxCaseL2.Fill();
					if (cxCaseL2.CxL3Records != null && cxCaseL2.CxL3Records.Count > 0)
					{
						foreach (CCxL3Record cxSource in cxCaseL2.CxL3Records)
						{
							if (cxSource.NoScene == true)
							{
								m_navigatorRecords.AddList(cxSource);
							}
						}
					}
				}
			}
			
			// Invalid owner
			else
			{
				m_cxOwner = null;
			}
		}
		#endregion
	}
}
