/*
 * Tracks which node a dragged item is over and where on it the pointer is (above, on or below),
 * then uses that state to paint drag feedback in an UltraTree. During drag-over, the caller passes
 * the node and mouse point to SetDropHighlightNode, which classifies the point and stores the node
 * and the position. ClearDropHighlight resets both. On repaint, DrawElement asks the
 * QueryStateAllowed subscribers whether the stored position may be shown. It then colors the
 * node's text before that text draws, or draws an insertion line over the tree after the tree
 * draws. Nothing is painted unless at least one QueryStateAllowed handler is attached.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace RENLAREL.OblaRo.Base.Controls
{
	/// <summary>
	/// Draw filter class for the spec tree.
	/// </summary>
	public class COCBaseTreeDrawFilter : IUIElementDrawFilter
	{
		#region Class Instance Variables

		#region Drop Highlight Instance Variables

		// indicates the node that will be highlighted on the
		// next draw operation (dragged ontop of)
		private COCBaseTreeNode m_DropHighlightNode = null;

		// the back and fore colors to draw a highlighted node with
		private Color m_BackColorDropHighlight = System.Drawing.Color.White;
		private Color m_ForeColorDropHighlight = System.Drawing.Color.Black;

		// the color of the line drawn when reordering nodes
		private Color m_ForeColorDropLine = System.Drawing.Color.Black;

		// the edge that the drag operation has to come down from the edge of
		// the drop node
		private int m_iEdgeSensitivity;

		// indicates where on the node the drop took place... if its dragged to a point
		// above or below a node, draw a line above or below the node to give the
		// illusion that the node can be inserted above or below the current node
		private EOCTreeDropPositions m_eDropLinePosition;

		// the width of the line drawn
		private int m_iDropLineWidth;
		#endregion Drop Highlight Instance Variables

		#region Events

		/// <summary>
		/// Signature for QueryStateAllowed subscribers; they read the args and may narrow
		/// m_eStatesAllowed to veto the current drop position.
		/// </summary>
		public delegate void QueryStateAllowedHandler(
			object sender,CQueryStateAllowedArgs e);

		/// <summary>
		/// DrawElement fills a new instance before every filtered draw; m_eStatesAllowed starts as
		/// All and is tested bitwise against m_eDropLinePosition after the handlers run.
		/// </summary>
		public class CQueryStateAllowedArgs : EventArgs
		{
			public COCBaseTreeNode m_objNode;
			public EOCTreeDropPositions m_eDropLinePosition;
			public EOCTreeDropPositions m_eStatesAllowed;

			public CQueryStateAllowedArgs() : base()
			{
			}
		}

		/// <summary>
		/// Backing delegate for the QueryStateAllowed event; while it is null, DrawElement paints
		/// nothing.
		/// </summary>
		private QueryStateAllowedHandler OnQueryStateAllowed = null;

		#endregion
		#endregion

		#region Class Constructor
		public COCBaseTreeDrawFilter() : base()
		{
			Initialize();
		}

		#endregion

		#region Class Methods
		private void Initialize()
		{
			// clear drop highlight members
			m_DropHighlightNode = null;
			m_eDropLinePosition = EOCTreeDropPositions.None;
			// These replace the field initializer colors with the current system colors, so a new
			// filter uses Highlight and HighlightText for on-node drops and ControlText for the
			// line.
			m_BackColorDropHighlight = SystemColors.Highlight;
			m_ForeColorDropHighlight = SystemColors.HighlightText;
			m_ForeColorDropLine = SystemColors.ControlText;
			m_iEdgeSensitivity = 0;
			// Width in pixels of the main insertion line; the end ticks are always drawn 1 pixel
			// wide.
			m_iDropLineWidth = 2;
		}

		/// <summary>
		/// Only the node reference is dropped; the colors and the position are kept.
		/// </summary>
		public void Dispose()
		{
			// clear the instance variables drop highlight members
			m_DropHighlightNode = null;
		}

		#region Drop Highlight

		/// <summary>
		/// clears the drop highlight variables
		/// </summary>
		public void ClearDropHighlight()
		{
			// Passing null with None makes DrawElement skip all painting until a node is set
			// again.
			Update(null, EOCTreeDropPositions.None);
		}


		/// <summary>
		/// Sets the drop highlight information for the DragOver operation
		/// </summary>
		/// <param name="objNode"></param>
		/// <param name="objPoint"></param>
		/// <returns></returns>
		public bool SetDropHighlightNode(COCBaseTreeNode objNode, Point objPoint)
		{
			int iEdgeSensitivity;

			// evaluate the drop line position
			EOCTreeDropPositions eDropLinePosition = EOCTreeDropPositions.None;
			// With no node, the position stays None, so Update clears the highlight.
			if (objNode != null)
			{
				// evaluate the position of the mouse with respect to the node
				// so that we can determine where the mouse was dropped
				if (m_iEdgeSensitivity > 0)
					iEdgeSensitivity = m_iEdgeSensitivity;
				else
					iEdgeSensitivity = objNode.Bounds.Height / 3;

				// Example: a node 18 pixels high at Top 100, with EdgeSensitivity 0, gets a band
				// of 6, so Y below 106 is AboveNode, Y above 112 (Bottom 118 minus 6) is
				// BelowNode, and 106 through 112 is OnNode. A band of more than half the height
				// leaves no OnNode range.
				if (objPoint.Y < objNode.Bounds.Top + iEdgeSensitivity)
					eDropLinePosition = EOCTreeDropPositions.AboveNode;
				else if (objPoint.Y > objNode.Bounds.Bottom - iEdgeSensitivity)
					eDropLinePosition = EOCTreeDropPositions.BelowNode;
				else	// on the node itself
					eDropLinePosition = EOCTreeDropPositions.OnNode;
			}

			// set new drop highlight node
			bool bRefreshTree;
			try
			{
				// The result is the opposite of Update's no-change flag; an exception from Update
				// makes this method return true.
				bRefreshTree = !Update(objNode, eDropLinePosition);
			}
			catch
			{
				bRefreshTree = true;
			}
			return bRefreshTree;
		}

		/// <summary>
		/// gets or sets the drop highlight node
		/// </summary>
		public COCBaseTreeNode DropHighlightNode
		{
			get { return m_DropHighlightNode; }
			set
			{
				// Setting the node leaves DropLinePosition untouched, so a caller that sets the
				// node directly must also set the position before anything is drawn.
				if (ReferenceEquals(m_DropHighlightNode, value) == false)
				{
					m_DropHighlightNode = value;
				}
			}
		}

		/// <summary>
		/// the highlight colors to apply to the DropHighlightNode during the next draw operation
		/// </summary>
		public Color BackColorDropHighlight
		{
			set { m_BackColorDropHighlight = value; }
			get { return m_BackColorDropHighlight; }
		}

		public Color ForeColorDropHighlight
		{
			set { m_ForeColorDropHighlight = value; }
			get { return m_ForeColorDropHighlight; }
		}

		public Color ForeColorDropLine
		{
			set { m_ForeColorDropLine = value; }
			get { return m_ForeColorDropLine; }
		}

		public EOCTreeDropPositions DropLinePosition
		{
			set 
			{ 
				if (m_eDropLinePosition != value)
					m_eDropLinePosition = value;
			}
			get { return m_eDropLinePosition; }
		}

		public int DropLineWidth
		{
			set { m_iDropLineWidth = value; }
			get { return m_iDropLineWidth; }
		}
		
		/// <summary>
		/// Measured in pixels; zero or a negative value makes SetDropHighlightNode fall back to one
		/// third of the node's height.
		/// </summary>
		public int EdgeSensitivity
		{
			set { m_iEdgeSensitivity = value; }
			get { return m_iEdgeSensitivity; }
		}


		/// <summary>
		/// updates the drop highlight state and returns the no change indicator
		/// </summary>
		/// <param name="objNode"></param>
		/// <param name="ePosition"></param>
		/// <returns></returns>
		private bool Update(COCBaseTreeNode objNode, EOCTreeDropPositions ePosition)
		{
			// if remaining in drop highlight mode and highlight is the same
			// and still highlighted, skip update
			// The returned flag is true only if the same node (or none) is stored at the same
			// position. Example: with node A stored at OnNode, a call with node B at OnNode, with
			// A at BelowNode, or with no node returns false.
			bool bNoChange = ReferenceEquals(m_DropHighlightNode, objNode) &&
				(ePosition == m_eDropLinePosition);

			// update current state
			m_DropHighlightNode = objNode;
			// Node and position are always overwritten, whatever the returned flag.
			m_eDropLinePosition = ePosition;

			// return indicator
			return (bNoChange);
		}

		#endregion Drop Highlight


		#region Draw Filter
		/// <summary>
		/// The before phase lets the node's text colors change before the text paints; the after
		/// phase lets the line be drawn on top of the finished tree.
		/// </summary>
		DrawPhase IUIElementDrawFilter.GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			// Return the phase for which you need notification. 
			return DrawPhase.BeforeDrawElement | DrawPhase.AfterDrawElement;
		}

		bool IUIElementDrawFilter.DrawElement(DrawPhase drawPhase, 
			ref UIElementDrawParams drawParams)
		{
			// This test runs for every element drawn, so an idle filter does almost no work.
			if (OnQueryStateAllowed == null || 
				m_DropHighlightNode == null ||
				m_eDropLinePosition == EOCTreeDropPositions.None)
			{
				return false;
			}

			// check to see if the state is allowed to be done on the target node
			CQueryStateAllowedArgs args = new CQueryStateAllowedArgs();
			args.m_objNode = m_DropHighlightNode;
			args.m_eDropLinePosition = m_eDropLinePosition;
			args.m_eStatesAllowed = EOCTreeDropPositions.All;
			// Handlers run once per element and per phase, so they are called many times in each
			// repaint.
			OnQueryStateAllowed(this, args);

			// Every bit of the current position must survive the handlers' mask. For example, if a
			// handler removes OnNode while the position is OnNode, neither the highlight nor the
			// line is painted.
			if ((args.m_eStatesAllowed & m_eDropLinePosition) != m_eDropLinePosition)
				return false;

			// Before drawing, check the draw phase of the element 
			// being drawn and the type of element, then take action 
			switch (drawPhase)
			{
				case DrawPhase.BeforeDrawElement:
					OnBeforeDrawElement(ref drawParams);
					break;

				case DrawPhase.AfterDrawElement:
					OnAfterDrawElement(ref drawParams);
					break;
			}

			// Returning false leaves the control's own drawing of the element in place in both
			// phases.
			return false;
		}

		private void OnBeforeDrawElement(ref UIElementDrawParams drawParams)
		{
			// this needs to occur before the row draws itself

			// if reorder only mode, don't color any of the rows
			if ((m_eDropLinePosition & EOCTreeDropPositions.OnNode) != 
				EOCTreeDropPositions.OnNode)
			{
				// A position without the OnNode bit gets only a line from OnAfterDrawElement,
				// never a colored node.
				return;
			}

			// checking to see if the element is the node text element
			UIElement objElement = drawParams.Element;
			if (objElement == null)
				return;

			// check the type of the object cell
			if (objElement.GetType() == typeof(NodeTextUIElement))
			{
				// The element's context node is matched by reference, so only the text element of
				// the highlighted node gets the drop colors.
				UltraTreeNode objNode = (UltraTreeNode)objElement.GetContext(
					typeof(UltraTreeNode));
				if (ReferenceEquals(objNode, m_DropHighlightNode))
				{
					drawParams.AppearanceData.BackColor = m_BackColorDropHighlight;
					drawParams.AppearanceData.ForeColor = m_ForeColorDropHighlight;
				}
			}
		}

		private void OnAfterDrawElement(ref UIElementDrawParams drawParams)
		{
			if (m_DropHighlightNode == null)
				return;

			// do drop reorder line drawing
			bool bAboveNode;
			// AboveNode is tested first, so a position holding both bits draws only the upper
			// line; OnNode alone returns with no line.
			if ((m_eDropLinePosition & EOCTreeDropPositions.AboveNode) == 
				EOCTreeDropPositions.AboveNode)
			{
				bAboveNode = true;
			}
			else if ((m_eDropLinePosition & EOCTreeDropPositions.BelowNode) == 
				EOCTreeDropPositions.BelowNode)
			{
				bAboveNode = false;
			}
			else 
				return;

			UIElement objElement = drawParams.Element;
			if (objElement == null)
				return;

			// The line is drawn once per repaint, on the tree's top-level element, after
			// everything under it has been painted.
			if (objElement.GetType() != typeof(UltraTreeUIElement))
				return;

			using (Pen objPen = new Pen(m_ForeColorDropLine, m_iDropLineWidth))
			{
			Graphics objGraphics = drawParams.Graphics;
			if (objPen == null || objGraphics == null)
				return;

			// get the correct node element for the row
			NodeSelectableAreaUIElement objNodeElement =
				(NodeSelectableAreaUIElement)drawParams.Element.GetDescendant(
				typeof(NodeSelectableAreaUIElement), m_DropHighlightNode);
			// This is null when the highlighted node has no selectable-area element under the tree
			// element, and then nothing is drawn.
			if (objNodeElement == null)
				return;

			UltraTree objTree = (UltraTree)objNodeElement.GetContext(typeof(UltraTree));
			if (objTree == null)
				return;

			// draw a line above or below the node that is highlighted to indicate
			// where a node will be dropped for reordering mode
			Rectangle rectElement = objNodeElement.Rect;
			// The line runs from 4 pixels left of the node's selectable area to 4 pixels left of
			// the right edge of the tree's display rectangle, so it starts at the node's own left
			// edge.
			int iLeft = rectElement.Left - 4;
			Rectangle rectTree = objTree.DisplayRectangle;
			int iRight = rectTree.Right - 4;
			if (bAboveNode == true)
			{
				Rectangle rectBounds = m_DropHighlightNode.Bounds;
				int iTop = rectBounds.Top;
				objGraphics.DrawLine(objPen, iLeft, iTop, iRight, iTop);
				// After the main line, the pen narrows to 1 pixel for end caps. With iTop 40, the
				// outer strokes span 37 to 42 and the strokes one pixel inward span 38 to 41,
				// making a small bracket at each end.
				objPen.Width = 1;
				objGraphics.DrawLine(objPen, iLeft, iTop - 3, iLeft, iTop + 2);
				objGraphics.DrawLine(objPen, iLeft + 1, iTop - 2, iLeft + 1, iTop + 1);
				objGraphics.DrawLine(objPen, iRight, iTop - 3, iRight, iTop + 2);
				objGraphics.DrawLine(objPen, iRight - 1, iTop - 2, iRight - 1, iTop + 1);
			}
			else
			{
				// Same drawing as the branch above, anchored at the bottom edge of the node's
				// bounds.
				int iTop = m_DropHighlightNode.Bounds.Bottom;
				objGraphics.DrawLine(objPen, iLeft, iTop, iRight, iTop);
				objPen.Width = 1;
				objGraphics.DrawLine(objPen, iLeft, iTop - 3, iLeft, iTop + 2);
				objGraphics.DrawLine(objPen, iLeft + 1, iTop - 2, iLeft + 1, iTop + 1);
				objGraphics.DrawLine(objPen, iRight, iTop - 3, iRight, iTop + 2);
				objGraphics.DrawLine(objPen, iRight - 1, iTop - 2, iRight - 1, iTop + 1);
			}
			}
		}

		#endregion Draw Filter

		#endregion

		#region Public Methods

		/// <summary>
		/// Subscribers are stored in the private delegate that DrawElement checks; the filter draws
		/// nothing until one is added.
		/// </summary>
		public event QueryStateAllowedHandler QueryStateAllowed
		{
			add { OnQueryStateAllowed += value; }
			remove { OnQueryStateAllowed -= value; }
		}

		#endregion
	}
}
