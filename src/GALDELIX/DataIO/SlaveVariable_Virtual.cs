/*
 * Plain data holder for a variable's address, name, tooltip, formatted value and flags.
 */
namespace GALDELIX.DataIO
{
    internal class SlaveVariable_Virtual
    {
        public uint Address;
        public string Name;
        public string ToolTip;

        public string FormattedValue;
        public SpecialApplicableOfSlaveVar SpecialApplicable;




    }
}
