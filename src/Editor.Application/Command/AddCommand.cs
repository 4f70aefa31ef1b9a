using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Editor.Application.Manager;
using Editor.Application.Operate.Add;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Command
{
    /// <summary>
    /// 新增: 打开各类数据的新增窗口, 以及窗口确定后的添加
    /// </summary>
    public class AddCommand
    {
        #region 打开新增窗口

        /// <summary>
        /// 新增计划
        /// </summary>
        public static void AddPlan(DBKey aKey)
        {
            CommandHelper.ShowDialog(new PlanAdd(aKey));
        }

        /// <summary>
        /// 新增推广组: 在所选计划下, 每行一个名称
        /// </summary>
        public static void AddGroup(DBKey aKey, List<long> aPlans)
        {
            if (!ParentCheck(aPlans, "计划")) return;
            ItemAdd window = new ItemAdd("新增推广组", "推广组名称(每行一个)", true);
            CommandHelper.ShowDialog(window);
            if (!window.ReturnResult) return;
            List<MGroup> models = window.ReturnNames.Select(n =>
            {
                MGroup model = new MGroup();
                BGroup.SetAddDefault(aKey, model);
                model.Name = n;
                model.Price = window.ReturnPrice;
                return model;
            }).ToList();
            Run(aKey, "添加推广组", t => BGroup.Add(t, aKey, aPlans, models), null);
        }

        /// <summary>
        /// 新增关键词
        /// </summary>
        public static void AddKeyword(DBKey aKey, List<long> aGroups, bool aContinue)
        {
            CommandHelper.ShowDialog(new KeywordAdd(aKey, aGroups, aContinue));
        }

        /// <summary>
        /// 新增创意
        /// </summary>
        public static void AddIdea(DBKey aKey, List<long> aGroups)
        {
            CommandHelper.ShowDialog(new IdeaAdd(aKey, aGroups));
        }

        /// <summary>
        /// 新增子链
        /// </summary>
        public static void AddSublink(DBKey aKey, List<long> aGroups)
        {
            CommandHelper.ShowDialog(new SublinkAdd(aKey, aGroups));
        }

        /// <summary>
        /// 新增电话: 在所选推广组下, 每行一个号码
        /// </summary>
        public static void AddPhone(DBKey aKey, List<long> aGroups)
        {
            if (!ParentCheck(aGroups, "推广组")) return;
            ItemAdd window = new ItemAdd("新增电话", "电话号码(每行一个)", false);
            CommandHelper.ShowDialog(window);
            if (!window.ReturnResult) return;
            List<MPhone> models = window.ReturnNames.Select(n =>
            {
                MPhone model = new MPhone();
                BPhone.SetAddDefault(aKey, model);
                model.Num = n;
                return model;
            }).ToList();
            Run(aKey, "添加电话", t => BPhone.Add(t, aKey, aGroups, models), null);
        }

        /// <summary>
        /// 新增凤舞橱窗
        /// </summary>
        public static void AddFengWuWindows(DBKey aKey, List<long> aGroups)
        {
            CommandHelper.ShowDialog(new FengWuWindowsAdd(aKey, aGroups));
        }

        /// <summary>
        /// 新增凤舞导航
        /// </summary>
        public static void AddFengWuGuides(DBKey aKey, List<long> aGroups)
        {
            CommandHelper.ShowDialog(new FengWuGuidesAdd(aKey, aGroups));
        }

        /// <summary>
        /// 新增凤舞列表
        /// </summary>
        public static void AddFengWuLists(DBKey aKey, List<long> aGroups)
        {
            CommandHelper.ShowDialog(new FengWuListsAdd(aKey, aGroups));
        }

        /// <summary>
        /// 新增凤舞链接: 在所选推广组下, 以链接编辑窗口填写内容
        /// </summary>
        public static void AddFengWuLinks(DBKey aKey, List<long> aGroups)
        {
            if (!ParentCheck(aGroups, "推广组")) return;
            FengWuLinksEdit window = new FengWuLinksEdit(aKey, new MFengWu() { FWType = EFWType.Links });
            CommandHelper.ShowDialog(window);
            if (!window.Result || window.ReturnData == null) return;
            MFengWu model = new MFengWu();
            BFengWu.SetAddDefault(aKey, model);
            model.FWType = EFWType.Links;
            model.Content = JsonHelper.SerializeObject(window.ReturnData.Data);
            FengWuAdd(aKey, aGroups, model, null);
        }

        /// <summary>
        /// 计划添加后继续: 在新计划下新增推广组
        /// </summary>
        public static void AddGroupUnderPlans(DBKey aKey, List<long> aPlans)
        {
            InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () => AddGroup(aKey, aPlans));
        }

        #endregion

        #region 添加(新增窗口确定后)

        /// <summary>
        /// 添加计划
        /// </summary>
        public static void PlanAdd(DBKey aKey, MPlan aModel, Action<List<long>> aCallback)
        {
            Run(aKey, "添加计划", t => BPlan.Add(t, aKey, new List<MPlan>() { aModel }), aCallback);
        }

        /// <summary>
        /// 添加关键词: 每个词按模板各加一个
        /// </summary>
        public static void KeywordAdd(DBKey aKey, List<long> aGroups, List<string> aWords, MKeyword aTemplate, Action<List<long>> aCallback)
        {
            List<MKeyword> models = aWords.Select(w =>
            {
                MKeyword model = (MKeyword)aTemplate.Clone();
                model.Word = w;
                BKeyword.UpdateRepeat(model);
                return model;
            }).ToList();
            Run(aKey, "添加关键词", t => BKeyword.Add(t, aKey, aGroups, models), aCallback);
        }

        /// <summary>
        /// 添加创意
        /// </summary>
        public static void IdeaAdd(DBKey aKey, List<long> aGroups, MIdea aModel, Action<List<long>> aCallback)
        {
            Run(aKey, "添加创意", t => BIdea.Add(t, aKey, aGroups, new List<MIdea>() { aModel }), aCallback);
        }

        /// <summary>
        /// 添加子链
        /// </summary>
        public static void SublinkAdd(DBKey aKey, List<long> aGroups, List<MSublink> aModels, Action<List<long>> aCallback)
        {
            Run(aKey, "添加子链", t => BSublink.Add(t, aKey, aGroups, aModels), aCallback);
        }

        /// <summary>
        /// 添加凤舞
        /// </summary>
        public static void FengWuAdd(DBKey aKey, List<long> aGroups, MFengWu aModel, Action<List<long>> aCallback)
        {
            Run(aKey, "添加凤舞", t => BFengWu.Add(t, aKey, aGroups, new List<MFengWu>() { aModel }), aCallback);
        }

        /// <summary>
        /// 在树上选中新关键词所在的推广组
        /// </summary>
        public static void ToSelectGroup(DBKey aKey, List<long> aKeywords)
        {
            List<long> groups = aKeywords.Select(u => BKeyword.GetByIndex(aKey, u)).Where(k => k != null).Select(k => k.GroupUUID).Distinct().ToList();
            if (groups.Count > 0)
            {
                MainManager.ToSelectTreeItem(groups);
            }
        }

        #endregion

        #region 私有

        private static void Run(DBKey aKey, string aName, Func<TaskCommand, List<long>> aWork, Action<List<long>> aCallback)
        {
            List<long> uuids = null;
            bool started = CommandHelper.Run(aKey, aName, ETaskType.EditTask, t =>
            {
                uuids = aWork(t);
                return uuids != null && uuids.Count > 0;
            }, () => aCallback?.Invoke(uuids), true);
            if (!started)
            {
                aCallback?.Invoke(null);
            }
        }

        private static bool ParentCheck(List<long> aParents, string aName)
        {
            if (aParents != null && aParents.Count > 0) return true;
            MessageDialog.Show("请先在左侧选择" + aName + "！", "提示", MessageBoxButton.OK);
            return false;
        }

        #endregion
    }
}
