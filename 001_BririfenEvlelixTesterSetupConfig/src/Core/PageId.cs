/*
 * Page identifiers: Init to Vci take the implicit values 0 to 6, and the members after them are
 * set explicitly.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum PageId
   {
      Init,

      SupplyOverview,

      Connections,

      TesterInformation,

      Network,

      StartKey,

      Vci,

      OnlineUpdate = 8,

      FinalOverview = 10,

      /// <summary>
      /// 9 is declared after 10, so sorting by value puts VehicleNetwork before FinalOverview. Exit
      /// follows TipsAndTricks and is 12.
      /// </summary>
      VehicleNetwork = 9,

      TipsAndTricks = 11,

      Exit
   }
}
