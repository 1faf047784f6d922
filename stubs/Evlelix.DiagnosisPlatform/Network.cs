// Stand-in for the Diagnosis Platform's network API (a host, not rebuilt): it keeps what is set
// (proxy configuration, vehicle network settings) in the platform's state under the user's temp
// folder and returns it; the secrets of the vehicle network settings come back encrypted with the
// public key the caller passes.
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Evlelix.DiagnosisPlatform.Enumerations;
using Evlelix.DiagnosisPlatform.Exceptions;
using Evlelix.DiagnosisPlatform.Proxy;
using Evlelix.DiagnosisPlatform.VehicleNetworkSettings.Objects;

namespace Evlelix.DiagnosisPlatform
{
    public class Network
    {
        internal const string AirplaneModeName = "AirplaneMode";
        internal const string ProxyConfigurationName = "ProxyConfiguration";
        internal const string VehicleNetworkSettingsName = "VehicleNetworkSettings";
        internal const string XusModeName = "XentryUpdateServiceMode";

        public Network()
        {
            try
            {
                System.IO.Directory.CreateDirectory(StateStore.Folder);
            }
            catch (Exception ex) when (StateStore.IsStoreError(ex))
            {
                throw new NetworkSettingsException($"The settings folder '{StateStore.Folder}' can't be created.", ex);
            }
        }

        public bool GetNetworkConnectivityStatusIndicator() => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>Gets the proxy of the kept configuration when it is enabled, else null.</summary>
        public Proxy.Proxy GetProxy(string url)
        {
            var configuration = this.GetProxyConfiguration();
            return configuration?.ProxyEnabled == true ? configuration.Proxy : null;
        }

        public ProxyConfiguration GetProxyConfiguration() =>
            Read(ProxyConfigurationName, new ProxyConfiguration { Proxy = new Proxy.Proxy() }, (m, e) => new NetworkProxyConfigException(m, e));

        /// <summary>Gets the kept vehicle network settings, the proxy password encrypted with the public key.</summary>
        /// <exception cref="NotConfiguredException">The settings were never set.</exception>
        public NetworkSettings GetVehicleNetworkSettings(string publicKeyPem)
        {
            NetworkSettings settings;
            try
            {
                if (!StateStore.TryRead(VehicleNetworkSettingsName, out settings))
                {
                    throw new NotConfiguredException("The vehicle network settings were never set.");
                }
            }
            catch (Exception ex) when (StateStore.IsStoreError(ex))
            {
                throw new NetworkSettingsException("The vehicle network settings can't be read.", ex);
            }

            var proxySettings = settings?.LanSettings?.ProxySettings;
            if (!string.IsNullOrEmpty(proxySettings?.Password))
            {
                try
                {
                    proxySettings.Password = PublicKeyEncryptor.Encrypt(publicKeyPem, proxySettings.Password);
                }
                catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is IndexOutOfRangeException)
                {
                    throw new NetworkCoreException("The public key is not a valid RSA public key in PEM form.", ex);
                }
            }

            return settings;
        }

        public int GetXentryUpdateServiceMode() =>
            (int)Read(XusModeName, XusMode.deactivated, (m, e) => new NetworkSettingsException(m, e));

        public bool IsAirplaneModeActivated() =>
            Read(AirplaneModeName, false, (m, e) => new NetworkSettingsException(m, e));

        public void SetProxyConfiguration(ProxyConfiguration configuration) =>
            Write(ProxyConfigurationName, configuration, (m, e) => new NetworkProxyConfigException(m, e));

        public void SetVehicleNetworkSettings(NetworkSettings settings) =>
            Write(VehicleNetworkSettingsName, settings, (m, e) => new NetworkSettingsException(m, e));

        /// <summary>Reads the kept value, or the default when none was kept.</summary>
        internal static T Read<T>(string name, T defaultValue, Func<string, Exception, Exception> error)
        {
            try
            {
                return StateStore.TryRead(name, out T value) ? value : defaultValue;
            }
            catch (Exception ex) when (StateStore.IsStoreError(ex))
            {
                throw error($"The setting '{name}' can't be read.", ex);
            }
        }

        private static void Write<T>(string name, T value, Func<string, Exception, Exception> error)
        {
            try
            {
                StateStore.Write(name, value);
            }
            catch (Exception ex) when (StateStore.IsStoreError(ex))
            {
                throw error($"The setting '{name}' can't be written.", ex);
            }
        }
    }
}
