/*
 * Declares the start key operations: reading the app id, getting a start key object for an app id,
 * checking and saving a key string for an app id, checking overall validity, and downloading and
 * saving an Xd start key, which reports a StartKeyExitCode.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    public interface IDiagnosisApiWrapper
    {
        bool CheckStartKey(string startKey, int appId);

        StartKeyValidity CheckStartKeyValidity();

        StartKeyExitCode DownloadAndSaveXdStartKey();

        int GetAppId();

        StartKey GetStartKeyObject(int appId);

        void SaveStartKey(string startKey, int appId);
    }
}
