/*
 * Requests system information from the server, and the response deserializes the reply body into a
 * SystemInformation object.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Command.Abstract;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Command
{
    /// <summary>
    /// システム情報取得コマンド
    /// </summary>
    public class GetSystemInformationCommand : AbstractCommand<GetSystemInformationResponse>
    {
        /// <param name="serverUrl">OmegaEyeのURL</param>
        public GetSystemInformationCommand(Uri serverUrl) : base(serverUrl)
        {
        }

        /// <summary>
        /// Uses the fixed path v3/system/information. Nothing here changes the HttpClient's
        /// settings, so the same client can serve the other commands.
        /// </summary>
        public Task<GetSystemInformationResponse> ExecuteAsync(HttpClient client, CancellationToken token)
        {
            return GetAsync(client, "v3/system/information", token);
        }
    }
}
