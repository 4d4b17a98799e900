using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cymeto.Windows.Controls
{
	/// <summary>
	/// A tree whose nodes host controls. Each node's Panel is laid out below the one before it,
	/// indented per level, with an expand/collapse button before the nodes that have children.
	/// </summary>
	[Designer(typeof(ControlTreeViewDesigner))]
	public class ControlTreeView : ScrollableControl
	{
		public enum TreeLayoutEnumeration
		{
			Vertical
		}

		private ControlTreeNodeCollection nodes = new ControlTreeNodeCollection();
		private ControlTreeNode selectedNode;
		private int distanceBetweenNodes = 2;
		private int indent = 16;
		private Color lineColor = Color.Gray;
		private DashStyle lineDashStyle = DashStyle.Solid;
		private Color nodeBorderColor = Color.Black;
		private FlowDirection nodeLayoutFlowDirection = FlowDirection.LeftToRight;
		private Padding nodeSelectBorderWidth = new Padding(1);
		private Color selectedBackColor = Color.LightSkyBlue;
		private bool showLines = true;
		private bool showNodeBorder;
		private bool showRootLines = true;
		private TreeLayoutEnumeration treeLayout = TreeLayoutEnumeration.Vertical;
		/// <summary>
		/// Set by ControlTreeNodeCollection.Remove: the parent and the following node of the branch
		/// that it removes.
		/// </summary>
		internal ControlTreeNode DeletedNodeParent;
		internal ControlTreeNode DeletedNodeNext;

		public event EventHandler AfterSelect;
		/// <summary>
		/// Raised with the node as sender.
		/// </summary>
		public event MouseEventHandler NodeMouseDown;

		public ControlTreeView()
		{
			DoubleBuffered = true;
			AutoScroll = true;
			nodes.ControlTreeNodeAdded += new EventHandler(NodeAdded);
			nodes.ControlTreeNodeDeleted += new EventHandler(NodeDeleted);
		}

		#region Properties
		public ControlTreeNodeCollection Nodes
		{
			get
			{
				return(nodes);
			}
		}
		public ControlTreeNode SelectedNode
		{
			get
			{
				return(selectedNode);
			}
			set
			{
				if(value == selectedNode)
					return;
				ControlTreeNode oldNode = selectedNode;
				selectedNode = value;
				if(oldNode != null)
					oldNode.SetSelected = false;
				if(value != null)
				{
					value.SetSelected = true;
					if(AfterSelect != null)
						AfterSelect(this, EventArgs.Empty);
				}
			}
		}
		public int DistanceBetweenNodes
		{
			get { return(distanceBetweenNodes); }
			set { distanceBetweenNodes = value; UpdateTree(); }
		}
		public int Indent
		{
			get { return(indent); }
			set { indent = value; UpdateTree(); }
		}
		public Color LineColor
		{
			get { return(lineColor); }
			set { lineColor = value; Invalidate(); }
		}
		public DashStyle LineDashStyle
		{
			get { return(lineDashStyle); }
			set { lineDashStyle = value; Invalidate(); }
		}
		public Color NodeBorderColor
		{
			get { return(nodeBorderColor); }
			set { nodeBorderColor = value; UpdateTree(); }
		}
		public FlowDirection NodeLayoutFlowDirection
		{
			get { return(nodeLayoutFlowDirection); }
			set { nodeLayoutFlowDirection = value; UpdateTree(); }
		}
		public Padding NodeSelectBorderWidth
		{
			get { return(nodeSelectBorderWidth); }
			set { nodeSelectBorderWidth = value; UpdateTree(); }
		}
		public Color SelectedBackColor
		{
			get { return(selectedBackColor); }
			set { selectedBackColor = value; if(selectedNode != null) selectedNode.SetSelected = true; }
		}
		public bool ShowLines
		{
			get { return(showLines); }
			set { showLines = value; Invalidate(); }
		}
		public bool ShowNodeBorder
		{
			get { return(showNodeBorder); }
			set { showNodeBorder = value; UpdateTree(); }
		}
		public bool ShowRootLines
		{
			get { return(showRootLines); }
			set { showRootLines = value; Invalidate(); }
		}
		public TreeLayoutEnumeration TreeLayout
		{
			get { return(treeLayout); }
			set { treeLayout = value; UpdateTree(); }
		}
		#endregion

		#region Layout and painting
		/// <summary>
		/// Places every node's panel and button, top-down in pre-order; collapsed branches are hidden.
		/// </summary>
		internal void UpdateTree()
		{
			PerformLayout();
			Invalidate();
		}
		/// <summary>
		/// The nodes are placed in every layout pass, after the base layout, which under Mono can put
		/// a newly added panel back at its first location.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			int y = Padding.Top;
			LayoutNodes(nodes, 0, true, ref y);
		}
		private void LayoutNodes(ControlTreeNodeCollection nodes, int level, bool visible, ref int y)
		{
			for(int i = 0; i < nodes.Count; i++)
			{
				ControlTreeNode node = nodes[i];
				node.Panel.FlowDirection = nodeLayoutFlowDirection;
				node.Panel.Padding = (showNodeBorder ? nodeSelectBorderWidth : Padding.Empty);
				node.Panel.Visible = visible;
				node.Panel.Location = new Point(AutoScrollPosition.X + Padding.Left + (level + 1) * indent, AutoScrollPosition.Y + y);
				node.ButtonExpandCollapse.Visible = visible && node.Nodes.Count > 0;
				node.ButtonExpandCollapse.Location = new Point(node.Panel.Left - indent / 2 - 4, node.Panel.Top + node.Panel.Height / 2 - 4);
				if(visible)
					y += node.Panel.Height + distanceBetweenNodes;
				LayoutNodes(node.Nodes, level + 1, visible && node.Expanded, ref y);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using(Pen pen = new Pen(lineColor))
			{
				pen.DashStyle = lineDashStyle;
				DrawLines(e.Graphics, pen, nodes, null);
			}
		}
		/// <summary>
		/// For each node a line from the column of its button to its panel, and a line up that
		/// column to the node before it (or to the parent's panel).
		/// </summary>
		private void DrawLines(Graphics graphics, Pen pen, ControlTreeNodeCollection nodes, ControlTreeNode parent)
		{
			if(parent == null ? !showRootLines : !showLines)
				return;
			int top = (parent == null ? int.MinValue : parent.Panel.Bottom);
			for(int i = 0; i < nodes.Count; i++)
			{
				Rectangle bounds = nodes[i].Panel.Bounds;
				int x = bounds.Left - indent / 2;
				int y = bounds.Top + bounds.Height / 2;
				graphics.DrawLine(pen, x, y, bounds.Left, y);
				if(top != int.MinValue)
					graphics.DrawLine(pen, x, top, x, y);
				top = y;
			}
			for(int i = 0; i < nodes.Count; i++)
				if(nodes[i].Expanded)
					DrawLines(graphics, pen, nodes[i].Nodes, nodes[i]);
		}
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}
		#endregion

		#region Nodes and mouse
		internal void NodeAdded(object sender, EventArgs e)
		{
			AddNodeControls((ControlTreeNode)sender);
			UpdateTree();
		}
		private void NodeDeleted(object sender, EventArgs e)
		{
			UpdateTree();
		}
		private void AddNodeControls(ControlTreeNode node)
		{
			node.SetTreeView = this;
			Controls.Add(node.Panel);
			Controls.Add(node.ButtonExpandCollapse);
			for(int i = 0; i < node.Nodes.Count; i++)
				AddNodeControls(node.Nodes[i]);
		}
		internal void NodeMouseDownRaise(ControlTreeNode node, MouseEventArgs e)
		{
			SelectedNode = node;
			if(NodeMouseDown != null)
				NodeMouseDown(node, e);
		}
		#endregion
	}
}
