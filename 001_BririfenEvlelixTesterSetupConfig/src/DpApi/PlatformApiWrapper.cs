using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Evlelix.DiagnosisPlatform;
using Evlelix.DiagnosisPlatform.Exceptions;
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    internal class PlatformApiWrapper : IPlatformApiWrapper
    {
        /// <summary>
        /// The lazy initializer
        /// </summary>
        private static readonly Lazy<PlatformApiWrapper> LazyInitializer = new Lazy<PlatformApiWrapper>(() => new PlatformApiWrapper());

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<PlatformApiWrapper>();

        /// <summary>
        /// The platform api
        /// </summary>
        private readonly Platform platformApi;

        private PlatformApiWrapper()
        {
            platformApi = new Platform();
            Logger.Info("Initialized Platform API successfully.");
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static PlatformApiWrapper Instance
        {
            get { return LazyInitializer.Value; }
        }

        /// <summary>
        /// Checks the current Platform if the execution is done on the right Pad/PC according to the current Application Mode.
        /// </summary>
        /// <param name="applicationMode">The current application mode.</param>
        public void CheckCurrentPlatform(ConfigAssistMode applicationMode)
        {
            string currentPlatform = null;

            try
            {
                currentPlatform = platformApi.GetPlatformName();
                Logger.Debug($"Platform API 'GetPlatformName' returned '{currentPlatform}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetPlatformName), applicationMode.ToString()))
            {
            }

            if (applicationMode.IsXdPadExcludingRecovery())
            {
                if (currentPlatform != null && currentPlatform.Equals("OpenShell", StringComparison.Ordinal))
                {
                    Logger.Warn($"Platform API recognized the current platform as {currentPlatform} but the current Application Mode is {applicationMode}.");
                }
            }
        }

        /// <summary>
        /// Gets the country ISO.
        /// </summary>
        /// <returns>The country ISO.</returns>
        public string GetCountryIso()
        {
            var countryIso = CultureInfo.CurrentCulture.Name;

            try
            {
                countryIso = this.platformApi.GetCountryISO();
                Logger.Debug($"Platform API 'GetCountryISO' returned '{countryIso}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetCountryISO)))
            {
                // nothing to to, because 'countryIso' is alread set to the default Culture.
            }

            return countryIso;
        }

        /// <summary>
        /// Gets the culture information.
        /// </summary>
        /// <returns>The culture information.</returns>
        public CultureInfo GetCultureInfo()
        {
            CultureInfo result = null;
            try
            {
                var languageCode = platformApi.GetLanguageISO();
                Logger.Debug($"Platform API 'GetLanguageISO' returned '{languageCode}'");

                if (!string.IsNullOrWhiteSpace(languageCode))
                {
                    result = CultureInfo.CreateSpecificCulture(languageCode);
                }
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetLanguageISO)))
            {
                // nothing to to, because the 'result' is set to 'null'.
            }
            return result;
        }

        /// <summary>
        /// Gets the hardware identifier.
        /// </summary>
        /// <returns>The hardware identifier.</returns>
        public string GetHardwareId()
        {
            var hardwareId = string.Empty;
            try
            {
                hardwareId = platformApi.GetHardwareId();
                Logger.Debug($"Platform API 'GetHardwareId' returned '{hardwareId}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetHardwareId)))
            {
                // nothing to to, because the 'hardwareId' stays empty
            }

            return hardwareId;
        }

        /// <summary>
        /// Gets a value indicating whether the current platform is a XentryPad (XenrtyDiagnosisPad or XenrtyDiagnosisPad2).
        /// </summary>
        /// <returns>The value <c>true</c> if the current platform is XentryPad, otherwise <c>false</c>.</returns>
        public bool GetIsCurrentPlatformXentryPad()
        {
            var isXentryPad = false;
            try
            {
                var currentPlattform = this.platformApi.GetPlatformName();
                Logger.Debug($"Platform API 'GetPlatformName' returned '{currentPlattform}'");
                isXentryPad = XdPadPlatforms.Any(x => string.Equals(x, currentPlattform, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetPlatformName)))
            {
                // Nothing to do
            }

            return isXentryPad;
        }

        /// <summary>
        /// Gets the Unique System Id.
        /// </summary>
        /// <returns>The System Id.</returns>
        public string GetSystemId()
        {
            var systemId = string.Empty;
            try
            {
                systemId = platformApi.GetSystemId();
                Logger.Debug($"Platform API 'GetSystemId' returned systemId '{systemId}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.platformApi.GetSystemId)))
            {
                // nothing to to, because the 'systemId' stays empty
            }

            return systemId;
        }

        /// <summary>
        /// The XdPad platforms.
        /// </summary>
        private static readonly string[] XdPadPlatforms = { "XENTRY Diagnosis Pad", "XENTRY Diagnosis Pad 2" };

        /// <summary>
        /// Handles exceptions thrown by the DPAPI or internally.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="callerName">Name of the caller.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>true if handled the exception successfully</returns>
        private bool HandleException(Exception exception, string callerName, string parameter = null)
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
            {
                Function = SysMonFunction.Error,
                ErrorCode = SysMonErrorCode.DpApiError
            });

            switch (exception)
            {
                case NullReferenceException nullReferenceException:
                    Logger.Error($"Platform API '{callerName}' instance is not set.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + nullReferenceException.StackTrace);
                    break;
                case PlatformSimulationException simulationException:
                    Logger.Error($"Platform API '{callerName}' simulation error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + simulationException.StackTrace);
                    break;
                case PlatformSystemInfoException systemInfoException:
                    Logger.Error($"Platform API '{callerName}' system information error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + systemInfoException.StackTrace);
                    break;
                case PlatformCoreException coreException:
                    Logger.Error($"Platform API '{callerName}' error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + coreException.StackTrace);
                    break;
                default:
                    var parameterText = string.IsNullOrEmpty(parameter) ? string.Empty : $"with parameter '{parameter}' ";
                    Logger.Error($"Platform API '{callerName}' {parameterText}threw an exception.", exception);
                    return false;
            }

            return true;
        }
    }
}
