/*
 * Backs the proxy page of the setup wizard: the system proxy is read from the platform, written
 * through the ConfigAssist service and mapped to and from ConfigNetworkProxy. Each change of a
 * field is notified and marks the page as changed.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Security;
  using Common.Logging;
  using Configuration.Types;
  using ConfigAssistServiceComponents.Types;
  using Core;
  using Core.Exceptions;
  using Core.Service;
  using DpApi;
  using DpApi.Exceptions;
  using Exceptions;
  using Extensions;
  using Localization;

  public sealed class ProxyPageModel : INotifyPropertyChanged, INetworkMvvm<ConfigNetworkProxy>
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(ProxyPageModel));

    private readonly IConfigAssistServiceHelper configAssistServiceHelper;
    private readonly INetworkApiWrapper networkApiWrapper;

    private string address = string.Empty;
    private string autoConfigUrl = string.Empty;
    private bool autoRecognizeSettings;
    private bool enabled;
    private string @override = string.Empty;
    private SecureString password = new SecureString();
    private string port = string.Empty;
    private bool routeLocalAddresses;
    private bool useAutoConfig;
    private string user = string.Empty;

    public ProxyPageModel(IConfigAssistServiceHelper configAssistServiceHelper, INetworkApiWrapper networkApiWrapper)
    {
      this.configAssistServiceHelper = configAssistServiceHelper;
      this.networkApiWrapper = networkApiWrapper;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string Address { get => this.address; set => this.Set(ref this.address, value); }

    public string AutoConfigUrl { get => this.autoConfigUrl; set => this.Set(ref this.autoConfigUrl, value); }

    public bool AutoRecognizeSettings { get => this.autoRecognizeSettings; set => this.Set(ref this.autoRecognizeSettings, value); }

    public bool ConfigurationChanged { get; private set; }

    public bool Enabled { get => this.enabled; set => this.Set(ref this.enabled, value); }

    public bool IsSettingsImported { get; set; }

    public string Override { get => this.@override; set => this.Set(ref this.@override, value); }

    public SecureString Password { get => this.password; set => this.Set(ref this.password, value); }

    public string Port { get => this.port; set => this.Set(ref this.port, value); }

    public bool RouteLocalAddresses { get => this.routeLocalAddresses; set => this.Set(ref this.routeLocalAddresses, value); }

    public bool UseAutoConfig { get => this.useAutoConfig; set => this.Set(ref this.useAutoConfig, value); }

    public string User { get => this.user; set => this.Set(ref this.user, value); }

    public ConfigNetworkProxy Export()
    {
      return new ConfigNetworkProxy
      {
        AutoSettingsEnabled = this.AutoRecognizeSettings,
        AutoScriptEnabled = this.UseAutoConfig,
        AutoScript = this.AutoConfigUrl,
        UseProxyForLocal = this.Enabled,
        ProxyAddress = this.Address,
        Port = this.Port,
        User = this.User,
        Password = this.Password.Decrypt(),
        BypassProxy = this.RouteLocalAddresses,
        Exceptions = this.Override
      };
    }

    /// <exception cref="NetworkException">The configuration holds no proxy part.</exception>
    public void Import(object config)
    {
      try
      {
        ConfigNetworkProxy proxyConfig = (config as ConfigNetwork).Proxy;
        this.AutoRecognizeSettings = proxyConfig.AutoSettingsEnabled;
        this.UseAutoConfig = proxyConfig.AutoScriptEnabled;
        this.AutoConfigUrl = proxyConfig.AutoScript ?? string.Empty;
        this.Enabled = proxyConfig.UseProxyForLocal;
        this.Address = proxyConfig.ProxyAddress ?? string.Empty;
        this.Port = proxyConfig.Port ?? string.Empty;
        this.User = proxyConfig.User ?? string.Empty;
        this.Password = (proxyConfig.Password ?? string.Empty).Encrypt();
        this.RouteLocalAddresses = proxyConfig.BypassProxy;
        this.Override = proxyConfig.Exceptions ?? string.Empty;
      }
      catch (Exception e) when (!(e is NetworkException))
      {
        Logger.Error($"Importing the proxy configuration failed. Cause: '{e.Message}'");
        throw new NetworkException(
          Resources.Common_Error,
          Resources.Network_Error_Proxy_ImportConfigFailed,
          string.Empty,
          ErrorCode.Network_Proxy_ImportConfigFailed,
          e);
      }

      this.IsSettingsImported = true;
    }

    /// <summary>
    /// Reads the system proxy from the platform unless an import has happened.
    /// </summary>
    /// <exception cref="NetworkException">The platform failed.</exception>
    public void Init()
    {
      if (this.IsSettingsImported)
      {
        return;
      }

      SettingsProxy proxy;
      try
      {
        proxy = this.networkApiWrapper.GetProxyConfiguration().ToSettingsProxy();
      }
      catch (NetworkApiException e)
      {
        throw new NetworkException(
          Resources.Common_Error,
          Resources.Network_Error_Proxy_ReadFailed,
          string.Empty,
          ErrorCode.Network_Proxy_Read_Failed,
          e);
      }

      this.AutoRecognizeSettings = proxy.AutoRecognizeSettings;
      this.UseAutoConfig = proxy.UseAutoConfig;
      this.AutoConfigUrl = proxy.AutoConfigUrl;
      this.Enabled = proxy.Enabled;
      this.Address = proxy.Address;
      this.Port = proxy.Port;
      this.User = proxy.User;
      this.Password = proxy.Password.Encrypt();
      this.RouteLocalAddresses = proxy.RouteLocalAddresses;
      this.Override = proxy.Override;
      this.ConfigurationChanged = false;
    }

    /// <exception cref="NetworkException">The service failed.</exception>
    public void Save()
    {
      var proxy = new SettingsProxy
      {
        AutoRecognizeSettings = this.AutoRecognizeSettings,
        UseAutoConfig = this.UseAutoConfig,
        AutoConfigUrl = this.AutoConfigUrl,
        Enabled = this.Enabled,
        Address = this.Address,
        Port = this.Port,
        User = this.User,
        Password = this.Password.Decrypt(),
        RouteLocalAddresses = this.RouteLocalAddresses,
        Override = this.Override
      };

      try
      {
        this.configAssistServiceHelper.SetProxyConfiguration(proxy);
      }
      catch (ConfigAssistServiceException e)
      {
        throw new NetworkException(e);
      }

      this.ConfigurationChanged = false;
    }

    private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      if (!Equals(field, value))
      {
        field = value;
        this.ConfigurationChanged = true;
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
