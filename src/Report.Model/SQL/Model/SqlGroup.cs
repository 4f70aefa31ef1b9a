namespace Report.Model.SQL.Model
{
    /// <summary>
    /// SQL 分组
    /// </summary>
    public class SqlGroup
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }
}
