/*
 * Builds a region picker window: a checkable tree of a root node, areas, provinces and cities,
 * shown as nested checkboxes with a hover popup for each province that lists its cities. The
 * window returns the selection as "all", "" or a sorted JSON list of area codes. Construction
 * attaches the event handlers, builds the model tree and the checkbox and popup maps in
 * LoadRegionPanel, and then applies the incoming selection with CheckRegion. Each checkbox's Tag
 * holds its area code, and lookupRM and _dicCheckBox map that code to the model node and to the
 * checkbox. Checkbox events therefore update the model, push the new state down to the children
 * and re-evaluate every ancestor through CheckToParent, while m_mouseOverCID tracks the single
 * province popup that the mouse handlers keep open.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.BLL;
using Editor.DalInterface;
using Editor.Domain;
using Pro.Common;
using Pro.ExControls.Windows;
using System.Windows.Threading;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// PlanRegions.xaml 的交互逻辑
    /// </summary>
    public partial class PlanRegions : PopupWindow
    {
        #region Property
        /// <summary>
        /// 返回参数
        /// </summary>
        public string ReturnData;
        /// <summary>
        /// Set to true by the OK button and to false by the Cancel button; ReturnData keeps its
        /// initial "" unless OK produces a value.
        /// </summary>
        public bool ReturnResult;
        /// <summary>
        /// Maps every area code, the root's included, to its checkbox; if two regions share a code,
        /// the checkbox created last replaces the earlier one.
        /// </summary>
        private ConcurrentDictionary<long, System.Windows.Controls.CheckBox> _dicCheckBox = new ConcurrentDictionary<long, CheckBox>();
        /// <summary>
        /// Area code of the province whose popup is currently open; 0 means none, and the handlers
        /// only treat values above 0 as a real province.
        /// </summary>
        private long m_mouseOverCID = 0;
        /// <summary>
        /// Lock object used by Closing and MouseMove; the popup enter and leave handlers lock on
        /// the window instance instead.
        /// </summary>
        private string hostLock = MyTools.NewGuid();
        /// <summary>
        /// Holds popups only for provinces that have at least one child city, keyed by province
        /// code.
        /// </summary>
        private ConcurrentDictionary<long, System.Windows.Controls.Primitives.Popup> _dicPopu = new ConcurrentDictionary<long, Popup>();

        /// <summary>
        /// Root of the model tree; its IsChecked alone decides which of the three result forms
        /// btnSure_Click produces.
        /// </summary>
        private PlanRegionsModel planRegionsModelAll;
        /// <summary>
        /// Maps an area code to its model node and shares its keys with _dicCheckBox, so a checkbox
        /// Tag can be resolved to either one.
        /// </summary>
        private ConcurrentDictionary<long, PlanRegionsModel> lookupRM = new ConcurrentDictionary<long, PlanRegionsModel>();
        #endregion Property

        #region Constructor
        /// <summary>
        /// aRegions uses the same format that ReturnData produces, so a previous result can be
        /// passed back in to restore the selection. Any exception during setup is logged, and the
        /// constructor still returns with whatever was built up to that point.
        /// </summary>
        public PlanRegions(string aRegions)
        {
            this.ReturnData = "";

            try
            {
                InitializeComponent();

                InitData(aRegions);//加载

            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }


        }
        #endregion Constructor

        private void InitData(string aRegions)
        {
            // Handlers are attached before CheckRegion so that the initial IsChecked assignments
            // run the same cascade as user clicks; LoadRegionPanel must come before CheckRegion
            // because CheckRegion looks codes up in _dicCheckBox.
            Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
            {
                this.btnCancle.Click += btnCancle_Click;//按钮点击
                this.btnSure.Click += btnSure_Click;//按钮点击
                this.MouseMove += PlanRegions_MouseMove;
                this.Closing += PlanRegions_Closing;
                this.checkBox_all.Checked += CheckBox_Checked;
                this.checkBox_all.Unchecked += CheckBox_UnChecked;

                LoadRegionPanel();

                CheckRegion(aRegions);

            }, DispatcherPriority.Normal);


        }
        /// <summary>
        /// Collects the codes to return under one node. A fully checked child adds its own code and
        /// is not descended into, a partly checked (null) child is searched recursively, and an
        /// unchecked child adds nothing. Example: if province P1 is fully checked and province P2
        /// has only city C3 checked, the result is [P1, C3].
        /// </summary>
        private List<long> getallleafnode(PlanRegionsModel planRegionsModel)
        {
            List<long> alllistareacode = new List<long>();
            try
            {
                if (planRegionsModel == null || planRegionsModel.Child == null || planRegionsModel.Child.Count == 0)
                {// 没有子集
                    // Returns null, not an empty list, for a node without children, so both
                    // callers test for null before AddRange.
                    return null;
                }

                // 遍历所有的地区
                foreach (var item in planRegionsModel.Child)
                {
                    // 全部选中
                    if (item.IsChecked == true)
                    {
                        alllistareacode.Add(item.Areacode);
                    }

                    // 部分选中的话 继续查找
                    if (item.IsChecked == null)
                    {
                        // 查找子集中的选中情况
                        List<long> carr = new List<long>();
                        carr = getallleafnode(item);
                        if (carr != null && carr.Count > 0)
                        {// 存在子集
                            alllistareacode.AddRange(carr);
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

            return alllistareacode;
        }

        /// <summary>
        /// Builds the model tree and the matching checkboxes in one pass: root, then one row per
        /// area, then a province grid per area, then a city popup per province that has cities.
        /// </summary>
        private void LoadRegionPanel()
        {

            try
            {
                // 获取所有地区的集合
                List<RegionItem> allRegionItem = RegionFactory.GetAllRegion();

                // The root's code -99 serves only as its key in both dictionaries and as
                // checkBox_all's Tag; because it is negative, the popup handlers' "> 0" checks
                // ignore it.
                PlanRegionsModel AllKind = new PlanRegionsModel();
                AllKind.Areaname = "全国";
                AllKind.Areacode = -99;
                AllKind.Parent = null;
                AllKind.Child = new List<PlanRegionsModel>();
                planRegionsModelAll = AllKind;

                this.lookupRM[AllKind.Areacode] = AllKind;

                this.checkBox_all.Tag = AllKind.Areacode;
                this.checkBox_all.Content = AllKind.Areaname;
                this._dicCheckBox[AllKind.Areacode] = this.checkBox_all;


                //循环展示地域
                foreach (RegionItem item in RegionDataSource.AreaList)
                {
                    PlanRegionsModel emptyKind = new PlanRegionsModel();
                    emptyKind.Areaname = item.areaname;
                    emptyKind.Areacode = item.areacode;
                    emptyKind.Parent = AllKind;
                    emptyKind.Child = new List<PlanRegionsModel>();
                    AllKind.Child.Add(emptyKind);

                    lookupRM[emptyKind.Areacode] = emptyKind;

                    //根据地域生成列表
                    StackPanel grid_container = new StackPanel();
                    grid_container.Orientation = Orientation.Horizontal;

                    CheckBox checkbox = new CheckBox();
                    checkbox.Content = emptyKind.Areaname;
                    checkbox.Tag = emptyKind.Areacode;
                    checkbox.HorizontalAlignment = HorizontalAlignment.Left;
                    checkbox.Margin = new Thickness(10);
                    checkbox.VerticalAlignment = VerticalAlignment.Top;
                    checkbox.FontWeight = FontWeights.Bold;
                    checkbox.Checked += CheckBox_Checked;
                    checkbox.Unchecked += CheckBox_UnChecked;
                    this._dicCheckBox[emptyKind.Areacode] = checkbox;

                    grid_container.Children.Add(checkbox);

                    // Grid with two auto-sized rows and four auto-sized columns; provinces fill it
                    // four per row.
                    Grid grid_line = new Grid();
                    RowDefinition gridRow1 = new RowDefinition();
                    gridRow1.Height = GridLength.Auto;
                    RowDefinition gridRow2 = new RowDefinition();
                    gridRow2.Height = GridLength.Auto;

                    ColumnDefinition gridColumn1 = new ColumnDefinition();
                    gridColumn1.Width = GridLength.Auto;

                    ColumnDefinition gridColumn2 = new ColumnDefinition();
                    gridColumn2.Width = GridLength.Auto;

                    ColumnDefinition gridColumn3 = new ColumnDefinition();
                    gridColumn3.Width = GridLength.Auto;

                    ColumnDefinition gridColumn4 = new ColumnDefinition();
                    gridColumn4.Width = GridLength.Auto;

                    grid_line.RowDefinitions.Add(gridRow1);
                    grid_line.RowDefinitions.Add(gridRow2);
                    grid_line.ColumnDefinitions.Add(gridColumn1);
                    grid_line.ColumnDefinitions.Add(gridColumn2);
                    grid_line.ColumnDefinitions.Add(gridColumn3);
                    grid_line.ColumnDefinitions.Add(gridColumn4);

                    grid_container.Children.Add(grid_line);

                    //设置省份
                    if (RegionDataSource.AreaProvinceDic.ContainsKey(item.areaname))
                    {
                        List<string> _ProvinceName = RegionDataSource.AreaProvinceDic[item.areaname];

                        // FindAll keeps the order of allRegionItem, not the order of the name
                        // list.
                        var childs = allRegionItem.FindAll(c => _ProvinceName.Contains(c.areaname));

                        if (childs != null && childs.Count > 0)
                        {
                            int rowindex = 0;
                            int columnindex = 0;
                            foreach (var _PItem in childs)
                            {
                                PlanRegionsModel provinceRM = new PlanRegionsModel();
                                provinceRM.Areaname = _PItem.areaname;
                                provinceRM.Areacode = _PItem.areacode;
                                provinceRM.Parent = emptyKind;
                                provinceRM.Child = new List<PlanRegionsModel>();
                                lookupRM[_PItem.areacode] = provinceRM;
                                emptyKind.Child.Add(provinceRM);

                                CheckBox provinceCheckBox = new CheckBox();
                                provinceCheckBox.Width = 80;
                                // Row and column come from the running counters, so the sixth
                                // province (index 5) lands at row 1, column 1.
                                provinceCheckBox.SetValue(Grid.RowProperty, rowindex);
                                provinceCheckBox.SetValue(Grid.ColumnProperty, columnindex);
                                provinceCheckBox.Content = provinceRM.Areaname;
                                provinceCheckBox.Tag = provinceRM.Areacode;
                                provinceCheckBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                provinceCheckBox.Margin = new System.Windows.Thickness(20, 10, 0, 0);
                                provinceCheckBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                provinceCheckBox.Checked += CheckBox_Checked;
                                provinceCheckBox.Unchecked += CheckBox_UnChecked;
                                // Only province checkboxes react to hovering; area and city
                                // checkboxes never open a popup.
                                provinceCheckBox.MouseEnter += provinceCB_MouseEnter;
                                this._dicCheckBox[provinceRM.Areacode] = provinceCheckBox;

                                grid_line.Children.Add(provinceCheckBox);

                                // Cities are the regions whose parentareacode equals this
                                // province's code.
                                var childs1 = allRegionItem.FindAll(c => _PItem.areacode == c.parentareacode);

                                //如果有下边级，需要生成popup
                                if (childs1 != null && childs1.Count > 0)
                                {
                                    // StaysOpen is true, so the popup does not close by itself on
                                    // clicks outside it; closing is left to MouseMove, Closing and
                                    // the enter and leave handlers. Its Tag carries the province
                                    // code for Pop_MouseLeave.
                                    System.Windows.Controls.Primitives.Popup pop = new System.Windows.Controls.Primitives.Popup();
                                    pop.MouseLeave += Pop_MouseLeave;
                                    pop.AllowsTransparency = true;
                                    pop.PopupAnimation = PopupAnimation.Fade;
                                    pop.StaysOpen = true;
                                    pop.PlacementTarget = provinceCheckBox;
                                    pop.Tag = provinceRM.Areacode;

                                    PlanRegionsPopup planRegionsPopup = new PlanRegionsPopup();
                                    int rowIndexpop = 0;
                                    int columnIndexpop = 0;
                                    foreach (var item1 in childs1)
                                    {
                                        PlanRegionsModel cityRM = new PlanRegionsModel();
                                        cityRM.Areaname = item1.areaname;
                                        cityRM.Areacode = item1.areacode;
                                        cityRM.Parent = provinceRM;
                                        // A null Child marks a city as a leaf; the Checked and
                                        // Unchecked handlers skip the child cascade for it.
                                        cityRM.Child = null;
                                        lookupRM[item1.areacode] = cityRM;
                                        provinceRM.Child.Add(cityRM);

                                        CheckBox cityCheckBox = new CheckBox();
                                        cityCheckBox.SetValue(Grid.RowProperty, rowIndexpop);
                                        cityCheckBox.SetValue(Grid.ColumnProperty, columnIndexpop);

                                        cityCheckBox.Content = cityRM.Areaname;
                                        cityCheckBox.Tag = cityRM.Areacode;
                                        cityCheckBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        cityCheckBox.Margin = new System.Windows.Thickness(0, 10, 30, 0);
                                        cityCheckBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                        cityCheckBox.Checked += CheckBox_Checked;
                                        cityCheckBox.Unchecked += CheckBox_UnChecked;

                                        this._dicCheckBox[cityRM.Areacode] = cityCheckBox;

                                        planRegionsPopup.Grid_Container.Children.Add(cityCheckBox);

                                        // Cities in the popup wrap after four columns, the same
                                        // way provinces do in the area grid.
                                        columnIndexpop = columnIndexpop + 1;
                                        if (columnIndexpop == 4)
                                        {
                                            rowIndexpop = rowIndexpop + 1;
                                            columnIndexpop = 0;
                                        }

                                    }

                                    pop.Child = planRegionsPopup;
                                    pop.Placement = PlacementMode.Bottom;
                                    this._dicPopu[provinceRM.Areacode] = pop;

                                }

                                // Advances the province position whether or not this province got
                                // a popup.
                                columnindex += 1;
                                if (columnindex == 4)
                                {
                                    rowindex += 1;
                                    columnindex = 0;

                                }

                            }
                        }
                    }
                    this.StackPanel_Container.Children.Add(grid_container);


                }
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

        }

        /// <summary>
        /// "all" checks the root, and its cascade checks every node. Any other non-empty value is
        /// parsed as a JSON array of codes; codes missing from _dicCheckBox are ignored, and each
        /// match runs the full check cascade. Null or "" leaves everything unchecked, and a parse
        /// failure is logged before any checkbox is touched.
        /// </summary>
        private void CheckRegion(string areas)
        {
            try
            {
                if (string.IsNullOrEmpty(areas))
                {
                    return;
                }

                if (areas == "all")//表示全选
                {
                    this.checkBox_all.IsChecked = true;
                }
                else
                {
                    List<long> areaList = JsonHelper.Deserialize<List<long>>(areas);

                    foreach (long areacode in areaList)
                    {
                        if (this._dicCheckBox.ContainsKey(areacode))
                        {
                            this._dicCheckBox[areacode].IsChecked = true;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }


        }

        /// <summary>
        /// Uses the same switch logic as provinceCB_MouseEnter but keys it on the popup's own Tag;
        /// it only acts when that code differs from m_mouseOverCID.
        /// </summary>
        private void Pop_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {

                lock (this)
                {
                    Popup pop = sender as Popup;
                    if (pop.Tag != null)
                    {
                        long areacode = Pro.Common.MyConvert.ToLong(pop.Tag);
                        // The check above 0 leaves out the root code and any Tag that converts to
                        // 0 or below.
                        if (areacode > 0 && this.m_mouseOverCID != areacode)
                        {
                            // Closes the previously open popup before opening the new one, so at
                            // most one popup is open through this path.
                            if (this.m_mouseOverCID > 0 && this._dicPopu.ContainsKey(this.m_mouseOverCID))
                            {
                                this._dicPopu[this.m_mouseOverCID].IsOpen = false;
                            }

                            if (this._dicPopu.ContainsKey(areacode))
                            {
                                this._dicPopu[areacode].IsOpen = true;
                            }

                            this.m_mouseOverCID = areacode;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }


        }

        /// <summary>
        /// Leaves ReturnData as "", so the caller can tell Cancel from OK only through
        /// ReturnResult.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                this.ReturnResult = false;

                this.Close();
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

        }

        /// <summary>
        /// Root checked gives "all" and root unchecked gives "". Otherwise each area is passed to
        /// getallleafnode, so area codes never appear: a fully checked area contributes its
        /// province codes. The collected codes are then sorted and serialized.
        /// </summary>
        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                this.ReturnResult = true;

                List<long> areaList = new List<long>();
                if (this.planRegionsModelAll.IsChecked == true)
                {
                    this.ReturnData = "all";
                }
                else if (this.planRegionsModelAll.IsChecked == false)
                {
                    this.ReturnData = "";
                }
                else
                {
                    foreach (PlanRegionsModel prm in this.planRegionsModelAll.Child)
                    {
                        //查找叶子节点
                        List<long> carr = new List<long>();
                        carr = getallleafnode(prm);
                        if (carr != null && carr.Count > 0)
                        {
                            areaList.AddRange(carr);
                        }
                    }
                    // Sorting makes the output independent of tree order; [C3, P1] and [P1, C3]
                    // serialize the same way.
                    areaList.Sort();
                    this.ReturnData = JsonHelper.SerializeObject(areaList);
                }
                this.Close();
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }
        }

        /// <summary>
        /// Hovering a different province closes the open popup, opens this province's popup if it
        /// has one and records its code. Hovering a province without cities still closes the
        /// previous popup and records the new code.
        /// </summary>
        private void provinceCB_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {

                lock (this)
                {
                    CheckBox provinceCheckBox = sender as CheckBox;
                    if (provinceCheckBox.Tag != null)
                    {
                        long areacode = Pro.Common.MyConvert.ToLong(provinceCheckBox.Tag);
                        if (areacode > 0 && this.m_mouseOverCID != areacode)
                        {
                            if (this.m_mouseOverCID > 0 && this._dicPopu.ContainsKey(this.m_mouseOverCID))
                            {
                                this._dicPopu[this.m_mouseOverCID].IsOpen = false;
                            }

                            if (this._dicPopu.ContainsKey(areacode))
                            {
                                this._dicPopu[areacode].IsOpen = true;
                            }

                            this.m_mouseOverCID = areacode;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }
           
        }


        /// <summary>
        /// Closes the open popup explicitly, since popups are created with StaysOpen set to true.
        /// </summary>
        private void PlanRegions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                lock (this.hostLock)
                {
                    if (this.m_mouseOverCID > 0 && this._dicPopu.ContainsKey(this.m_mouseOverCID))
                    {
                        this._dicPopu[this.m_mouseOverCID].IsOpen = false;
                        this.m_mouseOverCID = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

        }

        /// <summary>
        /// Looks up the nearest CheckBox above the element under the mouse. All region checkboxes
        /// have both Content and Tag, so hovering one leaves the popup alone. Anything else,
        /// whether no checkbox or a checkbox missing Content or Tag, closes the open popup and
        /// resets m_mouseOverCID to 0.
        /// </summary>
        private void PlanRegions_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                bool isIn = false;
                var cb = GetElementUnderMouse<CheckBox>();
                if (cb != null)
                {
                    if (cb.Content != null && cb.Tag != null)
                    {
                        isIn = false;
                    }
                    else
                    {
                        isIn = true;
                    }
                }
                else
                {
                    isIn = true;
                }

                lock (this.hostLock)
                {
                    if (isIn && this.m_mouseOverCID > 0 && this._dicPopu.ContainsKey(this.m_mouseOverCID))
                    {
                        this._dicPopu[this.m_mouseOverCID].IsOpen = false;
                        this.m_mouseOverCID = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

        }

        /// <summary>
        /// 选中事件，向上直到省级。
        /// 当同级个数与选中个数相等时，上一级勾上。
        /// 当同级个数与选中个数不相等时，上一级清空。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Sets the model to checked, then checks each child checkbox. WPF raises Checked only
            // for children that were not already checked, so the cascade walks down to the cities.
            // Afterwards the parent chain is re-evaluated. During a downward cascade each child
            // calls CheckToParent, so the parent can briefly become null until its last child is
            // checked; then CheckToParent sets it back to true.
            try
            {
                
                long areacode = Pro.Common.MyConvert.ToLong((sender as CheckBox).Tag);
                if (this.lookupRM.ContainsKey(areacode))
                {
                    PlanRegionsModel model = this.lookupRM[areacode];
                    model.IsChecked = true;

                    if (model.Child != null)
                    {
                        foreach (var item in model.Child)
                        {
                            this._dicCheckBox[item.Areacode].IsChecked = true;
                        }
                    }

                    if (model.Parent != null)
                    {
                        PlanRegionsModel model2 = model.Parent;
                        CheckToParent(model2, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消选中事件，向上直到省级。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            // Mirrors CheckBox_Checked with false, clearing the whole subtree and re-evaluating
            // every ancestor.
            try
            {

                long areacode = Pro.Common.MyConvert.ToLong((sender as CheckBox).Tag);
                if (this.lookupRM.ContainsKey(areacode))
                {
                    PlanRegionsModel model = this.lookupRM[areacode];
                    model.IsChecked = false;

                    if (model.Child != null)
                    {
                        foreach (var item in model.Child)
                        {
                            this._dicCheckBox[item.Areacode].IsChecked = false;
                        }
                    }

                    if (model.Parent != null)
                    {
                        PlanRegionsModel model2 = model.Parent;
                        CheckToParent(model2, false);
                    }
                }

            }
            catch (Exception ex)
            {

                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }
           
        }

        /// <summary>
        /// 向上直到省级。
        /// </summary>
        /// <param name="MODEL"></param>
        /// <param name="bOL"></param>
        private void CheckToParent(PlanRegionsModel MODEL, bool bOL)
        {
            // isTrue holds when every child of MODEL equals bOL. Example: a province has three
            // cities with two checked, and the third is now checked, so all are true and the
            // province checkbox is set to true, whose own Checked handler updates the model. Mixed
            // children set the checkbox and the model to null.
            try
            {
                bool isTrue = true;
                foreach (PlanRegionsModel item in MODEL.Child)
                {
                    if (item.IsChecked != bOL)
                    {
                        isTrue = false;
                        break;
                    }
                }

                // Every parent node has a checkbox registered under its code; a missing key throws
                // here and is logged.
                CheckBox parentCheckBox = this._dicCheckBox[MODEL.Areacode];
                if (isTrue)
                {
                    // Only assigns when the value differs, which avoids raising Checked or
                    // Unchecked again for an unchanged state.
                    if (parentCheckBox.IsChecked != bOL)
                    {
                        parentCheckBox.IsChecked = bOL;
                    }
                }
                else
                {
                    if (parentCheckBox.IsChecked != null)
                    {
                        // Setting null raises Indeterminate, which has no handler here, so the
                        // model is updated directly on the next line.
                        parentCheckBox.IsChecked = null;
                        MODEL.IsChecked = null;
                    }
                }

                // Climbs regardless of the outcome until the root, whose Parent is null; ancestors
                // may be visited more than once, because a parent's own Checked handler also walks
                // upward.
                if (MODEL.Parent != null)
                {
                    CheckToParent(MODEL.Parent, bOL);
                }

            }
            catch (Exception ex)
            {
                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }
           
        }

        /// <summary>
        /// Returns the element itself if it is a T, otherwise walks up through VisualTreeHelper
        /// parents until it finds one. It returns null when none is found, when element is null or
        /// after a logged exception.
        /// </summary>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            try
            {

                UIElement parent = element;
                while (parent != null)
                {
                    T correctlyTyped = parent as T;
                    if (correctlyTyped != null)
                        return correctlyTyped;

                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
                }
            }
            catch (Exception ex)
            {

                Jwsem.Tracking.TrackingHelper.Tracking.Print.Error(ex);
            }

            return null;
        }

        public static T GetElementUnderMouse<T>() where T : UIElement
        {
            // Mouse.DirectlyOver can be an input element that is not a UIElement; the cast then
            // gives null and the result is null.
            return FindVisualParent<T>(Mouse.DirectlyOver as UIElement);
        }
    }
}
