using System.Windows.Input;

namespace Editor.Domain.Setting
{
    /// <summary>
    /// 用户设置(INI)的节与键; 值为 JSON
    /// </summary>
    public static class SettingSection
    {
        public const string Base = "BaseSetting";

        public const string BaseSetting_RemarkSetting = "RemarkSetting";

        public const string BaseSetting_IsCommonSting = "IsCommonSetting";

        public const string BaseSetting_IsSelectSetting = "IsSelectSetting";

        public const string BaseSetting_Hotkey = "Hotkey";
    }

    /// <summary>
    /// 账户备注
    /// </summary>
    public class RemarkSetting
    {
        public long AccountID { get; set; }

        public string Remark { get; set; }
    }

    /// <summary>
    /// 热键设置
    /// </summary>
    public class HotkeySetting
    {
        /// <summary>
        /// 刷新列表
        /// </summary>
        public Key GridRefreshKey { get; set; } = Key.F5;

        public ModifierKeys GridRefreshModifier { get; set; } = ModifierKeys.None;
    }
}
