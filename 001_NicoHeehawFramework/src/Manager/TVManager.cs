/*
 * Start and Quit hooks for TV handling, both with empty bodies.
 */
namespace NicoHeehaw.Framework.Manager
{
    public class TVManager
    {
        public static void Start()
        {
        }
        public static void Quit()
        {
        }
    }
}
