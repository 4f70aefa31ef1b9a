/*
 * A WPF user control for the replace form that fills three combo boxes (type, range, column) from
 * CommonDataSource and selects the first entry of each. When the type selection changes, the range
 * and column boxes switch to that type's lists and go back to their first entry. GetDataModel
 * reads the current selections, the find and replace text and the check boxes into a new
 * FWReplaceEditModel. Loading and reading both log exceptions instead of throwing, so a failure
 * can return a partly filled model.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.FWEdit;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// FengWuWordReplace.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuWordReplace : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FengWuWordReplace()
        {
            // InitializeComponent has to run first, because LoadData uses the named combo boxes
            // that the XAML creates.
            InitializeComponent();
            LoadData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FWReplaceEditModel GetDataModel()
        {
            FWReplaceEditModel model = new FWReplaceEditModel();
            try
            {
                // 封文类型 
                CommonControlItem controlItem = null;
                // Stays at enum value 0 when nothing is selected or the item is not a
                // CommonControlItem.
                EFWType fwType = 0;
                controlItem = ComboBox_FengWuType.SelectedItem as CommonControlItem;
                if (controlItem is CommonControlItem)
                {
                    // If this cast throws, the catch below logs it and the settings after this
                    // point keep their defaults.
                    fwType = (EFWType)controlItem.Value;
                }

                model.FWType = fwType;

                // 范围 
                controlItem = null;
                List<int> fwRange = new List<int>();
                controlItem = ComboBox_FengWuRange.SelectedItem as CommonControlItem;
                if (controlItem is CommonControlItem)
                {
                    // The "as" cast gives null when Value is not a List<int>, so FWRange can end
                    // up null instead of the empty list it starts as.
                    fwRange = controlItem.Value as List<int>;
                }

                model.FWRange = fwRange;

                // 列 
                controlItem = null;
                int fwColumn = 0;
                controlItem = ComboBox_FengWuColumn.SelectedItem as CommonControlItem;
                if (controlItem is CommonControlItem)
                {
                    fwColumn = (int)controlItem.Value;
                }

                model.FWColoum = fwColumn;
                string find = Regex.Escape(this.TextBox_Find.Text.Trim());
                // Regex.Escape doubles each backslash, and this step turns every escaped pair back
                // into one backslash. Other metacharacters stay literal, but backslash sequences
                // the user typed still work as regex escapes. Example: typed "\d+" is escaped to
                // "\\d\+" and becomes "\d\+", which matches a digit followed by a literal plus.
                find = Regex.Replace(find, @"\\\\", @"\");
                model.FindString = find;
                // The replacement is only trimmed, not escaped.
                model.ReplaceString = this.TextBox_Replace.Text.Trim();
                if (this.CheckBox_Backup.IsChecked == true)
                {
                    model.NeedBackup = true;
                }
                else
                {
                    model.NeedBackup = false;
                }
                // The two check boxes map to four options, and both checked takes priority.
                // IsChecked is a bool?, so an indeterminate (null) state counts as unchecked.
                if (this.CheckBox_Case.IsChecked == true && this.CheckBox_MatchWord.IsChecked == true)
                {
                    model.ROpt = EWordReplaceOpt.MatchCaseMatchWord;
                }
                else if (this.CheckBox_Case.IsChecked == true)
                {
                    model.ROpt = EWordReplaceOpt.MatchCase;
                }
                else if (this.CheckBox_MatchWord.IsChecked == true)
                {
                    model.ROpt = EWordReplaceOpt.MatchWord;
                }
                else
                {
                    model.ROpt = EWordReplaceOpt.NoMatch;
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Print.Error(ex);
            }
            return model;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadData()
        {
            try
            {
                //封文类型
                ComboBox_FengWuType.SelectedValuePath = "Value";
                ComboBox_FengWuType.DisplayMemberPath = "Text";
                ComboBox_FengWuType.ItemsSource = CommonDataSource.FWTypeSource;
                ComboBox_FengWuType.SelectedIndex = 0;
                // The handler is attached after the first selection is set, so loading does not
                // fire it. That is why the range and column sources are set directly below, using
                // the Windows lists.
                ComboBox_FengWuType.SelectionChanged += ComboBox_FengWuType_SelectionChanged;

                //范围
                ComboBox_FengWuRange.SelectedValuePath = "Value";
                ComboBox_FengWuRange.DisplayMemberPath = "Text";
                ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                ComboBox_FengWuRange.SelectedIndex = 0;

                //列
                ComboBox_FengWuColumn.SelectedValuePath = "Value";
                ComboBox_FengWuColumn.DisplayMemberPath = "Text";
                ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsWordColoumSource;
                ComboBox_FengWuColumn.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Log.GetLog().Print.Error(ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ComboBox_FengWuType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem can be null, for example when the selection is cleared. In that case
            // the range and column boxes are left unchanged.
            if (this.ComboBox_FengWuType.SelectedItem == null)
            {
                return;
            }
            CommonControlItem controlItem = null;
            EFWType fwType = 0;
            controlItem = this.ComboBox_FengWuType.SelectedItem as CommonControlItem;
            if (controlItem is CommonControlItem)
            {
                fwType = (EFWType)controlItem.Value;
            }

            // A type not handled here keeps the previous range and column sources, but the
            // selection still resets below.
            switch (fwType)
            {
                case EFWType.Windows:
                    this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                    this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsWordColoumSource;
                    break;
                case EFWType.Guides:
                    this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.GuidesRangeSource;
                    this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.GuidesWordColoumSource;
                    break;
                case EFWType.Links:
                    this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.LinksRangeSource;
                    this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.LinksWordColoumSource;
                    break;
                case EFWType.Lists:
                    this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.ListsRangeSource;
                    this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.ListsWordColoumSource;
                    break;
            }
            // Resetting to index 0 after the source swap means GetDataModel reads an item from the
            // new list rather than an item or index left over from the old one.
            this.ComboBox_FengWuRange.SelectedIndex = 0;
            this.ComboBox_FengWuColumn.SelectedIndex = 0;
        }
    }
}
