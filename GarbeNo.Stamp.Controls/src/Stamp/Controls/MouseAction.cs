/*
 * Holds what a mouse gesture would do. It stores a cursor action plus, depending on the
 * constructor used, an edge or a side. Whichever of those is not given keeps its enum zero value,
 * and all three can be changed afterwards through the properties.
 */
using System;

namespace GarbeNo.Stamp.Controls
{
	public class MouseAction
	{
		private CursorAction action;
		private Side side = 0;
		private Edge edge = 0;

		public MouseAction()
		{
			
		}

		public MouseAction(CursorAction action)
		{
			this.action = action;
		}

		public MouseAction(CursorAction action, Edge edge)
		{
			this.action  = action;
			this.edge    = edge;
		}

		public MouseAction(CursorAction action, Side side)
		{
			this.action  = action;
			this.side    = side;
		}

		public CursorAction Action
		{
			get {return this.action;}
			set {this.action = value;}
		}

		public Side Side
		{
			get {return this.side;}
			set {this.side = value;}
		}

		public Edge Edge
		{
			get {return this.edge;}
			set {this.edge = value;}
		}
	}
}
