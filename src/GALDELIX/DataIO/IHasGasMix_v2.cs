/*
 * Devices with a gas composition: calculators are listed as string pairs. Variables and a
 * completeness check are looked up by calcId, password and selected-calculator variables are
 * exposed, and one task applies the edits.
 */
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство с компонентным составом газа (вычислители свойств газа, их переменные).
    /// </summary>
    internal interface IHasGasMix_v2
    {
        ASlaveVariable PasswordVariableRef { get; }
        ASlaveVariable SelectedCalculatorIdVariableRef { get; }
        KeyValuePair<string, string>[] AvailableCalculators { get; }
        IList<ASlaveVariable> GetVariables_ByCalcId(string calcId);
        bool IsFullParts(string calcId);
        HighPriorityTask GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag);
    }
}
