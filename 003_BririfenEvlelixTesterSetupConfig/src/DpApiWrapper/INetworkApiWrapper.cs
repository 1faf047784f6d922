/*
 * Passes the service's proxy settings on to the diagnosis platform network API.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper
{
  internal interface INetworkApiWrapper
  {
    void SetProxyConfiguration(SettingsProxy proxyConfiguration);
  }
}
