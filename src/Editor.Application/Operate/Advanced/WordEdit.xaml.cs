using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 批量修改文字: 替换 / 插入 / 删除, 作用于所选数据类型的文字列
    /// </summary>
    public partial class WordEdit : PopupWindow
    {
        public bool ReturnResult = false;

        public WordEditModel ReturnData;

        public WordEdit()
        {
            InitializeComponent();
            Button_Sure.Click += Button_Sure_Click;
            Button_Cancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// 每次打开一个新窗口
        /// </summary>
        public static WordEdit GetInstance()
        {
            return new WordEdit();
        }

        /// <summary>
        /// 按数据类型列出可修改的文字列, 显示窗口
        /// </summary>
        public void ToShowDialog(EDataType aDataType)
        {
            foreach (KeyValuePair<string, string> column in GetColumns(aDataType))
            {
                ItemsControl_Columns.Items.Add(new CheckBox() { Content = column.Value, Tag = column.Key, IsChecked = true, Margin = new Thickness(0, 0, 10, 0), VerticalAlignment = VerticalAlignment.Center });
            }
            CommandHelper.ShowDialog(this);
        }

        private static Dictionary<string, string> GetColumns(EDataType aDataType)
        {
            switch (aDataType)
            {
                case EDataType.Plan: return new Dictionary<string, string>() { { "Name", "计划名称" } };
                case EDataType.Group: return new Dictionary<string, string>() { { "Name", "推广组名称" } };
                case EDataType.Keyword: return new Dictionary<string, string>() { { "Word", "关键词" } };
                case EDataType.Idea: return new Dictionary<string, string>() { { "Title", "标题" }, { "Desc1", "描述1" }, { "Desc2", "描述2" } };
                case EDataType.Sublink: return new Dictionary<string, string>() { { "Desc", "子链文字" } };
                case EDataType.Phone: return new Dictionary<string, string>() { { "Num", "电话号码" } };
                default: return new Dictionary<string, string>();
            }
        }

        private void Button_Sure_Click(object sender, RoutedEventArgs e)
        {
            List<string> columns = ItemsControl_Columns.Items.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (string)c.Tag).ToList();
            if (columns.Count == 0)
            {
                MessageDialog.Show("请选择修改范围！", Title, MessageBoxButton.OK);
                return;
            }
            bool backup = CheckBox_Backup.IsChecked == true;
            switch (TabControl_Type.SelectedIndex)
            {
                case 0:
                    if (string.IsNullOrEmpty(TextBox_Find.Text)) { MessageDialog.Show("请输入查找的文字！", Title, MessageBoxButton.OK); return; }
                    bool matchCase = CheckBox_MatchCase.IsChecked == true, matchWord = CheckBox_MatchWord.IsChecked == true;
                    ReturnData = new WordEditModel()
                    {
                        EditType = EWordEditType.Replace,
                        EditModel = new WordReplaceEditModel()
                        {
                            Coloums = columns, FindString = TextBox_Find.Text, ReplaceString = TextBox_Replace.Text, NeedBackup = backup,
                            ROpt = matchCase && matchWord ? EWordReplaceOpt.MatchCaseMatchWord : matchCase ? EWordReplaceOpt.MatchCase : matchWord ? EWordReplaceOpt.MatchWord : EWordReplaceOpt.NoMatch
                        }
                    };
                    break;
                case 1:
                    if (string.IsNullOrEmpty(TextBox_Insert.Text)) { MessageDialog.Show("请输入插入的文字！", Title, MessageBoxButton.OK); return; }
                    ReturnData = new WordEditModel()
                    {
                        EditType = EWordEditType.Insert,
                        EditModel = new WordInsertEditModel()
                        {
                            Coloums = columns, InsertString = TextBox_Insert.Text, NeedBackup = backup,
                            Post = RadioButton_End.IsChecked == true ? EWordInsertPost.AT_END : RadioButton_Both.IsChecked == true ? EWordInsertPost.AT_BOTH : EWordInsertPost.AT_START
                        }
                    };
                    break;
                default:
                    if (string.IsNullOrEmpty(TextBox_Delete.Text)) { MessageDialog.Show("请输入删除的文字！", Title, MessageBoxButton.OK); return; }
                    ReturnData = new WordEditModel()
                    {
                        EditType = EWordEditType.Delete,
                        EditModel = new WordDeleteEditModel() { Coloums = columns, DeleteString = TextBox_Delete.Text, NeedBackup = backup }
                    };
                    break;
            }
            ReturnResult = true;
            Close();
        }
    }
}
