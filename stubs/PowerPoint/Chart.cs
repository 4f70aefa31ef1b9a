// STAND-IN for the PowerPoint host's charts and their data sheet (see README: stubs/PowerPoint).
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Chart
    {
        private readonly Shape mShape;

        internal Chart(Shape aShape)
        {
            if (aShape.ChartCells == null) throw new InvalidOperationException("该形状不是图表");
            mShape = aShape;
        }

        public ChartData ChartData
        {
            get { return new ChartData(mShape.ChartCells); }
        }

        /// <summary>
        /// 图表显示的数据区域, 如 "Sheet1!A1:D8"
        /// </summary>
        public void SetSourceData(string Source)
        {
            mShape.ChartSource = Source;
        }
    }

    public class ChartData
    {
        private readonly Dictionary<string, string> mCells;

        internal ChartData(Dictionary<string, string> aCells)
        {
            mCells = aCells;
        }

        public void Activate()
        {
        }

        public Workbook Workbook
        {
            get { return new Workbook(mCells); }
        }
    }

    public class Workbook
    {
        internal Workbook(Dictionary<string, string> aCells)
        {
            Worksheets = new Sheets(new Worksheet(aCells));
        }

        public Sheets Worksheets { get; private set; }

        public void Close()
        {
        }
    }

    /// <summary>
    /// 工作表(从1开始; 图表的数据只有一张表)
    /// </summary>
    public class Sheets
    {
        private readonly Worksheet mSheet;

        internal Sheets(Worksheet aSheet)
        {
            mSheet = aSheet;
        }

        public Worksheet this[int Index]
        {
            get { return Index == 1 ? mSheet : throw new ArgumentOutOfRangeException(nameof(Index)); }
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<string, string> mCells;

        internal Worksheet(Dictionary<string, string> aCells)
        {
            mCells = aCells;
        }

        public Range get_Range(string Cell1)
        {
            return new Range(mCells, Cell1);
        }
    }

    public class Range
    {
        private readonly Dictionary<string, string> mCells;
        private readonly string mCell;

        internal Range(Dictionary<string, string> aCells, string aCell)
        {
            mCells = aCells;
            mCell = aCell;
        }

        public object Value2
        {
            get { return mCells.TryGetValue(mCell, out string aValue) ? aValue : null; }
            set { mCells[mCell] = Convert.ToString(value); }
        }
    }
}
