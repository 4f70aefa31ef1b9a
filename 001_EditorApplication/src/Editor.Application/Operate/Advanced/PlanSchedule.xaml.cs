/*
 * Lets the user mark hours of each day in a day-by-hour grid and returns the marking as a JSON
 * string. The constructor builds the XAML, then InitializeControls wires the quick-fill buttons,
 * Cancel and OK, and finally loads the incoming JSON into the grid through InitializeSchedule. All
 * handlers read and write the same grid, Schedule_My.ScheduleSource, indexed [week, hour] with
 * week 1 to 7 and hour 0 to 23. The caller reads ReturnResult and ReturnData once the window has
 * closed.
 */
using Editor.Application.CustomControls.CustomScheduleSelector;
using System;
using Editor.Domain.Common;
using Pro.Common;
using Pro.ExControls.Windows;
using System.Collections.Generic;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// PlanSchedule.xaml 的交互逻辑
    /// </summary>
    public partial class PlanSchedule : PopupWindow
    {
        /// <summary>
        /// JSON array of the days that have at least one hour set to 1; only the OK button fills
        /// it, so it stays an empty string after Cancel.
        /// </summary>
        public string ReturnData = "";
        public bool ReturnResult = false; // 成功？true， 失败，false

        /// <summary>
        /// aSchedule is JSON in the shape the OK button writes; exceptions during construction are
        /// logged, not thrown, so construction completes even if the layout or the schedule fails
        /// to load.
        /// </summary>
        public PlanSchedule(string aSchedule)
        {
            try
            {
               
                InitializeComponent();

                InitializeControls(aSchedule);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// All wiring runs through InvokeHelper at Normal dispatcher priority, and the schedule is
        /// loaded last, after every button handler is attached.
        /// </summary>
        private void InitializeControls(string aSchedule)
        {
            Domain.Common.InvokeHelper.Invoke(this, () =>
             {
                Button_All.Click += (o, ea) =>
                {
                    try
                    {

                        // Marks every hour of all seven days, 7 × 24 = 168 cells, then refreshes
                        // the grid so it shows them.
                        for (int week = 1; week < 8; week++)
                        {
                            for (int hour = 0; hour < 24; hour++)
                            {
                                Schedule_My.ScheduleSource[week, hour].Value = 1;
                            }
                        }

                        Schedule_My.Refresh();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Instance().Print.Error(ex);
                    }
                };

                Button_WorkDay.Click += (o, ea) =>
                {
                    try
                    {
                        for (int week = 1; week < 8; week++)
                        {
                            for (int hour = 0; hour < 24; hour++)
                            {
                                // Days 1 to 5 become 1 and days 6 and 7 become 0, e.g. day 3 hour
                                // 10 is set and day 6 hour 10 is cleared; earlier marks on every
                                // day are overwritten.
                                if (week < 6)
                                {
                                    Schedule_My.ScheduleSource[week, hour].Value = 1;
                                }
                                else
                                {
                                    Schedule_My.ScheduleSource[week, hour].Value = 0;
                                }
                            }
                        }

                        Schedule_My.Refresh();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Instance().Print.Error(ex);
                    }
                };

                Button_Weekend.Click += (o, ea) =>
                {
                    try
                    {
                        for (int week = 1; week < 8; week++)
                        {
                            for (int hour = 0; hour < 24; hour++)
                            {
                                // Mirror of the workday preset: only days 6 and 7 are set, days 1
                                // to 5 are cleared.
                                if (week > 5)
                                {
                                    Schedule_My.ScheduleSource[week, hour].Value = 1;
                                }
                                else
                                {
                                    Schedule_My.ScheduleSource[week, hour].Value = 0;
                                }
                            }
                        }

                        Schedule_My.Refresh();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Instance().Print.Error(ex);
                    }
                };

                //不保存退出
                btnCancle.Click += (o, e) =>
                {
                    // Closes without touching ReturnData or ReturnResult, so the caller sees the
                    // values they already held, by default an empty string and false.
                    this.Close();
                };

                        // 保存退出
                        btnSure.Click += (o, e) =>
                {
                            try
                            {
                                // Builds one model per day from the grid, serialises the list,
                                // then closes; if this fails the window still closes, with
                                // ReturnResult false.
                                List<PlanScheduleModel> _schList = new List<PlanScheduleModel>();
                                
                                for (int week = 1; week < 8; week++)
                                {
                                    PlanScheduleModel _schModel = new PlanScheduleModel();
                                    _schModel.week = week;
                                    
                                    // The flag turns true as soon as any hour of the day holds 1,
                                    // and only then is the day added; a day with no hour at 1 is
                                    // left out of the list.
                                    bool _isAllZero = false;
                                    for (int hour = 0; hour < 24; hour++)
                                    {
                                        if (Schedule_My.ScheduleSource[week, hour].Value == 1)
                                        {
                                            _isAllZero = true;
                                        }
                                        // All 24 values are copied, including zeros, so an
                                        // included day carries its full hour row.
                                        _schModel.hour[hour] = Schedule_My.ScheduleSource[week, hour].Value;
                                    }
                                    
                                    if (_isAllZero)
                                    {
                                        _schList.Add(_schModel);
                                    }
                                    
                                }
                                
                                // Orders the list by ascending day number before serialising.
                                _schList.Sort((x, y) => x.week.CompareTo(y.week));
                                
                                // Example: if only day 2 hour 9 is 1, the JSON holds a single
                                // model with week 2 and a 24-value hour array whose index 9 is 1.
                                ReturnData = JsonHelper.SerializeObject(_schList);

                                ReturnResult = true;
                            }
                            catch (Exception exception2)
                            {
                                ReturnResult = false;
                                LogHelper.Instance().Print.Error(exception2);
                            }

                            // Runs after both the success and the failure path, so OK always
                            // closes the window.
                            this.Close();
                        };

                        InitializeSchedule(aSchedule);
             }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Fills the grid from JSON in the shape the OK button writes; days not listed in the JSON
        /// keep their current values.
        /// </summary>
        private void InitializeSchedule(string aSchedule)
        {
            try
            {
                List<PlanScheduleModel> _schList = JsonHelper.Deserialize<List<PlanScheduleModel>>(aSchedule);

                // A null or empty list leaves the grid untouched and skips Refresh.
                if (_schList == null || _schList.Count == 0)
                {
                    return;
                }

                foreach (var _sch in _schList)
                {
                    for (int hour = 0; hour < 24; hour++)
                    {
                        // Each entry's week selects the grid row, and its 24 hour values are
                        // written as given, not limited to 0 and 1.
                        Schedule_My.ScheduleSource[_sch.week, hour].Value = _sch.hour[hour];
                    }
                }

                Schedule_My.Refresh();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

    }

}
