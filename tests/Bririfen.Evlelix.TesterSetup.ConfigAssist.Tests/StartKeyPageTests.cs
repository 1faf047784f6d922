using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.LicenceFile;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.StartKeyValidation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class StartKeyPageTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void LicenseFileHandlerTakesTheNewestLicenseFileAndReadsItsKeyCharacters()
        {
            var handler = new LicenseFileHandler();
            var newer = typeof(LicenseFileHandler).GetMethod("GetNewerStartKey", BindingFlags.NonPublic | BindingFlags.Instance);
            File.WriteAllText(Path.Combine(folder, "HW1_001_20230101.txt"), "AB-12 cd\r\n");
            File.WriteAllText(Path.Combine(folder, "HW1_001_20200101.txt"), "OLD");
            File.WriteAllText(Path.Combine(folder, "HW1_001_20210101.txt"), "OLDER");

            var newest = new DirectoryInfo(folder).GetFiles().Aggregate((best, file) => (FileInfo)newer.Invoke(handler, new object[] { best, file }));

            Assert.Equal("AB12cd", handler.ImportStartKeyUsb(newest, "HW1", 1));
            var missing = Assert.Throws<StartKeyException>(() => handler.ImportStartKeyUsb(new FileInfo(Path.Combine(folder, "none.txt")), "HW1", 1));
            Assert.Equal(ErrorCode.StartKey_ImportUsb_FileOpenToRead, missing.ErrorCode);
        }

        [Fact]
        public void SystemInfoExporterWritesTheThreeIdsOrReportsTheMissingFolder()
        {
            var file = Path.Combine(folder, "SystemInfo.txt");

            SystemInfoExporter.ExportSystemInfo(file, 7, "HW1", "4711");

            Assert.Equal(new[] { "System ID: 4711", "Hardware ID: HW1", "App ID: 7" }, File.ReadAllLines(file));
            var exception = Assert.Throws<StartKeyException>(() => SystemInfoExporter.ExportSystemInfo(Path.Combine(folder, "no", "SystemInfo.txt"), 7, "HW1", "4711"));
            Assert.Equal(ErrorCode.StartKey_ExportSysInfo_DirectoryNotFound, exception.ErrorCode);
        }

        [Fact]
        public void OrderStartKeyLoaderReadsTheContactFileForGermanyAndNoneForFrance()
        {
            var contactFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.StartKeyContactFilePath);

            var german = OrderStartKeyLoader.LoadContactData("DE", contactFile);

            Assert.Equal("https://keyorders.helpdesk.example", german.Url);
            Assert.Equal("+00 12 34 567 890", german.Phone);
            Assert.True(OrderStartKeyLoader.LoadContactData("FR", contactFile).IsEmpty());
        }

        [Fact]
        public void ApplyStartKeyRefusedByThePlatformRaisesAndStoresNothing()
        {
            var helper = new StartKeyHelper(DiagnosisApiWrapper.Instance, PlatformApiWrapper.Instance);
            int appId = helper.GetConfigAssistAppId();

            var exception = Assert.Throws<StartKeyException>(() => helper.ApplyStartKey("ABCD-1234", appId));

            Assert.Equal(ErrorCode.StartKey_Unknown, exception.ErrorCode);
            Assert.Null(helper.ReadStartKey(appId));
            Assert.Equal(StartKeyValidity.NoLicenseOrNotMatch, helper.CheckStartKeyValidity());
        }

        [Fact]
        public async Task CheckStartOnlineKeyHandlerReportsNoKeyOnTheServer()
        {
            var handler = new CheckStartOnlineKeyHandler(DiagnosisApiWrapper.Instance);

            Assert.Equal(StartKeyExitCode.NoKeyOnServer, await handler.CheckStartKeyOnline());
        }
    }
}
