/*
 * Lets the user pick a font family, size and bold flag, previewed live on lblSample. Each of the
 * three dependency properties re-raises its change as a bubbling routed event. The control listens
 * to its own events, so any change, whether bound or chosen, calls UpdateSample. btnChange_Click
 * opens a Windows Forms FontDialog seeded from the properties and, on OK, writes the result back
 * through the same properties, so the preview and two-way bindings follow. Both WPF and Windows
 * Forms are imported, which is why UserControl and the font-style types carry full names or
 * aliases.
 */
using NicoHeehaw.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using WpfFontStyle = System.Windows.FontStyle;
using FormFontStyle = System.Drawing.FontStyle;

namespace NicoHeehaw.View.Controls
{
	/// <summary>
	/// InputFont.xaml の相互作用ロジック
	/// </summary>
	public partial class InputFont : System.Windows.Controls.UserControl
	{
		#region プロパティ
		private WpfFontStyle FontStyle { get; set; }
		private System.Windows.FontStretch FontStretch { get; set; }
		private System.Windows.Media.FontFamily FontFamily { get; set; }

		//サイズ
		public float FontSize
		{
			// Declaring FontSize here hides the inherited Control.FontSize, so code holding an
			// InputFont reads this float; lblSample gets its size through UpdateSample.
			get { return (float)GetValue( FontSizeProperty ); }
			set { SetValue( FontSizeProperty, value ); }
		}
		/// <summary>
		/// The default of 20 is in device-independent units, which the dialog shows as 15 points
		/// (20 × 72 / 96).
		/// </summary>
		public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register( nameof( FontSize ), typeof( float ), typeof( InputFont ), new FrameworkPropertyMetadata( 20f, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFontSizeChanged ) );

		private static void OnFontSizeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			var src = (InputFont)obj;
			var newArgs = new RoutedPropertyChangedEventArgs<float>( (float)( args.OldValue ), (float)( args.NewValue ), FontSizeChangedEvent );
			src.OnFontSizeChanged( newArgs );
		}
		public static readonly RoutedEvent FontSizeChangedEvent = EventManager.RegisterRoutedEvent( "FontSizeChanged", RoutingStrategy.Bubble, typeof( RoutedPropertyChangedEventHandler<float> ), typeof( InputFont ) );

		///フォントサイズが、変わった
		public event RoutedPropertyChangedEventHandler<float> FontSizeChanged
		{
			add { AddHandler( FontSizeChangedEvent, value ); }
			remove { RemoveHandler( FontSizeChangedEvent, value ); }
		}
		protected virtual void OnFontSizeChanged( RoutedPropertyChangedEventArgs<float> args )
		{
			RaiseEvent( args );
		}



		//-------------------------------


		//Fontフォント名
		public string FontFamilyName
		{
			get { return (string)GetValue( FontFamilyNameProperty ); }
			set { SetValue( FontFamilyNameProperty, value ); }
		}
		/// <summary>
		/// The name is passed unchanged both to the dialog's System.Drawing.Font and to the
		/// preview's WPF FontFamily.
		/// </summary>
		public static readonly DependencyProperty FontFamilyNameProperty = DependencyProperty.Register( nameof( FontFamilyName ), typeof( string ), typeof( InputFont ), new FrameworkPropertyMetadata( "ＭＳ ゴシック", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFontFamilyNameChanged ) );

