/*
 * WPF user control code-behind that only builds its XAML-defined content when constructed, holding
 * no state or logic.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;


using Editor.Domain;
using Editor.BLL;
using Editor.DalInterface;

using Pro.QH360API;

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
            // Loads the control's XAML markup; named elements declared there stay null until this
            // call runs.
            this.InitializeComponent();
        }
    }
}
