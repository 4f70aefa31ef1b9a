/*
 * SQL text for a DBVersion table that records a database's schema version and program version. The
 * existence check counts matching sqlite_master rows and so returns 0 or 1. Creation uses IF NOT
 * EXISTS, and the initial row uses REPLACE INTO on the DatabaseID primary key, so both can run
 * again without error or a duplicate row.
 */
namespace Report.DataSqlite.UpdateDB
{
    using System.Linq;

    /// <summary>
    /// The update statement holds composite-format placeholders {0}, {1} and {2} for the database
    /// version, program version and update time, and it has no WHERE clause, so it sets every row
    /// of the table.
    /// </summary>
    internal sealed class DataBaseUpdaterCommand
    {
        /// <summary>
        /// 检测数据库版本表是否存在:FALSE
        /// </summary>
        internal const string sql_Exist_DBVersion =
          "select Count(*) from sqlite_master where type='table' and tbl_name='DBVersion'";
        /// <summary>
        /// 创建数据库版本表
        /// </summary>
        internal const string sql_Create_DBVersion = @"
                      CREATE TABLE IF NOT EXISTS [DBVersion] (
                      [DatabaseID] TEXT(32) NOT NULL, 
                      [DataBaseVer] TEXT(50), 
                      [ProgramVer] TEXT(50), 
                      [UpdateTime] DATETIME,
                      CONSTRAINT [sqlite_autoindex_DBVersion_1] PRIMARY KEY ([DatabaseID])
                      );";
        /// <summary>
        /// 初次查询数据库版本表中的版本信息
        /// </summary>
        internal const string sql_Select_DBVersion =
          "select Count(*) from [DBVersion] where [DatabaseID];";

        /// <summary>
        /// 初次更新或插入（创建数据库）
        /// </summary>
        internal const string sql_Insert_DBVersion =
          "REPLACE INTO [DBVersion]([DatabaseID],[DataBaseVer],[ProgramVer]) values('','1.0.0.0','1.0.0.0');";

        // ----------------------------------------------------------------------
        //                          后续版本升级检测
        // ----------------------------------------------------------------------

        /// <summary>
        /// 1.后续数据库版本判断
        /// </summary>
        internal const string sql_Select_DBVersion_DataBaseVer =
          "select [DataBaseVer] from [DBVersion] ;";

        /// <summary>
        /// 2.后续数据库版本更新
        /// </summary>
        internal const string sql_Update_DBVersion_DataBaseVer =
          "update [DBVersion] set [DataBaseVer]='{0}',[ProgramVer]='{1}',[UpdateTime]='{2}';";
    }
}
