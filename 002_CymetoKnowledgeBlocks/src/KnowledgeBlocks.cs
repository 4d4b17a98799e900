/*
 * Describes aggregates over database columns, and a model of dimensions, cells and connectors
 * built on top of them. DBAggregateItem derives a tag, a result type and a default caption from
 * its column and aggregation function whenever either one changes. ParallelDimension adds a parent
 * set and clears that set's ResultsValid flag when its function, sort order or validity changes;
 * ParallelDimensions does the same on membership changes, batching bulk operations into one
 * invalidation. Each dimension holds ParallelCells, which can keep cells sorted by their result
 * value, and each cell keeps incoming and outgoing ParallelCellConnector lists. Connectors carry
 * sizes, percentages, drawing data and a path string that AddSortedParallelDimension uses as a
 * prefix key to group outgoing connectors.
 */
using System;

namespace Cymeto.KnowledgeBlocks
{

    #region DBAggregateItem Class

    /// <summary>
    /// Describes one aggregate over a column. The setters for Column and AggregateFunction
    /// recompute the derived tag, type and caption, so assigning these two in either order leaves
    /// the derived values consistent with both.
    /// </summary>
    [Serializable]
    public class DBAggregateItem
    {

        #region Private Data Fields

        private DBColumn _column;
        private AggregationTypeEnum _aggregateFunction ;
        private string _aggregateCaption ;
        private string _aggregateTag;
        private ValueTypeEnum _aggregateType;
        private SortEnum _sortOrder;
        /// <summary>
        /// Set by the AggregateCaption setter and never cleared, so once a caller supplies a
        /// caption, later changes to Column or AggregateFunction no longer overwrite it.
        /// </summary>
        private bool _aggregateCaptionSetManually;


        #endregion

        #region Public Properties

        /// <summary>
        /// Setting this to null leaves the tag, type and caption as they were, except that
        /// CountResultRows still forces the tag and the type.
        /// </summary>
        public DBColumn Column
        {
            get
            {
                return(_column );
            }
            set
            {
                _column = value;
                UpdateAggregateTag();
                UpdateAggregateType();
                UpdateAggregateCaption();
            }
        }

        /// <summary>
        /// Virtual so ParallelDimension can also invalidate results; the base setter's
        /// recomputation still runs because the override calls it first.
        /// </summary>
        public virtual AggregationTypeEnum AggregateFunction
        {
            get
            {
                return(_aggregateFunction );
            }
            set
            {
                _aggregateFunction = value;
                UpdateAggregateTag();
                UpdateAggregateType();
                UpdateAggregateCaption();
            }
        }

        /// <summary>
        /// Normally derived by UpdateAggregateTag; a value written here directly lasts only until
        /// the next change of Column or AggregateFunction.
        /// </summary>
        public string AggregateTag
        {
            get
            {
                return(_aggregateTag );
            }
            set
            {
                _aggregateTag = value;
            }
        }

        /// <summary>
        /// Like AggregateTag, a direct assignment is replaced on the next change of Column or
        /// AggregateFunction whenever UpdateAggregateType computes a new value.
        /// </summary>
        public ValueTypeEnum AggregateType
        {
            get
            {
                return(_aggregateType );
            }
            set
            {
                _aggregateType = value;
            }
        }

        public virtual SortEnum SortOrder
        {
            get
            {
                return(_sortOrder );
            }
            set
            {
                _sortOrder = value;
            }
        }

        /// <summary>
        /// Assigning here, even null or an empty string, pins the caption permanently against the
        /// automatic captions.
        /// </summary>
        public string AggregateCaption
        {
            get
            {
                return(_aggregateCaption );
            }
            set
            {
                _aggregateCaption = value;
                _aggregateCaptionSetManually = true;
            }
        }

        #endregion

        #region Constructors

