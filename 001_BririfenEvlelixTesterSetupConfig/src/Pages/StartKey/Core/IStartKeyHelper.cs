/*
 * Reads and applies a start key for an application id, reports its validity, and exposes the
 * config assistant's own app id plus the hardware and system ids.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core
{
    public interface IStartKeyHelper
    {
        void ApplyStartKey(string startKey, int appId);
        StartKeyValidity CheckStartKeyValidity();
        int GetConfigAssistAppId();
        string GetHardwareId();
        string GetSystemId();
        Models.StartKey ReadStartKey(int appId);
    }
}
