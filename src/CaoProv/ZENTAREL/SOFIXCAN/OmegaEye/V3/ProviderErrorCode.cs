/*
 * Public error codes the provider reports, grouped as option, variable, communication and device
 * failures.
 */
namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3
{
    public enum ProviderErrorCode
    {
        /// <summary>
        /// Each value is negative and fits a signed 32-bit int.
        /// </summary>
        UnspecifiedRequiredOption = -2146369535,

        InvalidOptionType = -2146369534,

        OutofRangeOptionValue = -2146369533,

        InvalidVariableName = -2146368767,

        NotSettableVariable = -2146368766,

        CommunicationError = -2146365439,

        TimeoutError = -2146365438,

        DeviceError= -2146435072,
    }
}
