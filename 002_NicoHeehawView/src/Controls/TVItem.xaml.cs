/*
 * Loads the control's XAML-defined content and adds no logic of its own.
 */
using NicoHeehaw.Framework;
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Controls
{
	/// <summary>
	/// TVItem.xaml の相互作用ロジック
	/// </summary>
	public partial class TVItem : UserControl
	{
		public TVItem()
		{
			InitializeComponent();
		}
	}
}
