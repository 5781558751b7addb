/*
 * Draws a text string as a filled and outlined shape. When the element is initialized, the text is
 * turned into a geometry once, and the element's Width and Height are sized from that geometry's
 * bounds. Each render then fills the geometry with Foreground and outlines it with Stroke.
 * FontFamily, FontSize, Content, Bold and StrokeThickness are read only during that single build,
 * so they must be set before initialization; later changes do not alter the shape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NicoHeehaw.View.Controls
{
	public class FlowTextGeometry : FrameworkElement
	{
		public double Top { get { return Canvas.GetTop(this); } set { Canvas.SetTop(this, value); } }
		public double Left { get { return Canvas.GetLeft(this); } set { Canvas.SetLeft(this, value); } }

		public FontFamily FontFamily { set; get; }
		public double FontSize { set; get; }
		public Brush Foreground { set; get; }
		public Brush Stroke { set; get; }
		public ushort StrokeThickness { set; get; }

		public string Content { get; set; }
		public bool Bold { get; set; }

		private Geometry _textGeometry;

		protected override void OnInitialized(EventArgs e)
		{
			CreateText();
			base.OnInitialized(e);
		}

		private void CreateText()
		{
			// 一度作成すると、Top、Leftプロパティを変更しても座標は変わらない
			if (_textGeometry == null)
			{
				FontStyle fontStyle = FontStyles.Normal;
				// Text that is not bold uses Medium weight rather than Normal.
				FontWeight fontWeight = Bold ? FontWeights.Bold : FontWeights.Medium;
				var formatedText = new FormattedText(Content, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(FontFamily, fontStyle, fontWeight, FontStretches.Normal), FontSize, Brushes.Black);
				_textGeometry = formatedText.BuildGeometry(new Point(0, 0));
				// TextからGeometry化してしまうと、Widthがなくなってしまうため、再設定
				Width = _textGeometry.Bounds.Left + _textGeometry.Bounds.Width + StrokeThickness;
				Height = _textGeometry.Bounds.Top + _textGeometry.Bounds.Height + StrokeThickness;

			}
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			drawingContext.DrawGeometry(Foreground, new Pen(Stroke, StrokeThickness), _textGeometry);
		}
	}
}
