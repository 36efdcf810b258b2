/*
 * Keeps the cores of several drivers keyed by name, and each time a core is added, appends its
 * setting entries to one combined list. The duplicate-name checks read only that combined list.
 * The list survives ISerializable serialization through the protected constructor and
 * GetObjectData. GetSetingInfoListDictionary groups any given settings under the driver names
 * stored as keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    //CoreEditorでは、複数のDriverに対してそれぞれCoreを作成するので、Coreが登録された際に、Coreで持っているSettingInfo(Channelに関わる情報)を集約するプロパティを持たせる
    public class CoreList : Dictionary<string, Core>
    {
        public CoreList()
        {
            AllSigParamSettingInfoList = new List<SettingInfo>();
        }

        protected CoreList(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            AllSigParamSettingInfoList = (List<SettingInfo>)info.GetValue(nameof(AllSigParamSettingInfoList), typeof(List<SettingInfo>));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The name written here must match the one read in the serialization constructor, or
            // the combined list cannot be restored.
            info.AddValue(nameof(AllSigParamSettingInfoList), AllSigParamSettingInfoList, typeof(List<SettingInfo>));
        }

        /// <summary>
        /// This hides Dictionary.Add instead of overriding it. Only calls made through a CoreList
        /// reference add the core's settings to the combined list, while the indexer or a
        /// Dictionary-typed reference stores the core alone. A duplicate key throws in base.Add
        /// before the list changes.
        /// </summary>
        public new void Add(string key, Core value)
        {
            base.Add(key, value);
            if (value.AllSigParamSettingInfoList != null && value.AllSigParamSettingInfoList.Values.Count > 0)
            {
                AllSigParamSettingInfoList.AddRange(value.AllSigParamSettingInfoList.Values);
            }
        }

        /// <summary>
        /// Example: with keys A and B and settings whose DriverName values are A, A and C, the
        /// result has one entry, A with two items. C has no key and B has no match. Null settings
        /// give an empty dictionary.
        /// </summary>
        public Dictionary<string, List<SettingInfo>> GetSetingInfoListDictionary(List<SettingInfo> settings)
        {
            var retDic = new Dictionary<string, List<SettingInfo>>();
            if (settings != null)
            {
                foreach (var driver in this.Keys)
                {
                    var list = settings.FindAll(x => x.DriverName == driver);
                    if (list != null && list.Count > 0)
                    {
                        retDic.Add(driver, list);
                    }
                }
            }
            return retDic;
        }

        public bool CheckDuplicatedChannelName()
        {
            var channelNames = new HashSet<string>();

            foreach (var setting in AllSigParamSettingInfoList)
            {
                // Null or empty names are skipped. HashSet uses the default string comparer, so
                // "Ch1" and "ch1" are not duplicates. The first repeat returns true without
                // scanning the rest.
                if (!string.IsNullOrEmpty(setting.ChannelName) && !channelNames.Add(setting.ChannelName))
                {
                    // すでに存在しているので　(Adding _fails_)
                    // 重複しているchannelNameが有る
                    return true;
                }
            }
            // すべての要素が存在していないので　(Adding _succeeds_ for all items)
            return false;
        }

        public bool CheckDuplicatedCustomerNameExist()
        {
            var customerNames = new HashSet<string>();

            foreach (var setting in AllSigParamSettingInfoList)
            {
                // The same rule is applied to customer names: empty ones are ignored and matching
                // is case-sensitive.
                if (!string.IsNullOrEmpty(setting.CustomerName) && !customerNames.Add(setting.CustomerName))
                {
                    // すでに存在しているので　(Adding _fails_)
                    // 重複しているcustomernamesが有る
                    return true;
                }
            }
            // すべての要素が存在していないので　(Adding _succeeds_ for all items)
            return false;
        }

        /// <summary>各Coreのパラメータ情報を集約したリスト</summary>
        public List<SettingInfo> AllSigParamSettingInfoList { get; set; }
    }
}
