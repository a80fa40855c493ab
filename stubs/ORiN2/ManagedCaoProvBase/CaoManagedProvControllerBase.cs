// ORiN2 SDK の ORiN2.ManagedCaoProvBase.CaoManagedProvControllerBase の代替 (stand-in)。
// CAO エンジンの呼び出し (Connect, Disconnect, Execute, AddVariable) を派生クラスの Final* へ渡し、
// regasm の代わりに COM 登録キーを HKEY_CURRENT_USER\Software\Classes に書く。
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ORiN2.ManagedCaoProvBase
{
    /// <summary>
    /// 管理プロバイダコントローラの基底クラス
    /// </summary>
    public abstract class CaoManagedProvControllerBase : CaoManagedProvBase
    {
        private const string ClassesKey = @"Software\Classes";

        public void Connect(string bstrName, string bstrOption) => FinalConnect(bstrName, bstrOption);

        public void Disconnect() => FinalDisconnect();

        public object Execute(string bstrCommand, object vntParam) => FinalExecute(bstrCommand, vntParam);

        /// <summary>
        /// 変数を生成して初期化する。
        /// </summary>
        public CaoManagedProvVariableBase AddVariable(string bstrName, string bstrOption)
        {
            var variable = CreateVariable(bstrName, bstrOption);
            variable.Initialize(bstrName, bstrOption, this);
            return variable;
        }

        public abstract object get_VariableNames(string bstrOption);

        protected abstract void FinalConnect(string bstrName, string bstrOption);

        protected abstract void FinalDisconnect();

        protected abstract object FinalExecute(string command, object data);

        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);

        /// <summary>
        /// アセンブリの [ComRegisterFunction] メソッドを実行する。
        /// </summary>
        public static void RegisterComServer(Assembly assembly) => InvokeComFunctions(assembly, typeof(ComRegisterFunctionAttribute));

        /// <summary>
        /// アセンブリの [ComUnregisterFunction] メソッドを実行する。
        /// </summary>
        public static void UnregisterComServer(Assembly assembly) => InvokeComFunctions(assembly, typeof(ComUnregisterFunctionAttribute));

        /// <summary>
        /// 型を実行ファイルの LocalServer32 として登録する。
        /// </summary>
        public static void RegasmRegisterLocalServer(Type type, string progId, string description)
        {
            string clsid = type.GUID.ToString("B");
            using (var classes = Registry.CurrentUser.CreateSubKey(ClassesKey))
            {
                SetDefaultValue(classes, @"CLSID\" + clsid, description);
                SetDefaultValue(classes, @"CLSID\" + clsid + @"\LocalServer32", type.Assembly.Location);
                SetDefaultValue(classes, @"CLSID\" + clsid + @"\ProgID", progId);
                SetDefaultValue(classes, progId + @"\CLSID", clsid);
            }
        }

        /// <summary>
        /// RegasmRegisterLocalServer で書いたキーを削除する。
        /// </summary>
        public static void RegasmUnregisterLocalServer(Type type)
        {
            string clsid = @"CLSID\" + type.GUID.ToString("B");
            using (var classes = Registry.CurrentUser.CreateSubKey(ClassesKey))
            {
                string progId;
                using (var key = classes.OpenSubKey(clsid + @"\ProgID"))
                {
                    progId = key?.GetValue(string.Empty) as string;
                }

                classes.DeleteSubKeyTree(clsid, false);
                if (progId != null)
                {
                    classes.DeleteSubKeyTree(progId, false);
                }
            }
        }

        private static void SetDefaultValue(RegistryKey classes, string path, string value)
        {
            using (var key = classes.CreateSubKey(path))
            {
                key.SetValue(string.Empty, value);
            }
        }

        private static void InvokeComFunctions(Assembly assembly, Type attributeType)
        {
            foreach (var type in assembly.GetTypes())
            {
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.IsDefined(attributeType, false))
                    {
                        method.Invoke(null, new object[] { type });
                    }
                }
            }
        }
    }
}