        public DBAggregateItem()
        {

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the aggregation function to the type of its result: functions that return one of
        /// the column's own values keep the column type, statistical ones give Decimal, counts give
        /// Integer, and date groupings give Text.
        /// </summary>
        private void UpdateAggregateType()
        {
            // Every branch that reads the column type needs a column, so without one only
            // CountResultRows, which needs no column, gets a type.
            if (Column != null)
            {
                switch(_aggregateFunction)
                {
                    case AggregationTypeEnum.Minimum:
                        _aggregateType = Column.ColumnType;
                        break;
                    case AggregationTypeEnum.Maximum:
                        _aggregateType = Column.ColumnType;
                        break;
                    case AggregationTypeEnum.Sum:
                        _aggregateType = Column.ColumnType;
                        break;
                    // Average, standard deviation and variance can be fractional even over an
                    // integer column, so they are always Decimal.
                    case AggregationTypeEnum.Average:
                        _aggregateType = ValueTypeEnum.Decimal;
                        break;
                    case AggregationTypeEnum.StandardDeviation:
                        _aggregateType = ValueTypeEnum.Decimal;
                        break;
                    case AggregationTypeEnum.Variance:
                        _aggregateType = ValueTypeEnum.Decimal;
                        break;
                    // A count of values is a whole number regardless of the counted column's type.
                    case AggregationTypeEnum.Count:
                        _aggregateType = ValueTypeEnum.Integer;
                        break;
                    case AggregationTypeEnum.Group:
                        _aggregateType = Column.ColumnType;
                        break;
                    case AggregationTypeEnum.CountResultRows:
                        _aggregateType = ValueTypeEnum.Integer;
                        break;
                    case AggregationTypeEnum.CountTableRows:
                        _aggregateType = ValueTypeEnum.Integer;
                        break;
                    // Each date grouping yields a text label rather than a date value, so its type
                    // is Text whatever the column type is.
                    case AggregationTypeEnum.GroupYear:
                        _aggregateType = ValueTypeEnum.Text;
                        break;
                    case AggregationTypeEnum.GroupYearQuarter:
                        _aggregateType = ValueTypeEnum.Text;
                        break;
                    case AggregationTypeEnum.GroupYearMonth:
                        _aggregateType = ValueTypeEnum.Text;
                        break;
                    case AggregationTypeEnum.GroupYearWeek:
                        _aggregateType = ValueTypeEnum.Text;
                        break;
                    case AggregationTypeEnum.GroupYearDay:
                        _aggregateType = ValueTypeEnum.Text;
                        break;
                    // Any function not listed above is treated as producing text.
                    default:
                        _aggregateType = ValueTypeEnum.Text;
                        break;

                }
            }
            else
            {
                // With no column and any other function, the previous type stays unchanged.
                if (_aggregateFunction == AggregationTypeEnum.CountResultRows)
                {
                    _aggregateType = ValueTypeEnum.Integer;
                }
            }
        }

        /// <summary>
        /// Builds an identifier with spaces removed. For example, Sum over column "Unit Price" in
        /// table "Order Lines" gives "Sum_OrderLines_UnitPrice", because an enum converts to its
        /// member name when concatenated.
        /// </summary>
        private void UpdateAggregateTag()
        {
            if (_column != null)
            {
                if (_aggregateFunction == AggregationTypeEnum.CountResultRows)
                {
                    _aggregateTag = "NumberOfRows";
                }
                else if (_aggregateFunction == AggregationTypeEnum.CountTableRows)
                {
                    // Per-table row counts are keyed by table only, so every column of the same
                    // table yields the same tag.
                    _aggregateTag = "NumberOf_" + _column.Table.TableName.Replace(" ", "");
                }
                else
                {
                    // This branch reads Column.Table, so a column with no table throws here before
                    // any tag is stored.
                    _aggregateTag = _aggregateFunction + "_" + _column.Table.TableName.Replace(" ", "") + "_" + (_column.ColumnName.Replace(" ", ""));
                }
            }
            else
            {
                // Row counts of the whole result need no column; for any other function without a
                // column the previous tag is kept.
                if (_aggregateFunction == AggregationTypeEnum.CountResultRows)
                {
                    _aggregateTag = "NumberOfRows";
                }
            }
        }

        /// <summary>
        /// Produces a readable default caption from the function and the column or table caption.
        /// It does nothing after a manual caption, without a column, or for a function not listed,
        /// in which case the previous caption stays.
        /// </summary>
        private void UpdateAggregateCaption()
        {
            // The manual flag is checked first, so a caller-set caption survives changes to either
            // column or function.
            if (! _aggregateCaptionSetManually && _column != null)
            {
                switch(_aggregateFunction)
                {
                    case AggregationTypeEnum.Minimum:
                        _aggregateCaption = "Minimum of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.Maximum:
                        _aggregateCaption = "Maximum of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.Sum:
                        _aggregateCaption = "Sum of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.Average:
                        _aggregateCaption = "Average of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.StandardDeviation:
                        _aggregateCaption = "Standard Deviation of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.Variance:
                        _aggregateCaption = "Variance of " + _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.Count:
                        _aggregateCaption = "Count of " + _column.ColumnCaption;
                        break;
                    // Uses the table's caption rather than the column's, matching the per-table
                    // tag built in UpdateAggregateTag.
                    case AggregationTypeEnum.CountTableRows:
                        _aggregateCaption = "Row count of " + _column.Table.TableCaption;
                        break;
                    case AggregationTypeEnum.CountResultRows:
                        _aggregateCaption = "Row count";
                        break;
                    // A plain grouping is labelled with the column caption alone, with no prefix.
                    case AggregationTypeEnum.Group:
                        _aggregateCaption = _column.ColumnCaption;
                        break;
                    case AggregationTypeEnum.GroupYear:
                        _aggregateCaption = "Group by year";
                        break;
                    case AggregationTypeEnum.GroupYearQuarter:
                        _aggregateCaption = "Group by year and quarter";
                        break;
                    case AggregationTypeEnum.GroupYearMonth:
                        _aggregateCaption = "Group by year and month";
                        break;
                    case AggregationTypeEnum.GroupYearWeek:
                        _aggregateCaption = "Group by year and week";
                        break;
                    case AggregationTypeEnum.GroupYearDay:
                        _aggregateCaption = "Group by year and day";
                        break;
                }
            }
        }

        #endregion

    }

    #endregion

    #region ParallelDimension Class

    /// <summary>
    /// An aggregate item used as one dimension of a parent set, with its cells, the cells and
    /// connectors that cannot be displayed, and layout rectangles and tooltips filled in by drawing
    /// code. Changes that affect results invalidate both this dimension and the parent set.
    /// </summary>
    [Serializable]
    public class ParallelDimension: DBAggregateItem
    {


        #region Private Data Fields

        /// <summary>
        /// Validity of this dimension's own computed results; changes to it are reported to the
        /// parent set through the ResultValid setter.
        /// </summary>
        private bool _resultValid;
        private DateTime _lastUpdate;
        private ParallelSet _parentParallelSet;
        /// <summary>
        /// The cell and connector collections are created eagerly, so they start empty rather than
        /// null and callers can add to them at once.
        /// </summary>
        private ParallelCells _parallelCells = new ParallelCells();
        private ParallelCells _parallelCellsCannotDisplay = new ParallelCells();
        private ParallelCelConnectors _parallelCellConnectorsCannotDisplay = new ParallelCelConnectors();
        /// <summary>
        /// RectangleF is a struct, so these start as the empty rectangle; the explicit initialisers
        /// do not change that default.
        /// </summary>
        private System.Drawing.RectangleF _parallelDimensionCaptionRectangle=new System.Drawing.RectangleF();
        private System.Drawing.RectangleF _parallelDimensionCaptionWarningRectangle=new System.Drawing.RectangleF();
        private System.Drawing.RectangleF _parallelDimensionConnectorsWarningRectangle=new System.Drawing.RectangleF();
        private System.Drawing.RectangleF _parallelDimensionResultRectangle=new System.Drawing.RectangleF();
        private System.Drawing.RectangleF _parallelDimensionRectangle=new System.Drawing.RectangleF();
        private string _parallelCellCannotDisplayToolTip;
        private string _parallelCellConnectorCannotDisplayToolTip;
        private bool _parallelDimensionCaptionTruncated;

        #endregion

        #region Public Properties

        public DateTime LastUpdate
        {
            get
            {
                return(_lastUpdate );
            }
            set
            {
                _lastUpdate = value;
            }
        }

