using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Editor.DalInterface;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using RModel = Report.Model.SQL.Model;
using REnum = Report.Model.SQL.Enum;

namespace Editor.DalSQLite
{
    /// <summary>
    /// 一个表的数据访问: 模型 T 的属性即列(改名的列在构造时给出), 条件经 SQLiteParser 写成SQL
    /// 时间存为文本(本表的格式), 枚举与布尔存为整数
    /// </summary>
    public class DTable<T> : IDTable<T> where T : new()
    {
        #region 定义

        public const string EntityDateFormat = "yyyy/MM/dd HH:mm:ss";

        public const string ReportDateFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly string mDateFormat;

        /// <summary>
        /// 属性 → 列
        /// </summary>
        private readonly List<KeyValuePair<PropertyInfo, string>> mColumns = new List<KeyValuePair<PropertyInfo, string>>();

        private readonly Dictionary<string, PropertyInfo> mProperties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

        /// <param name="aRenames">改名的列: "属性=列"</param>
        public DTable(string aTableName, string aDateFormat, params string[] aRenames)
        {
            TableName = aTableName;
            mDateFormat = aDateFormat;
            Dictionary<string, string> _renames = aRenames.Select(r => r.Split('=')).ToDictionary(r => r[0], r => r[1]);
            foreach (PropertyInfo _prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite))
            {
                string _column;
                if (!_renames.TryGetValue(_prop.Name, out _column)) _column = _prop.Name;
                mColumns.Add(new KeyValuePair<PropertyInfo, string>(_prop, _column));
                mProperties[_column] = _prop;
            }
        }

        public string TableName { get; private set; }

        #endregion

        #region 条件与排序

