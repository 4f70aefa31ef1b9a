namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// SQL 排序方向(名称即 SQL 关键字)
    /// </summary>
    public enum ESqlOrder
    {
        ASC,
        DESC
    }
}
