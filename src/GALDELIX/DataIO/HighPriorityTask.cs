/*
 * Defines high-priority exchange tasks that a slave device runs out of turn. Each task builds a
 * request in WriteCommandToSndBuf and parses the reply in ProcessAnswer, using a ref transaction
 * number as its step counter; the subclasses here set it to -1 to end the task. Start registers
 * the task with its source device and keeps the returned ID. The single-variable read and write
 * tasks load replies through the device and copy result state onto the variable, and a write sends
 * a password first when one is set. The list task runs its subtasks in order, forwarding each call
 * to the current one, and ends at the first subtask that does not finish successfully.
 */
using System;
using System.Collections.Generic;


namespace GALDELIX.DataIO
{
	internal abstract class HighPriorityTask
	{
		/// <summary>
		/// Set by Start and cleared by CancelTask or RequestBreak.
		/// </summary>
		public bool TaskIsRunning = false;

		/// <summary>
		/// Количество повторов транзакций до признания задания невыполненным.
		/// Может быть переопределено в конкретных заданиях.
		/// </summary>
		protected int m_retryCnt = 1;

		/// <summary>
		/// When either of these is null, HPTask_WriteSingleVariable skips its password step and
		/// starts at the value write.
		/// </summary>
		protected string m_PasswordStr;
		protected ASlaveVariable m_PwdVar;

		protected TransactionResult m_LastTransactionResult;

		/// <summary>
		/// Stays 0 until Start stores the ID returned by TaskSource.AddTransactionTask, and
		/// AllTasksIsDone reads a value of 0 as "never started".
		/// </summary>
		internal ulong _TaskID;
		internal long CreateTaskTS = -1;
		internal double TaskMaxTimeToLife_Sec = 15;

		protected string m_LastTrResultTxt = string.Empty;

		/// <summary>
		/// Enable default report on begin transaction
		/// </summary>
		public bool EnableStandartReport_TrBegin = true;

		public bool EnableStandartReport_TrDone = true;


		/// <summary>
		/// When set, HPTask_WriteSingleVariable adds it on top of the device's write answer
		/// timeout.
		/// </summary>
		public int? UserWaitAnswerMS = null;

		/// <summary>
		/// Ссылка на slave-устройство, из которого стартовано задание
		/// </summary>
		public readonly SlaveDevice_v3 TaskSource;

		/// <summary>
		/// Ссылка на метод, который необходимо вызвать при запуске транзакции
		/// </summary>
		internal readonly TransactionBeginEventDLG Callback_TransactionBegin;

		/// <summary>
		/// Ссылка на метод, который необходимо вызвать при окончании транзакции
		/// </summary>
		internal readonly TransactionDoneEventDLG Callback_TransactionDone;
		/// <summary>
		/// Declared volatile so that a clear made by CancelTask or RequestBreak on one thread is
		/// seen by another thread that reads it without a lock.
		/// </summary>
		internal volatile bool TaskWorkEnabled = true;
		internal int TaskQuantity_WaitInQueue;


		public object Tag;

		internal volatile int Progress100;

		protected HighPriorityTask( SlaveDevice_v3 _TaskSource, object tag, TransactionBeginEventDLG _Callback_TransactionBegin, TransactionDoneEventDLG _Callback_TransactionDone, int? userWaitAnswerMS = null )
		{
			this.TaskSource = _TaskSource;
			this.Tag = tag;
			this.Callback_TransactionBegin = _Callback_TransactionBegin;
			this.Callback_TransactionDone = _Callback_TransactionDone;
			UserWaitAnswerMS = userWaitAnswerMS;
		}

		public ulong TaskID
		{
			get { return _TaskID; }
		}



		/// <summary>
		/// Returns the request size in bytes. The subclasses here give 0 or -1 when there is
		/// nothing to send and set the step to -1 to end the task.
		/// </summary>
		public abstract int WriteCommandToSndBuf( long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr );
		public abstract TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes );
		public void SetPassword( ASlaveVariable pwdVar, string passwordStr )
		{
			m_PasswordStr = passwordStr;
			m_PwdVar = pwdVar;
		}

		/// <summary>
		/// Получение адреса переменной-пароля.
		/// </summary>
		internal ASlaveVariable PasswordVar
		{
			get { return m_PwdVar; }
		}

		internal string PasswordStr
		{
			get { return m_PasswordStr; }
			set
			{
				m_PasswordStr = value;
			}
		}
		public int RetryCnt
		{
			get { return m_retryCnt; }
		}

