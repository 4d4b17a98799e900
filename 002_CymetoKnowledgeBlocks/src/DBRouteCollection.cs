using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Collection of routes: each route is a DBRelationCollection that links a set of tables.
	/// </summary>
	[Serializable]
	public class DBRouteCollection : System.Collections.CollectionBase
	{
		public DBRelationCollection this[int index]
		{
			get { return (DBRelationCollection)List[index]; }
		}

		public void Add(DBRelationCollection value)
		{
			List.Add(value);
		}

		/// <summary>
		/// The most preferred routes: the shortest ones and, among those, the ones with the
		/// fewest outer (non-Equal) relations.
		/// </summary>
		public DBRouteCollection BestRoute
		{
			get
			{
				DBRouteCollection best = new DBRouteCollection();
				int bestLength = int.MaxValue;
				int bestOuterJoins = int.MaxValue;
				for (int i = 0; i < Count; i++)
				{
					int outerJoins = 0;
					for (int j = 0; j < this[i].Count; j++)
					{
						if (this[i][j].TableRelationType != TableRelationTypeEnum.Equal)
							outerJoins++;
					}
					if (this[i].Count < bestLength || (this[i].Count == bestLength && outerJoins < bestOuterJoins))
					{
						best.Clear();
						bestLength = this[i].Count;
						bestOuterJoins = outerJoins;
					}
					if (this[i].Count == bestLength && outerJoins == bestOuterJoins)
						best.Add(this[i]);
				}
				return best;
			}
		}
	}
}
