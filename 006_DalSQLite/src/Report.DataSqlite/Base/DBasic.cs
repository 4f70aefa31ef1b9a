/*
 * Runs SQL against SQLite connections and builds the small query-description objects used
 * elsewhere. Each query kind comes in a pair of overloads. One takes a ready DbCommand. The other
 * builds a SQLiteCommand from a connection, SQL text and parameters, and disposes that command
 * afterwards. Neither overload opens or closes the connection: each acts only when the connection
 * is already open, and otherwise returns -1, null or a boxed -1, depending on the result type.
 * Readers are also registered with DataReaderManager under the connection string, and the Get*
 * builders just copy their arguments into new model objects.
 */
using Report.DataInterface.Basic;
using Report.DataSqlite.Manager;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;

namespace Report.DataSqlite.Base
{
    /// <summary>
    /// Holds no fields, so every result depends only on the command or connection passed in.
    /// </summary>
    public class DBasic : IBasic
    {
        #region DAO

        /// <summary>
        /// 执行SQL（return 影响的行数）
        /// </summary>
        /// <param name="aComm">dbCommand 对象</param>
        /// <returns></returns>
        public int ExecuteNonQuery(DbCommand aComm)
        {
            int _count = -1;
            // The connection's state is only read, never changed: the caller opens it beforehand
            // and closes it afterwards.
            if (aComm.Connection != null && aComm.Connection.State == ConnectionState.Open)
            {
                // For an open connection, the provider's count of changed rows comes back; a
                // closed or missing connection yields -1, which callers can tell apart from zero
                // affected rows.
                _count = aComm.ExecuteNonQuery();
            }
            else
            {
                _count = -1;
            }
            return _count;
        }
       
        /// <summary>
        /// 执行SQL（return 影响的行数）
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aSqlText">SQL字符串</param>
        /// <param name="aParameters">参数</param>
        /// <returns></returns>
        public int ExecuteNonQuery(DbConnection aConn, String aSqlText, params DbParameter[] aParameters)
        {
            int _count = -1;
            // The cast requires a SQLiteConnection: another DbConnection type throws
            // InvalidCastException, and a null connection throws NullReferenceException, both
            // before any state check. The using block disposes only the command and leaves the
            // connection to the caller.
            using (SQLiteCommand command = ((SQLiteConnection)aConn).CreateCommand())
            {
                command.CommandText = aSqlText;
                command.Connection = (SQLiteConnection)aConn;
                // Called with no parameter arguments, params gives an empty array, not null, so
                // AddRange adds nothing; null arrives only when passed explicitly.
                if (aParameters != null)
                {
                    command.Parameters.AddRange(aParameters);
                }
                if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                {
                    _count = command.ExecuteNonQuery();
                }
                else
                {
                    _count = -1;
                }
            }
            return _count;
        }
       

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="aComm"></param>
        /// <returns></returns>
        public DbDataReader ExecuteReader( DbCommand aComm )
        {
            DbDataReader _reader;
            if ( aComm.Connection != null && aComm.Connection.State == ConnectionState.Open )
            {
                _reader = aComm.ExecuteReader( );
                // The open reader is handed to DataReaderManager keyed by the connection string,
                // so readers opened on connections with the same string are recorded together.
                DataReaderManager.Add(aComm.Connection.ConnectionString,  _reader);
            }
            else
            {
                // Null tells the caller that the connection was not open and no reader exists to
                // close.
                _reader = null;
            }
            return _reader;
        }
        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aSqlText">SELECT语句</param>
        /// <param name="aParameters">参数</param>
        /// <returns></returns>
        public DbDataReader ExecuteReader( DbConnection aConn, String aSqlText, params DbParameter[] aParameters )
        {
            DbDataReader _reader;
            using ( SQLiteCommand command = ((SQLiteConnection)aConn).CreateCommand( ) )
            {
                command.CommandText = aSqlText;
                command.Connection = (SQLiteConnection)aConn;
                if ( aParameters != null )
                {
                    command.Parameters.AddRange( aParameters );
                }
                if ( command.Connection != null && command.Connection.State == ConnectionState.Open )
                {
                    _reader = command.ExecuteReader( );
                    // Registered the same way as in the command overload, so both paths leave the
                    // same record in DataReaderManager.
                    DataReaderManager.Add(command.Connection.ConnectionString, _reader);

                }
                else
                {
                    _reader = null;
                }
            }
            return _reader;
        }
        

