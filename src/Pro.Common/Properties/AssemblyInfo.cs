using System.Windows;

// default styles of the Pro.ExControls windows live in Themes/Generic.xaml
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
