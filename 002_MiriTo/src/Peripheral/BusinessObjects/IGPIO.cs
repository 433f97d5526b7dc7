namespace MiriTo.Peripheral.BusinessObjects
{
    /// <summary>
    /// Hardware I/O contract; call Dispose when done to release the device.
    /// </summary>
    internal interface IGPIO
    {

        // Read-only Case Temperature
        float ReadTemperatureProbe();

        // Buzzer
        void SetBuzzer(bool on);

        // Case fan
        bool GetCaseFan();
        void SetCaseFan(bool on);

        // valves
        void VentValveOpen();
        void VentValveClose();

        // valves
        void WashoutValveOpen();
        void WashoutValveClose();

        // stirrer
        void StartStirrerSlow();
        void StartStirrerFast();
        void StopStirrer();

        // gpio bitmask of input bits
        int StateBits { get; }

        void Dispose();
    }
}
