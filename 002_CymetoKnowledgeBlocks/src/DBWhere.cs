namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// An AND/OR clause, with a brace operator and included filters/DBWhere collections.
	/// </summary>
	public class DBWhere
	{
		/// <summary>
		/// Whether this class holds a filter or a sub-collection of DBWhere objects. Primary purpose of class.
		/// </summary>
		private bool _isFilter;
		/// <summary>
		/// If a DBWhere object holds a filter.
		/// </summary>
		private DBFilter _filter;
		/// <summary>
		/// If this DBWhere holds properties other than a filter - the AND/OR joiner operator.
		/// </summary>
		private JoinTypeEnum _joinType;
		/// <summary>
		/// If this DBWhere object holds properties other than a filter - a sub-collection of DBWhere objects.
		/// </summary>
		private DBWhereCollection _subWhere;

		/// <summary>
		/// Read-write property - is this DBWhere object a DBFilter or a sub-collection.
		/// </summary>
		public bool IsFilter
		{
			get 
			{
				return _isFilter;
			}
			set
			{
				_isFilter = value;
			}
		}
		
		/// <summary>
		/// Read-write property - the filter (if the IsFilter bool is true).
		/// </summary>
		public DBFilter Filter
		{
			get 
			{
				return _filter;
			}
			set
			{
				_filter = value;
			}
		}
		
		/// <summary>
		/// Read-write property - the AND/OR join operator if the IsFilter bool is false.
		/// </summary>
		public JoinTypeEnum JoinType
		{
			get 
			{
				return _joinType;
			}
			set
			{
				_joinType = value;
			}
		}
		
		/// <summary>
		/// Read-write property - a sub-collection if the IsFilter bool is false.
		/// </summary>
		public DBWhereCollection SubWhere
		{
			get 
			{
				return _subWhere;
			}
			set
			{
				_subWhere = value;
			}
		}

		/// <summary>
		/// Constructor - build a DBWhere object holding an AND/OR operate and a sub-collection.
		/// </summary>
		/// <param name="join">The AND/OR operator.</param>
		/// <param name="subWhere">The sub-collection.</param>
		public DBWhere(JoinTypeEnum join, DBWhereCollection subWhere)
		{
			_joinType = join;
			_subWhere = subWhere;
			_isFilter = false;
		}

		/// <summary>
		/// Constructor - build a DBWhere object holding a filter.
		/// </summary>
		/// <param name="filter">The filter to hold.</param>
		public DBWhere(DBFilter filter)
		{
			_filter = filter;
			_isFilter = true;
		}
	} // End of DBWhere class
} // End of namespace
