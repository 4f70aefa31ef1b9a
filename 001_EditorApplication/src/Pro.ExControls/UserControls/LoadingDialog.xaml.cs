using System.Windows.Input;

namespace Pro.ExControls.UserControls{public partial class LoadingDialog{public LoadingDialog(){InitializeComponent();}public string Title{get{return Loading_Title.Content.ToString();}set{Loading_Title.Content=value;}}private void LoadingDialog_MouseLeftButtonDown(object sender,MouseButtonEventArgs e) {DragMove();}}}
