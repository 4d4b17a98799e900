/*
 * Keeps an ordered list of DBRelation objects and raises DBRelationAdded or DBRelationDeleted with
 * the relation as sender and null event data. It also supports a structural similarity test and a
 * shallow copy, used when relation routes are collected. The events are not serialized with the
 * list.
 */
using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Daibase Relation Collection Class
	/// </summary>
	[Serializable]
	public class DBRelationCollection : System.Collections.CollectionBase
	{
		[field:NonSerialized]
		
		public event EventHandler DBRelationAdded;
		[field:NonSerialized]
		public event EventHandler DBRelationDeleted;
		
		public DBRelationCollection()
		{
		}

		public DBRelation this[int index]
			{
				get {  return( (DBRelation) List[index] );}
				
				set {  List[index] = value;
						if(DBRelationAdded!=null)
							DBRelationAdded(value,null);
					}
			}
	
			public void Add(DBRelation value)
			{
				List.Add(value);
				if(DBRelationAdded!=null)
					DBRelationAdded(value,null);
			}
			public void AddRange(DBRelation[] value)
			{
				for (int i = 0; i < value.Length; i++)
				{
					Add(value[i]);				
				}
			}

			public int IndexOf(DBRelation value)
			{
				return(List.IndexOf(value));
			}

			public void Insert(int index, DBRelation value)
			{
				List.Insert(index,value);
				if(DBRelationAdded!=null)
					DBRelationAdded(value,null);
			}

			public void Remove(DBRelation value)
			{
				List.Remove(value);
				if(DBRelationDeleted!=null)
					DBRelationDeleted(value,null);
			}
			public void RemoveAt(int Index)
			{
				this.Remove((DBRelation)this[Index]);
			}
			
			public bool Contains(DBRelation value)
			{
				return(List.Contains(value));
			}

		/// <summary>
		/// Two relations are similar when they have the same knowledge-blocks flag, the same parent
		/// and child table references, and the same column references in the same order on both
		/// sides.
		/// </summary>
		public bool ContainsSimilar(DBRelation value)
		{
			for(int i=0;i<this.Count;i++)
			{
				if(this[i].IsKnowledgeBlocksRelation==value.IsKnowledgeBlocksRelation && this[i].ParentTable==value.ParentTable && this[i].ChildTable==value.ChildTable)
				{
					// The count check comes first, so the element-by-element loops below never
					// index past the end of the other relation's lists.
					bool areSimilar=this[i].ParentColumns.Count==value.ParentColumns.Count && this[i].ChildColumns.Count==value.ChildColumns.Count;
					for(int j=0;areSimilar && j<this[i].ParentColumns.Count;j++)
					{
						if(this[i].ParentColumns[j]!=value.ParentColumns[j])
						{
							areSimilar=false;
							break;
						}
					}
					if(areSimilar)
					{
						for(int j=0;j<this[i].ChildColumns.Count;j++)
						{
							if(this[i].ChildColumns[j]!=value.ChildColumns[j])
							{
								areSimilar=false;
								break;
							}
						}
					}
					if(areSimilar)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Shallow copy: the new list holds the same relation objects, and no event handlers are
		/// carried over. The copy's Add raises nothing, because the new list has no listeners.
		/// </summary>
		public DBRelationCollection CopyOfCollection()
		{
			
			DBRelationCollection newCollection=new DBRelationCollection();

			for(int i=0;i<this.Count;i++)
			{
				newCollection.Add(this[i]);
			}
			return newCollection;
		}
		/// <summary>
		/// Writes the relation names to debug output, e.g. "[R1, R2]", or "[ ]" when empty.
		/// </summary>
		public void PrintPath()
        {
            if (Count > 0)
            {
                System.Diagnostics.Debug.Write("[");
                for (int i = 0; i < Count - 1; i++)
                    System.Diagnostics.Debug.Write(this[i].RelationName + ", ");
                System.Diagnostics.Debug.Write(this[Count - 1].RelationName);
                System.Diagnostics.Debug.Write("]");
                System.Diagnostics.Debug.WriteLine("");
            }
            else
                System.Diagnostics.Debug.WriteLine("[ ]");
        }
	}
}
