using System.ComponentModel;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Компоненты газовой смеси. Описание - это имя переменной прибора (по нему компонент ищется
    /// обратно, GetGasComponentIdByName), поэтому тексты те же, что в таблицах приборов.
    /// Порядок значений - порядок строк в окне калькуляторов (кнопки тестовых смесей заполняют
    /// строки по номеру): как в таблице AGA8-92DC, затем остальные компоненты.
    /// </summary>
    public enum GasMixComponentsEnum_VK
    {
        NotSet = 0,
        [Description("Метан")]
        Метан,
        [Description("Этан")]
        Этан,
        [Description("Пропан")]
        Пропан,
        [Description("н-Бутан")]
        Н_Бутан,
        [Description("Изобутан")]
        И_Бутан,
        [Description("Азот")]
        Азот,
        [Description("Диоксид углерода")]
        ДиоксидУглерода,
        [Description("Сероводород")]
        Сероводород,
        [Description("н-Пентан")]
        Н_Пентан,
        [Description("Изопентан")]
        И_Пентан,
        [Description("н-Гексан")]
        Н_Гексан,
        [Description("н-Гептан")]
        Н_Гептан,
        [Description("н-Октан")]
        Н_Октан,
        [Description("Гелий")]
        Гелий,
        [Description("Монооксид углерода")]
        МоноксидУглерода,
        [Description("Кислород")]
        Кислород,
        [Description("Аргон")]
        Аргон,
        [Description("Вода")]
        Вода,
        [Description("н-Нонан")]
        Н_Нонан,
        [Description("н-Декан")]
        Н_Декан,
        [Description("Водород")]
        Водород,
        [Description("Неопентан")]
        Неопентан,
        [Description("Аммиак")]
        Аммиак,
        [Description("Ацетилен")]
        Ацетилен,
        [Description("Этилен")]
        Этилен,
        [Description("Пропилен")]
        Пропилен,
    }
}
