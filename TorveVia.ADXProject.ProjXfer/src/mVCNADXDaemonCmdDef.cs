/*
 * Numeric codes for the daemon protocol: commands sent to it, acks it returns, events it raises,
 * values of the execution-status parameter, and the reply to events. Command codes are grouped by
 * hex range, with run control at 0x0000, status at 0x0200, project and parameter files at 0x3000
 * and data-file settings at 0x3100.
 */
namespace TorveVia.ADXProject.ProjXfer
{
    //**************************************************************************
    // The mVCNADXDaemonCmdDef module describes the constant definition used to
    // Send the command to VCPDaemon.
    //**************************************************************************

    internal sealed class mVCNADXDaemonCmdDef
	{
		// ************************************************
		// Daemonが実行する制御方法を定義する列挙型
		// ************************************************
		public enum enum_DaemonCmd
		{
			// 実行 / 終了
			DaemonCmd_ExecuteVCR = 0x0000,
			DaemonCmd_TerminateVCR = 0x0001,

			// ADXの状態確認
			DaemonCmd_GetVCRExecutionStatus = 0x0200,

			// プロジェクトファイルの取得(パネルオープン)
			DaemonCmd_OpenPanel = 0x3000,

			// パラメータファイルの出力
			DaemonCmd_ExportPrmFile = 0x3001,

			// パラメータファイルの取り込み
			DaemonCmd_ImportPrmFile = 0x3002,

			// データファイルの世代管理数の設定
			DaemonCmd_SetDataFileNumber = 0x3100
		}		


		// ************************************************
		// Daemonが応答するACKを定義する列挙型
		// ************************************************
		public enum enum_DaemonCmdAck
		{
			/// <summary>
			/// Acks start at 1, so a value of 0 matches none of them.
			/// </summary>
			DaemonCmdAck_Success = 1,
			DaemonCmdAck_InvalidParam = 2,
			DaemonCmdAck_InvalidStates = 3,
			DaemonCmdAck_FailComplete = 4
		}


		// ************************************************
		// Daemonのイベントで使われる列挙型
		// ************************************************
		public enum enum_DaemonEvent
		{
			/// <summary>
			/// 0xF300–0xF302 are 62208–62210, above every command code.
			/// </summary>
			DaemonEvent_OpenPanelEvent = 0XF300,
			DaemonEvent_VCRSysError = 0XF301,
			DaemonEvent_FinishProcessToExecuteVCR = 0XF302
		}


		// ************************************************
		// VCR Executionコマンドのパラメータを定義する列挙型
		// ************************************************
		public enum enum_DaemonCmdParam_VCRExecutionStatus
		{
			DaemonCmdParam_VCRExecutionStatus_NotExecute = 0,
			DaemonCmdParam_VCRExecutionStatus_Execute = 1,
			DaemonCmdParam_VCRExecutionStatus_ExecuteSelectPJ = 2
		}


		// ************************************************
		// Daemonイベントに対するにコメントで使われる列挙型
		// ************************************************
		public enum enum_DaemonEventAck
		{
			/// <summary>
			/// Same value 1 as DaemonCmdAck_Success, but in a separate enum type.
			/// </summary>
			DaemonEventAck_Success = 1
		}
	}
}
