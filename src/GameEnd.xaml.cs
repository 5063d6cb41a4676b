using System.Windows.Controls;

namespace Quizbuzzer
{
	/// <summary>
	/// Interaktionslogik für GameEnd.xaml
	/// </summary>
	public partial class GameEnd : UserControl
	{
		/// <summary>
		/// InitializeComponent loads the XAML; named elements stay null until it runs.
		/// </summary>
		public GameEnd()
		{
			InitializeComponent();
		}
	}
}
