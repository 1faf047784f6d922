/*
 * Writes a sample backend server configuration when the configured file is missing. It makes sure
 * the target directory exists, then builds two server groups holding three example URLs. It
 * serializes that array through the XmlSerializer the caller supplies. That serializer therefore
 * has to be able to write a BackendServerGroup array, because that array is the object handed to
 * Serialize.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck
{
    /// <summary>
    /// Class that provides functionality to create an example xml backend server file.
    /// </summary>
    internal static class BackendServerExampleFileCreator
    {
        private static readonly ILog Logger = LogManager.GetLogger("BackendServerExampleFileCreator");

        /// <summary>
        /// Creates a BackendServerConfig example file at the specified location containing two example server groups.
        /// </summary>
        internal static void CreateBackendServerConfig(XmlSerializer xmlSerializer, string configPath)
        {
            // create the dummy configuration file
            Logger.Warn($"The BackendServers Config File '{configPath}' doesn't exist. Trying to create an example file.");
            FileHelper.CheckAndCreateDirectory(Path.GetDirectoryName(configPath));
            var exampleUrl1 = new UriBuilder("www.server-one.example").Uri.ToString();
            var exampleUrl2 = new UriBuilder("www.server-two.example").Uri.ToString();
            var exampleUrl3 = new UriBuilder("www.server-three.example").Uri.ToString();
            var backendServerGroups = new[]
            {
                new BackendServerGroup
                {
                    // The first group shows several URLs sharing one group, all on port 80 and
                    // starting in the Unknown status.
                    Name = "Example 1",
                    Information = "Example server group",
                    BackendServerUrls = new[]
                    {
                        new BackendServerUrl
                        {
                            ActualUrl = exampleUrl1,
                            Port = 80,
                            ServerStatus = BackendServerStatus.Unknown
                        },
                        new BackendServerUrl
                        {
                            ActualUrl = exampleUrl2,
                            Port = 80,
                            ServerStatus = BackendServerStatus.Unknown
                        }
                    }
                },
                new BackendServerGroup
                {
                    Name = "Example 2",
                    Information = "Example server with a separate VisibleUrl",
                    BackendServerUrls = new[]
                    {
                        new BackendServerUrl
                        {
                            ActualUrl = exampleUrl3,
                            VisibleUrl = "www.server-three.example",
                            Port = 8080,
                            ServerStatus = BackendServerStatus.Unknown
                        }
                    }
                }
            };
            // The writer produces UTF-16 text (Encoding.Unicode). The using block flushes and
            // closes the file before the success message is logged.
            using (TextWriter writer = new StreamWriter(configPath, true, Encoding.Unicode))
            {
                xmlSerializer.Serialize(writer, backendServerGroups);
            }
            Logger.Info($"Created an example file with dummy servers: '{configPath}'");
        }
    }
}
