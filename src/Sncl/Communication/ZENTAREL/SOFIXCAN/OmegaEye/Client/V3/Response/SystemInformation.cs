namespace Sncl.Communication.ZENTAREL.SOFIXCAN.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// システム情報
    /// </summary>
    public class SystemInformation
    {
        /// <summary>
        /// ソフトウェア（ファームウェア）のバージョン
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 機種名（システム名）
        /// </summary>
        public string Name { get; set; }
    }
}
