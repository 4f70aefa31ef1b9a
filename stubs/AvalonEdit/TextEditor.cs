// STAND-IN for AvalonEdit's TextEditor: a plain WPF TextBox (one text per line) with an optional line-number
// column, and the members the callers use (Text, TextChanged, IsReadOnly, ShowLineNumbers, Document, TextArea).
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// 文本编辑器(多行, 可显示行号)
    /// </summary>
    public class TextEditor : ContentControl
    {
        private readonly TextBox _Box = new TextBox
        {
            AcceptsReturn = true,
            AcceptsTab = true,
            BorderThickness = new Thickness(0)
        };

        private readonly TextBlock _LineNumbers = new TextBlock
        {
            Foreground = Brushes.Gray,
            Padding = new Thickness(4, 1, 6, 0),
            TextAlignment = TextAlignment.Right,
            Visibility = Visibility.Collapsed
        };

        public TextEditor()
        {
            Document = new TextDocument(_Box);
            TextArea = new TextArea(Document);

            Grid aGrid = new Grid();
            aGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            aGrid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(_Box, 1);
            aGrid.Children.Add(_LineNumbers);
            aGrid.Children.Add(_Box);
            Border aBorder = new Border
            {
                Child = new ScrollViewer
                {
                    Content = aGrid,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto
                }
            };
            aBorder.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush") { Source = this });
            aBorder.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness") { Source = this });
            BorderBrush = Brushes.LightGray;
            BorderThickness = new Thickness(1);
            Content = aBorder;

            _Box.TextChanged += (sender, e) =>
            {
                UpdateLineNumbers();
                if (TextChanged != null)
                {
                    TextChanged(this, EventArgs.Empty);
                }
            };
            UpdateLineNumbers();
        }

        /// <summary>
        /// 文本改变
        /// </summary>
        public event EventHandler TextChanged;

        public TextDocument Document { get; private set; }

        public TextArea TextArea { get; private set; }

        public string Text
        {
            get { return _Box.Text; }
            set { _Box.Text = value ?? ""; }
        }

        public bool IsReadOnly
        {
            get { return _Box.IsReadOnly; }
            set { _Box.IsReadOnly = value; }
        }

        /// <summary>
        /// 显示行号
        /// </summary>
        public bool ShowLineNumbers
        {
            get { return _LineNumbers.Visibility == Visibility.Visible; }
            set { _LineNumbers.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void UpdateLineNumbers()
        {
            int aCount = Document.Lines.Count;
            StringBuilder aNumbers = new StringBuilder("1");
            for (int i = 2; i <= aCount; i++)
            {
                aNumbers.Append('\n').Append(i);
            }
            _LineNumbers.Text = aNumbers.ToString();
        }
    }

    /// <summary>
    /// 编辑区
    /// </summary>
    public class TextArea
    {
        internal TextArea(TextDocument aDocument)
        {
            Document = aDocument;
        }

        public TextDocument Document { get; private set; }
    }
}
