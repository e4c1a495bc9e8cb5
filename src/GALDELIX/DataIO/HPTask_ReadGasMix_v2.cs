/*
 * Reads the gas-mix calculation settings from a slave device as a chain of transactions: an
 * optional password write, then a read of the device's selected calculation method, then reads of
 * each parameter subgroup belonging to that method. The constructor prepares, for every available
 * calculator, its variable list and the subgroup read tasks built from it. WriteCommandToSndBuf
 * builds the request for the current transaction number and ProcessAnswer loads the reply,
 * resolves the method index and picks the next number. m_selectedMethodIndex, set by the method
 * read or by the SelectedCalcMethodId setter, decides which subgroup tasks are read, reported on
 * and counted.
 */
using System;
using System.Collections.Generic;
namespace GALDELIX.DataIO {
	///<summary>Процедура чтения параметров поверки по хроматографическому (газовому) методу
	/// 
	///</summary>
	internal class HPTask_ReadGasMix_v2:HighPriorityTask {
		//переменные набора для чтения каждогго из вариантов расчёта
		IList<SubGroupReadTask >[] m_AllSubGroups_ReadTasks;
		///<summary>Доступные для выбора методы расчёта (код метода и его описание в кодировке UI)
		///</summary>
		KeyValuePair<string ,string >[] m_AvailableCalculators;
		///<summary>Переменные для всех доступных методов расчёта
		///</summary>
		IList<ASlaveVariable>[] m_AllMethodProperties;

		///<summary>Переменная выбранного метода
		///</summary>
		ASlaveVariable m_SelectedMethod;

		///<summary>То, что указал пользователь при выборе процедуры
		///</summary>
		string m_UserSelectedMethod=null ;

		/// <summary>
		/// Index into m_AvailableCalculators and the parallel per-calculator arrays; -1 means no
		/// method resolved yet.
		/// </summary>
		int m_selectedMethodIndex =-1;

		///<summary>Выбранный расчётный метод
		///</summary>
		public string SelectedCalcMethodId {
			get {
				// A value set by the user takes precedence over the value loaded from the device.
				if (m_UserSelectedMethod != null) return m_UserSelectedMethod;
				return (m_SelectedMethod != null && m_SelectedMethod.IsLoaded) ? m_SelectedMethod.GetFormattedValue () : null;
			}
			set {
				m_UserSelectedMethod = value;
				m_selectedMethodIndex =-1;
				// Linear search on Value for the first match; if nothing matches, the index stays
				// -1, so MethodProperties returns null and no subgroups are read.
				for(int rdC =0;m_selectedMethodIndex <0 && rdC <m_AvailableCalculators.Length ;rdC ++){
					if(m_AvailableCalculators[rdC].Value ==value)m_selectedMethodIndex =rdC ;
				}
			}
		}
		/// <summary>
		/// Selected Method Name
		/// </summary>
		public string SelectedCalcMethodName {
			get {
				if (m_AvailableCalculators != null) {
					string toRet =null;
					string methodId =this.SelectedCalcMethodId ;
					// Unlike SelectedCalcMethodId, a method loaded from the device here overrides
					// the user's choice; the returned name is the Key of the first entry whose
					// Value equals that id.
					if(m_SelectedMethod !=null && m_SelectedMethod.IsLoaded ){
						methodId = m_SelectedMethod .GetFormattedValue() ;
					}
					if (methodId!=null){
						for(int rdC =0;toRet==null  && rdC <m_AvailableCalculators.Length ;rdC ++){
							if(m_AvailableCalculators[rdC].Value ==methodId)toRet =m_AvailableCalculators[rdC].Key ;
						}
					}
					return toRet ;
				}
				return null;
			}
		}

		///<summary>Параметры выбранного метода расчёта
		///</summary>
		public IList<ASlaveVariable> MethodProperties {
			get {
				if (m_selectedMethodIndex <0 ) return null;
				return this.m_AllMethodProperties [m_selectedMethodIndex ];
			}
		}

		internal override TransactionResult LastTransactionResult {
			set {
				m_LastTransactionResult = value;
				// The result is passed on only to the variables of the selected method's
				// subgroups; other calculators' variables keep their state.
				if (this.m_selectedMethodIndex >=0){
					if (m_AllSubGroups_ReadTasks!=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ]!=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count >0){
						for(int rdC= 0;rdC < m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count;rdC ++){
							m_AllSubGroups_ReadTasks[m_selectedMethodIndex ][rdC ].SetTransactionResultForVariables (value,null );
						}
					}
				}
			}
		}

