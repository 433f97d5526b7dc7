/*
 * Holds progress state and raises events. SetRange maps each 0–100 step value into a sub-range, so
 * a nested task can report into part of one shared bar.
 */
using System;

namespace MiriTo.Common.Helpers
{
    public class ProgressHelper
    {
        public event EventHandler Changed;
        public event EventHandler Cancelled;

        public int Progress { get; private set; }
        public string Message { get; private set; }
        public int MinValue { get; private set; }
        public int MaxValue { get; private set; }
        public bool IsCancelled { get; private set; }

        public ProgressHelper()
        {
            Init();

            // Empty handlers keep Changed and Cancelled non-null, so Report and Cancel can raise
            // them without a null check.
            Changed += (o, e) => { };
            Cancelled += (o, e) => { };
        }

        public void Init()
        {
            Progress = 0;
            MinValue = 0;
            MaxValue = 100;
            IsCancelled = false;
        }

        public void SetRange(int min, int max)
        {
            MinValue = min;
            MaxValue = max;
        }

        public void Report(int progress, string message)
        {
            Message = message;
            // Example: with a range of 5..50, Report(40, ...) gives 5 + 45*40/100 = 5 + 18 = 23,
            // using integer division.
            Progress = MinValue + (MaxValue - MinValue) * progress / 100;

            Changed(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            IsCancelled = true;

            Cancelled(this, EventArgs.Empty);
        }
    }
}
