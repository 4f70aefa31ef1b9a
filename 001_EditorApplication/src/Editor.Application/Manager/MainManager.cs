using System.Windows;
using Editor.Domain.Common.Filter;
using Editor.Domain.Common.Model;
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
using Editor.Application.AccountInfo;
using Pro.QH360API.Service.UserService;
using Pro.QH360API.Contract;
using Pro.QH360API.Request;
using Pro.QH360API.Response;
using Editor.Application.Templates.Search;
using Editor.Application.CustomControls;
using Editor.Domain.Common.Helper;

namespace Editor.Application.Manager
{
    public partial class MainManager
    {
        
    }
}
