/*
 * Holds column names for three hitline kinds as string constants whose values spell their own
 * identifiers; Quota and Time recur in every class with identical strings.
 */
namespace Report.Model.MHitline.ColumnName
{
    public class EAccountHitline
    {
        public const string AccountID = "AccountID";
        public const string Quota = "Quota";
        public const string Time = "Time";
    }

    public class EPlatformHitline
    {
        /// <summary>
        /// PlatType here and in EPlanHitline is the same string.
        /// </summary>
        public const string PlatType = "PlatType";
        public const string Quota = "Quota";
        public const string BudgetTips = "BudgetTips";
        public const string Time = "Time";
    }

    public class EPlanHitline
    {
        public const string PlanID = "PlanID";
        public const string PlatType = "PlatType";
        public const string Quota = "Quota";
        public const string Time = "Time";
    }

}
