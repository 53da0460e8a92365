/*
 * Orders case records for an IComparer-based sort. Two media records are ordered by media level
 * first, and records at the same level go to a comparison for that level. Any other pair is
 * ordered by the data type's numeric value, with ties broken by AutoId. UseSource, L1SortOrder and
 * L2SortOrder are read on every comparison, so they should be set before sorting starts.
 * Exceptions inside the comparisons are reported through the shared event trigger and give -1.
 */
using System;
using System.Collections;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
	/// <summary>
	/// Sorts a collection of CCxCaseRecord objects.
	/// 
	/// Can sort CCxL2Record objects either by display order or by barcode ID.  The default
	/// is by display order.  
	/// </summary>
	public class COCRecordSorter : IComparer
	{
		/// <summary>
		/// Any L1SortOrder value other than L1_SORT_ON_MEDIA_ID sorts by AutoId, including the
		/// default of 0.
		/// </summary>
		public const int L1_SORT_ON_AUTO_ID = 0;
		public const int L1_SORT_ON_MEDIA_ID = 1;
		/// <summary>
		/// Any L2SortOrder value other than L2_SORT_ON_BARCODE_ID sorts by display order, so the
		/// default of 0 gives display order.
		/// </summary>
		public const int L2_SORT_ON_DISPLAY_ORDER = 0;
		public const int L2_SORT_ON_BARCODE_ID = 1;


		/// <summary>
		/// Every comparison overload reports its caught exceptions here; the SysEventTrigger
		/// property exposes it to callers.
		/// </summary>
		private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		/// <summary>
		/// When true, a pair of level-2 records is compared through their source records whenever
		/// both sources are non-null.
		/// </summary>
		private bool m_bUseSource;
		private int m_iL1SortOrder;
		private int m_iL2SortOrder;


		public COCRecordSorter()
		{
			m_sysEventTrigger.Name = "Record Sorter";
		}


		/// <summary>
		/// Compares two CCxCaseRecord objects.
		/// </summary>
		/// <param name="x">
		/// First CCxCaseRecord.
		/// </param>
		/// <param name="y">
		/// Second CCxCaseRecord.
		/// </param>
		int IComparer.Compare(object x,object y )
		{
			// Both casts run before the protected Compare is entered, so a non-CCxCaseRecord
			// argument throws out of the sort instead of being reported.
			return Compare((CCxCaseRecord)x, (CCxCaseRecord)y);
		}

		protected int Compare(CCxCaseRecord baseRecord1, CCxCaseRecord baseRecord2) 
		{
			// This stays -1 when an exception is caught below.
			int iResult = -1;
			int iLevel1=0;
			int iLevel2=0;

			try
			{
				// Two null arguments return 0 here; a single null throws on GetDataType and ends
				// in the catch.
				if (object.ReferenceEquals(baseRecord1,baseRecord2))
				{
					iResult = 0;
				}
				else if (baseRecord1.GetDataType() == EOCDataTypes.Media && baseRecord2.GetDataType() == EOCDataTypes.Media)
				{
					iLevel1 = (int)baseRecord1.GetMediaLevel();
					iLevel2 = (int)baseRecord2.GetMediaLevel();

					// Unequal levels order by their numeric enum value, so the higher level sorts
					// after the lower one.
					if (iLevel1 == iLevel2)
					{
						switch (baseRecord1.GetMediaLevel())
						{
							case EOCMediaLevels.L1:
								iResult = Compare((CCxL1Record)baseRecord1, (CCxL1Record)baseRecord2);
								break;
							case EOCMediaLevels.L2:
								iResult = Compare((CCxL2Record)baseRecord1, (CCxL2Record)baseRecord2);
								break;
							case EOCMediaLevels.L3:
								iResult = Compare((CCxL3Record)baseRecord1, (CCxL3Record)baseRecord2);
								break;
							case EOCMediaLevels.L4:
								iResult = Compare((CCxL4Record)baseRecord1, (CCxL4Record)baseRecord2);
								break;
							// Levels outside L1 to L4 fall back to AutoId order.
							default:
								if (baseRecord1.AutoId == baseRecord2.AutoId)
								{
									iResult = 0;
								}
								else if (baseRecord1.AutoId > baseRecord2.AutoId)
								{
									iResult = 1;
								}
								else
								{
									iResult = -1;
								}
								break;
						}
					}
					else
					{
						iResult = (iLevel1 > iLevel2)?1:-1;
					}
				}
				else
				{
					// Reached when at most one record is media, so a media and a non-media record
					// are ordered by data type alone.
					int iType1 = (int)baseRecord1.GetDataType();
					int iType2 = (int)baseRecord2.GetDataType();

					if (iType1 != iType2)
					{
						iResult = (iType1 > iType2)?1:-1;
					}
					else
					{
						iResult = (baseRecord1.AutoId == baseRecord2.AutoId)?0:((baseRecord1.AutoId > baseRecord2.AutoId)?1:-1);
					}
				}
			}
			catch (Exception e)
			{
				// Any failure makes the pair compare as less, whichever argument comes first.
				m_sysEventTrigger.FireError(this,"Compare","Exception:",e);
				iResult = -1;
			}
			return iResult;
		}

		protected int Compare(CCxL1Record cxL1Record1,CCxL1Record cxL1Record2)
		{
			int iReturn = -1;
			try
			{
				// MediaId strings are compared by COCHelper.StrCompare; any other setting uses
				// AutoId.
				if (L1SortOrder == L1_SORT_ON_MEDIA_ID)
				{
					return COCHelper.StrCompare(cxL1Record1.MediaId,cxL1Record2.MediaId,true);
				}
				else
				{
					if (cxL1Record1.AutoId == cxL1Record2.AutoId)
					{
						iReturn = 0;
					}
					else if (cxL1Record1.AutoId > cxL1Record2.AutoId)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this,"CompareCxL1Records","Exception:",e);
			}
			return iReturn;
		}
		
		protected int Compare(CCxL2Record cxL2Record1,CCxL2Record cxL2Record2)
		{
			int iReturn = -1;
			CCxCaseRecord cxSource1=null;
			CCxCaseRecord cxSource2=null;

			try
			{

				if (m_bUseSource)
				{
					cxSource1 = cxL2Record1.GetSource();
					cxSource2 = cxL2Record2.GetSource();

					// If either source is null, the records fall through to barcode or
					// display-order comparison. Otherwise the general Compare is called, so the
					// sources are dispatched by their own data type and level.
					if ((cxSource1 != null)&&(cxSource2 != null))
					{
						return Compare(cxSource1,cxSource2);
					}
				}

				// For example, barcodes 5 and 3 give 1, so the record with barcode 3 sorts first.
				if (L2SortOrder == L2_SORT_ON_BARCODE_ID)
				{
					if (cxL2Record1.BarcodeId == cxL2Record2.BarcodeId)
					{
						iReturn = 0;
					}
					else if (cxL2Record1.BarcodeId > cxL2Record2.BarcodeId)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
				else
				{
					if (cxL2Record1.DisplayOrder == cxL2Record2.DisplayOrder)
					{
						iReturn = 0;
					}
					else if (cxL2Record1.DisplayOrder > cxL2Record2.DisplayOrder)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this,"CompareCxL2Records","Exception:",e);
			}
			return iReturn;
		}

		protected int Compare(CCxL3Record cxL3Record1,CCxL3Record cxL3Record2)
		{
			int iReturn = -1;
			
			try
			{
				// Two designations order by FirstPGLN, then by StartTime. For example, FirstPGLN 2
				// for both with StartTimes 10 and 20 gives -1. Two clips use StartTime alone, and
				// any other pairing, including a designation with a clip, uses DisplayOrder.
				if ((cxL3Record1.MediaType == EOCMediaTypes.Designation) &&
					(cxL3Record2.MediaType == EOCMediaTypes.Designation))
				{
					if (cxL3Record1.FirstPGLN == cxL3Record2.FirstPGLN)
					{
						if (cxL3Record1.StartTime == cxL3Record2.StartTime)
						{
							iReturn = 0;
						}
						else if (cxL3Record1.StartTime > cxL3Record2.StartTime)
						{
							iReturn = 1;
						}
						else
						{
							iReturn = -1;
						}
					}
					else if (cxL3Record1.FirstPGLN > cxL3Record2.FirstPGLN)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
				else if ((cxL3Record1.MediaType == EOCMediaTypes.Clip) &&
						(cxL3Record2.MediaType == EOCMediaTypes.Clip))
				{
					if (cxL3Record1.StartTime == cxL3Record2.StartTime)
					{
						iReturn = 0;
					}
					else if (cxL3Record1.StartTime > cxL3Record2.StartTime)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
				else if (cxL3Record1.DisplayOrder == cxL3Record2.DisplayOrder)
				{
					iReturn = 0;
				}
				else if (cxL3Record1.DisplayOrder > cxL3Record2.DisplayOrder)
				{
					iReturn = 1;
				}
				else
				{
					iReturn = -1;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this,"CompareCxL3Records","Exception:",e);
			}
			return iReturn;
		}

		protected int Compare(CCxL4Record cxL4Record1,CCxL4Record cxL4Record2)
		{
			int iReturn = -1;

			try
			{
				// Two links order by PGLN, with StartTime breaking ties; any other pairing uses
				// DisplayOrder.
				if (cxL4Record1.MediaType == EOCMediaTypes.Link &&
					cxL4Record2.MediaType == EOCMediaTypes.Link)
				{
					if (cxL4Record1.PGLN == cxL4Record2.PGLN)
					{
						if (cxL4Record1.StartTime == cxL4Record2.StartTime)
						{
							iReturn = 0;
						}
						else if (cxL4Record1.StartTime > cxL4Record2.StartTime)
						{
							iReturn = 1;
						}
						else
						{
							iReturn = -1;
						}
					}
					else if (cxL4Record1.PGLN > cxL4Record2.PGLN)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
				else
				{
					if (cxL4Record1.DisplayOrder == cxL4Record2.DisplayOrder)
					{
						iReturn = 0;
					}
					else if (cxL4Record1.DisplayOrder > cxL4Record2.DisplayOrder)
					{
						iReturn = 1;
					}
					else
					{
						iReturn = -1;
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this,"CompareCxL4Records","Exception:",e);
			}
			return iReturn;
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get
			{
				return m_sysEventTrigger;
			}
		}

		/// <summary>
		/// Changing this during a sort changes how later level-2 pairs compare.
		/// </summary>
		public bool UseSource
		{
			get
			{
				return m_bUseSource;
			}
			set
			{
				m_bUseSource = value;
			}
		}
		/// <summary>
		/// No validation is done, so any int is accepted; only the matching constant selects the
		/// alternate order.
		/// </summary>
		public int L1SortOrder
		{
			get
			{
				return m_iL1SortOrder;
			}
			set
			{
				m_iL1SortOrder = value;
			}
		}
		public int L2SortOrder
		{
			get
			{
				return m_iL2SortOrder;
			}
			set
			{
				m_iL2SortOrder = value;
			}
		}
	}
}
