/*
 * Orders case records for a video editor view. The non-generic IComparer entry casts both objects
 * and hands them to a typed comparison. Records on different media levels sort by level, and two
 * L3 records sort by the DisplayOrder of the scene each belongs to when CxPresentation is set, or
 * by their own DisplayOrder when it is not. Exceptions are reported through the shared event
 * trigger.
 */
using System;
using System.Collections;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// Comparer for sorting and working with video editor records.
	/// </summary>
	public class CVVideoEditorSorter : IComparer
	{
		#region ---------------- Member variables -----------------------
		/// <summary>
		/// When null, L3 records are compared by their own DisplayOrder instead of by scene.
		/// </summary>
		private	CCxL1Record		m_cxPresentation = null;
		private COCSysEventTrigger	m_sysEventTrigger = new COCSysEventTrigger();
		#endregion

		#region ---------------- Constructor functions -----------------------
		/// <summary>
		/// Constructor function.
		/// </summary>
		public CVVideoEditorSorter()
		{
			// Identifies this sorter in the errors it reports.
			m_sysEventTrigger.Name = "VideoEditor Sorter";
		}

		#endregion

		#region ---------------- IComparer functions -----------------------
		int IComparer.Compare(object x, object y)
		{
			// Arguments that are not CCxCaseRecord throw here, before the typed comparison's try
			// block.
			return this.Compare((CCxCaseRecord)x, (CCxCaseRecord)y);
		}

		private int Compare(CCxCaseRecord baseRecord1, CCxCaseRecord baseRecord2)
		{
			// The starting -1 is the result whenever no branch below assigns a value.
			int iReturn = -1;

			try
			{
				// The same reference compares equal without querying media levels.
				if(Object.ReferenceEquals(baseRecord1, baseRecord2))
				{
					iReturn = 0;
				}
				else if(baseRecord1.GetMediaLevel() == EOCMediaLevels.L3 && baseRecord2.GetMediaLevel() == EOCMediaLevels.L3)
				{
					// Only an L3 pair gets finer ordering; other pairs on the same level fall
					// through to 0.
					iReturn = Compare((CCxL3Record)baseRecord1, (CCxL3Record)baseRecord2);
				}
				else if(baseRecord1.GetMediaLevel() != baseRecord2.GetMediaLevel())
				{
					// Enum CompareTo orders levels by their underlying numeric values.
					iReturn = baseRecord1.GetMediaLevel().CompareTo(baseRecord2.GetMediaLevel());
				}
				else
				{
					iReturn = 0;
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "Compare", "Exception:", e);
				iReturn = -1;
			}

			return iReturn;
		}
		
		private int Compare(CCxL3Record cxL3Record1, CCxL3Record cxL3Record2)
		{
			int iReturn = -1;
			CCxL2Record cxScene1 = null;
			CCxL2Record cxScene2 = null;

			try
			{
				if(m_cxPresentation != null)
				{
					cxScene1 = GetSceneFromSource(cxL3Record1);
					cxScene2 = GetSceneFromSource(cxL3Record2);
					if(cxScene1 == null || cxScene2 == null)
					{
						// Records without a scene sort first: scene1 null and scene2 found gives 0
						// - 1 = -1, and both null give 0.
						iReturn = (cxScene1 == null ? 0 : 1) - (cxScene2 == null ? 0 : 1);
					}
					else
					{
						if(cxScene1.DisplayOrder == cxScene2.DisplayOrder)
						{
							iReturn = 0;
						}
						else if(cxScene1.DisplayOrder > cxScene2.DisplayOrder)
						{
							// A smaller scene DisplayOrder keeps the initial -1.
							iReturn = 1;
						}
					}
				}
				else
				{
					if(cxL3Record1.DisplayOrder == cxL3Record2.DisplayOrder)
					{
						iReturn = 0;
					}
					else if(cxL3Record1.DisplayOrder > cxL3Record2.DisplayOrder)
					{
						iReturn = 1;
					}
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "CompareL3Records", "Exception:", e);
			}

			return iReturn;
		}

		private CCxL2Record GetSceneFromSource(CCxCaseRecord cxSource)
		{
			CCxL2Record cxScene = null;

			if(m_cxPresentation != null)
			{
				// The scene lookup is delegated to the presentation record.
				cxScene = m_cxPresentation.GetSceneFromSource(cxSource);
			}

			return cxScene;
		}
		#endregion
		#region ---------------- Properties -----------------------
		/// <summary>
		/// Read-only system event trigger object. This object make it easier to
		/// fire events.
		/// </summary>
		public COCSysEventTrigger SysEventTrigger
		{
			get
			{
				return this.m_sysEventTrigger;
			}
		}
		
		/// <summary>
		/// PROPERTY: CxPresentation
		/// </summary>
		public CCxL1Record CxPresentation
		{
			get
			{
				return m_cxPresentation;
			}
			set
			{
				m_cxPresentation = value; 
			}
		}
		#endregion
	}
}