        /// <summary>
        /// Any assignment, true or false, also clears the parent set's ResultsValid, so the parent
        /// must be set before this is used.
        /// </summary>
        public bool ResultValid
        {
            get
            {
                return(_resultValid );
            }
            set
            {
                _resultValid = value;
                // Throws NullReferenceException if the dimension was built with a null parent set.
                _parentParallelSet.ResultsValid = false;
            }
        }

        /// <summary>
        /// Read-only: the parent is fixed by the constructor.
        /// </summary>
        public ParallelSet ParentParallelSet
        {
            get
            {
                return(_parentParallelSet );
            }
        }

        public ParallelCells ParallelCells
        {
            get
            {
                return(_parallelCells );
            }
            set
            {
                _parallelCells = value;
            }
        }

        public ParallelCells ParallelCellsCannotDisplay
        {
            get
            {
                return(_parallelCellsCannotDisplay );
            }
            set
            {
                _parallelCellsCannotDisplay = value;
            }
        }

        public ParallelCelConnectors ParallelCellConnectorsCannotDisplay
        {
            get
            {
                return(_parallelCellConnectorsCannotDisplay );
            }
            set
            {
                _parallelCellConnectorsCannotDisplay = value;
            }
        }

        //to the GUI
        public System.Drawing.RectangleF ParallelDimensionCaptionRectangle
        {
            get
            {
                return(_parallelDimensionCaptionRectangle );
            }
            set
            {
                _parallelDimensionCaptionRectangle = value;
            }
        }

        //to the GUI
        public System.Drawing.RectangleF ParallelDimensionCaptionWarningRectangle
        {
            get
            {
                return(_parallelDimensionCaptionWarningRectangle );
            }
            set
            {
                _parallelDimensionCaptionWarningRectangle = value;
            }
        }

        //to the GUI
        public System.Drawing.RectangleF ParallelDimensionConnectorsWarningRectangle
        {
            get
            {
                return(_parallelDimensionConnectorsWarningRectangle );
            }
            set
            {
                _parallelDimensionConnectorsWarningRectangle = value;
            }
        }

        //to the GUI
        public System.Drawing.RectangleF ParallelDimensionResultRectangle
        {
            get
            {
                return(_parallelDimensionResultRectangle );
            }
            set
            {
                _parallelDimensionResultRectangle = value;
            }
        }

        //to the GUI
        public System.Drawing.RectangleF ParallelDimensionRectangle
        {
            get
            {
                return(_parallelDimensionRectangle );
            }
            set
            {
                _parallelDimensionRectangle = value;
            }
        }

        //to the GUI
        public string ParallelCellCannotDisplayToolTip
        {
            get
            {
                return(_parallelCellCannotDisplayToolTip );
            }
            set
            {
                _parallelCellCannotDisplayToolTip = value;
            }
        }

        //to the GUI
        public string ParallelCellConnectorCannotDisplayToolTip
        {
            get
            {
                return(_parallelCellConnectorCannotDisplayToolTip );
            }
            set
            {
                _parallelCellConnectorCannotDisplayToolTip = value;
            }
        }

        //to the GUI
        public bool ParallelDimensionCaptionTruncated
        {
            get
            {
                return(_parallelDimensionCaptionTruncated );
            }
            set
            {
                _parallelDimensionCaptionTruncated = value;
            }
        }


        /// <summary>
        /// Recomputes tag, type and caption through the base setter first, then marks this
        /// dimension and, through ResultValid, its parent as needing new results.
        /// </summary>
        public override AggregationTypeEnum AggregateFunction
        {
            get
            {
                return(base.AggregateFunction );
            }
            set
            {
                base.AggregateFunction = value;
                // Going through the property rather than the field is what propagates the
                // invalidation to the parent set.
                ResultValid = false;
            }
        }

