/*
 * States of a connection check; None is 0 and so the default value.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum CheckConnectionState
   {
      None = 0,

      Success,

      Failure,

      InProgress,

      Warning,

      Unknown
   }
}
