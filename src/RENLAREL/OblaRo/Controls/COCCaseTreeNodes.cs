using System;
using System.Windows.Forms ;

using RENLAREL.OblaRo.CSLib ; 
using RENLAREL.OblaRo.Base ;
using RENLAREL.OblaRo.Base.Controls ;

namespace RENLAREL.OblaRo.Controls
{
	public class COCCaseTreeNodes : RENLAREL.OblaRo.Base.Controls.COCBaseTreeNodes
	{
		public COCCaseTreeNodes()
		{
		}
		public COCCaseTreeNodes( RENLAREL.OblaRo.Base.Controls.COCBaseTreeSorter baseSorter ) : base( baseSorter )
		{
		}
		public void Remove( COCCaseTreeNode O )
		{
			try
			{
				base.Remove( O ) ;
			}
			catch
			{}
		}
		public	bool Contains( COCCaseTreeNode O )
		{
			return base.Contains( O ) ;
		}
		public COCCaseTreeNode GetAt( int index )
		{
			return base.GetAt( index ) as COCCaseTreeNode ;
		}
		public COCCaseTreeNode GetNext( object O )
		{
			return base.GetNext( O ) as COCCaseTreeNode ;
		}
		public COCCaseTreeNode GetPrevious( object O )
		{
			return base.GetPrevious( O ) as COCCaseTreeNode ;
		}
		public COCCaseTreeNode GetFirst()
		{
			return base.GetFirst() as COCCaseTreeNode ;
		}
		public COCCaseTreeNode GetLast()
		{
			return base.GetLast() as COCCaseTreeNode ;
		}
		public COCCaseTreeNode Find( long lAutoId )
		{
			ICxCaseRecord ICaseRecord = null ;

			// search for the node
			foreach( COCCaseTreeNode o in this )
			{
				// look at this funky syntax
				if ( ( ICaseRecord = o.GetCaseRecord( true ) ) != null && ICaseRecord.GetAutoId() == lAutoId )
				{
					return o ;
				}
			}
			return null ;
		}

		#region Property Access
		public new COCCaseTreeNode this[ int index ]
		{
			get
			{
				return GetAt( index ) ;
			}
		}

		/// <summary>Returns the index of the specified item in the collection</summary>
		/// <param name="value">The item to locate in the collection</param>
		/// <returns>The zero-based index of the item in the collection</returns>
		/// <remarks>
		/// <para>If the specified item is not found in the collection, -1 shall be returned.</para>
		/// </remarks>
		/// <seealso cref="Contains"/>
		public int IndexOf( COCCaseTreeNode value )
		{
			return base.IndexOf( value ) ;
		}
		#endregion
	}
}
