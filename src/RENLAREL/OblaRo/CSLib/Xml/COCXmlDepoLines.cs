/*
 * Keeps a list of transcript lines and finds the index of the line matching a video time or a
 * PGLN. Both searches start at a given index, pick a direction from the sign of the difference at
 * that line, and step one line at a time until an exact hit or the first line past the target, so
 * they expect lines to ascend in time and PGLN in storage order. Without an exact hit they return
 * -1, or, when a closest line is allowed, the nearer of the last line before the target and the
 * first one past it. IsSynched and GetFirstSynched scan the lines' IsSynched flags.
 */
using System;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary> Collection object containing COCXmlDepoLine items </summary>
	public class COCXmlDepoLines : COCSortedCollection
	{
		/// <summary> Default contructor </summary>
		public COCXmlDepoLines()
		{
			// Find stops at the first line past its target, so it depends on lines being stored in
			// ascending time and PGLN order.
			KeepSorted	= false;
		}

		#region COCDepoLines member functions

		/// <summary>Adds a line object to the collection.</summary>
		/// <param name="O">Line object</param>
		/// <returns>Line object added to collection</returns>
		public COCXmlDepoLine Add(COCXmlDepoLine O)
		{
			try
			{
				// Any exception from the base add is swallowed and reported only as a null return,
				// so callers must check for null to learn that the add failed.
				base.Add(O);
				return O;
			}
			catch
			{
				/// do nothing
				return null;
			}
		}

		/// <summary>Removes a line object from the collection.</summary>
		/// <param name="O">Line object</param>
		public void Remove (COCXmlDepoLine O)
		{
			try
			{
				// Exceptions from the base removal are swallowed, so the caller gets no sign of
				// failure.
				base.Remove(O);
			}
			catch
			{
				/// do nothing
			}
		}

		/// <summary> Determines if the specified line exists within the collection.</summary>
		/// <param name="O">Line to be checked for existence in the collection</param>
		/// <returns>True if contained, otherwise false</returns>
		public bool Contains(COCXmlDepoLine O)
		{
			return base.Contains(O);
		}

		/// <summary> Retrieves line type object stored in the collection at the specified location.</summary>
		/// <returns>COCDepoLine type object</returns>
		public new COCXmlDepoLine this[int index]
		{
			get
			{
				// The as cast yields null for an item of another type; Find then throws on it
				// internally and turns that into -1.
				return (base.GetAt(index) as COCXmlDepoLine);
			}
		}

		/// <summary>Gets the index to the specified line object</summary>
		/// <param name="O">Desired object</param>
		/// <returns>Index to specified object, or -1 if not found</returns>
		public new int IndexOf(COCXmlDepoLine O)
		{
			return base.IndexOf(O);
		}

		/// <summary> Retrieves index to line object that correlates to the time position</summary>
		/// <param name="iStartAt">Index to start looking</param>
		/// <param name="dVideoPosition">Time position to check against</param>
		/// <param name="bMustMatch">Indicates if the line object's video start and stop times must encompass the position, 
		///	otherwise it is checked as to which one's video start and stop time is closest to the position</param>
		/// <returns>Line index to success, -1 if not found</returns>
		/// <remarks>Search is performed in sequential order.  This could slow down performance if the positions
		///	specified are far apart or if there is an exceptionally large inventory.
		/// </remarks>
		public int Find(int iStartAt, double dVideoPosition, bool bMustMatch)
		{
			int										iResult			= -1;
			int										iSavedAt		= iStartAt;
			int										i				= 0;
			double									dPosition		= 0;
			double									dFoundPosition	= 0;

			try
			{
				// An empty or missing list gives -1 even when a closest line is allowed.
				if (m_aList == null || m_aList.Count == 0)
					return -1;

				// An out-of-range start index silently restarts the search at the first line.
				if (iStartAt < 0 || iStartAt >= m_aList.Count)
					iStartAt = 0;

				// first, check where we stand...
				if ((dPosition = this[iStartAt].CheckVideoPosition(dVideoPosition)) == 0)
				{
					// Don't waste time...
					return iStartAt;
				}

				// Set the found position...
				dFoundPosition = dPosition;

				// set the saved position...
				iSavedAt = iStartAt;

				// see if video position indicates if we are going forward or backward...
				if (dPosition > 0)
				{
					for (i = iStartAt + 1; i < this.Count; i++)
					{
						// No tolerance is passed, so a position in the gap between two lines never
						// counts as an exact hit.
						if ((dPosition = this[i].CheckVideoPosition(dVideoPosition)) == 0)
						{
							// A hundred percent match, return it...
							return i;
						}
						else 
						{
							// A negative result means the position lies before this line's start,
							// in the gap after the saved line, so later lines cannot contain it
							// either.
							if (dPosition < 0)
							{
								// If this position is negative, we've overshot our intended destination!  
								// No point going any further.
								break;
							}

							// Deposition line closest to this position so far...
							dFoundPosition = dPosition;

							// Save where we are at...
							iSavedAt = i;
						}
					}
				}
				else
				{
					// Mirror of the forward walk: a negative result means the position lies before
					// this line, so earlier lines are tried until one ends before the position.
					for (i = iStartAt - 1; i >= 0; i--)
					{
						if ((dPosition = this[i].CheckVideoPosition(dVideoPosition)) == 0)
						{
							// A hundred percent match, return it...
							return i;
						}
						else 
						{
							// A positive result means the position lies after this line's stop,
							// between this line and the saved one.
							if (dPosition > 0)
							{
								// If this position is positive, we've overshot our intended destination!  
								// No point going any further.
								break;
							}

							// Deposition line closest to this position so far...
							dFoundPosition = dPosition;

							// Save where we are at...
							iSavedAt = i;
						}
					}
				}

				// If we did not find an exact match, see if we want to use closest...
				if (!bMustMatch)
				{
					// If we end up on the same value, simply assume we stand where we are at...
					if (dFoundPosition == dPosition)
						iResult = iSavedAt;

						// If the value we found is smaller or equal than the current position,
						// then this is where we want to be.  
						// Use <= to accommodate clip lines that usually don't have duration...
					else if (Math.Abs(dFoundPosition) <= Math.Abs(dPosition))
						iResult = iSavedAt;
					else
						iResult = i;
				}
			}
			catch
			{ /* do nothing */ }
			// When a closest line is allowed: if the walk ran off either end or never started,
			// dPosition still equals dFoundPosition and the saved index is used, which keeps i,
			// now out of range, from being returned; otherwise the smaller absolute distance wins
			// and ties go to the saved line. In the 4.6 example, 0.6 against 0.4 picks index 2;
			// with bMustMatch true the result is -1. Any exception also ends here as -1.
			return iResult;
		}

		/// <summary> Retrieves index to line object that correlates to the time position</summary>
		/// <param name="dVideoPosition">Time position to check against</param>
		/// <param name="bMustMatch">Indicates if the line object's video start and stop times must encompass the position, 
		///	otherwise it is checked as to which one's video start and stop time is closest to the position</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>Search is performed in sequential order.  This could slow down performance if the position
		///	being investigated is near the end of a very large inventory.
		/// </remarks>
		public int Find(double dVideoPosition, bool bMustMatch)
		{
			// Starting from index 0, a position late in the video walks forward through every
			// earlier line.
			return Find(0, dVideoPosition, bMustMatch);
		}

		/// <summary> Retrieves index to line object that correlates to the time position</summary>
		/// <param name="iStartAt">Index to start looking</param>
		/// <param name="dVideoPosition">Time position to check against</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>
		/// Calls Find(int, double, bool) with the bMustMatch parameter set to true.<br />
		/// Search is performed in sequential order.  This could slow down performance if the position
		///	being investigated is near the end of a very large inventory.
		/// </remarks>
		public int Find(int iStartAt, double dVideoPosition)
		{
			// With two int arguments such as Find(3, 5), C# picks the PGLN overload, because int
			// converts better to long than to double; pass a double to search by time.
			return Find(iStartAt, dVideoPosition, true);
		}

		/// <summary> Retrieves index to line object that correlates to the time position</summary>
		/// <param name="dVideoPosition">Time position to check against</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>
		/// Calls Find(int, double, bool) with the bMustMatch parameter set to true.<br />
		/// Search is performed in sequential order.  This could slow down performance if the position
		///	being investigated is near the end of a very large inventory.
		/// </remarks>
		public int Find(double dVideoPosition)
		{
			// An int argument such as Find(5) binds to the long PGLN overload, not this one; pass
			// 5.0 to search by time.
			return Find(0, dVideoPosition, true);
		}

		/// <summary> Retrieves index to line object that correlates to the PGLN</summary>
		/// <param name="iStartAt">Index to start looking</param>
		/// <param name="lPGLN">PGLN to compare against</param>
		/// <param name="bMustMatch">Indicates if the line object's PGLN must match the one being searched for, 
		///	otherwise a "best fit" is performed.</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>Search is performed in sequential order with bias towards the front of the inventory.
		///	This could slow down performance if the position being investigated is near the end of a very large 
		///	inventory.
		/// </remarks>
		public int Find(int iStartAt, long lPGLN, bool bMustMatch)
		{
			// Same walk as the time search, using the signed difference lPGLN minus each line's
			// PGLN in place of CheckVideoPosition. Example with PGLNs 100, 105 and 110, target
			// 107, start 0: 7 goes forward, 2 is saved at index 1, -3 stops the walk, and since 2
			// is not larger than 3 a closest search returns 1.
			int										iResult			= -1;
			int										iSavedAt		= iStartAt;
			int										i				= 0;
			long									lPosition		= 0;
			long									lFoundPosition	= 0;

			try
			{
				if (m_aList == null || m_aList.Count == 0)
					return -1;

				if (iStartAt < 0 || iStartAt >= m_aList.Count)
					iStartAt = 0;

				// first, check where we stand...
				if ((lPosition = (lPGLN - this[iStartAt].PGLN)) == 0)
				{
					// Don't waste time...
					return iStartAt;
				}

				// Set the found position...
				lFoundPosition = lPosition;

				// set the saved position...
				iSavedAt = iStartAt;

				// see if we want to walk forward or backward...
				if (lPosition > 0)
				{
					for (i = iStartAt + 1; i < this.Count; i++)
					{
						// Reading PGLN may recompute it from the line's Page and Line; with
						// duplicate PGLNs, the first one met in the walk direction is returned.
						if ((lPosition = (lPGLN - this[i].PGLN)) == 0)
						{
							// A hundred percent match, return it...
							return i;
						}
						else 
						{
							// A negative difference means the target lies before this line, so it
							// falls between the saved line and this one.
							if (lPosition < 0)
							{
								// If this position is negative, we've overshot our intended destination!  
								// No point going any further.
								break;
							}

							// Deposition line closest to this position so far...
							lFoundPosition = lPosition;

							// Save where we are at...
							iSavedAt = i;
						}
					}
				}
				else
				{
					// Walks toward earlier lines while the target is still below each line's PGLN.
					for (i = iStartAt - 1; i >= 0; i--)
					{
						if ((lPosition = (lPGLN - this[i].PGLN)) == 0)
						{
							// A hundred percent match, return it...
							return i;
						}
						else 
						{
							// A positive difference means the target lies after this line, between
							// it and the saved line.
							if (lPosition > 0)
							{
								// If this position is positive, we've overshot our intended destination! 
								// No point going any further.
								break;
							}

							// Deposition line closest to this position so far...
							lFoundPosition = lPosition;

							// Save where we are at...
							iSavedAt = i;
						}
					}
				}

				// If we did not find an exact match, see if we want to use closest...
				if (!bMustMatch)
				{
					// If we end up on the same value, simply assume we stand where we are at...
					if (lFoundPosition == lPosition)
						iResult = iSavedAt;

						// If the value we found is smaller or equal than the current position,
						// then this is where we want to be.  
					else if (Math.Abs(lFoundPosition) <= Math.Abs(lPosition))
						iResult = iSavedAt;
					else
						iResult = i;
				}
			}
			catch
			{ /* do nothing */ }
			// Any exception, such as one thrown on a null item from the indexer, ends here as -1
			// whatever bMustMatch says.
			return iResult;
		}

		/// <summary> Retrieves index to line object that correlates to the PGLN</summary>
		/// <param name="lPGLN">PGLN to compare against</param>
		/// <param name="bMustMatch">Indicates if the line object's PGLN must match the one being searched for, 
		///	otherwise a "best fit" is performed.</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>Search is performed in sequential order with bias towards the front of the inventory.
		///	This could slow down performance if the position being investigated is near the end of a very large 
		///	inventory.
		/// </remarks>
		public int Find(long lPGLN, bool bMustMatch)
		{
			return Find(0, lPGLN, bMustMatch);
		}

		/// <summary> Retrieves index to line object that correlates to the PGLN</summary>
		/// <param name="iStartAt">Index to start looking</param>
		/// <param name="lPGLN">PGLN to compare against</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>
		/// Calls Find(int, long, bool) with the bMustMatch parameter set to true.<br />
		/// Search is performed in sequential order with bias towards the front of the inventory.
		///	This could slow down performance if the position being investigated is near the end of a very large 
		///	inventory.
		/// </remarks>
		public int Find(int iStartAt, long lPGLN)
		{
			return Find(iStartAt, lPGLN, true);
		}

		/// <summary> Retrieves index to line object that correlates to the PGLN</summary>
		/// <param name="lPGLN">PGLN to compare against</param>
		/// <returns>line index to success, -1 if not found</returns>
		/// <remarks>
		/// Calls Find(int, long, bool) with the bMustMatch parameter set to true.<br />
		/// Search is performed in sequential order with bias towards the front of the inventory.
		///	This could slow down performance if the position being investigated is near the end of a very large 
		///	inventory.
		/// </remarks>
		public int Find(long lPGLN)
		{
			return Find(0, lPGLN, true);
		}

		/// <summary>Determines if any part of the deposition collection has been synched via speech 
		///	recognition</summary>
		/// <param name="bAll">Indicates if all lines have been synched, or if any line has been synched</param>
		/// <returns>True if deposition has been synched, otherwise false</returns>
		public bool IsSynched(bool bAll)
		{
			// An empty collection returns false in both modes; otherwise the result starts true
			// for bAll and false for any, and the first line that decides it ends the scan.
			bool	bResult	= false;

			if (this.Count > 0)
			{
				if (bAll)
					bResult = true;
				else
					bResult = false;

				// The foreach casts each item to COCXmlDepoLine, so an item of another type throws
				// InvalidCastException out of this method.
				foreach (COCXmlDepoLine line in this)
				{
					if (bAll)
					{
						if (!line.IsSynched)
						{
							bResult = false;
							break;
						}
					}
					else
					{
						if (line.IsSynched)
						{
							bResult = true;
							break;
						}
					}
				}
			}
			return bResult;
		}

		/// <summary>Retrieves the first line of the deposition collection that has been synched via speech 
		///	recognition</summary>
		/// <returns>First synched line, or null if no line has been synched</returns>
		public COCXmlDepoLine GetFirstSynched()
		{
			// Returns the first synched line in storage order, or null when the collection is
			// empty or no line is synched; the Count check only skips the loop.
			COCXmlDepoLine	line	= null;

			if (this.Count > 0)
			{
				foreach (COCXmlDepoLine	oLine in this)
				{
					if (oLine.IsSynched)
					{
						line = oLine;
						break;
					}
				}
			}
			return line;
		}

		#endregion
		
	} // eo COCXmlDepoLines
} // eo namespace RENLAREL.OblaRo.CSLib.Xml
