using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

using Pro.ExControls.Services;
using Pro.Global;

using Editor.Domain;
using Editor.BLL;
using Editor.DalInterface;
using Editor.Application.ViewModel;
using Pro.Extensions.DllExtensions;
using Pro.Extensions.EnumerExtensions;
using Pro.Extensions.WindowExtensions;

using Pro.QH360API;
using Pro.GardeLio.ErrorDictionary;
using Pro.Extensions.PageExtensions;
using Pro.ExControls.PageControls.EditorPaneUi;
using Pro.ExControls.WindowControls.AttachInputWins;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// KeywordEdit.xaml 的交互逻辑
    /// </summary>
    public partial class KeywordEdit : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public KeywordEdit()
        {
            this.InitializeComponent();
        }
    }
}
