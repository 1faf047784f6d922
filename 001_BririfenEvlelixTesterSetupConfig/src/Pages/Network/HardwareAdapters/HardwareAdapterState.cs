namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters
{
    /* ATTENTION: Do NOT change order of values! Order is used for comparison logic! */
    public enum HardwareAdapterState
    {
        None,
        FlightMode,
        WlanConnected,
        WlanOn,
        WlanIssues,
        WlanDisabled,
        LanConnected,
        LanIssues,
        LanDisabled,
        LanOn,
        LanOff
    }
}
