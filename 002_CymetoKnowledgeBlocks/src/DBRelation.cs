/*
 * Holds one relation between tables as two parallel column lists, where the parent column at index
 * i pairs with the child column at the same index, plus a join type, an active flag and a name.
 * The parent and child tables are not stored but read from the first column of each list.
 */
using System;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// This is the Library class which retains relations between column(s) of tables and relations between tables
    /// </summary>
    [Serializable]
    public class DBRelation
    {
        private bool _isKnowledgeBlocksRelation;
        private String _relationName;
        private DBColumnCollection _parentColumns;
        private DBColumnCollection _childColumns;
        /// <summary>
        /// A new relation is an Equal join and active until changed.
        /// </summary>
        private TableRelationTypeEnum _tableRelationType = TableRelationTypeEnum.Equal;
        private bool _isActive = true;

        public bool IsKnowledgeBlocksRelation { get { return _isKnowledgeBlocksRelation; } set { _isKnowledgeBlocksRelation = value; } }
        public String RelationName { get { return _relationName; } set { _relationName = value; } }
        public DBColumnCollection ParentColumns { get { return _parentColumns; } set { _parentColumns = value; } }
        public DBColumnCollection ChildColumns { get { return _childColumns; } set { _childColumns = value; } }
        public TableRelationTypeEnum TableRelationType { get { return _tableRelationType; } set { _tableRelationType = value; } }
        /// <summary>
        /// Returns null when the list is empty; otherwise it relies on the first column's Table
        /// back-reference.
        /// </summary>
        public DBTable ParentTable { get { if (_parentColumns != null && _parentColumns.Count > 0) return _parentColumns[0].Table; else return null; } }
        public DBTable ChildTable { get { if (_childColumns != null && _childColumns.Count > 0) return _childColumns[0].Table; else return null; } }
        public bool IsActive { get { return _isActive; } set { _isActive = value; } }

        public DBRelation()
        {
            _parentColumns = new DBColumnCollection();
            _childColumns = new DBColumnCollection();
        }

        /// <summary>
        /// Creates new column lists but adds the same DBColumn objects, so the copy shares its
        /// columns with the original. The loop runs over the parent count and expects the child
        /// list to be at least that long.
        /// </summary>
        public DBRelation Copy()
        {
            DBRelation outRelation = new DBRelation();
            outRelation._isKnowledgeBlocksRelation = this._isKnowledgeBlocksRelation;
            outRelation._relationName = this._relationName;
            outRelation._tableRelationType = this._tableRelationType;
            outRelation._isActive = _isActive;
            for (int i = 0; i < this._parentColumns.Count; i++)
            {
                outRelation._parentColumns.Add(this._parentColumns[i]);
                outRelation._childColumns.Add(this._childColumns[i]);
            }
            return (outRelation);
        }
    }
}
