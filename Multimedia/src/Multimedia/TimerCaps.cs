namespace Multimedia {
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout keeps periodMin before periodMax so native code can fill this struct
    /// directly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TimerCaps {
        //min resolution supported
        public int periodMin;

        //max resolution supported
        public int periodMax;
    }
}