        /// <summary>
        /// Changing the order also invalidates results, since cells are ordered when they are
        /// added.
        /// </summary>
        public override SortEnum SortOrder
        {
            get
            {
                return(base.SortOrder );
            }
            set
            {
                base.SortOrder = value;
                // Writes the field and the parent flag directly, with the same effect as assigning
                // ResultValid = false.
                _resultValid = false;
                _parentParallelSet.ResultsValid = false;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The order matters: the parent is stored before AggregateFunction is assigned, because
        /// that setter reaches the parent through ResultValid.
        /// </summary>
        public ParallelDimension(ParallelSet parentParallelSet)
        {
            _parentParallelSet = parentParallelSet;
            // At this point Column is still null, so Group leaves the tag, type and caption unset;
            // they are filled in once Column is assigned.
            AggregateFunction = AggregationTypeEnum.Group;
        }

        #endregion

    }

    #endregion

    #region ParallelDimensions Class

    /// <summary>
    /// Ordered, typed list of the dimensions of one parent set. Every change to membership or order
    /// clears the parent's ResultsValid, once per public call.
    /// </summary>
    [Serializable]
    public class ParallelDimensions: System.Collections.CollectionBase
    {


        #region Public Properties

        public ParallelDimension this[int index]
        {
            get
            {
                return((ParallelDimension ) List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        #endregion

        #region Private Data Fields

        private ParallelSet _parent;
        /// <summary>
        /// True while a bulk operation runs, so that the inner Add, Insert and Remove calls skip
        /// their own invalidation and the bulk method invalidates only once at the end.
        /// </summary>
        private bool _multiActionInProgress;


        #endregion

        #region Constructors

        public ParallelDimensions(ParallelSet parent)
        {
            _parent = parent;
        }

        #endregion

        #region Methods and Events

        /// <summary>
        /// Hides CollectionBase's members with a typed signature; OnValidate below still checks the
        /// element type.
        /// </summary>
        public void Add(ParallelDimension value)
        {
            List.Add(value);
            if (!_multiActionInProgress)
            {
                _parent.ResultsValid = false;
            }

        }

        /// <summary>
        /// An empty array still clears the parent's ResultsValid once. An element rejected part way
        /// leaves the flag true, so later single changes no longer invalidate.
        /// </summary>
        public void AddRange(ParallelDimension[] value)
        {
            _multiActionInProgress = true;
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
            // Reset before invalidating, so single-item calls made afterwards invalidate on their
            // own again.
            _multiActionInProgress = false;
            _parent.ResultsValid = false;
        }

        public int IndexOf(ParallelDimension value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ParallelDimension value)
        {
            List.Insert(index, value);
            if (!_multiActionInProgress)
            {
                _parent.ResultsValid = false;
            }
        }

        /// <summary>
        /// Removes the first matching element; when no element matches, nothing is removed but the
        /// parent is still invalidated.
        /// </summary>
        public void Remove(ParallelDimension value)
        {
            List.Remove(value);
            if (!_multiActionInProgress)
            {
                _parent.ResultsValid = false;
            }
        }
        /// <summary>
        /// Goes through Remove so that removal by index also invalidates the parent set.
        /// </summary>
        public void RemoveAt(int Index)
		{
            Remove(this[Index]);
		}
		public bool Contains(ParallelDimension value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Removes from the front one element at a time through Remove, with invalidation held back
		/// until the loop ends.
		/// </summary>
		public void Clear()
		{
            _multiActionInProgress = true;
			while(Count>0)
			{
                // The list shrinks on each pass, so index 0 always refers to the next element
                // left.
                Remove((ParallelDimension ) List[0]);
			}
            _multiActionInProgress = false;
            _parent.ResultsValid = false;
		}
		/// <summary>
		/// Moves an element so that it ends up before the element that was at newIndex. Example: in
		/// [A,B,C,D,E], moving 1 to 3 removes B to give [A,C,D,E], then inserts at 2 to give
		/// [A,C,B,D,E]. A newIndex equal to Count moves the element to the end.
		/// </summary>
		public void MoveTo(int oldIndex,int newIndex)
		{
            _multiActionInProgress = true;
            ParallelDimension o = this[oldIndex];
			// After this removal every element past oldIndex shifts down one place, which is why a
			// later target is adjusted below.
			RemoveAt(oldIndex);
			if (newIndex < oldIndex)
			{
				Insert(newIndex,o);
			}
			else
			{
				// Compensates for the shift caused by the removal so that the target still refers
				// to the same neighbour.
				newIndex -= 1;
				// Appending when the adjusted index reaches Count avoids inserting past the end.
				if (newIndex >= Count) Add(o); else Insert(newIndex,o);
			}
            _multiActionInProgress = false;
            _parent.ResultsValid = false;
		}

		/// <summary>
		/// CollectionBase calls this before inserts, removals and index assignments. The exact-type
		/// comparison rejects subclasses of ParallelDimension as well as other types.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if( value.GetType() != typeof(ParallelDimension) )
			{
				throw new ArgumentException( "value must be of type ParallelDimension.", "value" );
			}
		}

        #endregion

    }

    #endregion

    #region ParallelCell Class

    /// <summary>
    /// One value of a dimension together with its result size, its share of the main aggregate, and
    /// the connectors that tie it to cells of neighbouring dimensions.
    /// </summary>
    [Serializable]
    public class ParallelCell
    {

        #region Private Data Fields

        private object _result;
        private double _resultSize;
        private double _resultSizePercent;
        private int _backColorIndex;
        private ParallelDimension _parentParallelDimension;
        private ParallelCelConnectors _incomingConnectors = new ParallelCelConnectors();
        private ParallelCelConnectors _outgoingConnectors = new ParallelCelConnectors();
        private System.Drawing.RectangleF _resultRectangle;

        #endregion

        #region Public Properties

        /// <summary>
        /// Builds three lines: the column caption and formatted value, the main aggregate's caption
        /// with the formatted size, and the same caption with the percentage.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                string tip = ParentParallelDimension.Column.ColumnCaption + " = " + Text + ":\n";
                tip = tip + ParentParallelDimension.ParentParallelSet.MainAggregate.AggregateCaption + "= " + ResultSizeText + "\n";
                // The "P" format multiplies by 100 and adds the current culture's percent sign, so
                // 0.25 shows as 25.00 % under an English culture.
                tip = tip + "% " +ParentParallelDimension.ParentParallelSet.MainAggregate.AggregateCaption + "= " + ResultSizePercent.ToString("P");
                return(tip );
            }
        }

        /// <summary>
        /// Computed on every read from the current Result and column settings; nothing is cached.
        /// </summary>
        public string Text
        {
            get
            {
                return(FormatDimensionValue() );
            }
        }

        public object Result
        {
            get
            {
                return(_result );
            }
            set
            {
                _result = value;
            }
        }

        public double ResultSize
        {
            get
            {
                return(_resultSize );
            }
            set
            {
                _resultSize = value;
            }
        }

        /// <summary>
        /// Formatting is delegated to the parent set, so every cell and connector of that set shows
        /// sizes the same way.
        /// </summary>
        public string ResultSizeText
        {
            get
            {
                return(_parentParallelDimension.ParentParallelSet.FormatResultSize(_resultSize));
            }
        }

        public double ResultSizePercent
        {
            get
            {
                return(_resultSizePercent );
            }
            set
            {
                _resultSizePercent = value;
            }
        }

        /// <summary>
        /// The colour comes from the cell's current position in its dimension, wrapped around the
        /// parent set's colour list: with 5 colours the cell at index 7 gets colour 2. Moving the
        /// cell changes its colour.
        /// </summary>
        public int BackColorIndex
        {
            get
            {
                return(_parentParallelDimension.ParallelCells.IndexOf (this) % _parentParallelDimension.ParentParallelSet.Colors.Count);
            }
            set
            {
                _backColorIndex = value;
            }
        }

        public ParallelDimension ParentParallelDimension
        {
            get
            {
                return(_parentParallelDimension );
            }
            set
            {
                _parentParallelDimension = value;
            }
        }

        public ParallelCelConnectors IncomingConnectors
        {
            get
            {
                return(_incomingConnectors );
            }
            set
            {
                _incomingConnectors = value;
            }
        }

        public ParallelCelConnectors OutgoingConnectors
        {
            get
            {
                return(_outgoingConnectors );
            }
            set
            {
                _outgoingConnectors = value;
            }
        }

        public System.Drawing.RectangleF ResultRectangle
        {
            get
            {
                return(_resultRectangle );
            }
            set
            {
                _resultRectangle = value;
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// The parent dimension is needed by Text, ToolTipText and BackColorIndex, which all reach
        /// the column or the parent set through it.
        /// </summary>
        public ParallelCell(ParallelDimension parentParallelDimension)
        {
            _parentParallelDimension = parentParallelDimension;
        }

        #endregion

        #region Private Methods

        private string FormatDimensionValue()
        {
            //null
            if (_result == null || _result.GetType() == typeof(System.DBNull))
            {
                // Both a missing value and a database null are shown with the same placeholder.
                return("<null>");
            }
            else
            {

                // The format follows the column's own type, not the aggregate type of the
                // dimension.
                switch(ParentParallelDimension.Column.ColumnType)
                {
                    case ValueTypeEnum.Text:
                        return(_result.ToString());
                        break;
                    case ValueTypeEnum.Date:
                        // A date whose text form is empty is shown like a null.
                        if (_result.ToString() == "")
                            return("<null>");
                        else
                            return(_result.ToString());
                        break;
                    case ValueTypeEnum.Integer:
                        // The FormattedNumber setting picks a fixed thousands-grouped format
                        // instead of the column's format string.
                        if (ParentParallelDimension.Column.NumberFormat == NumberFormatEnum.FormattedNumber)
                        {
                            Int64 v = Convert.ToInt64(_result);
                            // "#,0" groups thousands with the current culture's separator and
                            // drops decimals, so 1234567 shows as "1,234,567" under an English
                            // culture.
                            return(v.ToString("#,0"));
                        }
                        else
                        {
                            // Convert.ToInt64 throws when the value cannot be read as a number;
                            // nothing here catches that.
                            return(Convert.ToInt64(_result).ToString(ParentParallelDimension.Column.NumberFormatString));
                        }
                        break;
                    case ValueTypeEnum.Decimal:
                        // Uses the column's format string for decimals as well.
                        return(Convert.ToDecimal(_result).ToString(ParentParallelDimension.Column.NumberFormatString));
                        break;
                    case ValueTypeEnum.Boolean:
                        return(Convert.ToBoolean(_result).ToString());
                        break;
                    case ValueTypeEnum.CannotDisplay:
                        // Returns null rather than text, so a caller must handle a missing label
                        // for values that cannot be displayed.
                        return(null);
                        break;
                    default:
                        return(_result.ToString());
                        break;
                }
            }
        }

        #endregion

    }

    #endregion

    #region ParallelCells Class

    /// <summary>
    /// Typed list of the cells of a dimension. When SortOrder is Ascending or Descending, Add
    /// places each new cell by its result value; otherwise cells keep their order of arrival.
    /// </summary>
    [Serializable]
    public class ParallelCells: System.Collections.CollectionBase
    {

        #region Private Data Fields

        /// <summary>
        /// Read only when a cell is added; changing it later does not reorder cells already in the
        /// list.
        /// </summary>
        private SortEnum _sortOrder;

        #endregion

        #region Public Properties

        public ParallelCell this[int index]
        {
            get
            {
                return((ParallelCell ) List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public SortEnum SortOrder
        {
            get
            {
                return(_sortOrder );
            }
            set
            {
                _sortOrder = value;
            }
        }

        #endregion

        #region Constructors

        public ParallelCells()
        {

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Inserts the cell before the first existing cell it should precede, scanning from the
        /// front. Example, ascending integers [1,3,5]: adding 4 fails 4&lt;1 and 4&lt;3, passes
        /// 4&lt;5 and goes to index 2. Adding another 3 goes after the existing 3, so equal values
        /// keep their arrival order.
        /// </summary>
        private void InsertParallelCellSorted(ParallelCell value)
        {
            //if this is the first item in the collection then just insert it
            if (Count == 0)
            {
                // An empty list needs no comparison.
                List.Add(value);
                return;
            }
            
            //if there are other items than for i to n-1
            bool inserted = false;
            // Both values are converted on every pass. The comparison type comes from the new
            // cell's column, so all cells of the list are expected to share that column type.
            for (int i = 0; i < Count; i++)
            {
                switch(value.ParentParallelDimension.Column.ColumnType)
                {
                    case ValueTypeEnum.Text:
                        // Text is compared with string.CompareTo, which is culture-sensitive
                        // rather than ordinal.
                        string s1 = value.Result.ToString();
                        string s2 = this[i].Result.ToString();
                        switch(_sortOrder)
                        {
                            case SortEnum.none:
                                break;
                            case SortEnum.Ascending:
                                // Strict comparisons keep an equal new value after the existing
                                // ones, for either direction.
                                if (s1.CompareTo(s2) < 0)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                            case SortEnum.Descending:
                                if (s1.CompareTo(s2) > 0)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                        }
                        break;
                    case ValueTypeEnum.Date:
                        DateTime dt1;
                        try
                        {
                            dt1 = Convert.ToDateTime(value.Result);
                        }
                        catch
                        {
                            // A value that cannot be converted to a date sorts as
                            // DateTime.MinValue, so it comes first in ascending order and last in
                            // descending order.
                            dt1 = DateTime.MinValue;
                        }
                        DateTime dt2;
                        try
                        {
                            dt2 = Convert.ToDateTime(this[i].Result);
                        }
                        catch (Exception)
                        {
                            dt2 = DateTime.MinValue;
                        }
                        switch(_sortOrder)
                        {
                            case SortEnum.none:
                                break;
                            case SortEnum.Ascending:
                                if (dt1 < dt2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                            case SortEnum.Descending:
                                if (dt1 > dt2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                        }
                        break;
                    case ValueTypeEnum.Integer:
                        Int64 i1;
                        try
                        {
                            i1 = Convert.ToInt64(value.Result);
                        }
                        catch
                        {
                            // Values that cannot be converted become Int64.MinValue, placing them
                            // with the smallest integers.
                            i1 = Int64.MinValue;
                        }
                        Int64 i2;
                        try
                        {
                            i2 = Convert.ToInt64(this[i].Result);
                        }
                        catch
                        {
                            i2 = Int64.MinValue;
                        }
                        switch(_sortOrder)
                        {
                            case SortEnum.none:
                                break;
                            case SortEnum.Ascending:
                                if (i1 < i2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                            case SortEnum.Descending:
                                if (i1 > i2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                        }
                        break;
                    case ValueTypeEnum.Decimal:
                        decimal d1;
                        try
                        {
                            d1 = Convert.ToDecimal(value.Result);
                        }
                        catch
                        {
                            // Values that cannot be converted become Decimal.MinValue, so they
                            // group with the lowest decimals.
                            d1 = Decimal.MinValue;
                        }
                        decimal d2;
                        try
                        {
                            d2 = Convert.ToDecimal(this[i].Result);
                        }
                        catch
                        {
                            d2 = Decimal.MinValue;
                        }
                        switch(_sortOrder)
                        {
                            case SortEnum.none:
                                break;
                            case SortEnum.Ascending:
                                if (d1 < d2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                            case SortEnum.Descending:
                                if (d1 > d2)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                        }
                        break;
                    case ValueTypeEnum.Boolean:
                        bool b1;
                        try
                        {
                            b1 = Convert.ToBoolean(value.Result);
                        }
                        catch
                        {
                            // A value that cannot be converted counts as false; false sorts before
                            // true in ascending order.
                            b1 = false;
                        }
                        bool b2;
                        try
                        {
                            b2 = Convert.ToBoolean(this[i].Result);
                        }
                        catch
                        {
                            b2 = false;
                        }
                        switch(_sortOrder)
                        {
                            case SortEnum.none:
                                break;
                            case SortEnum.Ascending:
                                if (b1.CompareTo(b2) < 0)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                            case SortEnum.Descending:
                                if (b1.CompareTo(b2) > 0)
                                {
                                    inserted = true;
                                    this.Insert(i, value);
                                }
                                break;
                        }
                        break;
                    // Cells that cannot be displayed never match, so they are appended in arrival
                    // order.
                    case ValueTypeEnum.CannotDisplay:
                        break;
                }
                // Stops the scan at once; continuing would insert the same cell again at a later
                // position.
                if (inserted)
                {
                    break;
                }
            }
            // No existing cell should follow the new one, so it belongs at the end.
            if (!inserted)
            {
                List.Add(value);
            }
        }

        #endregion

        #region Methods and Events

        /// <summary>
        /// Any SortOrder value other than the three handled here adds nothing.
        /// </summary>
        public void Add(ParallelCell value)
        {
            switch(_sortOrder)
            {
                case SortEnum.none:
                    List.Add(value);
                    break;
                case SortEnum.Ascending:
                    InsertParallelCellSorted(value);
                    break;
                case SortEnum.Descending:
                    InsertParallelCellSorted(value);
                    break;
            }
        }

        /// <summary>
        /// Each element goes through Add, so a sorted list stays sorted whatever order the array
        /// has.
        /// </summary>
        public void AddRange(ParallelCell[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public int IndexOf(ParallelCell value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ParallelCell value)
        {
            List.Insert(index, value);
        }
        public void Remove(ParallelCell value)
        {
            List.Remove(value);
        }
        public bool Contains(ParallelCell value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Uses Equals on the stored result, so the boxed types must match: a stored Int32 5 does
        /// not equal an Int64 5. Returns -1 when nothing matches.
        /// </summary>
        public int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++)
            {
                // Throws NullReferenceException if a scanned cell has a null Result.
                if (this[i].Result.Equals(value))
                {
                    return(i);
                }
            }
            return(-1);
        }


        /// <summary>
        /// Removes from the front one cell at a time through Remove, so CollectionBase's removal
        /// hooks run for each cell.
        /// </summary>
        public void Clear()
        {
            while(Count>0)
            {
                Remove((ParallelCell ) List[0]);
            }
        }
        /// <summary>
        /// Moves a cell within the list. The tail case goes through Add, so with a sort order set
        /// the cell is placed by its value there instead of at the end.
        /// </summary>
        public void MoveTo(int oldIndex,int newIndex)
        {
            ParallelCell o = this[oldIndex];
            RemoveAt(oldIndex);
            if (newIndex < oldIndex)
            {
                Insert(newIndex,o);
            }
            else
            {
                // A newIndex past oldIndex that is still below Count is reduced by one after the
                // removal. Example: in [A,B,C,D], moving 0 to 2 gives [B,C,D] and then inserts at
                // 1, giving [B,A,C,D].
                if (newIndex >= Count) Add(o); else Insert(newIndex-1,o);
            }
        }

        /// <summary>
        /// The exact-type check means subclasses of ParallelCell are rejected as well.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if( value.GetType() != typeof(ParallelCell) )
            {
                throw new ArgumentException( "value must be of type ParallelCell.", "value" );
            }
        }

        #endregion

    }
    #endregion

    #region ParallelCellConnector Class

    /// <summary>
    /// A link from a cell of one dimension to a cell of the next, with its size as an absolute
    /// value and as shares of the total, of the source cell and of the target cell, plus drawing
    /// data and a path key.
    /// </summary>
    [Serializable]
    public class ParallelCellConnector
    {

        #region Private Data Fields

        /// <summary>
        /// The two end cells are fixed by the constructor and have no setters.
        /// </summary>
        private ParallelCell _previousCell;
        private ParallelCell _nextCell;
        private double _resultSize;
        private double _resultSizePercentOfTotal;
        /// <summary>
        /// Shares of the source and target cells, formatted with "P" in ToolTipText, so 0.5 shows
        /// as 50%.
        /// </summary>
        private double _resultSizePercentOfParentCell;
        private double _resultSizePercentOfChildCell;
        /// <summary>
        /// The drawing path is excluded from serialization; OnDeserializedMethod creates an empty
        /// one after loading, so the field is not left null.
        /// </summary>
        [NonSerialized]
        private System.Drawing.Drawing2D.GraphicsPath _pccGraphicsPath;

        private System.Drawing.PointF _startPointTopLeft = new System.Drawing.PointF();
        private System.Drawing.PointF _startPointBottomLeft = new System.Drawing.PointF();
        private float _width;
        private int _backColorIndex;
        /// <summary>
        /// A key compared by prefix in AddSortedParallelDimension: a connector whose Path starts
        /// with another connector's Path is treated as its continuation.
        /// </summary>
        private string _path;

        #endregion

        #region Public Properties

        public ParallelCell PreviousCell
        {
            get
            {
                return(_previousCell );
            }
        }

        public ParallelCell NextCell
        {
            get
            {
                return(_nextCell );
            }
        }

        public double ResultSize
        {
            get
            {
                return(_resultSize );
            }
            set
            {
                _resultSize = value;
            }
        }

        /// <summary>
        /// Formatted through the set reached from the source cell, so the source cell must be set.
        /// </summary>
        public string ResultSizeText
        {
            get
            {
                return(_previousCell.ParentParallelDimension.ParentParallelSet.FormatResultSize(_resultSize) );
            }
        }

        public double ResultSizePercentOfTotal
        {
            get
            {
                return(_resultSizePercentOfTotal );
            }
            set
            {
                _resultSizePercentOfTotal = value;
            }
        }

        public double ResultSizePercentOfParentCell
        {
            get
            {
                return(_resultSizePercentOfParentCell );
            }
            set
            {
                _resultSizePercentOfParentCell = value;
            }
        }

        public double ResultSizePercentOfChildCell
        {
            get
            {
                return(_resultSizePercentOfChildCell );
            }
            set
            {
                _resultSizePercentOfChildCell = value;
            }
        }

        public int BackColorIndex
        {
            get
            {
                return(_backColorIndex );
            }
            set
            {
                _backColorIndex = value;
            }
        }

        public System.Drawing.PointF StartPointTopLeft
        {
            get
            {
                return(_startPointTopLeft );
            }
            set
            {
                _startPointTopLeft = value;
            }
        }

        public System.Drawing.PointF StartPointBottomLeft
        {
            get
            {
                return(_startPointBottomLeft );
            }
            set
            {
                _startPointBottomLeft = value;
            }
        }

        public float Width
        {
            get
            {
                return(_width );
            }
            set
            {
                _width = value;
            }
        }

        public string Path
        {
            get
            {
                return(_path );
            }
            set
            {
                _path = value;
            }
        }

        public System.Drawing.Drawing2D.GraphicsPath PccGraphicsPath
        {
            get
            {
                return(_pccGraphicsPath );
            }
            set
            {
                _pccGraphicsPath = value;
            }
        }

        /// <summary>
        /// Four lines: the main aggregate's size, its share of the total, the share of the source
        /// cell's value, and the share of the target cell's value.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                string tip = _previousCell.ParentParallelDimension.ParentParallelSet.MainAggregate.AggregateCaption + "= " + ResultSizeText + "\n";
                tip = tip + "% " +_previousCell.ParentParallelDimension.ParentParallelSet.MainAggregate.AggregateCaption + "= " + ResultSizePercentOfTotal.ToString("P") + "\n";
                tip = tip + "% " +_previousCell.ParentParallelDimension.Column.ColumnCaption + " = " + _previousCell.Text + ": " + ResultSizePercentOfParentCell.ToString("P") + "\n";
                tip = tip + "% " +_nextCell.ParentParallelDimension.Column.ColumnCaption + " = " + _nextCell.Text + ": " + _resultSizePercentOfChildCell.ToString("P");
                return(tip );
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Neither cell is added to any connector list here; the caller places the connector in the
        /// cells' collections.
        /// </summary>
        public ParallelCellConnector(ParallelCell previousCell, ParallelCell nextCell)
        {
            _previousCell = previousCell;
            _nextCell = nextCell;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs after the object graph has been rebuilt, and restores the drawing path that was not
        /// serialized.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            _pccGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        }

        #endregion

    }
    #endregion

    #region ParallelCelConnectors Class

    /// <summary>
    /// Typed list of connectors. AddSortedParallelDimension keeps outgoing connectors grouped by
    /// their incoming path and, within a group, ordered by the position of their target cell.
    /// </summary>
    [Serializable]
    public class ParallelCelConnectors: System.Collections.CollectionBase
    {

        #region Public Properties

        public ParallelCellConnector this[int index]
        {
            get
            {
                return((ParallelCellConnector ) List[index]);
            }
            set
            {
                List[index] = value;
            }
        }


        #endregion

        #region Constructors

        public ParallelCelConnectors()
        {
        }

        #endregion

        #region Methods and Events

        /// <summary>
        /// Appends without any ordering.
        /// </summary>
        public void Add(ParallelCellConnector value)
        {
            List.Add(value);
        }

        /// <summary>
        /// The slots are found in the source cell's OutgoingConnectors and used as indices into
        /// this list. When dimensionIndex is above 1, the source cell's incoming connectors define
        /// groups: the new connector belongs after the group of the incoming path before its own
        /// and before the group of the incoming path after it. Otherwise the whole list is one
        /// group.
        /// </summary>
        public void AddSortedParallelDimension(ParallelCellConnector value, int dimensionIndex)
        {
            //get outgoing connectors from the parent cell
            ParallelCelConnectors cc = value.PreviousCell.OutgoingConnectors;
            //if outgoing connectors is already empty then just insert it
            if (cc.Count == 0)
            {
                // The first outgoing connector of the cell needs no comparison.
                List.Add(value);
                return;
            }

            //the connectors are presorted, so we want to traverse the list of outgoing connectors until 
            //we have reached a point where the path is greater than ours, 

            int insertIndex = 0;
            // insertIndex and appendIndex bound the slice of cc in which the connector may go;
            // without grouping this is the whole list.
            int appendIndex = cc.Count;
            // -1 means no incoming path is a prefix of the new path. In that case initialPath
            // stays empty, and finalPath becomes the first incoming connector's path whenever
            // there is one.
            int foundPathIndex = -1;

            string initialPath = "";
            string finalPath = "";
            // Grouping only applies from the third dimension on, where the source cell has
            // incoming connectors with paths of their own.
            if (dimensionIndex > 1)
            {

                //we need link back to how the result sizes are calculated so that we have a path
                //the path for this connector is value.Path
                //find in incomingConncetors a the path p(dimensions) where we compare p to value.Path portion by portion
                for (int i = 0; i < value.PreviousCell.IncomingConnectors.Count; i++)
                {
                    // The first incoming connector whose Path prefixes the new path is the one
                    // this connector continues.
                    if (value.Path.StartsWith(value.PreviousCell.IncomingConnectors[i].Path))
                    {
                        foundPathIndex = i;
                        break;
                    }
                }

                // Example: incoming paths P0, P1, P2 and a new path starting with P1 give
                // foundPathIndex 1, initialPath P0 and finalPath P2.
                if (foundPathIndex > 0)
                {
                    initialPath = value.PreviousCell.IncomingConnectors[foundPathIndex - 1].Path;
                }
                // With the last incoming connector found, finalPath stays empty and the slice runs
                // to the end of cc.
                if (foundPathIndex < value.PreviousCell.IncomingConnectors.Count - 1)
                {
                    finalPath = value.PreviousCell.IncomingConnectors[foundPathIndex + 1].Path;
                }

                // With no preceding group, the slice starts at the front.
                if (initialPath == "")
                {
                    insertIndex = 0;
                }
                else
                {
                    bool endFound = false;
                    // Moves insertIndex to just past the run of entries that start with
                    // initialPath. Example: paths [P0a, P0b, P1a, P2a] give 1, then 2, then stop
                    // at P1a with insertIndex 2.
                    for (int i = 0; i < cc.Count; i++)
                    {
                        if (cc[i].Path.StartsWith(initialPath))
                        {
                            endFound = true;
                            // The start keeps moving while entries match, so it lands one past the
                            // last matching entry of the run.
                            insertIndex = i + 1;
                        }
                        else
                        {
                            if (!cc[i].Path.StartsWith(initialPath))
                            {
                                if (endFound)
                                {
                                    // The first entry that does not match after a run ends the
                                    // preceding group.
                                    insertIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (finalPath == "")
                {
                    appendIndex = cc.Count;
                }
                else
                {
                    // The slice ends at the first entry from insertIndex on that starts with
                    // finalPath; if none does, appendIndex keeps its starting value cc.Count.
                    for (int i = insertIndex; i < cc.Count; i++)
                    {
                        if (cc[i].Path.StartsWith(finalPath))
                        {
                            appendIndex = i;
                            break;
                        }
                    }
                }

            }


                bool inserted = false;
                int thisParallelDimensionRowValueIndex = 0;
                // Order within a group follows the target cells' positions in their own dimension,
                // so connectors line up with the cells they lead to.
                thisParallelDimensionRowValueIndex = value.NextCell.ParentParallelDimension.ParallelCells.IndexOf(value.NextCell);
                for (int i = insertIndex; i < appendIndex; i++)
                {
                    int thatParallelDimensionRowValueIndex = 0;
                    thatParallelDimensionRowValueIndex = cc[i].NextCell.ParentParallelDimension.ParallelCells.IndexOf(cc[i].NextCell);
                    // Inserting before the first connector whose target comes later puts
                    // connectors with equal targets in arrival order.
                    if (thatParallelDimensionRowValueIndex > thisParallelDimensionRowValueIndex)
                    {
                        List.Insert(i, value);
                        inserted = true;
                        break;
                    }
                }
                if (! inserted)
                {
                    // No later target inside the slice, so the connector goes at the slice's end,
                    // which is the end of the list when no following group exists.
                    if(appendIndex == cc.Count)
                    {
                        List.Add(value);
                    }
                    else
                    {
                        List.Insert(appendIndex, value);
                    }
                }
        }

        /// <summary>
        /// Plain append with the same effect as Add, kept as a separate entry point.
        /// </summary>
        public void AddSortedParallelDimensionI(ParallelCellConnector value)
        {
            List.Add(value);
        }


        public void AddRange(ParallelCellConnector[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public int IndexOf(ParallelCellConnector value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Finds the first connector whose path equals the given one exactly; prefixes do not count
        /// here. Returns -1 when none does.
        /// </summary>
        public int IndexOf(string path)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Path == path)
                {
                    return(i);
                }
            }
            return(-1);
        }

        /// <summary>
        /// Finds the connector between two given cells, or -1 when there is none.
        /// </summary>
        public int IndexOf(ParallelCell p1, ParallelCell p2)
        {
            for (int i = 0; i < Count; i++)
            {
                // ParallelCell does not overload ==, so this compares references: a different cell
                // object with the same value does not match.
                if (this[i].PreviousCell == p1 && this[i].NextCell == p2)
                {
                    return(i);
                }
            }
            return(-1);
        }

        public void Insert(int index, ParallelCellConnector value)
        {
            List.Insert(index, value);
        }
        public void Remove(ParallelCellConnector value)
        {
            List.Remove(value);
        }
        public bool Contains(ParallelCellConnector value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// Removes from the front one connector at a time, so CollectionBase's removal hooks run
        /// for each.
        /// </summary>
        public void Clear()
        {
            while(Count>0)
            {
                Remove((ParallelCellConnector ) List[0]);
            }
        }
        /// <summary>
        /// Moves a connector within the list; the tail case appends with Add, which does no
        /// ordering in this collection.
        /// </summary>
        public void MoveTo(int oldIndex,int newIndex)
        {
            ParallelCellConnector o = this[oldIndex];
            RemoveAt(oldIndex);
            if (newIndex < oldIndex)
            {
                Insert(newIndex,o);
            }
            else
            {
                // For a target between oldIndex and Count, the connector is inserted one slot
                // before newIndex in the shortened list. Example: moving 0 to 2 in [A,B,C,D] gives
                // [B,A,C,D].
                if (newIndex >= Count) Add(o); else Insert(newIndex-1,o);
            }
        }

        /// <summary>
        /// Only exact ParallelCellConnector instances are accepted; subclasses are rejected too.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if( value.GetType() != typeof(ParallelCellConnector) )
            {
                throw new ArgumentException( "value must be of type ParallelConnector.", "value" );
            }
        }

        #endregion

    }

    #endregion

}
