using System.Windows.Input;
using Editor.Domain.Setting;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 热键
    /// </summary>
    public enum Hotkey
    {
        /// <summary>
        /// 刷新列表
        /// </summary>
        GridRefreshKey
    }

    public class HotkeyModel
    {
        public Key Key { get; set; }

        public ModifierKeys Modifier { get; set; }
    }

    /// <summary>
    /// 热键设置(用户设置文件)
    /// </summary>
    public static class HotkeyManager
    {
        private static HotkeySetting mSetting;

        /// <summary>
        /// 读取热键设置
        /// </summary>
        public static void LoadConfig(string aUserIndex)
        {
            mSetting = SettingManager.LoadHotkeySetting() ?? new HotkeySetting();
        }

        public static HotkeyModel GetHotkey(Hotkey aHotkey)
        {
            if (mSetting == null) LoadConfig("");
            switch (aHotkey)
            {
                case Hotkey.GridRefreshKey:
                    return new HotkeyModel() { Key = mSetting.GridRefreshKey, Modifier = mSetting.GridRefreshModifier };
                default:
                    return null;
            }
        }
    }
}
