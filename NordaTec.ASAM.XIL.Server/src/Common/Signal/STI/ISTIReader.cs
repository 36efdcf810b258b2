using System.IO;

using System.Xml.Serialization;

using ASAM.XIL.Interfaces.Testbench.Common.Signal;

using NordaTec.ASAM.XIL.Server.Common.Signal.STI;


namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI
{
    /// <summary>
    /// An inteface to provide serialization and transformation of STI sources.
    /// </summary>
    public interface ISTIReader
    {
        /// <summary>
        /// Serializes the file into class objects.
        /// </summary>
        /// <param name="fileName">File to be parsed</param>
        void parse(string fileName);

        /// <summary>
        /// Transform objects into interface.
        /// </summary>
        /// <returns>Transformed object</returns>
        ISignalDescriptionSet transform();
    }
}
