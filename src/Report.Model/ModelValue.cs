using System;

namespace Report.Model
{
    /// <summary>
    /// 读取数据库值时的转换(DBNull/null 取默认值)
    /// </summary>
    internal static class ModelValue
    {
        internal static string ToStr(object aValue)
        {
            return aValue == null || aValue is DBNull ? string.Empty : aValue.ToString();
        }

        internal static DateTime ToDateTime(object aValue)
        {
            return aValue == null || aValue is DBNull ? DateTime.MinValue : Convert.ToDateTime(aValue);
        }

        internal static bool ToBool(object aValue)
        {
            return aValue != null && !(aValue is DBNull) && Convert.ToBoolean(aValue);
        }
    }
}
