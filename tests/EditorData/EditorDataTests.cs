using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.UpdateDB;
using Editor.DalSQLite;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.GardeLio;
using Pro.ServicesAPI.Model.Data;
using Xunit;

namespace QH360Enterprise.Tests.EditorData
{
    /// <summary>
    /// 编辑器的账户库: 建库, 添加与查询, 复制粘贴, 删除/恢复/删除后重新添加的本地状态, 否定词, 升级
    /// </summary>
    public class EditorDataTests
    {
        private static long mLastAccount = DateTime.Now.Ticks % 1000000000;

        #region 准备

        /// <summary>
        /// 新数据目录中的一个新账户(账户号各测试不同, 连接不共用)
        /// </summary>
        private static DBKey NewAccount(out long aAccountID)
        {
            TestSettings.NewDataFolder();
            aAccountID = Interlocked.Increment(ref mLastAccount);
            DBKey _key = new DBKey() { DBType = EDBType.Account, Key = aAccountID.ToString() };
            Assert.True(BAccount.InitAccountData(_key, aAccountID, "测试账户"));
            return _key;
        }

        private static long AddPlan(DBKey aKey, string aName)
        {
            MPlan _plan = new MPlan();
            BPlan.SetAddDefault(aKey, _plan);
            _plan.Name = aName;
            BPlan.UpdateRepeat(_plan);
            BPlan.UpdateBak(_plan);
            return BPlan.Add(null, aKey, new List<MPlan>() { _plan }).Single();
        }

        private static long AddGroup(DBKey aKey, long aPlan, string aName)
        {
            return BGroup.Add(null, aKey, new List<long>() { aPlan }, new List<MGroup>() { new MGroup() { Name = aName, Price = 1.5 } }).Single();
        }

        private static List<long> AddKeywords(DBKey aKey, long aGroup, params string[] aWords)
        {
            return BKeyword.Add(null, aKey, new List<long>() { aGroup }, aWords.Select(w => new MKeyword() { Word = w, MatchType = EMatchType.MatchExact, Price = 2 }).ToList());
        }

        /// <summary>
        /// 当作已下载的线上数据: 有线上ID, 未修改, 备份为当前内容
        /// </summary>
        private static void MakeOnline<T>(DBKey aKey, Editor.DalSQLite.DTable<T> aDal, long aUuid, long aID) where T : MBase, new()
        {
            DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            T _row = aDal.Select(_conn, new List<SqlWhere>() { aDal.GetWhereEqual(ESqlConnectionSign.And, "UUID", aUuid) }).Single();
            _row.ID = aID;
            _row.EditStatus = EEditStatus.None;
            _row.Bak = JsonHelper.SerializeObject(_row);
            aDal.Update(_conn, new T[] { _row });
        }

        /// <summary>
        /// 列表的索引查询所得的UUID
        /// </summary>
        private static List<long> GridUuids(Func<DBKey, GridReportFilter, List<SqlWhere>, List<SqlSort>, SqlColumn[], DbCommand> aCommand, DBKey aKey, params SqlWhere[] aWheres)
        {
            List<long> _uuids = new List<long>();
            using (DbCommand _comm = aCommand(aKey, new GridReportFilter(), aWheres.ToList(), new List<SqlSort>() { new SqlSort() { ColumnName = "UUID", Order = ESqlOrder.ASC } },
                new SqlColumn[] { new SqlColumn() { ColumnName = "UUID" } }))
            using (DbDataReader _reader = _comm.ExecuteReader())
            {
                while (_reader.Read()) _uuids.Add(_reader.GetInt64(0));
            }
            return _uuids;
        }

        #endregion

