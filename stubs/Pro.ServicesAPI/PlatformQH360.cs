// STAND-IN for the vendor platform's login check results (Pro.PlatformQH360; see README: stubs/Pro.ServicesAPI).
namespace Pro.PlatformQH360
{
    public enum LoginResultType
    {
        Success,
        Timeout,
        NoUCRelation,
        /// <summary>
        /// 账户未绑定或没有令牌
        /// </summary>
        LoginFailed,

        // 调用方使用的其他名称(报告模块; 编辑器的上传)
        AccountNormal = Success,
        LoginSucceed = Success, LoginRequestSucceed = Timeout
    }

    /// <summary>
    /// 客户端登录状态检查的结果
    /// </summary>
    public class CheckLoginResult
    {
        public LoginResultType ResultType { get; set; }
    }
}
