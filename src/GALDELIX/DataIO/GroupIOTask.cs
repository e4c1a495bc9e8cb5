using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDELIX.DataIO
{
	/// <summary>
	/// Read subgroup: one contiguous cell range of a slave device plus the variables that lie
	/// wholly inside it.
	/// </summary>
	internal class SubGroupReadTask : SubGroupBaseTask
	{
		public SubGroupReadTask(uint _FirstLinAddress, uint _LastLinAddress)
			: base(_FirstLinAddress, _LastLinAddress)
		{
		}

		/// <summary>
		/// Создать под.группы задачи по списку переменных
		/// </summary>
		/// <param name="varsList">Список переменных из которых формируются списки под.групп задачи</param>
		/// <returns></returns>
		public static System.Collections.Generic.IList<SubGroupReadTask> GetSubgroupsFromListOfVariables(SlaveDevice_v3 slaveRef, int _MaxDummyCellsToRead, IList<ASlaveVariable> varsList)
		{
			// Stays null when no readable variable is given, so callers get null rather than an
			// empty list.
			List<SubGroupReadTask> res = null;

			//сначала надо составить уникальный список всех ячеек участвующих в зона-запросе
			SortedSet<uint> allVarsCells = new SortedSet<uint>();

			for (int i = 0; i < varsList.Count; i++)
			{
				if (varsList[i] != null && varsList[i].CanRead)
				{
					// Every readable variable is reset first, so one that ends up in no subgroup
					// keeps no stale value.
					varsList[i].Reset();
					uint cellCount = varsList[i].GetQuantityOfCells();
					for (uint j = 0; j < cellCount; j++)
					{
						// The sorted set merges cells shared by overlapping variables and orders
						// them, so gaps can be found by comparing neighbours.
						allVarsCells.Add(varsList[i].LinearBeginAddress + j);
					}
				}
			}

			if (allVarsCells.Count != 0)
			{
				res = new List<SubGroupReadTask>();
				uint[] cellsArray = allVarsCells.ToArray();
				uint startSubgroupCell = cellsArray[0];
				// Start from index 1 because each step compares a cell with the one before it.
				for (int cCnt = 1; cCnt < cellsArray.Length; cCnt++)
				{
					//если разрыв по одному или дальше сформируем зона-запрос
					if ((cellsArray[cCnt] - cellsArray[cCnt - 1]) > (1 + _MaxDummyCellsToRead))
					{
						// A gap wider than 1 + _MaxDummyCellsToRead closes the subgroup. With
						// _MaxDummyCellsToRead = 2, cells 10 and 13 stay together (the difference
						// 3 is not above 3), while 10 and 14 split.
						res.Add(new SubGroupReadTask(startSubgroupCell, cellsArray[cCnt - 1]));
						startSubgroupCell = cellsArray[cCnt];
					}
					else
						//сделаем проверку на максимальный размер зона запроса
						if (cellsArray[cCnt - 1] - startSubgroupCell + 1 >= slaveRef.MaxCellsToRead_OneTransaction((ushort)(startSubgroupCell >> 16)))
					{
						// The subgroup reached the per-transaction limit for the high 16 bits of
						// its start address. If a variable straddles the last cell, the cut moves
						// back to the end of the variable listed before it.
						uint lastSubgroupCell = cellsArray[cCnt - 1];
						//найдем переменную ячейки которой перекрывают границу зона запроса
						for (int i = 0; i < varsList.Count; i++)
							if (i > 0 && varsList[i] != null && varsList[i - 1] != null)
								if (varsList[i].LinearBeginAddress <= lastSubgroupCell && lastSubgroupCell < varsList[i].LinearLastAddress)
								{
									// This relies on varsList being ordered by address, so that
									// entry i - 1 ends before entry i.
									lastSubgroupCell = varsList[i - 1].LinearLastAddress;
								}

						res.Add(new SubGroupReadTask(startSubgroupCell, lastSubgroupCell));

						// The next subgroup starts just after the cut. If the cut cell is the
						// first or last cell, it starts at the current cell instead.
						int cIdx = Array.IndexOf(cellsArray, lastSubgroupCell);
						if (cIdx > (0) && cIdx < (cellsArray.Length - 1))
							startSubgroupCell = cellsArray[cIdx + 1];
						else
							startSubgroupCell = cellsArray[cCnt];
					}
				}

				//добавим последнее значение
				if (startSubgroupCell <= cellsArray[cellsArray.Length - 1])
				{
					// Closes the final subgroup. The check fails only when the last cut already
					// reached the final cell.
					res.Add(new SubGroupReadTask(startSubgroupCell, cellsArray[cellsArray.Length - 1]));
				}

				for (int subGrpIdx = 0; subGrpIdx < res.Count; subGrpIdx++)
				{
					for (int varIdx = 0; varIdx < varsList.Count; varIdx++)
					{
						if (varsList[varIdx] != null)
						{
							uint varQntyCells = varsList[varIdx].GetQuantityOfCells();

							// A variable joins a subgroup only if all its cells fit inside it. A
							// variable cut across a boundary joins no subgroup and keeps the reset
							// state set above.
							if (varsList[varIdx].CanRead
								&& varsList[varIdx].LinearBeginAddress >= res[subGrpIdx].FirstAddress
								&& (varsList[varIdx].LinearBeginAddress + varQntyCells) <= (res[subGrpIdx].LastAddress + 1))
							{
								res[subGrpIdx].ListOfVariablesRef.Add(varsList[varIdx]);
							}
						}
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Создать под.группы задачи по списку переменных
		/// </summary>
		/// <param name="varsList">Список переменных из которых формируются списки под.групп задачи</param>
		/// <returns></returns>
		public static System.Collections.Generic.IList<SubGroupReadTask> GetSubgroupsFromListOfVariables(SlaveDevice_v3 slaveRef, IList<ASlaveVariable> varsList)
		{
			// Uses the slave's own dummy-cell allowance.
			return SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, slaveRef.MaxDummyCellsToRead, varsList);
		}

		/// <summary>
		/// Прочитать данные из буфера ...
		/// используется для обработки пакетов пришедших по сети и еще по каким каналам
		/// </summary>
		/// <param name="buf">буфер с данными</param>
		/// <param name="dataOffset">смещение для данных</param>
		/// <param name="dataBlockSize">допустимый размер блока с данными</param>
		/// <returns></returns>
		public int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
		{
			// Counts variables, not cells, despite the comment.
			int settedDatasCnt = 0; //кол-во ячеек данных установленных из буфера

			for (int idx = 0; idx < ListOfVariablesRef.Count; idx++)
			{
				// dataBlockSize bounds the offset search. A null result means the variable's data
				// is not in this block.
				System.Nullable<int> bufOffset = ListOfVariablesRef[idx].GetDataOffsetInBuffer(FirstAddress, buf, dataOffset, (uint)dataBlockSize);
				if (bufOffset != null)
				{
					ListOfVariablesRef[idx].LoadDataFromBuffer(buf, (int)bufOffset, dataBlockSize);
					settedDatasCnt++;
				}
				else
				{
					// Variables with no data in the block are reset, so they do not show values
					// from an earlier poll.
					ListOfVariablesRef[idx].Reset();
				}
			}

			// The subgroup counts as updated only if every variable got data.
			this.m_AllVarsIsUpdated = (settedDatasCnt == ListOfVariablesRef.Count);

			return settedDatasCnt;
		}

		/// <summary>
		/// Сбросить данные и статусы для всех параметров
		/// испoльзуется при проведении некоторых транзакций
		/// </summary>
		internal void Reset()
		{
			for (int varIdx = 0; varIdx < ListOfVariablesRef.Count; varIdx++)
				ListOfVariablesRef[varIdx].Reset();
		}
	}

	/// <summary>
	/// Подгруппа задачи записи
	/// </summary>
	internal class SubGroupWriteTask : SubGroupBaseTask
	{
		/// <summary>
		/// Parallel to ListOfVariablesRef: Values[i] is the value to write to variable i.
		/// </summary>
		public List<object> Values;

		public SubGroupWriteTask(uint _FirstLinAddress, uint _LastLinAddress, List<object> varsValues)
			: base(_FirstLinAddress, _LastLinAddress)
		{
			// A null list becomes an empty list so that Add always works.
			this.Values = varsValues == null ? new List<object>() : varsValues;
		}

		/// <summary>
		/// Создать подгруппы по части переменных и списку значений ... которые должны быть записаны
		/// </summary>
		/// <param name="newVarsAndValues"></param>
		/// <returns></returns>
		public static IList<SubGroupWriteTask> GetSubgroupsFromListOfVariables(SlaveDevice_v3 slaveRef, IList<KeyValuePair<ASlaveVariable, object>> newVarsAndValues, out IList<KeyValuePair<ASlaveVariable, object>> toWriteVarsAndValues_Processed)
		{
			List<SubGroupWriteTask> res = new List<SubGroupWriteTask>();
			toWriteVarsAndValues_Processed = new List<KeyValuePair<ASlaveVariable, object>>();

			//сначала надо составить уникальный список всех ячеек участвующих в подгруппе
			SortedSet<uint> allVarsCells = new SortedSet<uint>();

			for (int i = 0; i < newVarsAndValues.Count; i++)
			{
				try
				{
					// Only writable variables with a non-null value are taken. An exception from
					// one entry is logged and that entry skipped, so the rest still go out.
					if (newVarsAndValues[i].Key.CanWrite && newVarsAndValues[i].Value != null)
					{
						// Ceiling division: DataSize 5 with CellSizeBytes 2 gives 3 cells.
						uint quantityOfCells = newVarsAndValues[i].Key.DataSize / newVarsAndValues[i].Key.CellSizeBytes + (uint)(((newVarsAndValues[i].Key.DataSize % newVarsAndValues[i].Key.CellSizeBytes) == 0 ? 0 : 1));
						toWriteVarsAndValues_Processed.Add(new KeyValuePair<ASlaveVariable, object>(newVarsAndValues[i].Key, newVarsAndValues[i].Value));

						for (uint j = 0; j < quantityOfCells; j++)
						{
							allVarsCells.Add(newVarsAndValues[i].Key.LinearBeginAddress + j);
						}
					}
				}
				catch(Exception ex)
				{
					EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "SubgroupWriteTask.GetSubgroupsFromListOfVariables", ex.Message);
				}
			}

			if (allVarsCells.Count != 0)
			{
				uint[] cellsArray = allVarsCells.ToArray();
				uint startSubgroupCell = cellsArray[0];
				for (int cCnt = 1; cCnt < cellsArray.Length; cCnt++)
				{
					//если разрыв сформируем подгруппу
					if ((cellsArray[cCnt - 1] + 1) != cellsArray[cCnt])
					{
						// Unlike reads, writes never span a gap, because filler cells would
						// overwrite device data.
						res.Add(new SubGroupWriteTask(startSubgroupCell, cellsArray[cCnt - 1], null));
						startSubgroupCell = cellsArray[cCnt];
					}
					else
						if ((cellsArray[cCnt - 1] - startSubgroupCell + 1) >= slaveRef.MaxCellsToWrite_OneTransaction((ushort)(startSubgroupCell >> 16)))
					{
						//сделаем проверку на максимальный размер подгруппы
						uint lastSubgroupCell = cellsArray[cCnt - 1];
						//найдем переменную ячейки которой перекрывают границу зона запроса
						for (int i = 0; i < newVarsAndValues.Count; i++)
						{
							if (i > 0 && newVarsAndValues[i].Key != null && newVarsAndValues[i - 1].Key != null
								&& newVarsAndValues[i].Key.LinearBeginAddress <= lastSubgroupCell
								&& lastSubgroupCell < newVarsAndValues[i].Key.LinearLastAddress)
							{
								// As with reads, the cut moves back to the end of the previous
								// entry, which assumes entries are sorted by address.
								lastSubgroupCell = newVarsAndValues[i - 1].Key.LinearLastAddress;
							}
						}

						res.Add(new SubGroupWriteTask(startSubgroupCell, lastSubgroupCell, null));
						int cIdx = Array.IndexOf(cellsArray, lastSubgroupCell);
						if (cIdx > (0)
							&& cIdx < (cellsArray.Length - 1))
							startSubgroupCell = cellsArray[cIdx + 1];
						else
							startSubgroupCell = cellsArray[cCnt];
					}
				}

				//добавим последнее значение
				if (startSubgroupCell <= cellsArray[cellsArray.Length - 1])
				{
					res.Add(new SubGroupWriteTask(startSubgroupCell, cellsArray[cellsArray.Length - 1], null));
				}

				for (int subGrpIdx = 0; subGrpIdx < res.Count; subGrpIdx++)
				{
					for (int varIdx = 0; varIdx < newVarsAndValues.Count; varIdx++)
					{
						if (newVarsAndValues[varIdx].Key == null || newVarsAndValues[varIdx].Key.CellSizeBytes == 0)
							continue;
						uint varQntyCells = newVarsAndValues[varIdx].Key.DataSize / newVarsAndValues[varIdx].Key.CellSizeBytes + (uint)(((newVarsAndValues[varIdx].Key.DataSize % newVarsAndValues[varIdx].Key.CellSizeBytes) == 0 ? 0 : 1));

						if (newVarsAndValues[varIdx].Value != null)
						{
							if (newVarsAndValues[varIdx].Key.CanWrite
								&& newVarsAndValues[varIdx].Key.LinearBeginAddress >= res[subGrpIdx].FirstAddress
								&& (newVarsAndValues[varIdx].Key.LinearBeginAddress + varQntyCells) <= (res[subGrpIdx].EndAddress))
							{
								res[subGrpIdx].ListOfVariablesRef.Add(newVarsAndValues[varIdx].Key);
								res[subGrpIdx].Values.Add(newVarsAndValues[varIdx].Value);
							}
						}
					}
				}
			}
			// Returns null instead of an empty list when nothing is to be written.
			if (res.Count != 0)
				return res;
			else return null;
		}

		/// <summary>
		/// Сбросить данные и статусы для всех параметров
		/// испoльзуется при проведении некоторых транзакций
		/// </summary>
		internal void Reset()
		{
			for (int varIdx = 0; varIdx < ListOfVariablesRef.Count; varIdx++)
				ListOfVariablesRef[varIdx].Reset();
		}

		/// <summary>
		/// загрузить данные в буфер командной транзакции
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="dataOffset"></param>
		/// <returns>количество загрузок значений выполнен или не выполнен</returns>
		public bool TryWriteDataToBuffer(byte[] buf, int dataOffset)
		{
			int settedValuesCnt = 0; //статистика по количеству успешных установок значений

			//если предусмотрены какие-то переменные для записи и их кол-во соответствует кол-ву значений подлежащих записи
			if (ListOfVariablesRef.Count != 0 && ListOfVariablesRef.Count == Values.Count)
			{
				object varFormattedValue = null;
				//карта покрытия записываемых данных - чтобы не было дырок
				byte[] writingCellsCoverageCnt = new byte[EndAddress - FirstAddress];
				for (int varIdx = 0; varIdx < ListOfVariablesRef.Count; varIdx++)
				{
					// Two bytes are reserved at the end of buf, so the value search does not run
					// into them.
					System.Nullable<int> cellOffset = ListOfVariablesRef[varIdx].GetDataOffsetInBuffer(FirstAddress, buf, dataOffset, (uint)buf.Length - 2 - (uint)dataOffset);
					if (cellOffset != null)
					{
						bool varPrepared = false;
						// Strings are parsed through the variable's format; other values are
						// written directly.
						if (Values[varIdx] is string)
						{
							varPrepared = ListOfVariablesRef[varIdx].TryLoadFormattedValueAndWriteToBuf((string)Values[varIdx], buf, (int)cellOffset, out varFormattedValue);
						}
						else
							varPrepared = ListOfVariablesRef[varIdx].TryLoadValueAndWriteToBuf(Values[varIdx], buf, (int)cellOffset);

						if ((cellOffset != null && Values[varIdx] != null) && varPrepared)
						{
							uint quantityOfCellOfVar = ListOfVariablesRef[varIdx].GetQuantityOfCells();
							for (uint cellIdx = 0; cellIdx < quantityOfCellOfVar; cellIdx++)
							{
								// Index = cell address minus FirstAddress, so address FirstAddress
								// + 3 lands in slot 3.
								writingCellsCoverageCnt[ListOfVariablesRef[varIdx].LinearBeginAddress + cellIdx - FirstAddress]++;
							}
							settedValuesCnt++;
						}
					}
				}

				for (int i = 0; i < writingCellsCoverageCnt.Length; i++)
					if (writingCellsCoverageCnt[i] == 0)
					{
						// A single uncovered cell fails the whole buffer.
						settedValuesCnt = 0;
						break;
					}
			}
			return settedValuesCnt != 0 && settedValuesCnt == ListOfVariablesRef.Count;
		}
	}
}
