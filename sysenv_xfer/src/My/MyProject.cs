namespace sysenv_xfer.My
{
    /// <summary>The VB "My" objects the converted code uses.</summary>
    internal static class MyProject
    {
        private static readonly Microsoft.VisualBasic.Devices.Computer m_computer = new Microsoft.VisualBasic.Devices.Computer();

        internal static Microsoft.VisualBasic.Devices.Computer Computer
        {
            get { return m_computer; }
        }
    }
}
