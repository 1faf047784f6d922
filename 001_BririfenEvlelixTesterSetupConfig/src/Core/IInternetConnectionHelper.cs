/*
 * Reports internet connectivity as a bool through an awaitable Task.
 */
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public interface IInternetConnectionHelper
   {
      Task<bool> CheckForInternetConnectionAsync();
   }
}
