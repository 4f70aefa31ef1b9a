using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.GardeLio;

namespace Editor.BLL.ImportExport.Import
{
    /// <summary>
    /// 要导入的一个对象: 计划 / 推广组 / 推广组之下的数据, 及其下的对象
    /// </summary>
    public class ImportNode
    {
        private readonly Dictionary<string, ImportNode> mNamed = new Dictionary<string, ImportNode>();

        public EDataType DataType;

        /// <summary>
        /// 名称(计划、推广组的名称; 其他为显示在错误列表中的文字)
        /// </summary>
        public string Name;

        /// <summary>
        /// 写入内容; 计划、推广组只被下级引用时为 null(新建时只有名称, 已有的不修改)
        /// </summary>
        public Action<MItem> Apply;

        /// <summary>
        /// 读取时已知的错误(如缺少上级名称)
        /// </summary>
        public string Error;

        public List<ImportNode> Children = new List<ImportNode>();

        /// <summary>
        /// 同名(不分大小写)的下级计划/推广组, 没有则添加
        /// </summary>
        public ImportNode Child(EDataType aType, string aName)
        {
            string _key = aName.Trim().ToLowerInvariant();
            ImportNode _node;
            if (!mNamed.TryGetValue(_key, out _node))
            {
                _node = new ImportNode() { DataType = aType, Name = aName.Trim() };
                mNamed[_key] = _node;
                Children.Add(_node);
            }
            return _node;
        }

        public int Count()
        {
            return 1 + Children.Sum(c => c.Count());
        }
    }

    /// <summary>
    /// 导入: 读出要导入的计划树(CSV 或另一账户), 按导入设置写入当前账户(任务的 Key)为本地新增/修改的数据。
    /// 已有的对象按名称(关键词按词, 创意按标题与描述)在同一上级下查找: 新增并更新 / 仅新增 / 仅更新;
    /// 校验不通过的对象及其下级记为失败。每个对象经 TaskCommand.ReportValue(进度, 总数, ImportReportModel) 报告结果
    /// </summary>
    public abstract class ImportBase
    {
        #region 定义

        protected readonly TaskCommand mTask;

        protected readonly ImportInfoModel mInfo;

        private int mDone;

        private int mTotal;

        protected ImportBase(TaskCommand aTask, ImportInfoModel aInfo)
        {
            mTask = aTask;
            mInfo = aInfo;
        }

        protected DBKey Key
        {
            get { return mTask.Key; }
        }

        /// <summary>
        /// 读出要导入的数据: 根节点之下为计划; 无法读取时抛出异常(消息显示给用户)
        /// </summary>
        protected abstract ImportNode Load();

        #endregion

        #region 导入

        public ImportResult Import()
        {
            try
            {
                mTask.ReportMessage("正在读取数据...");
                ImportNode _root = Load();
                mTotal = _root.Count() - 1;
                mTask.ReportMessage("正在导入...");
                Write(0, _root.Children);
                TreeEditStatusHelper.Update(Key);
                return new ImportResult() { Result = !mTask.IsCancel };
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return new ImportResult() { Result = false, Message = "导入失败: " + ex.Message };
            }
        }

        /// <summary>
        /// 写入一个上级(计划为 0)之下的对象: 先定下每个对象新增、修改或跳过, 再成批写入, 然后写入各自的下级
        /// </summary>
        private void Write(long aParent, List<ImportNode> aNodes)
        {
            foreach (IGrouping<EDataType, ImportNode> _type in aNodes.GroupBy(n => n.DataType))
            {
                IBTable _table = BEditor.Get(_type.Key);
                Dictionary<string, MItem> _exist = Rows(Key, _type.Key, aParent).GroupBy(r => _table.GetRepeatKey(r)).ToDictionary(g => g.Key, g => g.First());
                List<MItem> _added = new List<MItem>();
                List<MBase> _updated = new List<MBase>();
                List<Tuple<ImportNode, MItem, bool>> _targets = new List<Tuple<ImportNode, MItem, bool>>();
                foreach (ImportNode _node in _type)
                {
                    if (mTask.IsCancel) return;
                    bool _changed;
                    MItem _target = Resolve(_node, _table, _exist, _added, _updated, out _changed);
                    if (_target != null) _targets.Add(Tuple.Create(_node, _target, _changed));
                }
                if (_updated.Count > 0) BEditor.Write(Key, c => { _table.UpdateBase(c, _updated); return 0; });
                Dictionary<MItem, long> _uuids = new Dictionary<MItem, long>(ReferenceEqualityComparer.Instance);
                if (_added.Count > 0)
                {
                    List<long> _new = BEditor.Add(null, Key, _type.Key, _type.Key == EDataType.Plan ? null : new List<long>() { aParent }, _added);
                    for (int i = 0; i < _new.Count; i++) _uuids[_added[i]] = _new[i];
                }
                foreach (Tuple<ImportNode, MItem, bool> _target in _targets)
                {
                    Report(_target.Item3 ? new ImportReportModel() { DataType = _type.Key } : null);
                    Write(_target.Item2.UUID != 0 ? _target.Item2.UUID : _uuids[_target.Item2], _target.Item1.Children);
                }
            }
        }

