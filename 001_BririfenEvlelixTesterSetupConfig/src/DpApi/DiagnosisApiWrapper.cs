using System;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;
using Evlelix.DiagnosisPlatform;
using Evlelix.DiagnosisPlatform.Exceptions;
using StartKey = Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.StartKey;
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    /// <summary>
    /// This class represents a wrapper over the DPAPI (Diagnosis framework) object.
    /// </summary>
    public class DiagnosisApiWrapper : IDiagnosisApiWrapper
    {
        /// <summary>
        /// The lazy initializer
        /// </summary>
        private static readonly Lazy<DiagnosisApiWrapper> LazyInitializer = new Lazy<DiagnosisApiWrapper>(() => new DiagnosisApiWrapper());

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<DiagnosisApiWrapper>();

        /// <summary>
        /// The diagnosis API
        /// </summary>
        private readonly Diagnosis diagnosisApi;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosisApiWrapper"/> class.
        /// </summary>
        private DiagnosisApiWrapper()
        {
            diagnosisApi = new Diagnosis();
            Logger.Info("Initialized Diagnosis API successfully.");
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static DiagnosisApiWrapper Instance
        {
            get { return LazyInitializer.Value; }
        }

        /// <summary>
        ///  Checks the startKey with the method CheckStartKey from the DPAPI.DiagnosisAPI.
        /// </summary>
        /// <param name="startKey">The start key.</param>
        /// <param name="appId">The application id.</param>
        /// <returns>
        ///  Returns true if the startKey is valid.
        /// </returns>
        public bool CheckStartKey(string startKey, int appId)
        {
            try
            {
                this.diagnosisApi.CheckStartKey(startKey, appId);
                Logger.Debug("Diagnosis API 'CheckStartKey' executed successfully.'");
                return true;
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.CheckStartKey), $"startKey '{startKey}', appId '{appId}'"))
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the validity of the startkey by calling the diagnosis API method CheckStartKeyValidityXD.
        /// </summary>
        /// <returns>
        /// Returns the <see cref="StartKeyValidity"/>.
        /// </returns>
        public StartKeyValidity CheckStartKeyValidity()
        {
            var startKeyStatus = StartKeyValidity.NoLicenseOrNotMatch;

            try
            {
                startKeyStatus = (StartKeyValidity)diagnosisApi.CheckStartKeyValidityXD();
                Logger.Debug($"Diagnosis API '{nameof(this.diagnosisApi.CheckStartKeyValidityXD)}' returned '{startKeyStatus} ({(int)startKeyStatus})'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.diagnosisApi.CheckStartKeyValidityXD)))
            {
                // nothing to to, because the 'startKeyStatus' is already set to 'NoLicenseOrNotMatch'
            }

            return startKeyStatus;
        }

        /// <summary>
        /// Request a StartKey by calling the diagnosis API method DownloadAndSaveXdStartKey.
        /// </summary>
        public StartKeyExitCode DownloadAndSaveXdStartKey()
        {
            StartKeyExitCode result;
            try
            {
                result = (StartKeyExitCode)diagnosisApi.DownloadAndSaveXdStartKey();
                Logger.Debug($"Diagnosis API '{nameof(this.diagnosisApi.DownloadAndSaveXdStartKey)}' returned '{result} ({(int)result})'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.diagnosisApi.DownloadAndSaveXdStartKey)))
            {
                result = StartKeyExitCode.ResponseSystemError;
            }

            return result;
        }

        /// <summary>
        /// Gets the application identifier.
        /// </summary>
        /// <returns>
        /// The application id.
        /// </returns>
        public int GetAppId()
        {
            var appId = 0;
            try
            {
                appId = diagnosisApi.GetAppIdXentry();
                Logger.Debug($"Diagnosis API '{nameof(this.diagnosisApi.GetAppIdXentry)}' returned appId '{appId}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.diagnosisApi.GetAppIdXentry)))
            {
                // nothing to to, because the 'appId' stays '0'
            }

            return appId;
        }

        /// <summary>
        /// Gets the start key.
        /// </summary>
        /// <param name="appId">The application id.</param>
        /// <returns>
        /// The internal <see cref="StartKey"/> representation.
        /// </returns>
        public StartKey GetStartKeyObject(int appId)
        {
            StartKey internalStartKeyObject = null;
            try
            {
                var dpapiStartKeyObject = this.diagnosisApi.GetStartKeyProperties(appId);
                internalStartKeyObject = new StartKey
                {
                    AppId = dpapiStartKeyObject.AppId,
                    CreationDate = dpapiStartKeyObject.CreationDate,
                    ExpirationDate = dpapiStartKeyObject.ExpirationDate,
                    HardwareId = dpapiStartKeyObject.HardwareId,
                    Number = dpapiStartKeyObject.Number,
                    PublicationVersion = dpapiStartKeyObject.PublicationVersion,
                    StartDate = dpapiStartKeyObject.StartDate,
                    Value = dpapiStartKeyObject.Value
                };

                Logger.Debug($"Diagnosis API '{nameof(this.diagnosisApi.GetStartKeyProperties)}' returned '{internalStartKeyObject.Value}'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.diagnosisApi.GetStartKeyProperties), appId.ToString()))
            {
                // nothing to to, because the 'internalStartKeyObject' stays empty.
            }

            return internalStartKeyObject;
        }

        /// <summary>
        /// Saves the start key.
        /// </summary>
        /// <param name="startKey">The start key.</param>
        /// <param name="appId">The application id.</param>
        public void SaveStartKey(string startKey, int appId)
        {
            try
            {
                diagnosisApi.SaveStartKey(startKey, appId);
                Logger.Debug("Diagnosis API 'SaveStartKey' executed successfully.'");
            }
            catch (Exception ex) when (this.HandleException(ex, nameof(this.SaveStartKey), $"startKey '{startKey}', appId '{appId}'"))
            {
                // Nothing to do
            }
        }

        /// <summary>
        /// Handles exceptions thrown by the DPAPI or internally.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="callerName">Name of the caller.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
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
                    Logger.Error($"Diagnosis API '{callerName}' instance is not set.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + nullReferenceException.StackTrace);
                    break;
                case DiagnosisSimulationException simulationException:
                    Logger.Error($"Diagnosis API '{callerName}' simulation error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + simulationException.StackTrace);
                    break;
                case DiagnosisStartKeyException startKeyException:
                    Logger.Error($"Diagnosis API '{callerName}' StartKey related error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + startKeyException.StackTrace);
                    break;
                case DiagnosisConfigurationException configurationException:
                    Logger.Error($"Diagnosis API '{callerName}' Configuration related error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + configurationException.StackTrace);
                    break;
                case DiagnosisCoreException coreException:
                    Logger.Error($"Diagnosis API '{callerName}' error occurred.");
                    Logger.Trace("StackTrace:" + Environment.NewLine + coreException.StackTrace);
                    break;
                default:
                    var parameterText = string.IsNullOrEmpty(parameter) ? string.Empty : $"with parameter '{parameter}' ";
                    Logger.Error($"Diagnosis API '{callerName}' {parameterText}threw an exception.", exception);
                    return false;
            }

            return true;
        }
    }
}
