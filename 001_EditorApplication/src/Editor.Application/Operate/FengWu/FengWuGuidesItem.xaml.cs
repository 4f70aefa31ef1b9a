namespace Editor.Application.Operate.FengWu
{
    using Editor.Application.Selector;
    using Editor.Domain.Common;
    using log4net;
    using Pro.Common;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// FengWuGuidesItem.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuGuidesItem : UserControl
    {
        /// <summary>
        /// Passed unchanged to each PCDomainSelector this row opens.
        /// </summary>
        public DBKey mKey = new DBKey();
        /// <summary>
        /// Owner window for the selector dialog; it stays null unless the creator assigns it.
        /// </summary>
        public Window mOwner;
        /// <summary>
        /// Light grey hover background; mouse leave resets the background to white.
        /// </summary>
        private SolidColorBrush Color_1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 238, 238));

        #region CanDelete
        /// <summary>
        /// Raised with this row as sender, so a listener can tell which row to remove.
        /// </summary>
        public event RoutedEventHandler DeleteEvent;

        public bool CanDelete
        {
            get { return (bool)GetValue(CanDeleteProperty); }
            set { SetValue(CanDeleteProperty, value); }
        }
        /// <summary>
        /// Defaults to true; when false, the hover handlers leave Button_Delete's visibility
        /// untouched.
        /// </summary>
        public static readonly DependencyProperty CanDeleteProperty = DependencyProperty.Register("CanDelete", typeof(bool), typeof(FengWuGuidesItem), new PropertyMetadata(true, new PropertyChangedCallback(OnPropertyChanged)));

        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public FengWuGuidesItem()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named controls it subscribes to are
            // created there.
            InitEvent();
        }
        /// <summary>
        /// 初始化事件
        /// </summary>
        private void InitEvent()
        {
            try
            {
                Button_Delete.Click += Button_Delete_Click;
                this.MouseEnter += FengWuGuidesItem_MouseEnter;
                this.MouseLeave += FengWuGuidesItem_MouseLeave;
                Button_VisitURL_Selector.Click += Button_VisitURL_Selector_Click;
            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }

        private void Button_VisitURL_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector o = new PCDomainSelector(mKey, mOwner);
                // ShowDialog blocks until the dialog closes, so ReturnResult and ReturnData are
                // read only after the user has finished.
                o.ShowDialog();
                if (o.ReturnResult)
                {
                    var src = o.ReturnData;
                    HttpCheck(ref src);
                    TextBox_Url.Text = src;
                }
            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }

        private void FengWuGuidesItem_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Background = Brushes.White;
            if (CanDelete)
            {
                // Hidden rather than Collapsed keeps the button's layout space, so the row does
                // not shift as the pointer moves in and out.
                Button_Delete.Visibility = Visibility.Hidden;
            }
        }

        private void FengWuGuidesItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Background = Color_1;
            if (CanDelete)
            {
                Button_Delete.Visibility = Visibility.Visible;
            }
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (DeleteEvent != null)
            {
                RoutedEventArgs x = new RoutedEventArgs();
                this.DeleteEvent(this, x);
            }
        }

        /// <summary>
        /// 判断这个URL是否是这样的；http://，或者 https://
        /// </summary>
        /// <param name="aUrl"></param>
        public void HttpCheck(ref string aUrl)
        {
            try
            {
                if (!string.IsNullOrEmpty(aUrl))
                {
                    if (!aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                    {
                        aUrl = "http://" + aUrl;
                    }
                }

            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }
    }
}
