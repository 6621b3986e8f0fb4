using System;
using System.Windows.Threading;

namespace HTML11
{
    //
    // OneTickTimer
    //
    // A timer on the UI thread that ticks once after it is started, then stops
    //
    public class OneTickTimer
    {
        public delegate void EventHandler();
        public event EventHandler Tick;

        //
        // Construct
        //
        public OneTickTimer(int milliseconds)
        {
            timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += OnTick;
        }

        //
        // Start, unless already running
        //
        public void Start()
        {
            if (!timer.IsEnabled)
            {
                timer.Start();
            }
        }

        //
        // Start over, so that a burst of calls gives one tick
        //
        public void Restart()
        {
            timer.Stop();
            timer.Start();
        }

        //
        // Stop without ticking
        //
        public void Stop()
        {
            timer.Stop();
        }

        //
        // Tick once
        //
        private void OnTick(object sender, EventArgs e)
        {
            timer.Stop();
            Tick?.Invoke();
        }

        // Locals
        DispatcherTimer timer;
    }
}
