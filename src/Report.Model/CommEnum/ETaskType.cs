namespace Report.Model.CommEnum
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum ETaskType
    {
        Work,
        Long,
        Downloading,
        /// <summary>
        /// 不可取消
        /// </summary>
        UnCancel
    }
}
