/*
 * Runs shell commands over one CTelnet control. GetCommandStr turns a CMDTYPE value and an
 * optional argument into a command line, and ExeccuteCommand sends it. WaitForCmdComplete then
 * polls every 10 ms, appending each chunk read to the caller's Collection until a chunk contains
 * "root@" or the timeout passes. ChangeDirectory sends cd along that path and checks the directory
 * shown in the last chunk, while WaitForLogin answers login: and Password: prompts with a similar
 * loop. All methods share the control and its error handler, and both loops block the calling
 * thread while pumping window messages.
 */
using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using TelnetCtrl0101;

namespace TorveVia.ADXProject.ProjXfer
{


	internal class cVCNADXTelnetSession
	{

        #region 編集開始

        #region "定数"

		private const string k_bsUser_and = "devuser";
		private const string k_bsPassword_and = "<password>";
		private const string k_bsPrompt_and = "devuser@";

		private const string k_bsUser_root = "root";
		private const string k_bsPassword_root = "<root-password>";
		private const string k_bsPrompt_root = "root@";

		private const string k_bsCmd_SU = "su -" ;
		private const string k_bsCmd_CD = "cd ";
		private const string k_bsCmd_CD_and = "cd /home/devuser/";
		private const string k_bsCmd_beginrw2 = "beginrw2";
		private const string k_bsCmd_endrw2 = "endrw2";
		/// <summary>
		/// The quoted name joins the ./ prefix in the shell, so run.sh is sent as sh ./'run.sh' and
		/// runs ./run.sh from the current directory.
		/// </summary>
		private const string k_bsCmd_SH = "sh ./";
		private const string k_bsCmd_CD_and_pj = "cd /home/devuser/vcrproject";
		private const string k_bsCmd_ls = "ls";
		private const string k_bsCmd_ls_1 = "ls -1";
		private const string k_bsCmd_DeletePjDir = "rm -rf ";
		private const string k_bsCmd_DeleteFile = "rm -f ";
		private const string k_bsCmd_DF = "df";
		private const string k_bsCmd_MkDir = "mkdir -m a+rwx ";
		private const string k_bsCmd_Ps = "ps";
		private const string k_bsCmd_KillAll = "killall ";
		private const string k_bsCmd_Reboot = "reboot";
		private const string k_bsCmd_Halt = "halt";
		/// <summary>
		/// The trailing &amp; starts the daemon in the background, so the shell can print its
		/// prompt again and the wait loop can finish.
		/// </summary>
		private const string k_bsCmd_VCRADXReboot = "/home/devuser/vcrdaemon/vcrctrld &";
		private const string k_bsCmd_PowerOff = "poweroff";

		private const int k_lLoginTimeOut = 10000;

		/// <summary>
		/// temp.tgz is looked up in the shell's current directory, whereas the delete command below
		/// names /home/devuser/vcrproject/temp.tgz; the two refer to one file only when the shell
		/// is in vcrproject.
		/// </summary>
		private const string k_bsCmd_Decompress = "tar xzf temp.tgz -C /home/devuser/vcrproject";
		private const string k_bsCmd_DelTarFile = "rm -f /home/devuser/vcrproject/temp.tgz";
		private const string k_bsCmd_CD_ProcAdx = "cd /proc/adx/";
		private const string k_bsCmd_CD_and_rtmodule = "cd /home/devuser/rtmodule";

		
		#endregion

		#region "列挙型"

		public enum CMDTYPE
		{
			CMDTYPE_SU_ROOT = 0,
			CMDTYPE_CD_AND = 1,
			CMDTYPE_CD = 2,
			CMDTYPE_BEGIN_RW = 3,
			CMDTYPE_EXEC_SCRIPT = 4,
			CMDTYPE_END_RW = 5,
			CMDTYPE_CD_AND_PJ = 6,
			CMDTYPE_LS = 7,
			CMDTYPE_LS_1 = 8,
			CMDTYPE_DELETE_PJDIR = 9,
			CMDTYPE_DELETE_File = 10,
			CMDTYPE_DF = 11,
			CMDTYPE_MKDIR = 12,
			CMDTYPE_PS = 13,
			CMDTYPE_KILLALL = 14,
			CMDTYPE_REBOOT = 15,
			CMDTYPE_HALT = 16,
			CMDTYPE_VCRADXReboot = 17,
			CMDTYPE_POWEROFF = 18,
			CMDTYPE_TAR_DECOMPRESS = 19,
			CMDTYPE_DELET_TAR_FILE = 20,
			CMDTYPE_CD_PROCADX = 21,
			CMDTYPE_CD_AND_RTMODULE = 22
		}

