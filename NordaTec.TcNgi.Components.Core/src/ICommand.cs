/*
 * Hooks that Exec runs before sending a command and after its ack.
 */
namespace NordaTec.TcNgi.Components.Core
{
    public interface ICommand
    {
        void PreProcess();
        void OnReceive();
    }
}
