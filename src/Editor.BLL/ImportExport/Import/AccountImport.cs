using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Common.Import;
using Editor.Domain.EditorDB;

namespace Editor.BLL.ImportExport.Import
{
    /// <summary>
    /// 从另一本地账户导入所选计划(以导入名称), 连同其下未删除的推广组、关键词、创意、子链、电话、凤舞
    /// </summary>
    public class AccountImportQH360 : ImportBase
    {
        private static readonly EDataType[] mGroupChildren = { EDataType.Keyword, EDataType.Idea, EDataType.Sublink, EDataType.Phone, EDataType.FengWu };

        public AccountImportQH360(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }

        private DBKey From
        {
            get { return mInfo.PlanSelect.Key; }
        }

        protected override ImportNode Load()
        {
            ImportNode _root = new ImportNode();
            List<MPlan> _plans = Rows(From, EDataType.Plan, 0).Cast<MPlan>().ToList();
            foreach (KeyValuePair<long, string> _select in mInfo.PlanSelect.DicSelectPlans)
            {
                MPlan _plan = _plans.FirstOrDefault(p => p.UUID == _select.Key);
                if (_plan == null) continue;
                ImportNode _planNode = Node(_root, EDataType.Plan, _plan, string.IsNullOrWhiteSpace(_select.Value) ? _plan.Name : _select.Value.Trim());
                foreach (MGroup _group in Rows(From, EDataType.Group, _plan.UUID))
                {
                    ImportNode _groupNode = Node(_planNode, EDataType.Group, _group, _group.Name);
                    foreach (EDataType _type in mGroupChildren)
                    {
                        Rows(From, _type, _group.UUID).ForEach(r => Node(_groupNode, _type, r, BEditor.Get(_type).GetRepeatKey(r)));
                    }
                }
            }
            return _root;
        }

        /// <summary>
        /// 来源数据的节点: 写入时复制其内容
        /// </summary>
        private ImportNode Node(ImportNode aParent, EDataType aType, MItem aSource, string aName)
        {
            ImportNode _node = new ImportNode() { DataType = aType, Name = aName, Apply = m => Copy(aSource, m) };
            aParent.Children.Add(_node);
            return _node;
        }

        /// <summary>
        /// 复制内容(各类型自身的列与暂停); 否定词换为当前账户的否定词UUID
        /// </summary>
        private void Copy(MItem aSource, MItem aModel)
        {
            foreach (PropertyInfo _property in aSource.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                _property.SetValue(aModel, _property.GetValue(aSource));
            }
            aModel.Pause = aSource.Pause;
            MPlan _plan = aModel as MPlan;
            if (_plan != null)
            {
                _plan.Negative = Negative(_plan.Negative);
                _plan.ExactNegative = Negative(_plan.ExactNegative);
            }
            MGroup _group = aModel as MGroup;
            if (_group != null)
            {
                _group.Negative = Negative(_group.Negative);
                _group.ExactNegative = Negative(_group.ExactNegative);
            }
        }

        private string Negative(string aJson)
        {
            List<long> _uuids = JsonHelper.Deserialize<List<long>>(aJson);
            return _uuids == null ? aJson : JsonHelper.SerializeObject(_uuids.Select(u => NegativeWordFactory.GetNegativeUUID(Key, NegativeWordFactory.GetNegativeWord(From, u))).ToList());
        }
    }

    /// <summary>
    /// 从另一本地账户导入(百度): 与 360 相同, 读所选账户库中的计划
    /// </summary>
    public class AccountImportBaidu : AccountImportQH360
    {
        public AccountImportBaidu(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }
    }

    /// <summary>
    /// 从另一本地账户导入(神马)
    /// </summary>
    public class AccountImportShenma : AccountImportQH360
    {
        public AccountImportShenma(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }
    }

    /// <summary>
    /// 从另一本地账户导入(搜狗)
    /// </summary>
    public class AccountImportSogou : AccountImportQH360
    {
        public AccountImportSogou(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }
    }
}
