/*
 * Edits one decimal Value through a text box, shown in the unit picked by Type: seconds and
 * percent are converted for display, and other types show Value unchanged. Each dependency
 * property's change callback re-raises the change as a bubbling routed event, and the control
 * listens to its own events to redraw. ValueChanged rewrites the text, and TypeChanged rewrites
 * the unit label and then the text. Typing goes the other way: an integer is parsed and scaled
 * back into Value, with _showingValue stopping the redraw from feeding back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Controls
{
	/// <summary>
	/// InputCommon.xaml の相互作用ロジック
	/// </summary>
	public partial class InputCommon : UserControl
	{
		#region プロパティ
		/// <summary>
		/// Holds the stored number, not the shown one: with Type 秒 it is in milliseconds, and with
		/// パーセント it is a fraction where 1 means 100%.
		/// </summary>
		public decimal Value
		{
			get { return (decimal)GetValue( ValueProperty ); }
			set { SetValue( ValueProperty, value ); }
		}
		// Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( nameof( Value ), typeof( decimal ), typeof( InputCommon ), new FrameworkPropertyMetadata( 0M, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged ) );

		/// <summary>
		/// WPF runs this only when the stored value really changes, so assigning an equal number
		/// raises no ValueChanged and causes no redraw.
		/// </summary>
		private static void OnValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			var src = (InputCommon)obj;
			var newArgs = new RoutedPropertyChangedEventArgs<decimal>( (decimal)( args.OldValue ), (decimal)( args.NewValue ), ValueChangedEvent );
			src.OnValueChanged( newArgs );
		}
		// イベント関連
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent( "ValueChanged", RoutingStrategy.Bubble, typeof( RoutedPropertyChangedEventHandler<decimal> ), typeof( InputCommon ) );

		public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
		{
			add { AddHandler( ValueChangedEvent, value ); }
			remove { RemoveHandler( ValueChangedEvent, value ); }
		}
		protected virtual void OnValueChanged( RoutedPropertyChangedEventArgs<decimal> args )
		{
			RaiseEvent( args );
		}
		#endregion
		#region プロパティ
		public InputCommonType Type
		{
			get { return (InputCommonType)GetValue( TypeProperty ); }
			set { SetValue( TypeProperty, value ); }
		}
		// Using a DependencyProperty as the backing store for Type.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty TypeProperty = DependencyProperty.Register( nameof( Type ), typeof( InputCommonType ), typeof( InputCommon ), new FrameworkPropertyMetadata( InputCommonType.秒, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTypeChanged ) );

		private static void OnTypeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			var src = (InputCommon)obj;
			var newArgs = new RoutedPropertyChangedEventArgs<InputCommonType>( (InputCommonType)( args.OldValue ), (InputCommonType)( args.NewValue ), TypeChangedEvent );
			src.OnTypeChanged( newArgs );
		}
		// イベント関連
		public static readonly RoutedEvent TypeChangedEvent = EventManager.RegisterRoutedEvent( "TypeChanged", RoutingStrategy.Bubble, typeof( RoutedPropertyChangedEventHandler<InputCommonType> ), typeof( InputCommon ) );

		public event RoutedPropertyChangedEventHandler<InputCommonType> TypeChanged
		{
			add { AddHandler( TypeChangedEvent, value ); }
			remove { RemoveHandler( TypeChangedEvent, value ); }
		}
		protected virtual void OnTypeChanged( RoutedPropertyChangedEventArgs<InputCommonType> args )
		{
			RaiseEvent( args );
		}
		#endregion

		#region Function
		public InputCommon()
		{
			InitializeComponent();

			//イベント設定
			this.ValueChanged += InputCommon_ValueChanged;
			// Called by hand because the default 0 is never set, so no change event would fill the
			// box at start.
			InputCommon_ValueChanged( null, null );

			this.TypeChanged += InputCommon_TypeChanged;
			// Its handler also redraws the value, so the text is written once more here in the
			// current unit.
			InputCommon_TypeChanged( null, null );
		}
		#endregion

		// Set while the text shows Value, so that text is not written back over it.
		bool _showingValue;
		private void InputCommon_ValueChanged( object sender, RoutedPropertyChangedEventArgs<decimal> e )
		{
			_showingValue = true;
			switch( Type )
			{
				case InputCommonType.秒:
					// The cast truncates toward zero, so 2500 shows 2 and -1500 shows -1; a
					// quotient beyond the int range throws OverflowException.
					txtValue.Text = ( (int)( Value / 1000 ) ).ToString();
					break;
				case InputCommonType.パーセント:
					// 0.255 shows 25, so fractions of a percent are not displayed.
					txtValue.Text = ( (int)( Value * 100 ) ).ToString();
					break;
				default:
					// ミリ秒, 文字 and any other type show the full decimal, fraction digits included.
					txtValue.Text = Value.ToString();
					break;
			}
			_showingValue = false;
		}
		private void InputCommon_TypeChanged( object sender, RoutedPropertyChangedEventArgs<InputCommonType> e )
		{
			switch( Type )
			{
				case InputCommonType.秒:
					lblType.Text = "秒";
					break;
				case InputCommonType.ミリ秒:
					lblType.Text = "ミリ秒";
					break;
				case InputCommonType.パーセント:
					lblType.Text = "％";
					break;
				case InputCommonType.文字:
					lblType.Text = "文字";
					break;
				default:
					// Any enum value outside these four throws before the number is redrawn.
					throw new Exception();
			}
			// Needed because the shown number depends on Type: Value 2500 reads 2 as 秒 but 2500 as
			// ミリ秒.
			InputCommon_ValueChanged( null, null );
		}
		/// <summary>
		/// Text that is not an integer leaves Value unchanged. Writing Value raises ValueChanged,
		/// which rewrites the text with the same integer. Text shown for a Value, such as 2 for
		/// 2500 ms, leaves that Value as it is.
		/// </summary>
		private void txtValue_TextChanged( object sender, TextChangedEventArgs e )
		{
			int v = 0;
			if( !_showingValue && int.TryParse( txtValue.Text, out v ) )
			{
				switch( Type )
				{
					case InputCommonType.秒:
						// Typed 3 becomes 3000, turning seconds back into milliseconds.
						Value = v * 1000;
						break;
					case InputCommonType.パーセント:
						// Decimal division keeps the fraction, so 25 becomes 0.25.
						Value = v / 100M;
						break;
					default:
						Value = v;
						break;
				}
			}
		}
	}
}
