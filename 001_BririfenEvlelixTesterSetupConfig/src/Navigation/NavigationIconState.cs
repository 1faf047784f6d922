/*
 * States of a navigation icon: Inactive is the default value 0, then Finished and InProgress.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    public enum NavigationIconState
    {
        Inactive,
        Finished,
        InProgress
    }
}
