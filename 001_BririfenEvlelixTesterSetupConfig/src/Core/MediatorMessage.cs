/*
 * Message kinds for a mediator, covering navigation commands, wait-message control, import and
 * export, and status updates. Values are implicit from 0, so ConfigureCommand is the default.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum MediatorMessage
   {
      ConfigureCommand,

      HomeCommand,

      ApplyCommand,

      SkipCommand,

      ApplyBackCommand,

      SkipBackCommand,

      ApplyToCommand,

      SkipToCommand,

      ExitCommand,

      Navigation,

      UpdateNavigationSelection,

      UpdateNavigationStatus,

      ImportConfig,

      ShowWaitMessage,

      CloseWaitMessage,

      ExportConfig,

      ExportConfigReopen,
      ExportConfigOpen,

      SetSkipAndApplyButtonsEnabled,

      BackendServerCheckRefreshed,

      MainWindowClosing,

      LoadedHardwareId
   }
}
