/*
 * Internal IEPGGetter implementation whose only member is an empty constructor.
 */
namespace NicoHeehaw.Framework.Manager.TV {
	class SpinelEPGGetter : IEPGGetter {
		public SpinelEPGGetter() {
		}
	}
}
