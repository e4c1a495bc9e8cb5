/*
 * Feature bits of a device type, combinable; NoFeatures, zero, means none.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Возможности типа устройства.
    /// </summary>
    [Flags]
    public enum FeaturesFlagsEnum
    {
        NoFeatures = 0,
        HasDeviceInfoReport = 0x01,
        AutoIdentificateFWVer = 0x02,
        EnableProbingMapVer = 0x04,
    }
}
