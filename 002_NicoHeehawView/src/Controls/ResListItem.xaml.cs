/*
 * List item that shows a number and a text in the labels lblNo and lblText. No and Text are
 * two-way dependency properties. Each change runs a static callback that raises a bubbling
 * NoChanged or TextChanged routed event, and the handlers attached in the constructor copy the new
 * value into the matching label. Top and Left place the item on a Canvas. Foreground can only be
 * written, and it colours both labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NicoHeehaw.View.Controls
{
	/// <summary>
	/// ResListItem.xaml の相互作用ロジック
	/// </summary>
	public partial class ResListItem : UserControl
	{
		//余白共通
		public double Top { get { return Canvas.GetTop(this); } set { Canvas.SetTop(this, value); } }
		public double Left { get { return Canvas.GetLeft(this); } set { Canvas.SetLeft(this, value); } }

		//サイズ再定義
		public new double Width { get { return base.ActualWidth; } set { base.Width = value; } }
		public new double Height { get { return base.ActualHeight; } set { base.Height = value; } }
		/// <summary>
		/// Reading ActualWidth or ActualHeight through this type throws an exception.
		/// </summary>
		public new double ActualWidth { get { throw new Exception(); } }
		public new double ActualHeight { get { throw new Exception(); } }

		//色を指定したいだけ
		public new Brush Foreground
		{
			// There is no getter, so the colour cannot be read back through this property.
			set
			{
				lblNo.Foreground = value;
				lblText.Foreground = value;
			}

		}

		public ResListItem()
		{
			InitializeComponent();

			// The handlers are attached before the first updates, which copy the empty defaults
			// because no change event fires for them.
			NoChanged += ResListItem_NoChanged;
			TextChanged += ResListItem_TextChanged;
			UpdateNo();
			UpdateText();
		}

		private void ResListItem_NoChanged(object sender, RoutedPropertyChangedEventArgs<String> e)
		{
			UpdateNo();
		}

		private void UpdateNo()
		{
			lblNo.Content = No;
		}

		private void ResListItem_TextChanged(object sender, RoutedPropertyChangedEventArgs<String> e)
		{
			UpdateText();
		}

		private void UpdateText()
		{
			lblText.Content = Text;
		}
		#region No

		public String No
		{
			get { return (String)GetValue(NoProperty); }
			set { SetValue(NoProperty, value); }
		}

		public static readonly DependencyProperty NoProperty = DependencyProperty.Register("No", typeof(String), typeof(ResListItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnNoChanged));

		private static void OnNoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			// Wraps the old and new values in routed event args so listeners outside the item can
			// react as the event bubbles up.
			var arg = new RoutedPropertyChangedEventArgs<String>((String)args.OldValue, (String)args.NewValue, NoChangedEvent);
			var src = (ResListItem)obj;
			src.OnNoChanged(arg);
		}

		public static readonly RoutedEvent NoChangedEvent = EventManager.RegisterRoutedEvent("NoChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<String>), typeof(ResListItem));

		public event RoutedPropertyChangedEventHandler<String> NoChanged { add { AddHandler(NoChangedEvent, value); } remove { RemoveHandler(NoChangedEvent, value); } }

		protected virtual void OnNoChanged(RoutedPropertyChangedEventArgs<String> args)
		{
			RaiseEvent(args);
		}


		#endregion


		#region Text

		public String Text
		{
			get { return (String)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(String), typeof(ResListItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

		private static void OnTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			// Example: changing Text from "" to "abc" raises TextChanged with OldValue "" and
			// NewValue "abc", and UpdateText then shows "abc" in lblText.
			var arg = new RoutedPropertyChangedEventArgs<String>((String)args.OldValue, (String)args.NewValue, TextChangedEvent);
			var src = (ResListItem)obj;
			src.OnTextChanged(arg);
		}

		public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<String>), typeof(ResListItem));

		public event RoutedPropertyChangedEventHandler<String> TextChanged { add { AddHandler(TextChangedEvent, value); } remove { RemoveHandler(TextChangedEvent, value); } }

		protected virtual void OnTextChanged(RoutedPropertyChangedEventArgs<String> args)
		{
			RaiseEvent(args);
		}


		#endregion
	}
}
