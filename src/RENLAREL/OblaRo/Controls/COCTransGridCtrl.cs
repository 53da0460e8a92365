/*
 * Shows a deposition transcript in a read-only Infragistics grid, one row per transcript line, and
 * lets callers highlight, select, search, color, copy, print and save lines addressed by PGLN.
 * SetDeposition, or the XmlDeposition setter, must run first. It fills an array of
 * COCTransGridCtrlRow through Add, binds it with SetDataSource, and then InitializeLayout orders
 * the columns and records each row's grid index. An array index is also the grid row index, and
 * most methods map between PGLN, array index and grid row through that array. Search state
 * (results, term, highlighted line) persists across calls until ClearSearch resets it. Grid events
 * are re-raised as this control's own events, and most errors are caught and reported through
 * m_sysEventTrigger.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Base.Tables;
using RENLAREL.OblaRo.Base.Controls;

namespace RENLAREL.OblaRo.Controls {
	public class COCTransGridCtrl : COCBaseCtrl {
		// Fields
		private const string GRID_COLUMN_PAGE = "GP";
		/// <summary>
		/// Column keys are looked up by name in the bound band after binding, so they must match
		/// the columns that the COCTransGridCtrlRow data source produces.
		/// </summary>
		private const string GRID_COLUMN_ACTIVE_DESG = "GAD";
		private const string GRID_COLUMN_LINE_IMAGE = "GLI";
		private const string GRID_COLUMN_LINE = "LN";
		private const string GRID_COLUMN_QA = "QA";
		private const string GRID_COLUMN_TEXT = "TEXT";
		/// <summary>
		/// Message indexes passed to m_errFormatter.Message. FillFormatter appends one string per
		/// constant in the same order, 8 through 28, so the two lists must be kept in step.
		/// </summary>
		private const int EF_INITIALIZE_LAYOUT_EX = 8;
		private const int EF_CREATE_DATA_SOURCE_EX = 9;
		private const int EF_SET_DATA_SOURCE_EX = 10;
		private const int EF_SET_DEPOSITION_EX = 11;
		private const int EF_ACTIVATE_EX = 12;
		private const int EF_CLEAR_SELECTIONS_EX = 13;
		private const int EF_SET_SELECTION_EX = 14;
		private const int EF_SET_SELECTIONS_EX = 15;
		private const int EF_GET_SELECTIONS_EX = 16;
		private const int EF_GET_SELECTION_RANGE_EX = 17;
		private const int EF_GET_SELECTED_ROWS_EX = 18;
		private const int EF_GET_SELECTED_TEXT_EX = 19;
		private const int EF_PRINT_SELECTIONS_EX = 20;
		private const int EF_COPY_SELECTIONS_EX = 21;
		private const int EF_SAVE_SELECTIONS_EX = 22;
		private const int EF_OPEN_FILE_STREAM_EX = 23;
		private const int EF_ADD_EX = 24;
		private const int EF_GET_SOURCE_ROWS_EX = 25;
		private const int EF_SET_COLORS_EX = 26;
		private const int EF_GET_CURSOR_TRANSCRIPT_EX = 27;
		private const int EF_GET_TEXT_EX = 28;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_ctrlUltraGrid;
		/// <summary>
		/// Results of the current search in result order. ClearSearch empties the collection but
		/// never replaces it, so the SearchResults property always returns this same instance.
		/// </summary>
		private COCXmlDepoLines m_searchResults = new COCXmlDepoLines();
		private string m_strSearchFor = "";
		private bool m_bSearchCaseSenstive = true;
		/// <summary>
		/// The deposition currently shown. It is null after Clear, and SearchGrid does nothing
		/// while it is null.
		/// </summary>
		private COCXmlDeposition m_xmlDeposition;
		/// <summary>
		/// The single transcript line currently painted yellow. SetSearchHighlight restores its
		/// back color before it is replaced or cleared.
		/// </summary>
		private COCXmlDepoLine m_searchHighlight;
		/// <summary>
		/// Array bound as the grid's DataSource. Index i holds the row shown as grid row i, which
		/// is why grid row indexes are used directly as array indexes throughout.
		/// </summary>
		private Array m_aDataSource;
		/// <summary>
		/// Pause threshold in seconds. A row shows the pause image when its duration exceeds this
		/// value, and zero or less turns the image off.
		/// </summary>
		private double m_dPauseIndicatorSeconds;
		private ImageList m_ctrlUltraGridImages;
		/// <summary>
		/// True while Add is still walking lines that come before the first synchronized line.
		/// SetDeposition sets it before filling the array, and Add clears it at the first
		/// synchronized line.
		/// </summary>
		private bool m_bPrologue;
		/// <summary>
		/// Set only while ScrollToTop scrolls row by row, so OnGridAfterRowRegionScroll does not
		/// raise ScrolledRows once per step.
		/// </summary>
		private bool m_bIgnoreScrollEvents;
		private PrintDocument m_docPrinter = new PrintDocument();
		/// <summary>
		/// Created on the first print and reused afterwards. It may end up referencing this.Font,
		/// which Dispose must not dispose.
		/// </summary>
		private Font m_printerFont;
		/// <summary>
		/// Text still waiting to be printed. OnPrintPage removes what fits on each page until the
		/// string is empty.
		/// </summary>
		private string m_strPrinterText = "";
		/// <summary>
		/// Default gray applied to unsynchronized lines by InitializeLayout and by SetColors when
		/// it restores default colors.
		/// </summary>
		private Color m_noSyncForeColor = Color.DarkGray;

		// events
		public event EventHandler SelChanged;

		/// <summary>
		/// Raised from the grid's double-click unless the pause check in OnGridDblClick suppresses
		/// it.
		/// </summary>
		public event EventHandler DblClick;

		/// <summary>
		/// Having any subscriber here turns on the check in OnGridDblClick that suppresses DblClick
		/// on a pause image. This event is not raised in this class.
		/// </summary>
		public event EventHandler DblClickPause;

		/// <summary>
		/// Raised on every SetSearchHighlight call, including when the highlight is cleared.
		/// </summary>
		public event EventHandler SearchHighlightChanged;

		/// <summary>
		/// Raised for user scrolling and once at the end of each ScrollToTop, never per step inside
		/// it.
		/// </summary>
		public event EventHandler ScrolledRows;
		
		// methods
		public COCTransGridCtrl() {
			// InitializeComponent must run first because it creates m_ctrlUltraGrid, which every
			// other member dereferences.
			InitializeComponent();
			// The handler is attached once here, so each m_docPrinter.Print call pages through
			// m_strPrinterText with OnPrintPage.
			m_docPrinter.PrintPage += new PrintPageEventHandler(OnPrintPage);
			m_sysEventTrigger.Name = "Transcript Grid";
		}

		/// <summary>
		/// Rebuilds the grid from a deposition. A null deposition clears the control and returns
		/// true. An empty transcript stores the deposition and returns true without rebinding. It
		/// returns false only if the array cannot be created or an exception is reported.
		/// </summary>
		public bool SetDeposition(COCXmlDeposition xmlDeposition) {
			bool bResult = false;
			Array aDataSource = null;
			int iIndex = 0;
			if (xmlDeposition == null) {
				Clear();
				return true;
			}
			try {
				m_xmlDeposition = xmlDeposition;
				// Old search results refer to the previous deposition, so they are dropped before
				// any rows are built.
				ClearSearch();
				if (m_xmlDeposition.Transcript != null && m_xmlDeposition.Transcript.Count > 0) {
					if ((aDataSource = CreateDataSource(m_xmlDeposition.Transcript.Count)) == null) {
						return false;
					}
					// Reset before the loop so Add can treat the first synchronized line it meets
					// as a segment break.
					m_bPrologue = true;
					foreach (COCXmlDepoLine xmlDepoLine in m_xmlDeposition.Transcript) {
						// Add also reads the row at iIndex-1, so the lines must be added in order
						// from index zero.
						Add(xmlDepoLine, aDataSource, iIndex);
						iIndex++;
					}
					// Binding must precede InitializeLayout, which looks up columns and grid rows
					// that exist only after the array is bound.
					SetDataSource(aDataSource);
					InitializeLayout();
					return true;
				} else {
					bResult = true;
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_SET_DEPOSITION_EX), ex);
			}
			return bResult;
		}
        
		/// <summary>
		/// Unbinds the grid and forgets the deposition and search. The finally block resets the
		/// fields even if unbinding throws.
		/// </summary>
		public void Clear() {
			try {
				ClearSearch();
				if (m_aDataSource != null) {
					m_ctrlUltraGrid.DataSource = null;
					m_aDataSource = null;
				}
			}
			catch {
				// no exceptions
			}
			finally {
				m_xmlDeposition = null;
				m_aDataSource = null;
			}
		}

		/// <summary>
		/// Passing Color.Empty with the foreground flag restores each row's default text color
		/// (black, or NoSyncForeColor when unsynchronized). The background is reset to the layout's
		/// normal color.
		/// </summary>
		public bool Erase(long lFirstPGLN, long lLastPGLN) {
			return SetColors(lFirstPGLN, lLastPGLN, Color.Empty, true, GetNormalBackColor(), true);
		}

		public bool Erase() {
			// SetColors treats a last PGLN of zero or less as open-ended, so Erase(0, 0) resets
			// every row with a PGLN of zero or more.
			return Erase(0, 0);
		}

		/// <summary>
		/// A null designation is passed on as the range -1 to -1, which SetActive treats as "no
		/// active range" and uses to un-bold every row.
		/// </summary>
		public bool Activate(COCXmlDesignation xmlDesignation, bool bEnsureVisible) {
			long lFirst = -1;
			long lLast = -1;
			bool bResult = false;
			try {
				if (xmlDesignation != null) {
					lFirst = xmlDesignation.FirstPGLN;
					lLast = xmlDesignation.LastPGLN;
				}
				bResult = SetActive(lFirst, lLast, bEnsureVisible);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "Activate", m_errFormatter.Message(EF_ACTIVATE_EX, (xmlDesignation != null ? xmlDesignation.Name : "NULL")), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Bolds the text of rows whose PGLN lies in the range and un-bolds all others. When
		/// bEnsureVisible is set, it scrolls to the first row in range, but only if no row in the
		/// range is already at least partly on screen.
		/// </summary>
		public bool SetActive(long lFirstPGLN, long lLastPGLN, bool bEnsureVisible) {
			long lPGLN = -1;
			int iVisibleRow = -1;
			bool bResult = false;
			if (m_ctrlUltraGrid == null) {
				return false;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return false;
			}
			if (m_ctrlUltraGrid.Rows == null) {
				return false;
			}
			if (m_aDataSource == null) {
				return false;
			}
			try {
				for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
					lPGLN = ((COCTransGridCtrlRow)m_aDataSource.GetValue(i)).GetPGLN();
					// A negative first PGLN matches nothing, so every row falls into the un-bold
					// branch.
					if (lFirstPGLN >= 0 && lPGLN >= lFirstPGLN && lPGLN <= lLastPGLN) {
						// The active designation image is set to -1 in both branches, so this
						// column ends up with no image for every row.
						m_ctrlUltraGrid.Rows[i].Cells[GRID_COLUMN_ACTIVE_DESG].Appearance.Image = -1;
						m_ctrlUltraGrid.Rows[i].Cells[GRID_COLUMN_TEXT].Appearance.FontData.Bold = DefaultableBoolean.True;
						if (bEnsureVisible) {
							if (iVisibleRow < 0) {
								iVisibleRow = i;
							}
							if (IsVisible(m_ctrlUltraGrid.Rows[i])) {
								// One visible row in the range is enough to cancel the scroll,
								// because the designation can already be seen.
								bEnsureVisible = false;
							}
						}
					} else {
						m_ctrlUltraGrid.Rows[i].Cells[GRID_COLUMN_ACTIVE_DESG].Appearance.Image = -1;
						m_ctrlUltraGrid.Rows[i].Cells[GRID_COLUMN_TEXT].Appearance.FontData.Bold = DefaultableBoolean.False;
					}
				}
				if (bEnsureVisible && iVisibleRow >= 0) {
					EnsureVisible(iVisibleRow);
				}
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "SetActive", ex);
			}
			return bResult;
		}
        
		/// <summary>
		/// With bExact false, a PGLN that falls between two rows resolves to the earlier row (see
		/// GetRowIndex). It returns false when no row is found.
		/// </summary>
		public bool EnsureVisible(long lPGLN, bool bExact) {
			int iRow = -1;
			bool bResult = false;
			if ((iRow = GetRowIndex(lPGLN, bExact)) >= 0) {
				bResult = EnsureVisible(iRow);
			}
			return bResult;
		}

		/// <summary>
		/// Makes the row active and, only if it was off-screen, scrolls it to the top. Visibility
		/// is measured before Activate, so a row that was already visible is activated without
		/// repositioning the view.
		/// </summary>
		public bool EnsureVisible(int iRow) {
			bool bResult = false;
			bool bShouldScroll = false;
			if (m_ctrlUltraGrid == null) {
				return false;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return false;
			}
			if (m_ctrlUltraGrid.Rows == null) {
				return false;
			}
			if (iRow < 0) {
				return false;
			}
			if (iRow >= m_ctrlUltraGrid.Rows.Count) {
				return false;
			}
			try {
				bShouldScroll = !IsVisible(m_ctrlUltraGrid.Rows[iRow]);
				m_ctrlUltraGrid.Rows[iRow].Activate();
				if (bShouldScroll) {
					ScrollToTop(m_ctrlUltraGrid.Rows[iRow]);
				}
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "EnsureVisible", ex);
			}
			return bResult;
		}
        
		/// <summary>
		/// Returns the number of selected lines and their first and last PGLN after sorting. The
		/// ref PGLN values are left untouched when nothing is selected. The lines are taken from
		/// GetSelections, so unselected rows lying between selected ones are counted too.
		/// </summary>
		public long GetSelectionRange(ref long rFirstPGLN, ref long rLastPGLN, ref COCXmlDepoLines xmlDepoLines) {
			long lCount = 0;
			try {
				if ((xmlDepoLines = GetSelections()) != null) {
					if ((lCount = xmlDepoLines.Count) > 0) {
						xmlDepoLines.Sort(true);
						rFirstPGLN = xmlDepoLines[0].PGLN;
						rLastPGLN = xmlDepoLines[xmlDepoLines.Count-1].PGLN;
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetSelectionRange", m_errFormatter.Message(EF_GET_SELECTION_RANGE_EX), ex);
			}
			return lCount;
		}

		public long GetSelectionRange(ref long rFirstPGLN, ref long rLastPGLN) {
			COCXmlDepoLines xmlDepoLines = null;
			return GetSelectionRange(ref rFirstPGLN, ref rLastPGLN, ref xmlDepoLines);
		}

		/// <summary>
		/// Each link in the chain is checked because the grid may be disposed or have no selection
		/// collection. Any break yields zero.
		/// </summary>
		public long GetSelectedCount() {
			if (m_ctrlUltraGrid == null) {
				return 0;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return 0;
			}
			if (m_ctrlUltraGrid.Selected == null) {
				return 0;
			}
			if (m_ctrlUltraGrid.Selected.Rows == null) {
				return 0;
			}
			return m_ctrlUltraGrid.Selected.Rows.Count;
		}

		/// <summary>
		/// Returns a contiguous copy of rows from the lowest to the highest selected index,
		/// including unselected rows in between. For example, with rows 7, 3 and 5 selected, it
		/// returns the five rows 3 through 7.
		/// </summary>
		public Array GetSelectedRows() {
			int iFirstY = -1;
			int iLastY = -1;
			COCTransGridCtrlRow[] aRows;
			int y;
			if (this.GetSelectedCount() == 0) {
				return null;
			}
			try {
				iFirstY = m_ctrlUltraGrid.Selected.Rows[0].Index;
				iLastY = iFirstY;
				for (int i = 1; i < m_ctrlUltraGrid.Selected.Rows.Count; i++)				{
					y = m_ctrlUltraGrid.Selected.Rows[i].Index;
					if (y < iFirstY) {
						iFirstY = y;
					}
					if (y > iLastY) {
						iLastY = y;
					}
				}
				if (iFirstY >= 0 && iLastY >= iFirstY) {
					// Guards against grid rows beyond the bound array, for which there is no
					// COCTransGridCtrlRow to copy.
					if (iLastY > m_aDataSource.GetUpperBound(0)) {
						return null;
					}
					aRows = new COCTransGridCtrlRow[iLastY-iFirstY+1];
					y = iFirstY;
					for (int i = 0; y <= iLastY; i++, y++) {
						aRows.SetValue(m_aDataSource.GetValue(y), i);
					}
					return aRows;
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetSelectedRows", m_errFormatter.Message(EF_GET_SELECTED_ROWS_EX), ex);
			}
			return null;
		}

		/// <summary>
		/// Appends to the caller's collection every non-null line in the span from the lowest to
		/// the highest selected row, and returns how many were appended. The collection is not
		/// cleared first.
		/// </summary>
		public int GetSelections(COCXmlDepoLines xmlDepoLines) {
			COCTransGridCtrlRow transRow = null;
			int iFirstY = -1;
			int iLastY = -1;
			int i = 0;
			int y = 0;
			try {
				if (GetUltraSelectionRange(ref iFirstY, ref iLastY)) {
					if (iLastY > m_aDataSource.GetUpperBound(0)) {
						return 0;
					}
					for (y = iFirstY; y <= iLastY; y++) {
						COCTransGridCtrlRow transGridCtrlRow = ((COCTransGridCtrlRow)m_aDataSource.GetValue(y));
						transRow = transGridCtrlRow;
						if (transGridCtrlRow != null) {
							if (transRow.GetXmlDepoLine() != null) {
								xmlDepoLines.Add(transRow.GetXmlDepoLine());
								i++;
							}
						}
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetSelections", m_errFormatter.Message(EF_GET_SELECTIONS_EX), ex);
			}
			return i;
		}

		/// <summary>
		/// Wraps the overload with a fresh collection and turns an empty result into null, so
		/// callers test for null rather than for Count zero.
		/// </summary>
		public COCXmlDepoLines GetSelections() {
			COCXmlDepoLines xmlDepoLines = null;
			try {
				xmlDepoLines = new COCXmlDepoLines();
				GetSelections(xmlDepoLines);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "GetSelections", ex);
			}
			if (xmlDepoLines != null && xmlDepoLines.Count > 0) {
				return xmlDepoLines;
			}
			return null;
		}

		/// <summary>
		/// Resolves the PGLN to a row (with bExact false, the preceding row), selects it,
		/// optionally clearing other selections first, and scrolls it into view only when selecting
		/// succeeded.
		/// </summary>
		public bool SetSelection(long lPGLN, bool bClear, bool bExact) {
			int iRow = GetRowIndex(lPGLN, bExact);
			bool bResult = false;
			try {
				if ((iRow = GetRowIndex(lPGLN, bExact)) >= 0) {
					if ((bResult = SetSelection(((COCTransGridCtrlRow)m_aDataSource.GetValue(iRow)), bClear))) {
						EnsureVisible(iRow);
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), ex);
			}
			return bResult;
		}
        
		/// <summary>
		/// Uses an exact PGLN match, so a PGLN with no row of its own reports false.
		/// </summary>
		public bool IsSelected(long lPGLN) {
			UltraGridRow row = null;
			bool bIsSelected = false;
			if ((row = GetUltraRow(lPGLN)) != null) {
				bIsSelected = row.Selected;
			}
			return bIsSelected;
		}

		/// <summary>
		/// Also clears ActiveRow, so no row remains active after the selection is removed.
		/// </summary>
		public void ClearSelections() {
			try {
				if (m_ctrlUltraGrid.Selected != null && m_ctrlUltraGrid.Selected.Rows != null && m_ctrlUltraGrid.Selected.Rows.Count > 0) {
					m_ctrlUltraGrid.Selected.Rows.Clear();
				}
				if (m_ctrlUltraGrid.ActiveRow != null) {
					m_ctrlUltraGrid.ActiveRow = null;
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "ClearSelections", m_errFormatter.Message(EF_CLEAR_SELECTIONS_EX), ex);
			}
		}
        
		/// <summary>
		/// Relies on the grid index stored by InitializeLayout. A null row or a negative index
		/// leaves the selection as it is but still returns true.
		/// </summary>
		public bool SetSelection(COCTransGridCtrlRow transRow, bool bClear) {
			bool bResult = false;
			try {
				if (bClear) {
					ClearSelections();
				}
				if (transRow != null && transRow.GetGridIndex() >= 0) {
					m_ctrlUltraGrid.Rows[transRow.GetGridIndex()].Selected = true;
				}
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Replaces the whole selection with the given rows, skipping nulls and rows without a grid
		/// index. A null or empty array just clears the selection.
		/// </summary>
		public bool SetSelections(Array aSelections) {
			COCTransGridCtrlRow transRow = null;
			bool bResult = false;
			try {
				ClearSelections();
				if (aSelections != null && aSelections.GetUpperBound(0) >= 0) {
					for (int i = 0; i <= aSelections.GetUpperBound(0); i++) {
						COCTransGridCtrlRow transGridCtrlRow = ((COCTransGridCtrlRow)aSelections.GetValue(i));
						transRow = transGridCtrlRow;
						if (transGridCtrlRow != null && transRow.GetGridIndex() >= 0) {
							m_ctrlUltraGrid.Rows[transRow.GetGridIndex()].Selected = true;
						}
					}
				}
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetSelections", m_errFormatter.Message(EF_SET_SELECTIONS_EX), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Returns the line of the top row in the view, or null when nothing is shown. Exceptions
		/// are swallowed.
		/// </summary>
		public COCXmlDepoLine GetFirstVisibleLine() {
			UltraGridRow row = null;
			COCTransGridCtrlRow transRow = null;
			COCXmlDepoLine xmlDepoLine = null;
			try {
				if ((row = GetFirstVisibleUltraRow()) != null) {
					if ((transRow = GetTransGridRow(row)) != null) {
						xmlDepoLine = transRow.GetXmlDepoLine();
					}
				}
			}
			catch {
				// no exceptions
			}
			return xmlDepoLine;
		}

		/// <summary>
		/// Returns the line of the last row that GetLastVisibleUltraRow treats as on screen, or
		/// null.
		/// </summary>
		public COCXmlDepoLine GetLastVisibleLine() {
			UltraGridRow row = null;
			COCTransGridCtrlRow transRow = null;
			COCXmlDepoLine xmlDepoLine = null;
			try {
				if ((row = GetLastVisibleUltraRow()) != null) {
					if ((transRow = GetTransGridRow(row)) != null) {
						xmlDepoLine = transRow.GetXmlDepoLine();
					}
				}
			}
			catch {
				// no exceptions
			}
			return xmlDepoLine;
		}

		/// <summary>
		/// Exact PGLN lookup. A partly visible row counts as visible (see IsVisible(UltraGridRow)).
		/// </summary>
		public bool IsVisible(long lPGLN) {
			UltraGridRow row = null;
			bool bVisible = false;
			if ((row = GetUltraRow(lPGLN)) != null) {
				bVisible = IsVisible(row);
			}
			return bVisible;
		}

		/// <summary>
		/// Returns the line under the mouse pointer, not the active or selected row. Null means the
		/// pointer is not over a cell or the grid has no rows.
		/// </summary>
		public COCXmlDepoLine GetCursorDepoLine() {
			COCXmlDepoLine xmlDepoLine = null;
			UltraGridRow row;
			COCTransGridCtrlRow transRow;
			int iIndex = 0;
			try {
				if(m_aDataSource == null){
					return null;
				}
				if (m_aDataSource.GetUpperBound(0) < 0) {
					return null;
				}
				if ((row = GetUltraRow()) != null) {
					iIndex = row.Index;
					if (iIndex > m_aDataSource.GetUpperBound(0)) {
						return null;
					}
					if ((transRow = ((COCTransGridCtrlRow)m_aDataSource.GetValue(iIndex))) != null) {
						xmlDepoLine = transRow.GetXmlDepoLine();
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetCursorDepoLine", m_errFormatter.Message(EF_GET_CURSOR_TRANSCRIPT_EX), ex);
			}
			return xmlDepoLine;
		}

		/// <summary>
		/// Text of the whole span from the lowest to the highest selected row, built by GetText. It
		/// returns an empty string when nothing is selected.
		/// </summary>
		public string GetSelectedText() {
			int iFirst = -1;
			int iLast = -1;
			string strText = "";
			try {
				if (GetUltraSelectionRange(ref iFirst, ref iLast)) {
					strText = GetText(iFirst, iLast);
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetSelectedText", m_errFormatter.Message(EF_GET_SELECTED_TEXT_EX), ex);
			}
			return strText;
		}

		public void SearchGrid(string strSearchFor) {
			COCXmlDepoLine curLine = null;
			COCXmlDepoLine foundLine = null;
			ClearSearch();
			// The term is stored even when no search runs, so SetSearchCaseSensitive can rerun it
			// later.
			m_strSearchFor = strSearchFor;
			// The search runs only when there is a loaded transcript, a non-empty term and bound
			// grid rows. Otherwise m_searchResults stays empty after ClearSearch.
			if (m_xmlDeposition != null && m_xmlDeposition.Transcript != null && m_xmlDeposition.Transcript.Count > 0 && strSearchFor.Length > 0 && m_ctrlUltraGrid.Rows != null && m_ctrlUltraGrid.Rows.Count > 0) {
				m_xmlDeposition.Search(m_searchResults, m_strSearchFor, m_bSearchCaseSenstive, true);
			}
			if (m_searchResults.Count > 0) {
				curLine = GetFirstVisibleLine();
				// go to the first occurance of the search equal to
				// or after the current line
				foreach (COCXmlDepoLine xmlDepoLine in m_searchResults) {
					if (curLine == null || xmlDepoLine.PGLN >= curLine.PGLN) {
						foundLine = xmlDepoLine;
						break;
					}
				}
				// if an occurance wasn't found after the current line,
				// then start from the beginning
				if (foundLine == null) {
					foundLine = m_searchResults[0];
				}
			}
			SetSearchHighlight(foundLine);
		}

		/// <summary>
		/// A changed setting immediately reruns the stored term, so the results and highlight
		/// always match the current case mode.
		/// </summary>
		public void SetSearchCaseSensitive(bool bCaseSensitive) {
			if (m_bSearchCaseSenstive != bCaseSensitive) {
				m_bSearchCaseSenstive = bCaseSensitive;
				if (m_xmlDeposition != null && m_strSearchFor.Length > 0 ) {
					SearchGrid(m_strSearchFor);
				}
			}
		}

		/// <summary>
		/// Moves the highlight to the next or previous result. If the current highlight is on
		/// screen, it steps strictly past it. Otherwise it starts inclusively from the bottom
		/// (previous) or top (next) visible line. Example: with hits 10, 20 and 30 and a visible
		/// highlight on 20, next gives 30 and previous gives 10. It returns false when nothing lies
		/// in that direction and bWrap is off.
		/// </summary>
		public bool HighlightSearchResult(bool bPrevious, bool bWrap) {
			int i = -1;
			COCXmlDepoLine firstLine = null;
			COCXmlDepoLine lastLine = null;
			COCXmlDepoLine curLine = null;
			COCXmlDepoLine foundLine = null;
			bool bStartOnCurLine = false;
			bool bFound = false;
			bool bResult = false;
			if (m_searchResults.Count > 0) {
				firstLine = GetFirstVisibleLine();
				lastLine = GetLastVisibleLine();
				if (m_searchHighlight != null && IsVisible(m_searchHighlight.PGLN)) {
					curLine = m_searchHighlight;
					bStartOnCurLine = false;
				} else {
					if (bPrevious) {
						curLine = lastLine;
					} else {
						curLine = firstLine;
					}
					bStartOnCurLine = true;
				}
				// A null line here means no rows are visible, and then the first result is taken
				// whatever the direction.
				if (curLine != null) {
					if (bPrevious) {
						i = m_searchResults.Count - 1;
						while (i >= 0) {
							if (bStartOnCurLine) {
								bFound = (m_searchResults[i].PGLN <= curLine.PGLN);
							} else {
								bFound = (m_searchResults[i].PGLN < curLine.PGLN);
							}
							if (bFound) {
								foundLine = m_searchResults[i];
								break;
							}
							i--;
						}
						if (foundLine == null) {
							if (bWrap) {
								foundLine = m_searchResults[m_searchResults.Count-1];
							}
						}
					} else {
						i = 0;
						while (i < m_searchResults.Count) {
							if (bStartOnCurLine) {
								bFound = (m_searchResults[i].PGLN >= curLine.PGLN);
							} else {
								bFound = (m_searchResults[i].PGLN > curLine.PGLN);
							}
							if (bFound) {
								foundLine = m_searchResults[i];
								break;
							}
							i++;
						}
						if (foundLine == null) {
							if (bWrap) {
								foundLine = m_searchResults[0];
							}
						}
					}
				} else {
					foundLine = m_searchResults[0];
				}
				if (foundLine != null) {
					SetSearchHighlight(foundLine);
					bResult = true;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Copies the selected span to the clipboard under a "(Page p:l to p:l)" header. With
		/// excludePgLnAndSoftWrap set, lines are joined into paragraphs that start where the
		/// speaker prefix changes. Otherwise each page number gets its own line, followed by one
		/// "line&lt;TAB&gt;text" line per transcript line.
		/// </summary>
		public bool CopySelections(bool excludePgLnAndSoftWrap) {
			try {
				//
				// get the currently selected transcript data
				//
				COCXmlDepoLines lines = GetSelections();
				if (lines == null || lines.Count == 0)
					return false;


				//
				// create the clipboard text
				//
				StringBuilder cbText = new StringBuilder();

				COCXmlDepoLine first = (COCXmlDepoLine)lines.GetFirst();
				COCXmlDepoLine last = (COCXmlDepoLine)lines.GetLast();
				cbText.Append(string.Format("(Page {0}:{1} to {2}:{3})", first.Page, first.Line, last.Page, last.Line));

				if (excludePgLnAndSoftWrap) {
					var lastPrefix = string.Empty;
					foreach (COCXmlDepoLine line in lines) {
						// The prefix is trimmed of spaces and dots, so "Q." and "Q" compare equal.
						// A new "Q. " paragraph starts only when the prefix differs, ignoring
						// case, from the previous non-blank one.
						var prefix = line.Prefix == null ? "" : line.Prefix.Trim(' ', '.');
						if (!string.IsNullOrWhiteSpace(prefix) && string.Compare(prefix, lastPrefix, StringComparison.OrdinalIgnoreCase) != 0) {
							lastPrefix = prefix;
							cbText.AppendLine();
							cbText.Append(string.Format("{0}. ", prefix));
						}
						// Lines are joined with exactly one added space unless the text already
						// ends with one, which turns soft-wrapped lines back into running text.
						var text = line.Text.EndsWith(" ") ? line.Text : line.Text + " ";
						cbText.Append(text);
					}

					cbText.AppendLine();

				} else {
					cbText.AppendLine();
					long lastPage = -1;
					foreach (COCXmlDepoLine line in lines) {
						// lastPage starts at -1, so the first line always writes its page number
						// and later pages write theirs once, at their first line.
						if (line.Page != lastPage) {
							lastPage = line.Page;
							cbText.AppendLine(lastPage.ToString());
						}
						cbText.AppendLine(string.Format("{0}\t{1}", line.Line, line.GetFullText()));
					}
				}


				Clipboard.SetDataObject(cbText.ToString());
				return true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "CopySelections", m_errFormatter.Message(EF_COPY_SELECTIONS_EX), ex);
			}
			return false;
		}

		/// <summary>
		/// Returns true once the print dialog has been shown, even if the user cancels it. It
		/// returns false when nothing is selected or the selected text is empty.
		/// </summary>
		public bool PrintSelections() {
			bool bResult = false;
			PrintDialog ctrlPrintDialog = null;
			
			try {
				if (this.GetSelectedCount() > 0) {
					//
					// use Courier New 12pt for the font (if unable to use it, the
					// fall back is the form's font)
					//
					if ( m_printerFont == null ) {
						try {
							m_printerFont = new Font( "Courier New", 12 );
						} catch ( Exception ex ) {
							m_sysEventTrigger.FireDiagnostic( this, "PrintSelections", ex );
						}
						if ( m_printerFont == null ) {
							// Falling back to the control's own font is why Dispose compares
							// m_printerFont with this.Font before disposing it.
							m_printerFont = this.Font;
						}
					}

					//
					// gather our selected items from the grid
					//
					m_strPrinterText = GetSelectedText();
					if (m_strPrinterText.Length > 0) {
						try {
							ctrlPrintDialog = new PrintDialog();
							ctrlPrintDialog.Document = this.m_docPrinter;
							if (ctrlPrintDialog.ShowDialog() == DialogResult.OK) {
								m_docPrinter.Print();
							}
							bResult = true;
						}
						catch{
							Warn("Unable to start the print job. Verify that the printer is attached and operational");
						}
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "PrintSelections", m_errFormatter.Message(EF_PRINT_SELECTIONS_EX), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Writes each non-null row's ToString for the selected span, one line per row. With a null
		/// or empty path, OpenFileStream asks for a file. It returns false if nothing is selected
		/// or the file could not be opened.
		/// </summary>
		public bool SaveSelections(string strFileSpec) {
			COCTransGridCtrlRow transRow = null;
			StreamWriter fileWriter = null;
			int iFirst = -1;
			int iLast = -1;
			bool bResult = false;
			try {
				if (GetUltraSelectionRange(ref iFirst, ref iLast)) {
					if ((fileWriter = OpenFileStream(strFileSpec)) != null) {
						for (int i = iFirst; i <= iLast; i++) {
							if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(i)) != null) {
								fileWriter.WriteLine(transRow.ToString());
							}
						}
						bResult = true;
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SaveSelections", m_errFormatter.Message(EF_SAVE_SELECTIONS_EX), ex);
			}
			finally {
				if (fileWriter != null) {
					try {
						// The writer is closed in finally, so the file handle is released even
						// when writing throws.
						fileWriter.Close();
					}
					catch {
						// no-op
					}
					fileWriter = null;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Returns a writer on the file, or null if the user cancels the save dialog or the file
		/// cannot be created. FileMode.Create truncates an existing file, and the dialog's
		/// overwrite prompt is the only confirmation.
		/// </summary>
		public StreamWriter OpenFileStream(string strFileSpec) {
			FileStream fileStream = null;
			StreamWriter sw = null;
			SaveFileDialog ctrlSaveFileDialog = null;
			string strMessage = "";
			try {
				if (strFileSpec == null || strFileSpec.Length == 0) {
					ctrlSaveFileDialog = new SaveFileDialog();
					ctrlSaveFileDialog.AddExtension = true;
					ctrlSaveFileDialog.CheckPathExists = true;
					ctrlSaveFileDialog.OverwritePrompt = true;
					ctrlSaveFileDialog.FileName = "";
					ctrlSaveFileDialog.DefaultExt = "txt";
					ctrlSaveFileDialog.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
					if (ctrlSaveFileDialog.ShowDialog() == DialogResult.OK) {
						strFileSpec = ctrlSaveFileDialog.FileName;
					} else {
						return null;
					}
				}
				try {
					// An open failure is shown to the user in a message box and leaves sw null,
					// instead of reaching the outer error report.
					if ((fileStream = new FileStream(strFileSpec, FileMode.Create)) != null) {
						sw = new StreamWriter(fileStream, System.Text.Encoding.Default);
					}
				}
				catch {
					strMessage = String.Format("Unable to open {0} to save the selections", strFileSpec);
					MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "OpenFileStream", m_errFormatter.Message(EF_OPEN_FILE_STREAM_EX, strFileSpec), ex);
				sw = null;
			}
			return sw;
		}

		//
		// event handlers
		//
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
		}

		// utility methods

		//
		// form initialization/decomissioning methods
		//
		protected override void FillFormatter() {
			// The base strings are added first, and this class's strings follow at the indexes
			// named by the EF_ constants.
			base.FillFormatter();
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to initialize the transcript grid layout.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to create a new data source.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the transcript grid's data source.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the active deposition.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to activate the designation: Name = %1");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to clear the selections.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to select the specified row.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to select the specified rows.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the selected transcript lines.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the selected transcript range.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the selected rows from the grid.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the selected text.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to print the selected rows.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to copy the selected rows to the clipboard.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to save the selected rows.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to open the file: filename = %1");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to add a new row to the transcript grid.");
			m_errFormatter.FormatStrings.Add("Exception raised while retrieving the rows in the range: FirstPGLN=%1 LastPGLN=%2");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting set the colors for lines %1 to %2");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to get the transcript at the cursor position.");
			m_errFormatter.FormatStrings.Add("Exception raised while attempting to retrieve the text in the range: %1 to %2");
		}

		/// <summary>
		/// Builds a borderless, headerless, single-band grid with row selection, no editing,
		/// adding, deleting, filtering or grouping, and a five-image list for the line-image
		/// column. The grid starts hidden until SetDataSource binds data, and all grid events are
		/// wired to the handlers below.
		/// </summary>
		protected override void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(COCTransGridCtrl));
			this.m_ctrlUltraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.m_ctrlUltraGridImages = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlUltraGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ctrlUltraGrid
			// 
			this.m_ctrlUltraGrid.AllowDrop = true;
			appearance8.BackColor = System.Drawing.Color.White;
			this.m_ctrlUltraGrid.DisplayLayout.Appearance = appearance8;
			ultraGridBand1.ColHeadersVisible = false;
			ultraGridBand1.GroupHeadersVisible = false;
			ultraGridBand1.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleSummaryFooter = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleSummaryFooterCaption = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleSummaryValue = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			appearance1.BackColor = System.Drawing.Color.White;
			ultraGridBand1.Override.RowAppearance = appearance1;
			this.m_ctrlUltraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.m_ctrlUltraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.m_ctrlUltraGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.m_ctrlUltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.m_ctrlUltraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.m_ctrlUltraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			this.m_ctrlUltraGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			this.m_ctrlUltraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlUltraGrid.DisplayLayout.Override.TipStyleRowConnector = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
			this.m_ctrlUltraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_ctrlUltraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.m_ctrlUltraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlUltraGrid.ImageList = this.m_ctrlUltraGridImages;
			this.m_ctrlUltraGrid.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlUltraGrid.Name = "m_ctrlUltraGrid";
			this.m_ctrlUltraGrid.Size = new System.Drawing.Size(200, 168);
			this.m_ctrlUltraGrid.TabIndex = 2;
			this.m_ctrlUltraGrid.UseAppStyling = false;
			this.m_ctrlUltraGrid.Visible = false;
			this.m_ctrlUltraGrid.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.OnGridAfterRowRegionScroll);
			this.m_ctrlUltraGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.OnGridAfterSelChanged);
			this.m_ctrlUltraGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnGridDragDrop);
			this.m_ctrlUltraGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnGridDragEnter);
			this.m_ctrlUltraGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.OnGridDragOver);
			this.m_ctrlUltraGrid.DragLeave += new EventHandler(this.OnGridDragLeave);
			this.m_ctrlUltraGrid.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.OnGridQueryContinueDrag);
			this.m_ctrlUltraGrid.DoubleClick += new EventHandler(this.OnGridDblClick);
			this.m_ctrlUltraGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
			// 
			// m_ctrlUltraGridImages
			// 
			this.m_ctrlUltraGridImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlUltraGridImages.ImageStream")));
			this.m_ctrlUltraGridImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlUltraGridImages.Images.SetKeyName(0, "video_break.png");
			this.m_ctrlUltraGridImages.Images.SetKeyName(1, "selected_designation.png");
			this.m_ctrlUltraGridImages.Images.SetKeyName(2, "no_sync.png");
			this.m_ctrlUltraGridImages.Images.SetKeyName(3, "extended-pause.png");
			this.m_ctrlUltraGridImages.Images.SetKeyName(4, "video_break_and_pause.png");
			// 
			// COCTransGridCtrl
			// 
			this.Controls.Add(this.m_ctrlUltraGrid);
			this.Name = "COCTransGridCtrl";
			this.Size = new System.Drawing.Size(200, 168);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlUltraGrid)).EndInit();
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The grid and image list are in components, so disposing it releases both.
				if (components != null) {
					components.Dispose();
				}
				if (m_docPrinter != null) {
					m_docPrinter.Dispose();
				}
				// m_printerFont may be the control's own font from the PrintSelections fallback,
				// and disposing that would break the control's rendering.
				if (m_printerFont != null && !object.ReferenceEquals(m_printerFont, this.Font)) {
					m_printerFont.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		// private methods


		//
		// methods to retrieve transcript rows and grid rows from the current
		// cursor
		//
		private COCTransGridCtrlRow GetTransGridRow(UltraGridRow row){
			COCTransGridCtrlRow transRow = null;
			try {
				if (m_aDataSource != null && row != null) {
					if (row.Index >= 0 && row.Index <= m_aDataSource.GetUpperBound(0)) {
						transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(row.Index);
					}
				}
			}
			catch {
				// no exceptions
			}
			return transRow;
		}
        
		/// <summary>
		/// Resolves a PGLN to its array entry through GetRowIndex, so bExact false returns the
		/// preceding row for a missing PGLN.
		/// </summary>
		private COCTransGridCtrlRow GetTransGridRow(long lPGLN, bool bExact) {
			COCTransGridCtrlRow transRow = null;
			int iRow = GetRowIndex(lPGLN, bExact);
			try {
				if ((iRow = GetRowIndex(lPGLN, bExact)) >= 0) {
					transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(iRow);
				}
			}
			catch {
				// no exceptions
			}
			return transRow;
		}

		private COCTransGridCtrlRow GetTransGridRow(long lPGLN) {
			return GetTransGridRow(lPGLN, false);
		}
        
		/// <summary>
		/// Hit-tests the current mouse pointer position after converting it to grid client
		/// coordinates.
		/// </summary>
		private UltraGridCell GetUltraCell(){
			UltraGridCell cell = null;
			if (m_ctrlUltraGrid != null) {
				if (!m_ctrlUltraGrid.IsDisposed) {
					Point ptScreen = Cursor.Position;
					Point ptClient = new Point(ptScreen.X, Cursor.Position.Y);
					ptClient = m_ctrlUltraGrid.PointToClient(ptClient);
					return GetUltraCell(ptClient.X, ptClient.Y);
				}
			}
			return cell;
		}

		/// <summary>
		/// Finds the UI element under the point and asks it for its cell context. Points over empty
		/// space or non-cell parts of the grid yield null.
		/// </summary>
		private UltraGridCell GetUltraCell(int iX, int iY){
			UIElement hitTest;
			UltraGridCell cell = null;
			try {
				hitTest = m_ctrlUltraGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(iX, iY));
				if (hitTest != null) {
                	cell = (UltraGridCell) hitTest.GetContext(typeof(UltraGridCell));
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "GetUltraCell", ex);
			}
			return cell;
		}

		private UltraGridRow GetUltraRow(int iX, int iY) {
			UltraGridCell cell = null;
			cell = GetUltraCell(iX,iY);
			if (cell == null) {
				return null;
			}
			return cell.Row;
		}

		/// <summary>
		/// Row under the mouse pointer, or null when the pointer is not over a cell.
		/// </summary>
		private UltraGridRow GetUltraRow() {
			if (m_ctrlUltraGrid != null) {
				if (!m_ctrlUltraGrid.IsDisposed) {
					Point ptScreen = Cursor.Position;
					Point ptClient = new Point(ptScreen.X, Cursor.Position.Y);
					ptClient = m_ctrlUltraGrid.PointToClient(ptClient);
					return GetUltraRow(ptClient.X, ptClient.Y);
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the grid index stored by InitializeLayout and range-checks it against the grid's
		/// current rows.
		/// </summary>
		private UltraGridRow GetUltraRow(COCTransGridCtrlRow tgRow) {
			UltraGridRow gridRow = null;
			if (m_ctrlUltraGrid != null && m_ctrlUltraGrid.Rows != null) {
				if (tgRow.GetGridIndex() >= 0 && tgRow.GetGridIndex() < m_ctrlUltraGrid.Rows.Count) {
					gridRow = m_ctrlUltraGrid.Rows[tgRow.GetGridIndex()];
				}
			}
			return gridRow;
		}

		/// <summary>
		/// Exact PGLN lookup, so lines without their own row map to null.
		/// </summary>
		private UltraGridRow GetUltraRow(long lPGLN) {
			COCTransGridCtrlRow tgRow = null;
			UltraGridRow gridRow = null;
			if (m_ctrlUltraGrid != null && m_ctrlUltraGrid.Rows != null) {
				if ((tgRow = GetTransGridRow(lPGLN, true)) != null) {
					gridRow = GetUltraRow(tgRow);
				}
			}
			return gridRow;
		}

		/// <summary>
		/// Cell of the given column in the row's grid row, or null if the row has no grid row.
		/// </summary>
		private UltraGridCell GetUltraCell(COCTransGridCtrlRow tgRow, string strColumn) {
			UltraGridRow ugRow = null;
			UltraGridCell ugCell = null;
			UltraGridRow gridRow = null;
			gridRow = GetUltraRow(tgRow);
			ugRow = gridRow;
			if(gridRow != null){
				if (ugRow.Cells != null) {
					ugCell = ugRow.Cells[strColumn];
				}
			}
			return ugCell;
		}
        
		/// <summary>
		/// Reports the lowest and highest selected row indexes. Both are -1, and the result is
		/// false, when nothing is selected or the read throws. The rows need not be contiguous.
		/// </summary>
		public bool GetUltraSelectionRange(ref int rFirstIndex, ref int rLastIndex) {
			int iPos = 0;
			int i = 0;
			try {
				rFirstIndex = -1;
				rLastIndex = -1;
				if (m_ctrlUltraGrid.Selected != null && m_ctrlUltraGrid.Selected.Rows != null && m_ctrlUltraGrid.Selected.Rows.Count > 0) {
					rFirstIndex = m_ctrlUltraGrid.Selected.Rows[0].Index;
					rLastIndex = rFirstIndex;
					i = 1;
					while (i < m_ctrlUltraGrid.Selected.Rows.Count) {
						iPos = m_ctrlUltraGrid.Selected.Rows[i].Index;
						if (iPos < rFirstIndex) {
							rFirstIndex = iPos;
						}
						if (iPos > rLastIndex) {
							rLastIndex = iPos;
						}
						i++;
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "GetUltraSelectionRange", ex);
				rFirstIndex = -1;
				rLastIndex = -1;
			}
			return (rFirstIndex >= 0 && rLastIndex >= 0);
		}
        
		/// <summary>
		/// Repaints just the named cell when a column is given and found, and otherwise the whole
		/// row.
		/// </summary>
		private void Invalidate(COCTransGridCtrlRow tgRow, string strColumn) {
			UltraGridRow ugRow = null;
			UltraGridCell ugCell = null;
			try {
				if (strColumn != null && strColumn.Length > 0) {
					ugCell = GetUltraCell(tgRow, strColumn);
				}
				if (ugCell != null) {
					ugCell.Refresh();
				}
				else if ((ugRow = GetUltraRow(tgRow)) != null) {
					ugRow.Refresh();
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "Invalidate", ex);
			}
		}

		private void Invalidate(COCTransGridCtrlRow tgRow) {
			Invalidate(tgRow, "");
		}
        
		/// <summary>
		/// Scans rows in array order and stops at the first PGLN above the target, so it relies on
		/// ascending PGLN order. For rows 100, 101 and 105 and target 103: exact returns -1 and
		/// inexact returns 1 (row 101). A target below the first row gives 0 inexact, and one above
		/// the last row gives -1 in both modes.
		/// </summary>
		private int GetRowIndex(long lPGLN, bool bExact) {
			COCTransGridCtrlRow transRow = null;
			if (m_aDataSource == null) {
				return -1;
			}
			for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
				if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(i)) != null) {
					if (transRow.GetPGLN() == lPGLN) {
						return i;
					}
					if (transRow.GetPGLN() > lPGLN) {
						if (bExact) {
							return -1;
						}
						if (i > 0) {
							return (i-1);
						}
						return i;
					}
				}
			}
			return -1;
		}
        
		/// <summary>
		/// Collects the rows with PGLN in the inclusive range and stops at the first row past the
		/// end. It returns null rather than an empty list when nothing matches.
		/// </summary>
		private ArrayList GetSourceRows(long lFirstPGLN, long lLastPGLN) {
			ArrayList alRows = new ArrayList();
			COCTransGridCtrlRow transRow = null;
			if (m_aDataSource == null) {
				return null;
			}
			try {
				for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
					COCTransGridCtrlRow transGridCtrlRow = ((COCTransGridCtrlRow)m_aDataSource.GetValue(i));
					transRow = transGridCtrlRow;
					if (transGridCtrlRow != null) {
						if (transRow.GetPGLN() >= lFirstPGLN) {
							if (transRow.GetPGLN() > lLastPGLN) {
								break;
							}
							alRows.Add(transRow);
						}
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetSourceRows", m_errFormatter.Message(EF_GET_SOURCE_ROWS_EX, lFirstPGLN, lLastPGLN), ex);
			}
			if (alRows != null && alRows.Count > 0) {
				return alRows;
			}
			return null;
		}

		/// <summary>
		/// Clamps the range to the array and joins each row's ToString with CRLF. For example, with
		/// upper bound 9, the range -2 to 99 becomes 0 to 9. If the first index is still past the
		/// last after clamping, only the last row is returned. A null row contributes an empty
		/// line.
		/// </summary>
		public string GetText(int iFirst, int iLast) {
			COCTransGridCtrlRow transRow;
			string strText = "";
			try {
				if (m_aDataSource != null && m_aDataSource.GetUpperBound(0) >= 0) {
					if (iFirst < 0) {
						iFirst = 0;
					}
					if (iLast > m_aDataSource.GetUpperBound(0)) {
						iLast = m_aDataSource.GetUpperBound(0);
					}
					if (iFirst > iLast) {
						iFirst = iLast;
					}
					if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(iFirst)) != null) {
						strText = transRow.ToString();
					}
					for (int i = iFirst+1; i <= iLast; i++) {
						strText += "\r\n";
						if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(i)) != null) {
							strText += transRow.ToString();
						}
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "GetText", m_errFormatter.Message(EF_GET_TEXT_EX, iFirst, iLast), ex);
			}
			return strText;
		}

		/// <summary>
		/// Foreground only; the background is left as it is.
		/// </summary>
		public bool SetTextForeColor(long lFirstPGLN, long lLastPGLN, Color sysColor) {
			return SetRowColor(lFirstPGLN, lLastPGLN, sysColor, true);
		}

		public bool SetTextBackColor(long lFirstPGLN, long lLastPGLN, Color sysColor) {
			return SetRowColor(lFirstPGLN, lLastPGLN, sysColor, false);
		}

		/// <summary>
		/// Finds the row's on-screen element and treats any overlap with the client area as
		/// visible, so a partly shown row counts. Rows scrolled out of view have no element and
		/// report false.
		/// </summary>
		private bool IsVisible(UltraGridRow row) {
			UIElement uie = null;
			bool bIsVisible = false;
			try {
				uie = m_ctrlUltraGrid.DisplayLayout.UIElement.GetDescendant(typeof(RowUIElement), row);
				if (uie != null) {
					if (!Rectangle.Intersect(m_ctrlUltraGrid.ClientRectangle, uie.Rect).IsEmpty) {
						bIsVisible = true;
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "IsVisible", ex);
			}
			return bIsVisible;
		}

		/// <summary>
		/// Top entry of the first scroll region's visible rows. InitializeComponent limits the grid
		/// to one row scroll region.
		/// </summary>
		private UltraGridRow GetFirstVisibleUltraRow(){
			UltraGridRow ugRow = null;
			try {
				if (m_ctrlUltraGrid != null && !m_ctrlUltraGrid.IsDisposed) {
					if (m_ctrlUltraGrid.DisplayLayout != null) {
						if (m_ctrlUltraGrid.DisplayLayout.RowScrollRegions != null && m_ctrlUltraGrid.DisplayLayout.RowScrollRegions.Count >= 0) {
							if (m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows != null && m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count > 0) {
								ugRow = m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row;
							}
						}
					}
				}
			}
			catch {
				// no-op
			}
			return ugRow;
		}

		/// <summary>
		/// The last visible-rows entry can lie outside the client area. In that case this steps
		/// back two entries, or one when there are only two entries, to pick a row that is on
		/// screen.
		/// </summary>
		private UltraGridRow GetLastVisibleUltraRow(){
			UltraGridRow ugRow = null;
			int iCount = 0;
			try {
				if (m_ctrlUltraGrid != null && !m_ctrlUltraGrid.IsDisposed) {
					if (m_ctrlUltraGrid.DisplayLayout != null) {
						if (m_ctrlUltraGrid.DisplayLayout.RowScrollRegions != null && m_ctrlUltraGrid.DisplayLayout.RowScrollRegions.Count >= 0) {
							if (m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows != null) {
								iCount = m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
								if (iCount > 0) {
									ugRow = m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[iCount-1].Row;
									if (ugRow != null) {
										if (!IsVisible(ugRow)) {
											if (iCount > 2) {
												ugRow = ugRow = m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[iCount-3].Row;
											} else {
												ugRow = ugRow = m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[iCount-2].Row;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch {
				// no-op
			}
			return ugRow;
		}

		/// <summary>
		/// Scrolls the row into view and then steps down one row at a time until it is the first
		/// visible row. BeginUpdate and EndUpdate bracket the stepping so the grid repaints once,
		/// and ScrolledRows is raised once in finally instead of per step.
		/// </summary>
		private void ScrollToTop(UltraGridRow row){
			if (row == null) {
				return;
			}
			try {
				m_bIgnoreScrollEvents = true;
				m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].ScrollRowIntoView(row);
				m_ctrlUltraGrid.BeginUpdate();
				while (m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row != row) {
					m_ctrlUltraGrid.DisplayLayout.RowScrollRegions[0].Scroll(RowScrollAction.RowDown);
				}
				m_ctrlUltraGrid.EndUpdate();
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "ScrollToTop", ex);
			}
			finally{
				m_bIgnoreScrollEvents = false;
				if(this.ScrolledRows != null){
					this.ScrolledRows.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The array starts full of nulls, and Add fills each slot.
		/// </summary>
		private Array CreateDataSource(int iRows) {
			try {
				return new COCTransGridCtrlRow[iRows];
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "CreateDataSource", m_errFormatter.Message(EF_CREATE_DATA_SOURCE_EX), ex);
				return null;
			}
		}

		/// <summary>
		/// Binds before storing the array, so m_aDataSource is only set once the grid has accepted
		/// it. It also reveals the grid, which starts hidden in InitializeComponent.
		/// </summary>
		private bool SetDataSource(Array aSource) {
			if (aSource == null) {
				return false;
			}
			if (m_ctrlUltraGrid == null) {
				return false;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return false;
			}
			try {
				m_ctrlUltraGrid.DataSource = aSource;
				m_aDataSource = aSource;
				if (!m_ctrlUltraGrid.Visible) {
					m_ctrlUltraGrid.Visible = true;
				}
				return true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetDataSource", m_errFormatter.Message(EF_SET_DATA_SOURCE_EX), ex);
				return false;
			}
		}

		/// <summary>
		/// Builds the row for one line and sets its pause, page and segment-break flags from its
		/// neighbor at iIndex-1. It must therefore be called in index order.
		/// </summary>
		private bool Add(COCXmlDepoLine xmlDepoLine, Array aSource, int iIndex) {
			COCTransGridCtrlRow row;
			COCTransGridCtrlRow prevRow = null;
			bool bResult = false;
			bool bLogicallyAdded = false;
			try {
				if (iIndex > 0) {
					prevRow = aSource.GetValue(iIndex-1) as COCTransGridCtrlRow;
				}
				row = new COCTransGridCtrlRow();
				row.SetXmlDepoLine(xmlDepoLine);
				// The last row never shows a pause, since no following line exists. For example,
				// with a 5 second threshold, a row lasting 7.2 seconds shows the pause image.
				if (m_dPauseIndicatorSeconds > 0 && iIndex < aSource.GetUpperBound(0)) {
					row.SetShowPause((row.GetDuration() > m_dPauseIndicatorSeconds));
				} else {
					row.SetShowPause(false);
				}
				// The page number is filled in only on the first line of each page, so the page
				// column shows it once per page.
				if (prevRow == null || prevRow.GetPage() != row.GetPage()) {
					row.GP = row.GetPage().ToString();
				}
				// The first synchronized line after unsynchronized ones starts a segment, unless
				// it is the very first row.
				if (m_bPrologue && xmlDepoLine.IsSynched) {
					m_bPrologue = false;
					if (iIndex > 0) {
						bLogicallyAdded = true;
					}
				}
				if (bLogicallyAdded) {
					row.SetSegmentBreak(true);
				}
				else if (prevRow != null && prevRow.GetXmlVideoID() != row.GetXmlVideoID()) {
					row.SetSegmentBreak(true);
					if (prevRow != null) {
						prevRow.SetShowPause(false);
					}
				}
				aSource.SetValue(row, iIndex);
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(EF_ADD_EX), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Runs after binding. It fixes the column order (line image, active designation, page,
		/// line, QA, text), sets the two image columns to 16 pixels and sizes the rest to their
		/// content. It then stores each row's grid index and paints the line image and the
		/// unsynchronized style.
		/// </summary>
		private void InitializeLayout() {
			UltraGridRow gridRow;
			COCTransGridCtrlRow transRow;
			try {
				m_ctrlUltraGrid.DisplayLayout.Bands[0].ColHeadersVisible = false;
				m_ctrlUltraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
				// Records the real index of the line-image column for the pause check in
				// OnGridDblClick, replacing the field's initial value.
				m_iLineImageColIndex = m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_LINE_IMAGE].Index;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_LINE_IMAGE].Header.VisiblePosition = 0;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_ACTIVE_DESG].Header.VisiblePosition = 1;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_PAGE].Header.VisiblePosition = 2;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_LINE].Header.VisiblePosition = 3;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_QA].Header.VisiblePosition = 4;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_TEXT].Header.VisiblePosition = 5;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_LINE_IMAGE].Width = 16;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_ACTIVE_DESG].Width = 16;
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_PAGE].PerformAutoResize(PerformAutoSizeType.AllRowsInBand);
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_LINE].PerformAutoResize(PerformAutoSizeType.AllRowsInBand);
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_QA].PerformAutoResize(PerformAutoSizeType.AllRowsInBand);
				m_ctrlUltraGrid.DisplayLayout.Bands[0].Columns[GRID_COLUMN_TEXT].PerformAutoResize(PerformAutoSizeType.AllRowsInBand);
				// fill in colors for lines that need them
				for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
					if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(i)) != null) {
						// This grid index is what GetUltraRow, SetSelection and SetSelections use
						// to reach the grid row from a COCTransGridCtrlRow.
						transRow.SetGridIndex(i);
						if ((gridRow = m_ctrlUltraGrid.Rows[i]) != null) {
							gridRow.Cells[GRID_COLUMN_LINE_IMAGE].Appearance.Image = transRow.GetImageIndex();
							if (!transRow.GetSynchronized()) {
								gridRow.Cells[GRID_COLUMN_TEXT].Appearance.FontData.Italic = DefaultableBoolean.True;
								gridRow.Appearance.ForeColor = NoSyncForeColor;
							}
						}
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "InitializeLayout", m_errFormatter.Message(EF_INITIALIZE_LAYOUT_EX), ex);
			}
		}

		/// <summary>
		/// The same color is passed in both slots, and only the flagged one is applied.
		/// </summary>
		public bool SetRowColor(long lFirstPGLN, long lLastPGLN, Color sysColor, bool bForeColor) {
			if (bForeColor) {
				return SetColors(lFirstPGLN, lLastPGLN, sysColor, true, sysColor, false);
			}
			return SetColors(lFirstPGLN, lLastPGLN, sysColor, false, sysColor, true);
		}

		/// <summary>
		/// Colors rows whose PGLN is at or above lFirstPGLN and up to lLastPGLN. A last PGLN of
		/// zero or less means every row from the first onward. An empty foreground restores black,
		/// or NoSyncForeColor for unsynchronized rows. It returns true when at least one row was
		/// colored or there is no data, and false when rows exist but none matched.
		/// </summary>
		public bool SetColors(long lFirstPGLN, long lLastPGLN, Color sysForeColor, bool bForeColor, Color sysBackColor, bool bBackColor) {
			long lPGLN = 0;
			bool bResult = false;
			if (m_ctrlUltraGrid == null) {
				return false;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return false;
			}
			try {
				if (m_aDataSource == null) {
					return true;
				}
				if (m_ctrlUltraGrid.Rows == null) {
					return true;
				}
				for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
					lPGLN = ((COCTransGridCtrlRow)m_aDataSource.GetValue(i)).GetPGLN();
					if (lPGLN >= lFirstPGLN) {
						if (lPGLN <= lLastPGLN || lLastPGLN <= 0) {
							try {
								if (bForeColor) {
									if (!sysForeColor.IsEmpty) { 
										m_ctrlUltraGrid.Rows[i].Appearance.ForeColor = sysForeColor;
									} else if (((COCTransGridCtrlRow)m_aDataSource.GetValue(i)).GetSynchronized()) {
										m_ctrlUltraGrid.Rows[i].Appearance.ForeColor = Color.Black;
									} else {
										m_ctrlUltraGrid.Rows[i].Appearance.ForeColor = NoSyncForeColor;
									}
								}
								if (bBackColor) {
									m_ctrlUltraGrid.Rows[i].Appearance.BackColor = sysBackColor;
								}
								bResult = true;
							}
							catch (Exception ex) {
								m_sysEventTrigger.FireDiagnostic(this, "SetColors", ex);
							}
						}
					}
					// Stops at the first row past the end of a bounded range, which again assumes
					// ascending PGLN order.
					if (lLastPGLN > 0 && lPGLN > lLastPGLN) {
						break;
					}
				}
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetColors", m_errFormatter.Message(EF_SET_COLORS_EX, lFirstPGLN, lLastPGLN), ex);
			}
			return bResult;
		}
        
		/// <summary>
		/// Recomputes every row's pause flag and line image when the threshold changes. A repeated
		/// value returns at once. For each row: the last row and any row followed by a segment
		/// break get no pause; otherwise the pause shows when its duration exceeds the threshold.
		/// Zero or less clears all of them.
		/// </summary>
		private bool SetPauseIndicatorSeconds(double dSeconds) {
			UltraGridRow gridRow;
			COCTransGridCtrlRow transRow;
			if (m_dPauseIndicatorSeconds != dSeconds) {
				m_dPauseIndicatorSeconds = dSeconds;
			} else {
				return true;
			}
			if (m_ctrlUltraGrid == null) {
				return false;
			}
			if (m_ctrlUltraGrid.IsDisposed) {
				return false;
			}
			if (m_aDataSource == null) {
				return true;
			}
			try {
				for (int i = 0; i <= m_aDataSource.GetUpperBound(0); i++) {
					if ((transRow = (COCTransGridCtrlRow)m_aDataSource.GetValue(i)) != null) {
						if (i == m_aDataSource.GetUpperBound(0) || m_dPauseIndicatorSeconds <= 0) {
							transRow.SetShowPause(false);
						} else if (((COCTransGridCtrlRow)m_aDataSource.GetValue(i + 1)).GetSegmentBreak()) {
							transRow.SetShowPause(false);
						} else {
							transRow.SetShowPause((transRow.GetDuration() > m_dPauseIndicatorSeconds));
						}
						if ((gridRow = m_ctrlUltraGrid.Rows[transRow.GetGridIndex()]) != null) {
							gridRow.Cells[GRID_COLUMN_LINE_IMAGE].Appearance.Image = transRow.GetImageIndex();
						}
					}
				}
				return true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "SetPauseIndicatorSeconds", ex);
				return false;
			}
		}

		/// <summary>
		/// Makes the given row the only selection and the active row. It is used by right-click so
		/// the row under the pointer becomes the selection before the mouse-down is forwarded.
		/// </summary>
		private bool SetSelection(UltraGridRow row) {
			bool bResult = false;
			try {
				ClearSelections();
				if (row != null) {
					row.Selected = true;
					m_ctrlUltraGrid.ActiveRow = row;
				}
				bResult = true;
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireError(this, "SetSelection", m_errFormatter.Message(EF_SET_SELECTION_EX), ex);
			}
			return bResult;
		}

		/// <summary>
		/// Restores the old highlighted line to the normal back color, paints the new one yellow
		/// and scrolls to it. If that line is selected, the whole selection is cleared. A null
		/// argument only removes the old highlight. SearchHighlightChanged fires in every case that
		/// does not throw.
		/// </summary>
		private bool SetSearchHighlight(COCXmlDepoLine depoLine) {
			try {
				if (m_searchHighlight != null) {
					SetTextBackColor(m_searchHighlight.PGLN, m_searchHighlight.PGLN, GetNormalBackColor());
					m_searchHighlight = null;
				}
				if (depoLine != null) {
					m_searchHighlight = depoLine;
					SetTextBackColor(m_searchHighlight.PGLN, m_searchHighlight.PGLN, Color.Yellow);
				}
				if (m_searchHighlight != null) {
					// Inexact lookup, so the scroll still happens if the line has no row of its
					// own.
					EnsureVisible(m_searchHighlight.PGLN, false);
					if (IsSelected(m_searchHighlight.PGLN)) {
						ClearSelections();
					}
				}
				if (SearchHighlightChanged != null) {
					SearchHighlightChanged.Invoke(this, EventArgs.Empty);
				}
				return true;
			}
			catch {                                          
				return false;
			}
		}

		private void OnGridAfterSelChanged(object sender, AfterSelectChangeEventArgs e) {
			if(SelChanged != null){
				SelChanged.Invoke(this, EventArgs.Empty);
			}
		}

		private void OnGridDblClick(object sender, EventArgs e) {
			// don't allow a dblClick event to be raised if indicator image is a pause (3)
			bool bFireDblClick = (DblClick != null);
			if (DblClickPause != null) 
			{
				UltraGridCell oCell = GetUltraCell();
				if(oCell != null)
				{
					// Only a double-click on the line-image column can be suppressed. Image index
					// 3 in that column is the entry the image list keys as "extended-pause.png".
					if (oCell.Column.Index == m_iLineImageColIndex) 
					{
						if(oCell.Appearance.Image != null)
						{
							// The cell's image is compared through its string form with "3".
							if(oCell.Appearance.Image.ToString() == 3.ToString())
							{
								bFireDblClick = false;
							}
						}
					
					}
				}	
			}
			
			if (bFireDblClick) 
			{ 
				DblClick.Invoke(this, EventArgs.Empty);
			}
		}

		private void OnGridAfterRowRegionScroll(object sender, RowScrollRegionEventArgs e) {
			try {
				// ScrollToTop sets this flag while stepping, so only user-driven scrolls are
				// re-raised here.
				if (!m_bIgnoreScrollEvents) {
					if (ScrolledRows != null) {
						ScrolledRows.Invoke(this, EventArgs.Empty);
					}
				}
			}
			catch {
				// no-op
			}
		}

		/// <summary>
		/// The grid fills the control, so grid drag events are forwarded to this control's own drag
		/// handlers, where containers subscribe to them.
		/// </summary>
		private void OnGridDragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
			try {
				OnDragDrop(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnGridDragDrop", ex);
			}
		}

		private void OnGridDragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
			try {
				OnDragEnter(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnGridDragEnter", ex);
			}
		}

		private void OnGridDragLeave(object sender, EventArgs e) {
			try {
				OnDragLeave(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnGridDragLeave", ex);
			}
		}

		private void OnGridDragOver(object sender, System.Windows.Forms.DragEventArgs e) {
			try {
				OnDragOver(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnGridDragOver", ex);
			}
		}

		private void OnGridQueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e) {
			try {
				OnQueryContinueDrag(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnGridQueryContinueDrag", ex);
			}
		}

		private void OnGridMouseDown(object sender, MouseEventArgs e) {
			UltraGridRow gridRow = null;
			// Right-clicking an unselected row selects it alone first. Right-clicking inside an
			// existing selection keeps the selection.
			if (e.Button == MouseButtons.Right) {
				UltraGridRow ugRow = GetUltraRow(e.X, e.Y);
				gridRow = ugRow;
				if (ugRow != null) {
					if (!gridRow.Selected) {
						SetSelection(gridRow);
					}
				}
			}
			try {
				// Forwarded so subscribers of this control's MouseDown see clicks made on the
				// grid.
				this.OnMouseDown(e);
			}
			catch (Exception ex) {
				m_sysEventTrigger.FireDiagnostic(this, "OnMouseDown", ex);
			}
		}

		/// <summary>
		/// Measures how many characters of the remaining text fit in the page rectangle, draws
		/// them, and keeps the rest. HasMorePages stays true until the text is used up, or until an
		/// error empties it.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e) {
			int iChars = 0;
			int iLines = 0;
			try {
				if (m_strPrinterText.Length > 0) {
					Rectangle printArea = e.MarginBounds;
					// kluge: move the margins over to the left
					printArea.X = e.MarginBounds.X/2;
					e.Graphics.MeasureString(m_strPrinterText, m_printerFont, printArea.Size, StringFormat.GenericTypographic, out iChars, out iLines);
					e.Graphics.DrawString(m_strPrinterText, m_printerFont, Brushes.Black, printArea, StringFormat.GenericTypographic);
					m_strPrinterText = m_strPrinterText.Substring(iChars);
				}
			}
			catch (Exception ex) {
				Warn("An error occurred while attempting to print the selected text:\n\n" + ex.Message);
				m_strPrinterText = "";
			}
			finally {
				e.HasMorePages = (m_strPrinterText.Length > 0);
			}
		}

		/// <summary>
		/// The highlight is removed before the results and term are cleared, so the old line's back
		/// color is restored.
		/// </summary>
		private void ClearSearch() {
			SetSearchHighlight(null);
			m_searchResults.Clear();
			m_strSearchFor = "";
		}
		
		/// <summary>
		/// InitializeComponent sets the layout back color to white, and white is also the fallback
		/// when there is no layout appearance.
		/// </summary>
		private Color GetNormalBackColor() {
			if (m_ctrlUltraGrid.DisplayLayout != null && m_ctrlUltraGrid.DisplayLayout.Appearance != null) {
				return m_ctrlUltraGrid.DisplayLayout.Appearance.BackColor;
			}
			return Color.White;
		}
		#region Properties
		public Infragistics.Win.UltraWinGrid.UltraGrid UltraGrid {
			get { return m_ctrlUltraGrid; }
		}

		public COCXmlDeposition XmlDeposition {
			get {
				return m_xmlDeposition;
			}
			set {
				// Setting the property runs the full rebuild; assigning null clears the control.
				SetDeposition(value);
			}
		}

		public double PauseIndicatorSeconds {
			get {
				return m_dPauseIndicatorSeconds;
			}
			set {
				// Setting the value recomputes and repaints the pause image on every row
				// immediately.
				SetPauseIndicatorSeconds(value);
			}
		}

		public COCXmlDepoLines SearchResults {
			get {
				return m_searchResults;
			}
		}

		public COCXmlDepoLine SearchHighlight {
			get {
				return m_searchHighlight;
			}
		}

		public string SearchFor {
			get {
				return m_strSearchFor;
			}
			set {
				// Assigning a term runs a search and moves the highlight at once.
				SearchGrid(value);
			}
		}

		public bool SearchCaseSensitive {
			get {
				return m_bSearchCaseSenstive;
			}
			set {
				SetSearchCaseSensitive(value);
			}
		}

		// The NoSyncForeColor is the font color that will be automatically
		// used when populating the transcript line grid when the line is not
		// synchronized.
		public Color NoSyncForeColor {
			// Changing the color does not repaint rows already shown. It takes effect the next
			// time InitializeLayout or SetColors paints a row.
			get { return m_noSyncForeColor; }
			set { m_noSyncForeColor = value; }
		}

		#endregion
		#region Form Elements
		/// <summary>
		/// Replaced in InitializeLayout by the bound line-image column's actual index.
		/// </summary>
		int m_iLineImageColIndex = 4;
		#endregion
	}
}
