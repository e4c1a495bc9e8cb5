using System;
using System.Text;

namespace AsyncATModem
{
    // Class to realize AT commands as described in 3GPP Technical Specification
    // GPP TS 27.007: Digital cellular telecommunications (Phase 2+); AT command set for User Equipment (UE)
    class ATCmd_3GPP_TS_27007 : ATCommand
    {
        /// <summary>
        /// Each value packs a sequential low id, which keeps every member distinct, with optional
        /// flag bits in the top byte (C_ReadOnlyValue, C_CanWriteValue, C_AnswerContainsPartOfCmd).
        /// The flags are read by masking, so a new member must keep its low id unique and OR in
        /// only the flags it needs.
        /// </summary>
        internal enum CommandsEnum : uint
        {
            // General
            CGMI = 0x10000001,
            CGMM = 0x10000002,
            CGMR = 0x10000003,
            CGSN = 0x10000004,
            CSCS = 0x5U,
            CIMI = 0x10000006,
            // Call control
            CMUX = 0x7U,
            WS46 = 0x8U,
            CPWC = 0x9U,
            CHUP = 0xaU,
            CBST = 0xbU,
            CRLP = 0xcU,
            CR = 0xdU,
            CEER = 0xeU,
            CRC = 0xfU,
            CSNS = 0x10U,
            CVHU = 0x11U,
            // Network service related
            CNUM = 0x12U,
            COPN = 0x13U,
            /// <summary>
            /// The 0x08000000 bit makes TryLoadAnswer look for "+CREG" in the reply and keep only
            /// the text after "+CREG:".
            /// </summary>
            CREG = 0x08000014U,
            COPS = 0x15U,
            CLCK = 0x16U,
            CLCK2 = 0x17U,
            CPWD = 0x18U,
            CLIP = 0x19U,
            CLIR = 0x1aU,
            CCFC = 0x1bU,
            CCWA = 0x1cU,
            CHLD = 0x1dU,
            CUSD = 0x1eU,
            CAOC = 0x1fU,
            CLCC = 0x20U,
            CSSN = 0x21U,
            CCUG = 0x22U,
            CPOL = 0x23U,
            CPLS = 0x24U,
            CTFR = 0x25U,
            CPAS = 0x26U,
            CFUN = 0x27U,
            CPIN = 0x08000028U,
            /// <summary>
            /// 0x18000029 carries both the read-only bit and the answer-contains-part-of-command
            /// bit. A ReadValue therefore sends plain "AT+CSQ" with no '?', and the reply is cut
            /// after "+CSQ:".
            /// </summary>
            CSQ = 0x18000029U,
            CIND = 0x2aU,
            CMER = 0x2bU,
            // Phonebooks
            CPBS = 0x2cU,
            CPBR = 0x2dU,
            CPBF = 0x2eU,
            CPBW = 0x2fU,
            // Clock
            CCLK = 0x30U,
            CALA = 0x31U,
            CAPD = 0x32U,
            CSDF = 0x33U,
            CSTF = 0x34U,
            CTZR = 0x35U,
            CTZU = 0x36U,
            // SIM
            CRSM = 0x37U,
            // Audio commands
            CALM = 0x38U,
            CRSL = 0x39U,
            CLVL = 0x3aU,
            CMUT = 0x3bU,
            // Commands for ALS
            CSIL = 0x3cU,
            // Commands related to the Advice of Charge
            CACM = 0x3dU,
            CAMM = 0x3eU,
            // Commands to configure and read Price Per Unit and Currency Table
            CPUC = 0x3fU,
            // Call Meter
            CCWE = 0x40U,
            // Features
            CLAC = 0x41U,
            CALD = 0x42U,
            CCID = 0x43U,
            CSIM = 0x44U,
            CSVM = 0x45U,
            // Report mobile termination error
            CMEE = 0x46U,
            CMEEMODE = 0x47U,

            // initializes DTMF tone transmition - numbers of DTMF code, duration of DTMF code, duratin of gap between codes (in 10 ms multiples)
            // then numbers of DTMF codes enumerates
            VTS = 0x48U,

