/*
 * Collects the settings for a delete edit from three combo boxes and a backup check box, and
 * returns them as an FWDeleteEditModel. The constructor fills the type, range and column lists.
 * Picking a different type swaps the range and column lists for that type's sources and reselects
 * their first entries, so GetDataModel reads range and column entries from lists that match the
 * chosen type. The control keeps no state of its own, and GetDataModel reads the current
 * selections on each call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Pro.Common;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.FWEdit;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// FengWuWordDelete.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuWordDelete : UserControl
    {
        public FengWuWordDelete()
        {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// Each selection is read on its own. A missing selection, or one that is not a
        /// CommonControlItem, leaves that field at its fallback: the default EFWType, an empty
        /// range list or column 0. If a cast throws, the exception is logged and the partly filled
        /// model is still returned, so the result is never null.
        /// </summary>
        public FWDeleteEditModel GetDataModel()
        {
            FWDeleteEditModel Frt_Result = new FWDeleteEditModel();
            try
            {
                CommonControlItem tmpControlItem = null;

                EFWType tmpFWType = default(EFWType);
                tmpControlItem = this.ComboBox_FengWuType.SelectedItem as CommonControlItem;
                if (tmpControlItem != null)
                {
                    tmpFWType = (EFWType)tmpControlItem.Value;
                }
                Frt_Result.FWType = tmpFWType;

                tmpControlItem = null;
                List<int> tmpFWRange = new List<Int32>();
                tmpControlItem = this.ComboBox_FengWuRange.SelectedItem as CommonControlItem;
                if (tmpControlItem != null)
                {
                    // The range is taken with 'as', so a Value that is not a List<int> yields null
                    // rather than the empty list created above.
                    tmpFWRange = tmpControlItem.Value as List<int>;
                }
                Frt_Result.FWRange = tmpFWRange;

                tmpControlItem = null;
                int tmpFWColoum = 0;
                tmpControlItem = this.ComboBox_FengWuColumn.SelectedItem as CommonControlItem;
                if (tmpControlItem != null)
                {
                    // This is a direct unbox, so Value must be a boxed int. Anything else throws,
                    // and the catch below returns the model with the backup flag not yet set.
                    tmpFWColoum = (int)tmpControlItem.Value;
                }
                Frt_Result.FWColoum = tmpFWColoum;

                // IsChecked is a bool?, so an indeterminate (null) state counts as no backup.
                if(this.CheckBox_Backup.IsChecked == true)
                {
                    Frt_Result.NeedBackup = true;
                }
                else
                {
                    Frt_Result.NeedBackup = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
            return Frt_Result;
        }

        #region Private Func

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init()
        {
            try
            {
                //初始化类型
                ComboBox_FengWuType.SelectedValuePath = "Value";
                ComboBox_FengWuType.DisplayMemberPath = "Text";
                ComboBox_FengWuType.ItemsSource = CommonDataSource.FWTypeSource;
                // The first type is selected before the handler is attached, so this initial
                // selection does not run ComboBox_FengWuType_SelectionChanged. That is why the
                // range and column lists below are filled directly with the Windows sources.
                ComboBox_FengWuType.SelectedIndex = 0;
                ComboBox_FengWuType.SelectionChanged += new SelectionChangedEventHandler(ComboBox_FengWuType_SelectionChanged);
                //初始化值域
                ComboBox_FengWuRange.SelectedValuePath = "Value";
                ComboBox_FengWuRange.DisplayMemberPath = "Text";
                ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                ComboBox_FengWuRange.SelectedIndex = 0;
                //初始化列
                ComboBox_FengWuColumn.SelectedValuePath = "Value";
                ComboBox_FengWuColumn.DisplayMemberPath = "Text";
                ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsWordColoumSource;
                ComboBox_FengWuColumn.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ComboBox_FengWuType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection is cleared there is nothing to react to, and the dependent lists
            // are left as they are.
            if (this.ComboBox_FengWuType.SelectedItem == null) { return; }
            CommonControlItem tmpControlItem = null;

            EFWType tmpFWType = default(EFWType);
            tmpControlItem = this.ComboBox_FengWuType.SelectedItem as CommonControlItem;
            if (tmpControlItem != null)
            {
                tmpFWType = (EFWType)tmpControlItem.Value;
            }
            // Each known type maps to its own pair of range and column sources. Any other value
            // returns early and leaves both lists and their selections unchanged.
            switch (tmpFWType)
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
                default:
                    return;
            }
            // Both boxes are reset to their first entry so the range and column come from the new
            // type's lists rather than keeping the position selected in the previous lists.
            this.ComboBox_FengWuRange.SelectedIndex = 0;
            this.ComboBox_FengWuColumn.SelectedIndex = 0;
        }

        #endregion
    }
}
