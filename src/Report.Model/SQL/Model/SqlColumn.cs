namespace Report.Model.SQL.Model
{
    /// <summary>
    /// SQL 查询列
    /// </summary>
    public class SqlColumn
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }
}
