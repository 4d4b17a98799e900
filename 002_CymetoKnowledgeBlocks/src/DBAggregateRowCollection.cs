using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Collection of the aggregates (summary items, grid columns, parallel dimensions) that a query selects.
	/// </summary>
	[Serializable]
	public class DBAggregateRowCollection : System.Collections.CollectionBase
	{
		// Saved with the document: DBAggregateSummary subscribes only in its constructor.
		public event EventHandler DBAggregateRowAdded;

		public DBAggregateItem this[int index]
		{
			get { return (DBAggregateItem)List[index]; }
		}

		public void Add(DBAggregateItem value)
		{
			List.Add(value);
			if (DBAggregateRowAdded != null)
				DBAggregateRowAdded(value, null);
		}

		/// <summary>
		/// Whether an item with the same tag is in the collection: the tag names the aggregate
		/// (function, table and column) in the summary text, so two items with one tag are the same.
		/// </summary>
		public bool ContainsSame(DBAggregateItem value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].AggregateTag == value.AggregateTag)
					return true;
			}
			return false;
		}
	}
}