		internal override string LastTrResultTxt {
			set {
				m_LastTrResultTxt = value;
				if (this.m_selectedMethodIndex >=0){
					if (m_AllSubGroups_ReadTasks!=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ]!=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count >0){
						for(int rdC= 0;rdC < m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count;rdC ++){
							m_AllSubGroups_ReadTasks[m_selectedMethodIndex ][rdC ].SetTransactionResultForVariables (this.m_LastTransactionResult ,value );
						}
					}
				}
			}
		}

		///<summary>Все переменные вычитаны
		///</summary>
		public bool AllVariablesIsReaded {
			get {
				int undone =0;
				// No resolved method counts as unfinished; a method whose subgroup list is null
				// counts as fully read.
				if (m_selectedMethodIndex <0 ) {
					undone++;
				}
				if (m_selectedMethodIndex >=0){
					if (m_AllSubGroups_ReadTasks!=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ]!=null){
						for (int rtC=0;rtC<m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count ;rtC ++){
							if (!m_AllSubGroups_ReadTasks[m_selectedMethodIndex ][rtC ].AllVarsIsDone) undone ++;
						}
					}
				}
				return undone ==0;
			}
		}

		public HPTask_ReadGasMix_v2(SlaveDevice_v3 slaveRef,IHasGasMix_v2 iGasMix,string passwordStr,TransactionBeginEventDLG trBeginCallback,TransactionDoneEventDLG trDoneCallback,object tag):base(slaveRef,tag,trBeginCallback,trDoneCallback ) {
			// Standard begin/done reporting is turned off for this task.
			this.EnableStandartReport_TrBegin =false;
			this.EnableStandartReport_TrDone=false;
			this.m_PasswordStr =passwordStr ;
			this.m_PwdVar =iGasMix .PasswordVariableRef ;
			this.m_SelectedMethod=iGasMix .SelectedCalculatorIdVariableRef ;//метод расчёта
			this.m_AvailableCalculators=iGasMix .AvailableCalculators ;//доступные в данном исполнении калькуляторы
			if (this.m_AvailableCalculators !=null){
				m_AllSubGroups_ReadTasks=new IList<SubGroupReadTask >[m_AvailableCalculators .Length ];
				m_AllMethodProperties =new IList<ASlaveVariable >[m_AvailableCalculators .Length ];
				for (int calcC=0;calcC <m_AvailableCalculators .Length ; calcC++){
					m_AllMethodProperties [calcC]=iGasMix .GetVariables_ByCalcId(m_AvailableCalculators [calcC].Value );
					// A calculator with no variables keeps a null subgroup entry, which later
					// steps treat as nothing to read.
					if (m_AllMethodProperties[calcC]!=null){
						m_AllSubGroups_ReadTasks[calcC ]= SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, m_AllMethodProperties[calcC]);
					}
				}
			}
		}
		///<summary>Сбрасывает выбранный метод и все параметры
		///</summary>
		public void Reset(){
			this.m_UserSelectedMethod =null;
			this.m_selectedMethodIndex =-1;
			// Only variables and the user choice are reset; the subgroup task lists built in the
			// constructor are kept.
			if (this.m_SelectedMethod!=null ) m_SelectedMethod .Reset ();
			if(this.m_AllMethodProperties !=null ){
				for(int calcC=0;calcC <m_AllMethodProperties .Length ;calcC ++){
					if (this.m_AllMethodProperties [calcC]==null) continue;
					for(int rdC =0;rdC <this.m_AllMethodProperties [calcC].Count ;rdC ++)this.m_AllMethodProperties [calcC][rdC ].Reset ();
				}
			}
		}

		internal override int? MaxTransactionsCount{
			get{
				int maxSubs =0;
				if (this.m_AllSubGroups_ReadTasks !=null ){
					// The method is not known before reading, so the largest subgroup count across
					// all calculators is used. Example: password and method variables present,
					// subgroup counts 3 and 5, gives 1+1+5 = 7.
					for (int rdC=0;rdC <m_AllSubGroups_ReadTasks.Length  ;rdC++ ){
						if (m_AllSubGroups_ReadTasks[rdC ]!=null && m_AllSubGroups_ReadTasks[rdC].Count >maxSubs ) maxSubs =m_AllSubGroups_ReadTasks[rdC].Count ;
					}
				}
				return (this.m_PwdVar ==null? 0:1)//запись пароля
					+(this.m_SelectedMethod==null?0:1)//чтение метода расчёта
					 +maxSubs ;//число групп с параметрами
			}
		}

		public override int  WriteCommandToSndBuf (long globalTickMS,ref int trNumber,byte[] sndBuf,out int _MaxWaitAnswer_MS,out int _FirstAnswerBlockSize,out string trDescr){
			trDescr =null;
			_MaxWaitAnswer_MS = base.TaskSource.IOTimings.MaxWaitAnswer_MS;
			int adu_Len =0;
			_FirstAnswerBlockSize =0;
			// Step 0 writes the password, step 1 reads the selected method, steps 2 and up read
			// subgroup trNumber-2.
			if (trNumber <0) trNumber =0;

			if (this.m_PasswordStr ==null || this.m_PwdVar ==null ){
				// Without a password or password variable, step 0 is skipped.
				if (trNumber ==0) trNumber ++;
			}

			if (trNumber ==0 ){
				adu_Len =TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
				trDescr ="Запись пароля...";
			}else{
				// Step 1 is skipped when there is no method variable or the index is already
				// known, for example set by the user or forced when only one calculator exists.
				if (m_SelectedMethod==null || m_selectedMethodIndex >=0){//если данных нет или метод определён, то идём дальше по калибровочным подгруппам
					if (trNumber  ==1) trNumber ++;//идём дальше
				}
				if (trNumber ==1 ){//прочитаем сначала свойство - "Выбранная процедура расчёта"
					if (TaskSource.MakeADU_ForUpdateObject(globalTickMS,sndBuf,ref adu_Len,ref _MaxWaitAnswer_MS,  ref _FirstAnswerBlockSize,m_SelectedMethod)){
						trDescr ="Чтение выбранного метода расчёта...";
					}else{
						trDescr ="Ошибка при формировании запроса на чтение выбранного метода расчёта";
						adu_Len =0;
					}
				}else if (m_selectedMethodIndex >=0 && m_AllSubGroups_ReadTasks !=null && m_AllSubGroups_ReadTasks[m_selectedMethodIndex ]!=null &&  trNumber <2+m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count  ){//здесь - идёт чтение 
					if (!TaskSource.MakeADU_ForUpdateObject (globalTickMS ,sndBuf ,ref adu_Len ,ref _MaxWaitAnswer_MS ,ref _FirstAnswerBlockSize,m_AllSubGroups_ReadTasks[m_selectedMethodIndex ][trNumber -2] )){
						adu_Len =0;
					}else{
						// The shown number is 1-based: trNumber 2 gives "subgroup 1 of N".
						trDescr =string.Format ("Чтение подгруппы {0} из {1}",trNumber -1,m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count );
					}
				}
			}

			// A request that could not be built is returned as -1 instead of 0.
			if(adu_Len ==0)adu_Len =-1;
			return adu_Len;
		}

		
		public override TransactionResult ProcessAnswer(long globalTickMS,ref int newTrNumber,byte[] sndBuf,int sendedBytes,byte[] rcvBuf,int receivedBytes){
			TransactionResult toRet =TransactionResult.Undefined ;
			// This NoAnswer is kept only if none of the branches below overwrites it.
			if (receivedBytes ==0 && sendedBytes !=0 )toRet =TransactionResult.NoAnswer ;
			
			if (newTrNumber ==0 ){//сюда мы попадаем только после записи пароля
				toRet =TaskSource.LoadDataFromBuf_TSAFE (this.m_PwdVar,globalTickMS, sndBuf,sendedBytes, true,rcvBuf,receivedBytes);//доверяем чек-сумме
				if (toRet ==TransactionResult.ProtocolException ) newTrNumber =-1;//если неправильного пароля - сообщается ошибка
			}else if (newTrNumber==1 ){
				// Cleared before loading so a previous match cannot survive a new unknown value.
				m_selectedMethodIndex =-1;
				toRet =TaskSource.LoadDataFromBuf_TSAFE (this.m_SelectedMethod,globalTickMS, sndBuf,sendedBytes, true,rcvBuf,receivedBytes);//доверяем чек-сумме
				if (toRet ==TransactionResult.Done  && m_SelectedMethod .IsLoaded ){
					string tmpMethodStr =m_SelectedMethod .GetFormattedValue ();
					for (int rdC=0;rdC <m_AvailableCalculators .Length ;rdC ++){
						if (m_AvailableCalculators[rdC].Value ==tmpMethodStr){
							m_selectedMethodIndex =rdC ;
							break;
						}
					}
				}
			}else if (m_selectedMethodIndex >=0 && m_AllSubGroups_ReadTasks !=null && newTrNumber <2+m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count){
				toRet =TaskSource.LoadDataFromBuf_TSAFE (m_AllSubGroups_ReadTasks[m_selectedMethodIndex ][newTrNumber -2],globalTickMS, sndBuf,sendedBytes, true,rcvBuf,receivedBytes);//доверяем чек-сумме
			}

			// Success clears the retry counter; a single calculator is chosen automatically even
			// if the method could not be matched.
			if (toRet ==TransactionResult.Done){
				this.m_retryCnt =0;
				if (m_selectedMethodIndex <0 && m_AvailableCalculators.Length ==1) m_selectedMethodIndex=0;
				// After the password step, go to step 1 even if the index is already known;
				// WriteCommandToSndBuf then moves past it.
				if (newTrNumber ==0) newTrNumber ++;
				else if (m_selectedMethodIndex <0){
					newTrNumber =-1;
					toRet =TransactionResult .ServerError;
					// The index is -1 here, so the LastTrResultTxt setter only stores the text and
					// touches no variables.
					LastTrResultTxt ="Неизвестный метод расчёта #"+m_SelectedMethod .GetFormattedValue();
				}
				else if (m_AllSubGroups_ReadTasks[m_selectedMethodIndex ]==null || newTrNumber ==m_AllSubGroups_ReadTasks[m_selectedMethodIndex ].Count +1) newTrNumber =-1;
				else newTrNumber ++;
			}else if (toRet !=TransactionResult.Undefined ){
				m_retryCnt ++;
				// Two failed results in a row without a success in between end the task; otherwise
				// newTrNumber is left as it is.
				if (m_retryCnt >=2){
					newTrNumber =-1;
				}
			}
			return toRet ;
		}

	}
}
