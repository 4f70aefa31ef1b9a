using System;
using System.Globalization;

namespace Pro.Common
{
    /// <summary>
    /// 类型转换(空值或无法转换时返回0)
    /// </summary>
    public static class MyConvert
    {
        /// <summary>
        /// 转为长整型
        /// </summary>
        public static long ToLong(this object aValue)
        {
            try
            {
                if (aValue == null || aValue is DBNull) return 0L;
                long _long;
                if (aValue is string && long.TryParse(((string)aValue).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out _long)) return _long;
                if (aValue is string) return (long)ToDouble(aValue);
                return Convert.ToInt64(aValue, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0L;
            }
        }

        /// <summary>
        /// 转为双精度
        /// </summary>
        public static double ToDouble(object aValue)
        {
            try
            {
                if (aValue == null || aValue is DBNull) return 0D;
                string _str = aValue as string;
                if (_str != null)
                {
                    double _value;
                    return double.TryParse(_str.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out _value) ? _value : 0D;
                }
                return Convert.ToDouble(aValue, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0D;
            }
        }
    }
}
