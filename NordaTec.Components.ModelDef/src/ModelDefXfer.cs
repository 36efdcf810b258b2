/*
 * Copies parameter and signal definitions from a source model definition into a destination one,
 * working through the target systems one model index at a time. Setup builds one XferSigPrmD per
 * index, holding the source and destination system definitions and both root names. The parameter
 * pass and then the signal pass reuse these records. For each index, a pass keys the source
 * definitions by a built unique ID and hands them to the destination's Apply method, which appends
 * to not-copied and not-used lists shared across all indices. An index where both lists grew is
 * flagged as broken, and when detection is requested the DetectedBrokenLink event reports the
 * flagged indices along with every list.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.Components.ModelDef
{
    internal class ModelDefXfer
    {
        #region DetectedBrokenLink event

        /// <summary>
        /// Event data for DetectedBrokenLink. The four lists hold entries gathered for every target
        /// index, not only the flagged ones, so a handler has to filter by ModelIndex itself if it
        /// wants per-index detail.
        /// </summary>
        public class DetectedBrokenLinkArgs : EventArgs
        {
            private ModelDefinition _DestinationModelDefinition;
            private ModelDefinition _SourceModelDefinition;
            private List<int> _ModelIndices;
            private bool _IgnoreDefaultValue;
            private bool _AdoptSpecifiedValue;
            private List<SignalDefinition> _NotCopiedDestinationSignalDefinitions;
            private List<SignalDefinition> _NotUsedSourceSignalDefinitions;
            private List<ParameterDefinition> _NotCopiedDestinationParameterDefinitions;
            private List<ParameterDefinition> _NotUsedSourceParameterDefinitions;

            public DetectedBrokenLinkArgs(
                ModelDefinition destinationMD,
                ModelDefinition sourceMD,
                List<int> modelIndices,
                bool ignoreDefaultValue,
                bool adoptSpecifiedValue,
                List<SignalDefinition> notCopiedDstSigDs,
                List<SignalDefinition> notUsedSrcSigDs,
                List<ParameterDefinition> notCopiedDstPrmDs,
                List<ParameterDefinition> notUsedSrcPrmDs
                )
                : base()
            {
                // References are stored exactly as passed, so handlers see the same List instances
                // that the transfer filled.
                _DestinationModelDefinition = destinationMD;
                _SourceModelDefinition = sourceMD;
                _ModelIndices = modelIndices;
                _IgnoreDefaultValue = ignoreDefaultValue;
                _AdoptSpecifiedValue = adoptSpecifiedValue;

                _NotCopiedDestinationSignalDefinitions = notCopiedDstSigDs;
                _NotUsedSourceSignalDefinitions = notUsedSrcSigDs;
                _NotCopiedDestinationParameterDefinitions = notCopiedDstPrmDs;
                _NotUsedSourceParameterDefinitions = notUsedSrcPrmDs;
            }

            public ModelDefinition DstMD
            {
                get { return _DestinationModelDefinition; }
            }

            public ModelDefinition SrcMD
            {
                get { return _SourceModelDefinition; }
            }

            public List<int> ModelIndices
            {
                get { return _ModelIndices; }
            }

            public bool IgnoreDefaultValue
            {
                get { return _IgnoreDefaultValue; }
            }

            public bool AdoptSpecifiedValue
            {
                get { return _AdoptSpecifiedValue; }
            }

            public List<SignalDefinition> NotCopiedDstSigDs
            {
                get { return _NotCopiedDestinationSignalDefinitions; }
            }

            public List<SignalDefinition> NotUsedSrcSigDs
            {
                get { return _NotUsedSourceSignalDefinitions; }
            }

            public List<ParameterDefinition> NotCopiedDstPrmDs
            {
                get { return _NotCopiedDestinationParameterDefinitions; }
            }

            public List<ParameterDefinition> NotUsedSrcPrmDs
            {
                get { return _NotUsedSourceParameterDefinitions; }
            }
        }

        /// <summary>
        /// Raised at most once per XferSigPrmDefinition call, only when detectBrokenLink is true
        /// and at least one index was flagged.
        /// </summary>
        public event EventHandler<DetectedBrokenLinkArgs> DetectedBrokenLink;
        #endregion

        public ModelDefXfer()
            : base()
        { }

        #region private structure
        /// <summary>
        /// Per-index setup is computed once before both passes, so the source system lookup and the
        /// root name comparison are not repeated for signals.
        /// </summary>
        private struct XferSigPrmD
        {
            public int ModelIndex;
            public SystemDefinition SrcSysD;
            public string SrcRootName;
            public SystemDefinition DstSysD;
            public string DstRootName;
            public bool IsReplaceRootName;
        }
        #endregion

        #region public method
        /// <summary>
        /// The parameter pass runs completely before the signal pass, and both append to the same
        /// brokenLinkModelIndices list, so an index is reported if either pass finds it broken.
        /// Each ModelIndex in targetSysDs must be distinct: dic.Add throws on a repeated key, and
        /// that exception leaves as a TargetException.
        /// </summary>
        public void XferSigPrmDefinition(
            global::NordaTec.Components.ModelDef.ModelDefinition sourceMD,
            global::NordaTec.Components.ModelDef.ModelDefinition destinationMD,
            List<SystemDefinition> targetSysDs,
            bool detectBrokenLink,
            bool ignoreDefaultValue,
            bool adoptSpecifiedValue)
        {
            try
            {
                #region Setup

                // 破綻リンクが発生したインデックスを初期化
                var brokenLinkModelIndices = new List<int>();

                // Keyed by model index; both passes look their record up here using the system's
                // ModelIndex.
                var dic = new Dictionary<int, XferSigPrmD>();
                foreach (SystemDefinition dstSysD in targetSysDs)
                {
                    int index = dstSysD.ModelIndex;
                    XferSigPrmD data = new XferSigPrmD();
                    data.ModelIndex = index;
                    data.DstSysD = dstSysD;
                    data.SrcSysD = sourceMD.SysDM.GetSystemDefinition(index);
                    data.DstRootName = destinationMD.SubDM.GetRootName(index);
                    data.SrcRootName = sourceMD.SubDM.GetRootName(index);
                    // The comparison is ordinal and case-sensitive, so roots "Main" and "main"
                    // count as different and the replacement below is applied.
                    data.IsReplaceRootName = !(string.Equals(data.DstRootName, data.SrcRootName));
                    dic.Add(index, data);
                }

                #endregion

                #region Transfer Parameter

                // 複写されなかった先モデル(取り込み側)のパラメータ定義配列
                var notCopiedDstPrmDs = new List<ParameterDefinition>();
                // 未使用の取り込み元(取り込んできた側)のパラメータ定義配列
                var notUsedSrcPrmDs = new List<ParameterDefinition>();

                // Reused for every index and cleared at the end of each iteration, so each
                // ApplyParameterDefinition call only receives the IDs of its own index.
                var prmDs = new Dictionary<string, ParameterDefinition>();
                foreach (SystemDefinition dstSysD in targetSysDs)
                {
                    int index = dstSysD.ModelIndex;
                    XferSigPrmD data = dic[index];
                    SystemDefinition srcSysD = data.SrcSysD;
                    string dstRootName = data.DstRootName;
                    string srcRootName = data.SrcRootName;
                    bool isReplaceRootName = data.IsReplaceRootName;

                    // パラメータ定義を作成
                    string uniqueID = string.Empty;
                    // Every source parameter is scanned once per target index; those belonging to
                    // other indices are skipped.
                    foreach (ParameterDefinition prmD in sourceMD.PrmDM.Values)
                    {
                        if (prmD.ModelIndex != index)
                            continue;

                        #region Setup Unique ID

                        if (prmD.ParameterType == ParameterType.System)
                        {
                            // システムパラメータサブシステムID,モデル上のシステムパラメータ名
                            switch (prmD.Index)
                            {
                                // Here continue moves on to the next parameter in the foreach, so
                                // these three system parameters never reach prmDs. They are the
                                // same indices that UpdateStepSize sets directly.
                                case ParameterIndex.StatusBlock_StepSize:
                                case ParameterIndex.Sampling_SampleTime:
                                case ParameterIndex.StatusBlock_SamplingDecimationCount:
                                    continue;
                                default:
                                    break;
                            }
                            // System parameter IDs use the source subsystem ID and get no root
                            // name replacement.
                            uniqueID = prmD.SubsystemIDInSource + "," + prmD.NameOnModel;
                        }
                        else if (prmD.ParameterType == ParameterType.User)
                        {
                            // サブシステムID,絶対パス
                            SubsystemDefinition subD = sourceMD.SubDM.ItemOf(prmD.SubsystemIDInSource);
                            // A user parameter whose subsystem is not found in the source is left
                            // out entirely: it is not passed on and not marked as copied.
                            if (subD == null)
                                continue;

                            // Only when the destination comes from a header file and the source
                            // from an info file does the ID use the header-side path and name, so
                            // it can match the destination's header naming.
                            if (dstSysD.ModelSourceType == SourceType.HeaderFile &&
                                srcSysD.ModelSourceType == SourceType.InfoFile)
                            {
                                // 取り込み先(実機)のパラメータが取り込み元(マスター)に存在しなかった場合は、取り込み元(マスター)のパラメータ定義に影響を与えないように、ヘッダーフォルダとバイナリフォルダ相互参照時のパス・バラメータ名を採用
                                uniqueID = subD.FullPathInHeader + "," + prmD.NameInHeader;
                            }
                            else
                            {
                                uniqueID = subD.FullPathOnModel + "," + prmD.NameOnModel;
                            }

                            // Example: with source root "M1" and destination root "M2", the ID
                            // "M1/Sub,Gain" becomes "M2/Sub,Gain". The Substring call drops
                            // exactly the length of the source root.
                            if (isReplaceRootName && uniqueID.StartsWith(srcRootName))
                            {
                                // 取り込み元と取り込み先のモデル名が異なる場合はID上のパスを置換
                                uniqueID = dstRootName + uniqueID.Substring(srcRootName.Length);
                            }
                        }

                        // Only when both ColumnSize and RowSize exceed 1 is the ID rewritten to
                        // the array title followed by ArrayIndex minus one. For example,
                        // ArrayIndex 3 gives the suffix "[2]", so each element gets its own key.
                        if (prmD.ColumnSize > 1 && prmD.RowSize > 1)
                        {
                            // 配列のぶんは、サブシステムIDと絶対パスが同じであるため、変数名を成分合わせる
                            uniqueID = CommonUtil.GetArrayTitle(uniqueID) + String.Format("[{0}]", prmD.ArrayIndex - 1);
                        }

                        #endregion

                        // The first definition seen for an ID wins. Later ones with the same ID
                        // are only marked IsAlreadyCopied and are never handed to the destination.
                        if (!(prmDs.ContainsKey(uniqueID)))
                        {
                            prmDs.Add(uniqueID, prmD);
                        }
                        else
                        {
                            // 既に変数が取り込まれている
                            // 取り込みフラグを設定
                            prmD.IsAlreadyCopied = true;
                        }
                    }

                    // 引き渡したパラメーター定義の件数をメモ
                    var nxcpDstPrmDsStartIndex = notCopiedDstPrmDs.Count;
                    // The lists accumulate over every index, so their counts are captured here to
                    // measure how much this index alone adds during the call below.
                    var nxcpDstPrmDsCount = 0;
                    var nxcpSrcPrmDsStartIndex = notUsedSrcPrmDs.Count;
                    var nxcpSrcPrmDsCount = 0;

                    // パラメータ定義配列作成する
                    destinationMD.PrmDM.ApplyParameterDefinition(
                        prmDs,
                        sourceMD.SysDM,
                        ignoreDefaultValue,
                        adoptSpecifiedValue,
                        index,
                        notCopiedDstPrmDs,
                        notUsedSrcPrmDs);

                    // 引き渡した件数を求める
                    nxcpDstPrmDsCount = notCopiedDstPrmDs.Count - nxcpDstPrmDsStartIndex;
                    // Example: if the not-copied list went from 5 to 7 and the not-used list
                    // stayed at 3, the counts are 2 and 0, and the index is not flagged.
                    nxcpSrcPrmDsCount = notUsedSrcPrmDs.Count - nxcpSrcPrmDsStartIndex;

                    // An index is flagged only when the destination has uncopied definitions and
                    // the source also has unused ones at the same time; leftovers on just one side
                    // are not a broken link.
                    if (nxcpDstPrmDsCount > 0 && nxcpSrcPrmDsCount > 0)
                    {
                        // 破綻リンクの原因となる未使用の取り込み元の変数が見つかったので、インデックスを採取
                        if (!brokenLinkModelIndices.Contains(index))
                        {
                            // The Contains check keeps each index listed once, even when both
                            // passes flag it.
                            brokenLinkModelIndices.Add(index);
                        }
                    }
                    // Emptied so that the next index starts with no IDs and cannot collide with
                    // this index's keys.
                    prmDs.Clear();
                }
                prmDs = null;

                #endregion

                #region Transfer Signal

                // 複写されなかった先モデル(取り込み側)の配列
                var notCopiedDstSigDs = new List<SignalDefinition>();
                // 未使用の取り込み元(取り込んできた側)の配列
                var notUsedSrcSigDs = new List<SignalDefinition>();

                // Reused per index and cleared after each ApplySignalDefinition call, as in the
                // parameter pass.
                var sigDs = new Dictionary<string, SignalDefinition>();
                foreach (SystemDefinition sysD in targetSysDs)
                {
                    int index = sysD.ModelIndex;
                    XferSigPrmD data = dic[index];
                    SystemDefinition srcSysD = data.SrcSysD;
                    string dstRootName = data.DstRootName;
                    string srcRootName = data.SrcRootName;
                    bool isReplaceRootName = data.IsReplaceRootName;

                    // シグナル定義を作成
                    string uniqueID = string.Empty;
                    // Every source signal is scanned for each target index and filtered by
                    // ModelIndex.
                    foreach (SignalDefinition sigD in sourceMD.SigDM.Values)
                    {
                        if (sigD.ModelIndex != index)
                            continue;

                        #region Setup Unique ID
                        //サブシステムID,絶対パス
                        SubsystemDefinition subD = sourceMD.SubDM.ItemOf(sigD.SubsystemIDInSource);
                        // Unlike parameters, every signal builds its ID from its subsystem.
                        // Signals with no subsystem found are skipped, and signals get no type
                        // filtering and no array rewrite.
                        if (subD != null)
                        {
                            // The same header-versus-info rule as for parameters decides which
                            // path and name form the ID.
                            if (sysD.ModelSourceType == SourceType.HeaderFile &&
                                srcSysD.ModelSourceType == SourceType.InfoFile)
                            {
                                uniqueID = subD.FullPathInHeader + "," + sigD.NameInHeader;
                            }
                            else
                            {
                                uniqueID = subD.FullPathOnModel + "," + sigD.NameOnModel;
                            }

                            // The same root prefix swap as for parameters, so signal IDs line up
                            // with the destination's root name.
                            if (isReplaceRootName && uniqueID.StartsWith(srcRootName))
                            {
                                // 取り込み元と取り込み先のモデル名が異なる場合はID上のパスを置換
                                uniqueID = dstRootName + uniqueID.Substring(srcRootName.Length);
                            }
                        #endregion

                            // The first signal for an ID is passed on; duplicates are only marked
                            // IsAlreadyCopied.
                            if (!(sigDs.ContainsKey(uniqueID)))
                            {
                                sigDs.Add(uniqueID, sigD);
                            }
                            else
                            {
                                // 既に変数が取り込まれている
                                // 取り込みフラグを設定
                                sigD.IsAlreadyCopied = true;
                            }
                        }
                    }

                    // 引き渡したシグナル定義の件数をメモ
                    var nxcpDstSigDsStartIndex = notCopiedDstSigDs.Count;
                    // Snapshots of the shared signal lists' sizes, used to measure this index's
                    // share of the additions.
                    var nxcpDstSigDsCount = 0;
                    var nxcpSrcSigDsStartIndex = notUsedSrcSigDs.Count;
                    var nxcpSrcSigDsCount = 0;

                    // シグナル定義配列作成する
                    destinationMD.SigDM.ApplySignalDefinition(
                        sigDs,
                        sourceMD.SysDM,
                        adoptSpecifiedValue,
                        index,
                        notCopiedDstSigDs,
                        notUsedSrcSigDs);

                    // 引き渡した件数を求める
                    nxcpDstSigDsCount = notCopiedDstSigDs.Count - nxcpDstSigDsStartIndex;
                    // These counts cover only this index, because the lists started at the
                    // captured sizes.
                    nxcpSrcSigDsCount = notUsedSrcSigDs.Count - nxcpSrcSigDsStartIndex;

                    // The same both-sides rule as for parameters; an index already flagged by the
                    // parameter pass is not added again.
                    if (nxcpDstSigDsCount > 0 && nxcpSrcSigDsCount > 0)
                    {
                        // 破綻リンクの原因となる未使用の取り込み元の変数が見つかったので、インデックスを採取
                        if (!brokenLinkModelIndices.Contains(index))
                        {
                            brokenLinkModelIndices.Add(index);
                        }
                    }
                    // Emptied before the next index so keys from different indices never mix.
                    sigDs.Clear();
                }
                sigDs = null;

                #endregion

                #region event invoke
                // 破綻リンクが発生していたらEventを発生させる
                if (detectBrokenLink && brokenLinkModelIndices.Count > 0)
                {
                    // A log entry is written before the event is raised.
                    EventLog.WriteLog(NordaTec.Components.ModelDef.Properties.Resources.EventLog_DetectBrokenLink);

                    // 取り込みしていないモデルdefinition情報をeventで外部に知らせる
                    var args = new DetectedBrokenLinkArgs(
                        destinationMD,
                        sourceMD,
                        brokenLinkModelIndices,
                        ignoreDefaultValue,
                        adoptSpecifiedValue,
                        notCopiedDstSigDs,
                        notUsedSrcSigDs,
                        notCopiedDstPrmDs,
                        notUsedSrcPrmDs);
                    // Handlers receive the flagged indices and all four lists, plus the two
                    // options that shaped the transfer.
                    DetectedBrokenLink(this, args);
                }
                #endregion
            }
            catch (TargetException)
            {
                // Rethrown unchanged so that the general Exception clause below does not wrap it a
                // second time.
                throw;
            }
            catch (ModelDefException ex)
            {
                var indecies = new List<int>();
                foreach (var x in targetSysDs)
                {
                    indecies.Add(x.ModelIndex);
                }
                // The error is tied to every target model index, not just the one being processed
                // when it failed.
                throw new TargetException(ex.Message, ex, indecies.ToArray());
            }
            catch (Exception ex)
            {
                var indexes = new List<int>();
                foreach (var x in targetSysDs)
                {
                    indexes.Add(x.ModelIndex);
                }
                // Any other failure becomes a TargetException whose message is the resource text,
                // a line break, then the original message, again carrying all target indices.
                throw new TargetException(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectUnexpectedError + "\r\n" + ex.Message, ex, indexes.ToArray());
            }
        }
        #endregion
    }
}
