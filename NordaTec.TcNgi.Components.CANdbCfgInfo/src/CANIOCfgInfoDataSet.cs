using System;
using System.Data;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    /// <summary>
    /// Typed DataSet of the CAN IO configuration held by CANdbCfg; its users only track changes
    /// (AcceptChanges/HasChanges), so it carries no tables of its own.
    /// </summary>
    [Serializable]
    public class CANIOCfgInfoDataSet : DataSet
    {
        public CANIOCfgInfoDataSet()
        {
            DataSetName = "CANIOCfgInfoDataSet";
        }
    }
}
