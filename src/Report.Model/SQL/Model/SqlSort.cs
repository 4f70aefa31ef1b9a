using Report.Model.SQL.Enum;

namespace Report.Model.SQL.Model
{
    /// <summary>
    /// SQL 排序
    /// </summary>
    public class SqlSort
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public ESqlOrder Order { get; set; }
    }
}
