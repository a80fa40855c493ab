/*
 * Defines the provider's exception family. Each type fixes an HRESULT from the provider error
 * codes and a message template, and the shared base stores that HRESULT on the exception. Callers
 * throw these for option parsing errors, unknown or read-only variables, timeouts, and
 * communication or HTTP failures. Every type also keeps the serialization constructor so it can be
 * rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions
{
    /// <summary>
    /// SetがサポートされていないSetを呼び出したことを表す例外
    /// </summary>
    public class ProviderNotSettableVariableException : ProviderException
    {
        /// <summary>
        /// The message quotes the variable name, e.g. "LAST_RESULT" is not settable variable.
        /// </summary>
        public ProviderNotSettableVariableException(string variableName)
            : base((int)ProviderErrorCode.NotSettableVariable, $"\"{variableName}\" is not settable variable.")
        {
        }

        public ProviderNotSettableVariableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class ProviderCommunicationErrorException : ProviderException
    {
        public const string MessageFormat = "An error occurred during communication. [Details={0}]";

        /// <summary>
        /// The message embeds the inner exception's message, and the exception itself is kept as
        /// InnerException for diagnostics.
        /// </summary>
        public ProviderCommunicationErrorException(Exception innerException)
            : base((int)ProviderErrorCode.CommunicationError, string.Format(MessageFormat, innerException.Message), innerException)
        {
        }

        /// <summary>
        /// Used when there is only a text description and no exception to wrap.
        /// </summary>
        public ProviderCommunicationErrorException(string detailMessage)
           : base((int)ProviderErrorCode.CommunicationError, string.Format(MessageFormat, detailMessage))
        {
        }

        public ProviderCommunicationErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class ProviderHttpResponseException : ProviderException
    {
        public const string MessageFormat = "HTTP status code other than normal received. [Status={0}]";

        /// <summary>
        /// The HTTP status is bitwise-ORed into the DeviceError code, so the status becomes part of
        /// the HRESULT; e.g. a 404 response gives DeviceError | 404 and the message ends with
        /// "[Status=404]".
        /// </summary>
        public ProviderHttpResponseException(int status)
            : base((int)ProviderErrorCode.DeviceError | status, string.Format(MessageFormat, status))
        {
        }

        public ProviderHttpResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// 変数名にサポートされていない変数名が指定されたことを表す例外
    /// </summary>
    public class ProviderInvalidVariableNameException : ProviderException
    {
        public const string MessageFormat = "An unsupported variable name was specified. [Variable name={0}]";

        /// <summary>
        /// Thrown by the controller when no variable type matches the requested name.
        /// </summary>
        public ProviderInvalidVariableNameException(string variableName)
            : base((int)ProviderErrorCode.InvalidVariableName, string.Format(MessageFormat, variableName))
        {
        }

        public ProviderInvalidVariableNameException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// オプションの値が有効な範囲外であることを表す例外
    /// </summary>
    public class ProviderOutofRangeOptionException : ProviderException
    {
        /// <summary>
        /// The placeholders run name, min, max, actual, so the arguments are reordered relative to
        /// the constructor parameters.
        /// </summary>
        public const string MessageFormat = "\"{0}\" option valid value is between {1} and {2} [Actual={3}]";

        /// <summary>
        /// Example: optionName "Timeout", actual 700000, min 0 and max 600000 give "Timeout" option
        /// valid value is between 0 and 600000 [Actual=700000].
        /// </summary>
        public ProviderOutofRangeOptionException(string optionName, object actual, object min, object max)
            : base((int)ProviderErrorCode.OutofRangeOptionValue, string.Format(MessageFormat, optionName, min, max, actual))
        {
        }

        public ProviderOutofRangeOptionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///  オプションの値が無効な形式であることを表す例外
    /// </summary>
    public class ProviderInvalidOptionTypeException : ProviderException
    {
        public const string MessageFormat = "An invalid  \"{0}\" option is specified. [Specified value={1}]";
        /// <summary>
        /// Adds a third placeholder for the inner exception's message.
        /// </summary>
        public const string DetailMessageFormat = "An invalid  \"{0}\" option is specified. [Specified value={1}]. {2}";

        public ProviderInvalidOptionTypeException(string optionName, object specifiedValue)
            : base((int)ProviderErrorCode.InvalidOptionType, string.Format(MessageFormat, optionName, specifiedValue))
        {
        }

        /// <summary>
        /// Used when parsing threw, so the cause's message is appended and the cause is kept as
        /// InnerException.
        /// </summary>
        public ProviderInvalidOptionTypeException(string optionName, object specifiedValue, Exception innerException)
            : base((int)ProviderErrorCode.InvalidOptionType, string.Format(DetailMessageFormat, optionName, specifiedValue, innerException.Message), innerException)
        {
        }

        public ProviderInvalidOptionTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// タイムアウトが発生した事を示す例外
    /// </summary>
    public class ProviderTimeoutException : ProviderException
    {
        public const string MessageFormat = "Timeout occurred. [Timeout(ms)={0}]";

        /// <summary>
        /// timeout is the configured value in milliseconds, shown in the message.
        /// </summary>
        public ProviderTimeoutException(int timeout)
            : base((int)ProviderErrorCode.TimeoutError, string.Format(MessageFormat, timeout))
        {
        }

        public ProviderTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// 必要なオプションが指定されていないことを表す例外
    /// </summary>
    public class ProviderUnspecifiedRequiredOptionException : ProviderException
    {
        public const string MessageFormat = "The \"{0}\" option is required.";

        /// <summary>
        /// Thrown by the controller option parsing when the Uri option is absent.
        /// </summary>
        public ProviderUnspecifiedRequiredOptionException(string optionName)
            : base((int)ProviderErrorCode.UnspecifiedRequiredOption, string.Format(MessageFormat, optionName))
        {
        }

        public ProviderUnspecifiedRequiredOptionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// OmegaEyeProvider独自の例外基底クラス
    /// </summary>
    public class ProviderException : Exception
    {
        /// <summary>
        /// Each constructor assigns HResult after the base Exception constructor has set the
        /// message and inner exception. The serialization constructor instead restores HResult,
        /// along with the other fields, from the SerializationInfo.
        /// </summary>
        public ProviderException(int hresult)
        {
            HResult = hresult;
        }

        public ProviderException(int hresult, string message) : base(message)
        {
            HResult = hresult;
        }

        public ProviderException(int hresult, string message, Exception innerException) : base(message, innerException)
        {
            HResult = hresult;
        }

        public ProviderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
