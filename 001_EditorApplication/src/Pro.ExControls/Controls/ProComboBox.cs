/*
 * A templated control that keeps SelectedItem and SelectedIndex in step through a private list
 * copied from ItemsSource. Setting ItemsSource copies its items into _itemSource. Setting
 * SelectedItem then looks up its position in that copy, and setting SelectedIndex reads the item
 * at that position. Each callback sets the other property, and the back-and-forth stops because a
 * dependency property raises its callback only when the value actually changes. The copy is
 * refreshed only in the ItemsSource callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    public class ProComboBox : Control
    {
        static ProComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProComboBox), new FrameworkPropertyMetadata(typeof(ProComboBox)));
        }

        #region define

        /// <summary>
        /// Stays null until a non-null ItemsSource is set. Setting ItemsSource to null later leaves
        /// the previous copy in place.
        /// </summary>
        public List<object> _itemSource;

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(ProComboBox), new PropertyMetadata(null, new PropertyChangedCallback(OnItemSourceChanged)));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ProComboBox), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemChanged)));

        /// <summary>
        /// The default of -1 means nothing is selected.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(ProComboBox), new PropertyMetadata(-1, new PropertyChangedCallback(OnSelectedIndexChanged)));

        /// <summary>
        /// Neither IsDropDownOpen nor SelectedText has a change callback, so selection changes in
        /// this class do not update them.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(ProComboBox), new PropertyMetadata(false));

        public static readonly DependencyProperty SelectedTextProperty =
           DependencyProperty.Register("SelectedText", typeof(string), typeof(ProComboBox), new PropertyMetadata(""));
        #endregion

        #region Constructor



        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public string SelectedText
        {
            get { return (string)GetValue(SelectedTextProperty); }
            set
            {
                SetValue(SelectedTextProperty, value);
            }
        }
        #endregion

        #region Event

        public static void OnItemSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProComboBox comboBox = d as ProComboBox;

            if (comboBox.ItemsSource != null)//添加下拉列表显示数据
            {
                // The existing list instance is reused and cleared before the new items are copied
                // in.
                if (comboBox._itemSource == null)
                    comboBox._itemSource = new List<object>();
                else
                    comboBox._itemSource.Clear();

                foreach (object obj in comboBox.ItemsSource)
                    comboBox._itemSource.Add(obj);
            }

        }

        public static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProComboBox comboBox = d as ProComboBox;
            // Before any ItemsSource is set there is nothing to search, so SelectedIndex stays
            // unchanged. Otherwise IndexOf uses Equals: with items [a, b, c], selecting b gives
            // index 1. An item not in the copy gives -1, which the index callback ignores, so
            // SelectedItem keeps the unknown value.
            if (comboBox._itemSource == null)
                return;
            //根据SelectedItem 获取选中索引
            comboBox.SelectedIndex = comboBox._itemSource.IndexOf(comboBox.SelectedItem);
        }

        public static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProComboBox comboBox = d as ProComboBox;

            // Out-of-range indexes, including -1, leave SelectedItem as it is. With three items,
            // index 2 selects the third item and index 3 does nothing. Setting SelectedItem here
            // calls back with the same index, so no further change follows.
            if (comboBox.SelectedIndex >= 0 && comboBox._itemSource != null && comboBox.SelectedIndex < comboBox._itemSource.Count)
            {
                //根据索引值获取选中的数据
                comboBox.SelectedItem = comboBox._itemSource[comboBox.SelectedIndex];
            }
        }
        #endregion
    }
}
