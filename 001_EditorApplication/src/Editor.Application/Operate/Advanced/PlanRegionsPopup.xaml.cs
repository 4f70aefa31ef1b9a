/*
 * Code-behind for a user control that only loads its XAML-defined layout and adds no logic of its
 * own.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace Editor.Application.Operate.Advanced
{
	/// <summary>
	/// PlanRegionsPopup.xaml 的交互逻辑
	/// </summary>
	public partial class PlanRegionsPopup : UserControl
	{
		public PlanRegionsPopup()
		{	
			this.InitializeComponent();
		}
	}
}
