/*
 * Fetches the latest measurement data for one setting number from the device's HTTP server and
 * returns it as strings. Each call builds a new command against the connector's server URL and
 * bounds it with the connector's timeout. It turns cancellation, transport failures and error
 * responses into provider exceptions, each carrying its own HRESULT.
 */
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Command;
using System;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter
{
    internal class LastResultGetter : IValueGetter<string[]>
    {
        private readonly byte settingNumber;
        private Func<HttpClientConnector> connectorGetter;

        public LastResultGetter(Func<HttpClientConnector> connectorGetter, byte settingNumber)
        {
            this.connectorGetter = connectorGetter;
            this.settingNumber = settingNumber;
        }

        public string[] GetValue()
        {
            var source = new System.Threading.CancellationTokenSource();

            var cmd = new GetMeasurementDataCommand(connectorGetter().ServerUrl);

            // Timeout is in milliseconds; e.g. 2000 cancels the token two seconds from now, which
            // cancels the pending request.
            source.CancelAfter(connectorGetter().Timeout);

            Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response.GetMeasurementDataResponse res;
            try
            {
                // Blocking on Result wraps any failure in an AggregateException, which the catch
                // below unwraps.
                res = cmd.ExecuteAsync(connectorGetter().ClientGetFunc(), settingNumber, source.Token).Result;
            }
            catch (AggregateException ae)
            {
                if (ae.InnerException is OperationCanceledException)
                {
                    throw new ProviderTimeoutException(connectorGetter().Timeout);
                }
                else
                {
                    // One more level is unwrapped when present, so the reported message comes from
                    // the underlying cause rather than its wrapper.
                    if (ae.InnerException.InnerException is null)
                    {
                        throw new ProviderCommunicationErrorException(ae.InnerException);
                    }
                    else
                    {
                        throw new ProviderCommunicationErrorException(ae.InnerException.InnerException);
                    }
                }
            }
            finally
            {
                source.Dispose();
            }

            if (res.IsError)
            {
                throw new ProviderHttpResponseException(Convert.ToInt32(res.StatusCode));
            }

            return res.Data;
        }
    }
}
