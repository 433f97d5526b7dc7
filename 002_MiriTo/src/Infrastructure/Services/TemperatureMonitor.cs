namespace MiriTo.Infrastructure.Services
{
    /// <summary>
    /// Temperature monitor of the board, made by TS4900 for a channel. Nothing reads it: the
    /// temperatures come through Hardware.
    /// </summary>
    internal class TemperatureMonitor
    {
        public TemperatureMonitor(int channel)
        {
        }
    }
}
