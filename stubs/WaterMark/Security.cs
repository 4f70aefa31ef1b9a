// STAND-IN for the WaterMark licence check: no licence can be had here, so it always refuses and the FengWu
// guide, link and image editors stay behind it (#if Security, which is defined).
namespace WaterMark
{
    /// <summary>
    /// 授权检查
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// 授权状态: 始终未授权
        /// </summary>
        public static bool CheckLisenceState()
        {
            return false;
        }
    }
}
