/*
 * Delays a flat button's mouse-down event by 200 ms. A press shows the pushed look at once; a
 * Windows Forms timer then raises the base mouse-down with the saved arguments and clears the
 * pushed look. The timer is static, so while it runs, a press on any button of this type only sets
 * Pushed and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MiriTo.UI
{
    [DesignTimeVisible(true)]
    public class ObtenexButton : ObtenexFlatButton
    {
        MouseEventArgs e_backup;

        static System.Windows.Forms.Timer responseTimer;

        EventHandler mouseDownEventHandler;

        /// <summary>
        /// Runs on the timer's first tick. It disposes and clears the shared timer before raising
        /// the event, so the next press can start a new one.
        /// </summary>
        static void TimerEventProcessor(ObtenexButton myObject, EventArgs myEventArgs)
        {
            responseTimer.Enabled = false;
            responseTimer.Tick -= myObject.mouseDownEventHandler;
            responseTimer.Dispose();
            responseTimer = null;
            // The cast holds because the tick handler passes the mouse-down arguments captured in
            // OnMouseDown, not the timer's own EventArgs.
            myObject.SendOnButtonClick((MouseEventArgs)myEventArgs);
        }

        void SendOnButtonClick(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseDownEventHandler = null;
            this.Pushed = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Pushed = true;
            if (responseTimer != null && responseTimer.Enabled)
            {
                return;
            }
            responseTimer = new System.Windows.Forms.Timer();
            // Hook up the Tick event for the timer.
            mouseDownEventHandler = (a, b) => TimerEventProcessor(this, e);
            responseTimer.Tick += mouseDownEventHandler;

            // Set the timer interval to 200 milliseconds.
            responseTimer.Interval = 200;
            responseTimer.Enabled = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Pushed = false;
            base.OnMouseUp(e);
        }
    }
}
