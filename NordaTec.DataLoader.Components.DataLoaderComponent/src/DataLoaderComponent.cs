/*
 * Controls data transfers by keeping one TransferManager per transfer index in m_transList and
 * sending each call to the manager whose TransferIndex matches. StartTransfer creates managers and
 * adds them to the list, StartPlay finds them and starts playback, and StopTransfer frees and
 * removes them, so an index must be started before it can be played or have its read count
 * queried. Logs come from a single manager, while the target version and debug status texts are
 * built by TransferStatusReporter from the whole list. The EndPreTransfer and EndPlay events reach
 * the managers as delegate values. The constructor raises the thread pool minimum, and Dispose
 * stops every transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using NordaTec.DataLoader.Components.DataLoaderComponent.PatternFile;
using NordaTec.DataLoader.Components.DataLoaderComponent.Transfer;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 事前送信終了通知用デリゲート
    /// </summary>
    /// <param name="sender">送信元</param>
    /// <param name="e">イベント引数</param>
    public delegate void EndPreTransferFunc(object sender, EndPreTransferEventArgs e);


    /// <summary>
    /// 送信再生終了通知用デリゲート
    /// </summary>
    /// <param name="sender">送信元</param>
    /// <param name="e">イベント引数</param>
    public delegate void EndPlayFunc(object sender, EndPlayEventArgs e);


    /// <summary>
    /// 送信制御クラス
    /// </summary>
    public class DataLoaderComponent : IDisposable
    {
        /// <summary>
        /// 送信管理リスト
        /// </summary>
        private List<TransferManager> m_transList;


        /// <summary>
        /// 事前送信終了通知用イベント
        /// </summary>
        public event EndPreTransferFunc EndPreTransfer;
        
        /// <summary>
        /// 送信再生終了通知用イベント
        /// </summary>
        public event EndPlayFunc EndPlay;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataLoaderComponent()
        {
            //最小スレッド数を拡張(Dictionary使用時のデッドロック回避)
            SetMinThreads();

            //送信管理リスト生成
            m_transList = new List<TransferManager>();   
        }


        /// <summary>
        /// デストラクタ
        /// </summary>
        public void Dispose()
        {
            // Stops and frees every manager through Term; a second call finds the list empty and
            // does nothing more.
            Term();
        }


        /// <summary>
        /// 送信開始
        /// </summary>
        /// <param name="arg">送信開始Vo</param>
        public void StartTransfer(StartTransferArg arg)
        {
            //送信先インデックスが管理リストに存在したらエラー
            TransferManager manager = m_transList.Find(x => (arg.TransferIndex == x.TransferIndex));
            // An index already in the list is rejected before any new manager is built, so the
            // existing transfer is left running.
            if (manager != null)
            {
                throw new Exception(Properties.Resources.TextOverlapTrIndex);
            }

            //送信管理を生成
            manager = new TransferManager();

            //送信開始
            manager.StartTransfer(arg, this.EndPreTransfer);

            //管理リストに追加
            m_transList.Add(manager);
        }


        /// <summary>
        /// 送信開始
        /// </summary>
        /// <param name="arg">送信開始Vo</param>
        public void StartTransfer(StartTransferArg2 arg)
        {
            //セグメント情報リスト
            List<SegmentInfo> segInfoList = arg.SegmentList;

            //送信先インデックスのチェック
            CheckTransferIndex(segInfoList);

            // Read once after validation: CheckTransferIndex has already thrown on duplicate
            // indices or on fewer than 1 or more than MaxPatternFileNum segments.
            int cnt = segInfoList.Count;

            //送信停止
            for (int i = 0; i < cnt; i++)
            {
                SegmentInfo info = segInfoList[i];
                // Unlike the single-target overload, an index already in use is not an error here:
                // its old manager is freed and removed first, and indices not yet started are
                // skipped silently by StopTransfer.
                this.StopTransfer(info.TransferIndex);
            }
            
            //送信開始
            for (int i = 0; i < cnt; i++)
            {
                //セグメント
                SegmentInfo segInfo = segInfoList[i];

                //次セグメントの送信先インデックス(最終セグメントならば-1)
                int nextIndex = -1;
                // Each segment is given the index of the segment after it; for indices 5, 7, 9 the
                // managers get next indices 7, 9 and -1.
                if (i < cnt - 1)
                {
                    nextIndex = segInfoList[i + 1].TransferIndex;
                }

                //送信管理を生成
                TransferManager manager = new TransferManager();

                //送信開始
                manager.StartTransfer(arg, segInfo, nextIndex, this.EndPreTransfer);
                // EndPlay is read at this moment, so the manager holds only the subscribers
                // present now and gets null if there are none. A manager is added to the list only
                // after its StartTransfer returns, so if one throws partway, the earlier segments
                // stay in the list.
                manager.SetEndPlayFunc(this.EndPlay);

                //管理リストに追加
                m_transList.Add(manager);
            }
        }


        /// <summary>
        /// 送信再生
        /// </summary>
        /// <param name="transferIndex">送信先インデックス</param>
        public void StartPlay(int transferIndex)
        {
            //送信先インデックスに該当する管理を取得
            TransferManager manager = m_transList.Find(x => (transferIndex == x.TransferIndex));

            //当該の送信先インデックスがないならばエラー
            if(manager == null)
            {
                // Playback needs a prior StartTransfer for this index; an unknown index throws
                // instead of being ignored.
                throw new Exception(Properties.Resources.TextInvalidTrIndex);
            }

            //送信再生
            manager.StartPlay(this.EndPlay);
        }


        /// <summary>
        /// 送信再生
        /// </summary>
        /// <param name="transferIndexList">送信先インデックスのリスト</param>
        public void StartPlay(List<int> transferIndexList)
        {
            //送信先インデックスリストを各送信対象(IPアドレス)毎のリストに分割
            Dictionary<string, List<int>> dicList = new Dictionary<string, List<int>>();
            // Every index is checked and grouped before any playback starts, so one unknown index
            // throws without starting any target.
            foreach (int transferIndex in transferIndexList)
            {
                TransferManager manager = m_transList.Find(x => (transferIndex == x.TransferIndex));
                //当該の送信先インデックスがないならばエラー
                if (manager == null)
                {
                    throw new Exception(Properties.Resources.TextInvalidTrIndex);
                }

                // The grouping key is the manager's IPAddress: indices 1, 2, 3 on addresses A, B,
                // A give A: [1, 3] and B: [2]. An index listed twice is added twice.
                if (dicList.ContainsKey(manager.IPAddress))
                {
                    dicList[manager.IPAddress].Add(transferIndex);
                }
                else
                {
                    List<int> list = new List<int>();
                    list.Add(transferIndex);
                    dicList.Add(manager.IPAddress, list);
                }

            }

            //送信再生
            foreach (List<int> list in dicList.Values)
            {
                //送信再生は送信先毎で呼び出す
                int transferIndex = list[0];
                // Only the first manager of each group is called, and it receives the whole
                // group's index list; in the example, manager 1 gets [1, 3] and manager 2 gets
                // [2]. EndPlay is passed with its current subscribers.
                m_transList.Find(x => (transferIndex == x.TransferIndex)).StartPlay(this.EndPlay, list);
            }
        }

        
        /// <summary>
        /// 送信停止
        /// </summary>
        public void StopTransfer()
        {
            // Each manager is freed before the list is cleared; afterwards any index can be
            // started again.
            foreach (TransferManager manager in m_transList)
            {
                manager.Free();
            }
            m_transList.Clear();
        }


        /// <summary>
        /// 送信停止
        /// </summary>
        /// <param name="transferIndex">送信先インデックス</param>
        public void StopTransfer(int transferIndex)
        {
            //送信先インデックスに該当する管理を取得
            TransferManager manager = m_transList.Find(x => (transferIndex == x.TransferIndex));

            //当該の送信先インデックスがないならば終了
            if (manager == null)
            {
                // An unknown index is not an error, which lets the segment overload stop indices
                // that were never started.
                return;
            }

            //送信を停止し、送信先インデックスの管理を解放
            manager.Free();
            // Removal frees the index for reuse by a later StartTransfer.
            m_transList.Remove(manager);
        }


        /// <summary>
        /// 送信ログを取得する
        /// </summary>
        /// <param name="transferIndex">送信先インデックス</param>
        /// <returns>送信ログ</returns>
        public List<string> GetTransferLog(int transferIndex)
        {
            //送信先インデックスに該当する管理を取得
            TransferManager manager = m_transList.Find(x => (transferIndex == x.TransferIndex));

            //当該の送信先インデックスがなければ空を返す
            if (manager == null)
            {
                // An unknown index yields a new empty list rather than null or an exception.
                return new List<string>();
            }

            return manager.GetLog();
        }


        /// <summary>
        /// 送信対象が返す内部カウンタを取得する
        /// </summary>
        /// <param name="transferIndex">送信先インデックス</param>
        /// <returns>送信対象が返す内部カウンタ</returns>
        public long GetTargetReadCount(int transferIndex)
        {
            //送信先インデックスに該当する管理を取得
            TransferManager manager = m_transList.Find(x => (transferIndex == x.TransferIndex));

            //当該の送信先インデックスがないならばエラー
            if (manager == null)
            {
                // Unlike GetTransferLog, an unknown index throws here.
                throw new Exception(Properties.Resources.TextInvalidTrIndex);
            }

            return manager.GetTargetReadCount();
        }


        /// <summary>
        /// パターンファイル情報を取得する
        /// </summary>
        /// <param name="filePath">パターンファイルの絶対パス</param>
        /// <returns>パターンファイル情報Vo</returns>
        public object GetPatternFileInfo(string filePath)
        {
            // Needs no started transfer. The result comes back as object, so callers must cast it.
            return PatternFileInfoAccessor.GetPatternFileInfo(filePath);
        }
        
        /// <summary>
        /// ホスト側ターゲットモジュールプロトコルバージョンを取得する
        /// </summary>
        /// <returns>ホスト側ターゲットモジュールプロトコルバージョン</returns>
        public int GetHostVersion()
        {
            // A fixed value that is not read from any target, unlike GetTargetVersion, which asks
            // TransferStatusReporter using the current managers.
            return 3;
        }


        /// <summary>
        /// ターゲット側ターゲットモジュールプロトコルバージョンを取得する
        /// </summary>
        /// <returns>ターゲット側ターゲットモジュールプロトコルバージョン</returns>
        public int GetTargetVersion(string ipAddress)
        {
            return TransferStatusReporter.GetTargetVersion(ipAddress, m_transList);
        }


        //-------------------------------------------------
        //private関数

        /// <summary>
        /// 管理パラメータ終了
        /// </summary>
        private void Term()
        {
            this.StopTransfer();
        }



        /// <summary>
        /// UserStatusの表示メッセージを取得する
        /// </summary>
        /// <returns>ターゲットモジュールに対し送信開始要求をした以降に通知を受けたbyte列の内容</returns>
        public List<string> GetUserStatusDebug()
        {
            // Each debug getter from here on passes the current m_transList to
            // TransferStatusReporter; transfers already stopped are no longer in that list.
            return TransferStatusReporter.GetUserStatusDebug(m_transList);
        }


        /// <summary>
        /// 受信したModelStatus全体の表示メッセージを取得する
        /// </summary>
        /// <returns>ターゲットモジュールが返答した全体ステータスの内容</returns>
        public List<string> GetModelStatusDebug()
        {
            return TransferStatusReporter.GetModelStatusDebug(m_transList);
        }

        
        /// <summary>
        /// ChMapの表示メッセージを取得する
        /// </summary>
        /// <returns>ターゲットモジュールが返答したチャネルマップの内容</returns>
        public List<string> GetChMapDebug()
        {
            return TransferStatusReporter.GetChMapDebug(m_transList);
        }

        
        /// <summary>
        /// 受信したStreamStatusの表示メッセージを取得する
        /// </summary>
        /// <returns>ターゲットモジュールが返答したストリームステータスの内容</returns>
        public List<string> GetStreamStatusDebug()
        {
            return TransferStatusReporter.GetStreamStatusDebug(m_transList);
        }


        /// <summary>
        /// TriggerSettingの表示メッセージを取得する
        /// </summary>
        /// <returns>DLホストモジュールが送信したトリガー設定の内容</returns>
        public List<string> GetTriggerSettingDebug()
        {
            return TransferStatusReporter.GetTriggerSettingDebug(m_transList);
        }


        /// <summary>
        /// 受信したTriggerStatusの表示メッセージを取得する
        /// </summary>
        /// <returns>ターゲットモジュールが返答したトリガーステータスの内容</returns>
        public List<string> GetTriggerStatusDebug()
        {
            return TransferStatusReporter.GetTriggerStatusDebug(m_transList);
        }


        /// <summary>
        /// 設定可能な最小スレッド数を拡張する
        /// </summary>
        /// <remarks>
        /// ネットワーク通信でDictionary程度のサイズの配列をやり取りしていると
        /// Hashの計算でデッドロックする現象が発生するらしい（※検証時のtimerのintervalは15[ms]）
        /// </remarks>
        private void SetMinThreads()
        {
            int minWorkerThreads = 0;
            int minCompletionPortThreads =0 ;

            // Only the completion-port minimum is reused, so it stays as it was while the worker
            // minimum is raised.
            ThreadPool.GetMinThreads(out minWorkerThreads,out minCompletionPortThreads);
            // SetMinThreads returns false and changes neither minimum if 850 is above the pool's
            // maximum number of worker threads.
            ThreadPool.SetMinThreads(850,
                                        minCompletionPortThreads);
        }


        /// <summary>
        /// 送信先インデックスをチェックする
        /// </summary>
        /// <param name="segmentList">セグメント情報リスト</param>
        private void CheckTransferIndex(List<SegmentInfo> segmentList)
        {
            // Holds the indices seen so far; the scan runs in list order, so the first repeated
            // index raises the error.
            List<int> list = new List<int>();

            foreach (SegmentInfo info in segmentList)
            {
                if (list.Contains(info.TransferIndex))
                {
                    throw new Exception(Properties.Resources.TextOverlapTrIndex);
                }
                list.Add(info.TransferIndex);
            }

            // The count is checked after the duplicate scan: an empty segment list gives 0 and
            // throws, as does any list of more than MaxPatternFileNum distinct indices, for
            // example 101.
            if (list.Count < 1 || list.Count > DLComponentConst.MaxPatternFileNum)
            {
                throw new Exception(string.Format(Properties.Resources.TextNumPatternFileShouldBe, DLComponentConst.MaxPatternFileNum));
            }
        }
    }
}
