/*
 * Turns a successful results reply, a JSON array, into a list of untyped elements in Data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// 計測結果取得応答
    /// </summary>
    public class GetMeasurementResultsResponse : AbstractResponse
    {
        /// <summary>
        /// 評価結果一覧（新しい順、各要素は数値または文字列）
        /// </summary>
        public List<object> Data { get; private set; }

        protected override void Parse(string rawResponse)
        {
            // Elements typed as object come back as Json.NET's own types, such as long, double or
            // string, so callers must check each element's type.
            Data = JsonConvert.DeserializeObject<List<object>>(rawResponse);
        }
    }
}
