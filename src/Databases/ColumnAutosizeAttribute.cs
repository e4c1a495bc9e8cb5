/*
 * Marks a property with the DataGridView column autosize mode to use for it; a property can carry
 * at most one such attribute.
 */
using System;

using System.Windows.Forms;

namespace Databases
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ColumnAutosizeAttribute : Attribute
    {
        public DataGridViewAutoSizeColumnMode AutosizeMode { get; set; }

        public ColumnAutosizeAttribute(DataGridViewAutoSizeColumnMode autosizeMode)
        {
            this.AutosizeMode = autosizeMode;
        }
    }
}
