/*
 * Holds one grid row as an ordered, type-checked list of Cell objects. Grid reads a cell as
 * Rows[row][column], so each cell's index must match its column's index in GridColumns. OnValidate
 * accepts only values whose exact type is Cell, and Clear removes cells one at a time through
 * Remove, so the per-item remove hooks run.
 */
using System;
using System.Collections.Generic;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class Row : System.Collections.CollectionBase
    {
        public Cell this[int columnIndex]
        {
            get
            {
                return ((Cell)List[columnIndex]);
            }
            set
            {
                List[columnIndex] = value;
            }
        }

        public void Add(Cell value)
        {
            List.Add(value);
        }

        public void AddRange(Cell[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public int IndexOf(Cell value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int columnIndex, Cell value)
        {
            List.Insert(columnIndex, value);
        }

        public void Remove(Cell value)
        {
            List.Remove(value);
        }

        public bool Contains(Cell value)
        {
            // If value is not of type Cell, this will return false.
            return (List.Contains(value));
        }
        public void Clear()
        {
            while (this.Count > 0)
            {
                Remove(((Cell)List[0]));
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(Cell))
                throw new ArgumentException("value must be of type Cell.", "value");
        }
    }
}
