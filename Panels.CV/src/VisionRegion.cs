/*
 * Represents one named region as either a gauge (angle, setpoint and error channels) or a lamp
 * (state and color channels). It binds each channel name to a RealtimeValue handle and copies the
 * handles' current values into public string fields. Both constructors store the channel names and
 * region kind, then call UpdateHandles. UpdateValues then fills the value fields from the handles.
 */
using Console.Shared;
using System.Windows.Forms;



namespace Panels.CV
{
    class VisionRegion
    {
        public enum VisionRegionType
        {
            Gauge = 0,
            Lamp=1
        };
        public string Name;
        public string AngleChannel;
        public string SetpointChannel;
        public string ErrorChannel;
        public string ColorChannel;
        public string StateChannel;
        public VisionRegionType RegionType;
        public string AngleValue;
        public string ColorValue;
        public string SetpointValue;
        public string ErrorValue;
        public string StateValue;
        RealtimeValue rvAngleValue;
        RealtimeValue rvColorvalue;
        RealtimeValue rvSetpointValue;
        RealtimeValue rvErrorValue;
        RealtimeValue rvStateValue;

        /// <summary>
        /// The parameter order is angle, error, setpoint, so callers must pass error before
        /// setpoint even though the fields are declared the other way round.
        /// </summary>
        public VisionRegion(string name,string angleChannel,  string errorChannel, string setpointChannel )
        {
            Name = name;
            AngleChannel = angleChannel;
            SetpointChannel = setpointChannel;
            ErrorChannel = errorChannel;
            RegionType = VisionRegionType.Gauge;
            UpdateHandles();
        }
        public VisionRegion(string name, string stateChannel, string colorchannel)
        {
            Name = name;
            StateChannel = stateChannel;
            ColorChannel = colorchannel;
            RegionType = VisionRegionType.Lamp ;
            UpdateHandles();
        }


        /// <summary>
        /// Creates handles only for the channels of the current RegionType and never clears the
        /// others. If RegionType is changed and this is called again, the old handles stay set and
        /// UpdateValues keeps refreshing them.
        /// </summary>
        public void UpdateHandles()
        {
            if (RegionType == VisionRegionType.Gauge)
            {
                    rvAngleValue = RealtimeValue.Create(AngleChannel);
                    rvSetpointValue = RealtimeValue.Create(SetpointChannel);
                    rvErrorValue = RealtimeValue.Create(ErrorChannel);
            }
            else
            {
                rvStateValue = RealtimeValue.Create(StateChannel);
                rvColorvalue = RealtimeValue.Create(ColorChannel);
            }
        }

        /// <summary>
        /// Each handle is refreshed with OnUpdateData before its Value is read. Null handles are
        /// skipped, so on a fresh gauge ColorValue and StateValue stay null.
        /// </summary>
        public void UpdateValues()
        {
            if (rvAngleValue != null)
            {
                rvAngleValue.OnUpdateData();
                 AngleValue = rvAngleValue.Value;
            }
            if (rvColorvalue != null)
            {
                rvColorvalue.OnUpdateData();
                ColorValue = rvColorvalue.Value;
            }
            if (rvSetpointValue != null)
            {
                rvSetpointValue.OnUpdateData();
                SetpointValue = rvSetpointValue.Value;
            }
            if (rvErrorValue != null)
            {
                rvErrorValue.OnUpdateData();
                ErrorValue = rvErrorValue.Value;
            }
            if (rvStateValue != null)
            {
                rvStateValue.OnUpdateData();
                StateValue = rvStateValue.Value;
            }
        }

    }
}
