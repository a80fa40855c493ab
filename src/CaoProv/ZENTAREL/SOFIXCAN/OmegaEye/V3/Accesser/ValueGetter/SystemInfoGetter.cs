/*
 * Retrieves the system's version and model name over HTTP and returns them together as a
 * two-element string array. The connector delegate supplies the server URL, timeout and client,
 * and it is invoked anew for each of these. The async command is awaited synchronously under a
 * cancellation timeout. Cancellation maps to ProviderTimeoutException, other task errors map to
 * ProviderCommunicationErrorException, and error responses map to ProviderHttpResponseException.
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
    /// システム情報取得クラス
    /// </summary>
    internal class SystemInfoGetter : IValueGetter<string[]>
    {
        /// <summary>
        /// Invoked on each access, so changes to the connector it returns take effect on the next
        /// read.
        /// </summary>
        private Func<HttpClientConnector> connectorGetter;

        /// <param name="connectorGetter"></param>
        public SystemInfoGetter(Func<HttpClientConnector> connectorGetter)
        {
            this.connectorGetter = connectorGetter;
        }

        /// <summary>
        /// システムが保持する情報のうち、ソフトウェア（ファームウェア）のバージョン情報を表す文字列、
        /// 機種名（システム名）を表す文字列を取得する。戻り値は0番目バージョン情報、1番目機種名を表す文字列である。
        /// </summary>
        /// <exception cref="ProviderTimeoutException"></exception>
        /// <exception cref="ProviderCommunicationErrorException"></exception>
        /// <exception cref="ProviderHttpResponseException"></exception>
        public string[] GetValue()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            var command = new GetSystemInformationCommand(connectorGetter().ServerUrl);
            // The timeout is armed before the try, so it also covers the time spent creating the
            // client.
            tokenSource.CancelAfter(connectorGetter().Timeout);
            GetSystemInformationResponse response;

            try
            {
                // Result blocks the thread, and any failure arrives wrapped in an
                // AggregateException.
                response = command.ExecuteAsync(connectorGetter().ClientGetFunc(), tokenSource.Token).Result;
            }
            catch (AggregateException ax)
            {
                //タスクがキャンセルされた場合
                if (ax.InnerException is OperationCanceledException)
                {
                    throw new ProviderTimeoutException(connectorGetter().Timeout);
                }
                //それ以外は通信エラー
                else
                {
                    // If the first inner exception has its own cause, that cause is passed on
                    // instead.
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
                // Releases the token source on every exit path, including the throws in the catch.
                tokenSource.Dispose();
            }

            if (response.IsError)
            {
                throw new ProviderHttpResponseException(Convert.ToInt32(response.StatusCode));
            }

            // Both strings come from the same response, so the version and the name always
            // describe one reply.
            return new string[] {response.SystemInfo.Version, response.SystemInfo.Name};
        }
    }
}
