/*
 * States of the import section; Unconfigured is 0 and the default.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import
{
   public enum ImportConfigSubState
   {
      Unconfigured,

      Hidden,

      Successful,

      Error
   }
}
