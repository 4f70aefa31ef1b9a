/*
 * Names the invalid-click report's columns as string constants equal to their identifiers.
 */
namespace Report.Model.MInvalidClick.ColumnName
{
    public class EInvalidClick
    {
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string RDate = "RDate";
        public const string RType = "RType";
        /// <summary>
        /// Click measures here use Clicks and Invalid-prefixed names rather than the R-prefixed
        /// names of the other report classes.
        /// </summary>
        public const string Clicks = "Clicks";
        public const string InvalidClicks = "InvalidClicks";
        public const string InvalidCost = "InvalidCost";
        public const string InvalidCtr = "InvalidCtr";
    }
}
