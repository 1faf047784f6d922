using System.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
    /// <summary>
    /// File system helpers.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Creates the directory unless it exists already (or the path names none).
        /// </summary>
        public static void CheckAndCreateDirectory(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }
    }
}
