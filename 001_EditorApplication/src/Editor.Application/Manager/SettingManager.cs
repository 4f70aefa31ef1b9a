/*
 * Stores four editor settings in the INI file named by EditorConfig.SettingFilePath, each under
 * its own key in the Base section. Remark settings, the common-mode list and hotkeys are stored as
 * JSON text from JsonHelper, while the selection state is stored as the decimal string of a long.
 * Each method opens a new IniFileHelper on the path, so nothing is cached between calls. A load
 * returns null, or -1 for the long, when the path is empty, the key is missing or empty, or an
 * exception is caught, so a missing setting and a failure look the same to the caller.
 */
using System;
using System.Collections.Generic;
using Editor.Domain.Config;
using Editor.Domain.Setting;
using Pro.Common.FileHelper;
using Editor.Domain.Common;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 设置管理器
    /// </summary>
    public class SettingManager
    {
        #region 备注设置

        /// <summary>
        /// 加载备注设置
        /// </summary>
        public static List<RemarkSetting> LoadRemarkSetting()
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                // With no settings path configured, there is no file to read, and the caller gets
                // null as if nothing had been saved.
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return null;
                }
                // The empty default means a missing key gives string.Empty, which the next check
                // turns into a null result.
                string str = IniFile.ReadString(SettingSection.Base, SettingSection.BaseSetting_RemarkSetting, string.Empty);
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                // If deserialization throws, the catch below logs the error and the method returns
                // null.
                return JsonHelper.Deserialize<List<RemarkSetting>>(str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存备注设置
        /// </summary>
        public static void SaveRemarkSetting(List<RemarkSetting> aValue)
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                // A save with no configured path returns quietly; nothing is written or logged.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return;
                }

                // The whole list is turned into one JSON string and written as a single value
                // under the remark key, which LoadRemarkSetting later reads back and deserializes.
                string str = JsonHelper.SerializeObject(aValue);
                IniFile.WriteString(SettingSection.Base, SettingSection.BaseSetting_RemarkSetting, str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }

        }
        #endregion

        #region 追单单选和多选共存模式设置

        /// <summary>
        /// 加载单选和多选共存模式设置
        /// </summary>
        public static List<long> LoadIsCommonSetting()
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return null;
                }
                // This reads the common-mode key, not the remark key, so the two lists are stored
                // independently in the same section.
                string str = IniFile.ReadString(SettingSection.Base, SettingSection.BaseSetting_IsCommonSting, string.Empty);
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                // The stored text is a JSON array of long values, for example [3,8], which becomes
                // a two-item list.
                return JsonHelper.Deserialize<List<long>>(str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存单选和多选共存模式设置
        /// </summary>
        public static void SaveIsCommonSetting(List<long> aValue)
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return;
                }

                string str = JsonHelper.SerializeObject(aValue);
                IniFile.WriteString(SettingSection.Base, SettingSection.BaseSetting_IsCommonSting, str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }

        }
        #endregion

        #region 报价选项 选择状态 设置

        /// <summary>
        /// 加载报价选项选择状态
        /// </summary>
        public static long LoadIsSelectSetting()
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    // -1 stands for "not set", so a stored value of -1 cannot be told apart from a
                    // missing setting.
                    return -1;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return -1;
                }
                string str = IniFile.ReadString(SettingSection.Base, SettingSection.BaseSetting_IsSelectSetting, string.Empty);
                if (string.IsNullOrEmpty(str))
                {
                    return -1;
                }
                // The text is the decimal form written by SaveIsSelectSetting, so saving 42 writes
                // "42" and this call reads it back as 42.
                return MyConvert.ToLong(str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 保存报价选项选择状态
        /// </summary>
        public static void SaveIsSelectSetting(long aValue)
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return;
                }

                // This writes plain decimal text, not JSON, unlike the other three settings.
                string str = aValue.ToString();
                IniFile.WriteString(SettingSection.Base, SettingSection.BaseSetting_IsSelectSetting, str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }

        }
        #endregion

        #region 热键设置

        /// <summary>
        /// 加载热键设置
        /// </summary>
        public static HotkeySetting LoadHotkeySetting()
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return null;
                }
                // Hotkeys are stored as one JSON object under their own key, not as a list.
                string str = IniFile.ReadString(SettingSection.Base, SettingSection.BaseSetting_Hotkey, string.Empty);
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                // The whole HotkeySetting object is rebuilt from the JSON text; if deserialization
                // throws, the catch below logs it and returns null.
                return JsonHelper.Deserialize<HotkeySetting>(str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存热键设置
        /// </summary>
        public static void SaveHotkeySetting(HotkeySetting aValue)
        {
            try
            {
                string path = EditorConfig.SettingFilePath;
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                IniFileHelper IniFile = new IniFileHelper(path);
                if (IniFile == null)
                {
                    return;
                }

                // The HotkeySetting object is written as one JSON string, the form
                // LoadHotkeySetting reads back.
                string str = JsonHelper.SerializeObject(aValue);
                IniFile.WriteString(SettingSection.Base, SettingSection.BaseSetting_Hotkey, str);
            }
            catch (Exception ex)
            {
                Editor.Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }

        }
        #endregion

    }
}
