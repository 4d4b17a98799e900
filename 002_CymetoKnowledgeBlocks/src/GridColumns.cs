/*
 * Provides an ordered, type-checked list of GridColumn objects built on CollectionBase; a column's
 * position is its index in the grid. OnValidate rejects any value whose exact runtime type is not
 * GridColumn, so subclasses are rejected too. MoveTo takes a destination as a gap index, matching
 * the drop position that Grid computes during a column drag.
 */
using System;
using System.Collections.Generic;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class GridColumns : System.Collections.CollectionBase
    {
        public GridColumn this[int index]
        {
            get
            {
                return ((GridColumn)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(GridColumn value)
        {
            List.Add(value);
        }

        public void AddRange(GridColumn[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public int IndexOf(GridColumn value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, GridColumn value)
        {
            List.Insert(index, value);
        }

        public void Remove(GridColumn value)
        {
            List.Remove(value);
        }

        public bool Contains(GridColumn value)
        {
            // If value is not of type GridColumn, this will return false.
            return (List.Contains(value));
        }

        /// <summary>
        /// Removes items one at a time from the front through Remove, so CollectionBase's per-item
        /// remove hooks run for each column.
        /// </summary>
        public void Clear()
        {
            while (this.Count > 0)
            {
                Remove(((GridColumn)List[0]));
            }
        }
        /// <summary>
        /// newIndex is a gap in the original order, from 0 to Count. After removal, every gap to
        /// the right shifts down by one, hence the decrement. For A,B,C,D, moving 0 to gap 3 gives
        /// B,C,A,D, and gap 4 appends to give B,C,D,A.
        /// </summary>
        public void MoveTo(int oldIndex, int newIndex)
        {
            GridColumn g = this[oldIndex];
            this.RemoveAt(oldIndex);
            if (newIndex < oldIndex)
            {
                this.Insert(newIndex, g);
            }
            else
            {
                newIndex--;
                if (newIndex >= Count)
                {
                    this.Add(g);
                }
                else
                {
                    this.Insert(newIndex, g);
                }
            }

        }
        /// <summary>
        /// An exact type comparison; a null value would throw on GetType.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(GridColumn))
                throw new ArgumentException("value must be of type GridColumn.", "value");
        }

    }
}
