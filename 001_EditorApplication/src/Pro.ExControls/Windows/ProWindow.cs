using System.Windows;
using Pro.Common.ExAttachedProperty;
using Pro.Common.ExControls.Windows;
using Pro.ExControls.Controls;
using System.Windows.Controls;
namespace Pro.ExControls.Windows{public class ProWindow:CommonWindow {
#region 属性

public static readonly DependencyProperty MinVisiblityProperty=DependencyProperty.Register("IsMinVisiblity",typeof(Visibility),typeof(ProWindow),new PropertyMetadata(Visibility.Visible));
public static readonly DependencyProperty MaxVisiblityProperty=DependencyProperty.Register("IsMaxVisiblity",typeof(Visibility),typeof(ProWindow),new PropertyMetadata(Visibility.Visible));
public static readonly DependencyProperty CloseVisiblityProperty=DependencyProperty.Register("IsCloseVisiblity",typeof(Visibility),typeof(ProWindow),new PropertyMetadata(Visibility.Visible));
public static readonly DependencyProperty IconVisiblityProperty=DependencyProperty.Register("IsIconVisiblity",typeof(Visibility),typeof(ProWindow),new PropertyMetadata(Visibility.Collapsed));
public static readonly DependencyProperty HeaderHeightProperty=DependencyProperty.Register("HeaderHeight",typeof(double),typeof(ProWindow),new PropertyMetadata(0.0));
#endregion
static ProWindow() {DefaultStyleKeyProperty.OverrideMetadata(typeof(ProWindow),new FrameworkPropertyMetadata(typeof(ProWindow)));}

public Visibility MinVisiblity{get{return (Visibility)GetValue(MinVisiblityProperty);}set{SetValue(MinVisiblityProperty,value);}}
public Visibility MaxVisiblity{get{return (Visibility)GetValue(MaxVisiblityProperty);}set{SetValue(MaxVisiblityProperty,value);}}
public Visibility CloseVisiblity{get{return (Visibility)GetValue(CloseVisiblityProperty);}set{SetValue(CloseVisiblityProperty,value);}}
public Visibility IconVisiblity{get{return (Visibility)GetValue(IconVisiblityProperty);}set{SetValue(IconVisiblityProperty,value);}}
public double HeaderHeight{get{return (double)GetValue(HeaderHeightProperty);}set{SetValue(HeaderHeightProperty,value);}}

private Grid windowLayer;public override Grid WindowLayer{get{return windowLayer;}}private const string WindowLayerPartName="PART_Window_Layer";public override void OnApplyTemplate() {base.OnApplyTemplate();try{windowLayer=(Grid)GetTemplateChild(WindowLayerPartName);}catch(System.Exception ex){Pro.ExControls.Log.ExLog.Log.Print.Error(ex);}}}}