        [Fact]
        public void AccountDatabaseIsCreatedFromTheShippedSchemaOnOpen()
        {
            long _id;
            DBKey _key = NewAccount(out _id);

            Assert.True(File.Exists(DBConn.GetDatabasePath(_key)));
            DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(_key);
            Assert.Equal(DBSchema.CurrentVersion, DBSchema.GetVersion(_conn));
            List<string> _tables = DBSchema.GetTables(_conn);
            foreach (string _table in new[] { JW_Account.TableName, JW_Plan.TableName, JW_Group.TableName, JW_Keyword.TableName, JW_Idea.TableName,
                JW_Sublink.TableName, JW_Phone.TableName, JW_FengWu.TableName, JW_NegativeWord.TableName, "ReportCacheInfo", "jw_queryword_report", "JW_RegionRpt" })
            {
                Assert.Contains(_table, _tables);
            }

            //再次打开: 账户行不重复, 名称更新
            Assert.True(BAccount.InitAccountData(_key, _id, "改名账户"));
            Assert.Single(BEditorRows<MAccount>(_key, DalFactory.EditorDB.Account));
            Assert.Equal("改名账户", BAccount.GetByAccountID(_key, _id).Name);
        }

        private static List<T> BEditorRows<T>(DBKey aKey, Editor.DalSQLite.DTable<T> aDal) where T : new()
        {
            return aDal.Select(DalFactory.DBManager.DBConn.GetConn(aKey), null);
        }

        [Fact]
        public void AddedDataIsFoundByIndexAndByTheWheresFilterManagerBuilds()
        {
            long _id;
            DBKey _key = NewAccount(out _id);
            long _plan1 = AddPlan(_key, "手机计划");
            long _plan2 = AddPlan(_key, "电脑计划");
            long _group = AddGroup(_key, _plan1, "品牌词");
            long _group2 = AddGroup(_key, _plan2, "通用词");
            List<long> _words = AddKeywords(_key, _group, "苹果手机", "华为手机", "平板");
            AddKeywords(_key, _group2, "笔记本手机");
            long _idea = BIdea.Add(null, _key, new List<long>() { _group }, new List<MIdea>() { new MIdea() { Title = "手机大促", Desc1 = "正品", Desc2 = "包邮" } }).Single();

            //按索引读取: 列改名、枚举、时间、上级与本地状态
            MPlan _plan = BPlan.GetByIndex(_key, _plan1);
            Assert.Equal("手机计划", _plan.Name);
            Assert.Equal("all", _plan.Regions);
            Assert.Equal(DateTime.Today, _plan.StartDate);
            Assert.Equal(_plan1, _plan.PlanUUID);
            Assert.Equal(EEditStatus.Add, _plan.EditStatus);
            MKeyword _keyword = BKeyword.GetByIndex(_key, _words[1]);
            Assert.Equal("华为手机", _keyword.Word);
            Assert.Equal(EMatchType.MatchExact, _keyword.MatchType);
            Assert.Equal(_plan1, _keyword.PlanUUID);
            Assert.Equal(_group, _keyword.GroupUUID);
            Assert.Equal(0, _keyword.ID);
            Assert.Equal("正品", BIdea.GetByIndex(_key, _idea).Desc1);
            Assert.Equal("苹果手机", BKeyword.GetByIndex(_key, _words[0], new SqlColumn() { ColumnName = JW_Keyword.KW }).Word);
            Assert.Null(BKeyword.GetByIndex(_key, 987654321));

            //树上选中的计划/推广组
            Assert.Equal(_words, GridUuids(BKeyword.GridSelectIndexCommand, _key, BPlan.GetIndexSearchWhere(new List<long>() { _plan1 })));
            Assert.Equal(_words, GridUuids(BKeyword.GridSelectIndexCommand, _key, BGroup.GetIndexSearchWhere(new List<long>() { _group })));
            Assert.Equal(new List<long>() { _plan1 }, GridUuids(BPlan.GridSelectIndexCommand, _key, BPlan.GetIndexSearchWhere(new List<long>() { _plan1 })));
            Assert.Equal(new List<long>() { _idea }, GridUuids(BIdea.GridSelectIndexCommand, _key, BGroup.GetIndexSearchWhere(new List<long>() { _group })));

            //搜索框: 模糊("/*文字*/" 的 Like, 括号组内 OR) 与精确(EqualList), 和树的条件 AND
            SqlWhere _fuzzy = new SqlWhere() { Connection = ESqlConnectionSign.And, Search = ESqlSearchSign.None, Wheres = new List<SqlWhere>() };
            foreach (string _text in new[] { "手机", "平" })
            {
                _fuzzy.Wheres.Add(new SqlWhere() { Connection = ESqlConnectionSign.Or, TableName = JW_Keyword.TableName, ColumnName = "KW", Search = ESqlSearchSign.Like, Value = "/*" + _text + "*/" });
            }
            Assert.Equal(_words, GridUuids(BKeyword.GridSelectIndexCommand, _key, BGroup.GetIndexSearchWhere(new List<long>() { _group }), _fuzzy));
            Assert.Equal(4, GridUuids(BKeyword.GridSelectIndexCommand, _key, _fuzzy).Count);
            SqlWhere _accurate = new SqlWhere() { Connection = ESqlConnectionSign.And, Search = ESqlSearchSign.None, Wheres = new List<SqlWhere>()
            {
                new SqlWhere() { Connection = ESqlConnectionSign.And, TableName = JW_Keyword.TableName, ColumnName = "KW", Search = ESqlSearchSign.Contain, Value = new[] { "平板", "苹果手机" } }
            } };
            Assert.Equal(new List<long>() { _words[0], _words[2] }, GridUuids(BKeyword.GridSelectIndexCommand, _key, _accurate));
            //表头的时间范围(文本 'yyyy/MM/dd HH:mm:ss')
            SqlWhere _time = new SqlWhere() { Connection = ESqlConnectionSign.And, ColumnName = "EditTime", TableName = JW_Plan.TableName, Search = ESqlSearchSign.BetweenAnd,
                Value = new[] { DateTime.Now.AddHours(-1).ToString("yyyy/MM/dd HH:mm:ss"), DateTime.Now.AddHours(1).ToString("yyyy/MM/dd HH:mm:ss") } };
            Assert.Equal(2, GridUuids(BPlan.GridSelectIndexCommand, _key, _time).Count);
        }

