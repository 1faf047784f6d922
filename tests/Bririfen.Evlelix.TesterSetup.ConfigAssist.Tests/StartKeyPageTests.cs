using System;
using System.IO;
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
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
        public void LicenseFileHandlerReadsTheKeyCharactersOfTheChosenFileAndFindsNoneWithoutAUsbDrive()
        {
            // The chosen file of the page's USB fallback; without one, the handler searches the
            // removable drives, and a test machine has none.
            var file = Path.Combine(folder, "HW1_001_20230101.txt");
            File.WriteAllText(file, "AB-12 cd\r\n");
            var handler = new LicenseFileHandler();

            Assert.Equal("AB12cd", handler.ImportStartKeyUsb(new FileInfo(file), "HW1", 1));
            var missing = Assert.Throws<StartKeyException>(() => handler.ImportStartKeyUsb(new FileInfo(Path.Combine(folder, "none.txt")), "HW1", 1));
            Assert.Equal(ErrorCode.StartKey_ImportUsb_FileOpenToRead, missing.ErrorCode);
            var none = Assert.Throws<StartKeyException>(() => handler.ImportStartKeyUsb(null, "HW1", 1));
            Assert.Equal(ErrorCode.StartKey_ImportUsb_NoLicenseFound, none.ErrorCode);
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

        // The page's start key check asks the key server first; the platform stand-in refuses,
        // and the page shows that no key was found on the server.
        [Fact]
        public async Task CheckStartOnlineKeyHandlerReportsNoKeyOnTheServer()
        {
            var handler = new CheckStartOnlineKeyHandler(DiagnosisApiWrapper.Instance);

            Assert.Equal(StartKeyExitCode.NoKeyOnServer, await handler.CheckStartKeyOnline());
        }
    }
}