        /// <summary>
        /// 执行查询语句，返回首行首列的值
        /// </summary>
        /// <param name="aComm"></param>
        /// <returns></returns>
        public object ExecuteScalar( DbCommand aComm )
        {
            object _value = null;
            if ( aComm.Connection != null && aComm.Connection.State == ConnectionState.Open )
            {
                // A SQL NULL in the first cell comes back as DBNull.Value, so callers check for it
                // before casting.
                _value = aComm.ExecuteScalar( );
            }
            else
            {
                // A closed connection gives a boxed int -1 rather than null, so the result type
                // here does not follow the query's column type.
                _value = -1;
            }
            return _value;
        }
        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aSqlText">查询sql语句</param>
        /// <param name="aParameters">参数</param>
        /// <returns></returns>
        public object ExecuteScalar( DbConnection aConn, String aSqlText, params DbParameter[] aParameters )
        {
            object _value = null;
            using ( SQLiteCommand command = ((SQLiteConnection)aConn).CreateCommand( ) )
            {
                command.CommandText = aSqlText;
                command.Connection = (SQLiteConnection)aConn;
                if ( aParameters != null )
                {
                    command.Parameters.AddRange( aParameters );
                }
                if ( command.Connection != null && command.Connection.State == ConnectionState.Open )
                {
                    // Same outcomes as the command overload: the first column of the first row
                    // when the connection is open, boxed -1 otherwise.
                    _value = command.ExecuteScalar( );
                }
                else
                {
                    _value = -1;
                }
            }
            return _value;
        }
        /// <summary>
        /// 填充DataSet
        /// </summary>
        /// <param name="aComm">SQLiteCommand 对象</param>
        /// <returns></returns>
        public DataSet GetDataSet( DbCommand aComm )
        {
            DataSet _dataSet = null;
            if ( aComm.Connection != null && aComm.Connection.State == ConnectionState.Open )
            {
                // Because the connection is already open, Fill leaves it open afterwards.
                using ( DbDataAdapter adapter = new SQLiteDataAdapter( ) )
                {
                    _dataSet = new DataSet( );
                    adapter.SelectCommand = aComm;
                    // Each result set becomes its own table, so SQL like "SELECT 1; SELECT 2"
                    // yields two tables named Table and Table1.
                    adapter.Fill( _dataSet );
                }
            }
            else
            {
                // Null, not an empty DataSet, marks a connection that was not open; an open
                // connection whose query returns no rows still gives a DataSet with an empty
                // table.
                _dataSet = null;
            }
            return _dataSet;
        }
        /// <summary>
        /// 填充DataSet
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aSqlText">sql语句</param>
        /// <param name="aParameters">参数</param>
        /// <returns></returns>
        public DataSet GetDataSet( DbConnection aConn, String aSqlText, params DbParameter[] aParameters )
        {
            DataSet _dataSet = null;
            using ( SQLiteCommand command = ((SQLiteConnection)aConn).CreateCommand( ) )
            {
                command.CommandText = aSqlText;
                command.Connection = (SQLiteConnection)aConn;
                if ( aParameters != null )
                {
                    command.Parameters.AddRange( aParameters );
                }
                if ( command.Connection != null && command.Connection.State == ConnectionState.Open )
                {
                    using ( DbDataAdapter adapter = new SQLiteDataAdapter( ) )
                    {
                        _dataSet = new DataSet( );
                        // The adapter uses the command built above, with its parameters, as its
                        // select command; both are disposed when their using blocks end.
                        adapter.SelectCommand = command;
                        adapter.Fill( _dataSet );
                    }
                }
                else
                {
                    _dataSet = null;
                }
            }
            return _dataSet;
        }
        /// <summary>
        /// DataTable
        /// </summary>
        /// <param name="aComm">SQLiteCommand 对象</param>
        /// <returns></returns>
        public DataTable GetDataTable( DbCommand aComm )
        {
            DataTable _dataTable = null;
            if ( aComm.Connection != null && aComm.Connection.State == ConnectionState.Open )
            {
                using ( DbDataAdapter adapter = new SQLiteDataAdapter( ) )
                {
                    _dataTable = new DataTable( );
                    adapter.SelectCommand = aComm;
                    // Filling a single DataTable loads only the first result set; any later SELECT
                    // in the same text is not kept.
                    adapter.Fill( _dataTable );
                }
            }
            else
            {
                // Null marks a connection that was not open, as in GetDataSet.
                _dataTable = null;
            }
            return _dataTable;
        }

       
        /// <summary>
        /// DataTable
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aSqlText">sql语句</param>
        /// <param name="aParameters">参数</param>
        /// <returns></returns>
        public DataTable GetDataTable( DbConnection aConn, String aSqlText, params DbParameter[] aParameters )
        {
            DataTable _dataTable = null;
            using ( SQLiteCommand command = ((SQLiteConnection)aConn).CreateCommand( ) )
            {
                command.CommandText = aSqlText;
                command.Connection = (SQLiteConnection)aConn;
                if ( aParameters != null )
                {
                    command.Parameters.AddRange( aParameters );
                }
                if ( command.Connection != null && command.Connection.State == ConnectionState.Open )
                {
                    using ( DbDataAdapter adapter = new SQLiteDataAdapter( ) )
                    {
                        _dataTable = new DataTable( );
                        adapter.SelectCommand = command;
                        // Same fill as the command overload, run on the command built from
                        // aSqlText and aParameters.
                        adapter.Fill( _dataTable );
                    }
                }
                else
                {
                    _dataTable = null;
                }
            }
            return _dataTable;
        }
        #endregion
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="aComm"></param>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        public void SetParameter(DbCommand aComm, string aName, object aValue)
        {
            // Parameters are matched by name, so a second call updates instead of adding:
            // SetParameter(c, "@id", 1) then SetParameter(c, "@id", 2) leaves one @id whose value
            // is 2.
            if (!aComm.Parameters.Contains(aName))
            {
                aComm.Parameters.Add(new SQLiteParameter() { ParameterName = aName, Value = aValue });
            }
            else
            {
                aComm.Parameters[aName].Value = aValue;
            }
        }

      

