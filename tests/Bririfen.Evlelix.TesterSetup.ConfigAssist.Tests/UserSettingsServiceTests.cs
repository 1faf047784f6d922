using System;
using System.IO;
using System.Runtime.CompilerServices;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Xunit;

namespace System.Runtime.CompilerServices
{
    // Not in .NET Framework 4.8; the compiler needs only its name.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    internal static class UserSettingsFile
    {
        // The service reads the configured path once, the first time any test uses it: the path is
        // pointed into the temp folder before any test runs.
        [ModuleInitializer]
        internal static void PointIntoTheTempFolder() =>
            Settings.Default[nameof(Settings.UserSettings_FilePath)] = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "UserSettings.xml");
    }

    public class UserSettingsServiceTests : IDisposable
    {
        private static readonly string FilePath = Settings.Default.UserSettings_FilePath;

        public void Dispose()
        {
            if (Directory.Exists(Path.GetDirectoryName(FilePath)))
            {
                Directory.Delete(Path.GetDirectoryName(FilePath), true);
            }
        }

        private static UserSettingsService Service() => new UserSettingsService(ConfigAssistMode.OpenShellWithXdVci, new XmlValidator());

        [Fact]
        public void WithoutAFileTheDefaultsApplyAndSavedSettingsAreLoadedBack()
        {
            var service = Service();
            Assert.False(service.CurrentData.IsConfigCompleted);

            service.CurrentData.IsConfigCompleted = true;
            service.SetStoredRdsIp("127.0.0.2");
            service.Save();

            var loaded = Service().CurrentData;
            Assert.True(loaded.IsConfigCompleted);
            Assert.Equal("127.0.0.2", loaded.StoredRdsIp);
        }

        [Fact]
        public void AFileBreakingTheSchemaRaisesUserSettingsException()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, "<UserSettings><IsConfigCompleted>maybe</IsConfigCompleted></UserSettings>");

            var exception = Assert.Throws<UserSettingsException>(() => Service().CurrentData);
            Assert.Equal(ErrorCode.UserSettings_Import, exception.ErrorCode);
        }
    }
}
