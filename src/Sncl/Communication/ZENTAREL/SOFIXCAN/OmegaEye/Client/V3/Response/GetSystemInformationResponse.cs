/*
 * Deserializes a successful system information reply into a SystemInformation object exposed as
 * SystemInfo.
 */
using Newtonsoft.Json;
using Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// システム情報取得応答
    /// </summary>
    public class GetSystemInformationResponse : AbstractResponse
    {
        public SystemInformation SystemInfo { get; private set; }

        protected override void Parse(string rawResponse)
        {
            // SystemInfo stays null after a non-2xx reply, since Load skips this call.
            SystemInfo = JsonConvert.DeserializeObject<SystemInformation>(rawResponse);
        }
    }
}
