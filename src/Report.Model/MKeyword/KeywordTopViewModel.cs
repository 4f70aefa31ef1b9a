namespace Report.Model.MKeyword
{
    /// <summary>
    /// 消费排行的关键词(一段日期内的合计)
    /// </summary>
    public class KeywordTopViewModel : MKeyword
    {
    }
}
