/*
 * Edits three parallel groups of guide links. Each group has a title box and a panel of
 * FengWuGuidesItem rows, and each panel ends with an add button. The add and delete handlers for
 * each group insert new rows before that trailing button, renumber the row titles, and hide or
 * show the button so that adding stops at ten rows. The control's mKey and mOwner are handed down
 * to every row: to the rows in markup when the control loads, and to each row when it is created
 * later. GetDataModel reads the three groups into request objects, and SetControlValue rebuilds
 * the panels from such a list, so the two form a round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using Editor.Domain.Common;
using Editor.DalInterface;
using Pro.Common;
namespace Editor.Application.Operate.FengWu
{
    /// <summary>
    /// FengWuGuides.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuGuides : UserControl
    {
        /// <summary>
        /// Shared with every row in all three groups. The constructor gives it a fresh DBKey. Rows
        /// copy the field's value when the control loads or when the row is created, so assigning a
        /// new value here afterwards does not reach rows that already received it.
        /// </summary>
        public DBKey mKey;
        /// <summary>
        /// Owner window passed to each row alongside mKey. Nothing in this class assigns it, so the
        /// rows get null unless the creator sets it before they receive it.
        /// </summary>
        public Window mOwner;
        public FengWuGuides()
        {
            mKey = new DBKey();
            InitializeComponent();
            // Init attaches handlers after InitializeComponent because the buttons it refers to
            // exist only once the markup has been loaded.
            Init();
        }
        private void Init()
        {
            try
            {
                ///添加3组指南的事件 第1组
                Button_Add1.Click += Button_AddItem_Click;
                ///添加3组指南的事件 第2组
                Button_Add2.Click += Button_AddItem_Click2;
                ///添加3组指南的事件 第3组
                Button_Add3.Click += Button_AddItem_Click3;
                // Passing values to the fixed rows is deferred to Loaded so that mKey and mOwner
                // values assigned after construction are the ones the rows get.
                this.Loaded += FengWuGuides_Loaded;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and the control keeps whatever handlers were
                // attached before the exception.
                LogManager.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// Gives the nine rows declared in markup, three per group, this control's key and owner,
        /// then labels them in order within each group. Loaded can fire again if the control is
        /// removed and re-added to the visual tree; in that case these assignments simply repeat
        /// and overwrite the titles.
        /// </summary>
        private void FengWuGuides_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //第1组
                Item1_Guides1.mKey = this.mKey;
                Item1_Guides1.mOwner = this.mOwner;

                Item1_Guides2.mKey = this.mKey;
                Item1_Guides2.mOwner = this.mOwner;

                Item1_Guides3.mKey = this.mKey;
                Item1_Guides3.mOwner = this.mOwner;

                //第2组
                Item2_Guides1.mKey = this.mKey;
                Item2_Guides1.mOwner = this.mOwner;

                Item2_Guides2.mKey = this.mKey;
                Item2_Guides2.mOwner = this.mOwner;

                Item2_Guides3.mKey = this.mKey;
                Item2_Guides3.mOwner = this.mOwner;

                //第3组
                Item3_Guides1.mKey = this.mKey;
                Item3_Guides1.mOwner = this.mOwner;

                Item3_Guides2.mKey = this.mKey;
                Item3_Guides2.mOwner = this.mOwner;

                Item3_Guides3.mKey = this.mKey;
                Item3_Guides3.mOwner = this.mOwner;
                //添加标题文本

                Item1_Guides1.Label_Title.Content = "指南一";
                Item1_Guides2.Label_Title.Content = "指南二";
                Item1_Guides3.Label_Title.Content = "指南三";
                Item2_Guides1.Label_Title.Content = "指南一";
                Item2_Guides2.Label_Title.Content = "指南二";
                Item2_Guides3.Label_Title.Content = "指南三";
                Item3_Guides1.Label_Title.Content = "指南一";
                Item3_Guides2.Label_Title.Content = "指南二";
                Item3_Guides3.Label_Title.Content = "指南三";
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 添加指南按钮事件-第1组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddItem_Click(object sender, RoutedEventArgs e)
        {
            // Adds one row to the first group, wired to the first group's delete handler and
            // sharing this control's key and owner.
            try
            {
                FengWuGuidesItem newItem = new FengWuGuidesItem();
                newItem.mKey = this.mKey;
                newItem.mOwner = this.mOwner;
                // Each row's delete event goes to the handler for its own group, so removing and
                // renumbering touch only this panel.
                newItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent);
                // The count includes the trailing add button. With three rows plus the button,
                // nCount is 4, so the new row is titled 指南4 and inserted at index 3, just before
                // the button.
                int nCount = StackPanel_Items1.Children.Count;
                newItem.Label_Title.Content = "指南" + nCount;
                StackPanel_Items1.Children.Insert((nCount) - 1, newItem);
                // An nCount of 10 means nine rows plus the button before this insert. The group
                // now has ten rows, so the button is hidden to stop further adds.
                if (nCount == 10)
                {
                    Button_Add1.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 添加指南按钮事件-第2组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddItem_Click2(object sender, RoutedEventArgs e)
        {
            // Same scheme as the first group, applied to the second panel, its add button and its
            // own delete handler.
            try
            {
                FengWuGuidesItem newItem = new FengWuGuidesItem();
                newItem.mKey = this.mKey;
                newItem.mOwner = this.mOwner;
                newItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent2);
                int nCount = StackPanel_Items2.Children.Count;
                newItem.Label_Title.Content = "指南" + nCount;
                StackPanel_Items2.Children.Insert((nCount) - 1, newItem);
                if (nCount == 10)
                {
                    Button_Add2.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }

        /// <summary>
        /// 添加指南按钮事件-第3组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddItem_Click3(object sender, RoutedEventArgs e)
        {
            // Same scheme as the first group, applied to the third panel, its add button and its
            // own delete handler.
            try
            {
                FengWuGuidesItem newItem = new FengWuGuidesItem();
                newItem.mKey = this.mKey;
                newItem.mOwner = this.mOwner;
                newItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent3);
                int nCount = StackPanel_Items3.Children.Count;
                newItem.Label_Title.Content = "指南" + nCount;
                StackPanel_Items3.Children.Insert((nCount) - 1, newItem);
                if (nCount == 10)
                {
                    Button_Add3.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }

        /// <summary>
        /// Removes the sending row from the first panel, renumbers the remaining rows starting at
        /// 指南1, and makes the add button visible again.
        /// </summary>
        void Item_DeleteEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                //第1组指南类删除按钮事件
                FengWuGuidesItem item = sender as FengWuGuidesItem;
                // Contains guards against a sender that is not in this panel. In that case nothing
                // is removed, but the renumbering and the button update still run.
                if (StackPanel_Items1.Children.Contains(item))
                {
                    StackPanel_Items1.Children.Remove(item);
                }
                // After the removal the count again includes the trailing button, so the loop
                // stops at nCount - 1 and retitles only rows. For example, after deleting one of
                // five rows, nCount is 5 and indices 0 to 3 become 指南1 to 指南4.
                int nCount = StackPanel_Items1.Children.Count;
                //重设控件的标题序号
                for (int i = 0; i < nCount - 1; i++)
                {
                    // The cast assumes every child before the last one is a row, which holds while
                    // the add button stays as the final child.
                    FengWuGuidesItem newItem = StackPanel_Items1.Children[i] as FengWuGuidesItem;
                    newItem.Label_Title.Content = "指南" + (i + 1);
                }
                // When the group was filled only through the add button, it holds at most ten
                // rows, so after a removal the panel has at most ten children and the button
                // reappears.
                if (nCount <= 10)
                {
                    Button_Add1.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }

        /// <summary>
        /// Delete handler for the second group; it follows the same steps as the first group's
        /// handler, but against StackPanel_Items2 and Button_Add2.
        /// </summary>
        void Item_DeleteEvent2(object sender, RoutedEventArgs e)
        {
            try
            {
                //第2组指南类删除按钮事件
                FengWuGuidesItem item = sender as FengWuGuidesItem;
                if (StackPanel_Items2.Children.Contains(item))
                {
                    StackPanel_Items2.Children.Remove(item);
                }
                int nCount = StackPanel_Items2.Children.Count;
                //重设控件的标题序号
                for (int i = 0; i < nCount - 1; i++)
                {
                    FengWuGuidesItem newItem = StackPanel_Items2.Children[i] as FengWuGuidesItem;
                    newItem.Label_Title.Content = "指南" + (i + 1);
                }
                if (nCount <= 10)
                {
                    Button_Add2.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }

        /// <summary>
        /// Delete handler for the third group; it follows the same steps as the first group's
        /// handler, but against StackPanel_Items3 and Button_Add3.
        /// </summary>
        void Item_DeleteEvent3(object sender, RoutedEventArgs e)
        {
            try
            {
                //第3组指南类删除按钮事件
                FengWuGuidesItem item = sender as FengWuGuidesItem;
                if (StackPanel_Items3.Children.Contains(item))
                {
                    StackPanel_Items3.Children.Remove(item);
                }
                int nCount = StackPanel_Items3.Children.Count;
                //重设控件的标题序号
                for (int i = 0; i < nCount - 1; i++)
                {
                    FengWuGuidesItem newItem = StackPanel_Items3.Children[i] as FengWuGuidesItem;
                    newItem.Label_Title.Content = "指南" + (i + 1);
                }
                if (nCount <= 10)
                {
                    Button_Add3.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }
        private void CheckUrl(ref string aUrl)
        {
            try
            {
                if (!string.IsNullOrEmpty(aUrl) && !aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                {
                    aUrl = "http://" + aUrl;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// Builds exactly three GuidesType entries, one per group in panel order, each with the
        /// trimmed group title and its links. A group with no complete rows still contributes an
        /// entry with an empty links list. Returns null if anything throws, so callers have to
        /// allow for that.
        /// </summary>
        public List<Pro.QH360API.Model.Request.FengWuRequest.GuidesType> GetDataModel()
        {
            try
            {
                // List order matches the group numbers, so SetControlValue can map entry 0 back to
                // group 1, entry 1 to group 2 and entry 2 to group 3.
                List<Pro.QH360API.Model.Request.FengWuRequest.GuidesType> aData = new List<Pro.QH360API.Model.Request.FengWuRequest.GuidesType>();
                //第1组
                Pro.QH360API.Model.Request.FengWuRequest.GuidesType newItem = new Pro.QH360API.Model.Request.FengWuRequest.GuidesType();
                newItem.title = this.ItemName1.Text.Trim();
                newItem.links = new List<Pro.QH360API.Model.Request.FengWuRequest.LinksType>();
                // Iterates all children. The as-cast with the null check skips the trailing add
                // button and any other element that is not a row.
                foreach (object item in StackPanel_Items1.Children)
                {
                    FengWuGuidesItem guidesItem = item as FengWuGuidesItem;
                    if (guidesItem != null)
                    {
                        //如果名称不为空
                        if (!string.IsNullOrEmpty(guidesItem.TextBox_Text.Text.Trim()) && !string.IsNullOrEmpty(guidesItem.TextBox_Url.Text.Trim()))
                        {
                            // A row is kept only if both its text and its URL are non-empty after
                            // trimming. Half-filled rows are dropped silently, and the text and
                            // URL that are kept are stored trimmed.
                            string aUrl = guidesItem.TextBox_Url.Text.Trim();
                            CheckUrl(ref aUrl);
                            Pro.QH360API.Model.Request.FengWuRequest.LinksType modelLinks = new Pro.QH360API.Model.Request.FengWuRequest.LinksType();
                            modelLinks.text = guidesItem.TextBox_Text.Text.Trim();
                            modelLinks.url = aUrl;
                            newItem.links.Add(modelLinks);
                        }
                    }
                }
                aData.Add(newItem);
                //第2组
                Pro.QH360API.Model.Request.FengWuRequest.GuidesType newItem2 = new Pro.QH360API.Model.Request.FengWuRequest.GuidesType();
                newItem2.title = this.ItemName2.Text.Trim();
                newItem2.links = new List<Pro.QH360API.Model.Request.FengWuRequest.LinksType>();
                // Second group, read with the same row filter and URL normalisation as the first.
                foreach (object item in StackPanel_Items2.Children)
                {
                    FengWuGuidesItem guidesItem = item as FengWuGuidesItem;
                    if (guidesItem != null)
                    {
                        //如果名称不为空
                        if (!string.IsNullOrEmpty(guidesItem.TextBox_Text.Text.Trim()) && !string.IsNullOrEmpty(guidesItem.TextBox_Url.Text.Trim()))
                        {
                            string aUrl = guidesItem.TextBox_Url.Text.Trim();
                            CheckUrl(ref aUrl);
                            Pro.QH360API.Model.Request.FengWuRequest.LinksType modelLinks = new Pro.QH360API.Model.Request.FengWuRequest.LinksType();
                            modelLinks.text = guidesItem.TextBox_Text.Text.Trim();
                            modelLinks.url = aUrl;
                            newItem2.links.Add(modelLinks);
                        }
                    }
                }
                aData.Add(newItem2);
                //第3组
                Pro.QH360API.Model.Request.FengWuRequest.GuidesType newItem3 = new Pro.QH360API.Model.Request.FengWuRequest.GuidesType();
                newItem3.title = this.ItemName3.Text.Trim();
                newItem3.links = new List<Pro.QH360API.Model.Request.FengWuRequest.LinksType>();
                // Third group, read with the same row filter and URL normalisation as the first.
                foreach (object item in StackPanel_Items3.Children)
                {
                    FengWuGuidesItem guidesItem = item as FengWuGuidesItem;
                    if (guidesItem != null)
                    {
                        //如果名称不为空
                        if (!string.IsNullOrEmpty(guidesItem.TextBox_Text.Text.Trim()) && !string.IsNullOrEmpty(guidesItem.TextBox_Url.Text.Trim()))
                        {
                            string aUrl = guidesItem.TextBox_Url.Text.Trim();
                            CheckUrl(ref aUrl);
                            Pro.QH360API.Model.Request.FengWuRequest.LinksType modelLinks = new Pro.QH360API.Model.Request.FengWuRequest.LinksType();
                            modelLinks.text = guidesItem.TextBox_Text.Text.Trim();
                            modelLinks.url = aUrl;
                            newItem3.links.Add(modelLinks);
                        }
                    }
                }
                aData.Add(newItem3);
                // The three entries are returned even when every links list is empty, so the
                // result's count does not depend on user input.
                return aData;
            }
            catch (Exception ex)
            {
                LogManager.GetLogger().Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Replaces the rows of each group with those from aData: entry 0 fills group 1, entry 1
        /// fills group 2, entry 2 fills group 3, and entries beyond the third are ignored. Null or
        /// empty input leaves the controls untouched. A list with fewer than three entries leaves
        /// the remaining groups as they were.
        /// </summary>
        public void SetControlValue(List<Pro.QH360API.Model.Request.FengWuRequest.GuidesType> aData)
        {
            try
            {
                if (aData == null || aData.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < aData.Count; i++)
                {
                    Pro.QH360API.Model.Request.FengWuRequest.GuidesType newItem = aData[i];
                    if (i == 0)
                    {
                        this.ItemName1.Text = newItem.title;
                        Button button = null;
                        int k = 0;
                        // Clears the panel by removing at index k without ever advancing k, so
                        // each removal shifts the next child into slot k. The add button is kept
                        // in a local rather than discarded so it can be put back after the new
                        // rows.
                        while (k < StackPanel_Items1.Children.Count)
                        {
                            if (StackPanel_Items1.Children[k] is FengWuGuidesItem)
                            {
                                StackPanel_Items1.Children.RemoveAt(k);
                            }
                            else if (StackPanel_Items1.Children[k] is Button)
                            {
                                button = StackPanel_Items1.Children[k] as Button;
                                StackPanel_Items1.Children.RemoveAt(k);
                            }
                        }
                        // Each link's links list must be non-null. Each link becomes a row showing
                        // its text and URL, titled by its one-based position, and wired to this
                        // group's delete handler.
                        for (int j = 0; j < newItem.links.Count; j++)
                        {
                            FengWuGuidesItem guidesItem = new FengWuGuidesItem();
                            guidesItem.mKey = this.mKey;
                            guidesItem.mOwner = this.mOwner;
                            guidesItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent);//删除按钮(默认前3个隐藏)
                            guidesItem.TextBox_Text.Text = newItem.links[j].text;
                            guidesItem.TextBox_Url.Text = newItem.links[j].url;

                            // Rows at j = 0, 1 and 2 are created with CanDelete false, and rows
                            // from the fourth onward with CanDelete true, so only rows beyond the
                            // first three can be deleted.
                            if (j > 2)
                            {
                                guidesItem.CanDelete = true;
                            }
                            else
                            {
                                guidesItem.CanDelete = false;
                            }


                            // Titles here are 指南1, 指南2 and so on by position, the same numbering
                            // the delete handler restores after a removal.
                            guidesItem.Label_Title.Content = "指南" + (j + 1);
                            StackPanel_Items1.Children.Add(guidesItem);
                        }
                        // At this point Children holds only the new rows, so loading exactly ten
                        // links hides the add button, matching the limit that the add handler
                        // enforces.
                        if (StackPanel_Items1.Children.Count == 10)
                        {
                            button.Visibility = Visibility.Collapsed;
                        }
                        // Re-adding the button last keeps it as the final child. The add handlers
                        // rely on this when they insert at Count - 1, and the delete handlers rely
                        // on it when they skip the last child during renumbering.
                        StackPanel_Items1.Children.Add(button);
                    }
                    // Second group: same rebuild as the first, using StackPanel_Items2 and
                    // Item_DeleteEvent2.
                    if (i == 1)
                    {
                        this.ItemName2.Text = newItem.title;
                        Button button2 = null;
                        int k = 0;
                        while (k < StackPanel_Items2.Children.Count)
                        {
                            if (StackPanel_Items2.Children[k] is FengWuGuidesItem)
                            {
                                StackPanel_Items2.Children.RemoveAt(k);
                            }
                            else if (StackPanel_Items2.Children[k] is Button)
                            {
                                button2 = StackPanel_Items2.Children[k] as Button;
                                StackPanel_Items2.Children.RemoveAt(k);
                            }
                        }
                        for (int j = 0; j < newItem.links.Count; j++)
                        {
                            FengWuGuidesItem guidesItem = new FengWuGuidesItem();
                            guidesItem.mKey = this.mKey;
                            guidesItem.mOwner = this.mOwner;
                            guidesItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent2);//删除按钮(默认前3个隐藏)
                            guidesItem.TextBox_Text.Text = newItem.links[j].text;
                            guidesItem.TextBox_Url.Text = newItem.links[j].url;

                            if (j > 2)
                            {
                                guidesItem.CanDelete = true;
                            }
                            else
                            {
                                guidesItem.CanDelete = false;
                            }


                            guidesItem.Label_Title.Content = "指南" + (j + 1);
                            StackPanel_Items2.Children.Add(guidesItem);
                        }
                        if (StackPanel_Items2.Children.Count == 10)
                        {
                            button2.Visibility = Visibility.Collapsed;
                        }
                        StackPanel_Items2.Children.Add(button2);
                    }
                    // Third group: same rebuild as the first, using StackPanel_Items3 and
                    // Item_DeleteEvent3.
                    if (i == 2)
                    {
                        this.ItemName3.Text = newItem.title;
                        Button button2 = null;
                        int k = 0;
                        while (k < StackPanel_Items3.Children.Count)
                        {
                            if (StackPanel_Items3.Children[k] is FengWuGuidesItem)
                            {
                                StackPanel_Items3.Children.RemoveAt(k);
                            }
                            else if (StackPanel_Items3.Children[k] is Button)
                            {
                                button2 = StackPanel_Items3.Children[k] as Button;
                                StackPanel_Items3.Children.RemoveAt(k);
                            }
                        }
                        for (int j = 0; j < newItem.links.Count; j++)
                        {
                            FengWuGuidesItem guidesItem = new FengWuGuidesItem();
                            guidesItem.mKey = this.mKey;
                            guidesItem.mOwner = this.mOwner;
                            guidesItem.DeleteEvent += new RoutedEventHandler(Item_DeleteEvent3);//删除按钮(默认前3个隐藏)
                            guidesItem.TextBox_Text.Text = newItem.links[j].text;
                            guidesItem.TextBox_Url.Text = newItem.links[j].url;

                            if (j > 2)
                            {
                                guidesItem.CanDelete = true;
                            }
                            else
                            {
                                guidesItem.CanDelete = false;
                            }


                            guidesItem.Label_Title.Content = "指南" + (j + 1);
                            StackPanel_Items3.Children.Add(guidesItem);
                        }
                        if (StackPanel_Items3.Children.Count == 10)
                        {
                            button2.Visibility = Visibility.Collapsed;
                        }
                        StackPanel_Items3.Children.Add(button2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so groups rebuilt before the failure
                // keep their new rows while later groups stay as they were.
                LogManager.GetLogger().Print.Error(ex);
            }
        }
    }
}
