using System;
using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 列表的增删通知(界面在启动时挂上): 数据库, 数据类型, UUID
    /// </summary>
    public static class GridIndexFactory
    {
        public static Action<DBKey, EDataType, List<long>> DataGridAddFun;

        public static Action<DBKey, EDataType, List<long>> DataGridDeleteFun;

        internal static void Add(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            if (DataGridAddFun != null && aUuids.Count > 0) DataGridAddFun(aKey, aType, aUuids);
        }

        internal static void Delete(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            if (DataGridDeleteFun != null && aUuids.Count > 0) DataGridDeleteFun(aKey, aType, aUuids);
        }
    }

    /// <summary>
    /// 树(计划/推广组)节点的增删改通知
    /// </summary>
    public static class TreeNodeFactory
    {
        public static Action<DBKey, TreeFactoryAddModel> TreeAddFun;

        public static Action<DBKey, long> TreeRemoveFun;

        public static Action<DBKey, TreeUpdateNameModel> TreeUpdateNameFun;

        public static Action<DBKey, TreeUpdatePauseModel> TreeUpdatePauseFun;
    }

    /// <summary>
    /// 树的编辑状态需要刷新(本地状态改变后)
    /// </summary>
    public static class TreeEditStatusHelper
    {
        public static Action<DBKey> TreeUpdateStatusFun;

        internal static void Update(DBKey aKey)
        {
            if (TreeUpdateStatusFun != null) TreeUpdateStatusFun(aKey);
        }
    }

    /// <summary>
    /// 树上选中的计划 / 推广组(界面提供)
    /// </summary>
    public static class TreeSelectStatusFactory
    {
        public static Func<DBKey, List<long>> GetSelectGroupFun;

        public static Func<DBKey, List<long>> GetSelectPlanFun;
    }
}
