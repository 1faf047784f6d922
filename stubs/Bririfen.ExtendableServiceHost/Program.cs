// Stand-in for the extendable service host (a Windows service host, not rebuilt): a console program
// that loads the extension assembly named on its command line, creates each IExtendService in it
// and serves its ServiceType under its ImplementedContract over NetTcpBinding at the address that
// App.config gives, until Enter is pressed.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Bririfen.ExtendableServiceHost.Core.Interfaces;

namespace Bririfen.ExtendableServiceHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: Bririfen.ExtendableServiceHost.exe <extension assembly>");
                return 1;
            }

            var address = new Uri(ConfigurationManager.AppSettings["ServiceAddress"]);
            var hosts = new List<ServiceHost>();
            foreach (var type in Assembly.LoadFrom(args[0]).GetExportedTypes()
                         .Where(t => typeof(IExtendService).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var extension = (IExtendService)Activator.CreateInstance(type);
                hosts.Add(Serve(extension, address));
                Console.WriteLine($"Serving extension {extension.ExtensionInfo.ExtensionId} ({extension.ServiceType.FullName}) at {address}");
            }

            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            hosts.ForEach(host => host.Close());
            return 0;
        }

        /// <summary>
        /// Serves the extension's service type under its contract at the address and returns the
        /// open host.
        /// </summary>
        public static ServiceHost Serve(IExtendService extension, Uri address)
        {
            var host = new ServiceHost(extension.ServiceType);
            host.AddServiceEndpoint(extension.ImplementedContract, new NetTcpBinding(), address);
            host.Open();
            return host;
        }
    }
}
