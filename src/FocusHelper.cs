/*
 * Tries to give a control keyboard focus on a Windows Forms timer every 100 ms until Focus
 * succeeds or a tick budget runs out, then stops, disposes the timer and drops both references.
 * Nothing happens until TryGrabFocus starts the timer.
 */
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// A timer that constantly tries to focus a control until it succeeds
    /// or expires, and then cancels itself.
    /// </summary>
    internal class FocusHelper
    {
        private Timer _Timer;
        private Control _Control;
        private int _ExpiryCounter;


        public FocusHelper(Control control, int secondsUntilExpiry)
        {
            _Control = control;
            _Timer = new Timer();
            _Timer.Interval = 100;
            _Timer.Tick += new System.EventHandler(this.Tick);
            // The budget counts ticks, not seconds: 3 seconds gives 3 * 1000 / 100 = 30 ticks.
            _ExpiryCounter = secondsUntilExpiry * 1000 / _Timer.Interval;
        }

        private void Tick(object sender, System.EventArgs e)
        {
            // The counter is decremented before Focus is tried, so with 0 seconds the first tick
            // takes it to -1 and stops without attempting focus.
            if (--_ExpiryCounter < 0 || _Control.Focus())
                Stop();
        }

        public void TryGrabFocus()
        {
            _Timer.Start();
        }

        public void Stop()
        {
            _Timer.Stop();
            _Timer.Dispose();
            _Timer = null;
            _Control = null;
            
        }
    }
}
