using System.Collections.Generic;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    /// <summary>
    /// 列表索引中的一行: 账户, 数据的UUID, 索引查询读出的列值(DataGridHelper.DataColumns)
    /// </summary>
    public class DataGridIndexData
    {
        public DataGridIndexData(DBKey aKey, long aUuid, List<object> aDatas)
        {
            Key = aKey;
            Uuid = aUuid;
            Datas = aDatas ?? new List<object>();
        }

        public DBKey Key { get; private set; }

        public long Uuid { get; private set; }

        public List<object> Datas { get; private set; }
    }
}
