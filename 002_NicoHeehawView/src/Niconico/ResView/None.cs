/*
 * Response view that displays nothing.
 */
using Bbs;
using NicoHeehaw.Framework;

namespace NicoHeehaw.View.Niconico.ResView
{
    public class None : IResView, IModule
    {
        private NicoLiveModule nlm;

        public None(NicoLiveModule n)
        {
            nlm = n;
        }

        public void Load()
        {
        }

        public void Unload()
        {
        }

        /// <summary>
        /// It reports every response as handled, so nothing else receives it.
        /// </summary>
        public bool Run(BbsResItem res)
        {
            return true;
        }
    }
}
