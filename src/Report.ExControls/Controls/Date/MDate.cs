using System;
using System.Collections.Generic;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// 星期(周日历的表头)
    /// </summary>
    public class MWeek
    {
        public string Text { get; set; }

        public DayOfWeek Value { get; set; }
    }

    /// <summary>
    /// 日历的一天
    /// </summary>
    public class MDate
    {
        public string Text { get; set; }

        public DateTime Value { get; set; }

        /// <summary>
        /// 不属于当前月
        /// </summary>
        public bool OtherMonth { get; set; }

        public bool IsToday { get; set; }

        /// <summary>
        /// 超出可选范围
        /// </summary>
        public bool Disable { get; set; }
    }

    /// <summary>
    /// 日历的一周(一行七天)
    /// </summary>
    public class MWeekCollection
    {
        /// <summary>
        /// 当前选中的周
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 整周超出可选范围
        /// </summary>
        public bool Disable { get; set; }

        public List<MDate> Collection { get; set; }
    }
}
