/*
 * Model core contract: two SettingInfo dictionaries keyed by string, maximum counts for signals,
 * signal history and parameters, a model checksum array, and lookup of a setting by full path.
 */
using Model;
using System.Collections.Generic;

namespace TorveVia.Interface.Model
{
    public interface IADXCoreBase
    {
        Dictionary<string, SettingInfo> AllSigParamSettingInfoList { get; set; }
        Dictionary<string, SettingInfo> SettingInfoList { get; set; }

        int SignalMaxCount { get; }

        int SignalHistoryMaxCount { get; }

        int ParameterMaxCount { get; }


        string[] GetModelCheckSum();

        SettingInfo GetSettingInfoByFullPath(string fullPath);

        bool CheckSignalHistoryMaximumCount(out int historyNum);
    }
}
