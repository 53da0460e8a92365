using System.Drawing;
using System.Windows.Forms ;

using RENLAREL.OblaRo.CSLib ; 
using RENLAREL.OblaRo.Base ;
using RENLAREL.OblaRo.Base.Controls ;

namespace RENLAREL.OblaRo.Controls
{
	/// <summary> Summary description for COCCaseTreeCtrl. </summary>
	public class COCCaseTreeCtrl : COCBaseTreeCtrl
	{
		/// <summary> class constructor </summary>
		public COCCaseTreeCtrl() 
		{
			m_sysEventTrigger.Name = "OblaRo Case Tree Control" ;
		}
		// get the selected case node ...
		public new COCCaseTreeNode GetSelection()
		{
			return ( COCCaseTreeNode ) base.GetSelection() ;
		}
		// get the selected case nodes ...
		public new COCCaseTreeNodes GetSelections()
		{
			return ( COCCaseTreeNodes ) GetOCNodes( base.SelectedNodes, true ) ;
		}
		// get the selected case nodes ...
		public new COCCaseTreeNodes GetSelections( bool bSortByPosition )
		{
			return ( COCCaseTreeNodes ) GetOCNodes( base.SelectedNodes, bSortByPosition ) ;
		}
		// get the case nodes ...
		public new COCCaseTreeNodes GetOCNodes( Infragistics.Win.UltraWinTree.SelectedNodesCollection aSelected, bool bSortByPosition )
		{
			return ( COCCaseTreeNodes ) base.GetOCNodes( new COCCaseTreeNodes(), aSelected, bSortByPosition ) ;
		}
		// get the case nodes ...
		public new COCCaseTreeNodes GetOCNodes( Infragistics.Win.UltraWinTree.SelectedNodesCollection aSelected )
		{
			return GetOCNodes( aSelected, true ) ;
		}
		// get the case node ...
		public new COCCaseTreeNode GetNode( Point objPoint )
		{
			return ( COCCaseTreeNode ) base.GetNode( objPoint ) ;
		}
		// get the case node ...
		public new COCCaseTreeNode GetNode( int iX, int iY )
		{
			return ( COCCaseTreeNode ) base.GetNode( iX, iY ) ;
		}
		// get the case node ...
		public new COCCaseTreeNode GetNode()
		{
			return ( COCCaseTreeNode ) base.GetNode() ;
		}
		// sets each node's expansion indicator again, so a node whose children were cleared
		// checks for them anew on its next expand ...
		public void ResetExpansionIndicator( Infragistics.Win.UltraWinTree.TreeNodesCollection aNodes, bool bRecursive )
		{
			foreach( Infragistics.Win.UltraWinTree.UltraTreeNode node in aNodes )
			{
				node.Override.ShowExpansionIndicator = node.Override.ShowExpansionIndicator ;
				if ( bRecursive && node.Nodes != null )
					ResetExpansionIndicator( node.Nodes, true ) ;
			}
		}
	}
}
