using System.Windows;
using Pro.Common.ExAttachedProperty;
namespace Pro.ExControls.Windows{
public class PopupWindow:Window {
#region Property
public static readonly DependencyProperty IconVisiblityProperty = DependencyProperty.Register("IsIconVisiblity", typeof(Visibility), typeof(PopupWindow), new PropertyMetadata(Visibility.Collapsed));
public static readonly DependencyProperty MinVisiblityProperty = DependencyProperty.Register("IsMinVisiblity", typeof(Visibility), typeof(PopupWindow), new PropertyMetadata(Visibility.Collapsed));
public static readonly DependencyProperty MaxVisiblityProperty = DependencyProperty.Register("IsMaxVisiblity", typeof(Visibility), typeof(PopupWindow), new PropertyMetadata(Visibility.Collapsed));
public static readonly DependencyProperty CloseVisiblityProperty = DependencyProperty.Register("IsCloseVisiblity", typeof(Visibility), typeof(PopupWindow), new PropertyMetadata(Visibility.Visible));
public Visibility IconVisiblity{get{return (Visibility)GetValue(IconVisiblityProperty);}set{SetValue(IconVisiblityProperty,value);}}
public Visibility MinVisiblity{get{return (Visibility)GetValue(MinVisiblityProperty);}set{SetValue(MinVisiblityProperty,value);}}
public Visibility MaxVisiblity{get{return (Visibility)GetValue(MaxVisiblityProperty);}set{SetValue(MaxVisiblityProperty,value);}}
public Visibility CloseVisiblity{get{return (Visibility)GetValue(CloseVisiblityProperty);}set{SetValue(CloseVisiblityProperty,value);}}
#endregion
static PopupWindow() {DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupWindow),new FrameworkPropertyMetadata(typeof(PopupWindow)));}
public bool? ShowDialog() {Window window=null;var bHasWindowBackEffect=false;try{
if(Owner==null){window=Application.Current.MainWindow;
}else{window=Owner;
}if(window!=null&&!ExWindow.GetIsBackground(window)){ExWindow.SetIsBackground(window,true);bHasWindowBackEffect=true;}
return base.ShowDialog();
}finally{if(window!=null){if(bHasWindowBackEffect){ExWindow.SetIsBackground(window,false);bHasWindowBackEffect=false;}}}}
public bool? ShowDialog2() {return base.ShowDialog();}
public bool? ShowDialog(bool IsGray=true) {bool? result;
if(IsGray==true){Window window=null;
try{if(Owner==null){window=Application.Current.MainWindow;}else{window=Owner;}if(window!=null){ExWindow.SetIsBackground(window,true);}result=base.ShowDialog();
}finally{if(window!=null){ExWindow.SetIsBackground(window,false);}}
}else{return base.ShowDialog();}
	return result;
}
} }