		private static void OnFontFamilyNameChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			var src = (InputFont)obj;
			var newArgs = new RoutedPropertyChangedEventArgs<string>( (string)( args.OldValue ), (string)( args.NewValue ), FontFamilyNameChangedEvent );
			src.OnFontFamilyNameChanged( newArgs );
		}
		public static readonly RoutedEvent FontFamilyNameChangedEvent = EventManager.RegisterRoutedEvent( "FontFamilyNameChanged", RoutingStrategy.Bubble, typeof( RoutedPropertyChangedEventHandler<string> ), typeof( InputFont ) );

		///フォント名が、変わった
		public event RoutedPropertyChangedEventHandler<string> FontFamilyNameChanged
		{
			add { AddHandler( FontFamilyNameChangedEvent, value ); }
			remove { RemoveHandler( FontFamilyNameChangedEvent, value ); }
		}
		protected virtual void OnFontFamilyNameChanged( RoutedPropertyChangedEventArgs<string> args )
		{
			RaiseEvent( args );
		}
		#endregion
		#region プロパティ
		//FOnt太字かどうか
		public bool FontBold
		{
			get { return (bool)GetValue( FontBoldProperty ); }
			set { SetValue( FontBoldProperty, value ); }
		}
		/// <summary>
		/// Defaults to true, so the preview starts bold.
		/// </summary>
		public static readonly DependencyProperty FontBoldProperty = DependencyProperty.Register( nameof( FontBold ), typeof( bool ), typeof( InputFont ), new FrameworkPropertyMetadata( true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFontBoldChanged ) );

		private static void OnFontBoldChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			var src = (InputFont)obj;
			var newArgs = new RoutedPropertyChangedEventArgs<bool>( (bool)( args.OldValue ), (bool)( args.NewValue ), FontBoldChangedEvent );
			src.OnFontBoldChanged( newArgs );
		}
		public static readonly RoutedEvent FontBoldChangedEvent = EventManager.RegisterRoutedEvent( "FontBoldChanged", RoutingStrategy.Bubble, typeof( RoutedPropertyChangedEventHandler<bool> ), typeof( InputFont ) );

		///太字が、変わった
		public event RoutedPropertyChangedEventHandler<bool> FontBoldChanged
		{
			add { AddHandler( FontBoldChangedEvent, value ); }
			remove { RemoveHandler( FontBoldChangedEvent, value ); }
		}
		protected virtual void OnFontBoldChanged( RoutedPropertyChangedEventArgs<bool> args )
		{
			RaiseEvent( args );
		}

		#endregion

		#region Function
		public InputFont()
		{
			InitializeComponent();

			// Handlers are attached first so that later changes keep the preview in step; the
			// direct call covers the defaults, which raise no change events.
			this.FontFamilyNameChanged += InputFont_FontFamilyNameChanged;
			this.FontSizeChanged += InputFont_FontSizeChanged;
			this.FontBoldChanged += InputFont_FontBoldChanged;

			UpdateSample();
		}
		#endregion

		/// <summary>
		/// Bridges WPF and Windows Forms: the current settings are turned into a
		/// System.Drawing.Font to seed the dialog, and the chosen font is copied back. FontSize is
		/// in WPF's device-independent units (1/96 inch) and the dialog's size in points (1/72 inch).
		/// </summary>
		private void btnChange_Click( object sender, RoutedEventArgs e )
		{
			// Both the dialog and the seed font are disposed when the block ends, so the chosen
			// values are copied out inside it; a FontSize of 20 seeds the dialog at 15 points.
			using( var dlg = new FontDialog() )
			using( var f = new System.Drawing.Font( FontFamilyName, FontSize * 72 / 96, FontBold ? FormFontStyle.Bold : FormFontStyle.Regular ) )
			{
				dlg.Font = f;
				// Limits are in points: 9 pt comes back as 12 and 72 pt as 96 device-independent
				// units.
				dlg.MaxSize = 72;
				dlg.MinSize = 9;
				// The dialog refuses names that are not installed fonts.
				dlg.FontMustExist = true;
				dlg.ShowColor = false;
				// Effects can be picked, but only family, size and bold are copied back below, so
				// underline, strikeout and italic are dropped.
				dlg.ShowEffects = true;
				dlg.ShowHelp = true;
				dlg.ShowApply = true;
				//文字コードは、日本語でうごかしてるので１５６まで表示してしまうので、無効にしておく
				dlg.ScriptsOnly = true;
				dlg.FixedPitchOnly = false;

				// Cancel leaves all three properties as they were.
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					FontFamilyName = dlg.Font.FontFamily.Name;
					// SizeInPoints is in points whatever unit the font uses; 12 pt becomes 16 and
					// 10.5 pt becomes 14.
					FontSize = dlg.Font.SizeInPoints * 96 / 72;
					// Each assignment that changes a value raises its own event, so UpdateSample
					// may run up to three times.
					FontBold = dlg.Font.Bold;
				}
			}
		}

		//-----

		private void InputFont_FontSizeChanged( object sender, RoutedPropertyChangedEventArgs<float> e )
		{
			UpdateSample();
		}
		private void InputFont_FontFamilyNameChanged( object sender, RoutedPropertyChangedEventArgs<string> e )
		{
			UpdateSample();
		}
		private void InputFont_FontBoldChanged( object sender, RoutedPropertyChangedEventArgs<bool> e )
		{
			UpdateSample();
		}

		/// <summary>
		/// Reads all three properties each time, so whichever one changed, the preview shows the
		/// full current setting.
		/// </summary>
		private void UpdateSample()
		{
			lblSample.FontFamily = new System.Windows.Media.FontFamily( FontFamilyName );
			lblSample.FontSize = FontSize;
			lblSample.FontWeight = FontBold ? FontWeights.Bold : FontWeights.Regular;
		}
	}
}
