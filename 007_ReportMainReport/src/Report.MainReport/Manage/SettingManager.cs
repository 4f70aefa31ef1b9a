/*
 * Persists a few per-user and report options as keys in the INI file whose path comes from
 * ReportConfig.SettingFilePath. Each Load/Save pair opens a fresh IniFileHelper on that path, so
 * nothing is cached and each call sees whatever the file holds at that moment. List and hotkey
 * values are stored as JSON text, while the single long values are written with ToString and read
 * back through MyConvert.ToLong. Loaders return null, or -1 for the long values, when the path is
 * empty, the key is missing or blank, or an exception is caught and logged. Savers return without
 * writing when the path is empty, and only log any exception.
 */
using Pro.Common.FileHelper;
using Report.Model.Log;
using Report.Model.Setting;
using Report.Model.Config;
using Report.Model.Common;
using Pro.Common;
using System.Collections.Generic;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// 配置文件管理类
    /// </summary>
    public class SettingManager
    {
        /// <summary>
        /// Reads User/RemarkSetting and turns its JSON text back into a list. Every failure path
        /// gives null, so a caller cannot tell an absent key from unreadable JSON and must handle
        /// null before iterating.
        /// </summary>
        public static List<RemarkSetting> LoadRemarkSetting()
        {
            try
            {
                // The path is read on every call rather than stored, so a change to
                // ReportConfig.SettingFilePath takes effect on the next load or save.
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return null;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return null;
                }

                // The empty default means a missing key and a key saved as blank text both reach
                // the same null return below.
                string settingData = ini.ReadString("User", "RemarkSetting", string.Empty);
                if (string.IsNullOrEmpty(settingData))
                {
                    return null;
                }

                // If Deserialize throws on malformed text, the catch below logs the exception and
                // the method still returns null instead of propagating it.
                return JsonHelper.Deserialize<List<RemarkSetting>>(settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the whole list as one JSON string under User/RemarkSetting, replacing any earlier
        /// value; LoadRemarkSetting is the matching reader and expects exactly this JSON shape.
        /// </summary>
        public static void SaveRemarkSetting(List<RemarkSetting> aValue)
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return;
                }
                string settingData = JsonHelper.SerializeObject(aValue);
                ini.WriteString("User", "RemarkSetting", settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as LoadRemarkSetting, but the User/IsCommonSetting value is a JSON array of
        /// longs, e.g. the text [3,8] yields a two-element list.
        /// </summary>
        public static List<long> LoadIsCommonSetting()
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return null;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return null;
                }

                string settingData = ini.ReadString("User", "IsCommonSetting", string.Empty);
                if (string.IsNullOrEmpty(settingData))
                {
                    return null;
                }

                return JsonHelper.Deserialize<List<long>>(settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Pairs with LoadIsCommonSetting; the whole list is rewritten each time, so callers save
        /// the complete set rather than single additions.
        /// </summary>
        public static void SaveIsCommonSetting(List<long> aValue)
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return;
                }
                string settingData = JsonHelper.SerializeObject(aValue);
                ini.WriteString("User", "IsCommonSetting", settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Returns -1 for an empty path, a missing key or a caught exception, so a value actually
        /// saved as -1 reads back the same as no value at all.
        /// </summary>
        public static long LoadIsSelectSetting()
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return -1;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return -1;
                }

                string settingData = ini.ReadString("User", "IsSelectSetting", string.Empty);
                if (string.IsNullOrEmpty(settingData))
                {
                    return -1;
                }

                // Text written by SaveIsSelectSetting converts straight back, e.g. 42 stored as
                // "42" returns 42.
                return MyConvert.ToLong(settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return -1;
            }
        }

        public static void SaveIsSelectSetting(long aValue)
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return;
                }
                // Plain decimal text, not JSON, so the stored value matches what
                // LoadIsSelectSetting hands to MyConvert.ToLong.
                string settingData = aValue.ToString();
                ini.WriteString("User", "IsSelectSetting", settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Unlike the other options, this one lives in the Report section under the key
        /// IsCreateSetting, and LoadIsCreateReportSetting reads that same section and key.
        /// </summary>
        public static void SaveIsCreateReportSetting(long aValue)
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return;
                }
                string settingData = aValue.ToString();
                ini.WriteString("Report", "IsCreateSetting", settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Mirror of LoadIsSelectSetting for Report/IsCreateSetting, with the same -1 result
        /// whenever no value can be read.
        /// </summary>
        public static long LoadIsCreateReportSetting()
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return -1;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return -1;
                }

                string settingData = ini.ReadString("Report", "IsCreateSetting", string.Empty);
                if (string.IsNullOrEmpty(settingData))
                {
                    return -1;
                }

                return MyConvert.ToLong(settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return -1;
            }
        }


        /**********************************************************************************************
        * 热键配置
        **********************************************************************************************/
        public static HotkeySetting LoadHotkeySetting()
        {
            // Reads User/Hotkey as a single JSON object rather than a list. Callers get null when
            // no hotkeys have been saved yet, so they need their own handling for that case.
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return null;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return null;
                }

                string settingData = ini.ReadString("User", "Hotkey", string.Empty);
                if (string.IsNullOrEmpty(settingData))
                {
                    return null;
                }

                return JsonHelper.Deserialize<HotkeySetting>(settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Serialises the whole HotkeySetting object into User/Hotkey. Any failure is only logged,
        /// so callers get no signal that the save did not happen.
        /// </summary>
        public static void SaveHotkeySetting(HotkeySetting aValue)
        {
            try
            {
                string settingPath = ReportConfig.SettingFilePath;
                if (string.IsNullOrEmpty(settingPath))
                {
                    return;
                }
                IniFileHelper ini = new IniFileHelper(settingPath);
                if (ini == null)
                {
                    return;
                }
                string settingData = JsonHelper.SerializeObject(aValue);
                ini.WriteString("User", "Hotkey", settingData);
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }



    }

}
