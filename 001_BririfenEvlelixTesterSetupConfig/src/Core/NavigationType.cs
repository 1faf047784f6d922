/*
 * Two navigation kinds; Config is 0 and the default value.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum NavigationType
   {
      Config,

      Pages
   }
}
