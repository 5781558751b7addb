/*
 * Title-format input control that keeps a Text dependency property and its inner text box in step.
 * Setting Text fires the property callback, which raises the bubbling TextChanged routed event.
 * The control's own handler then copies Text into the text box, and edits in the text box write
 * back to Text. The round trip stops because the callback runs only when the value actually
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NicoHeehaw.Framework.Manager;

namespace NicoHeehaw.View.Controls
{
	/// <summary>
	/// InputTitleFmt.xaml の相互作用ロジック
	/// </summary>
	public partial class InputTitleFmt : UserControl
	{
		public InputTitleFmt()
		{
			InitializeComponent();

			TextChanged += InputTitleFmt_TextChanged;
			// The default empty value fires no change callback, so the text box is filled once
			// here.
			UpdateText();
		}

		private void InputTitleFmt_TextChanged(object sender, RoutedPropertyChangedEventArgs<String> e)
		{
			UpdateText();
		}

		private void UpdateText()
		{
			this.txtText.Text = Text;
		}




		private void Button_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Resets Text to the default format held in the settings, which also refreshes the
			// text box through TextChanged.
			Text = SettingManager.NicoHeehaw.Niconico.TitleFmtDefault;
		}

		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			Text = txtText.Text;
		}

		#region Text

		public String Text
		{
			get { return (String)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(String), typeof(InputTitleFmt), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

		private static void OnTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var arg = new RoutedPropertyChangedEventArgs<String>((String)args.OldValue, (String)args.NewValue, TextChangedEvent);
			var src = (InputTitleFmt)obj;
			src.OnTextChanged(arg);
		}

		public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<String>), typeof(InputTitleFmt));

		public event RoutedPropertyChangedEventHandler<String> TextChanged { add { AddHandler(TextChangedEvent, value); } remove { RemoveHandler(TextChangedEvent, value); } }

		protected virtual void OnTextChanged(RoutedPropertyChangedEventArgs<String> args)
		{
			RaiseEvent(args);
		}


		#endregion

	}
}
