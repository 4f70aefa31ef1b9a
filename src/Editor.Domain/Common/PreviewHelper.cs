using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 创意预览的内容
    /// </summary>
    public class IdeaPreviewModel
    {
        public IdeaPreviewPost Post { get; set; }

        public string Title { get; set; }

        public string Desc1 { get; set; }

        public string Desc2 { get; set; }

        public string VisitUrl { get; set; }

        public string ShowUrl { get; set; }

        public string MobileVisitUrl { get; set; }

        public string MobileShowUrl { get; set; }
    }

    /// <summary>
    /// 创意预览: 标题(蓝色), 描述, 显示URL(绿色); 移动位置用移动显示URL, 左上位置描述合为一行
    /// </summary>
    public static class PreviewHelper
    {
        public static void PreviewIdea(IdeaPreviewModel aModel, TextBlock aTextBlock)
        {
            aTextBlock.Inlines.Clear();
            if (aModel == null) return;
            aTextBlock.Inlines.Add(new Run(aModel.Title) { Foreground = Brushes.Blue, FontWeight = FontWeights.Bold });
            aTextBlock.Inlines.Add(new LineBreak());
            if (aModel.Post == IdeaPreviewPost.PC_LeftTop)
            {
                aTextBlock.Inlines.Add(new Run(aModel.Desc1 + aModel.Desc2));
            }
            else
            {
                aTextBlock.Inlines.Add(new Run(aModel.Desc1));
                aTextBlock.Inlines.Add(new LineBreak());
                aTextBlock.Inlines.Add(new Run(aModel.Desc2));
            }
            aTextBlock.Inlines.Add(new LineBreak());
            string _url = aModel.Post == IdeaPreviewPost.Mobile ? aModel.MobileShowUrl : aModel.ShowUrl;
            aTextBlock.Inlines.Add(new Run(_url) { Foreground = Brushes.Green });
        }
    }
}
