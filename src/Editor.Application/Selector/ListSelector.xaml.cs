using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Selector
{
    /// <summary>
    /// 从列表中选择一项(计划、推广组、域名); 选中后确定, ReturnResult 为 true
    /// </summary>
    public partial class ListSelector : PopupWindow
    {
        public bool ReturnResult = false;

        public ListSelector(string aTitle, IEnumerable<CommonControlItem> aItems)
        {
            InitializeComponent();
            Title = aTitle;
            ListBox_Items.ItemsSource = aItems.ToList();
            ListBox_Items.MouseDoubleClick += (s, e) => Sure();
            Button_Sure.Click += (s, e) => Sure();
            Button_Cancel.Click += (s, e) => Close();
        }

        protected CommonControlItem SelectedItem
        {
            get { return ListBox_Items.SelectedItem as CommonControlItem; }
        }

        /// <summary>
        /// 确定前的检查与取值
        /// </summary>
        protected virtual bool ToSure()
        {
            return SelectedItem != null;
        }

        private void Sure()
        {
            if (!ToSure())
            {
                MessageDialog.Show("请选择一项！", Title, MessageBoxButton.OK);
                return;
            }
            ReturnResult = true;
            Close();
        }

        /// <summary>
        /// 未删除的数据项(名称, UUID)
        /// </summary>
        protected static IEnumerable<CommonControlItem> Items<T>(IEnumerable<T> aModels, System.Func<T, string> aName) where T : MBase
        {
            return aModels.Where(m => m.EditStatus != EEditStatus.Delete).Select(m => new CommonControlItem() { Text = aName(m), Value = m.UUID });
        }
    }

    /// <summary>
    /// 选择计划(粘贴推广组的目标)
    /// </summary>
    public class PlanSelector : ListSelector
    {
        public long ReturnPlanuuid;

        public PlanSelector(DBKey aKey)
            : base("选择推广计划", Items(BPlan.GetList(aKey, null), p => p.Name))
        {
        }

        protected override bool ToSure()
        {
            if (SelectedItem == null) return false;
            ReturnPlanuuid = (long)SelectedItem.Value;
            return true;
        }
    }

    /// <summary>
    /// 选择推广组(粘贴的目标): 计划下的推广组, 计划为 0 时全部
    /// </summary>
    public class GroupSelector : ListSelector
    {
        public long ReturnGroupuuid;

        public GroupSelector(DBKey aKey, long aPlanUuid)
            : base("选择推广组", Items(BGroup.GetList(aKey, null).Where(g => aPlanUuid <= 0 || g.PlanUUID == aPlanUuid), g => g.Name))
        {
        }

        protected override bool ToSure()
        {
            if (SelectedItem == null) return false;
            ReturnGroupuuid = (long)SelectedItem.Value;
            return true;
        }
    }

    /// <summary>
    /// 选择网址: 账户的域名(电脑与移动), 可在其后补充路径
    /// </summary>
    public class PCDomainSelector : ListSelector
    {
        public string ReturnData;

        public PCDomainSelector(DBKey aKey, Window aOwner)
            : base("选择网址", Domains(aKey))
        {
            Owner = aOwner;
            WindowStartupLocation = aOwner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            TextBox_Value.Visibility = Visibility.Visible;
            ListBox_Items.SelectionChanged += (s, e) =>
            {
                if (SelectedItem != null) TextBox_Value.Text = "http://" + SelectedItem.Text + "/";
            };
        }

        protected override bool ToSure()
        {
            ReturnData = TextBox_Value.Text.Trim();
            return ReturnData.Length > 0;
        }

        private static IEnumerable<CommonControlItem> Domains(DBKey aKey)
        {
            MAccount account = aKey == null ? null : BAccount.GetByAccountID(aKey, MyConvert.ToLong(aKey.Key));
            List<string> domains = new List<string>();
            if (account != null)
            {
                domains.AddRange(JsonHelper.Deserialize<List<string>>(account.Domain) ?? new List<string>());
                domains.AddRange(JsonHelper.Deserialize<List<string>>(account.MobileDomain) ?? new List<string>());
            }
            return domains.Distinct().Select(d => new CommonControlItem() { Text = d, Value = d });
        }
    }
}
