/*
 * Holds the fixed message texts and format strings that the provider uses when reporting option
 * and variable errors.
 */
namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions
{
    /// <summary>
    /// エラーメッセージ定義
    /// </summary>
    internal static class ErrorInfo
    {
        public const string NotSpecifiedRequiredOptionMessageFormat = "Required option is not specified. [Options = {0}]";

        public const string CannotSetVariableMessage = "This variable cannot be set to a value.";

        /// <summary>
        /// Takes three format arguments: {0} is the option name, {1} the lower bound, and {2} the
        /// upper bound.
        /// </summary>
        public const string OutofRangeOptionValueMessageFormat = "{0} option valid value is between {1} and {2}.";
    }
}
