/*
 * Declares timer capability bounds and the one-shot or periodic timer modes.
 */
namespace Multimedia
{
    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    public enum TimerMode
    {
        OneShot,            // 単発
        Periodic            // 周期
    };
};
