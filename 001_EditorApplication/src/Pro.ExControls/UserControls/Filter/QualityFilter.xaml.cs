/*
 * Shows star-quality levels as a checkable list and reports which ones the user checked. The
 * collection behind ListBox_Quality can be replaced through QualitySource. On Loaded the control
 * fills it with levels 0 to 10, but only if it is still empty. GetSelectedList reads the check
 * state back from that same collection.
 */
using ExControls.UserControls.Filter;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// 过滤1  质量过滤器
    /// </summary>
    public partial class QualityFilter : UserControl
    {
        ObservableCollection<FilterItem> ocQualitySource;

        #region 质量来源

        public ObservableCollection<FilterItem> QualitySource
        {
            get
            {
                return ocQualitySource;
            }
            set
            {
                // Assigning the property also rebinds the list box, so the new collection is shown
                // at once.
                ocQualitySource = value;
                ListBox_Quality.ItemsSource = ocQualitySource;
            }
        }
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public QualityFilter()
        {
            InitializeComponent();
            ocQualitySource = new ObservableCollection<FilterItem>();
            this.Loaded += (a, b) =>
            {
                // The empty check keeps any source the caller supplied and prevents duplicate
                // levels if Loaded fires more than once.
                if (ocQualitySource.Count == 0)
                {
                    // Eleven items, each with Quality and Value equal to its star count.
                    ocQualitySource.Add(new FilterItem() { Quality = 0, Value = 0, Text = "0星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 1, Value = 1, Text = "1星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 2, Value = 2, Text = "2星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 3, Value = 3, Text = "3星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 4, Value = 4, Text = "4星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 5, Value = 5, Text = "5星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 6, Value = 6, Text = "6星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 7, Value = 7, Text = "7星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 8, Value = 8, Text = "8星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 9, Value = 9, Text = "9星级" });
                    ocQualitySource.Add(new FilterItem() { Quality = 10, Value = 10, Text = "10星级" });

                    ListBox_Quality.ItemsSource = ocQualitySource;
                }
            };
        }



        /// <summary>
        /// 获取选中项
        /// </summary>
        /// <returns></returns>
        public List<FilterItem> GetSelectedList()
        {
            List<FilterItem> selectedList = new List<FilterItem>();
            foreach (var item in ocQualitySource)
            {
                // Only items whose Check equals true are returned, in source order; with nothing
                // checked the result is an empty list.
                if (item.Check == true)
                {
                    selectedList.Add(item);
                }

            }
            return selectedList;
        }


    }
}
