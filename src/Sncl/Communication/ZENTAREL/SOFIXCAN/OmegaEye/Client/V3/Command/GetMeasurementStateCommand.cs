/*
 * Requests the current measurement state, which the response keeps as-is in RawResponse.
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
    /// 計測状態取得コマンド
    /// </summary>
    public class GetMeasurementStateCommand : AbstractCommand<GetMeasurementStateResponse>
    {
        /// <param name="serverUrl">OmegaEyeのURL</param>
        public GetMeasurementStateCommand(Uri serverUrl) : base(serverUrl)
        {
        }

        /// <summary>
        /// Takes no parameters besides the client and token, so the request path is the fixed
        /// string v3/measurement/state resolved against the server URL.
        /// </summary>
        public Task<GetMeasurementStateResponse> ExecuteAsync(HttpClient client, CancellationToken token)
        {
            return GetAsync(client, "v3/measurement/state", token);
        }
    }
}
