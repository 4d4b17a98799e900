/*
 * Keeps an ordered list of DAL objects and raises DALAdded or DALDeleted with the DAL itself as
 * sender and null event data. Add, Insert and Remove also clear the saved flag, which callers read
 * and reset through ChangesSaved.
 */
using System;
using System.Collections;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class DALCollection : System.Collections.CollectionBase
	{
		private bool _changesSaved=true;
		public event EventHandler DALAdded;
		public event EventHandler DALDeleted;

		public DALCollection()
		{
			_changesSaved=true;
		}
	
		public DAL this[int index]
			{
				get {  return( (DAL) List[index] );}
				set {  List[index] = value;
					if(DALAdded!=null)
						DALAdded(value,null);
				}
			}

		public void Add(DAL value)
		{
			List.Add(value);
			_changesSaved=false;
			if(DALAdded!=null)
				DALAdded(value,null);
		}
		public void AddRange(DAL[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}

		public int IndexOf(DAL value)
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, DAL value)
		{
			List.Insert(index,value);
			_changesSaved=false;
			if(DALAdded!=null)
				DALAdded(value,null);
		}
		
		public void Remove(DAL value)
		{
			List.Remove(value);
			_changesSaved=false;
			if(DALDeleted!=null)
				DALDeleted(value,null);
		}

		public bool Contains(DAL value)
		{
			return(List.Contains(value));
		}
		/// <summary>
		/// Returns the first stored DAL whose IsSimilar accepts the argument, or null when none
		/// does or the list is empty.
		/// </summary>
		public DAL GetSimilar(DAL copyOfDAL)
		{
			for(int i=0;i<this.Count;i++)
			{
				if(this[i].IsSimilar(copyOfDAL))
					return this[i];
			}
			return null;
		}

		/// <summary>
		/// Removes from the front one item at a time through Remove, so listeners get one
		/// DALDeleted per item and the saved flag ends false if anything was removed.
		/// </summary>
		internal void Clear()
		{
			while(this.Count>0)
				this.Remove(this[0]);
		}

		public bool ChangesSaved
		{
			get{return this._changesSaved;}
			set{this._changesSaved=value;}
		}
	}
}
