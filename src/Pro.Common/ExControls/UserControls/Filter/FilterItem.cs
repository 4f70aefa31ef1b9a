namespace ExControls.UserControls.Filter
{
    /// <summary>
    /// 过滤器的一项(质量过滤器的星级, 文字过滤器的一个词)
    /// </summary>
    public class FilterItem
    {
        public int Quality { get; set; }

        public object Value { get; set; }

        public string Text { get; set; }

        public bool Check { get; set; }
    }

    /// <summary>
    /// 文字过滤器的符号(包含, 等于 ...)
    /// </summary>
    public class FilterSign
    {
        public string Text { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
