/*
 * Code-behind for the FengWu edit panel: its constructor only builds the XAML-defined content. The
 * named children ComboBox_Pause, Button_FengWuEdit, Label_Status and Record_Error are configured
 * and filled by FengWuEditHelper, which receives this control in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.Validation;
using Editor.Domain.EditorDB;
using Editor.Application.Command;
using Editor.Domain.Common;
using Editor.Domain.Common.Conflict;
using Editor.Domain.DataTransfer.Model;
using Editor.Domain.DataTransfer.ViewModel;
using Editor.Domain.SQL.Model;
using SQLHelper;
using System.Windows.Threading;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.DataTransfer;
using System.Windows.Controls.Primitives;
using Pro.GardeLio;
using Editor.Domain.SysEx;
using Pro.Common.WinForm;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;



namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// FengWu_Edit.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuEdit : UserControl
    {
        public FengWuEdit()
        {
            // InitializeComponent has to run before a FengWuEditHelper is built for this control,
            // because the helper's Init reads these children straight away.
            InitializeComponent();
        }
    }
}
