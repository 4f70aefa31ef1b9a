using System;
using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 数据库版本
    /// </summary>
    public class MDBVersion
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "DBVersion";

        #region 属性

        /// <summary>
        /// 数据库ID
        /// </summary>
        public string DatabaseID { get; set; }

        /// <summary>
        /// 数据库版本
        /// </summary>
        public string DataBaseVer { get; set; }

        /// <summary>
        /// 程序版本
        /// </summary>
        public string ProgramVer { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetDatabaseID()
        {
            return DatabaseID;
        }

        public object GetDataBaseVer()
        {
            return DataBaseVer;
        }

        public object GetProgramVer()
        {
            return ProgramVer;
        }

        public object GetUpdateTime()
        {
            return UpdateTime;
        }

        #endregion
    }
}
