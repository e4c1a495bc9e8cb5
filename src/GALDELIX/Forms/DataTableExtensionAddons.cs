using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Перенос выборок из локальной БД в DataTable и оформление столбцов таблицы на форме
    /// по атрибутам классов БД (DisplayName, Browsable, ColumnAutosize).
    /// </summary>
    internal static class DataTableExtensionAddons
    {
        /// <summary>
        /// Один столбец на каждое открытое свойство T (в порядке объявления), одна строка на элемент.
        /// </summary>
        internal static DataTable ConvertToDataTable<T>(this IEnumerable<T> _items)
        {
            DataTable result = new DataTable(typeof(T).Name);
            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo prop in props)
            {
                Type colType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                result.Columns.Add(prop.Name, colType);
            }

            foreach (T item in _items)
            {
                DataRow row = result.NewRow();
                foreach (PropertyInfo prop in props)
                {
                    row[prop.Name] = prop.GetValue(item, null) ?? DBNull.Value;
                }
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Показывает таблицу в гриде; каждому столбцу - заголовок, видимость и режим ширины
        /// от одноимённого свойства первого из типов списка, где такое свойство есть.
        /// </summary>
        internal static void FormatDataInResultsTable(DataGridView _dgv, DataTable _table, List<Type> _entityTypes)
        {
            _dgv.DataSource = _table;

            foreach (DataGridViewColumn column in _dgv.Columns)
            {
                PropertyInfo prop = _entityTypes.Select(t => t.GetProperty(column.DataPropertyName)).FirstOrDefault(p => p != null);
                if (prop == null)
                    continue;

                DisplayNameAttribute displayName = prop.GetCustomAttribute<DisplayNameAttribute>();
                if (displayName != null)
                    column.HeaderText = displayName.DisplayName;

                BrowsableAttribute browsable = prop.GetCustomAttribute<BrowsableAttribute>();
                column.Visible = (browsable == null) || browsable.Browsable;

                Databases.ColumnAutosizeAttribute autosize = prop.GetCustomAttribute<Databases.ColumnAutosizeAttribute>();
                column.AutoSizeMode = (autosize != null) ? autosize.AutosizeMode : DataGridViewAutoSizeColumnMode.Fill;
            }
        }
    }
}
