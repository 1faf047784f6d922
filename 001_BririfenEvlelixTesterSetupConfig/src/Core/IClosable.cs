/*
 * Lets a caller close an object without knowing its concrete type.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public interface IClosable
   {
      void Close();
   }
}
