
/*
 * Holds the slave variables of a debug mode, together with single-bit flag constants.
 */
namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    class GrandDebugMode
    {
        public GroupOfVariables m_DebugMode_Grp;
        public SlaveVar_Integer Var_CtrlReg;
        public SlaveVar_Float Debug_Qwork;
        public SlaveVar_Float Debug_T;
        public SlaveVar_Float Debug_P;
        public SlaveVar_Integer Debug_Flags;

        /// <summary>
        /// Each flag is a distinct power of two, so flags combine by OR: Qwork with P gives 5.
        /// </summary>
        public const int Debug_Flag_Qwork = 1;
        public const int Debug_Flag_T = 2;
        public const int Debug_Flag_P = 4;
        public const int Debug_Flag_ResetTimer = 8;
        public const int Debug_Flag_ResetValues = 16;
        public const int Debug_Flag_WorkEnabled = 32;

        public ASlaveVariable WriteParamsPasswordVar;
    }
}
