// IEventでは指定しない。実際の処理は個々のクラスMyEvent:EventBase,IEventが実際の挙動を黄制する。

namespace NordaTec.TcNgi.Components.Core
{
    public interface IEvent
    {
        /// <summary>
        /// Called on the event receive thread when a matching event arrives.
        /// </summary>
        void OnReceive();
    }
}
