using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Отмечает класс типа переменной устройства (группа типов и описание).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class IsSlaveVariableType : Attribute
    {
        public VarTypeGroupsEnum Group { get; private set; }
        public string Description { get; private set; }

        public IsSlaveVariableType(VarTypeGroupsEnum _group, string _description)
        {
            Group = _group;
            Description = _description;
        }
    }
}
