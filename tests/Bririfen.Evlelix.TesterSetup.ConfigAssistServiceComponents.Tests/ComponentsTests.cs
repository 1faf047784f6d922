using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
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
        public void Results_HaveFaultedOnlyWithAnErrorMessage_AndProxyHidesPassword()
        {
            Assert.False(new NetworkOperationResult().HasFaulted);
            Assert.True(new NetworkOperationResult("failed").HasFaulted);
            Assert.False(new HottabSettingsSaveResult(string.Empty).HasFaulted);
            Assert.True(new HottabSettingsSaveResult("failed").HasFaulted);
            Assert.False(new VciSettingsLoadResult(new SettingsVci()).HasFaulted);
            Assert.True(new VciSettingsLoadResult("failed").HasFaulted);
            Assert.False(new VciSettingsSaveResult(null).HasFaulted);
            Assert.True(new VciSettingsSaveResult("failed").HasFaulted);

            var text = new SettingsProxy { User = "user", Password = "secret" }.ToString();
            Assert.DoesNotContain("secret", text);
            Assert.Contains("Password: '******'", text);
        }

        public static IEnumerable<object[]> Contracts => new[]
        {
            new object[] { new SettingsIpv4Ipv6 { MacAddress = "00-11", Protocol = InternetProtocol.Ipv6, Ipv4 = new SettingsIp { Ip = "10.0.0.2", IpAutomatic = false }, Ipv6 = new SettingsIp { DnsServer = "::1", DnsAutomatic = false } } },
            new object[] { new SettingsVci { Name = "VCI", SerialNumber = 42, Type = 2, VciInterface = 1 } },
            new object[] { new SettingsProxy { Address = "proxy", Port = "8080", Enabled = true, User = "user", Password = "secret", UseAutoConfig = true } },
            new object[] { new HottabSettings { Section = "FunctionKey", Entries = new List<HottabSettingEntry> { new HottabSettingEntry { Key = "F1", Value = "1" } } } },
        };

        [Theory]
        [MemberData(nameof(Contracts))]
        public void DataContracts_RoundTripUnchanged(object contract)
        {
            var serializer = new DataContractSerializer(contract.GetType());
            object copy;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, contract);
                stream.Position = 0;
                copy = serializer.ReadObject(stream);
            }

            Assert.Equal(PublicState(contract), PublicState(copy));
        }

        // every public property, nested ones included, as XML text
        private static string PublicState(object value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