		internal virtual int? MaxTransactionsCount
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// Получение размера последней транзакции (строкового содержимого). 
		/// Запрашивается после вызова ProcessAnswer, который возвращает TransactionResult.Done.
		/// Byte Count и т.д. не входят, 
		/// </summary>
		/// <param name="trNumber"></param>
		/// <param name="sndbuf"></param>
		/// <param name="rcvbuf"></param>
		/// <param name="firstReadedDataSize"></param>
		/// <returns></returns>
		public virtual int GetLastDataBlockSize( int trNumber, byte[] sndbuf, byte[] rcvbuf, int firstReadedDataSize )
		{
			// The base version ignores trNumber and asks the source device to measure the block
			// from the two buffers.
			return TaskSource.GetLastDataBlockSize_TSAFE( sndbuf, rcvbuf, firstReadedDataSize );
		}



		internal virtual TransactionResult LastTransactionResult
		{
			get { return m_LastTransactionResult; }
			set
			{
				m_LastTransactionResult = value;
			}
		}
		internal virtual string LastTrResultTxt
		{
			get { return m_LastTrResultTxt; }
			set
			{
				m_LastTrResultTxt = value;
			}
		}

		/// <summary>
		/// Common task cancellation method - by 'void CancelCurrentHighPriorityTask()' method of a slave device
		/// </summary>
		internal void CancelTask()
		{
			this.TaskIsRunning = false;
			this.TaskWorkEnabled = false;
		}
		internal virtual ulong Start()
		{

			TaskIsRunning = true;
			// Marks the task as running before it is queued, then stores and returns the ID the
			// device assigns.
			return _TaskID = TaskSource.AddTransactionTask( this );
		}
		/// <summary>
		/// Has the same effect as CancelTask: both flags are cleared.
		/// </summary>
		internal void RequestBreak()
		{
			TaskIsRunning = false;
			TaskWorkEnabled = false;
		}

	}


	//####################################################
	//####################################################

	internal class HPTask_RunTasksList : HighPriorityTask
	{
		/// <summary>
		/// Subtasks run in list order. m_CurTaskIdx indexes this list, and m_CurTaskStep is the
		/// current subtask's own transaction number, which is passed to it by ref.
		/// </summary>
		public List<HighPriorityTask> RunTasksList;
		private bool m_NeedRunAllTasks;
		private int m_CurTaskIdx, m_CurTaskStep;

		internal override TransactionResult LastTransactionResult
		{
			set
			{
				// Copies the result onto every subtask, and the read and write subtasks in turn
				// copy it onto their variables.
				m_LastTransactionResult = value;
				if( this.RunTasksList != null )
				{
					for( int i = 0; i < this.RunTasksList.Count; i++ )
					{
						this.RunTasksList[i].LastTransactionResult = value;
					}
				}
			}
		}
		internal override string LastTrResultTxt
		{
			set
			{
				m_LastTrResultTxt = value;
				if( this.RunTasksList != null )
				{
					for( int i = 0; i < this.RunTasksList.Count; i++ )
					{
						this.RunTasksList[i].LastTrResultTxt = value;
					}
				}
			}
		}

		public bool AllTasksIsDone
		{
			get
			{
				// Counts only subtasks with a nonzero TaskID. For example, three subtasks that all
				// have IDs and are all Done give true; if one has never been started, totalTasks
				// is 2 while Count is 3, so the result is false. An empty list also gives false.
				int doneCnt = 0, totalTasks = 0;
				for( int i = 0; i < this.RunTasksList.Count; i++ )
				{
					if( this.RunTasksList[i].TaskID > 0 )
					{
						totalTasks++;
						if( this.RunTasksList[i].LastTransactionResult == TransactionResult.Done )
						{
							doneCnt++;
						}
					}
				}
				return totalTasks > 0 && totalTasks == this.RunTasksList.Count && doneCnt == totalTasks;
			}
		}


		/// <summary>
		/// Выполнить все подзадачи независимо от их результатов. По умолчанию - true.
		/// </summary>
		public bool NeedRunAllTasks
		{
			get { return m_NeedRunAllTasks; }
			set { m_NeedRunAllTasks = value; }
		}

		protected HPTask_RunTasksList( SlaveDevice_v3 slaveRef, ASlaveVariable pwdVar, string passwordStr,
										GroupOfVariables grpVars, IList<ASlaveVariable> newVarsAndValues,
										TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, int? maxDummyCells )
			: base( slaveRef, tag, trBeginCallback, trDoneCallback, null )
		{
			// When this is true, password errors from a subtask count as done, so the list moves
			// on instead of stopping.
			m_NeedRunAllTasks = true;
			RunTasksList = new List<HighPriorityTask>();
			// A group, when given, takes priority over newVarsAndValues.
			IList<ASlaveVariable> varsToRead = grpVars == null ? newVarsAndValues : grpVars.VariablesList;
			if( varsToRead != null )
			{
				for( int i = 0; i < varsToRead.Count; i++ )
					RunTasksList.Add( new HPTask_ReadSingleVariable( slaveRef, varsToRead[i], trBeginCallback, trDoneCallback, tag ) );
			}
			// The password is stored on the list task only; the HPTask_ReadSingleVariable subtasks
			// created above get none.
			m_PasswordStr = passwordStr;
			m_PwdVar = pwdVar;
		}
		public HPTask_RunTasksList( SlaveDevice_v3 slaveRef, ASlaveVariable pwdVar, string passwordStr,
										GroupOfVariables grpVars,
										TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, int? maxDummyCells = null )
			: this( slaveRef, pwdVar, passwordStr, grpVars, null, trBeginCallback, trDoneCallback, tag, maxDummyCells )
		{
		}
		public HPTask_RunTasksList( SlaveDevice_v3 slaveRef, ASlaveVariable pwdVar, string passwordStr,
										IList<ASlaveVariable> varsToRead,
										TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, int? maxDummyCells = null )
			: this( slaveRef, pwdVar, passwordStr, null, varsToRead, trBeginCallback, trDoneCallback, tag, maxDummyCells )
		{
		}
		public HPTask_RunTasksList( SlaveDevice_v3 slaveRef,
										IList<ASlaveVariable> varsToRead,
										TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, int? maxDummyCells = null )
			: this( slaveRef, null, null, null, varsToRead, trBeginCallback, trDoneCallback, tag, maxDummyCells )
		{
		}

		internal override int? MaxTransactionsCount
		{
			get
			{
				// Sums the subtasks' counts and skips those that report null. For example, two
				// write subtasks (2 each) and one read subtask (null) give 4. It stays null when
				// the list is empty.
				int? maxTr = null;
				if( this.RunTasksList != null )
				{
					int totalTr = 0;
					for( int taskIdx = 0; taskIdx < this.RunTasksList.Count; taskIdx++ )
					{
						int? tr = this.RunTasksList[taskIdx].MaxTransactionsCount;
						if( tr != null )
							totalTr += (int)tr;
					}
					if( this.RunTasksList.Count > 0 )
						maxTr = totalTr;
				}
				return maxTr;
			}
		}

		internal override ulong Start()
		{
			// Resets the position before base.Start queues the task, so the first request goes to
			// subtask 0, step 0.
			m_CurTaskIdx = 0;
			m_CurTaskStep = 0;
			return base.Start();
		}

		public override int WriteCommandToSndBuf( long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr )
		{
			trDescr = null;
			_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
			int sndSz = 0;
			_FirstAnswerBlockSize = 0;
			// A transaction number of 0 means a fresh run, so the position goes back to the first
			// subtask.
			if( trNumber < 0 )
				trNumber = 0;
			if( trNumber == 0 )
			{
				m_CurTaskIdx = 0;
				m_CurTaskStep = 0;
			}
			// The list must not be empty, and m_CurTaskIdx must be below Count, or the List
			// indexer throws.
			HighPriorityTask ht = this.RunTasksList[m_CurTaskIdx];

			trDescr = String.Format("Задание {0} шаг {1}: формирование запроса...", m_CurTaskIdx, m_CurTaskStep );

			string descr;
			// The subtask advances m_CurTaskStep itself; the list's own trNumber is not passed
			// down.
			sndSz = ht.WriteCommandToSndBuf( globalTickMS, ref m_CurTaskStep, sndBuf, out _MaxWaitAnswer_MS, out _FirstAnswerBlockSize, out descr );
			if( !string.IsNullOrEmpty( descr ) )
				trDescr += descr;

			// A subtask that produced no bytes is reported to the caller as -1.
			if( sndSz == 0 )
				sndSz = -1;
			return sndSz;
		}


		public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes )
		{
			TransactionResult result = TransactionResult.Undefined;
			if( receivedBytes == 0 && sendedBytes != 0 )
				result = TransactionResult.NoAnswer;

			HighPriorityTask ht = this.RunTasksList[m_CurTaskIdx];

			int prevTask = m_CurTaskStep;
			result = ht.ProcessAnswer( globalTickMS, ref m_CurTaskStep, sndBuf, sendedBytes, rcvBuf, receivedBytes );
			// сделано исходя из того, что ProcessAnswer задания создает результат
			if( m_CurTaskStep > 0  )
			{// задание должно быть проверено НЕ на успешность выполнения (Done), а на невыполнение NoAnswer или ошибку связи 
				// The list's transaction number grows only when the subtask has moved to a higher
				// step, not when it repeats the same step.
				if( prevTask < m_CurTaskStep )
					newTrNumber++;
			}
			else
			{
				// A missing archive record counts as a successful finish, so the list moves to the
				// next subtask.
				bool taskIsDone = (result == TransactionResult.Done || result == TransactionResult.ArchiveRecordNotPresented);
				if( this.m_NeedRunAllTasks )
				{
					if( result == TransactionResult.PasswordIsOutOfDate||result == TransactionResult.InvalidPassword )
						taskIsDone = true; // если устройство заблокирует пароль - нам фиолетово!
				}

				if( taskIsDone )
				{// задание выполнено - переходим к следующему
					// Moving to the next subtask restarts its step at 0 and counts one more
					// transaction for the list.
					m_CurTaskIdx++;
					m_CurTaskStep = 0;
					newTrNumber++;
				}
				// Ends the list after the last subtask, or at the first subtask that did not
				// finish. With 3 subtasks that are all Done, m_CurTaskIdx reaches 3 and
				// newTrNumber becomes -1.
				if( m_CurTaskIdx == this.RunTasksList.Count || !taskIsDone )
					newTrNumber = -1;
			}
			return result;
		}

	}


	//####################################################
	//####################################################

	internal class HPTask_ReadSingleVariable : HighPriorityTask
	{
		/// <summary>
		/// Количество повторов транзакций до признания задания невыполненным.
		/// </summary>
		readonly int m_MaxRetriesHPTr = 2;

		public ASlaveVariable VariableToRead;

		internal override TransactionResult LastTransactionResult
		{
			set
			{
				m_LastTransactionResult = value;
				// The read result is stored on the variable itself as well as on the task.
				this.VariableToRead.LastTransactionResult = value;
			}
		}
		internal override string LastTrResultTxt
		{
			set
			{
				m_LastTrResultTxt = value;
				VariableToRead.LastTrResultTxt_IfProtoException = value;
			}
		}

		public HPTask_ReadSingleVariable( SlaveDevice_v3 src, ASlaveVariable singleVar,
				TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null )
			: base( src, tag, trBeginCallback, trDoneCallback, null )
		{
			VariableToRead = singleVar;
		}

		public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr )
		{
			int trNumber = _trNumber;
			trDescr = null;
			_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
			int sndSz = 0;
			_FirstAnswerBlockSize = 0;

			// The device encodes the read request into sndBuf and updates the size, the wait time
			// and the expected first block size through the ref arguments.
			bool useGroup = TaskSource.MakeADU_ForUpdateObject( globalTickMS, sndBuf, ref sndSz, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, this.VariableToRead );
			// The address is written as four upper-case hex digits; for example, 160 gives
			// "0x00A0".
			trDescr = "Внеочередное чтение параметра с адресом 0x" + this.VariableToRead.BeginAddress.ToString( "X4" );
			// When the device builds no request, 0 is returned; the list task turns this into -1.
			if( !useGroup )
				return 0;

			return sndSz;
		}

		public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes )
		{
			TransactionResult receiveResult = TransactionResult.Undefined;
			if( receivedBytes == 0 )
				receiveResult = TransactionResult.NoAnswer;

			receiveResult = TaskSource.LoadDataFromBuf_TSAFE( this.VariableToRead, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes  );
			this.VariableToRead.LastTransactionResult = receiveResult;

			// Success resets the retry counter to 0 and ends the task.
			if( receiveResult == TransactionResult.Done )
			{
				m_retryCnt = 0;
				newTrNumber = -1;
			}
			else if( receiveResult != TransactionResult.Undefined )
			{
				// Undefined results are not counted. m_retryCnt starts at 1 from the base class,
				// so the first counted failure takes it to 2, which reaches m_MaxRetriesHPTr and
				// ends the task. After a Done, the counter restarts from 0, which allows one
				// repeat.
				this.m_retryCnt++;
				if( this.m_retryCnt >= this.m_MaxRetriesHPTr )
				{
					newTrNumber = -1;
				}
			}


			return receiveResult;
		}

	}


	//####################################################
	//####################################################

	internal class HPTask_WriteSingleVariable : HighPriorityTask
	{
		public readonly ASlaveVariable VarToWrite;
		public Object NewValueObj;
		private SlaveDevice_v3 slaveDev_Reference;


		internal override TransactionResult LastTransactionResult
		{
			set
			{
				m_LastTransactionResult = value;
				this.VarToWrite.LastTransactionResult = value;
			}
		}
		internal override string LastTrResultTxt
		{
			set
			{
				m_LastTrResultTxt = value;
				VarToWrite.LastTrResultTxt_IfProtoException = value;
			}
		}

		public HPTask_WriteSingleVariable( SlaveDevice_v3 slaveRef,
								ASlaveVariable varToWrite, Object newValueObj, string passwordStr,
								TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null )
			: base( slaveRef, tag, trBeginCallback, trDoneCallback, null )
		{
			// The password variable comes from the variable itself, or from its owning group when
			// the variable has none.
			VarToWrite = varToWrite;
			this.slaveDev_Reference = slaveRef;
			NewValueObj = newValueObj;

			m_PasswordStr = passwordStr;
			m_PwdVar = varToWrite.PasswordVariableForWriteGroup;
			if( m_PwdVar == null && varToWrite.OwnerGroup != null )
				m_PwdVar = varToWrite.OwnerGroup.PasswordVariableForWriteGroup;
		}


		internal override int? MaxTransactionsCount
		{
			get
			{
				// At most one password write and one value write.
				return 2;
			}
		}


		public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr )
		{
			int trNumber = _trNumber;
			trDescr = null;
			// The write timeout comes from the device's write setting, plus UserWaitAnswerMS when
			// it is given.
			_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
			if( this.UserWaitAnswerMS != null )
				_MaxWaitAnswer_MS += (int)this.UserWaitAnswerMS;
			int sndSz = 0;
			_FirstAnswerBlockSize = 0;
			if( trNumber < 0 )
				trNumber = 0;

			// With no password string or no password variable, step 0 is skipped and the value
			// write is sent as step 1.
			if( m_PasswordStr == null || m_PwdVar == null )
			{
				if( trNumber == 0 ) trNumber++;
			}

			switch( trNumber )
			{
				case 0:
					// Step 0 writes the prepared password into the password variable before the
					// value is written.
					sndSz = TaskSource.MakeADU_WriteVariable( m_PwdVar, TaskSource.PrepareEnteredPwd( m_PasswordStr ), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					trDescr = "Запись пароля...";
					break;
				case 1:
					sndSz = TaskSource.MakeADU_WriteVariable( VarToWrite, this.NewValueObj, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					// A value write that produced no bytes is reported as -1.
					if( sndSz == 0 )
						sndSz = -1;
					trDescr = "Запись значений...";
					break;
			}

			// When nothing was built, the caller's transaction number is set to -1 so that the
			// task ends. Otherwise it is left as it was, including when step 0 was skipped.
			if( sndSz <= 0 )
				_trNumber = -1;
			return sndSz;

		}

		public int aduIsMaked { get; set; }

		public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes )
		{
			// A task that has already ended does not parse any reply.
			if( newTrNumber < 0 )
				return TransactionResult.Undefined;

			TransactionResult receiveResult = TransactionResult.Undefined;

			if( receivedBytes == 0 && sendedBytes != 0 )
				receiveResult = TransactionResult.NoAnswer;

			// This skips step 0 the same way WriteCommandToSndBuf does, so the reply is parsed for
			// the step that was actually sent.
			if( m_PasswordStr == null || m_PwdVar == null )
			{
				if( newTrNumber == 0 ) newTrNumber++;
			}

			switch( newTrNumber )
			{
				case 0:
					receiveResult = TaskSource.LoadDataFromBuf_TSAFE( m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					if( receiveResult == TransactionResult.ProtocolException )
						break;

					break;
				case 1:
					receiveResult = TaskSource.LoadDataFromBuf_TSAFE( VarToWrite, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
					break;
				default:
					newTrNumber = -1;
					break;
			}

			// A successful password step moves on to step 1; a successful value step ends the
			// task.
			if( receiveResult == TransactionResult.Done )
			{
				m_retryCnt = 0;
				if( newTrNumber == 1 )
					newTrNumber = -1;
				else
					newTrNumber++;
			}
			else if( receiveResult != TransactionResult.Undefined )
			{
				this.m_retryCnt++;
				// With m_retryCnt starting at 1, the first counted failure ends the task, and a
				// protocol exception ends it whatever the count.
				if( this.m_retryCnt >= 2 || receiveResult == TransactionResult.ProtocolException )
				{
					newTrNumber = -1;
				}
			}

			return receiveResult;
		}
	}

}
