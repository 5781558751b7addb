/*
 * Holds static Start and Quit methods, both with empty bodies.
 */
namespace NicoHeehaw.Framework.Manager {
	public static class NetManager {
		public static void Start() {
		}
		
		public static void Quit() {
		}
	}
}
