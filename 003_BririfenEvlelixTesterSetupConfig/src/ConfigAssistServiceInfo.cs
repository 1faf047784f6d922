using System;
using Bririfen.ExtendableServiceHost.Core.Interfaces;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension
{

    /// <summary>
    /// Provides extension info for _S ConfigAssistServiceWindows_ service.
    /// </summary>
    /// <seealso cref="IExtensionInfo" />
    public class ConfigAssistServiceInfo : IExtensionInfo
    {
        #region Constants

        /// <summary>
        /// Identifier of _S ConfigAssistServiceWindows_ service.
        /// </summary>
        private const string GuidString = "36AFF55D-C678-4E40-B8D1-6EB8C36BBCCD";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets or sets the extension id.
        /// </summary>
        /// <value>
        /// The extension id.
        /// </value>
        public Guid ExtensionId { get; set; } = new Guid(GuidString);

        #endregion Properties
    }

}