        [Fact]
        public void TreeSearchWheresFilterPlansAndGroups()
        {
            long _id;
            DBKey _key = NewAccount(out _id);
            long _plan1 = AddPlan(_key, "品牌推广");
            long _plan2 = AddPlan(_key, "活动");
            long _group1 = AddGroup(_key, _plan1, "品牌A");
            long _group2 = AddGroup(_key, _plan2, "品牌B");
            BFengWu.Add(null, _key, new List<long>() { _group1 }, new List<MFengWu>() { new MFengWu() { FWType = EFWType.Guides, Content = "[]" } });
            MakeOnline(_key, DalFactory.EditorDB.Plan, _plan2, 7001);

            TreeViewSearchTask _task = new TreeViewSearchTask() { Key = _key };
            _task.Search[TreeViewSearchType.Name] = "品牌";
            Assert.Equal(new List<long>() { _plan1 }, BPlan.GetList(_key, BPlan.GetPlanSearchWheres(_task)).Select(p => p.UUID).ToList());
            Assert.Equal(2, BGroup.GetList(_key, BGroup.GetGroupSearchWheres(_task)).Count);

            //没有导航凤舞的推广组; 线上ID
            _task.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist() { ExistStatus = 0, Type = EDataType.FengWu, Tag = EFWType.Guides };
            Assert.Equal(new List<long>() { _group2 }, BGroup.GetList(_key, BGroup.GetGroupSearchWheres(_task)).Select(g => g.UUID).ToList());
            TreeViewSearchTask _byId = new TreeViewSearchTask() { Key = _key };
            _byId.Search[TreeViewSearchType.ID] = 7001L;
            Assert.Equal(new List<long>() { _plan2 }, BPlan.GetList(_key, BPlan.GetPlanSearchWheres(_byId)).Select(p => p.UUID).ToList());
        }

