using System.Collections.Generic;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.GardeLio;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 推广组: 校验
    /// </summary>
    public partial class BGroup
    {
        /// <summary>
        /// 校验(只查给定的列, null 为全部列; 出价只在 aCheckPrice 时查), 返回错误
        /// </summary>
        public static List<ValidResult> ToValid(DBKey aKey, MGroup aModel, List<string> aColumns = null, bool aCheckPrice = true)
        {
            return ItemValidate.Validate(aModel, aColumns, aCheckPrice);
        }
    }
}
