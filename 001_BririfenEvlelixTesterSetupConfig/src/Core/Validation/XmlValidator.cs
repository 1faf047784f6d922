using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation
{
    /// <summary>
    /// Loads an xml file and validates it against an xsd schema; each failure is an
    /// <see cref="XmlValidationException"/> of its kind.
    /// </summary>
    public class XmlValidator : IXmlValidator
    {
        /// <inheritdoc />
        public XDocument Validate(string filePath, string schemaPath)
        {
            if (!File.Exists(filePath))
            {
                throw new XmlValidationException($"The file '{filePath}' does not exist.", XmlValidationError.FileNotExists);
            }

            XDocument document;
            try
            {
                document = XDocument.Load(filePath, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                throw new XmlValidationException($"The file '{filePath}' is not well formed: {ex.Message}", ex, XmlValidationError.NotWellFormed);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new XmlValidationException($"The file '{filePath}' could not be read: {ex.Message}", ex, XmlValidationError.AccessReadError);
            }

            var schemas = new XmlSchemaSet();
            try
            {
                schemas.Add(null, schemaPath);
                schemas.Compile();
            }
            catch (Exception ex) when (ex is XmlException || ex is XmlSchemaException || ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new XmlValidationException($"The schema '{schemaPath}' is invalid or could not be read: {ex.Message}", ex, XmlValidationError.SchemaInvalid);
            }

            try
            {
                document.Validate(schemas, null);
            }
            catch (XmlSchemaValidationException ex)
            {
                throw new XmlValidationException($"The file '{filePath}' does not match the schema '{schemaPath}': {ex.Message}", ex, XmlValidationError.SchemaCheckError);
            }

            return document;
        }
    }
}
