namespace Editor.Domain.CommEnum
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum ETaskType
    {
        Other,
        /// <summary>
        /// 在线编辑
        /// </summary>
        NetEdit,
        Write,
        EditTask,
        Modify,
        /// <summary>
        /// 导入导出
        /// </summary>
        Transclude,
        NotifyTask,
        MainExecute,
        UploadCheck,
        广告下载
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public enum ETaskStatus
    {
        Waiting,
        Running,
        Complete,
        Failed,
        Cancel
    }

    /// <summary>
    /// 数据库类型: 账户库; Default 为读另一账户的库, UImport 为导入任务的键(同一账户文件)
    /// </summary>
    public enum EDBType
    {
        Account,
        Default,
        UImport
    }
}