        [Fact]
        public void PasteOfAGroupIntoAnotherPlanAddsACopyWithItsData()
        {
            long _id;
            DBKey _key = NewAccount(out _id);
            long _planA = AddPlan(_key, "计划A");
            long _planB = AddPlan(_key, "计划B");
            long _group = AddGroup(_key, _planA, "推广组");
            List<long> _words = AddKeywords(_key, _group, "关键词1", "关键词2");
            MakeOnline(_key, DalFactory.EditorDB.Group, _group, 501);
            MakeOnline(_key, DalFactory.EditorDB.Keyword, _words[0], 601);
            List<long> _gridAdded = new List<long>();
            List<TreeFactoryAddModel> _treeAdded = new List<TreeFactoryAddModel>();
            GridIndexFactory.DataGridAddFun = (k, t, u) => { if (k.Key == _key.Key) _gridAdded.AddRange(u); };
            TreeNodeFactory.TreeAddFun = (k, m) => { if (k.Key == _key.Key) _treeAdded.Add(m); };
            try
            {
                //复制
                long _copy = BGroup.Paste(null, _key, _planB, new CopyCutPasteModel() { DataType = EDataType.Group, Indexs = new List<long>() { _group } }).Single();
                MGroup _new = BGroup.GetByIndex(_key, _copy);
                Assert.Equal("推广组", _new.Name);
                Assert.Equal(_planB, _new.PlanUUID);
                Assert.Equal(_copy, _new.GroupUUID);
                Assert.Equal(0, _new.ID);
                Assert.Equal(EEditStatus.Add, _new.EditStatus);
                List<MKeyword> _copied = BKeyword.GetList(_key, new List<SqlWhere>() { BGroup.GetIndexSearchWhere(new List<long>() { _copy }) });
                Assert.Equal(new[] { "关键词1", "关键词2" }, _copied.Select(k => k.Word).OrderBy(w => w).ToArray());
                Assert.All(_copied, k => { Assert.Equal(_planB, k.PlanUUID); Assert.Equal(0, k.ID); Assert.Equal(EEditStatus.Add, k.EditStatus); });
                Assert.Equal(EEditStatus.None, BGroup.GetByIndex(_key, _group).EditStatus);
                Assert.Equal(3, _gridAdded.Count);
                Assert.Equal(_planB, _treeAdded.Single().ParentIndex);

                //剪切: 线上的原数据标记删除, 本地新增的原数据删去
                BGroup.Paste(null, _key, _planB, new CopyCutPasteModel() { DataType = EDataType.Group, Indexs = new List<long>() { _group }, IsCut = true });
                Assert.Equal(EEditStatus.Delete, BGroup.GetByIndex(_key, _group).EditStatus);
                Assert.Equal(EEditStatus.Delete, BKeyword.GetByIndex(_key, _words[0]).EditStatus);
                Assert.Null(BKeyword.GetByIndex(_key, _words[1]));
                Assert.Equal(2, BGroup.GetList(_key, new List<SqlWhere>() { BPlan.GetIndexSearchWhere(new List<long>() { _planB }) }).Count);

                //关键词粘贴到推广组
                long _pasted = BKeyword.Paste(null, _key, _copy, new CopyCutPasteModel() { DataType = EDataType.Keyword, Indexs = new List<long>() { _words[0] } }).Single();
                Assert.Equal(_copy, BKeyword.GetByIndex(_key, _pasted).GroupUUID);
                //重复: 编辑面板显示的是重复自己的消息
                Assert.Equal("同一上级下已有内容相同的数据", ErrorManager.GetValidationResult(BKeyword.GetByIndex(_key, _pasted).RepeatStatus).Message);
            }
            finally
            {
                GridIndexFactory.DataGridAddFun = null;
                TreeNodeFactory.TreeAddFun = null;
            }
        }

