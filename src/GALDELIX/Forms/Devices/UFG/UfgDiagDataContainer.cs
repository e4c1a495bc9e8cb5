using System.Collections.Generic;

namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Оценки диагностических величин по ключам DiagSection2Index и итоговая оценка по ним.
    /// </summary>
    public class UfgDiagDataContainer
    {
        private readonly Dictionary<int, SingleValueProperties> m_Values = new Dictionary<int, SingleValueProperties>();

        /// <summary>
        /// Значение и оценка по уставке; без уставки строка убирается.
        /// </summary>
        public void SetSingleValue(int key, SetPoint sp, bool isVirtual)
        {
            if (sp == null)
            {
                m_Values.Remove(key);
                return;
            }
            m_Values[key] = new SingleValueProperties(sp.Value, sp.GetState(), isVirtual);
        }

        public void SetSingleValue(int key, double value, StateOfValueEnum state)
        {
            m_Values[key] = new SingleValueProperties(value, state, false);
        }

        /// <summary>
        /// null, если строка не задана.
        /// </summary>
        public SingleValueProperties GetSingleValueProps(int key)
        {
            SingleValueProperties res;
            return m_Values.TryGetValue(key, out res) ? res : null;
        }

        /// <summary>
        /// Худшая оценка: тревога (или отказ), затем предупреждение, затем норма; без оценённых
        /// строк - Off (нет данных).
        /// </summary>
        public StateOfValueEnum GetResultState()
        {
            bool hasWarning = false;
            bool hasOK = false;
            foreach (SingleValueProperties svp in m_Values.Values)
            {
                switch (svp.StateOfValue)
                {
                    case StateOfValueEnum.Alarm:
                    case StateOfValueEnum.Fail:
                        return StateOfValueEnum.Alarm;
                    case StateOfValueEnum.Warning:
                        hasWarning = true;
                        break;
                    case StateOfValueEnum.OK:
                    case StateOfValueEnum.On:
                        hasOK = true;
                        break;
                }
            }
            if (hasWarning)
                return StateOfValueEnum.Warning;
            return hasOK ? StateOfValueEnum.OK : StateOfValueEnum.Off;
        }
    }
}
