// ORiN2 SDK の ORiN2.ManagedCaoProvBase.CaoManagedProvBase の代替 (stand-in)。
namespace ORiN2.ManagedCaoProvBase
{
    /// <summary>
    /// 管理プロバイダオブジェクトの基底クラス
    /// </summary>
    public abstract class CaoManagedProvBase
    {
        protected abstract void DisposeManagedObjects();

        protected abstract void DisposeUnmanagedObjects();
    }
}
