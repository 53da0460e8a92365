/*
 * Tree node that holds a chain of case records for an Infragistics tree. SetCaseRecord stores a
 * record in the slot for its media level (L1 to L4) and walks GetParent upward to fill the slots
 * above it. GetCaseRecord then picks the slot named by the cached level, or returns the notebook
 * record when one is set and not ignored. Compare reads those records to order nodes by display
 * order, media id, name, modified time or auto id, and hands position and text to the base class.
 * SetProps should run after SetCaseRecord, since it reads the level and the slots to choose
 * images, expansion indicators and drag-expand behaviour.
 */
using System;
using System.Drawing;
using System.Windows.Forms ;

using Infragistics.Win.UltraWinTree ;

using RENLAREL.OblaRo.CSLib ; 
using RENLAREL.OblaRo.CSLib.Xml ; 
using RENLAREL.OblaRo.Base ;
using RENLAREL.OblaRo.Base.Controls ;

namespace RENLAREL.OblaRo.Controls
{
	public class COCCaseTreeNode : RENLAREL.OblaRo.Base.Controls.COCBaseTreeNode
	{
		/// <summary>
		/// Level and type cached from the last SetCaseRecord or from the property setters;
		/// GetCaseRecord switches on m_eMediaLevel, so that field decides which of the four slots
		/// is returned.
		/// </summary>
		private	EOCMediaTypes m_eMediaType ;
		private	EOCMediaLevels m_eMediaLevel ;
		/// <summary>
		/// When set, GetCaseRecord(false) returns this record ahead of any level slot, so Compare
		/// sorts by it; GetMediaRecord and other calls passing true skip it.
		/// </summary>
		private	ICxCaseRecord m_ICxNotebook ;
		/// <summary>
		/// One slot per media level, filled by SetCaseRecord from the given record up through its
		/// GetParent chain; a slot stays null when a parent lookup returns null.
		/// </summary>
		private	ICxCaseRecord m_ICxL1, m_ICxL2, m_ICxL3, m_ICxL4 ;
		private	COCXmlBase m_xmlObject ;
		private	bool m_bAdded ;
		private	object m_owner1 ;
		private	object m_owner2 ;
		public COCCaseTreeNode()
		{
		}
		/// <summary> Constructor method with key and text parameters. </summary>
		public COCCaseTreeNode( string strText ) : base( strText )
		{
		}