        /// <summary>
        /// 对象写入何处: 已有的(修改或只作上级) / 新增的; 失败时报告(连同下级)并返回 null
        /// </summary>
        private MItem Resolve(ImportNode aNode, IBTable aTable, Dictionary<string, MItem> aExist, List<MItem> aAdded, List<MBase> aUpdated, out bool aChanged)
        {
            aChanged = false;
            try
            {
                if (aNode.Error != null) return Fail(aNode, aNode.Error, 0);
                MItem _model = NewModel(aNode.DataType);
                Change(aNode, _model);
                string _repeat = aTable.GetRepeatKey(_model);
                MItem _old;
                if (aExist.TryGetValue(_repeat, out _old))
                {
                    // 本次新增的或不修改的: 只作为上级
                    if (_old.UUID == 0 || aNode.Apply == null || mInfo.Setting.ImportOpt == ImportOperat.Insert) return _old;
                    _model = (MItem)_old.Clone();
                    Change(aNode, _model);
                    BEditor.MarkEdited(_model);
                    if (!Valid(aNode, _model)) return null;
                    aUpdated.Add(_model);
                    aChanged = true;
                    return _model;
                }
                if (mInfo.Setting.ImportOpt == ImportOperat.Update) return Fail(aNode, "当前账户中没有此" + aNode.DataType.GetAttachBinderData() + "(仅更新)", 0);
                if (!Valid(aNode, _model)) return null;
                aExist[_repeat] = _model;
                aAdded.Add(_model);
                aChanged = true;
                return _model;
            }
            catch (Exception ex)
            {
                return Fail(aNode, ex.Message, 0);
            }
        }

        /// <summary>
        /// 写入内容; 计划、推广组的名称为节点的名称
        /// </summary>
        private static void Change(ImportNode aNode, MItem aModel)
        {
            if (aNode.Apply != null) aNode.Apply(aModel);
            MPlan _plan = aModel as MPlan;
            if (_plan != null) _plan.Name = aNode.Name;
            MGroup _group = aModel as MGroup;
            if (_group != null) _group.Name = aNode.Name;
        }

        /// <summary>
        /// 新数据的模型(新建的默认值)
        /// </summary>
        private MItem NewModel(EDataType aType)
        {
            switch (aType)
            {
                case EDataType.Plan: return NewModel<MPlan>();
                case EDataType.Group: return NewModel<MGroup>();
                case EDataType.Keyword: return NewModel<MKeyword>();
                case EDataType.Idea: return NewModel<MIdea>();
                case EDataType.Sublink: return NewModel<MSublink>();
                case EDataType.Phone: return NewModel<MPhone>();
                default: return NewModel<MFengWu>();
            }
        }

        private T NewModel<T>() where T : MItem, new()
        {
            T _model = new T();
            BEditorItem<T>.SetAddDefault(Key, _model);
            return _model;
        }

        /// <summary>
        /// 上级之下未删除的数据(计划: 账户的全部计划)
        /// </summary>
        internal static List<MItem> Rows(DBKey aKey, EDataType aType, long aParent)
        {
            return BEditor.Children(BEditor.Conn(aKey), BEditor.Get(aType), BEditor.ParentColumn(aType), new long[] { aParent });
        }

        #endregion

        #region 校验与报告

        /// <summary>
        /// 校验(B*.ToValid 的规则 ItemValidate, 与添加、编辑相同; 只被引用的上级不查出价), 不通过时报告失败
        /// </summary>
        private bool Valid(ImportNode aNode, MItem aModel)
        {
            List<ValidResult> _errors = ItemValidate.Validate(aModel, null, aNode.Apply != null);
            if (_errors.Count == 0) return true;
            Fail(aNode, string.Join("; ", _errors.Select(e => e.Message)), _errors[0].ErrorCode);
            return false;
        }

        /// <summary>
        /// 报告一个对象的结果(不修改的已有对象不计数), 进度加一
        /// </summary>
        private void Report(ImportReportModel aResult)
        {
            mTask.ReportValue(++mDone, mTotal, aResult);
        }

        /// <summary>
        /// 报告失败; 其下级同样失败
        /// </summary>
        private MItem Fail(ImportNode aNode, string aMessage, long aCode)
        {
            Report(new ImportReportModel()
            {
                DataType = aNode.DataType,
                isError = true,
                ErrorData = new ImportErrorModel() { DataType = aNode.DataType, Name = aNode.Name, ErrorCode = aCode, Message = aMessage }
            });
            foreach (ImportNode _child in aNode.Children)
            {
                Fail(_child, "所属" + aNode.DataType.GetAttachBinderData() + "导入失败", 0);
            }
            return null;
        }

        #endregion
    }
}
