// Stands in for ChartElement, ChartNamedElement and the element collections of
// System.Windows.Forms.DataVisualization.Charting: owner tracking (a change repaints the chart),
// look-up by name, default names, SuspendUpdates/ResumeUpdates.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.ObjectModel;

    public abstract class ChartElement
    {
        // The collection owner this element was added to: another element or the Chart.
        internal object m_Owner;

        public object Tag { get; set; }

        internal Chart Chart { get { return S_ChartOf(m_Owner); } }

        internal static Chart S_ChartOf(object _owner)
        {
            while (_owner is ChartElement)
            { _owner = ((ChartElement)_owner).m_Owner; }
            return _owner as Chart;
        }

        internal void Invalidate()
        {
            Chart v_Chart = this.Chart;
            if (v_Chart != null)
            { v_Chart.InvalidateChart(); }
        }

        internal void Set<T>(ref T _field, T _value)
        {
            _field = _value;
            this.Invalidate();
        }
    }

    public abstract class ChartNamedElement : ChartElement
    {
        private string m_Name = string.Empty;

        /// <summary>
        /// Renaming does not check for a name already used in the same collection in this stub,
        /// unlike the library, which throws ArgumentException.
        /// </summary>
        public string Name { get { return m_Name; } set { Set(ref m_Name, value ?? string.Empty); } }
    }

    public class ChartElementCollection<T> : Collection<T> where T : ChartElement
    {
        internal readonly object m_Owner;

        internal ChartElementCollection(object _owner)
        {
            m_Owner = _owner;
        }

        public void SuspendUpdates()
        {
            Chart v_Chart = ChartElement.S_ChartOf(m_Owner);
            if (v_Chart != null)
            { v_Chart.m_SuspendCount++; }
        }

        public void ResumeUpdates()
        {
            Chart v_Chart = ChartElement.S_ChartOf(m_Owner);
            if (v_Chart != null && v_Chart.m_SuspendCount > 0)
            {
                v_Chart.m_SuspendCount--;
                v_Chart.InvalidateChart();
            }
        }

        protected override void InsertItem(int _index, T _item)
        {
            _item.m_Owner = m_Owner;
            base.InsertItem(_index, _item);
            this.Changed();
        }

        protected override void SetItem(int _index, T _item)
        {
            _item.m_Owner = m_Owner;
            base.SetItem(_index, _item);
            this.Changed();
        }

        protected override void RemoveItem(int _index)
        {
            this[_index].m_Owner = null;
            base.RemoveItem(_index);
            this.Changed();
        }

        protected override void ClearItems()
        {
            foreach (T v_Item in this)
            { v_Item.m_Owner = null; }
            base.ClearItems();
            this.Changed();
        }

        internal void Changed()
        {
            Chart v_Chart = ChartElement.S_ChartOf(m_Owner);
            if (v_Chart != null)
            { v_Chart.InvalidateChart(); }
        }
    }

    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        private readonly string m_NamePrefix;

        internal ChartNamedElementCollection(object _owner, string _namePrefix) : base(_owner)
        {
            m_NamePrefix = _namePrefix;
        }

        public T this[string _name]
        {
            get
            {
                int v_Index = this.IndexOf(_name);
                if (v_Index < 0)
                { throw new ArgumentException(String.Format("A chart element with the name '{0}' could not be found in the '{1}'.", _name, GetType().Name)); }
                return this[v_Index];
            }
        }

        public int IndexOf(string _name)
        {
            for (int v_Index = 0; v_Index < this.Count; v_Index++)
            {
                if (this[v_Index].Name == _name)
                { return v_Index; }
            }
            return -1;
        }

        protected override void InsertItem(int _index, T _item)
        {
            if (String.IsNullOrEmpty(_item.Name))
            {
                int v_Number = 1;
                while (this.IndexOf(m_NamePrefix + v_Number) >= 0)
                { v_Number++; }
                _item.Name = m_NamePrefix + v_Number;
            }
            else if (this.IndexOf(_item.Name) >= 0)
            { throw new ArgumentException(String.Format("A chart element with the name '{0}' already exists in the '{1}'.", _item.Name, GetType().Name)); }
            base.InsertItem(_index, _item);
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart _chart) : base(_chart, "ChartArea") { }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart _chart) : base(_chart, "Series") { }

        public Series Add(string _name)
        {
            Series v_Series = new Series(_name);
            this.Add(v_Series);
            return v_Series;
        }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart _chart) : base(_chart, "Legend") { }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection(Chart _chart) : base(_chart, "Title") { }
    }

    public class LegendCellColumnCollection : ChartNamedElementCollection<LegendCellColumn>
    {
        internal LegendCellColumnCollection(Legend _legend) : base(_legend, "Column") { }
    }

    public class StripLinesCollection : ChartElementCollection<StripLine>
    {
        internal StripLinesCollection(Axis _axis) : base(_axis) { }
    }

    public class CustomLabelsCollection : ChartElementCollection<CustomLabel>
    {
        internal CustomLabelsCollection(Axis _axis) : base(_axis) { }
    }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        internal DataPointCollection(Series _series) : base(_series) { }

        private Series Series { get { return (Series)m_Owner; } }

        public DataPoint Add(params double[] _y)
        {
            DataPoint v_Point = new DataPoint(0d, 0d);
            v_Point.YValues = this.MakeY(_y.Length, _i => _y[_i]);
            this.Add(v_Point);
            return v_Point;
        }

        public int AddXY(double _x, double _y)
        {
            this.Add(new DataPoint(_x, _y) { YValues = this.MakeY(1, _i => _y) });
            return this.Count - 1;
        }

        // A DateTime X is kept as an OLE date, and turns an automatic X value type into DateTime.
        public int AddXY(object _x, params object[] _y)
        {
            double v_X;
            if (_x is DateTime)
            {
                v_X = ((DateTime)_x).ToOADate();
                if (this.Series.XValueType == ChartValueType.Auto)
                { this.Series.XValueType = ChartValueType.DateTime; }
            }
            else
            { v_X = Convert.ToDouble(_x); }
            DataPoint v_Point = new DataPoint(v_X, 0d);
            v_Point.YValues = this.MakeY(_y.Length, _i => _y[_i] is DateTime ? ((DateTime)_y[_i]).ToOADate() : Convert.ToDouble(_y[_i]));
            this.Add(v_Point);
            return this.Count - 1;
        }

        // A point holds as many Y values as the series' YValuesPerPoint; missing ones are 0.
        private double[] MakeY(int _given, Func<int, double> _value)
        {
            double[] v_Y = new double[Math.Max(1, this.Series.YValuesPerPoint)];
            // Y values beyond YValuesPerPoint are dropped silently in this stub, while the
            // library's AddXY throws when given more Y values than YValuesPerPoint.
            for (int v_Index = 0; v_Index < Math.Min(_given, v_Y.Length); v_Index++)
            { v_Y[v_Index] = _value(v_Index); }
            return v_Y;
        }
    }
}