            // sets parameters for DMTF transmition - duration of DTMF ton (60 ms by default), duration of pause (100 ms by default)
            VTD = 0x49U,


            // example how to send DTMF number, as described in AT commands standart:
            // The ME shall respond with the final result code after all the tones have been processed. 
            // The transmission of a tone can be aborted by sending any information text to the DTE. 
            // In that case the ME should send a DTMF tone with a duration of 70 ms before sending the final result code.
            // 
            // EXAMPLE:
            // ATD *456#; on2 “1234” 
            // Send a USSD request which consists of 456# and DTMF tones representing 1, 2, 3, 4

            ATS0 = 0x4000004AU,

            // Признак команды, которую модем может не знать: такие проверяются чтением значения
            UnknownManufCommand = C_ReadOnlyValue,
        }

        #region Static bits
        // AT command read-only value
        internal const uint C_ReadOnlyValue = 0x10000000U;

        // AT command that can be executed/readed value
        internal const uint C_CanWriteValue = 0x40000000U;

        /// <summary>
        /// Flag bit: the reply echoes the command name, for example "+CSQ: ...". TryLoadAnswer then
        /// searches the reply for that name and keeps only the text after it and its colon.
        /// </summary>
        internal const uint C_AnswerContainsPartOfCmd = 0x08000000U;

        // '+' sign
        internal const byte C_PLUS = (byte)'+'; // 0x2B;

        // "0" symbol
        internal const byte C_CHAR_0 = (byte)'0'; // 0x30;

        // "A" symbol
        internal const byte C_CHAR_A = (byte)'A'; // 0x41

        // "B" symbol :    //  0x42
        internal const byte C_CHAR_B = (byte)'B';

        // "C" symbol :    //  0x43
        internal const byte C_CHAR_C = (byte)'C';


        // "D" symbol :    //  0x44
        internal const byte C_CHAR_D = (byte)'D';

        // "E" symbol :    //  0x45
        internal const byte C_CHAR_E = (byte)'E';

        // "F" symbol :    //  0x46
        internal const byte C_CHAR_F = (byte)'F';

        // "G" symbol :    //  0x47
        internal const byte C_CHAR_G = (byte)'G';

        // "H" symbol :   //  0x48
        internal const byte C_CHAR_H = (byte)'H';

        // "I" symbol :   //  0x49
        internal const byte C_CHAR_I = (byte)'I';

        // "J" symbol :   //  0x4A
        internal const byte C_CHAR_J = (byte)'J';

        // "K" symbol :   //  0x4B
        internal const byte C_CHAR_K = (byte)'K';

        // "L" symbol :   //  0x4C
        internal const byte C_CHAR_L = (byte)'L';

        // "M" symbol :   //  0x4D
        internal const byte C_CHAR_M = (byte)'M';

        // "N" symbol : 0x4E
        internal const byte C_CHAR_N = (byte)'N';

        // "O" symbol : 0x4F = 79 (dec)
        internal const byte C_CHAR_O = (byte)'O';

        // "P" symbol : 0x50
        internal const byte C_CHAR_P = (byte)'P';

        // "Q" symbol : 0x51
        internal const byte C_CHAR_Q = (byte)'Q';

        // "R" symbol : 0x52
        internal const byte C_CHAR_R = (byte)'R';

        // "S" symbol : 0x53
        internal const byte C_CHAR_S = (byte)'S';

        // "T" symbol : 0x54
        internal const byte C_CHAR_T = (byte)'T';

        // "U" symbol : 0x55
        internal const byte C_CHAR_U = (byte)'U';

        // "V" symbol : 0x56
        internal const byte C_CHAR_V = (byte)'V'; // 86

        // "W" symbol
        internal const byte C_CHAR_W = (byte)'W'; // 87

        // "X" symbol
        internal const byte C_CHAR_X = (byte)'X'; // 88

        // "Y" symbol
        internal const byte C_CHAR_Y = (byte)'Y'; // 89

        // "Z" symbol
        internal const byte C_CHAR_Z = (byte)'Z'; // 90

        #endregion Static bits

        #region Instance part bits

