namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 导航栏(账户 › 计划 › 推广组)的当前位置
    /// </summary>
    public class NavigateBarModel
    {
        public string AccountName { get; set; }

        public long AccountUUID { get; set; }

        public string PlanName { get; set; }

        public long PlanUUID { get; set; }

        public string GroupName { get; set; }

        public long GroupUUID { get; set; }
    }
}
