using System;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// An aggregation created by the user and displayed on the screen in an AggregateSummaryItem above the report table.
	/// </summary>
	[Serializable()]
	public class DBAggregateSummaryItem : DBAggregateItem
	{
		/// <summary>
		/// The result of the aggregation itself.
		/// </summary>
		private object _result;
		/// <summary>
		/// Whether the result is valid (has been calculated).
		/// </summary>
		private bool _resultValid = false;
		/// <summary>
		/// When the aggregation was last calculated.
		/// </summary>
		private DateTime _lastUpdate;

		/// <summary>
		/// Read-write property - the result of the aggregations.
		/// </summary>
		public object Result
		{
			get 
			{
				return FormatResult();
			}
			set
			{
				_result = value;
				_resultValid = true;
				_lastUpdate = DateTime.Now;
			}
		}

		/// <summary>
		/// Read-only property - when the aggregation was last calculated.
		/// </summary>
		public DateTime LastUpdate
		{
			get 
			{
				return _lastUpdate;
			}
		}

		/// <summary>
		/// Read-only property - whether the result was calculated.
		/// </summary>
		public bool ResultValid
		{
			get 
			{
				return _resultValid;
			}
		}

		/// <summary>
		/// Default constructor - for serialization from/to XML.
		/// </summary>
		public DBAggregateSummaryItem()
		{
		}

		/// <summary>
		/// Private method - formats the result of the aggregation based on the data type.
		/// </summary>
		/// <returns>A string, formatted if possible.</returns>
		private string FormatResult()
		{
			if(!_resultValid)
			{
				return "<<" + AggregateTag + ">>";
			}
			else
			{
				if(_result == null || _result.GetType() == typeof(System.DBNull)) 
				{
					return "<null>";
				}

				switch (AggregateType) 
				{
					case ValueTypeEnum.Text : 
						return _result.ToString();
					case ValueTypeEnum.Date : 
						return Convert.ToDateTime(_result).ToString(Column.DateTimeFormatString);
					case ValueTypeEnum.Integer :
						if(AggregateFunction == AggregationTypeEnum.Count ||
							AggregateFunction == AggregationTypeEnum.CountResultRows ||
							AggregateFunction == AggregationTypeEnum.CountTableRows) 
						{
							return Convert.ToInt64(_result).ToString("#,0");
						} 
						else 
						{
							return Convert.ToInt64(_result).ToString(Column.NumberFormatString);
						}
					case ValueTypeEnum.Decimal :
						if(AggregateFunction == AggregationTypeEnum.Count ||
							AggregateFunction == AggregationTypeEnum.CountResultRows ||
							AggregateFunction == AggregationTypeEnum.CountTableRows) 
						{
							return Convert.ToDecimal(_result).ToString("N");
						} 
						else 
						{
							return Convert.ToDecimal(_result).ToString(Column.NumberFormatString);
						}
					case ValueTypeEnum.Boolean :
						return Convert.ToBoolean(_result).ToString();
					case ValueTypeEnum.CannotDisplay:
						return null;
					default : 
						// Failsafe
						return _result.ToString();
				}
			}
		}
	} // End of DBAggregateSummaryItem class
} // End of namespace 
