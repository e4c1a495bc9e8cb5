/*
 * Holds the metadata attached to a device-type class: a PNG image as bytes, a device family, a
 * display name and feature flags. The constructor sets each of them once and the setters are
 * private, so they do not change afterwards. Because the attribute is neither repeatable nor
 * inherited, a class carries at most one mark of its own.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Отмечает класс, реализующий тип устройства: по нему строится список поддерживаемых типов.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class I_Am_SlaveDeviceImpl : Attribute
    {
        public byte[] DeviceTypePngImage64 { get; private set; }
        public AvailableDevicesFamiliesEnum MyDevicesGroup { get; private set; }
        public string DeviceName { get; private set; }
        public FeaturesFlagsEnum FeaturesFlags { get; private set; }

        public I_Am_SlaveDeviceImpl(byte[] _deviceTypePngImage64, AvailableDevicesFamiliesEnum _group, string _deviceName, FeaturesFlagsEnum _features, object _reserved = null)
        {
            DeviceTypePngImage64 = _deviceTypePngImage64;
            MyDevicesGroup = _group;
            DeviceName = _deviceName;
            FeaturesFlags = _features;
        }
    }
}
