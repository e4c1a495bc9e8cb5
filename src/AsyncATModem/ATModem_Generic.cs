/*
 * Holds what is known about one attached modem and builds the AT command tasks that query it. The
 * command arrays are created once per modem object, and each task returned by a GetTask method
 * wraps one of these same arrays, so the answers land in these command objects.
 * LoadTaskResult_AtCmd_Internal recognizes a finished task by that array reference. It then copies
 * identification strings and the IMSI into fields guarded by m_ModemInfoMutex. The ParseAnswer
 * methods turn single replies into signal, registration and SIM values. Once manufacturer and
 * model are known, S_GetImplementationForModem can replace the generic object with a
 * model-specific subclass that carries the identification strings across.
 */
using System;
using System.Collections.Generic;

namespace AsyncATModem
{

    internal class ATModem_Generic
    {
        protected ATModemWorker m_ModemWorkerRef;
        protected ModemConnectionInfo m_ModemIOChannel;

        protected string m_Manufacturer;
        protected string m_Model;
        protected string m_Revision;
        protected string m_ProductSerialNumber;
        protected string m_AbonentIMSI;
        /// <summary>
        /// SIM and network status are plain fields, read without the lock that guards the
        /// identification strings.
        /// </summary>
        internal SimCardStatusEnum mv_SimCardStatus;
        internal NetStatusEnum mv_NetStatus = NetStatusEnum.Undefined;

        protected object m_ModemInfoMutex = new object();

        /// <summary>
        /// Copies only the identification strings and the IMSI. SIM and network status, the worker
        /// and the I/O channel start unset, and a null argument gives an empty object.
        /// </summary>
        internal ATModem_Generic(ATModem_Generic genModem)
        {
            if (genModem != null)
            {
                m_Manufacturer = genModem.m_Manufacturer;
                m_Model = genModem.m_Model;
                m_Revision = genModem.m_Revision;
                m_ProductSerialNumber = genModem.m_ProductSerialNumber;
                m_AbonentIMSI = genModem.m_AbonentIMSI;
            }
        }

        /// <summary>
        /// Returns a subclass only when the reported manufacturer equals C_MyManufacturer and the
        /// model is listed in S_SupportedModels, compared exactly; any other modem gives null.
        /// genModem must not be null, since its Manufacturer is read first.
        /// </summary>
        internal static ATModem_Generic S_GetImplementationForModem(ATModem_Generic genModem)
        {
            ATModem_Generic derivedModem = null;
            if (genModem.Manufacturer == ATModem_Telit_GL868.C_MyManufacturer && Array.IndexOf(ATModem_Telit_GL868.S_SupportedModels, genModem.Model) >= 0)
                derivedModem = new ATModem_Telit_GL868(genModem);
            return derivedModem;
        }



        public ATModemWorker ModemWorkerRef { get { return m_ModemWorkerRef; } set { m_ModemWorkerRef = value; } }
        public ModemConnectionInfo ModemIOChannel { get { return m_ModemIOChannel; } set { m_ModemIOChannel = value; } }

        /// <summary>
        /// Hands the task to the attached worker and returns its result, or returns 0 without
        /// queuing anything when no worker is set.
        /// </summary>
        public ulong AddTask(BaseTaskForModem task)
        {
            return m_ModemWorkerRef != null ? m_ModemWorkerRef.AddTask(task) : 0;
        }

        /// <summary>
        /// Takes a finished command task. The (object) casts make these reference checks, so only
        /// tasks built over this object's own arrays update its fields. A command that ended with
        /// an error stores null in place of its answer.
        /// </summary>
        internal void LoadTaskResult_AtCmd_Internal(TaskForATCommands task)
        {
            if (task != null)
            {
                if ((object)task.MyCommands == m_CommandsForGetModemInfo)
                {
                    lock (m_ModemInfoMutex)
                    {
                        m_Manufacturer = m_CommandsForGetModemInfo[0].AnswerError ? null : m_CommandsForGetModemInfo[0].AnswerFromModem;
                        m_Model = m_CommandsForGetModemInfo[1].AnswerError ? null : m_CommandsForGetModemInfo[1].AnswerFromModem;
                        m_Revision = m_CommandsForGetModemInfo[2].AnswerError ? null : m_CommandsForGetModemInfo[2].AnswerFromModem;
                        m_ProductSerialNumber = m_CommandsForGetModemInfo[3].AnswerError ? null : m_CommandsForGetModemInfo[3].AnswerFromModem;
                    }
                }

                // The IMSI is taken only when the PIN query answered exactly READY and the IMSI
                // query returned text.
                if ((object)task.MyCommands == m_CommandsForGetSimStatus
                    && m_CommandsForGetSimStatus[0].AnswerFromModem == "READY" && !string.IsNullOrEmpty(m_CommandsForGetSimStatus[1].AnswerFromModem))
                {
                    lock (m_ModemInfoMutex)
                    {
                        m_AbonentIMSI = m_CommandsForGetSimStatus[1].AnswerError ? null : m_CommandsForGetSimStatus[1].AnswerFromModem;
                    }
                }
            }
        }

