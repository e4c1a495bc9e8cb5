/*
 * Parses a device's Modbus Report Slave ID answer into a ten-row table of label/value strings, and
 * reads extra identity registers for some devices. WriteCommandToSndBuf and ProcessAnswer run as a
 * step machine over the transaction number: step 0 asks for the slave id, steps 1 and 2 read an
 * OEM string and an internal number, and -1 ends the task. ProcessAnswer hands the step-0 payload
 * to LoadRawInfo, which fills ServerIdValues and then calls SetVersion to choose the matching
 * entry from the source's supported firmware list. The Device* properties read fixed rows of that
 * table, so the row order set in LoadRawInfo is part of their contract.
 */
using System;
using System.Collections.Generic;
using System.Text;

#pragma warning disable 1591   // disable warn for no comment Title document


namespace GALDELIX.DataIO.SlaveDevices
{
	#region отчёты - другие
	/// <summary>От пакета Report Slave Id
	/// </summary>
	class ReportDeviceInfo_VK_ReportServerId : HPTask_DeviceReport
	{
		/// <summary>
		/// Device type codes for row 0 of the table, looked up by key rather than by index because
		/// the codes are sparse (13–15 and 18–31 are absent).
		/// </summary>
		static readonly KeyValuePair<int, string>[] S_SupportedDeviceTypes = {
        new KeyValuePair<int, string>(0, "Неизв. устр-во"),
        new KeyValuePair<int, string>(1, "UFG.F"),
        new KeyValuePair<int, string>(2, "GFG"),
        new KeyValuePair<int, string>(3, "TFG"),
        new KeyValuePair<int, string>(4, "LVG"),
        new KeyValuePair<int, string>(5, "PS"),
        new KeyValuePair<int, string>(6, "RS"),
        new KeyValuePair<int, string>(7, "Для совместимости"),
        new KeyValuePair<int, string>(8, "Для совместимости"),
        new KeyValuePair<int, string>(9, "Гранд-СВ"),
        new KeyValuePair<int, string>(10, "Гранд-ТЛМ"),
        new KeyValuePair<int, string>(11, "РС-2М"),
        new KeyValuePair<int, string>(12, "UFG.F"),
        new KeyValuePair<int, string>(16, "TFG ВР-20"),
        new KeyValuePair<int, string>(17, "GFG ВР-20"),
        new KeyValuePair<int, string>(32, "UFG ВТ"),
        new KeyValuePair<int, string>(33, "UFL ВТ"),
        new KeyValuePair<int, string>(34, "TFG ВТ"),
        new KeyValuePair<int, string>(35, "GFG ВТ")
    };
		/// <summary>
		/// Names of the function-mask bits, indexed by bit number; null entries and bits 25–31,
		/// past the 25 entries, are shown by their numeric code instead.
		/// </summary>
		private static readonly string[] S_ModuleFunTypesStr = { "Измеритель скорости звука", "Измеритель расхода", "Измеритель температуры", "Измеритель давления", "Вычислитель объёма", "Корректор объёма", null, null, null, null, "Питание от токовой петли", null, null, null, null, null, 
		"Вычислитель объёма", "Корректор объёма",
		"Автономный",  "Взрывобезопасный", 
		"Содержит загрузчик", "Первичный преобразователь", "Терминал",
		"Содержит потенциальный выход", "Содержит токовый выход" };
		/// <summary>
		/// Link channel names indexed by the last byte of the block; larger codes are shown as a
		/// channel number.
		/// </summary>
		private static readonly string[] S_LinkChannelTypesStr = { "Прочее", "RS232", "RS422/RS485", "BluetoothOnSerial", "Radio", "InfraRed", "Ethernet", "GPRS", "CSD", "SMS" };

		/// <summary>
		/// With a limit of 1, the first failed answer (anything other than Done or Undefined) ends
		/// the task without a retry.
		/// </summary>
		private readonly int m_MaxRetriesHPTr = 1;
		/// <summary>
		/// Created only after step 0 for BP20Uni devices whose row 2 starts with "4."; while it is
		/// null, steps 1 and 2 are skipped.
		/// </summary>
		private SlaveVar_String_ACSII m_OemStringVar;
		protected string m_OemString;

