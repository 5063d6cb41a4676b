/*
 * Forwards the control's reset button click to its view model so the game points are reset.
 */
using Quizbuzzer.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Quizbuzzer
{
	/// <summary>
	/// Interaktionslogik für GameEnd.xaml
	/// </summary>
	public partial class GameEnd : UserControl
	{
		public GameEnd()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Needs DataContext to be a GameEndViewModel, or the cast throws.
		/// </summary>
		private void btn_ResetPoints(object sender, RoutedEventArgs e)
		{
			((GameEndViewModel)DataContext).ResetGamePoints();
		}
	}
}
