/*
 * Six states of the setup state machine, from Init to Exit.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine
{
    public enum SetupState
    {
        Init,
        Current,
        ValidateApply,
        ValidateSkip,
        Next,
        Exit,
    }
}
