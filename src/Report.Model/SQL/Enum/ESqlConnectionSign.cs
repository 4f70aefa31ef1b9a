namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// SQL 条件连接符(名称即 SQL 关键字); 第一个条件的连接符不写入SQL
    /// </summary>
    public enum ESqlConnectionSign
    {
        AND,
        OR,
        None
    }
}
