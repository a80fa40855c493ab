/*
 * Requests the latest measurement data for one setting number and returns it as a
 * GetMeasurementDataResponse.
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
    /// 最新計測データ取得コマンド
    /// </summary>
    public class GetMeasurementDataCommand : AbstractCommand<GetMeasurementDataResponse>
    {
        /// <param name="serverUrl">OmegaEyeのURL</param>
        public GetMeasurementDataCommand(Uri serverUrl) : base(serverUrl)
        {
        }

        /// <param name="client"></param>
        /// <param name="settingNumber">測定設定番号</param>
        /// <param name="token"></param>
        public Task<GetMeasurementDataResponse> ExecuteAsync(HttpClient client, byte settingNumber, CancellationToken token)
        {
            // The byte setting is written in decimal, so setting 3 requests
            // v3/measurement/data?setting=3 relative to the server URL. The parameter type limits
            // values to 0–255.
            return GetAsync(client, $"v3/measurement/data?setting={settingNumber}", token);
        }
    }
}