        /// <summary>
        /// A read-only command is sent bare on ReadValue, without the trailing '?', because the
        /// constructor skips the '?' when this bit is set.
        /// </summary>
        protected static bool IsReadOnlyCmd(CommandsEnum atCommand)
        {
            return ((uint)atCommand & C_ReadOnlyValue) != 0;
        }

        /// <summary>
        /// Tests the C_AnswerContainsPartOfCmd bit that gates the reply trimming in TryLoadAnswer.
        /// </summary>
        protected static bool AnswerContainsPartOfCmd(CommandsEnum atCommand)
        {
            return ((uint)atCommand & C_AnswerContainsPartOfCmd) != 0;
        }

        /// <summary>
        /// The full flagged enum value is kept, not just the low id, because the flag tests need
        /// the high bits.
        /// </summary>
        public readonly CommandsEnum AtCommand_Gen;

        // value of index of first symbol of command for positions containingt part of command,
        // or _-1 if  AnswerMustContainsPartOfCmd == false
        protected readonly int m_BeginCmdP2_index = -1;

        // value of index following the last symbol of command for positions containingt part of command,
        // or _-1 if  AnswerMustContainsPartOfCmd == false
        protected readonly int m_EndCmdP2_index = -1;

        /// <summary>
        /// .Constructor
        /// </summary>
        /// <param name="atCommand">Command to send</param>
        /// <param name="atAction">Type of action with command (execute or read)</param>
        /// <param name="newValue">New value of command to be sent if atAction = WriteValue</param>
        public ATCmd_3GPP_TS_27007(CommandsEnum atCommand,
                                      ATCommandActions atAction,
                                      string newValue = null)
            : base(atAction)
        {
            // The command is kept so that TryLoadAnswer can read its flag bits after construction.
            AtCommand_Gen = atCommand;
            // This stays null for any CommandsEnum member the switch does not list. The sizing
            // below reads cmdPart2.Length, so every member needs a case.
            byte[] cmdPart2 = null;

            switch (atCommand)
            {

                // general commands

                case CommandsEnum.CGMI:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_G, C_CHAR_M, C_CHAR_I };
                    break;

                case CommandsEnum.CGMM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_G, C_CHAR_M, C_CHAR_M };
                    break;

                case CommandsEnum.CGMR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_G, C_CHAR_M, C_CHAR_R };
                    break;

