/*
 * Holds one fixed set of license details passed in through the constructor, exposing them as
 * readonly fields and decoding three boolean properties from single bits of a flags word.
 */
using System;
using System.Runtime.CompilerServices;

namespace SWL2 {
    internal class CommonLicenseInfo {
        public readonly string EmbeddedTitle;
        public readonly bool UseSoftwareEnabled;
        public readonly string LicenseStatusTxt;
        public readonly string SpecBuildText;
        public readonly string MySerialNumber;
        public readonly string AdditionalSwInfo;

        /// <summary>
        /// The only constructor always overwrites these defaults, so MaxValue and MinValue never
        /// show on a constructed instance.
        /// </summary>
        public readonly DateTime ToActivationDate = DateTime.MaxValue;
        public readonly DateTime ToDeactivationDate = DateTime.MinValue;

        /// <summary>
        /// Only the array reference is stored, so later changes a caller makes to the passed array
        /// show through here.
        /// </summary>
        protected readonly byte[] m_UserData;
        protected readonly uint   m_ActivationFlags;		//flags

        /// <summary>
        /// Each Is property tests one bit of the flags; for flags 5, IsDemo and IsSpecBuild are
        /// true and IsShortBuild is false.
        /// </summary>
        public bool IsDemo
        {
            get { return ((m_ActivationFlags & 1u) != 0); }
        }

        public bool IsShortBuild
        {
            get { return ((m_ActivationFlags & 2u) != 0); }
        }

        public bool IsSpecBuild {
            get { return (m_ActivationFlags & 4u) != 0; }
        }


        public CommonLicenseInfo(string _EmbeddedTitle,
            bool _UseSoftwareEnabled, string _LicenseStatusTxt, string _SpecBuildText, uint _ActivationFlags,
            string _MySerialNumber, DateTime _ToActivationDate, DateTime _ToDeactivationDate, string _AdditionalInfo, byte[] _UserData) {
            EmbeddedTitle = _EmbeddedTitle;
            UseSoftwareEnabled = _UseSoftwareEnabled;
            LicenseStatusTxt = _LicenseStatusTxt;
            SpecBuildText = _SpecBuildText;
            m_ActivationFlags = _ActivationFlags;
            MySerialNumber = _MySerialNumber;
            ToActivationDate = _ToActivationDate;
            ToDeactivationDate = _ToDeactivationDate;
            AdditionalSwInfo = _AdditionalInfo;
            m_UserData = _UserData;
        }
    }
}
