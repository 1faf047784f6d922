using System.Xml.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation
{
    /// <summary>
    /// Interface to validate xml files against schema definitions
    /// </summary>
    public interface IXmlValidator
    {
        /// <summary>
        /// Validates xml document against provided schema
        /// </summary>
        /// <param name="filePath">Path to xml document</param>
        /// <param name="schemaPath">Path to xsd schema definition</param>
        /// <returns>Loaded xml document</returns>
        XDocument Validate(string filePath, string schemaPath);
    }

    public enum XmlValidationError
    {
        SchemaCheckError,
        FileNotExists,
        NotWellFormed,
        AccessReadError,
        SchemaInvalid
    }
}
