using System;
using System.IO;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class XmlValidatorTests : IDisposable
    {
        private const string Schema = "Data/UserSettings.xsd";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        private XmlValidationError ErrorOf(string content, string schema = Schema)
        {
            var path = Path.Combine(folder, content == null ? "missing.xml" : "file.xml");
            if (content != null)
            {
                File.WriteAllText(path, content);
            }

            return Assert.Throws<XmlValidationException>(() => new XmlValidator().Validate(path, schema)).ErrorType;
        }

        [Fact]
        public void EachFailureIsRefusedWithItsKind()
        {
            Assert.Equal(XmlValidationError.SchemaCheckError, ErrorOf("<UserSettings><Unknown /></UserSettings>"));
            Assert.Equal(XmlValidationError.NotWellFormed, ErrorOf("<UserSettings>"));
            Assert.Equal(XmlValidationError.FileNotExists, ErrorOf(null));
            Assert.Equal(XmlValidationError.SchemaInvalid, ErrorOf("<UserSettings />", Path.Combine(folder, "file.xml")));
        }
    }
}
