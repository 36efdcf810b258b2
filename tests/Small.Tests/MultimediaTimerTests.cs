/*
 * Checks the one-shot and periodic modes of Multimedia.Timer: how many Tick events each raises and
 * that none come after the timer stops.
 */
using System.Threading;
using Xunit;

namespace Small.Tests
{
    public class MultimediaTimerTests
    {
        [Fact]
        public void OneShotFiresOnceAndCanBeRestartedFromTick()
        {
            int ticks = 0;
            using (Multimedia.Timer t = new Multimedia.Timer { Mode = Multimedia.TimerMode.OneShot, Period = 20 }) {
                // Increment returns the new count, so the handler restarts the timer only after
                // ticks 1 and 2, giving exactly 3.
                t.Tick += (s, e) => { if (Interlocked.Increment(ref ticks) < 3) t.Start(); };
                t.Start();
                Assert.True(SpinWait.SpinUntil(() => ticks == 3 && !t.IsRunning, 10000));
                // For 300 ms afterwards neither a fourth tick nor a restart may appear.
                Assert.False(SpinWait.SpinUntil(() => ticks > 3 || t.IsRunning, 300));
            }
        }

        [Fact]
        public void PeriodicRepeatsUntilStopped()
        {
            int ticks = 0;
            using (Multimedia.Timer t = new Multimedia.Timer { Mode = Multimedia.TimerMode.Periodic, Period = 10 }) {
                t.Tick += (s, e) => Interlocked.Increment(ref ticks);
                t.Start();
                Assert.True(SpinWait.SpinUntil(() => ticks >= 5, 10000));
                t.Stop();
                Thread.Sleep(50); // a tick already running when Stop came may still finish
                int stopped = ticks;
                Thread.Sleep(100);
                Assert.Equal(stopped, ticks);
            }
        }
    }
}
