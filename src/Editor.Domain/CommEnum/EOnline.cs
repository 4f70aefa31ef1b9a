using Pro.Common;

namespace Editor.Domain.CommEnum
{
    /// <summary>
    /// 导入来源: CSV 文件 / 另一账户的计划
    /// </summary>
    public enum EImportType
    {
        Csv = 0,
        Plan = 1
    }

    /// <summary>
    /// 导出的详细程度: 精简 / 基础 / 全部
    /// </summary>
    public enum EExportSelectType
    {
        Small,
        Base,
        All
    }

    /// <summary>
    /// 上传向导的步骤
    /// </summary>
    public enum EUploadStep
    {
        Select,
        Check,
        Work
    }

    /// <summary>
    /// 上传的数据类型(按上传顺序)
    /// </summary>
    public enum EUploadDataType
    {
        [AttachBinderData("账户")]
        Account = 0,

        [AttachBinderData("计划")]
        Plan = 1,

        [AttachBinderData("推广组")]
        Group = 2,

        [AttachBinderData("关键词")]
        Keyword = 3,

        [AttachBinderData("创意")]
        Idea = 4,

        [AttachBinderData("子链")]
        Sublink = 5,

        [AttachBinderData("电话")]
        Phone = 6,

        [AttachBinderData("凤舞")]
        FengWu = 7
    }

    /// <summary>
    /// 上传消息类型
    /// </summary>
    public enum EUploadMessageCodeType
    {
        [AttachBinderData("上传完成")]
        Complate,

        [AttachBinderData("上传未全部完成, 请查看失败信息")]
        Erro
    }

    /// <summary>
    /// 下载方式: 所有计划(下载基础数据后重新打开账户) / 所选计划(更新后刷新中间区域)
    /// </summary>
    public enum DownloadType
    {
        AllPlan = 0,
        Plan = 1
    }

    /// <summary>
    /// 下载进度的步骤
    /// </summary>
    public enum DownloadReportValueStep
    {
        [AttachBinderData("登录")]
        Login,

        [AttachBinderData("下载账户")]
        Account,

        [AttachBinderData("下载计划")]
        Plan,

        [AttachBinderData("下载推广组")]
        Group,

        [AttachBinderData("下载关键词")]
        Keyword,

        [AttachBinderData("下载创意")]
        Idea,

        [AttachBinderData("下载子链")]
        Sublink,

        [AttachBinderData("下载电话")]
        Phone,

        [AttachBinderData("下载凤舞")]
        FengWu,

        [AttachBinderData("完成")]
        Complete
    }

    /// <summary>
    /// 计划是否已下载到本地
    /// </summary>
    public enum EPlanDownloadStatus
    {
        [AttachBinderData("未下载")]
        Weizaishang,

        [AttachBinderData("已下载")]
        Yizaishang
    }
}
