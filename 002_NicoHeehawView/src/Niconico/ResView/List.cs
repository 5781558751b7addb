/*
 * Response view that shows bottom images and listed lines. List and OneList construct and load
 * BottomImage, LineMulti and LineOne alike. ModeOne only decides which line view Run consults
 * after BottomImage has declined.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Controls;

namespace NicoHeehaw.View.Niconico.ResView
{
    public class List : IResView, IModule
    {
        protected bool ModeOne = false;
        private BottomImage BottomImage;
        private LineMulti LineMulti;
        private LineOne LineOne;

        public List(NicoLiveModule n)
        {
            BottomImage = new BottomImage(n);
            LineMulti = new LineMulti(n);
            LineOne = new LineOne(n);
        }

        public void Load()
        {
            BottomImage.Load();
            LineMulti.Load();
            LineOne.Load();
        }

        public void Unload()
        {
            BottomImage.Unload();
            LineMulti.Unload();
            LineOne.Unload();
        }

        /// <summary>
        /// BottomImage always gets the first chance. After it, exactly one of LineOne or LineMulti
        /// is tried, depending on ModeOne.
        /// </summary>
        public bool Run(BbsResItem res)
        {
            if (BottomImage.Run(res))
            {
                return true;
            }

            if (ModeOne && LineOne.Run(res))
            {
                return true;
            }

            if (!ModeOne && LineMulti.Run(res))
            {
                return true;
            }

            return false;
        }
    }

    public class OneList : List
    {
        public OneList(NicoLiveModule n) : base(n)
        {
            // This is set after the base constructor runs. It changes only which line view Run
            // consults, because both views are built and loaded anyway.
            ModeOne = true;
        } 
    }
}
