/*
 * Three navigation directions: an initial Start, then Forward or Backward.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine
{
    public enum Direction
    {
        Start,
        Forward,
        Backward
    }
}
