/*
 * Sends a GET for a relative path built by a subclass on the caller's HttpClient, then fills a
 * fresh TResponse from the status code and body.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Command.Abstract
{
    /// <summary>
    /// OmegaEyeへGET要求を送るコマンドの基底クラス
    /// </summary>
    /// <typeparam name="TResponse">応答の型</typeparam>
    public abstract class AbstractCommand<TResponse> where TResponse : AbstractResponse, new()
    {
        private readonly Uri serverUrl;

        /// <param name="serverUrl">OmegaEyeのURL</param>
        protected AbstractCommand(Uri serverUrl)
        {
            this.serverUrl = serverUrl;
        }

        /// <summary>
        /// サーバURLからの相対パスへGET要求を送り、応答を読み込む。
        /// </summary>
        private protected async Task<TResponse> GetAsync(HttpClient client, string relativeUri, CancellationToken token)
        {
            // HttpClient returns non-2xx replies without throwing, so they reach the response's
            // IsError; network failure or cancellation throws instead.
            using (var message = await client.GetAsync(new Uri(serverUrl, relativeUri), token).ConfigureAwait(false))
            {
                var response = new TResponse();
                response.Load(message.StatusCode, await message.Content.ReadAsStringAsync().ConfigureAwait(false));
                return response;
            }
        }
    }
}
