/*
 * Manages an editable hot-sale list of FengWuListsItem rows inside StackPanel_Items, where the
 * last child is treated as the add button. There are four fixed rows set up on load, and rows
 * added later get a delete button. Add and delete handlers insert or remove rows, renumber titles
 * and hide the add button once there are six rows. A checkbox turns every row's
 * product-description box on or off and sets HasDesc. GetDataModel reads the rows into ListsType
 * objects, and SetControlValue rebuilds the rows from such a list. Rows copy mKey and mOwner when
 * they are created or when Loaded runs, so the host should set both first.
 */
using Pro.QH360API.Model.Request.FengWuRequest;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application;
using Editor.Domain.Common;
using Editor.Domain;

namespace Editor.Application.Operate.FengWu
{
    public partial class FengWuLists : UserControl
    {
        /// <summary>
        /// Each row copies this when it is created or loaded, so assigning a new value here later
        /// does not reach rows that already exist.
        /// </summary>
        public DBKey mKey = new DBKey();

        /// <summary>
        /// Owner window passed to each row for its modal link selector.
        /// </summary>
        public Window mOwner;

        /// <summary>
        /// Mirrors the description checkbox; the check handlers and SetControlValue set it.
        /// </summary>
        public bool HasDesc = false;

        public FengWuLists()
        {
            InitializeComponent();
            InitializeControl();
        }
        private void InitializeControl()
        {
            try
            {
                Button_Add.Click += delegate
                {
                    AddClick();
                };
                CheckBox_ProductDesc.Checked += delegate
                {
                    ProductDescChecked();
                };
                CheckBox_ProductDesc.Unchecked += delegate
                {
                    ProductDescUnChecked();
                };
                // Row setup waits for Loaded so that mOwner and mKey, assigned by the host after
                // construction, reach the fixed rows.
                this.Loaded += FengWuLists_Loaded;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void FengWuLists_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The four rows declared in markup get no delete button, and their description box
                // starts disabled whatever the checkbox shows.
                ListsItem1.Label_Title.Content = "热销榜TOP1";
                ListsItem1.Button_Delete.Visibility = Visibility.Collapsed;
                ListsItem1.TextBox_ProductDesc.IsEnabled = false;
                ListsItem1.mOwner = mOwner;
                ListsItem1.mKey = mKey;

                ListsItem2.Label_Title.Content = "热销榜TOP2";
                ListsItem2.Button_Delete.Visibility = Visibility.Collapsed;
                ListsItem2.TextBox_ProductDesc.IsEnabled = false;
                ListsItem2.mOwner = mOwner;
                ListsItem2.mKey = mKey;

                ListsItem3.Label_Title.Content = "热销榜TOP3";
                ListsItem3.Button_Delete.Visibility = Visibility.Collapsed;
                ListsItem3.TextBox_ProductDesc.IsEnabled = false;
                ListsItem3.mOwner = mOwner;
                ListsItem3.mKey = mKey;

                ListsItem4.Label_Title.Content = "热销榜TOP4";
                ListsItem4.Button_Delete.Visibility = Visibility.Collapsed;
                ListsItem4.TextBox_ProductDesc.IsEnabled = false;
                ListsItem4.mOwner = mOwner;
                ListsItem4.mKey = mKey;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void ProductDescUnChecked()
        {
            try
            {
                int count = StackPanel_Items.Children.Count;
                // The last child is treated as the add button, so the loop stops one short of the
                // end. With no rows the body never runs and HasDesc keeps its old value.
                for (int i = 0; i < count - 1; i++)
                {
                    FengWuListsItem item = StackPanel_Items.Children[i] as FengWuListsItem;
                    item.TextBox_ProductDesc.IsEnabled = false;
                    HasDesc = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void ProductDescChecked()
        {
            try
            {
                int count = StackPanel_Items.Children.Count;
                // Same range as the unchecked handler: every child except the trailing button.
                for (int i = 0; i < count - 1; i++)
                {
                    FengWuListsItem item = StackPanel_Items.Children[i] as FengWuListsItem;
                    item.TextBox_ProductDesc.IsEnabled = true;
                    HasDesc = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void AddClick()
        {
            try
            {
                FengWuListsItem item = new FengWuListsItem();
                item.mKey = mKey;
                item.mOwner = mOwner;
                // Only rows added here get a visible delete button and a subscription to
                // DeleteEvent.
                item.Button_Delete.Visibility = Visibility.Visible;
                item.DeleteEvent += Item_DeleteEvent;
                // The child count includes the trailing button, so it equals the new row's 1-based
                // number. With four rows and the button, sub is 5, the row is titled TOP5 and
                // inserted at index 4, just before the button.
                int sub = StackPanel_Items.Children.Count;
                item.Label_Title.Content = "附加热销榜TOP" + sub + "项:";
                // IsChecked is a nullable bool, so the cast throws if it is ever null; the catch
                // then logs and no row is added.
                if ((bool)CheckBox_ProductDesc.IsChecked)
                {
                    item.TextBox_ProductDesc.IsEnabled = true;
                }
                else
                {
                    item.TextBox_ProductDesc.IsEnabled = false;
                }
                StackPanel_Items.Children.Insert(sub - 1, item);
                // sub is 6 when the sixth row goes in, so the panel is capped at six rows.
                if (sub == 6)
                {
                    Button_Add.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void Item_DeleteEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                FengWuListsItem item = sender as FengWuListsItem;
                // A sender that is not a row becomes null, which Contains rejects, so only the
                // renumbering runs.
                if (StackPanel_Items.Children.Contains(item))
                {
                    StackPanel_Items.Children.Remove(item);
                }
                int count = StackPanel_Items.Children.Count;
                // Every row before the trailing button is retitled by position, the first four
                // included, so the numbers stay continuous after a removal.
                for (int i = 0; i < count - 1; i++)
                {
                    FengWuListsItem temp = StackPanel_Items.Children[i] as FengWuListsItem;
                    temp.Label_Title.Content = "附加热销榜TOP" + (i + 1) + "项:";
                }
                // After a removal there are at most six rows plus the button, so the add button
                // becomes visible again.
                if (count <= 6)
                {
                    Button_Add.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        private void AddHttp(ref string link)
        {
            try
            {
                if (!string.IsNullOrEmpty(link))
                {
                    if (!link.StartsWith("http://") && !link.StartsWith("https://"))
                    {
                        link = "http://" + link;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        public List<ListsType> GetDataModel()
        {
            try
            {
                List<ListsType> _Data = new List<ListsType>();
                // Every child is scanned, and anything that is not a row, such as the trailing
                // button, fails the cast and is skipped.
                foreach (object item in StackPanel_Items.Children)
                {
                    FengWuListsItem list = item as FengWuListsItem;
                    if (list != null)
                    {
                        ListsType type = new ListsType();
                        type.title = list.TextBox_ProductName.Text.Trim();
                        // Descriptions are read only while the checkbox is ticked; otherwise the
                        // field keeps its default in ListsType.
                        if ((bool)CheckBox_ProductDesc.IsChecked)
                        {
                            type.description = list.TextBox_ProductDesc.Text.Trim();
                        }
                        string link = list.TextBox_URL.Text.Trim();
                        AddHttp(ref link);
                        type.url = link;
                        type.text = list.TextBox_Desc.Text.Trim();
                        // clicktitle takes the selected option's Value as text and stays unset
                        // when nothing is selected.
                        if (list.ComboBox_LableType.SelectedItem != null)
                        {
                            CommonControlItem commonControl = list.ComboBox_LableType.SelectedItem as CommonControlItem;
                            type.clicktitle = commonControl.Value.ToString();
                        }
                        _Data.Add(type);
                    }
                }
                return _Data;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                // Callers get null instead of a partial list if reading any row throws.
                return null;
            }
        }
        public void SetControlValue(List<ListsType> aData)
        {
            try
            {
                // A null or empty list leaves the current rows unchanged.
                if (aData == null || aData.Count == 0)
                {
                    return;
                }
                Button button = null;
                int i = 0;
                // Removes every row and every Button child and keeps the last Button seen so it
                // can be added back. i only moves past other children, because RemoveAt shifts the
                // next child into slot i.
                while (i < StackPanel_Items.Children.Count)
                {
                    if (StackPanel_Items.Children[i] is FengWuListsItem)
                    {
                        StackPanel_Items.Children.RemoveAt(i);
                        continue;
                    }
                    if (StackPanel_Items.Children[i] is Button)
                    {
                        button = StackPanel_Items.Children[i] as Button;
                        StackPanel_Items.Children.RemoveAt(i);
                        continue;
                    }
                    i++;
                }
                bool hasDesc = false;
                for (i = 0; i < aData.Count; i++)
                {
                    ListsType type = aData[i];
                    FengWuListsItem item = new FengWuListsItem();
                    item.mKey = mKey;
                    item.mOwner = mOwner;
                    // Entries from the fifth on can be deleted, like rows added with the add
                    // button. The first four cannot, like the fixed rows.
                    if (i > 3)
                    {
                        item.Button_Delete.Visibility = Visibility.Visible;
                        item.DeleteEvent += Item_DeleteEvent;
                    }
                    item.TextBox_ProductName.Text = type.title;
                    item.TextBox_ProductDesc.Text = type.description;
                    item.TextBox_Desc.Text = type.text;
                    // Picks the option whose Value text equals clicktitle. Without a match the row
                    // keeps the option at index 0 that its constructor selected.
                    foreach (CommonControlItem sourceItem in item.ComboBox_LableType.ItemsSource)
                    {
                        if (type.clicktitle == sourceItem.Value.ToString())
                        {
                            item.ComboBox_LableType.SelectedItem = sourceItem;
                            break;
                        }
                    }
                    item.TextBox_URL.Text = type.url;
                    // Rebuilt rows all use the numbered title format that AddClick and the delete
                    // handler use, the first four included.
                    item.Label_Title.Content = "附加热销榜TOP" + (i + 1) + "项:";
                    StackPanel_Items.Children.Add(item);
                    if (!String.IsNullOrEmpty(type.description))
                    {
                        hasDesc = true;
                    }
                }
                // The button goes back as the last child, which the count - 1 loops in this class
                // rely on.
                StackPanel_Items.Children.Add(button);
                // The checkbox is ticked when any entry has a description. Setting IsChecked to
                // the value it already holds raises no Checked or Unchecked event, so the rows are
                // enabled or disabled here directly instead of through the handlers.
                if (hasDesc)
                {
                    HasDesc = true;
                    CheckBox_ProductDesc.IsChecked = true;
                    int count = StackPanel_Items.Children.Count;
                    for (int j = 0; j < count - 1; j++)
                    {
                        FengWuListsItem item = StackPanel_Items.Children[j] as FengWuListsItem;
                        item.TextBox_ProductDesc.IsEnabled = true;
                    }
                }
                else
                {
                    HasDesc = false;
                    CheckBox_ProductDesc.IsChecked = false;
                    int count = StackPanel_Items.Children.Count;
                    for (int j = 0; j < count - 1; j++)
                    {
                        FengWuListsItem item = StackPanel_Items.Children[j] as FengWuListsItem;
                        item.TextBox_ProductDesc.IsEnabled = false;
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
