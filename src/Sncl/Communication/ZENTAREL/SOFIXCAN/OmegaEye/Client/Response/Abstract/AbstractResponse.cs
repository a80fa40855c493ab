/*
 * Holds the raw status and body of one OmegaEye reply, and lets each subclass parse the body only
 * when the status is 2xx.
 */
using System.Net;

namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.Response.Abstract
{
    /// <summary>
    /// OmegaEye応答の基底クラス
    /// </summary>
    public abstract class AbstractResponse
    {
        /// <summary>
        /// HTTPステータスコード
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// 応答本文の文字列
        /// </summary>
        public string RawResponse { get; private set; }

        /// <summary>
        /// ステータスコードが2xx以外ならtrue
        /// </summary>
        public bool IsError => (int)StatusCode < 200 || (int)StatusCode > 299;

        /// <summary>
        /// Called by AbstractCommand.GetAsync. On a non-2xx status such as 404 or 304, Parse is
        /// skipped, so subclass result properties keep their defaults and only RawResponse holds
        /// the body.
        /// </summary>
        internal void Load(HttpStatusCode statusCode, string rawResponse)
        {
            StatusCode = statusCode;
            RawResponse = rawResponse;

            if (!IsError)
            {
                Parse(rawResponse);
            }
        }

        /// <summary>
        /// 正常応答の本文を解析する。
        /// </summary>
        protected abstract void Parse(string rawResponse);
    }
}
