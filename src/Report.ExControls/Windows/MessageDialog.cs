namespace Report.ExControls.Windows
{
    /// <summary>
    /// 提示框: the report module's name for the one Pro.ExControls.Windows.MessageDialog (its Show overloads)
    /// </summary>
    public class MessageDialog : Pro.ExControls.Windows.MessageDialog
    {
    }
}
