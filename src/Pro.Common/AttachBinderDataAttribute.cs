using System;
using System.Reflection;

namespace Pro.Common
{
    /// <summary>
    /// 枚举成员的显示文本
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AttachBinderDataAttribute : Attribute
    {
        public AttachBinderDataAttribute(string aData)
        {
            Data = aData;
        }

        public string Data { get; private set; }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// 取枚举成员的显示文本, 没有时返回成员名
        /// </summary>
        public static string GetAttachBinderData(this Enum aValue)
        {
            FieldInfo aField = aValue.GetType().GetField(aValue.ToString());
            AttachBinderDataAttribute aData = aField == null ? null : aField.GetCustomAttribute<AttachBinderDataAttribute>();
            return aData == null ? aValue.ToString() : aData.Data;
        }

        /// <summary>
        /// 文字键(统计用)的显示文本: 文字本身
        /// </summary>
        public static string GetAttachBinderData(this string aValue)
        {
            return aValue;
        }
    }
}