		/// <summary>
		/// Returns -1, 0 or 1. For the record-based fields -1 is the starting value, so any pair
		/// that is neither equal nor greater comes out as -1. Those fields cast baseNode to
		/// COCCaseTreeNode, which throws for any other node type.
		/// </summary>
		public override int Compare( COCBaseTreeNode baseNode, EOCTreeSortFields eField, bool bCaseSensitive )
		{
			ICxCaseRecord ICaseRecord1 = null, ICaseRecord2 = null  ;
			COCXmlBase	 xmlObject1, xmlObject2 ;
			int iReturn = -1 ;

			// same as compare to
			if ( object.ReferenceEquals( this, baseNode ) ) return 0 ;

			switch( eField )
			{
				case EOCTreeSortFields.TreePosition :
				case EOCTreeSortFields.Text :
					return base.Compare( baseNode, eField, bCaseSensitive ) ;

				// Records come from GetCaseRecord(false), so a notebook record, when set, is what
				// gets compared rather than the level slot.
				case EOCTreeSortFields.DisplayOrder :
					ICaseRecord1 = GetCaseRecord( false ) ;
					ICaseRecord2 = ( ( COCCaseTreeNode ) baseNode ).GetCaseRecord( false ) ;
					if ( ICaseRecord1 != null && ICaseRecord2 != null )
					{
						if ( ICaseRecord1.GetDisplayOrder() == ICaseRecord2.GetDisplayOrder() )
							iReturn = 0 ;
						else if ( ICaseRecord1.GetDisplayOrder() > ICaseRecord2.GetDisplayOrder() )
							iReturn = 1 ;
					}
					break ;

				case EOCTreeSortFields.MediaID :
					ICaseRecord1 = GetCaseRecord( false ) ;
					ICaseRecord2 = ( ( COCCaseTreeNode ) baseNode ).GetCaseRecord( false ) ;
					if ( ICaseRecord1 != null && ICaseRecord2 != null )
						iReturn = COCHelper.StrCompare( ICaseRecord1.GetMediaId(), ICaseRecord2.GetMediaId(), true ) ;
					break ;

				case EOCTreeSortFields.Name :
					ICaseRecord1 = GetCaseRecord( false ) ;
					ICaseRecord2 = ( ( COCCaseTreeNode ) baseNode ).GetCaseRecord( false ) ;
					if ( ICaseRecord1 != null && ICaseRecord2 != null )
						iReturn = COCHelper.StrCompare( ICaseRecord1.GetName(), ICaseRecord2.GetName(), true ) ;
					break ;

				case EOCTreeSortFields.Modified :
					ICaseRecord1 = GetCaseRecord( false ) ;
					ICaseRecord2 = ( ( COCCaseTreeNode ) baseNode ).GetCaseRecord( false ) ;
					if ( ICaseRecord1 != null && ICaseRecord2 != null )
					{
						if ( ICaseRecord1.GetModifiedOn() == ICaseRecord2.GetModifiedOn() )
							iReturn = 0 ;
						else if ( ICaseRecord1.GetModifiedOn() > ICaseRecord2.GetModifiedOn() )
							iReturn = 1 ;
					}
					break ;

				// DatabaseId and any field not listed above order by auto id.
				case EOCTreeSortFields.DatabaseId :
				default :
					ICaseRecord1 = GetCaseRecord( false ) ;
					ICaseRecord2 = ( ( COCCaseTreeNode ) baseNode ).GetCaseRecord( false ) ;
					if ( ICaseRecord1 != null && ICaseRecord2 != null )
					{
						if ( ICaseRecord1.GetAutoId() == ICaseRecord2.GetAutoId() )
							iReturn = 0 ;
						else if ( ICaseRecord1.GetAutoId() > ICaseRecord2.GetAutoId() )
							iReturn = 1 ;
					}
					break ;
			}
			// When either record is missing the field result is replaced, so a node with a record
			// sorts after one without; e.g. this node has a record and baseNode has none gives 1 -
			// 0 = 1, while both missing gives 0 - 0 = 0.
			if ( ICaseRecord1 == null || ICaseRecord2 == null )
				iReturn = ( ICaseRecord1 == null ? 0 : 1 ) - ( ICaseRecord2 == null ? 0 : 1 ) ;
			return iReturn ;
		}
	
