using System;
using System.IO;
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
        // The service reads the path once; the tests point it into the temp folder.
        private static readonly string FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "UserSettings.xml");

        static UserSettingsServiceTests() => Settings.Default[nameof(Settings.UserSettings_FilePath)] = FilePath;

        public void Dispose() => Directory.Delete(Path.GetDirectoryName(FilePath), true);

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
