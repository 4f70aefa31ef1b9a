using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 操作结果(也是360 API 调用的状态)
    /// </summary>
    public enum ResultStatus
    {
        None = 0,

        [AttachBinderData("成功")]
        OK = 1,

        [AttachBinderData("失败")]
        Exception = 2
    }

    /// <summary>
    /// 操作结果
    /// </summary>
    public class ActionResult
    {
        public ResultStatus Status { get; set; }

        public string ErrorMessage { get; set; }
    }
}
