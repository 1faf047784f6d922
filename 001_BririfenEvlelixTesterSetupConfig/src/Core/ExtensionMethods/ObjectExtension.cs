/*
 * Turns any object into indented JSON for output, writing IDateTime values as yyyy-MM-dd dates.
 * The converter can only write: reading an IDateTime through these settings throws
 * NotSupportedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SystemInterface;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	[ExcludeFromCodeCoverage]
	internal static class ObjectExtension
	{
		private sealed class DateTimeConverter :
			JsonConverter<IDateTime>
		{
			public override void WriteJson(
				JsonWriter writer,
				IDateTime value,
				JsonSerializer serializer)
			{
				writer.WriteValue(value.ToString("yyyy-MM-dd"));
			}

			public override IDateTime ReadJson(
				JsonReader reader,
				Type objectType,
				IDateTime existingValue,
				bool hasExistingValue,
				JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}

		private static readonly JsonSerializerSettings JsonSerializerSettings
			= new JsonSerializerSettings
			{
				Formatting = Formatting.Indented,
				Converters = { new DateTimeConverter() }
            };

		public static string LazyDump(this object source)
		{
			if (source == null)
			{
				// Null input returns null rather than the JSON text "null".
				return null;
			}
			return JsonConvert.SerializeObject(source, JsonSerializerSettings);
		}
	}
}
