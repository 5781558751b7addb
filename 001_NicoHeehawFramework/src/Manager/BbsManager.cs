/*
 * Static pass-through to Bbs.Utility that builds a board or thread object from a URL and
 * classifies or converts URLs. Start and Quit do nothing.
 */
namespace NicoHeehaw.Framework.Manager
{
    public static class BbsManager
    {
        public static void Start()
        {
        }
        public static void Quit()
        {
        }

        /// <summary>
        /// Returns whatever Bbs.Utility.Create gives. LiveThreadItem treats null as an unsupported
        /// URL.
        /// </summary>
        public static Bbs.IBbs Create(string url)
        {
            return Bbs.Utility.Create(url);
        }
        public static string ThreadToBoardUrl(string url)
        {
            return Bbs.Utility.ThreadToBoardUrl(url);
        }
        public static bool IsBoradUrl(string url)
        {
            return Bbs.Utility.IsBoradUrl(url);
        }
        public static bool IsThreadUrl(string url)
        {
            return Bbs.Utility.IsThreadUrl(url);
        }
    }
}
