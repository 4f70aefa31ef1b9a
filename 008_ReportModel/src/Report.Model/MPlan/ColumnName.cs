/*
 * Declares the plan report's column names as string constants matching their identifiers; every
 * one also appears, with the same name and value, in the keyword and idea report classes.
 */
namespace Report.Model.MPlan.ColumnName
{
    public class EPlan
    {
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string RDate = "RDate";
        public const string RType = "RType";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
    }
}
