using Editor.Domain.Common;
using Editor.Domain.DataModel;
using Editor.BLL.Manager;
using Pro.Common;
using Pro.Common.Notify;
using Pro.GardeLio;
using Pro.ServicesAPI.QH360.Manager;
using Pro.ServicesAPI.Yahoo.Manager;
using System.Windows;
using System.Windows.Controls;
using Pro.QH360API.Manager;
using Pro.QH360API.Model.ResultModelObject.AccoutManager;
using Editor.Domain.Comm;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 账户编辑
    /// </summary>
    public partial class AccountEdit : UserControl
    {
        public AccountEdit()
        {
            InitializeComponent();
        }
    }
}
