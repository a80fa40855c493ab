/*
 * Tests the controller without a device: every call here either fails on its options or answers
 * from values the controller holds itself, so the Uri can point at port 1, where nothing listens.
 * AssertError accepts any exception type and compares only its HResult with the ProviderErrorCode
 * cast to int; DeviceVariableTests uses it too.
 */
using System;
using Xunit;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Tests
{
    public class OmegaEyeControllerTests
    {
        // 何も待ち受けていないポート: 以下の呼び出しは要求を送る前に答える
        private const string Option = "Uri=http://127.0.0.1:1/";

        private static OmegaEyeController Connect()
        {
            var controller = new OmegaEyeController();
            controller.Connect("test", Option);
            return controller;
        }

        internal static void AssertError(ProviderErrorCode expected, Action action)
        {
            Assert.Equal((int)expected, Assert.ThrowsAny<Exception>(action).HResult);
        }

        /// <summary>
        /// The cases are: no Uri at all, a Uri that does not parse, a Timeout that is not a number,
        /// and a Timeout of 600001, which is out of range.
        /// </summary>
        [Theory]
        [InlineData("Timeout=5", ProviderErrorCode.UnspecifiedRequiredOption)]
        [InlineData("Uri=not a uri", ProviderErrorCode.InvalidOptionType)]
        [InlineData(Option + ",Timeout=abc", ProviderErrorCode.InvalidOptionType)]
        [InlineData(Option + ",Timeout=600001", ProviderErrorCode.OutofRangeOptionValue)]
        public void ConnectRejectsBadOptions(string option, ProviderErrorCode expected)
        {
            AssertError(expected, () => new OmegaEyeController().Connect("test", option));
        }

        [Fact]
        public void VariableNamesListsAllVariables()
        {
            // The names must come back in exactly this order.
            Assert.Equal(new[] { "RESULTS", "LAST_RESULT", "@MAKER_NAME", "@VERSION", "@STATUS", "@SYSTEM_INFO" }, Connect().get_VariableNames(""));
        }

        [Fact]
        public void MakerNameIsZentarel()
        {
            // The lowercase name is accepted, so variable names are matched without regard to
            // case.
            Assert.Equal("ZENTAREL", Connect().AddVariable("@maker_name", "").Value);
        }

        [Fact]
        public void VersionIsTheAssemblyVersion()
        {
            var version = typeof(OmegaEyeController).Assembly.GetName().Version;
            Assert.Equal($"{version.Major}.{version.Minor}.{version.Build}", Connect().AddVariable("@VERSION", "").Value);
        }

        [Fact]
        public void UnknownVariableNameIsRejected()
        {
            AssertError(ProviderErrorCode.InvalidVariableName, () => Connect().AddVariable("@UNKNOWN", ""));
        }

        [Fact]
        public void WritesAreRejected()
        {
            var variable = Connect().AddVariable("@MAKER_NAME", "");
            // A string write is refused with the provider's NotSettableVariable code, while a
            // value of another type throws ArgumentException instead.
            AssertError(ProviderErrorCode.NotSettableVariable, () => variable.Value = "OTHER");
            Assert.Throws<ArgumentException>(() => variable.Value = 1);
        }

        /// <summary>
        /// Nothing listens on port 1, so a request would fail with CommunicationError; getting
        /// these option codes instead shows that AddVariable checks SettingId and Count before
        /// sending anything. SettingId 256 and -1 and Count 0 are out of range.
        /// </summary>
        [Theory]
        [InlineData("RESULTS", "SettingId=one", ProviderErrorCode.InvalidOptionType)]
        [InlineData("RESULTS", "SettingId=256", ProviderErrorCode.OutofRangeOptionValue)]
        [InlineData("RESULTS", "Count=many", ProviderErrorCode.InvalidOptionType)]
        [InlineData("RESULTS", "Count=0", ProviderErrorCode.OutofRangeOptionValue)]
        [InlineData("LAST_RESULT", "SettingId=one", ProviderErrorCode.InvalidOptionType)]
        [InlineData("LAST_RESULT", "SettingId=-1", ProviderErrorCode.OutofRangeOptionValue)]
        public void VariableOptionsAreCheckedBeforeAnyRequest(string name, string option, ProviderErrorCode expected)
        {
            AssertError(expected, () => Connect().AddVariable(name, option));
        }
    }
}
