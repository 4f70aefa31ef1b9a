using System.Collections.Generic;
using System.IO;
using Pro.QH360API.Common;
using Pro.ServicesAPI.Model.Data;
using Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.UpdateDB;
using Report.DataSqlite.Manager;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace QH360Enterprise.Tests.ReportBll
{
    /// <summary>
    /// the report tasks, the database upgrade at start, and the 360 credentials through the shell's account hook
    /// </summary>
    public class ReportClientTests : ReportBllTestBase
    {
        private static SqlWhere Where(string aColumn, object aValue)
        {
            return new SqlWhere { ColumnName = aColumn, Connection = ESqlConnectionSign.AND, Search = ESqlSearchSign.Equal, Value = aValue };
        }

        [Fact]
        public void ReportTasksAreInsertedUpdatedAndDeleted()
        {
            DBKey aKey = Key(EDBType.ReportClient);
            Assert.Equal(2, BReportTask.Insert(aKey, new List<MReportTask>
            {
                new MReportTask { TaskUuid = "t1", AccountID = 1, FileName = "a", TaskStatus = (int)ReportTaskState.Create },
                new MReportTask { TaskUuid = "t2", AccountID = 1, FileName = "b", TaskStatus = (int)ReportTaskState.Create }
            }));

            BReportTask.Update(aKey, new List<SqlWhere> { Where("TaskUuid", "t1") },
                new List<MReportTask> { new MReportTask { TaskStatus = (byte)ReportTaskState.Complete, Remark = "ok" } }, "TaskStatus", "Remark");
            BReportTask.Delete(aKey, new List<SqlWhere> { Where("TaskUuid", "t2") });

            MReportTask aTask = Assert.Single(BReportTask.GetList(aKey, null, null, null));
            Assert.Equal(("t1", (int)ReportTaskState.Complete, "ok", "a"), (aTask.TaskUuid, aTask.TaskStatus, aTask.Remark, aTask.FileName));
        }

        [Fact]
        public void DatabaseAt1000IsUpgradedTo1001()
        {
            // the plan and group databases exist at 1.0.0.0, the others were never opened
            BLLFactory.DBManager.DbCon.GetConn(Key(EDBType.Plan));
            BLLFactory.DBManager.DbCon.GetConn(Key(EDBType.Group));

            Assert.True(UpdateDBHelper.ToUpdateDB(new List<AccountViewModel> { new AccountViewModel { PlatformAccountID = long.Parse(Account), OutId = Account } }));

            Assert.Equal("1.0.0.1", Query(EDBType.Plan, "select DataBaseVer from DBVersion")[0][0]);
            Assert.Equal("1.0.0.0", Query(EDBType.Group, "select DataBaseVer from DBVersion")[0][0]);
            Assert.False(File.Exists(DBFileManager.GetDatabasePath(Key(EDBType.Keyword))));
        }

        [Fact]
        public void AuthHeaderComesThroughTheHook()
        {
            APIAuthHeader aHeader = AuthHeaderFactory.GetAuthHeaderByID(Account);
            Assert.Equal(("token-" + Account, Account), (aHeader.accessToken, aHeader.accountID));
            Assert.Equal(Account, AuthHeaderFactory.GetAuthHeaderByID(long.Parse(Account)).accountID);

            // the shell has not set its hook (yet): no header
            AccountManager.D_GetAccountByOID = null;
            Assert.Null(AuthHeaderFactory.GetAuthHeaderByID(Account));
        }
    }
}
