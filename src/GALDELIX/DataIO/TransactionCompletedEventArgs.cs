/*
 * Event data for finished transactions. TransactionCompletedEventArgs adds the finish tick and
 * result to the begin data and renders the result as Russian text; AUTransactionCompletedEventArgs
 * stands alone and reports which auto-update areas a cycle refreshed by decoding a bit mask.
 */
using System;

namespace GALDELIX.DataIO
{
    internal class TransactionCompletedEventArgs : TransactionBeginEventArgs
    {
        public readonly long DoneTrTick;
        public readonly TransactionResult TrResult;
        public TransactionCompletedEventArgs(SlaveDevice_v3 _Target, long _BeginTrTick, long _DoneTrTick, TransactionResult _TrResult, object _TrObject)
            : base(_Target, _BeginTrTick, _TrObject)
        {
            DoneTrTick = _DoneTrTick;
            TrResult = _TrResult;
        }

        public string TrResult_Txt
        {
            get
            {
                // Starts from the enum name, so a result not listed below falls back to that name.
                string resultStr = TrResult.ToString();
                switch (TrResult)
                {
                    case TransactionResult.Undefined: resultStr = "Не определён"; break;
                    case TransactionResult.ChannelNotReady: resultStr = "Канал не готов"; break;
                    case TransactionResult.Done: resultStr = "Завершена"; break;
                    case TransactionResult.BadAnswer: resultStr = "Ответ повреждён"; break;
                    case TransactionResult.NoAnswer: resultStr = "Нет ответа"; break;
                    case TransactionResult.ProtocolException: resultStr = "Исключение на протокольном уровне"; break;
                    case TransactionResult.ProtocolError: resultStr = "Ошибка протокола"; break;
                    case TransactionResult.ServerError: resultStr = "Ошибка в сервере"; break;
                    case TransactionResult.TaskLifeTimeout: resultStr = "Время жизни задания закончилось"; break;
                    default:
                        break;
                }
                return resultStr;
            }
        }
    }


    /// <summary>
    /// Does not derive from TransactionBeginEventArgs or EventArgs, so it carries no TrObject.
    /// </summary>
    internal class AUTransactionCompletedEventArgs
    {
        public readonly SlaveDevice_v3 Target;
        public readonly long BeginTrTick;
        public readonly long DoneTrTick;
        public readonly DateTime LastUpdatedEndTime;
        public readonly TransactionResult LastTrResult;
        public readonly bool Updated_Data;
        public readonly bool Updated_Header;
        public readonly bool Updated_Trends;
        public readonly bool Updated_Users;

        public AUTransactionCompletedEventArgs(SlaveDevice_v3 _Target, long _BeginTrTick, long _DoneTrTick, DateTime _LastUpdatedEndTime, TransactionResult _LastTrResult, int groupsMask)
        {
            Target = _Target;
            LastUpdatedEndTime = _LastUpdatedEndTime;
            BeginTrTick = _BeginTrTick;
            DoneTrTick = _DoneTrTick;
            LastTrResult = _LastTrResult;
            // Each flag tests one AutoUpdateAppEnum bit of groupsMask: a mask with the MAIN_Data
            // and MAIN_Trends bits set yields Updated_Data and Updated_Trends true and the other
            // two false; bits outside these four are ignored.
            Updated_Data = (groupsMask & (int)AutoUpdateAppEnum.MAIN_Data) != 0;
            Updated_Header = (groupsMask & (int)AutoUpdateAppEnum.MAIN_Header) != 0;
            Updated_Trends = (groupsMask & (int)AutoUpdateAppEnum.MAIN_Trends) != 0;
            Updated_Users = (groupsMask & (int)AutoUpdateAppEnum.SPBOX_Users) != 0;

        }
    }
}
