/*
 * Wraps a hosted control in an auto-sizing FlowLayoutPanel and pairs it with a small
 * expand/collapse button, and the owning ControlTreeView places both. The node listens to its
 * child collection so that each child gets this node as parent and the view hears about additions
 * and deletions. Mouse-downs from the panel and its controls go to the view, which selects the
 * node. The view pushes its own reference and the selection state in through the internal setters,
 * and each setter repaints the panel. Most handlers do nothing until treeView is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.Windows.Controls
{
	/// <summary>
	/// A node of a ControlTreeView that shows a hosted control (or a text label) in its Panel.
	/// </summary>
	public class ControlTreeNode
	{
		/// <summary>
		/// The constructor subscribes to this collection's events so that nodes added to it are
		/// parented to this node.
		/// </summary>
		private ControlTreeNodeCollection nodes = new ControlTreeNodeCollection();
		private ControlTreeNode parent;
		private ControlTreeView treeView;
		private ControlTreeNode preOrderPrevNode;
		private ControlTreeNode preOrderNextNode;
		private FlowLayoutPanel panel = new FlowLayoutPanel();
		private Label buttonExpandCollapse = new Label();
		private bool isSelected;
		/// <summary>
		/// ControlTreeView lays out and draws this node's children only while this is true.
		/// </summary>
		private bool expanded = true;
		/// <summary>
		/// Needed to find siblings. While it is null, NextNode returns null and the previous-node
		/// getter returns parent, but Remove needs it set.
		/// </summary>
		internal ControlTreeNodeCollection CurrentCollection;
		public object Tag;

		public ControlTreeNode(Control control)
		{
			panel.AutoSize = true;
			panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			panel.WrapContents = false;
			panel.Controls.Add(control);
			panel.Paint += new PaintEventHandler(Panel_Paint);
			panel.SizeChanged += new EventHandler(Panel_SizeChanged);
			// Runs after the control is added, so the control and its current children are hooked.
			// Controls added later through Controls raise no node mouse-down.
			HookMouseDown(panel);
			// The 9×9 size matches the 0..8 square drawn in ButtonExpandCollapse_Paint.
			buttonExpandCollapse.Size = new Size(9, 9);
			buttonExpandCollapse.BackColor = Color.White;
			buttonExpandCollapse.Paint += new PaintEventHandler(ButtonExpandCollapse_Paint);
			buttonExpandCollapse.Click += new EventHandler(ButtonExpandCollapse_Click);
			nodes.ControlTreeNodeAddedSetParent += new EventHandler(Nodes_AddedSetParent);
			nodes.ControlTreeNodeRemoveSetParent += new EventHandler(Nodes_RemoveSetParent);
			nodes.ControlTreeNodeAdded += new EventHandler(Nodes_Added);
			nodes.ControlTreeNodeDeleted += new EventHandler(Nodes_Deleted);
		}
		public ControlTreeNode(string text) : this(new Label { Text = text, AutoSize = true })
		{
		}

		#region Properties
		public ControlTreeNodeCollection Nodes
		{
			get { return(nodes); }
		}
		public ControlTreeNode Parent
		{
			get { return(parent); }
		}
		/// <summary>
		/// The next sibling, or null.
		/// </summary>
		public ControlTreeNode NextNode
		{
			get
			{
				// With three siblings and this node at index 2, index + 1 is 3, which equals
				// Count, so the result is null.
				int index = (CurrentCollection == null ? -1 : CurrentCollection.IndexOf(this));
				if(index < 0 || index + 1 >= CurrentCollection.Count)
					return(null);
				return(CurrentCollection[index + 1]);
			}
		}
		public ControlTreeView TreeView
		{
			get { return(treeView); }
		}
		public Control.ControlCollection Controls
		{
			get { return(panel.Controls); }
		}
		public bool IsSelected
		{
			get { return(isSelected); }
		}
		public FlowLayoutPanel Panel
		{
			get { return(panel); }
		}
		public Label ButtonExpandCollapse
		{
			get { return(buttonExpandCollapse); }
		}
		internal bool Expanded
		{
			get { return(expanded); }
		}
		internal ControlTreeView SetTreeView
		{
			set
			{
				treeView = value;
				// Repaint, because the selected back colour is read from the tree view.
				UpdatePanel();
			}
		}
		internal bool SetSelected
		{
			set
			{
				isSelected = value;
				// The view's SelectedNode setter stores the new node before deselecting the old
				// one, so this check fails there and the two setters do not recurse.
				if(!value && treeView != null && treeView.SelectedNode == this)
					treeView.SelectedNode = null;
				UpdatePanel();
			}
		}
		#endregion

		#region Pre-order traversal
		/// <summary>
		/// The stored links, kept by ControlTreeNodeCollection.
		/// </summary>
		public ControlTreeNode TraversalPreOrderPrevNode
		{
			get { return(preOrderPrevNode); }
		}
		public ControlTreeNode TraversalPreOrderNextNode
		{
			get { return(preOrderNextNode); }
		}
		internal ControlTreeNode SetTraversalPreOrderPrevNode
		{
			set { preOrderPrevNode = value; }
		}
		internal ControlTreeNode SetTraversalPreOrderNextNode
		{
			set { preOrderNextNode = value; }
		}
		/// <summary>
		/// The links computed from the tree: the previous sibling's last descendant or the parent.
		/// </summary>
		internal ControlTreeNode GetTraversalPreOrderPrevNode
		{
			get
			{
				int index = (CurrentCollection == null ? -1 : CurrentCollection.IndexOf(this));
				// Index 0, or no collection, gives the parent, which is null for a root.
				if(index < 1)
					return(parent);
				ControlTreeNode node = CurrentCollection[index - 1];
				// If the previous sibling A has children A1 and A2, and A2 has A2a, the loop ends
				// on A2a.
				while(node.Nodes.Count > 0)
					node = node.Nodes[node.Nodes.Count - 1];
				return(node);
			}
		}
		/// <summary>
		/// The first child, or the next sibling of the nearest node, going up, that has one.
		/// </summary>
		internal ControlTreeNode GetTraversalPreOrderNextNode
		{
			get
			{
				if(nodes.Count > 0)
					return(nodes[0]);
				ControlTreeNode node = this;
				// Climbs until an ancestor has a next sibling. A null result means this node is
				// last in pre-order.
				while(node != null && node.NextNode == null)
					node = node.Parent;
				return(node == null ? null : node.NextNode);
			}
		}
		#endregion

		public void Remove()
		{
			CurrentCollection.Remove(this);
		}

		private void UpdatePanel()
		{
			// Color.Empty restores the panel's default back colour when it is not selected or not
			// in a view.
			panel.BackColor = (isSelected && treeView != null ? treeView.SelectedBackColor : Color.Empty);
			panel.Invalidate();
		}

		private void HookMouseDown(Control control)
		{
			control.MouseDown += new MouseEventHandler(Control_MouseDown);
			// Recurses so that nested controls also report mouse-downs.
			for(int i = 0; i < control.Controls.Count; i++)
				HookMouseDown(control.Controls[i]);
		}

		#region Event handlers
		private void Nodes_AddedSetParent(object sender, EventArgs e)
		{
			((ControlTreeNode)sender).parent = this;
		}
		private void Nodes_RemoveSetParent(object sender, EventArgs e)
		{
			((ControlTreeNode)sender).parent = null;
		}
		private void Nodes_Added(object sender, EventArgs e)
		{
			if(treeView != null)
				treeView.NodeAdded(sender, e);
		}
		private void Nodes_Deleted(object sender, EventArgs e)
		{
			if(treeView != null)
				treeView.UpdateTree();
		}
		private void Control_MouseDown(object sender, MouseEventArgs e)
		{
			if(treeView != null)
				treeView.NodeMouseDownRaise(this, e);
		}
		private void Panel_SizeChanged(object sender, EventArgs e)
		{
			// Nodes below have to move when this panel grows or shrinks.
			if(treeView != null)
				treeView.UpdateTree();
		}
		private void Panel_Paint(object sender, PaintEventArgs e)
		{
			if(isSelected && treeView != null && treeView.ShowNodeBorder)
			{
				Padding p = panel.Padding;
				using(Region border = new Region(panel.ClientRectangle))
				using(Brush brush = new SolidBrush(treeView.NodeBorderColor))
				{
					// Leaves only a frame as thick as the padding. A 100×30 panel with padding 1
					// excludes 98×28 at (1,1), which leaves a 1-pixel border.
					border.Exclude(new Rectangle(p.Left, p.Top, panel.Width - p.Horizontal, panel.Height - p.Vertical));
					e.Graphics.FillRegion(brush, border);
				}
			}
		}
		private void ButtonExpandCollapse_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, 8, 8);
			// A minus sign; when collapsed, the vertical stroke below turns it into a plus.
			e.Graphics.DrawLine(Pens.Black, 2, 4, 6, 4);
			if(!expanded)
				e.Graphics.DrawLine(Pens.Black, 4, 2, 4, 6);
		}
		private void ButtonExpandCollapse_Click(object sender, EventArgs e)
		{
			expanded = !expanded;
			buttonExpandCollapse.Invalidate();
			// Relayout hides or shows the descendants' panels and buttons.
			if(treeView != null)
				treeView.UpdateTree();
		}
		#endregion
	}
}
