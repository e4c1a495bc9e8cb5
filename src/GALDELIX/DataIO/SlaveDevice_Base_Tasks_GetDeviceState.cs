/*
 * Read-only descriptions of a device data archive: per-channel name, contract hour and day and a
 * reverse flag, each nullable except the name, and the set of active channels each paired with an
 * integer key.
 */
using System.Collections.Generic;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO
{
    internal class DeviceDataArchiveSingleChannelInfo
    {
        public readonly string ChannelName;
        public readonly int? ContractHour;
        public readonly int? ContractDay;
        public readonly bool? ReverseEnabled;

        public DeviceDataArchiveSingleChannelInfo(string _ChannelName, int? _ContractHour, int? _ContractDay,
                                                  bool? _ReverseEnabled)
        {
            this.ChannelName = _ChannelName;
            this.ContractHour = _ContractHour;
            this.ContractDay = _ContractDay;
            this.ReverseEnabled = _ReverseEnabled;
        }
    }

    internal class DeviceDataArchiveInfo
    {
        public readonly KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>[] ActiveChannels;

        /// <summary>
        /// The array is stored as given, not copied, so later changes to its elements by the caller
        /// show through.
        /// </summary>
        public DeviceDataArchiveInfo(KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>[] _ActiveChannels)
        {
            this.ActiveChannels = _ActiveChannels;
        }
    }
}
