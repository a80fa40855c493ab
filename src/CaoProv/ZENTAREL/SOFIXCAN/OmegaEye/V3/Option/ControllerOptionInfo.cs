/*
 * Parses the controller's connection option string into the device server URI and a request
 * timeout in milliseconds. Uri is required and must be accepted by the System.Uri constructor.
 * Timeout is optional, defaults to 2000 and must be an integer from 0 to 600000. Any violation
 * throws the matching provider exception from the constructor, so a constructed instance always
 * has a Uri.
 */
using ORiN2.CAO.Provider.Utility;
using System;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Exceptions;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Option
{
    public class ControllerOptionInfo
    {
        private const int MinTimeout = 0;
        private const int MaxTimeout = 600000;
        private const int DefaultTimeout = 2000;

        private const string UriOption = "Uri";
        private const string TimeoutOption = "Timeout";

        public Uri Uri { get; }
        public int Timeout { get; } = DefaultTimeout;

        public ControllerOptionInfo(string optionString)
        {
            var optionParser = new OptionStringParser(optionString);

            if (optionParser.ContainsKey(UriOption))
            {
                string temp = optionParser[UriOption];
                try
                {
                    // A relative or malformed string such as "device1" makes the constructor
                    // throw, and the cause is kept in the thrown exception.
                    Uri = new Uri(temp);
                }
                catch (Exception ex)
                {
                    throw new ProviderInvalidOptionTypeException(UriOption, temp, ex);
                }
            }
            else
            {
                throw new ProviderUnspecifiedRequiredOptionException(UriOption);
            }

            if (optionParser.ContainsKey(TimeoutOption))
            {
                string temp = optionParser[TimeoutOption];
                if (int.TryParse(temp, out int timeout) is false)
                {
                    throw new ProviderInvalidOptionTypeException(TimeoutOption, temp);
                }

                if (timeout < MinTimeout || timeout > MaxTimeout)
                {
                    throw new ProviderOutofRangeOptionException(TimeoutOption, timeout, MinTimeout, MaxTimeout);
                }

                // When the option is absent, the initializer's 2000 remains.
                Timeout = timeout;
            }
        }
    }
}
