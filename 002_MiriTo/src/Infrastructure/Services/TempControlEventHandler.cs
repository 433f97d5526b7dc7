
namespace MiriTo.Infrastructure.Services
{
    /// <summary>
    /// Event handlers carrying temperature control and oil-temperature data.
    /// </summary>
    internal delegate void TempControlEventHandler(object sender, TempControlEventArgs e);

    /// <summary>
    /// Oil Gas Service event
    /// </summary>
    internal delegate void OilTempEqualEventHandler(object sender, OilTempEqualEventArgs e);
}
