// STAND-IN for the 360 API client's common types (see README: stubs/Pro.QH360API).
using System.Collections.Generic;
using Report.Model;

namespace Pro.QH360API.Common
{
    /// <summary>
    /// 每次API调用的结果事件(剩余配额, 结果码), 编辑器据此记录配额、标记过期账户
    /// </summary>
    public static class APICommon
    {
        public delegate void APIResultEventHandler(APIResult aResult);

        public static event APIResultEventHandler APIResultEvent;

        internal static void OnAPIResult(APIResult aResult)
        {
            APIResultEventHandler aHandler = APIResultEvent;
            if (aHandler != null) aHandler(aResult);
        }
    }

    /// <summary>
    /// 调用凭证: 账户的访问令牌与360账户ID
    /// </summary>
    public class APIAuthHeader
    {
        public string accessToken { get; set; }

        public string accountID { get; set; }
    }

    /// <summary>
    /// 一次调用的失败信息
    /// </summary>
    public class Failure
    {
        public int code { get; set; }

        public string desc { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// 每次调用的结果: 状态, 结果码(0 成功), 剩余配额, 失败信息
    /// </summary>
    public class APIResult
    {
        public APIAuthHeader Auth { get; set; }

        public ResultStatus Status { get; set; }

        public int ResultCode { get; set; }

        public int QuotaRemain { get; set; }

        public List<Failure> Failures { get; set; } = new List<Failure>();
    }

    /// <summary>
    /// 报告的设备类型(请求的 type)
    /// </summary>
    public enum ReportDeviceType
    {
        pc,
        mobile,

        // 调用方使用的其他名称
        PC = pc, MOBILE = mobile
    }

    /// <summary>
    /// 报告的层级(请求的 level)
    /// </summary>
    public enum ReportLevel
    {
        group
    }
}
