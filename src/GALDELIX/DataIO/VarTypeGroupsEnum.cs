/*
 * Groups of variable types. Other is 0, so a default value falls into Other.
 */
namespace GALDELIX.DataIO
{
    /// <summary>
    /// Группа типов переменных.
    /// </summary>
    public enum VarTypeGroupsEnum
    {
        Other = 0,
        Integers,
        Floats,
        Flags,
        Enums,
        Strings,
        DateAndTime,
        IPAddressOrEndPoint,
    }
}
