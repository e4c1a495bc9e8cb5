/*
 * Program modes as single-bit flags. Several can be combined with "|", as in the attribute on the
 * terminal update form.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Режимы (применения) программы; флаги.
    /// </summary>
    [Flags]
    public enum SoftwareApplicationEnum : uint
    {
        /// <summary>
        /// Zero means no mode. A HasFlag test against it is always true.
        /// </summary>
        SWA_None = 0,
        CommercialUser = 0x01,
        ResourceProvider = 0x02,
        SupportService = 0x04,
        DeviceCheck = 0x08,
        FirstTune = 0x10,
        Calibrate = 0x20,
        Developer = 0x40,
        UsingInternal = 0x80,
    }
}
