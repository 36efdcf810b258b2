using TorveVia.Interface.Enum.Model;
using TorveVia.Interface.Model;

namespace TorveVia.Model
{
    /// <summary>
    /// The class has no explicit access modifier, so it is internal, and code in other assemblies
    /// reaches it only through IADXModelInfo.
    /// </summary>
    class ADXModelInfo : IADXModelInfo
    {
        /// <summary>
        /// the remote type of the signal
        /// </summary>
        public eRemoteType Type
        {
            get;
            set;
        }

        /// <summary>
        /// This is the only virtual member, so a derived class can change only how the time history
        /// flag is kept.
        /// </summary>
        public virtual bool TimeHistory
        {
            get;
            set;
        }
        /// <summary>
        /// A String giving the full name of the model element for identification purposes.
        /// For signals, this may contain an array dimension.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The signal index in the ADX OSA datarecord
        /// </summary>
        public int RemoteIndex { get; set; }

        /// <summary>
        /// The signal index in the IOSigInfo file
        /// </summary>
        public int StartingIndex { get; private set; }

        /// <summary>
        /// A string giving the array dimension.
        /// May be empty
        /// </summary>
        public string Dimensions { get; private set; }

        /// <summary>
        /// A enum giving the mapping status of the signal channel.
        /// </summary>
        public MapStatusEnum MapStatus { get; private set; }

        /// <summary>
        /// the unit of the model elements value
        /// </summary>
        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// the length of the value as a number of signals in the osa datarecord
        /// </summary>
        public int Length
        {
            get;
            set;
        }


        /// <summary>
        /// It starts empty rather than null, so callers can compare or join it before it is set.
        /// </summary>
        public string ModelDataType { get; set; } = string.Empty;

    }
}
