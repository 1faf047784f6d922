/*
 * Modes the assistant runs in, with fixed integer values.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum ConfigAssistMode
   {
      XdPadWithXdVci = 0,
      OpenShellWithUnknownVci = 1,
      OpenShellWithXdVci = 2,

      /// <summary>
      /// 3 + 1 evaluates to 4, so no member has the value 3.
      /// </summary>
      OpenShellWithoutVci = 3 + 1,

      XdPadRecovery = 5,

      OpenShellWithoutRelease = 6,

      BasisSetupMSI = 7,

      XdPad2WithXdVci = 8
   }
}
