/*
 * Backs the LAN page of the setup wizard like WlanPageModel does the WLAN page: it holds a
 * SettingsLan read from the LAN adapter's registry settings, writes the IP settings through the
 * ConfigAssist service with the LAN ids, maps them to and from ConfigNetworkLocal (the IP address
 * only for the same MAC address) and enables the adapter when it is off.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models
{
  using System;
  using System.Threading.Tasks;
  using Common.Logging;
  using Configuration.Types;
  using ConfigAssistServiceComponents.Types;
  using Core;
  using Core.Exceptions;
  using Core.Service;
  using Exceptions;
  using HardwareAdapters;
  using Interface;
  using Localization;

  public sealed class LanPageModel : BaseIpv4Ipv6Model, INetworkMvvm<ConfigNetworkLocal>
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(LanPageModel));

    private readonly IConfigAssistServiceHelper configAssistServiceHelper;
    private readonly IHardwareAdapterStateManager hardwareAdapterStateManager;
    private readonly INetworkInterfaceManager networkInterfaceManager;

    private HardwareAdapterState lanAdapterState;

    private SettingsLan settings = new SettingsLan();

    public LanPageModel(
      IConfigAssistServiceHelper configAssistServiceHelper,
      IHardwareAdapterStateManager hardwareAdapterStateManager,
      INetworkInterfaceManager networkInterfaceManager)
    {
      this.configAssistServiceHelper = configAssistServiceHelper;
      this.hardwareAdapterStateManager = hardwareAdapterStateManager;
      this.networkInterfaceManager = networkInterfaceManager;
    }

    public bool ConfigurationChanged { get; private set; }

    public bool IsSettingsImported { get; set; }

    public InternetProtocol Protocol
    {
      get => this.settings.Protocol;
      set
      {
        if (this.settings.Protocol != value)
        {
          this.settings.Protocol = value;
          this.OnPropertyChanged(nameof(this.Protocol));

          // The bound IP fields now read the other protocol's block.
          foreach (var property in typeof(SettingsIp).GetProperties())
          {
            this.OnPropertyChanged(property.Name);
          }
        }
      }
    }

    public override SettingsIpv4Ipv6 Settings
    {
      get => this.settings;
      set => this.settings = value as SettingsLan;
    }

    public ConfigNetworkLocal Export()
    {
      return new ConfigNetworkLocal
      {
        Ipv4 = new ConfigNetworkIpv4
        {
          IpAutomatic = this.settings.Ipv4.IpAutomatic,
          Ip = this.settings.Ipv4.Ip,
          Subnetmask = this.settings.Ipv4.Subnetmask,
          Gateway = this.settings.Ipv4.Gateway,
          DnsAutomatic = this.settings.Ipv4.DnsAutomatic,
          DnsServer = this.settings.Ipv4.DnsServer,
          AlternativeDns = this.settings.Ipv4.AlternativeDns
        },
        Ipv6 = new ConfigNetworkIpv6
        {
          IpAutomatic = this.settings.Ipv6.IpAutomatic,
          Ip = this.settings.Ipv6.Ip,
          SubnetPrefixLength = this.settings.Ipv6.Subnetmask,
          Gateway = this.settings.Ipv6.Gateway,
          DnsAutomatic = this.settings.Ipv6.DnsAutomatic,
          DnsServer = this.settings.Ipv6.DnsServer,
          AlternativeDns = this.settings.Ipv6.AlternativeDns
        },
        IsIpv4 = this.settings.Protocol == InternetProtocol.Ipv4,
        Mac = this.settings.MacAddress
      };
    }

    /// <exception cref="NetworkException">The configuration holds no LAN part.</exception>
    public void Import(object config)
    {
      SettingsLan currentSetting = this.networkInterfaceManager.GetCurrentLanSettings();
      try
      {
        ConfigNetworkLocal lanConfig = (config as ConfigNetwork).Local;

        this.settings.Ipv4.IpAutomatic = lanConfig.Ipv4.IpAutomatic;
        this.settings.Ipv4.Subnetmask = lanConfig.Ipv4.Subnetmask;
        this.settings.Ipv4.Gateway = lanConfig.Ipv4.Gateway;
        this.settings.Ipv4.DnsAutomatic = lanConfig.Ipv4.DnsAutomatic;
        this.settings.Ipv4.DnsServer = lanConfig.Ipv4.DnsServer;
        this.settings.Ipv4.AlternativeDns = lanConfig.Ipv4.AlternativeDns;
        this.settings.Ipv6.IpAutomatic = lanConfig.Ipv6.IpAutomatic;
        this.settings.Ipv6.Subnetmask = lanConfig.Ipv6.SubnetPrefixLength;
        this.settings.Ipv6.Gateway = lanConfig.Ipv6.Gateway;
        this.settings.Ipv6.DnsAutomatic = lanConfig.Ipv6.DnsAutomatic;
        this.settings.Ipv6.DnsServer = lanConfig.Ipv6.DnsServer;
        this.settings.Ipv6.AlternativeDns = lanConfig.Ipv6.AlternativeDns;

        // Maintain IP address only for its corresponding MAC address
        if (currentSetting.MacAddress.Equals(lanConfig.Mac, StringComparison.OrdinalIgnoreCase))
        {
          this.settings.Ipv4.Ip = lanConfig.Ipv4.Ip;
          this.settings.Ipv6.Ip = lanConfig.Ipv6.Ip;
        }

        // The field is set to the other protocol first, so the property raises all its updates.
        this.settings.Protocol = lanConfig.IsIpv4 ? InternetProtocol.Ipv6 : InternetProtocol.Ipv4;
        this.Protocol = lanConfig.IsIpv4 ? InternetProtocol.Ipv4 : InternetProtocol.Ipv6;
      }
      catch (Exception e) when (!(e is NetworkException))
      {
        Logger.Error($"Importing the LAN configuration failed. Cause: '{e.Message}'");
        throw new NetworkException(
          Resources.Common_Error,
          Resources.Network_Error_Lan_ImportConfigFailed,
          string.Empty,
          ErrorCode.Network_Lan_ImportConfigFailed,
          e);
      }

      this.IsSettingsImported = true;
    }

    /// <summary>
    /// Reloads the live adapter settings unless an import has happened.
    /// </summary>
    public void Init()
    {
      if (!this.IsSettingsImported)
      {
        SettingsLan entryLanSettings = this.networkInterfaceManager.GetCurrentLanSettings();
        this.settings.MacAddress = entryLanSettings.MacAddress;
        this.Protocol = InternetProtocol.Ipv4;
        this.IpSettings = entryLanSettings.Ipv4;
        this.settings.Ipv6 = entryLanSettings.Ipv6;
        this.ConfigurationChanged = false;
      }

      Task.Run(() =>
      {
        this.ActivateAdapterIfNeeded();
      });
    }

    /// <exception cref="NetworkException">The service failed.</exception>
    public void Save()
    {
      try
      {
        this.configAssistServiceHelper.SaveIpSettings(
          this.networkInterfaceManager.LanConfigurationId,
          this.networkInterfaceManager.LanHardwareId,
          new SettingsIpv4Ipv6(this.settings));
      }
      catch (ConfigAssistServiceException cae)
      {
        throw new NetworkException(cae);
      }

      this.ConfigurationChanged = false;
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
      this.ConfigurationChanged = true;
    }

    private void ActivateAdapterIfNeeded()
    {
      this.lanAdapterState = this.hardwareAdapterStateManager.GetLanAdapterState(this.lanAdapterState, this.networkInterfaceManager);
      if (this.lanAdapterState == HardwareAdapterState.LanOff)
      {
        this.configAssistServiceHelper.SetDeviceEnabled(true, this.networkInterfaceManager.LanHardwareId);
      }
    }
  }
}