		/// <summary>
		/// Adds O as a child and returns true; returns false when there is no child collection or
		/// the add throws, with the exception swallowed.
		/// </summary>
		public virtual bool Add( COCCaseTreeNode O )
		{
			bool bStatus = false ;
			try
			{
				// must have a collection of nodes
				if ( base.Nodes != null )
				{
					base.Nodes.Add( O ) ;
					bStatus = true ;
				}
			}
			catch
			{}

			return bStatus ;
		}
		/// <summary>
		/// Same pattern as Add; an index the collection rejects ends as false rather than as an
		/// exception.
		/// </summary>
		public virtual bool Insert( COCCaseTreeNode O, int iIndex )
		{
			bool bStatus = false ;
			try
			{
				// must have a collection of nodes
				if ( base.Nodes != null )
				{
					base.Nodes.Insert( iIndex, O ) ;
					bStatus = true ;
				}
			}
			catch
			{}

			return bStatus ;
		}
		/// <summary>
		/// Removes O only when it is already a child, so removing a node held elsewhere does
		/// nothing.
		/// </summary>
		public virtual void Remove( COCCaseTreeNode O )
		{
			try
			{
				// must have a collection of nodes
				if ( base.Nodes != null && base.Nodes.Contains( O ) )
				{
					base.Nodes.Remove( O ) ;
				}
			}
			catch
			{}
		}
		/// <summary>
		/// Clears all four slots first so no link from an earlier record survives. A null record
		/// leaves level 0, which hits the default case and keeps every slot null. Otherwise the
		/// record fills its own level's slot and GetParent fills each slot above it; e.g. an L3
		/// record sets L3, its parent as L2 and, when that is not null, the grandparent as L1. The
		/// notebook record is left as it was.
		/// </summary>
		public	virtual void SetCaseRecord( ICxCaseRecord ICaseRecord )
		{
			// clear the levels ...
			m_ICxL1 = null ;
			m_ICxL2 = null ;
			m_ICxL3 = null ;
			m_ICxL4 = null ;
			if ( ICaseRecord != null )
			{
				m_eMediaType  = ICaseRecord.GetMediaType() ;
				m_eMediaLevel = ICaseRecord.GetMediaLevel() ;
			}
			else
			{
				m_eMediaType  = 0 ;
				m_eMediaLevel = 0 ;
			}

			switch ( m_eMediaLevel )
			{
				default :
					return ;

				case EOCMediaLevels.L1 :
					m_ICxL1 = ICaseRecord ;
					return ;

				case EOCMediaLevels.L2 :
					m_ICxL2 = ICaseRecord ;
					// find the case ...
					m_ICxL1 = m_ICxL2.GetParent() ;
					return ;

				case EOCMediaLevels.L3 :
					m_ICxL3 = ICaseRecord ;
					// find the session ...
					m_ICxL2 = m_ICxL3.GetParent() ;
					if ( m_ICxL2 != null )
					{
						// find the case ...
						m_ICxL1 = m_ICxL2.GetParent() ;
					}
					return ;

				case EOCMediaLevels.L4 :
					m_ICxL4 = ICaseRecord ;
					// find the group ...
					m_ICxL3 = m_ICxL4.GetParent() ;
					if ( m_ICxL3 != null )
					{
						// find the session ...
						m_ICxL2 = m_ICxL3.GetParent() ;
					}
					if ( m_ICxL2 != null )
					{
						// find the case ...
						m_ICxL1 = m_ICxL2.GetParent() ;
					}
					return ;
			}
		}
		/// <summary>
		/// Ignores the notebook record and returns only the slot for the current level.
		/// </summary>
		public	ICxCaseRecord GetMediaRecord()
		{
			return GetCaseRecord( true ) ;
		}
		/// <summary>
		/// Prefers the live record's type; the cached m_eMediaType is used only when no media
		/// record is present.
		/// </summary>
		public	EOCMediaTypes GetMediaType()
		{
			if ( GetMediaRecord() != null )
				return GetMediaRecord().GetMediaType() ;
			return m_eMediaType ;
		}
		/// <summary>
		/// With an L1 slot set, the level is read from the media record; otherwise the cached level
		/// is returned.
		/// </summary>
		public	EOCMediaLevels GetMediaLevel()
		{
			if ( ICxL1 != null )
				return GetMediaRecord().GetMediaLevel() ;
			return m_eMediaLevel ;
		}
		/// <summary>
		/// A null result means level 0 or an unfilled slot for the current level.
		/// </summary>
		public	ICxCaseRecord GetCaseRecord( bool bIgnoreNotebook )
		{
			if ( bIgnoreNotebook == false && m_ICxNotebook != null )
				return m_ICxNotebook ;

			switch ( m_eMediaLevel )
			{
				case EOCMediaLevels.L1 :  
					return m_ICxL1 ;
				case EOCMediaLevels.L2 :   
					return m_ICxL2 ;
				case EOCMediaLevels.L3 :   
					return m_ICxL3 ;
				case EOCMediaLevels.L4 :   
					return m_ICxL4 ;
				default :
					return null ;
			}
		}
		/// <summary>
		/// The switch reads MediaLevel and the slots, so call this after the record is set. The
		/// indicator starts as CheckOnExpand and each level may override it; an iL2Image below zero
		/// adds no left image.
		/// </summary>
		public	virtual void SetProps( int iL1Image, int iL2Image )
		{
			if ( base.Override != null )
			{
				// shared properties ...
				base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand ;
				// base image ...
				base.Override.NodeAppearance.Image = iL1Image ;
				// add the left-hand image ...
				if ( iL2Image >= 0 ) 
					LeftImages.Add( iL2Image ) ;

				// Level 0, which a null record gives in SetCaseRecord, reaches the default case.
				switch ( MediaLevel )
				{
					case EOCMediaLevels.L1 :
						if ( ICxL1 != null && ICxL1.GetChildCount() > 0 )
						{
							// is set, and has sessions ...
							base.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible ;
						}
						else
						{
							// has no sessions ...
							base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay ;
						}
						break ;
					case EOCMediaLevels.L2 :
						if ( ICxL2 != null && ICxL2.GetChildCount() > 0 )
						{
							// is session with groups ...
							base.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible ;
						}
						else if ( ICxL2 != null && ICxL2.GetChildCount() > 0 )
						{
						// is session with media
							base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand ;
						}
						else
						{
						// is session with nothing ...
							base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay ;
						}
						break ;
					case EOCMediaLevels.L3 :
						// Only Designation-type L3 records can show children; any other L3 node,
						// like every L4 node, never shows an indicator.
						if ( ICxL3 != null && ICxL3.GetMediaType() == EOCMediaTypes.Designation )
						{
							// is group with media
							if ( ICxL3.GetChildCount() > 0 )
							{
								base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand ;
							}
							else
							{
								base.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never ;
							}
						}
						else
						{
							// better be media ...
							base.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never ;
						}
						break ;
					case EOCMediaLevels.L4 :
						base.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never ;
						break ;
					default :
						// must be the notebook
						base.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible ;
						base.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay ;
						break ;
				}
			}
		}
		/// <summary>
		/// Casts Parent to COCCaseTreeNode, so a parent of another node type throws; a top-level
		/// node returns false.
		/// </summary>
		public bool GetParentIsMedia()
		{
			// if we have a parent ...
			return ( ( base.Parent != null ) && ( ( ( COCCaseTreeNode ) base.Parent ).GetMediaRecord() != null ) ) ;
		}

