/*
 * Wraps a relay execute panel behind a host-facing API. SetRelayCfg reads
 * "<folder>\<project>.relaycfg" and stores the result under system index 0. A non-null collection
 * is what IsEnable checks, so it gates every other operation. PostInitialize then creates the
 * panel once and hands it that collection. Show, ShowDialog, Update, UpdatePanel and the two
 * imports forward to the panel, marshalling onto its UI thread where coded. PreTerminate closes
 * the panel and drops the configuration. SetRelayCfg must succeed before PostInitialize, or no
 * panel is ever created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.RelayCfgInfoFile;
using NordaTec.TcNgi.Components.RelayCommon;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using BrariVan.RelayControl.Properties;
using ADXPRTSCommIF;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;

namespace BrariVan.RelayControl
{
    public class cTALSATORRelayControl
    {
        #region member variable

        /// <summary>
        /// The aliases share numeric values with the originals, so OK equals Success, NotExist
        /// equals NoCfg and OlderRelayConfigExist equals WrongVer. A switch cannot list an alias
        /// and its original as separate cases.
        /// </summary>
        public enum RelayCfgStatus
        {
            NoCfg = 0,
            Success,
            Error,
            WrongVer,
            Disabled,

            // 呼び出し側(BrariVan)の名前
            OK = Success,
            NotExist = NoCfg,
            OlderRelayConfigExist = WrongVer,
        }

        const String k_bsFileExtension = ".udd";

        // System Index
        public const int k_systemIndex = 0;

        private IComAccess m_iMainForm;

        /// <summary>
        /// Set only by PostInitialize and reset to null by UnloadPanel. IsRelayControlPanelAdded
        /// reports whether it is non-null.
        /// </summary>
        private fTALSATORExecutePanel m_executePanel;

        // RelayControl
        private Dictionary<int, RelayCfg> m_relayCfgCol;

        // Relaycfg File Extension
        private const string k_bsFileExtension_relaycfg = ".relaycfg";

        #endregion member variable

        /// <summary>
        /// May be null if the constructor received a null logger, which is why every call site uses
        /// the null-conditional operator.
        /// </summary>
        internal static ILog Log
        {
            get { return Configuration.Log; }
        }

        #region Control methods

        /// <summary>
        /// The logger is stored only when Configuration.Log is still null, so the first instance's
        /// logger serves all instances. mainForm is kept for the later PostInitialize call.
        /// </summary>
        public cTALSATORRelayControl(ILog log, IComAccess mainForm)
        {
            if (Configuration.Log == null)
            {
                Configuration.Log = log;
            }
            m_iMainForm = mainForm;
        }

        /// <summary>
        /// Returns true only when a configuration is set and no panel exists yet. A second call
        /// leaves the existing panel untouched and returns false. If the panel's own PostInitialize
        /// throws, m_executePanel still holds the new panel, the exception is logged, and false is
        /// returned.
        /// </summary>
        public bool PostInitialize(IndexBounds signalBounds, IndexBounds paramBounds, string solPath, string drvName)
        {
            bool result = false;
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (IsEnable() && m_executePanel == null)
                {
                    m_executePanel = new fTALSATORExecutePanel(drvName);
                    m_executePanel.PostInitialize(m_iMainForm, m_relayCfgCol, signalBounds, paramBounds, solPath);
                    result = true;
                }
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
            return result;
        }

        /// <summary>
        /// The panel is unloaded before the configuration is cleared. Afterwards IsEnable is false,
        /// so Show, Update and the imports do nothing until SetRelayCfg and PostInitialize run
        /// again.
        /// </summary>
        public void PreTerminate()
        {
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                UnloadPanel();

                // Clear empties the same dictionary instance that was passed to the panel in
                // PostInitialize.
                m_relayCfgCol?.Clear();
                m_relayCfgCol = null;

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }

        /// <summary>
        /// Differs from ShowDialog only in passing false to ShowPanel. Unlike Update, it does not
        /// marshal onto the panel's thread.
        /// </summary>
        public void Show()
        {
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (IsEnable())
                {
                    m_executePanel?.ShowPanel(false);
                }

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }

        public void ShowDialog()
        {
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (IsEnable())
                {
                    m_executePanel?.ShowPanel(true);
                }

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }

        /// <summary>
        /// Logs at Debug rather than Trace, unlike the other entry points.
        /// </summary>
        public void Update()
        {
            try
            {
                Log?.LogMessage(LogLevel.Debug, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (IsEnable() && m_executePanel != null)
                {
                    // When called from a thread other than the panel's, Invoke runs UpdateItems on
                    // the panel's thread and blocks the caller until it finishes.
                    if (m_executePanel.InvokeRequired)
                    {
                        m_executePanel.Invoke((System.Windows.Forms.MethodInvoker)delegate ()
                        {
                            m_executePanel.UpdateItems();
                        });
                    }
                    else
                    {
                        m_executePanel.UpdateItems();
                    }
                }

                Log?.LogMessage(LogLevel.Debug, string.Format(Resources.Msg_EndRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }

        /// <summary>
        /// Also requires the panel to be showing, so a hidden panel is left untouched.
        /// </summary>
        public void UpdatePanel()
        {
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (IsEnable() && m_executePanel != null && m_executePanel.IsShowing)
                {
                    if (m_executePanel.InvokeRequired)
                    {
                        m_executePanel.Invoke((System.Windows.Forms.MethodInvoker)delegate ()
                        {
                            m_executePanel.UpdatePanel();
                        });
                    }
                    else
                    {
                        m_executePanel.UpdatePanel();
                    }
                }

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }


        /// <summary>
        /// This method has no try/catch, unlike Show or Update, so exceptions raised by the panel
        /// or by Invoke reach the caller.
        /// </summary>
        public void ImportRelaySetting(string filePath)
        {
            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            if (IsEnable() && m_executePanel != null)
            {
                if (m_executePanel.InvokeRequired)
                {
                    m_executePanel.Invoke((System.Windows.Forms.MethodInvoker)delegate ()
                    {
                        m_executePanel.ImportRelaySetting(filePath);
                    });
                }
                else
                {
                    m_executePanel.ImportRelaySetting(filePath);
                }
            }
            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);
        }

        /// <summary>
        /// Same flow as ImportRelaySetting, forwarding to the panel's power-setting import instead.
        /// </summary>
        public void ImportPowerSetting(string filePath)
        {
            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            if (IsEnable() && m_executePanel != null)
            {
                if (m_executePanel.InvokeRequired)
                {
                    m_executePanel.Invoke((System.Windows.Forms.MethodInvoker)delegate ()
                    {
                        m_executePanel.ImportPowerSetting(filePath);
                    });
                }
                else
                {
                    m_executePanel.ImportPowerSetting(filePath);
                }
            }
            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);
        }

        /// <summary>
        /// Called from PreTerminate. Any exception is logged, and m_executePanel then stays
        /// non-null.
        /// </summary>
        private void UnloadPanel()
        {
            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                if (m_executePanel != null)
                {
                    // HideOnClose is cleared and the panel's PreTerminate runs before Close, so
                    // the panel has finished its own teardown when it is closed.
                    m_executePanel.HideOnClose = false;
                    m_executePanel.PreTerminate();
                    m_executePanel.Close();
                    // Dispose is called explicitly only for a modal panel, since closing a form
                    // shown as a dialog does not dispose it.
                    if (m_executePanel.Modal) 
                    {
                        m_executePanel.Dispose();
                    }
                    m_executePanel = null;
                }

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
            }
        }

        #endregion Control methods

        /// <summary>
        /// Replaces the collection on every call. Only a Success read produces a non-null relayCfg,
        /// so NoCfg, Disabled, WrongVer and Error all leave relay control disabled. An already
        /// created panel keeps the dictionary it received in PostInitialize.
        /// </summary>
        public RelayCfgStatus SetRelayCfg(string localIOFolderPath, string ioProjName)
        {
            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod, 
                System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            RelayCfg relayCfg;
            var relayCfgStatus = ReadRelaycfgFile(localIOFolderPath, ioProjName, out relayCfg);

            if (relayCfg != null)
            {
                // For example, a successful read of "C:\io\Line1.relaycfg" yields a dictionary
                // with the single pair 0 → relayCfg.
                m_relayCfgCol = new Dictionary<int, RelayCfg>{ { k_systemIndex, relayCfg } };
            }
            else
            {
                m_relayCfgCol = null;
            }

            Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, 
                System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            return relayCfgStatus;
        }

        
        /// <summary>
        /// RelayCfgが設定されているかどうか
        /// </summary>
        private bool IsEnable()
        {
            return (m_relayCfgCol != null);
        }

        /// <summary>
        ///  RELAYFILEを読み込み、データ設定する。
        /// </summary>
        /// <param name="localIOFolderPath"></param>
        /// <param name="ioProjName"></param>
        /// <param name="relayCfg"></param>
        private RelayCfgStatus ReadRelaycfgFile(string localIOFolderPath, string ioProjName, out RelayCfg relayCfg)
        {
            // NoCfg is kept when the file does not exist, and nothing is logged in that case.
            var result = RelayCfgStatus.NoCfg;
            relayCfg = null;

            try
            {
                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_StartRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);

                var relayFilePath = string.Empty;

                // For example, folder "C:\io" and project "Line1" give "C:\io\Line1.relaycfg".
                relayFilePath = Path.Combine(localIOFolderPath, ioProjName) + k_bsFileExtension_relaycfg;

                if (File.Exists(relayFilePath))
                {
                    RelayCfg readRelayCfg = null;

                    try
                    {
                        readRelayCfg = RelayCfgFile.Read(relayFilePath);

                        // A null return is treated as a read failure, while a file that reads but
                        // has Enable false maps to Disabled.
                        if (readRelayCfg is null)
                        {
                            Log?.LogMessage(LogLevel.Error, "RelayControl: Fail to read " + relayFilePath, false);
                            result = RelayCfgStatus.Error;
                        }
                        else if (readRelayCfg.Enable)
                        {
                            relayCfg = readRelayCfg;
                            result = RelayCfgStatus.Success;
                        }
                        else
                        {
                            result = RelayCfgStatus.Disabled;
                        }
                    }
                    catch (FileVersionException)
                    {
                        result = RelayCfgStatus.WrongVer;
                    }
                    catch (Exception)
                    {
                        result = RelayCfgStatus.Error;
                    }

                }

                Log?.LogMessage(LogLevel.Trace, string.Format(Resources.Msg_EndRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name), false);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
                result = RelayCfgStatus.Error;
            }

            return result;
        }

        /// <summary>
        /// Reports only whether the panel object exists, regardless of whether a configuration is
        /// currently set.
        /// </summary>
        public bool IsRelayControlPanelAdded()
        {
            bool result = false;

            try
            {
                if (m_executePanel != null)
                {
                    result = true;
                }
                else
                {
                    Log?.LogMessage(LogLevel.Debug, "m_executePanel is null.", false);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace), false);
                result = false;
            }

            return result;
        }
    }

    /// <summary>
    /// An immutable lower/upper pair passed through PostInitialize to the panel. The constructor
    /// does not check that lower is at most upper.
    /// </summary>
    public class IndexBounds
    {
        public IndexBounds(int lower, int upper)
        {
            Lower = lower;
            Upper = upper;
        }
        public int Lower { get; private set; }
        public int Upper { get; private set; }
    }
}
