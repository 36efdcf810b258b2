using TorveVia.Interface.Enum.Model;
using System.Xml.Serialization;

namespace TorveVia.Model
{
    /// <summary>
    /// This class specifies a structure of model remotes
    /// This class can be used for remotes of any ADX model
    /// </summary>
    public class SystemParameter
    {
        /// <summary>
        /// Default construtor 
        /// Name defaults to ""
        /// </summary>
        public SystemParameter()
        {
            // XmlSerializer needs this parameterless constructor to rebuild the object. Name
            // starts empty rather than null, so ToString never returns null.
            this.Name = "";
            this.Type = eRemoteType.NONE;
        }

        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="s"> The signal or data element name</param>
        /// <param name="type"> The type of remote for that element</param>
        public SystemParameter(string s, eRemoteType type)
        {
            // No check is made here, so a null name stays null and ToString then returns null.
            this.Name = s;
            this.Type = type;
        }

        /// <summary>
        /// The name of the data element or signal
        /// </summary>
        [XmlElement(ElementName = "n")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The remote type associated to that data element or signal
        /// </summary>
        [XmlElement(ElementName = "t")]
        public eRemoteType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Only Name is returned, so two parameters with the same name and different types print
        /// the same.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
