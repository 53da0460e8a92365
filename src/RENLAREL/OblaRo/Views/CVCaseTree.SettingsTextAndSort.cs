using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

using RENLAREL.OblaRo.Boxes;

using RENLAREL.OblaRo.Base;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Base.Controls;

using RENLAREL.OblaRo.Database;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;

using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// Base class for views that display the case in a tree.
	/// </summary>
	public partial class CVCaseTree : COCBaseView
	{
		#region Methods

		#region ISettingsUser methods

		/// <summary>
		/// Saves the underlying class' member fields to 
		/// the <paramref name="xmlSettings"/> under the given key.
		/// </summary>
		/// <param name="strKey">The key that identifes a specific
		/// block within the settings file.</param>
		/// <param name="xmlSettings">The settings to save to.</param>
		public virtual void SaveSettings( string strKey,
			COCXmlSettings xmlSettings )
		{
			if( strKey.Length > 0 )
			{
				xmlSettings.Write(strKey, SETTING_ATTRIBUTE_TEXT_MODE, this.L1TextMode);

				if( !object.ReferenceEquals( this.L1Sorter, null ) )
				{
					xmlSettings.Write( strKey, SETTING_ATTRIBUTE_SORT_ON, this.L1Sorter.SortOn );
					xmlSettings.Write( strKey, SETTING_ATTRIBUTE_SORT_ASCENDING, this.L1Sorter.Ascending );
					xmlSettings.Write( strKey, SETTING_ATTRIBUTE_SORT_CASE_SENSITIVE, this.L1Sorter.CaseSensitive );
				}
			}
		}

		/// <summary>
		/// Loads the underlying class' member fields from the 
		/// <paramref name="xmlSettings"/> for the given key.
		/// </summary>
		/// <param name="strKey">The key that identifes a specific
		/// block within the settings file.</param>
		/// <param name="xmlSettings">The settings to load from.</param>
		public virtual void LoadSettings( string strKey,
			COCXmlSettings xmlSettings )
		{

			if( strKey.Length > 0 )
			{
				this.L1TextMode = (EOCTextModes) xmlSettings.ReadEnum(strKey, SETTING_ATTRIBUTE_TEXT_MODE, m_eL1TextMode);

				if( !object.ReferenceEquals( this.L1Sorter, null ) )
				{
					m_L1Sorter.SortOn = (EOCTreeSortFields) xmlSettings.ReadEnum(strKey, SETTING_ATTRIBUTE_SORT_ON, m_L1Sorter.SortOn);
					m_L1Sorter.Ascending = xmlSettings.ReadBool(strKey, SETTING_ATTRIBUTE_SORT_ASCENDING, m_L1Sorter.Ascending);
					m_L1Sorter.CaseSensitive = xmlSettings.ReadBool(strKey, SETTING_ATTRIBUTE_SORT_CASE_SENSITIVE, m_L1Sorter.CaseSensitive);
				}

			}
		}
		#endregion ISettingsUser property methods

		#region Methods that supplant COCBaseView

		/// <summary>
		/// Does some preliminary operations before calling the base
		/// class' method.
		/// </summary>
		protected override void OnDatabaseChanged()
		{
			base.OnDatabaseChanged(); 

			if( m_caseSettings != null )
			{
				m_dPauseIndicatorSeconds = m_caseSettings.PauseIndicatorSeconds;
			}
			else
			{
				m_dPauseIndicatorSeconds = 0;
			}

			this.SetGoToEnabled();
			this.SetStatusBarText();
			
		}

		/// <summary>
		/// Does some processing after the <see cref="COCPreferencesForm"/> is closed.
		/// </summary>
		/// <param name="bCancelled">Whether the form was cancelled or not.</param>
		public override void OnAfterSetPreferences(bool bCancelled)
		{
			if( !bCancelled )
			{
				try
				{
					if( m_caseSettings.PauseIndicatorSeconds != m_dPauseIndicatorSeconds )
					{
						m_dPauseIndicatorSeconds = m_caseSettings.PauseIndicatorSeconds;
						this.OnPauseIndicatorSecondsChanged();
					}
				}
				catch
				{
				}
			}
		}

		#endregion Methods that supplant COCBaseView

		#region Methods

		/// <summary>
		/// Occurs when the case <see cref="COCPreferencesForm"/> is closed and
		/// <see cref="Boxes.COCCaseSettings.PauseIndicatorSeconds"/> has changed.
		/// </summary>
		/// <remarks>
		/// Override this method in derived classes to set member fields and/or
		/// do something necessary should the pause indicator seconds change.
		/// </remarks>
		protected virtual void OnPauseIndicatorSecondsChanged()
		{

		}

		/// <summary>
		/// Adjusts the node drop location to reflect either a drag/drop position
		/// or a copy/paste position.
		/// </summary>
		/// <param name="CursorPosition">The location of the cursor when the drop needs
		/// to occur. The values describes a node within the tree control itself.</param>
		protected virtual void AdjustDropNode( ref Point CursorPosition )
		{
			return;
		}

		/// <summary>
		/// Occurs when the <see cref="L1TextMode"/> has changed.
		/// </summary>
		protected virtual void OnL1TextModeChanged()      
		{ 
			this.SetText(EOCMediaLevels.L1);
		}     

		/// <summary>
		/// Occurs when the <see cref="m_eL2TextMode"/> has changed.
		/// </summary>
		protected virtual void OnL2TextModeChanged()
		{
			this.SetText(EOCMediaLevels.L2);
		}

		/// <summary>
		/// Occurs when the <see cref="m_eL3TextMode"/> has changed.
		/// </summary>
		protected virtual void OnL3TextModeChanged()
		{
			this.SetText(EOCMediaLevels.L3);
		}

		/// <summary>
		/// Occurs when the <see cref="m_eL4TextMode"/> has changed.
		/// </summary>
		protected virtual void OnL4TextModeChanged()
		{
			this.SetText(EOCMediaLevels.L4);
		}

		/// <summary>
		/// Sets the Text property for nodes matching the requested
		/// <paramref name="eLevel"/>.
		/// </summary>
		/// <param name="eLevel">The level of which to reset the text,
		/// expressed as an <see cref="EOCMediaLevels"/> value.</param>
		protected virtual void SetText(EOCMediaLevels eLevel)  
		{
			if( m_caseTree != null && m_caseTree.Nodes != null )
			{
				foreach( COCCaseTreeNode aNode in m_caseTree.Nodes )
					this.SetText(aNode, eLevel, true);
			}
		} 

		/// <summary>
		/// Sets the Text property for the indicated top-level node
		/// and its children if so indicated.
		/// </summary>
		/// <param name="topNode">The node to set.</param>
		/// <param name="eLevel">The level of which to reset
		/// the text, expressed as an <see cref="EOCMediaLevels"/> value.</param>
		/// <param name="bChildren">Whether to set the text of the
		/// node's children as well.</param>
		protected virtual void SetText(COCCaseTreeNode topNode, 
			EOCMediaLevels eLevel, bool bChildren)
		{
			if( topNode.MediaLevel == eLevel )
			{
				switch(eLevel)
				{
					case(EOCMediaLevels.L1):
						if( topNode.ICxL1 != null )
						{
							topNode.Text = topNode.ICxL1.GetText(m_eL1TextMode);
						}
						break;

					case(EOCMediaLevels.L2):
						if( topNode.ICxL2 != null )
						{
							topNode.Text = topNode.ICxL2.GetText(m_eL2TextMode);
						}
						break;

					case(EOCMediaLevels.L3):
						if( topNode.ICxL3 != null )
						{
							topNode.Text = topNode.ICxL3.GetText(m_eL3TextMode);
						}
						break;

					case(EOCMediaLevels.L4):
						if( topNode.ICxL4 != null )
						{
							topNode.Text = topNode.ICxL4.GetText(m_eL4TextMode);
						}
						break;
				}
			}


			if( bChildren && topNode.Nodes != null && topNode.Nodes.Count > 0 )
			{
				foreach( COCCaseTreeNode aNode in topNode.Nodes )
					this.SetText(aNode, eLevel, bChildren);
			}
		}

		protected virtual bool SetText( COCCaseTreeNode caseNode, bool bChildren )
		{
			string strToText = "";

			bool bReturn = false;

			switch(caseNode.MediaLevel)
			{
				case(EOCMediaLevels.L1):
					if( caseNode.ICxL1 != null )
					{
						if( caseNode.ICxL1.GetMediaType() == EOCMediaTypes.Deposition )
						{
							strToText = caseNode.ICxL1.GetText(EOCTextModes.Barcode);
						}
						else
						{
							strToText = caseNode.ICxL1.GetText(m_eL1TextMode);
						}
					}
					break;

				case(EOCMediaLevels.L2):
					if( caseNode.ICxL2 != null )
					{
						strToText = caseNode.ICxL2.GetText(m_eL2TextMode);
					}
					break;

				case( EOCMediaLevels.L3 ):
					if( caseNode.ICxL3 != null )
					{
						strToText = caseNode.ICxL3.GetText(m_eL3TextMode);
					}
					break;

				case( EOCMediaLevels.L4 ):
					if( caseNode.ICxL4 != null )
					{
						strToText = caseNode.ICxL4.GetText(m_eL4TextMode);
					}
					break;
			}

			if( strToText.Length > 0 && strToText != caseNode.Text )
			{
				caseNode.Text = strToText;
				bReturn = true;
			}

			if( bChildren && caseNode.Nodes != null )
			{
				foreach( COCCaseTreeNode cxChild in caseNode.Nodes )
				{
					this.SetText(cxChild, true);
				}
			}

			return bReturn;
		}

		protected virtual void Refresh( COCCaseTreeNode caseNode )
		{
			int nIndex = 0;

			bool bTextChanged = false;
			bool bSelected = false;

			COCCaseTreeNode nodeActive = null;

			bTextChanged = this.SetText( caseNode, false );

			if( (bTextChanged) && (caseNode.GetMediaRecord() != null) &&
				(caseNode.ICxNotebook == null) &&
				(caseNode.GetMediaRecord().GetMediaLevel() == EOCMediaLevels.L1) )
			{
				bSelected = caseNode.Selected;
				nodeActive = (COCCaseTreeNode) m_caseTree.ActiveNode;

				Sort(caseNode.MediaType);

				if( bSelected )
					caseNode.Selected = true;

				if( nodeActive != null )
					m_caseTree.ActiveNode = nodeActive;
			}

			switch( caseNode.MediaType )
			{
				case(EOCMediaTypes.Scene):
				case(EOCMediaTypes.Page):
				case(EOCMediaTypes.Designation):
				case(EOCMediaTypes.Clip):
					nIndex = this.GetImage1Index(caseNode);  

					if( nIndex != (int) (caseNode.Override.NodeAppearance.Image) )
						caseNode.Override.NodeAppearance.Image = nIndex; 

					if( caseNode.MediaType == EOCMediaTypes.Scene )
						this.SetImage2Index(caseNode);

					break;
			}

			if( caseNode.Parent != null )
				this.SetText((COCCaseTreeNode) caseNode.Parent, false);

			if( caseNode.Nodes != null && caseNode.Nodes.Count > 0 )
			{
				if( caseNode.GetMediaRecord() != null || caseNode.ICxNotebook != null )
					Sort(caseNode);

				foreach( COCCaseTreeNode childNode in caseNode.Nodes )
				{
					this.SetText(childNode, true);

					if( childNode.MediaType == EOCMediaTypes.Clip )
					{
						nIndex = GetImage1Index(childNode);

						if( nIndex != (int) (childNode.Override.NodeAppearance.Image) )
							childNode.Override.NodeAppearance.Image = nIndex; 
					}
					else if( childNode.MediaType == EOCMediaTypes.Scene )
					{
						this.SetImage2Index(childNode);
					}
				}
			}
		}

		/// <summary> Sets the data on the first custom image
		/// which should cause the CCustomTreeBinder to refresh.</summary>  
		/// <param name="caseNode">The node whose image should
		/// be updated.</param>  
		protected virtual void SetImage2Index(COCCaseTreeNode caseNode)
		{
			int nIndex = 0;

			try
			{
				if( caseNode.MediaType == EOCMediaTypes.Scene )
				{
					nIndex = this.GetImage2Index(caseNode);

					if( nIndex >= 0 )
					{
						if( caseNode.LeftImages.Count > 0 )
						{
							if( Convert.ToInt32(caseNode.LeftImages[0]) != nIndex )
							{
								caseNode.LeftImages.Clear();
								caseNode.LeftImages.Add(nIndex);
							}
						}
						else
						{
							caseNode.LeftImages.Add(nIndex);
						}
					}
					else if( caseNode.LeftImages.Count > 0 )
					{
						caseNode.LeftImages.Clear();
					}
				}
			}
			catch
			{
			}
		}

		protected virtual void Sort( COCCaseTreeNode parentNode )
		{
			if( parentNode == null )
			{
				return;
			}

			if( parentNode.Nodes != null && parentNode.Nodes.Count > 1 )
			{
				Sort(parentNode.Nodes);
			}
		}

		protected virtual void Sort(TreeNodesCollection aNodes)
		{
			bool bWasSelected = false;

			if( aNodes == null )
			{
				return;
			}

			if( m_displayOrderSorter == null )
			{
				return;
			}

			if( m_displayOrderSorter.Count > 0 )
				m_displayOrderSorter.Clear();

			if( aNodes.Count < 2 )
			{
				return;
			}

			foreach( COCCaseTreeNode aNode in aNodes )
			{
				m_displayOrderSorter.Add(aNode);
			}

			m_displayOrderSorter.Sort(true);

			for( int i = 0; i < aNodes.Count; i++ )
			{
				if( !object.ReferenceEquals(m_displayOrderSorter[i], aNodes[i]) )
				{
					try
					{
						bWasSelected = m_displayOrderSorter[i].Selected;

						m_displayOrderSorter[i].Reposition(aNodes[i], NodePosition.Next);

						if( bWasSelected )
							m_displayOrderSorter[i].Selected = true;
					}
					catch
					{
					}
				}
			}

			m_displayOrderSorter.Clear();
		}

		/// <summary>
		/// Sorts the designations of the given presentation in either case order or highlighter order
		/// depending on the <paramref name="eCommand"/> and determines if they were moved.
		/// <para>
		/// When the designations are moved, an event is fired with the updated order.  The fired
		/// event is up to the subclass to handle.
		/// </para>
		/// </summary>
		/// <param name="cxPresentation">The graph to sort.</param>
		/// <param name="eCommand">The command to use between case and highlighter order.</param>
		/// <returns><b>true</b> if the designations needed to be moved <b>false</b> otherwise.</returns>
		protected virtual bool SortDesignations(CCxL1Record cxPresentation, ECaseTreeCommands eCommand)
		{
			ArrayList arrayGroups = null;
			CCxCaseRecords recordsCaseOrder = null;
			CCxCaseRecords recordsHighlighterOrder = null;
			CCxCaseRecords recordsNonHighlighterOrder = null;
			COCObject objectEvent = null;

			bool bResult = false;

			int nHighlighterIndex = -1;
			long lHighlighterId = -1;

			if(cxPresentation == null)
				return false;

			if(cxPresentation.MediaType != EOCMediaTypes.Presentation)
				return false;

			if(cxPresentation.CxL2Records == null || cxPresentation.CxL2Records.Count == 0)
				cxPresentation.Fill();

			if(cxPresentation.CxL2Records.Count <= 1)
				return false;

			//separate the L2's into groups (designation levels) and sort each one correctly
			arrayGroups = GroupByDeposition(cxPresentation);

			if(arrayGroups == null || arrayGroups.Count == 0)
				return false;

			//contains all L2's sorted by the display order
			recordsCaseOrder = new CCxCaseRecords();
			//represents the final display order for sorting the highlighter order
			recordsNonHighlighterOrder = new CCxCaseRecords();

			foreach(CCxL2Record cxL2 in cxPresentation.CxL2Records)
				recordsCaseOrder.AddList(cxL2);

			//if sorting in highlighter order
			if (eCommand == ECaseTreeCommands.SortDesignationsHighlighter && m_caseDatabase.CxHighlighters != null &&
				m_caseDatabase.CxHighlighters.Count > 0)
			{
				nHighlighterIndex = 0;
				lHighlighterId = m_caseDatabase.CxHighlighters[nHighlighterIndex].AutoId;
			}

			do
			{
				//iterate over the groups to extract the correct L2's and place in highlighter order
				foreach(CCxCaseRecords presCxL2s in arrayGroups)
				{
					foreach(CCxL2Record cxL2 in presCxL2s)
					{
						//if sorting by all highlighters or this L2 has the given highlighter id
						if (lHighlighterId < 0 || lHighlighterId == cxL2.HighlighterId)
						{
							//if contains the L2
							if (recordsCaseOrder.Contains(cxL2))
							{
								recordsNonHighlighterOrder.AddList(cxL2);

								recordsCaseOrder.Remove(cxL2);
							}
						}
					}
				}

				//if using highlighter order and we are processing a specific highlighter id
				if (nHighlighterIndex >= 0)
				{
					nHighlighterIndex++;

					//if more highlighter ids left
					if(nHighlighterIndex < m_caseDatabase.CxHighlighters.Count)
						lHighlighterId = m_caseDatabase.CxHighlighters[nHighlighterIndex].AutoId;
					else
						lHighlighterId = -1;
				}

			} while(lHighlighterId >= 0);

			//fill up anything left over in the case order...mainly for mixed highlighters that were not selected
			if(recordsCaseOrder.Count > 0)
			{
				recordsHighlighterOrder = new CCxCaseRecords();

				foreach(CCxL2Record cxL2 in recordsCaseOrder)
					recordsHighlighterOrder.AddList(cxL2);

				recordsCaseOrder.Clear();
			}

			//add in the records placed in highlighter order
			foreach(CCxL2Record cxL2 in recordsNonHighlighterOrder)
				recordsCaseOrder.AddList(cxL2);

			recordsNonHighlighterOrder.Clear();

			//add in the left over records
			if(recordsHighlighterOrder != null)
			{
				foreach(CCxL2Record cxL2 in recordsHighlighterOrder)
					recordsCaseOrder.AddList(cxL2);

				recordsHighlighterOrder.Clear();
			}

			//ensure that things moved at all
			for(int i = 0; i < recordsCaseOrder.Count; i++)
			{
				if(recordsCaseOrder[i].DisplayOrder != i + 1)
				{
					bResult = true;

					break;
				}
			}

			//create the event argument and fire the command
			if(bResult)
			{
				objectEvent = new COCObject(cxPresentation);

				foreach(CCxL2Record cxL2 in recordsCaseOrder)
					objectEvent.SubObjects.Add(new COCObject(cxL2));

				FireCommand(EOCCommands.Reorder, objectEvent);
			}

			return bResult;
		}

		/// <summary>
		/// Sorts the scenes of the given presentation in case order depending on the <paramref name="eCommand"/> 
		/// and determines if they were moved.
		/// <para>
		/// When the scenes are moved, an event is fired with the updated order.  The fired
		/// event is up to the subclass to handle.
		/// </para>
		/// </summary>
		/// <param name="cxPresentation">The graph to sort.</param>
		/// <param name="eCommand">The command to sort by (which is currently not used).</param>
		/// <returns><b>true</b> if the scenes needed to be moved <b>false</b> otherwise.</returns>
		protected virtual bool SortScenes(CCxL1Record cxPresentation, ECaseTreeCommands eCommand)
		{
			CCxCaseRecords recordsScenes = null;
			COCObject objectEvent = null;

			bool bResult = false;

			COCRecordSorter sorterScene = null;

			if(cxPresentation == null)
				return false;

			if(cxPresentation.MediaType != EOCMediaTypes.Presentation)
				return false;

			if(cxPresentation.CxL2Records == null || cxPresentation.CxL2Records.Count == 0)
				cxPresentation.Fill();

			if(cxPresentation.CxL2Records.Count <= 1)
				return false;

			//define the sorter
			sorterScene = new COCRecordSorter();

			sorterScene.UseSource = false;

			sorterScene.L2SortOrder = COCRecordSorter.L2_SORT_ON_BARCODE_ID;

			//add scenes to new collection
			recordsScenes = new CCxCaseRecords();
			recordsScenes.Comparer = sorterScene;

			//do not keep sorted as this will be wasteful
			recordsScenes.KeepSorted = false;

			foreach (CCxL2Record cxScene in cxPresentation.CxL2Records)
				recordsScenes.AddList(cxScene);

			//sort
			recordsScenes.Sort();

			//ensure that things moved at all
			for(int i = 0; i < recordsScenes.Count; i++)
			{
				if(recordsScenes[i].DisplayOrder != i + 1)
				{
					bResult = true;

					break;
				}
			}

			//create the event argument and fire the command
			if(bResult)
			{
				objectEvent = new COCObject(cxPresentation);

				foreach(CCxL2Record cxScene in recordsScenes)
					objectEvent.SubObjects.Add(new COCObject(cxScene));

				FireCommand(EOCCommands.Reorder, objectEvent);
			}

			return bResult;
		}

		/// <summary>
		/// Sorts the notebook of the given case notebook depending on the <paramref name="eCommand"/> 
		/// and determines if the order was changed.
		/// <para>
		/// When the notebook is moved, an event is fired with the updated order.  The fired
		/// event is up to the subclass to handle.
		/// </para>
		/// </summary>
		/// <param name="cxNotebook">The case notebook to sort.</param>
		/// <param name="eCommand">The command to sort the notebook by.</param>
		/// <returns><b>true</b> if the notebook were moved <b>false</b> otherwise.</returns>
		protected virtual bool SortNotebook(CCxNotebookRecord cxNotebook, ECaseTreeCommands eCommand)
		{
			CCxCaseRecords recordsSubNotebooks = null;
			COCObject objectEvent = null;

			bool bResult = false;

			IComparer comparerSorter = null;

			if(cxNotebook == null)
				return false;

			if(cxNotebook.ChildCount <= 1)
				return false;

			//define the sorter
			switch (eCommand)
			{
				case ECaseTreeCommands.SortNotebookByDate:
					comparerSorter = new CCxCaseRecord.ComparerDateModifiedAscending();
					break;

				case ECaseTreeCommands.SortNotebookByID:
					comparerSorter = new CCxCaseRecord.ComparerBarcodeAscending();
					break;

				case ECaseTreeCommands.SortNotebookByName:
					comparerSorter = new CCxCaseRecord.ComparerNameAscending();
					break;

				default:
					comparerSorter = new CCxCaseRecord.ComparerBarcodeAscending();
					break;
			}
			
			//add sub-notebooks to new collection
			recordsSubNotebooks = new CCxCaseRecords();
			recordsSubNotebooks.Comparer = comparerSorter;

			//do not keep sorted as this will be wasteful
			recordsSubNotebooks.KeepSorted = false;

			foreach (CCxNotebookRecord cxSubNotebook in cxNotebook.CxChildren)
				recordsSubNotebooks.AddList(cxSubNotebook);

			//sort
			recordsSubNotebooks.Sort();

			//ensure that things moved at all
			for(int i = 0; i < recordsSubNotebooks.Count; i++)
			{
				if(recordsSubNotebooks[i].DisplayOrder != i + 1)
				{
					bResult = true;

					break;
				}
			}

			//create the event argument and fire the command
			if(bResult)
			{
				objectEvent = new COCObject(cxNotebook);

				foreach(CCxCaseRecord cxSubNotebook in recordsSubNotebooks)
					objectEvent.SubObjects.Add(new COCObject(cxSubNotebook));

				FireCommand(EOCCommands.Reorder, objectEvent);
			}

			return bResult;
		} 
		#endregion Methods

		#endregion Methods
	}
}
