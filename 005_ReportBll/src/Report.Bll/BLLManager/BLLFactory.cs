/*
 * Holds one shared instance of each report data-access interface, created when the type is first
 * used and paired with its implementation from the Report.DataSqlite namespaces. BReportTask, for
 * instance, takes ReportTask from here and gets its connections through DBManager.DbCon. The
 * fields are public and writable, so any replacement must be made before dependents first read
 * them.
 */
using Report.DataInterface.Manager;
using Report.Model.Common;

using Report.DataSqlite.ReportDB.Common;
using Report.DataSqlite.ReportDB.Base;
using Report.DataSqlite.ReportDB.Local;

using Report.DataInterface.ReportDB.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.DataInterface.ReportDB.Local;
using Report.DataSqlite.Manager;

namespace Report.Bll.BLLManager
{
    public class BLLFactory
    {
        #region ReportDB

        #region ReportDB.Common

        public static IReportDay ReportDay = new DReportDay();

        public static IDBVersion DBVersion = new DDBVersion();

        #endregion


        #region  ReportDB.Base

        public static IIdeaRpt IdeaRpt = new DIdeaRpt();

        public static IAccountRpt AccountRpt = new DAccountRpt();

        public static IGroup Group = new DGroup();

        public static IAccountHitline AccountHitline = new DAccountHitline();

        public static IPlatformHitline PlatformHitline = new DPlatformHitline();

        public static IPlanHitline PlanHitline = new DPlanHitline();

        public static IInvalidClick InvalidClick = new DInvalidClick();

        public static IKeyword Keyword = new DKeyword();

        public static IPlan Plan = new DPlan();

        public static IQueryword Queryword = new DQueryword();

        public static IQuality Quality = new DQuality();

        public static IAccountRegion AccountRegion = new DAccountRegion();

        public static ICityReport CityReport = new DCityReport();

        #endregion

        #endregion
        public static IReportFile ReportFile = new DReportFile();

        /// <summary>
        /// BReportTask copies this reference into its own static field on first use, so reassigning
        /// ReportTask afterwards does not reach it.
        /// </summary>
        public static IReportTask ReportTask = new DReportTask();
        public static IReportAccount ReportAccount = new DReportAccount();


        /// <summary>
        /// Nested holder for the connection manager, which hands out a DbConnection for a DBKey,
        /// and the lock manager instance.
        /// </summary>
        public class DBManager
        {
            public static IDBConnManager DbCon = new DBConnManager();

            public static IDBLockManager DBLock = new DBLockManager();
        }
    }
}
