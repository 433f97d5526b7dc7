namespace MiriTo.Peripheral.Physical
{
    /// <summary>
    /// Registers of the gas analyser module (PGA) that are read or written by name. Registers
    /// hold 32 bits: a float, or a bit field for SystemStatus.
    /// </summary>
    internal enum PhysicalRegister : ushort
    {
        SystemStatus = 30,
        Active = 31,
        PgaSerial = 60,
        PgaVersion = 61,
        PgaRevision = 62,
        PgaPressure = 122,
        IRCorrection = 208,
        CellTemperature = 253,
        OilTemperature = 256,
        OilAvgTemperature = 350,
    }
}