        #endregion

        #region "定数"

		/// <summary>
		/// Values written to out_rlError: 0 for success and -1 set by the wait loops on timeout;
		/// any other value comes from the control's SendData or GetData.
		/// </summary>
		private const int k_lSuccess = 0;
		private const int k_lErr_TimeOut = -1;

		#endregion

        #region "メンバ変数"

		private CTelnet m_tTelnetCtrl = new CTelnet();

		public cVCNADXTelnetSession()
		{
			m_tTelnetCtrl.NotifyError += m_tTelnetCtrl_NotifyError;
		}

		#endregion

        #region "イベントハンドラ"

		/// <summary>
		/// Prints the description to debug output and fires an assertion. It sets no error code, so
		/// the polling loops see failures only through the values GetData and SendData return.
		/// </summary>
		private void m_tTelnetCtrl_NotifyError(int in_lNumber, ref string in_rbsDescription, int in_lScode, ref string in_rbsSource, ref string in_rbsHelpFile, int in_lHelpContext)
		{
			Debug.Print(in_rbsDescription);
			Debug.Assert(false, "");
		}

		#endregion

		#endregion

		#region "メソッド"

		public void CloseConnection()
		{
			m_tTelnetCtrl.CloseConnection();
		}

		public void ExeccuteCommand(CMDTYPE in_eCommand, ref string in_rbsOption, int in_lTimeOut, ref int out_rlError, ref Collection out_stringCol)
		{
			string bsCmd;
			out_rlError = k_lSuccess;
			bsCmd = GetCommandStr(in_eCommand, ref in_rbsOption);

			// コマンドを送信
			m_tTelnetCtrl.SendData(ref bsCmd, ref out_rlError);
			// The wait first resets out_rlError to success, so the caller gets the wait's outcome:
			// 0 once a root@ prompt shows, -1 on timeout, or a read error from the control.
			WaitForCmdComplete(in_lTimeOut, ref out_rlError, ref out_stringCol);
		}

		/// <summary>
		/// Returns true only when the directory parsed from the last output chunk equals the
		/// target; lError from the command is not consulted, and any exception yields false.
		/// </summary>
		public bool ChangeDirectory(string in_bsTgtPath)
		{
			bool ChangeDirectory = default;
			int lError = 0;
			Collection CommandStrs;
			string bsCurPath = "";

			try
			{
				ChangeDirectory = false;

				// 最後の文字列が "/"だった場合は削除する
				if (Strings.Right(in_bsTgtPath, 1) == "/")
				{
					// Only one trailing slash is removed; a target of "/" becomes empty, and
					// QuoteShellArg then leaves cd with no argument.
					in_bsTgtPath = Strings.Mid(in_bsTgtPath, 1, Strings.Len(in_bsTgtPath) - 1);
				}

				CommandStrs = new Collection();
				ExeccuteCommand(CMDTYPE.CMDTYPE_CD, ref in_bsTgtPath, k_lLoginTimeOut, ref lError, ref CommandStrs);

				// Collection is 1-based, so index Count is the last chunk; WaitForCmdComplete
				// appends before it can return, so there is at least one.
				bsCurPath = Convert.ToString(CommandStrs[CommandStrs.Count]);

				// Example: for "[root@host /home/devuser/vcrproject]# ", "/" is at 0-based 11 and
				// "]" at 35, giving Pos1st 12 and PosLast 36, and Mid(…, 12, 24) yields
				// /home/devuser/vcrproject. If either character is missing, its position becomes
				// 0, Mid rejects the start or length, and the catch returns false.
				int Pos1st = bsCurPath.IndexOf("/", 0) + 1;
				int PosLast = bsCurPath.IndexOf("]", 0) + 1;
				bsCurPath = Strings.Mid(bsCurPath, Pos1st, PosLast - Pos1st);

				if (in_bsTgtPath != bsCurPath)
				{
					ChangeDirectory = false;
					return ChangeDirectory;
				}

				ChangeDirectory = true;
			}
			catch (Exception e)
			{
				Exception exception = e;
				Debug.Assert(false, exception.Message);
				ChangeDirectory = false;
			}

			return ChangeDirectory;
		}

