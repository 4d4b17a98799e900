/*
 * Formats the value held in one grid cell for display. Each cell is bound to its GridColumn at
 * construction, and Text is computed on every read from the stored Result. The format depends on
 * whether the parent grid is in group-by mode (the column's aggregate type) or not (the underlying
 * column's type and format strings). Grid.Paint writes CellResultTruncated after measuring Text,
 * and Grid reads that flag later to decide on tooltips.
 */
using System;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class Cell
    {
        /// <summary>
        /// Computed on every read, so a change to GroupBy or to the column's format strings shows
        /// up without storing the result again.
        /// </summary>
        public string Text
        {
            get
            {
                return FormatResult();
            }
        }

        private object _result;
        public object Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        private GridColumn _gridColumn;
        public GridColumn GridColumn
        {
            get
            {
                return _gridColumn;
            }
        }

        /// <summary>
        /// Written by Grid.Paint when the text measures wider than its column, and read by
        /// Grid.SetMouseOverCell to show the full text as a tooltip. Setting Result does not reset
        /// it.
        /// </summary>
        private bool _cellResultTruncated;
        public bool CellResultTruncated
        {
            get
            {
                return _cellResultTruncated;
            }
            set
            {
                _cellResultTruncated = value;
            }
        }

        /// <summary>
        /// The column must be non-null, because FormatResult reaches the parent grid and the format
        /// settings through it.
        /// </summary>
        public Cell(GridColumn column)
        {
            _gridColumn = column;
            
        }

        /// <summary>
        /// A null or DBNull result always gives "&lt;null&gt;" before any type switch. In group-by
        /// mode the aggregate's value type chooses the format; otherwise the underlying column's
        /// type does.
        /// </summary>
        private string FormatResult()
        {
            if (_result == null || _result.GetType() == typeof(System.DBNull))
            {
                return "<null>";
            }
            if (_gridColumn.ParentGrid.GroupBy)
            {
                switch (GridColumn.AggregateType)
                {
                    case ValueTypeEnum.Text:
                        return _result.ToString();
                    case ValueTypeEnum.Date:
                        if (_result.ToString() == "")
                        {
                            return "<null>";
                        }
                        else
                        {
                            return _result.ToString();
                        }
                    case ValueTypeEnum.Integer:
                        // Count-style aggregates ignore the column's own format and use digit
                        // grouping, so 1234567 becomes "1,234,567" under en-US separators.
                        if (this.GridColumn.AggregateFunction == AggregationTypeEnum.Count
                            || this.GridColumn.AggregateFunction == AggregationTypeEnum.CountResultRows
                            || this.GridColumn.AggregateFunction == AggregationTypeEnum.CountTableRows)
                        {
                            return Convert.ToInt64(_result).ToString("#,0");
                        }
                        else
                        {
                            return Convert.ToInt64(_result).ToString(GridColumn.Column.NumberFormatString);
                        }
                    case ValueTypeEnum.Decimal:
                        if (this.GridColumn.AggregateFunction == AggregationTypeEnum.Count
                            || this.GridColumn.AggregateFunction == AggregationTypeEnum.CountResultRows
                            || this.GridColumn.AggregateFunction == AggregationTypeEnum.CountTableRows)
                        {
                            // "N" uses the culture's default of two decimals, so 1234.5 becomes
                            // "1,234.50" under en-US.
                            return Convert.ToDecimal(_result).ToString("N");
                        }
                        else
                        {
                            return Convert.ToDecimal(_result).ToString(GridColumn.Column.NumberFormatString);
                        }
                    case ValueTypeEnum.Boolean:
                        return Convert.ToBoolean(_result).ToString();
                    // CannotDisplay yields null rather than a string.
                    case ValueTypeEnum.CannotDisplay:
                        return null;
                    default:
                        return _result.ToString();
                }
            }
            else
            {
                switch (this.GridColumn.Column.ColumnType)
                {
                    case ValueTypeEnum.Text:
                        return _result.ToString();
                    case ValueTypeEnum.Date:
                            // Convert.ToDateTime throws if Result is not convertible to a date, so
                            // a non-null result in a Date column must hold a date or a parsable
                            // value.
                            return Convert.ToDateTime(_result).ToString(this.GridColumn.Column.DateTimeFormatString);
                    case ValueTypeEnum.Integer:
                        // With FormattedNumber the column's format string is bypassed in favour of
                        // plain grouping, for example 5000 as "5,000".
                        if (this.GridColumn.Column.NumberFormat == NumberFormatEnum.FormattedNumber)
                        {
                            return Convert.ToInt64(_result).ToString("#,0");
                        }
                        else
                        {
                            return Convert.ToInt64(_result).ToString(GridColumn.Column.NumberFormatString);
                        }
                    case ValueTypeEnum.Decimal:
                        return Convert.ToDecimal(_result).ToString(GridColumn.Column.NumberFormatString);
                    case ValueTypeEnum.Boolean:
                        return Convert.ToBoolean(_result).ToString();
                    case ValueTypeEnum.CannotDisplay:
                        return null;
                    default:
                        return _result.ToString();
                }

            }
        }

    }
}
