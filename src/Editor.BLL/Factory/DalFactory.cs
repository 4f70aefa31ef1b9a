using Editor.DalInterface;
using Editor.DalSQLite;
using Editor.Domain.EditorDB;
using Editor.Domain.EditorReport;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 编辑器数据层的入口: 账户库的连接与各表
    /// </summary>
    public static class DalFactory
    {
        public static class DBManager
        {
            public static readonly IDBConn DBConn = new DBConn();
        }

        public static class EditorDB
        {
            public static readonly DTable<MAccount> Account = new DTable<MAccount>(JW_Account.TableName, DTable<MAccount>.EntityDateFormat, "ID=" + JW_Account.FN_ID);

            public static readonly DTable<MPlan> Plan = new DTable<MPlan>(JW_Plan.TableName, DTable<MPlan>.EntityDateFormat, "ID=" + JW_Plan.FN_ID, "Name=" + JW_Plan.PlanName);

            public static readonly DTable<MGroup> Group = new DTable<MGroup>(JW_Group.TableName, DTable<MGroup>.EntityDateFormat, "ID=" + JW_Group.FN_ID, "Name=" + JW_Group.GroupName);

            public static readonly DTable<MKeyword> Keyword = new DTable<MKeyword>(JW_Keyword.TableName, DTable<MKeyword>.EntityDateFormat, "ID=" + JW_Keyword.FN_ID, "Word=" + JW_Keyword.KW);

            public static readonly DTable<MIdea> Idea = new DTable<MIdea>(JW_Idea.TableName, DTable<MIdea>.EntityDateFormat, "ID=" + JW_Idea.FN_ID,
                "Title=" + JW_Idea.IdeaFeature, "Desc1=" + JW_Idea.IdeaDetail, "Desc2=" + JW_Idea.IdeaSummed);

            public static readonly DTable<MSublink> Sublink = new DTable<MSublink>(JW_Sublink.TableName, DTable<MSublink>.EntityDateFormat, "ID=" + JW_Sublink.FN_ID, "Desc=" + JW_Sublink.SubName);

            public static readonly DTable<MPhone> Phone = new DTable<MPhone>(JW_Phone.TableName, DTable<MPhone>.EntityDateFormat, "ID=" + JW_Phone.FN_ID, "Num=" + JW_Phone.Terminal);

            public static readonly DTable<MFengWu> FengWu = new DTable<MFengWu>(JW_FengWu.TableName, DTable<MFengWu>.EntityDateFormat, "ID=" + JW_FengWu.FN_ID);
        }

        public static class EditorReport
        {
            public static readonly DTable<MReportCache> KeywordRpt = new DTable<MReportCache>("ReportCacheInfo", DTable<MReportCache>.ReportDateFormat);

            public static readonly DTable<MQuerywordRpt> QuerywordRpt = new DTable<MQuerywordRpt>("jw_queryword_report", DTable<MQuerywordRpt>.ReportDateFormat);

            public static readonly DTable<MRegionRpt> RegionRpt = new DTable<MRegionRpt>("JW_RegionRpt", DTable<MRegionRpt>.ReportDateFormat);
        }
    }
}
