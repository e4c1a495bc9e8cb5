/*
 * Carries one variable's auto-update settings: an identifying short name or PNG image bytes, the
 * AutoUpdateAppEnum value it belongs to, an ordering key, an optional replacement format and an
 * enable flag.
 */
namespace GALDELIX.DataIO
{
    internal class SlaveVariable_AutoUpdateOptions
    {
        public readonly string ShortName;
        public byte[] PngImageBytes;

        public AutoUpdateAppEnum AutoUpdateApplicable;
        public int Order;
        public string NewFormat;
        /// <summary>
        /// Volatile, so a write from one thread is seen by reads on others without a lock; the copy
        /// constructor does not copy it, so copies start disabled.
        /// </summary>
        public volatile bool AutoUpdateEnabled;

        /// <summary>
        /// A null src leaves every field at its default. PngImageBytes is shared with src, not
        /// duplicated.
        /// </summary>
        public SlaveVariable_AutoUpdateOptions(SlaveVariable_AutoUpdateOptions src)
        {
            if (src != null)
            {
                ShortName = src.ShortName;
                PngImageBytes = src.PngImageBytes;
                AutoUpdateApplicable = src.AutoUpdateApplicable;
                Order = src.Order;
                NewFormat = src.NewFormat;
            }
        }

        /// <param name="_ShortName">Будет учитываться в качестве идентификатора (должно быть уникальным в пределах слейва)</param>
        public SlaveVariable_AutoUpdateOptions(string _ShortName, AutoUpdateAppEnum _AutoUpdateApplicable, string newFormat = null, int _Order = 0)
        {
            ShortName = _ShortName;
            AutoUpdateApplicable = _AutoUpdateApplicable;
            Order = _Order;
            NewFormat = newFormat;
        }

        /// <summary>
        /// Leaves ShortName null.
        /// </summary>
        public SlaveVariable_AutoUpdateOptions(byte[] _PngImageBytes, AutoUpdateAppEnum _AutoUpdateApplicable, string newFormat = null, int _Order = 0)
        {
            PngImageBytes = _PngImageBytes;
            AutoUpdateApplicable = _AutoUpdateApplicable;
            Order = _Order;
            NewFormat = newFormat;
        }


    }


}
