// Stand-in for the Diagnosis Platform's diagnosis API (a licence server, not rebuilt): it always
// refuses. No start key is checked as valid, saved, read or downloaded.
using Evlelix.DiagnosisPlatform.Exceptions;

namespace Evlelix.DiagnosisPlatform
{
    public class Diagnosis
    {
        /// <summary>The application id of the diagnosis application on this stand-in.</summary>
        private const int AppIdXentry = 100;

        /// <summary>Answer of <see cref="CheckStartKeyValidityXD"/>: no licence, or it does not match.</summary>
        private const int NoLicenseOrNotMatch = 1;

        /// <summary>Answer of <see cref="DownloadAndSaveXdStartKey"/>: no key on the server.</summary>
        private const int NoKeyOnServer = 2;

        public void CheckStartKey(string startKey, int appId)
        {
            throw new DiagnosisStartKeyException($"The start key is not valid for app id '{appId}' on this system.");
        }

        public int CheckStartKeyValidityXD() => NoLicenseOrNotMatch;

        public int DownloadAndSaveXdStartKey() => NoKeyOnServer;

        public int GetAppIdXentry() => AppIdXentry;

        public StartKeyProperties GetStartKeyProperties(int appId)
        {
            throw new DiagnosisStartKeyException($"No start key is saved for app id '{appId}'.");
        }

        public void SaveStartKey(string startKey, int appId)
        {
            throw new DiagnosisStartKeyException($"The start key is not valid for app id '{appId}' on this system.");
        }
    }

    /// <summary>The properties of a saved start key.</summary>
    public class StartKeyProperties
    {
        public int AppId { get; set; }

        public string CreationDate { get; set; }

        public string ExpirationDate { get; set; }

        public string HardwareId { get; set; }

        public int Number { get; set; }

        public int PublicationVersion { get; set; }

        public string StartDate { get; set; }

        public string Value { get; set; }
    }
}
