/*
 * Requests the most recent evaluation results for one setting number, and sends the number of
 * results to return as a query parameter.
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
    /// 計測結果取得コマンド
    /// </summary>
    public class GetMeasurementResultsCommand : AbstractCommand<GetMeasurementResultsResponse>
    {
        /// <param name="serverUrl">OmegaEyeのURL</param>
        public GetMeasurementResultsCommand(Uri serverUrl) : base(serverUrl)
        {
        }

        /// <param name="client"></param>
        /// <param name="settingNumber">測定設定番号</param>
        /// <param name="count">取得する評価結果の数</param>
        /// <param name="token"></param>
        public Task<GetMeasurementResultsResponse> ExecuteAsync(HttpClient client, byte settingNumber, int count, CancellationToken token)
        {
            // count is sent unchecked. Setting 2 with count 10 gives
            // v3/measurement/results?setting=2&count=10, and zero or negative values go to the
            // server as written.
            return GetAsync(client, $"v3/measurement/results?setting={settingNumber}&count={count}", token);
        }
    }
}
