/*
 * Access to the support tool: its e-mail and enabled state, preparation of message text, and
 * starting the tool.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool
{
   public interface ISupportToolHandling
   {
      string GetSupportToolEmail { get; }

      bool IsSupportToolEnabled { get; }

      bool IsSupportToolEnabledAndExecutable { get; }

      string PrepareTextMessage(string messageText);

      void StartSupportTool();
   }
}
