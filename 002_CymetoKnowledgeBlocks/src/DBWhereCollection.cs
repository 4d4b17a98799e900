using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Collection of DBWhere objects: the filters and sub-clauses that an AND/OR DBWhere joins.
	/// </summary>
	[Serializable]
	public class DBWhereCollection : System.Collections.CollectionBase
	{
		public DBWhere this[int index]
		{
			get { return (DBWhere)List[index]; }
		}

		public void Add(DBWhere value)
		{
			List.Add(value);
		}
	}
}
