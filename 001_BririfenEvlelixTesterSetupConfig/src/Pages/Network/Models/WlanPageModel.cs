/*
 * Backs the wireless network page of the setup wizard: it holds a SettingsWlan, forwards connect
 * requests to the wlan manager and reports the results through its own ConnectionEstablished and
 * ConnectionNotEstablished events. Active settings (Ssid, Key, Security and the others) are filled
 * from established connections. The Manual* properties hold user entries, and Save or Import copy
 * them into the active settings and call ConnectManually. IP settings are written through the
 * config assist service. Export and Import map between the settings and ConfigNetworkWifi,
 * including stored profiles. Changes raised through OnPropertyChanged set ConfigurationChanged,
 * and the IpAutomatic and DnsAutomatic flags drive the wizard's navigation buttons through the
 * mediator.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Security;
  using System.Security.Principal;
  using System.Threading.Tasks;
  using System.Xml;
  using Common.Logging;
  using Configuration.Types;
  using ConfigAssistServiceComponents.Types;
  using Core;
  using Core.Exceptions;
  using Core.Service;
  using Core.Wpf;
  using Exceptions;
  using Extensions;
  using HardwareAdapters;
  using Interface;
  using Localization;
  using Types;
  using Wlan;

  public sealed class WlanPageModel : BaseIpv4Ipv6Model, INetworkMvvm<ConfigNetworkWifi>, IDisposable
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(WlanPageModel));

    private readonly IConfigAssistServiceHelper configAssistServiceHelper;
    private readonly IHardwareAdapterStateManager hardwareAdapterStateManager;
    private readonly IMediator<MediatorMessage> mediator;
    private readonly INetworkInterfaceManager networkInterfaceManager;
    private readonly IWlanManager wlanManager;

    // used to avoid multiple calls to 'Dispose'.
    private bool disposedValue;

    private bool isFirstInitDone;

    /// <summary>
    /// Manual security, encryption and key type live on the model, while ManualSsid and ManualKey
    /// live in the settings object; these defaults apply until Init or Import overwrite them.
    /// </summary>
    private WlanEncryption manualEncryption = WlanEncryption.TKIP;

    private WlanKeyType manualKeyType = WlanKeyType.ASCII;

    private WlanSecurity manualSecurity = WlanSecurity.WPA2;

    /// <summary>
    /// Assigned only through the Settings setter, which uses an "as" cast, so assigning anything
    /// that is not a SettingsWlan leaves this null and every property getter then throws.
    /// </summary>
    private SettingsWlan settings;

    /// <summary>
    /// Last known adapter state. It is refreshed by GetWlanAdapterState and by
    /// ActivateAdapterIfNeeded on a background task, and it is read by OnPropertyChanged to decide
    /// whether Skip stays enabled.
    /// </summary>
    private HardwareAdapterState wlanAdapterState;

    /// <summary>
    /// Backing field only; it raises no change notification when the selection moves.
    /// </summary>
    private int wlanNetworkSelectedIndex;

    /// <summary>
    /// A fresh SettingsWlan is created before the manager events are wired, so property access and
    /// event handlers never see a null settings object.
    /// </summary>
    public WlanPageModel(
      IConfigAssistServiceHelper configAssistServiceHelper,
      IHardwareAdapterStateManager hardwareAdapterStateManager,
      INetworkInterfaceManager networkInterfaceManager,
      IWlanManager wlanManager,
      IMediator<MediatorMessage> mediator)
    {
      this.mediator = mediator;
      this.configAssistServiceHelper = configAssistServiceHelper;
      this.hardwareAdapterStateManager = hardwareAdapterStateManager;
      this.networkInterfaceManager = networkInterfaceManager;
      this.wlanManager = wlanManager;
      this.Settings = new SettingsWlan();

      this.wlanManager.ConnectionEstablished += this.OnWlanManagerConnectionEstablished;
      this.wlanManager.ConnectionNotEstablished += this.OnWlanManagerConnectionNotEstablished;
    }

    public event EventHandler<WlanManagerEventArgs> ConnectionEstablished;

    public event EventHandler<WlanManagerEventArgs> ConnectionNotEstablished;

    /// <summary>
    /// The only setter besides the Manual* ones that raises a notification, but OnPropertyChanged
    /// excludes this name, so toggling it never sets ConfigurationChanged.
    /// </summary>
    public bool AutomaticSetup
    {
      get => this.settings.AutomaticSetup;
      set
      {
        if (this.settings.AutomaticSetup != value)
        {
          this.settings.AutomaticSetup = value;
          this.OnPropertyChanged(nameof(this.AutomaticSetup));
        }
      }
    }

    /// <summary>
    /// Set by any notified property change except AutomaticSetup; reset at the end of Save and of
    /// the non-imported path of Init.
    /// </summary>
    public bool ConfigurationChanged { get; private set; }

    /// <summary>
    /// Plain pass-throughs like this one raise no notification and so leave ConfigurationChanged
    /// untouched.
    /// </summary>
    public WlanConnectionState ConnectionState
    {
      get => this.settings.ConnectionState;
      set => this.settings.ConnectionState = value;
    }

    public WlanEncryption Encryption
    {
      get => this.settings.Encryption;
      set => this.settings.Encryption = value;
    }

    public bool IsDisplayingWlanKeyMessageBox { get; set; }

    public bool IsSettingsImported { get; set; }

    public bool IsSetUpManually
    {
      get => this.settings.IsSetUpManually;
      set => this.settings.IsSetUpManually = value;
    }

    public SecureString Key
    {
      get => this.settings.Key;
      set => this.settings.Key = value;
    }

    public WlanKeyType KeyType
    {
      get => this.settings.KeyType;
      set => this.settings.KeyType = value;
    }

    public WlanEncryption ManualEncryption
    {
      get => this.manualEncryption;

      set
      {
        if (this.manualEncryption != value)
        {
          this.manualEncryption = value;
          this.OnPropertyChanged(nameof(this.ManualEncryption));
        }
      }
    }

    public SecureString ManualKey
    {
      get => this.settings.ManualKey;

      // A newly created SecureString always counts as a change here, even when empty, so Init's
      // reset always notifies.
      set
      {
        // Reference must be different.
        if (this.settings.ManualKey != value)
        {
          this.settings.ManualKey = value;
          this.OnPropertyChanged(nameof(this.ManualKey));
        }
      }
    }

    public WlanKeyType ManualKeyType
    {
      get => this.manualKeyType;

      set
      {
        if (this.manualKeyType != value)
        {
          this.manualKeyType = value;
          this.OnPropertyChanged(nameof(this.ManualKeyType));
        }
      }
    }

    public WlanSecurity ManualSecurity
    {
      get => this.manualSecurity;

      // Picking a security mode also picks its matching encryption: WPA2 forces AES and WPA
      // forces TKIP, while any other mode keeps the current ManualEncryption. The encryption
      // notification fires before the security one.
      set
      {
        if (this.manualSecurity != value)
        {
          this.manualSecurity = value;
          if (value == WlanSecurity.WPA2)
          {
            this.ManualEncryption = WlanEncryption.AES;
          }

          if (value == WlanSecurity.WPA)
          {
            this.ManualEncryption = WlanEncryption.TKIP;
          }

          this.OnPropertyChanged(nameof(this.ManualSecurity));
        }
      }
    }

    public string ManualSsid
    {
      get => this.settings.ManualSsid;

      set
      {
        if (this.settings.ManualSsid != value)
        {
          this.settings.ManualSsid = value;
          this.OnPropertyChanged(nameof(this.ManualSsid));
        }
      }
    }

    public InternetProtocol Protocol
    {
      get => this.settings.Protocol;
      // UpdateProtocol repeats the comparison, so the change check here only skips the call
      // itself.
      set
      {
        if (this.Protocol != value)
        {
          this.UpdateProtocol(value);
        }
      }
    }

    public WlanSecurity Security
    {
      get => this.settings.Security;
      set => this.settings.Security = value;
    }

    public WlanNetwork SelectedWlanNetwork { get; set; }

    public override SettingsIpv4Ipv6 Settings
    {
      get => this.settings;
      set => this.settings = value as SettingsWlan;
    }

    public string Ssid
    {
      get => this.settings.Ssid;
      set => this.settings.Ssid = value;
    }

    public BindingList<WlanNetwork> WlanNetworks => this.wlanManager.WlanNetworks;

    /// <summary>
    /// Ignored while the key message box is open, so list refreshes cannot change the selection
    /// under the dialog. A value of -1 clears SelectedWlanNetwork. Any other value indexes
    /// WlanNetworks directly, and the BindingList throws if that index is out of range.
    /// </summary>
    public int WlanNetworkSelectedIndex
    {
      get => this.wlanNetworkSelectedIndex;
      set
      {
        if (this.IsDisplayingWlanKeyMessageBox == false
            && this.wlanNetworkSelectedIndex != value)
        {
          this.wlanNetworkSelectedIndex = value;
          this.SelectedWlanNetwork = value != -1 ? this.WlanNetworks[this.wlanNetworkSelectedIndex] : null;
        }
      }
    }

    /// <summary>
    /// Builds a hidden network from the manual fields, registers it with the system and then
    /// connects. Setting AutomaticSetup to true afterwards means a following Save skips the
    /// manual-connect branch until the user turns automatic setup off again.
    /// </summary>
    public void ConnectManually()
    {
      WlanNetwork wlanNetwork = new WlanNetwork(this.settings)
      {
        Key = this.ManualKey,
        DecodedSsid = this.ManualSsid,
        Encryption = this.ManualEncryption,
        Security = this.ManualSecurity,
        KeyType = this.ManualKeyType,
        WlanSsid = WlanNetwork.EncodeWlanSsid(this.ManualSsid),
        IsHidden = true
      };

      this.wlanManager.AddWlanNetworkToSystem(wlanNetwork);
      this.wlanManager.ConnectToManuallySetNetwork(wlanNetwork);
      this.settings.IsSetUpManually = true;

      this.AutomaticSetup = true;
    }

    public void ConnectToHiddenNetwork(string ssid, SecureString key)
    {
      // The state and manual flag are cleared before the request. The outcome arrives later
      // through the manager's events, which fill in the settings or reset IsSetUpManually.
      this.settings.ConnectionState = WlanConnectionState.Disconnected;
      this.settings.IsSetUpManually = false;

      this.wlanManager.ConnectToHiddenNetwork(ssid, key);
    }

    public void ConnectToSelectedNetwork()
    {
      this.settings.ConnectionState = WlanConnectionState.Disconnected;
      this.settings.IsSetUpManually = false;

      this.wlanManager.ConnectToSelectedNetwork(this.SelectedWlanNetwork);
    }

    public void DeleteConnectionAttemptNetwork()
    {
      this.wlanManager.ClearConnectionAttemptNetwork();
    }

    /// <summary>
    /// <inheritdoc cref="IDisposable.Dispose"/>
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);

      // This object will be cleaned up by the Dispose method.
      // Therefore, you should call GC.SuppressFinalize to
      // take this object off the finalization queue
      // and prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// SetCurrentlyConnectedWlanToConfig must run first so the exported SSID, key and security
    /// describe the network that is actually connected rather than stale settings.
    /// </summary>
    public ConfigNetworkWifi Export()
    {
      Logger.Trace("Try to export all Wlan profiles.");
      this.SetCurrentlyConnectedWlanToConfig();
      ConfigNetworkWifi config = this.ConvertConfiguration();
      config.WlanProfiles = this.wlanManager.ExportWlanProfiles();
      return config;
    }

    /// <summary>
    /// Passes the previous state to the manager and caches the answer for use by OnPropertyChanged.
    /// </summary>
    public HardwareAdapterState GetWlanAdapterState()
    {
      this.wlanAdapterState = this.hardwareAdapterStateManager
        .GetWlanAdapterState(this.wlanAdapterState, this.networkInterfaceManager);
      return this.wlanAdapterState;
    }

    /// <summary>
    /// The caller name is used only in the trace message. The result is empty when the
    /// configuration id is not a GUID, when the service returns no profile, or when the profile XML
    /// cannot be read. Only service failures escape, wrapped in NetworkException.
    /// </summary>
    public string GetWlanProfileKey(string wlanSsid, [CallerMemberName] string name = "")
    {
      Logger.Trace($"Try to get WlanProfileKey for '{name}'.");

      string wlanKey = string.Empty;
      string profileXmlString = null;

      try
      {
        if (Guid.TryParse(this.networkInterfaceManager.WlanConfigurationId, out Guid wlanInterfaceGuid))
        {
          profileXmlString = this.configAssistServiceHelper
            .GetWlanProfileXmlString(wlanInterfaceGuid, wlanSsid);
        }
      }
      catch (ConfigAssistServiceException cae)
      {
        throw new NetworkException(cae);
      }

      try
      {
        if (!string.IsNullOrWhiteSpace(profileXmlString))
        {
          wlanKey = WlanProfileHelper.WlanKeyFromXmlString(profileXmlString);
        }
      }
      catch (XmlException xe)
      {
        Logger.Error($"Error reading the WlanProfile of the Network '{wlanSsid}' Cause: '{xe.Message}'");
        Logger.Debug($"StackTrace:{Environment.NewLine}{xe.StackTrace}");
      }

      // Guards against the profile helper returning null, so callers always get a non-null string.
      return wlanKey ?? string.Empty;
    }

    /// <summary>
    /// Applies an imported ConfigNetwork in a fixed order: profiles, the automatic flag, saving IP
    /// settings, the manual fields, validation, the connection state, the IP values and the
    /// protocol. Only then does it throw if validation failed, so the model keeps the imported
    /// values even on failure. Any non-NetworkException, including the null from a failed cast at
    /// the Wifi access, is wrapped in NetworkException. IsSettingsImported is set only when nothing
    /// throws.
    /// </summary>
    public void Import(object config)
    {
      Logger.Trace(MethodBase.GetCurrentMethod().Name);

      // The SSID and MAC are captured before anything changes; they are used for the SSID-change
      // check and the MAC match further down.
      SettingsWlan currentSetting = this.networkInterfaceManager.GetCurrentWlanSettings();
      try
      {
        var ssidBeforeImport = currentSetting.Ssid;
        ConfigNetworkWifi wlanConfig = (config as ConfigNetwork).Wifi;

        this.wlanManager.ImportWlanProfiles(wlanConfig.WlanProfiles);

        // Automatic only when the import names no SSID and was not set up manually, for example
        // Ssid "" with IsSetUpManually false gives true.
        this.AutomaticSetup = string.IsNullOrEmpty(wlanConfig.Ssid) && !wlanConfig.IsSetUpManually;
        try
        {
          Logger.Trace("Save automatic IP settings.");
          // This save runs with the settings as they stand before the imported IP values are
          // copied in below.
          this.configAssistServiceHelper.SaveIpSettings(
            this.networkInterfaceManager.WlanConfigurationId,
            this.networkInterfaceManager.WlanHardwareId,
            new SettingsIpv4Ipv6(this.settings));
        }
        catch (ConfigAssistServiceException cae)
        {
          Logger.Trace("Exception while saving automatic settings.");
          throw new NetworkException(cae);
        }

        // init manual before import
        this.ManualKey = SecureStringHelper.Encrypt(wlanConfig.Password);
        this.ManualSsid = wlanConfig.Ssid;
        this.ManualEncryption = wlanConfig.Encryption.WlanEncryptionFromConfigString();
        this.ManualKeyType = wlanConfig.KeyType.WlanKeyTypeFromConfigString();
        this.ManualSecurity = wlanConfig.KeyFormat.WlanSecurityFromConfigString();

        // A disconnected import is also treated as failed below, even when the type and password
        // combination is valid.
        bool importFailed = !this.IsValidWifiTypePasswordCombination(wlanConfig);
        if (wlanConfig.IsConnected)
        {
          this.settings.ConnectionState = WlanConnectionState.Connected;
        }
        else
        {
          Logger.Warn("Importing Wlan with disconnected state. Network import failed.");
          importFailed = true;
          this.settings.ConnectionState = WlanConnectionState.Disconnected;
        }

        this.settings.Ipv4.AlternativeDns = wlanConfig.Ipv4.AlternativeDns;
        this.settings.Ipv4.DnsAutomatic = wlanConfig.Ipv4.DnsAutomatic;
        this.settings.Ipv4.DnsServer = wlanConfig.Ipv4.DnsServer;
        this.settings.Ipv4.Gateway = wlanConfig.Ipv4.Gateway;
        this.settings.Ipv4.IpAutomatic = wlanConfig.Ipv4.IpAutomatic;
        this.settings.Ipv4.Subnetmask = wlanConfig.Ipv4.Subnetmask;
        this.settings.Ipv6.AlternativeDns = wlanConfig.Ipv6.AlternativeDns;
        this.settings.Ipv6.DnsAutomatic = wlanConfig.Ipv6.DnsAutomatic;
        this.settings.Ipv6.DnsServer = wlanConfig.Ipv6.DnsServer;
        this.settings.Ipv6.Gateway = wlanConfig.Ipv6.Gateway;
        this.settings.Ipv6.IpAutomatic = wlanConfig.Ipv6.IpAutomatic;
        this.settings.Ipv6.Subnetmask = wlanConfig.Ipv6.SubnetPrefixLength;

        // Maintain IP address only for its corresponding MAC address
        if (currentSetting.MacAddress.Equals(wlanConfig.Mac, StringComparison.OrdinalIgnoreCase))
        {
          this.settings.Ipv4.Ip = wlanConfig.Ipv4.Ip;
          this.settings.Ipv6.Ip = wlanConfig.Ipv6.Ip;
        }

        if (wlanConfig.IsIpv4)
        {
          // Setting the field to the opposite protocol first guarantees that UpdateProtocol sees a
          // difference and raises all its notifications, even when the protocol is already the
          // imported one.
          this.settings.Protocol = InternetProtocol.Ipv6;

          // Setting the property triggers other updates (UI)
          this.Protocol = InternetProtocol.Ipv4;
        }
        else
        {
          this.settings.Protocol = InternetProtocol.Ipv4;

          // Setting the property triggers other updates (UI)!
          this.Protocol = InternetProtocol.Ipv6;
        }

        if (importFailed)
        {
          throw new NetworkException(
            Resources.Common_Error,
            Resources.Network_Error_Wlan_ImportConfigFailed,
            string.Empty,
            ErrorCode.Network_Wlan_ImportConfigFailed);
        }

        // The same manual-connect condition as in Save. It runs only for valid imports that are
        // not automatic and have both a key and an SSID.
        if (this.settings.AutomaticSetup == false
            && SecureStringHelper.IsNullOrEmpty(this.ManualKey) == false
            && !string.IsNullOrEmpty(this.ManualSsid))
        {
          Logger.Trace("Save manual IP settings.");

          this.Key = this.ManualKey;
          this.Ssid = this.ManualSsid;
          this.Encryption = this.ManualEncryption;
          this.Security = this.ManualSecurity;
          this.KeyType = this.ManualKeyType;

          this.ConnectManually();

          // Ssid was just set from ManualSsid, and ConnectManually's events may have changed it
          // again; the helper decides whether that result counts as a changed network.
          if (!this.HasSsidChangedAfterImport(
                ssidBeforeImport,
                wlanConfig.Ssid,
                this.Ssid))
          {
            throw new NetworkException(
              Resources.Common_Error,
              Resources.Network_Error_Wlan_ImportConfigFailed,
              "The SSID has not changed after importing a new configuration.",
              ErrorCode.Network_Wlan_ImportConfigFailed);
          }
        }
      }
      catch (Exception e) when (!(e is NetworkException))
      {
        Logger.Trace("General network import exception occured.");
        throw new NetworkException(
          Resources.Common_Error,
          Resources.Network_Error_Wlan_ImportConfigFailed,
          string.Empty,
          ErrorCode.Network_Wlan_ImportConfigFailed,
          e);
      }

      this.IsSettingsImported = true;
    }

    /// <summary>
    /// Defaults are applied only on the first call. Later calls reload the live adapter settings
    /// unless an import has happened, so imported values survive navigating back to the page.
    /// </summary>
    public void Init()
    {
      if (!this.isFirstInitDone)
      {
        this.AutomaticSetup = true;
        this.Security = WlanSecurity.WPA2;
        this.Encryption = WlanEncryption.TKIP;
        this.KeyType = WlanKeyType.ASCII;

        this.ManualSecurity = WlanSecurity.WPA2;
        this.ManualEncryption = WlanEncryption.AES;
        this.ManualKeyType = WlanKeyType.ASCII;

        this.isFirstInitDone = true;
      }

      if (!this.IsSettingsImported)
      {
        // Forcing IPv4 here means the IPv4 branch below is always the one that runs.
        this.Protocol = InternetProtocol.Ipv4;
        SettingsWlan entryWlanSettings = this.networkInterfaceManager.GetCurrentWlanSettings();
        this.settings.MacAddress = entryWlanSettings.MacAddress;
        if (this.Protocol == InternetProtocol.Ipv4)
        {
          this.IpSettings = entryWlanSettings.Ipv4;
          this.settings.Ipv6 = entryWlanSettings.Ipv6;
        }
        else if (this.Protocol == InternetProtocol.Ipv6)
        {
          this.settings.Ipv4 = entryWlanSettings.Ipv4;
          this.IpSettings = entryWlanSettings.Ipv6;
        }

        // Both protocol settings are reassigned from the live adapter regardless of which branch
        // ran above.
        this.settings.Ipv4 = entryWlanSettings.Ipv4;
        this.settings.Ipv6 = entryWlanSettings.Ipv6;
        this.ManualSsid = string.Empty;
        this.ManualKey = new SecureString();
        // The setter calls above have already flagged the configuration as changed, so the flag is
        // cleared once the reload is finished.
        this.ConfigurationChanged = false;
      }

      // Runs on a thread-pool task so Init returns without waiting for the adapter query or for
      // enabling the device.
      Task.Run(() =>
      {
        try
        {
          this.ActivateAdapterIfNeeded();
        }
        catch (Exception e)
        {
          Logger.Error($"Error activating the Wlan adapter. Cause: '{e.Message}'");
          Logger.Debug($"StackTrace:{Environment.NewLine}{e.StackTrace}");
        }
      });
    }

    /// <summary>
    /// Writes the IP settings first. A service failure is rethrown as NetworkException before any
    /// manual connect happens and before ConfigurationChanged is cleared.
    /// </summary>
    public void Save()
    {
      Logger.Trace(MethodBase.GetCurrentMethod().Name);

      try
      {
        Logger.Trace("Save automatic IP settings.");
        this.configAssistServiceHelper.SaveIpSettings(
          this.networkInterfaceManager.WlanConfigurationId,
          this.networkInterfaceManager.WlanHardwareId,
          new SettingsIpv4Ipv6(this.settings));
      }
      catch (ConfigAssistServiceException cae)
      {
        throw new NetworkException(cae);
      }

      // A manual connect needs automatic setup off, a non-empty manual key and a non-empty manual
      // SSID. The manual values are copied into the active fields before ConnectManually runs.
      if (this.settings.AutomaticSetup == false
          && SecureStringHelper.IsNullOrEmpty(this.ManualKey) == false
          && !string.IsNullOrEmpty(this.ManualSsid))
      {
        Logger.Trace("Save manual IP settings.");

        this.Key = this.ManualKey;
        this.Ssid = this.ManualSsid;
        this.Encryption = this.ManualEncryption;
        this.Security = this.ManualSecurity;
        this.KeyType = this.ManualKeyType;

        this.ConnectManually();
      }

      this.ConfigurationChanged = false;
    }

    public void SetRefreshOn(bool on)
    {
      this.wlanManager.SetRefreshOn(on);
    }

    /// <summary>
    /// Every notified change passes through here, including the SettingsIp names raised by
    /// UpdateProtocol.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);

      // Every property except AutomaticSetup marks the page as changed; the flag only ever moves
      // from false to true here.
      if (!this.ConfigurationChanged
          && !new[] { nameof(this.AutomaticSetup) }.Contains(propertyName))
      {
        this.ConfigurationChanged = true;
      }

      if (string.Equals(propertyName, nameof(this.IpAutomatic))
          || string.Equals(propertyName, nameof(this.DnsAutomatic)))
      {
        // When either IP or DNS is entered by hand, both Skip and Apply are enabled. When both are
        // automatic, Apply stays enabled and Skip is enabled only while the adapter is not
        // reported as connected.
        if (this.IpAutomatic == false || this.DnsAutomatic == false)
        {
          this.SetNavigationButtons(true, true);
        }
        else
        {
          // The check of the Ip addresses is depending on
          // the display of message boxes to the user.
          // If connected the apply button will be enabled,
          // by checking in OnIpChecked ...
          this.SetNavigationButtons(this.wlanAdapterState != HardwareAdapterState.WlanConnected, true);
        }
      }
    }

    /// <summary>
    /// Enables the device only when the freshly read state is WlanDisabled. Every other state
    /// leaves the adapter untouched.
    /// </summary>
    private void ActivateAdapterIfNeeded()
    {
      this.wlanAdapterState = this.hardwareAdapterStateManager.GetWlanAdapterState(
        this.wlanAdapterState, this.networkInterfaceManager);

      if (this.wlanAdapterState == HardwareAdapterState.WlanDisabled)
      {
        this.configAssistServiceHelper.SetDeviceEnabled(true, this.networkInterfaceManager.WlanHardwareId);
      }
    }

    /// <summary>
    /// Copies the IPv4 and IPv6 values into config objects; the IPv6 Subnetmask field is written as
    /// SubnetPrefixLength.
    /// </summary>
    private ConfigNetworkWifi ConvertConfiguration()
    {
      ConfigNetworkIpv4 ipv4 = new ConfigNetworkIpv4
      {
        IpAutomatic = this.settings.Ipv4.IpAutomatic,
        Ip = this.settings.Ipv4.Ip,
        Subnetmask = this.settings.Ipv4.Subnetmask,
        Gateway = this.settings.Ipv4.Gateway,
        DnsAutomatic = this.settings.Ipv4.DnsAutomatic,
        DnsServer = this.settings.Ipv4.DnsServer,
        AlternativeDns = this.settings.Ipv4.AlternativeDns
      };

      ConfigNetworkIpv6 ipv6 = new ConfigNetworkIpv6
      {
        IpAutomatic = this.settings.Ipv6.IpAutomatic,
        Ip = this.settings.Ipv6.Ip,
        SubnetPrefixLength = this.settings.Ipv6.Subnetmask,
        Gateway = this.settings.Ipv6.Gateway,
        DnsAutomatic = this.settings.Ipv6.DnsAutomatic,
        DnsServer = this.settings.Ipv6.DnsServer,
        AlternativeDns = this.settings.Ipv6.AlternativeDns
      };

      // Enum values are written with ToString, and the key is decrypted into plain text in the
      // Password field.
      return new ConfigNetworkWifi
      {
        IsConnected = this.settings.ConnectionState == WlanConnectionState.Connected,
        Encryption = this.settings.Encryption.ToString(),
        Ipv4 = ipv4,
        Ipv6 = ipv6,
        IsIpv4 = this.settings.Protocol == InternetProtocol.Ipv4,
        KeyFormat = this.settings.Security.ToString(),
        KeyType = this.settings.KeyType.ToString(),
        Ssid = this.settings.Ssid,
        Password = SecureStringHelper.Decrypt(this.settings.Key),
        Mac = this.settings.MacAddress,
        IsSetUpManually = this.settings.IsSetUpManually
      };
    }

    /// <summary>
    /// The flag makes repeated calls harmless; the wlan manager is disposed only on the first
    /// explicit dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!this.disposedValue)
      {
        if (disposing)
        {
          this.wlanManager?.Dispose();
        }

        this.disposedValue = true;
      }
    }

    /// <summary>
    /// Returns false only when a new, non-empty SSID was requested and the active SSID still equals
    /// the one from before. For example, before "A", import "B", after "A" gives false, while after
    /// "B" gives true. An unchanged or empty import SSID always passes.
    /// </summary>
    private bool HasSsidChangedAfterImport(string ssidBeforeImport, string ssidToImport, string ssidAfterImport)
    {
      Logger.Trace($"SSID before Import '{ssidBeforeImport}', SSID to import '{ssidToImport}', SSID after import '{ssidAfterImport}'");

      if (ssidBeforeImport == ssidToImport)
      {
        // There is no new SSID, therefore no connection will be established.
        // So there is no difference, if there has no change in the SSID after the import.
        return true;
      }

      if (string.IsNullOrEmpty(ssidToImport))
      {
        // If the ssid to import is empty, therefore no connection will be established afterwards.
        // So there is also no difference, if there has no change in the SSID after the import.
        return true;
      }

      if (ssidBeforeImport != ssidAfterImport)
      {
        return true;
      }

      Logger.Warn("SSID hasn't changed during import. Network import failed.");
      return false;
    }

    /// <summary>
    /// Wifi type has to match password semantic.
    /// </summary>
    /// <returns>Boolean true if combination valid.</returns>
    private bool IsValidWifiTypePasswordCombination(ConfigNetworkWifi config)
    {
      // Wifi disconnected password not neccessary.
      if (string.IsNullOrEmpty(config.Ssid))
      {
        return true;
      }

      // Network open must have an empty password.
      if (config.KeyFormat.Equals("Open") && string.IsNullOrEmpty(config.Password))
      {
        return true;
      }

      // Secure connection must have non empty password.
      if (!string.IsNullOrEmpty(config.Password) &&
          (config.KeyFormat.Equals("WEP")
           || config.KeyFormat.Equals("WPA")
           || config.KeyFormat.Equals("WPA2")))
      {
        return true;
      }

      Logger.Warn("Wifi KeyFormat and Password don't match.");
      return false;
    }

    /// <summary>
    /// Copies the connected network into the settings before forwarding the event, so subscribers
    /// already see the new SSID and key.
    /// </summary>
    private void OnWlanManagerConnectionEstablished(object sender, WlanManagerEventArgs e)
    {
      if (e.WlanNetwork != null)
      {
        this.SetWlanToSettings(e.WlanNetwork);
        this.ConnectionEstablished?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Subscribers are notified before IsSetUpManually is cleared, so during the event they still
    /// see the previous value.
    /// </summary>
    private void OnWlanManagerConnectionNotEstablished(object sender, WlanManagerEventArgs e)
    {
      if (e.WlanNetwork != null)
      {
        this.ConnectionNotEstablished?.Invoke(this, e);
        this.settings.IsSetUpManually = false;
      }
    }

    /// <summary>
    /// Settings change only when the manager reports both the decoded and the raw SSID. Otherwise
    /// the previous settings are exported unchanged.
    /// </summary>
    private void SetCurrentlyConnectedWlanToConfig()
    {
      WlanNetwork wlan = this.wlanManager.GetCurrentConnectedWlanNetwork();
      if (!string.IsNullOrEmpty(wlan.DecodedSsid) && !string.IsNullOrEmpty(wlan.WlanSsid))
      {
        this.settings.Ssid = wlan.DecodedSsid;
        // The key comes from the stored system profile; an empty result gives an encrypted empty
        // key.
        this.settings.Key = SecureStringHelper.Encrypt(this.GetWlanProfileKey(this.settings.Ssid));
        this.settings.Security = wlan.Security;
        this.settings.Encryption = wlan.Encryption;
        this.settings.KeyType = wlan.KeyType;
        this.settings.ConnectionState = WlanConnectionState.Connected;
      }
    }

    private void SetNavigationButtons(bool isSkipButtonEnabled, bool isApplyButtonEnabled)
    {
      // The mediator carries the two button flags and the Network page id as one tuple.
      this.mediator.NotifyColleagues(
        MediatorMessage.SetSkipAndApplyButtonsEnabled,
        (isSkipButtonEnabled, isApplyButtonEnabled, Core.PageId.Network));
    }

    /// <summary>
    /// The key type is derived from the key itself rather than taken from the network object.
    /// </summary>
    private void SetWlanToSettings(WlanNetwork wlan)
    {
      this.Encryption = wlan.Encryption;
      this.settings.ConnectionState = wlan.State;
      this.Key = wlan.Key;
      this.KeyType = WlanProfileHelper.WlanKeyTypeFromKey(wlan.Key);
      this.Security = wlan.Security;
      this.Ssid = wlan.DecodedSsid;
    }

    /// <summary>
    /// Raises Protocol and then one notification for each public property name of SettingsIp, found
    /// by reflection. Each of these sets ConfigurationChanged, and any that match IpAutomatic or
    /// DnsAutomatic also reset the navigation buttons.
    /// </summary>
    private void UpdateProtocol(InternetProtocol protocolValue)
    {
      if (this.settings.Protocol != protocolValue)
      {
        this.settings.Protocol = protocolValue;
        this.OnPropertyChanged(nameof(this.Protocol));

        // Informs the UI that the IP addresses have changed after the protocol changed
        // because the IP settings are bound to the settings model (SettingsIp).
        // Therefore not OnPropertyChanged(nameof(this.Settings)) at SettingsPage.
        // The IP address will be bound correctly after
        // e.g. navigating back and forward in setup wizard.
        PropertyInfo[] properties = typeof(SettingsIp).GetProperties();
        foreach (var property in properties)
        {
          this.OnPropertyChanged(property.Name);
        }
      }
    }
  }
}
