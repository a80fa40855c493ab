// ORiN2 SDK の ORiN2.ManagedCaoProvBase.CaoManagedProvOutprocessControllerBase の代替 (stand-in)。
// プロセス外 (ExeCOMServer) で動くコントローラの基底クラスで、ここでは CaoManagedProvControllerBase と同じ。
namespace ORiN2.ManagedCaoProvBase
{
    /// <summary>
    /// プロセス外コントローラの基底クラス
    /// </summary>
    public abstract class CaoManagedProvOutprocessControllerBase : CaoManagedProvControllerBase
    {
    }
}
