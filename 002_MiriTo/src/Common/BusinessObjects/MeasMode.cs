namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Default is 0, so an unset value means normal measurement.
    /// </summary>
    public enum MeasMode
    {
        /// Normal with all features
        Default = 0,
        /// Static results without measurment
        Mock,
        /// PGA without TEC
        NoPga
    }
}
