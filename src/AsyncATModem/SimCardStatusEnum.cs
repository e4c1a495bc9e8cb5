/*
 * SIM card states reported by +CPIN, with hyphens and spaces removed from the PIN/PUK names.
 * Undefined is zero, the value of any unset field of this type.
 */
namespace AsyncATModem
{
    /// <summary>
    /// Состояние SIM-карты по ответу +CPIN (3GPP TS 27.007).
    /// </summary>
    internal enum SimCardStatusEnum
    {
        Undefined = 0,
        UndefinedError,
        UNKNOWN,
        NotInserted,
        Inserted,
        READY,
        SIM_PIN,
        SIM_PUK,
        PHSIM_PIN,
        PHFSIM_PIN,
        PHFSIM_PUK,
        SIMPIN2,
        SIMPUK2,
        PHNET_PIN,
        PHNET_PUK,
        PHNETSUB_PIN,
        PHNETSUB_PUK,
        PHSP_PIN,
        PHSP_PUK,
        PHCORP_PIN,
        PHCORP_PUK,
        PHMCL_PIN
    }
}
