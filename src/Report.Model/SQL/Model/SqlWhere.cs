using System.Collections.Generic;
using Report.Model.SQL.Enum;

namespace Report.Model.SQL.Model
{
    /// <summary>
    /// SQL 条件: 列 + 运算符 + 值; Search 为 None 时是一组括号内的条件(Wheres)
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
        /// 值是另一列的列名
        /// </summary>
        public bool ValueIsColumn { get; set; }

        /// <summary>
        /// 自定义SQL / 子查询
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 括号内的条件
        /// </summary>
        public List<SqlWhere> Wheres { get; set; }
    }
}
