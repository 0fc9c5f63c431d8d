/*
 * Defines a toggle button whose look is driven by dependency properties for corner radius, inner
 * and outer borders, glow, and highlight margin, brightness and template. The static constructor
 * registers every property and points the default style key at XSButton. Setting HighlightStyle
 * replaces the button's whole Style with a resource keyed by the control's type and the enum
 * value's name. The instance constructor sets Elliptical, so that lookup already runs when the
 * button is created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CustomControls
{
	public class XSButton : System.Windows.Controls.Primitives.ToggleButton
	{
		public static readonly DependencyProperty CornerRadiusProperty;
		public static readonly DependencyProperty OuterBorderBrushProperty;
		public static readonly DependencyProperty OuterBorderThicknessProperty;
		public static readonly DependencyProperty InnerBorderBrushProperty;
		public static readonly DependencyProperty InnerBorderThicknessProperty;
		public static readonly DependencyProperty GlowColorProperty;
		public static readonly DependencyProperty HighlightAppearanceProperty;
		public static readonly DependencyProperty HighlightMarginProperty;
		public static readonly DependencyProperty HighlightBrightnessProperty;
		public static readonly DependencyProperty HighlightStyleProperty;

		#region properties

		public Brush GlowColor
		{
			get { return (Brush)GetValue(GlowColorProperty); }
			set { SetValue(GlowColorProperty, value); }
		}

		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		public Brush OuterBorderBrush
		{
			get { return (Brush)GetValue(OuterBorderBrushProperty); }
			set { SetValue(OuterBorderBrushProperty, value); }
		}

		public Thickness OuterBorderThickness
		{
			get { return (Thickness)GetValue(OuterBorderThicknessProperty); }
			set { SetValue(OuterBorderThicknessProperty, value); }
		}

		public Brush InnerBorderBrush
		{
			get { return (Brush)GetValue(InnerBorderBrushProperty); }
			set { SetValue(InnerBorderBrushProperty, value); }
		}

		public Thickness InnerBorderThickness
		{
			get { return (Thickness)GetValue(InnerBorderThicknessProperty); }
			set { SetValue(InnerBorderThicknessProperty, value); }
		}

		internal ControlTemplate HighlightAppearance
		{
			get { return (ControlTemplate)GetValue(HighlightAppearanceProperty); }
			set { SetValue(HighlightAppearanceProperty, value); }
		}

		public Thickness HighlightMargin
		{
			get { return (Thickness)GetValue(HighlightMarginProperty); }
			set { SetValue(HighlightMarginProperty, value); }
		}

		public byte HighlightBrightness
		{
			get { return (byte)GetValue(HighlightBrightnessProperty); }
			set { SetValue(HighlightBrightnessProperty, value); }
		}

		public Highlight HighlightStyle
		{
			get { return (Highlight)GetValue(HighlightStyleProperty); }
			set { SetValue(HighlightStyleProperty, value); }
		}

		#endregion

		static XSButton()
		{
			// AddOwner reuses Border's CornerRadius property, including its metadata and default,
			// rather than registering a new one.
			CornerRadiusProperty = Border.CornerRadiusProperty.AddOwner(typeof(XSButton));
			OuterBorderBrushProperty = DependencyProperty.Register("OuterBorderBrush", typeof(Brush), typeof(XSButton));
			OuterBorderThicknessProperty = DependencyProperty.Register("OuterBorderThickness", typeof(Thickness), typeof(XSButton));
			InnerBorderBrushProperty = DependencyProperty.Register("InnerBorderBrush", typeof(Brush), typeof(XSButton));
			InnerBorderThicknessProperty = DependencyProperty.Register("InnerBorderThickness", typeof(Thickness), typeof(XSButton));
			GlowColorProperty = DependencyProperty.Register("GlowColor", typeof(Brush), typeof(XSButton));
			HighlightAppearanceProperty = DependencyProperty.Register("HighlightAppearance", typeof(ControlTemplate), typeof(XSButton));
			HighlightMarginProperty = DependencyProperty.Register("HighlightMargin", typeof(Thickness), typeof(XSButton));
			// Registered without metadata, so the default is 0; the byte type keeps values within
			// 0 to 255.
			HighlightBrightnessProperty = DependencyProperty.Register("HighlightBrightness", typeof(byte), typeof(XSButton));
			// With no default given, the property starts at Diffuse (the enum's first member), and
			// the callback fires only when the value actually changes.
			HighlightStyleProperty = DependencyProperty.Register("HighlightStyle", typeof(Highlight), typeof(XSButton), new FrameworkPropertyMetadata(OnHighlightStyleChanged));
			// Makes WPF look up the theme style keyed by XSButton instead of inheriting
			// ToggleButton's.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XSButton), new FrameworkPropertyMetadata(typeof(XSButton)));
		}

		private static void OnHighlightStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XSButton control = (XSButton)d;
			Highlight hlight = (Highlight)e.NewValue;
			// The key uses the runtime type, so a subclass needs its own keyed styles; if nothing
			// matches, TryFindResource returns null and Style is set to null.
			control.Style = (Style)control.TryFindResource(new ComponentResourceKey(control.GetType(), hlight.ToString()));
		}

		public XSButton()
		{
			// Elliptical differs from the Diffuse default, so this assignment triggers
			// OnHighlightStyleChanged during construction, before the button has a parent whose
			// resources the lookup could search.
			HighlightStyle = Highlight.Elliptical;
		}
	}
}
