/*
 * Maps numeric device subtype codes to the kind of endpoint each one uses: either programmable
 * with a modem or fixed settings. The constructor builds the whole table once. Outside code gets
 * it through a property whose setter is private, so it cannot put another dictionary in its place.
 */
using System.Collections.Generic;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Holds the subtype-to-endpoint table for one instance. Every new instance builds its own copy
    /// of the same entries.
    /// </summary>
    internal class AvailableDeviceTypesForSubType
    {
        /// <summary>
        /// Fills DevicesEndPoints with a collection initializer. If the same key appeared twice,
        /// Dictionary.Add would throw ArgumentException and the constructor would fail.
        /// </summary>
        public AvailableDeviceTypesForSubType()
        {
            // The keys are hexadecimal literals. So 0xF11 is 3857, and 0x4009 and 0x4010 are 16393
            // and 16400, which leaves codes 0x400A through 0x400F without an entry. Looking up a
            // missing code with the indexer throws KeyNotFoundException, while TryGetValue returns
            // false.
            DevicesEndPoints = new Dictionary<int, EndPointTypesEnum_VK>() { { 0x20, EndPointTypesEnum_VK.ProgrammableWithModem }, // Н-Рго90
                                                                            { 0x24, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФПГ3.3
                                                                            { 0x25, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФХГ
                                                                            { 0x26, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФЖВ
                                                                            { 0x27, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФДНС
                                                                            { 0x28, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФШУМ
                                                                            { 0x29, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФКД
                                                                            { 0x2A, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФ4820
                                                                            { 0x2B, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФПГ3.1
                                                                            { 0x2D, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФ4821
                                                                            { 0x30, EndPointTypesEnum_VK.ProgrammableWithModem }, // ТВ200
                                                                            { 0x34, EndPointTypesEnum_VK.ProgrammableWithModem },
                                                                            { 0x37, EndPointTypesEnum_VK.ProgrammableWithModem },
                                                                            { 0xF11, EndPointTypesEnum_VK.ProgrammableWithModem }, //УФ4310
                                                                            { 0xF15, EndPointTypesEnum_VK.ProgrammableWithModem },
                                                                            { 0xF20, EndPointTypesEnum_VK.ProgrammableWithModem },
                                                                            { 0xF22, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФ4850
                                                                            { 0xF23, EndPointTypesEnum_VK.ProgrammableWithModem }, // УФ4220
                                                                            { 0xF24, EndPointTypesEnum_VK.ProgrammableWithModem }, // HRGO_VVT
                                                                            { 0x4000, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4001, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4002, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4003, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4004, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4005, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4006, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4007, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4008, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4009, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4010, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4011, EndPointTypesEnum_VK.FixedSettings },
                                                                            { 0x4012, EndPointTypesEnum_VK.FixedSettings } };
        }
        /// <summary>
        /// The lookup table from subtype code to endpoint kind. It is assigned only by the
        /// constructor, so it is never null after construction.
        /// </summary>
        public Dictionary<int, EndPointTypesEnum_VK> DevicesEndPoints { get; private set; }
    }
}
