/*
 * Loads a tree of account, plan and group nodes from the database in the background and reports
 * the nodes through delegate callbacks. AddTask stamps a root request with a new version number
 * and queues it on a LIFOTaskTimer. DoWork then routes each request by node type: it loads the
 * account root, then its plans, then each plan's groups in parallel. Every loader compares its
 * request's Tag with mVersion between steps and stops once they differ, so a newer AddTask or
 * StopTask makes older work drop its results. Count.PlanCount tracks outstanding group loads and
 * decides when TaskLoadingComplete fires.
 */
using Editor.BLL;
using Editor.BLL.EditorDB;

using Editor.BLL.Factory;
using Editor.DalInterface;

using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

using Pro.ServicesAPI.Model.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>
    /// 树视图任务
    /// </summary>
    public class TreeViewTask
    {
        /// <summary>
        /// Number of plans whose group load is still outstanding. LoadTaskPlan raises it before its
        /// parallel loop, it is lowered once per plan, and it is locked on this object when
        /// changed.
        /// </summary>
        public LoadingCount Count = new LoadingCount();

        /// <summary>
        /// Node types to load. DoWork and LoadTaskPlan check it before each level, so leaving out
        /// Group stops the tree at plans.
        /// </summary>
        public List<EDataType> LoadTypes;

        /// <summary>
        /// 异步加载任务更新事件
        /// </summary>
        public Action<long, TreeViewIndexData> TaskAddChild;
        /// <summary>
        /// Receives a parent UUID and the child nodes loaded under it: -1 for plans under the
        /// account root, or a plan's UUID for its groups. It can be invoked from Parallel.ForEach
        /// worker threads.
        /// </summary>
        public Action<long, List<TreeViewIndexData>> TaskAddChilds;

        /// <summary>
        /// 异步加载任务更新事件
        /// </summary>
        public Action<TreeViewIndexData> TaskAddRoot;

        /// <summary>
        /// 清理根节点事件
        /// </summary>
        public Action TaskClearIndex;

        /// <summary>
        /// 异步加载任务完成事件
        /// </summary>
        public Action<TreeViewSearchTask> TaskLoadingComplete;

        /// <summary>
        /// LIFOTaskTimer
        /// </summary>
        private LIFOTaskTimer mTaskTimer;

        /// <summary>
        /// 版本
        /// </summary>
        private long mVersion = 0;

        /// <summary>
        /// 当前任务是否完成
        /// </summary>
        public bool CurrentTaskComplete = true;

        /// <summary>
        /// Clearing the queue drops pending requests, and bumping the version makes running loaders
        /// stop at their next Tag check without firing TaskLoadingComplete.
        /// </summary>
        public void StopTask()
        {
            try
            {
                this.mTaskTimer.ClearTask();

                this.mVersion++;
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 树视图任务
        /// </summary>
        public TreeViewTask(params EDataType[] aLoadTypes)
        {

            try
            {
                // A params call with no arguments passes an empty array, so both null and empty
                // fall back to loading all three levels.
                if(aLoadTypes == null || aLoadTypes.Length == 0)
                {
                    this.LoadTypes = new List<EDataType>()
                    {
                        EDataType.Account,
                        EDataType.Plan,
                        EDataType.Group,
                    };
                }
                else
                {
                    this.LoadTypes = aLoadTypes.ToList();
                }

                // The timer runs queued work through DoWork. AddTask queues a LIFOTaskState, which
                // the DoWork(LIFOTaskState) overload unpacks.
                this.mTaskTimer = new LIFOTaskTimer(this.DoWork);
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 树视图任务
        /// </summary>
        public void AddTask(TreeViewSearchTask task)
        {
            try
            {
                // The flag is cleared before queuing; DoWork sets it back once no plan group loads
                // remain.
                this.CurrentTaskComplete = false;
                // Bumping the version makes any request still running for an earlier call stale.
                // The new request carries the new value in Tag.
                this.mVersion++;

                TaskLoadingModel loadingModel = new TaskLoadingModel();

                loadingModel.SearchTask = task;
                loadingModel.Tag = mVersion;

                // The request starts at a synthetic account node with UUID -1. DoWork routes it to
                // the account and plan loaders, and -1 becomes the parent key reported with the
                // plans.
                loadingModel.IndexData = new TreeViewIndexData();
                loadingModel.IndexData.UUID = -1;
                loadingModel.IndexData.ItemType = EDataType.Account;

                // The model is wrapped in a one-element array, the form the LIFOTaskState overload
                // of DoWork casts back.
                LIFOTaskState state = new LIFOTaskState(new object[] { loadingModel });

                this.mTaskTimer.AddTask(state);
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 异步加载账户
        /// </summary>
        private void LoadTaskAccount(TaskLoadingModel loadingModel)
        {
            try
            {

                // Skips the request if a later AddTask or StopTask has already changed the
                // version.
                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                // The version is checked again after clearing, so a request that went stale during
                // the clear adds no root.
                this.TaskClearIndex?.Invoke();

                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                // The account is found from the search key's inner Key converted to a long. If
                // none is found, no root is added, but DoWork still goes on to load plans.
                AccountViewModel v = BLL.Factory.AccountManager.GetAccountByID(loadingModel.SearchTask.Key.Key.ToLong());
                if(v != null)
                {
                    TreeViewIndexData data = new TreeViewIndexData();
                    // The root gets UUID -1, the same parent key LoadTaskPlan reports plans under,
                    // and Pause -1.
                    data.UUID = -1;
                    data.Name = v.AccountName;
                    data.Pause = -1;
                    data.ItemType = EDataType.Account;
                    data.ID = v.PlatformAccountID;

                    if(this.TaskAddRoot != null)
                    {
                        if(loadingModel.Tag != this.mVersion)
                        {
                            return;
                        }
                        this.TaskAddRoot(data);
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 异步加载单元
        /// </summary>
        private void LoadTaskGroup(TaskLoadingModel loadingModel)
        {
            try
            {
                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                // Starts from the group filters derived from the search and narrows them to groups
                // whose PlanID equals the plan UUID this request carries.
                List<SqlWhere> wheres = BGroup.GetGroupSearchWheres(loadingModel.SearchTask);

                wheres.Add(DalFactory
                    .EditorDB
                    .Group
                    .GetWhereEqual(ESqlConnectionSign.And
                    , FieldUtils.Group.PlanID
                    , loadingModel.IndexData.UUID));

                List<SqlSort> sorts = new List<SqlSort>();
                SqlSort sort = new SqlSort();

                // Only the Auto sort type orders by the group sort column. Any other value leaves
                // sorts empty.
                switch(loadingModel.SearchTask.SortType)
                {
                    case TreeViewSearchSortType.Auto:
                        sort = DalFactory.EditorDB.Group.GetSort(FieldUtils.Group.Sort, ESqlOrder.ASC);
                        sorts.Add(sort);
                        break;
                }

                // Only these four columns are selected, and the reader loop below reads exactly
                // these.
                List<SqlColumn> columns = new List<SqlColumn>();
                columns.Add(new SqlColumn() {  ColumnName = FieldUtils.Group.UUID });
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Group.GroupID});
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Group.Title});
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Group.PauseKeywords});

                DbConnection conn = DalFactory.DBManager
                    .DBConn
                    .GetConn(loadingModel.SearchTask.Key);

                List<TreeViewIndexData> aDatas = new List<TreeViewIndexData>();


                BGroup.GetDataReader(conn
                    , wheres
                    , sorts
                    , null
                    , (reader) =>
                    {
                        while(reader.Read())
                        {
                            // Checked on every row so a stale request stops reading early. Rows
                            // read so far are then discarded by the check after the reader.
                            if(loadingModel.Tag != this.mVersion)
                            {
                                return;
                            }


                            long uuid = reader[FieldUtils.Group.UUID].ToLong();
                            long id = reader[FieldUtils.Group.GroupID].ToLong();
                            string name = reader[FieldUtils.Group.Title].ToString();
                            int pause = reader[FieldUtils.Group.PauseKeywords].ToInt();

                            TreeViewIndexData data = new TreeViewIndexData();
                            data.Name = name;
                            data.Pause = pause;
                            data.ID = id;
                            data.UUID = uuid;
                            data.ItemType = EDataType.Group;

                            aDatas.Add(data);


                            if(loadingModel.Tag != this.mVersion)
                            {
                                return;
                            }
                        }

                    }
                    , columns.ToArray());

                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                // Nothing is reported for a plan without groups.
                if(aDatas != null
                    && aDatas.Count > 0
                    && this.TaskAddChilds != null)
                {
                    this.TaskAddChilds(loadingModel.IndexData.UUID, aDatas);
                }
            }
            catch(Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the count
                // LoadTaskPlan raised for this plan is released. LoadTaskGroup is reached only
                // when Group is in LoadTypes, the same condition under which the count was raised.
                lock(Count)
                {
                    this.Count.PlanCount--;
                }
            }
        }

        /// <summary>
        /// 异步加载计划
        /// </summary>
        private void LoadTaskPlan(TaskLoadingModel loadingModel)
        {
            try
            {
                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                // Plan filters come from the search. When groups are loaded too, the group filters
                // also decide which plans appear.
                List<SqlWhere> wheres = BPlan.GetPlanSearchWheres(loadingModel.SearchTask);

                if(this.LoadTypes != null
                    && this.LoadTypes.Contains(EDataType.Group))
                {
                    // The group filters are run first as a query grouped by PlanID, collecting the
                    // UUID of every plan that owns a matching group.
                    List<SqlWhere> groupwheres = BGroup.GetGroupSearchWheres(loadingModel.SearchTask);
                    if(groupwheres != null && groupwheres.Count > 0)
                    {
                        List<SqlGroup> groupjus = new List<SqlGroup>();
                        SqlGroup g = new SqlGroup();

                        g.ColumnName = FieldUtils.Group.PlanID;
                        g.TableName = FieldUtils.Group.TableName;
                        groupjus.Add(g);

                        List<long> planuuids = new List<long>();
                        List<SqlColumn> scolumns = new List<SqlColumn>() { new SqlColumn() { ColumnName = FieldUtils.Group.PlanID } };

                        BGroup.GetDataReader(DalFactory.DBManager.DBConn.GetConn(loadingModel.SearchTask.Key)
                            , groupwheres
                            , null
                            , groupjus
                            , (reader) =>
                            {
                                while(reader.Read())
                                {
                                    if(loadingModel.Tag != this.mVersion)
                                    {
                                        return;
                                    }

                                    long planuuid = reader[FieldUtils.Group.PlanID].ToLong();
                                    planuuids.Add(planuuid);

                                }

                            }
                            , scolumns.ToArray());

                        // Matching plans are added as an Or-joined UUID-contains condition. If no
                        // group matched, nothing is added and the plan filters alone apply.
                        if(planuuids.Count > 0)
                        {
                            SqlWhere plancontein = DalFactory.EditorDB.Plan.GetWhereContain(ESqlConnectionSign.Or
                                , FieldUtils.Plan.UUID
                                , planuuids);

                            wheres.Add(plancontein);
                        }
                    }
                }

                List<SqlSort> sorts = new List<SqlSort>();
                SqlSort sort = new SqlSort();

                // As for groups, only Auto adds a sort, here by the plan's sort name ascending.
                switch(loadingModel.SearchTask.SortType)
                {
                    case TreeViewSearchSortType.Auto:
                        sort = DalFactory.EditorDB.Plan.GetSort(FieldUtils.Plan.SortName, ESqlOrder.ASC);
                        sorts.Add(sort);
                        break;
                }

                List<TreeViewIndexData> plandatas = new List<TreeViewIndexData>();
                List<SqlColumn> columns = new List<SqlColumn>();
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Plan.UUID });
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Plan.PlanID });
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Plan.Title });
                columns.Add(new SqlColumn() { ColumnName = FieldUtils.Plan.PauseKeywords });

                DbConnection conn = DalFactory.DBManager
                    .DBConn
                    .GetConn(loadingModel.SearchTask.Key);

                // datas collects every row read, for reporting. plandatas collects the same nodes
                // for the group pass and misses a row only when the request has gone stale, in
                // which case the method returns anyway.
                List<TreeViewIndexData> datas = new List<TreeViewIndexData>();

                BPlan.GetDataReader(conn
                    , wheres
                    , sorts
                    , null
                    , (reader) =>
                    {
                        while(reader.Read())
                        {
                            if(loadingModel.Tag != this.mVersion)
                            {
                                return;
                            }

                            long uuid = reader[FieldUtils.Plan.UUID].ToLong();
                            long id = reader[FieldUtils.Plan.PlanID].ToLong();
                            string name = reader[FieldUtils.Plan.Title].ToString();
                            int pause = reader[FieldUtils.Plan.PauseKeywords].ToInt();

                            TreeViewIndexData data = new TreeViewIndexData();
                            data.Name = name;
                            data.Pause = pause;
                            data.ID = id;
                            data.UUID = uuid;
                            data.ItemType = EDataType.Plan;

                            datas.Add(data);

                            if(loadingModel.Tag != this.mVersion)
                            {
                                return;
                            }
                            plandatas.Add(data);
                        }
                    }
                    , columns.ToArray());

                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                if(datas != null
                    && datas.Count > 0
                    && this.TaskAddChilds != null)
                {
                    // Plans are reported under the root request's UUID, -1.
                    this.TaskAddChilds(loadingModel.IndexData.UUID, datas);
                }


                if(loadingModel.Tag != this.mVersion)
                {
                    return;
                }

                if(this.LoadTypes != null
                   && this.LoadTypes.Contains(EDataType.Group)
                   && plandatas.Count > 0)
                {
                    // The count is raised by the full number of plans before any worker starts, so
                    // a group load that finishes early cannot bring it to zero while others are
                    // pending. Example: 3 plans raise it from 0 to 3, and the third finished group
                    // load brings it back to 0.
                    lock(this.Count)
                    {
                        this.Count.PlanCount = this.Count.PlanCount + plandatas.Count;
                    }

                    #region 多线程

                    // Each plan gets its own request with the same search and Tag, and DoWork
                    // routes it to LoadTaskGroup on a worker thread. Parallel.ForEach returns only
                    // after every iteration has finished.
                    Parallel.ForEach(plandatas, (data) =>
                    {
                        try
                        {
                            if(loadingModel.Tag != this.mVersion)
                            {
                                // A stale iteration never reaches LoadTaskGroup, so it releases
                                // its own count here.
                                lock(this.Count)
                                {
                                    this.Count.PlanCount--;
                                }
                                return;
                            }

                            TaskLoadingModel model = new TaskLoadingModel();
                            model.IndexData = new TreeViewIndexData();
                            model.IndexData.UUID = data.UUID;
                            model.IndexData.ItemType = EDataType.Plan;
                            model.SearchTask = loadingModel.SearchTask;
                            model.Tag = loadingModel.Tag;

                            this.DoWork(model);
                        }
                        catch(Exception e)
                        {
                            LogHelper.Instance().Print.Error(e);
                        }
                    });

                    #endregion

                    plandatas.Clear();
                }
            }
            catch(Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 异步加载
        /// </summary>
        /// <param name="state"></param>
        private void DoWork(object state)
        {
            Thread.Sleep(1);

            TaskLoadingModel loadingModel = state as TaskLoadingModel;

            try
            {
                // Account requests load the root and then the plans, and Plan requests load that
                // plan's groups. Other types do nothing.
                switch(loadingModel.IndexData.ItemType)
                {
                    case EDataType.Account:
                        if(this.LoadTypes != null
                            && this.LoadTypes.Contains(EDataType.Account))
                        {
                            this.LoadTaskAccount(loadingModel);
                        }

                        if(this.LoadTypes != null
                            && this.LoadTypes.Contains(EDataType.Plan))
                        {
                            this.LoadTaskPlan(loadingModel);
                        }
                        break;
                    case EDataType.Plan:
                        if(this.LoadTypes != null
                            && this.LoadTypes.Contains(EDataType.Group))
                        {
                            this.LoadTaskGroup(loadingModel);
                        }
                        break;
                }
            }
            catch(Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
            finally
            {
                // Completion is checked after every request, root or plan. When Group is not
                // loaded or no plans are found, the count is not raised, so the root request
                // completes. Otherwise completion comes once the group loads have brought the
                // count to zero. The event fires only for a request whose Tag still matches the
                // current version.
                if(this.Count.PlanCount <= 0)
                {
                    this.CurrentTaskComplete = true;

                    if(loadingModel.Tag == this.mVersion
                        && this.TaskLoadingComplete != null)
                    {
                        this.TaskLoadingComplete(loadingModel.SearchTask);
                    }
                }
            }
        }

        /// <summary>
        /// LIFO任务
        /// </summary>
        private void DoWork(LIFOTaskState taskState)
        {
            try
            {
                // A task flagged TaskCancel is checked before and after unpacking its argument and
                // is not run.
                if(taskState.TaskCancel)
                {
                    return;
                }

                object[] args = (object[])taskState.TaskParam;
                TaskLoadingModel model = args[0] as TaskLoadingModel;

                if(taskState.TaskCancel)
                {
                    return;
                }

                this.DoWork(model);
            }
            catch(Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }
    }

    /// <summary>
    /// 树视图任务核心
    /// </summary>
    internal class TaskLoadingModel
    {
        /// <summary>
        /// Holds the search that each loader builds its filters and database connection from.
        /// </summary>
        public TreeViewSearchTask SearchTask;

        /// <summary>
        /// The node being loaded. Its ItemType picks the loader in DoWork, and its UUID is the
        /// parent key for the children found.
        /// </summary>
        private TreeViewIndexData mIndexData;

        public TreeViewIndexData IndexData { get => mIndexData; set => mIndexData = value; }

        /// <summary>
        /// The value of mVersion when the request was made. Loaders compare it with the current
        /// version to detect that the request is stale.
        /// </summary>
        private long mTag;

        public long Tag { get => mTag; set => mTag = value; }
    }
}
