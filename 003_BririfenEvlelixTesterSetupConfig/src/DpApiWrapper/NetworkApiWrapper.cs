using System;
using Common.Logging;
using Evlelix.DiagnosisPlatform;
using Evlelix.DiagnosisPlatform.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Helper;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper
{
  /// <summary>
  /// Calls the Diagnosis Platform network API for the service.
  /// </summary>
  internal class NetworkApiWrapper : INetworkApiWrapper
  {
    private static readonly Lazy<NetworkApiWrapper> LazyInitializer = new Lazy<NetworkApiWrapper>(() => new NetworkApiWrapper());

    private static readonly ILog Logger = LogManager.GetLogger<NetworkApiWrapper>();

    private readonly Network networkApi;

    private NetworkApiWrapper()
    {
      try
      {
        networkApi = new Network();
      }
      catch (NetworkSettingsException exception)
      {
        throw new NetworkApiException("Could not initialize NetworkApiWrapper class due to an internal error.", exception);
      }
    }

    public static NetworkApiWrapper Instance => LazyInitializer.Value;

    /// <exception cref="NetworkApiException">The network API failed to set the proxy configuration.</exception>
    public void SetProxyConfiguration(SettingsProxy proxyConfiguration)
    {
      try
      {
        networkApi.SetProxyConfiguration(proxyConfiguration.ToProxyConfiguration());
        Logger.Trace($"Network API '{nameof(networkApi.SetProxyConfiguration)}' executed successfully.");
      }
      catch (Exception exception)
      {
        throw new NetworkApiException("Error while setting proxy configuration from DPAPI.", exception);
      }
    }
  }
}
