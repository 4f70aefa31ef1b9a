/*
 * One editable row of the hot-sale list, with name, description, URL and label-type inputs, a
 * delete button and a link selector button. The delete button only raises DeleteEvent and leaves
 * removal to the subscriber, which is the parent list. The selector opens a modal dialog built
 * from mKey and mOwner, which the parent assigns to each row.
 */
using Editor.Application.Selector;
using Editor.Domain;
using Editor.Domain.Common;
using Pro.Common;
using Pro.QH360API.Model.Request.FengWuRequest;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.FengWu
{
	public partial class FengWuListsItem : UserControl
	{
        public DBKey mKey = new DBKey();

        public Window mOwner;

        public FengWuListsItem()
        {
            InitializeComponent();
            InitializeControl();
        }
        private void InitializeControl()
        {
            try
            {
                Button_Delete.Click += delegate
                {
                    DeleteClick();
                };
                // Options show their Text and are identified by Value; the parent list matches
                // clicktitle against Value, and index 0 is the default.
                ComboBox_LableType.SelectedValuePath = @"Value";
                ComboBox_LableType.DisplayMemberPath = @"Text";
                ComboBox_LableType.ItemsSource = CommonDataSource.FWListsLableTypeSource;
                ComboBox_LableType.SelectedIndex = 0;

                Button_LinkURL1_Selector.Click += delegate
                {
                    URLSelectorClick();
                };
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        public event RoutedEventHandler DeleteEvent;
        private void URLSelectorClick()
        {
            try
            {
                PCDomainSelector dialog = new PCDomainSelector(mKey, mOwner);
                dialog.ShowDialog();
                if (dialog.ReturnResult)
                {
                    string _LinkURL1 = dialog.ReturnData;
                    HttpCheck(ref _LinkURL1);
                    TextBox_URL.Text = _LinkURL1;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void DeleteClick()
        {
            // Rows with no subscriber, such as the fixed rows and the first four rebuilt ones, do
            // nothing on click.
            if (DeleteEvent != null)
            {
                DeleteEvent(this, new RoutedEventArgs());
            }
        }
        public void HttpCheck(ref string aUrl)
        {
            try
            {
                if (!String.IsNullOrEmpty(aUrl))
                {
                    if (!aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                    {
                        aUrl = "http://" + aUrl;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
	}
}
