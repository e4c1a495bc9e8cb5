using System;

namespace GALDELIX.Communications
{
    /// <summary>
    /// Обмен с локальным адаптером Bluetooth LE (родной мост Windows) по собственному подпротоколу Worker_v1
    /// </summary>
    internal class WorkWith_WrapplerBTLE : Worker_v1
    {
        /// <summary>
        /// Идентификатор подпротокола моста Bluetooth LE
        /// </summary>
        static readonly Guid S_SubProtoId = new Guid("3B1C5E6A-8D2F-4F7B-9A41-6C0E2D7B5F10");

        public WorkWith_WrapplerBTLE()
            : base(S_SubProtoId)
        {
        }

        /// <summary>
        /// Родной мост Bluetooth LE есть только в Windows 10 и новее
        /// </summary>
        public static bool CanStartOnThisMachine()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;
        }
    }
}
