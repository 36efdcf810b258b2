/*
 * Describes a level trigger on one model variable: the level, the variable's type and attribute,
 * and whether it fires on a rising or falling edge. The edge is kept both as Edge, which is saved,
 * and as two XmlIgnore flags, and each setter updates the other side. The explicit cast builds the
 * DataLog component's LevelTrigger from it and maps the edge to a slope.
 */
using System.Xml.Serialization;

namespace BrariVan
{
	public class cTALSATORLevelTrigger
	{
		private DataAttribute m_dataAttr;

		private string m_dataName;

		private double m_level;

		private Model.ModelBasicInfo.SimDataType m_dataType;

		private bool m_positiveEdgeFlag;

		/// <summary>
		/// Defaults to a negative edge, matching m_negativeEdgeFlag starting true.
		/// </summary>
		private EdgeMode m_edge = EdgeMode.Negative;

		private int m_dataIndex = -1;

		private bool m_negativeEdgeFlag = true;

		public DataAttribute DataAttribute
		{
			get
			{
				return m_dataAttr;
			}
			set
			{
				m_dataAttr = value;
			}
		}

		public Model.ModelBasicInfo.SimDataType DataType
		{
			get
			{
				return m_dataType;
			}
			set
			{
				m_dataType = value;
			}
		}

		[XmlIgnore]
		public int DataIndex
		{
			get
			{
				return m_dataIndex;
			}
			set
			{
				// Not saved, so after loading it stays -1 until set again.
				m_dataIndex = value;
			}
		}

		public double Level
		{
			get
			{
				return m_level;
			}
			set
			{
				m_level = value;
			}
		}

		public EdgeMode Edge
		{
			get
			{
				return m_edge;
			}
			set
			{
				m_edge = value;
				// Only the two named modes set the flags; any other value changes Edge alone.
				if (value == EdgeMode.Negative)
				{
					m_negativeEdgeFlag = true;
					m_positiveEdgeFlag = false;
				}
				else if (value == EdgeMode.Positive)
				{
					m_negativeEdgeFlag = false;
					m_positiveEdgeFlag = true;
				}
			}
		}

		[XmlIgnore]
		public bool NegativeEdgeFlag
		{
			get
			{
				return m_negativeEdgeFlag;
			}
			set
			{
				m_negativeEdgeFlag = value;
				// Each flag setter writes only its own flag: clearing NegativeEdgeFlag selects
				// Positive but leaves PositiveEdgeFlag as it was.
				m_edge = ((!value) ? EdgeMode.Positive : EdgeMode.Negative);
			}
		}

		[XmlIgnore]
		public bool PositiveEdgeFlag
		{
			get
			{
				return m_positiveEdgeFlag;
			}
			set
			{
				m_positiveEdgeFlag = value;
				m_edge = ((!value) ? EdgeMode.Negative : EdgeMode.Positive);
			}
		}

		public string DataName
		{
			get
			{
				return m_dataName;
			}
			set
			{
				m_dataName = value;
			}
		}

		public cTALSATORLevelTrigger()
		{
		}

		public cTALSATORLevelTrigger(cTALSATORLevelTrigger trigger)
		{
			DataAttribute = trigger.DataAttribute;
			DataName = trigger.DataName;
			Level = trigger.Level;
			// The flags are copied into their fields after Edge, so the copy keeps the source's
			// Edge and flags as they are.
			Edge = trigger.Edge;
			DataIndex = trigger.DataIndex;
			DataType = trigger.DataType;
			m_negativeEdgeFlag = trigger.NegativeEdgeFlag;
			m_positiveEdgeFlag = trigger.PositiveEdgeFlag;
		}

		public static explicit operator NordaTec.TcNgi.Components.DataLog.LevelTrigger(cTALSATORLevelTrigger in_levelTrigger)
		{
			NordaTec.TcNgi.Components.DataLog.LevelTrigger levelTrigger = new NordaTec.TcNgi.Components.DataLog.LevelTrigger();
			// The type is cast by numeric value, and DataIndex is passed as held, which is -1 if
			// it was never set; an attribute or edge outside the cases leaves the LevelTrigger's
			// default.
			levelTrigger.DataType = (NordaTec.TcNgi.Components.DataLog.DataType)in_levelTrigger.DataType;
			levelTrigger.DataIndex = in_levelTrigger.DataIndex;
			levelTrigger.Level = in_levelTrigger.Level;
			switch (in_levelTrigger.DataAttribute)
			{
			case DataAttribute.Parameter:
				levelTrigger.DataAttribute = NordaTec.TcNgi.Components.DataLog.DataAttribute.Parameter;
				break;
			case DataAttribute.Signal:
				levelTrigger.DataAttribute = NordaTec.TcNgi.Components.DataLog.DataAttribute.Signal;
				break;
			}
			switch (in_levelTrigger.Edge)
			{
			case EdgeMode.Positive:
				levelTrigger.Slope = NordaTec.TcNgi.Components.DataLog.SlopeMode.Plus;
				break;
			case EdgeMode.Negative:
				levelTrigger.Slope = NordaTec.TcNgi.Components.DataLog.SlopeMode.Minus;
				break;
			}
			return levelTrigger;
		}
	}
}
