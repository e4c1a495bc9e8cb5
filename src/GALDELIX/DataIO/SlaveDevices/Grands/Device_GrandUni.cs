/*
 * Provides the shared base for a family of Modbus slave devices: fixed link settings, a password
 * register, a table-free CRC32 helper, and nested types that the device's read and write jobs use.
 * A schedule variable type decodes an 8-byte register block into readable text about when the
 * device goes online. Reading events is split into two high-priority tasks: a preparation task
 * reads the device clock and writes how many months back to look, then a record task reads one
 * event record and turns its packed identifier into a time, an event name and a parameter text.
 * Two firmware tasks push a block of image bytes in a custom frame with function code 0x30,
 * optionally writing a password first. The second firmware task splits the block into sub-blocks
 * and can first send the block's offset, size and CRC32 so that the device's answer decides
 * whether the sub-blocks are sent at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    /// <summary>
    /// Abstract, so only derived device types are instantiated; the constructor below fixes the
    /// link parameters, and the nested task classes reach the device's protocol helpers through
    /// their TaskSource or a stored device reference.
    /// </summary>
    abstract class Device_GrandUni : SlaveDevice_UniModbus
    {
        /// <summary>
        /// Short aliases for the value-type enums so variable declarations stay compact; the event
        /// record task uses S_UInt32Type for each of its four registers.
        /// </summary>
        protected static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
        protected static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt64Type = SlaveVar_Integer.ValueTypes.UInt64;
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
        protected static readonly SlaveVar_Integer.ValueTypes S_Int32Type = SlaveVar_Integer.ValueTypes.Int32;
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
        protected static readonly SlaveVar_Integer.ValueTypes S_Int16Type = SlaveVar_Integer.ValueTypes.Int16;
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt8Type = SlaveVar_Integer.ValueTypes.UInt8;
        /// <summary>
        /// Shared init options for register variables: word cells, big-endian orders for 2, 4 and 8
        /// byte values, and the two byte-order flags set below; the event record variables are
        /// built with it.
        /// </summary>
        public static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321)
        {
            m_leastByteLast = true,
            m_swapBytesPair = true
        };

        /// <summary>
        /// Short column captions with units for the measured quantities; they are internal static
        /// and not readonly, so any code in the assembly can change them for every device at once.
        /// </summary>
        internal static string S_ShortName_Qwr = "Qр, м³/ч";
        internal static string S_ShortName_T_C = "T, °C";
        internal static string S_ShortName_Pabs_MPA = "P, МПа";
        internal static string S_ShortName_Qst = "Qст, м³/ч";
        internal static string S_ShortName_MassFlow = "Qm, кг/ч";
        internal static string S_ShortName_VolSt = "Vст,м³";
        internal static string S_ShortName_MassSum = "M, кг";
        internal static string S_ShortName_VolSt_F64 = "V₂ст,м³";
        internal static string S_ShortName_VolSt_TS1 = "Vст:МВ1";
        internal static string S_ShortName_StdDencity = "ρст,кг/м³";
        internal static string S_ShortName_CurDencity = "ρ,кг/м³";
        /// <summary>
        /// List for settings variables; this class only creates it empty.
        /// </summary>
        public List<ASlaveVariable> SettingsVarsList = new List<ASlaveVariable>();
        /// <summary>
        /// Password register: a 20-byte ASCII string variable at address 0x31000. Its type decides
        /// in PrepareEnteredPwd whether plain text or a CRC32 hash is written, and the v2 firmware
        /// task writes the password through it.
        /// </summary>
        public ASlaveVariable writeParamsPasswordVar = new SlaveVar_String_ACSII(0x31000, 20, false, true, "Пароль");
        static Device_GrandUni()
        {
        }

        /// <summary>
        /// Link settings are fixed here: 9600 is the only serial speed offered, at most 100 cells
        /// are read or written per transaction, answers are awaited for 2000 ms, Modbus framing is
        /// selected automatically and the unit ID is 1.
        /// </summary>
        public Device_GrandUni(string childDeviceGuidStr, string childDeviceName, string childDeviceShortName)
            : base(childDeviceGuidStr, childDeviceName, childDeviceShortName, 100, 50)
        {
            this.m_MySerialPortSpeeds = new int[] { 9600 };
            this.m_MaxCellsToWrite_OneTransaction = (uint)100;
            this.m_MaxCellsToRead_OneTransaction = (uint)100;
            this.IOTimings.MaxWaitAnswer_MS = 2000;
            this.ModbusProtocol = ModbusType.AutoSelect;
            this.UnitID = 1;

            this.GroupsOfVariables = new List<GroupOfVariables>();
            this.NonGrpVariables = new List<ASlaveVariable>();

            // The password string is laid out in word cells, like the device's other registers.
            writeParamsPasswordVar.CellStoreType = SegmentCellType.Word;

            DebugMode = new GrandDebugMode();
        }

        /// <summary>
        /// The device reports an address range of 0xff0000; the password register at 0x31000 and
        /// the month register at 0x30208 used by the event tasks lie inside it.
        /// </summary>
        public override uint AddressesDiap
        {
            get { return 0xff0000; }
        }

        /// <summary>
        /// These device variables are not assigned by this class's constructor;
        /// TaskForPrepareReadEventsInfo_Impl builds its date variable from Var_DeviceDateTime, so
        /// that one has to be in place before such a task is created.
        /// </summary>
        public SlaveVar_Integer Var_WorkNumber64;
        public SlaveVar_Integer Var_ContractHour;
        public SlaveVar_DateTime Var_DeviceDateTime;
        public SlaveVar_IPAddress Var_ServerIP;
        public SlaveVar_Integer Var_ServerPort;
        public SlaveVar_Integer m_Reg_AckReceivedMessage;
        public SlaveVar_Enums m_Reg_CloseSessionAndConnection;
        public ASlaveVariable Var_ResetVolume;
        // --- Архив событий

        public SlaveVar_Integer Var_ArchiveOfEventsInit;
        // --- Часовые архивы
        public SlaveVar_Integer Var_ArchivesInit;
        public SlaveVar_DateTime Var_ArchRecord_FirstArchDate;
        public SlaveVar_DateTime Var_ArchRecord_FirstArchDateH;
        public SlaveVar_Integer Var_ArchRecord_ArchRead;
        public SlaveVar_DateTime Var_ArchRecord_DateTime;
        public SlaveVar_Integer Var_ArchRecord_SumVolume_L;
        public SlaveVar_Integer Var_ArchRecord_DayVolume_L;
        public SlaveVar_Float Var_ArchRecord_T_C;
        public SlaveVar_Float Var_ArchRecord_P_MPa;
        // --- Коэффициенты сжимаемости
        public SlaveVar_Float Var_PressureADCRead;
        public SlaveVar_Float Var_PressureADCoffset;
        public SlaveVar_Float Var_PressureMgnValue;

        internal GrandDebugMode DebugMode;

        public SlaveVar_Integer m_PasswordHash;
        public SlaveVar_Integer m_AccessLevel_newPwd;
        public SlaveVar_Integer m_AccessLevel_curPwd;
        public SlaveVar_Integer m_NewPassword1;
        public SlaveVar_Integer m_NewPassword2;

        /// <summary>
        /// Turns a typed password into the value to write: while writeParamsPasswordVar is the
        /// ASCII string variable created above, the text is returned unchanged; only when it is
        /// replaced by another variable type is a CRC32 hash of the text returned. The v2 firmware
        /// task passes the stored password through here before writing it.
        /// </summary>
        public override object PrepareEnteredPwd(string pwdstr)
        {
            if (this.writeParamsPasswordVar is SlaveVar_String_ACSII) return pwdstr;
            else return GALDELIX.Dialogs.FormEnterPassword.MakeHash_CRC32_IEEE802(pwdstr);
        }

        /// <summary>
        /// Folds one byte into a running CRC32 without a lookup table: the old low byte XOR the new
        /// byte is shifted eight times through the polynomial, which gives the entry a table-driven
        /// CRC32 would look up, and that entry is XORed with the old value shifted right by eight.
        /// The FinishTransformation constant is XORed in on every call, not once at the end, so a
        /// sequence of calls matches only a device that does the same per byte. Callers start from
        /// 0; for a single zero byte tmpCRC32 stays 0 and the result is the constant itself.
        /// </summary>
        public static uint AddByteToCRC32(uint OldCRC32, byte Byte)
        {
            // 0xEDB88320 is the bit-reversed form of the IEEE 802.3 CRC-32 polynomial, which fits
            // the right-shifting loop below.
            const UInt32 polynomial = 0xEDB88320;
            const UInt32 FinishTransformation = 0xD202EF8D;//CRC32 после всех итераций алгоритма делается XOR на эту константу.
            uint FinCRC32;
            uint tmpCRC32 = (UInt32)(OldCRC32 & 0x000000FF) ^ Byte;
            // One step per bit of the combined byte, least significant bit first; a set low bit
            // shifts and XORs the polynomial, a clear one only shifts.
            for (int bitN = 0; bitN < 8; bitN++)
            {
                if ((tmpCRC32 & 1) != 0) tmpCRC32 = (tmpCRC32 >> 1) ^ polynomial;
                else tmpCRC32 >>= 1;
            }
            //самый старший байт CRC берём с предыдущей итерации
            //самый старший байт tmpCRC32 (текущего) ставим на его место в CRC32 (аналог побитового XOR)
            FinCRC32 = OldCRC32 >> 8;
            // Combines the old CRC without its consumed low byte, the processed byte and the
            // constant.
            FinCRC32 = FinCRC32 ^ tmpCRC32 ^ FinishTransformation;//Усё!
            return FinCRC32;
        }

        /// <summary>
        /// Variable holding an 8-byte communication schedule: Word3 selects the mode, and Word0,
        /// Word1 and Word2 carry minutes, hours and day data. It is listed as a selectable variable
        /// type in the Other group, is shown and edited through a dedicated form, and is never
        /// parsed from text.
        /// </summary>
        [IsSlaveVariableType(VarTypeGroupsEnum.Other, "Расписание Гранд")]
        internal class SlaveVar_Shedule_Grand : ASlaveVariable
        {
            /// <summary>
            /// The low byte of each value, 0x40 = 64, is passed to the base as the bit count, so
            /// every kind occupies 8 bytes (four words); the upper bits only tell the kinds apart
            /// and appear through DataTypeStr.
            /// </summary>
            public enum ValueTypes : uint
            {
                GR_UDT1 = 0x40,
                GR_UDT2 = 0x10040,
                GR_UDT3 = 0x20040
            }
            public Convert8BytesBlock VariableValue;
            public ValueTypes ValueType = ValueTypes.GR_UDT1;

            /// <summary>
            /// Only the low byte of valueType reaches the base, e.g. GR_UDT2 = 0x10040 gives 0x40
            /// bits, while the full value is kept in ValueType.
            /// </summary>
            public SlaveVar_Shedule_Grand(uint _PackedByteAddress, ValueTypes valueType, string _Name)
                : base(SegmentCellType.Word, _PackedByteAddress, (uint)valueType & 0xff, _Name, null, null)
            {
                ValueType = valueType;
            }

            /// <summary>
            /// Copies layout, name strings, update options and limits; VariableValue is not copied.
            /// </summary>
            public SlaveVar_Shedule_Grand(SlaveVar_Shedule_Grand src)
                : base(src.CellStoreType, src.LinearBeginAddress, src.QuantityOfBits, string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name), string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr), string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr))
            {
                ValueType = src.ValueType;
                AutoUpdateOptions = src.AutoUpdateOptions;
                SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            }

            public override ASlaveVariable GetVariableCopy()
            {
                return new SlaveVar_Shedule_Grand(this);
            }

            /// <summary>
            /// Returns null until a value has been loaded, otherwise the 8-byte block.
            /// </summary>
            public override object GetValueObj()
            {
                object valObj = null;
                if (IsLoaded)
                {
                    valObj = VariableValue;
                }
                return valObj;
            }

            /// <summary>
            /// Builds the text from the mode word Word3: 0 means disabled, 1 hourly at Word0
            /// minutes, 2 daily at Word1 hours and Word0 minutes, 3 on the weekdays set in Word2, 4
            /// monthly on day Word2, and any other code is shown as a number. Returns null when
            /// nothing is loaded.
            /// </summary>
            public override string GetFormattedValue()
            {
                string fretstr = null;
                if (IsLoaded)
                {
                    if (VariableValue.Word3 == 0)
                    {
                        fretstr = string.Format("Выход на связь отключен");
                    }
                    else
                    {
                        fretstr = "Выход на связь: ";
                        switch (VariableValue.Word3)
                        {
                            case 0x01:
                                fretstr += string.Format("ежечасно в {0:D2} мин.", VariableValue.Word0);
                                break;
                            case 0x02:
                                fretstr += string.Format("ежедневно в {0:D2} ч. {1:D2} мин.", VariableValue.Word1, VariableValue.Word0);
                                break;
                            case 0x03:
                                // Only the low seven bits are weekdays; this masks the stored
                                // value itself, so the cleared upper bits stay cleared after
                                // formatting.
                                VariableValue.Word2 &= 0x7f;
                                string strDaysOfWeek = string.Empty;
                                // Bit 0 is day 1; for example Word2 = 0x15 has bits 0, 2 and 4 set
                                // and yields "1,3,5".
                                for (int dayIdx = 0; dayIdx < 7; dayIdx++)//iterate over bits only
                                {
                                    if ((VariableValue.Word2 >> dayIdx & 0x1) != 0)
                                    {
                                        if (strDaysOfWeek.Length != 0) strDaysOfWeek += ",";
                                        strDaysOfWeek += (dayIdx + 1).ToString();
                                    }
                                }
                                // A weekly schedule with no day bits set gets its own message
                                // instead of an empty day list.
                                if (strDaysOfWeek.Length != 0)
                                {
                                    fretstr += string.Format("по дням недели {0} в {1:D2} ч. {2:D2} мин.", strDaysOfWeek, VariableValue.Word1, VariableValue.Word0);
                                }
                                else
                                {
                                    fretstr += "Не задан ни один день недели";
                                }
                                break;
                            case 0x04://по дням месяца
                                // Days outside 1..31 are reported with the raw number; month
                                // lengths are not checked, so 31 always passes.
                                if (VariableValue.Word2 > 0 && VariableValue.Word2 <= 31)
                                {
                                    fretstr += string.Format("ежемес., {0}-го числа в {1:D2} ч. {2:D2} мин.", VariableValue.Word2, VariableValue.Word1, VariableValue.Word0);
                                }
                                else
                                {
                                    fretstr += "Задан несуществующий день месяца: " + VariableValue.Word2;
                                }
                                break;
                            default:
                                fretstr += string.Format("(код {0})", VariableValue.Word3);
                                break;
                        }
                    }
                }
                return fretstr;
            }

            /// <summary>
            /// Entry as text is not supported: it always returns false and gives no value object.
            /// </summary>
            public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
            {
                valueObj_IfBufIsNull = null;
                return false;
            }
            /// <summary>
            /// Accepts either another schedule variable (as when settings are loaded from a file)
            /// or a raw 8-byte block and writes it big-endian at dataOffset. A recognized type
            /// returns true even when buf is null or too short, in which case nothing is written;
            /// any other object returns false.
            /// </summary>
            public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
            {
                bool retVal = false;
                if (_Value is SlaveVar_Shedule_Grand)//используется если передают непосредственно значение переменной (например, при загрузке настроек из файла)
                {
                    retVal = true;
                    SlaveVar_Shedule_Grand tvar = (SlaveVar_Shedule_Grand)_Value;
                    if ((buf != null) && dataOffset + this.DataSize <= buf.Length)
                    {
                        tvar.VariableValue.WriteBytes_8(buf, dataOffset, BytesOrder.BE8_87654321);
                    }
                }
                if (_Value is Convert8BytesBlock)//используется, например в интерфейсе ввода при приеме сетевого номера с сервера
                {
                    retVal = true;
                    Convert8BytesBlock tvar = (Convert8BytesBlock)_Value;
                    if ((buf != null) && dataOffset + this.DataSize <= buf.Length)
                    {
                        tvar.WriteBytes_8(buf, dataOffset, BytesOrder.BE8_87654321);
                    }
                }

                return retVal;
            }

            /// <summary>
            /// Reads the eight bytes big-endian only when they fit in buf after dataOffset, marks
            /// the variable loaded, and reports 1 loaded value or 0.
            /// </summary>
            public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
            {
                if (dataOffset + this.DataSize <= buf.Length)
                {
                    VariableValue.LoadBytes_8(buf, dataOffset, BytesOrder.BE8_87654321);
                    m_IsLoaded = true;
                }
                return m_IsLoaded ? 1 : 0;
            }

            public override bool CheckMinMaxDiap(string fValue)
            {
                return true;
            }

            public override string DataTypeStr
            {
                get { return ValueType.ToString(); }
            }
            /// <summary>
            /// Exports the value little-endian, the reverse of the order used on the device, and
            /// returns the byte count; 0 is returned and nothing written when the variable is not
            /// loaded. Handling of a buf that is too small is left to S_RedirectIfBufTooSmall,
            /// which may supply outData_If_BufTooSmall.
            /// </summary>
            public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
            {
                int dataSize = 0;
                outData_If_BufTooSmall = null;
                if (IsLoaded)
                {
                    dataSize = (int)DataSize;
                    S_RedirectIfBufTooSmall(ref buf, ref offset, dataSize, ref outData_If_BufTooSmall);
                    VariableValue.WriteBytes_8(buf, offset, BytesOrder.LE8_12345678);
                }
                return dataSize;
            }
            /// <summary>
            /// Turns RAW bytes back into a new 8-byte block only when dataSize equals DataSize; the
            /// variable itself is not changed, and any other size yields null.
            /// </summary>
            public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
            {
                object retObj = null;
                if (dataSize == DataSize)
                {
                    Convert8BytesBlock d8B;
                    d8B = new Convert8BytesBlock();
                    d8B.LoadBytes(buf, offset, dataSize);
                    retObj = d8B;
                }
                return retObj;
            }

            public override bool? UseSpecialEditingControlForView
            {
                get { return true; }
            }
            /// <summary>
            /// Formats an external value by copying its QWord0 into VariableValue and forcing the
            /// loaded flag for the inner call; only the flag is restored, so the variable keeps the
            /// new value afterwards. Non-block input returns DataFormatErrorStr if one is set,
            /// otherwise null.
            /// </summary>
            public override string GetFormattedValue(object valueObj)
            {
                string fretstr = null;
                if (valueObj is Convert8BytesBlock)
                {
                    this.VariableValue.QWord0 = ((Convert8BytesBlock)valueObj).QWord0;
                    bool oldIsLoaded = IsLoaded;
                    m_IsLoaded = true;
                    fretstr = this.GetFormattedValue();
                    m_IsLoaded = oldIsLoaded;
                }
                else if (!string.IsNullOrEmpty(this.DataFormatErrorStr))
                {
                    fretstr = this.DataFormatErrorStr;
                }
                return fretstr;
            }
            /// <summary>
            /// Opens the schedule form for this variable, read-only when viewOnly is true.
            /// </summary>
            public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
            {
                return new Form_ViewOrEdit_DaySheduler(this, viewOnly);
            }
        }


        /// <summary>
        /// Reads one event record in a single transaction: four 32-bit values starting at register
        /// 0x0200, namely an identifier with the packed event code and time plus three data words.
        /// Results are exposed through the RER_* properties and GetRecordsInfo, which checks the
        /// event time against the date window of the preparation task passed to the constructor.
        /// </summary>
        internal class ReadSingleEventRecord_Impl : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {
            /// <summary>
            /// Names of changed parameters for event 18, indexed by the value of data word 1; entry
            /// 0 is null so known indexes are 1 to 10.
            /// </summary>
            static private string[] S_ParamNameByCode = new string[]{
                null,
                "Содержание азота",
                "Содержание углекислого газа",
                "Плотность газа",
                "Коэффициент сжимаемости",
                "Температура максимальная",
                "Температура минимальная",
                "Температура договорная",
                "Давление максимальное",
                "Давление минимальное",
                "Давление договорное",
            };
            /// <summary>
            /// Event names indexed by the 6-bit event code; a null entry or a code past the end of
            /// the array is reported as an unknown event with its number.
            /// </summary>
            static private string[] S_EventNameByCode = new string[]{
                null,//не используется
                "Инициализация архива событий",//1
                "Переход через месяц",//2
                "Ошибка датчика температуры",//3
                "Превышение температуры",//4
                "Занижение температуры",//5
                "Температура в норме",//6
                "Превышение давления",//7
                "Давление ниже нормы",//8
                "Давление в норме",//9
                "Сим карта вставлена",//10
                "Сим карта извлечена",//11
                "Смарткарта вставлена",//12
                "Смарткарта извлечена",//13
                "Превышение расхода",//14
                "Расход в норме",//15
                "Датчик загазованности",//16
                "Датчик загазованности восстановился",//17
                "Изменение настроек",//18
                "Открытие корпуса",//19
                "Закрытие корпуса",//20
                "Поднесли магнит",//21
                "Убрали магнит",//22
                "Сброс объема через АРМ",//23
                "Обнуление счетчиков через АРМ",//24
                "Ошибка расчета коэффициента сжимаемости",//25
                "Коэффициент сжимаемости в норме",//26
                "Подключение внешнего источника питания",//27
                "Отключение внешнего источника питания",//28
                "Установка объема в корректоре",//29
                "Обрыв импульсного кабеля",//30
                "Подключение импульсного кабеля\t\t\t\t",//31
                "Обрыв кабеля газосигнализатора",//32
                "Подключение кабеля газосигнализатора" };//33

            public SlaveVar_Integer m_MonthOfRequestingRecordVar;
            private GroupOfVariables m_ReadedEventRecord;
            private SlaveVar_Integer m_RER_EventIdVar;
            private SlaveVar_Integer m_RER_ParamData1Var;
            private SlaveVar_Integer m_RER_ParamData2Var;
            private SlaveVar_Integer m_RER_ParamData3Var;
            /// <summary>
            /// The three data words packed into 12 bytes, low byte first, filled after each
            /// successful read.
            /// </summary>
            private byte[] m_EventParamValueData;

            /// <summary>
            /// Unpacks the event time from the identifier: bits 6–11 are the year after 2000, 12–15
            /// the month, 16–20 the day, 21–25 the hour and 26–31 the minute, while bits 0–5 hold
            /// the event code. For example, 0x78000000 has 30 in bits 26–31, giving minute 30.
            /// Seconds are always 0.
            /// </summary>
            public virtual DateTime? RER_RecordDateTime
            {
                get
                {
                    DateTime? dtTime = null;
                    // An impossible combination, such as month 0 or day 31 in a 30-day month,
                    // makes the DateTime constructor throw, and the catch turns that and any other
                    // exception into null.
                    try//some bits may have an undefined state after transaction erros
                    {
                        int year = 2000 + (int)(((UInt64)m_RER_EventIdVar.GetAsInt64 >> 6) & 0x3f);
                        int month = (int)(((UInt32)m_RER_EventIdVar.GetAsInt32 >> 12) & 0xf);
                        int date = (int)(((UInt32)m_RER_EventIdVar.GetAsInt32 >> 16) & 0x1f);
                        int hr = (int)(((UInt32)m_RER_EventIdVar.GetAsInt32 >> 21) & 0x1f);
                        int mn = (int)(((UInt32)m_RER_EventIdVar.GetAsInt32 >> 26) & 0x3f);
                        dtTime = new DateTime(year, month, date, hr, mn, 0);
                    }
                    catch{}
                    return dtTime;
                }
            }

            /// <summary>
            /// Returns null until the identifier has been loaded, otherwise the name looked up by
            /// its low six bits.
            /// </summary>
            public virtual string RER_EventString
            {
                get 
                {
                    string fstr = null;
                    if (m_RER_EventIdVar.IsLoaded)
                    {
                        int eventCode = m_RER_EventIdVar.GetAsInt32 & 0x3f;
                        if (eventCode >= S_EventNameByCode.Length || string.IsNullOrEmpty(S_EventNameByCode[eventCode]))
                        {
                            fstr = "Неизвестное событие " + eventCode;
                        }
                        else 
                        {
                            fstr = S_EventNameByCode[eventCode];
                        }
                    }
                    return fstr; 
                }
            }

            /// <summary>
            /// Builds the detail text only when all four values are loaded: data words 1 and 2 go
            /// into 8-byte converters and are read back through Float0 or DWord0. Codes 4–9 show a
            /// temperature or pressure with its limit, 18 a changed parameter and 29 a volume;
            /// every other code gives null. Data word 3 must be loaded but does not appear in the
            /// text.
            /// </summary>
            public virtual string RER_EventMessage
            {
                get 
                {
                    string fstr = null;
                    if (m_RER_EventIdVar.IsLoaded && m_RER_ParamData1Var.IsLoaded && m_RER_ParamData2Var.IsLoaded && m_RER_ParamData3Var.IsLoaded)
                    {
                        int eventCode = m_RER_EventIdVar.GetAsInt32 & 0x3f;
                        Convert8BytesBlock conv1 = new Convert8BytesBlock();
                        Convert8BytesBlock conv2 = new Convert8BytesBlock();
                        conv1.SignedQWord0 = m_RER_ParamData1Var.GetAsInt64;
                        conv2.SignedQWord0 = m_RER_ParamData2Var.GetAsInt64;
                        switch (eventCode)
                        {
                            case 4:
                                fstr = string.Format("T={0:N2} °C; Tmax={1:N2} °C", conv1.Float0, conv2.Float0);
                                break;
                            case 5:
                                fstr = string.Format("T={0:N2} °C; Tmin={1:N2} °C", conv1.Float0, conv2.Float0);
                                break;
                            case 6:
                                fstr = string.Format("T={0:N2} °C", conv1.Float0);
                                break;
                            case 7://7	Превышение давления
                                fstr = string.Format("P={0:N2} МПа; Pmax={1:N2} МПа", conv1.Float0, conv2.Float0);
                                break;
                            case 8://8	Давление ниже нормы
                                fstr = string.Format("P={0:N2} МПа; Pmin={1:N2} МПа", conv1.Float0, conv2.Float0);
                                break;
                            case 9://9	Давление в норме
                                fstr = string.Format("{0:N2} МПа", conv1.Float0);
                                break;
                            case 0x12://18	Изменение параметров данными
                                // A known parameter index shows the new value from word 2 as a
                                // float with three decimals; an unknown index is shown as a number
                                // with word 2 in eight hex digits.
                                if (conv1.DWord0 < S_ParamNameByCode.Length && !string.IsNullOrEmpty(S_ParamNameByCode[conv1.DWord0]))
                                {
                                    fstr = string.Format("Значение '{0}' изменено на {1:N3}", S_ParamNameByCode[conv1.DWord0], conv2.Float0);
                                }
                                else
                                {
                                    fstr = string.Format("Параметр '{0}' изменен на 0x{1:X8}", conv1.DWord0.ToString(), conv2.DWord0);
                                }
                                break;
                            case 0x1d://29	Установка начальных значений объема

                                fstr = string.Format("{0:N3} м³", conv1.Float0);
                                break;
                        }
                    }
                    return fstr; 
                }
            }

            /// <summary>
            /// Returns a one-element list only when the time decodes and lies in [DateTime_Begin,
            /// DateTime_End) of the preparation task, with the end excluded; otherwise null. Event
            /// code 0x12 (18) is flagged as a settings change.
            /// </summary>
            public override IList<SingleJournalRecord> GetRecordsInfo()
            {
                List<SingleJournalRecord> records = null;
                if (RER_RecordDateTime.HasValue && ArchiveInfo != null)
                {
                    if (RER_RecordDateTime.Value >= ArchiveInfo.DateTime_Begin && RER_RecordDateTime.Value < ArchiveInfo.DateTime_End)
                    {
                        records = new List<SingleJournalRecord>();
                        SingleJournalRecord record = new SingleJournalRecord();
                        record.EventCode = (int)(m_RER_EventIdVar.GetAsInt64 & 0x3f);
                        record.EventDateTime = RER_RecordDateTime;
                        record.EventName = RER_EventString;
                        record.EventText = RER_EventMessage;
                        if (record.EventCode == 0x12) record.IsEventOfChangeSettings = true;
                        records.Add(record);
                    }
                }
                return records;
            }

            /// <summary>
            /// Allows the task 15 s and keeps the preparation task as ArchiveInfo, whose date
            /// window GetRecordsInfo checks.
            /// </summary>
            public ReadSingleEventRecord_Impl(Device_GrandUni src, HPTask_ReadEventsArchiveInfo_UniReport_v3 prepareTaskRef, HighPriorityTask prevTask, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback)
                : base(src, prevTask, trBeginCallback, trDoneCallback)
            {
                TaskMaxTimeToLife_Sec = 15d;
                ArchiveInfo = prepareTaskRef;

                m_MonthOfRequestingRecordVar = new SlaveVar_Integer(0x30208, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер месяца");
                m_MonthOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;
                m_MonthOfRequestingRecordVar.SetReadWriteAccess(true, true);

                // The four variables sit at consecutive even addresses, two word registers each,
                // so one request covers the group; the group is set readable but not writable.
                m_ReadedEventRecord = new GroupOfVariables(SegmentCellType.Word, 3, 2);
                m_ReadedEventRecord.SetReadWriteAccess(true, false);
                m_RER_EventIdVar = new SlaveVar_Integer(0x0200, S_UInt32Type, m_InitOptions_Reg, "Идентификатор события");
                m_ReadedEventRecord.AddVariable(m_RER_EventIdVar);
                m_RER_ParamData1Var = new SlaveVar_Integer(0x0202, S_UInt32Type, m_InitOptions_Reg, "Данные 1");
                m_ReadedEventRecord.AddVariable(m_RER_ParamData1Var);
                m_RER_ParamData2Var = new SlaveVar_Integer(0x0204, S_UInt32Type, m_InitOptions_Reg, "Данные 2");
                m_ReadedEventRecord.AddVariable(m_RER_ParamData2Var);
                m_RER_ParamData3Var = new SlaveVar_Integer(0x0206, S_UInt32Type, m_InitOptions_Reg, "Данные 3");
                m_ReadedEventRecord.AddVariable(m_RER_ParamData3Var);
            }

            /// <summary>
            /// Reports 2, but WriteCommandToSndBuf builds a packet only for transaction 0.
            /// </summary>
            internal override int? MaxTransactionsCount { get { return 2; } }

            /// <summary>
            /// Transaction 0 builds a read of the whole record group and allows 10000 ms for the
            /// answer, overriding the device timeout; any other number returns 0, meaning nothing
            /// is sent. A negative number is treated as 0 on a local copy, so the caller's value is
            /// not changed.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;
                trDescr = null;
                int packetSize = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0) trNumber = 0;
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
                bool bCanCommit = false;
                if (trNumber == 0)
                {
                    bCanCommit = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref packetSize, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_ReadedEventRecord);
                    _MaxWaitAnswer_MS = 10000;
                    trDescr = "Запрос сведений...";
                }

                if (!bCanCommit) return 0;
                return packetSize;
            }

            /// <summary>
            /// An empty receive is first marked NoAnswer, but for transaction 0 the load result
            /// replaces that mark. Success ends the task at once, since the record is read in one
            /// transaction.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult curTransactionResult = TransactionResult.Undefined;
                if (receivedBytes == 0) curTransactionResult = TransactionResult.NoAnswer;
                switch (newTrNumber)
                {
                    case 0:
                        curTransactionResult = TaskSource.LoadDataFromBuf_TSAFE(m_ReadedEventRecord, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (curTransactionResult == TransactionResult.Done)
                        {
                            // Each data word contributes its low 32 bits from GetAsInt64, least
                            // significant byte first.
                            m_EventParamValueData = new byte[12];
                            m_EventParamValueData[0] = (byte)((m_RER_ParamData1Var.GetAsInt64 >> 0) & 0xff);
                            m_EventParamValueData[1] = (byte)((m_RER_ParamData1Var.GetAsInt64 >> 8) & 0xff);
                            m_EventParamValueData[2] = (byte)((m_RER_ParamData1Var.GetAsInt64 >> 16) & 0xff);
                            m_EventParamValueData[3] = (byte)((m_RER_ParamData1Var.GetAsInt64 >> 24) & 0xff);
                            m_EventParamValueData[4] = (byte)((m_RER_ParamData2Var.GetAsInt64 >> 0) & 0xff);
                            m_EventParamValueData[5] = (byte)((m_RER_ParamData2Var.GetAsInt64 >> 8) & 0xff);
                            m_EventParamValueData[6] = (byte)((m_RER_ParamData2Var.GetAsInt64 >> 16) & 0xff);
                            m_EventParamValueData[7] = (byte)((m_RER_ParamData2Var.GetAsInt64 >> 24) & 0xff);
                            m_EventParamValueData[8] = (byte)((m_RER_ParamData3Var.GetAsInt64 >> 0) & 0xff);
                            m_EventParamValueData[9] = (byte)((m_RER_ParamData3Var.GetAsInt64 >> 8) & 0xff);
                            m_EventParamValueData[10] = (byte)((m_RER_ParamData3Var.GetAsInt64 >> 16) & 0xff);
                            m_EventParamValueData[11] = (byte)((m_RER_ParamData3Var.GetAsInt64 >> 24) & 0xff);
                        }
                        break;
                }

                // Failures count towards m_MaxRetriesHPTr (3), and a protocol exception ends the
                // task on its second occurrence; an Undefined result changes neither the counter
                // nor the transaction number.
                if (curTransactionResult == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 0) newTrNumber = -1;
                    else newTrNumber++;
                }
                else if (curTransactionResult != TransactionResult.Undefined)
                {
                    this.m_retryCnt++;
                    if (this.m_retryCnt >= this.m_MaxRetriesHPTr || (curTransactionResult == TransactionResult.ProtocolException && this.m_retryCnt > 1)) newTrNumber = -1;
                }

                return curTransactionResult;
            }

            readonly int m_MaxRetriesHPTr = 3;
        }

        /// <summary>
        /// Prepares reading of the events archive in two transactions: read the device's current
        /// date, then write into register 0x30208 how many months before that date the requested
        /// start lies. After both succeed it sets the record count to 100.
        /// </summary>
        internal class TaskForPrepareReadEventsInfo_Impl : HPTask_ReadEventsArchiveInfo_UniReport_v3
        {
            public SlaveVar_DateTime m_DeviceCurDateVar;
            public SlaveVar_Integer m_MonthOfRequestingRecordVar;

            public TaskForPrepareReadEventsInfo_Impl(Device_GrandUni src, EventTypeEnum eventType, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
                : base(src, eventType, ArchiveTypeEnum.NotSet, trBeginCallback, trDoneCallback)
            {
                TaskMaxTimeToLife_Sec = 15d;
                DateTime_Begin = dateBegin;
                DateTime_End = dateEnd;

                m_DeviceCurDateVar = new SlaveVar_DateTime(src.Var_DeviceDateTime);

                // Month-offset register at 0x30208: a 16-bit big-endian word, readable and
                // writable, stored in word cells.
                m_MonthOfRequestingRecordVar = new SlaveVar_Integer(0x30208, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер месяца");
                m_MonthOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;
                m_MonthOfRequestingRecordVar.SetReadWriteAccess(true, true);
            }
            internal override int? MaxTransactionsCount { get { return 2; } }

            /// <summary>
            /// Transaction 0 reads the device date; transaction 1 computes and writes the month
            /// offset with a 10000 ms wait. A negative number is treated as 0 on a local copy, and
            /// any number without a packet returns 0.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;
                trDescr = null;
                int packetSize = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0) trNumber = 0;
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
                bool bCanCommit = false;
                if (trNumber == 0)
                {
                    bCanCommit = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref packetSize, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_DeviceCurDateVar);
                    trDescr = "Запрос текущей даты из прибора...";
                }
                if (trNumber == 1)
                {
                    // Both dates are cut to the first of their month, so only whole months are
                    // counted.
                    DateTime curDate = new DateTime(m_DeviceCurDateVar.VariableValue.Year, m_DeviceCurDateVar.VariableValue.Month, 1);
                    DateTime startDate = new DateTime(DateTime_Begin.Year, DateTime_Begin.Month, 1);
                    DateTime requestingDate = startDate.AddMonths(1);//requestind the records one month ahead
                    int monthOffsetToRequest = 0;
                    if (startDate < requestingDate)
                    {
                        // Counts months from the start month up to, but not including, the
                        // device's month: start month 3 with device month 5 of the same year gives
                        // 2; a start in or after the device's month gives 0.
                        for (DateTime tdt = startDate; tdt < curDate; tdt = tdt.AddMonths(1)) monthOffsetToRequest++;
                    }
                    // The offset is cast to ushort for the write, which counts as ready only when
                    // a positive packet size comes back.
                    packetSize = TaskSource.MakeADU_WriteVariable(m_MonthOfRequestingRecordVar, (ushort)monthOffsetToRequest, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    bCanCommit = packetSize > 0;
                    _MaxWaitAnswer_MS = 10000;
                    trDescr = "Запись номера месяца...";
                }
                if (!bCanCommit) return 0;
                return packetSize;
            }

            /// <summary>
            /// Transaction 0 loads the date answer and transaction 1 the answer to the month write;
            /// success on 0 moves on to 1, and success on 1 sets 100 records and ends the task.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult curTransactionResult = TransactionResult.Undefined;
                if (receivedBytes == 0) curTransactionResult = TransactionResult.NoAnswer;
                switch (newTrNumber)
                {
                    case 0:
                        curTransactionResult = TaskSource.LoadDataFromBuf_TSAFE(m_DeviceCurDateVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 1:
                        curTransactionResult = TaskSource.LoadDataFromBuf_TSAFE(m_MonthOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                }

                if (curTransactionResult == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 1)
                    {
                        m_QuantityOfRecords = 100;
                        newTrNumber = -1;
                    }
                    else newTrNumber++;
                }
                else if (curTransactionResult != TransactionResult.Undefined)
                {
                    this.m_retryCnt++;
                    // Only NoAnswer reaching three tries or a second protocol exception ends the
                    // task here; other failure results raise the counter without ending it.
                    if ((curTransactionResult == TransactionResult.NoAnswer && this.m_retryCnt >= this.m_MaxRetriesHPTr) ||
                        (curTransactionResult == TransactionResult.ProtocolException && this.m_retryCnt > 1))
                    {
                        newTrNumber = -1;
                    }
                }

                return curTransactionResult;
            }

            readonly int m_MaxRetriesHPTr = 3;
        }


        /// <summary>
        /// Writes one firmware block in a single frame: an optional password write as transaction
        /// 0, then transaction 1 with function code 0x30, the block number, the register count, the
        /// data, a zero pad byte for odd lengths and a CRC32 of the data in little-endian order.
        /// </summary>
        public class HPTask_FirmwareBlock : HighPriorityTask
        {
            public readonly ushort BlockNum;
            readonly byte[] BlockData;
            public int aduIsMaked { get; set; }
            readonly int m_RegsQuantity;
            readonly bool needAppendZeroByte;
            private Device_GrandUni m_GrDeviceRef;
            public HPTask_FirmwareBlock(Device_GrandUni slaveRef, ushort _BlockNum, byte[] _BlockData, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback)
            {
                BlockNum = _BlockNum;
                BlockData = _BlockData;
                // The register count covers the padded data words plus two registers for the
                // 4-byte CRC32: a 513-byte block gets a pad byte and 2 + 256 + 1 = 259.
                needAppendZeroByte = (BlockData.Length % 2) != 0;
                m_RegsQuantity = 2 + (BlockData.Length / 2) + (needAppendZeroByte ? 1 : 0);
                m_GrDeviceRef = slaveRef;
                // With Modbus TCP framing over a serial port the packet-to-packet interval is
                // raised to 1000 ms; this changes the device's own IOTimings, so later traffic of
                // the device keeps the longer gap.
                if (slaveRef.ModbusProtocol == ModbusType.ModbusTCP)
                {
                    if (slaveRef.m_iOChannelType == IOChannelType.SerialPort_RS232 || slaveRef.m_iOChannelType == IOChannelType.SerialPort_RS422)
                    {
                        slaveRef.IOTimings.PacketToPacketInterval_MS = 1000;//перемычка подволочки DCD<>CTS<>DSR
                    }
                }
            }

            internal override int? MaxTransactionsCount { get { return 2; } }

            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;
                trDescr = null;
                // The write timeout applies to the password step; the block transaction replaces
                // it with 5000 ms.
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
                int packetSize = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0) trNumber = 0;
                // Without a password string or variable the password step is skipped; the shift is
                // made on a local copy, so ProcessAnswer repeats the same check to keep both sides
                // on the same transaction.
                if (m_PasswordStr == null || PasswordVar == null)
                {
                    if (trNumber == 0) trNumber++;
                }
                switch (trNumber)
                {
                    case 0:
                        packetSize = TaskSource.MakeADU_WriteVariable(PasswordVar, m_PasswordStr, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Запись пароля...";
                        break;
                    case 1:
                        _MaxWaitAnswer_MS = 5000;
                        packetSize = 0;
                        // For TCP an MBAP header is built with a new transaction ID and a zero
                        // length field, which is patched once the frame size is known.
                        if (m_GrDeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                        {
                            m_GrDeviceRef.m_TransactionID++;
                            sndBuf[packetSize++] = (byte)(m_GrDeviceRef.m_TransactionID >> 8);
                            sndBuf[packetSize++] = (byte)(m_GrDeviceRef.m_TransactionID & 0xff);
                            sndBuf[packetSize++] = 0;//Modbus ProtocolID
                            sndBuf[packetSize++] = 0;//Modbus ProtocolID
                            sndBuf[packetSize++] = 0;//Modbus PacketBodySize
                            sndBuf[packetSize++] = 0;//Modbus PacketBodySize
                        }
                        sndBuf[packetSize++] = (byte)(m_GrDeviceRef).Address;
                        sndBuf[packetSize++] = (byte)0x30;
                        sndBuf[packetSize++] = (byte)(BlockNum >> 8);
                        sndBuf[packetSize++] = (byte)(BlockNum & 0xff);
                        sndBuf[packetSize++] = (byte)(m_RegsQuantity >> 8);
                        sndBuf[packetSize++] = (byte)(m_RegsQuantity & 0xff);
                        System.Buffer.BlockCopy(BlockData, 0, sndBuf, packetSize, BlockData.Length);
                        packetSize += BlockData.Length;

                        if (needAppendZeroByte) sndBuf[packetSize++] = 0;

                        {
                            // The CRC32 covers only the block data, not the pad byte or the header
                            // fields.
                            UInt32 tCRC = GALDELIX.Dialogs.FormEnterPassword.MakeHash_CRC32_IEEE802(BlockData);
                            sndBuf[packetSize++] = (byte)(tCRC & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 8 & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 16 & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 24 & 0xff);
                        }
                        if (m_GrDeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                        {
                            // The TCP length field counts every byte after the first six.
                            sndBuf[4] = (byte)((packetSize - 6) >> 8); sndBuf[5] = (byte)((packetSize - 6) & 0xff);
                            _FirstAnswerBlockSize = 9;
                        }
                        else//Modbus RTU or another
                        {
                            // RTU frames end with the Modbus CRC16 over all preceding bytes, low
                            // byte first.
                            int nCRC = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, packetSize);
                            sndBuf[packetSize++] = (byte)(nCRC & 0xff); sndBuf[packetSize++] = (byte)(nCRC >> 8 & 0xff);
                            _FirstAnswerBlockSize = 3;
                        }
                        trDescr = "Запись блока " + (BlockNum + 1) + "...";
                        break;
                }
                return packetSize;
            }

            /// <summary>
            /// Success on the block transaction ends the task; a protocol exception on either step
            /// ends it at once, other failures allow up to four attempts, and any unexpected
            /// transaction number ends the task.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult curTransactionResult = TransactionResult.Undefined;
                if (receivedBytes == 0 && sendedBytes != 0) curTransactionResult = TransactionResult.NoAnswer;
                if (m_PasswordStr == null || PasswordVar == null)
                {
                    if (newTrNumber == 0) newTrNumber++;
                }
                switch (newTrNumber)
                {
                    case 0:
                        curTransactionResult = m_GrDeviceRef.LoadDataFromBuf_TSAFE(PasswordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (curTransactionResult == TransactionResult.ProtocolException) newTrNumber = -1;
                        break;
                    case 1:
                        // The block answer is only checked as a response to the sent frame, with
                        // no variable to load.
                        curTransactionResult = m_GrDeviceRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
                        if (curTransactionResult == TransactionResult.ProtocolException) newTrNumber = -1;
                        break;
                    default:
                        newTrNumber = -1;
                        break;
                }

                if (curTransactionResult == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 1) newTrNumber = -1;
                    else newTrNumber++;
                }
                else if (curTransactionResult != TransactionResult.Undefined)
                {
                    this.m_retryCnt++;
                    if (this.m_retryCnt >= 4) newTrNumber = -1;
                }

                return curTransactionResult;
            }
        }//внутренний класс HPTask_FirmwareBlock

        //
        // Функция обновления прошивки через субблочную запись. В ответ будет содержаться CRC записанного блока.
        // -------------------------------------------------------------------------------------------
        public class HPTask_FirmwareBlock_v2 : HighPriorityTask
        {
            /// <summary>
            /// Block number from the caller; when a partial-reflash variable set is given and the
            /// block is shorter than 4096 bytes, sub-block indexes are computed as if each block
            /// spanned 4096 bytes.
            /// </summary>
            public readonly ushort BlockNum;
            readonly byte[] BlockData;
            /// <summary>
            /// The sub-block count rounds up: 1000 bytes with 256-byte sub-blocks give 3 + 1 = 4;
            /// subblockSize must be positive because it divides the length.
            /// </summary>
            readonly int m_SubBlocks;
            readonly int m_SubBlockSize;
            /// <summary>
            /// Starts as an average per sub-block and is recomputed for each sub-block before its
            /// frame is built.
            /// </summary>
            int m_RegsQuantity;
            readonly bool needAppendZeroByte;
            private Device_GrandUni m_BP20DeviceRef;
            /// <summary>
            /// Registers of the partial-reflash command; entries 1, 2 and 3 receive offset, size
            /// and CRC32. When it is null, or when skipping equal blocks is off, that step is
            /// bypassed.
            /// </summary>
            private SlaveVar_Integer[] m_FWLoader_Ufg_PartialReflash;

            private ASlaveVariable m_PasswordVar;
            private SubGroupWriteTask m_sgWriteTask;

            /// <summary>
            /// Index of the next sub-block to send; it advances only after a confirmed write.
            /// </summary>
            private int m_SubBlockIdx;
            private bool m_SkipBlocks;

            /// <summary>
            /// slaveRef may be any SlaveDevice_v3; if it is not a Device_GrandUni the password
            /// variable stays null, so the password step is skipped, and no sub-block frames are
            /// built.
            /// </summary>
            public HPTask_FirmwareBlock_v2(SlaveDevice_v3 slaveRef, ushort _BlockNum, byte[] _BlockData, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, SlaveVar_Integer[] _FWLoader_Ufg_PartialReflash, int subblockSize, bool skipEqualBlocks)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback)
            {
                m_FWLoader_Ufg_PartialReflash = _FWLoader_Ufg_PartialReflash;
                m_SkipBlocks = skipEqualBlocks;
                BlockNum = _BlockNum;
                BlockData = _BlockData;
                needAppendZeroByte = (BlockData.Length % 2) != 0;
                m_SubBlockSize = subblockSize;
                m_SubBlocks = (_BlockData.Length / m_SubBlockSize) + ((_BlockData.Length % m_SubBlockSize) == 0 ? 0 : 1);
                // For 1000 bytes in 4 sub-blocks this gives 2 + 1000 / 4 / 2 = 127 registers.
                m_RegsQuantity = 2 + (BlockData.Length / m_SubBlocks / 2) + (needAppendZeroByte ? 1 : 0);
                m_BP20DeviceRef = slaveRef as Device_GrandUni;
                m_PasswordVar = m_BP20DeviceRef != null ? m_BP20DeviceRef.writeParamsPasswordVar : null;
                // Same TCP-over-serial adjustment as the first version, but with a 1500 ms
                // interval.
                if (m_BP20DeviceRef != null && m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                {
                    if (m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS232 || m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS422)
                    {
                        m_BP20DeviceRef.IOTimings.PacketToPacketInterval_MS = 1500;//перемычка подволочки DCD<>CTS<>DSR
                    }
                }
            }

            /// <summary>
            /// One password step, one reflash-check step and one transaction per sub-block.
            /// </summary>
            internal override int? MaxTransactionsCount { get { return 2 + m_SubBlocks; } }

            /// <summary>
            /// Unlike the first version this rewrites _trNumber itself, so skipped steps reach the
            /// caller: 0 moves to 1 without a password, and 1 moves to 2 without a reflash variable
            /// set or when skipping is off.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswerWrite_MS + 1000;
                int packetSize = 0;
                _FirstAnswerBlockSize = 0;

                if (_trNumber < 0) _trNumber = 0;
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    if (_trNumber == 0) _trNumber++;
                }
                if (_trNumber == 1)
                {
                    if (m_FWLoader_Ufg_PartialReflash == null || !m_SkipBlocks)
                    {
                        _trNumber = 2;
                    }
                }
                switch (_trNumber)
                {
                    case 0:
                        // The stored text passes through PrepareEnteredPwd, so the device gets the
                        // string or its hash depending on the password variable type.
                        packetSize = TaskSource.MakeADU_WriteVariable(m_PasswordVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Запись пароля...";
                        break;

                    case 1:
                        {
                            // Тут будем считать CRC блока, что с ним намереваемся записать. И потом записываем в FA9F0030, сравниваем полученный CRC от прибора и CRC блока.
                            int blockidx = BlockNum * m_SubBlocks + m_SubBlockIdx;
                            if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 4096)
                            {
                                blockidx = BlockNum * 4096 / m_SubBlockSize + m_SubBlockIdx;
                            }
                            // The block's byte offset, its length and its CRC32 are sent together
                            // as one sub-group write to the reflash registers.
                            uint blockoffset = (uint)(blockidx * m_SubBlockSize);
                            uint blocksize = (uint)BlockData.Length;
                            uint blockcrc32 = 0;
                            for (int i = 0; i < BlockData.Length; i++)
                            {
                                // This CRC32 uses Device_BP20Uni's helper, while sub-block frames
                                // use this class's AddByteToCRC32.
                                blockcrc32 = Device_BP20Uni.AddByteToCRC32(blockcrc32, BlockData[i]);
                            }
                            List<KeyValuePair<ASlaveVariable, object>> vals = new List<KeyValuePair<ASlaveVariable, object>>();
                            vals.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[1], blockoffset));
                            vals.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[2], blocksize));
                            vals.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[3], blockcrc32));

                            IList<KeyValuePair<ASlaveVariable, object>> varsToWrite;
                            IList<SubGroupWriteTask> sgDests = SubGroupWriteTask.GetSubgroupsFromListOfVariables(this.TaskSource, vals, out varsToWrite);
                            // Only a single resulting sub-group is used; otherwise packetSize
                            // stays 0 and nothing is sent. m_SubBlockIdx is reset so sub-block
                            // writes start from the first one.
                            if (sgDests != null && sgDests.Count == 1)
                            {
                                m_sgWriteTask = (SubGroupWriteTask)sgDests[0];

                                m_SubBlockIdx = 0;
                                packetSize = TaskSource.MakeADU_WriteSubGroup(m_sgWriteTask, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            }
                            trDescr = String.Format("Запрос CRC блоков с {0} по {1} (байт: {2})", blockidx, blockidx + m_SubBlocks - 1, blocksize);
                        }
                        break;

                    default:
                        // Sub-block frames wait MaxWaitAnswerWriteRAM_MS instead of the write
                        // timeout set above.
                        _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswerWriteRAM_MS;
                        if (m_BP20DeviceRef != null)
                        {
                            // Bytes left from the current sub-block, capped at the sub-block size:
                            // with 1000 bytes and 256-byte sub-blocks, index 3 sends 1000 − 768 =
                            // 232 bytes in 2 + 116 = 118 registers.
                            int sendbyteslen = BlockData.Length - m_SubBlockIdx * m_SubBlockSize;
                            if (sendbyteslen > m_SubBlockSize) sendbyteslen = m_SubBlockSize;
                            bool append0byte = (sendbyteslen % 2) != 0;
                            m_RegsQuantity = 2 + (sendbyteslen / 2) + (append0byte ? 1 : 0);

                            packetSize = 0;
                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                m_BP20DeviceRef.m_TransactionID++;
                                sndBuf[packetSize++] = (byte)(m_BP20DeviceRef.m_TransactionID >> 8);
                                sndBuf[packetSize++] = (byte)(m_BP20DeviceRef.m_TransactionID & 0xff);
                                sndBuf[packetSize++] = 0;//Modbus ProtocolID
                                sndBuf[packetSize++] = 0;//Modbus ProtocolID
                                sndBuf[packetSize++] = 0;//Modbus PacketBodySize
                                sndBuf[packetSize++] = 0;//Modbus PacketBodySize
                            }
                            sndBuf[packetSize++] = (byte)(m_BP20DeviceRef).Address;
                            sndBuf[packetSize++] = (byte)0x30;
                            // The frame carries the global sub-block index computed as in the
                            // reflash step, not BlockNum.
                            int blockidx = BlockNum * m_SubBlocks + m_SubBlockIdx;
                            if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 4096)
                            {
                                blockidx = BlockNum * 4096 / m_SubBlockSize + m_SubBlockIdx;
                            }
                            sndBuf[packetSize++] = (byte)(blockidx >> 8);
                            sndBuf[packetSize++] = (byte)(blockidx & 0xff);
                            sndBuf[packetSize++] = (byte)(m_RegsQuantity >> 8);
                            sndBuf[packetSize++] = (byte)(m_RegsQuantity & 0xff);

                            System.Buffer.BlockCopy(BlockData, m_SubBlockIdx * m_SubBlockSize, sndBuf, packetSize, sendbyteslen);
                            int tcrc32offset = packetSize;
                            packetSize += sendbyteslen;

                            if (append0byte) sndBuf[packetSize++] = 0;
                            // CRC32 over the sub-block bytes as copied into sndBuf, without the
                            // pad byte, built from 0 with AddByteToCRC32.
                            UInt32 tCRC = 0;
                            for (int j = 0; j < sendbyteslen; j++)
                            {
                                tCRC = Device_GrandUni.AddByteToCRC32(tCRC, sndBuf[j + tcrc32offset]);
                            }
                            sndBuf[packetSize++] = (byte)(tCRC & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 8 & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 16 & 0xff);
                            sndBuf[packetSize++] = (byte)(tCRC >> 24 & 0xff);
                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                sndBuf[4] = (byte)((packetSize - 6) >> 8); sndBuf[5] = (byte)((packetSize - 6) & 0xff);
                                _FirstAnswerBlockSize = 9;
                            }
                            else//Modbus RTU or another
                            {
                                int nCRC = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, packetSize);
                                sndBuf[packetSize++] = (byte)(nCRC & 0xff); sndBuf[packetSize++] = (byte)(nCRC >> 8 & 0xff);
                                _FirstAnswerBlockSize = 3;
                            }
                        }
                        // The label counts sub-blocks from 1, since transaction 2 carries
                        // sub-block 0.
                        trDescr = String.Format("Запись блока {0}.{1}", BlockNum + 1, _trNumber - 1) + "...";
                        break;
                }
                return packetSize;
            }

            /// <summary>
            /// The reflash step decides whether sub-blocks are sent: a Done answer ends the task
            /// without sending them, while a protocol exception whose text contains "0x15" is
            /// turned into Done and moves on to the sub-block writes. Any other protocol exception
            /// there ends the task without retry.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult curTransactionResult = TransactionResult.Undefined;
                if (receivedBytes == 0 && sendedBytes != 0) curTransactionResult = TransactionResult.NoAnswer;
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    if (newTrNumber == 0) newTrNumber++;
                }
                switch (newTrNumber)
                {
                    case 0:
                        curTransactionResult = m_BP20DeviceRef.LoadDataFromBuf_TSAFE(m_PasswordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (curTransactionResult == TransactionResult.ProtocolException) newTrNumber = -1;
                        break;
                    case 1:
                        if (m_sgWriteTask != null)
                        {
                            curTransactionResult = m_BP20DeviceRef.LoadDataFromBuf_SubGroupTask_TSAFE(m_sgWriteTask, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                            if (curTransactionResult == TransactionResult.Done)
                            {
                                newTrNumber = -1;
                            }
                            else if (m_sgWriteTask.ListOfVariablesRef[0].LastTrResultTxt_IfProtoException.Contains("0x15"))
                            {
                                curTransactionResult = TransactionResult.Done;
                            }
                        }
                        break;
                    default:
                        // Each confirmed sub-block advances m_SubBlockIdx; the task ends after the
                        // last one or on a protocol exception.
                        curTransactionResult = m_BP20DeviceRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
                        if (curTransactionResult == TransactionResult.Done)
                        {
                            m_SubBlockIdx++;
                        }
                        if (curTransactionResult == TransactionResult.ProtocolException || m_SubBlockIdx == m_SubBlocks) newTrNumber = -1;
                        break;
                }

                // This step only runs while the task continues: Done moves to the next
                // transaction, other failure results count up to four attempts, and Undefined or a
                // protocol exception in the reflash step ends the task.
                if (newTrNumber >= 0)
                {
                    if (curTransactionResult == TransactionResult.Done)
                    {
                        m_retryCnt = 0;
                        if (newTrNumber == 1 + m_SubBlocks) newTrNumber = -1;
                        else newTrNumber++;
                    }
                    else
                    {
                        // убираем повторный запрос запросе на обновления FWLoader_Ufg_PartialReflash
                        if (curTransactionResult != TransactionResult.Undefined && !(newTrNumber == 1 && curTransactionResult == TransactionResult.ProtocolException))
                        {
                            this.m_retryCnt++;
                            if (this.m_retryCnt >= 4) newTrNumber = -1;
                        }
                        else
                        {
                            newTrNumber = -1;
                        }
                    }
                }

                return curTransactionResult;
            }

        }//внутренний класс HPTask_FirmwareBlock_v2
    }
}
