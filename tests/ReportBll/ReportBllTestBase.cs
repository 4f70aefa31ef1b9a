using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Pro.QH360API;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.ServicesAPI.Model.Data;
using Report.Bll.BLLManager;
using Report.Model.CommEnum;
using Report.Model.Common;

namespace QH360Enterprise.Tests.ReportBll
{
    /// <summary>
    /// a temporary data folder, one new 360 account whose store the test seeds, and the shell's account hook set by the
    /// test (as the report module's host sets it)
    /// </summary>
    public abstract class ReportBllTestBase : IDisposable
    {
        protected readonly string Account = new Random().Next(100000, 999999).ToString();

        protected ReportBllTestBase()
        {
            TestSettings.NewDataFolder();
            AccountManager.D_GetAccountByOID = aId => aId.ToString() == Account ? new AccountViewModel { PlatformAccountID = aId, OutId = Account, AccessToken = "token-" + Account } : null;
        }

        public void Dispose()
        {
            AccountManager.D_GetAccountByOID = null;
            AccountManager.D_GetReportPermission = null;
            foreach (EDBType aType in Enum.GetValues(typeof(EDBType)))
            {
                BLLFactory.DBManager.DbCon.CloseConn(Key(aType));
            }
        }

        protected DBKey Key(EDBType aType)
        {
            return new DBKey { DBType = aType, Key = Account };
        }

        protected TaskCommand Command()
        {
            return new TaskCommand(Key(EDBType.Account), "更新报告", null);
        }

        protected static ReportItem Row(DateTime aDate, string aType, double aCost, long aViews, long aClicks)
        {
            return new ReportItem { date = aDate, type = aType, totalCost = aCost, views = aViews, clicks = aClicks };
        }

        /// <summary>
        /// the rows the 360 platform holds for one report of the account
        /// </summary>
        protected void Seed(string aReport, IEnumerable<ReportItem> aRows)
        {
            QH360Store aStore = QH360Store.Load(Account);
            aStore.Reports[aReport] = aRows.ToList();
            aStore.Save(Account);
        }

        /// <summary>
        /// rows of a local report table, as SQL reads them
        /// </summary>
        protected List<object[]> Query(EDBType aType, string aSql)
        {
            List<object[]> aRows = new List<object[]>();
            DbCommand aComm = BLLFactory.Plan.GetCustomCommand(BLLFactory.DBManager.DbCon.GetConn(Key(aType)), aSql);
            using (DbDataReader aReader = aComm.ExecuteReader())
            {
                while (aReader.Read())
                {
                    object[] aValues = new object[aReader.FieldCount];
                    aReader.GetValues(aValues);
                    aRows.Add(aValues);
                }
            }
            return aRows;
        }
    }
}
