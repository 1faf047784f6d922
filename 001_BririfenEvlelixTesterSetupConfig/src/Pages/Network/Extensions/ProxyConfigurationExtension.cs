/*
 * Converts a proxy configuration into a settings proxy, copying its flags, auto-config address and
 * bypass list, plus server address, port and credentials when a server entry is present. A null
 * source yields a settings proxy holding only its default values.
 */
using System.Net.Sockets;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Extensions
{
    internal static class ProxyConfigurationExtension
    {
        public static SettingsProxy ToSettingsProxy(this ProxyConfiguration source)
        {
            SettingsProxy proxy;

            if (source == null)
            {
                proxy = new SettingsProxy();
            }
            else
            {
                proxy = new SettingsProxy
                {
                    UseAutoConfig = source.AutoConfigEnabled,
                    AutoConfigUrl = source.AutoConfigUrl,
                    AutoRecognizeSettings = source.AutoDetect,
                    Override = source.BypassList,
                    RouteLocalAddresses = source.BypassOnLocal,
                    Enabled = source.ProxyEnabled
                };

                // Without a server entry, address, port, user and password keep the settings proxy
                // defaults; here null strings become empty and the port becomes text, so 8080
                // turns into "8080".
                if (source.Proxy != null)
                {
                    proxy.Address = source.Proxy.Address ?? string.Empty;
                    proxy.Password = source.Proxy.Password ?? string.Empty;
                    proxy.Port = source.Proxy.Port.ToString();
                    proxy.User = source.Proxy.UserName ?? string.Empty;
                }
            }

            return proxy;
        }
    }
}
