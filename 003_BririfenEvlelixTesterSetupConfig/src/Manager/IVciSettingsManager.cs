/*
 * Reads VCI settings from a path and writes them back to one, with Save reporting success as a
 * bool.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
  internal interface IVciSettingsManager
  {
    VciSettings Load(string   path);
    bool        Save(string path, VciSettings settings);
  }
}
