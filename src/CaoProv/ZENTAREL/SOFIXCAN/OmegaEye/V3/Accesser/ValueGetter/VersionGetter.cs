/*
 * Returns the version of the assembly containing this code as text.
 */
using System.Reflection;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter
{
    /// <summary>
    /// バージョンクラス
    /// </summary>
    internal class VersionGetter : IValueGetter<string>
    {
        public string GetValue()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }
    }
}
