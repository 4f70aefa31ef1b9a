using System.Collections.Generic;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.GardeLio;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 子链: 校验
    /// </summary>
    public partial class BSublink
    {
        /// <summary>
        /// 校验(只查给定的列, null 为全部列; 出价只在 aCheckPrice 时查), 返回错误
        /// </summary>
        public static List<ValidResult> ToValid(DBKey aKey, MSublink aModel, List<string> aColumns = null, bool aCheckPrice = true)
        {
            return ItemValidate.Validate(aModel, aColumns, aCheckPrice);
        }
    }
}
