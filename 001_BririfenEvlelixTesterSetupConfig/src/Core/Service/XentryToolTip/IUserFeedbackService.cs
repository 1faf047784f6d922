/*
 * Declares a two-step flow: CreateMessage builds a tool tip message from a message type and the
 * names of a title resource and a text resource, and ShowMessage takes that message together with
 * a file name.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip
{
    public interface IUserFeedbackService
    {
        XentryToolTipMessage CreateMessage(MessageType type, string titleResourceName, string textResourceName);

        void ShowMessage(XentryToolTipMessage message, string fileName);
    }
}
