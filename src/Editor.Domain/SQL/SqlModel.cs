using System.Collections.Generic;
using Editor.Domain.SQL.Enum;

namespace Editor.Domain.SQL.Model
{
    /// <summary>
    /// SQL 条件: 列 + 运算符 + 值; Search 为 Default 时是一组括号内的条件(Wheres)
    /// Like / NotLike 的值中 "/*" 与 "*/" 是通配符(由数据层换成 %)
    /// </summary>
    public class SqlWhere
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// 与前一条件的连接符
        /// </summary>
        public ESqlConnectionSign Connection { get; set; }

        public ESqlSearchSign Search { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// 自定义SQL / 子查询(Search 为 Custom / NotExists 时)
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 括号内的条件
        /// </summary>
        public List<SqlWhere> Wheres { get; set; }
    }

    /// <summary>
    /// SQL 排序
    /// </summary>
    public class SqlSort
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public ESqlOrder Order { get; set; }
    }

    /// <summary>
    /// SQL 查询列
    /// </summary>
    public class SqlColumn
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }

    /// <summary>
    /// SQL 分组
    /// </summary>
    public class SqlGroup
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }
}
