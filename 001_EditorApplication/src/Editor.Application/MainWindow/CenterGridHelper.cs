/*
 * Coordinates the center area of the editor window: it owns one panel helper per data kind
 * (account, plan, group, idea, keyword, sublink, phone and FengWu), wires a CenterGrid's tab
 * controls and report controls to them, and routes calls to the right helper. Tab selection events
 * keep mType, the current data kind, up to date, and mType then decides which helper
 * ToDisplayCenter, ToClearCenter and the account loaders act on. Report settings flow from the
 * date frame and the device combo box into the shared FilterManager.ReportFilter, which also
 * drives the report columns and the report command. Binding and filter-label methods take the data
 * kind as an argument instead, so they reach a helper whether or not its tab is shown. Each method
 * other than the constructor and ShowReportColumn wraps its body in a try/catch that logs through
 * LogHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.MyControls.GroupPanel;
using Editor.Application.CustomControls.MyControls.IdeaPanel;
using Editor.Application.CustomControls.MyControls.KeywordPanel;
using Editor.Application.CustomControls.MyControls.PhonePanel;
using Editor.Application.CustomControls.MyControls.PlanPanel;
using Editor.Application.CustomControls.MyControls.SublinkPanel;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.CommEnum;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// One instance per CenterGrid. The constructor must receive a control whose panels and
    /// sub-controls already exist, because Init reads all of them at once.
    /// </summary>
    public class CenterGridHelper
    {
        /// <summary>
        /// Data kind of the tab currently shown. Both tab handlers set it, and ToDisplayCenter,
        /// ToClearCenter and the three ToAccount methods read it. It holds Account until a tab
        /// selection changes it.
        /// </summary>
        private EDataType mType = EDataType.Account;
        /// <summary>
        /// Remembers which inner tab of the expand tab control was last picked, Idea or Sublink, so
        /// reselecting ExpandTabItem in the main tab control restores that kind into mType. It
        /// starts as Idea.
        /// </summary>
        private EDataType mTmpCenterType = EDataType.Idea;
        /// <summary>
        /// The grid whose panels, tab controls and report controls this class drives. Each helper
        /// below is built from one of its panels.
        /// </summary>
        private CenterGrid mControl;
        /// <summary>
        /// One helper per data kind, each created in Init around the matching panel of mControl and
        /// used for the rest of this object's life.
        /// </summary>
        private CenterAccountHelper mAccount;
        private CenterGroupHelper mGroup;
        private CenterIdeaHelper mIdea;
        private CenterKeywordHelper mKeyword;
        private CenterPhoneHelper mPhone;
        private CenterPlanHelper mPlan;
        private CenterSublinkHelper mSubLink;
        private CenterFengWuHelper mFengWu;
        public CenterGridHelper(CenterGrid aControl)
        {
            // The control must be stored before Init runs, because Init reaches every panel
            // through mControl.
            mControl = aControl;
            Init();
        }

        private void Init()
        {
            try
            {
                // Helpers are created in this order inside one try. If one constructor throws, the
                // error is logged and swallowed and the constructor still returns. The helpers
                // after the failing one, and all event wiring below, are then skipped, and later
                // calls on a null helper throw into those methods' own catches.
                this.mAccount = new CenterAccountHelper(this.mControl.AccountPanel);
                this.mGroup = new CenterGroupHelper(this.mControl.GroupPanel);
                this.mIdea = new CenterIdeaHelper(this.mControl.IdeaPanel);
                this.mKeyword = new CenterKeywordHelper(this.mControl.KeywordPanel);
                this.mPhone = new CenterPhoneHelper(this.mControl.PhonePanel);
                this.mPlan = new CenterPlanHelper(this.mControl.PlanPanel);
                this.mSubLink = new CenterSublinkHelper(this.mControl.SublinkPanel);
                this.mFengWu = new CenterFengWuHelper(this.mControl.FengWuPanel);

                // A main tab change updates mType and then notifies MainManager about the new tab.
                this.mControl.MyEditorTabControl.SelectionChanged += MyEditorTabControl_SelectionChanged;

                // An inner tab change only records Idea or Sublink. It does not notify
                // MainManager.
                this.mControl.ExpandIdeaTabControl.SelectionChanged += ExpandIdeaTabControl_SelectionChanged;

                // With SelectedValuePath set to Value, SelectedValue returns each item's Value,
                // which the date handler unboxes straight to EDeviceType. The device handler reads
                // the same items as CommonControlItem and casts their Value to EDeviceType.
                this.mControl.ComboBox_ReportDevice.SelectedValuePath = "Value";
                this.mControl.ComboBox_ReportDevice.DisplayMemberPath = "Text";
                this.mControl.ComboBox_ReportDevice.ItemsSource = Domain.Common.CommonDataSource.AccountReportDeviceTypeSource;
                // Index 0 is selected before the SelectionChanged handler is attached, so this
                // first pick does not run cReportDevice_SelectionChanged.
                this.mControl.ComboBox_ReportDevice.SelectedIndex = 0;
                this.mControl.ComboBox_ReportDevice.SelectionChanged += cReportDevice_SelectionChanged;

                // The refresh button is only visible while report mode is on, because
                // ShowReportControl toggles it together with the combo.
                this.mControl.Button_ReportRefresh.Click += Button_Refresh_Click;

                // The date frame acts as the switch for report mode: its handler turns reporting
                // on or off and fills the shared report filter.
                this.mControl.DateFrame_ReportRange.SelectedDateChanged += DateFrame_SelectedDateChanged;
                // The end of the range defaults to one day before the current time.
                this.mControl.DateFrame_ReportRange.EndDate = DateTime.Now.AddDays(-1);

                // The report button and combo start hidden. They appear only after the date frame
                // reports a type other than cNone.
                this.ShowReportControl(false);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Turns report mode on or off from the date frame. A cNone selection resets the shared
        /// report filter and hides the report UI and columns. Any other selection copies the device
        /// and date range into FilterManager.ReportFilter, shows the report UI and columns, and
        /// issues a report request for the current DB key.
        /// </summary>
        void DateFrame_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // cNone is treated as report off; every other DateFilterType value is treated as
                // report on.
                if (this.mControl.DateFrame_ReportRange.SelectedDateType == DateFilterType.cNone)
                {
                    // DeviceType is reset to All before ShowReportControl moves the combo back to
                    // index 0. When that reset raises the device handler, it compares the first
                    // item's value against All and only redisplays if the two differ.
                    FilterManager.ReportFilter.IsShowReport = false;
                    FilterManager.ReportFilter.DeviceType = EDeviceType.All;
                    FilterManager.ReportFilter.StartDate = DateTime.Now;
                    FilterManager.ReportFilter.EndDate = DateTime.Now;
                    this.ShowReportControl(false);
                    // Hiding the columns passes the just-reset All device type, and only the
                    // keyword helper receives it.
                    this.ShowReportColumn(false, FilterManager.ReportFilter.DeviceType);
                }
                else
                {
                    FilterManager.ReportFilter.IsShowReport = true;
                    // The device comes from the combo's current value, not the stored filter, so
                    // the filter matches what the combo shows. SelectedValue is the item's Value
                    // because of the path set in Init. A null value there makes this unboxing cast
                    // throw into the catch below.
                    FilterManager.ReportFilter.DeviceType = (EDeviceType)this.mControl.ComboBox_ReportDevice.SelectedValue;
                    FilterManager.ReportFilter.StartDate = this.mControl.DateFrame_ReportRange.SelectedStartDate;
                    FilterManager.ReportFilter.EndDate = this.mControl.DateFrame_ReportRange.SelectedEndDate;
                    // The UI and columns are switched on first. The report request below then uses
                    // the dates stored just above.
                    this.ShowReportControl(true);
                    this.ShowReportColumn(true, FilterManager.ReportFilter.DeviceType);

                    // Passes false as the last argument. The refresh button makes the same call
                    // with true.
                    Command.ReportCommand.Editor_Report(MainManager.CurrentDBKey, FilterManager.ReportFilter.StartDate, FilterManager.ReportFilter.EndDate, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Repeats the report request for the stored range, but only when CheckManager.ActionCheck
        /// returns true; otherwise nothing happens. The dates come from the last date-frame change
        /// rather than being read from the control again.
        /// </summary>
        void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CheckManager.ActionCheck())
                    return;

                Command.ReportCommand.Editor_Report(MainManager.CurrentDBKey, FilterManager.ReportFilter.StartDate, FilterManager.ReportFilter.EndDate, true);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Acts on a new device only when it differs from the one already in the report filter.
        /// Because of this, an index-0 reset made by ShowReportControl causes no work when the
        /// first item matches the stored device. On a real change it updates the filter, re-applies
        /// column visibility with the current report on/off flag, and redisplays the current tab if
        /// a DB key is open. It does not issue a new report request.
        /// </summary>
        void cReportDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.mControl.ComboBox_ReportDevice.SelectedItem != null)
                {
                    EDeviceType tDeviceType;
                    // Items are read as CommonControlItem here; SelectedValue is not used in this
                    // handler.
                    CommonControlItem item = this.mControl.ComboBox_ReportDevice.SelectedItem as CommonControlItem;
                    tDeviceType = (EDeviceType)item.Value;
                    if (tDeviceType != FilterManager.ReportFilter.DeviceType)
                    {
                        FilterManager.ReportFilter.DeviceType = tDeviceType;
                        this.ShowReportColumn(FilterManager.ReportFilter.IsShowReport, FilterManager.ReportFilter.DeviceType);

                        // Without an open DB key there is nothing to redisplay, so only the filter
                        // and the columns change.
                        if (MainManager.CurrentDBKey != null)
                            this.ToDisplayCenter(MainManager.CurrentDBKey);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Maps the inner tab's Name to Idea or Sublink. A tab with any other name leaves
        /// mTmpCenterType as it was. This handler does not check the main tab, so it sets mType
        /// whichever main tab is showing.
        /// </summary>
        void ExpandIdeaTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only the first added item is read. Events that only remove items have no added
                // items and are ignored.
                if (e.AddedItems.Count > 0)
                {
                    TabItem tTabItem = e.AddedItems[0] as TabItem;
                    if (tTabItem != null)
                    {
                        // Tabs are matched by their Name, so a tab renamed in the layout falls
                        // into default.
                        switch (tTabItem.Name)
                        {
                            case "IdeaTabItem":
                                mTmpCenterType = EDataType.Idea;
                                break;
                            case "SublinkTabItem":
                                mTmpCenterType = EDataType.Sublink;
                                break;

                            default:
                                break;
                        }
                        // This also runs after default, so mType is overwritten with the
                        // remembered kind even when the name was not recognised.
                        this.mType = this.mTmpCenterType;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Maps the selected main tab's Name to mType, then calls MainManager.ToSelectTabControl.
        /// That call runs for any TabItem, including names that fall to default and leave mType
        /// unchanged. ExpandTabItem reuses mTmpCenterType, so it resolves to Idea or Sublink
        /// depending on the last inner tab picked. For example, picking SublinkTabItem, then
        /// AccountTabItem, then ExpandTabItem leaves mType as Sublink.
        /// </summary>
        void MyEditorTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TabItem tTabItem = e.AddedItems[0] as TabItem;
                    if (tTabItem != null)
                    {
                        switch (tTabItem.Name)
                        {
                            case "AccountTabItem":
                                this.mType = EDataType.Account;
                                break;
                            case "PlanTabItem":
                                this.mType = EDataType.Plan;
                                break;
                            case "GroupTabItem":
                                this.mType = EDataType.Group;
                                break;
                            case "KeywordTabItem":
                                this.mType = EDataType.Keyword;
                                break;

                            case "ExpandTabItem":
                                this.mType = this.mTmpCenterType;
                                break;
                            case "PhoneTabItem":
                                this.mType = EDataType.Phone;
                                break;

                            case "FengWuTabItem":
                                this.mType = EDataType.FengWu;
                                break;

                            default:
                                break;
                        }

                        // Runs after mType is updated, so any call back into ToDisplayCenter from
                        // there uses the new kind.
                        Manager.MainManager.ToSelectTabControl();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Binds a single row. The UUID and its values are wrapped as one DataGridIndexData and
        /// passed as a one-element list to the helper for aType. Unlike ToDisplayCenter, the target
        /// comes from aType and not mType, so the grid of a tab that is not shown can be updated
        /// too.
        /// </summary>
        internal void ToBindItemsSource(DBKey aKey, EDataType aType, long aUUID, List<object> aDatas)
        {
            try
            {
                List<DataGridIndexData> tIndexDatas = new List<DataGridIndexData>();
                DataGridIndexData tIndexData = new DataGridIndexData(aKey, aUUID, aDatas);
                tIndexDatas.Add(tIndexData);
                switch (aType)
                {
                    case EDataType.Account:
                        this.mAccount.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Plan:
                        this.mPlan.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Group:
                        this.mGroup.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Idea:
                        this.mIdea.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Keyword:
                        this.mKeyword.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Sublink:
                        this.mSubLink.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Phone:
                        this.mPhone.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.FengWu:
                        this.mFengWu.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    // cProgram has no helper in this class, so data for it, like any unlisted
                    // kind, is dropped without error.
                    case EDataType.cProgram:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds one DataGridIndexData per UUID and hands the list to the helper for aType. When
        /// aDataCollections is given it must run parallel to aUuids: entry i supplies the values
        /// for aUuids[i]. For example, aUuids {10, 20} with collections {A, B} yields (aKey, 10, A)
        /// and (aKey, 20, B); with no collections, each entry gets null values. A three-argument
        /// call binds to the overload below, because C# prefers a candidate that needs no omitted
        /// optional parameter.
        /// </summary>
        internal void ToBindItemsSource(DBKey aKey, EDataType aType, List<long> aUuids,List<List<object>> aDataCollections = null)
        {
            try
            {
                // A null list binds nothing. An empty list still reaches the helper as an empty
                // batch.
                if (aUuids == null)
                    return;
                List<DataGridIndexData> tIndexDatas = new List<DataGridIndexData>();
                for (int i = 0; i < aUuids.Count; i++)
                {
                    List<object> tDatas = null;
                    if (aDataCollections != null)
                        tDatas = aDataCollections[i];
                    DataGridIndexData tIndexData = new DataGridIndexData(aKey, aUuids[i], tDatas);
                    tIndexDatas.Add(tIndexData);
                }
                // Same dispatch as the single-row overload; cProgram and unlisted kinds drop the
                // batch.
                switch (aType)
                {
                    case EDataType.Account:
                        this.mAccount.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Plan:
                        this.mPlan.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Group:
                        this.mGroup.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Idea:
                        this.mIdea.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Keyword:
                        this.mKeyword.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Sublink:
                        this.mSubLink.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.Phone:
                        this.mPhone.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.FengWu:
                        this.mFengWu.ToBindingDataAddDelete(aKey, tIndexDatas);
                        break;
                    case EDataType.cProgram:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Passes null index data and the raw UUID list as a separate argument to the helper for
        /// aType. How the helper treats that form is up to the helper. A plain (key, type, uuids)
        /// call binds to this overload.
        /// </summary>
        internal void ToBindItemsSource(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            try
            {
                switch (aType)
                {
                    case EDataType.Account:
                        this.mAccount.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Plan:
                        this.mPlan.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Group:
                        this.mGroup.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Idea:
                        this.mIdea.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Keyword:
                        this.mKeyword.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Sublink:
                        this.mSubLink.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.Phone:
                        this.mPhone.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.FengWu:
                        this.mFengWu.ToBindingDataAddDelete(aKey, null, aUuids);
                        break;
                    case EDataType.cProgram:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Shows the center grid for aKey in whichever kind mType holds, so the result depends on
        /// the last tab events, not on the caller. With aNeedReload, the helper is marked for
        /// reload before its display call, so that call already sees the flag. The Account branch
        /// ignores aNeedReload.
        /// </summary>
        public void ToDisplayCenter(DBKey aKey, bool aNeedReload = false)
        {
            try
            {
                switch (this.mType)
                {
                    case EDataType.Account:
                        this.mAccount.ToDisplayCenter(aKey);
                        break;

                    case EDataType.Plan:
                        if (aNeedReload)
                            this.mPlan.SetNeedReload();
                        this.mPlan.ToDisplayCenter(aKey);
                        break;

                    case EDataType.Group:
                        if (aNeedReload)
                            this.mGroup.SetNeedReload();
                        this.mGroup.ToDisplayCenter(aKey);
                        break;
                    case EDataType.Idea:
                        if (aNeedReload)
                            this.mIdea.SetNeedReload();
                        this.mIdea.ToDisplayCenter(aKey);
                        break;
                    case EDataType.Keyword:
                        if (aNeedReload)
                            this.mKeyword.SetNeedReload();
                        this.mKeyword.ToDisplayCenter(aKey);
                        break;
                    case EDataType.Sublink:
                        if (aNeedReload)
                            this.mSubLink.SetNeedReload();
                        this.mSubLink.ToDisplayCenter(aKey);
                        break;
                    case EDataType.Phone:
                        if (aNeedReload)
                            this.mPhone.SetNeedReload();
                        this.mPhone.ToDisplayCenter(aKey);
                        break;

                    case EDataType.FengWu:
                        if (aNeedReload)
                            this.mFengWu.SetNeedReload();
                        this.mFengWu.ToDisplayCenter(aKey);
                        break;
                    case EDataType.cProgram:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }


        /// <summary>
        /// Marks seven helpers for reload in a fixed order. The account helper is not included, so
        /// the account grid is never marked here. All calls share one try, so an exception from one
        /// skips the rest.
        /// </summary>
        public void SetNeedReloadAll()
        {
            try
            {
                this.mPlan.SetNeedReload();
                this.mGroup.SetNeedReload();
                this.mIdea.SetNeedReload();
                this.mKeyword.SetNeedReload();
                this.mSubLink.SetNeedReload();
                this.mPhone.SetNeedReload();
                this.mFengWu.SetNeedReload();
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Marks one kind for reload by aType. Account, cProgram and any other unlisted kind match
        /// no case and do nothing.
        /// </summary>
        public void SetNeedReload(EDataType aType)
        {
            try
            {
                switch (aType)
                {
                    case EDataType.Plan:
                        this.mPlan.SetNeedReload();
                        break;
                    case EDataType.Group:
                        this.mGroup.SetNeedReload();
                        break;
                    case EDataType.Idea:
                        this.mIdea.SetNeedReload();
                        break;
                    case EDataType.Keyword:
                        this.mKeyword.SetNeedReload();
                        break;
                    case EDataType.Sublink:
                        this.mSubLink.SetNeedReload();
                        break;
                    case EDataType.Phone:
                        this.mPhone.SetNeedReload();
                        break;
                    case EDataType.FengWu:
                        this.mFengWu.SetNeedReload();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Queues the account helper's edit-data load on the thread pool, but only while the
        /// account tab is current. mType is checked at queue time; the work item runs later, even
        /// if the tab changes first. This try/catch covers only the queueing, so an exception
        /// thrown inside the work item is not logged by it.
        /// </summary>
        public void ToAccountLoadEditData(DBKey aKey)
        {
            try
            {
                if (this.mType == EDataType.Account)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(o =>
                    {
                        this.mAccount.ToLoadEditData(aKey);
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Same pattern as ToAccountLoadEditData, forwarding aKey and aStatus to the account helper
        /// on a pool thread.
        /// </summary>
        public void ToAccountSetStatus(DBKey aKey, EOnlineStatus aStatus)
        {
            try
            {
                if (this.mType == EDataType.Account)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(o =>
                    {
                        this.mAccount.ToSetStatus(aKey, aStatus);
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Same pattern again, but only aReload reaches the account helper; aKey is not passed on.
        /// </summary>
        public void ToAccountLoadReportData(DBKey aKey, bool aReload = false)
        {
            try
            {
                if (this.mType == EDataType.Account)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(o =>
                    {
                        this.mAccount.ToLoadReportData(aReload);
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Shows or hides report columns in six grids. Only the keyword helper also receives the
        /// device type, and the account and FengWu helpers are not called. This method has no
        /// try/catch, so a failure goes back to the caller; every caller in this class catches and
        /// logs it.
        /// </summary>
        public void ShowReportColumn(bool aShow, EDeviceType aDeviceType)
        {
            this.mPlan.ShowReportColumn(aShow);
            this.mGroup.ShowReportColumn(aShow);
            this.mIdea.ShowReportColumn(aShow);
            this.mKeyword.ShowReportColumn(aShow, aDeviceType);
            this.mSubLink.ShowReportColumn(aShow);
            this.mPhone.ShowReportColumn(aShow);
        }

        /// <summary>
        /// Shows or hides the refresh button and the device combo together. Hiding also moves the
        /// combo back to its first item, so the next time report mode turns on, the date handler
        /// reads that item's device. All changes run inside the action passed to
        /// InvokeHelper.InvokeOnCheck with the control.
        /// </summary>
        public void ShowReportControl(bool b)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.mControl, () =>
                {
                    if (b)
                    {
                        this.mControl.Button_ReportRefresh.Visibility = Visibility.Visible;
                        this.mControl.ComboBox_ReportDevice.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.mControl.Button_ReportRefresh.Visibility = Visibility.Collapsed;
                        this.mControl.ComboBox_ReportDevice.Visibility = Visibility.Collapsed;
                        // Changing the index here can raise cReportDevice_SelectionChanged. That
                        // handler updates the filter only if the first item's device differs from
                        // the stored one.
                        this.mControl.ComboBox_ReportDevice.SelectedIndex = 0;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Clears only the grid of the kind held by mType; the other helpers keep their contents.
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                switch (this.mType)
                {
                    case EDataType.Account:
                        this.mAccount.ToClearCenter();
                        break;

                    case EDataType.Plan:
                        this.mPlan.ToClearCenter();
                        break;

                    case EDataType.Group:
                        this.mGroup.ToClearCenter();
                        break;
                    case EDataType.Idea:
                        this.mIdea.ToClearCenter();
                        break;
                    case EDataType.Keyword:
                        this.mKeyword.ToClearCenter();
                        break;
                    case EDataType.Sublink:
                        this.mSubLink.ToClearCenter();
                        break;
                    case EDataType.Phone:
                        this.mPhone.ToClearCenter();
                        break;
                    case EDataType.FengWu:
                        this.mFengWu.ToClearCenter();
                        break;
                    case EDataType.cProgram:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }


        // SearchVisibility
        public void SetHeaderSearchVisibility(EDataType aDataType, string aIndexFlag, Visibility aVisibility)
        {
            // Sets the visibility of the filter header labels on the panel for aDataType. A null
            // or empty aIndexFlag applies aVisibility to every header; otherwise it applies only
            // to the header matched by aIndexFlag. The panel is then marked for reload. Account
            // and other unlisted kinds do nothing.
            try
            {
                // The label update and the reload flag run together inside the action given to
                // InvokeHelper.Invoke with mControl.
                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.PlanPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.PlanPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.GroupPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.GroupPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.KeywordPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.KeywordPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.IdeaPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.IdeaPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.SublinkPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.SublinkPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.PhonePanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.PhonePanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            if (string.IsNullOrEmpty(aIndexFlag))
                                this.mControl.FengWuPanel.Filter_LabelControl.FilterHeaderVisibilityAll(aVisibility);
                            else
                                this.mControl.FengWuPanel.Filter_LabelControl.FilterHeaderVisibility(aVisibility, aIndexFlag);
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        // SearchDesc
        public void SetHeaderSearchDesc(EDataType aDataType, string aIndexFlag, string aDesc)
        {
            // Sets the description text of one filter header on the panel for aDataType, passing
            // aIndexFlag through unchanged. Unlike the visibility method, an empty flag gets no
            // apply-to-all handling here. Each handled kind is then marked for reload; unlisted
            // kinds do nothing.
            try
            {
                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            this.mControl.PlanPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            this.mControl.GroupPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            this.mControl.KeywordPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            this.mControl.IdeaPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            this.mControl.SublinkPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            this.mControl.PhonePanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            this.mControl.FengWuPanel.Filter_LabelControl.FilterHeaderContext(aIndexFlag, aDesc);
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        // TemplateSearch
        public void SetTemplateSearchDesc(EDataType aDataType, MTemplateSearch aTemplateSearch)
        {
            // Shows the template name from aTemplateSearch on the panel for aDataType and marks
            // that panel for reload.
            try
            {
                // The name is read before the action is handed to InvokeHelper. A null
                // aTemplateSearch therefore throws here and is logged by the catch below, and the
                // action uses the string exactly as read at this point.
                string TemplateName = aTemplateSearch.TemplateName;

                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            this.mControl.PlanPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            this.mControl.GroupPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            this.mControl.KeywordPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            this.mControl.IdeaPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            this.mControl.PhonePanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            this.mControl.SublinkPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            this.mControl.FengWuPanel.Filter_LabelControl.FilterTemplateContext = TemplateName;
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        // TemplateSearch
        public void SetTemplateSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            // Sets the template label visibility for aDataType and moves that panel's search combo
            // back to index 0, whether the label is being shown or hidden. The panel is then
            // marked for reload.
            try
            {
                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            this.mControl.PlanPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.PlanPanel.ActionPanel_Plan.comboBox_Search.SelectedIndex = 0;
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            this.mControl.GroupPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.GroupPanel.ActionPanel_Group.comboBox_Search.SelectedIndex = 0;
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            this.mControl.KeywordPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.KeywordPanel.ActionPanel_Keyword.comboBox_Search.SelectedIndex = 0;
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            this.mControl.IdeaPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.IdeaPanel.ActionPanel_Idea.comboBox_Search.SelectedIndex = 0;
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            this.mControl.SublinkPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.SublinkPanel.ActionPanel_Sublink.comboBox_Search.SelectedIndex = 0;
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            this.mControl.PhonePanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.PhonePanel.ActionPanel_Phone.comboBox_Search.SelectedIndex = 0;
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            this.mControl.FengWuPanel.Filter_LabelControl.FilterTemplateVisibility = aVisibility;
                            this.mControl.FengWuPanel.ActionPanel_FengWu.comboBox_Search.SelectedIndex = 0;
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        // TextSearch
        public void SetTextSearchDesc(EDataType aDataType, MTextSearch aTextSearch)
        {
            // Copies a text search onto the filter label for aDataType. A null or empty SearchText
            // list clears the text, collapses the label and turns exact matching off. Otherwise
            // the text comes from SearchTextString and exactness from SearchIsAccurate, while
            // visibility is left alone, so showing the label is up to SetTextSearchVisibility.
            // Either way the panel is marked for reload.
            try
            {
                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            // Both null and a zero-count list take the clear path. A list with one
                            // or more entries takes the set path, even if those entries are blank.
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.PlanPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.PlanPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.PlanPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.PlanPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.PlanPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.GroupPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.GroupPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.GroupPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.GroupPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.GroupPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.KeywordPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.KeywordPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.KeywordPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.KeywordPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.KeywordPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.IdeaPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.IdeaPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.IdeaPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.IdeaPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.IdeaPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.PhonePanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.PhonePanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.PhonePanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.PhonePanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.PhonePanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.SublinkPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.SublinkPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.SublinkPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.SublinkPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.SublinkPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            if (aTextSearch.SearchText == null || aTextSearch.SearchText.Count == 0)
                            {
                                this.mControl.FengWuPanel.Filter_LabelControl.FilterTextContext = "";
                                this.mControl.FengWuPanel.Filter_LabelControl.FilterTextVisibility = Visibility.Collapsed;
                                this.mControl.FengWuPanel.Filter_LabelControl.IsExact = false;
                            }
                            else
                            {
                                this.mControl.FengWuPanel.Filter_LabelControl.FilterTextContext = aTextSearch.SearchTextString;
                                this.mControl.FengWuPanel.Filter_LabelControl.IsExact = aTextSearch.SearchIsAccurate;
                            }
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        // TextSearch
        public void SetTextSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            // Sets only the text-search label visibility for aDataType and marks the panel for
            // reload. The text and exactness set by SetTextSearchDesc stay as they were.
            try
            {
                InvokeHelper.Invoke(this.mControl, () =>
                {
                    switch (aDataType)
                    {
                        case EDataType.Plan:
                            this.mControl.PlanPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mPlan.SetNeedReload();
                            break;
                        case EDataType.Group:
                            this.mControl.GroupPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mGroup.SetNeedReload();
                            break;
                        case EDataType.Keyword:
                            this.mControl.KeywordPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mKeyword.SetNeedReload();
                            break;
                        case EDataType.Idea:
                            this.mControl.IdeaPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mIdea.SetNeedReload();
                            break;
                        case EDataType.Sublink:
                            this.mControl.SublinkPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mSubLink.SetNeedReload();
                            break;
                        case EDataType.Phone:
                            this.mControl.PhonePanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mPhone.SetNeedReload();
                            break;
                        case EDataType.FengWu:
                            this.mControl.FengWuPanel.Filter_LabelControl.FilterTextVisibility = aVisibility;
                            this.mFengWu.SetNeedReload();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }
    }
}
