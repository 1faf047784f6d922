/*
 * Carries the settings for one ExecutableFileHelper run; by default the path and arguments are
 * empty, it does not wait, the window is hidden and the working directory is the current one.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers
{
    public class ExecutableFileHelperOptions
    {
        #region "Constans"

        /// <summary>
        /// A relative "." makes the file-existence check and the start resolve against the current
        /// directory.
        /// </summary>
        public const string LocalFolderPath = ".";

        #endregion
        #region "Properties"

        public string Arguments { get; set; } = string.Empty;
        public string FilePath { get; set; } = string.Empty;
        public bool IsCommand { get; set; }
        public bool IsWaitForExit { get; set; }
        public bool IsVisible { get; set; }
        public string WorkingDirectory { get; set; } = LocalFolderPath;

        #endregion
        #region "Methods"

        /// <summary>
        /// Gives the text that ExecuteProcess writes to the log before each start.
        /// </summary>
        public override string ToString()
        {
            return $"WorkingDirectory '{WorkingDirectory}', FilePath '{FilePath}', Arguments '{Arguments}', " +
                   $"IsCommand '{IsCommand}', IsVisible '{IsVisible}', IsWaitForExit '{IsWaitForExit}'";
        }

        #endregion
    }
}
