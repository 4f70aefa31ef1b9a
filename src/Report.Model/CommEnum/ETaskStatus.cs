namespace Report.Model.CommEnum
{
    /// <summary>
    /// 任务窗口的状态
    /// </summary>
    public enum ETaskStatus
    {
        Initialization,
        Work,
        Close
    }
}