        [Fact]
        public void DeleteRestoreAndDeleteReAddLeaveTheLocalStatusUploadReads()
        {
            long _id;
            DBKey _key = NewAccount(out _id);
            long _plan = AddPlan(_key, "计划");
            long _group = AddGroup(_key, _plan, "推广组");
            List<long> _words = AddKeywords(_key, _group, "线上词", "本地词");
            MakeOnline(_key, DalFactory.EditorDB.Plan, _plan, 11);
            MakeOnline(_key, DalFactory.EditorDB.Group, _group, 21);
            MakeOnline(_key, DalFactory.EditorDB.Keyword, _words[0], 31);
            List<long> _gridDeleted = new List<long>();
            GridIndexFactory.DataGridDeleteFun = (k, t, u) => { if (k.Key == _key.Key) _gridDeleted.AddRange(u); };
            try
            {
                //修改后为修改, 新增的仍为新增
                MKeyword _edit = BKeyword.GetByIndex(_key, _words[0]);
                _edit.Word = "改过的词";
                BKeyword.Update(_key, _edit);
                Assert.Equal(EEditStatus.Edit, BKeyword.GetByIndex(_key, _words[0]).EditStatus);
                MKeyword _local = BKeyword.GetByIndex(_key, _words[1]);
                BKeyword.Update(_key, _local);
                Assert.Equal(EEditStatus.Add, BKeyword.GetByIndex(_key, _words[1]).EditStatus);

                //删除计划: 线上的连同其下标记删除, 本地新增的删去
                Assert.True(BPlan.Delete(null, _key, new List<long>() { _plan }));
                Assert.Equal(EEditStatus.Delete, BPlan.GetByIndex(_key, _plan).EditStatus);
                Assert.Equal(EEditStatus.Delete, BGroup.GetByIndex(_key, _group).EditStatus);
                Assert.Equal(EEditStatus.Delete, BKeyword.GetByIndex(_key, _words[0]).EditStatus);
                Assert.Null(BKeyword.GetByIndex(_key, _words[1]));
                Assert.Equal(new List<long>() { _words[1] }, _gridDeleted);

                //恢复: 回到备份(下载时)的内容, 未修改
                Assert.True(BPlan.Restore(null, _key, new List<long>() { _plan }));
                Assert.Equal(EEditStatus.None, BPlan.GetByIndex(_key, _plan).EditStatus);
                Assert.Equal(EEditStatus.None, BGroup.GetByIndex(_key, _group).EditStatus);
                MKeyword _restored = BKeyword.GetByIndex(_key, _words[0]);
                Assert.Equal(EEditStatus.None, _restored.EditStatus);
                Assert.Equal("线上词", _restored.Word);
                Assert.Equal(31, _restored.ID);
                Assert.Equal(_group, _restored.GroupUUID);

                //删除后重新添加: 原词标记删除, 新词为新增、无线上ID
                long _readd = BKeyword.DeleteReAdd(null, _key, new List<long>() { _words[0] }).Single();
                Assert.Equal(EEditStatus.Delete, BKeyword.GetByIndex(_key, _words[0]).EditStatus);
                MKeyword _new = BKeyword.GetByIndex(_key, _readd);
                Assert.Equal("线上词", _new.Word);
                Assert.Equal(0, _new.ID);
                Assert.Equal(EEditStatus.Add, _new.EditStatus);
                Assert.Equal(_group, _new.GroupUUID);
                Assert.NotEqual(_words[0], _readd);
                //重复: 原词删除后新词不再重复, 原词恢复后又重复, 原词改为别的词后不再重复
                Assert.Equal(0, _new.RepeatStatus);
                Assert.True(BKeyword.Restore(null, _key, new List<long>() { _words[0] }));
                Assert.Equal(1090, BKeyword.GetByIndex(_key, _readd).RepeatStatus);
                Assert.True(BKeyword.EditWord(null, _key, new List<long>() { _words[0] }, "另一个词"));
                Assert.Equal(0, BKeyword.GetByIndex(_key, _readd).RepeatStatus);
            }
            finally
            {
                GridIndexFactory.DataGridDeleteFun = null;
            }
        }

        [Fact]
        public void NegativeWordsRoundTripThroughTheFactory()
        {
            long _id;
            DBKey _key = NewAccount(out _id);
            long _free = NegativeWordFactory.GetNegativeUUID(_key, " 免费 ");
            long _cheap = NegativeWordFactory.GetNegativeUUID(_key, "便宜");
            Assert.True(_free > 0);
            Assert.NotEqual(_free, _cheap);
            Assert.Equal(_free, NegativeWordFactory.GetNegativeUUID(_key, "免费"));
            Assert.Equal("免费", NegativeWordFactory.GetNegativeWord(_key, _free));

            //缓存清除后从账户库读回
            CacheManager.ClearCache(_key);
            Assert.Equal("便宜", NegativeWordFactory.GetNegativeWord(_key, _cheap));
            Assert.Equal(_cheap, NegativeWordFactory.GetNegativeUUID(_key, "便宜"));
            Assert.Equal(0, NegativeWordFactory.GetNegativeUUID(_key, "  "));
            Assert.Equal("", NegativeWordFactory.GetNegativeWord(_key, 987654));

            //计划保存否定词UUID; 所选计划共有的否定词
            long _plan1 = AddPlan(_key, "计划1");
            long _plan2 = AddPlan(_key, "计划2");
            foreach (long _uuid in new[] { _plan1, _plan2 })
            {
                MPlan _plan = BPlan.GetByIndex(_key, _uuid);
                _plan.Negative = JsonHelper.SerializeObject(_uuid == _plan1 ? new List<long>() { _free, _cheap } : new List<long>() { _cheap });
                BPlan.Update(_key, _plan);
            }
            List<long> _negative, _exact;
            BPlan.GetSameNegativeWord(_key, new List<long>() { _plan1, _plan2 }, out _negative, out _exact);
            Assert.Equal(new List<long>() { _cheap }, _negative);
            Assert.Empty(_exact);
        }

