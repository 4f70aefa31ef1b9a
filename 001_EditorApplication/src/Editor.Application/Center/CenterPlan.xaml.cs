using System.Windows;
using System.Windows.Controls;
using Editor.Application.EventMsg;
using Editor.Domain;//引用对象
using Editor.Domain.Interface;//引用对象
using Editor.Application.Utility.App.Collection;
using Editor.Application.Utility.App;
using Editor.Application.WindowAdd;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.BLL;
using Editor.DalInterface;
using Editor.Application.Utility.DataGridHelper;
using Pro.PlatformQH360.Domain;
using Editor.Application.Server.QH360.Request;
using Pro.ServicesAPI.JSON;
using Pro.PlatformQH360.JSONRequest.QH360;
using Editor.Application.Server.QH360.Response;
using Editor.Application.Server.QH360.Report.DayTable;
using Pro.Common;
using Editor.Application.Utility.InputCheck;
using Editor.Application.Utility;
using Editor.Application.WindowAdd.Plan.PlanWindow;
using Editor.Application.Utility.MyWindow;
using Editor.Application.WindowAdd.Log;
using Pro.ServicesAPI;
using Pro.PlatformQH360.JSONRequest;
using Pro.ExControls.Extend;
using Pro.ExControls.Class;
using Pro.ExControls.UserControls.Filter;
using Editor.Application.Utility.FilterHelper;
using Editor.Application.Operate;
using Editor.Application.Server.QH360.JsonSlot;
using Pro.QH360API.Class.Request;
using Pro.QH360API.Class;
using System.Windows.Threading;
using Editor.Application.Operate.EditPanel;
using Editor.Application.WindowAdd.Plan.Cost;
using Pro.GardeLio;
using Privonex.Ads;
using Pro.ExControls.Controls;
namespace Editor.Application.Center
{
    /// <summary>
    /// CenterPlan.xaml 的交互逻辑
    /// </summary>
    public partial class CenterPlan : UserControl
    {
        public CenterPlan()
        {
            this.InitializeComponent();
        }
    }
}
