using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager.Helpers
{
  /// <summary>
  /// Converts between the VCI settings of the contract and those of the VCI settings manager.
  /// </summary>
  internal static class VciSettingsExtensionMethods
  {
    public static SettingsVci ToContractVciSettings(this VciSettings source)
    {
      return new SettingsVci
      {
        Name         = source.Name,
        SerialNumber = source.SerialNumber,
        Type         = source.Type,
        VciInterface = source.VciInterface
      };
    }

    public static VciSettings ToVciManagerSettings(this SettingsVci source)
    {
      return new VciSettings(source.Name, source.SerialNumber, source.Type, source.VciInterface);
    }
  }
}
