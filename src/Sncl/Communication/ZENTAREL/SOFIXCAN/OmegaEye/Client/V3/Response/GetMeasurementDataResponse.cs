/*
 * Turns a successful data reply, a JSON array of strings, into Data.
 */
using Newtonsoft.Json;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// 最新計測データ取得応答
    /// </summary>
    public class GetMeasurementDataResponse : AbstractResponse
    {
        /// <summary>
        /// 最新の計測データ
        /// </summary>
        public string[] Data { get; private set; }

        protected override void Parse(string rawResponse)
        {
            // Runs only for 2xx replies, so after an error reply Data stays null.
            Data = JsonConvert.DeserializeObject<string[]>(rawResponse);
        }
    }
}
