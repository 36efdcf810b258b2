/*
 * Defines the fixed catalogue of schedule column kinds, along with the static lookups,
 * classifications and constants used to interpret schedule columns. ScheduleColDef.Columns holds
 * one Column record per kind. Each record pairs a display description with a short type code and
 * carries its units, list prompt, channel requirement, neighbour requirements and help text.
 * ScheduleColType turns fixed positions in that list into named type-code properties, and the
 * ScheduleColDef predicates compare incoming codes against those properties, so table order and
 * position constants must stay in step. The remaining small classes hold page-type names, step and
 * fail condition constants, plain data holders for columns and step conditions, and single-bit
 * channel attribute masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Console.Shared
{
	#region ScheduleColDef
	/// <summary>
	/// Static catalogue and lookup helpers with no per-instance state; every lookup reads the
	/// shared Columns list.
	/// </summary>
	public class ScheduleColDef
	{
	#region Types
		/// <summary>
		/// Thirty-four entries in a fixed order, where position i must be the row that
		/// ScheduleColType's constant with value i names. For example, _STEPTIME = 24 reads the
		/// 25th row, 'Step Time', to get 'STEPTIME'. The ReadOnlyCollection wrapper stops callers
		/// adding, removing or replacing rows. The left and right arguments hold neighbour type
		/// codes, chaining JUMPTO, JUMPS, JUMPCOUNTER and EOS, EOSCondition, EOSAction, EOSGoTo.
		/// </summary>
		public static readonly IList<Column> Columns = new System.Collections.ObjectModel.ReadOnlyCollection<Column>(
			new Column[]
			{
				new Column("Numeric",		"NUM",		"",		false,	"",			false,	250,	"",		"",		false,	true,	"Create a numeric type parameter."),
				new Column("Integer",		"INT",		"",		false,	"",			false,	100,	"",		"",		false,	true,	"Create an integer type parameter."),
				new Column("Time",			"TIME",		"Secs",	false,	"",			false,	100,	"",		"",		false,	true,	"Create a time type parameter."),
				new Column("Text",			"TEXT",		"",		false,	"",			false,	100,	"",		"",		false,	true,	"Create a text type parameter."),
				new Column("TimeText",		"TIMETEXT",	"",		false,	"",			false,	100,	"",		"",		false,	true,	"Create a time entry with colons, as needed (e.g., 000:00:00)."),
				new Column("TimeTextFull", "TIMETEXTFULL", "", false, "", false, 100, "", "", false, true, "Create a time entry in the format of 000:00:00.00."),
				new Column("Jump To Step",	"JUMPTO",		"Integer",	false,	"",	false,	1,	"",					"JUMPS",			true,	false,	"Create a jump to type parameter. This is the row that the schedule will jump to if jumps done is less than jumps to do."),
				new Column("Jumps To Do",	"JUMPS",		"Integer",	false,	"",	false,	1,	"JUMPTO",		"JUMPCOUNTER",	true,	false,	"Create a jumps to do type parameter."),
				new Column("Jumps Done",	"JUMPCOUNTER","Integer",	false,	"",	false,	1,	"JUMPS",		"",				true,	false,	"Create a jumps done type parameter."),
				new Column("Step Task",		"EOS",		"",	false,	"",	false,	5,	"",							"EOSCondition",	false,	false,	"Create a Step Condition column to setup step condition and action."),
				new Column("EOSCondition",	"EOSCondition","",	false,	"",	false,	5,	"EOS",		"EOSAction",	false,	false,	"Creates a step condition parameter. Must follow a Step Task column. Must be followed by an EOSAction column."),
				new Column("EOSAction",		"EOSAction",	"",	false,	"",	false,	5,	"EOSCondition", "EOSGoTo",	false,	false,	"Creates a step condition action parameter. Must follow an EOSCondition column. Must be followed by an EOSGoTo column."),
				new Column("EOSGoTo",		"EOSGoTo",	"",	false,	"",	false,	5,	"EOSAction",	"",	false,	false,	"Creates a step condition GoTo step parameter for the GoTo action. Must follow an EOSAction column."),
				new Column("EOSIgnoreTime",	"EOSIgnoreTime",	"",	false,	"",	false,	5,	"EOSGoTo",	"",	false,	false,	"Creates a step condition ignore time parameter. Must follow an EOSGoTo column."),

				new Column("Modes",				"MODES",		"",			false,	"",												false,	1,		"",						"",		true,	false,	"Create a pick list of mode pair selections."),
				new Column("Tests",				"TESTS",		"",		false,	"",												false,	5,		"",					"",		true,	false,	"Create a pick list of VCL procedure file (.tsc) selections."),
				new Column("Limit File List",	"LIMITS",	"",		false,	"",												false,	1,		"",					"",		true,	true,	"Create a pick list of limit file (.lim) selections."),
				new Column("Data Log",			"LOGS",		"List",		false,	"",												false,	1,		"",					"LOGSTART",	true,	true,	"Create a pick list of data log selections."),
				new Column("Log Start",			"LOGSTART",	"Secs",		false,	"",												false,	1,		"LOGS",	"",					true,	false,	"Create a log start time. Negative value indicates start from end of step. Must follow a Data Log column."),
				new Column("User Defined List",	"USERLIST",	"",		false,	"Enter a semi-colon separated list of items:",	true,	20,		"",						"",		false,	true,	"Create a pick list of user defined entries. This list entry is semi-colon delimited (e.g., TRUE;FALSE)."),
				new Column("Generic File List",	"FILELIST",	"List",	false,	"Enter a fully qualified file specification:",	true,	10,		"",						"",		false,	true,	"Create a pick list of file selections. The list entry must be a fully qualified path. $ substitutions are allowed in the file specification."),
				new Column("Generic Function List",	"PROCEDURELIST",	"List",	false,	"Enter a fully qualified file specification:",	true,	10,		"",				"",		false,	true,	"Create a pick list of VCL procedure file (.tsc) selections. The list entry must be a fully qualified path. $ substitutions are allowed."),
				new Column("User Picklist",		"PICKLIST",	"List",	true,	"Enter the name of a picklist (.pkl) file:",	true,	50,		"",						"",		false,	true,	"Create a pick list of items from a picklist file (.pkl). The picklist file must reside in the active support directory."),
				new Column("Editable User Picklist",	"EPICKLIST",	"List",	true,	"Enter the name of a picklist (.pkl) file:",	true,	10,		"",						"",		false,	true,	"Create a generic input parameter. Also provides a pick list of items from a picklist file (.pkl) residing in the active support directory."),
				new Column("Step Time",			"STEPTIME",	"hhh:mm:ss",false,	"",	false,	1,		"",		"",		true,	false,	"Create a step time for this step in seconds."),
				new Column("Setpoint",			"SETPOINT",	"EU",	false,	"Enter the name of a picklist (.pkl) file:",	false,	25,		"",						"",		true,	false,	"Create a numeric setpoint parameter for a control loop. Alternatively, limit the selection to a pick list of items from a picklist file (.pkl)."),
				new Column("Ramp Type",			"RAMPTYPE",	"",	false,	"",	false,	25,	"SETPOINT",	"",		true,	false,	"Create a ramp type parameter for the setpoint. Must follow a Setpoint column."),
				new Column("Ramp Value",		"RAMPVALUE",	"EU",	false,	"",	false,	25,	"RAMPTYPE",	"",		true,	false,	"Create a number that sets the ramp rate or ramp time of the setpoint ramp. Must follow a Ramp Type column."),
				new Column("Operator Message",	"MESSAGE",	"Text",	false,	"",	false,	1,		"",		"",		true,	false,	"Create an operator message."),
				new Column("Channel List",		"CHANNEL",	"List",	false,	"",	false,	50,		"",		"",		false,	false,	"Create a pick list of database channels."),
				new Column("Capacity",			"CAPACITY",	"",	false,	"",	false,	1,	"",		"",		false,	false,	"(BRIRIBEX only) Create a capacity specification parameter."),
				new Column("Setpoint Options",	"SETPOINTOPTIONS",	"",	false,	"",	false,	1,	"",	"",		false,	false,	"(BRIRIBEX only) Create a setpoint ramp option parameter."),
				new Column("Step Label",		"STEPLABEL",	"",	false,	"",	false,	1,	"",			"",		false,	false,	"Label a step for Jump To Step or Step Condition Go To Step."),
				new Column("Editable Channel Picklist",	"ECHANNEL_PKL",	"List",	false,	"Enter the name of a database (*.fil) file:",	false,	25,		"",						"",		false,	false,	"Create a generic picklist of channels from a specified database (.fil) file. The wildcard (*) character is supported for the filename.")
			}
		);

		/// <summary>
		/// One column kind. Because it is a struct, reading Columns[i] yields a copy, so changes
		/// made to a copied Column never reach the shared table.
		/// </summary>
		public struct Column
		{
			public string _TypeDescr;
			public string _Type;
			public string _Units;
			public bool _EnableSelect;
			public string _ListLabel;
			public bool _BuildList;
			public int _MaxCount;
			/// <summary>
			/// Type code of the neighbour named as required on the left, or empty when there is
			/// none; for EOSAction it is 'EOSCondition'.
			/// </summary>
			public string _ReqOnLeft;
			/// <summary>
			/// Type code of the neighbour named as required on the right, or empty when there is
			/// none; for LOGS it is 'LOGSTART'.
			/// </summary>
			public string _ReqOnRight;
			public bool	_ChanRequired; // Indicates if a channel name must be entered
			public string _Help;
			public bool _HeaderCol;

			/// <summary>
			/// Argument order differs from field order: chanrequired and bHdrCol come before help,
			/// so the last two booleans in each table row map to _ChanRequired and then _HeaderCol.
			/// </summary>
			public Column(string descr, string type, string units, bool EnableSelect, string ListLabel, bool BuildList, int max, string left, string right, bool chanrequired, bool bHdrCol, string help)
			{
				_TypeDescr = descr;
				_Type = type;
				_Units = units;
				_EnableSelect = EnableSelect;
				_ListLabel = ListLabel;
				_BuildList = BuildList;
				_MaxCount = max;
				_ReqOnLeft = left;
				_ReqOnRight = right;
				_ChanRequired = chanrequired;
				_HeaderCol = bHdrCol;
				_Help = help;
			}

			public string TypeDescr
			{
				get { return _TypeDescr; }
			}

			public string Type
			{
				get { return _Type; }
			}

			public string Units
			{
				get { return _Units; }
			}

			/// <summary>
			/// Exposes _EnableSelect under this exact spelling, which callers must use as written.
			/// </summary>
			public bool EanbleSelect
			{
				get { return _EnableSelect; }
			}

			public string ListLabel
			{
				get { return _ListLabel; }
			}

			public bool BuildList
			{
				get { return _BuildList; }
			}

			public int MaxCount
			{
				get { return _MaxCount; }
			}

			public string ReqOnLeft
			{
				get { return _ReqOnLeft; }
			}

			public string ReqOnRight
			{
				get { return _ReqOnRight; }
			}

			public bool ChanRequired
			{
				get { return _ChanRequired; }
			}

			public string Help
			{
				get { return _Help; }
			}
		}
	#endregion

		/// <summary>
		/// Matches on the display description, not the type code, and returns the first match's
		/// help. Returns an empty string when no description matches, which includes null input,
		/// since no row has a null description.
		/// </summary>
		public static string GetColTypeHelp(string TypeDescr)
		{
			int i;
			for (i=0;i<Columns.Count;i++)
			{
				if (Columns[i].TypeDescr==TypeDescr)
					return Columns[i].Help;
			}
			return "";
		}
		/// <summary>
		/// Same linear scan by description. For 'User Picklist' it returns 'Enter the name of a
		/// picklist (.pkl) file:'. Most kinds return an empty string, because only seven rows have
		/// a non-empty ListLabel.
		/// </summary>
		public static string GetColListLabel(string TypeDescr)
		{
			int i;
			for(i=0;i<Columns.Count;i++)
			{
				if (Columns[i].TypeDescr==TypeDescr)
					return Columns[i].ListLabel;
			}
			return "";
		}
		/// <summary>
		/// Converts a display description to its type code; for example, 'Jumps Done' gives
		/// 'JUMPCOUNTER'. An unknown description gives an empty string, which no row uses as a
		/// code.
		/// </summary>
		public static string GetColType(string TypeDescr)
		{
			int i;
			for(i=0;i<Columns.Count;i++)
			{
				if (Columns[i].TypeDescr==TypeDescr)
					return Columns[i].Type;
			}
			return "";
		}

		/// <summary>
		/// Reverse of GetColType, matching on the type code, so 'EOS' gives 'Step Task'. String
		/// equality here is ordinal and case-sensitive, so 'eos' finds nothing.
		/// </summary>
		public static string GetColTypeDescr(string Type)
		{
			int i;
			for(i=0;i<Columns.Count;i++)
			{
				if (Columns[i].Type==Type)
					return Columns[i].TypeDescr;
			}
			return "";
		}

		/// <summary>
		/// Returns the code required on the right of the given type. An empty result means either
		/// no requirement or an unknown type, and the caller cannot tell these apart.
		/// </summary>
		public static string ReqOnRight(string Type)
		{
			int i;
			for(i=0;i<Columns.Count;i++) 
			{
				if (Columns[i].Type==Type)
					return Columns[i].ReqOnRight;
			}
			return "";
		}

		/// <summary>
		/// Mirror of ReqOnRight: 'RAMPVALUE' gives 'RAMPTYPE', and 'RAMPTYPE' gives 'SETPOINT'.
		/// Calling it repeatedly therefore walks a chain back to its head, which returns empty.
		/// </summary>
		public static string ReqOnLeft(string Type)
		{
			int i;
			for (i=0;i<Columns.Count;i++) 
			{
				if (Columns[i].Type==Type)
					return Columns[i].ReqOnLeft;
			}
			return "";
		}

		/// <summary>
		/// False both for kinds whose row says no channel is needed and for codes not in the table.
		/// </summary>
		public static bool IsColumnTypeChannelRequired(string Type)
		{
			int i;
			for (i=0;i<Columns.Count;i++) 
			{
				if (Columns[i].Type==Type)
					return Columns[i].ChanRequired;
			}
			return false;
		}

		/// <summary>
		/// Returns a comma-terminated list of channel kinds a column may bind to. The guard returns
		/// empty for every type without a channel requirement, so the final fallback is reached
		/// only by MODES, TESTS, LIMITS, LOGS, RAMPTYPE and MESSAGE. For example, SETPOINT passes
		/// the guard, misses the first group and returns 'Virtual Output,Analog Output,'.
		/// </summary>
		public static string RequiredChannelType(string Type)
		{
			if(!IsColumnTypeChannelRequired(Type))
				return "";
			if (Type==ScheduleColType.JUMPTO ||
				Type==ScheduleColType.JUMPS ||
				Type==ScheduleColType.JUMPCOUNTER ||
				Type==ScheduleColType.LOGSTART ||
				Type==ScheduleColType.STEPTIME)
				return "Virtual Output,";
			else if (Type==ScheduleColType.SETPOINT ||
					Type==ScheduleColType.RAMPVALUE)
				return "Virtual Output,Analog Output,";

			return "Virtual String,";
		}

		/// <summary>
		/// True for INT, NUM, LOGSTART, TIME, TIMETEXT, TIMETEXTFULL and STEPTIME, joining the
		/// integer code with the numeric and time groups below.
		/// </summary>
		public static bool IsInterchangeableNumericColumn(string Type)
		{
			if (Type==ScheduleColType.INT ||
				IsNumericColumn(Type) ||
				IsTimeColumn(Type))
				return true;
			return false;
		}

		/// <summary>
		/// Kinds shown as a combo box. IsDropListComboBoxColumn accepts a subset of this list:
		/// EPICKLIST, FILELIST, PROCEDURELIST and ECHANNEL_PKL appear only here, so they are combo
		/// boxes that are not drop lists.
		/// </summary>
		public static bool IsComboBoxColumn(string Type)
		{
		if (Type==ScheduleColType.USERLIST ||
			Type==ScheduleColType.PICKLIST ||
			Type==ScheduleColType.EPICKLIST ||
			Type==ScheduleColType.MODES ||
			Type==ScheduleColType.TESTS ||
			Type==ScheduleColType.LIMITS ||
			Type==ScheduleColType.LOGS ||
			Type==ScheduleColType.FILELIST ||
			Type==ScheduleColType.PROCEDURELIST ||
			Type==ScheduleColType.RAMPTYPE ||
			Type==ScheduleColType.ECHANNEL_PKL)
			return true;
		return false;
	}

	/// <summary>
	/// Every type accepted here also passes IsComboBoxColumn, and that subset relation holds only
	/// while both lists are edited together.
	/// </summary>
	public static bool IsDropListComboBoxColumn(string Type)
	{
		if (Type==ScheduleColType.USERLIST ||
			Type==ScheduleColType.PICKLIST ||
			Type==ScheduleColType.MODES ||
			Type==ScheduleColType.TESTS ||
			Type==ScheduleColType.LIMITS ||
			Type==ScheduleColType.LOGS ||
			Type==ScheduleColType.RAMPTYPE)
			return true;
		return false;
	}

	/// <summary>
	/// STEPTIME counts as a time column even though its table units are 'hhh:mm:ss' rather than
	/// 'Secs'.
	/// </summary>
	public static bool IsTimeColumn(string strColType)
	{
		if(strColType==ScheduleColType.TIME ||
			strColType==ScheduleColType.TIMETEXT ||
			strColType==ScheduleColType.TIMETEXTFULL ||
			strColType==ScheduleColType.STEPTIME)
			return true;
		return false;
	}

	/// <summary>
	/// NUM and LOGSTART are the only codes accepted, so LOGSTART counts as numeric despite its
	/// 'Secs' units.
	/// </summary>
	public static bool IsNumericColumn(string strColType)
	{
		if (	strColType==ScheduleColType.NUM ||
				strColType==ScheduleColType.LOGSTART)
			return true;
		return false;
	}

	/// <summary>
	/// Per-type flags filled once by the static constructor; types with no entry are treated as
	/// ColFlag.None.
	/// </summary>
	static Dictionary<string, ColFlag> _ColFlags = null;
	enum ColFlag { None = 0, IsHiddenEOS = 1 }
	/// <summary>
	/// The Columns field initializer runs before this body, so the ScheduleColType properties used
	/// as keys already resolve to table codes. Add throws on a duplicate key, so each code can
	/// appear only once. Only the four followers of a Step Task are flagged, not EOS itself.
	/// </summary>
	static ScheduleColDef()
	{
		_ColFlags = new Dictionary<string, ColFlag>();
		_ColFlags.Add( ScheduleColType.EOSCONDITION, ColFlag.IsHiddenEOS );
		_ColFlags.Add( ScheduleColType.EOSACTION, ColFlag.IsHiddenEOS );
		_ColFlags.Add( ScheduleColType.EOSGOTO, ColFlag.IsHiddenEOS );
		_ColFlags.Add( ScheduleColType.EOSIGNORETIME, ColFlag.IsHiddenEOS );
	}

	/// <summary>
	/// TryGetValue leaves flag at None for an unknown type, so HasFlag returns false instead of
	/// throwing. A null ColType makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public static bool IsHiddenEOSColumn( string ColType )
	{
		ColFlag flag = 0;
		_ColFlags.TryGetValue( ColType, out flag );
		return flag.HasFlag( ColFlag.IsHiddenEOS );
	}
	}
	#endregion

	#region ScheduleColType
	///////////////////////////////////////////////////////////////////////
	// This class is used to convert among various types of schedule
	// columns.  It's indexed by the header type which must be the same
	// as the one below for easy indexing.
	public class ScheduleColType
	{
		/// <summary>
		/// Positions into ScheduleColDef.Columns, one per row from 0 to 33, and each value must
		/// equal the index of its matching row. For example, _EOSCondition = 10 selects the row
		/// whose code is 'EOSCondition'.
		/// </summary>
		public static int _NUM =			0;
		public static int _INT =			1;
		public static int _TIME =			2;
		public static int _TEXT =			3;
		public static int _TIMETEXT=		4;
		public static int _TIMETEXTFULL=	5;
		public static int _JUMPTO =			6;
		public static int _JUMPS =			7;
		public static int _JUMPCOUNTER =	8;
		public static int _EOS=				9;
		public static int _EOSCondition =	10;
		public static int _EOSAction =		11;
		public static int _EOSGoto =		12;
		public static int _EOSIgnoreTime=	13;
		public static int _MODES =			14;
		public static int _TESTS =			15;
		public static int _LIMITS =			16;
		public static int _LOGS =			17;
		public static int _LOGSTART =		18;
		public static int _USERLIST =		19;
		public static int _FILELIST =		20;
		public static int _PROCEDURELIST =	21;
		public static int _PICKLIST =		22;
		public static int _EPICKLIST =		23;
		public static int _STEPTIME=		24;
		public static int _SETPOINT =		25;
		public static int _RAMPTYPE =		26;
		public static int _RAMPVALUE =		27;
		public static int _MESSAGE =		28;
		public static int _CHANNEL =		29;
		public static int _CAPACITY =		30;
		public static int _SETPOINTOPTIONS =31;
		public static int _STEPLABEL =		32;
		public static int _ECHANNEL_PKL =	33;

		/// <summary>
		/// Each property reads the code from the table on every call, so changing a code in Columns
		/// changes these values and every comparison that uses them.
		/// </summary>
		public static string NUM { get { return ScheduleColDef.Columns[_NUM].Type; } }
		public static string INT { get { return ScheduleColDef.Columns[_INT].Type; } }
		public static string TIME { get { return ScheduleColDef.Columns[_TIME].Type; } }
		public static string TEXT { get { return ScheduleColDef.Columns[_TEXT].Type; } }
		public static string TIMETEXT { get { return ScheduleColDef.Columns[_TIMETEXT].Type; } }
		public static string TIMETEXTFULL { get { return ScheduleColDef.Columns[_TIMETEXTFULL].Type; } }
		public static string JUMPTO { get { return ScheduleColDef.Columns[_JUMPTO].Type; } }
		public static string JUMPS { get { return ScheduleColDef.Columns[_JUMPS].Type; } }
		public static string JUMPCOUNTER { get { return ScheduleColDef.Columns[_JUMPCOUNTER].Type; } }
		public static string EOS { get { return ScheduleColDef.Columns[_EOS].Type; } }
		public static string EOSCONDITION { get { return ScheduleColDef.Columns[_EOSCondition].Type; } }
		public static string EOSACTION { get { return ScheduleColDef.Columns[_EOSAction].Type; } }
		public static string EOSGOTO { get { return ScheduleColDef.Columns[_EOSGoto].Type; } }
		public static string EOSIGNORETIME { get { return ScheduleColDef.Columns[_EOSIgnoreTime].Type; } }
		public static string MODES { get { return ScheduleColDef.Columns[_MODES].Type; } }
		public static string TESTS { get { return ScheduleColDef.Columns[_TESTS].Type; } }
		public static string LIMITS { get { return ScheduleColDef.Columns[_LIMITS].Type; } }
		public static string LOGS { get { return ScheduleColDef.Columns[_LOGS].Type; } }
		public static string LOGSTART { get { return ScheduleColDef.Columns[_LOGSTART].Type; } }
		public static string USERLIST { get { return ScheduleColDef.Columns[_USERLIST].Type; } }
		public static string FILELIST { get { return ScheduleColDef.Columns[_FILELIST].Type; } }
		public static string PROCEDURELIST { get { return ScheduleColDef.Columns[_PROCEDURELIST].Type; } }
		public static string PICKLIST { get { return ScheduleColDef.Columns[_PICKLIST].Type; } }
		public static string EPICKLIST { get { return ScheduleColDef.Columns[_EPICKLIST].Type; } }
		public static string STEPTIME { get { return ScheduleColDef.Columns[_STEPTIME].Type; } }
		public static string SETPOINT { get { return ScheduleColDef.Columns[_SETPOINT].Type; } }
		public static string RAMPTYPE { get { return ScheduleColDef.Columns[_RAMPTYPE].Type; } }
		public static string RAMPVALUE { get { return ScheduleColDef.Columns[_RAMPVALUE].Type; } }
		public static string MESSAGE { get { return ScheduleColDef.Columns[_MESSAGE].Type; } }
		public static string CHANNEL { get { return ScheduleColDef.Columns[_CHANNEL].Type; } }
		public static string CAPACITY { get { return ScheduleColDef.Columns[_CAPACITY].Type; } }
		public static string SETPOINTOPTIONS { get { return ScheduleColDef.Columns[_SETPOINTOPTIONS].Type; } }
		public static string STEPLABEL { get { return ScheduleColDef.Columns[_STEPLABEL].Type; } }
		public static string ECHANNEL_PKL { get { return ScheduleColDef.Columns[_ECHANNEL_PKL].Type; } }
	}
	#endregion

	#region StepConditionDef
	///////////////////////////////////////////////////////////////////////
	// Used to make sure a step condition row has the correct items.
	public static class StepCondDef
	{
		/// <summary>
		/// Plain int values rather than an enum, so they compare directly with integer positions.
		/// </summary>
		public static int PARAMETER =	0;
		public static int OPERAND =		1;
	}
	#endregion

	#region Conditional tab definitions
	public static class FailConditionTab
	{
		public static int MaxRows = 5;
	}
	#endregion

	#region Sequence Core Structures

	/// <summary>
	/// Each page-type value is the same upper-case text as its field name, and string comparisons
	/// against it are case-sensitive.
	/// </summary>
	public static class SchedulePageType
	{
		public static string LIST = "LIST";
		public static string MATRIX = "MATRIX";
		public static string FAILCONDITION = "FAILCONDITION";
		public static string NOTE = "NOTE";
	}

	///////////////////////////////////////////////////////////////////////
	// Used to describe all the definable step conditions.
	public class SchStepCondition
	{
		/// <summary>
		/// Three plain strings per condition, all null until assigned.
		/// </summary>
		public string Name, Label, Expression;
	}
	///////////////////////////////////////////////////////////////////////
	// Used to hold column definition constants. To create a new column
	// definition you must do two things: 1) Create a new type, and 2)
	// add a new property for it.
	public class ScheduleColumn
	{
		public string Channel, Type, TypeValue, Default, Description, ColTitle, ColUnits, ColValue;
		public bool bRequired, bLock, bAllowEdit, bRuntimeShow, bTMHide;
		public int iColWidth, iDecimalPoints;
		/// <summary>
		/// Typed as object so that any editor instance can be attached; it starts null.
		/// </summary>
		public object editor = null;
		/// <summary>
		/// Each ScheduleColumn gets its own empty list, so tooltips added to one column are never
		/// shared with another.
		/// </summary>
		public List<string> tooltips = new List<string>();
	}
	#endregion

	/// <summary>
	/// Each attribute is a distinct single bit from 0x0001 up to 0x0200, so several can be combined
	/// with | and tested with &amp;. For example, LINE1 | ASSIGNABLE is 0x0009, and (0x0009 &amp;
	/// ASSIGNABLE) != 0 is true.
	/// </summary>
	public static class  CHAN_ATTRIBUTE
	{
		public static int LINE1			= 0x0001;
		public static int EOSPARAM		= 0x0002;
		public static int EOSOPERAND	= 0x0004;
		public static int ASSIGNABLE	= 0x0008;
		public static int USERCHAN		= 0x0010;
		public static int VOLTAGE		= 0x0020;
		public static int CHAMBER		= 0x0040;
		public static int CURRENT		= 0x0080;
		public static int POWER			= 0x0100;
		public static int DISPLAYABLE	= 0x0200;
	}
}
