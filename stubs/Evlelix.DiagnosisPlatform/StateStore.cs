// Part of the stand-in for the Diagnosis Platform (a host, not rebuilt): keeps the platform's
// state in XML files under the user's temp folder, so that every process of this user sees it.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Evlelix.DiagnosisPlatform
{
    internal static class StateStore
    {
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "Evlelix.DiagnosisPlatform");

        /// <summary>Reads the value kept under the name; false when none was kept.</summary>
        internal static bool TryRead<T>(string name, out T value)
        {
            value = default;
            var path = GetPath(name);
            if (!File.Exists(path))
            {
                return false;
            }

            using (var stream = File.OpenRead(path))
            {
                value = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }

            return true;
        }

        internal static void Write<T>(string name, T value)
        {
            Directory.CreateDirectory(Folder);
            using (var stream = File.Create(GetPath(name)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        /// <summary>Tells whether a read or write failed on the file or its content.</summary>
        internal static bool IsStoreError(Exception exception) =>
            exception is IOException || exception is UnauthorizedAccessException || exception is InvalidOperationException;

        private static string GetPath(string name) => Path.Combine(Folder, name + ".xml");
    }
}
