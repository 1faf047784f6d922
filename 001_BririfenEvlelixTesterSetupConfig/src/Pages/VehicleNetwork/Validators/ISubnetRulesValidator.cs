/*
 * Single check of the custom subnet rules, returning true or false.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Validators
{
    public interface ISubnetRulesValidator
    {
        bool CheckCustomSubnetRules();
    }
}