		#region Property Access

		/// <summary>
		/// The setter changes only the cached level, not the slots. GetCaseRecord still uses it to
		/// pick the slot, so setting L2 on a node that holds an L3 record makes it return the L2
		/// slot.
		/// </summary>
		public	EOCMediaLevels MediaLevel
		{
			get { return GetMediaLevel() ; }	
			set { m_eMediaLevel = value ; }	
		}

		/// <summary>
		/// The setter writes only the cache, and the getter ignores that cache while a media record
		/// exists.
		/// </summary>
		public	EOCMediaTypes MediaType
		{
			get { return GetMediaType() ; }	
			set { m_eMediaType = value ; }	
		}

		public	ICxCaseRecord ICxNotebook
		{
			get	{ return m_ICxNotebook ; }
			set	{ m_ICxNotebook = value ; }	
		}

		public	ICxCaseRecord ICxL1
		{
			get	{ return m_ICxL1 ; }
			set	{ m_ICxL1 = value ; }	
		}

		public	ICxCaseRecord ICxL2
		{
			get	{ return m_ICxL2 ; }
			set	{ m_ICxL2 = value ; }	
		}

		public	ICxCaseRecord ICxL3
		{
			get	{ return m_ICxL3 ; }
			set	{ m_ICxL3 = value ; }	
		}

		public	ICxCaseRecord ICxL4
		{
			get	{ return m_ICxL4 ; }
			set	{ m_ICxL4 = value ; }	
		}

		public	COCXmlBase XmlObject
		{
			get	{ return m_xmlObject ; }
			set	{ m_xmlObject = value ; }	
		}

		public	object Owner1
		{
			get	{ return m_owner1 ; }
			set	{ m_owner1 = value ; }	
		}

		public	object Owner2
		{
			get	{ return m_owner2 ; }
			set	{ m_owner2 = value ; }	
		}

		public	bool Added
		{
			get	{ return m_bAdded ; }
			set	{ m_bAdded = value ; }	
		}

		/// <summary>
		/// True only when the parent node holds a record in its level slot; the parent's notebook
		/// record does not count.
		/// </summary>
		public	bool ParentIsMedia
		{
			get	{ return GetParentIsMedia() ; }
		}
		#endregion
	}
}
