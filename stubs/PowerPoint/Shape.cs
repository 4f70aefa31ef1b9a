// STAND-IN for the PowerPoint host's shapes (see README: stubs/PowerPoint): a text, a table or a chart whose data
// sheet is kept as cells ("B2" → value) with the source range the chart shows.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shape
    {
        public string Name { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// 表格的行(每行是各列的文本)
        /// </summary>
        public List<List<string>> Rows { get; set; }

        /// <summary>
        /// 图表的数据表
        /// </summary>
        public Dictionary<string, string> ChartCells { get; set; }

        public string ChartSource { get; set; }

        [JsonIgnore]
        public TextFrame TextFrame
        {
            get { return new TextFrame(() => Text, aValue => Text = aValue); }
        }

        [JsonIgnore]
        public Table Table
        {
            get { return new Table(Rows); }
        }

        [JsonIgnore]
        public Chart Chart
        {
            get { return new Chart(this); }
        }
    }

    public class TextFrame
    {
        internal TextFrame(Func<string> aGet, Action<string> aSet)
        {
            TextRange = new TextRange(aGet, aSet);
        }

        public TextRange TextRange { get; private set; }
    }

    public class TextRange
    {
        private readonly Func<string> mGet;
        private readonly Action<string> mSet;

        internal TextRange(Func<string> aGet, Action<string> aSet)
        {
            mGet = aGet;
            mSet = aSet;
        }

        public string Text
        {
            get { return mGet(); }
            set { mSet(value); }
        }
    }

    public class Table
    {
        private readonly List<List<string>> mRows;

        internal Table(List<List<string>> aRows)
        {
            mRows = aRows ?? throw new InvalidOperationException("该形状不是表格");
        }

        public Rows Rows
        {
            get { return new Rows(mRows); }
        }

        public Cell Cell(int Row, int Column)
        {
            List<string> aRow = mRows[Row - 1];
            return new Cell(new TextFrame(() => aRow[Column - 1], aValue => aRow[Column - 1] = aValue));
        }
    }

    public class Rows
    {
        private readonly List<List<string>> mRows;

        internal Rows(List<List<string>> aRows)
        {
            mRows = aRows;
        }

        public int Count
        {
            get { return mRows.Count; }
        }

        public Row this[int Index]
        {
            get { return new Row(mRows, mRows[Index - 1]); }
        }
    }

    public class Row
    {
        private readonly List<List<string>> mRows;
        private readonly List<string> mRow;

        internal Row(List<List<string>> aRows, List<string> aRow)
        {
            mRows = aRows;
            mRow = aRow;
        }

        public void Delete()
        {
            mRows.Remove(mRow);
        }
    }

    public class Cell
    {
        internal Cell(TextFrame aTextFrame)
        {
            Shape = new CellShape(aTextFrame);
        }

        public CellShape Shape { get; private set; }
    }

    /// <summary>
    /// 单元格里的文本
    /// </summary>
    public class CellShape
    {
        internal CellShape(TextFrame aTextFrame)
        {
            TextFrame = aTextFrame;
        }

        public TextFrame TextFrame { get; private set; }
    }
}
