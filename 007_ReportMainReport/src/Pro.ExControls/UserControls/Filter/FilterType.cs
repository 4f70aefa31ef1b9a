

/*
 * Lists the filter kinds: none, a label filter, or a text filter.
 */
namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// 筛选类型
    /// </summary>
    public enum FilterType
    {
        None,
        FilterLabel,
        FilterText
       
    }
}
