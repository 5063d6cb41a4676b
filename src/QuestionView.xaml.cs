using System.Windows.Controls;

namespace Quizbuzzer
{
	/// <summary>
	/// Interaktionslogik für QuestionView.xaml
	/// </summary>
	public partial class QuestionView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads the XAML; named elements stay null until it runs.
		/// </summary>
		public QuestionView()
		{
			InitializeComponent();
		}
	}
}
