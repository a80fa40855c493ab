// ORiN2 SDK の ORiN2.ManagedCaoProvBase.CaoManagedProvVariableBase の代替 (stand-in)。
namespace ORiN2.ManagedCaoProvBase
{
    /// <summary>
    /// 管理プロバイダ変数の基底クラス
    /// </summary>
    public abstract class CaoManagedProvVariableBase : CaoManagedProvBase
    {
        public string Name { get; private set; }

        public abstract object Value { get; set; }

        internal void Initialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            Name = bstrName;
            FinalInitialize(bstrName, bstrOption, parent);
        }

        protected abstract void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
    }
}
