namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Udp is 0, so an unset value selects UDP broadcast.
    /// </summary>
    public enum PCSyncMode
    {
        // UDP Broadcast
        Udp = 0,

        // TCP/IP Automatically Find by Sync Manager
        TcpAuto,

        // TCP/IP Manually Enter Address in Menu
        TcpManual
    }
}
