/*
 * Settings record exchanged with the config manager; every flag defaults to true and both
 * addresses default to empty.
 */
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;

public class OnlineUpdateSettings
{
    public Boolean AutoOnlineUpdate { get; set; } = true;

    public Boolean AutoUpdateServerSearch { get; set; } = true;

    public Boolean OnlineUpdateEnabled { get; set; } = true;

    public String ServerUrl { get; set; } = String.Empty;

    public String StoredRdsIp { get; set; } = String.Empty;
}
