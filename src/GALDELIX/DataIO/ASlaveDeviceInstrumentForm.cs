/*
 * Attribute placed at most once on a form class that describes its tools menu entry. It holds the
 * target application, caption, tooltip, icon bytes and modality. Subclasses do not inherit it.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Отмечает окно-инструмент устройства (пункт меню "Инструменты").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class ASlaveDeviceInstrumentForm : Attribute
    {
        public SoftwareApplicationEnum Applicable { get; private set; }
        public string Name { get; private set; }
        public string ToolTip { get; private set; }
        public byte[] MenuIcon { get; private set; }
        public bool IsModal { get; private set; }

        /// <summary>
        /// Icon and modality are optional. Without them, MenuIcon is null and the form opens
        /// modelessly.
        /// </summary>
        public ASlaveDeviceInstrumentForm(SoftwareApplicationEnum _applicable, string _name, string _toolTip, byte[] _menuIcon = null, bool _isModal = false)
        {
            Applicable = _applicable;
            Name = _name;
            ToolTip = _toolTip;
            MenuIcon = _menuIcon;
            IsModal = _isModal;
        }
    }
}
