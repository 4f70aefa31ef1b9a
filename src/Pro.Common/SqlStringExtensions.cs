using System;
using System.Globalization;

namespace Pro.Common
{
    /// <summary>
    /// SQL 字面值
    /// </summary>
    public static class SqlStringExtensions
    {
        /// <summary>
        /// 值的SQL写法(字符串/时间加单引号并转义, 数字按原样, null为NULL)
        /// </summary>
        public static string SqlStringGetValue(this object aValue)
        {
            if (aValue == null || aValue is DBNull) return "NULL";
            if (aValue is DateTime) return "'" + ((DateTime)aValue).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (aValue is bool) return (bool)aValue ? "1" : "0";
            if (aValue is Enum) return Convert.ToInt64(aValue).ToString(CultureInfo.InvariantCulture);
            IConvertible _num = aValue as IConvertible;
            if (_num != null && !(aValue is string) && !(aValue is char)) return _num.ToString(CultureInfo.InvariantCulture);
            return "'" + aValue.ToString().Replace("'", "''") + "'";
        }
    }
}
