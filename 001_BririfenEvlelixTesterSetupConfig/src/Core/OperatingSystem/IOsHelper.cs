/*
 * Operating-system helpers that capture a screen region to a file, build a file path and start a
 * process with arguments.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem
{
   public interface IOsHelper
   {
      void CreateScreenshotFileFromSelection(string screenshotFile, int left, int top, int width, int height);

      string GetFilePath(string path, string fileName);

      void RunProcess(string fileName, string arguments);
   }
}
