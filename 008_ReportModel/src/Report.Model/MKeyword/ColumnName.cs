/*
 * Defines the keyword report's column names as const strings; C# copies const values into the code
 * that uses them, so changing a value needs those consumers rebuilt.
 */
namespace Report.Model.MKeyword.ColumnName
{
    public class EKeyword
    {
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string KeywordID = "KeywordID";
        public const string KeywordName = "KeywordName";
        public const string RDate = "RDate";
        public const string RType = "RType";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
        /// <summary>
        /// RAvgPosition and RmAvgPosition differ by one letter and are separate column names.
        /// </summary>
        public const string RAvgPosition = "RAvgPosition";
        public const string RmAvgPosition = "RmAvgPosition";
    }
}
