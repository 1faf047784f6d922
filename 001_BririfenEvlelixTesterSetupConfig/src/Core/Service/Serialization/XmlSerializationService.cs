/*
 * Adapts the string XML extension methods to ISerializationService and wraps serialized output as
 * a UTF-8 application/xml HTTP body.
 */
using System;
using System.Net.Http;
using System.Text;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization
{
	public class XmlSerializationService : ISerializationService
	{
		private const string ApplicationString = "application/xml";

		public StringContent ConvertToStringContent(object input)
		{
			return new StringContent(Serialize(input), Encoding.UTF8, ApplicationString);
		}

		/// <summary>
		/// A null source throws ArgumentNullException unwrapped, because the catch takes only
		/// InvalidOperationException. XmlSerializer raises that exception for malformed or
		/// mismatched XML, and it is rewrapped here as SerializationServiceException.
		/// </summary>
		public T Deserialize<T>(string source) where T : class, new()
		{
			try
			{
				if (source == null)
				{
					throw new ArgumentNullException(nameof(source), "Source cannot be null.");
				}
				else
				{
					return source.DeserializeXml<T>();
				}
			}
			catch (InvalidOperationException innerEx)
			{
				throw new SerializationServiceException("Error while deserializing data.", innerEx);
			}
		}

		public string Serialize<T>(T source) where T : class, new()
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source), "Source cannot be null.");
			}
			return source.SerializeXml();
		}
	}
}
