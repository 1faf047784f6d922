using Newtonsoft.Json;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models
{
    /// <summary>
    /// The start key to <see cref="StartKeyPageModel"/>
    /// </summary>
    public class StartKey
    {
        /// <summary>
        /// Gets or sets the application id.
        /// </summary>
        public int AppId { get; set; }

        /// <summary>
        /// Gets or sets the creation date, Format: yyyy-mm-dd.
        /// </summary>
        public string CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the expiration date, Format: yyyy-mm-dd.
        /// </summary>
        public string ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the hardware id.
        /// </summary>
        public string HardwareId { get; set; }

        /// <summary>
        /// Gets or sets the license number.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the publication version.
        /// </summary>
        public int PublicationVersion { get; set; }

        /// <summary>
        /// Gets or sets the start date, Format: yyyy-mm-dd.
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets or sets the start key value encrypted.
        /// </summary>
        public string Value { get; set; }
    }
}
