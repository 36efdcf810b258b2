/*
 * Holds the settings of one channel in a statistical box plot and produces its current values.
 * Setting ChannelName builds a base realtime value and four companions whose names add ".Min",
 * ".Max", ".Avg" and ".StdDev", so the name must be set before UpdateValues does anything.
 * UpdateValues then fills a StatisticalBoxPlotValues object, from the companions when
 * INI.IsSolutionCAS() is true and from fields of the base value otherwise. ReadWrite stores the
 * settings in, and restores them from, child elements named after the properties.
 * StatisticalBoxPlotValues adds percentages computed against the mean.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using Console.Shared;

namespace Console
{
	/// <summary>
	/// Each public setter sets IsDirty only when the stored value actually changes, so assigning
	/// the same value again does not mark the channel dirty.
	/// </summary>
	[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL")] //"Statistical Box Plot Channel"
	[TypeConverter(typeof(ExpandableObjectConverter))] // makes the node click-able for editor
	public class StatisticalBoxPlotChannel : IXmlNodeSerialize
	{
		// FIELDS --------------------------------------------------
		private bool _dirty = false;
		/// <summary>
		/// All five stay null until ChannelName is assigned a value that differs from the current
		/// one, which starts as an empty string.
		/// </summary>
		private RealtimeValue _realTimeValue;
		private RealtimeValue _realTimeMax;
		private RealtimeValue _realTimeMin;
		private RealtimeValue _realTimeAvg;
		private RealtimeValue _realTimeStdDev;

		private Color _boxColor = Color.Orange;
		private bool _boxVisible = true;

		private Color _lineColor = Color.White;
		private int _lineThickness = 1;
		private bool _lineVisible = true;

		private string _channelName = string.Empty;
		private string _channelLabel = string.Empty;
		private string _displayLabel = string.Empty;

		/// <summary>
		/// Starts with every number at zero and is overwritten field by field by UpdateValues.
		/// </summary>
		private StatisticalBoxPlotValues _values = new StatisticalBoxPlotValues();



		// CONSTRUCTOR -------------------------------------------------------
		public StatisticalBoxPlotChannel()
		{
		}

		// METHODS -----------------------------------------------------------

		public override string ToString()
		{
			// With ChannelName "Speed" the result is the localized channel text followed by " -
			// Speed"; an empty or null name gives the localized text alone.
			string ret = PanelsResources.STATISTICALBOXPLOT_CHANNEL;
			if (!string.IsNullOrEmpty(this.ChannelName))
				ret += " - " + this.ChannelName;
			return ret;
		}


		// PROPERTIES --------------------------------------------------------

		internal bool IsDirty
		{
			// Only set to true inside this class; nothing here clears it again.
			get { return _dirty; }
			set { _dirty = value; }
		}

		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_BOX_COLOR")]//"box color"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_BOX_COLOR_DESC")]//"Color of the Envelope."
		public Color BoxColor
		{
			get { return _boxColor; }

			set
			{
				if (_boxColor != value)
				{
					_boxColor = value;
					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE")]//"box visible"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE_DESC")]//"Visibility of the Envelope."
		public bool BoxVisible
		{
			get { return _boxVisible; }

			set
			{
				if (_boxVisible != value)
				{
					_boxVisible = value;
					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_COLOR")]//"line color"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_COLOR_DESC")]//"Color of The Mean, Max, Min lines."
		public Color LineColor
		{
			get { return _lineColor; }

			set
			{
				if (_lineColor != value)
				{
					_lineColor = value;
					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS")]//"line thickness"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS_DESC")]//"Thickness of the Mean, Max, Min lines in Pixels"
		public int LineThickness
		{
			get { return _lineThickness; }

			set
			{
				// The value goes through SysLimits.Enforce with bounds 0 and 24 before the
				// comparison, so both the stored thickness and the dirty check use the enforced
				// value rather than the raw one.
				int val = SysLimits.Enforce(value, 0, 24);
				if (_lineThickness != val)
				{
					_lineThickness = val;
					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE")]//"line visible"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE_DESC")]//"Visibility of the Mean, Max, Min lines."
		public bool LineVisible
		{
			get { return _lineVisible; }

			set
			{
				if (_lineVisible != value)
				{
					_lineVisible = value;
					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsableObjects]
		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_CHANNELNAME")]//"Channel Name"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_CHANNELNAME_DESC")]//"Channel Name to display in the BoxPlot"
		[System.ComponentModel.Editor(typeof(StatChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ChannelName
		{
			get { return _channelName; }
			set
			{
				if (_channelName != value)
				{
					_channelName = value;

					//update realtime values for the values 
					string cn = BcTS.GetBcTSChannelName(value);
					_realTimeValue = RealtimeValue.Create(cn);

					_realTimeMin = RealtimeValue.Create(cn + ".Min");
					_realTimeMax = RealtimeValue.Create(cn + ".Max");
					_realTimeAvg = RealtimeValue.Create(cn + ".Avg");
					_realTimeStdDev = RealtimeValue.Create(cn + ".StdDev");

					this.IsDirty = true;
				}
			}
		}

		[ConsoleBrowsableObjects]
		[ConsoleBrowsable(true)]
		[DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL")]//"Channel Label"
		[DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL_DESC")]//"Channel Label to display in the BoxPlot"
		public string ChannelLabel
		{
			get { return _channelLabel; }
			set
			{
				if (_channelLabel != value)
				{
					_channelLabel = value;
					// DisplayLabel holds the translated text of the label; a null or empty label
					// gives an empty DisplayLabel without calling Translate.
					if (!string.IsNullOrEmpty(_channelLabel))
						this.DisplayLabel = Translate.TranslateString(_channelLabel);
					else
						this.DisplayLabel = "";

					this.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Unlike the public properties, changing this or Values does not set IsDirty.
		/// </summary>
		internal string DisplayLabel
		{
			get { return _displayLabel; }
			set
			{
				if (_displayLabel != value)
				{
					_displayLabel = value;
				}
			}
		}

		internal StatisticalBoxPlotValues Values
		{
			get { return _values; }
			set
			{
				if (_values != value)
				{
					_values = value;
				}
			}
		}


		//Below are readonly values to be used by the graph. we stored the invisible realtimevalues here

		internal string Units
		{
			// With no channel name yet, this returns an empty string instead of reading from a
			// realtime value.
			get
			{
				//all sub RTV share same units
				if (_realTimeValue == null)
					return string.Empty;

				return _realTimeValue.Units;
			}
		}

		/// <summary>
		/// When no realtime value exists, -1 cast to the enum is returned as a marker. The setter
		/// updates every companion that exists, skipping null ones.
		/// </summary>
		internal RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
		{
			get
			{
				//all sub RTV share same unit system
				if (_realTimeValue == null)
					return (RealtimeValue.UNIT_SYSTEM_TYPE)(-1);

				return _realTimeValue.UnitSystem;
			}
			set
			{
				//set for all sub real time values
				if (_realTimeValue != null)
					_realTimeValue.UnitSystem = value;
				if (_realTimeMax != null)
					_realTimeMax.UnitSystem = value;
				if (_realTimeMin != null)
					_realTimeMin.UnitSystem = value;
				if (_realTimeStdDev != null)
					_realTimeStdDev.UnitSystem = value;
				if (_realTimeAvg != null)
					_realTimeAvg.UnitSystem = value;
			}
		}

		internal string Label
		{
			get
			{
				//all sub RTV share same label
				if (_realTimeValue == null)
					return this.ChannelName;

				return _realTimeValue.Label;
			}
		}

		/// <summary>
		/// The setter updates only the base realtime value and leaves the four companions as they
		/// are, unlike UnitSystem.
		/// </summary>
		internal RealtimeValue.LABEL_FIELD_TYPE LabelField
		{
			get
			{
				//all sub RTV share same label
				if (_realTimeValue == null)
					return (RealtimeValue.LABEL_FIELD_TYPE)(-1);

				return _realTimeValue.LabelField;
			}
			set
			{
				//set for all sub real time values

				if (_realTimeValue != null)
					_realTimeValue.LabelField = value;
			}
		}

		/// <summary>
		/// Falls back to 2 when no channel name has been set.
		/// </summary>
		internal int PrecisionDisplay
		{
			get
			{
				//all sub RTV share same precision display
				if (_realTimeValue == null)
					return 2;

				return _realTimeValue.PrecisionDisplay;
			}
		}

		/// <summary>
		/// As with LabelField, the setter reaches only the base realtime value.
		/// </summary>
		internal RealtimeValue.PRECISION_TYPE Precision
		{
			get
			{
				//all sub RTV share same precision
				if (_realTimeValue == null)
					return (RealtimeValue.PRECISION_TYPE)(-1);

				return _realTimeValue.Precision;
			}
			set
			{
				//set for all sub real time values
				if (_realTimeValue != null)
					_realTimeValue.Precision = value;
			}
		}


		/// <summary>
		/// Returns without touching Values when no channel name has been set. EU always comes from
		/// the base value: it is refreshed with OnUpdateData, its display value is read as a
		/// double, and the result is converted to float.
		/// </summary>
		public void UpdateValues()
		{

			//if we can't find real something is wrong
			if (_realTimeValue == null)
				return;

			//EU -------------------------------------
			double dvalue = 0;
			_realTimeValue.OnUpdateData();
			_realTimeValue.GetDisplayValue(ref dvalue);
			this.Values.EU = Convert.ToSingle(dvalue);


			// The companions are assigned in the same setter as the base value, so they are set
			// whenever the base value is. dvalue is reset to zero only before the mean is read;
			// each later read reuses the variable as the previous call left it.
			if (INI.IsSolutionCAS())
			{
				//Mean/Ave -------------------------------------
				dvalue = 0;
				_realTimeAvg.OnUpdateData();
				_realTimeAvg.GetDisplayValue(ref dvalue);
				this.Values.Mean = Convert.ToSingle(dvalue);

				//Max ---------------------------------------
				_realTimeMax.OnUpdateData();
				_realTimeMax.GetDisplayValue(ref dvalue);
				this.Values.Maximum = Convert.ToSingle(dvalue);

				//Min -------------------------------------
				_realTimeMin.OnUpdateData();
				_realTimeMin.GetDisplayValue(ref dvalue);
				this.Values.Minimum = Convert.ToSingle(dvalue);

				//Std -------------------------------------
				_realTimeStdDev.OnUpdateData();
				_realTimeStdDev.GetDisplayValue(ref dvalue);
				this.Values.Std = Convert.ToSingle(dvalue);
			}
			else
			{
				// This branch reads the Average, MaxOut, MinOut and StdDev fields of the base
				// value as floats. It calls no OnUpdateData of its own and relies on the refresh
				// done for EU above.
				float fvalue = 0;

				//Mean/Ave -------------------------------------
				_realTimeValue.GetFieldValue(RealtimeValue.RTField.Average, ref fvalue);
				this.Values.Mean = fvalue;

				//Max ---------------------------------------
				_realTimeValue.GetFieldValue(RealtimeValue.RTField.MaxOut, ref fvalue);
				this.Values.Maximum = fvalue;

				//Min -------------------------------------
				_realTimeValue.GetFieldValue(RealtimeValue.RTField.MinOut, ref fvalue);
				this.Values.Minimum = fvalue;

				//Std -------------------------------------
				_realTimeValue.GetFieldValue(RealtimeValue.RTField.StdDev, ref fvalue);
				this.Values.Std = fvalue;
			}
		}



		// read/write this StatisticalBoxPlotChannel to the specified XmlNode
		public void ReadWrite(bool read, XmlNode nodeChannels)
		{
			// When read is true, each setting is looked up in a child element named after its
			// property through StatisticalBoxPlotPanel.GetName, and a missing element leaves the
			// current value in place. When writing, elements are appended in this order: BoxColor,
			// BoxVisible, LineColor, LineThickness, LineVisible, ChannelName, optional Stats,
			// ChannelLabel. Colors are written as invariant strings so that the reading side can
			// parse them.
			ColorConverter colorConverter = new ColorConverter();

			//read/write remaining settings

			//box color
			if (read)
			{
				XmlNode node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.BoxColor));
				if (node != null) this.BoxColor = (Color)colorConverter.ConvertFromInvariantString(node.InnerText);

				node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.BoxVisible));
				if (node != null) this.BoxVisible = Convert.ToBoolean(node.InnerText);
			}
			else
			{
				XmlNode node;

				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.BoxColor));
				node.InnerText = colorConverter.ConvertToInvariantString(this.BoxColor);
				nodeChannels.AppendChild(node);
				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.BoxVisible));
				node.InnerText = this.BoxVisible.ToString();
				nodeChannels.AppendChild(node);
			}


			//line color
			if (read)
			{
				XmlNode node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.LineColor));
				if (node != null) this.LineColor = (Color)colorConverter.ConvertFromInvariantString(node.InnerText);

				node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.LineThickness));
				// Going through the property means a stored thickness is passed through
				// SysLimits.Enforce with bounds 0 and 24 again when it is loaded.
				if (node != null) this.LineThickness = Convert.ToInt32(node.InnerText);

				node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.LineVisible));
				if (node != null) this.LineVisible = Convert.ToBoolean(node.InnerText);
			}
			else
			{
				XmlNode node;

				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.LineColor));
				node.InnerText = colorConverter.ConvertToInvariantString(this.LineColor);
				nodeChannels.AppendChild(node);
				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.LineThickness));
				node.InnerText = this.LineThickness.ToString();
				nodeChannels.AppendChild(node);
				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.LineVisible));
				node.InnerText = this.LineVisible.ToString();
				nodeChannels.AppendChild(node);
			}


			//channel name / label
			if (read)
			{
				// Assigning through the properties rebuilds the realtime values for the name and
				// recomputes DisplayLabel for the label, just as editing them does. The Stats
				// element is not read back here.
				XmlNode node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.ChannelName));
				if (node != null) this.ChannelName = node.InnerText;

				node = nodeChannels.SelectSingleNode(StatisticalBoxPlotPanel.GetName(() => this.ChannelLabel));
				if (node != null) this.ChannelLabel = node.InnerText;

			}
			else
			{
				XmlNode node;

				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.ChannelName));
				node.InnerText = this.ChannelName;
				nodeChannels.AppendChild(node);

				// Under CAS, a Stats element is written whose Min, Max, Avg and StdDev children
				// hold the channel name plus that suffix; for the name "Speed" the Min child holds
				// "Speed.Min". This uses ChannelName itself, not the BcTS name used by the setter.
				if (INI.IsSolutionCAS())
				{
					//save the Stats
					XmlNode nodeStats = nodeChannels.OwnerDocument.CreateElement("Stats");
					nodeChannels.AppendChild(nodeStats);
					XmlNode nodeStat;

					nodeStat = nodeChannels.OwnerDocument.CreateElement("Min");
					nodeStat.InnerText = this.ChannelName + ".Min";
					nodeStats.AppendChild(nodeStat);

					nodeStat = nodeChannels.OwnerDocument.CreateElement("Max");
					nodeStat.InnerText = this.ChannelName + ".Max";
					nodeStats.AppendChild(nodeStat);

					nodeStat = nodeChannels.OwnerDocument.CreateElement("Avg");
					nodeStat.InnerText = this.ChannelName + ".Avg";
					nodeStats.AppendChild(nodeStat);

					nodeStat = nodeChannels.OwnerDocument.CreateElement("StdDev");
					nodeStat.InnerText = this.ChannelName + ".StdDev";
					nodeStats.AppendChild(nodeStat);
				}

				node = nodeChannels.OwnerDocument.CreateElement(StatisticalBoxPlotPanel.GetName(() => this.ChannelLabel));
				node.InnerText = this.ChannelLabel;
				nodeChannels.AppendChild(node);
			}
		}
	}

	/// <summary>
	/// Holds the numbers of one box plot; the full constructor takes minimum before maximum.
	/// </summary>
	public class StatisticalBoxPlotValues
	{
		private float _eu;
		private float _mean;
		private float _maximum;
		private float _minimum;
		private float _std;

		public StatisticalBoxPlotValues()
		{
		}

		public StatisticalBoxPlotValues(float eu, float mean, float minimum, float maximum, float std)
		{
			_eu = eu;
			_mean = mean;
			_minimum = minimum;
			_maximum = maximum;
			_std = std;
		}

		public float EU { get { return _eu; } set { _eu = value; } }
		public float Mean { get { return _mean; } set { _mean = value; } }
		public float Maximum { get { return _maximum; } set { _maximum = value; } }
		public float Minimum { get { return _minimum; } set { _minimum = value; } }
		public float Std { get { return _std; } set { _std = value; } }

		/// <summary>
		/// Standard deviation as a percentage of the mean: Std 2 and Mean 40 give 5. A zero mean
		/// returns 0 instead of dividing.
		/// </summary>
		public float CoV
		{
			get
			{
				if (Mean == 0)
					return 0;

				return (this.Std / this.Mean ) * 100;
			}
		}

		/// <summary>
		/// Minimum as a percentage of the mean: Minimum 30 and Mean 40 give 75, and a zero mean
		/// gives 0.
		/// </summary>
		public float LNV
		{
			get
			{
				if (Mean == 0)
					return 0;

				return (this.Minimum / this.Mean) * 100;
			}
		}

		/// <summary>
		/// Maximum as a percentage of the mean: Maximum 50 and Mean 40 give 125, and a zero mean
		/// gives 0.
		/// </summary>
		public float MNV
		{
			get
			{
				if (Mean == 0)
					return 0;

				return (this.Maximum / this.Mean) * 100;
			}
		}
	}

}
