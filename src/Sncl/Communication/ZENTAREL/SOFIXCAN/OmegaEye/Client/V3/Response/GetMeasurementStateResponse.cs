/*
 * Keeps the measurement state as the unparsed body, read through RawResponse.
 */
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// 計測状態取得応答。計測状態は本文 (RawResponse) そのもの。
    /// </summary>
    public class GetMeasurementStateResponse : AbstractResponse
    {
        /// <summary>
        /// Nothing to parse; callers read the state from RawResponse.
        /// </summary>
        protected override void Parse(string rawResponse)
        {
        }
    }
}
