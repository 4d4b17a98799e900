/*
 * Keeps an ordered list of DBTable objects and raises DBTableAdded or DBTableDeleted with the
 * table as sender and null event data. DBLibrary listens to these events to attach and detach its
 * column handlers. Lookups match by reference, by schema and name with or without provider, or by
 * name, alias and type.
 */
using System;
using System.Collections;


namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class DBTableCollection : System.Collections.CollectionBase
	{
		public event EventHandler DBTableAdded;
		public event EventHandler DBTableDeleted;
		
		
		public DBTableCollection()
		{
		}
		
		public DBTable this[int index]
		{
			get {  return( (DBTable) List[index] );}
			
			// Replacing an entry raises only DBTableAdded, so a table replaced this way never gets
			// DBTableDeleted.
			set {  List[index] = value;
				if(DBTableAdded!=null)
					DBTableAdded(value,null);
			}
		}
		public void Add(DBTable value)
		{
			List.Add(value);
			if(DBTableAdded!=null)
				DBTableAdded(value,null);
		}
		public void AddRange(DBTable[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}
		public int IndexOf(DBTable value)
		{
			return(List.IndexOf(value));
		}
		/// <summary>
		/// Ignores provider and alias, so with several copies or providers the first match is
		/// returned.
		/// </summary>
		public int IndexOf(string tableSchema,string tableName)
		{
			
			for(int i=0;i<List.Count;i++)
			{
				DBTable tbl=(DBTable)List[i];
				if(tbl.TableSchema==tableSchema &&tbl.TableName==tableName)
				{
					return i;
				}
			}
			return -1;
		}
		public int IndexOf(string tableSchema,string tableName,DAL provider)
		{
			
			for(int i=0;i<List.Count;i++)
			{
				DBTable tbl=(DBTable)List[i];
				if(tbl.TableSchema==tableSchema && tbl.TableName==tableName && tbl.Provider==provider)
				{
					return i;
				}
			}
			return -1;
		}
		

		public void Insert(int index, DBTable value)
		{
			List.Insert(index,value);
			if(DBTableAdded!=null)
				DBTableAdded(value,null);
		}
		

		public void Remove(DBTable value)
		{
			List.Remove(value);
			if(DBTableDeleted!=null)
				DBTableDeleted(value,null);
		}
		public void RemoveAt(int Index)
		{
			this.Remove((DBTable)this[Index]);
		}

		internal bool Contains(DBTable value)
		{
			return(List.Contains(value));
		}
		/// <summary>
		/// Matches name, alias and type but not schema or provider. Returns the first match, or
		/// null.
		/// </summary>
		public DBTable GetSimilar(DBTable copyOfTable)
		{
			for(int i=0;i<List.Count;i++)
			{
				if(this[i].TableName==copyOfTable.TableName && this[i].TableAlias==copyOfTable.TableAlias && this[i].TableType==copyOfTable.TableType)
					return this[i];
			}
			return null;
		}

		/// <summary>
		/// Removes from the front through Remove, so each table raises DBTableDeleted and listeners
		/// can detach their handlers.
		/// </summary>
		internal void Clear()
		{
			while(this.Count>0)
				this.Remove((DBTable)List[0]);
		}
	}
}