		#endregion

		#region "内部メソッド"

		//********************************************************************
		// WaitForLogin
		//
		// ログインプロンプト表示を待ち合わせを行いログイン動作を行います
		//
		//********************************************************************
		private void WaitForLogin(ref string in_rbsUserName, ref string in_rbsPassword, ref string in_rbsPrompt, ref int out_rlError)
		{
			string bsString = "";
			bool bEnteredUserName = false;

			out_rlError = k_lSuccess;
			// The timer is restarted after each name or password send, so the 10-second limit
			// covers the gap between prompts, not the whole login.
			int lStartTime = mTALSATORWin32ApiDef.GetTickCount();

			while (true)
			{
				Thread.Sleep(10);
				Application.DoEvents();

				// コマンドプロンプト取得
				m_tTelnetCtrl.GetData(ref bsString, ref out_rlError);
				if (out_rlError != k_lSuccess)
				{
					return;
				}

				// 1文字以上データが取れていれば
				if (!string.IsNullOrEmpty(bsString))
				{
					// "login:"プロンプトが表示してあるか
					if (Strings.InStr(bsString, "login:", CompareMethod.Binary) > 0 & !bEnteredUserName)
					{
						// ユーザー名送信
						m_tTelnetCtrl.SendData(ref in_rbsUserName, ref out_rlError);
						if (out_rlError != k_lSuccess)
						{
							return;
						}

						// The name is sent once, but the password is sent again whenever a chunk
						// contains Password:. The three checks run in order on the same chunk, so
						// one chunk holding both prompts sends both.
						bEnteredUserName = true;
						lStartTime = mTALSATORWin32ApiDef.GetTickCount();
					}

					// "Password:"プロンプトが表示してあるか
					if (Strings.InStr(bsString, "Password:", CompareMethod.Binary) > 0)
					{
						// パスワード送信
						m_tTelnetCtrl.SendData(ref in_rbsPassword, ref out_rlError);
						if (out_rlError != k_lSuccess)
						{
							return;
						}

						lStartTime = mTALSATORWin32ApiDef.GetTickCount();
					}

					// ログイン完了していれば
					if (Strings.InStr(bsString, in_rbsPrompt, CompareMethod.Binary) > 0)
					{
						return;
					}
				}

				// タイムアウトをチェック
				if (unchecked(mTALSATORWin32ApiDef.GetTickCount() - lStartTime) > k_lLoginTimeOut)
				{
					// The unchecked difference stays correct when the int tick count wraps. A
					// start of 2147483600 and a current value of -2147483600 give 96 ms elapsed.
					out_rlError = k_lErr_TimeOut;
					break;
				}
			}
		}

		//********************************************************************
		// WaitForCmdComplete
		//
		// コマンドプロンプト表示を待ち合わせを行い、
		// 実行したコマンド結果をCollectionに記録する
		//
		//********************************************************************
		private void WaitForCmdComplete(int in_lTimeOut, ref int out_rlError, ref Collection out_stringCol)
		{
			string bsString = "";
			out_rlError = k_lSuccess;
			int lStartTime = mTALSATORWin32ApiDef.GetTickCount();

			while (true)
			{
				Thread.Sleep(10);
				Application.DoEvents();

				// コマンドプロンプト取得
				m_tTelnetCtrl.GetData(ref bsString, ref out_rlError);
				// Every read is stored before the error check, including empty strings and the
				// result of a failed read.
				out_stringCol.Add(bsString);

				if (out_rlError != k_lSuccess)
				{
					return;
				}

				// 1文字以上データが取れていれば
				if (!string.IsNullOrEmpty(bsString))
				{
					Debug.Print(bsString);

					// "root@"プロンプトが表示してあるか
					if (Strings.InStr(bsString, k_bsPrompt_root, CompareMethod.Binary) > 0)
					{
						// Completion is recognized only by root@ inside a single chunk, so a shell
						// showing another prompt keeps the loop waiting until the timeout.
						return;
					}
				}

				// タイムアウトをチェック
				if (unchecked(mTALSATORWin32ApiDef.GetTickCount() - lStartTime) > in_lTimeOut)
				{
					out_rlError = k_lErr_TimeOut;
					break;
				}
			}
		}

