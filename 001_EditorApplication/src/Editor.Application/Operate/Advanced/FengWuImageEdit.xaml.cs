namespace Editor.Application.Operate.Advanced
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Pro.ExControls.Windows;
    using Editor.Domain.EditorDB;
    using Editor.Domain.Common;
    using Pro.QH360API.Model;
    using FengWuRequest = Pro.QH360API.Model.Request.FengWuRequest;
    using Pro.GardeLio;
    using Editor.BLL;
    using Pro.Common;
    using Editor.Domain;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using Editor.Domain.Common.FWEdit;
    using System.IO;
    using Editor.Domain.Config;
    using Editor.Domain.CommEnum;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;

    /// <summary>
    /// FengWuImageEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuImageEdit : Pro.ExControls.Windows.PopupWindow
    {
        #region 变量声明

        /// <summary>返回数据</summary>
        public FWImageEditModel ReturnData;

        /// <summary>是否确定</summary>
        public bool ReturnResult = false;

        /// <summary>方法实例</summary>
        private static FengWuImageEdit _instance;

        /// <summary>ArticleKey</summary>
        private DBKey mArticleKey = null;

        #endregion

        #region 窗体加载

        /// <summary>窗体加载</summary>
        private FengWuImageEdit()
        {
            InitializeComponent();
            this.InitWindow();
        }

        /// <summary>获取实例</summary>
        public static FengWuImageEdit GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FengWuImageEdit();
                _instance.Owner = System.Windows.Application.Current.MainWindow;
                _instance.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return _instance;
        }

        /// <summary>获取数据模型</summary>
        private FWImageEditModel GetValue()
        {
            FWImageEditModel FWData = new FWImageEditModel();
            try
            {
                CommonControlItem typeItem = null;
                EFWType type = EFWType.None;
                typeItem = this.ComboBox_FengWuType.SelectedItem as CommonControlItem;
                if (typeItem != null)
                {
                    type = (EFWType)typeItem.Value;
                }
                FWData.FWType = type;
                CommonControlItem rangeItem = null;
                List<int> range = new List<int>();
                rangeItem = this.ComboBox_FengWuRange.SelectedItem as CommonControlItem;
                if (rangeItem != null)
                {
                    range = rangeItem.Value as List<int>;
                }
                FWData.FWRange = range;
                CommonControlItem ColoumItem = null;
                int Coloum = 0;
                ColoumItem = this.ComboBox_FengWuColumn.SelectedItem as CommonControlItem;
                if (ColoumItem != null)
                {
                    Coloum = (int)ColoumItem.Value;
                }
                FWData.FWColoum = Coloum;
                if (this.Button_ChangeImage1.Tag != null)
                {
                    FWData.ImagePath = this.Button_ChangeImage1.Tag.ToString();
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return FWData;
        }


        #endregion

        #region 加载控件

        /// <summary>加载控件</summary>
        private void InitWindow()
        {
#if Security
            if (!WaterMark.Security.CheckLisenceState())
            {
                return;
            }
#endif
            try
            {
                //绑定事件
                this.Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                this.Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                this.Closing += new System.ComponentModel.CancelEventHandler(FengWuImageEdit_Closing);
                //类型
                this.ComboBox_FengWuType.SelectedValuePath = "Value";
                this.ComboBox_FengWuType.DisplayMemberPath = "Text";
                this.ComboBox_FengWuType.ItemsSource = new ObservableCollection<CommonControlItem>() { new CommonControlItem() { Text = EnumExtensions.GetAttachBinderData(EFWType.Windows), Value = (int)EFWType.Windows } };
                this.ComboBox_FengWuType.SelectedIndex = 0;
                this.ComboBox_FengWuType.SelectionChanged += new SelectionChangedEventHandler(ComboBox_FengWuType_SelectionChanged);
                //范围 
                this.ComboBox_FengWuRange.SelectedValuePath = "Value";
                this.ComboBox_FengWuRange.DisplayMemberPath = "Text";
                this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                this.ComboBox_FengWuRange.SelectedIndex = 0;
                //列数
                this.ComboBox_FengWuColumn.SelectedValuePath = "Value";
                this.ComboBox_FengWuColumn.DisplayMemberPath = "Text";
                this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsImageColoumSource;
                this.ComboBox_FengWuColumn.SelectedIndex = 0;
                //图片更改
                this.Button_ChangeImage1.Click += new RoutedEventHandler(Button_ChangeImage10_Click);
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 获取图片路径

        /// <summary>获取图片路径</summary>
        private string GetImagePath()
        {
            try
            {
                string UploadImagePath = "";
                //实例化OpenFileDialog
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.RestoreDirectory = true;
                //默认文件类型为jpg
                openFileDialog.DefaultExt = ".jpg";
                //设置文件类型
                openFileDialog.Filter = "图片(*.jpg;*.jpeg;*.png;*.bmp;*.gif) | *.jpg;*.jpeg;*.png;*.bmp;*.gif";
                //保存上次打开的文件路径
                openFileDialog.RestoreDirectory = true;
                //判断是否选择文件
                Nullable<bool> result = openFileDialog.ShowDialog();
                if (result == true)
                {
                    //获取文件路径
                    UploadImagePath = openFileDialog.FileName;
                    string NewImagePath = Path.Combine(EditorConfig.FengWuImageFilePath, mArticleKey.Key);
                    if (!Directory.Exists(NewImagePath))
                    {
                        Directory.CreateDirectory(NewImagePath);
                    }
                    //获取文件名
                    string FileName = MyTools.NewGuid();
                    string SavePath = Path.Combine(NewImagePath, FileName);
                    File.Copy(UploadImagePath, SavePath, true);
                    UploadImagePath = SavePath;
                }
                else
                {
                    UploadImagePath = "";
                }
                return UploadImagePath;
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return "";
            }
        }

        #endregion

        #region 选择图片

        /// <summary>选择图片</summary>
        private void Button_ChangeImage10_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Url = GetImagePath();
                if (!string.IsNullOrEmpty(Url))
                {
                    this.Button_ChangeImage1.Background = new ImageBrush(new BitmapImage(new Uri(Url, UriKind.RelativeOrAbsolute)));
                    this.Button_ChangeImage1.Tag = Url;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 切换

        /// <summary>切换</summary>
        private void ComboBox_FengWuType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ComboBox_FengWuType.SelectedItem == null)
            {
                return;
            }
            CommonControlItem typeItem = null;
            EFWType type = EFWType.None;
            typeItem = this.ComboBox_FengWuType.SelectedItem as CommonControlItem;
            if (typeItem != null)
            {
                type = (EFWType)typeItem.Value;
            }
            if (type != EFWType.None && type == EFWType.Windows)
            {
                this.ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                this.ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsImageColoumSource;
            }
        }

        #endregion

        #region 取消

        /// <summary>取消</summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ReturnResult = false;
                this.ReturnData = null;
                this.Hide();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 保存

        /// <summary>保存</summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ReturnData = this.GetValue();
                if (string.IsNullOrEmpty(this.ReturnData.ImagePath))
                {
                    MessageDialog.Show("请先上传图片");
                    return;
                }
                this.ReturnResult = true;
                this.Hide();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 窗体关闭

        /// <summary>窗体关闭</summary>
        private void FengWuImageEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        #endregion

        #region 显示模态窗体

        /// <summary>显示模态窗体</summary>
        public void ToShowDialog(DBKey aKey)
        {
            try
            {
                this.mArticleKey = aKey;
                this.ReturnResult = false;
                this.ReturnData = null;
                InvokeHelper.Invoke(this, () =>
                {
                    this.ShowDialog();
                },
                DispatcherPriority.Normal);
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion
    }
}
