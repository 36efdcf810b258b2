/*
 * Pulls logical I/O rows out of parameter and signal rows of the I/O signal information dataset,
 * and splits a row's block path into its subsystem path and block name. Both lookup overloads
 * return null instead of throwing, and the split reports success as a bool with both out values
 * left empty on failure.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// I/O情報アクセスクラスのユーティリティクラス
    /// </summary>
    internal class IOSigInfoFileAccessorUtil
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IOSigInfoFileAccessorUtil()
        {
        }

        /// <summary>
        /// I/O情報行クラスを取得
        /// </summary>
        /// <param name="parameterInfoRow">パラメータ情報行</param>
        /// <param name="index">インデックス</param>
        /// <returns>I/O情報行クラス</returns>
        public static NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow GetLogicalIOInfoRow(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.ParameterInfoRow parameterInfoRow, int index = 0)
        {
            try
            {
                NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow[] logicalIOInfoRows = parameterInfoRow.GetLogicalIOInfoRows();
                // Index 0 is the first related row; a null or too-short array returns null, and a
                // null source row or a negative index throws inside the try and also ends in null.
                if (logicalIOInfoRows != null && logicalIOInfoRows.Length > index)
                {
                    return logicalIOInfoRows[index];
                }
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// I/O情報行クラスを取得
        /// </summary>
        /// <param name="signalInfoRow">信号情報行</param>
        /// <param name="index">インデックス</param>
        /// <returns>I/O情報行クラス</returns>
        public static NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow GetLogicalIOInfoRow(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.SignalInfoRow signalInfoRow, int index = 0)
        {
            try
            {
                NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow[] logicalIOInfoRows = signalInfoRow.GetLogicalIOInfoRows();
                // Same lookup as the parameter overload, starting from a signal row.
                if (logicalIOInfoRows != null && logicalIOInfoRows.Length > index)
                {
                    return logicalIOInfoRows[index];
                }
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// ブロック名とサブシステムパスを取得する
        /// </summary>
        /// <param name="logicalIOInfoRow">I/O情報行クラス</param>
        /// <param name="modelIndex">モデルインデックス</param>
        /// <param name="blockName">ブロック名</param>
        /// <param name="subsystemPath">サブシステムパス</param>
        /// <returns>true:OK,false:NG</returns>
        public static bool GetBlockNameSubsystemPath(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow logicalIOInfoRow, int modelIndex, out string blockName, out string subsystemPath)
        {
            // Both outs are cleared first so that every false return leaves them empty.
            blockName = string.Empty;
            subsystemPath = string.Empty;

            if (null == logicalIOInfoRow)
            {
                return false;
            }

            if (string.IsNullOrEmpty(logicalIOInfoRow.BlockPath))
            {
                return false;
            }

            // The last slash splits the path: "Model/Sub/Gain" gives block "Gain" and subsystem
            // "Model/Sub". A path with no slash, or whose only slash is its first character,
            // returns false; a trailing slash gives an empty block name with true.
            int index = logicalIOInfoRow.BlockPath.LastIndexOf("/");
            if (0 < index)
            {
                blockName = logicalIOInfoRow.BlockPath.Substring(index + 1);
                subsystemPath = logicalIOInfoRow.BlockPath.Substring(0, index);
                return true;
            }

            return false;
        }
    }
}
