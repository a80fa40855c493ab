/*
 * Implements the COM-visible controller of the device's CAO provider and the variables it exposes,
 * and hosts it as an executable COM server. Connecting parses the option string into a
 * ControllerOptionInfo and builds an OmegaEyeFeature. Creating a variable picks a variable class
 * by name, and each variable builds its value getter from that feature when it is initialized.
 * Reading a variable's Value runs the getter, which queries the device, while writing is rejected.
 * Disconnecting disposes the feature and its HTTP client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CAOPROVLib;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Option;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3
{
    /// <summary>
    /// The Guid and ProgId identify this class to COM clients; ClassInterfaceType.None means no
    /// automatic class interface is generated for it.
    /// </summary>
    [Guid("b3b8aa57-4ecf-4a3e-b888-09366cebef91")]
    [ProgId("CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3")]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_ICaoProvControllerEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class OmegaEyeController : CaoManagedProvOutprocessControllerBase
    {
        /// <summary>
        /// Stays null until FinalConnect runs; the variables' lambdas read this field each time
        /// they are invoked.
        /// </summary>
        private OmegaEyeFeature feature = null;

        public OmegaEyeController() : base()
        {
        }

        /// <summary>
        /// Lists the six names clients can request. The two results entries are prefixes that
        /// CreateVariable matches at the start of a name, while the @ names must match exactly,
        /// ignoring case. The option string is not used.
        /// </summary>
        public override Object get_VariableNames(String bstrOption)
        {
            var variableNames = new List<string>()
            {
                ResultsVariable.TargetIdentifer,
                LastResultVariable.TargetIdentifer,
                MakerNameVariable.TargetName,
                VersionVariable.TargetName,
                StatusVariable.TargetName,
                SystemInfoVariable.TargetName,
            };

            return variableNames.ToArray();
        }

        /// <summary>
        /// Called during COM registration; registers the type as a local server under the ProgId
        /// with the given description.
        /// </summary>
        [ComRegisterFunction]
        internal static void RegisterFunction(System.Type type)
        {
            RegasmRegisterLocalServer(type, "CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3", "ZENTAREL OmegaEye CAO Provider Ver3.*");
        }

        /// <summary>
        /// Called during COM unregistration to undo the local server registration.
        /// </summary>
        [ComUnregisterFunction]
        internal static void UnregisterFunction(System.Type type)
        {
            CaoManagedProvControllerBase.RegasmUnregisterLocalServer(type);
        }

        /// <summary>
        /// Parses the connection option string first, which throws a provider exception if Uri is
        /// missing or invalid or Timeout is bad. Only after that does it create the feature that
        /// variables will read through.
        /// </summary>
        protected override void FinalConnect(string bstrName, string bstrOption)
        {
            var optionInfo = new ControllerOptionInfo(bstrOption);
            feature = new OmegaEyeFeature(optionInfo);
        }

        /// <summary>
        /// Releases the feature and, through it, the connector's HttpClient.
        /// </summary>
        protected override void FinalDisconnect()
        {
            feature.Dispose();
        }

        protected override void DisposeManagedObjects() { }

        protected override void DisposeUnmanagedObjects() { }

        protected override object FinalExecute(string command, object data)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            if (MakerNameVariable.IsMatchName(name))
            {
                return new MakerNameVariable(() => feature);
            }
            if (VersionVariable.IsMatchName(name))
            {
                return new VersionVariable(() => feature);
            }
            if (SystemInfoVariable.IsMatchName(name))
            {
                return new SystemInfoVariable(() => feature);
            }
            if (StatusVariable.IsMatchName(name))
            {
                return new StatusVariable(() => feature);
            }
            if (LastResultVariable.IsMatchName(name))
            {
                return new LastResultVariable(() => feature);
            }
            if (ResultsVariable.IsMatchName(name))
            {
                return new ResultsVariable(() => feature);
            }

            throw new ProviderInvalidVariableNameException(name);
        }
    }

    /// <summary>
    /// Shared base of the provider's variables. T is the value type, and the getter for that type
    /// is created once in FinalInitialize from the variable's option string and then reused for
    /// every Value read.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public abstract class AbstractOmegaEyeVariable<T> : CaoManagedProvVariableBase
    {
        protected AbstractOmegaEyeVariable(Func<OmegaEyeFeature> featureGetFunc)
        {
            FeatureGetFunc = featureGetFunc;
        }

        /// <summary>
        /// Reading calls the getter, which queries the device each time. Writing a value of type T
        /// goes to SetValue, which rejects it unless overridden; a value of another type raises
        /// ArgumentException naming the expected and actual types.
        /// </summary>
        public override object Value
        {
            get => GetValue();
            set
            {
                if (value is T typedValue)
                {
                    SetValue(typedValue);
                }
                else
                {
                    throw new ArgumentException(string.Format("The value type is failed. [Expected = {0}, Actual = {1}]", typeof(T), value.GetType()));
                }
            }
        }

        /// <summary>
        /// Each subclass parses the options it needs here and asks the feature for a matching
        /// getter.
        /// </summary>
        private protected abstract Accesser.ValueGetter.IValueGetter<T> CreateValueGetter(string bstrOption);


        private protected Accesser.ValueGetter.IValueGetter<T> ValueGetter { get; private set; }

        private protected Func<OmegaEyeFeature> FeatureGetFunc { get; }

        /// <summary>
        /// FeatureGetFunc() must return a live feature here, so the controller must be connected
        /// before variables are initialized.
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            ValueGetter = CreateValueGetter(bstrOption);
        }

        protected override void DisposeManagedObjects() { }

        protected override void DisposeUnmanagedObjects() { }

        private protected virtual T GetValue() => ValueGetter.GetValue();

        /// <summary>
        /// None of the variables here override this, so every one of them is read-only.
        /// </summary>
        private protected virtual void SetValue(T value) => throw new ProviderNotSettableVariableException(Name);
    }

    /// <summary>
    /// メーカー名変数
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class MakerNameVariable : AbstractOmegaEyeVariable<string>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetName = "@MAKER_NAME";

        public MakerNameVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        /// <summary>
        /// Exact match, ignoring case under the current culture; null or empty names never match.
        /// </summary>
        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return TargetName.Equals(variableName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Delegates to the feature; the option string is ignored.
        /// </summary>
        private protected override Accesser.ValueGetter.IValueGetter<string> CreateValueGetter(string bstrOption)
        {
            return FeatureGetFunc().CreateMakerNameGetter();
        }
    }

    /// <summary>
    /// 最終取得変数
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class LastResultVariable : AbstractOmegaEyeVariable<string[]>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetIdentifer = "LAST_RESULT";

        private const string SettingNumberOption = "SettingId";

        private const int MinSettingNumber = 0;
        private const int MaxSettingNumber = 255;
        private const int DefaultSettingNumber = 0;

        public LastResultVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        /// <summary>
        /// Prefix match: any name that starts with LAST_RESULT, ignoring case, is accepted, e.g.
        /// "last_result" or "LAST_RESULT2".
        /// </summary>
        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return variableName.IndexOf(TargetIdentifer, StringComparison.CurrentCultureIgnoreCase) is 0;
        }

        /// <summary>
        /// SettingId defaults to 0 and must parse as an int between 0 and 255. E.g. "12" yields
        /// setting number 12, "abc" throws ProviderInvalidOptionTypeException, and "300" throws
        /// ProviderOutofRangeOptionException.
        /// </summary>
        private protected override Accesser.ValueGetter.IValueGetter<string[]> CreateValueGetter(string bstrOption)
        {
            var optionParser = new OptionStringParser(bstrOption);

            int settingNumber = DefaultSettingNumber;

            // When SettingId is absent, the default 0 is kept without validation.
            if (optionParser.ContainsKey(SettingNumberOption))
            {
                string temp = optionParser[SettingNumberOption];
                if (int.TryParse(temp, out settingNumber) is false)
                {
                    throw new ProviderInvalidOptionTypeException(SettingNumberOption, temp);
                }

                if (settingNumber < MinSettingNumber || settingNumber > MaxSettingNumber)
                {
                    throw new ProviderOutofRangeOptionException(SettingNumberOption, settingNumber, MinSettingNumber, MaxSettingNumber);
                }
            }

            // The range check above keeps Convert.ToByte from overflowing.
            return FeatureGetFunc().CreateLastResultGetter(Convert.ToByte(settingNumber));
        }
    }

    /// <summary>
    /// 測定結果変数
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ResultsVariable : AbstractOmegaEyeVariable<object[]>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetIdentifer = "RESULTS";

        private const string SettingNumberOption = "SettingId";
        private const string AcquiredDataCountOption = "Count";

        private const int MinSettingNumber = 0;
        private const int MaxSettingNumber = 255;
        private const int DefaultSettingNumber = 0;

        private const int MinAcquiredDataCount = 1;
        private const int MaxAcquiredDataCount = int.MaxValue;
        private const int DefaultAcquiredDataCount = 1;

        public ResultsVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        /// <summary>
        /// Same prefix rule as LAST_RESULT, using RESULTS.
        /// </summary>
        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return variableName.IndexOf(TargetIdentifer, StringComparison.CurrentCultureIgnoreCase) is 0;
        }

        /// <summary>
        /// SettingId follows the LAST_RESULT rules; Count defaults to 1 and must be at least 1.
        /// </summary>
        private protected override Accesser.ValueGetter.IValueGetter<object[]> CreateValueGetter(string bstrOption)
        {
            var optionParser = new OptionStringParser(bstrOption);

            int settingNumber = DefaultSettingNumber;
            int count = DefaultAcquiredDataCount;

            if (optionParser.ContainsKey(SettingNumberOption))
            {
                string temp = optionParser[SettingNumberOption];

                if (int.TryParse(temp, out settingNumber) is false)
                {
                    throw new ProviderInvalidOptionTypeException(SettingNumberOption, temp);
                }

                if (settingNumber < MinSettingNumber || settingNumber > MaxSettingNumber)
                {
                    throw new ProviderOutofRangeOptionException(SettingNumberOption, settingNumber, MinSettingNumber, MaxSettingNumber);
                }
            }

            // Count is validated independently of SettingId, so either option may be given alone.
            if (optionParser.ContainsKey(AcquiredDataCountOption))
            {
                string temp = optionParser[AcquiredDataCountOption];

                if (int.TryParse(temp, out count) is false)
                {
                    throw new ProviderInvalidOptionTypeException(AcquiredDataCountOption, temp);
                }

                // The upper bound is int.MaxValue, so only values below 1 (e.g. 0 or -3) reach
                // this throw. Numbers too large for int have already failed TryParse above and
                // were reported as an invalid type.
                if (count < MinAcquiredDataCount || count > MaxAcquiredDataCount)
                {
                    throw new ProviderOutofRangeOptionException(AcquiredDataCountOption, count, MinAcquiredDataCount, MaxAcquiredDataCount);
                }
            }

            return FeatureGetFunc().CreateResultsGetter(Convert.ToByte(settingNumber), count);
        }
    }

    /// <summary>
    /// ステータス変数
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class StatusVariable : AbstractOmegaEyeVariable<string>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetName = "@STATUS";

        public StatusVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return TargetName.Equals(variableName, StringComparison.CurrentCultureIgnoreCase);
        }

        private protected override Accesser.ValueGetter.IValueGetter<string> CreateValueGetter(string bstrOption)
        {
            return FeatureGetFunc().CreateStatusGetter();
        }

        private protected override string GetValue() => ValueGetter.GetValue();
    }

    /// <summary>
    /// システム情報
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SystemInfoVariable : AbstractOmegaEyeVariable<string[]>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetName = "@SYSTEM_INFO";

        public SystemInfoVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return TargetName.Equals(variableName, StringComparison.CurrentCultureIgnoreCase);
        }

        private protected override Accesser.ValueGetter.IValueGetter<string[]> CreateValueGetter(string bstrOption)
        {
            return FeatureGetFunc().CreateSystemInfoGetter();
        }
    }

    /// <summary>
    /// バージョン管理変数
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class VersionVariable : AbstractOmegaEyeVariable<string>
    {
        /// <summary>
        /// 変数名
        /// </summary>
        public const string TargetName = "@VERSION";

        public VersionVariable(Func<OmegaEyeFeature> featureGetFunc) : base(featureGetFunc)
        {
        }

        public static bool IsMatchName(string variableName)
        {
            if (string.IsNullOrEmpty(variableName)) { return false; }
            return TargetName.Equals(variableName, StringComparison.CurrentCultureIgnoreCase);
        }

        private protected override Accesser.ValueGetter.IValueGetter<string> CreateValueGetter(string bstrOption)
        {
            return FeatureGetFunc().CreateVersionGetter();
        }
    }

    /// <summary>
    /// Entry point of the executable: prepares the COM server host with the controller type, then
    /// runs it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ExeCOMServer.Initialize(typeof(OmegaEyeController));
            ExeCOMServer.Instance.Run();
        }
    }
}
