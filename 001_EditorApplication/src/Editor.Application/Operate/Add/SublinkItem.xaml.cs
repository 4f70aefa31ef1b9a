using Editor.Application.Selector;
using Editor.Domain.Common;
using Pro.ServicesAPI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// SublinkItem.xaml 的交互逻辑
    /// </summary>
    public partial class SublinkItem : UserControl
    {
        /// <summary>
        /// Set by the owner. The delete button calls it with this row and does nothing while it is
        /// null.
        /// </summary>
        public Action<SublinkItem> DeleteCommand;

        private DBKey _thisKey = null;

        /// <summary>
        /// Used as the owner of the domain selector dialog opened from this row.
        /// </summary>
        private Window _thisOwner = null;

        public SublinkItem(DBKey aKey, Window aOwner)
        {
            _thisKey = aKey;
            _thisOwner = aOwner;

            InitializeComponent();
            Button_Delete.Click += new RoutedEventHandler(Command_Event);
            TextBox_DescriptionURL.LostFocus += new RoutedEventHandler(UrlFormat_Event);
            Button_DescriptionURL_Open.Click += new RoutedEventHandler(OpenURL_Event);
            Button_DescriptionURL_Selector.Click += new RoutedEventHandler(SelectedDomain_Event);
        }

        /// <summary>
        /// The selector is modal. The URL box changes only when the selector reports ReturnResult,
        /// and the chosen value then gets the same prefix rule as typed text.
        /// </summary>
        private void SelectedDomain_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aSelector = new PCDomainSelector(_thisKey, _thisOwner);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string aResult = aSelector.ReturnData;
                    GetWithURL(ref aResult);
                    TextBox_DescriptionURL.Text = aResult;
                }
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        private void OpenURL_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(TextBox_DescriptionURL.Text.Trim());
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// Trims and normalises the URL when focus leaves the box; an empty box stays empty.
        /// </summary>
        private void UrlFormat_Event(object sender, RoutedEventArgs e)
        {
            string aString = TextBox_DescriptionURL.Text.Trim();
            GetWithURL(ref aString);
            TextBox_DescriptionURL.Text = aString;
        }

        private void GetWithURL(ref string aString)
        {
            try
            {
                if (!string.IsNullOrEmpty(aString))
                {
                    if (!aString.StartsWith("http://") && !aString.StartsWith("https://"))
                    {
                        aString = "http://" + aString;
                    }
                }

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// 获取输入的标题
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            return TextBox_Description.Text.Trim();
        }

        /// <summary>
        /// 获取输入的地址
        /// </summary>
        /// <returns></returns>
        public string GetDescriptionURL()
        {
            return TextBox_DescriptionURL.Text.Trim();
        }

        private void Command_Event(object sender, RoutedEventArgs e)
        {
            if (DeleteCommand != null)
            {
                DeleteCommand(this);
            }
        }
    }
}
