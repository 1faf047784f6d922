/*
 * Wraps a platform server configuration. AllowRedirect, Id and Name are read live from the wrapped
 * object, while the addresses are held as a converted, separately settable list.
 */
using Evlelix.DiagnosisPlatform.ApplicationServer;
using System.Collections.Generic;
using System.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects
{
    public class Configuration
    {
        #region Fields

        private readonly global::Evlelix.DiagnosisPlatform.ApplicationServer.Configuration configuration;

        #endregion

        #region Ctor

        public Configuration(global::Evlelix.DiagnosisPlatform.ApplicationServer.Configuration configuration)
        {
            this.configuration = configuration;

            // The configuration argument is dereferenced here, so it must not be null. A null
            // address array leaves Addresses null.
            Addresses = configuration.Adresses?.Select(a => a.ToAddress()).ToList();
        }

        #endregion

        #region Properties

        public IReadOnlyList<CustomAddress> Addresses { get; set; }

        public bool AllowRedirect => configuration.AllowRedirect;

        public int Id => configuration.Id;

        public string Name => configuration.Name;

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty list instead of null when Addresses is null.
        /// </summary>
        public List<CustomAddress> GetAlternateAddresses() => Addresses?.Where(a => a.IsAlternative).ToList() ?? new List<CustomAddress>();

        public int GetNextFreeCustomAddressId()
        {
            return configuration.GetNextFreeCustomAddressId();
        }

        #endregion
    }
}
