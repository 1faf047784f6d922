/*
 * One row of the supply list: a counter label and its description.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview
{
    internal class SupplyOverviewItem
    {
        public string Counter { get; set; }

        public string Description { get; set; }
    }
}
