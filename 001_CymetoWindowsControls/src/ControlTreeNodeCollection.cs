/*
 * Keeps the child nodes of a tree node in a list and keeps two extra structures in step with it: a
 * pre-order linked chain across the whole tree, and the panels and buttons hosted on the owning
 * tree view. Add and Insert place the node, raise the parent-setting event, splice it into the
 * chain, then raise the added event. Remove reverses this: it takes the subtree's controls off the
 * tree view, records where the deletion happened, cuts the subtree out of the chain and clears
 * selection and tree view on every node in it. Clear removes through Remove, so each node goes
 * through the same teardown.
 */
using System;
using System.Collections;

namespace Cymeto.Windows.Controls
{
	public class ControlTreeNodeCollection : CollectionBase
	{
		public ControlTreeNode this[int index]
		{
			get
			{
				return((ControlTreeNode)List[index]);
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Raised with the node as sender and null event args; the two SetParent events fire before
		/// the chain is relinked, the Added and Deleted events after.
		/// </summary>
		internal event EventHandler ControlTreeNodeAdded;
		internal event EventHandler ControlTreeNodeAddedSetParent;
		internal event EventHandler ControlTreeNodeRemoveSetParent;
		internal event EventHandler ControlTreeNodeDeleted;
		public ControlTreeNodeCollection()
		{
		}
		public void Add(ControlTreeNode value)
		{
			List.Add(value);
			value.CurrentCollection = this;
			if(ControlTreeNodeAddedSetParent != null)
				ControlTreeNodeAddedSetParent(value,null);
			// Splices into the chain only after the parent-setting event, since the node's
			// computed predecessor depends on where it sits in the tree.
			CalcPreOrderPreviousAndNextNode(value);
			if(ControlTreeNodeAdded != null)
				ControlTreeNodeAdded(value,null);
		}
		public void AddRange(ControlTreeNode[] value)
		{
			for(int x=0;x<value.Length;x++)
				Add(value[x]);
		}
		public int IndexOf(ControlTreeNode value)
		{
			return(List.IndexOf(value));
		}
		public void Insert(int index, ControlTreeNode value)
		{
			List.Insert(index, value);
			value.CurrentCollection = this;
			if(ControlTreeNodeAddedSetParent != null)
				ControlTreeNodeAddedSetParent(value,null);
			CalcPreOrderPreviousAndNextNode(value);
			if(ControlTreeNodeAdded != null)
				ControlTreeNodeAdded(value,null);
		}
		public void Remove(ControlTreeNode value)
		{
			if(value.TreeView != null)
			{
				// Layout is suspended while the whole subtree's panels and buttons are removed, so
				// the tree view lays out once rather than once per control.
				value.TreeView.SuspendLayout();
				RemovePanelAndButton(value);
				value.TreeView.ResumeLayout();
				// now set the right Next node
				if(value.TreeView != null)
				{
					value.TreeView.DeletedNodeParent = value.Parent;
					// Find the nearest node, starting at value and going up, that has a next sibling
					ControlTreeNode currentNode = value;
					// Example: removing the last child of a node whose parent has a next sibling S
					// climbs one level and stores S as DeletedNodeNext.
					while(currentNode != null && currentNode.NextNode == null)
						currentNode = currentNode.Parent;
					if(currentNode == null)
						value.TreeView.DeletedNodeNext = null;
					else
						value.TreeView.DeletedNodeNext = currentNode.NextNode;
				}
			}
			ControlTreeNode previousNode = value.TraversalPreOrderPrevNode;
			if(previousNode == null && Count > 1)
			{
				previousNode = this[1];
				previousNode.SetTraversalPreOrderPrevNode = null;
			}
			List.Remove(value);
			if(ControlTreeNodeRemoveSetParent != null)
				ControlTreeNodeRemoveSetParent(value,null);

			// Set the PreOrderTraversal Nodes
			value.SetTraversalPreOrderPrevNode = null;
			ControlTreeNode temp = value;
			while(temp.Nodes.Count > 0)
				temp = temp.Nodes[temp.Nodes.Count-1];
			temp.SetTraversalPreOrderNextNode = null;

			// Deselect the node or it's decendents
			if(value.IsSelected)
				value.SetSelected=false;
			value.SetTreeView = null;
			ControlTreeNode removedNode = value;
			while(value.TraversalPreOrderNextNode != null)
			{
				value = value.TraversalPreOrderNextNode;
				if(value.IsSelected)
					value.SetSelected=false;
				value.SetTreeView = null;
			}
			// set the node prevorder
			if(previousNode != null)
			{
				// Asks the node for its computed successor now that the removed subtree is gone,
				// then points that successor's back link here.
				previousNode.SetTraversalPreOrderNextNode = previousNode.GetTraversalPreOrderNextNode;
				if(previousNode.TraversalPreOrderNextNode != null)
					previousNode.TraversalPreOrderNextNode.SetTraversalPreOrderPrevNode = previousNode;
			}
			if(ControlTreeNodeDeleted != null)
				ControlTreeNodeDeleted(removedNode,null);
		}
		public void RemoveAt(int Index)
		{
			Remove(this[Index]);
		}
		private void RemovePanelAndButton(ControlTreeNode value)
		{
			// Recurses into children first, so every descendant's panel and button leave the tree
			// view along with this node's.
			for(int childNodeCount = 0; childNodeCount < value.Nodes.Count; childNodeCount++)
				RemovePanelAndButton(value.Nodes[childNodeCount]);
			value.TreeView.Controls.Remove(value.Panel);
			value.TreeView.Controls.Remove(value.ButtonExpandCollapse);
		}
		public bool Contains(ControlTreeNode value)
		{
			return(List.Contains(value));
		}
		public void Clear()
		{
			// Always removes index 0 through Remove, so each node gets the full teardown; the list
			// shrinks on each pass, so the loop ends.
			while(Count > 0)
				Remove((ControlTreeNode)List[0]);
		}
		protected override void OnValidate(Object value)
		{
			// An exact type comparison, so instances of classes derived from ControlTreeNode are
			// rejected too.
			if(value.GetType() != typeof(ControlTreeNode))
			{
				throw new ArgumentException("value must be of type ControlTreeNode.", "value");
			}  
		}
		private void CalcPreOrderPreviousAndNextNode(ControlTreeNode value)
		{
			ControlTreeNode previousNode = value.GetTraversalPreOrderPrevNode;
			if(previousNode != null)
			{
				// Example: adding C where A precedes B sets A to C and C to A, then links B to its
				// own computed predecessor, which may be C or C's last descendant.
				ControlTreeNode nextNode = previousNode.TraversalPreOrderNextNode;
				previousNode.SetTraversalPreOrderNextNode = value;
				value.SetTraversalPreOrderPrevNode = previousNode;
				if(nextNode != null)
				{
					ControlTreeNode prevPreviousNode = nextNode.GetTraversalPreOrderPrevNode;
					prevPreviousNode.SetTraversalPreOrderNextNode = nextNode;
					nextNode.SetTraversalPreOrderPrevNode = prevPreviousNode;
				}
			}	
		}
	}
}