        /// <summary>
        /// Each getter takes the same lock as the batch update in LoadTaskResult_AtCmd_Internal.
        /// </summary>
        public string Manufacturer { get { string res = null; lock (m_ModemInfoMutex) { res = m_Manufacturer; } return res; } }
        public string Model { get { string res = null; lock (m_ModemInfoMutex) { res = m_Model; } return res; } }
        public string Revision { get { string res = null; lock (m_ModemInfoMutex) { res = m_Revision; } return res; } }
        public string ProductSerialNumber { get { string res = null; lock (m_ModemInfoMutex) { res = m_ProductSerialNumber; } return res; } }
        public string AbonentIMSI { get { string res = null; lock (m_ModemInfoMutex) { res = m_AbonentIMSI; } return res; } }
        public SimCardStatusEnum SimCardStatus { get { return mv_SimCardStatus; } }
        public NetStatusEnum NetStatus { get { return mv_NetStatus; } }

        public BaseTaskForModem GetTask_InitializeModem()
        {
            return null;
        }

        /// <summary>
        /// Manufacturer, model, revision and serial number queries, in the order
        /// LoadTaskResult_AtCmd_Internal reads them (indexes 0 to 3).
        /// </summary>
        protected readonly ATCmd_3GPP_TS_27007[] // 4 commands
          m_CommandsForGetModemInfo =
            new ATCmd_3GPP_TS_27007[]{
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CGMI, ATCommandActions.ReadValue, null),
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CGMM, ATCommandActions.ReadValue, null),
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CGMR, ATCommandActions.ReadValue, null),
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CGSN, ATCommandActions.ReadValue, null)
            };
        /// <summary>
        /// Wraps the shared array rather than a copy; LoadTaskResult_AtCmd_Internal needs that to
        /// recognize the finished task.
        /// </summary>
        public TaskForATCommands GetTask_ModemInfoReport()
        {
            return new TaskForATCommands(null, m_CommandsForGetModemInfo);
        }

        protected readonly ATCmd_3GPP_TS_27007[]
          m_CommandsForGetModemState =
            new ATCmd_3GPP_TS_27007[]{
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CREG, ATCommandActions.ReadValue, null), // ModemState NetStatus Ext
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CSQ, ATCommandActions.ReadValue, null)
            };
        public TaskForATCommands
          GetTask_ModemStateReport()
        {
            return new TaskForATCommands(null, m_CommandsForGetModemState);
        }

        /// <summary>
        /// Expects the answer to start with the signal value, then a comma and the error-rate code,
        /// e.g. "15,0". The first value becomes a level in dBm as -115 + 2 * value, so 15 gives
        /// -85. A value of 99 or a non-number sets sinad to 0 and the result to false. The code
        /// after the comma is mapped to a percentage-range text either way, and anything outside
        /// 0..7 gives null. An error reply, empty text or no comma after the first character
        /// returns false with null and 0.
        /// </summary>
        internal virtual bool ParseAnswer_CSQ(ATCommand cmd, out string berstr, out int sinad) // CSQ, AT+CSQ=?
        {
            berstr = null;
            sinad = 0;

            bool parsingOK = false;
            if (cmd.ModemCommand.Contains("CSQ") && !cmd.AnswerError && !string.IsNullOrEmpty(cmd.AnswerFromModem))
            {
                var begParamPos = 0;
                var endParamPos = cmd.AnswerFromModem.IndexOf(',', begParamPos);
                if (endParamPos > begParamPos)
                {
                    if (int.TryParse(cmd.AnswerFromModem.Substring(begParamPos, endParamPos - begParamPos), out sinad) && sinad != 99)
                    {
                        sinad = -115 + 2 * sinad;
                        parsingOK = true;
                    }
                    else
                        sinad = 0;
                    // 3GPP TS 45.008 [20] Table 8.2.4.1
                    berstr = cmd.AnswerFromModem.Substring(endParamPos + 1); // "45.008 [20] subclause 8.2.4" but Telit used TS 27.007
                    switch (berstr)
                    {
                        case "0": berstr = "< 0,2% "; break;
                        case "1": berstr = "0,2...0,4%   "; break;
                        case "2": berstr = "0,4...0,8%   "; break;
                        case "3": berstr = "0,8...1,6%   "; break;
                        case "4": berstr = "1,6...3,2%   "; break;
                        case "5": berstr = "3,2...6,4%   "; break;
                        case "6": berstr = "6,4...12,8%  "; break;
                        case "7": berstr = "> 12,8%"; break;
                        default: 
                                  berstr = null;
                                  break;
                    }
                }
            }
            return parsingOK;
        }

        /// <summary>
        /// Parses the text after the first comma as the registration status, so "0,1" parses "1".
        /// Enum.TryParse also accepts a number that is not a named member. A failed parse leaves
        /// Undefined and returns false.
        /// </summary>
        internal virtual bool ParseAnswer_CREG(ATCommand cmd, out NetStatusEnum netStatus) // CREG, AT+CREG=?
        {
            netStatus = NetStatusEnum.Undefined;
            bool parsingOK = false;
            if (cmd.ModemCommand.Contains("CREG") && !cmd.AnswerError && !string.IsNullOrEmpty(cmd.AnswerFromModem))
            {
                var begParamPos = 0;
                var endParamPos = cmd.AnswerFromModem.IndexOf(',', begParamPos);
                if (endParamPos > begParamPos)
                {
                    if (!Enum.TryParse<NetStatusEnum>(cmd.AnswerFromModem.Substring(endParamPos + 1), out netStatus))
                        netStatus = NetStatusEnum.Undefined;
                    else
                        parsingOK = true;
                }
            }
            return parsingOK;
        }

        /// <summary>
        /// Indexes 0 and 1 are read by LoadTaskResult_AtCmd_Internal; the last two are write
        /// commands whose answers this file does not read.
        /// </summary>
        protected readonly ATCmd_3GPP_TS_27007[]
          m_CommandsForGetSimStatus =
            new ATCmd_3GPP_TS_27007[]{
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CPIN, ATCommandActions.ReadValue, null), // SimCardStatus
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CIMI, ATCommandActions.ReadValue, null), // ABONENT ID
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.CLIP, ATCommandActions.WriteValue, "1"), // включаем АОН
                new ATCmd_3GPP_TS_27007(ATCmd_3GPP_TS_27007.CommandsEnum.ATS0, ATCommandActions.WriteValue, "0") // включаем автоматический ответ = 0 (выключаем)
            };
        /// <summary>
        /// Unlike the other report tasks, this one is given the modem object itself.
        /// </summary>
        public TaskForUpdateSimStatusAndSetupTA GetTask_SimStatusReport()
        {
            return new TaskForUpdateSimStatusAndSetupTA(this, m_CommandsForGetSimStatus);
        }

        /// <summary>
        /// An error reply still counts as parsed: text containing "SIM not " means no card, and any
        /// other error means a card is present. A successful reply is matched exactly against the
        /// PIN state names; an unlisted one leaves Undefined but still returns true. When the state
        /// is READY and the IMSI command succeeded, its answer is written straight into
        /// m_AbonentIMSI.
        /// </summary>
        internal virtual bool ParseAnswer_CPIN(ATCommand cmdCPIN, ATCommand cmdIMSI, out SimCardStatusEnum simStatus) // CPIN, AT+CPIN=?
        {
            simStatus = SimCardStatusEnum.Undefined;
            bool parsingOK = false;
            if (cmdCPIN.ModemCommand.Contains("CPIN") && !string.IsNullOrEmpty(cmdCPIN.AnswerFromModem))
            {
                if (cmdCPIN.AnswerError)
                {
                    simStatus = cmdCPIN.AnswerFromModem.Contains("SIM not ") ? SimCardStatusEnum.NotInserted : SimCardStatusEnum.Inserted;
                }
                else
                {
                    switch (cmdCPIN.AnswerFromModem)
                    {
                        case "READY": simStatus = SimCardStatusEnum.READY; break;
                        case "SIM PIN": simStatus = SimCardStatusEnum.SIM_PIN; break;
                        case "SIM PUK": simStatus = SimCardStatusEnum.SIM_PUK; break;
                        case "PH-SIM PIN": simStatus = SimCardStatusEnum.PHSIM_PIN; break;
                        case "PH-FSIM PIN": simStatus = SimCardStatusEnum.PHFSIM_PIN; break;
                        case "PH-FSIM PUK": simStatus = SimCardStatusEnum.PHFSIM_PUK; break;
                        case "SIM PIN2": simStatus = SimCardStatusEnum.SIMPIN2; break;
                        case "SIM PUK2": simStatus = SimCardStatusEnum.SIMPUK2; break;
                        case "PH-NET PIN": simStatus = SimCardStatusEnum.PHNET_PIN; break;
                        case "PH-NET PUK": simStatus = SimCardStatusEnum.PHNET_PUK; break;
                        case "PH-NETSUB PIN": simStatus = SimCardStatusEnum.PHNETSUB_PIN; break;
                        case "PH-NETSUB PUK": simStatus = SimCardStatusEnum.PHNETSUB_PUK; break;
                        case "PH-SP PIN": simStatus = SimCardStatusEnum.PHSP_PIN; break;
                        case "PH-SP PUK": simStatus = SimCardStatusEnum.PHSP_PUK; break;
                        case "PH-CORP PIN": simStatus = SimCardStatusEnum.PHCORP_PIN; break;
                        case "PH-CORP PUK": simStatus = SimCardStatusEnum.PHCORP_PUK; break;
                        case "PH-MCL PIN": simStatus = SimCardStatusEnum.PHMCL_PIN; break;
                    }
                }
                parsingOK = true;
            }

            if (simStatus == SimCardStatusEnum.READY && cmdIMSI != null && cmdIMSI.AnswerFromModem != null && !cmdIMSI.AnswerError)
                m_AbonentIMSI = cmdIMSI.AnswerFromModem;

            return parsingOK;
        }

        /// <summary>
        /// Builds one new command per CommandsEnum value. Values carrying the UnknownManufCommand
        /// bit get ReadValue, and all others get ReadAvailables. These are fresh objects, so
        /// LoadTaskResult_AtCmd_Internal never matches their results.
        /// </summary>
        public IList<ATCommand>
          GetAllCommandsForCheckSupport()
        {
            ATCommand[] checkSupportCmds = null;
            ATCmd_3GPP_TS_27007.CommandsEnum[] cmdEnums = System.Enum.GetValues(typeof(ATCmd_3GPP_TS_27007.CommandsEnum)) as ATCmd_3GPP_TS_27007.CommandsEnum[];
            if (cmdEnums != null)
            {
                checkSupportCmds = new ATCommand[cmdEnums.Length];
                for (int i = 0; i < cmdEnums.Length; i++)
                {
                    var availableActions
                        = (cmdEnums[i] & ATCmd_3GPP_TS_27007.CommandsEnum.UnknownManufCommand) != 0
                        ? ATCommandActions.ReadValue
                        : ATCommandActions.ReadAvailables;
                    checkSupportCmds[i] = new ATCmd_3GPP_TS_27007(cmdEnums[i], availableActions, null);
                }
            }
            return checkSupportCmds;
        }

        /// <summary>
        /// A generic modem gives no cell report: null here and from the parser below, unless a
        /// subclass overrides both.
        /// </summary>
        public virtual TaskForATCommands
          GetTask_GsmCellsInfoReport()
        {
            return null;
        }

        public virtual GsmCellInfo[]
          ParseAnswer_GsmCellsInfoReport(TaskForATCommands cellsInfoReportTask)
        {
            return null;
        }

        /// <summary>
        /// Both methods build plain tasks with the given callback; subclasses may override them.
        /// </summary>
        public virtual TaskForCallRemoteModem
          GetTask_CallRemoteModem(DLG_TaskStateReport report, string remoteModemNumber)
        {
            return new TaskForCallRemoteModem(report, remoteModemNumber);
        }

        public virtual TaskForCloseDataSession
          GetTask_CloseDataSession(DLG_TaskStateReport report)
        {
            return new TaskForCloseDataSession(report);
        }

    }

}
