/*
 * Client side of the utility service: UtilityClient sends commands through a ClientController and
 * exposes target events, alongside the enums and the status type those calls use. Each command
 * method builds a command object, passes it to ComController.Exec and reads the result back from
 * that same object. Event subscriptions are forwarded into internal event objects registered with
 * EvtController. EventUtilitySetErrorStatus decodes each received error packet into an ErrorStatus
 * for its handlers.
 */
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.Core;
using System;
using System.Text;

namespace NordaTec.TcNgi.Components.Utility
{
//! モジュール変更要求時のクライアント側イベント通知デリゲート
public delegate void ChangeModuleEvent(ModuleType module);

//! エラー情報通知時のクライアント側イベント通知デリゲート
public delegate void SetErrorStatusEvent(ErrorStatus status);

/// <summary>
/// Specifies value with Model in Target.
/// </summary>
public enum ModuleType
{
    //! 不定
    Unknown = 0,
    //! RTモジュール
    RtModule,
    //! PROXYモジュール
    ProxyModule,
    //! “Module not Load.”状態
    Nothing
}

public enum CrossCompilerBaseType
{
    //! 不明（初期値）
    Unknown = 0,
    //! Cygwin
    Cygwin,
    //! WSL
    WSL_andtool
}

/// <summary>
/// TcNgiInfoClient parses this type with Enum.Parse by member name or number, so renaming or
/// reordering members changes how stored records are read. Values run from -1 for Unknown and 0 for
/// WinPC upward.
/// </summary>
public enum SystemType
{
    Unknown = -1,
    WinPC = 0,
    AD541x,
    AD5431,
    AD5432,
    AD4820,
    AD5435,
    AD5440,
    AD545x,
    AD701x,
    AD5445,
    AD5436,
    VS2000,
    VS3000,
}

/// <summary>
/// Specifies value with Error Status.
/// </summary>
public class ErrorStatus
{
    private int code; //  0: 未設定
    private int occur; //  0: 無し, 1: 発生
    private string info = "";

    //! エラーコード
    public int Code
    {
        get {return code;}
        set {code = value;}
    }
    //! 発生状態
    public int Occur
    {
        get {return occur;}
        set {occur = value;}
    }
    //! 情報
    public string Info
    {
        get {return info;}
        set {info = value;}
    }
}

public class UtilityClient
{
    ~UtilityClient()
    {
    }

    //! 実行モジュール種別の取得
    public ModuleType GetExecModuleType()
    {
        CommandUtilityGetModuleType command = new CommandUtilityGetModuleType();
        clientController.ComController.Exec(command);
        return command.ExecModule;
    }

    //! モジュール変更要求時のクライアント側イベント通知の登録・解除
    public event ChangeModuleEvent ChangeModuleEventHandler
    {
        // Every add registers, and every remove releases, the same internal event object with
        // EvtController, in addition to updating its handler list.
        add 
        {
            changeModuleEvent.ChangeModuleEventHandler += value;
            clientController.EvtController.Regist(changeModuleEvent);
        }
        remove 
        {
            changeModuleEvent.ChangeModuleEventHandler -= value;
            clientController.EvtController.Release(changeModuleEvent);
        }
    }

    //! エラー情報設定要求時のクライアント側イベント通知の登録・解除
    public event SetErrorStatusEvent SetErrorStatusEventHandler
    {
        add
        {
            setErrorStatusEvent.SetErrorStatusEventHandler += value;
            clientController.EvtController.Regist(setErrorStatusEvent);
        }
        remove
        {
            setErrorStatusEvent.SetErrorStatusEventHandler -= value;
            clientController.EvtController.Release(setErrorStatusEvent);
        }
    }

    //! シェルコマンド実行
    public int ExecShellCommand(string shellCommand)
    {
        CommandUtilityExecShellCommand command = new CommandUtilityExecShellCommand();
        command.ShellCommand = shellCommand;
        clientController.ComController.Exec(command);
        // Returns the Status held by the command object after Exec, whereas ExecShellCommandEx
        // returns the command's text output.
        return command.Status;
    }

    //! シェルコマンド実行結果取得
    public string ExecShellCommandEx(string shellCommand)
    {
        CommandUtilityExecShellCommandEx command = new CommandUtilityExecShellCommandEx();
        command.ShellCommand = shellCommand;
        clientController.ComController.Exec(command);
        return command.ShellResult;
    }

    //! クライアントコントローラへのリファレンス
    private ClientController        clientController;
    //! モジュール変更要求時のクライアント側イベント
    private EventUtilityChangeModule     changeModuleEvent;
    //! エラー情報設定要求時のクライアント側イベント
    private EventUtilitySetErrorStatus   setErrorStatusEvent;

    //! コンストラクタ
    public UtilityClient(ClientController controller)
    {
        clientController = controller;
        // The event objects are created once per client, so later add and remove calls always work
        // on the same instances.
        changeModuleEvent = new EventUtilityChangeModule();
        setErrorStatusEvent = new EventUtilitySetErrorStatus();
    }
}

//! エラー情報設定要求時のクライアント側イベントクラス
class EventUtilitySetErrorStatus: EventBase
{
    //! イベントハンドラ
    private SetErrorStatusEvent eventHandler;    

    //! イベントハンドラ取得
    internal event SetErrorStatusEvent SetErrorStatusEventHandler
    {
        add
        {
            eventHandler += value;
        }
        remove
        {
            eventHandler -= value;
        }
    }

    //! コンストラクタ
    internal EventUtilitySetErrorStatus()
        : base(514u)
    {
    }

    //! イベント受信毎の処理
    override public void OnReceive()
    {
        // The payload is a 4-byte Code, a 4-byte Occur, then Shift_JIS text filling the rest of
        // EventSize, with the integers in the machine's byte order. An EventSize of 20 leaves 12
        // bytes of text, and a zero size delivers nothing.
        int size = Packet.EventHeader.EventSize;
        if(size > 0)
        {
            byte[] message = Packet.EventMessage;
            int offset = 0;
            ErrorStatus status = new ErrorStatus();

            status.Code = BitConverter.ToInt32(message, offset);
            offset += sizeof(Int32);

            status.Occur = BitConverter.ToInt32(message, offset);
            offset += sizeof(Int32);

            int len = size - offset;
            status.Info = Encoding.GetEncoding("Shift_JIS").GetString(message, offset, len);

            // The status is built even when there is no subscriber, and handlers receive it only
            // when at least one is attached.
            if(eventHandler != null)
            {
                eventHandler(status);
            }
        }
    }
}

/// <summary>
/// Specifies value with HealthCheck.
/// </summary>
public enum HealthCheckMode
{
    /// <summary>
    /// HealthCheckAgent sends Start once, Notify on each timer tick, and Stop once.
    /// </summary>
    Start,
    Stop,
    Notify
}
}
