namespace Report.Model.Setting
{
    /// <summary>
    /// 账户备注设置(设置文件 [User] RemarkSetting; 报告模块中没有编辑它的界面)
    /// </summary>
    public class RemarkSetting
    {
    }

    /// <summary>
    /// 热键设置(设置文件 [User] Hotkey; 报告模块中没有编辑它的界面)
    /// </summary>
    public class HotkeySetting
    {
    }
}
