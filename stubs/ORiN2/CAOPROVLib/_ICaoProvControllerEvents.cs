// ORiN2 SDK の CAOPROVLib 相互運用型 _ICaoProvControllerEvents の代替 (stand-in)。
// コントローラの [ComSourceInterfaces] が名前で参照するだけで、イベントは発生させない。
using System.Runtime.InteropServices;

namespace CAOPROVLib
{
    /// <summary>
    /// コントローラのイベントインタフェース
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ICaoProvControllerEvents
    {
    }
}
