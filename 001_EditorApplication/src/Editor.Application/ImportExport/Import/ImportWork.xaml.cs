/*
 * Shows the progress of an import as a percentage bar and label, plus a grid with one row per data
 * type that holds its success and fail counts. Each public setter routes its UI changes through
 * pbBar's dispatcher or through InvokeHelper, using the progress label as the target. A data
 * type's row is created the first time that type reports counts. The row is kept in a dictionary
 * for lookup and inserted into the bound collection in DataType order. SetComplate switches the
 * buttons to their finished state, and clicking a row's message button passes that row to
 * ErrorMessageFun.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using Editor.Domain.CommEnum;
using Pro.Common;
using Editor.Domain.Common.Report;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportWork.xaml 的交互逻辑
    /// </summary>
    public partial class ImportWork : UserControl
    {
        /// <summary>
        /// Bound to MyDataGrid in ThisInit; only the callback in SetProgressData adds rows to it.
        /// </summary>
        private ObservableCollection<ImportViewModel> _ImportViewModels = new ObservableCollection<ImportViewModel>();
        /// <summary>
        /// Maps each data type to its row in _ImportViewModels; both are filled together with the
        /// same instances.
        /// </summary>
        private ConcurrentDictionary<EDataType, ImportViewModel> _DataTypeImportViewModels = new ConcurrentDictionary<EDataType, ImportViewModel>();
        /// <summary>
        /// 当前值
        /// </summary>
        private double _Current = 0;
        /// <summary>
        /// 最大值
        /// </summary>
        private double _Max = 0;

        /// <summary>
        /// Called with a row's view model when that row's message button is clicked; if it is left
        /// null, clicks do nothing.
        /// </summary>
        public Action<ImportViewModel> ErrorMessageFun;

        public ImportWork()
        {
            InitializeComponent();
            ThisInit();
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        private void ThisInit()
        {
            try
            {
                // Binding once to this collection lets later Insert calls appear in the grid
                // without rebinding.
                MyDataGrid.ItemsSource = _ImportViewModels;
                // Hidden rather than Collapsed, so the button keeps its layout space until
                // SetComplate shows it.
                button_CsvFailMessage.Visibility = Visibility.Hidden;
                // A maximum of 1 avoids a zero maximum at start; with a current value of 0, the
                // bar and label begin at 0%.
                SetProgressValue(0, 1);
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        /// <summary>
        /// 设置进度条
        /// </summary>
        public void SetProgressValue(double aCurrent, double aMax)
        {
            try
            {
                _Current = aCurrent;
                _Max = aMax;
                int tmpRadiovalue = 0;
                // A zero maximum gives 0% instead of dividing by zero; for example, current 3 of
                // max 8 gives 37.5, which the int cast truncates to 37.
                if (_Max == 0 || _Current == 0)
                    tmpRadiovalue = 0;
                else
                    tmpRadiovalue = (int)((_Current / _Max) * 100);

                // Sets ProgressBar.Value through the bar's own dispatcher; Dispatcher.Invoke waits
                // until the call has run before returning.
                pbBar.Dispatcher.Invoke(
                    new Action<DependencyProperty, object>(pbBar.SetValue),
                    System.Windows.Threading.DispatcherPriority.Background,
                    new object[] { ProgressBar.ValueProperty, (double)tmpRadiovalue });

                InvokeHelper.Invoke(textBlock_progress, () =>
                {
                    textBlock_progress.Text = tmpRadiovalue + "%";
                }, System.Windows.Threading.DispatcherPriority.Inactive);
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }

        }
        /// <summary>
        /// 设置进度条
        /// </summary>
        public void SetProgressValue(double aCurrent)
        {
            try
            {
                // Reuses the _Max stored by the two-argument overload, so that overload must run
                // first with the real total; only the label changes here, not pbBar.
                _Current = aCurrent;
                int tmpRadiovalue = 0;
                if (_Max == 0 || _Current == 0)
                    tmpRadiovalue = 0;
                else
                    tmpRadiovalue = (int)((_Current / _Max) * 100);

                InvokeHelper.Invoke(textBlock_progress, () =>
                {
                    textBlock_progress.Text = tmpRadiovalue + "%";
                }, System.Windows.Threading.DispatcherPriority.Inactive);
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }

        }
        /// <summary>
        /// 设置导入条数据
        /// </summary>
        public void SetProgressData(EDataType aDataType, int aSuccessCount, int aFailCount)
        {
            try
            {
                InvokeHelper.Invoke(textBlock_progress, () =>
                {
                    // The first report for a type creates its row with zero counts, and the counts
                    // below are then applied.
                    if (_DataTypeImportViewModels.ContainsKey(aDataType) == false)
                    {
                        //初始为空,进行初始化
                        ImportViewModel tmpImportViewModel = new ImportViewModel();
                        tmpImportViewModel.DataType = aDataType;
                        tmpImportViewModel.Name = EnumExtensions.GetAttachBinderData(aDataType);
                        tmpImportViewModel.FailCount = 0;
                        tmpImportViewModel.SuccessCount = 0;
                        _DataTypeImportViewModels[aDataType] = tmpImportViewModel;
                        // Finds the first row whose DataType is not lower, so rows stay sorted;
                        // for example, with rows for types A and C, a new type B goes to index 1,
                        // and a type above all others goes to the end.
                        int index = 0;
                        foreach (var item in _ImportViewModels)
                        {
                            if (item.DataType >= tmpImportViewModel.DataType)
                                break;
                            index++;
                        }
                        _ImportViewModels.Insert(index, tmpImportViewModel);
                    }
                    // A row with failures shows its message button; a row with none hides it.
                    if (aFailCount != 0)
                    {
                        if (_DataTypeImportViewModels[aDataType].ButtonVisibility != Visibility.Visible)
                            _DataTypeImportViewModels[aDataType].ButtonVisibility = Visibility.Visible;
                    }
                    else
                    {
                        if (_DataTypeImportViewModels[aDataType].ButtonVisibility != Visibility.Collapsed)
                            _DataTypeImportViewModels[aDataType].ButtonVisibility = Visibility.Hidden;
                    }
                    // Counts are replaced, not added, so callers pass running totals.
                    _DataTypeImportViewModels[aDataType].FailCount = aFailCount;
                    _DataTypeImportViewModels[aDataType].SuccessCount = aSuccessCount;
                }, System.Windows.Threading.DispatcherPriority.Inactive);
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }

        /// <summary>
        /// 设置内容标签
        /// </summary>
        public void SetContentLable(String aMessage)
        {
            try
            {
                // Overwrites the percentage text; the next SetProgressValue call replaces this
                // message.
                InvokeHelper.InvokeOnCheck(textBlock_progress, () =>
                {
                    textBlock_progress.Text = aMessage;
                }, System.Windows.Threading.DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }

        /// <summary>
        /// 设置
        /// </summary>
        public void SetComplate()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(textBlock_progress, () =>
                {
                    // Once the import is finished, Cancel is hidden and the fail-message and
                    // change buttons become usable.
                    button_Complate.Visibility = Visibility.Visible;
                    button_Cancel.Visibility = Visibility.Hidden;
                    button_CsvFailMessage.Visibility = Visibility.Visible;
                    button_Change.IsEnabled = true;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }

        private void Button_Message_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Expects the sender's DataContext to be an ImportViewModel; any other context
                // skips the callback, and a sender that is not a Button ends in a logged
                // exception.
                ImportViewModel tmpModel = (sender as System.Windows.Controls.Button).DataContext as ImportViewModel;
                if (tmpModel != null && ErrorMessageFun != null)
                {
                    ErrorMessageFun(tmpModel);
                }


            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
    }
}
