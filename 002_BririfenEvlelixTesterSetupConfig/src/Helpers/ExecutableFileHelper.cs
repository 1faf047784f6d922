/*
 * Starts external programs and returns an exit code, either for a file that must exist on disk or
 * for the netsh command. RunExecutableFile passes through CheckFilePathThenRun, which returns
 * ExitCodeError without starting anything when a non-command file is missing, and otherwise hands
 * off to ExecuteProcess. RunNetShell builds its own options and calls ExecuteProcess directly, so
 * it skips the file check and always waits. ExecuteProcess logs the options, starts the process,
 * and reports the child's real exit code only when IsWaitForExit is set.
 */
using Common.Logging;
using System.Diagnostics;
using System.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers
{
    public static class ExecutableFileHelper
    {
        #region "Constans"

        public const int ExitCodeError = -1;
        public const int ExitCodeSuccess = 0;

        private const string NetShellCall = "netsh";

        #endregion
        #region "Methods"

        public static int RunExecutableFile(ExecutableFileHelperOptions options)
        {
            return CheckFilePathThenRun(options);
        }

        public static int RunNetShell(string arguments)
        {
            return ExecuteProcess(new ExecutableFileHelperOptions
            {
                FilePath = NetShellCall,
                Arguments = arguments,
                IsCommand = true,
                IsWaitForExit = true
            });
        }

        private static int CheckFilePathThenRun(ExecutableFileHelperOptions options)
        {
            // Commands skip the check because their name is not a file under WorkingDirectory;
            // e.g. FilePath "setup.exe" with the default WorkingDirectory "." checks
            // "./setup.exe".
            if(!options.IsCommand && !File.Exists(Path.Combine(options.WorkingDirectory, options.FilePath)))
            {
                return ExitCodeError;
            }

            return ExecuteProcess(options);
        }

        private static int ExecuteProcess(ExecutableFileHelperOptions options)
        {
            Logger.Info($"Calling ExcecutableFileHelper, method 'ExecuteProcess' with options: {options}...");
            // Stays ExitCodeSuccess when not waiting, so a started but unwaited process counts as
            // success whatever it later does.
            var exitCode = ExitCodeSuccess;
            using (var process = new Process())
            {
                process.StartInfo.WorkingDirectory = options.WorkingDirectory;
                process.StartInfo.FileName = options.FilePath;
                process.StartInfo.Arguments = options.Arguments;
                if (!options.IsVisible)
                {
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                }

                // Exceptions thrown by Start reach the caller; they are not turned into
                // ExitCodeError.
                process.Start();
                if (options.IsWaitForExit)
                {
                    // ExitCode can only be read after the process has exited, which is why it is
                    // read inside this branch.
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
            }

            return exitCode;
        }

        #endregion
        #region "Fields"

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ExecutableFileHelper));

        #endregion
    }
}
