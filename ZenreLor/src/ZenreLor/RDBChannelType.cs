namespace ZenreLor
{
    /// <summary>
    /// The channel types of the remote data base.
    /// </summary>
    public enum RDBChannelType
    {
        /// <summary>
        /// Undefined is -1, so the default value 0 means Temperature, not Undefined.
        /// </summary>
        Undefined = -1,
        Temperature = 0,
        AnalogInput = 1,
        AnalogOutput = 2,
        Frequency = 3,
        Period = 4,
        DigitalInput = 5,
        DigitalOutput = 6,
        VirtualInput = 7,
        VirtualOutput = 8,
        VirtualTimer = 9,
        Tachometer = 10,
        VirtualString = 11,
        Totalize = 12,
        /// <summary>
        /// Array and VirtualOutputArray come last, so codes of older kinds stay unchanged.
        /// </summary>
        Array = 13,
        VirtualOutputArray = 14,
        /// <summary>
        /// The names the driver's copy loops and list views use for the two array kinds.
        /// </summary>
        AnalogInputArray = Array,
        AnalogOutputArray = VirtualOutputArray,
        VirtualArray1Float = Array,
        VirtualArray2Float = VirtualOutputArray,
    }
}
