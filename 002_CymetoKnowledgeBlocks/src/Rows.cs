/*
 * Holds the grid's data rows as an ordered, type-checked list of Row objects. Grid sizes its
 * height as one header row plus Rows.Count, and hover row r maps to index r - 1 here. OnValidate
 * accepts only values whose exact type is Row, and Clear removes rows one at a time through
 * Remove.
 */
using System;
using System.Collections.Generic;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class Rows : System.Collections.CollectionBase
    {
        public Row this[int index]
        {
            get
            {
                return ((Row)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(Row value)
        {
            List.Add(value);
        }

        public void AddRange(Row[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public int IndexOf(Row value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, Row value)
        {
            List.Insert(index, value);
        }

        public void Remove(Row value)
        {
            List.Remove(value);
        }

        public bool Contains(Row value)
        {
            // If value is not of type Row, this will return false.
            return (List.Contains(value));
        }
        public void Clear()
        {
            while (this.Count > 0)
            {
                Remove(((Row)List[0]));
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(Row))
                throw new ArgumentException("value must be of type Row.", "value");
        }

    }
}
