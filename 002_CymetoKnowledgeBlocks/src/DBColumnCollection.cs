/*
 * Keeps an ordered list of DBColumn objects and raises DBColumnAdded when a column is stored
 * through Add, AddRange, Insert or the indexer. It raises DBColumnDeleted when a column is
 * removed, passing the column as sender and null event data. Lookups compare by reference, by
 * name, by name and type, or by name, type and position.
 */
using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// This Class is a collection of Column objects
	/// </summary>
	[Serializable]
	public class DBColumnCollection : System.Collections.CollectionBase
	{
	
		//constructor
		public DBColumnCollection()
		{
		
		}
	
		//Event topics
		public event EventHandler DBColumnAdded;
		public event EventHandler DBColumnDeleted;
		
		/// <summary>
		/// Replacing an entry raises only DBColumnAdded for the new column. The replaced column
		/// gets no DBColumnDeleted.
		/// </summary>
		public DBColumn this[int index]
			{
				get {  return( (DBColumn) List[index] );}
				set {  List[index] = value; 
					   if(DBColumnAdded!=null)
						DBColumnAdded(value,null);
				}
			}

		public void Add(DBColumn value)
		{
			List.Add(value);
			if(DBColumnAdded!=null)
				DBColumnAdded(value,null);
		}

		public void AddRange(DBColumn[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}

		public int IndexOf(DBColumn value)
		{
			return(List.IndexOf(value));
		}
		/// <summary>
		/// Returns the index of the first column whose name and type both match, or -1 when none
		/// does.
		/// </summary>
		public int IndexOf(string columnName,ValueTypeEnum columnType)
		{
			for(int i=0;i<this.Count;i++)
			{
				if(this[i].ColumnName == columnName && this[i].ColumnType==columnType)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Matches on name alone, so with duplicate names the earliest column wins. Returns null
		/// when no column has that name.
		/// </summary>
		public DBColumn GetColumn(string columnName)
		{
			for(int i=0;i<List.Count;i++)
			{
				if(((DBColumn)List[i]).ColumnName==columnName)
					return (DBColumn)List[i];
			}
			return null;
		}

		public void Insert(int index, DBColumn value)
		{
			List.Insert(index,value);
			if(DBColumnAdded!=null)
				DBColumnAdded(value,null);
		}

		public void Remove(DBColumn value)
		{
			List.Remove(value);
			if(DBColumnDeleted!=null)
				DBColumnDeleted(value,null);
		}
		/// <summary>
		/// Goes through Remove so that removals by index still raise DBColumnDeleted.
		/// </summary>
		public void RemoveAt(int Index)
		{
			this.Remove((DBColumn)this[Index]);
		}

		public bool Contains(DBColumn value)
		{
			return(List.Contains(value));
		}
		/// <summary>
		/// Matches a column by name, type and position instead of by reference. Returns the first
		/// match, or null.
		/// </summary>
		public DBColumn GetSimilar(DBColumn copyOfColumn)
		{
			for(int i=0;i<this.Count;i++)
			{
				if(this[i].ColumnName==copyOfColumn.ColumnName && this[i].ColumnType==copyOfColumn.ColumnType && this[i].ColumnPosition==copyOfColumn.ColumnPosition)
					return this[i];
			}
			return null;
		}
	}
}
