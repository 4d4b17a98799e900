/*
 * Checks a tree whose nodes host controls. The first test unlinks a branch from its siblings and
 * checks pre-order traversal and selection; the second checks how node panels are stacked by
 * indent and spacing; the third checks that a mouse press inside a hosted control selects its
 * node. Each test builds its own view and nodes, so the tests share no state.
 */
using System.Windows.Forms;
using Cymeto.Windows.Controls;
using Xunit;

namespace Cymeto.Tests
{
	public class ControlTreeViewTests
	{
		/// <summary>
		/// A Label whose Down method raises the protected OnMouseDown as a left press at 0,0, so a
		/// test can press inside a hosted control without a real mouse.
		/// </summary>
		class Clicky : Label
		{
			public void Down()
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			}
		}

		[Fact]
		public void RemovingMiddleBranchRelinksTreeAndClearsSelection()
		{
			ControlTreeView view = new ControlTreeView();
			ControlTreeNode r = new ControlTreeNode("r"), a = new ControlTreeNode("a"), b = new ControlTreeNode("b"),
				b1 = new ControlTreeNode("b1"), b2 = new ControlTreeNode("b2"), c = new ControlTreeNode("c"), r2 = new ControlTreeNode("r2");
			b.Nodes.Add(b1);
			b.Nodes.Add(b2);
			view.Nodes.Add(r);
			view.Nodes.Add(r2);
			r.Nodes.Add(a);
			r.Nodes.Add(c);
			// Inserting b at index 1, after its children are attached, puts it between a and c;
			// the asserts below check that the whole subtree joined the view and that pre-order
			// runs r, a, b, b1, b2, c, r2.
			r.Nodes.Insert(1, b);
			Assert.Same(view, b2.TreeView);
			Assert.Same(r, b.Parent);
			Assert.Same(b, a.NextNode);
			Assert.Same(b, a.TraversalPreOrderNextNode);
			Assert.Same(c, b2.TraversalPreOrderNextNode);
			Assert.Same(b2, c.TraversalPreOrderPrevNode);
			Assert.Same(r2, c.TraversalPreOrderNextNode);
			// A descendant of b is selected, so removing b must also clear the view's selection.
			view.SelectedNode = b1;

			r.Nodes.Remove(b);

			Assert.Null(b.Parent);
			Assert.Null(b1.TreeView);
			Assert.Null(view.SelectedNode);
			Assert.False(b1.IsSelected);
			Assert.False(view.Controls.Contains(b1.Panel));
			Assert.Same(c, a.NextNode);
			Assert.Same(c, a.TraversalPreOrderNextNode);
			Assert.Same(a, c.TraversalPreOrderPrevNode);
			Assert.Same(r2, c.TraversalPreOrderNextNode);
		}

		[Fact]
		public void LayoutStacksNodesIndentedAndClosesGapOnRemove()
		{
			ControlTreeView view = new ControlTreeView { Indent = 20, DistanceBetweenNodes = 5 };
			ControlTreeNode r = new ControlTreeNode("r"), a = new ControlTreeNode("a"), r2 = new ControlTreeNode("r2");
			view.Nodes.Add(r);
			r.Nodes.Add(a);
			view.Nodes.Add(r2);
			// With Indent 20 and DistanceBetweenNodes 5, a child sits 20 right of its parent, and
			// each panel starts 5 below the bottom of the one above it.
			Assert.Equal(r.Panel.Left + 20, a.Panel.Left);
			Assert.Equal(r.Panel.Bottom + 5, a.Panel.Top);
			Assert.Equal(a.Panel.Bottom + 5, r2.Panel.Top);
			Assert.True(r.ButtonExpandCollapse.Visible);

			a.Remove();

			Assert.Equal(r.Panel.Bottom + 5, r2.Panel.Top);
			// r has just lost its only child, so its expand button hides again.
			Assert.False(r.ButtonExpandCollapse.Visible);
		}

		[Fact]
		public void MouseDownInHostedControlSelectsNode()
		{
			ControlTreeView view = new ControlTreeView();
			Clicky clicky = new Clicky();
			ControlTreeNode node = new ControlTreeNode(new Panel { Controls = { clicky } });
			view.Nodes.Add(new ControlTreeNode("root"));
			view.Nodes[0].Nodes.Add(node);
			ControlTreeNode selected = null;
			object sender = null;
			view.AfterSelect += (s, e) => selected = view.SelectedNode;
			view.NodeMouseDown += (s, e) => sender = s;

			clicky.Down();

			// Both handlers see the node whose panel holds the pressed label, and NodeMouseDown
			// passes that node as its sender.
			Assert.Same(node, selected);
			Assert.Same(node, sender);
			Assert.True(node.IsSelected);
		}
	}
}
