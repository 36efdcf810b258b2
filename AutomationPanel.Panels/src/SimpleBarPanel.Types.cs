namespace Console
{
    public partial class SimpleBarPanel
    {
        /// <summary>How the bars stand side by side (Horizontal: one column a channel, segments stacked upwards).</summary>
        public enum STACKING_TYPE { Horizontal, Vertical }

        /// <summary>Where a bar's range comes from: the channel's limits in the RDB, or the panel's ScaleMin/ScaleMax.</summary>
        public enum SCALING_TYPE { RTDB, Fixed }
    }
}
