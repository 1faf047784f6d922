/*
 * Declares the connections page's Init and Save calls, plus import and export of its
 * ConfigXdPad2Button configuration.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    public interface IConnectionsPageViewModel
    {
        ConfigXdPad2Button ExportConfig();

        void ImportConfig(ConfigXdPad2Button config);

        void Init();

        void Save();
    }
}