                case CommandsEnum.CGSN:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_G, C_CHAR_S, C_CHAR_N };
                    break;

                case CommandsEnum.CSCS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_C, C_CHAR_S };
                    break;

                case CommandsEnum.CIMI:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_I, C_CHAR_M, C_CHAR_I };
                    break;

                //  Call control commands

                case CommandsEnum.CMUX:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_M, C_CHAR_U, C_CHAR_X };
                    break;

                case CommandsEnum.WS46:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_W, C_CHAR_S, (byte)'4', (byte)'6' };
                    break;

                case CommandsEnum.CPWC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_W, C_CHAR_C };
                    break;

                case CommandsEnum.CHUP:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_H, C_CHAR_U, C_CHAR_P };
                    break;

                case CommandsEnum.CBST:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_B, C_CHAR_S, C_CHAR_T };
                    break;

                case CommandsEnum.CRLP:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R, C_CHAR_L, C_CHAR_P };
                    break;

                case CommandsEnum.CR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R };
                    break;

                case CommandsEnum.CEER:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_E, C_CHAR_E, C_CHAR_R };
                    break;

                case CommandsEnum.CRC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R, C_CHAR_C };
                    break;

                case CommandsEnum.CSNS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_N, C_CHAR_S };
                    break;

                case CommandsEnum.CVHU:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_V, C_CHAR_H, C_CHAR_U };
                    break;

                // Network service related commands

                case CommandsEnum.CNUM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_N, C_CHAR_U, C_CHAR_M };
                    break;

                case CommandsEnum.COPN:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_O, C_CHAR_P, C_CHAR_N };
                    break;

                case CommandsEnum.CREG:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R, C_CHAR_E, C_CHAR_G };
                    break;

                case CommandsEnum.COPS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_O, C_CHAR_P, C_CHAR_S };
                    break;

                case CommandsEnum.CLCK:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_C, C_CHAR_K };
                    break;


                case CommandsEnum.CLCK2:
                    // This variant is sent with '@' instead of '+', but its name is otherwise the
                    // same as CLCK.
                    cmdPart2 = new byte[] { (byte)'@', C_CHAR_C, C_CHAR_L, C_CHAR_C, C_CHAR_K };
                    break;

                case CommandsEnum.CPWD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_W, C_CHAR_D };
                    break;

                case CommandsEnum.CLIP:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_I, C_CHAR_P };
                    break;

                case CommandsEnum.CLIR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_I, C_CHAR_R };
                    break;

                case CommandsEnum.CCFC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_F, C_CHAR_C };
                    break;

                case CommandsEnum.CCWA:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_W, C_CHAR_A };
                    break;

                case CommandsEnum.CHLD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_H, C_CHAR_L, C_CHAR_D };
                    break;

                case CommandsEnum.CUSD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_U, C_CHAR_S, C_CHAR_D };
                    break;

                case CommandsEnum.CAOC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_O, C_CHAR_C };
                    break;

                case CommandsEnum.CLCC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_C, C_CHAR_C  };
                    break;

                case CommandsEnum.CSSN:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_S, C_CHAR_N };
                    break;

                case CommandsEnum.CCUG:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_U, C_CHAR_G }; ;
                    break;

                case CommandsEnum.CPOL:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_O, C_CHAR_L };
                    break;

                case CommandsEnum.CPLS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_L, C_CHAR_S };
                    break;

                case CommandsEnum.CTFR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_T, C_CHAR_F, C_CHAR_R };
                    break;

                case CommandsEnum.CPAS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_A, C_CHAR_S };
                    break;

                case CommandsEnum.CFUN:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_F, C_CHAR_U, C_CHAR_N };
                    break;

                case CommandsEnum.CPIN:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_I, C_CHAR_N };
                    break;

                case CommandsEnum.CSQ:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_Q };
                    break;

                case CommandsEnum.CIND:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_I, C_CHAR_N, C_CHAR_D };
                    break;

                case CommandsEnum.CMER:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_M, C_CHAR_E, C_CHAR_R };
                    break;

                //  Phonebook CommandsEnum

                case CommandsEnum.CPBS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_B, C_CHAR_S };
                    break;

                case CommandsEnum.CPBR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_B, C_CHAR_R };
                    break;

                case CommandsEnum.CPBF:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_B, C_CHAR_F };
                    break;

                case CommandsEnum.CPBW:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_B, C_CHAR_W };
                    break;

                // Clock CommandsEnum

                case CommandsEnum.CCLK:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_L, C_CHAR_K };
                    break;

                case CommandsEnum.CALA:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_L, C_CHAR_A };
                    break;

                case CommandsEnum.CAPD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_P, C_CHAR_D };
                    break;

                case CommandsEnum.CSDF:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_D, C_CHAR_F };
                    break;

                case CommandsEnum.CSTF:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_T, C_CHAR_F };
                    break;

                case CommandsEnum.CTZR:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_T, C_CHAR_Z, C_CHAR_R };
                    break;

                case CommandsEnum.CTZU:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_T, C_CHAR_Z, C_CHAR_U };
                    break;

                // SIM CommandsEnum

                case CommandsEnum.CRSM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R, C_CHAR_S, C_CHAR_M };
                    break;

                // Audio commands

                case CommandsEnum.CALM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_L, C_CHAR_M };
                    break;

                case CommandsEnum.CRSL:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_R, C_CHAR_S, C_CHAR_L };
                    break;

                case CommandsEnum.CLVL:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_V, C_CHAR_L };
                    break;

                case CommandsEnum.CMUT:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_M, C_CHAR_U, C_CHAR_T };
                    break;

                // Commands for ALS

                case CommandsEnum.CSIL:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_I, C_CHAR_L };
                    break;

                // Commands related to the Advice of Charge

                case CommandsEnum.CACM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_C, C_CHAR_M };
                    break;

                case CommandsEnum.CAMM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_M, C_CHAR_M };
                    break;

                // Commands to configure and read Price Per Unit and Currency Table

                case CommandsEnum.CPUC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_P, C_CHAR_U, C_CHAR_C };
                    break;

                // Call Meter

                case CommandsEnum.CCWE:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_W, C_CHAR_E };
                    break;

                // Features

                case CommandsEnum.CLAC:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_L, C_CHAR_A, C_CHAR_C };
                    break;

                case CommandsEnum.CALD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_A, C_CHAR_L, C_CHAR_D };
                    break;

                case CommandsEnum.CCID:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_C, C_CHAR_I, C_CHAR_D };
                    break;

                case CommandsEnum.CSIM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_I, C_CHAR_M };
                    break;

                case CommandsEnum.CSVM:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_S, C_CHAR_V, C_CHAR_M };
                    break;

                // Report mobile termination error

                case CommandsEnum.CMEE:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_C, C_CHAR_M, C_CHAR_E, C_CHAR_E };
                    break;

                case CommandsEnum.CMEEMODE:
                    // Uses the '#' prefix instead of '+', and the name is longer than the usual
                    // four letters.
                    cmdPart2 = new byte[] { (byte)'#', C_CHAR_C, C_CHAR_M, C_CHAR_E, C_CHAR_E, 0x4D, 0x4F, 0x44, 0x45 };
                    break;


                case CommandsEnum.VTS:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_V, C_CHAR_T, C_CHAR_S };
                    break;

                case CommandsEnum.VTD:
                    cmdPart2 = new byte[] { C_PLUS, C_CHAR_V, C_CHAR_T, C_CHAR_D };
                    break;

                case CommandsEnum.ATS0:
                    // Unlike the other commands there is no '+' prefix here, so the command is
                    // sent as "ATS0". This member carries the C_CanWriteValue bit.
                    cmdPart2 = new byte[] { C_CHAR_S, C_CHAR_0 };
                    break;

                default:
                    break;
            }

            int paramLen = 0;

            switch (atAction)
            {
                case ATCommandActions.ReadAvailables:
                    paramLen = "=?".Length;
                    break;

                case ATCommandActions.ReadValue:
                    // ReadAvailables always adds "=?", but ReadValue adds "?" only for commands
                    // without the read-only bit.
                    if (!IsReadOnlyCmd(atCommand))
                        paramLen = "?".Length;
                    break;

                case ATCommandActions.WriteValue:
                    // The extra 1 is the '=' sign written before the value. The value is
                    // ASCII-encoded, so its byte count equals its character count only for ASCII
                    // text. For this action newValue must not be null.
                    paramLen = 1 + Encoding.ASCII.GetByteCount(newValue);
                    break;
            }

            // Layout is "AT" + command name + suffix. Examples: CREG with ReadValue gives
            // "AT+CREG?" (2+5+1 = 8 bytes); CSQ with ReadValue gives "AT+CSQ" (6 bytes, read-only,
            // no '?'); CSCS with WriteValue "GSM" gives "AT+CSCS=GSM" (2+5+1+3 = 11 bytes). No
            // terminator is added here.
            m_MainCmd = new byte[2 + cmdPart2.Length + paramLen];

            // The leading 'A' and 'T' bytes start every command. The name slice therefore always
            // begins at index 2.
            m_MainCmd[0] = 0x41;
            m_MainCmd[1] = 0x54;

            // нужно это будет для того, чтобы проверять ответ от модема с точки зрения того,
            // нет ли в нем части команды, пославшей этот ответ

            m_BeginCmdP2_index = 2;
            int pos = 2 + cmdPart2.Length;
            // The bounds [m_BeginCmdP2_index, m_EndCmdP2_index) cover only the command name (for
            // example "+CSQ"), not "AT" or the suffix. TryLoadAnswer uses exactly this slice to
            // recognise the name echoed in the reply.
            m_EndCmdP2_index = pos;

            Buffer.BlockCopy(cmdPart2, 0, m_MainCmd, 2, cmdPart2.Length);

            // paramLen is zero for Execute and for ReadValue on read-only commands, so nothing
            // follows the name. The inner switch must write exactly paramLen bytes, or the array
            // ends in zero bytes.
            if (paramLen != 0)
            {
                switch (atAction)
                {
                    case ATCommandActions.ReadAvailables:
                        m_MainCmd[pos++] = 0x3D;
                        m_MainCmd[pos++] = 0x3F;
                        break;

                    case ATCommandActions.ReadValue:

                        m_MainCmd[pos++] = 0x3F;
                        break;

                    case ATCommandActions.WriteValue:

                        m_MainCmd[pos++] = 0x3D;
                        // The value goes right after '=' and fills the array to its end, because
                        // the array was sized from the same byte count.
                        Encoding.ASCII.GetBytes(newValue, 0, newValue.Length, m_MainCmd, pos);
                        break;

                    default:
                        break;
                }
            }
        }

        internal override bool TryLoadAnswer(byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // The base result is kept and returned unchanged unless the echoed name is found below
            // and trimmed out of the answer.
            var parentRes = base.TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);

            // Only commands flagged with C_AnswerContainsPartOfCmd, with a non-empty name slice,
            // and with a reply the base accepted reach the name search.
            if (AnswerContainsPartOfCmd(AtCommand_Gen) &&
                (m_EndCmdP2_index > m_BeginCmdP2_index) &&
                parentRes)
            {
                // для всех команд, попадающих в категорию "ответ содержит часть команды"
                // ответ формируется в методе-обработчике другого класса,
                // и это обработчик скидывает своей команде ответ.
                // причём ответ на команду ф/ф ответа.
                // потом, через время, ф/ф обработчик сбрасывает и ответ на команду, отстрелявшую его

                // т.е. если обработчик завис, то информации о недоотправленных ответах нет


                bool foundStart = false;
                // This tries each start offset in the received bytes and compares the command name
                // byte by byte. The outer loop stops on the first full match.
                for (int startSearchFrom = 0; (startSearchFrom < readedBytes) && !foundStart; ++startSearchFrom)
                {
                    foundStart = true;
                    for (int i = m_BeginCmdP2_index; i < m_EndCmdP2_index; ++i)
                    {
                        // The receive index is the candidate offset plus the position inside the
                        // name, so "+CSQ" is compared against loc_RcvBuf[offset .. offset+3].
                        if (loc_RcvBuf[startSearchFrom + i - m_BeginCmdP2_index] != m_MainCmd[i])
                        {
                            foundStart = false;
                            break;
                        }
                    }
                }

                if (foundStart)
                {
                    var cmdStr = Encoding.ASCII.GetString(
                                                          m_MainCmd,
                                                          m_BeginCmdP2_index,
                                                          m_EndCmdP2_index - m_BeginCmdP2_index
                                                       );

                    // The colon is appended so that the cut happens after "+CSQ:" rather than
                    // after a bare "+CSQ". For example, an answer "+CSQ: 20,99" becomes "20,99"
                    // after Trim.
                    cmdStr = cmdStr + ":";

                    if (string.IsNullOrEmpty(m_AnswerFromModem))
                    {
                        var strAnswer = Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);
                    }
                    else
                    {
                        // Only the first occurrence of "name:" is used for the cut.
                        var foundPos = m_AnswerFromModem.IndexOf(cmdStr);
                        // The cut happens only when some text follows the colon. An answer that
                        // ends right after "+CSQ:" is left as it was, and the base result stands.
                        if ((foundPos >= 0) && (foundPos + cmdStr.Length < m_AnswerFromModem.Length))
                        {
                            // The answer keeps only what follows the first occurrence of "name:".
                            // Any text before it, such as an echoed command line, is dropped.
                            m_AnswerFromModem = m_AnswerFromModem.Substring(foundPos + cmdStr.Length);
                            // убрать первые offset + длина найденной подстроки символов
                            // и удалить пробелы из начала и конца ответа
                            m_AnswerFromModem = m_AnswerFromModem.Trim();

                            // Finding and trimming the name marks the answer as good and clears
                            // the error flag, even if the base call had set it.
                            parentRes = true;
                            m_AnswerError = false;
                        }
                    }
                }
            }

            return parentRes;
        }

        #endregion Instance part bits

    }

}
