/*
 * Declares string serialization in both directions for reference types that have a public
 * parameterless constructor.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization
{
	public interface ISerializationService
	{
		T Deserialize<T>(string source) where T : class, new();
		string Serialize<T>(T source) where T : class, new();
	}
}
