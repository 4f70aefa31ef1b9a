/*
 * Works out which days of a requested span still have to be downloaded for one report store, and
 * groups them into runs of consecutive days. Days are checked against the ReportDay rows that the
 * download classes write after each range. A non-zero critical count forces the most recent days
 * to be queued again.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using log4net;
using Pro.Common;
using Pro.QH360API.Common;
using Report.Bll.BCommons;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.SQL.Model;
using log4net.Core;

namespace Report.Bll.ReportDownload
{
    public class ReportHelper
    {
        /// <summary>
        /// Returns a map from the first day to the last day of each run, or null if anything
        /// throws. The callers shown pass criticalCount 0.
        /// </summary>
        internal static Dictionary<DateTime, DateTime> GetDownloadDate(DBKey aKey, DateTime aStartDate, DateTime aEndDate,int criticalCount = 0)
        {
            try
            {
                Dictionary<DateTime, DateTime> mDicDateResult = new Dictionary<DateTime, DateTime>();

                List<DateTime> mListDate = new List<DateTime>();

                //表示下载整天的数据，而不是时间区间
                //下载数据时
                //1->将下载起始时间都改成当天初始化成00:00:00,结束时间为下载的结束时间
                //2->在数据库中查找指定日期下载过的数据，
                DateTime mStartDate = new DateTime(aStartDate.Date.Year, aStartDate.Date.Month, aStartDate.Date.Day);
                // Both bounds are cut to midnight so the loop below steps over whole calendar
                // days.
                DateTime mEndDate = new DateTime(aEndDate.Date.Year, aEndDate.Date.Month, aEndDate.Date.Day);

                DateTime mCriticalDate = mStartDate;//保证之后的数据下载
                if (criticalCount != 0)
                {
                    // With criticalCount 2 and today being the 20th, the cutoff is the 18th. The
                    // later test is strictly greater, so the 19th and 20th are queued even if they
                    // were saved.
                    mCriticalDate = DateTime.Now.Date.AddDays(0-criticalCount);//大于等于下载失败2天的数据强制重新下载覆盖写保证数据完整性
                    mCriticalDate = new DateTime(mCriticalDate.Date.Year, mCriticalDate.Date.Month, mCriticalDate.Date.Day);
                }


                #region 查询已下载日期
                //查询数据时，需要考虑尝试重新下载，那些过去两天，数据完整性有可能缺失的情况
                Dictionary<DateTime, DateTime> mDicDate = new Dictionary<DateTime, DateTime>();//全部已下载过的时间
                Dictionary<DateTime, DateTime> mDicDateDefaultAndMobile = new Dictionary<DateTime, DateTime>();//pc和移动均已下载的时间

                List<SqlWhere> mSqlWhereBase = new List<SqlWhere>();
                // The stored-day query uses the raw start and end values passed in, not the
                // midnight-trimmed ones.
                SqlWhere mSqlWhere = BLLManager.BLLFactory.ReportDay.GetWhereBetweenAnd(Model.SQL.Enum.ESqlConnectionSign.AND, "RDateTime", aStartDate, aEndDate);
                mSqlWhereBase.Add(mSqlWhere);

                List<MReportDay> mListReportDay = BReportDay.GetList(aKey, mSqlWhereBase);//时间区间内已下载日期（不包含当天，因为SQlite数据库时间只精确到天）
                if (mListReportDay != null && mListReportDay.Count > 0)
                {
                    // Any stored row for a day, PC or mobile, counts that day as present.
                    foreach (MReportDay item in mListReportDay)
                    {
                        //保存每天的数据（保存每天的数据，是为了区分个时间段的数据
                        mDicDateDefaultAndMobile[item.RDateTime] = item.RDateTime;
                    }
                }
                #endregion

                #region 查询时间区间内没有下载的日期
                // A day is only considered when mDicDate has no entry for it.
                for (DateTime mDate = mStartDate; mDate <= mEndDate; mDate = mDate.AddDays(1D))
                {
                    DateTime mDateTime = new DateTime();

                    //没有下载数据 || 是当时时间之前的下载数据 || 没有下载默认和移动数据
                    if (!mDicDate.TryGetValue(mDate.Date, out mDateTime))
                    {
                        // Days after the cutoff are queued whatever the stored rows say; any other
                        // day is queued only when it has no ReportDay row.
                        if (criticalCount != 0 && mDate > mCriticalDate)//避免重复下载数据
                        {
                            mListDate.Add(mDate);
                        }
                        else if (!mDicDateDefaultAndMobile.TryGetValue(mDate.Date, out mDateTime))
                        {
                            mListDate.Add(mDate);
                        }
                    }
                }
                #endregion

                //* listDate中保存的是没有下载的数据日期，
                //* 1->如果是连续的那么下载最小日期到最大日期即可
                //* 2->如果时断续的，那么需要逐段的下载数据（避免没有数据的时间段下载）
                mDicDateResult.Clear();

                //举例：mLisDate的形式：（注意只是保存了时间2015-05-01~2015-05-03,2015-05-05~2015-05-06,2015-05-08）
                //表示下载数据的范围：2015-05-01~2015-05-03,2015-05-05~2015-05-06,2015-05-08~2015-05-08
                if (mListDate.Count > 0)
                {
                    DateTime _startDate = mListDate[0];
                    DateTime _endDate = mListDate[0];

                    DateTime _nextDate;
                    // The days are in ascending order, as the loop above produced them. A day at
                    // most one day past the current run's end extends the run, and a larger gap
                    // closes it. Days 10, 11 and 14 give the runs 10 to 11 and 14 to 14.
                    for (int i = 1; i < mListDate.Count; i++)
                    {
                        _nextDate = mListDate[i];

                        if ((_nextDate - _endDate).Days <= 1)
                        {
                            _endDate = mListDate[i];
                        }
                        else
                        {
                            mDicDateResult[_startDate] = _endDate;

                            _startDate = _nextDate;
                            _endDate = _nextDate;
                        }
                    }

                    // Stores the last open run, which the loop never closes.
                    if (_endDate >= _startDate)
                    {
                        mDicDateResult[_startDate] = _endDate;
                    }
                }

                return mDicDateResult;
            }
            catch (Exception ex)
            {
                // Errors are logged and become null, which the download classes treat as nothing
                // to download.
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }
    }

}
