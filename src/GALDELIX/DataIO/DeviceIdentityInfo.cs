using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Идентификация устройства из его ответа: код типа и версия ПО.
    /// </summary>
    internal class DeviceIdentityInfo
    {
        public ulong DeviceID;
        public string VersionStr;

        /// <summary>
        /// Сравнение версии устройства с версией вида "a.b.c": &gt;0 - устройство новее, 0 - равны,
        /// &lt;0 - старее; null - версию не разобрать.
        /// </summary>
        public int? TryCompareVK_Versions(string _version)
        {
            Version my, other;
            if (!Version.TryParse(VersionStr, out my) || !Version.TryParse(_version, out other))
                return null;
            return my.CompareTo(other);
        }

        /// <summary>
        /// То же для версий BP-20 (вида "4.24.3.0").
        /// </summary>
        public int? TryCompareVK_Versions_BP20(string _version)
        {
            return TryCompareVK_Versions(_version);
        }
    }
}
