/*
 * Maps a 0–100 percentage from one step onto a configurable sub-range and raises Changed. Cancel
 * sets a flag and raises Cancelled. Both events start with an empty handler, so raising them needs
 * no null check.
 */
using System;

namespace MiriTo.Common.Helpers
{
	public class ProgressHelper
	{
		#region events
		public event EventHandler Changed;
		public event EventHandler Cancelled;
		#endregion

		#region properties
		public int Progress { get; private set; }
		public string Message { get; private set; }
		public int MinValue { get; private set; }
		public int MaxValue { get; private set; }
		public bool IsCancelled { get; private set; }
		#endregion

		#region constructor
		public ProgressHelper()
		{
			Init();

			Changed += delegate { };
			Cancelled += delegate { };
		}
		#endregion

		#region methods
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
			// For example, with range 20–60 and progress 50: 20 + 40*50/100 = 40. Integer division
			// truncates any remainder.
			Progress = MinValue + (MaxValue - MinValue) * progress / 100;

			Changed(this, EventArgs.Empty);
		}

		public void Cancel()
		{
			IsCancelled = true;
			Cancelled(this, EventArgs.Empty);
		}
		#endregion
	}
}
