// STAND-IN for the 360 API client's FengWu (凤舞) request types (see README: stubs/Pro.QH360API).
// The editor keeps a FengWu ad's content as a JSON list of one of these types (MFengWu.Content).
using System.Collections.Generic;

namespace Pro.QH360API.Model.Request.FengWuRequest
{
    /// <summary>
    /// 橱窗: 一个商品
    /// </summary>
    public class WindowsType
    {
        public string title { get; set; }

        public string description { get; set; }

        public string url { get; set; }

        /// <summary>
        /// 图片文件(凤舞图片目录下)
        /// </summary>
        public string image { get; set; }
    }

    /// <summary>
    /// 导航: 一组标题与链接
    /// </summary>
    public class GuidesType
    {
        public string title { get; set; }

        public List<LinksType> links { get; set; } = new List<LinksType>();
    }

    /// <summary>
    /// 链接
    /// </summary>
    public class LinksType
    {
        public string text { get; set; }

        public string url { get; set; }
    }

    /// <summary>
    /// 列表: 一项
    /// </summary>
    public class ListsType
    {
        public string title { get; set; }

        public string description { get; set; }

        public string url { get; set; }

        public string text { get; set; }

        public string clicktitle { get; set; }
    }
}
