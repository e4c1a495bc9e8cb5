using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Задание для внутреннего использования. Читает запись из архива. Как правило - ПОСЛЕДНЮЮ запись.
    /// </summary>
    internal abstract class HPTask_ReadSingleArchRecord_UniReport_v3 : HighPriorityTask
    {		
        #region params
        //вход
        public readonly ArchiveTypeEnum ArchRecordType;
        public bool IsFirstRecord;
        /// <summary>
        /// Номер канала для задач чтения данных для подключения к клиенту
        /// </summary>
        public uint ChannelNum;

        public DateTime RequestedRecordDateTime;

        //выход
        /// <summary>
        /// Фактический TimeStamp считанной записи
        /// Если за границами архива - то MinValue
        /// </summary>
        public DateTime ReadedRecordDateTime;

        /// <summary>
        /// Номер записи, переданный клиентом
        /// </summary>
        public uint? RequestedRecordNumber;

        /// <summary>
        /// Фактический номер записи
        /// </summary>
        public uint? ReadedRecordNumber;

        /// <summary>
        /// выходная считанная запись переменных
        /// </summary>
        public IList<ASlaveVariable> SingleRecVariables;

        protected IList<SubGroupReadTask> SubGroupReadTaskList;


        /// <summary>
        /// Значения переменных расчетные, накопленные, считанные (по адресу) из памяти прибора
        /// Создается в классе порождаемого задания независимо, не дублируя память!
        /// Ключ: адрес переменной в приборе плюс
        /// 1024 - для расчетной переменной
        /// 2048 - для считанной из памяти прибора, где 32-битовое представление (для дробных чати 1/2 или 1е-3) и пишем в [словарь] _ValuesMapByAddress_Raw в CalcDataTask_CalculateUnionValues_v3
        /// 3072 - для считанной из памяти прибора, где 16-битовое представление поддержано именованно в алгоритмах работы с базой Супера  и сразу записанное в  переменную 
        /// </summary>
        public SortedList<UInt32, String> ValuesMapByLinearAddress;

        /// <summary>
        /// 	///New///
        ///Виртуальные значения, полученные пересчетом переменных у прибора.
        /// - представление - FM32
        /// - дробные значения созданы и хранятся в миллионных долях
        /// - время в секундах[снимок от даты = камневая полночь]
        /// - энергия в джоулях!
        ////Ключ - в элементах адресации
        /// </summary>
        public SortedList<uint, SlaveVariable_Virtual> VirtualValuesMap;

        #endregion


        internal override TransactionResult LastTransactionResult
        {
            set
            {
                // The value is stored before it is passed on, so the task keeps its own result
                // even when there are no variables.
                m_LastTransactionResult = value;

                //такая таска переопределяется у двух или трех девайсов первоначально
                if (this.SingleRecVariables != null)
                {
                    // Every variable of the record gets the same result, so a failed read marks
                    // each value taken from this record as failed.
                    for (int k = 0; k < this.SingleRecVariables.Count; k++)
                    {
                        this.SingleRecVariables[k].LastTransactionResult = value;
                    }
                }
            }
        }
        protected virtual void UpdateVirtualVariablesValues(IList<ASlaveVariable> _SingleRecVariables)
        {
            // The map is created lazily and kept across calls; derived classes fill it after
            // calling this base version.
            if (VirtualValuesMap == null)
            {
                VirtualValuesMap = new SortedList<uint, SlaveVariable_Virtual>();
            }
        }

        internal override string LastTrResultTxt
        {
            set
            {
                // As with the transaction result, the text goes to the task first and then to
                // every variable of the record.
                m_LastTrResultTxt = value;

                //такая таска переопределяется у двух или трех девайсов первоначально
                if (this.SingleRecVariables != null)
                {
                    for (int k = 0; k < this.SingleRecVariables.Count; k++)
                    {
                        this.SingleRecVariables[k].LastTrResultTxt_IfProtoException = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the request and results so the task can be run again; variables are reset one by
        /// one, and the list itself stays.
        /// </summary>
        public virtual void Reset()
        {
            // Reset sets this to false, while the constructor sets it to true, so only a newly
            // built task counts as reading the first record.
            this.IsFirstRecord = false;

            m_LastTransactionResult = TransactionResult.Undefined;

            m_LastTrResultTxt = null;
            // MinValue here makes RecordTimeStampIsOK return null until a new time is requested.
            this.RequestedRecordDateTime = DateTime.MinValue;

            if (this.SingleRecVariables != null)
            {
                for (int i = 0; i < this.SingleRecVariables.Count; i++)
                {
                    this.SingleRecVariables[i].Reset();
                }
            }
        }

        protected HPTask_ReadSingleArchRecord_UniReport_v3(SlaveDevice_v3 src, ArchiveTypeEnum _ArchRecordType, IList<ASlaveVariable> varsForArchRecord, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS, object tag)
            : base(src, tag, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS)
        {
            SingleRecVariables = varsForArchRecord;
            ArchRecordType = _ArchRecordType;

            // Channel 0 is the default until a caller sets another channel.
            ChannelNum = 0;

            IsFirstRecord = true; 

        }

        /// <summary>
        /// TRUE - если запланированное время эквивалентно прочитанному,
        /// </summary>
        public bool? RecordTimeStampIsOK
        {
            get
            {
                bool? ret = null;

                // Null means the match cannot be judged: MinValue on either side marks an unset
                // request or a record outside the archive.
                if ((this.RequestedRecordDateTime != DateTime.MinValue) && (this.ReadedRecordDateTime!=DateTime.MinValue))
                {
                    switch (this.ArchRecordType)
                    {
                        case ArchiveTypeEnum.Hour:
                            // An hourly record matches only on the same calendar date and hour;
                            // minutes and seconds are ignored, so 10:00 and 10:59 on the same day
                            // both match.
                            ret = ((this.RequestedRecordDateTime.Date == this.ReadedRecordDateTime.Date)
                                &&
                                   (this.RequestedRecordDateTime.Hour == this.ReadedRecordDateTime.Hour)
                                   );
                            break;
                        case ArchiveTypeEnum.Day:
                            // A daily record compares only the date part, so any time within the
                            // requested day matches.
                            ret = ((this.RequestedRecordDateTime.Date == this.ReadedRecordDateTime.Date)
                                   );
                            break;
                        case ArchiveTypeEnum.Month:
                            // A monthly record compares year and month, ignoring day and time.
                            ret = ((this.RequestedRecordDateTime.Year == this.ReadedRecordDateTime.Year)
                                && (this.RequestedRecordDateTime.Month == this.ReadedRecordDateTime.Month)
                                   );
                            break;
                        // Any other archive type leaves the result null rather than false.
                        default:
                            break;
                    }
                }
                return ret;
            }
        }
    }
}
