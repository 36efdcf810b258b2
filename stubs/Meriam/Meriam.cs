// Stand-in for the Meriam MDT flow meter SDK (Meriam, Meriam.VFI): the serial link, the device and the flow
// calculator as the TelsaTra driver (049) calls them. No meter is attached here: the link keeps the serial
// port name only, and reading the meter reports it as not connected.
using System;
using System.IO;
using System.Xml;

namespace Meriam
{
    /// <summary>The serial link to the meter.</summary>
    public class Communicator
    {
        public Communicator(string portName)
        {
            PortName = portName;
        }

        public string PortName { get; }
    }

    /// <summary>The MDT meter on a link.</summary>
    public class CDevice
    {
        public CDevice(Communicator communicator)
        {
            Communicator = communicator;
        }

        public Communicator Communicator { get; }

        /// <summary>No meter answers here.</summary>
        public bool IsConnected => false;
    }
}

namespace Meriam.VFI
{
    /// <summary>Reads the meter and works out the flow values from it and the loaded configuration.</summary>
    public class FlowCalculator
    {
        private readonly Meriam.CDevice device;

        public FlowCalculator(Meriam.CDevice device)
        {
            this.device = device;
        }

        public float RelHumidity { get; set; }
        public double FlowMass { get; private set; }
        public double FlowVolume { get; private set; }
        public double FlowVolumeStd { get; private set; }
        public double Temperature { get; private set; }
        public double PressureDif { get; private set; }
        public double PressureAbs { get; private set; }
        public double Density { get; private set; }
        public double Viscosity { get; private set; }

        public void LoadConfigFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path); // throws when the file is missing or no XML
        }

        /// <summary>Reads the raw values of the meter.</summary>
        public void ReadMDT()
        {
            if (!device.IsConnected)
                throw new IOException("MDT not connected on " + device.Communicator.PortName);
        }

        public void Calculate()
        {
            if (!device.IsConnected)
                throw new IOException("MDT not connected on " + device.Communicator.PortName);
        }
    }
}
