/*
 * Backs an editor panel holding up to four showcase entries, each with a title, description, link
 * and picture, and converts them to and from a list of WindowsType objects. Picture buttons copy
 * the chosen file into a folder named after the current account key and remember the copied path
 * in the button's Tag. Link buttons open a domain selector for that same account. GetDataModel
 * reads the controls into the list, and SetControlValue fills the controls from one. The Add and
 * Delete buttons show or hide the fourth entry, and GetDataModel includes that entry only while it
 * is shown.
 */
using Editor.Domain.Common;
using Pro.Common;
using Pro.QH360API.Model.Request.FengWuRequest;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Pro.GardeLio;

namespace Editor.Application.Operate.FengWu
{
    /// <summary>
    /// 编辑凤舞推广橱窗信息
    /// </summary>
    public partial class FengWuWindow : UserControl
    {
        /// <summary>
        /// 当前账户标识
        /// </summary>
        public DBKey mKey = new DBKey();
        /// <summary>
        /// Window passed unchanged as the second argument to every domain selector dialog opened
        /// from the link buttons.
        /// </summary>
        public Window mOwner;

        /// <summary>
        /// 初始化环境信息
        /// </summary>
        public FengWuWindow()
        {
            // The named buttons and grids are created by InitializeComponent, so it has to run
            // before InstallEvent attaches handlers to them.
            this.InitializeComponent();
            InstallEvent();
        }
        