		/// <summary>
		/// Wraps the argument in single quotes so the shell takes spaces and special characters
		/// literally; each embedded quote becomes '\'', so it's becomes 'it'\''s'. Null or empty
		/// input returns an empty string, so the command is sent without an argument.
		/// </summary>
		private static string QuoteShellArg(string in_bsArg)
		{
			if (string.IsNullOrEmpty(in_bsArg))
			{
				return in_bsArg ?? "";
			}

			return "'" + in_bsArg.Replace("'", "'\\''") + "'";
		}

		private string GetCommandStr(CMDTYPE in_eCommand, ref string in_rbsOption)
		{
			string GetCommandStr;
			switch (in_eCommand)
			{
				case CMDTYPE.CMDTYPE_CD_AND:
					{
						GetCommandStr = k_bsCmd_CD_and;
						break;
					}

				case CMDTYPE.CMDTYPE_CD:
					{
						GetCommandStr = k_bsCmd_CD + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_BEGIN_RW:
					{
						GetCommandStr = k_bsCmd_beginrw2;
						break;
					}

				case CMDTYPE.CMDTYPE_EXEC_SCRIPT:
					{
						// The script name is quoted like the other commands that take an argument.
						GetCommandStr = k_bsCmd_SH + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_END_RW:
					{
						GetCommandStr = k_bsCmd_endrw2;
						break;
					}

				case CMDTYPE.CMDTYPE_CD_AND_PJ:
					{
						GetCommandStr = k_bsCmd_CD_and_pj;
						break;
					}

				case CMDTYPE.CMDTYPE_LS:
					{
						GetCommandStr = k_bsCmd_ls;
						break;
					}

				case CMDTYPE.CMDTYPE_LS_1:
					{
						GetCommandStr = k_bsCmd_ls_1;
						break;
					}

				case CMDTYPE.CMDTYPE_DELETE_PJDIR:
					{
						GetCommandStr = k_bsCmd_DeletePjDir + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_DELETE_File:
					{
						GetCommandStr = k_bsCmd_DeleteFile + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_DF:
					{
						GetCommandStr = k_bsCmd_DF;
						break;
					}

				case CMDTYPE.CMDTYPE_MKDIR:
					{
						GetCommandStr = k_bsCmd_MkDir + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_PS:
					{
						GetCommandStr = k_bsCmd_Ps;
						break;
					}

				case CMDTYPE.CMDTYPE_KILLALL:
					{
						GetCommandStr = k_bsCmd_KillAll + QuoteShellArg(in_rbsOption);
						break;
					}

				case CMDTYPE.CMDTYPE_REBOOT:
					{
						GetCommandStr = k_bsCmd_Reboot;
						break;
					}

				case CMDTYPE.CMDTYPE_HALT:
					{
						GetCommandStr = k_bsCmd_Halt;
						break;
					}

				case CMDTYPE.CMDTYPE_VCRADXReboot:
					{
						GetCommandStr = k_bsCmd_VCRADXReboot;
						break;
					}

				case CMDTYPE.CMDTYPE_POWEROFF:
					{
						GetCommandStr = k_bsCmd_PowerOff;
						break;
					}

				case CMDTYPE.CMDTYPE_TAR_DECOMPRESS:
					{
						GetCommandStr = k_bsCmd_Decompress;
						break;
					}

				case CMDTYPE.CMDTYPE_DELET_TAR_FILE:
					{
						GetCommandStr = k_bsCmd_DelTarFile;
						break;
					}

				case CMDTYPE.CMDTYPE_CD_PROCADX:
					{
						GetCommandStr = k_bsCmd_CD_ProcAdx;
						break;
					}

				case CMDTYPE.CMDTYPE_CD_AND_RTMODULE:
					{
						GetCommandStr = k_bsCmd_CD_and_rtmodule;
						break;
					}

				default:
					{
						// An unmapped value gives an empty string, which ExeccuteCommand still
						// sends before waiting for a prompt.
						Debug.Assert(false, "");
						GetCommandStr = "";
						break;
					}
			}

			return GetCommandStr;
		}

		#endregion
	}
}
