using System.Windows;
using Editor.Domain.Common.Filter;
using Editor.BLL.Factory;
using Pro.QH360API.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.Common;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.BLL.UpdateDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.ExControls.Windows;
using Editor.Application.Selector;
using Editor.Application.MainWindow;
using Editor.Application.CustomControls;

namespace Editor.Application.Manager
{
    public partial class MainManager
    {
        
    }
}
