using System;
using System.Drawing;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
#pragma warning disable 618 // This call or reference was obsolete.

namespace Cymeto.KnowledgeBlocks
{
	#region Access Security Enums

	/// <summary>
	/// DB security security in MS Access databases
	/// </summary>
	public enum AccessSecurityEnum
	{
		/// <summary>
		/// Standard DB security
		/// </summary>
		Standard = 0,		// No security
		/// <summary>
		/// DB password security in MS Access databases
		/// </summary>
		DBPassword = 1,		// Database password security
		/// <summary>
		/// workgroup security in MS Access databases
		/// </summary>
		WorkGroup = 2		// Workgroup Security
	};

	#endregion Access Security Enums

	#region AggregationType Enums

	public enum AggregationTypeEnum
	{
		Minimum = 0,		
		Maximum = 1,
		Sum = 2, 
		Average = 3,	
		StandardDeviation    = 4,
		Variance = 5,
		Count = 6,
		CountTableRows = 7,
		CountResultRows = 8,
		Group = 9,
		GroupYear = 10,
		GroupYearQuarter = 11,
		GroupYearMonth = 12,
		GroupYearWeek = 13,
		GroupYearDay = 14
	}
	#endregion // AggregationType Enums

	#region Block Enums

	public enum BlockPropertiesEnum
	{
		none,
		BackColor, 
		BorderColor, 
		InheritBackColor, 
		Font, 
		JoinLineColor, 
		JoinLineWidth,
		ForeColor, 
		TextBackColor, 
		TextBorderColor,
		BlockWidth,
		BorderWidth, 
		TextWidth, 
		TextHeight, 
		TextBorderWidth, 
		TextRotationAngle, 
		TextAlignment,
		TextParaAlignment,
		TextPaddingTop,
		TextPaddingBottom,
		TextPaddingLeft,
		TextPaddingRight,
		TextPaddingEqual
	}

	public enum BodyPartsEnum
	{
		none, BodyStart, BodyCenter, BodyEnd, TextRotatePoint
	}

	#endregion Block Enums

	#region DateTimeFormat Enums

	public enum DateTimeFormatEnum
	{
		DateTime,
		LongDate,
		ShortDate
	}

	#endregion // DateTimeFormat Enums

	#region FilterCompareType Enums

	public enum FilterCompareTypeEnum 
	{
		Value,
		Column
	}

	#endregion // FilterCompareType Enums

	#region JoinType Enums

	public enum JoinTypeEnum 
	{
		And,
		Or,
		LeftJoin
	}

	#endregion // JoinType Enums

	#region NumberFormat Enums

	public enum NumberFormatEnum
	{
		General, FormattedNumber, Percent, Scientific, Currency
	}

	#endregion // NumberFormat Enums

	#region ODBC DSN Enums

	public enum ODBCDsnTypeEnum 
	{
		File,
		User,
		System
	}
	#endregion ODBC DSN Enums

	#region OperationType Enums

	public enum OperationTypeEnum
	{
		none, Equal, NotEqual, Greater, GreaterEqual, Less, LessEqual, IsNull, IsNotNull,     // Regular operators
		Contains, StartsWith, EndsWith			// For string comparisons
	}
	#endregion // OperationType Enums

	#region RotateAround Enums

	internal enum RotateAroundEnum
	{
		Left, Center, Right
	}
	#endregion RotateAround Enums

	#region SQL Connection Enums

	public enum SQLConnectionTypeEnum
	{
		SQLServer,			// The data is stored on a SQL *express* server
		SQLFile,			// The data is stored in a local SQL *express* file (.mdf)
	}
	#endregion SQL Connection Enums

	#region SelectionType Enums

	public enum SelectionType 
	{
		Enclose,
		Intersect
	}

	#endregion // SelectionType Enums

	#region SizerArrows Enums

	public enum SizerArrows
	{
		Inside, Outside
	}

	#endregion // SizerArrows Enums

	#region Sort Enums

	public enum SortEnum
	{
		none, Ascending, Descending
	}

	#endregion Sort Enums

	#region TableJoinStatus Enums

	public enum TableJoinStatusEnum
	{
		unknown,			// In edit mode and not edited yet
		Vaild,				// Contains at least one vaild join
		MultipleValid,		// Contains more than one valid join!!
		Invalid,			// Contains at least one invaild join
	}
	#endregion // TableJoinStatus Enums

	#region TableRelationType Enums

	public enum TableRelationTypeEnum 
	{
		Left,
		Right,
		Equal
	}

	#endregion // TableRelationType Enums

	#region TextBodyParts Enums

	internal enum TextBodyPartsEnum
	{
		none, North, South, East, West, NorthEast, NorthWest, SouthEast, SouthWest
	}

	#endregion Text Body Parts Enums

	#region ValueType Enums

	public enum ValueTypeEnum
	{
		Text,
		Date,
		Integer,
		Decimal,
		Boolean,
		CannotDisplay
	};
	#endregion // ValueType Enums

	#region VariableType Enums

	/// <summary>
	/// The type of the variable.
	/// </summary>
	public enum VariableTypeEnum
	{
		CurrentDate,
		FirstDayOfWeek,
		FirstDayOfMonth,
		FirstDayOfQuarter,
		FirstDayOfYear 
	}
	#endregion // VariableType Enums

}
