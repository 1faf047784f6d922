using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	[ExcludeFromCodeCoverage]
	internal static class XmlExtensions
	{
		/// <summary>
		///   This method is essentially a duplicate of the method in DAF.
		///   But to show as extension methods, it was copided over.
		/// </summary>
		/// <typeparam name="T">type to deserialize to</typeparam>
		/// <param name="source">xml string to deserialize</param>
		/// <returns>Deserialized object</returns>
		public static T DeserializeXml<T>(this string source) where T : class
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source), "String to deserialize cannot be null.");
			}
			var xmlSerializer = new XmlSerializer(typeof(T));
			using (var reader = new StringReader(source))
			{
				return (T)xmlSerializer.Deserialize(reader);
			}
		}

		/// <summary>
		///   This method is essentially a duplicate of the method in DAF.
		///   But to show as extension methods, it was copided over.
		/// </summary>
		/// <typeparam name="T">Type of object to be serialized.</typeparam>
		/// <param name="source">Object to be serialized.</param>
		/// <returns>Serialized object.</returns>
		public static string SerializeXml<T>(this T source) where T : class,new()
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source), "Object to serialize cannot be null.");
			}
			var xmlSerializer = new XmlSerializer(typeof(T));
			using (var writer = new StringWriter())
			{
				xmlSerializer.Serialize(writer, source);
				return writer.ToString();
			}
		}

		/// <summary>
		///   This method is essentially a duplicate of the method in DAF.
		///   But to show as extension methods, it was copided over.
		/// </summary>
		/// <typeparam name="T">type of object to be serialized.</typeparam>
		/// <param name="source">object to be serialized</param>
		public static void SerializeXmlToFile<T>(this T source, string fileName) where T : class,new()
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source), "Object to serialize cannot be null.");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException(nameof(fileName), "File name to serialize to cannot be null.");
			}
			var xmlSerializer = new XmlSerializer(typeof(T));
			using (var xmlWriter = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
			{
				xmlSerializer.Serialize(xmlWriter, source);
			}
		}
	}
}
