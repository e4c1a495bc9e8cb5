/*
 * Holds a named group of slave-device variables that are refreshed periodically, along with the
 * timing ticks used to schedule those refreshes. Variables enter only through AddContainer, which
 * stores a read-only copy whose auto-update flag follows the group's enabled state at that moment.
 * Reset and setting LastTransactionResult are applied to every stored copy. Lookups by short name
 * or by linear address return the first matching copy, or null.
 */
using System;
using System.Collections.Generic;


namespace GALDELIX.DataIO
{
	/// <summary>
	/// Класс "группы" переменных, обновления которых нужно проводить, как можно чаще в пределах слейв устройства
	/// </summary>
	internal class AutoUpdatingGroup
	{
		internal readonly bool EnableFastHPTaskWhenReading;

		internal volatile bool mv_UpdateEnabled;

		public readonly string Name;
		public volatile int UpdatePeriod_MS = 5000; //период опроса группы в миллисекундах
		public long LastBeginUpdateTick_MS; //тик момента начала последнего обновления группы
		public long LastUpdatedTick_MS; //тик момента последнего обновления группы
		public long TickToNextUpdate_MS; //тик момента следующего обновления группы
		protected readonly bool m_UsedInTrends;
		protected readonly bool m_UsedInDataTable;
		protected List<ASlaveVariable> m_VariablesList = new List<ASlaveVariable>();
		public DateTime LastUpdatedEndTime; //время последнего обновления
		/// <summary>
		/// конструктор
		/// использовать только в конструкторе device
		/// </summary>
		/// <param name="name">имя группы</param>
		/// <param name="usedInDataTable">флаг на используются ли данные для отображения в таблице</param>
		public AutoUpdatingGroup(string name, bool _EnableHPTaskWhenReading, bool usedInDataTable, bool usedInTrends)
		{
			this.Name = name;
			this.EnableFastHPTaskWhenReading = _EnableHPTaskWhenReading;
			this.m_UsedInTrends = usedInTrends;
			this.m_UsedInDataTable = usedInDataTable;
			// A group used neither for the data table nor for trends starts enabled; use by either
			// one starts it disabled.
			this.mv_UpdateEnabled = !this.m_UsedInDataTable && !this.m_UsedInTrends;
		}

		/// <summary>
		/// Разрешен ли процесс обновления значений группы переменных
		/// </summary>
		public bool UpdateEnabled
		{
			get
			{
				return this.mv_UpdateEnabled;
			}
			set
			{
				// Only a false-to-true switch on a group used by neither the table nor trends
				// reschedules it. If the group holds at least one variable, the next update is set
				// 1000 ms after the last one, e.g. last tick 20000 gives next tick 21000. The flag
				// itself is stored in every case.
				if (value && !this.mv_UpdateEnabled && !this.m_UsedInDataTable && !this.m_UsedInTrends)
				{
					for (int varIdx = 0; varIdx < m_VariablesList.Count; varIdx++)
						this.TickToNextUpdate_MS = this.LastUpdatedTick_MS + 1000;
				}
				this.mv_UpdateEnabled = value;
			}
		}

		public void Reset()
		{
			for (int idx = 0; idx < this.m_VariablesList.Count; idx++)
				this.m_VariablesList[idx].Reset();
		}

		public List<ASlaveVariable> VariablesList { get { return this.m_VariablesList; } }

		public int EnabledVarsToAutoUpdateCnt
		{
			get
			{
				int enabledVarsToUpdateCnt = 0;
				for (int varIdx = 0; varIdx < this.m_VariablesList.Count; varIdx++)
				{
					if (this.m_VariablesList[varIdx].AutoUpdateOptions != null
						&& this.m_VariablesList[varIdx].AutoUpdateOptions.AutoUpdateEnabled)
						enabledVarsToUpdateCnt++;
				}
				return enabledVarsToUpdateCnt;
			}
		}

		public TransactionResult LastTransactionResult
		{
			get
			{
				TransactionResult res = TransactionResult.Undefined;
				if (m_VariablesList.Count != 0)
					res = m_VariablesList[m_VariablesList.Count - 1].LastTransactionResult;
				return res;
			}
			set
			{
				for (int idx = 0; idx < this.m_VariablesList.Count; idx++)
					this.m_VariablesList[idx].LastTransactionResult = value;
			}
		}

		//добавление переменной в группу
		public void AddContainer(ASlaveVariable newVar, string newFormat)
		{
			if (newVar != null
				&& newVar.AutoUpdateOptions != null)
			{
				// The group keeps its own copy, forced to read-only; a null variable, or one
				// without auto-update options, is ignored.
				ASlaveVariable newVarCopy = newVar.GetVariableCopy();
				newVarCopy.CanRead = true;
				newVarCopy.CanWrite = false;

				if (!string.IsNullOrEmpty(newFormat)) newVarCopy.FormatStr = newFormat;
				// Copies added while the group is disabled are not auto-updated, and the
				// UpdateEnabled setter does not change this per-variable flag later.
				newVarCopy.AutoUpdateOptions.AutoUpdateEnabled = this.mv_UpdateEnabled;
				this.m_VariablesList.Add(newVarCopy);
			}
		}

		public ASlaveVariable GetVariableRefByShortName(string shortName)
		{
			ASlaveVariable resVar = null;
			for (int i = 0; i < m_VariablesList.Count; i++)
			{
				// Returns the first copy whose short name equals the argument, or null when none
				// matches.
				if (shortName == m_VariablesList[i].AutoUpdateOptions.ShortName)
				{
					resVar = m_VariablesList[i];
					break;
				}
			}
			return resVar;
		}

		public ASlaveVariable GetVariableRefByAddress(uint linAddr)
		{
			ASlaveVariable resVar = null;
			for (int i = 0; i < m_VariablesList.Count; i++)
			{
				if (linAddr == m_VariablesList[i].LinearBeginAddress)
				{
					resVar = m_VariablesList[i];
					break;
				}
			}
			return resVar;
		}
	}
}
