/*
 * Shows a toggle button from its template. When a plain Button inside the control is clicked, it
 * copies that button's content into SelectedText and unchecks the toggle. OnApplyTemplate finds
 * the PART_ToggleButton part and registers one control-level handler for the bubbling
 * ButtonBase.Click event. The _isClick flag decides whether a click replaces the text. It is set
 * when SelectedText is assigned while the toggle is checked, and cleared whenever the toggle
 * checks or unchecks.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pro.ExControls.Controls
{
    public class ButtonBox : ItemsControl
    {
        #region Define

        private const string PART_ToggleButton = "PART_ToggleButton";
        private ToggleButton _ToggleButton = null;
        /// <summary>
        /// While true, the next button click only closes the toggle and leaves SelectedText as it
        /// is.
        /// </summary>
        private bool _isClick = false;

        public static readonly DependencyProperty SelectedTextProperty =
            DependencyProperty.Register("SelectedText", typeof(string), typeof(ButtonBox), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ButtonBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty LeftImageProperty =
           DependencyProperty.Register("LeftImage", typeof(BitmapImage), typeof(ButtonBox),
           new PropertyMetadata(null));

        #endregion

        #region Constructor

        static ButtonBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonBox), new FrameworkPropertyMetadata(typeof(ButtonBox)));
        }

        public string SelectedText
        {
            get { return (string)GetValue(SelectedTextProperty); }
            set
            {
                SetValue(SelectedTextProperty, value);
                if (_ToggleButton != null && _ToggleButton.IsChecked == true)
                    _isClick = true;    //鼠标是否选中
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public BitmapImage LeftImage
        {
            get { return (BitmapImage)GetValue(LeftImageProperty); }
            set { SetValue(LeftImageProperty, value); }
        }

        #endregion

        #region Events

        private RoutedEventHandler _onClickHandle;
        public override void OnApplyTemplate()
        {

            // Removing the cached handler before adding it again keeps a single registration when
            // the template is applied more than once.
            if (_onClickHandle != null)
            {
                this.RemoveHandler(ButtonBase.ClickEvent, _onClickHandle);
            }

            base.OnApplyTemplate();

            _ToggleButton = GetTemplateChild(PART_ToggleButton) as ToggleButton;
            // Either state change resets the flag, so a SelectedText assigned while the toggle was
            // open stops blocking replacement once it opens or closes again.
            _ToggleButton.Checked += (sender, e) => _isClick = false;
            _ToggleButton.Unchecked += (sender, e) => _isClick = false;

            if (_onClickHandle == null)
            {
                _onClickHandle = new RoutedEventHandler(ButtonBaseClick);
            }

            this.AddHandler(ButtonBase.ClickEvent, _onClickHandle);
        }

        /// <summary>
        /// Handles every Click that bubbles up inside the control. Only sources whose type is
        /// exactly Button qualify, so derived buttons and the toggle part itself are ignored.
        /// </summary>
        public void ButtonBaseClick(object sender, RoutedEventArgs args)
        {
            //判断是否单击按钮类型
            if (args.OriginalSource.GetType() == typeof(System.Windows.Controls.Button))
            {
                // Example: SelectedText is set to "A" while the toggle is open, so _isClick is
                // true. Clicking a button whose content is "B" then keeps "A" and only closes the
                // toggle.
                if (!_isClick)  //当是向右按钮选中时，不需要值替换
                    SelectedText = ((Button)args.OriginalSource).Content.ToString();
                // If the toggle was checked, unchecking it raises Unchecked, which clears _isClick
                // for the next click.
                _ToggleButton.IsChecked = false;
            }
        }

        #endregion
    }
}
