/*
 * Converts the service's SettingsProxy into the diagnosis platform's ProxyConfiguration, copying
 * auto-config, bypass, credential and enabled settings field by field.
 */
using Evlelix.DiagnosisPlatform.Proxy;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Helper
{
  internal static class NetWorkApiExtensionMethods
  {
    public static ProxyConfiguration ToProxyConfiguration(this SettingsProxy source)
    {
      if (source != null)
      {
        // Receives the parsed port; "8080" gives 8080, while a null, empty or non-numeric port
        // string gives -1.
        int port;
        return new ProxyConfiguration
        {
          AutoConfigEnabled = source.UseAutoConfig,
          AutoConfigUrl     = source.AutoConfigUrl,
          AutoDetect        = source.AutoRecognizeSettings,
          BypassList        = source.Override,
          BypassOnLocal     = source.RouteLocalAddresses,
          Proxy             = new Proxy
          {
            Address  = source.Address,
            Password = source.Password,
            Port     = int.TryParse(source.Port, out port) ? port : -1,
            UserName = source.User
          },
          ProxyEnabled = source.Enabled
        };
      }

      // A null source gives a null configuration, so callers must check the result before using
      // it.
      return null;
    }
  }
}
