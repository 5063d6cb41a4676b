/*
 * A user control that exposes a shape geometry, a clip geometry, a stroke thickness and a pulsing
 * flag as dependency properties, so each can be set or bound from XAML and styles.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Quizbuzzer
{
	/// <summary>
	/// Interaktionslogik für GameStateGraphic.xaml
	/// </summary>
	public partial class GameStateGraphic : UserControl
	{
		/// <summary>
		/// These wrappers only call GetValue and SetValue; WPF bindings and XAML set the values
		/// directly, so logic added here would not run for them.
		/// </summary>
		public Geometry Geometry
		{
			get => (Geometry)GetValue(GeometryProperty);
			set => SetValue(GeometryProperty, value);
		}

		public Geometry ClipGeometry
		{
			get => (Geometry)GetValue(ClipGeometryProperty);
			set => SetValue(ClipGeometryProperty, value);
		}

		public double StrokeThickness
		{
			get => (double)GetValue(StrokeThicknessProperty);
			set => SetValue(StrokeThicknessProperty, value);
		}

		public bool Pulsing
		{
			get => (bool)GetValue(PulsingProperty);
			set => SetValue(PulsingProperty, value);
		}

		/// <summary>
		/// Registered without PropertyMetadata, so the defaults are null for both geometries, 0.0
		/// for StrokeThickness and false for Pulsing.
		/// </summary>
		public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
			"Geometry",
			typeof(Geometry),
			typeof(GameStateGraphic));

		public static readonly DependencyProperty ClipGeometryProperty = DependencyProperty.Register(
			"ClipGeometry",
			typeof(Geometry),
			typeof(GameStateGraphic));

		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
			"StrokeThickness",
			typeof(double),
			typeof(GameStateGraphic));

		public static readonly DependencyProperty PulsingProperty = DependencyProperty.Register(
			"Pulsing",
			typeof(bool),
			typeof(GameStateGraphic));

		public GameStateGraphic()
		{
			InitializeComponent();
		}
	}
}
