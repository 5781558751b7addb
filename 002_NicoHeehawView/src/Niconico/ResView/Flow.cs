/*
 * Combines FlowAA, BottomImage and FlowText into one response view. Load and Unload are forwarded
 * to each of them, and every response is offered to them in a fixed order until one accepts it.
 */
using System.Windows;
using System.Windows.Controls;

using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Controls;

namespace NicoHeehaw.View.Niconico.ResView
{
    public class Flow : IResView, IModule
    {
        private FlowAA FlowAA;
        private BottomImage BottomImage;
        private FlowText FlowText;

        public Flow(NicoLiveModule n)
        {
            FlowAA = new FlowAA(n);
            FlowText = new FlowText(n);
            BottomImage = new BottomImage(n);
        }

        public void Load()
        {
            FlowAA.Load();
            BottomImage.Load();
            FlowText.Load();
        }

        public void Unload()
        {
            FlowAA.Unload();
            BottomImage.Unload();
            FlowText.Unload();
        }

        /// <summary>
        /// The first handler that returns true claims the response, and the rest are skipped. False
        /// comes back only when all three decline it, which for FlowText means no row is free.
        /// </summary>
        public bool Run(BbsResItem res)
        {
            if (FlowAA.Run(res))
            {
                return true;
            }

            if (BottomImage.Run(res))
            {
                return true;
            }

            if (FlowText.Run(res))
            {
                return true;
            }

            return false;
        }
    }
}
