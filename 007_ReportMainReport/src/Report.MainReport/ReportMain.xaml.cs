/*
 * Serves as the report module's root UserControl. The constructor loads configuration and sets up
 * child controls through MainManager. On Loaded, it records a tracking entry, loads control data
 * and creates the background task bar helper. The three task methods forward to that helper, so
 * they need Loaded to have run first.
 */
using Privonex.Tracking;
using Report.MainReport.Manage;
using System.Reflection.Emit;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Report.MainReport {
    /// <summary>ReportMain.xaml 的交互逻辑</summary>
    public partial class ReportMain : UserControl {
        /// <summary>构造</summary>
        public ReportMain() {
            this.InitializeComponent();
            // Configuration is loaded before ToInitControl receives this control.
            MainManager.ToLoadConfig("");
            MainManager.ToInitControl(this);

            this.Loaded += new RoutedEventHandler( ReportMain_Loaded );
        }

        /// <summary>控件加载完毕</summary>
        void ReportMain_Loaded( object sender, RoutedEventArgs e ) {
            // Records a tracking entry using the module code, the depth and the literal arguments
            // shown, before any data is loaded.
            TrackingManager.Show( Privonex.Tracking.model.EModuleCode.报告EK, 2, "报告概览", EDepth.部位, "" );
            MainManager.ToLoadControlData();
            InitControl();
        }

        /// <summary>初始化界面内容</summary>
        private void InitControl() {
            mBackTaskHelper = new BackTaskBar.BackTaskBarHelper( ReportTaskBar );
        }

        /// <summary>添加待办任务</summary>
        public void AddBackTask( Report.Model.Common.TaskCommand command ) {
            mBackTaskHelper.AddBackTask( command );
        }

        /// <summary>删除待办任务</summary>
        public void RemoveBackTask( Report.Model.Common.TaskCommand aComm ) {
            mBackTaskHelper.RemoveBackTask( aComm );
        }

        /// <summary>返回待办任务</summary>
        public void ReturenBackTask( Report.Model.Common.TaskCommand aComm ) {
            mBackTaskHelper.ReturenBackTask( aComm );
        }

        /// <summary>
        /// This field stays null until InitControl runs from Loaded. Until then, the task methods
        /// have no helper to forward to.
        /// </summary>
        private BackTaskBar.BackTaskBarHelper mBackTaskHelper;
    }
}
