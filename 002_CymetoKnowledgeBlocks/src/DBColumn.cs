using System;
using System.Globalization;
using System.Data;

// For System.Windows.Forms.Application.CurrentCulture
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Represents a column of a table or query in a database.
	/// </summary>
	[Serializable]
	public class DBColumn
	{
		/// <summary>
		/// The name of the column in the database.
		/// </summary>
		private string _columnName;
		/// <summary>
		/// The displayed name of the column.
		/// </summary>
		private string _columnCaption;
		/// <summary>
		/// The position of the column in the table (1, 2, etc).
		/// </summary>
		private short _columnPosition;
		/// <summary>
		/// The ID of the type of the column (used internally by databases).
		/// </summary>
		private short _columnDBTypeInt;
		/// <summary>
		/// The type of the column in the database.
		/// </summary>
		private string _columnDBType;
		/// <summary>
		/// Whether the column can accept null values.
		/// </summary>
		private bool _columnCanContainNulls;
		/// <summary>
		/// For text-based column, the maximum number of characters.
		/// </summary>
		private int _columnCharMaxLength;
		/// <summary>
		/// For numeric-based columns, the number precision of the column if available.
		/// </summary>
		private short _columnNumPrecision;
		/// <summary>
		/// For numeric-based columns, the number scale of the column if available.
		/// </summary>
		private short _columnNumScale;
		/// <summary>
		/// For date-time type columns, the precision of date and time values.
		/// </summary>
		private short _columnDateTimePrecision;
		/// <summary>
		/// Whether the column has unique values.
		/// </summary>
		private bool _columnUnique;
		/// <summary>
		/// Whether the column is a primary key.
		/// </summary>
		private bool _columnPrimary;
		/// <summary>
		/// Whether the column is an indexed column.
		/// </summary>
		private bool _columnIndexed;
		/// <summary>
		/// The minimum value in a text type column.
		/// </summary>
		private string _minimumValueString = "A";
		/// <summary>
		/// The maximum value in a text type column.
		/// </summary>
		private string _maximumValueString = "Z";
		/// <summary>
		/// The minimum value in a numeric type column.
		/// </summary>
		private long _minimumValueInteger = 0L;
		/// <summary>
		/// The maximum value in a numeric type column.
		/// </summary>
		private long _maximumValueInteger = 1000L;
		/// <summary>
		/// The minimum value in a numeric (decimal) type column.
		/// </summary>
		private decimal _minimumValueDecimal = 0;
		/// <summary>
		/// The maximum value in a numeric (decimal) type column.
		/// </summary>
		private decimal _maximumValueDecimal = 1000;
		/// <summary>
		/// The minimum value in a date type column.
		/// </summary>
		private DateTime _minimumValueDate = new DateTime(DateTime.Now.Year,1,1);
		/// <summary>
		/// The maximum value in a date type column.
		/// </summary>
		private DateTime _maximumValueDate = new DateTime(DateTime.Now.Year,12,31);
		/// <summary>
		/// The minimum value in a boolean type column.
		/// </summary>
		private bool _minimumValueBool = false;
		/// <summary>
		/// The maximum value in a boolean type column.
		/// </summary>
		private bool _maximumValueBool = true;
		/// <summary>
		/// Whether the column has been analysed for types, ranges and list of values.
		/// </summary>
		private bool _analysed = false;
		/// <summary>
		/// When the column was last analysed.
		/// </summary>
		private DateTime _analysisDate;
		/// <summary>
		/// The type of the column.
		/// </summary>
		private ValueTypeEnum _columnType;
		/// <summary>
		/// Whether the column should use a list of possible values.
		/// </summary>
		private bool _useListOfValues;
		/// <summary>
		/// Whether the UseListOfValues property was used - after it is overridden we need not to recalculate the default.
		/// </summary>
		private bool _useListOfValuesManuallySet = false;
		/// <summary>
		/// Whether the column should be used in analysis.
		/// </summary>
		private bool _useInAnalysis = true;
		/// <summary>
		/// The Table that this column belongs to.
		/// </summary>
		private DBTable _table;
		/// <summary>
		/// The format of the number - defaults to general.
		/// </summary>
		private NumberFormatEnum _numberFormat;
		/// <summary>
		/// The format of the date/time column - defaults to short date.
		/// </summary>
		private DateTimeFormatEnum _dateTimeFormat = DateTimeFormatEnum.ShortDate;

		/// <summary>
		/// An event handler for when a column is marked or unmarked for use in analysis.
		/// </summary>
		[field: NonSerialized]
		public event System.EventHandler UseInAnalysisChanged;
		
		/// <summary>
		/// Default constructor - build DBColumn for later serialization from XML.
		/// </summary>
		internal DBColumn()
		{
		}

		/// <summary>
		/// Constructor - create a column with some basic properties.
		/// </summary>
		/// <param name="columnName">The name of the column.</param>
		/// <param name="columnCaption">The caption to display (only used in some cases).</param>
		/// <param name="columnPosition">The position within the table.</param>
		/// <param name="columnDBTypeInt">The DB type integer used in the database.</param>
		/// <param name="columnDBType">The DB type string used in the database.</param>
		/// <param name="columnCanContainNulls">Whether the column can contain null values.</param>
		/// <param name="columnCharMaxLength">For text-based columns, maximum number of characters.</param>
		/// <param name="columnNumPrecision">For numeric-based columns, the number precision.</param>
		/// <param name="columnNumScale">For numeric-based columns, the number scale.</param>
		/// <param name="columnDateTimePrecision">For date-time columns, the date-time precision.</param>
		/// <param name="columnUnique">Whether the column has unique values.</param>
		/// <param name="columnPrimary">Whether the column is a primary key.</param>
		/// <param name="columnIndexed">Whether the column is indexed.</param>
		/// <param name="columnType">The type of the column (text, date?, number?).</param>
		internal DBColumn(string columnName, string columnCaption,
			short columnPosition, short columnDBTypeInt,string columnDBType,
			bool columnCanContainNulls, int columnCharMaxLength,
			short columnNumPrecision, short columnNumScale, short columnDateTimePrecision,
			bool columnUnique, bool columnPrimary, bool columnIndexed,
			ValueTypeEnum columnType)
		{
			_columnName = columnName;
			_columnCaption = columnCaption;
			_columnPosition = columnPosition;
			_columnDBTypeInt = columnDBTypeInt;
			_columnDBType = columnDBType;
			_columnCanContainNulls = columnCanContainNulls;
			_columnCharMaxLength = columnCharMaxLength;
			_columnNumPrecision = columnNumPrecision;
			_columnNumScale = columnNumScale;
			_columnDateTimePrecision = columnDateTimePrecision;
			_columnUnique = columnUnique;
			_columnPrimary = columnPrimary;
			_columnIndexed = columnIndexed;
			_columnType = columnType;

			_useListOfValues = (_columnIndexed && !_columnPrimary && !_columnUnique);

			if(_columnType == ValueTypeEnum.CannotDisplay)
			{
				_useInAnalysis = false;
			}
			else
			{
				_useInAnalysis = true;
			}
		}

		/// <summary>
		/// ToString method - returns the column caption.
		/// </summary>
		/// <returns>Returns the friendly name of the column as a string.</returns>
		public override string ToString()
		{
			return ColumnCaption;
		}
		
		/// <summary>
		/// Returns a datatable with all distinct values in the column.
		/// </summary>
		/// <returns>A datatable with the distinct values of the column.</returns>
		public DataTable GetColumnDistinctValues()
		{
			return Table.Provider.GetColumnDistinctValues(this);
		}

		/// <summary>
		/// MinimumValue - inteligent text/date/integer/boolean aware property.
		/// </summary>
		public object MinimunValue
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						return _minimumValueString;
					case ValueTypeEnum.Date : 
						return _minimumValueDate;
					case ValueTypeEnum.Integer : 
						return _minimumValueInteger;
					case ValueTypeEnum.Decimal : 
						return _minimumValueDecimal;
					case ValueTypeEnum.Boolean : 
						return _minimumValueBool;
					default:
						return null;
				}
			}
			set 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						_minimumValueString = Convert.ToString(value);
						break;
					case ValueTypeEnum.Date : 
						_minimumValueDate = Convert.ToDateTime(value);
						break;
					case ValueTypeEnum.Integer : 
						_minimumValueInteger = Convert.ToInt64(value);
						break;
					case ValueTypeEnum.Decimal : 
						_minimumValueDecimal = Convert.ToDecimal(value);
						break;
					case ValueTypeEnum.Boolean : 
						_minimumValueBool = Convert.ToBoolean(value);
						break;
				}
			}
		}

		/// <summary>
		/// MaximumValue - inteligent text/date/integer/boolean aware property.
		/// </summary>
		public object MaximumValue
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						return _maximumValueString;
					case ValueTypeEnum.Date : 
						return _maximumValueDate;
					case ValueTypeEnum.Integer : 
						return _maximumValueInteger;
					case ValueTypeEnum.Decimal : 
						return _maximumValueDecimal;
					case ValueTypeEnum.Boolean : 
						return _maximumValueBool;
					default:
						return null;
				}
			}
			set 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						_maximumValueString = Convert.ToString(value);
						break;
					case ValueTypeEnum.Date : 
						_maximumValueDate = Convert.ToDateTime(value);
						break;
					case ValueTypeEnum.Integer : 
						_maximumValueInteger = Convert.ToInt64(value);
						break;
					case ValueTypeEnum.Decimal : 
						_maximumValueDecimal = Convert.ToDecimal(value);
						break;
					case ValueTypeEnum.Boolean : 
						_maximumValueBool = Convert.ToBoolean(value);
						break;
				}
			}
		}

		/// <summary>
		/// Read-only property indicating whether column has been analysed to see valid ranges.
		/// </summary>
		public bool Analysed
		{
			get 
			{
				return _analysed;
			}
		}

		/// <summary>
		/// The date when this column was analysed.
		/// </summary>
		public DateTime AnalysisDate
		{
			get 
			{
				return _analysisDate;
			}
			set
			{
				_analysisDate = value;
			}
		}

		/// <summary>
		/// Read-write property - the table that this column belongs to.
		/// </summary>
		public DBTable Table
		{
			get 
			{
				return _table;
			}
			set
			{
				_table = value;
			}
		}

		/// <summary>
		/// Gets or sets the columns name in the database.
		/// </summary>
		public string ColumnName
		{
			get 
			{
				return _columnName;
			}
			set
			{
				_columnName = value;
				// When a name is set - if no caption is set - make it equal to the name for starters.
				if(_columnCaption == null) 
				{
					_columnCaption = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the displayed name of the column.
		/// </summary>
		public string ColumnCaption
		{
			get 
			{
				return _columnCaption;
			}
			set
			{
				_columnCaption = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the column in the table.
		/// </summary>
		public short ColumnPosition
		{
			get 
			{
				return _columnPosition;
			}
			set
			{
				_columnPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the database type as an integer, as used internally by the database engine.
		/// </summary>
		public short ColumnDBTypeInt
		{
			get 
			{
				return _columnDBTypeInt;
			}
			set
			{
				_columnDBTypeInt = value;
			}
		}

		/// <summary>
		/// Gets or sets the database type (i.e. char, nvarchar, bit, integer).
		/// </summary>
		public string ColumnDBType
		{
			get 
			{
				return _columnDBType;
			}
			set
			{
				_columnDBType = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the column in the database can contain null values.
		/// </summary>
		public bool ColumnCanContainNulls
		{
			get 
			{
				return _columnCanContainNulls;
			}
			set
			{
				_columnCanContainNulls = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum length of a Text or Number column.
		/// </summary>
		public int ColumnCharMaxLength
		{
			get 
			{
				return _columnCharMaxLength;
			}
			set
			{
				_columnCharMaxLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the number precision of a number column - how many digits before the decimal separator.
		/// </summary>
		public short ColumnNumPrecision
		{
			get 
			{
				return _columnNumPrecision;
			}
			set
			{
				_columnNumPrecision = value;
			}
		}

		/// <summary>
		/// Gets or sets the number scale of a number column - how many digits after the decimal separator.
		/// </summary>
		public short ColumnNumScale
		{
			get 
			{
				return _columnNumScale;
			}
			set
			{
				_columnNumScale = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of digits in the seconds of date+time columns.
		/// </summary>
		public short ColumnDateTimePrecision
		{
			get 
			{
				return _columnDateTimePrecision;
			}
			set
			{
				_columnDateTimePrecision = value;
			}
		}

		/// <summary>
		/// Gets or sets whether a column has unique values or is the primary key.
		/// </summary>
		public bool ColumnUnique
		{
			get 
			{
				return _columnUnique;
			}
			set
			{
				_columnUnique = value;
				// If list of values is not manually set - use smart defaults.
				if(!_useListOfValuesManuallySet) 
				{
					_useListOfValues = (_columnIndexed && !_columnPrimary && !_columnUnique);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether a column is the primary key or not.
		/// </summary>
		public bool ColumnPrimary
		{
			get 
			{
				return _columnPrimary;
			}
			set
			{
				_columnPrimary = value;
				// If list of values is not manually set - use smart defaults.
				if(!_useListOfValuesManuallySet) 
				{
					_useListOfValues = (_columnIndexed && !_columnPrimary && !_columnUnique);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a column is indexed or not.
		/// </summary>
		public bool ColumnIndexed
		{
			get 
			{
				return _columnIndexed;
			}
			set
			{
				_columnIndexed = value;
				// If list of values is not manually set - use smart defaults.
				if(!_useListOfValuesManuallySet) 
				{
					_useListOfValues = (_columnIndexed && !_columnPrimary && !_columnUnique);
				}
			}
		}

		/// <summary>
		/// Gets or sets the columns data/value type, i.e. text/number/date/bool/cannotdisplay.
		/// </summary>
		public ValueTypeEnum ColumnType
		{
			get 
			{
				return _columnType;
			}
			set
			{
				_columnType = value;
				// If user selected a cannot-display column - prevent using it in analysis.
				if(value == ValueTypeEnum.CannotDisplay)
				{
					_useInAnalysis = false;
				}
			}
		}

		/// <summary>
		/// Read-only property - returns a collection of all allowed operations.
		/// </summary>
		public OperationTypeEnum[] AllowedOperations
		{
			get
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						if(_columnCanContainNulls)
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.StartsWith,
								OperationTypeEnum.Contains,
								OperationTypeEnum.EndsWith,
								OperationTypeEnum.IsNull,
								OperationTypeEnum.IsNotNull
							};
						} 
						else 
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.StartsWith,
								OperationTypeEnum.Contains,
								OperationTypeEnum.EndsWith
							};
						}
					case ValueTypeEnum.Date : 
						if(_columnCanContainNulls)
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.IsNull,
								OperationTypeEnum.IsNotNull
							};
						}
						else
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual
							};
						}
					case ValueTypeEnum.Integer : 
						if(_columnCanContainNulls)
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.IsNull,
								OperationTypeEnum.IsNotNull
							};
						}
						else
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual
							};
						}
					case ValueTypeEnum.Decimal : 
						if(_columnCanContainNulls)
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.IsNull,
								OperationTypeEnum.IsNotNull
							};
						}
						else
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.Greater,
								OperationTypeEnum.GreaterEqual,
								OperationTypeEnum.Less,
								OperationTypeEnum.LessEqual,
								OperationTypeEnum.NotEqual
							};
						}
					case ValueTypeEnum.Boolean : 
						if(_columnCanContainNulls)
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.NotEqual,
								OperationTypeEnum.IsNull,
								OperationTypeEnum.IsNotNull
							};
						}
						else
						{
							return new OperationTypeEnum[]
							{
								OperationTypeEnum.Equal,
								OperationTypeEnum.NotEqual
							};
						}
					case ValueTypeEnum.CannotDisplay:
						return new OperationTypeEnum[0] {};
					default : 
						// Failsafe
						return new OperationTypeEnum[0] {};
				}
			}
		}

		/// <summary>
		/// Read-only property - returns a collection of allowed aggregations for aggregate summaries, trends and profiling tables.
		/// </summary>
		public AggregationTypeEnum[] AllowedAggregations
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Minimum,
							AggregationTypeEnum.Maximum
						};
					case ValueTypeEnum.Date : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Minimum,
							AggregationTypeEnum.Maximum
						};
					case ValueTypeEnum.Integer : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Minimum,
							AggregationTypeEnum.Maximum,
							AggregationTypeEnum.Average,
							AggregationTypeEnum.StandardDeviation,
							AggregationTypeEnum.Sum,
							AggregationTypeEnum.Variance
						};
					case ValueTypeEnum.Decimal : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Minimum,
							AggregationTypeEnum.Maximum,
							AggregationTypeEnum.Average,
							AggregationTypeEnum.StandardDeviation,
							AggregationTypeEnum.Sum,
							AggregationTypeEnum.Variance
						};
					case ValueTypeEnum.Boolean : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Minimum,
							AggregationTypeEnum.Maximum
						};
					case ValueTypeEnum.CannotDisplay: 
						return new AggregationTypeEnum[0] {};
					default : 
						// Failsafe
						return new AggregationTypeEnum[0] {};
				}
			}
		}

		/// <summary>
		/// Read-only property - returns a collection of allowed aggregations set on the SERIES in parallel sets.
		/// </summary>
		public AggregationTypeEnum[] AllowedParallelSetsMainAggregations
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count
						};
					case ValueTypeEnum.Date : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count
						};
					case ValueTypeEnum.Integer : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Sum
						};
					case ValueTypeEnum.Decimal : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count,
							AggregationTypeEnum.Sum
						};
					case ValueTypeEnum.Boolean : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Count
						};
					case ValueTypeEnum.CannotDisplay: 
						return new AggregationTypeEnum[0] {};
					default : 
						// Failsafe
						return new AggregationTypeEnum[0] {};
				}
			}
		}

		/// <summary>
		/// Read-only property - returns a collection of allowed aggregations set on the dimensions in parallel sets.
		/// </summary>
		public AggregationTypeEnum[] AllowedParallelDimensionAggregations
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text :
						return new AggregationTypeEnum[]{};
					case ValueTypeEnum.Date : 
						return new AggregationTypeEnum[]
						{
							AggregationTypeEnum.Group,
							AggregationTypeEnum.GroupYear,
							AggregationTypeEnum.GroupYearQuarter,
							AggregationTypeEnum.GroupYearMonth,
							AggregationTypeEnum.GroupYearWeek,
							AggregationTypeEnum.GroupYearDay
						};
					case ValueTypeEnum.Integer : 
						return new AggregationTypeEnum[]{};
					case ValueTypeEnum.Decimal :
						return new AggregationTypeEnum[]{};
					case ValueTypeEnum.Boolean :
						return new AggregationTypeEnum[]{};
					case ValueTypeEnum.CannotDisplay: 
						return new AggregationTypeEnum[0] {};
					default : 
						// Failsafe
						return new AggregationTypeEnum[0] {};
				}
			}
		}

		/// <summary>
		/// Read-only property - copy of AllowedAggregations with the Group option added.
		/// </summary>
		public AggregationTypeEnum[] AllowedGroupByAggregations
		{
			get 
			{
				AggregationTypeEnum[] aggregationCollection = AllowedAggregations;
				AggregationTypeEnum[] groupCollection;
				int i = 1;

				if(_columnType == ValueTypeEnum.Date) 
				{
					groupCollection = new AggregationTypeEnum[aggregationCollection.Length + 6];
					groupCollection[0] = AggregationTypeEnum.Group;
					groupCollection[1] = AggregationTypeEnum.GroupYear;
					groupCollection[2] = AggregationTypeEnum.GroupYearQuarter;
					groupCollection[3] = AggregationTypeEnum.GroupYearMonth;
					groupCollection[4] = AggregationTypeEnum.GroupYearWeek;
					groupCollection[5] = AggregationTypeEnum.GroupYearDay;
					i = 6;
				} else {
					groupCollection = new AggregationTypeEnum[aggregationCollection.Length + 1];
					groupCollection[0] = AggregationTypeEnum.Group;
				}

				for(int j=0;j<aggregationCollection.Length;j++) 
				{
					groupCollection[i+j] = aggregationCollection[j];
				}

				return groupCollection;
			}
		}

		/// <summary>
		/// Read-write property - by default equal to column is indexed, false for primary key and unique columns.
		/// </summary>
		public bool UseListOfValues
		{
			get 
			{
				return _useListOfValues;
			}
			set
			{
				_useListOfValues = value;
				// Once user sets the override - do not calculate the default again.
				_useListOfValuesManuallySet = true;
			}
		}

		/// <summary>
		/// Read-write property - should this column be used in analysis.
		/// </summary>
		public bool UseInAnalysis
		{
			get 
			{
				return _useInAnalysis;
			}
			set
			{
				// Configuration files may try to allow this to remain true - do not allow it.
				if(_columnType == ValueTypeEnum.CannotDisplay)
				{
					_useInAnalysis = false;
				} 
				else if(_useInAnalysis != value)
				{
					_useInAnalysis = value;

					// Notify any listeners that the column was marked or unmarked.
					if(UseInAnalysisChanged != null)
					{
						UseInAnalysisChanged(this,null);
					}
				}
			}
		}

		/// <summary>
		/// Read-only property - returns the date time format preferences for the current culture.
		/// </summary>
		public DateTimeFormatInfo DateTimeFormatInfo
		{
			get 
			{
				return System.Windows.Forms.Application.CurrentCulture.DateTimeFormat;
			}
		}

		/// <summary>
		/// Read-write property - sets the date/time format.
		/// </summary>
		public DateTimeFormatEnum DateTimeFormat
		{
			get 
			{
				return _dateTimeFormat;
			}
			set
			{
				_dateTimeFormat = value;
			}
		}

		/// <summary>
		/// Read-only property - gets a native .NET string to convert date/time to a string.
		/// </summary>
		public string DateTimeFormatString
		{
			get 
			{
				switch(_columnType)
				{
					case ValueTypeEnum.Text :
						// Failsafe
						return "";
					case ValueTypeEnum.Date : 
						switch(_dateTimeFormat)
						{
							case DateTimeFormatEnum.DateTime :
								return DateTimeFormatInfo.ShortDatePattern + " " + DateTimeFormatInfo.LongTimePattern;
							case DateTimeFormatEnum.LongDate :
								return DateTimeFormatInfo.LongDatePattern;
							case DateTimeFormatEnum.ShortDate :
								return DateTimeFormatInfo.ShortDatePattern;
							default : 
								// Failsafe
								return "";
						}
					case ValueTypeEnum.Integer : 
						// Failsafe
						return "";
					case ValueTypeEnum.Decimal :
						// Failsafe
						return "";
					case ValueTypeEnum.Boolean :
						// Failsafe
						return "";
					case ValueTypeEnum.CannotDisplay:
						// Failsafe
						return "";
					default : 
						// Failsafe
						return "";
				}
			}
		}
		
		/// <summary>
		/// Read-only property - returns the number format preferences for the current culture.
		/// </summary>
		public NumberFormatInfo NumberFormatInfo
		{
			get 
			{
				return System.Windows.Forms.Application.CurrentCulture.NumberFormat;
			}
		}

		/// <summary>
		/// Read-write property - the format of a number column.
		/// </summary>
		public NumberFormatEnum NumberFormat
		{
			get 
			{
				return _numberFormat;
			}
			set
			{
				_numberFormat = value;
			}
		}

		/// <summary>
		/// Read-only property - returns a native .NET type conversion string to convert numbers to text.
		/// </summary>
		public string NumberFormatString
		{
			get
			{
				switch(_numberFormat)
				{
					case NumberFormatEnum.General : 
						return "G";
					case NumberFormatEnum.FormattedNumber :
						return "N";
					case NumberFormatEnum.Percent : 
						return "P";
					case NumberFormatEnum.Scientific : 
						return "E";
					case NumberFormatEnum.Currency : 
						return "C";
					default:
						return "";
				}
			}
		}

		/// <summary>
		/// Read-only property - returns a column name appropriate for this provider, with aliases and quotation marks.
		/// </summary>
		public string ColumnNameSQL
		{
			get 
			{
				string preObjSym = Table.Provider.PreObjectSymbol;
				string postObjSym = Table.Provider.PostObjectSymbol;
				if(Table.TableName != Table.TableAlias)
				{
					return preObjSym + Table.TableAlias + postObjSym + "." + preObjSym + _columnName + postObjSym + " ";
				} 
				else 
				{
					if(Table.TableSchema != null && Table.TableSchema.Length>0)
					{
						return preObjSym + Table.TableSchema + postObjSym + "." + preObjSym + Table.TableName + postObjSym + "." + preObjSym + _columnName + postObjSym + " ";
					}
					else 
					{
						return preObjSym + Table.TableName + postObjSym + "." + preObjSym + _columnName + postObjSym + " ";
					}
				}
			}
		}

		/// <summary>
		/// Returns a copy of the column info by-value.
		/// </summary>
		/// <returns>A DBColumn with all of the values copied into it.</returns>
		public DBColumn GetCopy()
		{
			DBColumn copyColumn = new DBColumn();
			copyColumn._minimumValueString = this._minimumValueString;
			copyColumn._maximumValueString = this._maximumValueString;
			copyColumn._minimumValueInteger = this._minimumValueInteger;
			copyColumn._maximumValueInteger = this._maximumValueInteger;
			copyColumn._minimumValueDecimal = this._minimumValueDecimal;
			copyColumn._maximumValueDecimal = this._maximumValueDecimal;
			copyColumn._minimumValueDate = this._minimumValueDate;
			copyColumn._maximumValueDate = this._maximumValueDate;
			copyColumn._minimumValueBool = this._minimumValueBool;
			copyColumn._maximumValueBool = this._maximumValueBool;
			copyColumn._analysed = this._analysed;
			copyColumn._analysisDate = this._analysisDate;
			copyColumn._table = this._table;
			copyColumn._columnName = this._columnName;
			copyColumn._columnCaption = this._columnCaption;
			copyColumn._columnPosition = this._columnPosition;
			copyColumn._columnDBTypeInt = this._columnDBTypeInt;
			copyColumn._columnDBType = this._columnDBType;
			copyColumn._columnCanContainNulls = this._columnCanContainNulls;
			copyColumn._columnCharMaxLength = this._columnCharMaxLength;
			copyColumn._columnNumPrecision = this._columnNumPrecision;
			copyColumn._columnNumScale = this._columnNumScale;
			copyColumn._columnDateTimePrecision = this._columnDateTimePrecision;
			copyColumn._columnUnique = this._columnUnique;
			copyColumn._columnPrimary = this._columnPrimary;
			copyColumn._columnIndexed = this._columnIndexed;
			copyColumn._columnType = this._columnType;
			copyColumn._useListOfValues = this._useListOfValues;
			copyColumn._useListOfValuesManuallySet = this._useListOfValuesManuallySet;
			copyColumn._useInAnalysis = this._useInAnalysis;
			copyColumn._dateTimeFormat = this._dateTimeFormat;
			copyColumn._numberFormat = this._numberFormat;
			return copyColumn;
		}

		/// <summary>
		/// Doesn't copy anything but the database-related stuff - use to update column structure from the database.
		/// </summary>
		/// <param name="col">Another DBColumn object to copy standard database information from.</param>
		public void UpdateColumn(DBColumn col)
		{
			this._columnName = col._columnName;
			this._columnPosition = col._columnPosition;
			this._columnDBTypeInt = col._columnDBTypeInt;
			this._columnDBType = col._columnDBType;
			this._columnCanContainNulls = col._columnCanContainNulls;
			this._columnCharMaxLength = col._columnCharMaxLength;
			this._columnNumPrecision = col._columnNumPrecision;
			this._columnNumScale = col._columnNumScale;
			this._columnDateTimePrecision = col._columnDateTimePrecision;
			this._columnUnique = col._columnUnique;
			this._columnPrimary = col._columnPrimary;
			this._columnIndexed = col._columnIndexed;
			// If list of values is not manually set - use smart defaults.
			if(!_useListOfValuesManuallySet) 
			{
				_useListOfValues = (_columnIndexed && !_columnPrimary && !_columnUnique);
			}
		}

		/// <summary>
		/// Compares two DBColumn objects to see if they are the same column (based on column, table and provider).
		/// </summary>
		/// <param name="copyOfColumn">A copy of the column in another DBTree object.</param>
		/// <returns>True - equal - columns are the same, false - columns are different.</returns>
		public bool IsSimilar(DBColumn copyOfColumn)
		{
			if(
				(this._table.TableSchema == copyOfColumn.Table.TableSchema) &&
				(this._table.TableName == copyOfColumn.Table.TableName) &&
				(this._table.TableType == copyOfColumn.Table.TableType) &&
				(this._table.Provider == copyOfColumn.Table.Provider) &&
				(this._columnName == copyOfColumn.ColumnName) &&
				(this._columnType == copyOfColumn.ColumnType))
			{
				return true;
			}
			else 
			{
				return false;
			}
		}

	} // End of DBColumn class
} // End of namespace
