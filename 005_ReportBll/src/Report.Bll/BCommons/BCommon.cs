/*
 * Static helpers for the report layer: date windows for the report periods, number and percentage
 * formatting for report cells, batching of id lists, preparing a report file from a template, and
 * small lookups for file types, device types, email syntax, API errors and installed Office. Both
 * GetDateRange overloads build their windows from DateTime.Now and rely on the week and month
 * boundary helpers, so they all follow the machine's local clock. The formatting helpers are
 * chained: the Get…String methods call GetDoubleValue or ConvertDoubleFX, which round by
 * formatting to fixed decimals and parsing the text back. The methods that handle files or lists
 * catch exceptions, log them through BllLog and return false, an empty value or a partial list
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pro.Common;
using System.IO;
using Report.Model;
using Report.Bll.Log;
using Pro.QH360API.Common;
using Microsoft.Win32;
using System.Diagnostics;

namespace Report.Bll.BCommons
{
    public class BCommon
    {
        /// <summary>
        /// 获取周期日期对象
        /// </summary>
        /// <param name="DateRange"></param>
        /// <param name="relativeStartDate"></param>
        /// <param name="relativeEndDate"></param>
        public static void GetDateRange(ReportDateType DateRange, DateTime currentStartDate, DateTime currentEndDate, out DateTime relativeStartDate, out DateTime relativeEndDate)
        {
            // Computes the comparison window that comes before the current period. Both outputs
            // start as the current moment, so a ReportDateType with no case below returns now for
            // both, time of day included.
            relativeStartDate = DateTime.Now;
            relativeEndDate = DateTime.Now;
            switch (DateRange)
            {
                //昨日
                case ReportDateType.yesterday:
                    // Yesterday is compared with the day before it, and each window is a single
                    // day at midnight.
                    currentStartDate = DateTime.Now.AddDays(-1).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    relativeStartDate = DateTime.Now.AddDays(-2).Date;
                    relativeEndDate = DateTime.Now.AddDays(-2).Date;
                    break;
                //最近7天
                case ReportDateType.anearWeek:
                    // The last seven days run from day -7 to day -1, and the comparison window is
                    // days -14 to -8, so the two windows are the same length and sit side by side
                    // without overlapping.
                    currentStartDate = DateTime.Now.AddDays(-7).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    relativeStartDate = DateTime.Now.AddDays(-14).Date;
                    relativeEndDate = DateTime.Now.AddDays(-8).Date;
                    break;
                //最近30天/
                case ReportDateType.anearMonth:
                    // Days -30 to -1 are compared with days -60 to -31, which are also equal in
                    // length and adjacent.
                    currentStartDate = DateTime.Now.AddDays(-30).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    relativeStartDate = DateTime.Now.AddDays(-60).Date;
                    relativeEndDate = DateTime.Now.AddDays(-31).Date; ;
                    break;
                //上周一个自然周
                case ReportDateType.lastWeek:
                    // A day seven days back always falls in last calendar week, so rounding it to
                    // Monday and Sunday gives that week. Fourteen days back gives the week before
                    // it.
                    DateTime lastWeekTemp = DateTime.Now.AddDays(-7);
                    var tempRelativeDay = DateTime.Now.AddDays(-14);
                    currentStartDate = BCommon.GetWeekFirstDayMon(lastWeekTemp);
                    currentEndDate = BCommon.GetWeekLastDaySun(lastWeekTemp);
                    relativeStartDate = BCommon.GetWeekFirstDayMon(tempRelativeDay);
                    relativeEndDate = BCommon.GetWeekLastDaySun(tempRelativeDay);
                    break;
                //上个自然月////
                case ReportDateType.lastMonth:
                    // Going back one and two months and taking the first and last days gives last
                    // month and the month before it. These results keep the current time of day,
                    // unlike the midnight values of the other cases.
                    DateTime lastMonthTemp = DateTime.Now.AddMonths(-1);
                    var lastMonthTempRelativeDay = DateTime.Now.AddMonths(-2);
                    currentStartDate = BCommon.GetMonthFirstDay(lastMonthTemp);
                    currentEndDate = BCommon.GetMonthLastDay(lastMonthTemp);
                    relativeStartDate = BCommon.GetMonthFirstDay(lastMonthTempRelativeDay);
                    relativeEndDate = BCommon.GetMonthLastDay(lastMonthTempRelativeDay);
                    break;
                case ReportDateType.montage:
                    // The comparison window has the same number of days as the custom range and
                    // ends the day before currentStartDate. For example, current days 10 to 14
                    // give diffDay = 4, a relative end of day 9 and a relative start of day 5, so
                    // both windows are five days long.
                    var diffDay = (currentEndDate.Date - currentStartDate.Date);

                    relativeEndDate = currentStartDate.AddDays(-1).Date;
                    relativeStartDate = relativeEndDate.AddDays(-diffDay.Days).Date;
                    break;
            }
        }

        //获取时间范围
        public static void GetDateRange(ReportDateType DateRange, out DateTime currentStartDate, out DateTime currentEndDate)
        {
            // Uses the same period rules as the overload above but returns only the current
            // window. A type with no case here, such as montage, leaves both values at the current
            // moment.
            currentStartDate = DateTime.Now;
            currentEndDate = DateTime.Now;
            switch (DateRange)
            {
                //昨日
                case ReportDateType.yesterday:
                    currentStartDate = DateTime.Now.AddDays(-1).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    break;
                //最近7天
                case ReportDateType.anearWeek:
                    currentStartDate = DateTime.Now.AddDays(-7).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    break;
                //最近30天/
                case ReportDateType.anearMonth:
                    currentStartDate = DateTime.Now.AddDays(-30).Date;
                    currentEndDate = DateTime.Now.AddDays(-1).Date;
                    break;
                //上周一个自然周
                case ReportDateType.lastWeek:
                    DateTime lastWeekTemp = DateTime.Now.AddDays(-7);
                    currentStartDate = BCommon.GetWeekFirstDayMon(lastWeekTemp);
                    currentEndDate = BCommon.GetWeekLastDaySun(lastWeekTemp);

                    break;
                //上个自然月////
                case ReportDateType.lastMonth:
                    DateTime lastMonthTemp = DateTime.Now.AddMonths(-1);
                    currentStartDate = BCommon.GetMonthFirstDay(lastMonthTemp);
                    currentEndDate = BCommon.GetMonthLastDay(lastMonthTemp);
                    break;
            }
        }


        //获取指定日期，该月的第一天
        public static DateTime GetMonthFirstDay(DateTime datetime)
        {
            // Steps back Day-1 days, so day 15 moves back 14 days to day 1. The time of day is
            // kept.
            return datetime.AddDays(1 - datetime.Day);
        }

        //获取指定日期，该月最后一天
        public static DateTime GetMonthLastDay(DateTime datetime)
        {
            // Moves to day 1, adds a month and steps back one day, which gives the last day of the
            // input month whether it has 28, 29, 30 or 31 days. Adding a month to day 1 never
            // needs clamping.
            DateTime dt = datetime.AddDays(1 - datetime.Day);
            dt = dt.AddMonths(1);
            return dt.AddDays(-1);
        }

        //获取指定日期当前周周一
        public static DateTime GetWeekFirstDayMon(DateTime datetime)
        {
            // DayOfWeek numbers Sunday as 0, so in a week that starts on Monday, Sunday is six
            // days after Monday and every other day is day-1 days after it. Wednesday (3) steps
            // back 2 days, and Sunday (0) steps back 6.
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            //因为是以星期一为第一天，所以要判断weeknow等于0时，要向前推6天。
            weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));
            int daydiff = (-1) * weeknow;
            // Formatting the date and parsing it back drops the time of day, so the result is at
            // midnight.
            return Convert.ToDateTime(datetime.AddDays(daydiff).ToString("yyyy-MM-dd"));
        }


        //获取指定日期当前周周末
        public static DateTime GetWeekLastDaySun(DateTime datetime)
        {
            // Sunday is counted as 7 so it is its own week end. Wednesday (3) moves forward 4
            // days, and Sunday moves forward 0.
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            weeknow = weeknow == 0 ? 7 : weeknow;
            int daydiff = 7 - weeknow;
            return Convert.ToDateTime(datetime.AddDays(daydiff).ToString("yyyy-MM-dd"));
        }


        /// <summary>
        /// 转换时间并组装成字符串
        /// </summary>
        /// <param name="aDateTime"></param>
        /// <returns></returns>
        public static string getEndDatetimeToString(DateTime aDateTime)
        {
            // Gives the inclusive upper bound of a day as text, at 23:59:59. GetDownloadDate pairs
            // it with the start-of-day string below to form a BETWEEN range.
            return aDateTime.ToString("yyyy-MM-dd 23:59:59");
        }

        /// <summary>
        /// The lower-bound counterpart: the same date at midnight, as text.
        /// </summary>
        public static string getStartDatetimeToString(DateTime aDateTime)
        {
            return aDateTime.ToString("yyyy-MM-dd 00:00:00");
        }


        public static double ConvertDoubleFX(double currentValue, int fCount)
        {
            return MyConvert.ToDouble(currentValue.ToString("f" + fCount));
        }

        /// <summary>
        /// 转换PPT文件到PDF文件
        /// </summary>
        /// <param name="aPPTPath"></param>
        /// <param name="aPDFPath"></param>
        /// <returns></returns>
        public static bool ConvertPPTToPDF(string aPPTPath, string aPDFPath)
        {
            // Returns true only when BPPTHelper saves the PDF without throwing. Any exception is
            // logged and false is returned.
            bool status = false;
            try
            {
                BPPTHelper pptHelper = new BPPTHelper(aPPTPath);
                pptHelper.SaveAsPDF(aPDFPath);
                return true;

            }
            catch (System.Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            return status;
        }



        /// <summary>
        /// 返回新表格的页数：第N页
        /// </summary>
        /// <param name="aPastCount"></param>
        /// <param name="aNewPerPage"></param>
        /// <returns></returns>
        public static int GetNewStartPage(int aPastCount, int aNewPerPage)
        {
            // Integer division gives the 1-based page on which item aPastCount+1 falls, so 25
            // earlier rows at 10 per page give 25/10+1 = 3. A zero aNewPerPage throws
            // DivideByZeroException.
            return (aPastCount / aNewPerPage) + 1;
        }

        //获取保留小数点的数字
        public static string GetDoubleString(double value, int fcount)
        {
            // Uses the default double-to-text conversion, so trailing zeros are dropped and 2.50
            // becomes "2.5".
            return GetDoubleValue(value, fcount).ToString();
        }

        //获取保留小数点的数字
        public static double GetDoubleValue(double value, int fcount)
        {
            // Zero is returned as zero here, because the steps below would turn it into 0.01 or
            // 0.0001.
            if (value == 0)
            {
                return (double)0;
            }

            // Values below 1 in magnitude would round to 0 or 1 with no decimals, so they get two
            // decimals instead: 0.37 with fcount 0 returns 0.37.
            if (Math.Abs(value) < 1 && fcount == 0)
            {
                return GetDoubleValue(value, 2);
            }
            double result = ConvertDoubleFX(value, fcount);
            // A non-zero value that rounds to zero is shown as the smallest visible amount
            // instead. For example, 0.004 with fcount 0 is retried with two decimals, rounds to
            // 0.00 and returns 0.01, and 0.00001 with fcount 4 returns 0.0001. Other decimal
            // counts return the rounded zero.
            if (result == 0.0)
            {
                switch (fcount)
                {
                    case 0:
                        return GetDoubleValue(value, 2);
                    case 2:
                        return 0.01;
                    case 4:
                        return 0.0001;
                    default:
                        return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取百分比保留四位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetRatioString(double value)
        {
            // Formats a fraction as a percentage after rounding it to four decimals, so 0.25
            // prints "25%". Zero prints "0%".
            if (value == 0)
            {
                return "0%";
            }
            var temp = ConvertDoubleFX(value, 4);

            // A value that rounds to exactly 1 prints as 99.99%, and a non-zero value that rounds
            // to 0 prints as 0.01%, so a rounded share never reads as full or empty. Values above
            // 1 are not capped.
            if (temp == 1)
            {
                return "99.99%";
            }
            if (temp == 0)
            {
                return "0.01%";
            }

            return temp * 100 + "%";
        }

        /// <summary>
        /// 获取保留小数点的数字
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fcount"></param>
        /// <returns></returns>
        public static string GetRelativeDoubleString(double value, int fcount)
        {
            // Adds a plus sign to positive changes. Zero and negative values pass through
            // GetDoubleString, and negatives keep their own minus sign, so 1.5 with fcount 1 gives
            // "+1.5".
            if (value == 0)
            {
                return GetDoubleString(value, fcount);
            }
            if (value > 0)
            {
                return "+" + GetDoubleString(value, fcount);
            }
            return GetDoubleString(value, fcount);
        }

        /// <summary>
        /// 获取百分比保留四位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetRelativeRatioString(double value)
        {
            // Gives a signed percentage without the clamping done by GetRatioString: 0.25 gives
            // "+25%", -0.25 gives "-25%" and 0 gives "0%".
            if (value == 0)
            {
                return "0%";
            }
            if (value > 0)
            {
                return "+" + ConvertDoubleFX(value, 4) * 100 + "%";

            }
            return ConvertDoubleFX(value, 4) * 100 + "%";
        }

        public static string GetRelativeCircleString(double value)
        {
            // Matches GetRelativeRatioString, except that zero prints as the infinity sign.
            if (value == 0)
            {
                return "∞";
            }
            if (value > 0)
            {
                return "+" + ConvertDoubleFX(value, 4) * 100 + "%";

            }
            return ConvertDoubleFX(value, 4) * 100 + "%";
        }



        /// <summary>
        /// 拆分
        /// </summary>
        /// <param name="aUuids"></param>
        /// <returns></returns>
        public static List<List<string>> SplitCollectionsByPer(List<string> aUuids, int perCount)
        {
            // Splits the ids into batches of at most perCount, keeping their order, so five ids
            // with perCount 2 give [a,b], [c,d], [e]. A list no longer than perCount becomes one
            // batch, and a null or empty list or a perCount of zero or less gives an empty list.
            List<List<string>> resultList = new List<List<string>>();
            try
            {
                if (aUuids == null || aUuids.Count == 0 || perCount <= 0)
                {
                    return new List<List<string>>();
                }

                List<string> temp = new List<string>();
                if (aUuids.Count > perCount)
                {
                    foreach (var item in aUuids)
                    {
                        // A full batch is stored only when the next item arrives, so the last
                        // batch is still open after the loop and is added below.
                        if (temp.Count < perCount)
                        {
                            temp.Add(item);
                        }
                        else
                        {
                            resultList.Add(temp);
                            temp = new List<string>();
                            temp.Add(item);
                        }
                    }
                }
                else
                {
                    temp.AddRange(aUuids);
                }
                if (temp.Count > 0)
                {
                    resultList.Add(temp);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            return resultList;
        }


        /// <summary>
        /// 初始化文件
        /// </summary>
        /// <param name="aFileName"></param>
        /// <param name="aFileExtend"></param>
        /// <param name="aSavePath"></param>
        /// <returns></returns>
        public static bool InitReportFile(string aTemplateFileName, string aFileName, string aFileExtend, out string aSavePath)
        {
            // aSavePath stays empty unless the copy succeeds.
            aSavePath = "";
            try
            {
                //获取文件路径
                string templateFile = aTemplateFileName;
                // The template is read from TemplateFileFolder, and the copy is written to
                // ReportFileFolder as aFileName + "." + aFileExtend, so aFileExtend is passed
                // without a dot.
                string templatePath = Path.Combine(BGlobalConfig.TemplateFileFolder, templateFile);

                string saveFile = aFileName;
                string savePath = Path.Combine(BGlobalConfig.ReportFileFolder, saveFile + "." + aFileExtend);
                if (!Directory.Exists(BGlobalConfig.ReportFileFolder))
                {
                    Directory.CreateDirectory(BGlobalConfig.ReportFileFolder);
                }

                //先删除
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                // Any earlier report with the same name is removed, so each call starts from a
                // fresh copy of the template. A missing template makes File.Copy throw, and the
                // method returns false.
                File.Copy(templatePath, savePath, true);
                aSavePath = savePath;
            }
            catch (Exception)
            {
                // Logs the stack trace of this point rather than the exception itself, then
                // reports failure.
                BllLog.Bll.Print.Error(new StackTrace().ToString());
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <param name="aExtension"></param>
        /// <returns></returns>
        public static string GetFileExtensionOfficial(string aExtension)
        {
            string result;
            try
            {
                // Looks up an extension given without a dot, ignoring case. Old and new PowerPoint
                // and Excel extensions map to the same label, and anything else maps to an empty
                // string. A null argument throws inside the try, is logged and also gives an empty
                // string.
                result = aExtension.ToLower();
                switch (result)
                {
                    case "pptx":
                        result = "PPT";
                        break;
                    case "ppt":
                        result = "PPT";
                        break;
                    case "pdf":
                        result = "PDF";
                        break;
                    case "xlsx":
                        result = "EXCEL";
                        break;
                    case "xls":
                        result = "EXCEL";
                        break;
                    default:
                        result = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                result = "";
            }
            return result;
        }

        /// <summary>
        /// 判断一个字符串是否为合法电子邮件地址.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsEmail(string source)
        {
            return Regex.IsMatch(source, @"^[A-Za-z0-9](([_\.\-]?[a-zA-Z0-9]+)*)@([A-Za-z0-9]+)(([\.\-]?[a-zA-Z0-9]+)*)\.([A-Za-z]{2,})$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public static String GetErrMsg(APIResult res)
        {
            string errMSg = "";
            string strFormat = "errCode: {0}, errDesc: {1} ,errMsg: {2}";
            // Only the first failure is reported, and the result is an empty string when there are
            // none.
            if (res.Failures != null && res.Failures.Count > 0)
            {
                errMSg = string.Format(strFormat, res.Failures[0].code, res.Failures[0].desc, res.Failures[0].message);
            }
            return errMSg;
        }


        public static DeviceType ConvertToDeviceType(string inputStr)
        {
            // Only "mobile", in any letter case, gives Mobile. Null, empty, "computer" and any
            // other text give PC.
            if (String.IsNullOrEmpty(inputStr))
            {
                return DeviceType.PC;
            }
            switch (inputStr.ToLower())
            {
                case "computer":
                    return DeviceType.PC;
                case "mobile":
                    return DeviceType.Mobile;
                default:
                    return DeviceType.PC;
            }
        }

        /// <summary>
        /// 判断是否存在office2013
        /// </summary>
        /// <returns></returns>
        public static bool ExistsOffice2013()
        {
            // Reads HKEY_LOCAL_MACHINE. The 15.0 Word key counts only if its Path folder holds
            // both POWERPNT.EXE and EXCEL.EXE. Otherwise, any existing Office key from 16.0 to
            // 29.0 is enough, with no file check.
            RegistryKey currentUser = Registry.LocalMachine;
            string strKey2013 = @"SOFTWARE\Microsoft\Office\15.0\Word\InstallRoot\";
            RegistryKey key2013 = currentUser.OpenSubKey(strKey2013);
            if (key2013 != null)
            {
                string office2013Path = key2013.GetValue("Path").ToString();
                string powerpoint2013Path = Path.Combine(office2013Path, "POWERPNT.EXE");
                string excel2013Path = Path.Combine(office2013Path, "EXCEL.EXE");
                if (File.Exists(powerpoint2013Path) && File.Exists(excel2013Path))
                {
                    return true;
                }
            }

            string strKeyOther = @"SOFTWARE\Microsoft\Office\{0}.0\";
            for (Int32 i = 16; i < 30; i++)
            {
                string strTemp = string.Format(strKeyOther, i);
                RegistryKey keyOther = currentUser.OpenSubKey(strTemp);
                if (keyOther != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
