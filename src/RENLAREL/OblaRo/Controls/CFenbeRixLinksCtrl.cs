/*
 * A links editor for one designation, shown as a grid where each row carries a link's transcript
 * page and line, or for a clip its hours, minutes and seconds, plus media ID and three display
 * flags, with a hidden column holding the COCXmlLink object itself. SetProperties loads a
 * designation and FillDataSource builds one row per link through Add, while row activation flows
 * through OnAfterLinkSelChanged and SetLink into m_xmlLink, the link being edited. Edits are
 * committed when a cell leaves edit mode or a row is updated: SaveChanges compares the row with
 * m_xmlLink through IsModified, writes it back through SetAttributes and Validate, then re-sorts
 * by video position. Adding, deleting, media lookups and drop barcodes are not done here but
 * requested from the host through CFenbeRixCtrlArgs events. While a presentation plays, the
 * commands are disabled and saves are refused.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Data;
using System.Windows.Forms;


using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;

using Alvas.Audio;

using RENLAREL.OblaRo.Base.Controls;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Controls
{
	public class CFenbeRixLinksCtrl : RENLAREL.OblaRo.Base.Controls.COCBaseVideoCtrl
	{
		// **************************************** internal classes
		// CFenbeRixLinksComparer - Comparer used to sort the links

		protected class CFenbeRixLinksComparer : System.Collections.IComparer
		{
			// ************************************************ 
			// ************************************************ member variables
			// ************************************************ 

			private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

			// ************************************************ 
			// ************************************************ public methods
			// ************************************************ 

			public CFenbeRixLinksComparer()
			{
				m_sysEventTrigger.Name = "FenbeRixLinksComparer";
			}

			// ************************************************ 
			// ************************************************ 
			// ************************************************ 

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// ************************************************ 
			// ************************************************ 
			// ************************************************ 
			// ************************************************ 

			int IComparer.Compare(Object x, Object y)
			{
				// The grid hands in cells of the XmlLink column. A cast failure or any other
				// exception is swallowed and reported as -1, so a bad pair is ordered x before y
				// instead of breaking the sort.
				int iResult =  -1;

				Infragistics.Win.UltraWinGrid.UltraGridCell cellX = null;
				Infragistics.Win.UltraWinGrid.UltraGridCell cellY = null;

				try
				{
					cellX = (Infragistics.Win.UltraWinGrid.UltraGridCell)x;
					cellY = (Infragistics.Win.UltraWinGrid.UltraGridCell)y;

					iResult = Compare(cellX, cellY);
				}
				catch
				{
				}

				return iResult;	
			}

			// ************************************************ 
			// ************************************************ 
			// ************************************************ 

			private int Compare(Infragistics.Win.UltraWinGrid.UltraGridCell cellX,
							    Infragistics.Win.UltraWinGrid.UltraGridCell cellY)
			{
				// Orders rows by the VideoPos of the COCXmlLink held in each row's hidden XmlLink
				// cell, so a link at 12.5 seconds sorts before one at 40.0. When either cell or
				// link is missing the pair counts as equal (0), and equal positions also give 0,
				// leaving their order to the grid.
				int   iResult = 0;

				COCXmlLink   linkX = null;
				COCXmlLink   linkY = null;		

				try
				{
					if (cellX != null)
						linkX = (COCXmlLink)cellX.Row.Cells[GRID_COLUMN_KEY_XML_LINK].Value;

					if (cellY != null)
						linkY = (COCXmlLink)cellY.Row.Cells[GRID_COLUMN_KEY_XML_LINK].Value;
				
					if ((linkX != null) && (linkY != null))
					{
						if (Object.ReferenceEquals(linkX, linkY))
						{
							iResult = 0;
						}
						else
						if (linkX.VideoPos == linkY.VideoPos)
						{
							iResult = 0;
						}
						else
						if (linkX.VideoPos > linkY.VideoPos)
						{
							iResult = 1;
						}
						else
							iResult = -1;
					}
				}
				catch
				{
				}

				return iResult;
			}			

			// ************************************************ 
			// ************************************************ public properties
			// ************************************************ 

			// ************************************************ 
			// ************************************************ 
			// ************************************************ 
						
			public COCSysEventTrigger SysEventTrigger
			{
				get
				{
					return m_sysEventTrigger;
				}
			}
		}

		// ************************************************ 
		// ************************************************ end internal classes
		// ************************************************ 

		// **************************************** constants
		// commands

		protected enum EFenbeRixLinkCommands
		{
			/// <summary>
			/// Every member except Invalid has the same name as a toolbar tool key ("AddLink",
			/// "DeleteLink"); GetCommand matches keys against these names, so renaming a member
			/// disconnects its button.
			/// </summary>
			Invalid = 0,
			AddLink,
			DeleteLink
			
		}

		// grid column keys

		private const string GRID_COLUMN_KEY_PG = "PG";
		private const string GRID_COLUMN_KEY_LN = "LN";
		private const string GRID_COLUMN_KEY_HH = "HH";
		private const string GRID_COLUMN_KEY_MM = "MM";
		private const string GRID_COLUMN_KEY_SS = "SS";
		private const string GRID_COLUMN_KEY_MEDIA_ID = "MediaID";
		private const string GRID_COLUMN_KEY_SPLIT_SCREEN = "SplitScreen";
		private const string GRID_COLUMN_KEY_HIDE_VIDEO = "HideVideo";
		private const string GRID_COLUMN_KEY_HIDE_TEXT = "HideText";
		/// <summary>
		/// Key of the hidden column that stores the COCXmlLink object itself; GetRow, GetSourceRow,
		/// GetLink and the comparer find a row's link through it by reference.
		/// </summary>
		private const string GRID_COLUMN_KEY_XML_LINK = "XmlLink";

		// grid column indexes

		private const int GRID_COLUMN_INDEX_PG = 0;
		private const int GRID_COLUMN_INDEX_LN = 1;
		private const int GRID_COLUMN_INDEX_HH = 2;
		private const int GRID_COLUMN_INDEX_MM = 3;
		private const int GRID_COLUMN_INDEX_SS = 4;
		private const int GRID_COLUMN_INDEX_MEDIA_ID = 5;
		private const int GRID_COLUMN_INDEX_SPLIT_SCREEN = 6;
		private const int GRID_COLUMN_INDEX_HIDE_VIDEO = 7;
		private const int GRID_COLUMN_INDEX_HIDE_TEXT = 8;
		/// <summary>
		/// Indexes follow the order in which CreateDataTable adds the columns (0 to
		/// GRID_COLUMN_TOTAL - 1), which is why DataRow cells are addressed by these numbers while
		/// grid cells are looked up by key.
		/// </summary>
		private const int GRID_COLUMN_INDEX_XML_LINK = 9;

		// total columns

		private const int GRID_COLUMN_TOTAL = 10;

		// Format Strings

		private const int EF_CREATE_DATA_SOURCE_EX = 16;
		/// <summary>
		/// Message indexes into m_errFormatter; each must equal the position FillFormatter gives
		/// its text, starting at 16 for EF_CREATE_DATA_SOURCE_EX.
		/// </summary>
		private const int EF_CREATE_DATA_TABLE_EX = 17;
		private const int EF_ADD_EX = 18;
		private const int EF_GET_COLUMN_DATA_EX = 19;
		private const int EF_SET_COLUMN_DATA_EX = 20;
		private const int EF_GET_SELECTED_EX = 21;
		private const int EF_SET_SELECTION_EX = 22;
		private const int EF_ON_CMD_ADD_EX = 23;
		private const int EF_ON_CMD_DELETE_EX = 24;
		private const int EF_DELETE_DATA_ROW_EX = 25;
		private const int EF_DELETE_GRID_ROW_EX = 26;
		private const int EF_DELETE_LINK_EX = 27;
		private const int EF_SORT_EX = 28;

		// **************************************** member variables

		private System.ComponentModel.IContainer components;
		private UltraToolbarsManager		m_ctrlToolbarManager;
		private UltraGrid					m_ctrlGrid;
		private Infragistics.Win.Misc.UltraPanel	m_ctrlFillPanel;
		private UltraToolbarsDockArea		m_ctrlToolbars_Dock_Area_Left;
		private UltraToolbarsDockArea		m_ctrlToolbars_Dock_Area_Right;
		private UltraToolbarsDockArea		m_ctrlToolbars_Dock_Area_Top;
		private UltraToolbarsDockArea		m_ctrlToolbars_Dock_Area_Bottom;
		private ImageList					m_ctrlImages;

		/// <summary>
		/// m_dataSource wraps m_linksTable and is bound to the grid in OnLoad; CreateDataSource
		/// sets both and FreeDataSource nulls both.
		/// </summary>
		private DataSet		m_dataSource = null;
		private DataTable	m_linksTable = null;

		/// <summary>
		/// Filled by PerformGridLayout with the band's columns in index order; Sort and GetCell
		/// depend on it, so its entries stay null until a layout has run.
		/// </summary>
		private UltraGridColumn[] m_aGridColumns = new UltraGridColumn[GRID_COLUMN_TOTAL];

		/// <summary>
		/// Clip state cached by FillDataSource; it only decides column visibility, while the rest
		/// of the code calls IsClip() directly.
		/// </summary>
		private bool m_bIsClip = false;
		private bool m_bIsSynchronized = false;

		// We set this flag to prevent default sorting.

		private bool m_bCancelSort = true;
		
		
		// **************************************** public methods

		public CFenbeRixLinksCtrl()
		{
			m_sysEventTrigger.Name = "Video Links Control";
			
			InitializeComponent();
		}
		
		// **************************************** COCBaseVideoCtrl

		public override bool SetAttributes(RENLAREL.OblaRo.CSLib.Xml.COCXmlLink xmlLink)
		{
			COCXmlLink oldValues = null;
			
			if (m_xmlDesignation == null)
				return false;
			
			// Leaving edit mode first pushes the text being typed into the row, because Validate
			// reads the selected grid row, not xmlLink.
			if (m_ctrlGrid.ActiveCell != null  &&  m_ctrlGrid.ActiveCell.IsInEditMode)
				m_ctrlGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);

			// Snapshot taken through the copy constructor so that xmlLink is put back to its
			// earlier values when validation fails.
			oldValues = new COCXmlLink(xmlLink);

			if (!Validate(xmlLink, false))
			{
				xmlLink.Copy(oldValues);
				
				return false;
			}

			// A successful write may move the link in time, so rows are reordered by video
			// position.
			Sort();

			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public override bool SetProperties(string strFileSpec, COCXmlDesignation xmlDesignation)
		{
			// Switching designation drops the current link; FillDataSource then rebuilds the rows
			// and selects the first link, which reaches m_xmlLink through row activation.
			m_strFileSpec = strFileSpec;
			m_xmlDesignation = xmlDesignation;
			m_xmlLink = null;
			
			FillDataSource();
			
			SetCommandStates();

			return true;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		public override bool SetProperties(COCXmlLink xmlLink)
		{
			SetLink(xmlLink);

			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public override bool IsModified(COCXmlLink xmlLink, ArrayList aDescriptions)
		{
			bool   bResult = false;
			COCXmlLink newValues = new COCXmlLink();
			string strInfo = "";
			
			// Only the link being edited is compared; any other object, or no current link, gives
			// false without looking at the grid.
			if (m_xmlLink == null)
				return false;
			
			if (!Object.ReferenceEquals(xmlLink, m_xmlLink))
				return false;
			
			// The row's values are read into a scratch link; if the row cannot be read the link is
			// reported as modified, so callers go on to SetAttributes and its validation.
			if (!GetColumnData(null, newValues))
				return true;

			if (newValues.HideLink != m_xmlLink.HideLink)
			{
				if (aDescriptions != null)
				{
					if (newValues.HideLink)
						aDescriptions.Add("Link will now clear the screen");
					else
						aDescriptions.Add("Link will now show media");
				}
				
				bResult = true;
			}

			// The media ID is compared ignoring case and only when the stored link shows media;
			// for a hidden link a change of HideLink is already reported above.
			if (!m_xmlLink.HideLink  &&  string.Compare(newValues.SourceMediaID, m_xmlLink.SourceMediaID, true) != 0)
			{
				if (aDescriptions != null)
					aDescriptions.Add("Link source media ID changed");

				bResult = true;
			}

			if (newValues.SplitScreen != m_xmlLink.SplitScreen)
			{
				if (aDescriptions != null)
					aDescriptions.Add("Link split screen setting changed");

				bResult = true;
			}

			if (newValues.HideVideo != m_xmlLink.HideVideo)
			{
				if (aDescriptions != null)
					aDescriptions.Add("Link hide video setting changed");
				
				bResult = true;
			}
				
			if (newValues.HideText != m_xmlLink.HideText)
			{
				if (aDescriptions != null)
					aDescriptions.Add("Link hide text setting changed");
				
				bResult = true;
			}

			// Clips compare VideoPos and transcripts compare PGLN, so the description names the
			// position kind that was edited.
			if (IsPositionModified(newValues))
			{
				if (IsClip())
					strInfo = "Link video position changed";
				else
					strInfo = "Link transcript position changed";
					
				if (aDescriptions != null)
					aDescriptions.Add(strInfo);
				
				bResult = true;
			}

			// Each difference adds its own line when aDescriptions is given, so one call can
			// report several changes.
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public override bool OnAttributesChanged(COCXmlLink xmlLink)
		{
			SetCommandStates();

			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public override bool OnAttributesChanged(COCXmlDesignation xmlDesignation)
		{
			SetCommandStates();

			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public override bool CanContinue()
		{
			return CanContinue(false, true);
		}

		// **************************************** CFenbeRixLinksCtrl Methods

		public bool Add(COCXmlLink xmlLink, bool bSelect, bool bSort)
		{
			bool      bResult = false;
			DataRow   dr = null;
						
			try
			{
				// Without a designation or a links table nothing is added and false is returned.
				if (m_xmlDesignation != null  &&  m_linksTable != null)
				{
					// The Contains check keeps the designation's list free of duplicates, since
					// FillDataSource re-adds links that are already in it.
					if (!m_xmlDesignation.Links.Contains(xmlLink))
						m_xmlDesignation.Links.Add(xmlLink);

					dr = m_linksTable.NewRow();
					
					SetColumnData(dr, xmlLink);
					m_linksTable.Rows.Add(dr);
					
					// FillDataSource passes false for bSort and bSelect so that many links can be
					// added and sorted once at the end.
					if (bSort)
						Sort();

					if (bSelect)
						SetSelection(xmlLink, true);
					
					bResult = true;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_EX), e);
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public bool Add(COCXmlLink xmlLink, bool bSelect)
		{
			return Add(xmlLink, bSelect, true);
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool Delete(COCXmlLink xmlLink)
		{
			UltraGridRow row = null;
			int iIndex = -1;
			bool bResult = false;
						
			try
			{
				row = GetRow(xmlLink, null);
			
				// A link that has no grid row counts as already deleted and returns true.
				if (row != null)
				{
					iIndex = row.Index;
					
					if ((bResult = Delete(row))   &&   m_ctrlGrid.Rows != null   &&   m_ctrlGrid.Rows.Count > 0)
					{
						// After a deletion the same index points at the following row; when the
						// last row was removed the index steps back one, so deleting index 4 of 5
						// rows selects index 3.
						if (iIndex >= m_ctrlGrid.Rows.Count)
							iIndex = m_ctrlGrid.Rows.Count - 1;
						
						SetSelection(m_ctrlGrid.Rows[iIndex], false);
					}
				}
				else
					bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Delete", m_errFormatter.Message(EF_DELETE_LINK_EX), e);
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool SetLink(COCXmlLink xmlLink, bool bSilent)
		{
			if (m_xmlDesignation == null)
				return false;
			
			if (m_xmlDesignation.Links == null)
				return false;

			// A link that is not in the current designation is refused; null is allowed and clears
			// the current link.
			if (xmlLink != null  &&  !m_xmlDesignation.Links.Contains(xmlLink))
				return false;
			
			// SetSelection for a link returns false only when it throws, so the given link
			// normally becomes current; the fallback takes the link of whatever row is selected.
			if (SetSelection(xmlLink, false))
				m_xmlLink = xmlLink;
			else
				m_xmlLink = GetLink(GetSelection());
			
			// bSilent suppresses the SelectLink event, for callers that change the current link
			// without telling the host.
			if (!bSilent)
				FireLinkChanged(m_xmlLink);
			
			return true;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool SetLink(COCXmlLink xmlLink)
		{
			return SetLink(xmlLink, false);
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public override bool PlayPresentation()
		{
			// The flag disables every command through GetCommandEnabled and makes SaveChanges
			// refuse edits until StopPresentation clears it.
			m_bPlayingPresentation = true;
			
			SetCommandStates();
			
			return true;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		public override bool StopPresentation()
		{
			m_bPlayingPresentation = false;

			SetCommandStates();

			return true;
		}

		// **************************************** Event Handlers
		// ****************************************
		// ****************************************
		// ****************************************
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			// The data source must be created and bound before FillDataSource, because Add needs
			// m_linksTable to hold rows.
			CreateDataSource();

			if (m_dataSource != null)
				m_ctrlGrid.DataSource = m_dataSource;
			
			FillDataSource();
		
			SetCommandStates();
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool Validate(COCXmlLink xmlLink, bool bInitialize)
		{
			// Reads the selected grid row, checks it and, when xmlLink is given, writes the result
			// into it; with a null xmlLink it only checks. bInitialize forces the range check and
			// the position write even when the position equals that of m_xmlLink. Every failed
			// check returns before xmlLink is touched.
			UltraGridRow row = null;
			string strSourceMediaID = "";
			string strMediaDbID = "";
			bool bHideLink = false;
			double dblVideoPos = -1.0;
			long lPGLN = -1;
			long lPage = -1;
			int iLine = -1;
			string strWarn = "";
			bool bVideoPosModified = false;

			// These local variables hold the HH MM SS cell
			// values and are used to calculate the video
			// position.
		
			int iHH = 0;
			int iMM = 0;
			double dblSS = 0.0;

			// Make sure our document designation is valid.
			
			if (m_xmlDesignation == null)
				return false;
				
			// Make sure there is an active row.
			
			if ((row = GetSelection()) == null)
				return false;
			
			// We need to know if the user intends to 
			// blank the video.
			
			if (row.Cells[GRID_COLUMN_INDEX_MEDIA_ID].Value != null)
				strSourceMediaID = row.Cells[GRID_COLUMN_INDEX_MEDIA_ID].Value.ToString();
			
			// If the source media ID was specified, attempt to validate it. 
			// We will get the Database ID in a roundabout way.
			
			if (strSourceMediaID.Length > 0)
			{			
				// The host may rewrite strSourceMediaID through the ref argument; an empty
				// database ID means the media ID is unknown, and the row is refused here without a
				// warning.
				strMediaDbID = GetSourceDbId(ref strSourceMediaID);
				
				// See if the specified source media ID is valid.
				
				if (strMediaDbID.Length == 0)
					return false;
			}
			else
				bHideLink = true;

			// Process a clip's values.
			
			if (IsClip())
			{
				// Attempt to convert the hour setting.
			
				try
				{
					// A blank HH, MM or SS cell counts as 0; text that does not convert returns
					// through Warn.
					if (row.Cells[GRID_COLUMN_INDEX_HH].Value != null  &&  row.Cells[GRID_COLUMN_INDEX_HH].Value.ToString().Length > 0)
						iHH = Convert.ToInt32(row.Cells[GRID_COLUMN_INDEX_HH].Value.ToString());
				}
				catch
				{
					return Warn("The link HH value is not valid");
				}

				// Attempt to convert the minute setting.
				
				try
				{
					if (row.Cells[GRID_COLUMN_INDEX_MM].Value != null  &&  row.Cells[GRID_COLUMN_INDEX_MM].Value.ToString().Length > 0)
						iMM = Convert.ToInt32(row.Cells[GRID_COLUMN_INDEX_MM].Value.ToString());
				}
				catch
				{
					return Warn("The link MM value is not valid");
				}

				// Attempt to convert the second setting. 
				
				try
				{
					if (row.Cells[GRID_COLUMN_INDEX_SS].Value != null  &&  row.Cells[GRID_COLUMN_INDEX_SS].Value.ToString().Length > 0)
						dblSS = Convert.ToDouble(row.Cells[GRID_COLUMN_INDEX_SS].Value.ToString());
				}
				catch
				{
					return Warn("The link SS value is not valid");
				}

				// Our video position is the HH MM SS calculated in seconds.
				
				dblVideoPos = GetClipPosition(iHH * 3600.0  +  iMM  * 60.0  +  dblSS, GetLink(row));

				// GetClipPosition keeps the stored fractional position when the shown whole
				// seconds still match; the range is checked only when the position differs from
				// the current link's or bInitialize is set.
				if (bInitialize  ||  m_xmlLink == null  ||  dblVideoPos != m_xmlLink.VideoPos)
				{
					bVideoPosModified = true;

					// Example: StartTime 60 and StopTime 300 with 0:05:10 in the grid gives 310
					// seconds, which is outside, so the edit is refused.
					if (dblVideoPos < m_xmlDesignation.StartTime  ||  dblVideoPos > m_xmlDesignation.StopTime)
					{
						strWarn = string.Format("The playback position must be in the range defined by the" +
												  " clip. start = {0} stop = {1}",
												  COCHelper.SecondsToString(m_xmlDesignation.StartTime),
												  COCHelper.SecondsToString(m_xmlDesignation.StopTime));
						return Warn(strWarn);
					}
				}
			}
			else
			// Process a transcript.
			{
				try
				{
					// Page and line must both convert; a blank cell throws in the conversion and
					// is reported as not valid.
					lPage = Convert.ToInt64(row.Cells[GRID_COLUMN_INDEX_PG].Value.ToString());
				}
				catch
				{
					return Warn("The link page number value is not valid");
				}
				
				try
				{
					iLine = Convert.ToInt32(row.Cells[GRID_COLUMN_INDEX_LN].Value.ToString());
				}
				catch
				{
					return Warn("The link line number value is not valid");
				}
				
				// Page and line are combined by COCHelper.GetPGLN into the value compared with the
				// designation's FirstPGLN and LastPGLN.
				lPGLN = COCHelper.GetPGLN(lPage, iLine);
				
				if (bInitialize  ||  m_xmlLink == null  ||  lPGLN != m_xmlLink.PGLN)
				{
					if (lPGLN < m_xmlDesignation.FirstPGLN  ||  lPGLN > m_xmlDesignation.LastPGLN)
					{
						strWarn = string.Format("The transcript position is outside the range defined by" +
							" the designation. {0}:{1} to {2}:{3}",
							
							COCHelper.PGLNToPage(m_xmlDesignation.FirstPGLN),
							COCHelper.PGLNToLine(m_xmlDesignation.FirstPGLN),
							COCHelper.PGLNToPage(m_xmlDesignation.LastPGLN),
							COCHelper.PGLNToLine(m_xmlDesignation.LastPGLN) );
						
						return Warn(strWarn);						
					}
					else
					if ((dblVideoPos = m_xmlDesignation.GetPosition(lPGLN)) < 0.0)
					{
						// A negative result from GetPosition means the designation has no video
						// position for that page and line.
						return Warn("Unable to get the video position for the specified" +
									" transcript page and line.");
					}
				
					bVideoPosModified = true;
				}
			}
	
			// The checkbox columns are typed bool by GetColumnType, so their cell values are
			// unboxed directly.
			if (xmlLink != null)
			{
				xmlLink.SourceDbID = strMediaDbID;
				xmlLink.SourceMediaID = strSourceMediaID;
				xmlLink.HideLink = bHideLink;
				
				xmlLink.SplitScreen = (bool)row.Cells[GRID_COLUMN_INDEX_SPLIT_SCREEN].Value;
				xmlLink.HideText = (bool)row.Cells[GRID_COLUMN_INDEX_HIDE_TEXT].Value;
				xmlLink.HideVideo = (bool)row.Cells[GRID_COLUMN_INDEX_HIDE_VIDEO].Value;
				
				// Position fields are written only when the position changed, so an untouched link
				// keeps its exact position and tuning state.
				if (bVideoPosModified)
				{
					if (!IsClip())
					{
						xmlLink.PGLN = lPGLN;
						xmlLink.Page = lPage;
						xmlLink.Line = iLine;
					}
					
					xmlLink.VideoPos = dblVideoPos;

					// We have set a new position, don't change it.
					
					xmlLink.IsTuned = false;
				}
			}

			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		protected string GetSourceDbId(ref string strSourceMediaID)
		{
			// Asks the host through the QueryLinkSourceDbId event; the host's answer counts only
			// when it sets QueryHandled, otherwise an empty ID is returned.
			CFenbeRixCtrlArgs args = new CFenbeRixCtrlArgs();
        
			args.EventId = EFenbeRixCtrlEvents.QueryLinkSourceDbId;
        
			args.LinkSourceMediaId = strSourceMediaID;
			
			FireFenbeRixCtrlEvent(args);

			if (args.QueryHandled)
			{
				strSourceMediaID = args.LinkSourceMediaId;

				return args.LinkSourceDbId;
			}

			return "";
		}

		// ***************************************
		// ***************************************
		// ***************************************

		protected string QueryLinkDropBarcode()
		{
			// The host supplies the barcode of the item being dragged; an empty string comes back
			// when there is no answer, a null barcode or an exception, and the drag code reads
			// that as no drop allowed.
			CFenbeRixCtrlArgs   args = null;
			string             strResult = "";

			try
			{
				args = new CFenbeRixCtrlArgs();
        
				args.EventId = EFenbeRixCtrlEvents.QueryLinkDropBarcode;

				if (FireFenbeRixCtrlEvent(args))  
					if (args.QueryHandled  &&  args.LinkDropBarcode != null)
						strResult = args.LinkDropBarcode;
			}
			catch
			{
			}

			return strResult;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		protected override void FillFormatter()
		{
			// Without a formatter or its string list neither the base strings nor these are added.
			if (m_errFormatter == null)
				return;
			
			if (m_errFormatter.FormatStrings == null)
				return;

			base.FillFormatter();

			// The EF_ constants index these strings by position, so the Add calls must stay in
			// order 16 to 28; inserting one shifts every later message.
			m_errFormatter.FormatStrings.Add("Exception raised while creating the data source" +
											   " for the links grid.");			// 16
			
			m_errFormatter.FormatStrings.Add("Exception raised while creating the data table" +
											   " for the links grid.");			// 17
			
			m_errFormatter.FormatStrings.Add("Exception raised while adding a link to the" +
											   " grid.");						// 18
			
			m_errFormatter.FormatStrings.Add("Exception raised while retrieving data from" +
											   " the columns in the grid.");	// 19
			
			m_errFormatter.FormatStrings.Add("Exception raised while assigning the data to" +
											   " the columns in the grid.");	// 20
			
			m_errFormatter.FormatStrings.Add("Exception raised while retrieving the selected" +
											   " links.");						// 21
			
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to select a" +
											   " row in the links grid.");		// 22
			
			m_errFormatter.FormatStrings.Add("Exception raised while processing the request" +
											   " to add a new link.");			// 23

			m_errFormatter.FormatStrings.Add("Exception raised while processing the request" +
											   " to delete a link.");			// 24

			m_errFormatter.FormatStrings.Add("Exception raised while attempting to delete the" +
											   " specified data row.");			// 25

			m_errFormatter.FormatStrings.Add("Exception raised while attempting to delete the" +
											   " specified grid row.");			// 26

			m_errFormatter.FormatStrings.Add("Exception raised while attempting to delete the" +
											   " specified link.");				// 27

			m_errFormatter.FormatStrings.Add("Exception raised while attempting to sort the links.");  // 28
		}
						
		// **************************************** COCControl Overloads
		
		protected void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFenbeRixLinksCtrl));
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("VideoPlayerBar");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool4 = new Infragistics.Win.UltraWinToolbars.LabelTool("LinksLabel");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolInsertButton2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddLink");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolInsertButton3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteLink");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddLink");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteLink");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool5 = new Infragistics.Win.UltraWinToolbars.LabelTool("LinksLabel");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
			this.m_ctrlGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.m_ctrlToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.m_ctrlToolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlToolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlToolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlToolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlFillPanel = new Infragistics.Win.Misc.UltraPanel();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).BeginInit();
			this.m_ctrlFillPanel.ClientArea.SuspendLayout();
			this.m_ctrlFillPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlImages
			// 
			this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
			this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlImages.Images.SetKeyName(0, "add_link.png");
			this.m_ctrlImages.Images.SetKeyName(1, "Delete-Link.png");
			// 
			// m_ctrlGrid
			// 
			this.m_ctrlGrid.AllowDrop = true;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			appearance7.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			appearance7.TextHAlignAsString = "Center";
			this.m_ctrlGrid.DisplayLayout.Appearance = appearance7;
			this.m_ctrlGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance9.TextHAlignAsString = "Center";
			ultraGridBand1.Header.Appearance = appearance9;
			ultraGridBand1.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			ultraGridBand1.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
			ultraGridBand1.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			ultraGridBand1.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			ultraGridBand1.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
			ultraGridBand1.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
			this.m_ctrlGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.m_ctrlGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance12.BorderColor = System.Drawing.SystemColors.Window;
			this.m_ctrlGrid.DisplayLayout.GroupByBox.Appearance = appearance12;
			appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_ctrlGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
			this.m_ctrlGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_ctrlGrid.DisplayLayout.GroupByBox.Hidden = true;
			appearance13.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance13.BackColor2 = System.Drawing.SystemColors.Control;
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_ctrlGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance13;
			this.m_ctrlGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.m_ctrlGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance8.BackColor = System.Drawing.SystemColors.Window;
			appearance8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlGrid.DisplayLayout.Override.ActiveCellAppearance = appearance8;
			appearance11.BackColor = System.Drawing.SystemColors.Highlight;
			appearance11.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_ctrlGrid.DisplayLayout.Override.ActiveRowAppearance = appearance11;
			this.m_ctrlGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.m_ctrlGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
			this.m_ctrlGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.m_ctrlGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlGrid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
			this.m_ctrlGrid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
			appearance10.BackColor = System.Drawing.SystemColors.Window;
			this.m_ctrlGrid.DisplayLayout.Override.CardAreaAppearance = appearance10;
			appearance5.BorderColor = System.Drawing.Color.Silver;
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.m_ctrlGrid.DisplayLayout.Override.CellAppearance = appearance5;
			this.m_ctrlGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.m_ctrlGrid.DisplayLayout.Override.CellPadding = 0;
			appearance4.BackColor = System.Drawing.SystemColors.Control;
			appearance4.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance4.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.BorderColor = System.Drawing.SystemColors.Window;
			this.m_ctrlGrid.DisplayLayout.Override.GroupByRowAppearance = appearance4;
			appearance3.TextHAlignAsString = "Left";
			this.m_ctrlGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
			appearance18.BackColor = System.Drawing.SystemColors.Window;
			appearance18.BorderColor = System.Drawing.Color.Silver;
			this.m_ctrlGrid.DisplayLayout.Override.RowAppearance = appearance18;
			this.m_ctrlGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			appearance6.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_ctrlGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance6;
			this.m_ctrlGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.m_ctrlGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_ctrlGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.m_ctrlGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.m_ctrlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlGrid.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlGrid.Name = "m_ctrlGrid";
			this.m_ctrlGrid.Size = new System.Drawing.Size(379, 121);
			this.m_ctrlGrid.TabIndex = 54;
			this.m_ctrlGrid.AfterEnterEditMode += new System.EventHandler(this.OnGridAfterEnterEditMode);
			this.m_ctrlGrid.AfterExitEditMode += new System.EventHandler(this.OnGridAfterExitEditMode);
			this.m_ctrlGrid.AfterRowActivate += new System.EventHandler(this.OnGridAfterRowActivate);
			this.m_ctrlGrid.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.OnGridAfterRowUpdate);
			this.m_ctrlGrid.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.OnGridBeforeRowActivate);
			this.m_ctrlGrid.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.OnGridBeforeRowUpdate);
			this.m_ctrlGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.OnGridAfterSelectChange);
			this.m_ctrlGrid.BeforeSelectChange += new Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler(this.OnGridBeforeSelectChange);
			this.m_ctrlGrid.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.OnGridBeforeEnterEditMode);
			this.m_ctrlGrid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.OnGridBeforeExitEditMode);
			this.m_ctrlGrid.BeforeSortChange += new Infragistics.Win.UltraWinGrid.BeforeSortChangeEventHandler(this.OnGridBeforeSortChange);
			this.m_ctrlGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.m_ctrlGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
			this.m_ctrlGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnGridKeyDown);
			// 
			// m_ctrlToolbarManager
			// 
			this.m_ctrlToolbarManager.DesignerFlags = 1;
			this.m_ctrlToolbarManager.DockWithinContainer = this;
			this.m_ctrlToolbarManager.ImageListSmall = this.m_ctrlImages;
			this.m_ctrlToolbarManager.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlToolbarManager.Office2007UICompatibility = false;
			this.m_ctrlToolbarManager.ShowFullMenusDelay = 500;
			this.m_ctrlToolbarManager.ShowQuickCustomizeButton = false;
			this.m_ctrlToolbarManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar2.DockedColumn = 0;
			ultraToolbar2.DockedRow = 0;
			ultraToolbar2.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool4,
            buttonToolInsertButton2,
            buttonToolInsertButton3});
			ultraToolbar2.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar2.ShowInToolbarList = false;
			ultraToolbar2.Text = "MainBar";
			this.m_ctrlToolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar2});
			this.m_ctrlToolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbarManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			this.m_ctrlToolbarManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
			appearance14.Image = 0;
			buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
			buttonTool7.SharedPropsInternal.Caption = "Add Link";
			appearance15.Image = 1;
			buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
			buttonTool8.SharedPropsInternal.Caption = "Delete Link";
			popupMenuTool2.SharedPropsInternal.Caption = "ContextMenu";
			appearance1.TextHAlignAsString = "Left";
			labelTool5.SharedPropsInternal.AppearancesSmall.AppearanceOnToolbar = appearance1;
			labelTool5.SharedPropsInternal.Caption = "Document Links";
			labelTool5.SharedPropsInternal.Category = "Props";
			this.m_ctrlToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8,
            popupMenuTool2,
            labelTool5});
			this.m_ctrlToolbarManager.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.OnUltraBeforeToolbarListDropdown);
			this.m_ctrlToolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnUltraToolClick);
			// 
			// m_ctrlToolbars_Dock_Area_Top
			// 
			this.m_ctrlToolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlToolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.m_ctrlToolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.m_ctrlToolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlToolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlToolbars_Dock_Area_Top.Name = "m_ctrlToolbars_Dock_Area_Top";
			this.m_ctrlToolbars_Dock_Area_Top.Size = new System.Drawing.Size(379, 28);
			this.m_ctrlToolbars_Dock_Area_Top.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlToolbars_Dock_Area_Bottom
			// 
			this.m_ctrlToolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlToolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.m_ctrlToolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.m_ctrlToolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlToolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 149);
			this.m_ctrlToolbars_Dock_Area_Bottom.Name = "m_ctrlToolbars_Dock_Area_Bottom";
			this.m_ctrlToolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(379, 0);
			this.m_ctrlToolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlToolbars_Dock_Area_Left
			// 
			this.m_ctrlToolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlToolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.m_ctrlToolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.m_ctrlToolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlToolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
			this.m_ctrlToolbars_Dock_Area_Left.Name = "m_ctrlToolbars_Dock_Area_Left";
			this.m_ctrlToolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 121);
			this.m_ctrlToolbars_Dock_Area_Left.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlToolbars_Dock_Area_Right
			// 
			this.m_ctrlToolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlToolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.m_ctrlToolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.m_ctrlToolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlToolbars_Dock_Area_Right.Location = new System.Drawing.Point(379, 28);
			this.m_ctrlToolbars_Dock_Area_Right.Name = "m_ctrlToolbars_Dock_Area_Right";
			this.m_ctrlToolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 121);
			this.m_ctrlToolbars_Dock_Area_Right.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlFillPanel
			// 
			// 
			// m_ctrlFillPanel.ClientArea
			// 
			this.m_ctrlFillPanel.ClientArea.Controls.Add(this.m_ctrlGrid);
			this.m_ctrlFillPanel.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_ctrlFillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlFillPanel.Location = new System.Drawing.Point(0, 28);
			this.m_ctrlFillPanel.Name = "m_ctrlFillPanel";
			this.m_ctrlFillPanel.Size = new System.Drawing.Size(379, 121);
			this.m_ctrlFillPanel.TabIndex = 63;
			// 
			// CFenbeRixLinksCtrl
			// 
			this.Controls.Add(this.m_ctrlFillPanel);
			this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Left);
			this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Right);
			this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Bottom);
			this.Controls.Add(this.m_ctrlToolbars_Dock_Area_Top);
			this.Name = "CFenbeRixLinksCtrl";
			this.Size = new System.Drawing.Size(379, 149);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).EndInit();
			this.m_ctrlFillPanel.ClientArea.ResumeLayout(false);
			this.m_ctrlFillPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		protected void OnAfterLinkSelChanged()
		{
			COCXmlLink     link = null;
			UltraGridRow   row = null;
			
			// The row is picked in order: the single selected row, the active row, the active
			// cell's row, then GetSelection.
			if (m_ctrlGrid.Selected.Rows.Count == 1)
				row = m_ctrlGrid.Selected.Rows[0];
			else
			if (m_ctrlGrid.ActiveRow != null)
				row = m_ctrlGrid.ActiveRow;
			else
			if (m_ctrlGrid.ActiveCell != null)
				row = m_ctrlGrid.ActiveCell.Row;
			
			if (row == null)
				row = GetSelection();
			
			if (row != null)
				link = GetLink(row);
			
			// With no row a null link is passed on, which clears m_xmlLink and raises SelectLink
			// with null.
			SetLink(link);
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		protected void FireLinkChanged(COCXmlLink xmlLink)
		{
			int            iIndex = -1;
			CFenbeRixCtrlArgs   args = new CFenbeRixCtrlArgs();
        
			// The index is the link's position in the designation's Links collection, not its grid
			// row; it stays -1 for null or a link not found.
			if (xmlLink != null  &&  m_xmlDesignation != null  &&  m_xmlDesignation.Links != null)
				iIndex = m_xmlDesignation.Links.IndexOf(xmlLink);
			
			args.EventId = EFenbeRixCtrlEvents.SelectLink;
			args.XmlDesignation = m_xmlDesignation;
			args.LinkIndex = iIndex;
			args.XmlLink = xmlLink;
			
			FireFenbeRixCtrlEvent(args);
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
						
		protected void OnDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			UltraGridCell cell = null;
            
			// Dropping is refused unless the cursor is over a cell and the host reports a barcode.
			e.Effect = DragDropEffects.None;

			if ((cell = GetCursorCell()) != null  &&  QueryLinkDropBarcode().Length > 0)
            {
				e.Effect = DragDropEffects.Link;
				
				// The row under the cursor is selected and activated as the target, which also
				// moves the current link to it.
				if (!IsSelected(cell.Row))
					SetSelection(cell.Row, false);
            }	
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
						
		protected void OnDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string strBarcode = "";
			UltraGridCell cell = null;

			try
			{
				strBarcode = QueryLinkDropBarcode();
				cell = GetCursorCell();
				
				if (cell != null  &&  cell.Row != null  &&  strBarcode.Length > 0)
				{
					// The barcode goes into the media ID cell of the row under the cursor,
					// whatever column was hit.
					if ((cell = cell.Row.Cells[GRID_COLUMN_KEY_MEDIA_ID]) != null)
					{
						e.Effect = DragDropEffects.Link;

						cell.SetValue(strBarcode, true);

						// Moving to the next row makes the grid update the edited row, which runs
						// BeforeRowUpdate and so SaveChanges.
						m_ctrlGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.NextRow);
					}
				}
			}
			catch
			{
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		protected override UltraToolbarsManager GetUltraToolbarManager()
		{
			return m_ctrlToolbarManager;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		protected void OnUltraBeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
		{
			// Cancelling stops the toolbar list menu from opening, so users cannot show or hide
			// toolbars.
			e.Cancel = true;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		protected void OnUltraToolClick(object sender, System.EventArgs e)
		{
			EFenbeRixLinkCommands eCommand = CFenbeRixLinksCtrl.EFenbeRixLinkCommands.Invalid;

			// The clicked tool's key is mapped to a command; keys that match no command, such as
			// LinksLabel, give Invalid and do nothing.
			if (((Infragistics.Win.UltraWinToolbars.ToolEventArgs)(e)).Tool != null  &&  ((Infragistics.Win.UltraWinToolbars.ToolEventArgs)(e)).Tool.Key != null)
				eCommand = GetCommand(((Infragistics.Win.UltraWinToolbars.ToolEventArgs)(e)).Tool.Key);

			try
			{
				switch (eCommand)
				{
					case EFenbeRixLinkCommands.AddLink:
						OnCmdAddLink();
						break;

					case EFenbeRixLinkCommands.DeleteLink:
						OnCmdDeleteLink();
						break;
				}
			}
			catch
			{
			}
		}

		// **************************************** Helpers
		
		private void FreeDataSource()
		{
			try
			{
				try
				{
					// The grid is unbound before the DataSet is cleared; the finally block nulls
					// both fields even if clearing throws.
					m_ctrlGrid.DataSource = null;
	
					if (this.m_dataSource != null)
						this.m_dataSource.Clear();
				}
				catch
				{
				}
			}
			finally
			{
				m_dataSource = null;
				m_linksTable = null;
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private DataSet CreateDataSource()
		{
			// Any previous data source is released first; on failure it is released again, so the
			// method returns null.
			FreeDataSource();
			
			try
			{
				CreateDataTable();

				if (m_linksTable != null)
				{
					m_dataSource = new DataSet();
					m_dataSource.Tables.Add(m_linksTable);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "CreateDataSource", m_errFormatter.Message(EF_CREATE_DATA_SOURCE_EX), e);
				
				FreeDataSource();
			}

			return m_dataSource;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private DataTable CreateDataTable()
		{
			try
			{
				m_linksTable = new DataTable("Links");

				// Columns are added in index order with keys from GetColumnKey and types from
				// GetColumnType, which the index constants rely on.
				for (int i = 0; i < GRID_COLUMN_TOTAL; ++i)
					m_linksTable.Columns.Add(GetColumnKey(i), GetColumnType(i));
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "CreateDataTable", m_errFormatter.Message(EF_CREATE_DATA_TABLE_EX), e);
			}

			return m_linksTable;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private string GetColumnKey(int iIndex)
		{
			switch (iIndex)
			{
				case GRID_COLUMN_INDEX_PG:
					return GRID_COLUMN_KEY_PG;
				
				case GRID_COLUMN_INDEX_LN:
					return  GRID_COLUMN_KEY_LN;
				
				case GRID_COLUMN_INDEX_HH:
					return  GRID_COLUMN_KEY_HH;
				
				case GRID_COLUMN_INDEX_MM:
					return  GRID_COLUMN_KEY_MM;
				
				case GRID_COLUMN_INDEX_SS:
					return  GRID_COLUMN_KEY_SS;

				case GRID_COLUMN_INDEX_MEDIA_ID:
					return  GRID_COLUMN_KEY_MEDIA_ID;

				case GRID_COLUMN_INDEX_SPLIT_SCREEN:
					return  GRID_COLUMN_KEY_SPLIT_SCREEN;

				case GRID_COLUMN_INDEX_HIDE_VIDEO:
					return  GRID_COLUMN_KEY_HIDE_VIDEO;
				
				case GRID_COLUMN_INDEX_HIDE_TEXT:
					return GRID_COLUMN_KEY_HIDE_TEXT;

				case GRID_COLUMN_INDEX_XML_LINK:
					return  GRID_COLUMN_KEY_XML_LINK;
				
				default:
					// An index with no column gets its digits as key.
					return  iIndex.ToString();
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private Type GetColumnType(int iIndex)
		{
			switch (iIndex)
			{
				case GRID_COLUMN_INDEX_PG:
					// Position columns are strings so a cell can stay blank; SetColumnData writes
					// an empty string for zero values.
					return typeof(string);
				
				case GRID_COLUMN_INDEX_LN:
					return typeof(string);
				
				case GRID_COLUMN_INDEX_HH:
					return typeof(string);
				
				case GRID_COLUMN_INDEX_MM:
					return typeof(string);
				
				case GRID_COLUMN_INDEX_SS:
					return typeof(string);
				
				case GRID_COLUMN_INDEX_MEDIA_ID:
					return typeof(string);
				
				case GRID_COLUMN_INDEX_SPLIT_SCREEN:
					return typeof(bool);
				
				case GRID_COLUMN_INDEX_HIDE_VIDEO:
					return typeof(bool);
				
				case GRID_COLUMN_INDEX_HIDE_TEXT:
					return typeof(bool);
				
				case GRID_COLUMN_INDEX_XML_LINK:
					return typeof(object);
					
				default:
					return typeof(object);
			}
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private string GetColumnMask(int iIndex)
		{
			switch (iIndex)
			{
				case GRID_COLUMN_INDEX_PG:
					// Input masks of six positions for PG and two for LN, HH, MM and SS; the other
					// columns get an empty mask.
					return "nnnnnn";
				
				case GRID_COLUMN_INDEX_LN:
					return "nn";
				
				case GRID_COLUMN_INDEX_HH:
					return "nn";
				
				case GRID_COLUMN_INDEX_MM:
					return "nn";
					
				case GRID_COLUMN_INDEX_SS:
					return "nn";

				case GRID_COLUMN_INDEX_MEDIA_ID:
					return "";

				case GRID_COLUMN_INDEX_SPLIT_SCREEN:
					return "";

				case GRID_COLUMN_INDEX_HIDE_VIDEO:
					return "";

				case GRID_COLUMN_INDEX_HIDE_TEXT:
					return "";

				case GRID_COLUMN_INDEX_XML_LINK:
					return "";
					
				default:
					return "";
			}
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private string GetColumnCaption(string strKey)
		{
			switch (strKey)
			{
				case  GRID_COLUMN_KEY_SPLIT_SCREEN:
					// The line breaks give two-line headers, matching ColHeaderLines = 2 set in
					// PerformGridLayout; other keys are shown as they are.
					return "Split\nScreen";

				case  GRID_COLUMN_KEY_HIDE_VIDEO:
					return "Hide\nVideo";

				case  GRID_COLUMN_KEY_HIDE_TEXT:
					return "Hide\nText";
				
				case  GRID_COLUMN_KEY_MEDIA_ID:
					return "Media ID\n(blank to clear doc links)";
				
				default:
					return strKey;	
			}
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool GetColumnVisible(int iIndex)
		{
			switch (iIndex)
			{
				case GRID_COLUMN_INDEX_PG:
					// Page and line show for transcripts, HH, MM and SS for clips; the XmlLink
					// column is always hidden.
					return !m_bIsClip;
				
				case GRID_COLUMN_INDEX_LN:
					return !m_bIsClip;

				case GRID_COLUMN_INDEX_HH:
					return m_bIsClip;

				case GRID_COLUMN_INDEX_MM:
					return m_bIsClip;
				
				case GRID_COLUMN_INDEX_SS:
					return m_bIsClip;

				case GRID_COLUMN_INDEX_MEDIA_ID:
					return true;

				case GRID_COLUMN_INDEX_SPLIT_SCREEN:
					return true;

				case GRID_COLUMN_INDEX_HIDE_VIDEO:
					return true;

				case GRID_COLUMN_INDEX_HIDE_TEXT:
					return true;

				case GRID_COLUMN_INDEX_XML_LINK:
					return false;
					
				default:
					return true;
			}
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private int GetColumnWidth(int iIndex)
		{
			switch (iIndex)
			{
				case GRID_COLUMN_INDEX_PG:
					// PerformGridLayout pins a positive width as width, minimum and maximum; the
					// media ID column falls to 0, so its width is left to the grid's autofit.
					return 50;
				
				case GRID_COLUMN_INDEX_LN:
					return 30;
				
				case GRID_COLUMN_INDEX_HH:
					return 40;
				
				case GRID_COLUMN_INDEX_MM:
					return 40;
				
				case GRID_COLUMN_INDEX_SS:
					return 40;
				
				case GRID_COLUMN_INDEX_SPLIT_SCREEN:
					return 50;
				
				case GRID_COLUMN_INDEX_HIDE_VIDEO:
					return 50;
				
				case GRID_COLUMN_INDEX_HIDE_TEXT:
					return 50;
				
				case GRID_COLUMN_INDEX_XML_LINK:
					return GRID_COLUMN_TOTAL;
				
				default:
					return 0;
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
						
		public void Clear()
		{
			try
			{
				// Only rows are removed; the table, its columns and the grid binding stay.
				if (this.m_dataSource != null)
					this.m_dataSource.Clear();
			}
			catch
			{
			}
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private void FillDataSource()
		{
			Clear();
		
			if (m_xmlDesignation != null  &&  m_xmlDesignation.Links != null)
			{
				// Transcripts ask the designation whether they are synchronized; clips always
				// count as synchronized.
				m_bIsClip = IsClip();

				if (!m_bIsClip)
					m_bIsSynchronized = m_xmlDesignation.GetSynchronized(false);
				else
					m_bIsSynchronized = true;

				// Links are added without sorting or selecting, then sorted once after the loop.
				foreach (COCXmlLink link in m_xmlDesignation.Links)
					Add(link, false, false);

				PerformGridLayout();
			
				m_ctrlGrid.Visible = true;

				if (m_xmlDesignation.Links.Count > 0)
				{
					Sort();
					
					// Links[0] is the first link in the designation, which is not necessarily the
					// top grid row after sorting.
					SetSelection(m_xmlDesignation.Links[0], false);
				}
			}
			else
			{
				// With no designation or link list the grid is hidden and both cached flags are
				// reset.
				m_bIsClip = false;
				m_bIsSynchronized = false;
				
				m_ctrlGrid.Visible = false;
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void PerformGridLayout()
		{
			string strKey = "";
			int iWidth = 0;
				
			try
			{
				m_ctrlGrid.DisplayLayout.Bands[0].ColHeaderLines = 2;
				m_ctrlGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
				// Header clicks are set to sort, but OnGridBeforeSortChange cancels them while
				// m_bCancelSort is true, so only Sort can order the rows.
				m_ctrlGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
							
				for (int i = 0; i < GRID_COLUMN_TOTAL; ++i)
				{
					strKey = GetColumnKey(i);
				
					// Columns are looked up by key in the first band; a missing key leaves a null
					// entry that the rest of the loop skips.
					m_aGridColumns[i] = m_ctrlGrid.DisplayLayout.Bands[0].Columns[strKey];
					
					if (m_aGridColumns[i] != null)
					{
						m_aGridColumns[i].Hidden = !GetColumnVisible(i);
						m_aGridColumns[i].Header.Caption = GetColumnCaption(strKey);
						m_aGridColumns[i].Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
						m_aGridColumns[i].MaskInput = GetColumnMask(i);
			
						// A positive width is fixed by setting width, minimum and maximum to the
						// same value, so the user cannot resize the column.
						if ((iWidth = GetColumnWidth(i)) > 0)
						{
							m_aGridColumns[i].Width = iWidth;
                            
							m_aGridColumns[i].MinWidth = iWidth;
                            m_aGridColumns[i].MaxWidth = iWidth;
						}
					}
				}
			}
			catch
			{
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private EFenbeRixLinkCommands GetCommand(string strKey)
		{
			Array arrCommands;
			
			try
			{
				arrCommands = Enum.GetValues(typeof(EFenbeRixLinkCommands));
				
				foreach (EFenbeRixLinkCommands command in arrCommands)
				{
					// Compares the key with each member's name, e.g. "DeleteLink" gives
					// DeleteLink; no match gives Invalid.
					if (command.ToString() == strKey)
						return command;
				}
			}
			catch
			{
			}
			
			return EFenbeRixLinkCommands.Invalid;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private bool GetCommandEnabled(EFenbeRixLinkCommands eCommand)
		{
			if (m_xmlDesignation == null)
				return false;
			
			if (m_xmlDesignation.Links == null)
				return false;
				
			// While a presentation plays every command is disabled; otherwise AddLink needs only a
			// designation and DeleteLink also needs a current link.
			if (m_bPlayingPresentation)
				return false;
			
			switch (eCommand)
			{
				case EFenbeRixLinkCommands.AddLink:
					return true;
								
				case EFenbeRixLinkCommands.DeleteLink:
					return m_xmlLink != null;
			}

			return false;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private bool GetCommandVisible(EFenbeRixLinkCommands eCommand)
		{
			return true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private void SetCommandStates()
		{
			if (m_ctrlToolbarManager == null  ||  m_ctrlToolbarManager.Tools == null)
				return;
			
			EFenbeRixLinkCommands eCommand;
		
			foreach (ToolBase tool in m_ctrlToolbarManager.Tools)
			{
				if (tool.Key != null)
				{
					if ((eCommand = GetCommand(tool.Key)) == EFenbeRixLinkCommands.Invalid)
					{
						// The LinksLabel tool has no command; it is enabled only while a
						// designation with a link list is loaded.
						if (String.Compare(tool.Key, "LinksLabel", true) == 0)
							tool.SharedProps.Enabled = ( (m_xmlDesignation != null) && (m_xmlDesignation.Links != null) );					

						continue;
					}
					
					try
					{
						if (GetCommandVisible(eCommand))
						{
							tool.SharedProps.Visible = true;
							tool.SharedProps.Enabled = GetCommandEnabled(eCommand);
						}
						else
						{
							tool.SharedProps.Visible = false;
						}
					}
					catch
					{
					}
				}
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnCmdAddLink()
		{
			COCXmlLink        link = null;
			COCXmlLink        lastLink = null;
			CFenbeRixCtrlArgs  args = null;
			
			try
			{
				if (m_xmlDesignation != null  &&  m_xmlDesignation.Links != null)
				{
					// Pending edits are saved first; if SaveChanges refuses, no link is proposed.
					if (SaveChanges(true))
					{
						link = new COCXmlLink();

						// The new link starts hidden, with no media ID, so it clears the screen
						// until a media ID is entered.
						link.HideLink = true;
                        if (IsClip())
                        {
                            link.PGLN = 0;
                            // For a clip the new link takes the highest VideoPos among existing
                            // links, or the clip's StartTime when there are none.
                            foreach (COCXmlLink l in m_xmlDesignation.Links)
                                if (lastLink == null || lastLink.VideoPos < l.VideoPos)
                                    lastLink = l;

                            if (lastLink != null)
                                link.VideoPos = lastLink.VideoPos;
                            else
                                link.VideoPos = m_xmlDesignation.StartTime;
                        }
                        else
                        {
                            foreach (COCXmlLink l in m_xmlDesignation.Links)
                            {
                                // For a transcript the loop keeps the link found last whose PGLN
                                // or VideoPos exceeds that of the one held so far, and copies its
                                // PGLN and flags.
                                if (lastLink == null || l.PGLN > lastLink.PGLN || l.VideoPos > lastLink.VideoPos)
                                    lastLink = l;
                            }

                            if (lastLink != null)
                            {
                                link.PGLN = lastLink.PGLN;
                                link.HideText = lastLink.HideText;
                                link.HideVideo = lastLink.HideVideo;
                                link.SplitScreen = lastLink.SplitScreen;

                                // The new position sits 0.1 seconds after that link and is clamped
                                // to the designation: a link at 12.0 gives 12.1, but with StopTime
                                // 12.05 it becomes 12.05.
                                link.VideoPos = lastLink.VideoPos + .1;

                                if (link.VideoPos < m_xmlDesignation.StartTime)
                                    link.VideoPos = m_xmlDesignation.StartTime;
                                else if (link.VideoPos > m_xmlDesignation.StopTime)
                                    link.VideoPos = m_xmlDesignation.StopTime;
                            }
                            else
                            {
                                link.PGLN = m_xmlDesignation.FirstPGLN;
                                link.VideoPos = m_xmlDesignation.StartTime;
                            }
                        }
                        
						args = new CFenbeRixCtrlArgs();
						args.EventId = EFenbeRixCtrlEvents.AddLink;
						args.XmlDesignation = m_xmlDesignation;
						args.XmlLink = link;
						
						// The control does not add the link itself; it only raises the AddLink
						// event carrying the proposed link.
						FireFenbeRixCtrlEvent(args);
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "OnCmdAddLink", m_errFormatter.Message(EF_ON_CMD_ADD_EX), e);
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnCmdDeleteLink()
		{
			CFenbeRixCtrlArgs  args = null;
			
			try
			{
				if (m_xmlDesignation != null  &&  m_xmlDesignation.Links != null  &&  m_xmlLink != null)
				{
					args = new CFenbeRixCtrlArgs();
					args.EventId = EFenbeRixCtrlEvents.DeleteLink;
					args.XmlDesignation = m_xmlDesignation;
					args.XmlLink = m_xmlLink;
					
					// Deletion is likewise only requested from the host through the DeleteLink
					// event; no row is removed here.
					FireFenbeRixCtrlEvent(args);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "OnCmdDeleteLink", m_errFormatter.Message(EF_ON_CMD_DELETE_EX), e);
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool SetColumnData(DataRow dr, COCXmlLink xmlLink)
		{
			int iHH = -1;
			int iMM = -1;
			int iSS = -1;
			bool bResult = false;
			System.TimeSpan time;
			
			if (dr == null)
				return false;
			
			if (xmlLink == null)
				return false;
			
			if (m_linksTable == null)
				return false;

			try
			{
				// Page and line of zero or less are shown as blank cells.
				if (xmlLink.Page > 0)
					dr[GRID_COLUMN_INDEX_PG] = xmlLink.Page.ToString();
				else
					dr[GRID_COLUMN_INDEX_PG] = "";
					
				if (xmlLink.Line > 0)
					dr[GRID_COLUMN_INDEX_LN] = xmlLink.Line.ToString();
				else
					dr[GRID_COLUMN_INDEX_LN] = "";
					
				if (xmlLink.VideoPos > 0.0)
				{
					try
					{
						// The position is split into hours, minutes and seconds with the fraction
						// dropped: 3725.4 gives 1, 2 and 5.
						time = System.TimeSpan.FromSeconds(xmlLink.VideoPos);

						iHH = time.Hours;
						iMM = time.Minutes;
						iSS = time.Seconds;
					}
					catch
					{
					}
				}
				
				// Zero parts stay blank, so 125 seconds shows an empty HH, 2 in MM and 5 in SS.
				if (iHH > 0)
					dr[GRID_COLUMN_INDEX_HH] = iHH.ToString();
				else
					dr[GRID_COLUMN_INDEX_HH] = "";
				
				if (iMM > 0)
						dr[GRID_COLUMN_INDEX_MM] = iMM.ToString();
				else
					dr[GRID_COLUMN_INDEX_MM] = "";
				
				if (iSS > 0)
					dr[GRID_COLUMN_INDEX_SS] = iSS.ToString();
				else
					dr[GRID_COLUMN_INDEX_SS] = "";
					
				// Clear this value if the link is to be hidden.
				
				if (!xmlLink.HideLink)			
					dr[GRID_COLUMN_INDEX_MEDIA_ID] = xmlLink.SourceMediaID;
				else
					dr[GRID_COLUMN_INDEX_MEDIA_ID] = "";

				dr[GRID_COLUMN_INDEX_SPLIT_SCREEN] = xmlLink.SplitScreen;
				dr[GRID_COLUMN_INDEX_HIDE_VIDEO] = xmlLink.HideVideo;
				dr[GRID_COLUMN_INDEX_HIDE_TEXT] = xmlLink.HideText;
					
				// The link object itself is stored in the hidden column, the reference every
				// lookup uses.
				dr[GRID_COLUMN_INDEX_XML_LINK] = xmlLink;
					
				bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetColumnData", m_errFormatter.Message(EF_SET_COLUMN_DATA_EX), e);
			}
			
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool GetColumnData(DataRow dr, COCXmlLink xmlValues)
		{
			int iHH = 0;
			int iMM = 0;
			int iSS = 0;
			int iLine = 1;
			int iPage = 0;
			bool bResult = false;
			UltraGridRow row = null;

			try
			{
				// Without a data row, the row of the current link is used, or else that of the
				// selected grid row.
				if (dr == null)
				{
					if (m_xmlLink != null)
						dr = GetSourceRow(m_xmlLink);
					else
					if ((row = GetSelection()) != null)
						dr = GetSourceRow((COCXmlLink)row.Cells[GRID_COLUMN_KEY_XML_LINK].Value);
				}

				// With no target given, the values are written straight into the link stored in
				// the row.
				if (dr != null  &&  xmlValues == null)
					xmlValues = (COCXmlLink)dr.ItemArray[GRID_COLUMN_INDEX_XML_LINK];
				
				if (dr != null)
				{
					if (IsClip())
					{
						xmlValues.Page = 0;
						xmlValues.Line = 0;
						
						// Blank cells count as 0 and text that does not convert becomes -1.
						if (dr[GRID_COLUMN_INDEX_HH].ToString().Length > 0)
						{
							try
							{
								iHH = Convert.ToInt32(dr[GRID_COLUMN_INDEX_HH].ToString());
							}
							catch
							{
								iHH = -1;
							}
						}

						if (dr[GRID_COLUMN_INDEX_MM].ToString().Length > 0)
						{
							try
							{
								iMM = Convert.ToInt32(dr[GRID_COLUMN_INDEX_MM].ToString());
							}
							catch
							{
								iMM = -1;
							}
						}

						if (dr[GRID_COLUMN_INDEX_SS].ToString().Length > 0)
						{
							try
							{
								iSS = Convert.ToInt32(dr[GRID_COLUMN_INDEX_SS].ToString());
							}
							catch
							{
								iSS = -1;
							}
						}

						// All parts valid gives the position in seconds, e.g. 0:02:05 gives 125
						// before GetClipPosition; any -1 part sets VideoPos to -1.
						if (iHH >= 0  &&  iMM >=0  && iSS >= 0)
							xmlValues.VideoPos = GetClipPosition(iHH * 3600.0  +  iMM  * 60.0  +  iSS, dr[GRID_COLUMN_INDEX_XML_LINK] as COCXmlLink);
						else
							xmlValues.VideoPos = -1.0;
					}
					else
					{
						// A blank page stays 0 and a blank line defaults to 1.
						if (dr[GRID_COLUMN_INDEX_PG].ToString().Length > 0)
						{
							try
							{
								iPage = Convert.ToInt32(dr[GRID_COLUMN_INDEX_PG].ToString());
							}
							catch
							{
								iPage = -1;
							}
						}

						if (dr[GRID_COLUMN_INDEX_LN].ToString().Length > 0)
						{
							try
							{
								iLine = Convert.ToInt32(dr[GRID_COLUMN_INDEX_LN].ToString());
							}
							catch
							{
								iLine = -1;
							}
						}

						// Only a positive page and line give a PGLN and a position from the
						// designation; otherwise the raw numbers are kept with VideoPos -1.
						if (iPage > 0  &&  iLine > 0)
						{
							xmlValues.PGLN = COCHelper.GetPGLN(iPage, iLine);
							xmlValues.VideoPos = m_xmlDesignation.GetPosition(xmlValues.PGLN);
						}
						else
						{
							xmlValues.Page = iPage;
							xmlValues.Line = iLine;
							xmlValues.VideoPos = -1.0;
						}
					}
					
					if (dr[GRID_COLUMN_INDEX_MEDIA_ID].ToString().Length > 0)
						xmlValues.SourceMediaID = dr[GRID_COLUMN_INDEX_MEDIA_ID].ToString();
					else
						xmlValues.SourceMediaID = "";
					
					// An empty media ID is what marks the link as hidden.
					xmlValues.HideLink = (xmlValues.SourceMediaID.Length == 0);

					// The bool cells are parsed from their text; a value that does not parse
					// leaves the earlier flag unchanged.
					try { xmlValues.SplitScreen = Convert.ToBoolean(dr[GRID_COLUMN_INDEX_SPLIT_SCREEN].ToString()); }
					catch {}
				
					try { xmlValues.HideVideo = Convert.ToBoolean(dr[GRID_COLUMN_INDEX_HIDE_VIDEO].ToString()); }
					catch {}
				
					try { xmlValues.HideText = Convert.ToBoolean(dr[GRID_COLUMN_INDEX_HIDE_TEXT].ToString()); }
					catch {}
				
					bResult = true;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "GetColumnData", m_errFormatter.Message(EF_GET_COLUMN_DATA_EX), e);
			}

			return bResult;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		public UltraGridCell GetCell(UltraGridRow row, int iColumn)
		{
			UltraGridCell cell = null;

			// The column index is bounded by m_aGridColumns, then the cell is found by key.
			if (m_aGridColumns != null  &&  iColumn >= 0  &&  iColumn <= m_aGridColumns.GetUpperBound(0)  &&  row != null  &&  row.Cells != null)
				cell = row.Cells[GetColumnKey(iColumn)];

			return cell;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private UltraGridCell GetCell(int iX, int iY)
		{
			UIElement element = null;
			UltraGridCell cell = null;
			
			try
			{
				// Hit-tests a point in grid client coordinates and returns the cell owning the
				// element under it, or null.
				element = m_ctrlGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(iX, iY));

				if (element != null)
					cell = (UltraGridCell)element.GetContext(typeof(UltraGridCell));
			}
			catch
			{
			}

			return cell;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		
		private UltraGridCell GetCursorCell()
		{
			UltraGridCell cell = null;

			try
			{
				if (m_ctrlGrid != null  &&  !m_ctrlGrid.IsDisposed)
				{
					// The screen cursor position is converted to grid client coordinates before
					// hit-testing.
					Point pt = m_ctrlGrid.PointToClient(Cursor.Position);
					
					cell = GetCell(pt.X, pt.Y);
				}
			}
			catch
			{
			}

			return cell;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private UltraGridColumn GetColumn(string strKey)
		{
			UltraGridColumn column = null;

			try
			{
				if (m_ctrlGrid == null)
					return null;

				if (m_ctrlGrid.DisplayLayout == null)
					return null;

				if (m_ctrlGrid.DisplayLayout.Bands == null)
					return null;

				if (m_ctrlGrid.DisplayLayout.Bands.Count == 0)
					return null;

				if (m_ctrlGrid.DisplayLayout.Bands[0] != null)
					column = m_ctrlGrid.DisplayLayout.Bands[0].Columns[strKey];
			}
			catch
			{
			}
			
			return column;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private UltraGridColumn GetColumn(int iColumn)
		{
			UltraGridColumn column = null;
			
			if (m_aGridColumns != null  &&  iColumn >= 0  &&  iColumn <= m_aGridColumns.GetUpperBound(0))
				column = GetColumn(GetColumnKey(iColumn));
			
			return column;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private UltraGridRow GetRow(COCXmlLink xmlLink, RowsCollection rows)
		{
			UltraGridCell cell = null;
			UltraGridRow row = null;
			
			// With no rows collection given, the grid's top-level rows are searched; the match is
			// by reference on the XmlLink cell.
			if (rows == null)
				rows = m_ctrlGrid.Rows;
			
			if (rows == null)
				return null;

			try
			{
				foreach (UltraGridRow r in rows)
				{
					if ((cell = GetCell(r, GRID_COLUMN_INDEX_XML_LINK)) != null  && Object.ReferenceEquals(cell.Value, xmlLink))
					{
						row = r;
						break;
					}
				}
			}
			catch
			{
			}

			return row;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		
		private DataRow GetSourceRow(COCXmlLink xmlLink)
		{
			if (m_linksTable == null)
				return null;
			
			if (m_linksTable.Rows == null)
				return null;
			
			if (m_linksTable.Rows.Count == 0)
				return null;
				
			foreach (DataRow dr in m_linksTable.Rows)
			{
				// Same reference match as GetRow, but over the DataTable rows, which are in
				// insertion order rather than grid order.
				if (Object.ReferenceEquals(dr[GRID_COLUMN_INDEX_XML_LINK], xmlLink))
					return dr;
			}

			return null;
		}

		// ***************************************
		// ***************************************
		// ***************************************

		public int GetIndex(COCXmlLink xmlLink)
		{
			int iResult = -1;
			UltraGridCell cell = null;

			try
			{
				// The index is the row's place in the grid's current, sorted order, or -1 when the
				// link has no row.
				for (int i = 0; i < m_ctrlGrid.Rows.Count; ++i)
				{
					cell = GetCell(m_ctrlGrid.Rows[i], GRID_COLUMN_INDEX_XML_LINK);
					
					if (cell != null  &&  Object.ReferenceEquals(cell.Value, xmlLink))
					{
						iResult = i;
						break;
					}
				}
			}
			catch
			{
			}

			return iResult;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		public COCXmlLink GetLink(UltraGridRow row)
		{
			UltraGridCell cell = null;
			COCXmlLink link = null;
			
			if (row != null  &&  row.Cells != null)
			{
				if ((cell = GetCell(row, GRID_COLUMN_INDEX_XML_LINK)) != null)
				{
					try
					{
						// A cell value that is not a COCXmlLink gives null instead of an
						// exception.
						link = (COCXmlLink)cell.Value;
					}
					catch
					{
					}
				}
			}

			return link;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public COCXmlLink GetLink(UltraGridCell cell)
		{
			if (cell != null    &&  cell.Row != null)
				return GetLink(cell.Row);
				
			return null;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public COCXmlLink GetLink(int iIndex)
		{
			// Indexes outside the grid's rows give null.
			if (iIndex >= 0  &&  iIndex < m_ctrlGrid.Rows.Count)
				return GetLink(m_ctrlGrid.Rows[iIndex]);
				
			return null;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private UltraGridRow GetSelection()
		{
			UltraGridRow row = null;
			
			if (m_ctrlGrid == null)
				return null;
				
			if (m_ctrlGrid.IsDisposed)
				return null;
			
			if (m_ctrlGrid.Rows == null)
				return null;
				
			if (m_ctrlGrid.Rows.Count == 0)
				return null;
				
			try
			{
				// The active row wins; otherwise the first row marked selected, or null for an
				// empty or disposed grid.
				if (m_ctrlGrid.ActiveRow != null)
					row = m_ctrlGrid.ActiveRow;
				else
				{
					foreach (UltraGridRow r in m_ctrlGrid.Rows)
					{
						if (IsSelected(r))
						{
							row = r;

							break;
						}
					}
				}
			}
			catch
			{
			}
			
			return row;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private int GetSelections(COCXmlLinks aSelections, RowsCollection rows)
		{
			if (m_ctrlGrid == null)
				return 0;
				
			if (m_ctrlGrid.IsDisposed)
				return 0;
			
			if (m_ctrlGrid.Rows == null)
				return 0;
				
			if (m_ctrlGrid.Rows.Count == 0)
				return 0;
				
			try
			{
				// The collection is cleared before filling, so only the rows selected now are
				// listed.
				if (aSelections == null)
					aSelections = new COCXmlLinks();
				else
					aSelections.Clear();
				
				if (rows == null)
					rows = m_ctrlGrid.Rows;
					
				foreach (UltraGridRow r in rows)
				{
					if (IsSelected(r))
						aSelections.Add((COCXmlLink)r.Cells[GetColumnKey(GRID_COLUMN_INDEX_XML_LINK)].Value);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "GetSelected", m_errFormatter.Message(EF_GET_SELECTED_EX), e);
			}
			
			if (aSelections != null)
				return aSelections.Count;
			else
				return 0;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool IsSelected(UltraGridRow row)
		{
			bool bResult = false;

			if (m_ctrlGrid == null)
				return false;
				
			if (m_ctrlGrid.IsDisposed)
				return false;
			
			if (m_ctrlGrid.Rows == null)
				return false;
				
			if (m_ctrlGrid.Rows.Count == 0)
				return false;
				
			// Any empty grid or table makes every row count as unselected.
			if (m_linksTable == null)
				return false;
				
			if (m_linksTable.Rows == null)
				return false;
				
			if (m_linksTable.Rows.Count == 0)
				return false;
			
			if (row == null)
				return false;

			try
			{
				bResult = row.Selected;
			}
			catch
			{
			}
			
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool SetSelection(UltraGridRow row, bool bEdit)
		{
			bool bResult = false;
			
			try
			{
				// Re-selecting the active row changes nothing; otherwise selection and active row
				// are cleared first, so at most one row ends up selected.
				if (row == null  ||  row != m_ctrlGrid.ActiveRow)
				{
					m_ctrlGrid.Selected.Rows.Clear();
					m_ctrlGrid.ActiveRow = null;

					if (row != null)
					{
						row.Selected = true;
						m_ctrlGrid.ActiveRow = row;
						
						if (bEdit)
						{
							try
							{
								// bEdit starts editing in the page cell of the newly activated
								// row.
								m_ctrlGrid.ActiveCell = row.Cells[GRID_COLUMN_INDEX_PG];
								m_ctrlGrid.PerformAction(UltraGridAction.EnterEditMode);
							
							}
							catch
							{
							}
						}
					}
				}

				bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), e);
			}

			// Command states are refreshed even when selecting failed, so DeleteLink follows the
			// current state.
			SetCommandStates();
			
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool SetSelection(COCXmlLink xmlLink, bool bEdit)
		{
			UltraGridRow row = null;
			bool bResult = false;

			try
			{
				// The selection is cleared first, so a null link or one without a row leaves
				// nothing selected, yet true is still returned.
				m_ctrlGrid.Selected.Rows.Clear();

				if (xmlLink != null)
				{
					row = GetRow(xmlLink, null);

					if (row != null)
					{
						SetSelection(row, bEdit);
					}
				}

				bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), e);
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		public bool SetSelection(int iIndex, bool bEdit)
		{
			bool bResult = false;
			
			try
			{
				// An index outside the grid's rows does nothing and returns false.
				if (m_ctrlGrid.Rows != null  &&  iIndex >= 0  &&  iIndex < m_ctrlGrid.Rows.Count)
				{
					bResult = SetSelection(m_ctrlGrid.Rows[iIndex], bEdit);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), e);
			}
			
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private bool IsPositionModified(COCXmlLink xmlValues)
		{
			bool bResult = false;

			if (m_xmlLink == null)
				return false;

			if (xmlValues == null)
				return false;

			// Clips compare VideoPos, transcripts compare PGLN; other fields are not looked at
			// here.
			if (IsClip())
			{
				if (xmlValues.VideoPos != m_xmlLink.VideoPos)
					bResult = true;
			}
			else
			{
				if (xmlValues.PGLN != m_xmlLink.PGLN)
					bResult = true;
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private double GetClipPosition(double dblPos, COCXmlLink xmlLink)
		{
			System.TimeSpan time;

			// A link without a positive stored position takes the grid value as it is.
			if (xmlLink == null  ||  xmlLink.VideoPos <= 0.0)
				return dblPos;

			try
			{
				// The grid shows whole seconds; keep the stored position when the
				// displayed values still match it.

				time = System.TimeSpan.FromSeconds(xmlLink.VideoPos);

				// A link stored at 3725.4 shows 1:02:05, which is 3725; if the grid still gives
				// 3725, 3725.4 is kept instead of being rounded down.
				if (time.Hours * 3600.0  +  time.Minutes * 60.0  +  time.Seconds == dblPos)
					return xmlLink.VideoPos;
			}
			catch
			{
			}

			return dblPos;
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridBeforeSortChange(object sender, BeforeSortChangeEventArgs e)
		{
			// Sort clears m_bCancelSort only while it sets the sort indicator, so every other sort
			// request is cancelled here.
			if (m_bCancelSort)
				e.Cancel = true;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridBeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
		{
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridAfterExitEditMode(object sender, System.EventArgs e)
		{
			// Leaving a cell's edit mode saves the link at once and re-sorts it.
			SaveChanges(true);
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridBeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridAfterEnterEditMode(object sender, System.EventArgs e)
		{
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private void OnGridBeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
		{
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private void OnGridAfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private void OnGridBeforeRowUpdate(object sender, CancelableRowEventArgs e)
		{
			// Cancelling keeps the row in the grid's update state when the link cannot be saved,
			// e.g. while a presentation plays or validation fails.
			e.Cancel = !SaveChanges(true);
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private void OnGridAfterRowUpdate(object sender, RowEventArgs e)
		{
		}

		// ***************************************
		// ***************************************
		// ***************************************

		private void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			// Return commits the edit and moves to the next row, which triggers the row update and
			// so the save.
			if (e.KeyCode == Keys.Return)
			{
				m_ctrlGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
				m_ctrlGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.NextRow);
				
				return;
			}

			if (e.KeyCode == Keys.Delete  &&  GetCommandEnabled(EFenbeRixLinkCommands.DeleteLink))
			{
				// Delete removes the link only outside edit mode, so in an editing cell the key
				// still deletes text.
				if (m_ctrlGrid.ActiveCell == null  ||  !m_ctrlGrid.ActiveCell.IsInEditMode)
				{
					OnCmdDeleteLink();
					
					e.Handled = true;
				}
			}
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridBeforeRowActivate(object sender, RowEventArgs e)
		{
		}
		
		// ***************************************
		// ***************************************
		// ***************************************
		
		private void OnGridAfterRowActivate(object sender, System.EventArgs e)
		{
			// Every row activation, by the user or by SetSelection, passes through here to update
			// the current link.
			OnAfterLinkSelChanged();
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private string  GetDiagString(UltraGridRow row, string strPrefix)
		{
			string strResult = "null row";

			if (row != null)
				strResult = GetDiagString(GetLink(row), false, "");
			
			// strPrefix must not be null, as its Length is read.
			if (strPrefix.Length > 0)
				strResult = strPrefix + strResult;

			return strResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private bool Delete(DataRow dr)
		{
			bool bResult = false;

			try
			{
				// Marks the data row as deleted in the links table.
				dr.Delete();

				bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Delete", m_errFormatter.Message(EF_DELETE_DATA_ROW_EX), e);
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private bool Delete(UltraGridRow row)
		{
			bool bResult = false;

			try
			{
				// Deletes the grid row, which removes its bound data row.
				row.Delete(false);

				bResult = true;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "Delete", m_errFormatter.Message(EF_DELETE_GRID_ROW_EX), e);
			}

			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		public bool Sort()
		{
			CFenbeRixLinksComparer comparer = null;
			bool bResult = false;

			// Sorting needs grid rows and table rows; an empty grid returns false.
			if (m_ctrlGrid == null)
				return false;
				
			if (m_ctrlGrid.IsDisposed)
				return false;
			
			if (m_ctrlGrid.Rows == null)
				return false;
				
			if (m_ctrlGrid.Rows.Count == 0)
				return false;
				
			if (m_linksTable == null)
				return false;
				
			if (m_linksTable.Rows == null)
				return false;
				
			if (m_linksTable.Rows.Count == 0)
				return false;
			
			try
			{
				try
				{
					if (m_aGridColumns[GRID_COLUMN_INDEX_XML_LINK] != null)
					{
						// The comparer is created once and kept on the hidden XmlLink column; its
						// event trigger is attached to this control's trigger so its messages pass
						// through it.
						if (m_aGridColumns[GRID_COLUMN_INDEX_XML_LINK].SortComparer == null)
						{
							comparer = new CFenbeRixLinksComparer();
						
							m_sysEventTrigger.Attach(comparer.SysEventTrigger);

							m_aGridColumns[GRID_COLUMN_INDEX_XML_LINK].SortComparer = comparer;
						}

						// The sort guard is lifted only for setting the indicator, which is what
						// orders the rows.
						m_bCancelSort = false;
						
						m_aGridColumns[GRID_COLUMN_INDEX_XML_LINK].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;

						bResult = true;
					}
				}
				catch (Exception e)
				{
					m_sysEventTrigger.FireError(this, "Sort", m_errFormatter.Message(EF_SORT_EX), e);
				}
			}
			finally
			{
				// The finally block restores the guard even when sorting throws.
				m_bCancelSort = true;
			}
			
			return bResult;
		}
		
		// ***************************************
		// ***************************************
		// ***************************************

		private bool SaveChanges(bool bSort)
		{
			bool bResult = true;

			// Nothing changed counts as success, so callers such as OnCmdAddLink go ahead.
			if (m_xmlLink != null  &&  IsModified(m_xmlLink, null))
			{
				// While a presentation plays, changes are refused rather than saved.
				if (m_bPlayingPresentation)
					bResult = false;
				else if (!SetAttributes(m_xmlLink))
					bResult = false;
				else
				{
					// Only after SetAttributes succeeds is the host told to save, optionally
					// followed by re-sorting.
					FireSaveChanges(m_xmlDesignation, m_xmlLink);

					if (bSort)
						Sort();
				}
			}

			return bResult;
		}
	}
}