        /// <summary>
        ///  取得Where類別
        ///  WHERE auser.id >= @id
        /// </summary>
        /// <param name="aTableName">表名</param>
        /// <param name="aColumnName">欄位名稱</param>
        /// <param name="aConnectionSign">逻辑符号</param>
        /// <param name="aSearchSign">检索符号</param>
        /// <param name="aValue">检索内容</param>
        /// <param name="aValueIsColumn">检索内容是字段</param>
        /// <param name="aTag">标签</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhere(string aTableName, string aColumnName, ESqlConnectionSign aConnectionSign, ESqlSearchSign aSearchSign, object aValue, bool aValueIsColumn = false, string aTag = "")
        {
            // Copies the arguments as given, without checking them; aValue stays an object, and by
            // default it is taken as a value rather than a column name, with an empty tag.
            SqlWhere _sqlWhere = new SqlWhere();
            _sqlWhere.ColumnName = aColumnName;
            _sqlWhere.Connection = aConnectionSign;
            _sqlWhere.Search = aSearchSign;
            _sqlWhere.TableName = aTableName;
            _sqlWhere.Tag = aTag;
            _sqlWhere.Value = aValue;
            _sqlWhere.ValueIsColumn = aValueIsColumn;
            return _sqlWhere;
        }

        
        /// <summary>
        /// 取得指定的Sort類別
        /// </summary>
        /// <param name="aTableName">表名</param>
        /// <param name="aColumnName">欄位名稱</param>
        /// <param name="aOrder">排序方式</param>
        /// <returns></returns>
        public SqlSort GetSort(string aTableName, string aColumnName, ESqlOrder aOrder)
        {
            //ORDER BY id ASC
            SqlSort _sqlSort = new SqlSort();
            _sqlSort.ColumnName = aColumnName;
            _sqlSort.Order = aOrder;
            _sqlSort.TableName = aTableName;
            return _sqlSort;
        }

       
        /// <summary>
        /// 取得指定的Group類別
        /// </summary>
        /// <param name="aTableName">表名</param>
        /// <param name="aColumnName">欄位名稱</param>
        /// <returns></returns>
        public SqlGroup GetGroup(string aTableName, string aColumnName)
        {
            // Like GetSort and GetColumn, this only copies the two names into a new model object,
            // with no checks.
            SqlGroup _sqlGroup = new SqlGroup();
            _sqlGroup.ColumnName = aColumnName;
            _sqlGroup.TableName = aTableName;
            return _sqlGroup;
        }

        /// <summary>
        /// 取得指定的Column類別
        /// </summary>
        /// <param name="aTableName">表名</param>
        /// <param name="aColumnName">列名</param>
        /// <returns></returns>
        public SqlColumn GetColumn(string aTableName, string aColumnName)
        {
            SqlColumn _sqlColumn = new SqlColumn();
            _sqlColumn.ColumnName = aColumnName;
            _sqlColumn.TableName = aTableName;
            return _sqlColumn;
        }

        /// <summary>
        /// 取得自定义Command
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aSqlText">自定义SQL</param>
        /// <param name="aParameters">自定义参数列表</param>
        /// <returns></returns>
        public DbCommand GetCustomCommand(DbConnection aConn, String aSqlText, List<DbParameter> aParameters)
        {
            // The command is only built: it is not executed, its connection's state is not checked
            // and it is not disposed here. The caller owns it and can pass it to the DbCommand
            // overloads above, which do the open-state check.
            DbCommand _comm = new SQLiteCommand();
            _comm.Connection = aConn;
            _comm.CommandText = aSqlText;
            // A null or empty list leaves the command with no parameters; otherwise the list's
            // parameters are added in list order.
            if (aParameters != null && aParameters.Count > 0)
            {
                _comm.Parameters.AddRange(aParameters.ToArray());
            }
            return _comm;
        }
    }

}
