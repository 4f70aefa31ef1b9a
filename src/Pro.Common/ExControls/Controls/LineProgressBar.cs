using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    /// <summary>
    /// 加载中的细线进度条(不定进度)
    /// </summary>
    public class LineProgressBar : ProgressBar
    {
        public LineProgressBar()
        {
            IsIndeterminate = true;
            Height = 4;
        }
    }
}
