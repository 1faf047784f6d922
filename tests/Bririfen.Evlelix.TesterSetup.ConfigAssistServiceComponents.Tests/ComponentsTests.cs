using System.IO;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using MadMilkman.Ini;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Tests
{
    public class ComponentsTests
    {
        [Fact]
        public void RunExecutableFile_ReturnsExitCode_MinusOneForMissingFile_ZeroWhenNotWaiting()
        {
            var options = new ExecutableFileHelperOptions { FilePath = "/bin/sh", Arguments = "-c \"exit 3\"", IsWaitForExit = true };
            Assert.Equal(3, ExecutableFileHelper.RunExecutableFile(options));

            options.IsWaitForExit = false;
            Assert.Equal(ExecutableFileHelper.ExitCodeSuccess, ExecutableFileHelper.RunExecutableFile(options));

            options.FilePath = "no-such-program.exe";
            Assert.Equal(ExecutableFileHelper.ExitCodeError, ExecutableFileHelper.RunExecutableFile(options));
        }

        [Fact]
        public void IniExtensions_WriteAndReadBackThroughFile()
        {
            var path = Path.GetTempFileName();
            try
            {
                var ini = new IniFile();
                ini.GetOrAddSection("FunctionKey").AddOrUpdate("F1", "old");
                var section = ini.GetOrAddSection("FunctionKey");
                section.AddOrUpdate("F1", "new");
                section.AddOrUpdate("Count", "5");
                ini.Save(path);

                var loaded = new IniFile();
                loaded.Load(path);
                var read = loaded.GetOrAddSection("FunctionKey");
                Assert.Single(loaded.Sections);
                Assert.Equal("new", read.GetValueOrDefault("F1", "default"));
                Assert.Equal(5, read.GetValueOrDefault("Count", 0));
                Assert.Equal(7, read.GetValueOrDefault("Missing", 7));
                Assert.Single(File.ReadAllLines(path), line => line.StartsWith("F1="));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ProxySettingsText_MasksThePassword()
        {
            var text = new SettingsProxy { User = "user", Password = "secret" }.ToString();
            Assert.DoesNotContain("secret", text);
            Assert.Contains("Password: '******'", text);
        }
    }
}
