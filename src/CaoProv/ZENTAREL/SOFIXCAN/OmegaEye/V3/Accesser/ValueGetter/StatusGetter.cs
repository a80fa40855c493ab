/*
 * Queries the system's current measurement state over HTTP and returns the response text without
 * parsing it. Each call creates a fresh token source whose timeout comes from the connector. The
 * request runs synchronously by blocking on the async command. Task cancellation is reported as
 * ProviderTimeoutException and other task failures as ProviderCommunicationErrorException. An
 * error status is reported as ProviderHttpResponseException carrying the numeric status code.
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
    /// 計測状態取得クラス
    /// </summary>
    internal class StatusGetter : IValueGetter<string>
    {
        /// <summary>
        /// The connector is fetched through this delegate each time it is needed instead of being
        /// stored once.
        /// </summary>
        private Func<HttpClientConnector> connectorGetFunc;

        /// <param name="connectorGetter"></param>
        public StatusGetter(Func<HttpClientConnector> connectorGetter)
        {
            connectorGetFunc = connectorGetter;
        }

        /// <summary>
        /// システムの現在の計測状態を表す応答文字列をそのまま返す。
        /// </summary>
        /// <exception cref="ProviderTimeoutException"></exception>
        /// <exception cref="ProviderCommunicationErrorException"></exception>
        /// <exception cref="ProviderHttpResponseException"></exception>
        public string GetValue()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();

            var command = new GetMeasurementStateCommand(connectorGetFunc().ServerUrl);

            GetMeasurementStateResponse response;

            try
            {
                // Unlike the other getters, the timeout is armed inside the try, just before the
                // request, so building the command is not timed.
                tokenSource.CancelAfter(connectorGetFunc().Timeout);
                // Blocking on Result turns any failure into an AggregateException, whose first
                // inner exception decides the mapping below.
                response = command.ExecuteAsync(connectorGetFunc().ClientGetFunc(), tokenSource.Token).Result;
            }
            catch (AggregateException ax)
            {
                //タスクがキャンセルされた場合
                if (ax.InnerException is OperationCanceledException)
                {
                    throw new ProviderTimeoutException(connectorGetFunc().Timeout);
                }
                //それ以外は通信エラー
                else
                {
                    // Prefers the deeper cause when the task's exception wraps another one, so
                    // callers see the underlying error.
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
                // Disposal happens whether the request succeeded, timed out or failed.
                tokenSource.Dispose();
            }

            if (response.IsError)
            {
                throw new ProviderHttpResponseException(Convert.ToInt32(response.StatusCode));
            }

            // The raw body is returned as-is, so callers must interpret the state text themselves.
            return response.RawResponse;
        }
    }
}
