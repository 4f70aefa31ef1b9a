namespace Editor.Domain.EditorDB
{
    // 账户库的表名与改名的列(模型属性 → 列); 其余列与模型属性同名, 见 Editor.BLL 的 Schema\EditorDB.sql

    public static class JW_Account
    {
        public const string TableName = "JW_Account";
        public const string FN_ID = "AccountID";
    }

    public static class JW_Plan
    {
        public const string TableName = "JW_Plan";
        public const string FN_ID = "PlanID";
        public const string PlanName = "PlanName";
    }

    public static class JW_Group
    {
        public const string TableName = "JW_Group";
        public const string FN_ID = "GroupID";
        public const string GroupName = "GroupName";
    }

    public static class JW_Keyword
    {
        public const string TableName = "JW_Keyword";
        public const string FN_ID = "KeywordID";
        public const string KW = "KW";
    }

    public static class JW_Idea
    {
        public const string TableName = "JW_Idea";
        public const string FN_ID = "IdeaID";
        public const string IdeaFeature = "IdeaFeature";
        public const string IdeaDetail = "IdeaDetail";
        public const string IdeaSummed = "IdeaSummed";
    }

    public static class JW_Sublink
    {
        public const string TableName = "JW_Sublink";
        public const string FN_ID = "SublinkID";
        public const string SubName = "SubName";
    }

    public static class JW_Phone
    {
        public const string TableName = "JW_Phone";
        public const string FN_ID = "PhoneID";
        public const string Terminal = "Terminal";
    }

    public static class JW_FengWu
    {
        public const string TableName = "JW_FengWu";
        public const string FN_ID = "FengWuID";
    }

    /// <summary>
    /// 否定词: 词与其UUID(计划/推广组的否定词列保存UUID)
    /// </summary>
    public static class JW_NegativeWord
    {
        public const string TableName = "JW_NegativeWord";
    }
}

namespace Editor.Domain.EditorDB
{
    /// <summary>
    /// 子链的字段名(校验结果 ValidResult.ColumnName)
    /// </summary>
    public static class DDSublink
    {
        public const string Description = "Desc";
        public const string DescriptionURL = "DescUrl";
    }
}
