/*
 * Nine events that can be fired to drive the setup state machine.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine
{
    public enum Trigger
    {
        Configure,
        Skip,
        Cancel,
        Apply,
        Continue,
        Restart,
        ReInit,
        Exit,
        PreExit
    }
}
