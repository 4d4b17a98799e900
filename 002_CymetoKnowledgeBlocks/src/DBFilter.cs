/*
 * Describes one filter condition: a column, an operator and either a typed constant or a second
 * column. It renders the condition as text by replacing the <<COLUMN>>, <<OP>> and <<VALUE>> tags
 * in a template. The constant is stored in one field per value type, and the column's ColumnType
 * decides which field CompareValue and CompareString use, so Column must be set before either is
 * touched. A date constant can be marked as calculated. In that case each rendering recomputes it
 * from a base date (today, or the start of the week, month, quarter or year) shifted by the
 * PlusMinus offsets.
 */
using System;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class DBFilter
	{
		private OperationTypeEnum _op=OperationTypeEnum.Equal;
		private DBColumn _column;
		private FilterCompareTypeEnum _compareType=FilterCompareTypeEnum.Value;
		/// <summary>
		/// One backing field per column type. Only the field matching the current column's type is
		/// read, so the others keep stale values when the column changes.
		/// </summary>
		private string _stringCompare="";
		private System.DateTime _dateTimeCompare=System.DateTime.Today;
		private bool _calculatedDate=false;
		private long _intCompare=0;
		private double _doubleCompare=0;
		private bool _boolCompare=true;

		/// <summary>
		/// Default template. With column caption "Amount", OP Greater and an integer constant of
		/// 100, it renders "Amount &gt; 100".
		/// </summary>
		private string _text="<<COLUMN>> <<OP>> <<VALUE>>";
		private DBColumn _column2=null;

		/// <summary>
		/// Base date and offsets used by CalculateVariableDate when CalculatedDate is true.
		/// </summary>
		private VariableTypeEnum _variableType=VariableTypeEnum.CurrentDate;
		private int _plusMinusDay=0;
		private int _plusMinusWeek=0;
		private int _plusMinusMonth=0;
		private int _plusMinusQuarter=0;
		private int _plusMinusYear=0;
		private string _parameterName;

		public DBFilter()
		{
		}

		public DBColumn Column
		{
			get{return _column;}
			set{_column=value;}
		}
		public DBTable Table
		{
			get{return _column.Table;}
		}
		public OperationTypeEnum OP
		{
			get{return _op;}
			set{_op=value;}
		}
		/// <summary>
		/// Boxes the field that matches the column type. CannotDisplay and unknown types give null.
		/// </summary>
		public object CompareValue
		{
			get
			{
				switch(_column.ColumnType)
				{
					case ValueTypeEnum.Text:
						return _stringCompare;
					case ValueTypeEnum.Date:
						return _dateTimeCompare;
					case ValueTypeEnum.Integer:
						return _intCompare;
					case ValueTypeEnum.Decimal:
						return _doubleCompare;
					case ValueTypeEnum.Boolean:
						return _boolCompare;
					case ValueTypeEnum.CannotDisplay:
						return null;
					default:
						return null;
				}
			}
			set
			{
				// A value that cannot be converted to the column's type is dropped silently and
				// the previous constant stays. For CannotDisplay and unknown types, nothing is
				// stored.
				try
				{
					switch(_column.ColumnType)
					{
						case ValueTypeEnum.Text:
							_stringCompare=System.Convert.ToString(value);
							break;
						case ValueTypeEnum.Date:
							_dateTimeCompare=System.Convert.ToDateTime(value);
							break;
						case ValueTypeEnum.Integer:
							_intCompare=System.Convert.ToInt64(value);
							break;
						case ValueTypeEnum.Decimal:
							_doubleCompare=System.Convert.ToDouble(value);
							break;
						case ValueTypeEnum.Boolean:
							_boolCompare=System.Convert.ToBoolean(value);
							break;
					}
				}
				catch(System.Exception)
				{
				}
			}
		}
		/// <summary>
		/// The display form of the right-hand side. In Value mode it is the constant formatted with
		/// the column's format settings. Otherwise it is the caption of Column2, or a prompt
		/// placeholder while Column2 is unset.
		/// </summary>
		public string CompareString
		{
			get
			{
				if(_compareType==FilterCompareTypeEnum.Value)
				{
					switch(_column.ColumnType)
					{
						case ValueTypeEnum.Text:
							return _stringCompare;
						case ValueTypeEnum.Date:
							return _dateTimeCompare.ToString(_column.DateTimeFormatString);
						case ValueTypeEnum.Integer:
							// "#,0" gives whole numbers with group separators from the current
							// culture, e.g. 1234567 as "1,234,567" under a culture that groups
							// with commas.
							if(_column.NumberFormat==NumberFormatEnum.FormattedNumber)
							{
								return _intCompare.ToString("#,0");
							}
							else
							{
								return _intCompare.ToString(_column.NumberFormatString);
							}
						case ValueTypeEnum.Decimal:
							return _doubleCompare.ToString(_column.NumberFormatString);
						case ValueTypeEnum.Boolean:
							return _boolCompare.ToString();
						case ValueTypeEnum.CannotDisplay:
							return null;
						default:
							return null;
					}
				}
				else
				{
					if(_column2==null)
						return "<<select a column>>";
					else
						return _column2.ColumnCaption;
				}
			}
		}
		public string TextParsed
		{
			get{return ParseText();}
		}
		public string TextWithTags
		{
			get{return _text;}
			set{_text=value;}
		}
		public FilterCompareTypeEnum CompareType
		{
			get{return _compareType;}
			set{_compareType=value;}
		}
		public bool CalculatedDate
		{
			get{return _calculatedDate;}
			set{_calculatedDate=value;}
		}
		public VariableTypeEnum VariableType
		{
			get{return this._variableType;}
			set{this._variableType=value;}
		}
		public int PlusMinusDay
		{
			get{return this._plusMinusDay;}
			set{this._plusMinusDay=value;}
		}
		public int PlusMinusWeek
		{
			get{return this._plusMinusWeek;}
			set{this._plusMinusWeek=value;}
		}
		public int PlusMinusMonth
		{
			get{return this._plusMinusMonth;}
			set{this._plusMinusMonth=value;}
		}
		public int PlusMinusQuarter
		{
			get{return this._plusMinusQuarter;}
			set{this._plusMinusQuarter=value;}
		}
		public int PlusMinusYear
		{
			get{return this._plusMinusYear;}
			set{this._plusMinusYear=value;}
		}
		public DBColumn Column2
		{
			get{return this._column2;}
			set{this._column2=value;}
		}
		public DBTable Table2
		{
			get{return this._column2==null?null:this._column2.Table;}
		}
		public string ParameterName
		{
			get{return this._parameterName;}
			set{this._parameterName=value;}
		}

		/// <summary>
		/// Without a column, the template is returned with its tags unreplaced.
		/// </summary>
		private string ParseText()
		{
			
			if(Column==null)
				return _text;

			// Rendering has a side effect: for a calculated date, the stored constant is
			// overwritten with a freshly computed date before the value is formatted.
			if(_calculatedDate)
			{
				//recalculate value of date
				CompareValue=CalculateVariableDate();
			}

			string temp=_text;
			temp=temp.Replace("<<COLUMN>>",Column.ColumnCaption);
			temp=temp.Replace("<<OP>>",OperationToString(OP));
			// Null tests take no operand, so the value tag is blanked. The template's surrounding
			// spaces remain, e.g. "Amount Is NULL ".
			if(OP==OperationTypeEnum.IsNull || OP==OperationTypeEnum.IsNotNull)
				temp=temp.Replace("<<VALUE>>","");
			else
				temp=temp.Replace("<<VALUE>>",CompareString);
			return temp;
		}
		/// <summary>
		/// Gives the display symbol for an operation. OperationFromString maps each of these
		/// strings back, except "none". Unknown values give "".
		/// </summary>
		public string OperationToString(OperationTypeEnum operation)
		{

			switch(operation)
			{
				case OperationTypeEnum.none:
					return "none";
				case OperationTypeEnum.Equal:
					return "=";
				case OperationTypeEnum.NotEqual:
					return "<>";
				case OperationTypeEnum.Greater:
					return ">";
				case OperationTypeEnum.GreaterEqual:
						return ">=";
				case OperationTypeEnum.Less:
					return "<";
				case OperationTypeEnum.LessEqual:
						return "<=" ;
				case OperationTypeEnum.StartsWith:
					return "Starts with" ;
				case OperationTypeEnum.Contains:
					return "Contains" ;
				case OperationTypeEnum.EndsWith:
					return "Ends with";
				case OperationTypeEnum.IsNull:
					return "Is NULL";
				case OperationTypeEnum.IsNotNull:
					return "Is not NULL" ;
				default:
					return "";
			}
		}
		/// <summary>
		/// Any unrecognised string, including "none", maps to OperationTypeEnum.none.
		/// </summary>
		public OperationTypeEnum OperationFromString(string operation)
		{
			switch(operation)
			{
				case "":
					return OperationTypeEnum.none;
				case ">" :
					return OperationTypeEnum.Greater;
				case ">=" :
					return OperationTypeEnum.GreaterEqual;
				case "<":
					return OperationTypeEnum.Less;
				case "<=":
					return OperationTypeEnum.LessEqual;
				case "<>":
					return OperationTypeEnum.NotEqual;
				case "=":
					return OperationTypeEnum.Equal;
				case "Starts with" :
					return OperationTypeEnum.StartsWith;
				case "Ends with":
					return OperationTypeEnum.EndsWith;
				case "Contains":
					return OperationTypeEnum.Contains;
				case "Is NULL":
					return OperationTypeEnum.IsNull;
				case "Is not NULL" :
					return OperationTypeEnum.IsNotNull;
				default:
					return OperationTypeEnum.none;
			}

		}

		/// <summary>
		/// Picks a base date from VariableType and then applies the offsets in the order days,
		/// weeks, months, quarters, years.
		/// </summary>
		public System.DateTime CalculateVariableDate()
		{
			DateTime variableDate=new DateTime(1,1,1);
			switch(this._variableType)
			{
				case VariableTypeEnum.CurrentDate:
					variableDate=System.DateTime.Today;
					break;
				case VariableTypeEnum.FirstDayOfWeek:
					// DayOfWeek runs from Sunday as 0 to Saturday as 6, and a positive difference
					// is pulled back a week so the result is never after today. With Monday as
					// first day and today Wednesday, the difference is 1-3 = -2, which gives this
					// week's Monday. With today Sunday, it is 1-0 = 1, which becomes -6, the
					// Monday before.
					int daysToAdd=this._column.DateTimeFormatInfo.FirstDayOfWeek - System.DateTime.Today.DayOfWeek;
					if(daysToAdd>0)
						daysToAdd-=7;
					variableDate=System.DateTime.Today.AddDays(daysToAdd);
					break;
				case VariableTypeEnum.FirstDayOfMonth:
					variableDate=new DateTime(System.DateTime.Today.Year,System.DateTime.Today.Month,1);
					break;
				case VariableTypeEnum.FirstDayOfQuarter:
					//Quarter 1st, Jan 1st
					if(System.DateTime.Today.Month<=3)
						variableDate=new DateTime(System.DateTime.Today.Year,1,1);
					else if(System.DateTime.Today.Month<=6)
						variableDate=new DateTime(System.DateTime.Today.Year,4,1);
					else if(System.DateTime.Today.Month<=9)
						variableDate=new DateTime(System.DateTime.Today.Year,7,1);
					else variableDate=new DateTime(System.DateTime.Today.Year,10,1);
					break;
				case VariableTypeEnum.FirstDayOfYear:
					variableDate=new DateTime(System.DateTime.Today.Year,1,1);
					break;
			}
			// Day offsets are applied before month offsets, and AddMonths clamps to the month's
			// end. From 1 March in a non-leap year, PlusMinusDay -1 gives 28 February, and
			// PlusMinusMonth +1 then gives 28 March, not 31 March.
			variableDate=variableDate.AddDays(this._plusMinusDay);
			variableDate=variableDate.AddDays(this._plusMinusWeek*7);
			variableDate=variableDate.AddMonths(this._plusMinusMonth);
			variableDate=variableDate.AddMonths(this._plusMinusQuarter*3);
			variableDate=variableDate.AddYears(this._plusMinusYear);
			return variableDate;
		}
	}
}
