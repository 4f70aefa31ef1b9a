/*
 * Builds the WHERE, ORDER BY and GROUP BY fragments of SQLite statements from SqlWhere, SqlSort
 * and SqlGroup lists, either appending to a caller's StringBuilder or returning a string.
 * WhereToString drives getWhereList, which renders each condition through getWhere and joins the
 * non-empty ones with each condition's Connection text. getWhere calls back into getWhereList for
 * grouped conditions. The caller's SQLiteParameter list is shared through the whole walk: each
 * placeholder written adds a parameter to it, and what it already holds decides later parameter
 * names, so the same list must go to the command that runs the SQL. Table and column names are
 * quoted by AddBrackets.
 */
namespace Editor.DalSQLite
{
    using Pro.Common;
    using Report.Model.SQL.Enum;
    using Report.Model.SQL.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Stateless static helpers: all state for one statement lives in the builders and parameter
    /// list passed in, so nothing carries over between calls.
    /// </summary>
    internal class SQLiteParser
    {
        /// <summary>
        /// Where转换为String
        /// </summary>
        public static void WhereToString(StringBuilder sql, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return;
            }
            // Conditions render into a separate builder first, so the WHERE keyword is written
            // only when at least one condition produced text. For example, a list holding only a
            // BetweenAnd whose value is a one-element array yields nothing, and sql stays
            // unchanged.
            StringBuilder whereSql = new StringBuilder();
            getWhereList(whereSql, where, parameters);
            if (whereSql.Length == 0)
            {
                return;
            }

            sql.Append(" WHERE ");
            sql.Append(whereSql);
        }


        private static void getWhereList(StringBuilder sql, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return;
            }