		/// <summary>
		/// Linear scan in which a later equal key would win; unknown codes fall back to text, e.g.
		/// 13 gives "КОД 13".
		/// </summary>
		private string GetDeviceTypeStrById(int devTypeId)
		{
			string ret = null;
			for (int i = 0; i < S_SupportedDeviceTypes.Length; i++)
			{
				if (S_SupportedDeviceTypes[i].Key == devTypeId)
				{
					ret = S_SupportedDeviceTypes[i].Value;
				}
			}
			if (string.IsNullOrEmpty(ret)) ret = "КОД " + devTypeId;
			return ret;
		}

		/// <summary>
		/// Compares as numbers when both parts parse, so "9" &lt; "10" and "07" equals "7";
		/// otherwise uses ordinal string order, where "10" &lt; "9".
		/// </summary>
		private static int CompareVerPart(string a, string b)
		{
			int na, nb;
			if (int.TryParse(a, out na) && int.TryParse(b, out nb)) return na.CompareTo(nb);
			return string.CompareOrdinal(a, b);
		}

        public override string DeviceName
        {
            get
            {
                // Returns null until a block has been parsed, and keeps the previous table after a
                // failed parse, because LoadRawInfo only replaces ServerIdValues for a valid
                // block.
                if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 0) return null;
                return ServerIdValues[0, 1];
            }
        }


