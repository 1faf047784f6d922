using System;
using System.IO;
using System.Reflection;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class UserSettingsServiceTests : IDisposable
    {
        private static readonly string FilePath;

        // The service reads the path once, the first time it is used (by these tests or others):
        // point it into the temp folder, then take the one it keeps.
        static UserSettingsServiceTests()
        {
            Settings.Default[nameof(Settings.UserSettings_FilePath)] = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "UserSettings.xml");
            FilePath = (string)typeof(UserSettingsService).GetField("UserSettingsFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public UserSettingsServiceTests() => File.Delete(FilePath);

        public void Dispose() => File.Delete(FilePath);

        private static UserSettingsService Service() => new UserSettingsService(ConfigAssistMode.OpenShellWithXdVci, new XmlValidator());

        [Fact]
        public void WithoutAFileTheDefaultsApplyAndSavedSettingsAreLoadedBack()
        {
            var service = Service();
            Assert.False(service.CurrentData.IsConfigCompleted);

            service.CurrentData.IsConfigCompleted = true;
            service.SetStoredRdsIp("10.0.0.1");
            service.Save();

            var loaded = Service().CurrentData;
            Assert.True(loaded.IsConfigCompleted);
            Assert.Equal("10.0.0.1", loaded.StoredRdsIp);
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
