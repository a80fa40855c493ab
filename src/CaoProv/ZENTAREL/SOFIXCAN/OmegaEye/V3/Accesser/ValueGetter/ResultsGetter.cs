/*
 * Fetches the latest measurement results for one setting number over HTTP and blocks until the
 * request finishes or the timeout cancels it. The connector delegate is invoked separately for the
 * URL, the timeout and the client, so every call reads whatever connector it returns at that
 * moment. A cancelled task becomes ProviderTimeoutException, other task failures become
 * ProviderCommunicationErrorException, and an error response becomes
 * ProviderHttpResponseException. On success the response items are copied into a plain object
 * array.
 */
using System;
using System.Threading;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Command;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter
{
    /// <summary>
    /// 計測結果取得クラス
    /// </summary>
    internal class ResultsGetter : IValueGetter<object[]>
    {
        private readonly byte settingNumber;
        private readonly int acquiredDataCount;
        /// <summary>
        /// Kept as a delegate rather than a connector instance, so the connector is looked up again
        /// on each use.
        /// </summary>
        private Func<HttpClientConnector> connectorGetter; 

        /// <param name="connectorGetter"></param>
        /// <param name="settingNumber"></param>
        /// <param name="acquiredDataCount"></param>
        public ResultsGetter(Func<HttpClientConnector> connectorGetter, byte settingNumber, int acquiredDataCount)
        {
            this.connectorGetter = connectorGetter;
            this.settingNumber = settingNumber;
            this.acquiredDataCount = acquiredDataCount;
        }

        /// <summary>
        /// 指定した測定設定番号の最新の評価結果一覧を取得する。
        /// </summary>
        /// <exception cref="ProviderTimeoutException"></exception>
        /// <exception cref="ProviderCommunicationErrorException"></exception>
        /// <exception cref="ProviderHttpResponseException"></exception>
        public object[] GetValue()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            var command = new GetMeasurementResultsCommand(connectorGetter().ServerUrl);
            // The countdown starts here, before the request is sent, so building the request also
            // counts against the timeout.
            tokenSource.CancelAfter(connectorGetter().Timeout);
            GetMeasurementResultsResponse response;

            try
            {
                // Reading Result blocks the calling thread and wraps any task failure in an
                // AggregateException, which the catch below unwraps.
                response = command.ExecuteAsync(connectorGetter().ClientGetFunc(), settingNumber, acquiredDataCount, tokenSource.Token).Result;
            }
            catch (AggregateException ax)
            {
                //タスクがキャンセルされた場合
                if (ax.InnerException is OperationCanceledException)
                {
                    // The reported timeout is read again from the connector, so it is the value
                    // current at failure time.
                    throw new ProviderTimeoutException(connectorGetter().Timeout);
                }
                //それ以外は通信エラー
                else
                {
                    // When the wrapped exception carries its own inner cause, that deeper cause is
                    // reported instead of the wrapper.
                    if (ax.InnerException.InnerException == null)
                    {
                        throw new ProviderCommunicationErrorException(ax.InnerException);
                    }
                    else
                    {
                        //内部の例外があるならそれを使用
                        throw new ProviderCommunicationErrorException(ax.InnerException.InnerException);
                    }
                }
            }
            finally
            {
                // Runs on success and on every thrown path, so the token source's pending cancel
                // timer is always released.
                tokenSource.Dispose();
            }

            if (response.IsError)
            {
                throw new ProviderHttpResponseException( Convert.ToInt32(response.StatusCode));
            }

            // An empty Data produces an empty array rather than null.
            var items = new object[response.Data.Count];

            for (int i = 0; i < response.Data.Count; i++)
            {
                items[i] = response.Data[i];
            }

            return items;
        }
   }
}
