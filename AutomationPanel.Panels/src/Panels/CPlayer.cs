// CPlayer: the video panel's media player. The player of the original plays through the Windows
// media platform into the panel's window; there is no such platform here, so this is a plain
// stand-in: it opens a file (state Stopped when it exists, Closed when not), plays and pauses on a
// clock at the set rate, and reports no video frame, so the panel paints its own background.
using System;
using System.Diagnostics;

namespace Console.Panels
{
    public class CPlayer
    {
        public enum PlayerState { Closed = 0, Ready, OpenPending, Playing, Paused, Stopped, StopPending }

        readonly IntPtr _hVideo, _hEvent;
        readonly Stopwatch _Clock = new Stopwatch();
        double _StartPosition;
        float _Rate = 1f;

        public CPlayer(IntPtr hVideo, IntPtr hEvent)
        {
            _hVideo = hVideo;
            _hEvent = hEvent;
            State = PlayerState.Closed;
        }

        public PlayerState State { get; private set; }

        public bool IsPlaying { get { return State == PlayerState.Playing; } }

        public int OpenURL(string url)
        {
            _Clock.Reset();
            _StartPosition = 0;
            SetState(!string.IsNullOrEmpty(url) && System.IO.File.Exists(url) ? PlayerState.Stopped : PlayerState.Closed);
            return State == PlayerState.Closed ? -1 : 0;
        }

        public int Play()
        {
            if (State == PlayerState.Closed) return -1;
            _Clock.Start();
            SetState(PlayerState.Playing);
            return 0;
        }

        public int Pause()
        {
            if (State != PlayerState.Playing) return -1;
            _StartPosition = GetPosition();
            _Clock.Reset();
            SetState(PlayerState.Paused);
            return 0;
        }

        public int Shutdown()
        {
            _Clock.Reset();
            State = PlayerState.Closed;
            return 0;
        }

        /// <summary>No frames are decoded here.</summary>
        public bool HasVideo() { return false; }

        public int Repaint() { return 0; }

        public int ResizeVideo(short width, short height) { return 0; }

        /// <summary>Seconds played.</summary>
        public double GetPosition()
        {
            return _StartPosition + _Clock.Elapsed.TotalSeconds * _Rate;
        }

        public int SetPosition(double position)
        {
            _StartPosition = position;
            if (_Clock.IsRunning) _Clock.Restart(); else _Clock.Reset();
            return 0;
        }

        /// <summary>The length is not known without decoding the file.</summary>
        public double GetDuration() { return 0; }

        public float GetRate() { return _Rate; }

        public int SetRate(float rate)
        {
            _StartPosition = GetPosition();
            if (_Clock.IsRunning) _Clock.Restart();
            _Rate = rate;
            return 0;
        }

        void SetState(PlayerState state)
        {
            // no state notice is posted to the window: the panel asks IsPlaying
            State = state;
        }
    }
}
