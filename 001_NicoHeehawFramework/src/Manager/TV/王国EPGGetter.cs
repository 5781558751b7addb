/*
 * Internal IEPGGetter implementation; its only member is an empty parameterless constructor.
 */
namespace NicoHeehaw.Framework.Manager.TV {
	class 王国EPGGetter : IEPGGetter {
		public 王国EPGGetter() {
		}
	}
}
