/*
 * Popup window whose behaviour comes entirely from its XAML; the constructor only loads the
 * markup, and the class adds no fields or handlers.
 */
namespace Editor.Application.Operate.Advanced
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Pro.ExControls.Windows;
    using Editor.Domain.CommEnum;


    public partial class URLSelector : PopupWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public URLSelector()
            : base()
        {
            this.InitializeComponent();
        }
    }
}
