/*
 * Shows the import errors in a popup window, with the caller's title and error list. The
 * constructor loads the XAML layout first, then binds the list and sets the title. Any failure
 * while binding is logged and not thrown.
 */
using System;
using System.Collections.Generic;

using Editor.Domain.Common;
using System.Text;


namespace Editor.Application.ImportExport.Import
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Editor.Domain.Common.Import;
    using System.Collections.Generic;

    /// <summary>
    /// ImportErrorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImportErrorWindow : Pro.ExControls.Windows.PopupWindow
    {
        private StringBuilder myReportText;

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ImportErrorWindow(string aTitle, List<ImportErrorModel> aErrors)
        {
            this.myReportText = new StringBuilder();
            // InitializeComponent must run before InitWindow, because ErrorListView is created by
            // the XAML load and is not available until then.
            this.InitializeComponent();
            InitWindow(aTitle, aErrors);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitWindow(string aTitle, List<ImportErrorModel> aErrors)
        {
            try
            {
                // Only the reference to the caller's list is stored, so the view shows the same
                // list object that was passed in.
                ErrorListView.ItemsSource = aErrors;
                this.Title = aTitle;
            }
            catch (Exception ex)
            {
                // The window is still constructed after a logged failure, so the caller gets a
                // window with whatever was set before the exception.
                LogHelper.GetInstance().Print.Error(ex);
            }
        }
    }
}
