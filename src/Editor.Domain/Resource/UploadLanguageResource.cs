namespace Editor.Domain.Resource
{
    /// <summary>
    /// 上传向导的文字
    /// </summary>
    public static class UploadLanguageResource
    {
        public static string Message8 { get { return "取消"; } }

        public static string Message28 { get { return "没有需要上传的数据"; } }

        public static string Message29 { get { return "提示"; } }

        public static string Message31 { get { return "正在检查数据, 确定要取消吗?"; } }

        public static string Message32 { get { return "提示"; } }

        public static string Message33 { get { return "检查已被终止"; } }

        public static string Message34 { get { return "正在初始化..."; } }

        public static string Message35 { get { return "检查完成"; } }
    }
}
