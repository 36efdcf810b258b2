/*
 * Wraps a System.Threading.Timer in a component that tracks a running flag, a mode and a period,
 * and raises Started, Stopped, Tick and Disposed. Start arms the inner timer, whose pool-thread
 * callback raises Tick, and Stop suspends it. m_lock guards the running flag and the inner timer
 * between callers and that callback. Every event goes through OnEvent, which posts it through
 * SynchronizingObject when that object needs it. Setting Mode or Period while running restarts the
 * timer, and after Dispose the setters, Start and Stop throw ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Multimedia
{
    /// <summary>
    /// Periodic or one-shot timer with a millisecond period that raises Tick on a pool thread,
    /// or through SynchronizingObject (e.g. a form) when one is set. Built on
    /// System.Threading.Timer.
    /// </summary>
    public class Timer : IComponent, IDisposable
    {
        /// <summary>
        /// Created on the first Start and reused by later starts; Stop only suspends it and Dispose
        /// releases it.
        /// </summary>
        private System.Threading.Timer m_timer;
        private readonly object m_lock = new object();
        private TimerMode m_mode = TimerMode.Periodic;
        private int m_period = 1;
        private int m_resolution = 1;
        /// <summary>
        /// The callback reads this, so a callback already queued when Stop ran finds it false and
        /// raises no Tick.
        /// </summary>
        private bool m_running;
        private bool m_disposed;

        public event EventHandler Tick;
        public event EventHandler Started;
        public event EventHandler Stopped;
        public event EventHandler Disposed;

        public Timer()
        {
        }

        public Timer(IContainer container) : this()
        {
            container.Add(this);
        }

        public ISite Site { get; set; }

        /// <summary>Object through which Tick is raised; null raises it on the timer thread.</summary>
        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public TimerMode Mode
        {
            get { return m_mode; }
            set
            {
                CheckDisposed();
                m_mode = value;
                // Stop then Start applies the new mode at once and raises Stopped followed by
                // Started.
                if (IsRunning)
                {
                    Stop();
                    Start();
                }
            }
        }

        /// <summary>Period in milliseconds (at least 1).</summary>
        public int Period
        {
            get { return m_period; }
            set
            {
                CheckDisposed();
                if (value < 1)
                    throw new ArgumentOutOfRangeException("Period", value, "Multimedia Timer period out of range.");
                m_period = value;
                if (IsRunning)
                {
                    Stop();
                    Start();
                }
            }
        }

        /// <summary>Resolution in milliseconds (0 = as fine as possible).</summary>
        public int Resolution
        {
            get { return m_resolution; }
            set
            {
                CheckDisposed();
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Resolution", value, "Multimedia timer resolution out of range.");
                m_resolution = value;
            }
        }

        public bool IsRunning
        {
            // Locked because the pool-thread callback clears the flag for one-shot timers.
            get { lock (m_lock) return m_running; }
        }

        /// <summary>Starts the timer; does nothing while it runs. A one-shot timer may be started again after it fired.</summary>
        public void Start()
        {
            CheckDisposed();
            lock (m_lock)
            {
                if (m_running)
                    return;
                try
                {
                    if (m_timer == null)
                        m_timer = new System.Threading.Timer(TimerCallback);
                    // The first tick comes one period after Start. A periodic timer repeats every
                    // period, and a one-shot timer gets an infinite interval and fires once. For
                    // example, Period 50 gives ticks at 50, 100, 150 ms.
                    m_timer.Change(m_period, m_mode == TimerMode.Periodic ? m_period : Timeout.Infinite);
                }
                catch (Exception ex)
                {
                    // m_running stays false when arming fails, so Start may be tried again.
                    throw new TimerStartException("Unable to start multimedia Timer: " + ex.Message);
                }
                m_running = true;
            }
            // Raised only after the lock is released, and not at all when the timer was already
            // running.
            OnEvent(Started);
        }

        public void Stop()
        {
            CheckDisposed();
            lock (m_lock)
            {
                if (!m_running)
                    return;
                // Suspends rather than disposes, so the next Start can re-arm the same timer.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_running = false;
            }
            OnEvent(Stopped);
        }

        private void TimerCallback(object state)
        {
            lock (m_lock)
            {
                if (!m_running)
                    return;
                // a one-shot timer is stopped before Tick so the handler can start it again
                if (m_mode == TimerMode.OneShot)
                    m_running = false;
            }
            OnEvent(Tick);
        }

        private void OnEvent(EventHandler handler)
        {
            if (handler == null)
                return;
            ISynchronizeInvoke sync = SynchronizingObject;
            // When InvokeRequired is true, BeginInvoke queues the handler to run later, so a Tick
            // can reach the form after Stop has returned. Otherwise the handler runs synchronously
            // on the calling thread.
            if (sync != null && sync.InvokeRequired)
            {
                try
                {
                    sync.BeginInvoke(handler, new object[] { this, EventArgs.Empty });
                }
                catch (InvalidOperationException)
                {
                    // the synchronizing object (a form) is gone
                }
            }
            else
                handler(this, EventArgs.Empty);
        }

        private void CheckDisposed()
        {
            if (m_disposed)
                throw new ObjectDisposedException("Timer");
        }

        public void Dispose()
        {
            // A second Dispose does nothing. The first one clears the running flag without raising
            // Stopped and raises only Disposed.
            if (m_disposed)
                return;
            lock (m_lock)
            {
                m_running = false;
                if (m_timer != null)
                    m_timer.Dispose();
                m_timer = null;
            }
            m_disposed = true;
            EventHandler h = Disposed;
            if (h != null)
                h(this, EventArgs.Empty);
        }
    }
}
