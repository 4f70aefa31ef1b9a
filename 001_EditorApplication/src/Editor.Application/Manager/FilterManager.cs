/*
 * Keeps each grid type's filter state in static fields and turns it into lists of SqlWhere
 * condition trees for a data grid. MainFilter holds three dictionaries keyed by EDataType: header
 * searches (further keyed by an index flag), search-box text searches, and one template search per
 * type. The Set methods write that state and hand a description to MainManager, and the Close
 * methods clear it and collapse the matching panel. GetFilterSql reads the state together with the
 * tree selection from MainManager and appends tree, text, header and template conditions in that
 * order. Most methods catch and log their own exceptions, so a failure yields a partial or empty
 * condition list instead of propagating.
 */
using Editor.Domain.Common.Filter;
using Editor.Domain.Common.Report;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Pro.Common;
using Editor.Application.Manager;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 筛选 管理器
    /// </summary>
    public class FilterManager
    {
        #region 属性与字段

        /// <summary>
        /// 主窗口过滤器
        /// </summary>
        public static GridReportFilter ReportFilter;

        /// <summary>
        /// 数据对象列表窗口过滤器
        /// </summary>
        public static EditorFilter MainFilter;
        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化
        /// </summary>
        static FilterManager()
        {
            //1.报告过滤器
            ReportFilter = new GridReportFilter();
            //2.主界面过滤器
            MainFilter = new EditorFilter();
        }
        #endregion

        #region 公开的方法

        /// <summary>
        /// 获取 树筛选器选中的节点索引
        /// 返回筛选器的内容
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Int64> GetTreeGroupIndexs()
        {
            // Hands back whatever list MainManager returns. The tree builders sort this list or
            // append to it in place, so their changes land in that same list object.
            return MainManager.GetTreeSelectGroupIndex();
        }

        /// <summary>
        /// 获取 树筛选器选中的计划索引
        /// 返回筛选器的内容
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Int64> GetTreePlanIndexs()
        {
            // Works the same way as the group lookup above. GetTreeSqlByUUID may append parent
            // plan UUIDs to the list it receives from here.
            return MainManager.GetTreeSelectPlanIndex();
        }

        /// <summary>
        /// 清空所有筛选条件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToClear()
        {
            // Replaces the three dictionaries with new empty ones instead of clearing them. Code
            // still holding a reference to an old dictionary keeps its old contents.
            try
            {
                MainFilter.TemplateSearch = new ConcurrentDictionary<EDataType, MTemplateSearch>();
                MainFilter.TextSearch = new ConcurrentDictionary<EDataType, MTextSearch>();
                MainFilter.HeaderSearch = new ConcurrentDictionary<EDataType, ConcurrentDictionary<string, MHeaderSearch>>();

                // This must run after the replacement. The header and template removals then find
                // nothing, and CloseTextSearch stores a fresh empty text entry for each of the
                // seven types in the new dictionary. The panels of those seven types are
                // collapsed, but Schema's is not.
                CloseAll();
                // Forces a full garbage collection, so the dropped dictionaries and search objects
                // are reclaimed now if nothing else references them.
                System.GC.Collect();
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed. If it comes part-way through, some
                // dictionaries may already be replaced while CloseAll has not run.
                LogHelper.Instance().Print.Error(e);
            }
        }


        /// <summary>
        /// 获取筛选SQL语句
        /// 包括：工程树，搜索，筛选管理器
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<SqlWhere> GetFilterSql(EDataType gridType)
        {
            // The caller gets a flat list of separate top-level SqlWhere entries rather than one
            // combined tree. The order is fixed: tree selection, search text, header searches,
            // then the template.
            var results = new List<SqlWhere>();
            try
            {
                //工程树 条件语句处理
                var GroupIndexPlanIndex = GetTreeSql(gridType);
                // Each helper catches its own exceptions and returns a list, never null. An empty
                // list adds nothing, so a grid with no active filter gets an empty result.
                if (GroupIndexPlanIndex != null && GroupIndexPlanIndex.Count > 0)
                    results.AddRange(GroupIndexPlanIndex);

                //主界面全局搜索条件处理
                var MainTextSearch = GetTextSearch(gridType);
                if (MainTextSearch != null && MainTextSearch.Count > 0)
                    results.AddRange(MainTextSearch);
                //主界面表头条件处理
                var MainHeaderSearchSql = GetHeaderSearch(gridType);
                if (MainHeaderSearchSql != null && MainHeaderSearchSql.Count > 0)
                    results.AddRange(MainHeaderSearchSql);
                //主界面筛选过滤器处理
                var MainTemplateSearch = GetTemplateSearch(gridType);
                if (MainTemplateSearch != null && MainTemplateSearch.Count > 0)
                    results.AddRange(MainTemplateSearch);
            }
            catch (Exception e)
            {
                // Reached only by an exception thrown outside the helpers. Entries appended before
                // it stay in results and are returned.
                LogHelper.Instance().Print.Error(e);
            }
            return results;
        }


        /// <summary>
        /// 获取 筛选器与工程树过滤SQL
        /// </summary>
        /// <param name="gridType">列表类型</param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetTreeSql(EDataType gridType)
        {
            // EditorConfig.TreeSelectModel chooses how the tree selection becomes conditions. A
            // value of 1 uses the index-based builder; 0 and every other value fall through to the
            // UUID-based builder, so a value of 2 behaves like 0.
            switch (EditorConfig.TreeSelectModel)
            {
                case 1:
                    { return GetTreeSqlByIndex(gridType); }
                case 0:
                default:
                    { return GetTreeSqlByUUID(gridType); }
            }
        }

        /// <summary>
        /// Turns the header searches stored for one grid type into conditions. Each MHeaderSearch
        /// under that type is visited in turn, and each of its items becomes one wrapper from
        /// GetWhere. Items with an empty value list come back as null and are skipped. A type with
        /// no stored searches, and the Schema type, yield an empty list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetHeaderSearch(EDataType gridType)
        {
            List<SqlWhere> results = new List<SqlWhere>();
            try
            {
                ConcurrentDictionary<string, MHeaderSearch> headerSearchs = new ConcurrentDictionary<string, MHeaderSearch>();
                //根据数据对象类型获取其表头条件列表
                if (MainFilter.HeaderSearch.TryGetValue(gridType, out headerSearchs))
                {
                    // ToList copies the values into a list that is detached from the dictionary,
                    // so Set or Close calls made meanwhile do not change this loop.
                    var searchs = headerSearchs.Values.ToList<MHeaderSearch>();
                    // 不存在搜索实例 直接返回
                    if (searchs == null || searchs.Count == 0 || gridType == EDataType.Schema)
                    {
                        // Schema is tested only after the lookup. A Schema grid therefore never
                        // gets header conditions, even when searches were stored for it.
                        return results;
                    }

                    //循环每个搜索条件
                    foreach (MHeaderSearch search in searchs)
                    {
                        // A search with no items contributes nothing. Skipping it also keeps the
                        // inner loop from running over a null list.
                        if (search == null || search.SearchItems == null || search.SearchItems.Count == 0)
                        {
                            continue;
                        }
                        foreach (MHeaderSearchItem item in search.SearchItems)
                        {
                            // Every item of every stored search gets its own wrapper with
                            // Connection And. Searches on different columns therefore add separate
                            // And-connected entries to the same list.
                            SqlWhere temp = GetWhere(item, gridType);
                            if (temp != null)
                            {
                                results.Add(temp);
                            }
                        }
                    }
                }
             }
            catch (Exception e)
            {
                // On an exception, the conditions collected before it stay in results and are
                // returned.
                LogHelper.Instance().Print.Error(e);
            }
            return results;
        }

        /// <summary>
        /// 为了表头搜索ID的性能优化再做了一个Where的产生方法
        /// </summary>
        /// <param name="aWhere"></param>
        /// <param name="a"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void HeaderIDParseWhere(ref SqlWhere aWhere, MHeaderSearchItem a)
        {
            // Rewrites aWhere into a grouping node with two sub-groups that express a UUID range
            // on keywords. The first two entries of ValueList are read as doubles and ordered
            // ascending: values 20 and 5 give the range [5, 20]. Any further entries are ignored.
            // GetWhere calls this only when the list holds more than one entry, so indices 0 and 1
            // exist.
            try
            {
                SqlWhere OneSelect = new SqlWhere();
                OneSelect.Connection = ESqlConnectionSign.And;
                OneSelect.ColumnName = "UUID";
                // OneSelect names the UUID column with an empty table name. The other three
                // conditions below qualify it with JW_Keyword.TableName.
                OneSelect.TableName = "";
                OneSelect.Search = ESqlSearchSign.BetweenAnd;
                List<object> RangeList = new List<object>();
                //范围组合查询条件
                double One = MyConvert.ToDouble(((List<object>)a.ValueList)[0]);
                double Two = MyConvert.ToDouble(((List<object>)a.ValueList)[1]);
                // Ordering the bounds accepts a range typed either way round. Equal values keep
                // their order and give a one-point range.
                if (One <= Two)
                {
                    RangeList.Add(One);
                    RangeList.Add(Two);
                }
                else
                {
                    RangeList.Add(Two);
                    RangeList.Add(One);
                }
                // The range array is built here and again for FourSelect. The two BetweenAnd
                // conditions therefore hold separate arrays with the same two values.
                OneSelect.Value = RangeList.ToArray();

                SqlWhere TowSelect = new SqlWhere();
                TowSelect.Connection = ESqlConnectionSign.And;
                TowSelect.ColumnName = "UUID".ToString();
                TowSelect.TableName = JW_Keyword.TableName;
                TowSelect.Search = ESqlSearchSign.Equal;
                TowSelect.Value = 0;
                // The group in the variable Or holds the range test and the equals-0 test. Both
                // children are And-connected, and the group itself carries Connection Or.
                SqlWhere Or = new SqlWhere()
                {
                    Wheres = new List<SqlWhere>
                                { 
                                    OneSelect,
                                    TowSelect,
                                },
                    Connection = ESqlConnectionSign.Or
                };
                // ThreeSelect and FourSelect form the second group, in the variable And. It pairs
                // the not-equal-0 test with the same range on the keyword table's UUID column.
                // Despite the variable's name, this group also carries Connection Or.
                SqlWhere ThreeSelect = new SqlWhere();
                ThreeSelect.Connection = ESqlConnectionSign.And;
                ThreeSelect.ColumnName = "UUID".ToString();
                ThreeSelect.TableName = JW_Keyword.TableName;
                ThreeSelect.Search = ESqlSearchSign.UnEqual;
                ThreeSelect.Value = 0;

                SqlWhere FourSelect = new SqlWhere();
                FourSelect.Connection = ESqlConnectionSign.And;
                FourSelect.ColumnName = "UUID".ToString();
                FourSelect.TableName = JW_Keyword.TableName;
                FourSelect.Search = ESqlSearchSign.BetweenAnd;
                FourSelect.Value = RangeList.ToArray();

                SqlWhere And = new SqlWhere()
                {
                    Wheres = new List<SqlWhere>
                                { 
                                    ThreeSelect,
                                    FourSelect,
                                },
                    Connection = ESqlConnectionSign.Or
                };

                // aWhere becomes a grouping node with Search None, Connection And and the two
                // groups as its children. The ColumnName, TableName and Value that GetWhere set
                // earlier are left as they were.
                aWhere.Connection = ESqlConnectionSign.And;
                aWhere.Search = ESqlSearchSign.None;
                aWhere.Wheres = new List<SqlWhere> 
                { 
                    Or,                    //正匹配SQL
                    And                   //逆匹配SQL
                };
            }
            catch (Exception e)
            {
                // aWhere is written only in the final block, so any exception before it leaves
                // aWhere exactly as GetWhere set it up: Contain or NotContain over the value
                // array.
                LogHelper.Instance().Print.Error(e);
            }
        }


        /// <summary>
        /// 模糊查询的 反转义字符
        /// </summary>
        /// <param name="aWhere"></param>
        /// <param name="a"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ParseLikeWildcards(ref SqlWhere aWhere, MHeaderSearchItem a)
        {
            // Rebuilds aWhere from scratch as an And-connected grouping node. Its column, its
            // value and any earlier child list are dropped, so this overrides whatever the UUID or
            // time cases in GetWhere had built.
            try
            {
                aWhere.Wheres = new List<SqlWhere>();
                aWhere.ColumnName = "";
                aWhere.Search = ESqlSearchSign.None;
                aWhere.Connection = ESqlConnectionSign.And;
                aWhere.Value = "";

                if (a.SearchSign == ESqlSearchSign.Like)
                {
                    // Above 500 terms the conditions are split across two Or groups. The counter
                    // starts at 1, and terms with a count below 500 go to the first group. So 600
                    // terms give 499 in Or_001 and 101 in Or_002, while exactly 500 terms take the
                    // flat branch.
                    if ((((List<object>)a.ValueList) as List<object>).Count > 500)
                    {
                        SqlWhere Or_001 = new SqlWhere();
                        Or_001.Wheres = new List<SqlWhere>();
                        Or_001.Search = ESqlSearchSign.None;
                        Or_001.Connection = ESqlConnectionSign.Or;

                        SqlWhere Or_002 = new SqlWhere();
                        Or_002.Wheres = new List<SqlWhere>();
                        Or_002.Search = ESqlSearchSign.None;
                        Or_002.Connection = ESqlConnectionSign.Or;

                        int num = 0;
                        // The foreach casts each element to string. A non-string element throws
                        // InvalidCastException, which the catch below logs; aWhere then keeps only
                        // what was added to it before the failure.
                        foreach (string b in (List<object>)a.ValueList)
                        {
                            num++;
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.Or,
                                ColumnName = a.SearchName,
                                TableName = a.TableName,
                                Search = ESqlSearchSign.Like,
                                Value = "/*" + b.Trim() + "*/"
                            };
                            if (num < 500)
                            {
                                Or_001.Search = ESqlSearchSign.None;
                                Or_001.Connection = ESqlConnectionSign.Or;
                                Or_001.Wheres.Add(where);
                            }
                            else
                            {
                                Or_002.Search = ESqlSearchSign.None;
                                Or_002.Connection = ESqlConnectionSign.Or;
                                Or_002.Wheres.Add(where);
                            }
                        }
                        // Both groups are added only after the loop. With more than 500 terms
                        // neither group is empty: the first holds 499 conditions and the second at
                        // least two.
                        aWhere.Wheres.Add(Or_001);
                        aWhere.Wheres.Add(Or_002);
                    }
                    else
                    {
                        // With 500 terms or fewer, every Like condition sits directly under
                        // aWhere.
                        foreach (string b in (List<object>)a.ValueList)
                        {
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.Or,
                                ColumnName = a.SearchName,
                                TableName = a.TableName,
                                Search = ESqlSearchSign.Like,
                                Value = "/*" + b.Trim() + "*/"
                            };
                            aWhere.Wheres.Add(where);
                        }
                    }
                }

                // NotLike terms are wrapped in the same markers but are not trimmed, so leading
                // and trailing spaces stay part of the pattern. Each of these conditions carries
                // Connection And instead of Or.
                if (a.SearchSign == ESqlSearchSign.NotLike)
                {
                    // The same 500-term split applies here, using And groups: the first 499
                    // conditions go to And_001 and the rest to And_002.
                    if ((((List<object>)a.ValueList) as List<object>).Count > 500)
                    {
                        SqlWhere And_001 = new SqlWhere();
                        And_001.Wheres = new List<SqlWhere>();
                        And_001.Search = ESqlSearchSign.None;
                        And_001.Connection = ESqlConnectionSign.And;

                        SqlWhere And_002 = new SqlWhere();
                        And_002.Wheres = new List<SqlWhere>();
                        And_002.Search = ESqlSearchSign.None;
                        And_002.Connection = ESqlConnectionSign.And;

                        int num = 0;
                        foreach (string b in (List<object>)a.ValueList)
                        {
                            num++;
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.And,
                                ColumnName = a.SearchName,
                                TableName = a.TableName,
                                Search = ESqlSearchSign.NotLike,
                                Value = "/*" + b + "*/"
                            };
                            if (num < 500)
                            {
                                And_001.Search = ESqlSearchSign.None;
                                And_001.Connection = ESqlConnectionSign.And;
                                And_001.Wheres.Add(where);
                            }
                            else
                            {
                                And_002.Search = ESqlSearchSign.None;
                                And_002.Connection = ESqlConnectionSign.And;
                                And_002.Wheres.Add(where);
                            }
                        }
                        aWhere.Wheres.Add(And_001);
                        aWhere.Wheres.Add(And_002);
                    }
                    else
                    {
                        // With 500 terms or fewer, the NotLike conditions sit directly under
                        // aWhere.
                        foreach (string b in (List<object>)a.ValueList)
                        {
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.And,
                                ColumnName = a.SearchName,
                                TableName = a.TableName,
                                Search = ESqlSearchSign.NotLike,
                                Value = "/*" + b + "*/"
                            };
                            aWhere.Wheres.Add(where);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged only. aWhere keeps the reset state from the top plus whatever the loops
                // added before the failure.
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 时间区间查询的  开始之间和结束时间反转查询处理
        /// </summary>
        /// <param name="aWhere"></param>
        /// <param name="itemSearch"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ParseTimeRangeWildcards(ref SqlWhere aWhere, MHeaderSearchItem itemSearch)
        {
            // Reads the first two values with Convert.ToDateTime and orders them so the earlier
            // one comes first; extra values are ignored. Strings are parsed with the current
            // culture's rules.
            try
            {
                //范围组合查询条件
                DateTime One = Convert.ToDateTime(((List<object>)itemSearch.ValueList)[0]);
                DateTime Two = Convert.ToDateTime(((List<object>)itemSearch.ValueList)[1]);
                List<string> RangeList = new List<string>();
                // DateTime.Compare returning zero or less keeps the given order, whether the first
                // value is earlier or equal. Otherwise the two values are swapped before
                // formatting.
                if (DateTime.Compare(One, Two) <= 0)
                {
                    // In a custom format string, '/' and ':' are replaced by the current culture's
                    // date and time separators. The text placed in the BetweenAnd condition
                    // therefore depends on the machine's culture settings.
                    string S1 = One.ToString("yyyy/MM/dd HH:mm:ss");
                    string S2 = Two.ToString("yyyy/MM/dd HH:mm:ss");
                    RangeList.Add(S1);
                    RangeList.Add(S2);
                }
                else
                {
                    string S2 = Two.ToString("yyyy/MM/dd HH:mm:ss");
                    string S1 = One.ToString("yyyy/MM/dd HH:mm:ss");
                    RangeList.Add(S2);
                    RangeList.Add(S1);
                }
                //修改Where内容
                SqlWhere w = new SqlWhere()
                {
                    Connection = ESqlConnectionSign.And,
                    ColumnName = itemSearch.SearchName,
                    TableName = itemSearch.TableName,
                    Search = ESqlSearchSign.BetweenAnd,
                    Value = RangeList.ToArray()
                };
                // aWhere becomes a group around this single BetweenAnd child. As in
                // HeaderIDParseWhere, its own ColumnName, TableName and Value stay as GetWhere set
                // them.
                aWhere.Wheres = new List<SqlWhere> { w };
                aWhere.Connection = ESqlConnectionSign.And;
                aWhere.Search = ESqlSearchSign.None;
            }
            catch (Exception e)
            {
                // aWhere is written only after both dates are read and formatted, so a parse
                // failure leaves it unchanged.
                LogHelper.Instance().Print.Error(e);
            }
        }


        /// <summary>
        /// 获取 表头搜索项的查询条件
        /// </summary>
        /// <param name="searchItem"></param>
        /// <param name="headerSearchType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static SqlWhere GetWhere(MHeaderSearchItem searchItem, EDataType headerSearchType)
        {
            // Every non-empty item is returned inside this wrapper: Search None, Connection And,
            // and a one-element Wheres list that holds the real condition.
            SqlWhere searchWhere = new SqlWhere()
            {
                Search = ESqlSearchSign.None,
                Connection = ESqlConnectionSign.And
            };

            try
            {
                SqlWhere where = new SqlWhere()
                {
                    Connection = ESqlConnectionSign.And
                };

                // An empty value list filters nothing, so null is returned and GetHeaderSearch
                // skips the item. A null ValueList, or one that is not a List<object>, throws here
                // and is caught below.
                if (((List<object>)searchItem.ValueList).Count == 0)
                {
                    return null;
                }
                //查询参数
                if (((List<object>)searchItem.ValueList).Count > 1)
                {
                    where.ColumnName = searchItem.SearchName;
                    where.TableName = searchItem.TableName;
                    where.Search = searchItem.SearchSign;
                    //转换查询方式
                    switch (searchItem.SearchSign)
                    {
                        // With several values, single-value operators become set operators: Equal
                        // turns into Contain and UnEqual into NotContain, and Value becomes an
                        // object array. For example, values a and b with Equal give Contain over
                        // {a, b}.
                        case ESqlSearchSign.Equal: where.Search = ESqlSearchSign.Contain; break;
                        // The three special cases below run one after another on the same where,
                        // so a later case overwrites the child list an earlier one built. The
                        // order is: the UUID-on-Keyword range, then the three time columns, then
                        // Like or NotLike, which resets the node completely.
                        case ESqlSearchSign.UnEqual: where.Search = ESqlSearchSign.NotContain; break;
                    }
                    where.Value = ((List<object>)searchItem.ValueList).ToArray();

                    //特殊处理ID问题
                    if (searchItem.SearchName == "UUID".ToString() && searchItem.SearchType == EDataType.Keyword)
                    {
                        //单独处理ID的性能差
                        HeaderIDParseWhere(ref where, searchItem);
                    }
                    //特殊处理时间问题
                    if (searchItem.SearchName == "EditTime".ToString() || searchItem.SearchName == "CreateTimeUTC".ToString() || searchItem.SearchName == "EslTime".ToString())
                    {
                        //时间间需要双向修改
                        ParseTimeRangeWildcards(ref where, searchItem);
                    }
                    //特殊处理类似搜索中包含双斜杠的通配符处理
                    if (searchItem.SearchSign == ESqlSearchSign.Like || searchItem.SearchSign == ESqlSearchSign.NotLike)
                    {
                        //处理掉转义字符
                        ParseLikeWildcards(ref where, searchItem);
                    }
                }
                else
                {
                    where.ColumnName = searchItem.SearchName;
                    where.TableName = searchItem.TableName;
                    where.Search = searchItem.SearchSign;
                    //转换查询方式
                    switch (searchItem.SearchSign)
                    {
                        // With one value the mapping runs the other way: Contain becomes Equal and
                        // NotContain becomes UnEqual. Value holds the single element itself, not
                        // an array, so value a with Contain gives Equal a.
                        case ESqlSearchSign.Contain: where.Search = ESqlSearchSign.Equal; break;
                        // For one value only the Like and NotLike case is checked below. The
                        // UUID-range and time-range rewrites read two values and are not applied.
                        case ESqlSearchSign.NotContain: where.Search = ESqlSearchSign.UnEqual; break;
                    }
                    where.Value = ((List<object>)searchItem.ValueList)[0];

                    //特殊处理类似搜索中包含双斜杠的通配符处理
                    if (searchItem.SearchSign == ESqlSearchSign.Like || searchItem.SearchSign == ESqlSearchSign.NotLike)
                    {
                        // Even for a single term, ParseLikeWildcards replaces the plain Like
                        // condition with a group that holds one wrapped condition.
                        ParseLikeWildcards(ref where, searchItem);
                    }

                }
                // Runs after all rewrites. The finished where becomes the wrapper's only child.
                searchWhere.Wheres = new List<SqlWhere>() { where };
            }
            catch (Exception e)
            {
                // After an exception the wrapper is still returned, but without this child list
                // assigned. GetHeaderSearch adds it just as it adds any other non-null result.
                LogHelper.Instance().Print.Error(e);
            }
            return searchWhere;
        }



        /// <summary>
        /// 获取 工程树查询条件语句
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetTreeSqlByIndex(EDataType gridType)
        {
            // Index mode. A Plan grid filters on the selected plans. Any other grid except Schema
            // uses the selected groups if there are any, and falls back to the selected plans only
            // when no group is selected, so at most one tree condition is produced. Index lists
            // are sorted ascending before they go to the BLL builders.
            List<SqlWhere> results = new List<SqlWhere>();
            try
            {
                switch (gridType)
                {
                    case EDataType.Plan:
                        {
                            //获取树上选中计划索引
                            List<Int64> planIndexs = GetTreePlanIndexs();
                            // Here the plan list is sorted and passed on without a count check, so
                            // an empty selection still reaches BPlan.GetIndexSearchWhere.
                            planIndexs.Sort();
                            SqlWhere where = BPlan.GetIndexSearchWhere(planIndexs);
                            results.Add(where);
                        }
                        break;
                    // Schema grids get no tree condition in either mode.
                    case EDataType.Schema:
                        break;
                    default:
                        {
                            //获取树上选中分组索引
                            List<Int64> groupIndexs = GetTreeGroupIndexs();
                            // Groups take precedence: when any group is selected, the selected
                            // plans are ignored.
                            if (groupIndexs != null && groupIndexs.Count > 0)
                            {
                                groupIndexs.Sort();
                                SqlWhere where = BGroup.GetIndexSearchWhere(groupIndexs);
                                results.Add(where);
                            }
                            else
                            {
                                //获取树上选中计划索引
                                List<Int64> planIndexs = GetTreePlanIndexs();
                                // Fallback when no group is selected. With neither plans nor
                                // groups selected, results stays empty and the tree adds no
                                // condition.
                                if (planIndexs != null && planIndexs.Count > 0)
                                {
                                    planIndexs.Sort();
                                    SqlWhere where = BPlan.GetIndexSearchWhere(planIndexs);
                                    results.Add(where);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
            return results;
        }

        /// <summary>
        /// 获取 工程树查询条件语句
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetTreeSqlByUUID(EDataType gridType)
        {
            // UUID mode differs from index mode in two ways: the lists are not sorted, and for
            // grids other than Plan and Schema both the plan condition and the group condition are
            // added when both kinds are selected.
            List<SqlWhere> results = new List<SqlWhere>();
            try
            {
                switch (gridType)
                {
                    case EDataType.Plan:
                        {
                            // A Plan grid prefers the plans selected directly. Only when none are
                            // selected are the parents of the selected groups used instead.
                            List<Int64> planIndexs = GetTreePlanIndexs();
                            if (planIndexs != null && planIndexs.Count > 0)
                            {
                                //获取树上选中计划索引
                                SqlWhere where = BPlan.GetIndexSearchWhere(planIndexs);
                                results.Add(where);
                            }
                            else
                            {
                                //获取 树上选中分组以及分组的父亲计划
                                List<Int64> groupIndexs = GetTreeGroupIndexs();
                                if (groupIndexs != null && groupIndexs.Count > 0)
                                {
                                    //获取树上分组的父亲
                                    foreach (Int64 index in groupIndexs)
                                    {
                                        // Each selected index is resolved to its tree node. Only
                                        // nodes of type Group contribute, and their parent node's
                                        // UUID is appended to planIndexs. Two groups selected
                                        // under the same plan append that plan's UUID twice, and
                                        // the duplicates are passed on as they are.
                                        Editor.Application.CustomControls.CustomTreeView.TreeViewNode node = MainManager.GetTreeNodeByIndex(index);
                                        if (node.Data.ItemType == EDataType.Group)
                                        {
                                            planIndexs.Add(node.Parent.Data.UUID);
                                        }
                                    }

                                    // Checked again because none of the selected nodes may be a
                                    // Group, which leaves the list empty.
                                    if (planIndexs != null && planIndexs.Count > 0)
                                    {
                                        SqlWhere where = BPlan.GetIndexSearchWhere(planIndexs);
                                        results.Add(where);
                                    }

                                }
                            }

                        }
                        break;
                    case EDataType.Schema:
                        break;
                    default:
                        {
                            //获取树上选中计划索引
                            List<Int64> planIndexs = GetTreePlanIndexs();
                            // Plan and group conditions are independent here. Selecting one plan
                            // and two groups adds two entries to results: one from BPlan and one
                            // from BGroup.
                            if (planIndexs != null && planIndexs.Count > 0)
                            {
                                //获取树上选中计划索引
                                SqlWhere where = BPlan.GetIndexSearchWhere(planIndexs);
                                results.Add(where);
                            }
                            //获取树上选中分组索引
                            List<Int64> groupIndexs = GetTreeGroupIndexs();
                            if (groupIndexs != null && groupIndexs.Count > 0)
                            {
                                SqlWhere where = BGroup.GetIndexSearchWhere(groupIndexs);
                                results.Add(where);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is logged, and the conditions built before it are returned.
                LogHelper.Instance().Print.Error(e);
            }
            return results;
        }

        /// <summary>
        /// 获取筛选器
        /// </summary>
        /// <param name="gridType">列表类型</param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetTextSearch(EDataType gridType)
        {
            // Builds at most one condition from the search-box text stored for this grid type. A
            // shared wrapper, searchWhere, takes the column conditions as children and is added to
            // result once. Exact mode uses Equal for one term and Contain over an array for
            // several; fuzzy mode passes the terms to RangeParseWhere, which builds Like
            // conditions. Types without a case, including Schema, yield an empty list.
            List<SqlWhere> result = new List<SqlWhere>();
            try
            {
                //搜索框搜索条件语句
                MTextSearch textSearchs = new MTextSearch();
                // With no stored entry there is no text filter. CloseTextSearch and ToClear store
                // an entry with an empty term list, and the Count checks below also turn that into
                // no condition.
                if (MainFilter.TextSearch.TryGetValue(gridType, out textSearchs))
                {
                    SqlWhere searchWhere = new SqlWhere();
                    searchWhere.Connection = ESqlConnectionSign.And;
                    searchWhere.Search = ESqlSearchSign.None;
                    searchWhere.Wheres = new List<SqlWhere>();
                    #region 精确搜索关键字
                    // SearchIsAccurate selects exact matching. False, which CloseTextSearch
                    // stores, selects the fuzzy Like branch.
                    if (textSearchs.SearchIsAccurate)
                    {
                        switch (gridType)
                        {
                            case EDataType.Plan:
                                // If SetTextSearch stored SearchText as null, this Count call
                                // throws. The catch at the end logs it and the empty result is
                                // returned.
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                // One term gives a plain Equal on the plan name column; the term
                                // north gives PlanName Equal north.
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Plan.TableName;
                                    where.ColumnName = "PlanName".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                // Several terms give one Contain condition whose Value is the term
                                // array. The one-term and several-term branches exclude each
                                // other, so searchWhere is added only once.
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Plan.TableName;
                                    where.ColumnName = "PlanName".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // Group grids follow the same one-or-many pattern on the group name
                            // column.
                            case EDataType.Group:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Group.TableName;
                                    where.ColumnName = "GroupName".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Group.TableName;
                                    where.ColumnName = "GroupName".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // Keyword grids follow the same pattern on the KW column of the
                            // keyword table.
                            case EDataType.Keyword:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Keyword.TableName;
                                    where.ColumnName = "KW".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Keyword.TableName;
                                    where.ColumnName = "KW".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // Idea grids test three columns with the same term: IdeaFeature,
                            // IdeaDetail and IdeaSummed. Each column condition carries Connection
                            // Or instead of And, so inside the And-connected wrapper the three
                            // column tests are Or-connected.
                            case EDataType.Idea:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaFeature".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    //信息2
                                    where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaDetail".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);

                                    //信息3
                                    where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaSummed".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                // With several terms, each of the three columns gets a Contain
                                // over the full term array, giving searchWhere three children.
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaFeature".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    //信息2
                                    where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaDetail".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);

                                    //信息3
                                    where = new SqlWhere();
                                    where.TableName = JW_Idea.TableName;
                                    where.ColumnName = "IdeaSummed".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.Or;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // Phone grids match on the Terminal column of the phone table.
                            case EDataType.Phone:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Phone.TableName;
                                    where.ColumnName = "Terminal".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Phone.TableName;
                                    where.ColumnName = "Terminal".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // FengWu grids match on the Name column.
                            case EDataType.FengWu:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_FengWu.TableName;
                                    where.ColumnName = "Name".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_FengWu.TableName;
                                    where.ColumnName = "Name".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                            // Sublink grids match on the SubName column.
                            case EDataType.Sublink:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                if (textSearchs.SearchText.Count == 1)
                                {
                                    //信息1
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Sublink.TableName;
                                    where.ColumnName = "SubName".ToString();
                                    where.Value = textSearchs.SearchText[0];
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Equal;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                if (textSearchs.SearchText.Count > 1)
                                {
                                    //查询参数
                                    SqlWhere where = new SqlWhere();
                                    where.TableName = JW_Sublink.TableName;
                                    where.ColumnName = "SubName".ToString();
                                    where.Value = textSearchs.SearchText.ToArray();
                                    where.Connection = ESqlConnectionSign.And;
                                    where.Search = ESqlSearchSign.Contain;
                                    searchWhere.Wheres.Add(where);
                                    result.Add(searchWhere);
                                }
                                break;
                        }
                    }
                    #endregion
                    #region 模糊搜索关键字
                    else
                    {
                        // Fuzzy mode. Every term becomes a Like condition through RangeParseWhere,
                        // which replaces searchWhere's children and keeps its Search None and
                        // Connection And.
                        switch (gridType)
                        {
                            case EDataType.Plan:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_Plan.TableName, "PlanName".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.Group:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_Group.TableName, "GroupName".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.Keyword:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_Keyword.TableName, "KW".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.Idea:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                // Idea grids use the multi-column overload, which builds one Or
                                // group per column. Two terms give three groups of two Like
                                // conditions each.
                                RangeParseWhere(ref searchWhere, JW_Idea.TableName, new string[] { "IdeaFeature".ToString(), "IdeaDetail".ToString(), "IdeaSummed".ToString() }, textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.Phone:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_Phone.TableName, "Terminal".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.FengWu:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_FengWu.TableName, "Name".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            case EDataType.Sublink:
                                if (textSearchs.SearchText.Count == 0)
                                    break;
                                RangeParseWhere(ref searchWhere, JW_Sublink.TableName, "SubName".ToString(), textSearchs.SearchText);
                                result.Add(searchWhere);
                                break;
                            // Schema and any other type get no fuzzy text condition.
                            default:
                                break;
                        }
                    }
                    #endregion
                    // Returned whether or not a case added anything, so result holds zero or one
                    // wrapper.
                    return result;
                }
                else
                {
                    return result;
                }
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
            // Reached only after an exception has been logged.
            return result;
        }

        /// <summary>
        /// 获取筛选器
        /// </summary>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetTemplateSearch(EDataType gridType)
        {
            // At most one template is stored per grid type. Its SearchType selects a single
            // helper, whose conditions are returned; TimeCustom and Custom produce nothing here.
            List<SqlWhere> result = new List<SqlWhere>();
            try
            {
                //过滤器模板过滤搜索语句
                MTemplateSearch templateSearch = new MTemplateSearch();
                if (MainFilter.TemplateSearch.TryGetValue(gridType, out templateSearch))
                {
                    ETemplateSearch searchType = templateSearch.SearchType;
                    switch (searchType)
                    {
                        case ETemplateSearch.Quality: //查询等级区间
                            List<SqlWhere> QualityWhere = GetQualityWhere(gridType);
                            if (QualityWhere != null && QualityWhere.Count > 0)
                            {
                                result.AddRange(QualityWhere);
                            }
                            break;
                        case ETemplateSearch.Lock: //查询非锁定
                            List<SqlWhere> NoLockWhere = GetNoLockWhere(gridType);
                            if (NoLockWhere != null && NoLockWhere.Count > 0)
                            {
                                result.AddRange(NoLockWhere);
                            }
                            break;
                        case ETemplateSearch.Read:  //查询未读
                            List<SqlWhere> NoReadWhere = GetNoReadWhere(gridType);
                            if (NoReadWhere != null && NoReadWhere.Count > 0)
                            {
                                result.AddRange(NoReadWhere);
                            }
                            break;
                        case ETemplateSearch.Check:  //查询未审核
                            List<SqlWhere> NoCheckWhere = GetNoCheckWhere(gridType);
                            if (NoCheckWhere != null && NoCheckWhere.Count > 0)
                            {
                                result.AddRange(NoCheckWhere);
                            }
                            break;
                        case ETemplateSearch.Status: //查询已处理
                            List<SqlWhere> NoHandleWhere = GetNoHandleWhere(gridType);
                            if (NoHandleWhere != null && NoHandleWhere.Count > 0)
                            {
                                result.AddRange(NoHandleWhere);
                            }
                            break;
                        // The three time templates use EDataType values only to pick a branch in
                        // GetCustomTimeWhere: Schema for TimeHalfOne, Plan for TimeOneMonth and
                        // Group for TimeThreeMonth. These values do not refer to grid types.
                        case ETemplateSearch.TimeHalfOne: //查询一周内
                            List<SqlWhere> NowWeekWhere = GetCustomTimeWhere(gridType, EDataType.Schema);
                            if (NowWeekWhere != null && NowWeekWhere.Count > 0)
                            {
                                result.AddRange(NowWeekWhere);
                            }
                            break;
                        case ETemplateSearch.TimeOneMonth:  //查询一个月内
                            List<SqlWhere> OneMonthWhere = GetCustomTimeWhere(gridType, EDataType.Plan);
                            if (OneMonthWhere != null && OneMonthWhere.Count > 0)
                            {
                                result.AddRange(OneMonthWhere);
                            }
                            break;
                        case ETemplateSearch.TimeThreeMonth: //查询三个月内
                            List<SqlWhere> ThreeMonthWhere = GetCustomTimeWhere(gridType, EDataType.Group);
                            if (ThreeMonthWhere != null && ThreeMonthWhere.Count > 0)
                            {
                                result.AddRange(ThreeMonthWhere);
                            }
                            break;
                        // TimeCustom and Custom fall through to break. Selecting either one stores
                        // a template and shows its description but adds no condition.
                        case ETemplateSearch.TimeCustom: //时间查询模板
                        case ETemplateSearch.Custom: //查询模板
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // The helpers below do not catch their own exceptions, so this catch logs their
                // failures and returns an empty list.
                LogHelper.Instance().Print.Error(e);
            }
            return result;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RangeParseWhere(ref SqlWhere aWhere, string TableName, string ColumnName, List<string> ValueList)
        {
            try
            {
                aWhere.Wheres = new List<SqlWhere>();
                aWhere.Search = ESqlSearchSign.None;
                aWhere.Connection = ESqlConnectionSign.And; ;

                // 501 terms give 499 conditions in Or_001 and 2 in Or_002; 500 terms take the flat
                // branch below.
                if (ValueList.Count > 500)
                {
                    SqlWhere Or_001 = new SqlWhere();
                    Or_001.Wheres = new List<SqlWhere>();
                    Or_001.Search = ESqlSearchSign.None;
                    Or_001.Connection = ESqlConnectionSign.Or;

                    SqlWhere Or_002 = new SqlWhere();
                    Or_002.Wheres = new List<SqlWhere>();
                    Or_002.Search = ESqlSearchSign.None;
                    Or_002.Connection = ESqlConnectionSign.Or;

                    int num = 0;
                    // A null term makes Trim throw. The catch logs it, and because the groups are
                    // added to aWhere only after this loop, aWhere is left with an empty child
                    // list.
                    foreach (string Arr in ValueList)
                    {
                        num++;
                        SqlWhere where = new SqlWhere()
                        {
                            Connection = ESqlConnectionSign.Or,
                            ColumnName = ColumnName,
                            TableName = TableName,
                            Search = ESqlSearchSign.Like,
                            Value = "/*" + Arr.Trim() + "*/"
                        };
                        if (num < 500)
                        {
                            Or_001.Search = ESqlSearchSign.None;
                            Or_001.Connection = ESqlConnectionSign.Or;
                            Or_001.Wheres.Add(where);
                        }
                        else
                        {
                            Or_002.Search = ESqlSearchSign.None;
                            Or_002.Connection = ESqlConnectionSign.Or;
                            Or_002.Wheres.Add(where);
                        }
                    }
                    // Both groups are always added in this branch, and with more than 500 terms
                    // neither of them is empty.
                    aWhere.Wheres.Add(Or_001);
                    aWhere.Wheres.Add(Or_002);
                }
                else
                {
                    // With 500 terms or fewer, each Like condition is added straight under aWhere.
                    foreach (string Arr in ValueList)
                    {
                        SqlWhere where = new SqlWhere()
                        {
                            Connection = ESqlConnectionSign.Or,
                            ColumnName = ColumnName,
                            TableName = TableName,
                            Search = ESqlSearchSign.Like,
                            Value = "/*" + Arr.Trim() + "*/"
                        };
                        aWhere.Wheres.Add(where);
                    }
                }
            }
            catch (Exception e)
            {
                // Logged only. aWhere keeps the reset from the top plus whatever was added before
                // the failure.
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// Builds one Or-connected group per column, each holding one Like condition per term, and
        /// adds the groups under aWhere, which is reset to an And-connected grouping node. Columns
        /// A, B and C with terms x and y give three groups of two conditions, six conditions in
        /// all.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RangeParseWhere(ref SqlWhere aWhere, string TableName, string[] ColumnNames, List<string> ValueList)
        {
            try
            {
                aWhere.Wheres = new List<SqlWhere>();
                aWhere.Search = ESqlSearchSign.None;
                aWhere.Connection = ESqlConnectionSign.And;

                foreach (string ColumnName in ColumnNames)
                {
                    // A fresh OrWhere is created for each column, so the conditions of different
                    // columns stay in separate groups.
                    SqlWhere OrWhere = new SqlWhere();
                    OrWhere.Wheres = new List<SqlWhere>();
                    OrWhere.Search = ESqlSearchSign.None;
                    OrWhere.Connection = ESqlConnectionSign.Or;

                    // The term count is checked for each column, but the list is the same every
                    // time, so every column takes the same branch. The 499-and-rest split matches
                    // the single-column overload.
                    if (ValueList.Count > 500)
                    {
                        SqlWhere Or_001 = new SqlWhere();
                        Or_001.Wheres = new List<SqlWhere>();
                        Or_001.Search = ESqlSearchSign.None;
                        Or_001.Connection = ESqlConnectionSign.Or;

                        SqlWhere Or_002 = new SqlWhere();
                        Or_002.Wheres = new List<SqlWhere>();
                        Or_002.Search = ESqlSearchSign.None;
                        Or_002.Connection = ESqlConnectionSign.Or;

                        int num = 0;
                        foreach (string Arr in ValueList)
                        {
                            num++;
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.Or,
                                ColumnName = ColumnName,
                                TableName = TableName,
                                Search = ESqlSearchSign.Like,
                                Value = "/*" + Arr.Trim() + "*/"
                            };
                            if (num < 500)
                            {
                                Or_001.Search = ESqlSearchSign.None;
                                Or_001.Connection = ESqlConnectionSign.Or;
                                Or_001.Wheres.Add(where);
                            }
                            else
                            {
                                Or_002.Search = ESqlSearchSign.None;
                                Or_002.Connection = ESqlConnectionSign.Or;
                                Or_002.Wheres.Add(where);
                            }
                        }
                        // The two split groups go into this column's group, not directly into
                        // aWhere.
                        OrWhere.Wheres.Add(Or_001);
                        OrWhere.Wheres.Add(Or_002);
                    }
                    else
                    {
                        foreach (string Arr in ValueList)
                        {
                            SqlWhere where = new SqlWhere()
                            {
                                Connection = ESqlConnectionSign.Or,
                                ColumnName = ColumnName,
                                TableName = TableName,
                                Search = ESqlSearchSign.Like,
                                Value = "/*" + Arr.Trim() + "*/"
                            };
                            OrWhere.Wheres.Add(where);
                        }
                    }
                    // Each column group is added once its terms are built. A failure part-way
                    // leaves the groups of earlier columns in aWhere.
                    aWhere.Wheres.Add(OrWhere);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not passed on. Callers get aWhere with whatever
                // column groups were completed before the failure.
                LogHelper.Instance().Print.Error(e);
            }
        }
        #endregion

        #region 获取模板查询SQL条件

        /// <summary>
        /// 获取等级区间查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetQualityWhere(EDataType gridType)
        {
            // Asks the data layer matching the grid type for a BetweenAnd condition with bounds 1
            // and 3 and returns it as a one-element list. Schema, and any type not listed, give an
            // empty list. Exceptions are not caught here; they reach the catch in
            // GetTemplateSearch.
            List<SqlWhere> results = new List<SqlWhere>();
            switch (gridType)
            {
                case EDataType.Sublink:
                    {
                        SqlWhere where = DalFactory.EditorDB.Sublink.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                case EDataType.Phone:
                    {
                        SqlWhere where = DalFactory.EditorDB.Phone.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                case EDataType.FengWu:
                    {
                        SqlWhere where = DalFactory.EditorDB.FengWu.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                // Schema returns at once, with no condition.
                case EDataType.Schema:
                    return results;
                case EDataType.Plan:
                    {
                        SqlWhere where = DalFactory.EditorDB.Plan.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                case EDataType.Group:
                    {
                        SqlWhere where = DalFactory.EditorDB.Group.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                case EDataType.Keyword:
                    {
                        SqlWhere where = DalFactory.EditorDB.Keyword.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
                case EDataType.Idea:
                    {
                        SqlWhere where = DalFactory.EditorDB.Idea.GetWhereBetweenAnd(ESqlConnectionSign.And, "", 1, 3);
                        results.Add(where);
                    }
                    break;
            }
            return results;
        }

        /// <summary>
        /// 获取时间查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <param name="aType">时间范围</param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetCustomTimeWhere(EDataType gridType, EDataType aType)
        {
            // Only Keyword grids get a time-template condition; every other grid type returns an
            // empty list. aType picks one of three custom condition texts, each built from
            // JW_Keyword.TableName, which is passed to the keyword data layer's GetWhereCustom.
            List<SqlWhere> results = new List<SqlWhere>();
            if (gridType == EDataType.Keyword)
            {
                switch (aType)
                {
                    case EDataType.Schema:
                        {
                            // Branch chosen by the Schema selector, which GetTemplateSearch passes
                            // for TimeHalfOne.
                            string Contains = "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "";
                            SqlWhere where = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.And, Contains);
                            results.Add(where);
                        }
                        break;
                    case EDataType.Plan:
                        {
                            // Branch chosen by the Plan selector, which GetTemplateSearch passes
                            // for TimeOneMonth.
                            string Contains = "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "";
                            SqlWhere where = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.And, Contains);
                            results.Add(where);
                        }
                        break;
                    case EDataType.Group:
                        {
                            // Branch chosen by the Group selector, which GetTemplateSearch passes
                            // for TimeThreeMonth.
                            string Contains = "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "";
                            SqlWhere where = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.And, Contains);
                            results.Add(where);
                        }
                        break;
                }
            }
            return results;
        }

        /// <summary>
        /// 获取已处理查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetNoHandleWhere(EDataType gridType)
        {
            // Only Group grids get a condition: a NotContain from the group data layer, built from
            // formatted text that names the idea table. Other grid types return an empty list, so
            // the Status template adds nothing for them.
            List<SqlWhere> results = new List<SqlWhere>();
            if (gridType == EDataType.Group)
            {
                string IdeaContains = string.Format("" + JW_Idea.TableName + "" + JW_Idea.TableName + "" + JW_Idea.TableName + "" + JW_Idea.TableName + "", 500);
                SqlWhere IdeaWhere = DalFactory.EditorDB.Group.GetWhereNotContain(ESqlConnectionSign.And, "", IdeaContains);
                results.Add(IdeaWhere);
            }
            return results;
        }

        /// <summary>
        /// 获取锁定查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetNoLockWhere(EDataType gridType)
        {
            // Builds one And-connected group that holds two Or-connected NotEqual conditions from
            // the grid's data layer, on the LockSate and LockUser columns. Schema returns an empty
            // list before the group is added. A type not listed in the switch still gets the
            // group, with an empty child list.
            List<SqlWhere> results = new List<SqlWhere>();
            SqlWhere where3 = new SqlWhere();
            where3.Wheres = new List<SqlWhere>();
            where3.Search = ESqlSearchSign.None;
            where3.Connection = ESqlConnectionSign.And;
            SqlWhere where = new SqlWhere();
            SqlWhere where2 = new SqlWhere();
            switch (gridType)
            {
                case EDataType.Idea:
                    where = DalFactory.EditorDB.Idea.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Idea.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                case EDataType.Sublink:
                    where = DalFactory.EditorDB.Sublink.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Sublink.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                case EDataType.Phone:
                    where = DalFactory.EditorDB.Phone.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Phone.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                case EDataType.FengWu:
                    where = DalFactory.EditorDB.FengWu.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.FengWu.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                // Schema leaves before where3 is added to results.
                case EDataType.Schema:
                    return results;
                case EDataType.Plan:
                    where = DalFactory.EditorDB.Plan.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Plan.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                case EDataType.Group:
                    where = DalFactory.EditorDB.Group.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Group.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
                case EDataType.Keyword:
                    where = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.Or, "LockSate", "");
                    where3.Wheres.Add(where);
                    where2 = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.Or, "LockUser", 0);
                    where3.Wheres.Add(where2);
                    break;
            }

            // Reached for every type except Schema, so the list holds exactly one group.
            results.Add(where3);
            return results;
        }

        /// <summary>
        /// 获取未读查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetNoReadWhere(EDataType gridType)
        {
            // Only Idea grids get conditions: three NotLike conditions from the idea data layer,
            // each And-connected and added as its own top-level entry. Other types return an empty
            // list.
            List<SqlWhere> results = new List<SqlWhere>();
            if (gridType == EDataType.Idea)
            {
                //想法
                SqlWhere where = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.And, "", "");
                results.Add(where);
                SqlWhere where2 = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.And, "", "");
                results.Add(where2);
                SqlWhere where3 = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.And, "", "");
                results.Add(where3);
            }
            return results;
        }

        /// <summary>
        /// 获取未审核查询SQL
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<SqlWhere> GetNoCheckWhere(EDataType gridType)
        {
            // Only Group grids get a condition: one NotContain from the group data layer, built
            // from formatted text that names the keyword table. Other types return an empty list.
            List<SqlWhere> results = new List<SqlWhere>();
            if (gridType == EDataType.Group)
            {
                //关键词
                string where = string.Format("" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "" + JW_Keyword.TableName + "", 400);

                SqlWhere Where = DalFactory.EditorDB.Group.GetWhereNotContain(ESqlConnectionSign.And, "", where);
                results.Add(Where);
            }
            return results;
        }

        #endregion

        #region 关闭搜索器
        /// <summary>
        /// 关闭指定数据对象的筛选器上已搜索的条件
        /// 关闭表头搜索区域及关闭｜隐藏 表头搜索器
        /// </summary>
        /// <param name="type"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseHeaderSearch(EDataType type, string aIndexFlag)
        {
            // Removes the header searches for one grid type, then collapses the panel for the same
            // flag, even when nothing was stored. Removing the entries matters because
            // GetHeaderSearch reads this dictionary directly: searches left stored behind a hidden
            // panel would still filter the grid.
            try
            {
                ConcurrentDictionary<string, MHeaderSearch> headerSearchs = new ConcurrentDictionary<string, MHeaderSearch>();
                //1.获取表头索引搜索条件
                if (MainFilter.HeaderSearch.TryGetValue(type, out headerSearchs))
                {
                    // CloseAll passes null here, which clears every header search of the type. The
                    // inner dictionary itself stays in place.
                    if (aIndexFlag == null)
                    {
                        //取消全部表头搜索
                        headerSearchs.Clear();
                    }
                    else
                    {
                        //取消indexFlag指定的表头索引搜索
                        MHeaderSearch mHeaderSearch = null;
                        // TryRemove returns false for a flag that is not present and changes
                        // nothing.
                        headerSearchs.TryRemove(aIndexFlag, out mHeaderSearch);
                    }
                }
                //2.关闭表头过滤器面板
                MainManager.SetHeaderSearchVisibility(type, aIndexFlag, Visibility.Collapsed);
            }
            catch (Exception e)
            {
                // Logged only. If the removal threw, the panel is left uncollapsed, because the
                // collapse comes after it.
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// Resets the text search for a type instead of removing it. An existing MTextSearch is
        /// cleared in place; a missing one is created empty and stored. Either way an entry exists
        /// afterwards with exact matching off and no terms, which GetTextSearch turns into no
        /// condition. The panel is then collapsed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseTextSearch(EDataType type)
        {
            try
            {
                MTextSearch mTextSearch = new MTextSearch();
                //1.获取表头索引搜索条件
                if (MainFilter.TextSearch.TryGetValue(type, out mTextSearch))
                {
                    // Because the object is cleared in place, anything else holding this same
                    // MTextSearch, such as the object last passed to SetTextSearchDesc, sees the
                    // cleared values.
                    mTextSearch.SearchIsAccurate = false;
                    mTextSearch.SearchText = new List<string>();
                    mTextSearch.SearchTextString = "";
                }
                else
                {
                    mTextSearch = new MTextSearch();
                    mTextSearch.SearchIsAccurate = false;
                    mTextSearch.SearchText = new List<string>();
                    mTextSearch.SearchTextString = "";
                    // The indexer adds the entry, or overwrites one that was stored for the type
                    // in the meantime.
                    MainFilter.TextSearch[type] = mTextSearch;
                }
                //2.关闭搜索过滤器面板
                MainManager.SetTextSearchVisibility(type, Visibility.Collapsed);
            }
            catch (Exception e)
            {
                // Logged only. The panel collapse comes after the reset, so it is skipped when the
                // reset throws.
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 关闭筛选器上的面板
        /// </summary>
        /// <param name="type"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseTemplateSearch(EDataType type)
        {
            // Removes the template for the type, so GetTemplateSearch finds no entry and returns
            // nothing; removing an entry that is not there changes nothing. The panel is collapsed
            // in both cases.
            try
            {
                MTemplateSearch mTemplateSearch = new MTemplateSearch();
                MainFilter.TemplateSearch.TryRemove(type, out mTemplateSearch);
                MainManager.SetTemplateSearchVisibility(type, Visibility.Collapsed);
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 关闭所有的筛选器
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseAll()
        {
            // Covers seven grid types, all but Schema. GetFilterSql produces no tree, text, header
            // or template condition for Schema anyway.
            try
            {
                // Each call closes the header, text and template searches of one type. All three
                // Close methods catch their own exceptions, so a failure for one type does not
                // stop the remaining types.
                CloseAll(EDataType.Plan);
                CloseAll(EDataType.Group);
                CloseAll(EDataType.Idea);
                CloseAll(EDataType.Sublink);
                CloseAll(EDataType.Phone);
                CloseAll(EDataType.FengWu);
                CloseAll(EDataType.Keyword); 
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 关闭所有指定类型的筛选器
        /// </summary>
        /// <param name="type"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseAll(EDataType type)
        {
            // The null flag clears all header searches; the text search is reset to an empty entry
            // rather than removed; the template is removed. The three dictionaries are
            // independent, so the order of these calls does not change the resulting state.
            CloseHeaderSearch(type, null);
            CloseTextSearch(type);
            CloseTemplateSearch(type);
        }
        #endregion

        #region 设置搜索条件及挂载搜索条件的Visibility=Visible
        #region 设置指定数据对象列表的表头搜索

        /// <summary>
        /// 设置指定数据对象列表的表头搜索
        /// </summary>
        /// <param name="aDataType"></param>
        /// <param name="aSearchs"></param>
        /// <param name="aIndexFlag"></param>
        /// <param name="aDesc"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetHeaderSearch(EDataType aDataType, MHeaderSearch aSearchs, string aIndexFlag, string aDesc)
        {
            // Stores aSearchs under the grid type and index flag, creating the inner dictionary on
            // first use; a second call with the same flag replaces the earlier search. MainManager
            // then shows aDesc for that flag. A null aIndexFlag makes the ConcurrentDictionary
            // indexer throw ArgumentNullException, which is logged, and the description is not
            // set.
            try
            {
                //1.设置过滤器特定索引的搜索条件 
                if (!MainFilter.HeaderSearch.ContainsKey(aDataType))
                {
                    // Created lazily. CloseHeaderSearch clears this inner dictionary but never
                    // removes it; only ToClear drops it, by replacing the outer dictionary.
                    MainFilter.HeaderSearch[aDataType] = new ConcurrentDictionary<string, MHeaderSearch>();
                }
                // Setting flag c1 twice for Keyword keeps only the second MHeaderSearch. Setting
                // c1 and c2 keeps both, and GetHeaderSearch turns the items of both into
                // conditions.
                MainFilter.HeaderSearch[aDataType][aIndexFlag] = aSearchs;

                //2.绑定索引的搜索描述到指定惊喜过滤器上
                MainManager.SetHeaderSearchDesc(aDataType, aIndexFlag, aDesc);
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        /// <summary>
        /// 设置表头搜索關鍵詞
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTextSearch(EDataType aDataType, List<string> searchTexts, bool isAccurate)
        {
            // Stores the terms and the exact-match flag for a type, then passes the resulting
            // MTextSearch to MainManager for its description. An existing entry is updated in
            // place; otherwise a new one is stored. SearchText keeps a reference to the caller's
            // list, so later changes the caller makes to that list reach the filter.
            try
            {
                MTextSearch mTextSearch = new MTextSearch();
                //2.1设置惊喜搜索器
                if (MainFilter.TextSearch.TryGetValue(aDataType, out mTextSearch))
                {
                    // Null or empty terms store an empty description string. A null list is stored
                    // as null, whereas CloseTextSearch stores an empty list.
                    if (searchTexts == null || searchTexts.Count == 0)
                    {
                        mTextSearch.SearchIsAccurate = isAccurate;
                        mTextSearch.SearchText = searchTexts;
                        mTextSearch.SearchTextString = "";
                    }
                    else
                    {
                        mTextSearch.SearchIsAccurate = isAccurate;
                        mTextSearch.SearchText = searchTexts;
                        // An existing entry joins its terms with a vertical bar, while a new entry
                        // below joins them with a semicolon. Terms a and b give a|b when an entry
                        // is updated and a;b when it is first stored.
                        mTextSearch.SearchTextString = string.Join("|", searchTexts.ToArray());
                    }
                }
                else
                {
                    mTextSearch = new MTextSearch();
                    if (searchTexts == null || searchTexts.Count == 0)
                    {
                        mTextSearch.SearchIsAccurate = isAccurate;
                        mTextSearch.SearchText = searchTexts;
                        mTextSearch.SearchTextString = "";
                    }
                    else
                    {
                        mTextSearch.SearchIsAccurate = isAccurate;
                        mTextSearch.SearchText = searchTexts;
                        mTextSearch.SearchTextString = string.Join(";", searchTexts.ToArray());
                    }
                    // The new entry is filled before it is stored, so GetTextSearch never finds it
                    // half set.
                    MainFilter.TextSearch[aDataType] = mTextSearch;
                }


                //2.2绑定惊喜搜索的搜索描述到指定惊喜过滤器上
                MainManager.SetTextSearchDesc(aDataType, mTextSearch);
            }
            catch (Exception e)
            {
                // Logged only. When storing fails, the description is not updated either.
                LogHelper.Instance().Print.Error(e);
            }
        }

        #endregion

        #region 设置指定数据对象列表的筛选过滤器

        /// <summary>
        /// 设置指定数据对象列表的筛选过滤器
        /// </summary>
        /// <param name="aDataType"></param>
        /// <param name="aSearchType"></param>
        /// <param name="aTemplateName"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTemplateSearch(EDataType aDataType, ETemplateSearch aSearchType, string aTemplateName)
        {
            // Always stores a new MTemplateSearch, replacing any template already set for the
            // type, so only one template filter is active per grid type. MainManager then receives
            // the new object for its description. The template name is only stored and handed on;
            // GetTemplateSearch chooses conditions by SearchType alone.
            try
            {
                MTemplateSearch mTemplateSearch = new MTemplateSearch();
                mTemplateSearch.SearchType = aSearchType;
                mTemplateSearch.TemplateName = aTemplateName;
                MainFilter.TemplateSearch[aDataType] = mTemplateSearch;
                //2.绑定惊喜搜索的搜索描述到指定惊喜过滤器上
                MainManager.SetTemplateSearchDesc(aDataType, mTemplateSearch);
            }
            catch (Exception e)
            {
                // Logged only. Any template stored before the failure stays in MainFilter.
                LogHelper.Instance().Print.Error(e);
            }
        }
        #endregion
        #endregion
    }
}
