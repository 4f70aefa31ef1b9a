using System.Windows;
using Editor.Application.Command;
using Editor.Domain.Common;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 批量修改出价: 统一出价, 或使用推广组出价
    /// </summary>
    public partial class PriceEdit : PopupWindow
    {
        public bool ReturnResult = false;

        public PriceEditModel ReturnData;

        public PriceEdit()
        {
            InitializeComponent();
            Button_Sure.Click += Button_Sure_Click;
            Button_Cancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// 每次打开一个新窗口
        /// </summary>
        public static PriceEdit GetInstance()
        {
            return new PriceEdit();
        }

        public void ToShowDialog()
        {
            CommandHelper.ShowDialog(this);
        }

        private void Button_Sure_Click(object sender, RoutedEventArgs e)
        {
            PriceEditModel model = new PriceEditModel() { UseGroupPrice = RadioButton_GroupPrice.IsChecked == true };
            if (!model.UseGroupPrice)
            {
                model.Price = MyConvert.ToDouble(TextBox_Price.Text);
                if (model.Price <= 0)
                {
                    MessageDialog.Show("请输入正确的出价！", Title, MessageBoxButton.OK);
                    return;
                }
            }
            ReturnData = model;
            ReturnResult = true;
            Close();
        }
    }
}
