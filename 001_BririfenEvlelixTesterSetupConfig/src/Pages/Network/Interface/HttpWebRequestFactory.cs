/*
 * Builds HTTP GET requests whose outgoing connection is bound to a chosen local adapter address,
 * so the request leaves through that adapter. Keep-alive and connection lease reuse are turned
 * off, so each request opens a fresh connection that passes through the binding callback again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    [ExcludeFromCodeCoverage]
    public class HttpWebRequestFactory : IHttpWebRequestFactory
    {
        /// <summary>
        /// Number of binding attempts allowed: retry counts 0 through 19 return the endpoint, and
        /// count 20 throws.
        /// </summary>
        private readonly int _maxBindingRetries = 20;

        private static readonly ILog logger = LogManager.GetLogger<HttpWebRequestFactory>();

        public HttpWebRequest Create(Uri uri, IPAddress adapterIpAddress)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            if (adapterIpAddress == null)
            {
                throw new ArgumentNullException(nameof(adapterIpAddress));
            }

            // Port 0 lets the system pick a free local port, so only the source IP is fixed.
            var endpoint = new IPEndPoint(adapterIpAddress, 0);
            logger.Trace(m => m("Creating {0} for '{1}' with source ip '{2}'.", "HttpWebRequest", uri, adapterIpAddress));

            HttpWebRequest webRequest = (HttpWebRequest)(WebRequest.Create(uri));

            webRequest.ServicePoint.BindIPEndPointDelegate = (servicePoint, remoteEndPoint, retryCount) =>
            {
                logger.Trace(m => m("Setting IPEndPoint '{0}' for servicePoint '{1}' ({2})", remoteEndPoint, servicePoint, retryCount));
                // The delay grows with each retry: 0 ms on the first attempt, 1000 ms on retry 5.
                System.Threading.Thread.Sleep(retryCount * 200);
                if (retryCount < _maxBindingRetries)
                {
                    return endpoint;
                }

                throw new InvalidOperationException("Unable to set IpEndPoint.");
            };
            webRequest.ServicePoint.ConnectionLeaseTimeout = 0;

            webRequest.KeepAlive = false;
            webRequest.Method = "GET";

            return webRequest;
        }
    }
}
