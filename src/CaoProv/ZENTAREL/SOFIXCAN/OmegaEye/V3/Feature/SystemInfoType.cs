/*
 * Codes for the kinds of system information that can be requested.
 */
using System;
using System.Runtime.InteropServices;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature
{
    /// <summary>
    /// Hidden from COM callers.
    /// </summary>
    [ComVisible(false)]
    internal enum SystemInfoType
    {
        SystemInfo = 0,

        MeasurementState = 1,

        MakerName = 2,

        Version = 3,

        LatestMeasurement = 4,
    }
}