        /// <summary>
        /// 安装事件
        /// </summary>
        private void InstallEvent()
        {
            // Every clickable control gets its handler here, once per control instance; a failure
            // is logged and any handlers attached before it stay attached.
            try
            {
                this.Button_ChangeImage1.Click += new RoutedEventHandler(Button_ChangeImage1_Click);
                this.Button_ChangeImage2.Click += new RoutedEventHandler(Button_ChangeImage2_Click);
                this.Button_ChangeImage3.Click += new RoutedEventHandler(Button_ChangeImage3_Click);
                this.Button_ChangeImage4.Click += new RoutedEventHandler(Button_ChangeImage4_Click);
                this.Button_Add.Click += new RoutedEventHandler(Button_Add_Click); // 增加按钮
                this.Button_Delete.Click += new RoutedEventHandler(Button_Delete_Click); // 删除按钮
                this.Button_ItemURL1_Selector.Click += new RoutedEventHandler(Button_ItemURL1_Selector_Click); // 选择地址
                this.Button_ItemURL2_Selector.Click += new RoutedEventHandler(Button_ItemURL2_Selector_Click);
                this.Button_ItemURL3_Selector.Click += new RoutedEventHandler(Button_ItemURL3_Selector_Click);
                this.Button_ItemURL4_Selector.Click += new RoutedEventHandler(Button_ItemURL4_Selector_Click);
            }
            catch (Exception e)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e);
            }
        }
        /// <summary>
        /// Delete only collapses the fourth row and shows Add again; the row's text, link and
        /// picture stay in the controls, so Add later brings them back, and GetDataModel ignores
        /// them while the row is hidden.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Grid_Product4.Visibility = System.Windows.Visibility.Collapsed;
                this.Button_Add.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// Add is the opposite of Delete: it reveals the fourth row and hides itself, so at most
        /// one extra row can be added.
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Grid_Product4.Visibility = System.Windows.Visibility.Visible;
                this.Button_Add.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 触发选择的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ChangeImage4_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OpenFileSelector returns either the path of a fresh copy under the account's
                // image folder or an empty string when the dialog is cancelled or the copy fails,
                // so the empty check leaves the button unchanged in those cases.
                string fileName = this.OpenFileSelector();
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The preview is built from the copied file, and Tag keeps that copied path;
                    // GetDataModel later reads Tag as the entry's image.
                    this.Button_ChangeImage4.Background = new ImageBrush(new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute)));
                    this.Button_ChangeImage4.Tag = fileName;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 触发选择的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ChangeImage3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same flow as the fourth picture button, applied to the third entry's button.
                string fileName = this.OpenFileSelector();
                if (!string.IsNullOrEmpty(fileName))
                {
                    this.Button_ChangeImage3.Background = new ImageBrush(new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute)));
                    this.Button_ChangeImage3.Tag = fileName;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 触发选择的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ChangeImage2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same flow as the fourth picture button, applied to the second entry's button.
                string fileName = this.OpenFileSelector();
                if (!string.IsNullOrEmpty(fileName))
                {
                    this.Button_ChangeImage2.Background = new ImageBrush(new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute)));
                    this.Button_ChangeImage2.Tag = fileName;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 触发选择的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ChangeImage1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same flow as the fourth picture button, applied to the first entry's button.
                string fileName = this.OpenFileSelector();
                if (!string.IsNullOrEmpty(fileName))
                {
                    this.Button_ChangeImage1.Background = new ImageBrush(new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute)));
                    this.Button_ChangeImage1.Tag = fileName;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ItemURL4_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new modal selector is built for each click, scoped to the current account key
                // and owned by mOwner.
                Editor.Application.Selector.PCDomainSelector aSelector = new Editor.Application.Selector.PCDomainSelector(this.mKey, this.mOwner);
                aSelector.ShowDialog();
                // Only a confirmed selection changes the text box; closing the dialog any other
                // way leaves the current link as it is.
                if (aSelector.ReturnResult)
                {
                    string domain = aSelector.ReturnData;
                    this.FormatWWW(ref domain);
                    this.ItemURL4.Text = domain;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ItemURL3_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same selector flow as the fourth link button, writing into the third link box.
                Editor.Application.Selector.PCDomainSelector aSelector = new Editor.Application.Selector.PCDomainSelector(this.mKey, this.mOwner);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string domain = aSelector.ReturnData;
                    this.FormatWWW(ref domain);
                    this.ItemURL3.Text = domain;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ItemURL2_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same selector flow as the fourth link button, writing into the second link box.
                Editor.Application.Selector.PCDomainSelector aSelector = new Editor.Application.Selector.PCDomainSelector(this.mKey, this.mOwner);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string domain = aSelector.ReturnData;
                    this.FormatWWW(ref domain);
                    this.ItemURL2.Text = domain;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ItemURL1_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same selector flow as the fourth link button, writing into the first link box.
                Editor.Application.Selector.PCDomainSelector aSelector = new Editor.Application.Selector.PCDomainSelector(this.mKey, this.mOwner);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string domain = aSelector.ReturnData;
                    this.FormatWWW(ref domain);
                    this.ItemURL1.Text = domain;
                }
            }
            catch (Exception e1)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e1);
            }
        }

        /// <summary>
        /// 将字符串转换位BitmapImage
        /// </summary>
        /// <param name="aPath"></param>
        /// <returns></returns>
        private BitmapImage ConvertBitmapImage(string aPath)
        {
            // Returns null when the path is empty, missing or unreadable, because every exception
            // ends in the catch below.
            BitmapImage image = null;
            try
            {
                using (FileStream fs = new FileStream(aPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The whole file is read into a byte array and the stream is closed before the
                    // bitmap is built, so the image decodes from the in-memory copy rather than
                    // from the open file.
                    byte[] byteArray = new byte[fs.Length];
                    fs.Read(byteArray, 0, byteArray.Length);
                    fs.Close();
                    // 文件读出来了
                    image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = new MemoryStream(byteArray);
                    image.EndInit();
                }
            }
            catch (Exception e)
            {
                // The failure is logged with a message, and the caller gets null instead of an
                // exception.
                EditorLog.Instance().Print.Error("转换BitmapImage出现问题", e);
                image = null;
            }
            return image;
        }

        /// <summary>
        /// 获取图片文件路径
        /// </summary>
        /// <returns></returns>
        private string OpenFileSelector()
        {
            try
            {
                // Starts empty so a cancelled dialog returns "" through the else branch.
                string fileName = "";
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.RestoreDirectory = true;
                openFileDialog.DefaultExt = ".png";
                // Four filter choices are offered, one per extension: png, jpeg, jpg and gif; png
                // is the default.
                openFileDialog.Filter = "Image files (*.png)|*.png|JPEG files (*.jpeg)|*.jpeg|JPG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif";
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == true)
                {
                    fileName = openFileDialog.FileName;

                    // 拷贝放到另外的系统目录里面去
                    string path = System.IO.Path.Combine(Editor.Domain.Config.EditorConfig.FengWuImageFilePath, this.mKey.Key);
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    // The copy gets a new GUID-based name with no extension, so choosing the same
                    // source twice yields two separate copies; overwrite is allowed but a new name
                    // never collides.
                    string newName = Pro.Common.MyTools.NewGuid();
                    string aTarget = System.IO.Path.Combine(path, newName);
                    System.IO.File.Copy(fileName, aTarget, true);
                    // From here on the caller only sees the copied path, never the file the user
                    // picked.
                    fileName = aTarget;
                }
                else
                {
                    fileName = "";
                }
                return fileName;
            }
            catch (Exception e)
            {
                // Dialog or copy failures are logged and reported as "", which callers treat the
                // same as a cancelled dialog.
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e);
                return "";
            }
        }
        /// <summary>
        /// 校验网址，缺少协议头时补全
        /// </summary>
        /// <param name="strURI"></param>
        private void FormatWWW(ref string strURI)
        {
            try
            {
                if (!string.IsNullOrEmpty(strURI) && !strURI.StartsWith("http://") && !strURI.StartsWith("https://"))
                {
                    strURI = "http://" + strURI;
                }
            }
            catch (Exception e)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 获取请求数据
        /// </summary>
        /// <returns></returns>
        public List<WindowsType> GetDataModel()
        {
            try
            {
                // Entries one to three are always added, even when every field in them is blank,
                // so the list has three items, or four when the fourth row is shown.
                List<WindowsType> aList = new List<WindowsType>();
                {
                    WindowsType aPage = new WindowsType();

                    aPage.title = this.ItemName1.Text.Trim();
                    aPage.description = this.ItemDesc1.Text.Trim();
                    string URL = this.ItemURL1.Text.Trim();
                    this.FormatWWW(ref URL);
                    aPage.url = URL;
                    // Tag is set only after a picture has been chosen or loaded; without one,
                    // image keeps whatever default WindowsType gives it.
                    if (this.Button_ChangeImage1.Tag != null)
                    {
                        aPage.image = this.Button_ChangeImage1.Tag.ToString();
                    }
                    aList.Add(aPage);
                }
                {
                    WindowsType aPage = new WindowsType();

                    aPage.title = this.ItemName2.Text.Trim();
                    aPage.description = this.ItemDesc2.Text.Trim();
                    string URL = this.ItemURL2.Text.Trim();
                    this.FormatWWW(ref URL);
                    aPage.url = URL;
                    if (this.Button_ChangeImage2.Tag != null)
                    {
                        aPage.image = this.Button_ChangeImage2.Tag.ToString();
                    }
                    aList.Add(aPage);
                }
                {
                    WindowsType aPage = new WindowsType();

                    aPage.title = this.ItemName3.Text.Trim();
                    aPage.description = this.ItemDesc3.Text.Trim();
                    string URL = this.ItemURL3.Text.Trim();
                    this.FormatWWW(ref URL);
                    aPage.url = URL;
                    if (this.Button_ChangeImage3.Tag != null)
                    {
                        aPage.image = this.Button_ChangeImage3.Tag.ToString();
                    }
                    aList.Add(aPage);
                }
                // The fourth entry counts only while its row is visible, which Add, Delete and
                // SetControlValue control.
                if (this.Grid_Product4.Visibility == System.Windows.Visibility.Visible)
                {
                    WindowsType aPage = new WindowsType();

                    aPage.title = this.ItemName4.Text.Trim();
                    aPage.description = this.ItemDesc4.Text.Trim();
                    string URL = this.ItemURL4.Text.Trim();
                    this.FormatWWW(ref URL);
                    aPage.url = URL;
                    if (this.Button_ChangeImage4.Tag != null)
                    {
                        aPage.image = this.Button_ChangeImage4.Tag.ToString();
                    }
                    aList.Add(aPage);
                }
                return aList;
            }
            catch (Exception e)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e);
                // Any exception while reading the controls gives null rather than a partial list,
                // so callers must handle both null and a list.
                return null;
            }
        }

        /// <summary>
        /// 设置界面数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetControlValue(List<WindowsType> aData)
        {
            try
            {
                // A null or empty list leaves every control as it was, including the fourth row's
                // visibility.
                if (null == aData || 0 == aData.Count)
                {
                    return;
                }
                // Position in the list decides the row: index 0 fills row one up to index 3 for
                // row four; items from index 4 onward match no branch and are skipped.
                for (int i = 0; i < aData.Count; i++)
                {
                    WindowsType WindowsType = aData[i];
                    if (i == 0)
                    {
                        this.ItemName1.Text = WindowsType.title;
                        this.ItemDesc1.Text = WindowsType.description;
                        // Loaded links go into the box as they are; the http prefix is added only
                        // when GetDataModel reads them back.
                        this.ItemURL1.Text = WindowsType.url;
                        // The stored path is read from disk; if it fails, ConvertBitmapImage
                        // returns null and the row still gets its text and Tag.
                        this.Button_ChangeImage1.Background = new ImageBrush(ConvertBitmapImage(WindowsType.image));
                        // Tag keeps the stored path even when the preview failed to load, so
                        // GetDataModel returns the same image value unchanged.
                        this.Button_ChangeImage1.Tag = WindowsType.image;
                    }
                    if (i == 1)
                    {
                        this.ItemName2.Text = WindowsType.title;
                        this.ItemDesc2.Text = WindowsType.description;
                        this.ItemURL2.Text = WindowsType.url;
                        this.Button_ChangeImage2.Background = new ImageBrush(ConvertBitmapImage(WindowsType.image));
                        this.Button_ChangeImage2.Tag = WindowsType.image;
                    }
                    if (i == 2)
                    {
                        this.ItemName3.Text = WindowsType.title;
                        this.ItemDesc3.Text = WindowsType.description;
                        this.ItemURL3.Text = WindowsType.url;
                        this.Button_ChangeImage3.Background = new ImageBrush(ConvertBitmapImage(WindowsType.image));
                        this.Button_ChangeImage3.Tag = WindowsType.image;
                    }
                    // Only a fourth item reveals row four and hides Add; with three or fewer items
                    // the row keeps its current visibility.
                    if (i == 3)
                    {
                        this.ItemName4.Text = WindowsType.title;
                        this.ItemDesc4.Text = WindowsType.description;
                        this.ItemURL4.Text = WindowsType.url;
                        this.Button_ChangeImage4.Background = new ImageBrush(ConvertBitmapImage(WindowsType.image));
                        this.Button_ChangeImage4.Tag = WindowsType.image;
                        // These two lines match what Add does, so the Add and Delete buttons stay
                        // consistent after loading.
                        this.Grid_Product4.Visibility = System.Windows.Visibility.Visible;
                        this.Button_Add.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            catch (Exception e)
            {
                Editor.Domain.Common.EditorLog.Instance().Print.Error(e);
            }
        }
    }


}
