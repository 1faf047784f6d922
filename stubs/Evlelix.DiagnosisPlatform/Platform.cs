// Stand-in for the Diagnosis Platform's platform API (a host, not rebuilt): it names the platform
// "OpenShell" and answers the culture and the ids of this machine.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evlelix.DiagnosisPlatform
{
    public class Platform
    {
        public string GetCountryISO() => RegionInfo.CurrentRegion.TwoLetterISORegionName;

        /// <summary>Gets a stable id of this machine: the start of the SHA-256 hash of its name.</summary>
        public string GetHardwareId()
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant()));
                return string.Concat(hash.Take(8).Select(b => b.ToString("X2")));
            }
        }

        public string GetLanguageISO()
        {
            var culture = CultureInfo.CurrentUICulture;
            return culture.Equals(CultureInfo.InvariantCulture) ? string.Empty : culture.TwoLetterISOLanguageName;
        }

        public string GetPlatformName() => "OpenShell";

        public string GetSystemId() => Environment.MachineName;
    }
}
