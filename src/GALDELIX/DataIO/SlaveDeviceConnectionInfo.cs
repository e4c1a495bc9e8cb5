using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace GALDELIX.DataIO
{
    [Serializable]
    class SlaveDeviceConnectionInfo
    {
        /// <summary>
        /// Уникальный идентификатор соединения с устройством. Не хранится в файле
        /// </summary>
        public readonly Guid ConnectionUID;

        /// <summary>
        /// The date parts are separated by dots, and HH gives 24-hour time, so afternoon hours show
        /// as 13 to 23.
        /// </summary>
        private const string C_DateTimeFormat = "yyyy.MM.dd HH:mm:ss";

        public string GetLastConnectedDateTimeStr()
        {
            // When no connection time has been recorded, an empty string is returned rather than a
            // formatted date.
            if (!LastConnectedDateTime.HasValue) return string.Empty;
            return LastConnectedDateTime.Value.ToString(C_DateTimeFormat);
        }


        /// <summary>
        /// Конструктор для создания нового соединения
        /// </summary>
        public SlaveDeviceConnectionInfo()
        {
            // Every call creates a new identifier. DeviceGUID, by contrast, starts as Guid.Empty
            // until it is assigned.
            this.ConnectionUID = Guid.NewGuid();
        }

        /// <summary>
        /// Уникальный идентификатор устройства. Будет хранится в файале сохранения для каждого экземпляра устройства.
        /// Именно он будет использоваться для того, чтобы разбираться какие переменные нужно записывать, а какие нет.
        /// до следубщих обсуждений оставить пустым GUID
        /// </summary>
        public Guid DeviceGUID = Guid.Empty;

        /// <summary>
        /// ID устройства. Будет исполтзован для редактирования появится в старом формате. пока нужен ID как есть
        /// после авторизации ID будет уникальным.
        /// </summary>
        public ulong DeviceID;

        /// <summary>
        /// Имя устройства. 
        /// </summary>
        public string DeviceName;

        /// <summary>
        /// Серийный номер устройства. Обязательный параметр
        /// </summary>
        public string DeviceSerialNumber;

        /// <summary>
        /// Сетевой адрес на шине.
        /// Может не быть. у болшинства устройств.
        /// </summary>
        public ushort? DeviceAddress;

        /// <summary>
        /// Версия прошивки
        /// Менять не нужно, пользоватеьл не может менять этот параметр.
        /// </summary>
        public string DeviceFWVersion;

        /// <summary>
        /// Текстовое описание устройства. Например:
        /// Устройство расположено в монтажном шкафу жду-068.
        /// Параметры определены во время ПНР 15.03.2019.
        /// </summary>
        public string Description;

        /// <summary>
        /// Дата и время последнего присоединения.
        /// При сохранении должна быть записана текущая дата и время + прочитать текущую
        /// При загрузке полуенной дты можно показывать
        /// </summary>
        public DateTime? LastConnectedDateTime;

        /// <summary>
        /// Здесь храниться информация о соединении
        /// </summary>
        public LinkChannelSettingsA LinkChannelSettings;
        [Obsolete]
        public string ConnectionStr;

        /// <summary>
        /// Изображение устройства - уменьшить до 100-200 пикселей.
        /// </summary>
        public byte[] DeviceImage64;
        public string Protocol;

        public byte[] DeviceSpecificSettings;
        public byte[] BaseSpecificSettings;
    }


    /// <summary>
    /// Хранение различных задержек и таймингов при работе в мастер режиме
    /// </summary>
    class SlaveIOTimings
    {
        public int MaxWaitAnswer_MS = 2000;
        public int PacketToPacketInterval_MS = 50;
        public int MinimumTimeToProcessRequest_MS = 10;
        public int MaxWaitAnswerWrite_MS = 2000;
        public int MaxWaitAnswerWriteRAM_MS = 5000;
        public int DelayTime_MS_IfNoAnswer = 5000;

        /// <summary>
        /// Only the three given timings are set. The write timeouts and the no-answer delay keep
        /// their defaults of 2000, 5000 and 5000 ms.
        /// </summary>
        public SlaveIOTimings(int _MaxWaitAnswer_MS, int _PacketToPacketInterval_MS, int _MinimumTimeToProcessRequest_MS)
        {
            this.MaxWaitAnswer_MS = _MaxWaitAnswer_MS;
            this.PacketToPacketInterval_MS = _PacketToPacketInterval_MS;
            this.MinimumTimeToProcessRequest_MS = _MinimumTimeToProcessRequest_MS;
        }
    }


    /// <summary>
    /// Хранение количества перезапросов (повторов) в случае неуспешного выполнения
    /// </summary>
    class SlaveIORetries
    {
        public int MaxRetries_IfDeviceFailure = 1;
        public int MaxRetries_IfDeviceBusy = 1;
        public int MaxRetries_IfParityError = 1;
        public int MaxRetries_IfNoAnswer = 1;
        public int MaxRetries_IfAnswerDamage = 1;
        /// <summary>
        /// MaxRetries_IfAnswerDamage is not a constructor parameter and always starts at 1.
        /// </summary>
        public SlaveIORetries(int _MaxRetries_IfDeviceFailure, int _MaxRetries_IfDeviceBusy, int _MaxRetries_IfParityError, int _MaxRetries_IfNoAnswer)
        {
            this.MaxRetries_IfDeviceFailure = _MaxRetries_IfDeviceFailure;
            this.MaxRetries_IfDeviceBusy = _MaxRetries_IfDeviceBusy;
            this.MaxRetries_IfParityError = _MaxRetries_IfParityError;
            this.MaxRetries_IfNoAnswer = _MaxRetries_IfNoAnswer;
        }
    }

    /// <summary>
    /// Хранение различных статистических значений при работе в режиме <c>GALDELIX.DataIO.SlaveDevice</c> 
    /// </summary>
    /// <remarks>Предоставляет возможность оценить эффективность данной связи
    /// с устройством по числу повторных запросов,
    /// событий таймаута и вычислить реальную скорость обмена по таким данным как:
    /// - слова записанные
    /// - слова считанные
    /// - общее время обмена
    /// </remarks>
    /// <seealso cref="Reset_LastCounters"/>
    class SlaveIOCounters
    {
        /// <summary>
        /// Обшее количество транзакций SLAVE-режима за время связи
        /// </summary>
        public int AllTransactionCnt = 0;

        /// <summary>
        /// общее количество несостоявшихся транкзаций
        /// </summary>
        public int NoAnswerCnt_All;

        /// <summary>
        /// Количество несостоявшихся запросов в последнем цикле запросов 
        /// </summary>
        public int NoAnswerCnt_Last;

        /// <summary>
        /// Общее количество несостоявшихся транзакций
        /// </summary>
        public int BadAnswerCnt_All;

        /// <summary>
        /// Количество несостоявшихся запросов в последнем цикле запросов
        /// </summary>
        public int BadAnswerCnt_Last;

        /// <summary>
        /// Общее кощичество запросов, которые были завершины отрицательным ответом MODBUS. Например устройством не поддерживается.
        /// </summary>
        public int AnswerWithProtoExceptionCnt_All;

        /// <summary>
        /// Количество запросов, которые были завершины отрицательным ответом MODBUS. Например устройством не поддерживается в последнем цикле запросов.
        /// </summary>
        public int AnswerWithProtoExceptionCnt_Last;

        /// <summary>
        /// Общее количество транзакций, которые сервер завершил ошибкой.
        /// Большое число таких ошибок может указывать на то, что скорость обмена слишком высока или требуется уточнить задержки ответа
        /// </summary>
        public int AnswerWithProtoErrorCnt_All;


        /// <summary>
        /// Обнуление счетчиков последнего цикла запросов
        /// </summary>
        public void Reset_LastCounters()
        {
            // Only the per-cycle counters are cleared. AllTransactionCnt and every _All counter
            // keep growing for the whole connection.
            NoAnswerCnt_Last = 0;
            BadAnswerCnt_Last = 0;
            AnswerWithProtoExceptionCnt_Last = 0;
        }
    }


    /// <summary>
    /// Данные, хранимые в памяти tool-set, которые считываются и записываются в устройство без какой-либо интерпретации.
    /// </summary>
    class SingleSavedValue
    {
        /// <summary>
        /// Первоначальный линейный адрес на устройстве, с которого считаны данные
        /// </summary>
        public readonly uint LinearAddress;

        public readonly byte[] HashOfName;

        /// <summary>
        /// The array is kept as given, so replacing the field is impossible but its bytes stay
        /// mutable by whoever shares the array.
        /// </summary>
        public readonly byte[] ValueData;

        public readonly bool IsReplaced;

        public SingleSavedValue(uint LinearAddress, byte[] HashOfName, byte[] ValueData)
        {
            this.LinearAddress = LinearAddress;
            this.HashOfName = HashOfName;
            this.ValueData = ValueData;
            // A value built without a name hash counts as replaced from the start. Only values
            // that carry a hash are treated as read unchanged from the device.
            this.IsReplaced = this.HashOfName == null;
        }

        public SingleSavedValue(SingleSavedValue src, byte[] newValueData)
        {
            this.LinearAddress = src.LinearAddress;
            this.HashOfName = src.HashOfName;
            this.ValueData = newValueData;
            this.IsReplaced = true;
        }


        /// <summary>
        /// Сравнение хэша входного имени и имени, из которого был расчитан текущий хэш.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckHashOfName(HashAlgorithm hasherRef, string name)
        {
            bool ret = false;
            // Returns false when there is no hasher or the name is null or empty. Such a name is
            // never reported as matching.
            if (hasherRef != null && !string.IsNullOrEmpty(name))
            {
                // The name is hashed as UTF-16 (Encoding.Unicode) bytes. A hash computed from the
                // same name in another encoding will not match.
                var RawDataPtr2 = Encoding.Unicode.GetBytes(name);
                var CurrentHash = hasherRef.ComputeHash(RawDataPtr2);
                // The null and length checks come first, so the byte loop below can never index
                // past the end of HashOfName. A missing stored hash always gives false.
                ret = HashOfName != null && CurrentHash.Length == HashOfName.Length;
                for (int i = 0; ret && i < CurrentHash.Length; i++)
                {
                    // The loop stops at the first differing byte, because ret becomes false.
                    ret = CurrentHash[i] == HashOfName[i];
                }
            }
            return ret;
        }
    }


    /// <summary>
    /// Версия файла сохраненных параметров начиная с версии 2.0 поддерживает новые LAddr
    /// </summary>
    class SavedValuesFileContainer_v3
    {
        public SavedValuesFileContainer_v3()
        {
        }



        /// <summary>
        /// Время сохранения конфигурации
        /// </summary>
        public DateTime CreatedDateTime;


        /// <summary>
        /// Модель устройства, для которого кофнигурация была создана (DeviceName)
        /// </summary>
        public string StoredDeviceName;

        /// <summary>
        /// Версия прошивки устройства, на котором создана конфигурация
        /// </summary>
        public string StoredFWVer;

        /// <summary>
        /// Серищный код конфигурируемого устройства
        /// </summary>
        public string StoredSerial;

        /// <summary>
        /// Номер версии карты памяти во время записи конфигурации.
        /// Должен совпадать с номером карты памяти аппарата, перед перезаписью конфигурации.
        /// Если конфигурация записывается в EEPROM, то версия карты может не совпадать
        /// </summary>
        public string StoredVarsMapVer;


        /// <summary>
        /// Идентификатор прошивки Applicable Id.
        /// </summary>
        public uint StoredApplicableId;


        /// <summary>
        /// Сохранение полного списка значений из памяти устройства.
        /// </summary>
        public List<SingleSavedValue> ValuesList = new List<SingleSavedValue>();

        /// <summary>
        /// Each container creates its own SHA1 instance, which yields 20-byte hashes. HashAlgorithm
        /// instances are not safe for concurrent ComputeHash calls, so this hasher should not be
        /// shared across threads.
        /// </summary>
        public SHA1 ParamNameHasher = SHA1.Create();


        /// <summary>
        /// Поиск значения по его LAddr
        /// </summary>
        /// <param name="laddr">Линейный адрес</param>
        /// <param name="dataSize">Размер вычитанной переменной</param>
        /// <returns></returns>
        public SingleSavedValue GetValueByLAddr(uint laddr, int dataSize)
        {
            SingleSavedValue ret = null;
            for (int j = 0; j < this.ValuesList.Count; j++)
            {
                // Entries without data are skipped. The first match in list order wins, and null
                // is returned when none is found.
                if (this.ValuesList[j].LinearAddress == laddr && this.ValuesList[j].ValueData != null)
                {
                    ret = this.ValuesList[j];
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Обновление вычитанного*. <c>значения</c> по его <c>LAddr</c>. 
        /// *не все внутренние области памяти tool-set, а только прочитанные из устройства. 
        /// </summary>
        /// <param name="laddr">Линейный адрес</param>
        /// <param name="newData">Новое значения для полезных данных</param>
        /// <remarks>Каждый раз создает новые экземпляры класса <c>SingleSavedValue</c>.</remarks>
        /// <returns></returns>
        public bool UpdateValueDataByLAddr(uint laddr, byte[] newData, string paramName, byte[] nameHash)
        {
            bool wasDone = false;
            for (int j = 0; j < this.ValuesList.Count; j++)
            {
                // newData must not be null, since its Length is read here. An entry is updated in
                // place only when its address matches, it has data, and its size equals the new
                // data's size.
                if (this.ValuesList[j].LinearAddress == laddr && this.ValuesList[j].ValueData != null && this.ValuesList[j].ValueData.Length == newData.Length)
                {
                    bool equals = true;
                    for (int b = 0; equals && b < newData.Length; b++)
                    {
                        equals = newData[b] == this.ValuesList[j].ValueData[b];
                    }
                    if (equals)
                    {
                        wasDone = true;
                        break;
                    }
                    // The fields of SingleSavedValue are readonly, so a change is stored as a new
                    // instance. It keeps the address and name hash and is marked as replaced.
                    this.ValuesList[j] = new SingleSavedValue(this.ValuesList[j], newData);
                    wasDone = true;
                    break;
                }
            }
            // When no matching entry was found, a new entry is appended with the given nameHash. If that
            // hash is null, the new entry is marked as replaced.
            if (!wasDone)
            {
                // An entry added here goes after any existing entries at the same address.
                // GetValueByLAddr returns the first such entry that has data.
                this.ValuesList.Add(new SingleSavedValue(laddr, nameHash, newData));
                wasDone = true;
            }
            return wasDone;
        }
    }


    /// <summary>
    /// привязка к устройству
    /// Так как требоваться работать независимо, создана эта привязка
    /// </summary>
    class SlaveDeviceSpecialInstruments
    {
        public readonly ASlaveDeviceInstrumentForm FormAttribute;
        public readonly Type FormType;

        /// <summary>
        /// The array reference is stored as passed. Changes the caller later makes to its elements
        /// are seen through PMapVerIds.
        /// </summary>
        public readonly int[] PMapVerIds;

        public readonly bool IsPerspective;

        /// <summary>
        /// Available is the only field here that can be changed after construction. The form
        /// attribute, type, map version ids and IsPerspective are fixed when the object is created.
        /// </summary>
        public bool Available;


        public SlaveDeviceSpecialInstruments(ASlaveDeviceInstrumentForm _FormAttribute, Type _FormType, int[] pMapVerIds, bool isPerspective)
        {
            this.FormAttribute = _FormAttribute;
            this.FormType = _FormType;
            this.PMapVerIds = pMapVerIds;
            this.IsPerspective = isPerspective;
        }
    }
}
