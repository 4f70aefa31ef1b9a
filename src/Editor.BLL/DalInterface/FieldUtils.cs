using Editor.Domain.EditorDB;

namespace Editor.DalInterface
{
    /// <summary>
    /// 树读取的列名
    /// </summary>
    public static class FieldUtils
    {
        public static class Plan
        {
            public const string TableName = JW_Plan.TableName;
            public const string UUID = "UUID";
            public const string PlanID = JW_Plan.FN_ID;
            public const string Title = JW_Plan.PlanName;
            public const string SortName = JW_Plan.PlanName;
            public const string PauseKeywords = "Pause";
            public const string EditStatus = "EditStatus";
        }

        public static class Group
        {
            public const string TableName = JW_Group.TableName;
            public const string UUID = "UUID";
            public const string GroupID = JW_Group.FN_ID;
            /// <summary>
            /// 所属计划的UUID
            /// </summary>
            public const string PlanID = "PlanUUID";
            public const string Title = JW_Group.GroupName;
            public const string Sort = JW_Group.GroupName;
            public const string PauseKeywords = "Pause";
            public const string EditStatus = "EditStatus";
        }
    }
}
