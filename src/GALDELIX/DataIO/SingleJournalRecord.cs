/*
 * Plain data holder for one device journal event: its number, level and event codes, time, name
 * and text, the parameter code with old and new value texts, a tag object and a settings-change
 * flag. Every field is public.
 */
using System;
using System.Linq.Expressions;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO
{
    internal class SingleJournalRecord
    {
        public uint EventNumber;
        public int? LevelCode;
        public int EventCode;
        public DateTime? EventDateTime;
        public int? ParamCode;
        public string EventName;
        public string EventText;
        public string ParamNewValue;
        public string ParamOldValue;
        public object VariableInfoTag;
        public bool IsEventOfChangeSettings;

        /// <summary>
        /// Each field gets its type's default, so a fresh record has no level, time or parameter.
        /// </summary>
        public SingleJournalRecord()
        {
            this.EventNumber = 0;
            this.LevelCode = null;
            this.EventCode = 0;
            this.EventDateTime = null;
            this.ParamCode = null;
            this.EventName = null;
            this.EventText = null;
            this.VariableInfoTag = null;
            this.ParamNewValue = null;
            this.ParamOldValue = null;
            IsEventOfChangeSettings = false;
        }
    }
}
