/*
 * Measures elapsed wall-clock time from the last StartTiming call, in minutes or seconds. Both
 * getters return 0 until timing has been started.
 */
namespace MiriTo.Infrastructure.Measurements
{
    using System;

    internal sealed class MeasTime
    {
        private DateTime startTime = DateTime.MinValue;

        public void StartTiming()
        {
            // UTC keeps the difference free of local time-zone and daylight-saving shifts; calling
            // again restarts timing.
            startTime = DateTime.UtcNow;
        }

        public float GetTiming()
        {
            // For example, 90 s after StartTiming this gives 1.5 minutes and GetTimingSeconds
            // gives 90.
            return startTime == DateTime.MinValue ? 0 : (float)(DateTime.UtcNow - startTime).TotalMinutes;
        }

        public float GetTimingSeconds()
        {
            return startTime == DateTime.MinValue ? 0 : (float)(DateTime.UtcNow - startTime).TotalSeconds;
        }
    }
}
