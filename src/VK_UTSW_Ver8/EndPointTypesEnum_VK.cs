namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Вид конечной точки (подтипа устройства).
    /// </summary>
    internal enum EndPointTypesEnum_VK
    {
        /// <summary> Программируемая, с модемом </summary>
        ProgrammableWithModem,
        /// <summary> С фиксированными настройками </summary>
        FixedSettings,
    }
}