        [Fact]
        public void DatabaseUpgradeMovesAnOldFileToTheCurrentVersion()
        {
            TestSettings.NewDataFolder();
            long _id = Interlocked.Increment(ref mLastAccount);
            DBKey _key = new DBKey() { DBType = EDBType.Account, Key = _id.ToString() };
            using (SQLiteConnection _old = new SQLiteConnection("Data Source=" + DBConn.GetDatabasePath(_key) + ";Version=3;"))
            {
                _old.Open();
                using (SQLiteCommand _comm = _old.CreateCommand())
                {
                    _comm.CommandText = "CREATE TABLE [JW_Plan] ([UUID] INTEGER PRIMARY KEY, [PlanID] INTEGER, [PlanName] TEXT);"
                        + "INSERT INTO [JW_Plan] VALUES (5, 900, '旧计划');";
                    _comm.ExecuteNonQuery();
                }
            }
            SQLiteConnection.ClearAllPools();
            long _noFile = _id + 500000;

            Assert.True(UpdateDBHelper.ToUpdateDB(new List<AccountViewModel>() { new AccountViewModel() { PlatformAccountID = _id }, new AccountViewModel() { PlatformAccountID = _noFile } }));

            DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(_key);
            Assert.Equal(DBSchema.CurrentVersion, DBSchema.GetVersion(_conn));
            Assert.Contains("EditStatus", DBSchema.GetColumns(_conn, JW_Plan.TableName));
            Assert.Contains(JW_Keyword.TableName, DBSchema.GetTables(_conn));
            MPlan _plan = BPlan.GetByIndex(_key, 5);
            Assert.Equal("旧计划", _plan.Name);
            Assert.Equal(900, _plan.ID);
            Assert.Equal("all", _plan.Regions);
            Assert.Equal(EEditStatus.None, _plan.EditStatus);
            Assert.False(File.Exists(DBConn.GetDatabasePath(new DBKey() { Key = _noFile.ToString() })));
            //升级后新分配的UUID不与旧数据重复
            Assert.True(AddPlan(_key, "新计划") > 5);
        }
    
        [Fact]
        public void TaskCommandCompletesOnceAndAFailingWorkCompletesFalse()
        {
            List<string> _done = new List<string>();
            TaskCommand _task = new TaskCommand(null, "任务", (t, p) => { t.ReportValue(1, 2); throw new InvalidOperationException("坏了"); }, ETaskType.EditTask);
            double _reported = 0;
            _task.ReportValueEvent += (t, v, m, d) => _reported = v / m;
            _task.CompleteEvent += (t, r, m, d) => _done.Add(r + ":" + m);
            _task.Excute();
            _task.Complate(true, null, "再次");
            Assert.Equal(new List<string>() { "False:坏了" }, _done);
            Assert.True(_task.IsComplate);
            Assert.Equal(0.5, _reported);

            TaskCommand _cancel = new TaskCommand(null, "任务", (t, p) => t.Complate(t.IsCancel ? (bool?)null : true, p[0], "完成"), ETaskType.Other);
            _cancel.Cancel();
            _cancel.Excute("数据");
            Assert.Null(_cancel.Result);
            Assert.Equal("数据", _cancel.Data);
        }
    }
}
