using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Effects;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// 报告日期筛选
    /// </summary>
    public enum EReportDate
    {
        None,
        Today,      //今天数据
        Yesterday,  //昨日数据
        CurrentWeek,//本周数据
        PreWeek,    //上周数据
        SevenDays,  //最近7天
        CurrentMonth,//本月数据
        PreMonth,   //上月数据
        ThirtyDays, //最近30天
        UserSelf    //自定义
    }
}
