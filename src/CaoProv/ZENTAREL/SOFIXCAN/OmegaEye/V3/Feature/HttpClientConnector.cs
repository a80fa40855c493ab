/*
 * Holds one HttpClient together with the server URL and timeout taken from the controller options,
 * and hands that same client to commands through a delegate. Disposing the connector disposes the
 * client once.
 */
using System;
using System.Net.Http;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Option;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature
{
    public class HttpClientConnector : IDisposable
    {
        private readonly HttpClient httpClient;
        private bool disposedValue;

        public HttpClientConnector(ControllerOptionInfo optionInfo)
        {
            httpClient = new HttpClient();

            ServerUrl = optionInfo.Uri;
            Timeout = optionInfo.Timeout;
        }

        public Func<HttpClient> ClientGetFunc => () => httpClient;
        public Uri ServerUrl { get; }
        public int Timeout { get; }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue turns repeated Dispose calls into no-ops.
            if (!disposedValue)
            {
                if (disposing)
                {
                    SafeDisposeClient();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Any exception from disposing the client is swallowed, so Dispose itself does not throw
        /// from here.
        /// </summary>
        private void SafeDisposeClient()
        {
            try
            {
                httpClient.Dispose();
            }
            catch (Exception e)
            {
                // 握りつぶし
            }
        }
    }
}