        public SqlWhere GetWhereEqual(ESqlConnectionSign aSign, string aColumn, object aValue)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.Equal, Value = aValue };
        }

        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aSign, string aColumn, object aValue)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.UnEqual, Value = aValue };
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aSign, string aColumn, IEnumerable aValues)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.Contain, Value = aValues };
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aSign, string aColumn, string aSubQuery)
        {
            return GetWhereCustom(aSign, string.Format("[{0}] NOT IN ({1})", aColumn, aSubQuery));
        }

        public SqlWhere GetWhereLike(ESqlConnectionSign aSign, string aColumn, string aValue)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.Like, Value = aValue };
        }

        public SqlWhere GetWhereNotLike(ESqlConnectionSign aSign, string aColumn, string aValue)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.NotLike, Value = aValue };
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aSign, string aColumn, object aBegin, object aEnd)
        {
            return new SqlWhere() { Connection = aSign, ColumnName = aColumn, Search = ESqlSearchSign.BetweenAnd, Value = new object[] { aBegin, aEnd } };
        }

        public SqlWhere GetWhereCustom(ESqlConnectionSign aSign, string aSql)
        {
            return new SqlWhere() { Connection = aSign, Search = ESqlSearchSign.Custom, Tag = aSql };
        }

        public SqlSort GetSort(string aColumn, ESqlOrder aOrder)
        {
            return new SqlSort() { ColumnName = aColumn, Order = aOrder };
        }

        #endregion

        #region 命令

        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder _sql = new StringBuilder("SELECT ");
            if (aColumns == null || aColumns.Length == 0)
            {
                _sql.Append("*");
            }
            else
            {
                _sql.Append(string.Join(", ", aColumns.Select(c => (string.IsNullOrEmpty(c.TableName) ? "" : SQLiteParser.AddBrackets(c.TableName) + ".") + SQLiteParser.AddBrackets(c.ColumnName))));
            }
            _sql.Append(" FROM " + SQLiteParser.AddBrackets(TableName));
            List<SQLiteParameter> _parameters = new List<SQLiteParameter>();
            SQLiteParser.WhereToString(_sql, ToReport(aWheres), _parameters);
            if (aGroups != null) SQLiteParser.GroupToString(_sql, aGroups.Select(g => new RModel.SqlGroup() { TableName = g.TableName, ColumnName = g.ColumnName }).ToList());
            if (aSorts != null) SQLiteParser.SortToString(_sql, aSorts.Select(s => new RModel.SqlSort() { TableName = s.TableName, ColumnName = s.ColumnName, Order = (REnum.ESqlOrder)(int)s.Order }).ToList());
            return NewCommand(aConn, _sql.ToString(), _parameters);
        }

        public DbCommand GetCustomCommand(DbConnection aConn, string aSql, List<DbParameter> aParameters = null)
        {
            DbCommand _comm = aConn.CreateCommand();
            _comm.CommandText = aSql;
            if (aParameters != null) _comm.Parameters.AddRange(aParameters.ToArray());
            return _comm;
        }

        public List<T> Select(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts = null)
        {
            List<T> _result = new List<T>();
            using (DbCommand _comm = GetSelectCommand(aConn, aWheres, aSorts, null))
            using (DbDataReader _reader = _comm.ExecuteReader())
            {
                while (_reader.Read()) _result.Add(Read(_reader));
            }
            return _result;
        }

        /// <summary>
        /// 写入; 报告表(没有 UUID)同一主键则替换
        /// </summary>
        public int Insert(DbConnection aConn, IEnumerable<T> aModels)
        {
            string _sql = string.Format("INSERT{0} INTO [{1}] ({2}) VALUES ({3});", mProperties.ContainsKey("UUID") ? "" : " OR REPLACE", TableName,
                string.Join(", ", mColumns.Select(c => "[" + c.Value + "]")), string.Join(", ", mColumns.Select((c, i) => "@p" + i)));
            return Write(aConn, aModels, _sql, null);
        }

        public int Update(DbConnection aConn, IEnumerable<T> aModels)
        {
            string _sql = string.Format("UPDATE [{0}] SET {1} WHERE [UUID] = @uuid;", TableName,
                string.Join(", ", mColumns.Select((c, i) => "[" + c.Value + "] = @p" + i)));
            return Write(aConn, aModels, _sql, mProperties["UUID"]);
        }

        public int Delete(DbConnection aConn, List<SqlWhere> aWheres)
        {
            StringBuilder _sql = new StringBuilder("DELETE FROM " + SQLiteParser.AddBrackets(TableName));
            List<SQLiteParameter> _parameters = new List<SQLiteParameter>();
            SQLiteParser.WhereToString(_sql, ToReport(aWheres), _parameters);
            using (DbCommand _comm = NewCommand(aConn, _sql.ToString(), _parameters))
            {
                return _comm.ExecuteNonQuery();
            }
        }

        private int Write(DbConnection aConn, IEnumerable<T> aModels, string aSql, PropertyInfo aKey)
        {
            int _count = 0;
            using (DbCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = aSql;
                for (int i = 0; i < mColumns.Count; i++) _comm.Parameters.Add(new SQLiteParameter("@p" + i));
                if (aKey != null) _comm.Parameters.Add(new SQLiteParameter("@uuid"));
                foreach (T _model in aModels)
                {
                    for (int i = 0; i < mColumns.Count; i++) _comm.Parameters[i].Value = ToDb(mColumns[i].Key.GetValue(_model));
                    if (aKey != null) _comm.Parameters[mColumns.Count].Value = aKey.GetValue(_model);
                    _count += _comm.ExecuteNonQuery();
                }
            }
            return _count;
        }

        private static DbCommand NewCommand(DbConnection aConn, string aSql, List<SQLiteParameter> aParameters)
        {
            SQLiteCommand _comm = new SQLiteCommand(aSql, (SQLiteConnection)aConn);
            _comm.Parameters.AddRange(aParameters.ToArray());
            return _comm;
        }

        #endregion

        #region 值的转换

        /// <summary>
        /// 读一行: 读到的列按名称写入模型(其余保持默认)
        /// </summary>
        public T Read(DbDataReader aReader)
        {
            T _model = new T();
            for (int i = 0; i < aReader.FieldCount; i++)
            {
                PropertyInfo _prop;
                if (!mProperties.TryGetValue(aReader.GetName(i), out _prop) || aReader.IsDBNull(i)) continue;
                _prop.SetValue(_model, FromDb(aReader.GetValue(i), _prop.PropertyType));
            }
            return _model;
        }

        private object FromDb(object aValue, Type aType)
        {
            if (aType == typeof(string)) return Convert.ToString(aValue, CultureInfo.InvariantCulture);
            if (aType.IsEnum) return Enum.ToObject(aType, Convert.ToInt64(aValue, CultureInfo.InvariantCulture));
            if (aType == typeof(DateTime))
            {
                DateTime _date;
                string _text = Convert.ToString(aValue, CultureInfo.InvariantCulture);
                if (DateTime.TryParseExact(_text, mDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _date)) return _date;
                return DateTime.TryParse(_text, CultureInfo.InvariantCulture, DateTimeStyles.None, out _date) ? _date : DateTime.MinValue;
            }
            return Convert.ChangeType(aValue, aType, CultureInfo.InvariantCulture);
        }

        private object ToDb(object aValue)
        {
            if (aValue == null) return "";
            if (aValue is Enum) return Convert.ToInt64(aValue, CultureInfo.InvariantCulture);
            if (aValue is bool) return (bool)aValue ? 1L : 0L;
            if (aValue is DateTime) return (DateTime)aValue == DateTime.MinValue ? "" : ((DateTime)aValue).ToString(mDateFormat, CultureInfo.InvariantCulture);
            return aValue;
        }

        /// <summary>
        /// 编辑器的条件 → SQLiteParser 的条件: 运算符按值对应, 空的括号组去掉,
        /// 列表值成数组, 时间/枚举按列的存储写, Like 值中的 "/*"、"*/" 换成 %
        /// </summary>
        private List<RModel.SqlWhere> ToReport(List<SqlWhere> aWheres)
        {
            if (aWheres == null) return null;
            List<RModel.SqlWhere> _result = new List<RModel.SqlWhere>();
            foreach (SqlWhere _where in aWheres)
            {
                if (_where == null) continue;
                List<RModel.SqlWhere> _wheres = ToReport(_where.Wheres);
                if (_where.Search == ESqlSearchSign.None && (_wheres == null || _wheres.Count == 0)) continue;
                object _value = _where.Value;
                if (_value is IEnumerable && !(_value is string))
                {
                    _value = ((IEnumerable)_value).Cast<object>().Select(ToDb).ToArray();
                }
                else
                {
                    _value = ToDb(_value);
                }
                if ((_where.Search == ESqlSearchSign.Like || _where.Search == ESqlSearchSign.NotLike) && _value is string)
                {
                    _value = ((string)_value).Replace("/*", "%").Replace("*/", "%");
                }
                _result.Add(new RModel.SqlWhere()
                {
                    TableName = _where.TableName,
                    ColumnName = _where.ColumnName,
                    Connection = (REnum.ESqlConnectionSign)(int)_where.Connection,
                    Search = (REnum.ESqlSearchSign)(int)_where.Search,
                    Value = _value,
                    Tag = _where.Tag,
                    Wheres = _wheres
                });
            }
            return _result;
        }

        #endregion
    }
}
