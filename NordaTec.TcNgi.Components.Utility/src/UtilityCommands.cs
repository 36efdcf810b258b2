/*
 * Builds the utility command packets sent to a target and reads their replies. Each command class
 * fills the packet's command header and body in PreProcess. Its OnReceive then reads the ack
 * header and ack body into a field, and the caller reads that field through a property. Until a
 * reply reports success with enough bytes, those properties keep their starting values: Failed,
 * Unknown, -1 or an empty string. Numbers cross the wire through BitConverter and text through
 * Shift_JIS. The event class does not send anything; it decodes an incoming event packet and
 * passes the module type to its subscribers.
 */
using System;
using System.Text;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.Utility
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// ヘルスチェック要求: the mode is sent as a 4-byte value.
    /// </summary>
    internal class CommandUtilityHealthCheck : CommandBase
    {
        private HealthCheckMode mode;
        /// <summary>
        /// Starts as Failed, so a command that never gets a reply still reads as failed.
        /// </summary>
        private CommandAck status = CommandAck.Failed;

        public CommandUtilityHealthCheck(HealthCheckMode mode)
            : base((uint)CommandIdentifier.Command.Cmd_Utility_HealthCheck)
        {
            this.mode = mode;
        }

        public CommandAck Status
        {
            get { return status; }
        }

        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 4;
            // The mode is cast to int and BitConverter turns it into exactly 4 bytes, which is the
            // size set in ComSize above.
            this.Packet.ComMessage = BitConverter.GetBytes((int)this.mode);
        }

        public override void OnReceive()
        {
            // The status is the ack id itself, whatever value it holds. The ack body is not read.
            this.status = (CommandAck)this.Packet.AckHeader.AckId;
        }
    }

    /// <summary>
    /// 実行モジュール種別取得: the reply holds the ModuleType as a 4-byte value.
    /// </summary>
    internal class CommandUtilityGetModuleType : CommandBase
    {
        /// <summary>
        /// Stays Unknown when the reply is not a success or its body is shorter than 4 bytes.
        /// </summary>
        private ModuleType execModule = ModuleType.Unknown;

        public CommandUtilityGetModuleType()
            : base((uint)CommandIdentifier.Command.Cmd_Utility_GetModuleType)
        {
        }

        public ModuleType ExecModule
        {
            get { return execModule; }
        }

        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = this.CommandId;
            // This request has no body; the target's answer carries the module type.
            this.Packet.ComHeader.ComSize = 0;
        }

        public override void OnReceive()
        {
            // ToInt32 reads 4 bytes from index 0, so shorter bodies are skipped; a 2-byte reply,
            // for example, leaves Unknown in place.
            if ((CommandAck)this.Packet.AckHeader.AckId == CommandAck.Success && this.Packet.AckMessage.Length >= sizeof(int))
            {
                this.execModule = (ModuleType)BitConverter.ToInt32(this.Packet.AckMessage, 0);
            }
        }
    }

    /// <summary>
    /// シェルコマンド実行: the command line goes as Shift_JIS text; the reply holds the exit status
    /// as a 4-byte value. Status is -1 when the target refused the command.
    /// </summary>
    internal class CommandUtilityExecShellCommand : CommandBase
    {
        private string shellCommand = "";
        /// <summary>
        /// -1 stands both for a refusal and for a reply that was never decoded.
        /// </summary>
        private int status = -1;

        public CommandUtilityExecShellCommand()
            : this((uint)CommandIdentifier.Command.Cmd_Utility_ExecShellCommand)
        {
        }

        /// <summary>
        /// Lets the Ex variant send the same Shift_JIS body under its own command id.
        /// </summary>
        protected CommandUtilityExecShellCommand(uint id)
            : base(id)
        {
        }

        public string ShellCommand
        {
            get { return shellCommand; }
            set { shellCommand = value; }
        }

        public int Status
        {
            get { return status; }
        }

        public override void PreProcess()
        {
            // ComSize is the encoded byte count, not the character count. For example, "ls あ" is 4
            // characters but 5 bytes (2 + 1 + 2). An empty command sends a zero-length body.
            byte[] bytes = Encoding.GetEncoding("Shift_JIS").GetBytes(this.shellCommand);
            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = bytes.Length;
            this.Packet.ComMessage = bytes;
        }

        public override void OnReceive()
        {
            if ((CommandAck)this.Packet.AckHeader.AckId == CommandAck.Success && this.Packet.AckMessage.Length >= sizeof(int))
            {
                // Only the first 4 bytes are read as the exit status; any further bytes are
                // ignored.
                this.status = BitConverter.ToInt32(this.Packet.AckMessage, 0);
            }
        }
    }

    /// <summary>
    /// シェルコマンド実行(結果取得): as ExecShellCommand, the reply holds the command's output text.
    /// </summary>
    internal class CommandUtilityExecShellCommandEx : CommandUtilityExecShellCommand
    {
        private string shellResult = "";

        public CommandUtilityExecShellCommandEx()
            : base((uint)CommandIdentifier.Command.Cmd_Utility_ExecShellCommandEx)
        {
        }

        public string ShellResult
        {
            get { return shellResult; }
        }

        /// <summary>
        /// This override replaces the base OnReceive without calling it, so Status stays -1 for
        /// this command and only ShellResult is set.
        /// </summary>
        public override void OnReceive()
        {
            if ((CommandAck)this.Packet.AckHeader.AckId == CommandAck.Success)
            {
                // Only trailing NUL, CR and LF characters are trimmed, so "OK\r\n\0" becomes "OK".
                // Line breaks inside the output stay in place.
                this.shellResult = Encoding.GetEncoding("Shift_JIS").GetString(this.Packet.AckMessage).TrimEnd('\0', '\r', '\n');
            }
        }
    }

    /// <summary>
    /// 実行モジュール変更通知: the event holds the new ModuleType as a 4-byte value.
    /// </summary>
    internal class EventUtilityChangeModule : EventBase
    {
        /// <summary>
        /// Backing delegate for the explicit add/remove accessors; it is null while nothing is
        /// subscribed.
        /// </summary>
        private ChangeModuleEvent eventHandler;

        internal event ChangeModuleEvent ChangeModuleEventHandler
        {
            add { eventHandler += value; }
            remove { eventHandler -= value; }
        }

        internal EventUtilityChangeModule()
            : base((uint)EventIdentifier.Event.Evt_Utility_ChangeModule)
        {
        }

        public override void OnReceive()
        {
            // The size check uses the header's EventSize, not the message array length. With no
            // subscriber, the event is dropped.
            if (Packet.EventHeader.EventSize >= sizeof(int) && eventHandler != null)
            {
                eventHandler((ModuleType)BitConverter.ToInt32(Packet.EventMessage, 0));
            }
        }
    }
}
