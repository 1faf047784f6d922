using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey
{
    /// <summary>
    /// Reads the ids and the start key of this system and applies a start key, each through the
    /// diagnosis or platform API wrapper. The platform decides whether a key is valid.
    /// </summary>
    public class StartKeyHelper : IStartKeyHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger<StartKeyHelper>();
        private readonly IDiagnosisApiWrapper diagnosisApiWrapper;
        private readonly IPlatformApiWrapper platformApiWrapper;

        public StartKeyHelper(IDiagnosisApiWrapper diagnosisApiWrapper, IPlatformApiWrapper platformApiWrapper)
        {
            this.diagnosisApiWrapper = diagnosisApiWrapper;
            this.platformApiWrapper = platformApiWrapper;
        }

        /// <summary>
        /// Saves the start key only when the platform has accepted it; a refused key raises a
        /// <see cref="StartKeyException"/>.
        /// </summary>
        public void ApplyStartKey(string startKey, int appId)
        {
            if (!diagnosisApiWrapper.CheckStartKey(startKey, appId))
            {
                Logger.Error($"The start key for app id '{appId}' was refused.");
                throw new StartKeyException(
                    Resources.Common_Error,
                    Resources.StartKey_Error_License_Invalid,
                    Resources.StartKey_Error_License_Invalid_Comment,
                    ErrorCode.StartKey_Unknown);
            }

            diagnosisApiWrapper.SaveStartKey(startKey, appId);
        }

        public StartKeyValidity CheckStartKeyValidity()
        {
            return diagnosisApiWrapper.CheckStartKeyValidity();
        }

        public int GetConfigAssistAppId()
        {
            return diagnosisApiWrapper.GetAppId();
        }

        public string GetHardwareId()
        {
            return platformApiWrapper.GetHardwareId();
        }

        public string GetSystemId()
        {
            return platformApiWrapper.GetSystemId();
        }

        public Models.StartKey ReadStartKey(int appId)
        {
            return diagnosisApiWrapper.GetStartKeyObject(appId);
        }
    }
}
