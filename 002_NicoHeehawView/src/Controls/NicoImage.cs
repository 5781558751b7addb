/*
 * Image subclass that exposes its Canvas.Top and Canvas.Left attached values as plain Top and Left
 * properties, so callers can place it on a Canvas without calling the Canvas helpers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Controls
{
    public class NicoImage : Image
    {
        public double Top
        {
            get { return Canvas.GetTop(this); }
            set { Canvas.SetTop(this, value); }
        }

        public double Left
        {
            get { return Canvas.GetLeft(this); }
            set { Canvas.SetLeft(this, value); }
        }

        new public double Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        new public double Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// These hide the inherited members: reading ActualWidth or ActualHeight through a
        /// NicoImage-typed reference throws, while a reference typed as Image still reaches the
        /// base value.
        /// </summary>
        new public double ActualWidth
        {
            get
            {
                throw new Exception();
            }
        }

        new public double ActualHeight
        {
            get
            {
                throw new Exception();
            }
        }
    }
}
