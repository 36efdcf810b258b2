/*
 * Describes one model variable chosen for logging: its model path, log column name, type,
 * attribute, array shape and optional hex display format. The setters keep rules between fields: a
 * new data name turns logging and monitoring on, monitoring needs logging, and a hex format must
 * match the data type. Convert turns a BindingList of these into the DataLog component's DataItem
 * list. It keeps only logged entries and splits arrays into one item per element.
 */
using NordaTec.TcNgi.Components.DataLog;
using Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BrariVan
{
	public class cTALSATORDataItem
	{
		private string m_dataName;

		private string m_logName;

		private bool m_logging;

		private bool m_monitoring;

		private ModelBasicInfo.SimDataType m_dataType;

		private bool m_arrayType;

		private int m_arraySize;

		private bool m_fixedpoint;

		private string m_linkDisp;

		private string m_dataDetailInfo;

		private DataAttribute m_dataAttr = DataAttribute.Unkown;

		private int m_dataIndex = -1;

		private string m_format;

		// Stored in the .dlf (first, so the Logging and Monitoring read after it keep their saved values): the
		// model path that Rebuild resolves the item's index from.
		public string DataName
		{
			get
			{
				return m_dataName;
			}
			set
			{
				m_dataName = value;
				// Assigning a name resets both switches to on, so a freshly named item is logged
				// and monitored.
				m_logging = true;
				m_monitoring = true;
			}
		}

		public bool Logging
		{
			get
			{
				return m_logging;
			}
			set
			{
				m_logging = value;
				// Turning logging off also turns monitoring off; turning it on leaves monitoring
				// as it was.
				m_monitoring = value && m_monitoring;
			}
		}

		public bool Monitoring
		{
			get
			{
				return m_monitoring;
			}
			set
			{
				// Monitoring can be switched on only while logging is on; otherwise a true value
				// is ignored, while false is always taken.
				if (!value || m_logging)
				{
					m_monitoring = value;
				}
			}
		}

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

		public ModelBasicInfo.SimDataType DataType
		{
			get
			{
				return m_dataType;
			}
			set
			{
				m_dataType = value;
				// A hex item gets the width that fits the new type; for a non-integer type that
				// width is null, which turns Hex off.
				if (Hex)
				{
					Format = GetHexFormatString(m_dataType);
				}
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
				m_dataIndex = value;
				// A negative index marks the item as not resolved, shown as a question mark.
				m_linkDisp = ((value >= 0) ? "" : "?");
			}
		}

		public bool ArrayType
		{
			get
			{
				return m_arrayType;
			}
			set
			{
				m_arrayType = value;
			}
		}

		public int ArraySize
		{
			get
			{
				return m_arraySize;
			}
			set
			{
				m_arraySize = value;
			}
		}

		public string LogName
		{
			get
			{
				return m_logName;
			}
			set
			{
				m_logName = value;
			}
		}

		public string Format
		{
			get
			{
				return m_format;
			}
			set
			{
				// Only null or the hex format of the current type is accepted, for example X4 for
				// INT16; any other string, X8 included, leaves the format unchanged.
				if (value == null || !(value != GetHexFormatString(m_dataType)))
				{
					m_format = value;
				}
			}
		}

		[XmlIgnore]
		public bool FixedPoint
		{
			get
			{
				return m_fixedpoint;
			}
			set
			{
				m_fixedpoint = value;
			}
		}

		[XmlIgnore]
		public string LinkDisp => m_linkDisp;

		[XmlIgnore]
		public string DataDetailInfo
		{
			get
			{
				return m_dataDetailInfo;
			}
			set
			{
				m_dataDetailInfo = value;
			}
		}

		[XmlIgnore]
		public bool Hex
		{
			get
			{
				return !string.IsNullOrEmpty(m_format);
			}
			set
			{
				Format = (value ? GetHexFormatString(m_dataType) : null);
			}
		}

		[XmlIgnore]
		public bool IsDataTypeInt
		{
			get
			{
				switch (m_dataType)
				{
				case ModelBasicInfo.SimDataType.INT8:
				case ModelBasicInfo.SimDataType.UINT8:
				case ModelBasicInfo.SimDataType.INT16:
				case ModelBasicInfo.SimDataType.UINT16:
				case ModelBasicInfo.SimDataType.INT32:
				case ModelBasicInfo.SimDataType.UINT32:
					return true;
				default:
					return false;
				}
			}
		}

		public cTALSATORDataItem()
		{
		}

		public cTALSATORDataItem(cTALSATORDataItem dataItem)
		{
			// DataName goes first, as it resets Logging and Monitoring, and DataType comes before
			// Format, since Format is checked against the type.
			DataName = dataItem.DataName;
			LogName = dataItem.LogName;
			Logging = dataItem.Logging;
			Monitoring = dataItem.Monitoring;
			DataAttribute = dataItem.DataAttribute;
			DataType = dataItem.DataType;
			DataIndex = dataItem.DataIndex;
			ArrayType = dataItem.ArrayType;
			ArraySize = dataItem.ArraySize;
			FixedPoint = dataItem.FixedPoint;
			// LinkDisp is copied directly after DataIndex, so the source's display text replaces
			// the one DataIndex derived.
			m_linkDisp = dataItem.LinkDisp;
			DataDetailInfo = dataItem.DataDetailInfo;
			Format = dataItem.Format;
		}

		public static explicit operator DataItem(cTALSATORDataItem in_dataItem)
		{
			DataItem dataItem = new DataItem();
			dataItem.DataIndex = in_dataItem.DataIndex;
			// The type is cast by numeric value; an attribute other than Parameter or Signal
			// leaves the DataItem's own default.
			dataItem.DataType = (NordaTec.TcNgi.Components.DataLog.DataType)in_dataItem.DataType;
			dataItem.LogName = in_dataItem.LogName;
			dataItem.Format = in_dataItem.Format;
			switch (in_dataItem.DataAttribute)
			{
			case DataAttribute.Parameter:
				dataItem.DataAttribute = NordaTec.TcNgi.Components.DataLog.DataAttribute.Parameter;
				break;
			case DataAttribute.Signal:
				dataItem.DataAttribute = NordaTec.TcNgi.Components.DataLog.DataAttribute.Signal;
				break;
			}
			return dataItem;
		}

		public static List<DataItem> Convert(BindingList<cTALSATORDataItem> in_dataItemList)
		{
			List<DataItem> list = new List<DataItem>();
			for (int i = 0; i < in_dataItemList.Count; i++)
			{
				if (in_dataItemList[i].Logging)
				{
					if (in_dataItemList[i].ArrayType)
					{
						// An array item of size 3 at index 10 named v becomes items 10, 11 and 12
						// named v[0], v[1] and v[2], each with the array's type and attribute.
						for (int j = 0; j < in_dataItemList[i].ArraySize; j++)
						{
							cTALSATORDataItem cTALSATORDataItem2 = new cTALSATORDataItem();
							cTALSATORDataItem2.DataIndex = in_dataItemList[i].DataIndex + j;
							cTALSATORDataItem2.DataType = in_dataItemList[i].DataType;
							cTALSATORDataItem2.DataAttribute = in_dataItemList[i].DataAttribute;
							cTALSATORDataItem2.LogName = in_dataItemList[i].LogName;
							cTALSATORDataItem2.LogName = cTALSATORDataItem2.LogName + "[" + j + "]";
							list.Add((DataItem)cTALSATORDataItem2);
						}
					}
					else
					{
						list.Add((DataItem)in_dataItemList[i]);
					}
				}
			}
			return list;
		}

		public string GetDataTypeString()
		{
			string text = string.Empty;
			// Fixed point wraps the type name, as in fixed point(int16); an unknown type returns
			// unkown without the wrapper.
			if (m_fixedpoint)
			{
				text += "fixed point(";
			}
			switch (m_dataType)
			{
			case ModelBasicInfo.SimDataType.Boolean:
				text += "boolean";
				break;
			case ModelBasicInfo.SimDataType.Double:
				text += "double";
				break;
			case ModelBasicInfo.SimDataType.Single:
				text += "single";
				break;
			case ModelBasicInfo.SimDataType.UINT32:
				text += "uint32";
				break;
			case ModelBasicInfo.SimDataType.INT32:
				text += "int32";
				break;
			case ModelBasicInfo.SimDataType.UINT16:
				text += "uint16";
				break;
			case ModelBasicInfo.SimDataType.INT16:
				text += "int16";
				break;
			case ModelBasicInfo.SimDataType.UINT8:
				text += "uint8";
				break;
			case ModelBasicInfo.SimDataType.INT8:
				text += "int8";
				break;
			default:
				return "unkown";
			}
			if (m_fixedpoint)
			{
				text += ")";
			}
			return text;
		}

		public string GetDataAttributeString()
		{
			switch (m_dataAttr)
			{
			case DataAttribute.Parameter:
				return "parameter";
			case DataAttribute.Signal:
				return "signal";
			default:
				return "unkown";
			}
		}

		/// <summary>
		/// Gives two hex digits per byte of the integer type, X8, X4 or X2, and null for every
		/// non-integer type.
		/// </summary>
		private string GetHexFormatString(ModelBasicInfo.SimDataType in_dataType)
		{
			switch (in_dataType)
			{
			case ModelBasicInfo.SimDataType.INT32:
			case ModelBasicInfo.SimDataType.UINT32:
				return "X8";
			case ModelBasicInfo.SimDataType.INT16:
			case ModelBasicInfo.SimDataType.UINT16:
				return "X4";
			case ModelBasicInfo.SimDataType.INT8:
			case ModelBasicInfo.SimDataType.UINT8:
				return "X2";
			default:
				return null;
			}
		}
	}
}