        public override string DeviceSerialNum
        {
            get { 
                // Row 6 holds the serial number text from the block.
                if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 6) return null;
                return ServerIdValues[6, 1]; 
            }
        }
        public override string DeviceMtrFWVer
        {
            get
            {
                // Row 3 is the version formatted from bytes 13 and 14 of the block.
                if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 3) return null;
                return ServerIdValues[3, 1];
            }
        }
        public override string DeviceNonMtrFWVer
        {
            get 
            {
                // Row 2 is the model string, e.g. "4.7", which also drives the OEM-register check
                // in ProcessAnswer and is passed to SetVersion.
                if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 2) return null;
                return ServerIdValues[2, 1]; 
            }
        }

        public override string DeviceName_OEM
        {
            // Falls back to the parsed device type name when no OEM string was read.
            get { return string.IsNullOrEmpty(m_OemString) ? DeviceName : m_OemString; }
        }

		/// <summary>
		/// Stays 0 unless step 2 returned a UInt32.
		/// </summary>
		protected uint m_InternalNum;
		SlaveVar_Integer m_InternalNumVar;
		public override uint DeviceInternalNum
        {
            get{ return m_InternalNum;}
        }
		
		/// <summary>
		/// Picks m_ParamsMapVersionDetected from TaskSource.GetSupportedFWVersions using the
		/// major.minor string in nmzver and the version in mzver; LoadRawInfo passes the model as
		/// nmzver. The reset comes first so that a parse with all arguments null leaves no detected
		/// version.
		/// </summary>
		protected virtual void SetVersion(string deviceID, string nmzver, string mzver)
		{
			m_ParamsMapVersionDetected = null;
			string[] sFWs = TaskSource.GetSupportedFWVersions();
			if (sFWs != null)
			{
				if (!string.IsNullOrEmpty(nmzver) || !string.IsNullOrEmpty(mzver))
				{
					// A candidate's major must equal the major of nmzver, and its minor is the
					// upper bound for the selection below.
					string[] numArr = nmzver.Split(new char[] { '.' });
					if (numArr != null && numArr.Length >= 2)
					{
						bool fl = true;
						int idx = -1;
						SortedList<string, int> verEnum = new SortedList<string, int>();
						for (int i = 0; i < sFWs.Length; i++)
						{
							if (!string.IsNullOrEmpty(mzver))
							{
								// A candidate must contain mzver; when mzver is empty, idx stays
								// -1 and every entry is a candidate. When matched inside the
								// string, mzver must not be followed by a digit, so "3.5" does not
								// match "_3.55".
								idx = sFWs[i].IndexOf(mzver);
								fl = idx >= 0;
								if (idx > 0 && idx + mzver.Length < sFWs[i].Length) fl = !char.IsDigit(sFWs[i][idx + mzver.Length]);
							}
							if (fl)
							{
								string strVer = null;
								if (idx >= 0)
								{
									int bi = 0, ei = sFWs[i].Length;
									// Extracts the version next to mzver. As a prefix, the text
									// after it is taken after skipping non-digits ("3.5_4.12"
									// gives "4.12"). Otherwise the text before it is taken,
									// stepping back over digits so the separator is dropped
									// ("4.12_3.5" gives "4.12").
									if (idx == 0)
									{
										bi = mzver.Length;
										while (bi < sFWs[i].Length && !char.IsDigit(sFWs[i][bi])) bi++;
									}
									else
									{
										ei = idx;
										while (ei >= 0 && ei < sFWs[i].Length && char.IsDigit(sFWs[i][ei])) ei--;
									}
									if (bi < ei) strVer = sFWs[i].Substring(bi, ei - bi);
								}
								else
								{
									strVer = sFWs[i];
								}
								if (!string.IsNullOrEmpty(strVer))
								{
									string[] verArr = strVer.Split(new char[] { '.' });
									if (verArr != null && verArr.Length >= 2)
									{
										// Keyed by minor string; a later candidate with the same
										// minor replaces the earlier index.
										if (verArr[0] == numArr[0]) verEnum[verArr[1]] = i;
									}
								}
							}
						}
						int fwIdx = -1;
						if (verEnum.Count > 0)
						{
							// bestK is the highest minor not above the device's minor, and lowK,
							// the lowest minor, is the fallback. Example: device "4.7" with
							// candidates 5, 9 and 10 picks 5; device "4.3" finds none at or below
							// 3 and also takes 5.
							int lowK = 0, bestK = -1;
							for (int k = 0; k < verEnum.Count; k++)
							{
								// Minors compare as numbers when both parse, so "9" sorts before "10".
								if (CompareVerPart(verEnum.Keys[k], verEnum.Keys[lowK]) < 0) lowK = k;
								if (CompareVerPart(numArr[1], verEnum.Keys[k]) >= 0 &&
									(bestK < 0 || CompareVerPart(verEnum.Keys[k], verEnum.Keys[bestK]) > 0)) bestK = k;
							}
							fwIdx = verEnum.Values[bestK >= 0 ? bestK : lowK];
						}
						if (fwIdx >= 0)
						{
							m_ParamsMapVersionDetected = sFWs[fwIdx];
						}
						else
						{
							// With no major match, only an entry equal to the whole model string
							// is accepted.
							for (int i = 0; i < sFWs.Length; i++)
							{
								if (sFWs[i] == nmzver)
								{
									m_ParamsMapVersionDetected = sFWs[i];
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null on success or an error text. Layout from dataOffset: 0–3 signature
		/// (big-endian), 4 format, 5 length, 6 type, 7–10 function mask, 11–12 model, 13–14
		/// version, 15–18 checksum, 19–38 hardware text, 39–58 serial text, 59–66 clock, 67 link
		/// channel, 68 bytes in all.
		/// </summary>
		public string LoadRawInfo(byte[] buf, int dataOffset, int dataSize)
		{
			string ret = null;
			string devID = null, mzVer = null, modelName = null;
			const uint C_ServerID_57F24F1E = 1475497758;
			const byte C_FormatVersion_1 = 1;
			const int C_BlockSize_1 = 68;
			// This size check guarantees all 68 bytes lie inside buf, so the fixed offsets below
			// cannot overrun.
			if (buf == null || dataOffset < 0 || dataSize < C_BlockSize_1 || dataSize > buf.Length - dataOffset)
			{
				ret = "Неполный блок Server Id";
			}
			else if (buf[dataOffset + 0] == (byte)((C_ServerID_57F24F1E >> 24) & 0xff) &&
					buf[dataOffset + 1] == (byte)((C_ServerID_57F24F1E >> 16) & 0xff) &&
					buf[dataOffset + 2] == (byte)((C_ServerID_57F24F1E >> 8) & 0xff) &&
					buf[dataOffset + 3] == (byte)((C_ServerID_57F24F1E >> 0) & 0xff))
			{
				if (buf[dataOffset + 4] == (C_FormatVersion_1 & 0xff))
				{
					dataOffset += 5;
					int dsize = buf[dataOffset++];
					ServerIdValues = new string[10, 2];
					ServerIdValues[0, 0] = "Прибор";
					int devTypeId = buf[dataOffset];
					ServerIdValues[0, 1] = devID = GetDeviceTypeStrById(devTypeId);
					dataOffset++;
					ServerIdValues[1, 0] = "Основные функции";
					string s = string.Empty;
					// Bit i of the big-endian mask maps to S_ModuleFunTypesStr[i]. For example,
					// 0x00000003 gives "Измеритель скорости звука, Измеритель расхода", and bit 6,
					// a null entry, gives "НФ с кодом 64". The loop stops once no set bits remain.
					uint mask = (uint)((buf[dataOffset + 0] << 24) + (buf[dataOffset + 1] << 16) + (buf[dataOffset + 2] << 8) + (buf[dataOffset + 3] << 0));
					for (int i = 0; (i < 32) && (mask != 0); mask >>= 1, i++)
					{
						if ((mask & 0x00000001) != 0)
						{
							if (s.Length != 0) s += ", ";
							s += (i < S_ModuleFunTypesStr.Length && !string.IsNullOrEmpty(S_ModuleFunTypesStr[i])) ? S_ModuleFunTypesStr[i] : ("НФ с кодом " + (1u << i));
						}
					}
					ServerIdValues[1, 1] = s;
					dataOffset += 4;
					string modelStr = "{0}.{1}";
					// Types 32 and 33 pad the minor to two digits, so bytes 4 and 7 give "4.07"
					// instead of "4.7".
					if (devTypeId == 32 || devTypeId == 33) modelStr = "{0}.{1:D2}";
					ServerIdValues[2, 0] = "Модель";
					ServerIdValues[2, 1] = modelName = string.Format(modelStr, buf[dataOffset + 0], buf[dataOffset + 1]);
					dataOffset += 2;
					ServerIdValues[3, 0] = "Версия МЗЧ";
                    ServerIdValues[3, 1] = mzVer = string.Format("{0}.{1}", buf[dataOffset + 0], buf[dataOffset + 1]);
					dataOffset += 2;
					mask = (uint)((buf[dataOffset + 0] << 24) + (buf[dataOffset + 1] << 16) + (buf[dataOffset + 2] << 8) + (buf[dataOffset + 3] << 0));
					ServerIdValues[4, 0] = "Контрольная сумма МЗЧ ПО";
					string mcheckSum = "0x" + mask.ToString("X8");
					if (mcheckSum == "0xB456588F") mcheckSum = "0xb456588F";
					ServerIdValues[4, 1] = mcheckSum;
					dataOffset += 4;

					ServerIdValues[5, 0] = "Версия аппаратной части";
					// Each text field is 20 bytes and zero-terminated when shorter. Without a
					// zero, all 20 bytes are decoded with code page 1251; a leading zero gives an
					// empty string.
					int si = Array.IndexOf<byte>(buf, 0, dataOffset, 20);
					if (si < 0) si = dataOffset + 20;
					ServerIdValues[5, 1] = (si <= dataOffset) ? string.Empty :
						System.Text.Encoding.GetEncoding(1251).GetString(buf, dataOffset, si - dataOffset);
					dataOffset += 20;
					ServerIdValues[6, 0] = "Заводской номер";
					si = Array.IndexOf<byte>(buf, 0, dataOffset, 20);
					if (si < 0) si = dataOffset + 20;
					ServerIdValues[6, 1] = (si <= dataOffset) ? string.Empty :
						System.Text.Encoding.GetEncoding(1251).GetString(buf, dataOffset, si - dataOffset);
					dataOffset += 20;
					ServerIdValues[7, 0] = "Дата/время (устройство)";
					ServerIdValues[8, 0] = null;
					// A zero year means the row reads "Не поддерживается". The fields are year
					// (big-endian), month, day, hour, minute and second. An out-of-range field
					// makes DateTime throw, and the raw numbers are then printed as they are, e.g.
					// month 13 shows as 13.
					if ((buf[dataOffset + 0] != 0 || buf[dataOffset + 1] != 0))
					{
						try
						{
							m_DateTimeByDevice = new DateTime((buf[dataOffset + 0] << 8) + (buf[dataOffset + 1] << 0), buf[dataOffset + 2],
								buf[dataOffset + 3], buf[dataOffset + 4], buf[dataOffset + 5], buf[dataOffset + 6]);
						}
						catch
						{
							m_DateTimeByDevice = null;
						}
						ServerIdValues[7, 1] = m_DateTimeByDevice.HasValue ? m_DateTimeByDevice.Value.ToString("yyyy.MM.dd HH:mm:ss")
							: string.Format("{0:D4}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}", (buf[dataOffset + 0] << 8) + (buf[dataOffset + 1] << 0), buf[dataOffset + 2],
							buf[dataOffset + 3], buf[dataOffset + 4], buf[dataOffset + 5], buf[dataOffset + 6]);

						// In byte 7 of the clock field, bit 0x40 selects UTC. The whole byte, that
						// bit included, is shown as a signed time zone, e.g. 0x03 gives "Локальные
						// часы" and "3".
						DeviceClockSetToUTC = (buf[dataOffset + 7] & 0x40) != 0;
						ServerIdValues[8, 0] = (((buf[dataOffset + 7] & 0x40) != 0) ? "Часы по UTC" : "Локальные часы")
							+ ". Часовой пояс";
						ServerIdValues[8, 1] = ((sbyte)buf[dataOffset + 7]).ToString();
					}
					else
					{
						ServerIdValues[7, 1] = "Не поддерживается";
						ServerIdValues[8, 1] = "Не поддерживается";
					}
					dataOffset += 8;
					ServerIdValues[9, 0] = "Канал связи (внутри прибора)";
					ServerIdValues[9, 1] = (buf[dataOffset] < S_LinkChannelTypesStr.Length) ? S_LinkChannelTypesStr[buf[dataOffset]] :
						("Канал №" + buf[dataOffset]);
					dataOffset++;
				}
				else
				{
					ret = "Неизвестный формат блока Server Id";
				}
			}
			else
			{
				ret = "Неизвестный блок";
			}
			// Runs on every path; after a failed parse all three arguments are null, and only the
			// reset in SetVersion takes effect.
			SetVersion(devID, modelName, mzVer);
			return ret;
		}

		public ReportDeviceInfo_VK_ReportServerId(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
			object tag = null)
			: base(src, trBeginCallback, trDoneCallback, tag)
		{
			// Turns off the base class's standard begin and done reports for this task.
			this.EnableStandartReport_TrBegin = false;
			this.EnableStandartReport_TrDone = false;
		}

		/// <summary>
		/// Builds the request for the current step and returns its length. Returns 0 when the
		/// step's variable does not exist or the builder declined.
		/// </summary>
		public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
		{
			int trNumber = _trNumber;
			trDescr = null;
			_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
			int ret = 0;
			_FirstAnswerBlockSize = 0;
			SlaveDevice_UniModbus source = (SlaveDevice_UniModbus)this.TaskSource;
			bool doMake = false;
			if (_trNumber == 0)
			{
				doMake = source.MakeADU_ReportSlaveId(globalTickMS, sndBuf, ref ret, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
				trDescr = "Запрос сведений об устройстве (Report Slave ID)...";
			}
			if (_trNumber == 1 && m_OemStringVar != null)
			{
				doMake = source.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref ret, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
					m_OemStringVar);
				trDescr = "Запрос сведений об устройстве (Ч2)...";
			}
			if (_trNumber == 2 && m_InternalNumVar != null)
			{
				doMake = source.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref ret, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
					m_InternalNumVar);
				trDescr = "Запрос сведений об устройстве (Ч3)...";
			}

			return doMake ? ret : 0;
		}

		/// <summary>
		/// receivedBytes == 0 sets NoAnswer, but steps 0–2 overwrite it with the checker's result.
		/// </summary>
		public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
		{
			SlaveDevice_UniModbus source = (SlaveDevice_UniModbus)this.TaskSource;
			TransactionResult ret = TransactionResult.Undefined;
			if (receivedBytes == 0) ret = TransactionResult.NoAnswer;
			switch (newTrNumber)
			{
				case 0:
					ret = source.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
					break;
				case 1:
					ret = source.LoadDataFromBuf_TSAFE(m_OemStringVar, globalTickMS, sndBuf, sendedBytes, true,
						rcvBuf, receivedBytes);
					break;
				case 2:
					ret = source.LoadDataFromBuf_TSAFE(m_InternalNumVar, globalTickMS, sndBuf, sendedBytes, true,
						rcvBuf, receivedBytes);
					break;
			}
			if (ret == TransactionResult.Done)
			{
				if (newTrNumber == 0)
				{
					// The payload begins after the function code and byte count at PDUOffset. The
					// count byte is clamped to the bytes actually received, so an answer with
					// fewer than 68 data bytes is rejected by LoadRawInfo.
					LoadRawInfo(rcvBuf, source.PDUOffset + 2, Math.Min((int)rcvBuf[source.PDUOffset + 1], receivedBytes - (source.PDUOffset + 2)));
					// Only a successful step 0 resets the retry counter.
					m_retryCnt = 0;
					//для маркировки
					if (DeviceName != null && DeviceNonMtrFWVer != null && DeviceNonMtrFWVer.IndexOf("4.") == 0 && source is BP20Uni.Device_BP20Uni)
					{
						// The OEM string and internal number are read as word-stored registers.
						// Both variables are created together, so steps 1 and 2 are either both
						// available or both skipped.
						m_OemStringVar = new SlaveVar_String_ACSII(200839u, 12, false, true, "OEM string");
						m_OemStringVar.SetReadWriteAccess(true, false);
						m_OemStringVar.CellStoreType = SegmentCellType.Word;
						m_InternalNumVar = new SlaveVar_Integer(200799u, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Внутренний номер", null);
						m_InternalNumVar.SetReadWriteAccess(true, false);
						m_InternalNumVar.CellStoreType = SegmentCellType.Word;
					}
				}
				if (newTrNumber == 1 && m_OemStringVar.IsLoaded) m_OemString = m_OemStringVar.GetFormattedValue();
                if (newTrNumber == 2 && m_InternalNumVar.IsLoaded)
                {
                    object o = m_InternalNumVar.GetValueObj();
                    if (o != null && o is UInt32) m_InternalNum = (UInt32)o;
                }
                // Advances the step and ends with -1 after step 2 or when the next step's variable
                // is null; e.g. without OEM variables, step 0 goes straight to -1.
                newTrNumber++;
				if (newTrNumber == 3 || (m_OemStringVar == null && newTrNumber >= 1) ||  (m_InternalNumVar == null && newTrNumber >= 2))
				{
					newTrNumber = -1;
				}
			}
			else
			{
				// Undefined leaves newTrNumber and the retry count unchanged; any other result
				// counts toward the retry limit.
				if (ret != TransactionResult.Undefined)
				{
					m_retryCnt++;
					if (m_retryCnt >= m_MaxRetriesHPTr)
					{
						newTrNumber = -1;
					}
				}
			}
			return ret;
		}

	}
	#endregion

}
