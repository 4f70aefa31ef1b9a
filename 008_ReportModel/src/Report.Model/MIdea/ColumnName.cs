/*
 * Lists the idea report's column names as string constants, each value identical to its
 * identifier.
 */
namespace Report.Model.MIdea.ColumnName
{
    public class EIdeaRpt
    {
        public const string IdeaID = "IdeaID";
        public const string IdeaTitle = "IdeaTitle";
        public const string IdeaDes1 = "IdeaDes1";
        public const string IdeaDes2 = "IdeaDes2";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        /// <summary>
        /// RDate onward reuse the strings declared under the same names in the keyword and plan
        /// classes, so these constants compare equal across reports.
        /// </summary>
        public const string RDate = "RDate";
        public const string RType = "RType";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCpc = "RCpc";
        public const string RCtr = "RCtr";
    }
}
