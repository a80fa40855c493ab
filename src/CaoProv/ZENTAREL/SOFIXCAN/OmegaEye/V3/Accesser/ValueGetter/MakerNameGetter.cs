/*
 * Returns a fixed maker name string without contacting the device or using any connection.
 */
namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter
{
    /// <summary>
    /// メーカー名取得クラス
    /// </summary>
    internal class MakerNameGetter : IValueGetter<string>
    {
        public string GetValue()
        {
           return "ZENTAREL";
        }
    }
}
