/*
 * Lists three severities for tool tip messages, with Message as the default value 0, then Warning
 * and Error.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations
{
    public enum MessageType
    {
        Message,
        Warning,
        Error
    }
}
