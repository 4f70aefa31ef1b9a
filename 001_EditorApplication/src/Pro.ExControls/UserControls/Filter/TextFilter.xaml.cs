/*
 * Collects a text condition: the user picks a comparison sign from ComboBox_Filter and types terms
 * into TextBox_Filter. SignSource supplies the signs and rebinds the combo box, and Loaded binds
 * it again. GetFilterString turns the typed text into distinct filter items, and GetFilterSign
 * returns the selected sign.
 */
using ExControls.UserControls.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// 文字过滤器
    /// </summary>
    public partial class TextFilter : UserControl
    {
        ObservableCollection<FilterSign> ocSignSource;
        /// <summary>
        /// 构造
        /// </summary>
        public TextFilter()
        {
            InitializeComponent();
            ocSignSource = new ObservableCollection<FilterSign>();
            this.Loaded += (a, b) =>
                {
                    ComboBox_Filter.ItemsSource = ocSignSource;
                };

        }
        /// <summary>
        /// 符合来源
        /// </summary>
        public ObservableCollection<FilterSign> SignSource
        {
            get { return ocSignSource; }
            set
            {
                ocSignSource = value;
                ComboBox_Filter.ItemsSource = ocSignSource;
            }
        }



        /// <summary>
        /// 获取文字过滤器的过滤条件和值
        /// </summary>
        /// <returns>文字过滤器的过滤值-威胁词集合</returns>
        public List<FilterItem> GetFilterString()
        {
            if (true)
            {
                List<FilterItem> totalList = new List<FilterItem>();
                // Terms are separated by the full-width semicolon "；", not the ASCII one, and
                // empty pieces are dropped. Spaces are not trimmed, so " a" and "a" count as
                // different terms.
                string[] strs = TextBox_Filter.Text.Split(new string[] { "；" }, StringSplitOptions.RemoveEmptyEntries);

                Dictionary<string, string> dicOld = new Dictionary<string, string>();
                for (var i = 0; i < strs.Length; i++)
                {
                    var str = strs[i];

                    if (string.IsNullOrEmpty(str))
                    {
                        continue;
                    }
                    // The dictionary keeps out duplicates while preserving first-seen order, so
                    // "a；b；a" yields items a and b.
                    if (dicOld.ContainsKey(str) == false)
                    {
                        totalList.Add(new FilterItem() { Value = str, Text = str });
                    }
                    dicOld[str] = str;
                    // Collection stops once 1000 distinct terms are held, so at most 1000 items
                    // are returned.
                    if (dicOld.Count >= 1000)
                    {
                        break;
                    }
                }
                return totalList;
            }
        }

        /// <summary>
        /// 获取符号
        /// </summary>
        /// <returns>符号</returns>
        public FilterSign GetFilterSign()
        {
            // Returns whatever the combo box has selected, cast to FilterSign.
            return (FilterSign)this.ComboBox_Filter.SelectedItem;
        }


    }

}
