/*
 * A Label placed on a Canvas through Top and Left, whose Width and Height read back the rendered
 * size while writing the requested size.
 */
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Controls
{
    public class FlowTextLabel : Label
    {
        //余白共通
        public double Top { get { return Canvas.GetTop(this); } set { Canvas.SetTop(this, value); } }
        public double Left { get { return Canvas.GetLeft(this); } set { Canvas.SetLeft(this, value); } }

        //サイズ再定義
        public new double Width { get { return base.ActualWidth; } set { base.Width = value; } }
        public new double Height { get { return base.ActualHeight; } set { base.Height = value; } }
        /// <summary>
        /// Reading ActualWidth or ActualHeight through this type throws, so use Width or Height
        /// instead.
        /// </summary>
        public new double ActualWidth { get { throw new System.Exception(); } }
        public new double ActualHeight { get { throw new System.Exception(); } }
    }
}