            // start marks where this list began in sql, so for a nested group the connector test
            // looks only at text written by this call, not at the parent's text before the opening
            // bracket.
            int start = sql.Length;
            for (int i = 0; i < where.Count; i++)
            {
                StringBuilder item = new StringBuilder();
                // Each condition renders into its own builder with the tag "_" plus its index in
                // this list; getWhere uses that tag only when the plain parameter name is already
                // taken.
                getWhere(item, where[i], parameters, "_" + i.ToString());
                if (item.Length == 0)
                {
                    continue;
                }

                // A connector goes before every rendered item except the first, and it comes from
                // the item being appended. For items A, B and C the text is A, then B's Connection
                // text and B, then C's Connection text and C; A's Connection is never written.
                if (sql.Length > start)
                {
                    sql.Append(where[i].Connection.ToString() + " ");
                }

                sql.Append(item);
            }

        }

        private static void getWhere(StringBuilder sql, SqlWhere where, List<SQLiteParameter> parameters, string tag)
        {
            if (where == null)
            {
                return;
            }

            // An empty TableName leaves the column unqualified; otherwise it becomes a bracketed
            // prefix, giving for example [T].[Col].
            string tableName = string.IsNullOrEmpty(where.TableName) ? string.Empty : AddBrackets(where.TableName) + ".";
            string columnName = AddBrackets(where.ColumnName);
            string parameterName = "";
            // Parameter names keep only the letters, digits and underscores of the column name, so
            // Col-1 becomes Col1.
            string baseParameterName = ToParameterName(where.ColumnName);
            // The plain name is used unless it, or its BETWEEN form with suffix 1, is already in
            // the list. For example, a second condition on Age at index 2 gets Age_2. Only those
            // two exact names are checked.
            if (parameters.Find(c => c.ParameterName == baseParameterName || c.ParameterName == baseParameterName + "1") != null)
            {
                parameterName = baseParameterName + tag;
            }
            else
            {
                parameterName = baseParameterName;
            }

            // With ValueIsColumn, Value is concatenated into the SQL text as it stands, for
            // example another column expression, and no parameter is added. Only the six
            // comparison signs are handled here; any other sign writes nothing, and getWhereList
            // then skips the item.
            if (where.ValueIsColumn)
            {
                switch (where.Search)
                {
                    case ESqlSearchSign.Equal: //等于
                        sql.Append(tableName + columnName + " = " + where.Value + " ");
                        break;
                    case ESqlSearchSign.UnEqual: //不等于
                        sql.Append(tableName + columnName + " != " + where.Value + " ");
                        break;
                    case ESqlSearchSign.Greater: //大于
                        sql.Append(tableName + columnName + "  > " + where.Value + " ");
                        break;
                    case ESqlSearchSign.Lesser: //小于
                        sql.Append(tableName + columnName + "  < " + where.Value + " ");
                        break;
                    case ESqlSearchSign.GreaterEqual: //大于等于
                        sql.Append(tableName + columnName + "  >= " + where.Value + " ");
                        break;
                    case ESqlSearchSign.LesserEqual: //小于等于
                        sql.Append(tableName + columnName + "  <= " + where.Value + " ");
                        break;
                }
            }
            else
            {
                // Each simple comparison writes an @name placeholder and adds one parameter
                // carrying Value unchanged, so a LIKE pattern must already contain its wildcards.
                switch (where.Search)
                {
                    case ESqlSearchSign.Equal: //等于
                        sql.Append(tableName + columnName + " = @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.UnEqual: //不等于
                        sql.Append(tableName + columnName + " != @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.Like: //Like
                        sql.Append(tableName + columnName + " LIKE @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.NotLike: //Not Like
                        sql.Append(tableName + columnName + " NOT LIKE @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.Greater: //大于
                        sql.Append(tableName + columnName + " > @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.Lesser: //小于
                        sql.Append(tableName + columnName + " < @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.GreaterEqual: //大于等于
                        sql.Append(tableName + columnName + " >= @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.LesserEqual: //小于等于
                        sql.Append(tableName + columnName + " <= @" + parameterName + " ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName, Value = where.Value });
                        break;
                    case ESqlSearchSign.BetweenAnd://Between And
                        // BETWEEN needs Value to be an array of exactly two items; any other shape
                        // writes nothing. The bounds become parameters named with suffixes 1 and
                        // 2, for example Age1 and Age2.
                        object[] betweenValue = (where.Value as Array)?.Cast<object>().ToArray();
                        if (betweenValue == null || betweenValue.Length != 2)
                        {
                            break;
                        }

                        sql.Append(tableName + columnName + " BETWEEN @" + parameterName + "1 AND @" + parameterName + "2 ");
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName + "1", Value = betweenValue[0] });
                        parameters.Add(new SQLiteParameter { ParameterName = parameterName + "2", Value = betweenValue[1] });
                        break;
                    case ESqlSearchSign.IsNull: //为空
                        // The null tests take no value and add no parameter.
                        sql.Append(tableName + columnName + " is Null ");
                        break;
                    case ESqlSearchSign.NotNull: //为NOT空
                        sql.Append(tableName + columnName + " Not Null ");
                        break;
                    case ESqlSearchSign.Contain: //包含
                        // A null Value writes nothing, so the condition drops out of the list.
                        if (where.Value == null)
                        {
                            break;
                        }

                        StringBuilder containValues = GetContainValues(where, parameters, parameterName);
                        sql.Append(tableName + columnName + " IN (" + containValues.ToString() + ") ");
                        break;
                    case ESqlSearchSign.NotContain: //不包含
                        if (where.Value == null)
                        {
                            break;
                        }

                        StringBuilder notContainValues = GetContainValues(where, parameters, parameterName);

                        sql.Append(tableName + columnName + " NOT IN (" + notContainValues.ToString() + ") ");
                        break;
                    case ESqlSearchSign.NotExists: //NOT EXISTS
                        // NOT EXISTS ignores the column and places the Tag text as the subquery
                        // exactly as given.
                        sql.Append(" NOT EXISTS ( " + where.Tag + ") ");
                        break;
                    case ESqlSearchSign.None:
                        // None marks a group. Its child conditions are rendered recursively into
                        // the same sql and parameter list and wrapped in parentheses; a null or
                        // empty child list writes nothing.
                        if (where.Wheres == null || where.Wheres.Count == 0)
                        {
                            break;
                        }
                        sql.Append(" (");
                        getWhereList(sql, where.Wheres, parameters);
                        sql.Append(") ");
                        break;
                    case ESqlSearchSign.Custom:
                        // Custom writes Tag as the whole condition, exactly as given.
                        sql.Append(" " + where.Tag + " ");
                        break;
                }
            }
        }

        /// <summary>
        /// Only values that are object[] are parameterized. string[] qualifies through array
        /// covariance, while int[] and long[] are not object[] and fall back to literal values.
        /// Each element is named from the base name, an underscore and the current parameter count,
        /// which grows with every add, so the names differ: with 3 parameters already present, Id
        /// gets Id_3, Id_4.
        /// </summary>
        private static StringBuilder GetContainValues(SqlWhere where, List<SQLiteParameter> parameters, string parameterName)
        {
            object[] objArr = where.Value as object[];
            if (objArr == null)
            {
                return GetContainValues(where);
            }

            StringBuilder containValues = new StringBuilder();
            for (int i = 0; i < objArr.Length; i++)
            {
                string name = parameterName + "_" + parameters.Count.ToString();
                if (i > 0)
                {
                    containValues.Append(",");
                }
                containValues.Append("@" + name);
                parameters.Add(new SQLiteParameter { ParameterName = name, Value = objArr[i] });
            }

            containValues.Append(" ");
            return containValues;
        }

        private static string ToParameterName(string name)
        {
            StringBuilder result = new StringBuilder();
            if (name != null)
            {
                foreach (char c in name)
                {
                    if (char.IsLetterOrDigit(c) || c == '_')
                    {
                        result.Append(c);
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Fallback for arrays that are not object[]: the elements are written straight into the
        /// SQL as a comma-separated list, chosen by the runtime type name. int[] and long[] are
        /// written as numbers. Any other type goes through the object[] cast, which gives no
        /// elements for arrays of other value types.
        /// </summary>
        private static StringBuilder GetContainValues(SqlWhere where)
        {
            StringBuilder containValues = new StringBuilder();
            switch (where.Value.GetType().Name)
            {
                case "Int32[]":
                    int[] intArr = where.Value as int[];
                    if (intArr != null)
                    {
                        for (int i = 0; i < intArr.Length; i++)
                        {
                            containValues.Append(intArr[i] + ",");
                        }
                    }
                    break;
                case "Int64[]":
                    long[] longArr = where.Value as long[];
                    if (longArr != null)
                    {
                        for (int i = 0; i < longArr.Length; i++)
                        {
                            containValues.Append(longArr[i] + ",");
                        }
                    }
                    break;
                case "String[]":
                default:
                    object[] objArr = where.Value as object[];
                    if (objArr != null)
                    {
                        for (int i = 0; i < objArr.Length; i++)
                        {
                            // SqlStringGetValue, an extension method in scope, renders each
                            // element, and its output is placed in the SQL text exactly as
                            // returned.
                            containValues.Append(objArr[i].SqlStringGetValue() + ",");
                        }
                    }
                    break;
            }

            // Only the trailing comma is removed, so the values 1, 2 and 3 give 1,2,3 followed by
            // a space.
            if (containValues.ToString().EndsWith(","))
            {
                containValues.Remove(containValues.Length - 1, 1);
            }
            containValues.Append(" ");
            return containValues;
        }

        /// <summary>
        /// 排序Sort参数转换为OrderBy字符串
        /// </summary>
        /// <param name="sort">排序参数</param>
        /// <returns>排序子句</returns>
        static string SortToString(SqlSort sort)
        {
            // A missing sort or column name yields an empty string, which the list overloads still
            // follow with a comma.
            if (sort == null || string.IsNullOrEmpty(sort.ColumnName))
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(sort.TableName))
            {
                // A TableName spelled null in any letter case is treated as no table, so the
                // column stays unqualified.
                if (sort.TableName.ToLower().Equals("null"))
                {
                    return AddBrackets(sort.ColumnName) + " " + sort.Order.ToString();
                }

                // Gives for example [T].[Name], a space, then the Order value's ToString text.
                return AddBrackets(sort.TableName) + "." + AddBrackets(sort.ColumnName) + " " + sort.Order.ToString();
            }

            return AddBrackets(sort.ColumnName) + " " + sort.Order.ToString();
        }

        /// <summary>
        /// 排序Sort参数转换为OrderBy字符串
        /// </summary>
        /// <param name="sorts">排序参数</param>
        /// <returns>排序子句</returns>
        public static string SortToString(List<SqlSort> sorts)
        {
            // Each sort is rendered after the ORDER BY keyword and followed by a comma. Only the
            // final comma is removed, so two sorts give " ORDER BY [A] x,[B] y ", where x and y
            // are the Order texts. A null or empty list gives an empty string, so callers can
            // always concatenate the result.
            if (sorts == null || sorts.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder sortClause = new StringBuilder();
            sortClause.Append(" ORDER BY ");
            foreach (SqlSort sort in sorts)
            {
                sortClause.Append(SortToString(sort) + ",");
            }

            if (sortClause.ToString().EndsWith(","))
            {
                sortClause.Remove(sortClause.Length - 1, 1);
            }

            sortClause.Append(" ");
            return sortClause.ToString();
        }

        /// <summary>
        /// 排序Sort参数转换为OrderBy字符串
        /// </summary>
        /// <param name="sql">要拼接的语句</param>
        /// <param name="sorts">排序参数</param>
        public static void SortToString(StringBuilder sql, List<SqlSort> sorts)
        {
            // Produces the same text as the string overload but appends it to sql; a null or empty
            // list leaves sql untouched.
            if (sorts == null || sorts.Count == 0)
            {
                return;
            }

            StringBuilder sortClause = new StringBuilder();
            sortClause.Append(" ORDER BY ");
            foreach (SqlSort sort in sorts)
            {
                sortClause.Append(SortToString(sort) + ",");
            }

            if (sortClause.ToString().EndsWith(","))
            {
                sortClause.Remove(sortClause.Length - 1, 1);
            }

            sortClause.Append(" ");
            sql.Append(sortClause);
        }

        /// <summary>
        /// 分组Group参数转换为GroupBy字符串
        /// </summary>
        /// <param name="group">分组参数</param>
        /// <returns>分组子句</returns>
        static string GroupToString(SqlGroup group)
        {
            // A missing group or column name yields an empty string, which the list overloads
            // still follow with a comma.
            if (group == null || string.IsNullOrEmpty(group.ColumnName))
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(group.TableName))
            {
                // A TableName spelled null in any letter case is treated as no table, so only the
                // bracketed column is returned.
                if (group.TableName.ToLower().Equals("null"))
                {
                    return AddBrackets(group.ColumnName);
                }

                return AddBrackets(group.TableName) + "." + AddBrackets(group.ColumnName);
            }

            return AddBrackets(group.ColumnName);
        }

        /// <summary>
        /// 分组Group参数转换为GroupBy字符串
        /// </summary>
        /// <param name="groups">分组参数</param>
        /// <returns>分组子句</returns>
        public static string GroupToString(List<SqlGroup> groups)
        {
            // Groups are joined with commas after GROUP BY, and only the final comma is dropped,
            // so groups on A and T.B give " GROUP BY [A],[T].[B] ". A null or empty list gives an
            // empty string.
            if (groups == null || groups.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder groupClause = new StringBuilder();
            groupClause.Append(" GROUP BY ");
            foreach (SqlGroup group in groups)
            {
                groupClause.Append(GroupToString(group) + ",");
            }

            if (groupClause.ToString().EndsWith(","))
            {
                groupClause.Remove(groupClause.Length - 1, 1);
            }

            groupClause.Append(" ");
            return groupClause.ToString();
        }

        /// <summary>
        /// 分组Group参数转换为GroupBy字符串
        /// </summary>
        /// <param name="sql">要拼接的语句</param>
        /// <param name="groups">分组参数</param>
        public static void GroupToString(StringBuilder sql, List<SqlGroup> groups)
        {
            // Produces the same text as the string overload but appends it to sql; a null or empty
            // list leaves sql untouched.
            if (groups == null || groups.Count == 0)
            {
                return;
            }

            StringBuilder groupClause = new StringBuilder();
            groupClause.Append(" GROUP BY ");
            foreach (SqlGroup group in groups)
            {
                groupClause.Append(GroupToString(group) + ",");
            }

            if (groupClause.ToString().EndsWith(","))
            {
                groupClause.Remove(groupClause.Length - 1, 1);
            }

            groupClause.Append(" ");
            sql.Append(groupClause);
        }

        /// <summary>
        /// 添加[]
        /// </summary>
        public static string AddBrackets(string aStr)
        {
            // A name containing ] cannot sit inside square brackets, so it is wrapped in double
            // quotes with any inner quotes doubled: a]b becomes "a]b". Every other name, including
            // null, is wrapped in square brackets, so null gives [].
            if (aStr != null && aStr.IndexOf(']') >= 0)
            {
                return "\"" + aStr.Replace("\"", "\"\"") + "\"";
            }
            return string.Format("[{0}]", aStr);
        }

        /// <summary>
        /// 时间转换
        /// </summary>
        public static string GetDateTimeBeginStr(DateTime aValue)
        {
            // Keeps the date part and fixes the time at 00:00:00, giving the inclusive lower bound
            // of that day.
            return aValue.ToString("yyyy-MM-dd 00:00:00");
        }

        /// <summary>
        /// 时间转换
        /// </summary>
        public static string GetDateTimeEndStr(DateTime aValue)
        {
            // Keeps the date part and fixes the time at 23:59:59, the upper bound; paired with
            // GetDateTimeBeginStr it covers a whole day up to its last whole second.
            return aValue.ToString("yyyy-MM-dd 23:59:59");
        }
    }
}
