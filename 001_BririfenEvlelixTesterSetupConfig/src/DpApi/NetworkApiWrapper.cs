/*
 * Wraps one lazily created platform Network object and converts its results into the program's own
 * proxy and vehicle-network objects, logging each call. Most members filter failures through
 * HandleException: it sends a SysMon error entry, logs by exception type, and returns true for
 * known types so the catch block runs, or false for any other type so the exception propagates
 * unchanged. The two boolean properties fall back to false on a handled error, while the other
 * members rethrow it as NetworkApiException. GetWebProxy builds on GetProxy and falls back to
 * WebRequest.DefaultWebProxy when no usable proxy comes back or building one fails.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Evlelix.DiagnosisPlatform;
using Evlelix.DiagnosisPlatform.Exceptions;
using Evlelix.DiagnosisPlatform.Proxy;
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    /// <summary>
    /// Process-wide singleton: the constructor is private, so Instance is the only way to obtain
    /// the wrapper and its single Network object.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NetworkApiWrapper : INetworkApiWrapper
    {
        /// <summary>
        /// The lazy initializer
        /// </summary>
        private static readonly Lazy<NetworkApiWrapper> LazyInitializer = new Lazy<NetworkApiWrapper>(() => new NetworkApiWrapper());

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<NetworkApiWrapper>();

        /// <summary>
        /// The network api
        /// </summary>
        private readonly Network networkApi;

        /// <summary>
        /// Runs once, on the first read of Instance. A NetworkSettingsException is logged as fatal
        /// and rethrown as NetworkApiException; any other exception type escapes unwrapped.
        /// Lazy&lt;T&gt; in its default mode caches an exception thrown by its factory, so every
        /// later read of Instance rethrows that same exception instead of retrying.
        /// </summary>
        private NetworkApiWrapper()
        {
            try
            {
                this.networkApi = new Network();
                Logger.Info("Initialized Network API successfully.");
            }
            catch (NetworkSettingsException exception)
            {
                Logger.Fatal("Failed initializing Network API.", exception);
                throw new NetworkApiException("Could not initialize NetworkApiWrapper class due to an internal error.", exception);
            }
        }
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static NetworkApiWrapper Instance
        {
            // Lazy<T> in its default mode is thread-safe, so concurrent first reads still create
            // only one wrapper.
            get { return LazyInitializer.Value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is airplane mode activated.
        /// </summary>
        /// <value><c>true</c> if this instance is airplane mode activated; otherwise, <c>false</c>.</value>
        public bool IsAirplaneModeActivated
        {
            get
            {
                try
                {
                    var result = this.networkApi.IsAirplaneModeActivated();
                    Logger.Debug($"Network API '{nameof(this.networkApi.IsAirplaneModeActivated)}' returned '{result}'");
                    return result;
                }
                catch (Exception ex) when (this.HandleException(ex, nameof(this.IsAirplaneModeActivated)))
                {
                    // A handled failure is reported as "not in airplane mode".
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is system online.
        /// </summary>
        /// <value><c>true</c> if this instance is system online; otherwise, <c>false</c>.</value>
        public bool IsSystemOnline
        {
            get
            {
                try
                {
                    // Online state comes from the platform's connectivity status indicator; a
                    // handled failure below is reported as offline.
                    var result = this.networkApi.GetNetworkConnectivityStatusIndicator();
                    Logger.Debug($"Network API '{nameof(this.networkApi.GetNetworkConnectivityStatusIndicator)}' returned '{result}'");
                    return result;
                }
                catch (Exception ex) when (this.HandleException(ex, nameof(this.networkApi.GetNetworkConnectivityStatusIndicator)))
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the xentry update service mode.
        /// </summary>
        /// <value>The xentry update service mode.</value>
        public int XentryUpdateServiceMode
        {
            get
            {
                try
                {
                    var result = this.networkApi.GetXentryUpdateServiceMode();
                    Logger.Debug($"Network API '{nameof(this.networkApi.GetXentryUpdateServiceMode)}' returned '{result}'");
                    return result;
                }
                catch (Exception ex) when (this.HandleException(ex, nameof(this.networkApi.GetXentryUpdateServiceMode)))
                {
                    // Unlike the two boolean properties, this one has no fallback value: a handled
                    // failure is rethrown as NetworkApiException.
                    throw new NetworkApiException("Error while setting vehicle network settings from DPAPI.", ex);
                }
            }
        }

        /// <inheritdoc />
        public DpApi.Objects.Proxy GetProxy(string url)
        {
            try
            {
                var proxy = this.networkApi.GetProxy(url);

                // The null-conditional operators let this trace run before the null check; for a
                // null proxy it logs just the colon.
                Logger.Trace($"Network API '{nameof(this.networkApi.GetProxy)}' returned '{proxy?.Address}:{proxy?.Port}'");

                // A null proxy is passed on as null, which GetWebProxy turns into the default
                // system proxy.
                if (proxy == null)
                {
                    return null;
                }

                // Copies the four fields into the program's own Proxy type, so callers never hold
                // the platform's proxy object.
                var dpApiProxy = new DpApi.Objects.Proxy
                {
                    Address = proxy.Address,
                    Password = proxy.Password,
                    Port = proxy.Port,
                    UserName = proxy.UserName
                };

                Logger.Debug($"Received proxy for url '{url}':" + Environment.NewLine + $"'{dpApiProxy.Address}:{dpApiProxy.Port}'");

                return dpApiProxy;
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.GetProxyConfiguration), url))
            {
                // Thrown only for exception types HandleException knows; GetWebProxy catches this
                // type and falls back to the default proxy.
                throw new NetworkApiException("Error while getting proxy configuration from DPAPI.", ex);
            }
        }

        /// <summary>
        /// Gets the proxy configuration.
        /// </summary>
        /// <returns>The proxy configuration.</returns>
        public Objects.ProxyConfiguration GetProxyConfiguration()
        {
            try
            {
                // The platform configuration is converted to the program's own ProxyConfiguration
                // before it is logged and returned.
                var configuration = this.networkApi.GetProxyConfiguration().ToProxyConfiguration();
                Logger.Trace($"Network API '{nameof(this.networkApi.GetProxyConfiguration)}' returned '{configuration.LazyDump()}'");
                return configuration;
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.GetProxyConfiguration)))
            {
                throw new NetworkApiException("Error while getting proxy configuration from DPAPI.", ex);
            }
        }

        /// <summary>
        /// Gets the vehicle network settings.
        /// </summary>
        /// <param name="publicKey">The public key.</param>
        /// <returns>The vehicle network settings.</returns>
        /// <exception cref="NetworkApiException">Error while gettings vehicle network settings from DPAPI.</exception>
        public NetworkSettings GetVehicleNetworkSettings(string publicKey)
        {
            try
            {
                // This method does not use HandleException, so its failures send no SysMon entry;
                // only the two exception types caught below are wrapped, and any other exception
                // propagates unchanged.
                var networkSettings = this.networkApi.GetVehicleNetworkSettings(publicKey).ToVehicleNetworkSettings();
                Logger.Trace($"Network API '{nameof(this.networkApi.GetVehicleNetworkSettings)}' returned '{networkSettings.LazyDump()}'");

                return networkSettings;
            }
            catch (NotConfiguredException ex)
            {
                // A missing configuration is logged at Info rather than as an error, yet callers
                // still receive a NetworkApiException and must tell it apart by its inner
                // exception.
                Logger.Info("VehicleNetworkSettings never configured by Network API.");
                throw new NetworkApiException("Could find configuration file for VehicleNetworkSettings.", ex);
            }
            catch (NetworkCoreException ex)
            {
                Logger.Warn("Error while getting vehicle network settings from DPAPI.", ex);
                throw new NetworkApiException("Error while getting vehicle network settings from DPAPI.", ex);
            }
        }

        /// <summary>
        /// Receives an IWebProxy object, which is configured via the WinHttp network settings.
        /// If WinHttp is not configured, the default {@link System.Net.WebRequest.DefaultWebProxy} will be returned.
        /// </summary>
        /// <param name="url">The proxy url.</param>
        /// <returns>A ready-to-use system wide used IWebProxy proxy object or {@link System.Net.WebRequest.DefaultWebProxy}.</returns>
        public IWebProxy GetWebProxy(string url)
        {
            try
            {
                // GetProxy may return null or throw NetworkApiException; both paths end in
                // WebRequest.DefaultWebProxy.
                var proxy = this.GetProxy(url);

                // A proxy with every field at its default counts as "not configured", the same as
                // a null proxy.
                if (proxy == null || this.IsEmptyProxy(proxy))
                {
                    return WebRequest.DefaultWebProxy;
                }

                ICredentials credentials = null;
                // Credentials are attached only when a non-blank user name exists; the password is
                // passed even if null or empty.
                if (!string.IsNullOrWhiteSpace(proxy.UserName))
                {
                    credentials = new NetworkCredential(proxy.UserName, proxy.Password);
                }

                var webProxy = new WebProxy(proxy.Address, proxy.Port);
                if (credentials != null)
                {
                    webProxy.Credentials = credentials;
                }

                return webProxy;
            }
            catch (Exception e) when (e is UriFormatException || e is NetworkApiException)
            {
                Logger.Error("Network API Wrapper threw an exception during creating a WebProxy", e);
                return WebRequest.DefaultWebProxy;
            }
        }

        /// <summary>
        /// Sets the proxy configuration.
        /// </summary>
        /// <param name="proxyConfiguration">The proxy configuration.</param>
        /// <returns></returns>
        /// <exception cref="NetworkApiException">Error while setting proxy configuration from DPAPI.</exception>
        public void SetProxyConfiguration(Objects.ProxyConfiguration proxyConfiguration)
        {
            try
            {
                // The program's configuration is converted to the platform type before the
                // platform call.
                this.networkApi.SetProxyConfiguration(proxyConfiguration.ToProxyConfiguration());
                Logger.Trace($"Network API '{nameof(this.networkApi.SetProxyConfiguration)}' executed successfully.'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.SetProxyConfiguration), proxyConfiguration.ToString()))
            {
                throw new NetworkApiException("Error while setting proxy configuration from DPAPI.", ex);
            }
        }

        /// <summary>
        /// Sets the vehicle network settings.
        /// </summary>
        /// <param name="networkSettings">The network settings.</param>
        /// <exception cref="NetworkApiException">Error while setting vehicle network settings from DPAPI.</exception>
        public void SetVehicleNetworkSettings(NetworkSettings networkSettings)
        {
            try
            {
                // Logged before the platform call, so the attempted settings appear in the trace
                // even when the call fails.
                Logger.Trace("Setting NetworkSettings with Network API: " + networkSettings.LazyDump());
                this.networkApi.SetVehicleNetworkSettings(networkSettings.ToVehicleNetworkSettings());
                Logger.Trace($"Network API '{nameof(this.networkApi.SetVehicleNetworkSettings)}' executed successfully.");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.SetVehicleNetworkSettings), networkSettings.ToString()))
            {
                throw new NetworkApiException("Error while setting vehicle network settings from DPAPI.", ex);
            }
        }

        /// <summary>
        /// Handles exceptions thrown by the DPAPI or internally.
        /// </summary>
        /// <param name="exception">The exception thrown.</param>
        /// <param name="callerName">Name of the caller.</param>
        /// <param name="parameter">The parameter given to the caller.</param>
        /// <returns>True if the exception could be handled.</returns>
        private bool HandleException(Exception exception, string callerName, string parameter = null)
        {
            // The SysMon error entry is sent for every exception, including unknown types for
            // which this method then returns false.
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
            {
                Function = SysMonFunction.Error,
                ErrorCode = SysMonErrorCode.DpApiError
            });

            // C# rejects a pattern case that an earlier case already covers, so if the specific
            // network exceptions derive from NetworkCoreException, that base case has to stay
            // last.
            switch (exception)
            {
                // A NullReferenceException counts as known, so it is swallowed or wrapped like a
                // platform error instead of propagating.
                case NullReferenceException nullReferenceException:
                    Logger.Error($"Network API '{callerName}' error occurred, because the instance is not set.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + nullReferenceException.StackTrace);
                    break;
                case NetworkSettingsException networkSettingsException:
                    Logger.Error($"Network API '{callerName}' error occurred during writing or reading the settings file.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + networkSettingsException.StackTrace);
                    break;
                case NetworkRegistryException networkRegistryException:
                    Logger.Error($"Network API '{callerName}' error occurred during reading the Windows Registry.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + networkRegistryException.StackTrace);
                    break;
                case NetworkSetupApiException networkSetupApiException:
                    Logger.Error($"Network API '{callerName}' error occurred during using the SetupApi.dll.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + networkSetupApiException.StackTrace);
                    break;
                case NetworkProxyConfigException networkProxyConfigException:
                    Logger.Error($"Network API '{callerName}' error occurred during reading or writing the proxy settings.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + networkProxyConfigException.StackTrace);
                    break;
                case NetworkPlatformException networkPlatformException:
                    Logger.Error($"Network API '{callerName}' error occurred because a method was called on the wrong platform.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + networkPlatformException.StackTrace);
                    break;
                case NetworkCoreException coreException:
                    Logger.Error($"Network API '{callerName}' error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + coreException.StackTrace);
                    break;
                // Unknown exception types are logged with the caller's parameter and the full
                // exception; returning false makes the caller's filter fail, so the exception
                // propagates with its original stack.
                default:
                    var parameterText = string.IsNullOrEmpty(parameter) ? string.Empty : $"with parameter '{parameter}' ";
                    Logger.Error($"Network API '{callerName}' {parameterText}threw an exception.", exception);
                    return false;
            }

            // True tells the caller's exception filter to enter its catch block.
            return true;
        }

        /// <summary>
        /// Checks whether the given DpApi.Objects.Proxy object is set/empty or not.
        /// </summary>
        /// <param name="proxy">The object to check.</param>
        /// <returns>True if the object is empty, otherwise false.</returns>
        private bool IsEmptyProxy(DpApi.Objects.Proxy proxy)
        {
            // All four fields must be at their defaults; a proxy with only a port or only a user
            // name set is not empty and goes on to WebProxy creation.
            return proxy.Address == null && proxy.Port == 0 && proxy.UserName == null && proxy.Password == null;
        }
    }
}
