// STAND-IN for LiveCharts.Wpf's axis: its labels, label format and label step; the chart draws it.
using System;
using System.Collections.Generic;
using System.Windows;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 坐标轴
    /// </summary>
    public class Axis : FrameworkElement
    {
        private IList<string> _Labels;
        private Func<double, string> _LabelFormatter;

        internal event EventHandler Changed;

        public Axis()
        {
            Separator = new Separator();
        }

        /// <summary>
        /// 各点的标签(X 轴)
        /// </summary>
        public IList<string> Labels
        {
            get { return _Labels; }
            set { _Labels = value; OnChanged(); }
        }

        /// <summary>
        /// 值的格式(Y 轴)
        /// </summary>
        public Func<double, string> LabelFormatter
        {
            get { return _LabelFormatter; }
            set { _LabelFormatter = value; OnChanged(); }
        }

        public string Title { get; set; }

        public double LabelsRotation { get; set; }

        public Separator Separator { get; set; }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// 标签间隔: 每 Step 个点一个标签
    /// </summary>
    public class Separator
    {
        public double Step { get; set; }
    }
}
